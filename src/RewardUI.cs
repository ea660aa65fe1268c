/*
 * Drives a reward panel built from a prefab hierarchy. Create finds named child objects and binds
 * them into RewardButtonInfo groups. RefreshUI then decides whether each group shows as complete,
 * claimable or locked, and Update polls every frame to redraw countdown texts and to flip the time
 * and connection groups to claimable when their timers run out. State is read from the shared
 * JCNetworkManager and DataManager singletons. Claims go out as network requests whose
 * OnRecvReward callback refreshes this panel and the lobby badge, and the first RefreshUI after
 * the fade is held back until the panel's fade finishes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RewardUI : UIBase
{
	/// <summary>
	/// Total number of time-reward claims, used only to build the "remaining / received / total"
	/// count text in Update.
	/// </summary>
	protected const int	DAILYTIMECOUNT	= 4;
	/// <summary>
	/// Number of entries in m_pDailyUI that OnClick scans for accept and go buttons.
	/// </summary>
	protected const int	DIALYREWARDCOUNT	= 2;
	public GameObject	m_pRewardDataUI	= null;
	public GameObject	m_pMonthlyUI	= null;
	public GameObject	m_pPremiumMonthlyUI = null;
	public GameObject	m_pNoneHaveMonthlyUI = null;
	/// <summary>
	/// Fade whose subtree contains "RewardPanel". While it is still running, m_bFadeComplete stays
	/// false.
	/// </summary>
	protected UIFade	m_pFade			= null;

	/// <summary>
	/// Index 0 is rebound by RefreshUI to whichever monthly-card panel is active. Index 1 is bound
	/// once in Create from "DailyReward2".
	/// </summary>
	private RewardButtonInfo[] m_pDailyUI 	= new RewardButtonInfo[2];		//	0 : 월정액 / 1 : VIP
	private RewardButtonInfo m_pTimeUI		= new RewardButtonInfo();		//	0 : 에너지타임보상
	private RewardButtonInfo m_pConnectionUI= new RewardButtonInfo();		//	0 : 접속보상

	/// <summary>
	/// Gates the first post-fade RefreshUI in Update and the creation of highlight effects in
	/// SetDailyItemPossible. It starts true, so a panel with no matching fade refreshes
	/// immediately.
	/// </summary>
	protected bool		m_bFadeComplete	= true;
	

	/// <summary>
	/// Widget references for one reward slot, filled by SetDailyUI from child names. Later state
	/// methods toggle these widgets, so any of them may be null when the prefab lacks that name.
	/// </summary>
	public class RewardButtonInfo
	{
		public UIButton			pAcceptButton		= null;
		public UIButton			pGoButton			= null;
		public UILabel			pCompleteLabel		= null;
		public UILabel			pAcceptButtonLabel	= null;
		public UILabel			pRemainTimeLabel	= null;
		public UILabel			pVipInfoLabel		= null;
		public GameObject		pIconUI				= null;
		public GameObject	pIconUI2			= null;
		public	UI2DEffect		pEffect				= null;
		public	UI2DEffect		pEffect2			= null;
		/// <summary>
		/// Set true by SetDailyItemPossible and false by SetDailyItemImPossible. Update reads it so
		/// the time reward's countdown runs only while it is not yet claimable.
		/// </summary>
		public	bool			bPossible			= false;
		public List<UISprite>	pCheckSprites		= new List<UISprite>();
		public List<UISprite>	pDeactiveSprites	= new List<UISprite>();
		public UILabel		pTimeLabel			= null;
	}

	public override void Create()
	{
		base.Create();
		if(m_pParent == null)
			return;
		int		i = 0;
		int		j = 0;
		Transform[]	pTrans = null;
		// The inner break stops scanning only one fade's children; the outer loop keeps going, so
		// if several fades contain "RewardPanel", the last one found is kept.
		UIFade[] pFades = m_pParent.GetComponentsInChildren<UIFade>(true);
		if(pFades != null && pFades.Length > 0)
		{
			for(i=0;i<pFades.Length;i++)
			{
				pTrans = pFades[i].gameObject.GetComponentsInChildren<Transform>(true);
				for(j=0;j<pTrans.Length;j++)
				{
					if(pTrans[j].name == "RewardPanel")
					{
						m_pFade = pFades[i];
						// Defers the first RefreshUI until Update sees the fade complete, so
						// highlight effects are not created while the panel is still fading in.
						m_bFadeComplete = false;
						break;
					}
				}
			}
		}
		
		pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
		// Both entries must exist before the scan, since "DailyReward2" binds into index 1 and
		// RefreshUI binds index 0 later.
		m_pDailyUI[0] = new RewardButtonInfo();
		m_pDailyUI[1] = new RewardButtonInfo();
		for(i=0;i<pTrans.Length;i++)
		{
			if(pTrans[i].name == "EnergyReward")
			{
				m_pTimeUI  = new RewardButtonInfo();
				SetDailyUI(m_pTimeUI, pTrans[i].gameObject);
				// Relies on SetDailyUI having found a "DailyRewardLabel1" or "DailyRewardLabel2"
				// under EnergyReward; otherwise pRemainTimeLabel is null here.
				m_pTimeUI.pRemainTimeLabel.text = DataManager.Instance().GetGameText("TimeRewardInfo");
			}
			if(pTrans[i].name == "connectionreward")
			{
				m_pConnectionUI = new RewardButtonInfo();
				SetDailyUI(m_pConnectionUI, pTrans[i].gameObject);
				m_pConnectionUI.pRemainTimeLabel.text = DataManager.Instance().GetGameText("connection_Title");
			}
			// This chain starts a new if, so a node already matched above can still fall through
			// to these name checks.
			if(pTrans[i].name == "DailyReward2")
				SetDailyUI(m_pDailyUI[1], pTrans[i].gameObject);
			else if(pTrans[i].name == "AcceptObj")
			{
				m_pRewardDataUI = pTrans[i].gameObject;
				// The received-item popup starts hidden and is shown only by SetRecvReward or
				// SetRecvRewardTwo.
				m_pRewardDataUI.gameObject.SetActive(false);
			}
			else if(pTrans[i].name == "AcceptCamera")
			{
			}
			else if(pTrans[i].name == "type2")
			{
				m_pPremiumMonthlyUI = pTrans[i].gameObject;
			}
			else if(pTrans[i].name == "type1")
			{
				m_pMonthlyUI = pTrans[i].gameObject;
			}
			else if(pTrans[i].name == "typenone")
			{
				m_pNoneHaveMonthlyUI = pTrans[i].gameObject;
			}
		}
		
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for(i=0;i<pLabels.Length;i++)
		{
			// The same label name is used under several titles, so the parent's name decides which
			// text is shown.
			if("DailyRewardTitleLabel" == pLabels[i].name && "DailyReward" == pLabels[i].transform.parent.name)
			{
				pLabels[i].text = DataManager.Instance().GetGameText("DailyReward");
			}
			
			if("DailyRewardTitleLabel" == pLabels[i].name && "TimeReward" == pLabels[i].transform.parent.name)
			{
				pLabels[i].text = DataManager.Instance().GetGameText("TimeReward");
			}
		}

		//	정보 변경
		RefreshUI();
	}

	public void RefreshUI()
	{
		//	월정액 시간보상을 갱신 확인
		if(JCNetworkManager.Instance.m_MonthlyCardType == 1 || JCNetworkManager.Instance.m_MonthlyCardType == 2)
		{
			// A card whose remaining time is zero or less is treated as no card. The shared type
			// is reset to 0, so every later branch here, in Update and in IsPosibleReward sees
			// type 0.
			if(DataManager.Instance().GetRemainTime(JCNetworkManager.Instance.m_MonthlyCardTime) <= 0)
				JCNetworkManager.Instance.m_MonthlyCardType = 0;
		}

		//	월정액 보상 활성화
		if(JCNetworkManager.Instance.m_MonthlyCardType == 0)
		{
			if(m_pNoneHaveMonthlyUI != null)
			{
				// Exactly one of the three monthly panels is left active, and m_pDailyUI[0] is
				// rebound to it so later calls touch the visible widgets.
				m_pNoneHaveMonthlyUI.SetActive(true);
				// m_pDailyUI[0] is rebound to whichever panel is active; SetDailyUI clears the
				// sprite lists first.
				SetDailyUI(m_pDailyUI[0], m_pNoneHaveMonthlyUI);
			}
			if(m_pMonthlyUI != null)
			{
				m_pMonthlyUI.SetActive(false);
			}
			if(m_pPremiumMonthlyUI != null)
			{
				m_pPremiumMonthlyUI.SetActive(false);
			}
		}
		else if(JCNetworkManager.Instance.m_MonthlyCardType == 1)
		{
			if(m_pNoneHaveMonthlyUI != null)
			{
				m_pNoneHaveMonthlyUI.SetActive(false);
			}
			if(m_pMonthlyUI != null)
			{
				m_pMonthlyUI.SetActive(true);
				SetDailyUI(m_pDailyUI[0], m_pMonthlyUI);
			}
			if(m_pPremiumMonthlyUI != null)
			{
				m_pPremiumMonthlyUI.SetActive(false);
			}
		}
		else if(JCNetworkManager.Instance.m_MonthlyCardType == 2)
		{
			if(m_pNoneHaveMonthlyUI != null)
			{
				m_pNoneHaveMonthlyUI.SetActive(false);
			}
			if(m_pMonthlyUI != null)
			{
				m_pMonthlyUI.SetActive(false);
			}
			if(m_pPremiumMonthlyUI != null)
			{
				m_pPremiumMonthlyUI.SetActive(true);
				SetDailyUI(m_pDailyUI[0], m_pPremiumMonthlyUI);
			}
		}

		//	시간 보상
		DailyReward	pDaily	= DataManager.Instance().GetDailyReward(0);
		bool		bEnergyTime = IsPosibleReward(EDailyRewardType.EDailyRewardType_Energy);
		int			i	= 0;
		SetDailyUIInfo(m_pTimeUI, pDaily);
		// Table entry 0 holds the time reward. Once the received count reaches its limit, the slot
		// shows as complete. Below the limit, it is claimable only when IsPosibleReward finds its
		// cooldown over.
		if(JCNetworkManager.Instance.m_DailyReward[pDaily.iID].m_RecvCount >= pDaily.iRecvPossibleCount)
		{
			SetDailyItemComplete(m_pTimeUI);
		}
		else
		{
            if(bEnergyTime)
            	SetDailyItemPossible(m_pTimeUI, true);
            else
            	SetDailyItemImPossible(m_pTimeUI);
		}

		//	VIP 보상
		pDaily			= DataManager.Instance().GetDailyReward(3);
		// Only when table key 3 returns an entry with ID 3 is the VIP slot updated; otherwise its
		// buttons keep their previous state.
		if(pDaily.iID == 3)
		{
			// With no VIP level, the go button shows so the player can upgrade. With VIP, the go
			// button also replaces accept once the count equals the limit.
			if(JCNetworkManager.Instance.m_VIPLevel <= 0)
			{
				m_pDailyUI[1].pGoButton.gameObject.SetActive(true);
				m_pDailyUI[1].pAcceptButton.gameObject.SetActive(false);
			}
			else
			{
				if(JCNetworkManager.Instance.m_DailyReward[pDaily.iID].m_RecvCount == pDaily.iRecvPossibleCount)
				{
					m_pDailyUI[1].pGoButton.gameObject.SetActive(true);
					m_pDailyUI[1].pAcceptButton.gameObject.SetActive(false);
				}
				else
				{
					m_pDailyUI[1].pGoButton.gameObject.SetActive(false);
					m_pDailyUI[1].pAcceptButton.gameObject.SetActive(true);

					// Passing false skips the highlight effect, so only the accept widgets and
					// sprites change.
					SetDailyItemPossible(m_pDailyUI[1], false);
				}
			}
		}

		//	월정액 보상
		if(JCNetworkManager.Instance.m_MonthlyCardType == 2)
		{
			// The premium card's reward comes from table key 2 and the regular card's from key 1.
			// With no card, key 1 is shown as a preview.
			pDaily		= DataManager.Instance().GetDailyReward(2);
		}
		else
		{
			pDaily		= DataManager.Instance().GetDailyReward(1);
		}
		
		if(pDaily != null)
		{
			SetDailyUIInfo(m_pDailyUI[0], pDaily);
			
			if(JCNetworkManager.Instance.m_MonthlyCardType == 1 || JCNetworkManager.Instance.m_MonthlyCardType == 2)
			{
				// A used-up card shows as complete. Otherwise accept shows only while card time
				// remains, else go shows.
				if(JCNetworkManager.Instance.m_DailyReward[pDaily.iID].m_RecvCount == pDaily.iRecvPossibleCount)
				{
					SetDailyItemComplete(m_pDailyUI[0]);
				}
				else
				{
					if(DataManager.Instance().GetRemainTime(JCNetworkManager.Instance.m_MonthlyCardTime) <= 0)
					{
						m_pDailyUI[0].pGoButton.gameObject.SetActive(true);
						m_pDailyUI[0].pAcceptButton.gameObject.SetActive(false);
					}
					else
					{
						m_pDailyUI[0].pGoButton.gameObject.SetActive(false);
						m_pDailyUI[0].pAcceptButton.gameObject.SetActive(true);
					}
				}
			}
			else
			{
				// With card type 0 the time normally has already expired because of the reset at
				// the top, so this usually shows the go button.
				if(DataManager.Instance().GetRemainTime(JCNetworkManager.Instance.m_MonthlyCardTime) <= 0)
				{
					m_pDailyUI[0].pGoButton.gameObject.SetActive(true);
					m_pDailyUI[0].pAcceptButton.gameObject.SetActive(false);
				}
				else
				{
					m_pDailyUI[0].pGoButton.gameObject.SetActive(false);
					m_pDailyUI[0].pAcceptButton.gameObject.SetActive(true);
				}
			}
		}

		//	접속 보상
		SetConnectionReward(GetConnectionIndex());
		if(GetConnectionRewardActive())
			SetDailyItemPossible(m_pConnectionUI, true);
		else
			SetDailyItemImPossible(m_pConnectionUI);

	}

	/// <summary>
	/// Binds the widgets under pUI into pInfo by child name. When several children share a name,
	/// the last one in hierarchy order wins, and both "DailyRewardLabel" names feed the same field.
	/// Only the sprite lists are cleared first, so rebinding m_pDailyUI[0] to another panel
	/// replaces its sprites instead of adding to them.
	/// </summary>
	public void		SetDailyUI(RewardButtonInfo pInfo, GameObject pUI)
	{
		if(pInfo == null)
			return;
		
		int			i = 0;
		UIButton[]	pButtons	= pUI.GetComponentsInChildren<UIButton>(true);
		for(i=0;i<pButtons.Length;i++)
		{
			if(pButtons[i].name == "AcceptButton")
			{
				pInfo.pAcceptButton = pButtons[i];
			}
			else if(pButtons[i].name == "GoButton")
			{
				pInfo.pGoButton		= pButtons[i];
			}
		}
		
		UILabel[]	pLabels	= pUI.GetComponentsInChildren<UILabel>(true);
		for(i=0;i<pLabels.Length;i++)
		{
			 if(pLabels[i].name == "CompleteLabel")
			{
				pInfo.pCompleteLabel = pLabels[i];
			}
			else if(pLabels[i].name == "AcceptButtonLabel")
			{
				pInfo.pAcceptButtonLabel = pLabels[i];
			}
			else if(pLabels[i].name == "DailyRewardLabel1")
			{
				pInfo.pRemainTimeLabel  = pLabels[i];
			}
			else if(pLabels[i].name == "DailyRewardLabel2")
			{
				pInfo.pRemainTimeLabel  = pLabels[i];
			}
			else if(pLabels[i].name == "DailyRewardInfoLabel1")
			{
				pInfo.pVipInfoLabel  = pLabels[i];
			}
			else if(pLabels[i].name == "DailyRewardInfoLabel2")
			{
				pInfo.pVipInfoLabel  = pLabels[i];
			}
			else if(pLabels[i].name == "ConnectionTimeLabel")
			{
				pInfo.pTimeLabel = pLabels[i];
			}
		}

		UISprite[]	pSprites	= pUI.GetComponentsInChildren<UISprite>(true);
		pInfo.pCheckSprites.Clear();
		pInfo.pDeactiveSprites.Clear();
		for(i=0;i<pSprites.Length;i++)
		{
			if(pSprites[i].name == "CheckSprite")
			{
				pInfo.pCheckSprites.Add(pSprites[i]);
			}
			else if(pSprites[i].name == "DeactiveSprite")
			{
				pInfo.pDeactiveSprites.Add(pSprites[i]);
			}
		}

		Transform[]		pTrans = pUI.GetComponentsInChildren<Transform>(true);
		for(i=0;i<pTrans.Length;i++)
		{
			if(pTrans[i].name == "ItemIcon")
			{
				pInfo.pIconUI	= pTrans[i].gameObject;
			}
			
			if(pTrans[i].name == "ItemIcon2")
			{
				pInfo.pIconUI2	= pTrans[i].gameObject;
			}			
		}
	}

	/// <summary>
	/// Shows the first two reward slots of the table entry on the two icons. Nothing is drawn when
	/// the first icon was never bound.
	/// </summary>
	public void		SetDailyUIInfo(RewardButtonInfo pInfo, DailyReward pDailyInfo)
	{
		if(pInfo == null || pDailyInfo == null)
			return;

		//	아이템 정보 변경
		if(pInfo.pIconUI != null)
		{
			SetDailyItemIcon(pInfo.pIconUI,	pDailyInfo.iRewardType[0], pDailyInfo.iRewardCount[0]);
			SetDailyItemIcon(pInfo.pIconUI2, pDailyInfo.iRewardType[1], pDailyInfo.iRewardCount[1]);
		}
	}

	/// <summary>
	/// An unknown item ID hides the icon. A known one draws it and attaches the item's name and
	/// description as a tip to the icon's parent.
	/// </summary>
	public void		SetDailyItemIcon(GameObject pIconUI, int iTID, int iCount)
	{
		if(pIconUI == null)
			return;
		
		ItemBase pBase	= DataManager.Instance().GetItemData(iTID);
		if(pBase != null)
		{
			SetIconUI(pBase, pIconUI, 0, 0, 0, iCount, 1, null, 1.0f, false, 16);
			if(pIconUI.transform.parent != null)
			{
				SetTip(pIconUI.transform.parent.gameObject, pBase.GetItemColorName(), pBase.pItemDescription, 0.0f, 0.0f, 0.5f);
			}
		}
		else
		{
			pIconUI.SetActive(false);
		}
	}

	/// <summary>
	/// Puts a slot into the already-received state: accept is disabled and hidden, the complete
	/// label, check sprites and deactive sprites are shown, and any highlight effects are
	/// destroyed. bPossible is left unchanged.
	/// </summary>
	public void		SetDailyItemComplete(RewardButtonInfo pInfo)
	{
		if(pInfo == null)
			return;
		
		//한번 받은 탭 오브젝트 대체
		if(pInfo.pAcceptButton != null)
		{
			SetEnabled(pInfo.pAcceptButton, false, true);
			pInfo.pAcceptButton.gameObject.SetActive(false);
		}
		if(pInfo.pCompleteLabel != null)
			pInfo.pCompleteLabel.gameObject.SetActive(true);
		int	i = 0;
		if(pInfo.pCheckSprites != null)
		{
			for(i=0;i<pInfo.pCheckSprites.Count;i++)
			{
				pInfo.pCheckSprites[i].gameObject.SetActive(true);
			}
		}
		
		if(pInfo.pDeactiveSprites != null)
		{
			for(i=0;i<pInfo.pDeactiveSprites.Count;i++)
			{
				pInfo.pDeactiveSprites[i].gameObject.SetActive(true);
			}
		}

		if(pInfo.pAcceptButtonLabel != null)
			pInfo.pAcceptButtonLabel.gameObject.SetActive(false);

		//	FX Delete
		if(pInfo.pEffect != null)
		{
			UIManager.Instance().Destroy2DEffect(pInfo.pEffect);
			pInfo.pEffect	 = null;
		}
		if(pInfo.pEffect2 != null)
		{
			UIManager.Instance().Destroy2DEffect(pInfo.pEffect2);
			pInfo.pEffect2	 = null;
		}
	}

	/// <summary>
	/// Puts a slot into the claimable state and sets bPossible so Update stops counting down.
	/// Update calls this every frame while the connection reward is active, and the pEffect null
	/// check keeps that from creating a new effect each time.
	/// </summary>
	public void		SetDailyItemPossible(RewardButtonInfo pInfo, bool bTimeUI)
	{
		if(pInfo.pAcceptButton != null)
		{
        	pInfo.pAcceptButton.gameObject.SetActive(true);
			SetEnabled(pInfo.pAcceptButton, true, true);
		}
		int	i = 0;
		if(pInfo.pCheckSprites != null)
		{
			for(i=0;i<pInfo.pCheckSprites.Count;i++)
			{
				pInfo.pCheckSprites[i].gameObject.SetActive(false);
			}
		}
		
		if(pInfo.pDeactiveSprites != null)
		{
			for(i=0;i<pInfo.pDeactiveSprites.Count;i++)
			{
				pInfo.pDeactiveSprites[i].gameObject.SetActive(false);
			}
		}
		
		if(pInfo.pCompleteLabel != null)
			pInfo.pCompleteLabel.gameObject.SetActive(false);
		//받아야할 상태 탭
		if(pInfo.pAcceptButtonLabel != null)
			pInfo.pAcceptButtonLabel.gameObject.SetActive(true);

		//	FX
		if(pInfo.pEffect == null && bTimeUI && m_bFadeComplete)
		{
			pInfo.pEffect	= UIManager.Instance().Create2DEffect("FxTimeRewardActive", true);
			if(pInfo.pEffect != null)
			{
				// The icon's position relative to "RewardPanel" is offset by 640 and 360 and then
				// converted for the effect layer. For example, vPos (700, 400) passes 60 and 40 to
				// Get2DEffectPosX/Y, which are then added to the panel's local position.
				Vector3	vPos	= GetUIPos(pInfo.pIconUI.gameObject, "RewardPanel");
				UIManager.Instance().SetUI2DEffectPos( pInfo.pEffect
													 , new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX((int)vPos.x - 640),
																   m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY((int)vPos.y - 360),
																   m_pParent.transform.localPosition.z)
													 );
				Vector3		vScle	= new Vector3(0.9f, 0.9f, 0.9f);
				UIManager.Instance().SetUI2DEffectScale(pInfo.pEffect, vScle);
			}
			
			//	FX
			if(pInfo.pIconUI2 != null)
			{
				pInfo.pEffect2	= UIManager.Instance().Create2DEffect("FxTimeRewardActive", true);
				if(pInfo.pEffect != null)
				{
					Vector3	vPos	= GetUIPos(pInfo.pIconUI2.gameObject, "RewardPanel");
					UIManager.Instance().SetUI2DEffectPos( pInfo.pEffect2
														  , new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX((int)vPos.x - 640),
																   m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY((int)vPos.y - 360),
																   m_pParent.transform.localPosition.z)
															);
					Vector3		vScle	= new Vector3(0.9f, 0.9f, 0.9f);
					UIManager.Instance().SetUI2DEffectScale(pInfo.pEffect2, vScle);
				}
			}
		}
		
		pInfo.bPossible	= true;
	}

	/// <summary>
	/// Puts a slot into the waiting state: accept is visible but disabled, check sprites and the
	/// complete label are hidden, and effects are destroyed. Deactive sprites are not touched.
	/// </summary>
	public void		SetDailyItemImPossible(RewardButtonInfo pInfo)
	{
		if(pInfo.pAcceptButton != null)
		{
			pInfo.pAcceptButton.gameObject.SetActive(true);
			SetEnabled(pInfo.pAcceptButton, false, true);
		}
		//받아야할 상태
		if(pInfo.pCheckSprites != null)
		{
			for(int i=0;i<pInfo.pCheckSprites.Count;i++)
			{
				pInfo.pCheckSprites[i].gameObject.SetActive(false);
			}
		}
		
		if(pInfo.pCompleteLabel != null)
			pInfo.pCompleteLabel.gameObject.SetActive(false);

		if(pInfo.pAcceptButtonLabel != null)
			pInfo.pAcceptButtonLabel.gameObject.SetActive(true);
		
		if(pInfo.pEffect != null)
		{
			UIManager.Instance().Destroy2DEffect(pInfo.pEffect);
			pInfo.pEffect	 = null;
		}
		if(pInfo.pEffect2 != null)
		{
			UIManager.Instance().Destroy2DEffect(pInfo.pEffect2);
			pInfo.pEffect2	 = null;
		}

		pInfo.bPossible	= false;
	}

	public override bool Update()
	{
		int i = 0;
		
		//	버튼이벤트 처리
		if(!m_bFadeComplete)
		{
			// The flag is set optimistically and cleared again if the fade is still running, so
			// RefreshUI runs once, on the first frame the fade reports complete.
			m_bFadeComplete		= true;
			if(m_pFade != null && !m_pFade.IsCompleted())
				m_bFadeComplete	= false;

			//	다 나왔으면...갱신
			if(m_bFadeComplete)
			{
				RefreshUI();
			}
		}
		//월정액 텍스트 처리
		if(m_pDailyUI[0] != null && m_pDailyUI[0].pRemainTimeLabel != null)
		{
			long	llRemainTime	= DataManager.Instance().GetRemainTime(JCNetworkManager.Instance.m_MonthlyCardTime);
			if(llRemainTime > 0)
			{
				//	(3일)일자 체크리턴
				long			lDay	= llRemainTime / 86400;
				string			strText	= string.Empty;
				if(lDay > 0)
				{
					// With any card type other than 1 or 2, strText stays string.Empty, which
					// passes the null check and formats to an empty label.
					if(JCNetworkManager.Instance.m_MonthlyCardType == 1)
					{
						strText	= DataManager.Instance().GetGameText("Monthly2");
					}
					else if(JCNetworkManager.Instance.m_MonthlyCardType == 2)
					{
						strText	= DataManager.Instance().GetGameText("Monthly3");
					}
					if(strText != null)
					{
						m_pDailyUI[0].pRemainTimeLabel.text	= string.Format(strText, lDay);
					}
				}
				//	(14시간 52분)남았습니다.
				else
				{
					if(JCNetworkManager.Instance.m_MonthlyCardType == 1)
					{
						strText	= DataManager.Instance().GetGameText("Monthly2_TimeLeft");
					}
					else if(JCNetworkManager.Instance.m_MonthlyCardType == 2)
					{
						strText	= DataManager.Instance().GetGameText("Monthly3_TimeLeft");
					}
					if(strText != null)
					{
						m_pDailyUI[0].pRemainTimeLabel.text	= string.Format(strText, DataManager.Instance().GetTimeText(llRemainTime));
					}
				}
			}
			else
			{
				// While the card time is zero or less, this branch runs every frame, so RefreshUI
				// is called every frame too.
				m_pDailyUI[0].pRemainTimeLabel.text	= DataManager.Instance().GetGameText("MonthlyCard");
				//	시간 다 됐으면 우선 리프레시..
				RefreshUI();
			}
		}

		//	VIP 텍스트 남았음
		if(m_pDailyUI[1] != null && m_pDailyUI[1].pVipInfoLabel != null)
		{
			if(JCNetworkManager.Instance.m_VIPLevel == 0)
				m_pDailyUI[1].pVipInfoLabel.text	= DataManager.Instance().GetGameText("ReqVipForReward");
			else
				m_pDailyUI[1].pVipInfoLabel.text	= DataManager.Instance().GetGameText("InfoVipForReward");
		}

		//	VIP 보상 남은시간
		if(m_pDailyUI[1] != null && m_pDailyUI[1].pRemainTimeLabel != null)
		{
			m_pDailyUI[1].pRemainTimeLabel.text	= DataManager.Instance().GetGameText("VipReward");
			if(JCNetworkManager.Instance.m_VIPLevel > 0)
			{
				// Table slot 3 is the VIP reward, and its received count chooses which suffix is
				// appended to the title.
				if(JCNetworkManager.Instance.m_DailyReward[3].m_RecvCount == 0)
					m_pDailyUI[1].pRemainTimeLabel.text	+= DataManager.Instance().GetGameText("DailyVIPReward_01");
				else
					m_pDailyUI[1].pRemainTimeLabel.text	+= DataManager.Instance().GetGameText("DailyVIPReward_02");
			}
		}

		//	시간 보상	
		bool			bEnergyTime = IsPosibleReward(EDailyRewardType.EDailyRewardType_Energy);

		DailyReward	pDaily			= DataManager.Instance().GetDailyReward(0);
		string		strCount		= DataManager.Instance().GetGameText("Reward_Count");
		if(string.IsNullOrEmpty(strCount))
			strCount	= "Reward_Count";
		// Arguments are remaining, received and total. For example, 1 received gives 3, 1 and 4.
		m_pTimeUI.pVipInfoLabel.text	= string.Format(strCount, (DAILYTIMECOUNT - JCNetworkManager.Instance.m_DailyReward[pDaily.iID].m_RecvCount), 
													JCNetworkManager.Instance.m_DailyReward[pDaily.iID].m_RecvCount, DAILYTIMECOUNT);
		
		if(bEnergyTime == false)
		{
			// The countdown runs only until the slot is made claimable. After that, bPossible
			// stops this branch from calling SetDailyItemPossible again.
			if(m_pTimeUI != null && m_pTimeUI.pAcceptButtonLabel != null && m_pTimeUI.bPossible == false)
			{
				long		lTime	= DataManager.Instance().GetRemainTime(JCNetworkManager.Instance.m_DailyReward[pDaily.iID].m_RecvTime);
				if(lTime > 0)
				{
					m_pTimeUI.pTimeLabel.text	= "[FFFFFF]" + DataManager.Instance().GetTimeText(lTime);
				}
				else
				{
					m_pTimeUI.pAcceptButtonLabel.text	= DataManager.Instance().GetGameText("Claim");
					// When the cooldown reaches zero, the slot flips to claimable without waiting
					// for a RefreshUI.
					SetDailyItemPossible(m_pTimeUI, true);
				}
			}
		}
		else
		{
			if(m_pTimeUI != null && m_pTimeUI.pAcceptButtonLabel != null)
			{
				m_pTimeUI.pAcceptButtonLabel.text	= DataManager.Instance().GetGameText("Claim");
			}
		}
  		//	접속 보상
		m_pConnectionUI.pVipInfoLabel.text		= string.Format(strCount, (6 - GetConnectionIndex()), 
													GetConnectionIndex(), 6);
		// GetConnectionRewardTime returns 0 when a reward is ready or none is left, so the label
		// then shows zero time.
		m_pConnectionUI.pTimeLabel.text			= DataManager.Instance().GetTimeText(GetConnectionRewardTime());
		if(GetConnectionRewardActive())
			SetDailyItemPossible(m_pConnectionUI, true);
		
		return true;
	}

	public override void Release()
	{
		base.Release();
	}

	/// <summary>
	/// Accept and go buttons are matched by object identity against every bound group, so one click
	/// can reach several branches if groups share a button.
	/// </summary>
	public override void OnClick(GameObject gs)
	{
		if(gs == null)
			return;
		
		if(gs.name == "CloseButton")
		{
			CloseUI();
		}
		else if (gs.name == "AcceptCloseButton")
		{
			if(m_pRewardDataUI != null)
				m_pRewardDataUI.gameObject.SetActive(false);
		}
		
		int	i = 0;
		
		//	타임보상 받기
		if(m_pTimeUI.pAcceptButton != null && m_pTimeUI.pAcceptButton.gameObject == gs)
		{
			DailyReward	pDaily	= DataManager.Instance().GetDailyReward(0);
			// The request goes out only below the receive limit. The reply goes to OnRecvReward,
			// which redraws the panel.
			if(JCNetworkManager.Instance.m_DailyReward[pDaily.iID].m_RecvCount < pDaily.iRecvPossibleCount)
			{
				JCNetworkManager.Instance.SendDailyRewardReceiveReq(EDailyRewardType.EDailyRewardType_Energy, OnRecvReward);
			}
		}

		if(m_pConnectionUI.pAcceptButton != null && m_pConnectionUI.pAcceptButton.gameObject == gs)
		{
			// Connection reward IDs are one-based while GetConnectionIndex counts from zero, hence
			// the plus one.
			JCNetworkManager.Instance.SendDailyConnectionRewardReq(OnRecvReward, GetConnectionIndex() + 1);
		}
		
		//	두개의 월정액 보상
		for(i=0;i<DIALYREWARDCOUNT;i++)
		{
			//	받기
			if(m_pDailyUI[i].pAcceptButton != null && m_pDailyUI[i].pAcceptButton.gameObject == gs)
			{
				// Index 0 is the monthly slot, and the request type follows the current card. With
				// card type 0, accept sends nothing.
				if(i == 0)
				{
					if(JCNetworkManager.Instance.m_MonthlyCardType == 1)
					{
						JCNetworkManager.Instance.SendDailyRewardReceiveReq(EDailyRewardType.EDailyRewardType_MonthlyCard, OnRecvReward);
					}
					else if(JCNetworkManager.Instance.m_MonthlyCardType == 2)
					{
						JCNetworkManager.Instance.SendDailyRewardReceiveReq(EDailyRewardType.EDailyRewardType_PremiumMonthlyCard, OnRecvReward);
					}
				}
				else
				{
					UIManager.Instance().AddUI("PurchaseGemUI", UICallback_PurchaseGemUI, 0);
				}
			}

			//	가기
			if(m_pDailyUI[i].pGoButton != null && m_pDailyUI[i].pGoButton.gameObject == gs)
			{
				if(i == 0)
				{
					string strMessage	= DataManager.Instance().GetGameText("InfoMonthlyForReward");
					UIManager.Instance().OpenPopup(PurchaseGemUICallback, null, strMessage, ePopupType.ePopup_Basic,
	                        ePopupButtonType.eOKCancel);
				}
				else
				{
					if(JCNetworkManager.Instance.m_VIPLevel == 0)
					{
						string	strMessage	= DataManager.Instance().GetGameText("PurchaseUI_VIPUp_ThisUse");
						UIManager.Instance().OpenPopup(PopupCallBack_Err_VipShortage, UICallback_Err_VipShortage, strMessage, ePopupType.ePopup_Basic,
		                        ePopupButtonType.eOKCancel);
					}
					else
					{
						//	이미 루나 구매 페이지가 있으면.. 우선 그것부터
						UIManager.Instance().AddUI("PurchaseGemUI", UICallback_PurchaseGemUI, 0);
					}
				}
			}
		}
	}

	/// <summary>
	/// The enum value is used directly as the DailyReward table key, so only values 0 to 4 are
	/// checked. Each reward is claimable only below its receive limit. VIP needs a VIP level, a
	/// monthly card must match the current card type and still have time, and the energy reward
	/// needs its cooldown over. Other types return false.
	/// </summary>
	static public bool IsPosibleReward(EDailyRewardType eType)
	{
		if((int)eType < 0 || (int)eType >= 5)
			return false;

		DailyReward	pDaily		= DataManager.Instance().GetDailyReward((int)eType);
		if(pDaily == null)
			return false;
		
		if(JCNetworkManager.Instance.m_DailyReward[pDaily.iID].m_RecvCount >= pDaily.iRecvPossibleCount)
			return false;
		
		//	VIP 보상은 몬가 다르다
		if(eType == EDailyRewardType.EDailyRewardType_VIP)
		{
            if(JCNetworkManager.Instance.m_VIPLevel > 0)
				return true;
			return false;
		}
		//	월정액 보상
		else if(eType == EDailyRewardType.EDailyRewardType_MonthlyCard || eType == EDailyRewardType.EDailyRewardType_PremiumMonthlyCard)
		{
			//	받을게 없는 월정액이면...
			if(JCNetworkManager.Instance.m_MonthlyCardType == 1)
			{
				if(eType == EDailyRewardType.EDailyRewardType_PremiumMonthlyCard)
					return false;
			}
			else if(JCNetworkManager.Instance.m_MonthlyCardType == 2)
			{
				if(eType == EDailyRewardType.EDailyRewardType_MonthlyCard)
					return false;
			}
			
			if(DataManager.Instance().GetRemainTime(JCNetworkManager.Instance.m_MonthlyCardTime) > 0)
				return true;
			return false;
		}
		//	시간 보상
		else if(eType == EDailyRewardType.EDailyRewardType_Energy)
		{
			long	lTime	= DataManager.Instance().GetRemainTime(JCNetworkManager.Instance.m_DailyReward[pDaily.iID].m_RecvTime);
			if(lTime > 0)
				return false;
			return true;
		}
        
		return false;
	}

	/// <summary>
	/// Used for the lobby badge: true when any of the five table rewards or the connection reward
	/// can be claimed now.
	/// </summary>
	static public bool IsPosibleAllReward()
	{
		int			i = 0;
		for(i=0;i<5;i++)
		{
			if(IsPosibleReward((EDailyRewardType)i))
				return true;
		}
		//	접속 보상의 상황에 따른 보상
		if(GetConnectionRewardActive())
			return true;

		return false;
	}

	/// <summary>
	/// sError is not checked; the panel and the lobby badge are recomputed from the shared state
	/// either way.
	/// </summary>
	public void		OnRecvReward(Int16 sError)
	{
		RefreshUI();
		
		LobbyUI pLobby	= UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
		if(pLobby != null)
		{
			if(IsPosibleAllReward())
			{
				pLobby.CheckNewUI(3, true);
			}
			else
			{
				pLobby.CheckNewUI(3, false);
			}
		}
	}

	/// <summary>
	/// Runs when the VIP-shortage popup opens and renames its OK button's label.
	/// </summary>
	public void		UICallback_Err_VipShortage(UIBase pUi, int nSel)
	{
		UILabel[]	pLabels	= pUi.GetParentUI().GetComponentsInChildren<UILabel>(true);
		for(int i=0;i<pLabels.Length;i++)
		{
			if(pLabels[i].transform.parent.name == "PopupOKButton")
			{
				pLabels[i].text	= DataManager.Instance().GetGameText("PurchaseUI_VIPInfoView");
			}
		}
	}

	public void		PopupCallBack_Err_VipShortage(bool bOK)
	{
		if(!bOK)
			return;

		// PurchaseGemUI is opened only when it isn't already open, and with a callback that sets
		// its VIP view.
		PurchaseGemUI	pPurchaseGemUI	= (PurchaseGemUI)UIManager.Instance().GetUI("PurchaseGemUI");
		if(pPurchaseGemUI == null)
		{
			//	클릭 넣어줌
			UIManager.Instance().AddUI("PurchaseGemUI", UICallback_PurchaseGemUI, 0);
		}
	}

	public void		UICallback_PurchaseGemUI(UIBase pUi, int nSel)
	{
		PurchaseGemUI	pPurchaseGemUI	= pUi as PurchaseGemUI;
		if(pPurchaseGemUI == null)
			return;
		
		pPurchaseGemUI.SettingNowVip();
	}

	public void		PurchaseGemUICallback(bool bOK)
	{
		if(!bOK)
			return;

		// Opens PurchaseGemUI with no open callback, so SettingNowVip is not called on this path.
		PurchaseGemUI	pPurchaseGemUI	= UIManager.Instance().GetUI("PurchaseGemUI") as PurchaseGemUI;
		if(pPurchaseGemUI == null)
		{
			UIManager.Instance().AddUI("PurchaseGemUI", null, 0);
		}
	}

	/// <summary>
	/// Shows the received-item popup in its single-item layout: Item1 shows the reward, or is
	/// hidden for an unknown ID, and Item2 is hidden.
	/// </summary>
	public void		SetRecvReward(int iReward, int iCount)
	{
		if(m_pRewardDataUI == null)
			return;

        SoundManager.Instance().PlayEffect("RECEIVE_ITEM",false);
		
		m_pRewardDataUI.SetActive(true);
		
		Transform[]		pTrans = m_pRewardDataUI.GetComponentsInChildren<Transform>(true);
		for(int i=0;i<pTrans.Length;i++)
		{
			if(pTrans[i].name == "Item1")
			{
				ItemBase	pBase	= DataManager.Instance().GetItemData(iReward);
				if(pBase != null)
				{
					pTrans[i].gameObject.SetActive(true);
					SetIconUI(pBase, pTrans[i].gameObject, 0, 0, 0, iCount, 1, null, 1.0f, false, 16);
				}
				else
				{
					pTrans[i].gameObject.SetActive(false);
				}
			}
			else if(pTrans[i].name == "Item2")
			{
				pTrans[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Shows the received-item popup in its two-item layout using Item2's ItemButton1 and
	/// ItemButton2.
	/// </summary>
	public void		SetRecvRewardTwo(int iReward, int iCount, int iReward2, int iCount2)
	{
		if(m_pRewardDataUI == null)
			return;

        SoundManager.Instance().PlayEffect("RECEIVE_ITEM",false);
            
		m_pRewardDataUI.SetActive(true);
		int		iTarReward	= 0;
		int		iTarCount	= 0;
		
		Transform[]		pTrans = m_pRewardDataUI.GetComponentsInChildren<Transform>(true);
		for(int i=0;i<pTrans.Length;i++)
		{
			//	Item1은 쓰지 않음
			if(pTrans[i].name == "Item1")
			{
				pTrans[i].gameObject.SetActive(false);
			}
			else if(pTrans[i].name == "Item2")
			{
				pTrans[i].gameObject.SetActive(true);
				
				// The result includes Item2 itself and all its descendants. Any node not named
				// ItemButton1 or ItemButton2 resets the target to 0 and is skipped, and a reward
				// ID of 0 leaves its button untouched.
				Transform[]	pItemTrans	= pTrans[i].gameObject.GetComponentsInChildren<Transform>(true);
				for(int j=0;j<pItemTrans.Length;j++)
				{
					if(pItemTrans[j].name == "ItemButton1")
					{
						iTarReward	= iReward;
						iTarCount	= iCount;
					}
					else if(pItemTrans[j].name == "ItemButton2")
					{
						iTarReward	= iReward2;
						iTarCount	= iCount2;
					}
					else
					{
						iTarReward	= 0;
						iTarCount	= 0;
					}
					
					if(iTarReward != 0)
					{
						ItemBase	pBase	= DataManager.Instance().GetItemData(iTarReward);
						if(pBase != null)
						{
							pItemTrans[j].gameObject.SetActive(true);
							SetIconUI(pBase, pItemTrans[j].gameObject, 0, 0, 0, iTarCount, 1, null, 1.0f, false, 16);
						}
						else
						{
							pItemTrans[j].gameObject.SetActive(false);
						}
					}
				}
			}
		}
	}

	public override bool CloseUI()
	{
		//	삭제
		UIManager.Instance().Destroy2DEffect(m_pTimeUI.pEffect);
		m_pTimeUI.pEffect		= null;
		UIManager.Instance().Destroy2DEffect(m_pTimeUI.pEffect2);
		m_pTimeUI.pEffect2		= null;
		UIManager.Instance().Destroy2DEffect(m_pConnectionUI.pEffect);
		m_pConnectionUI.pEffect		= null;
		UIManager.Instance().Destroy2DEffect(m_pConnectionUI.pEffect2);
		m_pConnectionUI.pEffect2		= null;
		
		// The lobby redraws its icons after the panel closes so badges match any rewards claimed
		// here.
		LobbyUI	pUI	= UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
		if(pUI != null)
			pUI.CheckNewIcon();
		UIManager.Instance().RemoveUI("RewardUI");
		return true;
	}



	
	/// 접속보상 UI 관련
	/// 
	
	// 보상 오브젝트 중 몇번째인지 가져온다.
	public int GetConnectionIndex()
	{
		Dictionary<int, ConnectionReward> pReward	= DataManager.Instance().GetConnectionRewardDic();
		if (pReward == null)
			return 0;
		
		//	현재 시간과 비교
		long	lNowTime	= JCNetworkManager.Instance.m_iDailyConnectionTime + (JCNetworkManager.Instance.GetNowTicks() - JCNetworkManager.Instance.m_iGetDailyConnectionTime);
		
		bool	bFind		= false;
		int	iCount		= 0;
		foreach(ConnectionReward pInfo in pReward.Values)
		{
			int		i = pInfo.iID - 1;		//플래그 때문에 
			if(i < 0)
				continue;
			
			//	시간이 되었으면...
			if(lNowTime > pInfo.iReqTime)
			{
				//	아직 받지 않은 녀석이 현재 보상이다.
				if((JCNetworkManager.Instance.m_DailyConnectionFlag & (1 << (pInfo.iID))) == 0)
					break;
			}
			else
			{
				break;
			}
			iCount++;
		}
		
		return iCount;
	}
	
	/// <summary>
	/// Returns the time until the next connection reward becomes due. It walks the table in the
	/// same order as GetConnectionIndex and skips rewards already claimed. It returns 0 when one is
	/// due but unclaimed, or when every entry is claimed.
	/// </summary>
	public	long	GetConnectionRewardTime()
	{
		//	테이블 꺼내온다
		Dictionary<int, ConnectionReward> pReward	= DataManager.Instance().GetConnectionRewardDic();
		if (pReward == null)
			return 0;
		
		//	현재 시간과 비교
		long	lNowTime	= JCNetworkManager.Instance.m_iDailyConnectionTime + (JCNetworkManager.Instance.GetNowTicks() - JCNetworkManager.Instance.m_iGetDailyConnectionTime);

		bool	bFind		= false;
		foreach(ConnectionReward pInfo in pReward.Values)
		{
			int		i = pInfo.iID - 1;		//플래그 때문에 
			if(i < 0)
				continue;
			
			//	시간이 되었으면...
			if(lNowTime > pInfo.iReqTime)
			{
				//	받은 녀석말고
				if((JCNetworkManager.Instance.m_DailyConnectionFlag & (1 << (pInfo.iID))) == 0)
				{
					//	이녀석이 현재 보상이다.
					return 0;
				}
				else
					continue;
			}
			else
			{
				//	총 시간 - (접속시간 +  지금까지 플레이 타임) 
				return pInfo.iReqTime - (JCNetworkManager.Instance.m_iDailyConnectionTime + (JCNetworkManager.Instance.GetNowTicks() - JCNetworkManager.Instance.m_iGetDailyConnectionTime));
			}
		}
		return 0;
	}
	
	/// <summary>
	/// iSelect is the zero-based index from GetConnectionIndex, turned into the table's one-based
	/// ID. When no entry exists, such as after the last reward, both icons are hidden.
	/// </summary>
	public void		SetConnectionReward(int iSelect)
	{
		int		iReqIndex		= iSelect + 1;
		ConnectionReward	pReward = DataManager.Instance().GetConnectionReward(iReqIndex);
		if(pReward == null)
		{
			m_pConnectionUI.pIconUI.SetActive(false);
			m_pConnectionUI.pIconUI2.SetActive(false);
			
			return;
		}
		
		//	아이템 정보 변경
		SetDailyItemIcon(m_pConnectionUI.pIconUI, pReward.iRewardItems[0], pReward.iRewardItemCounts[0]);
		SetDailyItemIcon(m_pConnectionUI.pIconUI2,pReward.iRewardItems[1], pReward.iRewardItemCounts[1] );
	}

	/// <summary>
	/// Static so IsPosibleAllReward can use it without a panel instance. It returns true only when
	/// a due, unclaimed entry appears before any entry that is not yet due.
	/// </summary>
	static public	bool	GetConnectionRewardActive()
	{
		//	테이블 꺼내온다
		Dictionary<int, ConnectionReward> pReward	= DataManager.Instance().GetConnectionRewardDic();
		if (pReward == null)
			return false;
		
		//	현재 시간과 비교
		long	lNowTime	= JCNetworkManager.Instance.m_iDailyConnectionTime + (JCNetworkManager.Instance.GetNowTicks() - JCNetworkManager.Instance.m_iGetDailyConnectionTime);
		
		foreach(ConnectionReward pInfo in pReward.Values)
		{
			int		i = pInfo.iID - 1;		//플래그 때문에 
			if(i < 0)
				continue;
			
			//	시간이 되었으면...
			if(lNowTime > pInfo.iReqTime)
			{
				//	받은 녀석말고
				if((JCNetworkManager.Instance.m_DailyConnectionFlag & (1 << (pInfo.iID))) == 0)
				{
					//	이녀석이 현재 보상이다.
					return true;
				}
				else
					continue;
			}
			else
			{
				return false;
			}
		}
		return false;
	}
}
