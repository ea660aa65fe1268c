using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle rules: damage of a skill from the stats, misses, death, the summoner's hold at 1 HP,
/// and a fight run frame by frame until one side is out of fighters.
/// </summary>
[Collection("Battle")]
public class BattleTests
{
	/// <summary>
	/// The managers the rules reach for (UI lookups, data rows, config) on a fresh engine.
	/// </summary>
	static void Setup()
	{
		string strDir = AppContext.BaseDirectory;
		while (strDir != null && !Directory.Exists(Path.Combine(strDir, "Assets")))
		{
			strDir = Path.GetDirectoryName(strDir);
		}
		string strAssets = (strDir != null) ? Path.Combine(strDir, "Assets") : AppContext.BaseDirectory;
		EngineLoop.Reset();
		EngineLoop.Init(strAssets, Path.Combine(Path.GetTempPath(), "battle-tests"));
		GameObject pObj = new GameObject("BattleTestManagers");
		pObj.AddComponent<UIManager>();
		pObj.AddComponent<DataManager>();
		EngineLoop.RunFrame(0.02f);
	}

	static CharacterData MakeCharacter(int iID, params int[] iSkills)
	{
		CharacterData pData = new CharacterData();
		pData.iID = iID;
		pData.iTear = 1;
		pData.iStartRare = 1;
		pData.iMoveTime = 500;
		pData.iBodySize = 100;
		pData.pResoureceFileName = "test" + iID;
		for (int i = 0; i < iSkills.Length && i < pData.aiSkillTID.Length; ++i)
		{
			pData.aiSkillTID[i] = iSkills[i];
		}
		return pData;
	}

	static SkillData MakeSkill(int iID, int iSkillType, int iAbnormalType, int iRate)
	{
		SkillData pSkill = new SkillData();
		pSkill.iID = iID;
		pSkill.iFamilyID = iID;
		pSkill.bySkillType = iSkillType;
		pSkill.byAbnormalType = iAbnormalType;
		pSkill.byIdentityType = 2;
		pSkill.byUseType = 0;
		pSkill.bySeachType = 1;
		pSkill.iUseDistance = 150;
		pSkill.iAnimationTime = 600;
		pSkill.iDelayTime = 200;
		pSkill.iMaxTarget = 1;
		pSkill.SetActionBaseParam(iRate);
		pSkill.pHitEffectName = string.Empty;
		DataManager.Instance().m_SkillDic[iID] = pSkill;
		return pSkill;
	}

	/// <summary>
	/// A unit with fixed stats (HP, physical power, physical defence; hit 10000, no dodge or
	/// critical, so every blow lands as a normal hit) and its view.
	/// </summary>
	static GameUnitInfo MakeUnit(GameBattleManager pMgr, int iTeam, CharacterData pData, int iHP, int iPower, int iDefence, float fX)
	{
		GameUnitInfo pUnit = pMgr.CreateUnit(iTeam, pData, 1, 1, 1, null, null, 0, 0, 0);
		int[] iStats = { iHP, iPower, iDefence, iPower, iDefence, 0, 0, 10000, 0 };
		for (int i = 0; i < 9; ++i)
		{
			pUnit.SetOriginStatus(i + 1, iStats[i]);
		}
		pUnit.SetMaxHP(iHP);
		pUnit.SetStartHP();
		GameUnit pView = new GameUnit();
		pView.Create();
		pView.SetUnitInfo(pUnit, iTeam != GameBattleManager.PLAYER_TEAM);
		pMgr.AddUnit(pUnit, fX, 0f);
		return pUnit;
	}

	static SkillDmgInfo Aim(SkillData pSkill, GameUnitInfo pTarget)
	{
		SkillDmgInfo pInfo = new SkillDmgInfo();
		pInfo.pSkill = pSkill;
		pInfo.iSkillLevel = 1;
		pInfo.SkillTarget = pTarget.m_iUID;
		pInfo.SkillTargetX = pTarget.m_fPosX;
		pInfo.SkillTargetZ = pTarget.m_fPosZ;
		return pInfo;
	}

	static GameBattleManager NewBattle()
	{
		Setup();
		GameBattleManager pMgr = new GameBattleManager();
		pMgr.Create(EPlaySlotType.EPlaySlotType_Stage);
		return pMgr;
	}

	[Fact]
	public void SkillDamageIsPowerTimesRateScaledByDefence()
	{
		GameBattleManager pMgr = NewBattle();
		SkillData pSkill = MakeSkill(900101, 2, 1, 15000);
		GameUnitInfo pHero = MakeUnit(pMgr, 1, MakeCharacter(9001), 1000, 200, 50, -1f);
		GameUnitInfo pEnemy = MakeUnit(pMgr, 2, MakeCharacter(9002), 1000, 100, 100, 1f);
		pMgr.StartGame();

		SkillDmgInfo pInfo = Aim(pSkill, pEnemy);
		pMgr.CalcSkillDmg(pHero.m_iUID, pInfo, false);

		// 200 power x 1.5 rate x 200 / (200 + 100 defence) = 200.
		Assert.Equal(1, pInfo.iTargetCount);
		Assert.Equal(pEnemy.m_iUID, pInfo.iTargetIDs[0]);
		Assert.Equal(-200, pInfo.iTargetDmgs[0]);
		Assert.Equal((byte)0, pInfo.byTargetDmgTypes[0]);

		pHero.m_pControlGameUnit.ProcSkill(pInfo, string.Empty, string.Empty, 0, 0);
		Assert.Equal(800L, pEnemy.GetHP());
		Assert.Equal(-200, pMgr.GetTeam(2).m_iTotalDmg);

		// Split over two hits, each carries half.
		SkillDmgInfo pTwice = Aim(pSkill, pEnemy);
		pMgr.CalcSkillDmg(pHero.m_iUID, pTwice, false);
		pHero.m_pControlGameUnit.ProcSkill(pTwice, string.Empty, string.Empty, 1, 2);
		Assert.Equal(700L, pEnemy.GetHP());
	}

	[Fact]
	public void DodgedBlowMissesAndHealStopsAtMaxHP()
	{
		GameBattleManager pMgr = NewBattle();
		SkillData pSkill = MakeSkill(900201, 2, 1, 10000);
		GameUnitInfo pHero = MakeUnit(pMgr, 1, MakeCharacter(9003), 1000, 200, 50, -1f);
		GameUnitInfo pEnemy = MakeUnit(pMgr, 2, MakeCharacter(9004), 1000, 100, 100, 1f);
		pHero.SetOriginStatus(8, 0);
		pEnemy.SetOriginStatus(9, 10000);
		pMgr.StartGame();

		SkillDmgInfo pInfo = Aim(pSkill, pEnemy);
		pMgr.CalcSkillDmg(pHero.m_iUID, pInfo, false);
		Assert.Equal((byte)1, pInfo.byTargetDmgTypes[0]);
		Assert.Equal(0, pInfo.iTargetDmgs[0]);
		pHero.m_pControlGameUnit.ProcSkill(pInfo, string.Empty, string.Empty, 0, 0);
		Assert.Equal(1000L, pEnemy.GetHP());

		SkillData pHeal = MakeSkill(900202, 2, 6, 10000);
		pHeal.byIdentityType = 1;
		pHero.AddHP(-100);
		SkillDmgInfo pHealInfo = Aim(pHeal, pHero);
		pMgr.CalcSkillDmg(pHero.m_iUID, pHealInfo, false);
		Assert.Equal(200, pHealInfo.iTargetDmgs[0]);
		pHero.m_pControlGameUnit.ProcSkill(pHealInfo, string.Empty, string.Empty, 0, 0);
		Assert.Equal(1000L, pHero.GetHP());
	}

	[Fact]
	public void FighterDiesWhenHPRunsOutUnlessCastingSummonerSkill()
	{
		GameBattleManager pMgr = NewBattle();
		SkillData pSkill = MakeSkill(900301, 2, 1, 10000);
		GameUnitInfo pHero = MakeUnit(pMgr, 1, MakeCharacter(9005), 1000, 300, 50, -1f);
		GameUnitInfo pEnemy = MakeUnit(pMgr, 2, MakeCharacter(9006), 150, 100, 0, 1f);
		GameUnitInfo pCaster = MakeUnit(pMgr, 2, MakeCharacter(9007), 150, 100, 0, 2f);
		pMgr.StartGame();

		// The unit running the summoner skill is held at 1 HP.
		pMgr.m_iUseSummonerID = pCaster.m_iUID;
		SkillDmgInfo pHold = Aim(pSkill, pCaster);
		pMgr.CalcSkillDmg(pHero.m_iUID, pHold, false);
		pHero.m_pControlGameUnit.ProcSkill(pHold, string.Empty, string.Empty, 0, 0);
		Assert.Equal(1L, pCaster.GetHP());
		Assert.NotEqual(5, pCaster.m_iUnitState);
		pMgr.m_iUseSummonerID = 0;

		SkillDmgInfo pInfo = Aim(pSkill, pEnemy);
		pMgr.CalcSkillDmg(pHero.m_iUID, pInfo, false);
		pHero.m_pControlGameUnit.ProcSkill(pInfo, string.Empty, string.Empty, 0, 0);
		Assert.Equal(0L, pEnemy.GetHP());
		Assert.Equal(5, pEnemy.m_iUnitState);
		Assert.True(pEnemy.m_pControlGameUnit.IsDead());
		Assert.True(pEnemy.m_bMakeReward);
		Assert.True(pMgr.IsTeamAlive(2));

		// A dead unit is no longer a target.
		SkillDmgInfo pAgain = Aim(pSkill, pEnemy);
		pMgr.CalcSkillDmg(pHero.m_iUID, pAgain, false);
		Assert.Equal(0, pAgain.iTargetCount);
		Assert.Same(pCaster, pMgr.GetNearUnit(pSkill, pHero, 0, false));

		SkillDmgInfo pLast = Aim(pSkill, pCaster);
		pMgr.CalcSkillDmg(pHero.m_iUID, pLast, false);
		pHero.m_pControlGameUnit.ProcSkill(pLast, string.Empty, string.Empty, 0, 0);
		Assert.False(pMgr.IsTeamAlive(2));
		Assert.True(pMgr.IsTeamAlive(1));
	}

	[Fact]
	public void FightRunFrameByFrameEndsWithOneSideOut()
	{
		GameBattleManager pMgr = NewBattle();
		MakeSkill(900401, 1, 1, 10000);
		MakeSkill(900402, 1, 1, 10000);
		GameUnitInfo pHero = MakeUnit(pMgr, 1, MakeCharacter(9008, 900401), 2000, 300, 100, -3f);
		GameUnitInfo pEnemy = MakeUnit(pMgr, 2, MakeCharacter(9009, 900402), 900, 100, 100, 3f);
		pMgr.StartGame();

		int iFrame = 0;
		while (pMgr.IsTeamAlive(1) && pMgr.IsTeamAlive(2) && iFrame < 2000)
		{
			EngineLoop.RunFrame(0.05f);
			pMgr.Update(true);
			pHero.m_pControlGameUnit.Update();
			pEnemy.m_pControlGameUnit.Update();
			iFrame++;
		}

		// 300 power against 100 defence hits for 225: the hero, walking in, wins in four blows.
		Assert.False(pMgr.IsTeamAlive(2));
		Assert.True(pMgr.IsTeamAlive(1));
		Assert.True(pHero.GetHP() < 2000L);
		Assert.True(Vector2.Distance(new Vector2(pHero.m_fPosX, pHero.m_fPosZ), new Vector2(pEnemy.m_fPosX, pEnemy.m_fPosZ)) < 3f);
	}
	[Fact]
	public void ReservedSummonerSkillFiresThenCoolsDown()
	{
		GameBattleManager pMgr = NewBattle();
		MakeSkill(900501, 1, 1, 10000);
		SkillData pSummon = MakeSkill(900502, 3, 1, 20000);
		pSummon.iCoolingTime = 10000;
		MakeSkill(900503, 1, 1, 10000);
		GameUnitInfo pHero = MakeUnit(pMgr, 1, MakeCharacter(9010, 900501, 900502), 2000, 300, 100, -1.5f);
		GameUnitInfo pEnemy = MakeUnit(pMgr, 2, MakeCharacter(9011, 900503), 5000, 100, 100, 1.5f);
		pMgr.StartGame();
		Assert.Equal(ESKILLUSEWARNING.E_USE, pHero.IsSummonerSkillUse());

		ReserveInfo pReserve = new ReserveInfo();
		pReserve.bActive = true;
		pReserve.m_iSkillID = 1;
		pMgr.UseSummonerSkill(pHero.m_iUID, pReserve);
		Assert.Equal(ESKILLUSEWARNING.E_RESERVED, pHero.IsSummonerSkillUse());

		for (int i = 0; i < 100; ++i)
		{
			EngineLoop.RunFrame(0.05f);
			pMgr.Update(true);
			pHero.m_pControlGameUnit.Update();
			pEnemy.m_pControlGameUnit.Update();
		}

		// Fired once (2.0 rate: 450 a hit against basic blows of 225), the lock is released and
		// the skill is on its cooldown.
		Assert.Equal(0, pMgr.m_iUseSummonerID);
		Assert.Equal(ESKILLUSEWARNING.E_RESOURCE, pHero.IsSummonerSkillUse());
		Assert.True(pEnemy.GetHP() <= 5000 - 450 - 225);
	}

	[Fact]
	public void HitTriggerSkillStrikesBack()
	{
		GameBattleManager pMgr = NewBattle();
		SkillData pSkill = MakeSkill(900801, 2, 1, 10000);
		SkillData pCounter = MakeSkill(900802, (int)eSKILL.eSKILL_Trigger, 1, 10000);
		pCounter.byTriggerType = (int)EAutoSkillTriggerType.eAST_Hit;
		GameUnitInfo pHero = MakeUnit(pMgr, 1, MakeCharacter(9018), 2000, 300, 100, -1f);
		GameUnitInfo pEnemy = MakeUnit(pMgr, 2, MakeCharacter(9019, 900802), 2000, 200, 100, 1f);
		pMgr.StartGame();

		SkillDmgInfo pInfo = Aim(pSkill, pEnemy);
		pMgr.CalcSkillDmg(pHero.m_iUID, pInfo, false);
		pHero.m_pControlGameUnit.ProcSkill(pInfo, string.Empty, string.Empty, 0, 0);

		// 300 x 300 / 400 = 225 in; 200 x 200 / 300 = 133 back.
		Assert.Equal(2000L - 225, pEnemy.GetHP());
		Assert.Equal(2000L - 133, pHero.GetHP());
	}

	/// <summary>
	/// A looping skill holds each loop for its animation (0.6 s; the last adds the 0.2 s delay), so
	/// three loops keep the unit in its skill for 2 s, and then it stops.
	/// </summary>
	[Fact]
	public void LoopingSkillHoldsEachLoopForItsAnimation()
	{
		GameBattleManager pMgr = NewBattle();
		SkillData pLoop = MakeSkill(900901, 2, 1, 10000);
		pLoop.iIsLoop = 1;
		pLoop.iLoopCount = 3;
		GameUnitInfo pHero = MakeUnit(pMgr, 1, MakeCharacter(9020, 900901), 2000, 300, 100, -1f);
		GameUnitInfo pEnemy = MakeUnit(pMgr, 2, MakeCharacter(9021), 2000, 100, 100, 1f);
		pMgr.StartGame();
		pHero.PlaySkill(0, pEnemy.m_iUID, pEnemy.m_fPosX, pEnemy.m_fPosZ);
		for (int i = 0; i < 50; ++i)
		{
			EngineLoop.RunFrame(0.05f);
			pHero.UpdateSkill();
			if (i == 29)
			{
				Assert.Equal(4, pHero.m_iUnitState);
			}
		}
		Assert.Equal(1, pHero.m_iUnitState);
	}

	/// <summary>
	/// The buff rebuild's cleanse: a full control immunity takes off every control debuff (a stun
	/// here, which no partial immunity covers), and a full damage immunity every damage debuff.
	/// </summary>
	[Fact]
	public void FullImmunityBuffsCleanseEveryDebuffOfTheirKind()
	{
		GameBattleManager pMgr = NewBattle();
		SkillData pStun = MakeSkill(900911, 2, 36, 0);
		SkillData pBleed = MakeSkill(900912, 2, 1, 0);
		SkillData pControlImmunity = MakeSkill(900913, 2, 24, 0);
		SkillData pDamageImmunity = MakeSkill(900914, 2, 23, 0);
		foreach (SkillData pSkill in new[] { pStun, pBleed, pControlImmunity, pDamageImmunity })
		{
			pSkill.SetHoldingTime(5000);
		}
		pControlImmunity.byisBuff = 1;
		pDamageImmunity.byisBuff = 1;
		GameUnitInfo pHero = MakeUnit(pMgr, 1, MakeCharacter(9022), 2000, 300, 100, -1f);
		pMgr.StartGame();
		pHero.AddBuff(null, pStun, 1);
		pHero.AddBuff(null, pBleed, 1);
		pHero.UpdateBuff();
		Assert.True(pHero.m_DebuffFlag[0]);

		pHero.AddBuff(null, pControlImmunity, 1);
		pHero.AddBuff(null, pDamageImmunity, 1);
		pHero.UpdateBuff();
		Assert.False(pHero.m_DebuffFlag[0]);
		Assert.DoesNotContain(pHero.m_Buffs, b => b.pBuffSkill == pStun || b.pBuffSkill == pBleed);
	}

	/// <summary>
	/// Stage 1-1 through GameScene, frame by frame, with the shipped tables and the party of a new
	/// account: both waves fall, and the win's stars become the score the end request carries.
	/// </summary>
	[Fact]
	public void ChapterOneStageThroughGameSceneEndsWithItsScore()
	{
		Setup();
		// The models and sounds of the fight (internal to the game's assembly: added by name).
		GameObject pManagers = new GameObject("BattleTestModels");
		pManagers.AddComponent(typeof(DataManager).Assembly.GetType("ModelManager", true));
		pManagers.AddComponent(typeof(DataManager).Assembly.GetType("SoundManager", true));
		EngineLoop.RunFrame(0.02f);
		string strDS = Application.streamingAssetsPath;
		for (int i = 0; i < (int)DataManager.DSFiles.DS_Max; i++)
		{
			DSDataFile pFile = new DSDataFile();
			pFile.loadFileName = DataManager.DSFileNames[i];
			pFile.SetData(File.ReadAllBytes(Path.Combine(strDS, DataManager.DSFileNames[i])));
			pFile.bLoad = true;
			DataManager.Instance().m_DSFiles[i] = pFile;
			DataManager.Instance().m_iNowReadDSFile = i;
			DataManager.Instance().ReadDS();
		}

		JCNetworkManager pNet = JCNetworkManager.Instance;
		JPPacketCharacterDataAck pParty = new JPPacketCharacterDataAck();
		int[] iHeroes = { 1029, 1021, 1008 };
		for (int i = 0; i < iHeroes.Length; i++)
		{
			pParty.m_Data[i].m_TID = iHeroes[i];
			pParty.m_Data[i].m_Level = 1;
			pParty.m_Data[i].m_Grade = 1;
			pParty.m_Data[i].m_Rare = 1;
			pParty.m_Data[i].m_PlaySlot = new byte[60];
			pParty.m_Data[i].m_PlaySlot[(int)EPlaySlotType.EPlaySlotType_Stage] = (byte)(i + 1);
			pParty.m_Data[i].m_SkillLevel = new byte[] { 1, 1, 1, 1, 1, 1, 1, 1 };
			pParty.m_Data[i].m_State = 1;
		}
		pParty.m_DataCount = (short)iHeroes.Length;
		// As the server sends it: the wire fills the parts left out (no equipment).
		byte[] pBytes = new byte[pParty.Size()];
		pParty.Write(pBytes, 0);
		JPPacketCharacterDataAck pRecv = new JPPacketCharacterDataAck();
		pRecv.Read(pBytes, 0);
		pNet.RecvCharacterDataAck(pRecv);
		pNet.m_PlayStageType = EPlaySlotType.EPlaySlotType_Stage;
		pNet.m_eStagePlayType = eSelStageType.NormalStage;
		pNet.m_FriendAccountUID = 0;
		pNet.SetSelStage(1);

		GameScene pScene = new GameScene();
		pScene.Create();
		pScene.SceneStart();
		int iFrame = 0;
		while (!pScene.IsGameEnd() && iFrame < 20000)
		{
			EngineLoop.RunFrame(0.1f);
			pScene.Update();
			iFrame++;
		}

		Assert.True(pScene.IsGameEnd());
		Assert.True(pScene.IsGameWin());
		Assert.InRange(pScene.GetStarScore(), 1, 3);
		Assert.Equal(pScene.GetStarScore(), pNet.m_iEndGameScore);
	}
}
