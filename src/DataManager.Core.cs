using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Core of DataManager: the singleton, the table stores, the load loop that the title screen
/// waits on, and the lookups over the loaded tables.
/// </summary>
public partial class DataManager : MonoBehaviour
{
	#region Constants

	// Character rows shown as the shop keepers.
	public static int SHOPUNITMODEL = 1991;
	public static int CONQUESTSHOPUNITMODEL = 1992;
	public static int ARENASHOPUNITMODEL = 1993;
	public static int RAIDSHOPUNITMODEL = 1994;
	public static int GUILDSHOPUNITMODEL = 1996;
	public static int COSTUMESHOPMODEL = 1998;
	public static int FORGESHOPMODEL = 1999;

	// Item groups as the shop panels name them (values of ItemBase.iItemGroup).
	public enum DEFINE_ITEM_TYPE
	{
		Summon = 1,
		Quest = 2,
		Equipment = 3,
		Upgrade = 4,
	}

	// Equipment slots (values of ItemEquipData.iItemType).
	public enum EQUIP_TYPE_INDEX
	{
		EQUIP_WEAPON = 1,
		EQUIP_SUBWEAPON,
		EQUIP_ARMOR,
		EQUIP_ACCESSORY,
	}

	/// <summary>
	/// File of each data sheet, relative to StreamingAssets (or the persistent data path when
	/// asset bundles are used), in DSFiles order.
	/// </summary>
	public static readonly string[] DSFileNames = new string[]
	{
		"ds/text.bytes",
		"ds/character.bytes",
		"ds/itemequip.bytes",
		"ds/itemetc.bytes",
		"ds/itemupgraderequirement.bytes",
		"ds/itemcostume.bytes",
		"ds/skill.bytes",
		"ds/skilladditional.bytes",
		"ds/chexp.bytes",
		"ds/userexp.bytes",
		"ds/vipexp.bytes",
		"ds/achievement.bytes",
		"ds/billing.bytes",
		"ds/equipmentlevel.bytes",
		"ds/equipmentoption.bytes",
		"ds/equipmentdismantle.bytes",
		"ds/equipmentmagical.bytes",
		"ds/upgradecharacterrequirement.bytes",
		"ds/uprarecharacterrequirement.bytes",
		"ds/upcharacterpotential.bytes",
		"ds/transcendenceitem.bytes",
		"ds/forgedata.bytes",
		"ds/forgeupgrade.bytes",
		"ds/stage.bytes",
		"ds/stagemonster.bytes",
		"ds/stagedrop.bytes",
		"ds/minestage.bytes",
		"ds/minestagemonster.bytes",
		"ds/minestagedrop.bytes",
		"ds/eventstage.bytes",
		"ds/eventstagemonster.bytes",
		"ds/eventstagedrop.bytes",
		"ds/raid.bytes",
		"ds/raidreward.bytes",
		"ds/tutorial.bytes",
		"ds/tutorialstage.bytes",
		"ds/tutorialmonster.bytes",
		"ds/clientconfig.bytes",
		"ds/summoncharacter.bytes",
		"ds/dungeon.bytes",
		"ds/dungeonmonster.bytes",
		"ds/dungeondrop.bytes",
		"ds/dailydungeon.bytes",
		"ds/dailydungeonmonster.bytes",
		"ds/dailydungeondrop.bytes",
		"ds/skytower.bytes",
		"ds/skytowermonster.bytes",
		"ds/skytowerreward.bytes",
		"ds/skytowerraid.bytes",
		"ds/skytowerrecover.bytes",
		"ds/filteringchat.bytes",
		"ds/filteringnickname.bytes",
		"ds/attendancereward.bytes",
		"ds/dailyreward.bytes",
		"ds/exploreenemy.bytes",
		"ds/exploreenemymonster.bytes",
		"ds/connectreward.bytes",
		"ds/goldrecharge.bytes",
		"ds/guildlevel.bytes",
		"ds/guildseasonreward.bytes",
		"ds/event.bytes",
		"ds/heroscroll.bytes",
		"ds/evolution.bytes",
		"ds/postnickname.bytes",
		"ds/minigameboard.bytes",
		"ds/minigamereward.bytes",
		"ds/minigamecatch.bytes",
		"ds/specialmission.bytes",
		"ds/sevendayattendance.bytes",
		"ds/worldarenareward.bytes",
		"ds/missionpackage.bytes",
		"ds/invitereward.bytes",
	};

	#endregion

	#region Singleton / loading state

	static DataManager m_Instance = null;

	public static bool bLoadAssetBundle = false;

	public DSDataFile[] m_DSFiles = new DSDataFile[(int)DSFiles.DS_Max];

	// Next sheet to parse (0..DS_Max); DS_Max means every sheet is read.
	public int m_iNowReadDSFile = 0;
	// Next config list to load (0..Config_Max); a slot of m_ReadConfigFiles is 1 once started.
	public int m_iNowReadConfigFile = 0;
	public int[] m_ReadConfigFiles = new int[(int)GameConfigFiles.Config_Max];

	// Every sheet from m_iNowReadDSFile on has been requested.
	protected bool m_bRequestDSFiles = false;
	// The text sheet has been parsed since its last request.
	protected bool m_bReadGameText = false;
	// The patch left the text sheet unchanged, so the load loop keeps the parsed text.
	protected bool m_bDisregardGameText = false;

	public string m_TextDSFileName = string.Empty;
	public long m_TextDSHeader = 0;

	#endregion

	#region Table stores

	public Dictionary<string, string> m_TextDic = new Dictionary<string, string>();

	public Dictionary<int, CharacterData> m_CharacterDic = new Dictionary<int, CharacterData>();
	public Dictionary<int, ItemBase> m_ItemDic = new Dictionary<int, ItemBase>();
	public Dictionary<int, ItemEquipData> m_ItemEquipDic = new Dictionary<int, ItemEquipData>();
	public Dictionary<int, ItemEtcData> m_ItemEtcDic = new Dictionary<int, ItemEtcData>();
	public Dictionary<int, ItemUpgradeRequirementData> m_ItemUpgradeRequirementDic = new Dictionary<int, ItemUpgradeRequirementData>();
	public Dictionary<int, ItemCostumeData> m_ItemCostumeDic = new Dictionary<int, ItemCostumeData>();
	public Dictionary<int, SkillData> m_SkillDic = new Dictionary<int, SkillData>();
	public Dictionary<int, SkillAdditionalData> m_SkillAdditionalDic = new Dictionary<int, SkillAdditionalData>();
	public Dictionary<int, SummonCharacterData> m_SummonCharacterDic = new Dictionary<int, SummonCharacterData>();
	public Dictionary<int, CharacterExpData> m_ChExpDic = new Dictionary<int, CharacterExpData>();
	public Dictionary<int, UserExpData> m_UserExpDic = new Dictionary<int, UserExpData>();
	public Dictionary<int, VIPExpData> m_VIPExpDic = new Dictionary<int, VIPExpData>();
	public Dictionary<int, AchievementData> m_AchievementDic = new Dictionary<int, AchievementData>();
	public Dictionary<int, BillingInfo> m_BillingInfoDic = new Dictionary<int, BillingInfo>();
	public Dictionary<int, JCEquipmentLevelData> m_EquipmentLevelDic = new Dictionary<int, JCEquipmentLevelData>();
	public Dictionary<int, EquipmentOptionData> m_EquipmentOptionDic = new Dictionary<int, EquipmentOptionData>();
	public Dictionary<int, UpgradeCharacterRequirement> m_UpgradeCharacterRequirementDic = new Dictionary<int, UpgradeCharacterRequirement>();
	public Dictionary<int, UpRareCharacterRequirement> m_UpRareCharacterRequirementDic = new Dictionary<int, UpRareCharacterRequirement>();
	public Dictionary<int, TranscendenceItem> m_TranscendenceItemDic = new Dictionary<int, TranscendenceItem>();
	public Dictionary<int, ForgeBase> m_ForgeDic = new Dictionary<int, ForgeBase>();
	public Dictionary<int, StageInfo> m_StageDic = new Dictionary<int, StageInfo>();
	public Dictionary<int, MineStageInfo> m_MineStageDic = new Dictionary<int, MineStageInfo>();
	public Dictionary<int, StageInfo> m_EventStageDic = new Dictionary<int, StageInfo>();
	public Dictionary<int, RaidInfo> m_RaidDic = new Dictionary<int, RaidInfo>();
	public Dictionary<int, TutorialStageIfno> m_TutorialStageDic = new Dictionary<int, TutorialStageIfno>();
	public Dictionary<int, DungeonGroupInfo> m_DungeonGroupDic = new Dictionary<int, DungeonGroupInfo>();
	public Dictionary<int, DungeonInfo> m_DungeonDic = new Dictionary<int, DungeonInfo>();
	public Dictionary<int, DungeonGroupInfo> m_DailyDungeonGroupDic = new Dictionary<int, DungeonGroupInfo>();
	public Dictionary<int, DungeonInfo> m_DailyDungeonDic = new Dictionary<int, DungeonInfo>();
	public Dictionary<int, ConquestInfo> m_ConquestDic = new Dictionary<int, ConquestInfo>();
	public Dictionary<int, ConquestRaidInfo> m_ConquestRaidDic = new Dictionary<int, ConquestRaidInfo>();
	public Dictionary<int, DailyReward> m_DailyRewardDic = new Dictionary<int, DailyReward>();
	public Dictionary<int, ExploreEnemyInfo> m_ExploreEnemyInfoDic = new Dictionary<int, ExploreEnemyInfo>();
	public Dictionary<int, ConnectionReward> m_ConnectionRewardDic = new Dictionary<int, ConnectionReward>();
	public Dictionary<int, GuildLevelData> m_GuildLevelExpDic = new Dictionary<int, GuildLevelData>();
	public Dictionary<int, HeroScroll> m_HeroScrollDic = new Dictionary<int, HeroScroll>();
	public Dictionary<int, HeroScroll> m_EvolutionStoneDic = new Dictionary<int, HeroScroll>();
	public Dictionary<int, SpecialMission> m_SpecialMissionDic = new Dictionary<int, SpecialMission>();
	public Dictionary<int, SevenDayAttendance> m_SevenDayAttendanceDic = new Dictionary<int, SevenDayAttendance>();
	public Dictionary<int, MissionPackage> m_MissionPackageDic = new Dictionary<int, MissionPackage>();

	public List<EquipmentDismantleInfo> m_EquipmentDismantleList = new List<EquipmentDismantleInfo>();
	public List<EquipmentMagicalInfo> m_EquipmentMagicalList = new List<EquipmentMagicalInfo>();
	public List<ConquestRecoverInfo> m_ConquestRecoverList = new List<ConquestRecoverInfo>();
	public List<string> m_FilteringChatList = new List<string>();
	public List<string> m_FilteringNickNameList = new List<string>();
	public List<AttendanceReward> m_AttendRewardNewbleList = new List<AttendanceReward>();
	public List<AttendanceReward> m_AttendRewardNormalList = new List<AttendanceReward>();
	public List<AttendanceReward> m_AttendRewardReturnList = new List<AttendanceReward>();
	public List<GoldRechageData> m_lstGoldRechageData = new List<GoldRechageData>();
	public List<GuildRewardInfoData> m_GuildRewardInfoList = new List<GuildRewardInfoData>();
	public List<EventData> m_pEventList = new List<EventData>();
	public List<InviteReward> m_InviteReward = new List<InviteReward>();
	public List<PostNicknameSpr> m_lstPostNickname = new List<PostNicknameSpr>();
	public List<WorldArenaRewardData> m_WorldArenaRewardList = new List<WorldArenaRewardData>();
	public List<LimitMonthItem> m_LimitMonthItem = new List<LimitMonthItem>();
	public List<LimitItemInfo> m_LimitSIngleItemInfo = new List<LimitItemInfo>();
	public List<LimitItemInfo> m_pLimitItemInfo = new List<LimitItemInfo>();
	public List<int> m_SmithyStoneList = new List<int>();
	public List<int> m_SmithyGradeList = new List<int>();
	public List<int> m_SmithyTypeList = new List<int>();

	public ForgeBase[][] m_ForgeUpgradeArr = null;
	public TutorialData[] m_TutorialArray = new TutorialData[20];
	public UserActionData[] m_UserActionArray = new UserActionData[(int)EUserActionType.EUserActionType_Max];
	public List<BillingInfo>[] m_PackageItemInfo = new List<BillingInfo>[(int)EPackageProductType.EPackageProductType_Max];
	public MiniGameBoard[] m_MiniGameBoard = null;
	public MiniGameReward[] m_MiniGameReward = null;
	public MiniGameCatch[] m_MiniGameCatch = null;
	public int[] m_UserLevelBenefit = new int[20];
	public Dictionary<int, int> m_VIPOpenLv = new Dictionary<int, int>();
	public int[] m_iGuildPassiveIDs = new int[7];

	public ClientConfig m_pClientCofing = new ClientConfig();
	public UpCharacterpotential m_pChUpPotential = new UpCharacterpotential();

	public int m_iCharacterMaxLevel = 0;
	public int m_iUserMaxLevel = 0;
	public int m_iVipMaxLevel = 0;
	public int m_TimeScrollUID = 0;
	public int m_UnEquipmentTicketID = 0;
	public int m_LastSpecialMissionIndex = 0;
	// Billing rows of this market (or of the common market) are kept.
	public int m_MarketID = 0;

	#endregion

	#region Server list / options / local state

	public List<ConnectServerInfo>[] m_ConnectServerInfo = new List<ConnectServerInfo>[(int)ServerGroupType.EGroup_Max];
	public ConnectServerInfo m_MyConnectInfo = new ConnectServerInfo();
	public MobileInfo m_MobileInfo;
	public string m_ServerAppPath = string.Empty;
	public string m_ServerAppVersionFile = string.Empty;
	public string m_ServerMarketPath = string.Empty;
	public bool m_bIsServerLive = false;
	public bool m_bIsServerTally = false;
	public bool m_bAppUpdate = false;

	public int m_iFrame = 1;
	public int m_iQuality = 1;
	public ELanguageType m_eLanguageType = ELanguageType.ELanguageType_English;
	public string m_Language = "en";
	public bool m_bFirstLanguageSetting = true;
	public bool m_bAlaram = true;
	public bool m_bBattleAlaram = true;
	public bool m_bDamgeFontView = true;
	public bool m_bGuildWarPartySetting = false;
	public bool m_bTempAutoSkillAllways = false;
	public bool[] m_bBoosterItem_GetExp = new bool[(int)EDifficultyType.EDifficulty_Max];
	public bool[] m_bBoosterItem_GetItem = new bool[(int)EDifficultyType.EDifficulty_Max];

	public string[] m_sIntroText = null;
	public string m_sTutorialText = null;

	public List<int> m_iBeforeHaveUnits = new List<int>();
	public List<int> m_iBeforeHaveTotalMissions = new List<int>();
	public List<int> m_iBeforeHaveDailyMissions = new List<int>();
	public List<int> m_iBeforeHaveGuildMissions = new List<int>();
	public List<int> m_iBeforeHaveItems = new List<int>();
	public List<int> m_iBeforeHaveItemsCount = new List<int>();
	public List<int> m_iBeforeHaveEquips = new List<int>();
	public List<long> m_iBeforeHaveMails = new List<long>();
	public List<long> m_iBeforeHavePayMails = new List<long>();
	public List<long> m_iBeforeHaveFriendsUID = new List<long>();
	public List<string> m_iBeforeHaveSkills = new List<string>();

	public List<long> m_lstPrvNormalMailUID = new List<long>();
	public List<long> m_lstPrvPayMailUID = new List<long>();
	public List<long> m_lstPrvSendFriendGivePoint = new List<long>();
	public List<long> m_lstPrvSendFriendHelpPoint = new List<long>();
	public List<string> m_BlockUserList = new List<string>();

	#endregion

	#region Lifecycle

	public static DataManager Instance()
	{
		return m_Instance;
	}

	void Awake()
	{
		// Only the first instance survives scene loads; any later copy destroys itself.
		if (m_Instance != null && m_Instance != this)
		{
			Destroy(gameObject);
			return;
		}

		m_Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		StartCoroutine(ReadLocalSaves());
	}

	/// <summary>
	/// Reads the local saves under the persistent data path. The game options set the sound
	/// manager's state, so they wait until it is up.
	/// </summary>
	IEnumerator ReadLocalSaves()
	{
		while (SoundManager.Instance() == null)
			yield return null;

		yield return StartCoroutine(AccessGameOption());
		yield return StartCoroutine(AccessStageBoosterItem());
		yield return StartCoroutine(AccessGuildWarSetting());
		yield return StartCoroutine(AccessMailUID());
		yield return StartCoroutine(ReadBlockUserList());
	}

	#endregion

	#region Load loop

	/// <summary>
	/// Requests one data sheet. The bytes arrive through AccessDSFileE some frames later
	/// (bLoad turns true on success and on failure alike).
	/// </summary>
	void RequestDSFile(int iSlot)
	{
		DSDataFile pFile = new DSDataFile();
		m_DSFiles[iSlot] = pFile;
		pFile.ReadFile(DSFileNames[iSlot]);
	}

	/// <summary>
	/// Requests the text sheet again; CheckReadGameText parses it once it has arrived.
	/// </summary>
	public void ReReadGameText()
	{
		m_bReadGameText = false;
		RequestDSFile((int)DSFiles.DS_Text);
	}

	/// <summary>
	/// True once the text sheet has been read (or its access failed). Parses it the first time
	/// it is found loaded.
	/// </summary>
	public bool CheckReadGameText()
	{
		if (m_bReadGameText)
			return true;

		DSDataFile pFile = m_DSFiles[(int)DSFiles.DS_Text];
		if (pFile == null)
		{
			ReReadGameText();
			return false;
		}

		if (pFile.bLoad == false)
			return false;

		ReadGameTextDS();
		m_bReadGameText = true;
		return true;
	}

	/// <summary>
	/// The patch did not change the text sheet: the load loop keeps the text already read.
	/// </summary>
	public void DisregardGameText()
	{
		m_bDisregardGameText = true;
	}

	/// <summary>
	/// Starts the next config list when none is loading. AccessGameConfigFile advances
	/// m_iNowReadConfigFile when it is done with its file.
	/// </summary>
	public void CheckGameConfigFile()
	{
		if (m_iNowReadConfigFile < 0 || m_iNowReadConfigFile >= (int)GameConfigFiles.Config_Max)
			return;

		if (m_ReadConfigFiles[m_iNowReadConfigFile] != 0)
			return;

		m_ReadConfigFiles[m_iNowReadConfigFile] = 1;
		StartCoroutine(AccessGameConfigFile());
	}

	/// <summary>
	/// One step of the load after patching: loads the config lists one after another, requests
	/// every data sheet, then parses one sheet a step in slot order as they arrive, so the lists
	/// are loaded before the title's progress (FilePatchManager) reaches the steps that use them.
	/// </summary>
	public void UpdateReadDSFile()
	{
		CheckGameConfigFile();

		if (m_iNowReadDSFile >= (int)DSFiles.DS_Max)
			return;

		if (m_bRequestDSFiles == false)
		{
			m_bRequestDSFiles = true;
			for (int i = m_iNowReadDSFile; i < (int)DSFiles.DS_Max; i++)
			{
				// The text sheet is read again only when the patch may have changed it.
				if (i == (int)DSFiles.DS_Text)
				{
					if (m_bDisregardGameText == false || m_bReadGameText == false)
						ReReadGameText();
					continue;
				}

				RequestDSFile(i);
			}
		}

		if (m_iNowReadDSFile < (int)DSFiles.DS_Max)
		{
			if (m_iNowReadDSFile == (int)DSFiles.DS_Text)
			{
				if (CheckReadGameText() == false)
					return;

				m_iNowReadDSFile++;
				return;
			}

			DSDataFile pFile = m_DSFiles[m_iNowReadDSFile];
			if (pFile != null && pFile.bLoad == false)
				return;

			ReadDS();
			m_iNowReadDSFile++;
		}
	}

	/// <summary>
	/// Every data sheet is parsed and every config list has been loaded.
	/// </summary>
	public bool IsLoadClear()
	{
		return m_iNowReadDSFile >= (int)DSFiles.DS_Max
			&& m_iNowReadConfigFile >= (int)GameConfigFiles.Config_Max;
	}

	#endregion

	#region Item table

	/// <summary>
	/// Adds a row of the character, equipment, etc, upgrade or costume sheet to the shared item
	/// table. Item IDs are unique across these sheets; the first row of an ID is kept.
	/// </summary>
	public void AddItemData(int iID, ItemBase pItem)
	{
		if (pItem == null || m_ItemDic.ContainsKey(iID))
			return;

		m_ItemDic.Add(iID, pItem);
	}

	public ItemBase GetItemData(int iID)
	{
		ItemBase pItem = null;
		m_ItemDic.TryGetValue(iID, out pItem);
		return pItem;
	}

	public ItemEquipData GetItemEquipData(int iID)
	{
		ItemEquipData pItem = null;
		m_ItemEquipDic.TryGetValue(iID, out pItem);
		return pItem;
	}

	public ItemEtcData GetItemEtcData(int iID)
	{
		ItemEtcData pItem = null;
		m_ItemEtcDic.TryGetValue(iID, out pItem);
		return pItem;
	}

	public ItemUpgradeRequirementData GetItemUpgradeRequirementData(int iID)
	{
		ItemUpgradeRequirementData pItem = null;
		m_ItemUpgradeRequirementDic.TryGetValue(iID, out pItem);
		return pItem;
	}

	public ItemCostumeData GetItemCostumeData(int iID)
	{
		ItemCostumeData pItem = null;
		m_ItemCostumeDic.TryGetValue(iID, out pItem);
		return pItem;
	}

	public Dictionary<int, ItemCostumeData> GetItemCostumeDic()
	{
		return m_ItemCostumeDic;
	}

	public ItemCostumeData GetItemCostumeDataFromBillingTID(int iBillingTID)
	{
		BillingInfo pInfo = GetBillingInfo(iBillingTID);
		if (pInfo == null)
			return null;

		return pInfo.GetCostumData();
	}

	public int GetUnEquipmentTicketID()
	{
		return m_UnEquipmentTicketID;
	}

	#endregion

	#region Text

	/// <summary>
	/// The text of a key, or null when the key is not in the text sheet.
	/// </summary>
	public string GetGameText(string strKey)
	{
		if (string.IsNullOrEmpty(strKey))
			return null;

		string strText = null;
		m_TextDic.TryGetValue(strKey, out strText);
		return strText;
	}

	public string GetWarringText(string strKey)
	{
		return GetGameText(strKey);
	}

	#endregion

	#region Characters / skills / levels

	public CharacterData GetCharacterData(int iID)
	{
		CharacterData pData = null;
		m_CharacterDic.TryGetValue(iID, out pData);
		return pData;
	}

	public Dictionary<int, CharacterData> GetCharacterDic()
	{
		return m_CharacterDic;
	}

	public SkillData GetSkillData(int iID)
	{
		SkillData pData = null;
		m_SkillDic.TryGetValue(iID, out pData);
		return pData;
	}

	public SkillAdditionalData GetSkillAdditionalData(int iID)
	{
		SkillAdditionalData pData = null;
		m_SkillAdditionalDic.TryGetValue(iID, out pData);
		return pData;
	}

	public SummonCharacterData GetSummonCharacterData(int iID)
	{
		SummonCharacterData pData = null;
		m_SummonCharacterDic.TryGetValue(iID, out pData);
		return pData;
	}

	public CharacterExpData GetCharacterExpData(int iLevel)
	{
		CharacterExpData pData = null;
		m_ChExpDic.TryGetValue(iLevel, out pData);
		return pData;
	}

	public UserExpData GetUserExpData(int iLevel)
	{
		UserExpData pData = null;
		m_UserExpDic.TryGetValue(iLevel, out pData);
		return pData;
	}

	public VIPExpData GetVIPExpData(int iLevel)
	{
		VIPExpData pData = null;
		m_VIPExpDic.TryGetValue(iLevel, out pData);
		return pData;
	}

	/// <summary>
	/// Level of a cumulative exp over the sheet rows of levels iFirst..iMax (pRow gives a level's
	/// {begin exp, next exp}, null where there is no row): the first level whose next exp is above
	/// it (the top level when none is). iBeforeExp/iNextExp are that level's exp bounds.
	/// </summary>
	private int GetExpLevel(int iFirst, int iMax, int iExp, Func<int, int[]> pRow, out int iBeforeExp, out int iNextExp)
	{
		iBeforeExp = 0;
		iNextExp = 0;
		int iLevel = 0;
		for (int i = iFirst; i <= iMax; i++)
		{
			int[] pData = pRow(i);
			if (pData == null)
				continue;

			iLevel = i;
			iBeforeExp = pData[0];
			iNextExp = pData[1];
			if (iExp < pData[1])
				break;
		}
		return iLevel;
	}

	/// <summary>
	/// Hero level of a cumulative exp (see GetExpLevel).
	/// </summary>
	public int GetChLV(int iExp, out int iBeforeExp, out int iNextExp)
	{
		return GetExpLevel(1, m_iCharacterMaxLevel, iExp, i =>
		{
			CharacterExpData pData = GetCharacterExpData(i);
			return pData == null ? null : new int[] { pData.iBeginExp, pData.iNextExp };
		}, out iBeforeExp, out iNextExp);
	}

	/// <summary>
	/// Account level of a cumulative exp, as GetChLV.
	/// </summary>
	public int GetUserLV(int iExp, out int iBeforeExp, out int iNextExp)
	{
		return GetExpLevel(1, m_iUserMaxLevel, iExp, i =>
		{
			UserExpData pData = GetUserExpData(i);
			return pData == null ? null : new int[] { pData.iBeginExp, pData.iNextExp };
		}, out iBeforeExp, out iNextExp);
	}

	/// <summary>
	/// VIP level of a cumulative VIP exp, as GetChLV; the VIP sheet starts at level 0.
	/// </summary>
	public int GetVIPLV(int iExp, out int iBeforeExp, out int iNextExp)
	{
		return GetExpLevel(0, m_iVipMaxLevel, iExp, i =>
		{
			VIPExpData pData = GetVIPExpData(i);
			return pData == null ? null : new int[] { pData.iBeginExp, pData.iNextExp };
		}, out iBeforeExp, out iNextExp);
	}

	/// <summary>
	/// The first account level that grants the benefit (0 when no level does).
	/// </summary>
	public int GetUserBenefitStartLevel(EUserBenefitType eType)
	{
		int iIndex = (int)eType;
		if (iIndex < 0 || iIndex >= m_UserLevelBenefit.Length)
			return 0;

		return m_UserLevelBenefit[iIndex];
	}

	/// <summary>
	/// The first VIP level that opens the benefit (0 when no level does).
	/// </summary>
	public int GetVIPBenefitOpenLevel(EVIPBenefitType eType)
	{
		int iLevel = 0;
		m_VIPOpenLv.TryGetValue((int)eType, out iLevel);
		return iLevel;
	}

	public UpgradeCharacterRequirement GetCharacterGradeRequirement(int iSubJob)
	{
		UpgradeCharacterRequirement pData = null;
		m_UpgradeCharacterRequirementDic.TryGetValue(iSubJob, out pData);
		return pData;
	}

	public UpRareCharacterRequirement GetCharacterUpRareRequirement(int iTear)
	{
		UpRareCharacterRequirement pData = null;
		m_UpRareCharacterRequirementDic.TryGetValue(iTear, out pData);
		return pData;
	}

	public HeroScroll GetHeroScroll(int iID)
	{
		HeroScroll pData = null;
		m_HeroScrollDic.TryGetValue(iID, out pData);
		return pData;
	}

	public Dictionary<int, HeroScroll> GetHeroScrollDic()
	{
		return m_HeroScrollDic;
	}

	public HeroScroll GetEvolutionStone(int iID)
	{
		HeroScroll pData = null;
		m_EvolutionStoneDic.TryGetValue(iID, out pData);
		return pData;
	}

	public AchievementData GetAchievementData(int iTID)
	{
		AchievementData pData = null;
		m_AchievementDic.TryGetValue(iTID, out pData);
		return pData;
	}

	#endregion

	#region Equipment / forge

	public JCEquipmentLevelData GetEquipmentLevelData(int iLevel)
	{
		JCEquipmentLevelData pData = null;
		m_EquipmentLevelDic.TryGetValue(iLevel, out pData);
		return pData;
	}

	public EquipmentOptionData GetEquipmentOptionData(int iID)
	{
		EquipmentOptionData pData = null;
		m_EquipmentOptionDic.TryGetValue(iID, out pData);
		return pData;
	}

	/// <summary>
	/// The dismantle row of the rarity whose level range holds iReqLevel.
	/// </summary>
	public EquipmentDismantleInfo GetEquipmentDismantleInfo(int iRare, int iReqLevel)
	{
		for (int i = 0; i < m_EquipmentDismantleList.Count; i++)
		{
			EquipmentDismantleInfo pInfo = m_EquipmentDismantleList[i];
			if (pInfo.m_Rare != iRare)
				continue;

			if (iReqLevel < pInfo.m_ReqLevelMin || iReqLevel > pInfo.m_ReqLevelMax)
				continue;

			return pInfo;
		}
		return null;
	}

	public TranscendenceItem GetTranscendenceItem(int iID)
	{
		TranscendenceItem pData = null;
		m_TranscendenceItemDic.TryGetValue(iID, out pData);
		return pData;
	}

	/// <summary>
	/// Forge recipe of an item (keyed by the required item).
	/// </summary>
	public ForgeBase GetForgeData(int iRequiredItem)
	{
		ForgeBase pData = null;
		m_ForgeDic.TryGetValue(iRequiredItem, out pData);
		return pData;
	}

	/// <summary>
	/// Forge upgrade entry of an equipment's rarity (E..R) and equipment type (1..17).
	/// </summary>
	public ForgeBase GetForgeUpgrade(ItemEquipData pData)
	{
		if (pData == null || m_ForgeUpgradeArr == null)
			return null;

		int iRare = -1;
		switch ((EItemRankType)pData.iRare)
		{
			case EItemRankType.EItemRankType_E: iRare = 0; break;
			case EItemRankType.EItemRankType_D: iRare = 1; break;
			case EItemRankType.EItemRankType_C: iRare = 2; break;
			case EItemRankType.EItemRankType_B: iRare = 3; break;
			case EItemRankType.EItemRankType_A: iRare = 4; break;
			case EItemRankType.EItemRankType_S: iRare = 5; break;
			case EItemRankType.EItemRankType_R: iRare = 6; break;
		}

		if (iRare < 0 || iRare >= m_ForgeUpgradeArr.Length)
			return null;

		int iType = pData.EquipmentType - 1;
		if (iType < 0 || iType >= m_ForgeUpgradeArr[iRare].Length)
			return null;

		return m_ForgeUpgradeArr[iRare][iType];
	}

	public ForgeBase GetForgeUpgrade(int iTID)
	{
		return GetForgeUpgrade(GetItemEquipData(iTID));
	}

	/// <summary>
	/// What a maxed equipment turns into in the forge: its own forge recipe if it has one,
	/// otherwise the upgrade entry of its rarity and type.
	/// </summary>
	public ForgeBase GetEquipForgeUpgradeInfo(ItemEquipData pData)
	{
		if (pData == null)
			return null;

		ForgeBase pForge = GetForgeData(pData.iID);
		if (pForge != null)
			return pForge;

		return GetForgeUpgrade(pData);
	}

	public bool CheckForgeIn(ItemEquipData pData)
	{
		return GetEquipForgeUpgradeInfo(pData) != null;
	}

	#endregion

	#region Shop / billing

	public BillingInfo GetBillingInfo(int iTID)
	{
		BillingInfo pInfo = null;
		m_BillingInfoDic.TryGetValue(iTID, out pInfo);
		return pInfo;
	}

	/// <summary>
	/// The billing rows of an action type, in sheet order (null for a type out of range).
	/// </summary>
	public List<BillingInfo> GetBillingInfo(EUserActionType eType)
	{
		int iIndex = (int)eType;
		if (iIndex < 0 || iIndex >= m_UserActionArray.Length || m_UserActionArray[iIndex] == null)
			return null;

		return m_UserActionArray[iIndex].m_BillingList;
	}

	public Dictionary<int, BillingInfo> GetBillingInfoDic()
	{
		return m_BillingInfoDic;
	}

	/// <summary>
	/// Price of a billing row: the price item and the amount.
	/// </summary>
	public PriceData GetPriceData(BillingInfo pInfo)
	{
		if (pInfo == null)
			return null;

		PriceData pPrice = new PriceData();
		pPrice.m_Type = pInfo.m_PriceItemID;
		pPrice.m_Amount = pInfo.m_PriceValue;
		return pPrice;
	}

	/// <summary>
	/// Price of the idx-th billing row of an action type, or null when there is none.
	/// </summary>
	public PriceData GetUserActionPrice(EUserActionType eType, int idx = 0)
	{
		List<BillingInfo> pList = GetBillingInfo(eType);
		if (pList == null || idx < 0 || idx >= pList.Count)
			return null;

		return GetPriceData(pList[idx]);
	}

	#endregion

	#region Stages / dungeons / raids

	public StageInfo GetStageInfo(int iIndex)
	{
		StageInfo pInfo = null;
		m_StageDic.TryGetValue(iIndex, out pInfo);
		return pInfo;
	}

	public Dictionary<int, StageInfo> GetStageDic()
	{
		return m_StageDic;
	}

	public MineStageInfo GetMineStageInfo(int iIndex)
	{
		MineStageInfo pInfo = null;
		m_MineStageDic.TryGetValue(iIndex, out pInfo);
		return pInfo;
	}

	public Dictionary<int, MineStageInfo> GetMineStageDic()
	{
		return m_MineStageDic;
	}

	public StageInfo GetEventStageInfo(int iIndex)
	{
		StageInfo pInfo = null;
		m_EventStageDic.TryGetValue(iIndex, out pInfo);
		return pInfo;
	}

	public TutorialStageIfno GetTutorialStageInfo(int iIndex)
	{
		TutorialStageIfno pInfo = null;
		m_TutorialStageDic.TryGetValue(iIndex, out pInfo);
		return pInfo;
	}

	public RaidInfo GetRaidInfo(int iIndex)
	{
		RaidInfo pInfo = null;
		m_RaidDic.TryGetValue(iIndex, out pInfo);
		return pInfo;
	}

	public DungeonGroupInfo GetDungeonGroupInfo(int iIndex)
	{
		DungeonGroupInfo pInfo = null;
		m_DungeonGroupDic.TryGetValue(iIndex, out pInfo);
		return pInfo;
	}

	public DungeonInfo GetDungeonInfo(int iIndex)
	{
		DungeonInfo pInfo = null;
		m_DungeonDic.TryGetValue(iIndex, out pInfo);
		return pInfo;
	}

	public Dictionary<int, DungeonInfo> GetDungeonDic()
	{
		return m_DungeonDic;
	}

	public DungeonGroupInfo GetDailyDungeonGroupInfo(int iIndex)
	{
		DungeonGroupInfo pInfo = null;
		m_DailyDungeonGroupDic.TryGetValue(iIndex, out pInfo);
		return pInfo;
	}

	public DungeonInfo GetDailyDungeonInfo(int iIndex)
	{
		DungeonInfo pInfo = null;
		m_DailyDungeonDic.TryGetValue(iIndex, out pInfo);
		return pInfo;
	}

	public Dictionary<int, DungeonInfo> GetDailyDungeonDic()
	{
		return m_DailyDungeonDic;
	}

	public ConquestInfo GetConquestInfo(int iTID)
	{
		ConquestInfo pInfo = null;
		m_ConquestDic.TryGetValue(iTID, out pInfo);
		return pInfo;
	}

	public Dictionary<int, ConquestInfo> GetConquestDic()
	{
		return m_ConquestDic;
	}

	public ConquestRaidInfo GetConquestRaidInfo(int iIndex)
	{
		ConquestRaidInfo pInfo = null;
		m_ConquestRaidDic.TryGetValue(iIndex, out pInfo);
		return pInfo;
	}

	/// <summary>
	/// Recover row by position in the sheet (0 is the first row).
	/// </summary>
	public ConquestRecoverInfo GetConquestRecover(int iIdx)
	{
		if (iIdx < 0 || iIdx >= m_ConquestRecoverList.Count)
			return null;

		return m_ConquestRecoverList[iIdx];
	}

	public ExploreEnemyInfo GetExploreEnemyInfo(int iStage)
	{
		ExploreEnemyInfo pInfo = null;
		m_ExploreEnemyInfoDic.TryGetValue(iStage, out pInfo);
		return pInfo;
	}

	#endregion

	#region Rewards / missions

	public DailyReward GetDailyReward(int iID)
	{
		DailyReward pData = null;
		m_DailyRewardDic.TryGetValue(iID, out pData);
		return pData;
	}

	public ConnectionReward GetConnectionReward(int iID)
	{
		ConnectionReward pData = null;
		m_ConnectionRewardDic.TryGetValue(iID, out pData);
		return pData;
	}

	public Dictionary<int, ConnectionReward> GetConnectionRewardDic()
	{
		return m_ConnectionRewardDic;
	}

	public SpecialMission GetSpecialMission(int iID)
	{
		SpecialMission pData = null;
		m_SpecialMissionDic.TryGetValue(iID, out pData);
		return pData;
	}

	public MissionPackage GetMissionPackage(int iID)
	{
		MissionPackage pData = null;
		m_MissionPackageDic.TryGetValue(iID, out pData);
		return pData;
	}

	public Dictionary<int, MissionPackage> GetMissionPackageDic()
	{
		return m_MissionPackageDic;
	}

	public SevenDayAttendance GetSevenDayAttendance(int iType)
	{
		SevenDayAttendance pData = null;
		m_SevenDayAttendanceDic.TryGetValue(iType, out pData);
		return pData;
	}

	#endregion
}
