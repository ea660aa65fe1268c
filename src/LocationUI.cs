using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Where an item drops: lists the story stages whose drop list holds the item ("ListPanel", one
/// "StageButton" per row with "StageNameLabel"). Picking a stage (or GoMapUI on a replay) opens
/// the stage screen for it; "CloseButton" goes back.
/// </summary>
public class LocationUI : UIBase
{
	protected DragPanel m_pListPanel = new DragPanel();
	protected List<StageInfo> m_pStages = new List<StageInfo>();
	protected int m_iItemTID = 0;
	protected int m_iSelStage = -1;

	public LocationUI()
	{
	}

	public override void Create()
	{
		base.Create();
		if (m_pParent == null)
		{
			return;
		}
		Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pTrans.Length; i++)
		{
			if (pTrans[i].name == "ListPanel")
			{
				m_pListPanel.Create(pTrans[i].gameObject);
				m_pListPanel.SettingButtonCnt(1);
				m_pListPanel.SettingButtonInfo(0, "StageButton");
				break;
			}
		}
	}

	/// <summary>
	/// Lists the open stages that drop iItemTID.
	/// </summary>
	public void MakeStagePanel(int iItemTID)
	{
		m_iItemTID = iItemTID;
		m_pStages.Clear();
		foreach (StageInfo pInfo in DataManager.Instance().GetStageDic().Values)
		{
			for (int i = 0; i < pInfo.m_DropList.Count; i++)
			{
				if (pInfo.m_DropList[i].m_ItemTID == iItemTID)
				{
					m_pStages.Add(pInfo);
					break;
				}
			}
		}
		m_pStages.Sort((a, b) => a.m_Index.CompareTo(b.m_Index));
		m_pListPanel.ResetUICount(m_pStages.Count, true);
		for (int i = 0; i < m_pStages.Count; i++)
		{
			PanelItemInfo pInfo = m_pListPanel.GetItem(i);
			if (pInfo == null || pInfo.pPanelRootObj == null)
			{
				continue;
			}
			UILabel[] pLabels = pInfo.pPanelRootObj.GetComponentsInChildren<UILabel>(true);
			for (int j = 0; j < pLabels.Length; j++)
			{
				if (pLabels[j].name == "StageNameLabel")
				{
					pLabels[j].text = m_pStages[i].m_ChapterName + " " + m_pStages[i].m_StageName;
				}
			}
			bool bOpen = JCNetworkManager.Instance.m_UserLevel >= m_pStages[i].m_UserLevel;
			if (pInfo.pButtons != null && pInfo.pButtons.Length > 0)
			{
				SetEnabled(pInfo.pButtons[0], bOpen, true);
			}
		}
		// A replay goes back to the stage the item was farmed on.
		m_iSelStage = JCNetworkManager.Instance.GetSelStage();
	}

	/// <summary>
	/// Opens the stage screen of the chosen stage (the last played one on a replay) and records
	/// this item as the one being farmed.
	/// </summary>
	public void GoMapUI()
	{
		if (m_iSelStage < 0 && m_pStages.Count > 0)
		{
			m_iSelStage = m_pStages[0].m_Index;
		}
		if (m_iSelStage < 0)
		{
			return;
		}
		JCNetworkManager.Instance.SetSelStage(m_iSelStage);
		UIManager.Instance().m_pReplayInfo.iSelItem = m_iItemTID;
		UIManager.Instance().AddUI("MapStartUI", OnMapStartUI);
	}

	public void OnMapStartUI(UIBase pUI, int iSel)
	{
		if (pUI == null)
		{
			return;
		}
		pUI.SetActive(true);
		SetActive(false);
		CharacterInfoUI pInfo = UIManager.Instance().GetUI("CharacterInfoUI") as CharacterInfoUI;
		if (pInfo != null)
		{
			pInfo.SetActive(false);
		}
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
		else if (gs.name == "StageButton")
		{
			int iRow, iCol;
			if (m_pListPanel.GetButtonByGO(gs, out iRow, out iCol) && iRow < m_pStages.Count)
			{
				m_iSelStage = m_pStages[iRow].m_Index;
				GoMapUI();
			}
		}
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		return false;
	}
}
