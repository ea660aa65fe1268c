/*
 * Shows a popup where the player chooses a single or ten-draw purchase for one random-box type,
 * then forwards that choice to GotchaUI. Init must run first: it stores the GotchaData, looks up
 * both prices and a ticket-item key, and fills child sprites, labels and price widgets by object
 * name. Clicks on x1/x10 go to SetGotcha, which writes the draw count, animation and open type
 * into the shared GotchaData. SetGotcha then opens a ticket popup if the player holds a matching
 * ticket, an error or shortfall popup, or a payment confirmation. Confirming reaches OnBuy, which
 * hands the data to GotchaUI and closes. Update shows a first-draw effect for Character boxes
 * until the gotcha tutorial bit is set.
 */
using UnityEngine;

public class GotchaSelectUI : UIBase
{
	/// <summary>
	/// The caller's GotchaData, stored by reference in Init; SetGotcha and Callback_AddCoinPopup
	/// write into it, and OnBuy passes the same object on to GotchaUI.
	/// </summary>
	GotchaData		m_pSelectGotchaData;
	
	/// <summary>
	/// Price entries for the single and ten-draw buttons, fetched in Init and later stored into the
	/// GotchaData by SetGotcha.
	/// </summary>
	PriceData		m_pPriceData_One;
	PriceData		m_pPriceData_Ten;
	
	/// <summary>
	/// Created by Update only after the fade completes, and destroyed by Update or CloseUI.
	/// </summary>
	protected UI2DEffect	m_pFxFirstGotcha = null;		// 처음 가챠 이펙트

	/// <summary>
	/// First UIFade found under the parent in Create; Update calls IsCompleted on it for Character
	/// boxes, so such a popup needs one.
	/// </summary>
	UIFade			m_pFade;
	/// <summary>
	/// Ticket item key for the single draw; key + 1 is the ten-draw ticket. Init sets it only for
	/// Character, Equipment and Accessory boxes, and the Normal and Premium cases leave it
	/// untouched.
	/// </summary>
	int m_iItemMaterialIndex = 0;
	
    public override void Create()
	{
		base.Create();
		
		// GetComponentsInChildren also searches the parent object itself, and only the first match
		// is kept.
		UIFade[] fades = m_pParent.GetComponentsInChildren<UIFade>();
		if(fades != null && fades.Length > 0)
		{
			m_pFade = fades[0];
		}
	}

	// 가챠 셋팅
	public void Init( GotchaData pSelectGotchaData )
	{
		// Must run before Update or OnClick, since both read m_pSelectGotchaData. It works in
		// three passes: prices and ticket key, display strings, then a walk over every descendant,
		// inactive ones included.
		m_pSelectGotchaData = pSelectGotchaData;

		
		// 영웅 뽑기
		switch(m_pSelectGotchaData.m_eERandomBoxType)
		{
		// Each box type maps to a pair of user-action price lookups, one for the single draw and
		// one for the ten-draw, both with 0 as the second argument.
		case ERandomBoxType.ERandomBoxType_Character:
			{
				m_pPriceData_One = DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_RandomBoxCharacterOne, 0);
				m_pPriceData_Ten = DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_RandomBoxCharacterTen, 0);
				m_iItemMaterialIndex = 3794;
			}
			break;
		case ERandomBoxType.ERandomBoxType_Equipment :
			{
				m_pPriceData_One = DataManager.Instance().GetUserActionPrice( EUserActionType.EUserActionType_RandomBoxEquipmentOne, 0);
				m_pPriceData_Ten = DataManager.Instance().GetUserActionPrice( EUserActionType.EUserActionType_RandomBoxEquipmentTen, 0);
				m_iItemMaterialIndex = 3796;
			}
			break;

		case ERandomBoxType.ERandomBoxType_Accessory :
			{
				m_pPriceData_One = DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_RandomBoxAccessoryOne, 0);
				m_pPriceData_Ten = DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_RandomBoxAccessoryTen, 0);
				m_iItemMaterialIndex = 3800;
			}
			break;
		case ERandomBoxType.ERandomBoxType_Normal :
			{
				m_pPriceData_One = DataManager.Instance().GetUserActionPrice( EUserActionType.EUserActionType_RandomBoxNormalOne, 0);
				m_pPriceData_Ten = DataManager.Instance().GetUserActionPrice( EUserActionType.EUserActionType_RandomBoxNormalTen, 0);
			}
			break;
			
		case ERandomBoxType.ERandomBoxType_Premium :
			{
				m_pPriceData_One = DataManager.Instance().GetUserActionPrice( EUserActionType.EUserActionType_RandomBoxPremiumOne, 0);
				m_pPriceData_Ten = DataManager.Instance().GetUserActionPrice( EUserActionType.EUserActionType_RandomBoxPremiumTen, 0);
			}
			break;
		}

		// True when the player holds at least one ticket of that key. For a Character box this
		// checks 3794 for the single draw and 3795 for the ten-draw.
		bool bCoin1 = CheckAddCoin(m_iItemMaterialIndex);
		bool bCoin10 = CheckAddCoin(m_iItemMaterialIndex + 1);
		
		// 셋팅 유아이
		Transform[] pTransforms = m_pParent.GetComponentsInChildren<Transform>(true);
		
		
		UISprite		pSprite = null;
		UILabel			pLabel = null;
		
		// These stay empty unless a case fills them; Normal and Premium set no bonus text, so the
		// Bonus object is not activated for them.
		string sGotchaIcon = string.Empty;
		string sGotchaImg = string.Empty;
		string sGotchaTitle = string.Empty;
		string sGotchaNoticeText = string.Empty;
		string sGotchaBonusText = string.Empty;
		
		switch(m_pSelectGotchaData.m_eERandomBoxType)
		{
		case ERandomBoxType.ERandomBoxType_Character:
			{
				sGotchaIcon = "IconHere";
				sGotchaImg = "ImgHere";
				sGotchaTitle = DataManager.Instance().GetGameText("GotchaUI_ItemInfo8");
				sGotchaNoticeText = DataManager.Instance().GetGameText("GotchaUI_ItemInfo1");
				sGotchaBonusText = DataManager.Instance().GetGameText("GotchaUI_ItemInfo3");
			}
			break;
		case ERandomBoxType.ERandomBoxType_Equipment :
			{
				sGotchaIcon = "IconEquip";
				sGotchaImg = "ImgEquip";
				sGotchaTitle = DataManager.Instance().GetGameText("GotchaUI_ItemInfo9");
				sGotchaNoticeText = DataManager.Instance().GetGameText("GotchaUI_ItemInfo4");
				sGotchaBonusText = DataManager.Instance().GetGameText("GotchaUI_ItemInfo5");
			}
			break;
			
		case ERandomBoxType.ERandomBoxType_Accessory :
			{
				sGotchaIcon = "IconAcc";
				sGotchaImg = "ImgAcc";
				sGotchaTitle = DataManager.Instance().GetGameText("GotchaUI_ItemInfo13");
				sGotchaNoticeText = DataManager.Instance().GetGameText("GotchaUI_ItemInfo14");
				sGotchaBonusText = DataManager.Instance().GetGameText("GotchaUI_ItemInfo15");
			}
			break;
			
		case ERandomBoxType.ERandomBoxType_Normal :
			{
				sGotchaIcon = "IconNormal";
				sGotchaImg = "ImgNormal";
				sGotchaTitle = DataManager.Instance().GetGameText("GotchaUI_ItemInfo11");
				sGotchaNoticeText = DataManager.Instance().GetGameText("GotchaUI_ItemInfo6");
			}
			break;
			
		case ERandomBoxType.ERandomBoxType_Premium :
			{
				sGotchaIcon = "IconPremium";
				sGotchaImg = "ImgPremium";
				sGotchaTitle = DataManager.Instance().GetGameText("GotchaUI_ItemInfo10");
				sGotchaNoticeText = DataManager.Instance().GetGameText("GotchaUI_ItemInfo7");
			}
			break;
		}
		
		// A child is tested as a UISprite first, then as a UILabel, and only otherwise by its
		// transform name. A sprite or label named "x1" therefore never reaches SetPrice.
		for(int i=0 ; i<pTransforms.Length ; ++i)
		{
			pSprite = pTransforms[i].GetComponent<UISprite>();
			if(pSprite != null)
			{
				if(pSprite.name == "GotchaIcon")
				{
					pSprite.spriteName = sGotchaIcon;
				}
				else if(pSprite.name == "GotchaImg")
				{
					pSprite.spriteName = sGotchaImg;
				}
			}
			else
			{
				pLabel = pTransforms[i].GetComponent<UILabel>();
				if(pLabel != null)
				{
					switch(pLabel.name)
					{
					case "TitleLabel":
						{
							pLabel.text = sGotchaTitle;
						}
						break;
						
					case "SelectInfoLabel":
						{
							pLabel.text = sGotchaNoticeText;
						}
						break;
						
					case "x10BonusLabel":
						{
							pLabel.text = sGotchaBonusText;
						}
						break;
					}
				}
				else
				{
					// Plain container objects named x1/x10 get their currency icon and amount from
					// SetPrice, each with its own price and ticket flag.
					switch(pTransforms[i].name)
					{
					case "x1":
						{
							SetPrice(pTransforms[i], m_pPriceData_One, bCoin1);
						}
						break;
						
					case "x10":
						{
							SetPrice(pTransforms[i], m_pPriceData_Ten, bCoin10);
						}
						break;
						
					case "Bonus":
						{
							if(!string.IsNullOrEmpty(sGotchaBonusText))
							{
								// Bonus is only switched on here, never off, so it keeps whatever
								// active state it had when the bonus text is empty.
								pTransforms[i].gameObject.SetActive(true);
							}
						}
						break;
					}
				}
			}
		}

		// Second pass over all sprites, inactive ones included, assigning the same per-box-type
		// icon and image names as the first pass.
		UISprite[] pSprites = m_pParent.GetComponentsInChildren<UISprite>(true);
		int nSize = pSprites.Length;
		for(int i=0 ; i< nSize ; ++i)
		{
			if(pSprites[i].name == "GotchaIcon")
			{
				switch(m_pSelectGotchaData.m_eERandomBoxType)
				{
					case ERandomBoxType.ERandomBoxType_Character:
						{
							pSprites[i].spriteName = "IconHere";
							break;
						}
					case ERandomBoxType.ERandomBoxType_Equipment:
						{
							pSprites[i].spriteName = "IconEquip";
							break;
						}
					case ERandomBoxType.ERandomBoxType_Accessory:
						{
							pSprites[i].spriteName = "IconAcc";
							break;
						}
					case ERandomBoxType.ERandomBoxType_Normal:
						{
							pSprites[i].spriteName = "IconNormal";
							break;
						}
					case ERandomBoxType.ERandomBoxType_Premium:
						{
							pSprites[i].spriteName = "IconPremium";
							break;
						}
				}
			}
			else if(pSprites[i].name == "GotchaImg")
			{
				switch(m_pSelectGotchaData.m_eERandomBoxType)
				{
					case ERandomBoxType.ERandomBoxType_Character:
						{
							pSprites[i].spriteName = "ImgHere";
							break;
						}
					case ERandomBoxType.ERandomBoxType_Equipment:
						{
							pSprites[i].spriteName = "ImgEquip";
							break;
						}
					case ERandomBoxType.ERandomBoxType_Accessory:
						{
							pSprites[i].spriteName = "ImgAcc";
							break;
						}
					case ERandomBoxType.ERandomBoxType_Normal:
						{
							pSprites[i].spriteName = "ImgNormal";
							break;
						}
					case ERandomBoxType.ERandomBoxType_Premium:
						{
							pSprites[i].spriteName = "ImgPremium";
							break;
						}
				}
			}
		}
	}
	
	void SetPrice(Transform pTrans, PriceData pPriceData, bool bAddCoin)
	{
		// Walks every descendant of one x1/x10 container. It sets the GemIcon sprite from the
		// currency type and the TenPremiumPriceLabel text from the price amount.
		Transform[] pTransforms = pTrans.GetComponentsInChildren<Transform>(true);
		
		UISprite		pSprite = null;
		UILabel			pLabel = null;
		
		for(int i=0 ; i<pTransforms.Length ; ++i)
		{
			switch(pTransforms[i].name)
			{
			case "GemIcon":
				{
					pSprite = pTransforms[i].GetComponent<UISprite>();
					if(pSprite == null)
						break;
					
					// Only Money and Friend currencies change the sprite name; any other type
					// keeps the current name but is still resized below.
					switch((EUserMoney)pPriceData.m_Type)
					{
					case EUserMoney.EUserMoney_Money:
						{
							// When a ticket is held, the gem icon is replaced by a key icon. Its
							// name is a box-type prefix plus "1" for the x1 container and "2" for
							// any other; for example, Equipment on x10 gives "KeyEquip2".
							if (bAddCoin)
							{
								string sRep = string.Empty;
								switch(m_pSelectGotchaData.m_eERandomBoxType)
								{
								case ERandomBoxType.ERandomBoxType_Character :
									sRep = "KeyHero";
									break;
								case ERandomBoxType.ERandomBoxType_Equipment :
									sRep = "KeyEquip";
									break;
								case ERandomBoxType.ERandomBoxType_Accessory :
									sRep = "KeyAcc";
									break;
								}

								sRep += (pTrans.name == "x1") ? "1" : "2";
								pSprite.spriteName = sRep;
							}
							else
							{
								pSprite.spriteName = "GemIcon";
							}
						}
						break;
						
					case EUserMoney.EUserMoney_Friend:
						{
							pSprite.spriteName = "FriendIcon";
						}
						break;
					}
					// Resizes the sprite to the native size of the sprite just assigned.
					pSprite.MakePixelPerfect();
				}
				break;
				
			case "TenPremiumPriceLabel":
				{
					pLabel = pTransforms[i].GetComponent<UILabel>();
					if(pLabel == null)
						break;

					// With a ticket the label shows 1 instead of the currency amount.
					if (bAddCoin)
						pLabel.text = "" + 1;
					else
						pLabel.text = "" + pPriceData.m_Amount;
				}
				break;
			}
		}
	}
	
	public override bool Update()
	{
		
		// The first-draw effect applies only to Character boxes. It is created once, after the
		// fade finishes, while no tutorial is visible and the gotcha tutorial bit is clear. It is
		// offset from the parent's local position by -0.37 on x and +0.26 on y, and destroyed once
		// either condition stops holding.
		if(m_pSelectGotchaData.m_eERandomBoxType == ERandomBoxType.ERandomBoxType_Character)
		{
			if ( !TutorialManager.IsVisible() && ( JCNetworkManager.Instance.m_Tutorial & TUTORIAL_EVENT.TUTORIAL_GOTCHA) == 0 )
			{
				if ( m_pFade.IsCompleted() && m_pFxFirstGotcha == null )
				{
					m_pFxFirstGotcha = UIManager.Instance().Create2DEffect("FxFirstGotcha", true);
					if (m_pFxFirstGotcha != null)
					UIManager.Instance().SetUI2DEffectPos(m_pFxFirstGotcha,
														  new Vector3(m_pParent.transform.localPosition.x - 0.37f,
														  m_pParent.transform.localPosition.y + 0.26f,
														  m_pParent.transform.localPosition.z));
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
		
		return base.Update();
	}

	public override void OnClick(GameObject gs)
	{		

		// Dispatches by button object name; base.OnClick runs for every click, including after
		// CloseUI.
		switch(gs.name)
		{
		case "PopupCloseButton":
			{
				CloseUI();
			}
			break;
			
		case "x1Button":
			{
				SetGotcha(1, m_pPriceData_One);
			}
			break;
			
		case "x10Button":
			{
				SetGotcha(10, m_pPriceData_Ten);
			}
			break;
		}
		
		base.OnClick(gs);
	}

	public bool CheckAddCoin(int iItemMaterial)
	{
		JCItemMaterial pItemMaterial = JCNetworkManager.Instance.GetItemMaterialInfo(iItemMaterial);
		// Returns false both when the material is unknown and when its count is zero.
		if (null != pItemMaterial && pItemMaterial.m_Count > 0)
			return true;
		else
			return false;
	}

	public void Callback_AddCoinPopup(UIBase pUi, int nSel)
	{
		// UIManager calls this with the created popup and the ticket key that SetGotcha passed to
		// AddUI. It fills a CoinPopupInfo whose confirm callback is PopupCallBack_BuyItem, so
		// accepting leads to OnBuy.
		if (null == pUi)
			return;

		string title = string.Empty;
		string text = string.Empty;
		string icon = string.Empty;

		if (m_pSelectGotchaData.m_eERandomBoxType == ERandomBoxType.ERandomBoxType_Equipment)
		{
			title = DataManager.Instance().GetGameText("GotchaUI_ItemInfo9");
			text = DataManager.Instance().GetGameText("AddCoin_Equip_Popup_Text");
			icon = "KeyEquip";
		}
		else if (m_pSelectGotchaData.m_eERandomBoxType == ERandomBoxType.ERandomBoxType_Character)
		{
			title = DataManager.Instance().GetGameText("GotchaUI_ItemInfo8");
			text = DataManager.Instance().GetGameText("AddCoin_Hero_Popup_Text");
			icon = "KeyHero";
		}
		else if (m_pSelectGotchaData.m_eERandomBoxType == ERandomBoxType.ERandomBoxType_Accessory)
		{
			title = DataManager.Instance().GetGameText("GotchaUI_ItemInfo13");
			text = DataManager.Instance().GetGameText("AddCoin_Acc_Popup_Text");
			icon = "KeyAcc";
		}

		// m_iItemCnt was set by SetGotcha. For example, a Character ten-draw gives icon "KeyHero2"
		// and switches the open type to EOpenType_Ticket_Ten, replacing the EOpenType_Ten that
		// SetGotcha wrote.
		if (m_pSelectGotchaData.m_iItemCnt == 1)
		{
			icon += "1";
			m_pSelectGotchaData.m_eOpenType = EOpenType.EOpenType_Ticket_One;
		}
		else
		{
			icon += "2";
			m_pSelectGotchaData.m_eOpenType = EOpenType.EOpenType_Ticket_Ten;
		}

		if (text != null && text != string.Empty)
		{
			// Fills the first format placeholder of the popup text with the draw count, for
			// example "10".
			text = string.Format(text, m_pSelectGotchaData.m_iItemCnt.ToString());
		}

		AddCoinPopupUI.CoinPopupInfo coinPopupInfo = new AddCoinPopupUI.CoinPopupInfo();

		JCItemMaterial pItemMaterial = JCNetworkManager.Instance.GetItemMaterialInfo(nSel);
		coinPopupInfo.m_Title = title;
		coinPopupInfo.m_Text = text;
		coinPopupInfo.m_iItemKey = nSel;
		coinPopupInfo.callback = PopupCallBack_BuyItem;
		coinPopupInfo.m_PriceIcon = icon;
		// The popup price is the number of tickets the player holds, or 0 if the material is
		// unknown.
		coinPopupInfo.m_iPrice = (null != pItemMaterial) ? pItemMaterial.m_Count : 0;

		AddCoinPopupUI pAddCoinPopupUI = pUi as AddCoinPopupUI;
		if (null != pAddCoinPopupUI)
		{
			pAddCoinPopupUI.PushPopupInfo(coinPopupInfo);
		}
	}
	
	
	public void SetGotcha(int nItemCnt, PriceData pPrice)
	{
		// Starts from the single-ticket key and adds one for a ten-draw. The GotchaData fields are
		// written before any branching, so the ticket popup callback and OnBuy see the chosen
		// count, price, animation and open type.
		int nItemMaterialKey = m_iItemMaterialIndex;

		if(nItemCnt == 1)
		{
			m_pSelectGotchaData.m_eAniType	= eAniType.eAni_Skill3;
			m_pSelectGotchaData.m_eOpenType	= EOpenType.EOpenType_One;
		}
		else
		{
			m_pSelectGotchaData.m_eAniType	= eAniType.eAni_Skill4;
			m_pSelectGotchaData.m_eOpenType	= EOpenType.EOpenType_Ten;
			++nItemMaterialKey;
		}
		m_pSelectGotchaData.m_iItemCnt			= nItemCnt;
		m_pSelectGotchaData.m_pPriceData		= pPrice;

		// A held ticket takes precedence over currency: no price check or payment popup happens on
		// this path.
		if (CheckAddCoin(nItemMaterialKey))
		{
			UIManager.Instance().AddUI("AddCoinPopupUI", Callback_AddCoinPopup, nItemMaterialKey);
			return;
		}

		// Friend-point draws skip confirmation: with enough social points OnBuy runs at once,
		// otherwise an error popup is shown.
		if((EUserMoney)pPrice.m_Type == EUserMoney.EUserMoney_Friend)
		{
			if ( JCNetworkManager.Instance.m_SocialPoint < pPrice.m_Amount )
			{
				UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("EErrorType_NotEnoughSocialPoint"), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0);
			}
			else
			{
				OnBuy();
			}
		}
		else
		{
			string	strBuyGotchaCountMsg = string.Empty;
			
			if(nItemCnt == 1)
				strBuyGotchaCountMsg = DataManager.Instance().GetGameText("GotchaUI_PopupBuy1Gatcha");
			else
				strBuyGotchaCountMsg = DataManager.Instance().GetGameText("GotchaUI_PopupBuy10Gatcha");
			
			// A cash shortfall opens the money popup with no callback, so nothing further happens
			// here. Otherwise the payment popup's OK leads to OnBuy through PopupCallBack_BuyItem.
			if(GameMoney.Instance().CashPoint < pPrice.m_Amount)
			{
				UIManager.Instance().OpenPopup(null, 
					null, 
					string.Empty, 
					ePopupType.ePopup_EnoughMoney,
					ePopupButtonType.eOKCancel,
					(int)EUserMoney.EUserMoney_Money,
					0);
			}
			else
			{
				UIManager.Instance().OpenPopup(PopupCallBack_BuyItem, 
					null, 
					strBuyGotchaCountMsg, 
					ePopupType.ePopup_Payment,
					ePopupButtonType.eOKCancel,
					pPrice.m_Type,
					pPrice.m_Amount);
			}
		}
	}

	public void PopupCallBack_BuyItem(bool bOk)
	{
		// On cancel the popup stays open, and the GotchaData keeps the fields SetGotcha wrote.
		if(!bOk)
			return;

		OnBuy();
	}
	
	public void OnBuy()
	{
		GotchaUI pGotchaUI = (GotchaUI)UIManager.Instance().GetUI("GotchaUI");
		// If GotchaUI is not registered, this returns without closing the popup.
		if(pGotchaUI == null)
			return;
		
		pGotchaUI.SetGotchaDataSetting(m_pSelectGotchaData);
		
		CloseUI();
	}

	public override bool CloseUI()
	{
		// Removes the popup from the manager and destroys the first-draw effect so it does not
		// outlive the popup, then runs the base close.
		UIManager.Instance().RemoveUI("GotchaSelectUI");
		
		if ( m_pFxFirstGotcha != null )
		{
			UIManager.Instance().Destroy2DEffect(m_pFxFirstGotcha);
			m_pFxFirstGotcha = null;
		}
		
		return base.CloseUI();
	}
}
