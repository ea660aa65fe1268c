/*
 * Stores the season, step, remaining time and war index, which Set copies from the guild-war main
 * reply.
 */
using UnityEngine;
using System;

public class GuildWarSeasonData
{
	public short m_Season;
	public short m_Step;
	public Int64 m_RemainTime;
	public int m_GuildWarIndex;
	
	public GuildWarSeasonData(){}
	public void Set(JPPacketGetGuildWarMainAck pIn)
	{
		m_Season = pIn.m_Season;
		m_Step = pIn.m_Step;
		m_RemainTime = pIn.m_RemainTime;
		m_GuildWarIndex = pIn.m_GuildWarIndex;
	}
}
