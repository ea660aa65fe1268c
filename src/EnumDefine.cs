
/// <summary>
/// Achievement tabs; compared with AchievementData.AchievementMainType and ACHIEVEMENT_DATA.m_MainType.
/// </summary>
public enum EAchievementMainType
{
	EAchievementMainType_None		= 0,
	EAchievementMainType_Daily		= 1,	//!< 일일 업적
	EAchievementMainType_Total		= 2,	//!< 누적 업적
	EAchievementMainType_Guild		= 3,	//!< 길드 업적
	EAchievementMainType_Event		= 4,	//!< 이벤트 업적
};

/// <summary>
/// Achievement sub types. They index the per-type lists of the achievement table directly, so every
/// value stays below 200.
/// </summary>
public enum EAchievementSubType
{
	EAchievementSubType_None					= 0,
	EAchievementSubType_UserLevel				= 1,
	EAchievementSubType_CharacterCount			= 2,
	EAchievementSubType_CharacterRare			= 3,
	EAchievementSubType_CharacterGrade			= 4,
	EAchievementSubType_StagePlay				= 5,
	EAchievementSubType_StageBossKill			= 6,
	EAchievementSubType_StagePlayHighDifficulty	= 7,
	EAchievementSubType_DailyStagePlay			= 8,
	EAchievementSubType_DailyStageStart			= 9,
	EAchievementSubType_RandomBox				= 10,
	EAchievementSubType_ArenaPlay				= 11,
	EAchievementSubType_DungeonPlay				= 12,
	EAchievementSubType_DailyDungeonPlay		= 13,
	EAchievementSubType_ConquestPlay			= 14,
	EAchievementSubType_RaidPlay				= 15,
	EAchievementSubType_RechargeGamePoint		= 16,
	EAchievementSubType_SkillUpgrade			= 17,
	EAchievementSubType_EquipmentUpgrade		= 18,
	EAchievementSubType_FriendGive				= 19,
	EAchievementSubType_FriendHelp				= 20,
};

/// <summary>
/// Character class, compared with CharacterData.iJobType.
/// </summary>
public enum ECharacterJob
{
	ECharacter_None		= 0,
	ECharacter_Warrior	= 1,
	ECharacter_Paladin	= 2,
	ECharacter_Assassin	= 3,
	ECharacter_Mage		= 4,
	ECharacter_Priest	= 5,
};

/// <summary>
/// Role of a character. The sub-job filter keeps one bit per role, bit (value - 1).
/// </summary>
public enum ECharacterSubJob
{
	ECharacterSubJob_None				= 0,
	ECharacterSubJob_TankerWarrior		= 1,
	ECharacterSubJob_PhysicComplex		= 2,
	ECharacterSubJob_MagicDealer		= 3,
	ECharacterSubJob_ShortRangeDealer	= 4,
	ECharacterSubJob_LongRangeDealer	= 5,
	ECharacterSubJob_TankerKnight		= 6,
	ECharacterSubJob_MagicComplex		= 7,
	ECharacterSubJob_Healer				= 8,
};

/// <summary>
/// Tabs of the character info screen (m_iTabIndex).
/// </summary>
public enum ECharacterMenuTabType
{
	ECharacterMenuTabType_Info		= 0,
	ECharacterMenuTabType_Skill		= 1,
	ECharacterMenuTabType_Equip		= 2,
	ECharacterMenuTabType_Evolve	= 3,
};

/// <summary>
/// Positions of one team (five heroes); the battle info holds both teams.
/// </summary>
public enum ECharacterPos
{
	ECharacterPos_1		= 0,
	ECharacterPos_2		= 1,
	ECharacterPos_3		= 2,
	ECharacterPos_4		= 3,
	ECharacterPos_5		= 4,
	ECharacterPos_Max	= 5,
};

/// <summary>
/// Currencies as price types (PriceData.m_Type), which are the item TIDs of the currencies.
/// </summary>
public enum ECurrencyType
{
	ECurrencyType_None		= 0,
	ECurrencyType_Money_01	= 2004,		//!< 골드
	ECurrencyType_Money_02	= 2005,		//!< 루비
	ECurrencyType_Money_03	= 2006,		//!< 우정 포인트
};

/// <summary>
/// Daily reward kinds 0 to 4; each indexes JCNetworkManager.m_DailyReward.
/// </summary>
public enum EDailyRewardType
{
	EDailyRewardType_Energy				= 0,	//!< 시간 보상
	EDailyRewardType_MonthlyCard		= 1,	//!< 월정액
	EDailyRewardType_PremiumMonthlyCard	= 2,	//!< 프리미엄 월정액
	EDailyRewardType_VIP				= 3,	//!< VIP 보상
};

/// <summary>
/// Store a billing row belongs to; Common rows are shown in every store.
/// </summary>
public enum EDeviceType
{
	EDeviceType_Common		= 0,
	EDeviceType_Android		= 1,
	EDeviceType_IOS			= 2,
};

/// <summary>
/// Stage difficulty, the StageInfo.m_World value. The names are part of the booster option keys
/// ("ExpBooster_" + name).
/// </summary>
public enum EDifficultyType
{
	EDifficulty_None		= 0,
	EDifficulty_Normal		= 1,
	EDifficulty_Hard		= 2,
	EDifficulty_NightMare	= 3,
	EDifficulty_Max			= 4,
};

/// <summary>
/// Stage difficulty as the chapter map selects it (StageInfo.m_World).
/// </summary>
public enum Differ
{
	Normal		= 1,
	Hard		= 2,
	NightMare	= 3,
};

/// <summary>
/// Equipment slot, the ItemEquipData.iItemType value; EQUIP_ALL is the unfiltered list.
/// </summary>
public enum EEquipType
{
	EQUIP_ALL					= 0,
	EEquipType_Weapon			= 1,	//!< 무기
	EEquipType_SubWeapon		= 2,	//!< 서브무기
	EEquipType_Armor			= 3,	//!< 방어구
	EEquipType_Accessory		= 4,	//!< 악세서리
	ACCESSORY					= 4,
};

public enum EItemTimeType
{
	EItemTimeType_None		= 0,
	EItemTimeType_Heal		= 1,
};

/// <summary>
/// Item kinds: reward icon kinds (EBOOK to EETC) and the etc item type of experience items.
/// </summary>
public enum EItemType
{
	EItemType_None		= 0,
	EBOOK				= 1,
	EEQUIP				= 2,
	ECHARACTER			= 3,
	EETC				= 4,
	EItemType_Exp		= 2,
};

/// <summary>
/// New-marks of the lobby buttons.
/// </summary>
public enum ELobbyToggleButton
{
	EFRIEND		= 0,
	EMAIL		= 1,
};

public enum LOBBYUI_NEW_TYPE
{
	TYPE_SPECIALQUESTUI	= 2,
};

/// <summary>
/// Lobby menu buttons with a new-mark (LobbyUI.CheckNewUI).
/// </summary>
public static class EMenuButtonType
{
	public const int EMenuButtonType_GiftTut = 3;
}

/// <summary>
/// Currencies and tickets by item TID.
/// </summary>
public enum EPriceItemType
{
	GOLD			= 2004,
	CASH			= 2005,
	ChangeTicket_1	= 3301,		//!< 옵션 변경권
	ChangeTicket_2	= 3302,		//!< 고급 옵션 변경권
};

/// <summary>
/// Price types (PriceData.m_Type) as the top bar compares them.
/// </summary>
public static class ePriceType
{
	public const int PRICE_GOLD = (int)EPriceItemType.GOLD;
	public const int PRICE_CASH = (int)EPriceItemType.CASH;
}

/// <summary>
/// Price types of the random box screen.
/// </summary>
public enum EUserMoney
{
	EUserMoney_None		= 0,
	EUserMoney_Money	= 2005,
	EUserMoney_Cash		= 2005,
	EUserMoney_Friend	= 2006,
};

public enum EReturnError
{
	Success	= 0,
};

public enum ErrorCode
{
	ERR_NONE	= 0,
};

public enum ErrorNumber
{
	ERR_OK		= 0,
};

public enum NET_ERROR_CODE
{
	NO_ERROR	= 0,
};

public enum PACKET_ERROR_CODE
{
	eNONE		= 0,
};

public enum ACTION_RESULT
{
	OK			= 0,
};

/// <summary>
/// Arena result codes; the recommend-list steps answer a list refresh that is not ready yet.
/// </summary>
public enum ERROR_TYPE
{
	EERRORTYPE_NONE								= 0,
	EERRORTYPE_ARENA_RECOMMENDBATTLELIST_STEP_1	= 1,
	EERRORTYPE_ARENA_RECOMMENDBATTLELIST_STEP_2	= 2,
};

/// <summary>
/// Sub screens the arena waits for; ARENA_NONE is the count.
/// </summary>
public enum ARENA_RECV
{
	ARENA_RECORD	= 0,
	ARENA_TOP		= 1,
	ARENA_NONE		= 2,
};

public enum ESkillType
{
	NORMAL_SKILL	= 0,
	GUILD_SKILL		= 10,
};

/// <summary>
/// Stat kinds 1 to 9, the order of the stat rows (GetStatString).
/// </summary>
public enum EStatType
{
	EStat_None			= 0,
	EStat_HP			= 1,
	EStat_PPower		= 2,
	EStat_PDefense		= 3,
	EStat_MPower		= 4,
	EStat_MDefense		= 5,
	EStat_Critical		= 6,
	EStat_Resilience	= 7,
	EStat_Hit			= 8,
	EStat_Dodge			= 9,
};

/// <summary>
/// Stat rows of the character popup: the nine stats (EStatType - 1), then the move time.
/// </summary>
public enum EUNITSTAT
{
	HP			= 0,
	PPOWER		= 1,
	PDEFENSE	= 2,
	MPOWER		= 3,
	MDEFENSE	= 4,
	CRITICAL	= 5,
	RESILIENCE	= 6,
	HIT			= 7,
	DODGE		= 8,
	MOVETIME	= 9,
};

public enum EUserPointZO
{
	EUserPointZO_Energy_ConstMineCoin	= 5,	//!< 곡괭이 최대 보유량
};

public enum EVENT_TYPE
{
	NONE				= 0,
	SALE_ITEM_COSTUME	= 1,
};

/// <summary>
/// Chat panels: index into ChatUI.m_pChaUIPanel.
/// </summary>
public enum ECHARTUI
{
	ENORMAL		= 0,
	EGUiLD		= 1,
	ESYSTEM		= 2,
};

/// <summary>
/// Where the chapter map opens: the last played stage, the boss stage, or the saved page.
/// </summary>
public enum ChapterPos
{
	None	= 0,
	Last	= 1,
	Boss	= 2,
};

/// <summary>
/// Bits of the mini game flag.
/// </summary>
public enum MODE
{
	RESET	= 1,
	UPDATE	= 2,
};

public enum FRIEND_REWARD
{
	NONE	= 0,
	GOODS	= 1,
};

/// <summary>
/// Friend states as the server sends them (JCFriend.m_State); same order as EFriendState.
/// </summary>
public enum FRIEND_STATE
{
	NONE		= EFriendState.EFriendState_None,
	COMPLETE	= EFriendState.EFriendState_Complete,
	ACCEPT		= EFriendState.EFriendState_Accept,
	INVITE		= EFriendState.EFriendState_Invite,
	RECOMMEND	= EFriendState.EFriendState_Recommend,
};

/// <summary>
/// Bits of JCNetworkManager.m_Tutorial for tutorials outside ETutorialType.
/// </summary>
public static class TUTORIAL_EVENT
{
	public const int TUTORIAL_GOTCHA = 2;
}

public enum ExploreShipStatus
{
	ExploreShipStatus_Ready		= 0,
	ExploreShipStatus_Voyage	= 1,
	ExploreShipStatus_Finish	= 2,
};

/// <summary>
/// Item groups (ItemData.iItemGroup), EItemGroup's numbering.
/// </summary>
public static class Defines
{
	public const int ITEM_GROUP_CHAR	= (int)EItemGroup.EItemGroup_Character;
	public const int ITEM_GROUP_ETC		= (int)EItemGroup.EItemGroup_Consumable;
	public const int ITEM_GROUP_EQUIP	= (int)EItemGroup.EItemGroup_Equipment;
	public const int ITEM_GROUP_COST	= (int)EItemGroup.EItemGroup_Costume;
}

public static class ModelBasicInfo
{
	public enum eBasicComponent
	{
		Body	= 0,
		Weapon	= 1,
	};
}

public static class UserItemStats
{
	public enum USERITEMSTATS_TYPE
	{
		USERITEMSTATS_TYPE_UNKNOWN	= 0,
	};
}

public static class JC
{
	public static class BR
	{
		public static class ERRORCODE
		{
			public const short BR_NON = 0;
		}
	}

	/// <summary>
	/// Stat rows of the enhance screen, EStatType's numbering.
	/// </summary>
	public enum EUNIT_SPECIAL_STATUS_TYPE
	{
		EUSST_HP	= EStatType.EStat_HP,
		EUSST_AT	= EStatType.EStat_PPower,
		EUSST_DF	= EStatType.EStat_PDefense,
		EUSST_SP	= EStatType.EStat_MPower,
		EUSST_LV	= EStatType.EStat_MDefense,
		EUSST_CI	= EStatType.EStat_Critical,
		EUSST_CV	= EStatType.EStat_Resilience,
		EUSST_LK	= EStatType.EStat_Hit,
	};
}

/// <summary>
/// Item groups as the item list filters name them, EItemGroup's numbering.
/// </summary>
public static class ITEM_GROUP
{
	public const int CHAR	= (int)EItemGroup.EItemGroup_Character;
	public const int ETCS	= (int)EItemGroup.EItemGroup_Consumable;
	public const int EQUIP	= (int)EItemGroup.EItemGroup_Equipment;
	public const int SOURCE	= (int)EItemGroup.EItemGroup_UpradeRequirement;
}
