/*
 * Handles the client side of several server exchanges: slot counts and character placement per
 * play mode, a check of whether owned materials cover an item combine, billing reservation and
 * verification, exploration (status, search, voyage, battle, points), rankings, events and daily
 * connection rewards. Each Send method fills a request packet and passes it to Send with a
 * callback, and the matching Recv method casts the reply, returns early on a nonzero m_Error and
 * copies results into fields shared across the class. The search state set by the search acks
 * decides the target and battle type that later start, end and retire battle requests send, so a
 * search ack must come before those requests. GetCombineItemCount and AddReqItemCount share
 * m_pCombineReqID and m_pCombineReqCount as scratch lists.
 */
using UnityEngine;
using System;


public partial class JCNetworkManager : JCNetworkSocket
{
    //---------------------------------
    public int GetSlotCount(EPlaySlotType eSlotType)
    {
        // Maximum number of characters a slot type holds; checks run top to bottom and the first
        // match wins, so the ordering matters when a type could satisfy more than one DataManager
        // test.
        if (eSlotType == EPlaySlotType.EPlaySlotType_Stage)             return 5;
        else if (eSlotType == EPlaySlotType.EPlaySlotType_Leader)       return 1;
        else if (DataManager.Instance().IsRaidType(eSlotType))          return 8;
        else if (eSlotType == EPlaySlotType.EPlaySlotType_EditMode)     return 1;
        else if (eSlotType == EPlaySlotType.EPlaySlotType_Conquest)     return 5;           // 길드 정복전
        else if (eSlotType == EPlaySlotType.EPlaySlotType_ConquestRaid)     return 6;       // 길드 레이드
        else if (eSlotType == EPlaySlotType.EPlaySlotType_Arena)        return 5;           // 아레나
        else if (eSlotType == EPlaySlotType.EPlaySlotType_WorldArena)   return 6;           // 월드아레나

        else if (DataManager.Instance().IsDungeonType(eSlotType))       return 5; // 던전타워
        else if (DataManager.Instance().IsDailyDungeonType(eSlotType))  return 5; // 던전타워
        else if (eSlotType == EPlaySlotType.EPlaySlotType_Tutorial)     return 5;   // 튜토리얼
        else if (DataManager.Instance().IsGuildWarType(eSlotType))      return 5;   // 길드전
        else if (DataManager.Instance().IsExploreType(eSlotType))       return 6;   // 탐험모드
        else if (DataManager.Instance().IsDailyDungeonType(eSlotType))  return 5;   // 오늘의 던전

        // Any unmatched type gets 0, which makes SetPlaySlot accept only 0 and FindSlotCharacter
        // return null for every index.
        return 0;
    }

    //-------------------------- Character Slot 동기화
    public void SetPlaySlot(EPlaySlotType eSlotType, JCItemCharacter pOwner, int iSlot)
    {
        // iSlot is the stored 1-based position, with 0 meaning not placed, so the upper bound is
        // inclusive: for Stage (count 5) 0 clears, 5 places in the last slot and 6 is ignored.
        if(pOwner == null || iSlot < 0 || iSlot > GetSlotCount(eSlotType))  return;

        // Indexed by slot type, so one character keeps a separate position for each play mode.
        pOwner.m_PlaySlot[(int)eSlotType] = (byte)iSlot;
    }

    //-------------------------- Character Slot 동기화
    public JCItemCharacter FindSlotCharacter(EPlaySlotType eSlotType, int iSlotNum = 0)
    {
        int maxSlot = GetSlotCount(eSlotType);
        // Callers pass a 0-based index, checked against the slot count before converting to the
        // stored 1-based value; e.g. index 0 matches characters whose stored slot is 1.
        if ( iSlotNum < 0 || iSlotNum >= maxSlot) return null;
        iSlotNum += 1;
        // Linear scan of all owned characters returning the first match; if two characters hold
        // the same value only the first one enumerated is returned.
        foreach(JCItemCharacter j in m_ItemCharacterDic.Values)
        {
            if( j.m_PlaySlot[(int)eSlotType] == iSlotNum)
            {
                return j;
            }
        }
        return null;
    }

    //-------------------------- 합성 개수 계산
    public int GetCombineItemCount(int iItemID)
    {
        // Returns only 0 or 1: 1 when owned materials cover the item's recipe, expanding the
        // shortfall of each ingredient one level into that ingredient's own recipe.
        ItemUpgradeRequirementData UpgradeData = DataManager.Instance().GetItemUpgradeRequirementData(iItemID);
        if (UpgradeData == null) return 0;

        // Scratch lists are reset per call and then filled through AddReqItemCount, which merges
        // repeated IDs into one total.
        m_pCombineReqID.Clear(); 
        m_pCombineReqCount.Clear();
        int i;
        int j;
        int iReqCount;
        bool bCheckRecursion;
        // A recipe has four ingredient entries; an ID of 0 marks an empty entry.
        for (i = 0; i < 4; ++i)
        {
            if (UpgradeData.iReqItemID[i] == 0) continue;
            JCItemMaterial pItemMaterialInfo = Instance.GetItemMaterialInfo( UpgradeData.iReqItemID[i] );
            // With none of the material owned, the whole amount counts as shortfall and nothing is
            // reserved from stock.
            if(pItemMaterialInfo == null)
            {
                iReqCount = UpgradeData.iReqItemCount[i];
            }
            else
            {
                // Shortfall is needed minus owned; when short, all owned units are reserved,
                // otherwise only the needed amount. E.g. need 5, own 3 gives shortfall 2 with 3
                // reserved; need 5, own 7 gives -2 with 5 reserved.
                iReqCount = UpgradeData.iReqItemCount[i] - pItemMaterialInfo.m_Count;
                if(iReqCount > 0) AddReqItemCount(UpgradeData.iReqItemID[i], pItemMaterialInfo.m_Count);
                else AddReqItemCount(UpgradeData.iReqItemID[i], UpgradeData.iReqItemCount[i]);
            }
            ItemUpgradeRequirementData pUpgradeData = DataManager.Instance().GetItemUpgradeRequirementData(UpgradeData.iReqItemID[i]);

            // Any shortfall must be made from the ingredient's own recipe; an ingredient without a
            // recipe makes the combine impossible.
            if(iReqCount > 0)
            {
                if (pUpgradeData == null) return 0;
                bCheckRecursion = false;
                for (j = 0; j < 4; ++j)
                {
                    if (pUpgradeData.iReqItemID[j] == 0) continue;
                    // Each sub-ingredient is scaled by the shortfall: a recipe needing 3 of X with
                    // shortfall 2 adds 6 of X, summed with any X already reserved directly.
                    AddReqItemCount(pUpgradeData.iReqItemID[j], pUpgradeData.iReqItemCount[j] * iReqCount);
                    bCheckRecursion = true;
                }
                // A sub-recipe whose entries are all empty cannot cover the shortfall.
                // Sub-ingredients are not expanded further, so only one level is considered.
                if(!bCheckRecursion) return 0;
            }
        }

        // A recipe with no usable entries yields 0.
        if (m_pCombineReqID.Count == 0) return 0;

        // Final pass compares every accumulated total against current stock; one missing or
        // insufficient material fails the whole check.
        for (i = 0; i < m_pCombineReqID.Count; ++i)
        {
            JCItemMaterial pItemMaterialInfo = Instance.GetItemMaterialInfo(m_pCombineReqID[i]);
            if (pItemMaterialInfo == null) return 0;
            if (pItemMaterialInfo.m_Count < m_pCombineReqCount[i]) return 0;
        }

        return 1;
    }

    //-------------------------- 합성 개수 계산
    public void AddReqItemCount(int iID, int iReqCount)
    {
        // ID 0 or count 0 adds nothing; a repeated ID has its count added to the existing entry.
        if (iID == 0 || iReqCount == 0) return;

        int i;
        for (i = 0; i < m_pCombineReqID.Count; ++i)
        {
            if (m_pCombineReqID[i] == iID ) 
            {
                m_pCombineReqCount[i] += iReqCount;
                return;
            }
        }

        // Both lists grow together so index i of the ID list always matches index i of the count
        // list.
        m_pCombineReqID.Add(iID);
        m_pCombineReqCount.Add(iReqCount);
    }
    
    //------------------------------- 결제 예약 요청
    public void SendBillingReserveReq(JCCallbackFunc pFunc, int BillingTID, string Currency, string Price)
    {
        // Asks the server to reserve an order for the billing entry before payment; the reply is
        // handled by RecvBillingReserveAck.
        JPPacketBillingReserveReq PktReq = new JPPacketBillingReserveReq();

        DataManager.Log("SendBillingReserveReq() " + BillingTID + ", " + Currency + ", " + Price);

        PktReq.m_BillingTID     = BillingTID;
        PktReq.m_Currency       = Currency;
        PktReq.m_Price          = Price;

        this.Send(pFunc, (JPPacket)PktReq, false);
    }

    //------------------------------- 결제 예약 응답
    public void RecvBillingReserveAck(JPPacket Packet)
    {
        JPPacketBillingReserveAck PktAck = (JPPacketBillingReserveAck)Packet;

        // On error the previously stored reservation ID is left as it was.
        if (PktAck.m_Error != 0)
        {
            return;
        }

        // Kept in m_sReservationID for the steps that follow the reservation.
        m_sReservationID    = PktAck.m_ReservedOrderID;
    }

    //------------------------------- 결제 인증 요청
    public void SendBillingVerifyReq(JCCallbackFunc pFunc, string payInfo)
    {
        JPPacketBillingVerifyReq PktReq = new JPPacketBillingVerifyReq();

        DataManager.Log("SendBillingVerifyReq()");

        PktReq.m_PayInfo    = payInfo;

        // Cleared before sending, so if the verify ack reports an error the list stays empty
        // rather than holding the previous purchase.
        m_lstBillingItem.Clear();

        this.Send(pFunc, (JPPacket)PktReq, false);
    }

    //------------------------------- 결제 인증 응답    
    public void RecvBillingVerifyAck(JPPacket Packet)
    {
        JPPacketBillingVerifyAck PktAck = (JPPacketBillingVerifyAck)Packet;

        if (PktAck.m_Error != 0)
        {
            DataManager.Log("SendBillingVerifyReq() - " + PktAck.m_Error);
            return;
        }

        // Rebuilt from scratch on every successful verification.
        m_lstBillingItem.Clear();

        ITEM_BASE_DATA      BaseData;
        bool                ItemFind = true;

        // Each granted entry is merged by item TID: summed into an existing entry with the same
        // TID or appended. E.g. entries (TID 7, 10) and (TID 7, 5) become one entry (TID 7, 15).
        for (int i = 0; i < PktAck.m_DataCount; ++i)
        {                        
            BaseData        = new ITEM_BASE_DATA();            
            ItemFind        = true;

            // 재료 아이템만 해당
            for( int j = 0; j < m_lstBillingItem.Count; ++j )
            {
                // The list entry is copied into the new object first; on a TID match the count is
                // added and RemoveAt plus Insert put it back at the same index.
                BaseData.Set( m_lstBillingItem[j] );
                if( BaseData.m_ItemTID != PktAck.m_Data[i].m_ItemTID )  continue;

                BaseData.m_ItemCount            += PktAck.m_Data[i].m_ItemCount;

                m_lstBillingItem.RemoveAt( j );
                m_lstBillingItem.Insert( j, BaseData );
                
                ItemFind        = false;
                break;
            }

            // No match found: the object, possibly overwritten during the scan, is reset from the
            // packet entry before being appended.
            if( ItemFind == true )
            {
                BaseData.Set( PktAck.m_Data[i] );
                m_lstBillingItem.Add( BaseData );
            }
            
        }

        // The full ack goes to GameMoney after the merged list is built.
        GameMoney.Instance().RecvBillingVerifyAck(PktAck);                
    }

    public void SendExploreStatusReq(JCCallbackFunc pFunc)
    {
        JPPacketExploreStatusReq PktReq = new JPPacketExploreStatusReq();
        this.Send(pFunc, PktReq, false);

        // Makes sure all five ship entries exist so the status ack and UI can write into them
        // without null checks.
        for (int i = 0; i < 5; ++i)
        {
            if (m_pExploreMyData.m_ExploreShipDesc[i] == null) m_pExploreMyData.m_ExploreShipDesc[i] = new MyShipData();
        }
    }


    public void RecvExploreStatusAck(JPPacket Packet)
    {
        JPPacketExploreStatusAck PktAck = (JPPacketExploreStatusAck)Packet;

        if (PktAck.m_Error != 0) return;

        // Receiving status clears the new-exploration flag that RecvExploreNewAlramAck sets.
        m_bNewExplore = false;

        int previousValue = m_pExploreMyData.m_ExploreCurPoint;

        m_pExploreMyData.m_ExploreCurPoint = PktAck.m_ExplorePoint;
        m_pExploreMyData.m_ExplorePointRechargeCount = PktAck.m_ExplorePointRechargeCount;
        // The server sends recovery time relative to now; adding GetNowTicks stores it as an
        // absolute tick.
        m_pExploreMyData.m_ExplorePointRecoveryTime = GetNowTicks() + PktAck.m_ExploreRecoveryTime;

        // Compass user info is logged only when the point total changed.
        if( previousValue != PktAck.m_ExplorePoint )
        {
            LogManager.CustomUserInfoCompass();
        }

        for (int i = 0; i < 5; ++i)
        {
            if (m_pExploreMyData.m_ExploreShipDesc[i] == null) m_pExploreMyData.m_ExploreShipDesc[i] = new MyShipData();
            m_pExploreMyData.m_ExploreShipDesc[i].m_ShipUID = PktAck.m_ExploreShipDesc[i].m_ShipUID;
            m_pExploreMyData.m_ExploreShipDesc[i].m_ShipState = PktAck.m_ExploreShipDesc[i].m_ShipState;
            m_pExploreMyData.m_ExploreShipDesc[i].m_AreaType = PktAck.m_ExploreShipDesc[i].m_AreaType;
            m_pExploreMyData.m_ExploreShipDesc[i].m_HourType = PktAck.m_ExploreShipDesc[i].m_HourType;
            m_pExploreMyData.m_ExploreShipDesc[i].m_PlaySlotType = PktAck.m_ExploreShipDesc[i].m_PlaySlotType;
            // Finish time is stored both as an absolute tick and as the raw relative value from
            // the packet.
            m_pExploreMyData.m_ExploreShipDesc[i].m_VoyageFinishTime = GetNowTicks() + PktAck.m_ExploreShipDesc[i].m_VoyageFinishTime;
            m_pExploreMyData.m_ExploreShipDesc[i].m_VoyageFinishSecTime = PktAck.m_ExploreShipDesc[i].m_VoyageFinishTime;
            m_pExploreMyData.m_ExploreShipDesc[i].m_HelpAccountUID = PktAck.m_ExploreShipDesc[i].m_FriendAccountUID;
            m_pExploreMyData.m_ExploreShipDesc[i].m_RewardType = PktAck.m_ExploreShipDesc[i].m_RewardType;
            m_pExploreMyData.m_ExploreShipDesc[i].m_RewardQuantity = PktAck.m_ExploreShipDesc[i].m_RewardQuantity;
            m_pExploreMyData.m_ExploreShipDesc[i].m_PlunderQuantity = PktAck.m_ExploreShipDesc[i].m_PlunderQuantity;
        }
    }

    public void InitExploreBattleRecord()
    {
        m_pExploreRecord = null;
    }

    public void SendExploreBattleRecordReq(int iPage, JCCallbackFunc pFunc)
    {
        JPPacketExploreBattleRecordReq PktReq = new JPPacketExploreBattleRecordReq();
        PktReq.m_Page = iPage;
        this.Send(pFunc, PktReq, false);
    }

    public void RecvExploreBattleRecordAck(JPPacket Packet)
    {
        JPPacketExploreBattleRecordAck PktAck = (JPPacketExploreBattleRecordAck)Packet;

        // Cleared before the error check, so a failed ack leaves m_pExploreRecord null.
        InitExploreBattleRecord();
        if (PktAck.m_Error != 0) return;

        m_pExploreRecord = new ExploreRecord();
        m_pExploreRecord.m_Page = PktAck.m_Page;
        m_pExploreRecord.m_DataCount = PktAck.m_DataCount;
        // Holds the packet's record array directly.
        m_pExploreRecord.m_BattleRecord = PktAck.m_BattleRecord;
    }

    public void SendExploreBattleRecordDetailReq(JCCallbackFunc pFunc, int iIndex)
    {
        JPPacketExploreBattleRecordDetailReq PktReq = new JPPacketExploreBattleRecordDetailReq();
        PktReq.m_RecordIndex    = iIndex;
        this.Send(pFunc, PktReq, false);
    }

    public void RecvExploreBattleRecordDetailAck(JPPacket Packet)
    {
        JPPacketExploreBattleRecordDetailAck PktAck = (JPPacketExploreBattleRecordDetailAck)Packet;

        if (PktAck.m_Error != 0) return;

        // Detail for one record, requested by index in SendExploreBattleRecordDetailReq.
        m_pExploreMyData.m_RecordDetail = PktAck.m_BattleRecord;
    }



    public void SendExploreSearchReq(Int16 AreaType, JCCallbackFunc pFunc)
    {
        // The enemy team's guild buff is zeroed before each search, and the search state is reset
        // to none until a search ack sets it.
        m_GuildBuff[ GuildBuff.ENEMYTEAM ].SetZeroBuffLevel();

        JPPacketExploreSearchReq PktReq = new JPPacketExploreSearchReq();
        m_pExploreSearchData.eNowSeach = ExploreSearchData.eSearchType.SearchNone;
        PktReq.m_AreaType = AreaType;
        this.Send(pFunc, PktReq, false);
    }

    public void RecvExploreSearchAck(JPPacket Packet)
    {
        JPPacketExploreSearchAck PktAck = (JPPacketExploreSearchAck)Packet;
        if (PktAck.m_Error != 0) return;

        int i;

        // Clears the in-use flags of all five dispatched parties.
        for (i = 0; i < 5; i++)
        {
            Instance.m_pExploreMyData.m_bExploreUseParty[i] = false;    //파견중인 서열 파티
        }
    }

    public void RecvExploreSearchEnemyAck(JPPacket Packet)
    {
        JPPacketExploreSearchEnemyAck PktAck = (JPPacketExploreSearchEnemyAck)Packet;
        if (PktAck.m_Error != 0) return;

        m_pExploreSearchData.eNowSeach = ExploreSearchData.eSearchType.SearchEnemy;
        m_pExploreSearchData.m_NickName = PktAck.m_NickName;
        m_pExploreSearchData.m_Level = PktAck.m_Level;
        m_pExploreSearchData.m_LeaderSlot.Set(PktAck.m_LeaderSlot);
        
        int i;
        // Allocated once with five entries and reused by later searches.
        if (m_pExploreSearchData.m_DefenseSlot == null)
        {
            m_pExploreSearchData.m_DefenseSlot = new DB_CHARACTER_DATA[5];
        }
        
        for (i = 0; i < m_pExploreSearchData.m_DefenseSlot.Length; i++)
        {
            m_pExploreSearchData.m_DefenseSlot[i].Set(PktAck.m_DefenseSlot[i]);
        }

        m_pExploreSearchData.m_FriendHelpSlot.Set(PktAck.m_FriendSlot);
        m_pExploreSearchData.m_iShipID = PktAck.m_ShipUID;

        // Pirate HP and SP for six positions are reset to 100 and 50, the same values the pirate
        // ack uses.
        for( i = 0; i < 6; i++ )    m_pExploreSearchData.m_PirateHP[i] = 100;
        for( i = 0; i < 6; i++ )    m_pExploreSearchData.m_PirateSP[i] = 50;
    }

    public void RecvExploreSearchPirateAck(JPPacket Packet)
    {
        JPPacketExploreSearchPirateAck PktAck = (JPPacketExploreSearchPirateAck)Packet;
        if (PktAck.m_Error != 0) return;

        m_pExploreSearchData.eNowSeach = ExploreSearchData.eSearchType.SearchPirate;
        m_pExploreSearchData.m_PirateIndex = PktAck.m_PirateIndex;

        int i;
        for (i = 0; i < 6; i++)
            m_pExploreSearchData.m_PirateHP[i] = 100;
        for (i = 0; i < 6; i++)
            m_pExploreSearchData.m_PirateSP[i] = 50;
    }


    public void RecvExploreSearchGoldAck(JPPacket Packet)
    {
        JPPacketExploreSearchGoldAck PktAck = (JPPacketExploreSearchGoldAck)Packet;
        if (PktAck.m_Error != 0) return;

        // SearchReward is neither enemy nor pirate, so battle requests sent in this state leave
        // target and battle type unset.
        m_pExploreSearchData.eNowSeach = ExploreSearchData.eSearchType.SearchReward;
        m_pExploreSearchData.m_Data = PktAck.m_Data;
        // One money log per reward entry, then the whole reward array is logged as a batch of
        // obtained items.
        for (int i = PktAck.m_Data.Length, j = 0; j < i; ++j) LogManager.CustomMoneyLogAPSP(PktAck.m_Data[j].m_ItemTID, PktAck.m_Data[j].m_ItemCount, LOG_MONEY_CODE.G_GAME_PLAY, LOG_MONEY_DETAIL.EXPLORATION);

        LogManager.m_pItemData.StartGetItem(PktAck.m_Data);
        LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.EXPLORE_SEARCH_REWARD, String.Empty);
    }

    
    /// <summary>
    /// iShopUID is sent as the ship UID of the voyage.
    /// </summary>
    public void SendExploreStartVoyageReq(int iShopUID, Int16 AreaType, Int16 HourType, Int64 FriendAccountUID, int BattlePower, JCCallbackFunc pFunc)
    {
        JPPacketExploreStartVoyageReq PktReq = new JPPacketExploreStartVoyageReq();
        PktReq.m_ShipUID = iShopUID;
        PktReq.m_AreaType = AreaType;
        PktReq.m_HourType = HourType;
        PktReq.m_FriendAccountUID = FriendAccountUID;
        PktReq.m_BattlePower = BattlePower;
        this.Send(pFunc, PktReq, false);

    }

    public void RecvExploreStartVoyageAck(JPPacket Packet)
    {
        JPPacketExploreStartVoyageAck PktAck = (JPPacketExploreStartVoyageAck)Packet;
        if (PktAck.m_Error != 0) return;

        // Friend account taken from the ack, not from the request.
        m_FriendAccountUID = PktAck.m_FriendAccountUID;
    }

    public void SendExploreEndVoyageReq(int iShopUID, JCCallbackFunc pFunc)
    {
        JPPacketExploreEndVoyageReq PktReq = new JPPacketExploreEndVoyageReq();
        PktReq.m_ShipUID = iShopUID;

        // Cleared before sending; stays null if the ack reports an error.
        m_pExploreEndReward = null;

        this.Send(pFunc, PktReq, false);
    }

    public void RecvExploreEndVoyageAck(JPPacket Packet)
    {
        JPPacketExploreEndVoyageAck PktAck = (JPPacketExploreEndVoyageAck)Packet;

        if (PktAck.m_Error != 0) return;

        m_pExploreEndReward = new ExploreEndReward();

        m_pExploreEndReward.m_ShipUID = PktAck.m_ShipUID;

        // m_Data is null when there are no rewards, and the copy loop below then does nothing.
        if (PktAck.m_DataCount > 0)
            m_pExploreEndReward.m_Data = new ITEM_BASE_DATA[PktAck.m_DataCount];
        else
            m_pExploreEndReward.m_Data = null;

        for (int i = 0; m_pExploreEndReward.m_Data != null && i < m_pExploreEndReward.m_Data.Length; ++i)
        {
            m_pExploreEndReward.m_Data[i] = PktAck.m_Data[i];
        }

        // Logging walks the packet array's full length, not m_DataCount.
        for (int i = PktAck.m_Data.Length, j = 0; j < i; ++j) LogManager.CustomMoneyLogAPSP(PktAck.m_Data[j].m_ItemTID, PktAck.m_Data[j].m_ItemCount, LOG_MONEY_CODE.G_GAME_PLAY, LOG_MONEY_DETAIL.EXPLORATION);
        LogManager.m_pItemData.StartGetItem(PktAck.m_Data);
        LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.EXPLORE_END_REWARD, String.Empty);
    }

    public void SendExploreSlotReq(JCCallbackFunc Func, EPlaySlotType Type)
    {
        if (m_pExploreMyData == null) return;

        // Explore1 to Explore5 map to ship index 0 to 4; any other type returns without sending.
        int nExploreShipIndex = -1;
        switch (Type)
        {
            case EPlaySlotType.EPlaySlotType_Explore1:
                nExploreShipIndex = 0;
                break;
            case EPlaySlotType.EPlaySlotType_Explore2:
                nExploreShipIndex = 1;
                break;
            case EPlaySlotType.EPlaySlotType_Explore3:
                nExploreShipIndex = 2;
                break;
            case EPlaySlotType.EPlaySlotType_Explore4:
                nExploreShipIndex = 3;
                break;
            case EPlaySlotType.EPlaySlotType_Explore5:
                nExploreShipIndex = 4;
                break;
            default:
                return;
        }

        JPPacketExploreShipSlotReq PktReq = new JPPacketExploreShipSlotReq();
        PktReq.m_ShipUID = m_pExploreMyData.m_ExploreShipDesc[nExploreShipIndex].m_ShipUID;

        int character_slot = 0;
        // 파견 캐릭터들 매핑
        foreach (JCItemCharacter pCharacter in m_ItemCharacterDic.Values)
        {
            character_slot = pCharacter.m_PlaySlot[(int)Type];
            if (character_slot == 0) continue;
            if (character_slot - 1 >= 6) continue;
            PktReq.m_Slot[character_slot - 1] = pCharacter.m_TID;
        }

        this.Send(Func, PktReq, false);
    }

    public void RecvExploreShipSlotAck(JPPacket Packet)
    {
        JPPacketExploreShipSlotAck PktAck = (JPPacketExploreShipSlotAck)Packet;
        if (PktAck.m_Error != 0) return;

        return;
    }

    public void RecvExplorePointDataAck(JPPacket Packet)
    {
        JPPacketExplorePointDataAck PktAck = (JPPacketExplorePointDataAck)Packet;
        if (PktAck.m_Error != 0) return;

        int beforeValue = m_pExploreMyData.m_ExploreCurPoint;

        m_pExploreMyData.m_ExploreCurPoint = PktAck.m_ExplorePoint;
        m_pExploreMyData.m_ExplorePointRechargeCount = PktAck.m_ExplorePointRechrgeCount;
        m_pExploreMyData.m_ExplorePointRecoveryTime = GetNowTicks() + PktAck.m_ExplorePointRecoveryTime;

        // A drop in points is logged as AP spent: 30 before and 25 now logs 5 with a balance of
        // 25. Any change also logs compass info.
        if( m_pExploreMyData.m_ExploreCurPoint != beforeValue )
        {
            if (m_pExploreMyData.m_ExploreCurPoint < beforeValue)
                LogManager.CustomMoneyLog(LOG_MONEY_TYPE.AP, LOG_MONEY_CODE.U_GAME_PLAY, LOG_MONEY_DETAIL.EXPLORATION, 0, -(m_pExploreMyData.m_ExploreCurPoint - beforeValue), 0, Instance.m_pExploreMyData.m_ExploreCurPoint);
            LogManager.CustomUserInfoCompass();
        }
    }



    
    public void SendExploreStartBattleReq(JCCallbackFunc Func, int iShipID)
    {
        JPPacketExploreStartBattleReq PktReq = new JPPacketExploreStartBattleReq();
        PktReq.m_ShipUID = iShipID;
        // Enemy search sends battle type 2 with the enemy ship UID; pirate search sends type 1
        // with the pirate index; any other state leaves both fields at their defaults.
        if (m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchEnemy)
        {
            PktReq.m_TargetShipUID = m_pExploreSearchData.m_iShipID;
            PktReq.m_BattleType = 2;        
        }
        else if (m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchPirate)
        {
            PktReq.m_TargetShipUID = m_pExploreSearchData.m_PirateIndex;
            PktReq.m_BattleType = 1;
        }

        this.Send(Func, PktReq, false);        
    }

    public void RecvExploreStartBattleAck(JPPacket Packet)
    {
        JPPacketExploreStartBattleAck PktAck = (JPPacketExploreStartBattleAck)Packet;
        if (PktAck.m_Error != 0) return;
    }

    public void RecvExploreNewAlramAck(JPPacket Packet)
    {
        JPPacketExploreNewAlramAck PktAck = (JPPacketExploreNewAlramAck)Packet;
        if (PktAck.m_Error != 0) return;

        // Only a value of 1 marks new exploration content; every other value clears it.
        if (PktAck.m_New == 1)
            m_bNewExplore = true;
        else
            m_bNewExplore = false;        
    }

    public void SendRechargeExplorePointReq(JCCallbackFunc Func)
    {
        JPPacketRechargeExplorePointReq PktReq = new JPPacketRechargeExplorePointReq();
        this.Send(Func, PktReq, false);        
    }

    public void RecvRechargeExplorePointAck(JPPacket Packet)
    {
        JPPacketRechargeExplorePointAck PktAck = (JPPacketRechargeExplorePointAck)Packet;
        if (PktAck.m_Error != 0) return;
    }

    public void SendExploreEndBattleReq(JCCallbackFunc Func, Int16 byWin, int iPower)
    {
        JPPacketExploreEndBattleReq PktReq = new JPPacketExploreEndBattleReq();
        PktReq.m_Win = byWin;
        PktReq.m_BattlePower = iPower;

        // Battle type follows the same search-state mapping as SendExploreStartBattleReq.
        if (m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchEnemy)
        {
            PktReq.m_BattleType = 2;
        }
        else if (m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchPirate)
        {
            PktReq.m_BattleType = 1;
        }

        this.Send(Func, PktReq, false);        
    }

    public void RecvExploreEndBattleAck(JPPacket Packet)
    {
        JPPacketExploreEndBattleAck PktAck = (JPPacketExploreEndBattleAck)Packet;
        if (PktAck.m_Error != 0) return;

        // Result 2 ends the current search; other results keep the search state as it is.
        if (PktAck.m_BattleResult == 2)
            m_pExploreSearchData.eNowSeach = ExploreSearchData.eSearchType.SearchNone;

        int i;

        // All 50 entries are copied into m_RandomReward and logged one by one, while m_FixedReward
        // is zeroed so it carries nothing from earlier battles.
        for (i = 0; i < 50; i++)
        {
            m_RandomReward[i].m_ItemTID = 0;
            m_RandomReward[i].m_ItemCount = 0;
            m_RandomReward[i].m_ItemTID = PktAck.m_Data[i].m_ItemTID;
            m_RandomReward[i].m_ItemCount = PktAck.m_Data[i].m_ItemCount;
            
            m_FixedReward[i].m_ItemTID = 0;
            m_FixedReward[i].m_ItemCount = 0;

            LogManager.CustomMoneyLogAPSP(m_RandomReward[i].m_ItemTID, m_RandomReward[i].m_ItemCount, LOG_MONEY_CODE.G_GAME_PLAY, LOG_MONEY_DETAIL.EXPLORATIONBATTLE);
        }

        LogManager.m_pItemData.StartGetItem(m_RandomReward);        
        LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.GAME_PLAY_REWARD, LOG_ITEM_RESULT_DETAIL.GAME_PLAY_REWARD_EXPLORE );                
        // Runs after the reward arrays are filled and logged.
        RewardFilter();
    }

    public void SendExploreRetireBattleReq(JCCallbackFunc Func)
    {
        JPPacketExploreRetireBattleReq PktReq = new JPPacketExploreRetireBattleReq();

        if (m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchEnemy)
        {
            PktReq.m_TargetShipUID = m_pExploreSearchData.m_iShipID;
            PktReq.m_BattleType = 2;
        }
        else if (m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchPirate)
        {
            PktReq.m_TargetShipUID = m_pExploreSearchData.m_PirateIndex;
            PktReq.m_BattleType = 1;
        }

        this.Send(Func, PktReq, false);        
    }

    public void RecvExploreRetireBattleAck(JPPacket Packet)
    {
        JPPacketExploreRetireBattleAck PktAck = (JPPacketExploreRetireBattleAck)Packet;

        if (PktAck.m_Error != 0) return;

        // A confirmed retreat ends the current search.
        m_pExploreSearchData.eNowSeach = ExploreSearchData.eSearchType.SearchNone;
    }

    public void SendRankRecordReq(JCCallbackFunc Func,int iRankType, int iPage)
    {
        JPPacketRankRecordReq PktReq = new JPPacketRankRecordReq();
        PktReq.m_RankType = iRankType;
        PktReq.m_Page = iPage;
        this.Send(Func, PktReq, false);       
    }

    public void RecvRankRecordAck(JPPacket Packet)
    {        
        JPPacketRankRecordAck PktAck = (JPPacketRankRecordAck)Packet;
        if (PktAck.m_Error != 0) return;

        // Ranking data goes only to a RankingUI the UI manager returns; otherwise the ack is
        // discarded.
        RankingUI pUI = UIManager.Instance().GetUI("RankingUI") as RankingUI;
        if (pUI != null)
        {
            pUI.SetData(PktAck.m_RankType, PktAck.m_Page, PktAck.m_RankRecord, PktAck.m_DataCount);
        }                
    }

    public void RecvEventListAck(JPPacket Packet)
    {
        JPPacketEventListAck PktAck = (JPPacketEventListAck)Packet;
        if (PktAck.m_Error != 0) return;

        int i;
        int j;

        // Start and end dates arrive relative to now and are made absolute ticks by adding
        // GetNowTicks.
        m_EventCount = PktAck.m_EventCount;  
        for (i = 0; i < m_EventCount; i++)
        {
            m_EventData[i] = PktAck.m_EventData[i];

            m_EventData[i].m_EndDate += GetNowTicks();
            m_EventData[i].m_StartDate += GetNowTicks();

            // For an open costume sale event, each nonzero value is a billing TID whose costume
            // data is marked on sale; nothing here clears the mark.
            if (m_EventData[i].m_EventType == (int)EVENT_TYPE.SALE_ITEM_COSTUME && m_EventData[i].m_Open != 0)
            {
                for (j = 0; j < m_EventData[i].m_EventValue.Length; ++j)
                {
                    if (m_EventData[i].m_EventValue[j] == 0) continue;
                    ItemCostumeData pItemCostumeData = DataManager.Instance().GetItemCostumeDataFromBillingTID(m_EventData[i].m_EventValue[j]);
                    if (pItemCostumeData != null) pItemCostumeData.m_bSale = true;
                }
            }
        }
    }
    public void RecvDailyConnectionRewardDataAck(JPPacket Packet)
    {
        JPPacketDailyConnectionRewardDataAck PktAck = (JPPacketDailyConnectionRewardDataAck)Packet;
        if (PktAck.m_Error != 0) return;

        // The connection time is stored together with the tick it arrived at, so elapsed time can
        // be measured from m_iGetDailyConnectionTime.
        m_iDailyConnectionTime =    PktAck.m_DailyConnectionTime;
        m_iGetDailyConnectionTime = GetNowTicks();
        m_DailyConnectionFlag =     PktAck.m_DailyConnectionFlag;
    }

    public void RecvDailyConnectionRewardAck(JPPacket Packet)
    {        
        JPPacketDailyConnectionRewardAck PktAck = (JPPacketDailyConnectionRewardAck)Packet;
        if (PktAck.m_Error != 0) return;

        m_DailyConnectionFlag = PktAck.m_DailyConnectionFlag;

        // The flag is updated first; display and logging happen only when RewardUI is found.
        RewardUI pUI    = UIManager.Instance().GetUI("RewardUI") as RewardUI;
        if (pUI != null)
        {
            // A TID of 0 in the second entry means a single reward; otherwise both rewards are
            // shown and logged.
            if (PktAck.m_Data[1].m_ItemTID == 0)
            {
                pUI.SetRecvReward(PktAck.m_Data[0].m_ItemTID, PktAck.m_Data[0].m_ItemCount);
                LogManager.CustomMoneyLogAPSP(PktAck.m_Data[0].m_ItemTID, PktAck.m_Data[0].m_ItemCount, LOG_MONEY_CODE.G_CONNECT_REWARD, String.Empty);
            }
            else
            {
                pUI.SetRecvRewardTwo(PktAck.m_Data[0].m_ItemTID, PktAck.m_Data[0].m_ItemCount, PktAck.m_Data[1].m_ItemTID, PktAck.m_Data[1].m_ItemCount);
                LogManager.CustomMoneyLogAPSP(PktAck.m_Data[0].m_ItemTID, PktAck.m_Data[0].m_ItemCount, LOG_MONEY_CODE.G_CONNECT_REWARD, String.Empty);
                LogManager.CustomMoneyLogAPSP(PktAck.m_Data[1].m_ItemTID, PktAck.m_Data[1].m_ItemCount, LOG_MONEY_CODE.G_CONNECT_REWARD, String.Empty);
            }

            LogManager.m_pItemData.StartGetItem(PktAck.m_Data);
            LogManager.m_pItemData.EndGetItem(LOG_ITEM_RESULT_CODE.CONNECT_REWARD, String.Empty);
        }
    
    }

    public void SendDailyConnectionRewardReq(JCCallbackFunc Func, int iIndex)
    {
        JPPacketDailyConnectionRewardReq PktReq = new JPPacketDailyConnectionRewardReq();
        PktReq.m_ConnectionRewardIndex = iIndex;
        this.Send(Func, PktReq, false);        
    }

    public void SendEventAchievementCompleteReq(int iTID, JCCallbackFunc Func)
    {
        JPPacketEventAchievementCompleteReq PktReq = new JPPacketEventAchievementCompleteReq();
        PktReq.m_EventAchievementTID    = iTID;
        this.Send(Func, PktReq, false);
    }

    public void RecvEventAchievementCompleteAck(JPPacket Packet)
    {
        JPPacketEventAchievementCompleteAck PktAck = (JPPacketEventAchievementCompleteAck)Packet;
        if (PktAck.m_Error != 0) return;
    }

    public void RecvBillingHistoryAck(JPPacket Packet)
    {
        JPPacketBillingHistoryAck PktAck = (JPPacketBillingHistoryAck)Packet;

        if (PktAck.m_Error != 0) return;
        // Each purchase record is passed to LimitedItemManager to update limited item state.
        for(int i = 0; i < PktAck.m_DataCount; ++i)
        {
            LimitedItemManager.Instance().CheckUpdate(PktAck.m_Data[i]);
        }
    }

    public void RecvChatBlockAck(JPPacket Packet)
    {
        JPPacketChatBlockAck PktAck = (JPPacketChatBlockAck)Packet;

        // No error check: the end date is applied as a system chat sanction.
        ChatUI.SetSanctionTime(PktAck.m_EndDate, SANCTION_TYPE.SYSTEM);
    }

    public void RecvEventAck(JPPacket Packet)
    {
        JPPacketEventAck PktAck = (JPPacketEventAck)Packet;

        if (PktAck.m_Error != 0) return;

        // The event item list is rebuilt on each ack and capped at five entries.
        m_pEventItemDataList.Clear();
        for (int i = 0; i < PktAck.m_EventCount; ++i)
        {
            if (i >= 5) break;
            m_pEventItemDataList.Add(PktAck.m_EventItem[i]);
        }     
    }

    public void SendEventItemBuyReq(JCCallbackFunc Func, int iEventID, int iItemIdx)
    {
        JPPacketEventItemBuyReq PktReq = new JPPacketEventItemBuyReq();
        PktReq.m_EventID = iEventID;
        PktReq.m_ItemIdx = iItemIdx;
        this.Send(Func, PktReq, false);        
    }
}
