/*
 * Rewards from AddItem collect in m_pRewards, and the list is rebuilt from all of them, either at
 * once when a call passes bEnd or on the next Update through m_bRefresh. Update also opens
 * SummonCharacterUI for the queued hero rewards one at a time. While m_bSummonUI is set, no
 * further summon screen opens and taps on the popup are ignored. Create must run first so that the
 * list panel and the labels exist before anything is filled in. Close takes the callback out of
 * m_pCall before calling it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reward list popup: the rewards handed in by AddItem are shown in a list ("ListPanel", one
/// "ItemButton1" per row), with a title, a count line and an OK button ("PopupOKButton"); an
/// optional cancel button ("PopupCancelButton") appears after ViewCancleBotton. A hero reward
/// shown with its picture opens SummonCharacterUI first, and the list waits (m_bSummonUI) until it
/// closes. OK calls m_pCall(true), cancel m_pCall(false), and both close the popup.
/// </summary>
public class AcceptAllUI : UIBase
{
	public PopupCallBack m_pCall = null;
	public bool m_bSummonUI = false;

	protected DragPanel m_pListPanel = new DragPanel();
	protected List<RewardInfo> m_pRewards = new List<RewardInfo>();
	/// <summary>
	/// Hero TIDs in the order they were added; Update takes them from the front.
	/// </summary>
	protected List<int> m_pSummonQueue = new List<int>();
	protected UILabel m_pTitleLabel = null;
	protected UILabel m_pInfoLabel = null;
	protected UILabel m_pCountLabel = null;
	protected UIButton m_pCancelButton = null;
	/// <summary>
	/// Set by every AddItem, so a batch that never passes bEnd is still drawn on the next Update.
	/// </summary>
	protected bool m_bRefresh = false;

	public AcceptAllUI()
	{
	}

	public override void Create()
	{
		base.Create();
		if (m_pParent == null)
		{
			return;
		}
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "TitleLabel")
			{
				m_pTitleLabel = pLabels[i];
			}
			else if (pLabels[i].name == "InfoLabel")
			{
				m_pInfoLabel = pLabels[i];
			}
			else if (pLabels[i].name == "CountLabel")
			{
				m_pCountLabel = pLabels[i];
			}
		}
		UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < pButtons.Length; i++)
		{
			if (pButtons[i].name == "PopupCancelButton")
			{
				m_pCancelButton = pButtons[i];
				// Hidden from the start; only ViewCancleBotton shows it again.
				SetActive(m_pCancelButton, false);
			}
		}
		Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pTrans.Length; i++)
		{
			if (pTrans[i].name == "ListPanel")
			{
				m_pListPanel.Create(pTrans[i].gameObject);
				// Each row has one icon named ItemCard and one button, ItemButton1, at slot 0;
				// RefreshList draws the reward icon on that button.
				m_pListPanel.SettingIconCnt(1, "ItemCard");
				m_pListPanel.SettingButtonCnt(1);
				m_pListPanel.SettingButtonInfo(0, "ItemButton1");
				// Only the first ListPanel found is used.
				break;
			}
		}
	}

	public void AddItem(RewardInfo pReward, bool bShowCharacter = false, bool bEnd = false)
	{
		if (pReward == null)
		{
			return;
		}
		m_pRewards.Add(pReward);
		if (bShowCharacter)
		{
			m_pSummonQueue.Add(pReward.m_TID);
		}
		m_bRefresh = true;
		if (bEnd)
		{
			RefreshList();
		}
	}

	public void AddItem(RewardInfo[] pRewards, bool[] bShowCharacter = null)
	{
		if (pRewards == null)
		{
			return;
		}
		for (int i = 0; i < pRewards.Length; i++)
		{
			// Missing flags count as false: three rewards with flags {true} queue only the first
			// reward's hero.
			bool bShow = (bShowCharacter != null && i < bShowCharacter.Length) ? bShowCharacter[i] : false;
			// Only the last reward passes bEnd, so the list is rebuilt once per batch; an empty
			// array adds nothing and sets no refresh.
			AddItem(pRewards[i], bShow, i == pRewards.Length - 1);
		}
	}

	public void SetRewardAllCount(int iCount, string strTitle, string strDesc, object o = null)
	{
		SetRewardTitle(strTitle);
		if (m_pInfoLabel != null)
		{
			m_pInfoLabel.text = strDesc;
		}
		if (m_pCountLabel != null)
		{
			m_pCountLabel.text = string.Empty + iCount;
		}
	}

	public void SetRewardTitle(string strTitle)
	{
		if (m_pTitleLabel != null)
		{
			m_pTitleLabel.text = strTitle;
		}
	}

	public void ViewCancleBotton()
	{
		SetActive(m_pCancelButton, true);
	}

	protected void RefreshList()
	{
		m_bRefresh = false;
		// Rows are reset to the total number of rewards so far and then all filled again, so each
		// batch adds to the rows already shown.
		m_pListPanel.ResetUICount(m_pRewards.Count, true);
		for (int i = 0; i < m_pRewards.Count; i++)
		{
			PanelItemInfo pInfo = m_pListPanel.GetItem(i);
			// A row without its button is left unfilled.
			if (pInfo == null || pInfo.pButtons == null || pInfo.pButtons.Length == 0 || pInfo.pButtons[0] == null)
			{
				continue;
			}
			GameObject pIcon = pInfo.pButtons[0].gameObject;
			ItemBase pItem = DataManager.Instance().GetItemData(m_pRewards[i].m_TID);
			SetIconUI(pItem, pIcon, 0, 0, 0, m_pRewards[i].m_Count, 1);
			SetIconTip(m_pRewards[i].m_TID, pIcon, m_pRewards[i].m_Count);
			UILabel[] pLabels = pInfo.pPanelRootObj.GetComponentsInChildren<UILabel>(true);
			for (int j = 0; j < pLabels.Length; j++)
			{
				if (pLabels[j].name == "NameLabel" && pItem != null)
				{
					pLabels[j].text = pItem.GetItemColorName();
				}
			}
		}
		m_pListPanel.Reposition(true);
	}

	public override bool Update()
	{
		if (m_bRefresh)
		{
			RefreshList();
		}
		// The summon screen is still open, so the next hero waits.
		if (m_bSummonUI)
		{
			return true;
		}
		if (m_pSummonQueue.Count > 0)
		{
			int iTID = m_pSummonQueue[0];
			m_pSummonQueue.RemoveAt(0);
			m_bSummonUI = true;
			// The flag blocks further summons and OnClick until it is cleared; it is cleared here
			// only by OnSummonCharacterUI when it gets no SummonCharacterUI.
			UIManager.Instance().AddUI("SummonCharacterUI", OnSummonCharacterUI, iTID);
		}
		return true;
	}

	public void OnSummonCharacterUI(UIBase pUI, int iSel)
	{
		SummonCharacterUI pSummon = pUI as SummonCharacterUI;
		if (pSummon == null)
		{
			m_bSummonUI = false;
			return;
		}
		// Hands on the int that the callback receives.
		pSummon.UnitIDSetting(iSel, true);
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null || m_bSummonUI)
		{
			return;
		}
		if (gs.name == "PopupOKButton" || gs.name == "PopupCloseButton" || gs.name == "CloseButton")
		{
			Close(true);
		}
		else if (gs.name == "PopupCancelButton")
		{
			Close(false);
		}
	}

	protected void Close(bool bOK)
	{
		// The callback is taken out before the popup is removed, so a second Close finds null and
		// does not call it again.
		PopupCallBack pCall = m_pCall;
		m_pCall = null;
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		if (pCall != null)
		{
			pCall(bOK);
		}
	}

	public override bool CloseUI()
	{
		// Closing by other means counts as OK.
		Close(true);
		return false;
	}
}
