/*
 * GotchaData carries one draw request between the sub panels, GotchaSelectUI and GotchaUI: box
 * type, price, count, open type and animation. GotchaSubPanel binds to one box type's widgets
 * under a transform, found by object name. Its Update, first called from Create, uses server
 * random-box info to decide whether a free draw is available. It then toggles the paid and free
 * buttons, the labels, the "new" marker and the first-draw effect. The paid button opens
 * GotchaSelectUI, whose creation callback passes in a fresh GotchaData. The free button sends a
 * one-draw free request straight to the parent GotchaUI.
 */
using UnityEngine;


public class GotchaData
{
	public ERandomBoxType	m_eERandomBoxType;
	public PriceData		m_pPriceData;
	public int				m_iItemCnt;
	public EOpenType		m_eOpenType;
	public eAniType			m_eAniType;

	public RewardInfo[] 	pRewardInfo;
	
	public GotchaData()
	{
	}
	
}

public class GotchaSubPanel
{
	/// <summary>
	/// Used for the effect position, the result-state check in Update, and receiving free-draw
	/// requests.
	/// </summary>
	public GotchaUI			m_pParentUI;

	public ERandomBoxType	m_eERandomBoxType;
	protected UI2DEffect	m_pFxFirstGotcha = null;		// 처음 가챠 이펙트

	public UILabel			m_pFreeCountLabel;
	public UILabel			m_pFreeRemainTimeLabel;
	public UIButton			m_pGotchaButton;
	public UIButton			m_pFreeGotchaButton;
	public UISprite			m_pGotchaNew;
	/// <summary>
	/// Set by Update: true exactly when the free button is shown and the paid button hidden.
	/// </summary>
	public bool				m_bFreeGotch;
	
	public void Create(GotchaUI		pParentUI,
		               ERandomBoxType eERandomBoxType,
					   Transform	pParent)
	{
		m_pParentUI         = pParentUI;
		m_eERandomBoxType	= eERandomBoxType;
		
		// Scans all descendants, inactive ones included. Each of the four paid-button names fills
		// the same field, so the last match wins. Widgets not found stay null, which
		// SetSubObjectActive tolerates.
		Transform[] pTransforms = pParent.GetComponentsInChildren<Transform>(true);
		
		for(int i=0 ; i<pTransforms.Length ; ++i)
		{
			switch(pTransforms[i].name)
			{
			case "FreeCountLabel":
				{
					m_pFreeCountLabel = pTransforms[i].GetComponent<UILabel>();
				}
				break;
				
			case "FreeRemainTimeLabel":
				{
					m_pFreeRemainTimeLabel = pTransforms[i].GetComponent<UILabel>();
				}
				break;
				
			// 가챠 버튼
			case "HeroGotchaButton":
			case "EquipGotchaButton":
			case "PremiumGotchaButton":
			case "NormalGotchaButton":
				{
					m_pGotchaButton = pTransforms[i].GetComponent<UIButton>();
				}
				break;
				
			case "FreeGotchaButton":
				{
					m_pFreeGotchaButton = pTransforms[i].GetComponent<UIButton>();
				}
				break;
				
			case "GotchaNew":
				{
					m_pGotchaNew = pTransforms[i].GetComponent<UISprite>();
				}
				break;
			}
		}
		
		//#. 초기화.
		Update();
	}

	private void SetSubObjectActive(MonoBehaviour pObject, bool bActive)
	{
		if ( pObject != null && pObject.gameObject != null )
		{
			pObject.gameObject.SetActive(bActive);
		}
	}
	
	public void Update()
	{
		// 무료권 남은 갯수
		int nRemainTicket = 0;
		int nMaxTicket = 0;
		// 무료뽑기 남은 시간
		long nRemainTime = 0;
		
		// Character, Equipment and Accessory keep zero time and zero tickets. Normal uses a timer
		// plus a count out of 5. Premium uses only its timer, with a maximum of 0.
		switch(m_eERandomBoxType)
		{
		case ERandomBoxType.ERandomBoxType_Character:
		case ERandomBoxType.ERandomBoxType_Equipment:
		case ERandomBoxType.ERandomBoxType_Accessory:
			break;
			
		case ERandomBoxType.ERandomBoxType_Normal:
			{
				nRemainTime		= JCNetworkManager.Instance.m_RandomBoxInfo.m_RandomBoxNormalTime;
				nRemainTicket	= JCNetworkManager.Instance.m_RandomBoxInfo.m_RandomBoxNormalCount;
				nMaxTicket		= 5;
			}
			break;
			
		case ERandomBoxType.ERandomBoxType_Premium:
			{
				nRemainTime		= JCNetworkManager.Instance.m_RandomBoxInfo.m_RandomBoxPremiumTime;
				nRemainTicket	= 0;
				nMaxTicket		= 0;
			}
			break;
		}
		
		//#. 표시되는 정보는 같다.
		if (m_pFreeRemainTimeLabel != null)
		{
			string	strMsg = DataManager.Instance().GetGameText("GotchaUI_RemainCount");
			
			if(!string.IsNullOrEmpty(strMsg))
			{
				m_pFreeRemainTimeLabel.text = 
					string.Format(strMsg, DataManager.Instance().GetRemainTimeString(nRemainTime));
				
				m_pFreeRemainTimeLabel.gameObject.SetActive(true);
			}
			
			strMsg = DataManager.Instance().GetGameText("GotchaUI_FreeGatchaCount");
			
			if(!string.IsNullOrEmpty(strMsg) && null != m_pFreeCountLabel)
			{
				// With a maximum of 0 the count comes from the timer alone. For example, an
				// elapsed Premium timer shows the format with 1 and 1, otherwise 0 and 1; Normal
				// with 2 tickets shows 2 and 5.
				if (0 < nMaxTicket)
					m_pFreeCountLabel.text = string.Format(strMsg, nRemainTicket, nMaxTicket);
				else
				{
					if (DataManager.Instance().GetRemainTime(nRemainTime) <= 0)
						m_pFreeCountLabel.text = string.Format(strMsg, 1, 1);
					else
						m_pFreeCountLabel.text = string.Format(strMsg, 0, 1);
				}
				
				m_pFreeCountLabel.gameObject.SetActive(true);
			}
			
			// 무료가챠 
			if (DataManager.Instance().GetRemainTime(nRemainTime) <= 0 && (0 == nMaxTicket || 0 < nRemainTicket))
			{
				//#. 처음 가챠 이펙트가 존재시 지워준다.
				if ( m_pFxFirstGotcha != null )
				{
					UIManager.Instance().Destroy2DEffect(m_pFxFirstGotcha);
					m_pFxFirstGotcha = null;
				}
				
				SetSubObjectActive(m_pFreeRemainTimeLabel, false);
				SetSubObjectActive(m_pGotchaButton, false);
				SetSubObjectActive(m_pFreeGotchaButton, true);
				SetSubObjectActive(m_pGotchaNew, true);

				m_bFreeGotch = true;
			}
			else
			{
				if (0 == nMaxTicket || 0 < nRemainTicket)
					SetSubObjectActive(m_pFreeRemainTimeLabel, true);
				else
					SetSubObjectActive(m_pFreeRemainTimeLabel, false);
					
				SetSubObjectActive(m_pGotchaButton, true);
				SetSubObjectActive(m_pFreeGotchaButton, false);
				SetSubObjectActive(m_pGotchaNew, false);

				m_bFreeGotch = false;
			}
		}
		

		if(m_eERandomBoxType == ERandomBoxType.ERandomBoxType_Character)
		{
			if ( !TutorialManager.IsVisible() && ( JCNetworkManager.Instance.m_Tutorial & TUTORIAL_EVENT.TUTORIAL_GOTCHA) == 0 )
			{
				if ( m_pFxFirstGotcha == null )
				{
					m_pFxFirstGotcha = UIManager.Instance().Create2DEffect("FxFirstGotcha", true);
					if (m_pFxFirstGotcha != null)
					UIManager.Instance().SetUI2DEffectPos(m_pFxFirstGotcha,
					                                      new Vector3(m_pParentUI.GetParent().transform.localPosition.x - 1.379f,
														  			  m_pParentUI.GetParent().transform.localPosition.y,
														  			  m_pParentUI.GetParent().transform.localPosition.z));
				}
			}
			else
			{
				if ( m_pFxFirstGotcha != null )
				{
					UIManager.Instance().Destroy2DEffect(m_pFxFirstGotcha);
					m_pFxFirstGotcha = null;
				}
			}
		}

		// Runs after the creation step, so an effect created in this same call is removed whenever
		// the parent is showing a draw result.
		if (GotchaUI.eGotchaResultState.GOTCHA_RESULT_STATE_NONE != m_pParentUI.GetGotchaResultState() )
		{
			if ( m_pFxFirstGotcha != null )
			{
				UIManager.Instance().Destroy2DEffect(m_pFxFirstGotcha);
				m_pFxFirstGotcha = null;
			}
		}
	}

	public void OnClick(GameObject gs)
	{
		if(gs == null)
			return;
		
		// 무료 가챠 체크
		if( m_pGotchaButton != null && gs == m_pGotchaButton.gameObject )
		{
			// Passes 0 as the selection; the GotchaData is supplied later in
			// Callback_GotchaSelectUI.
			UIManager.Instance().AddUI("GotchaSelectUI", Callback_GotchaSelectUI, 0);
		}
		else if(m_pFreeGotchaButton != null && gs == m_pFreeGotchaButton.gameObject)
		{
			// A free request is always a single draw with the single-draw animation and no price
			// data set.
			GotchaData		pGotchaData = new GotchaData();

			pGotchaData.m_eERandomBoxType 	= m_eERandomBoxType;			
			pGotchaData.m_iItemCnt			= 1;
			pGotchaData.m_eAniType			= eAniType.eAni_Skill3;
			pGotchaData.m_eOpenType			= EOpenType.EOpenType_Free;


			m_pParentUI.SetGotchaDataSetting(pGotchaData);
		}
	}

	public void Close()
	{
		//#. 처음 가챠 이펙트가 존재시 지워준다.
		if ( m_pFxFirstGotcha != null )
		{
			UIManager.Instance().Destroy2DEffect(m_pFxFirstGotcha);
			m_pFxFirstGotcha = null;
		}
	}

	public void Callback_GotchaSelectUI(UIBase pUi, int nSel)
	{
		if(pUi == null)
			return;

		// A new GotchaData for each opening, so choices made in a previous select popup do not
		// carry over; Init then fills prices and UI from its box type.
		GotchaData		pGotchaData = new GotchaData();

		//#. 상태저장.
		pGotchaData.m_eERandomBoxType = m_eERandomBoxType;
		
		//#. 데이터 전달.
		((GotchaSelectUI)pUi).Init(pGotchaData);
	}
}
