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

		public HeroState Clone()
		{
			HeroState h = (HeroState)MemberwiseClone();
			h.PlaySlot = (byte[])PlaySlot.Clone();
			h.SkillLevel = (byte[])SkillLevel.Clone();
			return h;
		}
	}

	public class StageState
	{
		public byte Score;
		public byte PlayCount;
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

		// Heroes by TID, materials by TID (count), stage progress by stage TID.
		public SortedDictionary<int, HeroState> Heroes = new SortedDictionary<int, HeroState>();
		public SortedDictionary<int, int> Materials = new SortedDictionary<int, int>();
		public SortedDictionary<int, StageState> Stages = new SortedDictionary<int, StageState>();

		// The guild (null: none), the place in it (EGuildMemberType), the points given to it, the
		// master's stand-in consent (delegation) and the last login (seconds, as GetNowTicks).
		public GuildState Guild;
		public short GuildMemberType;
		public int GuildDonatePoint;
		public int GuildTodayDonatePoint;
		public byte GuildDelegation;
		public long LastLoginTime;

		// The battle of the stage started last (JPPacketBattlePlayAck).
		public int BattleUniqueKey;
		public int PlayingStageTID;

		// A new account: the three heroes the first lessons use, in the story party.
		public static PlayerState CreateDefault()
		{
			PlayerState p = new PlayerState();
			int[] heroes = { 1029, 1021, 1008 };
			for (int i = 0; i < heroes.Length; i++)
			{
				HeroState h = new HeroState();
				h.TID = heroes[i];
				for (int j = 0; j < h.SkillLevel.Length; j++)
					h.SkillLevel[j] = 1;
				h.PlaySlot[(int)EPlaySlotType.EPlaySlotType_Stage] = (byte)(i + 1);
				p.Heroes.Add(h.TID, h);
			}
			return p;
		}

		public PlayerState Clone()
		{
			PlayerState p = (PlayerState)MemberwiseClone();
			p.Heroes = new SortedDictionary<int, HeroState>();
			foreach (KeyValuePair<int, HeroState> kv in Heroes)
				p.Heroes.Add(kv.Key, kv.Value.Clone());
			p.Materials = new SortedDictionary<int, int>(Materials);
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
			if (leader != null)
			{
				d.m_TID = leader.TID;
				d.m_Level = leader.Level;
				d.m_EXP = leader.Exp;
				d.m_Grade = leader.Grade;
				d.m_Rare = leader.Rare;
				d.m_PlaySlot = (byte[])leader.PlaySlot.Clone();
				d.m_SkillLevel = (byte[])leader.SkillLevel.Clone();
				d.m_CostumeTID = leader.CostumeTID;
				d.m_State = 1;
			}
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
