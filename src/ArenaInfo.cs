using System;

/// <summary>
/// Arena state of the player: own entry, the top player, the recommended opponents, the chosen
/// opponent, the battle records and the refresh prices. Arrays hold as many entries as the
/// matching ack carries; the counts say how many are valid.
/// </summary>
public class ArenaInfo
{
	public ARENA_USER_DATA		m_MyData			= new ARENA_USER_DATA();
	public ARENA_USER_DATA		m_TopData			= new ARENA_USER_DATA();
	public ARENA_USER_DATA		m_BattleUser		= new ARENA_USER_DATA();		// 대전 상대

	public int					m_RecommendCount	= 0;
	public ARENA_USER_DATA[]	m_RecommendData		= new ARENA_USER_DATA[4];

	public int					m_TopRankListCount	= 0;
	public ARENA_USER_DATA[]	m_pTopRankListData	= new ARENA_USER_DATA[5];

	public int					m_RecordCount		= 0;
	public ARENA_RECORD_DATA[]	m_pRecordData		= new ARENA_RECORD_DATA[20];
	public long					m_iRecordRecvTime	= 0;		// 기록을 받은 시간 (Ticks)
	public ARENA_RECORD_DETAIL	m_ArenaDetail;

	public long					m_ArenaRewardTime	= 0;		// 보상 시간 (Ticks)

	public PriceData			m_RefreshCoolTimePrice		= new PriceData();
	public PriceData			m_RefreshEnterTicketPrice	= new PriceData();
}
