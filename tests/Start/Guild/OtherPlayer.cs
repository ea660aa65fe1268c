using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using StandInServer;

/// <summary>
/// Another player of the same server: a plain client of the game's own packet classes on a socket
/// to the game server, which logs in, takes a name and sends requests (its replies are dropped).
/// </summary>
public sealed class OtherPlayer : IDisposable
{
	readonly Socket m_pSocket;
	readonly string m_strToken;
	short m_sCallbackID;

	public OtherPlayer(StandIn pServer, string strName)
	{
		m_strToken = "other-" + strName;
		m_pSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		m_pSocket.Connect(IPAddress.Loopback, pServer.GamePort);
		Thread pReader = new Thread(() =>
		{
			byte[] pBuffer = new byte[65536];
			try
			{
				while (m_pSocket.Receive(pBuffer) > 0)
				{
				}
			}
			catch (Exception)
			{
			}
		});
		pReader.IsBackground = true;
		pReader.Start();

		JPPacketPlayerLoginReq pLogin = new JPPacketPlayerLoginReq();
		pLogin.m_AccountToken = m_strToken;
		Send(pLogin);
		JPPacketPlayerRegisterReq pName = new JPPacketPlayerRegisterReq();
		pName.m_NickName = strName;
		Send(pName);
		JPPacketEnterChatChannelReq pChannel = new JPPacketEnterChatChannelReq();
		pChannel.m_Channel = 1;
		Send(pChannel);
	}

	public PlayerState State(StandIn pServer)
	{
		return pServer.Game.FindPlayer(m_strToken);
	}

	public void Send<T>(T pPacket) where T : JPPacket
	{
		m_pSocket.Send(Wire.Encode(pPacket, PacketCatalog.TypeCode<T>(), 0, ++m_sCallbackID));
	}

	public void Dispose()
	{
		m_pSocket.Close();
	}
}
