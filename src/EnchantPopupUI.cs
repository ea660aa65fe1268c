/*
 * Create must run first: it looks up the popup's buttons and labels by name under the parent
 * panel. OpenBreakUI then fills those widgets for one item and stores the item UID and gold price.
 * OnClick checks both again when the break button is pressed. OnPopupBreak sends the dismantle
 * request and sets m_bWaitServer, which blocks every click until OnBreak answers. On success,
 * OnBreak refreshes the top bar and closes through CloseUI.
 */
using UnityEngine;

/// <summary>
/// Dismantle one piece of equipment: the item ("MainItem", "ItemNameLabel"), the gold it costs
/// ("PriceLabel", from the dismantle table row of its rarity and level) and the materials it may
/// give ("RewardItem1"..). "BreakButton" asks for confirmation (warning on a high-grade or
/// enhanced item) and sends the dismantle; "CloseButton"/"PopupCancelButton" closes. The
/// inventory is refreshed either way.
/// </summary>
public class EnchantPopupUI : UIBase
{
	/// <summary>
	/// Number of reward icon slots; children named "RewardItem1" to "RewardItem5" fill them.
	/// </summary>
	protected const int REWARD_MAX = 5;

	protected int m_iItemTID = 0;
	/// <summary>
	/// Stays -1 until OpenBreakUI runs; the break click looks the equipment up again by this UID.
	/// </summary>
	protected int m_iItemUID = -1;
	/// <summary>
	/// Set from the dismantle row in OpenBreakUI and compared with the player's gold when break is
	/// pressed.
	/// </summary>
	protected int m_iPrice = 0;

	protected GameObject m_pMainItem = null;
	protected GameObject[] m_pRewardItems = new GameObject[REWARD_MAX];
	protected UILabel m_pNameLabel = null;
	protected UILabel m_pPriceLabel = null;
	protected UIButton m_pBreakButton = null;

	public EnchantPopupUI()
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
			if (strName == "MainItem")
			{
				m_pMainItem = pButtons[i].gameObject;
			}
			else if (strName == "BreakButton")
			{
				m_pBreakButton = pButtons[i];
			}
			else
			{
				// Only numbers 1 to REWARD_MAX are kept, and each is stored one lower, so a suffix
				// of 1 fills slot 0.
				int iIndex = GetNameIndex(strName, "RewardItem");
				if (iIndex >= 1 && iIndex <= REWARD_MAX)
				{
					m_pRewardItems[iIndex - 1] = pButtons[i].gameObject;
				}
			}
		}
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "ItemNameLabel")
			{
				m_pNameLabel = pLabels[i];
			}
			else if (pLabels[i].name == "PriceLabel")
			{
				m_pPriceLabel = pLabels[i];
			}
		}
	}

	public void OpenBreakUI(int iItemTID, int iItemUID)
	{
		m_iItemTID = iItemTID;
		m_iItemUID = iItemUID;
		m_iPrice = 0;

		JCItemEquip pEquip = JCNetworkManager.Instance.GetEquipItemInfo(m_iItemUID);
		// When the UID matches an owned item, its own TID wins over the passed one.
		ItemEquipData pData = DataManager.Instance().GetItemEquipData((pEquip != null) ? pEquip.m_TID : m_iItemTID);
		if (pData == null)
		{
			SetActive(m_pMainItem, false);
			// Without item data there is nothing to show, so the icon is hidden and break is
			// disabled.
			SetEnabled(m_pBreakButton, false, true);
			return;
		}
		SetActive(m_pMainItem, true);
		SetIconUI(pData, m_pMainItem, (pEquip != null) ? pEquip.m_Level : 0, (pEquip != null) ? pEquip.m_Grade : 0, pData.iRare);
		if (m_pNameLabel != null)
		{
			m_pNameLabel.text = pData.pItemName;
		}

		EquipmentDismantleInfo pInfo = DataManager.Instance().GetEquipmentDismantleInfo(pData.iRare, pData.iReqLevel);
		int iReward = 0;
		if (pInfo != null)
		{
			m_iPrice = pInfo.m_GamePoint;
			// Rows with TID 0 use no slot, so the shown rewards are packed. For drops [A, 0, B], A
			// goes to slot 0, B to slot 1, and the loop below hides slots 2 to 4.
			for (int i = 0; i < pInfo.m_DropItem.Length && iReward < REWARD_MAX; i++)
			{
				if (pInfo.m_DropItem[i].m_ItemTID == 0)
				{
					continue;
				}
				SetActive(m_pRewardItems[iReward], true);
				SetIconUI(pInfo.m_DropItem[i].m_ItemTID, m_pRewardItems[iReward], 0, 0, 0, pInfo.m_DropItem[i].m_MaxCount, 1);
				SetIconTip(pInfo.m_DropItem[i].m_ItemTID, m_pRewardItems[iReward]);
				iReward++;
			}
		}
		for (int i = iReward; i < REWARD_MAX; i++)
		{
			SetActive(m_pRewardItems[i], false);
		}
		if (m_pPriceLabel != null)
		{
			m_pPriceLabel.text = string.Empty + m_iPrice;
		}
		// Break is enabled only for an item the player owns; a preview from a TID alone shows the
		// cost and rewards but cannot be dismantled.
		SetEnabled(m_pBreakButton, pEquip != null, true);
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null || m_bWaitServer)
		{
			return;
		}
		if (gs.name == "CloseButton" || gs.name == "PopupCancelButton")
		{
			CloseUI();
		}
		else if (gs.name == "BreakButton")
		{
			JCItemEquip pEquip = JCNetworkManager.Instance.GetEquipItemInfo(m_iItemUID);
			if (pEquip == null)
			{
				return;
			}
			// Too little gold opens the money popup instead of the confirmation.
			if (m_iPrice > GameMoney.Instance().GamePoint)
			{
				UIManager.Instance().OpenPopup(null, null, string.Empty, ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, 2004);
				return;
			}
			ItemEquipData pData = DataManager.Instance().GetItemEquipData(pEquip.m_TID);
			// Grade icon index 6 or higher, or any EXP, counts as high grade. For example, level 3
			// with grade index 6 selects "BreakEnhanceGradeSItem".
			bool bGradeS = (pData != null && DataManager.Instance().GetGradeIconIndex(pData.iRare) >= 6) || pEquip.m_EXP > 0;
			bool bEnhance = pEquip.m_Level > 0;
			string strKey = "SelectBreakItem";
			if (bGradeS && bEnhance)
			{
				strKey = "BreakEnhanceGradeSItem";
			}
			else if (bGradeS)
			{
				strKey = "BreakGradeSItem";
			}
			else if (bEnhance)
			{
				strKey = "BreakEnhanceItem";
			}
			UIManager.Instance().OpenPopup(OnPopupBreak, null, DataManager.Instance().GetGameText(strKey), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
		}
	}

	public void OnPopupBreak(bool bOK)
	{
		if (!bOK)
		{
			return;
		}
		// Set before sending, so clicks are ignored until OnBreak clears it.
		m_bWaitServer = true;
		JCNetworkManager.Instance.SendEquipmentDismantleReq(OnBreak, new int[] { m_iItemUID });
	}

	public void OnBreak(short sError)
	{
		m_bWaitServer = false;
		// On an error the popup stays open with the flag cleared, so the player can try again.
		if (sError != 0)
		{
			return;
		}
		RefreshTopPoint();
		CloseUI();
	}

	public override bool CloseUI()
	{
		// Removes this panel, shows the inventory again and calls its OnSell with 0; the method
		// always returns false.
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		InvenUI pInven = UIManager.Instance().GetUI("InvenUI") as InvenUI;
		if (pInven != null)
		{
			pInven.SetActive(true);
			pInven.OnSell(0);
		}
		return false;
	}
}
