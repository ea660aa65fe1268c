/*
 * Handles the client side of request/response pairs with the game server for event item buys, mine
 * coins, forge compose and upgrade, scroll and evolution stone crafting, nickname change, a
 * mini-game, mission packages, special missions, Line friend invites and gifts, and timeline
 * posts. Each Send method builds a packet and passes it, with a callback, to Send. Each Recv
 * method casts the generic packet to its concrete type, and most return early on a non-zero error
 * code. They then update cached fields on the manager, notify any open UI found by name through
 * UIManager, and write item or money logs through LogManager. Some rewards are cached in fields
 * that AcceptAllUI callbacks read later. Crafting logs are opened by StartSynthItem in the Send
 * method and closed by EndSynthItem in the matching Recv method.
 */
using UnityEngine;


public partial class JCNetworkManager : JCNetworkSocket
{
    /// <summary>
    /// Adds each real reward to the open purchase UI's received list, then logs coin use and items
    /// gained. It does nothing at all if the server reported an error, the event item list is
    /// unset, or the purchase UI isn't open.
    /// </summary>
    public void RecvEventItemBuyAck(JPPacket Packet)
    {
        JPPacketEventItemBuyAck pPacket = (JPPacketEventItemBuyAck)Packet;
        if (pPacket.m_Error != (short)ErrorCode.ERR_NONE)
            return;

        // Without the event item list loaded, the ack is ignored, and logging is skipped too.
        if (m_pEventItemDataList == null)
            return;

        PurchaseEventUI pEventCoinUI = UIManager.Instance().GetUI("PurchaseEventUI") as PurchaseEventUI;
        if(pEventCoinUI != null)
        {
            for (int i = 0; i < pPacket.m_Data.Length; ++i)
            {
                // Slots with a TID of zero or below are left out of the UI list.
                if(pPacket.m_Data[i].m_ItemTID > 0)
                {
                    RewardInfo tempData = new RewardInfo();
                    tempData.m_TID = pPacket.m_Data[i].m_ItemTID;
                    tempData.m_Count = pPacket.m_Data[i].m_ItemCount;
                    pEventCoinUI.m_pRewardReceived.Add(tempData);
                }
            }

            //    로그에 사용 기록 남기기
            int eventCoinTID = pEventCoinUI.m_iEventCoinTID;
            // Coins spent are the count before the purchase minus the current count; for example,
            // 10 before and 7 now gives 3.
            int iUsedCoin = pEventCoinUI.m_iPrevEventCoin - pEventCoinUI.GetEventCoinCount();
            if (eventCoinTID > iUsedCoin)
            {
                // The use log is written as a start/end pair around the amount spent.
                LogManager.m_pItemData.StartUseItem(pEventCoinUI.m_iEventCoinTID, pEventCoinUI.m_iPrevEventCoin - pEventCoinUI.GetEventCoinCount());
                LogManager.m_pItemData.EndUseItem();
            }

            // The whole packet data array is logged, including slots skipped above.
            LogManager.m_pItemData.StartGetItem(pPacket.m_Data);
            LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.BUY_ITEM, LOG_ITEM_RESULT_DETAIL.BUY_ITEM_EVENT);
        }
    }

    /// <summary>
    /// Replaces the cached mine coin state with server values, and logs a money record when the
    /// coin count went down.
    /// </summary>
    public void RecvMineDataAck(JPPacket Packet)
    {
        JPPacketMineDataAck pPacket = (JPPacketMineDataAck)Packet;
        if (pPacket.m_Error != (short)ErrorCode.ERR_NONE)
            return;

        // The old count is kept so a change can be detected and its size logged.
        int iPrev = m_iMineCoin;

        m_iMineCoin = pPacket.m_MineCoin;
        m_iMineCoinRechargeCount = pPacket.m_MineCoinRechargeCount;
        // The server value is added to GetNowTicks, turning a relative amount into an absolute
        // value on that scale; for example, now 1000 plus 300 stores 1300.
        m_iMineCoinRecoveryTime = GetNowTicks() + pPacket.m_MineCoinRecoveryTime;
        m_iMineTID = pPacket.m_MineTID;

        if (iPrev != pPacket.m_MineCoin)
        {
            // Pickax
            if (pPacket.m_MineCoin < iPrev)
            {
                // The amount logged is positive: previous 5 and new 3 gives -(3 - 5) = 2.
                // Increases skip this money log.
                LogManager.CustomMoneyLog(LOG_MONEY_TYPE.AP, LOG_MONEY_CODE.U_GAME_PLAY, LOG_MONEY_DETAIL.PICKAX, 0, -(m_iMineCoin - iPrev), 0, JCNetworkManager.Instance.m_iMineCoin);
            }

            // Runs on any change of the coin count, whether up or down.
            LogManager.CustomUserInfoPickax();
        }
    }

    public void SendMineRechargeReq(JCCallbackFunc Func)
    {
        JPPacketMineRechargeReq m_pPacket = new JPPacketMineRechargeReq();

        Send(Func, m_pPacket,false);
    }

    public void RecvMineRechargeAck(JPPacket Packet)
    {
        JPPacketMineRechargeAck pPacket = (JPPacketMineRechargeAck)Packet;
        if (pPacket.m_Error != (short)ErrorCode.ERR_NONE)
            return;

    }

    /// <summary>
    /// The item UID is sent in the packet's index field.
    /// </summary>
    public void SendForgeComposeReq(JCCallbackFunc Func, int iItemUID)
    {
        JPPacketForgeComposeReq m_pPacket = new JPPacketForgeComposeReq();
        m_pPacket.m_Index = iItemUID;

        Send(Func, m_pPacket, false);
    }

    public void RecvForgeComposeAck(JPPacket Packet)
    {
        JPPacketForgeComposeAck pPacket = (JPPacketForgeComposeAck)Packet;
    }

    /// <summary>
    /// Copies material TID/count pairs into the packet's data slots by index. MaterialNumber needs
    /// at least as many entries as are copied from MaterialTID.
    /// </summary>
    public void SendForgeUpgradeReq(JCCallbackFunc Func, int iItemUID, int[] MaterialTID, int[] MaterialNumber, bool FixedOption, bool UseCashPoint)
    {
        JPPacketForgeUpgradeReq m_pPacket = new JPPacketForgeUpgradeReq();
        m_pPacket.m_ItemUID = iItemUID;

        for (int i = 0; i < MaterialTID.Length; ++i)
        {
            // Copying stops at 50 entries, and any materials beyond that are not sent.
            if (i >= 50)
                break;
            m_pPacket.m_Data[i].m_ItemTID = MaterialTID[i];
            m_pPacket.m_Data[i].m_ItemCount = MaterialNumber[i];
        }
        // The bool is sent as a numeric field, 1 for true and 0 for false.
        if (FixedOption)
        {
            m_pPacket.m_FixedOption = 1;
        }
        else
        {
            m_pPacket.m_FixedOption = 0;
        }

        Send(Func, m_pPacket, false);
    }

    public void RecvForgeUpgradeAck(JPPacket Packet)
    {
        JPPacketForgeUpgradeAck pPacket = (JPPacketForgeUpgradeAck)Packet;
        if (pPacket.m_Error != (short)ErrorCode.ERR_NONE)
            return;

        // This is a direct cast, so a UI registered under this name with another type throws
        // instead of giving null.
        ForgeUI pForgeUI = (ForgeUI)UIManager.Instance().GetUI("ForgeUI");
        if (pForgeUI != null)
            pForgeUI.SetResultEquipUID(pPacket.m_ItemUID);
    }

    /// <summary>
    /// Packs the non-zero entries of the first three SummonTID slots from index 0, so TIDs {5,0,7}
    /// fill data[0] with 5 and data[1] with 7. Both arrays need at least three entries.
    /// </summary>
    public void SendMakingHeroesScrollReq(JCCallbackFunc Func, int iItemTID, int[] SummonTID, int[] SummonCount)
    {
        JPPacketMakingHeroesScrollReq m_pPacket = new JPPacketMakingHeroesScrollReq();
        m_pPacket.m_MaterialTID = iItemTID;

        int i = 0;
        int iData = 0;
        for (i = 0; i < 3; i++)
        {
            if (SummonTID[i] == 0)
                continue;

            m_pPacket.m_Data[iData].m_ItemTID = SummonTID[i];
            m_pPacket.m_Data[iData].m_ItemCount = SummonCount[i];
            ++iData;
        }

        // The synthesis log is opened with the unpacked input arrays and closed by EndSynthItem in
        // RecvMakingHeroesScrollAck.
        LogManager.m_pItemData.StartSynthItem(SummonTID, SummonCount);
        Send(Func, m_pPacket, false);
    }

    public void RecvMakingHeroesScrollAck(JPPacket Packet)
    {
        JPPacketMakingHeroesScrollAck pPacket = (JPPacketMakingHeroesScrollAck)Packet;
        // There is no error check here: the result is stored and logged whatever m_Error holds.
        m_pMakingHeroesScrollData.Set(pPacket.m_Data);

        for (int i = 0; i < 3; i++)
        {
            Debug.Log("Recv Material ID:" + pPacket.m_Data.m_ItemTID + " Count:" + pPacket.m_Data.m_ItemCount);
        }

        LogManager.m_pItemData.EndSynthItem(pPacket.m_Data);
    }

    /// <summary>
    /// Uses the same zero-skipping packing as the scroll request, but over four slots, so both
    /// arrays need at least four entries.
    /// </summary>
    public void SendMakingEvolutionStoneReq(JCCallbackFunc Func, int iItemTID, int[] SummonTID, int[] SummonCount)
    {
        JPPacketMakingEvolutionStoneReq m_pPacket = new JPPacketMakingEvolutionStoneReq();
        m_pPacket.m_MaterialTID = iItemTID;

        int i = 0;
        int iData = 0;
        for (i = 0; i < 4; i++)
        {
            if (SummonTID[i] == 0)
                continue;

            m_pPacket.m_Data[iData].m_ItemTID = SummonTID[i];
            m_pPacket.m_Data[iData].m_ItemCount = SummonCount[i];
            ++iData;
        }

        LogManager.m_pItemData.StartSynthItem(SummonTID, SummonCount);
        
        Send(Func, m_pPacket, false);
    }

    public void RecvMakingEvolutionStoneAck(JPPacket Packet)
    {
        JPPacketMakingEvolutionStoneAck pPacket = (JPPacketMakingEvolutionStoneAck)Packet;
        // Stores the crafted stone result and closes the log opened in
        // SendMakingEvolutionStoneReq.
        m_pEvolutionStoneData.Set(pPacket.m_Data);

        for (int i = 0; i < 4; i++)
        {
            Debug.Log("Recv EvolutionStone ID:" + pPacket.m_Data.m_ItemTID + " Count:" + pPacket.m_Data.m_ItemCount);
        }

        LogManager.m_pItemData.EndSynthItem(pPacket.m_Data);
    }

    public void RecvNickNameChangeAck(JPPacket Packet)
    {
        JPPacketNickNameChangeAck pPacket = (JPPacketNickNameChangeAck)Packet;

        // The nickname is taken from the packet without checking its error code.
        m_NickName = pPacket.m_NewNickName;
    }

    public void SendNickNameChangeReq(JCCallbackFunc Func, string strNewNickName)
    {
        JPPacketNickNameChangeReq m_pPacket = new JPPacketNickNameChangeReq();

        m_pPacket.m_NickName = strNewNickName;

        Send(Func, m_pPacket, false);
    }

    /// <summary>
    /// Hands the reset time and data to the new-year event UI only if it is open; otherwise the
    /// packet is dropped.
    /// </summary>
    public void RecvMiniGameDataAck(JPPacket Packet)
    {
        JPPacketMiniGameDataAck pPacket = (JPPacketMiniGameDataAck)Packet;

        EventNewyearUI pEventUI = UIManager.Instance().GetUI("EventNewYearUI") as EventNewyearUI;
        if (pEventUI != null)
        {
            pEventUI.SetDataInitialize(pPacket.m_ResetTime, pPacket.m_Data);
        }
    }

    public void SendMiniGameEnterReq(JCCallbackFunc Func)
    {
        JPPacketMiniGameEnterReq m_pPacket = new JPPacketMiniGameEnterReq();
        Send(Func, m_pPacket, false);
    }

    public void RecvMiniGameThrowAck(JPPacket Packet)
    {
        JPPacketMiniGameThrowAck pPacket = (JPPacketMiniGameThrowAck)Packet;

        EventNewyearUI pEventUI = UIManager.Instance().GetUI("EventNewYearUI") as EventNewyearUI;
        if (pEventUI != null)
        {
            // The throw result reaches the event UI only while it is open.
            pEventUI.SetThrowResult(pPacket.m_ActionData, pPacket.m_ActionDataCount);
        }
    }

    /// <summary>
    /// Rebuilds the package array to DataCount entries; a count of zero or less leaves the previous
    /// array in place.
    /// </summary>
    public void RecvMissionPackageDataAck(JPPacket Packet)
    {
        JPPacketMissionPackageDataAck pPacket = (JPPacketMissionPackageDataAck)Packet;

        if (pPacket.m_DataCount <= 0)
            return;

        m_pMissionPackageData = new MISSION_PACKAGE_DATA[pPacket.m_DataCount];
        for (int i = 0; i < pPacket.m_DataCount; ++i)
        {
            m_pMissionPackageData[i].Set(pPacket.m_Data[i]);
        }
    }

    public void SendMissionPackageReceiveReq(JCCallbackFunc Func, int iGroup, int iIndex)
    {
        JPPacketMissionPackageReceiveReq m_pPacket = new JPPacketMissionPackageReceiveReq();
        m_pPacket.m_Group = iGroup;
        m_pPacket.m_Index = iIndex;

        Send(Func, m_pPacket, false);
    }

    /// <summary>
    /// Clears the cached reward, refreshes the blessing UI, opens AcceptAllUI, and then fills
    /// m_pMissionPackageReward from the packet. OnRecvMissionPackageUI reads whatever the field
    /// holds when it runs.
    /// </summary>
    public void RecvMissionPackageReceiveAck(JPPacket Packet)
    {
        m_pMissionPackageReward = null;

        JPPacketMissionPackageReceiveAck pPacket = (JPPacketMissionPackageReceiveAck)Packet;

        HaienBlessUI pHeian = UIManager.Instance().GetUI("HaienBlessUI") as HaienBlessUI;
        if (pHeian != null)
        {
            pHeian.Refresh(false);
        }

        UIManager.Instance().AddUI("AcceptAllUI", OnRecvMissionPackageUI);

        // An array of DataCount entries is built; each RewardInfo is created inside the loop.
        m_pMissionPackageReward = new RewardInfo[pPacket.m_DataCount];

        for (int i = 0; i < pPacket.m_DataCount; ++i)
        {
            m_pMissionPackageReward[i] = new RewardInfo();
            m_pMissionPackageReward[i].m_TID = pPacket.m_Data[i].m_ItemTID;
            m_pMissionPackageReward[i].m_Count = pPacket.m_Data[i].m_ItemCount;
        }

        LogManager.m_pItemData.StartGetItem(pPacket.m_Data);
        // The items are logged under the blessing result code.
        LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.HEIENBLESS);
    }

    /// <summary>
    /// Fills the AcceptAllUI with the cached mission package rewards, adding no items when the
    /// cache is null, and sets its title text.
    /// </summary>
    public void OnRecvMissionPackageUI(UIBase pUI, int iSel)
    {
        AcceptAllUI pReward = pUI as AcceptAllUI;
        if (pReward == null)
            return;

        string btnLeftText = DataManager.Instance().GetGameText("ClaimReward");

        if (m_pMissionPackageReward != null)
            pReward.AddItem(m_pMissionPackageReward);

        pReward.SetRewardTitle(btnLeftText);
    }

    public void SendMiniGameThrowReq(JCCallbackFunc Func)
    {
        JPPacketMiniGameThrowReq m_pPacket = new JPPacketMiniGameThrowReq();
        Send(Func, m_pPacket, false);
    }

    /// <summary>
    /// Stores the special mission index and play count, then refreshes the mission UI and the lobby
    /// badge if they are open.
    /// </summary>
    public void RecvSpecialMissionDataAck(JPPacket Packet)
    {
        JPPacketSpecialMissionDataAck pPacket = (JPPacketSpecialMissionDataAck)Packet;
        m_iSpecialEventPlayID = pPacket.m_Data.m_Idx;
        m_iSpecialEventPlayCount = pPacket.m_Data.m_Value;

        SMissionUI pSMissionUI = UIManager.Instance().GetUI("SMissionUI") as SMissionUI;
        if(pSMissionUI != null)
        {
            pSMissionUI.Refresh();
        }

        LobbyUI pLobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
        if(pLobbyUI != null)
        {
            // The lobby badge is recomputed from SMissionUI.IsNew after the new values are stored.
            pLobbyUI.CheckNewUI((int)LOBBYUI_NEW_TYPE.TYPE_SPECIALQUESTUI, SMissionUI.IsNew());
        }
    }

    public void SendSpecialMissionRewardReq(JCCallbackFunc Func,int iID)
    {
        JPPacketSpecialMissionRewardReq m_pPacket = new JPPacketSpecialMissionRewardReq();
        m_pPacket.m_iSpecialMissionIdx = iID;
        Send(Func, m_pPacket, false);
    }

    /// <summary>
    /// Writes the result into the existing m_pSpecailEventReward object, which is not created here.
    /// It then logs the item and opens AcceptAllUI, whose callback shows that same object.
    /// </summary>
    public void RecvSpecialMissionRewardAck(JPPacket Packet)
    {
        JPPacketSpecialMissionRewardAck pPacket = (JPPacketSpecialMissionRewardAck)Packet;

        m_pSpecailEventReward.m_TID = pPacket.m_Reward.m_ItemTID;
        m_pSpecailEventReward.m_Count = pPacket.m_Reward.m_ItemCount;

        LogManager.m_pItemData.StartGetItem(m_pSpecailEventReward.m_TID, m_pSpecailEventReward.m_Count);
        LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.SPECIAL_REWARD);

        UIManager.Instance().AddUI("AcceptAllUI", OnRecvSpecialMissionReward);
    }

    public void OnRecvSpecialMissionReward(UIBase pUI, int iSel)
    {
        AcceptAllUI pReward = pUI as AcceptAllUI;
        if (pReward == null)
            return;

        bool showCharacterImage = false;
        // The character image is shown only for a count of 999 or more whose TID resolves to
        // character data. For example, count 999 with a character TID shows it, and count 5 never
        // does.
        if (m_pSpecailEventReward.m_Count >= 999)
        {
            CharacterData pCharData = DataManager.Instance().GetItemData(m_pSpecailEventReward.m_TID) as CharacterData;
            if (pCharData != null)
                showCharacterImage = true;
        }
        
        string btnLeftText = DataManager.Instance().GetGameText("ClaimReward");
        string strTitle = DataManager.Instance().GetGameText("AcceptRewardInfo");
        // The UI is told there is one reward before that reward is added.
        pReward.SetRewardAllCount(1, btnLeftText, strTitle, null);
        pReward.AddItem(m_pSpecailEventReward, showCharacterImage);
    }

    public void SendInviteLineFriendListReq(JCCallbackFunc Func)
    {
        JPPacketInviteLineFriendListReq m_pPacket = new JPPacketInviteLineFriendListReq();

        Send(Func, m_pPacket, false);
    }

    /// <summary>
    /// Merges a page of invite entries into m_pListLineInvite. The RESET flag clears the list
    /// first, and the UPDATE flag refreshes FriendUI when it is open in invite mode. A packet with
    /// both flags replaces the list and refreshes it; a packet with neither flag only appends.
    /// </summary>
    public void RecvInviteLineFriendListAck(JPPacket Packet)
    {
        JPPacketInviteLineFriendListAck pPacket = (JPPacketInviteLineFriendListAck)Packet;

        if (pPacket.m_Error != (short)ErrorCode.ERR_NONE)
            return;

        if ((pPacket.m_Flag & (byte)MODE.RESET) != 0)
            m_pListLineInvite.Clear();

        for (int i = 0; i < pPacket.m_DataCount; ++i)
        {
            // Entries whose account ID is empty are not added.
            if (pPacket.m_Data[i].m_FriendAccountID.Length > 0)
                m_pListLineInvite.Add(pPacket.m_Data[i]);
        }

        if((pPacket.m_Flag & (byte)MODE.UPDATE) != 0)
        {
            FriendUI pFriend = UIManager.Instance().GetUI("FriendUI") as FriendUI;
            if (pFriend != null)
            {
                if(pFriend.IsLineInviteMode())
                    pFriend.RefreshLine();
            }
        }
    }
    
    public void SendInviteLineFriendReq(JCCallbackFunc Func, string sMID)
    {
        JPPacketInviteLineFriendReq m_pPacket = new JPPacketInviteLineFriendReq();

        m_pPacket.m_FriendAccountID = sMID;

        DataManager.Log("############# SendInviteLineFriendReq : " + sMID);

        Send(Func, m_pPacket, false);
    }

    public void RecvInviteLineFriendAck(JPPacket Packet)
    {
        JPPacketInviteLineFriendAck pPacket = (JPPacketInviteLineFriendAck)Packet;

        DataManager.Log("########## RecvInviteLineFriendAck() " + pPacket.m_Error);

        if (pPacket.m_Error != (short)ErrorCode.ERR_NONE)
            return;

        // Adds the invited friend to the local list so it can be shown without fetching the list
        // again.
        LINE_FRIEND_DATA tData = new LINE_FRIEND_DATA();
        tData.m_FriendAccountID = pPacket.m_FriendAccountID;

        m_pListLineInvite.Add(tData);

        FriendUI pFriend = UIManager.Instance().GetUI("FriendUI") as FriendUI;
        if (pFriend != null)
        {
            if (pFriend.IsLineInviteMode() == true)
            {
                // The GOODS reward type shows the reward-mail text, or a fixed English fallback if
                // that text key returns null. Any other reward type shows the visit message.
                if (pPacket.m_Reward == (byte)FRIEND_REWARD.GOODS)
                {
                    string sMsg = DataManager.Instance().GetGameText("LineFriend_RewardMail");
                    if (sMsg == null)
                        sMsg = "need a translation";

                    UIManager.Instance().OpenPopup(null, null, sMsg, ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0);
                }
                else
                {
                    UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("FriendUI_PopupMsg_VisitFriend"), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0);
                }

                pFriend.RefreshLine();
            }
        }

    }

    public void SendLineFriendListReq(JCCallbackFunc Func)
    {
        JPPacketLineFriendListReq m_pPacket = new JPPacketLineFriendListReq();

        Send(Func, m_pPacket, false);
    }

    /// <summary>
    /// Uses the same RESET/UPDATE merge as the invite list, but into m_pListLineGift. The refresh
    /// also requires FriendUI's current tab to be the Line state.
    /// </summary>
    public void RecvLineFriendListAck(JPPacket Packet)
    {
        JPPacketLineFriendListAck pPacket = (JPPacketLineFriendListAck)Packet;

        if (pPacket.m_Error != (short)ErrorCode.ERR_NONE)
            return;

        if ((pPacket.m_Flag & (byte)MODE.RESET) != 0)
            m_pListLineGift.Clear();

        for (int i = 0; i < pPacket.m_DataCount; ++i)
        {
            if (pPacket.m_Data[i].m_FriendAccountID.Length > 0)
                m_pListLineGift.Add(pPacket.m_Data[i]);
        }

        if ((pPacket.m_Flag & (byte)MODE.UPDATE) != 0)
        {
            FriendUI pFriend = UIManager.Instance().GetUI("FriendUI") as FriendUI;
            if (pFriend != null)
            {
                if (pFriend.m_eNowType == EFriendState.EFriendState_Line)
                {
                    if (pFriend.IsLineGiftMode())
                        pFriend.RefreshLineGame();
                }
            }
        }
    }

    public void SendLineFriendGiveReq(JCCallbackFunc Func, string sFriendAccountID)
    {
        JPPacketLineFriendGiveReq m_pPacket = new JPPacketLineFriendGiveReq();

        m_pPacket.m_FriendAccountID = sFriendAccountID;

        DataManager.Log("############# " + sFriendAccountID);

        Send(Func, m_pPacket, false);
    }

    public void RecvLineFriendGiveAck(JPPacket Packet)
    {
        JPPacketLineFriendGiveAck pPacket = (JPPacketLineFriendGiveAck)Packet;

        if (pPacket.m_Error != (short)ErrorCode.ERR_NONE)
            return;

        // Adds the gifted friend to m_pListLineGift, then refreshes FriendUI if it is in gift
        // mode.
        LINE_FRIEND_DATA tData = new LINE_FRIEND_DATA();
        tData.m_FriendAccountID = pPacket.m_FriendAccountID;

        m_pListLineGift.Add(tData);

        FriendUI pFriend = UIManager.Instance().GetUI("FriendUI") as FriendUI;
        if (pFriend != null)
        {
            if (pFriend.IsLineGiftMode() == true)
                pFriend.RefreshLineGame();
        }

    }

    //////////////////////////////////////////////// ETC

    public void SendTimeLineReq(JCCallbackFunc Func, ETimeLineType eType, string sObject)
    {
        JPPacketTimeLineReq m_pPacket = new JPPacketTimeLineReq();

        // The enum value is sent as the feed number.
        m_pPacket.m_FeedNo = (int)eType;
        m_pPacket.m_Object = sObject;

        // Title, main and sub texts are filled only for level-up and summon types; other types
        // send those fields with whatever values the packet starts with.
        switch (eType)
        {
            case ETimeLineType.ETimeLineType_Levelup:
                m_pPacket.m_Title = DataManager.Instance().GetGameText("TimeLine_LevelUp_Title");
                m_pPacket.m_Main = DataManager.Instance().GetGameText("TimeLine_LevelUp_Main");
                m_pPacket.m_Sub = DataManager.Instance().GetGameText("TimeLine_LevelUp_Sub");
                break;
            case ETimeLineType.ETimeLineType_SummonHero:
                m_pPacket.m_Title = DataManager.Instance().GetGameText("TimeLine_Summon_Title");
                m_pPacket.m_Main = DataManager.Instance().GetGameText("TimeLine_Summon_Main");
                m_pPacket.m_Sub = DataManager.Instance().GetGameText("TimeLine_Summon_Sub");
                break;
        }

        DataManager.Log("### SendTimeLineReq() " + eType + ", " + sObject);

        Send(Func, m_pPacket, false);
    }

    public void RecvTimeLineAck(JPPacket Packet)
    {
        JPPacketTimeLineAck pPacket = (JPPacketTimeLineAck)Packet;

        DataManager.Log("### SendTimeLineAck() " + pPacket.m_Error);

        // Apart from the log line above, the ack has no effect whether or not it succeeded.
        if (pPacket.m_Error != (short)ErrorCode.ERR_NONE)
            return;
    }



    /// <summary>
    /// Returns local clock time in whole seconds. DateTime ticks are 100 ns units, and dividing by
    /// TicksPerSecond (10,000,000) drops the fraction. Because it uses local time, values shift
    /// with clock or time zone changes.
    /// </summary>
    public long GetNowTicks()
    {
        return System.DateTime.Now.Ticks / System.TimeSpan.TicksPerSecond;
    }
}

/// <summary>
/// Holds a packet object together with a size and a parser function.
/// </summary>
public class JCParserInfo
{
    public JPPacket m_Packet = null;
    public short m_Size = 0;
    public JCParserFunc m_Func = null;
}

/// <summary>
/// Holds an ID, a packet and the callback function to run for it.
/// </summary>
public class JCCallbackInfo
{
    public short m_ID = 0;
    public JPPacket m_Packet = null;
    public JCCallbackFunc m_Func = null;
}
