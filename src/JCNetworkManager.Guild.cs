/*
 * Client-side guild, guild war and shop networking: each Send method builds a request packet,
 * copies its arguments in, and hands it to Send along with the caller's callback. The matching
 * Recv method casts the reply and stops early when m_Error reports a failure. Otherwise it updates
 * state shared across the manager: m_pMyGuild, the per-EGUILDSUMMARY arrays m_lstGuildInfo,
 * m_nGuildInfoPage and m_nGuildInfoMaxPage, the member lists handled through GuildMemberReset and
 * GuildMemberAdd, and the guild war field, player and shop data. Several Send methods clear a
 * cached list before sending, so the matching Recv fills a fresh list rather than appending to old
 * results.
 */
using System.Collections.Generic;

public partial class JCNetworkManager : JCNetworkSocket
{
	public void RecvCreateGuildAck(JPPacket Packet)
	{
		// On success only the log entry is written; m_pMyGuild is left unchanged here. Creating
		// and joining a guild both log the REQUEST state.
		JPPacketCreateGuildAck CreateGuildAck = (JPPacketCreateGuildAck)Packet;
		if (CreateGuildAck.m_Error != JC.BR.ERRORCODE.BR_NON) return;
		LogManager.CustomUserInfoGuild(LOG_USERINFO_GUILD_STATE.REQUEST, CreateGuildAck.m_GuildUID, CreateGuildAck.m_GuildLevel);
	}

	/// <summary>
	/// Only the new name goes in the request; the cached guild name changes when
	/// RecvGuildNameChangeAck succeeds, not here.
	/// </summary>
	public void SendGuildNameChangeReq(string pGuildName,JCCallbackFunc Func)
	{
		JPPacketGuildNameChangeReq GuildNameChangeReq = new JPPacketGuildNameChangeReq();

		GuildNameChangeReq.m_GuildName = pGuildName;
		this.Send(Func, GuildNameChangeReq); 
	}

	public void RecvGuildNameChangeAck(JPPacket Packet)
	{
		JPPacketGuildNameChangeAck GuildNameChangeAck = (JPPacketGuildNameChangeAck)Packet;
		if (GuildNameChangeAck.m_Error != JC.BR.ERRORCODE.BR_NON) return;
		// A GuildData is created on demand so the confirmed name has somewhere to go even if no
		// guild has been loaded yet; its other fields keep their defaults until a load fills them.
		if (this.m_pMyGuild == null)
		{
			this.m_pMyGuild = new GuildData();
		}
		this.m_pMyGuild.m_GuildName = GuildNameChangeAck.m_GuildName;
	}

	public void SendDeleteGuildReq(string m_GuildName,JCCallbackFunc Func)
	{
		JPPacketDeleteGuildReq DeleteGuildReq = new JPPacketDeleteGuildReq();
		DeleteGuildReq.m_GuildName	=	m_GuildName;
		this.Send(Func, DeleteGuildReq);
	}

	public void RecvDeleteGuildAck(JPPacket Packet)
	{
		// The log entry reads its guild UID and level from the reply packet, not from m_pMyGuild,
		// so it comes before ResetMyGuild without depending on the cached guild.
		JPPacketDeleteGuildAck DeleteGuildAck = (JPPacketDeleteGuildAck)Packet;
		if (DeleteGuildAck.m_Error != JC.BR.ERRORCODE.BR_NON) return;
		LogManager.CustomUserInfoGuild(LOG_USERINFO_GUILD_STATE.LEAVE, DeleteGuildAck.m_GuildUID, DeleteGuildAck.m_GuildLevel);
		this.ResetMyGuild();
	}

	public void SendRecommendGuildReq(JCCallbackFunc Func)
	{
		JPPacketRecommendGuildReq RecommendGuildReq = new JPPacketRecommendGuildReq();

		// The recommend list is reset before sending, so results from an earlier call cannot mix
		// with the reply.
		this.GuildDataReset(EGUILDSUMMARY.E_RECOMMEND);

		this.Send(Func, RecommendGuildReq);

	}

	public void RecvRecommendGuildAck(JPPacket Packet)
	{
		JPPacketRecommendGuildAck RecommendGuildAck = (JPPacketRecommendGuildAck)Packet;

		// Both page markers are set to -1 before the error check, so a failed reply leaves the
		// recommend view marked as not loaded rather than keeping stale page numbers.
		m_nGuildInfoPage[(int)EGUILDSUMMARY.E_RECOMMEND] = -1;
		m_nGuildInfoMaxPage[(int)EGUILDSUMMARY.E_RECOMMEND] = -1;

		if (RecommendGuildAck.m_Error != 0) return;

		// A successful recommendation is always treated as a single page: current page 1 of max
		// page 1.
		this.m_nGuildInfoPage[(int)EGUILDSUMMARY.E_RECOMMEND] = 1;
		this.m_nGuildInfoMaxPage[(int)EGUILDSUMMARY.E_RECOMMEND] = 1;		
	}

	/// <summary>
	/// 이 함수는 꼭 JCNetworkManager에 정의되어야 한다
	/// 길드 정보 자동 리로드용
	/// </summary>
	public void SendGuildLoadReq(JCCallbackFunc Func)
	{
		// Sends the same JPPacketGetMyGuildReq as SendGetMyGuildReq but without resetting the
		// E_MYGUILD summary data first.
		JPPacketGetMyGuildReq GuildLoadReq = new JPPacketGetMyGuildReq();
		this.Send(Func, GuildLoadReq);
	}

	public void RecvGuildLoadAck(JPPacket Packet)
	{
		JPPacketGuildLoadAck GuildLoadAck = (JPPacketGuildLoadAck)Packet;
		if (GuildLoadAck.m_Error != JC.BR.ERRORCODE.BR_NON) 
		{
			return;
		}
		
		// A guild UID of 0 means the player has no guild; in that case this handler returns
		// without clearing m_pMyGuild, unlike RecvGetMyGuildAck, which calls ResetMyGuild.
		if (GuildLoadAck.m_GuildUID != 0)
		{
			if (this.m_pMyGuild == null)
			{
				this.m_pMyGuild = new GuildData();
			}
			this.m_pMyGuild.Set(GuildLoadAck);
			if(string.IsNullOrEmpty(this.m_pMyGuild.m_GuildNotice) == false)
			{
				// Each carriage return and line feed becomes a space, so a notice "a\r\nb" is
				// shown as "a  b" on one chat line. The text then goes through the chat filter and
				// is posted as a guild-notice chat entry with no sender.
				string strNotice = this.m_pMyGuild.m_GuildNotice.Replace("\r"," ");
				strNotice  = strNotice.Replace("\n", " ");
				string filteringText = DataManager.Instance().FilteringChattingMessage (strNotice);
				ChatUI.AddChatInfo (0, null, filteringText, EChatType.EChatType_Guild_Notice, ECHARTUI.EGUiLD);
			}
		}
		else
		{
			return;
		}

		// The skill copy needs a MYTEAM guild buff entry; without one the guild data is still
		// stored and only the passive levels are skipped.
		if(Instance.m_GuildBuff == null || Instance.m_GuildBuff.Length <= 0 || Instance.m_GuildBuff[GuildBuff.MYTEAM] == null)
		{
			return;
		}

		// Copies as many skill levels as the shorter of the two arrays allows: with 6 skills in
		// the reply and 4 passive-level slots, only the first 4 are written.
		for( int i = 0 ; i < GuildLoadAck.m_GuildSkill.Length; ++i)
		{	
			if(i >= Instance.m_GuildBuff[GuildBuff.MYTEAM].m_iGuildPassiveLevel.Length) break;
			
			Instance.m_GuildBuff[GuildBuff.MYTEAM].m_iGuildPassiveLevel[i] = GuildLoadAck.m_GuildSkill[i];
		}
	}

	public void RecvGuildInfoUpdateAck(JPPacket Packet)
	{
		JPPacketGuildInfoUpdateAck GuildInfoUpdateAck = Packet as JPPacketGuildInfoUpdateAck;
		// The packet is cast with as and checked for null, so a packet of another type is ignored
		// instead of throwing.
		if (GuildInfoUpdateAck == null || GuildInfoUpdateAck.m_Error != 0) return;

		// An update is applied only on top of an already loaded guild; it never creates
		// m_pMyGuild.
		if (this.m_pMyGuild == null) return;

		this.m_pMyGuild.Set(GuildInfoUpdateAck);

		// The guild screen is refreshed only if the UI manager currently returns a GuildUI for
		// that name.
		GuildUI pGuildUI = UIManager.Instance().GetUI("GuildUI") as GuildUI;
		if (pGuildUI != null) pGuildUI.RefreshGuildInfo();

		if(Instance.m_GuildBuff == null || Instance.m_GuildBuff.Length <= 0 || Instance.m_GuildBuff[GuildBuff.MYTEAM] == null)
		{
			return;
		}
		
		// The same bounded copy as in RecvGuildLoadAck: the loop stops at whichever array ends
		// first.
		for( int i = 0 ; i < GuildInfoUpdateAck.m_GuildSkill.Length; ++i)
		{	
			if(i >= Instance.m_GuildBuff[GuildBuff.MYTEAM].m_iGuildPassiveLevel.Length) break;
			Instance.m_GuildBuff[GuildBuff.MYTEAM].m_iGuildPassiveLevel[i] = GuildInfoUpdateAck.m_GuildSkill[i];
		}
	}

	public void SendGuildLevelUpReq(JCCallbackFunc Func)
	{
		JPPacketGuildLevelUpReq GuildLevelUpReq = new JPPacketGuildLevelUpReq();
		this.Send(Func, GuildLevelUpReq);
	}

	/// <summary>
	/// The command type and skill ID are passed through as given; no cached skill state changes
	/// here. Passive levels arrive later through RecvGuildLoadAck or RecvGuildInfoUpdateAck.
	/// </summary>
	public void SendSetGuildSkill(int iCommandType,int iSkillID, JCCallbackFunc Func)
	{
		JPPacketSetGuildSkillReq SetGuildSkillReq = new JPPacketSetGuildSkillReq();
		SetGuildSkillReq.m_SkillID = iSkillID;
		SetGuildSkillReq.m_CommandType = iCommandType;
		this.Send(Func, SetGuildSkillReq);
	}

	public void SendGetMyGuildReq(JCCallbackFunc Func)
	{
		JPPacketGetMyGuildReq GetMyGuildReq = new JPPacketGetMyGuildReq();
		this.GuildDataReset(EGUILDSUMMARY.E_MYGUILD);

		this.Send(Func, GetMyGuildReq);
	}

	public void RecvGetMyGuildAck(JPPacket Packet)
	{
		JPPacketGetMyGuildAck GetMyGuildAck = (JPPacketGetMyGuildAck)Packet;
		if (GetMyGuildAck.m_Error != JC.BR.ERRORCODE.BR_NON) return;

		// A UID of 0 clears the cached guild. Otherwise the flags are refreshed only when a guild
		// with a nonzero UID is already cached, so this reply never creates m_pMyGuild.
		if (GetMyGuildAck.m_GuildUID == 0)
		{
			this.ResetMyGuild();
		}
		else if(this.m_pMyGuild != null && this.m_pMyGuild.m_GuildUID != 0)
		{
			// Attendance is inverted: m_bGuildAttend becomes true when the server sends 0. The two
			// delegation fields are true for any nonzero value.
			this.m_pMyGuild.m_bGuildAttend = (GetMyGuildAck.m_Attendance == 0);
			this.m_pMyGuild.m_bDelegationState = (GetMyGuildAck.m_DelegationState != 0);
			this.m_pMyGuild.m_bDelegatedBySystem = (GetMyGuildAck.m_DelegatedBySystem != 0);
		}

		// The relative remaining time becomes an absolute deadline in GetNowTicks units (remaining
		// 5000 at now 100000 gives 105000). This runs even when the player has no guild.
		m_RemainGuildWarTime = GetMyGuildAck.m_RemainGuildWarTime + GetNowTicks();
	}

	public void SendSearchGuildReq(EGUILDSUMMARY eGuildSummary, string m_GuildName, JCCallbackFunc Func)
	{
		JPPacketSearchGuildReq SearchGuildReq = new JPPacketSearchGuildReq();

		// The caller chooses which summary list to reset, and the searched-user member list is
		// cleared as well, before the request is sent.
		this.GuildDataReset(eGuildSummary);
		this.GuildMemberReset(EGUILDMEMBER.E_SERCHUSER);

		SearchGuildReq.m_GuildName = m_GuildName;
		this.Send(Func, SearchGuildReq);

	}

	public void RecvSearchGuildAck(JPPacket Packet)
	{
		JPPacketSearchGuildAck SearchGuildAck = (JPPacketSearchGuildAck)Packet;

		// Page state for this reply is recorded under E_MEMBERINVITE, whichever summary the
		// request reset. It is -1 on failure and 1 of 1 on success.
		this.m_nGuildInfoPage[(int)EGUILDSUMMARY.E_MEMBERINVITE] = -1;
		this.m_nGuildInfoMaxPage[(int)EGUILDSUMMARY.E_MEMBERINVITE] = -1;

		if (SearchGuildAck.m_Error != 0) return;
		
		// GuildMemberAdd takes no arguments; it follows the member-list reset done when the
		// request was sent.
		this.GuildMemberAdd();

		this.m_nGuildInfoPage[(int)EGUILDSUMMARY.E_MEMBERINVITE] = 1;
		this.m_nGuildInfoMaxPage[(int)EGUILDSUMMARY.E_MEMBERINVITE] = 1;

	}

	public void SendSetGuildWarSlot(JCCallbackFunc Func,int iParty)
	{
		JPPacketSetGuildWarSlotReq SetGuildWarSlotReq = new JPPacketSetGuildWarSlotReq();

		// Only party 0 or 1 picks a war slot type. Any other value leaves m_SlotType at its
		// default and, because index then stays 0, adds no characters.
		if( iParty == 0 )	SetGuildWarSlotReq.m_SlotType = ( int )EPlaySlotType.EPlaySlotType_GuildWar1;
		else if( iParty == 1 ) SetGuildWarSlotReq.m_SlotType = ( int )EPlaySlotType.EPlaySlotType_GuildWar2;

		int index = 0;
		// Each character's guild-war play slot is one-based, with 0 meaning unplaced. A character
		// in play slot 3 goes to m_Slot[2], and play slots above 5 are skipped, so only
		// m_Slot[0..4] are written.
		foreach (JCItemCharacter item in this.m_ItemCharacterDic.Values)
		{
			if( iParty == 0 ) index = item.m_PlaySlot[ ( int )EPlaySlotType.EPlaySlotType_GuildWar1 ];
			else if( iParty == 1 ) index = item.m_PlaySlot[ ( int )EPlaySlotType.EPlaySlotType_GuildWar2 ];
			if (index == 0) continue;
			if (index- 1 >= 5) continue;
			SetGuildWarSlotReq.m_Slot[index-1] = item.m_TID;
		}
	
		this.Send(Func, SetGuildWarSlotReq);
	}

	public void RecvSetGuildWarSlot(JPPacket Packet)
	{
		JPPacketSetGuildWarSlotAck SetGuildWarSlotAck = (JPPacketSetGuildWarSlotAck)Packet;
		if (SetGuildWarSlotAck.m_Error != JC.BR.ERRORCODE.BR_NON) 
		{
			return;
		}
	}
	public void SendGetGuildWarBattleFieldReq(JCCallbackFunc Func,bool bMyTeam)
	{
		JPPacketGetGuildWarBattleFieldReq GetGuildWarBattleFieldReq = new JPPacketGetGuildWarBattleFieldReq();

		// The wire value is inverted: 0 requests the player's own team and 1 requests the enemy
		// team.
		if( bMyTeam == true )	GetGuildWarBattleFieldReq.m_MyTeam = 0;
		else GetGuildWarBattleFieldReq.m_MyTeam = 1;

		// The war index is sent only after RecvGetGuildWarMainAck has created m_pGuildWarSeason;
		// before that, the packet's default index is sent.
		if (this.m_pGuildWarSeason != null)
		{
			GetGuildWarBattleFieldReq.m_GuildWarIndex = m_pGuildWarSeason.m_GuildWarIndex;
		}

		
		this.Send(Func, GetGuildWarBattleFieldReq);
	}

	public void RecvGetGuildWarBattleFieldAck(JPPacket Packet)
	{
		JPPacketGetGuildWarBattleFieldAck GetGuildWarBattleFieldAck = Packet as JPPacketGetGuildWarBattleFieldAck;
		if (GetGuildWarBattleFieldAck.m_Error != JC.BR.ERRORCODE.BR_NON) 
		{
			return;
		}

		int nIndex = 0;

		// A reply with m_MyTeam 1 carries enemy members, matching the 1 sent for bMyTeam false.
		// Only the member count for that side changes.
		if (GetGuildWarBattleFieldAck.m_MyTeam == 1)
		{
			m_pGuildWarField.m_EnemyMemberCount = GetGuildWarBattleFieldAck.m_DataCount;
		}
		else
		{
			m_pGuildWarField.m_MyMemberCount = GetGuildWarBattleFieldAck.m_DataCount;
		}


		// The attack counts and the totals for both teams are overwritten on every reply,
		// whichever side the member data is for.
		m_pGuildWarField.m_MyAttackCount = GetGuildWarBattleFieldAck.m_MyAttackCount;
		m_pGuildWarField.m_MaxAttackCount = GetGuildWarBattleFieldAck.m_MaxAttackCount;
		
		m_pGuildWarField.m_MyTeamFinishAttackCount	= GetGuildWarBattleFieldAck.m_MyTeamFinishAttackCount;
		m_pGuildWarField.m_MyTeamTotalCount			=GetGuildWarBattleFieldAck.m_MyTeamTotalCount;
		m_pGuildWarField.m_MyTeamTotalHp			= GetGuildWarBattleFieldAck.m_MyTeamTotalHp;
		
		m_pGuildWarField.m_EnermyFinishAttackCount	= GetGuildWarBattleFieldAck.m_EnermyFinishAttackCount;
		m_pGuildWarField.m_EnermyTotalCount			= GetGuildWarBattleFieldAck.m_EnermyTotalCount;
		m_pGuildWarField.m_EnermyTotalHp			= GetGuildWarBattleFieldAck.m_EnermyTotalHp;


		
		// Fills entries 0 to m_DataCount-1 of the chosen side's member array in place, so that
		// array needs at least m_DataCount preallocated entries. Entries beyond the count keep
		// their earlier contents.
		for (nIndex = 0; nIndex < GetGuildWarBattleFieldAck.m_DataCount; nIndex++)
		{
			if (GetGuildWarBattleFieldAck.m_MyTeam == 1)
			{
				m_pGuildWarField.m_EnemyMembers[nIndex].Set( GetGuildWarBattleFieldAck.m_Data[nIndex] );
			}
			else
			{
				m_pGuildWarField.m_MyMembers[nIndex].Set( GetGuildWarBattleFieldAck.m_Data[nIndex] );
			}

		}
	}

	public void SendGetGuildWarBattleProfileReq(JCCallbackFunc Func,bool bMyTeam,short sSelectIndex)
	{
		JPPacketGetGuildWarBattleProfileReq GetGuildWarBattleProfileReq = new JPPacketGetGuildWarBattleProfileReq();

		// The battlefield index selects one opponent's profile; m_MyTeam uses the same 0/1
		// inversion as the battlefield request.
		GetGuildWarBattleProfileReq.m_BattleFieldIndex =	sSelectIndex;
		if( bMyTeam == true )	GetGuildWarBattleProfileReq.m_MyTeam = 0;
		else GetGuildWarBattleProfileReq.m_MyTeam = 1;

		if (this.m_pGuildWarSeason != null)
		{
			GetGuildWarBattleProfileReq.m_GuildWarIndex = m_pGuildWarSeason.m_GuildWarIndex;
		}

		this.Send(Func, GetGuildWarBattleProfileReq);
	}

	public void RecvGetGuildWarBattleProfileAck(JPPacket Packet)
	{
		JPPacketGetGuildWarBattleProfileAck GetGuildWarBattleProfileAck = Packet as JPPacketGetGuildWarBattleProfileAck;

		// The profile is stored field by field into the single shared m_GuildWarPlayerData,
		// replacing whichever profile was loaded before.
		this.m_GuildWarPlayerData.m_BattleFieldIndex = GetGuildWarBattleProfileAck.m_BattleFieldIndex;
		this.m_GuildWarPlayerData.m_UserLevel = GetGuildWarBattleProfileAck.m_UserLevel;
		this.m_GuildWarPlayerData.m_NickName = GetGuildWarBattleProfileAck.m_NickName;
		this.m_GuildWarPlayerData.m_LeaderTID = GetGuildWarBattleProfileAck.m_LeaderTID;
		this.m_GuildWarPlayerData.m_LeaderCostumeTID = GetGuildWarBattleProfileAck.m_LeaderCostumeTID;
		this.m_GuildWarPlayerData.m_MyTeamAttekedSlotCount = GetGuildWarBattleProfileAck.m_MyTeamAttekedSlotCount;


		int nIndex = 0;
		// Exactly 5 entries are copied for each of the two slot sets (1 and 2) on both sides,
		// together with enemy HP and SP for each set. The arrays on both sides must hold at least
		// 5 entries.
		for (nIndex = 0; nIndex < 5; nIndex++)
		{
			m_GuildWarPlayerData.m_EnermySlot1[nIndex].Set( GetGuildWarBattleProfileAck.m_EnermySlot1[nIndex] );
			m_GuildWarPlayerData.m_EnermySlot2[nIndex].Set( GetGuildWarBattleProfileAck.m_EnermySlot2[nIndex]);
			m_GuildWarPlayerData.m_EnemyHP1[nIndex] = GetGuildWarBattleProfileAck.m_EnermyHP1[nIndex];
			m_GuildWarPlayerData.m_EnemyHP2[nIndex] = GetGuildWarBattleProfileAck.m_EnermyHP2[nIndex];
			m_GuildWarPlayerData.m_EnemySP1[nIndex] = GetGuildWarBattleProfileAck.m_EnermySP1[nIndex];
			m_GuildWarPlayerData.m_EnemySP2[nIndex] = GetGuildWarBattleProfileAck.m_EnermySP2[nIndex];
			m_GuildWarPlayerData.m_MyTeamSlot1[nIndex].Set( GetGuildWarBattleProfileAck.m_MyTeamSlot1[nIndex]);
			m_GuildWarPlayerData.m_MyTeamSlot2[nIndex].Set( GetGuildWarBattleProfileAck.m_MyTeamSlot2[nIndex]);
		}
	}


	public void SendSetGuildWarStartBattleAck(JCCallbackFunc Func,short sSelectIndex,short sAttackSlot,short sDefenceSlot)
	{
		JPPacketSetGuildWarStartBattleReq SetGuildWarStartBattleReq = new JPPacketSetGuildWarStartBattleReq();

		// The battlefield index, attacking slot and defending slot are sent as given, with the
		// season's war index added when a season is loaded.
		SetGuildWarStartBattleReq.m_BattleFieldIndex = sSelectIndex;
		SetGuildWarStartBattleReq.m_AttackSlot = sAttackSlot;
		SetGuildWarStartBattleReq.m_DefenseSlot = sDefenceSlot;

		if (this.m_pGuildWarSeason != null)
		{
			SetGuildWarStartBattleReq.m_GuildWarIndex = m_pGuildWarSeason.m_GuildWarIndex;
		}
		this.Send(Func, SetGuildWarStartBattleReq);
	}

	public void RecvSetGuildWarStartBattleAck(JPPacket Packet)
	{
		JPPacketSetGuildWarStartBattleAck SetGuildWarStartBattleAck = Packet as JPPacketSetGuildWarStartBattleAck;

		int nIndex = 0;
		// GetSelStage chooses which enemy set the returned HP and SP update: stage 0 writes set 1,
		// and any other stage writes set 2, matching m_EnermySlot1 and m_EnermySlot2 from the
		// profile.
		if ( GetSelStage() == 0)
		{
			for (nIndex = 0; nIndex < 5; nIndex++)
			{
				m_GuildWarPlayerData.m_EnemyHP1[nIndex] = SetGuildWarStartBattleAck.m_EnermyHP[nIndex];
				m_GuildWarPlayerData.m_EnemySP1[nIndex] = SetGuildWarStartBattleAck.m_EnermySP[nIndex];
			}
		}
		else
		{
			for (nIndex = 0; nIndex < 5; nIndex++)
			{
				m_GuildWarPlayerData.m_EnemyHP2[nIndex] = SetGuildWarStartBattleAck.m_EnermyHP[nIndex];
				m_GuildWarPlayerData.m_EnemySP2[nIndex] = SetGuildWarStartBattleAck.m_EnermySP[nIndex];
			}
		}
	}

	public void SendSetGuildWarEndBattleReq(JCCallbackFunc Func)
	{
		JPPacketSetGuildWarEndBattleReq SetGuildWarEndBattleReq = new JPPacketSetGuildWarEndBattleReq();

		if (this.m_pGuildWarSeason != null)
		{
			SetGuildWarEndBattleReq.m_GuildWarIndex = m_pGuildWarSeason.m_GuildWarIndex;
		}

		this.Send(Func, SetGuildWarEndBattleReq);

	}

	public void RecvSetGuildWarEndBattleAck(JPPacket Packet)
	{
		JPPacketSetGuildWarEndBattleAck SetGuildWarEndBattleAck = Packet as JPPacketSetGuildWarEndBattleAck;
		// The server's remaining attack count replaces the stored count, so later battlefield
		// views show the count left after this battle.
		Instance.m_pGuildWarField.m_MyAttackCount = SetGuildWarEndBattleAck.m_RemainAttackCount;
	}


	public void SendSearchUserReq(string m_NickName, JCCallbackFunc Func)
	{


		JPPacketSearchUserReq SearchUserReq = new JPPacketSearchUserReq();


		// Searching for users clears the same searched-user list that guild search and user
		// recommendation use.
		this.GuildMemberReset(EGUILDMEMBER.E_SERCHUSER);
		SearchUserReq.m_NickName = m_NickName;
		this.Send(Func, SearchUserReq);
	}

	public void RecvSearchUserAck(JPPacket Packet)
	{
		JPPacketSearchUserAck SearchUserAck = (JPPacketSearchUserAck)Packet;
		if (SearchUserAck.m_Error != 0) return;

		this.GuildMemberAdd();
	}

	public void SendJoinGuildReq(string m_GuildName, JCCallbackFunc Func)
	{
		JPPacketJoinGuildReq JoinGuildReq = new JPPacketJoinGuildReq();
		JoinGuildReq.m_GuildName = m_GuildName;
		this.Send(Func, JoinGuildReq);

	}

	public void RecvJoinGuildAck(JPPacket Packet)
	{
		JPPacketJoinGuildAck JoinGuildAck = (JPPacketJoinGuildAck)Packet;
		if (JoinGuildAck.m_Error != JC.BR.ERRORCODE.BR_NON) return;
		LogManager.CustomUserInfoGuild(LOG_USERINFO_GUILD_STATE.REQUEST, JoinGuildAck.m_GuildUID, JoinGuildAck.m_GuildLevel);
	}


	public void SendLeaveGuildReq(string m_GuildName, JCCallbackFunc Func)
	{
		JPPacketLeaveGuildReq LeaveGuildReq = new JPPacketLeaveGuildReq();
		// Only an empty leave request is sent; the guild-name argument is not copied into the
		// packet.
		this.Send(Func, LeaveGuildReq);

	}

	public void RecvLeaveGuildAck(JPPacket Packet)
	{
		JPPacketLeaveGuildAck LeaveGuildAck = (JPPacketLeaveGuildAck)Packet;
		if (LeaveGuildAck.m_Error != JC.BR.ERRORCODE.BR_NON) return;

		// The cached guild is cleared first; the log uses the UID and level from the reply, so it
		// still records the guild that was left.
		this.ResetMyGuild();
		LogManager.CustomUserInfoGuild(LOG_USERINFO_GUILD_STATE.LEAVE, LeaveGuildAck.m_GuildUID, LeaveGuildAck.m_GuildLevel);
		
	}

	public void SendManageGuildMemberReq(int m_CommandType, string m_TargetNickName, JCCallbackFunc Func)
	{
		JPPacketManageGuildMemberReq ManageGuildMemberReq = new JPPacketManageGuildMemberReq();
		ManageGuildMemberReq.m_CommandType = m_CommandType;
		ManageGuildMemberReq.m_TargetNickName = m_TargetNickName;

		// Command types 6 and 7 reset the accept-user and invite-user member lists respectively
		// before sending. Other command types leave every member list as it is.
		if (m_CommandType == 6)
		{
			this.GuildMemberReset(EGUILDMEMBER.E_ACCEPTUISER);
		}
		else if (m_CommandType == 7)
		{
			this.GuildMemberReset(EGUILDMEMBER.E_INVITEUSER);
		}

		this.Send(Func, ManageGuildMemberReq);
	}

	public void RecvManageGuildMemberAck(JPPacket Packet)
	{
		JPPacketManageGuildMemberAck ManageGuildMemberAck = (JPPacketManageGuildMemberAck)Packet;
		if (ManageGuildMemberAck.m_Error != JC.BR.ERRORCODE.BR_NON) return;
		// Only replies for command types 6 and 7, the ones whose lists were reset when sending,
		// refill a member list.
		if (ManageGuildMemberAck.m_CommandType == 6 || ManageGuildMemberAck.m_CommandType == 7)
		{
			this.GuildMemberAdd();
		}

	}

	public void SendManageGuildReq(int m_CommandType, string m_Text, JCCallbackFunc Func)
	{
		JPPacketManageGuildReq ManageGuildReq = new JPPacketManageGuildReq();
		ManageGuildReq.m_CommandType = m_CommandType;
		ManageGuildReq.m_Text = m_Text;
		this.Send(Func, ManageGuildReq);

	}


	public void RecvManageGuildAck(JPPacket Packet)
	{
		JPPacketManageGuildAck ManageGuildAck = (JPPacketManageGuildAck)Packet;
		if (ManageGuildAck.m_Error != JC.BR.ERRORCODE.BR_NON) return;

	}

	public void SendInviteGuildReq(string m_TargetNickName, JCCallbackFunc Func)
	{
		JPPacketInviteGuildReq InviteGuildReq = new JPPacketInviteGuildReq();
		InviteGuildReq.m_TargetNickName = m_TargetNickName;
		this.Send(Func, InviteGuildReq);

	}



	public void RecvInviteGuildAck(JPPacket Packet)
	{
		JPPacketInviteGuildAck InviteGuildAck = (JPPacketInviteGuildAck)Packet;
		if (InviteGuildAck.m_Error != JC.BR.ERRORCODE.BR_NON) return;
	}

	public void SendGuildRankingReq(short m_Page, JCCallbackFunc Func)
	{
		JPPacketGuildRankingReq GuildRankingReq = new JPPacketGuildRankingReq();

		// Requesting page 1 or lower resets the ranking list; higher pages keep what is already
		// loaded, so later pages add to the earlier ones.
		if (m_Page <= 1) this.GuildDataReset(EGUILDSUMMARY.E_RANK);
		GuildRankingReq.m_Page = m_Page;
		this.Send(Func, GuildRankingReq);
	}

	public void RecvGuildRankingAck(JPPacket Packet)
	{
		JPPacketGuildRankingAck GuildRankingAck = (JPPacketGuildRankingAck)Packet;
		// The page markers become -1 before the error check. On success they take the page and max
		// page the server returned.
		this.m_nGuildInfoPage[(int)EGUILDSUMMARY.E_RANK] = -1;
		this.m_nGuildInfoMaxPage[(int)EGUILDSUMMARY.E_RANK] = -1;
		if (GuildRankingAck.m_Error != 0) return;

		this.m_nGuildInfoPage[(int)EGUILDSUMMARY.E_RANK] = GuildRankingAck.m_Page;
		this.m_nGuildInfoMaxPage[(int)EGUILDSUMMARY.E_RANK] = GuildRankingAck.m_MaxPage;
	}

	public void SendGuildInvitationListReq(short m_Page, JCCallbackFunc Func)
	{
		JPPacketGuildInvitationListReq GuildInvitationListReq = new JPPacketGuildInvitationListReq();
		// Invitation list paging works like guild ranking: page 1 or lower resets the E_INVITE
		// data, and later pages keep it.
		if (m_Page <= 1) this.GuildDataReset(EGUILDSUMMARY.E_INVITE);
		GuildInvitationListReq.m_Page = m_Page;
		this.Send(Func, GuildInvitationListReq);
	}

	public void RecvGuildInvitationListAck(JPPacket Packet)
	{
		JPPacketGuildInvitationListAck GuildInvitationListAck = (JPPacketGuildInvitationListAck)Packet;

		this.m_nGuildInfoPage[(int)EGUILDSUMMARY.E_INVITE] = -1;
		this.m_nGuildInfoMaxPage[(int)EGUILDSUMMARY.E_INVITE] = -1;

		if (GuildInvitationListAck.m_Error != 0) return;

		this.m_nGuildInfoPage[(int)EGUILDSUMMARY.E_INVITE] = GuildInvitationListAck.m_Page;
		this.m_nGuildInfoMaxPage[(int)EGUILDSUMMARY.E_INVITE] = GuildInvitationListAck.m_MaxPage;
	}

	public void SendReplyInviteGuildReq(string m_GuildName, bool m_bReply, JCCallbackFunc Func)
	{
		JPPacketReplyInviteGuildReq ReplyInviteGuildReq = new JPPacketReplyInviteGuildReq();
		ReplyInviteGuildReq.m_GuildName = m_GuildName;
		// The accept/decline choice travels as 1 or 0.
		if (m_bReply)
		{
			ReplyInviteGuildReq.m_Reply = 1;
		}
		else
		{
			ReplyInviteGuildReq.m_Reply = 0;
		}
		this.Send(Func, ReplyInviteGuildReq);

	}

	public void RecvReplyInviteGuildAck(JPPacket Packet)
	{
		JPPacketReplyInviteGuildAck ReplyInviteGuildAck = (JPPacketReplyInviteGuildAck)Packet;
		if (ReplyInviteGuildAck.m_Error != JC.BR.ERRORCODE.BR_NON) return;
	}

	public void SendGuildMemberAllReq(string m_GuildName, JCCallbackFunc Func)
	{
		JPPacketGuildMemberAllReq GuildMemberAllReq = new JPPacketGuildMemberAllReq();
		GuildMemberAllReq.m_GuildName = m_GuildName;
		// The player's own guild member list is cleared before the request, so the reply replaces
		// it rather than adding to it.
		this.GuildMemberReset(EGUILDMEMBER.E_MYGUILDMEMBER);
		this.Send(Func, GuildMemberAllReq);

	}

	public void RecvGuildMemberAllAck(JPPacket Packet)
	{
		JPPacketGuildMemberAllAck GuildMemberAllAck = (JPPacketGuildMemberAllAck)Packet;
		if (GuildMemberAllAck.m_Error != JC.BR.ERRORCODE.BR_NON) return;

		this.GuildMemberAdd();
	}

	public void SendGuildMemberDetailReq(string strNick, JCCallbackFunc Func)
	{
		JPPacketGuildMemberDetailReq GuildMemberDetailReq = new JPPacketGuildMemberDetailReq();
		GuildMemberDetailReq.m_NickName = strNick;
		this.Send(Func, GuildMemberDetailReq);
	}

	public void RecvGuildMemberDetailAck(JPPacket Packet)
	{
		JPPacketGuildMemberDetailAck GuildMemberDetailAck = (JPPacketGuildMemberDetailAck)Packet;
		if (GuildMemberDetailAck.m_Error != JC.BR.ERRORCODE.BR_NON) return;
	}

	public void SendRecommendUserReq(JCCallbackFunc Func)
	{
		JPPacketRecommendUserReq RecommendUserReq = new JPPacketRecommendUserReq();
		// Recommended users share the searched-user list, so a recommendation replaces any earlier
		// search results.
		this.GuildMemberReset(EGUILDMEMBER.E_SERCHUSER);
		this.Send(Func, RecommendUserReq);
	}

	public void RecvRecommendUserAck(JPPacket Packet)
	{
		JPPacketRecommendUserAck RecommendUserAck = (JPPacketRecommendUserAck)Packet;
		if (RecommendUserAck.m_Error != JC.BR.ERRORCODE.BR_NON) return;

		this.GuildMemberAdd();
	}
	#region 개인이 가입 요청
	public void SendGuildSelfInvitationListReq(short m_Page, JCCallbackFunc Func)
	{
		JPPacketGuildSelfInvitationListReq GuildInvitationListReq = new JPPacketGuildSelfInvitationListReq();
		// The join-request list pages under E_JOIN with the same rule: page 1 or lower resets it.
		if (m_Page <= 1) this.GuildDataReset(EGUILDSUMMARY.E_JOIN);
		GuildInvitationListReq.m_Page = m_Page;
		this.Send(Func, GuildInvitationListReq);
	}

	public void RecvGuildSelfInvitationListAck(JPPacket Packet)
	{
		JPPacketGuildSelfInvitationListAck GuildInvitationListAck = (JPPacketGuildSelfInvitationListAck)Packet;

		// As with the other paged lists, a failed reply leaves E_JOIN marked -1.
		this.m_nGuildInfoPage[(int)EGUILDSUMMARY.E_JOIN] = -1;
		this.m_nGuildInfoMaxPage[(int)EGUILDSUMMARY.E_JOIN] = -1;
		if (GuildInvitationListAck.m_Error != 0) return;

		this.m_nGuildInfoPage[(int)EGUILDSUMMARY.E_JOIN] = GuildInvitationListAck.m_Page;
		this.m_nGuildInfoMaxPage[(int)EGUILDSUMMARY.E_JOIN] = GuildInvitationListAck.m_MaxPage;
	}

	public void SendCancelJoinGuildReq(string m_GuildName, JCCallbackFunc Func)
	{
		JPPacketCancelJoinGuildReq CancelJoinGuildReq = new JPPacketCancelJoinGuildReq();
		CancelJoinGuildReq.m_GuildName = m_GuildName;
		this.Send(Func, CancelJoinGuildReq);
	}

	public void RecvCancelJoinGuildAck(JPPacket Packet)
	{
		JPPacketCancelJoinGuildAck CancelJoinGuildAck = (JPPacketCancelJoinGuildAck)Packet;
		if (CancelJoinGuildAck.m_Error != JC.BR.ERRORCODE.BR_NON) return;
	}
	#endregion
	#region 히스토리
	public void SendGetMyGuildRecordReq(JCCallbackFunc Func)
	{
		JPPacketGetMyGuildRecordReq GetMyGuildRecordReq = new JPPacketGetMyGuildRecordReq();	

		// The record list is cleared when the request is sent, and the reply only appends, so each
		// request produces a fresh history.
		this.m_lstGuildMemberRecord.Clear();	

		this.Send(Func, GetMyGuildRecordReq);	
	}

	public void RecvGetMyGuildRecordAck(JPPacket Packet)
	{
		JPPacketGetMyGuildRecordAck GetMyGuildRecordAck = (JPPacketGetMyGuildRecordAck)Packet;
		if (GetMyGuildRecordAck.m_Error != JC.BR.ERRORCODE.BR_NON) return;
		GuildRecordData temp = null;
		for (int i = 0; i < GetMyGuildRecordAck.m_DataCount; i++)
		{
			// At most 50 records are kept, however large m_DataCount is.
			if (i >= 50)
			{
				break;
			}

			temp = new GuildRecordData();
			temp.Set(GetMyGuildRecordAck.m_Data[i]);
			m_lstGuildMemberRecord.Add(temp);
		}
	}
	#endregion

	public void SendGuildDelegationStateReq(bool bDelegationState, JCCallbackFunc Func)
	{
		JPPacketGuildDelegationStateReq GuildDelegationStateReq = new JPPacketGuildDelegationStateReq();
		// The bool becomes a byte flag: 1 for true and 0 for false.
		GuildDelegationStateReq.m_DelegationState = (byte)(bDelegationState ? 1 : 0);
		Send(Func, GuildDelegationStateReq);		
	}
	public void RecvGuildDelegationStateAck(JPPacket Packet)
	{
		JPPacketGuildDelegationStateAck GuildDelegationStateAck = (JPPacketGuildDelegationStateAck)Packet;
		if (GuildDelegationStateAck.m_Error != JC.BR.ERRORCODE.BR_NON) return;

		// 자기 길드가 없으면
		if (this.m_pMyGuild == null)
		{
			this.m_pMyGuild = new GuildData();
		}

		this.m_pMyGuild.m_bDelegationState = (GuildDelegationStateAck.m_DelegationState != 0);
	}

	public void SendGetGuildWarMainReq(int GuildUID,JCCallbackFunc Func)
	{
		JPPacketGetGuildWarMainReq GetGuildWarMainReq = new JPPacketGetGuildWarMainReq();
		GetGuildWarMainReq.m_GuildUID = GuildUID;
		this.Send(Func, GetGuildWarMainReq);
	}

	public void RecvGetGuildWarMainAck(JPPacket Packet)
	{
		JPPacketGetGuildWarMainAck GetGuildWarMainAck = (JPPacketGetGuildWarMainAck)Packet;
		if (GetGuildWarMainAck.m_Error != JC.BR.ERRORCODE.BR_NON) return;

		if( this.m_pGuildWarSeason == null )
		{
			// The season object is created once and then updated in place on each reply.
			this.m_pGuildWarSeason = new GuildWarSeasonData();
		}
		this.m_pGuildWarSeason.Set(GetGuildWarMainAck);

		// The enemy guild info is replaced with a new object on every reply, so no data from an
		// earlier war remains.
		m_pGuildWarField.m_EnermyGuildInfo = new GUILDWARGUILD();

		// Entries whose guild name matches the cached guild update m_pMyGuild, and every other
		// entry goes to the enemy info. If several entries do not match, the last one wins. With
		// no cached guild, every entry is treated as the enemy.
		for( int i = 0; i < GetGuildWarMainAck.m_DataCount; ++i )
		{
			if(this.m_pMyGuild != null && GetGuildWarMainAck.m_Data[i].m_GuildName == m_pMyGuild.m_GuildName)
			{
				if(this.m_pMyGuild == null )
				{
					this.m_pMyGuild = new GuildData();
				}
				this.m_pMyGuild.Set(GetGuildWarMainAck.m_Data[i]);
			}
			else
			{
				if( m_pGuildWarField != null )m_pGuildWarField.m_EnermyGuildInfo.Set(GetGuildWarMainAck.m_Data[i]);
			}
		}

		 // The relative remaining war time becomes an absolute deadline in GetNowTicks units, in
		 // the same way as in RecvGetMyGuildAck.
		 m_RemainGuildWarTime	= GetGuildWarMainAck.m_RemainTime + GetNowTicks();
	}


	public void SendGetGuildWarRankReq(int iPage, JCCallbackFunc Func)
	{
		JPPacketGetGuildWarRankReq GetGuildWarRankReq = new JPPacketGetGuildWarRankReq();

		// Asking for page 1 or lower clears the challenge list, sets the loaded page to 0 and sets
		// the max page to 5.
		if( iPage <= 1 ) 
		{
			if( m_lstGuildInfo[(int)EGUILDSUMMARY.E_CHALLENGE] == null )
			{
				m_lstGuildInfo[(int)EGUILDSUMMARY.E_CHALLENGE] = new List<GuildData>();
			}
			m_lstGuildInfo[(int)EGUILDSUMMARY.E_CHALLENGE].Clear();
			m_nGuildInfoPage[(int)EGUILDSUMMARY.E_CHALLENGE] = 0;
			m_nGuildInfoMaxPage[(int)EGUILDSUMMARY.E_CHALLENGE] = 5;
		}

		// A page is not requested again once it or a later page is loaded. With page 2 loaded,
		// asking for 2 sends nothing and asking for 3 sends. When the loaded page is 0, the
		// request is always sent.
		if( this.m_nGuildInfoPage[ (int)EGUILDSUMMARY.E_CHALLENGE ] >= iPage && this.m_nGuildInfoPage[ (int)EGUILDSUMMARY.E_CHALLENGE ] != 0)
			return;
		GetGuildWarRankReq.m_Page = iPage;
		this.Send(Func, GetGuildWarRankReq);
	}

	public void RecvGetGuildWarRankAck(JPPacket Packet)
	{
		JPPacketGetGuildWarRankAck GetGuildWarRankAck = (JPPacketGetGuildWarRankAck)Packet;

		if(GetGuildWarRankAck.m_Error != JC.BR.ERRORCODE.BR_NON ) 
		{
			return;
		}

		// A reply for a page that is already loaded or older is dropped, so duplicate replies
		// cannot add the same guilds twice.
		if( this.m_nGuildInfoPage[(int)EGUILDSUMMARY.E_CHALLENGE] >= GetGuildWarRankAck.m_Page)
		{
			return;
		}

		this.m_nGuildInfoPage[(int)EGUILDSUMMARY.E_CHALLENGE] = GetGuildWarRankAck.m_Page;

		if( m_lstGuildInfo[(int)EGUILDSUMMARY.E_CHALLENGE] == null )
		{
			m_lstGuildInfo[(int)EGUILDSUMMARY.E_CHALLENGE] = new List<GuildData>();
		}

		for (int i = 0; i < GetGuildWarRankAck.m_DataCount; i++)
		{
			// Entries with a null or empty guild name are skipped, so the list can end up shorter
			// than m_DataCount.
			if (string.IsNullOrEmpty(GetGuildWarRankAck.m_Data[i].m_GuildName))
				continue;

			GuildData temp = new GuildData();
			temp.Set(GetGuildWarRankAck.m_Data[i]);
			m_lstGuildInfo[(int)EGUILDSUMMARY.E_CHALLENGE].Add(temp);
		}
	}

	public void SendGetGuildWarRecordReq(JCCallbackFunc Func)
	{
		JPPacketGetGuildWarRecordReq GetGuildWarRecordReq = new JPPacketGetGuildWarRecordReq();
		// The war history list is cleared only if it already exists; otherwise the reply creates
		// it.
		if (this.m_lstGuildInfo[(int)EGUILDSUMMARY.E_CHALLENGE_HISTORY] != null)
		{
			this.m_lstGuildInfo[(int)EGUILDSUMMARY.E_CHALLENGE_HISTORY].Clear();	
		}

		
		this.Send(Func, GetGuildWarRecordReq);
	}

	public void RecvGetGuildWarRecordAck(JPPacket Packet)
	{
		JPPacketGetGuildWarRecordAck GetGuildWarRecordAck = (JPPacketGetGuildWarRecordAck)Packet;
		if (GetGuildWarRecordAck.m_Error != JC.BR.ERRORCODE.BR_NON) return;

		if( m_lstGuildInfo[(int)EGUILDSUMMARY.E_CHALLENGE_HISTORY] == null )
		{
			m_lstGuildInfo[(int)EGUILDSUMMARY.E_CHALLENGE_HISTORY] = new List<GuildData>();
		}

		// Always reads 7 entries whatever the reply's count, keeping only those with a non-empty
		// guild name.
		for (int i = 0; i < 7; i++)
		{
			if (string.IsNullOrEmpty(GetGuildWarRecordAck.m_Data[i].m_GuildName))
				continue;

			GuildData temp = new GuildData();
			temp.Set(GetGuildWarRecordAck.m_Data[i]);
			m_lstGuildInfo[(int)EGUILDSUMMARY.E_CHALLENGE_HISTORY].Add(temp);
		}
	}


	public void RecvShopDataAck(JPPacket Packet)
	{
		JPPacketShopDataAck ShopDataAck = (JPPacketShopDataAck)Packet;
		if (ShopDataAck.m_Error != JC.BR.ERRORCODE.BR_NON)
		{
			return;
		}

		for(int i = 0 ; i < 5 ; i++)
		{
			// Set must run before the deadline line: the copied m_RefreshTime is relative and
			// becomes absolute by adding GetNowTicks. Running this twice on the same data would
			// add the current time twice.
			this.m_ShopData[i].Set(ShopDataAck.m_Data[i]);
			this.m_ShopData[i].m_RefreshTime = GetNowTicks() + this.m_ShopData[i].m_RefreshTime;
		}
	}

	public void SendShopEnterReq(JCCallbackFunc Func, EShopType Type)
	{
		JPPacketShopEnterReq ShopEnterReq = new JPPacketShopEnterReq();
		// The shop type is narrowed to a byte for the packet.
		ShopEnterReq.m_ShopType = (byte)Type;
		this.Send(Func, ShopEnterReq);
	}

	public void RecvShopEnterAck(JPPacket Packet)
	{
		JPPacketShopEnterAck ShopEnterAck = (JPPacketShopEnterAck)Packet;
		if (ShopEnterAck.m_Error != JC.BR.ERRORCODE.BR_NON) 
		{
			return;
		}
	}

	public void SendShopBuyReq(JCCallbackFunc Func, EShopType Type, int Index)
	{
		JPPacketShopBuyReq ShopBuyReq = new JPPacketShopBuyReq();
		ShopBuyReq.m_ShopType = (byte)Type;
		ShopBuyReq.m_ShopIndex = Index;

		// The shop type of the latest purchase is stored in m_eShopType before sending, so it is
		// set even if the purchase later fails.
		this.m_eShopType = Type;

		this.Send(Func, ShopBuyReq);
	}
}
