
/// <summary>
/// Declares the integer-backed enums that name error codes, login and friend states, play modes and
/// team slots, item, goods, guild, raid, shop, mini-game and event categories, UI panels, languages
/// and card types. Many members carry explicit numbers, so moving a line doesn't change its value;
/// the rest count up from the previous member, so inserting one shifts every later value. Several
/// enums hold aliases that share one value, and several end with a Max or count member equal to the
/// number of real entries, for use as a loop or array bound. No enum here is marked [Flags], and
/// the file has no methods.
/// </summary>
public enum EErrorType
{
	/// <summary>
	/// Shares 0 with Ok below, so a switch over EErrorType can list only one of the two as a case
	/// label, and ToString on 0 may return either name; compare codes by value, not by name.
	/// </summary>
	EErrorType_None = 0,
	/// <summary>
	/// Sits at 1, between success (0) and the first failure code (10), so a test such as code !=
	/// EErrorType_None or code &gt; 0 treats it like an error.
	/// </summary>
	EErrorType_None_WaitHttpCallback = 1,
	/// <summary>
	/// Login server answers (JCLoginNetworkManager.OnResult). Ok is success, 0 like None.
	/// </summary>
	Ok = 0,
	/// <summary>
	/// Codes 30–37 are declared before 10–25, so declaration order doesn't follow numeric order;
	/// Enum.GetValues returns them sorted by value, and any range check must use the numbers.
	/// </summary>
	AppUpdate = 30,
	NoClient = 31,
	DisableClient = 32,
	PasswordError = 33,
	DataBase = 34,
	NoEvent = 35,
	Login = 36,
	CertifyFail = 37,
	/// <summary>
	/// Goes back to the low numbers: 10–11 and 20–25 fill the space below 30, leaving 12–19 and
	/// 26–29 unnamed, so casting such an int gives a value Enum.IsDefined rejects.
	/// </summary>
	EErrorType_Check = 10,
	EErrorType_Reconnect = 11,
	EErrorType_Packet = 20,
	EErrorType_ServiceVersion = 21,
	EErrorType_ServerShutdown = 22,
	EErrorType_LoginDuplication = 23,
	EErrorType_AccountBlock = 24,
	EErrorType_Player = 25,
	/// <summary>
	/// From here codes are grouped by hundreds and mostly count up by one within a block; some
	/// hundreds, such as 1000–1099, have no codes at all.
	/// </summary>
	EErrorType_PlayerMax = 100,
	EErrorType_PlayerStatus = 101,
	EErrorType_AccountServerRequest = 102,
	EErrorType_DBRequest = 103,
	EErrorType_Account = 104,
	EErrorType_NotExistPages = 105,
	EErrorType_ServiceNotAvailable = 106,
	EErrorType_AccountTokenDecrypt = 107,
	EErrorType_AccountTokenParsing = 108,
	EErrorType_AccountIDLength = 109,
	EErrorType_NickNameNeed = 110,
	EErrorType_NickNameDuplication = 111,
	EErrorType_NickNameProhibition = 112,
	EErrorType_NickNameLength = 113,
	EErrorType_ValueOutOfRange = 114,
	EErrorType_DoNotEnterChatChannel = 115,
	EErrorType_ChatRequest = 116,
	EErrorType_ChatBlock = 117,
	EErrorType_DataOverFlow = 118,
	EErrorType_LoginFailed = 119,
	EErrorType_UpdateNextService = 120,
	EErrorType_ContactBillingCompany = 121,
	EErrorType_AlreadyReservedBilling = 122,
	EErrorType_FailedReservedBilling = 123,
	EErrorType_WrongParam = 124,
	EErrorType_DidNotSupportShop = 125,
	EErrorType_FailedAuthAccount = 126,
	EErrorType_ErrorAuthAccount = 127,
	EErrorType_ErrorL1Process = 128,
	EErrorType_HaveAnotherProcess = 129,
	EErrorType_UserLevelShortage = 200,
	EErrorType_VIPLevelShortage = 201,
	EErrorType_PaymentShortage = 202,
	EErrorType_ItemInfo = 203,
	EErrorType_TearInfo = 204,
	EErrorType_DismantleInfo = 205,
	EErrorType_NotSaleItem = 206,
	EErrorType_NotCharacterItem = 207,
	EErrorType_NotUseItem = 208,
	EErrorType_NotPieceItem = 209,
	EErrorType_PieceCountError = 210,
	EErrorType_CharacterInventoryFull = 211,
	EErrorType_EquipItemError = 212,
	EErrorType_EquipmentFull = 213,
	EErrorType_ExpansionInventoryFull = 214,
	EErrorType_MaxUpgradeSubItemGradeHigh = 215,
	EErrorType_MaxUpgradeLevelError = 216,
	EErrorType_EquipItemWearingError = 217,
	EErrorType_LeaderSlot = 218,
	EErrorType_StageInfo = 300,
	EErrorType_StageBoss = 301,
	EErrorType_StageReset = 302,
	EErrorType_StageScore = 303,
	EErrorType_StagePlayCount = 304,
	EErrorType_StageLevel = 305,
	EErrorType_StageSlot = 306,
	EErrorType_AlreadyEnterStage = 307,
	EErrorType_NotExistPlaySlot = 308,
	EErrorType_FailedAllocStage = 309,
	EErrorType_AlreadyCreateStage = 310,
	EErrorType_WrongStageType = 311,
	EErrorType_FailedCreateItem = 312,
	EErrorType_AlreadyPlayStage = 313,
	EErrorType_FullTeam = 314,
	EErrorType_FailedAddTeam = 315,
	EErrorType_NotExistTeam = 316,
	EErrorType_AlreadyReady = 317,
	EErrorType_NotStatePlay = 318,
	EErrorType_NotExistSkill = 319,
	EErrorType_NotSummonerSkill = 320,
	EErrorType_NotExistUnit = 321,
	EErrorType_NotMyUnit = 322,
	EErrorType_WrongUnitState = 323,
	EErrorType_InCoolingTime = 324,
	EErrorType_NotStateReward = 325,
	EErrorType_NotExistRewardItem = 326,
	EErrorType_CostumeTarget = 400,
	EErrorType_CostumeWear = 401,
	EErrorType_CostumeAlready = 402,
	EErrorType_NotExistAchievementInfo = 500,
	EErrorType_NotExistAchievementData = 501,
	EErrorType_WrongAchievement = 502,
	EErrorType_NotCompleteAchievement = 503,
	EErrorType_FormerAchievementError = 504,
	EErrorType_EvolutionItemError = 505,
	EErrorType_NotGiftBoxError = 506,
	EErrorType_EquipSameCharacter = 507,
	EErrorType_TeamSelError = 508,
	EErrorType_Friend = 600,
	EErrorType_FriendSocialPoint = 601,
	EErrorType_NickNameError = 602,
	EErrorType_MaxFriendError = 603,
	EErrorType_TargetFriendCountOver = 604,
	EErrorType_NotEnoughTime = 605,
	EErrorType_RechargeInfo = 700,
	EErrorType_CashPointFull = 701,
	EErrorType_CashPointShortage = 702,
	EErrorType_GamePointFull = 703,
	EErrorType_GamePointShortage = 704,
	EErrorType_EnergyFull = 705,
	EErrorType_EnergyShortage = 706,
	EErrorType_SocialPointFull = 707,
	EErrorType_Guild = 800,
	EErrorType_AlreadyGuildError = 801,
	EErrorType_AlreadyExistGuildName = 802,
	EErrorType_GuildNameError = 803,
	EErrorType_NotGuildError = 804,
	EErrorType_NotGuildMasterError = 805,
	EErrorType_GuildMemberFull = 806,
	EErrorType_GuildMasterLeaveError = 807,
	EErrorType_CraeteFailedGuild = 808,
	EErrorType_AlreadySameGuildMember = 809,
	EErrorType_NotExistGuildMemberError = 810,
	EErrorType_CommandIsOutofRange = 811,
	EErrorType_NotaPerson = 812,
	EErrorType_SelfisNotaPerson = 813,
	EErrorType_NotEmptyGuild = 814,
	EErrorType_AlreadyInviteGuild = 815,
	EErrorType_NotHaveGuildInvitation = 816,
	EErrorType_TryAfteraWhile = 817,
	EErrorType_NotFindInvitation = 818,
	EErrorType_YouAreGuildMaster = 819,
	EErrorType_YouHaveAnotherGuild = 820,
	EErrorType_WaitForJoinGuild = 821,
	EErrorType_DoesNotSatifyConditionInCloseGuild = 822,
	EErrorType_AlreadyMaxGuildLevel = 823,
	EErrorType_NotEnoughGuildExpPoint = 824,
	EErrorType_NotEnoughGuildSP = 825,
	EErrorType_NotEnoughGuildPoint = 826,
	EErrorType_GuildWarSlotType = 827,
	EErrorType_GuildNameChangeLimitationPeriod = 828,
	EErrorType_NotGuildManager = 829,
	EErrorType_CannotDelegateGuildManager = 830,
	EErrorType_ModifiedByAnotherGuildManager = 831,
	/// <summary>
	/// Starts a sub-block at 850 inside the 800 range, leaving 832–849 unnamed.
	/// </summary>
	EErrorType_CannotFoundGuildWarTeam = 850,
	EErrorType_CannotFoundGuildWarMember = 851,
	EErrorType_CannotFoundGuildWarTarget = 852,
	EErrorType_CantFindGuildWar = 853,
	EErrorType_CannotFoundTargetField = 854,
	EErrorType_NotEnoughtAttackedTicket = 855,
	EErrorType_AlreadyAttackedSlot = 856,
	EErrorType_AlreadyFightTearget = 857,
	EErrorType_AlreadyDiedTeargetField = 858,
	EErrorType_HaveNotRecord = 859,
	EErrorType_CloseThisGuildWar = 860,
	EErrorType_CannotFindUser = 900,
	EErrorType_CannotInviteUser = 901,
	EErrorType_AlreadyInviteUser = 902,
	/// <summary>
	/// Nothing is named in 903–1099, so the raid codes start a fresh block at 1100.
	/// </summary>
	EErrorType_Raid = 1100,
	EErrorType_RaidClose = 1101,
	EErrorType_RaidPlayCount = 1102,
	EErrorType_RaidPlayTime = 1103,
	EErrorType_RaidTimeReset = 1104,
	EErrorType_NotExistShop = 1200,
	EErrorType_NotExistShopItem = 1201,
	EErrorType_CannotCreateShopItem = 1202,
	EErrorType_AlreadyBuyShopItem = 1203,
	EErrorType_NotExistRandomBox = 1204,
	EErrorType_CannotOpenFreeRandomBox = 1205,
	EErrorType_WrongOpenType = 1206,
	EErrorType_FailedOpenRandomBox = 1207,
	EErrorType_DungeonInfo = 1300,
	EErrorType_DungeonGroupInfo = 1301,
	EErrorType_DungeonClose = 1302,
	EErrorType_DungeonSlotType = 1303,
	EErrorType_DungeonPlayCount = 1304,
	EErrorType_DungeonPlayTime = 1305,
	EErrorType_Character = 1400,
	EErrorType_CharacterInfo = 1401,
	EErrorType_CharacterLevelInfo = 1402,
	EErrorType_CharacterGrade = 1403,
	EErrorType_CharacterGradeRequirement = 1404,
	EErrorType_CharacterLevelMax = 1405,
	EErrorType_CharacterCreate = 1406,
	EErrorType_CharacterRequirementExists = 1407,
	EErrorType_CharacterRequirementLevel = 1408,
	EErrorType_Skill = 1500,
	EErrorType_SkillInfo = 1501,
	EErrorType_SkillLevel = 1502,
	EErrorType_SkillLevelMax = 1503,
	EErrorType_SkillPointFull = 1504,
	EErrorType_SkillPointShortage = 1505,
	EErrorType_Equipment = 1600,
	EErrorType_EquipmentInfo = 1601,
	EErrorType_EquipmentReqSubJob = 1602,
	EErrorType_EquipmentReqEquipType = 1603,
	EErrorType_EquipmentReqLevel = 1604,
	EErrorType_EquipmentLevelMax = 1605,
	EErrorType_EquipmentEXPShortage = 1606,
	EErrorType_EquipmentUpgradeType = 1607,
	EErrorType_EquipmentMagicalInfo = 1608,
	EErrorType_EquipmentMagicalOver = 1609,
	EErrorType_EquipmentMagical = 1610,
	EErrorType_EquipmentCancel = 1611,
	EErrorType_Material = 1700,
	EErrorType_MaterialInfo = 1701,
	EErrorType_MaterialShortage = 1702,
	EErrorType_MaterialUse = 1703,
	EErrorType_MaterialUseTarget = 1704,
	EErrorType_ConquestInfo = 1800,
	EErrorType_ConquestPhaseForBattle = 1801,
	EErrorType_ConquestPhaseForTreasure = 1802,
	EErrorType_ConquestResetCountOver = 1803,
	EErrorType_ConquestRaidInfo = 1804,
	EErrorType_ConquestRaidPlayOver = 1805,
	EErrorType_NotExistArenaTopRanker = 1900,
	EErrorType_RequestIsNotRight = 1901,
	EErrorType_NotExistArenaUser = 1902,
	EErrorType_NotConditionToFight = 1903,
	EErrorType_DoNotEnterArena = 1904,
	EErrorType_HaveNotArenaRecord = 1905,
	EErrorType_NotConditionToFightUser = 1906,
	EErrorType_DoNotRevenge = 1907,
	EErrorType_AlreadyRevenged = 1908,
	EErrorType_AlreadySigninAttendance = 2000,
	EErrorType_NotExistAttendance = 2001,
	EErrorType_DoNotEnableVIPLevel = 2100,
	EErrorType_TodayisNotPossibe = 2101,
	EErrorType_BillingInfo = 2200,
	EErrorType_BillingInfoTID = 2201,
	EErrorType_BillingInfoMarketID = 2202,
	EErrorType_BillingReserveData = 2203,
	EErrorType_BillingFailed = 2204,
	EErrorType_BillingMonthlyCardRemainTime = 2205,
	EErrorType_BillingAlreadyLimitCash = 2206,
	EErrorType_BillingAlreadyBuyMissionPackage = 2207,
	EErrorType_PackageBillingInfo = 2250,
	EErrorType_PackageBillingFailed = 2251,
	EErrorType_HaveNoShip = 2300,
	EErrorType_InvalidShipState = 2301,
	EErrorType_HaveNotAnchorShip = 2302,
	EErrorType_DoNotVoyageOnArea = 2303,
	EErrorType_NotEnoughExplorePoint = 2304,
	EErrorType_DoNotChangeSlot = 2305,
	EErrorType_StillVoyage = 2306,
	EErrorType_DoNotStartSearch = 2307,
	EErrorType_HaveNoEnemy = 2308,
	EErrorType_AlreadyKilledAll = 2309,
	EErrorType_CanNotFightAnymore = 2310,
	EErrorType_NotExistsTargetShip = 2311,
	EErrorType_TimeOverReservedBattle = 2312,
	EErrorType_DoNotMatchShipInfo = 2313,
	EErrorType_HaveNoReward = 2314,
	EErrorType_NeverDidFight = 2315,
	EErrorType_NobodyCrew = 2316,
	EErrorType_NotAncherShip = 2317,
	EErrorType_HaveNoFightShip = 2318,
	EErrorType_DailyRewardInfo = 2400,
	EErrorType_DailyRewardReceive = 2401,
	EErrorType_DailyRewardTime = 2402,
	EErrorType_DailyRewardMonthlyCard = 2403,
	EErrorType_DailyRewardVIP = 2404,
	EErrorType_Post = 2500,
	EErrorType_NotEnoughSocialPoint = 2501,
	EErrorType_NotEnoughArenaPoint = 2502,
	EErrorType_NotEnoughRaidPoint = 2503,
	EErrorType_NotEnoughConquestPoint = 2504,
	EErrorType_NotEnoughCostumePoint = 2505,
	EErrorType_ExploreEnergyFull = 2506,
	EErrorType_UserListRefreshTime = 2507,
	/// <summary>
	/// The 2600 block runs unbroken to 2655 and mixes many features, so, unlike the lower blocks,
	/// its hundred doesn't tell which feature a code belongs to.
	/// </summary>
	EErrorType_DailyConnectionRewardInfo = 2600,
	EErrorType_DailyConnectionRewardTime = 2601,
	EErrorType_AlreadyDailyConnectionReward = 2602,
	EErrorType_RemoveFriendCountOver = 2603,
	EErrorType_PackageItemInfo = 2604,
	EErrorType_StageOpen = 2605,
	EErrorType_StageImmediately = 2606,
	EErrorType_EventOpen = 2607,
	EErrorType_Event = 2608,
	EErrorType_EventItemInfo = 2609,
	EErrorType_EventItemMax = 2610,
	EErrorType_MineInfo = 2611,
	EErrorType_MineLevel = 2612,
	EErrorType_MineCoinFull = 2613,
	EErrorType_MineCoinShortage = 2614,
	EErrorType_TranscendenceItemInfo = 2615,
	EErrorType_EquipmentProduceInfo = 2616,
	EErrorType_NotEnoughProduceEXP = 2617,
	EErrorType_NotEnoughProduceLevel = 2618,
	EErrorType_EquipmentOverRare = 2619,
	EErrorType_ForgeUpgradeInfo = 2620,
	EErrorType_RaidSlotType = 2621,
	EErrorType_MakingHeroesScrollInfo = 2622,
	EErrorType_MakingHeroesScrollNeedDuplication = 2623,
	EErrorType_MakingHeroesScrollNeedItem = 2624,
	EErrorType_MakingHeroesScrollNeedCount = 2625,
	EErrorType_DailyDungeonInfo = 2626,
	EErrorType_DailyDungeonGroupInfo = 2627,
	EErrorType_DailyDungeonClose = 2628,
	EErrorType_DailyDungeonSlotType = 2629,
	EErrorType_DailyDungeonPlayCount = 2630,
	EErrorType_CharacterGradeMax = 2631,
	EErrorType_TooManyMaterial = 2632,
	EErrorType_EvolutionStoneRare = 2633,
	EErrorType_MakingEvolutionStoneInfo = 2634,
	EErrorType_MakingEvolutionStoneNeedDuplication = 2635,
	EErrorType_MakingEvolutionStoneNeedItem = 2636,
	EErrorType_MakingEvolutionStoneNeedCount = 2637,
	EErrorType_EquipmentOptionChangeTicketRare = 2638,
	EErrorType_CharacterRare = 2639,
	EErrorType_EventDungeonInfo = 2640,
	EErrorType_EventDungeonPlay = 2641,
	EErrorType_EventDungeonAllSuccess = 2642,
	EErrorType_ItemOptionInfo = 2643,
	EErrorType_NotEquipmentOptionChange = 2644,
	EErrorType_MakingHeroesScroll_UserLevel = 2645,
	EErrorType_NickNameChangeItem = 2646,
	EErrorType_MiniGameCatchInfo = 2647,
	EErrorType_MiniGameBoardRewardInfo = 2648,
	EErrorType_NotCompleteMission = 2649,
	EErrorType_SpecialMissionInfo = 2650,
	EErrorType_SpecialMissionCountOver = 2651,
	EErrorType_AlreadySpecialMission = 2652,
	EErrorType_PriceInfo = 2653,
	EErrorType_EquipmentMagicalLevel = 2654,
	EErrorType_ForgeComposeInfo = 2655,
	/// <summary>
	/// Jumps to 2700 after 2655, leaving 2656–2699 unnamed.
	/// </summary>
	EErrorType_WorldArenaSlot = 2700,
	EErrorType_WorldArenaBan = 2701,
	EErrorType_WorldArenaCoinFull = 2702,
	EErrorType_WorldArenaCoinShortage = 2703,
	EErrorType_WorldArenaWorking = 2704,
	EErrorType_MissionPackageInfo = 2800,
	EErrorType_MissionPackageData = 2801,
	EErrorType_MissionPackageReceive = 2802,
	EErrorType_MissionPackageComplete = 2803,

	//! L1(Line) 에러타입
	EErrorType_Line_Invalid_Mid = 25000,
	EErrorType_Line_Invalid_AppId = 25100,
	EErrorType_Line_Access_Token_Expired = 26000,
	EErrorType_Line_Invalid_Token = 26100,
	EErrorType_Line_Data_Integrity_Violation_Exception = 29000,

	/// <summary>
	/// At 29100 this is the largest EErrorType value; any int code above it, or between these
	/// widely spaced codes, has no name.
	/// </summary>
	EErrorType_Already_InviteFriend = 29100
};

/// <summary>
/// No member has an explicit number, so Line is 0, Guest 1 and Others 2; a zero-initialised
/// ELoginType reads as Line, and inserting a member shifts the later ones.
/// </summary>
public enum ELoginType
{
	Line,
	Guest,
	Others,
};

public enum EFriendState
{
	/// <summary>
	/// Numbered implicitly 0–5; None is 0, which is what a default EFriendState holds.
	/// </summary>
	EFriendState_None,				// 없음
	EFriendState_Complete,			// 친구
	EFriendState_Accept,			// 친구 수락 대기
	EFriendState_Invite,			// 친구 요청 중
	EFriendState_Recommend,			// 추천
	EFriendState_Line,				// Line 친구
};

public enum EPlaySort
{
	/// <summary>
	/// Numbered implicitly 0–12 in declaration order, so WorldArena is 12; adding a mode anywhere
	/// but the end renumbers every mode after it.
	/// </summary>
	EPlaySort_None,
	EPlaySort_Stage,				//!< 스테이지
	EPlaySort_Raid,					//!< 레이드
	EPlaySort_Dungeon,				//!< 던전
	EPlaySort_Conquest,				//!< 정복
	EPlaySort_Arena,				//!< 결투장
	EPlaySort_Explore,				//!< 탐색
	EPlaySort_Mine,					//!< 광산
	EPlaySort_GuildWar,				//!< 길드 레이드
	EPlaySort_DailyDungeon,			//!< 8종족 던젼
	EPlaySort_EventDungeon,			//!< 이벤트 던젼
	EPlaySort_ConquestRaid,			//!< 8종족 레이드
	EPlaySort_WorldArena,			//!< 세계 대전
};

public enum EPlaySlotType
{
	/// <summary>
	/// Leader takes 0 implicitly; the explicit 1 on the next member matches what implicit numbering
	/// would give anyway.
	/// </summary>
	EPlaySlotType_Leader,			// 리더
	EPlaySlotType_Stage	= 1,		// 스테이지
	EPlaySlotType_Raid1	= 2,		// 레이드1
	/// <summary>
	/// A second name for 2; both compare equal, and a switch can't list both.
	/// </summary>
	PlaySlotType_Raid1	= EPlaySlotType_Raid1,
	EPlaySlotType_Raid2	= 3,		// 레이드2
	EPlaySlotType_Raid3	= 4,		// 레이드3
	EPlaySlotType_Dungeon1	= 5,	// 던전1
	/// <summary>
	/// Alias of 5 used as the base for dungeon groups: per its note the group number is added, so
	/// group 2 gives 5 + 2 = 7, which is EPlaySlotType_Dungeon3.
	/// </summary>
	EStage_System	= EPlaySlotType_Dungeon1,	// 던전 그룹 0 의 슬롯 (그룹 번호를 더한다)
	EPlaySlotType_Dungeon2	= 6,	// 던전2
	EPlaySlotType_Dungeon3	= 7,	// 던전3
	EPlaySlotType_Conquest = 8,		// 정복
	EPlaySlotType_Arena = 9,		// 결투장
	EPlaySlotType_WorldArena = 10,		// 월드아레나
	EPlaySlotType_Explore1 = 11,	// 탐색
	EPlaySlotType_Explore2 = 12,	// 탐색
	EPlaySlotType_Explore3 = 13,	// 탐색
	EPlaySlotType_Explore4 = 14,	// 탐색
	EPlaySlotType_Explore5 = 15,	// 탐색
	EPlaySlotType_Mine = 16,		// 광산
	EPlaySlotType_GuildWar1 = 17,	// 길드 레이드 CS
	EPlaySlotType_GuildWar2 = 18,	// 길드 레이드 CS
	EPlaySlotType_DailyDungeon1		= 19,	// 8종족 던전1
	/// <summary>
	/// Alias of 19 used the same way for the daily dungeon groups: group 4 gives 19 + 4 = 23, which
	/// is EPlaySlotType_DailyDungeon5.
	/// </summary>
	EPartLimit_System	= EPlaySlotType_DailyDungeon1,	// 8종족 던전 그룹 0 의 슬롯
	EPlaySlotType_DailyDungeon2		= 20,	// 8종족 던전2
	EPlaySlotType_DailyDungeon3		= 21,	// 8종족 던전3
	EPlaySlotType_DailyDungeon4		= 22,	// 8종족 던전4
	EPlaySlotType_DailyDungeon5		= 23,	// 8종족 던전5
	EPlaySlotType_ConquestRaid		= 24,	// 8종족 레이드
	/// <summary>
	/// HP slots sit 20 above a base slot: Conquest 8 gives 28, Explore1–5 (11–15) give 31–35,
	/// GuildWar1–2 (17–18) give 37–38; numbers between them, such as 25–27, have no name.
	/// </summary>
	EPlaySlotType_ConquestHP		= 28,	// 8종족 HP회복
	EPlaySlotType_ExploreHP1		= 31,	// 탐색 HP회복
	EPlaySlotType_ExploreHP2		= 32,	// 탐색 HP회복
	EPlaySlotType_ExploreHP3		= 33,	// 탐색 HP회복
	EPlaySlotType_ExploreHP4		= 34,	// 탐색 HP회복
	EPlaySlotType_ExploreHP5		= 35,	// 탐색 HP회복
	EPlaySlotType_GuildWarHP1		= 37,	// 길드레이드 HP회복
	EPlaySlotType_GuildWarHP2		= 38,	// 길드레이드 HP회복
	/// <summary>
	/// SP slots sit 40 above the same base slots: Conquest 8 gives 48, Explore3 13 gives 53,
	/// GuildWar2 18 gives 58.
	/// </summary>
	EPlaySlotType_ConquestSP		= 48,	// 8종족 SP회복
	EPlaySlotType_ExploreSP1		= 51,	// 탐색 SP회복
	EPlaySlotType_ExploreSP2		= 52,	// 탐색 SP회복
	EPlaySlotType_ExploreSP3		= 53,	// 탐색 SP회복
	EPlaySlotType_ExploreSP4		= 54,	// 탐색 SP회복
	EPlaySlotType_ExploreSP5		= 55,	// 탐색 SP회복
	EPlaySlotType_GuildWarSP1		= 57,	// 길드레이드 SP회복
	EPlaySlotType_GuildWarSP2		= 58,	// 길드레이드 SP회복
	/// <summary>
	/// The last three use 80, 90 and 100, apart from the slot ranges, leaving 59–79 and the numbers
	/// between them unnamed.
	/// </summary>
	EPlaySlotType_EventDungeon = 80,	// 이벤트 던전
	EPlaySlotType_EditMode = 90,		// 캐릭터 툴
	EPlaySlotType_Tutorial = 100,		// 튜토리얼
}

public enum EItemGroup
{
	EItemGroup_None = 0,
	/// <summary>
	/// Counts on from None 0, so Character is 1, Consumable 2, Equipment 3, UpradeRequirement 4 and
	/// Costume 5.
	/// </summary>
	EItemGroup_Character,
	EItemGroup_Consumable,
	EItemGroup_Equipment,
	EItemGroup_UpradeRequirement,		//!< 강화 요구재료
	EItemGroup_Costume,					//!< 코스튬
	/// <summary>
	/// Alias of 4; an implicit member added after it would take 5 and collide with Costume.
	/// </summary>
	EIG_REQUITE_ITEM = EItemGroup_UpradeRequirement,
};

public enum EItemMarkType
{
	/// <summary>
	/// None is 0, so a default EItemMarkType carries no mark; New is 1.
	/// </summary>
	EItemMarkType_None = 0,
	EItemMarkType_New,
};

//! 탐색결과 이벤트 구분
public enum EExploreReward{
	/// <summary>
	/// Numbered 0–2; E_NONE at 0 is what a default value holds.
	/// </summary>
	E_NONE = 0,		//!< 보상없음
	E_Search,		//!< 아이템 수집
	E_EndReward,	//!< 탐색 완료시 보상
};

public enum EGoodsSort
{
	/// <summary>
	/// Numbered implicitly 0–8 in declaration order; inserting a currency renumbers every one after
	/// it.
	/// </summary>
	EGoodsSort_None,
	EGoodsSort_CashPoint,
	EGoodsSort_GamePoint,
	EGoodsSort_SocialPoint,
	EGoodsSort_ArenaPoint,
	EGoodsSort_RaidPoint,
	EGoodsSort_ConquestPoint,
	EGoodsSort_CostumePoint,
	EGoodsSort_GuildPoint,
};

public enum EGuildJoinType
{
	/// <summary>
	/// Numbered implicitly 0–3: Free 0, Permit 1, PrivateFree 2, PrivatePermit 3.
	/// </summary>
	EGuildJoinType_Free,		//!< 자유가입
	EGuildJoinType_Permit,		//!< 승인
	EGuildJoinType_PrivateFree,	//!< 비공개 자유가입
	EGuildJoinType_PrivatePermit,//!< 비공개 승인
};
public enum EGuildManageType
{
	/// <summary>
	/// Members are numbered implicitly 0–18; the blank lines between groups don't affect the count.
	/// </summary>
	EGuildManageType_None,						//!< 없음

	EGuildManageType_Accept,					//!< 승인
	EGuildManageType_Deny,						//!< 거부

	EGuildManageType_CancelInvite,				//!< 초대 취소

	EGuildManageType_DelegateMaster,			//!< 길마 위임
	EGuildManageType_KickOut,					//!< 추방

	EGuildManageType_Volunteer,					//!< 가입 신청
	EGuildManageType_InviteUserList,			//!< 초대할 유저 리스트

	EGuildManageType_UpdateNotice,				//!< 공지 갱신
	EGuildManageType_UpdateGreetings,			//!< 인사말 갱신
	/// <summary>
	/// ChangeFree through ChangePrivatePermit are 10–13, in the same order as EGuildJoinType 0–3,
	/// so ChangePermit 11 minus 10 gives EGuildJoinType_Permit 1; inserting a member above them
	/// breaks that offset.
	/// </summary>
	EGuildManageType_ChangeFree,				//!< 자유가입으로 변경
	EGuildManageType_ChangePermit,				//!< 승인 필요로 변경
	EGuildManageType_ChangePrivateFree,			//!< 비공개 자유가입으로 변경
	EGuildManageType_ChangePrivatePermit,		//!< 비공개 승인 필요로 변경

	/// <summary>
	/// Spelled EGuildManagerType_ but declared in this enum; these three continue the count at
	/// 14–16.
	/// </summary>
	EGuildManagerType_LevelupGuild,				//!< 길드레벨업
	EGuildManagerType_LevelUpGuildSkill,		//!< 길드스킬 레벨업
	EGuildManagerType_InitGuildSkill,			//!< 길드스킬 초기화

	/// <summary>
	/// AppointSubMaster is 17 and DismissSubMaster 18; new actions added after them keep the
	/// earlier numbers stable.
	/// </summary>
	EGuildManageType_AppointSubMaster,			//!< 길드 부마스터 임명
	EGuildManageType_DismissSubMaster,			//!< 길드 부마스터 해임
};

public enum EGuildMemberType
{
	/// <summary>
	/// Join is 1 through GetOut 6, counting on from the explicit 0.
	/// </summary>
	eGuildMemberType_None				= 0,
	eGuildMemberType_Join,				// 길드 가입
	eGuildMemberType_Member,			// 길드원
	eGuildMemberType_Master,			// 길드장
	eGuildMemberType_SubMaster,			// 부길드장
	eGuildMemberType_Leave,				// 길드 탈퇴
	eGuildMemberType_GetOut,			// 추방
}

public enum EIOState
{
	/// <summary>
	/// Numbered 0–2; None at 0 is what a default EIOState holds.
	/// </summary>
	None,
	Work,
	Complete
}

public enum EMailType
{
	EMailType_Normal	= 0,	//!< 일반 메일
	EMailType_Shop	= 1,	//!< 상점 메일
	EMailType_Billing = 99,	//!< 결제액 보여주기 위한 가상타입 MAX_COUNT_MAIL때문에
};

public enum ERaidOpenType{
	/// <summary>
	/// Numbered 0–4 implicitly; None at 0 is the default.
	/// </summary>
	ERaidOpenType_None = 0,
	ERaidOpenType_Spawn,		//!< 보스 소환 (랭킹, 데미지 쌓임)
	ERaidOpenType_Dead,			//!< 보스가 죽음 (실시간 랭킹 + 보상 내용)
	ERaidOpenType_Leave,		//!< 보스 탈출 (랭킹 보상)
	ERaidOpenType_RewardComplete, //!< 지정 보상 배포 완료
};

public enum ERaidRewardType{
	/// <summary>
	/// No member is 0, so default(ERaidRewardType) is an unnamed value; the named values are 1 and
	/// 2 only.
	/// </summary>
	ERaidRewardType_Ranking = 1,	//!< 랭킹보상
	ERaidRewardType_Damage = 2,		//!< 타격보상
};

public enum ERankingCompensationType	//!< 랭킹 판정 형태
{
	/// <summary>
	/// Explicit 0–2; Ranking at 0 is what a default value holds.
	/// </summary>
	eRankingCompensationType_Ranking = 0,		//!< 랭킹
	eRankingCompensationType_Percent  = 1,		//!< 백분율
	eRankingCompensationType_PlayCount  = 2,	//!< 플레이카운트
};

public enum EOpenType
{
	/// <summary>
	/// Free is 0, so a default EOpenType reads as the free open; the rest follow as One 1, Ten 2,
	/// Ticket_One 3 and Ticket_Ten 4.
	/// </summary>
	EOpenType_Free,		//!< 무료
	EOpenType_One,		//!< 1회
	EOpenType_Ten,		//!< 10회
	EOpenType_Ticket_One,	//!< 티켓을 사용한 1회
	EOpenType_Ticket_Ten,		//!< 티켓을 사용한 10회
};

public enum EPackageType
{
	/// <summary>
	/// Numbered 0–4 implicitly; None is 0.
	/// </summary>
	EPackageType_None,		//!< 없음
	EPackageType_Hero,		//!< 영웅
	EPackageType_Equipment,	//!< 장비
	EPackageType_Etc,		//!< 기타
	EPackageType_DailyLimit,//!< 일일 한정
};

public enum ERandomBoxType
{
	ERandomBoxType_Normal,		//!< 일반
	ERandomBoxType_Premium,		//!< 고급
	ERandomBoxType_Character,	//!< 캐릭터
	ERandomBoxType_Equipment,	//!< 장비
	ERandomBoxType_Accessory,	//!< 악세서리
	/// <summary>
	/// Max takes 5, one past Accessory, so it can size an array or bound a loop over the five real
	/// box types.
	/// </summary>
	ERandomBoxType_Max,
};

public enum ELoginRewardUserType
{
	/// <summary>
	/// Explicit 0–3, with AllUser at 0 as the default.
	/// </summary>
	ELoginRewardUserType_AllUser		= 0,	// 전체유저
	ELoginRewardUserType_NormalUser		= 1,	// 일반유저 지급
	ELoginRewardUserType_NewbieUser		= 2,	// 신규유저 지급
	ELoginRewardUserType_ComebackUser	= 3,	// 복귀유저 지급
}

public enum ERankType
{
	ERankType_None,			//!< 없음
	ERankType_ArenaWin,		//!< 결투장 승리
};

public enum EMiniGameActionType
{
	/// <summary>
	/// Starts at 1 while EMiniGameActionTurn starts at 0: for the first four kinds the turn value
	/// is the action value minus one, e.g. BoardReward 2 gives turn 1.
	/// </summary>
	EMiniGameActionType_UserMove = 1,
	EMiniGameActionType_BoardReward = 2,
	EMiniGameActionType_FinishReward = 3,
	EMiniGameActionType_EnemyMove = 4,
};

public enum EMiniGameActionTurn
{
	EMiniGameActionTurn_UserMove,
	EMiniGameActionTurn_BoardReward,
	EMiniGameActionTurn_FinishReward,
	EMiniGameActionTurn_EnemyMove,
	/// <summary>
	/// EndTurn is 4 and has no matching action, since EMiniGameActionType's 4 is EnemyMove.
	/// </summary>
	EMiniGameActionTurn_EndTurn,
};

public enum ESKILLUSEWARNING
{
	/// <summary>
	/// E_NOTUSE through E_USE number 0–7 implicitly; E_RESERVED's explicit 8 matches that count,
	/// and it keeps 8 even if a member above it is removed.
	/// </summary>
	E_NOTUSE = 0,
	E_PHASEMOVE,
	E_PHASESKILL,
	E_MES,
	E_STARTSKILL,
	E_RESOURCE,
	E_GLOBAL,
	E_USE,
	E_RESERVED = 8,
};

public enum EEventType
{
	EEventType_RandomBoxHero = 0,					//!< 영웅 뽑기
	EEventType_StageMaterialNormal = 1,				//!< 스테이지 재료 획득-보통
	EEventType_StageHero = 2,						//!< 스테이지 영웅 획득
	EEventType_Arena = 3,							//!< 결투장 획득
	EEventType_Raid = 4,							//!< 레이드 획득
	EEventType_Conquest = 5,						//!< 정복 획득
	EEventType_StageMaterialHard = 6,				//!< 스테이지 재료 획득-어려움
	EEventType_StageMaterialNightmare = 7,			//!< 스테이지 재료 획득-지옥
	EEventType_ConquestRaid = 8,					//!< 8종족 레이드
	EEventType_GuildWarPoint = 9,					//!< 길드 포인트
	EEventType_StageMaterialSeason2Hard = 10,		//!< 시즌2 재료 획득-어려움
	EEventType_StageMaterialSeason2Nightmare = 11,	//!< 시즌2 재료 획득-지옥
	EEventType_Costume = 12,						//!< 코스튬 획득
	/// <summary>
	/// 13 is one past the last event type (12), so it bounds loops and arrays over them.
	/// </summary>
	EEventType_Max = 13,
};

public enum EGuildUIPanel
{
	 /// <summary>
	 /// -1 marks no panel; the real panels are 0–3 and E_GuildPanelCnt 4 counts them, so an array
	 /// sized by it has no slot for E_NONE.
	 /// </summary>
	 E_NONE					= -1,
	 E_GuildNonePanel		=  0,
	 E_GuildCreatePanel		=  1,
	 E_GuildMasterPanel		=  2,
	 E_GuildMemberPanel		=  3,
	 E_GuildPanelCnt		=  4,
}

public enum EGuildNone
{
	E_SortRecommend				= 0,
	E_SortRanking				= 1, //!< 길드 순위
	E_SortAccept				= 2, //!< 가입 승인
	/// <summary>
	/// Counts only the three sort tabs 0–2; the members after it (4–6) lie outside any range
	/// bounded by this count.
	/// </summary>
	E_GuildNoneCnt				= 3,
	E_OTHER_GuildMasterPanel	= 4, //!< 타 길드 길마보기
	E_OTHER_GuildMemberPanel	= 5, //!< 타길드 길원보기
	E_SortApplyUserList			= 6, //!< 가입 신청 목록
}

public enum EGUILDMEMBER
{
	E_MYGUILDMEMBER		= 0,
	E_ACCEPTUISER		= 1,
	E_INVITEUSER		= 2,
	E_SERCHUSER			= 3,
	/// <summary>
	/// E_MAXCNT and MAX are both 4, one past E_SERCHUSER 3.
	/// </summary>
	E_MAXCNT			= 4,
	MAX					= 4,
	/// <summary>
	/// NONE shares 0 with E_MYGUILDMEMBER, so the two can't be told apart by value.
	/// </summary>
	NONE				= E_MYGUILDMEMBER,	//!< 요청 없이 온 멤버 정보는 내 길드 것
};

public enum EGUILDMEMBER_ARRAYAL
{
	/// <summary>
	/// Explicit 0–2, usable as indexes into a three-entry array.
	/// </summary>
	ELEVEL = 0,
	EPOWER = 1,
	EGUILDPOINT = 2,
};

public enum EGUILDSUMMARY
{
	E_MYGUILD					= 0,
	E_RANK						= 1,
	E_RECOMMEND					= 2,
	E_INVITE					= 3,
	E_JOIN						= 4,
	E_SEARCH					= 5,
	E_RECORD					= 6,
	/// <summary>
	/// E_MAXCNT is 7 and counts E_MYGUILD through E_RECORD (0–6); E_MEMBERINVITE shares 7, and the
	/// entries 7–9 fit only within MAX 10.
	/// </summary>
	E_MAXCNT					= 7,
	E_MEMBERINVITE				= 7,	//!< 길드 초대할 유저 검색
	E_CHALLENGE					= 8,	//!< 길드전 순위
	E_CHALLENGE_HISTORY			= 9,	//!< 길드전 기록
	MAX							= 10,
	/// <summary>
	/// MY and NONE both alias 0 (E_MYGUILD), so a switch can carry only one of the three names.
	/// </summary>
	MY							= E_MYGUILD,	//!< 요약 응답을 m_pMyGuild 로
	NONE						= E_MYGUILD,	//!< 요청 없이 온 요약은 내 길드 것
};

public enum EGuildPopupUI
{
	 /// <summary>
	 /// -1 means no popup; the popups are 0–3, and E_MAXCNT 4 counts them.
	 /// </summary>
	 ENONE					= -1,
	 E_GuildInvitePanel		=  0,
	 E_GuildJoinListPanel	=  1,
	 E_GuildWarRankingPanel =  2,
	 E_GuildRecordPanel		=  3,
	 E_MAXCNT				=  4,
}

public enum EItemRankType
{
	/// <summary>
	/// Ranks aren't consecutive: D through R step by 3 (2, 5, 8, 11, 14, 17), E is 1 and SR is 22,
	/// so a cast from 12 is unnamed; compare with &lt; and &gt; rather than expecting an exact
	/// named match.
	/// </summary>
	EItemRankType_E = 1,
	EItemRankType_D = 2,
	EItemRankType_C = 5,
	EItemRankType_B = 8,
	EItemRankType_A = 11,
	EItemRankType_S = 14,
	EItemRankType_R = 17,
	EItemRankType_SR = 22,
	/// <summary>
	/// ePerfect is 11 (A) and eMirac 14 (S), so rank &lt;= ePerfect covers E, D, C, B and A, and
	/// rank &gt;= eMirac covers S, R and SR; R at 17 falls in the second group.
	/// </summary>
	ePerfect = EItemRankType_A,		//!< 옵션 변경권 1 을 쓰는 마지막 등급
	eMirac = EItemRankType_S,		//!< 옵션 변경권 2 를 쓰는 첫 등급
};

public enum EMissionPackageGroup
{
	EMissionPackageGroup_None = 0,
	EMissionPackageGroup_Rakshu = 1,
	/// <summary>
	/// Max is 2, one past the only real group (Rakshu 1).
	/// </summary>
	EMissionPackageGroup_Max = 2,
};

public enum EEventAchievementSubType      // 이벤트업적(mission_achievement_info) - 서브타입
{
	EEventAchievementSubType_Faker1 = 0,
	EEventAchievementSubType_Faker2 = 1,
};

public enum EPackageProductType
{
	/// <summary>
	/// Max 5 is one past Limit 4, bounding the five values 0–4.
	/// </summary>
	EPackageProductType_None		= 0,
	EPackageProductType_Period		= 1,
	EPackageProductType_Equipment	= 2,
	EPackageProductType_Etc			= 3,
	EPackageProductType_Limit		= 4,
	EPackageProductType_Max			= 5,
};

public enum EGuildWarSeasonRewardType
{
	/// <summary>
	/// Like ERaidRewardType, there is no zero member, so a default value is unnamed.
	/// </summary>
	EGuildWarSeasonRewardType_Ranking = 1,
	EGuildWarSeasonRewardType_League  = 2,
};

public enum EGiftBoxType
{
	/// <summary>
	/// Explicit 0–2, with None at 0 as the default.
	/// </summary>
	eGiftBoxType_None	= 0,
	eGiftBoxType_Event	= 1,
	eGiftBoxType_Shop	= 2,
}

public enum EGameOptionType
{
	EGameOptionType_Push	= 0,	//!< 푸시
	/// <summary>
	/// Max is 1, one past Push, so an options array has exactly one slot.
	/// </summary>
	EGameOptionType_Max		= 1,
};

public enum ELanguageType
{
	/// <summary>
	/// None is 0 and the languages are 1–13, so MAX 14 is one past the last; a loop over languages
	/// runs from 1 while below MAX, and an array indexed by value needs 14 slots with index 0
	/// unused.
	/// </summary>
	ELanguageType_None		= 0,
	ELanguageType_Korea		= 1,
	ELanguageType_English	= 2,
	ELanguageType_France	= 3,
	ELanguageType_Germany	= 4,
	ELanguageType_Italy		= 5,
	ELanguageType_Spain		= 6,
	ELanguageType_Portugal	= 7,
	ELanguageType_Russia	= 8,
	ELanguageType_Japan		= 9,
	ELanguageType_China		= 10,
	ELanguageType_Taiwan	= 11,
	ELanguageType_Thailand	= 12,
	ELanguageType_Indonesia	= 13,
	ELanguageType_MAX		= 14,
};

public enum ELobbyOpenUIType
{
	/// <summary>
	/// Values run 0–33 with no gaps, so MAXCOUNT 34 equals the number of UI types and can size a
	/// per-type array.
	/// </summary>
	HERO				= 0,
	ACHIEVEMENT			= 1,
	ACHIEVEMENT_DUMY	= 2,
	REWARD				= 3,
	MAIL				= 4,
	FRIEND				= 5,
	GOTCHA				= 6,
	INVEN				= 7,
	SHOP				= 8,
	GUILD				= 9,
	STAGE				= 10,
	ARENA				= 11,
	RAID				= 12,
	DUNGEON				= 13,
	DAILYDUNGEON		= 14,
	CONQUEST			= 15,
	EXPLORE				= 16,
	ATTEND				= 17,
	OPTION				= 18,
	RANKING				= 19,
	CONNECTIONREWARD	= 20,
	PACKAGESHOP			= 21,
	LEADERBOARDS		= 22,
	ACHIEVEMENTS		= 23,
	PURCHASEEVENT		= 24,
	MINESTAGE			= 25,
	SMITHY				= 26,
	EVENTSTAGE			= 27,
	LUCKYBAG			= 28,
	SMISSION			= 29,
	WORLDARENA			= 30,
	STAGE2				= 31,
	HAIENBLESS			= 32,
	COSTUMESHOP			= 33,
	MAXCOUNT			= 34,
};

public enum EMonthlyCardType
{
	/// <summary>
	/// Explicit 0–2, with None at 0 as the default.
	/// </summary>
	EMonthlyCardType_None		= 0,	//!< 없음
	EMonthlyCardType_Normal		= 1,	//!< 일반
	EMonthlyCardType_Premium	= 2,	//!< 고급
};
