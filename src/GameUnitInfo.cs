/*
 * Keeps the battle-side state of one unit and advances it each frame: masked HP and stats, buffs
 * and debuffs, aggro, reserved orders and a small state machine held in m_iUnitState. Update ticks
 * cooldowns and rebuilds every buff flag and stat modifier from m_Buffs through UpdateBuff. It
 * then dispatches on the state: FindUseSkill and UpdateMove walk the unit into range, PlayCasting
 * or PlaySkill start an action, and UpdateCasting or UpdateSkill finish it. Damage and heals all
 * enter through PlayDmg as signed values (negative hurts), which applies reflection, immunities
 * and barriers, lifesteal, rage and force gain, triggers, aggro and death with rewards. HP, stats
 * and stat modifiers are stored XOR-masked with the battle manager's m_iXorKeys, so they are read
 * and written only through the getters and setters, and ChangeXorStat re-masks them under new
 * keys; Create must run first, and m_pBattleMgr and m_pTeam must be set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameUnitInfo
{
	/// <summary>
	/// Member positions match the indexes of m_BuffFlg, which has MAX_COUNT (21) entries:
	/// UpdateBuff sets flags by index from buff abnormal types, and the same members are passed to
	/// PlayBuffEffect when a flag blocks damage or a debuff.
	/// </summary>
	public enum BuffType
	{
		BLOOD_BUFF,
		PDMGIMU_BUFF,
		MDMGIMU_BUFF,
		DMGIMU_BUFF,
		MESIMU_BUFF,
		STURNIMMU_BUFF,
		SHOCKIMMU_BUFF,
		FREEZEIMMU_BUFF,
		BLEEDINGIMMU_BUFF,
		BURNIMMU_BUFF,
		POISONIMMU_BUFF,
		SILENTIMMU_BUFF,
		STONEIMMU_BUFF,
		CLEARDEBUFF_BUFF,
		BARRIERPHYSICAL_BUFF,
		BARRIERMAGICAL_BUFF,
		BARRIERALL_BUFF,
		CHARMIMMU_BUFF,
		PANICIMMU_BUFF,
		AIBORNEIMMU_BUFF,
		KNOCKBACKIMMU_BUFF,
		MAX_COUNT
	}

	/// <summary>
	/// Member positions match the 15 indexes of m_DebuffFlag, which UpdateBuff sets; for example
	/// abnormal type 20 sets index 5 (the CANTMOVE_DEBUFF position), which GetMoveSpeed turns into
	/// a speed of zero.
	/// </summary>
	public enum DebuffType
	{
		STURN_DEBUFF,
		SHOCK_DEBUFF,
		STONE_DEBUFF,
		FREEZE_DEBUFF,
		SILENT_DEBUFF,
		CANTMOVE_DEBUFF,
		KNOCKBACK_DEBUFF,
		AIRBORNE_DEBUFF,
		CLEARBUFF_DEBUFF,
		CHARM_DEBUFF,
		PANIC_DEBUFF,
		PHYSICALMAGICALDMGCHANGE_DEBUFF,
		MAGICALPHYSICALDMGCHANGE_DEBUFF,
		PHYSICALMAGICALDEFCHANGE_DEBUFF,
		MAGICALPHYSICALDEFCHANGE_DEBUFF,
		MAX_COUNT
	}

	/// <summary>
	/// Positions index the 13 entries of m_DebuffMissRate through AddDebuffResistant. The order
	/// differs from DebuffType (AIRBORNE comes before KNOCKBACK here), so an index in one enum does
	/// not carry over to the other.
	/// </summary>
	public enum DebuffMissType
	{
		STURN_MISSRATE,
		SHOCK_MISSRATE,
		STONE_MISSRATE,
		FREEZE_MISSRATE,
		SILENT_MISSRATE,
		CANTMOVE_MISSRATE,
		AIRBORNE_MISSRATE,
		KNOCKBACK_MISSRATE,
		CHARM_MISSRATE,
		PANIC_MISSRATE,
		BLEEDING_MISSRATE,
		BURN_MISSRATE,
		POISON_MISSRATE,
		MAX_COUNT
	}

	/// <summary>
	/// Launch state filled by SetKnockbackOrAirborne and advanced by UpdateAirBorne; times are in
	/// seconds and heights in world units.
	/// </summary>
	public class AirBorneInfo
	{
		public bool bAirBorne;

		public float fAirBorneRemainTime;

		/// <summary>
		/// Highest height reached during the rise; UpdateAirBorne does not show a lower height than
		/// this until the fall phase starts.
		/// </summary>
		public float fY;

		public float fAirBorneTime;

		public float fAirBorneHighY = 1f;

		public float fAirBorneUpTime = 0.2f;

		public float fAirBorneDownTime = 0.2f;
	}

	/// <summary>
	/// Push state filled by SetKnockbackOrAirborne. fPosX and fPosZ hold the start point, and
	/// UpdateKnockback places the unit at start plus the travelled distance each frame instead of
	/// adding steps, so each frame's position depends only on elapsed time.
	/// </summary>
	public class KnockbackInfo
	{
		public bool bKnockback;

		public float fKnockbackDist;

		public float fKnockbackRemainTime;

		public float fKnockbackTime;

		/// <summary>
		/// Push direction in degrees, used with cos for X and minus sin for Z.
		/// </summary>
		public float fKnockbackRot;

		public float fPosX;

		public float fPosZ;
	}

	/// <summary>
	/// One aggro entry per attacking unit UID; AddAggravation creates or grows it, and
	/// SubAggravation drops it once its value goes below zero.
	/// </summary>
	public class AggroInfo
	{
		public int iUID;

		public int iAggro;
	}

	/// <summary>
	/// Presentation unit. PlayBuffEffect, PlayDead and SetPosition are called on it without a null
	/// check in several paths, so it must be set before the unit takes damage, buffs or movement.
	/// </summary>
	public GameUnit m_pControlGameUnit;

	/// <summary>
	/// Set by SetParentUnit. In Update a unit with a parent dies when its timer runs out or the
	/// parent's presentation unit is dead, and IsFriendAttack inherits the parent's charm flag.
	/// </summary>
	public GameUnitInfo m_pParentUnit;

	/// <summary>
	/// Lifetime of a child unit in milliseconds (Update subtracts deltaTime × 1000). It is counted
	/// only while above zero, so zero or a negative value means no time limit.
	/// </summary>
	public float m_fSummerTime;

	public int m_iUID;

	public int m_iTID;

	public int m_iTeamID;

	public int m_iLV;

	public int m_iRare;

	public int m_iGrade;

	public int m_iCreatePhase;

	public int m_iCostumeID;

	/// <summary>
	/// Snapshot made by SaveXorStat: origin stats re-masked with the keys in m_iSaveXorKeys. Both
	/// stay null until SaveXorStat runs, and until then IsCheckGameEndSameStat reports true.
	/// </summary>
	public int[] m_iSaveOriginStats;

	public int[] m_iSaveXorKeys;

	public float m_fMoveSpeed;

	/// <summary>
	/// Fractional speed change summed in UpdateBuff from type 19 params in 1/10000: 2000 gives 0.2,
	/// so a base speed of 3 becomes 3.6 in GetMoveSpeed.
	/// </summary>
	public float m_fAbnormalMoveSpeed;

	/// <summary>
	/// Fraction taken off animation and delay time in GetSkillanimTime; 0.25 turns a 0.8 s
	/// animation into 0.6 s. Summed from abnormal types 18, 49 and 88.
	/// </summary>
	public float m_fAbnormalAttackSpeed;

	/// <summary>
	/// Sum of type 7 params in 1/10000 of HP. UpdateBuff compares it with the previous pass's value
	/// and rescales HP through SettingAbnormalAddHP only when it changes.
	/// </summary>
	public int m_iAbnormalAddHP;

	/// <summary>
	/// Added to a skill's use rate out of 10000 in FindUseSkill; 1000 adds a 10 percent chance.
	/// </summary>
	public int m_iAbnormalAutoSkillUseRate;

	/// <summary>
	/// Reflection ratios in 1/10000 summed in UpdateBuff; PlayDmg checks the all-type value first,
	/// then physical, then magical, and applies at most one of them per hit.
	/// </summary>
	public int m_iAbnormalPhysicalDmgRefrection;

	public int m_iAbnormalMagicalDmgRefrection;

	public int m_iAbnormalDmgRefrection;

	public int m_iAbnormalBlood;

	/// <summary>
	/// Taunt in percent, applied in PlayDmg after integer division by 100, so only its whole
	/// hundreds count: 150 doubles aggro just as 100 does, and 99 adds nothing.
	/// </summary>
	public int m_iAbnormalTaunt;

	/// <summary>
	/// Remaining absorption of each barrier. AddBuff sets it (replacing, not adding) from the
	/// barrier skill's base param; CalDmgaboutBuf subtracts incoming damage, and UpdateBuff removes
	/// the barrier buff once its pool is zero or less.
	/// </summary>
	public int m_iAbnormalBarrierPhysical;

	public int m_iAbnormalBarrierMagical;

	public int m_iAbnormalBarrierAll;

	/// <summary>
	/// Cooldown modifier in 1/10000. UpdateSkillCoolTime subtracts deltaTime × (1 − value/10000)
	/// each frame, so 5000 halves how fast cooldowns drain and −5000 makes them drain 1.5 times as
	/// fast.
	/// </summary>
	public int m_iAdnormalSkillCooltime;

	/// <summary>
	/// Rage and force gain modifiers in 1/10000, applied in AddRagePoint and AddForcePoint.
	/// </summary>
	public int m_iAdnormalRageUpDown;

	public int m_iAdnormalForceUpDown;

	/// <summary>
	/// Summed from type 77 params and floored at −10000 in UpdateBuff.
	/// </summary>
	public int m_iAdnormalHealAmountUpDown;

	/// <summary>
	/// Multipliers in 1/10000 set (the last buff wins) by types 89 to 91. In this class only the
	/// defence pair is read, by GetDefenceStatus.
	/// </summary>
	public int m_iAbnormalDoubleEdgedeSwordPhysicalPower;

	public int m_iAbnormalDoubleEdgedeSwordPhysicalDefence;

	public int m_iAbnormalDoubleEdgedeSwordMagicalPower;

	public int m_iAbnormalDoubleEdgedeSwordMagicalDefence;

	/// <summary>
	/// World point around which UpdateMove builds the flee box; AddBuff sets it to the unit's
	/// position when a type 50 buff is added.
	/// </summary>
	public Vector3 m_vecAbnormalPanicStartPoint;

	/// <summary>
	/// Count of flee points picked since the last type 50 buff; with m_iAbnormalPanicRandomPointIdx
	/// it forms a ring of the last four chosen box edges, indexed by count modulo 4.
	/// </summary>
	public int m_iAbnormalPanicRandomPointCnt;

	/// <summary>
	/// Nine base stats, each stored XOR-masked with the battle manager key of the same index; stat
	/// type n lives at index n − 1. Read through GetStatus or GetOriginStatus.
	/// </summary>
	public int[] m_iOriginStats = new int[9];

	/// <summary>
	/// Per-stat modifiers in 1/10000, masked like m_iOriginStats. Index 0 (stat 1) is set only
	/// through SettingAbnormalAddHP; UpdateBuff zeroes stats 2 to 9 on each pass and sums them
	/// again.
	/// </summary>
	public int[] m_iAbnormalStats = new int[9];

	public int[] m_iAbnormalPanicRandomPointIdx = new int[4];

	/// <summary>
	/// Debuff flags by DebuffType position, rebuilt from scratch on each UpdateBuff pass.
	/// </summary>
	public bool[] m_DebuffFlag = new bool[15];

	/// <summary>
	/// Buff flags by BuffType position, rebuilt from scratch on each UpdateBuff pass.
	/// </summary>
	public bool[] m_BuffFlg = new bool[21];

	/// <summary>
	/// Resist chance per DebuffMissType out of 10000, rebuilt by UpdateBuff and rolled in
	/// GetDebuffMiss.
	/// </summary>
	public int[] m_DebuffMissRate = new int[13];

	/// <summary>
	/// Max HP override, masked with a fixed constant by SetMaxHP. GetMaxHP uses it only while the
	/// stored value is positive; with the default 0 it falls back to status 1.
	/// </summary>
	private long m_iMaxHP;

	/// <summary>
	/// Current HP masked with key 0 of the battle manager, kept in a one-element array so
	/// ChangeXorStat can move it to a new array.
	/// </summary>
	private long[] m_iNowHP = new long[1];

	/// <summary>
	/// Rage and force spent by skills with a nonzero iUseRagePoint or iUseForcePoint; starting such
	/// a skill resets the pool to 0 rather than subtracting the cost.
	/// </summary>
	public int m_iRagePoint;

	public int m_iForcePoint;

	/// <summary>
	/// Running totals: damage is summed as a negative number, heals as a positive one.
	/// </summary>
	public int m_iAccumulateDmg;

	public int m_iAccumulateHeal;

	/// <summary>
	/// Active buffs, debuffs and passives. UpdateBuff recomputes every flag and modifier from this
	/// list, so adding or removing entries takes effect on the next pass.
	/// </summary>
	public List<SBuffInfo> m_Buffs = new List<SBuffInfo>();

	public float[] m_fSkillCoolTimes = new float[2];

	/// <summary>
	/// UID of the unit currently targeted; 0 means none. Set by HitTagetAutoSetting and PlaySkill
	/// and cleared by ResetAggravation.
	/// </summary>
	public int m_iNowTargetUnit;

	public float m_fPosX;

	public float m_fPosZ;

	/// <summary>
	/// Start position set by SceneStartPoint.
	/// </summary>
	public float m_fStartPosX;

	public float m_fStartPosZ;

	/// <summary>
	/// Body radius in world units, added to reach in IsSkillUseableByMove and to the placement
	/// distance of a revive.
	/// </summary>
	public float m_fBodySize;

	public float m_fScaleRate;

	public List<GameUnitInfo.AggroInfo> m_AggravationList = new List<GameUnitInfo.AggroInfo>();

	/// <summary>
	/// Reserve slots indexed by the ReserveInfo constants: RESERVEORDER holds a move or attack
	/// order, RESERVESKILL the skill FindUseSkill picked, RESERVESUMMONSKILL a requested summoner
	/// skill, and MEMORYSKILLINFO the target of the skill being cast or played.
	/// </summary>
	public ReserveInfo[] m_ReserveInfos = new ReserveInfo[ReserveInfo.RESERVEMAX];

	/// <summary>
	/// State dispatched on by Update: 1 idle (set by PlayStop), 2 moving (UpdateMove), 3 casting
	/// (PlayCasting), 4 playing a skill (PlaySkill), 5 dead (Dead).
	/// </summary>
	public int m_iUnitState = 1;

	/// <summary>
	/// Seconds left in the current action; in idle state a new skill is searched for only after it
	/// drops below zero.
	/// </summary>
	public float m_fActionEndTime;

	public List<SkillData> m_pUseSkill = new List<SkillData>();

	public List<int> m_pUseSkillLevel = new List<int>();

	/// <summary>
	/// Parallel to m_pUseSkill and m_pUseSkillLevel by slot index: seconds of cooldown left for
	/// each skill, set when the skill is issued.
	/// </summary>
	public List<float> m_fSkillUseTime = new List<float>();

	/// <summary>
	/// Number of base attacks the unit owns; with the counter PlaySkill cycles 0, 1, 2 after each
	/// base attack, FindUseSkill uses it to pick which base attack slot may fire next.
	/// </summary>
	public int m_iHaveBaseAttackCount;

	public int m_iPlayBaseAttackCount;

	public GameScene m_pNowGameScene;

	public GameBattleManager m_pBattleMgr;

	public GameTeamInfo m_pTeam;

	public SkillTrigger m_pSkillTrigger = new SkillTrigger();

	public int m_iActorMoveBefore;

	public float m_fBeforeRot;

	/// <summary>
	/// Slot index into m_pUseSkill of the skill UpdateSkill is playing.
	/// </summary>
	public int m_iPlaySkillID;

	/// <summary>
	/// Skill movement set by PlaySkill when byMoveFlag is 1: target point, speed in units per
	/// second and seconds of movement left.
	/// </summary>
	public float m_fPlaySkillTargetX;

	public float m_fPlaySkillTargetZ;

	public float m_fPlaySkillMoveSpeed;

	public float m_fPlaySkillAnimTime;

	/// <summary>
	/// Seconds until the next aggro decay step in Update; reset to the client config interval.
	/// </summary>
	public float m_fRemainSubAggravationTime;

	/// <summary>
	/// Set once the kill reward has been made, so PlayDmg makes it only once per unit.
	/// </summary>
	public bool m_bMakeReward;

	/// <summary>
	/// Slot indexes of the base attacks in rotation order, read by FindUseSkill.
	/// </summary>
	public int[] m_iUseBaseAttackSkillID = new int[3];

	/// <summary>
	/// Last unit IsSkillUseableByMove chased and, in m_fMoveCheckTime, when its goal was set
	/// (realtimeSinceStartup); a goal is reused for 0.3 s while chasing the same unit.
	/// </summary>
	protected GameUnitInfo m_pMoveTargetUnit;

	/// <summary>
	/// Shared by two paths: IsSkillUseableByMove stores the cached movement goal here, and
	/// UpdateMove overwrites it with the current position whenever the unit stops moving; abnormal
	/// type 92 measures from it.
	/// </summary>
	public Vector2 m_BeginMovePos;

	protected float m_fMoveCheckTime;

	protected int m_iSkillLoopCount;

	public int[] m_iRewardIndex = new int[10];

	/// <summary>
	/// Seconds a friend helper unit stays in battle; when it runs out in Update the unit leaves as
	/// dead.
	/// </summary>
	public float m_fFriendPlayRemainTime;

	public bool m_isFriendUnit;

	public bool m_bSpawnMyUnit;

	public bool m_bBoss;

	public bool m_bRaidBoss;

	/// <summary>
	/// Raid boss rotation: slot of the selected active skill (−1 when none), the slot to start the
	/// next search from, and seconds until the selected skill may fire.
	/// </summary>
	public int m_iRaidBossSelectSkill = -1;

	public int m_iBeforeRaidBossSkill;

	public float m_fRaidBossSkillTime;

	public bool m_bFriendUnit;

	public bool m_bSkillHit;

	public List<SkillData> m_AddtivePassiveSkillIDs = new List<SkillData>();

	public bool m_bHavePhaseSkill;

	public bool m_bUsePhaseSkill;

	public int m_nRewardGold;

	public int m_iSpawnID = -1;

	private AirBorneInfo m_AirBorneInfo = new AirBorneInfo();

	private KnockbackInfo m_KnockbackInfo = new KnockbackInfo();

	public bool m_bRefreshPassiveSkillHP = true;

	public float m_fStartHPPercent = 1f;

	/// <summary>
	/// Units that named this one as parent through SetParentUnit.
	/// </summary>
	public List<GameUnitInfo> m_lstChildUnit = new List<GameUnitInfo>();

	/// <summary>
	/// Replaces every reserve slot with a new ReserveInfo, dropping any pending order or skill, and
	/// caches the game scene that panic movement and summoner skills use.
	/// </summary>
	public void Create()
	{
		for (int i = 0; i < ReserveInfo.RESERVEMAX; i++)
		{
			m_ReserveInfos[i] = new ReserveInfo();
		}
		m_pNowGameScene = SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;
	}

	/// <summary>
	/// Links both ways by adding this unit to the parent's m_lstChildUnit; a null parent only
	/// clears the link.
	/// </summary>
	public void SetParentUnit(GameUnitInfo pParentUnit)
	{
		m_pParentUnit = pParentUnit;
		m_pParentUnit = pParentUnit;
		if (m_pParentUnit != null)
		{
			m_pParentUnit.m_lstChildUnit.Add(this);
		}
	}

	/// <summary>
	/// Unmasks HP with key 0; the last write must have used the same key, which is why every write
	/// goes through SetHP, SetCompulsionHP or ChangeXorStat.
	/// </summary>
	public long GetHP()
	{
		return m_iNowHP[0] ^ m_pBattleMgr.m_iXorKeys[0];
	}

	/// <summary>
	/// Example: with no override set, a status 1 of 2000 and a +25 percent modifier give 2500.
	/// </summary>
	public long GetMaxHP()
	{
		if (m_iMaxHP > 0)
		{
			return m_iMaxHP ^ 0x7BE;
		}
		return GetStatus(1);
	}

	/// <summary>
	/// Floors at zero but has no upper clamp, unlike SetHP, so HP may briefly exceed max;
	/// ClearAbnormalStatHP relies on this when it strips the HP modifier.
	/// </summary>
	public void SetCompulsionHP(long iHP)
	{
		if (iHP < 0)
		{
			iHP = 0L;
		}
		m_iNowHP[0] = iHP ^ m_pBattleMgr.m_iXorKeys[0];
	}

	/// <summary>
	/// Clamps into [0, GetMaxHP()]: with max 1000, 1200 is stored as 1000 and −50 as 0.
	/// </summary>
	public void SetHP(long iHP)
	{
		if (iHP > GetMaxHP())
		{
			iHP = GetMaxHP();
		}
		else if (iHP < 0)
		{
			iHP = 0L;
		}
		m_iNowHP[0] = iHP ^ m_pBattleMgr.m_iXorKeys[0];
	}

	/// <summary>
	/// Negative values damage: HP 500 plus −700 gives −200, which SetHP stores as 0.
	/// </summary>
	public void AddHP(long iAddHP)
	{
		long iHP = GetHP() + iAddHP;
		SetHP(iHP);
	}

	public void SetMaxHP(long iHP)
	{
		m_iMaxHP = iHP ^ 0x7BE;
	}

	/// <summary>
	/// fPercent is a fraction: 0.5 of a max of 1001 gives 500.5, truncated to 500.
	/// </summary>
	public void SetCompulsionHPByPercent(float fPercent)
	{
		double fHP = (double)fPercent * GetMaxHP();
		SetCompulsionHP((long)fHP);
	}

	public void SetHPByPercent(float fPercent)
	{
		double fHP = (double)fPercent * GetMaxHP();
		SetHP((long)fHP);
	}

	/// <summary>
	/// Uses status 1 with its modifier; SetHP then clamps it to GetMaxHP, so an override below
	/// status 1 wins.
	/// </summary>
	public void SetStartHP()
	{
		int status = GetStatus(1);
		SetHP(status);
	}

	/// <summary>
	/// The bonus is a share in 1/10000 of the incoming points and is truncated: 100 points with
	/// 2000 add 120, with −3000 add 70.
	/// </summary>
	public void AddRagePoint(int iRagePoint)
	{
		float fBonus = 0f;
		if (m_iAdnormalRageUpDown != 0f)
		{
			fBonus = (float)iRagePoint * m_iAdnormalRageUpDown / 10000f;
		}
		m_iRagePoint += iRagePoint + (int)fBonus;
	}

	public void AddForcePoint(int iForcePoint)
	{
		float fBonus = 0f;
		if (m_iAdnormalForceUpDown != 0f)
		{
			fBonus = (float)iForcePoint * m_iAdnormalForceUpDown / 10000f;
		}
		m_iForcePoint += iForcePoint + (int)fBonus;
	}

	/// <summary>
	/// Skill id 0 and ids DataManager cannot find are ignored.
	/// </summary>
	public void AddAdditivePassiveSkill(int iSkillID)
	{
		if (iSkillID != 0)
		{
			SkillData skillData = DataManager.Instance().GetSkillData(iSkillID);
			if (skillData != null)
			{
				m_AddtivePassiveSkillIDs.Add(skillData);
			}
		}
	}

	/// <summary>
	/// Applies at most one branch, in this order: full damage immunity, the immunity matching the
	/// abnormal type (1 to flag 1, 2 to flag 2, 3 to 5 to flags 8 to 10), then the physical,
	/// magical and all-type barriers. Barriers act only on negative values: with 300 left, −500
	/// empties it and returns −200, while −100 leaves 200 and returns 0. PlayDmg calls it only for
	/// negative values.
	/// </summary>
	public int CalDmgaboutBuf(int nDmg, int nAbnoramlType)
	{
		if (m_BuffFlg[3])
		{
			nDmg = 0;
			m_pControlGameUnit.PlayBuffEffect(BuffType.DMGIMU_BUFF);
		}
		else if (m_BuffFlg[1] && nAbnoramlType == 1)
		{
			nDmg = 0;
			m_pControlGameUnit.PlayBuffEffect(BuffType.PDMGIMU_BUFF);
		}
		else if (m_BuffFlg[2] && nAbnoramlType == 2)
		{
			nDmg = 0;
			m_pControlGameUnit.PlayBuffEffect(BuffType.MDMGIMU_BUFF);
		}
		else if (m_BuffFlg[8] && nAbnoramlType == 3)
		{
			nDmg = 0;
			m_pControlGameUnit.PlayBuffEffect(BuffType.MDMGIMU_BUFF);
		}
		else if (m_BuffFlg[9] && nAbnoramlType == 4)
		{
			nDmg = 0;
			m_pControlGameUnit.PlayBuffEffect(BuffType.MDMGIMU_BUFF);
		}
		else if (m_BuffFlg[10] && nAbnoramlType == 5)
		{
			nDmg = 0;
			m_pControlGameUnit.PlayBuffEffect(BuffType.MDMGIMU_BUFF);
		}
		else if (nDmg < 0 && m_BuffFlg[14] && nAbnoramlType == 1)
		{
			m_iAbnormalBarrierPhysical += nDmg;
			if (m_iAbnormalBarrierPhysical >= 0)
			{
				nDmg = 0;
			}
			else
			{
				nDmg = m_iAbnormalBarrierPhysical;
				m_iAbnormalBarrierPhysical = 0;
			}
			m_pControlGameUnit.PlayBuffEffect(BuffType.BARRIERPHYSICAL_BUFF);
		}
		else if (nDmg < 0 && m_BuffFlg[15] && (nAbnoramlType == 2 || nAbnoramlType == 3 || nAbnoramlType == 4 || nAbnoramlType == 5))
		{
			m_iAbnormalBarrierMagical += nDmg;
			if (m_iAbnormalBarrierMagical >= 0)
			{
				nDmg = 0;
			}
			else
			{
				nDmg = m_iAbnormalBarrierMagical;
				m_iAbnormalBarrierMagical = 0;
			}
			m_pControlGameUnit.PlayBuffEffect(BuffType.BARRIERMAGICAL_BUFF);
		}
		else if (nDmg < 0 && m_BuffFlg[16])
		{
			m_iAbnormalBarrierAll += nDmg;
			if (m_iAbnormalBarrierAll >= 0)
			{
				nDmg = 0;
			}
			else
			{
				nDmg = m_iAbnormalBarrierAll;
				m_iAbnormalBarrierAll = 0;
			}
			m_pControlGameUnit.PlayBuffEffect(BuffType.BARRIERALL_BUFF);
		}
		return nDmg;
	}

	/// <summary>
	/// Signed amount: negative values damage, positive ones heal; the returned value is what
	/// remains after immunities and barriers.
	/// </summary>
	public int PlayDmg(int iDmg, GameUnitInfo pActor, SkillData pSkill, int iSkillLevel, int iDmgType, bool bFirstStrike, bool bRefrectionDmg = false, int iAbnoramlType = 1)
	{
		long iPrevHP = GetHP();
		// A skill's own abnormal type replaces the parameter. If the attacker has debuff flag 11,
		// type 1 becomes 2 and types 2 to 5 become 1, and the swapped type is what reflection,
		// immunity and barriers see.
		if (pSkill != null)
		{
			iAbnoramlType = pSkill.byAbnormalType;
			if (pActor != null)
			{
				if (iAbnoramlType == 1 && pActor.m_DebuffFlag[11])
				{
					iAbnoramlType = 2;
				}
				else if ((iAbnoramlType == 2 || iAbnoramlType == 3 || iAbnoramlType == 4 || iAbnoramlType == 5) && pActor.m_DebuffFlag[11])
				{
					iAbnoramlType = 1;
				}
			}
		}
		if (iDmg != 0)
		{
			if (iDmg < 0)
			{
				// Reflection is computed from the hit before barriers and is at least 1: −1000
				// with 1500 reflects −150, and −3 with 1500 still reflects −1. It is skipped for
				// reflected or skill-less hits; PlayRefrectionDmg passes bRefrectionDmg true, so a
				// reflected hit cannot bounce back again.
				if (!bRefrectionDmg && pSkill != null)
				{
					int nDmg = 0;
					int iReflectType = 0;
					if (m_iAbnormalDmgRefrection > 0)
					{
						nDmg = -Math.Max(1, (int)((float)(-iDmg) * m_iAbnormalDmgRefrection * 0.0001f));
						iReflectType = 0;
					}
					else if (m_iAbnormalPhysicalDmgRefrection > 0 && iAbnoramlType == 1)
					{
						nDmg = -Math.Max(1, (int)((float)(-iDmg) * m_iAbnormalPhysicalDmgRefrection * 0.0001f));
						iReflectType = 1;
					}
					else if (m_iAbnormalMagicalDmgRefrection > 0 && iAbnoramlType == 2)
					{
						nDmg = -Math.Max(1, (int)((float)(-iDmg) * m_iAbnormalMagicalDmgRefrection * 0.0001f));
						iReflectType = 2;
					}
					if (nDmg != 0 && pActor != null)
					{
						PlayRefrectionDmg(nDmg, pActor, iReflectType, iAbnoramlType);
					}
				}
				// Immunities and barriers run after reflection, so a fully absorbed hit still
				// reflects.
				iDmg = CalDmgaboutBuf(iDmg, iAbnoramlType);
				// Lifesteal heals the attacker through PlayBloodDmg by a 1/10000 share of the hit
				// after barriers, at least 1: −1000 with 2000 heals 200. A blood buff on the
				// attacker and an abnormal type 44 skill each add their own heal, and reflected
				// hits are excluded.
				if (!bRefrectionDmg && iDmg != 0)
				{
					int iBloodHeal = 0;
					if (pActor.m_BuffFlg[0] && iDmg < 0 && pActor != null)
					{
						iBloodHeal = Math.Max(1, (int)((float)(-iDmg) * (pActor.m_iAbnormalBlood * 0.0001f)));
						if (iBloodHeal > 0 && pActor != null)
						{
							PlayBloodDmg(iBloodHeal, pActor);
							m_pControlGameUnit.PlayBuffEffect(BuffType.BLOOD_BUFF);
						}
					}
					if (pSkill.byAbnormalType == 44 && iDmg < 0 && pActor != null)
					{
						iBloodHeal = Math.Max(1, (int)((float)(-iDmg) * (pSkill.GetActionBaseParam2(iSkillLevel) * 0.0001f)));
						if (iBloodHeal > 0 && pActor != null)
						{
							PlayBloodDmg(iBloodHeal, pActor);
							m_pControlGameUnit.PlayBuffEffect(BuffType.BLOOD_BUFF);
						}
					}
				}
			}
			// Rage and force are given only for a first-strike hit that does damage and has an
			// attacker. For skill type 1 the victim gains hit rage (critical rage when iDmgType is
			// 2) and the attacker force; for other types only the victim gains skill-hit rage. The
			// attacker gains attack rage in every case, and pSkill must not be null on this path.
			ClientConfig clientCofing = DataManager.Instance().m_pClientCofing;
			if (pActor != null && iDmg < 0 && bFirstStrike)
			{
				if (pSkill.bySkillType == 1)
				{
					if (iDmgType == 2)
					{
						AddRagePoint(DataManager.Instance().m_pClientCofing.m_iRageCriticalHitPoint);
						pActor.AddForcePoint(DataManager.Instance().m_pClientCofing.m_iForceCriticalAttackPoint);
					}
					else
					{
						AddRagePoint(DataManager.Instance().m_pClientCofing.m_iRageHitPoint);
						pActor.AddForcePoint(DataManager.Instance().m_pClientCofing.m_iForceAttackPoint);
					}
				}
				else
				{
					AddRagePoint(DataManager.Instance().m_pClientCofing.m_iRageSkillHitPoint);
				}
				pActor.AddRagePoint(DataManager.Instance().m_pClientCofing.m_iRageAttackPoint);
			}
			// Living units apply the change, but while the battle manager is between phases or the
			// game has ended only heals apply. A unit already in state 5 is held at 0.
			if (m_iUnitState != 5)
			{
				if (!m_pBattleMgr.m_bNextPhaseUpdate && !m_pBattleMgr.m_bEndGame)
				{
					AddHP(iDmg);
				}
				else if (iDmg > 0)
				{
					AddHP(iDmg);
				}
				long iNowHP = GetHP();
				// The HP-loss trigger fires only when HP actually dropped and the unit is still
				// alive.
				if (iNowHP > 0 && iDmg < 0 && iPrevHP != iNowHP)
				{
					m_pSkillTrigger.Setting_HPPerDown(iPrevHP, iNowHP, (pActor != null) ? pActor.m_iUID : -1);
				}
				if (iPrevHP > 0 && iNowHP <= 0)
				{
					SetHP(0L);
				}
				// The hit trigger needs a living attacker and a first strike.
				if (bFirstStrike && iDmg < 0 && pActor != null && pActor.m_iUnitState != 5)
				{
					m_pSkillTrigger.Setting_Hit(pActor.m_iUID);
				}
			}
			else
			{
				SetHP(0L);
			}
			if (iDmg != 0)
			{
				m_pBattleMgr.AddBattlePlayInfo(this, pActor, pSkill, iDmg);
			}
			// At zero HP the unit whose summoner skill is playing (m_iUseSummonerID) is kept at 1
			// HP instead of dying.
			if (GetHP() <= 0)
			{
				if (m_pBattleMgr.m_iUseSummonerID != 0 && m_pBattleMgr.m_iUseSummonerID == m_iUID)
				{
					SetHP(1L);
				}
				else
				{
					// Dead zeroes rage and force, so they are saved here and put back only if HP
					// is above zero again at the check below.
					int iRagePoint = m_iRagePoint;
					int iForcePoint = m_iForcePoint;
					if (m_iUnitState != 5)
					{
						Dead();
						if (iPrevHP > 0)
						{
							m_pSkillTrigger.Setting_Dead((pActor != null) ? pActor.m_iUID : -1);
							if (pActor != null && pActor.m_iUnitState != 5)
							{
								pActor.m_pSkillTrigger.Setting_Kill(m_iUID);
							}
						}
						if (GetHP() <= 0 && pActor != null)
						{
							pActor.AddForcePoint(DataManager.Instance().m_pClientCofing.m_iForceDeadPoint);
							pActor.AddRagePoint(DataManager.Instance().m_pClientCofing.m_iRageDeadPoint);
						}
					}
					if (GetHP() <= 0)
					{
						// m_bMakeReward makes the reward and DeadReward happen once per unit even
						// if more hits land at zero HP.
						if (!m_bMakeReward)
						{
							m_bMakeReward = true;
							m_pBattleMgr.MakeReward(this, m_iRewardIndex);
							if (m_pControlGameUnit != null)
							{
								m_pControlGameUnit.DeadReward();
							}
						}
					}
					else
					{
						m_iRagePoint = iRagePoint;
						m_iForcePoint = iForcePoint;
					}
				}
			}
			else
			{
				// A surviving unit hit by an enemy gains aggro toward it equal to the hit as a
				// truncated percentage of max HP: 250 damage on 1000 max adds 25. Skills of type 7
				// add no aggro.
				if (GetHP() >= GetMaxHP())
				{
					SetHP(GetMaxHP());
				}
				if (iDmg != 0)
				{
					if (iDmg < 0)
					{
						if (pActor != null && !m_pTeam.IsFriend(pActor.m_pTeam.m_iTeamID))
						{
							int iAggravation = (int)((float)(-iDmg) / GetMaxHP() * 100f);
							if (pActor.m_iAbnormalTaunt != 0)
							{
								iAggravation += iAggravation * (pActor.m_iAbnormalTaunt / 100);
							}
							if (iAggravation > 0 && (pSkill == null || pSkill.bySkillType != 7))
							{
								AddAggravation(pActor.m_iUID, iAggravation);
							}
						}
					}
				}
			}
			if (iDmg < 0)
			{
				m_iAccumulateDmg += iDmg;
			}
			else
			{
				m_iAccumulateHeal += iDmg;
			}
		}
		// Side effects roll against 10000: GetActionPlayRate ≥ Random.Range(0, 10000), which draws
		// 0 to 9999, so 10000 always fires and 0 fires only on a roll of 0. A hit with iDmgType 1
		// never triggers them, and they run even when the hit was reduced to 0.
		if (bFirstStrike && pSkill != null && iDmgType != 1 && pSkill.GetActionPlayRate(iSkillLevel) >= UnityEngine.Random.Range(0, 10000))
		{
			PlayFirstSkillEffect(pSkill, iSkillLevel, pActor, null);
		}
		return iDmg;
	}

	/// <summary>
	/// Rolls 0 to 9999 and reports a resist when the roll is below the matching miss rate: 2500
	/// resists a quarter of the time and 10000 or more always. Abnormal types not listed never
	/// miss. Types 38 and 39 map to rates 3 and 2, matching the flags UpdateBuff sets for them.
	/// </summary>
	public bool GetDebuffMiss(SkillData pSkill)
	{
		int value = UnityEngine.Random.Range(0, 10000);
		switch (pSkill.byAbnormalType)
		{
		case 36:
			if (value < m_DebuffMissRate[0])
			{
				return true;
			}
			break;
		case 37:
			if (value < m_DebuffMissRate[1])
			{
				return true;
			}
			break;
		case 39:
			if (value < m_DebuffMissRate[2])
			{
				return true;
			}
			break;
		case 38:
			if (value < m_DebuffMissRate[3])
			{
				return true;
			}
			break;
		case 40:
			if (value < m_DebuffMissRate[4])
			{
				return true;
			}
			break;
		case 20:
			if (value < m_DebuffMissRate[5])
			{
				return true;
			}
			break;
		case 60:
			if (value < m_DebuffMissRate[6])
			{
				return true;
			}
			break;
		case 47:
			if (value < m_DebuffMissRate[7])
			{
				return true;
			}
			break;
		case 49:
			if (value < m_DebuffMissRate[8])
			{
				return true;
			}
			break;
		case 50:
			if (value < m_DebuffMissRate[9])
			{
				return true;
			}
			break;
		case 3:
			if (value < m_DebuffMissRate[10])
			{
				return true;
			}
			break;
		case 4:
			if (value < m_DebuffMissRate[11])
			{
				return true;
			}
			break;
		case 5:
			if (value < m_DebuffMissRate[12])
			{
				return true;
			}
			break;
		}
		return false;
	}

	/// <summary>
	/// Timed skills become buffs on living units; on a dead unit only knockback (47) and airborne
	/// (60) still move it. Untimed skills run through PlaySkillExceptDmg. The linked skill is then
	/// rolled separately and, if it passes, applied recursively at the same level, so a chain ends
	/// at the first missing skill, use type other than 0, or failed roll.
	/// </summary>
	public void PlayFirstSkillEffect(SkillData pSkill, int iSkillLevel, GameUnitInfo pActor, SkillAdditionalData pAdditional)
	{
		if (pSkill == null)
		{
			return;
		}
		if (pSkill.GetHoldingTime(iSkillLevel) > 0)
		{
			if (m_iUnitState != 5)
			{
				AddBuff(pActor, pSkill, iSkillLevel);
			}
			else if (pSkill.byAbnormalType == 60 || pSkill.byAbnormalType == 47)
			{
				SetKnockbackOrAirborne(pActor, pSkill, iSkillLevel, pAdditional);
			}
		}
		else
		{
			PlaySkillExceptDmg(pSkill, iSkillLevel, pActor);
		}
		// For a timed knockback or airborne link, the link's additional data replaces pAdditional;
		// otherwise the caller's value is passed on.
		SkillData skillData = DataManager.Instance().GetSkillData(pSkill.iLinkSkillTID);
		if (skillData != null && skillData.byUseType == 0 && skillData.GetActionPlayRate(iSkillLevel) >= UnityEngine.Random.Range(0, 10000))
		{
			if (skillData.GetHoldingTime(iSkillLevel) > 0)
			{
				if (skillData.byAbnormalType == 60 || skillData.byAbnormalType == 47)
				{
					pAdditional = DataManager.Instance().GetSkillAdditionalData(skillData.iSkillAdditionalTID);
				}
			}
			PlayFirstSkillEffect(skillData, iSkillLevel, pActor, pAdditional);
		}
	}

	/// <summary>
	/// Zeroes HP, rage and force and sets state 5 before the battle manager cleanup, then clears
	/// buffs and aggro. It does not check whether the unit was already dead; PlayDmg and Update
	/// call it only for units not yet in state 5.
	/// </summary>
	public void Dead()
	{
		SetHP(0L);
		m_iRagePoint = 0;
		m_iForcePoint = 0;
		m_iUnitState = 5;
		// Only units on a team friendly to team 1 have queued skills removed from the game UI.
		if (m_pTeam.IsFriend(1))
		{
			GameUI gameUI = UIManager.Instance().GetUI("GameUI") as GameUI;
			if (gameUI != null)
			{
				gameUI.ReserveSkillRemove(this);
			}
		}
		m_pBattleMgr.DeleteAggravation(this);
		m_pBattleMgr.RemoveUnitPassiveSkill(this);
		m_pBattleMgr.SetDeadUnit(m_pControlGameUnit);
		ResetBuff();
		ResetAggravation();
		m_pControlGameUnit.PlayDead();
		if (m_pBattleMgr.m_iUseSummonerID == m_iUID)
		{
			m_pBattleMgr.m_iUseSummonerID = 0;
		}
		// The kill count counts only units with neither m_bFriendUnit nor m_bSpawnMyUnit set.
		if (!m_bFriendUnit && !m_bSpawnMyUnit)
		{
			LogManager.m_pPlayEndData.AddKillCount();
		}
	}

	/// <summary>
	/// The second coordinate is stored as Z; positions here live on the X/Z plane.
	/// </summary>
	public void SceneStartPoint(float x, float y)
	{
		m_fStartPosX = x;
		m_fStartPosZ = y;
	}

	public void ResetAggravation()
	{
		m_iNowTargetUnit = 0;
		m_AggravationList.Clear();
	}

	/// <summary>
	/// Deactivates every reserve slot, including the memory slot of a skill being cast.
	/// </summary>
	public void ResetOrder()
	{
		for (int i = 0; i < ReserveInfo.RESERVEMAX; i++)
		{
			m_ReserveInfos[i].bActive = false;
		}
	}

	/// <summary>
	/// The first entry in an empty list restarts the decay timer. An entry already above 100 grows
	/// by half the amount, integer-divided: 120 plus 30 becomes 135, while 90 plus 30 becomes 120.
	/// </summary>
	public void AddAggravation(int iUID, int iAggravationPercent)
	{
		if (m_AggravationList.Count == 0)
		{
			m_fRemainSubAggravationTime = DataManager.Instance().m_pClientCofing.m_fAggravationCheckTime;
		}
		for (int i = 0; i < m_AggravationList.Count; i++)
		{
			if (m_AggravationList[i].iUID == iUID)
			{
				if (m_AggravationList[i].iAggro > 100)
				{
					m_AggravationList[i].iAggro += iAggravationPercent / 2;
				}
				else
				{
					m_AggravationList[i].iAggro += iAggravationPercent;
				}
				return;
			}
		}
		GameUnitInfo.AggroInfo aggroInfo = new GameUnitInfo.AggroInfo();
		aggroInfo.iUID = iUID;
		aggroInfo.iAggro = iAggravationPercent;
		m_AggravationList.Add(aggroInfo);
	}

	/// <summary>
	/// Removes the first entry for the UID and reports whether one existed.
	/// </summary>
	public bool RemoveAggravation(int iUID)
	{
		for (int i = 0; i < m_AggravationList.Count; i++)
		{
			if (m_AggravationList[i].iUID == iUID)
			{
				m_AggravationList.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Entries are removed only once they drop below zero, so exactly 0 stays: 10 minus 15 removes
	/// the entry, 10 minus 10 keeps it at 0.
	/// </summary>
	public void SubAggravation(int iUID, int iAggravationPercent)
	{
		for (int i = 0; i < m_AggravationList.Count; i++)
		{
			if (m_AggravationList[i].iUID == iUID)
			{
				m_AggravationList[i].iAggro -= iAggravationPercent;
				if (m_AggravationList[i].iAggro < 0)
				{
					m_AggravationList.RemoveAt(i);
					return;
				}
			}
		}
	}

	/// <summary>
	/// Hits the attacker back with this unit as the source and bRefrectionDmg true, which skips
	/// further reflection and lifesteal; iType picks the effect shown on this unit (0 all, 1
	/// physical, 2 magical).
	/// </summary>
	public void PlayRefrectionDmg(int iDmg, GameUnitInfo pTarget, int iType, int iAbnormalType)
	{
		iDmg = pTarget.PlayDmg(iDmg, this, null, 1, 0, bFirstStrike: false, bRefrectionDmg: true);
		if (iDmg != 0 && pTarget.m_pControlGameUnit != null)
		{
			pTarget.m_pControlGameUnit.PlayDmg(iDmg, null, 0, bIsBerserkerUnit: false);
		}
		m_pControlGameUnit.PlayRefrectionBuffEffect(iType);
	}

	/// <summary>
	/// Applies a positive lifesteal amount to pTarget, normally the attacker, as a heal through
	/// PlayDmg; bRefrectionDmg true keeps it from reflecting or stealing life again.
	/// </summary>
	public void PlayBloodDmg(int iDmg, GameUnitInfo pTarget)
	{
		if (pTarget == null)
		{
			return;
		}
		iDmg = pTarget.PlayDmg(iDmg, this, null, 1, 0, bFirstStrike: false, bRefrectionDmg: true);
		if (iDmg != 0 && pTarget.m_pControlGameUnit != null)
		{
			pTarget.m_pControlGameUnit.PlayDmg(iDmg, null, 0, bIsBerserkerUnit: false);
		}
	}

	/// <summary>
	/// Effects without damage. pActor may be null only for skill types 5 and 6, and the revive case
	/// also reads pActor's position.
	/// </summary>
	public void PlaySkillExceptDmg(SkillData pSkill, int iSkillLevel, GameUnitInfo pActor)
	{
		if (pSkill == null || (pActor == null && pSkill.bySkillType != 6 && pSkill.bySkillType != 5))
		{
			return;
		}
		byte byAbnormalType = (byte)pSkill.byAbnormalType;
		switch (byAbnormalType)
		{
		case 24:
		case 61:
			if (m_iUnitState != 5)
			{
				ClearMesDebuff();
				m_pControlGameUnit.PlaySkillHitEffect(pSkill);
			}
			break;
		case 41:
			if (m_iUnitState != 5)
			{
				ClearBuff();
				m_pControlGameUnit.PlaySkillHitEffect(pSkill);
			}
			break;
		case 42:
			if (m_iUnitState != 5)
			{
				ClearMesDebuff();
				m_pControlGameUnit.PlaySkillHitEffect(pSkill);
			}
			break;
		// Revive works only on a dead unit before the game ends. State goes back to idle before
		// the battle manager refreshes passives and applies global skills.
		case 45:
			if (m_pBattleMgr.m_bEndGame || m_iUnitState != 5)
			{
				break;
			}
			m_iUnitState = 1;
			m_pBattleMgr.RefreshPassiveSkill();
			m_pBattleMgr.ApplyGlobalSkills(this);
			{
				// Revive HP is a 1/10000 share of status 1: 2000 with a param of 5000 gives 1000.
				// A value above max becomes max and a negative one becomes 1.
				int iStat = (int)(GetStatus(1) * (pSkill.GetActionBaseParam(iSkillLevel) * 0.0001f));
				if (iStat > GetMaxHP())
				{
					SetHP(GetMaxHP());
				}
				else if (iStat < 0)
				{
					SetHP(1L);
				}
				else
				{
					SetHP(iStat);
				}
				m_pControlGameUnit.PlayRevive();
				// The revived unit is placed next to the actor, at the sum of both body sizes
				// along the actor's facing toward it; the angle from AbsRot(rotation − 90) is used
				// with cos for X and minus sin for Z, as elsewhere in this class.
				float fAngle = m_pBattleMgr.AbsRot(pActor.m_pControlGameUnit.RotateTowardsPosition(new Vector3(m_fPosX, 0f, m_fPosZ)) - 90f);
				float fDist = m_fBodySize + pActor.m_fBodySize;
				m_fPosX = pActor.m_fPosX + Mathf.Cos(fAngle * ((float)Math.PI / 180f)) * fDist;
				m_fPosZ = pActor.m_fPosZ - Mathf.Sin(fAngle * ((float)Math.PI / 180f)) * fDist;
				m_pControlGameUnit.SetPosition(m_fPosX, 0f, m_fPosZ);
				m_pControlGameUnit.PlaySkillHitEffect(pSkill);
			}
			break;
		// Cuts cooldowns or refunds costs of the skills whose type equals param2 read at level 0.
		// Cooldown-only skills lose a share of their full cooldown: 10000 ms with 3000 takes 3 s
		// off, floored at 0. Skills with costs gain that share of the cost instead: a 100 rage
		// cost with 3000 adds 30 rage.
		case 78:
		{
			int iSkillType = (int)pSkill.GetActionBaseParam2(0);
			for (int i = 0; i < m_pUseSkill.Count; i++)
			{
				if (m_pUseSkill[i] == null)
				{
					continue;
				}
				if (iSkillType == m_pUseSkill[i].bySkillType)
				{
					if (m_pUseSkill[i].iUseRagePoint == 0 && m_pUseSkill[i].iUseForcePoint == 0)
					{
						m_fSkillUseTime[i] -= m_pUseSkill[i].iCoolingTime * 0.001f * pSkill.GetActionBaseParam(iSkillLevel) / 10000f;
						if (m_fSkillUseTime[i] <= 0f)
						{
							m_fSkillUseTime[i] = 0f;
						}
					}
					else
					{
						if (m_pUseSkill[i].iUseRagePoint > 0)
						{
							m_iRagePoint += (int)(m_pUseSkill[i].iUseRagePoint * pSkill.GetActionBaseParam(iSkillLevel) / 10000f);
						}
						if (m_pUseSkill[i].iUseForcePoint > 0)
						{
							m_iForcePoint += (int)(m_pUseSkill[i].iUseForcePoint * pSkill.GetActionBaseParam(iSkillLevel) / 10000f);
						}
					}
				}
			}
			m_pControlGameUnit.PlaySkillHitEffect(pSkill);
			break;
		}
		}
	}

	/// <summary>
	/// Ticks every cooldown still above zero by the raw frame time less the modifier share: with
	/// 5000 a cooldown drains at half speed. The raid boss timer also ticks while a skill is
	/// selected. Timers may end slightly below zero.
	/// </summary>
	public void UpdateSkillCoolTime()
	{
		int i = 0;
		float fCoolTimeAdjust = 0f;
		if (m_iAdnormalSkillCooltime != 0)
		{
			fCoolTimeAdjust = 0f - Time.deltaTime * m_iAdnormalSkillCooltime / 10000f;
		}
		for (; i < m_pUseSkill.Count; i++)
		{
			if (!(m_fSkillUseTime[i] <= 0f))
			{
				m_fSkillUseTime[i] -= Time.deltaTime + fCoolTimeAdjust;
			}
		}
		if (m_iRaidBossSelectSkill != -1)
		{
			m_fRaidBossSkillTime -= Time.deltaTime + fCoolTimeAdjust;
		}
	}

	/// <summary>
	/// bUpdateBuff gates cooldowns, UpdateBuff and aggro decay; the summon-reserve check, the state
	/// machine and the lifetime timers run on every call.
	/// </summary>
	public void Update(bool bUpdateBuff)
	{
		if (bUpdateBuff)
		{
			UpdateSkillCoolTime();
			UpdateBuff();
			// Every m_fAggravationCheckTime seconds each entry loses m_iAggravationSubValue.
			if (m_AggravationList.Count > 0)
			{
				m_fRemainSubAggravationTime -= Time.deltaTime;
				if (m_fRemainSubAggravationTime <= 0f)
				{
					for (int i = 0; i < m_AggravationList.Count; i++)
					{
						SubAggravation(m_AggravationList[i].iUID, DataManager.Instance().m_pClientCofing.m_iAggravationSubValue);
					}
					m_fRemainSubAggravationTime = DataManager.Instance().m_pClientCofing.m_fAggravationCheckTime;
				}
			}
		}
		// A requested summoner skill is dropped once any control debuff (IsMesDebuff) is on the
		// unit.
		if (m_ReserveInfos[ReserveInfo.RESERVESUMMONSKILL].bActive)
		{
			for (int j = 0; j < m_Buffs.Count; j++)
			{
				if (m_Buffs[j].pBuffSkill != null && IsMesDebuff((byte)m_Buffs[j].pBuffSkill.byAbnormalType))
				{
					GameUI gameUI = (GameUI)UIManager.Instance().GetUI("GameUI");
					if (gameUI != null)
					{
						gameUI.InitSkillAreaImagePostion();
					}
					m_ReserveInfos[ReserveInfo.RESERVESUMMONSKILL].bActive = false;
					m_pControlGameUnit.ClearReserveSkill();
					break;
				}
			}
		}
		// While IsUpdateEnable is false the unit does nothing; a pending summoner skill is dropped
		// and m_bUsePhaseSkill is set, which lets IsEndPhaseSkill report this unit as done.
		if (!IsUpdateEnable())
		{
			if (m_ReserveInfos[ReserveInfo.RESERVESUMMONSKILL].bActive)
			{
				m_ReserveInfos[ReserveInfo.RESERVESUMMONSKILL].bActive = false;
				m_pControlGameUnit.ClearReserveSkill();
			}
			m_bUsePhaseSkill = true;
		}
		else
		{
			if (m_iUnitState == 1)
			{
				// The idle wait uses GetDeltaTime, capped at 0.1 s. When it ends, a found skill is
				// started through UpdateMove in the same frame.
				m_fActionEndTime -= GetDeltaTime();
				if (m_fActionEndTime < 0f)
				{
					bool bFindSkill = false;
					bFindSkill = ((!m_bRaidBoss) ? FindUseSkill() : FindUseRaidBossSkill());
					if (bFindSkill)
					{
						m_iActorMoveBefore = 0;
						UpdateMove();
					}
				}
			}
			else if (m_iUnitState == 2)
			{
				UpdateMove();
			}
			else if (m_iUnitState == 4)
			{
				UpdateSkill();
			}
			else if (m_iUnitState == 3)
			{
				UpdateCasting();
			}
			// A child dies when its lifetime crosses zero or its parent's presentation unit is
			// dead.
			if (m_pParentUnit != null)
			{
				bool bDie = false;
				if (m_fSummerTime > 0f)
				{
					m_fSummerTime -= Time.deltaTime * 1000f;
					if (m_fSummerTime <= 0f)
					{
						bDie = true;
					}
				}
				if (m_pParentUnit.m_pControlGameUnit.IsDead())
				{
					bDie = true;
				}
				if (bDie)
				{
					Dead();
				}
			}
			// The helper timer pauses while a summoner skill plays or after the game ends. On
			// expiry the unit goes to state 5 without Dead, so no reward, kill count or buff reset
			// happens.
			if (m_fFriendPlayRemainTime > 0f && !m_pBattleMgr.m_bEndGame && m_pBattleMgr.m_iUseSummonerID == 0)
			{
				m_fFriendPlayRemainTime -= Time.deltaTime;
				if (m_fFriendPlayRemainTime <= 0f)
				{
					m_fFriendPlayRemainTime = 0f;
					m_iUnitState = 5;
					m_pBattleMgr.RemoveUnitPassiveSkill(this);
					GameScene gameScene = SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;
					if (gameScene != null)
					{
						m_pControlGameUnit.FriendDead();
					}
				}
			}
		}
	}

	public bool IsAirborneOrKnockBack()
	{
		if (!m_AirBorneInfo.bAirBorne && !m_KnockbackInfo.bKnockback)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Moves the unit along the push direction over fKnockbackTime seconds; the last frame snaps to
	/// the full distance and ends the push.
	/// </summary>
	public void UpdateKnockback()
	{
		if (!m_KnockbackInfo.bKnockback)
		{
			return;
		}
		m_KnockbackInfo.fKnockbackRemainTime -= Time.deltaTime;
		float fDist = 0f;
		if (m_KnockbackInfo.fKnockbackRemainTime <= 0f)
		{
			fDist = m_KnockbackInfo.fKnockbackDist;
			m_KnockbackInfo.bKnockback = false;
		}
		else
		{
			// Distance follows d = v0·t + a·t²/2 with v0 fixed at 9.8 and a chosen so d reaches
			// fKnockbackDist at the end: for 2 units in 0.5 s, a = (2 − 4.9)/0.5/0.25 = −23.2,
			// giving 1.725 units at 0.25 s and 2 at 0.5 s.
			float fAccel = (m_KnockbackInfo.fKnockbackDist - 9.8f * m_KnockbackInfo.fKnockbackTime) / 0.5f / (m_KnockbackInfo.fKnockbackTime * m_KnockbackInfo.fKnockbackTime);
			float fElapsed = m_KnockbackInfo.fKnockbackTime - m_KnockbackInfo.fKnockbackRemainTime;
			fDist = 9.8f * fElapsed + 0.5f * fAccel * fElapsed * fElapsed;
		}
		if (fDist > m_KnockbackInfo.fKnockbackDist)
		{
			fDist = m_KnockbackInfo.fKnockbackDist;
		}
		// Position is start plus distance, clamped into the battle manager's X and Z bounds.
		m_fPosX = m_KnockbackInfo.fPosX + Mathf.Cos(m_KnockbackInfo.fKnockbackRot * ((float)Math.PI / 180f)) * fDist;
		m_fPosZ = m_KnockbackInfo.fPosZ - Mathf.Sin(m_KnockbackInfo.fKnockbackRot * ((float)Math.PI / 180f)) * fDist;
		if (m_fPosZ < m_pBattleMgr.fLowZ)
		{
			m_fPosZ = m_pBattleMgr.fLowZ;
		}
		if (m_fPosZ > m_pBattleMgr.fHighZ)
		{
			m_fPosZ = m_pBattleMgr.fHighZ;
		}
		if (m_fPosX < m_pBattleMgr.fLowX)
		{
			m_fPosX = m_pBattleMgr.fLowX;
		}
		if (m_fPosX > m_pBattleMgr.fHighX)
		{
			m_fPosX = m_pBattleMgr.fHighX;
		}
		m_pControlGameUnit.SetPosition(m_fPosX, 0f, m_fPosZ);
	}

	/// <summary>
	/// Three phases over fAirBorneTime: a rise over fAirBorneUpTime, a hold at fAirBorneHighY, then
	/// a fall over fAirBorneDownTime. Only the shown height changes; m_fPosX and m_fPosZ stay.
	/// </summary>
	public void UpdateAirBorne()
	{
		if (!m_AirBorneInfo.bAirBorne)
		{
			return;
		}
		// Elapsed time is taken before this frame's delta is subtracted, so each phase is judged
		// on the previous frame's time.
		float fElapsed = m_AirBorneInfo.fAirBorneTime - m_AirBorneInfo.fAirBorneRemainTime;
		m_AirBorneInfo.fAirBorneRemainTime -= Time.deltaTime;
		float fY = 0f;
		if (m_AirBorneInfo.fAirBorneRemainTime <= 0f)
		{
			m_AirBorneInfo.bAirBorne = false;
		}
		else if (fElapsed < m_AirBorneInfo.fAirBorneUpTime)
		{
			// The rise uses the same fit as the knockback with height in place of distance: for
			// height 1 over 0.2 s, a = −48, giving 0.74 at 0.1 s and 1.0 at 0.2 s. The stored peak
			// keeps the height from going down during the rise.
			float fUpAccel = (m_AirBorneInfo.fAirBorneHighY - 9.8f * m_AirBorneInfo.fAirBorneUpTime) / 0.5f / (m_AirBorneInfo.fAirBorneUpTime * m_AirBorneInfo.fAirBorneUpTime);
			fY = 9.8f * fElapsed + 0.5f * fUpAccel * fElapsed * fElapsed;
			if (m_AirBorneInfo.fY < fY)
			{
				m_AirBorneInfo.fY = fY;
			}
			else
			{
				fY = m_AirBorneInfo.fY;
			}
		}
		else if (m_AirBorneInfo.fAirBorneTime - m_AirBorneInfo.fAirBorneDownTime < fElapsed)
		{
			// The fall drops from the peak as H − H·(t/Td)²: height 1, down time 0.2 s and 0.1 s
			// left give 0.75, floored at 0.
			fElapsed = m_AirBorneInfo.fAirBorneDownTime - m_AirBorneInfo.fAirBorneRemainTime;
			float fDownAccel = (m_AirBorneInfo.fAirBorneHighY - 0f * m_AirBorneInfo.fAirBorneDownTime) / 0.5f / (m_AirBorneInfo.fAirBorneDownTime * m_AirBorneInfo.fAirBorneDownTime);
			fY = m_AirBorneInfo.fAirBorneHighY - (0f * fElapsed + 0.5f * fDownAccel * fElapsed * fElapsed);
			if (fY < 0f)
			{
				fY = 0f;
			}
			m_AirBorneInfo.fY = fY;
		}
		else
		{
			fY = m_AirBorneInfo.fAirBorneHighY;
			m_AirBorneInfo.fY = fY;
		}
		m_pControlGameUnit.SetPosition(m_fPosX, fY, m_fPosZ);
	}

	/// <summary>
	/// Caps a long frame at 0.1 s so one hitch cannot push actions or movement far: a 0.5 s frame
	/// counts as 0.1 s. Cooldowns, buffs and knockback use the raw Time.deltaTime instead.
	/// </summary>
	public float GetDeltaTime()
	{
		if (Time.deltaTime > 0.1f)
		{
			return 0.1f;
		}
		return Time.deltaTime;
	}

	/// <summary>
	/// Sets how far the first summoner skill (type 3) is charged, clamped to 0..1: a rage cost of
	/// 200 at 0.5 sets rage to 100, and a 20000 ms cooldown at 0.25 leaves 15 s.
	/// </summary>
	public void SetSummonerSkillPoint(float fPercent)
	{
		if (fPercent < 0f)
		{
			fPercent = 0f;
		}
		else if (fPercent > 1f)
		{
			fPercent = 1f;
		}
		for (int i = 0; i < m_pUseSkill.Count; i++)
		{
			if (m_pUseSkill[i] != null && m_pUseSkill[i].bySkillType == 3)
			{
				if (m_pUseSkill[i].iUseRagePoint > 0)
				{
					m_iRagePoint = (int)(m_pUseSkill[i].iUseRagePoint * fPercent);
				}
				else if (m_pUseSkill[i].iUseForcePoint > 0)
				{
					m_iForcePoint = (int)(m_pUseSkill[i].iUseForcePoint * fPercent);
				}
				else
				{
					float fCoolTime = m_pUseSkill[i].iCoolingTime * 0.001f;
					m_fSkillUseTime[i] = fCoolTime - fCoolTime * fPercent;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Returns the share still missing for the first summoner skill, 1 meaning not ready and 0
	/// ready: rage 50 of 200 gives 0.75, and 5 s left of a 20 s cooldown gives 0.25.
	/// </summary>
	public float GetSummonerSkillCoolTimePercent()
	{
		for (int i = 0; i < m_pUseSkill.Count; i++)
		{
			if (m_pUseSkill[i] == null || m_pUseSkill[i].bySkillType != 3)
			{
				continue;
			}
			if (m_pUseSkill[i].iUseRagePoint > 0)
			{
				return 1f - Mathf.Min(1f, (float)m_iRagePoint / m_pUseSkill[i].iUseRagePoint);
			}
			if (m_pUseSkill[i].iUseForcePoint > 0)
			{
				return 1f - Mathf.Min(1f, (float)m_iForcePoint / m_pUseSkill[i].iUseForcePoint);
			}
			if (m_fSkillUseTime[i] > 0f)
			{
				return m_fSkillUseTime[i] / (m_pUseSkill[i].iCoolingTime * 0.001f);
			}
			return 0f;
		}
		return 0f;
	}

	public SkillData GetSummonerSkill()
	{
		for (int i = 0; i < m_pUseSkill.Count; i++)
		{
			if (m_pUseSkill[i] != null && m_pUseSkill[i].bySkillType == 3)
			{
				return m_pUseSkill[i];
			}
		}
		return null;
	}

	/// <summary>
	/// A requested summoner skill reports E_RESERVED before any slot is checked.
	/// </summary>
	public ESKILLUSEWARNING IsSummonerSkillUse()
	{
		if (m_ReserveInfos[ReserveInfo.RESERVESUMMONSKILL].bActive)
		{
			return ESKILLUSEWARNING.E_RESERVED;
		}
		for (int i = 0; i < m_pUseSkill.Count; i++)
		{
			if (m_pUseSkill[i] != null && m_pUseSkill[i].bySkillType == 3)
			{
				return IsSkillUse(i);
			}
		}
		return ESKILLUSEWARNING.E_NOTUSE;
	}

	/// <summary>
	/// Takes a slot index, not a skill id; −1, out-of-range slots, empty slots and passive types 4
	/// and 9 return E_NOTUSE. Checks run in order: lock, phase window, then for types 2 and 3 cost
	/// or cooldown, flag 4, HP cost and the tutorial rule; base attacks skip those. Any pending
	/// summoner request makes a usable skill return E_RESERVED, which callers treat as usable.
	/// </summary>
	public ESKILLUSEWARNING IsSkillUse(int iSkillID)
	{
		if (iSkillID < 0 || iSkillID >= m_pUseSkill.Count || m_pUseSkill[iSkillID] == null || m_pUseSkill[iSkillID].bySkillType == 4 || m_pUseSkill[iSkillID].bySkillType == 9)
		{
			return ESKILLUSEWARNING.E_NOTUSE;
		}
		if (!IsUpdateEnable())
		{
			return ESKILLUSEWARNING.E_MES;
		}
		// During the phase window only an unused type 7 skill passes; outside it type 7 never
		// does.
		if (m_pBattleMgr.m_bPhaseSkillUpdate)
		{
			if (m_pUseSkill[iSkillID].bySkillType != 7)
			{
				return ESKILLUSEWARNING.E_NOTUSE;
			}
			if (m_bUsePhaseSkill)
			{
				return ESKILLUSEWARNING.E_NOTUSE;
			}
		}
		else if (m_pUseSkill[iSkillID].bySkillType == 7)
		{
			return ESKILLUSEWARNING.E_NOTUSE;
		}
		// Skills without a rage or force cost are gated by cooldown, the rest by having at least
		// their cost; an HP cost needs current HP at least equal to it.
		if (m_pUseSkill[iSkillID].bySkillType == 3 || m_pUseSkill[iSkillID].bySkillType == 2)
		{
			if (m_pUseSkill[iSkillID].iUseRagePoint == 0 && m_pUseSkill[iSkillID].iUseForcePoint == 0)
			{
				if (m_fSkillUseTime[iSkillID] > 0f)
				{
					return ESKILLUSEWARNING.E_RESOURCE;
				}
			}
			else
			{
				if (m_pUseSkill[iSkillID].iUseRagePoint > 0 && m_pUseSkill[iSkillID].iUseRagePoint > m_iRagePoint)
				{
					return ESKILLUSEWARNING.E_RESOURCE;
				}
				if (m_pUseSkill[iSkillID].iUseForcePoint > 0 && m_pUseSkill[iSkillID].iUseForcePoint > m_iForcePoint)
				{
					return ESKILLUSEWARNING.E_RESOURCE;
				}
			}
			if (m_DebuffFlag[4])
			{
				return ESKILLUSEWARNING.E_MES;
			}
			if (m_pUseSkill[iSkillID].iUseHP > 0 && GetHP() < m_pUseSkill[iSkillID].iUseHP)
			{
				return ESKILLUSEWARNING.E_MES;
			}
			if (m_pUseSkill[iSkillID].bySkillType == 3)
			{
				if (TutorialManager.IsTutorialStage012() && m_pTeam.IsCheckReserveSummmonerSkillOtherUnit(m_iUID) > 0)
				{
					return ESKILLUSEWARNING.E_STARTSKILL;
				}
			}
		}
		if (m_ReserveInfos[ReserveInfo.RESERVESUMMONSKILL].bActive)
		{
			return ESKILLUSEWARNING.E_RESERVED;
		}
		return ESKILLUSEWARNING.E_USE;
	}

	/// <summary>
	/// Charm (flag 9) on this unit or any parent up the chain turns its attacks toward its own
	/// side.
	/// </summary>
	public bool IsFriendAttack()
	{
		if (m_DebuffFlag[9])
		{
			return true;
		}
		if (m_pParentUnit != null && m_pParentUnit.IsFriendAttack())
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Self-use skills (byUseType 1) target this unit; other search types ask the battle manager,
	/// and type 0 or an unlisted type gives null. Cases 8 to 13 pass a fixed last argument to the
	/// same two queries.
	/// </summary>
	public GameUnitInfo SerchTaget_SearchType(SkillData pSkill, bool bAttackFriend)
	{
		if (pSkill == null || m_pBattleMgr == null)
		{
			return null;
		}
		GameUnitInfo gameUnitInfo = null;
		if (pSkill.byUseType == 1)
		{
			gameUnitInfo = this;
		}
		else
		{
			switch (pSkill.bySeachType)
			{
			case 1:
				gameUnitInfo = m_pBattleMgr.GetNearUnit(pSkill, this, 0, bAttackFriend);
				break;
			case 2:
				gameUnitInfo = m_pBattleMgr.GetSeekUnit(pSkill, this, bAttackFriend);
				break;
			case 3:
				gameUnitInfo = m_pBattleMgr.GetMaxTagrgetUnit(pSkill, this, bAttackFriend);
				break;
			case 4:
				gameUnitInfo = m_pBattleMgr.GetDebuffUnit(pSkill, this, bAttackFriend);
				break;
			case 5:
				gameUnitInfo = m_pBattleMgr.GetBuffUnit(pSkill, this, bAttackFriend);
				break;
			case 6:
				gameUnitInfo = m_pBattleMgr.GetDeadUnit(pSkill, this, bAttackFriend);
				break;
			case 7:
				gameUnitInfo = m_pBattleMgr.GetMesUnit(pSkill, this, bAttackFriend);
				break;
			case 8:
				gameUnitInfo = m_pBattleMgr.GetHighPowerUnit(pSkill, this, bAttackFriend, 0);
				break;
			case 9:
				gameUnitInfo = m_pBattleMgr.GetHighPowerUnit(pSkill, this, bAttackFriend, 2);
				break;
			case 10:
				gameUnitInfo = m_pBattleMgr.GetHighPowerUnit(pSkill, this, bAttackFriend, 4);
				break;
			case 11:
				gameUnitInfo = m_pBattleMgr.GetLowDefenseUnit(pSkill, this, bAttackFriend, 0);
				break;
			case 12:
				gameUnitInfo = m_pBattleMgr.GetLowDefenseUnit(pSkill, this, bAttackFriend, 3);
				break;
			case 13:
				gameUnitInfo = m_pBattleMgr.GetLowDefenseUnit(pSkill, this, bAttackFriend, 5);
				break;
			}
		}
		return gameUnitInfo;
	}

	public GameUnitInfo HitTagetAutoSetting(SkillData pSkill, GameUnitInfo pOrder, GameUnitInfo pTaget, bool bAttackFriend, bool m_bAggravationSeach)
	{
		if (pSkill == null)
		{
			return null;
		}
		// Priority: pOrder for self-use skills, then a supplied target that passes the team test
		// against bAttackFriend, then for search type 0 a random unit (type 78), the nearest unit
		// or the highest-aggro unit, and for other search types SerchTaget_SearchType.
		GameUnitInfo gameUnitInfo = null;
		if (pSkill.byUseType == 1)
		{
			gameUnitInfo = pOrder;
		}
		else if (pTaget != null && m_pTeam.IsFriend(pTaget.m_iTeamID) != bAttackFriend)
		{
			gameUnitInfo = pTaget;
		}
		else if (pSkill.bySeachType == 0)
		{
			if (pTaget != null && m_pTeam.IsFriend(pTaget.m_iTeamID) == bAttackFriend)
			{
				gameUnitInfo = pTaget;
			}
			else if (pSkill.byAbnormalType == 78)
			{
				gameUnitInfo = m_pBattleMgr.GetRandomTagetUnit(pSkill, this, bAttackFriend);
			}
			else if (!m_bAggravationSeach && m_AggravationList.Count == 0)
			{
				// The nearest search remembers its result as the current target, except for skill
				// type 8. UpdateMove passes true for m_bAggravationSeach, so on that path search
				// type 0 falls through to the highest-aggro query.
				gameUnitInfo = m_pBattleMgr.GetNearUnit(pSkill, this, m_iNowTargetUnit, bAttackFriend);
				if (pSkill.bySkillType != 8 && gameUnitInfo != null)
				{
					m_iNowTargetUnit = gameUnitInfo.m_iUID;
				}
			}
			else
			{
				gameUnitInfo = m_pBattleMgr.GetHighAggravationUnit(pSkill, this, m_iNowTargetUnit, bAttackFriend);
			}
		}
		else
		{
			gameUnitInfo = SerchTaget_SearchType(pSkill, bAttackFriend);
		}
		return gameUnitInfo;
	}

	public void Cancle_SummonSkill()
	{
		if (m_ReserveInfos[ReserveInfo.RESERVESUMMONSKILL].bActive)
		{
			m_ReserveInfos[ReserveInfo.RESERVESUMMONSKILL].bActive = false;
		}
		m_pControlGameUnit.ClearReserveSkill();
	}

	/// <summary>
	/// Moves toward what the reserves ask for and starts the skill once in place. fMoveSpeed, when
	/// nonzero, replaces GetMoveSpeed.
	/// </summary>
	public void UpdateMove(float fMoveSpeed = 0f)
	{
		// RESERVEMAX as a slot means no reserved skill, and iSkill stays −1.
		int iReserve = ReserveInfo.RESERVEMAX;
		int iSkill = -1;
		int iTarget = 0;
		float fSkillX = 0f;
		float fSkillZ = 0f;
		float fTargetX = 0f;
		float fTargetZ = 0f;
		bool bMove = false;
		bool bAttackFriend = IsFriendAttack();
		// A move order to a point (target 0) takes precedence and ignores reserved skills.
		if (m_ReserveInfos[ReserveInfo.RESERVEORDER].bActive && m_ReserveInfos[ReserveInfo.RESERVEORDER].m_iTarget == 0)
		{
			fTargetX = m_ReserveInfos[ReserveInfo.RESERVEORDER].m_fTargetPosX;
			fTargetZ = m_ReserveInfos[ReserveInfo.RESERVEORDER].m_fTargetPosZ;
			bMove = true;
		}
		else
		{
			GameUnitInfo pOrderTarget = null;
			GameUnitInfo pHitter = null;
			if (m_ReserveInfos[ReserveInfo.RESERVEORDER].bActive && m_ReserveInfos[ReserveInfo.RESERVEORDER].m_iTarget != 0)
			{
				// An order whose target is gone or dead is cancelled.
				pOrderTarget = m_pBattleMgr.GetUnit(m_ReserveInfos[ReserveInfo.RESERVEORDER].m_iTarget);
				if (pOrderTarget == null || pOrderTarget.m_iUnitState == 5)
				{
					m_ReserveInfos[ReserveInfo.RESERVEORDER].bActive = false;
					pOrderTarget = null;
				}
			}
			// A summoner request overrides and cancels the normal reserved skill.
			if (m_ReserveInfos[ReserveInfo.RESERVESUMMONSKILL].bActive)
			{
				iReserve = ReserveInfo.RESERVESUMMONSKILL;
				m_ReserveInfos[ReserveInfo.RESERVESKILL].bActive = false;
			}
			else if (m_ReserveInfos[ReserveInfo.RESERVESKILL].bActive)
			{
				iReserve = ReserveInfo.RESERVESKILL;
			}
			if (iReserve != ReserveInfo.RESERVEMAX)
			{
				iSkill = m_ReserveInfos[iReserve].m_iSkillID;
				iTarget = m_ReserveInfos[iReserve].m_iTarget;
				fSkillX = m_ReserveInfos[iReserve].m_fTargetPosX;
				fSkillZ = m_ReserveInfos[iReserve].m_fTargetPosZ;
			}
			// IsSkillUse(−1) returns E_NOTUSE, but the abort below applies only when a skill is
			// reserved. An unusable reserved skill stops the unit; a summoner request is also
			// cleared and the skill area image reset.
			ESKILLUSEWARNING eSKILLUSEWARNING = IsSkillUse(iSkill);
			if (iReserve != ReserveInfo.RESERVEMAX && eSKILLUSEWARNING != ESKILLUSEWARNING.E_USE && eSKILLUSEWARNING != ESKILLUSEWARNING.E_RESERVED)
			{
				PlayStop();
				if (iReserve == ReserveInfo.RESERVESUMMONSKILL)
				{
					m_ReserveInfos[ReserveInfo.RESERVESUMMONSKILL].bActive = false;
					m_pControlGameUnit.ClearReserveSkill();
					GameUI gameUI = (GameUI)UIManager.Instance().GetUI("GameUI");
					if (gameUI != null)
					{
						gameUI.InitSkillAreaImagePostion();
					}
				}
				return;
			}
			// Summoner skills aimed at a point with one of these use types skip target search:
			// with a use distance of 0 or use type 3 they fire from where the unit stands,
			// otherwise the unit walks until the point is in range.
			if (iReserve == ReserveInfo.RESERVESUMMONSKILL && m_ReserveInfos[ReserveInfo.RESERVESUMMONSKILL].m_bPosition && (m_pUseSkill[iSkill].byUseType == 2 || m_pUseSkill[iSkill].byUseType == 7 || m_pUseSkill[iSkill].byUseType == 5 || m_pUseSkill[iSkill].byUseType == 3 || m_pUseSkill[iSkill].byUseType == 6 || m_pUseSkill[iSkill].byUseType == 8 || m_pUseSkill[iSkill].byUseType == 9))
			{
				if (m_pUseSkill[iSkill].iUseDistance == 0 || m_pUseSkill[iSkill].byUseType == 3)
				{
					fTargetX = fSkillX;
					fTargetZ = fSkillZ;
					bMove = false;
				}
				else
				{
					bMove = IsSkillUseableByMove(pHitter, fSkillX, fSkillZ, out fTargetX, out fTargetZ, m_pUseSkill[iSkill], bAutoUse: false);
				}
			}
			else if (iReserve != ReserveInfo.RESERVEMAX)
			{
				// Otherwise a target is found; self-targeted skills and revives (type 45) fire
				// without moving.
				pHitter = HitTagetAutoSetting(m_pUseSkill[iSkill], this, pOrderTarget, bAttackFriend, true);
				if (pHitter == null)
				{
					PlayStop();
					return;
				}
				if (this == pHitter || (pHitter != null && m_pUseSkill[iSkill].byAbnormalType == 45))
				{
					bMove = false;
				}
				else
				{
					bMove = IsSkillUseableByMove(pHitter, 0f, 0f, out fTargetX, out fTargetZ, m_pUseSkill[iSkill], bAutoUse: true);
				}
				iTarget = pHitter.m_iUID;
				fSkillX = pHitter.m_fPosX;
				fSkillZ = pHitter.m_fPosZ;
			}
		}
		// Moving sets state 2. A zero or NaN step, as when GetMoveSpeed returns 0 under CANTMOVE,
		// stops the unit. A step longer than the remaining distance is cut to it and ends
		// movement, so the skill starts in the same frame: speed 3 and delta 0.02 give 0.06, cut
		// to 0.04 when 0.04 remains.
		if (bMove)
		{
			m_iUnitState = 2;
			float fRot = m_pControlGameUnit.RotateTowardsPosition(new Vector3(fTargetX, 0f, fTargetZ));
			float fStep = GetMoveSpeed() * GetDeltaTime();
			if (fMoveSpeed != 0f)
			{
				fStep = fMoveSpeed * GetDeltaTime();
			}
			if (fStep <= 0f || float.IsNaN(fStep))
			{
				PlayStop();
				return;
			}
			float fDist = Vector2.Distance(new Vector2(m_fPosX, m_fPosZ), new Vector2(fTargetX, fTargetZ));
			float fAngle = m_pBattleMgr.AbsRot(fRot - 90f);
			if (fStep > fDist)
			{
				fStep = fDist;
				bMove = false;
			}
			if (m_pControlGameUnit != null && bMove)
			{
				m_pControlGameUnit.PlayMove(fRot);
			}
			if (fStep >= 0f)
			{
				// Same angle convention as the revive: cos for X, minus sin for Z.
				m_fPosX += Mathf.Cos(fAngle * ((float)Math.PI / 180f)) * fStep;
				m_fPosZ -= Mathf.Sin(fAngle * ((float)Math.PI / 180f)) * fStep;
				m_pControlGameUnit.SetPosition(m_fPosX, 0f, m_fPosZ);
			}
		}
		if (bMove)
		{
			return;
		}
		// The stop position replaces any cached move goal in m_BeginMovePos.
		m_BeginMovePos.x = m_fPosX;
		m_BeginMovePos.y = m_fPosZ;
		// Panic (flag 10) with a speed above 0.05 replaces the skill with a flee order to a point
		// on the edge of a screen-space box around m_vecAbnormalPanicStartPoint.
		if (m_DebuffFlag[10] && GetMoveSpeed() > 0.05f)
		{
			Vector3 vScreenPos = m_pNowGameScene.m_pMainCamera.WorldToScreenPoint(new Vector3(m_pNowGameScene.m_pMainCamera.transform.position.x, 0f, 3.5f));
			float fMaxY = vScreenPos.y;
			vScreenPos = m_pNowGameScene.m_pMainCamera.WorldToScreenPoint(new Vector3(m_pNowGameScene.m_pMainCamera.transform.position.x, 0f, -2f));
			float fMinY = vScreenPos.y;
			Vector3 vPanicStart = m_pNowGameScene.m_pMainCamera.WorldToScreenPoint(m_vecAbnormalPanicStartPoint);
			Vector3 vMin = new Vector3(40f, fMinY);
			Vector3 vMax = new Vector3(Screen.width - 40f, fMaxY);
			List<int> list = new List<int>();
			for (int i = 0; i < 4; i++)
			{
				list.Add(i);
			}
			// The last two edges picked are excluded, so once the ring holds two entries only the
			// other two edges remain to choose from.
			if (m_iAbnormalPanicRandomPointCnt > 0)
			{
				list.Remove(m_iAbnormalPanicRandomPointIdx[(m_iAbnormalPanicRandomPointCnt - 1) % 4]);
			}
			if (m_iAbnormalPanicRandomPointCnt > 1)
			{
				list.Remove(m_iAbnormalPanicRandomPointIdx[(m_iAbnormalPanicRandomPointCnt - 2) % 4]);
			}
			int index = list[UnityEngine.Random.Range(0, list.Count)];
			// The box reaches 3/5 of the screen-height band between world Z −2 and 3.5 on each
			// side of the start point, clipped to 40 px from the screen sides and to the band: a
			// 300 px band gives a box up to 360 px square.
			float fBoxX = Mathf.Max(vPanicStart.x - (fMaxY - fMinY) * 3f / 5f, vMin.x);
			float fBoxY = Mathf.Max(vPanicStart.y - (fMaxY - fMinY) * 3f / 5f, vMin.y);
			float fBoxW = Mathf.Min(vPanicStart.x + (fMaxY - fMinY) * 3f / 5f, vMax.x) - fBoxX;
			float fBoxH = Mathf.Min(vPanicStart.y + (fMaxY - fMinY) * 3f / 5f, vMax.y) - fBoxY;
			Vector2 vScreenPt = new Vector2(0f, 0f);
			// Edges 0 to 3 are left, bottom, right and top in screen coordinates; the point lies
			// at one of six even steps along the edge (Random.Range(0, 6) / 5).
			switch (index)
			{
			case 0:
				vScreenPt = new Vector2(fBoxX, fBoxY + fBoxH * UnityEngine.Random.Range(0, 6) / 5f);
				break;
			case 1:
				vScreenPt = new Vector2(fBoxX + fBoxW * UnityEngine.Random.Range(0, 6) / 5f, fBoxY);
				break;
			case 2:
				vScreenPt = new Vector2(fBoxX + fBoxW, fBoxY + fBoxH * UnityEngine.Random.Range(0, 6) / 5f);
				break;
			case 3:
				vScreenPt = new Vector2(fBoxX + fBoxW * UnityEngine.Random.Range(0, 6) / 5f, fBoxY + fBoxH);
				break;
			}
			m_iAbnormalPanicRandomPointIdx[m_iAbnormalPanicRandomPointCnt % 4] = index;
			m_iAbnormalPanicRandomPointCnt++;
			Vector3 vRunPos = new Vector3();
			// The flee point is converted back to the world and issued as a point move order,
			// which UpdateMove follows on later frames.
			vRunPos = m_pNowGameScene.ScreenToWorld(m_pNowGameScene.m_pMainCamera, vScreenPt, true);
			m_ReserveInfos[ReserveInfo.RESERVEORDER].bActive = true;
			m_ReserveInfos[ReserveInfo.RESERVEORDER].m_iTarget = 0;
			m_ReserveInfos[ReserveInfo.RESERVEORDER].m_fTargetPosX = vRunPos.x;
			m_ReserveInfos[ReserveInfo.RESERVEORDER].m_fTargetPosZ = vRunPos.z;
		}
		else if (iSkill != -1)
		{
			m_ReserveInfos[iReserve].bActive = false;
			// The cooldown starts when the skill is issued, before any casting time.
			m_fSkillUseTime[iSkill] = m_pUseSkill[iSkill].iCoolingTime * 0.001f;
			// Use type 3 puts the skill point at the full use distance along the facing toward the
			// target: iUseDistance 250 places it 2.5 units from the unit.
			if (m_pUseSkill[iSkill].byUseType == 3)
			{
				float fAngle = m_pBattleMgr.AbsRot(m_pControlGameUnit.RotateTowardsPosition(new Vector3(fSkillX, 0f, fSkillZ)) - 90f);
				float fUseDist = m_pUseSkill[iSkill].iUseDistance * 0.01f;
				fSkillX = m_fPosX + Mathf.Cos(fAngle * ((float)Math.PI / 180f)) * fUseDist;
				fSkillZ = m_fPosZ - Mathf.Sin(fAngle * ((float)Math.PI / 180f)) * fUseDist;
			}
			// A summoner skill gives the whole team a 1 s global cooldown.
			if (m_pUseSkill[iSkill].bySkillType == 3)
			{
				m_pTeam.m_fGlobalCoolTime = 1f;
				GameUI gameUI2 = (GameUI)UIManager.Instance().GetUI("GameUI");
				if (gameUI2 != null)
				{
					gameUI2.InitSkillAreaImagePostion();
				}
			}
			if (m_pUseSkill[iSkill].iCastingTime > 0)
			{
				PlayCasting(iSkill, iTarget, fSkillX, fSkillZ);
			}
			else
			{
				PlaySkill(iSkill, iTarget, fSkillX, fSkillZ);
			}
		}
		else
		{
			// Nothing to use: a point move order ends on arrival and the unit stops.
			if (m_ReserveInfos[ReserveInfo.RESERVEORDER].bActive && m_ReserveInfos[ReserveInfo.RESERVEORDER].m_iTarget == 0)
			{
				m_ReserveInfos[ReserveInfo.RESERVEORDER].bActive = false;
			}
			PlayStop();
		}
	}

	/// <summary>
	/// Returns true when the unit must move first, with the goal in fTargetX and fTargetZ; false
	/// means act from here. A non-null pHitter replaces fPosX and fPosZ with its position and adds
	/// its body size to the reach.
	/// </summary>
	public bool IsSkillUseableByMove(GameUnitInfo pHitter, float fPosX, float fPosZ, out float fTargetX, out float fTargetZ, SkillData pSkill, bool bAutoUse)
	{
		float fDist = 0f;
		float fBodySize = 0f;
		EPlaySlotType nowStageType = m_pBattleMgr.m_NowStageType;
		Vector2 vMyPos = new Vector2(m_fPosX, m_fPosZ);
		if (pHitter != null)
		{
			fPosX = pHitter.m_fPosX;
			fPosZ = pHitter.m_fPosZ;
			fBodySize += pHitter.m_fBodySize;
		}
		fDist = Vector2.Distance(vMyPos, new Vector2(fPosX, fPosZ));
		// Reach is iUseDistance in hundredths plus the target's body size: 150 with a body of 0.5
		// gives 2.0. Use type 3 ignores the body size.
		float fUseDist = pSkill.iUseDistance * 0.01f;
		float fReach = fBodySize + fUseDist;
		if (pSkill.byUseType == 3)
		{
			fReach = fUseDist;
		}
		// Angle from the target toward this unit, so goals lie on the target's near side at
		// distance reach.
		float fAngle = m_pBattleMgr.AbsRot(m_pBattleMgr.RotateTowardsPosition(new Vector3(fPosX, 0f, fPosZ), new Vector3(m_fPosX, 0f, m_fPosZ)) - 90f);
		// Type 92 aims through the target: from m_BeginMovePos past the target by both body sizes.
		// It returns false, so no walking phase runs, and pHitter must not be null here.
		if (pSkill.byAbnormalType == 92)
		{
			Vector3 vDir = Vector3.Normalize(new Vector3(fPosX - m_BeginMovePos.x, 0f, fPosZ - m_BeginMovePos.y));
			float fThroughDist = Vector3.Distance(new Vector3(m_BeginMovePos.x, 0f, m_BeginMovePos.y), new Vector3(fPosX, 0f, fPosZ)) + pHitter.m_fBodySize + m_fBodySize;
			Vector3 vGoal = new Vector3(m_BeginMovePos.x, 0f, m_BeginMovePos.y) + vDir * fThroughDist;
			fTargetX = vGoal.x;
			fTargetZ = vGoal.z;
			return false;
		}
		// Already in range: the reach shrinks to the current distance, not below the target's body
		// size outside raid stages. Beyond 2 units the unit acts without moving, so reach 5 at
		// distance 3 returns false; within 2 units the spacing check below may still shift it.
		if (fReach > fDist)
		{
			fReach = fDist;
			if (!DataManager.Instance().IsRaidType(m_pBattleMgr.m_NowStageType) && nowStageType != EPlaySlotType.EPlaySlotType_ConquestRaid && fReach < fBodySize)
			{
				fReach = fBodySize;
			}
			if (fDist > 2f)
			{
				fTargetX = fPosX;
				fTargetZ = fPosZ;
				return false;
			}
		}
		// Manual use type 6 aims at the point itself.
		if (pSkill.byUseType == 6 && !bAutoUse)
		{
			fTargetX = fPosX;
			fTargetZ = fPosZ;
		}
		else
		{
			fTargetX = fPosX + Mathf.Cos(fAngle * ((float)Math.PI / 180f)) * fReach;
			fTargetZ = fPosZ - Mathf.Sin(fAngle * ((float)Math.PI / 180f)) * fReach;
		}
		// In raid stages units not on team 1 do not walk from here; they act from where they
		// stand.
		if ((DataManager.Instance().IsRaidType(m_pBattleMgr.m_NowStageType) || nowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid) && m_pTeam.m_iTeamID != 1)
		{
			return false;
		}
		// If the goal is crowded, points on the circle of radius reach are tried in 10° steps to
		// each side up to 180°; the first free side wins, and when both are free at the same step
		// the one nearer this unit wins. A first free point at +30° is found at step 3.
		if (!m_pBattleMgr.CheckEmptySpace(this, pHitter, fTargetX, fTargetZ))
		{
			bool bFound = false;
			bool bPlusEmpty = false;
			bool bMinusEmpty = false;
			for (int i = 1; i <= 18; i++)
			{
				float fPlusX = fPosX + Mathf.Cos(m_pBattleMgr.AbsRot(fAngle + 10 * i) * ((float)Math.PI / 180f)) * fReach;
				float fPlusZ = fPosZ - Mathf.Sin(m_pBattleMgr.AbsRot(fAngle + 10 * i) * ((float)Math.PI / 180f)) * fReach;
				if (m_pBattleMgr.CheckEmptySpace(this, pHitter, fPlusX, fPlusZ))
				{
					bPlusEmpty = true;
				}
				float fMinusX = fPosX + Mathf.Cos(m_pBattleMgr.AbsRot(fAngle + -10 * i) * ((float)Math.PI / 180f)) * fReach;
				float fMinusZ = fPosZ - Mathf.Sin(m_pBattleMgr.AbsRot(fAngle + -10 * i) * ((float)Math.PI / 180f)) * fReach;
				if (m_pBattleMgr.CheckEmptySpace(this, pHitter, fMinusX, fMinusZ))
				{
					bMinusEmpty = true;
				}
				if (bPlusEmpty && bMinusEmpty)
				{
					if (Vector2.Distance(vMyPos, new Vector2(fPlusX, fPlusZ)) < Vector2.Distance(vMyPos, new Vector2(fMinusX, fMinusZ)))
					{
						fTargetX = fPlusX;
						fTargetZ = fPlusZ;
					}
					else
					{
						fTargetX = fMinusX;
						fTargetZ = fMinusZ;
					}
					bFound = true;
					break;
				}
				if (bPlusEmpty)
				{
					fTargetX = fPlusX;
					fTargetZ = fPlusZ;
					bFound = true;
					break;
				}
				if (bMinusEmpty)
				{
					fTargetX = fMinusX;
					fTargetZ = fMinusZ;
					bFound = true;
					break;
				}
			}
			// With no free point the original goal is kept, clamped only in Z.
			if (!bFound)
			{
				fTargetX = fPosX + Mathf.Cos(fAngle * ((float)Math.PI / 180f)) * fReach;
				fTargetZ = fPosZ - Mathf.Sin(fAngle * ((float)Math.PI / 180f)) * fReach;
				if (fTargetZ < m_pBattleMgr.fLowZ)
				{
					fTargetZ = m_pBattleMgr.fLowZ;
				}
				else if (fTargetZ > m_pBattleMgr.fHighZ)
				{
					fTargetZ = m_pBattleMgr.fHighZ;
				}
				if (fTargetZ < m_pBattleMgr.fLowZ)
				{
					fTargetZ = m_pBattleMgr.fLowZ;
				}
				else if (fTargetZ > m_pBattleMgr.fHighZ)
				{
					fTargetZ = m_pBattleMgr.fHighZ;
				}
			}
		}
		// Goals closer than 0.05 units count as reached and reset the goal cache time.
		if (Vector2.Distance(vMyPos, new Vector2(fTargetX, fTargetZ)) < 0.05f)
		{
			m_fMoveCheckTime = 0f;
			return false;
		}
		// While chasing the same unit the goal from the last 0.3 s is reused, so a moving target
		// does not change the path every frame; otherwise the new goal is stored with the current
		// time.
		bool bNewGoal = true;
		if (pHitter == m_pMoveTargetUnit && Time.realtimeSinceStartup - m_fMoveCheckTime < 0.3f)
		{
			bNewGoal = false;
		}
		m_pMoveTargetUnit = pHitter;
		if (bNewGoal)
		{
			m_fMoveCheckTime = Time.realtimeSinceStartup;
			m_BeginMovePos.x = fTargetX;
			m_BeginMovePos.y = fTargetZ;
		}
		else
		{
			fTargetX = m_BeginMovePos.x;
			fTargetZ = m_BeginMovePos.y;
		}
		return true;
	}

	/// <summary>
	/// Enters state 3 and stores the skill in the memory slot for UpdateCasting. Costs are paid at
	/// cast start: an HP cost above current HP leaves 1 HP (300 cost at 200 HP), and any rage or
	/// force cost empties that pool.
	/// </summary>
	public void PlayCasting(int iSkill, int iTargetID, float fX, float fZ)
	{
		m_iUnitState = 3;
		if (m_pUseSkill[iSkill].byUseType == 6)
		{
			fX = m_fPosX;
			fZ = m_fPosZ;
		}
		m_ReserveInfos[ReserveInfo.MEMORYSKILLINFO].bActive = true;
		m_ReserveInfos[ReserveInfo.MEMORYSKILLINFO].m_iSkillID = iSkill;
		m_ReserveInfos[ReserveInfo.MEMORYSKILLINFO].m_iTarget = iTargetID;
		m_ReserveInfos[ReserveInfo.MEMORYSKILLINFO].m_fTargetPosX = fX;
		m_ReserveInfos[ReserveInfo.MEMORYSKILLINFO].m_fTargetPosZ = fZ;
		// Casting time is in milliseconds: 1500 waits 1.5 s.
		m_fActionEndTime = m_pUseSkill[iSkill].iCastingTime * 0.001f;
		if (m_pControlGameUnit != null)
		{
			m_pControlGameUnit.PlayCasting(m_pUseSkill[iSkill], iTargetID, fX, fZ);
		}
		if (m_pUseSkill[iSkill].iUseHP > 0)
		{
			if (GetHP() < m_pUseSkill[iSkill].iUseHP)
			{
				SetHP(1L);
			}
			else
			{
				AddHP(-m_pUseSkill[iSkill].iUseHP);
			}
			m_pControlGameUnit.PlayDmg(m_pUseSkill[iSkill].iUseHP, null, 0, bIsBerserkerUnit: false);
		}
		if (m_pUseSkill[iSkill].iUseRagePoint > 0)
		{
			m_iRagePoint = 0;
		}
		if (m_pUseSkill[iSkill].iUseForcePoint > 0)
		{
			m_iForcePoint = 0;
		}
		if (m_pUseSkill[iSkill].bySkillType == 7)
		{
			m_bUsePhaseSkill = true;
		}
	}

	/// <summary>
	/// Enters state 4 and starts the presentation. Non-loop skills last animation plus delay;
	/// looping skills only animation, because UpdateSkill adds the delay after the last loop.
	/// </summary>
	public void PlaySkill(int iSkill, int iTargetID, float fX, float fZ)
	{
		bool bAttackFriend = IsFriendAttack();
		GetSkillanimTime(iSkill, out var fAniTime, out var fDelayTime);
		if (m_pUseSkill[iSkill].iIsLoop == 0)
		{
			m_fActionEndTime = fAniTime + fDelayTime;
		}
		else
		{
			m_fActionEndTime = fAniTime;
		}
		if (m_pUseSkill[iSkill].byUseType == 6)
		{
			fX = m_fPosX;
			fZ = m_fPosZ;
		}
		m_ReserveInfos[ReserveInfo.MEMORYSKILLINFO].m_iTarget = iTargetID;
		m_ReserveInfos[ReserveInfo.MEMORYSKILLINFO].m_fTargetPosX = fX;
		m_ReserveInfos[ReserveInfo.MEMORYSKILLINFO].m_fTargetPosZ = fZ;
		// The target becomes the current target only when (byIdentityType == 1) differs from
		// bAttackFriend and the target is neither charmed nor panicked.
		if (m_pUseSkill[iSkill].byIdentityType == 1 != bAttackFriend && iTargetID != 0)
		{
			GameUnitInfo unit = m_pBattleMgr.GetUnit(iTargetID);
			if (unit != null && !unit.m_DebuffFlag[9] && !unit.m_DebuffFlag[10])
			{
				m_iNowTargetUnit = iTargetID;
			}
		}
		m_iUnitState = 4;
		m_iPlaySkillID = iSkill;
		// A summoner skill records this unit in m_iUseSummonerID, which keeps it at 1 HP in
		// PlayDmg until UpdateSkill clears it.
		if (m_pUseSkill[iSkill].bySkillType == 3)
		{
			m_pBattleMgr.m_iUseSummonerID = m_iUID;
			m_pNowGameScene.PlaySummonerSkill(m_pBattleMgr.m_iUseSummonerID, m_pUseSkill[iSkill], m_pUseSkillLevel[iSkill], iTargetID, fX, fZ);
		}
		float fChangeAnimTime = 0f;
		if (m_pControlGameUnit != null)
		{
			m_pControlGameUnit.PlaySkill(m_pUseSkill[iSkill], bFirst: true, m_pUseSkillLevel[iSkill], fAniTime, iTargetID, fX, fZ, out fChangeAnimTime);
		}
		// The presentation may return a different animation length; the action time is then
		// rebuilt from it.
		if (fChangeAnimTime != fAniTime)
		{
			if (m_pUseSkill[iSkill].iIsLoop == 0)
			{
				m_fActionEndTime = fChangeAnimTime + fDelayTime;
			}
			else
			{
				m_fActionEndTime = fChangeAnimTime;
			}
		}
		// Skill movement covers the distance within the animation: 3 units over 0.6 s moves at 5
		// units per second.
		if (m_pUseSkill[iSkill].byMoveFlag == 1)
		{
			m_fPlaySkillTargetX = fX;
			m_fPlaySkillTargetZ = fZ;
			m_fPlaySkillAnimTime = fAniTime;
			m_fPlaySkillMoveSpeed = Vector2.Distance(new Vector2(m_fPosX, m_fPosZ), new Vector2(fX, fZ)) / fAniTime;
		}
		// The base attack counter cycles 0, 1, 2, 0.
		if (m_pUseSkill[iSkill].bySkillType == 1)
		{
			m_iPlayBaseAttackCount++;
			if (m_iPlayBaseAttackCount == 3)
			{
				m_iPlayBaseAttackCount = 0;
			}
		}
		// Costs are paid here only without casting; otherwise PlayCasting already paid them.
		if (m_pUseSkill[iSkill].iCastingTime == 0 && m_pUseSkill[iSkill].iUseHP > 0)
		{
			if (GetHP() < m_pUseSkill[iSkill].iUseHP)
			{
				SetHP(1L);
			}
			else
			{
				AddHP(-m_pUseSkill[iSkill].iUseHP);
			}
			m_pControlGameUnit.PlayDmg(m_pUseSkill[iSkill].iUseHP, null, 0, bIsBerserkerUnit: false);
		}
		if (m_pUseSkill[iSkill].iCastingTime == 0 && m_pUseSkill[iSkill].iUseRagePoint > 0)
		{
			m_iRagePoint = 0;
		}
		if (m_pUseSkill[iSkill].iCastingTime == 0 && m_pUseSkill[iSkill].iUseForcePoint > 0)
		{
			m_iForcePoint = 0;
		}
		m_iSkillLoopCount = 0;
		if (m_pUseSkill[iSkill].bySkillType == 7)
		{
			m_bUsePhaseSkill = true;
		}
		// After an active raid boss skill the rotation continues from the next slot and the
		// selection clears.
		if (m_bRaidBoss && (m_pUseSkill[iSkill].bySkillType == 2 || m_pUseSkill[iSkill].bySkillType == 3))
		{
			m_iBeforeRaidBossSkill = m_iRaidBossSelectSkill + 1;
			m_iRaidBossSelectSkill = -1;
		}
	}

	/// <summary>
	/// Converts milliseconds to seconds, shortens both by the attack speed share, then floors
	/// animation at 0.2 s and delay at 0.05 s: 800 ms at 0.5 gives 0.4 s, 300 ms at 0.5 gives 0.2
	/// s.
	/// </summary>
	public bool GetSkillanimTime(int iSkill, out float fAniTime, out float fDelayTime)
	{
		fAniTime = m_pUseSkill[iSkill].iAnimationTime * 0.001f;
		fDelayTime = m_pUseSkill[iSkill].iDelayTime * 0.001f;
		if (m_fAbnormalAttackSpeed != 0f)
		{
			fAniTime -= fAniTime * m_fAbnormalAttackSpeed;
			fDelayTime -= fDelayTime * m_fAbnormalAttackSpeed;
		}
		if (fAniTime <= 0.2f)
		{
			fAniTime = 0.2f;
		}
		if (fDelayTime <= 0.05f)
		{
			fDelayTime = 0.05f;
		}
		return true;
	}

	/// <summary>
	/// Idle, with 0.1 s before Update looks for the next skill.
	/// </summary>
	public void PlayStop()
	{
		m_iUnitState = 1;
		if (m_pControlGameUnit != null)
		{
			m_pControlGameUnit.PlayStop();
		}
		m_fActionEndTime = 0.1f;
	}

	/// <summary>
	/// Counts down the playing skill, moves the unit for skill movement, and at the end either
	/// replays a loop or stops.
	/// </summary>
	public void UpdateSkill()
	{
		float deltaTime = GetDeltaTime();
		m_fActionEndTime -= deltaTime;
		// Movement stops after the animation time even if the action lasts longer, and is clamped
		// to the arena bounds.
		if (m_pUseSkill[m_iPlaySkillID] != null && m_pUseSkill[m_iPlaySkillID].byMoveFlag == 1 && m_fPlaySkillAnimTime > 0f)
		{
			float fMoveTime = GetDeltaTime();
			if (m_fPlaySkillAnimTime <= fMoveTime)
			{
				fMoveTime = m_fPlaySkillAnimTime;
				m_fPlaySkillAnimTime = 0f;
			}
			float fAngle = m_pBattleMgr.AbsRot(m_pControlGameUnit.RotateTowardsPosition(new Vector3(m_fPlaySkillTargetX, 0f, m_fPlaySkillTargetZ)) - 90f);
			float fMoveDist = m_fPlaySkillMoveSpeed * fMoveTime;
			m_fPosX += Mathf.Cos(fAngle * ((float)Math.PI / 180f)) * fMoveDist;
			m_fPosZ -= Mathf.Sin(fAngle * ((float)Math.PI / 180f)) * fMoveDist;
			if (m_fPosZ < m_pBattleMgr.fLowZ)
			{
				m_fPosZ = m_pBattleMgr.fLowZ;
			}
			if (m_fPosZ > m_pBattleMgr.fHighZ)
			{
				m_fPosZ = m_pBattleMgr.fHighZ;
			}
			if (m_fPosX < m_pBattleMgr.fLowX)
			{
				m_fPosX = m_pBattleMgr.fLowX;
			}
			if (m_fPosX > m_pBattleMgr.fHighX)
			{
				m_fPosX = m_pBattleMgr.fHighX;
			}
			m_pControlGameUnit.SetPosition(m_fPosX, 0f, m_fPosZ);
			m_fPlaySkillAnimTime -= fMoveTime;
		}
		if (!(m_fActionEndTime < 0f))
		{
			return;
		}
		bool bSkillEnd = true;
		// Loops replay with bFirst false at the stored target. For iLoopCount 3 the skill plays
		// three times, and only the third play adds the delay.
		if (m_pUseSkill[m_iPlaySkillID].iIsLoop == 1)
		{
			m_iSkillLoopCount++;
			if (m_iSkillLoopCount < m_pUseSkill[m_iPlaySkillID].iLoopCount)
			{
				GetSkillanimTime(m_iPlaySkillID, out var fAniTime, out var fDelayTime);
				float fChangeAnimTime = fAniTime;
				if (m_pControlGameUnit != null)
				{
					m_pControlGameUnit.PlaySkill(m_pUseSkill[m_iPlaySkillID], bFirst: false, m_pUseSkillLevel[m_iPlaySkillID], fAniTime, m_ReserveInfos[ReserveInfo.MEMORYSKILLINFO].m_iTarget, m_ReserveInfos[ReserveInfo.MEMORYSKILLINFO].m_fTargetPosX, m_ReserveInfos[ReserveInfo.MEMORYSKILLINFO].m_fTargetPosZ, out fChangeAnimTime);
				}
				if (m_pUseSkill[m_iPlaySkillID].iLoopCount == m_iSkillLoopCount + 1)
				{
					m_fActionEndTime = fChangeAnimTime + fDelayTime;
				}
				else
				{
					m_fActionEndTime = fChangeAnimTime;
				}
				bSkillEnd = false;
			}
		}
		if (bSkillEnd)
		{
			// Ending a summoner skill clears m_iUseSummonerID and ends the scene sequence.
			if (m_pUseSkill[m_iPlaySkillID].bySkillType == 3)
			{
				m_pBattleMgr.m_iUseSummonerID = 0;
				m_pNowGameScene.EndSummonerSkill();
			}
			PlayStop();
		}
	}

	/// <summary>
	/// When casting ends, the skill stored by PlayCasting starts through PlaySkill.
	/// </summary>
	public void UpdateCasting()
	{
		m_fActionEndTime -= GetDeltaTime();
		if (m_fActionEndTime < 0f)
		{
			PlaySkill(m_ReserveInfos[ReserveInfo.MEMORYSKILLINFO].m_iSkillID, m_ReserveInfos[ReserveInfo.MEMORYSKILLINFO].m_iTarget, m_ReserveInfos[ReserveInfo.MEMORYSKILLINFO].m_fTargetPosX, m_ReserveInfos[ReserveInfo.MEMORYSKILLINFO].m_fTargetPosZ);
		}
	}

	/// <summary>
	/// Dead units and flags 0, 1, 2, 3, 6 and 7 (the STURN, SHOCK, STONE, FREEZE, KNOCKBACK and
	/// AIRBORNE positions) block action; silence and CANTMOVE do not.
	/// </summary>
	public bool IsUpdateEnable()
	{
		if (m_iUnitState == 5)
		{
			return false;
		}
		if (m_DebuffFlag[0] || m_DebuffFlag[3] || m_DebuffFlag[2] || m_DebuffFlag[1] || m_DebuffFlag[6] || m_DebuffFlag[7])
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// True for a living unit under charm (flag 9) or panic (flag 10).
	/// </summary>
	public bool IsTargetCheckDebuff()
	{
		if (m_iUnitState == 5)
		{
			return false;
		}
		if (m_DebuffFlag[9] || m_DebuffFlag[10])
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Removes non-passive entries whose byisBuff is nonzero, telling the presentation; i--
	/// revisits the index after RemoveAt shifts the list.
	/// </summary>
	public void ClearBuff()
	{
		for (int i = 0; i < m_Buffs.Count; i++)
		{
			if (m_Buffs[i].pBuffSkill.byisBuff != 0 && m_Buffs[i].pBuffSkill.bySkillType != 4 && m_Buffs[i].pBuffSkill.bySkillType != 9)
			{
				if (m_pControlGameUnit != null)
				{
					m_pControlGameUnit.RemoveBuff(m_Buffs[i].pBuffSkill.iID);
				}
				RemoveBuffByIndex(i);
				i--;
			}
		}
	}

	/// <summary>
	/// Same as ClearBuff for entries whose byisBuff is not 1.
	/// </summary>
	public void ClearDebuff()
	{
		for (int i = 0; i < m_Buffs.Count; i++)
		{
			if (m_Buffs[i].pBuffSkill.byisBuff != 1 && m_Buffs[i].pBuffSkill.bySkillType != 4 && m_Buffs[i].pBuffSkill.bySkillType != 9)
			{
				if (m_pControlGameUnit != null)
				{
					m_pControlGameUnit.RemoveBuff(m_Buffs[i].pBuffSkill.iID);
				}
				RemoveBuffByIndex(i);
				i--;
			}
		}
	}

	/// <summary>
	/// True if any control immunity or any barrier flag is set; UpdateBuff then runs a partial
	/// control cleanse.
	/// </summary>
	public bool IsHaveClearMesBuff()
	{
		if (m_BuffFlg[4] || m_BuffFlg[5] || m_BuffFlg[6] || m_BuffFlg[7] || m_BuffFlg[11] || m_BuffFlg[12] || m_BuffFlg[14] || m_BuffFlg[15] || m_BuffFlg[16] || m_BuffFlg[18] || m_BuffFlg[17])
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True if any damage immunity or any barrier flag is set; UpdateBuff then runs a partial
	/// damage cleanse.
	/// </summary>
	public bool IsHaveClearDmgBuff()
	{
		if (m_BuffFlg[1] || m_BuffFlg[2] || m_BuffFlg[3] || m_BuffFlg[8] || m_BuffFlg[9] || m_BuffFlg[10] || m_BuffFlg[14] || m_BuffFlg[15] || m_BuffFlg[16])
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The abnormal types treated as control debuffs by AddBuff, ClearMesDebuff and the
	/// summon-reserve check in Update.
	/// </summary>
	public bool IsMesDebuff(byte byAbnormal)
	{
		if (byAbnormal == 36 || byAbnormal == 37 || byAbnormal == 38 || byAbnormal == 39 || byAbnormal == 40 || byAbnormal == 20 || byAbnormal == 47 || byAbnormal == 60 || byAbnormal == 49 || byAbnormal == 50)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Abnormal types 1 to 5, the same types CalDmgaboutBuf matches to immunities.
	/// </summary>
	public bool IsDmgDebuff(byte AbnormalType)
	{
		if (AbnormalType == 1 || AbnormalType == 2 || AbnormalType == 3 || AbnormalType == 4 || AbnormalType == 5)
		{
			return true;
		}
		return false;
	}

	public void ClearAllDebuffFlag()
	{
		for (int i = 0; i < 15; i++)
		{
			m_DebuffFlag[i] = false;
		}
	}

	/// <summary>
	/// Skips buffs, passives and knockback and airborne entries, which stay until their timers end.
	/// With bClearAllMes every other control debuff goes; otherwise only those whose matching
	/// immunity flag is set (36 with 5, 37 with 6, 38 with 7, 40 with 11, 39 with 12, 49 with 17,
	/// 50 with 18).
	/// </summary>
	public void ClearMesDebuff(bool bClearAllMes = true)
	{
		bool bRemove = false;
		byte byAbnormalType = 0;
		for (int i = 0; i < m_Buffs.Count; i++)
		{
			bRemove = false;
			if (m_Buffs[i].pBuffSkill.byisBuff == 1 || m_Buffs[i].pBuffSkill.bySkillType == 4 || m_Buffs[i].pBuffSkill.bySkillType == 9 || m_Buffs[i].pBuffSkill.byAbnormalType == 47 || m_Buffs[i].pBuffSkill.byAbnormalType == 60)
			{
				continue;
			}
			byAbnormalType = (byte)m_Buffs[i].pBuffSkill.byAbnormalType;
			if (IsMesDebuff((byte)m_Buffs[i].pBuffSkill.byAbnormalType))
			{
				if (bClearAllMes)
				{
					bRemove = true;
				}
				else if (byAbnormalType == 36 && m_BuffFlg[5])
				{
					bRemove = true;
				}
				else if (byAbnormalType == 37 && m_BuffFlg[6])
				{
					bRemove = true;
				}
				else if (byAbnormalType == 38 && m_BuffFlg[7])
				{
					bRemove = true;
				}
				else if (byAbnormalType == 40 && m_BuffFlg[11])
				{
					bRemove = true;
				}
				else if (byAbnormalType == 39 && m_BuffFlg[12])
				{
					bRemove = true;
				}
				else if (byAbnormalType == 49 && m_BuffFlg[17])
				{
					bRemove = true;
				}
				else if (byAbnormalType == 50 && m_BuffFlg[18])
				{
					bRemove = true;
				}
			}
			if (bRemove)
			{
				if (m_pControlGameUnit != null)
				{
					m_pControlGameUnit.RemoveBuff(m_Buffs[i].pBuffSkill.iID);
				}
				RemoveBuffByIndex(i);
				i--;
			}
		}
	}

	/// <summary>
	/// Like ClearMesDebuff for types 1 to 5; the partial mode pairs 1 with flag 1, 2 with 2, 3 with
	/// 8, 4 with 9 and 5 with 10.
	/// </summary>
	public void ClearDmgDebuff(bool bClearAllDmg = true)
	{
		bool bRemove = false;
		byte byAbnormalType = 0;
		for (int i = 0; i < m_Buffs.Count; i++)
		{
			bRemove = false;
			if (m_Buffs[i].pBuffSkill.byisBuff == 1 || m_Buffs[i].pBuffSkill.bySkillType == 4 || m_Buffs[i].pBuffSkill.bySkillType == 9)
			{
				continue;
			}
			byAbnormalType = (byte)m_Buffs[i].pBuffSkill.byAbnormalType;
			if (IsDmgDebuff((byte)m_Buffs[i].pBuffSkill.byAbnormalType))
			{
				if (bClearAllDmg)
				{
					bRemove = true;
				}
				else if (byAbnormalType == 1 && m_BuffFlg[1])
				{
					bRemove = true;
				}
				else if (byAbnormalType == 2 && m_BuffFlg[2])
				{
					bRemove = true;
				}
				else if (byAbnormalType == 3 && m_BuffFlg[8])
				{
					bRemove = true;
				}
				else if (byAbnormalType == 4 && m_BuffFlg[9])
				{
					bRemove = true;
				}
				else if (byAbnormalType == 5 && m_BuffFlg[10])
				{
					bRemove = true;
				}
			}
			if (bRemove)
			{
				if (m_pControlGameUnit != null)
				{
					m_pControlGameUnit.RemoveBuff(m_Buffs[i].pBuffSkill.iID);
				}
				RemoveBuffByIndex(i);
				i--;
			}
		}
	}

	/// <summary>
	/// Re-masks HP, origin stats and modifiers from iBeforeXors to iChangeXors: a raw 100 stored as
	/// 97 under key 5 becomes 109 under key 9. HP uses key 0 only, and afterwards the keys GetHP
	/// and GetStatus read must equal iChangeXors. bNewStatMemory moves HP and origin stats into new
	/// arrays; modifiers change in place. Both key arrays need at least nine entries.
	/// </summary>
	public void ChangeXorStat(int[] iBeforeXors, int[] iChangeXors, bool bNewStatMemory)
	{
		if (iBeforeXors == null || iChangeXors == null)
		{
			return;
		}
		long num = m_iNowHP[0];
		if (bNewStatMemory)
		{
			m_iNowHP = null;
			m_iNowHP = new long[1];
		}
		m_iNowHP[0] = num ^ iBeforeXors[0];
		m_iNowHP[0] ^= iChangeXors[0];
		int[] iOriginStats = m_iOriginStats;
		if (bNewStatMemory)
		{
			m_iOriginStats = null;
			m_iOriginStats = new int[9];
		}
		for (int i = 0; i < 9; i++)
		{
			m_iOriginStats[i] = iOriginStats[i] ^ iBeforeXors[i];
			m_iOriginStats[i] ^= iChangeXors[i];
			m_iAbnormalStats[i] ^= iBeforeXors[i];
			m_iAbnormalStats[i] ^= iChangeXors[i];
		}
	}

	/// <summary>
	/// Snapshots origin stats under fresh keys: a shared random 1..999 plus a per-stat 1..999, so
	/// each key lies in 2..1998.
	/// </summary>
	public void SaveXorStat()
	{
		int i = 0;
		m_iSaveXorKeys = new int[9];
		m_iSaveOriginStats = new int[9];
		int num = UnityEngine.Random.Range(1, 1000);
		for (i = 0; i < 9; i++)
		{
			m_iSaveXorKeys[i] = num + UnityEngine.Random.Range(1, 1000);
		}
		for (i = 0; i < 9; i++)
		{
			m_iSaveOriginStats[i] = m_iOriginStats[i] ^ m_pBattleMgr.m_iXorKeys[i];
			m_iSaveOriginStats[i] ^= m_iSaveXorKeys[i];
		}
	}

	/// <summary>
	/// True when no snapshot exists or every unmasked origin stat equals its snapshot; any
	/// SetOriginStatus change after SaveXorStat makes it false.
	/// </summary>
	public bool IsCheckGameEndSameStat()
	{
		if (m_iSaveOriginStats == null)
		{
			return true;
		}
		for (int i = 0; i < 9; i++)
		{
			int num = m_iOriginStats[i] ^ m_pBattleMgr.m_iXorKeys[i];
			int num2 = m_iSaveOriginStats[i] ^ m_iSaveXorKeys[i];
			if (num != num2)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Empties the list only; flags, modifiers and barrier pools keep their values until the next
	/// UpdateBuff pass, which skips dead units, and the presentation is not told.
	/// </summary>
	public void ResetBuff()
	{
		m_Buffs.Clear();
	}

	/// <summary>
	/// Accepts only passive skill types 4 and 9.
	/// </summary>
	public void AddPassiveBuff(GameUnitInfo pActor, SkillData pBuffSkill, int iSkillLevel)
	{
		if (pBuffSkill != null && (pBuffSkill.bySkillType == 4 || pBuffSkill.bySkillType == 9))
		{
			AddBuff(pActor, pBuffSkill, iSkillLevel);
		}
	}

	/// <summary>
	/// Follows iLinkSkillTID links until one is missing or not positive; use type 4 links go to
	/// every unit through the battle manager, others to this unit, where AddPassiveBuff keeps only
	/// passive types.
	/// </summary>
	public void AddLinkPassiveBuff(SkillData pBuffSkill, int iSkillLevel, GameUnitInfo pActor)
	{
		if (pBuffSkill == null || pActor == null || pBuffSkill.iLinkSkillTID == 0)
		{
			return;
		}
		while (pBuffSkill != null && pBuffSkill.iLinkSkillTID > 0)
		{
			SkillData skillData = DataManager.Instance().GetSkillData(pBuffSkill.iLinkSkillTID);
			if (skillData == null)
			{
				break;
			}
			if (skillData.byUseType == 4)
			{
				m_pBattleMgr.AddAllUnitPassiveBuff(this, skillData, iSkillLevel);
			}
			else
			{
				AddPassiveBuff(pActor, skillData, iSkillLevel);
			}
			pBuffSkill = skillData;
		}
	}

	/// <summary>
	/// Adds or refreshes a buff, then recomputes flags at once.
	/// </summary>
	public void AddBuff(GameUnitInfo pActor, SkillData pBuffSkill, int iSkillLevel, SkillAdditionalData pSkillAdditional = null)
	{
		// Refused: null, a non-passive with no holding time, and any debuff (byisBuff 0) while the
		// battle manager is between phases.
		if (pBuffSkill == null || (pBuffSkill.bySkillType != 4 && pBuffSkill.bySkillType != 9 && pBuffSkill.GetHoldingTime(iSkillLevel) == 0) || m_pBattleMgr.m_bNextPhaseUpdate && pBuffSkill.byisBuff == 0)
		{
			return;
		}
		bool bMesDebuff = IsMesDebuff((byte)pBuffSkill.byAbnormalType);
		bool bDmgDebuff = IsDmgDebuff((byte)pBuffSkill.byAbnormalType);
		bool bAttackFriend = false;
		if (IsFriendAttack())
		{
			bAttackFriend = true;
		}
		// Non-passive control and damage debuffs can be blocked. A full immunity (flag 4 or 3)
		// blocks its whole kind; otherwise the matching immunity flag or a GetDebuffMiss roll
		// does. Type 20 has no immunity flag, only the roll. A blocked debuff only plays an
		// effect.
		if (pBuffSkill.bySkillType != 4 && pBuffSkill.bySkillType != 9)
		{
			if (bMesDebuff)
			{
				byte byAbnormalType = (byte)pBuffSkill.byAbnormalType;
				if (m_BuffFlg[4])
				{
					m_pControlGameUnit.PlayBuffEffect(BuffType.MESIMU_BUFF);
					return;
				}
				if (byAbnormalType == 36 && (m_BuffFlg[5] || GetDebuffMiss(pBuffSkill)))
				{
					m_pControlGameUnit.PlayBuffEffect(BuffType.MDMGIMU_BUFF);
					return;
				}
				if (byAbnormalType == 37 && (m_BuffFlg[6] || GetDebuffMiss(pBuffSkill)))
				{
					m_pControlGameUnit.PlayBuffEffect(BuffType.MDMGIMU_BUFF);
					return;
				}
				if (byAbnormalType == 38 && (m_BuffFlg[7] || GetDebuffMiss(pBuffSkill)))
				{
					m_pControlGameUnit.PlayBuffEffect(BuffType.MDMGIMU_BUFF);
					return;
				}
				if (byAbnormalType == 40 && (m_BuffFlg[11] || GetDebuffMiss(pBuffSkill)))
				{
					m_pControlGameUnit.PlayBuffEffect(BuffType.MDMGIMU_BUFF);
					return;
				}
				if (byAbnormalType == 39 && (m_BuffFlg[12] || GetDebuffMiss(pBuffSkill)))
				{
					m_pControlGameUnit.PlayBuffEffect(BuffType.MDMGIMU_BUFF);
					return;
				}
				if (byAbnormalType == 49 && (m_BuffFlg[17] || GetDebuffMiss(pBuffSkill)))
				{
					m_pControlGameUnit.PlayBuffEffect(BuffType.MDMGIMU_BUFF);
					return;
				}
				if (byAbnormalType == 50 && (m_BuffFlg[18] || GetDebuffMiss(pBuffSkill)))
				{
					m_pControlGameUnit.PlayBuffEffect(BuffType.MDMGIMU_BUFF);
					return;
				}
				if (byAbnormalType == 60 && (m_BuffFlg[19] || GetDebuffMiss(pBuffSkill)))
				{
					m_pControlGameUnit.PlayBuffEffect(BuffType.AIBORNEIMMU_BUFF);
					return;
				}
				if (byAbnormalType == 47 && (m_BuffFlg[20] || GetDebuffMiss(pBuffSkill)))
				{
					m_pControlGameUnit.PlayBuffEffect(BuffType.KNOCKBACKIMMU_BUFF);
					return;
				}
				if (byAbnormalType == 20 && GetDebuffMiss(pBuffSkill))
				{
					m_pControlGameUnit.PlayBuffEffect(BuffType.MDMGIMU_BUFF);
					return;
				}
			}
			else if (bDmgDebuff)
			{
				byte byAbnormalType = (byte)pBuffSkill.byAbnormalType;
				if (m_BuffFlg[3])
				{
					m_pControlGameUnit.PlayBuffEffect(BuffType.DMGIMU_BUFF);
					return;
				}
				if (byAbnormalType == 1 && (m_BuffFlg[1] || GetDebuffMiss(pBuffSkill)))
				{
					m_pControlGameUnit.PlayBuffEffect(BuffType.PDMGIMU_BUFF);
					return;
				}
				if (byAbnormalType == 2 && (m_BuffFlg[2] || GetDebuffMiss(pBuffSkill)))
				{
					m_pControlGameUnit.PlayBuffEffect(BuffType.MDMGIMU_BUFF);
					return;
				}
				if (byAbnormalType == 3 && (m_BuffFlg[8] || GetDebuffMiss(pBuffSkill)))
				{
					m_pControlGameUnit.PlayBuffEffect(BuffType.MDMGIMU_BUFF);
					return;
				}
				if (byAbnormalType == 4 && (m_BuffFlg[9] || GetDebuffMiss(pBuffSkill)))
				{
					m_pControlGameUnit.PlayBuffEffect(BuffType.MDMGIMU_BUFF);
					return;
				}
				if (byAbnormalType == 5 && (m_BuffFlg[10] || GetDebuffMiss(pBuffSkill)))
				{
					m_pControlGameUnit.PlayBuffEffect(BuffType.MDMGIMU_BUFF);
					return;
				}
			}
		}
		// One entry per iFamilyID: a lower skill id than the existing one is dropped, an equal or
		// higher one replaces it.
		for (int i = 0; i < m_Buffs.Count; i++)
		{
			if (m_Buffs[i].pBuffSkill.iFamilyID == pBuffSkill.iFamilyID)
			{
				if (pBuffSkill.iID < m_Buffs[i].pBuffSkill.iID)
				{
					return;
				}
				if (m_pControlGameUnit != null)
				{
					m_pControlGameUnit.RemoveBuff(m_Buffs[i].pBuffSkill.iID);
				}
				RemoveBuffByIndex(i);
				break;
			}
		}
		if (bMesDebuff)
		{
			for (int j = 0; j < m_Buffs.Count; j++)
			{
				if (pBuffSkill.bySkillType != 4 && pBuffSkill.bySkillType != 9 && pBuffSkill.bySkillType == 46)
				{
					RemoveBuffByIndex(j);
					j--;
				}
			}
		}
		// A control debuff clears aggro and every reserve slot.
		if (bMesDebuff)
		{
			ResetAggravation();
			ResetOrder();
		}
		// Panic records the start point of the flee box and restarts the edge ring.
		if (pBuffSkill.byAbnormalType == 50)
		{
			m_vecAbnormalPanicStartPoint = new Vector3(m_fPosX, 0f, m_fPosZ);
			m_iAbnormalPanicRandomPointCnt = 0;
		}
		// Charm and panic remove this unit from others' aggro through the battle manager and
		// interrupt casting or an active skill of type 2 or 3.
		if (pBuffSkill.byAbnormalType == 49 || pBuffSkill.byAbnormalType == 50)
		{
			m_pBattleMgr.DeleteAggravation(this);
		}
		if (pBuffSkill.byAbnormalType == 49 || pBuffSkill.byAbnormalType == 50)
		{
			if (m_iUnitState == 3)
			{
				m_pControlGameUnit.PlayCancelCasting();
				PlayStop();
			}
			else if (m_iUnitState == 4 && (m_pUseSkill[m_iPlaySkillID].bySkillType == 2 || m_pUseSkill[m_iPlaySkillID].bySkillType == 3))
			{
				PlayStop();
			}
		}
		// Remaining time in seconds from the holding time in milliseconds, or the additional
		// data's fTime.
		SBuffInfo sBuffInfo = new SBuffInfo();
		sBuffInfo.pBuffSkill = pBuffSkill;
		if (pSkillAdditional == null)
		{
			sBuffInfo.fBuffRemainTime = sBuffInfo.pBuffSkill.GetHoldingTime(iSkillLevel) * 0.001f;
		}
		else
		{
			sBuffInfo.fBuffRemainTime = pSkillAdditional.fTime;
		}
		sBuffInfo.pActor = pActor;
		sBuffInfo.iSkillLevel = iSkillLevel;
		m_Buffs.Add(sBuffInfo);
		// Barriers set their pools from the base param, replacing what was left.
		if (sBuffInfo.pBuffSkill.byAbnormalType == 54)
		{
			m_iAbnormalBarrierPhysical = (int)pBuffSkill.GetActionBaseParam(sBuffInfo.iSkillLevel);
		}
		if (sBuffInfo.pBuffSkill.byAbnormalType == 55)
		{
			m_iAbnormalBarrierMagical = (int)pBuffSkill.GetActionBaseParam(sBuffInfo.iSkillLevel);
		}
		if (sBuffInfo.pBuffSkill.byAbnormalType == 52)
		{
			m_iAbnormalBarrierAll = (int)pBuffSkill.GetActionBaseParam(sBuffInfo.iSkillLevel);
		}
		if (m_pControlGameUnit != null && sBuffInfo.pBuffSkill.bySkillType != 4 && sBuffInfo.pBuffSkill.bySkillType != 9)
		{
			m_pControlGameUnit.AddBuff(sBuffInfo.pBuffSkill, sBuffInfo.iSkillLevel);
		}
		// Knockback and airborne start their movement right away.
		if (sBuffInfo.pBuffSkill.byAbnormalType == 60 || sBuffInfo.pBuffSkill.byAbnormalType == 47)
		{
			SetKnockbackOrAirborne(pActor, sBuffInfo.pBuffSkill, iSkillLevel, pSkillAdditional);
		}
		// Type 46 adds aggro toward its source of param/100: 5000 adds 50. RemoveBuffByIndex
		// subtracts the same amount, and pActor must not be null here.
		if (sBuffInfo.pBuffSkill.byAbnormalType == 46 && m_pTeam.IsFriend(pActor.m_pTeam.m_iTeamID) == bAttackFriend)
		{
			AddAggravation(sBuffInfo.pActor.m_iUID, (int)sBuffInfo.pBuffSkill.GetActionBaseParam(iSkillLevel) / 100);
		}
		// This full pass also subtracts Time.deltaTime from every timed buff once more.
		UpdateBuff();
	}

	/// <summary>
	/// Out-of-range indexes are ignored. Type 46 entries take back their aggro first. The
	/// presentation is not told; callers do that.
	/// </summary>
	public void RemoveBuffByIndex(int iIndex)
	{
		if (iIndex >= 0 && iIndex < m_Buffs.Count)
		{
			if (m_Buffs[iIndex].pBuffSkill.byAbnormalType == 46)
			{
				SubAggravation(m_Buffs[iIndex].pActor.m_iUID, (int)m_Buffs[iIndex].pBuffSkill.GetActionBaseParam(m_Buffs[iIndex].iSkillLevel) / 100);
			}
			m_Buffs.RemoveAt(iIndex);
		}
	}

	/// <summary>
	/// Removes the first entry holding this exact SkillData object.
	/// </summary>
	public void Removebuff(SkillData pSkill)
	{
		for (int i = 0; i < m_Buffs.Count; i++)
		{
			if (m_Buffs[i].pBuffSkill == pSkill)
			{
				if (m_pControlGameUnit != null)
				{
					m_pControlGameUnit.RemoveBuff(pSkill.iID);
				}
				RemoveBuffByIndex(i);
				break;
			}
		}
	}

	/// <summary>
	/// Rebuilds all flags, modifiers and miss rates from m_Buffs in two passes with cleanses
	/// between, then applies interrupts, HP rescaling and ticking damage.
	/// </summary>
	public void UpdateBuff()
	{
		if (m_iUnitState == 5)
		{
			return;
		}
		// Stat 1 is left alone; its value belongs to the HP rescale at the end.
		for (int i = 1; i <= 9; i++)
		{
			if (i != 1)
			{
				SetAbnormalStat(i, 0);
			}
		}
		for (int j = 0; j < 15; j++)
		{
			m_DebuffFlag[j] = false;
		}
		for (int k = 0; k < 21; k++)
		{
			m_BuffFlg[k] = false;
		}
		for (int l = 0; l < 13; l++)
		{
			m_DebuffMissRate[l] = 0;
		}
		// The old add-HP value is kept to detect a change below.
		int iAbnormalAddHP = m_iAbnormalAddHP;
		m_fAbnormalMoveSpeed = 0f;
		m_fAbnormalAttackSpeed = 0f;
		m_iAbnormalAddHP = 0;
		m_iAbnormalAutoSkillUseRate = 0;
		m_iAbnormalPhysicalDmgRefrection = 0;
		m_iAbnormalMagicalDmgRefrection = 0;
		m_iAbnormalDmgRefrection = 0;
		m_iAbnormalBlood = 0;
		m_iAbnormalTaunt = 0;
		m_iAdnormalSkillCooltime = 0;
		m_iAdnormalRageUpDown = 0;
		m_iAdnormalForceUpDown = 0;
		m_iAdnormalHealAmountUpDown = 0;
		m_iAbnormalDoubleEdgedeSwordPhysicalPower = 0;
		m_iAbnormalDoubleEdgedeSwordPhysicalDefence = 0;
		m_iAbnormalDoubleEdgedeSwordMagicalPower = 0;
		m_iAbnormalDoubleEdgedeSwordMagicalDefence = 0;
		// First pass: timed non-passives lose Time.deltaTime and expire at zero (m-- because
		// Removebuff shifts the list); passives and untimed buffs never expire here. Immunity and
		// barrier flags are set and blood is summed.
		for (int m = 0; m < m_Buffs.Count; m++)
		{
			SBuffInfo sBuffInfo = m_Buffs[m];
			if (sBuffInfo.pBuffSkill.bySkillType != 4 && sBuffInfo.pBuffSkill.bySkillType != 9 && sBuffInfo.pBuffSkill.GetHoldingTime(sBuffInfo.iSkillLevel) > 0)
			{
				sBuffInfo.fBuffRemainTime -= Time.deltaTime;
				if (sBuffInfo.fBuffRemainTime <= 0f)
				{
					Removebuff(sBuffInfo.pBuffSkill);
					m--;
					continue;
				}
			}
			int param = (int)sBuffInfo.pBuffSkill.GetActionBaseParam(sBuffInfo.iSkillLevel);
			int param2 = (int)sBuffInfo.pBuffSkill.GetActionBaseParam2(sBuffInfo.iSkillLevel);
			switch (sBuffInfo.pBuffSkill.byAbnormalType)
			{
			case 43:
				m_BuffFlg[0] = true;
				m_iAbnormalBlood += param;
				break;
			case 21:
				m_BuffFlg[1] = true;
				break;
			case 22:
				m_BuffFlg[2] = true;
				break;
			case 23:
				m_BuffFlg[3] = true;
				break;
			case 24:
				m_BuffFlg[4] = true;
				break;
			case 25:
				m_BuffFlg[5] = true;
				break;
			case 26:
				m_BuffFlg[6] = true;
				break;
			case 27:
				m_BuffFlg[7] = true;
				break;
			case 28:
				m_BuffFlg[8] = true;
				break;
			case 29:
				m_BuffFlg[9] = true;
				break;
			case 30:
				m_BuffFlg[10] = true;
				break;
			case 31:
				m_BuffFlg[11] = true;
				break;
			case 32:
				m_BuffFlg[12] = true;
				break;
			case 41:
				m_DebuffFlag[8] = true;
				break;
			case 42:
				m_BuffFlg[13] = true;
				break;
			case 61:
				m_BuffFlg[13] = true;
				break;
			// A barrier whose pool is empty is removed here rather than flagged.
			case 54:
				if (m_iAbnormalBarrierPhysical <= 0)
				{
					Removebuff(sBuffInfo.pBuffSkill);
					m--;
				}
				else
				{
					m_BuffFlg[14] = true;
				}
				break;
			case 55:
				if (m_iAbnormalBarrierMagical <= 0)
				{
					Removebuff(sBuffInfo.pBuffSkill);
					m--;
				}
				else
				{
					m_BuffFlg[15] = true;
				}
				break;
			case 52:
				if (m_iAbnormalBarrierAll <= 0)
				{
					Removebuff(sBuffInfo.pBuffSkill);
					m--;
				}
				else
				{
					m_BuffFlg[16] = true;
				}
				break;
			case 56:
				m_BuffFlg[17] = true;
				break;
			case 57:
				m_BuffFlg[18] = true;
				break;
			case 62:
				m_BuffFlg[19] = true;
				break;
			case 63:
				m_BuffFlg[20] = true;
				break;
			}
		}
		// Flag 13 (the CLEARDEBUFF_BUFF position) clears every debuff. These cleanses run between
		// the passes, so a debuff removed here sets no flag or stat below.
		if (m_BuffFlg[13])
		{
			ClearDebuff();
		}
		else
		{
			// Buff 4 (full control immunity) here triggers a full control cleanse, and buff 3
			// (full damage immunity) a full damage cleanse. Otherwise only the kinds the unit has
			// an immunity buff for are removed.
			if (m_BuffFlg[4])
			{
				ClearMesDebuff();
			}
			else if (IsHaveClearMesBuff())
			{
				ClearMesDebuff(bClearAllMes: false);
			}
			if (m_BuffFlg[3])
			{
				ClearDmgDebuff();
			}
			else if (IsHaveClearDmgBuff())
			{
				ClearDmgDebuff(bClearAllDmg: false);
			}
		}
		// Second pass: debuff flags, stat modifiers in 1/10000, speed shares and miss rates from
		// the surviving entries.
		for (int n = 0; n < m_Buffs.Count; n++)
		{
			SBuffInfo sBuffInfo2 = m_Buffs[n];
			int param3 = (int)sBuffInfo2.pBuffSkill.GetActionBaseParam(sBuffInfo2.iSkillLevel);
			int param4 = (int)sBuffInfo2.pBuffSkill.GetActionBaseParam2(sBuffInfo2.iSkillLevel);
			switch (sBuffInfo2.pBuffSkill.byAbnormalType)
			{
			case 50:
				m_DebuffFlag[10] = true;
				break;
			case 49:
				AddAbnomalStat(2, param3);
				AddAbnomalStat(4, param3);
				m_fAbnormalAttackSpeed += param4 * 0.0001f;
				m_DebuffFlag[9] = true;
				break;
			case 20:
				m_DebuffFlag[5] = true;
				break;
			case 36:
				m_DebuffFlag[0] = true;
				break;
			case 37:
				m_DebuffFlag[1] = true;
				break;
			case 47:
				m_DebuffFlag[6] = true;
				break;
			case 60:
				m_DebuffFlag[7] = true;
				break;
			case 38:
				m_DebuffFlag[3] = true;
				break;
			case 39:
				m_DebuffFlag[2] = true;
				break;
			case 40:
				m_DebuffFlag[4] = true;
				break;
			case 7:
				m_iAbnormalAddHP += param3;
				break;
			case 8:
				AddAbnomalStat(2, param3);
				break;
			case 9:
				AddAbnomalStat(4, param3);
				break;
			case 10:
				AddAbnomalStat(2, param3);
				AddAbnomalStat(4, param3);
				break;
			case 11:
				AddAbnomalStat(3, param3);
				break;
			case 12:
				AddAbnomalStat(5, param3);
				break;
			case 13:
				AddAbnomalStat(3, param3);
				AddAbnomalStat(5, param3);
				break;
			case 14:
				AddAbnomalStat(6, param3);
				break;
			case 15:
				AddAbnomalStat(8, param3);
				break;
			case 16:
				AddAbnomalStat(9, param3);
				break;
			case 85:
			case 86:
			case 87:
			case 88:
			{
				// Below a threshold of max HP the bonus grows with missing HP: max 1000 and param3
				// 5000 give a threshold of 500; at 250 HP and param4 4000 the bonus is 250 × 4000
				// / 500 = 2000. The HP test keeps the threshold above zero before dividing.
				long iThresholdHP = GetMaxHP() * param3 / 10000;
				if (!(GetHP() < iThresholdHP))
				{
					break;
				}
				int iBonus = (int)((iThresholdHP - GetHP()) * param4 / iThresholdHP);
				if (iBonus < 0)
				{
					iBonus = 0;
				}
				switch (sBuffInfo2.pBuffSkill.byAbnormalType)
				{
				case 85:
					AddAbnomalStat(2, iBonus);
					break;
				case 86:
					AddAbnomalStat(4, iBonus);
					break;
				case 87:
					AddAbnomalStat(2, iBonus);
					AddAbnomalStat(4, iBonus);
					break;
				case 88:
					m_fAbnormalAttackSpeed += iBonus * 0.0001f;
					break;
				}
				break;
			}
			// These set rather than add, so the last entry in the list wins.
			case 89:
				m_iAbnormalDoubleEdgedeSwordPhysicalPower = param3;
				m_iAbnormalDoubleEdgedeSwordPhysicalDefence = param4;
				break;
			case 90:
				m_iAbnormalDoubleEdgedeSwordMagicalPower = param3;
				m_iAbnormalDoubleEdgedeSwordMagicalDefence = param4;
				break;
			case 91:
				m_iAbnormalDoubleEdgedeSwordPhysicalPower = param3;
				m_iAbnormalDoubleEdgedeSwordPhysicalDefence = param4;
				m_iAbnormalDoubleEdgedeSwordMagicalPower = param3;
				m_iAbnormalDoubleEdgedeSwordMagicalDefence = param4;
				break;
			case 18:
				m_fAbnormalAttackSpeed += param3 * 0.0001f;
				break;
			case 19:
				m_fAbnormalMoveSpeed += param3 * 0.0001f;
				break;
			case 17:
				m_iAbnormalAutoSkillUseRate += param3;
				break;
			case 33:
				m_iAbnormalPhysicalDmgRefrection += param3;
				break;
			case 34:
				m_iAbnormalMagicalDmgRefrection += param3;
				break;
			case 35:
				m_iAbnormalDmgRefrection += param3;
				break;
			case 48:
				m_iAbnormalTaunt += param3;
				break;
			case 53:
				m_iAdnormalSkillCooltime += param3;
				break;
			case 58:
				m_iAdnormalRageUpDown += param3;
				break;
			case 59:
				m_iAdnormalForceUpDown += param3;
				break;
			case 64:
				AddDebuffResistant(DebuffMissType.STURN_MISSRATE, param3);
				break;
			case 65:
				AddDebuffResistant(DebuffMissType.SHOCK_MISSRATE, param3);
				break;
			case 66:
				AddDebuffResistant(DebuffMissType.STONE_MISSRATE, param3);
				break;
			case 67:
				AddDebuffResistant(DebuffMissType.FREEZE_MISSRATE, param3);
				break;
			case 68:
				AddDebuffResistant(DebuffMissType.SILENT_MISSRATE, param3);
				break;
			case 69:
				AddDebuffResistant(DebuffMissType.CANTMOVE_MISSRATE, param3);
				break;
			case 70:
				AddDebuffResistant(DebuffMissType.AIRBORNE_MISSRATE, param3);
				break;
			case 71:
				AddDebuffResistant(DebuffMissType.KNOCKBACK_MISSRATE, param3);
				break;
			case 72:
				AddDebuffResistant(DebuffMissType.CHARM_MISSRATE, param3);
				break;
			case 73:
				AddDebuffResistant(DebuffMissType.PANIC_MISSRATE, param3);
				break;
			case 74:
				AddDebuffResistant(DebuffMissType.BLEEDING_MISSRATE, param3);
				break;
			case 75:
				AddDebuffResistant(DebuffMissType.BURN_MISSRATE, param3);
				break;
			case 76:
				AddDebuffResistant(DebuffMissType.POISON_MISSRATE, param3);
				break;
			case 77:
				m_iAdnormalHealAmountUpDown += param3;
				if (m_iAdnormalHealAmountUpDown < -10000)
				{
					m_iAdnormalHealAmountUpDown = -10000;
				}
				break;
			case 79:
				m_DebuffFlag[11] = true;
				break;
			case 80:
				m_DebuffFlag[12] = true;
				break;
			case 81:
				m_DebuffFlag[11] = true;
				m_DebuffFlag[12] = true;
				break;
			case 82:
				m_DebuffFlag[13] = true;
				break;
			case 83:
				m_DebuffFlag[14] = true;
				break;
			case 84:
				m_DebuffFlag[13] = true;
				m_DebuffFlag[14] = true;
				break;
			}
		}
		// A hard control flag interrupts anything but idle, cancelling a cast in the presentation
		// first.
		if ((m_DebuffFlag[0] || m_DebuffFlag[3] || m_DebuffFlag[2] || m_DebuffFlag[1] || m_DebuffFlag[6] || m_DebuffFlag[7]) && m_iUnitState != 1)
		{
			if (m_iUnitState == 3)
			{
				m_pControlGameUnit.PlayCancelCasting();
			}
			PlayStop();
		}
		// Silence (flag 4) stops casting and active skills of type 2 or 3 but not base attacks.
		if (m_DebuffFlag[4])
		{
			if (m_iUnitState == 3)
			{
				m_pControlGameUnit.PlayCancelCasting();
				PlayStop();
			}
			else if (m_iUnitState == 4 && (m_pUseSkill[m_iPlaySkillID].bySkillType == 2 || m_pUseSkill[m_iPlaySkillID].bySkillType == 3))
			{
				PlayStop();
			}
		}
		// CANTMOVE stops a unit that is walking.
		if (m_DebuffFlag[5] && m_iUnitState == 2)
		{
			PlayStop();
		}
		// A change in add-HP rescales current HP, except for units not on team 1 in raid stages.
		if (m_iAbnormalAddHP != iAbnormalAddHP)
		{
			bool bRescaleHP = true;
			if ((DataManager.Instance().IsRaidType(m_pBattleMgr.m_NowStageType) || m_pBattleMgr.m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid) && m_pTeam.m_iTeamID != 1)
			{
				bRescaleHP = false;
			}
			if (bRescaleHP)
			{
				SettingAbnormalAddHP(m_iAbnormalAddHP);
			}
		}
		// Periodic damage for type 6 and the battle manager's damage types: the skill's full
		// damage is split over iHoldingCount ticks, one each holding time / iHoldingCount, so 3000
		// ms, 3 ticks and −900 give −300 every 1 s. An iHoldingCount of 0 never ticks.
		for (int iBuff = 0; iBuff < m_Buffs.Count; iBuff++)
		{
			SBuffInfo sBuffInfo3 = m_Buffs[iBuff];
			if (sBuffInfo3.pBuffSkill.byAbnormalType != 6 && !m_pBattleMgr.IsDmgAbnormalType(sBuffInfo3.pBuffSkill.byAbnormalType))
			{
				continue;
			}
			sBuffInfo3.fBuffPlayTime -= Time.deltaTime;
			if (sBuffInfo3.iBuffHoldingCount >= sBuffInfo3.pBuffSkill.iHoldingCount || !(sBuffInfo3.fBuffPlayTime <= 0f))
			{
				continue;
			}
			int iDmg = 0;
			if (sBuffInfo3.pActor != null)
			{
				iDmg = m_pBattleMgr.ProcSkillDmgValue(sBuffInfo3.pActor, this, sBuffInfo3.pBuffSkill, sBuffInfo3.iSkillLevel, 0);
			}
			else if (sBuffInfo3.pBuffSkill.bySkillType == 5 || sBuffInfo3.pBuffSkill.bySkillType == 6)
			{
				iDmg = m_pBattleMgr.CalcGlobalSkillDmg(this, sBuffInfo3.pBuffSkill);
			}
			if (iDmg != 0)
			{
				if (sBuffInfo3.pBuffSkill.iHoldingCount > 0)
				{
					iDmg /= sBuffInfo3.pBuffSkill.iHoldingCount;
				}
				// Ticks pass bRefrectionDmg true and no first strike, so they neither reflect,
				// steal life nor give rage.
				iDmg = PlayDmg(iDmg, sBuffInfo3.pActor, sBuffInfo3.pBuffSkill, sBuffInfo3.iSkillLevel, 0, bFirstStrike: false, bRefrectionDmg: true);
				if (m_pControlGameUnit != null)
				{
					m_pControlGameUnit.PlayDmg(iDmg, sBuffInfo3.pBuffSkill, 0, false);
				}
			}
			sBuffInfo3.fBuffPlayTime = sBuffInfo3.pBuffSkill.GetHoldingTime(sBuffInfo3.iSkillLevel) * 0.001f / sBuffInfo3.pBuffSkill.iHoldingCount;
			sBuffInfo3.iBuffHoldingCount++;
		}
	}

	/// <summary>
	/// Picks the first usable slot in list order, so slot order is priority, and reserves it in
	/// RESERVESKILL. A dead order target cancels the order first.
	/// </summary>
	public bool FindUseSkill()
	{
		bool bAttackFriend = IsFriendAttack();
		if (m_ReserveInfos[ReserveInfo.RESERVEORDER].bActive && m_ReserveInfos[ReserveInfo.RESERVEORDER].m_iTarget != 0)
		{
			GameUnitInfo unit = m_pBattleMgr.GetUnit(m_ReserveInfos[ReserveInfo.RESERVEORDER].m_iTarget);
			if (unit == null || unit.m_iUnitState == 5)
			{
				m_ReserveInfos[ReserveInfo.RESERVEORDER].bActive = false;
			}
		}
		ESKILLUSEWARNING eSKILLUSEWARNING = ESKILLUSEWARNING.E_USE;
		for (int i = 0; i < m_pUseSkill.Count; i++)
		{
			if (m_pUseSkill[i] == null || m_pUseSkill[i].bySkillType == 4 || m_pUseSkill[i].bySkillType == 9)
			{
				continue;
			}
			eSKILLUSEWARNING = IsSkillUse(i);
			switch (eSKILLUSEWARNING)
			{
			default:
				continue;
			case ESKILLUSEWARNING.E_USE:
			case ESKILLUSEWARNING.E_RESERVED:
				// Active skills (type 2) roll use rate plus m_iAbnormalAutoSkillUseRate against
				// 0..9999: 3000 plus 1000 fires 40 percent of the time.
				if (m_pUseSkill[i].bySkillType == 2)
				{
					if (m_pUseSkill[i].GetUseRate(m_pUseSkillLevel[i]) + m_iAbnormalAutoSkillUseRate < UnityEngine.Random.Range(0, 10000))
					{
						continue;
					}
				}
				else if (m_pUseSkill[i].bySkillType == 3)
				{
					// Summoner skills fire on their own only under charm, with team auto-use on,
					// or while m_fFriendPlayRemainTime is nonzero, and then roll like active
					// skills.
					if (!m_DebuffFlag[9] && !m_pTeam.m_bAutoSkillUse && m_fFriendPlayRemainTime == 0f)
					{
						continue;
					}
					if (m_pUseSkill[i].GetUseRate(m_pUseSkillLevel[i]) + m_iAbnormalAutoSkillUseRate < UnityEngine.Random.Range(0, 10000))
					{
						continue;
					}
				}
				else if (m_pUseSkill[i].bySkillType == 1)
				{
					// Base attack rotation: with two base attacks the third hit (counter 2) must
					// be slot m_iUseBaseAttackSkillID[1]; with three, counter 1 needs slot [1] and
					// counter 2 slot [2].
					if (m_iHaveBaseAttackCount == 2)
					{
						if (m_iPlayBaseAttackCount == 2 && m_iUseBaseAttackSkillID[1] != i)
						{
							continue;
						}
					}
					else if (m_iHaveBaseAttackCount == 3)
					{
						if (m_iPlayBaseAttackCount == 1 && m_iUseBaseAttackSkillID[1] != i)
						{
							continue;
						}
						if (m_iPlayBaseAttackCount == 2 && m_iUseBaseAttackSkillID[2] != i)
						{
							continue;
						}
					}
				}
				// Skills with identity type 2 need a search target, except type 51 and phase
				// skills.
				if (m_pUseSkill[i].byAbnormalType != 51 && m_pUseSkill[i].bySkillType != 7 && m_pUseSkill[i].byIdentityType == 2)
				{
					GameUnitInfo pTarget = null;
					pTarget = SerchTaget_SearchType(m_pUseSkill[i], bAttackFriend);
					if (pTarget == null)
					{
						continue;
					}
				}
				m_ReserveInfos[ReserveInfo.RESERVESKILL].bActive = true;
				m_ReserveInfos[ReserveInfo.RESERVESKILL].m_iSkillID = i;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Raid bosses select one active skill at a time in rotation, wait its cooldown, then try it;
	/// meanwhile only skills other than types 2 and 3 are considered.
	/// </summary>
	public bool FindUseRaidBossSkill()
	{
		bool bAttackFriend = IsFriendAttack();
		ESKILLUSEWARNING eSKILLUSEWARNING = ESKILLUSEWARNING.E_USE;
		int iSkill = 0;
		// Selection walks from m_iBeforeRaidBossSkill, wrapping at the end, for at most one full
		// round, taking the first type 2 or 3 skill and starting both timers at its cooldown.
		if (m_iRaidBossSelectSkill == -1)
		{
			if (m_iBeforeRaidBossSkill < 0 || m_iBeforeRaidBossSkill >= m_pUseSkill.Count)
			{
				m_iBeforeRaidBossSkill = 0;
			}
			iSkill = m_iBeforeRaidBossSkill;
			int iCheckCount = 0;
			while (iSkill < m_pUseSkill.Count && iCheckCount++ < m_pUseSkill.Count)
			{
				if (m_pUseSkill[iSkill] != null && (m_pUseSkill[iSkill].bySkillType == 2 || m_pUseSkill[iSkill].bySkillType == 3))
				{
					m_iRaidBossSelectSkill = iSkill;
					m_fRaidBossSkillTime = m_pUseSkill[iSkill].iCoolingTime * 0.001f;
					m_fSkillUseTime[iSkill] = m_pUseSkill[iSkill].iCoolingTime * 0.001f;
					break;
				}
				iSkill++;
				if (iSkill >= m_pUseSkill.Count)
				{
					iSkill = 0;
				}
			}
		}
		// Once the timer is done the selected skill is tried, and true is returned even when it
		// cannot fire, leaving the selection in place for the next try.
		if (m_fRaidBossSkillTime <= 0f && m_iRaidBossSelectSkill != -1)
		{
			bool bUse = true;
			if (m_pUseSkill[m_iRaidBossSelectSkill] == null || m_pUseSkill[m_iRaidBossSelectSkill].bySkillType == 4 || m_pUseSkill[m_iRaidBossSelectSkill].bySkillType == 9)
			{
				bUse = false;
			}
			eSKILLUSEWARNING = IsSkillUse(m_iRaidBossSelectSkill);
			if (eSKILLUSEWARNING != ESKILLUSEWARNING.E_USE && eSKILLUSEWARNING != ESKILLUSEWARNING.E_RESERVED)
			{
				bUse = false;
			}
			if (m_pUseSkill[m_iRaidBossSelectSkill].byIdentityType == 2)
			{
				GameUnitInfo pTarget = null;
				pTarget = SerchTaget_SearchType(m_pUseSkill[m_iRaidBossSelectSkill], bAttackFriend);
				if (pTarget == null)
				{
					bUse = false;
				}
			}
			if (bUse)
			{
				m_ReserveInfos[ReserveInfo.RESERVESKILL].bActive = true;
				m_ReserveInfos[ReserveInfo.RESERVESKILL].m_iSkillID = m_iRaidBossSelectSkill;
			}
			return true;
		}
		for (iSkill = 0; iSkill < m_pUseSkill.Count; iSkill++)
		{
			if (m_pUseSkill[iSkill] == null || m_pUseSkill[iSkill].bySkillType == 4 || m_pUseSkill[iSkill].bySkillType == 9)
			{
				continue;
			}
			eSKILLUSEWARNING = IsSkillUse(iSkill);
			switch (eSKILLUSEWARNING)
			{
			default:
				continue;
			case ESKILLUSEWARNING.E_USE:
			case ESKILLUSEWARNING.E_RESERVED:
				if (m_pUseSkill[iSkill].bySkillType == 2 || m_pUseSkill[iSkill].bySkillType == 3)
				{
					continue;
				}
				if (m_pUseSkill[iSkill].bySkillType == 1)
				{
					if (m_iHaveBaseAttackCount == 2)
					{
						if (m_iPlayBaseAttackCount == 2 && m_iUseBaseAttackSkillID[1] != iSkill)
						{
							continue;
						}
					}
					else if (m_iHaveBaseAttackCount == 3)
					{
						if (m_iPlayBaseAttackCount == 1 && m_iUseBaseAttackSkillID[1] != iSkill)
						{
							continue;
						}
						if (m_iPlayBaseAttackCount == 2 && m_iUseBaseAttackSkillID[2] != iSkill)
						{
							continue;
						}
					}
				}
				if (m_pUseSkill[iSkill].byAbnormalType != 51 && m_pUseSkill[iSkill].bySkillType != 7 && m_pUseSkill[iSkill].byIdentityType == 2)
				{
					GameUnitInfo pTarget = null;
					pTarget = SerchTaget_SearchType(m_pUseSkill[iSkill], bAttackFriend);
					if (pTarget == null)
					{
						continue;
					}
				}
				m_ReserveInfos[ReserveInfo.RESERVESKILL].bActive = true;
				m_ReserveInfos[ReserveInfo.RESERVESKILL].m_iSkillID = iSkill;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Progress of the selected skill from 0 to 1 as its timer drains: 5 s left of 20 gives 0.75,
	/// and a timer below zero gives more than 1.
	/// </summary>
	public void GetNowRaidBossSkillInfo(out SkillData pSkill, out float fSkillPercent)
	{
		pSkill = null;
		fSkillPercent = 0f;
		if (m_iRaidBossSelectSkill >= 0 && m_iRaidBossSelectSkill < m_pUseSkill.Count)
		{
			pSkill = m_pUseSkill[m_iRaidBossSelectSkill];
			if (pSkill != null)
			{
				float fCoolTime = pSkill.iCoolingTime * 0.001f;
				fSkillPercent = (fCoolTime - m_fRaidBossSkillTime) / fCoolTime;
			}
		}
	}

	/// <summary>
	/// Stat types outside 1..9 are ignored.
	/// </summary>
	public void SetAbnormalStat(int iStat, int iValue)
	{
		if (iStat >= 1 && iStat <= 9)
		{
			m_iAbnormalStats[iStat - 1] = iValue ^ m_pBattleMgr.m_iXorKeys[iStat - 1];
		}
	}

	public void AddDebuffResistant(DebuffMissType eType, int iValue)
	{
		m_DebuffMissRate[(int)eType] += iValue;
	}

	public void AddAbnomalStat(int iStat, int iAddStat)
	{
		if (iStat >= 1 && iStat <= 9)
		{
			int abnormalStat = GetAbnormalStat(iStat);
			SetAbnormalStat(iStat, abnormalStat + iAddStat);
		}
	}

	public int GetAbnormalStat(int iStat)
	{
		if (iStat < 1 || iStat > 9)
		{
			return 0;
		}
		return m_iAbnormalStats[iStat - 1] ^ m_pBattleMgr.m_iXorKeys[iStat - 1];
	}

	/// <summary>
	/// Strips the old HP share, sets the new one, then applies it: an old 2000 with 1200 HP gives
	/// 1000, then a new 5000 gives 1500, clamped to the new max.
	/// </summary>
	public void SettingAbnormalAddHP(int AddHp)
	{
		ClearAbnormalStatHP();
		SetAbnormalStat(1, AddHp);
		FixAbnormalStatHP();
	}

	/// <summary>
	/// With a negative modifier the stripped HP is higher than current (−5000 at 500 HP gives
	/// 1000), so the setter without a max clamp is used.
	/// </summary>
	public void ClearAbnormalStatHP()
	{
		int abnormalStat = GetAbnormalStat(1);
		GetMaxHP();
		long iHP = GetHP();
		long hp = 10000 * iHP / (10000 + abnormalStat);
		SetCompulsionHP(hp);
	}

	/// <summary>
	/// Adds the modifier share of current HP; SetHP clamps the result to max.
	/// </summary>
	public void FixAbnormalStatHP()
	{
		int abnormalStat = GetAbnormalStat(1);
		GetMaxHP();
		long iHP = GetHP();
		long iNewHP = iHP + iHP * abnormalStat / 10000;
		SetHP(iNewHP);
	}

	/// <summary>
	/// Only types 2 and 4; flags 11 and 12 swap one for the other.
	/// </summary>
	public int GetPowerStatus(int iStatusType)
	{
		if (iStatusType != 2 && iStatusType != 4)
		{
			return 0;
		}
		if (m_DebuffFlag[11] && iStatusType == 2)
		{
			iStatusType = 4;
		}
		else if (m_DebuffFlag[12] && iStatusType == 4)
		{
			iStatusType = 2;
		}
		return GetStatus(iStatusType);
	}

	/// <summary>
	/// Only types 3 and 5, swapped by flags 13 and 14; the double-edged multiplier then applies to
	/// the swapped type: 400 with 7000 gives 280.
	/// </summary>
	public int GetDefenceStatus(int iStatusType, bool bAbnormalDoubleEdgedeSword = true)
	{
		if (iStatusType != 3 && iStatusType != 5)
		{
			return 0;
		}
		if (m_DebuffFlag[13] && iStatusType == 3)
		{
			iStatusType = 5;
		}
		else if (m_DebuffFlag[14] && iStatusType == 5)
		{
			iStatusType = 3;
		}
		int status = GetStatus(iStatusType);
		if (bAbnormalDoubleEdgedeSword)
		{
			if (iStatusType == 3 && m_iAbnormalDoubleEdgedeSwordPhysicalDefence != 0)
			{
				status = status * m_iAbnormalDoubleEdgedeSwordPhysicalDefence / 10000;
			}
			else if (iStatusType == 5 && m_iAbnormalDoubleEdgedeSwordMagicalDefence != 0)
			{
				status = status * m_iAbnormalDoubleEdgedeSwordMagicalDefence / 10000;
			}
		}
		return status;
	}

	/// <summary>
	/// Base plus base × modifier / 10000, truncated: 1000 with 2500 gives 1250, with −10000 gives
	/// 0.
	/// </summary>
	public int GetStatus(int iStatusType)
	{
		if (iStatusType < 1 || iStatusType > 9)
		{
			return 0;
		}
		int abnormalStat = GetAbnormalStat(iStatusType);
		int iBaseStat = m_iOriginStats[iStatusType - 1] ^ m_pBattleMgr.m_iXorKeys[iStatusType - 1];
		if (abnormalStat == 0)
		{
			return iBaseStat;
		}
		return iBaseStat + (int)(iBaseStat * (abnormalStat * 0.0001f));
	}

	public void SetOriginStatus(int iStatusType, int iStat)
	{
		if (iStatusType >= 1 && iStatusType <= 9)
		{
			m_iOriginStats[iStatusType - 1] = iStat ^ m_pBattleMgr.m_iXorKeys[iStatusType - 1];
		}
	}

	/// <summary>
	/// Base stat without the modifier.
	/// </summary>
	public int GetOriginStatus(int iStatusType)
	{
		if (iStatusType < 1 || iStatusType > 9)
		{
			return 0;
		}
		GetAbnormalStat(iStatusType);
		return m_iOriginStats[iStatusType - 1] ^ m_pBattleMgr.m_iXorKeys[iStatusType - 1];
	}

	/// <summary>
	/// CANTMOVE gives 0. Without a speed modifier the base speed is returned as is; with one,
	/// results at or below 0 or NaN become 0.1, and panic multiplies by 1.3: base 2 with −0.5 gives
	/// 1, or 1.3 under panic.
	/// </summary>
	public float GetMoveSpeed()
	{
		if (m_DebuffFlag[5])
		{
			return 0f;
		}
		if (m_fAbnormalMoveSpeed == 0f)
		{
			return m_fMoveSpeed;
		}
		float fSpeed = m_fMoveSpeed + m_fMoveSpeed * m_fAbnormalMoveSpeed;
		if (fSpeed <= 0f || float.IsNaN(fSpeed))
		{
			fSpeed = 0.1f;
		}
		if (m_DebuffFlag[10])
		{
			return fSpeed * 1.3f;
		}
		return fSpeed;
	}

	public int GetNowTarget()
	{
		return m_iNowTargetUnit;
	}

	/// <summary>
	/// Distance comes from the base param in hundredths and time from milliseconds, or both from
	/// additional data. Nothing happens without an actor, under full control immunity, or under the
	/// matching immunity flag.
	/// </summary>
	public void SetKnockbackOrAirborne(GameUnitInfo pActor, SkillData pSkill, int iSkillLevel, SkillAdditionalData pSkillAdditional)
	{
		if (pActor == null)
		{
			return;
		}
		float fDist = 0f;
		float fTime = 0f;
		if (pSkillAdditional == null)
		{
			fDist = pSkill.GetActionBaseParam(iSkillLevel) * 0.01f;
			fTime = pSkill.GetHoldingTime(iSkillLevel) * 0.001f;
		}
		else
		{
			fDist = pSkillAdditional.fDist;
			fTime = pSkillAdditional.fTime;
		}
		// The push points from the actor toward this unit and starts at the current position.
		if (pSkill.byAbnormalType == 47)
		{
			if (!m_BuffFlg[4] && !m_BuffFlg[20])
			{
				m_KnockbackInfo.bKnockback = true;
				m_KnockbackInfo.fKnockbackRot = m_pBattleMgr.AbsRot(pActor.m_pControlGameUnit.RotateTowardsPosition(new Vector3(m_fPosX, 0f, m_fPosZ)) - 90f);
				m_KnockbackInfo.fKnockbackDist = fDist;
				m_KnockbackInfo.fKnockbackTime = fTime;
				m_KnockbackInfo.fKnockbackRemainTime = m_KnockbackInfo.fKnockbackTime;
				m_KnockbackInfo.fPosX = m_fPosX;
				m_KnockbackInfo.fPosZ = m_fPosZ;
			}
		}
		else if (pSkill.byAbnormalType == 60 && !m_BuffFlg[4] && !m_BuffFlg[19])
		{
			// The peak height is the distance value; without additional data rise and fall each
			// take 33 percent of the time: 1.5 s gives 0.495 s up, 0.495 s down and 0.51 s at the
			// peak.
			m_AirBorneInfo.bAirBorne = true;
			m_AirBorneInfo.fAirBorneHighY = fDist;
			m_AirBorneInfo.fAirBorneTime = fTime;
			if (pSkillAdditional == null)
			{
				m_AirBorneInfo.fAirBorneUpTime = m_AirBorneInfo.fAirBorneTime * 0.33f;
				m_AirBorneInfo.fAirBorneDownTime = m_AirBorneInfo.fAirBorneTime * 0.33f;
			}
			else
			{
				m_AirBorneInfo.fAirBorneUpTime = pSkillAdditional.fUpTime;
				m_AirBorneInfo.fAirBorneDownTime = pSkillAdditional.fUpTime;
			}
			m_AirBorneInfo.fAirBorneRemainTime = m_AirBorneInfo.fAirBorneTime;
		}
	}

	public float GetBerserkerDmgPer()
	{
		return 0f;
	}

	/// <summary>
	/// Units without a phase skill count as having used it.
	/// </summary>
	public void SetPossiblePhaseSkill()
	{
		if (!m_bHavePhaseSkill)
		{
			m_bUsePhaseSkill = true;
		}
		else
		{
			m_bUsePhaseSkill = false;
		}
	}

	/// <summary>
	/// Done when the unit has no phase skill, or has used it and is not still playing a skill.
	/// </summary>
	public bool IsEndPhaseSkill()
	{
		if (!m_bHavePhaseSkill)
		{
			return true;
		}
		if (!m_bUsePhaseSkill)
		{
			return false;
		}
		if (m_iUnitState != 4)
		{
			return true;
		}
		return false;
	}
}
