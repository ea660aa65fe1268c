/*
 * Handles the client side of the shop, random-box, raid, dungeon, daily-dungeon, conquest and
 * arena request/acknowledge packets. Each Send method builds one request packet, fills it from its
 * arguments or from the character dictionary, and passes it to Send along with a callback. Each
 * Recv method casts the incoming packet to its concrete type and returns early when m_Error is
 * non-zero, so cached state stays as it was on failure. On success it copies server data into
 * shared fields such as m_pRaidInfos, m_DungeonData, m_ConquestData, the reward arrays and
 * m_iEndGameScore, and turns server-relative times into absolute ones by adding GetNowTicks().
 */
using UnityEngine;

public partial class JCNetworkManager : JCNetworkSocket
{

#region : 상점

	/// <summary>
	/// Keeps only the purchased entries with a positive item count in m_ShopBuyItemData and logs
	/// each one as a purchase, tagged with the current m_eShopType.
	/// </summary>
	public void	RecvShopBuyAck( JPPacket Packet )
	{
		JPPacketShopBuyAck kPacket = (JPPacketShopBuyAck)Packet;

		// 이곳으로 들어왔다는건 아이템 구입에 성공했다는 거이다
		m_ShopBuyItemData  = null;

		// m_ShopBuyItemData is already null at this point, so an error reply leaves no earlier
		// purchase behind for callers to read.
		if( kPacket.m_Error != 0 )
			return;

		// First pass records the packet positions of entries with a positive count. For example,
		// counts [2, 0, 1] give iTmpIndex [0, 2] and iItemCount 2.
		int iItemCount = 0;
		int[] iTmpIndex = new int[kPacket.m_DataCount];
		for( int iCur = 0; iCur < kPacket.m_DataCount; iCur++ )
		{
			if(kPacket.m_Data[iCur].m_ItemCount > 0)
			{

				iTmpIndex[iItemCount] = iCur;
				iItemCount++;
			}
		}
		
		// The array is sized to the kept entries only, so it holds no zero-count gaps. If every
		// count is zero, the field stays null.
		if( iItemCount > 0 )
		{
			m_ShopBuyItemData = new ITEM_BASE_DATA[iItemCount];
			for( int iCur = 0; iCur < m_ShopBuyItemData.Length; iCur++ )
			{
				m_ShopBuyItemData[ iCur ] = kPacket.m_Data[ iTmpIndex[iCur] ];	
				LogManager.m_pItemData.StartGetItem( m_ShopBuyItemData );

				string strLogDetail = string.Empty;

				// Any shop type not listed here leaves the log detail as an empty string.
				switch( m_eShopType )
				{			
				case EShopType.EShopType_Lobby:
					strLogDetail = LOG_ITEM_RESULT_DETAIL.BUY_ITEM_SHOP;
					break;
				case EShopType.EShopType_Guild:
					strLogDetail = LOG_ITEM_RESULT_DETAIL.BUY_ITEM_GUILD;
					break;
				case EShopType.EShopType_Conquest:
					strLogDetail = LOG_ITEM_RESULT_DETAIL.BUY_ITEM_CONQUEST;
					break;
				case EShopType.EShopType_Raid:
					strLogDetail = LOG_ITEM_RESULT_DETAIL.BUY_ITEM_RAID;
					break;
				case EShopType.EShopType_Arena:
					strLogDetail = LOG_ITEM_RESULT_DETAIL.BUY_ITEM_ARENA;
					break;
				}
				

				LogManager.m_pItemData.EndGetItem( LOG_ITEM_RESULT_CODE.BUY_ITEM, strLogDetail );
				
			}
		}
	}

	/// <summary>
	/// The shop type goes on the wire as a byte, so the enum values must fit in 0–255.
	/// </summary>
	public void	SendShopRefreshReq( JCCallbackFunc Func, EShopType Type )
	{
		
		JPPacketShopRefreshReq kPacket = new JPPacketShopRefreshReq();
		
		kPacket.m_ShopType = (byte)Type;
		
		Send( Func, kPacket );

	}

	public void	RecvShopRefreshAck( JPPacket Packet )
	{
		JPPacketShopRefreshAck kPacket = (JPPacketShopRefreshAck)Packet;
		if( kPacket.m_Error != 0 )
			return;
	}

#endregion

#region : 레이드
	/// <summary>
	/// The server sends remaining durations, and adding the current ticks turns them into absolute
	/// deadlines that can be compared with GetNowTicks() later.
	/// </summary>
	public void RecvRandomBoxDataAck( JPPacket Packet )
	{
		JPPacketRandomBoxDataAck kPacket = (JPPacketRandomBoxDataAck)Packet;
		if( kPacket.m_Error != 0 )
			return;

		m_RandomBoxInfo.m_RandomBoxNormalTime = GetNowTicks() + kPacket.m_RandomBoxNormalTime;
		m_RandomBoxInfo.m_RandomBoxNormalCount = kPacket.m_RandomBoxNormalCount;
		m_RandomBoxInfo.m_RandomBoxPremiumTime = GetNowTicks() + kPacket.m_RandomBoxPremiumTime;
	}

	/// <summary>
	/// Both enums are narrowed to bytes for the packet.
	/// </summary>
	public void SendRandomBoxBuyReq( JCCallbackFunc Func, ERandomBoxType eBoxType, EOpenType eOpenType )
	{

		JPPacketRandomBoxBuyReq kPacket = new JPPacketRandomBoxBuyReq();
		kPacket.m_RandomBoxType = (byte)eBoxType;
		kPacket.m_OpenType = (byte)eOpenType;
		Send( Func, kPacket );
	}

	public void RecvRandomBoxBuyAck( JPPacket Packet )
	{
		JPPacketRandomBoxBuyAck kPacket = (JPPacketRandomBoxBuyAck)Packet;
		if( kPacket.m_Error != 0 )
			return;

		// The item counts reach the UI only when a UI registered as "GotchaUI" exists and really
		// is a GotchaUI. Otherwise the update is skipped without error.
		UIBase pUI = UIManager.Instance().GetUI( "GotchaUI" );

		if( pUI != null )
		{
			GotchaUI pUse = pUI as GotchaUI;

			if( pUse != null )
			{
				pUse.SetItemCount( kPacket );
			}
		}

		// Entries with item TID 0 are empty and are skipped. Every other entry triggers a
		// Start/End logging pair tagged as a gacha result.
		for( int iCur = 0; iCur < kPacket.m_Data.Length; iCur++ )
		{
			if( kPacket.m_Data[ iCur ].m_ItemTID == 0 )
				continue;
			
			LogManager.m_pItemData.StartGetItem(kPacket.m_Data);
			LogManager.m_pItemData.EndGetItem( LOG_ITEM_RESULT_CODE.GACHA, string.Empty );
		}

	}

	//오픈된 레이드 갯수
	public int GetOpenRaidCount()
	{
		// Counts how many of the five raid slots are filled with a raid TID above zero. Null slots
		// and slots with TID 0 do not count.
		int iCount = 0;

		for( int iCur=0;iCur<5;iCur++)
		{
			//오픈되어있는 레이드 갯수
			if( m_pRaidInfos[iCur] != null && m_pRaidInfos[iCur].pData.m_RaidTID > 0 )
				iCount++;
		}

		return iCount;
	}

	/// <summary>
	/// Posts a chat notice when a raid's open state changes between two snapshots of the same raid.
	/// It does nothing when the TIDs differ or no RaidInfo exists for the TID.
	/// </summary>
	private void SetRaidChatInfo(RAID_DATA pPrvRaidData, RAID_DATA pNowRaidData)
	{
		if (pPrvRaidData.m_RaidTID != pNowRaidData.m_RaidTID)
		{
			return;
		}

		string strDesc = null;
		string strChat = null;

		RaidInfo pRaidInfo = DataManager.Instance().GetRaidInfo(pNowRaidData.m_RaidTID);

		if (pRaidInfo == null)
		{
			return;
		}


		// An m_OpenType of 0 in the previous snapshot never triggers a notice. Otherwise a change
		// into 1, 3 or 2 picks the open, close-success or close-failure text, and the first
		// matching branch wins. For example, previous 1 and now 3 gives "ChatUI_InfoRaidClose_01",
		// while previous 3 and now 3 gives nothing.
		if (pPrvRaidData.m_OpenType != 0 && pPrvRaidData.m_OpenType != 1 && pNowRaidData.m_OpenType == 1)
		{
			//오픈
			strDesc = DataManager.Instance().GetGameText("ChatUI_InfoRaidOpen");
		}
		else if (pPrvRaidData.m_OpenType != 0 && pPrvRaidData.m_OpenType != 3 && pNowRaidData.m_OpenType == 3)
		{
			//종료(성공)
			strDesc = DataManager.Instance().GetGameText("ChatUI_InfoRaidClose_01");
		}
		else if (pPrvRaidData.m_OpenType != 0 && pPrvRaidData.m_OpenType != 2 && pNowRaidData.m_OpenType == 2)
		{
			//종료(실패)
			strDesc = DataManager.Instance().GetGameText("ChatUI_InfoRaidClose_02");
		}

		if (!string.IsNullOrEmpty(strDesc))
		{
			// The game text is treated as a format string, with the raid name filling placeholder
			// {0}.
			strChat = string.Format(strDesc, pRaidInfo.m_RaidName);

			if (!string.IsNullOrEmpty(strChat))
				ChatUI.AddChatInfo(0, null, strChat, EChatType.EChatType_GetItem, ECHARTUI.ENORMAL);
		}
	}

	/// <summary>
	/// Updates the five raid slots from the list reply. Slots whose incoming TID is 0 keep their
	/// old contents and are not cleared.
	/// </summary>
	public void RecvRaidListAck( JPPacket Packet )
	{
		JPPacketRaidListAck kPacket = (JPPacketRaidListAck)Packet;
		if( kPacket.m_Error != 0 )
			return;

		for( int iCur=0;iCur<5;iCur++)
		{
			if( kPacket.m_Data[ iCur ].m_RaidTID > 0 )
			{
				// A newly created slot has no previous data to compare, so the chat notice is only
				// tried for slots that already existed. It must run before pData is overwritten on
				// the next line.
				if( m_pRaidInfos[ iCur ] == null )
					m_pRaidInfos[ iCur ] = new JCRaid();
				else
					SetRaidChatInfo(m_pRaidInfos[iCur].pData, kPacket.m_Data[iCur]);

				m_pRaidInfos[ iCur ].pData = kPacket.m_Data[ iCur ];
				// CloseTime arrives as a remaining duration and is stored as an absolute tick
				// value.
				m_pRaidInfos[ iCur ].pData.m_CloseTime += GetNowTicks();
			}
		}
	}

	/// <summary>
	/// Sends only the raid TID, and the callback passed in receives the reply.
	/// </summary>
	public void SendRaidRefreshlReq( JCCallbackFunc Func, int iID  )
	{
		
		JPPacketRaidRefreshReq kPacket = new JPPacketRaidRefreshReq();
		kPacket.m_RaidTID = iID;
		Send( Func, kPacket );
	}

	public void RecvRaidRefreshlReq( JPPacket Packet )
	{
	}

	/// <summary>
	/// Ends the current raid battle early when the server data shows it is over. This runs only in
	/// the game scene, with a battle manager present, on a raid-type stage.
	/// </summary>
	public void	CheckRaidGameEnd()
	{
		if( ! SceneManager.Instance().IsNowScene( SceneType.EScene_Game ) )
			return;
		
		GameScene pScene = SceneManager.Instance().GetScene(  SceneType.EScene_Game  ) as GameScene;
		if( pScene == null )
			return;
		
		int i = 0;
		
		if( pScene.m_pBattleMgr != null && DataManager.Instance().IsRaidType( pScene.GetNowStageType()  ) )
		{
			for(i=0;i<5;i++)
			{
				// The slot for the raid being played is found by matching m_StageID, which
				// SendRaidStartReq sets. The battle ends when the server's spawn index no longer
				// matches m_iRaidSpawnIndex, or when the open type is 4.
				if(  m_pRaidInfos[ i ] != null
				   && m_pRaidInfos[ i ].pData.m_RaidTID == m_StageID )
				{
					//전투중에 종료 되었다면...
					if( m_pRaidInfos[ i ].pData.m_SpawnIndex != m_iRaidSpawnIndex || m_pRaidInfos[ i ].pData.m_OpenType == 4)
					{
						pScene.EndRaidGameUnusal();
						
					}
				}
			}
		}		
	}
	
	/// <summary>
	/// Stores the player's own damage, rank percent and top rank for one raid slot.
	/// </summary>
	public void RecvRaidPlayerDataAck( JPPacket Packet )
	{
		JPPacketRaidPlayerDataAck kPacket = (JPPacketRaidPlayerDataAck)Packet;
		if( kPacket.m_Error != 0 )
			return;

		// The raid TID doubles as the slot index here. Values outside 0–4 are ignored, and the
		// slot is expected to exist already, for example created by RecvRaidDataAck.
		int iLv = kPacket.m_RaidTID;
		if( iLv < 0 || iLv >= 5 )
			return;

		m_pRaidInfos[ iLv ].m_MyDamage = kPacket.m_Damage;
		m_pRaidInfos[ iLv ].m_MyDamagePercent = kPacket.m_RankPercent;
		m_pRaidInfos[ iLv ].m_MyTopRank = kPacket.m_TopRank;
	}

	/// <summary>
	/// Refreshes one raid slot's data and rankings from a detail reply, then checks whether a
	/// running raid battle must end.
	/// </summary>
	public void RecvRaidDetailAck( JPPacket Packet )
	{
		JPPacketRaidDetailAck kPacket = (JPPacketRaidDetailAck)Packet;
		if( kPacket.m_Error != 0 )
			return;

		int iLv = kPacket.m_RaidData.m_RaidTID;
		if( iLv < 0 || iLv >= 5 )
			return;

		// The comparison must use the old pData before Set overwrites it, or no open/close notice
		// could ever be detected.
		SetRaidChatInfo(m_pRaidInfos[iLv].pData, kPacket.m_RaidData);

		m_pRaidInfos[ iLv ].pData.Set( kPacket.m_RaidData );
		m_pRaidInfos[ iLv ].pData.m_CloseTime += GetNowTicks();

		// The copy length comes from the local ranking array, so the packet must carry at least
		// that many ranking entries.
		for(int iCur=0;iCur<m_pRaidInfos[ iLv ].m_RankingData.Length;iCur++)
		{
			m_pRaidInfos[ iLv ].m_RankingData[ iCur ].Set( kPacket.m_RankingData[ iCur ] );
		}
		
		CheckRaidGameEnd();
	}

	/// <summary>
	/// Fills play counts, limits, times and recharge counts for all five slots, creating any slot
	/// that is still null. This makes it the one handler here that guarantees every slot is
	/// non-null.
	/// </summary>
	public void RecvRaidDataAck( JPPacket Packet )
	{
		JPPacketRaidDataAck kPacket = (JPPacketRaidDataAck)Packet;
		if( kPacket.m_Error != 0 )
			return;
		
		for( int iCur=0;iCur<5;iCur++)
		{
			if( m_pRaidInfos[ iCur ] == null )
			{
				m_pRaidInfos[ iCur ] = new JCRaid();
			}

			m_pRaidInfos[ iCur ].m_RaidPlayCount = kPacket.m_RaidPlayCount[ iCur ];
			// The per-raid maximum comes from game data looked up by slot index. When no data
			// exists, the previous maximum is kept.
			RaidInfo pRaid = DataManager.Instance().GetRaidInfo(iCur);

			if( pRaid != null )
				m_pRaidInfos[ iCur ].m_RaidPlayCountMax = pRaid.m_PlayCountMax;


			
			
			// Play time is converted from a server-relative duration to absolute ticks, in the
			// same way as CloseTime.
			m_pRaidInfos[ iCur ].m_RaidPlayTime = kPacket.m_RaidPlayTime[ iCur ] + GetNowTicks();
			m_pRaidInfos[ iCur ].m_RaidRechargeCount = kPacket.m_RaidRechargeCount[ iCur ];
		}

		CheckRaidGameEnd();
	}

	public void SendRaidEnterReq( JCCallbackFunc Func,int iTID )
	{
		JPPacketRaidEnterReq kPacket = new JPPacketRaidEnterReq();
		kPacket.m_RaidTID = iTID;

		Send( Func, kPacket );
	}
	
	public void RecvRaidEnterAck( JPPacket Packet )
	{
		JPPacketRaidEnterAck kPacket = (JPPacketRaidEnterAck)Packet;
		if( kPacket.m_Error != 0 )
			return;

	}

	public void SendRaidTimeResetReq( JCCallbackFunc Func,int iTID )
	{
		JPPacketRaidTimeResetReq kPacket = new JPPacketRaidTimeResetReq();
		kPacket.m_RaidTID = iTID;
		
		Send( Func, kPacket );
	}
	
	public void RecvRaidTimeResetAck( JPPacket Packet )
	{
		JPPacketRaidTimeResetAck kPacket = (JPPacketRaidTimeResetAck)Packet;
		if( kPacket.m_Error != 0 )
			return;
		
	}

	public void SendRaidRechargeReq( JCCallbackFunc Func,int iTID )
	{
		JPPacketRaidRechargeReq kPacket = new JPPacketRaidRechargeReq();
		kPacket.m_RaidTID = iTID;
		
		Send( Func, kPacket );
	}
	
	public void RecvRaidRechargeAck( JPPacket Packet )
	{
		JPPacketRaidRechargeAck kPacket = (JPPacketRaidRechargeAck)Packet;
		if( kPacket.m_Error != 0 )
			return;
		
	}

	/// <summary>
	/// Sends the raid party as TIDs placed by 1-based slot position. Non-raid slot types return
	/// without sending anything.
	/// </summary>
	public void SendRaidSlotReq( JCCallbackFunc Func, EPlaySlotType eRaidType  )
	{
		if( DataManager.Instance().IsRaidType( eRaidType ) == false )
			return;

		JPPacketRaidSlotReq kPacket = new JPPacketRaidSlotReq();
		kPacket.m_PlaySlotType = (int ) eRaidType;
		
		int iSlot = 0;
		
		foreach( JCItemCharacter pChar in m_ItemCharacterDic.Values )
		{
			iSlot = pChar.m_PlaySlot[  (int ) eRaidType ];
			if( iSlot == 0 )
				continue;
			
			// A slot value of 0 means the character is not placed, and positions beyond 8 are
			// dropped. For example, m_PlaySlot[type] = 3 writes the TID to m_RaidSlot[2]. When two
			// characters share a position, the one visited later in the dictionary wins.
			if( iSlot - 1 >= 8 )
				continue;
			
			kPacket.m_RaidSlot[  iSlot - 1 ] = pChar.m_TID;
			
		}
		Send( Func, kPacket );

	}
	
	public void RecvRaidSlotAck( JPPacket Packet )
	{
		JPPacketRaidSlotAck kPacket = (JPPacketRaidSlotAck)Packet;
		if( kPacket.m_Error != 0 )
			return;
		
	}

	//레이드시작
	public void SendRaidStartReq( int iTID, JCCallbackFunc Func )
	{		
		JPPacketRaidStartReq kPacket = new JPPacketRaidStartReq();
		kPacket.m_RaidTID = iTID;
		// The raid TID is remembered as the current stage before sending, so CheckRaidGameEnd can
		// match it. It is narrowed to short.
		m_StageID = (short) iTID;
		Send( Func, kPacket );
	}
	
	public void RecvRaidStartAck( JPPacket Packet )
	{
		JPPacketRaidStartAck kPacket = (JPPacketRaidStartAck)Packet;
		if( kPacket.m_Error != 0 )
			return;
	}
	
	//레이드종료
	public void	SendRaidEndReq( JCCallbackFunc Func )
	{
		JPPacketRaidEndReq kPacket = new JPPacketRaidEndReq();
		
		Send( Func, kPacket  );
	}
	
	public void RecvRaidEndAck( JPPacket Packet )
	{
		JPPacketRaidEndAck kPacket = (JPPacketRaidEndAck)Packet;
		if( kPacket.m_Error != 0 )
			return;
		// For raids, the damage dealt is what becomes the end-of-game score.
		m_iEndGameScore = kPacket.m_Damage;
	}
#endregion

#region : 던전
	/// <summary>
	/// Copies the state and play count for five dungeons and converts their change and play times
	/// to absolute ticks.
	/// </summary>
	public void RecvDungeonDataAck( JPPacket Packet )
	{
		JPPacketDungeonDataAck kPacket = (JPPacketDungeonDataAck)Packet;
		
		if( kPacket.m_Error != 0 )
			return;
		
		for( int i=0;i<5;i++)
		{
			m_DungeonData.m_DungeonChangeTime[ i ] = GetNowTicks() +  kPacket.m_DungeonChangeTime[ i ];
			m_DungeonData.m_DungeonState[ i ] = kPacket.m_DungeonState[ i ];
			m_DungeonData.m_DungeonPlayCount[ i ] = kPacket.m_DungeonPlayCount[ i ];
			
			m_DungeonData.m_DungeonPlayTime[ i ] = GetNowTicks() +  kPacket.m_DungeonPlayTime[ i ];

		}

	}

	public void SendDungeonEnterReq( JCCallbackFunc Func )
	{
		
		JPPacketDungeonEnterReq kPacket = new JPPacketDungeonEnterReq();

		Send( Func, kPacket );
	}
	
	public void RecvDungeonEnterAck( JPPacket Packet )
	{
		JPPacketDungeonEnterAck kPacket = (JPPacketDungeonEnterAck)Packet;

		if( kPacket.m_Error != 0 )
			return;
		
	}

	/// <summary>
	/// Works like SendRaidSlotReq, but only positions 1–5 are sent. Any characters placed at higher
	/// positions are left out.
	/// </summary>
	public void SendDungeonSlotReq( JCCallbackFunc Func, EPlaySlotType Type )
	{
		
		JPPacketDungeonSlotReq kPacket = new JPPacketDungeonSlotReq();
		kPacket.m_PlaySlotType = (int ) Type;
		
		int iSlot = 0;
		
		
		foreach( JCItemCharacter pChar in m_ItemCharacterDic.Values )
		{
			iSlot = pChar.m_PlaySlot[  (int ) Type ];
			
			if( iSlot == 0 )
				continue;
			
			if( iSlot - 1 >= 5 )
				continue;
			
			kPacket.m_Slot[  iSlot - 1 ] = pChar.m_TID;
			
		}
		
		Send( Func, kPacket );
		
	}
	
	public void RecvDungeonSlotAck( JPPacket Packet )
	{
		JPPacketDungeonSlotAck kPacket = (JPPacketDungeonSlotAck)Packet;
				
		if( kPacket.m_Error != 0 )
			return;
		
	}

	//던전시작
	public void SendDungeonStartReq( int iTID, JCCallbackFunc Func  )
	{
		
		JPPacketDungeonStartReq kPacket = new JPPacketDungeonStartReq();
		kPacket.m_DungeonTID = iTID;
		
		Send( Func, kPacket );
		
		// The selected stage is set right after the request is sent, not when the reply arrives.
		SetSelStage( iTID );
	}

	/// <summary>
	/// Rebuilds the reward summary from m_RandomReward and then m_FixedReward. It resets the
	/// counters first, so repeated calls do not add up.
	/// </summary>
	public void	RewardFilter()
	{
		m_iMaxRandomRewardCount = 0;
		m_iPayRewardCount = 0;
		m_iRewardGold = 0;

		for( int i=0;i<50;i++ )
		{
			if( Instance.m_RandomReward[i].m_ItemTID == 0 )
				continue;

			// TIDs 2000–2012 inclusive never enter the item list. Among them, only TID 2004 adds
			// its count to m_iRewardGold, and the rest are dropped.
			if (Instance.m_RandomReward[i].m_ItemTID >= 2000 && Instance.m_RandomReward[i].m_ItemTID <= 2012)
			{
				if (Instance.m_RandomReward[i].m_ItemTID == 2004)
				{
					m_iRewardGold += m_RandomReward[i].m_ItemCount;
				}
			}
			else
			{
				// Remaining rewards are appended in order, and m_iMaxRandomRewardCount serves as
				// both write index and final count.
				m_iRewardItemID[m_iMaxRandomRewardCount] = m_RandomReward[i].m_ItemTID;
				m_iRewardItemCount[m_iMaxRandomRewardCount] = m_RandomReward[i].m_ItemCount;
				m_iMaxRandomRewardCount++;
			}

		}
		
		// The fixed rewards continue from the same counter, so they follow the random ones. For
		// example, random [2004×100, 5001×2] and fixed [2001×5, 5002×1] give gold 100 and items
		// [5001×2, 5002×1] with a count of 2.
		for( int i=0;i<50;i++ )
		{		
			if(Instance.m_FixedReward[i].m_ItemTID == 0 )
				continue;

			if (Instance.m_FixedReward[i].m_ItemTID >= 2000 && Instance.m_FixedReward[i].m_ItemTID <= 2012)
			{
				if (Instance.m_FixedReward[i].m_ItemTID == 2004)
				{
					m_iRewardGold += m_FixedReward[i].m_ItemCount;
				}
			}
			else
			{
				m_iRewardItemID[m_iMaxRandomRewardCount] = m_FixedReward[i].m_ItemTID;
				m_iRewardItemCount[m_iMaxRandomRewardCount] = m_FixedReward[i].m_ItemCount;
				m_iMaxRandomRewardCount++;
			}
		}
	}

	/// <summary>
	/// Stores the 50 random and 50 fixed rewards announced at dungeon start.
	/// </summary>
	public void RecvDungeonStartAck( JPPacket Packet )
	{
		JPPacketDungeonStartAck kPacket = (JPPacketDungeonStartAck)Packet;
		
		if( kPacket.m_Error != 0 )
			return;

		for( int i=0;i<50;i++)
		{
			m_RandomReward[ i ] = kPacket.m_RandomReward[i];
			m_FixedReward[ i ] = kPacket.m_FixedReward[ i ];
		}
			
		// The filter reads the shared reward arrays, so it must run after the copy above.
		RewardFilter();
	}

	//던전종료
	public void	SendDungeonEndReq( JCCallbackFunc Func )
	{
		JPPacketDungeonEndReq kPacket = new JPPacketDungeonEndReq();
		
		Send( Func, kPacket );
	}
	
	/// <summary>
	/// On dungeon end, records the score and logs the rewards stored at start. Nothing is taken
	/// from this reply except the score.
	/// </summary>
	public void RecvDungeonEndAck( JPPacket Packet )
	{
		JPPacketDungeonEndAck kPacket = (JPPacketDungeonEndAck)Packet;
		
		if( kPacket.m_Error != 0 )
			return;
		
		m_iEndGameScore = kPacket.m_Score;

		// All 50 slots of both arrays are passed to the money log, including empty TID-0 entries.
		for( int iCur = 0; iCur < 50; iCur++ )
		{
			LogManager.CustomMoneyLogAPSP( m_RandomReward[ iCur ].m_ItemTID, m_RandomReward[ iCur ].m_ItemCount, LOG_MONEY_CODE.G_GAME_PLAY, LOG_MONEY_DETAIL.DUNGEON );
			LogManager.CustomMoneyLogAPSP( m_FixedReward[ iCur ].m_ItemTID, m_FixedReward[ iCur ].m_ItemCount, LOG_MONEY_CODE.G_GAME_PLAY, LOG_MONEY_DETAIL.DUNGEON );
		}

		// Each Start/End pair logs one reward array, random rewards first, then fixed.
		LogManager.m_pItemData.StartGetItem(m_RandomReward);
		LogManager.m_pItemData.EndGetItem( LOG_ITEM_RESULT_CODE.GAME_PLAY_REWARD, LOG_ITEM_RESULT_DETAIL.GAME_PLAY_REWARD_DUNGEON );
		LogManager.m_pItemData.StartGetItem(m_FixedReward);
		LogManager.m_pItemData.EndGetItem( LOG_ITEM_RESULT_CODE.GAME_PLAY_REWARD, LOG_ITEM_RESULT_DETAIL.GAME_PLAY_REWARD_DUNGEON );
		
	}

#endregion

#region : Opal
	/// <summary>
	/// Like RecvDungeonDataAck, but it keeps only change times and states per dungeon.
	/// </summary>
	public void RecvDailyDungeonDataAck( JPPacket Packet )
	{
		JPPacketDailyDungeonDataAck kPacket = (JPPacketDailyDungeonDataAck)Packet;
		
		if( kPacket.m_Error != 0 )
			return;
		
		for( int i=0;i<5;i++)
		{
			m_DailyDungeonData.m_DailyDungeonChangeTime[ i ] = GetNowTicks() +  kPacket.m_DailyDungeonChangeTime[ i ];
			m_DailyDungeonData.m_DailyDungeonState[ i ] = kPacket.m_DailyDungeonState[ i ];
		}

		// The play count here is a single value, not one per dungeon.
		m_DailyDungeonData.m_DailyDungeonPlayCount = kPacket.m_DailyDungeonPlayCount;
		
	}
	
	public void SendDailyDungeonEnterReq( JCCallbackFunc Func )
	{
		
		JPPacketDailyDungeonEnterReq kPacket = new JPPacketDailyDungeonEnterReq();
		
		Send( Func, kPacket );
	}
	
	public void RecvDailyDungeonEnterAck( JPPacket Packet )
	{
		JPPacketDailyDungeonEnterAck kPacket = (JPPacketDailyDungeonEnterAck)Packet;
		
		if( kPacket.m_Error != 0 )
			return;
		
	}
	
	/// <summary>
	/// The same slot filling as SendDungeonSlotReq: positions 1–5 only, and 0 means not placed.
	/// </summary>
	public void SendDailyDungeonSlotReq( JCCallbackFunc Func, EPlaySlotType Type )
	{
		
		JPPacketDailyDungeonSlotReq kPacket = new JPPacketDailyDungeonSlotReq();
		kPacket.m_PlaySlotType = (int ) Type;
		
		int iSlot = 0;

		foreach( JCItemCharacter pChar in m_ItemCharacterDic.Values )
		{
			iSlot = pChar.m_PlaySlot[  (int ) Type ];
			
			if( iSlot == 0 )
				continue;
			
			if( iSlot - 1 >= 5 )
				continue;
			
			kPacket.m_Slot[  iSlot - 1 ] = pChar.m_TID;
			
		}
		Send( Func, kPacket );
		
	}
	
	public void RecvDailyDungeonSlotAck( JPPacket Packet )
	{
		JPPacketDailyDungeonSlotAck kPacket = (JPPacketDailyDungeonSlotAck)Packet;
		
		if( kPacket.m_Error != 0 )
			return;
		
	}
	
	//던전시작
	public void SendDailyDungeonStartReq( int iTID, JCCallbackFunc Func )
	{
		
		JPPacketDailyDungeonStartReq kPacket = new JPPacketDailyDungeonStartReq();
		kPacket.m_DailyDungeonTID = iTID;
		
		Send( Func, kPacket );
		
		// As with the normal dungeon, the stage is selected right after sending.
		SetSelStage( iTID );
	}
	
	/// <summary>
	/// Shares m_RandomReward, m_FixedReward and RewardFilter with the normal dungeon, so a start
	/// reply from either mode replaces the other's rewards.
	/// </summary>
	public void RecvDailyDungeonStartAck( JPPacket Packet )
	{
		JPPacketDailyDungeonStartAck kPacket = (JPPacketDailyDungeonStartAck)Packet;
		
		if( kPacket.m_Error != 0 )
			return;
		
		for( int i=0;i<50;i++)
		{
			m_RandomReward[ i ] = kPacket.m_RandomReward[i];
			m_FixedReward[ i ] = kPacket.m_FixedReward[ i ];
		}
		
		RewardFilter();
	}
	
	//던전종료
	public void	SendDailyDungeonEndReq( JCCallbackFunc Func )
	{
		JPPacketDailyDungeonEndReq kPacket = new JPPacketDailyDungeonEndReq();
		
		Send( Func, kPacket );
	}
	
	/// <summary>
	/// The same flow as RecvDungeonEndAck, but the money and item logs are tagged with the
	/// daily/OPAL details.
	/// </summary>
	public void RecvDailyDungeonEndAck( JPPacket Packet )
	{
		JPPacketDailyDungeonEndAck kPacket = (JPPacketDailyDungeonEndAck)Packet;
		
		if( kPacket.m_Error != 0 )
			return;
		
		m_iEndGameScore = kPacket.m_Score;
		
		for( int iCur = 0; iCur < 50; iCur++ )
		{
			LogManager.CustomMoneyLogAPSP( m_RandomReward[ iCur ].m_ItemTID, m_RandomReward[ iCur ].m_ItemCount, LOG_MONEY_CODE.G_GAME_PLAY, LOG_MONEY_DETAIL.OPAL );
			LogManager.CustomMoneyLogAPSP( m_FixedReward[ iCur ].m_ItemTID, m_FixedReward[ iCur ].m_ItemCount, LOG_MONEY_CODE.G_GAME_PLAY, LOG_MONEY_DETAIL.OPAL );
		}

		LogManager.m_pItemData.StartGetItem(m_RandomReward);
		LogManager.m_pItemData.EndGetItem( LOG_ITEM_RESULT_CODE.GAME_PLAY_REWARD, LOG_ITEM_RESULT_DETAIL.GAME_PLAY_REWARD_DAILY );
		LogManager.m_pItemData.StartGetItem(m_FixedReward);
		LogManager.m_pItemData.EndGetItem( LOG_ITEM_RESULT_CODE.GAME_PLAY_REWARD, LOG_ITEM_RESULT_DETAIL.GAME_PLAY_REWARD_DAILY );
		
	}
#endregion

#region : 정복전
	/// <summary>
	/// Replaces the cached conquest state with the server's data and snapshots the player's
	/// currencies and energy as they are at this moment.
	/// </summary>
	public void RecvConquestDataAck( JPPacket Packet )
	{
		JPPacketConquestDataAck kPacket = (JPPacketConquestDataAck)Packet;
		if( kPacket.m_Error != 0 )
			return;
		
		m_ConquestData.m_ConquestTID = kPacket.m_ConquestTID;
		m_ConquestData.m_ConquestRefreshCount = kPacket.m_ConquestResetCount;
		
		m_ConquestData.m_RaidPlayCount = kPacket.m_ConquestRaidPlayCount;
		m_ConquestData.m_RaidBestDamage = kPacket.m_ConquestRaidBestDamage;
		m_ConquestData.m_RaidDamage = kPacket.m_ConquestRaidDamage;
		m_ConquestData.m_RaidResetTime = kPacket.m_ResetTime;
		
		// The top bar shows these while the tower is up: the player's own values.
		m_ConquestData.iGamePoint = GameMoney.Instance().GamePoint;
		m_ConquestData.iCashPoint = GameMoney.Instance().CashPoint;
		m_ConquestData.iSocialPoint = m_SocialPoint;
		m_ConquestData.iEnergyPoint = GetEnergy();
		
		// The ranking array is reallocated to the packet's length on every reply, so the old
		// rankings never linger.
		m_ConquestData.m_RaidRank = new CONQUEST_RANKING_DATA[ kPacket.m_RankingData.Length ];
		for( int i = 0; i < kPacket.m_RankingData.Length; i++ )
		{
			m_ConquestData.m_RaidRank[ i ].Set( kPacket.m_RankingData[ i ] );
		}
		// Exactly 10 enemy HP and SP values are copied, so both packet arrays must hold at least
		// 10.
		for( int i = 0; i < 10; i++ )
		{
			m_ConquestData.m_ConquestEnemyHP[ i ] = kPacket.m_ConquestEnemyHP[ i ];
			m_ConquestData.m_ConquestEnemySP[ i ] = kPacket.m_ConquestEnemySP[ i ];
		}
	}

	public void SendConquestRaidRankerReq( JCCallbackFunc Func )
	{
		JPPacketConquestRaidRankerReq kPacket = new JPPacketConquestRaidRankerReq();
		Send( Func, kPacket );
	}

	public void SendConquestEnterReq( JCCallbackFunc Func )
	{
		JPPacketConquestEnterReq kPacket = new JPPacketConquestEnterReq();
		Send( Func, kPacket );
	}
	
	public void RecvConquestEnterAck( JPPacket Packet )
	{
		JPPacketConquestEnterAck kPacket = (JPPacketConquestEnterAck)Packet;
		
		if( kPacket.m_Error != 0 )
			return;
		
	}

	/// <summary>
	/// Sends the chosen friend's account UID. The UID the server echoes back is what gets stored.
	/// </summary>
	public void SendConquestRaidStartReq( JCCallbackFunc Func, long FriendAccountUID )
	{
		JPPacketConquestRaidStartReq kPacket = new JPPacketConquestRaidStartReq();
		kPacket.m_FriendAccountUID = FriendAccountUID;
		Send( Func, kPacket );
	}
	
	public void RecvConquestRaidStartAck( JPPacket Packet )
	{
		JPPacketConquestRaidStartAck kPacket = (JPPacketConquestRaidStartAck)Packet;
		
		if( kPacket.m_Error != 0 )
			return;
		
		// The UID comes from the reply, so it is only stored when the start succeeds.
		m_FriendAccountUID = kPacket.m_FriendAccountUID;
		
	}

	/// <summary>
	/// Builds the conquest party from play-slot index 8, keeping positions 1–8. The callback may be
	/// null.
	/// </summary>
	public void SendConquestSlotReq( JCCallbackFunc Func = null )
	{
		
		JPPacketConquestSlotReq kPacket = new JPPacketConquestSlotReq();
		
		int iSlot = 0;
		
		foreach( JCItemCharacter pChar in m_ItemCharacterDic.Values )
		{
			iSlot = pChar.m_PlaySlot[  8 ];
			
			if( iSlot == 0 )
				continue;
			
			if( iSlot - 1 >= 8 )
				continue;
			
			kPacket.m_Slot[  iSlot - 1 ] = pChar.m_TID;
			
		}
		
		Send( Func, kPacket );
		
	}
	
	public void SendConquestRaidSlotReq( JCCallbackFunc Func )
	{
		
		JPPacketConquestRaidSlotReq kPacket = new JPPacketConquestRaidSlotReq();

		int iSlot = 0;
		
		foreach( JCItemCharacter pChar in m_ItemCharacterDic.Values )
		{
			// Uses play-slot index 24 with positions 1–5 for the conquest raid party.
			iSlot = pChar.m_PlaySlot[  24 ];
			
			if( iSlot == 0 )
				continue;
			
			if( iSlot - 1 >= 5 )
				continue;
			
			kPacket.m_Slot[  iSlot - 1 ] = pChar.m_TID;
			
		}
		Send( Func, kPacket );
		
	}

	//정복전 시작
	public void SendConquestStartReq( JCCallbackFunc Func  )
	{
		
		JPPacketConquestStartReq kPacket = new JPPacketConquestStartReq();
		
		Send( Func, kPacket );
	}
	
	public void RecvConquestStartAck( JPPacket Packet )
	{
		JPPacketConquestStartAck kPacket = (JPPacketConquestStartAck)Packet;
		
		if( kPacket.m_Error != 0 )
			return;
		
		
		// This is the only place here that sets this flag. The handler does nothing else.
		m_ConquestData.m_bReplayConquest = true;
	}

	//정복전종료
	public void	SendConquestEndReq( JCCallbackFunc Func )
	{
		JPPacketConquestEndReq kPacket = new JPPacketConquestEndReq();
		
		Send( Func, kPacket );
	}
	
	/// <summary>
	/// Stores the score and reward list, collects the characters unlocked by this result, and logs
	/// every reward.
	/// </summary>
	public void RecvConquestEndAck( JPPacket Packet )
	{
		JPPacketConquestEndAck kPacket = (JPPacketConquestEndAck)Packet;
		
		if( kPacket.m_Error != 0 )
			return;
		
		m_iEndGameScore = kPacket.m_Score;
		m_ConquestReward = kPacket.m_RandomReward;
		m_ConquestRewardCount = kPacket.m_RandomRewardCount;
		
		// The list is cleared first, so it holds only characters from this result.
		m_NowCharConquestList.Clear ();
		
		for (int iCur = 0; iCur < kPacket.m_RandomRewardCount; iCur++)
		{
			CharacterData pChar = DataManager.Instance().GetCharacterData(kPacket.m_RandomReward[ iCur ].m_ItemTID);
			// A reward counts as a character when its TID resolves to character data. It is added
			// to the unlock list only when its count is at least 999.
			if (pChar != null)
			{
				// 해금된 캐릭터 항목에 추가
				if (kPacket.m_RandomReward[ iCur ].m_ItemCount >= 999)
				{
					m_NowCharConquestList.Add(pChar.iID);
				}
			}

			// Every reward up to m_RandomRewardCount is money-logged, whether or not it is a
			// character.
			LogManager.CustomMoneyLogAPSP( kPacket.m_RandomReward[ iCur ].m_ItemTID, kPacket.m_RandomReward[ iCur ].m_ItemCount, LOG_MONEY_CODE.G_GAME_PLAY, LOG_MONEY_DETAIL.FORTRESS );
		}
		LogManager.m_pItemData.StartGetItem( kPacket.m_RandomReward );
		LogManager.m_pItemData.EndGetItem( LOG_ITEM_RESULT_CODE.GAME_PLAY_REWARD, LOG_ITEM_RESULT_DETAIL.GAME_PLAY_REWARD_CONQUEST );
		
	}

	//정복전 레이드 종료
	public void	SendConquestRaidEndReq( JCCallbackFunc Func )
	{
		JPPacketConquestRaidEndReq kPacket = new JPPacketConquestRaidEndReq();
		
		Send( Func, kPacket );
	}
	
	public void RecvConquestRaidEndAck( JPPacket Packet )
	{
		JPPacketConquestRaidEndAck kPacket = (JPPacketConquestRaidEndAck)Packet;
		
		if( kPacket.m_Error != 0 )
			return;
		
		m_iEndGameScore = kPacket.m_Damage;
		// Damage becomes the end score, and the reward object is stored as given.
		m_ConquestRaidReward = kPacket.m_Reward;
	}

	//정복전 갱신
	public void	SendConquestRefreshReq( JCCallbackFunc Func )
	{
		JPPacketConquestRefreshReq kPacket = new JPPacketConquestRefreshReq();
		
		Send( Func, kPacket );
	}
	
	public void RecvConquestRefreshAck( JPPacket Packet )
	{
		JPPacketConquestRefreshAck kPacket = (JPPacketConquestRefreshAck)Packet;
		
		if( kPacket.m_Error != 0 )
			return;
		
		// Stores the refresh result index for later reading and also writes it to the Unity
		// console.
		m_ConquestData.m_RefreshResult = kPacket.m_EffectIdx;
		Debug.Log ("JPPacketConquestRefreshAck : " + kPacket.m_EffectIdx);
	}

	public void	SendConquestOpenReq( JCCallbackFunc Func )
	{
		JPPacketConquestOpenReq kPacket = new JPPacketConquestOpenReq();
		
		Send( Func, kPacket );
	}
	
	public void RecvConquestOpenAck( JPPacket Packet )
	{
		JPPacketConquestOpenAck kPacket = (JPPacketConquestOpenAck)Packet;
		
		if( kPacket.m_Error != 0 )
			return;
		
		// Overwrites the same reward fields that RecvConquestEndAck fills, so whichever reply
		// arrives last wins.
		m_ConquestReward = kPacket.m_RandomReward;
		m_ConquestRewardCount = kPacket.m_RandomRewardCount;
	}

#endregion



#region : 진정한 포켓 몬스터

	public void	SendArenaMainReq( JCCallbackFunc Func )
	{
		JPPacketArenaMainReq kPacket = new JPPacketArenaMainReq();
		Send( Func, kPacket );;
	}
	
	public void RecvArenaMainAck( JPPacket Packet )
	{
		JPPacketArenaMainAck kPacket = (JPPacketArenaMainAck)Packet;
		if( kPacket.m_Error != 0 )
			return;
	}

	/// <summary>
	/// Caches the player's arena data and converts both the next-entry time and the reward time to
	/// absolute ticks.
	/// </summary>
	public void RecvArenaMyInfoAck( JPPacket Packet )
	{
		JPPacketArenaMyInfoAck kPacket = (JPPacketArenaMyInfoAck)Packet;
		if( kPacket.m_Error != 0 )
			return;

		m_pArenaInfo.m_MyData = kPacket.m_Data;
		// The conversion works in place on the copied data, so it relies on m_ArenaEnterNextTime
		// still holding the server's relative value.
		m_pArenaInfo.m_MyData.m_ArenaEnterNextTime = GetNowTicks() + m_pArenaInfo.m_MyData.m_ArenaEnterNextTime;
		m_pArenaInfo.m_ArenaRewardTime = GetNowTicks() + kPacket.m_RewardRemainSecond;
	}

	/// <summary>
	/// The top-player data is stored as received, with no time conversion.
	/// </summary>
	public void RecvArenaTopPlayerInfoAck( JPPacket Packet )
	{
		JPPacketArenaTopPlayerInfoAck kPacket = (JPPacketArenaTopPlayerInfoAck)Packet;
		if( kPacket.m_Error != 0 )
			return;

		m_pArenaInfo.m_TopData = kPacket.m_Data;
	}

	/// <summary>
	/// Sends an empty request, and the callback passed in receives the reply.
	/// </summary>
	public void SendArenaRecommendListReq( JCCallbackFunc Func )
	{
		JPPacketArenaRecommendListReq kPacket = new JPPacketArenaRecommendListReq();
		Send( Func, kPacket );
	}
#endregion
}
