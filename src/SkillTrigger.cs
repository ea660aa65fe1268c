/*
 * Fires a unit's trigger skills when battle events happen: HP dropping past a threshold, death,
 * being hit, or killing. SetSkillTrigger sorts the unit's trigger skills into one bucket per
 * trigger type. Each bucket keeps the skill's level and its index in the unit's skill list in
 * parallel lists. Each Setting_ method is called on its event, walks its bucket, and hands each
 * skill to PlayTriggerSkill. PlayTriggerSkill checks the revive limit, cooldown and use rate,
 * picks a target, and runs damage calculation and the skill. SetSkillTrigger must run before any
 * other call.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillTrigger 
{
    GameUnitInfo			m_pOrderUnit;
    GameBattleManager		m_pBattleMng;

	/// <summary>
	/// Indexed by trigger type value; the three arrays stay in step, so entry i of each list
	/// describes the same skill, and a type with no skills keeps a null list.
	/// </summary>
	List<SkillData>[]		m_pTriggerSkillData	= new List<SkillData>[5];
	List<int>[]				m_nTriggerSkillLv	= new List<int>[5];
	List<int>[]				m_nTriggerSkillIdx	= new List<int>[5];

	bool							m_bAbnormalType_Revive;
	/// <summary>
	/// Per-type guard: nonzero while that Setting_ method runs, so any call made meanwhile, such as
	/// from a skill it triggers, returns at once.
	/// </summary>
	int[]							TriggerFunctionCallCount = new int[5];

	public SkillTrigger()
	{
	}

	public void	SetSkillTrigger( GameUnitInfo pUnit )
	{
		m_pOrderUnit	= pUnit;
		m_pBattleMng	= pUnit.m_pBattleMgr;

		for( int i=0; i<(int)EAutoSkillTriggerType.eAST_Kill+1; i++)
		{
			TriggerFunctionCallCount[i] = 0;
		}

		SkillData	pSkillData	= null;
		int			nIdx = 0;
		for( int i=0; i<m_pOrderUnit.m_pUseSkill.Count; i++ )
		{
			pSkillData	= m_pOrderUnit.m_pUseSkill[i];
			if( pSkillData == null )
				continue;
			if( pSkillData.bySkillType == (int)eSKILL.eSKILL_Trigger )
			{
				if( pSkillData.byTriggerType <= (int)EAutoSkillTriggerType.eAST_None ||
					(int)EAutoSkillTriggerType.eAST_Kill < pSkillData.byTriggerType )
					continue;

				nIdx = pSkillData.byTriggerType;
				if( m_pTriggerSkillData[nIdx] == null )
				{
					// Lists are created on the first skill of each type and never cleared, so
					// another call appends the skills again.
					m_pTriggerSkillData[nIdx]	= new List<SkillData>();
					m_nTriggerSkillLv[nIdx]		= new List<int>();
					m_nTriggerSkillIdx[nIdx]	= new List<int>();
				}
				m_pTriggerSkillData[nIdx].Add( pSkillData );
				m_nTriggerSkillLv[nIdx].Add( m_pOrderUnit.m_pUseSkillLevel[i] );
				// The position in m_pUseSkill is kept because cooldowns in m_fSkillUseTime are
				// looked up by it.
				m_nTriggerSkillIdx[nIdx].Add( i );
			}
		}
	}

	public void	PlayTriggerSkill( int nSkillTriggerType, int nListIdx, int nTagetID = -1 )
	{
		if( m_pOrderUnit.m_pControlGameUnit == null )
			return;
		if( m_pTriggerSkillData[nSkillTriggerType] == null || m_pTriggerSkillData[nSkillTriggerType].Count <= 0 )
			return;
		if( m_pTriggerSkillData[nSkillTriggerType].Count <= nListIdx || nListIdx < 0 )
			return;

		List<SkillData> pSkillList	= m_pTriggerSkillData[nSkillTriggerType];
		SkillData		pSkill		= pSkillList[nListIdx];
		List<int>		pSkillIdx	= m_nTriggerSkillIdx[nSkillTriggerType];
		// A self-revival skill fires only once until Setting_Dead clears the flag.
		if( pSkill.byAbnormalType == (int)eSKILL_ABNORMAL.eSA_RevivalSelf )
		{
			if( m_bAbnormalType_Revive )
				return;
		}

		// A positive remaining time blocks the skill only when the skill has a cooling time.
		if( m_pOrderUnit.m_fSkillUseTime[pSkillIdx[nListIdx]] > 0.0f && pSkill.iCoolingTime > 0 )
			return;

		int nSkillLevel		= m_nTriggerSkillLv[nSkillTriggerType][nListIdx];
		// Use rate is out of 10000 and Random.Range(0, 10000) returns 0 to 9999; a rate of 2500
		// fires when the roll is at most 2500, about 25%. A rate of zero or less always fires.
		if( pSkill.GetUseRate( nSkillLevel ) > 0
			&& pSkill.GetUseRate( nSkillLevel ) < Random.Range( 0, 10000 ) )
			return;

		// Cooldown is stored in seconds from milliseconds (1500 becomes 1.5) and is set before
		// target lookup, so the skill goes on cooldown even if no target is found.
		bool		bEnemyAttack	= m_pOrderUnit.IsFriendAttack();
		// Init cooling time
		m_pOrderUnit.m_fSkillUseTime[pSkillIdx[nListIdx]] = pSkill.iCoolingTime*0.001f;
		// Hit Target Check
		if( pSkill.byUseType == (int)eAUTOSKILLUSETYPE.eUseA || pSkill.byUseType == (int)eAUTOSKILLUSETYPE.eUseSelf )
			nTagetID	= m_pOrderUnit.m_iUID;
		// For self-use types the candidate is the ordering unit itself; HitTagetAutoSetting picks
		// the final target, whose ID and position go into the damage info.
		GameUnitInfo tGameUnit	= m_pBattleMng.GetUnit( nTagetID );
		GameUnitInfo pHitTaget	= m_pOrderUnit.HitTagetAutoSetting( pSkill, m_pOrderUnit, tGameUnit, bEnemyAttack, false );
		if( pHitTaget == null )
			return;
		nTagetID = pHitTaget.m_iUID;
		GameUnit	pTagetUnit	= pHitTaget.m_pControlGameUnit;
		if( pTagetUnit == null )
			return;
		Vector3		vecTagetPos	= pTagetUnit.GetPosition();

		SkillDmgInfo	pDmgInfo	= new SkillDmgInfo();
		pDmgInfo.pSkill				= pSkill;
		pDmgInfo.iSkillLevel		= nSkillLevel;
		pDmgInfo.SkillTarget		= nTagetID;
		pDmgInfo.SkillTargetX		= vecTagetPos.x;
		pDmgInfo.SkillTargetZ		= vecTagetPos.z;
		// Set only once the skill is about to run, so a skill that failed a check above does not
		// block later revivals.
		if( pSkill.byAbnormalType == (int)eSKILL_ABNORMAL.eSA_RevivalSelf )
			m_bAbnormalType_Revive		= true;

		m_pBattleMng.CalcSkillDmg( m_pOrderUnit.m_iUID, pDmgInfo, true );
        m_pOrderUnit.m_pControlGameUnit.ProcSkill(pDmgInfo, string.Empty, string.Empty, 0, 0);
	}

	public void	Setting_HPPerDown( long nPrvHP, long nNowHP, int nTagetID = -1 )
	{
		if( TriggerFunctionCallCount[(int)EAutoSkillTriggerType.eAST_HpPerDown] != 0 )
			return;
		TriggerFunctionCallCount[(int)EAutoSkillTriggerType.eAST_HpPerDown]++;

		SkillData	pSkill	= null;
		if( m_pTriggerSkillData[1] == null || m_pTriggerSkillData[1].Count <= 0 )
			return;
		float		fActionvalue;
		for( int i=0; i<m_pTriggerSkillData[(int)EAutoSkillTriggerType.eAST_HpPerDown].Count; i++ )
		{
			pSkill			= m_pTriggerSkillData[(int)EAutoSkillTriggerType.eAST_HpPerDown][i];
			// Threshold is max HP times the parameter over 10000; max HP 1000 and a parameter of
			// 3000 give 300. This fires when HP goes from 350 to 280, but not from 300 to 280,
			// since the previous HP must be above it.
			fActionvalue	= m_pOrderUnit.GetMaxHP()*(pSkill.GetActionBaseParam(m_nTriggerSkillLv[(int)EAutoSkillTriggerType.eAST_HpPerDown][i])/10000f);
			if( fActionvalue < nPrvHP && fActionvalue >= nNowHP )
				PlayTriggerSkill( (int)EAutoSkillTriggerType.eAST_HpPerDown, i, nTagetID );
		}

		// Released only after every skill in the bucket has been tried.
		TriggerFunctionCallCount[(int)EAutoSkillTriggerType.eAST_HpPerDown] = 0;
	}

	public void	Setting_Dead( int nTagetID = -1 )
	{
		if( TriggerFunctionCallCount[(int)EAutoSkillTriggerType.eAST_Dead] != 0 )
			return;
		TriggerFunctionCallCount[(int)EAutoSkillTriggerType.eAST_Dead]++;

		if( m_pTriggerSkillData[(int)EAutoSkillTriggerType.eAST_Dead] == null || m_pTriggerSkillData[(int)EAutoSkillTriggerType.eAST_Dead].Count <= 0 )
			return;
		// Clearing the flag lets one self-revival skill fire per death; once it fires, later
		// revival skills in this loop are skipped.
		m_bAbnormalType_Revive	= false;
		for( int i=0; i<m_pTriggerSkillData[(int)EAutoSkillTriggerType.eAST_Dead].Count; i++ )
			PlayTriggerSkill( (int)EAutoSkillTriggerType.eAST_Dead, i, nTagetID );

		TriggerFunctionCallCount[(int)EAutoSkillTriggerType.eAST_Dead] = 0;
	}

	public void	Setting_Hit( int nTagetID = -1 )
	{
		if( TriggerFunctionCallCount[(int)EAutoSkillTriggerType.eAST_Hit] != 0 )
			return;
		TriggerFunctionCallCount[(int)EAutoSkillTriggerType.eAST_Hit]++;

		if( m_pTriggerSkillData[(int)EAutoSkillTriggerType.eAST_Hit] == null || m_pTriggerSkillData[(int)EAutoSkillTriggerType.eAST_Hit].Count <= 0 )
			return;
		// nTagetID is passed on unchanged; each skill still resolves its own target.
		for( int i=0; i<m_pTriggerSkillData[(int)EAutoSkillTriggerType.eAST_Hit].Count; i++ )
			PlayTriggerSkill( (int)EAutoSkillTriggerType.eAST_Hit, i, nTagetID );

		TriggerFunctionCallCount[(int)EAutoSkillTriggerType.eAST_Hit] = 0;
	}

	public void	Setting_Kill( int nTagetID = -1 )
	{
		if( TriggerFunctionCallCount[(int)EAutoSkillTriggerType.eAST_Kill] != 0 )
			return;
		TriggerFunctionCallCount[(int)EAutoSkillTriggerType.eAST_Kill]++;

		if( m_pTriggerSkillData[(int)EAutoSkillTriggerType.eAST_Kill] == null || m_pTriggerSkillData[(int)EAutoSkillTriggerType.eAST_Kill].Count <= 0 )
			return;
		for( int i=0; i<m_pTriggerSkillData[(int)EAutoSkillTriggerType.eAST_Kill].Count; i++ )
			PlayTriggerSkill( (int)EAutoSkillTriggerType.eAST_Kill, i, nTagetID );

		TriggerFunctionCallCount[(int)EAutoSkillTriggerType.eAST_Kill] = 0;
	}
}
