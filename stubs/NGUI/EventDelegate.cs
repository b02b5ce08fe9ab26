// Stand-in for NGUI's EventDelegate (NGUI is not here): calls a method of a component by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate
{
	public class Parameter
	{
		public UnityEngine.Object obj;
		public Type expectedType = typeof(void);
		object mValue;

		public object value
		{
			get { return mValue ?? obj; }
			set { mValue = value; }
		}
	}

	MonoBehaviour mTarget;
	string mMethodName;
	MethodInfo mMethod;

	public Parameter[] parameters;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		mMethod = FindMethod(target, methodName);
		ParameterInfo[] infos = mMethod != null ? mMethod.GetParameters() : new ParameterInfo[0];
		parameters = new Parameter[infos.Length];
		for (int i = 0; i < infos.Length; i++)
		{
			parameters[i] = new Parameter();
			parameters[i].expectedType = infos[i].ParameterType;
		}
	}

	static MethodInfo FindMethod(MonoBehaviour target, string name)
	{
		if ((object)target == null || string.IsNullOrEmpty(name)) return null;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(flags))
				if (m.Name == name) return m;
		}
		return null;
	}

	// Calls the method with the parameters' values; false when the target is gone or has no such method.
	public bool Execute()
	{
		if (mTarget == null || mMethod == null) return false;
		ParameterInfo[] infos = mMethod.GetParameters();
		object[] args = new object[infos.Length];
		for (int i = 0; i < infos.Length; i++)
		{
			object v = (parameters != null && i < parameters.Length && parameters[i] != null) ? parameters[i].value : null;
			if (v == null && infos[i].ParameterType.IsValueType) v = Activator.CreateInstance(infos[i].ParameterType);
			args[i] = v;
		}
		try
		{
			mMethod.Invoke(mTarget, args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
			if (del != null) del.Execute();
	}

	// Adds ev unless the list already calls the same method on the same target; returns the one in the list.
	public static EventDelegate Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return null;
		foreach (EventDelegate del in list)
			if (del != null && (object)del.mTarget == (object)ev.mTarget && del.mMethodName == ev.mMethodName) return del;
		list.Add(ev);
		return ev;
	}
}
