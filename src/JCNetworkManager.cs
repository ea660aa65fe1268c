using UnityEngine;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

using LitJson;

public partial class JCNetworkManager : JCNetworkSocket
{
	string m_ServerIP;
	int m_ServerPort;
	
	/// <summary>
	/// Starts at zero.
	/// </summary>
	int m_InputLockCount = 0;

	// 이 유저 의 디바이스 ID 
	string m_DeviceID;

	/// <summary>
	/// Starts at zero, so no option value is set until one is assigned.
	/// </summary>
	int m_GameOption = 0;
	
	// 튜토리얼이 종료 되었나 확인값, 기본은 0
	// -1 : 튜토리얼 끝
	// 2 : 스타터 팩
	// 4 : 그룹화합
	// 8 : 진화 연출
	// 10 : 길드레이드
	// 12 : 콩  뽑기 연출
	// 14 : 운동회
	// 16 : 야호
	// 18 : 돌진사냥
	// 20 : 지각대장
	// 22 : 막대사탕
	// 30 : 계정연동 요청 가이드
	public int m_Tutorial;
	// 월정액 갱신시간  -  1970 부터 시작한 Time 값
	public long m_MonthlyCardTime;

	// 월정액 종류
	public int m_MonthlyCardType;
	
	// 플레이어 레벨 
	public int m_UserLevel;
	public int m_UserEXP;
	int m_iBeforeLVEXP;
	int m_iNextLVEXP;
	
	// 플레이어 VIP 레벨, VIP 경험치 , 자동 젬 충전 회수, 자동 젬 충전 비율
	public int m_VIPLevel;
	public int m_VIPEXP;
	/// <summary>
	/// The VIP comment above describes this as the automatic gem recharge count;
	/// m_GamePointRechargeMultiple holds the ratio.
	/// </summary>
	public int m_GamePointRechargeCount;
	public int m_GamePointRechargeMultiple;
	
	// 우정 포인트 , 특수 이벤트 재화 , 원정
	public int m_SocialPoint;
	public int m_ArenaPoint;
	public int m_RaidPoint;
	public int m_ConquestPoint;
	public int m_GuildPoint;

	// 체력 (에너지라고 표현됨)
	public int m_Energy;
	/// <summary>
	/// Kept as long, like m_MonthlyCardTime, which is a time value counted from 1970. Skill point
	/// recovery is implemented the same way as energy.
	/// </summary>
	public long m_EnergyRecoveryTime;
	public int m_EnergyRechargeCount;
	

	// 스킬 포인트
	public int m_SkillPoint;
	// 스킬 포인트 회복 시간 ( 체력과 동일 구현됨 )
	public long m_SkillPointRecoveryTime;
	// 스킬 포인트 회수 충전 횟수
	public int m_SkillPointRechargeCount;
	
	// 광산 코인
	public int m_iMineCoin;
	public int m_iMineCoinRechargeCount;
	/// <summary>
	/// Mine coin follows the same recovery and recharge pattern as energy and skill points.
	/// </summary>
	public long m_iMineCoinRecoveryTime;
	
	/// <summary>
	/// The rival of the revenge fight asked for last (RecvArenaRevengeAck fills it).
	/// </summary>
	public ARENA_USER_DATA m_pArenaRevengeUserData = new ARENA_USER_DATA();
	
	// 0 : 일반 스테이지 진행, 1 : 시즌 스테이지 + , 2 : + 프리 선택 가능
	public SeasonMapType m_eSeasonMapType = 0;
	
	// 이벤트 스테이지 종료 시간
	public long m_EventStageLeaveTime = 0;
	// 일반 스테이지 페이즈일 때 
	// enum_OntheWay : 일반 전투
	// enum_Event : 이벤트 전투
	// 길드 레이드 중일때
	// enum_GuildRaid : 길드 Raid
	// 광산개발 중일때
	// eSelStageType.enum_Mine : 광산 개발
	// 즉시 광산 점령 중일때
	// eSelStageType.enum_InstantMine : 즉시 광산
	// 히어로와 전투 중일 때
	// eSelStageType.enum_Hero : 영웅과 전투
	// 전투 돌입 여부 판단 기준
	// 1. 광산개발
	// 2. 광산코인으로 광산 개발하는 방법
	// 3. 계약을 연장할 수 있는 운명의 갈림길 ,몬스터 타입일 때 에너지가 부족해 선택 할수없는" 라는 메시지가 플레이 가능 여부에 따라 띄워지는데 이럴떄
	public eSelStageType m_eStagePlayType;
	
	// 광산 발굴 모드 선택 결과 
	public bool m_bMineMapMode = false;
	/// <summary>
	/// Both mine flags start false, so neither mine mode is active until the server result sets
	/// one.
	/// </summary>
	public bool m_bMineInstantMode = false;
	public int m_iMineTID;
	
	// 길드 Raid에서 스폰 위치 정보 -> 몬스터 정보를 읽고 정하는데 필요함
	public long m_iRaidSpawnIndex;
	
	// 공략 대상 유저 ID
	public long m_FriendAccountUID;
	
	// 길드 Raid HP -> 길드 레이드는 HP변화를 지속해서 보여줘야함
	public long m_RaidHP;
	/// <summary>
	/// Paired with m_RaidHP so the guild raid screen can keep showing HP as it changes.
	/// </summary>
	public long m_RaidHPMax;
	
	/// <summary>
	/// Null until stage data is assigned, like every array field here, so check before indexing.
	/// </summary>
	public JCStagePlayInfo [] m_StageData;
	
	// 클리어 정보, 세계, 진형, 스테이지 
	public short m_ClearWorldID;
	public short m_ClearThemeID;
	public short m_ClearStageID;

	// 스테이지 클리어 보상 획득 골드
	public int m_iRewardGold;
	public int m_iMaxRandomRewardCount;
	public int m_iPayRewardCount;
	
	// 선택한 보상 아이템 TID
	// ItemTable -> R필드 참고, 보상아이템 ID = R + 10,000 입니다.
	public int m_SelRewardItemTID;
	// 실제 증가할 아이템 양 (주문한대로 꼭 다 채워지지는 않음 )
	public int m_SelRewardItemCount;
	
	// 전투에 참여한 리더 위치 -> 0,2,4 
	public int m_iLeaderIndex = 0;
	
	// 원정(콘퀘스트) 보상, 보상될때 무조건 4개만 보상
	public ITEM_BASE_DATA [] m_ConquestReward;
	/// <summary>
	/// Count for m_ConquestReward. The comment above says a payout always holds four items, so the
	/// array and this count should agree.
	/// </summary>
	public int m_ConquestRewardCount;
	
	// 원정 수행 전투시에 보상받는 레이드 보상
	public ITEM_BASE_DATA m_ConquestRaidReward;
	
	// 출석 체크 컨텐츠에 대한 데이터
	public int m_iAttendanceType;
	public int m_iAttendanceDayCount;
	public int m_iAttendanceMonth;
	public int m_iAttendanceLastDay;
	public bool m_bNowRecvAttendanceReward;
	public bool m_bRecvAttnedance;
	
	// 방문하는 타 유저 정보
	public string m_sVisitNickName;
	public int m_iVisitLevel;
	
	public int m_iEndGameScore;
	
	// 길드 정보 간이 데이터 -> 로비나 다른 화면에서 빠르게 쓰기 위함
	
	// 길드 멤버권한 관련 데이터

	// 길드 정보
	public GuildData m_pMyGuild;
	public GuildWarSeasonData m_pGuildWarSeason;
	public long m_iGuildWarRemainTime;
	
	// 길드 잔여 보스전 시간
	public long m_RemainGuildWarTime;
	
	// 탐색 새로시작 1 / 방치시계 꺼내보기 0
	public bool m_bNewExplore = false;
	/// <summary>
	/// A long time value, like the other recovery times.
	/// </summary>
	public long m_ExploreRecoveryTime;
	public ExploreRecord m_pExploreRecord;
	public ExploreEndReward m_pExploreEndReward;
	
	public ITEM_BASE_DATA [] m_ShopBuyItemData;
	
	/// <summary>
	/// Private, unlike m_pMissionPackageData, so other classes cannot reach these rewards directly.
	/// </summary>
	private RewardInfo[] m_pMissionPackageReward;
	
	public int m_EventCount;
	
	// 연결 날짜
	public long m_iDailyConnectionTime;
	/// <summary>
	/// A long time value, paired with m_iDailyConnectionTime above.
	/// </summary>
	public long m_iGetDailyConnectionTime;
	public int m_DailyConnectionFlag;
	
	// 레이드 / 광산 컨텐츠 일일 참여 제한 풀리는 시간
	public long m_ContentResetTime;
	
	// 서버 전투 식별자 -> 보상이 정상적으로 나오지 않는 케이스 발생시 클라이언트/서버 둘중 어느쪽이든 충돌 방지하기위해 여기서 캐싱함
	public int m_ServerBattleUniqueKey;
	
	// 전직 완료 여부
	public bool m_bConvertMember;
	
	// 1.1 진화석 보유
	public ITEM_BASE_DATA m_pEvolutionStoneData;
	public ITEM_BASE_DATA m_pMakingHeroesScrollData;

	
	public string m_sReservationID;
	public int m_iSpecialEventPlayCount;
	public int m_iSpecialEventPlayID;
	
	public int m_iSevenDayGetReward;
	public int m_iSevenDayAttendType;
	public bool m_bGetSevenDayReward;
	
	public MISSION_PACKAGE_DATA[] m_pMissionPackageData;
	
	public EBattleResultType m_eBattleResult;
	
	// 상점진입 버턴들 설정
	EShopType m_eShopType;
}
