// Stand-in for the Unity engine: coroutines (yield null, WWW, AsyncOperation, WaitForSeconds,
// nested IEnumerator and Coroutine) and Invoke/InvokeRepeating, resumed once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal string m_MethodName;
		internal IEnumerator m_Root;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_WaitUntil;
		internal bool m_Done;
		internal int m_LastStepFrame = -1;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float repeat;
			public bool cancelled;
		}

		static readonly List<Invocation> s_Invokes = new List<Invocation>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_MethodName = methodName;
			co.m_Root = routine;
			co.m_Stack.Push(routine);
			co.m_LastStepFrame = Time.frameCount;
			s_Running.Add(co);
			Step(co);
			return co;
		}

		// Runs the coroutine until it yields something to wait for, or ends.
		static void Step(Coroutine co)
		{
			co.m_Wait = null;
			while (co.m_Stack.Count > 0 && !co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					EngineLoop.ReportException(e);
					co.m_Done = true;
					break;
				}
				if (!moved)
				{
					co.m_Stack.Pop();
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null)
				{
					co.m_Stack.Push(nested);
					continue;
				}
				WaitForSeconds wfs = y as WaitForSeconds;
				if (wfs != null)
					co.m_WaitUntil = Time.time + wfs.m_Seconds;
				co.m_Wait = y;
				return;
			}
			co.m_Done = true;
		}

		static bool Ready(Coroutine co)
		{
			object w = co.m_Wait;
			if (w == null)
				return true;
			WWW www = w as WWW;
			if (www != null)
				return www.isDone;
			AsyncOperation op = w as AsyncOperation;
			if (op != null)
				return op.isDone;
			Coroutine other = w as Coroutine;
			if (other != null)
				return other.m_Done;
			if (w is WaitForSeconds)
				return Time.time >= co.m_WaitUntil;
			// WaitForEndOfFrame and WaitForFixedUpdate fall through to here, so they just wait for
			// the next frame's Resume after Update. Unity resumes the first at the end of the
			// current frame, after rendering, and the second after the next FixedUpdate.
			return true;
		}

		static bool OwnerAlive(MonoBehaviour owner)
		{
			return !owner.m_Destroyed && owner.m_GameObject != null && !owner.m_GameObject.m_Destroyed;
		}

		// Called once a frame, after Update.
		internal static void Resume()
		{
			int frame = Time.frameCount;
			Coroutine[] snapshot = s_Running.ToArray();
			foreach (Coroutine co in snapshot)
			{
				if (co.m_Done)
					continue;
				if (!OwnerAlive(co.m_Owner))
				{
					co.m_Done = true;
					continue;
				}
				if (co.m_LastStepFrame == frame || !Ready(co))
					continue;
				co.m_LastStepFrame = frame;
				Step(co);
			}
			s_Running.RemoveAll(c => c.m_Done);
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in s_Running)
				if (co.m_Owner == owner && co.m_MethodName == methodName)
					co.m_Done = true;
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in s_Running)
				if (co.m_Owner == owner && co.m_Root == routine)
					co.m_Done = true;
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_Running)
				if (co.m_Owner == owner)
					co.m_Done = true;
		}

		// ---- Invoke ------------------------------------------------------------------

		internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			Invocation inv = new Invocation();
			inv.owner = owner;
			inv.method = method;
			inv.due = Time.time + time;
			inv.repeat = repeat;
			s_Invokes.Add(inv);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (Invocation inv in s_Invokes)
				if (inv.owner == owner && (method == null || inv.method == method))
					inv.cancelled = true;
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			foreach (Invocation inv in s_Invokes)
				if (!inv.cancelled && inv.owner == owner && (method == null || inv.method == method))
					return true;
			return false;
		}

		internal static void RunInvokes()
		{
			if (s_Invokes.Count == 0)
				return;
			foreach (Invocation inv in s_Invokes.ToArray())
			{
				if (inv.cancelled)
					continue;
				if (!OwnerAlive(inv.owner))
				{
					inv.cancelled = true;
					continue;
				}
				if (Time.time < inv.due || !inv.owner.m_GameObject.activeInHierarchy)
					continue;
				MethodInfo m = Messages.FindMethod(inv.owner.GetType(), inv.method, 0);
				if (inv.repeat > 0f)
					inv.due += inv.repeat;
				else
					inv.cancelled = true;
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
				else
					Messages.Invoke(inv.owner, m, null);
			}
			s_Invokes.RemoveAll(i => i.cancelled);
		}

		internal static void Reset()
		{
			s_Running.Clear();
			s_Invokes.Clear();
		}
	}
}
