// Stand-in for the Unity engine (UnityEngine.AssetBundle). A bundle file "<dir>/name.ext" (or
// "<dir>/name") is read as the folder "<dir>/name": its assets are the files in that folder,
// loaded as Resources loads files (prefab layouts, text, placeholders for missing art).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		string m_Root;
		readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

		internal static AssetBundle OpenFile(string path)
		{
			AssetBundle b = new AssetBundle();
			b.name = Path.GetFileNameWithoutExtension(path);
			if (Directory.Exists(path))
				b.m_Root = path;
			else
			{
				string noExt = Path.Combine(Path.GetDirectoryName(path) ?? "", Path.GetFileNameWithoutExtension(path));
				b.m_Root = Directory.Exists(noExt) ? noExt : null;
			}
			return b;
		}

		public static AssetBundle CreateFromFile(string path)
		{
			return File.Exists(path) || Directory.Exists(path) ? OpenFile(path) : null;
		}

		public static AssetBundle LoadFromFile(string path)
		{
			return CreateFromFile(path);
		}

		/// <summary>
		/// Always null in this stub, unlike Unity, which gives the asset marked as the bundle's
		/// main asset.
		/// </summary>
		public Object mainAsset
		{
			get { return null; }
		}

		public bool Contains(string name)
		{
			return m_Root != null && FindAny(name) != null;
		}

		string FindAny(string name)
		{
			string dir = m_Root;
			string n = name.Replace('\\', '/');
			string file = Path.GetFileName(n);
			foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
			{
				if (string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase)
					|| string.Equals(Path.GetFileName(f), file, StringComparison.OrdinalIgnoreCase))
					return f;
			}
			return null;
		}

		public Object LoadAsset(string name)
		{
			return LoadAsset(name, typeof(Object));
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return LoadAsset(name, typeof(T)) as T;
		}

		public Object LoadAsset(string name, Type type)
		{
			if (name == null)
				return null;
			if (type == null)
				type = typeof(Object);
			string key = name.ToLowerInvariant() + "|" + type.FullName;
			Object cached;
			if (m_Loaded.TryGetValue(key, out cached) && cached != null)
				return cached;
			string rel = name;
			if (m_Root != null)
			{
				string file = FindAny(name);
				if (file != null)
				{
					rel = Path.GetRelativePath(m_Root, file).Replace('\\', '/');
					int dot = rel.LastIndexOf('.');
					if (dot > rel.LastIndexOf('/'))
						rel = rel.Substring(0, dot);
				}
			}
			Object o = AssetFiles.LoadAsset(m_Root ?? "", rel, type, "AssetBundle " + this.name);
			if (o != null)
				m_Loaded[key] = o;
			return o;
		}

		public Object[] LoadAllAssets()
		{
			List<Object> list = new List<Object>();
			if (m_Root != null)
			{
				foreach (string f in Directory.GetFiles(m_Root))
				{
					Object o = LoadAsset(Path.GetFileNameWithoutExtension(f), typeof(Object));
					if (o != null)
						list.Add(o);
				}
			}
			return list.ToArray();
		}

		public Object[] LoadAllAssets(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (Object o in LoadAllAssets())
				if (type.IsInstanceOfType(o))
					list.Add(o);
			return list.ToArray();
		}

		public Object Load(string name)
		{
			return LoadAsset(name);
		}

		public Object Load(string name, Type type)
		{
			return LoadAsset(name, type);
		}

		/// <summary>
		/// The argument is ignored, and only the cache of loaded assets is cleared, unlike Unity,
		/// which destroys the loaded assets when the argument is true.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			m_Loaded.Clear();
		}
	}
}
