/*
 * Builds and holds the one network manager: its fields keep the state for account, currency,
 * items, achievements, mail, guild, arena, explore and events, and its private constructor
 * registers a receive handler for each acknowledgement packet type listed. The static m_Instance
 * is created when the class is first used and is reached through Instance. ResetNetwork terminates
 * that object and builds a new one, so every instance field starts again from its initializer and
 * every handler is registered again. Terminate sets m_bTerminate and then calls Close, and Update
 * only forwards to Tick. Packet processing therefore depends on something calling Update on
 * whichever object Instance currently returns.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class JCNetworkManager : JCNetworkSocket
{
	public bool m_bFirst = true;

	/// <summary>
	/// 32400 seconds is 9 × 3600, that is nine hours. Being static, it is not reset by ResetNetwork
	/// and is shared by every instance the class ever builds.
	/// </summary>
	public static int KoreaUtcOff = 32400;

	/// <summary>
	/// These private strings all start as string.Empty rather than null, so string methods called
	/// on them before they are assigned do not throw.
	/// </summary>
	private	string	m_ErrorMessage  = string.Empty;
	private	string	m_AccountToken  = string.Empty;
	private	string	m_AccessToken   = string.Empty;
	private	string	m_AccountID     = string.Empty;
	private	string	m_PlatformUserID     = string.Empty;
	private	string	m_NickName      = string.Empty;
	/// <summary>
	/// Created along with each manager, so ResetNetwork throws the old friend manager away with the
	/// old instance and starts a fresh one.
	/// </summary>
	public	JCFriendManager m_FriendManager = new JCFriendManager();
	/// <summary>
	/// The length is fixed at 5 when the manager is built; code filling or reading it must stay
	/// within indices 0 to 4.
	/// </summary>
	public	DB_DAILY_REWARD_DATA[]	m_DailyReward = new DB_DAILY_REWARD_DATA[5];
	public	GameMoney				m_GameMoney   = new GameMoney();

	/// <summary>
	/// Five raid slots, indices 0 to 4. Like the other arrays here, it is replaced with a new one
	/// whenever ResetNetwork builds a new manager.
	/// </summary>
	public	JCRaid[]			m_pRaidInfos		= new JCRaid[5];

	public	ArenaInfo				m_pArenaInfo		= new ArenaInfo();
	public	WorldArenaInfo			m_pWorldArenaInfo	= new WorldArenaInfo();
	
	public	JCDungeonData			m_DungeonData		= new JCDungeonData();
	public	JCDailyDungeonData		m_DailyDungeonData	= new JCDailyDungeonData();

	/// <summary>
	/// Private, int-keyed dictionaries for the three item kinds. Reading a missing key through the
	/// indexer throws KeyNotFoundException, and Add throws ArgumentException on a key already
	/// present.
	/// </summary>
	private	Dictionary<int, JCItemCharacter>	m_ItemCharacterDic   = new Dictionary<int, JCItemCharacter>();
	private	Dictionary<int, JCItemEquip>		m_ItemEquipmentDic   = new Dictionary<int, JCItemEquip>();
	private	Dictionary<int, JCItemMaterial>		m_ItemMaterialDic    = new Dictionary<int, JCItemMaterial>();

	/// <summary>
	/// Starts at -1 while m_EventStageID starts at 1. Both are short, so stored values must fit in
	/// -32768 to 32767.
	/// </summary>
	public	short	m_StageID		= -1;
	public	short	m_EventStageID	= 1;
	/// <summary>
	/// The two reward arrays hold 50 entries each, while the ID and count arrays below hold 100, so
	/// code copying between them must respect the smaller length.
	/// </summary>
	public	ITEM_BASE_DATA[]		m_RandomReward = new ITEM_BASE_DATA[50];
	public	ITEM_BASE_DATA[]		m_FixedReward  = new ITEM_BASE_DATA[50];
	/// <summary>
	/// Same length, 100, as m_iRewardItemCount, so a single index reaches an ID and its count
	/// together. Every element starts at 0.
	/// </summary>
	public	int[]	m_iRewardItemID = new int[100];
	public	int[]	m_iRewardItemCount = new int[100];

	/////////////////////////////////
	// -- 업적
	public	ACHIEVEMENT_DATA[]		m_AchievementDaily	=	new ACHIEVEMENT_DATA[200];
	/// <summary>
	/// The daily, total, guild and event achievement arrays are each fixed at 200 entries, indices
	/// 0 to 199.
	/// </summary>
	public	ACHIEVEMENT_DATA[]		m_AchievementTotal	=	new ACHIEVEMENT_DATA[200];
	public	ACHIEVEMENT_DATA[]		m_AchievementGuild	=	new ACHIEVEMENT_DATA[200];
	public	ACHIEVEMENT_DATA[]		m_AchievementEvent  = new ACHIEVEMENT_DATA[200];

	/// <summary>
	/// Each Show array matches the ACHIEVEMENT_DATA array of the same group in name and in length
	/// 200, so one index can address both.
	/// </summary>
	public	AchievementShow[]		m_AchievementDailyShow = new AchievementShow[200];
	public	AchievementShow[]		m_AchievementTotalShow = new AchievementShow[200];
	public	AchievementShow[]		m_AchievementGuildShow = new AchievementShow[200];
	public	AchievementShow[]		m_AchievementEventShow = new AchievementShow[200];

	/// <summary>
	/// These lists start empty and grow as needed, unlike the fixed-size achievement arrays above.
	/// </summary>
	public	List<int>				m_NowCharAchievementList = new List<int>();
	public	List<int>				m_NowCharConquestList	 = new List<int>();
	public	List<ITEM_BASE_DATA>	m_AchievementGiftList	 = new List<ITEM_BASE_DATA>();

	//////////////////////////////////////////////////////////////////////////
	// 우편 리스트
	public	List<MAIL_BOX_DATA>	m_NormalMailList = new List<MAIL_BOX_DATA>();
	/// <summary>
	/// Normal and pay mail are kept in separate lists, and both start empty for every new manager
	/// instance.
	/// </summary>
	public	List<MAIL_BOX_DATA>	m_PayMailList = new List<MAIL_BOX_DATA>();
	public	List<ITEM_BASE_DATA> m_MailGiftList = new List<ITEM_BASE_DATA>();

	/// <summary>
	/// Starts as EPlaySlotType_Stage, so any read before it is changed sees the stage type.
	/// </summary>
	public	EPlaySlotType			m_PlayStageType	= EPlaySlotType.EPlaySlotType_Stage;

	//////////////////////////////////////////////////////////////////////////
	// 상점리스트
	public DB_SHOP_LIST_DATA[]		m_ShopData	=	new DB_SHOP_LIST_DATA[5];

	//////////////////////////////////////////////////////////////////////////
	// 영혼의 방
	public RandomBoxInfo			m_RandomBoxInfo	=	new RandomBoxInfo();

	///////////////////////////////////////////////////////////////////////////
	// 정복전
	public JCConquestData			m_ConquestData = new JCConquestData();

	/// <summary>
	/// Protected rather than private, so types deriving from JCNetworkManager can reach them. The
	/// ID and count lists start empty and are kept side by side by name.
	/// </summary>
	protected	List<int>			m_pCombineReqID = new List<int>();
	protected	List<int>			m_pCombineReqCount = new List<int>();
	//////////////////////////////////////////////////////////////////////////
	// 길드 리스트
	public	int[]				m_nGuildInfoMaxPage		=	new int[(int)EGUILDSUMMARY.MAX];
	/// <summary>
	/// Both int arrays have one slot per EGUILDSUMMARY value below MAX, and each slot starts at 0.
	/// </summary>
	public	int[]				m_nGuildInfoPage		=	new int[(int)EGUILDSUMMARY.MAX];
	/// <summary>
	/// new List&lt;GuildData&gt;[n] creates n null references, and the constructor shown does not
	/// fill them. Each slot must be given a list before Add or Count is called on it, or a
	/// NullReferenceException follows.
	/// </summary>
	public	List<GuildData>[]	m_lstGuildInfo			=	new List<GuildData>[(int)EGUILDSUMMARY.MAX];
	
	/// <summary>
	/// Same rule as m_lstGuildInfo: one slot per EGUILDMEMBER value below MAX, each null until a
	/// list is assigned.
	/// </summary>
	public	List<GuildMemberData>[]	m_lstGuildUserData	=	new List<GuildMemberData>[(int)EGUILDMEMBER.MAX];
	/// <summary>
	/// Private, unlike the public guild lists beside it, so only JCNetworkManager's own members can
	/// fill or read it.
	/// </summary>
	private	List<GUILD_MEMBER_SUMMARY> m_lstBkGuildUserSummary = new List<GUILD_MEMBER_SUMMARY>();	// 길드 매니저에서 사용하기 위한 리스트 (데이터 첫 로드 패킷인 AckGuildMemberDetail에선 몇몇 항목들이 들어오지 않아서 임시 리스트 하나 생성)


	public	List<GuildRecordData>		m_lstGuildMemberRecord	=	new List<GuildRecordData>();
	public	GuildWarPlayerData			m_GuildWarPlayerData	=	new GuildWarPlayerData();
	public	GuildWarBattleFieldInfo		m_pGuildWarField = new GuildWarBattleFieldInfo();
	//////////////////////////////////////////////////////////////////////////
	// 항해 -> [상대 리스트, 내정보 ...]		!!
	public	ExploreMyData				m_pExploreMyData		= new ExploreMyData();
	public	ExploreSearchData			m_pExploreSearchData	= new ExploreSearchData();

	//////////////////////////////////////////////////////////////////////////
	// 결제 -> [상품 리스트]		!!
	public	List<ITEM_BASE_DATA>			m_lstBillingItem		= new List<ITEM_BASE_DATA>();

	//////////////////////////////////////////////////////////////////////////
	// 이벤트 던전 리스트들
	public	DB_EVENT_DATA[]				m_EventData				= new DB_EVENT_DATA[10];
	/// <summary>
	/// Sized for two full sets of ECharacterPos_Max slots. For example, if ECharacterPos_Max were
	/// 5, the array would have 10 entries, indices 0 to 9.
	/// </summary>
	public	BATTLEINFO[]				m_StartBattleInfo		= new BATTLEINFO[(int)ECharacterPos.ECharacterPos_Max + (int)ECharacterPos.ECharacterPos_Max];
	/// <summary>
	/// Starts at -1, which is not a valid index into m_StartBattleInfo, so it must be set before it
	/// is used as one.
	/// </summary>
	public	int							m_EnemyStartIndex		= -1;

	//////////////////////////////////////////////////////////////////////////
	// 길드 버프 관련
	
	public	List<EVENT_ITEM_DATA>		m_pEventItemDataList	= new List<EVENT_ITEM_DATA>();
	
	//////////////////////////////////////////////////////////////////////////
	// 특별 이벤트 관련
	RewardInfo							m_pSpecailEventReward = new RewardInfo();
	
	//////////////////////////////////////////////////////////////////////////
	public int	[,]						m_iSevenDayRewardID 	= new int[7, 3];
	/// <summary>
	/// Like m_iSevenDayRewardID above, this is a 7 by 3 rectangular array: first index 0 to 6,
	/// second 0 to 2, 21 cells in all, each starting at 0.
	/// </summary>
	public int	[,]						m_iSevenDayRewardCount	= new int[7, 3];

	public List<LINE_FRIEND_DATA>		m_pListLineInvite = new List<LINE_FRIEND_DATA>();
	public List<LINE_FRIEND_DATA>		m_pListLineGift	  = new List<LINE_FRIEND_DATA>();
	
	/// <summary>
	/// Private, so outside code gets the manager only through Instance. Field initializers run
	/// before this body, so every array, list and dictionary above already exists when the
	/// registrations below run.
	/// </summary>
	private	JCNetworkManager()
	{
		// The time since startup is put in front of the message, so the Initialize and Terminate
		// warnings written during a ResetNetwork can be told apart and put in order.
		Debug.LogWarning(Time.realtimeSinceStartup.ToString() + "]Network - Initialize");
		
		// Each call gives Register a new acknowledgement packet object together with the Recv
		// method paired with it. Because this constructor runs again on ResetNetwork, registration
		// happens once per manager instance, not once per process run.
		Register(new JPPacketPlayerLoginAck(), RecvPlayerLoginAck);
		Register(new JPPacketPlayerRegisterAck(), RecvPlayerRegisterAck);
		Register(new JPPacketCertifyAck(), RecvCertifyAck);

		Register(new JPPacketGameOptionDataAck(), RecvGameOptionDataAck);
		Register(new JPPacketGameOptionAck(), RecvGameOptionAck);

		Register(new JPPacketTutorialDataAck(), RecvTutorialDataAck);
		Register(new JPPacketTutorialClearAck(), RecvTutorialClearAck);

		Register(new JPPacketDailyRewardDataAck(), RecvDailyRewardDataAck);
		Register(new JPPacketDailyRewardReceiveAck(), RecvDailyRewardReceiveAck);

		Register(new JPPacketUserLevelDataAck(), RecvUserLevelDataAck);
		Register(new JPPacketVIPLevelDataAck(), RecvVIPLevelDataAck);

		Register(new JPPacketCashPointDataAck(), RecvCashPointDataAck);
		Register(new JPPacketGamePointDataAck(), RecvGamePointDataAck);
		Register(new JPPacketGamePointRechargeAck(), RecvGamePointRechargeAck);
		Register(new JPPacketSocialPointDataAck(), RecvSocialPointDataAck);
		Register(new JPPacketArenaPointDataAck(), RecvArenaPointDataAck);
		Register(new JPPacketRaidPointDataAck(), RecvRaidPointDataAck);
		Register(new JPPacketConquestPointDataAck(), RecvConquestPointDataAck);
		Register(new JPPacketGuildPointDataAck(), RecvGuildPointDataAck);
		Register(new JPPacketEnergyDataAck(), RecvEnergyDataAck);
		Register(new JPPacketEnergyRechargeAck(), RecvEnergyRechargeAck);
		Register(new JPPacketSkillPointDataAck(), RecvSkillPointDataAck);
		Register(new JPPacketSkillPointRechargeAck(), RecvSkillPointRechargeAck);
			
		// The character, equipment and material groups that follow pair each acknowledgement type
		// with a handler of matching name. A new acknowledgement type needs its own Register line
		// here, or the new instance built by ResetNetwork will not have it either.
		Register(new JPPacketCharacterDataAck(), RecvCharacterDataAck);
		Register(new JPPacketCharacterLevelAck(), RecvCharacterLevelAck);
		Register(new JPPacketCharacterGradeAck(), RecvCharacterGradeAck);
		Register(new JPPacketCharacterRareAck(), RecvCharacterRareAck);
		Register(new JPPacketCharacterSkillLevelAck(), RecvCharacterSkillLevelAck);
		Register(new JPPacketCharacterRequirementAck(), RecvCharacterRequirementAck);
		Register(new JPPacketCharacterEquipmentAck(), RecvCharacterEquipmentAck);
		Register(new JPPacketCharacterCostumeAck(), RecvCharacterCostumeAck);
		Register(new JPPacketCharacterLeaderAck(), RecvCharacterLeaderAck);

		Register(new JPPacketEquipmentDataAck(), RecvEquipmentDataAck);
		Register(new JPPacketEquipmentSellAck(), RecvEquipmentSellAck);
		Register(new JPPacketEquipmentLevelAck(), RecvEquipmentLevelAck);
		Register(new JPPacketEquipmentDismantleAck(), RecvEquipmentDismantleAck);
		Register(new JPPacketEquipmentMagicalAck(), RecvEquipmentMagicalAck);
		Register(new JPPacketEquipmentCancelAck(), RecvEquipmentCancelAck);
		Register(new JPPacketUnequipItemAck(), RecvUnequipItemAck);
		Register(new JPPacketEquipmentTranscendAck(), RecvEquipmentTranscendAck);

		Register(new JPPackeEquipmentOptionChangeAck(), RecvEquipmentOptionChangeAck);
		Register(new JPPacketMaterialDataAck(), RecvMaterialDataAck);
		Register(new JPPacketMaterialSellAck(), RecvMaterialSellAck);
		Register(new JPPacketMakingRequirementAck(), RecvMakingRequirementAck);

		Register(new JPPacketChatAck(), RecvChatAck);
		Register(new JPPacketEnterChatChannelAck(), RecvEnterChatChannelAck);
		Register(new JPPacketChatItemAck(), RecvChatItemAck);
		Register(new JPPacketChatRankAck(), RecvChatRankAck);
		Register(new JPPacketChatBlockAck(), RecvChatBlockAck);

		Register(new JPPacketBattlePlayAck(), RecvBattlePlayAck);
		Register(new JPPacketBattleResultAck(), RecvBattleResultAck);

		Register(new JPPacketBattleInfoAck(), RecvBattlInfoAck);
		Register(new JPPacketStageDataAck(), RecvStageDataAck);
		Register(new JPPacketStageResetAck(), RecvStageResetAck);
		Register(new JPPacketStageSlotAck(), RecvStageSlotAck);
		Register(new JPPacketStageStartAck(), RecvStageStartAck);
		Register(new JPPacketStageEndAck(), RecvStageEndAck);
		Register(new JPPacketStageImmediatelyAck(), RecvStageImmediatelyAck);
		Register(new JPPacketMineStartAck(), RecvMineStartAck);
		Register(new JPPacketMineEndAck(), RecvMineEndAck);
		Register(new JPPacketMineImmediatelyAck(), RecvMineImmediatelyAck);

		Register(new JPPacketAchievementDataAck(), RecvAchievementDataAck);
		Register(new JPPacketAchievementReceiveAck(), RecvAchievementReceiveAck);
		// 우편
		Register(new JPPacketMailBoxListAck(), RecvMailBoxListAck);
		Register(new JPPacketMailBoxReceiveAck(), RecvMailBoxReceiveAck);

		Register(new JPPacketFriendDataAck(), RecvFriendDataAck);
		Register(new JPPacketFriendInviteAck(), RecvFriendInviteAck);
		Register(new JPPacketFriendAcceptAck(), RecvFriendAcceptAck);
		Register(new JPPacketFriendRemoveAck(), RecvFriendRemoveAck);
		Register(new JPPacketFriendGiveAck(), RecvFriendGiveAck);
		Register(new JPPacketFriendReceiveAck(), RecvFriendReceiveAck);
		Register(new JPPacketFriendHelpAck(), RecvFriendHelpAck);
		
		Register(new JPPacketInviteLineFriendAck(), RecvInviteLineFriendAck);
		Register(new JPPacketInviteLineFriendListAck(), RecvInviteLineFriendListAck);
		Register(new JPPacketLineFriendListAck(), RecvLineFriendListAck);
		Register(new JPPacketLineFriendGiveAck(), RecvLineFriendGiveAck);

		Register(new JPPacketFriendRecommendListAck(), RecvUserListAck);
		Register(new JPPacketUserVisiteAck(), RecvUserVisiteAck);
		Register(new JPPacketUserCharacterAck(), RecvUserCharacterAck);
		
		Register(new JPPacketShopDataAck(), RecvShopDataAck);
		Register(new JPPacketShopEnterAck(), RecvShopEnterAck);
		Register(new JPPacketShopBuyAck(), RecvShopBuyAck);
		Register(new JPPacketShopRefreshAck(), RecvShopRefreshAck);

		Register(new JPPacketRandomBoxDataAck(), RecvRandomBoxDataAck);
		Register(new JPPacketRandomBoxBuyAck(), RecvRandomBoxBuyAck);

		Register(new JPPacketGuildSummaryAck(),		RecvGuildSummaryAck);
		Register(new JPPacketGuildMemberAck(),		RecvGuildMemberAck);
		Register(new JPPacketCreateGuildAck(),		RecvCreateGuildAck);
		Register(new JPPacketGuildNameChangeAck(),	RecvGuildNameChangeAck);

		//////////////////////////////////////////////////////////////////////////
		Register(new JPPacketDeleteGuildAck(),		RecvDeleteGuildAck);
		Register(new JPPacketRecommendGuildAck(),	RecvRecommendGuildAck);

		Register(new JPPacketGuildLoadAck(),		RecvGuildLoadAck);
		Register(new JPPacketGuildInfoUpdateAck(),	RecvGuildInfoUpdateAck);
		Register(new JPPacketGetMyGuildAck(),		RecvGetMyGuildAck);
		Register(new JPPacketSearchGuildAck(),		RecvSearchGuildAck);
		Register(new JPPacketSearchUserAck(),		RecvSearchUserAck);
		Register(new JPPacketJoinGuildAck(),		RecvJoinGuildAck);
		Register(new JPPacketLeaveGuildAck(),		RecvLeaveGuildAck);
		Register(new JPPacketManageGuildMemberAck(), RecvManageGuildMemberAck);
		Register(new JPPacketManageGuildAck(),		RecvManageGuildAck);
		Register(new JPPacketInviteGuildAck(),		RecvInviteGuildAck);
		Register(new JPPacketGuildRankingAck(),		RecvGuildRankingAck);
		Register(new JPPacketGuildInvitationListAck(), RecvGuildInvitationListAck);
		Register(new JPPacketReplyInviteGuildAck(), RecvReplyInviteGuildAck);
		Register(new JPPacketGuildMemberAllAck(), RecvGuildMemberAllAck);
		Register(new JPPacketGuildMemberDetailAck(), RecvGuildMemberDetailAck);
		Register(new JPPacketRecommendUserAck(), RecvRecommendUserAck);
		Register(new JPPacketGetMyGuildRecordAck(), RecvGetMyGuildRecordAck);
		Register(new JPPacketGuildDelegationStateAck(), RecvGuildDelegationStateAck);
		Register(new JPPacketGuildSelfInvitationListAck(), RecvGuildSelfInvitationListAck);
		Register(new JPPacketCancelJoinGuildAck(), RecvCancelJoinGuildAck);

		Register(new JPPacketGetGuildWarRankAck(), RecvGetGuildWarRankAck);
		Register(new JPPacketGetGuildWarRecordAck(), RecvGetGuildWarRecordAck);
		Register(new JPPacketGetGuildWarMainAck(), RecvGetGuildWarMainAck);
		Register(new JPPacketSetGuildWarSlotAck(), RecvSetGuildWarSlot);

		Register(new JPPacketGetGuildWarBattleFieldAck(), RecvGetGuildWarBattleFieldAck);
		Register(new JPPacketGetGuildWarBattleProfileAck(), RecvGetGuildWarBattleProfileAck);

		Register(new JPPacketSetGuildWarStartBattleAck(), RecvSetGuildWarStartBattleAck);
		Register(new JPPacketSetGuildWarEndBattleAck(), RecvSetGuildWarEndBattleAck);

		//길드전 끝

		Register(new JPPacketRaidListAck(), RecvRaidListAck);
		Register(new JPPacketRaidDetailAck(), RecvRaidDetailAck);
		Register(new JPPacketRaidPlayerDataAck(), RecvRaidPlayerDataAck);

		//////////////////////////////////////////////////////////////////////////

		Register(new JPPacketRaidRefreshAck(), RecvRaidRefreshlReq);
		Register(new JPPacketRaidDataAck(), RecvRaidDataAck);
		Register(new JPPacketRaidEnterAck(), RecvRaidEnterAck);
		Register(new JPPacketRaidTimeResetAck(), RecvRaidTimeResetAck);
		Register(new JPPacketRaidRechargeAck(), RecvRaidRechargeAck);
		Register(new JPPacketRaidSlotAck(), RecvRaidSlotAck);
		Register(new JPPacketRaidStartAck(), RecvRaidStartAck);
		Register(new JPPacketRaidEndAck(), RecvRaidEndAck);

		Register(new JPPacketDungeonDataAck(), RecvDungeonDataAck);
		Register(new JPPacketDungeonEnterAck(), RecvDungeonEnterAck);
		Register(new JPPacketDungeonSlotAck(), RecvDungeonSlotAck);
		Register(new JPPacketDungeonStartAck(), RecvDungeonStartAck);
		Register(new JPPacketDungeonEndAck(), RecvDungeonEndAck);

		Register(new JPPacketDailyDungeonDataAck(), RecvDailyDungeonDataAck);
		Register(new JPPacketDailyDungeonEnterAck(), RecvDailyDungeonEnterAck);
		Register(new JPPacketDailyDungeonSlotAck(), RecvDailyDungeonSlotAck);
		Register(new JPPacketDailyDungeonStartAck(), RecvDailyDungeonStartAck);
		Register(new JPPacketDailyDungeonEndAck(), RecvDailyDungeonEndAck);

		///////////////////////////////////////////////////////////////////////////
		// 서 정복전
		Register(new JPPacketConquestDataAck(), RecvConquestDataAck);
		Register(new JPPacketConquestEnterAck(), RecvConquestEnterAck);
		Register(new JPPacketConquestStartAck(), RecvConquestStartAck);
		Register(new JPPacketConquestEndAck(), RecvConquestEndAck);
		Register(new JPPacketConquestRefreshAck(), RecvConquestRefreshAck);
		Register(new JPPacketConquestOpenAck(), RecvConquestOpenAck);
		///////////////////////////////////////////////////////////////////////////
		// 서 정복전 토벌전
		Register(new JPPacketConquestRaidStartAck(), RecvConquestRaidStartAck);
		Register(new JPPacketConquestRaidEndAck(), RecvConquestRaidEndAck);


		Register(new JPPacketArenaMainAck(), RecvArenaMainAck);
		Register(new JPPacketArenaMyInfoAck(), RecvArenaMyInfoAck);
		Register(new JPPacketArenaTopPlayerInfoAck(), RecvArenaTopPlayerInfoAck);
		Register(new JPPacketArenaRecommendListAck(), RecvArenaRecommendListAck);
		Register(new JPPacketArenaSetDefenseSlotAck(), RecvArenaSetDefenseSlotAck);
		Register(new JPPacketArenaRevengeAck(), RecvArenaRevengeAck);
		Register(new JPPacketArenaStartRevengeAck(), RecvArenaStartRevengeAck);
		Register(new JPPacketArenaFinishRevengeAck(), RecvArenaFinishRevengeAck);
		Register(new JPPacketArenaReservedBattleAck(), RecvArenaReservedBattleAck);
		Register(new JPPacketGetTargetGuildSkillAck(), RecvGetTargetGuildSkillAck);
		Register(new JPPacketArenaStartBattleAck(), RecvArenaStartBattleAck);
		Register(new JPPacketArenaEndBattleAck(), RecvArenaEndBattleAck);
		Register(new JPPacketArenaTopRankListAck(), RecvArenaTopRankListAck);
		Register(new JPPacketArenaRecordAck(), RecvArenaRecordAck);
		Register(new JPPacketArenaRecordDetailAck(), RecvArenaRecordDetailAck);
		Register(new JPPacketBuyArenaEnterTicketAck(), RecvBuyArenaEnterTicketAck);
		Register(new JPPacketBuyArenaCoolTimeAck(), RecvBuyArenaCoolTimeAck);
		Register(new JPPacketArenaDataAck(), RecvArenaDataAck);
		Register(new JPPacketArenaPaymentInfoAck(), RecvArenaPaymentInfoAck);

		////////////////////////////////////////////////////////////////////////
		Register(new JPPacketWorldArenaScoreDataAck(), RecvWorldArenaScoreDataAck);
		Register(new JPPacketWorldArenaRankerDataAck(), RecvWorldArenaRankerDataAck);
		Register(new JPPacketWorldArenaBanDataAck(), RecvWorldArenaBanDataAck);
		Register(new JPPacketWorldArenaCoinDataAck(), RecvWorldArenaCoinDataAck);

		Register(new JPPacketWorldArenaEnterAck(), RecvWorldArenaEnterAck);
		Register(new JPPacketWorldArenaSlotAck(), RecvWorldArenaSlotAck);
		Register(new JPPacketWorldArenaMyRankAck(), RecvWorldArenaMyRankAck);
		Register(new JPPacketWorldArenaTopRankAck(), RecvWorldArenaTopRankAck);
		Register(new JPPacketWorldArenaGradeAck(), RecvWorldArenaGradeAck);
		Register(new JPPacketWorldArenaRechargeAck(), RecvWorldArenaRechargeAck);
		Register(new JPPacketWorldArenaBanAck(), RecvWorldArenaBanAck);
		Register(new JPPacketWorldArenaBattleStartAck(), RecvWorldArenaBattleStartAck);
		Register(new JPPacketWorldArenaBattleEndAck(), RecvWorldArenaBattleEndAck);
		Register(new JPPacketWorldArenaDetailAck(), RecvWorldArenaDetailAck);

		Register(new JPPacketEventDungeonDataAck(), RecvEventDungeonDataAck);
		Register(new JPPacketEventDungeonStartAck(), RecvEventDungeonStartAck);
		Register(new JPPacketEventDungeonEndAck(), RecvEventDungeonEndAck);

		/// 출석 이벤트
		Register(new JPPacketAttendanceAck(), RecvAttendanceAck);
		Register(new JPPacketEventAttendanceAck(), RecvEventAttendanceAck);
		///////////////////////////////////////////////////////////////////////////
		// 결제 요청
		Register(new JPPacketBillingReserveAck(), RecvBillingReserveAck);
		Register(new JPPacketBillingVerifyAck(), RecvBillingVerifyAck);

		///////////////////////////////////////////////////////////////////////////
		// 항해
		Register(new JPPacketExploreStatusAck(), RecvExploreStatusAck);
		Register(new JPPacketExploreBattleRecordAck(), RecvExploreBattleRecordAck);
		Register(new JPPacketExploreBattleRecordDetailAck(), RecvExploreBattleRecordDetailAck);
		Register(new JPPacketExploreSearchAck(), RecvExploreSearchAck);
		Register(new JPPacketExploreSearchEnemyAck(), RecvExploreSearchEnemyAck);
		Register(new JPPacketExploreSearchPirateAck(), RecvExploreSearchPirateAck);
		Register(new JPPacketExploreSearchGoldAck(), RecvExploreSearchGoldAck);
		Register(new JPPacketExploreStartVoyageAck(), RecvExploreStartVoyageAck);
		Register(new JPPacketExploreEndVoyageAck(), RecvExploreEndVoyageAck);
		Register(new JPPacketExploreShipSlotAck(), RecvExploreShipSlotAck);
		Register(new JPPacketExplorePointDataAck(), RecvExplorePointDataAck);

		Register(new JPPacketExploreEndBattleAck(), RecvExploreEndBattleAck);
		Register(new JPPacketExploreRetireBattleAck(), RecvExploreRetireBattleAck);
		Register(new JPPacketExploreStartBattleAck(), RecvExploreStartBattleAck);

		Register(new JPPacketExploreNewAlramAck(), RecvExploreNewAlramAck);
		Register(new JPPacketRechargeExplorePointAck(), RecvRechargeExplorePointAck);

		Register(new JPPacketRankRecordAck(), RecvRankRecordAck);
		//////////////////////////////////////////////////////////////////////////
		Register(new JPPacketEventListAck(), RecvEventListAck);
		Register(new JPPacketEventItemBuyAck(),	RecvEventItemBuyAck);

		//모든 보상 수령 추가
		Register(new JPPacketDailyConnectionRewardDataAck(), RecvDailyConnectionRewardDataAck);
		Register(new JPPacketDailyConnectionRewardAck(), RecvDailyConnectionRewardAck);

		Register(new JPPacketBillingHistoryAck(), RecvBillingHistoryAck);

		//이벤트 업적
		Register(new JPPacketEventAchievementCompleteAck(), RecvEventAchievementCompleteAck);
		///////////////////////////////////////////////////////////////////////////
		//이벤트 만!!
		Register(new JPPacketEventAck(), RecvEventAck);
		// 채굴
		Register(new JPPacketMineDataAck(), RecvMineDataAck);
		Register(new JPPacketMineRechargeAck(), RecvMineRechargeAck);

		///////////////////////////////////////////////////////////////////////////
		// 연성소
		Register(new JPPacketForgeComposeAck(), RecvForgeComposeAck);
		Register(new JPPacketForgeUpgradeAck(), RecvForgeUpgradeAck);
		///////////////////////////////////////////////////////////////////////////
		// 스페셜 미션
		Register(new JPPacketSpecialMissionDataAck(),	RecvSpecialMissionDataAck);
		Register(new JPPacketSpecialMissionRewardAck(), RecvSpecialMissionRewardAck);

		// For each index below GuildBuff.TEAMCOUNT, a new GuildBuff is created and set to zero
		// buff level, so each of those slots holds an object by the time the constructor returns.
		for(int i = 0; i < GuildBuff.TEAMCOUNT; ++i)
		{
			m_GuildBuff[i] = new GuildBuff();
			m_GuildBuff[i].SetZeroBuffLevel();
		}

		//////////////////////////////////////////////////////////////////////////
		//새로운 컨텐츠
		Register(new JPPacketMakingHeroesScrollAck(), RecvMakingHeroesScrollAck);
		Register(new JPPacketMakingEvolutionStoneAck(), RecvMakingEvolutionStoneAck);
		///////////////////////////////////////////////////////////////////////////
		// 닉네임 변경
		Register(new JPPacketNickNameChangeAck(),	RecvNickNameChangeAck);
		///////////////////////////////////////////////////////////////////////////
		// 미니 게임
		Register(new JPPacketMiniGameDataAck(), RecvMiniGameDataAck);
		Register(new JPPacketMiniGameThrowAck(), RecvMiniGameThrowAck);

		Register(new JPPacketMissionPackageDataAck(), RecvMissionPackageDataAck);
		Register(new JPPacketMissionPackageReceiveAck(), RecvMissionPackageReceiveAck);

		// 타임라인
		Register(new JPPacketTimeLineAck(), RecvTimeLineAck);

		// 동물코인
		Register(new JPPacketExchangeCoinAck(),	RecvExchangeCoinAck);
		Register(new JPPacketRechargeCoinAck(),	RecvRechargeCoinAck);
		Register(new JPPacketUseCoinAck(),	RecvUseCoinAck);
		Register(new JPPacketBalanceCoinAck(),	RecvBalanceCoinAck);

	}
	
	/// <summary>
	/// A static initializer, so the first manager is built, and its constructor's registrations
	/// run, when the class is first used.
	/// </summary>
	private	static	JCNetworkManager	m_Instance	=	new	JCNetworkManager();

	/// <summary>
	/// Returns whatever m_Instance holds at the moment of the call. A reference read before
	/// ResetNetwork keeps pointing at the terminated object, so callers should read Instance again
	/// rather than cache it across a reset.
	/// </summary>
	public static JCNetworkManager Instance
	{
		get { return m_Instance; }
	}
	
	/// <summary>
	/// Terminates the current manager before building its replacement, so the old one's Close runs
	/// before the new one exists. The new instance starts every instance field from its initializer
	/// and registers all handlers again; static fields such as KoreaUtcOff keep their values.
	/// </summary>
	public static void ResetNetwork()
	{
		m_Instance.Terminate();
		m_Instance  = null;
		m_Instance  = new JCNetworkManager();
	}
	/// <summary>
	/// m_bTerminate is raised before Close is called, so anything Close triggers can already see
	/// the flag set. The same Terminate warning as the constructor's Initialize warning is logged,
	/// with the time since startup in front.
	/// </summary>
	public	void	Terminate()
	{
		Debug.LogWarning(Time.realtimeSinceStartup.ToString() + "]Network - Terminate");
		
		m_bTerminate	=	true;
		
		Close();
	}
	/// <summary>
	/// A plain public method that does nothing but call Tick, so whatever drives the manager must
	/// call Update on the current Instance, which changes after each ResetNetwork.
	/// </summary>
	public	void	Update()
	{
		Tick();
	}
}
