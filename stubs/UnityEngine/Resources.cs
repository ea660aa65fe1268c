// Stand-in for the Unity engine (UnityEngine.Resources): loads assets from files under
// Application.dataPath + "/Resources". TextAsset from .txt/.bytes/.json/.xml/.csv, GameObject from
// a .prefab layout file (see PrefabLoader.cs). Missing art (textures, materials, audio, shaders,
// animation clips, fonts/atlases ...) is a blank placeholder, not null; a missing prefab is a
// blank GameObject named after the last path segment. Loaded assets are cached per path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		internal static readonly string[] TextExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv" };

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null)
				return null;
			if (systemTypeInstance == null)
				systemTypeInstance = typeof(Object);
			string key = path.Replace('\\', '/').ToLowerInvariant() + "|" + systemTypeInstance.FullName;
			Object cached;
			if (s_Cache.TryGetValue(key, out cached) && cached != null)
				return cached;
			Object result = AssetFiles.LoadAsset(Application.dataPath + "/Resources", path, systemTypeInstance, "Resources");
			if (result != null)
				s_Cache[key] = result;
			return result;
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> list = new List<Object>();
			string dir = AssetFiles.FindDirectory(Application.dataPath + "/Resources", path);
			if (dir != null)
			{
				foreach (string file in Directory.GetFiles(dir))
				{
					string name = Path.GetFileNameWithoutExtension(file);
					string rel = (path.TrimEnd('/') + "/" + name).TrimStart('/');
					Object o = Load(rel, systemTypeInstance);
					if (o != null && systemTypeInstance.IsInstanceOfType(o) && !list.Contains(o))
						list.Add(o);
				}
			}
			Array arr = Array.CreateInstance(typeof(Object).IsAssignableFrom(systemTypeInstance) ? systemTypeInstance : typeof(Object), list.Count);
			for (int i = 0; i < list.Count; i++)
				arr.SetValue(list[i], i);
			return (Object[])arr;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return (T[])LoadAll(path, typeof(T));
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}
	}
}
