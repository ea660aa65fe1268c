// Stand-in for the game's login server and game server: every packet class of the client, found
// by reflection over Assembly-CSharp and keyed by its type code (the class's first public static
// field, read as JCNetworkSocket reads it).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace StandInServer
{
	public class PacketCatalog
	{
		readonly Dictionary<short, List<Type>> m_Types = new Dictionary<short, List<Type>>();

		public PacketCatalog()
		{
			Type[] types;
			try
			{
				types = typeof(JPPacket).Assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = e.Types;
			}

			foreach (Type t in types)
			{
				if (t == null || t.IsAbstract || !typeof(JPPacket).IsAssignableFrom(t) || t == typeof(JPPacket))
					continue;
				if (t.GetConstructor(Type.EmptyTypes) == null)
					continue;
				short code = TypeCode(t);
				if (code <= 0)
					continue;
				List<Type> list;
				if (!m_Types.TryGetValue(code, out list))
				{
					list = new List<Type>();
					m_Types.Add(code, list);
				}
				list.Add(t);
			}
			foreach (List<Type> list in m_Types.Values)
				list.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
		}

		// g_Type: the first public static field of the class itself.
		public static short TypeCode(Type t)
		{
			FieldInfo[] fields = t.GetFields(BindingFlags.Public | BindingFlags.Static);
			if (fields.Length == 0)
				return 0;
			object value = fields[0].GetValue(null);
			if (value is short)
				return (short)value;
			return 0;
		}

		public static short TypeCode<T>() where T : JPPacket
		{
			return TypeCode(typeof(T));
		}

		public IList<Type> Find(short code)
		{
			List<Type> list;
			if (m_Types.TryGetValue(code, out list))
				return list;
			return new List<Type>();
		}

		// The class for a code. Some codes stand for two classes (e.g. 17601); the one whose name
		// ends with the wanted suffix ("Req" or "Ack") wins, then the longer packet, so that every
		// field either reader expects is on the wire.
		public Type Pick(short code, string suffix)
		{
			Type best = null;
			int bestSize = -1;
			bool bestSuffix = false;
			foreach (Type t in Find(code))
			{
				bool hasSuffix = suffix != null && t.Name.EndsWith(suffix, StringComparison.Ordinal);
				int size = SizeOf(t);
				if (best == null || (hasSuffix && !bestSuffix) || (hasSuffix == bestSuffix && size > bestSize))
				{
					best = t;
					bestSize = size;
					bestSuffix = hasSuffix;
				}
			}
			return best;
		}

		public JPPacket Create(Type t)
		{
			return (JPPacket)Activator.CreateInstance(t);
		}

		// The request read from its unscrambled bytes; a shorter packet is read as if zero-filled,
		// as the client does.
		public JPPacket Read(short code, byte[] plain)
		{
			Type t = Pick(code, "Req");
			if (t == null)
				return null;
			JPPacket packet = Create(t);
			int size = packet.Size();
			byte[] buffer = plain;
			if (plain.Length < size)
			{
				buffer = new byte[size];
				Buffer.BlockCopy(plain, 0, buffer, 0, plain.Length);
			}
			packet.Read(buffer, 0);
			return packet;
		}

		static int SizeOf(Type t)
		{
			try
			{
				return ((JPPacket)Activator.CreateInstance(t)).Size();
			}
			catch
			{
				return 0;
			}
		}
	}
}
