// Stand-in for the game's game server: explore outside its fights (the ships' state, their
// parties and voyages, the sea search). A voyage lasts its hour type in hours (a setting can
// shorten the hour). A search costs the explore points of the billing table; it finds another
// player's ship sailing in that sea when there is one, else a pirate and a treasure by turns,
// the pirate first (the pirate of the sea's number). A treasure brings the gold of the sea's row of the explore
// enemy sheet (MinGold..MaxGold), a voyage that gold for each of its hours.
using System;
using System.Collections.Generic;

namespace StandInServer
{
	public partial class GameServer
	{
		void AddExploreRules()
		{
			Add<JPPacketExploreStatusReq>(OnExploreStatus);
			Add<JPPacketExploreShipSlotReq>(OnExploreShipSlot);
			Add<JPPacketExploreStartVoyageReq>(OnExploreStartVoyage);
			Add<JPPacketExploreEndVoyageReq>(OnExploreEndVoyage);
			Add<JPPacketExploreSearchReq>(OnExploreSearch);
			Add<JPPacketRechargeExplorePointReq>(OnRechargeExplorePoint);
			Add<JPPacketExploreBattleRecordReq>(OnExploreBattleRecord);
			Add<JPPacketExploreBattleRecordDetailReq>(OnExploreBattleRecordDetail);
		}

		static ShipState FindShip(PlayerState p, int uid)
		{
			foreach (ShipState s in p.Ships)
				if (s.UID == uid)
					return s;
			return null;
		}

		// A sailing ship whose time is up is back (its reward waits for the recall).
		static void UpdateShips(PlayerState p)
		{
			long now = NowSeconds();
			foreach (ShipState s in p.Ships)
				if (s.State == (short)ExploreShipStatus.ExploreShipStatus_Voyage && s.FinishTime <= now)
					s.State = (short)ExploreShipStatus.ExploreShipStatus_Finish;
		}

		void OnExploreStatus(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = session.Player;
			UpdateShips(p);
			long now = NowSeconds();
			JPPacketExploreStatusAck ack = new JPPacketExploreStatusAck();
			ack.m_ExplorePoint = p.ExplorePoint;
			ack.m_ExplorePointRechargeCount = (short)p.ExplorePointRechargeCount;
			int n = 0;
			foreach (ShipState s in p.Ships)
			{
				if (n == ack.m_ExploreShipDesc.Length)
					break;
				EXPLORE_MYSHIP d = new EXPLORE_MYSHIP();
				d.m_ShipUID = s.UID;
				d.m_ShipState = s.State;
				d.m_AreaType = s.Area;
				d.m_HourType = s.HourType;
				d.m_PlaySlotType = s.SlotType;
				// The time left (the client adds its clock).
				d.m_VoyageFinishTime = s.State == (short)ExploreShipStatus.ExploreShipStatus_Voyage ? Math.Max(0, s.FinishTime - now) : 0;
				d.m_FriendAccountUID = s.FriendAccountUID;
				ack.m_ExploreShipDesc[n++] = d;
			}
			ack.m_DataCount = (short)n;
			session.Send(ack, 0, callbackID);
		}

		// A ship's party: the heroes named take places 1..6 of its slot type, the others leave it.
		void OnExploreShipSlot(Session session, JPPacket request, short callbackID)
		{
			JPPacketExploreShipSlotReq req = (JPPacketExploreShipSlotReq)request;
			PlayerState p = session.Player;
			ShipState ship = FindShip(p, req.m_ShipUID);
			if (ship == null)
			{
				Empty<JPPacketExploreShipSlotReq>(session, callbackID, (short)EErrorType.EErrorType_NotExistsTargetShip);
				return;
			}
			SetParty(session, (EPlaySlotType)ship.SlotType, req.m_Slot);
			Empty<JPPacketExploreShipSlotReq>(session, callbackID, 0);
		}

		// A ship in port with a party sails to the sea for hour type hours.
		void OnExploreStartVoyage(Session session, JPPacket request, short callbackID)
		{
			JPPacketExploreStartVoyageReq req = (JPPacketExploreStartVoyageReq)request;
			PlayerState p = session.Player;
			ShipState ship = FindShip(p, req.m_ShipUID);
			JPPacketExploreStartVoyageAck ack = new JPPacketExploreStartVoyageAck();
			ack.m_ShipUID = req.m_ShipUID;
			short error = 0;
			if (ship == null)
				error = (short)EErrorType.EErrorType_NotExistsTargetShip;
			else if (ship.State != (short)ExploreShipStatus.ExploreShipStatus_Ready || req.m_HourType < 1 || req.m_AreaType < 1)
				error = (short)EErrorType.EErrorType_InvalidShipState;
			else if (!HasParty(p, ship.SlotType))
				error = (short)EErrorType.EErrorType_NotExistPlaySlot;
			if (error != 0)
			{
				session.Send(ack, error, callbackID);
				return;
			}
			ship.State = (short)ExploreShipStatus.ExploreShipStatus_Voyage;
			ship.Area = req.m_AreaType;
			ship.HourType = req.m_HourType;
			ship.FriendAccountUID = req.m_FriendAccountUID;
			ship.FinishTime = NowSeconds() + (long)req.m_HourType * m_Settings.VoyageHourSeconds;
			ack.m_FriendAccountUID = req.m_FriendAccountUID;
			session.Send(ack, 0, callbackID);
		}

		static bool HasParty(PlayerState p, int slotType)
		{
			foreach (HeroState h in p.Heroes.Values)
				if (h.PlaySlot[slotType] != 0)
					return true;
			return false;
		}

		// Gold of a sea's row of the explore enemy sheet (none for a sea it has no row for).
		ITEM_BASE_DATA SeaGold(int area, int times)
		{
			System.Text.Json.JsonElement? sea = m_Tables.Find("exploreenemy", "Stage", area);
			return Item(2004, sea == null ? 0 : times * m_Random.Next(Tables.Int(sea.Value, "MinGold"), Tables.Int(sea.Value, "MaxGold") + 1));
		}

		// A ship back from its voyage comes into port with the sea's gold for each hour.
		void OnExploreEndVoyage(Session session, JPPacket request, short callbackID)
		{
			JPPacketExploreEndVoyageReq req = (JPPacketExploreEndVoyageReq)request;
			PlayerState p = session.Player;
			UpdateShips(p);
			ShipState ship = FindShip(p, req.m_ShipUID);
			JPPacketExploreEndVoyageAck ack = new JPPacketExploreEndVoyageAck();
			ack.m_ShipUID = req.m_ShipUID;
			short error = 0;
			if (ship == null)
				error = (short)EErrorType.EErrorType_NotExistsTargetShip;
			else if (ship.State == (short)ExploreShipStatus.ExploreShipStatus_Voyage)
				error = (short)EErrorType.EErrorType_NotEnoughTime;
			else if (ship.State != (short)ExploreShipStatus.ExploreShipStatus_Finish)
				error = (short)EErrorType.EErrorType_InvalidShipState;
			if (error == 0)
			{
				ack.m_Data[0] = SeaGold(ship.Area, ship.HourType);
				ack.m_DataCount = 1;
				GiveItems(session, p, new ITEM_BASE_DATA[] { ack.m_Data[0] });
				ship.State = (short)ExploreShipStatus.ExploreShipStatus_Ready;
				ship.Area = 0;
				ship.HourType = 0;
				ship.FinishTime = 0;
				ship.FriendAccountUID = 0;
			}
			session.Send(ack, error, callbackID);
		}

		void OnExploreSearch(Session session, JPPacket request, short callbackID)
		{
			JPPacketExploreSearchReq req = (JPPacketExploreSearchReq)request;
			PlayerState p = session.Player;
			BillingRow price = m_Billing.Get(EUserActionType.EUserActionType_ExplorePoint, 0);
			short error = 0;
			if (price == null)
				error = (short)EErrorType.EErrorType_RechargeInfo;
			else if (p.ExplorePoint < price.Price)
				error = (short)EErrorType.EErrorType_NotEnoughExplorePoint;
			if (error != 0)
			{
				Empty<JPPacketExploreSearchReq>(session, callbackID, error);
				return;
			}
			p.ExplorePoint -= price.Price;
			p.ExploreSearchCount++;
			SendExplorePoints(session, p);
			ModeState m = Modes(p);
			m.ExploreFound = new EXPLORE_BATTLERECORD();
			m.ExploreFoundDetail = new EXPLORE_BATTLERECORD_DETAIL();

			PlayerState owner;
			ShipState target = FindSailingShip(p, req.m_AreaType, out owner);
			if (target != null)
			{
				JPPacketExploreSearchEnemyAck enemy = new JPPacketExploreSearchEnemyAck();
				enemy.m_ShipUID = target.UID;
				enemy.m_NickName = owner.NickName;
				enemy.m_Level = owner.UserLevel;
				enemy.m_LeaderSlot = owner.LeaderData();
				int n = 0;
				foreach (HeroState h in owner.Heroes.Values)
				{
					int place = h.PlaySlot[target.SlotType];
					if (place >= 1 && place <= enemy.m_DefenseSlot.Length && n < enemy.m_DefenseSlot.Length)
					{
						enemy.m_DefenseSlot[place - 1] = owner.HeroData(h);
						n++;
					}
				}
				session.Send(enemy, 0, 0);
				m.ExploreFound.m_NickName = owner.NickName;
				m.ExploreFound.m_UserLevel = owner.UserLevel;
				m.ExploreFoundDetail.m_DefenseSlot = enemy.m_DefenseSlot;
			}
			else if (p.ExploreSearchCount % 2 == 1)
			{
				JPPacketExploreSearchPirateAck pirate = new JPPacketExploreSearchPirateAck();
				pirate.m_PirateIndex = req.m_AreaType;
				session.Send(pirate, 0, 0);
			}
			else
			{
				JPPacketExploreSearchGoldAck gold = new JPPacketExploreSearchGoldAck();
				gold.m_Data[0] = SeaGold(req.m_AreaType, 1);
				GiveItems(session, p, new ITEM_BASE_DATA[] { gold.m_Data[0] });
				session.Send(gold, 0, 0);
			}
			Empty<JPPacketExploreSearchReq>(session, callbackID, 0);
		}

		static void SendExplorePoints(Session session, PlayerState p)
		{
			JPPacketExplorePointDataAck points = new JPPacketExplorePointDataAck();
			points.m_ExplorePoint = p.ExplorePoint;
			points.m_ExplorePointRechrgeCount = (short)p.ExplorePointRechargeCount;
			session.Send(points, 0, 0);
		}

		// The explore points back to their most (30), at the price of the day's n-th buy (billing
		// row).
		void OnRechargeExplorePoint(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = session.Player;
			if (!PayAction(session, request, callbackID, EUserActionType.EUserActionType_RechargeExplorePoint, p.ExplorePointRechargeCount))
				return;
			p.ExplorePoint = Math.Max(p.ExplorePoint, 30);
			p.ExplorePointRechargeCount++;
			SendExplorePoints(session, p);
			Done(session, request, callbackID);
		}

		// The player's explore fights, the latest first, ten a page.
		void OnExploreBattleRecord(Session session, JPPacket request, short callbackID)
		{
			JPPacketExploreBattleRecordReq req = (JPPacketExploreBattleRecordReq)request;
			List<EXPLORE_BATTLERECORD> records = Modes(session.Player).ExploreRecords;
			JPPacketExploreBattleRecordAck ack = new JPPacketExploreBattleRecordAck();
			ack.m_Page = Math.Max(1, req.m_Page);
			int first = (ack.m_Page - 1) * ack.m_BattleRecord.Length;
			while (ack.m_DataCount < ack.m_BattleRecord.Length && first + ack.m_DataCount < records.Count)
			{
				ack.m_BattleRecord[ack.m_DataCount] = records[records.Count - 1 - first - ack.m_DataCount];
				ack.m_DataCount++;
			}
			session.Send(ack, 0, callbackID);
		}

		void OnExploreBattleRecordDetail(Session session, JPPacket request, short callbackID)
		{
			int index = ((JPPacketExploreBattleRecordDetailReq)request).m_RecordIndex;
			List<EXPLORE_BATTLERECORD_DETAIL> details = Modes(session.Player).ExploreDetails;
			JPPacketExploreBattleRecordDetailAck ack = new JPPacketExploreBattleRecordDetailAck();
			if (index < 1 || index > details.Count)
			{
				session.Send(ack, (short)EErrorType.EErrorType_ValueOutOfRange, callbackID);
				return;
			}
			ack.m_BattleRecord = details[index - 1];
			session.Send(ack, 0, callbackID);
		}

		// Another player's ship sailing in that sea.
		ShipState FindSailingShip(PlayerState me, short area, out PlayerState owner)
		{
			foreach (PlayerState other in m_Players.Values)
			{
				if (other == me)
					continue;
				UpdateShips(other);
				foreach (ShipState s in other.Ships)
				{
					if (s.State == (short)ExploreShipStatus.ExploreShipStatus_Voyage && s.Area == area)
					{
						owner = other;
						return s;
					}
				}
			}
			owner = null;
			return null;
		}
	}
}
