using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rules of one battle: its teams and units, the XOR keys their stats are stored under, the
/// field bounds, target searches, damage, passive and global skills, drops and the end check.
/// Team 1 is the player's side, team 2 the enemy. Stat ids: 1 HP, 2 physical power, 3 physical
/// defence, 4 magical power, 5 magical defence, 6 critical, 7 resilience, 8 hit, 9 dodge.
/// </summary>
public class GameBattleManager
{
	public static int PLAYER_TEAM = 1;
	public static int ENEMY_TEAM = 2;

	public int[] m_iXorKeys = new int[9];

	public float fLowX = -9f;
	public float fHighX = 9f;
	public float fLowZ = -2f;
	public float fHighZ = 3.5f;

	public int m_iUseSummonerID;
	public EPlaySlotType m_NowStageType = EPlaySlotType.EPlaySlotType_Stage;

	public bool m_bNextPhaseUpdate;
	public bool m_bPhaseSkillUpdate;
	public bool m_bEndGame;

	/// <summary>
	/// Seconds left before the time limit ends the battle; 0 or less with m_bTimeLimit off means
	/// no limit.
	/// </summary>
	public float m_fGameEndTime;
	public bool m_bTimeLimit;

	/// <summary>
	/// Raid rage gauge, 0..1: the share of the time to the next raid passive skill that has run.
	/// </summary>
	public float m_fNextRaidPassiveSkillPercent;

	public List<GameTeamInfo> m_pTeams = new List<GameTeamInfo>();

	protected List<GameUnitInfo> m_lstUnits = new List<GameUnitInfo>();
	protected List<GameUnit> m_lstDeadUnits = new List<GameUnit>();
	protected int m_iLastUID = 0;
	protected bool m_bGameStart;

	/// <summary>
	/// Skills applied to every unit without an actor (stage, arena, conquest and raid passives),
	/// with their levels.
	/// </summary>
	protected List<SkillData> m_lstGlobalSkills = new List<SkillData>();
	protected List<int> m_lstGlobalSkillLevels = new List<int>();

	/// <summary>
	/// Damage dealt and taken per unit uid during this battle.
	/// </summary>
	public Dictionary<int, int> m_dicDealDmg = new Dictionary<int, int>();
	public Dictionary<int, int> m_dicTakeDmg = new Dictionary<int, int>();

	// ------------------------------------------------------------------ setup

	/// <summary>
	/// Picks fresh XOR keys and creates the two teams.
	/// </summary>
	public void Create(EPlaySlotType eStageType)
	{
		m_NowStageType = eStageType;
		int iBase = UnityEngine.Random.Range(1, 1000);
		for (int i = 0; i < m_iXorKeys.Length; ++i)
		{
			m_iXorKeys[i] = iBase + UnityEngine.Random.Range(1, 100000);
		}
		m_pTeams.Clear();
		m_pTeams.Add(new GameTeamInfo(PLAYER_TEAM));
		m_pTeams.Add(new GameTeamInfo(ENEMY_TEAM));
	}

	/// <summary>
	/// Moves every stored stat to fresh keys (new memory for HP and base stats).
	/// </summary>
	public void ChangeXorKeys()
	{
		int[] iBefore = (int[])m_iXorKeys.Clone();
		int[] iChange = new int[m_iXorKeys.Length];
		int iBase = UnityEngine.Random.Range(1, 1000);
		for (int i = 0; i < iChange.Length; ++i)
		{
			iChange[i] = iBase + UnityEngine.Random.Range(1, 100000);
		}
		for (int i = 0; i < m_pTeams.Count; ++i)
		{
			for (int j = 0; j < m_pTeams[i].m_lstUnits.Count; ++j)
			{
				m_pTeams[i].m_lstUnits[j].ChangeXorStat(iBefore, iChange, true);
			}
		}
		for (int i = 0; i < m_iXorKeys.Length; ++i)
		{
			m_iXorKeys[i] = iChange[i];
		}
	}

	/// <summary>
	/// False when some unit's base stats differ from the snapshot taken when it entered the fight.
	/// </summary>
	public bool IsSameStatAll()
	{
		for (int i = 0; i < m_lstUnits.Count; ++i)
		{
			if (!m_lstUnits[i].IsCheckGameEndSameStat())
			{
				return false;
			}
		}
		return true;
	}

	public GameTeamInfo GetTeam(int iTeamID)
	{
		for (int i = 0; i < m_pTeams.Count; ++i)
		{
			if (m_pTeams[i].m_iTeamID == iTeamID)
			{
				return m_pTeams[i];
			}
		}
		return null;
	}

	public List<GameUnitInfo> GetUnits()
	{
		return m_lstUnits;
	}

	/// <summary>
	/// Builds a unit from its character row: stats from the row, grade, rare and level (with the
	/// spawn's attack/defence/HP extension in basis points, 0 for none), skills unlocked by grade,
	/// base-attack order and phase skill flag. The unit joins its team but not the fight;
	/// AddUnit puts it in play.
	/// </summary>
	public GameUnitInfo CreateUnit(int iTeamID, CharacterData pChData, int iLevel, int iGrade, int iRare, byte[] pSkillLevels, byte[] pReqItemHave, int iAttackExtend, int iDefExtend, int iHPExtend)
	{
		if (pChData == null)
		{
			return null;
		}
		if (iGrade <= 0)
		{
			iGrade = 1;
		}
		if (iRare <= 0)
		{
			iRare = (pChData.iStartRare > 0) ? pChData.iStartRare : 1;
		}
		if (iLevel <= 0)
		{
			iLevel = 1;
		}

		GameUnitInfo pUnit = new GameUnitInfo();
		pUnit.Create();
		pUnit.m_pBattleMgr = this;
		pUnit.m_iUID = ++m_iLastUID;
		pUnit.m_iTID = pChData.iID;
		pUnit.m_iTeamID = iTeamID;
		pUnit.m_pTeam = GetTeam(iTeamID);
		pUnit.m_iLV = iLevel;
		pUnit.m_iGrade = iGrade;
		pUnit.m_iRare = iRare;
		for (int i = 0; i < pUnit.m_iRewardIndex.Length; ++i)
		{
			pUnit.m_iRewardIndex[i] = -1;
		}

		int[] iStat = new int[9];
		if (!DataManager.Instance().SetOriginStat(iStat, pChData, pReqItemHave, iGrade, iRare, iLevel, iAttackExtend, iDefExtend, iHPExtend))
		{
			for (int i = 0; i < 9; ++i)
			{
				iStat[i] = pChData.iStatBaseValue[i];
			}
		}
		if (iStat[0] <= 0)
		{
			iStat[0] = 1;
		}
		for (int i = 0; i < 9; ++i)
		{
			pUnit.SetOriginStatus(i + 1, iStat[i]);
			pUnit.SetAbnormalStat(i + 1, 0);
		}
		pUnit.SetMaxHP(iStat[0]);
		pUnit.SetStartHP();

		// iMoveTime is the time in ms to cross one unit of ground; iBodySize is the body width in
		// hundredths, and the unit keeps its radius.
		pUnit.m_fMoveSpeed = (pChData.iMoveTime > 0) ? 1000f / pChData.iMoveTime : 1f;
		pUnit.m_fBodySize = ((pChData.iBodySize > 0) ? pChData.iBodySize : 100) * 0.01f * 0.5f;
		pUnit.m_fScaleRate = 1f;

		for (int i = 0; i < pChData.aiSkillTID.Length; ++i)
		{
			if (pChData.aiSkillTID[i] == 0 || iGrade < pChData.iSkillUseGrade[i])
			{
				continue;
			}
			SkillData pSkill = DataManager.Instance().GetSkillData(pChData.aiSkillTID[i]);
			if (pSkill == null)
			{
				continue;
			}
			int iSkillLevel = 1;
			if (pSkillLevels != null && i < pSkillLevels.Length && pSkillLevels[i] > 0)
			{
				iSkillLevel = pSkillLevels[i];
			}
			AddUnitSkill(pUnit, pSkill, iSkillLevel);
		}

		pUnit.m_bSpawnMyUnit = (iTeamID == PLAYER_TEAM);
		pUnit.m_pSkillTrigger.SetSkillTrigger(pUnit);
		pUnit.m_pTeam.m_lstUnits.Add(pUnit);
		return pUnit;
	}

	/// <summary>
	/// Adds one skill to the unit's list and keeps its base-attack order and phase flag.
	/// </summary>
	public void AddUnitSkill(GameUnitInfo pUnit, SkillData pSkill, int iSkillLevel)
	{
		int iSlot = pUnit.m_pUseSkill.Count;
		pUnit.m_pUseSkill.Add(pSkill);
		pUnit.m_pUseSkillLevel.Add(iSkillLevel);
		pUnit.m_fSkillUseTime.Add(0f);
		if (pSkill.bySkillType == (int)eSKILL.eSKILL_BaseAttack && pUnit.m_iHaveBaseAttackCount < pUnit.m_iUseBaseAttackSkillID.Length)
		{
			pUnit.m_iUseBaseAttackSkillID[pUnit.m_iHaveBaseAttackCount] = iSlot;
			pUnit.m_iHaveBaseAttackCount++;
		}
		if (pSkill.bySkillType == (int)eSKILL.eSKILL_Phase)
		{
			pUnit.m_bHavePhaseSkill = true;
		}
	}

	/// <summary>
	/// Puts a created unit in play at (fX, fZ): it can now be found, hit and updated.
	/// </summary>
	public void AddUnit(GameUnitInfo pUnit, float fX, float fZ)
	{
		if (pUnit == null || m_lstUnits.Contains(pUnit))
		{
			return;
		}
		pUnit.m_fPosX = Mathf.Clamp(fX, fLowX, fHighX);
		pUnit.m_fPosZ = Mathf.Clamp(fZ, fLowZ, fHighZ);
		pUnit.SceneStartPoint(pUnit.m_fPosX, pUnit.m_fPosZ);
		pUnit.m_iUnitState = 1;
		pUnit.m_fActionEndTime = 0f;
		m_lstUnits.Add(pUnit);
		if (pUnit.m_pControlGameUnit != null)
		{
			pUnit.m_pControlGameUnit.SetPosition(pUnit.m_fPosX, 0f, pUnit.m_fPosZ);
		}
		pUnit.SaveXorStat();
	}

	public void AddGlobalSkill(SkillData pSkill, int iSkillLevel)
	{
		if (pSkill == null)
		{
			return;
		}
		m_lstGlobalSkills.Add(pSkill);
		m_lstGlobalSkillLevels.Add(Math.Max(1, iSkillLevel));
	}

	public void StartGame()
	{
		m_bGameStart = true;
		m_bEndGame = false;
		RefreshPassiveSkill();
		for (int i = 0; i < m_lstUnits.Count; ++i)
		{
			ApplyGlobalSkills(m_lstUnits[i]);
		}
	}

	public bool IsGameStart()
	{
		return m_bGameStart;
	}

	public GameUnitInfo GetUnit(int iUID)
	{
		if (iUID == 0)
		{
			return null;
		}
		for (int i = 0; i < m_lstUnits.Count; ++i)
		{
			if (m_lstUnits[i].m_iUID == iUID)
			{
				return m_lstUnits[i];
			}
		}
		return null;
	}

	// ------------------------------------------------------------------ per frame

	/// <summary>
	/// One frame of the fight: the units act (buffs tick only when bUpdateBuff), knockback and
	/// airborne motion advance, team HP and cool times refresh, and the time limit runs down.
	/// </summary>
	public void Update(bool bUpdateBuff)
	{
		if (!m_bGameStart)
		{
			return;
		}
		if (!m_bEndGame)
		{
			for (int i = 0; i < m_lstUnits.Count; ++i)
			{
				GameUnitInfo pUnit = m_lstUnits[i];
				pUnit.Update(bUpdateBuff && !m_bNextPhaseUpdate);
				pUnit.UpdateKnockback();
				pUnit.UpdateAirBorne();
			}
		}
		// A summoner skill cut short (the caster stunned or stopped before its end) releases the
		// summoner lock here, as its end would have.
		if (m_iUseSummonerID != 0)
		{
			GameUnitInfo pSummoner = GetUnit(m_iUseSummonerID);
			if (pSummoner == null || (pSummoner.m_iUnitState != 4 && pSummoner.m_iUnitState != 3))
			{
				m_iUseSummonerID = 0;
				if (pSummoner != null && pSummoner.m_pNowGameScene != null)
				{
					pSummoner.m_pNowGameScene.EndSummonerSkill();
				}
			}
		}
		for (int i = 0; i < m_pTeams.Count; ++i)
		{
			m_pTeams[i].Update(Time.deltaTime);
		}
		if (m_bTimeLimit && !m_bEndGame && m_iUseSummonerID == 0)
		{
			m_fGameEndTime -= Time.deltaTime;
			if (m_fGameEndTime < 0f)
			{
				m_fGameEndTime = 0f;
			}
		}
	}

	/// <summary>
	/// True when a side has no unit left in play (friend units of the player do not count), or the
	/// time limit ran out.
	/// </summary>
	public bool IsTeamAlive(int iTeamID)
	{
		for (int i = 0; i < m_lstUnits.Count; ++i)
		{
			GameUnitInfo pUnit = m_lstUnits[i];
			if (pUnit.m_iTeamID == iTeamID && pUnit.m_iUnitState != 5 && !pUnit.m_bFriendUnit && pUnit.m_pParentUnit == null)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsTimeOver()
	{
		return m_bTimeLimit && m_fGameEndTime <= 0f;
	}

	// ------------------------------------------------------------------ geometry

	public float AbsRot(float fRot)
	{
		fRot %= 360f;
		if (fRot < 0f)
		{
			fRot += 360f;
		}
		return fRot;
	}

	/// <summary>
	/// Facing (degrees about Y, 0 = +Z) of something at vFrom turned toward vTo. The rules call it
	/// with the target first, to find the side of the target the mover comes from.
	/// </summary>
	public float RotateTowardsPosition(Vector3 vFrom, Vector3 vTo)
	{
		float fX = vTo.x - vFrom.x;
		float fZ = vTo.z - vFrom.z;
		if (fX == 0f && fZ == 0f)
		{
			return 0f;
		}
		return AbsRot(Mathf.Atan2(fX, fZ) * 180f / (float)Math.PI);
	}

	/// <summary>
	/// True when no other living unit's body overlaps pSelf's body placed at (fX, fZ); the target
	/// itself does not count.
	/// </summary>
	public bool CheckEmptySpace(GameUnitInfo pSelf, GameUnitInfo pTarget, float fX, float fZ)
	{
		if (fX < fLowX || fX > fHighX || fZ < fLowZ || fZ > fHighZ)
		{
			return false;
		}
		for (int i = 0; i < m_lstUnits.Count; ++i)
		{
			GameUnitInfo pUnit = m_lstUnits[i];
			if (pUnit == pSelf || pUnit == pTarget || pUnit.m_iUnitState == 5)
			{
				continue;
			}
			float fDist = Vector2.Distance(new Vector2(pUnit.m_fPosX, pUnit.m_fPosZ), new Vector2(fX, fZ));
			if (fDist < pUnit.m_fBodySize + pSelf.m_fBodySize)
			{
				return false;
			}
		}
		return true;
	}

	private static float Distance(GameUnitInfo pA, GameUnitInfo pB)
	{
		return Vector2.Distance(new Vector2(pA.m_fPosX, pA.m_fPosZ), new Vector2(pB.m_fPosX, pB.m_fPosZ));
	}

	// ------------------------------------------------------------------ target search

	/// <summary>
	/// Whether pUnit is on the side pSkill is aimed at from pOrder: friendly skills (identity 1) aim
	/// at friends, the rest at enemies; bAttackFriend (charm) swaps the sides.
	/// </summary>
	public bool IsSkillSide(SkillData pSkill, GameUnitInfo pOrder, GameUnitInfo pUnit, bool bAttackFriend)
	{
		bool bFriend = pOrder.m_pTeam.IsFriend(pUnit.m_iTeamID);
		bool bWantFriend = (pSkill != null && pSkill.byIdentityType == 1);
		if (bAttackFriend)
		{
			bWantFriend = !bWantFriend;
		}
		return bFriend == bWantFriend;
	}

	protected List<GameUnitInfo> GetCandidates(SkillData pSkill, GameUnitInfo pOrder, bool bAttackFriend, bool bDead)
	{
		List<GameUnitInfo> lst = new List<GameUnitInfo>();
		for (int i = 0; i < m_lstUnits.Count; ++i)
		{
			GameUnitInfo pUnit = m_lstUnits[i];
			if ((pUnit.m_iUnitState == 5) != bDead)
			{
				continue;
			}
			if (bDead && pUnit.m_fFriendPlayRemainTime <= 0f && pUnit.m_bFriendUnit)
			{
				continue;
			}
			if (bAttackFriend && pUnit == pOrder)
			{
				continue;
			}
			if (!IsSkillSide(pSkill, pOrder, pUnit, bAttackFriend))
			{
				continue;
			}
			lst.Add(pUnit);
		}
		return lst;
	}

	protected GameUnitInfo GetNearest(List<GameUnitInfo> lst, GameUnitInfo pOrder)
	{
		GameUnitInfo pBest = null;
		float fBest = float.MaxValue;
		for (int i = 0; i < lst.Count; ++i)
		{
			float fDist = Distance(lst[i], pOrder);
			if (fDist < fBest)
			{
				fBest = fDist;
				pBest = lst[i];
			}
		}
		return pBest;
	}

	/// <summary>
	/// The current target while it is still a valid one, otherwise the nearest unit on the side.
	/// </summary>
	public GameUnitInfo GetNearUnit(SkillData pSkill, GameUnitInfo pOrder, int iNowTarget, bool bAttackFriend)
	{
		List<GameUnitInfo> lst = GetCandidates(pSkill, pOrder, bAttackFriend, false);
		for (int i = 0; i < lst.Count; ++i)
		{
			if (iNowTarget != 0 && lst[i].m_iUID == iNowTarget)
			{
				return lst[i];
			}
		}
		return GetNearest(lst, pOrder);
	}

	/// <summary>
	/// The unit with the most threat in pOrder's list; the nearest unit when none of them is valid.
	/// </summary>
	public GameUnitInfo GetHighAggravationUnit(SkillData pSkill, GameUnitInfo pOrder, int iNowTarget, bool bAttackFriend)
	{
		List<GameUnitInfo> lst = GetCandidates(pSkill, pOrder, bAttackFriend, false);
		GameUnitInfo pBest = null;
		int iBest = int.MinValue;
		for (int i = 0; i < pOrder.m_AggravationList.Count; ++i)
		{
			GameUnitInfo.AggroInfo pAggro = pOrder.m_AggravationList[i];
			for (int j = 0; j < lst.Count; ++j)
			{
				if (lst[j].m_iUID == pAggro.iUID && pAggro.iAggro > iBest)
				{
					iBest = pAggro.iAggro;
					pBest = lst[j];
				}
			}
		}
		if (pBest != null)
		{
			return pBest;
		}
		return GetNearUnit(pSkill, pOrder, iNowTarget, bAttackFriend);
	}

	/// <summary>
	/// The unit with the lowest share of its HP left.
	/// </summary>
	public GameUnitInfo GetSeekUnit(SkillData pSkill, GameUnitInfo pOrder, bool bAttackFriend)
	{
		List<GameUnitInfo> lst = GetCandidates(pSkill, pOrder, bAttackFriend, false);
		GameUnitInfo pBest = null;
		float fBest = float.MaxValue;
		for (int i = 0; i < lst.Count; ++i)
		{
			float fPer = (lst[i].GetMaxHP() > 0) ? (float)lst[i].GetHP() / lst[i].GetMaxHP() : 0f;
			if (fPer < fBest)
			{
				fBest = fPer;
				pBest = lst[i];
			}
		}
		return pBest;
	}

	/// <summary>
	/// The unit with the most other units of its side inside the skill's range around it.
	/// </summary>
	public GameUnitInfo GetMaxTagrgetUnit(SkillData pSkill, GameUnitInfo pOrder, bool bAttackFriend)
	{
		List<GameUnitInfo> lst = GetCandidates(pSkill, pOrder, bAttackFriend, false);
		float fRange = GetSkillRange(pSkill, 1);
		GameUnitInfo pBest = null;
		int iBest = -1;
		for (int i = 0; i < lst.Count; ++i)
		{
			int iCount = 0;
			for (int j = 0; j < lst.Count; ++j)
			{
				if (Distance(lst[i], lst[j]) <= fRange)
				{
					iCount++;
				}
			}
			if (iCount > iBest)
			{
				iBest = iCount;
				pBest = lst[i];
			}
		}
		return pBest;
	}

	protected GameUnitInfo GetUnitWithBuff(SkillData pSkill, GameUnitInfo pOrder, bool bAttackFriend, int iKind)
	{
		List<GameUnitInfo> lst = GetCandidates(pSkill, pOrder, bAttackFriend, false);
		List<GameUnitInfo> lstFind = new List<GameUnitInfo>();
		for (int i = 0; i < lst.Count; ++i)
		{
			for (int j = 0; j < lst[i].m_Buffs.Count; ++j)
			{
				SkillData pBuff = lst[i].m_Buffs[j].pBuffSkill;
				if (pBuff == null || pBuff.bySkillType == 4 || pBuff.bySkillType == 9)
				{
					continue;
				}
				bool bMatch = false;
				if (iKind == 0)
				{
					bMatch = (pBuff.byisBuff == 0);
				}
				else if (iKind == 1)
				{
					bMatch = (pBuff.byisBuff == 1);
				}
				else
				{
					bMatch = lst[i].IsMesDebuff((byte)pBuff.byAbnormalType);
				}
				if (bMatch)
				{
					lstFind.Add(lst[i]);
					break;
				}
			}
		}
		return GetNearest(lstFind, pOrder);
	}

	public GameUnitInfo GetDebuffUnit(SkillData pSkill, GameUnitInfo pOrder, bool bAttackFriend)
	{
		return GetUnitWithBuff(pSkill, pOrder, bAttackFriend, 0);
	}

	public GameUnitInfo GetBuffUnit(SkillData pSkill, GameUnitInfo pOrder, bool bAttackFriend)
	{
		return GetUnitWithBuff(pSkill, pOrder, bAttackFriend, 1);
	}

	public GameUnitInfo GetMesUnit(SkillData pSkill, GameUnitInfo pOrder, bool bAttackFriend)
	{
		return GetUnitWithBuff(pSkill, pOrder, bAttackFriend, 2);
	}

	/// <summary>
	/// The nearest dead unit of the side (for revives).
	/// </summary>
	public GameUnitInfo GetDeadUnit(SkillData pSkill, GameUnitInfo pOrder, bool bAttackFriend)
	{
		return GetNearest(GetCandidates(pSkill, pOrder, bAttackFriend, true), pOrder);
	}

	/// <summary>
	/// iStat 0 compares the higher of the two power stats, 2 physical, 4 magical.
	/// </summary>
	public GameUnitInfo GetHighPowerUnit(SkillData pSkill, GameUnitInfo pOrder, bool bAttackFriend, int iStat)
	{
		List<GameUnitInfo> lst = GetCandidates(pSkill, pOrder, bAttackFriend, false);
		GameUnitInfo pBest = null;
		int iBest = int.MinValue;
		for (int i = 0; i < lst.Count; ++i)
		{
			int iValue = (iStat == 0) ? Math.Max(lst[i].GetPowerStatus(2), lst[i].GetPowerStatus(4)) : lst[i].GetPowerStatus(iStat);
			if (iValue > iBest)
			{
				iBest = iValue;
				pBest = lst[i];
			}
		}
		return pBest;
	}

	/// <summary>
	/// iStat 0 compares the lower of the two defence stats, 3 physical, 5 magical.
	/// </summary>
	public GameUnitInfo GetLowDefenseUnit(SkillData pSkill, GameUnitInfo pOrder, bool bAttackFriend, int iStat)
	{
		List<GameUnitInfo> lst = GetCandidates(pSkill, pOrder, bAttackFriend, false);
		GameUnitInfo pBest = null;
		int iBest = int.MaxValue;
		for (int i = 0; i < lst.Count; ++i)
		{
			int iValue = (iStat == 0) ? Math.Min(lst[i].GetDefenceStatus(3), lst[i].GetDefenceStatus(5)) : lst[i].GetDefenceStatus(iStat);
			if (iValue < iBest)
			{
				iBest = iValue;
				pBest = lst[i];
			}
		}
		return pBest;
	}

	public GameUnitInfo GetRandomTagetUnit(SkillData pSkill, GameUnitInfo pOrder, bool bAttackFriend)
	{
		List<GameUnitInfo> lst = GetCandidates(pSkill, pOrder, bAttackFriend, false);
		if (lst.Count == 0)
		{
			return null;
		}
		return lst[UnityEngine.Random.Range(0, lst.Count)];
	}

	/// <summary>
	/// Area radius of a skill in ground units (the table keeps hundredths); 0 for single-target.
	/// </summary>
	public float GetSkillRange(SkillData pSkill, int iSkillLevel)
	{
		if (pSkill == null)
		{
			return 0f;
		}
		return pSkill.GetUseRange(Math.Max(1, iSkillLevel)) * 0.01f;
	}

	/// <summary>
	/// Fills lstOut with the units an aimed skill of pCaster would hit at (fX, fZ): every unit of the
	/// skill's side within its range (fRadius when the skill has none), or all of them for a skill
	/// that covers the whole field (use_range.ALL); at most the skill's target count.
	/// </summary>
	public void FindSkillInUnit(GameUnitInfo pCaster, GameUnitInfo pTarget, float fX, float fZ, float fRadius, SkillData pSkill, int iTargetType, List<GameUnitInfo> lstOut)
	{
		if (pCaster == null || pSkill == null || lstOut == null)
		{
			return;
		}
		lstOut.Clear();
		if (pTarget != null)
		{
			lstOut.Add(pTarget);
		}
		float fRange = pSkill.GetUseRange(iTargetType) * 0.01f;
		if (fRange <= 0f)
		{
			fRange = fRadius;
		}
		bool bAll = (pSkill.byUseType == TABLE.skill.use_range.ALL);
		int iMax = (pSkill.iMaxTarget > 0) ? pSkill.iMaxTarget : 10;
		List<GameUnitInfo> lst = GetCandidates(pSkill, pCaster, pCaster.IsFriendAttack(), false);
		lst.Sort((a, b) => Vector2.Distance(new Vector2(a.m_fPosX, a.m_fPosZ), new Vector2(fX, fZ)).CompareTo(Vector2.Distance(new Vector2(b.m_fPosX, b.m_fPosZ), new Vector2(fX, fZ))));
		for (int i = 0; i < lst.Count && lstOut.Count < iMax; ++i)
		{
			if (lstOut.Contains(lst[i]))
			{
				continue;
			}
			if (bAll || Vector2.Distance(new Vector2(lst[i].m_fPosX, lst[i].m_fPosZ), new Vector2(fX, fZ)) <= fRange + lst[i].m_fBodySize)
			{
				lstOut.Add(lst[i]);
			}
		}
	}

	// ------------------------------------------------------------------ player skills

	/// <summary>
	/// Queues a summoner skill the player reserved: the unit fires it at its next action.
	/// </summary>
	public void UseSummonerSkill(int iUnitUID, ReserveInfo pInfo)
	{
		GameUnitInfo pUnit = GetUnit(iUnitUID);
		if (pUnit == null || pInfo == null || pUnit.m_iUnitState == 5)
		{
			return;
		}
		ReserveInfo pReserve = pUnit.m_ReserveInfos[ReserveInfo.RESERVESUMMONSKILL];
		pReserve.m_iSkillID = pInfo.m_iSkillID;
		pReserve.m_iTarget = pInfo.m_iTarget;
		pReserve.m_fTargetPosX = pInfo.m_fTargetPosX;
		pReserve.m_fTargetPosZ = pInfo.m_fTargetPosZ;
		pReserve.m_bPosition = pInfo.m_bPosition;
		pReserve.bActive = true;
		if (pUnit.m_iUnitState == 1)
		{
			pUnit.m_fActionEndTime = 0f;
		}
	}

	// ------------------------------------------------------------------ damage

	/// <summary>
	/// Abnormal types 1 to 5 (physical, magical, bleeding, burn, poison) deal damage.
	/// </summary>
	public bool IsDmgAbnormalType(int iAbnormalType)
	{
		return iAbnormalType >= 1 && iAbnormalType <= 5;
	}

	/// <summary>
	/// Abnormal type 6 heals.
	/// </summary>
	public bool IsHealAbnormalType(int iAbnormalType)
	{
		return iAbnormalType == 6;
	}

	/// <summary>
	/// Resolves a skill hit: picks the units it lands on (the caster for self skills, everything of
	/// the skill's side within its range of the aim point for area skills, otherwise the aimed unit)
	/// and rolls each one's result into pInfo. Nothing is applied yet: GameUnit.ProcSkill applies it.
	/// Miss and critical are rolled only for damage, and only for the first target when bTrigger.
	/// </summary>
	public void CalcSkillDmg(int iActorUID, SkillDmgInfo pInfo, bool bTrigger)
	{
		if (pInfo == null)
		{
			return;
		}
		GameUnitInfo pActor = GetUnit(iActorUID);
		SkillData pSkill = pInfo.pSkill;
		int iLevel = pInfo.iSkillLevel;
		pInfo.ResetDmg();
		pInfo.pActor = pActor;
		if (pActor == null || pSkill == null)
		{
			return;
		}

		List<GameUnitInfo> lstTarget = new List<GameUnitInfo>();
		bool bRevive = (pSkill.byAbnormalType == 45);
		if (pSkill.byUseType == 1)
		{
			lstTarget.Add(pActor);
		}
		else
		{
			GameUnitInfo pMain = GetUnit(pInfo.SkillTarget);
			float fRange = GetSkillRange(pSkill, iLevel);
			if (fRange > 0f || pSkill.byUseType == TABLE.skill.use_range.ALL)
			{
				List<GameUnitInfo> lstFind = new List<GameUnitInfo>();
				FindSkillInUnit(pActor, (pMain != null && pMain.m_iUnitState != 5) ? pMain : null, pInfo.SkillTargetX, pInfo.SkillTargetZ, fRange, pSkill, iLevel, lstFind);
				lstTarget.AddRange(lstFind);
			}
			else if (pMain != null && (pMain.m_iUnitState != 5 || bRevive))
			{
				lstTarget.Add(pMain);
			}
		}

		int iMax = Math.Min(10, (pSkill.iMaxTarget > 0) ? pSkill.iMaxTarget : 10);
		for (int i = 0; i < lstTarget.Count && pInfo.iTargetCount < iMax; ++i)
		{
			GameUnitInfo pTarget = lstTarget[i];
			byte byDmgType = 0;
			if (IsDmgAbnormalType(pSkill.byAbnormalType) && !pActor.m_pTeam.IsFriend(pTarget.m_iTeamID) && !(bTrigger && i > 0))
			{
				byDmgType = RollDmgType(pActor, pTarget);
			}
			int iDmg = 0;
			if (byDmgType != 1)
			{
				iDmg = ProcSkillDmgValue(pActor, pTarget, pSkill, iLevel, byDmgType);
			}
			int iSlot = pInfo.iTargetCount;
			pInfo.iTargetIDs[iSlot] = pTarget.m_iUID;
			pInfo.iTargetDmgs[iSlot] = iDmg;
			pInfo.byTargetDmgTypes[iSlot] = byDmgType;
			pInfo.bFirstStrike[iSlot] = true;
			pInfo.iTargetCount++;
		}
	}

	/// <summary>
	/// Rolls 1 (miss), 2 (critical) or 0 (normal hit), in basis points. The hit chance is
	/// hit / (hit + dodge), never below the config's floor; the critical chance is critical minus
	/// the target's resilience, capped by the config.
	/// </summary>
	public byte RollDmgType(GameUnitInfo pActor, GameUnitInfo pTarget)
	{
		ClientConfig pConfig = DataManager.Instance().m_pClientCofing;
		int iHit = Math.Max(0, pActor.GetStatus(8));
		int iDodge = Math.Max(0, pTarget.GetStatus(9));
		int iHitRate = 10000;
		if (iHit + iDodge > 0)
		{
			iHitRate = (int)(10000L * iHit / (iHit + iDodge));
		}
		if (pConfig.m_iDodgeMax > 0 && iHitRate < pConfig.m_iDodgeMax)
		{
			iHitRate = pConfig.m_iDodgeMax;
		}
		if (UnityEngine.Random.Range(0, 10000) >= iHitRate)
		{
			return 1;
		}
		int iCritical = pActor.GetStatus(6) - pTarget.GetStatus(7);
		if (pConfig.m_iCriticalMax > 0 && iCritical > pConfig.m_iCriticalMax)
		{
			iCritical = pConfig.m_iCriticalMax;
		}
		if (iCritical > 0 && UnityEngine.Random.Range(0, 10000) < iCritical)
		{
			return 2;
		}
		return 0;
	}

	/// <summary>
	/// The value one skill use applies to pTarget: negative damage, positive heal, 0 for skills
	/// that only carry an effect. Damage is power × skill rate (the action parameter in basis points,
	/// 10000 when the skill has none) × power / (power + defence): physical (type 1) uses the physical
	/// stats, the other damage types the magical ones. A critical (iDmgType 2) adds the config's
	/// critical rate. A heal (type 6) is the higher power × rate, changed by the target's heal
	/// modifier. At least 1 either way.
	/// </summary>
	public int ProcSkillDmgValue(GameUnitInfo pActor, GameUnitInfo pTarget, SkillData pSkill, int iSkillLevel, int iDmgType)
	{
		if (pActor == null || pTarget == null || pSkill == null)
		{
			return 0;
		}
		float fRate = pSkill.GetActionBaseParam(iSkillLevel) * 0.0001f;
		if (fRate <= 0f)
		{
			fRate = 1f;
		}
		if (IsHealAbnormalType(pSkill.byAbnormalType))
		{
			float fPower = Math.Max(pActor.GetPowerStatus(2), pActor.GetPowerStatus(4));
			float fHeal = fPower * fRate;
			fHeal += fHeal * pTarget.m_iAdnormalHealAmountUpDown * 0.0001f;
			return Math.Max(1, (int)fHeal);
		}
		if (!IsDmgAbnormalType(pSkill.byAbnormalType))
		{
			return 0;
		}

		bool bPhysical = (pSkill.byAbnormalType == 1);
		float fAttack = bPhysical ? pActor.GetPowerStatus(2) : pActor.GetPowerStatus(4);
		int iSwordPower = bPhysical ? pActor.m_iAbnormalDoubleEdgedeSwordPhysicalPower : pActor.m_iAbnormalDoubleEdgedeSwordMagicalPower;
		if (iSwordPower != 0)
		{
			fAttack = fAttack * iSwordPower * 0.0001f;
		}
		float fDefence = bPhysical ? pTarget.GetDefenceStatus(3) : pTarget.GetDefenceStatus(5);
		if (fAttack < 1f)
		{
			fAttack = 1f;
		}
		if (fDefence < 0f)
		{
			fDefence = 0f;
		}
		float fDmg = fAttack * fRate * fAttack / (fAttack + fDefence);
		if (iDmgType == 2)
		{
			fDmg += fDmg * DataManager.Instance().m_pClientCofing.m_fCriDefaultAttack;
		}
		fDmg += fDmg * pActor.GetBerserkerDmgPer();
		return -Math.Max(1, (int)fDmg);
	}

	/// <summary>
	/// A global skill's value on pTarget, as a basis-point share of its max HP: a heal for type 6,
	/// damage for the damage types.
	/// </summary>
	public int CalcGlobalSkillDmg(GameUnitInfo pTarget, SkillData pSkill)
	{
		if (pTarget == null || pSkill == null)
		{
			return 0;
		}
		long iValue = (long)(pTarget.GetMaxHP() * (double)pSkill.GetActionBaseParam(1) * 0.0001);
		if (IsHealAbnormalType(pSkill.byAbnormalType))
		{
			return (int)Math.Max(1, iValue);
		}
		if (IsDmgAbnormalType(pSkill.byAbnormalType))
		{
			return -(int)Math.Max(1, iValue);
		}
		return 0;
	}

	/// <summary>
	/// Records every applied value: damage taken by the victim's team (the raid score) and damage per
	/// unit.
	/// </summary>
	public void AddBattlePlayInfo(GameUnitInfo pVictim, GameUnitInfo pActor, SkillData pSkill, int iDmg)
	{
		if (pVictim == null || iDmg >= 0)
		{
			return;
		}
		if (pVictim.m_pTeam != null)
		{
			pVictim.m_pTeam.m_iTotalDmg += iDmg;
		}
		int iValue;
		m_dicTakeDmg.TryGetValue(pVictim.m_iUID, out iValue);
		m_dicTakeDmg[pVictim.m_iUID] = iValue + iDmg;
		if (pActor != null)
		{
			m_dicDealDmg.TryGetValue(pActor.m_iUID, out iValue);
			m_dicDealDmg[pActor.m_iUID] = iValue + iDmg;
		}
	}

	// ------------------------------------------------------------------ death and rewards

	/// <summary>
	/// Drops the unit's share of the mode's rewards as chests where it fell: the reward slots it
	/// was given at spawn (indices into the start reply's reward list) and its gold.
	/// </summary>
	public void MakeReward(GameUnitInfo pUnit, int[] iRewardIndex)
	{
		if (pUnit == null || Eff_TreasureBox_Manager.Instance() == null)
		{
			return;
		}
		JCNetworkManager pNet = JCNetworkManager.Instance;
		int[] iIDs = new int[11];
		int[] iCounts = new int[11];
		int iKind = 0;
		if (iRewardIndex != null)
		{
			for (int i = 0; i < iRewardIndex.Length; ++i)
			{
				int iIndex = iRewardIndex[i];
				if (iIndex < 0 || iIndex >= pNet.m_iRewardItemID.Length || pNet.m_iRewardItemID[iIndex] == 0)
				{
					continue;
				}
				iIDs[iKind] = pNet.m_iRewardItemID[iIndex];
				iCounts[iKind] = pNet.m_iRewardItemCount[iIndex];
				iKind++;
			}
		}
		if (pUnit.m_nRewardGold > 0)
		{
			iIDs[iKind] = 2004;
			iCounts[iKind] = pUnit.m_nRewardGold;
			iKind++;
		}
		if (iKind > 0)
		{
			Eff_TreasureBox_Manager.Instance().MakeTreasureBox(new Vector3(pUnit.m_fPosX, 0f, pUnit.m_fPosZ), iIDs, iCounts, iKind);
		}
	}

	/// <summary>
	/// Keeps the views of fallen units, so the scene can fade them out.
	/// </summary>
	public void SetDeadUnit(GameUnit pUnit)
	{
		if (pUnit != null && !m_lstDeadUnits.Contains(pUnit))
		{
			m_lstDeadUnits.Add(pUnit);
		}
	}

	public List<GameUnit> GetDeadUnits()
	{
		return m_lstDeadUnits;
	}

	/// <summary>
	/// Removes pUnit from every threat list and from every current target.
	/// </summary>
	public void DeleteAggravation(GameUnitInfo pUnit)
	{
		if (pUnit == null)
		{
			return;
		}
		for (int i = 0; i < m_lstUnits.Count; ++i)
		{
			GameUnitInfo pOther = m_lstUnits[i];
			pOther.RemoveAggravation(pUnit.m_iUID);
			if (pOther.m_iNowTargetUnit == pUnit.m_iUID)
			{
				pOther.m_iNowTargetUnit = 0;
			}
		}
	}

	// ------------------------------------------------------------------ passive and global skills

	/// <summary>
	/// Takes back every passive buff pUnit gave (to itself and to its team).
	/// </summary>
	public void RemoveUnitPassiveSkill(GameUnitInfo pUnit)
	{
		if (pUnit == null)
		{
			return;
		}
		for (int i = 0; i < m_lstUnits.Count; ++i)
		{
			GameUnitInfo pOther = m_lstUnits[i];
			for (int j = pOther.m_Buffs.Count - 1; j >= 0; --j)
			{
				SBuffInfo pBuff = pOther.m_Buffs[j];
				if (pBuff.pActor == pUnit && pBuff.pBuffSkill != null && (pBuff.pBuffSkill.bySkillType == 4 || pBuff.pBuffSkill.bySkillType == 9))
				{
					pOther.Removebuff(pBuff.pBuffSkill);
				}
			}
		}
	}

	/// <summary>
	/// Applies the passive skills of every living unit again: to itself, or to its whole team for
	/// use type 4, plus their linked passives.
	/// </summary>
	public void RefreshPassiveSkill()
	{
		for (int i = 0; i < m_lstUnits.Count; ++i)
		{
			GameUnitInfo pUnit = m_lstUnits[i];
			if (pUnit.m_iUnitState == 5)
			{
				continue;
			}
			for (int j = 0; j < pUnit.m_pUseSkill.Count; ++j)
			{
				SkillData pSkill = pUnit.m_pUseSkill[j];
				if (pSkill == null || (pSkill.bySkillType != 4 && pSkill.bySkillType != 9))
				{
					continue;
				}
				if (pSkill.byUseType == 4)
				{
					AddAllUnitPassiveBuff(pUnit, pSkill, pUnit.m_pUseSkillLevel[j]);
				}
				else
				{
					pUnit.AddPassiveBuff(pUnit, pSkill, pUnit.m_pUseSkillLevel[j]);
				}
				pUnit.AddLinkPassiveBuff(pSkill, pUnit.m_pUseSkillLevel[j], pUnit);
			}
			for (int j = 0; j < pUnit.m_AddtivePassiveSkillIDs.Count; ++j)
			{
				pUnit.AddPassiveBuff(pUnit, pUnit.m_AddtivePassiveSkillIDs[j], 1);
			}
		}
	}

	/// <summary>
	/// Gives pActor's passive skill to every living unit of its team.
	/// </summary>
	public void AddAllUnitPassiveBuff(GameUnitInfo pActor, SkillData pSkill, int iSkillLevel)
	{
		if (pActor == null || pSkill == null)
		{
			return;
		}
		for (int i = 0; i < m_lstUnits.Count; ++i)
		{
			GameUnitInfo pUnit = m_lstUnits[i];
			if (pUnit.m_iUnitState != 5 && pActor.m_pTeam.IsFriend(pUnit.m_iTeamID))
			{
				pUnit.AddPassiveBuff(pActor, pSkill, iSkillLevel);
			}
		}
	}

	/// <summary>
	/// Puts the battle's global skills on pUnit: skills for friends (identity 1) go on the player's
	/// side, the rest on the enemy side.
	/// </summary>
	public void ApplyGlobalSkills(GameUnitInfo pUnit)
	{
		if (pUnit == null || pUnit.m_iUnitState == 5)
		{
			return;
		}
		for (int i = 0; i < m_lstGlobalSkills.Count; ++i)
		{
			SkillData pSkill = m_lstGlobalSkills[i];
			bool bPlayerSide = pUnit.m_pTeam.IsFriend(PLAYER_TEAM);
			if ((pSkill.byIdentityType == 1) != bPlayerSide)
			{
				continue;
			}
			pUnit.AddBuff(null, pSkill, m_lstGlobalSkillLevels[i]);
		}
	}
}
