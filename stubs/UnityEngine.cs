// Stand-in for the Unity engine (UnityEngine), which no machine here has: the objects, components
// and life cycle that src/ uses, run the way the engine runs them. Engine is the host's part: the
// example and the tests register scenes, step frames and give input through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool(Object o) => o is not null && !o.destroyed;

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T>() where T : Object =>
			Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value) Engine.Wake(); else Engine.StopInactive();
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (!Engine.building) Engine.Wake();
			return component;
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		/// <summary>
		/// Unlike Unity, where position is in world space and follows the parent, here it is stored
		/// as is, so moving or re-parenting a parent never moves its children.
		/// </summary>
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
		public Vector3 eulerAngles => rotation.eulerAngles;

		public Transform parent
		{
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}

		/// <summary>
		/// Matches only a direct child's name. Unity also takes a slash-separated path through
		/// descendants, which here finds nothing.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

		public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;

		/// <summary>
		/// A yielded WWW is always ready, because this stub fetches in its constructor. Unity's WWW
		/// stays pending while it downloads.
		/// </summary>
		internal bool ready => wait switch
		{
			WaitForSeconds _ => Engine.time >= until,
			WWW www => www.isDone,
			_ => true,
		};
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Time
	{
		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	/// <summary>The host's part: scenes in build order, frames at 60 a second, input, pause.</summary>
	internal static class Engine
	{
		internal const float frameTime = 1f / 60;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool building;
		internal static int frameCount, sceneIndex;
		internal static int? pendingScene;
		internal static double time;

		/// <summary>A fresh world: new persistentDataPath, stand-ins reset, then scene <paramref name="scene"/>.</summary>
		internal static void Boot(string dataPath, int scene)
		{
			Application.persistentDataPath = dataPath;
			Time.timeScale = 1f;
			time = 0;
			pendingScene = null;
			DG.Tweening.DOTween.Clear();
			Social.localUser = new LocalUser();
			Advertisements.Advertisement.result = Advertisements.ShowResult.Finished;
			GooglePlayGames.PlayGamesPlatform.Instance = new GooglePlayGames.PlayGamesPlatform();
			Load(scene);
		}

		internal static void Frame()
		{
			frameCount++;
			Time.deltaTime = frameTime * Time.timeScale;
			time += Time.deltaTime;
			var behaviours = Behaviours();
			foreach (var b in behaviours)
				if (Live(b) && !b.started) { b.started = true; Call(b, "Start"); }
			foreach (var b in behaviours)
				if (Live(b) && b.started) Call(b, "Update");
			foreach (var c in coroutines.ToArray())
				if (!c.done && c.frame < frameCount && c.ready) Step(c);
			coroutines.RemoveAll(c => c.done);
			DG.Tweening.DOTween.Step(Time.deltaTime);
			Input.EndFrame();
			if (pendingScene is int next) { pendingScene = null; Load(next); }
		}

		internal static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

		internal static void Pause()
		{
			foreach (var paused in new[] { true, false })
				foreach (var b in Behaviours())
					if (Live(b)) Call(b, "OnApplicationPause", paused);
		}

		static void Load(int index)
		{
			foreach (var o in objects)
			{
				o.destroyed = true;
				o.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			coroutines.Clear();
			sceneIndex = index;
			building = true;
			try { scenes[index].build(); } finally { building = false; }
			Wake();
		}

		static MonoBehaviour[] Behaviours() => objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();

		static bool Live(MonoBehaviour b) => b.awoken && b.enabled && b.gameObject.activeInHierarchy;

		internal static void Wake()
		{
			foreach (var b in Behaviours())
				if (!b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
		}

		internal static void StopInactive()
		{
			foreach (var c in coroutines)
				if (!c.owner.gameObject.activeInHierarchy) c.done = true;
		}

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
				c.wait = c.routine.Current;
				c.frame = frameCount;
				if (c.wait is WaitForSeconds w) c.until = time + w.seconds;
			}
			catch (Exception e) { Fail(e); c.done = true; }
		}

		/// <summary>
		/// Messages come only from Frame, Pause and Wake, so Awake, Start, Update and
		/// OnApplicationPause are the only ones sent. Unity also sends OnEnable, OnDisable,
		/// LateUpdate and OnDestroy, which this stub never calls.
		/// </summary>
		static void Call(MonoBehaviour b, string message, params object[] args)
		{
			var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try { method?.Invoke(b, method.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Fail(e.InnerException); }
		}

		internal static void Fail(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message);
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name => Engine.scenes[buildIndex].name;
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static int sceneCountInBuildSettings => Engine.scenes.Count;
		public static Scene GetActiveScene() => new Scene { buildIndex = Engine.sceneIndex };
		public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
	}
}
