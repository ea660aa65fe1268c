/*
 * Drives the party-setup panel shown before a battle. SetSlotType picks a play mode, clears the
 * parallel enemy and reward arrays and refills them from that mode's stage, dungeon, conquest or
 * arena data, then takes a snapshot of the current party. Refresh finds child buttons, sprites and
 * labels by name and draws everything through the UIBase given to Create, so Create must run
 * first. Party edits (ChangeUnitSlot, RemoveUnit, AutoRemoveUnit) write through
 * JCNetworkManager.SetPlaySlot, and SortUnit then packs and reorders the party and recomputes its
 * power. SendChangeSlot sends the edited party with the request that suits the mode.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class ModeStart
{
    protected UILabel m_pMapNameLabel;
    protected UILabel m_pStageDescriptonLabel;

    /// <summary>
    /// Party slot buttons, indexed from 0, filled by Refresh from children named HeroIcon1,
    /// HeroIcon2 and so on; an entry stays null until a matching button is found.
    /// </summary>
    protected UIButton[] m_pSlotButton = new UIButton[POSITION_MAX];
    protected UIButton[] m_pRewardButton = new UIButton[REWARD_MAX];
    /// <summary>
    /// Enemy or ban icon buttons, found by Refresh from EnemyIcon or BanHeroIcon names, using the
    /// same index as the m_iSpawn arrays.
    /// </summary>
    protected UIButton[] m_pEnemyButton = new UIButton[SPAWNUNIT_MAX];

    /// <summary>
    /// Party as seen at the last SetSlotType or SortUnit, one entry per slot; SortUnit compares it
    /// with the new order to find units that changed position.
    /// </summary>
    protected JCItemCharacter[] m_pSlots;

	private int m_Index;
    public string m_StageName;
	private string m_StageStory;
    private string m_StageThumbnail;
    private string m_StageMapName;

    /// <summary>
    /// Set by SortUnit after every local party change and cleared only by OnChangeSlot on a
    /// successful server reply, so while it is true the edited party has not been confirmed.
    /// </summary>
    public bool m_bChangeUnit = false;

    /// <summary>
    /// Spawn entries of the stage in use; SetSlotType points this at the list owned by the stage
    /// data, and ExtractSpawnList copies from it into the fixed-size arrays below.
    /// </summary>
    private List<SPAWN_DATA> m_SpawnList = new List<SPAWN_DATA>();
	/// <summary>
	/// Parallel enemy arrays: index k in every one of them describes the same enemy. Entries are
	/// packed from index 0, and a unit ID of 0 means an empty icon.
	/// </summary>
	int[] m_iSpawnUnits = new int[SPAWNUNIT_MAX];
	int[] m_iSpawnBoss = new int[SPAWNUNIT_MAX];
	int[] m_iSpawnGrade = new int[SPAWNUNIT_MAX];
	int[] m_iSpawnRare = new int[SPAWNUNIT_MAX];
	int[] m_iSpawnLevel = new int[SPAWNUNIT_MAX];
	int[] m_iSpawnDisplayID = new int[SPAWNUNIT_MAX];
	/// <summary>
	/// HP and SP are filled only for conquest stages and stay 0 in every other mode.
	/// </summary>
	int[] m_iSpawnHP = new int[SPAWNUNIT_MAX];
	int[] m_iSpawnSP = new int[SPAWNUNIT_MAX];
	/// <summary>
	/// Parallel reward arrays, packed from index 0; an ID of 0 marks the first free entry, which
	/// ExtractRewordInfo relies on to stop searching.
	/// </summary>
	int[] m_iRewardID = new int[REWARD_MAX];
	int[] m_iRewardType = new int[REWARD_MAX];
	int[] m_iRewardCount = new int[REWARD_MAX];
	/// <summary>
	/// Number of party slots for the current mode, taken from JCNetworkManager.GetSlotCount; it
	/// bounds most loops here and is overwritten by RefreshSlotGuildWar.
	/// </summary>
	protected int m_iSlotCount;

    /// <summary>
    /// Six digit sprites named Number1 to Number6 that SetPowerLabel uses to show the party power.
    /// </summary>
    protected UISprite[] m_pPowerNumberSprites = new UISprite[6];
    protected GameObject m_pParent;
    protected UIBase m_pBase;

	/// <summary>
	/// Sizes of the slot, reward and enemy arrays. They are static, so they hold their values
	/// before the instance array initializers above run.
	/// </summary>
	static protected int POSITION_MAX = 10;
	static protected int REWARD_MAX = 9;
    static protected int SPAWNUNIT_MAX = 8;

	protected EPlaySlotType			m_eSlotType = EPlaySlotType.EPlaySlotType_Stage;
	protected int					m_iPowerPoint;
	public int						m_iPayType;
	public int						m_iPayAmount;
	public bool						m_bRefresh;

	public JCFriend			        m_pSelectFriend = null;

	/// <summary>
	/// Stores the friend chosen in the friend picker; CalcUnitPower adds that friend's leader to
	/// the power in explore and conquest modes.
	/// </summary>
	public void SelectFriend(JCFriend pFriend)
	{
		m_pSelectFriend = pFriend;
	}    

	/// <summary>
	/// Must be called before SetSlotType or Refresh: pParent is the root searched for buttons,
	/// sprites and labels, and pBase does all drawing and power display.
	/// </summary>
	public void Create(GameObject pParent, UIBase pBase = null)
    {
        m_pParent = pParent;
        m_pBase = pBase;
    }

    /// <summary>
    /// Adds one reward, or adds to the count of a reward already listed. Example: with IDs [5, 0,
    /// ...], a call with ItemTID 5 and count 2 adds 2 to m_iRewardCount[0], while a call with
    /// ItemTID 7 fills index 1.
    /// </summary>
    public void ExtractRewordInfo(int ItemTID, int iCount = 0)
    {
        // Stays -1 when all nine entries hold other IDs, and the reward is then dropped.
        int iNull = -1;
        int i;
        for (i = 0; i < m_iRewardID.Length; i++)
        {
            // Entries are packed, so the first 0 ID means no later entry can hold ItemTID.
            if (m_iRewardID[i] == 0)
            {
                iNull = i;
                break;
            }

            if (m_iRewardID[i] == ItemTID)
            {
                m_iRewardCount[i] += iCount;
                return;
            }
        }

        if (iNull < 0 || iNull >= REWARD_MAX)
            return;

        // The type is chosen by the first table that knows the ID, checked in order: upgrade
        // requirement, equipment, character, other item. An ID found in none of them is not added.
        if (DataManager.Instance().GetItemUpgradeRequirementData(ItemTID) != null)
            m_iRewardType[iNull] = (int)EItemType.EBOOK;
        else if (DataManager.Instance().GetItemEquipData(ItemTID) != null)
            m_iRewardType[iNull] = (int)EItemType.EEQUIP;
        else if (DataManager.Instance().GetCharacterData(ItemTID) != null)
            m_iRewardType[iNull] = (int)EItemType.ECHARACTER;
        else if (DataManager.Instance().GetItemEtcData(ItemTID) != null)
            m_iRewardType[iNull] = (int)EItemType.EETC;
        else
            return;

        m_iRewardID[iNull] = ItemTID;
        m_iRewardCount[iNull] += iCount;
    }    
    
	/// <summary>
	/// Copies up to SPAWNUNIT_MAX spawn entries into the enemy arrays, starting at index 0. It
	/// never clears indices it does not write, so SetSlotType must zero the arrays first.
	/// </summary>
	public void ExtractSpawnList(bool bSameCheck)
	{
        if (m_SpawnList == null)
            return;

        int iCount = 0;
	    for(int i = 0; i < m_SpawnList.Count; i++)
	    {		   
	        // With bSameCheck set, an entry is skipped when its TID, display ID and boss flag all
	        // match one already copied. Example: spawns A, A, B give enemies [A, B] with the check
	        // and [A, A, B] without it.
	        if (bSameCheck == true)
	        {
	            bool bSame = false;
	            for (int j = 0; j < iCount; j++)
	            {
	                if(m_iSpawnUnits[j] == m_SpawnList[i].m_ItemTID)
	                {
	                    if (m_iSpawnDisplayID[j] == m_SpawnList[i].m_ItemDisplayID)
	                    {
	                        if (m_iSpawnBoss[j] == m_SpawnList[i].m_Boss)
	                        {
	                            bSame = true;
	                            break;
	                        }
	                    }
                    }
	            }
                // 중복이 아니므로 리스트에 추가
	            if (bSame == true)
	                continue;
	        }
		    m_iSpawnUnits[iCount] = m_SpawnList[i].m_ItemTID;
		    m_iSpawnDisplayID[iCount] = m_SpawnList[i].m_ItemDisplayID;
		    m_iSpawnGrade[iCount] = m_SpawnList[i].m_ItemGrade;
		    m_iSpawnRare[iCount] = m_SpawnList[i].m_ItemRare;
		    m_iSpawnLevel[iCount] = m_SpawnList[i].m_ItemLevel;
		    m_iSpawnBoss[iCount] = m_SpawnList[i].m_Boss;

            // The conquest raid case of SetSlotType switches m_eSlotType to Conquest before
            // calling this method, so raid enemies also get HP and SP from the conquest data,
            // indexed by each spawn entry's m_Index.
            if (m_eSlotType == EPlaySlotType.EPlaySlotType_Conquest)
            {
                m_iSpawnHP[iCount] = JCNetworkManager.Instance.m_ConquestData.m_ConquestEnemyHP[m_SpawnList[i].m_Index];
                m_iSpawnSP[iCount] = JCNetworkManager.Instance.m_ConquestData.m_ConquestEnemySP[m_SpawnList[i].m_Index];
            }

            iCount++;
		    // Stops at eight enemies, the size of every spawn array; any further spawn entries are
		    // ignored.
		    if(iCount == SPAWNUNIT_MAX)
		    	break;
	    }
	}

    /// <summary>
    /// Fills the enemy arrays from an arena opponent's five defense slots: the revenge target when
    /// bRevengeMode is true, otherwise the current battle user. Empty slots (TID 0) are skipped, so
    /// at most five enemies are packed from index 0.
    /// </summary>
    public void ExtractArenaSpawnList(bool bRevengeMode)
    {
        int iCount = 0;
        if (bRevengeMode == true)
        {
            for (int j = 0; j < 5; j++)
            {   
                if (JCNetworkManager.Instance.m_pArenaRevengeUserData.m_DefenseSlot[j].m_TID == 0)
                    continue;

                m_iSpawnUnits[iCount] = JCNetworkManager.Instance.m_pArenaRevengeUserData.m_DefenseSlot[j].m_TID;
                // Display ID 1 is the default, replaced by the costume's display ID when the
                // costume is found in the table.
                m_iSpawnDisplayID[iCount] = 1;
                ItemCostumeData costumeData = DataManager.Instance().GetItemCostumeData(JCNetworkManager.Instance.m_pArenaRevengeUserData.m_DefenseSlot[j].m_CostumeTID);
                if (costumeData != null)
                    m_iSpawnDisplayID[iCount] = costumeData.iDisplayID;

                m_iSpawnGrade[iCount] = JCNetworkManager.Instance.m_pArenaRevengeUserData.m_DefenseSlot[j].m_Grade;
                m_iSpawnRare[iCount] = JCNetworkManager.Instance.m_pArenaRevengeUserData.m_DefenseSlot[j].m_Rare;
                m_iSpawnLevel[iCount] = JCNetworkManager.Instance.m_pArenaRevengeUserData.m_DefenseSlot[j].m_Level;
                m_iSpawnBoss[iCount] = 0;

                iCount++;
                if (iCount == SPAWNUNIT_MAX)
                    break;
            }
        }
        else
        {
            for (int j = 0; j < 5; j++)
            {
                if (JCNetworkManager.Instance.m_pArenaInfo.m_BattleUser.m_DefenseSlot[j].m_TID == 0)
                    continue;

                m_iSpawnUnits[iCount] = JCNetworkManager.Instance.m_pArenaInfo.m_BattleUser.m_DefenseSlot[j].m_TID;
                m_iSpawnDisplayID[iCount] = 1;
                ItemCostumeData costumeData = DataManager.Instance().GetItemCostumeData(JCNetworkManager.Instance.m_pArenaInfo.m_BattleUser.m_DefenseSlot[j].m_CostumeTID);
                if (costumeData != null)
                    m_iSpawnDisplayID[iCount] = costumeData.iDisplayID;

                m_iSpawnGrade[iCount] = JCNetworkManager.Instance.m_pArenaInfo.m_BattleUser.m_DefenseSlot[j].m_Grade;
                m_iSpawnRare[iCount] = JCNetworkManager.Instance.m_pArenaInfo.m_BattleUser.m_DefenseSlot[j].m_Rare;
                m_iSpawnLevel[iCount] = JCNetworkManager.Instance.m_pArenaInfo.m_BattleUser.m_DefenseSlot[j].m_Level;
                m_iSpawnBoss[iCount] = 0;

                iCount++;
                if (iCount == SPAWNUNIT_MAX)
                    break;
            }
        }
    }


    /// <summary>
    /// Puts up to three banned characters of the current world arena league into the enemy arrays.
    /// Refresh then draws them into the BanHeroIcon buttons. Grade, rarity and level are set to 0
    /// because only the character is shown.
    /// </summary>
    public void ExtractWorldArenaBanList()
    {
        if (JCNetworkManager.Instance.m_pWorldArenaInfo.m_NowLeagueBanCharacterInfo == null)
            return;

        int iCount = 0;
        for (int i = 0; i < JCNetworkManager.Instance.m_pWorldArenaInfo.m_NowLeagueBanCharacterInfo.Length; i++)
        {
            m_iSpawnUnits[iCount] = JCNetworkManager.Instance.m_pWorldArenaInfo.m_NowLeagueBanCharacterInfo[i].m_CharacterTID;
            m_iSpawnDisplayID[iCount] = 1;
            m_iSpawnGrade[iCount] = 0;
            m_iSpawnRare[iCount] = 0;
            m_iSpawnLevel[iCount] = 0;
            m_iSpawnBoss[iCount] = 0;

            iCount++;
            if (iCount >= 3)
                break;
        }
    }

    /// <summary>
    /// Reloads the current mode, which resets enemies and rewards and redraws; it always calls the
    /// overload with bOption false.
    /// </summary>
    public void SetSlotType()
    {
        SetSlotType(m_eSlotType);
    }

	/// <summary>
	/// Resets all enemy and reward data, loads the mode's stage info, rebuilds the party snapshot
	/// and redraws. bOption is used only by the arena, as the revenge flag. Reward IDs, types
	/// and counts are cleared here.
	/// </summary>
	public void SetSlotType(EPlaySlotType eType, bool bOption = false)
	{
		m_eSlotType = eType;
        // Taken before the switch, so for ConquestRaid the count comes from the raid type, while
        // the slot lookups after the switch use the remapped Conquest type.
        m_iSlotCount = JCNetworkManager.Instance.GetSlotCount(m_eSlotType);

        JCNetworkManager js = JCNetworkManager.Instance;

	    // Both array sets must be cleared here because the Extract methods only write the entries
	    // they fill and rely on 0 meaning empty.
	    for (int i = 0; i < REWARD_MAX; i++)
	    {
		    m_iRewardID[i] = 0;
		    m_iRewardType[i] = 0;
		    m_iRewardCount[i] = 0;
	    }
	
	    for (int i = 0; i < SPAWNUNIT_MAX; i++)
	    {
		    m_iSpawnUnits[i]		= 0;
		    m_iSpawnBoss[i]		= 0;
		    m_iSpawnGrade[i]		= 0;
		    m_iSpawnRare[i]		= 0;
		    m_iSpawnLevel[i]		= 0;
		    m_iSpawnDisplayID[i]	= 0;
		    m_iSpawnHP[i]			= 0;
		    m_iSpawnSP[i]			= 0;
	    }

        switch (eType)
        {
            case EPlaySlotType.EPlaySlotType_Conquest:
                {
                    int iQTid = js.m_ConquestData.m_ConquestTID;
                    ConquestInfo pInfo = DataManager.Instance().GetConquestInfo(iQTid);
                    if (pInfo != null)
                    {
                        m_Index = 0;
                        m_StageMapName = pInfo.ConquestMapName;
                        m_StageStory = pInfo.ConquestStory;
                        m_StageThumbnail = pInfo.ConquestThumbnail;
                        m_SpawnList = pInfo.m_SpawnList;
                        string text = DataManager.Instance().GetGameText("STower_UI_Floor");
                        // The floor text is a format string that takes the conquest TID; if the
                        // text is missing, the bare TID is shown.
                        m_StageName = text != null ? string.Format(text, iQTid.ToString()) : iQTid.ToString();

                        // No duplicate check: every conquest spawn keeps its own entry, so each
                        // one can carry its own HP and SP.
                        ExtractSpawnList(false);

                        for (int i = 0; i < pInfo.m_RewardList.Count; i++)
                        {
                            ExtractRewordInfo(pInfo.m_RewardList[i].m_ItemTID, pInfo.m_RewardList[i].m_MinCount);
                        }
                    }
                }
                break;
            case EPlaySlotType.EPlaySlotType_ConquestRaid:
                {
                    // From here on the instance acts as a Conquest panel: lookups, refreshes and
                    // SendChangeSlot all use the Conquest type.
                    m_eSlotType = EPlaySlotType.EPlaySlotType_Conquest;
                    // Raid info 1 is always the one loaded.
                    int iQTid = 1;
                    ConquestRaidInfo pInfo = DataManager.Instance().GetConquestRaidInfo(iQTid);
                    if (pInfo != null)
                    {
                        m_Index = 0;
                        m_StageName = pInfo.m_RaidName;
                        m_StageMapName = pInfo.m_RaidDesc;
                        // The int overload of Range excludes its upper bound, so iRand is 1, 2 or
                        // 3 and one of three story text keys is chosen.
                        int iRand = UnityEngine.Random.Range(1, 4);
                        m_StageStory = DataManager.Instance().GetGameText("Beholder_StoryContent" + iRand);
                        m_StageThumbnail = pInfo.m_RaidThumbnail;
                        m_SpawnList = pInfo.m_SpawnList;
                        ExtractSpawnList(false);

                        // The count defaults to 0, so the basic reward is listed without an
                        // amount.
                        ExtractRewordInfo(pInfo.m_RaidBasicReward);
                    }
                }
                break;
            case EPlaySlotType.EPlaySlotType_Dungeon1:
            case EPlaySlotType.EPlaySlotType_Dungeon2:
            case EPlaySlotType.EPlaySlotType_Dungeon3:
                {
                    // If the group info is missing, the name and story are left as they were
                    // before this call, because neither is cleared at the start.
                    DungeonInfo pInfo = DataManager.Instance().GetDungeonInfo(js.GetSelStage());
                    if (pInfo != null)
                    {
                        DungeonGroupInfo pGroupInfo = DataManager.Instance().GetDungeonGroupInfo(pInfo.m_Group);
                        if (pGroupInfo != null)
                        {
                            m_StageName = pGroupInfo.m_Name;
                            m_StageStory = pGroupInfo.m_Desc;
                        }
                        m_SpawnList = pInfo.m_SpawnList;
                        ExtractSpawnList(true);

                        // 드랍아이템 아이콘
                        foreach (DROP_PROBABILITY_DATA info in pInfo.m_DropList)
                        {
                            // Drop items are added with count 0, so only their icons are shown;
                            // the same ID appearing more than once takes a single entry.
                            ExtractRewordInfo(info.m_ItemTID);
                        }
                    }
                }
                break;
            case EPlaySlotType.EPlaySlotType_DailyDungeon1:
            case EPlaySlotType.EPlaySlotType_DailyDungeon2:
            case EPlaySlotType.EPlaySlotType_DailyDungeon3:
            case EPlaySlotType.EPlaySlotType_DailyDungeon4:
            case EPlaySlotType.EPlaySlotType_DailyDungeon5:
                {
                    DungeonInfo pInfo = DataManager.Instance().GetDailyDungeonInfo(js.GetSelStage());
                    if (pInfo != null)
                    {
                        DungeonGroupInfo pGroupInfo = DataManager.Instance().GetDailyDungeonGroupInfo(pInfo.m_Group);
                        if (pGroupInfo != null)
                        {
                            m_StageName = pGroupInfo.m_Name;
                            m_StageStory = pGroupInfo.m_Desc;
                        }
                        m_SpawnList = pInfo.m_SpawnList;
                        ExtractSpawnList(true);

                        // 드랍아이템 아이콘
                        foreach (DROP_PROBABILITY_DATA info in pInfo.m_DropList)
                        {
                            ExtractRewordInfo(info.m_ItemTID);
                        }
                    }
                }
                break;
            // bOption is passed on as the revenge flag; arena mode loads no rewards and no stage
            // story.
            case EPlaySlotType.EPlaySlotType_Arena:
                {
                    m_StageName = DataManager.Instance().GetGameText("Arena");
                    ExtractArenaSpawnList(bOption);
                }
                break;
            case EPlaySlotType.EPlaySlotType_WorldArena:
                {
                    m_StageName = DataManager.Instance().GetGameText("Warofhonor_readytobattle");
                    ExtractWorldArenaBanList();
                }
                break;
            // Raid, explore and guild war modes load no stage data here, so their enemy and reward
            // arrays stay all zero.
            case EPlaySlotType.EPlaySlotType_Raid1:
            case EPlaySlotType.EPlaySlotType_Raid2:
            case EPlaySlotType.EPlaySlotType_Raid3:
                break;
            case EPlaySlotType.EPlaySlotType_Explore1:
            case EPlaySlotType.EPlaySlotType_Explore2:
            case EPlaySlotType.EPlaySlotType_Explore3:
            case EPlaySlotType.EPlaySlotType_Explore4:
            case EPlaySlotType.EPlaySlotType_Explore5:
                {
                }
                break;
            case EPlaySlotType.EPlaySlotType_GuildWar1:
            case EPlaySlotType.EPlaySlotType_GuildWar2:
                break;
            default:
                {
                    StageInfo pInfo = null;
                    // The stage table is chosen by the network manager's current stage play type.
                    // For any other play type pInfo stays null and only the cleared arrays are
                    // used.
                    if (js.m_eStagePlayType == eSelStageType.EventStage)
                        pInfo = DataManager.Instance().GetEventStageInfo(js.GetSelStage());
                    else if (js.m_eStagePlayType == eSelStageType.MineStage)
                        pInfo = DataManager.Instance().GetMineStageInfo(js.GetSelStage());					
                    else if (js.m_eStagePlayType == eSelStageType.NormalStage)
                        pInfo = DataManager.Instance().GetStageInfo(js.GetSelStage());
                                
		            if (pInfo != null)
		            {					    			
			            // Energy cost of the stage, stored as the pay amount; only this branch
			            // sets it.
			            m_iPayAmount	= pInfo.m_Energy;	
			            m_Index = pInfo.m_Index;
			            m_StageName		= pInfo.m_StageName;
			            m_StageMapName	= pInfo.m_StageMapName;
			            m_StageStory	= pInfo.m_StageStory;
                        m_StageThumbnail = pInfo.m_StageThumbnail;
                        m_SpawnList = pInfo.m_SpawnList;

			            ExtractSpawnList(true);
	
			            // 드랍아이템 아이콘
			            foreach (DROP_PROBABILITY_DATA info in pInfo.m_DropList)
			            {
			                ExtractRewordInfo(info.m_ItemTID);
			            }																			
		            }
                }
                break;
        }        

        // New snapshot of the party in slot order, made after the switch so that it uses the
        // remapped slot type; SortUnit compares against this to find moved units.
        m_pSlots = new JCItemCharacter[m_iSlotCount];
        for(int i = 0; i < m_iSlotCount; i++)
        {
			m_pSlots[i] = JCNetworkManager.Instance.FindSlotCharacter(m_eSlotType, i);			
        } 
        
       Refresh();
	}
    
	/// <summary>
	/// Finds the UI elements by name, then redraws slot, enemy and reward icons, power digits and
	/// labels. Guild war modes search the matching party object of GuildFormationUI instead of
	/// m_pParent; if that window is not open, the method returns before drawing anything.
	/// </summary>
	public void Refresh()
    {
        UIButton[] uibuttons = null;
        if (m_eSlotType == EPlaySlotType.EPlaySlotType_GuildWar1)
        {
            GuildFormationUI pUI = (GuildFormationUI)UIManager.Instance().GetUI("GuildFormationUI");
            if (pUI != null)
                uibuttons = pUI.m_pObjectParty1.GetComponentsInChildren<UIButton>(true);
        }
        else if (m_eSlotType == EPlaySlotType.EPlaySlotType_GuildWar2)
        {
            GuildFormationUI pUI = (GuildFormationUI)UIManager.Instance().GetUI("GuildFormationUI");
            if (pUI != null)
                uibuttons = pUI.m_pObjectParty2.GetComponentsInChildren<UIButton>(true);
        }
        else
            uibuttons = m_pParent.GetComponentsInChildren<UIButton>(true);

        if (uibuttons == null)
            return;


		for(int j = 0; j < uibuttons.Length; j++)
		{			
			for(int i = 0; i < m_iSlotCount; i++)
			{
                // Button names are numbered from 1 while slots are numbered from 0, so HeroIcon3
                // is stored as slot 2. Exact string equality keeps HeroIcon1 apart from
                // HeroIcon10.
                if (uibuttons[j].name == "HeroIcon" + (i + 1))
				{
					m_pSlotButton[i] = uibuttons[j];
					break;
				}
			}

            for (int i = 0; i < SPAWNUNIT_MAX; i++)
            {
                // Ban icons (world arena) and enemy icons share m_pEnemyButton and the same
                // drawing call; only the name prefix differs.
                if (uibuttons[j].name == "BanHeroIcon" + (i + 1))
                {
                    m_pEnemyButton[i] = uibuttons[j];
                    m_pBase.SetEnemySlot(m_eSlotType, uibuttons[j].gameObject, m_iSpawnUnits[i], m_iSpawnBoss[i], m_iSpawnDisplayID[i], m_iSpawnRare[i], m_iSpawnGrade[i],
                                         m_iSpawnLevel[i], m_iSpawnHP[i], m_iSpawnSP[i]);
                    break;
                }
                else if (uibuttons[j].name == "EnemyIcon" + (i + 1))
                {
                    m_pEnemyButton[i] = uibuttons[j];
                    m_pBase.SetEnemySlot(m_eSlotType, uibuttons[j].gameObject, m_iSpawnUnits[i], m_iSpawnBoss[i], m_iSpawnDisplayID[i], m_iSpawnRare[i], m_iSpawnGrade[i],
                                         m_iSpawnLevel[i], m_iSpawnHP[i], m_iSpawnSP[i]);
                    break;
                }
            }
            for (int i = 0; i < REWARD_MAX; i++)
            {
                if (uibuttons[j].name == "RewardIcon" + (i + 1))
                {
                    // Every RewardIcon button is drawn, including those whose entry is 0, so a
                    // reward removed by a reset is also redrawn.
                    m_pBase.SetIconUI(m_iRewardID[i], uibuttons[j].gameObject, 0, 0, 0, m_iRewardCount[i]);
                    m_pBase.SetIconTip(m_iRewardID[i], uibuttons[j].gameObject);
                    break;
                }
            }
		}

        UISprite[] uisprites = null;
        if (m_eSlotType == EPlaySlotType.EPlaySlotType_GuildWar1)
        {
            GuildFormationUI pUI = (GuildFormationUI)UIManager.Instance().GetUI("GuildFormationUI");
            if (pUI != null)
                uisprites = pUI.m_pObjectParty1.GetComponentsInChildren<UISprite>(true);
        }
        else if (m_eSlotType == EPlaySlotType.EPlaySlotType_GuildWar2)
        {
            GuildFormationUI pUI = (GuildFormationUI)UIManager.Instance().GetUI("GuildFormationUI");
            if (pUI != null)
                uisprites = pUI.m_pObjectParty2.GetComponentsInChildren<UISprite>(true);
        }
        else
            uisprites = m_pParent.gameObject.GetComponentsInChildren<UISprite>(true);

        if (uisprites == null)
            return;

        for (int i = 0; i < uisprites.Length; i++)
        {
            if (uisprites[i].name == "Number1")
                m_pPowerNumberSprites[0] = uisprites[i];
            else if (uisprites[i].name == "Number2")
                m_pPowerNumberSprites[1] = uisprites[i];
            else if (uisprites[i].name == "Number3")
                m_pPowerNumberSprites[2] = uisprites[i];
            else if (uisprites[i].name == "Number4")
                m_pPowerNumberSprites[3] = uisprites[i];
            else if (uisprites[i].name == "Number5")
                m_pPowerNumberSprites[4] = uisprites[i];
            else if (uisprites[i].name == "Number6")
                m_pPowerNumberSprites[5] = uisprites[i];
        }


        // Labels are always searched under m_pParent, even in guild war modes where buttons and
        // sprites come from the guild formation window.
        UILabel[] uilabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < uilabels.Length; i++)
        {
            if (uilabels[i].name == "NameLabel")
            {
                m_pMapNameLabel = uilabels[i];
                if (DataManager.Instance().IsGuildWarType(m_eSlotType))
                    m_pMapNameLabel.text = DataManager.Instance().GetGameText("guild_warparty");
                else if (DataManager.Instance().IsDailyDungeonType(m_eSlotType))
                {
                    // The text key number is the slot type's distance from DailyDungeon1 plus 1,
                    // so DailyDungeon1 reads Weekly_Dungeon_SELECT1 and each later type adds its
                    // enum distance.
                    string weeklyText = string.Format("Weekly_Dungeon_SELECT{0}", 1 + (int)m_eSlotType - (int)EPlaySlotType.EPlaySlotType_DailyDungeon1);
                    m_pMapNameLabel.text = DataManager.Instance().GetGameText(weeklyText);
                }
                else
                    m_pMapNameLabel.text = m_StageName;
            }
            else if (uilabels[i].name == "DescriptionLabel")
            {
                m_pStageDescriptonLabel = uilabels[i];
                m_pStageDescriptonLabel.text = m_StageStory;
            }
            else if (uilabels[i].name == "RewardLabel" && uilabels[i].transform.parent.name == "RewardPanel")
            {
                int iRewardNum = 0;
                for (int j = 0; j < m_iRewardID.Length; j++)
                {
                    if (m_iRewardID[j] != 0)
                        iRewardNum++;
                }

                string text = DataManager.Instance().GetGameText("Getinfo_Number");
                if (text != null)
                    uilabels[i].text = string.Format(text, iRewardNum.ToString());
            }

        }
        LoadingScene scene = (LoadingScene)SceneManager.Instance().GetScene(SceneType.EScene_Loading);
        if (scene != null)
            scene.SetMapString(m_StageMapName);
        
        // 정복과 레이드는 포메이션UI를 갱신할때마다 체크해준다.
        if (m_eSlotType == EPlaySlotType.EPlaySlotType_Conquest || m_eSlotType == EPlaySlotType.EPlaySlotType_ConquestRaid)
        {
            if (AutoRemoveUnit(m_eSlotType) == true)
                JCNetworkManager.Instance.SendConquestSlotReq();
        }

        if (DataManager.Instance().IsExploreType(m_eSlotType))
            AutoExploreSort();
        
        // Slot images and power are redrawn last, after any automatic removal or sorting above has
        // changed the party.
        RefreshUnitSlotImg();
        CalcUnitPower();
    }

	/// <summary>
	/// Runs when FriendSelUI opens. It hands over the button of slot index 5 (HeroIcon6) as the
	/// friend slot, together with this instance. If the explore start window and/or the conquest
	/// raid start window is open, each open one makes the picker apply the friend currently
	/// selected.
	/// </summary>
	public void Callback_FriendSelUI(UIBase pUi, int nSel)
	{
		FriendSelUI pUI = pUi as FriendSelUI;
		pUI.SetFriendSlot(this.m_pSlotButton[5]);
		pUI.SetModeStart(this);
        {
            ExploreStartUI _ui = (ExploreStartUI)UIManager.Instance().GetUI("ExploreStartUI");
            if (_ui != null)
                pUI.ClickTogether(null, m_pSelectFriend);
        }

        {
            NewconquestRaidStartUI _ui = (NewconquestRaidStartUI)UIManager.Instance().GetUI("ConquestRaidStartUI");
            if (_ui != null)
                pUI.ClickTogether(null, m_pSelectFriend);
        }
	}    
    
	public void OnClickFriend()
	{
		// Asks the server for the user list; OnRecommendFriend opens the picker once the reply
		// arrives.
		JCNetworkManager.Instance.SendUserListReq(OnRecommendFriend);
	}

	public void OnRecommendFriend(short sError)
	{
		// Any nonzero error code leaves the picker closed.
		if (sError != 0) return;

		OpenFriendUI();
	}
    
	public void OpenFriendUI()
	{
		UIManager.Instance().AddUI("FriendSelUI", Callback_FriendSelUI);
	}

    /// <summary>
    /// Handles clicks on party slots and on PartyEditButton, and does nothing while a tooltip is
    /// shown.
    /// </summary>
    public void OnClick(GameObject gs)
    {
        if (m_pBase.IsTip()) 
            return;

        int i = 0;
        for (i = 0; i < m_iSlotCount; i++)
        {
            if (m_pSlotButton[i] == null)
                continue;

            if (m_pSlotButton[i].gameObject != gs)
                continue;

            FormationUI pFormationUI = UIManager.Instance().GetUI("FormationUI") as FormationUI;
            if (DataManager.Instance().IsExploreType(m_eSlotType)
                || m_eSlotType == EPlaySlotType.EPlaySlotType_Conquest)
            {
                // In explore and conquest modes the sixth slot holds a friend, so clicking it
                // opens the friend picker instead of the formation window.
                if (gs.name == "HeroIcon6")
                {
                    OnClickFriend();
                    UIManager.Instance().AddUI("FriendSelUI", Callback_FriendSelUI);
                    break;
                }
            }
            // With no formation window open, a slot click opens it; with the window already open,
            // the click takes the unit out of that slot and the window is refreshed.
            if (pFormationUI == null)
            {
                OpenFormationUI();
                RefreshSlot(i);
            }
            else
            {
                RemoveUnit(i);
                pFormationUI.Refresh(false);
            }
            break;
        }

        if (gs.name == "PartyEditButton")
        {
            OpenFormationUI();
        }        
    }

    /// <summary>
    /// Runs once FormationUI has been added. For guild war modes it hides the window's party quit
    /// button and bottom collider first, then opens the hero list for this mode, passing this
    /// instance along.
    /// </summary>
    public void PopupAccest_FormationUI_Callback(UIBase pUI, int iSel)
    {
        if (DataManager.Instance().IsGuildWarType(m_eSlotType))
        {
            ((FormationUI)pUI).m_pPartyQuitButton.gameObject.SetActive(false);
            ((FormationUI)pUI).m_pBoxColliderBottom.gameObject.SetActive(false);
        }
        ((FormationUI)pUI).OpenHeroUI(m_eSlotType, this);
    }

    public void OpenFormationUI()
    {
        // Guards against opening a second formation window.
        if (UIManager.Instance().GetUI("FormationUI") != null)
            return;

        UIManager.Instance().AddUI("FormationUI", this.PopupAccest_FormationUI_Callback);
    }
    
    /// <summary>
    /// Must be called every frame by the owner: anything that sets m_bRefresh gets exactly one
    /// Refresh on the next call, because the flag is then cleared.
    /// </summary>
    public void Update()
    {
        if (m_bRefresh)
        {
            Refresh();
            m_bRefresh = false;
        }
    }
    
	public void RefreshUnitSlotImg()
	{
		for(int i = 0; i < m_iSlotCount; i++)
		{
			JCItemCharacter pCharacter = JCNetworkManager.Instance.FindSlotCharacter(m_eSlotType, i);            

            RefreshSlot(i); 
		}
    }    
		
	/// <summary>
	/// Returns the total computed by the last CalcUnitPower call, not a fresh sum.
	/// </summary>
	public int GetUnitPower()
	{
		return m_iPowerPoint;
	}

	/// <summary>
	/// Adds the power of each party slot and shows the total on the number sprites found by
	/// Refresh. In explore and conquest modes, slot index 5 adds the chosen friend's leader
	/// instead, and adds nothing if no friend is chosen.
	/// </summary>
	public void CalcUnitPower()
	{
		int i = 0;
		m_iPowerPoint = 0;
		for(i = 0; i < m_iSlotCount; i++)
		{
			if (DataManager.Instance().IsExploreType(m_eSlotType) == true && i == 5)
			{
				if (m_pSelectFriend != null)
					m_iPowerPoint += DataManager.Instance().CalcPower(m_pSelectFriend.m_LeaderSlot);
			}
			else if (m_eSlotType == EPlaySlotType.EPlaySlotType_Conquest && i == 5)
			{
				if (m_pSelectFriend != null)
					m_iPowerPoint += DataManager.Instance().CalcPower(m_pSelectFriend.m_LeaderSlot);
			}
			else
			{
				JCItemCharacter pCharacter = JCNetworkManager.Instance.FindSlotCharacter(m_eSlotType, i);

				m_iPowerPoint += DataManager.Instance().CalcPower(pCharacter);
			}
		}

        m_pBase.SetPowerLabel(m_pPowerNumberSprites, m_iPowerPoint);
	}

	/// <summary>
	/// Puts the character with this TID into the first empty party slot. It returns false if the
	/// character is already in the party, if no slot is free, or if the player does not own the
	/// character. Explore leaves out the last slot and conquest is limited to 5 slots, because
	/// those slots hold the friend.
	/// </summary>
	public bool ChangeUnitSlot(int tid)
	{
		JCItemCharacter[] pCharacter = new JCItemCharacter[m_iSlotCount];
		bool		bEmpty = false;
		int i = 0;

		int MAXNUM = m_iSlotCount;
        if (DataManager.Instance().IsExploreType(m_eSlotType) == true)
		    MAXNUM = m_iSlotCount - 1;
        else if (m_eSlotType == EPlaySlotType.EPlaySlotType_Conquest)
            MAXNUM = 5;

		for(i = 0; i < MAXNUM; i++)
		{
			pCharacter[i] = JCNetworkManager.Instance.FindSlotCharacter(m_eSlotType, i);
			
			if (pCharacter[i] != null)
			{
				// A duplicate is rejected even when an empty slot exists, because the check runs
				// over all slots before any slot is filled.
				if (pCharacter[i].m_TID == tid)
					return false;
			}
			else
			{
				bEmpty = true;
			}
		}		
		
		if (bEmpty == false)
			return false;
		
		for(i = 0; i < MAXNUM; i++)
		{
			
			if (pCharacter[i] == null)
			{
				JCItemCharacter pNewCharacter = JCNetworkManager.Instance.GetItemCData(tid);
				if (pNewCharacter == null)
					return false;

				// Slot positions given to SetPlaySlot start at 1; RemoveUnit passes 0 to take a
				// character out of the party.
				JCNetworkManager.Instance.SetPlaySlot(m_eSlotType, pNewCharacter, i+1);
				break;
			}			
		}

        SoundManager.Instance().PlayEffect("AddUnit");

        // After the insert, SortUnit packs and reorders the party and sets m_bChangeUnit.
        SortUnit(); // 클라에서만 처리하는 정렬
        
        return true;
	}
		
	/// <summary>
	/// Reorders the party by job and stores the result. Step one moves units forward into empty
	/// slots, keeping their order. Step two sorts by the job priority table, lowest first. Then the
	/// new positions are written, the formation window animates moved icons, the snapshot and power
	/// are updated, and m_bChangeUnit is set.
	/// </summary>
	public void SortUnit()
	{
		JCItemCharacter[] pCharacter = new JCItemCharacter[m_iSlotCount];
        int[] iJobPriority = new int[m_iSlotCount];
		int i = 0;

		for (i = 0; i < m_iSlotCount; i++)
		{
			CharacterData pItemData = null;
			pCharacter[i] = JCNetworkManager.Instance.FindSlotCharacter(m_eSlotType, i);
			if (pCharacter[i] != null)
			{
				pItemData = DataManager.Instance().GetCharacterData(pCharacter[i].m_TID);
			}
			if (pItemData != null)
			{
                // Priorities: sub job 1 or 6 = 7, 2 = 6, 7 = 5, 4 = 4, 5 = 3, 3 = 2, 8 = 1.
                // Unknown sub jobs and empty slots keep 0, so those units sort to the front.
                if (pItemData.iSubJobType == 1 || pItemData.iSubJobType == 6)
                    iJobPriority[i] = 7;
                if (pItemData.iSubJobType == 2)
                    iJobPriority[i] = 6;
                if (pItemData.iSubJobType == 7)
                    iJobPriority[i] = 5;
                if (pItemData.iSubJobType == 4)
                    iJobPriority[i] = 4;
                if (pItemData.iSubJobType == 5)
                    iJobPriority[i] = 3;
                if (pItemData.iSubJobType == 3)
                    iJobPriority[i] = 2;
                if (pItemData.iSubJobType == 8)
                    iJobPriority[i] = 1;
			}
			else
			{
                iJobPriority[i] = 0;                
			}
		}

        // Each empty slot takes the first unit found after it, so [A, null, B] becomes [A, B,
        // null] and the empty slots end up at the back.
        for (i = 0; i < m_iSlotCount; i++)
        {
            int j = i + 1;
            for (; j < m_iSlotCount; j++)
            {
                if (pCharacter[i] == null && pCharacter[j] != null)
                {
                    pCharacter[i] = pCharacter[j];
                    pCharacter[j] = null;

                    iJobPriority[i] = iJobPriority[j];
                    iJobPriority[j] = 0;
                }
            }
        }
        
        // Each pass leaves the highest priority among slots 0..i at slot i. Example: priorities
        // [7, 1, 4] become [4, 1, 7] and then [1, 4, 7].
        for (i = m_iSlotCount-1; i >= 0; i--)
        {
            int j = i - 1;
            for (; j >= 0; j--)
            {
                if (pCharacter[j] != null && pCharacter[i] != null)
                {
                    if (iJobPriority[j] > iJobPriority[i])
                    {
                        JCItemCharacter pSwap = pCharacter[j];
                        pCharacter[j] = pCharacter[i];
                        pCharacter[i] = pSwap;
                        int iSwap = iJobPriority[j];
                        iJobPriority[j] = iJobPriority[i];
                        iJobPriority[i] = iSwap;
                    }
                }
            }
        }        
		
		// 리스트에 저장
		for (i = 0; i < m_iSlotCount; i++)
		{
			// Only filled slots are written, each at its new position counted from 1.
			if (pCharacter[i] != null)
			{
				JCNetworkManager.Instance.SetPlaySlot(m_eSlotType, pCharacter[i], i + 1);
			}
		}

        FormationUI pFormationUI = UIManager.Instance().GetUI("FormationUI") as FormationUI;
        if (pFormationUI != null)
        {
            for (i = 0; i < m_iSlotCount; i++)
            {
                if (m_pSlots[i] == null)
                    continue;

                if (m_pSlotButton[i] == null)
                    continue;

                for (int j = 0; j < m_iSlotCount; j++)
                {
                    // For each unit of the old snapshot that now sits at a different index, slot
                    // i's image is cleared and that unit's icon is moved to slot i's button
                    // position.
                    if (pCharacter[j] == null || pCharacter[j].m_TID != m_pSlots[i].m_TID)
                        continue;

                    if (i == j)
                        continue;

                    InitSlotImg(i);
                    pFormationUI.MoveIcon(pCharacter[j], m_pSlotButton[i].gameObject.transform.localPosition);
                    break;
                }
            }
        }

		// The snapshot is replaced after the animation step, because that step needs the old
		// order.
		for (i = 0; i < m_iSlotCount; i++)
		{
            m_pSlots[i] = pCharacter[i];
		}

        CalcUnitPower();

        m_bChangeUnit = true;
    }

	/// <summary>
	/// Takes every unit whose conquest HP is 0 or below out of the party and returns whether any
	/// was removed.
	/// </summary>
	public bool AutoRemoveUnit(EPlaySlotType eType)
	{		
		bool bRemove = false;
		for (int i = 0; i < m_iSlotCount; i++)
		{
			JCItemCharacter pCharacter = JCNetworkManager.Instance.FindSlotCharacter(eType, i);
				
			if (pCharacter != null)
			{				
				if (pCharacter.m_ConquestHP <= 0)
				{
					// 제거
					RemoveUnit(i);
					// RemoveUnit sorts the party, which moves the next unit into slot i, so the
					// same index is checked again.
					i--;
					bRemove = true;
				}
			}
		}

        SortUnit();

		return bRemove;
	}

    /// <summary>
    /// Explore parties are only resorted on refresh; nothing is removed.
    /// </summary>
    public void AutoExploreSort()
    {
        SortUnit();
    }

	/// <summary>
	/// Takes the unit in iSlot out of the party, if there is one. When the formation window is open
	/// its icon is moved back from the slot's button position. Then the slot image is cleared, the
	/// party position is set to 0 and the party is resorted.
	/// </summary>
	public void RemoveUnit(int iSlot)
	{
		if (iSlot > m_iSlotCount)
			return;
		
		JCItemCharacter pCharacter = JCNetworkManager.Instance.FindSlotCharacter(m_eSlotType, iSlot);	
		if (pCharacter != null)
		{            
		    FormationUI pFormationUI = UIManager.Instance().GetUI("FormationUI") as FormationUI;
            if (pFormationUI != null)
            {
                UIButton button = GetSlotButton(iSlot);
                if (button != null)
                {
                    pFormationUI.MoveIcon(pCharacter, button.gameObject.transform.localPosition, false);
                }
            }
            
			InitSlotImg(iSlot);            				
			SoundManager.Instance().PlayEffect("RemoveUnit");
			
			JCNetworkManager.Instance.SetPlaySlot(m_eSlotType, pCharacter, 0);            

            SortUnit();			
		}
	}

    /// <summary>
    /// Sends the current party with the request that fits the mode and calls OnChangeSlot when no
    /// callback is given. The first matching branch wins; a mode that matches none sends nothing.
    /// </summary>
    public void SendChangeSlot(JCCallbackFunc Func = null)
    {
        if (Func == null)
            Func = new JCCallbackFunc(OnChangeSlot);

        if (m_eSlotType == EPlaySlotType.EPlaySlotType_Stage)
        {
            JCNetworkManager.Instance.SendStageSlotReq(Func);
        }
        else if (DataManager.Instance().IsRaidType(m_eSlotType))
        {
            JCNetworkManager.Instance.SendRaidSlotReq(Func, m_eSlotType);
        }
        else if (m_eSlotType == EPlaySlotType.EPlaySlotType_Conquest)
        {
            JCNetworkManager.Instance.SendConquestSlotReq(Func);
        }
        else if (m_eSlotType == EPlaySlotType.EPlaySlotType_ConquestRaid)
        {
            JCNetworkManager.Instance.SendConquestRaidSlotReq(Func);
        }
        else if (m_eSlotType == EPlaySlotType.EPlaySlotType_Arena)
        {
            JCNetworkManager.Instance.SendArenaSetDefenceSlotReq(Func);
        }
        else if (m_eSlotType == EPlaySlotType.EPlaySlotType_WorldArena)
        {
            JCNetworkManager.Instance.SendWorldArenaSlotReq(Func);
        }
        else if (DataManager.Instance().IsDungeonType(m_eSlotType))
        {
            JCNetworkManager.Instance.SendDungeonSlotReq(Func, m_eSlotType);
        }
        else if (DataManager.Instance().IsDailyDungeonType(m_eSlotType))
        {
            JCNetworkManager.Instance.SendDailyDungeonSlotReq(Func, m_eSlotType);
        }
        else if (DataManager.Instance().IsExploreType(m_eSlotType))
        {
            JCNetworkManager.Instance.SendExploreSlotReq(Func, m_eSlotType);
        }
        else if (m_eSlotType == EPlaySlotType.EPlaySlotType_GuildWar1)
        {
            // Guild war parties are sent with index 0 for the first party and 1 for the second.
            JCNetworkManager.Instance.SendSetGuildWarSlot(Func, 0);
        }
        else if (m_eSlotType == EPlaySlotType.EPlaySlotType_GuildWar2)
        {
            JCNetworkManager.Instance.SendSetGuildWarSlot(Func, 1);
        }
    }   

    /// <summary>
    /// On success, closes the formation window and marks the party as sent; on an error both are
    /// left as they are, so the changes can be sent again.
    /// </summary>
    public void OnChangeSlot(short sError)
    {
        if (sError != 0)
            return;
        
        FormationUI pFormationUI = UIManager.Instance().GetUI("FormationUI") as FormationUI;
        if (pFormationUI != null)
            pFormationUI.CloseUI();

        m_bChangeUnit = false;
    }
    
    /// <summary>
    /// Returns the local position of the slot's button, or the zero vector when the index is
    /// outside 0..9 or Refresh has not yet found that button.
    /// </summary>
    public Vector3 GetSlotPos(int iSlot)
    {
        Vector3 resultVector = new Vector3(0, 0, 0);
        UIButton button = GetSlotButton(iSlot);
        if (iSlot >= 0 && iSlot < POSITION_MAX && button != null)
        {
            return button.gameObject.transform.localPosition;
        }
        return resultVector;
    }

    /// <summary>
    /// Redraws one party slot. The friend slot is handed to the open start window instead: the last
    /// slot in explore modes, or the last slot in conquest when there are more than 5. In the world
    /// arena a banned character is drawn with the ban flag set.
    /// </summary>
    public void RefreshSlot(int iSlot)
    {
        if (iSlot < 0 || iSlot >= m_iSlotCount)
            return;

		if (DataManager.Instance().IsExploreType(m_eSlotType) == true && iSlot == JCNetworkManager.Instance.GetSlotCount(m_eSlotType)-1)
		{
            ExploreStartUI pUI = UIManager.Instance().GetUI("ExploreStartUI") as ExploreStartUI;
            if (pUI != null)
            {
				pUI.RefreshFriendSlot();
            }
            return;
        }
        else if (m_eSlotType == EPlaySlotType.EPlaySlotType_Conquest && m_iSlotCount > 5 && iSlot == m_iSlotCount - 1)
        {
            NewconquestRaidStartUI pUI = UIManager.Instance().GetUI("ConquestRaidStartUI") as NewconquestRaidStartUI;
            if (pUI != null)
            {
                pUI.RefreshFriendSlot();
            }
            return;
        }

        UIButton button = GetSlotButton(iSlot);
        JCItemCharacter pCharacter = null;
        
        pCharacter = JCNetworkManager.Instance.FindSlotCharacter(m_eSlotType, iSlot);

        if (button != null)
        {
            bool bIsBanCharacter = false;

            if (m_eSlotType == EPlaySlotType.EPlaySlotType_WorldArena && pCharacter != null)
            {
                if (JCNetworkManager.Instance.m_pWorldArenaInfo.IsBanCharacter(pCharacter.m_TID) == true)
                    bIsBanCharacter = true;
            }
            m_pBase.SetUnitSlot(m_eSlotType, button.gameObject, pCharacter, bIsBanCharacter);
        }
    }

    /// <summary>
    /// Draws one guild war slot into the given object. It also overwrites m_iSlotCount with that
    /// guild war mode's count, which changes the loop bounds of every other method.
    /// </summary>
    public void RefreshSlotGuildWar(GameObject pObject, EPlaySlotType eSlotType, int iSlot)
    {
        m_iSlotCount = JCNetworkManager.Instance.GetSlotCount(eSlotType);

        if (iSlot < 0 || iSlot >= m_iSlotCount)
            return;

        JCItemCharacter pCharacter = JCNetworkManager.Instance.FindSlotCharacter(eSlotType, iSlot);
        m_pBase.SetUnitSlot(eSlotType, pObject, pCharacter);
    }

    /// <summary>
    /// Shows the power of both guild war parties in the formation window. The same six-sprite array
    /// is reused, so for the second party any digit name not found keeps the sprite from the first
    /// party. Both sums run over m_iSlotCount slots.
    /// </summary>
    public void RefreshSlotGuildPower(GuildFormationUI pUI)
    {
        UISprite[] uisprites = null;
        UISprite[] pPowerNumberSprites = new UISprite[6];
        if (pUI != null)
            uisprites = pUI.m_pObjectParty1.GetComponentsInChildren<UISprite>(true);

        if (uisprites == null)
            return;

        for (int i = 0; i < uisprites.Length; i++)
        {
            if (uisprites[i].name == "Number1")
                pPowerNumberSprites[0] = uisprites[i];
            else if (uisprites[i].name == "Number2")
                pPowerNumberSprites[1] = uisprites[i];
            else if (uisprites[i].name == "Number3")
                pPowerNumberSprites[2] = uisprites[i];
            else if (uisprites[i].name == "Number4")
                pPowerNumberSprites[3] = uisprites[i];
            else if (uisprites[i].name == "Number5")
                pPowerNumberSprites[4] = uisprites[i];
            else if (uisprites[i].name == "Number6")
                pPowerNumberSprites[5] = uisprites[i];
        }

        int iPoint = 0;
        for (int i = 0; i < m_iSlotCount; i++)
        {
            JCItemCharacter pCharacter = JCNetworkManager.Instance.FindSlotCharacter(EPlaySlotType.EPlaySlotType_GuildWar1, i);
            iPoint += DataManager.Instance().CalcPower(pCharacter);
        }
        m_pBase.SetPowerLabel(pPowerNumberSprites, iPoint);


        if (pUI != null)
            uisprites = pUI.m_pObjectParty2.GetComponentsInChildren<UISprite>(true);

        for (int i = 0; i < uisprites.Length; i++)
        {
            if (uisprites[i].name == "Number1")
                pPowerNumberSprites[0] = uisprites[i];
            else if (uisprites[i].name == "Number2")
                pPowerNumberSprites[1] = uisprites[i];
            else if (uisprites[i].name == "Number3")
                pPowerNumberSprites[2] = uisprites[i];
            else if (uisprites[i].name == "Number4")
                pPowerNumberSprites[3] = uisprites[i];
            else if (uisprites[i].name == "Number5")
                pPowerNumberSprites[4] = uisprites[i];
            else if (uisprites[i].name == "Number6")
                pPowerNumberSprites[5] = uisprites[i];
        }

        iPoint = 0;
        for (int i = 0; i < m_iSlotCount; i++)
        {
            JCItemCharacter pCharacter = JCNetworkManager.Instance.FindSlotCharacter(EPlaySlotType.EPlaySlotType_GuildWar2, i);
            iPoint += DataManager.Instance().CalcPower(pCharacter);
        }
        m_pBase.SetPowerLabel(pPowerNumberSprites, iPoint);
    }
    
    /// <summary>
    /// Clears one slot image by drawing it with no character; the party data is left unchanged.
    /// </summary>
    public void InitSlotImg(int iSlot)
    {
        if (iSlot < 0 || iSlot >= m_iSlotCount)
            return;

        UIButton button = GetSlotButton(iSlot);
        if (button != null)
        {
            m_pBase.SetUnitSlot(m_eSlotType, button.gameObject, null);
        }
    }
    
    /// <summary>
    /// Returns null for a negative index, for an index of 10 or more, or when Refresh has not found
    /// a button for that slot.
    /// </summary>
    public UIButton GetSlotButton(int iSlot)
    {
        if (iSlot < 0)
            return null;

        if (m_pSlotButton.Length > iSlot)
            return m_pSlotButton[iSlot];

        return null;
    }
}
