/// <summary>
/// Game-wide enums, delegates and small value structs, none with behaviour of its own. Most enums
/// number their members implicitly from 0, and several end with a _Max, MAXCNT or _End member whose
/// implicit value equals the count of distinct values before it, which makes it usable as an array
/// size or loop bound. Aliases such as Start, HERO or eAni_FightIdle reuse an existing value
/// instead of adding one. ESaveType lists nine save categories, Player 0 through BalanceCoin 8, so
/// ESaveType_Max is 9.
/// </summary>
public enum ESaveType
{
    ESaveType_Player,
    ESaveType_Achievement,
    ESaveType_Stage,
    ESaveType_Shop,
    ESaveType_Arena,
    ESaveType_Explore,
    ESaveType_Guild,
    ESaveType_GuildWar,
    ESaveType_BalanceCoin,
    ESaveType_Max,
}

/// <summary>
/// Values are implicit: Fenvirio 0, Line 1. Inserting a member shifts every later value.
/// </summary>
public enum EServiceType
{
    EServiceType_Fenvirio,
    EServiceType_Line,
}

/// <summary>
/// Runs from None 0 to GoldBox_Protection 15; every value is implicit, so each number depends on
/// the member's position.
/// </summary>
public enum EShopItemType
{
    EShopItemType_None,
    EShopItemType_ExpPostion,
    EShopItemType_TimeScroll,
    EShopItemType_UpgradeMeterial4,
    EShopItemType_UpgradeMeterial11,
    EShopItemType_UpgradeMeterial18,
    EShopItemType_UpgradeMeterial25,
    EShopItemType_UpgradeMeterial33,
    EShopItemType_UpgradeMeterial40,
    EShopItemType_UpgradeMeterialGold,
    EShopItemType_SummonHeroStoneCash,
    EShopItemType_SummonHeroStoneGold,
    EShopItemType_GoldBox_Physical,
    EShopItemType_GoldBox_Magical,
    EShopItemType_GoldBox_Support,
    EShopItemType_GoldBox_Protection,
}

public enum EShopType
{
    EShopType_Lobby,
    EShopType_Arena,
    EShopType_Raid,
    EShopType_Conquest,
    EShopType_Guild,
    EShopType_VIP,
}

/// <summary>
/// None is 0, so a field that was never assigned reads as None rather than as Connect, Update or
/// Close.
/// </summary>
public enum ESocketState
{
    None,
    Connect,
    Update,
    Close,
}

/// <summary>
/// Has 48 members, StagePlay 0 through WorldArena 47. With no explicit values, adding a type
/// anywhere but the end renumbers every type after it.
/// </summary>
public enum ESpecialMissionType
{
    ESpecialMissionType_StagePlay,
    ESpecialMissionType_StageMonsterKill,
    ESpecialMissionType_StageLevel,
    ESpecialMissionType_StageItem,
    ESpecialMissionType_UserLevel,
    ESpecialMissionType_RandomBox,
    ESpecialMissionType_CashPoint,
    ESpecialMissionType_GamePoint,
    ESpecialMissionType_Post,
    ESpecialMissionType_FriendGive,
    ESpecialMissionType_FriendCount,
    ESpecialMissionType_FriendHelp,
    ESpecialMissionType_AchievementClear,
    ESpecialMissionType_SpecialMissionClear,
    ESpecialMissionType_EquipmentGet,
    ESpecialMissionType_EquipmentProduce,
    ESpecialMissionType_EquipmentDismantle,
    ESpecialMissionType_EquipmentSell,
    ESpecialMissionType_EquipmentWear,
    ESpecialMissionType_UnEquipment,
    ESpecialMissionType_EquipmentUpgrade,
    ESpecialMissionType_EquipmentMagical,
    ESpecialMissionType_EquipmentOptionChange,
    ESpecialMissionType_GoldDungeon,
    ESpecialMissionType_DailyDungeon,
    ESpecialMissionType_Dungeon,
    ESpecialMissionType_DailyConquestPlay,
    ESpecialMissionType_DailyConquestPoint,
    ESpecialMissionType_DailyConquestStore,
    ESpecialMissionType_RaidPlay,
    ESpecialMissionType_RaidPoint,
    ESpecialMissionType_RaidStore,
    ESpecialMissionType_ArenaPlay,
    ESpecialMissionType_ArenaPoint,
    ESpecialMissionType_ArenaStore,
    ESpecialMissionType_ExploreVoyagePlay,
    ESpecialMissionType_SearchExploreIsland,
    ESpecialMissionType_GuildAttendance,
    ESpecialMissionType_GuildWarPlay,
    ESpecialMissionType_GuildPoint,
    ESpecialMissionType_GuildStore,
    ESpecialMissionType_SpecificCharacter,
    ESpecialMissionType_CharacterRare,
    ESpecialMissionType_CharacterUpgrade,
    ESpecialMissionType_ExpPotion,
    ESpecialMissionType_WearMaterial,
    ESpecialMissionType_SkillUpgrade,
    ESpecialMissionType_WorldArena,
}

/// <summary>
/// None is 0, so a default-initialised field means no drop type.
/// </summary>
public enum EStageDropType
{
    EStageDropType_None,
    EStageDropType_Drop,
    EStageDropType_Immediately,
    EStageDropType_Battle,
    EStageDropType_Clear,
}

public enum EStorySort
{
    EStorySort_None,
    EStorySort_Tutorial,
    EStorySort_Daily,
    EStorySort_Total,
    EStorySort_Event,
    EStorySort_Guild,
}

/// <summary>
/// Only 2 and 15 are named. C# still accepts any other integer cast to this type, and such a value
/// matches neither name.
/// </summary>
public enum ETimeLineType
{
    ETimeLineType_SummonHero = 2,
    ETimeLineType_Levelup = 15,
}

/// <summary>
/// Numbered implicitly from None 0, for example ShopLobby 21, MiniGame 69 and
/// EquipmentOptionChange_SR 96.
/// </summary>
public enum EUserActionType
{
    EUserActionType_None,
    EUserActionType_EnergyRecharge,
    EUserActionType_GamePointRecharge,
    EUserActionType_SkillPointRecharge,
    EUserActionType_ArenaCoolTime,
    EUserActionType_ArenaLimitEnter,
    EUserActionType_StageBossCountReset,
    EUserActionType_RaidTimeReset,
    EUserActionType_RaidCountReset,
    EUserActionType_ShopLobbyRefresh,
    EUserActionType_ShopArenaRefresh,
    EUserActionType_ShopRaidRefresh,
    EUserActionType_ShopConquestRefresh,
    EUserActionType_RandomBoxNormalOne,
    EUserActionType_RandomBoxPremiumOne,
    EUserActionType_RandomBoxPremiumTen,
    EUserActionType_StageImmediately,
    EUserActionType_SkillLevelUp,
    EUserActionType_CreateGuild,
    EUserActionType_EquipmentCancel,
    EUserActionType_ExplorePoint,
    EUserActionType_ShopLobby,
    EUserActionType_ShopArena,
    EUserActionType_ShopRaid,
    EUserActionType_ShopConquest,
    EUserActionType_Costume,
    EUserActionType_MakingRequirement,
    EUserActionType_EquipmentMagical,
    EUserActionType_EquipmentDismantle,
    EUserActionType_EquipmentLevel,
    EUserActionType_Explore,
    EUserActionType_EquipmentSell,
    EUserActionType_Stage,
    EUserActionType_Friend,
    EUserActionType_Tutorial,
    EUserActionType_DailyReward,
    EUserActionType_Achievement,
    EUserActionType_MaterialSell,
    EUserActionType_Dungeon,
    EUserActionType_Conquest,
    EUserActionType_Post,
    EUserActionType_Billing,
    EUserActionType_CharacterSummon,
    EUserActionType_RandomBoxNormalTen,
    EUserActionType_RechargeExplorePoint,
    EUserActionType_CharacterRare,
    EUserActionType_DailyConnectionReward,
    EUserActionType_RandomBoxCharacterOne,
    EUserActionType_RandomBoxCharacterTen,
    EUserActionType_RandomBoxEquipmentOne,
    EUserActionType_RandomBoxEquipmentTen,
    EUserActionType_ShopPackage,
    EUserActionType_ShopGuild,
    EUserActionType_ShopGuildRefresh,
    EUserActionType_GuildSkillLevelUp,
    EUserActionType_GuildLevelUp,
    EUserActionType_InitGuildSkill,
    EUserActionType_Mine,
    EUserActionType_MineImmediately,
    EUserActionType_ShopEvent,
    EUserActionType_MineRecharge,
    EUserActionType_UnEquipment,
    EUserActionType_Forge,
    EUserActionType_MakingHeroesScroll,
    EUserActionType_DailyDungeon,
    EUserActionType_MakingEvolutionStone,
    EUserActionType_EquipmentOptionChange_S,
    EUserActionType_EquipmentOptionChange_R,
    EUserActionType_EventDungeon,
    EUserActionType_MiniGame,
    EUserActionType_SpecialMission,
    EUserActionType_ConquestRaid,
    EUserActionType_WorldArenaCoinRecharge,
    EUserActionType_GuildNameChange,
    EUserActionType_RandomBoxAccessoryOne,
    EUserActionType_RandomBoxAccessoryTen,
    EUserActionType_EquipmentUpgrade_S,
    EUserActionType_EquipmentUpgrade_R,
    EUserActionType_EquipmentUpgrade_SR,
    EUserActionType_AccessoryUpgrade_S,
    EUserActionType_AccessoryUpgrade_R,
    EUserActionType_AccessoryUpgrade_SR,
    EUserActionType_WonderShop_1,
    EUserActionType_WonderShop_2,
    EUserActionType_WonderShop_3,
    EUserActionType_WonderShop_4,
    EUserActionType_Popup_Energy,
    EUserActionType_Popup,
    EUserActionType_Jewel,
    EUserActionType_Monthly,
    EUserActionType_Package,
    EUserActionType_ForgeCompose,
    EUserActionType_FixedOptionEquipmentUpgradeWeapon,
    EUserActionType_FixedOptionEquipmentUpgradeSubWeapon,
    EUserActionType_FixedOptionEquipmentUpgradeArmor,
    EUserActionType_FixedOptionEquipmentUpgradeAccessories,
    EUserActionType_EquipmentOptionChange_SR,
    /// <summary>
    /// Equals 97, one past the last action, so it counts the actions before it only while new
    /// actions are inserted above it.
    /// </summary>
    EUserActionType_Max,
}

/// <summary>
/// Implicit values stop at Season2 17 and Max is pinned to 20, so 18 and 19 carry no name and Max
/// is not the member count.
/// </summary>
public enum EUserBenefitType
{
    EUserBenefitType_Energy,
    EUserBenefitType_Arena,
    EUserBenefitType_SkillUpgrade,
    EUserBenefitType_Dungeon,
    EUserBenefitType_EquipmentSlot,
    EUserBenefitType_EquipmentUpgrade,
    EUserBenefitType_Guild,
    EUserBenefitType_Conquest,
    EUserBenefitType_Raid,
    EUserBenefitType_LevelUpEnergy,
    EUserBenefitType_CharacterLevelMax,
    EUserBenefitType_Explore,
    EUserBenefitType_Mine,
    EUserBenefitType_Forge,
    EUserBenefitType_DailyDungeon,
    EUserBenefitType_MakingHeroesScroll,
    EUserBenefitType_WorldArena,
    EUserBenefitType_Season2,
    EUserBenefitType_Max = 20,
}

/// <summary>
/// After an alias, the next implicit member takes the alias value plus one. Start is 0, so
/// AreanCoolTime is 1; EquipmentMax is 6, so ShipCount is 7; StagePlayCount is 10, so
/// ArenaEnterTicket is 11.
/// </summary>
public enum EVIPBenefitType
{
    EVIPBenefitType_IgnoreTimeScroll,
    Start = EVIPBenefitType_IgnoreTimeScroll,
    EVIPBenefitType_AreanCoolTime,
    EVIPBenefitType_RaidCoolTime,
    EVIPBenefitType_SkillPointMax,
    EVIPBenefitType_ConquestReset,
    EVIPBenefitType_DungeonCoolTime,
    EVIPBenefitType_InventoryMax,
    EquipmentMax = EVIPBenefitType_InventoryMax,
    EVIPBenefitType_ShipCount,
    EVIPBenefitType_EnergyRecharge,
    EVIPBenefitType_GamePointRecharge,
    EVIPBenefitType_StageBossRecharge,
    /// <summary>
    /// Shares 10 with StageBossRecharge. Converting 10 to text may give either name, so code should
    /// compare values, not names.
    /// </summary>
    EVIPBenefitType_StagePlayCount = EVIPBenefitType_StageBossRecharge,
    EVIPBenefitType_ArenaEnterTicket,
    EVIPBenefitType_RaidRecharge,
    EVIPBenefitType_SkillPointRecharge,
    EVIPBenefitType_ExplorePointRecharge,
    EVIPBenefitType_ShopPackage,
    EVIPBenefitType_MineCoinRecharge,
    EVIPBenefitType_WorldArenaCoinRecharge,
    /// <summary>
    /// Pinned to 20, while the last implicit member, WorldArenaCoinRecharge, is 17.
    /// </summary>
    EVIPBenefitType_Max = 20,
}

public enum EVerifyType
{
    Only,
    With,
    Without,
}

/// <summary>
/// Sunday 0 through Saturday 6, the same numbering as System.DayOfWeek, with Max 7 as the number of
/// days.
/// </summary>
public enum EWDayType
{
    EWDayType_Sunday,
    EWDayType_Monday,
    EWDayType_Tuesday,
    EWDayType_Wednesday,
    EWDayType_Thirsday,
    EWDayType_Friday,
    EWDayType_Saturday,
    EWDayType_Max,
}

/// <summary>
/// ENERGY 0 through WORLDARENA 4; there is no count member.
/// </summary>
public enum E_PLAYCOINKIND
{
    E_PLAYCOIN_ENERGY,
    E_PLAYCOIN_EXPLORE,
    E_PLAYCOIN_MINE,
    E_PLAYCOIN_MINIGAME,
    E_PLAYCOIN_WORLDARENA,
}

/// <summary>
/// E_MAXCNT is 2, the number of sort kinds before it.
/// </summary>
public enum E_SYNTHESIS_SORT
{
    E_SCROLL,
    E_EVOLVE,
    E_MAXCNT,
}

/// <summary>
/// eEffectType_Max is 2, counting Instance 0 and Projectile 1.
/// </summary>
public enum EffectType
{
    eEffectInstance,
    eEffectProjectile,
    eEffectType_Max,
}

public enum EventGoodsType
{
    GOLD,
    CASH,
    EQUIP,
    ENERGY,
    NANUSIA,
    HELNAIM,
    SUCCUBUS,
    AVATU,
}

public enum FileBrowserType
{
    File,
    Directory,
}

/// <summary>
/// Runs from ko 0 to tr 12; zh and zh_CN are separate values, 2 and 3. C# identifiers cannot hold a
/// hyphen, so that code uses an underscore.
/// </summary>
public enum GameLanguage
{
    ko,
    en,
    zh,
    zh_CN,
    de,
    es,
    fr,
    it,
    ja,
    pt,
    ru,
    th,
    tr,
}

/// <summary>
/// MAXUI is 2, the number of scene UIs before it.
/// </summary>
public enum HSceneUI
{
    HEROUI,
    CHARSELUI,
    MAXUI,
}

public delegate void JCCallbackFunc(short Error);
public delegate void JCParserFunc(JPPacket Packet);

public enum LIMITEDADDUIID
{
    E_NORMAL,
    E_PACKAGESHOP,
    E_LOBBY,
}

/// <summary>
/// Value type, so assignment copies it; a default-constructed instance has every field 0.
/// </summary>
public struct LOG_ITEM_DATA
{
    public int m_iTID;
    public int m_iUID;
    public int m_iLevel;
    public int m_iGrade;
    public int m_iEXP;
    public int m_iCount;
}

/// <summary>
/// In a default-constructed instance every string field is null, not empty.
/// </summary>
public struct MobileInfo
{
    public string strNo;
    public string strage;
    public string strutype;
    public string strid;
    public string strfname;
    public string strgname;
}

public delegate void PayResultCallBack(BillingInfo pBillingInfo);
public delegate void PopupCallBack(bool bOK);

/// <summary>
/// MAXCNT is 12, the count of the primary values GAMEPOINT 0 through WORLDARENAPOINT 11.
/// </summary>
public enum PurchaseUIType
{
    GAMEPOINT,
    ENERGY,
    SKILLREFRESH,
    BOSSATTACK,
    VSDELAYRESET,
    VSPOINT,
    RAIDDELAYRESET,
    RAIDPOINT,
    SHOPREFRESH,
    EXPLOREPOINT,
    MINEPOINT,
    WORLDARENAPOINT,
    MAXCNT,

    /// <summary>
    /// These aliases come after MAXCNT but reuse primary values, so they add no value and MAXCNT
    /// stays the count; for example ePurchaseUIType_LevelTicket is 7, the same as RAIDPOINT.
    /// </summary>
    ePurchase_Energy = ENERGY,
    ePurchase_Challenge = BOSSATTACK,
    ePurchase_MineCoin = MINEPOINT,
    eArenaTimeReset = VSDELAYRESET,
    eArenaCountReset = VSPOINT,
    ePurchaseUIType_RaidCoolTime = RAIDDELAYRESET,
    ePurchaseUIType_LevelTicket = RAIDPOINT,
}

public enum SANCTION_TYPE
{
    REPEAT,
    OVERLAP,
    SYSTEM,
}

/// <summary>
/// HERO aliases UNIT at 0, so TOTALMISSION is 1 and SKILL is 8.
/// </summary>
public enum SaveHaveListType
{
    UNIT,
    HERO = UNIT,
    TOTALMISSION,
    DAILYMISSION,
    GUILDMISSION,
    ITEM,
    FRIEND,
    MAIL,
    PAYMAIL,
    SKILL,
}

public struct SaveSkill
{
    public int m_iCharTID;
    public int m_iSkillTID;
}

/// <summary>
/// EScene_Max is 5, the count of Base 0 through Game 4.
/// </summary>
public enum SceneType
{
    EScene_Base,
    EScene_Login,
    EScene_Loading,
    EScene_Lobby,
    EScene_Game,
    EScene_Max,
}

public enum SeasonMapType
{
    SeasonOneMap,
    SeasonTwoMap,
}

/// <summary>
/// EGroup_Max is 3, the number of server groups before it.
/// </summary>
public enum ServerGroupType
{
    EGroup_Global,
    EGroup_English,
    EGroup_Korea,
    EGroup_Max,
}

public delegate void ShowLimitedUICallbackFunc(bool bShow);
public delegate void UICallback(UIBase pUi, int nSel);

/// <summary>
/// Plain data; a default value has both flags false and every float 0.
/// </summary>
public struct UnitMoveInfo
{
    public bool m_bStopMotion;
    public bool m_bMove;
    public float fTargetX;
    public float fTargetY;
    public float fOriginX;
    public float fOriginY;
    public float fTime;
    public float fBeginTime;
}

/// <summary>
/// Plain data; a default value has m_bTurn false and every float 0.
/// </summary>
public struct UnitTurnInfo
{
    public bool m_bTurn;
    public float fTargetRot;
    public float fOriginRot;
    public float fTime;
    public float fBeginTime;
}

/// <summary>
/// None is 0 and BgmMute is 14, so eEvent_Max is 15.
/// </summary>
public enum eAniEventType
{
    eEvent_None,
    eEvent_Action,
    eEvent_Sound,
    eEvent_Effect,
    eEvent_Stiff,
    eEvent_Camera,
    eEvent_Trail,
    eEvent_ShowWeapon,
    eEvent_SummonSkillBack,
    eEvent_Bunshin,
    eEvent_Skill,
    eEvent_ChangeShader,
    eEvent_FixedRotation,
    eEVent_HideEnemy,
    eEvent_BgmMute,
    eEvent_Max,
}

/// <summary>
/// Only one real group exists: GroupBasic is 0, and GroupMax, eAniGroup_Max and eAni_End are all 1.
/// </summary>
public enum eAniGroupType
{
    eAni_GroupBasic,
    eAni_GroupMax,
    eAniGroup_Basic = eAni_GroupBasic,
    eAniGroup_Max = eAni_GroupMax,
    eAni_End = eAni_GroupMax,
}

/// <summary>
/// The Ready and Cast blocks each have short r and c aliases. The last alias, eAni_Skill4c, is 15,
/// so eAni_Skill1 continues at 16 and eAni_Max and eAnimMax come to 24.
/// </summary>
public enum eAniType
{
    eAni_Idle1,
    eAni_Idle2,
    eAni_Idle3,
    eAni_AttackIdle,
    /// <summary>
    /// An alias of AttackIdle at 3, so Walk is 4 and not 5.
    /// </summary>
    eAni_FightIdle = eAni_AttackIdle,
    eAni_Walk,
    eAni_Attack1,
    eAni_Attack2,
    eAni_Attack3,
    eAni_Skill1Ready,
    eAni_Skill2Ready,
    eAni_Skill3Ready,
    eAni_Skill4Ready,
    eAni_Skill1Cast,
    eAni_Skill2Cast,
    eAni_Skill3Cast,
    eAni_Skill4Cast,
    eAni_Skill1r = eAni_Skill1Ready,
    eAni_Skill2r = eAni_Skill2Ready,
    eAni_Skill3r = eAni_Skill3Ready,
    eAni_Skill4r = eAni_Skill4Ready,
    eAni_Skill1c = eAni_Skill1Cast,
    eAni_Skill2c = eAni_Skill2Cast,
    eAni_Skill3c = eAni_Skill3Cast,
    eAni_Skill4c = eAni_Skill4Cast,
    eAni_Skill1,
    eAni_Skill2,
    eAni_Skill3,
    eAni_Skill4,
    eAni_Victory,
    eAni_Damage1,
    eAni_Die,
    eAni_Appearance,
    eAni_Max,
    eAnimMax = eAni_Max,
    /// <summary>
    /// Extra clips outside the 24 animation slots.
    /// </summary>
    eAni_DeathWait1 = 25,
    /// <summary>
    /// Like DeathWait1 it lies outside 0 to 23, the range eAni_Max bounds; 24 belongs only to
    /// eAni_Max and eAnimMax, so an array sized by eAni_Max cannot index 25 or 26.
    /// </summary>
    eAni_Back_Step = 26,
}

public enum eChainElementType
{
    eChain_Line,
    eChain_FullDraw,
}

/// <summary>
/// None takes 0, so grades 1 to 6 equal their numbers; Max is 7.
/// </summary>
public enum eCharacterGrade
{
    eCharacterGrade_None,
    eCharacterGrade_1,
    eCharacterGrade_2,
    eCharacterGrade_3,
    eCharacterGrade_4,
    eCharacterGrade_5,
    eCharacterGrade_6,
    eCharacterGrade_Max,
}

/// <summary>
/// READY is 0 and is the state of any unset field.
/// </summary>
public enum eFileDownLoadState
{
    READY,
    PROGRESS,
    DOWNFAIL,
    DOWNSUCCESS,
}

public enum eLoadType
{
    eLoadModel,
    eLoadBiped,
    eLoadAni,
    eLoadWeapon,
    eLoadSkillCamera,
}

/// <summary>
/// eLoginWait is pinned to 4, leaving 3 unnamed after eRegisterNickName 2.
/// </summary>
public enum eLoginState
{
    ePatch,
    eLogin,
    eRegisterNickName,
    eLoginWait = 4,
}

/// <summary>
/// Max and End are both 7, the number of parts from Biped 0 to Shoulder 6.
/// </summary>
public enum eModelPartType
{
    eModelPartBiped,
    eModelPartFace,
    eModelPartHair,
    eModelPartBody,
    eModelPartHand,
    eModelPartShoes,
    eModelPartShoulder,
    eModelPart_Max,
    eModelPartEnd = eModelPart_Max,
}

public enum eMoveTargetType
{
    eMove_Direct,
    eMove_Parabola,
    eMove_Bezier,
}

public enum eNowMoveUIType
{
    None,
    Target,
    Back,
}

public enum eNowPlayStyle
{
    eNone,
    eNewFile,
    eOpenFile,
    eOpenAniFile,
    eOpenPartFile,
    eOpenMainWeapon,
    eOpenSubWeapon,
}

/// <summary>
/// eNone aliases eReadReady at 0; the steps then run from eReadClientConnectConfig 1 to ePatchEnd
/// 9, and ePatchFail is 10.
/// </summary>
public enum ePatchStep
{
    eReadReady,
    eNone = eReadReady,
    eReadClientConnectConfig,
    eReadClientFileVersion,
    eReadServerFileVersion,
    eReadClientZipVersion,
    eReadServerZipVersion,
    eDownLoadClientFile,
    eZipFilePatch,
    eFilePatch,
    ePatchEnd,
    ePatchFail,
}

public enum ePopupButtonType
{
    eNone,
    eOKCancel,
    eOK,
}

/// <summary>
/// ePopup_None aliases Basic at 0 and ePopup_Max aliases ePopup_MAX at 5, the count of popup kinds.
/// </summary>
public enum ePopupType
{
    ePopup_Basic,
    ePopup_Sell,
    ePopup_Payment,
    ePopup_EnoughMoney,
    ePopup_EquipFull,
    ePopup_MAX,
    ePopup_None = ePopup_Basic,
    ePopup_Max = ePopup_MAX,
}

public enum eProjectileType
{
    eProjectTile_Direct,
    eProjectTile_Circle,
}

/// <summary>
/// MainStage aliases NormalStage at 0, so MineStage is 1 and EventStage is 2.
/// </summary>
public enum eSelStageType
{
    NormalStage,
    MainStage = NormalStage,
    MineStage,
    EventStage,
}

/// <summary>
/// Same is 0, so an unset comparison result reads as Same.
/// </summary>
public enum eVersionDiff
{
    Same,
    High,
    Low,
}

public enum eWeaponType
{
    eWeaponLeftHandWeapon,
    eWeaponRightHandWeapon,
}
