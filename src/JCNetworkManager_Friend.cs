/*
 * Turns server acknowledgements for achievements, mail, friends, user visits and guilds into
 * client-side state, and builds the matching request packets. Most Recv methods cast the packet
 * and return early on an error code. They then merge the payload into lists or managers kept on
 * the network manager, often refreshing the lobby badges and the mail UI afterwards. Several flows
 * depend on call order. The achievement and mail reward requests clear their gift lists so the
 * following ack fills them afresh. Character acks must arrive before the visit ack, and guild
 * member and summary acks fill whichever list the preceding reset selected. Time offsets from the
 * server become local ticks by adding GetNowTicks.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class JCNetworkManager
{
    /// <summary>
    /// Merges achievement progress records into the per-type arrays and recomputes display values
    /// on the table data. For each record, the stored entry for its main type and subtype is
    /// compared with the incoming one. This decides whether the show record gets a new ShowTID as
    /// well as a new TID, and only then is the stored entry replaced.
    /// </summary>
    public void RecvAchievementDataAck(JPPacket Packet)
    {
        JPPacketAchievementDataAck AckPacket = (JPPacketAchievementDataAck)Packet;

		// Any nonzero error discards the whole packet, so no record is merged and no display value
		// changes.
		if(AckPacket.m_Error != 0)
		{
			return;
		}

        AchievementData AchievementDataElement = null;
        for (int i = 0; i < AckPacket.m_DataCount; i++)
        {
			// This lookup happens before the main-type switch. Display values are therefore
			// recomputed even for records whose main type matches no case or whose subtype is out
			// of range; a null result only skips the display part.
			AchievementDataElement = DataManager.Instance().GetAchievementData(AckPacket.m_Data[i].m_CurrentTID);

            switch (AckPacket.m_Data[i].m_MainType)
            {
                case (int)EAchievementMainType.EAchievementMainType_Daily:
                    // The subtype indexes the arrays directly, so only values 0 to 199 are
                    // accepted; a record outside that range is not stored at all.
                    if(AckPacket.m_Data[i].m_SubType >= 0 && AckPacket.m_Data[i].m_SubType < 200)
                    {
                        // A stored TID of 0 or less means nothing has been recorded in this slot
                        // yet. In that case no show record is created or touched, and the incoming
                        // record is simply stored below.
                        if(m_AchievementDaily[AckPacket.m_Data[i].m_SubType].m_CurrentTID > 0)
                        {
                            if(m_AchievementDailyShow[AckPacket.m_Data[i].m_SubType] == null)
                            {
                                m_AchievementDailyShow[AckPacket.m_Data[i].m_SubType] = new AchievementShow();
                            }

                            // This is true only when the stored entry is still below its max while
                            // the incoming one has reached it, so the record completed in this
                            // very update. Example: stored 4 of 5 and incoming 5 of 5 sets both
                            // TID and ShowTID to the incoming TID. Stored 5 of 5 and incoming 5 of
                            // 5 takes the else branch, where only TID changes.
                            if(m_AchievementDaily[AckPacket.m_Data[i].m_SubType].m_CurrentCount < m_AchievementDaily[AckPacket.m_Data[i].m_SubType].m_CurrentMax &&
                                AckPacket.m_Data[i].m_CurrentCount >= AckPacket.m_Data[i].m_CurrentMax)
                            {
                                //다음 업적으로 넘어가고
                                m_AchievementDailyShow[AckPacket.m_Data[i].m_SubType].TID = AckPacket.m_Data[i].m_CurrentTID;
                                m_AchievementDailyShow[AckPacket.m_Data[i].m_SubType].ShowTID = AckPacket.m_Data[i].m_CurrentTID;
                            }
                            else
                            {
                                //다음 업적으로 넘어간다.
                                m_AchievementDailyShow[AckPacket.m_Data[i].m_SubType].TID = AckPacket.m_Data[i].m_CurrentTID;
                            }
                        }

                        // The stored entry is replaced only after the comparison above, because
                        // that comparison needs the old count and max.
                        m_AchievementDaily[AckPacket.m_Data[i].m_SubType] = AckPacket.m_Data[i];
                    }
                    break;
                // Same flow as the daily case, applied to the total arrays and their show records.
                case (int)EAchievementMainType.EAchievementMainType_Total:
                    if(AckPacket.m_Data[i].m_SubType >= 0 && AckPacket.m_Data[i].m_SubType < 200)
                    {
                        if(m_AchievementTotal[AckPacket.m_Data[i].m_SubType].m_CurrentTID > 0)
                        {
                            if(m_AchievementTotalShow[AckPacket.m_Data[i].m_SubType] == null)
                            {
                                m_AchievementTotalShow[AckPacket.m_Data[i].m_SubType] = new AchievementShow();
                            }

                            if(m_AchievementTotal[AckPacket.m_Data[i].m_SubType].m_CurrentCount < m_AchievementTotal[AckPacket.m_Data[i].m_SubType].m_CurrentMax &&
                                AckPacket.m_Data[i].m_CurrentCount >= AckPacket.m_Data[i].m_CurrentMax)
                            {
                                //다음 업적으로 넘어가고
                                m_AchievementTotalShow[AckPacket.m_Data[i].m_SubType].TID = AckPacket.m_Data[i].m_CurrentTID;
                                m_AchievementTotalShow[AckPacket.m_Data[i].m_SubType].ShowTID = AckPacket.m_Data[i].m_CurrentTID;
                            }
                            else
                            {
                                //다음 업적으로 넘어간다.
                                m_AchievementTotalShow[AckPacket.m_Data[i].m_SubType].TID = AckPacket.m_Data[i].m_CurrentTID;
                            }
                        }

						m_AchievementTotal[AckPacket.m_Data[i].m_SubType] = AckPacket.m_Data[i];

                    }
                    break;
                // Same flow as the daily case, applied to the event arrays and their show records.
                case (int)EAchievementMainType.EAchievementMainType_Event:
                    if(AckPacket.m_Data[i].m_SubType >= 0 && AckPacket.m_Data[i].m_SubType < 200)
                    {
                        if(m_AchievementEvent[AckPacket.m_Data[i].m_SubType].m_CurrentTID > 0)
                        {
                            if(m_AchievementEventShow[AckPacket.m_Data[i].m_SubType] == null)
                            {
                                m_AchievementEventShow[AckPacket.m_Data[i].m_SubType] = new AchievementShow();
                            }

                            if(m_AchievementEvent[AckPacket.m_Data[i].m_SubType].m_CurrentCount < m_AchievementEvent[AckPacket.m_Data[i].m_SubType].m_CurrentMax &&
                                AckPacket.m_Data[i].m_CurrentCount >= AckPacket.m_Data[i].m_CurrentMax)
                            {
                                //다음 업적으로 넘어가고
                                m_AchievementEventShow[AckPacket.m_Data[i].m_SubType].TID = AckPacket.m_Data[i].m_CurrentTID;
                                m_AchievementEventShow[AckPacket.m_Data[i].m_SubType].ShowTID = AckPacket.m_Data[i].m_CurrentTID;
                            }
                            else
                            {
                                //다음 업적으로 넘어간다.
                                m_AchievementEventShow[AckPacket.m_Data[i].m_SubType].TID = AckPacket.m_Data[i].m_CurrentTID;
                            }
                        }

                        m_AchievementEvent[AckPacket.m_Data[i].m_SubType] = AckPacket.m_Data[i];
                    }
                    break;
                // Same flow as the daily case, applied to the guild arrays and their show records.
                case (int)EAchievementMainType.EAchievementMainType_Guild:
                    if(AckPacket.m_Data[i].m_SubType >= 0 && AckPacket.m_Data[i].m_SubType < 200)
                    {
                        if(m_AchievementGuild[AckPacket.m_Data[i].m_SubType].m_CurrentTID > 0)
                        {
                            if(m_AchievementGuildShow[AckPacket.m_Data[i].m_SubType] == null)
                            {
                                m_AchievementGuildShow[AckPacket.m_Data[i].m_SubType] = new AchievementShow();
                            }

                            if(m_AchievementGuild[AckPacket.m_Data[i].m_SubType].m_CurrentCount < m_AchievementGuild[AckPacket.m_Data[i].m_SubType].m_CurrentMax &&
                                AckPacket.m_Data[i].m_CurrentCount >= AckPacket.m_Data[i].m_CurrentMax)
                            {
                                //다음 업적으로 넘어가고
                                m_AchievementGuildShow[AckPacket.m_Data[i].m_SubType].TID = AckPacket.m_Data[i].m_CurrentTID;
                                m_AchievementGuildShow[AckPacket.m_Data[i].m_SubType].ShowTID = AckPacket.m_Data[i].m_CurrentTID;
                            }
                            else
                            {
                                //다음 업적으로 넘어간다.
                                m_AchievementGuildShow[AckPacket.m_Data[i].m_SubType].TID = AckPacket.m_Data[i].m_CurrentTID;
                            }
                        }

                        m_AchievementGuild[AckPacket.m_Data[i].m_SubType] = AckPacket.m_Data[i];
                    }
                    break;
            }

            if(AchievementDataElement != null)
            {
                // Chooses how the displayed progress is computed. Only the user level and the
                // three character subtypes are worked out on the client; every other subtype
                // copies count and max straight from the record.
                switch ((EAchievementSubType)AchievementDataElement.AchievementSubType)
                {
                    case EAchievementSubType.EAchievementSubType_UserLevel:
                        //유저 레밸은... 별도 처리를 한바..
                        AchievementDataElement.iShowCurrentValue = Instance.m_UserLevel;
                        AchievementDataElement.iShowMaxValue = AchievementDataElement.AchievementValue1;
                        break;
                    case EAchievementSubType.EAchievementSubType_CharacterCount:
                    case EAchievementSubType.EAchievementSubType_CharacterRare:
                    case EAchievementSubType.EAchievementSubType_CharacterGrade:
                        // For character subtypes the target is AchievementValue2.
                        // AchievementValue1 serves below as the minimum rare or grade a character
                        // needs to be counted.
                        AchievementDataElement.iShowMaxValue = AchievementDataElement.AchievementValue2;
                        int m_iCharCount = Instance.GetCharacterCount();        // 유저가 소유한 캐릭터 수
                        CharacterData TempCharData;                             // 캐릭터 유니크 데이터
                        JCItemCharacter TempCharacter;                          // 캐릭터 인스턴스 데이터
                        List<UnitSortInfo> lstCharList = new List<UnitSortInfo>();
                        // Builds the list of owned characters that have an item, a table entry and
                        // a nonzero iPlayable flag. A character failing any of these checks is
                        // left out of every count below.
                        for (int temp = 0; temp < m_iCharCount; ++temp)
                        {
                            TempCharacter = Instance.GetCharacterItemByCount(temp);
                            if (TempCharacter == null)
                            {
                                continue;
                            }
                            
                            TempCharData = DataManager.Instance().GetCharacterData(TempCharacter.m_TID);
                            if (TempCharData == null)
                            {
                                continue;
                            }

                            if(TempCharData.iPlayable == 0)
                            {
                                continue;
                            }
                            UnitSortInfo TempSort = new UnitSortInfo();
                            TempSort.SetServerData(TempCharacter, TempCharData);
                            lstCharList.Add(TempSort);
                        }
                        // Reset to zero first, since the rare and grade cases add to it one
                        // character at a time.
                        AchievementDataElement.iShowCurrentValue = 0;
                        switch ((EAchievementSubType)AchievementDataElement.AchievementSubType)
                        {
                            case EAchievementSubType.EAchievementSubType_CharacterCount:                //캐릭터 보유 수
                                // Example: five owned characters, one of them not playable, gives
                                // a current value of 4.
                                AchievementDataElement.iShowCurrentValue = lstCharList.Count;
                                break;
                            case EAchievementSubType.EAchievementSubType_CharacterRare:                 //특정 레어도 이상 캐릭터 보유
                                // Counts listed characters whose rare value is at least
                                // AchievementValue1. Example: a threshold of 3 with rares 2, 3 and
                                // 5 gives 2. Entries without server data are skipped.
                                for(int n = 0; n < lstCharList.Count; ++n)
                                {
                                    if (lstCharList[n].pServerData == null)
                                    {
                                        continue;
                                    }

									if (lstCharList[n].pServerData.m_Rare >= AchievementDataElement.AchievementValue1)
                                    {
                                        AchievementDataElement.iShowCurrentValue += 1;
                                    }
                                }
                                break;
                            case EAchievementSubType.EAchievementSubType_CharacterGrade:                // 특정 등급 이상 캐릭터 보유
                                // Same counting as the rare case, comparing each character's grade
                                // against AchievementValue1.
                                for (int n = 0; n < lstCharList.Count; ++n)
                                {
                                    if (lstCharList[n].pServerData == null)
                                    {
                                        continue;
                                    }

									if (lstCharList[n].pServerData.m_Grade >= AchievementDataElement.AchievementValue1)
                                    {
                                        AchievementDataElement.iShowCurrentValue += 1;
                                    }
                                }
                                break;
                        }
                        break;
                    default:
                        AchievementDataElement.iShowCurrentValue = AckPacket.m_Data[i].m_CurrentCount;
                        AchievementDataElement.iShowMaxValue = AckPacket.m_Data[i].m_CurrentMax;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Requests the reward for one achievement. The gift list is cleared before sending, so
    /// RecvAchievementReceiveAck can fill it with only this reward's items.
    /// </summary>
    public void SendAchievementReceiveReq(JCCallbackFunc Func, int AchievementTID, int AchievementMainType, int AchievementSubType)
    {
        JPPacketAchievementReceiveReq Packet = new JPPacketAchievementReceiveReq();
        Packet.m_AchievementTID = AchievementTID;
        Packet.m_AchievementMainType = AchievementMainType;
        Packet.m_AchievementSubType = AchievementSubType;

        m_AchievementGiftList.Clear();

        this.Send(Func, Packet, false);
    }


    /// <summary>
    /// Appends each rewarded item to the gift list and notes qualifying characters, then logs the
    /// whole batch as an achievement reward. On error it returns at once, leaving the gift list as
    /// the request left it.
    /// </summary>
    public void RecvAchievementReceiveAck(JPPacket Packet)
    {
        JPPacketAchievementReceiveAck ReceiveAckPacket = (JPPacketAchievementReceiveAck)Packet;

        if (ReceiveAckPacket.m_Error != (int)EReturnError.Success)
        {
            return;
        }

        for (int i = 0; i < ReceiveAckPacket.m_DataCount; ++i)
        {
            m_AchievementGiftList.Add(ReceiveAckPacket.m_Data[i]);

            //이번 접속에서 획득한 캐릭터의 ID 리스트 수집
            CharacterData TempData = DataManager.Instance().GetCharacterData(ReceiveAckPacket.m_Data[i].m_ItemTID);
            // An item whose TID has a character table entry and whose count is at least 999 adds
            // that character's ID to m_NowCharAchievementList. Every other item only goes into the
            // gift list.
            if(TempData != null)
            {
                if (ReceiveAckPacket.m_Data[i].m_ItemCount >= 999)
                    m_NowCharAchievementList.Add(TempData.iID);
            }
        }

        // StartGetItem and EndGetItem bracket one item log entry. The start receives the packet's
        // data array and the end tags it with the achievement reward code and no detail.
        LogManager.m_pItemData.StartGetItem(ReceiveAckPacket.m_Data);
        LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.ACHIEVEMENT_REWARD, string.Empty);
    }

    /// <summary>
    /// Refreshes everything that shows mail. The lobby mail badge is updated only while the lobby
    /// UI is active, but the mail UI list is rebuilt whenever that UI exists, even if hidden.
    /// </summary>
    public void ReflushPostList()
    {
        LobbyUI pLobbyUI = UIManager.Instance().GetUI(typeof(LobbyUI).Name) as LobbyUI;
        if (pLobbyUI != null && pLobbyUI.GetActive())
        {
            pLobbyUI.CheckNewUI((int)ELobbyToggleButton.EMAIL, pLobbyUI.IsCheckMailNew());
        }

		MailUI pMailUI = UIManager.Instance().GetUI(typeof(MailUI).Name) as MailUI;
		if(pMailUI != null)
		{
			pMailUI.SettingServerList();
		}
    }

    /// <summary>
    /// Merges a batch of mail entries into the normal or shop list by UID, then refreshes the mail
    /// displays. An entry with state 0 is kept or added. Any other state removes a known mail and
    /// ignores an unknown one.
    /// </summary>
    public void RecvMailBoxListAck(JPPacket Packet)
    {
        JPPacketMailBoxListAck BoxListAckPacket = (JPPacketMailBoxListAck)Packet;

        if (BoxListAckPacket.m_Error != (int)EReturnError.Success)
        {
            return;
        }

        int i = 0;
        // Read once, so every entry in the batch is shifted by the same tick value.
        long Now = GetNowTicks();

        for (i = 0; i < BoxListAckPacket.m_DataCount; i++)
        {
            bool IsNew = true;

            // The server's remove time is shifted by the current ticks, making it comparable with
            // later GetNowTicks values. This edits the packet data in place, so MailBoxData.Set
            // below already sees the shifted value.
            BoxListAckPacket.m_Data[i].m_RemoveTime += Now;

            switch ((EMailType)BoxListAckPacket.m_Data[i].m_MailType)
            {
                case EMailType.EMailType_Normal:

                    // A known UID is removed, and if its state is still 0 an updated copy goes
                    // back at the same index, so list order is kept. Example: [A, B] with B at
                    // state 0 gives [A, B'], while B at state 1 gives [A].
                    for (int j = 0; j < m_NormalMailList.Count; ++j)
                    {
                        if (m_NormalMailList[j].m_UID == BoxListAckPacket.m_Data[i].m_UID)
                        {
                            m_NormalMailList.RemoveAt(j);
                            if (BoxListAckPacket.m_Data[i].m_State == 0)
                            {
                                MAIL_BOX_DATA MailBoxData = new MAIL_BOX_DATA();
                                MailBoxData.Set(BoxListAckPacket.m_Data[i]);
                                m_NormalMailList.Insert(j, MailBoxData);
                            }

                            IsNew = false;
                            break;
                        }
                    }

                    // An unknown mail with state 0 is inserted at the front, so the latest mail
                    // appears first. Example: [A, B] plus a new C gives [C, A, B].
                    if (BoxListAckPacket.m_Data[i].m_State == 0 && IsNew)
                    {
                        MAIL_BOX_DATA MailBoxData = new MAIL_BOX_DATA();
                        MailBoxData.Set(BoxListAckPacket.m_Data[i]);
                        m_NormalMailList.Insert(0, MailBoxData);
                    }
                    break;
                // Same merge for the shop mail list. Mail types other than normal and shop match
                // no case and are dropped.
                case EMailType.EMailType_Shop:
                    for (int j = 0; j < m_PayMailList.Count; ++j)
                    {
                        if (m_PayMailList[j].m_UID == BoxListAckPacket.m_Data[i].m_UID)
                        {
                            m_PayMailList.RemoveAt(j);
                            if (BoxListAckPacket.m_Data[i].m_State == 0)
                            {
                                MAIL_BOX_DATA MailBoxData = new MAIL_BOX_DATA();
                                MailBoxData.Set(BoxListAckPacket.m_Data[i]);
                                m_PayMailList.Insert(j, MailBoxData);
                            }

                            IsNew = false;
                            break;
                        }
                    }

                    if (BoxListAckPacket.m_Data[i].m_State == 0 && IsNew)
                    {
                        MAIL_BOX_DATA MailBoxData = new MAIL_BOX_DATA();
                        MailBoxData.Set(BoxListAckPacket.m_Data[i]);
                        m_PayMailList.Insert(0, MailBoxData);
                    }
                    break;
            }
        }

        // Runs even when the batch was empty, so the displays always reflect the lists after each
        // list ack.
        ReflushPostList();
    }

    /// <summary>
    /// Requests receipt of one mail; an ID of -1 is sent as UID 0. The mail gift list is cleared so
    /// the ack fills it afresh.
    /// </summary>
    public void SendMailBoxReceiveReq(JCCallbackFunc Func, long iID)
    {
        JPPacketMailBoxReceiveReq MailBoxReceiveReq = new JPPacketMailBoxReceiveReq();

        if (iID == -1)
        {
            MailBoxReceiveReq.m_MailBoxUID = 0L;
        }
        else
        {
            MailBoxReceiveReq.m_MailBoxUID = iID;
        }

        m_MailGiftList.Clear();

        this.Send(Func, MailBoxReceiveReq, false);
    }

    /// <summary>
    /// Collects the received items and logs them with codes chosen by the packet's money-log value.
    /// It then removes the mail with the acked UID from whichever list holds it, first logging each
    /// of that mail's items as money if a money code applies.
    /// </summary>
    public void RecvMailBoxReceiveAck(JPPacket Packet)
    {
        JPPacketMailBoxReceiveAck MailBoxReceiveAckPacket = (JPPacketMailBoxReceiveAck)Packet;

        if (MailBoxReceiveAckPacket.m_Error != (int)EReturnError.Success)
        {
            return;
        }

        for (int i = 0; i < MailBoxReceiveAckPacket.m_DataCount; i++)
        {
            m_MailGiftList.Add(MailBoxReceiveAckPacket.m_Data[i]);
        }

        string sItemLogCode;
        string sMoneyLogCode;
        string sItemLogDetailCode;
        // A value outside the known cases leaves all three codes empty, and the empty checks below
        // then skip both kinds of logging.
        GetMailGrowthyCode(MailBoxReceiveAckPacket.m_MoneyLog, out sItemLogCode, out sMoneyLogCode, out sItemLogDetailCode);

        // Item logging happens only for money-log values that set an item code: 6, 8, 12 and 19.
        if( !string.IsNullOrEmpty(sItemLogCode) )
        {
            LogManager.m_pItemData.StartGetItem(MailBoxReceiveAckPacket.m_Data);
            LogManager.m_pItemData.EndGetItem(sItemLogCode, sItemLogDetailCode);
        }

        // Each list is searched up to its first match and both lists are searched, so a UID
        // present in both would be removed from both.
        for (int i = 0; i < m_NormalMailList.Count; ++i)
        {
            if (m_NormalMailList[i].m_UID == MailBoxReceiveAckPacket.m_MailBoxUID)
            {
                if( !string.IsNullOrEmpty(sMoneyLogCode) )
                {
                    // m_ItemCount is read at the same index as m_ItemTID, so the two arrays are
                    // treated as parallel, one count per item.
                    for(int j=0; j<m_NormalMailList[i].m_ItemTID.Length; ++j)                 
                        LogManager.CustomMoneyLogAPSP(m_NormalMailList[i].m_ItemTID[j], m_NormalMailList[i].m_ItemCount[j], sMoneyLogCode, string.Empty);
                }

                m_NormalMailList.RemoveAt(i);
                break;
            }
        }

        for (int i = 0; i < m_PayMailList.Count; ++i)
        {
            if (m_PayMailList[i].m_UID == MailBoxReceiveAckPacket.m_MailBoxUID)
            {
                if( !string.IsNullOrEmpty(sMoneyLogCode) )
                {
                    for(int j=0; j<m_PayMailList[i].m_ItemTID.Length; ++j)
                        LogManager.CustomMoneyLogAPSP(m_PayMailList[i].m_ItemTID[j], m_PayMailList[i].m_ItemCount[j], sMoneyLogCode, string.Empty);
                }

                m_PayMailList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Maps the money-log value from a mail ack to log codes. All three outputs start empty, so any
    /// value outside 1 to 26 yields three empty strings, which callers read as "do not log". Every
    /// listed value sets the money code. Only 6, 8, 12 and 19 also set the item code, and only 6,
    /// 12 and 19 set the detail.
    /// </summary>
    public void GetMailGrowthyCode(int iMoneyLog, out string sItemCode, out string sMoneyCode, out string sItemDetail)
    {
        sItemCode = string.Empty;
        sMoneyCode = string.Empty;
        sItemDetail = string.Empty;

        switch(iMoneyLog)
        {
            case 1: sMoneyCode = LOG_MONEY_CODE.G_BUY_AT_SHOP; break;
            case 2: sMoneyCode = LOG_MONEY_CODE.G_BUY_BY_1ST; break;
            case 3: sMoneyCode = LOG_MONEY_CODE.G_BUY_BY_2ND; break;
            case 4: sMoneyCode = LOG_MONEY_CODE.G_FREE_CHARGE; break;
            
            case 5: sMoneyCode = LOG_MONEY_CODE.G_GAME_PLAY; break;
            case 6: 
                sMoneyCode = LOG_MONEY_CODE.G_RAID_PLAY;
                sItemCode = LOG_ITEM_RESULT_CODE.GAME_PLAY_REWARD;
                sItemDetail = "GAME_PLAY_REWARD_RAID";
                break;
            case 7: sMoneyCode = LOG_MONEY_CODE.G_FIRST_USE_REWARD; break;

            case 8: 
                sMoneyCode = LOG_MONEY_CODE.G_ATTENDANCE_REWARD;
                sItemCode = LOG_ITEM_RESULT_CODE.ACHIEVEMENT_REWARD;
                break;
            case 9: sMoneyCode = LOG_MONEY_CODE.G_REVIEW_REWARD; break;

            case 10: sMoneyCode = LOG_MONEY_CODE.G_SOCIAL_REWARD; break;

            case 11: sMoneyCode = LOG_MONEY_CODE.G_LEVEL_UP_REWARD; break;

            case 12:
                sMoneyCode = LOG_MONEY_CODE.G_PVP_REWARD;
                sItemCode = LOG_ITEM_RESULT_CODE.GAME_PLAY_REWARD;
                sItemDetail = "GAME_PLAY_REWARD_PVP";
                break;
            
            case 13: sMoneyCode = LOG_MONEY_CODE.G_EVENT_REWARD; break;
            case 14: sMoneyCode = LOG_MONEY_CODE.G_OPERATOR_REWARD; break;
            case 15: sMoneyCode = LOG_MONEY_CODE.G_COUPON_REGISTER; break;
            case 16: sMoneyCode = LOG_MONEY_CODE.G_AUTO_REGENERATION; break;
            case 17: sMoneyCode = LOG_MONEY_CODE.G_SELL_CHAR; break;
            case 18: sMoneyCode = LOG_MONEY_CODE.G_QUEST_REWARD; break;
            
            case 19: 
                sMoneyCode = LOG_MONEY_CODE.G_GUILD_REWEARD;
                sItemCode = LOG_ITEM_RESULT_CODE.GAME_PLAY_REWARD;
                sItemDetail = "GAME_PLAY_REWARD_GUILD";
                break;

            case 20: sMoneyCode = LOG_MONEY_CODE.G_MINE_REWEARD; break;
            case 21: sMoneyCode = LOG_MONEY_CODE.G_EXPLORE_REWARD; break;

            case 22: sMoneyCode = LOG_MONEY_CODE.G_CONQUEST_REWARD; break;
            case 23: sMoneyCode = LOG_MONEY_CODE.G_ITEM_SELL; break;
            case 24: sMoneyCode = LOG_MONEY_CODE.G_MATERIAL_SELL; break;
            case 25: sMoneyCode = LOG_MONEY_CODE.G_CONNECT_REWARD; break;
			case 26: sMoneyCode = "G_DAILY_REWARD"; break;
        }
    }

    /// <summary>
    /// Merges the friend list into m_FriendManager, finding each entry by account UID. An entry
    /// with the same state and nickname is updated in place, while a changed one is removed and
    /// rebuilt. Afterwards the lobby friend badge, the mail UI and the friend info log are
    /// refreshed.
    /// </summary>
    public void RecvFriendDataAck(JPPacket Packet)
    {
        JPPacketFriendDataAck FdDataAckPacket = (JPPacketFriendDataAck)Packet;

        if (FdDataAckPacket.m_Error != (int)EReturnError.Success)
        {
            return;
        }

        long Now = GetNowTicks();

        for (int i = 0; i < FdDataAckPacket.m_DataCount; i++)
        {
            // An entry without a nickname is skipped entirely, so it never creates, updates or
            // replaces a friend.
            if(string.IsNullOrEmpty(FdDataAckPacket.m_Data[i].m_NickName))
            {
                continue;
            }

            JCFriend TempFriend = null;
            // The returned state is not used; only whether the out friend is null decides between
            // update and replace.
            EFriendState state = m_FriendManager.GetFriend(FdDataAckPacket.m_Data[i].m_AccountUID, out TempFriend);
            if (TempFriend != null)
            {
                //정보가 같다면 변경 이슈는 없으니..갱신
                if (TempFriend.m_State == FdDataAckPacket.m_Data[i].m_State &&
                    TempFriend.m_FriendNickName == FdDataAckPacket.m_Data[i].m_NickName)
                {
                    TempFriend.m_FriendAccountUID = FdDataAckPacket.m_Data[i].m_AccountUID;
                    TempFriend.m_FriendUserLevel = FdDataAckPacket.m_Data[i].m_UserLevel;
                    TempFriend.m_LeaderSlot.Set(FdDataAckPacket.m_Data[i].m_LeaderSlot);
                    TempFriend.m_ConquestTID = FdDataAckPacket.m_Data[i].m_ConquestTID;
                    TempFriend.m_RecvGivePoint = FdDataAckPacket.m_Data[i].m_RecvGivePoint;
                    TempFriend.m_RecvHelpPoint = FdDataAckPacket.m_Data[i].m_RecvHelpPoint;
                    // Give and help times are cast to byte flags, so only their low 8 bits are
                    // kept.
                    TempFriend.m_GiveFlag = (byte)FdDataAckPacket.m_Data[i].m_GiveTime;
                    TempFriend.m_HelpFlag = (byte)FdDataAckPacket.m_Data[i].m_HelpTime;
                    // Login time arrives as an offset, and adding Now turns it into local ticks
                    // the same way mail remove times are shifted.
                    TempFriend.m_LoginTime = FdDataAckPacket.m_Data[i].m_LoginTime + Now;
                    TempFriend.m_State = FdDataAckPacket.m_Data[i].m_State;
                    continue;
                }
                else
                {
                    // The old entry is removed by its stored nickname before a fresh object is
                    // added below. Without this, a changed nickname or state would leave the old
                    // entry next to the new one.
                    m_FriendManager.RemoveFriend(TempFriend.m_FriendNickName);
                }
            }

            TempFriend = new JCFriend();
            TempFriend.m_FriendAccountUID = FdDataAckPacket.m_Data[i].m_AccountUID;
            TempFriend.m_FriendUserLevel = FdDataAckPacket.m_Data[i].m_UserLevel;
            TempFriend.m_FriendNickName = FdDataAckPacket.m_Data[i].m_NickName;
            TempFriend.m_LeaderSlot.Set(FdDataAckPacket.m_Data[i].m_LeaderSlot);
            TempFriend.m_ConquestTID = FdDataAckPacket.m_Data[i].m_ConquestTID;
            TempFriend.m_RecvGivePoint = FdDataAckPacket.m_Data[i].m_RecvGivePoint;
            TempFriend.m_RecvHelpPoint = FdDataAckPacket.m_Data[i].m_RecvHelpPoint;
            TempFriend.m_GiveFlag = (byte)FdDataAckPacket.m_Data[i].m_GiveTime;
            TempFriend.m_HelpFlag = (byte)FdDataAckPacket.m_Data[i].m_HelpTime;
            TempFriend.m_LoginTime = FdDataAckPacket.m_Data[i].m_LoginTime + Now;
            TempFriend.m_State = FdDataAckPacket.m_Data[i].m_State;
            m_FriendManager.AddFriend(TempFriend);
        }


        if (m_bFirst)
        {
            m_bFirst = false;
        }

        // The friend badge is updated only while the lobby is active; the mail UI list is rebuilt
        // whenever that UI exists.
        LobbyUI pLobbyUI = UIManager.Instance().GetUI(typeof(LobbyUI).Name) as LobbyUI;
        if (pLobbyUI != null && pLobbyUI.GetActive())
        {
            pLobbyUI.CheckNewUI((int)ELobbyToggleButton.EFRIEND, pLobbyUI.IsCheckFriendNew());
        }

        MailUI pMailUI = UIManager.Instance().GetUI(typeof(MailUI).Name) as MailUI;
        if (pMailUI != null)
        {
            pMailUI.SettingServerList();
        }

        LogManager.CustomUserInfoFriend();
    }

    public void SendFriendInviteReq(string FriendNickName, JCCallbackFunc Func)
    {
        JPPacketFriendInviteReq Packet = new JPPacketFriendInviteReq();
        Packet.m_FriendNickName = FriendNickName;
        this.Send(Func, Packet, false);
    }

    public void RecvFriendInviteAck(JPPacket Packet)
    {
        JPPacketFriendInviteAck InviteAckPacket = (JPPacketFriendInviteAck)Packet;

        if (InviteAckPacket.m_Error != (int)EReturnError.Success)
        {
            return;
        }
    }

    public void SendFriendAcceptReq(long FriendAccountUID, JCCallbackFunc Func)
    {
        JPPacketFriendAcceptReq Packet = new JPPacketFriendAcceptReq();
        Packet.m_FriendAccountUID = FriendAccountUID;
        this.Send(Func, Packet, false);
    }

    /// <summary>
    /// On success, marks the friend with the acked account UID as accepted in m_FriendManager and
    /// logs the friend info again.
    /// </summary>
    public void RecvFriendAcceptAck(JPPacket Packet)
    {
        JPPacketFriendAcceptAck AcceptAckPacket = (JPPacketFriendAcceptAck)Packet;

        if (AcceptAckPacket.m_Error != (int)EReturnError.Success)
        {
            return;
        }

        m_FriendManager.AccectFriend(AcceptAckPacket.m_FriendAccountUID);

        LogManager.CustomUserInfoFriend();
    }

    public void SendFriendRemoveReq(long FriendAccountUID, JCCallbackFunc Func)
    {
        JPPacketFriendRemoveReq Packet = new JPPacketFriendRemoveReq();
        Packet.m_FriendAccountUID = FriendAccountUID;
        this.Send(Func, Packet, false);
    }

    /// <summary>
    /// On success, removes the friend by account UID, unlike the nickname-based removal in
    /// RecvFriendDataAck, and logs the friend info again.
    /// </summary>
    public void RecvFriendRemoveAck(JPPacket Packet)
    {
        JPPacketFriendRemoveAck RemoveAckPacket = (JPPacketFriendRemoveAck)Packet;

        if (RemoveAckPacket.m_Error != (int)EReturnError.Success)
        {
            return;
        }

        m_FriendManager.RemoveFriend(RemoveAckPacket.m_FriendAccountUID);

        LogManager.CustomUserInfoFriend();
    }

    public void SendFriendGiveReq(long FriendAccountUID, JCCallbackFunc Func)
    {
        JPPacketFriendGiveReq Packet = new JPPacketFriendGiveReq();
        Packet.m_FriendAccountUID = FriendAccountUID;
        this.Send(Func, Packet, false);
    }

    /// <summary>
    /// Scans m_MyFriends values for the acked account UID and gives the first match the new give
    /// flag. If no friend matches, nothing changes.
    /// </summary>
    public void RecvFriendGiveAck(JPPacket Packet)
    {
        JPPacketFriendGiveAck GiveACkPacket = (JPPacketFriendGiveAck)Packet;

        if (GiveACkPacket.m_Error != (int)EReturnError.Success)
        {
            return;
        }

        foreach (JCFriend FriendElement in Instance.m_FriendManager.m_MyFriends.Values)
        {
            if (FriendElement.m_FriendAccountUID == GiveACkPacket.m_FriendAccountUID)
            {
                FriendElement.m_GiveFlag = GiveACkPacket.m_GiveFlag;
                break;
            }
        }
    }

    public void SendFriendReceiveReq(JCCallbackFunc Func, long FriendAccountUID, byte ReceiveType)
    {
        JPPacketFriendReceiveReq Packet = new JPPacketFriendReceiveReq();
        Packet.m_FriendAccountUID = FriendAccountUID;
        Packet.m_ReceiveType = ReceiveType;
        this.Send(Func, Packet, false);
    }

    /// <summary>
    /// Stores the received give and help points on the matching friend and logs each positive
    /// amount as social reward money under ID 2006. It then refreshes the lobby mail badge and the
    /// mail UI. Here the badge is updated whenever the lobby UI exists, active or not.
    /// </summary>
    public void RecvFriendReceiveAck(JPPacket Packet)
    {
        JPPacketFriendReceiveAck ReceiveAckPacket = (JPPacketFriendReceiveAck)Packet;

        if (ReceiveAckPacket.m_Error != (int)EReturnError.Success)
        {
            return;
        }

        foreach (JCFriend FriendElement in Instance.m_FriendManager.m_MyFriends.Values)
        {
            if (FriendElement.m_FriendAccountUID == ReceiveAckPacket.m_FriendAccountUID)
            {
                FriendElement.m_RecvGivePoint = ReceiveAckPacket.m_RecvGivePoint;
                FriendElement.m_RecvHelpPoint = ReceiveAckPacket.m_RecvHelpPoint;

                if(FriendElement.m_RecvGivePoint > 0)
                    LogManager.CustomMoneyLogAPSP(2006, FriendElement.m_RecvGivePoint, LOG_MONEY_CODE.G_SOCIAL_REWARD, string.Empty);
                if(FriendElement.m_RecvHelpPoint > 0)
                    LogManager.CustomMoneyLogAPSP(2006, FriendElement.m_RecvHelpPoint, LOG_MONEY_CODE.G_SOCIAL_REWARD, string.Empty);
                break;
            }
        }

        LobbyUI pLobbyUI = UIManager.Instance().GetUI(typeof(LobbyUI).Name) as LobbyUI;
        if (pLobbyUI != null)
        {
            pLobbyUI.CheckNewUI((int)ELobbyToggleButton.EMAIL, pLobbyUI.IsCheckMailNew());
        }

        MailUI pMailUI = UIManager.Instance().GetUI(typeof(MailUI).Name) as MailUI;
        if (pMailUI != null)
        {
            pMailUI.SettingServerList();
        }
    }

    /// <summary>
    /// Same lookup as RecvFriendGiveAck, setting the help flag of the first friend with the acked
    /// account UID.
    /// </summary>
    public void RecvFriendHelpAck(JPPacket Packet)
    {
        JPPacketFriendHelpAck HelpAckPacket = (JPPacketFriendHelpAck)Packet;

        if (HelpAckPacket.m_Error != (int)EReturnError.Success)
        {
            return;
        }

        foreach (JCFriend FriendElement in Instance.m_FriendManager.m_MyFriends.Values)
        {
            if (FriendElement.m_FriendAccountUID == HelpAckPacket.m_FriendAccountUID)
            {
                FriendElement.m_HelpFlag = HelpAckPacket.m_HelpFlag;
                break;
            }
        }
    }

    /// <summary>
    /// Sends an empty recommendation list request; RecvUserListAck handles the reply.
    /// </summary>
    public void SendUserListReq(JCCallbackFunc Func)
    {
        JPPacketFriendRecommendListReq Packet = new JPPacketFriendRecommendListReq();
        this.Send(Func, Packet, false);
    }

    /// <summary>
    /// Rebuilds the recommendation list from scratch. Old recommendations are cleared first. Then
    /// each named user that GetFriend does not already know is added with state RECOMMEND and a
    /// login time in local ticks.
    /// </summary>
    public void RecvUserListAck(JPPacket Packet)
    {
        JPPacketFriendRecommendListAck DataAckPacket = (JPPacketFriendRecommendListAck)Packet;

        if (DataAckPacket.m_Error != (int)EReturnError.Success)
        {
            return;
        }

        m_FriendManager.ClearRecommendFriends();
        for (int i = 0; i < DataAckPacket.m_DataCount; i++)
        {
            if (string.IsNullOrEmpty(DataAckPacket.m_Data[i].m_NickName))
            {
                continue;
            }

            JCFriend pTempFriend = null;
            // Looked up by nickname, because recommendation entries carry no account UID; any user
            // already found is skipped.
            EFriendState state = m_FriendManager.GetFriend(DataAckPacket.m_Data[i].m_NickName, out pTempFriend);
            if (pTempFriend != null)
            {
                continue;
            }

            pTempFriend = new JCFriend();
            pTempFriend.m_State = (byte)FRIEND_STATE.RECOMMEND;
            pTempFriend.m_FriendNickName = DataAckPacket.m_Data[i].m_NickName;
            pTempFriend.m_LeaderSlot.Set(DataAckPacket.m_Data[i].m_LeaderSlot);
            pTempFriend.m_LoginTime = DataAckPacket.m_Data[i].m_LoginTime + GetNowTicks();

            m_FriendManager.AddFriend(pTempFriend);
        }
    }

    public void SendUserVisiteReq(string FriendNickName, JCCallbackFunc Func)
    {
        JPPacketUserVisiteReq Packet = new JPPacketUserVisiteReq();
        Packet.m_NickName = FriendNickName;
        this.Send(Func, Packet, false);
    }

    /// <summary>
    /// Stores the visited user's level, guild and arena details on m_FriendManager and the nickname
    /// and level on this manager. It then builds m_VisitSlot from the characters
    /// RecvUserCharacterAck collected, so those acks must arrive before this one.
    /// </summary>
    public void RecvUserVisiteAck(JPPacket Packet)
    {
        JPPacketUserVisiteAck VisiteAckPacket = (JPPacketUserVisiteAck)Packet;

        if (VisiteAckPacket.m_Error != (int)EReturnError.Success)
        {
            return;
        }

        m_FriendManager.m_VisitUserLevel = VisiteAckPacket.m_UserLevel;
        m_sVisitNickName = VisiteAckPacket.m_UserNickName;
        m_iVisitLevel = VisiteAckPacket.m_UserLevel;
        m_FriendManager.m_GuildLevel = VisiteAckPacket.m_GuildLevel;
        m_FriendManager.m_GuildMark = VisiteAckPacket.m_GuildMark;
        m_FriendManager.m_GuildName = VisiteAckPacket.m_GuildName;
        m_FriendManager.m_ArenaRank = VisiteAckPacket.m_ArenaRank;
        m_FriendManager.m_AreanaGrade = VisiteAckPacket.m_ArenaGrade;

        // The array is sized to the buffered character count, and the buffer is cleared afterwards
        // so the next visit starts empty.
        m_FriendManager.m_VisitSlot = new DB_CHARACTER_DATA[m_FriendManager.m_FirendData.Count];
        for (int i = 0; i < m_FriendManager.m_FirendData.Count; i++)
        {
            DB_CHARACTER_DATA DataElement = m_FriendManager.m_FirendData[i];
            
            m_FriendManager.m_VisitSlot[i].Set(DataElement);
        }

        m_FriendManager.m_FirendData.Clear();
    }


    /// <summary>
    /// Appends each character to the m_FirendData buffer for RecvUserVisiteAck. There is no error
    /// check and no clearing here, so consecutive acks accumulate until the visit ack consumes
    /// them.
    /// </summary>
    public void RecvUserCharacterAck(JPPacket Packet)
    {
        JPPacketUserCharacterAck Ack = (JPPacketUserCharacterAck)Packet;

        for (int i = 0; i < Ack.m_DataCount; i++)
        {
            DB_CHARACTER_DATA DataElement = new DB_CHARACTER_DATA();
            DataElement.Set(Ack.m_Data[i]);
            m_FriendManager.m_FirendData.Add(DataElement);
        }
    }

    /// <summary>
    /// Starts a member load by selecting the target list through m_eGuildMember and creating it if
    /// missing. Both it and the staging list m_lstBkGuildUserSummary are cleared. The intended
    /// order is this reset, then the member acks, then GuildMemberAdd.
    /// </summary>
    public void GuildMemberReset(EGUILDMEMBER eGuildMember)
    {
        m_eGuildMember = eGuildMember;

        if (null == m_lstGuildUserData[(int)m_eGuildMember])
            m_lstGuildUserData[(int)m_eGuildMember] = new List<GuildMemberData>();

        m_lstBkGuildUserSummary.Clear();
        m_lstGuildUserData[(int)m_eGuildMember].Clear();
    }

    /// <summary>
    /// Converts each staged summary into GuildMemberData and appends it to the list chosen by the
    /// last GuildMemberReset. Staging is not cleared here, so a second call without a reset appends
    /// the same members again.
    /// </summary>
    public void GuildMemberAdd()
    {
        if (null == m_lstGuildUserData[(int)m_eGuildMember])
            m_lstGuildUserData[(int)m_eGuildMember] = new List<GuildMemberData>();

        for (int i = 0; i < m_lstBkGuildUserSummary.Count; i++)
        {
            GuildMemberData MemberInfo = new GuildMemberData();
            MemberInfo.Set(m_lstBkGuildUserSummary[i]);
            m_lstGuildUserData[(int)m_eGuildMember].Add(MemberInfo);
        }
    }

    /// <summary>
    /// Selects which list RecvGuildSummaryAck merges into and clears it. For the MY kind the ack
    /// writes m_pMyGuild instead of this list.
    /// </summary>
    public void GuildDataReset(EGUILDSUMMARY eGuildSummary)
    {
        m_eGuildSummary = eGuildSummary;

        if (null == m_lstGuildInfo[(int)m_eGuildSummary])
            m_lstGuildInfo[(int)m_eGuildSummary] = new List<GuildData>();

        m_lstGuildInfo[(int)m_eGuildSummary].Clear();
    }

    /// <summary>
    /// 길드 ACK
    /// </summary>
    /// <param name="Packet"></param>
    public void RecvGuildSummaryAck(JPPacket Packet)
    {
        // What happens next depends on the kind chosen by the last GuildDataReset. MY reads only
        // the first entry into m_pMyGuild, while every other kind merges all entries into its list
        // by guild UID.
        JPPacketGuildSummaryAck Ack = (JPPacketGuildSummaryAck)Packet;

        if (Ack.m_Error != (int)EReturnError.Success)
        {
            return;
        }

        // An empty batch returns before any change, so m_pMyGuild and the lists keep their
        // previous contents.
        if (Ack.m_DataCount <= 0)
        {
            return;
        }

        //내길드
        if (m_eGuildSummary == EGUILDSUMMARY.MY)
        {
            // A first entry with UID 0 leaves m_pMyGuild, the guild point and the buffs as they
            // were; ResetMyGuild is what clears them.
            if (Ack.m_Data[0].m_GuildUID != 0)
            {
                if (null == m_pMyGuild)
                {
                    m_pMyGuild = new GuildData();
                }

                m_pMyGuild.Set(Ack.m_Data[0]);

                m_GuildPoint = Ack.m_Data[0].m_GuildPoint;

                // Skill index i sets the level of buff slot i on the own team. A null or empty
                // skill array leaves the buff levels untouched.
                if (null != Ack.m_Data[0].m_GuildSkill && 0 < Ack.m_Data[0].m_GuildSkill.Length)
                {
                    for (int i = 0; i < Ack.m_Data[0].m_GuildSkill.Length; i++)
                    {
                        m_GuildBuff[GuildBuff.MYTEAM].SetLevel(i, Ack.m_Data[0].m_GuildSkill[i]);
                    }
                }

                LogManager.CustomUserInfoGuild(LOG_USERINFO_GUILD_STATE.COMPLETE, m_pMyGuild.m_GuildUID, m_pMyGuild.m_GuildLevel);
            }

            return;
        }
        else
        {
            // Created here as well, in case no reset has built the list for this kind yet.
            if (null == m_lstGuildInfo[(int)m_eGuildSummary])
            {
                m_lstGuildInfo[(int)m_eGuildSummary] = new List<GuildData>();
            }

            GuildData pTempGuild = null;
            bool bExist = false;

            // Entries with UID 0 are skipped, known UIDs are updated in place and keep their
            // position, and unknown ones are appended. Example: list [G1, G2] with batch G2', G3
            // gives [G1, G2', G3].
            for (int i = 0; i < Ack.m_DataCount; i++)
            {
                if (0 == Ack.m_Data[i].m_GuildUID)
                    continue;

                bExist = false;

                for (int j = 0; j < m_lstGuildInfo[(int)m_eGuildSummary].Count; j++)
                {
                    if (m_lstGuildInfo[(int)m_eGuildSummary][j].m_GuildUID == Ack.m_Data[i].m_GuildUID)
                    {
                        m_lstGuildInfo[(int)m_eGuildSummary][j].Set(Ack.m_Data[i]);
                        bExist = true;
                        break;
                    }
                }

                if (bExist == true)
                    continue;

                pTempGuild = new GuildData();
                pTempGuild.Set(Ack.m_Data[i]);
                m_lstGuildInfo[(int)m_eGuildSummary].Add(pTempGuild);
            }
        }

    }

    /// <summary>
    /// Clears the own guild state. It drops m_pMyGuild, sets the own team's buff levels to zero,
    /// turns off the guild war party setting and saves that setting.
    /// </summary>
    public void ResetMyGuild()
    {
        m_pMyGuild = null;
        Instance.m_GuildBuff[GuildBuff.MYTEAM].SetZeroBuffLevel();

        DataManager.Instance().m_bGuildWarPartySetting = false;
        DataManager.Instance().SaveMyGuildWarSetting();
    }

    /// <summary>
    /// Stages member summaries that have a nickname into m_lstBkGuildUserSummary, where
    /// GuildMemberAdd later turns them into member data. Several acks accumulate until the next
    /// GuildMemberReset.
    /// </summary>
    public void RecvGuildMemberAck(JPPacket Packet)
    {
        JPPacketGuildMemberAck Ack = (JPPacketGuildMemberAck)Packet;

        if (Ack.m_Error != (int)EReturnError.Success)
        {
            return;
        }

        for (int i = 0; i < Ack.m_DataCount; i++)
        {
            if (string.IsNullOrEmpty(Ack.m_Data[i].m_NickName))
            {
                continue;
            }

            m_lstBkGuildUserSummary.Add(Ack.m_Data[i]);
        }
    }

    /// <summary>
    /// 길드 생성 요청
    /// </summary>
    /// <param name="Func"></param>
    /// <param name="m_GuildName"></param>
    /// <param name="m_GuildNotice"></param>
    /// <param name="m_GuildGreeting"></param>
    /// <param name="m_GuildMark"></param>
    /// <param name="m_GuildJoinType"></param>
    public void SendCreateGuildReq(	string	m_GuildName,
                                    string m_GuildNotice,
                                    string m_GuildGreeting,
									short	m_GuildMark,
                                    short	m_GuildJoinType,
                                    JCCallbackFunc Func)
    {
        JPPacketCreateGuildReq Packet = new JPPacketCreateGuildReq();
        Packet.m_GuildName = m_GuildName;
        Packet.m_GuildMark = m_GuildMark;
        Packet.m_GuildJoinType = m_GuildJoinType;

        this.Send(Func, Packet, false);
    }
}
