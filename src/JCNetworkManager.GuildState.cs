/*
 * Holds the network manager's guild state: which summary list and which member list the next acks
 * fill, and one guild buff per team.
 */
using System.Collections.Generic;


using UnityEngine;

using System.Net.Sockets;

public partial class JCNetworkManager : JCNetworkSocket
{
    private EGUILDSUMMARY m_eGuildSummary = EGUILDSUMMARY.NONE;
    private EGUILDMEMBER m_eGuildMember = EGUILDMEMBER.NONE;

	public GuildBuff[] m_GuildBuff =  new GuildBuff[GuildBuff.MAXTEAM] { new GuildBuff(), new GuildBuff() };
}
