using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The guild lists: the summaries the server pushes are filed under the list the last request
/// named, one row a guild (a guild sent again is updated in place; UID 0 is no guild).
/// </summary>
public class GuildTests
{
	static JPPacketGuildSummaryAck Summaries(params (int iUID, string strName)[] pGuilds)
	{
		JPPacketGuildSummaryAck pOut = new JPPacketGuildSummaryAck();
		for (int i = 0; i < pGuilds.Length; i++)
		{
			pOut.m_Data[i].m_GuildUID = pGuilds[i].iUID;
			pOut.m_Data[i].m_GuildName = pGuilds[i].strName;
		}
		pOut.m_DataCount = (short)pGuilds.Length;
		// As the client receives it.
		byte[] pBytes = new byte[pOut.Size()];
		pOut.Write(pBytes, 0);
		JPPacketGuildSummaryAck pIn = new JPPacketGuildSummaryAck();
		pIn.Read(pBytes, 0);
		return pIn;
	}

	[Fact]
	public void SummariesFillTheRequestedListOneRowAGuild()
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		pNet.GuildDataReset(EGUILDSUMMARY.E_RANK);
		pNet.RecvGuildSummaryAck(Summaries((7, "Alpha"), (0, string.Empty), (9, "Beta")));
		pNet.RecvGuildSummaryAck(Summaries((7, "Alpha2")));

		List<GuildData> pRank = pNet.m_lstGuildInfo[(int)EGUILDSUMMARY.E_RANK];
		Assert.Equal(new[] { "Alpha2", "Beta" }, pRank.Select(g => g.m_GuildName).ToArray());
		Assert.True(pNet.m_pMyGuild == null || pNet.m_pMyGuild.m_GuildUID != 7);
	}
}
