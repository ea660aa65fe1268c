using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle scene. Built once at start-up and switched to for every fight: SceneStart sets up
/// both teams for the mode in JCNetworkManager.m_PlayStageType from the start reply and the data
/// rows, Update runs the battle manager every frame, the player's skill cards go through IsUseSkill
/// and GetReserveSkill, and when one side is out of fighters (or the time limit of the mode runs
/// out) the mode's end request is sent and the result screen opened.
/// </summary>
public class GameScene : SceneBase
{
	/// <summary>
	/// Seconds the field stays on screen after the last blow before the end request goes out.
	/// </summary>
	public static float END_WAIT_TIME = 2f;

	/// <summary>
	/// Seconds the party walks to the next wave.
	/// </summary>
	public static float PHASE_MOVE_TIME = 1.5f;

	public Camera m_pMainCamera;
	public Camera m_pEffectCamera;
	public GameObject m_pMapObj;
	public GameObject m_pSummonScreenObj;
	public GameBattleManager m_pBattleMgr;

	public float m_GameSpeed = 1f;
	public float m_GameSpeedDefualt = 1f;

	public bool m_bIsSummonerSkillUse;
	public bool m_bPlayStageReady;
	public bool m_bStageLastTalkMode;
	public bool m_bStageFirstPlay;
	public GameUnitInfo m_pSummonerSkillUnit;

	protected EPlaySlotType m_NowStageType = EPlaySlotType.EPlaySlotType_Stage;
	protected eSelStageType m_eStagePlayType = eSelStageType.NormalStage;
	protected bool m_bSceneStart;

	protected List<GameUnit> m_lstGameUnits = new List<GameUnit>();
	protected List<GameUnit> m_lstSlotUnits = new List<GameUnit>();
	private Eff_TreasureBox_Manager m_pTreasureBoxMgr;

	// Waves: the enemy spawn rows of each phase, in phase order.
	protected List<List<SPAWN_DATA>> m_lstPhaseSpawns = new List<List<SPAWN_DATA>>();
	protected int m_iNowPhase;
	protected int m_iMaxPhase;
	protected float m_fPhaseWaitTime;
	protected float m_fPhaseSkillTime;
	protected int m_iPhaseEndSkill;

	protected bool m_bAutoSkill;
	// The player's own auto choice, which an arena fight (always on auto) leaves as it was.
	protected bool m_bPlayerAutoSkill;
	protected bool m_b2XGameSpeed;
	protected bool m_bPause;
	protected bool m_bPauseBattle;

	protected bool m_bGameEnd;
	protected bool m_bGameWin;
	protected float m_fEndWaitTime;
	protected bool m_bEndRequestSent;
	protected bool m_bResultOpen;

	// Raid boss rage: passive skills the enemy gains at set play times (ms).
	protected List<SkillData> m_lstRaidPassives = new List<SkillData>();
	protected List<float> m_lstRaidPassiveTimes = new List<float>();
	protected int m_iNextRaidPassive;

	protected bool m_bFriendSpawned;
	protected DB_CHARACTER_DATA m_FriendSlot;
	protected bool m_bHaveFriend;

	// What the result screen shows (kept after the battle for the screens that read it later).
	protected float m_fPlayTime;
	protected int m_iResultExp;
	protected int m_iBeforeUserLV;
	protected int m_iBeforeUserEXP;
	protected float m_fBeforeUserExpPercent;
	protected int[] m_iBeforeCharEXP = new int[0];
	protected int[] m_iBeforeCharLevel = new int[0];

	public override void Create()
	{
		m_eNowScene = SceneType.EScene_Game;
	}

	// ------------------------------------------------------------------ scene

	public override void CreateSceneUI()
	{
		UIManager.Instance().AddUI("GameUI", OnGameUI);
		UIManager.Instance().AddUI("DropItemUI", OnDropItemUI);
	}

	public void OnGameUI(UIBase pUI, int iSel)
	{
		GameUI pGameUI = pUI as GameUI;
		if (pGameUI != null)
		{
			pGameUI.m_pGScene = this;
			pGameUI.SetActive(false);
		}
	}

	public void OnDropItemUI(UIBase pUI, int iSel)
	{
		DropItemUI pDropUI = pUI as DropItemUI;
		if (pDropUI != null)
		{
			pDropUI.m_pGameScene = this;
		}
	}

	public override bool IsLoadSceneUI()
	{
		return UIManager.Instance().GetUI("GameUI") != null && UIManager.Instance().GetUI("DropItemUI") != null;
	}

	/// <summary>
	/// The HUD went with the scene's UI; the chest handler goes with it.
	/// </summary>
	public override void DestroySceneUI()
	{
		m_pTreasureBoxMgr = null;
	}

	/// <summary>
	/// Sets up the fight for the mode the start screen chose.
	/// </summary>
	public override void SceneStart()
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		ResetBattle();
		m_NowStageType = pNet.m_PlayStageType;
		m_eStagePlayType = pNet.m_eStagePlayType;

		FindSceneObjects();

		m_pBattleMgr = new GameBattleManager();
		m_pBattleMgr.Create(m_NowStageType);
		SetTimeLimit();
		SaveBeforeResult();

		m_pTreasureBoxMgr = new Eff_TreasureBox_Manager();
		m_pTreasureBoxMgr.Create();

		SpawnPlayerTeam();
		LoadEnemySpawns();

		SetGameUIInfo();
		AddModeGlobalSkills();

		DropItemUI pDropUI = UIManager.Instance().GetUI("DropItemUI") as DropItemUI;
		if (pDropUI != null)
		{
			pDropUI.m_pMainCamera = m_pMainCamera;
			pDropUI.m_pGameUI = UIManager.Instance().GetUI("GameUI") as GameUI;
			pDropUI.m_pGameScene = this;
		}

		LogManager.m_pPlayEndData.Start(m_NowStageType);
		m_bStageFirstPlay = (m_NowStageType == EPlaySlotType.EPlaySlotType_Stage && pNet.GetStageScore(pNet.GetSelStage()) == 0);
		if (m_bStageFirstPlay)
		{
			LogManager.m_pPlayEndData.SetFirstPlay();
		}

		StartPhase(1);
		m_pBattleMgr.StartGame();
		m_bPlayStageReady = true;
		m_bSceneStart = true;

		// The arena modes fight on auto; the enemy side always uses its summoner skills.
		m_bPlayerAutoSkill = m_bAutoSkill;
		if (m_NowStageType == EPlaySlotType.EPlaySlotType_Arena || m_NowStageType == EPlaySlotType.EPlaySlotType_WorldArena)
		{
			SetAutoSkill(true);
		}
		else
		{
			SetAutoSkill(m_bAutoSkill);
		}
		Set2XGameSpeed(m_b2XGameSpeed);

		GameUI pGameUI = UIManager.Instance().GetUI("GameUI") as GameUI;
		if (pGameUI != null)
		{
			pGameUI.SetAutoSkillEffect();
			pGameUI.Set2XEffect();
		}
	}

	public override void SceneEnd(SceneType eChangeScene)
	{
		m_bSceneStart = false;
		m_bPlayStageReady = false;
		for (int i = 0; i < m_lstGameUnits.Count; ++i)
		{
			m_lstGameUnits[i].Release();
		}
		m_lstGameUnits.Clear();
		m_lstSlotUnits.Clear();
		m_bIsSummonerSkillUse = false;
		m_pSummonerSkillUnit = null;
		m_pBattleMgr = null;
		m_pMainCamera = null;
		m_pEffectCamera = null;
		m_pMapObj = null;
		m_pSummonScreenObj = null;
		if (m_NowStageType == EPlaySlotType.EPlaySlotType_Arena || m_NowStageType == EPlaySlotType.EPlaySlotType_WorldArena)
		{
			m_bAutoSkill = m_bPlayerAutoSkill;
		}
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Clears the per-battle state. The auto and 2x choices carry over to the next fight, as the
	/// auto-repeat screen sets them before the scene starts.
	/// </summary>
	protected void ResetBattle()
	{
		m_lstGameUnits.Clear();
		m_lstSlotUnits.Clear();
		m_lstPhaseSpawns.Clear();
		m_iNowPhase = 0;
		m_iMaxPhase = 0;
		m_fPhaseWaitTime = 0f;
		m_fPhaseSkillTime = 0f;
		m_iPhaseEndSkill = 0;
		m_bPause = false;
		m_bPauseBattle = false;
		m_bGameEnd = false;
		m_bGameWin = false;
		m_fEndWaitTime = 0f;
		m_bEndRequestSent = false;
		m_bResultOpen = false;
		m_bStageLastTalkMode = false;
		m_bIsSummonerSkillUse = false;
		m_pSummonerSkillUnit = null;
		m_bFriendSpawned = false;
		m_bHaveFriend = false;
		m_lstRaidPassives.Clear();
		m_lstRaidPassiveTimes.Clear();
		m_iNextRaidPassive = 0;
		m_fPlayTime = 0f;
		m_iResultExp = 0;
		JCNetworkManager.Instance.m_iEndGameScore = 0;
		m_GameSpeedDefualt = 1f;
		m_GameSpeed = 1f;
	}

	protected void FindSceneObjects()
	{
		m_pMainCamera = null;
		m_pEffectCamera = null;
		Camera[] pCameras = GameObject.FindObjectsOfType(typeof(Camera)) as Camera[];
		if (pCameras != null)
		{
			foreach (Camera pCamera in pCameras)
			{
				if (pCamera.tag == "MainCamera")
				{
					m_pMainCamera = pCamera;
				}
				else if (pCamera.name == "EffectCamera" || pCamera.name == "Effect_Camera")
				{
					m_pEffectCamera = pCamera;
				}
			}
		}
		if (m_pMainCamera == null)
		{
			GameObject pCameraObj = new GameObject("Main Camera");
			pCameraObj.tag = "MainCamera";
			m_pMainCamera = pCameraObj.AddComponent<Camera>();
			pCameraObj.transform.position = new Vector3(0f, 10f, -12f);
			pCameraObj.transform.eulerAngles = new Vector3(35f, 0f, 0f);
		}
		if (m_pEffectCamera == null)
		{
			m_pEffectCamera = m_pMainCamera;
		}

		LoadingScene pLoading = SceneManager.Instance().GetScene(SceneType.EScene_Loading) as LoadingScene;
		m_pMapObj = null;
		if (pLoading != null && !string.IsNullOrEmpty(pLoading.GetMapString()))
		{
			m_pMapObj = GameObject.Find(pLoading.GetMapString());
		}
		m_pSummonScreenObj = GameObject.Find("SummonScreen");
	}

	/// <summary>
	/// The mode's time limit from the client config (seconds); modes without one have none.
	/// </summary>
	protected void SetTimeLimit()
	{
		int iIndex = -1;
		EPlaySlotType eType = m_NowStageType;
		if (eType == EPlaySlotType.EPlaySlotType_Stage && m_eStagePlayType == eSelStageType.MineStage)
		{
			iIndex = (int)EPlaySlotType.EPlaySlotType_Mine;
		}
		else if (DataManager.Instance().IsRaidType(eType))
		{
			iIndex = (int)EPlaySlotType.EPlaySlotType_Raid1;
		}
		else if (DataManager.Instance().IsDungeonType(eType))
		{
			iIndex = (int)EPlaySlotType.EPlaySlotType_Dungeon1;
		}
		else if (DataManager.Instance().IsDailyDungeonType(eType))
		{
			iIndex = (int)EPlaySlotType.EPlaySlotType_DailyDungeon1;
		}
		else if (DataManager.Instance().IsExploreType(eType))
		{
			iIndex = (int)EPlaySlotType.EPlaySlotType_Explore1;
		}
		else if (eType == EPlaySlotType.EPlaySlotType_Arena || eType == EPlaySlotType.EPlaySlotType_WorldArena || eType == EPlaySlotType.EPlaySlotType_Conquest)
		{
			iIndex = (int)eType;
		}
		int[] iTimes = DataManager.Instance().m_pClientCofing.m_iBattleTime;
		if (iIndex >= 0 && iIndex < iTimes.Length && iTimes[iIndex] > 0)
		{
			m_pBattleMgr.m_bTimeLimit = true;
			m_pBattleMgr.m_fGameEndTime = iTimes[iIndex];
		}
		else
		{
			m_pBattleMgr.m_bTimeLimit = false;
			m_pBattleMgr.m_fGameEndTime = 0f;
		}
	}

	/// <summary>
	/// Remembers the player's and the party's level and EXP before the fight, for the result bars.
	/// </summary>
	protected void SaveBeforeResult()
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		m_iBeforeUserLV = pNet.GetLV();
		m_iBeforeUserEXP = pNet.GetEXP();
		m_fBeforeUserExpPercent = pNet.GetEXPPercent();
		int iCount = pNet.GetSlotCount(GetSlotType());
		m_iBeforeCharEXP = new int[iCount];
		m_iBeforeCharLevel = new int[iCount];
		for (int i = 0; i < iCount; ++i)
		{
			JCItemCharacter pChar = pNet.FindSlotCharacter(GetSlotType(), i);
			if (pChar != null)
			{
				m_iBeforeCharEXP[i] = pChar.m_EXP;
				m_iBeforeCharLevel[i] = pChar.m_Level;
			}
		}
	}

	/// <summary>
	/// The play slot set the party comes from (conquest raid and tutorial borrow other sets).
	/// </summary>
	protected EPlaySlotType GetSlotType()
	{
		if (m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
		{
			return EPlaySlotType.EPlaySlotType_Conquest;
		}
		if (m_NowStageType == EPlaySlotType.EPlaySlotType_Tutorial)
		{
			return EPlaySlotType.EPlaySlotType_Stage;
		}
		return m_NowStageType;
	}

	// ------------------------------------------------------------------ spawning

	protected static float[] s_fSlotX = { -3f, -3f, -3f, -4.6f, -4.6f, -4.6f };
	protected static float[] s_fSlotZ = { 1.5f, 0f, -1.5f, 0.75f, -0.75f, 2.25f };

	protected Vector2 GetSlotPosition(int iSlot, bool bEnemy)
	{
		int i = iSlot % s_fSlotX.Length;
		float fX = s_fSlotX[i];
		if (bEnemy)
		{
			fX = -fX;
		}
		return new Vector2(fX, s_fSlotZ[i]);
	}

	/// <summary>
	/// Makes a unit with its view, puts it in play at its slot and gives it its HP bar.
	/// </summary>
	protected GameUnit SpawnUnit(int iTeamID, CharacterData pChData, int iLevel, int iGrade, int iRare, byte[] pSkillLevels, byte[] pReqItems, DB_EQUIPMENT_DATA[] pEquips, int iCostumeTID, int iAttackExtend, int iDefExtend, int iHPExtend, int iDisplayID, float fScale, int iSlot)
	{
		GameUnitInfo pInfo = m_pBattleMgr.CreateUnit(iTeamID, pChData, iLevel, iGrade, iRare, pSkillLevels, pReqItems, iAttackExtend, iDefExtend, iHPExtend);
		if (pInfo == null)
		{
			return null;
		}
		if (pEquips != null)
		{
			AddEquipStats(pInfo, pEquips);
		}
		if (iCostumeTID != 0)
		{
			ItemCostumeData pCostume = DataManager.Instance().GetItemCostumeData(iCostumeTID);
			if (pCostume != null)
			{
				iDisplayID = pCostume.iDisplayID;
			}
		}
		pInfo.m_iCostumeID = iCostumeTID;
		pInfo.m_fScaleRate = fScale;

		bool bEnemy = (iTeamID != GameBattleManager.PLAYER_TEAM);
		GameUnit pUnit = new GameUnit();
		pUnit.Create();
		pUnit.CreateModelDrawData(pChData.iID, fScale, iDisplayID);
		pUnit.SetUnitInfo(pInfo, bEnemy);
		m_lstGameUnits.Add(pUnit);

		Vector2 vPos = GetSlotPosition(iSlot, bEnemy);
		m_pBattleMgr.AddUnit(pInfo, vPos.x, vPos.y);
		return pUnit;
	}

	/// <summary>
	/// Adds the equipment's option stats to the unit's base stats.
	/// </summary>
	protected void AddEquipStats(GameUnitInfo pInfo, DB_EQUIPMENT_DATA[] pEquips)
	{
		int[] iStat = new int[9];
		bool bAdd = false;
		for (int i = 0; i < pEquips.Length; ++i)
		{
			if (pEquips[i].m_TID == 0 || DataManager.Instance().GetItemEquipData(pEquips[i].m_TID) == null)
			{
				continue;
			}
			DataManager.Instance().AddItemOptionStat(iStat, pEquips[i], pEquips[i].m_Level);
			bAdd = true;
		}
		if (!bAdd)
		{
			return;
		}
		for (int i = 0; i < 9; ++i)
		{
			if (iStat[i] != 0)
			{
				pInfo.SetOriginStatus(i + 1, pInfo.GetOriginStatus(i + 1) + iStat[i]);
			}
		}
		pInfo.SetMaxHP(pInfo.GetOriginStatus(1));
		pInfo.SetStartHP();
	}

	protected GameUnit SpawnSlotCharacter(int iTeamID, DB_CHARACTER_DATA pSlot, int iSlot)
	{
		CharacterData pChData = DataManager.Instance().GetCharacterData(pSlot.m_TID);
		if (pChData == null)
		{
			return null;
		}
		return SpawnUnit(iTeamID, pChData, pSlot.m_Level, pSlot.m_Grade, pSlot.m_Rare, pSlot.m_SkillLevel, pSlot.m_Requirement, pSlot.m_Equipment, pSlot.m_CostumeTID, 0, 0, 0, 1, 1f, iSlot);
	}

	protected GameUnit SpawnSpawnData(int iTeamID, SPAWN_DATA pSpawn, int iSlot)
	{
		CharacterData pChData = DataManager.Instance().GetCharacterData(pSpawn.m_ItemTID);
		if (pChData == null)
		{
			return null;
		}
		byte[] pSkillLevels = new byte[8];
		for (int i = 0; i < pSkillLevels.Length; ++i)
		{
			pSkillLevels[i] = (byte)Mathf.Clamp(pSpawn.m_ItemSkillLevel, 1, 255);
		}
		float fScale = (pSpawn.m_ScaleRate > 0) ? pSpawn.m_ScaleRate * 0.01f : 1f;
		GameUnit pUnit = SpawnUnit(iTeamID, pChData, pSpawn.m_ItemLevel, pSpawn.m_ItemGrade, pSpawn.m_ItemRare, pSkillLevels, null, null, 0, pSpawn.m_ItemAttackExtend, pSpawn.m_ItemDefExtend, pSpawn.m_ItemHPExtend, pSpawn.m_ItemDisplayID, fScale, iSlot);
		if (pUnit == null)
		{
			return null;
		}
		GameUnitInfo pInfo = pUnit.m_pUnitInfo;
		pInfo.m_iSpawnID = pSpawn.m_Index;
		pInfo.m_iCreatePhase = pSpawn.m_PahaseID;
		pInfo.m_bBoss = (pSpawn.m_Boss != 0);
		pInfo.m_bRaidBoss = pInfo.m_bBoss && (DataManager.Instance().IsRaidType(m_NowStageType) || m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid);
		pInfo.AddAdditivePassiveSkill(pSpawn.m_PassiveSkillID);
		return pUnit;
	}

	/// <summary>
	/// The player's side: the mode's play slots (guild war: its own slot sets), with the saved HP
	/// and summoner points of the modes that carry them between fights.
	/// </summary>
	protected void SpawnPlayerTeam()
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		if (DataManager.Instance().IsGuildWarType(m_NowStageType))
		{
			DB_CHARACTER_DATA[] pSlots = (m_NowStageType == EPlaySlotType.EPlaySlotType_GuildWar1) ? pNet.m_GuildWarPlayerData.m_MyTeamSlot1 : pNet.m_GuildWarPlayerData.m_MyTeamSlot2;
			for (int i = 0; pSlots != null && i < pSlots.Length; ++i)
			{
				if (pSlots[i].m_TID == 0)
				{
					continue;
				}
				GameUnit pUnit = SpawnSlotCharacter(GameBattleManager.PLAYER_TEAM, pSlots[i], i);
				if (pUnit != null)
				{
					m_lstSlotUnits.Add(pUnit);
				}
			}
		}
		else
		{
			EPlaySlotType eSlot = GetSlotType();
			int iCount = (m_NowStageType == EPlaySlotType.EPlaySlotType_Tutorial) ? TutorialManager.GetUnitCount() : pNet.GetSlotCount(eSlot);
			for (int i = 0; i < iCount; ++i)
			{
				JCItemCharacter pChar = pNet.FindSlotCharacter(eSlot, i);
				if (pChar == null)
				{
					continue;
				}
				CharacterData pChData = DataManager.Instance().GetCharacterData(pChar.m_TID);
				if (pChData == null)
				{
					continue;
				}
				GameUnit pUnit = SpawnUnit(GameBattleManager.PLAYER_TEAM, pChData, pChar.m_Level, pChar.m_Grade, pChar.m_Rare, pChar.m_SkillLevel, pChar.m_Requirement, pChar.m_Equipment, pChar.m_CostumeTID, 0, 0, 0, 1, 1f, i);
				if (pUnit == null)
				{
					continue;
				}
				m_lstSlotUnits.Add(pUnit);
				if (m_NowStageType == EPlaySlotType.EPlaySlotType_Conquest || m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
				{
					pUnit.m_pUnitInfo.SetCompulsionHPByPercent(pChar.m_ConquestHP * 0.01f);
					pUnit.m_pUnitInfo.SetSummonerSkillPoint(pChar.m_ConquestSP * 0.01f);
					if (pChar.m_ConquestHP <= 0)
					{
						pUnit.m_pUnitInfo.Dead();
					}
				}
			}
		}

		// A friend's leader joins Stage and ConquestRaid fights when the player picked one.
		m_bHaveFriend = false;
		if (pNet.m_FriendAccountUID > 0 && (m_NowStageType == EPlaySlotType.EPlaySlotType_Stage || m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid))
		{
			foreach (JCFriend pFriend in pNet.m_FriendManager.m_MyFriends.Values)
			{
				if (pFriend.m_FriendAccountUID == pNet.m_FriendAccountUID && pFriend.m_LeaderSlot.m_TID != 0)
				{
					m_FriendSlot = pFriend.m_LeaderSlot;
					m_bHaveFriend = true;
					break;
				}
			}
		}
	}

	/// <summary>
	/// A summon skill (abnormal type 51) landed: its creature joins the caster's side at (fX, fZ),
	/// built at the caster's level with the skill's attack, defence and HP rates, lives for the
	/// skill's holding time (ms) and falls with its summoner.
	/// </summary>
	public GameUnitInfo SummonUnit(GameUnitInfo pActor, SkillData pSkill, int iSkillLevel, float fX, float fZ)
	{
		if (pActor == null || pSkill == null || pSkill.pSummonChar == null || m_pBattleMgr == null || m_bGameEnd)
		{
			return null;
		}
		SummonCharacterData pSummon = pSkill.pSummonData;
		int iAttack = (pSummon != null) ? pSummon.GetATK(iSkillLevel) : 0;
		int iDefence = (pSummon != null) ? pSummon.GetDEF(iSkillLevel) : 0;
		int iHP = (pSummon != null) ? pSummon.GetHP(iSkillLevel) : 0;
		GameUnit pUnit = SpawnUnit(pActor.m_iTeamID, pSkill.pSummonChar, pActor.m_iLV, pActor.m_iGrade, pActor.m_iRare, null, null, null, 0, iAttack, iDefence, iHP, 1, 1f, 0);
		if (pUnit == null)
		{
			return null;
		}
		GameUnitInfo pInfo = pUnit.m_pUnitInfo;
		pInfo.m_fPosX = Mathf.Clamp(fX, m_pBattleMgr.fLowX, m_pBattleMgr.fHighX);
		pInfo.m_fPosZ = Mathf.Clamp(fZ, m_pBattleMgr.fLowZ, m_pBattleMgr.fHighZ);
		pUnit.SetPosition(pInfo.m_fPosX, 0f, pInfo.m_fPosZ);
		pInfo.SetParentUnit(pActor);
		pInfo.m_fSummerTime = pSkill.GetHoldingTime(iSkillLevel);
		m_pBattleMgr.ApplyGlobalSkills(pInfo);
		m_pBattleMgr.RefreshPassiveSkill();
		GameUI pGameUI = UIManager.Instance().GetUI("GameUI") as GameUI;
		if (pGameUI != null)
		{
			pUnit.SetHPView(pGameUI.CreateChViewUI(pUnit));
		}
		return pInfo;
	}

	/// <summary>
	/// Brings the borrowed friend into the fight (once), for ClientConfig.m_fFriendUnitRemainTime
	/// seconds.
	/// </summary>
	public void SpawnFriendUnit()
	{
		if (!m_bHaveFriend || m_bFriendSpawned || m_bGameEnd)
		{
			return;
		}
		m_bFriendSpawned = true;
		GameUnit pUnit = SpawnSlotCharacter(GameBattleManager.PLAYER_TEAM, m_FriendSlot, m_lstSlotUnits.Count);
		if (pUnit == null)
		{
			return;
		}
		pUnit.m_pUnitInfo.m_bFriendUnit = true;
		pUnit.m_pUnitInfo.m_isFriendUnit = true;
		pUnit.m_pUnitInfo.m_fFriendPlayRemainTime = DataManager.Instance().m_pClientCofing.m_fFriendUnitRemainTime;
		m_pBattleMgr.RefreshPassiveSkill();
		m_pBattleMgr.ApplyGlobalSkills(pUnit.m_pUnitInfo);
		GameUI pGameUI = UIManager.Instance().GetUI("GameUI") as GameUI;
		if (pGameUI != null)
		{
			pGameUI.AddFriendUI(pUnit);
			pUnit.SetHPView(pGameUI.CreateChViewUI(pUnit));
		}
	}

	/// <summary>
	/// The enemy side: the PvP rosters of the arena modes, guild war and enemy explores, or the
	/// mode's spawn rows split into waves by phase.
	/// </summary>
	protected void LoadEnemySpawns()
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		DataManager pData = DataManager.Instance();
		List<SPAWN_DATA> lstSpawn = null;
		DB_CHARACTER_DATA[] pRoster = null;
		byte[] pRosterHP = null;
		byte[] pRosterSP = null;

		if (m_NowStageType == EPlaySlotType.EPlaySlotType_Stage)
		{
			StageInfo pStage = null;
			if (m_eStagePlayType == eSelStageType.MineStage)
			{
				pStage = pData.GetMineStageInfo(pNet.GetSelStage());
			}
			else if (m_eStagePlayType == eSelStageType.EventStage)
			{
				pStage = pData.GetEventStageInfo(pNet.GetSelStage());
			}
			else
			{
				pStage = pData.GetStageInfo(pNet.GetSelStage());
			}
			if (pStage != null)
			{
				lstSpawn = pStage.m_SpawnList;
				m_iPhaseEndSkill = pStage.m_PhaseEndSkill;
				m_fPhaseSkillTime = pStage.m_PhaseTime * 0.001f;
			}
		}
		else if (m_NowStageType == EPlaySlotType.EPlaySlotType_Tutorial)
		{
			TutorialStageIfno pTutorial = pData.GetTutorialStageInfo(pNet.GetSelStage());
			if (pTutorial != null)
			{
				lstSpawn = pTutorial.m_SpawnList;
				m_iPhaseEndSkill = pTutorial.m_PhaseEndSkill;
				m_fPhaseSkillTime = pTutorial.m_PhaseTime * 0.001f;
			}
		}
		else if (pData.IsRaidType(m_NowStageType))
		{
			RaidInfo pRaid = pData.GetRaidInfo(pNet.GetSelStage());
			if (pRaid != null)
			{
				lstSpawn = pRaid.m_SpawnList;
				SetRaidPassives(pRaid.m_AdditionalPassive, pRaid.m_AdditionalPassiveTime);
			}
		}
		else if (pData.IsDungeonType(m_NowStageType) || pData.IsDailyDungeonType(m_NowStageType))
		{
			DungeonInfo pDungeon = pData.IsDungeonType(m_NowStageType) ? pData.GetDungeonInfo(pNet.GetSelStage()) : pData.GetDailyDungeonInfo(pNet.GetSelStage());
			if (pDungeon != null)
			{
				lstSpawn = pDungeon.m_SpawnList;
				m_iPhaseEndSkill = pDungeon.m_PhaseEndSkill;
				m_fPhaseSkillTime = pDungeon.m_PhaseTime * 0.001f;
			}
		}
		else if (m_NowStageType == EPlaySlotType.EPlaySlotType_Conquest)
		{
			ConquestInfo pConquest = pData.GetConquestInfo(pNet.m_ConquestData.m_ConquestTID);
			if (pConquest != null)
			{
				lstSpawn = pConquest.m_SpawnList;
				m_iPhaseEndSkill = pConquest.PhaseEndSkill;
				m_fPhaseSkillTime = pConquest.PhaseTime * 0.001f;
			}
		}
		else if (m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
		{
			ConquestRaidInfo pConquestRaid = pData.GetConquestRaidInfo(1);
			if (pConquestRaid != null)
			{
				lstSpawn = pConquestRaid.m_SpawnList;
				SetRaidPassives(pConquestRaid.m_AdditionalPassive, pConquestRaid.m_AdditionalPassiveTime);
			}
		}
		else if (m_NowStageType == EPlaySlotType.EPlaySlotType_Arena)
		{
			pRoster = pNet.m_pArenaInfo.m_BattleUser.m_DefenseSlot;
		}
		else if (m_NowStageType == EPlaySlotType.EPlaySlotType_WorldArena)
		{
			pRoster = pNet.m_pWorldArenaInfo.m_BattleUser.m_ArenaSlot;
		}
		else if (pData.IsGuildWarType(m_NowStageType))
		{
			bool bFirst = (pNet.GetSelStage() == 0);
			pRoster = bFirst ? pNet.m_GuildWarPlayerData.m_EnermySlot1 : pNet.m_GuildWarPlayerData.m_EnermySlot2;
			pRosterHP = bFirst ? pNet.m_GuildWarPlayerData.m_EnemyHP1 : pNet.m_GuildWarPlayerData.m_EnemyHP2;
			pRosterSP = bFirst ? pNet.m_GuildWarPlayerData.m_EnemySP1 : pNet.m_GuildWarPlayerData.m_EnemySP2;
		}
		else if (pData.IsExploreType(m_NowStageType))
		{
			if (pNet.m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchEnemy)
			{
				pRoster = pNet.m_pExploreSearchData.m_DefenseSlot;
			}
			else
			{
				ExploreEnemyInfo pPirate = pData.GetExploreEnemyInfo(pNet.m_pExploreSearchData.m_PirateIndex);
				if (pPirate != null)
				{
					lstSpawn = pPirate.m_SpawnList;
				}
			}
		}

		m_lstPhaseSpawns.Clear();
		if (pRoster != null)
		{
			// A roster fights as one wave; it is spawned at once, with its saved HP and points.
			m_lstPhaseSpawns.Add(new List<SPAWN_DATA>());
			int iSlot = 0;
			for (int i = 0; i < pRoster.Length; ++i)
			{
				if (pRoster[i].m_TID == 0)
				{
					continue;
				}
				GameUnit pUnit = SpawnSlotCharacter(GameBattleManager.ENEMY_TEAM, pRoster[i], iSlot++);
				if (pUnit == null)
				{
					continue;
				}
				if (pRosterHP != null && i < pRosterHP.Length)
				{
					pUnit.m_pUnitInfo.SetCompulsionHPByPercent(pRosterHP[i] * 0.01f);
					if (pRosterHP[i] == 0)
					{
						pUnit.m_pUnitInfo.Dead();
					}
				}
				if (pRosterSP != null && i < pRosterSP.Length)
				{
					pUnit.m_pUnitInfo.SetSummonerSkillPoint(pRosterSP[i] * 0.01f);
				}
			}
			m_iMaxPhase = 1;
			return;
		}
		if (lstSpawn == null)
		{
			m_iMaxPhase = 1;
			m_lstPhaseSpawns.Add(new List<SPAWN_DATA>());
			return;
		}
		// Rows group into waves by their phase id, in ascending order.
		SortedDictionary<int, List<SPAWN_DATA>> dicPhase = new SortedDictionary<int, List<SPAWN_DATA>>();
		for (int i = 0; i < lstSpawn.Count; ++i)
		{
			List<SPAWN_DATA> lst;
			if (!dicPhase.TryGetValue(lstSpawn[i].m_PahaseID, out lst))
			{
				lst = new List<SPAWN_DATA>();
				dicPhase.Add(lstSpawn[i].m_PahaseID, lst);
			}
			lst.Add(lstSpawn[i]);
		}
		foreach (List<SPAWN_DATA> lst in dicPhase.Values)
		{
			m_lstPhaseSpawns.Add(lst);
		}
		m_iMaxPhase = Mathf.Max(1, m_lstPhaseSpawns.Count);
	}

	protected void SetRaidPassives(int[] iSkills, int[] iTimes)
	{
		for (int i = 0; iSkills != null && i < iSkills.Length && i < iTimes.Length; ++i)
		{
			SkillData pSkill = DataManager.Instance().GetSkillData(iSkills[i]);
			if (pSkill != null && iTimes[i] > 0)
			{
				m_lstRaidPassives.Add(pSkill);
				m_lstRaidPassiveTimes.Add(iTimes[i] * 0.001f);
			}
		}
	}

	/// <summary>
	/// Fills the boss's rage gauge toward its next passive skill and, when the time comes, gives the
	/// skill to the enemy side and announces it.
	/// </summary>
	protected void UpdateRaidPassive()
	{
		if (m_iNextRaidPassive >= m_lstRaidPassives.Count)
		{
			m_pBattleMgr.m_fNextRaidPassiveSkillPercent = 0f;
			return;
		}
		float fBegin = (m_iNextRaidPassive > 0) ? m_lstRaidPassiveTimes[m_iNextRaidPassive - 1] : 0f;
		float fEnd = m_lstRaidPassiveTimes[m_iNextRaidPassive];
		m_pBattleMgr.m_fNextRaidPassiveSkillPercent = (fEnd > fBegin) ? Mathf.Clamp01((m_fPlayTime - fBegin) / (fEnd - fBegin)) : 1f;
		if (m_fPlayTime < fEnd)
		{
			return;
		}
		SkillData pSkill = m_lstRaidPassives[m_iNextRaidPassive];
		m_iNextRaidPassive++;
		List<GameUnitInfo> lstUnits = m_pBattleMgr.GetUnits();
		for (int i = 0; i < lstUnits.Count; ++i)
		{
			if (lstUnits[i].m_iTeamID != GameBattleManager.PLAYER_TEAM && lstUnits[i].m_iUnitState != 5)
			{
				lstUnits[i].AddBuff(lstUnits[i], pSkill, 1);
				lstUnits[i].AddLinkPassiveBuff(pSkill, 1, lstUnits[i]);
			}
		}
		GameUI pGameUI = UIManager.Instance().GetUI("GameUI") as GameUI;
		if (pGameUI != null)
		{
			pGameUI.PlayRaidPassiveEnable(pSkill);
		}
	}

	/// <summary>
	/// Global skills of the mode: the arena and conquest buffs from the client config.
	/// </summary>
	protected void AddModeGlobalSkills()
	{
		int[] iSkills = null;
		if (m_NowStageType == EPlaySlotType.EPlaySlotType_Arena || m_NowStageType == EPlaySlotType.EPlaySlotType_WorldArena)
		{
			iSkills = DataManager.Instance().m_pClientCofing.m_iArenaSkillID;
		}
		else if (m_NowStageType == EPlaySlotType.EPlaySlotType_Conquest || m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
		{
			iSkills = DataManager.Instance().m_pClientCofing.m_iConquestSkillID;
		}
		if (iSkills == null)
		{
			return;
		}
		GameUI pGameUI = UIManager.Instance().GetUI("GameUI") as GameUI;
		for (int i = 0; i < iSkills.Length; ++i)
		{
			SkillData pSkill = DataManager.Instance().GetSkillData(iSkills[i]);
			if (pSkill == null)
			{
				continue;
			}
			m_pBattleMgr.AddGlobalSkill(pSkill, 1);
			if (pGameUI != null)
			{
				pGameUI.SetStageBuffTex(pSkill);
			}
		}
	}

	/// <summary>
	/// Spawns wave iPhase and hands the start reply's drops to its enemies: reward slots go round
	/// the wave's enemies, the last wave taking what is left; gold is split evenly.
	/// </summary>
	protected void StartPhase(int iPhase)
	{
		m_iNowPhase = iPhase;
		List<GameUnit> lstNew = new List<GameUnit>();
		if (iPhase - 1 < m_lstPhaseSpawns.Count)
		{
			List<SPAWN_DATA> lst = m_lstPhaseSpawns[iPhase - 1];
			for (int i = 0; i < lst.Count; ++i)
			{
				GameUnit pUnit = SpawnSpawnData(GameBattleManager.ENEMY_TEAM, lst[i], i);
				if (pUnit != null)
				{
					lstNew.Add(pUnit);
				}
			}
		}
		if (lstNew.Count > 0)
		{
			DealRewards(lstNew, iPhase);
		}

		GameUI pGameUI = UIManager.Instance().GetUI("GameUI") as GameUI;
		if (pGameUI != null)
		{
			for (int i = 0; i < lstNew.Count; ++i)
			{
				lstNew[i].SetHPView(pGameUI.CreateChViewUI(lstNew[i]));
			}
			pGameUI.SetPhaseInfo(iPhase, m_iMaxPhase);
		}
		// The first wave gets its passives and global skills when the battle starts.
		if (iPhase > 1)
		{
			m_pBattleMgr.ChangeXorKeys();
			for (int i = 0; i < lstNew.Count; ++i)
			{
				m_pBattleMgr.ApplyGlobalSkills(lstNew[i].m_pUnitInfo);
			}
			m_pBattleMgr.RefreshPassiveSkill();
		}

		// The story stages may open a dialogue at the start of a wave, until the stage has a score.
		if (m_bStageFirstPlay && m_eStagePlayType == eSelStageType.NormalStage && pGameUI != null)
		{
			int iTheme, iStage;
			GetTalkStage(out iTheme, out iStage);
			if (TutorialManager.ExecuteTalk(iTheme, iStage, iPhase))
			{
				PauseGameBattle();
			}
		}
	}

	protected void GetTalkStage(out int iTheme, out int iStage)
	{
		int iIndex = JCNetworkManager.Instance.GetSelStage();
		StageInfo pStage = DataManager.Instance().GetStageInfo(iIndex);
		iTheme = (pStage != null) ? pStage.m_Theme : 0;
		iStage = ((iIndex - 1) % 10) + 1;
	}

	protected void DealRewards(List<GameUnit> lstEnemy, int iPhase)
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		int iEnemy = lstEnemy.Count;
		int iPhaseCount = Mathf.Max(1, m_iMaxPhase);
		int iRewardCount = pNet.m_iMaxRandomRewardCount;
		// Each wave takes its share of the reward slots, in order.
		int iBegin = iRewardCount * (iPhase - 1) / iPhaseCount;
		int iEnd = iRewardCount * iPhase / iPhaseCount;
		int iNext = 0;
		for (int i = iBegin; i < iEnd; ++i)
		{
			GameUnitInfo pInfo = lstEnemy[iNext % iEnemy].m_pUnitInfo;
			for (int j = 0; j < pInfo.m_iRewardIndex.Length; ++j)
			{
				if (pInfo.m_iRewardIndex[j] < 0)
				{
					pInfo.m_iRewardIndex[j] = i;
					break;
				}
			}
			iNext++;
		}
		int iGold = pNet.m_iRewardGold / iPhaseCount;
		if (iPhase == iPhaseCount)
		{
			iGold = pNet.m_iRewardGold - iGold * (iPhaseCount - 1);
		}
		for (int i = 0; i < iEnemy; ++i)
		{
			lstEnemy[i].m_pUnitInfo.m_nRewardGold = iGold / iEnemy + ((i == 0) ? iGold % iEnemy : 0);
		}
	}

	/// <summary>
	/// Opens the HUD for this mode and gives it the party cards, the friend card and the HP bars.
	/// </summary>
	protected void SetGameUIInfo()
	{
		GameUI pGameUI = UIManager.Instance().GetUI("GameUI") as GameUI;
		if (pGameUI == null)
		{
			return;
		}
		pGameUI.m_pMainCamera = m_pMainCamera;
		pGameUI.m_pEffectCamera = m_pEffectCamera;
		pGameUI.m_pBattleMgr = m_pBattleMgr;
		pGameUI.m_pGScene = this;
		pGameUI.SetActive(true);
		pGameUI.SettingUIInfo(m_NowStageType);
		for (int i = 0; i < m_lstSlotUnits.Count; ++i)
		{
			pGameUI.AddSkillUI(m_lstSlotUnits[i]);
		}
		if (m_bHaveFriend)
		{
			pGameUI.AddFriendUI(m_FriendSlot);
		}
		for (int i = 0; i < m_lstGameUnits.Count; ++i)
		{
			m_lstGameUnits[i].SetHPView(pGameUI.CreateChViewUI(m_lstGameUnits[i]));
		}
		if (DataManager.Instance().IsDungeonType(m_NowStageType) || DataManager.Instance().IsDailyDungeonType(m_NowStageType))
		{
			pGameUI.SetDungeonImmuneString();
		}
	}

	// ------------------------------------------------------------------ frame

	public override void Update()
	{
		if (!m_bSceneStart || m_pBattleMgr == null)
		{
			return;
		}
		if (m_pTreasureBoxMgr != null)
		{
			m_pTreasureBoxMgr.Update();
		}
		for (int i = 0; i < m_lstGameUnits.Count; ++i)
		{
			m_lstGameUnits[i].Update();
		}

		if (m_bGameEnd)
		{
			UpdateGameEnd();
			return;
		}
		if (m_bPause || m_bPauseBattle)
		{
			return;
		}

		m_fPlayTime += Time.deltaTime;
		UpdateRaidPassive();
		UpdatePhase();
		m_pBattleMgr.Update(true);
		CheckGameEnd();
	}

	/// <summary>
	/// Wave changes: when a wave is cleared the party may first use its phase skills, then walks on
	/// while the next wave comes in.
	/// </summary>
	protected void UpdatePhase()
	{
		if (m_pBattleMgr.m_bPhaseSkillUpdate)
		{
			m_fPhaseWaitTime -= Time.deltaTime;
			bool bEnd = true;
			List<GameUnitInfo> lstUnits = m_pBattleMgr.GetUnits();
			for (int i = 0; i < lstUnits.Count; ++i)
			{
				if (lstUnits[i].m_iTeamID == GameBattleManager.PLAYER_TEAM && lstUnits[i].m_iUnitState != 5 && !lstUnits[i].IsEndPhaseSkill())
				{
					bEnd = false;
				}
			}
			if (bEnd || m_fPhaseWaitTime <= 0f)
			{
				m_pBattleMgr.m_bPhaseSkillUpdate = false;
				BeginNextPhaseMove();
			}
			return;
		}
		if (m_pBattleMgr.m_bNextPhaseUpdate)
		{
			m_fPhaseWaitTime -= Time.deltaTime;
			if (m_fPhaseWaitTime <= 0f)
			{
				m_pBattleMgr.m_bNextPhaseUpdate = false;
				StartPhase(m_iNowPhase + 1);
				GameUI pGameUI = UIManager.Instance().GetUI("GameUI") as GameUI;
				if (pGameUI != null)
				{
					pGameUI.EndNextPhase();
				}
			}
			return;
		}
		if (m_iNowPhase < m_iMaxPhase && !m_pBattleMgr.IsTeamAlive(GameBattleManager.ENEMY_TEAM) && m_pBattleMgr.m_iUseSummonerID == 0)
		{
			bool bPhaseSkill = false;
			SkillData pPhaseEndSkill = DataManager.Instance().GetSkillData(m_iPhaseEndSkill);
			List<GameUnitInfo> lstUnits = m_pBattleMgr.GetUnits();
			for (int i = 0; i < lstUnits.Count; ++i)
			{
				if (lstUnits[i].m_iTeamID == GameBattleManager.PLAYER_TEAM && lstUnits[i].m_iUnitState != 5)
				{
					ApplyPhaseEndSkill(lstUnits[i], pPhaseEndSkill);
					lstUnits[i].SetPossiblePhaseSkill();
					if (lstUnits[i].m_bHavePhaseSkill)
					{
						bPhaseSkill = true;
					}
				}
			}
			if (bPhaseSkill && m_fPhaseSkillTime > 0f)
			{
				m_pBattleMgr.m_bPhaseSkillUpdate = true;
				m_fPhaseWaitTime = m_fPhaseSkillTime;
			}
			else
			{
				BeginNextPhaseMove();
			}
		}
	}

	/// <summary>
	/// The stage's phase-end skill: a phase skill (type 7) joins the hero's skills for the phase
	/// skill time; any other skill (a heal or a buff) takes effect on the hero at once.
	/// </summary>
	protected void ApplyPhaseEndSkill(GameUnitInfo pUnit, SkillData pSkill)
	{
		if (pSkill == null)
		{
			return;
		}
		if (pSkill.bySkillType == (int)eSKILL.eSKILL_Phase)
		{
			if (!pUnit.m_pUseSkill.Contains(pSkill))
			{
				m_pBattleMgr.AddUnitSkill(pUnit, pSkill, 1);
			}
			return;
		}
		// Only its heal and effects land on the party; a damage value is not turned on them.
		int iValue = Mathf.Max(0, m_pBattleMgr.ProcSkillDmgValue(pUnit, pUnit, pSkill, 1, 0));
		iValue = pUnit.PlayDmg(iValue, pUnit, pSkill, 1, 0, true);
		if (iValue != 0 && pUnit.m_pControlGameUnit != null)
		{
			pUnit.m_pControlGameUnit.PlayDmg(iValue, pSkill, 0, false);
		}
	}

	protected void BeginNextPhaseMove()
	{
		m_pBattleMgr.m_bNextPhaseUpdate = true;
		m_fPhaseWaitTime = PHASE_MOVE_TIME;
		GameUI pGameUI = UIManager.Instance().GetUI("GameUI") as GameUI;
		if (pGameUI != null)
		{
			pGameUI.SetNextPhase(m_iNowPhase + 1);
		}
		List<GameUnitInfo> lstUnits = m_pBattleMgr.GetUnits();
		for (int i = 0; i < lstUnits.Count; ++i)
		{
			if (lstUnits[i].m_iTeamID == GameBattleManager.PLAYER_TEAM && lstUnits[i].m_iUnitState != 5)
			{
				lstUnits[i].ResetOrder();
				lstUnits[i].ResetAggravation();
				lstUnits[i].PlayStop();
			}
		}
	}

	/// <summary>
	/// The fight is won when the last wave is out of fighters, lost when the party is, and lost when
	/// the time limit runs out first.
	/// </summary>
	protected void CheckGameEnd()
	{
		if (m_pBattleMgr.m_bNextPhaseUpdate || m_pBattleMgr.m_bPhaseSkillUpdate || m_pBattleMgr.m_iUseSummonerID != 0)
		{
			return;
		}
		bool bPlayerAlive = m_pBattleMgr.IsTeamAlive(GameBattleManager.PLAYER_TEAM);
		bool bEnemyAlive = m_pBattleMgr.IsTeamAlive(GameBattleManager.ENEMY_TEAM);
		if (!bEnemyAlive && m_iNowPhase >= m_iMaxPhase)
		{
			EndGame(true);
		}
		else if (!bPlayerAlive)
		{
			EndGame(false);
		}
		else if (m_pBattleMgr.IsTimeOver())
		{
			EndGame(false);
		}
	}

	/// <summary>
	/// Stops the fight with its result; a win with base stats changed during the fight counts as a
	/// loss. The end request goes out END_WAIT_TIME later.
	/// </summary>
	public void EndGame(bool bWin)
	{
		if (m_bGameEnd)
		{
			return;
		}
		if (bWin && !m_pBattleMgr.IsSameStatAll())
		{
			bWin = false;
		}
		m_bGameEnd = true;
		m_bGameWin = bWin;
		m_pBattleMgr.m_bEndGame = true;
		m_bPlayStageReady = false;
		m_fEndWaitTime = END_WAIT_TIME;
		m_bIsSummonerSkillUse = false;
		m_pSummonerSkillUnit = null;
		JCNetworkManager.Instance.m_iEndGameScore = bWin ? GetStarScore() : 0;
		LogManager.m_pPlayEndData.SetPlayTime(m_fPlayTime);
	}

	/// <summary>
	/// Stars of a won fight: 3, less one for each of the party who fell, at least 1.
	/// </summary>
	public int GetStarScore()
	{
		int iDead = 0;
		for (int i = 0; i < m_lstSlotUnits.Count; ++i)
		{
			if (m_lstSlotUnits[i].m_pUnitInfo != null && m_lstSlotUnits[i].m_pUnitInfo.m_iUnitState == 5)
			{
				iDead++;
			}
		}
		return Mathf.Clamp(3 - iDead, 1, 3);
	}

	protected void UpdateGameEnd()
	{
		if (m_bEndRequestSent)
		{
			return;
		}
		m_fEndWaitTime -= Time.unscaledDeltaTime;
		if (m_fEndWaitTime > 0f)
		{
			return;
		}
		m_bEndRequestSent = true;
		SendEndRequest();
	}

	/// <summary>
	/// The mode's end request; its reply opens the result. The tutorial has no request.
	/// </summary>
	protected void SendEndRequest()
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		DataManager pData = DataManager.Instance();
		short byWin = (short)(m_bGameWin ? 1 : 0);
		if (m_NowStageType == EPlaySlotType.EPlaySlotType_Stage)
		{
			if (m_eStagePlayType == eSelStageType.MineStage)
			{
				pNet.SendMineEndReq(OnEndGame);
			}
			else if (m_eStagePlayType == eSelStageType.EventStage)
			{
				pNet.SendEventDungeonEndReq(OnEndGame);
			}
			else
			{
				pNet.SendStageEndReq(OnEndGame);
			}
		}
		else if (pData.IsRaidType(m_NowStageType))
		{
			pNet.SendRaidEndReq(OnEndGame);
		}
		else if (m_NowStageType == EPlaySlotType.EPlaySlotType_Arena)
		{
			pNet.SendArenaEndBattleReq(OnEndGame, byWin, (long)m_fPlayTime);
		}
		else if (m_NowStageType == EPlaySlotType.EPlaySlotType_WorldArena)
		{
			pNet.SendWorldArenaBattleEndReq(OnEndGame);
		}
		else if (m_NowStageType == EPlaySlotType.EPlaySlotType_Conquest)
		{
			pNet.SendConquestEndReq(OnEndGame);
		}
		else if (m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
		{
			pNet.SendConquestRaidEndReq(OnEndGame);
		}
		else if (pData.IsDungeonType(m_NowStageType))
		{
			pNet.SendDungeonEndReq(OnEndGame);
		}
		else if (pData.IsDailyDungeonType(m_NowStageType))
		{
			pNet.SendDailyDungeonEndReq(OnEndGame);
		}
		else if (pData.IsExploreType(m_NowStageType))
		{
			pNet.SendExploreEndBattleReq(OnEndGame, byWin, GetPartyPower());
		}
		else if (pData.IsGuildWarType(m_NowStageType))
		{
			pNet.SendSetGuildWarEndBattleReq(OnEndGame);
		}
		else
		{
			OnEndGame(0);
		}
	}

	/// <summary>
	/// Sum of the party's power stats, the fighting strength an explore result reports.
	/// </summary>
	protected int GetPartyPower()
	{
		int iPower = 0;
		for (int i = 0; i < m_lstSlotUnits.Count; ++i)
		{
			GameUnitInfo pInfo = m_lstSlotUnits[i].m_pUnitInfo;
			if (pInfo != null)
			{
				iPower += pInfo.GetOriginStatus(2) + pInfo.GetOriginStatus(4);
			}
		}
		return iPower;
	}

	/// <summary>
	/// The end reply came: the EXP the fight gave is known, the play log closes, and the result
	/// opens (after a story stage's last dialogue, when it has one).
	/// </summary>
	public void OnEndGame(short sError)
	{
		m_iResultExp = JCNetworkManager.Instance.GetEXP() - m_iBeforeUserEXP;
		if (m_iResultExp < 0)
		{
			m_iResultExp = 0;
		}
		LogManager.m_pPlayEndData.End(JCNetworkManager.Instance.m_iEndGameScore, m_bGameWin ? EBattleResultType.EBattleResultType_Win : EBattleResultType.EBattleResultType_Lose);

		if (m_bGameWin && m_bStageFirstPlay && m_eStagePlayType == eSelStageType.NormalStage)
		{
			int iTheme, iStage;
			GetTalkStage(out iTheme, out iStage);
			if (TutorialManager.ExecuteTalk(iTheme, iStage, m_iMaxPhase + 1))
			{
				m_bStageLastTalkMode = true;
				return;
			}
		}
		OpenResultPage();
	}

	/// <summary>
	/// Hides the HUD and opens the mode's result screen with the result and score.
	/// </summary>
	public void OpenResultPage()
	{
		if (m_bResultOpen)
		{
			return;
		}
		m_bResultOpen = true;
		m_bStageLastTalkMode = false;
		GameUI pGameUI = UIManager.Instance().GetUI("GameUI") as GameUI;
		if (pGameUI != null)
		{
			pGameUI.CloseGameUI();
		}
		UIManager.Instance().AddUI(GetResultUIName(), OnResultUI);
	}

	public void OnResultUI(UIBase pUI, int iSel)
	{
		ResultUI pResultUI = pUI as ResultUI;
		if (pResultUI != null)
		{
			pResultUI.SetWinResult(m_bGameWin ? EBattleResultType.EBattleResultType_Win : EBattleResultType.EBattleResultType_Lose, JCNetworkManager.Instance.m_iEndGameScore);
		}
	}

	protected string GetResultUIName()
	{
		DataManager pData = DataManager.Instance();
		if (m_NowStageType == EPlaySlotType.EPlaySlotType_Stage && m_eStagePlayType == eSelStageType.MineStage)
		{
			return "MineResultUI";
		}
		if (pData.IsDungeonType(m_NowStageType) || pData.IsDailyDungeonType(m_NowStageType))
		{
			return "DungeonResultUI";
		}
		if (pData.IsRaidType(m_NowStageType))
		{
			return "RaidResultUI";
		}
		if (m_NowStageType == EPlaySlotType.EPlaySlotType_Conquest || m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
		{
			return "ConquestResultUI";
		}
		if (m_NowStageType == EPlaySlotType.EPlaySlotType_Arena)
		{
			return "ArenaResultUI";
		}
		if (m_NowStageType == EPlaySlotType.EPlaySlotType_WorldArena)
		{
			return "CombineArenaResultUI";
		}
		if (pData.IsGuildWarType(m_NowStageType))
		{
			return "GuildWarResultUI";
		}
		if (pData.IsExploreType(m_NowStageType))
		{
			return "ExploreResultUI";
		}
		return "GameResultUI";
	}

	/// <summary>
	/// The server ended the raid while it was being fought.
	/// </summary>
	public void EndRaidGameUnusal()
	{
		EndGame(false);
	}

	// ------------------------------------------------------------------ player input

	public EPlaySlotType GetNowStageType()
	{
		return m_NowStageType;
	}

	/// <summary>
	/// Whether the hero with net id iUnitNetID may use its summoner skill now.
	/// </summary>
	public ESKILLUSEWARNING IsUseSkill(int iUnitNetID)
	{
		if (!m_bPlayStageReady || m_bGameEnd || m_pBattleMgr == null)
		{
			return ESKILLUSEWARNING.E_NOTUSE;
		}
		if (m_pBattleMgr.m_bNextPhaseUpdate || !m_pBattleMgr.IsGameStart())
		{
			return ESKILLUSEWARNING.E_PHASEMOVE;
		}
		if (m_pBattleMgr.m_bPhaseSkillUpdate)
		{
			return ESKILLUSEWARNING.E_PHASESKILL;
		}
		GameUnitInfo pUnit = m_pBattleMgr.GetUnit(iUnitNetID);
		if (pUnit == null || pUnit.m_iUnitState == 5)
		{
			return ESKILLUSEWARNING.E_NOTUSE;
		}
		ESKILLUSEWARNING eWarning = pUnit.IsSummonerSkillUse();
		if (eWarning == ESKILLUSEWARNING.E_USE && pUnit.m_pTeam.m_fGlobalCoolTime > 0f)
		{
			return ESKILLUSEWARNING.E_GLOBAL;
		}
		return eWarning;
	}

	/// <summary>
	/// Builds the reservation of the hero's summoner skill, aimed at (fTargetX, fTargetZ) when
	/// bPosition, otherwise at the target the unit picks.
	/// </summary>
	public ESKILLUSEWARNING GetReserveSkill(int iUnitNetID, float fTargetX, float fTargetZ, bool bPosition, out ReserveInfo pInfo)
	{
		pInfo = null;
		ESKILLUSEWARNING eWarning = IsUseSkill(iUnitNetID);
		if (eWarning != ESKILLUSEWARNING.E_USE)
		{
			return eWarning;
		}
		GameUnitInfo pUnit = m_pBattleMgr.GetUnit(iUnitNetID);
		for (int i = 0; i < pUnit.m_pUseSkill.Count; ++i)
		{
			if (pUnit.m_pUseSkill[i] != null && pUnit.m_pUseSkill[i].bySkillType == 3)
			{
				pInfo = new ReserveInfo();
				pInfo.bActive = true;
				pInfo.m_iSkillID = i;
				pInfo.m_iTarget = 0;
				pInfo.m_fTargetPosX = fTargetX;
				pInfo.m_fTargetPosZ = fTargetZ;
				pInfo.m_bPosition = bPosition;
				return ESKILLUSEWARNING.E_USE;
			}
		}
		return ESKILLUSEWARNING.E_NOTUSE;
	}

	public GameUnitInfo GetSummonerSkillUnit()
	{
		return m_pSummonerSkillUnit;
	}

	public float GetGlobalCoolTime()
	{
		if (m_pBattleMgr == null)
		{
			return 0f;
		}
		GameTeamInfo pTeam = m_pBattleMgr.GetTeam(GameBattleManager.PLAYER_TEAM);
		return (pTeam != null) ? pTeam.m_fGlobalCoolTime : 0f;
	}

	public void PlaySummonerSkill(int iUnitUID, SkillData pSkill, int iSkillLevel, int iTargetID, float fX, float fZ)
	{
		m_bIsSummonerSkillUse = true;
		m_pSummonerSkillUnit = (m_pBattleMgr != null) ? m_pBattleMgr.GetUnit(iUnitUID) : null;
		if (pSkill != null && m_pSummonerSkillUnit != null && m_pSummonerSkillUnit.m_pTeam.IsFriend(GameBattleManager.PLAYER_TEAM))
		{
			LogManager.m_pPlayEndData.AddSkill(pSkill.iID);
		}
	}

	public void EndSummonerSkill()
	{
		m_bIsSummonerSkillUse = false;
		m_pSummonerSkillUnit = null;
	}

	public void SetAutoSkill(bool bAuto)
	{
		m_bAutoSkill = bAuto;
		if (m_pBattleMgr != null)
		{
			for (int i = 0; i < m_pBattleMgr.m_pTeams.Count; ++i)
			{
				GameTeamInfo pTeam = m_pBattleMgr.m_pTeams[i];
				pTeam.m_bAutoSkillUse = pTeam.IsFriend(GameBattleManager.PLAYER_TEAM) ? bAuto : true;
			}
		}
	}

	public bool GetAutoSkill()
	{
		return m_bAutoSkill;
	}

	public void Set2XGameSpeed(bool b2X)
	{
		if (!IsActive2XGameSpeed())
		{
			b2X = false;
		}
		m_b2XGameSpeed = b2X;
		m_GameSpeed = b2X ? m_GameSpeedDefualt * 2f : m_GameSpeedDefualt;
		if (m_bSceneStart && !m_bPause && !m_bGameEnd)
		{
			Time.timeScale = m_GameSpeed;
		}
	}

	public bool Get2XGameSpeed()
	{
		return m_b2XGameSpeed;
	}

	/// <summary>
	/// Double speed is offered everywhere but the tutorial.
	/// </summary>
	public bool IsActive2XGameSpeed()
	{
		return JCNetworkManager.Instance.m_PlayStageType != EPlaySlotType.EPlaySlotType_Tutorial;
	}

	/// <summary>
	/// Back to the chosen speed once the reserved summoner skills have played.
	/// </summary>
	public void InitXGameSpeed()
	{
		if (!m_bPause && !m_bGameEnd)
		{
			Time.timeScale = m_GameSpeed;
		}
	}

	public void PauseGame()
	{
		m_bPause = true;
		Time.timeScale = 0f;
	}

	public void UnPauseGame()
	{
		m_bPause = false;
		Time.timeScale = m_bGameEnd ? 1f : m_GameSpeed;
	}

	public bool IsPauseGame()
	{
		return m_bPause;
	}

	public void PauseGameBattle()
	{
		m_bPauseBattle = true;
	}

	public void UnPauseGameBattle()
	{
		m_bPauseBattle = false;
	}

	public bool IsGameEnd()
	{
		return m_bGameEnd;
	}

	public bool IsGameWin()
	{
		return m_bGameWin;
	}

	// ------------------------------------------------------------------ result

	public int GetResultExp()
	{
		return m_iResultExp;
	}

	public float GetPlayTime()
	{
		return m_fPlayTime;
	}

	public float GetBeforeUserExpPercent()
	{
		return m_fBeforeUserExpPercent;
	}

	public int GetBeforeUserLV()
	{
		return m_iBeforeUserLV;
	}

	public int[] GetBeforeCharEXP()
	{
		return m_iBeforeCharEXP;
	}

	public int[] GetBeforeCharLevel()
	{
		return m_iBeforeCharLevel;
	}

	public List<GameUnit> GetGameUnits()
	{
		return m_lstGameUnits;
	}
}
