// Stand-in for the game's game server: the modes that fight outside the story (arena, dungeons,
// raids, conquest, explore, guild war, world arena, event dungeons). Each mode's enter, start and
// end requests get the plain data the client shows and fights with: rivals and their rosters
// made from the playable heroes of the data, the open dungeons and raids, entry counts, the
// rankings (the rivals and the player) and the records of the fights fought; entries and waits
// are bought at their billing rows. The stand-in sees no fight: an end counts as the client
// reports it (arena, explore; an arena end moves the score) or as cleared (conquest floors, event
// stages, dungeons, guild war attacks); dungeons give their drops, dungeons and event stages
// experience.
using System;
using System.Collections.Generic;

namespace StandInServer
{
	// What one player's modes keep between requests.
	public class ModeState
	{
		// The world arena's daily coins (one a fight).
		public const int WORLD_ARENA_COINS = 5;
		// The arena score of a new account, and what a won and a lost fight move it by (no table
		// names them).
		public const int ARENA_SCORE = 800;
		public const int ARENA_WIN_SCORE = 60;
		public const int ARENA_LOSE_SCORE = 30;

		public int ArenaCount;
		// The day's buys of arena entries and world arena coins.
		public int ArenaTicketBuys;
		public int WorldArenaCoinBuys;
		public int ArenaWin;
		public int ArenaLose;
		public int ArenaScore = ARENA_SCORE;
		public long ArenaNextTime;			// when the wait after a fight ends (seconds)
		public HashSet<int> ArenaRevenged = new HashSet<int>();
		// The fights fought and defended (their time as NowSeconds) and the rival of the fight
		// started last.
		public List<ARENA_RECORD_DATA> ArenaRecords = new List<ARENA_RECORD_DATA>();
		public string ArenaRival;
		public int DailyDungeonPlays;
		public int[] DungeonPlays = new int[5];
		public long[] DungeonPlayTime = new long[5];	// when each group's cooldown ends (seconds)
		// The dungeon fought last (0: none), its drops, party and experience.
		public int DungeonPlaying;
		public ITEM_BASE_DATA[] DungeonRewards;
		public EPlaySlotType DungeonParty;
		public int DungeonExp;
		public int[] RaidPlays = new int[5];
		public int[] RaidRecharges = new int[5];
		public long[] RaidPlayTime = new long[5];	// when the wait after a raid fight ends (seconds)
		public int WorldArenaCoins = WORLD_ARENA_COINS;
		public int WorldArenaFights;
		public long WorldArenaVoteWeek = -1;		// the week of the last ban vote
		// The explore fights fought, and the name, level and defence of what the last search found.
		public List<EXPLORE_BATTLERECORD> ExploreRecords = new List<EXPLORE_BATTLERECORD>();
		public List<EXPLORE_BATTLERECORD_DETAIL> ExploreDetails = new List<EXPLORE_BATTLERECORD_DETAIL>();
		public EXPLORE_BATTLERECORD ExploreFound;
		public EXPLORE_BATTLERECORD_DETAIL ExploreFoundDetail;
		public int EventStage;				// the last event dungeon stage cleared
		public int EventStagePlaying;
	}

	public partial class GameServer
	{
		// The playable heroes of the data (character sheet, Playable = 1): rivals field them.
		static readonly int[] s_RivalHeroes = { 1001, 1008, 1021, 1029, 1035, 1040, 1045, 1050 };
		static readonly string[] s_RivalNames = { "Arden", "Brisk", "Corin", "Dalia" };

		readonly Dictionary<PlayerState, ModeState> m_Modes = new Dictionary<PlayerState, ModeState>();
		// The world arena's ban votes of all players, by hero TID.
		readonly Dictionary<int, int> m_WorldArenaBans = new Dictionary<int, int>();

		void AddModeRules()
		{
			Add<JPPacketArenaMainReq>(OnArenaMain);
			Add<JPPacketArenaRecommendListReq>(OnArenaRecommendList);
			Add<JPPacketArenaSetDefenseSlotReq>(OnArenaSetDefenseSlot);
			Add<JPPacketArenaReservedBattleReq>(OnArenaReservedBattle);
			Add<JPPacketArenaStartBattleReq>(OnArenaStartBattle);
			Add<JPPacketArenaEndBattleReq>(OnArenaEndBattle);
			Add<JPPacketArenaRecordReq>(OnArenaRecord);
			Add<JPPacketArenaRecordDetailReq>(OnArenaRecordDetail);
			Add<JPPacketArenaRevengeReq>(OnArenaRevenge);
			Add<JPPacketArenaStartRevengeReq>(OnArenaStartRevenge);
			Add<JPPacketArenaFinishRevengeReq>(OnArenaFinishRevenge);
			Add<JPPacketArenaTopRankListReq>(OnArenaTopRankList);
			Add<JPPacketArenaPaymentInfoReq>(OnArenaPaymentInfo);
			Add<JPPacketBuyArenaEnterTicketReq>(OnBuyArenaEnterTicket);
			Add<JPPacketBuyArenaCoolTimeReq>(OnBuyArenaCoolTime);

			Add<JPPacketDungeonEnterReq>(OnDungeonEnter);
			Add<JPPacketDungeonSlotReq>(OnDungeonSlot);
			Add<JPPacketDungeonStartReq>(OnDungeonStart);
			Add<JPPacketDungeonEndReq>(OnDungeonEnd);
			Add<JPPacketDailyDungeonEnterReq>(OnDailyDungeonEnter);
			Add<JPPacketDailyDungeonSlotReq>(OnDailyDungeonSlot);
			Add<JPPacketDailyDungeonStartReq>(OnDailyDungeonStart);
			Add<JPPacketDailyDungeonEndReq>(OnDailyDungeonEnd);

			Add<JPPacketRaidEnterReq>(OnRaidEnter);
			Add<JPPacketRaidRefreshReq>(OnRaidEnter);
			Add<JPPacketRaidSlotReq>(OnRaidSlot);
			Add<JPPacketRaidStartReq>(OnRaidStart);
			Add<JPPacketRaidEndReq>(OnRaidEnd);
			Add<JPPacketRaidRechargeReq>(OnRaidRecharge);
			Add<JPPacketRaidTimeResetReq>(OnRaidTimeReset);

			Add<JPPacketConquestSlotReq>(OnConquestSlot);
			Add<JPPacketConquestStartReq>(OnConquestStart);
			Add<JPPacketConquestEndReq>(OnConquestEnd);
			Add<JPPacketConquestRaidSlotReq>(OnConquestRaidSlot);
			Add<JPPacketConquestRaidStartReq>(OnConquestRaidStart);
			Add<JPPacketConquestRaidEndReq>(OnConquestRaidEnd);

			Add<JPPacketExploreStartBattleReq>(OnExploreStartBattle);
			Add<JPPacketExploreEndBattleReq>(OnExploreEndBattle);
			Add<JPPacketExploreRetireBattleReq>(OnExploreRetireBattle);

			Add<JPPacketWorldArenaEnterReq>(OnWorldArenaEnter);
			Add<JPPacketWorldArenaSlotReq>(OnWorldArenaSlot);
			Add<JPPacketWorldArenaBattleStartReq>(OnWorldArenaBattleStart);
			Add<JPPacketWorldArenaBattleEndReq>(OnWorldArenaBattleEnd);
			Add<JPPacketWorldArenaRechargeReq>(OnWorldArenaRecharge);
			Add<JPPacketWorldArenaTopRankReq>(OnWorldArenaTopRank);
			Add<JPPacketWorldArenaMyRankReq>(OnWorldArenaTopRank);
			Add<JPPacketWorldArenaDetailReq>(OnWorldArenaDetail);
			Add<JPPacketWorldArenaGradeReq>(OnWorldArenaGrade);
			Add<JPPacketWorldArenaBanReq>(OnWorldArenaBan);

			Add<JPPacketSetGuildWarStartBattleReq>(OnGuildWarStartBattle);
			Add<JPPacketSetGuildWarEndBattleReq>(OnGuildWarEndBattle);

			Add<JPPacketEventDungeonStartReq>(OnEventDungeonStart);
			Add<JPPacketEventDungeonEndReq>(OnEventDungeonEnd);
		}

		// The modes' data a client keeps from its login on (the raid list and the event dungeon:
		// their screens ask for none).
		void SendModeData(Session session, PlayerState p)
		{
			SendRaids(session);
			SendEventDungeon(session);
			if (p.ConquestTID <= 1)
				HealForConquest(session, p);
		}

		ModeState Modes(PlayerState p)
		{
			ModeState m;
			if (!m_Modes.TryGetValue(p, out m))
			{
				m = new ModeState();
				m_Modes.Add(p, m);
			}
			return m;
		}

		// A hero as the client's records carry it.
		static DB_CHARACTER_DATA MakeHero(int tid, int level)
		{
			DB_CHARACTER_DATA d = new DB_CHARACTER_DATA();
			d.m_TID = tid;
			d.m_Level = (byte)Math.Max(1, Math.Min(level, byte.MaxValue));
			d.m_Grade = 1;
			d.m_Rare = 1;
			d.m_PlaySlot = new byte[60];
			d.m_SkillLevel = new byte[8];
			for (int i = 0; i < d.m_SkillLevel.Length; i++)
				d.m_SkillLevel[i] = 1;
			d.m_Requirement = new byte[6];
			d.m_Equipment = new DB_EQUIPMENT_DATA[4];
			d.m_State = 1;
			return d;
		}

		static DB_CHARACTER_DATA MakeHero(HeroState h)
		{
			DB_CHARACTER_DATA d = MakeHero(h.TID, h.Level);
			d.m_EXP = h.Exp;
			d.m_Grade = h.Grade;
			d.m_Rare = h.Rare;
			d.m_PlaySlot = (byte[])h.PlaySlot.Clone();
			d.m_SkillLevel = (byte[])h.SkillLevel.Clone();
			d.m_Requirement = (byte[])h.Requirement.Clone();
			d.m_CostumeTID = h.CostumeTID;
			return d;
		}

		// The heroes in places 1..n of a mode's party (empty places stay empty).
		static DB_CHARACTER_DATA[] PartyOf(PlayerState p, EPlaySlotType slot, int n)
		{
			DB_CHARACTER_DATA[] party = new DB_CHARACTER_DATA[n];
			for (int i = 0; i < n; i++)
				party[i] = MakeHero(0, 1);
			foreach (HeroState h in p.Heroes.Values)
			{
				int place = h.PlaySlot[(int)slot];
				if (place >= 1 && place <= n)
					party[place - 1] = MakeHero(h);
			}
			return party;
		}

		// The party places of one mode from the TIDs in place order; changed heroes come as a push.
		void SetParty(Session session, EPlaySlotType slot, int[] tids)
		{
			List<int> changed = new List<int>();
			foreach (HeroState h in session.Player.Heroes.Values)
			{
				byte place = 0;
				for (int i = 0; i < tids.Length; i++)
					if (tids[i] == h.TID && h.TID != 0)
						place = (byte)(i + 1);
				if (h.PlaySlot[(int)slot] != place)
				{
					h.PlaySlot[(int)slot] = place;
					changed.Add(h.TID);
				}
			}
			if (changed.Count > 0)
				SendHeroes(session, session.Player, changed);
		}

		// ---------------------------------------------------------------- arena

		// Rival i: five of the playable heroes at the level of the player's best hero, ranked above
		// a new account.
		static ARENA_USER_DATA MakeRival(PlayerState p, int i)
		{
			int level = 1;
			foreach (HeroState h in p.Heroes.Values)
				level = Math.Max(level, h.Level);
			ARENA_USER_DATA r = new ARENA_USER_DATA();
			r.m_AccountUID = 900001 + i;
			r.m_NickName = s_RivalNames[i];
			r.m_UserLevel = p.UserLevel;
			r.m_ArenaRank = i + 1;
			r.m_ArenaScore = 1000 - i * 50;
			r.m_ArenaGrade = 1;
			for (int j = 0; j < r.m_DefenseSlot.Length; j++)
				r.m_DefenseSlot[j] = MakeHero(s_RivalHeroes[(i + j) % s_RivalHeroes.Length], level);
			r.m_LeaderSlot = r.m_DefenseSlot[0];
			return r;
		}

		static int FindRival(string nick)
		{
			return Array.IndexOf(s_RivalNames, nick ?? string.Empty);
		}

		// A player of the server as the arena lists carry it.
		ARENA_USER_DATA MakeArenaUser(PlayerState o)
		{
			ModeState m = Modes(o);
			ARENA_USER_DATA u = new ARENA_USER_DATA();
			u.m_AccountUID = long.Parse(o.AccountID);
			u.m_NickName = o.NickName;
			u.m_UserLevel = o.UserLevel;
			u.m_ArenaScore = m.ArenaScore;
			u.m_ArenaGrade = 1;
			u.m_WinCount = (short)m.ArenaWin;
			u.m_LoseCount = (short)m.ArenaLose;
			u.m_ArenaCount = m.ArenaCount;
			u.m_DefenseSlot = PartyOf(o, EPlaySlotType.EPlaySlotType_Arena, 5);
			u.m_LeaderSlot = u.m_DefenseSlot[0];
			return u;
		}

		// The rivals, the player and the other players of the server that set an arena party, by
		// score (the rivals first on a tie), each with its rank.
		List<ARENA_USER_DATA> ArenaRanking(PlayerState p)
		{
			List<ARENA_USER_DATA> all = new List<ARENA_USER_DATA>();
			for (int i = 0; i < s_RivalNames.Length; i++)
				all.Add(MakeRival(p, i));
			foreach (PlayerState o in m_Players.Values)
				if (o == p || PartyOf(o, EPlaySlotType.EPlaySlotType_Arena, 5)[0].m_TID != 0)
					all.Add(MakeArenaUser(o));
			List<ARENA_USER_DATA> ranking = new List<ARENA_USER_DATA>();
			foreach (ARENA_USER_DATA u in all)
			{
				int at = 0;
				while (at < ranking.Count && ranking[at].m_ArenaScore >= u.m_ArenaScore)
					at++;
				ranking.Insert(at, u);
			}
			for (int i = 0; i < ranking.Count; i++)
				ranking[i].m_ArenaRank = i + 1;
			return ranking;
		}

		// A rival or another player of the ranking by name, or null.
		ARENA_USER_DATA FindArenaUser(PlayerState p, string nick)
		{
			foreach (ARENA_USER_DATA u in ArenaRanking(p))
				if (u.m_NickName == nick && u.m_AccountUID != long.Parse(p.AccountID))
					return u;
			return null;
		}

		// The player's standing, with the seconds left of the wait after a fight.
		ARENA_USER_DATA MakeArenaMine(PlayerState p)
		{
			foreach (ARENA_USER_DATA u in ArenaRanking(p))
			{
				if (u.m_AccountUID != long.Parse(p.AccountID))
					continue;
				u.m_ArenaEnterNextTime = Math.Max(0, Modes(p).ArenaNextTime - NowSeconds());
				return u;
			}
			return null;
		}

		// Four rivals: the other players of the ranking first, then the stand-in rivals.
		JPPacketArenaRecommendListAck MakeRecommendList(PlayerState p)
		{
			JPPacketArenaRecommendListAck list = new JPPacketArenaRecommendListAck();
			List<ARENA_USER_DATA> ranking = ArenaRanking(p);
			foreach (bool rival in new bool[] { false, true })
				foreach (ARENA_USER_DATA u in ranking)
					if (list.m_DataCount < list.m_Data.Length && u.m_AccountUID != long.Parse(p.AccountID) && (FindRival(u.m_NickName) >= 0) == rival)
						list.m_Data[list.m_DataCount++] = u;
			return list;
		}

		// The arena screen's data: the player's own standing, the top player and the rivals; the
		// reward comes at the day's end.
		void OnArenaMain(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = session.Player;
			JPPacketArenaMyInfoAck mine = new JPPacketArenaMyInfoAck();
			mine.m_Data = MakeArenaMine(p);
			mine.m_RewardRemainSecond = (long)(DateTime.Now.Date.AddDays(1) - DateTime.Now).TotalSeconds;
			session.Send(mine, 0, 0);

			JPPacketArenaTopPlayerInfoAck top = new JPPacketArenaTopPlayerInfoAck();
			top.m_Data = ArenaRanking(p)[0];
			session.Send(top, 0, 0);

			session.Send(MakeRecommendList(p), 0, 0);
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketArenaMainReq>(), callbackID);
		}

		void OnArenaRecommendList(Session session, JPPacket request, short callbackID)
		{
			session.Send(MakeRecommendList(session.Player), 0, callbackID);
		}

		void OnArenaSetDefenseSlot(Session session, JPPacket request, short callbackID)
		{
			SetParty(session, EPlaySlotType.EPlaySlotType_Arena, ((JPPacketArenaSetDefenseSlotReq)request).m_DefenseSlot);
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketArenaSetDefenseSlotReq>(), callbackID);
		}

		// A fight against a rival of the list; one entry of five a day is used when it starts, and
		// a wait follows (no table names it).
		const long ARENA_WAIT = 600;

		short CheckArenaEntry(PlayerState p)
		{
			return Modes(p).ArenaCount >= 5 || Modes(p).ArenaNextTime > NowSeconds() ? (short)EErrorType.EErrorType_DoNotEnterArena : (short)0;
		}

		// Pays the n-th price of an action (its billing row) and sends the currencies; false, with the
		// refusal sent, when the table has no such row or the player cannot pay.
		bool PayAction(Session session, JPPacket request, short callbackID, EUserActionType action, int n)
		{
			BillingRow row = m_Billing.Get(action, n);
			short error = row == null ? (short)EErrorType.EErrorType_RechargeInfo : Wallet.Pay(session.Player, row.PriceItemID, row.Price);
			if (error != 0)
			{
				Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode(request.GetType()), callbackID, error);
				return false;
			}
			SendCurrencies(session, session.Player);
			SendPoints(session, session.Player);
			return true;
		}

		void SendArenaData(Session session)
		{
			JPPacketArenaDataAck data = new JPPacketArenaDataAck();
			data.m_ArenaCount = Modes(session.Player).ArenaCount;
			data.m_ArenaEnterNextTime = Math.Max(0, Modes(session.Player).ArenaNextTime - NowSeconds());
			session.Send(data, 0, 0);
		}

		// The day's entries back, at the price of the day's n-th buy (billing row).
		void OnBuyArenaEnterTicket(Session session, JPPacket request, short callbackID)
		{
			ModeState m = Modes(session.Player);
			if (!PayAction(session, request, callbackID, EUserActionType.EUserActionType_ArenaLimitEnter, m.ArenaTicketBuys))
				return;
			m.ArenaTicketBuys++;
			m.ArenaCount = 0;
			SendArenaData(session);
			Done(session, request, callbackID);
		}

		// The wait before the next fight ends.
		void OnBuyArenaCoolTime(Session session, JPPacket request, short callbackID)
		{
			if (!PayAction(session, request, callbackID, EUserActionType.EUserActionType_ArenaCoolTime, 0))
				return;
			Modes(session.Player).ArenaNextTime = 0;
			SendArenaData(session);
			Done(session, request, callbackID);
		}

		void OnArenaPaymentInfo(Session session, JPPacket request, short callbackID)
		{
			JPPacketArenaPaymentInfoAck ack = new JPPacketArenaPaymentInfoAck();
			BillingRow cool = m_Billing.Get(EUserActionType.EUserActionType_ArenaCoolTime, 0);
			BillingRow enter = m_Billing.Get(EUserActionType.EUserActionType_ArenaLimitEnter, 0);
			if (cool != null)
			{
				ack.m_CoolTimePaymentTID = cool.PriceItemID;
				ack.m_CoolTimePaymentAmount = cool.Price;
			}
			if (enter != null)
			{
				ack.m_LimitEnterPaymentTID = enter.PriceItemID;
				ack.m_LimitEnterPaymentAmount = enter.Price;
			}
			session.Send(ack, 0, callbackID);
		}

		// The first five of the ranking.
		void OnArenaTopRankList(Session session, JPPacket request, short callbackID)
		{
			JPPacketArenaTopRankListAck ack = new JPPacketArenaTopRankListAck();
			List<ARENA_USER_DATA> ranking = ArenaRanking(session.Player);
			ack.m_DataCount = (short)Math.Min(ranking.Count, ack.m_Data.Length);
			ranking.CopyTo(0, ack.m_Data, 0, ack.m_DataCount);
			session.Send(ack, 0, callbackID);
		}

		// A rival's page (UserVisite): its level, its rank and its defence heroes.
		void VisitRival(Session session, int rival, short callbackID)
		{
			ARENA_USER_DATA r = FindArenaUser(session.Player, s_RivalNames[rival]);
			JPPacketUserCharacterAck heroes = new JPPacketUserCharacterAck();
			for (int i = 0; i < r.m_DefenseSlot.Length; i++)
				heroes.m_Data[i] = r.m_DefenseSlot[i];
			heroes.m_DataCount = (short)r.m_DefenseSlot.Length;
			session.Send(heroes, 0, 0);
			JPPacketUserVisiteAck ack = new JPPacketUserVisiteAck();
			ack.m_UserLevel = r.m_UserLevel;
			ack.m_UserNickName = r.m_NickName;
			ack.m_GuildName = string.Empty;
			ack.m_ArenaRank = r.m_ArenaRank;
			session.Send(ack, 0, callbackID);
		}

		void OnArenaReservedBattle(Session session, JPPacket request, short callbackID)
		{
			short error = FindArenaUser(session.Player, ((JPPacketArenaReservedBattleReq)request).m_TargetNickName) == null
				? (short)EErrorType.EErrorType_NotExistArenaUser : CheckArenaEntry(session.Player);
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketArenaReservedBattleReq>(), callbackID, error);
		}

		void StartArenaFight(Session session, string rival)
		{
			ModeState m = Modes(session.Player);
			m.ArenaCount++;
			m.ArenaNextTime = NowSeconds() + ARENA_WAIT;
			m.ArenaRival = rival;
			SendArenaData(session);
			session.Send(new JPPacketGetTargetGuildSkillAck(), 0, 0);
		}

		void OnArenaStartBattle(Session session, JPPacket request, short callbackID)
		{
			short type = PacketCatalog.TypeCode<JPPacketArenaStartBattleReq>();
			string nick = ((JPPacketArenaStartBattleReq)request).m_TargetNickName;
			short error = FindArenaUser(session.Player, nick) == null ? (short)EErrorType.EErrorType_NotExistArenaUser : CheckArenaEntry(session.Player);
			if (error == 0)
				StartArenaFight(session, nick);
			Acks.SendEmpty(m_Catalog, session, type, callbackID, error);
		}

		// The end of an arena fight, won or lost as the client says, moves the player's score and
		// goes on the player's record (attack 1, win 1 or 2) with the ranks it moved by; a fight
		// against another player goes on that player's record as a defence (attack 2).
		void OnArenaEndBattle(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = session.Player;
			ModeState m = Modes(p);
			bool win = ((JPPacketArenaEndBattleReq)request).m_Win == 1;
			ARENA_USER_DATA r = FindArenaUser(p, m.ArenaRival);
			PlayerState o = FindRival(m.ArenaRival) < 0 ? FindByName(m.ArenaRival) : null;
			int rank = MakeArenaMine(p).m_ArenaRank;
			int theirs = o != null ? MakeArenaMine(o).m_ArenaRank : 0;
			if (win)
				m.ArenaWin++;
			else
				m.ArenaLose++;
			m.ArenaScore = Math.Max(0, m.ArenaScore + (win ? ModeState.ARENA_WIN_SCORE : -ModeState.ARENA_LOSE_SCORE));
			CountAchievement(session, EAchievementSubType.EAchievementSubType_ArenaPlay);
			JPPacketArenaEndBattleAck ack = new JPPacketArenaEndBattleAck();
			ack.m_ModifyRank = rank - MakeArenaMine(p).m_ArenaRank;
			if (r != null)
				AddArenaRecord(m, r, 1, win, ack.m_ModifyRank);
			if (o != null)
				AddArenaRecord(Modes(o), MakeArenaMine(p), 2, !win, theirs - MakeArenaMine(o).m_ArenaRank);
			m.ArenaRival = null;
			session.Send(ack, 0, callbackID);
		}

		void AddArenaRecord(ModeState m, ARENA_USER_DATA rival, byte attack, bool win, int moved)
		{
			ARENA_RECORD_DATA record = new ARENA_RECORD_DATA();
			record.m_ArenaIndex = m.ArenaRecords.Count + 1;
			record.m_NickName = rival.m_NickName;
			record.m_UserLevel = rival.m_UserLevel;
			record.m_LeaderSlot = rival.m_LeaderSlot;
			record.m_BattlePower = PartyPower(rival.m_DefenseSlot);
			record.m_Attack = attack;
			record.m_Win = (byte)(win ? 1 : 2);
			record.m_ModifyRank = Math.Abs(moved);
			record.m_BattleTime = NowSeconds();
			m.ArenaRecords.Add(record);
		}

		// The player's record, the latest fight first; a fight's time goes out as the seconds since.
		void OnArenaRecord(Session session, JPPacket request, short callbackID)
		{
			ModeState m = Modes(session.Player);
			JPPacketArenaRecordAck ack = new JPPacketArenaRecordAck();
			int n = Math.Min(m.ArenaRecords.Count, ack.m_Data.Length);
			for (int i = 0; i < n; i++)
			{
				ARENA_RECORD_DATA r = m.ArenaRecords[m.ArenaRecords.Count - 1 - i];
				r.m_Revenge = (byte)(m.ArenaRevenged.Contains(r.m_ArenaIndex) ? 1 : 0);
				r.m_BattleTime = NowSeconds() - r.m_BattleTime;
				ack.m_Data[i] = r;
			}
			ack.m_DataCount = (short)n;
			session.Send(ack, 0, callbackID);
		}

		// The rival of a record (1..), or null.
		ARENA_USER_DATA RecordRival(PlayerState p, int index)
		{
			List<ARENA_RECORD_DATA> records = Modes(p).ArenaRecords;
			return index < 1 || index > records.Count ? null : FindArenaUser(p, records[index - 1].m_NickName);
		}

		void OnArenaRecordDetail(Session session, JPPacket request, short callbackID)
		{
			int index = ((JPPacketArenaRecordDetailReq)request).m_ArenaIndex;
			JPPacketArenaRecordDetailAck ack = new JPPacketArenaRecordDetailAck();
			ARENA_USER_DATA rival = RecordRival(session.Player, index);
			if (rival == null)
			{
				session.Send(ack, (short)EErrorType.EErrorType_ValueOutOfRange, callbackID);
				return;
			}
			ack.m_Data.m_ArenaIndex = index;
			ack.m_Data.m_PartySlot = rival.m_DefenseSlot;
			session.Send(ack, 0, callbackID);
		}

		// The rival of a record, for the revenge start screen.
		void OnArenaRevenge(Session session, JPPacket request, short callbackID)
		{
			int index = ((JPPacketArenaRevengeReq)request).m_ArenaIndex;
			JPPacketArenaRevengeAck ack = new JPPacketArenaRevengeAck();
			ARENA_USER_DATA rival = RecordRival(session.Player, index);
			if (rival == null || Modes(session.Player).ArenaRevenged.Contains(index))
			{
				session.Send(ack, (short)EErrorType.EErrorType_ValueOutOfRange, callbackID);
				return;
			}
			ack.m_NickName = rival.m_NickName;
			ack.m_UserLevel = rival.m_UserLevel;
			ack.m_Rank = rival.m_ArenaRank;
			ack.m_WinCount = rival.m_WinCount;
			ack.m_LoseCount = rival.m_LoseCount;
			ack.m_LeaderSlot = rival.m_LeaderSlot;
			ack.m_DefenseSlot = rival.m_DefenseSlot;
			session.Send(ack, 0, callbackID);
		}

		void OnArenaStartRevenge(Session session, JPPacket request, short callbackID)
		{
			int index = ((JPPacketArenaStartRevengeReq)request).m_ArenaIndex;
			short type = PacketCatalog.TypeCode<JPPacketArenaStartRevengeReq>();
			ARENA_USER_DATA rival = RecordRival(session.Player, index);
			short error = rival == null || Modes(session.Player).ArenaRevenged.Contains(index)
				? (short)EErrorType.EErrorType_NotExistArenaUser : CheckArenaEntry(session.Player);
			if (error == 0)
			{
				Modes(session.Player).ArenaRevenged.Add(index);
				StartArenaFight(session, rival.m_NickName);
			}
			Acks.SendEmpty(m_Catalog, session, type, callbackID, error);
		}

		// The revenge of a record is done.
		void OnArenaFinishRevenge(Session session, JPPacket request, short callbackID)
		{
			int index = ((JPPacketArenaFinishRevengeReq)request).m_ArenaIndex;
			if (RecordRival(session.Player, index) == null)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_NotExistArenaUser);
				return;
			}
			Modes(session.Player).ArenaRevenged.Add(index);
			Done(session, request, callbackID);
		}

		// ---------------------------------------------------------------- dungeons

		// A dungeon group is open all day when the dungeon sheet has rows in it; each group has
		// five entries a day and a cooldown after each start (no table names it), and the weekly
		// dungeons two entries a day in all. A start pays the energy of the dungeon's row and rolls
		// its drops (chance in 1/10000) into the start ack; the end gives them and the experience
		// (the stand-in sees no fight: an end counts as won).
		const int DUNGEON_PLAYS = 5;
		const long DUNGEON_COOLDOWN = 600;
		const int DAILY_DUNGEON_PLAYS = 2;
		const long DAY_SECONDS = 24 * 3600;

		// Whether a group of a dungeon sheet has rows.
		bool IsDungeonGroupOpen(string table, int group)
		{
			foreach (System.Text.Json.JsonElement row in m_Tables.Rows(table))
				if (Tables.Int(row, "Group") == group)
					return true;
			return false;
		}

		void SendDungeonData(Session session)
		{
			ModeState m = Modes(session.Player);
			long now = NowSeconds();
			JPPacketDungeonDataAck data = new JPPacketDungeonDataAck();
			for (int i = 0; i < 5; i++)
			{
				data.m_DungeonChangeTime[i] = DAY_SECONDS;
				data.m_DungeonState[i] = (byte)(IsDungeonGroupOpen("dungeon", i) ? 1 : 0);
				data.m_DungeonPlayCount[i] = DUNGEON_PLAYS - m.DungeonPlays[i];
				data.m_DungeonPlayTime[i] = Math.Max(0, m.DungeonPlayTime[i] - now);
			}
			session.Send(data, 0, 0);
		}

		void OnDungeonEnter(Session session, JPPacket request, short callbackID)
		{
			SendDungeonData(session);
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketDungeonEnterReq>(), callbackID);
		}

		void OnDungeonSlot(Session session, JPPacket request, short callbackID)
		{
			JPPacketDungeonSlotReq req = (JPPacketDungeonSlotReq)request;
			short error = SetModeParty(session, req.m_PlaySlotType, req.m_Slot, (int)EPlaySlotType.EPlaySlotType_Dungeon1, (int)EPlaySlotType.EPlaySlotType_Dungeon3);
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketDungeonSlotReq>(), callbackID, error);
		}

		// A party of a slot type in [first, last]; any other type is refused.
		short SetModeParty(Session session, int slotType, int[] tids, int first, int last)
		{
			if (slotType < first || slotType > last)
				return (short)EErrorType.EErrorType_NotExistPlaySlot;
			SetParty(session, (EPlaySlotType)slotType, tids);
			return 0;
		}

		// The start of a dungeon of a sheet (its groups' parties from firstParty on): refused when
		// it has no row or the player lacks the energy, otherwise the energy is paid and the drops
		// of the drop sheet's row are rolled.
		short StartDungeon(Session session, string table, int tid, EPlaySlotType firstParty, ITEM_BASE_DATA[] rewards)
		{
			PlayerState p = session.Player;
			ModeState m = Modes(p);
			System.Text.Json.JsonElement? row = m_Tables.Find(table, "Index", tid);
			if (row == null)
				return (short)EErrorType.EErrorType_DungeonInfo;
			int energy = Tables.Int(row.Value, "Energy");
			if (p.Energy < energy)
				return (short)EErrorType.EErrorType_EnergyShortage;
			p.Energy -= energy;
			SendCurrencies(session, p);

			List<ITEM_BASE_DATA> drops = new List<ITEM_BASE_DATA>();
			foreach (System.Text.Json.JsonElement dropRow in m_Tables.Rows(table + "drop"))
			{
				if (Tables.Int(dropRow, "Dungeon") != tid)
					continue;
				foreach (System.Text.Json.JsonElement drop in dropRow.GetProperty("Drop").EnumerateArray())
				{
					if (Tables.Int(drop, "ItemTID") != 0 && drops.Count < rewards.Length && m_Random.Next(10000) < Tables.Int(drop, "Prob"))
						drops.Add(Item(Tables.Int(drop, "ItemTID"), m_Random.Next(Tables.Int(drop, "Min"), Tables.Int(drop, "Max") + 1)));
				}
			}
			drops.CopyTo(rewards);
			m.DungeonRewards = drops.ToArray();
			m.DungeonPlaying = tid;
			m.DungeonParty = firstParty + Tables.Int(row.Value, "Group");
			m.DungeonExp = energy;
			return 0;
		}

		// The end of the dungeon started last: its drops and experience.
		void EndDungeon(Session session)
		{
			PlayerState p = session.Player;
			ModeState m = Modes(p);
			if (m.DungeonPlaying == 0)
				return;
			GiveDrops(session, p, m.DungeonRewards);
			GiveExperience(session, p, m.DungeonParty, m.DungeonExp);
			m.DungeonPlaying = 0;
		}

		// A group's entries and cooldown are used when its fight starts.
		void OnDungeonStart(Session session, JPPacket request, short callbackID)
		{
			int tid = ((JPPacketDungeonStartReq)request).m_DungeonTID;
			ModeState m = Modes(session.Player);
			JPPacketDungeonStartAck ack = new JPPacketDungeonStartAck();
			System.Text.Json.JsonElement? row = m_Tables.Find("dungeon", "Index", tid);
			int group = row == null ? 0 : Tables.Int(row.Value, "Group");
			short error = 0;
			if (row == null)
				error = (short)EErrorType.EErrorType_DungeonInfo;
			else if (m.DungeonPlays[group] >= DUNGEON_PLAYS)
				error = (short)EErrorType.EErrorType_DungeonPlayCount;
			else if (m.DungeonPlayTime[group] > NowSeconds())
				error = (short)EErrorType.EErrorType_DungeonPlayTime;
			else
				error = StartDungeon(session, "dungeon", tid, EPlaySlotType.EPlaySlotType_Dungeon1, ack.m_RandomReward);
			if (error == 0)
			{
				m.DungeonPlays[group]++;
				m.DungeonPlayTime[group] = NowSeconds() + DUNGEON_COOLDOWN;
				SendDungeonData(session);
			}
			session.Send(ack, error, callbackID);
		}

		void OnDungeonEnd(Session session, JPPacket request, short callbackID)
		{
			EndDungeon(session);
			SendDungeonData(session);
			CountAchievement(session, EAchievementSubType.EAchievementSubType_DungeonPlay);
			session.Send(new JPPacketDungeonEndAck(), 0, callbackID);
		}

		void SendDailyDungeonData(Session session)
		{
			JPPacketDailyDungeonDataAck data = new JPPacketDailyDungeonDataAck();
			for (int i = 0; i < 5; i++)
			{
				data.m_DailyDungeonChangeTime[i] = DAY_SECONDS;
				data.m_DailyDungeonState[i] = (byte)(IsDungeonGroupOpen("dailydungeon", i) ? 1 : 0);
			}
			data.m_DailyDungeonPlayCount = Math.Max(0, DAILY_DUNGEON_PLAYS - Modes(session.Player).DailyDungeonPlays);
			session.Send(data, 0, 0);
		}

		void OnDailyDungeonEnter(Session session, JPPacket request, short callbackID)
		{
			SendDailyDungeonData(session);
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketDailyDungeonEnterReq>(), callbackID);
		}

		void OnDailyDungeonSlot(Session session, JPPacket request, short callbackID)
		{
			JPPacketDailyDungeonSlotReq req = (JPPacketDailyDungeonSlotReq)request;
			short error = SetModeParty(session, req.m_PlaySlotType, req.m_Slot, (int)EPlaySlotType.EPlaySlotType_DailyDungeon1, (int)EPlaySlotType.EPlaySlotType_DailyDungeon5);
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketDailyDungeonSlotReq>(), callbackID, error);
		}

		void OnDailyDungeonStart(Session session, JPPacket request, short callbackID)
		{
			ModeState m = Modes(session.Player);
			JPPacketDailyDungeonStartAck ack = new JPPacketDailyDungeonStartAck();
			short error = m.DailyDungeonPlays >= DAILY_DUNGEON_PLAYS ? (short)EErrorType.EErrorType_DailyDungeonPlayCount
				: StartDungeon(session, "dailydungeon", ((JPPacketDailyDungeonStartReq)request).m_DailyDungeonTID, EPlaySlotType.EPlaySlotType_DailyDungeon1, ack.m_RandomReward);
			if (error == 0)
			{
				m.DailyDungeonPlays++;
				SendDailyDungeonData(session);
			}
			session.Send(ack, error, callbackID);
		}

		void OnDailyDungeonEnd(Session session, JPPacket request, short callbackID)
		{
			EndDungeon(session);
			SendDailyDungeonData(session);
			CountAchievement(session, EAchievementSubType.EAchievementSubType_DailyDungeonPlay);
			session.Send(new JPPacketDailyDungeonEndAck(), 0, callbackID);
		}

		// ---------------------------------------------------------------- raids

		// One raid boss, raid 1 of the data, is up all day at level 1 with full HP (the HP the
		// raid sheet gives raid 1 at level 1) and three entries, each fight followed by the wait of
		// its row (WaitTime). The list and the counts are kept at the raid's TID, where the client
		// looks them up.
		const int RAID_TID = 1;
		const long RAID_HP = 1000000;
		const int RAID_PLAYS = 3;

		static RAID_DATA MakeRaid()
		{
			RAID_DATA r = new RAID_DATA();
			r.m_RaidTID = RAID_TID;
			r.m_Level = 1;
			r.m_OpenType = 1;
			r.m_SpawnIndex = 1;
			r.m_HP = RAID_HP;
			r.m_HPMax = RAID_HP;
			r.m_CloseTime = DAY_SECONDS;
			return r;
		}

		void SendRaids(Session session)
		{
			JPPacketRaidListAck list = new JPPacketRaidListAck();
			list.m_Data[RAID_TID] = MakeRaid();
			session.Send(list, 0, 0);

			JPPacketRaidDataAck data = new JPPacketRaidDataAck();
			ModeState m = Modes(session.Player);
			data.m_RaidPlayCount[RAID_TID] = Math.Max(0, RAID_PLAYS - m.RaidPlays[RAID_TID]);
			data.m_RaidRechargeCount[RAID_TID] = m.RaidRecharges[RAID_TID];
			data.m_RaidPlayTime[RAID_TID] = Math.Max(0, m.RaidPlayTime[RAID_TID] - NowSeconds());
			session.Send(data, 0, 0);
		}

		// The raid's state and its ranking (nobody has fought it yet).
		void OnRaidEnter(Session session, JPPacket request, short callbackID)
		{
			int tid = request is JPPacketRaidEnterReq ? ((JPPacketRaidEnterReq)request).m_RaidTID : ((JPPacketRaidRefreshReq)request).m_RaidTID;
			short type = PacketCatalog.TypeCode(request.GetType());
			if (tid != RAID_TID)
			{
				Acks.SendEmpty(m_Catalog, session, type, callbackID, (short)EErrorType.EErrorType_RaidClose);
				return;
			}
			JPPacketRaidDetailAck detail = new JPPacketRaidDetailAck();
			detail.m_RaidData = MakeRaid();
			session.Send(detail, 0, 0);

			JPPacketRaidPlayerDataAck mine = new JPPacketRaidPlayerDataAck();
			mine.m_RaidTID = RAID_TID;
			session.Send(mine, 0, 0);
			Acks.SendEmpty(m_Catalog, session, type, callbackID);
		}

		void OnRaidSlot(Session session, JPPacket request, short callbackID)
		{
			JPPacketRaidSlotReq req = (JPPacketRaidSlotReq)request;
			short error = SetModeParty(session, req.m_PlaySlotType, req.m_RaidSlot, (int)EPlaySlotType.EPlaySlotType_Raid1, (int)EPlaySlotType.EPlaySlotType_Raid3);
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketRaidSlotReq>(), callbackID, error);
		}

		// One entry of the raid is used when the fight starts, and its wait begins.
		void OnRaidStart(Session session, JPPacket request, short callbackID)
		{
			int tid = ((JPPacketRaidStartReq)request).m_RaidTID;
			ModeState m = Modes(session.Player);
			short error = 0;
			if (tid != RAID_TID)
				error = (short)EErrorType.EErrorType_RaidClose;
			else if (m.RaidPlays[RAID_TID] >= RAID_PLAYS)
				error = (short)EErrorType.EErrorType_RaidPlayCount;
			else if (m.RaidPlayTime[RAID_TID] > NowSeconds())
				error = (short)EErrorType.EErrorType_RaidPlayTime;
			if (error == 0)
			{
				m.RaidPlays[RAID_TID]++;
				System.Text.Json.JsonElement? row = m_Tables.Find("raid", "Index", RAID_TID);
				m.RaidPlayTime[RAID_TID] = NowSeconds() + (row == null ? 0 : Tables.Int(row.Value, "WaitTime"));
				SendRaids(session);
			}
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketRaidStartReq>(), callbackID, error);
		}

		// The end of a raid fight: no damage is counted (the stand-in sees no fight).
		void OnRaidEnd(Session session, JPPacket request, short callbackID)
		{
			CountAchievement(session, EAchievementSubType.EAchievementSubType_RaidPlay);
			session.Send(new JPPacketRaidEndAck(), 0, callbackID);
		}

		// The raid's entries back, at the price of the day's n-th recharge.
		void OnRaidRecharge(Session session, JPPacket request, short callbackID)
		{
			ModeState m = Modes(session.Player);
			if (((JPPacketRaidRechargeReq)request).m_RaidTID != RAID_TID)
				Refuse(session, request, callbackID, EErrorType.EErrorType_RaidClose);
			else if (PayAction(session, request, callbackID, EUserActionType.EUserActionType_RaidCountReset, m.RaidRecharges[RAID_TID]))
			{
				m.RaidPlays[RAID_TID] = 0;
				m.RaidRecharges[RAID_TID]++;
				SendRaids(session);
				Done(session, request, callbackID);
			}
		}

		// The wait before the raid's next fight ends.
		void OnRaidTimeReset(Session session, JPPacket request, short callbackID)
		{
			if (((JPPacketRaidTimeResetReq)request).m_RaidTID != RAID_TID)
				Refuse(session, request, callbackID, EErrorType.EErrorType_RaidClose);
			else if (PayAction(session, request, callbackID, EUserActionType.EUserActionType_RaidTimeReset, 0))
			{
				Modes(session.Player).RaidPlayTime[RAID_TID] = 0;
				SendRaids(session);
				Done(session, request, callbackID);
			}
		}

		// ---------------------------------------------------------------- conquest (sky tower)

		// The fights of the climb (GameServer.SkyTower.cs keeps the tower's state). Each ended
		// fight counts as cleared (the stand-in sees no fight) and opens the next floor. On the
		// first floor every hero has full HP (the percent the client reads from play slot
		// EPlaySlotType_ConquestHP) and no skill points; the stand-in keeps no HP lost in a fight.
		void HealForConquest(Session session, PlayerState p)
		{
			List<int> changed = new List<int>();
			foreach (HeroState h in p.Heroes.Values)
			{
				if (h.PlaySlot[(int)EPlaySlotType.EPlaySlotType_ConquestHP] == 100)
					continue;
				h.PlaySlot[(int)EPlaySlotType.EPlaySlotType_ConquestHP] = 100;
				h.PlaySlot[(int)EPlaySlotType.EPlaySlotType_ConquestSP] = 0;
				changed.Add(h.TID);
			}
			if (changed.Count > 0)
				SendHeroes(session, p, changed);
		}

		void OnConquestSlot(Session session, JPPacket request, short callbackID)
		{
			SetParty(session, EPlaySlotType.EPlaySlotType_Conquest, ((JPPacketConquestSlotReq)request).m_Slot);
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketConquestSlotReq>(), callbackID);
		}

		void OnConquestStart(Session session, JPPacket request, short callbackID)
		{
			if (session.Player.ConquestTID <= 1)
				HealForConquest(session, session.Player);
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketConquestStartReq>(), callbackID);
		}

		void OnConquestEnd(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = session.Player;
			JPPacketConquestEndAck ack = new JPPacketConquestEndAck();
			ack.m_RandomRewardCount = GiveFloorReward(session, p, ack.m_RandomReward);
			p.ConquestTID++;
			SendConquestData(session, p);
			CountAchievement(session, EAchievementSubType.EAchievementSubType_ConquestPlay);
			session.Send(ack, 0, callbackID);
		}

		// The tower's Beholder raid: each start counts as a play; no damage is counted (the
		// stand-in sees no fight).
		void OnConquestRaidSlot(Session session, JPPacket request, short callbackID)
		{
			SetParty(session, EPlaySlotType.EPlaySlotType_ConquestRaid, ((JPPacketConquestRaidSlotReq)request).m_Slot);
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketConquestRaidSlotReq>(), callbackID);
		}

		void OnConquestRaidStart(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = session.Player;
			p.ConquestRaidPlayCount++;
			SendConquestData(session, p);
			JPPacketConquestRaidStartAck ack = new JPPacketConquestRaidStartAck();
			ack.m_FriendAccountUID = ((JPPacketConquestRaidStartReq)request).m_FriendAccountUID;
			session.Send(ack, 0, callbackID);
		}

		void OnConquestRaidEnd(Session session, JPPacket request, short callbackID)
		{
			session.Send(new JPPacketConquestRaidEndAck(), 0, callbackID);
		}

		// ---------------------------------------------------------------- explore fights

		// A fight against what the sea search found (GameServer.Explore.cs), with a ship of the
		// player's that is sailing. A won fight ends the search (result 2); a lost one leaves the
		// find to fight again (result 1). No rewards (the stand-in has no drop tables).
		void OnExploreStartBattle(Session session, JPPacket request, short callbackID)
		{
			JPPacketExploreStartBattleReq req = (JPPacketExploreStartBattleReq)request;
			ShipState ship = FindShip(session.Player, req.m_ShipUID);
			short error = 0;
			if (ship == null)
				error = (short)EErrorType.EErrorType_NotExistsTargetShip;
			else if (req.m_BattleType != 1 && req.m_BattleType != 2)
				error = (short)EErrorType.EErrorType_ValueOutOfRange;
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketExploreStartBattleReq>(), callbackID, error);
		}

		// The fight goes on the player's explore record.
		void OnExploreEndBattle(Session session, JPPacket request, short callbackID)
		{
			ModeState m = Modes(session.Player);
			JPPacketExploreEndBattleAck ack = new JPPacketExploreEndBattleAck();
			ack.m_BattleResult = (byte)(((JPPacketExploreEndBattleReq)request).m_Win == 1 ? 2 : 1);
			EXPLORE_BATTLERECORD record = m.ExploreFound;
			record.m_RecordIndex = m.ExploreRecords.Count + 1;
			record.m_Win = (byte)(ack.m_BattleResult == 2 ? 1 : 0);
			record.m_BattleTime = DateTime.Now.Ticks;
			m.ExploreRecords.Add(record);
			m.ExploreDetails.Add(m.ExploreFoundDetail);
			session.Send(ack, 0, callbackID);
		}

		void OnExploreRetireBattle(Session session, JPPacket request, short callbackID)
		{
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketExploreRetireBattleReq>(), callbackID);
		}

		// ---------------------------------------------------------------- world arena

		void SendWorldArenaCoins(Session session)
		{
			JPPacketWorldArenaCoinDataAck coins = new JPPacketWorldArenaCoinDataAck();
			coins.m_WorldArenaCoin = Modes(session.Player).WorldArenaCoins;
			coins.m_WorldArenaCoinRecoveryTime = DAY_SECONDS;
			session.Send(coins, 0, 0);
		}

		void OnWorldArenaEnter(Session session, JPPacket request, short callbackID)
		{
			SendWorldArenaCoins(session);
			CWorldArenaPlayerData me = WorldArenaMine(session.Player);
			JPPacketWorldArenaScoreDataAck score = new JPPacketWorldArenaScoreDataAck();
			score.m_Score = me.m_Score;
			score.m_Rank = me.m_Rank;
			score.m_Grade = me.m_Grade;
			score.m_WeeklyTotal = me.m_WeeklyTotal;
			session.Send(score, 0, 0);
			SendWorldArenaBans(session);
			JPPacketWorldArenaRankerDataAck rankers = new JPPacketWorldArenaRankerDataAck();
			rankers.m_DataCount = 3;
			for (int i = 0; i < rankers.m_DataCount; i++)
				rankers.m_Data[i] = WorldArenaRival(session.Player, i);
			session.Send(rankers, 0, 0);
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketWorldArenaEnterReq>(), callbackID);
		}

		void OnWorldArenaSlot(Session session, JPPacket request, short callbackID)
		{
			SetParty(session, EPlaySlotType.EPlaySlotType_WorldArena, ((JPPacketWorldArenaSlotReq)request).m_CharacterTID);
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketWorldArenaSlotReq>(), callbackID);
		}

		// A fight takes a coin; the rival is a listed one, each in turn (by rank), with its listed
		// party.
		void OnWorldArenaBattleStart(Session session, JPPacket request, short callbackID)
		{
			ModeState m = Modes(session.Player);
			JPPacketWorldArenaBattleStartAck ack = new JPPacketWorldArenaBattleStartAck();
			if (m.WorldArenaCoins <= 0)
			{
				session.Send(ack, (short)EErrorType.EErrorType_WorldArenaCoinShortage, callbackID);
				return;
			}
			m.WorldArenaCoins--;
			SendWorldArenaCoins(session);

			CWorldArenaPlayerData rival = WorldArenaRival(session.Player, m.WorldArenaFights % s_RivalNames.Length);
			ack.m_TargetWorldCode = rival.m_WorldCode;
			ack.m_TargetAccountUID = rival.m_AccountUID;
			ack.m_TargetUserLevel = rival.m_UserLevel;
			ack.m_TargetNickName = rival.m_NickName;
			ack.m_TargetGuildName = rival.m_GuildName;
			ack.m_TargetArenaSlot = rival.m_ArenaSlot;
			ack.m_TargetLeaderSlot = rival.m_LeaderSlot;
			ack.m_TargetScore = rival.m_Score;
			ack.m_TargetRank = rival.m_Rank;
			ack.m_TargetGrade = rival.m_Grade;
			session.Send(ack, 0, callbackID);
		}

		// The end of a world arena fight (the request names no outcome): the fight counts in the
		// week's fights and the answer carries the player's standing, its score unchanged (the
		// stand-in keeps no league).
		void OnWorldArenaBattleEnd(Session session, JPPacket request, short callbackID)
		{
			ModeState m = Modes(session.Player);
			m.WorldArenaFights++;
			CWorldArenaPlayerData me = WorldArenaMine(session.Player);
			JPPacketWorldArenaBattleEndAck ack = new JPPacketWorldArenaBattleEndAck();
			ack.m_Score = me.m_Score;
			ack.m_Rank = me.m_Rank;
			ack.m_Grade = me.m_Grade;
			ack.m_WeeklyTotal = m.WorldArenaFights;
			session.Send(ack, 0, callbackID);
		}

		// The day's coins back, at the price of the day's n-th buy (billing row).
		void OnWorldArenaRecharge(Session session, JPPacket request, short callbackID)
		{
			ModeState m = Modes(session.Player);
			if (!PayAction(session, request, callbackID, EUserActionType.EUserActionType_WorldArenaCoinRecharge, m.WorldArenaCoinBuys))
				return;
			m.WorldArenaCoinBuys++;
			m.WorldArenaCoins = ModeState.WORLD_ARENA_COINS;
			SendWorldArenaCoins(session);
			Done(session, request, callbackID);
		}

		// The grade of a score: the best grade of the world arena reward sheet whose score it reaches.
		int WorldArenaGrade(int score)
		{
			int grade = 0;
			foreach (System.Text.Json.JsonElement row in m_Tables.Rows("worldarenareward"))
				if (score >= Tables.Int(row, "Score") && (grade == 0 || Tables.Int(row, "Grade") < grade))
					grade = Tables.Int(row, "Grade");
			return grade;
		}

		// The arena's rivals (their arena score, six heroes) and the player (no score yet), ranked
		// in that order.
		CWorldArenaPlayerData WorldArenaRival(PlayerState p, int i)
		{
			ARENA_USER_DATA r = MakeRival(p, i);
			CWorldArenaPlayerData d = new CWorldArenaPlayerData();
			d.m_WorldCode = 1;
			d.m_AccountUID = r.m_AccountUID;
			d.m_UserLevel = r.m_UserLevel;
			d.m_NickName = r.m_NickName;
			d.m_GuildName = string.Empty;
			d.m_LeaderSlot = r.m_LeaderSlot;
			d.m_ArenaSlot = new DB_CHARACTER_DATA[6];
			for (int j = 0; j < d.m_ArenaSlot.Length; j++)
				d.m_ArenaSlot[j] = MakeHero(s_RivalHeroes[(i + j) % s_RivalHeroes.Length], r.m_LeaderSlot.m_Level);
			d.m_Score = r.m_ArenaScore;
			d.m_Rank = r.m_ArenaRank;
			d.m_Grade = WorldArenaGrade(d.m_Score);
			return d;
		}

		CWorldArenaPlayerData WorldArenaMine(PlayerState p)
		{
			ARENA_USER_DATA r = MakeArenaMine(p);
			CWorldArenaPlayerData d = new CWorldArenaPlayerData();
			d.m_WorldCode = 1;
			d.m_AccountUID = r.m_AccountUID;
			d.m_UserLevel = r.m_UserLevel;
			d.m_NickName = r.m_NickName;
			d.m_GuildName = string.Empty;
			d.m_LeaderSlot = r.m_LeaderSlot;
			d.m_ArenaSlot = PartyOf(p, EPlaySlotType.EPlaySlotType_WorldArena, 5);
			d.m_Rank = s_RivalNames.Length + 1;
			d.m_Grade = WorldArenaGrade(0);
			d.m_WeeklyTotal = Modes(p).WorldArenaFights;
			return d;
		}

		// The top ranks and the ranks near the player's are the same five.
		void OnWorldArenaTopRank(Session session, JPPacket request, short callbackID)
		{
			CWorldArenaPlayerData[] list = new CWorldArenaPlayerData[s_RivalNames.Length + 1];
			for (int i = 0; i < s_RivalNames.Length; i++)
				list[i] = WorldArenaRival(session.Player, i);
			list[s_RivalNames.Length] = WorldArenaMine(session.Player);
			if (request is JPPacketWorldArenaTopRankReq)
			{
				JPPacketWorldArenaTopRankAck top = new JPPacketWorldArenaTopRankAck();
				top.m_Data = list;
				top.m_DataCount = (short)list.Length;
				session.Send(top, 0, callbackID);
				return;
			}
			JPPacketWorldArenaMyRankAck near = new JPPacketWorldArenaMyRankAck();
			near.m_Data = list;
			near.m_DataCount = (short)list.Length;
			session.Send(near, 0, callbackID);
		}

		// A player of the lists: a rival or the player.
		void OnWorldArenaDetail(Session session, JPPacket request, short callbackID)
		{
			JPPacketWorldArenaDetailReq req = (JPPacketWorldArenaDetailReq)request;
			PlayerState p = session.Player;
			int rival = (int)(req.m_TargetAccountUID - 900001);
			CWorldArenaPlayerData d = rival >= 0 && rival < s_RivalNames.Length ? WorldArenaRival(p, rival)
				: req.m_TargetAccountUID == long.Parse(p.AccountID) ? WorldArenaMine(p) : null;
			JPPacketWorldArenaDetailAck ack = new JPPacketWorldArenaDetailAck();
			if (d == null)
			{
				session.Send(ack, (short)EErrorType.EErrorType_CannotFindUser, callbackID);
				return;
			}
			ack.m_TargetWorldCode = d.m_WorldCode;
			ack.m_TargetAccountUID = d.m_AccountUID;
			ack.m_TargetUserLevel = d.m_UserLevel;
			ack.m_TargetNickName = d.m_NickName;
			ack.m_TargetGuildName = d.m_GuildName;
			ack.m_TargetLeaderSlot = d.m_LeaderSlot;
			for (int i = 0; i < ack.m_TargetArenaSlot.Length; i++)
				ack.m_TargetArenaSlot[i] = i < d.m_ArenaSlot.Length ? d.m_ArenaSlot[i] : MakeHero(0, 1);
			ack.m_TargetScore = d.m_Score;
			ack.m_TargetRank = d.m_Rank;
			ack.m_TargetGrade = d.m_Grade;
			session.Send(ack, 0, callbackID);
		}

		// The grades of the world arena reward sheet, each from its score to the next grade's.
		void OnWorldArenaGrade(Session session, JPPacket request, short callbackID)
		{
			JPPacketWorldArenaGradeAck ack = new JPPacketWorldArenaGradeAck();
			int n = 0;
			foreach (System.Text.Json.JsonElement row in m_Tables.Rows("worldarenareward"))
			{
				if (n == ack.m_Data.Length)
					break;
				ack.m_Data[n].m_Grade = Tables.Int(row, "Grade");
				ack.m_Data[n].m_MinScore = Tables.Int(row, "Score");
				ack.m_Data[n].m_MaxScore = int.MaxValue;
				foreach (System.Text.Json.JsonElement other in m_Tables.Rows("worldarenareward"))
					if (Tables.Int(other, "Score") > ack.m_Data[n].m_MinScore)
						ack.m_Data[n].m_MaxScore = Math.Min(ack.m_Data[n].m_MaxScore, Tables.Int(other, "Score") - 1);
				n++;
			}
			ack.m_DataCount = (short)n;
			session.Send(ack, 0, callbackID);
		}

		// The votes so far (no hero is banned in this league).
		void SendWorldArenaBans(Session session)
		{
			JPPacketWorldArenaBanDataAck data = new JPPacketWorldArenaBanDataAck();
			foreach (KeyValuePair<int, int> kv in m_WorldArenaBans)
			{
				if (data.m_DataCount == data.m_Data.Length)
					break;
				data.m_Data[data.m_DataCount].m_CharacterTID = kv.Key;
				data.m_Data[data.m_DataCount].m_Count = kv.Value;
				data.m_DataCount++;
			}
			session.Send(data, 0, 0);
		}

		// A ban vote, one a week: each hero named gets a vote.
		void OnWorldArenaBan(Session session, JPPacket request, short callbackID)
		{
			long week = (Today() - DateTime.MinValue).Days / 7;
			if (Modes(session.Player).WorldArenaVoteWeek == week)
			{
				Refuse(session, request, callbackID, EErrorType.EErrorType_WorldArenaBan);
				return;
			}
			Modes(session.Player).WorldArenaVoteWeek = week;
			foreach (int tid in ((JPPacketWorldArenaBanReq)request).m_CharacterTID)
			{
				int votes;
				m_WorldArenaBans.TryGetValue(tid, out votes);
				if (tid > 0)
					m_WorldArenaBans[tid] = votes + 1;
			}
			SendWorldArenaBans(session);
			Done(session, request, callbackID);
		}

		// ---------------------------------------------------------------- guild war fights

		// An attack on a party of a member of the guild met in the war (GameServer.Guild.cs): each
		// of the player's two parties attacks once; a beaten party cannot be attacked again.
		void OnGuildWarStartBattle(Session session, JPPacket request, short callbackID)
		{
			JPPacketSetGuildWarStartBattleReq req = (JPPacketSetGuildWarStartBattleReq)request;
			PlayerState p = session.Player;
			GuildState enemy = WarEnemy(p.Guild);
			JPPacketSetGuildWarStartBattleAck ack = new JPPacketSetGuildWarStartBattleAck();
			short error = 0;
			if (p.Guild == null)
				error = (short)EErrorType.EErrorType_NotGuildError;
			else if (enemy == null)
				error = (short)EErrorType.EErrorType_CantFindGuildWar;
			else if (req.m_BattleFieldIndex < 0 || req.m_BattleFieldIndex >= enemy.Members.Count || req.m_DefenseSlot < 1 || req.m_DefenseSlot > 2 || req.m_AttackSlot < 1 || req.m_AttackSlot > 2)
				error = (short)EErrorType.EErrorType_CannotFoundGuildWarTarget;
			else if (WarAttacksBy(p) >= GuildWarAttacks)
				error = (short)EErrorType.EErrorType_NotEnoughtAttackedTicket;
			else if ((UsedWarParties(p) & req.m_AttackSlot) != 0)
				error = (short)EErrorType.EErrorType_AlreadyAttackedSlot;
			else if (PartyBeaten(enemy.Members[req.m_BattleFieldIndex], req.m_DefenseSlot))
				error = (short)EErrorType.EErrorType_AlreadyDiedTeargetField;
			if (error != 0)
			{
				session.Send(ack, error, callbackID);
				return;
			}
			GuildWarAttack a = new GuildWarAttack();
			a.Attacker = p;
			a.Defender = enemy.Members[req.m_BattleFieldIndex];
			a.AttackSlot = req.m_AttackSlot;
			a.DefenseSlot = req.m_DefenseSlot;
			m_WarAttacks.Add(a);
			for (int i = 0; i < ack.m_EnermyHP.Length; i++)
				ack.m_EnermyHP[i] = 100;
			session.Send(ack, 0, callbackID);
		}

		// The end of the player's open attack: the stand-in sees no fight, so it counts as won (the
		// defending party is beaten), as cleared floors do.
		void OnGuildWarEndBattle(Session session, JPPacket request, short callbackID)
		{
			foreach (GuildWarAttack a in m_WarAttacks)
			{
				if (a.Attacker == session.Player && !a.Ended)
				{
					a.Ended = true;
					a.Won = true;
				}
			}
			JPPacketSetGuildWarEndBattleAck ack = new JPPacketSetGuildWarEndBattleAck();
			ack.m_RemainAttackCount = (short)Math.Max(0, GuildWarAttacks - WarAttacksBy(session.Player));
			session.Send(ack, 0, callbackID);
		}

		// ---------------------------------------------------------------- event dungeon

		// The event runs all day; its stages open one after another, each ended fight counting as
		// cleared (the stand-in sees no fight) and giving its experience. No drops.
		void SendEventDungeon(Session session)
		{
			JPPacketEventDungeonDataAck data = new JPPacketEventDungeonDataAck();
			data.m_EventDungeonStage = (short)Modes(session.Player).EventStage;
			data.m_EventDungeonTime = DAY_SECONDS;
			session.Send(data, 0, 0);
		}

		// Only the stage after the last cleared one can be fought; its start spends the energy of its
		// row, as a story stage's does.
		void OnEventDungeonStart(Session session, JPPacket request, short callbackID)
		{
			ModeState m = Modes(session.Player);
			int stage = ((JPPacketEventDungeonStartReq)request).m_EventDungeonStage;
			short error = stage != m.EventStage + 1 ? (short)EErrorType.EErrorType_EventDungeonPlay
				: Wallet.Pay(session.Player, 2011, Energy("eventstage", stage));
			if (error != 0)
			{
				session.Send(new JPPacketEventDungeonStartAck(), error, callbackID);
				return;
			}
			SendCurrencies(session, session.Player);
			m.EventStagePlaying = stage;
			session.Send(new JPPacketEventDungeonStartAck(), 0, callbackID);
		}

		void OnEventDungeonEnd(Session session, JPPacket request, short callbackID)
		{
			ModeState m = Modes(session.Player);
			if (m.EventStagePlaying > m.EventStage)
				m.EventStage = m.EventStagePlaying;
			if (m.EventStagePlaying != 0)
				GiveExperience(session, session.Player, EPlaySlotType.EPlaySlotType_Stage, Energy("eventstage", m.EventStagePlaying));
			m.EventStagePlaying = 0;
			JPPacketEventDungeonEndAck ack = new JPPacketEventDungeonEndAck();
			ack.m_OpenEventDungeonStage = (short)m.EventStage;
			session.Send(ack, 0, callbackID);
		}
	}
}
