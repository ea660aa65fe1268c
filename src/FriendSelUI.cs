using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Friend helper pick before a battle: the friends' leaders are listed ("ListPanel", one
/// "TogetherButton" per row); picking one puts its leader into the party's friend slot and the
/// mode's ModeStart. "StartButton" starts the stage from the open stage screen (MapStartUI) with
/// the chosen helper (or none); other modes just keep the pick and close. "ContinueButton" starts
/// the stage's auto-repeat (ContinueUI). The start effect plays once the server accepted the
/// start, and the stage screen changes scene when it has ended.
/// </summary>
public class FriendSelUI : UIBase
{
	protected ListPanelFriendSel m_pListPanel = new ListPanelFriendSel();
	protected List<JCFriend> m_pFriends = new List<JCFriend>();
	protected UIButton m_pFriendSlot = null;
	protected ModeStart m_pModeStart = null;
	protected JCFriend m_pSelectFriend = null;
	protected UILabel m_pPayLabel = null;
	protected UIButton m_pStartButton = null;

	protected const float STARTEFFECT_TIME = 1.0f;
	protected bool m_bPlayEffect = false;
	protected float m_fEffectTime = 0.0f;
	protected bool m_bStart = false;

	public FriendSelUI()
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
			if (pLabels[i].name == "PriceLabel")
			{
				m_pPayLabel = pLabels[i];
			}
		}
		UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < pButtons.Length; i++)
		{
			if (pButtons[i].name == "StartButton")
			{
				m_pStartButton = pButtons[i];
			}
		}
		Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pTrans.Length; i++)
		{
			if (pTrans[i].name == "ListPanel")
			{
				m_pListPanel.Create(pTrans[i].gameObject);
				m_pListPanel.SettingIconCnt(1, "ItemCard");
				m_pListPanel.SettingButtonCnt(2);
				m_pListPanel.SettingButtonInfo(0, "ItemButton1");
				m_pListPanel.SettingButtonInfo(1, "TogetherButton");
				break;
			}
		}
		RefreshList();
	}

	/// <summary>
	/// Friends whose leader can help (one help per friend until it recovers).
	/// </summary>
	protected void RefreshList()
	{
		m_pFriends.Clear();
		foreach (JCFriend pFriend in JCNetworkManager.Instance.m_FriendManager.m_MyFriends.Values)
		{
			if (pFriend != null && pFriend.m_LeaderSlot.m_TID > 0)
			{
				m_pFriends.Add(pFriend);
			}
		}
		m_pListPanel.ResetUICount(m_pFriends.Count, true);
		for (int i = 0; i < m_pFriends.Count; i++)
		{
			DB_CHARACTER_DATA pLeader = m_pFriends[i].m_LeaderSlot;
			m_pListPanel.SetInfo(i, m_pFriends[i]);
			m_pListPanel.SetIcon(i, 0, pLeader.m_TID, pLeader.m_Level, pLeader.m_Rare, pLeader.m_Grade, 1, 1);
		}
		m_pListPanel.Update(this, true);
	}

	public void SetFriendSlot(UIButton pButton)
	{
		m_pFriendSlot = pButton;
	}

	public void SetModeStart(ModeStart pModeStart)
	{
		m_pModeStart = pModeStart;
	}

	public void SetPayCount(int iCount)
	{
		if (m_pPayLabel != null)
		{
			m_pPayLabel.text = string.Empty + iCount;
		}
	}

	/// <summary>
	/// Picks pFriend as the helper (null clears the pick).
	/// </summary>
	public void ClickTogether(GameObject gs, JCFriend pFriend)
	{
		m_pSelectFriend = pFriend;
		if (m_pModeStart != null)
		{
			m_pModeStart.SelectFriend(pFriend);
		}
		if (m_pFriendSlot != null)
		{
			if (pFriend != null)
			{
				SetUnitSlot(m_pFriendSlot.gameObject, pFriend.m_LeaderSlot, 100, 100, false);
			}
			else
			{
				SetUnitSlotEmpty(m_pFriendSlot.gameObject);
			}
		}
		for (int i = 0; i < m_pListPanel.GetPanelCount(); i++)
		{
			PanelItemInfo pInfo = m_pListPanel.GetItem(i);
			if (pInfo == null || pInfo.pPanelRootObj == null)
			{
				continue;
			}
			bool bSel = (i < m_pFriends.Count && m_pFriends[i] == pFriend);
			SetNewIcon(pInfo.pPanelRootObj, "SelectSprite", bSel);
		}
	}

	public void PlayStartEffect()
	{
		m_bPlayEffect = true;
		m_fEffectTime = STARTEFFECT_TIME;
		UI2DEffect pEffect = UIManager.Instance().Create2DEffect("FxStageActive");
		if (pEffect != null)
		{
			UIManager.Instance().SetUI2DEffectPos(pEffect, Vector3.zero);
		}
	}

	public bool IsPlayEffectEnd()
	{
		return m_bPlayEffect && m_fEffectTime <= 0.0f;
	}

	/// <summary>
	/// The start failed: the screen takes the start button again.
	/// </summary>
	public void RePlayUI()
	{
		m_bStart = false;
		m_bPlayEffect = false;
		SetEnabled(m_pStartButton, true);
	}

	public override bool Update()
	{
		m_pListPanel.Update(this, false);
		if (m_bPlayEffect && m_fEffectTime > 0.0f)
		{
			m_fEffectTime -= Time.deltaTime;
		}
		return true;
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null || m_bStart)
		{
			return;
		}
		if (gs.name == "TogetherButton")
		{
			int iRow, iCol;
			if (m_pListPanel.GetButtonByGO(gs, out iRow, out iCol) && iRow < m_pFriends.Count)
			{
				JCFriend pFriend = m_pFriends[iRow];
				ClickTogether(gs, (m_pSelectFriend == pFriend) ? null : pFriend);
			}
		}
		else if (gs.name == "StartButton")
		{
			MapStartUI pMapStart = UIManager.Instance().GetUI("MapStartUI") as MapStartUI;
			if (pMapStart != null && pMapStart.GetActive())
			{
				m_bStart = true;
				SetEnabled(m_pStartButton, false);
				pMapStart.StartGame(m_pSelectFriend != null ? m_pSelectFriend.m_FriendAccountUID : 0);
			}
			else
			{
				CloseUI();
			}
		}
		else if (gs.name == "ContinueButton")
		{
			// Auto-repeat of the open stage: ContinueUI presses StartButton here and plays the
			// stage again from its result screen until it is stopped.
			MapStartUI pMapStart = UIManager.Instance().GetUI("MapStartUI") as MapStartUI;
			if (pMapStart != null && pMapStart.GetActive() && UIManager.Instance().GetUI("ContinueUI") == null)
			{
				UIManager.Instance().AddUI("ContinueUI");
			}
		}
		else if (gs.name == "CloseButton" || gs.name == "PopupCloseButton")
		{
			CloseUI();
		}
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		return false;
	}
}
