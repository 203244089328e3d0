// Stand-in for the Unity engine's player loop and scene loading, driven by a host program
// (the example or a test): it registers a builder for each scene, loads one and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		// Builds a scene's objects in code, as a scene file would; keyed by scene name.
		public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
		// Where PlayerPrefs.json and screenshots are written.
		public static string DataFolder = Environment.CurrentDirectory;
		public static string SceneName { get; private set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static double Now;
		internal static bool loading;
		internal static string pendingScene;

		public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => o.activeInHierarchy).ToList(); } }

		// Takes a built object and all below it out of the scene, to be copied by Instantiate.
		public static GameObject MakePrefab(GameObject go)
		{
			objects.Remove(go);
			foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
			return go;
		}

		// Destroys the scene's objects and builds the named scene; the scripts' Awake runs after
		// the builder has set their fields.
		public static void LoadScene(string name)
		{
			objects.Where(o => o.transform.parent == null).ToList().ForEach(o => o.DestroyTree());
			coroutines.Clear();
			Holoville.HOTween.HOTween.KillAll();
			SceneName = name;
			loading = true;
			SceneBuilders[name]();
			loading = false;
			objects.Where(o => o.transform.parent == null).ToList().ForEach(o => o.AwakeTree());
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Ceiling(seconds / FrameTime - 0.001); i++) Frame();
		}

		public static void Frame()
		{
			Now += FrameTime;
			Time.time = (float)Now;
			Time.deltaTime = FrameTime;
			foreach (var b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				b.Call("Start");
			}
			foreach (var b in Behaviours()) b.Call("Update");
			Holoville.HOTween.HOTween.Update(FrameTime);
			foreach (var c in coroutines.ToList())
			{
				if (Now + 1e-6 >= c.wakeAt && !c.Step()) coroutines.Remove(c);
			}
			GUI.buttons.Clear();
			foreach (var b in Behaviours()) b.Call("OnGUI");
			if (pendingScene != null)
			{
				var name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		// Enabled scripts of active objects.
		static List<MonoBehaviour> Behaviours()
		{
			return SceneObjects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled && !b.destroyed).ToList();
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour b && !b.awoken)
			{
				b.awoken = true;
				b.Call("Awake");
			}
		}

		// Runs a script's code; an exception is logged and the game goes on, as in Unity.
		internal static bool Guard(Func<bool> run)
		{
			try
			{
				return run();
			}
			catch (Exception e)
			{
				Debug.Log(e is TargetInvocationException ? e.InnerException : e);
				return false;
			}
		}

		internal static void Invoke(MethodInfo method, object script, object[] args)
		{
			Guard(() => { method.Invoke(script, args); return true; });
		}

		// A method of the type or a base type, public or not, taking argCount arguments.
		internal static MethodInfo FindMethod(Type type, string name, int argCount = 0)
		{
			for (; type != null; type = type.BaseType)
			{
				var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
				if (method != null) return method;
			}
			return null;
		}
	}
}
