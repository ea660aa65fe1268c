/*
 * Drives a pop-up inventory grid where the player ticks several items, then sells them or
 * dismantles equipment through network requests. SetSell or SetBreak chooses the mode and the list
 * (menu index 0 materials, 1 summons, 2 equipment, 3 other items). A Refresh method rebuilds the
 * filtered list and lays it out six cells per row in m_pDragPanel, and a Select…Slot method fills
 * the detail panels and toggles the tick through SetSelectIcon. The ticked IDs, their grid indices
 * and the running price or cost are shared state that every select, sort and reset path must keep
 * in step. Confirmation pop-ups lead to OnPopupSell or OnPopupBreak, the server replies arrive in
 * OnSell or OnBreak, and CloseUI starts a two-frame countdown that Update finishes.
 */
using System.Collections.Generic;

using UnityEngine;

public class InvenPopupUI : UIBase {

	/// <summary>
	/// Scrolling grid that owns the item cells. Cell (row, column) shows list index row * 6 +
	/// column, so index 14 sits in row 2, column 2.
	/// </summary>
	protected ListPanelInven m_pDragPanel = new ListPanelInven();

	/// <summary>
	/// Scene objects looked up by name in Create. Each Refresh method shows only its own detail
	/// panel among the material, summon, equip and etc panels and hides the other three.
	/// </summary>
	GameObject m_pPanelList = null;
	GameObject m_pPanelMaterial = null;
	GameObject m_pPanelSummon = null;
	GameObject m_pPanelEquip = null;
	GameObject m_pPanelEtc = null;

	/// <summary>
	/// Sort menus. SetSell shows the material menu for menu 0 and the equipment menu for menu 2,
	/// and SetBreak shows the equipment menu.
	/// </summary>
	UIPanel m_pPanelSortSource = null;
	UIPanel m_pPanelSortEquip = null;

	/// <summary>
	/// Info panel holding the per-item price. m_pTextureDesc is the large card texture of whichever
	/// detail panel was last filled, and m_pObjectSelect is the material panel's icon object used
	/// by SetIconUI.
	/// </summary>
	GameObject m_pPanelInfo = null;
	UITexture m_pTextureDesc = null;
	GameObject m_pObjectSelect = null;
	UITextureInfo m_pTextureInfoDesc = null;

	/// <summary>
	/// Footer total and its caption. SetSell and SetBreak switch the caption between the sell-money
	/// and break-money texts.
	/// </summary>
	UILabel m_pLabelTotalPrice = null;
	UILabel m_pLabelTotalCaption = null;
	/// <summary>
	/// Order checkbox. Update compares its state with m_OrderCheckState every frame and rebuilds
	/// the material list when they differ, and RefreshMaterial passes its inverse as the sort
	/// direction.
	/// </summary>
	UICheckbox m_pCheckbOrder = null;
	bool m_OrderCheckState = true;

	/// <summary>
	/// Label lines generated for an accessory's skill text. SelectEquipSlot and Release destroy
	/// every entry before the lines are rebuilt or the UI goes away.
	/// </summary>
	List<UILabel> m_plstLabelExpand0 = new List<UILabel>();

	/// <summary>
	/// Price widgets of the info panel. The Refresh methods hide them when the rebuilt list is
	/// empty.
	/// </summary>
	UISprite m_pSprite_Info_PriceBox = null;
	UISprite m_pSprite_Info_PaymentImg = null;
	UILabel m_pLabel_Info_PriceLabel = null;
	UILabel m_pLabel_Info_Label = null;

	UILabel m_pLabelTitle = null;
	/// <summary>
	/// Caption of the check-all button, set by CheckAllButtonState.
	/// </summary>
	UILabel m_pLabelCheckButton = null;
	UIButton m_pButtonSell = null;
	UIButton m_pButtonBreak = null;
	/// <summary>
	/// Running sum for the ticked items: sale gold in sell mode, or dismantle game points in break
	/// mode. OnClick compares the break total with the player's game points before dismantling.
	/// SetSelectIcon adds and subtracts from it, and a Select…Slot(-1) reset sets it back to 0.
	/// </summary>
	protected int m_iSelectTotalGold = 0;
	/// <summary>
	/// True after SetSell and false after SetBreak. It decides which button and which kind of total
	/// SetSelectIcon updates.
	/// </summary>
	bool m_bSellMode = false;
	/// <summary>
	/// Sort key handed to the drag panel. OnActivate sets 0 for SortLevel, 1 for SortPart, 2 for
	/// SortGrade and 3 for SorQuantity.
	/// </summary>
	int m_iSortType = 0;
	public int GetSelectItemTID() { return m_iItemTID; }
	public int GetSelectItemSlot() { return m_iSelectSlot; }
	/// <summary>
	/// Maps a stored selection ID back to its current list position. Menu 2 matches equipment UIDs
	/// and every other menu matches material TIDs. It returns the first match, or -1 when the item
	/// is not in the rebuilt list. Passing that -1 to a Select…Slot method resets the selection,
	/// and SetSelectIcon ignores it.
	/// </summary>
	int GetFindSlot(int iID)
	{
		if (m_iMenuIndex == 2)
		{
			for (int i = 0; i < m_pInfoEquipList.Count; ++i)
			{
				if (m_pInfoEquipList[i].m_UID == iID)
					return i;
			}
		}
		else
		{
			for (int i = 0; i < m_pInfoMaterialList.Count; ++i)
			{
				if (m_pInfoMaterialList[i].m_TID == iID)
					return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Lengths of the two filter arrays below. The same counts bound the copy loops in Create,
	/// SetRareFilter and SetPartFilter.
	/// </summary>
	public enum SIZE
	{
		RareSize = 8,
		PartSize = 5,
	}
	/// <summary>
	/// One flag per grade icon position, indexed by GetGradeIconIndex minus one. A false flag hides
	/// that grade in RefreshMaterial and RefreshEquip, and Create sets every flag to true.
	/// </summary>
	bool[] m_RareFilterS = new bool[((int)SIZE.RareSize)];
	/// <summary>
	/// One flag per equipment part, indexed directly by iItemType for types 1 to 4. A false flag
	/// hides that part in RefreshEquip.
	/// </summary>
	bool[] m_PartFilterS = new bool[((int)SIZE.PartSize)];
	
	/// <summary>
	/// Selects which list the popup works on: 0 materials, 1 summons, 2 equipment, 3 other items.
	/// </summary>
	int m_iMenuIndex = 0;
	/// <summary>
	/// Details of the item last shown in a detail panel, written at the end of each Select…Slot
	/// method.
	/// </summary>
	int m_iItemTID = 0;
	int m_iItemUID = 0;
	int m_iItemIndex = 0;
	int m_iItemRare = 0;
	int m_iItemNumber = 0;
	int m_iItemPrice = 0;
	/// <summary>
	/// Slot last shown in detail, or -1 before any. OnActivate recomputes it from m_iSelectID after
	/// a re-sort; m_iSelectID holds a UID for equipment and a TID otherwise.
	/// </summary>
	int m_iSelectSlot = -1;
	int m_iSelectID = 0;
	string m_sItemName = string.Empty;
	
	/// <summary>
	/// Lists rebuilt by the Refresh methods. The data lists run parallel to the info lists: entry i
	/// of m_pDataSummonList or m_pDataEtcList describes entry i of m_pInfoMaterialList, and
	/// m_pDataEquipList follows m_pInfoEquipList the same way, so each pair must be filled
	/// together.
	/// </summary>
	protected List<JCItemMaterial> m_pInfoMaterialList = new List<JCItemMaterial>();
	protected List<JCItemEquip> m_pInfoEquipList = new List<JCItemEquip>();
	protected List<CharacterData> m_pDataSummonList = new List<CharacterData>();
	protected List<ItemEquipData> m_pDataEquipList = new List<ItemEquipData>();
	protected List<ItemEtcData> m_pDataEtcList = new List<ItemEtcData>();

	/// <summary>
	/// Passed as bCheck on the first sort activation only. OnActivate clears it afterwards, so
	/// later re-sorts redisplay the item without toggling a tick.
	/// </summary>
	protected bool m_bFirst = true;

	/// <summary>
	/// Looks up each ticked ID as an equipment item. It returns true at the first item whose grade
	/// icon index is 6 or more, or, when that test fails, whose m_EXP is above 0. OnClick uses it
	/// to choose a stronger confirmation text before selling or dismantling.
	/// </summary>
	public bool IsEquipGradeSItem()
	{
		for (int i = 0; i < m_iSelectIDList.Count; i++)
		{
			JCItemEquip pItemEquip = JCNetworkManager.Instance.GetEquipItemInfo(m_iSelectIDList[i]);
			if (pItemEquip != null)
			{
				ItemEquipData pItemData = DataManager.Instance().GetItemEquipData(pItemEquip.m_TID);
				if (pItemData != null && DataManager.Instance().GetGradeIconIndex(pItemData.iRare) >= 6)
				{
					return true;
				}
				else if (pItemEquip.m_EXP > 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// True when any ticked equipment item has an enhancement level above 0. OnClick combines it
	/// with IsEquipGradeSItem to pick one of four confirmation texts.
	/// </summary>
	public bool IsEquipEnhanceItem()
	{
		for (int i = 0; i < m_iSelectIDList.Count; i++)
		{
			JCItemEquip pItemEquip = JCNetworkManager.Instance.GetEquipItemInfo(m_iSelectIDList[i]);
			if (pItemEquip != null && pItemEquip.m_Level > 0)
			{
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Enters sell mode for the given menu. For menus 0 and 2 it rebuilds the list, updates the
	/// drag panel, then resets the selection with slot -1, which also zeroes the total. Any other
	/// menu value only switches the buttons and captions. Only the sell button is left visible.
	/// </summary>
	public void	SetSell(int iMenuIndex, int iSelectID, int iSort)
	{
		m_iSortType = iSort;
		m_bSellMode = true;
		m_iMenuIndex = iMenuIndex;
		m_iSelectID = iSelectID;
		if (m_iMenuIndex == 0) {
			RefreshMaterial(true);
			m_pDragPanel.Update(this);
			SelectMaterialSlot(-1, true);

			SetActive(m_pPanelSortSource, true);
			SetActive(m_pPanelSortEquip, false);
		} else if (m_iMenuIndex == 2) {
			RefreshEquip(true);
			m_pDragPanel.Update(this);
			SelectEquipSlot(-1, true);

			SetActive(m_pPanelSortSource, false);
			SetActive(m_pPanelSortEquip, true);
		}
		
		SetActive(m_pButtonSell.gameObject, true);
		SetActive(m_pButtonBreak.gameObject, false);
		m_pLabelTitle.text = DataManager.Instance().GetGameText("Equip_Items_Sell");
		m_pLabelTotalCaption.text = DataManager.Instance().GetGameText("Total_Sell_Money");
	}

	/// <summary>
	/// Enters dismantle mode. The iMenuIndex argument is not read: the popup works on the equipment
	/// list (menu 2), and the total adds up dismantle game-point costs instead of sale gold.
	/// </summary>
	public void SetBreak(int iMenuIndex, int iSelectID, int iSort)
	{
		m_iSortType = iSort;
		m_bSellMode = false;
		m_iMenuIndex = 2;
		m_iSelectID = iSelectID;
		
		RefreshEquip(true);
		m_pDragPanel.Update(this);
		SelectEquipSlot(-1, true);
		
		SetActive(m_pPanelSortSource, false);
		SetActive(m_pPanelSortEquip, true);
		
		SetActive(m_pButtonSell.gameObject, false);
		SetActive(m_pButtonBreak.gameObject, true);
		m_pLabelTotalCaption.text = DataManager.Instance().GetGameText("Total_Break_Money");
		m_pLabelTitle.text = DataManager.Instance().GetGameText("Equip_Items_Break");
	}

	/// <summary>
	/// Rebuilds m_pInfoMaterialList from the network material dictionary. It keeps only entries
	/// that have upgrade-requirement data and, for grades above 0, only those whose grade filter
	/// flag is set. The drag panel then sorts and lays out the list, receiving the ticked IDs and
	/// the inverted order checkbox.
	/// </summary>
	public void RefreshMaterial(bool bReposition = true)
	{
		SetActive(m_pPanelMaterial, true);
		SetActive(m_pPanelSummon, false);
		SetActive(m_pPanelEquip, false);
		SetActive(m_pPanelEtc, false);
		Dictionary<int, JCItemMaterial> pItemMaterial = JCNetworkManager.Instance.GetItemMaterialDic();
		m_pInfoMaterialList.Clear();
		foreach (JCItemMaterial pMaterial in pItemMaterial.Values)
		{
			ItemUpgradeRequirementData pItemData = DataManager.Instance().GetItemUpgradeRequirementData(pMaterial.m_TID);
			if (pItemData != null)
			{
				if(pItemData.iGrade > 0)
				{
					int	iIndex = 0; 
					// The filter slot is the grade icon index minus one, so an icon index of 3
					// checks m_RareFilterS[2].
					iIndex = DataManager.Instance().GetGradeIconIndex(pItemData.iGrade) - 1;
					if(m_RareFilterS[iIndex] == false) continue;
				}
				m_pInfoMaterialList.Add(pMaterial);
			}
		}
		// The list is passed by ref, so the sort may reorder or replace it. Grid indices are read
		// from the list as it stands after this call.
		m_pDragPanel.SortMaterialItem(ref m_pInfoMaterialList, m_iSelectIDList, m_iSortType, bReposition, !m_pCheckbOrder.isChecked);

		// An empty list hides the info panel's price widgets and resets its price text to 0.
		if (m_pInfoMaterialList.Count == 0)
		{
			SetActive(m_pSprite_Info_PriceBox, false);
			SetActive(m_pSprite_Info_PaymentImg, false);
			SetActive(m_pLabel_Info_PriceLabel, false);
			SetActive(m_pLabel_Info_Label, false);
			m_pLabel_Info_PriceLabel.text = "0";
		}
		else
		{
			SetActive(m_pSprite_Info_PriceBox, true);
			SetActive(m_pSprite_Info_PaymentImg, true);
			SetActive(m_pLabel_Info_PriceLabel, true);
			SetActive(m_pLabel_Info_Label, true);
		}
	}
	
	/// <summary>
	/// Rebuilds the summon view from the same material dictionary. It keeps entries that have
	/// character data and stores that data in the parallel m_pDataSummonList. No filter or sort is
	/// applied, so the order follows the dictionary's enumeration. It ends by clearing the
	/// selection with slot -1.
	/// </summary>
	public void RefreshSummon(bool bReposition = true)
	{
		SetActive(m_pPanelMaterial, false);
		SetActive(m_pPanelSummon, true);
		SetActive(m_pPanelEquip, false);
		SetActive(m_pPanelEtc, false);
		Dictionary<int, JCItemMaterial> pItemMaterial = JCNetworkManager.Instance.GetItemMaterialDic();
		m_pInfoMaterialList.Clear();
		m_pDataSummonList.Clear();
		foreach (JCItemMaterial pMaterial in pItemMaterial.Values)
		{
			CharacterData pItemData = DataManager.Instance().GetCharacterData(pMaterial.m_TID);
			if (pItemData != null)
			{
				m_pInfoMaterialList.Add(pMaterial);
				m_pDataSummonList.Add(pItemData);
			}
		}

		m_pDragPanel.ResetUICount(m_pInfoMaterialList.Count);
		// Fills the grid six cells per row: cell j of row i shows list entry i * 6 + j, so row 2,
		// column 3 shows entry 15. Cells past the list count are left untouched.
		for (int i = 0; i < m_pDragPanel.GetPanelCount(); ++i)
		{
			for (int j = 0; j < 6; ++j)
			{
				int iIndex = i * 6 + j;
				if (iIndex < m_pInfoMaterialList.Count)
				{
					JCItemMaterial pData = m_pInfoMaterialList[iIndex];
					CharacterData pInfo = m_pDataSummonList[iIndex];
					if (pData != null && pInfo != null)
					{
						m_pDragPanel.SetIcon(i, j, pInfo.iID, 0, 0, 0, pData.m_Count);
						m_pDragPanel.SetInfo(i, j, pData.m_TID);
					}
				}
			}
		}
		m_pDragPanel.Refresh(bReposition);

		if (m_pInfoMaterialList.Count == 0)
		{
			SetActive(m_pSprite_Info_PriceBox, false);
			SetActive(m_pSprite_Info_PaymentImg, false);
			SetActive(m_pLabel_Info_PriceLabel, false);
			SetActive(m_pLabel_Info_Label, false);
			m_pLabel_Info_PriceLabel.text = "0";
		}
		else
		{
			SetActive(m_pSprite_Info_PriceBox, true);
			SetActive(m_pSprite_Info_PaymentImg, true);
			SetActive(m_pLabel_Info_PriceLabel, true);
			SetActive(m_pLabel_Info_Label, true);
		}

		SelectSummonSlot(-1, true);
	}

	/// <summary>
	/// Rebuilds the equipment list from the network equipment dictionary with two filters: the part
	/// filter (types 1 to 4, indexed directly) and the grade filter (icon index minus one). It
	/// fills m_pDataEquipList in parallel. SortEquipItem handles ordering and layout and also
	/// receives the ticked UIDs. Unlike RefreshMaterial, it does not reset the info price text when
	/// the list is empty.
	/// </summary>
	public void RefreshEquip(bool bReposition = true)
	{
		SetActive(m_pPanelMaterial, false);
		SetActive(m_pPanelSummon, false);
		SetActive(m_pPanelEquip, true);
		SetActive(m_pPanelEtc, false);
		Dictionary<int, JCItemEquip> pItemEquip = JCNetworkManager.Instance.GetEquipItemMaterialDic();
		m_pInfoEquipList.Clear();
		m_pDataEquipList.Clear();
		foreach (JCItemEquip pEquip in pItemEquip.Values)
		{
			if (pEquip != null)
			{
				ItemEquipData pItemData = DataManager.Instance().GetItemEquipData(pEquip.m_TID);
				// Types outside 1 to 4 skip the part filter. Type 3 checks m_PartFilterS[3], and
				// index 0 is never read here.
				if(pItemData.iItemType < 5 && pItemData.iItemType > 0)
				{
					if(m_PartFilterS[pItemData.iItemType] == false) continue;
				}
				if(pItemData.iRare > 0)
				{
					int	iIndex = 0; 
					iIndex = DataManager.Instance().GetGradeIconIndex(pItemData.iRare) - 1;
					if(m_RareFilterS[iIndex] == false) continue;
				}
				m_pInfoEquipList.Add(pEquip);
				m_pDataEquipList.Add(pItemData);
			}
		}
		m_pDragPanel.SortEquipItem(m_pInfoEquipList, m_iSelectIDList, m_iSortType, bReposition);

		if (m_pInfoEquipList.Count == 0)
		{
			SetActive(m_pSprite_Info_PriceBox, false);
			SetActive(m_pSprite_Info_PaymentImg, false);
			SetActive(m_pLabel_Info_PriceLabel, false);
			SetActive(m_pLabel_Info_Label, false);
		}
		else
		{
			SetActive(m_pSprite_Info_PriceBox, true);
			SetActive(m_pSprite_Info_PaymentImg, true);
			SetActive(m_pLabel_Info_PriceLabel, true);
			SetActive(m_pLabel_Info_Label, true);
		}
	}

	/// <summary>
	/// Same layout as RefreshSummon, but for entries that have etc item data, stored in parallel in
	/// m_pDataEtcList. It ends with the selection reset by SelectEtcSlot(-1).
	/// </summary>
	public void RefreshItem(bool bReposition = true)
	{
		SetActive(m_pPanelMaterial, false);
		SetActive(m_pPanelSummon, false);
		SetActive(m_pPanelEquip, false);
		SetActive(m_pPanelEtc, true);
		Dictionary<int, JCItemMaterial> pItemMaterial = JCNetworkManager.Instance.GetItemMaterialDic();
		m_pInfoMaterialList.Clear();
		m_pDataEtcList.Clear();
		foreach (JCItemMaterial pMaterial in pItemMaterial.Values)
		{
			ItemEtcData pItemData = DataManager.Instance().GetItemEtcData(pMaterial.m_TID);
			if (pItemData != null)
			{
				m_pInfoMaterialList.Add(pMaterial);
				m_pDataEtcList.Add(pItemData);
			}
		}

		m_pDragPanel.ResetUICount(m_pInfoMaterialList.Count);
		for (int i = 0; i < m_pDragPanel.GetPanelCount(); ++i)
		{
			for (int j = 0; j < 6; ++j)
			{
				int iIndex = i * 6 + j;
				if (iIndex < m_pInfoMaterialList.Count)
				{
					JCItemMaterial pData = m_pInfoMaterialList[iIndex];
					ItemEtcData pInfo = m_pDataEtcList[iIndex];
					if (pData != null && pInfo != null)
					{
						m_pDragPanel.SetIcon(i, j, pInfo.iID, 0, 0, 0, pData.m_Count);
						m_pDragPanel.SetInfo(i, j, pData.m_TID);
					}
				}
			}
		}
		m_pDragPanel.Refresh(bReposition);

		if (m_pInfoMaterialList.Count == 0)
		{
			SetActive(m_pSprite_Info_PriceBox, false);
			SetActive(m_pSprite_Info_PaymentImg, false);
			SetActive(m_pLabel_Info_PriceLabel, false);
			SetActive(m_pLabel_Info_Label, false);
		}
		else
		{
			SetActive(m_pSprite_Info_PriceBox, true);
			SetActive(m_pSprite_Info_PaymentImg, true);
			SetActive(m_pLabel_Info_PriceLabel, true);
			SetActive(m_pLabel_Info_Label, true);
		}

		SelectEtcSlot(-1, true);
	}

	/// <summary>
	/// Ticked items, kept both as IDs (UIDs in menu 2, TIDs otherwise) and as grid indices;
	/// SetSelectIcon adds and removes from both together. SetSelectIcon refuses a 51st entry, and
	/// both send paths reject more than 50.
	/// </summary>
	protected List<int> m_iSelectIDList = new List<int>();
	protected List<int> m_iSelectIndexList = new List<int>();
	
	/// <summary>
	/// Toggles the tick on one grid index and keeps the ID list, index list, running total and
	/// action buttons in step. A negative index does nothing. Ticking checks the 50 cap first and
	/// opens a message pop-up instead when it is reached. Unticking removes the first matching ID
	/// and index.
	/// </summary>
	void SetSelectIcon(int iItemIndex)
	{
		if (iItemIndex < 0) return;

		if (m_pDragPanel.IsCheck(iItemIndex / 6, iItemIndex % 6) == false)
		{
			// Cap reached: the cell stays unticked and nothing is added.
			if (m_iSelectIDList.Count >= 50)
			{
				string strCountMax = string.Format(DataManager.Instance().GetGameText("ItemCountMax"), 50);
				UIManager.Instance().OpenPopup(null, null, strCountMax);
				return;
			}

			m_pDragPanel.SetCheck(iItemIndex / 6, iItemIndex % 6, true);
			if (m_iMenuIndex == 2)
				m_iSelectIDList.Add(m_pInfoEquipList[iItemIndex].m_UID);
			else
				m_iSelectIDList.Add(m_pInfoMaterialList[iItemIndex].m_TID);
			m_iSelectIndexList.Add(iItemIndex);

			// In sell mode, equipment adds its iMoney. Materials add iMoney times the owned count,
			// because the whole stack is sold; iMoney 10 with 7 owned adds 70.
			if (m_iSelectIDList.Count > 0)
			{
				if (m_bSellMode)
				{
					SetEnabled(m_pButtonSell, true, true);
					if (m_iMenuIndex == 2)
					{
						ItemEquipData pItem = DataManager.Instance().GetItemEquipData(m_pInfoEquipList[iItemIndex].m_TID);
						if (pItem != null)
						{
							m_iSelectTotalGold += pItem.iMoney;
						}
					}
					else if (m_iMenuIndex == 0)
					{
						ItemUpgradeRequirementData pItem = DataManager.Instance().GetItemUpgradeRequirementData(m_pInfoMaterialList[iItemIndex].m_TID);
						if (pItem != null)
						{
							m_iSelectTotalGold += pItem.iMoney * m_pInfoMaterialList[iItemIndex].m_Count;
						}
					}
					m_pLabelTotalPrice.text = "" + m_iSelectTotalGold;
				}
				else
				{
					// Break mode totals the dismantle cost in game points, looked up by grade and
					// required level. Only equipment contributes.
					SetEnabled(m_pButtonBreak, true, true);
					//겜포인트로 갱신.
					if (m_iMenuIndex == 2)
					{
						ItemEquipData pItem = DataManager.Instance().GetItemEquipData(m_pInfoEquipList[iItemIndex].m_TID);
						if (pItem != null)
						{
							EquipmentDismantleInfo dismantleInfo = DataManager.Instance().GetEquipmentDismantleInfo(pItem.iRare, pItem.iReqLevel);
							if (dismantleInfo != null)
							{
								m_iSelectTotalGold += dismantleInfo.m_GamePoint;
							}
						}
						m_pLabelTotalPrice.text = "" + m_iSelectTotalGold;
					}
				}
			}

			if (m_bSellMode)
				SetEnabled(m_pButtonSell, true, true);
			else
				SetEnabled(m_pButtonBreak, true, true);
		}
		else
		{
			// The untick path subtracts the same formula the tick path added, using the item's
			// current data and count.
			m_pDragPanel.SetCheck(iItemIndex / 6, iItemIndex % 6, false);
			if (m_iMenuIndex == 2)
				m_iSelectIDList.Remove(m_pInfoEquipList[iItemIndex].m_UID);
			else
				m_iSelectIDList.Remove(m_pInfoMaterialList[iItemIndex].m_TID);

			m_iSelectIndexList.Remove(iItemIndex);

			if (m_bSellMode)
			{
				if (m_iMenuIndex == 2)
				{
					ItemEquipData pItem = DataManager.Instance().GetItemEquipData(m_pInfoEquipList[iItemIndex].m_TID);
					if (pItem != null)
					{
						m_iSelectTotalGold -= pItem.iMoney;
					}
				}
				else if (m_iMenuIndex == 0)
				{
					ItemUpgradeRequirementData pItem = DataManager.Instance().GetItemUpgradeRequirementData(m_pInfoMaterialList[iItemIndex].m_TID);
					if (pItem != null)
					{
						m_iSelectTotalGold -= pItem.iMoney * m_pInfoMaterialList[iItemIndex].m_Count;
					}
				}
				m_pLabelTotalPrice.text = "" + m_iSelectTotalGold;
			}
			else if (m_iMenuIndex == 2)
			{
				ItemEquipData pItem = DataManager.Instance().GetItemEquipData(m_pInfoEquipList[iItemIndex].m_TID);
				if (pItem != null)
				{
					EquipmentDismantleInfo dismantleInfo = DataManager.Instance().GetEquipmentDismantleInfo(pItem.iRare, pItem.iReqLevel);
					if (dismantleInfo != null)
					{
						m_iSelectTotalGold -= dismantleInfo.m_GamePoint;
					}
				}

				m_pLabelTotalPrice.text = "" + m_iSelectTotalGold;
			}

			// Once the last tick is removed, the action button of the current mode is disabled
			// again.
			if (m_iSelectIDList.Count == 0)
			{
				if (m_bSellMode)
					SetEnabled(m_pButtonSell, false, true);
				else
					SetEnabled(m_pButtonBreak, false, true);
			}
		}
	}

	/// <summary>
	/// With ticks present, it unticks them all. It walks the ID list backwards because each
	/// SetSelectIcon call removes the current entry, and IDs that GetFindSlot cannot place (slot
	/// -1) are skipped. With no ticks, it shows and ticks slot 0 through the menu's select method,
	/// then ticks the rest until the 50 cap stops SetSelectIcon. Only menus 0 and 2 are handled.
	/// </summary>
	void SelectAllSlot()
	{
		if (m_iSelectIDList.Count > 0)
		{
			for (int i = m_iSelectIDList.Count - 1; i >= 0; i--)
			{
				int iItemSlot = m_iSelectIDList[i];
				int iItemIndex = GetFindSlot(iItemSlot);
				SetSelectIcon(iItemIndex);
			}

			// The final clear also drops any IDs that could not be placed in the current list.
			m_iSelectIDList.Clear();
			m_iSelectIndexList.Clear();
		}
		else
		{
			if (m_iMenuIndex == 0)
			{
				SelectMaterialSlot(0);
				for (int i = 1; i < m_pInfoMaterialList.Count; ++i)
				{
					m_pDragPanel.SetSelectSlot(i);
					SetSelectIcon(i);
				}
			}
			else if (m_iMenuIndex == 2)
			{
				SelectEquipSlot(0);
				for (int i = 1; i < m_pInfoEquipList.Count; ++i)
				{
					m_pDragPanel.SetSelectSlot(i);
					SetSelectIcon(i);
				}
			}
		}
	}
	
	/// <summary>
	/// Shows one material in the detail panel and, when bCheck is true, toggles its tick. A slot
	/// outside the list resets instead: panels hidden, every cell unticked, both selection lists
	/// cleared and the total set to 0.
	/// </summary>
	void SelectMaterialSlot(int pSlot, bool bCheck = true)
	{
		if (pSlot < 0 || pSlot >= m_pInfoMaterialList.Count)
		{
			SetActive(m_pPanelMaterial, false);
			SetActive(m_pPanelInfo, false);
			// Unticks six cells in every row, matching the fixed six-column layout.
			for (int i = 0; i < m_pDragPanel.GetPanelCount(); ++i)
			{
				for (int j = 0; j < 6; ++j)
					m_pDragPanel.SetCheck(i, j, false);
			}
			m_iSelectIDList.Clear();
			m_iSelectIndexList.Clear();
			m_iSelectTotalGold = 0;
			m_pLabelTotalPrice.text = "0";
			return;
		}

		SetActive(m_pPanelMaterial, true);
		SetActive(m_pPanelInfo, true);

		JCItemMaterial pInfo = m_pInfoMaterialList[pSlot];
		ItemUpgradeRequirementData pItem = DataManager.Instance().GetItemUpgradeRequirementData(pInfo.m_TID);
		if (pInfo == null || pItem == null)
			return;

		m_iSelectSlot = pSlot;
		m_iSelectID = pInfo.m_TID;

		// Labels are matched by object name. The S and Stat labels 1 to 6 are hidden first, then
		// reshown only for stats that have values.
		UILabel[] pObjectLabels = m_pPanelMaterial.gameObject.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pObjectLabels.Length; ++i)
		{
			if (pObjectLabels[i].name == "ItemNameLabel")
			{
				pObjectLabels[i].text = pItem.GetItemColorName();
			}
			else if (pObjectLabels[i].name == "ItemQuantityLabel")
			{
				pObjectLabels[i].text = DataManager.Instance().GetGameText("ItemNumber") + " : " + pInfo.m_Count;
			}
			else if (pObjectLabels[i].name == "ItemDescriptionLabel")
			{
				pObjectLabels[i].text = pItem.pItemDescription;
			}
			else if (pObjectLabels[i].name == "SLabel1")
			{
				SetActive(pObjectLabels[i], false);

			}
			else if (pObjectLabels[i].name == "SLabel2")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "SLabel3")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "SLabel4")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "SLabel5")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "SLabel6")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "StatLabel1")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "StatLabel2")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "StatLabel3")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "StatLabel4")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "StatLabel5")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "StatLabel6")
			{
				SetActive(pObjectLabels[i], false);
			}
		}
		
		for (int i = 0; i < pObjectLabels.Length; ++i)
		{
			// j runs from 0 to 4, but the j >= 4 guard skips the last pass, so at most four stats
			// are shown. Stat j fills SLabel(j+1) with its name and StatLabel(j+1) with the name
			// plus its value. A stat of unknown type or base 0 leaves both labels hidden. For j =
			// 1 with base 25, StatLabel2 reads the stat name followed by +25.
			for (int j = 0; j < 5; j++)
			{
				if (j >= 4)
					continue;

				if (pObjectLabels[i].name == "SLabel" + (j + 1))
				{
					if (pItem.iStatType[j] == (int)UserItemStats.USERITEMSTATS_TYPE.USERITEMSTATS_TYPE_UNKNOWN ||
					  pItem.iStatBaseValue[j] == 0)
						continue;

					pObjectLabels[i].text = DataManager.Instance().GetStatString(pItem.iStatType[j]);
					SetActive(pObjectLabels[i], true);
				}
				else if (pObjectLabels[i].name == "StatLabel" + (j + 1))
				{
					if (pItem.iStatType[j] == (int)UserItemStats.USERITEMSTATS_TYPE.USERITEMSTATS_TYPE_UNKNOWN ||
					  pItem.iStatBaseValue[j] == 0)
						continue;

					pObjectLabels[i].text = DataManager.Instance().GetStatString(pItem.iStatType[j]) + " +" + pItem.iStatBaseValue[j];
					SetActive(pObjectLabels[i], true);
				}
			}
		}
		
		// The card texture and icon object are looked up in the material panel only while they are
		// still null. The other selectors overwrite m_pTextureDesc with their own panel's card on
		// every call.
		if (m_pTextureDesc == null)
		{
			UITexture[] pObjectTexs = m_pPanelMaterial.gameObject.GetComponentsInChildren<UITexture>(true);
			for (int i = 0; i < pObjectTexs.Length; ++i)
			{
				if (pObjectTexs[i].name == "ItemCard")
				{
					m_pTextureDesc = pObjectTexs[i];
				}
			}
		}

		if (m_pObjectSelect == null)
		{
			Transform[] pObjectTrans = m_pPanelMaterial.gameObject.GetComponentsInChildren<Transform>(true);
			for (int i = 0; i < pObjectTrans.Length; ++i)
			{
				if (pObjectTrans[i].name == "ItemIcon")
				{
					m_pObjectSelect = pObjectTrans[i].gameObject;
				}
			}
		}

		pObjectLabels = m_pPanelInfo.gameObject.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pObjectLabels.Length; ++i)
		{
			if (pObjectLabels[i].name == "PriceLabel")
			{
				pObjectLabels[i].text = "" + pItem.iMoney;
			}
		}

		// The icon takes the grade icon index as its grade and a count of 1, and SetIconTip
		// attaches the tooltip to the same icon object.
		SetIconUI(pInfo.m_TID, m_pObjectSelect, 0, DataManager.Instance().GetGradeIconIndex(pItem.iGrade), 0, 0, 1);
		SetIconTip(pInfo.m_TID, m_pObjectSelect);

		m_iItemTID = pInfo.m_TID;
		m_iItemIndex = pSlot;
		m_sItemName = pItem.GetItemColorName();
		m_iItemNumber = pInfo.m_Count;
		m_iItemPrice = pItem.iMoney;

		pObjectLabels = m_pPanelMaterial.gameObject.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pObjectLabels.Length; ++i)
		{
			if (pObjectLabels[i].name == "ItemDescriptionLabel")
			{
				pObjectLabels[i].lineWidth = 400;
			}
		}
		
		// The highlight moves to this slot before the tick toggles. Callers that only want to show
		// details pass bCheck false.
		m_pDragPanel.SetSelectSlot(m_iItemIndex);
		if (bCheck)
			SetSelectIcon(m_iItemIndex);
	}

	/// <summary>
	/// Detail view for a summon entry, reading the parallel m_pDataSummonList. An out-of-range slot
	/// resets the same way SelectMaterialSlot does. Summons hide the panel's sell button and the
	/// info panel's price widgets. The card texture loads from charitem/icon_ plus the icon ID
	/// zero-padded to four digits, so ID 37 gives charitem/icon_0037.
	/// </summary>
	void SelectSummonSlot(int pSlot, bool bCheck = true)
	{
		if (pSlot < 0 || pSlot >= m_pInfoMaterialList.Count)
		{
			SetActive(m_pPanelSummon, false);
			SetActive(m_pPanelInfo, false);
			for (int i = 0; i < m_pDragPanel.GetPanelCount(); ++i)
			{
				for (int j = 0; j < 6; ++j)
					m_pDragPanel.SetCheck(i, j, false);
			}
			m_iSelectIDList.Clear();
			m_iSelectIndexList.Clear();
			m_iSelectTotalGold = 0;
			m_pLabelTotalPrice.text = "0";
			return;
		}

		SetActive(m_pPanelSummon, true);
		SetActive(m_pPanelInfo, true);

		JCItemMaterial pInfo = m_pInfoMaterialList[pSlot];
		CharacterData pItem = m_pDataSummonList[pSlot];
		if (pInfo == null || pItem == null)
			return;

		m_iSelectSlot = pSlot;
		m_iSelectID = pInfo.m_TID;

		UILabel[] pObjectLabels = m_pPanelSummon.gameObject.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pObjectLabels.Length; ++i)
		{
			if (pObjectLabels[i].name == "ItemNameLabel")
			{
				pObjectLabels[i].text = pItem.GetItemColorName();
			}
			else if (pObjectLabels[i].name == "ItemQuantityLabel")
			{
				pObjectLabels[i].text = DataManager.Instance().GetGameText("ItemNumber") + " : " + pInfo.m_Count;
			}
			else if (pObjectLabels[i].name == "ItemDescriptionLabel")
			{
				pObjectLabels[i].text = pItem.pItemDescription;
			}
		}

		UIButton[] pObjectBtns = m_pPanelSummon.gameObject.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < pObjectBtns.Length; ++i)
		{
			if (pObjectBtns[i].name == "SellButton")
			{
				SetActive(pObjectBtns[i].gameObject, false);
			}
		}
		
		UITexture[] pObjectTexs = m_pPanelSummon.gameObject.GetComponentsInChildren<UITexture>(true);
		for (int i = 0; i < pObjectTexs.Length; ++i)
		{
			if (pObjectTexs[i].name == "ItemCard")
			{
				m_pTextureDesc = pObjectTexs[i];
			}
		}
		
		Transform[] pObjectTrans = m_pPanelInfo.gameObject.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pObjectTrans.Length; ++i)
		{
			if (pObjectTrans[i].name == "PriceBoxSprite")
			{
				SetActive(pObjectTrans[i].gameObject, false);
			}
			else if (pObjectTrans[i].name == "PaymentImg")
			{
				SetActive(pObjectTrans[i].gameObject, false);
			}
			else if (pObjectTrans[i].name == "PriceLabel")
			{
				SetActive(pObjectTrans[i].gameObject, false);
			}
			else if (pObjectTrans[i].name == "Label")
			{
				SetActive(pObjectTrans[i].gameObject, false);
			}
		}
		
		m_pTextureInfoDesc = UIManager.Instance().GetUITex("charitem/icon_" + string.Format("{0:0000}", pItem.iIconID));
		if (m_pTextureInfoDesc != null && m_pTextureDesc != null) 
		{
			m_pTextureDesc.SetCustomTexture(m_pTextureInfoDesc);
		}

		m_iItemTID = pInfo.m_TID;
		m_iItemIndex = pSlot;
		m_sItemName = pItem.GetItemColorName();
		m_iItemNumber = pInfo.m_Count;

		pObjectLabels = m_pPanelSummon.gameObject.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pObjectLabels.Length; ++i)
		{
			if (pObjectLabels[i].name == "ItemDescriptionLabel")
			{
				pObjectLabels[i].lineWidth = 400;
			}
		}

		m_pDragPanel.SetSelectSlot(m_iItemIndex);
		if (bCheck)
			SetSelectIcon(m_iItemIndex);
	}

	/// <summary>
	/// Detail view for an equipment entry, identified by UID. An out-of-range slot resets the
	/// selection, unticking GetCol() cells per row. Otherwise it shows the item name with its
	/// enhancement level, lists the base stats with enhancement bonuses, and then shows either an
	/// accessory's additive skill text or the enchant slots. Finally it records the item and
	/// toggles its tick when bCheck is true.
	/// </summary>
	public void SelectEquipSlot(int pSlot, bool bCheck = true)
	{
		// Enchant labels, enchant slot sprites and the skill label are collected during the name
		// scans below and filled in afterwards.
		UILabel[] pExpandLabel = new UILabel[3];
		UISprite[] pExpandSprite = new UISprite[3];
		UILabel pSkillLabel = null;

		if (pSlot < 0 || pSlot >= m_pInfoEquipList.Count)
		{
			SetActive(m_pPanelEquip, false);
			SetActive(m_pPanelInfo, false);
			for (int i = 0; i < m_pDragPanel.GetPanelCount(); ++i)
			{
				for (int j = 0; j < m_pDragPanel.GetCol(); ++j)
					m_pDragPanel.SetCheck(i, j, false);
			}
			m_iSelectIDList.Clear();
			m_iSelectIndexList.Clear();
			m_iSelectTotalGold = 0;
			m_pLabelTotalPrice.text = "0";
			return;
		}

		JCItemEquip pInfo = m_pInfoEquipList[pSlot];
		ItemEquipData pItem = DataManager.Instance().GetItemEquipData(pInfo.m_TID);
		if (pInfo == null || pItem == null)
			return;

		m_iSelectSlot = pSlot;
		m_iSelectID = pInfo.m_UID;

		SetActive(m_pPanelEquip, true);
		SetActive(m_pPanelInfo, true);

		UILabel[] pObjectLabels = m_pPanelEquip.gameObject.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pObjectLabels.Length; ++i)
		{
			if (pObjectLabels[i].name == "ItemNameLabel")
			{
				if(pInfo.m_Level > 0)
				{
					// Enhanced items get a coloured +level suffix, for example +3 for level 3.
					pObjectLabels[i].text = pItem.GetItemColorName() + " [1FFFFC]+" + pInfo.m_Level;
				}
				else
				{
					pObjectLabels[i].text = pItem.GetItemColorName();
				}
			}
			else if (pObjectLabels[i].name == "RequiredLevelLabel")
			{
				if(pItem.iReqLevel > 0)
				{
					pObjectLabels[i].text = DataManager.Instance().GetGameText("EquipLevel") + " : " + pItem.iReqLevel;
				}
				else
				{
					pObjectLabels[i].text = string.Empty;
				}
			}
			else if (pObjectLabels[i].name == "RequiredClassLabel")
			{
				pObjectLabels[i].text = DataManager.Instance().GetEquipSubJobString(pItem.iReqSubJob);
			}
			else if (pObjectLabels[i].name == "ItemDescriptionLabel")
			{
				pObjectLabels[i].text = pItem.pItemDescription;
			}
			else if (pObjectLabels[i].name == "EquipPartsLabel")
			{
				// Item types outside 1 to 4 leave the part label text as it was.
				if (pItem.iItemType == 1)					//무기
				{
					pObjectLabels[i].text = DataManager.Instance().GetGameText("Weapon");
				}
				else if (pItem.iItemType == 3)				//방어구
				{
					pObjectLabels[i].text = DataManager.Instance().GetGameText("Armor");
				}
				else if (pItem.iItemType == 2)				//서브무기
				{
					pObjectLabels[i].text = DataManager.Instance().GetGameText("SubWeapon");
				}
				else if (pItem.iItemType == 4)				//악세서리
				{
					pObjectLabels[i].text = DataManager.Instance().GetGameText("Accessory");
				}
			}
			else if (pObjectLabels[i].name == "StatLabel1")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "StatLabel2")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "StatLabel3")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "EnchantStatLabel1")
			{
				SetActive(pObjectLabels[i], false);
				pExpandLabel[0] = pObjectLabels[i];
			}
			else if (pObjectLabels[i].name == "EnchantStatLabel2")
			{
				SetActive(pObjectLabels[i], false);
				pExpandLabel[1] = pObjectLabels[i];
			}
			else if (pObjectLabels[i].name == "EnchantStatLabel3")
			{
				SetActive(pObjectLabels[i], false);
				pExpandLabel[2] = pObjectLabels[i];
			}
			else if (pObjectLabels[i].name == "SkillLabel1")
			{
				pSkillLabel = pObjectLabels[i];
				SetActive(pSkillLabel.gameObject, false);
			}
		}

		UITexture[] pObjectTexs = m_pPanelEquip.gameObject.GetComponentsInChildren<UITexture>(true);
		for (int i = 0; i < pObjectTexs.Length; ++i)
		{
			if (pObjectTexs[i].name == "ItemCard")
			{
				m_pTextureDesc = pObjectTexs[i];
				break;
			}
		}

		UISprite[] pObjectSprites = m_pPanelEquip.gameObject.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < pObjectSprites.Length; ++i)
		{
			if (pObjectSprites[i].name == "BoxSprite")
			{
				pObjectSprites[i].spriteName = "EquipIcon" + DataManager.Instance().GetGradeIconIndex(pItem.iRare);
			}
			else if (pObjectSprites[i].name == "EnchantSlot1")
			{
				SetActive(pObjectSprites[i].gameObject, false);
				pExpandSprite[0] = pObjectSprites[i];
			}
			else if (pObjectSprites[i].name == "EnchantSlot2")
			{
				SetActive(pObjectSprites[i].gameObject, false);
				pExpandSprite[1] = pObjectSprites[i];
			}
			else if (pObjectSprites[i].name == "EnchantSlot3")
			{
				SetActive(pObjectSprites[i].gameObject, false);
				pExpandSprite[2] = pObjectSprites[i];
			}
		}

		// Three base stats, one per StatLabel; options of unknown type stay hidden. The bonus is
		// Base × Expand × 0.0001 × Level, truncated to int, and is shown only when both Expand and
		// Level are nonzero. For example, base 200, expand 500 and level 3 give 30, so the label
		// reads name : 200 +30.
		for (int i = 0; i < pObjectLabels.Length; ++i)
		{
			for (int j = 0; j < 3; j++)
			{
				if (pObjectLabels[i].name == "StatLabel" + (j + 1))
				{
					if (pInfo.m_DefaultOption[j].m_Type == (int)UserItemStats.USERITEMSTATS_TYPE.USERITEMSTATS_TYPE_UNKNOWN)
						continue;

					if (pInfo.m_DefaultOption[j].m_Expand == 0 || pInfo.m_Level == 0)
					{
						pObjectLabels[i].text = "[FFFFFF]" + DataManager.Instance().GetStatString(pInfo.m_DefaultOption[j].m_Type) + " : " + pInfo.m_DefaultOption[j].m_Base;
					}
					else
					{
						pObjectLabels[i].text = string.Format("[FFFFFF]{0} : {1}[1FFFFC] +{2}", 
																								DataManager.Instance().GetStatString(pInfo.m_DefaultOption[j].m_Type), 
																								pInfo.m_DefaultOption[j].m_Base,
																								(int)(pInfo.m_DefaultOption[j].m_Base * pInfo.m_DefaultOption[j].m_Expand * 0.0001f * pInfo.m_Level));
					}

					SetActive(pObjectLabels[i], true);
				}
			}
		}

		// 스킬 레이블 제거
		if (m_plstLabelExpand0 != null && m_plstLabelExpand0.Count > 0)
		{
			// Lines generated for the previously shown item are destroyed before any new ones are
			// built.
			for (int i = 0; i < m_plstLabelExpand0.Count; i++)
			{
				Object.Destroy(m_plstLabelExpand0[i].gameObject);
				m_plstLabelExpand0[i] = null;
			}
			m_plstLabelExpand0.Clear();
		}

		// Accessories (type 4) show no enchant labels. Their additive skill's ability lines and
		// description are spread over the skill label by SettingLabelLines, which fills
		// m_plstLabelExpand0.
		if (pItem.iItemType == 4)
		{
			for (int i = 0; i < pExpandLabel.Length; i++)
				SetActive(pExpandLabel[i], false);

			SkillData pAddSkillData = DataManager.Instance().GetSkillData(pItem.iAddtiveSkill);
			if (pAddSkillData != null && pSkillLabel != null)
			{
				SetActive(pSkillLabel.gameObject, true);

				List<string> lstString0 = new List<string>();
				TooTip_SkillInfo.AddSkillAbilityText(lstString0, pAddSkillData, 1);

				if (string.IsNullOrEmpty(pAddSkillData.pSkillDesc) == false)
					lstString0.Add(pAddSkillData.pSkillDesc);

				SettingLabelLines(pSkillLabel, m_plstLabelExpand0, lstString0);
			}
			else
			{
				SetActive(pSkillLabel, false);
			}
		}
		else
		{
			// Other items show iExpandOptionCount enchant entries, up to three, and iShowIndex and
			// iActive advance together. An option of type 0 shows as an empty EnchantSlot n at
			// half alpha; a set option shows as stat : value at full alpha. With a count of 2 and
			// options of type 0 then a stat, label 1 reads EnchantSlot1 dimmed and label 2 shows
			// the stat.
			int iShowIndex = 0;
			int iActive = 0;
			for (; iShowIndex < pExpandLabel.Length; iShowIndex++)
			{
				if (iActive >= pItem.iExpandOptionCount)
					break;

				SetActive(pExpandLabel[iActive], true);
				if (pInfo.m_ExpandOption[iShowIndex].m_Type == 0)
				{
					pExpandLabel[iActive].text = DataManager.Instance().GetGameText("EnchantSlot") + (iActive + 1);
					SetColor(pExpandLabel[iActive], new Color32(255, 189, 41, 128));
					++iActive;
				}
				else
				{
					pExpandLabel[iActive].text = DataManager.Instance().GetStatString(pInfo.m_ExpandOption[iShowIndex].m_Type) + " : " + pInfo.m_ExpandOption[iShowIndex].m_Base;
					SetColor(pExpandLabel[iActive], new Color32(255, 189, 41, 255));
					SetActive(pExpandLabel[iActive], true);
					++iActive;
				}
			}

			// One slot sprite is shown per enchant option, starting from the first. The rest stay
			// hidden from the scan above.
			int iActiveIndex = 0;
			int iOpenCount = 0;
			for (; iActiveIndex < pExpandSprite.Length; iActiveIndex++)
			{
				if (iOpenCount >= pItem.iExpandOptionCount)
					break;

				SetActive(pExpandSprite[iOpenCount], true);
				++iOpenCount;
			}
		}

		pObjectLabels = m_pPanelInfo.gameObject.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pObjectLabels.Length; ++i)
		{
			if (pObjectLabels[i].name == "PriceLabel")
				pObjectLabels[i].text = "" + pItem.iMoney;
		}

		// Equipment cards load from equip/icon_ plus the four-digit icon ID, so ID 5 gives
		// equip/icon_0005.
		m_pTextureInfoDesc = UIManager.Instance().GetUITex("equip/icon_" + string.Format("{0:0000}", pItem.iIconID));
		if (m_pTextureInfoDesc != null && m_pTextureDesc != null)
		{
			m_pTextureDesc.SetCustomTexture(m_pTextureInfoDesc);
		}

		pObjectLabels = m_pPanelEquip.gameObject.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pObjectLabels.Length; ++i)
		{
			if (pObjectLabels[i].name == "ItemDescriptionLabel")
			{
				pObjectLabels[i].lineWidth = 400;
			}
		}
		
		// Equipment is recorded with a count of 1, since each entry is a single UID.
		ItemEquipData pItemData = DataManager.Instance().GetItemEquipData(pInfo.m_TID);
		m_iItemUID = pInfo.m_UID;
		m_iItemTID = pInfo.m_TID;
		m_iItemIndex = pSlot;
		m_sItemName = pItem.GetItemColorName();
		m_iItemRare = pItemData.iRare;
		m_iItemNumber = 1;
		m_iItemPrice = pItemData.iMoney;

		m_pDragPanel.SetSelectSlot(m_iItemIndex);
		if (bCheck)
			SetSelectIcon(m_iItemIndex);
	}

	/// <summary>
	/// Detail view for an entry of the other-items list, reading m_pDataEtcList in parallel. An
	/// out-of-range slot resets the same way as the other selectors. The box sprite name takes the
	/// grade icon index, the use button is enabled only for item type 2, the sell button only when
	/// iSellGold is above 0, and the card texture comes from itemetc/icon_ plus the four-digit icon
	/// ID.
	/// </summary>
	void SelectEtcSlot(int pSlot, bool bCheck = true)
	{
		if (pSlot < 0 || pSlot >= m_pInfoMaterialList.Count)
		{
			SetActive(m_pPanelEtc, false);
			SetActive(m_pPanelInfo, false);
			for (int i = 0; i < m_pDragPanel.GetPanelCount(); ++i)
			{
				for (int j = 0; j < 6; ++j)
					m_pDragPanel.SetCheck(i, j, false);
			}
			m_iSelectIDList.Clear();
			m_iSelectIndexList.Clear();
			m_iSelectTotalGold = 0;
			m_pLabelTotalPrice.text = "0";
			return;
		}

		SetActive(m_pPanelEtc, true);
		SetActive(m_pPanelInfo, true);

		JCItemMaterial pInfo = m_pInfoMaterialList[pSlot];
		ItemEtcData pItem = m_pDataEtcList[pSlot];
		if (pInfo == null || pItem == null)
			return;

		m_iSelectSlot = pSlot;
		m_iSelectID = pInfo.m_TID;

		UILabel[] pObjectLabels = m_pPanelEtc.gameObject.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pObjectLabels.Length; ++i)
		{
			if (pObjectLabels[i].name == "ItemNameLabel")
			{
				pObjectLabels[i].text = pItem.GetItemColorName();
			}
			else if (pObjectLabels[i].name == "ItemQuantityLabel")
			{
				pObjectLabels[i].text = DataManager.Instance().GetGameText("ItemNumber") + " : " + pInfo.m_Count;
			}
			else if (pObjectLabels[i].name == "ItemDescriptionLabel")
			{
				pObjectLabels[i].text = pItem.pItemDescription;
			}
			else if (pObjectLabels[i].name == "SLabel1")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "SLabel2")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "SLabel3")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "SLabel4")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "SLabel5")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "SLabel6")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "StatLabel1")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "StatLabel2")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "StatLabel3")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "StatLabel4")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "StatLabel5")
			{
				SetActive(pObjectLabels[i], false);
			}
			else if (pObjectLabels[i].name == "StatLabel6")
			{
				SetActive(pObjectLabels[i], false);
			}
		}

		UISprite[] pObjectSPrites = m_pPanelEtc.gameObject.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < pObjectSPrites.Length; ++i)
		{
			if (pObjectSPrites[i].name == "BoxSprite")
			{
				pObjectSPrites[i].spriteName = "SourceIcon" + DataManager.Instance().GetGradeIconIndex(pItem.iRare);
			}
		}

		UIButton[] pObjectBtns = m_pPanelEtc.gameObject.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < pObjectBtns.Length; ++i)
		{
			if (pObjectBtns[i].name == "UseButton")
			{
				if (pItem.iItemType == 2)
				{
					SetEnabled(pObjectBtns[i], true, true);
				}
				else
				{
					SetEnabled(pObjectBtns[i], false, true);
				}
			}
			else if (pObjectBtns[i].name == "SellButton")
			{
				if (pItem.iSellGold <= 0)
				{
					SetEnabled(pObjectBtns[i], false, true);
				}
				else
				{
					SetEnabled(pObjectBtns[i], true, true);
				}
			}
		}

		UITexture[] pObjectTexs = m_pPanelEtc.gameObject.GetComponentsInChildren<UITexture>(true);
		for (int i = 0; i < pObjectTexs.Length; ++i)
		{
			if (pObjectTexs[i].name == "ItemCard")
			{
				m_pTextureDesc = pObjectTexs[i];
			}
		}
		
		pObjectLabels = m_pPanelInfo.gameObject.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pObjectLabels.Length; ++i)
		{
			if (pObjectLabels[i].name == "PriceLabel")
			{
				// Etc items show iSellGold as their price, not iMoney.
				pObjectLabels[i].text = "" + pItem.iSellGold;
			}
		}
		
		m_pTextureInfoDesc = UIManager.Instance().GetUITex("itemetc/icon_" + string.Format("{0:0000}", pItem.iIconID));
		if (m_pTextureInfoDesc != null && m_pTextureDesc != null)
		{
			m_pTextureDesc.SetCustomTexture(m_pTextureInfoDesc);
		}

		m_iItemTID = pInfo.m_TID;
		m_iItemIndex = pSlot;
		m_sItemName = pItem.GetItemColorName();
		m_iItemNumber = pInfo.m_Count;
		m_iItemPrice = pItem.iSellGold;

		pObjectLabels = m_pPanelEtc.gameObject.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pObjectLabels.Length; ++i)
		{
			if (pObjectLabels[i].name == "ItemDescriptionLabel")
			{
				pObjectLabels[i].lineWidth = 400;
			}
		}
		
		m_pDragPanel.SetSelectSlot(m_iItemIndex);
		if (bCheck)
			SetSelectIcon(m_iItemIndex);
	}

	/// <summary>
	/// Server reply to a sell request. It clears the wait flag first so clicks work again. A
	/// nonzero error is logged and the selection is left as it was. On success, the current menu's
	/// list is rebuilt and its selection reset, both action buttons are disabled and the check-all
	/// caption is updated.
	/// </summary>
	public void OnSell(short sError)
	{
		m_bWaitServer = false;
		if (sError != 0)
		{
			Debug.LogError("InvenUI.OnSell() Error : " + sError);
			return;
		}
	
		if (m_iMenuIndex == 0)
		{
			RefreshMaterial();
			SelectMaterialSlot(-1);
		}
		else if (m_iMenuIndex == 1)
		{
			RefreshSummon();
			SelectSummonSlot(-1);
		}
		else if (m_iMenuIndex == 2)
		{
			RefreshEquip();
			SelectEquipSlot(-1);
		}
		else if (m_iMenuIndex == 3)
		{
			RefreshItem();
			SelectEtcSlot(-1);
		}
		
		SetEnabled(m_pButtonSell, false, true);
		SetEnabled(m_pButtonBreak, false, true);

		SoundManager.Instance().PlayEffect("PURCHASE");
		
		CheckAllButtonState();
	}

	/// <summary>
	/// Confirmation result for selling. It copies the ticked IDs into a fixed 50-entry array, where
	/// unused entries stay 0, and sets the wait flag. It then sends an equipment sell request with
	/// UIDs for menu 2, or a material sell request otherwise.
	/// </summary>
	public void OnPopupSell(bool bOk)
	{
		if (bOk)
		{
			if (m_iSelectIDList.Count > 50)
			{
				string strCountMax = string.Format(DataManager.Instance().GetGameText("ItemCountMax"), 50);
				UIManager.Instance().OpenPopup(null, null, strCountMax);
				return;
			}
			int[] iIDList = new int[50];
			for (int i = 0; i < m_iSelectIDList.Count; ++i)
			{
				iIDList[i] = m_iSelectIDList[i];
			}
			m_bWaitServer = true;
			if (m_iMenuIndex == 2)
			{
				JCNetworkManager.Instance.SendEquipmentSellReq(OnSell, iIDList);
			}
			else
			{
				Dictionary<int, JCItemMaterial> pItemMaterial = JCNetworkManager.Instance.GetItemMaterialDic();
				int[] iNumberList = new int[50];

				// The material path builds a parallel count array from the current dictionary, so
				// each ticked TID sells its whole stack. Scanning stops at the first 0 entry,
				// which marks the end of the ticked IDs: with 3 ticked, entries 0 to 2 get counts
				// and the rest stay 0.
				for (int i = 0; i < iIDList.Length; ++i)
				{
					if (iIDList[i] == 0)
					{
						break;
					}

					foreach (JCItemMaterial pMaterial in pItemMaterial.Values)
					{
						if (pMaterial.m_TID == iIDList[i])
						{
							iNumberList[i] = pMaterial.m_Count;
							break;
						}
					}
				}

				JCNetworkManager.Instance.SendMaterialSellReq(OnSell, iIDList, iNumberList);
			}
		}
	}
	
	/// <summary>
	/// Server reply to a dismantle request. It clears the wait flag, and on error it closes
	/// InvenBreakAllUI if it is open, then logs. On success it refreshes the same way OnSell does,
	/// with a different effect sound.
	/// </summary>
	public void OnBreak(short sError)
	{
		m_bWaitServer = false;
		if (sError != 0)
		{
			UIBase pInvenBreakAllUI = UIManager.Instance().GetUI("InvenBreakAllUI");
			if (pInvenBreakAllUI != null)
			{
				UIManager.Instance().RemoveUI("InvenBreakAllUI");
			}
			Debug.LogError("InvenUI.OnBreak() Error : " + sError);
			return;
		}
		
		if (m_iMenuIndex == 0)
		{
			RefreshMaterial();
			SelectMaterialSlot(-1);
		}
		else if (m_iMenuIndex == 1)
		{
			RefreshSummon();
			SelectSummonSlot(-1);
		}
		else if (m_iMenuIndex == 2)
		{
			RefreshEquip();
			SelectEquipSlot(-1);
		}
		else if (m_iMenuIndex == 3)
		{
			RefreshItem();
			SelectEtcSlot(-1);
		}

		SoundManager.Instance().PlayEffect("ITEM_RESOLVE");
		
		SetEnabled(m_pButtonSell, false, true);
		SetEnabled(m_pButtonBreak, false, true);

		CheckAllButtonState();
	}

	/// <summary>
	/// Callback registered when OnPopupBreak adds InvenBreakAllUI. It sends the dismantle request
	/// for the ticked UIDs in a 50-entry array with unused entries left at 0; iSel is not read.
	/// </summary>
	public void OnInvenBreakAllUI(UIBase pUI, int iSel)
	{
		int[] iIDList = new int[50];
		for (int i = 0; i < m_iSelectIDList.Count; ++i)
		{
			iIDList[i] = m_iSelectIDList[i];
		}
		JCNetworkManager.Instance.SendEquipmentDismantleReq(OnBreak, iIDList);
	}

	/// <summary>
	/// Confirmation result for dismantling. It enforces the 50 cap, sets the wait flag so OnClick
	/// ignores input, and adds InvenBreakAllUI. The request itself goes out from that UI's
	/// callback.
	/// </summary>
	public void OnPopupBreak(bool bOk)
	{
		if (bOk)
		{
			if (m_iSelectIDList.Count > 50)
			{
				string strCountMax = string.Format(DataManager.Instance().GetGameText("ItemCountMax"), 50);
				UIManager.Instance().OpenPopup(null, null, strCountMax);
				return;
			}

			m_bWaitServer = true;
			UIManager.Instance().AddUI("InvenBreakAllUI", OnInvenBreakAllUI);
		}
	}

	/// <summary>
	/// Finds its widgets by exact object name under m_pParent and stops early when there is no
	/// parent. Both action buttons start disabled, the drag panel is set to six icons and six
	/// buttons per row named ItemButton1 to ItemButton6, and every filter flag starts true. The
	/// fixed 6 in the index arithmetic elsewhere depends on this six-column setting.
	/// </summary>
	public override void Create()
	{
		base.Create();
		if (m_pParent == null)
		{
			return;
		}

		Transform[] pObjectTrans = m_pParent.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pObjectTrans.Length; ++i)
		{
			if (pObjectTrans[i].name == "ListPanel")
			{
				m_pPanelList = pObjectTrans[i].gameObject;
			}
			else if (pObjectTrans[i].name == "SorucePanel")
			{
				m_pPanelMaterial = pObjectTrans[i].gameObject;
			}
			else if (pObjectTrans[i].name == "SummonPanel")
			{
				m_pPanelSummon = pObjectTrans[i].gameObject;
			}
			else if (pObjectTrans[i].name == "EquipPanel")
			{
				m_pPanelEquip = pObjectTrans[i].gameObject;
			}
			else if (pObjectTrans[i].name == "ItemPanel")
			{
				m_pPanelEtc = pObjectTrans[i].gameObject;
			}
			else if (pObjectTrans[i].name == "InfoPanel")
			{
				m_pPanelInfo = pObjectTrans[i].gameObject;
			}
			else if (pObjectTrans[i].name == "TotalPriceBox")
			{
				// In the total price box, PriceLabel becomes the footer total and Label becomes
				// the caption that SetSell and SetBreak set.
				UILabel[] pObjectLabels = pObjectTrans[i].gameObject.GetComponentsInChildren<UILabel>(true);
				for (int j = 0; j < pObjectLabels.Length; ++j)
				{
					if (pObjectLabels[j].name == "PriceLabel")
					{
						m_pLabelTotalPrice = pObjectLabels[j];
						m_pLabelTotalPrice.text = "0";
					}
					else if (pObjectLabels[j].name == "Label")
					{
						m_pLabelTotalCaption = pObjectLabels[j];
					}
				}
			}
		}

		UIPanel[] pObjectPanel = m_pParent.GetComponentsInChildren<UIPanel>(true);
		for (int i = 0; i < pObjectPanel.Length; ++i)
		{
			if (pObjectPanel[i].name == "SoruceMenu")
			{
				m_pPanelSortSource = pObjectPanel[i];
				UICheckbox[] pObjectCheckbox = m_pPanelSortSource.GetComponentsInChildren<UICheckbox>(true);
				for (int j = 0; j < pObjectCheckbox.Length; ++j)
				{
					
				}
			}
			else if (pObjectPanel[i].name == "EquipMenu")
			{
				m_pPanelSortEquip = pObjectPanel[i];
				UICheckbox[] pObjectCheckbox = m_pPanelSortEquip.GetComponentsInChildren<UICheckbox>(true);
				for (int j = 0; j < pObjectCheckbox.Length; ++j)
				{
					
				}
			}
		}

		UIButton[] pObjectButton = m_pParent.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < pObjectButton.Length; ++i)
		{
			if (pObjectButton[i].name == "SellButton")
			{
				m_pButtonSell = pObjectButton[i];
				SetEnabled(m_pButtonSell, false, true);
			}
			else if (pObjectButton[i].name == "BreakButton")
			{
				m_pButtonBreak = pObjectButton[i];
				SetEnabled(m_pButtonBreak, false, true);
			}
		}

		UILabel[] pObjectLabel = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pObjectLabel.Length; ++i)
		{
			if(pObjectLabel[i].name == "TitleLabel")
			{
				m_pLabelTitle = pObjectLabel[i];
			}
			if(pObjectLabel[i].name == "CheckLabel")
			{
				m_pLabelCheckButton = pObjectLabel[i];
			}
		}

		//정보창 라벨 갱신
		UISprite[] pObjectSprite = m_pPanelInfo.gameObject.GetComponentsInChildren<UISprite>(true);
		// Price widgets of the info panel are cached here so the Refresh methods can hide them
		// when a list is empty.
		for (int i = 0; i < pObjectSprite.Length; ++i)
		{
			if (pObjectSprite[i].name == "PriceBoxSprite")
			{
				m_pSprite_Info_PriceBox = pObjectSprite[i];
			}
			else if (pObjectSprite[i].name == "PaymentImg")
			{
				m_pSprite_Info_PaymentImg = pObjectSprite[i];
			}
		}

		pObjectLabel = m_pPanelInfo.gameObject.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pObjectLabel.Length; ++i)
		{
			if (pObjectLabel[i].name == "PriceLabel")
			{
				m_pLabel_Info_PriceLabel = pObjectLabel[i];
				m_pLabel_Info_PriceLabel.text = "0";
			}
			else if (pObjectLabel[i].name == "Label")
			{
				m_pLabel_Info_Label = pObjectLabel[i];
			}
		}


		// Grid cells get six icons and six buttons. The button names must match the names OnClick
		// compares against.
		m_pDragPanel.Create(m_pPanelList.gameObject);
		m_pDragPanel.SettingIconCnt(6, "ItemCard");
		m_pDragPanel.SettingButtonCnt(6);
		m_pDragPanel.SettingButtonInfo(0, "ItemButton1");
		m_pDragPanel.SettingButtonInfo(1, "ItemButton2");
		m_pDragPanel.SettingButtonInfo(2, "ItemButton3");
		m_pDragPanel.SettingButtonInfo(3, "ItemButton4");
		m_pDragPanel.SettingButtonInfo(4, "ItemButton5");
		m_pDragPanel.SettingButtonInfo(5, "ItemButton6");

		for(int i = 0; i < (int)SIZE.RareSize; i++)
		{
			m_RareFilterS[i] = true;
		}
		for(int i = 0; i < (int)SIZE.PartSize; i++)
		{
			m_PartFilterS[i] = true;
		}
		
		// The order checkbox is the one named SortButton. Update reads it every frame, so it must
		// be found here.
		UICheckbox[] pObjectTogles = m_pParent.GetComponentsInChildren<UICheckbox>(true);
		for(int i = 0; i < pObjectTogles.Length; i++)
		{
			if(pObjectTogles[i].name == "SortButton")
			{
				m_pCheckbOrder = pObjectTogles[i];
			}
		}
	}

	protected bool m_bDragPanelScrollMode = false;
	protected float m_bSaveDragPanelPosY = 0.0f;
	protected float m_bSaveDragClipPosY = 0.0f;

	/// <summary>
	/// Close countdown in frames. CloseUI sets it to 2, Update counts down and removes the UI when
	/// it reaches 0, and OnClick ignores input while it is above 0.
	/// </summary>
	protected int m_iCloseCount = 0;

	/// <summary>
	/// Starts the close countdown; while the countdown runs, later calls return true and do nothing
	/// else. Before closing, it refreshes the underlying InvenUI for the same menu, reselects that
	/// UI's own last slot, updates its new-item markers and shows it again.
	/// </summary>
	public override bool CloseUI()
	{
		if (m_iCloseCount > 0)
		{
			return true;
		}
		m_iCloseCount = 2;
		
		InvenUI pInvenUI = UIManager.Instance().GetUI("InvenUI") as InvenUI;
		if (pInvenUI != null)
		{
			if (m_iMenuIndex == 0)
			{
				pInvenUI.RefreshMaterial();
				pInvenUI.SelectMaterialSlot(pInvenUI.GetSelectItemSlot());
				pInvenUI.CheckUpgradeNew();
			}
			else if (m_iMenuIndex == 1)
			{
				pInvenUI.RefreshSummon();
				pInvenUI.SelectSummonSlot(pInvenUI.GetSelectItemSlot());
				pInvenUI.CheckSummonNew();
			}
			else if (m_iMenuIndex == 2)
			{
				pInvenUI.RefreshEquip();
				pInvenUI.SelectEquipSlot(pInvenUI.GetSelectItemSlot());
				pInvenUI.CheckEquipNew();
				pInvenUI.CheckEtcNew();
			}
			else if (m_iMenuIndex == 3)
			{
				pInvenUI.RefreshItem();
				pInvenUI.SelectEtcSlot(pInvenUI.GetSelectItemSlot());
				pInvenUI.CheckEtcNew();
			}

			pInvenUI.SetActive(true);
		}
		
		return true;
	}

	protected bool m_bAllSelectState = false;
	
	/// <summary>
	/// Dispatches clicks by object name. Clicks are ignored while a server reply is awaited, while
	/// closing, or while a tooltip is open. Names are tested in separate if blocks, and the
	/// grid-cell and check-all handlers both update the check-all caption.
	/// </summary>
	public override void OnClick(GameObject gs)
	{
		if (gs == null)
			return;
		
		if (m_bWaitServer == true)
		{
			return;
		}
		
		if (m_iCloseCount > 0)
		{
			return;
		}
		
		if (IsTip() == true)
		{
			return;
		}
		
		if (gs.name == "CloseButton")
		{
			CloseUI();
		}
		
		if (gs.name == "AllSellButton")
		{
			SelectAllSlot();
		}

		if (gs.name == "SellButton")
		{
			// Equipment sales pick among four confirmation texts, depending on whether the ticks
			// include high-grade or experienced items and whether they include enhanced items.
			// Other menus use the plain text.
			if (m_iMenuIndex == 2)
			{
				if (IsEquipGradeSItem() == true && IsEquipEnhanceItem() == true)
				{
					UIManager.Instance().OpenPopup(OnPopupSell, null, DataManager.Instance().GetGameText("SellEnhanceGradeSItem"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
				}
				else if (IsEquipGradeSItem() == true)
				{
					UIManager.Instance().OpenPopup(OnPopupSell, null, DataManager.Instance().GetGameText("SellGradeSItem"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
				}
				else if (IsEquipEnhanceItem() == true)
				{
					UIManager.Instance().OpenPopup(OnPopupSell, null, DataManager.Instance().GetGameText("SellEnhanceItem"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
				}
				else
				{
					UIManager.Instance().OpenPopup(OnPopupSell, null, DataManager.Instance().GetGameText("SelectSellItem"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
				}
			}
			else
			{
				UIManager.Instance().OpenPopup(OnPopupSell, null, DataManager.Instance().GetGameText("SelectSellItem"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
			}
		}
		if (gs.name == "BreakButton")
		{
			// If the break cost in m_iSelectTotalGold is above the player's game points, the
			// not-enough-money pop-up opens instead of a confirmation.
			if (m_iSelectTotalGold > GameMoney.Instance().GamePoint)
			{
				UIManager.Instance().OpenPopup(null, null, string.Empty, ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, 2004);
			}
			else if (IsEquipGradeSItem() == true && IsEquipEnhanceItem() == true)
			{
				UIManager.Instance().OpenPopup(OnPopupBreak, null, DataManager.Instance().GetGameText("BreakEnhanceGradeSItem"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
			}
			else if (IsEquipGradeSItem() == true)
			{
				UIManager.Instance().OpenPopup(OnPopupBreak, null, DataManager.Instance().GetGameText("BreakGradeSItem"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
			}
			else if (IsEquipEnhanceItem() == true)
			{
				UIManager.Instance().OpenPopup(OnPopupBreak, null, DataManager.Instance().GetGameText("BreakEnhanceItem"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
			}
			else
			{
				UIManager.Instance().OpenPopup(OnPopupBreak, null, DataManager.Instance().GetGameText("SelectBreakItem"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
			}
		}
		
		// GetButtonByGO reports the row and button column of the clicked object. Both values are
		// checked against -1 to tell a grid cell from other objects.
		int iBtnIdx = -1, iItemIdx = -1;
		m_pDragPanel.GetButtonByGO(gs, out iItemIdx, out iBtnIdx);
		
		if (iBtnIdx != -1 && iItemIdx != -1)
		{
			PanelItemInfo pPanelInfo = null;
			pPanelInfo = m_pDragPanel.GetItem(iItemIdx);
			UIButton pBtn = null;
			if (pPanelInfo != null)
			{
				// Finds the row's button for the clicked column by name, and requires that name to
				// match the clicked object before selecting.
				for (int j = 0; j < pPanelInfo.pButtons.Length; j++)
				{
					switch (iBtnIdx)
					{
					case 0:
						if (pPanelInfo.pButtons[j].name == "ItemButton1") pBtn = pPanelInfo.pButtons[j];
						break;
					case 1:
						if (pPanelInfo.pButtons[j].name == "ItemButton2") pBtn = pPanelInfo.pButtons[j];
						break;
					case 2:
						if (pPanelInfo.pButtons[j].name == "ItemButton3") pBtn = pPanelInfo.pButtons[j];
						break;
					case 3:
						if (pPanelInfo.pButtons[j].name == "ItemButton4") pBtn = pPanelInfo.pButtons[j];
						break;
					case 4:
						if (pPanelInfo.pButtons[j].name == "ItemButton5") pBtn = pPanelInfo.pButtons[j];
						break;
					case 5:
						if (pPanelInfo.pButtons[j].name == "ItemButton6") pBtn = pPanelInfo.pButtons[j];
						break;
					}
				}

				if (pBtn != null && pBtn.name == gs.name)
				{
					if (m_iMenuIndex == 0)
					{
						// The list index is row × columns + column, so row 3, column 4 with six
						// columns gives 22.
						SelectMaterialSlot(iItemIdx * m_pDragPanel.GetCol() + iBtnIdx);
					}
					else if (m_iMenuIndex == 1)
					{
						SelectSummonSlot(iItemIdx * m_pDragPanel.GetCol() + iBtnIdx);
					}
					else if (m_iMenuIndex == 2)
					{
						SelectEquipSlot(iItemIdx * m_pDragPanel.GetCol() + iBtnIdx);
					}
					else if (m_iMenuIndex == 3)
					{
						SelectEtcSlot(iItemIdx * m_pDragPanel.GetCol() + iBtnIdx);
					}
				}
			}
			CheckAllButtonState();
		}

		if(gs.name == "FilterButton")
		{
			UIManager.Instance().AddUI("ItemConfigUI", OnItemConfigUI);
		}
		if(gs.name == "CheckButton")
		{
			// Check-all flips the target state, then toggles each cell whose tick differs from it
			// through the menu's select method; cells already in the target state are left alone.
			// Only menus 0 and 2 react.
			m_bAllSelectState = !m_bAllSelectState;
			for(int i = 0; i < m_pDragPanel.GetNumber(); ++i)
			{
				if (IsSelectSlotState(i) != m_bAllSelectState)
				{
					switch (m_iMenuIndex)
					{
					case 0: SelectMaterialSlot(i); break;
					case 2: SelectEquipSlot(i); break;
					}
				}
			}
			CheckAllButtonState();
		}
	}

	/// <summary>
	/// Callback when ItemConfigUI is added. It hands that UI the current menu and both filter
	/// arrays, and the chosen flags come back through SetRareFilter and SetPartFilter.
	/// </summary>
	public void OnItemConfigUI(UIBase pBase, int iSel)
	{
		ItemConfigUI pUI = pBase as ItemConfigUI;
		if (pUI != null) 
		{
			pUI.SetOption(m_iMenuIndex);
			pUI.SetRareFilter(m_RareFilterS);
			pUI.SetPartFilter(m_PartFilterS);
		}
	}

	/// <summary>
	/// Sort toggles set m_iSortType, rebuild the list and reselect the previously shown item by ID
	/// at its new position. Only the first activation passes bCheck true; later ones just
	/// redisplay, and a -1 from GetFindSlot resets the selection. SortGrade rebuilds materials in
	/// sell mode outside menu 2 and equipment otherwise, while SorQuantity rebuilds materials.
	/// </summary>
	public override void OnActivate(GameObject gs)
	{
		if (gs.name == "SortLevel")
		{
			m_iSortType = 0;
			RefreshEquip();
			m_iSelectSlot = GetFindSlot(m_iSelectID);
			SelectEquipSlot(m_iSelectSlot, m_bFirst);
		}
		else if (gs.name == "SortPart")
		{
			m_iSortType = 1;
			RefreshEquip();
			m_iSelectSlot = GetFindSlot(m_iSelectID);
			SelectEquipSlot(m_iSelectSlot, m_bFirst);
		}
		else if (gs.name == "SortGrade")
		{
			if (m_bSellMode == true)
			{
				m_iSortType = 2;
				if (m_iMenuIndex == 2)
				{
					RefreshEquip();
					m_iSelectSlot = GetFindSlot(m_iSelectID);
					SelectEquipSlot(m_iSelectSlot, m_bFirst);
				}
				else
				{
					RefreshMaterial();
					m_iSelectSlot = GetFindSlot(m_iSelectID);
					SelectMaterialSlot(m_iSelectSlot, m_bFirst);
				}
			}
			else
			{
				m_iSortType = 2;
				RefreshEquip();
				m_iSelectSlot = GetFindSlot(m_iSelectID);
				SelectEquipSlot(m_iSelectSlot, m_bFirst);
			}
		}
		else if (gs.name == "SorQuantity")
		{
			m_iSortType = 3;
			RefreshMaterial();
			m_iSelectSlot = GetFindSlot(m_iSelectID);
			SelectMaterialSlot(m_iSelectSlot, m_bFirst);
		}
		m_bFirst = false;
		base.OnActivate(gs);
	}

	/// <summary>
	/// Runs each frame. It advances the close countdown, and on the last step it removes this UI,
	/// clears piece textures, unloads unused assets and returns false. Otherwise it updates the
	/// drag panel, and when the order checkbox has changed it rebuilds the material list and hides
	/// the detail panels.
	/// </summary>
	public override bool Update()
	{
		if (m_iCloseCount > 0)
		{
			m_iCloseCount--;
			
			if (m_iCloseCount == 0)
			{
				UIManager.Instance().RemoveUI("InvenPopupUI");
				UIManager.Instance().ClearPieceTexture();
				Resources.UnloadUnusedAssets();
				return false;
			}
		}
		
		m_pDragPanel.Update(this);

		if (m_pCheckbOrder.isChecked != m_OrderCheckState)
		{
			m_OrderCheckState = m_pCheckbOrder.isChecked;
			RefreshMaterial();
			
			SetActive(m_pPanelEtc, false);
			SetActive(m_pPanelInfo, false);
			SetActive(m_pPanelMaterial, false);
		}
		
		return true;
	}

	/// <summary>
	/// Destroys the generated skill label lines, then unloads unused assets and calls the base
	/// release.
	/// </summary>
	public override void Release()
	{
		if (m_plstLabelExpand0 != null && m_plstLabelExpand0.Count > 0)
		{
			for (int i = 0; i < m_plstLabelExpand0.Count; i++)
			{
				Object.Destroy(m_plstLabelExpand0[i].gameObject);
				m_plstLabelExpand0[i] = null;
			}
			m_plstLabelExpand0.Clear();
		}

		Resources.UnloadUnusedAssets();
		base.Release();
	}

	/// <summary>
	/// Copies the first eight flags from Rares, so the array must hold at least RareSize entries.
	/// The lists change only on the next Refresh.
	/// </summary>
	public void SetRareFilter(bool[] Rares)
	{
		for(int i = 0; i < (int)SIZE.RareSize; i++)
		{
			m_RareFilterS[i] = Rares[i];
		}
	}

	/// <summary>
	/// Copies the first five part flags, so parts must hold at least PartSize entries.
	/// </summary>
	public void SetPartFilter(bool[] parts)
	{
		for(int i = 0; i < (int)SIZE.PartSize; i++)
		{
			m_PartFilterS[i] = parts[i];
		}
	}

	/// <summary>
	/// Re-sorts the current list while keeping the ticks. The ID list is copied first because the
	/// reset with slot -1 clears m_iSelectIDList and the total. Each saved ID found in the rebuilt
	/// list is ticked again through the select method, which rebuilds the total from 0. IDs
	/// filtered out of the rebuilt list are dropped.
	/// </summary>
	public void Sort()
	{
		List<int> iSelectIDList = new List<int>();
		iSelectIDList.AddRange(m_iSelectIDList);
		
		switch (m_iMenuIndex)
		{
		case 0:
			RefreshMaterial();														//목록 갱신
			SelectMaterialSlot(-1);													//목록 비선택 풀기.
			for (int i = 0; i < iSelectIDList.Count; ++i)							//기존의 목록 확인.
			{
				for (int j = 0; j < m_pInfoMaterialList.Count; ++j)
				{
					if (iSelectIDList[i] == m_pInfoMaterialList[j].m_TID)			//해당 TID와 일치하면 재 선택
					{
						SelectMaterialSlot(j);
						break;
					}
				}
			}
			break;
		case 2:
			RefreshEquip();
			SelectEquipSlot(-1);
			for (int i = 0; i < iSelectIDList.Count; ++i)
			{
				for (int j = 0; j < m_pInfoEquipList.Count; ++j)
				{
					if (iSelectIDList[i] == m_pInfoEquipList[j].m_UID)
					{
						SelectEquipSlot(j);
						break;
					}
				}
			}
			break;
		}
		SetActive(m_pPanelEtc, false);
		SetActive(m_pPanelInfo, false);
		SetActive(m_pPanelMaterial, false);
		CheckAllButtonState();
	}

	/// <summary>
	/// True when the item at Slot has its ID in the ticked list, matching TIDs in menu 0 and UIDs
	/// in menu 2; other menus return false. Slot must be a valid index into the current list.
	/// </summary>
	public bool IsSelectSlotState(int Slot)
	{
		for (int i = 0; i < m_iSelectIDList.Count; ++i)
		{
			switch (m_iMenuIndex)
			{
			case 0:
				if (m_iSelectIDList[i] == m_pInfoMaterialList[Slot].m_TID)
					return true;
				break;
			case 2:
				if (m_iSelectIDList[i] == m_pInfoEquipList[Slot].m_UID)
					return true;
				break;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Recomputes m_bAllSelectState and the check-all caption. The state is true when every listed
	/// item is ticked or the 50 cap is reached, and false with nothing ticked, which also disables
	/// the break button. With an empty list both counts are 0, so the zero branch wins and the
	/// caption offers check-all.
	/// </summary>
	void CheckAllButtonState()
	{
		m_bAllSelectState = false;
		switch (m_iMenuIndex)
		{
		case 0:
			if (m_iSelectIDList.Count == m_pInfoMaterialList.Count)
			{
				m_bAllSelectState = true;
			}
			break;
		case 2:
			if (m_iSelectIDList.Count == m_pInfoEquipList.Count)
			{
				m_bAllSelectState = true;
			}
			break;
		}

		if (m_iSelectIDList.Count == 50)
		{
			m_bAllSelectState = true;
		}
		else if (m_iSelectIDList.Count == 0)
		{
			m_bAllSelectState = false;
			SetEnabled(m_pButtonBreak, false, true);
		}

		if (m_bAllSelectState == true)
		{
			m_pLabelCheckButton.text = DataManager.Instance().GetGameText("Inven_Uncheck");
		}
		else
		{
			m_pLabelCheckButton.text = DataManager.Instance().GetGameText("Inven_CheckAll");
		}
	}
}
