/*
 * Runs one of several shop panels. m_eShopType picks which entry of the server's shop list feeds
 * the screen, and GetShopDataIndex looks that entry up again on every call. RefreshShop sets the
 * type and redraws the timer and slots, and Update redraws the timer each frame. SendBuy and
 * SendRefresh set m_bWaitServer, which blocks clicks until the reply callback clears it and
 * removes the popup. On success the top bar is refreshed and then the bought goods are listed or
 * the restocked shop is redrawn.
 */
using UnityEngine;

/// <summary>
/// Content shop (lobby/VIP, arena, raid, conquest, guild). AllBGUI opens it together with the
/// shop-enter request and shows it once the reply is in and the shop keeper's model is loaded.
/// Buying goes through ShopItemUI (SendBuy), a paid restock through PurchaseUI (SendRefresh).
/// </summary>
public class ShopUI : UIBase
{
	protected EShopType m_eShopType = EShopType.EShopType_Lobby;
	protected UILabel m_pRefreshTimeLabel = null;
	protected UILabel m_pRefreshCountLabel = null;
	/// <summary>
	/// Zero-based index of the clicked goods slot, or -1 before any click; OnShopItemUI checks it
	/// against the list before use.
	/// </summary>
	protected int m_iSelectSlot = -1;

	public ShopUI()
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
			if (pLabels[i].name == "RefreshTimeLabel")
			{
				m_pRefreshTimeLabel = pLabels[i];
			}
			else if (pLabels[i].name == "RefreshCountLabel")
			{
				m_pRefreshCountLabel = pLabels[i];
			}
		}
	}

	/// <summary>
	/// The shop keeper's model must be loaded before the shop is shown.
	/// </summary>
	public bool IsLoadCheckModel()
	{
		// With no ModelManager the model counts as loaded, so the shop is not held back.
		return ModelManager.Instance() == null || ModelManager.Instance().IsLoadComplete();
	}

	public void RefreshShop(EShopType eType, object o)
	{
		m_eShopType = eType;
		RefreshTime();
		RefreshItems();
	}

	/// <summary>
	/// The goods of this shop's list (null before the server has sent it).
	/// </summary>
	protected DB_SHOP_ITEM_DATA[] GetShopItems()
	{
		int iIndex = GetShopDataIndex();
		// No entry of this type gives null, and RefreshItems then hides every slot.
		return iIndex < 0 ? null : JCNetworkManager.Instance.m_ShopData[iIndex].m_ShopItem;
	}

	/// <summary>
	/// Slots "ShopSlot1".. show the goods in list order; a slot without goods is hidden.
	/// </summary>
	protected void RefreshItems()
	{
		DB_SHOP_ITEM_DATA[] pItems = GetShopItems();
		Transform[] pChild = m_pParent.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pChild.Length; i++)
		{
			int iSlot;
			// Substring(8) takes what follows the eight-letter "ShopSlot"; a name like
			// "ShopSlotBg" fails the parse and is skipped.
			if (pChild[i].name.StartsWith("ShopSlot") == false || int.TryParse(pChild[i].name.Substring(8), out iSlot) == false)
			{
				continue;
			}
			iSlot--;
			// A slot is shown only when its index falls inside the list and its item TID is
			// non-zero.
			bool bShow = pItems != null && iSlot >= 0 && iSlot < pItems.Length && pItems[iSlot].m_ItemTID != 0;
			pChild[i].gameObject.SetActive(bShow);
			if (bShow == false)
			{
				continue;
			}
			ItemBase pItem = DataManager.Instance().GetItemData(pItems[iSlot].m_ItemTID);
			UILabel[] pLabels = pChild[i].GetComponentsInChildren<UILabel>(true);
			for (int j = 0; j < pLabels.Length; j++)
			{
				if (pLabels[j].name == "ItemNameLabel")
				{
					pLabels[j].text = (pItem != null) ? pItem.GetItemColorName() : string.Empty;
				}
				else if (pLabels[j].name == "QuantityLabel")
				{
					pLabels[j].text = string.Empty + pItems[iSlot].m_ItemCount;
				}
				else if (pLabels[j].name == "PriceLabel")
				{
					pLabels[j].text = string.Empty + pItems[iSlot].m_PaymentAmount;
				}
			}
		}
	}

	public void OnShopItemUI(UIBase pUI, int iSel)
	{
		ShopItemUI pItemUI = pUI as ShopItemUI;
		DB_SHOP_ITEM_DATA[] pItems = GetShopItems();
		if (pItemUI == null || pItems == null || m_iSelectSlot < 0 || m_iSelectSlot >= pItems.Length)
		{
			return;
		}
		// The shop passes itself so the item popup can call back into it.
		pItemUI.SetShopItemInfo(m_iSelectSlot, pItems[m_iSelectSlot], this);
	}

	protected int GetShopDataIndex()
	{
		DB_SHOP_LIST_DATA[] pData = JCNetworkManager.Instance.m_ShopData;
		for (int i = 0; i < pData.Length; i++)
		{
			// The first entry whose type byte matches wins.
			if (pData[i].m_ShopType == (byte)m_eShopType)
			{
				return i;
			}
		}
		return -1;
	}

	protected void RefreshTime()
	{
		int iIndex = GetShopDataIndex();
		if (iIndex < 0)
		{
			return;
		}
		DB_SHOP_LIST_DATA pData = JCNetworkManager.Instance.m_ShopData[iIndex];
		if (m_pRefreshCountLabel != null)
		{
			m_pRefreshCountLabel.text = string.Empty + pData.m_RefreshCount;
		}
		if (m_pRefreshTimeLabel != null)
		{
			long lRemain = pData.m_RefreshTime - JCNetworkManager.Instance.GetNowTicks();
			if (lRemain < 0)
			{
				lRemain = 0;
			}
			System.TimeSpan pSpan = System.TimeSpan.FromSeconds(lRemain);
			// For example, 3725 seconds shows 01:02:05.
			m_pRefreshTimeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", (int)pSpan.TotalHours, pSpan.Minutes, pSpan.Seconds);
		}
	}

	public void SendBuy(int iIndex)
	{
		m_bWaitServer = true;
		JCNetworkManager.Instance.SendShopBuyReq(OnBuy, m_eShopType, iIndex);
	}

	public void OnBuy(short sError)
	{
		m_bWaitServer = false;
		// The popup closes even on failure; a non-zero error stops here, after the wait flag was
		// cleared.
		UIManager.Instance().RemoveUI("ShopItemUI");
		if (sError != 0)
		{
			return;
		}
		RefreshReward();
		ITEM_BASE_DATA[] pItems = JCNetworkManager.Instance.m_ShopBuyItemData;
		if (pItems != null && pItems.Length > 0)
		{
			// The result list opens only when the reply carried at least one item.
			UIManager.Instance().AddUI("AcceptAllUI", OnBuyResultUI);
		}
	}

	public void OnBuyResultUI(UIBase pUI, int iSel)
	{
		AcceptAllUI pAccept = pUI as AcceptAllUI;
		ITEM_BASE_DATA[] pItems = JCNetworkManager.Instance.m_ShopBuyItemData;
		if (pAccept == null || pItems == null)
		{
			return;
		}
		pAccept.SetRewardAllCount(pItems.Length, DataManager.Instance().GetGameText("ClaimReward"), DataManager.Instance().GetGameText("AcceptRewardInfo"), null);
		for (int i = 0; i < pItems.Length; i++)
		{
			RewardInfo pInfo = new RewardInfo();
			pInfo.m_TID = pItems[i].m_ItemTID;
			pInfo.m_Count = pItems[i].m_ItemCount;
			// Only the last item passes true.
			pAccept.AddItem(pInfo, false, i == pItems.Length - 1);
		}
	}

	public void SendRefresh()
	{
		m_bWaitServer = true;
		JCNetworkManager.Instance.SendShopRefreshReq(OnRefresh, m_eShopType);
	}

	public void OnRefresh(short sError)
	{
		m_bWaitServer = false;
		UIManager.Instance().RemoveUI("PurchaseUI");
		if (sError != 0)
		{
			return;
		}
		RefreshReward();
		// After a restock the count, the timer and the goods are all redrawn from the new data.
		RefreshShop(m_eShopType, null);
	}

	protected void RefreshReward()
	{
		RefreshTopPoint();
	}

	public EUserActionType GetRefreshAction()
	{
		switch (m_eShopType)
		{
		case EShopType.EShopType_Arena:
			return EUserActionType.EUserActionType_ShopArenaRefresh;
		case EShopType.EShopType_Raid:
			return EUserActionType.EUserActionType_ShopRaidRefresh;
		case EShopType.EShopType_Conquest:
			return EUserActionType.EUserActionType_ShopConquestRefresh;
		case EShopType.EShopType_Guild:
			return EUserActionType.EUserActionType_ShopGuildRefresh;
		}
		// Lobby and any type not listed above share the lobby refresh action.
		return EUserActionType.EUserActionType_ShopLobbyRefresh;
	}

	/// <summary>
	/// The open content shop, whichever panel name it has.
	/// </summary>
	public static ShopUI GetOpenShop()
	{
		// The first of these panels that exists and is active is returned.
		string[] pNames = { "ShopUI", "ArenaShopUI", "RaidShopUI", "ConquestShopUI", "GuildShopUI" };
		for (int i = 0; i < pNames.Length; i++)
		{
			ShopUI pShop = UIManager.Instance().GetUI(pNames[i]) as ShopUI;
			if (pShop != null && pShop.GetActive())
			{
				return pShop;
			}
		}
		return null;
	}

	public void OnRefreshUI(UIBase pUI, int iSel)
	{
		PurchaseUI pPurchase = pUI as PurchaseUI;
		if (pPurchase != null)
		{
			// iSel carries the purchase type; the refresh button passes SHOPREFRESH.
			pPurchase.RefreshPurchase((PurchaseUIType)iSel);
		}
	}

	public override void OnClick(GameObject gs)
	{
		// Clicks are ignored while a buy or restock reply is pending.
		if (gs == null || m_bWaitServer)
		{
			return;
		}
		if (gs.name == "CloseButton")
		{
			CloseUI();
		}
		else if (gs.name == "RefreshButton")
		{
			// The paid restock is bought through the top-up popup.
			UIManager.Instance().AddUI("PurchaseUI", OnRefreshUI, (int)PurchaseUIType.SHOPREFRESH);
		}
		else if (gs.name.StartsWith("ShopSlot") && int.TryParse(gs.name.Substring(8), out m_iSelectSlot))
		{
			// "ShopSlot3" becomes index 2.
			m_iSelectSlot--;
			UIManager.Instance().AddUI("ShopItemUI", OnShopItemUI);
		}
	}

	public override bool Update()
	{
		RefreshTime();
		return true;
	}

	public override bool CloseUI()
	{
		// Removing by its own panel name lets the same code close every shop variant; the lobby is
		// shown again if it was hidden.
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		LobbyUI pLobby = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
		if (pLobby != null && pLobby.GetActive() == false)
		{
			pLobby.SetActive(true);
		}
		return false;
	}
}
