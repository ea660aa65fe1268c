// Stand-in for the Unity engine: finds and calls script methods by name (lifecycle messages,
// SendMessage, BroadcastMessage, SendMessageUpwards). As in Unity, private methods are found,
// and a message sent with an argument reaches a method of that name without parameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

		// All methods of that name (0 or 1 parameter), most derived class first.
		static MethodInfo[] Candidates(Type type, string name)
		{
			(Type, string) key = (type, name);
			MethodInfo[] found;
			if (s_Cache.TryGetValue(key, out found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1)
						continue;
					list.Add(m);
				}
			}
			found = list.ToArray();
			s_Cache[key] = found;
			return found;
		}

		internal static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			foreach (MethodInfo m in Candidates(type, name))
				if (m.GetParameters().Length == paramCount)
					return m;
			return null;
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				EngineLoop.ReportException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				EngineLoop.ReportException(e);
			}
			return null;
		}

		internal static void CallLifecycle(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m == null)
				return;
			object result = Invoke(mb, m, null);
			IEnumerator routine = result as IEnumerator;
			// Only a Start result runs as a coroutine here; in Unity, event functions such as
			// OnCollisionEnter also run as coroutines when they return IEnumerator.
			if (routine != null && name == "Start" && !mb.m_Destroyed)
				Coroutines.Start(mb, routine, name);
		}

		internal static bool HasMethod(MonoBehaviour mb, string name)
		{
			return FindMethod(mb.GetType(), name, 0) != null;
		}

		// Delivers one message to the scripts of one object; true if any script had the method.
		static bool Deliver(GameObject go, string name, object value, bool hasValue)
		{
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed)
					continue;
				MethodInfo target = null;
				object[] args = null;
				MethodInfo[] cands = Candidates(mb.GetType(), name);
				if (cands.Length == 0)
					continue;
				if (hasValue && value != null)
				{
					foreach (MethodInfo m in cands)
					{
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value))
						{
							target = m;
							args = new object[] { value };
							break;
						}
					}
				}
				if (target == null)
				{
					foreach (MethodInfo m in cands)
					{
						if (m.GetParameters().Length == 0)
						{
							target = m;
							break;
						}
					}
				}
				if (target == null && value == null)
				{
					foreach (MethodInfo m in cands)
					{
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length == 1 && (!ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null))
						{
							target = m;
							args = new object[] { null };
							break;
						}
					}
				}
				if (target == null)
				{
					Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": the argument does not fit");
					continue;
				}
				received = true;
				Invoke(mb, target, args);
			}
			return received;
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (go == null || !go.activeInHierarchy)
				return;
			bool received = Deliver(go, name, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Broadcast(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (go == null || !go.activeInHierarchy)
				return;
			List<GameObject> all = new List<GameObject>();
			Scene.CollectTree(go, all);
			bool received = false;
			foreach (GameObject g in all)
				if (!g.m_Destroyed && g.activeInHierarchy)
					received |= Deliver(g, name, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + name + " has no receiver!");
		}

		internal static void Upwards(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (go == null || !go.activeInHierarchy)
				return;
			bool received = false;
			for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
				if (!t.m_GameObject.m_Destroyed)
					received |= Deliver(t.m_GameObject, name, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessageUpwards " + name + " has no receiver!");
		}
	}
}
