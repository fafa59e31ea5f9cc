// Stand-in for Unity's engine: objects, components and the components that the scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only null reads as false here; Unity also treats a destroyed object as false.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null; }

		public static Object Instantiate(Object original)
		{
			GameObject prefab = (GameObject)original;
			GameObject copy = new GameObject(prefab.name + "(Clone)");
			copy.transform.position = prefab.transform.position;
			copy.transform.rotation = prefab.transform.rotation;
			copy.transform.localScale = prefab.transform.localScale;
			// Only the object's own components are copied, each member by member; Unity's
			// Instantiate also copies its children.
			foreach (Component c in prefab.components)
			{
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			return copy;
		}

		// One scene is ever loaded, so nothing is destroyed on load
		public static void DontDestroyOnLoad(Object target) { }
	}

	public class GameObject : Object
	{
		public Transform transform;
		public bool activeSelf = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			Engine.objects.Add(this);
		}

		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T) return (T)c;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public static GameObject Find(string name) { return Engine.objects.Find(o => o.activeSelf && o.name == name); }
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		// this object's components of that type, then its children's, depth first
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = gameObject.components.FindAll(c => type.IsInstanceOfType(c));
			foreach (Transform child in transform.children)
				found.AddRange(child.GetComponentsInChildren(type));
			return found.ToArray();
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();

		// parents carry no offset here: local and world positions are one
		public Vector3 localPosition { get { return position; } set { position = value; } }

		/// <summary>
		/// Unlike Unity, the child is not removed from any earlier parent.
		/// </summary>
		public void SetParent(Transform parent) { parent.children.Add(this); }

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(xAngle, yAngle, zAngle, Space.Self); }

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			Quaternion turn = Quaternion.Euler(xAngle, yAngle, zAngle);
			rotation = relativeTo == Space.World ? turn * rotation : rotation * turn;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void StartCoroutine(System.Collections.IEnumerator routine) { Engine.StartCoroutine(routine); }

		public static void print(object message) { Debug.Log(message); }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	public class Camera : Component
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get
			{
				// Returns the first active object with a Camera; Unity returns an enabled camera
				// tagged MainCamera.
				foreach (GameObject o in Engine.objects)
					if (o.activeSelf && o.GetComponent<Camera>() != null) return o.GetComponent<Camera>();
				return null;
			}
		}
	}

	public class Material : Object { }

	public class Renderer : Component
	{
		public Material material;
	}

	public class Texture : Object { }

	public class GUISkin : Object { }

	public class GUITexture : Component
	{
		public Color color;
		public Rect pixelInset;
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioClip : Object { }

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }

	// there is no sound device: playing a clip logs its name
	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop, bypassEffects, ignoreListenerVolume, isPlaying;
		public float volume = 1, dopplerLevel = 1;
		public AudioRolloffMode rolloffMode;
		public AudioVelocityUpdateMode velocityUpdateMode;

		public void Play()
		{
			isPlaying = true;
			Debug.Log("Sound: " + clip.name);
		}

		public void Stop() { isPlaying = false; }
	}
}
