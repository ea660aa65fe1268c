using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Top-up popup for one resource (gold, energy, skill points, arena tickets and cool time, raid
/// retries and cool time, explore points, mine coins, world arena coins): shows what is bought and
/// its price, and on "PopupOKButton" checks the balance and sends the matching recharge request.
/// A short balance opens the not-enough popup instead. "PopupCancelButton"/"CloseButton" close it.
/// </summary>
public class PurchaseUI : UIBase
{
	protected PurchaseUIType m_eType = PurchaseUIType.GAMEPOINT;
	protected JCRaid m_pRaid = null;
	protected PriceData m_pPrice = null;

	protected UILabel m_pTextLabel = null;
	protected UILabel m_pPriceLabel = null;
	protected UILabel m_pCountLabel = null;

	public PurchaseUI()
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
			switch (pLabels[i].name)
			{
			case "TextLabel":
				m_pTextLabel = pLabels[i];
				break;
			case "PriceLabel":
				m_pPriceLabel = pLabels[i];
				break;
			case "CountLabel":
				m_pCountLabel = pLabels[i];
				break;
			}
		}
	}

	/// <summary>
	/// The first VIP level above iVip that raises the given benefit, or null.
	/// </summary>
	public static VIPExpData GetNextVipData(int iVip, EVIPBenefitType eType)
	{
		VIPExpData pNow = DataManager.Instance().GetVIPExpData(iVip);
		int iNowValue = (pNow != null) ? pNow.Benefit[(int)eType] : 0;
		for (int i = iVip + 1; ; i++)
		{
			VIPExpData pData = DataManager.Instance().GetVIPExpData(i);
			if (pData == null)
			{
				return null;
			}
			if (pData.Benefit[(int)eType] > iNowValue)
			{
				return pData;
			}
		}
	}

	public void SetRaidData(JCRaid pRaid)
	{
		m_pRaid = pRaid;
	}

	public void RefreshPurchase(PurchaseUIType eType)
	{
		m_eType = eType;
		Refresh();
	}

	protected EUserActionType GetAction()
	{
		switch (m_eType)
		{
		case PurchaseUIType.GAMEPOINT: return EUserActionType.EUserActionType_GamePointRecharge;
		case PurchaseUIType.ENERGY: return EUserActionType.EUserActionType_EnergyRecharge;
		case PurchaseUIType.SKILLREFRESH: return EUserActionType.EUserActionType_SkillPointRecharge;
		case PurchaseUIType.BOSSATTACK: return EUserActionType.EUserActionType_StageBossCountReset;
		case PurchaseUIType.VSDELAYRESET: return EUserActionType.EUserActionType_ArenaCoolTime;
		case PurchaseUIType.VSPOINT: return EUserActionType.EUserActionType_ArenaLimitEnter;
		case PurchaseUIType.RAIDDELAYRESET: return EUserActionType.EUserActionType_RaidTimeReset;
		case PurchaseUIType.RAIDPOINT: return EUserActionType.EUserActionType_RaidCountReset;
		case PurchaseUIType.SHOPREFRESH:
			{
				ShopUI pShop = ShopUI.GetOpenShop();
				return (pShop != null) ? pShop.GetRefreshAction() : EUserActionType.EUserActionType_ShopLobbyRefresh;
			}
		case PurchaseUIType.EXPLOREPOINT: return EUserActionType.EUserActionType_RechargeExplorePoint;
		case PurchaseUIType.MINEPOINT: return EUserActionType.EUserActionType_MineRecharge;
		case PurchaseUIType.WORLDARENAPOINT: return EUserActionType.EUserActionType_WorldArenaCoinRecharge;
		}
		return EUserActionType.EUserActionType_None;
	}

	/// <summary>
	/// Recharges already bought today pick the price step (the price table has one per count).
	/// </summary>
	protected int GetBuyCount()
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		switch (m_eType)
		{
		case PurchaseUIType.GAMEPOINT: return pNet.m_GamePointRechargeCount;
		case PurchaseUIType.ENERGY: return pNet.m_EnergyRechargeCount;
		case PurchaseUIType.SKILLREFRESH: return pNet.m_SkillPointRechargeCount;
		case PurchaseUIType.MINEPOINT: return pNet.m_iMineCoinRechargeCount;
		case PurchaseUIType.RAIDPOINT: return (m_pRaid != null) ? m_pRaid.m_RaidRechargeCount : 0;
		}
		return 0;
	}

	/// <summary>
	/// Item of the resource bought: gold 2004, energy 2011, mine coins 3799 (0 when it is no item;
	/// explore points are none, item 2012 is the costume token).
	/// </summary>
	protected int GetBuyItemTID()
	{
		switch (m_eType)
		{
		case PurchaseUIType.GAMEPOINT: return 2004;
		case PurchaseUIType.ENERGY: return 2011;
		case PurchaseUIType.MINEPOINT: return 3799;
		}
		return 0;
	}

	public void Refresh()
	{
		int iCount = GetBuyCount();
		m_pPrice = DataManager.Instance().GetUserActionPrice(GetAction(), iCount);
		if (m_pTextLabel != null)
		{
			// "Buy {0}?" with the bought resource's item name, where the resource is an item, else the
			// name of its billing row; explore points are compasses, as the not-enough popup (PopupUI) calls them.
			ItemBase pItem = DataManager.Instance().GetItemData(GetBuyItemTID());
			List<BillingInfo> pBills = DataManager.Instance().GetBillingInfo(GetAction());
			string strName = (pItem != null) ? pItem.pItemName : (pBills != null && pBills.Count > 0) ? pBills[0].m_Name : null;
			if (m_eType == PurchaseUIType.EXPLOREPOINT)
			{
				strName = DataManager.Instance().GetGameText("PurchaseUI_Compass");
			}
			string strFormat = DataManager.Instance().GetGameText("PurchasePopup");
			m_pTextLabel.text = (strName != null && !string.IsNullOrEmpty(strFormat)) ? string.Format(strFormat, strName) : string.Empty;
		}
		if (m_pPriceLabel != null)
		{
			m_pPriceLabel.text = (m_pPrice != null) ? (string.Empty + m_pPrice.m_Amount) : string.Empty;
		}
		if (m_pCountLabel != null)
		{
			m_pCountLabel.text = string.Empty + iCount;
		}
	}

	protected bool CheckMoney()
	{
		if (m_pPrice == null)
		{
			return true;
		}
		if (m_pPrice.m_Type == ePriceType.PRICE_GOLD)
		{
			if (GameMoney.Instance().GamePoint < m_pPrice.m_Amount)
			{
				UIManager.Instance().OpenPopup(null, null, string.Empty, ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, 2004);
				return false;
			}
		}
		else if (m_pPrice.m_Type == 2007 || m_pPrice.m_Type == 2008 || m_pPrice.m_Type == 2009 || m_pPrice.m_Type == 3394)
		{
			// Arena, raid, conquest and guild points have no top-up page: the shortage is told as the server tells it.
			JCNetworkManager pNet = JCNetworkManager.Instance;
			int iPoint = (m_pPrice.m_Type == 2007) ? pNet.m_ArenaPoint : (m_pPrice.m_Type == 2008) ? pNet.m_RaidPoint : (m_pPrice.m_Type == 3394) ? pNet.m_GuildPoint : pNet.m_ConquestPoint;
			if (iPoint < m_pPrice.m_Amount)
			{
				EErrorType eError = (m_pPrice.m_Type == 2007) ? EErrorType.EErrorType_NotEnoughArenaPoint : (m_pPrice.m_Type == 2008) ? EErrorType.EErrorType_NotEnoughRaidPoint : (m_pPrice.m_Type == 3394) ? EErrorType.EErrorType_NotEnoughGuildPoint : EErrorType.EErrorType_NotEnoughConquestPoint;
				UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText(eError.ToString()), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0);
				return false;
			}
		}
		else if (GameMoney.Instance().CashPoint < m_pPrice.m_Amount)
		{
			UIManager.Instance().OpenPopup(null, null, string.Empty, ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, 2005);
			return false;
		}
		return true;
	}

	protected void SendPurchase()
	{
		JCNetworkManager pNet = JCNetworkManager.Instance;
		int iRaidTID = (m_pRaid != null) ? m_pRaid.pData.m_RaidTID : 0;
		m_bWaitServer = true;
		switch (m_eType)
		{
		case PurchaseUIType.GAMEPOINT: pNet.SendGamePointRechargeReq(OnPurchase); break;
		case PurchaseUIType.ENERGY: pNet.SendEnergyRechargeReq(OnPurchase); break;
		case PurchaseUIType.SKILLREFRESH: pNet.SendSkillPointRechargeReq(OnPurchase); break;
		case PurchaseUIType.VSDELAYRESET: pNet.SendBuyBuyArenaCoolTimeReq(OnPurchase); break;
		case PurchaseUIType.VSPOINT: pNet.SendBuyArenaEnterTicketReq(OnPurchase); break;
		case PurchaseUIType.RAIDDELAYRESET: pNet.SendRaidTimeResetReq(OnPurchase, iRaidTID); break;
		case PurchaseUIType.RAIDPOINT: pNet.SendRaidRechargeReq(OnPurchase, iRaidTID); break;
		case PurchaseUIType.EXPLOREPOINT: pNet.SendRechargeExplorePointReq(OnPurchase); break;
		case PurchaseUIType.MINEPOINT: pNet.SendMineRechargeReq(OnPurchase); break;
		case PurchaseUIType.BOSSATTACK: pNet.SendStageResetReq(OnPurchase); break;
		case PurchaseUIType.WORLDARENAPOINT: pNet.SendWorldArenaRechargeReq(OnPurchase); break;
		case PurchaseUIType.SHOPREFRESH:
			{
				// The shop sends the restock and closes this popup on the reply.
				ShopUI pShop = ShopUI.GetOpenShop();
				m_bWaitServer = false;
				if (pShop != null)
				{
					pShop.SendRefresh();
				}
				else
				{
					UIManager.Instance().RemoveUI(m_strUIPanelName);
				}
			}
			break;
		default:
			// Anything else has no request of its own here.
			m_bWaitServer = false;
			UIManager.Instance().RemoveUI(m_strUIPanelName);
			break;
		}
	}

	public void OnPurchase(short sError)
	{
		m_bWaitServer = false;
		if (sError != 0)
		{
			return;
		}
		RefreshTopPoint();
		if (m_eType == PurchaseUIType.BOSSATTACK)
		{
			// The stage screen shows the boss plays the server gave back.
			MapStartUI pMapStart = UIManager.Instance().GetUI("MapStartUI") as MapStartUI;
			if (pMapStart != null)
			{
				pMapStart.RefreshBossChance();
			}
		}
		UIManager.Instance().RemoveUI(m_strUIPanelName);
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null || m_bWaitServer)
		{
			return;
		}
		if (gs.name == "PopupOKButton")
		{
			if (CheckMoney())
			{
				SendPurchase();
			}
		}
		else if (gs.name == "PopupCancelButton" || gs.name == "PopupCloseButton" || gs.name == "CloseButton")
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
