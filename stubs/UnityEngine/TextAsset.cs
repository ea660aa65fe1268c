// Stand-in for the Unity engine (UnityEngine.TextAsset): a text or binary data file.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		public TextAsset()
		{
			m_Bytes = new byte[0];
		}

		internal TextAsset(byte[] bytes, string name)
		{
			m_Bytes = bytes ?? new byte[0];
			this.name = name;
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}

		public string text
		{
			get { return DecodeText(m_Bytes); }
		}

		// UTF-8, without a byte order mark.
		internal static string DecodeText(byte[] data)
		{
			if (data == null)
				return "";
			int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(data, start, data.Length - start);
		}

		public override string ToString()
		{
			return text;
		}
	}
}
