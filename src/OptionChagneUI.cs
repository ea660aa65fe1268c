/*
 * Shows an equipment item's current default options and runs option-change requests with a timed
 * result animation. SetOptionChange resolves the item and calls SetData, which classifies the
 * options, binds widgets by name, fills the labels and sets the price through RefreshOptionData.
 * RequestOptionChange sends the request. On success, OnResultOptionChange starts the animation
 * that Update drives through PlayEvent, and SetNewData then shows the values in new_ItemInfo.
 * SetNewOptionData must fill new_ItemInfo before SetNewData runs. From the second run on, a
 * half-second lead-in first shows the previous result as the current one.
 */
using UnityEngine;

public class OptionChagneUI : UIBase
{
    /// <summary>
    /// Sent as the item ID. It holds iItem + 1 for a character's equipment slot and the raw iItem
    /// for an inventory item.
    /// </summary>
    private int m_EquipItemID = 0;
	private int m_CharacterID = 0;

	/// <summary>
	/// Set by FindOptionDataCount. It makes RequestOptionChange show a notice instead of sending.
	/// </summary>
	private bool m_bOptionChangeBlock = false;
	/// <summary>
	/// True while the result animation plays. It blocks new requests, the close button and the
	/// confirm button.
	/// </summary>
	private bool m_bEvent = false;
	/// <summary>
	/// Keeps SetNewData to a single call per animation.
	/// </summary>
	private bool m_bSettingData = false;
	/// <summary>
	/// Set when an animation finishes and never cleared. Later runs use the lead-in, the big light
	/// effect and the second sound.
	/// </summary>
	private bool m_bReplay = false;
	private PriceData m_pCurruntData;
	private JCItemMaterial m_pCurruntItem;
	/// <summary>
	/// Counts refreshes that found a change ticket. When tickets run out, a notice is shown once
	/// and the count resets.
	/// </summary>
	private int m_iTicketCount = 0;
	/// <summary>
	/// Counts non-zero default option TIDs. RefreshOptionData writes hint text only for the first
	/// m_iOptionCount slots.
	/// </summary>
	private int m_iOptionCount = 0;

	private UISprite m_pSpriteTicket;
	private UILabel m_pLabelNowTitle;
	private UILabel m_pLabelNextTitle;
	private UILabel m_pLabelPrice;

	/// <summary>
	/// fDelay times the replay lead-in, and fTime times the main animation.
	/// </summary>
	private float fDelay = 0.0f;
	private float fTime = 0.0f;
	private string m_strItemName;

	/// <summary>
	/// Value names are used in the text key "Change_Option_{name}". S or R depends on whether the
	/// first probability row has a value range (min differs from max). 1 or 2 depends on whether
	/// there is one candidate row or more.
	/// </summary>
	public enum eOptionChangeType : int
	{
		Sgrade1 = 0,
		Sgrade2,
		Rgrade1,
		Rgrade2,
		MAX,
	};

	private eOptionChangeType[] prev_ItemType = new eOptionChangeType[3];
	private DB_EQUIPMENT_OPTION_DATA[] prev_ItemDefault = new DB_EQUIPMENT_OPTION_DATA[3];
	/// <summary>
	/// Snapshots of the previous and latest server results. SetNewOptionData moves the latest into
	/// the previous slot.
	/// </summary>
	private DB_EQUIPMENT_DATA prev_ItemInfo = new DB_EQUIPMENT_DATA();
	private DB_EQUIPMENT_DATA new_ItemInfo = new DB_EQUIPMENT_DATA();
	private UILabel[] m_pLabelStatNow = new UILabel[3];
	private UILabel[] m_pLabelStatNew = new UILabel[3];
	private GameObject m_pEffectOptionChange;
	private GameObject m_pEffectOptionChangeClone;
	private GameObject m_pEffectLight_Big;
	private GameObject m_pEffectLight_BigClone;
	private GameObject m_pEffectLight_Back;

	private EItemRankType curruntItemRank;

	/// <summary>
	/// With 2.5, the PlayEvent thresholds become 1.5 s (set data) and 2.0 s (reveal).
	/// </summary>
	private float fEffectEndTime = 2.5f;

	private int priceType;

    public OptionChagneUI()
	{
	}

    public override void Create()
	{
		base.Create();
		
		// Passing true includes inactive objects, so effect templates that are turned off are
		// found too.
		Transform[] meshes = m_pParent.GetComponentsInChildren<Transform>(true);
		
		for (int i = 0; i < meshes.Length; i++)
		{
			// Both the name and the parent name must match, so objects with the same name under
			// other parents are ignored.
			if (meshes[i].name == "Eff_OptionChange" && meshes[i].parent.name == "FxCamera")
			{
				m_pEffectOptionChange = meshes[i].gameObject;
			}
			else if (meshes[i].name == "eff_Light" && meshes[i].parent.name == "FxCamera")
			{
				m_pEffectLight_Big = meshes[i].gameObject;
			}
			else if (meshes[i].name == "Eff_Light_Back" && meshes[i].parent.name == "Anchor - ItemList")
			{
				m_pEffectLight_Back = meshes[i].gameObject;
			}
		}
	}

	public override bool Update()
	{
		if( m_bEvent == true )
		{
			// Replay lead-in timeline: nothing happens for the first 0.25 s. From 0.25 to 0.5 s
			// the previous result is written into the current labels each frame. From 0.5 s on,
			// the effect clone is created and PlayEvent advances.
			if( m_bReplay == true )
			{	
				fDelay += Time.deltaTime;
				if( fDelay >= 0.5f ){
					// The clone is created only while this field is null.
					if( m_pEffectOptionChangeClone == null ){
						m_pEffectOptionChangeClone = CreateCloneEffect( m_pEffectOptionChange );
					}

					PlayEvent();
				}else if( fDelay >= 0.5f*0.5f ) {
					m_pLabelNowTitle.text = DataManager.Instance().GetGameText("Change_Option_Before");
					SetNowData(prev_ItemInfo.m_DefaultOption, prev_ItemInfo.m_Level);
				}
			}
			else
			{
				PlayEvent();
			}
		}


		return true;
	}

	/// <summary>
	/// Bands are checked from the latest time down, so each frame runs exactly one band. Timeline:
	/// 0.5–1.5 s fades the new labels by deltaTime each frame (alpha 1 reaches 0 in about one
	/// second). 1.5–2.0 s applies the new data once. 2.0–3.0 s shows the back light at full alpha.
	/// At 3 s the event ends and replay mode turns on.
	/// </summary>
	private void PlayEvent(){

		fTime += Time.deltaTime;

		if( fTime >= 3.0f ){
			m_bReplay = true;
			m_bEvent = false;
		}
		else if( fTime >= fEffectEndTime-0.5f ){
			SetActive( m_pEffectLight_Back, true );
			for( int i = 0; i < 3; i++ )
			{
				m_pLabelStatNew[i].alpha = 1;
			}
		}
		else if( fTime >= fEffectEndTime-1f ){
			if(m_bSettingData == false){
				SetNewData();
				m_bSettingData = true;
			}
		}
		else if( fTime >= 0.5f ){
			for( int i = 0; i < 3; i++ )
			{
				if( m_pLabelStatNew[i].alpha > 0 ){
					m_pLabelStatNew[i].alpha -= Time.deltaTime;
				}
			}
		}
	}

	/// <summary>
	/// A non-null pInfo means a character's equipment slot at index iItem. Null means an inventory
	/// item looked up by iItem. If the item or its table data is missing, it returns without
	/// changing the display.
	/// </summary>
	public void SetOptionChange(JCItemCharacter pInfo, int iItem)
	{
		if(pInfo != null )
		{
            m_CharacterID = pInfo.m_TID;
			m_EquipItemID = iItem + 1;
			DB_EQUIPMENT_DATA pEquipment = pInfo.m_Equipment[iItem];
			ItemEquipData pEquipData = DataManager.Instance().GetItemEquipData( pEquipment.m_TID );
			if( pEquipData == null )
				return;

			SetData(pEquipData, pEquipment.m_Level, pEquipment.m_DefaultOption);
		}
		else
		{
			m_CharacterID = 0;
			m_EquipItemID = iItem;

			JCItemEquip pEquipment = JCNetworkManager.Instance.GetEquipItemInfo(iItem);
			if( pEquipment == null )
				return;
			
			ItemEquipData pEquipData = DataManager.Instance().GetItemEquipData( pEquipment.m_TID );
			if( pEquipData == null )
				return;

			SetData(pEquipData, pEquipment.m_Level, pEquipment.m_DefaultOption);
		}
	}

	/// <summary>
	/// For each non-zero option TID, counts the 10 probability rows whose type is above 0 and
	/// classifies the slot. Example: the only option has one row with BaseMin equal to BaseMax. It
	/// becomes Rgrade1 and the change is blocked.
	/// </summary>
	private void FindOptionDataCount(ItemEquipData pData)
	{
		int[] iOption = pData.iDefaultOptionTID;
		int[] iOptionMaxCount = new int[iOption.Length];
		for (int i = 0; i < iOption.Length; i++)
		{
			if (iOption[i] > 0)
			{
				m_iOptionCount++;
				EquipmentOptionData pOptionInfo = DataManager.Instance().GetEquipmentOptionData(iOption[i]);
				if (pOptionInfo != null)
				{
					// Reads exactly 10 rows, so pData must hold at least 10 entries.
					for (int x = 0; x < 10; x++)
					{
						EQUIPMENT_OPTION_PROBABILITY_DATA pOption = pOptionInfo.pData[x];
						if (pOption.m_Type > 0)
						{
							iOptionMaxCount[i]++;
						}
					}
					if (iOptionMaxCount[i] == 1)
					{
						EQUIPMENT_OPTION_PROBABILITY_DATA pOption = pOptionInfo.pData[0];
						if (pOption.m_BaseMin != pOption.m_BaseMax)
						{
							prev_ItemType[i] = eOptionChangeType.Sgrade1;
						}
						else
						{
							prev_ItemType[i] = eOptionChangeType.Rgrade1;
						}
					}
					else if (iOptionMaxCount[i] > 1)
					{
						EQUIPMENT_OPTION_PROBABILITY_DATA pOption = pOptionInfo.pData[0];
						if (pOption.m_BaseMin != pOption.m_BaseMax)
						{
							prev_ItemType[i] = eOptionChangeType.Sgrade2;
						}
						else
						{
							prev_ItemType[i] = eOptionChangeType.Rgrade2;
						}
					}
				}
			}
		}
		if (m_iOptionCount <= 1 && iOptionMaxCount[0] <= 1 && prev_ItemType[0] == eOptionChangeType.Rgrade1)
		{
			m_bOptionChangeBlock = true;
		}
	}

	private void SetData(ItemEquipData pData, int iLevel, DB_EQUIPMENT_OPTION_DATA[] itemDefault)
	{
		// FindOptionDataCount and the rank assignment must come first, because RefreshOptionData
		// reads m_iOptionCount, prev_ItemType and curruntItemRank.
		FindOptionDataCount(pData);
		curruntItemRank = (EItemRankType)(pData.iRare);

		UITexture pTextureItem = null;
		UISprite pSpriteIcon = null;
		UILabel pLabelItemName = null;
		UILabel pLabelItemLevel = null;
		UILabel pLabelItemClass = null;
		UILabel pLabelItemSlot = null;

		UITexture[] pTexture =
			m_pParent.GetComponentsInChildren<UITexture>(true);
		for (int i = 0; i < pTexture.Length; i++)
		{
			if( pTexture[i].name == "ItemCard")
			{
				pTextureItem = pTexture[i];
				break;
			}
		}
		UISprite[] pSprite =
			m_pParent.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < pSprite.Length; i++)
		{
			if (pSprite[i].name == "BoxSprite")
			{
				pSpriteIcon = pSprite[i];
			}
			else if (pSprite[i].name == "PriceIcon")
			{
				m_pSpriteTicket = pSprite[i];
			}
		}

		UILabel[] pLabels =
			m_pParent.GetComponentsInChildren<UILabel>();
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "ItemNameLabel")
			{
				pLabelItemName = pLabels[i];
			}
			else if (pLabels[i].name == "TitleLabel" && pLabels[i].transform.parent.name == "Option1")
			{
				m_pLabelNowTitle = pLabels[i];
			}
			else if (pLabels[i].name == "TitleLabel" && pLabels[i].transform.parent.name == "Option2")
			{
				m_pLabelNextTitle = pLabels[i];
			}
			else if (pLabels[i].name == "RequiredLevelLabel")
			{
				pLabelItemLevel = pLabels[i];
			}
			else if (pLabels[i].name == "RequiredClassLabel")
			{
				pLabelItemClass = pLabels[i];
			}
			else if (pLabels[i].name == "EquipPartsLabel")
			{
				pLabelItemSlot = pLabels[i];
			}
			else if (pLabels[i].name == "PriceLabel ")
			{
				m_pLabelPrice = pLabels[i];
			}
			else if (pLabels[i].name == "StatLabel1")
			{
				m_pLabelStatNow[0] = pLabels[i];
			}
			else if (pLabels[i].name == "StatLabel2")
			{
				m_pLabelStatNow[1] = pLabels[i];
			}
			else if (pLabels[i].name == "StatLabel3")
			{
				m_pLabelStatNow[2] = pLabels[i];
			}
			else if (pLabels[i].name == "AfterStatLabel1")
			{
				m_pLabelStatNew[0] = pLabels[i];
			}
			else if (pLabels[i].name == "AfterStatLabel2")
			{
				m_pLabelStatNew[1] = pLabels[i];
			}
			else if (pLabels[i].name == "AfterStatLabel3")
			{
				m_pLabelStatNew[2] = pLabels[i];
			}
		}
		pSpriteIcon.spriteName = "EquipIcon" + DataManager.Instance().GetGradeIconIndex(pData.iRare);
		pSpriteIcon.bMakePixelPerfect = true;
		pSpriteIcon.MakePixelPerfect();

		// The icon ID is zero-padded to four digits, so 7 gives "equip/icon_0007".
		UITextureInfo pEquipTexture = UIManager.Instance().GetUITex("equip/icon_" + string.Format("{0:0000}", pData.iIconID));
		if (pTextureItem != null && pTextureItem != null)
		{
			pTextureItem.SetCustomTexture(pEquipTexture);
		}

		// Example: level 3 gives the colored name followed by " [1FFFFC]+3". Level 0 shows the
		// name only.
		pLabelItemName.text = iLevel > 0 ? pData.GetItemColorName() + " [1FFFFC]+" + iLevel : pData.GetItemColorName();

		if (pData.iReqLevel > 0)
		{
			pLabelItemLevel.text = DataManager.Instance().GetGameText("EquipLevel") + " : " + pData.iReqLevel;
		}
		else
		{
			pLabelItemLevel.text = string.Empty;

		}
		pLabelItemClass.text = DataManager.Instance().GetEquipSubJobString(pData.iReqSubJob);
		pLabelItemSlot.text = DataManager.Instance().GetEquipSlotString((EEquipType)(pData.iItemType));

		SetNowData(itemDefault, iLevel);
		RefreshOptionData();
	}

	/// <summary>
	/// Copies the three option slots into prev_ItemDefault so SetNewData can compare against them.
	/// Only slots with a non-zero type are shown. The bonus is Base × Expand × 0.0001 × level,
	/// truncated. Example: 100 × 500 × 0.0001 × 4 = 20 gives "100 [1FFFFC]+20".
	/// </summary>
	private void SetNowData(DB_EQUIPMENT_OPTION_DATA[] itemDefault, int iLevel)
	{
		for (int i = 0; i < 3; i++)
		{
			prev_ItemDefault[i].Set(itemDefault[i]);

			if (itemDefault[i].m_Type > 0)
			{
				SetActive(m_pLabelStatNow[i], true);
				if (itemDefault[i].m_Expand == 0 || iLevel == 0)
				{
					m_pLabelStatNow[i].text = "[FFFFFF]" + DataManager.Instance().GetStatString(itemDefault[i].m_Type) + " : " + itemDefault[i].m_Base;
				}
				else
				{
					m_pLabelStatNow[i].text = "[FFFFFF]" + DataManager.Instance().GetStatString(itemDefault[i].m_Type) + " : " + itemDefault[i].m_Base + " [1FFFFC]+" + (int)(itemDefault[i].m_Base * itemDefault[i].m_Expand * 0.0001f * iLevel);
				}
			}
			else
			{
				SetActive(m_pLabelStatNow[i], false);
			}
		}
	}

	private void SetNewData()
	{
		// RefreshOptionData updates the price and ticket state for the next request. Its hint text
		// is then overwritten for slots that have a new option.
		RefreshOptionData();

		DB_EQUIPMENT_OPTION_DATA[] newDefault = new_ItemInfo.m_DefaultOption;
		int iLevel = new_ItemInfo.m_Level;
		for (int i = 0; i < 3; i++)
		{
			byte prevType = prev_ItemDefault[i].m_Type;
			byte newType = newDefault[i].m_Type;
			int prevValue = prev_ItemDefault[i].m_Base;
			int newValue = newDefault[i].m_Base;

			string strText = string.Empty;

			if (newDefault[i].m_Type > 0)
			{
				SetActive(m_pLabelStatNew[i], true);
				
				// A changed type or value is colored [ffd429], and an unchanged one stays white.
				// Both are compared with the snapshot from SetNowData.
				strText = prevType == newType ? "[FFFFFF]" : "[ffd429]";
				strText += DataManager.Instance().GetStatString(newDefault[i].m_Type) + " : ";				
				strText += (prevValue == newValue ? "[FFFFFF]" : "[ffd429]") + newDefault[i].m_Base;

				if (newDefault[i].m_Expand == 0 || iLevel == 0)
				{ }
				else
				{
					strText += "[1FFFFC] +" + (int)(newDefault[i].m_Base * newDefault[i].m_Expand * 0.0001f * iLevel);
                }

				m_pLabelStatNew[i].text = strText;
			}
			else
			{
				SetActive(m_pLabelStatNew[i], false);
			}
		}
		// The inventory and character info panels are refreshed only if they are open.
		InvenUI pInvenUI = UIManager.Instance().GetUI("InvenUI") as InvenUI;
		if (pInvenUI != null)
		{
			pInvenUI.EquipItemUpdate();
		}
		CharacterInfoUI pCharacterInfoUI = UIManager.Instance().GetUI("CharacterInfoUI") as CharacterInfoUI;
		if (pCharacterInfoUI != null)
		{
			pCharacterInfoUI.RefreshNowChInfo(true);
		}
	}

	/// <summary>
	/// Ranks up to ePerfect use ticket 1, and ranks from eMirac up use ticket 2. A rank between
	/// them, if any exists, matches neither branch. It keeps the previous m_pCurruntItem and
	/// priceType and leaves the icon name empty.
	/// </summary>
	private void RefreshOptionData()
	{
		EUserActionType eUserAction = EUserActionType.EUserActionType_EquipmentOptionChange_S;
		int iColumnCount = 0;
		string ticketIconStr = string.Empty;
		if ((int)curruntItemRank <= (int)EItemRankType.ePerfect)
		{
			ticketIconStr = "IconHammer1";
			eUserAction = EUserActionType.EUserActionType_EquipmentOptionChange_S;
			m_pCurruntItem = JCNetworkManager.Instance.GetItemMaterialInfo((int)EPriceItemType.ChangeTicket_1);
			priceType = (int)EPriceItemType.ChangeTicket_1;
		}
		else if ((int)curruntItemRank >= (int)EItemRankType.eMirac)
		{
			ticketIconStr = "IconHammer2";
			eUserAction = EUserActionType.EUserActionType_EquipmentOptionChange_R;
			m_pCurruntItem = JCNetworkManager.Instance.GetItemMaterialInfo((int)EPriceItemType.ChangeTicket_2);
			priceType = (int)EPriceItemType.ChangeTicket_2;
		}
		for (int i = 0; i < 3; i++)
		{
            if (m_iOptionCount > i)
            {
            	string strOptionText = string.Format("Change_Option_{0}", prev_ItemType[i]);
            	m_pLabelStatNew[i].text = DataManager.Instance().GetGameText(strOptionText);
            }
            else
            {
            	m_pLabelStatNew[i].text = string.Empty;
            }
		}

		if (m_pCurruntItem != null)
		{
			ItemEtcData pItemData = DataManager.Instance().GetItemEtcData(m_pCurruntItem.m_TID);
			if (pItemData != null)
				m_strItemName = pItemData.pItemName;
				
			// When a ticket is held, the price shows 1. A count of 0 leaves it at 0 while
			// priceType stays the ticket.
			if (m_pCurruntItem.m_Count >= 1 ){
				iColumnCount = 1;
				m_iTicketCount++;
			}else{
			}
		}
		else
		{
			// Shows the out-of-tickets notice once, only if an earlier refresh had found a ticket.
			if (m_iTicketCount > 0 && m_strItemName != string.Empty)
			{
				string strTextNotice = string.Format(DataManager.Instance().GetGameText("Change_Option_Popup1"), m_strItemName);
				UIManager.Instance().OpenPopup(null, null, strTextNotice, ePopupType.ePopup_Basic, ePopupButtonType.eOK);

				m_iTicketCount = 0;
			}
			
			// m_pCurruntData is set only here, in the gold branch.
			m_pCurruntData = DataManager.Instance().GetUserActionPrice(eUserAction, 0);
			priceType = (int)EPriceItemType.GOLD;
			ticketIconStr = "GoldIcon";
			iColumnCount = m_pCurruntData.m_Amount;
		}

		m_pSpriteTicket.spriteName = ticketIconStr;
		m_pSpriteTicket.MakePixelPerfect();
		m_pLabelPrice.text = iColumnCount.ToString();
	}

	public void SetNewOptionData(DB_EQUIPMENT_DATA newData)
	{
		// The first call only fills new_ItemInfo. Later calls first move the previous result into
		// prev_ItemInfo, which the replay lead-in shows.
		if (new_ItemInfo.m_DefaultOption != null)
		{
			prev_ItemInfo.Set(new_ItemInfo);
		}
		new_ItemInfo.Set(newData);
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI("OptionChangeUI");
		return true;
	}
	
    public override void OnClick(GameObject gs)
	{
        if (null == gs)
			return;

		if (gs.name == "CloseButton")
		{
			// Closing is ignored while the result animation runs.
			if (m_bEvent == true)
				return;
			
			CloseUI();
		}
		else if (gs.name == "OptionChangeButton")
		{
			RequestOptionChange();
		}
		else if (gs.name == "ConfirmButton")
		{
			if (m_bEvent == true)
				return;

			CloseUI();
		}
	}

	private void RequestOptionChange()
	{
        if (m_bEvent == true)
            return; 


		// When a ticket is held, && short-circuits, so m_pCurruntData, which is only set in the
		// gold branch, is not read.
		if (m_pCurruntItem == null && GameMoney.Instance().CashPoint < m_pCurruntData.m_Amount)
		{
			UIManager.Instance().OpenPopup(null, null,
			                               string.Empty,
			                               ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, (int)EPriceItemType.CASH);
			return;

		}
		else if (m_bOptionChangeBlock == true)
		{
			string strText = DataManager.Instance().GetGameText("Change_Option_Popup2");
			UIManager.Instance().OpenPopup(null, null,
			                               strText, ePopupType.ePopup_Basic, ePopupButtonType.eOK);
			return;
		}

		// The character ID is 0 for inventory items. The request uses the price type chosen by the
		// last refresh.
		int iCharacterID = m_CharacterID;
		int iItemID = m_EquipItemID;
		int iPriceType = priceType;
		JCNetworkManager.Instance.SendEquipmentOptionChangeReq(new JCCallbackFunc(OnResultOptionChange), iCharacterID, iItemID, iPriceType);
	}

	/// <summary>
	/// Only error code 0 starts an animation, resetting its timers and the one-shot data flag. The
	/// first run plays the option-change effect with sound 1, and replays play the big light with
	/// sound 2.
	/// </summary>
	private void OnResultOptionChange(short Error)
	{
		if (Error == 0)
		{
			m_bEvent = true;
			m_bSettingData = false;
			fDelay = 0f;
			fTime = 0f;
			if (m_bReplay == true)
			{
				CreateCloneEffect(m_pEffectLight_Big);
				SoundManager.Instance().PlayEffect("OPTION_CHANGE2", false);
			}
			else
			{
				CreateCloneEffect(m_pEffectOptionChange);
				SoundManager.Instance().PlayEffect("OPTION_CHANGE1", false);
			}
			// The back light stays hidden until PlayEvent turns it on at 2.0 s.
			if(m_pEffectLight_Back){
				SetActive( m_pEffectLight_Back, false );
			}
		}
	}

	/// <summary>
	/// Returns null for a null original. The clone gets the same parent, local position and scale,
	/// and is activated even if the original is inactive.
	/// </summary>
	private GameObject CreateCloneEffect(GameObject pOriginal)
	{
		if (pOriginal == null) return null;
		GameObject clone = GameObject.Instantiate(pOriginal);
		clone.transform.parent = pOriginal.transform.parent;
		clone.transform.localPosition = pOriginal.transform.localPosition;
		clone.transform.localScale = pOriginal.transform.localScale;
		
		clone.SetActive(true);
		return clone;
	}
}
