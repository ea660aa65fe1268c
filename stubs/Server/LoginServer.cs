// Stand-in for the game's login server (JCLoginNetworkManager's peer): the patch request gets
// the server list, which names the stand-in game server on this machine and lists no patch
// files; certification gets an empty answer. Every other request gets its ack.
using System;
using System.Text;

namespace StandInServer
{
	public class LoginServer : IPacketHandler
	{
		readonly PacketCatalog m_Catalog;
		readonly Func<string> m_ServerList;

		// serverList: the text of the patch answer (read at each request, so it names the game
		// server's port once that is known).
		public LoginServer(PacketCatalog catalog, Func<string> serverList)
		{
			m_Catalog = catalog;
			m_ServerList = serverList;
		}

		// One JSON object a line, read by DataManager.ReadServerConfig and
		// FilePatchManager.ReadPatchList: the app line ("A") and one game server line ("I" host,
		// "P" port, "C" code, "DS" default), listed in each language group (K, E, G) so that the
		// default pick finds it whatever the language.
		public static string MakeServerList(string host, int gamePort)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("{\"A\":\"1\",\"P\":\"\",\"V\":\"\",\"L\":\"1\",\"T\":\"0\"}\n");
			string[] groups = { "K", "E", "G" };
			foreach (string g in groups)
			{
				sb.Append("{\"I\":\"").Append(host).Append("\",\"P\":\"").Append(gamePort)
					.Append("\",\"N\":\"Local\",\"C\":\"1\",\"S\":\"1\",\"G\":\"").Append(g)
					.Append("\",\"DI\":\"1\",\"DS\":\"1\",\"IN\":\"0\",\"New\":\"0\",\"LV\":\"\"}\n");
			}
			return sb.ToString();
		}

		public void OnPacket(Session session, short type, short callbackID, byte[] plain)
		{
			if (type == PacketCatalog.TypeCode<JPPacketPatchReq>())
			{
				SendResponse(session, m_ServerList(), callbackID, false);
			}
			else if (type == PacketCatalog.TypeCode<JPPacketCertifyReq>())
			{
				SendResponse(session, string.Empty, callbackID, true);
			}
			else
			{
				Acks.SendEmpty(m_Catalog, session, type, callbackID);
			}
		}

		public void OnClose(Session session)
		{
		}

		// The answer text in 8192-byte pieces; only the last piece carries the callback id, since
		// the client's callback fires on the first packet with that id.
		static void SendResponse(Session session, string text, short callbackID, bool certify)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			int chunk = new JPPacketPatchAck().m_Response.Length;
			int offset = 0;
			do
			{
				int size = Math.Min(chunk, bytes.Length - offset);
				bool last = offset + size >= bytes.Length;
				short id = last ? callbackID : (short)0;
				if (certify)
				{
					JPPacketCertifyAck ack = new JPPacketCertifyAck();
					ack.m_TotalSize = bytes.Length;
					ack.m_ResponseOffset = offset;
					ack.m_ResponseSize = size;
					Buffer.BlockCopy(bytes, offset, ack.m_Response, 0, size);
					session.Send(ack, 0, id);
				}
				else
				{
					JPPacketPatchAck ack = new JPPacketPatchAck();
					ack.m_TotalSize = bytes.Length;
					ack.m_ResponseOffset = offset;
					ack.m_ResponseSize = size;
					Buffer.BlockCopy(bytes, offset, ack.m_Response, 0, size);
					session.Send(ack, 0, id);
				}
				offset += size;
			}
			while (offset < bytes.Length);
		}
	}
}
