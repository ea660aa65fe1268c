// Stand-in for the game's game server: one guild as the server keeps it in memory (its summary,
// its members in joining order, the players who asked to join and the players it invited).
using System;
using System.Collections.Generic;

namespace StandInServer
{
	public class GuildState
	{
		// The most members a guild takes (the member packet's capacity).
		public const int MaxMembers = 30;

		public int UID;
		public string Name = string.Empty;
		public string Notice = string.Empty;
		public string Greeting = string.Empty;
		public short Mark;
		public short JoinType;
		public short Level = 1;
		public int Exp;
		public int Point;
		public short SP;
		public byte[] Skill = new byte[7];

		public List<PlayerState> Members = new List<PlayerState>();
		public List<PlayerState> Applicants = new List<PlayerState>();
		public List<PlayerState> Invited = new List<PlayerState>();

		public PlayerState Master
		{
			get
			{
				foreach (PlayerState p in Members)
					if (p.GuildMemberType == (short)EGuildMemberType.eGuildMemberType_Master)
						return p;
				return null;
			}
		}

		public void Add(PlayerState p, EGuildMemberType type)
		{
			Applicants.Remove(p);
			Invited.Remove(p);
			p.Guild = this;
			p.GuildMemberType = (short)type;
			p.GuildDonatePoint = 0;
			p.GuildTodayDonatePoint = 0;
			Members.Add(p);
		}

		public void Remove(PlayerState p)
		{
			Members.Remove(p);
			if (p.Guild == this)
			{
				p.Guild = null;
				p.GuildMemberType = (short)EGuildMemberType.eGuildMemberType_None;
			}
		}

		public GUILD_SUMMARY Summary(int rank)
		{
			GUILD_SUMMARY s = new GUILD_SUMMARY();
			s.m_GuildUID = UID;
			s.m_GuildRank = (short)rank;
			s.m_GuildName = Name;
			s.m_GuildGreeting = Greeting;
			s.m_GuildNotice = Notice;
			s.m_GuildLevel = Level;
			s.m_GuildPoint = Point;
			s.m_GuildExp = Exp;
			s.m_GuildSP = SP;
			s.m_GuildMark = Mark;
			s.m_GuildSkill = (byte[])Skill.Clone();
			s.m_CurrentMemberCount = (short)Members.Count;
			s.m_MaxMemberCount = MaxMembers;
			s.m_GuildJoinType = JoinType;
			PlayerState master = Master;
			if (master != null)
			{
				long uid;
				long.TryParse(master.AccountID, out uid);
				s.m_MasterAccountUID = uid;
				s.m_MasterNickName = master.NickName;
				s.m_MasterLevel = master.UserLevel;
				s.m_MasterLeaderSlot = master.LeaderData();
				s.m_MasterLastConnetTime = master.LastLoginTime;
			}
			return s;
		}
	}
}
