// Stand-in for the game's game server: the guild requests. Guilds live in memory beside the
// accounts; a list the client asks for comes as summary or member pushes ahead of the ack (the
// client files them under the list its request named). A guild's experience is the guild points
// its members gain (Wallet.Give); a level-up needs the experience its level's row names.
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandInServer
{
	// One attack of the guild war: the attacker and its party (1 or 2), the member attacked and
	// the party attacked, and the result once it ended.
	public class GuildWarAttack
	{
		public PlayerState Attacker;
		public PlayerState Defender;
		public int AttackSlot;
		public int DefenseSlot;
		public bool Ended;
		public bool Won;
	}

	public partial class GameServer
	{
		readonly List<GuildState> m_Guilds = new List<GuildState>();
		int m_NextGuildUID = 1;

		void AddGuildRules()
		{
			Add<JPPacketCreateGuildReq>(OnCreateGuild);
			Add<JPPacketGetMyGuildReq>(OnGetMyGuild);
			Add<JPPacketRecommendGuildReq>(OnRecommendGuild);
			Add<JPPacketSearchGuildReq>(OnSearchGuild);
			Add<JPPacketGuildRankingReq>(OnGuildRanking);
			Add<JPPacketGuildInvitationListReq>(OnGuildInvitationList);
			Add<JPPacketGuildSelfInvitationListReq>(OnGuildSelfInvitationList);
			Add<JPPacketGuildMemberAllReq>(OnGuildMemberAll);
			Add<JPPacketGuildMemberDetailReq>(OnGuildMemberDetail);
			Add<JPPacketJoinGuildReq>(OnJoinGuild);
			Add<JPPacketCancelJoinGuildReq>(OnCancelJoinGuild);
			Add<JPPacketReplyInviteGuildReq>(OnReplyInviteGuild);
			Add<JPPacketLeaveGuildReq>(OnLeaveGuild);
			Add<JPPacketDeleteGuildReq>(OnDeleteGuild);
			Add<JPPacketInviteGuildReq>(OnInviteGuild);
			Add<JPPacketManageGuildMemberReq>(OnManageGuildMember);
			Add<JPPacketManageGuildReq>(OnManageGuild);
			Add<JPPacketGuildNameChangeReq>(OnGuildNameChange);
			Add<JPPacketGuildDelegationStateReq>(OnGuildDelegationState);
			Add<JPPacketGuildLevelUpReq>(OnGuildLevelUp);
			Add<JPPacketSetGuildSkillReq>(OnSetGuildSkill);
			Add<JPPacketGetMyGuildRecordReq>(OnGetMyGuildRecord);
			Add<JPPacketRecommendUserReq>(OnRecommendUser);
			Add<JPPacketSearchUserReq>(OnSearchUser);
			Add<JPPacketSetGuildWarSlotReq>(OnSetGuildWarSlot);
			Add<JPPacketGetGuildWarMainReq>(OnGetGuildWarMain);
			Add<JPPacketGetGuildWarBattleFieldReq>(OnGetGuildWarBattleField);
			Add<JPPacketGetGuildWarBattleProfileReq>(OnGetGuildWarBattleProfile);
			Add<JPPacketGetGuildWarRankReq>(OnGetGuildWarRank);
			Add<JPPacketGetGuildWarRecordReq>(OnGetGuildWarRecord);
		}

		GuildState FindGuild(string name)
		{
			foreach (GuildState g in m_Guilds)
				if (g.Name == name)
					return g;
			return null;
		}

		PlayerState FindByNick(string nick)
		{
			if (string.IsNullOrEmpty(nick))
				return null;
			foreach (PlayerState p in m_Players.Values)
				if (p.NickName == nick)
					return p;
			return null;
		}

		// Highest level first, then experience, then the oldest.
		List<GuildState> RankedGuilds()
		{
			List<GuildState> list = new List<GuildState>(m_Guilds);
			list.Sort((a, b) => a.Level != b.Level ? b.Level.CompareTo(a.Level) : a.Exp != b.Exp ? b.Exp.CompareTo(a.Exp) : a.UID.CompareTo(b.UID));
			return list;
		}

		void SendSummaries(Session session, IList<GuildState> guilds)
		{
			List<GuildState> ranked = RankedGuilds();
			JPPacketGuildSummaryAck ack = new JPPacketGuildSummaryAck();
			int n = 0;
			foreach (GuildState g in guilds)
			{
				if (n == ack.m_Data.Length)
				{
					ack.m_DataCount = (short)n;
					session.Send(ack, 0, 0);
					ack = new JPPacketGuildSummaryAck();
					n = 0;
				}
				ack.m_Data[n++] = g.Summary(ranked.IndexOf(g) + 1);
			}
			ack.m_DataCount = (short)n;
			if (n > 0)
				session.Send(ack, 0, 0);
		}

		static void SendMemberList(Session session, IList<PlayerState> players)
		{
			JPPacketGuildMemberAck ack = new JPPacketGuildMemberAck();
			int n = 0;
			foreach (PlayerState p in players)
			{
				if (n == ack.m_Data.Length)
				{
					ack.m_DataCount = (short)n;
					session.Send(ack, 0, 0);
					ack = new JPPacketGuildMemberAck();
					n = 0;
				}
				ack.m_Data[n++] = p.MemberSummary();
			}
			ack.m_DataCount = (short)n;
			if (n > 0)
				session.Send(ack, 0, 0);
		}

		static bool IsManager(PlayerState p)
		{
			return p.Guild != null && (p.GuildMemberType == (short)EGuildMemberType.eGuildMemberType_Master || p.GuildMemberType == (short)EGuildMemberType.eGuildMemberType_SubMaster);
		}

		static bool IsFreeJoin(short joinType)
		{
			return joinType == (short)EGuildJoinType.EGuildJoinType_Free || joinType == (short)EGuildJoinType.EGuildJoinType_PrivateFree;
		}

		static bool IsPublic(short joinType)
		{
			return joinType == (short)EGuildJoinType.EGuildJoinType_Free || joinType == (short)EGuildJoinType.EGuildJoinType_Permit;
		}

		void Empty<T>(Session session, short callbackID, short error) where T : JPPacket
		{
			Acks.SendEmpty(m_Catalog, session, PacketCatalog.TypeCode<T>(), callbackID, error);
		}

		// ---------------------------------------------------------------- the player's guild

		// A name no other guild has, for the price of the billing row of CreateGuild; the player
		// becomes its master.
		void OnCreateGuild(Session session, JPPacket request, short callbackID)
		{
			JPPacketCreateGuildReq req = (JPPacketCreateGuildReq)request;
			PlayerState p = session.Player;
			JPPacketCreateGuildAck ack = new JPPacketCreateGuildAck();
			short error = 0;
			if (p.Guild != null)
				error = (short)EErrorType.EErrorType_AlreadyGuildError;
			else if (string.IsNullOrEmpty(req.m_GuildName))
				error = (short)EErrorType.EErrorType_GuildNameError;
			else if (FindGuild(req.m_GuildName) != null)
				error = (short)EErrorType.EErrorType_AlreadyExistGuildName;
			if (error != 0)
			{
				session.Send(ack, error, callbackID);
				return;
			}
			if (!PayAction(session, request, callbackID, EUserActionType.EUserActionType_CreateGuild, 0))
				return;
			GuildState g = new GuildState();
			g.UID = m_NextGuildUID++;
			g.Name = req.m_GuildName;
			g.Mark = req.m_GuildMark;
			g.JoinType = req.m_GuildJoinType;
			g.Add(p, EGuildMemberType.eGuildMemberType_Master);
			m_Guilds.Add(g);
			foreach (GuildState other in m_Guilds)
				other.Applicants.Remove(p);
			ack.m_GuildUID = g.UID;
			ack.m_GuildLevel = g.Level;
			session.Send(ack, 0, callbackID);
		}

		// The guild's summary (when the player has one), then the player's own flags.
		void OnGetMyGuild(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = session.Player;
			JPPacketGetMyGuildAck ack = new JPPacketGetMyGuildAck();
			if (p.Guild != null)
			{
				SendSummaries(session, new GuildState[] { p.Guild });
				// The client takes this summary's guild points for the player's own (the guild
				// shop's currency): the player's own follow it.
				SendPoints(session, p);
				ack.m_GuildUID = p.Guild.UID;
				ack.m_DelegationState = p.GuildDelegation;
			}
			session.Send(ack, 0, callbackID);
		}

		void OnGuildMemberAll(Session session, JPPacket request, short callbackID)
		{
			GuildState g = FindGuild(((JPPacketGuildMemberAllReq)request).m_GuildName);
			if (g == null)
			{
				Empty<JPPacketGuildMemberAllReq>(session, callbackID, (short)EErrorType.EErrorType_NotGuildError);
				return;
			}
			SendMemberList(session, g.Members);
			Empty<JPPacketGuildMemberAllReq>(session, callbackID, 0);
		}

		// A member of the player's guild (pushed ahead of the ack).
		void OnGuildMemberDetail(Session session, JPPacket request, short callbackID)
		{
			PlayerState m = FindByNick(((JPPacketGuildMemberDetailReq)request).m_NickName);
			if (m == null || session.Player.Guild == null || m.Guild != session.Player.Guild)
			{
				Empty<JPPacketGuildMemberDetailReq>(session, callbackID, (short)EErrorType.EErrorType_NotExistGuildMemberError);
				return;
			}
			SendMemberList(session, new PlayerState[] { m });
			Empty<JPPacketGuildMemberDetailReq>(session, callbackID, 0);
		}

		void OnGetMyGuildRecord(Session session, JPPacket request, short callbackID)
		{
			GuildState g = session.Player.Guild;
			JPPacketGetMyGuildRecordAck ack = new JPPacketGetMyGuildRecordAck();
			if (g == null)
			{
				session.Send(ack, (short)EErrorType.EErrorType_NotGuildError, callbackID);
				return;
			}
			long now = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
			int n = 0;
			foreach (PlayerState m in g.Members)
			{
				if (n == ack.m_Data.Length)
					break;
				GUILD_RECORD r = new GUILD_RECORD();
				r.m_NickName = m.NickName;
				r.m_Level = m.UserLevel;
				r.m_MemberType = m.GuildMemberType;
				r.m_TodayDonatePoint = m.GuildTodayDonatePoint;
				r.m_DonatePoint = m.GuildDonatePoint;
				r.m_LastLoginTime = Math.Max(0, now - m.LastLoginTime);	// seconds since, as the records show it
				ack.m_Data[n++] = r;
			}
			ack.m_DataCount = (short)n;
			session.Send(ack, 0, callbackID);
		}

		// ---------------------------------------------------------------- guild lists

		// Public guilds the player is not in that still take members.
		void OnRecommendGuild(Session session, JPPacket request, short callbackID)
		{
			List<GuildState> list = new List<GuildState>();
			foreach (GuildState g in m_Guilds)
				if (g != session.Player.Guild && IsPublic(g.JoinType) && g.Members.Count < GuildState.MaxMembers && list.Count < 10)
					list.Add(g);
			SendSummaries(session, list);
			Empty<JPPacketRecommendGuildReq>(session, callbackID, 0);
		}

		// Guilds whose name holds the text.
		void OnSearchGuild(Session session, JPPacket request, short callbackID)
		{
			string text = ((JPPacketSearchGuildReq)request).m_GuildName ?? string.Empty;
			List<GuildState> list = new List<GuildState>();
			foreach (GuildState g in m_Guilds)
				if (g.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0 && list.Count < 10)
					list.Add(g);
			SendSummaries(session, list);
			Empty<JPPacketSearchGuildReq>(session, callbackID, 0);
		}

		// Ten guilds a page.
		void OnGuildRanking(Session session, JPPacket request, short callbackID)
		{
			JPPacketGuildRankingReq req = (JPPacketGuildRankingReq)request;
			List<GuildState> ranked = RankedGuilds();
			int page = Math.Max(1, (int)req.m_Page);
			int first = (page - 1) * 10;
			SendSummaries(session, ranked.GetRange(Math.Min(first, ranked.Count), Math.Max(0, Math.Min(10, ranked.Count - first))));
			JPPacketGuildRankingAck ack = new JPPacketGuildRankingAck();
			ack.m_Page = (short)page;
			ack.m_MaxPage = (short)Math.Max(1, (ranked.Count + 9) / 10);
			session.Send(ack, 0, callbackID);
		}

		// The guilds that invited the player.
		void OnGuildInvitationList(Session session, JPPacket request, short callbackID)
		{
			List<GuildState> list = new List<GuildState>();
			foreach (GuildState g in m_Guilds)
				if (g.Invited.Contains(session.Player))
					list.Add(g);
			SendSummaries(session, list);
			JPPacketGuildInvitationListAck ack = new JPPacketGuildInvitationListAck();
			ack.m_Page = 1;
			ack.m_MaxPage = 1;
			session.Send(ack, 0, callbackID);
		}

		// The guilds the player asked to join.
		void OnGuildSelfInvitationList(Session session, JPPacket request, short callbackID)
		{
			List<GuildState> list = new List<GuildState>();
			foreach (GuildState g in m_Guilds)
				if (g.Applicants.Contains(session.Player))
					list.Add(g);
			SendSummaries(session, list);
			JPPacketGuildSelfInvitationListAck ack = new JPPacketGuildSelfInvitationListAck();
			ack.m_Page = 1;
			ack.m_MaxPage = 1;
			session.Send(ack, 0, callbackID);
		}

		// Players in no guild (other than the asker), up to a packet's worth.
		void OnRecommendUser(Session session, JPPacket request, short callbackID)
		{
			List<PlayerState> list = new List<PlayerState>();
			foreach (PlayerState p in m_Players.Values)
				if (p != session.Player && p.Guild == null && !string.IsNullOrEmpty(p.NickName) && list.Count < 30)
					list.Add(p);
			SendMemberList(session, list);
			Empty<JPPacketRecommendUserReq>(session, callbackID, 0);
		}

		void OnSearchUser(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = FindByNick(((JPPacketSearchUserReq)request).m_NickName);
			if (p == null)
			{
				Empty<JPPacketSearchUserReq>(session, callbackID, (short)EErrorType.EErrorType_NotaPerson);
				return;
			}
			SendMemberList(session, new PlayerState[] { p });
			Empty<JPPacketSearchUserReq>(session, callbackID, 0);
		}

		// ---------------------------------------------------------------- joining and leaving

		// A free guild takes the player at once; an approval guild files the request.
		void OnJoinGuild(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = session.Player;
			GuildState g = FindGuild(((JPPacketJoinGuildReq)request).m_GuildName);
			JPPacketJoinGuildAck ack = new JPPacketJoinGuildAck();
			short error = 0;
			if (p.Guild != null)
				error = (short)EErrorType.EErrorType_AlreadyGuildError;
			else if (g == null)
				error = (short)EErrorType.EErrorType_NotGuildError;
			else if (g.Members.Count >= GuildState.MaxMembers)
				error = (short)EErrorType.EErrorType_GuildMemberFull;
			else if (g.Applicants.Contains(p))
				error = (short)EErrorType.EErrorType_WaitForJoinGuild;
			if (error != 0)
			{
				session.Send(ack, error, callbackID);
				return;
			}
			if (IsFreeJoin(g.JoinType))
				JoinGuild(g, p);
			else
				g.Applicants.Add(p);
			ack.m_GuildUID = g.UID;
			ack.m_GuildLevel = g.Level;
			session.Send(ack, 0, callbackID);
		}

		// The player's other requests and invitations lapse once a guild takes them.
		void JoinGuild(GuildState g, PlayerState p)
		{
			g.Add(p, EGuildMemberType.eGuildMemberType_Member);
			foreach (GuildState other in m_Guilds)
			{
				other.Applicants.Remove(p);
				other.Invited.Remove(p);
			}
		}

		void OnCancelJoinGuild(Session session, JPPacket request, short callbackID)
		{
			GuildState g = FindGuild(((JPPacketCancelJoinGuildReq)request).m_GuildName);
			if (g == null || !g.Applicants.Remove(session.Player))
			{
				Empty<JPPacketCancelJoinGuildReq>(session, callbackID, (short)EErrorType.EErrorType_NotFindInvitation);
				return;
			}
			Empty<JPPacketCancelJoinGuildReq>(session, callbackID, 0);
		}

		// Yes joins the inviting guild (whatever its join type); no drops the invitation.
		void OnReplyInviteGuild(Session session, JPPacket request, short callbackID)
		{
			JPPacketReplyInviteGuildReq req = (JPPacketReplyInviteGuildReq)request;
			PlayerState p = session.Player;
			GuildState g = FindGuild(req.m_GuildName);
			short error = 0;
			if (g == null || !g.Invited.Contains(p))
				error = (short)EErrorType.EErrorType_NotHaveGuildInvitation;
			else if (req.m_Reply != 0 && p.Guild != null)
				error = (short)EErrorType.EErrorType_AlreadyGuildError;
			else if (req.m_Reply != 0 && g.Members.Count >= GuildState.MaxMembers)
				error = (short)EErrorType.EErrorType_GuildMemberFull;
			if (error == 0)
			{
				if (req.m_Reply != 0)
					JoinGuild(g, p);
				else
					g.Invited.Remove(p);
			}
			Empty<JPPacketReplyInviteGuildReq>(session, callbackID, error);
		}

		// The master cannot leave (they hand the guild over or disband it).
		void OnLeaveGuild(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = session.Player;
			GuildState g = p.Guild;
			JPPacketLeaveGuildAck ack = new JPPacketLeaveGuildAck();
			short error = 0;
			if (g == null)
				error = (short)EErrorType.EErrorType_NotGuildError;
			else if (p.GuildMemberType == (short)EGuildMemberType.eGuildMemberType_Master)
				error = (short)EErrorType.EErrorType_GuildMasterLeaveError;
			if (error != 0)
			{
				session.Send(ack, error, callbackID);
				return;
			}
			ack.m_GuildUID = g.UID;
			ack.m_GuildLevel = g.Level;
			g.Remove(p);
			session.Send(ack, 0, callbackID);
		}

		// Only the master, and only once the others are gone.
		void OnDeleteGuild(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = session.Player;
			GuildState g = p.Guild;
			JPPacketDeleteGuildAck ack = new JPPacketDeleteGuildAck();
			short error = 0;
			if (g == null)
				error = (short)EErrorType.EErrorType_NotGuildError;
			else if (p.GuildMemberType != (short)EGuildMemberType.eGuildMemberType_Master)
				error = (short)EErrorType.EErrorType_NotGuildMasterError;
			else if (g.Members.Count > 1)
				error = (short)EErrorType.EErrorType_NotEmptyGuild;
			if (error != 0)
			{
				session.Send(ack, error, callbackID);
				return;
			}
			ack.m_GuildUID = g.UID;
			ack.m_GuildLevel = g.Level;
			g.Remove(p);
			m_Guilds.Remove(g);
			session.Send(ack, 0, callbackID);
		}

		// ---------------------------------------------------------------- management

		void OnInviteGuild(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = session.Player;
			PlayerState target = FindByNick(((JPPacketInviteGuildReq)request).m_TargetNickName);
			short error = 0;
			if (!IsManager(p))
				error = (short)EErrorType.EErrorType_NotGuildManager;
			else if (target == null)
				error = (short)EErrorType.EErrorType_NotaPerson;
			else if (target == p)
				error = (short)EErrorType.EErrorType_SelfisNotaPerson;
			else if (target.Guild != null)
				error = (short)EErrorType.EErrorType_YouHaveAnotherGuild;
			else if (p.Guild.Invited.Contains(target))
				error = (short)EErrorType.EErrorType_AlreadyInviteGuild;
			if (error == 0)
				p.Guild.Invited.Add(target);
			Empty<JPPacketInviteGuildReq>(session, callbackID, error);
		}

		// The applicant and invitee lists (pushed ahead of the ack), and the managers' actions on
		// a player: accept, deny, cancel an invitation, hand over the guild, kick, (un)appoint a
		// sub-master.
		void OnManageGuildMember(Session session, JPPacket request, short callbackID)
		{
			JPPacketManageGuildMemberReq req = (JPPacketManageGuildMemberReq)request;
			PlayerState p = session.Player;
			GuildState g = p.Guild;
			EGuildManageType cmd = (EGuildManageType)req.m_CommandType;
			PlayerState target = FindByNick(req.m_TargetNickName);
			bool master = p.GuildMemberType == (short)EGuildMemberType.eGuildMemberType_Master;
			JPPacketManageGuildMemberAck ack = new JPPacketManageGuildMemberAck();
			ack.m_CommandType = req.m_CommandType;

			short error = 0;
			if (g == null)
				error = (short)EErrorType.EErrorType_NotGuildError;
			else if (!IsManager(p))
				error = (short)EErrorType.EErrorType_NotGuildManager;
			else
			{
				switch (cmd)
				{
					case EGuildManageType.EGuildManageType_Volunteer:
						SendMemberList(session, g.Applicants);
						break;
					case EGuildManageType.EGuildManageType_InviteUserList:
						SendMemberList(session, g.Invited);
						break;
					case EGuildManageType.EGuildManageType_Accept:
						if (target == null || !g.Applicants.Contains(target))
							error = (short)EErrorType.EErrorType_NotFindInvitation;
						else if (target.Guild != null)
						{
							g.Applicants.Remove(target);
							error = (short)EErrorType.EErrorType_YouHaveAnotherGuild;
						}
						else if (g.Members.Count >= GuildState.MaxMembers)
							error = (short)EErrorType.EErrorType_GuildMemberFull;
						else
							JoinGuild(g, target);
						break;
					case EGuildManageType.EGuildManageType_Deny:
						if (target == null || !g.Applicants.Remove(target))
							error = (short)EErrorType.EErrorType_NotFindInvitation;
						break;
					case EGuildManageType.EGuildManageType_CancelInvite:
						if (target == null || !g.Invited.Remove(target))
							error = (short)EErrorType.EErrorType_NotFindInvitation;
						break;
					case EGuildManageType.EGuildManageType_DelegateMaster:
					case EGuildManageType.EGuildManageType_AppointSubMaster:
					case EGuildManageType.EGuildManageType_DismissSubMaster:
					case EGuildManageType.EGuildManageType_KickOut:
						if (target == null || target.Guild != g)
							error = (short)EErrorType.EErrorType_NotExistGuildMemberError;
						else if (target == p)
							error = (short)EErrorType.EErrorType_SelfisNotaPerson;
						else if (cmd == EGuildManageType.EGuildManageType_KickOut)
						{
							// A sub-master may put out plain members only.
							if (!master && target.GuildMemberType != (short)EGuildMemberType.eGuildMemberType_Member)
								error = (short)EErrorType.EErrorType_NotGuildMasterError;
							else
								g.Remove(target);
						}
						else if (!master)
							error = (short)EErrorType.EErrorType_NotGuildMasterError;
						else if (cmd == EGuildManageType.EGuildManageType_DelegateMaster)
						{
							target.GuildMemberType = (short)EGuildMemberType.eGuildMemberType_Master;
							p.GuildMemberType = (short)EGuildMemberType.eGuildMemberType_Member;
						}
						else
						{
							target.GuildMemberType = (short)(cmd == EGuildManageType.EGuildManageType_AppointSubMaster ? EGuildMemberType.eGuildMemberType_SubMaster : EGuildMemberType.eGuildMemberType_Member);
						}
						break;
					default:
						error = (short)EErrorType.EErrorType_CommandIsOutofRange;
						break;
				}
			}
			session.Send(ack, error, callbackID);
		}

		// Notice, greeting and join type (managers only).
		void OnManageGuild(Session session, JPPacket request, short callbackID)
		{
			JPPacketManageGuildReq req = (JPPacketManageGuildReq)request;
			PlayerState p = session.Player;
			EGuildManageType cmd = (EGuildManageType)req.m_CommandType;
			short error = 0;
			if (p.Guild == null)
				error = (short)EErrorType.EErrorType_NotGuildError;
			else if (!IsManager(p))
				error = (short)EErrorType.EErrorType_NotGuildManager;
			else if (cmd == EGuildManageType.EGuildManageType_UpdateNotice)
				p.Guild.Notice = req.m_Text ?? string.Empty;
			else if (cmd == EGuildManageType.EGuildManageType_UpdateGreetings)
				p.Guild.Greeting = req.m_Text ?? string.Empty;
			else if (cmd >= EGuildManageType.EGuildManageType_ChangeFree && cmd <= EGuildManageType.EGuildManageType_ChangePrivatePermit)
				p.Guild.JoinType = (short)(cmd - EGuildManageType.EGuildManageType_ChangeFree);
			else
				error = (short)EErrorType.EErrorType_CommandIsOutofRange;
			Empty<JPPacketManageGuildReq>(session, callbackID, error);
		}

		void OnGuildNameChange(Session session, JPPacket request, short callbackID)
		{
			JPPacketGuildNameChangeReq req = (JPPacketGuildNameChangeReq)request;
			PlayerState p = session.Player;
			JPPacketGuildNameChangeAck ack = new JPPacketGuildNameChangeAck();
			short error = 0;
			if (p.Guild == null)
				error = (short)EErrorType.EErrorType_NotGuildError;
			else if (p.GuildMemberType != (short)EGuildMemberType.eGuildMemberType_Master)
				error = (short)EErrorType.EErrorType_NotGuildMasterError;
			else if (string.IsNullOrEmpty(req.m_GuildName))
				error = (short)EErrorType.EErrorType_GuildNameError;
			else if (FindGuild(req.m_GuildName) != null)
				error = (short)EErrorType.EErrorType_AlreadyExistGuildName;
			if (error == 0)
			{
				p.Guild.Name = req.m_GuildName;
				ack.m_GuildName = req.m_GuildName;
			}
			session.Send(ack, error, callbackID);
		}

		void OnGuildDelegationState(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = session.Player;
			JPPacketGuildDelegationStateAck ack = new JPPacketGuildDelegationStateAck();
			if (p.Guild == null)
			{
				session.Send(ack, (short)EErrorType.EErrorType_NotGuildError, callbackID);
				return;
			}
			p.GuildDelegation = ((JPPacketGuildDelegationStateReq)request).m_DelegationState;
			ack.m_DelegationState = p.GuildDelegation;
			session.Send(ack, 0, callbackID);
		}

		// The next level once the guild's experience reaches the Exp of its level's row (the
		// guildlevel sheet); the guild gains the next row's skill points.
		void OnGuildLevelUp(Session session, JPPacket request, short callbackID)
		{
			PlayerState p = session.Player;
			System.Text.Json.JsonElement? row = p.Guild == null ? null : m_Tables.Find("guildlevel", "Level", p.Guild.Level);
			System.Text.Json.JsonElement? next = p.Guild == null ? null : m_Tables.Find("guildlevel", "Level", p.Guild.Level + 1);
			short error = 0;
			if (p.Guild == null)
				error = (short)EErrorType.EErrorType_NotGuildError;
			else if (!IsManager(p))
				error = (short)EErrorType.EErrorType_NotGuildManager;
			else if (row == null || next == null)
				error = (short)EErrorType.EErrorType_AlreadyMaxGuildLevel;
			else if (p.Guild.Exp < Tables.Int(row.Value, "Exp"))
				error = (short)EErrorType.EErrorType_NotEnoughGuildExpPoint;
			if (error == 0)
			{
				p.Guild.Level++;
				p.Guild.SP += (short)Tables.Int(next.Value, "SP");
			}
			Empty<JPPacketGuildLevelUpReq>(session, callbackID, error);
		}

		// A manager raises one of the seven guild skills a level for a skill point, or resets them
		// all (their points come back).
		void OnSetGuildSkill(Session session, JPPacket request, short callbackID)
		{
			JPPacketSetGuildSkillReq req = (JPPacketSetGuildSkillReq)request;
			PlayerState p = session.Player;
			GuildState g = p.Guild;
			EGuildManageType cmd = (EGuildManageType)req.m_CommandType;
			short error = 0;
			if (g == null)
				error = (short)EErrorType.EErrorType_NotGuildError;
			else if (!IsManager(p))
				error = (short)EErrorType.EErrorType_NotGuildManager;
			else if (cmd == EGuildManageType.EGuildManagerType_InitGuildSkill)
			{
				for (int i = 0; i < g.Skill.Length; i++)
				{
					g.SP += g.Skill[i];
					g.Skill[i] = 0;
				}
			}
			else if (cmd != EGuildManageType.EGuildManagerType_LevelUpGuildSkill || req.m_SkillID < 0 || req.m_SkillID >= g.Skill.Length)
				error = (short)EErrorType.EErrorType_CommandIsOutofRange;
			else if (g.SP <= 0)
				error = (short)EErrorType.EErrorType_NotEnoughGuildSP;
			else
			{
				g.SP--;
				g.Skill[req.m_SkillID]++;
			}
			Empty<JPPacketSetGuildSkillReq>(session, callbackID, error);
		}
	
		// ---------------------------------------------------------------- guild war parties

		// One of the two guild war parties: the heroes named take places 1..5, the others leave it.
		void OnSetGuildWarSlot(Session session, JPPacket request, short callbackID)
		{
			JPPacketSetGuildWarSlotReq req = (JPPacketSetGuildWarSlotReq)request;
			if (req.m_SlotType != (int)EPlaySlotType.EPlaySlotType_GuildWar1 && req.m_SlotType != (int)EPlaySlotType.EPlaySlotType_GuildWar2)
			{
				Empty<JPPacketSetGuildWarSlotReq>(session, callbackID, (short)EErrorType.EErrorType_GuildWarSlotType);
				return;
			}
			SetParty(session, (EPlaySlotType)req.m_SlotType, req.m_Slot);
			Empty<JPPacketSetGuildWarSlotReq>(session, callbackID, 0);
		}
	
		// ---------------------------------------------------------------- guild war (outside its fights)

		// One war of season 1, step 1, that ends at midnight: a guild meets the guild ranked next
		// to it (none while it is the only guild). Each member attacks twice, once with each party.
		const short GuildWarAttacks = 2;

		readonly List<GuildWarAttack> m_WarAttacks = new List<GuildWarAttack>();

		int WarAttacksBy(PlayerState p)
		{
			return m_WarAttacks.Count(a => a.Attacker == p);
		}

		// The player's parties that have attacked, as the client reads it: 1 the first, 2 the second, 3 both.
		int UsedWarParties(PlayerState p)
		{
			int used = 0;
			foreach (GuildWarAttack a in m_WarAttacks)
				if (a.Attacker == p)
					used |= a.AttackSlot;
			return used;
		}

		bool PartyBeaten(PlayerState defender, int slot)
		{
			return m_WarAttacks.Any(a => a.Defender == defender && a.DefenseSlot == slot && a.Won);
		}

		// What is left of the guild's parties, in percent.
		short WarHp(GuildState g)
		{
			if (g == null || g.Members.Count == 0)
				return 0;
			int beaten = g.Members.Sum(m => (PartyBeaten(m, 1) ? 1 : 0) + (PartyBeaten(m, 2) ? 1 : 0));
			return (short)(100 - 50 * beaten / g.Members.Count);
		}

		// The ended fights of the guild's members against one guild (null: any) that they won and
		// lost (a defender loses the fight its attacker wins).
		void WarScore(GuildState g, GuildState against, out short wins, out short losses)
		{
			wins = 0;
			losses = 0;
			foreach (GuildWarAttack a in m_WarAttacks)
			{
				bool attacked = a.Attacker.Guild == g && (against == null || a.Defender.Guild == against);
				bool defended = a.Defender.Guild == g && (against == null || a.Attacker.Guild == against);
				if (!a.Ended || !attacked && !defended)
					continue;
				if (attacked == a.Won)
					wins++;
				else
					losses++;
			}
		}

		GuildState WarEnemy(GuildState g)
		{
			if (g == null)
				return null;
			List<GuildState> ranked = RankedGuilds();
			int i = ranked.IndexOf(g);
			int other = i % 2 == 0 ? i + 1 : i - 1;
			if (other < ranked.Count)
				return ranked[other];
			return other == i + 1 && i > 0 ? ranked[i - 1] : null;
		}

		GUILDWARGUILD WarGuild(GuildState g)
		{
			GUILDWARGUILD w = new GUILDWARGUILD();
			w.m_GuildRank = (short)(RankedGuilds().IndexOf(g) + 1);
			w.m_GuildMark = g.Mark;
			w.m_GuildName = g.Name;
			WarScore(g, null, out w.m_WinCount, out w.m_LoseCount);
			w.m_TotalWinCount = w.m_WinCount;
			w.m_TotalLoseCount = w.m_LoseCount;
			w.m_WarPoint = w.m_WinCount;
			return w;
		}

		void OnGetGuildWarMain(Session session, JPPacket request, short callbackID)
		{
			GuildState g = session.Player.Guild;
			JPPacketGetGuildWarMainAck ack = new JPPacketGetGuildWarMainAck();
			if (g == null)
			{
				session.Send(ack, (short)EErrorType.EErrorType_NotGuildError, callbackID);
				return;
			}
			ack.m_Season = 1;
			ack.m_Step = 1;
			ack.m_GuildWarIndex = 1;
			ack.m_RemainTime = (long)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds;
			ack.m_Data[0] = WarGuild(g);
			ack.m_DataCount = 1;
			GuildState enemy = WarEnemy(g);
			if (enemy != null)
			{
				ack.m_Data[1] = WarGuild(enemy);
				ack.m_DataCount = 2;
			}
			session.Send(ack, 0, callbackID);
		}

		// The members of the player's guild (team 0) or of the guild it meets (team 1).
		void OnGetGuildWarBattleField(Session session, JPPacket request, short callbackID)
		{
			JPPacketGetGuildWarBattleFieldReq req = (JPPacketGetGuildWarBattleFieldReq)request;
			GuildState g = session.Player.Guild;
			JPPacketGetGuildWarBattleFieldAck ack = new JPPacketGetGuildWarBattleFieldAck();
			ack.m_MyTeam = req.m_MyTeam;
			if (g == null)
			{
				session.Send(ack, (short)EErrorType.EErrorType_NotGuildError, callbackID);
				return;
			}
			GuildState enemy = WarEnemy(g);
			GuildState side = req.m_MyTeam == 1 ? enemy : g;
			ack.m_MyAttackCount = (short)Math.Max(0, GuildWarAttacks - WarAttacksBy(session.Player));
			ack.m_MaxAttackCount = GuildWarAttacks;
			ack.m_MyTeamFinishAttackCount = (short)m_WarAttacks.Count(a => a.Ended && a.Attacker.Guild == g);
			ack.m_MyTeamTotalCount = (short)g.Members.Count;
			ack.m_MyTeamTotalHp = WarHp(g);
			ack.m_EnermyFinishAttackCount = (short)m_WarAttacks.Count(a => a.Ended && enemy != null && a.Attacker.Guild == enemy);
			ack.m_EnermyTotalCount = (short)(enemy == null ? 0 : enemy.Members.Count);
			ack.m_EnermyTotalHp = WarHp(enemy);
			if (side != null)
			{
				int n = 0;
				foreach (PlayerState m in side.Members)
				{
					if (n == ack.m_Data.Length)
						break;
					GUILDWARMEBER d = new GUILDWARMEBER();
					long uid;
					long.TryParse(m.AccountID, out uid);
					d.m_AccountUID = uid;
					d.m_NickName = m.NickName;
					d.m_Level = m.UserLevel;
					d.m_BattlePower = PartyPower(m, EPlaySlotType.EPlaySlotType_GuildWar1) + PartyPower(m, EPlaySlotType.EPlaySlotType_GuildWar2);
					d.m_AttackCount = (short)m_WarAttacks.Count(a => a.Ended && a.Attacker == m);
					d.m_DefenseCount = (short)m_WarAttacks.Count(a => a.Ended && a.Defender == m);
					ack.m_Data[n++] = d;
				}
				ack.m_DataCount = (short)n;
			}
			session.Send(ack, 0, callbackID);
		}

		// A member's two war parties (a beaten one at 0 HP), and the player's own two with those
		// that have attacked.
		void OnGetGuildWarBattleProfile(Session session, JPPacket request, short callbackID)
		{
			JPPacketGetGuildWarBattleProfileReq req = (JPPacketGetGuildWarBattleProfileReq)request;
			PlayerState p = session.Player;
			GuildState side = req.m_MyTeam == 1 ? WarEnemy(p.Guild) : p.Guild;
			JPPacketGetGuildWarBattleProfileAck ack = new JPPacketGetGuildWarBattleProfileAck();
			ack.m_BattleFieldIndex = req.m_BattleFieldIndex;
			if (side == null || req.m_BattleFieldIndex < 0 || req.m_BattleFieldIndex >= side.Members.Count)
			{
				session.Send(ack, (short)EErrorType.EErrorType_CannotFoundGuildWarTarget, callbackID);
				return;
			}
			PlayerState target = side.Members[req.m_BattleFieldIndex];
			ack.m_UserLevel = target.UserLevel;
			ack.m_NickName = target.NickName;
			DB_CHARACTER_DATA leader = target.LeaderData();
			ack.m_LeaderTID = leader.m_TID;
			ack.m_LeaderCostumeTID = leader.m_CostumeTID;
			WarParty(target, (int)EPlaySlotType.EPlaySlotType_GuildWar1, ack.m_EnermySlot1);
			WarParty(target, (int)EPlaySlotType.EPlaySlotType_GuildWar2, ack.m_EnermySlot2);
			WarParty(p, (int)EPlaySlotType.EPlaySlotType_GuildWar1, ack.m_MyTeamSlot1);
			WarParty(p, (int)EPlaySlotType.EPlaySlotType_GuildWar2, ack.m_MyTeamSlot2);
			ack.m_MyTeamAttekedSlotCount = (short)UsedWarParties(p);
			for (int i = 0; i < 5; i++)
			{
				ack.m_EnermyHP1[i] = (byte)(PartyBeaten(target, 1) ? 0 : 100);
				ack.m_EnermyHP2[i] = (byte)(PartyBeaten(target, 2) ? 0 : 100);
			}
			session.Send(ack, 0, callbackID);
		}

		static void WarParty(PlayerState p, int slotType, DB_CHARACTER_DATA[] slots)
		{
			foreach (HeroState h in p.Heroes.Values)
			{
				int place = h.PlaySlot[slotType];
				if (place >= 1 && place <= slots.Length)
					slots[place - 1] = p.HeroData(h);
			}
		}

		// The guilds by rank, with the fights their members won and lost (a won fight a point).
		void OnGetGuildWarRank(Session session, JPPacket request, short callbackID)
		{
			JPPacketGetGuildWarRankReq req = (JPPacketGetGuildWarRankReq)request;
			List<GuildState> ranked = RankedGuilds();
			JPPacketGetGuildWarRankAck ack = new JPPacketGetGuildWarRankAck();
			ack.m_Page = Math.Max(1, req.m_Page);
			int first = (ack.m_Page - 1) * ack.m_Data.Length;
			int n = 0;
			for (int i = first; i < ranked.Count && n < ack.m_Data.Length; i++)
			{
				ack.m_Data[n].m_Rank = i + 1;
				ack.m_Data[n].m_GuildMark = ranked[i].Mark;
				ack.m_Data[n].m_GuildName = ranked[i].Name;
				WarScore(ranked[i], null, out ack.m_Data[n].m_TotalWinCount, out ack.m_Data[n].m_TotalLoseCount);
				ack.m_Data[n].m_WarPoint = ack.m_Data[n].m_TotalWinCount;
				n++;
			}
			ack.m_DataCount = (short)n;
			session.Send(ack, 0, callbackID);
		}

		// The guilds the player's guild has fought (up to seven), each with the fights won and lost
		// against it; the guild won where it won more.
		void OnGetGuildWarRecord(Session session, JPPacket request, short callbackID)
		{
			GuildState g = session.Player.Guild;
			JPPacketGetGuildWarRecordAck ack = new JPPacketGetGuildWarRecordAck();
			List<GuildState> ranked = RankedGuilds();
			int n = 0;
			foreach (GuildState other in ranked)
			{
				GUILDWAR_RANKING_DATA r = new GUILDWAR_RANKING_DATA();
				WarScore(g, other, out r.m_TotalWinCount, out r.m_TotalLoseCount);
				if (g == null || other == g || r.m_TotalWinCount + r.m_TotalLoseCount == 0 || n == ack.m_Data.Length)
					continue;
				r.m_Rank = ranked.IndexOf(other) + 1;
				r.m_GuildMark = other.Mark;
				r.m_GuildName = other.Name;
				r.m_WarPoint = r.m_TotalWinCount;
				r.m_Win = (byte)(r.m_TotalWinCount > r.m_TotalLoseCount ? 1 : 0);
				ack.m_Data[n++] = r;
			}
			session.Send(ack, 0, callbackID);
		}
	}
}
