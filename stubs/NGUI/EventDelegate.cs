// Replacement of NGUI: EventDelegate, a callback kept in a list (onClick, onChange, onFinished...).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback ();

	// A method of a script is kept as target + name, so that a copied prefab calls its own copy.
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCachedCallback;

	public EventDelegate () { }

	public EventDelegate (Callback call) { Set(call); }

	void Set (Callback call)
	{
		MonoBehaviour mb = call.Target as MonoBehaviour;
		if (mb != null && !call.Method.IsStatic && !call.Method.Name.Contains("<"))
		{
			mTarget = mb;
			mMethodName = call.Method.Name;
		}
		else mCachedCallback = call;
	}

	bool Matches (Callback call)
	{
		if (mCachedCallback != null) return mCachedCallback == call;
		return (object)mTarget == call.Target && mMethodName == call.Method.Name;
	}

	public bool Execute ()
	{
		if (mCachedCallback != null)
		{
			mCachedCallback();
			return true;
		}
		// Nothing runs once the script that owns the method is destroyed.
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;

		for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null)
			{
				((Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, m))();
				return true;
			}
		}
		Debug.LogError("EventDelegate: " + mTarget.GetType() + " has no method " + mMethodName + "()");
		return false;
	}

	/// <summary>
	/// Runs every delegate of the list. The list is copied first: a callback may add to it, open a
	/// dialog or destroy the owner of the list.
	/// </summary>
	static public void Execute (List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null) del.Execute();
		}
	}

	/// <summary>
	/// Adds the callback unless the list has it already.
	/// </summary>
	static public EventDelegate Add (List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate del in list)
		{
			if (del != null && del.Matches(callback)) return del;
		}
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}
}
