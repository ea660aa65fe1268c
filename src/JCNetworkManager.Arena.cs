/*
 * Handles the client side of the arena, world arena, event dungeon and attendance messages as one
 * part of the network manager. Each Send method builds a request packet from its arguments or from
 * local state, such as character play slots, and passes it to Send with a callback. Most Recv
 * methods cast the packet, return early when m_Error is nonzero, and copy the reply into shared
 * state: m_pArenaInfo, m_pWorldArenaInfo, the reward arrays and the attendance fields. Some
 * handlers depend on call order. The world arena rank requests clear the lists that their acks
 * append to, and the enemy guild buff is zeroed before a battle request and refilled by
 * RecvGetTargetGuildSkillAck.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using System.Collections.Generic;

public partial class JCNetworkManager : JCNetworkSocket
{
    /// <summary>
    /// Stores the recommended opponents sorted by ascending m_ArenaRank. Only the index array is
    /// sorted, so the packet entries themselves are never moved.
    /// </summary>
    public void RecvArenaRecommendListAck(JPPacket Packet)
    {
        JPPacketArenaRecommendListAck pPacket = ((JPPacketArenaRecommendListAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

        m_pArenaInfo.m_RecommendCount = pPacket.m_DataCount;

        // The index table always has four entries, and all four are copied out at the end. Only
        // the first m_RecommendCount of them take part in the sort, so any entries past the count
        // keep their packet order.
        int[] iSort = new int[4];

        int i = 0;
        int j = 0;

        for (i = 0; i < 4; ++i)
            iSort[i] = i;


        // Exchange sort over indices. For ranks [30, 10, 20] the order goes [0,1,2] to [1,0,2] (30
        // > 10), then stays (10 < 20), then becomes [1,2,0] (30 > 20), which gives ranks 10, 20,
        // 30.
        for (i = 0; i < m_pArenaInfo.m_RecommendCount - 1; ++i)
        {
            for (j = i + 1; j < m_pArenaInfo.m_RecommendCount; ++j)
            {
                if (pPacket.m_Data[iSort[i]].m_ArenaRank > pPacket.m_Data[iSort[j]].m_ArenaRank)
                {
                    int iTemp = iSort[i];
                    iSort[i] = iSort[j];
                    iSort[j] = iTemp;
                }
            }
        }

        for (i = 0; i < 4; ++i)
        {
            m_pArenaInfo.m_RecommendData[i] = pPacket.m_Data[iSort[i]];
        }
    }

    /// <summary>
    /// Collects the TIDs of characters assigned to arena play slots and sends them as the defence
    /// lineup.
    /// </summary>
    public void SendArenaSetDefenceSlotReq(JCCallbackFunc Func)
    {
        JPPacketArenaSetDefenseSlotReq pPacketReq = new JPPacketArenaSetDefenseSlotReq();

        int nSlotNumber = 0;

        foreach (JCItemCharacter item in m_ItemCharacterDic.Values)
        {
            // Play slot numbers are 1-based, and 0 means the character is not placed in the arena
            // lineup.
            nSlotNumber = item.m_PlaySlot[(int)EPlaySlotType.EPlaySlotType_Arena];

            if (nSlotNumber == 0)
                continue;

            // Only slots 1 to 5 map into the packet's defence array. Slot 3, for example, is
            // written to index 2. If two characters carry the same slot number, the one enumerated
            // later overwrites the earlier one.
            if (nSlotNumber - 1 >= 5)
                continue;

            pPacketReq.m_DefenseSlot[nSlotNumber - 1] = item.m_TID;
        }

        Send(Func, pPacketReq);
    }

    public void RecvArenaSetDefenseSlotAck(JPPacket Packet)
    {
        JPPacketArenaSetDefenseSlotAck pPacket = ((JPPacketArenaSetDefenseSlotAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }
    }

    /// <summary>
    /// Returns false without sending when no target nickname is given. Otherwise it sends and
    /// returns true.
    /// </summary>
    public bool SendArenaReservedBattleReq(string strNick, JCCallbackFunc Func)
    {
        if (string.IsNullOrEmpty(strNick))
        {
            return false;
        }

        // Zeroes the enemy team's guild buff levels before the battle request.
        // RecvGetTargetGuildSkillAck later writes the target's seven levels into the same slot.
        m_GuildBuff[GuildBuff.ENEMYTEAM].SetZeroBuffLevel();

        JPPacketArenaReservedBattleReq pPacketReq = new JPPacketArenaReservedBattleReq();

        pPacketReq.m_TargetNickName = strNick;

        Send(Func, pPacketReq);

        return true;
    }

    public void RecvArenaReservedBattleAck(JPPacket Packet)
    {
        JPPacketArenaReservedBattleAck pPacket = ((JPPacketArenaReservedBattleAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }
    }

	/// <summary>
	/// Requests revenge data for one arena record and always reports true once the packet is handed
	/// to Send.
	/// </summary>
	public bool SendArenaRevengeReq(JCCallbackFunc Func, int iArenaIndex)
	{
		JPPacketArenaRevengeReq pPacketReq = new JPPacketArenaRevengeReq();

		pPacketReq.m_ArenaIndex = iArenaIndex;

		Send(Func, pPacketReq);

		return true;
	}

	/// <summary>
	/// Copies the revenge target's lineup, leader, profile and win/lose counts into
	/// m_pArenaRevengeUserData. The packet's m_Rank is stored as m_ArenaRank.
	/// </summary>
	public void RecvArenaRevengeAck(JPPacket Packet)
	{
		JPPacketArenaRevengeAck pPacket = ((JPPacketArenaRevengeAck)Packet);

		if (pPacket.m_Error != 0)
		{
			return;
		}

		m_pArenaRevengeUserData.m_DefenseSlot = pPacket.m_DefenseSlot;
		m_pArenaRevengeUserData.m_LeaderSlot = pPacket.m_LeaderSlot;
		m_pArenaRevengeUserData.m_NickName = pPacket.m_NickName;
		m_pArenaRevengeUserData.m_UserLevel = pPacket.m_UserLevel;
		m_pArenaRevengeUserData.m_WinCount = pPacket.m_WinCount;
		m_pArenaRevengeUserData.m_LoseCount = pPacket.m_LoseCount;
		m_pArenaRevengeUserData.m_ArenaRank	= pPacket.m_Rank;
	}

	public bool SendArenaStartRevengeReq(JCCallbackFunc Func, int iArenaIndex)
	{
		JPPacketArenaStartRevengeReq pPacketReq = new JPPacketArenaStartRevengeReq();

		pPacketReq.m_ArenaIndex = iArenaIndex;

		Send(Func, pPacketReq);

		return true;
	}

	public void RecvArenaStartRevengeAck(JPPacket Packet)
	{
		JPPacketArenaStartRevengeAck pPacket = ((JPPacketArenaStartRevengeAck)Packet);

		if (pPacket.m_Error != 0)
		{
			return;
		}
	}

	public bool SendArenaFinishRevengeReq(JCCallbackFunc Func, int iArenaIndex)
	{
		JPPacketArenaFinishRevengeReq pPacketReq = new JPPacketArenaFinishRevengeReq();
		pPacketReq.m_ArenaIndex = iArenaIndex;

		Send(Func, pPacketReq);

		return true;
	}

	public void RecvArenaFinishRevengeAck(JPPacket Packet)
	{
		JPPacketArenaFinishRevengeAck pPacket = ((JPPacketArenaFinishRevengeAck)Packet);

		if (pPacket.m_Error != 0)
		{
			return;
		}
	}

    /// <summary>
    /// Has no error check. It resets all enemy buff levels and then sets levels 0 through 6 from
    /// the packet's m_GuildSkill array.
    /// </summary>
    public void RecvGetTargetGuildSkillAck(JPPacket Packet)
    {
        JPPacketGetTargetGuildSkillAck pPacket = ((JPPacketGetTargetGuildSkillAck)Packet);

        m_GuildBuff[GuildBuff.ENEMYTEAM].SetZeroBuffLevel();

        int i = 0;

        for( i= 0; i < 7; ++i)
        {
            m_GuildBuff[GuildBuff.ENEMYTEAM].SetLevel(i, pPacket.m_GuildSkill[i]);
        }
    }

    /// <summary>
    /// Sends nothing when the nickname is null or empty, and unlike SendArenaReservedBattleReq it
    /// gives no result to the caller.
    /// </summary>
    public void SendArenaStartBattleReq(string strNick, JCCallbackFunc Func)
    {
        if (string.IsNullOrEmpty(strNick))
        {
            return;
        }

        JPPacketArenaStartBattleReq pPacketReq = new JPPacketArenaStartBattleReq();

        pPacketReq.m_TargetNickName = strNick;

        Send(Func, pPacketReq);
    }

    public void RecvArenaStartBattleAck(JPPacket Packet)
    {
        JPPacketArenaStartBattleAck pPacket = ((JPPacketArenaStartBattleAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }
    }

    /// <summary>
    /// Reports the battle outcome and its duration. The reply's rank change is read by
    /// RecvArenaEndBattleAck.
    /// </summary>
    public void SendArenaEndBattleReq(JCCallbackFunc Func, Int16 byWin, long iBattleTime)
    {
        JPPacketArenaEndBattleReq pPacketReq = new JPPacketArenaEndBattleReq();
        pPacketReq.m_Win = byWin;
        pPacketReq.m_BattleTime = iBattleTime;

        Send(Func, pPacketReq);
    }

    public void RecvArenaEndBattleAck(JPPacket Packet)
    {
        JPPacketArenaEndBattleAck pPacket = ((JPPacketArenaEndBattleAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

        // Puts the rank change into the static field on ArenaResultUI, so the result screen reads
        // it without a reference to this manager.
        ArenaResultUI.m_iChangeRank = pPacket.m_ModifyRank;
    }

    public void SendArenaTopRankListReq(JCCallbackFunc Func, int iPage)
    {
        JPPacketArenaTopRankListReq pPacketReq = new JPPacketArenaTopRankListReq();

        pPacketReq.m_Page = iPage;

        Send(Func, pPacketReq);
    }

    /// <summary>
    /// Copies m_DataCount ranking entries into the front of m_pTopRankListData. Slots past the new
    /// count keep whatever they held before.
    /// </summary>
    public void RecvArenaTopRankListAck(JPPacket Packet)
    {
        JPPacketArenaTopRankListAck pPacket = ((JPPacketArenaTopRankListAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

        m_pArenaInfo.m_TopRankListCount = pPacket.m_DataCount;

        int i = 0;

        for (i = 0; i < m_pArenaInfo.m_TopRankListCount; ++i)
        {
            m_pArenaInfo.m_pTopRankListData[i] = pPacket.m_Data[i];
        }
    }

    public void SendArenaRecordReq(JCCallbackFunc Func)
    {
        JPPacketArenaRecordReq pPacketReq = new JPPacketArenaRecordReq();

        Send(Func, pPacketReq);
    }

    /// <summary>
    /// Copies the battle records the same way as the top rank list, then stamps the receive time
    /// with GetNowTicks so callers can tell how old the list is.
    /// </summary>
    public void RecvArenaRecordAck(JPPacket Packet)
    {
        JPPacketArenaRecordAck pPacket = ((JPPacketArenaRecordAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

        m_pArenaInfo.m_RecordCount = pPacket.m_DataCount;

        int i = 0;

        for (i = 0; i < m_pArenaInfo.m_RecordCount; ++i)
        {
            m_pArenaInfo.m_pRecordData[i] = pPacket.m_Data[i];
        }

        m_pArenaInfo.m_iRecordRecvTime = JCNetworkManager.Instance.GetNowTicks();
    }

    public void SendArenaRecordDetailReq(JCCallbackFunc Func, int iIndex)
    {
        JPPacketArenaRecordDetailReq pPacketReq = new JPPacketArenaRecordDetailReq();

        pPacketReq.m_ArenaIndex = iIndex;

        Send(Func, pPacketReq);
    }

    public void RecvArenaRecordDetailAck(JPPacket Packet)
    {
        JPPacketArenaRecordDetailAck pPacket = ((JPPacketArenaRecordDetailAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

        // The whole detail record from the packet replaces the previous one.
        m_pArenaInfo.m_ArenaDetail = pPacket.m_Data;
        return;
    }

    public void SendBuyArenaEnterTicketReq(JCCallbackFunc Func)
    {
        JPPacketBuyArenaEnterTicketReq pPacketReq = new JPPacketBuyArenaEnterTicketReq();

        Send(Func, pPacketReq);
    }

    public void RecvBuyArenaEnterTicketAck(JPPacket Packet)
    {
        JPPacketBuyArenaEnterTicketAck pPacket = ((JPPacketBuyArenaEnterTicketAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }
    }
    public void SendBuyBuyArenaCoolTimeReq(JCCallbackFunc Func)
    {
        JPPacketBuyArenaCoolTimeReq pPacketReq = new JPPacketBuyArenaCoolTimeReq();
        
        Send(Func, pPacketReq);
    }

    public void RecvBuyArenaCoolTimeAck(JPPacket Packet)
    {
        JPPacketBuyArenaCoolTimeAck pPacket = ((JPPacketBuyArenaCoolTimeAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

    }
    /// <summary>
    /// The server sends the wait until the next entry as a relative value. Adding GetNowTicks turns
    /// it into an absolute time; with now = 1000 and a wait of 300, for example, the next entry
    /// time becomes 1300 on the same clock.
    /// </summary>
    public void RecvArenaDataAck(JPPacket Packet)
    {
        JPPacketArenaDataAck pPacket = ((JPPacketArenaDataAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

        m_pArenaInfo.m_MyData.m_ArenaCount = pPacket.m_ArenaCount;
        m_pArenaInfo.m_MyData.m_ArenaEnterNextTime = JCNetworkManager.Instance.GetNowTicks() + pPacket.m_ArenaEnterNextTime;
    }

    public void SendArenaPaymentInfoReq(JCCallbackFunc Func)
    {
        JPPacketArenaPaymentInfoReq pPacketReq = new JPPacketArenaPaymentInfoReq();

        Send(Func, pPacketReq);
    }

    /// <summary>
    /// Builds fresh PriceData objects on each reply, holding the payment type and amount for
    /// clearing the cool time and for buying an entry ticket.
    /// </summary>
    public void RecvArenaPaymentInfoAck(JPPacket Packet)
    {
        JPPacketArenaPaymentInfoAck pPacket = ((JPPacketArenaPaymentInfoAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

        m_pArenaInfo.m_RefreshCoolTimePrice = new PriceData();
        m_pArenaInfo.m_RefreshCoolTimePrice.m_Type = pPacket.m_CoolTimePaymentTID;
        m_pArenaInfo.m_RefreshCoolTimePrice.m_Amount = pPacket.m_CoolTimePaymentAmount;

        m_pArenaInfo.m_RefreshEnterTicketPrice = new PriceData();
        m_pArenaInfo.m_RefreshEnterTicketPrice.m_Type = pPacket.m_LimitEnterPaymentTID;
        m_pArenaInfo.m_RefreshEnterTicketPrice.m_Amount = pPacket.m_LimitEnterPaymentAmount;
    }

    #region 월드 아레나 코드
    /// <summary>
    /// Asks for the profile and lineup of one player, identified by world code and account id.
    /// </summary>
    public void SendWorldArenaDetailReq(JCCallbackFunc Func, int iWorldCode, Int64 lAccountID)
    {
        JPPacketWorldArenaDetailReq pPacketReq = new JPPacketWorldArenaDetailReq();

        pPacketReq.m_TargetWorldCode = iWorldCode;
        pPacketReq.m_TargetAccountUID = lAccountID;

        Send(Func, pPacketReq);
    }

    /// <summary>
    /// Unlike the other world arena handlers, this one has no m_Error check and does not create
    /// m_pWorldArenaInfo, so that object must already exist when the reply arrives. Only
    /// m_SelectUser is created on demand and then reused.
    /// </summary>
    public void RecvWorldArenaDetailAck(JPPacket Packet)
    {
        JPPacketWorldArenaDetailAck pPacket = ((JPPacketWorldArenaDetailAck)Packet);

        if (m_pWorldArenaInfo.m_SelectUser == null)
        {
            m_pWorldArenaInfo.m_SelectUser = new CWorldArenaPlayerData();
        }

        m_pWorldArenaInfo.m_SelectUser.m_WorldCode = pPacket.m_TargetWorldCode;
        m_pWorldArenaInfo.m_SelectUser.m_AccountUID = pPacket.m_TargetAccountUID;
        m_pWorldArenaInfo.m_SelectUser.m_UserLevel = pPacket.m_TargetUserLevel;
        m_pWorldArenaInfo.m_SelectUser.m_NickName = pPacket.m_TargetNickName;
        m_pWorldArenaInfo.m_SelectUser.m_GuildName = pPacket.m_TargetGuildName;
        m_pWorldArenaInfo.m_SelectUser.m_LeaderSlot.Set(pPacket.m_TargetLeaderSlot);
        // The arena slot array is reallocated to the packet's length on each reply, so its size
        // follows the server data.
        m_pWorldArenaInfo.m_SelectUser.m_ArenaSlot = new DB_CHARACTER_DATA[pPacket.m_TargetArenaSlot.Length];
        for (int i = 0; i < pPacket.m_TargetArenaSlot.Length; ++i)
            m_pWorldArenaInfo.m_SelectUser.m_ArenaSlot[i].Set(pPacket.m_TargetArenaSlot[i]);
        m_pWorldArenaInfo.m_SelectUser.m_Score = pPacket.m_TargetScore;
        m_pWorldArenaInfo.m_SelectUser.m_Rank = pPacket.m_TargetRank;
        m_pWorldArenaInfo.m_SelectUser.m_Grade = pPacket.m_TargetGrade;
    }

    /// <summary>
    /// Creates the world arena container and m_MyData on demand, then lets
    /// CWorldArenaPlayerData.Set read the score reply.
    /// </summary>
    public void RecvWorldArenaScoreDataAck(JPPacket Packet)
    {
        JPPacketWorldArenaScoreDataAck pPacket = ((JPPacketWorldArenaScoreDataAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

        if (m_pWorldArenaInfo == null)
        {
            m_pWorldArenaInfo = new WorldArenaInfo();
        }

        if (m_pWorldArenaInfo.m_MyData == null)
        {
            m_pWorldArenaInfo.m_MyData = new CWorldArenaPlayerData();
        }

        m_pWorldArenaInfo.m_MyData.Set(pPacket);
    }

    /// <summary>
    /// Builds the ranker array in two passes: the first counts entries with a nickname, and the
    /// second fills an array of exactly that size.
    /// </summary>
    public void RecvWorldArenaRankerDataAck(JPPacket Packet)
    {
        JPPacketWorldArenaRankerDataAck pPacket = ((JPPacketWorldArenaRankerDataAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

        if (m_pWorldArenaInfo == null)
        {
            m_pWorldArenaInfo = new WorldArenaInfo();
        }

        // 값이 없는 놈들은 제거한다.
        int nRankerCount = 0;

        for (int i = 0; i < pPacket.m_DataCount; ++i)
        {
            if (string.IsNullOrEmpty(pPacket.m_Data[i].m_NickName))
                continue;

          nRankerCount++;
        }

        // When no entry has a nickname, the method returns here, and the previous ranker array and
        // count stay as they were.
        if ( nRankerCount == 0 )
          return;

        m_pWorldArenaInfo.m_RankerCount = nRankerCount;
        m_pWorldArenaInfo.m_pRankerData = new CWorldArenaPlayerData[nRankerCount];

        nRankerCount = 0;

        for (int i = 0; i < pPacket.m_DataCount; ++i)
        {
            if (string.IsNullOrEmpty(pPacket.m_Data[i].m_NickName))
                continue;

            m_pWorldArenaInfo.m_pRankerData[nRankerCount] = new CWorldArenaPlayerData();
            m_pWorldArenaInfo.m_pRankerData[nRankerCount].Set(pPacket.m_Data[i]);
            ++nRankerCount;
        }

        int i1;
        CWorldArenaPlayerData stTempRank = null;
        bool bSwap = false;

        // Exchange sort in which ranked players (nonzero rank) come first in ascending rank and
        // rank 0 goes to the end. For ranks [0,3,1] the steps are [3,0,1], then [1,0,3], then
        // [1,3,0].
        for (int i = 0; i < m_pWorldArenaInfo.m_RankerCount - 1; ++i)
        {
            for (i1 = i + 1; i1 < m_pWorldArenaInfo.m_RankerCount; ++i1)
            {
                bSwap = false;

                if (m_pWorldArenaInfo.m_pRankerData[i].m_Rank == 0 && m_pWorldArenaInfo.m_pRankerData[i1].m_Rank > 0)
                    bSwap = true;
                else if (m_pWorldArenaInfo.m_pRankerData[i].m_Rank != 0 && m_pWorldArenaInfo.m_pRankerData[i1].m_Rank != 0 && m_pWorldArenaInfo.m_pRankerData[i].m_Rank > m_pWorldArenaInfo.m_pRankerData[i1].m_Rank)
                    bSwap = true;

                if (bSwap)
                {
                    stTempRank = m_pWorldArenaInfo.m_pRankerData[i];
                    m_pWorldArenaInfo.m_pRankerData[i] = m_pWorldArenaInfo.m_pRankerData[i1];
                    m_pWorldArenaInfo.m_pRankerData[i1] = stTempRank;
                }
            }
        }
    }

    /// <summary>
    /// Counts entries with a positive character TID, and among those counts the ones whose m_State
    /// is nonzero. The counts are used to size both ban arrays exactly before they are filled in a
    /// second pass that keeps the packet order.
    /// </summary>
    public void RecvWorldArenaBanDataAck(JPPacket Packet)
    {
        JPPacketWorldArenaBanDataAck pPacket = ((JPPacketWorldArenaBanDataAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

        int iCharacterCount = 0;
        int iBanCharacterCount = 0;
        for (int i = 0; i < pPacket.m_DataCount; ++i)
        {
            if (pPacket.m_Data[i].m_CharacterTID <= 0)
                continue;
            
            iCharacterCount++;
            if (pPacket.m_Data[i].m_State != 0)
                iBanCharacterCount++;
        }

        if (m_pWorldArenaInfo == null)
        {
            m_pWorldArenaInfo = new WorldArenaInfo();
        }

        // m_BanCharacterInfo holds every valid entry, and m_NowLeagueBanCharacterInfo holds only
        // the subset with a nonzero state. A zero or negative TID is left out of both.
        m_pWorldArenaInfo.m_BanCharacterInfo = new WORLD_ARENA_BAN_DATA[iCharacterCount];
        m_pWorldArenaInfo.m_NowLeagueBanCharacterInfo = new WORLD_ARENA_BAN_DATA[iBanCharacterCount];

        iCharacterCount = 0;
        iBanCharacterCount = 0;

        for (int i = 0; i < pPacket.m_DataCount; ++i)
        {
            if (pPacket.m_Data[i].m_CharacterTID <= 0)
                continue;

            m_pWorldArenaInfo.m_BanCharacterInfo[iCharacterCount].Set(pPacket.m_Data[i]);

            iCharacterCount++;

            if (pPacket.m_Data[i].m_State != 0)
            {
                m_pWorldArenaInfo.m_NowLeagueBanCharacterInfo[iBanCharacterCount].Set(pPacket.m_Data[i]);
                iBanCharacterCount++;
            }
        }
    }

    public void RecvWorldArenaCoinDataAck(JPPacket Packet)
    {
        JPPacketWorldArenaCoinDataAck pPacket = ((JPPacketWorldArenaCoinDataAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

        if (m_pWorldArenaInfo == null)
        {
            m_pWorldArenaInfo = new WorldArenaInfo();
        }

        m_pWorldArenaInfo.Set(pPacket);

        // The previous balance is read after m_pWorldArenaInfo.Set(pPacket) and before the coin
        // field is overwritten, and the log below compares against it.
        int iOldWorldArenaCoin = m_pWorldArenaInfo.m_WorldArenaCoin;
        m_pWorldArenaInfo.m_WorldArenaCoin = pPacket.m_WorldArenaCoin;

        // Only a drop in coins is logged, and the amount is written as a positive number. For
        // example, an old balance of 50 and a new one of 30 logs 20 spent, with 30 remaining.
        if (iOldWorldArenaCoin != pPacket.m_WorldArenaCoin && m_pWorldArenaInfo.m_WorldArenaCoin < iOldWorldArenaCoin)
            LogManager.CustomMoneyLog(LOG_MONEY_TYPE.AP, LOG_MONEY_CODE.U_GAME_PLAY, LOG_MONEY_DETAIL.WORLDARENA,0, -(m_pWorldArenaInfo.m_WorldArenaCoin - iOldWorldArenaCoin), 0, m_pWorldArenaInfo.m_WorldArenaCoin);
    }

    public void SendWorldArenaEnterReq(JCCallbackFunc Func)
    {
        JPPacketWorldArenaEnterReq pPacketReq = new JPPacketWorldArenaEnterReq();

        Send(Func, pPacketReq);
    }

    /// <summary>
    /// Fills the player's own world arena entry from local profile state rather than from the
    /// packet. The guild name is set only when the player belongs to a guild, so otherwise it keeps
    /// its earlier value.
    /// </summary>
    public void RecvWorldArenaEnterAck(JPPacket Packet)
    {
        JPPacketWorldArenaEnterAck pPacket = ((JPPacketWorldArenaEnterAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

        if (m_pWorldArenaInfo == null)
        {
            m_pWorldArenaInfo = new WorldArenaInfo();
        }

        if (m_pWorldArenaInfo.m_MyData == null)
        {
            m_pWorldArenaInfo.m_MyData = new CWorldArenaPlayerData();
        }

        m_pWorldArenaInfo.m_MyData.m_NickName = m_NickName;

        if (m_pMyGuild != null)
        {
            m_pWorldArenaInfo.m_MyData.m_GuildName = m_pMyGuild.m_GuildName;
        }

        m_pWorldArenaInfo.m_MyData.m_UserLevel = m_UserLevel;
    }

    /// <summary>
    /// Works like SendArenaSetDefenceSlotReq but reads the world arena play slot, and accepts slots
    /// 1 to 6 into m_CharacterTID.
    /// </summary>
    public void SendWorldArenaSlotReq(JCCallbackFunc Func)
    {
        JPPacketWorldArenaSlotReq pPacketReq = new JPPacketWorldArenaSlotReq();

        int nSlotNumber = 0;

        foreach (JCItemCharacter item in m_ItemCharacterDic.Values)
        {
            nSlotNumber = item.m_PlaySlot[(int)EPlaySlotType.EPlaySlotType_WorldArena];

            if (nSlotNumber == 0)
                continue;

            if (nSlotNumber - 1 >= 6)
                continue;

            pPacketReq.m_CharacterTID[nSlotNumber - 1] = item.m_TID;
        }

        Send(Func, pPacketReq);
    }

    public void RecvWorldArenaSlotAck(JPPacket Packet)
    {
        JPPacketWorldArenaSlotAck pPacket = ((JPPacketWorldArenaSlotAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }
    }

    /// <summary>
    /// Clears the near-rank list after handing off the request. RecvWorldArenaMyRankAck appends
    /// without clearing, so each reply needs this reset first or entries would build up.
    /// </summary>
    public void SendWorldArenaMyRankReq(JCCallbackFunc Func)
    {
        JPPacketWorldArenaMyRankReq pPacketReq = new JPPacketWorldArenaMyRankReq();
        Send(Func, pPacketReq);
        
        if (m_pWorldArenaInfo == null)
        {
            m_pWorldArenaInfo = new WorldArenaInfo();
        }
        m_pWorldArenaInfo.m_pNearRankListData.Clear();
        m_pWorldArenaInfo.m_NearRankListCount = 0;
    }

    /// <summary>
    /// Depends on SendWorldArenaMyRankReq having created m_pWorldArenaInfo. Entries without a
    /// nickname are skipped, and the list is then sorted with SortWorldArenaRank.
    /// </summary>
    public void RecvWorldArenaMyRankAck(JPPacket Packet)
    {
        JPPacketWorldArenaMyRankAck pPacket = ((JPPacketWorldArenaMyRankAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

        for (int i = 0; i < pPacket.m_DataCount; ++i)
        {
            if (string.IsNullOrEmpty(pPacket.m_Data[i].m_NickName))
                continue;

            CWorldArenaPlayerData stTempData = new CWorldArenaPlayerData();
            stTempData.Set(pPacket.m_Data[i]);
            m_pWorldArenaInfo.m_pNearRankListData.Add(stTempData);
        }

        m_pWorldArenaInfo.m_NearRankListCount = m_pWorldArenaInfo.m_pNearRankListData.Count;
        m_pWorldArenaInfo.m_pNearRankListData.Sort(SortWorldArenaRank);

    }

    /// <summary>
    /// Resets the top rank list for RecvWorldArenaTopRankAck, in the same way as
    /// SendWorldArenaMyRankReq does for the near-rank list.
    /// </summary>
    public void SendWorldArenaTopRankReq(JCCallbackFunc Func)
    {
        JPPacketWorldArenaTopRankReq pPacketReq = new JPPacketWorldArenaTopRankReq();
        Send(Func, pPacketReq);
        
        if (m_pWorldArenaInfo == null)
        {
            m_pWorldArenaInfo = new WorldArenaInfo();
        }
        m_pWorldArenaInfo.m_pTopRankListData.Clear();
        m_pWorldArenaInfo.m_TopRankListCount = 0;
    }

    public void RecvWorldArenaTopRankAck(JPPacket Packet)
    {
        JPPacketWorldArenaTopRankAck pPacket = ((JPPacketWorldArenaTopRankAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

        for (int i = 0; i < pPacket.m_DataCount; ++i)
        {
            if (string.IsNullOrEmpty(pPacket.m_Data[i].m_NickName))
                continue;

            CWorldArenaPlayerData stTempData = new CWorldArenaPlayerData();
            stTempData.Set(pPacket.m_Data[i]);
            m_pWorldArenaInfo.m_pTopRankListData.Add(stTempData);
        }

        m_pWorldArenaInfo.m_TopRankListCount = m_pWorldArenaInfo.m_pTopRankListData.Count;
        m_pWorldArenaInfo.m_pTopRankListData.Sort(SortWorldArenaRank);
    }

    /// <summary>
    /// Comparison for List.Sort. Entries with an empty nickname go last, and the others are ordered
    /// by ascending m_Rank. Unlike the ranker sort, rank 0 sorts ahead of rank 1 here. For example,
    /// A (rank 5) and B (rank 2) give a positive result, so B comes first.
    /// </summary>
    public int SortWorldArenaRank(CWorldArenaPlayerData pRank0, CWorldArenaPlayerData pRank1)
    {
        if (string.IsNullOrEmpty(pRank0.m_NickName) && string.IsNullOrEmpty(pRank1.m_NickName))
            return 0;

        if (string.IsNullOrEmpty(pRank0.m_NickName))
            return 1;

        if (string.IsNullOrEmpty(pRank1.m_NickName))
            return -1;

        return pRank0.m_Rank.CompareTo(pRank1.m_Rank);
    }

    public void SendWorldArenaGradeReq(JCCallbackFunc Func)
    {
        JPPacketWorldArenaGradeReq pPacketReq = new JPPacketWorldArenaGradeReq();

        Send(Func, pPacketReq);
    }

    /// <summary>
    /// Replaces the grade table with a new array sized to m_DataCount, filled element by element
    /// through WORLD_ARENA_GRADE_DATA.Set.
    /// </summary>
    public void RecvWorldArenaGradeAck(JPPacket Packet)
    {
        JPPacketWorldArenaGradeAck pPacket = ((JPPacketWorldArenaGradeAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

        if (m_pWorldArenaInfo == null)
        {
            m_pWorldArenaInfo = new WorldArenaInfo();
        }

        m_pWorldArenaInfo.m_GradeInfoListCount = pPacket.m_DataCount;
        m_pWorldArenaInfo.m_pGradeInfoData = new WORLD_ARENA_GRADE_DATA[pPacket.m_DataCount];

        for (int i = 0; i < pPacket.m_DataCount; ++i)
        {
            m_pWorldArenaInfo.m_pGradeInfoData[i].Set(pPacket.m_Data[i]);
        }
    }

    public void SendWorldArenaRechargeReq(JCCallbackFunc Func)
    {
        JPPacketWorldArenaRechargeReq pPacketReq = new JPPacketWorldArenaRechargeReq();

        Send(Func, pPacketReq);
    }

    public void RecvWorldArenaRechargeAck(JPPacket Packet)
    {
        JPPacketWorldArenaRechargeAck pPacket = ((JPPacketWorldArenaRechargeAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }
    }

    /// <summary>
    /// Copies the caller's TIDs into a new array of the same length, so later changes to the
    /// caller's array do not reach the packet.
    /// </summary>
    public void SendWorldArenaBanReq(Int32[] iCharacterTID, JCCallbackFunc Func)
    {
        JPPacketWorldArenaBanReq pPacketReq = new JPPacketWorldArenaBanReq();

        pPacketReq.m_CharacterTID = new Int32[iCharacterTID.Length];
        for (int i = 0; i < iCharacterTID.Length; ++i)
            pPacketReq.m_CharacterTID[i] = iCharacterTID[i];

        Send(Func, pPacketReq);
    }

    public void RecvWorldArenaBanAck(JPPacket Packet)
    {
        JPPacketWorldArenaBanAck pPacket = ((JPPacketWorldArenaBanAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }
    }

    public void SendWorldArenaBattleStartReq(JCCallbackFunc Func)
    {
        JPPacketWorldArenaBattleStartReq pPacketReq = new JPPacketWorldArenaBattleStartReq();

        Send(Func, pPacketReq);
    }

    public void RecvWorldArenaBattleStartAck(JPPacket Packet)
    {
        JPPacketWorldArenaBattleStartAck pPacket = ((JPPacketWorldArenaBattleStartAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

        if (m_pWorldArenaInfo == null)
        {
            m_pWorldArenaInfo = new WorldArenaInfo();
        }

        m_pWorldArenaInfo.Set(pPacket);
    }

    public void SendWorldArenaBattleEndReq(JCCallbackFunc Func)
    {
        JPPacketWorldArenaBattleEndReq pPacketReq = new JPPacketWorldArenaBattleEndReq();

        Send(Func, pPacketReq);
    }

    /// <summary>
    /// Computes the score change for the result screen and then applies the reply to the player's
    /// own data.
    /// </summary>
    public void RecvWorldArenaBattleEndAck(JPPacket Packet)
    {
        JPPacketWorldArenaBattleEndAck pPacket = ((JPPacketWorldArenaBattleEndAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

        if (m_pWorldArenaInfo == null)
        {
            m_pWorldArenaInfo = new WorldArenaInfo();
        }

        if (m_pWorldArenaInfo.m_MyData == null)
        {
            m_pWorldArenaInfo.m_MyData = new CWorldArenaPlayerData();
        }
        // The difference uses the stored score from before m_MyData.Set(pPacket) runs. With 1200
        // stored and 1235 received, for example, the screen shows 35. A freshly created m_MyData
        // makes the whole new score count as the change.
        CombineArenaResultUI.m_ChageScore = pPacket.m_Score - m_pWorldArenaInfo.m_MyData.m_Score;

        m_pWorldArenaInfo.m_MyData.Set(pPacket);
    }
    #endregion

    /// <summary>
    /// Has no error check. It stores the current event stage and converts the remaining time into
    /// an absolute leave time by adding GetNowTicks.
    /// </summary>
    public void RecvEventDungeonDataAck(JPPacket Packet)
    {
        JPPacketEventDungeonDataAck pPacket = ((JPPacketEventDungeonDataAck)Packet);

        m_EventStageID = pPacket.m_EventDungeonStage;
        m_EventStageLeaveTime = JCNetworkManager.Instance.GetNowTicks() + pPacket.m_EventDungeonTime;
    }

    public void SendEventDungeonStartReq(JCCallbackFunc pFunc)
    {
        JPPacketEventDungeonStartReq pPacket = new JPPacketEventDungeonStartReq();

        // Requests the stage after the stored one. With m_EventStageID at 2, for example, stage 3
        // is requested, and the result is cast back to Int16.
        pPacket.m_EventDungeonStage = (Int16)(m_EventStageID + 1);

        Send(pFunc, pPacket);
    }

    /// <summary>
    /// Clears the first 50 entries of both reward arrays before the run starts, so the end ack
    /// fills a blank table. RewardFilter then runs over the cleared data.
    /// </summary>
    public void RecvEventDungeonStartAck(JPPacket Packet)
    {
        JPPacketEventDungeonStartAck pPacket = ((JPPacketEventDungeonStartAck)Packet);

        int i = 0;

        for (i = 0; i < 50; ++i)
        {
            m_RandomReward[i].m_ItemTID = 0;
            m_RandomReward[i].m_ItemCount = 0;
            m_FixedReward[i].m_ItemTID = 0;
            m_FixedReward[i].m_ItemCount = 0;
        }

        RewardFilter();
    }

    public void SendEventDungeonEndReq(JCCallbackFunc pFunc)
    {
        JPPacketEventDungeonEndReq pPacket = new JPPacketEventDungeonEndReq();

        Send(pFunc, pPacket);
    }

    public void RecvEventDungeonEndAck(JPPacket Packet)
    {
        JPPacketEventDungeonEndAck pPacket = ((JPPacketEventDungeonEndAck)Packet);

        int i = 0;

        // Writes only m_RewardCount entries into the random rewards. Later slots keep the zeros
        // set by RecvEventDungeonStartAck.
        for (i = 0; i < pPacket.m_RewardCount; ++i)
        {
            m_RandomReward[i].m_ItemTID = pPacket.m_Reward[i].m_ItemTID;
            m_RandomReward[i].m_ItemCount = pPacket.m_Reward[i].m_ItemCount;
        }

        // The server's newly opened stage becomes the base that SendEventDungeonStartReq adds one
        // to.
        m_EventStageID = pPacket.m_OpenEventDungeonStage;

        m_iEndGameScore = pPacket.m_Score;

        RewardFilter();
    }


    public void SendAttendanceReq(JCCallbackFunc pFunc)
    {
        JPPacketAttendanceReq pPacket = new JPPacketAttendanceReq();

        Send(pFunc, pPacket);
    }

    /// <summary>
    /// Stores the attendance state and then clamps the month's last day and the day count to what
    /// the normal reward table covers.
    /// </summary>
    public void RecvAttendanceAck(JPPacket Packet)
    {
        JPPacketAttendanceAck pPacket = ((JPPacketAttendanceAck)Packet);

        if (pPacket.m_Error != 0)
        {
            return;
        }

        m_iAttendanceType = pPacket.m_AttendanceType;
        m_iAttendanceDayCount = pPacket.m_AttendanceDayCount;
        m_iAttendanceMonth = pPacket.m_Month;
        m_iAttendanceLastDay = pPacket.m_LastDay;

        // This flag is set before the clamping below, and it stays set even if the clamps change
        // the values.
        m_bRecvAttnedance = true;

        int iLastDay = 0;

        List<AttendanceReward> pData;
        pData = DataManager.Instance().m_AttendRewardNormalList;

        // Finds the highest day listed for this month in the normal reward table. If the month has
        // no rows, this stays 0, which later clamps the last day and the day count to 0.
        for (int i = 0; i < pData.Count; ++i)
        {
            if (pData[i].m_iMonth == m_iAttendanceMonth && pData[i].m_iDay > iLastDay)
                iLastDay = pData[i].m_iDay;
        }

        // Together these two checks make the last day the smaller of the table's value and the
        // server's value. For example, a table maximum of 28 with a server value of 31 gives 28,
        // and a day count of 30 is then cut to 28.
        if (iLastDay > m_iAttendanceLastDay)
        {
            iLastDay = m_iAttendanceLastDay;
        }

        if (iLastDay < m_iAttendanceLastDay)
        {
            m_iAttendanceLastDay = iLastDay;
        }

        if (m_iAttendanceDayCount > m_iAttendanceLastDay)
        {
            m_iAttendanceDayCount = m_iAttendanceLastDay;
        }

        if (pPacket.m_NowRecv == 1)
            m_bNowRecvAttendanceReward = true;
        else
            m_bNowRecvAttendanceReward = false;
    }

    /// <summary>
    /// Has no error check. It unpacks 21 rewards into a grid of 7 rows by 3 ranks: index i goes to
    /// row i / 3 and rank i % 3, so i = 7 lands at row 2, rank 1.
    /// </summary>
    public void RecvEventAttendanceAck(JPPacket Packet)
    {
        JPPacketEventAttendanceAck pPacket = ((JPPacketEventAttendanceAck)Packet);

        int i = 0;
        int iRow = 0;
        int iRank = 0;

        for (i = 0; i < 7 * 3; ++i)
        {
            iRow = i / 3;
            iRank = i % 3;

            m_iSevenDayRewardID[iRow, iRank] = pPacket.m_RewardItem[i].m_ItemTID;
            m_iSevenDayRewardCount[iRow, iRank] = pPacket.m_RewardItem[i].m_ItemCount;
        }

        m_iSevenDayGetReward = pPacket.m_RecvCount;
        m_iSevenDayAttendType = pPacket.m_RewardType;

        // The claimed flag is only ever set to true here and never cleared in this method.
        if (pPacket.m_RecvFlag == 1)
        {
            m_bGetSevenDayReward = true;
        }
    }

    /// <summary>
    /// Lazily caches the leader character's TID, with 0 meaning not yet found. When no leader is
    /// placed, 0 is returned without caching, so the lookup is retried on the next call.
    /// </summary>
    public int GetLeaderIndex()
    {
        if (m_iLeaderIndex == 0)
        {
            JCItemCharacter pCharacterData;

            pCharacterData = FindSlotCharacter(EPlaySlotType.EPlaySlotType_Leader, 0);

            if (pCharacterData == null)
            {
                return 0;
            }

            m_iLeaderIndex = pCharacterData.m_TID;
        }

        return m_iLeaderIndex;
    }

    public Int16 GetClearWorld()
    {
        return m_ClearWorldID;
    }

    public Int16 GetClearTheme()
    {
        return m_ClearThemeID;
    }

    public Int16 GetClearStage()
    {
        return m_ClearStageID;
    }
}
