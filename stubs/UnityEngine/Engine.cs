// Stand-in for Unity's engine: the host's part. It holds the scene, runs a frame as Unity does
// (Awake, then Start, once before a component's first Update; then coroutines), and loads resources.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		static List<IEnumerator> routines = new List<IEnumerator>();

		// an empty scene at time 0, on a 1024x768 screen, with no input
		public static void Reset()
		{
			objects.Clear();
			routines.Clear();
			Time.time = 0;
			Screen.width = 1024;
			Screen.height = 768;
			Input.touches.Clear();
			Input.mouseButtonHeld = false;
			Input.keysHeld.Clear();
			Debug.log.Clear();
		}

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			IEnumerator[] waiting = routines.ToArray();
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject o in objects.ToArray())
				if (o.activeSelf)
					foreach (Component c in o.components)
						if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			foreach (MonoBehaviour b in behaviours)
				if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			foreach (MonoBehaviour b in behaviours)
				if (!b.started) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in behaviours)
				Call(b, "Update");
			foreach (IEnumerator routine in waiting)
			{
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				if ((wait == null || Time.time >= wait.until) && !routine.MoveNext())
					routines.Remove(routine);
			}
		}

		// runs to the first yield at once; the rest, frame by frame
		public static void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				routines.Add(routine);
		}

		static void Call(MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			if (m != null)
				m.Invoke(b, null);
		}
	}

	public class WaitForSeconds
	{
		public float until;

		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
	}

	public static class Resources
	{
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		// a prefab is an asset: it leaves the scene, and Load hands it out
		public static void Register(string path, GameObject prefab)
		{
			Engine.objects.Remove(prefab);
			prefabs[path] = prefab;
		}

		// Assets/Resources/<path>.txt is a TextAsset and any other file there an AudioClip; else a prefab
		public static Object Load(string path)
		{
			string file = Path.Combine(System.AppContext.BaseDirectory, "Assets", "Resources", path);
			string folder = Path.GetDirectoryName(file);
			string[] found = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(file) + ".*") : new string[0];
			if (found.Length > 0 && Path.GetExtension(found[0]) == ".txt")
				return new TextAsset { name = Path.GetFileName(file), text = File.ReadAllText(found[0]) };
			if (found.Length > 0)
				return new AudioClip { name = Path.GetFileName(file) };
			GameObject prefab;
			return prefabs.TryGetValue(path, out prefab) ? prefab : null;
		}
	}
}
