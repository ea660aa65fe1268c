/*
 * SetMainItem picks an equipment item by its unique id and builds the list of magic options whose
 * equipment type matches the item's and whose required level is at most the item's level.
 * Prev/Next page through that list with one selection index. Refresh looks the item up again on
 * every call, so the slot texts and the Magic button follow what the network manager holds now.
 * Enchanting (SendMagical) and clearing a slot (a CancelButton click) both set m_bWaitServer and
 * report to OnMagical, which clears it, refreshes gold on success and redraws. Closing shows the
 * inventory panel again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Equipment enchant: puts a magic option into a free enchant slot of the item, or takes one out.
/// The magics the item can take (its equipment type, its level or below) are shown one at a time
/// ("PrevButton"/"NextButton", "MagicLabel") with their materials ("MaterialItem1"..3) and gold
/// ("PriceLabel"); "MagicButton" enchants. The item's enchant slots ("EnchantStatLabel1"..3, as
/// many as the item has) are listed in "ExpandPanel", each with "CancelButton1"..3 to clear it.
/// "CloseButton" goes back to the inventory.
/// </summary>
public class EquipEnhanceMagicUI : UIBase
{
	/// <summary>
	/// Caps the enchant slots and material widgets: GetEmptySlot and Refresh look at no more than
	/// this many slots, even when iExpandOptionCount is larger.
	/// </summary>
	protected const int SLOT_MAX = 3;

	/// <summary>
	/// Unique id of the item being enchanted, set by SetMainItem; every Refresh and every request
	/// looks the item up by it.
	/// </summary>
	protected int m_iEquipUID = -1;
	/// <summary>
	/// Options the item can take, rebuilt in table order by each SetMainItem; m_iSelect indexes
	/// into it.
	/// </summary>
	protected List<EquipmentMagicalInfo> m_pMagicals = new List<EquipmentMagicalInfo>();
	protected int m_iSelect = 0;

	protected GameObject m_pMainItem = null;
	protected GameObject m_pExpandPanel = null;
	protected GameObject[] m_pMaterialItems = new GameObject[SLOT_MAX];
	protected UILabel[] m_pEnchantLabels = new UILabel[SLOT_MAX];
	protected UIButton[] m_pCancelButtons = new UIButton[SLOT_MAX];
	protected UILabel m_pNameLabel = null;
	protected UILabel m_pMagicLabel = null;
	protected UILabel m_pPriceLabel = null;
	protected UIButton m_pMagicButton = null;
	protected UIButton m_pPrevButton = null;
	protected UIButton m_pNextButton = null;

	public EquipEnhanceMagicUI()
	{
	}

	public override void Create()
	{
		base.Create();
		if (m_pParent == null)
		{
			return;
		}
		UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < pButtons.Length; i++)
		{
			string strName = pButtons[i].name;
			if (strName == "MainItem") m_pMainItem = pButtons[i].gameObject;
			else if (strName == "MagicButton") m_pMagicButton = pButtons[i];
			else if (strName == "PrevButton") m_pPrevButton = pButtons[i];
			else if (strName == "NextButton") m_pNextButton = pButtons[i];
			else
			{
				// A name is tried against both prefixes; a name that matches neither gives -1 both
				// times and changes nothing.
				int iIndex = GetSlotIndex(strName, "MaterialItem");
				if (iIndex >= 0)
				{
					m_pMaterialItems[iIndex] = pButtons[i].gameObject;
				}
				iIndex = GetSlotIndex(strName, "CancelButton");
				if (iIndex >= 0)
				{
					m_pCancelButtons[iIndex] = pButtons[i];
				}
			}
		}
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			string strName = pLabels[i].name;
			if (strName == "ItemNameLabel") m_pNameLabel = pLabels[i];
			else if (strName == "MagicLabel") m_pMagicLabel = pLabels[i];
			else if (strName == "PriceLabel") m_pPriceLabel = pLabels[i];
			else
			{
				int iIndex = GetSlotIndex(strName, "EnchantStatLabel");
				if (iIndex >= 0)
				{
					m_pEnchantLabels[iIndex] = pLabels[i];
				}
			}
		}
		// Searching Transforms finds the panel whatever components it carries.
		Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pTrans.Length; i++)
		{
			if (pTrans[i].name == "ExpandPanel")
			{
				m_pExpandPanel = pTrans[i].gameObject;
			}
		}
		// Kept hidden until SetExpand shows it.
		SetActive(m_pExpandPanel, false);
	}

	/// <summary>
	/// "Name2" with prefix "Name" gives slot 1 (index 1); -1 when the name is not one of them.
	/// </summary>
	protected static int GetSlotIndex(string strName, string strPrefix)
	{
		int iIndex = GetNameIndex(strName, strPrefix);
		return (iIndex >= 1 && iIndex <= SLOT_MAX) ? iIndex - 1 : -1;
	}

	public void SetMainItem(int iEquipUID)
	{
		m_iEquipUID = iEquipUID;
		// Clearing the list and setting the index to 0 makes a new item always start at its first
		// option.
		m_pMagicals.Clear();
		m_iSelect = 0;
		JCItemEquip pEquip = JCNetworkManager.Instance.GetEquipItemInfo(m_iEquipUID);
		ItemEquipData pData = (pEquip != null) ? DataManager.Instance().GetItemEquipData(pEquip.m_TID) : null;
		if (pData != null)
		{
			for (int i = 0; i < DataManager.Instance().m_EquipmentMagicalList.Count; i++)
			{
				EquipmentMagicalInfo pInfo = DataManager.Instance().m_EquipmentMagicalList[i];
				// E.g. an item at level 5 takes options of its own equipment type with m_ReqLevel
				// up to 5; options needing level 6 are not listed.
				if (pInfo.m_EquipmentType == pData.EquipmentType && pInfo.m_ReqLevel <= pEquip.m_Level)
				{
					m_pMagicals.Add(pInfo);
				}
			}
		}
		// Runs even when the item was not found, so the screen shows its empty state.
		Refresh();
	}

	/// <summary>
	/// Shows the item's enchant slots.
	/// </summary>
	public void SetExpand()
	{
		SetActive(m_pExpandPanel, true);
		Refresh();
	}

	protected EquipmentMagicalInfo GetSelectMagical()
	{
		if (m_iSelect < 0 || m_iSelect >= m_pMagicals.Count)
		{
			return null;
		}
		return m_pMagicals[m_iSelect];
	}

	/// <summary>
	/// Index of the first empty enchant slot the item has, -1 when all are filled.
	/// </summary>
	protected int GetEmptySlot(JCItemEquip pEquip, ItemEquipData pData)
	{
		// Stops at the smaller of SLOT_MAX and the item's own slot count; a slot counts as empty
		// when its option type is 0. E.g. two slots with types {7, 0} give 1.
		for (int i = 0; i < SLOT_MAX && i < pData.iExpandOptionCount; i++)
		{
			if (pEquip.m_ExpandOption[i].m_Type == 0)
			{
				return i;
			}
		}
		return -1;
	}

	protected bool HasMaterials(EquipmentMagicalInfo pInfo)
	{
		// Entries with item id 0 are skipped; a material with no owned entry counts as not enough.
		for (int i = 0; i < pInfo.m_ReqMaterial.Length; i++)
		{
			if (pInfo.m_ReqMaterial[i].m_ItemTID == 0)
			{
				continue;
			}
			JCItemMaterial pHave = JCNetworkManager.Instance.GetItemMaterialInfo(pInfo.m_ReqMaterial[i].m_ItemTID);
			if (pHave == null || pHave.m_Count < pInfo.m_ReqMaterial[i].m_ItemCount)
			{
				return false;
			}
		}
		return true;
	}

	public void Refresh()
	{
		// Read fresh on each call, so after a server reply the slots show the options the network
		// manager now holds.
		JCItemEquip pEquip = JCNetworkManager.Instance.GetEquipItemInfo(m_iEquipUID);
		ItemEquipData pData = (pEquip != null) ? DataManager.Instance().GetItemEquipData(pEquip.m_TID) : null;
		// Set from the option list alone, before the item check.
		SetEnabled(m_pPrevButton, m_iSelect > 0, true);
		SetEnabled(m_pNextButton, m_iSelect < m_pMagicals.Count - 1, true);
		if (pEquip == null || pData == null)
		{
			SetActive(m_pMainItem, false);
			SetEnabled(m_pMagicButton, false, true);
			return;
		}
		SetActive(m_pMainItem, true);
		SetIconUI(pData, m_pMainItem, pEquip.m_Level, pEquip.m_Grade, pData.iRare);
		if (m_pNameLabel != null)
		{
			m_pNameLabel.text = pData.pItemName;
		}

		// Slots past the item's count are hidden; an empty one shows its placeholder.
		for (int i = 0; i < SLOT_MAX; i++)
		{
			bool bHave = i < pData.iExpandOptionCount;
			// bFilled is only true when bHave is, so m_ExpandOption is read only for slots the
			// item has.
			bool bFilled = bHave && pEquip.m_ExpandOption[i].m_Type != 0;
			SetActive(m_pEnchantLabels[i], bHave);
			SetActive(m_pCancelButtons[i], bFilled);
			if (m_pEnchantLabels[i] != null && bHave)
			{
				// A filled slot shows its stat name and base value. An empty slot shows
				// placeholder text plus its 1-based number, e.g. index 1 shows 2.
				m_pEnchantLabels[i].text = bFilled ? (DataManager.Instance().GetStatString(pEquip.m_ExpandOption[i].m_Type) + " : " + pEquip.m_ExpandOption[i].m_Base)
				                                   : (DataManager.Instance().GetGameText("EnchantSlot") + (i + 1));
			}
		}

		EquipmentMagicalInfo pMagical = GetSelectMagical();
		for (int i = 0; i < SLOT_MAX; i++)
		{
			// A widget is shown only when the selected option has a material with a nonzero id at
			// that index; with no option selected, all three are hidden.
			bool bShow = pMagical != null && i < pMagical.m_ReqMaterial.Length && pMagical.m_ReqMaterial[i].m_ItemTID != 0;
			SetActive(m_pMaterialItems[i], bShow);
			if (bShow)
			{
				// Passes the required count of the material to the icon, not the owned count.
				SetIconUI(pMagical.m_ReqMaterial[i].m_ItemTID, m_pMaterialItems[i], 0, 0, 0, pMagical.m_ReqMaterial[i].m_ItemCount, 1);
			}
		}
		if (m_pMagicLabel != null)
		{
			EquipmentOptionData pOption = (pMagical != null) ? DataManager.Instance().GetEquipmentOptionData(pMagical.m_OptionTID) : null;
			m_pMagicLabel.text = (pOption != null) ? DataManager.Instance().GetGameText(pOption.name) : string.Empty;
		}
		if (m_pPriceLabel != null)
		{
			m_pPriceLabel.text = (pMagical != null) ? (string.Empty + pMagical.m_GamePoint) : string.Empty;
		}
		// Enabled only with an option selected and a free slot; materials and gold are left to
		// SendMagical, which shows a popup on a shortage.
		SetEnabled(m_pMagicButton, pMagical != null && GetEmptySlot(pEquip, pData) >= 0 && !m_bWaitServer, true);
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null || m_bWaitServer)
		{
			return;
		}
		if (gs.name == "CloseButton")
		{
			CloseUI();
		}
		else if (gs.name == "PrevButton")
		{
			if (m_iSelect > 0)
			{
				m_iSelect--;
				Refresh();
			}
		}
		else if (gs.name == "NextButton")
		{
			if (m_iSelect < m_pMagicals.Count - 1)
			{
				m_iSelect++;
				Refresh();
			}
		}
		else if (gs.name == "MagicButton")
		{
			SendMagical();
		}
		else
		{
			// A CancelButton click sends the clear request at once with its 0-based slot index;
			// nothing is checked first apart from the pending-request guard.
			int iIndex = GetSlotIndex(gs.name, "CancelButton");
			if (iIndex >= 0)
			{
				m_bWaitServer = true;
				// Reuses OnMagical as its callback, so clearing and enchanting end the same way.
				JCNetworkManager.Instance.SendEquipmentCancelReq(OnMagical, 0, m_iEquipUID, iIndex);
			}
		}
	}

	protected void SendMagical()
	{
		JCItemEquip pEquip = JCNetworkManager.Instance.GetEquipItemInfo(m_iEquipUID);
		ItemEquipData pData = (pEquip != null) ? DataManager.Instance().GetItemEquipData(pEquip.m_TID) : null;
		EquipmentMagicalInfo pMagical = GetSelectMagical();
		// pData is null whenever pEquip is, so this also covers a missing item; nothing is sent
		// and no popup opens.
		if (pData == null || pMagical == null)
		{
			return;
		}
		// Checks run in this order: free slot, then materials, then gold. The first one that fails
		// shows its popup and stops.
		if (GetEmptySlot(pEquip, pData) < 0)
		{
			UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText(EErrorType.EErrorType_EquipmentMagicalOver.ToString()), ePopupType.ePopup_Basic, ePopupButtonType.eOK);
			return;
		}
		if (!HasMaterials(pMagical))
		{
			UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText(EErrorType.EErrorType_MaterialShortage.ToString()), ePopupType.ePopup_Basic, ePopupButtonType.eOK);
			return;
		}
		if (pMagical.m_GamePoint > GameMoney.Instance().GamePoint)
		{
			UIManager.Instance().OpenPopup(null, null, string.Empty, ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, 2004);
			return;
		}
		m_bWaitServer = true;
		// The request carries the option's m_MagicalType, not its list index or a slot number.
		JCNetworkManager.Instance.SendEquipmentMagicalReq(OnMagical, 0, m_iEquipUID, pMagical.m_MagicalType);
	}

	public void OnMagical(short sError)
	{
		// Cleared before Refresh so the Magic button can be enabled again.
		m_bWaitServer = false;
		if (sError == 0)
		{
			RefreshTopPoint();
		}
		Refresh();
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		// When the inventory panel exists it is shown again and OnUpgrade(0) is called on it;
		// otherwise only this panel is removed.
		InvenUI pInven = UIManager.Instance().GetUI("InvenUI") as InvenUI;
		if (pInven != null)
		{
			pInven.SetActive(true);
			pInven.OnUpgrade(0);
		}
		return false;
	}
}
