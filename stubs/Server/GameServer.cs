// Stand-in for the game's game server (JCNetworkManager's peer). The game login gets the player's
// data as the pushes the client registers (levels, currencies, options, tutorial flags, heroes,
// equipment, materials, stage and gold mine progress) ahead of the login ack. A few requests
// whose answer the client's next step reads have their own rule below; every other request gets
// its ack (request type + 1, the same callback id) with default fields. It reads the billing table
// (the prices of recharges and instant clears, as the client shows them) and, where a rule needs a
// row, the client's data tables (Tables.cs: e.g. a stage's energy and drops). It sees no fight
// (the client reports a fight's score) and never marks a purchase as paid.
using System;
using System.Collections.Generic;
using System.Threading;

namespace StandInServer
{
	public partial class GameServer : IPacketHandler
	{
		delegate void Rule(Session session, JPPacket request, short callbackID);

		readonly PacketCatalog m_Catalog;
		readonly ServerSettings m_Settings;
		readonly Dictionary<short, Rule> m_Rules = new Dictionary<short, Rule>();
		readonly BillingTable m_Billing;

		// Accounts by account token; the lock guards them and every player's state.
		readonly Dictionary<string, PlayerState> m_Players = new Dictionary<string, PlayerState>();
		readonly object m_Lock = new object();
		int m_NextAccountID = 100001;
		int m_NextBattleKey = 1;

		public GameServer(PacketCatalog catalog, ServerSettings settings)
		{
			m_Catalog = catalog;
			m_Settings = settings;
			m_Billing = BillingTable.Load(settings.BillingFile());
			m_Tables = Tables.Load(settings.BillingFile() == null ? null : System.IO.Path.GetDirectoryName(settings.BillingFile()));
			foreach (EquipmentState e in settings.NewPlayer.Equipment.Values)
				m_Tables.Fill(e);
			settings.NewPlayer.UserExp = m_Tables.LevelExp("userexp", settings.NewPlayer.UserLevel);

			Add<JPPacketPlayerLoginReq>(OnPlayerLogin);
			Add<JPPacketPlayerRegisterReq>(OnPlayerRegister);
			Add<JPPacketNickNameChangeReq>(OnNickNameChange);
			Add<JPPacketGameOptionReq>(OnGameOption);
			Add<JPPacketTutorialClearReq>(OnTutorialClear);
			Add<JPPacketStageSlotReq>(OnStageSlot);
			Add<JPPacketStageStartReq>(OnStageStart);
			Add<JPPacketStageEndReq>(OnStageEnd);
			Add<JPPacketStageImmediatelyReq>(OnStageImmediately);
			Add<JPPacketStageResetReq>(OnStageReset);
			Add<JPPacketMineImmediatelyReq>(OnMineImmediately);
			Add<JPPacketMineRechargeReq>(OnMineRecharge);
			Add<JPPacketTimeLineReq>(OnTimeLine);
			Add<JPPacketMineStartReq>(OnMineStart);
			Add<JPPacketMineEndReq>(OnMineEnd);
			Add<JPPacketMaterialSellReq>(OnMaterialSell);
			Add<JPPacketEnergyRechargeReq>(OnEnergyRecharge);
			Add<JPPacketGamePointRechargeReq>(OnGamePointRecharge);
			Add<JPPacketSkillPointRechargeReq>(OnSkillPointRecharge);
			Add<JPPacketBillingVerifyReq>(OnBillingVerify);
			AddModeRules();
			AddGuildRules();
			AddExploreRules();
			AddSkyTowerRules();
			AddItemRules();
			AddLobbyRules();
			AddShopRules();
		}

		void Add<T>(Rule rule) where T : JPPacket
		{
			m_Rules.Add(PacketCatalog.TypeCode<T>(), rule);
		}

		// The account of a token, as the game server keeps it (tests look at it).
		public PlayerState FindPlayer(string accountToken)
		{
			lock (m_Lock)
			{
				PlayerState p;
				m_Players.TryGetValue(accountToken ?? string.Empty, out p);
				return p;
			}
		}

		public void OnPacket(Session session, short type, short callbackID, byte[] plain)
		{
			Rule rule;
			lock (m_Lock)
			{
				// The rules need a logged-in player (the client sends nothing else before its login).
				bool loggedIn = session.Player != null || type == PacketCatalog.TypeCode<JPPacketPlayerLoginReq>();
				// Energy that grew back since the last request (the alive packet comes every 15 s).
				if (session.Player != null && SettleEnergy(session.Player))
					SendEnergy(session, session.Player);
				if (session.Player != null && NewDay(session.Player))
					SendDayCounts(session, session.Player);
				if (loggedIn && m_Rules.TryGetValue(type, out rule))
				{
					JPPacket request = m_Catalog.Read(type, plain);
					rule(session, request, callbackID);
				}
				else
				{
					Acks.SendEmpty(m_Catalog, session, type, callbackID);
				}
			}
		}

		public void OnClose(Session session)
		{
		}

		// ---------------------------------------------------------------- login and account

		void OnPlayerLogin(Session session, JPPacket request, short callbackID)
		{
			JPPacketPlayerLoginReq req = (JPPacketPlayerLoginReq)request;
			string token = req.m_AccountToken ?? string.Empty;

			PlayerState player;
			if (!m_Players.TryGetValue(token, out player))
			{
				player = m_Settings.NewPlayer.Clone();
				player.AccountToken = token;
				player.AccountID = (m_NextAccountID++).ToString();
				player.Newbie = true;
				player.Day = Today();
				m_Players.Add(token, player);
			}
			else
			{
				player.Newbie = false;
				NewDay(player);
			}
			session.Player = player;
			player.LastLoginTime = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;

			SendPlayerData(session, player);
			session.Send(MakeLoginAck(player, req.m_AccessToken), 0, callbackID);
		}

		static JPPacketPlayerLoginAck MakeLoginAck(PlayerState player, string accessToken)
		{
			JPPacketPlayerLoginAck ack = new JPPacketPlayerLoginAck();
			ack.m_AccountID = player.AccountID;
			ack.m_UserType = 0;
			ack.m_UserID = player.AccountID;
			ack.m_NickName = player.NickName;
			ack.m_Newbie = (byte)(player.Newbie ? 1 : 0);
			ack.m_ChatBlockEndTime = 0;
			ack.m_AccessToken = accessToken;
			return ack;
		}

		// Everything the client keeps about the player, as pushes (callback id 0).
		void SendPlayerData(Session session, PlayerState p)
		{
			JPPacketUserLevelDataAck level = new JPPacketUserLevelDataAck();
			level.m_UserLevel = p.UserLevel;
			level.m_UserEXP = p.UserExp;
			session.Send(level, 0, 0);

			JPPacketVIPLevelDataAck vip = new JPPacketVIPLevelDataAck();
			vip.m_VIPLevel = p.VipLevel;
			vip.m_VIPEXP = p.VipExp;
			session.Send(vip, 0, 0);

			SendCurrencies(session, p);

			SendPoints(session, p);

			JPPacketGameOptionDataAck option = new JPPacketGameOptionDataAck();
			option.m_GameOption = p.GameOption;
			session.Send(option, 0, 0);

			SendTutorial(session, p);

			session.Send(new JPPacketDailyRewardDataAck(), 0, 0);

			SendHeroes(session, p, null);

			SendEquipment(session, new List<EquipmentState>(p.Equipment.Values), 1);

			SendMaterials(session, p, null);
			SendStages(session, p, -1);
			SendModeData(session, p);
			SendMine(session, p);
			SendLobbyData(session, p);
			SendPurchaseData(session, p);
		}

		void SendCurrencies(Session session, PlayerState p)
		{
			JPPacketCashPointDataAck cash = new JPPacketCashPointDataAck();
			cash.m_CashPoint = p.CashPoint;
			session.Send(cash, 0, 0);

			JPPacketGamePointDataAck gold = new JPPacketGamePointDataAck();
			gold.m_GamePoint = p.GamePoint;
			gold.m_GamePointRechargeCount = p.GamePointRechargeCount;
			session.Send(gold, 0, 0);

			SendEnergy(session, p);
		}

		// The energy with the seconds until its next point (0 at the cap).
		void SendEnergy(Session session, PlayerState p)
		{
			SettleEnergy(p);
			JPPacketEnergyDataAck energy = new JPPacketEnergyDataAck();
			energy.m_Energy = p.Energy;
			if (p.Energy < EnergyMax(p))
				energy.m_EnergyRecoveryTime = Math.Max(1, p.EnergyTime + m_Settings.EnergySeconds - NowSeconds());
			energy.m_EnergyRechargeCount = p.EnergyRechargeCount;
			session.Send(energy, 0, 0);
		}

		// The energy cap of the player's level (userexp Benefit[0], as the top bar shows it).
		int EnergyMax(PlayerState p)
		{
			System.Text.Json.JsonElement? row = m_Tables.Find("userexp", "Level", p.UserLevel);
			return row == null ? 0 : Tables.Int(row.Value, "Benefit", 0);
		}

		// Below the cap, energy grows back one point every EnergySeconds; true when it grew.
		bool SettleEnergy(PlayerState p)
		{
			long now = NowSeconds();
			if (p.EnergyTime == 0 || p.Energy >= EnergyMax(p))
			{
				p.EnergyTime = now;
				return false;
			}
			int points = (int)((now - p.EnergyTime) / Math.Max(1, m_Settings.EnergySeconds));
			if (points <= 0)
				return false;
			p.Energy = Math.Min(EnergyMax(p), p.Energy + points);
			p.EnergyTime += (long)points * m_Settings.EnergySeconds;
			return true;
		}

		static void SendPoints(Session session, PlayerState p)
		{
			JPPacketSkillPointDataAck skill = new JPPacketSkillPointDataAck();
			skill.m_SkillPoint = p.SkillPoint;
			skill.m_SkillPointRechargeCount = p.SkillPointRechargeCount;
			session.Send(skill, 0, 0);

			JPPacketSocialPointDataAck social = new JPPacketSocialPointDataAck();
			social.m_SocialPoint = p.SocialPoint;
			session.Send(social, 0, 0);

			JPPacketArenaPointDataAck arena = new JPPacketArenaPointDataAck();
			arena.m_ArenaPoint = p.ArenaPoint;
			session.Send(arena, 0, 0);

			JPPacketRaidPointDataAck raid = new JPPacketRaidPointDataAck();
			raid.m_RaidPoint = p.RaidPoint;
			session.Send(raid, 0, 0);

			JPPacketConquestPointDataAck conquest = new JPPacketConquestPointDataAck();
			conquest.m_ConquestPoint = p.ConquestPoint;
			session.Send(conquest, 0, 0);

			JPPacketGuildPointDataAck guild = new JPPacketGuildPointDataAck();
			guild.m_GuildPoint = p.GuildPoint;
			guild.m_GuildExp = p.Guild != null ? p.Guild.Exp : 0;
			session.Send(guild, 0, 0);
		}

		static void SendTutorial(Session session, PlayerState p)
		{
			JPPacketTutorialDataAck tutorial = new JPPacketTutorialDataAck();
			tutorial.m_Tutorial = p.Tutorial;
			session.Send(tutorial, 0, 0);
		}

		// All heroes, or only the given ones (the client keeps heroes a packet does not name).
		static void SendHeroes(Session session, PlayerState p, ICollection<int> only)
		{
			JPPacketCharacterDataAck ack = new JPPacketCharacterDataAck();
			int n = 0;
			foreach (HeroState h in p.Heroes.Values)
			{
				if (only != null && !only.Contains(h.TID))
					continue;
				if (n == ack.m_Data.Length)
				{
					ack.m_DataCount = (short)n;
					session.Send(ack, 0, 0);
					ack = new JPPacketCharacterDataAck();
					n = 0;
				}
				DB_CHARACTER_DATA d = new DB_CHARACTER_DATA();
				d.m_TID = h.TID;
				d.m_Level = h.Level;
				d.m_EXP = h.Exp;
				d.m_Grade = h.Grade;
				d.m_Rare = h.Rare;
				d.m_PlaySlot = (byte[])h.PlaySlot.Clone();
				d.m_SkillLevel = (byte[])h.SkillLevel.Clone();
				d.m_Requirement = (byte[])h.Requirement.Clone();
				d.m_Equipment = new DB_EQUIPMENT_DATA[4];
				for (int j = 0; j < 4; j++)
					if (h.Equipment[j] != null)
						d.m_Equipment[j] = h.Equipment[j].ToData(1);
				d.m_CostumeTID = h.CostumeTID;
				d.m_State = 1;
				ack.m_Data[n++] = d;
			}
			ack.m_DataCount = (short)n;
			session.Send(ack, 0, 0);
		}

		// All materials, or the given TIDs (a count of 0 tells the client to drop one).
		static void SendMaterials(Session session, PlayerState p, ICollection<int> only)
		{
			JPPacketMaterialDataAck ack = new JPPacketMaterialDataAck();
			int n = 0;
			IEnumerable<int> tids = only != null ? only : (IEnumerable<int>)p.Materials.Keys;
			foreach (int tid in tids)
			{
				if (n == ack.m_Data.Length)
				{
					ack.m_DataCount = (short)n;
					session.Send(ack, 0, 0);
					ack = new JPPacketMaterialDataAck();
					n = 0;
				}
				ack.m_Data[n].m_TID = tid;
				ack.m_Data[n].m_Count = p.GetMaterial(tid);
				n++;
			}
			ack.m_DataCount = (short)n;
			session.Send(ack, 0, 0);
		}

		// Stage progress, one packet per row of 100 stages; row -1 = every row (at least row 0).
		static void SendStages(Session session, PlayerState p, int onlyRow)
		{
			SortedSet<int> rows = new SortedSet<int>();
			if (onlyRow >= 0)
				rows.Add(onlyRow);
			else
			{
				rows.Add(0);
				foreach (int tid in p.Stages.Keys)
					rows.Add(tid / 100);
			}

			int lastClear = 0;
			foreach (KeyValuePair<int, StageState> kv in p.Stages)
				if (kv.Value.Score > 0 && kv.Key > lastClear)
					lastClear = kv.Key;

			foreach (int row in rows)
			{
				JPPacketStageDataAck ack = new JPPacketStageDataAck();
				ack.m_StartIndex = row;
				for (int i = 0; i < 100; i++)
				{
					StageState s;
					if (p.Stages.TryGetValue(row * 100 + i, out s))
					{
						ack.m_Score[i] = s.Score;
						ack.m_PlayCount[i] = s.PlayCount;
						ack.m_ResetCount[i] = s.ResetCount;
					}
				}
				ack.m_ClearStageID = (short)lastClear;
				session.Send(ack, 0, 0);
			}
		}

		void OnPlayerRegister(Session session, JPPacket request, short callbackID)
		{
			JPPacketPlayerRegisterReq req = (JPPacketPlayerRegisterReq)request;
			short error = CheckNickName(session.Player, req.m_NickName);
			if (error == 0)
			{
				session.Player.NickName = req.m_NickName;
				// The client learns its name from the login ack: it comes again, as a push.
				session.Send(MakeLoginAck(session.Player, string.Empty), 0, 0);
			}
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketPlayerRegisterReq>(), callbackID, error);
		}

		// A new name takes one name change ticket (item 3661).
		void OnNickNameChange(Session session, JPPacket request, short callbackID)
		{
			JPPacketNickNameChangeReq req = (JPPacketNickNameChangeReq)request;
			JPPacketNickNameChangeAck ack = new JPPacketNickNameChangeAck();
			ack.m_OldNickName = session.Player.NickName;
			short error = CheckNickName(session.Player, req.m_NickName);
			if (error == 0 && session.Player.GetMaterial(3661) <= 0)
				error = (short)EErrorType.EErrorType_NickNameChangeItem;
			if (error == 0)
			{
				session.Player.NickName = req.m_NickName;
				session.Player.AddMaterial(3661, -1);
				SendMaterials(session, session.Player, new int[] { 3661 });
			}
			ack.m_NewNickName = session.Player.NickName;
			session.Send(ack, error, callbackID);
		}

		// Empty, or another account's name.
		short CheckNickName(PlayerState player, string name)
		{
			if (string.IsNullOrEmpty(name))
				return (short)EErrorType.EErrorType_NickNameNeed;
			foreach (PlayerState other in m_Players.Values)
			{
				if (other != player && other.NickName == name)
					return (short)EErrorType.EErrorType_NickNameDuplication;
			}
			return 0;
		}

		void OnGameOption(Session session, JPPacket request, short callbackID)
		{
			session.Player.GameOption = ((JPPacketGameOptionReq)request).m_GameOption;
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketGameOptionReq>(), callbackID);
		}

		// An ETutorialType is the lesson's bit (the first random box is the bit 2 that GotchaUI
		// tests); the flags come back as a push before the ack.
		void OnTutorialClear(Session session, JPPacket request, short callbackID)
		{
			int type = ((JPPacketTutorialClearReq)request).m_TutorialType;
			if (type > 0 && session.Player.Tutorial != -1)
				session.Player.Tutorial |= type;
			SendTutorial(session, session.Player);
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketTutorialClearReq>(), callbackID);
		}

		// ---------------------------------------------------------------- a new day

		// The server's date (the machine's, moved by ClockDays), as attendance counts its days.
		DateTime Today()
		{
			return DateTime.Now.Date.AddDays(m_Settings.ClockDays);
		}

		// The first request of a new day starts the day's counts again: recharges and buys, entries
		// (boss plays and resets, arena, dungeons, raids, world arena coins, the tower's Beholder and
		// recovery rolls), the daily missions, the daily rewards, the login reward, friend gifts and the
		// board game; true when it did.
		bool NewDay(PlayerState p)
		{
			if (p.Day == Today())
				return false;
			p.Day = Today();
			p.GamePointRechargeCount = 0;
			p.EnergyRechargeCount = 0;
			p.SkillPointRechargeCount = 0;
			p.MineCoinRechargeCount = 0;
			p.ExplorePointRechargeCount = 0;
			p.ConquestRaidPlayCount = 0;
			System.Text.Json.JsonElement? vip = m_Tables.Find("vipexp", "Level", p.VipLevel);
			p.ConquestRefreshCount = vip == null ? 0 : Tables.Int(vip.Value, "Benefit", (int)EVIPBenefitType.EVIPBenefitType_ConquestReset);
			p.GuildTodayDonatePoint = 0;
			foreach (StageState s in p.Stages.Values)
			{
				s.PlayCount = new StageState().PlayCount;
				s.ResetCount = 0;
			}
			ModeState m = Modes(p);
			m.ArenaCount = 0;
			m.ArenaTicketBuys = 0;
			m.DailyDungeonPlays = 0;
			m.DungeonPlays = new int[5];
			m.RaidPlays = new int[5];
			m.RaidRecharges = new int[5];
			m.WorldArenaCoins = ModeState.WORLD_ARENA_COINS;
			m.WorldArenaCoinBuys = 0;
			LobbyState l = Lobby(p);
			l.DailyRecvCount = new int[5];
			l.DailyRecvTime = new long[5];
			l.ConnectionRewards.Clear();
			l.ConnectedAt = NowSeconds();
			l.MiniGame = new MINIGAME_DATA();
			foreach (FriendLink link in l.Friends.Values)
				link.GiveFlag = 0;
			foreach (Dictionary<string, System.Text.Json.JsonElement> r in m_AchievementRows)
			{
				if (Int(r, "MainType") != (int)EAchievementMainType.EAchievementMainType_Daily)
					continue;
				l.AchievementsDone.Remove(Int(r, "TID"));
				l.AchievementCounts.Remove(Int(r, "SubType"));
			}
			return true;
		}

		// The pushes that carry the day's counts.
		void SendDayCounts(Session session, PlayerState p)
		{
			SendCurrencies(session, p);
			SendPoints(session, p);
			SendMine(session, p);
			SendExplorePoints(session, p);
			SendStages(session, p, -1);
			SendRaids(session);
			SendArenaData(session);
			SendWorldArenaCoins(session);
			SendDailyRewards(session, p);
			SendConnectionRewards(session, p);
			SendAchievements(session, p);
		}

		// ---------------------------------------------------------------- story stages

		// The story party: the heroes named in the slots take places 1..5, the others leave it.
		void OnStageSlot(Session session, JPPacket request, short callbackID)
		{
			JPPacketStageSlotReq req = (JPPacketStageSlotReq)request;
			int slotIndex = (int)EPlaySlotType.EPlaySlotType_Stage;
			List<int> changed = new List<int>();
			foreach (HeroState h in session.Player.Heroes.Values)
			{
				byte place = 0;
				for (int i = 0; i < req.m_Slot.Length; i++)
					if (req.m_Slot[i] == h.TID && h.TID != 0)
						place = (byte)(i + 1);
				if (h.PlaySlot[slotIndex] != place)
				{
					h.PlaySlot[slotIndex] = place;
					changed.Add(h.TID);
				}
			}
			if (changed.Count > 0)
				SendHeroes(session, session.Player, changed);
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketStageSlotReq>(), callbackID);
		}

		// The stage's energy (its table row) is paid and the fight gets a new battle key; its drops are
		// rolled from the stage's drop rows (chance in 1/10000) and go with the start ack.
		void OnStageStart(Session session, JPPacket request, short callbackID)
		{
			JPPacketStageStartReq req = (JPPacketStageStartReq)request;
			PlayerState p = session.Player;
			System.Text.Json.JsonElement? stage = m_Tables.Find("stage", "Index", req.m_StageTID);
			int energy = stage == null ? 0 : Tables.Int(stage.Value, "Energy");
			if (p.Energy < energy)
			{
				session.Send(new JPPacketStageStartAck(), (short)EErrorType.EErrorType_EnergyShortage, callbackID);
				return;
			}
			p.Energy -= energy;
			SendCurrencies(session, p);
			p.PlayingStageTID = req.m_StageTID;
			p.BattleUniqueKey = Interlocked.Increment(ref m_NextBattleKey);

			JPPacketBattlePlayAck play = new JPPacketBattlePlayAck();
			play.m_BattleUniqueKey = p.BattleUniqueKey;
			session.Send(play, 0, 0);

			JPPacketStageStartAck ack = new JPPacketStageStartAck();
			List<ITEM_BASE_DATA> drops = RollDrops("stagedrop", req.m_StageTID, 1);
			p.StageRewards = drops.ToArray();
			drops.CopyTo(ack.m_RandomReward);
			CountStageStartAchievements(session, req.m_FriendAccountUID);
			session.Send(ack, 0, callbackID);
		}

		// Drops of count clears of a stage, rolled from its rows of a drop table (chance in 1/10000;
		// at most the 50 slots of an ack).
		List<ITEM_BASE_DATA> RollDrops(string table, int stageTID, int count)
		{
			List<ITEM_BASE_DATA> drops = new List<ITEM_BASE_DATA>();
			for (int i = 0; i < count; i++)
			{
				foreach (System.Text.Json.JsonElement row in m_Tables.Rows(table))
				{
					if (Tables.Int(row, "Stage") != stageTID)
						continue;
					foreach (System.Text.Json.JsonElement drop in row.GetProperty("Drop").EnumerateArray())
					{
						if (Tables.Int(drop, "ItemTID") != 0 && drops.Count < 50 && m_Random.Next(10000) < Tables.Int(drop, "Prob"))
							drops.Add(Item(Tables.Int(drop, "ItemTID"), m_Random.Next(Tables.Int(drop, "Min"), Tables.Int(drop, "Max") + 1)));
					}
				}
			}
			return drops;
		}

		// The end of the fight started last, with the score the client's fight gave (stars, 0 when
		// lost): a better score is kept and a won fight gets its drops; a stage that was not started,
		// or an old battle key, is refused.
		void OnStageEnd(Session session, JPPacket request, short callbackID)
		{
			JPPacketStageEndReq req = (JPPacketStageEndReq)request;
			PlayerState p = session.Player;
			JPPacketStageEndAck ack = new JPPacketStageEndAck();
			ack.m_StageTID = req.m_StageTID;
			if (p.BattleUniqueKey == 0 || req.m_BattleUniqueKey != p.BattleUniqueKey || req.m_StageTID != p.PlayingStageTID)
			{
				session.Send(ack, (short)EErrorType.EErrorType_NotStatePlay, callbackID);
				return;
			}
			p.BattleUniqueKey = 0;

			StageState s = p.GetStage(req.m_StageTID);
			byte score = (byte)Math.Max(0, Math.Min(3, req.m_Score));
			if (score > 0 && p.StageRewards != null)
				GiveDrops(session, p, p.StageRewards);
			if (score > 0)
				GiveExperience(session, p, EPlaySlotType.EPlaySlotType_Stage, Energy("stage", req.m_StageTID));
			p.StageRewards = null;
			if (s.Score < score)
				s.Score = score;
			if (s.PlayCount > 0)
				s.PlayCount--;
			SendStages(session, p, req.m_StageTID / 100);
			SendSpecialMission(session, p);
			CountStageAchievements(session, req.m_StageTID, score > 0);

			ack.m_Score = score;
			ack.m_PlayCount = s.PlayCount;
			session.Send(ack, 0, callbackID);
		}

		// Drops of a won fight: equipment into the bag, currencies and materials.
		void GiveDrops(Session session, PlayerState p, ITEM_BASE_DATA[] drops)
		{
			List<EquipmentState> equipment = new List<EquipmentState>();
			List<ITEM_BASE_DATA> items = new List<ITEM_BASE_DATA>();
			foreach (ITEM_BASE_DATA drop in drops)
			{
				if (m_Tables.Find("itemequip", "ID", drop.m_ItemTID) == null)
				{
					items.Add(drop);
					continue;
				}
				for (int i = 0; i < drop.m_ItemCount; i++)
				{
					EquipmentState e = p.AddEquipment(drop.m_ItemTID);
					m_Tables.Fill(e);
					equipment.Add(e);
				}
			}
			if (equipment.Count > 0)
				SendEquipment(session, equipment, 1);
			GiveItems(session, p, items);
		}

		// Experience of a won fight or an instant clear, one rule for every mode: no table names a
		// fight's experience, so the player and each hero of the fight's party gain the energy of
		// its table row; levels follow the userexp and chexp steps. Each level gained gives the
		// energy of its userexp row (as UserLevelUpUI adds it up), sent before the level; a hero
		// stops at the hero level cap of the player's level, as with EXP potions. The level and the
		// heroes come as pushes before the end ack, as at the login.
		void GiveExperience(Session session, PlayerState p, EPlaySlotType slot, int exp)
		{
			int before = p.UserLevel;
			p.UserExp += exp;
			p.UserLevel = Math.Max(p.UserLevel, m_Tables.Level("userexp", p.UserExp));
			for (int i = before + 1; i <= p.UserLevel; i++)
			{
				System.Text.Json.JsonElement? gained = m_Tables.Find("userexp", "Level", i);
				p.Energy += gained == null ? 0 : Tables.Int(gained.Value, "Benefit", (int)EUserBenefitType.EUserBenefitType_LevelUpEnergy);
			}
			if (p.UserLevel > before)
				SendEnergy(session, p);
			JPPacketUserLevelDataAck level = new JPPacketUserLevelDataAck();
			level.m_UserLevel = p.UserLevel;
			level.m_UserEXP = p.UserExp;
			session.Send(level, 0, 0);

			System.Text.Json.JsonElement? user = m_Tables.Find("userexp", "Level", p.UserLevel);
			int cap = user == null ? 0 : Tables.Int(user.Value, "Benefit", (int)EUserBenefitType.EUserBenefitType_CharacterLevelMax);
			System.Text.Json.JsonElement? last = m_Tables.Find("chexp", "Level", cap);
			int maxExp = last == null ? int.MaxValue : Tables.Int(last.Value, "NextExp");
			List<int> changed = new List<int>();
			foreach (HeroState h in p.Heroes.Values)
			{
				if (h.PlaySlot[(int)slot] == 0)
					continue;
				h.Exp = Math.Max(h.Exp, (int)Math.Min((long)h.Exp + exp, maxExp));
				h.Level = (byte)Math.Max(h.Level, Math.Min(m_Tables.HeroLevel(h.Exp), cap));
				changed.Add(h.TID);
			}
			SendHeroes(session, p, changed);
		}

		// The energy of a fight's table row (0 when there is none).
		int Energy(string table, int index)
		{
			System.Text.Json.JsonElement? row = m_Tables.Find(table, "Index", index);
			return row == null ? 0 : Tables.Int(row.Value, "Energy");
		}

		static void SendMine(Session session, PlayerState p)
		{
			JPPacketMineDataAck mine = new JPPacketMineDataAck();
			mine.m_MineCoin = p.MineCoin;
			mine.m_MineTID = p.MineTID;
			mine.m_MineCoinRechargeCount = p.MineCoinRechargeCount;
			session.Send(mine, 0, 0);
		}

		// A gold mine fight costs a pickaxe and gets a new battle key.
		void OnMineStart(Session session, JPPacket request, short callbackID)
		{
			JPPacketMineStartReq req = (JPPacketMineStartReq)request;
			PlayerState p = session.Player;
			if (p.MineCoin < 1)
			{
				session.Send(new JPPacketMineStartAck(), (short)EErrorType.EErrorType_MineCoinShortage, callbackID);
				return;
			}
			p.MineCoin--;
			p.PlayingStageTID = req.m_MineTID;
			p.BattleUniqueKey = Interlocked.Increment(ref m_NextBattleKey);
			SendMine(session, p);

			JPPacketBattlePlayAck play = new JPPacketBattlePlayAck();
			play.m_BattleUniqueKey = p.BattleUniqueKey;
			session.Send(play, 0, 0);

			session.Send(new JPPacketMineStartAck(), 0, callbackID);
		}

		// The end of the mine fight started last, with the client's score (0 when lost): a won
		// mine stage past the last one won becomes the last one won.
		void OnMineEnd(Session session, JPPacket request, short callbackID)
		{
			JPPacketMineEndReq req = (JPPacketMineEndReq)request;
			PlayerState p = session.Player;
			JPPacketMineEndAck ack = new JPPacketMineEndAck();
			if (p.BattleUniqueKey == 0 || req.m_BattleUniqueKey != p.BattleUniqueKey || req.m_MineTID != p.PlayingStageTID)
			{
				session.Send(ack, (short)EErrorType.EErrorType_NotStatePlay, callbackID);
				return;
			}
			p.BattleUniqueKey = 0;
			ack.m_Score = Math.Max(0, Math.Min(3, req.m_Score));
			if (ack.m_Score > 0 && req.m_MineTID > p.MineTID)
				p.MineTID = req.m_MineTID;
			if (ack.m_Score > 0)
				GiveExperience(session, p, EPlaySlotType.EPlaySlotType_Stage, Energy("minestage", req.m_MineTID));
			SendMine(session, p);
			session.Send(ack, 0, callbackID);
		}

		// An instant clear of a stage cleared with full score: paid with the clear ticket (material
		// 2000, one a clear) or with gems at the price of the billing table, and with the stage's
		// energy; it counts as plays and gives the drops rolled from the stage's drop rows.
		void OnStageImmediately(Session session, JPPacket request, short callbackID)
		{
			JPPacketStageImmediatelyReq req = (JPPacketStageImmediatelyReq)request;
			PlayerState p = session.Player;
			JPPacketStageImmediatelyAck ack = new JPPacketStageImmediatelyAck();
			ack.m_StageTID = req.m_StageTID;
			int count = Math.Max(1, req.m_Count);
			StageState s;
			if (!p.Stages.TryGetValue(req.m_StageTID, out s) || s.Score < 3)
			{
				session.Send(ack, (short)EErrorType.EErrorType_StageScore, callbackID);
				return;
			}
			System.Text.Json.JsonElement? stage = m_Tables.Find("stage", "Index", req.m_StageTID);
			int energy = (stage == null ? 0 : Tables.Int(stage.Value, "Energy")) * count;
			if (p.Energy < energy)
			{
				session.Send(ack, (short)EErrorType.EErrorType_EnergyShortage, callbackID);
				return;
			}

			List<int> materials = new List<int>();
			short error = PayImmediately(p, req.m_UseCashPoint != 0, count, materials);
			if (error != 0)
			{
				session.Send(ack, error, callbackID);
				return;
			}

			p.Energy -= energy;
			s.PlayCount = (byte)Math.Max(0, s.PlayCount - count);
			SendCurrencies(session, p);
			if (materials.Count > 0)
				SendMaterials(session, p, materials);
			List<ITEM_BASE_DATA> drops = RollDrops("stagedrop", req.m_StageTID, count);
			GiveDrops(session, p, drops.ToArray());
			drops.CopyTo(ack.m_RandomReward);
			SendStages(session, p, req.m_StageTID / 100);
			GiveExperience(session, p, EPlaySlotType.EPlaySlotType_Stage, Energy("stage", req.m_StageTID) * count);
			ack.m_Score = s.Score;
			ack.m_PlayCount = s.PlayCount;
			session.Send(ack, 0, callbackID);
		}

		// The boss plays of a stage bought back, at the price of the billing row the client shows
		// (the first); at most the resets of the player's VIP level (Benefit[10]) a stage.
		void OnStageReset(Session session, JPPacket request, short callbackID)
		{
			JPPacketStageResetReq req = (JPPacketStageResetReq)request;
			PlayerState p = session.Player;
			JPPacketStageResetAck ack = new JPPacketStageResetAck();
			ack.m_StageTID = req.m_StageTID;
			StageState s = p.GetStage(req.m_StageTID);
			System.Text.Json.JsonElement? vip = m_Tables.Find("vipexp", "Level", p.VipLevel);
			BillingRow row = m_Billing.Get(EUserActionType.EUserActionType_StageBossCountReset, 0);
			short error = 0;
			if (row == null)
				error = (short)EErrorType.EErrorType_RechargeInfo;
			else if (vip == null || s.ResetCount >= Tables.Int(vip.Value, "Benefit", (int)EVIPBenefitType.EVIPBenefitType_StageBossRecharge))
				error = (short)EErrorType.EErrorType_StageReset;
			else
				error = Wallet.Pay(p, row.PriceItemID, row.Price);
			if (error != 0)
			{
				session.Send(ack, error, callbackID);
				return;
			}
			s.PlayCount = new StageState().PlayCount;
			s.ResetCount++;
			SendCurrencies(session, p);
			if (!Wallet.IsCurrency(row.PriceItemID))
				SendMaterials(session, p, new List<int> { row.PriceItemID });
			ack.m_PlayCount = s.PlayCount;
			ack.m_ResetCount = s.ResetCount;
			session.Send(ack, 0, callbackID);
		}

		// An instant clear's price: the clear ticket (material 2000, one a clear), or gems at the
		// instant clear price the client shows; the materials paid are added to the list.
		short PayImmediately(PlayerState p, bool useCash, int count, List<int> materials)
		{
			if (!useCash)
			{
				materials.Add(2000);
				return Wallet.Pay(p, 2000, count);
			}
			BillingRow row = m_Billing.Get(EUserActionType.EUserActionType_StageImmediately, 0);
			if (row == null)
				return (short)EErrorType.EErrorType_RechargeInfo;
			if (!Wallet.IsCurrency(row.PriceItemID))
				materials.Add(row.PriceItemID);
			return Wallet.Pay(p, row.PriceItemID, row.Price * count);
		}

		// A gold mine stage's instant clear, as a stage's: paid with the clear ticket (material 2000,
		// one a clear) or with gems at the instant clear price the client shows, and with a pickaxe a
		// clear; it gives the drops rolled from the mine stage's drop rows.
		void OnMineImmediately(Session session, JPPacket request, short callbackID)
		{
			JPPacketMineImmediatelyReq req = (JPPacketMineImmediatelyReq)request;
			PlayerState p = session.Player;
			JPPacketMineImmediatelyAck ack = new JPPacketMineImmediatelyAck();
			int count = Math.Max(1, req.m_PlayCount);
			if (p.MineCoin < count)
			{
				session.Send(ack, (short)EErrorType.EErrorType_MineCoinShortage, callbackID);
				return;
			}
			List<int> materials = new List<int>();
			short error = PayImmediately(p, req.m_UseCashPoint != 0, count, materials);
			if (error != 0)
			{
				session.Send(ack, error, callbackID);
				return;
			}

			p.MineCoin -= count;
			SendCurrencies(session, p);
			if (materials.Count > 0)
				SendMaterials(session, p, materials);
			SendMine(session, p);
			List<ITEM_BASE_DATA> drops = RollDrops("minestagedrop", req.m_MineTID, count);
			GiveDrops(session, p, drops.ToArray());
			drops.CopyTo(ack.m_RandomReward);
			ack.m_RandomRewardCount = drops.Count;
			GiveExperience(session, p, EPlaySlotType.EPlaySlotType_Stage, Energy("minestage", req.m_MineTID) * count);
			ack.m_Score = 3;
			session.Send(ack, 0, callbackID);
		}

		// Pickaxes back to the most held, at the price of the day's count-th billing row; refused
		// while every pickaxe is held.
		void OnMineRecharge(Session session, JPPacket request, short callbackID)
		{
			if (session.Player.MineCoin >= (int)EUserPointZO.EUserPointZO_Energy_ConstMineCoin)
				Refuse(session, request, callbackID, EErrorType.EErrorType_MineCoinFull);
			else
				Recharge(session, request, callbackID, EUserActionType.EUserActionType_MineRecharge, session.Player.MineCoinRechargeCount);
		}

		// A post to the player's timeline (level-up or hero summon, ETimeLineType): the stand-in has
		// no timeline, so it is logged; another feed number is refused.
		void OnTimeLine(Session session, JPPacket request, short callbackID)
		{
			JPPacketTimeLineReq req = (JPPacketTimeLineReq)request;
			short type = PacketCatalog.TypeCode<JPPacketTimeLineReq>();
			if (req.m_FeedNo != (int)ETimeLineType.ETimeLineType_Levelup && req.m_FeedNo != (int)ETimeLineType.ETimeLineType_SummonHero)
			{
				Acks.SendEmpty(m_Catalog, session, type, callbackID, (short)EErrorType.EErrorType_ValueOutOfRange);
				return;
			}
			Log.Write("timeline of " + session.Player.NickName + ": " + req.m_FeedNo + " " + req.m_Object + " " + req.m_Title);
			Acks.SendEmpty(m_Catalog, session, type, callbackID);
		}

		// ---------------------------------------------------------------- items and purchases

		// The materials leave the inventory (a count above what is held is refused) for their
		// price in gold: an upgrade material's Money, another item's SellGold.
		void OnMaterialSell(Session session, JPPacket request, short callbackID)
		{
			JPPacketMaterialSellReq req = (JPPacketMaterialSellReq)request;
			PlayerState p = session.Player;
			Dictionary<int, int> sell = new Dictionary<int, int>();
			for (int i = 0; i < req.m_Data.Length; i++)
			{
				int tid = req.m_Data[i].m_ItemTID;
				if (tid == 0)
					break;
				int count;
				sell.TryGetValue(tid, out count);
				sell[tid] = count + req.m_Data[i].m_ItemCount;
			}
			foreach (KeyValuePair<int, int> kv in sell)
			{
				if (kv.Value <= 0 || kv.Value > p.GetMaterial(kv.Key))
				{
					Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketMaterialSellReq>(), callbackID, (short)EErrorType.EErrorType_ValueOutOfRange);
					return;
				}
			}
			foreach (KeyValuePair<int, int> kv in sell)
			{
				p.AddMaterial(kv.Key, -kv.Value);
				System.Text.Json.JsonElement? upgrade = m_Tables.Find("itemupgraderequirement", "ID", kv.Key);
				System.Text.Json.JsonElement? etc = m_Tables.Find("itemetc", "ID", kv.Key);
				if (upgrade != null)
					p.GamePoint += Tables.Int(upgrade.Value, "Money") * kv.Value;
				else if (etc != null)
					p.GamePoint += Tables.Int(etc.Value, "SellGold") * kv.Value;
			}
			SendMaterials(session, p, new List<int>(sell.Keys));
			SendCurrencies(session, p);
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketMaterialSellReq>(), callbackID);
		}

		void OnEnergyRecharge(Session session, JPPacket request, short callbackID)
		{
			Recharge(session, request, callbackID, EUserActionType.EUserActionType_EnergyRecharge, session.Player.EnergyRechargeCount);
		}

		void OnGamePointRecharge(Session session, JPPacket request, short callbackID)
		{
			Recharge(session, request, callbackID, EUserActionType.EUserActionType_GamePointRecharge, session.Player.GamePointRechargeCount);
		}

		void OnSkillPointRecharge(Session session, JPPacket request, short callbackID)
		{
			Recharge(session, request, callbackID, EUserActionType.EUserActionType_SkillPointRecharge, session.Player.SkillPointRechargeCount);
		}

		// The count-th recharge of the day at the price of the billing row, which also says what it
		// gives. Refused when the table has no such row or the player cannot pay.
		void Recharge(Session session, JPPacket request, short callbackID, EUserActionType action, int count)
		{
			PlayerState p = session.Player;
			short type = PacketCatalog.TypeCode(request.GetType());
			BillingRow row = m_Billing.Get(action, count);
			if (row == null)
			{
				Acks.SendEmpty(m_Catalog, session, type, callbackID, (short)EErrorType.EErrorType_RechargeInfo);
				return;
			}
			short error = Wallet.Pay(p, row.PriceItemID, row.Price);
			if (error != 0)
			{
				Acks.SendEmpty(m_Catalog, session, type, callbackID, error);
				return;
			}
			count++;
			List<int> materials = new List<int>();
			if (!Wallet.IsCurrency(row.PriceItemID))
				materials.Add(row.PriceItemID);
			foreach (ITEM_BASE_DATA item in row.Items)
			{
				if (!Wallet.Give(p, item.m_ItemTID, item.m_ItemCount) && !materials.Contains(item.m_ItemTID))
					materials.Add(item.m_ItemTID);
			}
			// The recharge counts travel in these pushes, so they go after the count is raised.
			if (action == EUserActionType.EUserActionType_EnergyRecharge)
				p.EnergyRechargeCount = count;
			else if (action == EUserActionType.EUserActionType_GamePointRecharge)
				p.GamePointRechargeCount = count;
			else if (action == EUserActionType.EUserActionType_SkillPointRecharge)
				p.SkillPointRechargeCount = count;
			else if (action == EUserActionType.EUserActionType_MineRecharge)
			{
				p.MineCoinRechargeCount = count;
				p.MineCoin = (int)EUserPointZO.EUserPointZO_Energy_ConstMineCoin;
				SendMine(session, p);
			}
			SendCurrencies(session, p);
			SendPoints(session, p);
			if (materials.Count > 0)
				SendMaterials(session, p, materials);
			Acks.SendEmpty(m_Catalog, session, type, callbackID);
		}

		// No store here: a purchase in real money is never verified as paid (one in an in-game
		// currency is paid from the player's state, GameServer.Items.cs).
		void OnBillingVerify(Session session, JPPacket request, short callbackID)
		{
			if (VerifyInGamePurchase(session, callbackID))
				return;
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<JPPacketBillingVerifyReq>(), callbackID, (short)EErrorType.EErrorType_BillingFailed);
		}
	}
}
