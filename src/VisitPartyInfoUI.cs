/*
 * Shows a visited player's decks and the stats of the hero picked in them. Create builds the slot
 * list, which gets every click this panel does not handle itself. CreateCharacterInfo stores the
 * picked hero in m_pNowInfo and fills the card and labels. The hero popup callback later turns
 * that same m_pNowInfo into a JCItemCharacter. Each stat is shown as a base value plus an
 * equipment bonus.
 */
using UnityEngine;

/// <summary>
/// A visited player's decks (arena "Deck0" and the three raid decks from "Item1") and the details
/// of the hero picked in them: card, name, level and stats ("StatLabel1".."StatLabel9"); a tap on
/// the card opens the hero popup. "CloseButton" closes.
/// </summary>
public class VisitPartyInfoUI : UIBase
{
	/// <summary>
	/// Base stat of the shown hero, one entry per StatLabel1..StatLabel9; m_iOptionalStat holds the
	/// equipment bonus at the same index.
	/// </summary>
	public int[] m_iNowStat = new int[9];
	public int[] m_iOptionalStat = new int[9];

	protected VisitPartySlotList m_pSlotList = new VisitPartySlotList();
	protected DB_CHARACTER_DATA m_pNowInfo;

	public VisitPartyInfoUI()
	{
	}

	public override void Create()
	{
		base.Create();
		// Without a panel the slot list is not built.
		if (m_pParent == null)
		{
			return;
		}
		m_pSlotList.Create(this);
	}

	/// <summary>
	/// Shows pInfo in the details panel.
	/// </summary>
	public void CreateCharacterInfo(DB_CHARACTER_DATA pInfo)
	{
		// Stored before the checks below, so the popup callback refers to this hero even when the
		// method returns early.
		m_pNowInfo = pInfo;
		// Both arrays are zeroed first so no value of the previously shown hero remains.
		for (int i = 0; i < m_iNowStat.Length; i++)
		{
			m_iNowStat[i] = 0;
			m_iOptionalStat[i] = 0;
		}
		CharacterData pData = DataManager.Instance().GetCharacterData(pInfo.m_TID);
		if (pData == null || m_pParent == null)
		{
			return;
		}
		DataManager.Instance().SetOriginStat(m_iNowStat, pData, pInfo.m_Requirement, pInfo.m_Grade, pInfo.m_Rare, pInfo.m_Level, 0, 0, 0);
		// Only the first four equipment entries count, and each only when its TID has equipment
		// data.
		for (int i = 0; pInfo.m_Equipment != null && i < pInfo.m_Equipment.Length && i < 4; i++)
		{
			if (DataManager.Instance().GetItemEquipData(pInfo.m_Equipment[i].m_TID) != null)
			{
				DataManager.Instance().AddItemOptionStat(m_iOptionalStat, pInfo.m_Equipment[i], pInfo.m_Equipment[i].m_Level);
			}
		}
		Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pTrans.Length; i++)
		{
			if (pTrans[i].name == "HeroCard")
			{
				SetUnitSlot(pTrans[i].gameObject, pInfo, 100, 100, false);
			}
		}
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "HeroNameLabel")
			{
				pLabels[i].text = pData.GetItemColorName();
			}
			for (int j = 0; j < m_iNowStat.Length; j++)
			{
				if (pLabels[i].name == "StatLabel" + (j + 1))
				{
					// Example: base 120 with bonus 15 shows "120 (+15)"; with bonus 0 it shows
					// just "120".
					pLabels[i].text = (m_iOptionalStat[j] > 0) ? (m_iNowStat[j] + " (+" + m_iOptionalStat[j] + ")") : (string.Empty + m_iNowStat[j]);
				}
			}
		}
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null || IsTip())
		{
			return;
		}
		if (gs.name == "CloseButton")
		{
			CloseUI();
			return;
		}
		if (gs.name == "HeroCard")
		{
			// The popup is filled in OnCharacterPopupUI once it exists.
			UIManager.Instance().AddUI("CharacterPopupUI", OnCharacterPopupUI);
			return;
		}
		// Any other button goes to the deck slot list.
		m_pSlotList.OnClick(gs);
	}

	public void OnCharacterPopupUI(UIBase pUI, int iSel)
	{
		CharacterPopupUI pPopup = pUI as CharacterPopupUI;
		CharacterData pData = DataManager.Instance().GetCharacterData(m_pNowInfo.m_TID);
		if (pPopup == null || pData == null)
		{
			return;
		}
		// Builds a unit record from the deck entry; the arrays are assigned only when present, so
		// the new record keeps its own values otherwise.
		JCItemCharacter pUnit = new JCItemCharacter();
		pUnit.m_TID = m_pNowInfo.m_TID;
		pUnit.m_Level = m_pNowInfo.m_Level;
		pUnit.m_Grade = m_pNowInfo.m_Grade;
		pUnit.m_Rare = m_pNowInfo.m_Rare;
		pUnit.m_CostumeTID = m_pNowInfo.m_CostumeTID;
		if (m_pNowInfo.m_Requirement != null)
		{
			pUnit.m_Requirement = m_pNowInfo.m_Requirement;
		}
		if (m_pNowInfo.m_SkillLevel != null)
		{
			pUnit.m_SkillLevel = m_pNowInfo.m_SkillLevel;
		}
		if (m_pNowInfo.m_Equipment != null)
		{
			pUnit.m_Equipment = m_pNowInfo.m_Equipment;
		}
		pPopup.SetMainItem(pUnit, pData);
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		return false;
	}
}
