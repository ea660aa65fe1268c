/*
 * Shows a hero's grade material recipe as a tree walked one level per tap. SetInfo fixes the hero
 * and the material slot and resets the path. Taps on an ingredient button record the first or
 * second step. RefreshNowItem resolves the current item through DataManager.GetCombineItem and
 * redraws the name, the owned count and up to four ingredients. GoMapUI stores the whole path in
 * the shared replay info before opening the drop-location screen, and closing returns to the hero
 * info screen.
 */
using UnityEngine;

/// <summary>
/// Recipe of a hero's grade material: the material in slot iSelItem of the hero's grade, and, one
/// or two levels down, the ingredient chosen with "ItemButton1".."ItemButton4" (SetCombineItemInfo).
/// Each ingredient shows how many the player holds against the count needed. "LocationButton"
/// (or GoMapUI on a replay) shows where the selected item drops; "CloseButton" goes back.
/// </summary>
public class CombineUI : UIBase
{
	protected JCItemCharacter m_pServerData = null;
	protected CharacterData m_pClientData = null;
	protected int m_iSelItem = 0;
	/// <summary>
	/// -1 means no step has been taken at that depth; with both at -1 the grade material itself is
	/// shown.
	/// </summary>
	protected int m_iCombine1 = -1;
	protected int m_iCombine2 = -1;
	protected ItemUpgradeRequirementData m_pNowItem = null;

	protected GameObject m_pSelIcon = null;
	/// <summary>
	/// Four buttons, matched by index to the four entries of iReqItemID and iReqItemCount.
	/// </summary>
	protected UIButton[] m_pReqButtons = new UIButton[4];
	protected UILabel m_pNameLabel = null;

	public CombineUI()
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
			if (pButtons[i].name == "SelItem")
			{
				m_pSelIcon = pButtons[i].gameObject;
			}
			for (int j = 0; j < m_pReqButtons.Length; j++)
			{
				// ItemButton1..ItemButton4 fill slots 0..3; a button with any other name is not
				// bound.
				if (pButtons[i].name == "ItemButton" + (j + 1))
				{
					m_pReqButtons[j] = pButtons[i];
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
		}
	}

	public void SetInfo(JCItemCharacter pServer, CharacterData pClient, int iSelItem)
	{
		m_pServerData = pServer;
		m_pClientData = pClient;
		m_iSelItem = iSelItem;
		m_iCombine1 = -1;
		m_iCombine2 = -1;
		RefreshNowItem();
	}

	public void SetCombineItemInfo(int iCombine1, int iCombine2)
	{
		m_iCombine1 = iCombine1;
		m_iCombine2 = iCombine2;
		RefreshNowItem();
	}

	public void RefreshNowItem()
	{
		if (m_pClientData == null)
		{
			return;
		}
		// The grade is passed zero-based, so a hero at grade 3 looks up row 2; without server data
		// row 0 is used.
		int iGrade = (m_pServerData != null) ? m_pServerData.m_Grade - 1 : 0;
		int iTID = DataManager.Instance().GetCombineItem(m_pClientData.iSubJobType, iGrade, m_iSelItem, m_iCombine1, m_iCombine2);
		m_pNowItem = DataManager.Instance().GetItemUpgradeRequirementData(iTID);
		// An unknown ID leaves the previous name, icons and buttons on screen.
		if (m_pNowItem == null)
		{
			return;
		}
		if (m_pNameLabel != null)
		{
			m_pNameLabel.text = m_pNowItem.GetItemColorName();
		}
		SetIconUI(m_pNowItem, m_pSelIcon, 0, m_pNowItem.iGrade, 0, JCNetworkManager.Instance.GetCombineItemCount(m_pNowItem.iID), 1);
		for (int i = 0; i < m_pReqButtons.Length; i++)
		{
			if (m_pReqButtons[i] == null)
			{
				continue;
			}
			ItemUpgradeRequirementData pReq = DataManager.Instance().GetItemUpgradeRequirementData(m_pNowItem.iReqItemID[i]);
			// A recipe entry with no matching row hides its button, so a recipe with fewer
			// ingredients shows fewer buttons.
			SetActive(m_pReqButtons[i], pReq != null);
			if (pReq == null)
			{
				continue;
			}
			SetIconUI(pReq, m_pReqButtons[i].gameObject, 0, pReq.iGrade, 0, 0, 0);
			UILabel[] pLabels = m_pReqButtons[i].GetComponentsInChildren<UILabel>(true);
			for (int j = 0; j < pLabels.Length; j++)
			{
				if (pLabels[j].name == "QuantityLabel")
				{
					// Reads held/needed, e.g. "3/5" when 3 are held and the recipe needs 5.
					pLabels[j].text = JCNetworkManager.Instance.GetCombineItemCount(pReq.iID) + "/" + m_pNowItem.iReqItemCount[i];
				}
			}
		}
	}

	/// <summary>
	/// Where the selected item drops, remembered for the replay after the battle.
	/// </summary>
	public void GoMapUI()
	{
		if (m_pNowItem == null)
		{
			return;
		}
		ReplayInfo pInfo = UIManager.Instance().m_pReplayInfo;
		pInfo.iSelItem = m_pNowItem.iID;
		// iSelCombine holds the material slot and both steps of the current path, in that order.
		pInfo.iSelCombine[0] = m_iSelItem;
		pInfo.iSelCombine[1] = m_iCombine1;
		pInfo.iSelCombine[2] = m_iCombine2;
		if (m_pClientData != null)
		{
			pInfo.iSelUnit = m_pClientData.iID;
		}
		UIManager.Instance().AddUI("LocationUI", OnLocationUI, m_pNowItem.iID);
	}

	public void OnLocationUI(UIBase pUI, int iSel)
	{
		LocationUI pLocation = pUI as LocationUI;
		if (pLocation == null)
		{
			return;
		}
		// The location screen builds its stage panel from the value it was called with, and this
		// screen is then hidden.
		pLocation.MakeStagePanel(iSel);
		SetActive(false);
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
		if (gs.name == "LocationButton")
		{
			GoMapUI();
			return;
		}
		for (int i = 0; i < m_pReqButtons.Length; i++)
		{
			if (m_pReqButtons[i] != null && m_pReqButtons[i].gameObject == gs)
			{
				// One level down per tap, at most two levels below the grade material.
				if (m_iCombine1 < 0)
				{
					SetCombineItemInfo(i, -1);
				}
				else if (m_iCombine2 < 0)
				{
					SetCombineItemInfo(m_iCombine1, i);
				}
				return;
			}
		}
	}

	public override bool CloseUI()
	{
		// After it is removed, the hero info screen is reactivated and redrawn.
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		CharacterInfoUI pInfo = UIManager.Instance().GetUI("CharacterInfoUI") as CharacterInfoUI;
		if (pInfo != null)
		{
			pInfo.SetActive(true);
			pInfo.RefreshNowChInfo(true);
		}
		return false;
	}
}
