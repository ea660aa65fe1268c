// Stand-in for the game's game server: the small in-memory state of one player (currencies,
// heroes, materials, stage progress, tutorial flags). Nothing is kept on disk.
using System;
using System.Collections.Generic;

namespace StandInServer
{
	public class HeroState
	{
		public int TID;
		public byte Level = 1;
		public int Exp;
		public byte Grade = 1;
		public byte Rare = 1;
		public byte[] PlaySlot = new byte[60];
		public byte[] SkillLevel = new byte[8];
		public int CostumeTID;
		public byte[] Requirement = new byte[6];
		// The four worn items (an empty slot is null).
		public EquipmentState[] Equipment = new EquipmentState[4];

		public HeroState Clone()
		{
			HeroState h = (HeroState)MemberwiseClone();
			h.PlaySlot = (byte[])PlaySlot.Clone();
			h.SkillLevel = (byte[])SkillLevel.Clone();
			h.Requirement = (byte[])Requirement.Clone();
			h.Equipment = new EquipmentState[4];
			for (int i = 0; i < 4; i++)
				h.Equipment[i] = Equipment[i] == null ? null : Equipment[i].Clone();
			return h;
		}
	}

	// One piece of equipment, in the bag or worn by a hero.
	public class EquipmentState
	{
		public int UID;
		public int TID;
		public byte Level;			// +0 when new
		public int Exp;
		public byte Grade = 1;
		public byte Rare = 1;
		public DB_EQUIPMENT_OPTION_DATA[] DefaultOption = new DB_EQUIPMENT_OPTION_DATA[3];
		public DB_EQUIPMENT_OPTION_DATA[] ExpandOption = new DB_EQUIPMENT_OPTION_DATA[3];

		public EquipmentState Clone()
		{
			EquipmentState e = (EquipmentState)MemberwiseClone();
			e.DefaultOption = (DB_EQUIPMENT_OPTION_DATA[])DefaultOption.Clone();
			e.ExpandOption = (DB_EQUIPMENT_OPTION_DATA[])ExpandOption.Clone();
			return e;
		}

		// State 1 = held, 0 = gone (the client drops it).
		public DB_EQUIPMENT_DATA ToData(byte state)
		{
			DB_EQUIPMENT_DATA d = new DB_EQUIPMENT_DATA();
			d.m_UID = UID;
			d.m_TID = TID;
			d.m_Level = Level;
			d.m_EXP = Exp;
			d.m_Grade = Grade;
			d.m_Rare = Rare;
			d.m_DefaultOption = (DB_EQUIPMENT_OPTION_DATA[])DefaultOption.Clone();
			d.m_ExpandOption = (DB_EQUIPMENT_OPTION_DATA[])ExpandOption.Clone();
			d.m_State = state;
			return d;
		}
	}

	// An explore ship: its state (ExploreShipStatus), the sea area and voyage length it sailed
	// with, its party's slot type and when its voyage ends (seconds, as GetNowTicks).
	public class ShipState
	{
		public int UID;
		public short State;
		public short Area;
		public short HourType;
		public short SlotType;
		public long FinishTime;
		public long FriendAccountUID;

		public ShipState Clone()
		{
			return (ShipState)MemberwiseClone();
		}
	}

	public class StageState
	{
		public byte Score;
		// Boss plays left (GetBossStagePlayCountMax: 3); a play takes one, a reset gives them back.
		public byte PlayCount = 3;
		public byte ResetCount;
	}

	public class PlayerState
	{
		public string AccountToken = string.Empty;
		public string AccountID = string.Empty;
		public string NickName = string.Empty;
		public bool Newbie = true;

		public int UserLevel = 1;
		public int UserExp;
		public int VipLevel;
		public int VipExp;
		public int CashPoint = 100;			// gems (item 2005)
		public int GamePoint = 10000;		// gold (item 2004)
		public int GamePointRechargeCount;
		public int Energy = 30;
		// When the energy point under way started to grow back (seconds, as GetNowTicks).
		public long EnergyTime;
		public int EnergyRechargeCount;
		public int SkillPoint = 10;
		public int SkillPointRechargeCount;
		public int SocialPoint;
		public int ArenaPoint;
		public int RaidPoint;
		public int ConquestPoint;
		public int GuildPoint;
		public int GameOption = 1;
		public int Tutorial;
		public int MineCoin = 5;			// pickaxes (at most EUserPointZO_Energy_ConstMineCoin)
		public int MineTID;				// the last gold mine stage won
		public int MineCoinRechargeCount;
		// The day the day's counts (recharges, entries, daily missions) belong to.
		public DateTime Day;

		// Heroes by TID, materials by TID (count), stage progress by stage TID.
		public SortedDictionary<int, HeroState> Heroes = new SortedDictionary<int, HeroState>();
		public SortedDictionary<int, int> Materials = new SortedDictionary<int, int>();
		public SortedDictionary<int, StageState> Stages = new SortedDictionary<int, StageState>();
		// Equipment in the bag by UID (worn pieces are on their hero).
		public SortedDictionary<int, EquipmentState> Equipment = new SortedDictionary<int, EquipmentState>();
		public int NextEquipmentUID = 1;
		// The billing row of the purchase reserved last (JPPacketBillingReserveReq).
		public int ReservedBillingTID;

		// The guild (null: none), the place in it (EGuildMemberType), the points given to it, the
		// master's stand-in consent (delegation) and the last login (seconds, as GetNowTicks).
		public GuildState Guild;
		public short GuildMemberType;
		public int GuildDonatePoint;
		public int GuildTodayDonatePoint;
		public byte GuildDelegation;
		public long LastLoginTime;

		// Explore: points (item 2012, at most 30), the day's recharges, the ships and the searches
		// made.
		public int ExplorePoint = 30;
		public int ExplorePointRechargeCount;
		public List<ShipState> Ships = new List<ShipState>();
		public int ExploreSearchCount;

		// Sky tower: the floor reached (1 = the first), the recovery rolls left today (VIP 0's one),
		// the Beholder raid's entries today and its damage (best and last).
		public int ConquestTID = 1;
		public int ConquestRefreshCount = 1;
		public int ConquestRaidPlayCount;
		public int ConquestRaidBestDamage;
		public int ConquestRaidDamage;

		// Random boxes: the normal box's free draws left on RandomBoxDay (5 a day, 10 minutes apart)
		// and when the next free draw of the normal and the premium box (one a day) comes (seconds,
		// as GetNowTicks).
		public int RandomBoxNormalCount = 5;
		public DateTime RandomBoxDay;
		public long RandomBoxNormalTime;
		public long RandomBoxPremiumTime;

		// Haien bless, the mission package (a real-money purchase): the package owned (0: none; a
		// purchase is never paid here, only a test sets it), its running mission (1 = the first)
		// and whether that mission's reward was taken (1).
		public int MissionPackage;
		public int MissionPackageIndex = 1;
		public int MissionPackageState;

		// The battle of the stage started last (JPPacketBattlePlayAck).
		public int BattleUniqueKey;
		public int PlayingStageTID;
		// Its drops (JPPacketStageStartAck), given when it is won.
		public ITEM_BASE_DATA[] StageRewards;

		// A new account: six heroes (the fewest the world arena takes), the first five in the story
		// party (a full one, so a story stage starts without asking for more), and the two explore
		// ships of VIP 0 in port.
		public static PlayerState CreateDefault()
		{
			PlayerState p = new PlayerState();
			for (int i = 0; i < 2; i++)
				p.Ships.Add(new ShipState { UID = i + 1, SlotType = (short)((int)EPlaySlotType.EPlaySlotType_Explore1 + i) });
			int[] heroes = { 1029, 1021, 1008, 1001, 1035, 1040 };
			for (int i = 0; i < heroes.Length; i++)
			{
				HeroState h = new HeroState();
				h.TID = heroes[i];
				for (int j = 0; j < h.SkillLevel.Length; j++)
					h.SkillLevel[j] = 1;
				if (i < 5)
					h.PlaySlot[(int)EPlaySlotType.EPlaySlotType_Stage] = (byte)(i + 1);
				p.Heroes.Add(h.TID, h);
			}
			p.Heroes[heroes[0]].PlaySlot[(int)EPlaySlotType.EPlaySlotType_Leader] = 1;
			// A few things for the bag: EXP potions, Vey's shards (enough to summon her), a name
			// change ticket, upgrade stones and some equipment, one of it at its upgrade limit (the
			// forge takes it); options come from the tables when the server starts.
			p.Materials.Add(2101, 20);
			p.Materials.Add(2102, 5);
			p.Materials.Add(1045, 40);
			p.Materials.Add(3661, 1);
			p.Materials.Add(3660, 20);		// tokens of the new-year board game, five throws
			p.Materials.Add(5001, 20);
			p.Materials.Add(5002, 10);
			int[] equipment = { 4001, 4001, 4002, 4003, 4004, 4011, 4031 };
			for (int i = 0; i < equipment.Length; i++)
				p.AddEquipment(equipment[i]);
			p.AddEquipment(4011).Level = 10;
			return p;
		}

		public PlayerState Clone()
		{
			PlayerState p = (PlayerState)MemberwiseClone();
			p.Heroes = new SortedDictionary<int, HeroState>();
			foreach (KeyValuePair<int, HeroState> kv in Heroes)
				p.Heroes.Add(kv.Key, kv.Value.Clone());
			p.Materials = new SortedDictionary<int, int>(Materials);
			p.Ships = new List<ShipState>();
			foreach (ShipState ship in Ships)
				p.Ships.Add(ship.Clone());
			p.Equipment = new SortedDictionary<int, EquipmentState>();
			foreach (KeyValuePair<int, EquipmentState> kv in Equipment)
				p.Equipment.Add(kv.Key, kv.Value.Clone());
			p.Stages = new SortedDictionary<int, StageState>();
			foreach (KeyValuePair<int, StageState> kv in Stages)
				p.Stages.Add(kv.Key, new StageState { Score = kv.Value.Score, PlayCount = kv.Value.PlayCount, ResetCount = kv.Value.ResetCount });
			return p;
		}

		// The leader: the hero in the first place of the story party (or the first hero).
		public DB_CHARACTER_DATA LeaderData()
		{
			DB_CHARACTER_DATA d = new DB_CHARACTER_DATA();
			HeroState leader = null;
			foreach (HeroState h in Heroes.Values)
			{
				if (leader == null || h.PlaySlot[(int)EPlaySlotType.EPlaySlotType_Stage] == 1)
					leader = h;
			}
			return leader != null ? HeroData(leader) : d;
		}

		// A hero as the client's records carry it.
		public DB_CHARACTER_DATA HeroData(HeroState h)
		{
			DB_CHARACTER_DATA d = new DB_CHARACTER_DATA();
			d.m_TID = h.TID;
			d.m_Level = h.Level;
			d.m_EXP = h.Exp;
			d.m_Grade = h.Grade;
			d.m_Rare = h.Rare;
			d.m_PlaySlot = (byte[])h.PlaySlot.Clone();
			d.m_SkillLevel = (byte[])h.SkillLevel.Clone();
			d.m_Requirement = new byte[6];
			d.m_Equipment = new DB_EQUIPMENT_DATA[4];
			d.m_CostumeTID = h.CostumeTID;
			d.m_State = 1;
			return d;
		}

		public GUILD_MEMBER_SUMMARY MemberSummary()
		{
			DB_CHARACTER_DATA leader = LeaderData();
			GUILD_MEMBER_SUMMARY m = new GUILD_MEMBER_SUMMARY();
			m.m_GuildUID = Guild != null ? Guild.UID : 0;
			m.m_NickName = NickName;
			m.m_Level = UserLevel;
			m.m_MemberType = GuildMemberType;
			m.m_DonatePoint = GuildDonatePoint;
			m.m_LastLoginTime = LastLoginTime;
			m.m_LeaderSlot.m_TID = leader.m_TID;
			m.m_LeaderSlot.m_Level = leader.m_Level;
			m.m_LeaderSlot.m_Grade = leader.m_Grade;
			m.m_LeaderSlot.m_Rare = leader.m_Rare;
			m.m_LeaderSlot.m_CostumeTID = leader.m_CostumeTID;
			m.m_DelegationState = GuildDelegation;
			return m;
		}

		public StageState GetStage(int stageTID)
		{
			StageState s;
			if (!Stages.TryGetValue(stageTID, out s))
			{
				s = new StageState();
				Stages.Add(stageTID, s);
			}
			return s;
		}

		public int GetMaterial(int tid)
		{
			int count;
			Materials.TryGetValue(tid, out count);
			return count;
		}

		public EquipmentState AddEquipment(int tid)
		{
			EquipmentState e = new EquipmentState();
			e.UID = NextEquipmentUID++;
			e.TID = tid;
			Equipment.Add(e.UID, e);
			return e;
		}

		public void AddMaterial(int tid, int count)
		{
			int now = GetMaterial(tid) + count;
			if (now <= 0)
				Materials.Remove(tid);
			else
				Materials[tid] = now;
		}
	}
}
