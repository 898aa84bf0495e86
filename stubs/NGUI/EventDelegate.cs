// Stand-in for NGUI (see README.md): an EventDelegate holds a MonoBehaviour and a method name, so Instantiate carries it, and calls that method, found by reflection as in NGUI.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField]
	private MonoBehaviour mTarget;
	[SerializeField]
	private string mMethodName;

	private Callback mCachedCallback;
	private MonoBehaviour mCachedTarget;
	private string mCachedMethodName;

	public EventDelegate()
	{
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	// Calls the method; false when there is nothing to call (no target, a destroyed one, or no such method).
	public bool Execute()
	{
		Callback call = Get();
		if (call == null)
		{
			return false;
		}
		call();
		return true;
	}

	// Runs each delegate of the list in turn; delegates may add to or remove from the list meanwhile.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count)
				{
					break;
				}
				if (list[i] != del)
				{
					continue;
				}
			}
			i++;
		}
	}

	private Callback Get()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName))
		{
			return null;
		}
		// Looked up again only when the target or the method name has changed.
		if (!ReferenceEquals(mCachedTarget, mTarget) || mCachedMethodName != mMethodName)
		{
			mCachedCallback = null;
			mCachedTarget = mTarget;
			mCachedMethodName = mMethodName;
			for (Type t = mTarget.GetType(); t != null && mCachedCallback == null; t = t.BaseType)
			{
				MethodInfo method = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null && method.ReturnType == typeof(void))
				{
					mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, method);
				}
			}
			if (mCachedCallback == null)
			{
				Debug.LogError("EventDelegate: " + mTarget.GetType() + " has no method " + mMethodName + "()");
			}
		}
		return mCachedCallback;
	}
}
