// Stand-in for the game's game server: the content shops (lobby, arena, raid, conquest, guild).
// Each shop keeps six goods drawn from the equipment and upgrade-stone sheets, restocked at
// midnight or when the player pays the shop's refresh price (billing row of its refresh action).
// The lobby shop takes gold at the item's Money value; the others take their own points at a tenth
// of it. Each of the goods can be bought once a stock.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace StandInServer
{
	public class ShopState
	{
		public DB_SHOP_LIST_DATA[] Lists = new DB_SHOP_LIST_DATA[5];
		public bool[,] Bought = new bool[5, 6];
		public DateTime[] RestockAt = new DateTime[5];
	}

	public partial class GameServer
	{
		readonly Dictionary<PlayerState, ShopState> m_Shops = new Dictionary<PlayerState, ShopState>();

		void AddShopRules()
		{
			Add<JPPacketShopEnterReq>(OnShopEnter);
			Add<JPPacketShopBuyReq>(OnShopBuy);
			Add<JPPacketShopRefreshReq>(OnShopRefresh);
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

		// The five lists; the refresh time goes out as the seconds left.
		void SendShopData(Session session, ShopState s)
		{
			JPPacketShopDataAck ack = new JPPacketShopDataAck();
			for (int t = 0; t < s.Lists.Length; t++)
			{
				ack.m_Data[t] = s.Lists[t];
				ack.m_Data[t].m_RefreshTime = (long)(s.RestockAt[t] - DateTime.Now).TotalSeconds;
			}
			session.Send(ack, 0, 0);
		}

		void OnShopEnter(Session session, JPPacket request, short callbackID)
		{
			JPPacketShopEnterReq req = (JPPacketShopEnterReq)request;
			if (req.m_ShopType >= 5)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_NotExistShopItem);
				return;
			}
			SendShopData(session, Shops(session.Player));
			Done(session, request, callbackID);
		}

		void OnShopBuy(Session session, JPPacket request, short callbackID)
		{
			JPPacketShopBuyReq req = (JPPacketShopBuyReq)request;
			PlayerState p = session.Player;
			ShopState s = Shops(p);
			if (req.m_ShopType >= 5 || req.m_ShopIndex < 0 || req.m_ShopIndex >= 6 || s.Lists[req.m_ShopType].m_ShopItem[req.m_ShopIndex].m_ItemTID == 0)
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
			BillingRow row = req.m_ShopType < 5 ? m_Billing.Get(ShopRefreshAction(req.m_ShopType), 0) : null;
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
			SendShopData(session, s);
			Done(session, request, callbackID);
		}
	}
}
