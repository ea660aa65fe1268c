/*
 * Lets the player pick upgrade materials for one equipment's forge until their summed EXP reaches
 * the gauge the forge data asks for. SetMainItem reads the required gauge, gathers the owned
 * materials that give EXP, sorts them by TID and restores earlier picks. Refresh then recomputes
 * the gauge from the per-slot use counts and redraws the slots, the gauge and the choice button.
 * Each tap changes m_iUseCount and calls Refresh again. On choice, the picks go to
 * ForgeUI.SelectMaterialComplete as parallel TID and count arrays, and then the screen closes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sacrifice picker of the forge. The forge row of the chosen equipment asks for a gauge
/// (iRequiredGuage); each upgrade material put in adds its EXP to the gauge ("GaugeLabel",
/// "GaugeBar"). The owned materials fill "MaterialItem1".., each tap adds one ("ResetButton" takes
/// them back). "ChoiceButton" hands the picks to the forge once the gauge is full; "CloseButton"
/// goes back to the forge without them.
/// </summary>
public class ForgeMaterialSelectUI : UIBase
{
	/// <summary>
	/// Only the first ten materials of the sorted list get a slot; any more are neither shown nor
	/// usable.
	/// </summary>
	protected const int MATERIAL_SLOT_MAX = 10;

	protected int m_iEquipUID = -1;
	protected int m_iRequiredGauge = 0;
	protected int m_iGauge = 0;
	/// <summary>
	/// Candidate materials sorted by TID; index i pairs with m_pMaterialItems[i] and
	/// m_iUseCount[i].
	/// </summary>
	protected List<JCItemMaterial> m_pMaterials = new List<JCItemMaterial>();
	/// <summary>
	/// How many of each candidate are picked; taps and restored picks never push it above the owned
	/// count.
	/// </summary>
	protected int[] m_iUseCount = new int[MATERIAL_SLOT_MAX];

	protected GameObject[] m_pMaterialItems = new GameObject[MATERIAL_SLOT_MAX];
	protected UILabel m_pGaugeLabel = null;
	protected UISprite m_pGaugeBar = null;
	/// <summary>
	/// Full-length scale of the bar, taken in Create and passed as the bar's size at 100%.
	/// </summary>
	protected Vector3 m_vGaugeSize = Vector3.one;
	protected UIButton m_pChoiceButton = null;

	public ForgeMaterialSelectUI()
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
			if (strName == "ChoiceButton")
			{
				m_pChoiceButton = pButtons[i];
			}
			else
			{
				int iIndex = GetNameIndex(strName, "MaterialItem");
				// The index read from the name is 1-based and stored at iIndex - 1; names outside
				// 1..10 are ignored.
				if (iIndex >= 1 && iIndex <= MATERIAL_SLOT_MAX)
				{
					m_pMaterialItems[iIndex - 1] = pButtons[i].gameObject;
				}
			}
		}
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "GaugeLabel")
			{
				m_pGaugeLabel = pLabels[i];
			}
		}
		UISprite[] pSprites = m_pParent.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < pSprites.Length; i++)
		{
			if (pSprites[i].name == "GaugeBar")
			{
				m_pGaugeBar = pSprites[i];
				m_vGaugeSize = pSprites[i].transform.localScale;
			}
		}
	}

	/// <summary>
	/// The equipment to forge and the materials picked before (TID 0 marks an unused entry).
	/// </summary>
	public void SetMainItem(int iEquipUID, int[] MaterialTID, int[] MaterialNumber)
	{
		m_iEquipUID = iEquipUID;
		// Stays 0 when the equipment or its forge row is missing. Then the gauge counts as full at
		// once, and ChoiceButton is enabled with no picks.
		m_iRequiredGauge = 0;
		JCItemEquip pEquip = JCNetworkManager.Instance.GetEquipItemInfo(m_iEquipUID);
		if (pEquip != null)
		{
			ForgeBase pForge = DataManager.Instance().GetEquipForgeUpgradeInfo(DataManager.Instance().GetItemEquipData(pEquip.m_TID));
			if (pForge != null)
			{
				m_iRequiredGauge = pForge.iRequiredGuage;
			}
		}

		m_pMaterials.Clear();
		Dictionary<int, JCItemMaterial> pDic = JCNetworkManager.Instance.GetItemMaterialDic();
		if (pDic != null)
		{
			foreach (JCItemMaterial pItem in pDic.Values)
			{
				ItemUpgradeRequirementData pData = DataManager.Instance().GetItemUpgradeRequirementData(pItem.m_TID);
				// Only materials that add EXP and are owned at least once become candidates.
				if (pData != null && pData.iEXP > 0 && pItem.m_Count > 0)
				{
					m_pMaterials.Add(pItem);
				}
			}
		}
		// Sorting by TID keeps the slot order fixed whatever order the dictionary yields.
		m_pMaterials.Sort(delegate (JCItemMaterial a, JCItemMaterial b) { return a.m_TID.CompareTo(b.m_TID); });
		for (int i = 0; i < MATERIAL_SLOT_MAX; i++)
		{
			m_iUseCount[i] = 0;
		}
		for (int i = 0; MaterialTID != null && i < MaterialTID.Length; i++)
		{
			if (MaterialTID[i] == 0)
			{
				continue;
			}
			int iIndex = m_pMaterials.FindIndex(delegate (JCItemMaterial p) { return p.m_TID == MaterialTID[i]; });
			// Earlier picks are matched by TID and capped at the owned count. A pick whose
			// material is gone or falls past slot ten is dropped. For example, 5 picked with 3
			// owned restores 3.
			if (iIndex >= 0 && iIndex < MATERIAL_SLOT_MAX && MaterialNumber != null && i < MaterialNumber.Length)
			{
				m_iUseCount[iIndex] = Mathf.Min(MaterialNumber[i], m_pMaterials[iIndex].m_Count);
			}
		}
		Refresh();
	}

	public void Refresh()
	{
		m_iGauge = 0;
		for (int i = 0; i < MATERIAL_SLOT_MAX; i++)
		{
			bool bShow = i < m_pMaterials.Count;
			SetActive(m_pMaterialItems[i], bShow);
			if (!bShow)
			{
				continue;
			}
			ItemUpgradeRequirementData pData = DataManager.Instance().GetItemUpgradeRequirementData(m_pMaterials[i].m_TID);
			if (pData != null)
			{
				// The gauge is the sum of EXP times picks. For example, EXP 50 picked twice plus
				// EXP 30 picked once gives 130.
				m_iGauge += pData.iEXP * m_iUseCount[i];
			}
			// The icon count shows what is still left to pick: owned minus picked.
			SetIconUI(m_pMaterials[i].m_TID, m_pMaterialItems[i], 0, 0, 0, m_pMaterials[i].m_Count - m_iUseCount[i], 1);
			SetNewIcon(m_pMaterialItems[i], "CheckSprite", m_iUseCount[i] > 0);
		}
		// The ratio is clamped to 0..1, and is 1 when nothing is required. For example, 130 of 200
		// gives 0.65, shown as 65%, while 260 of 200 shows 100%.
		float fPercent = (m_iRequiredGauge > 0) ? Mathf.Clamp01((float)m_iGauge / m_iRequiredGauge) : 1.0f;
		if (m_pGaugeLabel != null)
		{
			m_pGaugeLabel.text = (int)(fPercent * 100.0f) + "%";
		}
		if (m_pGaugeBar != null)
		{
			SetProgress(false, m_pGaugeBar, m_vGaugeSize.x, m_vGaugeSize.y, fPercent, false);
		}
		SetEnabled(m_pChoiceButton, IsGaugeFull(), true);
	}

	protected bool IsGaugeFull()
	{
		return m_iGauge >= m_iRequiredGauge;
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null)
		{
			return;
		}
		if (gs.name == "CloseButton")
		{
			CloseUI();
		}
		else if (gs.name == "ResetButton")
		{
			for (int i = 0; i < MATERIAL_SLOT_MAX; i++)
			{
				m_iUseCount[i] = 0;
			}
			Refresh();
		}
		else if (gs.name == "ChoiceButton")
		{
			if (!IsGaugeFull())
			{
				return;
			}
			List<int> pTID = new List<int>();
			List<int> pCount = new List<int>();
			for (int i = 0; i < m_pMaterials.Count && i < MATERIAL_SLOT_MAX; i++)
			{
				if (m_iUseCount[i] > 0)
				{
					pTID.Add(m_pMaterials[i].m_TID);
					pCount.Add(m_iUseCount[i]);
				}
			}
			ForgeUI pForge = UIManager.Instance().GetUI("ForgeUI") as ForgeUI;
			if (pForge != null)
			{
				// Only slots with picks are passed, in slot order, with TIDs and counts at
				// matching positions.
				pForge.SelectMaterialComplete(pTID.ToArray(), pCount.ToArray());
			}
			CloseUI();
		}
		else
		{
			int iIndex = System.Array.IndexOf(m_pMaterialItems, gs);
			// One more is taken only while the gauge is short and stock remains, so the last pick
			// may overshoot. At 90 of 100, a material of EXP 50 is still accepted, which gives
			// 140.
			if (iIndex >= 0 && iIndex < m_pMaterials.Count && m_iUseCount[iIndex] < m_pMaterials[iIndex].m_Count && !IsGaugeFull())
			{
				m_iUseCount[iIndex]++;
				Refresh();
			}
		}
	}

	/// <summary>
	/// Back to the forge, shown again with what was picked.
	/// </summary>
	public override bool CloseUI()
	{
		// On ChoiceButton the picks are handed over before this runs, so the forge already has
		// them when it is shown again.
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		ForgeUI pForge = UIManager.Instance().GetUI("ForgeUI") as ForgeUI;
		if (pForge != null)
		{
			pForge.SetActive(true);
		}
		return false;
	}
}
