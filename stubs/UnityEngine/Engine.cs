// Stand-in for Unity's engine: the frame loop (Awake, Start, Update, Invoke, Destroy, level loads)
// that Unity itself would run. The host drives it with Engine.Step().
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Scheduled
		{
			public float due;
			public long order;
			public MonoBehaviour target;
			public string method;
			public Object victim;
		}

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Scheduled> invokes = new List<Scheduled>();
		static readonly List<Scheduled> destroys = new List<Scheduled>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static long order;

		/// <summary>While true (the host building a scene or prefab), Awake waits for FinishBuilding.</summary>
		public static bool building;
		/// <summary>Seconds a frame.</summary>
		public static float frameTime = 1f / 60f;
		/// <summary>Errors a script threw; Unity logs them and goes on, and so does this loop.</summary>
		public static readonly List<string> errors = new List<string>();

		/// <summary>Forgets every object and timer, for a fresh start of the game.</summary>
		public static void Reset()
		{
			objects.Clear(); invokes.Clear(); destroys.Clear(); pendingAwake.Clear(); errors.Clear();
			building = false;
			Time.Reset();
			Input.ReleaseAll();
			Application.Reset();
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return objects.Where(go => !go.destroyed && !go.isPrefab).ToArray();
		}

		/// <summary>Every live object of the scene, for the host's status read-out.</summary>
		public static GameObject[] AllObjects() { return SceneObjects().ToArray(); }

		/// <summary>Marks a host-built hierarchy as a prefab: never found, updated or unloaded; only cloned.</summary>
		public static GameObject MakePrefab(GameObject root)
		{
			foreach (Transform t in root.GetComponentsInChildren<Transform>()) t.gameObject.isPrefab = true;
			return root;
		}

		/// <summary>Ends the host's building: Awake runs on what it built, in the order it was built.</summary>
		public static void FinishBuilding()
		{
			building = false;
			Component[] waiting = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (Component c in waiting) Awake(c);
		}

		internal static void Added(Component c)
		{
			if (building) pendingAwake.Add(c);
			else Awake(c);
		}

		static void Awake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken || !mb.IsAlive() || mb.gameObject.isPrefab) return;
			mb.awoken = true;
			CallByName(mb, "Awake", null, false);
		}

		internal static void ScheduleInvoke(MonoBehaviour target, string method, float delay)
		{
			invokes.Add(new Scheduled { due = Time.time + delay, order = order++, target = target, method = method });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(s => (object)s.target == target && s.method == method);
		}

		internal static void ScheduleDestroy(Object victim, float delay)
		{
			destroys.Add(new Scheduled { due = Time.time + delay, order = order++, victim = victim });
		}

		/// <summary>Methods already looked up, by type, name and whether a value is passed.</summary>
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

		static MethodInfo FindMethod(Type type, string name, bool withValue)
		{
			string key = type.FullName + "." + name + (withValue ? "/1" : "/0");
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name).OrderByDescending(m => m.GetParameters().Length == (withValue ? 1 : 0)).FirstOrDefault();
			}
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a method of the component by name, with the value as its first argument when it takes one.</summary>
		internal static bool CallByName(Component target, string name, object value, bool withValue)
		{
			MethodInfo method = FindMethod(target.GetType(), name, withValue);
			if (method == null) return false;
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = new object[parameters.Length];
			for (int i = 0; i < args.Length; i++)
			{
				if (i == 0 && withValue) args[i] = value;
				else if (parameters[i].HasDefaultValue) args[i] = parameters[i].DefaultValue;
				else args[i] = parameters[i].ParameterType.IsValueType ? Activator.CreateInstance(parameters[i].ParameterType) : null;
			}
			try { method.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(target, name, e.InnerException); }
			return true;
		}

		static void Report(Component target, string method, Exception e)
		{
			string line = e.GetType().Name + " in " + target.GetType().Name + "." + method + ": " + e.Message;
			errors.Add(line + "\n" + e.StackTrace);
			Console.Error.WriteLine(line);
		}

		/// <summary>Runs one frame: Start for the new, Update for all, due Invokes and Destroys, then a pending level load.</summary>
		public static void Step()
		{
			Time.Advance(frameTime);
			for (int pass = 0; pass < 10; pass++)
			{
				MonoBehaviour[] fresh = Behaviours().Where(b => b.awoken && !b.started).ToArray();
				if (fresh.Length == 0) break;
				foreach (MonoBehaviour b in fresh)
				{
					if (!b.IsAlive() || b.started) continue;
					b.started = true;
					CallByName(b, "Start", null, false);
				}
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started && b.enabled && b.IsAlive()) CallByName(b, "Update", null, false);
			}
			foreach (Scheduled s in invokes.Where(s => s.due <= Time.time).OrderBy(s => s.due).ThenBy(s => s.order).ToArray())
			{
				if (invokes.Remove(s) && s.target.IsAlive()) CallByName(s.target, s.method, null, false);
			}
			foreach (Scheduled s in destroys.Where(s => s.due <= Time.time).OrderBy(s => s.order).ToArray())
			{
				destroys.Remove(s);
				s.victim.DestroyNow();
			}
			invokes.RemoveAll(s => !s.target.IsAlive());
			objects.RemoveAll(go => go.destroyed);
			Input.EndFrame();
			if (Application.pendingLevel >= 0) LoadPendingLevel();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return SceneObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
		}

		static void LoadPendingLevel()
		{
			int level = Application.pendingLevel;
			Application.pendingLevel = -1;
			foreach (GameObject go in SceneObjects())
			{
				if (go.transform.parent == null && !go.keptOnLoad) go.DestroyNow();
			}
			objects.RemoveAll(go => go.destroyed);
			Application.loadedLevel = level;
			Time.timeSinceLevelLoad = 0f;
			building = true;
			if (Application.levelBuilder != null) Application.levelBuilder(level);
			FinishBuilding();
		}
	}
}
