// Stand-in for NGUI's EventDelegate: a call kept in a list (a button's onClick, a tween's
// onFinished...), made to a script's method by name (its parameters take the values the caller put
// in `parameters`) or to a callback.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	/// <summary>A value for one parameter of the method, matched to it by position.</summary>
	[Serializable]
	public class Parameter
	{
		public string name;
		public Type expectedType = typeof(void);
		public object value;
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[NonSerialized] Callback mCallback;
	[SerializeField] Parameter[] mParameters;	// kept in a prefab: a copy's parameters point at the copies

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	MethodInfo Method()
	{
		if ((object)mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
		for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(x => x.Name == mMethodName && !x.IsGenericMethodDefinition);
			if (m != null) return m;
		}
		return null;
	}

	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null)
			{
				MethodInfo m = Method();
				mParameters = m == null ? new Parameter[0]
					: m.GetParameters().Select(p => new Parameter { name = p.Name, expectedType = p.ParameterType }).ToArray();
			}
			return mParameters;
		}
	}

	/// <summary>Makes the call; false when there is nothing to call (its target is gone).</summary>
	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		MethodInfo m = mTarget ? Method() : null;
		if (m == null) return false;
		Parameter[] ps = parameters;
		object[] args = ps.Select(p => p.value ?? (p.expectedType.IsValueType && p.expectedType != typeof(void) ? Activator.CreateInstance(p.expectedType) : null)).ToArray();
		try { m.Invoke(mTarget, args.Length == 0 ? null : args); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		return true;
	}

	/// <summary>Runs the delegates of a list in order (one that an earlier one removed is skipped).</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToList())
		{
			if (del == null || !list.Contains(del)) continue;
			del.Execute();
		}
	}

	public override bool Equals(object obj)
	{
		var o = obj as EventDelegate;
		if (o == null) return false;
		if (mCallback != null || o.mCallback != null) return mCallback == o.mCallback;
		return (object)mTarget == (object)o.mTarget && mMethodName == o.mMethodName;
	}
	public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : (mMethodName ?? "").GetHashCode(); }
	public override string ToString() { return mCallback != null ? mCallback.Method.Name : (mTarget != null ? mTarget.GetType().Name : "null") + "/" + mMethodName; }
}
