// Stand-in for Unity's engine: vectors, rotations, rectangles, colours and Mathf.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }

		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }

		public static float Distance(Vector2 a, Vector2 b) { return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public enum Space { World, Self }

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Unity's order: about z, then x, then y (roll, pitch, yaw), in degrees
		public static Quaternion Euler(float x, float y, float z)
		{
			const float radians = MathF.PI / 180f;
			System.Numerics.Quaternion q = System.Numerics.Quaternion.CreateFromYawPitchRoll(y * radians, x * radians, z * radians);
			return new Quaternion(q.X, q.Y, q.Z, q.W);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			System.Numerics.Quaternion q = new System.Numerics.Quaternion(a.x, a.y, a.z, a.w) * new System.Numerics.Quaternion(b.x, b.y, b.z, b.w);
			return new Quaternion(q.X, q.Y, q.Z, q.W);
		}

		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F3}, {1:F3}, {2:F3}, {3:F3})", x, y, z, w); }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains(Vector2 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf
	{
		/// <summary>
		/// Throws when min exceeds max, as System.Math.Clamp does, whereas Unity's Mathf.Clamp
		/// returns a value without throwing.
		/// </summary>
		public static float Clamp(float value, float min, float max) { return System.Math.Clamp(value, min, max); }

		public static float Atan2(float y, float x) { return MathF.Atan2(y, x); }

		public static float Sin(float f) { return MathF.Sin(f); }

		public static float Cos(float f) { return MathF.Cos(f); }

		public static float Exp(float power) { return MathF.Exp(power); }
	}
}
