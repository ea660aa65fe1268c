/*
 * Loads a set of binary data sheets into DataManager's lookup tables: mini-game board, reward and
 * catch rows, world-arena rewards, item upgrade requirements, skills and skill extras, summon
 * characters, billing products, character, user, guild and VIP level tables, game text,
 * achievements and equipment levels and options. Every reader looks up its DSDataFile by sheet
 * key, returns early if IsPossibleDataAccess rejects the key, reads past a length-prefixed binary
 * block, reads a row count and then reads the columns of each row in a fixed order. That order
 * must match the sheet layout exactly, because one misplaced read shifts every later value.
 * Duplicate keys are reported and the first row wins. ReadBillingDS also calls SettingLimitItem,
 * which groups the accepted billing rows into package and limited-purchase lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

partial class DataManager 
{
	/// <summary>
	/// Fills m_MiniGameBoard with one entry per row, each holding an index and two item TID/count
	/// pairs.
	/// </summary>
	public void ReadMiniGameBoard()
	{
		int dsKey = (int)EDataSheet.ALSATOR_MINIGAME_BOARD;

		if( IsPossibleDataAccess(dsKey) == false )
			return;

		DSDataFile ds = m_DSFiles[dsKey];

		int cnt;
		// Every reader starts like this: a byte count, then that many bytes read into bt, so the
		// stream sits on the row count that follows.
		ds.ReadNumber( out cnt );
		byte[] bt;
		ds.ReadBinary( out bt, cnt );

		int nSize = 0;
		ds.ReadNumber( out nSize );

		// The array is allocated on the first load. A later load reuses the existing array
		// unless it is too short for the new row count.
		if( m_MiniGameBoard == null || m_MiniGameBoard.Length < nSize )
			m_MiniGameBoard = new MiniGameBoard[nSize];

		for( int i=0; i<nSize; i++ )
		{
			MiniGameBoard pData = new MiniGameBoard();

			ds.ReadNumber( out pData.Idx );

			// Each row carries exactly two item TID/count pairs, read as TID then count for each
			// group.
			for( int itemGroup=0; itemGroup<2; ++itemGroup )
			{
				ds.ReadNumber( out pData.m_itemTID[itemGroup] );
				ds.ReadNumber( out pData.m_iItemCount[itemGroup] );
			}
			// Rows fill slots 0 to nSize-1; on a reload into a longer array, slots past nSize keep
			// the entries from the earlier load.
			m_MiniGameBoard[i] = pData;
		}
	}

	/// <summary>
	/// Reads reward rows keyed by m_iFinishCount, each with two item TID/count pairs, into
	/// m_MiniGameReward.
	/// </summary>
	public void ReadMiniGameReward()
	{
		int dsKey = (int)EDataSheet.ALSATOR_MINIGAME_REWARD;

		if( IsPossibleDataAccess(dsKey) == false )
			return;

		DSDataFile ds = m_DSFiles[dsKey];

		int cnt;
		ds.ReadNumber( out cnt );
		byte[] bt;
		ds.ReadBinary( out bt, cnt );

		int nSize = 0;
		ds.ReadNumber( out nSize );

		// The array is created only when none exists yet; otherwise the existing array is written
		// into.
		if( m_MiniGameReward == null )
			m_MiniGameReward = new MiniGameReward[nSize];

		for( int i=0; i<nSize; i++ )
		{
			MiniGameReward pData = new MiniGameReward();

			ds.ReadNumber( out pData.m_iFinishCount );

			for( int itemGroup=0; itemGroup<2; ++itemGroup )
			{
				ds.ReadNumber( out pData.m_itemTID[itemGroup] );
				ds.ReadNumber( out pData.m_iItemCount[itemGroup] );
			}
			m_MiniGameReward[i] = pData;
		}
	}

	/// <summary>
	/// Same layout as the reward sheet, but the leading column is stored as m_Idx in
	/// m_MiniGameCatch.
	/// </summary>
	public void ReadMiniGameCatch()
	{
		int dsKey = (int)EDataSheet.ALSATOR_MINIGAME_CATCH;

		if( IsPossibleDataAccess(dsKey) == false )
			return;

		DSDataFile ds = m_DSFiles[dsKey];

		int cnt;
		ds.ReadNumber( out cnt );
		byte[] bt;
		ds.ReadBinary( out bt, cnt );

		int nSize = 0;
		ds.ReadNumber( out nSize );

		if( m_MiniGameCatch == null )
			m_MiniGameCatch = new MiniGameCatch[nSize];

		for( int i=0; i<nSize; i++ )
		{
			MiniGameCatch pData = new MiniGameCatch();

			ds.ReadNumber( out pData.m_Idx );

			for( int itemGroup=0; itemGroup<2; ++itemGroup )
			{
				ds.ReadNumber( out pData.m_itemTID[itemGroup] );
				ds.ReadNumber( out pData.m_iItemCount[itemGroup] );
			}
			m_MiniGameCatch[i] = pData;
		}
	}

	/// <summary>
	/// Appends one WorldArenaRewardData per row to m_WorldArenaRewardList, turning each row's upper
	/// rank into a rank range.
	/// </summary>
	public void ReadWorldArenaRewward()
	{
		int dsKey = (int)EDataSheet.ALSATOR_WORLD_ARENA_REWARD;
		if( IsPossibleDataAccess(dsKey) == false )return;

		DSDataFile ds = m_DSFiles[dsKey];

		int cnt;
		ds.ReadNumber( out cnt );
		byte[] bt;
		ds.ReadBinary( out bt, cnt );

		int nSize = 0;
		ds.ReadNumber( out nSize );

		// Holds the previous row's upper rank; a row's lower rank is derived from it, so rows must
		// be sorted by rank.
		int nRankMax = 0;
		for( int i=0 ; i<nSize ;i++)
		{
			WorldArenaRewardData pData = new WorldArenaRewardData();
			ds.ReadNumber( out pData.iGrade );    
			pData.pPrice = new PriceData();
			// The price currency is always Money_03; the sheet supplies only the amount.
			pData.pPrice.m_Type = (int)ECurrencyType.ECurrencyType_Money_03;
			ds.ReadNumber(out pData.pPrice.m_Amount);
			ds.ReadNumber( out pData.iScore );  
			// Example: upper ranks 1, 3, 10 in three rows give ranges 0–1, 2–3 and 4–10. A row
			// that follows an upper rank of 0 starts again at 0.
			if(nRankMax != 0)
				pData.iRankMin = nRankMax + 1;
			else
				pData.iRankMin = 0;
			ds.ReadNumber( out nRankMax );  
			if(nRankMax != 0)
				pData.iRankMax = nRankMax;
			else
				pData.iRankMax = 0;

			m_WorldArenaRewardList.Add(pData);
		}

		ds.CheckLoadComplete();
	}

	/// <summary>
	/// Loads ITEM_UPGRADE_REQUIREMENT rows into m_ItemUpgradeRequirementDic and also registers each
	/// new row through AddItemData.
	/// </summary>
	public void ReadItemUpgradeRequirementDS()
	{
		int dsKey = (int)EDataSheet.ITEM_UPGRADE_REQUIREMENT;
		if( IsPossibleDataAccess(dsKey) == false )return;

		DSDataFile ds = m_DSFiles[dsKey];

		int cnt;
		ds.ReadNumber( out cnt );
		byte[] bt;
		ds.ReadBinary( out bt, cnt );

		int count = 0;
		ds.ReadNumber( out count );

		for( int i=0; i<count; i++ )
		{
			// Checked at the start of each row, so a failed read ends the loop after the row in
			// which it happened; CheckLoadComplete still runs.
			if( ds.m_ReadSuccess == false )
			{
				MonoBehaviour.print( "ReadItemUpgradeRequirementDS Error" );
				break;
			}

			int id;
			ds.ReadNumber( out id );

			bool bSame = GetItemUpgradeRequirementData( id ) != null;
			if( bSame )
			{
				MonoBehaviour.print( "Same ItemUpgradeRequirement DS ID = " + id );
			}

			// A new ID's object is added to the dictionary before its fields are read, so the stored
			// entry is filled in place; a duplicate's row is read into an object that is not stored.
			ItemUpgradeRequirementData data = new ItemUpgradeRequirementData();
			if( bSame == false )
				m_ItemUpgradeRequirementDic.Add( id, data );

			data.iID = id;
			// Every requirement item is tagged with the EIG_REQUITE_ITEM group, whatever the sheet
			// contains.
			data.iItemGroup = (int)EItemGroup.EIG_REQUITE_ITEM;

			// This string is replaced further down by the text looked up through pItemNameID.
			ds.ReadString( out data.pItemName );
			ds.ReadNumber( out data.iGrade );
			ds.ReadNumber( out data.iUpgradeType );
			ds.ReadNumber( out data.iItemMaxCount );
			ds.ReadNumber( out data.iEXP );
			ds.ReadNumber( out data.iEXPMoney );
			ds.ReadNumber( out data.iMoney );
			ds.ReadNumber( out data.iCombineMoney );
			// Five stat type/base-value pairs follow, then four required-item ID/count pairs, all
			// in this interleaved order.
			for( int ri=0; ri<5; ++ri )
			{
				ds.ReadNumber( out data.iStatType[ri] );
				ds.ReadNumber( out data.iStatBaseValue[ri] );
			}
			for( int ri=0; ri<4; ++ri )
			{
				ds.ReadNumber( out data.iReqItemID[ri] );
				ds.ReadNumber( out data.iReqItemCount[ri] );
			}
			ds.ReadNumber( out data.iIconID );

			ds.ReadString( out data.pItemNameID );
			data.pItemName = Instance().GetGameText( data.pItemNameID );
			ds.ReadString( out data.pItemDescriptionID );
			data.pItemDescription = Instance().GetGameText( data.pItemDescriptionID );

			// A duplicate's row has still been read in full, which keeps the stream aligned for
			// the next row.
			if( bSame )
				continue;

			AddItemData( id, data );
		}

		ds.CheckLoadComplete();
	}

	/// <summary>
	/// Loads SKILL rows into m_SkillDic and registers guild buffs for guild-type skills.
	/// </summary>
	public void ReadSkillDS()
	{
		int dsKey = (int)EDataSheet.SKILL;
		if( IsPossibleDataAccess(dsKey) == false )return;

		DSDataFile ds = m_DSFiles[dsKey];

		int cnt;
		ds.ReadNumber( out cnt );
		byte[] bt;
		ds.ReadBinary( out bt, cnt );

		int count = 0;
		ds.ReadNumber( out count );

		for( int i=0; i<count; i++ )
		{
			if( ds.m_ReadSuccess == false )
			{
				MonoBehaviour.print( "ReadSkillDS Error" );
				break;
			}

			int id;
			ds.ReadNumber( out id );

			SkillData data = new SkillData();
			data.iID = id;
			ds.ReadString( out data.pSkillName );         
			ds.ReadNumber( out data.iFamilyID );
			ds.ReadNumber( out data.iMaxLevel );       
			ds.ReadNumber( out data.iBaseLevel );       

			ds.ReadNumber( out data.byTriggerType );   
			ds.ReadNumber( out data.bySkillType );  
			ds.ReadNumber( out data.byIdentityType );   
			ds.ReadNumber( out data.byUseType );

			// Several columns are passed through SetUseRange, SetUseRate, SetHoldingTime and
			// similar setters instead of being assigned, and each is followed by its matching
			// Extend column.
			int tempValue;
			ds.ReadNumber( out tempValue );      
			data.SetUseRange(tempValue);
			ds.ReadNumber( out data.iUseRangeExtend );   
			ds.ReadNumber( out data.iUseDistance );   
			ds.ReadNumber( out data.iMaxTarget );   
			ds.ReadNumber( out data.byMoveFlag );
			ds.ReadNumber( out data.iIsLoop );
			ds.ReadNumber( out data.iLoopCount );

			ds.ReadNumber( out tempValue );      
			data.SetUseRate(tempValue);
			ds.ReadNumber( out data.iUseRateExtend );
			ds.ReadNumber( out data.iCastingTime );  
			ds.ReadNumber( out data.iAnimationTime );   
			ds.ReadNumber( out data.iDelayTime );   
			ds.ReadNumber( out data.iCoolingTime );   

			ds.ReadNumber( out tempValue );      
			data.SetHoldingTime(tempValue);
			ds.ReadNumber( out data.iHoldingTimeExtend );      
			ds.ReadNumber( out data.iHoldingCount );      

			ds.ReadNumber( out data.byAbnormalType );   
			ds.ReadNumber( out data.byTagetClassType );
			ds.ReadNumber( out data.bySeachType);
			ds.ReadNumber( out data.byisBuff);

			ds.ReadNumber( out tempValue );
			data.SetActionPlayRate(tempValue);
			ds.ReadNumber( out data.iActionPlayRateExtend );
			ds.ReadNumber( out data.iUseRagePoint );   
			ds.ReadNumber( out data.iUseForcePoint );   
			ds.ReadNumber( out data.iUseHP );   

			ds.ReadNumber( out tempValue );
			data.SetActionBaseParam(tempValue);
			ds.ReadNumber( out data.iActionBaseParamExtend );   

			ds.ReadNumber( out tempValue );
			data.SetActionBaseParam2(tempValue);
			ds.ReadNumber( out data.iActionBaseParam2Extend );   
			ds.ReadNumber( out data.iLinkSkillTID );   
			ds.ReadNumber( out data.iSkillAdditionalTID );   
			ds.ReadNumber( out data.iIconID );    
			ds.ReadNumber( out data.byEffectType );   
			ds.ReadNumber( out data.bySkillAnimationID );   
			ds.ReadString( out data.pTargetEffectName );
			ds.ReadString( out data.pProjectileName );
			ds.ReadString( out data.pHitEffectName );
			ds.ReadString( out data.pBuffEffectName );
			ds.ReadNumber( out data.byHitEffectPosition ); 
			ds.ReadNumber( out data.byBuffEffectPosition );

			int temp = 0;
			ds.ReadNumber( out temp );
			// The stored integer is scaled by one thousandth, so 1500 becomes 1.5f.
			data.fProjectileMoveTime = temp * 0.001f;

			ds.ReadString( out data.pSkillNameID );
			data.pSkillName = Instance().GetGameText( data.pSkillNameID );
			ds.ReadString( out data.pSkillDescID );
			data.pSkillDesc = Instance().GetGameText( data.pSkillDescID );
			ds.ReadNumber( out data.byCameraShake );   

			// The duplicate check comes after the whole row, including the text lookups, so the
			// stream stays aligned when a row is skipped.
			if( GetSkillData( id ) != null )
			{
				MonoBehaviour.print( "Same Skill DS ID = " + id );
				continue;
			}
			// For each guild skill, AddGuildBuff is called GuildBuff.TEAMCOUNT times with the same
			// skill ID.
			if (data.bySkillType == (int)ESkillType.GUILD_SKILL)
			{
				for (int index = 0; index < GuildBuff.TEAMCOUNT; ++index)
				{
					AddGuildBuff(data.iID);
				} 
			}
			m_SkillDic.Add( id, data );
		}

		ds.CheckLoadComplete();
	}

	/// <summary>
	/// Loads SKILL_ADDITIONAL rows into m_SkillAdditionalDic, converting stored integers to floats.
	/// </summary>
	public void ReadSkillAdditionalDS()
	{
		int dsKey = (int)EDataSheet.SKILL_ADDITIONAL;
		if( IsPossibleDataAccess(dsKey) == false )return;
		DSDataFile ds = m_DSFiles[dsKey];

		int cnt;
		ds.ReadNumber( out cnt );
		byte[] bt;
		ds.ReadBinary( out bt, cnt );

		int iCount = 0;
		ds.ReadNumber( out iCount );
		for( int i=0 ; i<iCount ; i++ )
		{
			if( ds.m_ReadSuccess == false )
			{
				MonoBehaviour.print( "ReadSkillAdditionalDS Error" );
				break;
			}

			int id;
			ds.ReadNumber( out id );

			SkillAdditionalData data = new SkillAdditionalData();
			data.iID = id;
			ds.ReadNumber( out data.iLinkSkillID );
			int iRead = 0;
			ds.ReadNumber( out iRead) ;
			// The three time columns are scaled by 0.001 and the distance by 0.01: 2500 gives
			// fTime 2.5f, and 350 gives fDist 3.5f.
			data.fTime = iRead * 0.001f;
			ds.ReadNumber( out iRead) ;
			data.fUpTime = iRead * 0.001f;
			ds.ReadNumber( out iRead) ;
			data.fDownTime = iRead * 0.001f;
			ds.ReadNumber( out iRead) ;
			data.fDist = iRead * 0.01f;

			if( GetSkillAdditionalData( id ) != null )
			{
				MonoBehaviour.print( "Same Skill Additional DS ID = " + id );
				continue;
			}

			m_SkillAdditionalDic.Add( id, data );
		}
		ds.CheckLoadComplete();
	}

	/// <summary>
	/// Loads SUMMON_CHARACTER rows into m_SummonCharacterDic, each holding a character TID and
	/// three add values.
	/// </summary>
	public void ReadSummonCharacterDS()
	{
		int dsKey = (int)EDataSheet.SUMMON_CHARACTER;
		if( IsPossibleDataAccess(dsKey) == false )
			return;

		DSDataFile ds = m_DSFiles[dsKey];

		int cnt;
		ds.ReadNumber( out cnt );
		byte[] bt;
		ds.ReadBinary( out bt, cnt );

		int count = 0;
		ds.ReadNumber( out count );

		for( int i=0; i<count; i++ )
		{
			if( ds.m_ReadSuccess == false )
			{
				MonoBehaviour.print( "ReadSummonCharacterDS Error" );
				break;
			}

			int id;
			ds.ReadNumber( out id );

			bool bSame = GetSummonCharacterData( id ) != null;
			if( bSame )
			{
				MonoBehaviour.print( "Same Char DS ID = " + id );
			}

			SummonCharacterData data = new SummonCharacterData();
			// As in ReadItemUpgradeRequirementDS, only a new ID's object is stored before it is
			// filled; a duplicate is read into an object that is dropped.
			if( bSame == false )
				m_SummonCharacterDic.Add( id, data );

			data.iID = id;
			int iChar;
			ds.ReadNumber( out iChar );
			data.iTID = iChar;

			ds.ReadNumber( out data.iATKAddV );
			ds.ReadNumber( out data.iDEFAddV );
			ds.ReadNumber( out data.iHPAddV );
		}

		ds.CheckLoadComplete();
	}

	/// <summary>
	/// Rebuilds m_BillingInfoDic from BILLING rows, keeps only rows for this market, then rebuilds
	/// the limit-item lists and the per-action billing lists.
	/// </summary>
	public void ReadBillingDS()
	{
		int dsKey = (int)EDataSheet.BILLING;
		if( IsPossibleDataAccess(dsKey) == false )return;

		DSDataFile ds = m_DSFiles[dsKey];

		int cnt;
		ds.ReadNumber( out cnt );
		byte[] bt;
		ds.ReadBinary( out bt, cnt );

		int count = 0;
		ds.ReadNumber( out count );

		int i = 0;
		int j = 0;
		int itemTemp = 0;
		// Cleared first, so a reload replaces the earlier products instead of meeting them as
		// duplicates.
		m_BillingInfoDic.Clear();
		// Collects the accepted rows in sheet order for the per-action grouping after
		// SettingLimitItem.
		List <BillingInfo> list = new List<BillingInfo>();

		for( i=0; i<count; i++ )
		{
			if( ds.m_ReadSuccess == false )
			{
				MonoBehaviour.print( "ReadBillingDS Error" );
				break;
			}

			BillingInfo binfo = new BillingInfo();

			ds.ReadNumber( out binfo.m_TID );
			ds.ReadNumber( out itemTemp );
			binfo.m_MarketID = (EDeviceType)itemTemp;
			ds.ReadString( out binfo.m_NameID );
			ds.ReadNumber( out itemTemp );
			binfo.m_eActionType = (EUserActionType)itemTemp;
			ds.ReadNumber( out binfo.m_DisplayID );
			ds.ReadNumber( out binfo.m_PriceItemID );
			ds.ReadString( out binfo.m_PriceString );
			// The numeric price is parsed from the same price string that is kept for display.
			binfo.m_PriceValue = StrtoInt( binfo.m_PriceString );
			ds.ReadString( out binfo.m_ProductID );

			// Each product gets its own LimitItemInfo, linked both ways, with the daily buy count
			// starting at 0.
			LimitItemInfo limitInfo = new LimitItemInfo();
			limitInfo.m_pBillingInfo = binfo;

			limitInfo.m_iDayBuyCount = 0;
			binfo.m_pLimitData = limitInfo;

			ds.ReadNumber(out limitInfo.m_pMainID);
			ds.ReadNumber(out limitInfo.m_iSubID);
			ds.ReadNumber(out limitInfo.m_iMaxBuyCount);
			ds.ReadNumber(out binfo.m_iMinVipLevel);
			ds.ReadNumber(out binfo.m_iMinLevel);
			ds.ReadNumber(out binfo.m_iMaxLevel);
			ds.ReadNumber(out binfo.m_iPer);
			ds.ReadNumber(out itemTemp);
			binfo.m_byViewType = (byte)itemTemp;
			ds.ReadString(out binfo.m_pBackTextureID);
			ds.ReadNumber(out binfo.m_SendMail);
			ds.ReadNumber(out binfo.m_VIPEXP);

			// Six contained-item slots are always created, each read as TID, sprite name, then
			// count.
			for( j=0; j<6; ++j )
			{
				binfo.m_ContainItem[j] = new ITEM_BASE_DATA();
				ds.ReadNumber( out binfo.m_ContainItem[j].m_ItemTID );	
				ds.ReadString ( out binfo.m_ItemSpriteName[j] );
				ds.ReadNumber( out binfo.m_ContainItem[j].m_ItemCount );
			}

			binfo.m_Name = Instance().GetGameText( binfo.m_NameID );

			// Rows with an action type at or above EUserActionType_Max are dropped, because the
			// type is later used as an index into m_UserActionArray.
			if( binfo.m_eActionType >= EUserActionType.EUserActionType_Max )
			{
				MonoBehaviour.print("ReadBillingDS EUserActionType Over = " + binfo.m_TID);
				continue;
			}

			if( GetBillingInfo( binfo.m_TID ) != null )
			{
				MonoBehaviour.print("ReadBillingDS Same ID = " + binfo.m_TID);
				continue;
			}

			// Only rows whose market equals m_MarketID, or rows marked Common, are kept; others
			// are read and discarded.
			if( (int)binfo.m_MarketID == m_MarketID || binfo.m_MarketID == EDeviceType.EDeviceType_Common)
			{
				m_BillingInfoDic.Add( binfo.m_TID, binfo );
				list.Add( binfo );
			}
		}

		ds.CheckLoadComplete();

		// Runs only after the dictionary is complete, because SettingLimitItem walks
		// m_BillingInfoDic.
		SettingLimitItem();

		// UseActionData
		ItemCostumeData cosData = null;

		// Every action slot gets a fresh UserActionData, so lists from an earlier load are
		// discarded.
		for(i=0; i<m_UserActionArray.Length; ++i)
		{
			m_UserActionArray[i] = new UserActionData();
			m_UserActionArray[i].m_BillingList = new List<BillingInfo>();
		}

		for(i=0; i<list.Count; ++i)
		{
			m_UserActionArray[(int)list[i].m_eActionType].m_BillingList.Add(list[i]);
			// Costume products take their costume data from the first contained item's TID; if no
			// costume is found, SetCostumData is not called.
			if(list[i].m_eActionType == EUserActionType.EUserActionType_Costume)
			{
				cosData = GetItemCostumeData(list[i].m_ContainItem[0].m_ItemTID);
				if(cosData != null)
					list[i].SetCostumData(cosData);
			}
		}
	}

	/// <summary>
	/// Sorts billing products into m_PackageItemInfo by shop action type and display slot, and
	/// groups popup products by main ID into single or monthly limit items.
	/// </summary>
	void SettingLimitItem()
	{
		int i = 0;

		// Index i in this array selects m_PackageItemInfo[i]; items of type None are skipped
		// below, so slot 0 stays empty.
		EUserActionType[] actionType = new EUserActionType[]
		{
			EUserActionType.EUserActionType_None,
			EUserActionType.EUserActionType_WonderShop_1,
			EUserActionType.EUserActionType_WonderShop_2,
			EUserActionType.EUserActionType_WonderShop_3,
			EUserActionType.EUserActionType_WonderShop_4,
		};

		// 패키지 아이템
		for(i=0; i<m_PackageItemInfo.Length; ++i)
		{
			m_PackageItemInfo[i] = new List<BillingInfo>();
		}

		// Both limit lists are cleared and rebuilt on every call; pLimitInfo holds the run of
		// popup items that share one main ID.
		m_LimitMonthItem.Clear();
		m_LimitSIngleItemInfo.Clear();
		List<LimitItemInfo> pLimitInfo = new List<LimitItemInfo>();

		foreach(BillingInfo item in m_BillingInfoDic.Values)
		{
			if( item.m_eActionType == EUserActionType.EUserActionType_Popup ||
				item.m_eActionType == EUserActionType.EUserActionType_Popup_Energy)
			{
				if( item.m_pLimitData == null )
					continue;

				if( pLimitInfo.Count > 0 )
				{
					// 같은 아이템인 경우 
					if( pLimitInfo[0].m_pMainID == item.m_pLimitData.m_pMainID )
					{
						pLimitInfo.Add( item.m_pLimitData );
					}
					// 다른 아이템인 경우
					else
					{
						// 하나의 월별 단품 아이템인 경우 
						if( pLimitInfo.Count == 1 )
						{
							m_LimitSIngleItemInfo.Add(pLimitInfo[0]);
						}
						// 여러 개의 월별 단품 아이템인 경우 
						else
						{
							// A month item takes at most pMonthItem.Length entries from the group;
							// any further entries are not stored, and iItemCount records how many
							// were copied.
							LimitMonthItem monthItem = new LimitMonthItem();

							for( i=0; i<monthItem.pMonthItem.Length; ++i )
							{
								if( i>= pLimitInfo.Count )
									break;

								monthItem.pMonthItem[i] = pLimitInfo[i];
								++monthItem.iItemCount;
							}

							m_LimitMonthItem.Add(monthItem);
						}

						// The finished group is reset and the current item starts the next one.
						pLimitInfo.Clear();
						pLimitInfo.Add( item.m_pLimitData );
					}
				}
				else
				{
					pLimitInfo.Add( item.m_pLimitData );
				}
			}
			else
			{
				for( i=0; i<actionType.Length; ++i )
				{
					if( item.m_eActionType == EUserActionType.EUserActionType_None )
						continue;

					if( item.m_eActionType == actionType[i])
					{
						// A DisplayID of 1 inserts at position 0. If the index is negative or past
						// the end, the item is appended: DisplayID 0, or DisplayID 5 with two
						// items already listed, both go last.
						int iIdx = item.m_DisplayID - 1;
						if( iIdx < 0 || m_PackageItemInfo[i].Count <= iIdx )
						{
							m_PackageItemInfo[i].Add( item );
						}
						else
						{
							// 해당 인덱스에 넣어준다. 
							m_PackageItemInfo[i].Insert(iIdx, item);
						}
					}
				}
			}
		}

		// Flushes the last pending group, which the loop never closes because no further main ID
		// follows it.
		if( pLimitInfo.Count == 0 )
		{
			// do nothing
		}
		else if( pLimitInfo.Count == 1 )
		{
			m_LimitSIngleItemInfo.Add(pLimitInfo[0]);
		}
		else
		{
			LimitMonthItem monthItem = new LimitMonthItem();

			for( i=0; i<monthItem.pMonthItem.Length; ++i )
			{
				if( i>= pLimitInfo.Count )
					break;

				monthItem.pMonthItem[i] = pLimitInfo[i];
				++monthItem.iItemCount;
			}

			m_LimitMonthItem.Add(monthItem);
		}

		// 완료 되었을 때 한 번 체크해준다 
		LimitedItemManager.Instance().Setting();
	}

	/// <summary>
	/// Loads CHARACTER_EXP rows into m_ChExpDic, chaining each level's start experience to the
	/// previous level's next-level experience.
	/// </summary>
	public void ReadChExpDS()
	{
		int dsKey = (int)EDataSheet.CHARACTER_EXP;
		if( IsPossibleDataAccess(dsKey) == false )return;

		DSDataFile ds = m_DSFiles[dsKey];

		int cnt;
		ds.ReadNumber( out cnt );
		byte[] bt;
		ds.ReadBinary( out bt, cnt );

		int count = 0;
		ds.ReadNumber( out count );

		int temp = 0;
		int beginExp = 0;
	
		for( int i=0; i<count; i++ )
		{
			if( ds.m_ReadSuccess == false )
			{
				MonoBehaviour.print( "ReadChExpDS Error" );
				break;
			}

			int id;
			ds.ReadNumber( out id );
			
			bool bSame = GetCharacterExpData( id ) != null;
			if( bSame )
			{
				MonoBehaviour.print( "Same Character Exp DS ID = " + id );
			}
			
			CharacterExpData data = new CharacterExpData();
			if( bSame == false )
				m_ChExpDic.Add( id, data );
			
			data.iID = id;
			ds.ReadNumber( out data.iNextExp );		
			// Two further columns are read only to advance the stream; their values are thrown
			// away.
			ds.ReadNumber( out temp );
			ds.ReadNumber( out temp );
			if( bSame )
				continue;
			// Example: next-exp values 100 then 250 give level one a range of 0–100 and level two
			// 100–250. Duplicates do not advance the chain.
			data.iBeginExp = beginExp;
			beginExp = data.iNextExp;
			// This is the ID of the last accepted row, not the largest ID, so rows are expected in
			// ascending level order.
			m_iCharacterMaxLevel = id;
		}
		
		ds.CheckLoadComplete();
	}

	/// <summary>
	/// Loads USER_EXP rows into m_UserExpDic, chains the experience ranges and records the first
	/// level that grants each of 20 benefits.
	/// </summary>
	public void ReadUserExpDS()
	{
		int dsKey = (int)EDataSheet.USER_EXP;
		if( IsPossibleDataAccess(dsKey) == false )return;

		DSDataFile ds = m_DSFiles[dsKey];

		int cnt;
		ds.ReadNumber( out cnt );
		byte[] bt;
		ds.ReadBinary( out bt, cnt );

		int count = 0;
		ds.ReadNumber( out count );

		int beginExp = 0;

		for( int i=0; i<count; i++ )
		{
			if( ds.m_ReadSuccess == false )
			{
				MonoBehaviour.print( "ReadUserExpDS Error" );
				break;
			}
			
			UserExpData data = new UserExpData();
			ds.ReadNumber( out data.iID );
			ds.ReadNumber( out data.iNextExp );
			for(int j=0;j<20;j++)
			{
				ds.ReadNumber( out data.Benefit[j] );	
			}

			if( GetUserExpData( data.iID ) != null )
			{
				MonoBehaviour.print( "Same UserExp DS ID = " + data.iID );
				continue;
			}

			m_UserExpDic.Add( data.iID, data );
			// m_UserLevelBenefit[j] is set once, to the first accepted level whose benefit j is
			// positive; slots that already hold a positive value are kept. Example: benefit 3 at
			// zero for levels 1 to 4 and 1 at level 5 records 5.
			for(int j=0;j<20;j++)
			{
				if(m_UserLevelBenefit[j]>0)
					continue;
				if(data.Benefit[j] <= 0)
					continue;
				m_UserLevelBenefit[j] = data.iID;
			}

			data.iBeginExp = beginExp;
			beginExp = data.iNextExp;
			m_iUserMaxLevel = data.iID;
		}

		ds.CheckLoadComplete();
	}

	/// <summary>
	/// Fills m_GuildLevelExpDic keyed by the level column, taking experience and SP from the first
	/// row for each level.
	/// </summary>
	public void ReadGuildLevelDS()
	{
		int dsKey = (int)EDataSheet.GUILD_LEVEL;
		
		if( IsPossibleDataAccess(dsKey) == false )return;
		
		DSDataFile ds = m_DSFiles[dsKey];
		int cnt;
		ds.ReadNumber( out cnt );
		byte[] bt;
		ds.ReadBinary( out bt, cnt );
		int count = 0;
		ds.ReadNumber( out count );
		int temp = 0;
		int key = 0;
		int level = 0;
		int tempExp = 0;
		int levelSp = 0;
		GuildLevelData data = null;
		for(int i=0; i<count; i++)
		{
			if( ds.m_ReadSuccess == false )
			{
				MonoBehaviour.print("ReadGuildLevelDS Error");
				break;
			}
			ds.ReadNumber(out key);
			ds.ReadNumber(out level);
			ds.ReadNumber(out tempExp);
			ds.ReadNumber(out levelSp);
			// The key column and two trailing columns are read only to keep the stream position;
			// later rows for a level already seen are ignored.
			ds.ReadNumber(out temp);
			ds.ReadNumber(out temp);
			if(m_GuildLevelExpDic.TryGetValue(level, out data) == false)
			{	
				data = new GuildLevelData();
				data.m_iLevel = level;
				data.m_iExpl = tempExp;
				data.m_iSp = levelSp;
				m_GuildLevelExpDic.Add(level, data);
			}
		}
		ds.CheckLoadComplete();
	}

	/// <summary>
	/// Appends GUILD_SEASON_REWARD rows to m_GuildRewardInfoList, each with two reward TID/count
	/// slots; there is no duplicate check, and the list is not cleared here.
	/// </summary>
	public void ReadGuildRewardInfo()
	{
		int dsKey = (int)EDataSheet.GUILD_SEASON_REWARD;
		
		if (IsPossibleDataAccess(dsKey) == false) return;
		
		DSDataFile ds = m_DSFiles[dsKey];
		int cnt;
		ds.ReadNumber(out cnt);
		byte[] bt;
		ds.ReadBinary(out bt, cnt);
		int count = 0;
		ds.ReadNumber(out count);
		for (int i = 0; i < count; i++)
		{
			GuildRewardInfoData pData = new GuildRewardInfoData();
			
			ds.ReadNumber(out pData.iID);   
			ds.ReadNumber(out pData.iGuildWarSeasonRewardType);   
			ds.ReadNumber(out pData.iTypeValue);   
			ds.ReadNumber(out pData.iSimbolID); 
			pData.pInfo[0] = new RewardInfo();
			ds.ReadNumber(out pData.pInfo[0].m_TID); 
			ds.ReadNumber(out pData.pInfo[0].m_Count);
			pData.pInfo[1] = new RewardInfo();
			ds.ReadNumber(out pData.pInfo[1].m_TID); 
			ds.ReadNumber(out pData.pInfo[1].m_Count);
			m_GuildRewardInfoList.Add(pData);
		}
		
		ds.CheckLoadComplete();
	}

	/// <summary>
	/// Loads VIP_EXP rows into m_VIPExpDic and records in m_VIPOpenLv the first VIP level at which
	/// each of 20 benefits rises.
	/// </summary>
	public void ReadVIPExpDS()
	{
		int dsKey = (int)EDataSheet.VIP_EXP;
		if( IsPossibleDataAccess(dsKey) == false )return;

		DSDataFile ds = m_DSFiles[dsKey];

		int cnt;
		ds.ReadNumber( out cnt );
		byte[] bt;
		ds.ReadBinary( out bt, cnt );

		int count = 0;
		ds.ReadNumber( out count );

		string temp2;
		int beginExp = 0;
		int tempNumber = 0;
		// Holds the benefit values from the row with ID 0; only that row writes to it, and every
		// other row is compared against it.
		VIPExpData prevData	= new VIPExpData();

		for( int i=0; i<count; i++ )
		{
			if( ds.m_ReadSuccess == false )
			{
				MonoBehaviour.print( "ReadVIPExpDS Error" );
				break;
			}

			VIPExpData data = new VIPExpData();
			ds.ReadNumber( out data.iID );
			ds.ReadNumber( out data.iNextExp );
			ds.ReadString( out temp2 );
			for(int j=0;j<20;j++)
			{
				ds.ReadNumber( out data.Benefit[j] );

				if( data.iID == 0 )
				{
					prevData.Benefit[j] = data.Benefit[j];
				}
				else
				{
					// A benefit's open level is the first nonzero ID whose value is positive and
					// above the ID 0 value. Example: 2 at ID 0, 2 at ID 1 and 3 at ID 2 give open
					// level 2.
					if( m_VIPOpenLv.TryGetValue(j, out tempNumber) == false )
					{
						if( data.Benefit[j] > 0 &&
							(data.Benefit[j] - prevData.Benefit[j]) > 0 )
						{
							m_VIPOpenLv.Add(j, data.iID);
						}
					}
				}
			}
			for(int j=0;j<5;j++)
			{
				data.Reward[j] = new RewardInfo();
				ds.ReadNumber( out data.Reward[j].m_TID );
				ds.ReadNumber( out data.Reward[j].m_Count );
			}
			// m_VIPOpenLv is already updated at this point, so even a row rejected as a duplicate
			// below can set an open level.
			ds.ReadString( out data.pDescriptionID );
			
			if( GetVIPExpData( data.iID ) != null )
			{
				MonoBehaviour.print( "Same VIPExp DS ID = " + data.iID );
				continue;
			}
			
			m_VIPExpDic.Add( data.iID, data );
			data.iBeginExp = beginExp;
			beginExp = data.iNextExp;
			m_iVipMaxLevel = data.iID;
		}
		
		ds.CheckLoadComplete();
	}

	/// <summary>
	/// Rebuilds m_TextDic from GAMETEXT key/value rows, first remembering the sheet's file name and
	/// header.
	/// </summary>
	public void ReadGameTextDS()
	{
		int dsKey = (int)EDataSheet.GAMETEXT;
		if( IsPossibleDataAccess(dsKey) == false )return;

		m_TextDSFileName = m_DSFiles[dsKey].loadFileName;
		m_TextDSHeader = m_DSFiles[dsKey].lHeader;

		m_TextDic.Clear();

		DSDataFile ds = m_DSFiles[dsKey];

		int cnt;
		ds.ReadNumber( out cnt );
		byte[] bt;
		ds.ReadBinary( out bt, cnt );

		int count = 0;
		ds.ReadNumber( out count );

		string key;
		string val;

		for( int i=0 ; i<count ; i++ )
		{
			if( ds.m_ReadSuccess == false )
			{
				MonoBehaviour.print( "ReadGameTextDS Error" );
				break;
			}

			ds.ReadString( out key );
			ds.ReadString( out val );

			// Rows with an empty key are skipped; for a repeated key the first value is kept,
			// judged by a non-null GetGameText result.
			if( string.IsNullOrEmpty( key ) )
				continue;
			
			if( GetGameText( key ) != null )
			{
				MonoBehaviour.print( "Same GameText DS ID = " + key );
				continue;
			}
			
			m_TextDic.Add( key, val );
		}

		ds.CheckLoadComplete();
	}

	/// <summary>
	/// Loads ACHIEVEMENT rows into m_AchievementDic and links achievements of the same sub type
	/// into a chain in sheet order.
	/// </summary>
	public void ReadAchievementDS()
	{
		int dsKey = (int)EDataSheet.ACHIEVEMENT;
		if( IsPossibleDataAccess(dsKey) == false )return;
		
		DSDataFile ds = m_DSFiles[dsKey];

		int cnt;
		ds.ReadNumber( out cnt );
		byte[] bt;
		ds.ReadBinary( out bt, cnt );

		// Indexed by AchievementSubType, which must therefore lie between 0 and 199.
		List<AchievementData>[] sub = new List<AchievementData>[200];
		List<AchievementData> datalist;
		int count = 0;
		ds.ReadNumber(out count);

		for(int i = 0; i < count; i++)
		{
			if(ds.m_ReadSuccess == false)
			{
				MonoBehaviour.print("ReadAchievementDS Error");
				break;
			}

			AchievementData data = new AchievementData();
			ds.ReadNumber(out data.TID);
			ds.ReadNumber(out data.AchievementMainType);
			ds.ReadNumber( out data.UserLevel );
			ds.ReadNumber(out data.AchievementSubType);
			ds.ReadNumber( out data.AchievementValue1 );
			ds.ReadNumber( out data.AchievementValue2 );
			ds.ReadNumber( out data.ItemTID1 );
			ds.ReadNumber( out data.ItemCount1 );
			ds.ReadNumber( out data.ItemTID2 );
			ds.ReadNumber( out data.ItemCount2 );

			// Seven weekday values are read into WDay, indices 0 to 6.
			for(int day = 0; day < 7; day ++)
			{
				ds.ReadNumber( out data.WDay[day] );
			}

			ds.ReadString(out data.TitleID);
			data.Title = GetGameText(data.TitleID);
			ds.ReadString(out data.DescriptionID);
			data.Description = GetGameText(data.DescriptionID);

			ds.ReadString(out data.GoogleID);

			if( GetAchievementData(data.TID) != null )
			{
				MonoBehaviour.print( "ReadAchievementDS Same ID = " + data.TID );
				continue;
			}

			m_AchievementDic.Add(data.TID, data);
			if(sub[data.AchievementSubType] == null)
				sub[data.AchievementSubType] = new List<AchievementData>();
			datalist = sub[data.AchievementSubType];
			int lastCnt = datalist.Count;
			// Each accepted achievement becomes the next of the previous one with its sub type.
			// Example: TIDs 10, 20, 30 of one sub type form the chain 10 → 20 → 30.
			if(lastCnt > 0)
			{
				datalist[lastCnt-1].nextData = data;
				data.prvData = datalist[lastCnt-1];
			}

			datalist.Add(data);
		}

		ds.CheckLoadComplete();
	}

	/// <summary>
	/// Loads EQUIPMENT_LEVEL rows into m_EquipmentLevelDic keyed by level; the first row for each
	/// level wins.
	/// </summary>
	public void ReadEquipmentLevel()
	{
		int dsKey = (int)EDataSheet.EQUIPMENT_LEVEL;
		
		if( IsPossibleDataAccess(dsKey) == false )return;
		
		DSDataFile ds = m_DSFiles[dsKey];
		int cnt;
		ds.ReadNumber( out cnt );
		byte[] bt;
		ds.ReadBinary( out bt, cnt );
		int count = 0;
		ds.ReadNumber( out count );
		for(int i=0; i<count; i++)
		{
			if( ds.m_ReadSuccess == false )
			{
				MonoBehaviour.print("ReadEquipmentLevel Error");
				break;
			}
			JCEquipmentLevelData data = new JCEquipmentLevelData();
			ds.ReadNumber(out data.iLevel);
			ds.ReadNumber(out data.iExpLagacy);
			// Only iExpMax indices 1, 2, 5, 8, 11 and 14 come from the sheet, in that column
			// order; the other indices are not written here.
			ds.ReadNumber(out data.iExpMax[1]);
			ds.ReadNumber(out data.iExpMax[2]);
			ds.ReadNumber(out data.iExpMax[5]);
			ds.ReadNumber(out data.iExpMax[8]);
			ds.ReadNumber(out data.iExpMax[11]);
			ds.ReadNumber(out data.iExpMax[14]);
			ds.ReadNumber(out data.iExpTemp);
			
			if( GetEquipmentLevelData(data.iLevel) != null )
			{
				MonoBehaviour.print("Same JCEquipmentLevelData DS ID = " + data.iLevel);
				continue;
			}
			m_EquipmentLevelDic.Add(data.iLevel, data);	
		}
		
		ds.CheckLoadComplete();
	}

	/// <summary>
	/// Loads EQUIPMENT_OPTION rows, each holding an ID, a name and ten option slots of six numbers,
	/// into m_EquipmentOptionDic.
	/// </summary>
	public void ReadEquipmentOption()
	{
		int dsKey = (int)EDataSheet.EQUIPMENT_OPTION;
		
		if( IsPossibleDataAccess(dsKey) == false )return;
		
		DSDataFile ds = m_DSFiles[dsKey];
		int cnt;
		ds.ReadNumber( out cnt );
		byte[] bt;
		ds.ReadBinary( out bt, cnt );
		int count = 0;
		ds.ReadNumber( out count );
		for(int i=0; i<count; i++)
		{
			EquipmentOptionData data = new EquipmentOptionData();
			ds.ReadNumber( out data.iID );
			ds.ReadString(out data.name );
			for(int m=0; m<10; m++)
			{
				ds.ReadNumber(out data.pData[m].m_Type);	
				ds.ReadNumber(out data.pData[m].m_BaseMin);
				ds.ReadNumber(out data.pData[m].m_BaseMax);
				ds.ReadNumber(out data.pData[m].m_BaseMultiple);
				ds.ReadNumber(out data.pData[m].m_Expand);
				ds.ReadNumber(out data.pData[m].m_Probability);
			}
			// The first row for an ID is kept and later rows with the same ID are ignored.
			if(!m_EquipmentOptionDic.ContainsKey(data.iID))
				m_EquipmentOptionDic[data.iID] = data;
		}
	}
}
