// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (see README.md): Unity's messages (Awake, OnEnable, Start, Update, ...) found by reflection, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return m_GameObject.transform; }
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return m_GameObject.tag == tag;
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return m_GameObject.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return m_GameObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return m_GameObject.GetComponents<T>();
		}

		public Component[] GetComponents(Type type)
		{
			return m_GameObject.GetComponents(type);
		}

		public T GetComponentInChildren<T>()
		{
			return m_GameObject.GetComponentInChildren<T>();
		}

		public Component GetComponentInChildren(Type type)
		{
			return m_GameObject.GetComponentInChildren(type);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_GameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return m_GameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return m_GameObject.GetComponentsInChildren(type, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return m_GameObject.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName)
		{
			m_GameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			m_GameObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			m_GameObject.SendMessage(methodName, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			m_GameObject.SendMessage(methodName, options);
		}

		public void BroadcastMessage(string methodName)
		{
			m_GameObject.BroadcastMessage(methodName);
		}

		public void BroadcastMessage(string methodName, object value)
		{
			m_GameObject.BroadcastMessage(methodName, value);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		private bool m_Enabled = true;
		internal bool awoken;
		internal bool started;
		internal bool enableCalled;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
				{
					return;
				}
				m_Enabled = value;
				if (ReferenceEquals(gameObject, null) || !gameObject.activeInHierarchy || isDestroyed)
				{
					return;
				}
				if (value)
				{
					Activate();
				}
				else if (enableCalled)
				{
					enableCalled = false;
					OnDisableMessage();
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_Enabled && gameObject.activeInHierarchy && !isDestroyed; }
		}

		// The object became active (or was enabled): Awake once, then OnEnable if enabled.
		internal void Activate()
		{
			if (isDestroyed || Engine.ActivationDeferred || gameObject.isAsset)
			{
				return;
			}
			if (!awoken)
			{
				awoken = true;
				Engine.Track(this);
				AwakeMessage();
				if (isDestroyed || !gameObject.activeInHierarchy)
				{
					return;
				}
			}
			if (m_Enabled && !enableCalled)
			{
				enableCalled = true;
				OnEnableMessage();
			}
		}

		internal void Deactivate()
		{
			if (enableCalled)
			{
				enableCalled = false;
				OnDisableMessage();
			}
		}

		internal virtual void AwakeMessage()
		{
		}

		internal virtual void OnEnableMessage()
		{
		}

		internal virtual void OnDisableMessage()
		{
		}
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal List<Engine.Routine> routines = new List<Engine.Routine>();
		internal List<Engine.Invocation> invocations = new List<Engine.Invocation>();

		public bool useGUILayout = true;

		internal static MethodInfo FindMessage(Type type, string name)
		{
			Dictionary<string, MethodInfo> methods;
			lock (messageCache)
			{
				if (!messageCache.TryGetValue(type, out methods))
				{
					methods = new Dictionary<string, MethodInfo>();
					messageCache[type] = methods;
				}
				MethodInfo found;
				if (methods.TryGetValue(name, out found))
				{
					return found;
				}
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1)
						{
							found = m;
							break;
						}
					}
					if (found != null)
					{
						break;
					}
				}
				methods[name] = found;
				return found;
			}
		}

		// Calls the message if this behaviour has it; true when it did.
		internal bool Message(string name, object arg)
		{
			MethodInfo m = FindMessage(GetType(), name);
			if (m == null)
			{
				return false;
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { arg };
			object result;
			try
			{
				result = m.Invoke(m.IsStatic ? null : this, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return true;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null)
			{
				StartCoroutine(routine);
			}
			return true;
		}

		internal bool HasMessage(string name)
		{
			return FindMessage(GetType(), name) != null;
		}

		internal override void AwakeMessage()
		{
			Message("Awake", null);
		}

		internal override void OnEnableMessage()
		{
			Message("OnEnable", null);
		}

		internal override void OnDisableMessage()
		{
			Message("OnDisable", null);
		}

		public void Invoke(string methodName, float time)
		{
			invocations.Add(new Engine.Invocation(methodName, Time.time + time, -1f));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invocations.Add(new Engine.Invocation(methodName, Time.time + time, repeatRate));
		}

		public void CancelInvoke()
		{
			invocations.Clear();
		}

		public void CancelInvoke(string methodName)
		{
			invocations.RemoveAll(delegate(Engine.Invocation i) { return i.method == methodName; });
		}

		public bool IsInvoking()
		{
			return invocations.Count > 0;
		}

		public bool IsInvoking(string methodName)
		{
			foreach (Engine.Invocation i in invocations)
			{
				if (i.method == methodName)
				{
					return true;
				}
			}
			return false;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// The first step runs even when the object is inactive, unlike Unity, which logs an
			// error and starts no coroutine on an inactive object.
			Engine.Routine r = new Engine.Routine(routine, null);
			routines.Add(r);
			r.Step();
			return r.handle;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = FindMessage(GetType(), methodName);
			// A name that matches no method makes this throw, where Unity logs that the coroutine
			// couldn't be started and returns null.
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			Engine.Routine r = new Engine.Routine(routine, methodName);
			routines.Add(r);
			r.Step();
			return r.handle;
		}

		public void StopCoroutine(string methodName)
		{
			routines.RemoveAll(delegate(Engine.Routine r) { return r.method == methodName; });
		}

		public void StopCoroutine(IEnumerator routine)
		{
			routines.RemoveAll(delegate(Engine.Routine r) { return r.enumerator == routine; });
		}

		public void StopCoroutine(Coroutine routine)
		{
			routines.RemoveAll(delegate(Engine.Routine r) { return r.handle == routine; });
		}

		public void StopAllCoroutines()
		{
			routines.Clear();
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class YieldInstruction
	{
	}

	/// <summary>
	/// Yielding this handle from another coroutine waits only one frame in this stub, since a
	/// routine pauses longer only for WaitForSeconds; Unity waits until the yielded coroutine has
	/// finished.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
