// Stand-in for the game's login server and game server: the wire format, as JCNetworkSocket
// writes and reads it (8-byte header in clear: size, type, error, callback id, int16 LE each;
// body XOR-scrambled with a key stream seeded by the header's byte sum; fixed-size bodies).
using System;

namespace StandInServer
{
	public static class Wire
	{
		public const int HeaderSize = 8;

		// The largest request the client sends (JPPacketBillingVerifyReq).
		public const int MaxRequestSize = 30008;

		// The client's receive buffer (JCNetworkSocket.BUFFER_SIZE_MAX); a bigger packet makes it
		// close the connection.
		public const int MaxReplySize = 16384;

		// JCNetworkSocket.Crypt in place: the same function scrambles and unscrambles.
		public static void Crypt(byte[] buffer, int offset, int size)
		{
			byte cipher = 0;
			for (int i = 0; i < HeaderSize; i++)
				cipher = (byte)(cipher + buffer[offset + i]);
			for (int i = HeaderSize; i < size; i++)
			{
				cipher = (byte)(cipher * 253 + 195);
				buffer[offset + i] = (byte)(buffer[offset + i] ^ cipher);
			}
		}

		public static short ReadSize(byte[] buffer, int offset) { return BitConverter.ToInt16(buffer, offset); }
		public static short ReadType(byte[] buffer, int offset) { return BitConverter.ToInt16(buffer, offset + 2); }
		public static short ReadError(byte[] buffer, int offset) { return BitConverter.ToInt16(buffer, offset + 4); }
		public static short ReadCallbackID(byte[] buffer, int offset) { return BitConverter.ToInt16(buffer, offset + 6); }

		// A packet on the wire: the packet's own Write, then the scrambling.
		public static byte[] Encode(JPPacket packet, short type, short error, short callbackID)
		{
			int size = packet.Size();
			packet.m_Size = (short)size;
			packet.m_Type = type;
			packet.m_Error = error;
			packet.m_CallbackID = callbackID;
			byte[] buffer = new byte[size];
			packet.Write(buffer, 0);
			Crypt(buffer, 0, size);
			return buffer;
		}

		// A packet with no body (the client fills a shorter packet with zeros up to its size).
		public static byte[] EncodeHeader(short type, short error, short callbackID)
		{
			JPPacket packet = new JPPacket();
			return Encode(packet, type, error, callbackID);
		}
	}
}
