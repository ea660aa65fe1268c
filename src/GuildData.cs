/*
 * Keeps one guild's state on the client and merges it from several server packet types. Each Set
 * overload copies only the fields its packet carries and leaves the rest as they were, so the
 * object builds up from summary, load, info-update and war packets in whatever order they arrive.
 * Get_GUILD_SUMMARY and Get turn the stored values back into packet structures. The seven-entry
 * skill array is shared by the overloads: the first Set that needs it allocates it, and later
 * calls overwrite it in place.
 */
using UnityEngine;
using System;

public class GuildData
{
	public int m_GuildUID;
	public short m_GuildRank; // 길드 서버 전체 랭크
	public string m_GuildName;
	public string m_GuildGreeting;
	public string m_GuildNotice;
	public short m_GuildLevel;
	public int m_GuildPoint; // 길드포인트(기부한 경험치)
	public int m_GuildExp; // 길드EXP
	public short m_GuildMark; // 길드표식
	/// <summary>
	/// Holds seven skill bytes once any Set overload that reads skills has run.
	/// </summary>
	public byte[] m_GuildSkill;
	public short m_GuildSP;
	public short m_CurrentMemberCount;
	public short m_MaxMemberCount;
	public short m_GuildJoinType;
	public byte m_Attendance; // 출석체크 출석여부
	public int m_AttendanceCount; // 출석체크 출석누적 횟수
	public Int64 m_MasterAccountUID;
	public string m_MasterNickName;
	public int m_MasterLevel;
	public DB_CHARACTER_DATA m_MasterLeaderSlot;
	public Int64 m_MasterLastConnetTime;	

	// 길드전관련
	public bool m_bWin;
	public int m_Rank;
	public short m_League;
	public short m_RewardSymbolIndex;
	public short m_WinCount;
	public short m_LoseCount;
	public short m_TotalWinCount;
	public short m_TotalLoseCount;
	public int m_WarPoint;

	public bool m_bGuildAttend; // 길드 간부 유무.
	public bool m_bDelegationState; // 길드 간부 마스터 대리 수락 유무
	public bool m_bDelegatedBySystem; // 3일 미 접속으로 인하여, 시스템에의해 권한 대리를 했는지 유무.

	public GuildData () {}
	//--------------------------
	public void Set(GUILD_SUMMARY pIn)
	{
		// Copies a guild summary: identity, texts, league, level, points, skills, member counts,
		// join type, attendance count and master data; war results and today's attendance flag
		// keep their earlier values.
		int i;
		m_GuildUID = pIn.m_GuildUID;
		m_GuildRank = pIn.m_GuildRank;
		m_GuildName = pIn.m_GuildName;
		m_GuildGreeting= pIn.m_GuildGreeting;
		m_GuildNotice = pIn.m_GuildNotice;
		m_League = pIn.m_League;
		m_GuildLevel= pIn.m_GuildLevel;
		m_GuildPoint= pIn.m_GuildPoint;
		m_GuildExp= pIn.m_GuildExp;
		m_GuildSP= pIn.m_GuildSP;
		m_GuildMark= pIn.m_GuildMark;
		// The skill array is created once with seven slots and then reused. pIn.m_GuildSkill must
		// have at least seven entries, because the loop reads indexes 0 to 6.
		if(m_GuildSkill==null)
		{
			m_GuildSkill = new byte[7];
		}
		for(i=0;i< 7;i++)
		{
			m_GuildSkill[i] = pIn.m_GuildSkill[i];
		}
		m_CurrentMemberCount = pIn.m_CurrentMemberCount;
		m_MaxMemberCount= pIn.m_MaxMemberCount;
		m_GuildJoinType = pIn.m_GuildJoinType;
		m_AttendanceCount = pIn.m_AttendanceCount;
		m_MasterAccountUID= pIn.m_MasterAccountUID;
		m_MasterNickName= pIn.m_MasterNickName;
		m_MasterLevel= pIn.m_MasterLevel;
		// Fills the existing leader-slot object through its own Set instead of assigning the
		// packet's reference.
		m_MasterLeaderSlot.Set(pIn.m_MasterLeaderSlot);
		m_MasterLastConnetTime = pIn.m_MasterLastConnetTime;
	}
	/// <summary>
	/// Builds a new summary from the current fields, so changes to the returned object leave this
	/// instance as it is.
	/// </summary>
	public GUILD_SUMMARY Get_GUILD_SUMMARY()
	{
		GUILD_SUMMARY pGuild = new GUILD_SUMMARY();
		int i;
		pGuild.m_GuildUID=m_GuildUID;
		pGuild.m_GuildRank = m_GuildRank;
		pGuild.m_GuildName = m_GuildName;
		pGuild.m_GuildGreeting = m_GuildGreeting;
		pGuild.m_GuildNotice = m_GuildNotice;
		pGuild.m_League = m_League;
		pGuild.m_GuildLevel = m_GuildLevel;
		pGuild.m_GuildExp = m_GuildExp;
		pGuild.m_GuildSP = m_GuildSP;
		pGuild.m_GuildMark = m_GuildMark;
		pGuild.m_GuildSkill = null;
		// The skills are copied element by element into a new array of the current length; a null
		// or empty local array leaves the summary's m_GuildSkill null.
		if(m_GuildSkill != null && m_GuildSkill.Length > 0)
		{
			pGuild.m_GuildSkill = new byte[m_GuildSkill.Length];
			for(i = 0; i < m_GuildSkill.Length; i++) pGuild.m_GuildSkill[i] = m_GuildSkill[i];
		}
		pGuild.m_CurrentMemberCount= m_CurrentMemberCount;
		pGuild.m_MaxMemberCount = m_MaxMemberCount;
		pGuild.m_GuildJoinType = m_GuildJoinType;
		pGuild.m_AttendanceCount = m_AttendanceCount;
		pGuild.m_MasterAccountUID = m_MasterAccountUID;
		pGuild.m_MasterNickName= m_MasterNickName;
		pGuild.m_MasterLevel= m_MasterLevel;
		// A fresh DB_CHARACTER_DATA is created and filled by Set, so the summary gets its own slot
		// object rather than this instance's.
		pGuild.m_MasterLeaderSlot = new DB_CHARACTER_DATA();
		pGuild.m_MasterLeaderSlot.Set(m_MasterLeaderSlot);
		pGuild.m_MasterLastConnetTime = m_MasterLastConnetTime;
		return pGuild;
	}
	public void Set(JPPacketGuildLoadAck pIn)
	{
		// Applies a guild load reply: basic stats, name, the seven skills, today's attendance flag
		// and the notice, which arrives as m_Notice. Member counts, master data and war fields
		// keep their previous values.
		int i;
		m_GuildUID = pIn.m_GuildUID;
		m_GuildLevel = pIn.m_GuildLevel;
		m_GuildExp = pIn.m_GuildExp;
		m_GuildSP = pIn.m_GuildSP;
		m_GuildMark = pIn.m_GuildMark;
		m_GuildName = pIn.m_GuildName;
		if(m_GuildSkill==null)
		{
			m_GuildSkill = new byte[7];
		}
		for(i=0;i< 7;i++)
		{
			m_GuildSkill[i] = pIn.m_GuildSkill[i];
		}
		m_Attendance = pIn.m_Attendance;
		m_GuildNotice = pIn.m_Notice;
	}
	public void Set(JPPacketGuildInfoUpdateAck pIn)
	{
		// Applies an info update reply; name and notice aren't part of it, while the accumulated
		// attendance count is refreshed.
		int i;
		m_GuildUID = pIn.m_GuildUID;
		m_GuildMark = pIn.m_GuildMark;
		m_GuildLevel = pIn.m_GuildLevel;
		m_GuildExp = pIn.m_GuildExp;
		m_GuildSP = pIn.m_GuildSP;
		if(m_GuildSkill==null)
		{
			m_GuildSkill = new byte[7];
		}
		for(i=0;i< 7;i++)
		{
			m_GuildSkill[i] = pIn.m_GuildSkill[i];
		}
		m_AttendanceCount= pIn.m_AttendanceCount;
	}
	public void Set(GUILDWARGUILD pIn)
	{
		// Copies the guild-war fields; Get below writes the same ten fields back, so Set followed
		// by Get returns them unchanged.
		m_GuildRank = pIn.m_GuildRank;
		m_League = pIn.m_League;
		m_RewardSymbolIndex = pIn.m_RewardSymbolIndex;
		m_GuildMark = pIn.m_GuildMark;
		m_GuildName= pIn.m_GuildName;
		m_WinCount= pIn.m_WinCount;
		m_LoseCount = pIn.m_LoseCount;
		m_TotalWinCount= pIn.m_TotalWinCount;
		m_TotalLoseCount = pIn.m_TotalLoseCount;
		m_WarPoint = pIn.m_WarPoint;
	}
	/// <summary>
	/// Returns a new GUILDWARGUILD on each call.
	/// </summary>
	public GUILDWARGUILD Get()
	{
		return new GUILDWARGUILD()
		{
			m_GuildRank=m_GuildRank,
			m_League=m_League,
			m_RewardSymbolIndex=m_RewardSymbolIndex,
			m_GuildMark=m_GuildMark,
			m_GuildName=m_GuildName,
			m_WinCount=m_WinCount,
			m_LoseCount=m_LoseCount,
			m_TotalWinCount=m_TotalWinCount,
			m_TotalLoseCount=m_TotalLoseCount,
			m_WarPoint=m_WarPoint,
		};
	}
	//전쟁통합 후

	public void Set(GUILDWAR_RANKING_DATA pIn)
	{
		// Any non-zero m_Win counts as a win; for example 2 sets m_bWin to true just as 1 does.
		if (pIn.m_Win == 0)
		{
			m_bWin = false;
		}
		else
		{
			m_bWin = true;
		}
		
		// The rank is narrowed to short and stored in m_GuildRank, the same field the summary and
		// war packets fill; m_Rank isn't touched.
		m_GuildRank = (short)pIn.m_Rank;
		m_GuildMark = pIn.m_GuildMark;
		m_League = pIn.m_League;
		m_GuildName = pIn.m_GuildName;
		m_TotalWinCount = pIn.m_TotalWinCount;
		m_TotalLoseCount = pIn.m_TotalLoseCount;
		m_WarPoint = pIn.m_WarPoint;
	}

}
