using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// A request and its ack through JCNetworkSocket's own framing and scrambling, against a plain
/// loopback socket that plays the server.
/// </summary>
public class NetworkSocketTests
{
	// A game socket that is past the login, so every queued request goes out.
	class LoggedInSocket : JCNetworkSocket
	{
		public override void OnConnect()
		{
			base.OnConnect();
			m_bIsLoginSuccess = true;
		}
	}

	// One frame of the game loop; the socket's own I/O completes on other threads meanwhile.
	static void Frame(JCNetworkSocket pSocket)
	{
		System.Threading.Thread.Sleep(5);
		EngineLoop.RunFrame(0.06f);
		pSocket.Tick();
	}

	[Fact]
	public void ScramblingKeepsTheHeaderAndIsItsOwnInverse()
	{
		// TutorialDataAck (19120) with m_Tutorial = -1, error 0, callback 0.
		byte[] pPlain = { 0x0c, 0x00, 0xb0, 0x4a, 0, 0, 0, 0, 0xff, 0xff, 0xff, 0xff };
		byte[] pWire = new byte[12];
		new JCNetworkSocket().Crypt(pWire, 0, pPlain, 0, 12);
		Assert.Equal(new byte[] { 0x0c, 0x00, 0xb0, 0x4a, 0, 0, 0, 0, 0x4e, 0x4f, 0x4c, 0x55 }, pWire);

		byte[] pBack = new byte[12];
		new JCNetworkSocket().Crypt(pBack, 0, pWire, 0, 12);
		Assert.Equal(pPlain, pBack);
	}

	[Fact]
	public void RequestAndAckSurviveFramingAndScrambling()
	{
		EngineLoop.Reset();
		TcpListener pListener = new TcpListener(IPAddress.Loopback, 0);
		pListener.Start();
		try
		{
			LoggedInSocket pClient = new LoggedInSocket();
			int iTutorial = 0;
			pClient.Register(new JPPacketTutorialDataAck(), p => iTutorial = ((JPPacketTutorialDataAck)p).m_Tutorial);
			pClient.Connect("127.0.0.1", ((IPEndPoint)pListener.LocalEndpoint).Port);
			Socket pServer = pListener.AcceptSocket();

			short sResult = -1;
			JPPacketPlayerRegisterReq pReq = new JPPacketPlayerRegisterReq();
			pReq.m_NickName = "테스터";
			pClient.Send(e => sResult = e, pReq);

			// The server side reads the whole request and unscrambles it.
			byte[] pIn = new byte[pReq.Size()];
			int iGot = 0;
			for (int i = 0; i < 200 && iGot < pIn.Length; i++)
			{
				Frame(pClient);
				if (pServer.Available > 0)
					iGot += pServer.Receive(pIn, iGot, pIn.Length - iGot, SocketFlags.None);
			}
			Assert.Equal(pIn.Length, iGot);
			byte[] pPlain = new byte[pIn.Length];
			pClient.Crypt(pPlain, 0, pIn, 0, pIn.Length);
			JPPacketPlayerRegisterReq pRead = new JPPacketPlayerRegisterReq();
			pRead.Read(pPlain, 0);
			Assert.Equal(JPPacketPlayerRegisterReq.g_Type, pRead.m_Type);
			Assert.Equal(pReq.Size(), pRead.m_Size);
			Assert.Equal("테스터", pRead.m_NickName);

			// Its ack comes back under the same callback id, with a push behind it in one write.
			JPPacket pAck = new JPPacket();
			pAck.m_Size = (short)pAck.Size();
			pAck.m_Type = JPPacketPlayerRegisterReq.g_Type + 1;
			pAck.m_CallbackID = pRead.m_CallbackID;
			JPPacketTutorialDataAck pPush = new JPPacketTutorialDataAck();
			pPush.m_Size = (short)pPush.Size();
			pPush.m_Type = JPPacketTutorialDataAck.g_Type;
			pPush.m_Tutorial = -1;
			byte[] pOut = new byte[pAck.m_Size + pPush.m_Size];
			pAck.Write(pOut, 0);
			pPush.Write(pOut, pAck.m_Size);
			pClient.Crypt(pOut, 0, pOut, 0, pAck.m_Size);
			pClient.Crypt(pOut, pAck.m_Size, pOut, pAck.m_Size, pPush.m_Size);
			pServer.Send(pOut);

			for (int i = 0; i < 200 && (sResult == -1 || iTutorial == 0); i++)
				Frame(pClient);
			Assert.Equal(0, sResult);
			Assert.Equal(-1, iTutorial);
			pServer.Close();
			pClient.Close();
		}
		finally
		{
			pListener.Stop();
		}
	}
}
