using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The visible side of one character: its model (GameModelDraw), position, facing and animation.
/// Lobby screens use it alone as a hero preview; in battle it also shows one GameUnitInfo (the
/// rules) and carries out that unit's skill hits at the time the animation lands them.
/// </summary>
public class GameUnit
{
	/// <summary>
	/// Frames a loaded model waits hidden before SetActiveCount shows it.
	/// </summary>
	public static int ACTIVE_WAIT_COUNT = 2;

	/// <summary>
	/// Degrees per second SetTargetRotation turns.
	/// </summary>
	public static float TARGET_ROTATION_SPEED = 540f;

	public GameUnitInfo m_pUnitInfo;
	public int m_UnitState = 1;

	protected GameModelDraw m_pDraw;
	protected CharacterData m_pChDat;
	protected ModelInfo m_pModelInfo;
	protected int m_iDisplayID = 1;
	protected float m_fScale = 1f;
	protected int m_iCreateRetry;

	protected Vector3 m_vPos = Vector3.zero;
	protected float m_fRot;
	protected float m_fTargetRot;
	protected bool m_bTargetRotation;

	protected bool m_bActive = true;
	protected int m_iActiveCount;

	protected bool m_bEnemy;
	protected GameHPView m_pHPView;

	/// <summary>
	/// A skill hit waiting for its moment in the animation.
	/// </summary>
	protected class SkillHit
	{
		public SkillDmgInfo pInfo;
		public float fRemainTime;
		public int iHitIndex;
		public int iHitCount;
	}

	protected List<SkillHit> m_lstHits = new List<SkillHit>();

	protected class TimedEffect
	{
		public EffectElement pEffect;
		public float fRemainTime;
	}

	protected List<TimedEffect> m_lstEffects = new List<TimedEffect>();
	protected List<EffectElement> m_lstLoopEffects = new List<EffectElement>();
	protected Dictionary<int, EffectElement> m_dicBuffEffects = new Dictionary<int, EffectElement>();

	// ------------------------------------------------------------------ model

	public void Create()
	{
		m_pDraw = new GameModelDraw();
		m_bActive = true;
		m_iActiveCount = 0;
		m_lstHits.Clear();
	}

	/// <summary>
	/// Builds the model of character iCharacterTID in costume iDisplayID at scale fScale. When the
	/// model's files are not loaded yet, Update builds it once they are.
	/// </summary>
	public void CreateModelDrawData(int iCharacterTID, float fScale, int iDisplayID)
	{
		if (m_pDraw == null)
		{
			Create();
		}
		m_fScale = fScale;
		m_iDisplayID = (iDisplayID > 0) ? iDisplayID : 1;
		m_pChDat = DataManager.Instance().GetCharacterData(iCharacterTID);
		if (m_pChDat == null)
		{
			return;
		}
		m_pModelInfo = ModelManager.Instance().GetModel(m_pChDat.pResoureceFileName);
		m_pDraw.Create(m_pChDat.pResoureceFileName);
		m_pDraw.EnableShadow(true);
		if (m_pModelInfo == null)
		{
			return;
		}
		m_pDraw.SetLinkModelInfo(m_pModelInfo);
		m_pDraw.SetLinkModelDisplayID(m_iDisplayID);
		BuildModel();
	}

	protected void BuildModel()
	{
		m_pDraw.CreateModelByScript();
		if (m_pDraw.GetOwnwerModel() == null)
		{
			return;
		}
		m_pDraw.SetScaleAuto(m_fScale);
		if (m_pChDat != null)
		{
			m_pDraw.SetCollider(m_pChDat.iBodySize > 0 ? m_pChDat.iBodySize : 100);
		}
		m_pDraw.SetPosition(m_vPos.x, m_vPos.y, m_vPos.z);
		m_pDraw.SetRotation((int)m_fRot);
		m_pDraw.SetActive(m_bActive);
	}

	public GameModelDraw GetDraw()
	{
		return m_pDraw;
	}

	public CharacterData GetMyChDat()
	{
		return m_pChDat;
	}

	public void Release()
	{
		ClearLoopEffects();
		foreach (EffectElement pEffect in m_dicBuffEffects.Values)
		{
			EffectManager.Instance().DestroyEffect(pEffect);
		}
		m_dicBuffEffects.Clear();
		for (int i = 0; i < m_lstEffects.Count; ++i)
		{
			EffectManager.Instance().DestroyEffect(m_lstEffects[i].pEffect);
		}
		m_lstEffects.Clear();
		m_lstHits.Clear();
		if (m_pDraw != null)
		{
			m_pDraw.Release();
		}
		if (m_pHPView != null && m_pHPView.pHPUI != null)
		{
			Object.Destroy(m_pHPView.pHPUI);
		}
		m_pHPView = null;
		m_pUnitInfo = null;
	}

	public void SetActive(bool bActive)
	{
		m_bActive = bActive;
		if (m_pDraw != null)
		{
			m_pDraw.SetActive(bActive);
		}
	}

	public bool GetActive()
	{
		return m_bActive;
	}

	/// <summary>
	/// Called each frame on a hidden unit: once its model exists it counts frames and shows itself
	/// after ACTIVE_WAIT_COUNT of them.
	/// </summary>
	public void SetActiveCount()
	{
		if (m_pDraw == null || m_pDraw.GetOwnwerModel() == null)
		{
			return;
		}
		m_iActiveCount++;
		if (m_iActiveCount >= ACTIVE_WAIT_COUNT)
		{
			SetActive(true);
		}
	}

	public void ResetActiveCount()
	{
		m_iActiveCount = 0;
	}

	public void ClearLoopEffects()
	{
		for (int i = 0; i < m_lstLoopEffects.Count; ++i)
		{
			EffectManager.Instance().DestroyEffect(m_lstLoopEffects[i]);
		}
		m_lstLoopEffects.Clear();
	}

	public void SetPosition(float fX, float fY, float fZ)
	{
		m_vPos = new Vector3(fX, fY, fZ);
		if (m_pDraw != null)
		{
			m_pDraw.SetPosition(fX, fY, fZ);
		}
	}

	/// <summary>
	/// Moves the unit on a flat (map) layout: x and y change, depth stays.
	/// </summary>
	public void SetPosition(float fX, float fY)
	{
		SetPosition(fX, fY, m_vPos.z);
	}

	public Vector3 GetPosition()
	{
		return m_vPos;
	}

	public void SetRotation(int iRot)
	{
		m_fRot = iRot;
		m_bTargetRotation = false;
		if (m_pDraw != null)
		{
			m_pDraw.SetRotation(iRot);
		}
	}

	public float GetRotation()
	{
		return m_fRot;
	}

	/// <summary>
	/// Turns toward iRot over the next frames, by the shorter way.
	/// </summary>
	public void SetTargetRotation(int iRot)
	{
		m_fTargetRot = iRot;
		m_bTargetRotation = true;
	}

	/// <summary>
	/// Faces vTarget from the unit's position and returns the new facing in degrees.
	/// </summary>
	public float RotateTowardsPosition(Vector3 vTarget)
	{
		float fX = vTarget.x - m_vPos.x;
		float fZ = vTarget.z - m_vPos.z;
		if (fX == 0f && fZ == 0f)
		{
			return m_fRot;
		}
		float fRot = Mathf.Atan2(fX, fZ) * Mathf.Rad2Deg;
		if (fRot < 0f)
		{
			fRot += 360f;
		}
		SetRotation((int)Mathf.Round(fRot));
		m_fRot = fRot;
		return fRot;
	}

	public void Update()
	{
		if (m_pDraw == null)
		{
			return;
		}
		if (m_pDraw.GetOwnwerModel() == null && m_pModelInfo != null && m_iCreateRetry < 3 && ModelManager.Instance().IsLoadComplete())
		{
			m_iCreateRetry++;
			BuildModel();
		}
		if (m_bTargetRotation)
		{
			float fDelta = Mathf.DeltaAngle(m_fRot, m_fTargetRot);
			float fStep = TARGET_ROTATION_SPEED * Time.deltaTime;
			if (Mathf.Abs(fDelta) <= fStep)
			{
				m_fRot = m_fTargetRot;
				m_bTargetRotation = false;
			}
			else
			{
				m_fRot += Mathf.Sign(fDelta) * fStep;
			}
			m_pDraw.SetRotation((int)m_fRot);
		}
		m_pDraw.Update();
		UpdateEffects();
		UpdateBattle();
	}

	protected void UpdateEffects()
	{
		for (int i = m_lstEffects.Count - 1; i >= 0; --i)
		{
			m_lstEffects[i].fRemainTime -= Time.deltaTime;
			if (m_lstEffects[i].fRemainTime <= 0f)
			{
				EffectManager.Instance().DestroyEffect(m_lstEffects[i].pEffect);
				m_lstEffects.RemoveAt(i);
			}
		}
	}

	protected void PlayTimedEffect(string strID, Vector3 vPos, float fTime)
	{
		if (string.IsNullOrEmpty(strID))
		{
			return;
		}
		EffectElement pEffect = EffectManager.Instance().PlayEffect(strID, vPos);
		if (pEffect == null)
		{
			return;
		}
		TimedEffect pTimed = new TimedEffect();
		pTimed.pEffect = pEffect;
		pTimed.fRemainTime = fTime;
		m_lstEffects.Add(pTimed);
	}

	protected void PlayAnim(eAniType eType, bool bLoop)
	{
		if (m_pDraw != null && m_pDraw.GetOwnwerModel() != null)
		{
			m_pDraw.PlayAnimAction(eType, true, bLoop, 0.2f);
		}
	}

	// ------------------------------------------------------------------ battle

	/// <summary>
	/// Links this view to a battle unit; bEnemy marks the side shown to the player.
	/// </summary>
	public void SetUnitInfo(GameUnitInfo pUnitInfo, bool bEnemy)
	{
		m_pUnitInfo = pUnitInfo;
		m_bEnemy = bEnemy;
		if (pUnitInfo != null)
		{
			pUnitInfo.m_pControlGameUnit = this;
			m_UnitState = pUnitInfo.m_iUnitState;
			SetRotation(bEnemy ? 270 : 90);
		}
	}

	public void SetHPView(GameHPView pView)
	{
		m_pHPView = pView;
	}

	public GameHPView GetHPView()
	{
		return m_pHPView;
	}

	/// <summary>
	/// Keeps the view in step with the rules each frame: position, state, HP bar, and the hits
	/// whose moment in the animation has come.
	/// </summary>
	protected void UpdateBattle()
	{
		if (m_pUnitInfo == null)
		{
			return;
		}
		m_UnitState = m_pUnitInfo.m_iUnitState;
		if (!m_pUnitInfo.IsAirborneOrKnockBack())
		{
			m_vPos = new Vector3(m_pUnitInfo.m_fPosX, m_vPos.y, m_pUnitInfo.m_fPosZ);
		}
		for (int i = 0; i < m_lstHits.Count; ++i)
		{
			SkillHit pHit = m_lstHits[i];
			pHit.fRemainTime -= Time.deltaTime;
			if (pHit.fRemainTime > 0f)
			{
				continue;
			}
			m_lstHits.RemoveAt(i);
			--i;
			if (m_pUnitInfo == null || m_pUnitInfo.m_pBattleMgr == null)
			{
				break;
			}
			GameBattleManager pMgr = m_pUnitInfo.m_pBattleMgr;
			if (m_pUnitInfo.m_iUnitState == 5 && pHit.pInfo.pSkill.bySkillType != 3)
			{
				continue;
			}
			if (pHit.pInfo.pSkill.byAbnormalType == (int)eAbnormalType.Summon && pHit.pInfo.pSkill.pSummonChar != null)
			{
				if (pHit.iHitIndex == 0 && m_pUnitInfo.m_pNowGameScene != null)
				{
					m_pUnitInfo.m_pNowGameScene.SummonUnit(m_pUnitInfo, pHit.pInfo.pSkill, pHit.pInfo.iSkillLevel, pHit.pInfo.SkillTargetX, pHit.pInfo.SkillTargetZ);
				}
				continue;
			}
			pMgr.CalcSkillDmg(m_pUnitInfo.m_iUID, pHit.pInfo, false);
			ProcSkill(pHit.pInfo, pHit.pInfo.pSkill.pHitEffectName, string.Empty, pHit.iHitIndex, pHit.iHitCount);
		}
		if (m_pHPView != null)
		{
			GameUI pGameUI = UIManager.Instance().GetUI("GameUI") as GameUI;
			if (pGameUI != null)
			{
				pGameUI.SetHPViewUI(m_pHPView, this);
			}
		}
	}

	public bool GetEnemy()
	{
		return m_bEnemy;
	}

	public int GetUnitNetID()
	{
		return (m_pUnitInfo != null) ? m_pUnitInfo.m_iUID : 0;
	}

	public long GetHP()
	{
		return (m_pUnitInfo != null) ? m_pUnitInfo.GetHP() : 0;
	}

	public long GetMaxHP()
	{
		return (m_pUnitInfo != null) ? m_pUnitInfo.GetMaxHP() : 0;
	}

	public int GetLV()
	{
		return (m_pUnitInfo != null) ? m_pUnitInfo.m_iLV : 0;
	}

	public int GetGrade()
	{
		return (m_pUnitInfo != null) ? m_pUnitInfo.m_iGrade : 0;
	}

	public int GetRare()
	{
		return (m_pUnitInfo != null) ? m_pUnitInfo.m_iRare : 0;
	}

	public SkillData GetSummonerSkill()
	{
		return (m_pUnitInfo != null) ? m_pUnitInfo.GetSummonerSkill() : null;
	}

	public float GetSummonerSkillCoolTimePercent()
	{
		return (m_pUnitInfo != null) ? m_pUnitInfo.GetSummonerSkillCoolTimePercent() : 1f;
	}

	public bool IsDead()
	{
		return m_pUnitInfo == null || m_pUnitInfo.m_iUnitState == 5;
	}

	protected eAniType GetSkillAniType(SkillData pSkill)
	{
		if (pSkill.bySkillType == (int)eSKILL.eSKILL_BaseAttack)
		{
			int iAttack = Mathf.Clamp(pSkill.bySkillAnimationID - 1, 0, 2);
			return eAniType.eAni_Attack1 + iAttack;
		}
		int iSkill = Mathf.Clamp(pSkill.bySkillAnimationID - 1, 0, 3);
		return eAniType.eAni_Skill1 + iSkill;
	}

	/// <summary>
	/// Plays a skill and schedules its hits: at each skill event of the animation, or halfway
	/// through it when the animation has none; a projectile lands its flight time later. The rules
	/// keep the returned animation length.
	/// </summary>
	public void PlaySkill(SkillData pSkill, bool bFirst, int iSkillLevel, float fAniTime, int iTargetID, float fX, float fZ, out float fChangeAnimTime)
	{
		fChangeAnimTime = fAniTime;
		if (pSkill == null)
		{
			return;
		}
		if (iTargetID != 0 && m_pUnitInfo != null)
		{
			GameUnitInfo pTarget = m_pUnitInfo.m_pBattleMgr.GetUnit(iTargetID);
			if (pTarget != null && pTarget != m_pUnitInfo)
			{
				RotateTowardsPosition(new Vector3(pTarget.m_fPosX, 0f, pTarget.m_fPosZ));
			}
		}
		else if (pSkill.byUseType != 1)
		{
			RotateTowardsPosition(new Vector3(fX, 0f, fZ));
		}
		PlayAnim(GetSkillAniType(pSkill), false);

		List<float> lstHitTimes = new List<float>();
		AniEventInfo pEvent = (m_pDraw != null) ? m_pDraw.GetAniEvent() : null;
		if (pEvent != null)
		{
			for (int i = 0; i < pEvent.GetEventCount(); ++i)
			{
				EventParam pParam = pEvent.GetEventAni(i);
				if (pParam != null && pParam.m_eEventType == eAniEventType.eEvent_Skill && pParam.m_fTime <= fAniTime)
				{
					lstHitTimes.Add(pParam.m_fTime);
				}
			}
		}
		if (lstHitTimes.Count == 0)
		{
			lstHitTimes.Add(fAniTime * 0.5f);
		}
		float fFlight = (pSkill.byEffectType == 3) ? Mathf.Max(0f, pSkill.fProjectileMoveTime) : 0f;
		for (int i = 0; i < lstHitTimes.Count; ++i)
		{
			SkillHit pHit = new SkillHit();
			pHit.pInfo = new SkillDmgInfo();
			pHit.pInfo.pSkill = pSkill;
			pHit.pInfo.iSkillLevel = iSkillLevel;
			pHit.pInfo.SkillTarget = iTargetID;
			pHit.pInfo.SkillTargetX = fX;
			pHit.pInfo.SkillTargetZ = fZ;
			pHit.fRemainTime = lstHitTimes[i] + fFlight;
			pHit.iHitIndex = i;
			pHit.iHitCount = lstHitTimes.Count;
			m_lstHits.Add(pHit);
		}
	}

	/// <summary>
	/// Applies a resolved skill hit (see GameBattleManager.CalcSkillDmg) to each of its targets, and
	/// shows it: strEffect plays on each target, strSound once. When the skill lands in iHitCount
	/// parts, each part carries its share of the value and only part 0 counts as the first strike.
	/// </summary>
	public void ProcSkill(SkillDmgInfo pInfo, string strEffect, string strSound, int iHitIndex, int iHitCount)
	{
		if (pInfo == null || pInfo.pSkill == null || m_pUnitInfo == null)
		{
			return;
		}
		GameBattleManager pMgr = m_pUnitInfo.m_pBattleMgr;
		if (!string.IsNullOrEmpty(strSound))
		{
			SoundManager.Instance().PlayEffect(strSound);
		}
		for (int i = 0; i < pInfo.iTargetCount; ++i)
		{
			GameUnitInfo pTarget = pMgr.GetUnit(pInfo.iTargetIDs[i]);
			if (pTarget == null)
			{
				continue;
			}
			int iDmg = pInfo.iTargetDmgs[i];
			bool bFirstStrike = pInfo.bFirstStrike[i];
			if (iHitCount > 1)
			{
				iDmg /= iHitCount;
				if (iDmg == 0 && pInfo.iTargetDmgs[i] != 0)
				{
					iDmg = (pInfo.iTargetDmgs[i] < 0) ? -1 : 1;
				}
				bFirstStrike = bFirstStrike && iHitIndex == 0;
			}
			int iApplied = pTarget.PlayDmg(iDmg, m_pUnitInfo, pInfo.pSkill, pInfo.iSkillLevel, pInfo.byTargetDmgTypes[i], bFirstStrike);
			if (pTarget.m_pControlGameUnit != null)
			{
				if (iApplied != 0 || pInfo.byTargetDmgTypes[i] == 1)
				{
					pTarget.m_pControlGameUnit.PlayDmg(iApplied, pInfo.pSkill, pInfo.byTargetDmgTypes[i], false);
				}
				if (!string.IsNullOrEmpty(strEffect))
				{
					pTarget.m_pControlGameUnit.PlayTimedEffect(strEffect, pTarget.m_pControlGameUnit.GetPosition(), 1.5f);
				}
			}
		}
	}

	public void PlayCasting(SkillData pSkill, int iTargetID, float fX, float fZ)
	{
		if (pSkill == null)
		{
			return;
		}
		int iSkill = Mathf.Clamp(pSkill.bySkillAnimationID - 1, 0, 3);
		PlayAnim(eAniType.eAni_Skill1Cast + iSkill, true);
	}

	public void PlayCancelCasting()
	{
		PlayAnim(eAniType.eAni_AttackIdle, true);
	}

	public void PlayMove(float fRot)
	{
		m_fRot = fRot;
		if (m_pDraw != null)
		{
			m_pDraw.SetRotation((int)fRot);
			if (m_pDraw.GetAnimType() != eAniType.eAni_Walk)
			{
				PlayAnim(eAniType.eAni_Walk, true);
			}
		}
	}

	public void PlayStop()
	{
		if (m_pDraw != null && m_pDraw.GetAnimType() != eAniType.eAni_AttackIdle)
		{
			PlayAnim(eAniType.eAni_AttackIdle, true);
		}
	}

	/// <summary>
	/// The unit fell: pending hits are dropped (a summoner skill still lands) and the death plays.
	/// </summary>
	public void PlayDead()
	{
		for (int i = m_lstHits.Count - 1; i >= 0; --i)
		{
			if (m_lstHits[i].pInfo.pSkill.bySkillType != 3)
			{
				m_lstHits.RemoveAt(i);
			}
		}
		m_UnitState = 5;
		ClearReserveSkill();
		PlayAnim(eAniType.eAni_Die, false);
	}

	public void PlayRevive()
	{
		m_UnitState = 1;
		PlayAnim(eAniType.eAni_AttackIdle, true);
	}

	/// <summary>
	/// A borrowed friend unit's time ran out: it leaves the field.
	/// </summary>
	public void FriendDead()
	{
		m_UnitState = 5;
		m_lstHits.Clear();
		ClearReserveSkill();
		SetActive(false);
	}

	/// <summary>
	/// The unit's drops were made: the HUD counts the kill's chests.
	/// </summary>
	public void DeadReward()
	{
		if (m_pHPView != null && m_pHPView.pHPUI != null)
		{
			m_pHPView.pHPUI.SetActive(false);
		}
	}

	/// <summary>
	/// Shows an applied value as a floating number (dmgType 1 miss, 2 critical) and the hit flash.
	/// </summary>
	public void PlayDmg(int iDmg, SkillData pSkill, int iDmgType, bool bIsBerserkerUnit)
	{
		GameUI pGameUI = UIManager.Instance().GetUI("GameUI") as GameUI;
		if (pGameUI == null)
		{
			return;
		}
		pGameUI.AddDmgEffect(this, iDmg, (byte)iDmgType);
		if (iDmg < 0 && !m_bEnemy)
		{
			pGameUI.PlayUIDmg(this);
		}
		if (iDmg < 0 && m_UnitState != 5 && m_pDraw != null && m_pDraw.GetAnimType() == eAniType.eAni_AttackIdle)
		{
			PlayAnim(eAniType.eAni_Damage1, false);
		}
	}

	public void PlayBuffEffect(GameUnitInfo.BuffType eType)
	{
		ClientConfig pConfig = DataManager.Instance().m_pClientCofing;
		int iIndex = -1;
		switch (eType)
		{
		case GameUnitInfo.BuffType.BLOOD_BUFF: iIndex = ClientConfig.BLOOD_BUFF; break;
		case GameUnitInfo.BuffType.PDMGIMU_BUFF: iIndex = ClientConfig.PDMGIMU_BUFF; break;
		case GameUnitInfo.BuffType.MDMGIMU_BUFF: iIndex = ClientConfig.MDMGIMU_BUFF; break;
		case GameUnitInfo.BuffType.DMGIMU_BUFF: iIndex = ClientConfig.DMGIMU_BUFF; break;
		case GameUnitInfo.BuffType.MESIMU_BUFF: iIndex = ClientConfig.MESIMU_BUFF; break;
		case GameUnitInfo.BuffType.BARRIERPHYSICAL_BUFF: iIndex = ClientConfig.BARRIERPHYSICAL_BUFF; break;
		case GameUnitInfo.BuffType.BARRIERMAGICAL_BUFF: iIndex = ClientConfig.BARRIERMAGICAL_BUFF; break;
		case GameUnitInfo.BuffType.BARRIERALL_BUFF: iIndex = ClientConfig.BARRIERALL_BUFF; break;
		case GameUnitInfo.BuffType.CHARMIMMU_BUFF: iIndex = ClientConfig.CHARMIMMU_BUFF; break;
		case GameUnitInfo.BuffType.PANICIMMU_BUFF: iIndex = ClientConfig.PANICIMMU_BUFF; break;
		}
		if (iIndex >= 0 && iIndex < pConfig.m_BuffEffectID.Length)
		{
			PlayTimedEffect(pConfig.m_BuffEffectID[iIndex], m_vPos, 1f);
		}
	}

	/// <summary>
	/// iType 0 all, 1 physical, 2 magical reflection.
	/// </summary>
	public void PlayRefrectionBuffEffect(int iType)
	{
		int iIndex = ClientConfig.ALL_REFLECTION + iType;
		string[] strIDs = DataManager.Instance().m_pClientCofing.m_BuffEffectID;
		if (iIndex >= 0 && iIndex < strIDs.Length)
		{
			PlayTimedEffect(strIDs[iIndex], m_vPos, 1f);
		}
	}

	public void PlaySkillHitEffect(SkillData pSkill)
	{
		if (pSkill != null)
		{
			PlayTimedEffect(pSkill.pHitEffectName, m_vPos, 1.5f);
		}
	}

	public void AddBuff(SkillData pSkill, int iSkillLevel)
	{
		if (pSkill == null)
		{
			return;
		}
		RemoveBuff(pSkill.iID);
		EffectElement pEffect = EffectManager.Instance().PlayEffect(pSkill.pBuffEffectName, m_vPos);
		if (pEffect != null)
		{
			m_dicBuffEffects[pSkill.iID] = pEffect;
		}
		RefreshBuffUI();
	}

	public void RemoveBuff(int iSkillID)
	{
		EffectElement pEffect;
		if (m_dicBuffEffects.TryGetValue(iSkillID, out pEffect))
		{
			EffectManager.Instance().DestroyEffect(pEffect);
			m_dicBuffEffects.Remove(iSkillID);
		}
		RefreshBuffUI();
	}

	/// <summary>
	/// Shows the icons of the unit's timed buffs (up to six) on its HP bar.
	/// </summary>
	public void RefreshBuffUI()
	{
		if (m_pHPView == null || m_pUnitInfo == null)
		{
			return;
		}
		int iSlot = 0;
		for (int i = 0; i < m_pUnitInfo.m_Buffs.Count && iSlot < m_pHPView.pBuffTexs.Length; ++i)
		{
			SkillData pSkill = m_pUnitInfo.m_Buffs[i].pBuffSkill;
			if (pSkill == null || pSkill.bySkillType == 4 || pSkill.bySkillType == 9 || m_pHPView.pBuffTexs[iSlot] == null)
			{
				continue;
			}
			UITextureInfo pTex = UIManager.Instance().GetUITex("skill/icon_" + string.Format("{0:0000}", pSkill.iIconID));
			if (pTex == null)
			{
				continue;
			}
			m_pHPView.pBuffTexs[iSlot].gameObject.SetActive(true);
			m_pHPView.pBuffTexs[iSlot].SetCustomTexture(pTex);
			iSlot++;
		}
		for (; iSlot < m_pHPView.pBuffTexs.Length; ++iSlot)
		{
			if (m_pHPView.pBuffTexs[iSlot] != null)
			{
				m_pHPView.pBuffTexs[iSlot].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The reserved summoner skill was dropped: its mark on the card goes.
	/// </summary>
	public void ClearReserveSkill()
	{
		GameUI pGameUI = UIManager.Instance().GetUI("GameUI") as GameUI;
		if (pGameUI != null)
		{
			pGameUI.ClearReserveSkillEffect(this);
		}
	}

	/// <summary>
	/// Marks the unit as the one an aimed skill will hit.
	/// </summary>
	public void SelSkillUnit()
	{
		if (m_pDraw != null && m_pDraw.GetOwnwerModel() != null)
		{
			m_pDraw.SetAllChangeShader("SELECT", 0.1f);
		}
	}
}
