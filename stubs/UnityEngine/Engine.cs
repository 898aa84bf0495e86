// Stand-in for the Unity player loop (see README.md): the host starts it with the project's level builder and runs frames of a fixed step.
// Each frame: Start, FixedUpdate, triggers, Update, Invoke and coroutines, LateUpdate, then the destroys and the level load that were asked for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameStep = 1f / 60f;

		// Builds the objects of a level's scene; set by the project's start.
		public static Action<int> levelBuilder;
		public static bool quitRequested;

		static List<GameObject> gameObjects = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static int pendingLevel = -1;
		static int deferActivation;
		static double fixedAccumulator;
		internal static int loadedLevel;

		internal sealed class Invocation
		{
			internal string method;
			internal float due;
			internal float repeat;

			internal Invocation(string method, float due, float repeat)
			{
				this.method = method;
				this.due = due;
				this.repeat = repeat;
			}
		}

		internal sealed class Routine
		{
			internal IEnumerator enumerator;
			internal string method;
			internal Coroutine handle = new Coroutine();
			float resumeAt;

			internal Routine(IEnumerator enumerator, string method)
			{
				this.enumerator = enumerator;
				this.method = method;
			}

			// Runs the routine to its next yield; false when it has ended.
			internal bool Step()
			{
				if (Time.time < resumeAt)
				{
					return true;
				}
				if (!enumerator.MoveNext())
				{
					handle.done = true;
					return false;
				}
				WaitForSeconds wait = enumerator.Current as WaitForSeconds;
				resumeAt = wait != null ? Time.time + wait.seconds : 0f;
				return true;
			}
		}

		// Clears every object, the time and the input, then loads level 0 with the given builder.
		public static void Start(Action<int> builder)
		{
			Reset();
			levelBuilder = builder;
			LoadLevelNow(0);
		}

		public static void Reset()
		{
			// As when the application quits: every object is destroyed, with its OnDisable and OnDestroy.
			DestroyRoots(true);
			gameObjects.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			pendingLevel = -1;
			deferActivation = 0;
			fixedAccumulator = 0;
			quitRequested = false;
			Time.Reset();
			Input.Reset();
			Random.InitState(0);
		}

		internal static void Register(GameObject go)
		{
			gameObjects.Add(go);
		}

		internal static void Track(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb != null)
			{
				behaviours.Add(mb);
			}
		}

		internal static bool ActivationDeferred
		{
			get { return deferActivation > 0; }
		}

		public static List<GameObject> AllGameObjects()
		{
			return new List<GameObject>(gameObjects);
		}

		// Builds a prefab: objects made inside never wake, are found by no Find and outlive level loads.
		public static GameObject BuildAsset(Func<GameObject> build)
		{
			deferActivation++;
			GameObject root;
			try
			{
				root = build();
			}
			finally
			{
				deferActivation--;
			}
			UnregisterHierarchy(root);
			return root;
		}

		static void UnregisterHierarchy(GameObject go)
		{
			gameObjects.Remove(go);
			go.isAsset = true;
			for (int i = 0; i < go.transform.childCount; i++)
			{
				UnregisterHierarchy(go.transform.GetChild(i).gameObject);
			}
		}

		internal static void RequestLevel(int level)
		{
			pendingLevel = level;
		}

		static void LoadLevelNow(int level)
		{
			DestroyRoots(false);
			loadedLevel = level;
			Time.OnLevelLoaded();
			deferActivation++;
			try
			{
				if (levelBuilder != null)
				{
					levelBuilder(level);
				}
			}
			finally
			{
				deferActivation--;
			}
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (ReferenceEquals(go.transform.parent, null))
				{
					go.AwakeHierarchy();
				}
			}
			// As Unity, which sends it like SendMessage: to the disabled scripts of active objects too.
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.isDestroyed && mb.gameObject.activeInHierarchy)
				{
					mb.Message("OnLevelWasLoaded", level);
				}
			}
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count && !quitRequested; i++)
			{
				Frame();
			}
		}

		public static void Frame()
		{
			Time.BeginFrame();
			Input.BeginFrame();

			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.started && mb.isActiveAndEnabled)
				{
					mb.started = true;
					mb.Message("Start", null);
				}
			}

			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6 && Time.fixedDeltaTime > 0f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Send("FixedUpdate");
				Time.inFixedStep = false;
				Physics.Step();
			}

			Send("Update");
			RunInvocationsAndRoutines();
			ParticleSystem.StepAll(Time.deltaTime);
			Send("LateUpdate");

			ProcessDestroyQueue();
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadLevelNow(level);
			}
			Input.EndFrame();
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.started && mb.isActiveAndEnabled)
				{
					mb.Message(message, null);
				}
			}
		}

		static void RunInvocationsAndRoutines()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.isDestroyed)
				{
					continue;
				}
				if (mb.invocations.Count > 0)
				{
					foreach (Invocation inv in mb.invocations.ToArray())
					{
						if (Time.time + 1e-5f < inv.due || !mb.invocations.Contains(inv))
						{
							continue;
						}
						if (inv.repeat > 0f)
						{
							inv.due += inv.repeat;
						}
						else
						{
							mb.invocations.Remove(inv);
						}
						if (mb.gameObject.activeInHierarchy)
						{
							mb.Message(inv.method, null);
						}
					}
				}
				if (mb.routines.Count > 0 && mb.gameObject.activeInHierarchy)
				{
					foreach (Routine r in mb.routines.ToArray())
					{
						if (mb.routines.Contains(r) && !r.Step())
						{
							mb.routines.Remove(r);
						}
					}
				}
			}
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (!ReferenceEquals(obj, null))
			{
				destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			}
		}

		static void ProcessDestroyQueue()
		{
			List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
			for (int i = destroyQueue.Count - 1; i >= 0; i--)
			{
				if (destroyQueue[i].Value <= Time.time + 1e-5f)
				{
					due.Insert(0, destroyQueue[i]);
					destroyQueue.RemoveAt(i);
				}
			}
			foreach (KeyValuePair<Object, float> pair in due)
			{
				DestroyNow(pair.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.isDestroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				// Every behaviour of the hierarchy gets OnDisable while all its components can be found, then each gets OnDestroy.
				go.DisableHierarchy();
				DestroyHierarchy(go);
				go.transform.SetParentRaw(null);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
				return;
			}
			obj.isDestroyed = true;
		}

		// As Unity unloads a level or quits: every root object first gets OnDisable, then each is destroyed.
		static void DestroyRoots(bool evenDontDestroyOnLoad)
		{
			List<GameObject> roots = gameObjects.FindAll(go => ReferenceEquals(go.transform.parent, null) && (evenDontDestroyOnLoad || !go.dontDestroyOnLoad));
			foreach (GameObject go in roots)
			{
				go.DisableHierarchy();
			}
			foreach (GameObject go in roots)
			{
				DestroyNow(go);
			}
		}

		static void DestroyHierarchy(GameObject go)
		{
			foreach (Transform child in go.transform.ChildrenCopy())
			{
				DestroyHierarchy(child.gameObject);
			}
			foreach (Component c in go.components.ToArray())
			{
				DestroyComponent(c);
			}
			go.isDestroyed = true;
			gameObjects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				b.Deactivate();
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb != null)
				{
					if (mb.awoken)
					{
						mb.Message("OnDestroy", null);
					}
					behaviours.Remove(mb);
				}
			}
			Physics.Forget(c as Collider);
			c.isDestroyed = true;
		}

		// Tells every awake behaviour of the application's pause or focus, as the device would.
		public static void SendToAll(string message, object value)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.isActiveAndEnabled)
				{
					mb.Message(message, value);
				}
			}
		}
	}
}
