/*
 * Lets the player pick materials as counts per slot and previews the result before anything is
 * sent. m_pMaterials lists the owned materials whose upgrade row gives EXP, and m_iUseCount holds
 * how many are picked per slot. ResetMaterial rebuilds both; SetMainItem and a successful enhance
 * call it. Refresh recomputes total EXP and gold from the counts on every call, then walks the
 * level table from the item's current level to preview the level and the EXP bar. SendEnhance
 * sends the picked ids and counts as parallel arrays; on success, OnEnhance plays a sound,
 * refreshes gold and clears the picks.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Equipment enhance: upgrade materials give the item EXP, and enough EXP raises its level (up to
/// the item's upgrade maximum). The item ("MainItem", "ItemNameLabel", "LevelLabel", "ExpLabel",
/// "ExpGauge") is shown with the level it would reach; the owned upgrade materials fill
/// "MaterialItem1".. and each tap adds one of them ("ResetButton" takes them all back). The gold
/// needed is on "PriceLabel". "EnhanceButton" sends the enhance, "CloseButton" goes back to the
/// inventory.
/// </summary>
public class EquipEnhanceNormalUI : UIBase
{
	/// <summary>
	/// Number of material widgets; owned materials past the sixth stay in the list but are never
	/// shown, picked or sent.
	/// </summary>
	protected const int MATERIAL_SLOT_MAX = 6;

	protected int m_iEquipUID = -1;
	protected List<JCItemMaterial> m_pMaterials = new List<JCItemMaterial>();
	/// <summary>
	/// Picked count per slot, parallel to m_pMaterials by index; OnClick keeps it between 0 and
	/// that material's owned count.
	/// </summary>
	protected int[] m_iUseCount = new int[MATERIAL_SLOT_MAX];
	/// <summary>
	/// Totals derived by Refresh from m_iUseCount. SendEnhance reads them as they stand, which
	/// works because every change to the counts is followed by Refresh.
	/// </summary>
	protected int m_iAddExp = 0;
	protected int m_iPrice = 0;

	protected GameObject m_pMainItem = null;
	protected GameObject[] m_pMaterialItems = new GameObject[MATERIAL_SLOT_MAX];
	protected UILabel m_pNameLabel = null;
	protected UILabel m_pLevelLabel = null;
	protected UILabel m_pExpLabel = null;
	protected UILabel m_pPriceLabel = null;
	protected UISprite m_pExpGauge = null;
	/// <summary>
	/// Full-size scale of the gauge, read once in Create; the gauge is drawn as a fraction of it.
	/// </summary>
	protected Vector3 m_vGaugeSize = Vector3.one;
	protected UIButton m_pEnhanceButton = null;

	public EquipEnhanceNormalUI()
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
			else if (strName == "EnhanceButton")
			{
				m_pEnhanceButton = pButtons[i];
			}
			else
			{
				int iIndex = GetNameIndex(strName, "MaterialItem");
				if (iIndex >= 1 && iIndex <= MATERIAL_SLOT_MAX)
				{
					m_pMaterialItems[iIndex - 1] = pButtons[i].gameObject;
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
			else if (pLabels[i].name == "LevelLabel" && pLabels[i].transform.parent == m_pParent.transform)
			{
				m_pLevelLabel = pLabels[i];
			}
			else if (pLabels[i].name == "ExpLabel")
			{
				m_pExpLabel = pLabels[i];
			}
			else if (pLabels[i].name == "PriceLabel")
			{
				m_pPriceLabel = pLabels[i];
			}
		}
		UISprite[] pSprites = m_pParent.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < pSprites.Length; i++)
		{
			if (pSprites[i].name == "ExpGauge")
			{
				m_pExpGauge = pSprites[i];
				m_vGaugeSize = pSprites[i].transform.localScale;
			}
		}
	}

	public void SetMainItem(int iEquipUID)
	{
		m_iEquipUID = iEquipUID;
		// Also reloads the material list and clears the picks before redrawing.
		ResetMaterial();
	}

	/// <summary>
	/// The owned upgrade materials that give equipment EXP, lowest TID first; nothing picked yet.
	/// </summary>
	protected void ResetMaterial()
	{
		m_pMaterials.Clear();
		Dictionary<int, JCItemMaterial> pDic = JCNetworkManager.Instance.GetItemMaterialDic();
		if (pDic != null)
		{
			foreach (JCItemMaterial pItem in pDic.Values)
			{
				ItemUpgradeRequirementData pData = DataManager.Instance().GetItemUpgradeRequirementData(pItem.m_TID);
				// A material is kept only when it is owned (count above 0) and its upgrade row
				// gives EXP.
				if (pData != null && pData.iEXP > 0 && pItem.m_Count > 0)
				{
					m_pMaterials.Add(pItem);
				}
			}
		}
		// Sorting by TID makes the slot order, and so which six are shown, independent of
		// dictionary order.
		m_pMaterials.Sort(delegate (JCItemMaterial a, JCItemMaterial b) { return a.m_TID.CompareTo(b.m_TID); });
		// Picks are cleared because slot indexes may now refer to different materials.
		for (int i = 0; i < m_iUseCount.Length; i++)
		{
			m_iUseCount[i] = 0;
		}
		Refresh();
	}

	/// <summary>
	/// EXP needed from iLevel to the next level, 0 when the table has no row.
	/// </summary>
	protected int GetNeedExp(int iLevel, ItemEquipData pData)
	{
		JCEquipmentLevelData pLevel = DataManager.Instance().GetEquipmentLevelData(iLevel);
		if (pLevel == null)
		{
			return 0;
		}
		return pLevel.GetExp(pData);
	}

	public void Refresh()
	{
		JCItemEquip pEquip = JCNetworkManager.Instance.GetEquipItemInfo(m_iEquipUID);
		ItemEquipData pData = (pEquip != null) ? DataManager.Instance().GetItemEquipData(pEquip.m_TID) : null;

		m_iAddExp = 0;
		m_iPrice = 0;
		// E.g. 2 picked of a material worth 30 EXP and 100 gold add 60 EXP and 200 gold; a
		// material without an upgrade row adds nothing.
		for (int i = 0; i < m_pMaterials.Count && i < MATERIAL_SLOT_MAX; i++)
		{
			ItemUpgradeRequirementData pReq = DataManager.Instance().GetItemUpgradeRequirementData(m_pMaterials[i].m_TID);
			if (pReq == null)
			{
				continue;
			}
			m_iAddExp += pReq.iEXP * m_iUseCount[i];
			m_iPrice += pReq.iEXPMoney * m_iUseCount[i];
		}
		for (int i = 0; i < MATERIAL_SLOT_MAX; i++)
		{
			bool bShow = i < m_pMaterials.Count;
			SetActive(m_pMaterialItems[i], bShow);
			if (bShow)
			{
				// Passes owned minus picked to the icon, e.g. 5 owned with 2 picked gives 3.
				SetIconUI(m_pMaterials[i].m_TID, m_pMaterialItems[i], 0, 0, 0, m_pMaterials[i].m_Count - m_iUseCount[i], 1);
				// The check mark shows on each slot with at least one pick.
				SetNewIcon(m_pMaterialItems[i], "CheckSprite", m_iUseCount[i] > 0);
			}
		}
		if (m_pPriceLabel != null)
		{
			m_pPriceLabel.text = string.Empty + m_iPrice;
		}

		// Materials and price are drawn before this check, so they still show when the item is not
		// found.
		if (pEquip == null || pData == null)
		{
			SetActive(m_pMainItem, false);
			SetEnabled(m_pEnhanceButton, false, true);
			return;
		}
		SetActive(m_pMainItem, true);
		SetIconUI(pData, m_pMainItem, pEquip.m_Level, pEquip.m_Grade, pData.iRare);
		if (m_pNameLabel != null)
		{
			m_pNameLabel.text = pData.pItemName;
		}

		// The level the picked materials reach: each level's EXP is paid from the total in turn.
		int iLevel = pEquip.m_Level;
		int iExp = pEquip.m_EXP + m_iAddExp;
		int iNeed = GetNeedExp(iLevel, pData);
		// E.g. level 3 with 50 EXP plus 200 picked, needing 100 and then 120: 250 pays 100 to
		// reach 4 with 150 left, then 120 to reach 5 with 30 left. The loop stops at the maximum
		// level, when the EXP left is below the next need, or when a level has no row and the need
		// is 0.
		while (iNeed > 0 && iExp >= iNeed && iLevel < pData.iUpgradeMaxLevel)
		{
			iExp -= iNeed;
			iLevel++;
			iNeed = GetNeedExp(iLevel, pData);
		}
		// Uses the current level, not the preview: an item already at its maximum cannot be
		// enhanced, while one whose preview only reaches the maximum still can.
		bool bMax = pEquip.m_Level >= pData.iUpgradeMaxLevel;
		if (m_pLevelLabel != null)
		{
			m_pLevelLabel.text = (iLevel != pEquip.m_Level) ? ("+" + pEquip.m_Level + " > +" + iLevel) : ("+" + pEquip.m_Level);
		}
		if (m_pExpLabel != null)
		{
			// Shows "MAX" when the preview is at the maximum or has no next need; otherwise EXP
			// left over the need, e.g. "30/150".
			m_pExpLabel.text = (iLevel >= pData.iUpgradeMaxLevel || iNeed <= 0) ? "MAX" : (iExp + "/" + iNeed);
		}
		if (m_pExpGauge != null)
		{
			// Clamped to 0..1, and full when there is no next need.
			float fPercent = (iNeed > 0) ? Mathf.Clamp01((float)iExp / iNeed) : 1.0f;
			SetProgress(false, m_pExpGauge, m_vGaugeSize.x, m_vGaugeSize.y, fPercent, false);
		}
		// Requires at least one pick, so the button never sends an empty request; SendEnhance
		// checks this again.
		SetEnabled(m_pEnhanceButton, !bMax && m_iAddExp > 0 && !m_bWaitServer, true);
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
		else if (gs.name == "ResetButton")
		{
			for (int i = 0; i < m_iUseCount.Length; i++)
			{
				m_iUseCount[i] = 0;
			}
			Refresh();
		}
		else if (gs.name.StartsWith("MaterialItem"))
		{
			// The slot is found from which widget was clicked, not by parsing its name; a widget
			// beyond the listed materials is ignored.
			int iIndex = System.Array.IndexOf(m_pMaterialItems, gs) ;
			if (iIndex < 0 || iIndex >= m_pMaterials.Count)
			{
				return;
			}
			// Each tap adds one, up to the owned count; taps beyond it change nothing.
			if (m_iUseCount[iIndex] < m_pMaterials[iIndex].m_Count)
			{
				m_iUseCount[iIndex]++;
				Refresh();
			}
		}
		else if (gs.name == "EnhanceButton")
		{
			SendEnhance();
		}
	}

	protected void SendEnhance()
	{
		if (m_iAddExp <= 0)
		{
			return;
		}
		// Compared against m_iPrice, the total that Refresh last computed.
		if (m_iPrice > GameMoney.Instance().GamePoint)
		{
			UIManager.Instance().OpenPopup(null, null, string.Empty, ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, 2004);
			return;
		}
		List<int> pTID = new List<int>();
		List<int> pCount = new List<int>();
		// Only slots with picks are added to the parallel id and count arrays, in slot order.
		for (int i = 0; i < m_pMaterials.Count && i < MATERIAL_SLOT_MAX; i++)
		{
			if (m_iUseCount[i] > 0)
			{
				pTID.Add(m_pMaterials[i].m_TID);
				pCount.Add(m_iUseCount[i]);
			}
		}
		m_bWaitServer = true;
		JCNetworkManager.Instance.SendEquipmentLevelReq(OnEnhance, 0, m_iEquipUID, pTID.ToArray(), pCount.ToArray());
	}

	public void OnEnhance(short sError)
	{
		m_bWaitServer = false;
		// On an error the picks are kept and only the screen is redrawn, so the same request can
		// be sent again.
		if (sError != 0)
		{
			Refresh();
			return;
		}
		SoundManager.Instance().PlayEffect("FORGE_MAKE");
		RefreshTopPoint();
		// On success the list is rebuilt from the new owned counts and the picks are cleared.
		ResetMaterial();
	}

	/// <summary>
	/// Back to the inventory, which shows the enhanced item again.
	/// </summary>
	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		InvenUI pInven = UIManager.Instance().GetUI("InvenUI") as InvenUI;
		if (pInven != null)
		{
			pInven.SetActive(true);
			pInven.OnUpgrade(0);
		}
		return false;
	}
}
