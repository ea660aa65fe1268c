/*
 * Lets the player feed an experience material item to owned characters, then animates each
 * character's gauge and level toward the values the server returns. OpenUI resolves the item,
 * builds the unit list and creates one LevelUpChangeInfo per unit that has server data. OnPress
 * and OnClick pick the target unit, Update repeats requests while the press is held, and OnItemUse
 * turns each successful reply into animation targets. Update then steps each tracked gauge every
 * frame, plays the EXP and level-up sounds, and shows the max-level markers once a unit settles.
 * IsMaxLevel reads m_pUnitData, so a unit must be selected before it runs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


class InvenExpUI : UIBase
{
    /// <summary>
    /// Per-unit animation state: the Before fields hold the values the gauge last settled at, the
    /// Now and Target fields bound the running animation, and the widget references are filled
    /// lazily by Update from the unit's row.
    /// </summary>
    public class LevelUpChangeInfo
    {
        public int      iBeforeLevel;
        public int      iBeforeExp;

        public int      iBeforeLevelExp;
        public int      iBeforeNextLevelExp;

        public float    fNowPercent;
        public int      iNowLevel;

        public float    fTargetPercent;
        public int      iTargetLevel;

        /// <summary>
        /// Speed in levels per second, sized in OnItemUse so the whole climb takes about half a
        /// second; Update never steps by less than 0.1 per frame.
        /// </summary>
        public float    fAccel;

        /// <summary>
        /// Read again in OnItemUse and Update for the unit's current level and experience, and used
        /// to match a reply to its row by reference.
        /// </summary>
        public JCItemCharacter pServer;
        public bool     bChange;
        public int      iUseCount;

        public UISprite pExpSprite;
        public UISprite pDeactiveSprite;

        public UILabel  pUseCountLabel;
        public UILabel  pUseLevelLabel;

        public UILabel  pUseMaxExp;
    }

    protected UnitListPanel                         m_pUnitPanel            = new UnitListPanel();

    protected List<LevelUpChangeInfo>               m_pExpChanges           = new List<LevelUpChangeInfo>();

    protected int                                   m_iCloseCount           = 0;
    protected bool                                  m_bChange               = false;

    protected UILabel                               m_pCountLabel           = null;
    protected JCItemMaterial                        m_pItemInfo             = null;
    protected int                                   m_iItemID               = -1;

    protected int                                   m_iRefreshSubJob        = -1;

    protected bool                                  m_bPressed              = false;             

    protected UnitSortInfo                          m_pUnitData             = null;
    protected JCItemCharacter                       m_pSendServerData       = null;
    protected Vector3                               m_vPushPos;
    /// <summary>
    /// Time of the last request sent during a hold; Update waits 1 s after the press, then 0.2 s
    /// between requests.
    /// </summary>
    protected float                                 m_fPushLastTime         = 0.0f;
    /// <summary>
    /// Press start time; the number of whole seconds held becomes the item count of each repeated
    /// request.
    /// </summary>
    protected float                                 m_fUseTimer             = 0.0f;
    /// <summary>
    /// Requests sent during the current hold; a non-zero value also stops OnClick from sending a
    /// single-item request on release.
    /// </summary>
    protected int                                   m_iSendCount            = 0;
    protected int                                   m_iUseCount             = 0;

    protected bool                                  m_bSendServer           = false;

    public  AudioSource                             m_pEXPSound             = null;
    public  AudioSource                             m_pLevelUpSound         = null;

    protected float                                 m_fTouchSize            = 64.0f;

   
    

    /// <summary>
    /// Must run before Update: it fills m_pItemInfo, which Update reads for the remaining count,
    /// and the m_pExpChanges list that Update walks. Units without server data get no entry.
    /// </summary>
    public void OpenUI(int iItemID)
    {
        m_iItemID = iItemID;

        // 아이템 타입 찾기
        {
            Dictionary<int, JCItemMaterial> pItemDic = JCNetworkManager.Instance.GetItemMaterialDic();

            // Linear search by template ID; if nothing matches, m_pItemInfo stays null.
            foreach (JCItemMaterial pData in pItemDic.Values)
            {
                if (pData.m_TID == m_iItemID)
                {
                    m_pItemInfo = pData;
                    break;
                }
            }
        }

        m_pUnitPanel.Create(this, false, false, true, -1, null, 3, EPlaySlotType.EPlaySlotType_Stage);
        m_pUnitPanel.Refresh(true, m_iRefreshSubJob);

        UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);

        // If several labels share this name, the last one found is kept.
        for (int i = 0; i < pLabels.Length; i++)
        {
            // 남은 갯수 표시
            if (pLabels[i].name == "QuantityLabel")
            {
                m_pCountLabel = pLabels[i];
            }
        }

        for (int i = 0; i < m_pUnitPanel.m_iHaveUnitCount; i++)
        {
            LevelUpChangeInfo pChange = new LevelUpChangeInfo();
            JCItemCharacter pUnitServer = m_pUnitPanel.GetUnitSortInfo(i).pServerData;

            if (pUnitServer != null)
            {
                pChange.iBeforeExp          = pUnitServer.m_EXP;
                pChange.iBeforeLevel        = pUnitServer.m_Level;
                pChange.iBeforeLevelExp     = pUnitServer.iBeforeExp;
                pChange.iBeforeNextLevelExp = pUnitServer.iNextExp;
                pChange.iUseCount           = 0;
                pChange.bChange             = false;

                m_pExpChanges.Add(pChange);
			
			    pChange.pServer = pUnitServer;
            }
        
        }

        // Scales the 64-pixel touch size to screen width against a 1280 reference: a width of 1920
        // gives 96, while 960 gives 48 and is raised to the 64 minimum.
        m_fTouchSize = 64 * Screen.width / 1280.0f;
        if (m_fTouchSize < 64.0f)
        {
            m_fTouchSize = 64.0f;
        }
    }

    /// <summary>
    /// Runs every frame: first the held-press request loop for the selected unit, then a per-row
    /// pass that animates gauges and shows max markers. Returns false, which ends the row pass
    /// early, when no user level data is found.
    /// </summary>
    public override bool Update()
    {
        // Drops the reference once the level-up clip has ended, so a later level-up can start it
        // again.
        if (m_pLevelUpSound != null)
        {
            if (m_pLevelUpSound.isPlaying == false)
            {
                m_pLevelUpSound = null;
            }
        }

        m_pUnitPanel.Update();

        // Releasing the mouse button ends the hold and stops the looping EXP sound.
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            m_bPressed = false;

            if (m_pEXPSound != null)
            {
                SoundManager.Instance().StopEffect(m_pEXPSound);
                m_pEXPSound = null;
            }
        }
                

        if (m_bSendServer == false && m_pUnitData != null && m_bPressed)
        {
            // The first repeat needs a full second of holding, which leaves a short tap to
            // OnClick; after that a request goes out every 0.2 s.
            float fSendTime = 0.2f; 

            // 지속적인 경험치 주입
            if (m_iSendCount == 0)
            {
                fSendTime = 1.0f;
            }

            if (Time.realtimeSinceStartup - m_fPushLastTime > fSendTime)
            {
                // The item count grows with hold time and is clamped to 1..20: held 3.7 s gives 3,
                // held 25 s gives 20.
                m_iUseCount = (int)(Time.realtimeSinceStartup - m_fUseTimer);

                if (m_iUseCount < 1)
                {
                    m_iUseCount = 1;
                }
                if (m_iUseCount > 20)
                {
                    m_iUseCount = 20;
                }
			
			    if (IsMaxLevel())
			    {
				    // 경험치 사운드를 중지시킨다
				    SoundManager.Instance().StopEffect(m_pEXPSound);
				    m_pEXPSound = null;
				
				    UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("InvenExpMaxExp"),
					    ePopupType.ePopup_Basic, ePopupButtonType.eOK);
			    } 
                else
                {
                    // Never asks for more than the remaining stack; with an empty stack it still
                    // asks for 1.
                    if (m_pItemInfo.m_Count < m_iUseCount)
                    {
                        m_iUseCount = m_pItemInfo.m_Count;

                        if (m_iUseCount <= 0)
                        {
                            m_iUseCount = 1;
                        }
                    }
				
                    // 먹일때 시작한다
                    if (m_pEXPSound == null)
                    {
                        m_pEXPSound = SoundManager.Instance().PlayEffect("EXP_POTION", true);
					
                        // 레벨업중이었으면 강제로 NULL로 한다
                        if (m_pEXPSound == m_pLevelUpSound)
                        {
                            m_pLevelUpSound = null;
                        }
                    }


                    // Remembered so OnItemUse can find the matching row when the reply arrives.
                    m_pSendServerData = m_pUnitData.pServerData;
                    JCNetworkManager.Instance.SendCharacterLevelReq(OnItemUse, m_iItemID, m_pUnitData.pServerData.m_TID, m_iUseCount);

                }


                // The timer and count advance even when the max-level popup was shown instead of a
                // request.
                m_fPushLastTime = Time.realtimeSinceStartup;
                ++m_iSendCount;
            }
        
        }
        

        // Row i of m_pExpChanges is paired with panel unit UI i; rows whose UI does not exist yet
        // are skipped this frame.
        for (int i = 0; i < m_pExpChanges.Count; i++)
        {
            GameObject pUnitUI = m_pUnitPanel.GetUnitUI(i);

            if (pUnitUI == null)
            {
                continue;
            }

            // 서버 값으로 다시 갱신한다
            // 대상 유닛으로 UnitUI를 찾는다
            if (m_pExpChanges[i].pExpSprite == null)
            {
                UISprite[] pSprits = pUnitUI.GetComponentsInChildren<UISprite>(true);

                for (int j = 0; j < pSprits.Length; j++)
                {
                    // 경험치 표현에 사용되는 스프라이트
                    if (pSprits[j].name == "ExpGauge")
                    {
                        m_pExpChanges[i].pExpSprite = pSprits[j];
                    }
                    else if (pSprits[j].name == "DeActiveSprite")
                    {
                        m_pExpChanges[i].pDeactiveSprite = pSprits[j];
                    }
                }
                               
            }


            if (m_pExpChanges[i].pUseCountLabel == null)
            {
                UILabel[] pLabels = pUnitUI.GetComponentsInChildren<UILabel>(true);

                for (int j = 0; j < pLabels.Length; j++)
                {
                    if (pLabels[j].name == "ExpCountLabel")
                    {
                        m_pExpChanges[i].pUseCountLabel = pLabels[j];
                        // The count label starts blank and is filled only after at least one item
                        // has been used on that unit.
                        m_pExpChanges[i].pUseCountLabel.text = string.Empty;
                    }
                    else if (pLabels[j].name == "LevelLabel")
                    {
                        m_pExpChanges[i].pUseLevelLabel = pLabels[j];                        
                    }
                    else if (pLabels[j].name == "MaxLabel")
                    {
                        m_pExpChanges[i].pUseMaxExp = pLabels[j];
                    }
                }
            }

            if (m_pExpChanges[i].pUseCountLabel != null && m_pExpChanges[i].iUseCount > 0)
            {
                m_pExpChanges[i].pUseCountLabel.text = string.Format(DataManager.Instance().GetGameText("InvenExpUseNumber"), m_pExpChanges[i].iUseCount);
            }

            // 레벨업
            if (m_pExpChanges[i].iBeforeLevel != m_pExpChanges[i].pServer.m_Level)
            {
                if (m_pLevelUpSound == null || m_pLevelUpSound.isPlaying == false)
                {
                    if (m_pLevelUpSound != null)
                    {
                        SoundManager.Instance().StopEffect(m_pLevelUpSound);
                        m_pLevelUpSound = null;
                    }

                    m_pLevelUpSound = SoundManager.Instance().PlayEffect("POPUPOPEN_LEVELUP", false);
                }
            }


            if (m_pExpChanges[i].bChange == true )
            {
                // Advances at least 0.1 of a level per frame, and whole levels that overflow move
                // into iNowLevel, so 1.3 becomes one more level at 0.3.
                m_pExpChanges[i].fNowPercent += Mathf.Max( 0.1f, m_pExpChanges[i].fAccel * Time.deltaTime);

                if (m_pExpChanges[i].fNowPercent > 1.0f)
                {
                    m_pExpChanges[i].iNowLevel +=  (int)m_pExpChanges[i].fNowPercent;
                    m_pExpChanges[i].fNowPercent -= (int)m_pExpChanges[i].fNowPercent;
                }               

				// Stops when the animation overshoots the target level, or reaches it with the
				// percent at or past the target.
				if ( m_pExpChanges[i].iNowLevel > m_pExpChanges[i].iTargetLevel )
				{
					m_pExpChanges[i].bChange = false;
				}
				else if ( m_pExpChanges[i].iNowLevel == m_pExpChanges[i].iTargetLevel &&  m_pExpChanges[i].fNowPercent >= m_pExpChanges[i].fTargetPercent)
				{
					m_pExpChanges[i].bChange = false;
				}

                // On finishing, the Before values are resynced from the server so the next reply
                // animates from here, and the gauge snaps to the exact target.
                if (m_pExpChanges[i].bChange == false)
                {                    
                    m_pExpChanges[i].iBeforeExp = m_pExpChanges[i].pServer.m_EXP;
                    m_pExpChanges[i].iBeforeLevel = m_pExpChanges[i].pServer.m_Level;

                    m_pExpChanges[i].iBeforeLevelExp = m_pExpChanges[i].pServer.iBeforeExp;
                    m_pExpChanges[i].iBeforeNextLevelExp = m_pExpChanges[i].pServer.iNextExp;

                    if (m_pExpChanges[i].pUseLevelLabel != null)
                    {
                        m_pExpChanges[i].pUseLevelLabel.text = "LV." + m_pExpChanges[i].pServer.m_Level;
                    }

                    // 게이지
                    if (m_pExpChanges[i].pExpSprite != null)
                    {
                        SetProgress(false, m_pExpChanges[i].pExpSprite, 232, 18, m_pExpChanges[i].fTargetPercent, false, 0.05f);
                    }
                }
                else
                {
                    // 게이지
                    if (m_pExpChanges[i].pExpSprite != null)
                    {
                        SetProgress(false, m_pExpChanges[i].pExpSprite, 232, 18, m_pExpChanges[i].fNowPercent, false, 0.05f);
                    }

                    if (m_pExpChanges[i].pUseLevelLabel != null)
                    {
                        m_pExpChanges[i].pUseLevelLabel.text = "LV." + m_pExpChanges[i].iNowLevel;
                    }
                }
            }
            else
            {
                // While idle, decides whether to show the max markers, using the user's
                // character-level benefit as the cap.
                UserExpData pUserLevelData = DataManager.Instance().GetUserExpData(JCNetworkManager.Instance.m_UserLevel);

                if (pUserLevelData == null)
                {
                    return false;
                }

                int iLevel = pUserLevelData.Benefit[(int)EUserBenefitType.EUserBenefitType_CharacterLevelMax];
                bool bCanViewMax = false;
                bool bMaxLevel = false;
                // Being above the user cap or the global maximum counts as maxed; being exactly at
                // the cap counts only once experience equals the next-level threshold.
                if (m_pExpChanges[i].pServer.m_Level > iLevel ||
                    m_pExpChanges[i].pServer.m_Level > DataManager.Instance().m_iCharacterMaxLevel)
                {
                    bCanViewMax = true;
                    bMaxLevel = true;
                }
                else if (m_pExpChanges[i].pServer.m_Level >= iLevel)
                {
                    bCanViewMax = true;
                }

                if (bCanViewMax && m_pExpChanges[i].pServer.iNextExp == m_pExpChanges[i].pServer.m_EXP)
                {
                    bMaxLevel = true;
                }

                // The markers are only switched on here.
                if (bCanViewMax == true && bMaxLevel == true)
                {
                    if (m_pExpChanges[i].pUseMaxExp != null)
                    {
                        m_pExpChanges[i].pUseMaxExp.gameObject.SetActive(true);
                    }
                    if (m_pExpChanges[i].pDeactiveSprite != null)
                    {
                        m_pExpChanges[i].pDeactiveSprite.gameObject.SetActive(true);
                    }
                }
            }
        }

        return true;
    }

    public void Refresh(bool bReposition = true)
    {
        m_pUnitPanel.Refresh(bReposition, m_iRefreshSubJob);
    }

    /// <summary>
    /// Selects the pressed unit and starts the hold: it resets the timers, the request count and
    /// the item count, so Update's first repeat comes a second later with a count of 1.
    /// </summary>
    public override void OnPress(GameObject gs)
    {
        base.OnPress(gs);

        m_pUnitData = m_pUnitPanel.OnClick(gs);

        if (m_pUnitData != null)
        {
            m_vPushPos = Input.mousePosition;
            m_fPushLastTime = Time.realtimeSinceStartup;
            m_fUseTimer = Time.realtimeSinceStartup;

            m_bPressed = true;
            m_iSendCount = 0;
            m_iUseCount = 1;
        }
    }

    public override void OnRelease(GameObject gs)
    {
        base.OnRelease(gs);

    }


    /// <summary>
    /// Handles a tap: a unit click sends a single-item request only when the hold loop sent
    /// nothing, so a long press does not add one more on release. The close button closes the UI,
    /// but the unit lookup below still runs.
    /// </summary>
    public override void OnClick(GameObject gs)
    {
        
		if (m_bWaitServer) { return; }
		if (gs == null) { return; }
		
		if (gs.name == "CloseButton")
        {
			CloseUI();
        }

        m_pUnitData = m_pUnitPanel.OnClick(gs);

        if (m_pUnitData != null && m_iSendCount == 0)
        {
			if (IsMaxLevel())
			{
				UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("InvenExpMaxExp"),
					ePopupType.ePopup_Basic, ePopupButtonType.eOK);
			}
            else
            {
                m_pSendServerData = m_pUnitData.pServerData;
                JCNetworkManager.Instance.SendCharacterLevelReq(OnItemUse, m_iItemID, m_pUnitData.pServerData.m_TID, 1);
                // One-shot EXP sound here, unlike the looping one the hold loop uses.
                SoundManager.Instance().PlayEffect( "EXP_POTION", false );
			}
        }
    }

	/// <summary>
	/// Stops the looping sound, removes this UI, and has the inventory screen reload its items and
	/// reselect its slot so the spent count shows.
	/// </summary>
	public override bool CloseUI()
    {
        if (m_pEXPSound != null)
        {
            SoundManager.Instance().StopEffect(m_pEXPSound);
            m_pEXPSound = null;
        }

        UIManager.Instance().RemoveUI("InvenExpUI");
        InvenUI pInvenUI = (InvenUI)UIManager.Instance().GetUI("InvenUI");
        if (pInvenUI != null)
        {
            pInvenUI.RefreshItem();
            pInvenUI.SelectEtcSlot(pInvenUI.GetSelectItemSlot());
        }
		return true;
	}
	/// <summary>
	/// The cap is the user's character-level benefit, or 0 if no user data is found. With a cap of
	/// 30: level 31 is maxed, level 30 is maxed only when its experience equals level 30's
	/// next-level threshold, and level 29 is not.
	/// </summary>
	public bool IsMaxLevel()
	{
		bool bRes = false;
		
		// 현재 유저의 최대 가능 레벨
		int iMaxLevel = 0;
		UserExpData pUserLevelData = DataManager.Instance().GetUserExpData(JCNetworkManager.Instance.m_UserLevel);
		if (pUserLevelData != null)
		{
			iMaxLevel = pUserLevelData.Benefit[(int)EUserBenefitType.EUserBenefitType_CharacterLevelMax];
		}
		
		if (m_pUnitData.pServerData.m_Level > iMaxLevel)
		{	
			bRes = true;
		}
		else if (m_pUnitData.pServerData.m_Level == iMaxLevel &&
		          m_pUnitData.pServerData.m_EXP == DataManager.Instance().GetCharacterExpData(iMaxLevel).iNextExp)
		{
			bRes = true;
		}
		
		return bRes;
	}
    /// <summary>
    /// Reply handler for SendCharacterLevelReq: it clears the waiting flag and, when the error code
    /// is 0, adds the used count to the sent unit's row and starts or retargets that row's gauge
    /// animation.
    /// </summary>
    public void OnItemUse(Int16 sError)
    {
        m_bSendServer = false;

        if (sError != 0)
        {
            return;
        }

        for (int i = 0; i < m_pExpChanges.Count; i++)
        {
            if (m_pExpChanges[i].pServer == m_pSendServerData)
            {
                // 아이템 사용량
                m_pExpChanges[i].iUseCount += m_iUseCount;

                // If an animation is already running, it carries on from its current point and
                // only the target moves.
                if (m_pExpChanges[i].bChange == false)
                {
                    // 현재 레벨 기준으로 진행퍼센트를 구한다
                    // (현재경험 - 레벨하한) / (레벨상한 - 레벨하한)
                    m_pExpChanges[i].fNowPercent =
                        (float)(m_pExpChanges[i].iBeforeExp - m_pExpChanges[i].iBeforeLevelExp) /
                        (m_pExpChanges[i].iBeforeNextLevelExp - m_pExpChanges[i].iBeforeLevelExp);

                    m_pExpChanges[i].iNowLevel = m_pExpChanges[i].iBeforeLevel;
                }

                // The same formula applied to the server's current values, for example EXP 150
                // between thresholds 100 and 200 gives 0.5.
                m_pExpChanges[i].fTargetPercent = 
                    (float)(m_pExpChanges[i].pServer.m_EXP - m_pExpChanges[i].pServer.iBeforeExp) / 
                    (m_pExpChanges[i].pServer.iNextExp - m_pExpChanges[i].pServer.iBeforeExp);

                m_pExpChanges[i].iTargetLevel = m_pExpChanges[i].pServer.m_Level;

                // Distance in levels divided by 0.5 s. Going from level 5 at 0.4 to level 6 at 0.2
                // is a distance of 0.8, so fAccel is 1.6; at 60 fps that is below the 0.1
                // per-frame floor, so Update takes about 8 frames.
                m_pExpChanges[i].fAccel = ((m_pExpChanges[i].iTargetLevel - m_pExpChanges[i].iNowLevel) * 1.0f + 
                                          (m_pExpChanges[i].fTargetPercent - m_pExpChanges[i].fNowPercent)) / 0.5f;

                m_pExpChanges[i].bChange = true;
            }
        }

        // 로그를 남긴다
        if (m_pSendServerData != null)
        {
            // Reached only on successful replies, since errors return above.
            LogManager.CustomUserInfoChar(m_pSendServerData.m_TID, LOG_CHARINFO_STATUS.OWN);
        }
    }
}
