using UnityEngine;

/// <summary>
/// Start screen of the event dungeon: the next event stage (the one after the last opened,
/// "StageLabel"), the time the event has left ("TimeLabel"), its enemies and drops, and the party
/// (a ModeStart, which takes the clicks this screen does not). "StartButton" checks the party and
/// the energy and sends the start; "HeroButton" opens the hero list; "CloseButton" closes.
/// </summary>
public class EventStartUI : PartyStartUI
{
	private UILabel m_pStageLabel = null;
	private UILabel m_pTimeLabel = null;
	private int m_iStage = 0;
	private long m_lShowTime = -1;

	public EventStartUI()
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
			if (pLabels[i].name == "StageLabel")
			{
				m_pStageLabel = pLabels[i];
			}
			else if (pLabels[i].name == "TimeLabel")
			{
				m_pTimeLabel = pLabels[i];
			}
		}

		// The event stage is chosen before the party panel reads the stage's enemies and drops.
		JCNetworkManager pNet = JCNetworkManager.Instance;
		m_iStage = pNet.m_EventStageID + 1;
		pNet.m_eStagePlayType = eSelStageType.EventStage;
		pNet.SetSelStage(m_iStage);
		if (m_pStageLabel != null)
		{
			m_pStageLabel.text = string.Empty + m_iStage;
		}
		m_pModeStart.Create(m_pParent, this);
		m_pModeStart.SetSlotType(EPlaySlotType.EPlaySlotType_Stage, false);

		SetActiveTopMenu(false);
	}

	public override bool Update()
	{
		base.Update();

		long lRemain = JCNetworkManager.Instance.m_EventStageLeaveTime - JCNetworkManager.Instance.GetNowTicks();
		if (lRemain < 0)
		{
			lRemain = 0;
		}
		if (m_pTimeLabel != null && lRemain != m_lShowTime)
		{
			m_lShowTime = lRemain;
			m_pTimeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", lRemain / 3600, (lRemain / 60) % 60, lRemain % 60);
		}
		return true;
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
		else if (gs.name == "StartButton")
		{
			if (JCNetworkManager.Instance.IsAllEmptyPlaySlot(EPlaySlotType.EPlaySlotType_Stage))
			{
				UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("NeedOneParty"), ePopupType.ePopup_Basic, ePopupButtonType.eOK);
			}
			else if (JCNetworkManager.Instance.m_EventStageLeaveTime <= JCNetworkManager.Instance.GetNowTicks())
			{
				UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText(EErrorType.EErrorType_EventOpen.ToString()), ePopupType.ePopup_Basic, ePopupButtonType.eOK);
			}
			else if (JCNetworkManager.Instance.GetEnergy() < m_pModeStart.m_iPayAmount)
			{
				UIManager.Instance().OpenPopup(null, null, string.Empty, ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, 2011);
			}
			else if (JCNetworkManager.Instance.IsEmptyPlaySlot(EPlaySlotType.EPlaySlotType_Stage))
			{
				UIManager.Instance().OpenPopup(PopupNeedMoreUnit, null, DataManager.Instance().GetGameText("notenoughparty"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
			}
			else
			{
				SendStart();
			}
		}
		else if (gs.name == "HeroButton")
		{
			LobbyScene pLobby = SceneManager.Instance().GetScene(SceneType.EScene_Lobby) as LobbyScene;
			if (pLobby != null)
			{
				pLobby.CreateUI(HSceneUI.HEROUI, 0, this);
			}
		}
		else
		{
			// Every other button belongs to the party panel.
			m_pModeStart.OnClick(gs);
		}
	}

	/// <summary>
	/// Pending party changes go first, so the party just edited is the one that enters.
	/// </summary>
	protected override void SendStart()
	{
		if (m_pModeStart.m_bChangeUnit)
		{
			m_pModeStart.SendChangeSlot(null);
		}
		m_bWaitServer = true;
		JCNetworkManager.Instance.SendEventDungeonStartReq(OnEnterStage);
	}

	public void OnEnterStage(short sError)
	{
		m_bWaitServer = false;
		if (sError != 0)
		{
			return;
		}
		JCNetworkManager pNet = JCNetworkManager.Instance;
		pNet.m_PlayStageType = EPlaySlotType.EPlaySlotType_Stage;
		pNet.m_eStagePlayType = eSelStageType.EventStage;
		pNet.SetSelStage(m_iStage);
		StageInfo pInfo = DataManager.Instance().GetEventStageInfo(m_iStage);
		LoadingScene pLoading = SceneManager.Instance().GetScene(SceneType.EScene_Loading) as LoadingScene;
		if (pLoading != null && pInfo != null)
		{
			pLoading.SetMapString(pInfo.m_StageMapName);
		}
		SceneManager.Instance().ChangeScene(SceneType.EScene_Game);
	}

	/// <summary>
	/// Closes with the party editor, puts stage play back to the story, and shows the event list
	/// or the lobby again.
	/// </summary>
	public override bool CloseUI()
	{
		SetActiveTopMenu(true);
		JCNetworkManager.Instance.m_eStagePlayType = eSelStageType.NormalStage;
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		if (UIManager.Instance().GetUI("FormationUI") != null)
		{
			UIManager.Instance().RemoveUI("FormationUI");
		}
		UIBase pEvent = UIManager.Instance().GetUI("EventUI");
		if (pEvent != null)
		{
			pEvent.SetActive(true);
			return false;
		}
		LobbyUI pLobby = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
		if (pLobby != null)
		{
			pLobby.SetActive(true);
		}
		return false;
	}
}
