// Stand-in for Unity's engine: input, screen, time, platform, preferences and the log, each set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static List<Touch> touches = new List<Touch>();
		public static bool mouseButtonHeld;
		public static Vector3 mousePosition;
		public static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index) { return touches[index]; }

		/// <summary>
		/// Only button 0 can read as held in this stub; Unity also reports the right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseButtonHeld; }

		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		/// <summary>
		/// These are settable fields here; in Unity, width and height are read-only.
		/// </summary>
		public static int width = 1024, height = 768;

		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public static class Time
	{
		public static float time, deltaTime;
	}

	public enum RuntimePlatform { WindowsPlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
	}

	public static class PlayerPrefs
	{
		public static Dictionary<string, int> saved = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return saved.TryGetValue(key, out value) ? value : defaultValue;
		}
	}

	public static class Debug
	{
		public static List<string> log = new List<string>();

		public static void Log(object message) { log.Add(message.ToString()); }

		public static void LogError(object message) { log.Add("Error: " + message); }
	}
}
