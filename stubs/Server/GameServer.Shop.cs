// Stand-in for the game's game server: the content shops (lobby, arena, raid, conquest, guild,
// VIP). Each shop keeps six goods drawn from the equipment and upgrade-stone sheets, restocked at
// midnight or when the player pays the shop's refresh price (billing row of its refresh action).
// The lobby shop takes gold at the item's Money value; the others take their own points (the VIP
// shop gold) at a tenth of it. Each of the goods can be bought once a stock. Also the buy counts of
// the purchases with a buy limit, Haien bless's missions and the coin balance.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace StandInServer
{
	public class ShopState
	{
		public DB_SHOP_LIST_DATA[] Lists = new DB_SHOP_LIST_DATA[6];
		public bool[,] Bought = new bool[6, 6];
		public DateTime[] RestockAt = new DateTime[6];
		// The purchases bought of each buy limit group (main, sub).
		public Dictionary<(int, int), int> LimitBuyCount = new Dictionary<(int, int), int>();
	}

	public partial class GameServer
	{
		readonly Dictionary<PlayerState, ShopState> m_Shops = new Dictionary<PlayerState, ShopState>();

		void AddShopRules()
		{
			Add<JPPacketShopEnterReq>(OnShopEnter);
			Add<JPPacketShopBuyReq>(OnShopBuy);
			Add<JPPacketShopRefreshReq>(OnShopRefresh);
			Add<JPPacketMissionPackageReceiveReq>(OnMissionPackageReceive);
			Add<JPPacketBalanceCoinReq>(OnBalanceCoin);
		}

		static int ShopPayment(int shopType)
		{
			switch ((EShopType)shopType)
			{
				case EShopType.EShopType_Arena: return 2007;
				case EShopType.EShopType_Raid: return 2008;
				case EShopType.EShopType_Conquest: return 2009;
				case EShopType.EShopType_Guild: return 3394;
			}
			return 2004;
		}

		static EUserActionType ShopRefreshAction(int shopType)
		{
			switch ((EShopType)shopType)
			{
				case EShopType.EShopType_Arena: return EUserActionType.EUserActionType_ShopArenaRefresh;
				case EShopType.EShopType_Raid: return EUserActionType.EUserActionType_ShopRaidRefresh;
				case EShopType.EShopType_Conquest: return EUserActionType.EUserActionType_ShopConquestRefresh;
				case EShopType.EShopType_Guild: return EUserActionType.EUserActionType_ShopGuildRefresh;
			}
			return EUserActionType.EUserActionType_ShopLobbyRefresh;
		}

		// The player's shops, each stocked (again once its restock time has passed).
		ShopState Shops(PlayerState p)
		{
			ShopState s;
			if (!m_Shops.TryGetValue(p, out s))
			{
				s = new ShopState();
				m_Shops.Add(p, s);
			}
			for (int t = 0; t < s.Lists.Length; t++)
				if (DateTime.Now >= s.RestockAt[t])
					Restock(s, t);
			return s;
		}

		void Restock(ShopState s, int shopType)
		{
			List<JsonElement> pool = new List<JsonElement>(m_Tables.Rows("itemequip"));
			pool.AddRange(m_Tables.Rows("itemupgraderequirement"));
			s.Lists[shopType].m_ShopType = (byte)shopType;
			s.Lists[shopType].m_ShopItem = new DB_SHOP_ITEM_DATA[6];
			for (int i = 0; i < 6 && pool.Count > 0; i++)
			{
				JsonElement row = pool[m_Random.Next(pool.Count)];
				int price = Tables.Int(row, "Money");
				if (shopType != (int)EShopType.EShopType_Lobby)
					price = Math.Max(1, price / 10);
				s.Lists[shopType].m_ShopItem[i].m_ItemTID = Tables.Int(row, "ID");
				s.Lists[shopType].m_ShopItem[i].m_ItemCount = 1;
				s.Lists[shopType].m_ShopItem[i].m_PaymentTID = ShopPayment(shopType);
				s.Lists[shopType].m_ShopItem[i].m_PaymentAmount = price;
				s.Bought[shopType, i] = false;
			}
			s.RestockAt[shopType] = DateTime.Now.Date.AddDays(1);
		}

		// The five lists the client keeps (it finds a shop's list by its type): the lobby shop's
		// place holds the VIP shop's list when that is the shop entered or restocked. The refresh
		// time goes out as the seconds left.
		void SendShopData(Session session, ShopState s, int shopType)
		{
			JPPacketShopDataAck ack = new JPPacketShopDataAck();
			for (int t = 0; t < ack.m_Data.Length; t++)
			{
				int from = (t == 0 && shopType == (int)EShopType.EShopType_VIP) ? shopType : t;
				ack.m_Data[t] = s.Lists[from];
				ack.m_Data[t].m_RefreshTime = (long)(s.RestockAt[from] - DateTime.Now).TotalSeconds;
			}
			session.Send(ack, 0, 0);
		}

		void OnShopEnter(Session session, JPPacket request, short callbackID)
		{
			JPPacketShopEnterReq req = (JPPacketShopEnterReq)request;
			if (req.m_ShopType > (int)EShopType.EShopType_VIP)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_NotExistShopItem);
				return;
			}
			SendShopData(session, Shops(session.Player), req.m_ShopType);
			Done(session, request, callbackID);
		}

		void OnShopBuy(Session session, JPPacket request, short callbackID)
		{
			JPPacketShopBuyReq req = (JPPacketShopBuyReq)request;
			PlayerState p = session.Player;
			ShopState s = Shops(p);
			if (req.m_ShopType > (int)EShopType.EShopType_VIP || req.m_ShopIndex < 0 || req.m_ShopIndex >= 6 || s.Lists[req.m_ShopType].m_ShopItem[req.m_ShopIndex].m_ItemTID == 0)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_NotExistShopItem);
				return;
			}
			if (s.Bought[req.m_ShopType, req.m_ShopIndex])
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_AlreadyBuyShopItem);
				return;
			}
			DB_SHOP_ITEM_DATA goods = s.Lists[req.m_ShopType].m_ShopItem[req.m_ShopIndex];
			short error = Wallet.Pay(p, goods.m_PaymentTID, goods.m_PaymentAmount);
			if (error != 0)
			{
				Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode(request.GetType()), callbackID, error);
				return;
			}
			s.Bought[req.m_ShopType, req.m_ShopIndex] = true;
			ITEM_BASE_DATA item = Item(goods.m_ItemTID, goods.m_ItemCount);
			if (m_Tables.Find("itemequip", "ID", goods.m_ItemTID) != null)
			{
				EquipmentState e = p.AddEquipment(goods.m_ItemTID);
				m_Tables.Fill(e);
				SendCurrencies(session, p);
				SendPoints(session, p);
				SendEquipment(session, new List<EquipmentState> { e }, 1);
			}
			else
				GiveItems(session, p, new List<ITEM_BASE_DATA> { item });
			JPPacketShopBuyAck ack = new JPPacketShopBuyAck();
			ack.m_Data[0] = item;
			ack.m_DataCount = 1;
			session.Send(ack, 0, callbackID);
		}

		void OnShopRefresh(Session session, JPPacket request, short callbackID)
		{
			JPPacketShopRefreshReq req = (JPPacketShopRefreshReq)request;
			PlayerState p = session.Player;
			BillingRow row = req.m_ShopType <= (int)EShopType.EShopType_VIP ? m_Billing.Get(ShopRefreshAction(req.m_ShopType), 0) : null;
			if (row == null)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_NotExistShopItem);
				return;
			}
			short error = Wallet.Pay(p, row.PriceItemID, row.Price);
			if (error != 0)
			{
				Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode(request.GetType()), callbackID, error);
				return;
			}
			ShopState s = Shops(p);
			Restock(s, req.m_ShopType);
			s.Lists[req.m_ShopType].m_RefreshCount++;
			SendCurrencies(session, p);
			SendPoints(session, p);
			SendShopData(session, s, req.m_ShopType);
			Done(session, request, callbackID);
		}

		// ---------------------------------------------------------------- limits, Haien bless, coins

		// At login: the free draws of the random boxes, the purchases bought of each buy limit and
		// Haien bless's missions.
		void SendPurchaseData(Session session, PlayerState p)
		{
			SendRandomBoxData(session, p);
			SendBillingHistory(session, p);
			SendMissionPackage(session, p);
		}

		int LimitBuyCount(PlayerState p, BillingRow row)
		{
			int count;
			Shops(p).LimitBuyCount.TryGetValue((row.LimitMainID, row.LimitSubID), out count);
			return count;
		}

		void SendBillingHistory(Session session, PlayerState p)
		{
			JPPacketBillingHistoryAck ack = new JPPacketBillingHistoryAck();
			foreach (KeyValuePair<(int, int), int> kv in Shops(p).LimitBuyCount)
			{
				if (ack.m_DataCount == ack.m_Data.Length)
					break;
				ack.m_Data[ack.m_DataCount].m_MainGroup = kv.Key.Item1;
				ack.m_Data[ack.m_DataCount].m_SubGroup = kv.Key.Item2;
				ack.m_Data[ack.m_DataCount].m_BuyCount = kv.Value;
				ack.m_DataCount++;
			}
			session.Send(ack, 0, 0);
		}

		// The missions of the package owned, in the order of the mission sheet.
		List<JsonElement> MissionPackageRows(PlayerState p)
		{
			List<JsonElement> rows = new List<JsonElement>();
			foreach (JsonElement row in m_Tables.Rows("missionpackage"))
				if (Tables.Int(row, "PackageID") == p.MissionPackage)
					rows.Add(row);
			return rows;
		}

		// The running mission's progress: a "reach level N" mission (ESpecialMissionType_UserLevel)
		// is 1 once the player has the level; other missions count nothing here.
		static int MissionPackageValue(PlayerState p, JsonElement row)
		{
			return Tables.Int(row, "MissionType") == (int)ESpecialMissionType.ESpecialMissionType_UserLevel && p.UserLevel >= Tables.Int(row, "Req", 0) ? 1 : 0;
		}

		// Sent only to an owner of the package (the client offers the package to the others).
		void SendMissionPackage(Session session, PlayerState p)
		{
			List<JsonElement> rows = MissionPackageRows(p);
			if (p.MissionPackage == 0 || rows.Count == 0)
				return;
			JPPacketMissionPackageDataAck ack = new JPPacketMissionPackageDataAck();
			ack.m_Data[0].m_Group = p.MissionPackage;
			ack.m_Data[0].m_Index = p.MissionPackageIndex;
			ack.m_Data[0].m_Value = MissionPackageValue(p, rows[Math.Min(p.MissionPackageIndex, rows.Count) - 1]);
			ack.m_Data[0].m_State = p.MissionPackageState;
			ack.m_DataCount = 1;
			session.Send(ack, 0, 0);
		}

		// The running mission's reward once it is done; the next mission follows (the last one
		// stays, taken).
		void OnMissionPackageReceive(Session session, JPPacket request, short callbackID)
		{
			JPPacketMissionPackageReceiveReq req = (JPPacketMissionPackageReceiveReq)request;
			PlayerState p = session.Player;
			List<JsonElement> rows = MissionPackageRows(p);
			JPPacketMissionPackageReceiveAck ack = new JPPacketMissionPackageReceiveAck();
			if (p.MissionPackage == 0 || req.m_Group != p.MissionPackage || req.m_Index != p.MissionPackageIndex || p.MissionPackageIndex > rows.Count
				|| p.MissionPackageState != 0 || MissionPackageValue(p, rows[p.MissionPackageIndex - 1]) == 0)
			{
				session.Send(ack, (short)EErrorType.EErrorType_MissionPackageReceive, callbackID);
				return;
			}
			List<ITEM_BASE_DATA> items = new List<ITEM_BASE_DATA>();
			foreach (JsonElement item in rows[p.MissionPackageIndex - 1].GetProperty("Item").EnumerateArray())
			{
				if (Tables.Int(item, "ItemTID") != 0 && items.Count < ack.m_Data.Length)
					items.Add(Item(Tables.Int(item, "ItemTID"), Tables.Int(item, "Count")));
			}
			if (p.MissionPackageIndex < rows.Count)
				p.MissionPackageIndex++;
			else
				p.MissionPackageState = 1;
			GiveItems(session, p, items);
			SendMissionPackage(session, p);
			items.CopyTo(ack.m_Data);
			ack.m_DataCount = (short)items.Count;
			session.Send(ack, 0, callbackID);
		}

		// The gems and gold held; none of them was bought with money here, so all are bonus coins.
		void OnBalanceCoin(Session session, JPPacket request, short callbackID)
		{
			JPPacketBalanceCoinAck ack = new JPPacketBalanceCoinAck();
			ack.m_CashPoint.m_BonusCoin = session.Player.CashPoint;
			ack.m_GamePoint.m_BonusCoin = session.Player.GamePoint;
			session.Send(ack, 0, callbackID);
		}
	}
}
