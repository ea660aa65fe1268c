// Stand-in for the Unity engine: the frame loop that Unity's player runs. The host calls
// Init once and then RunFrame for every frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static int s_FrameCount;

		public static int FrameCount
		{
			get { return s_FrameCount; }
		}

		// Number of exceptions thrown by scripts (logged and swallowed, as Unity does).
		public static int ExceptionCount { get; private set; }

		public static Exception LastException { get; private set; }

		// Set by Application.Quit; the host ends its loop when it sees it.
		public static bool QuitRequested { get; internal set; }

		// dataPath: the repo's Assets/ folder. persistentDataPath: a writable folder.
		public static void Init(string dataPath, string persistentDataPath)
		{
			Application.SetPaths(dataPath, persistentDataPath);
			PlayerPrefs.Reload();
		}

		// Destroys every object of the scene and stops every coroutine (a fresh start).
		public static void Reset()
		{
			Scene.Reset();
			Time.timeScale = 1f;
			QuitRequested = false;
		}

		// One frame: pending Start calls, Update, coroutines and Invokes, LateUpdate, then the
		// destroys that are due. Time advances first.
		public static void RunFrame(float deltaTime)
		{
			Time.Advance(deltaTime);
			s_FrameCount = Time.frameCount;

			MonoBehaviour[] scripts = Scene.s_Behaviours.ToArray();
			foreach (MonoBehaviour mb in scripts)
			{
				if (mb.m_Destroyed || mb.m_Started || !mb.m_Awoken || !mb.m_Enabled || !mb.m_GameObject.activeInHierarchy)
					continue;
				mb.m_Started = true;
				Messages.CallLifecycle(mb, "Start");
			}
			foreach (MonoBehaviour mb in scripts)
				if (Runnable(mb))
					Messages.CallLifecycle(mb, "Update");
			Coroutines.RunInvokes();
			Coroutines.Resume();
			foreach (MonoBehaviour mb in scripts)
				if (Runnable(mb))
					Messages.CallLifecycle(mb, "LateUpdate");
			Scene.ProcessPendingDestroys();
		}

		static bool Runnable(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.m_Started && mb.m_Enabled && mb.m_GameObject.activeInHierarchy;
		}

		internal static void ReportException(Exception e)
		{
			ExceptionCount++;
			LastException = e;
			Debug.LogException(e);
		}
	}
}
