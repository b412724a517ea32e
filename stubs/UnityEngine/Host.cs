// Stands in for the Unity engine's host part: the loaded scene, the frame loop, time and the
// messages (Awake, Start, FixedUpdate, Update, OnGUI, OnTriggerEnter, Invoke) sent to scripts.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The live objects of the loaded scene.</summary>
		public static IEnumerable<GameObject> Objects => objects.FindAll(o => o.Alive);

		/// <summary>Unloads the scene: every object goes, with pending invokes and the scene asked for.</summary>
		public static void Clear()
		{
			foreach (GameObject o in objects)
				o.destroyed = true;
			objects.Clear();
			invokes.Clear();
			Physics.touching.Clear();
			Physics.colliders.Clear();
			GUI.drawn.Clear();
			SceneManager.sceneAsked = null;
		}

		/// <summary>An object kept out of the scene, for Instantiate to copy.</summary>
		public static GameObject Prefab(string name) => new GameObject(name, false);

		/// <summary>
		/// One frame: Awake for new scene objects, then Start, FixedUpdate, triggers, Update, due
		/// invokes, OnGUI and due destroys. Time.deltaTime is the step times Time.timeScale.
		/// </summary>
		public static void Frame(float step = 1 / 30f)
		{
			foreach (GameObject o in objects.ToArray())
				Awake(o);
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Each(Start);
			if (Time.deltaTime > 0)
			{
				Each(b => Send(b, "FixedUpdate"));
				Physics.Triggers();
			}
			Each(b => { Start(b); Send(b, "Update"); });
			foreach (var call in invokes.FindAll(i => i.time <= Time.time))
			{
				invokes.Remove(call);
				if (call.target.Alive)
					Send(call.target, call.method);
			}
			GUI.drawn.Clear();
			Each(b => Send(b, "OnGUI"));
			foreach (GameObject o in objects.FindAll(o => o.destroyAt <= Time.time))
				Kill(o);
			Input.EndFrame();
		}

		internal static void Awake(GameObject o)
		{
			if (o.awake)
				return;
			o.awake = true;
			foreach (Component c in o.components.ToArray())
				Send(c, "Awake");
		}

		static void Start(MonoBehaviour b)
		{
			if (!b.started)
			{
				b.started = true;
				Send(b, "Start");
			}
		}

		static void Kill(GameObject o)
		{
			o.destroyed = true;
			objects.Remove(o);
			foreach (Transform child in o.transform.children)
				Kill(child.gameObject);
		}

		internal static void Each(Action<MonoBehaviour> action)
		{
			foreach (GameObject o in objects.ToArray())
				foreach (Component c in o.components.ToArray())
					if (c is MonoBehaviour b && o.Alive)
						action(b);
		}

		/// <summary>Calls the script's method of that name, public or not, if it has one.</summary>
		internal static void Send(Component c, string name, params object[] args)
		{
			var key = (c.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo m))
				methods[key] = m = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(c, args);
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		/// <summary>Scaled seconds since the run began.</summary>
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	/// <summary>As in Unity, the size may not be read in a script's constructor or field initializer.</summary>
	public static class Screen
	{
		static int w = 1920, h = 1080;
		internal static bool constructing;
		public static int width { get => Read(w); set => w = value; }
		public static int height { get => Read(h); set => h = value; }
		static int Read(int size) => constructing ? throw new InvalidOperationException("Screen size is not allowed in a constructor; read it in Awake or Start") : size;
	}

	public enum RuntimePlatform { LinuxPlayer, WindowsEditor, Android }

	public static class Application
	{
		public static RuntimePlatform platform { get; set; }
		public static bool isEditor { get; set; }
	}

	public class AudioClip : Object { }

	/// <summary>Plays nothing; Play records that it plays.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Records the scene asked for; scenes are built by the host, so nothing is loaded here.</summary>
	public static class SceneManager
	{
		public static string sceneAsked { get; internal set; }
		public static void LoadScene(string sceneName) => sceneAsked = sceneName;
	}
}
