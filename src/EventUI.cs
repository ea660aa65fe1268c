using UnityEngine;

/// <summary>
/// Running events, from the event list the server sent at login. Each event has its own entry,
/// shown only while it runs: the event dungeon ("EventDungeonButton", time left on
/// "EventDungeonTimeLabel"), the costume sale ("CostumeSaleButton", "CostumeSaleTimeLabel"), the
/// event coin shop ("EventShopButton"); the mini game ("MiniGameButton") is always there.
/// "NoneLabel" shows when no timed event runs. "CloseButton" goes back to the lobby.
/// </summary>
public class EventUI : UIBase
{
	protected GameObject m_pDungeonButton = null;
	protected GameObject m_pCostumeSaleButton = null;
	protected GameObject m_pEventShopButton = null;
	protected GameObject m_pMiniGameButton = null;
	protected UILabel m_pDungeonTimeLabel = null;
	protected UILabel m_pCostumeSaleTimeLabel = null;
	protected UILabel m_pNoneLabel = null;
	protected float m_fRefreshTime = 0.0f;

	public EventUI()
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
			switch (pButtons[i].name)
			{
			case "EventDungeonButton": m_pDungeonButton = pButtons[i].gameObject; break;
			case "CostumeSaleButton": m_pCostumeSaleButton = pButtons[i].gameObject; break;
			case "EventShopButton": m_pEventShopButton = pButtons[i].gameObject; break;
			case "MiniGameButton": m_pMiniGameButton = pButtons[i].gameObject; break;
			}
		}
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			switch (pLabels[i].name)
			{
			case "EventDungeonTimeLabel": m_pDungeonTimeLabel = pLabels[i]; break;
			case "CostumeSaleTimeLabel": m_pCostumeSaleTimeLabel = pLabels[i]; break;
			case "NoneLabel": m_pNoneLabel = pLabels[i]; break;
			}
		}
		Refresh();
	}

	public override void InitUI()
	{
		Refresh();
	}

	/// <summary>
	/// Index of the running costume sale in the event list, -1 when there is none.
	/// </summary>
	protected int GetCostumeSaleEvent()
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		long lNow = pNet.GetNowTicks();
		for (int i = 0; i < pNet.m_EventCount && i < pNet.m_EventData.Length; i++)
		{
			DB_EVENT_DATA pEvent = pNet.m_EventData[i];
			if (pEvent.m_EventType == (int)EVENT_TYPE.SALE_ITEM_COSTUME && pEvent.m_Open != 0 && pEvent.m_StartDate <= lNow && lNow < pEvent.m_EndDate)
			{
				return i;
			}
		}
		return -1;
	}

	protected static string GetTimeString(long lRemain)
	{
		if (lRemain < 0)
		{
			lRemain = 0;
		}
		if (lRemain >= 86400)
		{
			return string.Format("{0}d {1:00}:{2:00}", lRemain / 86400, (lRemain / 3600) % 24, (lRemain / 60) % 60);
		}
		return string.Format("{0:00}:{1:00}:{2:00}", lRemain / 3600, (lRemain / 60) % 60, lRemain % 60);
	}

	public void Refresh()
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		long lNow = pNet.GetNowTicks();

		bool bDungeon = pNet.m_EventStageLeaveTime > lNow;
		SetActive(m_pDungeonButton, bDungeon);
		if (bDungeon && m_pDungeonTimeLabel != null)
		{
			m_pDungeonTimeLabel.text = GetTimeString(pNet.m_EventStageLeaveTime - lNow);
		}

		int iSale = GetCostumeSaleEvent();
		SetActive(m_pCostumeSaleButton, iSale >= 0);
		if (iSale >= 0 && m_pCostumeSaleTimeLabel != null)
		{
			m_pCostumeSaleTimeLabel.text = GetTimeString(pNet.m_EventData[iSale].m_EndDate - lNow);
		}

		bool bShop = pNet.m_pEventItemDataList.Count > 0;
		SetActive(m_pEventShopButton, bShop);
		SetActive(m_pMiniGameButton, true);

		SetActive(m_pNoneLabel, !bDungeon && iSale < 0 && !bShop);
	}

	public override bool Update()
	{
		if (Time.realtimeSinceStartup - m_fRefreshTime >= 1.0f)
		{
			m_fRefreshTime = Time.realtimeSinceStartup;
			Refresh();
		}
		return true;
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null)
		{
			return;
		}
		switch (gs.name)
		{
		case "CloseButton":
			CloseUI();
			break;
		case "EventDungeonButton":
			UIManager.Instance().AddUI("EventStartUI", OnEventStartUI);
			break;
		case "CostumeSaleButton":
			UIManager.Instance().AddUI("CostumeShopUI");
			break;
		case "EventShopButton":
			UIManager.Instance().AddUI("PurchaseEventUI");
			break;
		case "MiniGameButton":
			UIManager.Instance().AddUI("EventNewYearUI");
			break;
		}
	}

	/// <summary>
	/// The event dungeon screen takes the place of the list until it closes.
	/// </summary>
	public void OnEventStartUI(UIBase pUI, int iSel)
	{
		if (pUI != null)
		{
			SetActive(false);
		}
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		LobbyUI pLobby = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
		if (pLobby != null)
		{
			pLobby.SetActive(true);
		}
		return false;
	}
}
