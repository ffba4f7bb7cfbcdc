// Stand-in for the Unity engine's player loop and scene loading: the host registers scene builders
// and runs one frame per call (fixed steps with physics, Start, Update, coroutines and invokes,
// LateUpdate, end of frame, destroys). Also Time, Application, Screen, Resources and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly List<Behaviour> pendingStart = new List<Behaviour>();
		static bool loading, endOfFrame;
		static int asyncLevel = -1;
		static float fixedTime;

		public static bool quit;

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public int frame;
		}

		public static void RegisterScene(int index, Action build)
		{
			scenes[index] = build;
		}

		/// <summary>Takes an object and its children out of the scene: it gets no messages and Find misses it.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			foreach (GameObject g in Tree(go))
			{
				g.prefab = true;
				objects.Remove(g);
			}
			return go;
		}

		internal static void LoadLevel(int index)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && !go.keepOnLoad)
				{
					DestroyTree(go);
				}
			}
			int first = objects.Count;
			loading = true;
			scenes[index]();
			loading = false;
			foreach (GameObject go in objects.Skip(first).ToArray())
			{
				Wake(go);
			}
		}

		internal static void LoadLevelAsync(int index)
		{
			asyncLevel = index;
		}

		public static void Frame(float dt)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			RunStarts();
			fixedTime += dt * Time.timeScale;
			// Runs as many fixed steps as the elapsed time needs, with no cap; Unity limits them
			// with Time.maximumDeltaTime.
			while (fixedTime >= Time.fixedDeltaTime - 1e-5f)
			{
				fixedTime -= Time.fixedDeltaTime;
				// Time.time does not move during these steps, so FixedUpdate sees the previous
				// frame's time; Unity gives the fixed-step time there.
				Time.inFixedStep = true;
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
				RunStarts();
			}
			Time.frameDeltaTime = dt * Time.timeScale;
			Time.time += Time.frameDeltaTime;
			Broadcast("Update");
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.frame < Time.frameCount && i.due <= Time.time)
				{
					invokes.Remove(i);
					if (i.owner)
					{
						Call(i.owner, i.method, null);
					}
				}
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.frame < Time.frameCount && !c.endOfFrame && c.due <= Time.time)
				{
					Step(c);
				}
			}
			Broadcast("LateUpdate");
			endOfFrame = true;
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.endOfFrame)
				{
					Step(c);
				}
			}
			endOfFrame = false;
			if (asyncLevel >= 0)
			{
				int level = asyncLevel;
				asyncLevel = -1;
				LoadLevel(level);
			}
			foreach (var pair in destroyQueue.ToArray())
			{
				if (pair.Value <= Time.time)
				{
					destroyQueue.Remove(pair);
					if (pair.Key)
					{
						Object.DestroyImmediate(pair.Key);
					}
				}
			}
			Input.keysDown.Clear();
		}

		internal static void Step(Coroutine c)
		{
			if (!c.owner || !c.owner.gameObject.activeInHierarchy)
			{
				coroutines.Remove(c);
				return;
			}
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (!more)
			{
				coroutines.Remove(c);
				return;
			}
			// Any yielded value other than WaitForSeconds and WaitForEndOfFrame waits one frame
			// here, a nested coroutine included; Unity waits for a yielded coroutine to finish.
			var wait = c.routine.Current as WaitForSeconds;
			c.frame = Time.frameCount;
			c.due = wait == null ? 0f : Time.time + wait.seconds;
			c.endOfFrame = c.routine.Current is WaitForEndOfFrame && !endOfFrame;
		}

		static void Broadcast(string message)
		{
			foreach (Behaviour b in LiveBehaviours(objects))
			{
				if (b.live && b.started && b is MonoBehaviour)
				{
					Call((MonoBehaviour)b, message, null);
				}
			}
		}

		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				Behaviour b = pendingStart[0];
				pendingStart.RemoveAt(0);
				if (b.live && !b.started && b is MonoBehaviour)
				{
					b.started = true;
					Call((MonoBehaviour)b, "Start", null);
				}
			}
		}

		/// <summary>Awake and OnEnable for every behaviour under go that is now active and has not had them.</summary>
		internal static void Wake(GameObject go)
		{
			if (loading || go.prefab || !go.activeInHierarchy)
			{
				return;
			}
			foreach (GameObject g in Tree(go))
			{
				foreach (Component c in g.components.ToArray())
				{
					var b = c as Behaviour;
					if (b == null || !g.activeInHierarchy || b.destroyed)
					{
						continue;
					}
					if (!b.awoken)
					{
						b.awoken = true;
						if (b is MonoBehaviour)
						{
							Call((MonoBehaviour)b, "Awake", null);
						}
					}
					if (b.enabled && !b.live && !b.destroyed && g.activeInHierarchy)
					{
						b.live = true;
						if (b is MonoBehaviour)
						{
							Call((MonoBehaviour)b, "OnEnable", null);
						}
						if (!b.started)
						{
							pendingStart.Add(b);
						}
					}
				}
			}
		}

		internal static void Deactivate(Behaviour b)
		{
			if (b.live)
			{
				b.live = false;
				if (b is MonoBehaviour)
				{
					Call((MonoBehaviour)b, "OnDisable", null);
				}
			}
		}

		/// <summary>The behaviours on these objects that have had OnEnable and not OnDisable.</summary>
		internal static List<Behaviour> LiveBehaviours(IEnumerable<GameObject> gameObjects)
		{
			return gameObjects.SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.live).ToList();
		}

		internal static List<GameObject> Tree(GameObject go)
		{
			var all = new List<GameObject> { go };
			foreach (Transform child in go.transform)
			{
				all.AddRange(Tree(child.gameObject));
			}
			return all;
		}

		internal static void DestroyTree(GameObject go)
		{
			foreach (Behaviour b in LiveBehaviours(Tree(go)))
			{
				Deactivate(b);
			}
			go.transform.SetParent(null);
			foreach (GameObject g in Tree(go))
			{
				g.destroyed = true;
				objects.Remove(g);
				foreach (Component c in g.components)
				{
					c.destroyed = true;
				}
			}
		}

		/// <summary>Logs an exception in a message with the method it came from, and play goes on, as in Unity.</summary>
		static void LogException(Exception e)
		{
			MethodBase where = new System.Diagnostics.StackTrace(e).GetFrame(0).GetMethod();
			Debug.LogError(e.GetType().Name + " in " + where.DeclaringType.Name + "." + where.Name + ": " + e.Message);
		}

		/// <summary>Calls a message by name on one behaviour, private ones too, as Unity does; false when it has none.</summary>
		internal static bool Call(MonoBehaviour target, string name, object value)
		{
			string key = target.GetType().FullName + "." + name;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = target.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1)
						.OrderByDescending(m => m.GetParameters().Length == (value == null ? 0 : 1))
						.FirstOrDefault();
				}
				methods[key] = method;
			}
			if (method == null)
			{
				return false;
			}
			try
			{
				object result = method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
				if (result is IEnumerator)
				{
					target.StartCoroutine((IEnumerator)result);
				}
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
			return true;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal float due;
		internal bool endOfFrame;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public static class Time
	{
		internal static bool inFixedStep;
		internal static float frameDeltaTime, unscaledDeltaTime;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float time;
		public static int frameCount;

		public static float deltaTime
		{
			get { return inFixedStep ? fixedDeltaTime : frameDeltaTime; }
		}
	}

	public static class Application
	{
		public static bool isPlaying = true;

		/// <summary>
		/// Loads at once in this stub and destroys the old scene in the middle of the call; Unity
		/// completes the load in the next frame.
		/// </summary>
		public static void LoadLevel(int index)
		{
			Host.LoadLevel(index);
		}

		/// <summary>
		/// Returns nothing here, where Unity returns an AsyncOperation; the level loads after
		/// LateUpdate of the current or next Frame call.
		/// </summary>
		public static void LoadLevelAsync(int index)
		{
			Host.LoadLevelAsync(index);
		}

		/// <summary>
		/// Only sets a flag for the host to read; Unity closes the player.
		/// </summary>
		public static void Quit()
		{
			Host.quit = true;
		}
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets()
		{
			// Nothing is loaded from assets here.
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed values that the host may change; Unity reports the real window size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}

	public sealed class HideInInspector : Attribute
	{
	}

	public sealed class RangeAttribute : Attribute
	{
		/// <summary>
		/// The bounds are dropped here; Unity keeps them in its min and max fields.
		/// </summary>
		public RangeAttribute(float min, float max)
		{
		}
	}
}
