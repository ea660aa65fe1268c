// Stand-in for the Unity engine (UnityEngine.WWW): reads local files named by file:// URLs
// (done at once); any other URL (http, https, jar:) fails with an error. A missing file gives
// an error and empty bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		readonly string m_Url;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		string m_LocalPath;
		AssetBundle m_AssetBundle;

		public WWW(string url)
		{
			m_Url = url ?? "";
			Fetch();
		}

		/// <summary>
		/// The post data and headers are ignored and nothing is sent, unlike Unity's WWW, which
		/// makes this a POST request.
		/// </summary>
		public WWW(string url, byte[] postData) : this(url)
		{
		}

		public WWW(string url, WWWForm form) : this(url)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url)
		{
		}

		void Fetch()
		{
			string path = LocalPath(m_Url);
			if (path == null)
			{
				m_Error = "Cannot connect to destination host";
				Debug.LogWarning("WWW: no network in this build: " + m_Url);
				return;
			}
			m_LocalPath = path;
			if (!File.Exists(path))
			{
				m_Error = "Couldn't open file " + path;
				return;
			}
			try
			{
				m_Bytes = File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
		}

		// "file://" + absolute path (also "file:///" + path); null for other schemes.
		internal static string LocalPath(string url)
		{
			if (!url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
				return null;
			string p = url.Substring(5);
			p = Uri.UnescapeDataString(p.Replace("+", "%2B"));
			if (Path.DirectorySeparatorChar == '\\')
			{
				p = p.TrimStart('/');
				if (p.Length < 2 || p[1] != ':')
					p = "/" + p;
			}
			else
			{
				p = "/" + p.TrimStart('/');
			}
			return p;
		}

		public string url
		{
			get { return m_Url; }
		}

		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1f; }
		}

		public float uploadProgress
		{
			get { return 1f; }
		}

		public string error
		{
			get { return m_Error; }
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}

		public int bytesDownloaded
		{
			get { return m_Bytes.Length; }
		}

		public string text
		{
			get { return TextAsset.DecodeText(m_Bytes); }
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return new Dictionary<string, string>(); }
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (m_AssetBundle == null && m_Error == null && m_LocalPath != null)
					m_AssetBundle = AssetBundle.OpenFile(m_LocalPath);
				return m_AssetBundle;
			}
		}

		public Texture2D texture
		{
			get
			{
				// This stub returns a blank 1x1 texture named after the file and never decodes the
				// bytes as an image, as Unity's WWW would.
				Texture2D t = new Texture2D(1, 1);
				t.name = Path.GetFileNameWithoutExtension(m_LocalPath ?? "");
				return t;
			}
		}

		public AudioClip audioClip
		{
			get { return new AudioClip(); }
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s);
		}

		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s);
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			// The version is ignored and nothing is cached, unlike Unity, which keeps a versioned
			// cache.
			return new WWW(url);
		}

		public void Dispose()
		{
		}
	}

	public class WWWForm
	{
		readonly Dictionary<string, string> m_Fields = new Dictionary<string, string>();

		public void AddField(string fieldName, string value)
		{
			m_Fields[fieldName] = value;
		}

		public void AddField(string fieldName, int i)
		{
			m_Fields[fieldName] = i.ToString();
		}

		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> kv in m_Fields)
				{
					if (sb.Length > 0)
						sb.Append('&');
					sb.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value ?? ""));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}

		public Dictionary<string, string> headers
		{
			// This stub always returns an empty dictionary, unlike Unity's WWWForm, which supplies
			// a form-urlencoded Content-Type.
			get { return new Dictionary<string, string>(); }
		}
	}
}
