/*
 * Describes one guild-war match-up: the player's identity and leader look, two five-slot enemy
 * teams with per-slot HP and SP bytes, and the player's own two five-slot teams.
 */
using UnityEngine;

public class GuildWarPlayerData
{
	public short m_BattleFieldIndex;
	public int m_UserLevel;
	public string m_NickName;
	public int m_LeaderTID;
	public int m_LeaderCostumeTID;
	public DB_CHARACTER_DATA[] m_EnermySlot1 = new DB_CHARACTER_DATA[5];
	public DB_CHARACTER_DATA[] m_EnermySlot2 = new DB_CHARACTER_DATA[5];
	public byte[] m_EnemyHP1 = new byte[5];
	public byte[] m_EnemyHP2 = new byte[5];
	public byte[] m_EnemySP1 = new byte[5];
	public byte[] m_EnemySP2 = new byte[5];
	public DB_CHARACTER_DATA[] m_MyTeamSlot1 = new DB_CHARACTER_DATA[5];
	public DB_CHARACTER_DATA[] m_MyTeamSlot2 = new DB_CHARACTER_DATA[5];
	public short m_MyTeamAttekedSlotCount;
}
