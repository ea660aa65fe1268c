// Stand-in for the game's game server: the lobby's own requests (mail, attendance, daily rewards,
// achievements, chat, friends between the accounts of this server, visits). Rewards come from the
// same data sheets the client shows them from (Assets/StreamingAssets/src/*.json); attendance
// rewards arrive as mail, as the client's mail log codes tell.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace StandInServer
{
	// One account's side of a friendship with another account (by account ID).
	public class FriendLink
	{
		public byte State;			// EFriendState
		public int RecvGivePoint;	// points the other has sent, not collected yet
		public byte GiveFlag;		// points sent to the other today
	}

	// What one player's lobby keeps between requests.
	public class LobbyState
	{
		public Session Session;
		public List<MAIL_BOX_DATA> Mails = new List<MAIL_BOX_DATA>();
		public int AttendanceDays;
		public DateTime AttendanceLast = DateTime.MinValue;
		public int SevenDays;
		public HashSet<int> SpecialMissionsDone = new HashSet<int>();
		public int[] DailyRecvCount = new int[5];
		public long[] DailyRecvTime = new long[5];	// seconds (the client's GetNowTicks scale)
		public HashSet<int> AchievementsDone = new HashSet<int>();
		public Dictionary<int, int> AchievementCounts = new Dictionary<int, int>();	// the player's actions, by achievement sub type
		public HashSet<int> EventAchievementsComplete = new HashSet<int>();
		public HashSet<int> ConnectionRewards = new HashSet<int>();
		public long ConnectedAt;	// seconds, first login or first request of the day
		public Dictionary<string, FriendLink> Friends = new Dictionary<string, FriendLink>();
		public int ChatChannel = 1;
		public Dictionary<long, int> EventGoodsBought = new Dictionary<long, int>();	// event << 32 | goods
		public MINIGAME_DATA MiniGame;
	}

	public partial class GameServer
	{
		// Points one friend sends another a day.
		const int FriendGivePoint = 10;

		readonly Dictionary<PlayerState, LobbyState> m_Lobby = new Dictionary<PlayerState, LobbyState>();
		long m_NextMailUID = 1;
		List<Dictionary<string, JsonElement>> m_DailyRewardRows;
		List<Dictionary<string, JsonElement>> m_AttendanceRows;
		List<Dictionary<string, JsonElement>> m_AchievementRows;
		List<Dictionary<string, JsonElement>> m_ConnectRewardRows;
		List<Dictionary<string, JsonElement>> m_EventGoodsRows;
		List<Dictionary<string, JsonElement>> m_SevenDayRows;
		List<Dictionary<string, JsonElement>> m_SpecialMissionRows;
		List<Dictionary<string, JsonElement>> m_BoardRows;
		List<Dictionary<string, JsonElement>> m_FinishRows;
		List<Dictionary<string, JsonElement>> m_CatchRows;
		readonly Random m_BoardDice = new Random();

		void AddLobbyRules()
		{
			m_DailyRewardRows = LoadRows("dailyreward");
			m_AttendanceRows = LoadRows("attendancereward");
			m_AchievementRows = LoadRows("achievement");
			m_ConnectRewardRows = LoadRows("connectreward");
			m_EventGoodsRows = LoadRows("event");
			m_SevenDayRows = LoadRows("sevendayattendance");
			m_SpecialMissionRows = LoadRows("specialmission");
			m_BoardRows = LoadRows("minigameboard");
			m_FinishRows = LoadRows("minigamereward");
			m_CatchRows = LoadRows("minigamecatch");

			Add<JPPacketMailBoxReceiveReq>(OnMailBoxReceive);
			Add<JPPacketAttendanceReq>(OnAttendance);
			Add<JPPacketDailyRewardReceiveReq>(OnDailyRewardReceive);
			Add<JPPacketDailyConnectionRewardReq>(OnDailyConnectionReward);
			Add<JPPacketAchievementReceiveReq>(OnAchievementReceive);
			Add<JPPacketEventAchievementCompleteReq>(OnEventAchievementComplete);
			Add<JPPacketEnterChatChannelReq>(OnEnterChatChannel);
			Add<JPPacketChatReq>(OnChat);
			Add<JPPacketFriendRecommendListReq>(OnFriendRecommendList);
			Add<JPPacketFriendInviteReq>(OnFriendInvite);
			Add<JPPacketFriendAcceptReq>(OnFriendAccept);
			Add<JPPacketFriendRemoveReq>(OnFriendRemove);
			Add<JPPacketFriendGiveReq>(OnFriendGive);
			Add<JPPacketFriendReceiveReq>(OnFriendReceive);
			Add<JPPacketLineFriendListReq>(OnLineFriendList);
			Add<JPPacketInviteLineFriendListReq>(OnInviteLineFriendList);
			Add<JPPacketLineFriendGiveReq>(OnLineFriendGive);
			Add<JPPacketInviteLineFriendReq>(OnInviteLineFriend);
			Add<JPPacketUserVisiteReq>(OnUserVisite);
			Add<JPPacketRankRecordReq>(OnRankRecord);
			Add<JPPacketEventItemBuyReq>(OnEventItemBuy);
			Add<JPPacketSpecialMissionRewardReq>(OnSpecialMissionReward);
			Add<JPPacketMiniGameEnterReq>(OnMiniGameEnter);
			Add<JPPacketMiniGameThrowReq>(OnMiniGameThrow);
		}

		// The readable source of a data sheet beside the binary ones (rows as name -> value).
		List<Dictionary<string, JsonElement>> LoadRows(string sheet)
		{
			List<Dictionary<string, JsonElement>> rows = new List<Dictionary<string, JsonElement>>();
			string billing = m_Settings.BillingFile();
			string dir = billing == null ? null : Path.GetDirectoryName(billing);
			string file = dir == null ? null : Path.Combine(dir, "..", "src", sheet + ".json");
			if (file == null || !File.Exists(file))
			{
				Log.Write("no " + sheet + " sheet at " + file);
				return rows;
			}
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			{
				foreach (JsonElement row in doc.RootElement.GetProperty("rows").EnumerateArray())
				{
					Dictionary<string, JsonElement> r = new Dictionary<string, JsonElement>();
					foreach (JsonProperty prop in row.EnumerateObject())
						r[prop.Name] = prop.Value.Clone();
					rows.Add(r);
				}
			}
			return rows;
		}

		static int Int(Dictionary<string, JsonElement> row, string name)
		{
			JsonElement v;
			return row.TryGetValue(name, out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0;
		}

		static long NowSeconds()
		{
			return DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
		}

		LobbyState Lobby(PlayerState p)
		{
			LobbyState l;
			if (!m_Lobby.TryGetValue(p, out l))
			{
				l = new LobbyState();
				m_Lobby.Add(p, l);
			}
			return l;
		}

		PlayerState FindByID(long accountUID)
		{
			foreach (PlayerState p in m_Players.Values)
				if (p.AccountID == accountUID.ToString())
					return p;
			return null;
		}

		PlayerState FindByName(string nick)
		{
			foreach (PlayerState p in m_Players.Values)
				if (!string.IsNullOrEmpty(nick) && p.NickName == nick)
					return p;
			return null;
		}

		// The lobby's part of the login pushes: mail, friends, achievement progress, daily rewards.
		void SendLobbyData(Session session, PlayerState p)
		{
			Lobby(p).Session = session;
			if (Lobby(p).ConnectedAt == 0)
				Lobby(p).ConnectedAt = NowSeconds();
			SendConnectionRewards(session, p);
			SendMails(session, Lobby(p).Mails, 0);
			SendFriends(session, p, null);
			SendAchievements(session, p);
			SendDailyRewards(session, p);
			SendEventGoods(session, p);
			SendSpecialMission(session, p);
		}

		// Gives the items: currencies and materials as pushes.
		void GiveItems(Session session, PlayerState p, IList<ITEM_BASE_DATA> items)
		{
			List<int> materials = new List<int>();
			foreach (ITEM_BASE_DATA item in items)
			{
				if (item.m_ItemTID == 0 || item.m_ItemCount == 0)
					continue;
				if (!Wallet.Give(p, item.m_ItemTID, item.m_ItemCount) && !materials.Contains(item.m_ItemTID))
					materials.Add(item.m_ItemTID);
			}
			SendCurrencies(session, p);
			SendPoints(session, p);
			if (materials.Count > 0)
				SendMaterials(session, p, materials);
		}

		static ITEM_BASE_DATA Item(int tid, int count)
		{
			ITEM_BASE_DATA item = new ITEM_BASE_DATA();
			item.m_ItemTID = tid;
			item.m_ItemCount = count;
			return item;
		}

		// ---------------------------------------------------------------- mail

		void AddMail(PlayerState p, EMailType type, string sender, string message, IList<ITEM_BASE_DATA> items)
		{
			MAIL_BOX_DATA mail = new MAIL_BOX_DATA();
			mail.m_UID = m_NextMailUID++;
			mail.m_MailType = (byte)type;
			mail.m_Sender = sender;
			mail.m_Message = message;
			mail.m_ItemTID = new int[9];
			mail.m_ItemCount = new int[9];
			for (int i = 0; i < items.Count && i < 9; i++)
			{
				mail.m_ItemTID[i] = items[i].m_ItemTID;
				mail.m_ItemCount[i] = items[i].m_ItemCount;
			}
			mail.m_RemoveTime = 7 * 24 * 3600;		// time left, as the client reads it
			Lobby(p).Mails.Add(mail);
		}

		// The mails (state 0 = kept, 1 = gone from the box), 20 a packet.
		static void SendMails(Session session, List<MAIL_BOX_DATA> mails, byte state)
		{
			JPPacketMailBoxListAck ack = new JPPacketMailBoxListAck();
			int n = 0;
			foreach (MAIL_BOX_DATA m in mails)
			{
				if (n == ack.m_Data.Length)
				{
					ack.m_DataCount = (short)n;
					session.Send(ack, 0, 0);
					ack = new JPPacketMailBoxListAck();
					n = 0;
				}
				MAIL_BOX_DATA d = m;
				d.m_State = state;
				ack.m_Data[n++] = d;
			}
			ack.m_DataCount = (short)n;
			session.Send(ack, 0, 0);
		}

		// One mail, or every mail (UID 0): its items are given and it leaves the box.
		void OnMailBoxReceive(Session session, JPPacket request, short callbackID)
		{
			JPPacketMailBoxReceiveReq req = (JPPacketMailBoxReceiveReq)request;
			PlayerState p = session.Player;
			List<MAIL_BOX_DATA> taken = new List<MAIL_BOX_DATA>();
			foreach (MAIL_BOX_DATA m in Lobby(p).Mails)
				if (req.m_MailBoxUID == 0 || m.m_UID == req.m_MailBoxUID)
					taken.Add(m);
			JPPacketMailBoxReceiveAck ack = new JPPacketMailBoxReceiveAck();
			ack.m_MailBoxUID = req.m_MailBoxUID;
			if (taken.Count == 0)
			{
				session.Send(ack, (short)EErrorType.EErrorType_NotExistRewardItem, callbackID);
				return;
			}
			List<ITEM_BASE_DATA> items = new List<ITEM_BASE_DATA>();
			foreach (MAIL_BOX_DATA m in taken)
			{
				Lobby(p).Mails.RemoveAll(x => x.m_UID == m.m_UID);
				for (int i = 0; i < m.m_ItemTID.Length; i++)
					if (m.m_ItemTID[i] != 0 && items.Count < ack.m_Data.Length)
						items.Add(Item(m.m_ItemTID[i], m.m_ItemCount[i]));
			}
			GiveItems(session, p, items);
			SendMails(session, taken, 1);
			for (int i = 0; i < items.Count; i++)
				ack.m_Data[i] = items[i];
			ack.m_DataCount = (short)items.Count;
			session.Send(ack, 0, callbackID);
		}

		// ---------------------------------------------------------------- attendance

		// The first request of a day counts the day and mails its reward (and the VIP reward of
		// that day when the player's VIP level reaches it).
		void OnAttendance(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = session.Player;
			LobbyState l = Lobby(p);
			JPPacketAttendanceAck ack = new JPPacketAttendanceAck();
			int month = 0;
			int lastDay = 0;
			foreach (Dictionary<string, JsonElement> r in m_AttendanceRows)
			{
				if (Int(r, "Type") != 2)
					continue;
				month = Int(r, "Month");
				lastDay = Math.Max(lastDay, Int(r, "Day"));
			}
			if (l.AttendanceLast.Date != Today() && l.AttendanceDays < lastDay)
			{
				l.AttendanceLast = Today();
				l.AttendanceDays++;
				List<ITEM_BASE_DATA> items = new List<ITEM_BASE_DATA>();
				foreach (Dictionary<string, JsonElement> r in m_AttendanceRows)
				{
					if (Int(r, "Type") != 2 || Int(r, "Month") != month || Int(r, "Day") != l.AttendanceDays)
						continue;
					items.Add(Item(Int(r, "ItemTID"), Int(r, "Count")));
					// The board shows a row with a VIP level as that day's VIP bonus too.
					if (Int(r, "LevelVIP") > 0 && p.VipLevel >= Int(r, "LevelVIP"))
						items.Add(Item(Int(r, "ItemTID"), Int(r, "Count")));
				}
				if (items.Count > 0)
				{
					AddMail(p, EMailType.EMailType_Normal, "GM", "Attendance day " + l.AttendanceDays, items);
					SendMails(session, l.Mails, 0);
				}
				ack.m_NowRecv = 1;
			}
			SendSevenDayAttendance(session, p, ack.m_NowRecv == 1);
			ack.m_AttendanceType = 0;
			ack.m_AttendanceDayCount = l.AttendanceDays;
			ack.m_Month = month;
			ack.m_LastDay = lastDay;
			session.Send(ack, 0, callbackID);
		}

		// The seven-day board (type 1 of its sheet, 3 rewards a day): a new attendance day within
		// the first seven gives that day's rewards.
		void SendSevenDayAttendance(Session session, PlayerState p, bool newDay)
		{
			LobbyState l = Lobby(p);
			JPPacketEventAttendanceAck ack = new JPPacketEventAttendanceAck();
			if (m_SevenDayRows.Count == 0)
				return;
			ack.m_RewardType = 1;
			foreach (Dictionary<string, JsonElement> r in m_SevenDayRows)
			{
				int day = Int(r, "Day");
				if (Int(r, "Type") != 1 || day < 1 || day > 7)
					continue;
				int n = 0;
				foreach (JsonElement it in r["Reward"].EnumerateArray())
					if (n < 3)
						ack.m_RewardItem[(day - 1) * 3 + n++] = Item(it.GetProperty("ID").GetInt32(), it.GetProperty("Count").GetInt32());
			}
			if (newDay && l.SevenDays < 7)
			{
				l.SevenDays++;
				List<ITEM_BASE_DATA> items = new List<ITEM_BASE_DATA>();
				for (int i = 0; i < 3; i++)
					items.Add(ack.m_RewardItem[(l.SevenDays - 1) * 3 + i]);
				GiveItems(session, p, items);
				ack.m_RecvFlag = 1;
			}
			ack.m_RecvCount = l.SevenDays;
			session.Send(ack, 0, 0);
		}

		// ---------------------------------------------------------------- daily rewards

		void SendDailyRewards(Session session, PlayerState p)
		{
			LobbyState l = Lobby(p);
			JPPacketDailyRewardDataAck ack = new JPPacketDailyRewardDataAck();
			long now = NowSeconds();
			for (int i = 0; i < 5; i++)
			{
				ack.m_DailyReward[i].m_RecvCount = l.DailyRecvCount[i];
				ack.m_DailyReward[i].m_RecvTime = Math.Max(0, l.DailyRecvTime[i] - now);
			}
			DateTime tomorrow = DateTime.Now.Date.AddDays(1);
			ack.m_DailyResetTime = (long)(tomorrow - DateTime.Now).TotalSeconds;
			session.Send(ack, 0, 0);
		}

		// A daily reward (time energy, monthly cards, VIP) of the data sheet: refused when its
		// count for the day is used up, its wait is not over, there is no monthly card (the card is
		// a real-money purchase, never paid here) or, for the VIP reward, VIP level 0.
		void OnDailyRewardReceive(Session session, JPPacket request, short callbackID)
		{
			JPPacketDailyRewardReceiveReq req = (JPPacketDailyRewardReceiveReq)request;
			PlayerState p = session.Player;
			LobbyState l = Lobby(p);
			JPPacketDailyRewardReceiveAck ack = new JPPacketDailyRewardReceiveAck();
			ack.m_DailyRewardType = req.m_DailyRewardType;
			int type = req.m_DailyRewardType;
			Dictionary<string, JsonElement> row = m_DailyRewardRows.Find(r => Int(r, "ID") == type);
			short error = 0;
			if (row == null || type < 0 || type >= 5)
				error = (short)EErrorType.EErrorType_NotExistRewardItem;
			else if (type == (int)EDailyRewardType.EDailyRewardType_MonthlyCard || type == (int)EDailyRewardType.EDailyRewardType_PremiumMonthlyCard)
				error = (short)EErrorType.EErrorType_NotExistRewardItem;
			else if (type == (int)EDailyRewardType.EDailyRewardType_VIP && p.VipLevel <= 0)
				error = (short)EErrorType.EErrorType_NotExistRewardItem;
			else if (l.DailyRecvCount[type] >= Int(row, "RecvPossibleCount") || l.DailyRecvTime[type] > NowSeconds())
				error = (short)EErrorType.EErrorType_NotExistRewardItem;
			if (error != 0)
			{
				session.Send(ack, error, callbackID);
				return;
			}
			List<ITEM_BASE_DATA> items = new List<ITEM_BASE_DATA>();
			foreach (JsonElement r in row["Reward"].EnumerateArray())
			{
				int tid = r.GetProperty("Type").GetInt32();
				if (tid != 0)
					items.Add(Item(tid, r.GetProperty("Count").GetInt32()));
			}
			l.DailyRecvCount[type]++;
			l.DailyRecvTime[type] = NowSeconds() + Int(row, "ReRecvTime");
			GiveItems(session, p, items);
			SendDailyRewards(session, p);
			for (int i = 0; i < items.Count && i < ack.m_Data.Length; i++)
				ack.m_Data[i] = items[i];
			ack.m_DataCount = (short)items.Count;
			session.Send(ack, 0, callbackID);
		}

		// Bit n: connection reward n (1-based) taken.
		static int ConnectionFlag(LobbyState l)
		{
			int flag = 0;
			foreach (int i in l.ConnectionRewards)
				flag |= 1 << i;
			return flag;
		}

		// The time connected so far (seconds) and the rewards taken.
		void SendConnectionRewards(Session session, PlayerState p)
		{
			LobbyState l = Lobby(p);
			JPPacketDailyConnectionRewardDataAck ack = new JPPacketDailyConnectionRewardDataAck();
			ack.m_DailyConnectionTime = (int)(NowSeconds() - l.ConnectedAt);
			ack.m_DailyConnectionFlag = ConnectionFlag(l);
			session.Send(ack, 0, 0);
		}

		// The connection reward of an index (1-based), once a day, when the player has been
		// connected for its time.
		void OnDailyConnectionReward(Session session, JPPacket request, short callbackID)
		{
			JPPacketDailyConnectionRewardReq req = (JPPacketDailyConnectionRewardReq)request;
			PlayerState p = session.Player;
			LobbyState l = Lobby(p);
			JPPacketDailyConnectionRewardAck ack = new JPPacketDailyConnectionRewardAck();
			int index = req.m_ConnectionRewardIndex;
			Dictionary<string, JsonElement> row = index >= 1 && index <= m_ConnectRewardRows.Count ? m_ConnectRewardRows[index - 1] : null;
			if (row == null || l.ConnectionRewards.Contains(index) || NowSeconds() - l.ConnectedAt < Int(row, "ReqTime"))
			{
				session.Send(ack, (short)EErrorType.EErrorType_NotExistRewardItem, callbackID);
				return;
			}
			l.ConnectionRewards.Add(index);
			List<ITEM_BASE_DATA> items = new List<ITEM_BASE_DATA>();
			foreach (KeyValuePair<string, JsonElement> kv in row)
			{
				if (kv.Value.ValueKind != JsonValueKind.Array)
					continue;
				foreach (JsonElement r in kv.Value.EnumerateArray())
				{
					if (r.ValueKind != JsonValueKind.Object)
						continue;
					int tid = 0, count = 0;
					foreach (JsonProperty prop in r.EnumerateObject())
					{
						if (prop.Value.ValueKind != JsonValueKind.Number)
							continue;
						if (prop.Name.EndsWith("TID") || prop.Name == "Type" || prop.Name == "ID")
							tid = prop.Value.GetInt32();
						else if (prop.Name == "Count")
							count = prop.Value.GetInt32();
					}
					if (tid != 0 && items.Count < ack.m_Data.Length)
						items.Add(Item(tid, count));
				}
			}
			GiveItems(session, p, items);
			ack.m_DailyConnectionFlag = ConnectionFlag(l);
			for (int i = 0; i < items.Count; i++)
				ack.m_Data[i] = items[i];
			session.Send(ack, 0, callbackID);
		}

		// ---------------------------------------------------------------- achievements

		// What the server sees of an achievement's progress: the count and its target. Hero counts
		// are counted against Value2 (heroes of at least rare or grade Value1), the others against
		// Value1; an event achievement is done once the client has reported it complete.
		int AchievementProgress(PlayerState p, Dictionary<string, JsonElement> row, out int max)
		{
			int value1 = Int(row, "Value1");
			max = value1;
			int count = 0;
			if (Int(row, "MainType") == (int)EAchievementMainType.EAchievementMainType_Event)
				return Lobby(p).EventAchievementsComplete.Contains(Int(row, "TID")) ? value1 : 0;
			switch ((EAchievementSubType)Int(row, "SubType"))
			{
			case EAchievementSubType.EAchievementSubType_UserLevel: return p.UserLevel;
			case EAchievementSubType.EAchievementSubType_RechargeGamePoint: return p.GamePointRechargeCount;
			case EAchievementSubType.EAchievementSubType_CharacterCount:
				max = Int(row, "Value2");
				return p.Heroes.Count;
			case EAchievementSubType.EAchievementSubType_CharacterRare:
				max = Int(row, "Value2");
				foreach (HeroState h in p.Heroes.Values)
					if (h.Rare >= value1)
						count++;
				return count;
			case EAchievementSubType.EAchievementSubType_CharacterGrade:
				max = Int(row, "Value2");
				foreach (HeroState h in p.Heroes.Values)
					if (h.Grade >= value1)
						count++;
				return count;
			}
			Lobby(p).AchievementCounts.TryGetValue(Int(row, "SubType"), out count);
			return count;
		}

		// The player's actions that achievements count, one each; the new progress goes to the
		// client.
		void CountAchievement(Session session, params EAchievementSubType[] types)
		{
			Dictionary<int, int> counts = Lobby(session.Player).AchievementCounts;
			foreach (EAchievementSubType type in types)
			{
				int n;
				counts.TryGetValue((int)type, out n);
				counts[(int)type] = n + 1;
			}
			SendAchievements(session, session.Player);
		}

		// The start of a story stage fight (with a friend's hero helping or not).
		void CountStageStartAchievements(Session session, long friendAccountUID)
		{
			if (friendAccountUID != 0)
				CountAchievement(session, EAchievementSubType.EAchievementSubType_DailyStageStart, EAchievementSubType.EAchievementSubType_FriendHelp);
			else
				CountAchievement(session, EAchievementSubType.EAchievementSubType_DailyStageStart);
		}

		// The end of a story stage fight: a play (of the day's too), one above normal difficulty
		// (the stage's World) and a won boss stage (every fifth, as the client finds them).
		void CountStageAchievements(Session session, int stageTID, bool won)
		{
			List<EAchievementSubType> types = new List<EAchievementSubType> { EAchievementSubType.EAchievementSubType_StagePlay, EAchievementSubType.EAchievementSubType_DailyStagePlay };
			JsonElement? stage = m_Tables.Find("stage", "Index", stageTID);
			if (stage != null && Tables.Int(stage.Value, "World") > (int)EDifficultyType.EDifficulty_Normal)
				types.Add(EAchievementSubType.EAchievementSubType_StagePlayHighDifficulty);
			if (won && stageTID % 5 == 0)
				types.Add(EAchievementSubType.EAchievementSubType_StageBossKill);
			CountAchievement(session, types.ToArray());
		}

		// The client reports an event achievement complete: it can then be claimed as the others.
		void OnEventAchievementComplete(Session session, JPPacket request, short callbackID)
		{
			int tid = ((JPPacketEventAchievementCompleteReq)request).m_EventAchievementTID;
			Dictionary<string, JsonElement> row = m_AchievementRows.Find(r => Int(r, "TID") == tid);
			short type = PacketCatalog.TypeCode<JPPacketEventAchievementCompleteReq>();
			if (row == null || Int(row, "MainType") != (int)EAchievementMainType.EAchievementMainType_Event)
			{
				Acks.SendEmpty(m_Catalog, session, type, callbackID, (short)EErrorType.EErrorType_NotExistAchievementData);
				return;
			}
			Lobby(session.Player).EventAchievementsComplete.Add(tid);
			SendAchievements(session, session.Player);
			Acks.SendEmpty(m_Catalog, session, type, callbackID);
		}

		// Per (main, sub) type the first achievement not yet claimed, in TID order.
		void SendAchievements(Session session, PlayerState p)
		{
			LobbyState l = Lobby(p);
			JPPacketAchievementDataAck ack = new JPPacketAchievementDataAck();
			Dictionary<long, Dictionary<string, JsonElement>> current = new Dictionary<long, Dictionary<string, JsonElement>>();
			Dictionary<long, Dictionary<string, JsonElement>> last = new Dictionary<long, Dictionary<string, JsonElement>>();
			List<Dictionary<string, JsonElement>> rows = new List<Dictionary<string, JsonElement>>(m_AchievementRows);
			rows.Sort((a, b) => Int(a, "TID").CompareTo(Int(b, "TID")));
			foreach (Dictionary<string, JsonElement> r in rows)
			{
				long key = ((long)Int(r, "MainType") << 32) | (uint)Int(r, "SubType");
				last[key] = r;
				if (!current.ContainsKey(key) && !l.AchievementsDone.Contains(Int(r, "TID")))
					current[key] = r;
			}
			int n = 0;
			foreach (KeyValuePair<long, Dictionary<string, JsonElement>> kv in last)
			{
				if (n == ack.m_Data.Length)
					break;
				Dictionary<string, JsonElement> r;
				bool allDone = !current.TryGetValue(kv.Key, out r);
				if (allDone)
					r = kv.Value;
				ACHIEVEMENT_DATA d = new ACHIEVEMENT_DATA();
				d.m_MainType = Int(r, "MainType");
				d.m_SubType = Int(r, "SubType");
				d.m_CurrentTID = allDone ? 0 : Int(r, "TID");
				int max;
				d.m_TotalValue = AchievementProgress(p, r, out max);
				d.m_CurrentMax = max;
				d.m_CurrentCount = Math.Min(d.m_TotalValue, d.m_CurrentMax);
				ack.m_Data[n++] = d;
			}
			ack.m_DataCount = (short)n;
			session.Send(ack, 0, 0);
		}

		// A claim of a completed achievement: its items, then the next one of its type.
		void OnAchievementReceive(Session session, JPPacket request, short callbackID)
		{
			JPPacketAchievementReceiveReq req = (JPPacketAchievementReceiveReq)request;
			PlayerState p = session.Player;
			LobbyState l = Lobby(p);
			JPPacketAchievementReceiveAck ack = new JPPacketAchievementReceiveAck();
			Dictionary<string, JsonElement> row = m_AchievementRows.Find(r => Int(r, "TID") == req.m_AchievementTID);
			short error = 0;
			int max;
			if (row == null)
				error = (short)EErrorType.EErrorType_NotExistAchievementData;
			else if (l.AchievementsDone.Contains(req.m_AchievementTID))
				error = (short)EErrorType.EErrorType_WrongAchievement;
			else if (AchievementProgress(p, row, out max) < max)
				error = (short)EErrorType.EErrorType_NotCompleteAchievement;
			if (error != 0)
			{
				session.Send(ack, error, callbackID);
				return;
			}
			l.AchievementsDone.Add(req.m_AchievementTID);
			List<ITEM_BASE_DATA> items = new List<ITEM_BASE_DATA>();
			for (int i = 1; i <= 2; i++)
				if (Int(row, "ItemTID" + i) != 0)
					items.Add(Item(Int(row, "ItemTID" + i), Int(row, "ItemCount" + i)));
			GiveItems(session, p, items);
			SendAchievements(session, p);
			for (int i = 0; i < items.Count; i++)
				ack.m_Data[i] = items[i];
			ack.m_DataCount = (short)items.Count;
			session.Send(ack, 0, callbackID);
		}

		// ---------------------------------------------------------------- chat

		void OnEnterChatChannel(Session session, JPPacket request, short callbackID)
		{
			JPPacketEnterChatChannelReq req = (JPPacketEnterChatChannelReq)request;
			LobbyState l = Lobby(session.Player);
			l.Session = session;
			l.ChatChannel = Math.Max(1, Math.Min(9999, (int)req.m_Channel));
			JPPacketEnterChatChannelAck ack = new JPPacketEnterChatChannelAck();
			ack.m_Language = req.m_Language;
			ack.m_Channel = (short)l.ChatChannel;
			session.Send(ack, 0, callbackID);
		}

		// A line goes back to the sender as the reply and to the other players of its channel.
		void OnChat(Session session, JPPacket request, short callbackID)
		{
			JPPacketChatReq req = (JPPacketChatReq)request;
			PlayerState p = session.Player;
			JPPacketChatAck ack = new JPPacketChatAck();
			ack.m_ChatType = req.m_ChatType;
			ack.m_NickName = p.NickName;
			ack.m_Message = req.m_Message;
			foreach (HeroState h in p.Heroes.Values)
				if (h.PlaySlot[(int)EPlaySlotType.EPlaySlotType_Stage] == 1)
					ack.m_LeaderTID = h.TID;
			int channel = Lobby(p).ChatChannel;
			foreach (KeyValuePair<PlayerState, LobbyState> kv in m_Lobby)
			{
				if (kv.Key == p || kv.Value.Session == null || kv.Value.Session.IsClosed || kv.Value.ChatChannel != channel)
					continue;
				kv.Value.Session.Send(ack, 0, 0);
			}
			session.Send(ack, 0, callbackID);
		}

		// ---------------------------------------------------------------- friends

		FRIEND_DATA MakeFriendData(PlayerState other, FriendLink link)
		{
			FRIEND_DATA d = new FRIEND_DATA();
			long uid;
			long.TryParse(other.AccountID, out uid);
			d.m_AccountUID = uid;
			d.m_UserLevel = other.UserLevel;
			d.m_NickName = other.NickName;
			d.m_LeaderSlot = new DB_CHARACTER_DATA();
			foreach (HeroState h in other.Heroes.Values)
			{
				if (h.PlaySlot[(int)EPlaySlotType.EPlaySlotType_Stage] == 1)
					d.m_LeaderSlot = other.HeroData(h);
			}
			if (link != null)
			{
				d.m_State = link.State;
				d.m_RecvGivePoint = link.RecvGivePoint;
				d.m_GiveTime = (byte)(link.GiveFlag == 0 ? 1 : 0);	// the client reads it as "a gift can be sent now"
			}
			return d;
		}

		// The player's friend list (or only the given accounts), 30 a packet.
		void SendFriends(Session session, PlayerState p, ICollection<string> only)
		{
			JPPacketFriendDataAck ack = new JPPacketFriendDataAck();
			int n = 0;
			foreach (KeyValuePair<string, FriendLink> kv in Lobby(p).Friends)
			{
				if (only != null && !only.Contains(kv.Key))
					continue;
				PlayerState other = null;
				foreach (PlayerState o in m_Players.Values)
					if (o.AccountID == kv.Key)
						other = o;
				if (other == null)
					continue;
				if (n == ack.m_Data.Length)
				{
					ack.m_DataCount = (short)n;
					session.Send(ack, 0, 0);
					ack = new JPPacketFriendDataAck();
					n = 0;
				}
				ack.m_Data[n++] = MakeFriendData(other, kv.Value);
			}
			ack.m_DataCount = (short)n;
			session.Send(ack, 0, 0);
		}

		// The other account's list changed: it hears of it at once when it is on.
		void PushFriends(PlayerState other, PlayerState about)
		{
			LobbyState l = Lobby(other);
			if (l.Session != null && !l.Session.IsClosed && l.Session.Player == other)
				SendFriends(l.Session, other, new List<string> { about.AccountID });
		}

		// Accounts of this server with a name that are not on the player's list yet.
		void OnFriendRecommendList(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = session.Player;
			JPPacketFriendRecommendListAck ack = new JPPacketFriendRecommendListAck();
			int n = 0;
			foreach (PlayerState o in m_Players.Values)
			{
				if (o == p || string.IsNullOrEmpty(o.NickName) || Lobby(p).Friends.ContainsKey(o.AccountID) || n == ack.m_Data.Length)
					continue;
				ack.m_Data[n++] = MakeFriendData(o, null);
			}
			ack.m_DataCount = (short)n;
			session.Send(ack, 0, callbackID);
		}

		void OnFriendInvite(Session session, JPPacket request, short callbackID)
		{
			JPPacketFriendInviteReq req = (JPPacketFriendInviteReq)request;
			PlayerState p = session.Player;
			PlayerState o = FindByName(req.m_FriendNickName);
			short error = 0;
			if (o == null)
				error = (short)EErrorType.EErrorType_CannotFindUser;
			else if (o == p)
				error = (short)EErrorType.EErrorType_CannotInviteUser;
			else if (Lobby(p).Friends.ContainsKey(o.AccountID))
				error = (short)EErrorType.EErrorType_AlreadyInviteUser;
			if (error != 0)
			{
				Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketFriendInviteReq>(), callbackID, error);
				return;
			}
			Lobby(p).Friends[o.AccountID] = new FriendLink { State = (byte)EFriendState.EFriendState_Invite };
			Lobby(o).Friends[p.AccountID] = new FriendLink { State = (byte)EFriendState.EFriendState_Accept };
			SendFriends(session, p, new List<string> { o.AccountID });
			PushFriends(o, p);
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketFriendInviteReq>(), callbackID);
		}

		void OnFriendAccept(Session session, JPPacket request, short callbackID)
		{
			JPPacketFriendAcceptReq req = (JPPacketFriendAcceptReq)request;
			PlayerState p = session.Player;
			PlayerState o = FindByID(req.m_FriendAccountUID);
			JPPacketFriendAcceptAck ack = new JPPacketFriendAcceptAck();
			ack.m_FriendAccountUID = req.m_FriendAccountUID;
			FriendLink link;
			if (o == null || !Lobby(p).Friends.TryGetValue(o.AccountID, out link) || link.State != (byte)EFriendState.EFriendState_Accept)
			{
				session.Send(ack, (short)EErrorType.EErrorType_Friend, callbackID);
				return;
			}
			link.State = (byte)EFriendState.EFriendState_Complete;
			Lobby(o).Friends[p.AccountID] = new FriendLink { State = (byte)EFriendState.EFriendState_Complete };
			PushFriends(o, p);
			session.Send(ack, 0, callbackID);
		}

		// Drops a friend, an invitation or a request, on both sides.
		void OnFriendRemove(Session session, JPPacket request, short callbackID)
		{
			JPPacketFriendRemoveReq req = (JPPacketFriendRemoveReq)request;
			PlayerState p = session.Player;
			PlayerState o = FindByID(req.m_FriendAccountUID);
			JPPacketFriendRemoveAck ack = new JPPacketFriendRemoveAck();
			ack.m_FriendAccountUID = req.m_FriendAccountUID;
			if (o == null || !Lobby(p).Friends.Remove(o.AccountID))
			{
				session.Send(ack, (short)EErrorType.EErrorType_Friend, callbackID);
				return;
			}
			Lobby(o).Friends.Remove(p.AccountID);
			LobbyState ol = Lobby(o);
			if (ol.Session != null && !ol.Session.IsClosed && ol.Session.Player == o)
			{
				JPPacketFriendRemoveAck push = new JPPacketFriendRemoveAck();
				long.TryParse(p.AccountID, out push.m_FriendAccountUID);
				ol.Session.Send(push, 0, 0);
			}
			session.Send(ack, 0, callbackID);
		}

		// Friend points to a friend, once a day each.
		void OnFriendGive(Session session, JPPacket request, short callbackID)
		{
			JPPacketFriendGiveReq req = (JPPacketFriendGiveReq)request;
			PlayerState p = session.Player;
			PlayerState o = FindByID(req.m_FriendAccountUID);
			JPPacketFriendGiveAck ack = new JPPacketFriendGiveAck();
			ack.m_FriendAccountUID = req.m_FriendAccountUID;
			FriendLink link, back;
			if (o == null || !Lobby(p).Friends.TryGetValue(o.AccountID, out link) || link.State != (byte)EFriendState.EFriendState_Complete
				|| !Lobby(o).Friends.TryGetValue(p.AccountID, out back))
			{
				session.Send(ack, (short)EErrorType.EErrorType_Friend, callbackID);
				return;
			}
			if (link.GiveFlag != 0)
			{
				session.Send(ack, (short)EErrorType.EErrorType_FriendSocialPoint, callbackID);
				return;
			}
			link.GiveFlag = 1;
			back.RecvGivePoint += FriendGivePoint;
			PushFriends(o, p);
			CountAchievement(session, EAchievementSubType.EAchievementSubType_FriendGive);
			session.Send(ack, 0, callbackID);	// m_GiveFlag 0: no more gifts to this friend today
		}

		// Collects the points a friend has sent.
		void OnFriendReceive(Session session, JPPacket request, short callbackID)
		{
			JPPacketFriendReceiveReq req = (JPPacketFriendReceiveReq)request;
			PlayerState p = session.Player;
			PlayerState o = FindByID(req.m_FriendAccountUID);
			JPPacketFriendReceiveAck ack = new JPPacketFriendReceiveAck();
			ack.m_FriendAccountUID = req.m_FriendAccountUID;
			FriendLink link;
			if (o == null || !Lobby(p).Friends.TryGetValue(o.AccountID, out link) || link.RecvGivePoint <= 0)
			{
				session.Send(ack, (short)EErrorType.EErrorType_FriendSocialPoint, callbackID);
				return;
			}
			GiveItems(session, p, new List<ITEM_BASE_DATA> { Item(2006, link.RecvGivePoint) });
			link.RecvGivePoint = 0;
			session.Send(ack, 0, callbackID);
		}

		// The LINE friends of the player: a guest sign-in (the only one the LINE stand-in makes)
		// has none, so both lists come empty and whole, and a gift or an invitation names no friend.
		void OnLineFriendList(Session session, JPPacket request, short callbackID)
		{
			JPPacketLineFriendListAck ack = new JPPacketLineFriendListAck();
			ack.m_Flag = (int)MODE.RESET | (int)MODE.UPDATE;
			session.Send(ack, 0, callbackID);
		}

		void OnInviteLineFriendList(Session session, JPPacket request, short callbackID)
		{
			JPPacketInviteLineFriendListAck ack = new JPPacketInviteLineFriendListAck();
			ack.m_Flag = (int)MODE.RESET | (int)MODE.UPDATE;
			session.Send(ack, 0, callbackID);
		}

		void OnLineFriendGive(Session session, JPPacket request, short callbackID)
		{
			JPPacketLineFriendGiveAck ack = new JPPacketLineFriendGiveAck();
			ack.m_FriendAccountID = ((JPPacketLineFriendGiveReq)request).m_FriendAccountID;
			session.Send(ack, (short)EErrorType.EErrorType_CannotFindUser, callbackID);
		}

		void OnInviteLineFriend(Session session, JPPacket request, short callbackID)
		{
			JPPacketInviteLineFriendAck ack = new JPPacketInviteLineFriendAck();
			ack.m_FriendAccountID = ((JPPacketInviteLineFriendReq)request).m_FriendAccountID;
			session.Send(ack, (short)EErrorType.EErrorType_CannotFindUser, callbackID);
		}

		// ---------------------------------------------------------------- visit

		// Another account's heroes (pushed first), then its profile.
		void OnUserVisite(Session session, JPPacket request, short callbackID)
		{
			JPPacketUserVisiteReq req = (JPPacketUserVisiteReq)request;
			PlayerState o = FindByName(req.m_NickName);
			JPPacketUserVisiteAck ack = new JPPacketUserVisiteAck();
			if (o == null && FindRival(req.m_NickName) >= 0)
			{
				VisitRival(session, FindRival(req.m_NickName), callbackID);
				return;
			}
			if (o == null)
			{
				session.Send(ack, (short)EErrorType.EErrorType_CannotFindUser, callbackID);
				return;
			}
			JPPacketUserCharacterAck heroes = new JPPacketUserCharacterAck();
			int n = 0;
			foreach (HeroState h in o.Heroes.Values)
				if (n < heroes.m_Data.Length)
					heroes.m_Data[n++] = o.HeroData(h);
			heroes.m_DataCount = (short)n;
			session.Send(heroes, 0, 0);
			ack.m_UserLevel = o.UserLevel;
			ack.m_UserNickName = o.NickName;
			ack.m_GuildName = o.Guild != null ? o.Guild.Name : string.Empty;
			ack.m_ArenaRank = MakeArenaMine(o).m_ArenaRank;
			session.Send(ack, 0, callbackID);
		}

		// ---------------------------------------------------------------- ranking

		// The class of each power board by class (41 warrior, 42 crusader, 43 sorcerer, 44
		// assassin, 45 priest, as the ranking screen's tabs name them), an ECharacterJob.
		static readonly int[] s_PowerBoardJobs = { 1, 2, 4, 3, 5 };

		// A DataManager of the server's own (never the client's Instance()), holding the hero rows
		// and growth potentials of the data, for the client's own count of a hero's power.
		DataManager m_PowerData;

		DataManager PowerData()
		{
			if (m_PowerData == null)
			{
				m_PowerData = new DataManager();
				foreach (JsonElement row in m_Tables.Rows("character"))
				{
					CharacterData ch = new CharacterData();
					ch.iJobType = Tables.Int(row, "JobType");
					ch.iTear = Tables.Int(row, "Tear");
					for (int i = 0; i < 9; i++)
						ch.iStatBaseValue[i] = Tables.Int(row, "StatBase", i);
					JsonElement skills;
					if (row.TryGetProperty("Skill", out skills))
						for (int i = 0; i < Math.Min(8, skills.GetArrayLength()); i++)
							ch.iSkillUseGrade[i] = Tables.Int(skills[i], "UseGrade");
					m_PowerData.m_CharacterDic[Tables.Int(row, "ID")] = ch;
				}
				List<JsonElement> poten = m_Tables.Rows("upcharacterpotential");
				UpCharacterpotential up = m_PowerData.m_pChUpPotential;
				float[][] into = { up.m_fTearPoten, up.m_fUpRarePoten, up.m_fUpGradePoten };
				for (int r = 0; r < into.Length && r < poten.Count; r++)
					for (int i = 0; i < into[r].Length; i++)
						into[r][i] = Tables.Int(poten[r], "Value", i) * 0.0001f;
				if (poten.Count > 3)
					up.m_fUpLevelPoten = Tables.Int(poten[3], "Value", 0) * 0.0001f;
			}
			return m_PowerData;
		}

		// The power of a party: each hero as the client's DataManager.CalcPower counts it from its
		// level, grade, rarity and skills (the stand-in counts no items; an empty place counts none).
		int PartyPower(IEnumerable<DB_CHARACTER_DATA> party)
		{
			DataManager d = PowerData();
			int power = 0;
			foreach (DB_CHARACTER_DATA h in party)
			{
				CharacterData ch = d.GetCharacterData(h.m_TID);
				int[] stat = new int[9];
				if (d.SetOriginStat(stat, ch, null, h.m_Grade, h.m_Rare, h.m_Level, 0, 0, 0))
					power += d.GetPowerValue(stat, null, h.m_Level, h.m_Rare, h.m_Grade, d.GetSkillLevelCount(h.m_SkillLevel, h.m_Grade, ch));
			}
			return power;
		}

		// The power of one of the player's parties (the story party's unless named).
		int PartyPower(PlayerState p, EPlaySlotType slot = EPlaySlotType.EPlaySlotType_Stage)
		{
			return PartyPower(p.Heroes.Values.Where(h => h.PlaySlot[(int)slot] != 0).Select(p.HeroData));
		}

		// The named accounts of this server, 20 a page (a later page starts with the last record
		// of the page before, as the client reads it). The arena rank board (type 1) counts the
		// arena rank, the first rank first; the other arena boards (2..7) count the arena wins (odd
		// types 3, 5, 7: losses) the mode rules keep; the power boards (40..45) count the party
		// power, those by class (41..45) only of the players whose leader is of that class.
		void OnRankRecord(Session session, JPPacket request, short callbackID)
		{
			JPPacketRankRecordReq req = (JPPacketRankRecordReq)request;
			bool arena = req.m_RankType < 40;
			int job = req.m_RankType > 40 && req.m_RankType <= 45 ? s_PowerBoardJobs[req.m_RankType - 41] : 0;
			List<PlayerState> players = new List<PlayerState>();
			foreach (PlayerState o in m_Players.Values)
				if (!string.IsNullOrEmpty(o.NickName) && (job == 0 || PowerData().GetCharacterData(MakeFriendData(o, null).m_LeaderSlot.m_TID)?.iJobType == job))
					players.Add(o);
			bool losses = arena && req.m_RankType > 1 && req.m_RankType % 2 == 1;
			Func<PlayerState, int> count = o => !arena ? PartyPower(o) : req.m_RankType == 1 ? MakeArenaMine(o).m_ArenaRank : (losses ? Modes(o).ArenaLose : Modes(o).ArenaWin);
			Dictionary<PlayerState, int> counts = players.ToDictionary(o => o, count);
			players.Sort((a, b) => req.m_RankType == 1 ? counts[a].CompareTo(counts[b]) : counts[b].CompareTo(counts[a]));

			JPPacketRankRecordAck ack = new JPPacketRankRecordAck();
			ack.m_RankType = req.m_RankType;
			ack.m_Page = Math.Max(1, req.m_Page);
			int first = ack.m_Page == 1 ? 0 : (ack.m_Page - 1) * ack.m_RankRecord.Length - 1;
			int n = 0;
			for (int i = first; i < players.Count && n < ack.m_RankRecord.Length; i++)
			{
				PlayerState o = players[i];
				RANKRECORD r = new RANKRECORD();
				r.m_Rank = i + 1;
				r.m_NickName = o.NickName;
				r.m_Level = o.UserLevel;
				r.m_Count = counts[o];
				r.m_LeaderSlot = MakeFriendData(o, null).m_LeaderSlot;
				ack.m_RankRecord[n++] = r;
			}
			ack.m_DataCount = n;
			session.Send(ack, 0, callbackID);
		}

		// ---------------------------------------------------------------- event coin shop

		// The goods of the running events (the event sheet) with what the player has bought of
		// each (goods index as the TID, bought count as the count).
		void SendEventGoods(Session session, PlayerState p)
		{
			LobbyState l = Lobby(p);
			JPPacketEventAck ack = new JPPacketEventAck();
			List<int> events = new List<int>();
			foreach (Dictionary<string, JsonElement> r in m_EventGoodsRows)
				if (!events.Contains(Int(r, "EventIndex")) && events.Count < ack.m_EventItem.Length)
					events.Add(Int(r, "EventIndex"));
			for (int e = 0; e < events.Count; e++)
			{
				EVENT_ITEM_DATA d = new EVENT_ITEM_DATA();
				d.m_EventID = events[e];
				d.m_Item = new ITEM_BASE_DATA[10];
				int n = 0;
				foreach (Dictionary<string, JsonElement> r in m_EventGoodsRows)
				{
					if (Int(r, "EventIndex") != events[e] || n == d.m_Item.Length)
						continue;
					int bought;
					l.EventGoodsBought.TryGetValue(((long)events[e] << 32) | (uint)Int(r, "GoodsIndex"), out bought);
					d.m_Item[n++] = Item(Int(r, "GoodsIndex"), bought);
				}
				ack.m_EventItem[e] = d;
			}
			ack.m_EventCount = events.Count;
			session.Send(ack, 0, 0);
		}

		// One of the goods for the event's coins, up to its buy count.
		void OnEventItemBuy(Session session, JPPacket request, short callbackID)
		{
			JPPacketEventItemBuyReq req = (JPPacketEventItemBuyReq)request;
			PlayerState p = session.Player;
			LobbyState l = Lobby(p);
			JPPacketEventItemBuyAck ack = new JPPacketEventItemBuyAck();
			Dictionary<string, JsonElement> row = m_EventGoodsRows.Find(r => Int(r, "EventIndex") == req.m_EventID && Int(r, "GoodsIndex") == req.m_ItemIdx);
			long key = ((long)req.m_EventID << 32) | (uint)req.m_ItemIdx;
			int bought;
			l.EventGoodsBought.TryGetValue(key, out bought);
			short error = 0;
			if (row == null)
				error = (short)EErrorType.EErrorType_NotExistShopItem;
			else if (bought >= Int(row, "BuyCount"))
				error = (short)EErrorType.EErrorType_AlreadyBuyShopItem;
			else
				error = Wallet.Pay(p, Int(row, "SellTID"), Int(row, "Price"));
			if (error != 0)
			{
				session.Send(ack, error, callbackID);
				return;
			}
			l.EventGoodsBought[key] = bought + 1;
			ITEM_BASE_DATA item = Item(Int(row, "ItemTID"), Int(row, "Number"));
			GiveItems(session, p, new List<ITEM_BASE_DATA> { item });
			if (!Wallet.IsCurrency(Int(row, "SellTID")))
				SendMaterials(session, p, new List<int> { Int(row, "SellTID") });
			SendEventGoods(session, p);
			ack.m_Data[0] = item;
			session.Send(ack, 0, callbackID);
		}

		// ---------------------------------------------------------------- new-year board game

		// Material the throws are paid with (4 a throw), and the board's boxes.
		const int MiniGameToken = 3660;
		const int MiniGameThrowCost = 4;
		const int MiniGameBoxes = 16;

		void SendMiniGame(Session session, PlayerState p)
		{
			JPPacketMiniGameDataAck ack = new JPPacketMiniGameDataAck();
			ack.m_Data = Lobby(p).MiniGame;
			ack.m_ResetTime = (long)(DateTime.Now.Date.AddDays(1) - DateTime.Now).TotalSeconds;
			session.Send(ack, 0, 0);
		}

		void OnMiniGameEnter(Session session, JPPacket request, short callbackID)
		{
			SendMiniGame(session, session.Player);
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketMiniGameEnterReq>(), callbackID);
		}

		static ITEM_BASE_DATA[] RowItems(Dictionary<string, JsonElement> row)
		{
			ITEM_BASE_DATA[] items = new ITEM_BASE_DATA[5];
			JsonElement list;
			if (row != null && row.TryGetValue("Item", out list))
			{
				int n = 0;
				foreach (JsonElement r in list.EnumerateArray())
					if (n < items.Length)
						items[n++] = Item(r.GetProperty("ItemTID").GetInt32(), r.GetProperty("Count").GetInt32());
			}
			return items;
		}

		// A throw: the player's piece moves 1..5 boxes (a lap back at box 0 counts a finish and
		// gives that finish's reward), takes the reward of the box it lands on once, then the
		// rival's piece moves; a piece landing on the other sends it back to box 0 (catching the
		// rival gives a catch reward, a caught player loses the tokens of the catch sheet).
		void OnMiniGameThrow(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = session.Player;
			LobbyState l = Lobby(p);
			JPPacketMiniGameThrowAck ack = new JPPacketMiniGameThrowAck();
			short error = Wallet.Pay(p, MiniGameToken, MiniGameThrowCost);
			if (error != 0)
			{
				session.Send(ack, error, callbackID);
				return;
			}
			MINIGAME_DATA g = l.MiniGame;
			List<MINIGAME_ACTION_DATA> actions = new List<MINIGAME_ACTION_DATA>();
			List<ITEM_BASE_DATA> gained = new List<ITEM_BASE_DATA>();

			MINIGAME_ACTION_DATA move = new MINIGAME_ACTION_DATA();
			move.m_ActionType = (byte)EMiniGameActionType.EMiniGameActionType_UserMove;
			move.m_DiceValue = m_BoardDice.Next(1, 6);
			move.m_Item = new ITEM_BASE_DATA[5];
			int pos = g.m_UserPos + move.m_DiceValue;
			bool finished = pos >= MiniGameBoxes;
			g.m_UserPos = pos % MiniGameBoxes;
			move.m_MovePos = g.m_UserPos;
			if (g.m_UserPos != 0 && g.m_UserPos == g.m_EnemyPos)
			{
				// Catching the rival gives the first catch reward (shown with the catch).
				move.m_bCatch = 1;
				move.m_TargetPos = 0;
				g.m_EnemyPos = 0;
				if (m_CatchRows.Count > 0)
				{
					move.m_Item = RowItems(m_CatchRows[0]);
					gained.AddRange(move.m_Item);
				}
			}
			actions.Add(move);

			// Box n's reward is the n-th row of the board sheet, as the client lays them out.
			Dictionary<string, JsonElement> box = g.m_UserPos < m_BoardRows.Count ? m_BoardRows[g.m_UserPos] : null;
			if (box != null && (g.m_Reward & (1 << g.m_UserPos)) == 0)
			{
				g.m_Reward |= 1 << g.m_UserPos;
				MINIGAME_ACTION_DATA reward = new MINIGAME_ACTION_DATA();
				reward.m_ActionType = (byte)EMiniGameActionType.EMiniGameActionType_BoardReward;
				reward.m_MovePos = g.m_UserPos;
				reward.m_Item = RowItems(box);
				gained.AddRange(reward.m_Item);
				actions.Add(reward);
			}
			if (finished)
			{
				g.m_FinishCount++;
				g.m_Reward = 0;
				Dictionary<string, JsonElement> lap = m_FinishRows.Find(r => Int(r, "FinishCount") == g.m_FinishCount);
				if (lap != null)
				{
					MINIGAME_ACTION_DATA reward = new MINIGAME_ACTION_DATA();
					reward.m_ActionType = (byte)EMiniGameActionType.EMiniGameActionType_FinishReward;
					reward.m_Item = RowItems(lap);
					gained.AddRange(reward.m_Item);
					actions.Add(reward);
				}
			}

			MINIGAME_ACTION_DATA rival = new MINIGAME_ACTION_DATA();
			rival.m_ActionType = (byte)EMiniGameActionType.EMiniGameActionType_EnemyMove;
			rival.m_DiceValue = m_BoardDice.Next(1, 6);
			rival.m_Item = new ITEM_BASE_DATA[5];
			g.m_EnemyPos = (g.m_EnemyPos + rival.m_DiceValue) % MiniGameBoxes;
			rival.m_MovePos = g.m_EnemyPos;
			if (g.m_EnemyPos != 0 && g.m_EnemyPos == g.m_UserPos)
			{
				rival.m_bCatch = 1;
				rival.m_TargetPos = 0;
				g.m_UserPos = 0;
				// The move carries the catch sheet's loss, which the client takes and shows.
				Dictionary<string, JsonElement> caught = m_CatchRows.Count > 1 ? m_CatchRows[1] : null;
				rival.m_Item = RowItems(caught);
				int lose = caught == null ? 0 : rival.m_Item[0].m_ItemCount;
				p.AddMaterial(MiniGameToken, -Math.Min(lose, p.GetMaterial(MiniGameToken)));
			}
			actions.Add(rival);

			l.MiniGame = g;
			GiveItems(session, p, gained);
			SendMaterials(session, p, new List<int> { MiniGameToken });
			for (int i = 0; i < actions.Count && i < ack.m_ActionData.Length; i++)
				ack.m_ActionData[i] = actions[i];
			ack.m_ActionDataCount = Math.Min(actions.Count, ack.m_ActionData.Length);
			session.Send(ack, 0, callbackID);
		}

		// ---------------------------------------------------------------- special missions

		// The first special mission not yet claimed (0 when none is left), and its progress: for
		// the stage missions (type 1, "clear stage N") the highest stage cleared.
		Dictionary<string, JsonElement> CurrentSpecialMission(PlayerState p, out int value)
		{
			value = 0;
			Dictionary<string, JsonElement> row = m_SpecialMissionRows.Find(r => !Lobby(p).SpecialMissionsDone.Contains(Int(r, "ID")));
			if (row != null && Int(row, "Type") == 1)
				foreach (KeyValuePair<int, StageState> kv in p.Stages)
					if (kv.Value.Score > 0 && kv.Key > value)
						value = kv.Key;
			return row;
		}

		void SendSpecialMission(Session session, PlayerState p)
		{
			int value;
			Dictionary<string, JsonElement> row = CurrentSpecialMission(p, out value);
			JPPacketSpecialMissionDataAck ack = new JPPacketSpecialMissionDataAck();
			ack.m_Data.m_Idx = row == null ? 0 : Int(row, "ID");
			ack.m_Data.m_Value = value;
			session.Send(ack, 0, 0);
		}

		// The running mission's reward once its goal (the first Req value) is reached.
		void OnSpecialMissionReward(Session session, JPPacket request, short callbackID)
		{
			JPPacketSpecialMissionRewardReq req = (JPPacketSpecialMissionRewardReq)request;
			PlayerState p = session.Player;
			JPPacketSpecialMissionRewardAck ack = new JPPacketSpecialMissionRewardAck();
			int value;
			Dictionary<string, JsonElement> row = CurrentSpecialMission(p, out value);
			int goal = row == null ? 0 : row["Req"].EnumerateArray().First().GetInt32();
			if (row == null || Int(row, "ID") != req.m_iSpecialMissionIdx || value < goal)
			{
				session.Send(ack, (short)EErrorType.EErrorType_NotCompleteAchievement, callbackID);
				return;
			}
			Lobby(p).SpecialMissionsDone.Add(Int(row, "ID"));
			ack.m_Reward = Item(Int(row, "ItemID"), Int(row, "ItemCount"));
			GiveItems(session, p, new List<ITEM_BASE_DATA> { ack.m_Reward });
			SendSpecialMission(session, p);
			session.Send(ack, 0, callbackID);
		}
	}
}
