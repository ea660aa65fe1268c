// Stand-in for the Unity engine: finds asset files under a folder (case-insensitive, as Unity's
// asset paths are) and turns them into assets or placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	/// <summary>
	/// Resolves an asset path under a root folder without regard to case, trying exact names before
	/// scanning the directory, and builds the requested type from the file found: prefabs through
	/// PrefabLoader, text as raw bytes, and audio and images as blank objects.
	/// </summary>
	internal static class AssetFiles
	{
		// Finds "<root>/<path><ext>" for one of the extensions, ignoring case. Returns the file path.
		internal static string FindFile(string root, string path, string[] extensions)
		{
			string rel = path.Replace('\\', '/').Trim('/');
			string dirPart = rel.Contains("/") ? rel.Substring(0, rel.LastIndexOf('/')) : "";
			string namePart = rel.Substring(rel.LastIndexOf('/') + 1);
			string dir = dirPart.Length == 0 ? (Directory.Exists(root) ? root : null) : FindDirectory(root, dirPart);
			if (dir == null)
				return null;
			foreach (string ext in extensions)
			{
				string exact = Path.Combine(dir, namePart + ext);
				if (File.Exists(exact))
					return exact;
			}
			string[] files;
			try
			{
				files = Directory.GetFiles(dir);
			}
			catch (IOException)
			{
				return null;
			}
			foreach (string ext in extensions)
				foreach (string f in files)
					if (string.Equals(Path.GetFileName(f), namePart + ext, StringComparison.OrdinalIgnoreCase))
						return f;
			return null;
		}

		internal static string FindDirectory(string root, string path)
		{
			if (!Directory.Exists(root))
				return null;
			string cur = root;
			foreach (string part in path.Replace('\\', '/').Split('/'))
			{
				if (part.Length == 0)
					continue;
				string exact = Path.Combine(cur, part);
				if (Directory.Exists(exact))
				{
					cur = exact;
					continue;
				}
				string found = null;
				foreach (string d in Directory.GetDirectories(cur))
				{
					if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase))
					{
						found = d;
						break;
					}
				}
				if (found == null)
					return null;
				cur = found;
			}
			return cur;
		}

		static readonly string[] PrefabExt = { ".prefab" };
		static readonly string[] AudioExt = { ".wav", ".ogg", ".mp3" };
		static readonly string[] ImageExt = { ".png", ".jpg", ".jpeg", ".tga" };

		static List<string> s_SoundPaths;

		// A sound that the sound list (soundlist.txt) names: the path ends with one of its PATHs.
		static bool IsListedSound(string path)
		{
			if (s_SoundPaths == null)
			{
				s_SoundPaths = new List<string>();
				string list = Path.Combine(Application.streamingAssetsPath, "soundlist.txt");
				if (File.Exists(list))
					foreach (Match m in Regex.Matches(File.ReadAllText(list), "\"PATH\"\\s*:\\s*\"([^\"]+)\""))
						s_SoundPaths.Add("/" + m.Groups[1].Value.ToLowerInvariant());
			}
			string p = "/" + path.Replace('\\', '/').Trim('/').ToLowerInvariant();
			foreach (string s in s_SoundPaths)
				if (p.EndsWith(s, StringComparison.Ordinal))
					return true;
			return false;
		}

		static string LastSegment(string path)
		{
			string p = path.Replace('\\', '/').TrimEnd('/');
			return p.Substring(p.LastIndexOf('/') + 1);
		}

		// Loads the asset at root/path as the requested type. where: "Resources" or a bundle name
		// (for the log line).
		internal static Object LoadAsset(string root, string path, Type type, string where)
		{
			string name = LastSegment(path);
			bool any = type == typeof(Object);

			if (any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				string file = FindFile(root, path, PrefabExt);
				if (file != null)
				{
					GameObject go = PrefabLoader.Load(file, name);
					if (go == null)
						return null;
					if (any || type == typeof(GameObject))
						return go;
					Component c = go.GetComponent(type);
					if (c == null && !type.IsAbstract)
						c = go.AddComponent(type);
					return c;
				}
			}
			if (any || type == typeof(TextAsset))
			{
				string file = FindFile(root, path, Resources.TextExtensions);
				if (file != null)
					return new TextAsset(File.ReadAllBytes(file), name);
			}
			if (any || typeof(AudioClip).IsAssignableFrom(type))
			{
				string file = FindFile(root, path, AudioExt);
				if (file != null)
				{
					// The audio file's contents are never read, so the clip is blank, whereas
					// Unity would import the sound.
					AudioClip clip = new AudioClip();
					clip.name = name;
					return clip;
				}
			}
			if (any || typeof(Texture).IsAssignableFrom(type))
			{
				string file = FindFile(root, path, ImageExt);
				if (file != null)
				{
					Texture2D tex = new Texture2D(1, 1);
					tex.name = name;
					return tex;
				}
			}
			// An untyped load of a listed sound with nothing on disk: its blank placeholder clip.
			if (any && IsListedSound(path))
			{
				AudioClip clip = new AudioClip();
				clip.name = name;
				return clip;
			}
			if (any || type == typeof(TextAsset))
				return null;

			// Nothing on disk: a blank placeholder of the requested kind.
			if (type == typeof(GameObject))
			{
				// Unity's Resources.Load gives null for a missing asset; here a missing
				// GameObject, component or other concrete asset type becomes a blank placeholder
				// instead.
				Debug.Log(where + ": no prefab at '" + path + "', using an empty GameObject");
				return new GameObject(name, true);
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract)
					return null;
				GameObject holder = new GameObject(name, true);
				return holder.AddComponent(type);
			}
			if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
			{
				try
				{
					Object placeholder = (Object)Activator.CreateInstance(type, true);
					placeholder.name = name;
					return placeholder;
				}
				catch (MissingMethodException)
				{
				}
			}
			return null;
		}
	}
}
