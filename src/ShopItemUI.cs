/*
 * Runs a shop purchase dialog for one item. Create finds the three description panels by child
 * name under m_pParent. SetShopItemInfo must run after Create. It stores the index, payment type
 * and price, picks the panel to show from the item group, and fills in the title, description,
 * owned count, price, equipment details, stat lines and payment icon. OnClick then closes the
 * dialog, or on the buy button checks the balance for the two currencies it knows and asks the
 * owning ShopUI to send the purchase for the stored index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopItemUI : UIBase
{
    /// <summary>
    /// The values double as indexes into m_pPanel, so their order must match the slots filled in
    /// Create; E_PanelMaxCnt is the panel count used to loop over them.
    /// </summary>
    public 	enum 	E_DESCRIP_PANEL							// 정보 패널
	{
		E_SourcePanel 		= 0,							// 재료
		E_SummonPanel,										// 소환서
		E_EquipPanel,										// 장비

		E_PanelMaxCnt,
	};

    /// <summary>
    /// This index is handed back unchanged to ShopUI.SendBuy; it is whatever iCount the caller
    /// passed to SetShopItemInfo.
    /// </summary>
    private int m_iShopIndex;
    /// <summary>
    /// Type id and price are copied from the shop item data; OnClick compares m_iPayment against
    /// the balance chosen by m_iPaymentType.
    /// </summary>
    private int m_iPaymentType;
    private int m_iPayment;
    /// <summary>
    /// This shop receives the buy request; when it is null the buy button does nothing after the
    /// balance check.
    /// </summary>
    private ShopUI m_pTargetShop;
    private GameObject[] m_pPanel = new GameObject[3];       // 0: Source 1: Summon  2: Equip

    public ShopItemUI()
    {
    }

    public override void Create()
    {
        base.Create();
        // Without a parent there is no widget tree to search, so the panel slots stay unset.
        if (m_pParent == null)
            return;

        // Passing true includes inactive children, which matters because the panels are switched
        // off and on later; if several children share a name, the last one found wins.
        Transform[] pChild = m_pParent.GetComponentsInChildren <Transform>(true);

        int i = 0;
        for (i = 0; i < pChild.Length; i++)
        {
            if (pChild[i].name == "SourcePanel")
                m_pPanel[0] = pChild[i].gameObject;
			else if (pChild[i].name == "SummonPanel")
                m_pPanel[1] = pChild[i].gameObject;
			else if (pChild[i].name == "EquipPanel")
                m_pPanel[2] = pChild[i].gameObject;

        }
    }
    
    public override bool Update()
    {
        return base.Update();
    }
   
    public override void Release()
    {
        base.Release();
    }
    
    public override bool CloseUI()
    {       
        // Removes the dialog under the same name the close buttons use before the base close logic
        // runs.
        UIManager.Instance().RemoveUI("ShopItemUI");
        return base.CloseUI();
    }
    
    public override void OnClick(GameObject gs)
    {
        if (gs == null) return;

        if (gs.name == "CloseButton" || gs.name == "CancelButton")
        {
            UIManager.Instance().RemoveUI("ShopItemUI");
        }
        else if (gs.name == "BuyButton")
        {
            // Type 2005 is checked against CashPoint; with too little, a not-enough-money popup
            // carrying the same type id opens and the buy is abandoned, e.g. price 300 with
            // CashPoint 250 shows the popup and returns.
            if (m_iPaymentType == 2005)         // 젬이
            {
                if (GameMoney.Instance().CashPoint < m_iPayment)
                {
                    UIManager.Instance().OpenPopup(null, null, string.Empty,
                           ePopupType.ePopup_EnoughMoney, 
						   ePopupButtonType.eOKCancel,
						   2005);
                 
                    return;
                }
            }
            else if (m_iPaymentType == 2004)         // 골드가
            {
                // Type 2004 is checked against GamePoint the same way; any other payment type
                // skips the balance check and goes straight to the buy request.
                if (GameMoney.Instance().GamePoint < m_iPayment)
                {
                    UIManager.Instance().OpenPopup(null, null, string.Empty,
					           ePopupType.ePopup_EnoughMoney,
						       ePopupButtonType.eOKCancel,
						       2004);

                    return;
                }
            }

            // Reached when the balance is at least the price (equal amounts pass) or the type has
            // no check; the request carries only the stored shop index.
            if (m_pTargetShop != null)
            {
                m_pTargetShop.SendBuy(m_iShopIndex);
            }
        }
    }

    /// <summary>
    /// Must be called after Create, since it indexes m_pPanel and searches m_pParent directly.
    /// </summary>
    public void SetShopItemInfo(int iCount, DB_SHOP_ITEM_DATA shopItem, ShopUI pUI)
    {
        m_pTargetShop = pUI;

        m_iShopIndex = iCount;
        
        m_iPaymentType = shopItem.m_PaymentTID;
        m_iPayment = shopItem.m_PaymentAmount;   
       
        int i = 0;
        int j = 0;
        UITextureInfo uiTex = null;
		// If the item is not found, the source panel is shown, the title and description keep
		// their existing text and the count label is cleared.
		ItemBase item = DataManager.Instance().GetItemData(shopItem.m_ItemTID);
        if (item != null)
        {
            uiTex = UIManager.Instance().GetUITex(item.GetIconFileName(false, true, 1) );
        }

		E_DESCRIP_PANEL Ctype = E_DESCRIP_PANEL.E_SourcePanel;
        ItemEquipData EqItem = null;
		ItemUpgradeRequirementData upgradeStoneItem = null;
		// All panels are hidden first so that only the one chosen below ends up visible.
		for (i = 0; i < (int)E_DESCRIP_PANEL.E_PanelMaxCnt; i++)
		{
            m_pPanel[i].gameObject.SetActive(false);
        }
        // 미리 꺼 놓고     
        if (item != null)
        {
            // Summon items get the summon panel and equipment gets the equip panel; upgrade
            // materials and every other group fall back to the source panel, with upgrade items
            // also kept for their stat lines.
            if (item.iItemGroup == (int)DataManager.DEFINE_ITEM_TYPE.Summon)            // 소환서
            {
                Ctype = E_DESCRIP_PANEL.E_SummonPanel;
            }
            else if (item.iItemGroup == (int)DataManager.DEFINE_ITEM_TYPE.Upgrade )		// 강화 재료
            {
                // The as cast gives null if the data object is not that type, and then the upgrade
                // stat lines below are skipped.
                upgradeStoneItem = item as ItemUpgradeRequirementData;      
            }
            else if (item.iItemGroup == (int)DataManager.DEFINE_ITEM_TYPE.Equipment)	// 장비
            {     
                EqItem = item as ItemEquipData;
            	Ctype = E_DESCRIP_PANEL.E_EquipPanel;
			}
        }

        m_pPanel[(int)Ctype].gameObject.SetActive(true);

		SetIconUI(item, m_pParent, 0, 0, 0, shopItem.m_ItemCount, 1, null);

        // 라벨작업
        UILabel[] pLabel = m_pParent.GetComponentsInChildren<UILabel>();

		for (i=0; i<pLabel.Length; i++)
        {
            if (pLabel[i].name == "SlotTitleLabel")
            {
                if (item != null)
                {   
                    pLabel[i].text = item.GetItemColorName();  
              	}
            }
            else if (pLabel[i].name == "SlotDescriptionLabel")
            {
                if (item != null)
                {    
                    pLabel[i].text = item.pItemDescription;
                }
            }
            else if (pLabel[i].name == "ItemCountLabel")
            {
                // 현재 보유량
                string owneCount = DataManager.Instance().GetGameText("OwnItem" );  // 보유 : {0}
               
                if (item == null)
                    pLabel[i].text = string.Empty;
                // 소모재료
                else if (item.iItemGroup == (int)DataManager.DEFINE_ITEM_TYPE.Upgrade || 
                    item.iItemGroup == (int)DataManager.DEFINE_ITEM_TYPE.Summon || 
                    item.iItemGroup == (int)DataManager.DEFINE_ITEM_TYPE.Quest)
                {
                    // Upgrade, summon and quest items are counted from the material record for
                    // this item id; no record means zero owned.
                    JCItemMaterial itemData = JCNetworkManager.Instance.GetItemMaterialInfo(shopItem.m_ItemTID);
                    
                    if (itemData == null)
                    {
                        if (owneCount != null)
                            pLabel[i].text = string.Format(owneCount, 0);
                        else
                            pLabel[i].text = "0";
                    }
                    else
                    {
                        if (owneCount != null)
						    pLabel[i].text = string.Format(owneCount, itemData.m_Count);
                        else
                            pLabel[i].text = itemData.m_Count.ToString();
                    }
				                    
                }
                else if(item.iItemGroup == (int)DataManager.DEFINE_ITEM_TYPE.Equipment)
                {
                    // 보유장비창에 있는걸 찾아온다.
                    Dictionary<int, JCItemEquip> pMatdata = JCNetworkManager.Instance.GetEquipItemMaterialDic();

                    // Each equipment entry whose id matches counts as one, e.g. two matching
                    // entries give an owned count of 2.
                    int iItemCount = 0;
                    foreach (JCItemEquip equipitemData in pMatdata.Values)
					{
                        if (equipitemData.m_TID == shopItem.m_ItemTID)
                            ++iItemCount;
                    }

                    if (owneCount != null)
                        pLabel[i].text = string.Format(owneCount, iItemCount);
                    else
                        pLabel[i].text = "0";
                }
                else
                    pLabel[i].text = string.Empty;

            }   
            else if (pLabel[i].name == "PriceLabel")            // 가격
            {
                // Shows the raw stored price with no formatting; the currency is shown by the
                // payment sprite set below.
                pLabel[i].text = this.m_iPayment.ToString();
            }
        }

        // This second pass covers only the visible panel and includes inactive labels, so the stat
        // lines can be switched back on.
        pLabel = m_pPanel[(int)Ctype].GetComponentsInChildren<UILabel>(true);

        for (i = 0; i < pLabel.Length; i++)
        {
            // Equipment labels keep their existing text when EqItem is null; an equipment type
            // outside the four listed also leaves the parts label unchanged.
            if (pLabel[i].name == "EquipPartsLabel")
            {
                if (EqItem != null)
                {
                    // 무기
	    			if (EqItem.iItemType == (int)DataManager.EQUIP_TYPE_INDEX.EQUIP_WEAPON)
		    		{
			    		pLabel[i].text = DataManager.Instance().GetGameText("Weapon");
				    }
                    // 갑옷
                    else if (EqItem.iItemType == (int)DataManager.EQUIP_TYPE_INDEX.EQUIP_ARMOR)
				    {
					    pLabel[i].text = DataManager.Instance().GetGameText("Armor");
				    }
                    // 방패
                    else if (EqItem.iItemType == (int)DataManager.EQUIP_TYPE_INDEX.EQUIP_SUBWEAPON)
				    {
					    pLabel[i].text = DataManager.Instance().GetGameText("SubWeapon");
				    }
                    // 반지
                    else if (EqItem.iItemType == (int)DataManager.EQUIP_TYPE_INDEX.EQUIP_ACCESSORY)
                    {
                        pLabel[i].text = DataManager.Instance().GetGameText("Accessory");
                    }
                }
            }
            else if (pLabel[i].name == "RequiredLevelLabel")
            {
                if (EqItem != null)
                {
						// 착용에 필요한 레벨
                    if (EqItem.iReqLevel > 0 )
                        pLabel[i].text = DataManager.Instance().GetGameText("EquipLevel") + " : " + EqItem.iReqLevel;
                    else
                        pLabel[i].text = string.Empty;
                }
            }
            else if (pLabel[i].name == "RequiredClassLabel")
            {
                if (EqItem != null )
                {

                    // 장착가능한 클래스
                    pLabel[i].text = DataManager.Instance().GetEquipSubJobString(EqItem.iReqSubJob);
                }
            }
            else
            {
                // Every label named StatLabel1 to StatLabel5 is hidden first, so a stat line stays
                // visible only if a branch below fills it.
                for (j = 0; j < 5; j++)
                {
                    if (pLabel[i].name == "StatLabel" + (j + 1))
                    {
                        pLabel[i].gameObject.SetActive(false);
                    }
                }

                // Equipment shows up to three default options, StatLabel1 to StatLabel3 matching
                // m_DefaultOption[0] to [2]; an option type of zero or less leaves that line
                // hidden. Option 1 with type 5 and base 40 shows the stat name for 5, then " :
                // 40".
                for (j = 0; j < 3; j++)
                {
                    if (pLabel[i].name == "StatLabel" + (j + 1) && EqItem != null)
                    {
                        if (shopItem.m_DefaultOption[j].m_Type > 0 )
                        {
                            pLabel[i].text = "[FFFFFF]" + DataManager.Instance().GetStatString(shopItem.m_DefaultOption[j].m_Type) + " : " + shopItem.m_DefaultOption[j].m_Base;

                            pLabel[i].gameObject.SetActive(true);
                        }
                    }
                }

                if (upgradeStoneItem != null)
                {
                    // Upgrade materials use up to five slots, pairing StatLabelN with iStatType
                    // and iStatBaseValue at index N-1, with the value after a plus sign in a
                    // separate NGUI colour code.
                    for (j = 0; j < 5; j++)
                    {
                        if (pLabel[i].name == "StatLabel" + (j + 1) && upgradeStoneItem != null)
                        {
                            if (upgradeStoneItem.iStatType[j] > 0 )
                            {
                                pLabel[i].text = "[FFFFFF]" + DataManager.Instance().GetStatString(upgradeStoneItem.iStatType[j]) + " [ffbd29]+" + upgradeStoneItem.iStatBaseValue[j];
                                pLabel[i].gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }

        }
    
        // 이미지 작업
        UISprite[] pSprite = m_pParent.GetComponentsInChildren<UISprite>(true);

		for (i=0; i<pSprite.Length; i++)
		{
            if (pSprite[i].name == "PaymentImg")
            {
                // Maps the payment type id to an icon name; an id not listed keeps the sprite's
                // current image but still gets resized.
                if (shopItem.m_PaymentTID == 2004)          // 골드
                    pSprite[i].spriteName = "GoldIcon";
                else if (shopItem.m_PaymentTID == 2005 )    // 젬
                    pSprite[i].spriteName = "GemIcon";
                else if (shopItem.m_PaymentTID == 2009)
                    pSprite[i].spriteName = "ConquestIcon";
                else if (shopItem.m_PaymentTID == 2007)
                    pSprite[i].spriteName = "ArenaIcon";
                else if (shopItem.m_PaymentTID == 2008)
                    pSprite[i].spriteName = "RaidIcon";
				else if (shopItem.m_PaymentTID == 3394)
					pSprite[i].spriteName = "GuildPointIcon";

				// Resizes the sprite to match the pixel size of its new image.
				pSprite[i].bMakePixelPerfect = true;
                pSprite[i].MakePixelPerfect();
            }
        }
	}
}
