/*
 * Shows a list of up to five dungeon groups with their open state, entry count and timers, and
 * opens the selection screen for a chosen dungeon. InitUI builds the panel once:
 * MakeDungeonListPanel finds the buttons, sizes the label arrays and lets SetDungeonInfo fill each
 * entry. After that, Update refreshes the count and time labels every frame from
 * JCNetworkManager's dungeon data. A state value of 1 marks a dungeon as open throughout. Closing
 * is deferred: CloseUI starts a frame countdown, Update removes the UI when it runs out, and
 * OnClick ignores input in the meantime.
 */
using UnityEngine;

public class DungeonUI : UIBase
{
	/// <summary>
	/// The last open dungeon button found by MakeDungeonListPanel; it stays unassigned if none is
	/// open.
	/// </summary>
	public UIButton m_pButtonOpenDungeon;
	/// <summary>
	/// Frames left before removal; a nonzero value means closing is under way.
	/// </summary>
	protected int m_iCloseCount;
	/// <summary>
	/// Indexed by dungeon group, with slot j holding the button named ItemButton(j+1).
	/// </summary>
	private UIButton[] m_pDungeonButtons = new UIButton[5];
	/// <summary>
	/// One past the highest group index that has group info, so gaps are counted.
	/// </summary>
	private int m_iDungeonCount;
	/// <summary>
	/// Both label arrays are indexed by group; an entry stays null when its button has no such
	/// label.
	/// </summary>
	private UILabel[] m_pPlayCountLabel;
	private UILabel[] m_pRemainTimeLabel;
	public DungeonUI()
	{
	}
	public override void InitUI()
	{
		base.InitUI();
		if (this.m_pParent == null)
		{
			return;
		}
		this.MakeDungeonListPanel();
	}
	public void MakeDungeonListPanel()
	{
		this.m_iDungeonCount = 0;
		// For example, group info for 0, 1 and 3 but not 2 or 4 gives a count of 4.
		for (int i = 0; i < 5; i++)
		{
			if (DataManager.Instance().GetDungeonGroupInfo(i) != null)
			{
				this.m_iDungeonCount = i + 1;
			}
		}
		UIButton[] componentsInChildren = this.m_pParent.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			for (int j = 0; j < 5; j++)
			{
				// Each slot keeps the first matching button; the break moves on to the next child
				// once it has been placed.
				if (this.m_pDungeonButtons[j] == null)
				{
					if (componentsInChildren[i].name == "ItemButton" + (j + 1))
					{
						this.m_pDungeonButtons[j] = componentsInChildren[i];
						break;
					}
				}
			}
		}
		// Sized here so SetDungeonInfo can store labels by group index.
		this.m_pPlayCountLabel = new UILabel[this.m_iDungeonCount];
		this.m_pRemainTimeLabel = new UILabel[this.m_iDungeonCount];
		for (int i = 0; i < this.m_iDungeonCount; i++)
		{
			this.SetDungeonInfo(this.m_pDungeonButtons[i].gameObject, i);
			if (JCNetworkManager.Instance.m_DungeonData.m_DungeonState[i] == 1)
			{
				this.m_pDungeonButtons[i].EnableButton(true);
				this.m_pButtonOpenDungeon = this.m_pDungeonButtons[i];
			}
			else
			{
				this.m_pDungeonButtons[i].EnableButton(false);
			}
		}
	}
	public void SetDungeonInfo(GameObject pUI, int iDungeonCount)
	{
		if (pUI == null)
		{
			return;
		}
		DungeonGroupInfo dungeonGroupInfo = DataManager.Instance().GetDungeonGroupInfo(iDungeonCount);
		// The active and deactive markers are switched opposite each other by the open state.
		Transform[] pTransforms = pUI.GetComponentsInChildren<Transform>(true);
		UILabel[] pLabels = pUI.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pTransforms.Length; i++)
		{
			if (pTransforms[i].name == "DungeonInfoActive")
			{
				if (JCNetworkManager.Instance.m_DungeonData.m_DungeonState[iDungeonCount] == 1)
				{
					pTransforms[i].gameObject.SetActive(true);
				}
				else
				{
					pTransforms[i].gameObject.SetActive(false);
				}
			}
			else
			{
				if (pTransforms[i].name == "DungeonInfoDeactive")
				{
					if (JCNetworkManager.Instance.m_DungeonData.m_DungeonState[iDungeonCount] != 1)
					{
						pTransforms[i].gameObject.SetActive(true);
					}
					else
					{
						pTransforms[i].gameObject.SetActive(false);
					}
				}
			}
		}
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "PlayCountLabel")
			{
				// The count label is filled now only for open dungeons; Update keeps it current
				// afterwards.
				this.m_pPlayCountLabel[iDungeonCount] = pLabels[i];
				if (JCNetworkManager.Instance.m_DungeonData.m_DungeonState[iDungeonCount] == 1)
				{
					this.SetPlayCountLabel(iDungeonCount);
				}
			}
			else
			{
				if (pLabels[i].name == "DungeonTimeLabel")
				{
					this.m_pRemainTimeLabel[iDungeonCount] = pLabels[i];
				}
				else
				{
					// The text fields are set only when group info exists for this index.
					if (pLabels[i].name == "DungeonNameLabel" && dungeonGroupInfo != null)
					{
						pLabels[i].text = dungeonGroupInfo.m_Name;
					}
					else
					{
						if (pLabels[i].name == "DungeonEnemyLabel" && dungeonGroupInfo != null)
						{
							pLabels[i].text = dungeonGroupInfo.m_EnemyDesc;
						}
						else
						{
							if (pLabels[i].name == "DungeonInfoLabel" && dungeonGroupInfo != null)
							{
								pLabels[i].text = dungeonGroupInfo.m_Desc;
							}
						}
					}
				}
			}
		}
	}
	public void Callback_RuleUI(UIBase pUi, int nSel)
	{
		if (pUi == null)
		{
			return;
		}
		((RuleUI)pUi).SettingMainUI(this);
	}
	public override void OnClick(GameObject gs)
	{
		// Input is ignored once the close countdown has started.
		if (this.m_iCloseCount > 0)
		{
			return;
		}
		if (gs.name == "CloseButton")
		{
			this.CloseUI();
		}
		else
		{
			if (gs.name == "RuleButton")
			{
				// Callback_RuleUI receives the created RuleUI and hands it this screen.
				UIManager.Instance().AddUI("RuleUI", new UICallback(this.Callback_RuleUI), 0);
			}
			else
			{
				for (int i = 0; i < 5; i++)
				{
					if (this.m_pDungeonButtons[i] != null)
					{
						if (gs == this.m_pDungeonButtons[i].gameObject)
						{
							bool bFlag = false;
							string text = null;
							// Entry needs an open dungeon, at least one play left and no remaining
							// wait on the play time. Each failure shows its own error text in a
							// popup.
							if (JCNetworkManager.Instance.m_DungeonData.m_DungeonState[i] == 1)
							{
								bFlag = true;
								if (JCNetworkManager.Instance.m_DungeonData.m_DungeonPlayCount[i] > 0)
								{
									if (DataManager.Instance().GetRemainTime(JCNetworkManager.Instance.m_DungeonData.m_DungeonPlayTime[i]) > 0L)
									{
										bFlag = false;
										text = DataManager.Instance().GetGameText("EErrorType_DungeonPlayTime");
									}
								}
								else
								{
									bFlag = false;
									text = DataManager.Instance().GetGameText("EErrorType_DungeonPlayCount");
								}
							}
							else
							{
								text = DataManager.Instance().GetGameText("EErrorType_DungeonClose");
							}
							if (bFlag)
							{
								// The group index i is given to AddUI along with OnDungeonSelUI,
								// which passes its iSel on to SetDungeonList.
								UIManager.Instance().AddUI("DungeonSelUI", new UICallback(this.OnDungeonSelUI), i);
							}
							else
							{
								UIManager.Instance().OpenPopup(null, null, text, ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
							}
						}
					}
				}
			}
		}
	}
	public override bool CloseUI()
	{
		if (this.m_iCloseCount > 0)
		{
			return true;
		}
		// Starts a five-frame countdown. Update decrements it, and the fifth call after this
		// removes DungeonUI and returns false. Repeated calls meanwhile return at once, while the
		// lobby is reshown immediately.
		this.m_iCloseCount = 5;
		LobbyUI lobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
		if (lobbyUI != null)
		{
			lobbyUI.SetActive(true);
		}
		return true;
	}
	public void OnDungeonSelUI(UIBase pUI, int iSel)
	{
		DungeonSelUI dungeonSelUI = pUI as DungeonSelUI;
		if (dungeonSelUI == null)
		{
			return;
		}
		dungeonSelUI.SetDungeonList(iSel);
	}
	public override bool Update()
	{
		for (int i = 0; i < this.m_iDungeonCount; i++)
		{
			// Entries without a count label are skipped, and so is their remain-time label.
			if (this.m_pPlayCountLabel[i] == null)
			{
				continue;
			}
			this.SetPlayCountLabel(i);
			this.SetRemainTime(i);
		}
		if (this.m_iCloseCount > 0)
		{
			this.m_iCloseCount--;
			if (this.m_iCloseCount <= 0)
			{
				UIManager.Instance().RemoveUI("DungeonUI");
				return false;
			}
		}
		return true;
	}
	public void SetPlayCountLabel(int iCount)
	{
		if (JCNetworkManager.Instance.m_DungeonData.m_DungeonState[iCount] == 1)
		{
			if (JCNetworkManager.Instance.m_DungeonData.m_DungeonPlayCount[iCount] > 0)
			{
				string gameText = DataManager.Instance().GetGameText("EnterToday");
				if (gameText != null)
				{
					// For example, a play count of 3 formats EnterToday with 3 and the fixed total
					// 5.
					this.m_pPlayCountLabel[iCount].text = string.Format(gameText, JCNetworkManager.Instance.m_DungeonData.m_DungeonPlayCount[iCount], 5);
				}
				// While the play time still has time remaining, the RemainTime text is appended to
				// the same label.
				if (DataManager.Instance().GetRemainTime(JCNetworkManager.Instance.m_DungeonData.m_DungeonPlayTime[iCount]) > 0L)
				{
					gameText = DataManager.Instance().GetGameText("RemainTime");
					if (gameText != null)
					{
						this.m_pPlayCountLabel[iCount].text += string.Format(gameText, DataManager.Instance().GetRemainTimeString(JCNetworkManager.Instance.m_DungeonData.m_DungeonPlayTime[iCount]));
					}
				}
			}
			else
			{
				// At zero plays the label shows the DEnterFailed text instead.
				this.m_pPlayCountLabel[iCount].text = DataManager.Instance().GetGameText("DEnterFailed");
			}
		}
	}
	public void SetRemainTime(int iCount)
	{
		// Shows the time left until m_DungeonChangeTime. Open dungeons use the DungeonEndTime
		// format and closed ones DungeonOpenTime; without a format, the bare time string is used.
		if (this.m_pRemainTimeLabel[iCount] != null)
		{
			string remainTimeString = DataManager.Instance().GetRemainTimeString(JCNetworkManager.Instance.m_DungeonData.m_DungeonChangeTime[iCount]);
			string text;
			if (JCNetworkManager.Instance.m_DungeonData.m_DungeonState[iCount] == 1)
			{
				text = DataManager.Instance().GetGameText("DungeonEndTime");
			}
			else
			{
				text = DataManager.Instance().GetGameText("DungeonOpenTime");
			}
			if (text != null)
			{
				remainTimeString = string.Format(text, remainTimeString);
			}
			if (JCNetworkManager.Instance.m_DungeonData.m_DungeonState[iCount] == 1)
			{
				// NGUI color prefix: white when open, grey when closed.
				this.m_pRemainTimeLabel[iCount].text = "[ffffff]" + remainTimeString;
			}
			else
			{
				this.m_pRemainTimeLabel[iCount].text = "[808080]" + remainTimeString;
			}
		}
	}
}
