/*
 * Lists each upgrade-requirement row whose first ingredient id is nonzero, in iID order, and pages
 * through that list with a single selection index. Create binds the widgets by name and builds the
 * list once. Refresh then redraws everything from the selected row and from the owned-material
 * counts that the network manager holds. OnClick moves the index, or checks ingredients and gold
 * before it sends the making request. While that request is pending, m_bWaitServer makes OnClick
 * ignore every click; OnMake clears it and redraws, so the owned counts and the button state
 * follow the server's reply.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Making of hero grade materials from lower ones. Every material with a recipe is listed, one at
/// a time ("PrevButton"/"NextButton"): the material ("ResultItem", "ItemNameLabel"), its
/// ingredients with owned/needed ("MaterialItem1".."MaterialItem4") and the gold ("PriceLabel").
/// "MakeButton" sends the making request when everything is there; "CloseButton" closes.
/// </summary>
public class EquipCombineUI : UIBase
{
	/// <summary>
	/// Ingredient slots per recipe: the widget array has this size, and the loops read iReqItemID
	/// and iReqItemCount at indexes 0 to 3.
	/// </summary>
	protected const int REQ_MAX = 4;

	protected List<ItemUpgradeRequirementData> m_pRecipes = new List<ItemUpgradeRequirementData>();
	/// <summary>
	/// Index into m_pRecipes; Prev/Next only move it within 0..Count-1. With an empty list, 0 is
	/// out of range, so GetSelectRecipe gives null and Refresh shows the empty page.
	/// </summary>
	protected int m_iSelect = 0;

	protected GameObject m_pResultItem = null;
	/// <summary>
	/// Ingredient widgets by slot: "MaterialItem1" goes to index 0. A slot whose widget was not
	/// found stays null, and Refresh checks for that before filling it.
	/// </summary>
	protected GameObject[] m_pMaterialItems = new GameObject[REQ_MAX];
	protected UILabel m_pNameLabel = null;
	protected UILabel m_pPriceLabel = null;
	protected UIButton m_pMakeButton = null;
	protected UIButton m_pPrevButton = null;
	protected UIButton m_pNextButton = null;

	public EquipCombineUI()
	{
	}

	public override void Create()
	{
		base.Create();
		if (m_pParent == null)
		{
			return;
		}
		// Passing true also returns inactive children, so widgets hidden in the prefab are still
		// bound.
		UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < pButtons.Length; i++)
		{
			string strName = pButtons[i].name;
			if (strName == "ResultItem") m_pResultItem = pButtons[i].gameObject;
			else if (strName == "MakeButton") m_pMakeButton = pButtons[i];
			else if (strName == "PrevButton") m_pPrevButton = pButtons[i];
			else if (strName == "NextButton") m_pNextButton = pButtons[i];
			else
			{
				int iIndex = GetNameIndex(strName, "MaterialItem");
				// Only indexes 1..REQ_MAX are kept, mapped to array slots 0..3; any other result
				// from GetNameIndex leaves the array unchanged.
				if (iIndex >= 1 && iIndex <= REQ_MAX)
				{
					m_pMaterialItems[iIndex - 1] = pButtons[i].gameObject;
				}
			}
		}
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "ItemNameLabel") m_pNameLabel = pLabels[i];
			else if (pLabels[i].name == "PriceLabel") m_pPriceLabel = pLabels[i];
		}

		// Clearing first keeps a repeated Create from listing the same rows twice; a row is listed
		// only when its first ingredient id is nonzero.
		m_pRecipes.Clear();
		foreach (ItemUpgradeRequirementData pData in DataManager.Instance().m_ItemUpgradeRequirementDic.Values)
		{
			if (pData.iReqItemID[0] != 0)
			{
				m_pRecipes.Add(pData);
			}
		}
		// Sorting by iID fixes the page order, whatever order the dictionary enumerates in.
		m_pRecipes.Sort(delegate (ItemUpgradeRequirementData a, ItemUpgradeRequirementData b) { return a.iID.CompareTo(b.iID); });
		Refresh();
	}

	protected ItemUpgradeRequirementData GetSelectRecipe()
	{
		if (m_iSelect < 0 || m_iSelect >= m_pRecipes.Count)
		{
			return null;
		}
		return m_pRecipes[m_iSelect];
	}

	protected static int GetHaveCount(int iTID)
	{
		// When no entry comes back for the id, the owned count is 0.
		JCItemMaterial pItem = JCNetworkManager.Instance.GetItemMaterialInfo(iTID);
		return (pItem != null) ? pItem.m_Count : 0;
	}

	protected bool IsMakeable(ItemUpgradeRequirementData pData)
	{
		// A slot with id 0 is empty and always passes. One short slot fails the whole recipe, e.g.
		// needing 3 while owning 2. Gold is not checked here; OnClick checks it separately.
		for (int i = 0; i < REQ_MAX; i++)
		{
			if (pData.iReqItemID[i] != 0 && GetHaveCount(pData.iReqItemID[i]) < pData.iReqItemCount[i])
			{
				return false;
			}
		}
		return true;
	}

	public void Refresh()
	{
		ItemUpgradeRequirementData pData = GetSelectRecipe();
		// Set from the index alone, before the null check; with an empty list both are disabled,
		// because 0 > 0 and 0 < -1 are false.
		SetEnabled(m_pPrevButton, m_iSelect > 0, true);
		SetEnabled(m_pNextButton, m_iSelect < m_pRecipes.Count - 1, true);
		SetActive(m_pResultItem, pData != null);
		if (pData == null)
		{
			for (int i = 0; i < REQ_MAX; i++)
			{
				SetActive(m_pMaterialItems[i], false);
			}
			SetEnabled(m_pMakeButton, false, true);
			return;
		}
		SetIconUI(pData, m_pResultItem, 0, pData.iGrade, 0, GetHaveCount(pData.iID), 1);
		if (m_pNameLabel != null)
		{
			m_pNameLabel.text = pData.pItemName;
		}
		if (m_pPriceLabel != null)
		{
			m_pPriceLabel.text = string.Empty + pData.iCombineMoney;
		}
		for (int i = 0; i < REQ_MAX; i++)
		{
			// Empty ingredient slots are hidden rather than drawn blank.
			bool bShow = pData.iReqItemID[i] != 0;
			SetActive(m_pMaterialItems[i], bShow);
			if (!bShow || m_pMaterialItems[i] == null)
			{
				continue;
			}
			SetIconUI(pData.iReqItemID[i], m_pMaterialItems[i]);
			UILabel[] pLabels = m_pMaterialItems[i].GetComponentsInChildren<UILabel>(true);
			for (int j = 0; j < pLabels.Length; j++)
			{
				if (pLabels[j].name == "QuantityLabel")
				{
					// Owned/needed, e.g. "2/3"; this is the same comparison that IsMakeable makes.
					pLabels[j].text = GetHaveCount(pData.iReqItemID[i]) + "/" + pData.iReqItemCount[i];
				}
			}
		}
		// Also disabled while a request is pending, so a second making request cannot be sent from
		// the button.
		SetEnabled(m_pMakeButton, IsMakeable(pData) && !m_bWaitServer, true);
	}

	public override void OnClick(GameObject gs)
	{
		// While a request is pending, every click, CloseButton included, is ignored.
		if (gs == null || m_bWaitServer)
		{
			return;
		}
		switch (gs.name)
		{
		case "CloseButton":
			CloseUI();
			break;
		case "PrevButton":
			if (m_iSelect > 0)
			{
				m_iSelect--;
				Refresh();
			}
			break;
		case "NextButton":
			if (m_iSelect < m_pRecipes.Count - 1)
			{
				m_iSelect++;
				Refresh();
			}
			break;
		case "MakeButton":
			{
				ItemUpgradeRequirementData pData = GetSelectRecipe();
				if (pData == null)
				{
					return;
				}
				// Checked again at click time so that a shortage shows a popup explaining it
				// instead of sending.
				if (!IsMakeable(pData))
				{
					UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText(EErrorType.EErrorType_MaterialShortage.ToString()), ePopupType.ePopup_Basic, ePopupButtonType.eOK);
					return;
				}
				// Gold is compared only here; a shortage opens the not-enough-money popup, and
				// nothing is sent.
				if (pData.iCombineMoney > GameMoney.Instance().GamePoint)
				{
					UIManager.Instance().OpenPopup(null, null, string.Empty, ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, 2004);
					return;
				}
				// Set before sending, so that OnClick and Refresh hold off further requests until
				// OnMake clears it.
				m_bWaitServer = true;
				JCNetworkManager.Instance.SendMakingRequirementReq(OnMake, pData.iID);
			}
			break;
		}
	}

	public void OnMake(short sError)
	{
		// Cleared first so the Refresh below can enable the Make button again.
		m_bWaitServer = false;
		if (sError == 0)
		{
			// Gold in the top bar is refreshed only on success; on an error the page is just
			// redrawn with the current counts.
			RefreshTopPoint();
		}
		Refresh();
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		return false;
	}
}
