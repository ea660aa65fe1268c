/*
 * Snapshot of one guild-war battlefield: attack counters, totals and HP for both sides, the enemy
 * guild's info, and member arrays fixed at 50 entries per side.
 */
using UnityEngine;

public class GuildWarBattleFieldInfo
{
	public short m_MyAttackCount;
	public short m_MaxAttackCount;
	public short m_MyTeamFinishAttackCount;
	public short m_MyTeamTotalCount;
	public short m_MyTeamTotalHp;
	public short m_EnermyFinishAttackCount;
	public short m_EnermyTotalCount;
	public short m_EnermyTotalHp;
	public GUILDWARGUILD m_EnermyGuildInfo;
	public int m_EnemyMemberCount = 0;
	public int m_MyMemberCount = 0;
	public GUILDWARMEBER[] m_EnemyMembers = new GUILDWARMEBER[50];
	public GUILDWARMEBER[] m_MyMembers = new GUILDWARMEBER[50];
}
