/*
 * Holds one guild member's profile, filled from one of three member packet shapes. Every overload
 * writes into the existing m_LeaderSlot object instead of replacing it. The full-member and detail
 * packets use the slot's own Set, while the summary packet is copied field by field.
 */
using UnityEngine;
using System;

public class GuildMemberData
{
	public int m_GuildUID;
	public string m_NickName;
	public int m_Level;
	public short m_MemberType;
	public int m_DonatePoint;
	public Int64 m_LastLoginTime;
	public byte m_Attendance;
	public DB_CHARACTER_DATA m_LeaderSlot;
	public byte m_DelegationState; // 대리 수락 유무

	public GuildMemberData () {}
	//----------------------
	public void Set(GUILD_MEMBER pIn)
	{
		m_GuildUID=pIn.m_GuildUID;
		m_NickName=pIn.m_NickName;
		m_Level= pIn.m_Level;
		m_MemberType= pIn.m_MemberType;
		m_DonatePoint= pIn.m_DonatePoint;
		m_LastLoginTime= pIn.m_LastLoginTime;
		m_Attendance= pIn.m_Attendance;
		m_LeaderSlot.Set(pIn.m_LeaderSlot);
		m_DelegationState = pIn.m_DelegationState;
	}
	/// <summary>
	/// Copies the leader slot piece by piece: TID, level, grade, rarity, six requirement bytes,
	/// four equipment entries and the costume TID.
	/// </summary>
	public void Set(GUILD_MEMBER_SUMMARY pIn)
	{
		m_GuildUID=pIn.m_GuildUID;
		m_NickName=pIn.m_NickName;
		m_Level= pIn.m_Level;
		m_MemberType= pIn.m_MemberType;
		m_DonatePoint= pIn.m_DonatePoint;
		m_Attendance= pIn.m_Attendance;
		m_LastLoginTime= pIn.m_LastLoginTime;
		m_LeaderSlot.m_TID = pIn.m_LeaderSlot.m_TID;
		m_LeaderSlot.m_Level = pIn.m_LeaderSlot.m_Level;
		m_LeaderSlot.m_Grade = pIn.m_LeaderSlot.m_Grade;
		m_LeaderSlot.m_Rare = pIn.m_LeaderSlot.m_Rare;
		int i;
		// Both arrays are allocated only when missing and reused otherwise. The packet must carry
		// at least six requirement bytes and four equipment entries, because the loops read that
		// many.
		if(m_LeaderSlot.m_Requirement==null) m_LeaderSlot.m_Requirement = new byte[6];
		for(i=0;i<6;i++)
		{
			m_LeaderSlot.m_Requirement[i] = pIn.m_LeaderSlot.m_Requirement[i];
		}
		if(m_LeaderSlot.m_Equipment==null) m_LeaderSlot.m_Equipment = new DB_EQUIPMENT_DATA[4];
		for(i=0;i<4;i++)
		{
			m_LeaderSlot.m_Equipment[i].Set(pIn.m_LeaderSlot.m_Equipment[i]);
		}
		m_LeaderSlot.m_CostumeTID = pIn.m_LeaderSlot.m_CostumeTID;
		m_DelegationState = pIn.m_DelegationState;
	}
	/// <summary>
	/// The detail packet updates neither the attendance flag nor the delegation state.
	/// </summary>
	public void Set(GUILD_MEMBER_DETAIL pIn)
	{
		m_GuildUID=pIn.m_GuildUID;
		m_NickName=pIn.m_NickName;
		m_Level= pIn.m_Level;
		m_MemberType= pIn.m_MemberType;
		m_DonatePoint= pIn.m_DonatePoint;
		m_LastLoginTime= pIn.m_LastLoginTime;
		m_LeaderSlot.Set(pIn.m_LeaderSlot);
	}	
}
