//=============================================================================
//	Include
//=============================================================================
using UnityEngine;
using System.Collections.Generic;

//=============================================================================
//	< ForgePopupUI >
//=============================================================================
public class ForgePopupUI : UIBase
{
	//=============================================================================
	//	Field
	//=============================================================================
	private int							m_ItemID;
	/// <summary>
	/// Counts calls to Update until the popup is removed; any positive value means closing has
	/// begun.
	/// </summary>
	protected int						m_iCloseCount;
	private int							m_PriceValue;
	private bool						m_NeedItemEnable;

	private UICheckbox[] 				m_pCheckboxGrades	= new UICheckbox[8];
	private UICheckbox[] 				m_pCheckboxPart		= new UICheckbox[5];

	//=============================================================================
	//	Public Method
	//=============================================================================
	public ForgePopupUI()
	{
	}

	public override void Create()
	{
		base.Create();
	}

	//=============================================================================
	//	Click Event
	//=============================================================================
	public override void OnClick(GameObject gs)
	{
		// Once CloseUI has started the countdown, clicks are ignored, so a ForgeUI.Creat call
		// cannot run twice.
		if( m_iCloseCount > 0 )
		{
			return;
		}
		
		if( gs == null )
			return;

		if( gs.name == "PopupCloseButton" )
		{
			// popup Close =============================================================
			CloseUI();
		}
		else if( gs.name == "PopupOKButton" )
		{
			// SetItemId sets this flag when the inventory holds enough of a billing entry's
			// material, so ForgeUI.Creat is called with a single true argument.
			if(m_NeedItemEnable == true)
			{
				UIBase popup = UIManager.Instance().GetUI("ForgeUI");
				((ForgeUI)popup).Creat(true);

				CloseUI();
			}
			else
			{
				// Otherwise the price stored by SetItemId is compared with CashPoint. For example,
				// a price of 30 against 25 points opens the shortfall popup, and this popup stays
				// open.
				if(GameMoney.Instance().CashPoint >= m_PriceValue)
				{
					UIBase popup = UIManager.Instance().GetUI("ForgeUI");
					((ForgeUI)popup).Creat(true, true);
					CloseUI();
				}
				else
				{
					UIManager.Instance().OpenPopup(null, null, string.Empty, ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, 2005);
				}
			}
		}
		else if( gs.name == "PopupOKlButton" )
		{
			// 확인 버튼 ============================================================
			UIBase popup = UIManager.Instance().GetUI("ForgeUI");
			((ForgeUI)popup).Creat(false);
			CloseUI();
		}
	}

	/// <summary>
	/// Closing does not remove the UI here. It sets a two-step countdown that Update consumes, and
	/// repeated calls return true without restarting it.
	/// </summary>
	public override bool CloseUI()
	{
		if( m_iCloseCount > 0 )
		{
			return true;
		}

		m_iCloseCount = 2;

		return true;
	}
	
	/// <summary>
	/// Each call lowers the count by one. With a count of 2, the second call after CloseUI removes
	/// the UI, clears piece textures, unloads unused assets and returns false.
	/// </summary>
	public override bool Update()
	{
		if(m_iCloseCount > 0)
		{
			m_iCloseCount--;
			if(m_iCloseCount == 0)
			{	
				UIManager.Instance().RemoveUI( "ForgePopupUI" );
				UIManager.Instance().ClearPieceTexture();
				Resources.UnloadUnusedAssets();
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// This needs m_pParent. The loops keep the last child sprite named PaymentImg and the last
	/// label named PriceLabel, and inactive children are searched too.
	/// </summary>
	public void SetItemId(int id)
	{
		if(m_pParent == null)
			return;

		UISprite paymentImg = null;
		UILabel priceLabel = null;

		UISprite[] sprites = m_pParent.GetComponentsInChildren<UISprite>(true);
		for(int i =0; i<sprites.Length; ++i)
		{
			if(sprites[i].name == "PaymentImg")
				paymentImg = sprites[i];
		}

		UILabel[] tempLabel = m_pParent.GetComponentsInChildren<UILabel>(true);
		for(int i =0; i<tempLabel.Length; ++i)
		{
			if(tempLabel[i].name == "PriceLabel")
				priceLabel = tempLabel[i];
		}

		m_ItemID = id;

		ItemEquipData pData = DataManager.Instance().GetItemEquipData(m_ItemID);
		if(pData == null)
			return;

		EUserActionType eActionType = EUserActionType.EUserActionType_None;
		// Item types other than 1 to 4 leave the action type as None for the billing lookup.
		switch(pData.iItemType)
		{
		case 1 :
			eActionType = EUserActionType.EUserActionType_FixedOptionEquipmentUpgradeWeapon;
			break;
		case 2 :
			eActionType = EUserActionType.EUserActionType_FixedOptionEquipmentUpgradeSubWeapon;
			break;
		case 3 :
			eActionType = EUserActionType.EUserActionType_FixedOptionEquipmentUpgradeArmor;
			break;
		case 4 :
			eActionType = EUserActionType.EUserActionType_FixedOptionEquipmentUpgradeAccessories;
			break;
		}
		List<BillingInfo> infoList = DataManager.Instance ().GetBillingInfo (eActionType);
		Dictionary<int, JCItemMaterial> dicTemp = JCNetworkManager.Instance.GetItemMaterialDic ();
		// Billing entries are checked in list order, and the loop stops at the first usable one.
		// That is either a material the inventory count covers, or, when the material is not in
		// the dictionary, an entry whose price item is 2005; that entry's price is then kept for
		// the OK check.
		for(int i=0; i<infoList.Count; ++i)
		{
			if(dicTemp.ContainsKey(infoList[i].m_PriceItemID) == true)
			{
				// A material that is present but short of the price is skipped. That entry then
				// gets no cash fallback.
				if(dicTemp[infoList[i].m_PriceItemID].m_Count >= infoList[i].m_PriceValue)
				{
					m_NeedItemEnable = true;
					paymentImg.spriteName = "PowderIcon";
					paymentImg.MakePixelPerfect();
					priceLabel.text = infoList[i].m_PriceString;
					break;
				}
			}
			else
			{
				if(infoList[i].m_PriceItemID == 2005)
				{
					paymentImg.spriteName = "GemIcon";
					paymentImg.MakePixelPerfect();
					priceLabel.text = infoList[i].m_PriceString;
					m_PriceValue = infoList[i].m_PriceValue;
					break;
				}
			}
		}
	}
}
