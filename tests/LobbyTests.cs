using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The mailbox as the server's mail lists change it: a mail in state 0 is kept (a new one goes in
/// front, a known one stays in its place), any other state takes it out of the box; each mail
/// carries nine attachments.
/// </summary>
public class LobbyTests
{
	static string AssetsPath()
	{
		DirectoryInfo pDir = new DirectoryInfo(AppContext.BaseDirectory);
		while (pDir != null && !Directory.Exists(Path.Combine(pDir.FullName, "Assets", "Resources", "ui")))
			pDir = pDir.Parent;
		Assert.NotNull(pDir);
		return Path.Combine(pDir.FullName, "Assets");
	}

	static MAIL_BOX_DATA Mail(long lUID, EMailType eType, byte byState, int iLastItemTID)
	{
		MAIL_BOX_DATA pMail = new MAIL_BOX_DATA();
		pMail.m_UID = lUID;
		pMail.m_MailType = (byte)eType;
		pMail.m_State = byState;
		pMail.m_Sender = "GM";
		pMail.m_Message = "mail " + lUID;
		pMail.m_ItemTID = new int[9];
		pMail.m_ItemCount = new int[9];
		pMail.m_ItemTID[8] = iLastItemTID;
		pMail.m_ItemCount[8] = 1;
		return pMail;
	}

	// A mail list as the client receives it.
	static JPPacketMailBoxListAck List(params MAIL_BOX_DATA[] pMails)
	{
		JPPacketMailBoxListAck pOut = new JPPacketMailBoxListAck();
		for (int i = 0; i < pMails.Length; i++)
			pOut.m_Data[i] = pMails[i];
		pOut.m_DataCount = (short)pMails.Length;
		byte[] pBytes = new byte[pOut.Size()];
		pOut.Write(pBytes, 0);
		JPPacketMailBoxListAck pIn = new JPPacketMailBoxListAck();
		pIn.Read(pBytes, 0);
		return pIn;
	}

	[Fact]
	public void MailListKeepsStateZeroMailsNewestFirstAndDropsTheOthers()
	{
		EngineLoop.Reset();
		EngineLoop.Init(AssetsPath(), Path.Combine(Path.GetTempPath(), "lobby-tests"));
		new GameObject("Loop").AddComponent<UIManager>();
		EngineLoop.RunFrame(0.016f);

		JCNetworkManager pNet = JCNetworkManager.Instance;
		pNet.m_NormalMailList.Clear();
		pNet.m_PayMailList.Clear();

		pNet.RecvMailBoxListAck(List(Mail(1, EMailType.EMailType_Normal, 0, 2004), Mail(2, EMailType.EMailType_Normal, 0, 2005),
			Mail(3, EMailType.EMailType_Shop, 0, 2011)));
		Assert.Equal(new long[] { 2, 1 }, pNet.m_NormalMailList.Select(m => m.m_UID).ToArray());
		Assert.Equal(2005, pNet.m_NormalMailList[0].m_ItemTID[8]);
		Assert.Single(pNet.m_PayMailList);

		// Mail 1 comes again (kept in its place), mail 2 and the shop mail are taken out.
		pNet.RecvMailBoxListAck(List(Mail(4, EMailType.EMailType_Normal, 0, 2006), Mail(1, EMailType.EMailType_Normal, 0, 2007),
			Mail(2, EMailType.EMailType_Normal, 1, 0), Mail(3, EMailType.EMailType_Shop, 1, 0)));
		Assert.Equal(new long[] { 4, 1 }, pNet.m_NormalMailList.Select(m => m.m_UID).ToArray());
		Assert.Equal(2007, pNet.m_NormalMailList[1].m_ItemTID[8]);
		Assert.Empty(pNet.m_PayMailList);
	}
}
