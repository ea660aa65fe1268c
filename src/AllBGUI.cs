/*
 * Runs the top menu: currency counters with a short count-up tween, chat, guild-chat and notice
 * banners, routing of the coin, gold and gem buttons to purchase screens, periodic tip messages,
 * and the hand-off of newly opened shop screens. Create must run first, because it finds every
 * label, sprite, button and panel under m_pParent by object name and caches them in fields and in
 * the arrays indexed by ePointType. Each Update then takes the pending strings that ChatUI holds
 * in shared fields, fades the notice, calls RefreshPoint to read balances from GameMoney and
 * JCNetworkManager, and polls shop model loading and the limited-edition popup. SetPlayCoinLabel
 * switches what the fourth counter shows and makes the next RefreshPoint snap to the new values
 * instead of animating.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using LitJson;

/// <summary>
/// Overrides UIBase's Create, Update, OnClick and Release. Update returns false only when the
/// limited-edition popup had to be removed.
/// </summary>
public class AllBGUI : UIBase
{					
	protected UILabel m_ChatLabel;										// 채팅 팁
	protected UILabel m_GuildChatLabel;									// 길드채팅 팁
	protected UISprite m_ChatSprite;									// 채팅 팁 배경
	protected UISprite m_GuildChatSprite;								// 길드채팅 팁 배경
	/// <summary>
	/// Holds Time.realtimeSinceStartup from when the banner appeared. ChatUpdate compares it with
	/// ChatUI.m_fMaxChatTime to hide the banner.
	/// </summary>
	protected float m_fShowChatTime;									// 채팅 보여준 시간
	protected float m_fShowGuildChatTime;								// 길드채팅 보여준 시간
	
	protected UILabel m_NoticeLabel;									// 공지 채팅
	protected float m_fShowNoticeTime;									// 공지 보여준 시간

	protected GameObject m_TopMenu;										// TopMenu Panel

	/// <summary>
	/// While true, the next RefreshPoint copies balances straight into m_iPoints with no tween. It
	/// starts true so the first refresh after Create does not count up from zero.
	/// </summary>
	protected bool m_bSetFirst = true;
	/// <summary>
	/// Target values, indexed by ePointType. PLAYCOIN and PLAYMINE share one label and one sprite,
	/// and only one of the two is updated, depending on JCNetworkManager's mine map flag.
	/// </summary>
	protected int[] m_iPoints = new int[(int)ePointType.MAX];			// New 각 포인트
	/// <summary>
	/// Despite the old note, this holds the value a tween starts from, not a time. GetChangePoint
	/// adds a fraction of m_iChangePoints to it.
	/// </summary>
	protected int[] m_iBeginPoints = new int[(int)ePointType.MAX];		// New 각 포인트가 시작된 시간
	/// <summary>
	/// Signed distance the tween covers, worked out by ChangePoint from the value shown when the
	/// change began.
	/// </summary>
	protected int[] m_iChangePoints = new int[(int)ePointType.MAX];		// New 각 포인트가 변한 간격
	protected int[] m_iDisplayPoints = new int[(int)ePointType.MAX];	// New 각 포인트의 보여줄 수치

	/// <summary>
	/// Length of a counter tween in seconds. GetChangePoint divides by it to get the progress
	/// ratio.
	/// </summary>
	protected float m_fChangeTime = 0.5f;								// New 포인트가 변하는 시간
	/// <summary>
	/// Seconds left on each tween. Exactly 0 means idle; RefreshPoint counts it down and
	/// GetChangePoint clamps a negative result back to 0.
	/// </summary>
	protected float[] m_fChangeTimes = new float[(int)ePointType.MAX];	// New 각 포인트의 변하는 시간
	/// <summary>
	/// Scale captured in Create. RefreshPoint restores it when a tween ends and uses 1.1 times it
	/// while a tween runs.
	/// </summary>
	protected Vector3[] m_fOriginLabelSize = new Vector3[(int)ePointType.MAX];
	protected UILabel[] m_PointLabels = new UILabel[(int)ePointType.MAX];			// New 포인트	
	protected Vector3[] m_fOriginSpriteSize = new Vector3[(int)ePointType.MAX];
	protected UISprite[] m_PointSprites = new UISprite[(int)ePointType.MAX];		// New 포인트	

	// 현재창이 Shop관련일시 결과창이올때 제거용
	protected bool m_bRecvShopPacket;									//New 상점 열기 완료 여부
	/// <summary>
	/// Set by OpenShopUI. OnEnterShop uses it to pick which shop UI to look up, and Update uses it
	/// to refresh that shop.
	/// </summary>
	protected EShopType m_eNowShopType;									//New 열려진 상점 종류
	
	protected UISprite m_PlusbtnSprite;									// 코인 + 버튼
	
	/// <summary>
	/// Seconds between automatic tip messages. Update_TipChat counts toward it, and any new chat,
	/// guild chat or notice resets the count.
	/// </summary>
	protected float TIPTIMEGAP = 180.0f;
	
	protected UISprite m_pExploreCoinSprite;							//New 탐사모드용 코인 스프라이트
	protected UISprite m_pMineCoinSprite;								//New 광산던전용 코인 스프라이트

	protected UIButton m_pChatButton;

	/// <summary>
	/// Values double as array indices, and Create writes slots 0 to 4 directly, so this order must
	/// match those lookups. MAX sizes every per-point array.
	/// </summary>
	public enum ePointType
	{
		CASHPOINT,
		GOLDPOINT,
		SOCIALPOINT,
		PLAYCOIN,
		PLAYMINE,

		MAX,
	}

	/// <summary>
	/// Chooses the balance source in RefreshPoint and the purchase path in PurchaseEnergy. Only
	/// SetPlayCoinLabel assigns it.
	/// </summary>
	private E_PLAYCOINKIND m_ePlaycoinKind;	// 현재 코인 종류
	/// <summary>
	/// An x of 0 is treated as "no size recorded", and the scale is then left alone.
	/// </summary>
	protected Vector3 m_vOriginPlayCoinSize;

	/// <summary>
	/// Seconds of unscaled time since the last tip, chat or notice.
	/// </summary>
	protected float m_fTipTimer;
	protected GameObject m_pActiveChat;	// 채팅 활성화 표시

	/// <summary>
	/// Shop screen waiting for its preview model to load. OnEnterShop and OnShopUI set it, and
	/// Update shows the shop and clears it once loading is done.
	/// </summary>
	protected ShopUI m_pCheckShopUI;

	// UI에 대한 Show / hide 콜백을 위한 변수
	private PurchaseUI pOnPurchaseUI;

	/// <summary>
	/// Returns the skill tip object cached by Create, or null before Create has found it.
	/// </summary>
	public GameObject GetToolTipObject()
	{
		return this.m_pButtonTipSkill;
	}

	public override void Create()
	{
	
		int i = 0;
		base.Create();

		// Without a parent nothing is looked up, and every cached reference stays null.
		if (this.m_pParent == null)
		{
			return;
		}

		// Passing true includes inactive children, so hidden tips and banners are still found.
		Transform[] trans = this.m_pParent.GetComponentsInChildren<Transform>(true);
		for (i = 0; i < trans.Length; i++)
		{
			if (trans[i].name == "ButtonTip")
				m_pTipNormal = trans[i].gameObject;
			else if (trans[i].name == "ButtonTipLarge")
				m_pTipLarge = trans[i].gameObject;
			else if (trans[i].name == "ButtonTipSkill")
				m_pButtonTipSkill = trans[i].gameObject;
		}

		// All three tip objects start hidden.
		this.SetActive(this.m_pTipNormal, false);
		this.SetActive(this.m_pTipLarge, false);
		this.SetActive(this.m_pButtonTipSkill, false);
		

		UILabel[] labels = this.m_pParent.GetComponentsInChildren<UILabel>();
		if (labels == null)
		{
			return;
		}

		// Children are matched by exact object name, so renaming one in the scene leaves its slot
		// null. RefreshPoint and ChangePoint skip null labels; the other methods use the fields
		// directly.
		UILabel[] labelarrays = this.m_pParent.GetComponentsInChildren<UILabel>(true);
		for (i = 0; i < labelarrays.Length; i++)
		{
			if (labelarrays[i].name == "GemPoint")
			{
				m_PointLabels[0] = labelarrays[i];
				m_fOriginLabelSize[0] = labelarrays[i].gameObject.transform.localScale;
			}
			else if (labelarrays[i].name == "GoldPoint")
			{
				m_PointLabels[1] = labelarrays[i];
				m_fOriginLabelSize[1] = labelarrays[i].gameObject.transform.localScale;
			}
			else if (labelarrays[i].name == "FriendPoint")
			{
				m_PointLabels[2] = labelarrays[i];
				m_fOriginLabelSize[2] = labelarrays[i].gameObject.transform.localScale;
			}
			else if (labelarrays[i].name == "CoinPoint")
			{
				// The single coin label fills both PLAYCOIN and PLAYMINE, so whichever mode is
				// active writes to the same widget.
				m_PointLabels[3] = labelarrays[i];
				m_fOriginLabelSize[3] = labelarrays[i].gameObject.transform.localScale;
				m_PointLabels[4] = labelarrays[i];
				m_fOriginLabelSize[4] = labelarrays[i].gameObject.transform.localScale;
			}
			else if (labelarrays[i].name == "ChatLabel")
			{
				m_ChatLabel = labelarrays[i];
				// A lineWidth of 0 lets ChatUpdate measure the first message before any width
				// limit is applied.
				m_ChatLabel.lineWidth = 0;
				m_ChatLabel.gameObject.SetActive(false);
			}
			else if (labelarrays[i].name == "GuildChatLabel")
			{
				m_GuildChatLabel = labelarrays[i];
				m_GuildChatLabel.lineWidth = 0;
				m_GuildChatLabel.gameObject.SetActive(false);
			}
			else if (labelarrays[i].name == "NoticeLabel")
			{
				m_NoticeLabel = labelarrays[i];
				m_NoticeLabel.gameObject.SetActive(false);
			}
			
		}

		UISprite[] spritearrays = this.m_pParent.GetComponentsInChildren<UISprite>(true);
		for (i = 0; i < spritearrays.Length; i++)
		{
			if (spritearrays[i].name == "GemIcon")
			{
				m_PointSprites[0] = spritearrays[i];
			}
			else if (spritearrays[i].name == "GoldIcon")
			{
				m_PointSprites[1] = spritearrays[i];
			}
			else if (spritearrays[i].name == "FriendIcon")
			{
				m_PointSprites[2] = spritearrays[i];
			}
			else if (spritearrays[i].name == "PlayCoinIcon")
			{
				// As with the labels, one icon serves both the play coin slot and the mine slot.
				m_PointSprites[3] = spritearrays[i];
				m_PointSprites[4] = spritearrays[i];
			}
			else if (spritearrays[i].name == "ChatSprite")
			{
				m_ChatSprite = spritearrays[i];
				m_ChatSprite.gameObject.SetActive(false);
			}
			else if (spritearrays[i].name == "GuildChatSprite")
			{
				m_GuildChatSprite = spritearrays[i];
				m_GuildChatSprite.gameObject.SetActive(false);
			}
			else if (spritearrays[i].name == "ExploreCoinSprite")
			{
				m_pExploreCoinSprite = spritearrays[i];
			}
			else if (spritearrays[i].name == "GoldDungeonCoinSprite")
			{
				m_pMineCoinSprite = spritearrays[i];
			}
			// Plus 버튼 오브젝트 이름 바뀜. 버튼오브젝트 이름 확인 코드 보강.
			else if (spritearrays[i].transform.parent != null && spritearrays[i].transform.parent.name == "CoinButton" && spritearrays[i].name == "Plusbtn")
			{
				m_PlusbtnSprite = spritearrays[i];
			}
		}

		
		// m_bSetFirst is still true here, so this only loads current balances into the counters
		// without any tween.
		RefreshPoint(true);

		trans = this.m_pParent.GetComponentsInChildren<Transform>(true);

		if (trans != null)
		{
			for (i = 0; i < trans.Length; i++)
			{
				if (trans[i].name == "TopMenu")
				{
					m_TopMenu = trans[i].gameObject;
				}
				else if (trans[i].name == "ActiveChat")
				{
					m_pActiveChat = trans[i].gameObject;
				}
			}
		}
		
		// Starts with the non-mine tooltip texts.
		TipSetting(false);
		
		m_fTipTimer = 0.0f;


		

		// The chat button is cached so SetChatButtonActive can show or hide it later.
		UIButton[] buttonarrays = this.m_pParent.GetComponentsInChildren<UIButton>(true);
		for (i = 0; i < buttonarrays.Length; i++)
		{
			if (buttonarrays[i].name.Equals("ChatBtn"))
			{
				m_pChatButton = buttonarrays[i];
			}
		}
		
	}

	/// <summary>
	/// Sets all five button tooltips from game text keys. Only the coin button's text depends on
	/// bMineMode.
	/// </summary>
	public void TipSetting(bool bMineMode)
	{
		if(bMineMode)
			SetTip("CoinButton", DataManager.Instance().GetGameText("MineCoin"), DataManager.Instance().GetGameText("MineCoinTip"));
		else
			SetTip("CoinButton", DataManager.Instance().GetGameText("PlayCoin"), DataManager.Instance().GetGameText("PlayCoinTip"));

		SetTip("GoldButton", DataManager.Instance().GetGameText("Gold"), DataManager.Instance().GetGameText("GoldTip"));
		SetTip("GemButton", DataManager.Instance().GetGameText("Cash"), DataManager.Instance().GetGameText("CashTip"));
		SetTip("FriendButton", DataManager.Instance().GetGameText("Frind"), DataManager.Instance().GetGameText("FrindTip"));
		
		SetTip("ChatBtn", DataManager.Instance().GetGameText("Chatting"), DataManager.Instance().GetGameText("ChattingTip"));
	}

	/// <summary>
	/// Only the minigame kind changes the coin tooltip. Every other kind leaves the current text
	/// unchanged.
	/// </summary>
	public void TipSetting(E_PLAYCOINKIND _type)
	{
		switch(_type)
		{
		case E_PLAYCOINKIND.E_PLAYCOIN_MINIGAME: 
			SetTip("CoinButton", DataManager.Instance().GetGameText("Event_Yut"), DataManager.Instance().GetGameText("Event_Yut_Text")); 
			break;
		default: break;
		}
	}

	public void SetActiveTopMenu(bool bActive)
	{
		// Uses the TopMenu object found in Create.
		m_TopMenu.SetActive(bActive);
    }

	/// <summary>
	/// Activates any inactive UIMover under the parent, then snaps each one to its forced position.
	/// </summary>
	public void SetEnableTopMenuForce()
	{
		UIMover[] uiMovers = null;
		uiMovers = this.m_pParent.GetComponentsInChildren<UIMover>(true);
		int i = 0;
		if (uiMovers != null && uiMovers.Length > 0)
		{
			for (i = 0; i < uiMovers.Length; i++)
			{
				if (!uiMovers[i].gameObject.activeSelf)
				{
					uiMovers[i].gameObject.SetActive(true);
				}
				uiMovers[i].SetMoveUIForcePos();
			}
		}
	}

	//---------------------------------------
	// Purchase UI 와 함께 움직이게 하기위한 메서드
	//---------------------------------------
	private void ShowLimitedUICallbackFunc_OnPurchaseUI_ENERGY(bool bShow)
	{	
		// Only a shown limited popup does anything: every UIFade under pOnPurchaseUI's parent,
		// inactive ones included, is jumped to its finished state. A false bShow changes nothing.
		if( bShow == true )
		{
			UIFade[] uiFade = pOnPurchaseUI.GetParentUI().GetComponentsInChildren<UIFade>(true);
			for(int i=0; i<uiFade.Length; i++)
			{
				uiFade[i].SetCompleted();
			}
		}
	}

	// 결정석 구입
	public void OnPurchaseUI(UIBase pUI, int iSel)
	{
		// iSel is passed to RefreshPurchase cast to PurchaseUIType. Only a value of 1 also starts
		// the time-energy purchase and the limited-item popup.
		PurchaseUI pPurchase = pUI as PurchaseUI;
		if (pPurchase == null)
		{
			return;
		}
		pPurchase.RefreshPurchase((PurchaseUIType)iSel);
		if (iSel == 1)
		{
			// 팝업UI 와 연동하려면 ShowLimitedUI보다 앞에 있어야 함.
			pOnPurchaseUI = pPurchase;
			LimitedItemManager.Instance().TimeEnergyBuy();
			LimitedItemManager.Instance().ShowLimitedUI(new ShowLimitedUICallbackFunc(this.ShowLimitedUICallbackFunc_OnPurchaseUI_ENERGY));
		}
	}

	// 연락처를 찾지 못할 경우, 연락처가 없다는 팝업UI가 ShowLimitedUI에 의해 위치가 바뀌는 것을 방지
	public void OnPurchaseUI_NonLimiedUI(UIBase pUI, int iSel)
	{
		// Does the same refresh as OnPurchaseUI but never calls ShowLimitedUI, so the purchase
		// popup stays where it is.
		PurchaseUI pPurchase = pUI as PurchaseUI;
		if (pPurchase == null)
		{
			return;
		}
		pPurchase.RefreshPurchase((PurchaseUIType)iSel);
	}
	
	/// <summary>
	/// If the limited popup is shown, PurchaseUI with selection 1 is queued to open after it
	/// through SettingNextUI. Otherwise PurchaseUI opens at once, using the callback that skips the
	/// limited flow.
	/// </summary>
	private void ShowLimitedUICallbackFunc_PurchaseEnergy(bool bShow)
	{
		if( bShow == true )
		{
			LimitedItemManager.Instance().SettingNextUI("PurchaseUI", this.OnPurchaseUI, 1);
		}
		else
		{
			UIManager.Instance().AddUI("PurchaseUI", this.OnPurchaseUI_NonLimiedUI, 1);
		}
	}

	public void PurchaseEnergy()
	{
		PurchaseUI pPurchase = UIManager.Instance().GetUI("PurchaseUI") as PurchaseUI;
		
		//-------------------------------------------
		// UIManager에 중복으로 UI 등록막는 코드.
		//-------------------------------------------
		if ( pPurchase == null )
		{
			// Each coin kind opens PurchaseUI with its own selection value or goes through the
			// limited-item flow. The minigame kind has no branch, so the coin button does nothing
			// then.
			if( m_ePlaycoinKind == E_PLAYCOINKIND.E_PLAYCOIN_EXPLORE)
			{
				PriceData pData = DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_ExplorePoint);
				// Only the gold and cash price types are handled; any other price type opens
				// nothing.
				switch(pData.m_Type)
				{
				case ePriceType.PRICE_GOLD:
					UIManager.Instance().AddUI("PurchaseUI", this.OnPurchaseUI, 9);
					break;
				case ePriceType.PRICE_CASH:
					LimitedItemManager.Instance().TimeEnergyBuy();
					LimitedItemManager.Instance().ShowLimitedUI(new ShowLimitedUICallbackFunc(ShowLimitedUICallbackFunc_PurchaseEnergy));
					break;
				}
			}
			else if( m_ePlaycoinKind == E_PLAYCOINKIND.E_PLAYCOIN_ENERGY)
			{
				LimitedItemManager.Instance().TimeEnergyBuy();
				LimitedItemManager.Instance().ShowLimitedUI(new ShowLimitedUICallbackFunc(ShowLimitedUICallbackFunc_PurchaseEnergy));
			}
			else if( m_ePlaycoinKind == E_PLAYCOINKIND.E_PLAYCOIN_MINE)
			{
				UIManager.Instance().AddUI("PurchaseUI", this.OnPurchaseUI, 10);
			}
			else if( m_ePlaycoinKind == E_PLAYCOINKIND.E_PLAYCOIN_WORLDARENA)
			{
				UIManager.Instance().AddUI("PurchaseUI", this.OnPurchaseUI, 11);
			}
		}
	}
	
	public void PurchaseMine()
	{
		// Like the other Purchase methods, this opens the screen only when no PurchaseUI exists
		// yet.
		PurchaseUI pPurchase = UIManager.Instance().GetUI("PurchaseUI") as PurchaseUI;
		if (pPurchase == null)
		{
			UIManager.Instance().AddUI("PurchaseUI", this.OnPurchaseUI, 10);
		}
	}

	public void PurchaseGold()
	{
		PurchaseUI pPurchase = UIManager.Instance().GetUI("PurchaseUI") as PurchaseUI;
		if (pPurchase == null)
		{
			UIManager.Instance().AddUI("PurchaseUI", this.OnPurchaseUI, 0);
		}
	}	

	// 크리스탈 구입
	public void PurchaseCash()
	{
		// The gem shop is a separate UI, opened without a callback and with selection 0.
		PurchaseGemUI pPurchase = UIManager.Instance().GetUI("PurchaseGemUI") as PurchaseGemUI;
		if (pPurchase == null)
		{
			UIManager.Instance().AddUI("PurchaseGemUI", null, 0);
		}
	}

	public override void OnClick(GameObject gs)
	{
		// Returns early whenever IsTip reports true, so no button acts then.
		if (this.IsTip())
		{
			return;
		}

		if (gs.name == "ChatBtn")
		{
			UIManager uiMgr = UIManager.Instance();
			if(uiMgr == null)
				return;

			// Opening the chat also hides the unread-chat marker that ChatUpdate turns on.
			uiMgr.AddUI("ChatUI",this.Callback_ChatUI);
			
			if(m_pActiveChat != null)
				m_pActiveChat.SetActive(false);
		}
		else if( gs.name == "CoinButton" )
		{
			// The mine map flag, not m_ePlaycoinKind, decides between the mine purchase and the
			// energy purchase here.
			if (JCNetworkManager.Instance.m_bMineMapMode)
			{
				this.PurchaseMine();
			}
			else
			{
				this.PurchaseEnergy();
			}
		}
		else if (gs.name == "GoldButton")
		{
			this.PurchaseGold();
		}
		else if (gs.name == "GemButton")
		{
			this.PurchaseCash();
		}
	}

	/// <summary>
	/// Turns the new chat UI off and straight back on.
	/// </summary>
	public void Callback_ChatUI(UIBase pUi,int nSel)
	{
		if (pUi != null)
		{
			pUi.SetActive(false);
			pUi.SetActive(true);
		}
	}

	/// <summary>
	/// Shared by chat and guild chat. The text and show time are passed by ref, so the method can
	/// take the pending string from ChatUI's field and store the show time in the caller's field. A
	/// non-empty string shows the banner; an empty one runs the hide timer.
	/// </summary>
	public void ChatUpdate(UILabel pLabel, UISprite pSprite, ref string pText, ref float fShowTime)		// 채팅 업데이트
	{
		if (pLabel != null)
		{
			if (!string.IsNullOrEmpty(pText) )
			{
				fShowTime = Time.realtimeSinceStartup;
				pLabel.text = pText;
				pLabel.gameObject.SetActive(true);
				pSprite.gameObject.SetActive(true);
				// New chat delays the next automatic tip by a full TIPTIMEGAP.
				m_fTipTimer = 0.0f;
				
				// 팁 메세지를 글자수에 맞게 배경크기 조절
				if (pLabel.font != null)
				{
					// levelPerChar 필드가 제거되고 relativeSize가 그 역할을 함.
					Vector2 realtiveSize = pLabel.relativeSize;
					// Width on screen is the measured text width times the label's x scale. For
					// example, 100 × 20 = 2000 is over 1280, so it becomes 1152 and the label
					// wraps at 1152. A width of 300 is raised to 650 instead. The 34 added below
					// pads the background, giving 1186 or 684.
					float fLength = realtiveSize.x*pLabel.gameObject.transform.localScale.x;
					if (fLength > 1280.0f)		// 최대 한줄 사이즈
					{
						fLength = 1280.0f - 128;
						pLabel.lineWidth = (int)fLength;
					}

					if (fLength < 650.0f)		// 최소 사이즈
					{
						fLength = 650.0f;
					}

					fLength += 34;

					Vector3 vScale = pSprite.transform.localScale;
					pSprite.transform.localScale = new Vector3(fLength,vScale.y,vScale.z);

					// Clearing the shared string through ref marks the message as used, so later
					// frames take the hide-timer branch instead of showing it again.
					pText = string.Empty;

				} // end if (pLabel.font != null)

				// 액티브 채팅 표시
				if(m_pActiveChat != null)
				{
					ChatUI pUI = UIManager.Instance().GetUI("ChatUI") as ChatUI;
					// The unread marker is turned on only while the chat UI is not open.
					if(pUI == null && m_pActiveChat.activeSelf == false)
						m_pActiveChat.SetActive(true);
				} // end if

			} // end if (!string.IsNullOrEmpty(pText) )
			else
			{
				if (pLabel.gameObject.activeSelf)
				{
					// Hides the banner once it has been up longer than ChatUI.m_fMaxChatTime
					// seconds of real time.
					if (Time.realtimeSinceStartup - fShowTime > ChatUI.m_fMaxChatTime)
					{
						pLabel.gameObject.SetActive(false);
						// Resetting lineWidth lets the next message be measured without the
						// previous wrap limit.
						pLabel.lineWidth = 0;
						pSprite.gameObject.SetActive(false);
					}
				}
			} // end if[else]
		} // end if (pLabel != null)
	}

	public override bool Update()
	{
		bool ret = true;

		// Chat runs before guild chat, then the notice, so a notice arriving in the same frame
		// also resets the tip timer.
		ChatUpdate(m_ChatLabel, m_ChatSprite, ref ChatUI.m_strNewChat, ref m_fShowChatTime);
		ChatUpdate(m_GuildChatLabel, m_GuildChatSprite, ref ChatUI.m_strNewGuildChat, ref m_fShowGuildChatTime);
		
		if (m_NoticeLabel != null)
		{
			if (!string.IsNullOrEmpty(ChatUI.m_strNewNotice) )
			{
				m_fShowNoticeTime = Time.realtimeSinceStartup;
				m_NoticeLabel.text = ChatUI.m_strNewNotice;
				// The notice string is cleared as soon as it is copied, so each notice is shown
				// only once.
				ChatUI.m_strNewNotice = string.Empty;
				m_NoticeLabel.gameObject.SetActive(true);
				m_fTipTimer = 0.0f;
			}
			else
			{
				if (m_NoticeLabel.gameObject.activeSelf)
				{
					// The label fades over the last 0.2 seconds. With a maximum time T, at T − 0.1
					// the alpha is 1 − 0.1/0.2 = 0.5, and past T it would go negative, so it is
					// clamped to 0.
					if(Time.realtimeSinceStartup - m_fShowNoticeTime > (ChatUI.m_fMaxNoticeTime - 0.2f))
					{
						float alpha = 1.0f - ((Time.realtimeSinceStartup - m_fShowNoticeTime) - (ChatUI.m_fMaxNoticeTime - 0.2f)) / 0.2f;
						Color _color = m_NoticeLabel.color;
						if(alpha >= 0.0f)
							_color.a = alpha;
						else
							_color.a = 0.0f;

						m_NoticeLabel.color = _color;
					}
					if (Time.realtimeSinceStartup - m_fShowNoticeTime > ChatUI.m_fMaxNoticeTime)
					{
						// Alpha is restored to 1 before hiding, so the next notice appears fully
						// opaque.
						Color _color = m_NoticeLabel.color;
						_color.a = 1.0f;
						m_NoticeLabel.color = _color;
						m_NoticeLabel.gameObject.SetActive(false);
					}
				}
			}
		}

		// With its default argument, RefreshPoint passes true as ChangePoint's bNow, so these
		// per-frame changes jump to the new value with no tween or effect.
		RefreshPoint(); // UI가 닫혔을때도 체력이 스스로 돌아가기 때문에 Update 함수로 이동 함
		Update_TipChat();
		if( m_pCheckShopUI != null )
		{
			// The shop stays hidden until its preview model has loaded. Then it is shown,
			// refreshed for the current shop type, and dropped from polling.
			if( m_pCheckShopUI.IsLoadCheckModel() == true )
			{
				m_pCheckShopUI.SetActive(true);
				m_pCheckShopUI.RefreshShop(m_eNowShopType, null);
				m_pCheckShopUI = null;

				if ( m_eNowShopType == EShopType.EShopType_VIP )
				{
					// The VIP shop also hides the lobby, if the lobby exists.
					LobbyUI pLobby = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
					if (pLobby != null)
						pLobby.SetActive(false);
				}
			}
		}

		if(LimitedItemManager.Instance().GetLimitedEdition() != null && LimitedItemManager.Instance().GetLimitedEdition().GetActive() == false)
		{

			// A state of 0 changes nothing, so the check repeats next frame. A negative state
			// tries the next item, and only when none remains is the popup removed and released,
			// making Update return false.
			int state = LimitedItemManager.Instance().GetLimitedEdition().GetTextureLoadState();

			// 텍스쳐가 로드되어 준비되었으면 UI를 출력하고 다음 이미지를 교체.
			// Show the next image ready or UI to replace the texture has been loaded.
			if(state > 0)
				LimitedItemManager.Instance().GetLimitedEdition().SetActive(true);
			else if(state < 0
				&& LimitedItemManager.Instance().GetLimitedEdition().NextItemView() == false)
			{
				LimitedItemManager.Instance().TextureNotFound();

				UIManager.Instance().RemoveUI("LimitedEdition");
				LimitedItemManager.Instance().LimitedEdtionRelease();

				ret = false;
			}


		}

		return ret;
	}

	public void SetTopMenuMove(eNowMoveUIType eType)
	{
		// Passes the move type to every UIMover under the parent, inactive ones included.
		UIMover[] uiMovers = this.m_pParent.GetComponentsInChildren<UIMover>(true);
		int i = 0;
		if (uiMovers != null && uiMovers.Length > 0)
		{
			for (i = 0; i < uiMovers.Length; i++)
			{
				uiMovers[i].SetMoveUI(eType);
			}
		}
	}

	public void Update_TipChat()
	{
		// Unscaled time keeps tips coming even when Time.timeScale is 0.
		m_fTipTimer += Time.unscaledDeltaTime;

		if(m_fTipTimer >= TIPTIMEGAP)
		{
			// Random.Range with ints excludes its upper bound, so the +1 makes LoadingUI.MAXCOUNT
			// reachable. For example, 7 gives the key "LoadingTip0007".
			string TipText = "LoadingTip" + string.Format("{0:0000}", UnityEngine.Random.Range(1, LoadingUI.MAXCOUNT + 1) );

			string chatText = DataManager.Instance().GetGameText(TipText);

			if(string.IsNullOrEmpty(chatText) == false)
			{	
				// Line breaks become spaces so the tip fits on one chat line. The single Replace
				// of double spaces collapses pairs only once, so three spaces become two.
				chatText = chatText.Replace("\n"," ");
				chatText = chatText.Replace("\r"," ");
				chatText = chatText.Replace("  ", " ");

				ChatUI.AddChatInfo(0,string.Empty,chatText,EChatType.EChatType_System,ECHARTUI.ENORMAL);
			}

			// The timer resets even when the key has no text, so a missing tip waits a full gap
			// before the next try.
			m_fTipTimer = 0.0f;
		}
	}

	public override void Release()
	{
		base.Release();
	}

	public void OpenShopUI(EShopType eShopType)		// 상점 오픈
	{
		m_eNowShopType = eShopType;
		
		CharacterData pData;
		// Shop types without their own branch use the default shop model.
		int nModelKind = DataManager.SHOPUNITMODEL;
		if(eShopType == EShopType.EShopType_Conquest)
			nModelKind = DataManager.CONQUESTSHOPUNITMODEL;
		else if(eShopType == EShopType.EShopType_Arena)
			nModelKind = DataManager.ARENASHOPUNITMODEL;
		else if(eShopType == EShopType.EShopType_Raid)
			nModelKind = DataManager.RAIDSHOPUNITMODEL;
		else if (eShopType == EShopType.EShopType_Guild)
			nModelKind = DataManager.GUILDSHOPUNITMODEL;

		pData = DataManager.Instance().GetCharacterData(nModelKind);

		if (pData == null)
		{
			return;
		}
		ModelInfo mi = ModelManager.Instance().GetModel(pData.pResoureceFileName);
		if (mi != null)
		{
			// Costume 1 is always preloaded, so Update can later poll IsLoadCheckModel before
			// showing the shop.
			int ncostumeID = 1;
			mi.PrepareLoadAniData(false);
			mi.PrepareLoadData(ncostumeID);
			mi.PrepareDataDefAni(ncostumeID);
		}
		
		// The shop entry reply and the UI creation call back separately, in either order.
		// OnEnterShop and OnShopUI each hide the shop, and whichever runs second registers it in
		// m_pCheckShopUI.
		JCNetworkManager.Instance.SendShopEnterReq(this.OnEnterShop, eShopType);
		if(eShopType == EShopType.EShopType_Conquest)
			UIManager.Instance().AddUI("ConquestShopUI", this.OnShopUI);
		else if(eShopType == EShopType.EShopType_Arena)
			UIManager.Instance().AddUI("ArenaShopUI", this.OnShopUI);
		else if(eShopType == EShopType.EShopType_Raid)
			UIManager.Instance().AddUI("RaidShopUI", this.OnShopUI);
		else if (eShopType == EShopType.EShopType_Guild)
			UIManager.Instance().AddUI("GuildShopUI", this.OnShopUI);
		else
			UIManager.Instance().AddUI("ShopUI", this.OnShopUI);

		// The flag is cleared after the request is sent. OnEnterShop sets it when a reply with no
		// error arrives.
		m_bRecvShopPacket = false;
	}

	public void SetPlayCoinLabel(E_PLAYCOINKIND ePlaycoinKind)
	{
		// PlayCoinLabel이 바뀔때 m_bSetFirst 값을 true로
		// 값이 바뀌면 점점커지는 Tween으로 보여지기 때문에, 
		// 기본값으로 바꿀때는 바로 변경되도록 처리
		m_ePlaycoinKind = ePlaycoinKind;
		m_bSetFirst = true;

		// The tooltip component is read from the explore sprite's parent. It is disabled for
		// explore and world arena and enabled for the other handled kinds.
		UITip pTip = m_pExploreCoinSprite.transform.parent.GetComponent<UITip>();

		if( m_ePlaycoinKind == E_PLAYCOINKIND.E_PLAYCOIN_EXPLORE)		// 탐색모드
		{
			PriceData pData = DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_ExplorePoint);
			// A size is recorded only when the explore price is not cash.
			if(pData.m_Type != ePriceType.PRICE_CASH)
				m_vOriginPlayCoinSize = m_fOriginSpriteSize[3];

			m_pExploreCoinSprite.gameObject.SetActive(false);
			m_PointSprites[3].gameObject.SetActive(true);
			m_PlusbtnSprite.gameObject.SetActive(true);

			if (pTip != null)
			{
				pTip.enabled = false;
			}
			// A gold price shows the explore coin sprite in place of the play coin icon. A cash
			// price shows the play coin icon at its stored size.
			switch(pData.m_Type)
			{
			case ePriceType.PRICE_GOLD:
				m_pExploreCoinSprite.gameObject.SetActive(true);
				m_PointSprites[3].gameObject.SetActive(false);
				break;

			case ePriceType.PRICE_CASH:
				m_PointSprites[3].spriteName = "PlayCoinIcon";
				m_PointSprites[3].transform.localScale = m_fOriginSpriteSize[3];
				break;
			}

			m_PointSprites[3].bMakePixelPerfect = true;
			m_PointSprites[3].MakePixelPerfect();
		}
		else if( m_ePlaycoinKind == E_PLAYCOINKIND.E_PLAYCOIN_ENERGY)		// 체력모드
		{
			m_pExploreCoinSprite.gameObject.SetActive(false);
			m_PointSprites[3].gameObject.SetActive(true);
			m_pMineCoinSprite.gameObject.SetActive(false);
			m_PlusbtnSprite.gameObject.SetActive(true);
			if (pTip != null)
			{
				pTip.enabled = true;
			}

			m_PointSprites[3].spriteName = "PlayCoinIcon";
			m_PointSprites[3].MakePixelPerfect();
			
			// A stored size is applied only if one was recorded (x not 0). Otherwise the icon
			// keeps its pixel-perfect size.
			if(m_vOriginPlayCoinSize.x != 0)
				m_PointSprites[3].transform.localScale = m_vOriginPlayCoinSize;
		}
		else if(m_ePlaycoinKind == E_PLAYCOINKIND.E_PLAYCOIN_MINE)
		{
			m_pExploreCoinSprite.gameObject.SetActive(false);
			m_PointSprites[3].gameObject.SetActive(false);
			// Mine mode hides the shared coin icon and shows the separate mine coin sprite.
			m_pMineCoinSprite.gameObject.SetActive(true);
			m_PlusbtnSprite.gameObject.SetActive(true);
			if (pTip != null)
			{
				pTip.enabled = true;
			}
			
			m_PointSprites[3].spriteName = "PlayCoinIcon";

			if(m_vOriginPlayCoinSize.x != 0)
				m_PointSprites[3].transform.localScale = m_vOriginPlayCoinSize;
		}
		else if(m_ePlaycoinKind == E_PLAYCOINKIND.E_PLAYCOIN_MINIGAME)
		{
			m_pExploreCoinSprite.gameObject.SetActive(false);
			m_PointSprites[3].gameObject.SetActive(true);
			m_pMineCoinSprite.gameObject.SetActive(false);
			
			m_PointSprites[3].spriteName = "PlayEventIcon";
			m_PointSprites[3].MakePixelPerfect();

			if(m_vOriginPlayCoinSize.x != 0)
				m_PointSprites[3].transform.localScale = m_vOriginPlayCoinSize;

			// The minigame hides the plus button, so its coin cannot be bought from here.
			m_PlusbtnSprite.gameObject.SetActive(false);

			
			if (pTip != null)
			{
				pTip.enabled = true;
			}
		}
		else if(m_ePlaycoinKind == E_PLAYCOINKIND.E_PLAYCOIN_WORLDARENA)
		{
			m_pExploreCoinSprite.gameObject.SetActive(false);

			m_PointSprites[3].gameObject.SetActive(true);
			// World arena does not change the mine coin sprite's visibility.
			m_PointSprites[3].spriteName = "HonorArenaIcon";
			m_PointSprites[3].MakePixelPerfect();
			if(m_vOriginPlayCoinSize.x != 0)
				m_PointSprites[3].transform.localScale = m_vOriginPlayCoinSize;

			m_PlusbtnSprite.gameObject.SetActive(true);
			if (pTip != null)
			{
				pTip.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Gathers the current values for the active coin kind, records changes through ChangePoint,
	/// advances each running tween, and writes the labels. bEffect is passed to ChangePoint as
	/// bNow, so true snaps values and only false animates them with effects.
	/// </summary>
	public void RefreshPoint(bool bEffect = true)
	{
		int iPlayCoin = 0;
		int iPlayCoinMax = 0;
		long lPlayCoinTime = 0;
		int iGamePoint = GameMoney.Instance().GamePoint;
		int iCashPoint = GameMoney.Instance().CashPoint;
		int iSocialPoint = JCNetworkManager.Instance.m_SocialPoint;

		// 월드아레나
		if(m_ePlaycoinKind == E_PLAYCOINKIND.E_PLAYCOIN_WORLDARENA)
		{
			iPlayCoin = JCNetworkManager.Instance.m_pWorldArenaInfo.m_WorldArenaCoin;
			// World arena coins have a fixed cap of 5.
			iPlayCoinMax = 5;
			lPlayCoinTime = JCNetworkManager.Instance.m_pWorldArenaInfo.m_WorldArenaCoinRecoveryTime;
		}
		else if( m_ePlaycoinKind == E_PLAYCOINKIND.E_PLAYCOIN_ENERGY)		// 체력모드
		{
			iPlayCoin = JCNetworkManager.Instance.GetEnergy();
			iPlayCoinMax = JCNetworkManager.Instance.GetEnergyMax();
			lPlayCoinTime = JCNetworkManager.Instance.GetEnergyTime();

			// While NewconquestUI is active, all four values come from the conquest data instead
			// of the usual sources.
			UIBase pUI = UIManager.Instance().GetUI("NewconquestUI");
			if( pUI != null && pUI.GetActive() == true)
			{
				JCConquestData data = JCNetworkManager.Instance.m_ConquestData;
				iGamePoint = data.iGamePoint;//gamePoint;
				iCashPoint = data.iCashPoint;//cashPoint;
				iSocialPoint = data.iSocialPoint;//socialPoint;
				iPlayCoin = data.iEnergyPoint;//energyPoint;
			}
		}
		else if (m_ePlaycoinKind == E_PLAYCOINKIND.E_PLAYCOIN_MINIGAME)
		{
			// The minigame writes its labels directly from the event UI and returns before any
			// tween logic. The event UI's two update flags are cleared once used, so each change
			// is written once.
			EventNewyearUI pEventNewyear = UIManager.Instance().GetUI("EventNewYearUI") as EventNewyearUI;
			if (pEventNewyear != null)
			{// 응모권 숫자 표시 
				if (m_PointLabels[3] != null)
				{
					m_PointLabels[3].text = pEventNewyear.m_iYutCount.ToString();
				}

				// 다이아와 골드 갱신
				if (pEventNewyear.m_bGamePointFullUpdate == true)
				{
					if (m_PointLabels[0] != null)
					{
						m_PointLabels[0].text = "" + GameMoney.Instance().CashPoint;
					}
					if (m_PointLabels[1] != null)
					{
						// The gold colour tag is chosen from the cached m_iPoints value, not from
						// the value being written.
						if (m_iPoints[(int)ePointType.GOLDPOINT] > 99999999)
						{
							m_PointLabels[1].text = "[1FFFFC]" + GameMoney.Instance().GamePoint;
						}
						else
						{
							m_PointLabels[1].text = "" + GameMoney.Instance().GamePoint;
						}
					}
					if (m_PointLabels[2] != null)
					{
						m_PointLabels[2].text = JCNetworkManager.Instance.m_SocialPoint.ToString();
					}

					pEventNewyear.m_bGamePointFullUpdate = false;
				}
				if (pEventNewyear.m_bGamePointUpdate == true)
				{
					if (m_PointLabels[0] != null)
					{
						m_PointLabels[0].text = "" + pEventNewyear.iCashPoint.ToString();
					}
					if (m_PointLabels[1] != null)
					{
						if (m_iPoints[(int)ePointType.GOLDPOINT] > 99999999)
						{
							m_PointLabels[1].text = "[1FFFFC]" + pEventNewyear.iGamePoint.ToString();
						}
						else
						{
							m_PointLabels[1].text = "" + pEventNewyear.iGamePoint.ToString();;
						}
					}
					if (m_PointLabels[2] != null)
					{
						m_PointLabels[2].text = JCNetworkManager.Instance.m_SocialPoint.ToString();
					}					
					
					pEventNewyear.m_bGamePointUpdate = false;
				}
			}

			return;
		}
		else
		{
			if (JCNetworkManager.Instance.m_pExploreMyData != null)
			{
				iPlayCoin = JCNetworkManager.Instance.m_pExploreMyData.m_ExploreCurPoint;
				lPlayCoinTime = JCNetworkManager.Instance.m_pExploreMyData.m_ExplorePointRecoveryTime;
			}
			// Explore and any other kind without its own branch use a cap of 30. If there is no
			// explore data, the coin count and recovery time stay 0.
			iPlayCoinMax = 30;
		}

		if(m_bSetFirst == true)
		{
			m_iPoints[(int)ePointType.CASHPOINT] = iCashPoint;
			m_iPoints[(int)ePointType.GOLDPOINT] = iGamePoint;
			m_iPoints[(int)ePointType.SOCIALPOINT] = iSocialPoint;
			
			// Only one of PLAYMINE and PLAYCOIN is filled, because both share the coin label.
			if(JCNetworkManager.Instance.m_bMineMapMode)		// 광산모드면
				m_iPoints[(int)ePointType.PLAYMINE] = JCNetworkManager.Instance.m_iMineCoin;
			else
				m_iPoints[(int)ePointType.PLAYCOIN] = iPlayCoin;

			m_bSetFirst = false;
		}
		else
		{
			// ChangePoint is called only when the value actually differs, so an unchanged balance
			// never restarts a tween.
			if (m_iPoints[(int)ePointType.CASHPOINT] != iCashPoint)
			{
				ChangePoint((int)ePointType.CASHPOINT, iCashPoint, bEffect);
			}
			if (m_iPoints[(int)ePointType.GOLDPOINT] != iGamePoint)
			{
				ChangePoint((int)ePointType.GOLDPOINT, iGamePoint, bEffect);
			}
			if (m_iPoints[(int)ePointType.SOCIALPOINT] != iSocialPoint)
			{
				ChangePoint((int)ePointType.SOCIALPOINT, iSocialPoint, bEffect);
			}
		
			if(JCNetworkManager.Instance.m_bMineMapMode)		// 광산모드면
			{
				if (m_iPoints[(int)ePointType.PLAYMINE] != JCNetworkManager.Instance.m_iMineCoin)
				{
					ChangePoint((int)ePointType.PLAYMINE, JCNetworkManager.Instance.m_iMineCoin, bEffect);
				} // end if
			}
			else
			{
				if (m_iPoints[(int)ePointType.PLAYCOIN] != iPlayCoin)
				{
					ChangePoint((int)ePointType.PLAYCOIN, iPlayCoin, bEffect);
				}
			}
		} // end if[else]

		// 각 포인트 변하는 시간 갱신
		for (int i = 0; i < (int)ePointType.MAX; i++)
		{
			// An idle slot shows its target directly. A running slot counts down by Time.deltaTime
			// and takes its interpolated value.
			if (m_fChangeTimes[i] == 0.0f)
			{
				m_iDisplayPoints[i] = m_iPoints[i];
			}
			else
			{
				m_fChangeTimes[i] -= Time.deltaTime;
				// GetChangePoint clamps a negative remainder to exactly 0, which the equality test
				// below depends on to restore the label's scale.
				m_iDisplayPoints[i] = GetChangePoint(i);
			}
			
			if (m_fChangeTimes[i] == 0.0f)
			{
				if (m_PointLabels[i] != null)
				{
					m_PointLabels[i].gameObject.transform.localScale = m_fOriginLabelSize[i];
				}
			}
			else
			{
				if (m_PointLabels[i] != null)
				{
					// Labels grow to 1.1 times their size while a count is running.
					m_PointLabels[i].gameObject.transform.localScale = m_fOriginLabelSize[i] * 1.1f;
				}
			}
		} // end for
		
		if (m_PointLabels[(int)ePointType.GOLDPOINT] != null)
		{
			// Gold values above 99999999 get a colour tag prefix.
			if (m_iPoints[(int)ePointType.GOLDPOINT] > 99999999)
			{
				m_PointLabels[(int)ePointType.GOLDPOINT].text = "[1FFFFC]" + m_iDisplayPoints[(int)ePointType.GOLDPOINT];
			}
			else
			{
				m_PointLabels[(int)ePointType.GOLDPOINT].text = "" + m_iDisplayPoints[(int)ePointType.GOLDPOINT];
			}
		}
		
		if (m_PointLabels[(int)ePointType.CASHPOINT] != null)
		{
			m_PointLabels[(int)ePointType.CASHPOINT].text = "" + m_iDisplayPoints[(int)ePointType.CASHPOINT];
		}
		
		if (m_PointLabels[(int)ePointType.SOCIALPOINT] != null)
		{
			m_PointLabels[(int)ePointType.SOCIALPOINT].text = "" + m_iDisplayPoints[(int)ePointType.SOCIALPOINT];
		}

		if(JCNetworkManager.Instance.m_bMineMapMode)		// 광산모드면
		{
			if (m_PointLabels[(int)ePointType.PLAYMINE] != null)
			{
				// At 10 or more mine coins the label shows a coloured count over 10. Below 10 it
				// adds the time left until the next coin.
				if(m_iPoints[(int)ePointType.PLAYMINE] >= 10)// 광산 티켓수 변경
				{
					m_PointLabels[(int)ePointType.PLAYMINE].text = "[1FFFFC]" + m_iDisplayPoints[(int)ePointType.PLAYMINE] + "[FFFFFF]/" + 10;
				}
				else
				{
					// 광산 티켓수 변경
					m_PointLabels[(int)ePointType.PLAYMINE].text = m_iDisplayPoints[(int)ePointType.PLAYMINE] + "/" + 10 + " (" + DataManager.Instance().GetRemainTimeString(JCNetworkManager.Instance.m_iMineCoinRecoveryTime) + ")";
				}
			}
		}
		else
		{
			if (m_PointLabels[(int)ePointType.PLAYCOIN] != null)
			{
				// For example, energy 12 of 30 shows "12/30 (time left)". At 30 or more, the count
				// is coloured and no time is shown.
				if(m_iPoints[(int)ePointType.PLAYCOIN] >= iPlayCoinMax)
				{
					m_PointLabels[(int)ePointType.PLAYCOIN].text = "[1FFFFC]" + m_iDisplayPoints[(int)ePointType.PLAYCOIN] + "[FFFFFF]/" + iPlayCoinMax;
				}
				else
				{
					m_PointLabels[(int)ePointType.PLAYCOIN].text = m_iDisplayPoints[(int)ePointType.PLAYCOIN] + "/" + iPlayCoinMax + " (" + DataManager.Instance().GetRemainTimeString(lPlayCoinTime) + ")";
				}
			}
		}
	}

	/// <summary>
	/// Starts a tween for one point type toward iChangeValue, or jumps straight to it when bNow is
	/// true, and spawns a 2D effect only for animated changes.
	/// </summary>
	public void ChangePoint(int iType, int iChangeValue, bool bNow = false)
	{
		int iBeginPoint = 0;

		// If a tween is already running, the delta is measured from the value currently shown, so
		// a second change continues from there.
		if (m_fChangeTimes[iType] == 0.0f)
		{
			iBeginPoint = m_iPoints[iType];
		}
		else
		{
			iBeginPoint = GetChangePoint(iType);
		}

		// Example with no tween running: 100 → 160 gives a begin of 100, a delta of 60, and 0.5
		// seconds on the clock.
		m_iChangePoints[iType] = iChangeValue - iBeginPoint;
		m_fChangeTimes[iType] = m_fChangeTime;
		// The tween's start is stored as the previous target, not as iBeginPoint.
		m_iBeginPoints[iType] = m_iPoints[iType];
		m_iPoints[iType] = iChangeValue;
		
		// bNow wipes the tween state, so the counter shows iChangeValue on the next refresh.
		if (bNow)
		{
			m_iChangePoints[iType] = 0;
			m_fChangeTimes[iType] = 0.0f;
			m_iBeginPoints[iType] = iChangeValue;
			m_iPoints[iType] = iChangeValue;
		}

		// The values are already stored at this point; a hidden icon only skips the effect.
		if (!m_PointSprites[iType].gameObject.activeInHierarchy)
			return;

		// Explore mode's coin changes never spawn an effect.
		if (iType == (int)ePointType.PLAYCOIN && m_ePlaycoinKind == E_PLAYCOINKIND.E_PLAYCOIN_EXPLORE)
			return;

		string effectName = string.Empty;

		if (!bNow)
		{
			// PLAYMINE has no effect name, so mine coin changes show no effect.
			switch ((ePointType)iType)
			{
				case ePointType.GOLDPOINT:
					effectName = "FxTopGold";
					break;

				case ePointType.CASHPOINT:
					effectName = "FxTopGem";
					break;

				case ePointType.SOCIALPOINT:
					effectName = "FxTopFriend";
					break;

				case ePointType.PLAYCOIN:
					effectName = "FxTopPlayCoin";
					break;
			}

			if (!string.IsNullOrEmpty(effectName))
			{
				var pEffect = UIManager.Instance().Create2DEffect(effectName);
				if (pEffect != null)
				{
					// The icon's position is taken relative to TopMenu, shifted by 640 and 360,
					// converted by UIManager, then offset by the parent's local position and 1 in
					// z.
					Vector3 vPos = GetUIPos(m_PointSprites[iType].gameObject, "TopMenu");
					UIManager.Instance().SetUI2DEffectPos(pEffect, new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX((int)vPos.x - 640), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY((int)vPos.y - 360), m_pParent.transform.localPosition.z + 1.0f));
				}
			}
		}	
	}

	/// <summary>
	/// Linear interpolation. With a 0.5-second duration, 0.2 seconds left, begin 100 and delta 60,
	/// the ratio is (0.5 − 0.2)/0.5 = 0.6, giving 100 + 36 = 136.
	/// </summary>
	public int GetChangePoint(int iType)
	{
		// An expired tween is clamped to 0 and returns the target, ending the animation.
		if (m_fChangeTimes[iType] <= 0.0f)
		{
			m_fChangeTimes[iType] = 0.0f;
			return m_iPoints[iType];
		}

		float fRatio = (m_fChangeTime - m_fChangeTimes[iType]) / m_fChangeTime;

		return m_iBeginPoints[iType] + (int)(m_iChangePoints[iType] * fRatio);
	}

	public void OnEnterShop(short sError)
	{
		// Any non-zero error leaves the flag false and registers nothing.
		if (sError != 0)
		{
			return;
		}

		m_bRecvShopPacket = true;
		ShopUI pShop = null;

		if(m_eNowShopType == EShopType.EShopType_Conquest)
			pShop = UIManager.Instance().GetUI("ConquestShopUI") as ShopUI;
		else if(m_eNowShopType == EShopType.EShopType_Arena)
			pShop = UIManager.Instance().GetUI("ArenaShopUI") as ShopUI;
		else if(m_eNowShopType == EShopType.EShopType_Raid)
			pShop = UIManager.Instance().GetUI("RaidShopUI") as ShopUI;
		else if (m_eNowShopType == EShopType.EShopType_Guild)
			pShop = UIManager.Instance().GetUI("GuildShopUI") as ShopUI;
		else
			pShop = UIManager.Instance().GetUI("ShopUI") as ShopUI;

		// If the shop UI already exists, it is hidden and left for Update to show once its model
		// loads. If not, OnShopUI registers it when it is created.
		if (pShop != null)
		{
			pShop.SetActive(false);
			m_pCheckShopUI = pShop;
		}
	}
	
	public void OnShopUI(UIBase pUI, int iSel)
	{
		ShopUI pShop = pUI as ShopUI;
		if( pShop == null )
		{
			return;
		}
		
		// The shop is registered only after the entry reply has arrived; before that, OnEnterShop
		// does it. Either way the new shop starts hidden.
		if( m_bRecvShopPacket == true )
		{
			m_pCheckShopUI = pShop;
		}
		pShop.SetActive(false);
	}
	
	public void SetShopStartUIEnable(ShopUI pShop)
	{
		if (pShop == null)
		{
			return;
		}
	}
	
	public void SetChatButtonActive(bool State)
	{
		// Uses the chat button cached in Create.
		m_pChatButton.gameObject.SetActive(State);
	}
}
