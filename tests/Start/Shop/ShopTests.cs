using System;
using System.Collections.Generic;
using GameHost;
using StandInServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The program and the stand-in server, started once for the gacha and shop tests: a player of
/// level 40 with 1000 gems, 110000 gold (a guild's price and more), 60 guild points, an equipment
/// box ten-draw ticket, 30 Songpyeon (the event shop's coin) and Haien bless owned (set here: the
/// store stand-in never pays a purchase), named and at the lobby.
/// </summary>
public class ShopRun : IDisposable
{
	public StandIn Server;
	public Host Host;

	public ShopRun()
	{
		ServerSettings pSettings = StartRun.MakeServerSettings(true);
		pSettings.NewPlayer.UserLevel = 40;
		pSettings.NewPlayer.CashPoint = 1000;
		pSettings.NewPlayer.Materials.Add(3797, 1);
		pSettings.NewPlayer.Materials[3660] = 30;
		pSettings.NewPlayer.MissionPackage = 1;
		pSettings.NewPlayer.GamePoint = 110000;
		pSettings.NewPlayer.GuildPoint = 60;
		Server = new StandIn(pSettings);
		Server.Start();
		Host = StartRun.StartHost(Server, "shop-tests");
		StartRun.RegisterName(Host);
	}

	public void Dispose()
	{
		Server.Dispose();
	}
}

/// <summary>
/// Gacha, content shops, top-ups, gems, the package shop, limited offers, the event coin shop and
/// Haien bless, each from the lobby back to the lobby, as a player taps them.
/// </summary>
public class ShopTests : IClassFixture<ShopRun>
{
	readonly Host m_pHost;

	public ShopTests(ShopRun pRun)
	{
		m_pHost = pRun.Host;
		Until(() => Host.FindWidget("GotchaButton") != null && UIManager.Instance().IsInputPossible(), 6000);
	}

	void Until(Func<bool> pCondition, int iFrames = 3000)
	{
		Assert.True(m_pHost.RunUntil(pCondition, iFrames), m_pHost.Show());
	}

	void Tap(string strName)
	{
		Until(() => UIManager.Instance().IsInputPossible());
		Assert.Equal(string.Empty, m_pHost.Run("click " + strName));
	}

	static bool Shown(string strUI)
	{
		UIBase pUI = UIManager.Instance().GetUI(strUI);
		return pUI != null && pUI.GetActive();
	}

	// The active widget of that name on the given screen.
	static GameObject Widget(string strUI, string strName)
	{
		UIBase pUI = UIManager.Instance().GetUI(strUI);
		if (pUI == null || pUI.GetParentUI() == null || !pUI.GetActive())
			return null;
		foreach (Transform pChild in pUI.GetParentUI().GetComponentsInChildren<Transform>(false))
			if (pChild.name == strName && pChild.gameObject.activeInHierarchy)
				return pChild.gameObject;
		return null;
	}

	// A tap on a button of the given screen, once it is there.
	void TapIn(string strUI, string strName)
	{
		Until(() => Widget(strUI, strName) != null && UIManager.Instance().IsInputPossible());
		m_pHost.Click(Widget(strUI, strName));
		m_pHost.RunFrames(2);
	}

	static string PopupText()
	{
		GameObject pText = Widget("PopupUI", "Text");
		return pText == null ? null : pText.GetComponent<UILabel>().text;
	}

	static int Material(int iTID)
	{
		JCItemMaterial pMaterial = JCNetworkManager.Instance.GetItemMaterialInfo(iTID);
		return pMaterial == null ? 0 : pMaterial.m_Count;
	}

	// Back at the lobby, the screen closed.
	void AtLobby(string strClosed)
	{
		Until(() => UIManager.Instance().GetUI(strClosed) == null && Shown("LobbyUI") && !Shown("PopupUI")
			&& Host.FindWidget("GotchaButton") != null && UIManager.Instance().IsInputPossible());
	}

	GotchaUI OpenGotcha()
	{
		Tap("GotchaButton");
		Until(() => Shown("GotchaUI") && UIManager.Instance().IsInputPossible());
		m_pHost.RunFrames(30);
		return UIManager.Instance().GetUI("GotchaUI") as GotchaUI;
	}

	// The draw's result screen (and a hero's summon screen over it) closed, the boxes back.
	void CloseDrawResult(GotchaUI pGotcha)
	{
		Until(() => UIManager.Instance().GetUI("GotchaResultUI") != null, 3000);
		Until(() =>
		{
			if (UIManager.Instance().GetUI("GotchaResultUI") == null)
				return pGotcha.GetGotchaResultState() == 0 && UIManager.Instance().IsInputPossible();
			if (Widget("SummonCharacterUI", "CloseButton") != null)
				m_pHost.Click(Widget("SummonCharacterUI", "CloseButton"));
			else if (Widget("GotchaResultUI", "OkButton") != null)
				m_pHost.Click(Widget("GotchaResultUI", "OkButton"));
			return false;
		}, 3000);
		m_pHost.RunFrames(30);
	}

	[Fact]
	public void GachaDrawIsPaidInGemsAndTooFewGemsOfferTheGemTopUp()
	{
		GotchaUI pGotcha = OpenGotcha();
		int iGems = GameMoney.Instance().CashPoint;
		PriceData pPrice = DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_RandomBoxEquipmentOne);
		Tap("EquipGotchaButton");
		TapIn("GotchaSelectUI", "x1Button");
		TapIn("PopupUI", "PopupOKButton");
		CloseDrawResult(pGotcha);
		Assert.Equal(iGems - pPrice.m_Amount, GameMoney.Instance().CashPoint);

		// Ten hero draws cost more gems than are left: the popup offers the gem top-up.
		Tap("HeroGotchaButton");
		TapIn("GotchaSelectUI", "x10Button");
		Until(() => PopupText() != null);
		Assert.Equal(DataManager.Instance().GetGameText("PopupUI_LackCashGoBuyPage"), PopupText());
		TapIn("PopupUI", "PopupCancelButton");
		TapIn("GotchaSelectUI", "PopupCloseButton");
		Tap("CloseButton");
		AtLobby("GotchaUI");
	}

	[Fact]
	public void GachaFreeDrawWaitsForItsTimeAndATicketDrawTakesTheTicket()
	{
		GotchaUI pGotcha = OpenGotcha();
		// The premium box's free draw is due; once made, its paid button is back for a day.
		Assert.Null(Host.FindWidget("PremiumGotchaButton"));
		Tap("FreeGotchaButton 1");
		CloseDrawResult(pGotcha);
		Assert.True(JCNetworkManager.Instance.m_RandomBoxInfo.m_RandomBoxPremiumTime > JCNetworkManager.Instance.GetNowTicks() + 3600);
		Assert.NotNull(Host.FindWidget("PremiumGotchaButton"));

		// The owned ten-draw ticket of the equipment box pays ten draws; no gems.
		int iGems = GameMoney.Instance().CashPoint;
		Assert.Equal(1, Material(3797));
		Tap("EquipGotchaButton");
		TapIn("GotchaSelectUI", "x10Button");
		TapIn("AddCoinPopupUI", "PopupOKButton");
		CloseDrawResult(pGotcha);
		Assert.Equal(0, Material(3797));
		Assert.Equal(iGems, GameMoney.Instance().CashPoint);
		Tap("CloseButton");
		AtLobby("GotchaUI");
	}

	[Fact]
	public void VipShopSellsItsGoodsAndAnArenaRestockNeedsArenaPoints()
	{
		Tap("VipShopButton");
		Until(() => Shown("ShopUI") && Widget("ShopUI", "ShopSlot1") != null);
		DB_SHOP_LIST_DATA pVip = Array.Find(JCNetworkManager.Instance.m_ShopData, d => d.m_ShopType == (byte)EShopType.EShopType_VIP);
		Assert.NotEqual(0, pVip.m_ShopItem[0].m_ItemTID);
		int iGold = GameMoney.Instance().GamePoint;
		TapIn("ShopUI", "ShopSlot1");
		TapIn("ShopItemUI", "BuyButton");
		TapIn("AcceptAllUI", "PopupOKButton");
		Assert.Equal(iGold - pVip.m_ShopItem[0].m_PaymentAmount, GameMoney.Instance().GamePoint);
		TapIn("ShopUI", "CloseButton");
		AtLobby("ShopUI");

		// The arena shop's restock is priced in arena points, which the player lacks: no request.
		int iGems = GameMoney.Instance().CashPoint;
		Tap("ArenaButton");
		TapIn("ArenaUI", "ShopButton");
		TapIn("ArenaShopUI", "RefreshButton");
		TapIn("PurchaseUI", "PopupOKButton");
		Until(() => PopupText() != null);
		Assert.Equal(DataManager.Instance().GetGameText("EErrorType_NotEnoughArenaPoint"), PopupText());
		Assert.True(Shown("PurchaseUI"));
		Assert.Equal(iGems, GameMoney.Instance().CashPoint);
		TapIn("PopupUI", "PopupOKButton");
		TapIn("PurchaseUI", "PopupCancelButton");
		TapIn("ArenaShopUI", "CloseButton");
		TapIn("ArenaUI", "CloseButton");
		AtLobby("ArenaUI");
	}

	[Fact]
	public void GuildShopRestockIsPaidInGuildPointsAndTooFewSendNothing()
	{
		PriceData pPrice = DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_ShopGuildRefresh);
		Assert.Equal(3394, pPrice.m_Type);
		int iPoints = JCNetworkManager.Instance.m_GuildPoint;
		Tap("GuildButton");
		TapIn("GuildUI", "CreateButton");
		TapIn("GuildPopupUI", "Banner3");
		TapIn("GuildPopupUI", "PopupOKButton");
		Until(() => Widget("GuildCreatePopupUI", "GuildNameButton") != null);
		Assert.Equal(string.Empty, m_pHost.Run("type GuildNameButton ShopKnights"));
		TapIn("GuildCreatePopupUI", "PopupOKButton");
		TapIn("PopupUI", "PopupOKButton");
		// The guild screen drops taps until its member list, asked for once the guild is made, is in.
		Until(() => !UIManager.Instance().GetUI("GuildUI").m_bWaitServer);
		TapIn("GuildUI", "ShopButton");
		TapIn("GuildShopUI", "RefreshButton");
		TapIn("PurchaseUI", "PopupOKButton");
		Until(() => UIManager.Instance().GetUI("PurchaseUI") == null);
		Assert.Equal(iPoints - pPrice.m_Amount, JCNetworkManager.Instance.m_GuildPoint);

		// The points left are fewer than the price: told as the server tells it, no request.
		TapIn("GuildShopUI", "RefreshButton");
		TapIn("PurchaseUI", "PopupOKButton");
		Until(() => PopupText() != null);
		Assert.Equal(DataManager.Instance().GetGameText("EErrorType_NotEnoughGuildPoint"), PopupText());
		Assert.True(Shown("PurchaseUI"));
		TapIn("PopupUI", "PopupOKButton");
		TapIn("PurchaseUI", "PopupCancelButton");
		TapIn("GuildShopUI", "CloseButton");
		TapIn("GuildUI", "CloseButton");
		AtLobby("GuildUI");
	}

	[Fact]
	public void GoldTopUpPaysGemsForTheGoldOfItsBillingRow()
	{
		int iCount = JCNetworkManager.Instance.m_GamePointRechargeCount;
		BillingInfo pRow = DataManager.Instance().GetBillingInfo(EUserActionType.EUserActionType_GamePointRecharge)[iCount];
		int iGems = GameMoney.Instance().CashPoint;
		int iGold = GameMoney.Instance().GamePoint;
		Tap("GoldButton");
		TapIn("PurchaseUI", "PopupOKButton");
		Until(() => UIManager.Instance().GetUI("PurchaseUI") == null);
		Assert.Equal(iGems - pRow.m_PriceValue, GameMoney.Instance().CashPoint);
		Assert.Equal(iGold + pRow.m_ContainItem[0].m_ItemCount, GameMoney.Instance().GamePoint);
		Assert.Equal(iCount + 1, JCNetworkManager.Instance.m_GamePointRechargeCount);
		AtLobby("PurchaseUI");
	}

	[Fact]
	public void GemPackageForRealMoneyStaysUnpaid()
	{
		int iGems = GameMoney.Instance().CashPoint;
		int iVipExp = JCNetworkManager.Instance.m_VIPEXP;
		Tap("GemButton");
		TapIn("PurchaseGemUI", "ItemButton1");
		// A guest is asked to sign up first, and buys as a guest; the store answers unpaid.
		Until(() => PopupText() == DataManager.Instance().GetGameText("Memberjoin_info"));
		TapIn("PopupUI", "PopupCancelButton");
		Until(() => PopupText() == DataManager.Instance().GetGameText("EErrorType_BillingFailed"));
		Assert.Equal(iGems, GameMoney.Instance().CashPoint);
		Assert.Equal(iVipExp, JCNetworkManager.Instance.m_VIPEXP);
		TapIn("PopupUI", "PopupOKButton");
		TapIn("PurchaseGemUI", "CloseButton");
		AtLobby("PurchaseGemUI");
	}

	[Fact]
	public void PackageBoughtWithGemsGivesItsItems()
	{
		// The first tab, of hero packages, has none; the Starter Package (gold and potions) is the
		// other packages' second.
		Tap("PackageShopButton");
		Until(() => Shown("PackageShopUI") && UIManager.Instance().IsInputPossible());
		m_pHost.RunFrames(30);
		Assert.Null(Widget("PackageShopUI", "VipBuyButton"));
		TapIn("PackageShopUI", "List3");
		Until(() => Widget("PackageShopUI", "VipBuyButton") != null);
		Assert.Equal(string.Empty, m_pHost.Run("click VipBuyButton 2"));
		Until(() => Widget("BuyPopupUI", "TitleLabel") != null);
		string strName = Widget("BuyPopupUI", "TitleLabel").GetComponent<UILabel>().text;
		BillingInfo pPackage = null;
		foreach (BillingInfo pInfo in DataManager.Instance().GetBillingInfoDic().Values)
			if (pInfo.m_Name == strName && pInfo.m_PriceItemID == 2005)
				pPackage = pInfo;
		Assert.NotNull(pPackage);
		int iGems = GameMoney.Instance().CashPoint;
		int iGold = GameMoney.Instance().GamePoint;
		int iPotions = Material(pPackage.m_ContainItem[1].m_ItemTID);
		TapIn("BuyPopupUI", "PopupBuyButton");
		TapIn("PackageResultUI", "PopupOKButton");
		Assert.Equal(iGems - pPackage.m_PriceValue, GameMoney.Instance().CashPoint);
		Assert.Equal(2004, pPackage.m_ContainItem[0].m_ItemTID);
		Assert.Equal(iGold + pPackage.m_ContainItem[0].m_ItemCount, GameMoney.Instance().GamePoint);
		Assert.Equal(iPotions + pPackage.m_ContainItem[1].m_ItemCount, Material(pPackage.m_ContainItem[1].m_ItemTID));
		TapIn("PackageShopUI", "CloseButton");
		AtLobby("PackageShopUI");
	}

	[Fact]
	public void LimitedOfferBoughtOnceShowsAsBought()
	{
		Tap("PackageShopButton");
		TapIn("PackageShopUI", "GiftAllButton");
		Until(() => Shown("LimitedEdition") && Widget("LimitedEdition", "VipBuyButton") != null);
		int iGems = GameMoney.Instance().CashPoint;
		TapIn("LimitedEdition", "VipBuyButton");
		TapIn("PackageResultUI", "PopupOKButton");
		List<BillingInfo> pBought = new List<BillingInfo>();
		foreach (BillingInfo pInfo in DataManager.Instance().GetBillingInfoDic().Values)
			if (pInfo.m_pLimitData != null && pInfo.m_pLimitData.m_bBuy)
				pBought.Add(pInfo);
		Assert.Single(pBought);
		Assert.Equal(1, pBought[0].m_pLimitData.m_iDayBuyCount);
		Assert.Equal(iGems - pBought[0].m_PriceValue, GameMoney.Instance().CashPoint);
		Until(() => !Shown("LimitedEdition") || Widget("LimitedEdition", "CloseButton") != null);
		if (Shown("LimitedEdition"))
			TapIn("LimitedEdition", "CloseButton");
		TapIn("PackageShopUI", "CloseButton");
		AtLobby("PackageShopUI");
	}

	[Fact]
	public void EventShopSellsGoodsForEventCoins()
	{
		const int SONGPYEON = 3660;
		EventData pGoods = DataManager.Instance().m_pEventList[0];
		int iCoins = Material(SONGPYEON);
		int iItems = Material(pGoods.m_iItemTID);
		Tap("EventButton");
		TapIn("EventUI", "EventShopButton");
		// The fourth slot of the three goods' row is empty: a tap there does nothing.
		int iExceptions = EngineLoop.ExceptionCount;
		TapIn("PurchaseEventUI", "ItemButton4");
		Assert.Equal(iExceptions, EngineLoop.ExceptionCount);
		Assert.Null(Widget("PurchaseEventUI", "PopupOKButton"));
		TapIn("PurchaseEventUI", "ItemButton1");
		TapIn("PurchaseEventUI", "PopupOKButton");
		TapIn("AcceptAllUI", "PopupOKButton");
		Assert.Equal(iCoins - pGoods.m_iPrice, Material(SONGPYEON));
		Assert.Equal(iItems + pGoods.m_iNumber, Material(pGoods.m_iItemTID));
		TapIn("PurchaseEventUI", "CloseButton");
		TapIn("EventUI", "CloseButton");
		AtLobby("EventUI");
	}

	[Fact]
	public void HaienBlessMissionRewardIsTakenAndTheNextMissionRuns()
	{
		Tap("HaienBlessButton");
		Until(() => Shown("HaienBlessUI") && Widget("HaienBlessUI", "RewardButton") != null);
		// The package is owned: the missions show, not the buy view.
		Assert.Null(Widget("HaienBlessUI", "VipBuyButton"));
		MissionPackage pFirst = null;
		foreach (MissionPackage pMission in DataManager.Instance().GetMissionPackageDic().Values)
		{
			pFirst = pMission;
			break;
		}
		int iGems = GameMoney.Instance().CashPoint;
		TapIn("HaienBlessUI", "RewardButton");
		TapIn("AcceptAllUI", "PopupOKButton");
		Assert.Equal(2005, pFirst.m_iItemTID[0]);
		Assert.Equal(iGems + pFirst.m_iItemCount[0], GameMoney.Instance().CashPoint);
		Assert.Equal(2, JCNetworkManager.Instance.m_pMissionPackageData[0].m_Index);
		TapIn("HaienBlessUI", "CloseButton");
		AtLobby("HaienBlessUI");
	}
}
