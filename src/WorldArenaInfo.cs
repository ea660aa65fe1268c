using System;
using System.Collections.Generic;

/// <summary>
/// World arena state of the player: own entry, the rankers, the near and top rank lists, the
/// selected and the battle opponent, the banned characters, the grades and the coins.
/// </summary>
public class WorldArenaInfo
{
	public CWorldArenaPlayerData	m_MyData		= new CWorldArenaPlayerData();
	public CWorldArenaPlayerData	m_SelectUser	= null;		// 상세 정보를 본 상대
	public CWorldArenaPlayerData	m_BattleUser	= new CWorldArenaPlayerData();		// 대전 상대

	public int						m_RankerCount	= 0;
	public CWorldArenaPlayerData[]	m_pRankerData	= null;

	public int							m_NearRankListCount	= 0;
	public List<CWorldArenaPlayerData>	m_pNearRankListData	= new List<CWorldArenaPlayerData>();
	public int							m_TopRankListCount	= 0;
	public List<CWorldArenaPlayerData>	m_pTopRankListData	= new List<CWorldArenaPlayerData>();

	public int						m_GradeInfoListCount	= 0;
	public WORLD_ARENA_GRADE_DATA[]	m_pGradeInfoData		= null;

	public WORLD_ARENA_BAN_DATA[]	m_BanCharacterInfo				= null;		// 전체 (이번 리그 금지 포함)
	public WORLD_ARENA_BAN_DATA[]	m_NowLeagueBanCharacterInfo		= null;		// 이번 리그 출전 금지

	public int		m_WorldArenaCoin				= 0;
	public long		m_WorldArenaCoinRecoveryTime	= 0;		// 다음 코인 시간 (Ticks)

	/// <summary>
	/// True when the character may not play in the current league.
	/// </summary>
	public bool IsBanCharacter(int iCharacterTID)
	{
		if (m_NowLeagueBanCharacterInfo == null)
			return false;

		for (int i = 0; i < m_NowLeagueBanCharacterInfo.Length; ++i)
		{
			if (m_NowLeagueBanCharacterInfo[i].m_CharacterTID == iCharacterTID)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Stores when the next coin comes; the coin count itself is taken by the caller, which
	/// compares it with the old count first.
	/// </summary>
	public void Set(JPPacketWorldArenaCoinDataAck pIn)
	{
		m_WorldArenaCoinRecoveryTime = JCNetworkManager.Instance.GetNowTicks() + pIn.m_WorldArenaCoinRecoveryTime;
	}

	/// <summary>
	/// The opponent the server chose for the battle.
	/// </summary>
	public void Set(JPPacketWorldArenaBattleStartAck pIn)
	{
		if (m_BattleUser == null)
			m_BattleUser = new CWorldArenaPlayerData();

		m_BattleUser.m_WorldCode = pIn.m_TargetWorldCode;
		m_BattleUser.m_AccountUID = pIn.m_TargetAccountUID;
		m_BattleUser.m_UserLevel = pIn.m_TargetUserLevel;
		m_BattleUser.m_NickName = pIn.m_TargetNickName;
		m_BattleUser.m_GuildName = pIn.m_TargetGuildName;
		m_BattleUser.m_LeaderSlot.Set(pIn.m_TargetLeaderSlot);
		m_BattleUser.m_ArenaSlot = new DB_CHARACTER_DATA[pIn.m_TargetArenaSlot.Length];
		for (int i = 0; i < pIn.m_TargetArenaSlot.Length; ++i)
			m_BattleUser.m_ArenaSlot[i].Set(pIn.m_TargetArenaSlot[i]);
		m_BattleUser.m_Score = pIn.m_TargetScore;
		m_BattleUser.m_Rank = pIn.m_TargetRank;
		m_BattleUser.m_Grade = pIn.m_TargetGrade;
	}
}
