// Stand-in for the Unity engine (UnityEngine.Application): paths (set by EngineLoop.Init), a
// desktop editor platform, level loading (destroys every root object not marked
// DontDestroyOnLoad), Quit (recorded for the host) and OpenURL (does nothing).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string s_DataPath = Norm(Path.Combine(Environment.CurrentDirectory, "Assets"));
		static string s_PersistentDataPath = Norm(Path.Combine(Path.GetTempPath(), "unity-persistent"));
		static string s_LoadedLevelName = "";
		static int s_LoadedLevel;

		static string Norm(string p)
		{
			p = Path.GetFullPath(p).Replace('\\', '/');
			return p.Length > 1 ? p.TrimEnd('/') : p;
		}

		internal static void SetPaths(string dataPath, string persistentDataPath)
		{
			if (!string.IsNullOrEmpty(dataPath))
				s_DataPath = Norm(dataPath);
			if (!string.IsNullOrEmpty(persistentDataPath))
				s_PersistentDataPath = Norm(persistentDataPath);
			Directory.CreateDirectory(s_PersistentDataPath);
		}

		public static string dataPath
		{
			get { return s_DataPath; }
		}

		public static string persistentDataPath
		{
			get { return s_PersistentDataPath; }
		}

		/// <summary>
		/// The temporary cache path is the same folder as persistentDataPath here, unlike Unity,
		/// which gives a separate cache folder that the system may clear.
		/// </summary>
		public static string temporaryCachePath
		{
			get { return s_PersistentDataPath; }
		}

		public static string streamingAssetsPath
		{
			get { return s_DataPath + "/StreamingAssets"; }
		}

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.WindowsEditor; }
		}

		public static bool isEditor
		{
			get { return true; }
		}

		public static bool isMobilePlatform
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static string version
		{
			get { return "1.0"; }
		}

		public static string unityVersion
		{
			get { return "5.2.0f3"; }
		}

		public static string bundleIdentifier
		{
			get { return ""; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return SystemLanguage.English; }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static bool runInBackground { get; set; }

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static string loadedLevelName
		{
			get { return s_LoadedLevelName; }
		}

		public static int loadedLevel
		{
			get { return s_LoadedLevel; }
		}

		public static bool isLoadingLevel
		{
			get { return false; }
		}

		public static void Quit()
		{
			EngineLoop.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
		}

		// There are no scene files: a level is empty, so loading one destroys the objects of the
		// current scene (all root objects not marked DontDestroyOnLoad).
		public static void LoadLevel(string name)
		{
			Scene.UnloadScene();
			s_LoadedLevelName = name ?? "";
			Time.OnLevelLoaded();
		}

		/// <summary>
		/// Loading by index leaves loadedLevelName empty, and loading by name leaves loadedLevel at
		/// its old value, unlike Unity, which sets both the name and the index of the level it
		/// loaded.
		/// </summary>
		public static void LoadLevel(int index)
		{
			Scene.UnloadScene();
			s_LoadedLevel = index;
			s_LoadedLevelName = "";
			Time.OnLevelLoaded();
		}

		/// <summary>
		/// The level is loaded at once, before this returns, and the operation it returns is
		/// already done, unlike Unity, which loads over later frames.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			return new AsyncOperation();
		}

		/// <summary>
		/// Nothing happens here, unlike Unity, which adds the named level's objects to the current
		/// scene.
		/// </summary>
		public static void LoadLevelAdditive(string name)
		{
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return new AsyncOperation();
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		XBOX360 = 10,
		PS3 = 9,
		Android = 11,
		LinuxPlayer = 13,
		WebGLPlayer = 17,
		WSAPlayerX86 = 18,
		WSAPlayerX64 = 19,
		WSAPlayerARM = 20,
		TizenPlayer = 23,
		PSP2 = 24,
		PS4 = 25,
		XboxOne = 27,
		SamsungTVPlayer = 28,
		WiiU = 30,
		tvOS = 31
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5,
		Chinese = 6, Czech = 7, Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12,
		Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17, Icelandic = 19,
		Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25,
		Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30,
		SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
		Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40,
		ChineseTraditional = 41, Unknown = 42, Hungarian = 18
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1f; }
		}

		public int priority { get; set; }

		public bool allowSceneActivation { get; set; } = true;
	}
}
