/*
 * Helper methods of DataManager that combine the table data held here with live account state read
 * from JCNetworkManager.Instance. SaveHaveList copies one kind of owned content (heroes, missions,
 * items, mail, friends, skills) into the m_iBeforeHave lists. The IsBeforeHave methods later scan
 * those lists one entry at a time, so the matching snapshot has to be taken before asking whether
 * something was held before. The other groups do separate jobs: turning seconds into display text,
 * testing equipment and upgrade eligibility against requirement tables, refreshing localized text,
 * parsing and comparing build versions, and reading or writing small text and XML files.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using LitJson;

/// <summary>
/// 모든 데이터를 가지고 있음( 캐릭, 몬스터, 텍스트, 스테이지, 스킬 등등.. )
/// </summary>
public partial class DataManager : MonoBehaviour
{
	/// <summary>
	/// Each branch clears only the list or lists for its own type and refills them from the current
	/// server-side data, so snapshots of other types keep their earlier contents; a type with no
	/// branch changes nothing.
	/// </summary>
	public void SaveHaveList( SaveHaveListType eType )
	{
        int i = 0;
		int iCount = 0;

		if( SaveHaveListType.HERO == eType )
		{
			m_iBeforeHaveUnits.Clear();
			iCount = JCNetworkManager.Instance.GetCharacterCount();
			for( i = 0; i < iCount; i++ )
			{
				JCItemCharacter pItem = JCNetworkManager.Instance.GetCharacterItemByCount( i );
				m_iBeforeHaveUnits.Add( pItem.m_TID );
			}
		}

        if( SaveHaveListType.TOTALMISSION == eType )
		{
			m_iBeforeHaveTotalMissions.Clear();
			iCount = JCNetworkManager.Instance.m_AchievementTotal.Length;
			for( i = 0; i < iCount; i++ )
			{
				ACHIEVEMENT_DATA pData = JCNetworkManager.Instance.m_AchievementTotal[i];
				m_iBeforeHaveTotalMissions.Add( pData.m_CurrentTID );
			}
		}

		if( SaveHaveListType.DAILYMISSION == eType )
		{
			m_iBeforeHaveDailyMissions.Clear();
			iCount = JCNetworkManager.Instance.m_AchievementDaily.Length;
			for( i = 0; i < iCount; i++ )
			{
				ACHIEVEMENT_DATA pData = JCNetworkManager.Instance.m_AchievementDaily[i];
				m_iBeforeHaveDailyMissions.Add( pData.m_CurrentTID );
			}
		}

		if( SaveHaveListType.GUILDMISSION == eType )
		{
			m_iBeforeHaveGuildMissions.Clear();
			iCount = JCNetworkManager.Instance.m_AchievementGuild.Length;
			for( i = 0; i < iCount; i++ )
			{
				ACHIEVEMENT_DATA pData = JCNetworkManager.Instance.m_AchievementGuild[i];
				m_iBeforeHaveGuildMissions.Add( pData.m_CurrentTID );
			}
		}

		if( SaveHaveListType.ITEM == eType )
		{
			//Item
			m_iBeforeHaveItems.Clear();
			// Counts go into a list parallel to m_iBeforeHaveItems, index for index, and
			// IsBeforeHaveItem depends on that when it reads both lists at the same position.
			m_iBeforeHaveItemsCount.Clear();
			foreach( JCItemMaterial materialItem in JCNetworkManager.Instance.GetItemMaterialDic().Values )
			{
				m_iBeforeHaveItems.Add( materialItem.m_TID );
				m_iBeforeHaveItemsCount.Add( materialItem.m_Count );
			}

			//Equip
			m_iBeforeHaveEquips.Clear();
			// Equipment is recorded by m_UID rather than by TID, so IsBeforeHaveEquip must be
			// asked with a unique id, not a table id.
			foreach( JCItemEquip equipItem in JCNetworkManager.Instance.GetEquipItemMaterialDic().Values )
			{
				m_iBeforeHaveEquips.Add( equipItem.m_UID );
			}
		}

		if( SaveHaveListType.MAIL == eType )
		{
			m_iBeforeHaveMails.Clear();
			iCount = JCNetworkManager.Instance.m_NormalMailList.Count;
			for( i = 0; i < iCount; i++ )
			{
				ST_NORMAL_MAIL pMail = JCNetworkManager.Instance.m_NormalMailList[i];
				m_iBeforeHaveMails.Add( pMail.m_UID );
			}
		}

		if( SaveHaveListType.PAYMAIL == eType )
		{
			m_iBeforeHavePayMails.Clear();
			iCount = JCNetworkManager.Instance.m_PayMailList.Count;
			for( i = 0; i < iCount; i++ )
			{
				ST_NORMAL_MAIL pMail = JCNetworkManager.Instance.m_PayMailList[i];
				m_iBeforeHavePayMails.Add( pMail.m_UID );
			}
		}

		if( SaveHaveListType.FRIEND == eType )
		{
        	m_iBeforeHaveFriendsUID.Clear();
			// Friends are keyed by their account UID, the value IsBeforeHaveFriend compares
			// against.
			foreach( JCFriend pFriend in JCNetworkManager.Instance.m_FriendManager.m_MyFriends.Values )
			{
				m_iBeforeHaveFriendsUID.Add( pFriend.m_FriendAccountUID );
			}
		}
		
		if( SaveHaveListType.SKILL == eType )
		{
			//skill
			m_iBeforeHaveSkills.Clear();

			// Skill snapshots are derived rather than read: they combine each owned hero with its
			// table data, and a hero whose item or table entry is missing adds nothing.
			iCount = JCNetworkManager.Instance.GetCharacterCount();
			for( i = 0; i < iCount; i++ )
			{
				JCItemCharacter pItem = JCNetworkManager.Instance.GetCharacterItemByCount( i );
				if( null == pItem )
					continue;

				CharacterData pData = DataManager.Instance().GetCharacterData( pItem.m_TID );
				if( null == pData )
					continue;

				// Eight skill slots are scanned; a zero TID marks an empty slot, and a skill
				// counts as held only once the hero's current grade has reached that slot's
				// iSkillUseGrade.
				for( int j = 0; j < 8; j++ )
				{
					if( 0 == pData.aiSkillTID[j] )
						continue;

					// The key is the character TID and skill TID joined as decimal text, e.g. TID
					// 1001 with skill 25 gives "100125"; IsBeforeHaveSkill builds the same text to
					// compare.
					if( pData.iSkillUseGrade[j] <= pItem.m_Grade )
						m_iBeforeHaveSkills.Add( pItem.m_TID + "" + pData.aiSkillTID[j] );
				}
			}
		}
    }

	/// <summary>
	/// Linear search of the HERO snapshot; an empty snapshot, including one never filled, answers
	/// false.
	/// </summary>
	public bool IsBeforeHaveUnit( int iID )
	{
        int i = 0;
		int iCount = 0;
		iCount = m_iBeforeHaveUnits.Count;
		for( i = 0; i < iCount; i++ )
		{
			if( iID == m_iBeforeHaveUnits[i] )
				return true;
		}

		return false;
	}

	public bool IsBeforeHaveTotalMission( int iID )
	{
        int i = 0;
		int iCount = 0;
		iCount = m_iBeforeHaveTotalMissions.Count;
		for( i = 0; i < iCount; i++ )
		{
			if( iID == m_iBeforeHaveTotalMissions[i] )
				return true;
		}

		return false;
	}

	public bool IsBeforeHaveDailyMission( int iID )
	{
        int i = 0;
		int iCount = 0;
		iCount = m_iBeforeHaveDailyMissions.Count;
		for( i = 0; i < iCount; i++ )
		{
			if( iID == m_iBeforeHaveDailyMissions[i] )
				return true;
		}

		return false;
	}

	public bool IsBeforeHaveEquip( int iID )
	{
        int i = 0;
		int iCount = 0;
		iCount = m_iBeforeHaveEquips.Count;
		for( i = 0; i < iCount; i++ )
		{
			if( iID == m_iBeforeHaveEquips[i] )
				return true;
		}

		return false;
	}

	/// <summary>
	/// True when the TID was in the ITEM snapshot with at least iCount of it, e.g. a stored count
	/// of 5 answers true for iCount 3 and false for 6; iCountOrigin is the list length, not an item
	/// count.
	/// </summary>
	public bool IsBeforeHaveItem( int iID, int iCount )
	{
        int i = 0;
		int iCountOrigin = 0;
		iCountOrigin = m_iBeforeHaveItems.Count;
		for( i = 0; i < iCountOrigin; i++ )
		{
			if( iID == m_iBeforeHaveItems[i] && iCount <= m_iBeforeHaveItemsCount[i] )
				return true;
		}

		return false;
	}

	/// <summary>
	/// Mail snapshots hold long UIDs, so the id is compared as a long.
	/// </summary>
	public bool IsBeforeHaveMail( long iID )
	{
        int i = 0;
		int iCount = 0;
		iCount = m_iBeforeHaveMails.Count;
		for( i = 0; i < iCount; i++ )
		{
			if( iID == m_iBeforeHaveMails[i] )
				return true;
		}

		return false;
	}

	public bool IsBeforeHavePayMail( long iID )
	{
        int i = 0;
		int iCount = 0;
		iCount = m_iBeforeHavePayMails.Count;
		for( i = 0; i < iCount; i++ )
		{
			if( iID == m_iBeforeHavePayMails[i] )
				return true;
		}
		return false;
	}

	public bool IsBeforeHaveFriend( long lUID )
	{
		int i = 0;
		int iCount = 0;
		iCount = m_iBeforeHaveFriendsUID.Count;
		for( i = 0; i < iCount; i++ )
		{
			if( lUID == m_iBeforeHaveFriendsUID[i] )
				return true;
		}
		return false;
	}	

	public bool IsBeforeHaveSkill( int iCharTID, int iSkillTID )
	{
        int i = 0;
		int iCount = 0;
		iCount = m_iBeforeHaveSkills.Count;
		for( i = 0; i < iCount; i++ )
		{
			// The same key text is rebuilt on every pass and compared with each stored skill key.
			string strSkill = iCharTID + "" + iSkillTID;
			if( strSkill == m_iBeforeHaveSkills[i] )
				return true;
		}
		return false;
	}

	public long GetRemainTime( long ToTime )
	{
		// Difference between the target and GetNowTicks; it turns negative once the target has
		// passed, and GetRemainTimeString passes it on as seconds.
		long iRemainSec = ToTime - JCNetworkManager.Instance.GetNowTicks();
		return iRemainSec;
	}
	
	public string GetRemainTimeString( long ToTime )
	{
		long iRemainSec = GetRemainTime( ToTime );

		// Clamping keeps a passed deadline at "00:00" instead of formatting a negative value.
		if( iRemainSec <= 0 )
			iRemainSec = 0;
	
		return GetTimeText( iRemainSec );
	}

	/// <summary>
	/// Formats seconds as [H:]MM:SS; the hour part appears only from one hour upward, is padded
	/// below ten and is never wrapped at 24. E.g. 3725 gives "01:02:05", 59 gives "00:59", 90000
	/// gives "25:00:00".
	/// </summary>
	public string GetTimeText( long iTime )
	{
		int iSec = (int)(iTime % 60);
		int iMin = (int)((iTime/60)%60);
		int iHour = (int)((iTime)/3600);

		string strText = string.Empty;
		if( 0 < iHour )
		{
			if( 10 > iHour )
				strText = string.Format( "{0:00}:", iHour );
			else
				strText = iHour.ToString() + ":";
		}

		strText += string.Format( "{0:00}:", iMin );
		strText += string.Format( "{0:00}", iSec );
		return strText;
	}

	/// <summary>
	/// Splits elapsed seconds into whole days, hours left within the day and minutes left within
	/// the hour, then picks one localized text: under five minutes, minutes, hours or days. E.g.
	/// 7300 seconds gives 0 days, 2 hours, 1 minute, so the hour text formatted with 2.
	/// </summary>
	public string GetLastLoingTime( long nSec )
	{
		long d = 24*60*60;
		long nDay = nSec / d;

		long h = (60*60);
		long nHour = (nSec % d) / h;

		long m = 60;
		long nMin = (nSec % h) / m;

		// A localized template whose placeholders do not fit the one argument makes string.Format
		// throw FormatException, which turns into an empty string, as a missing text does.
		try
		{
			if( nDay == 0 && nHour == 0 && nMin < 5 )
				return Instance().GetGameText( "GuildUI_TimeNow" );
			else if( nDay == 0 && nHour == 0 )
			{
				string pText = Instance().GetGameText( "GuildUI_TimeMin" );
				if( pText != null )
					return string.Format( pText, nMin );
				else
					return string.Empty;
			}
			else if( nDay == 0 )
			{
				string pText = Instance().GetGameText( "GuildUI_TimeHour" );
				if( pText != null )
					return string.Format( pText, nHour );
				else
					return string.Empty;
			}
			else
			{
				string pText = Instance().GetGameText( "GuildUI_TimeDay" );
				if( pText != null )
					return string.Format( pText, nDay );
				else
					return string.Empty;
			}
		}
		catch( System.FormatException )
		{
			return string.Empty;
		}
	}

	// 캐릭터가 착용할 수 있는 장비인지 판단
	public bool IsEquipEnable( ItemEquipData pData, int iLevel, int iSubJob )
	{
		// Null data or sub job zero is rejected first, because the shift below needs a sub job of
		// at least 1.
		if( null == pData || 0 == iSubJob )
			return false;

		// After the level check, iReqSubJob is read as a bit mask in which sub job n is bit n-1:
		// sub job 3 tests the value 4, so a mask of 6 admits sub jobs 2 and 3.
		if( pData.iReqLevel > iLevel )
			return false;

		// 장착 가능한 직업인지 확인
		if( 0 != ( ( 1 << ( iSubJob - 1) ) & pData.iReqSubJob ) )
			return true;		

		return false;
	}

	// 캐릭터의 레벨만 확인
	public bool IsEquipLevel( ItemEquipData pData, int iLevel )
	{
		// Unlike IsEquipEnable this does not test pData for null, so callers must pass a real data
		// object.
		if( pData.iReqLevel > iLevel )
			return false;

		return true;
	}
	
	// 캐릭터가 착용할 수 있는 직업인지 판단
	public bool IsEquipClass( ItemEquipData pData, int iSubJob )
	{
		// Same sub job bit test as IsEquipEnable, without the level requirement.
		if( null == pData || 0 == iSubJob )
			return false;

		// 장착 가능한 직업인지 확인
		if( 0 != ( ( 1 << ( iSubJob - 1) ) & pData.iReqSubJob ) )
			return true;		

		return false;
	}

	/// <summary>
	/// Combine 가능한 Item을 리턴한다.
	/// </summary>
	public int GetCombineItem( int iSubJob, int iGrade, int iSelItem, int iCombine1, int iCombine2 )
	{
		// Walks a combination chain: the item in slot iSelItem of row iGrade, then optionally its
		// ingredient at index iCombine1, then that ingredient's ingredient at iCombine2, returning
		// the ID of the deepest item found. An index outside 0 to 3 stops the walk at the level
		// before, so passing -1 for both returns the selected item itself.
		UpgradeCharacterRequirement pData = Instance().GetCharacterGradeRequirement( iSubJob );
        if( null == pData )
			return 0;

		// iGrade is used directly as a row index from 0 to 20 and iSelItem as a slot from 0 to 5;
		// anything else returns 0 before the table is indexed.
		if( iGrade < 0 || iGrade >= 21 )
			return 0;

		if( iSelItem < 0 || iSelItem >= 6 )
			return 0;

		ItemUpgradeRequirementData	pSelItem = Instance().GetItemUpgradeRequirementData( pData.m_iItems[iGrade,iSelItem] );//선택한 아이템
		ItemUpgradeRequirementData	pReq2Item = null;	//필요한 1순위
		ItemUpgradeRequirementData	pReq3Item = null;	//필요한 2순위

		if( null == pSelItem )
			return 0;

		if( iCombine1 >= 0 && iCombine1 < 4 )
			pReq2Item = Instance().GetItemUpgradeRequirementData( pSelItem.iReqItemID[iCombine1] );

		if( null != pReq2Item )
		{
			if( iCombine2 >= 0 && iCombine2 < 4 )
				pReq3Item = Instance().GetItemUpgradeRequirementData( pReq2Item.iReqItemID[iCombine2] );
		}

		// The deepest level found decides the result.
		if( null != pReq3Item ) return pReq3Item.iID;
		if( null != pReq2Item ) return pReq2Item.iID;
		if( null != pSelItem ) return pSelItem.iID;

		return 0;
	}
	
	/// <summary>
	/// Maps a grade to icon index 1 to 8 by the listed bands, e.g. 12 gives 5; grade 0, negatives
	/// and anything else unmatched also give 1, the same as grade 1.
	/// </summary>
	public int GetGradeIconIndex( int iGrade )
	{
		//- 등급표시 :
		//E급(단은 "급"을 뺀다, 이하 동)
		//D급 : 2,3,4
		//C급 : 5,6,7
		//B급 : 8,9,10
		//A급 : 11,12,13
		//S급 : 14,15,16
		//R급 : 17,18,19,20,21
		//SR급 : 22 이상
		if( 1 == iGrade )
			return 1;
		if( 2 <= iGrade && 4 >= iGrade )
			return 2;
		else if( 5 <= iGrade && 7 >= iGrade )
			return 3;
		else if( 8 <= iGrade && 10 >= iGrade )
			return 4;
		else if( 11 <= iGrade && 13 >= iGrade )
			return 5;
		else if( 14 <= iGrade && 16 >= iGrade )
			return 6;
		else if( 17 <= iGrade && 21 >= iGrade )
			return 7;
		else if( 22 <= iGrade )
			return 8;

		return 1;
	}

	/// <summary>
	/// Same bands as GetGradeIconIndex but returns the letter; grades below 1 give an empty string
	/// instead of the lowest band.
	/// </summary>
	public string GetGradeIconString( int iGrade )
	{
		//- 등급표시 :
		//E급(단은 "급"을 뺀다, 이하 동)
		//D급 : 2,3,4
		//C급 : 5,6,7
		//B급 : 8,9,10
		//A급 : 11,12,13
		//S급 : 14,15,16
		//R급 : 17,18,19,20,21
		//SR급 : 22 이상
		if( 1 == iGrade )
			return "E";
		if( 2 <= iGrade && 4 >= iGrade )
			return "D";
		else if( 5 <= iGrade && 7 >= iGrade )
			return "C";
		else if( 8 <= iGrade && 10 >= iGrade )
			return "B";
		else if( 11 <= iGrade && 13 >= iGrade )
			return "A";
		else if( 14 <= iGrade && 16 >= iGrade )
			return "S";
		else if( 17 <= iGrade && 21 >= iGrade )
			return "R";
		else if( 22 <= iGrade )
			return "SR";

		return string.Empty;
	}

	/// <summary>
	/// The TID must first exist in the general item data; the specific tables are then asked in
	/// order (equipment rarity, upgrade material grade, miscellaneous rarity), the first one
	/// holding the TID decides, and 0 means none did.
	/// </summary>
	public int GetItemGrade( int iTID )
	{
		ItemBase pItem = GetItemData( iTID );
		if( null == pItem )
			return 0;

		ItemEquipData pEquipData = GetItemEquipData( iTID );
		if( null != pEquipData )
			return pEquipData.iRare;

		ItemUpgradeRequirementData pUpgradeMaterialData = GetItemUpgradeRequirementData( iTID );
		if( null != pUpgradeMaterialData )
			return pUpgradeMaterialData.iGrade;

		ItemEtcData pEtcData = GetItemEtcData( iTID );
		if( null != pEtcData )
			return pEtcData.iRare;

		return 0;
	}

	/// <summary>
	/// Looser counterpart of IsUpgradePossibleUnit: true as soon as any single open slot
	/// (m_Requirement not 1) of the hero's current grade has its level met and its material either
	/// owned or combinable at least once.
	/// </summary>
	public bool IsHaveUpgradeItem( JCItemCharacter pServer )
	{
		if( null == pServer )
			return false;

		CharacterData pData = DataManager.Instance().GetCharacterData( pServer.m_TID );
		if( null == pData )
			return false;
		
		UpgradeCharacterRequirement pReq = Instance().GetCharacterGradeRequirement( pData.iSubJobType );
		if( null == pReq )
			return false;
		
		// 성장 가능 목록
		int j = 0;
		for( j = 0 ; j < 6 ; ++j )
		{
			if( pServer.m_Requirement[j] == 1 )
				continue;

			// m_Grade is one-based and selects row m_Grade-1, so grades 1 to 21 map to rows 0 to
			// 20; a grade outside that range skips every slot and the method ends with false.
			if( pServer.m_Grade-1 < 0 || pServer.m_Grade > 21 )
				continue;

			// A slot whose required level is above the hero's level is skipped rather than failing
			// the whole check.
			if( pReq.m_ReqLevel[pServer.m_Grade-1,j] > pServer.m_Level )
				continue;
			
			JCItemMaterial pMaterial = null;
			ItemUpgradeRequirementData pItemData = Instance().GetItemUpgradeRequirementData( pReq.m_iItems[pServer.m_Grade-1,j] );
			// A missing material entry ends the check with false, even if a later slot would have
			// passed.
			if( null == pItemData )
				return false;
			
			pMaterial = JCNetworkManager.Instance.GetItemMaterialInfo( pItemData.iID );
			if( null != pMaterial || JCNetworkManager.Instance.GetCombineItemCount(pItemData.iID) >= 1)
				return true;
		}

		return false;
	}
	
	/// <summary>
	/// This is the stricter form of IsHaveUpgradeItem: every empty slot has to be suppliable.
	/// A character without table data or requirement data, or with a grade outside 1..21, is not
	/// upgradable.
	/// </summary>
	public bool IsUpgradePossibleUnit( JCItemCharacter pServer )
	{
		if( null == pServer )
			return false;

		CharacterData pData = Instance().GetCharacterData(pServer.m_TID);
		if( null == pData )
			return false;

		UpgradeCharacterRequirement pReq = Instance().GetCharacterGradeRequirement(pData.iSubJobType);
		if( null == pReq )
			return false;

		if( pServer.m_Grade-1 < 0 || pServer.m_Grade > 21 )
			return false;

		// 사용가능 목록
		int j = 0;
		// Unlike IsHaveUpgradeItem, required levels are not checked here, and every open slot must
		// be covered by an owned material or a combinable count above zero; slots already marked 1
		// are skipped, so a hero with all six filled returns true.
		for( j = 0 ; j < 6 ; ++j )
		{
			if( pServer.m_Requirement[j] == 1 )
				continue;
			
			JCItemMaterial pMaterial = null;
			ItemUpgradeRequirementData pItemData = Instance().GetItemUpgradeRequirementData( pReq.m_iItems[pServer.m_Grade-1,j] );
			if( null == pItemData )
				return false;
			
			pMaterial = JCNetworkManager.Instance.GetItemMaterialInfo( pItemData.iID );
			if( null == pMaterial && JCNetworkManager.Instance.GetCombineItemCount(pItemData.iID) <= 0 ) return false;
		}
		
		return true;
	}

	/// <summary>
	/// Decides whether a hero can rise one rarity: the requirement row comes from the hero's iTear,
	/// the needed count from m_ReqCount at the current m_Rare, and the held amount is the material
	/// stack whose TID equals the hero TID plus any stack of the evolution stone's iMakeItem. E.g.
	/// need 30, holding 20 of the hero material and 12 stones: 32 ≥ 30, so true.
	/// </summary>
	public bool IsUpRareUnit( JCItemCharacter pServer )
	{
		if( null == pServer )
			return false;
		
		CharacterData pData = DataManager.Instance().GetCharacterData( pServer.m_TID );
		if( null == pData )
			return false;
		
		UpRareCharacterRequirement pReq = Instance().GetCharacterUpRareRequirement( pData.iTear );
		if( null == pReq )
			return false;

		int iUpRareCount = 0;
		int iCurrentCount = 0;
		JCItemMaterial pMat1 = JCNetworkManager.Instance.GetItemMaterialInfo( pServer.m_TID );
		if( null != pMat1 )
			iCurrentCount = pMat1.m_Count;
		
		if( null != pServer )
		{
			// Rarity 5 and above returns false; lower rarities index m_ReqCount directly with
			// m_Rare.
			if( pServer.m_Rare < 5 )
				iUpRareCount =  pReq.m_ReqCount[pServer.m_Rare];
			else
				return false;
		}
		else
		{
			iUpRareCount = pReq.m_ReqCount[0];
		}
		
		HeroScroll pScroll = null;
		
		if( null != pServer )
			pScroll = Instance().GetEvolutionStone( pServer.m_Rare );

		JCItemMaterial pMaterial = null;
		if( null != pScroll )
			pMaterial = JCNetworkManager.Instance.GetItemMaterialInfo( pScroll.iMakeItem );
		
		
		// A needed count of zero or less never passes.
		if( iUpRareCount > 0 )
		{
			if( null != pMaterial )
			{
				if( (iCurrentCount+pMaterial.m_Count) >= iUpRareCount )
					return true;
			}
			else
			{
				if( iCurrentCount >= iUpRareCount )
					return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// 언어변경 스크립트
	/// TID별로 이름, 설명을 현재 언어로 다시 설정
	/// </summary>
	public void ReLocalizeString()
	{
		// Each table entry keeps a text ID beside its displayed text, and this pass overwrites
		// every displayed field with GetGameText of its ID in place, so objects already held
		// elsewhere show whatever text GetGameText returns at the time of the call.
		foreach( ItemBase pItem in m_ItemDic.Values )
		{
			if( null == pItem ) continue;
			
			pItem.pItemName			= Instance().GetGameText( pItem.pItemNameID );
			pItem.pItemDescription	= Instance().GetGameText( pItem.pItemDescriptionID );
			
			//Costume
			if( 5 == pItem.iItemGroup )
			{
				ItemCostumeData pCostume = pItem as ItemCostumeData;
				if( null != pCostume )
					pCostume.pItemNickName = Instance().GetGameText( pCostume.pItemNickNameID );
			}
            else if( 1 == pItem.iItemGroup )
            {
                CharacterData pCharData = pItem as CharacterData;
                // An empty method-string ID leaves the previous text untouched.
                if (null != pCharData && 
                    false == string.IsNullOrEmpty(pCharData.pGetMethodStringID))
                {
                    pCharData.pGetMethodString = DataManager.Instance().GetGameText(pCharData.pGetMethodStringID);
                }
            }
		}

		foreach( SkillData pSkill in m_SkillDic.Values )
		{
			pSkill.pSkillName = Instance().GetGameText( pSkill.pSkillNameID );
			pSkill.pSkillDesc = Instance().GetGameText( pSkill.pSkillDescID );
		}

		foreach( BillingInfo pData in m_BillingInfoDic.Values )
		{
			pData.m_Name = Instance().GetGameText( pData.m_NameID );
		}

		foreach( AchievementData pData in m_AchievementDic.Values )
		{
			pData.Title = GetGameText( pData.TitleID );
			pData.Description = GetGameText( pData.DescriptionID );
		}

		foreach( StageInfo pData in m_StageDic.Values )
		{
			pData.m_StageName = Instance().GetGameText( pData.m_StageNameID );
			pData.m_StageStory = Instance().GetGameText( pData.m_StageStoryID );
			pData.m_ChapterName = Instance().GetGameText( pData.m_ChapterNameID );
		}
		
		foreach( MineStageInfo pData in m_MineStageDic.Values )
		{
			pData.m_StageName = Instance().GetGameText( pData.m_StageNameID );
			pData.m_StageStory = Instance().GetGameText( pData.m_StageStoryID );
			pData.m_ChapterName = Instance().GetGameText( pData.m_ChapterNameID );
		}

		// Event stages use the same StageInfo fields as normal stages but live in their own
		// dictionary, so both need refreshing.
		foreach( StageInfo pData in m_EventStageDic.Values )
		{
			pData.m_StageName = Instance().GetGameText( pData.m_StageNameID );
			pData.m_StageStory = Instance().GetGameText( pData.m_StageStoryID );
			pData.m_ChapterName = Instance().GetGameText( pData.m_ChapterNameID );
		}

		foreach( RaidInfo pData in m_RaidDic.Values )
		{
			pData.m_RaidName = Instance().GetGameText( pData.m_RaidNameID );
			pData.m_RaidDesc = Instance().GetGameText( pData.m_RaidDescID );
		}

		foreach( DungeonGroupInfo pData in m_DungeonGroupDic.Values )
		{
			pData.m_Name = Instance().GetGameText( pData.m_NameID );
			pData.m_Desc = Instance().GetGameText( pData.m_DescID );
			pData.m_EnemyDesc = Instance().GetGameText( pData.m_EnemyDescID );
		}

		foreach( DungeonInfo pData in m_DungeonDic.Values )
		{
			pData.m_DungeonEffectDesc = Instance().GetGameText( pData.m_DungeonEffectDescID );
		}
		
		foreach( DungeonGroupInfo pData in m_DailyDungeonGroupDic.Values )
		{
			pData.m_Name = Instance().GetGameText( pData.m_NameID );
			pData.m_Desc = Instance().GetGameText( pData.m_DescID );
			pData.m_EnemyDesc = Instance().GetGameText( pData.m_EnemyDescID );
		}
		
		foreach( DungeonInfo pData in m_DailyDungeonDic.Values )
		{
			pData.m_DungeonEffectDesc = Instance().GetGameText( pData.m_DungeonEffectDescID );
		}

		foreach( ConquestInfo pData in m_ConquestDic.Values )
		{
			pData.ConquestName = Instance().GetGameText( pData.ConquestNameID );
			pData.ConquestStory = Instance().GetGameText( pData.ConquestStoryID );
		}

		foreach( ConquestRaidInfo pData in m_ConquestRaidDic.Values )
		{
			pData.m_RaidName = Instance().GetGameText( pData.m_RaidNameID );
			pData.m_RaidDesc = Instance().GetGameText( pData.m_RaidDescID );
		}

		foreach( SpecialMission pMission in m_SpecialMissionDic.Values )
		{
			pMission.m_MissionName = Instance().GetGameText( pMission.m_MissionNameID );
			pMission.m_MissionDesc = Instance().GetGameText( pMission.m_MissionDescID );
		}

		foreach( MissionPackage pPack in m_MissionPackageDic.Values )
		{
			pPack.m_MissionName = Instance().GetGameText( pPack.m_MissionNameID );
		}
	}
	
	/// <summary>
	/// 인트로 파일을 읽음
	/// 파일이름을 받는다.
	/// </summary>
	public void LoadIntroFile( string sFileName, string sImageName = null )
	{
		// The previous intro is cleared first, so a missing asset leaves m_sIntroText null rather
		// than stale. The asset path is Common/intro/ plus the name under Resources, and splitting
		// on both CRLF and LF gives the same lines for either line ending; empty lines are kept,
		// so "a\n\nb" gives three entries.
		m_sIntroText = null;
		
		TextAsset textAsset = Resources.Load( "Common/intro/" + sFileName, typeof(TextAsset) ) as TextAsset;
		if( textAsset != null )
		{
			string text = textAsset.text;
			string[] newline = { "\r\n", "\n" };
			m_sIntroText = text.Split( newline, StringSplitOptions.None );
		}
	}
	
	/// <summary>
	/// 튜토리얼 파일을 읽음
	/// 파일이름을 받는다.
	/// </summary>
	public bool LoadTutorialFile( string sFileName )
	{
		// Returns false when the asset is missing or its text is empty; in both cases
		// m_sTutorialText is left null or empty.
		m_sTutorialText = null;
		
		TextAsset textAsset = Resources.Load( "Common/tutorial/" + sFileName, typeof(TextAsset) ) as TextAsset;
		if( textAsset != null )
			m_sTutorialText = textAsset.text;
		
		if( null == m_sTutorialText || m_sTutorialText.Length == 0 )
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Builds a text report of one character's stats across grade steps 1→2 up to 20→21. For each
	/// step it fills iStarStat through SetOriginStat at the current grade with all six requirement
	/// slots set to 1, and iGradeStat at the next grade with no requirement array, then prints each
	/// of the nine stats as old-&gt;new(diff). An unknown TID gives empty text.
	/// </summary>
	public string SaveChangeStat( int iTiD )
	{
		CharacterData pData = GetCharacterData( iTiD );
		if( null == pData )
			return string.Empty;
		
		string strStat = string.Empty;
		int i = 0;
		int[] iStarStat = new int[9];
		byte[] aRequirement = new byte[6];
		
		for( i = 0 ; i < 6 ; ++i )
			aRequirement[i] = 1;
		
		strStat += "Name : " + pData.pItemName + "\n";
		
		int[] iGradeStat = new int[9];
		for( i = 1; i < 21; ++i )
		{
			SetOriginStat( iStarStat, pData, aRequirement, i, 1, 1, 0, 0, 0 );
			SetOriginStat( iGradeStat, pData, null, i+1, 1, 1, 0, 0, 0 );
			
			strStat += "Grade : " + i +"->" + (i+1) + "\n";
			
			int j = 0;
			for( j = 0 ; j < 9 ; ++j )
			{
				// Stat types are numbered from 1, hence j+1 for GetStatString while the arrays are
				// indexed from 0.
				strStat += GetStatString( j+1 ) + ":";
				strStat += iStarStat[j] + "->" + iGradeStat[j] + "(" + ( iGradeStat[j] - iStarStat[j] ) + ")\n";
			}
		}
		
		strStat += "\n";
		strStat += "\n";
		strStat += "\n";
		
		return strStat;
	}
	
	public void SaveFile( string strFile, string strText )
	{
		// strFile is appended directly to streamingAssetsPath with no separator, so it has to
		// begin with a slash; FileMode.Create replaces any existing file.
		strFile = Application.streamingAssetsPath + strFile;
		
		FileStream stream = new FileStream( strFile, FileMode.Create, FileAccess.Write );
		StreamWriter writer = new StreamWriter( stream );
		
		writer.WriteLine(strText);
		
		writer.Close();
		stream.Close();
	}

	/// <summary>
	/// 빌드버전을 구분한다.
	/// 예)1.28.5.2
	/// </summary>
	public void GetBuildVersion( string strVersion, out int iMajor, out int iMinor, out int iPoint )
	{
		// Each part starts at 1 and keeps that value when its piece is missing or not a number;
		// e.g. "1.28.5" gives major 1, minor 28, point 5.
		iMajor = 1;
		iMinor = 1;
		iPoint = 1;
		if( string.IsNullOrEmpty(strVersion) )
			return;

		string strMajor = null;
		string strMinor = null;
		string strPoint = null;

		int nPoint = strVersion.IndexOf(".");
		if( -1 != nPoint )
		{
			strMajor = strVersion.Substring( 0, nPoint );
			strVersion = strVersion.Substring( nPoint+1, strVersion.Length - (nPoint+1) );
		}

		nPoint = strVersion.IndexOf(".");
		if( -1 != nPoint )
		{
			strMinor = strVersion.Substring( 0, nPoint );
			strPoint = strVersion.Substring( nPoint+1, strVersion.Length - (nPoint+1) );
		}

		int iInfo;
		if( !string.IsNullOrEmpty(strMajor) && int.TryParse(strMajor, out iInfo) )
		{
			iMajor = iInfo;
		}

		if( !string.IsNullOrEmpty(strMinor) && int.TryParse(strMinor, out iInfo) )
		{
			iMinor = iInfo;
		}

		if( !string.IsNullOrEmpty(strPoint) && int.TryParse(strPoint, out iInfo) )
		{
			iPoint = iInfo;
		}
	}

	/// <summary>
	/// 요청하는 버젼이 서버보다 높은지, 낮은지를 체크한다.
	/// </summary>
	/// <param name="iMajor">현재 버전 대분류</param>
	/// <param name="iMinor">현재 버전 중분류</param>
	/// <param name="iPoint">현재 버전 소분류</param>
	/// <param name="iDiffMajor">서버 버전 대분류</param>
	/// <param name="iDiffMinor">서버 버전 중분류</param>
	/// <param name="iDiffPoint">서버 버전 소분류</param>
	public eVersionDiff CheckBuildVersion( int iMajor, int iMinor, int iPoint, int iDiffMajor, int iDiffMinor, int iDiffPoint )
	{
		// Compares major, then minor, then point, and the first part that differs decides, High
		// meaning the first triple is newer. E.g. 1.28.5 against 1.30.0 is Low because 28 < 30,
		// whatever the point values.
		if( iMajor == iDiffMajor && iMinor == iDiffMinor && iPoint == iDiffPoint )
			return eVersionDiff.Same;

		if( iMajor > iDiffMajor )
			return eVersionDiff.High;
		else if( iMajor < iDiffMajor )
			return eVersionDiff.Low;
		else if( iMinor > iDiffMinor )
			return eVersionDiff.High;
		else if( iMinor < iDiffMinor )
			return eVersionDiff.Low;
		else if( iPoint > iDiffPoint )
			return eVersionDiff.High;
		else if( iPoint < iDiffPoint )
			return eVersionDiff.Low;

		return eVersionDiff.Same;
	}

	/// <summary>
	/// 번역관련 코드
	/// </summary>
	public void SetLanguageCode()
	{
		// Sets the short code in m_Language from m_eLanguageType, with any unlisted value falling
		// back to "en", and only afterwards asks UIManager to change the font.
		switch (Instance().m_eLanguageType)
		{
			case ELanguageType.ELanguageType_Korea:
				m_Language = "ko";
				break;
			
			case ELanguageType.ELanguageType_English:
				m_Language = "en";
				break;
			
			case ELanguageType.ELanguageType_China:
				m_Language = "cn";
				break;
			
			case ELanguageType.ELanguageType_Germany:
				m_Language = "de";
				break;
			
			case ELanguageType.ELanguageType_Spain:
				m_Language = "es";
				break;
			
			case ELanguageType.ELanguageType_France:
				m_Language = "fr";
				break;
						
			case ELanguageType.ELanguageType_Italy:
				m_Language = "it";
				break;
						
			case ELanguageType.ELanguageType_Portugal:
				m_Language = "pt";
				break;
						
			case ELanguageType.ELanguageType_Russia:
				m_Language = "ru";
				break;

			case ELanguageType.ELanguageType_Japan:
				m_Language = "ja";
				break;

			case ELanguageType.ELanguageType_Taiwan:
				m_Language = "tw";
				break;

			case ELanguageType.ELanguageType_Thailand:
				m_Language = "th";
				break;

			case ELanguageType.ELanguageType_Indonesia:
				m_Language = "id";
				break;

			default:
				m_Language = "en";
				break;
		}
		
		UIManager.Instance().ChangeFont();
	}
	
	/// <summary>
	/// 번역관련 코드
	/// </summary>
	public string GetLocalCVPath()
	{
		// Only Korean, English and Taiwanese have their own suffix; every other language gets
		// "_en".
		switch (Instance().m_eLanguageType)
		{
		case ELanguageType.ELanguageType_Korea:
			
			//KO/XX_cv.assetnfo
			return "_ko";
			
		case ELanguageType.ELanguageType_English:
			
			//EN/XX_cv.assetnfo
			return "_en";

		case ELanguageType.ELanguageType_Taiwan:
			return "_tw";
		}
		return "_en";
	}
		
	public void SwitchCVSound( ELanguageType eBegin, ELanguageType eChange )
	{
		// Does nothing when the language did not change. Otherwise comment sounds are reloaded,
		// model CV data removed, sound load flags cleared and unused sounds released, and
		// Resources.UnloadUnusedAssets runs last so it can free what those steps let go.
		bool bReload = false;
		if( eBegin != eChange )
			bReload = true;
		
		if( false == bReload )
			return;
		
		SoundManager.Instance().RemoveCommentSound();
		SoundManager.Instance().LoadCommentSound();
		
		ModelManager pModel = ModelManager.Instance();
		pModel.RemoveCV();
		
		SoundManager.Instance().SetLoadFlagAllDisable();
		SoundManager.Instance().ReleaseSoundNoneUse();
		Resources.UnloadUnusedAssets();
	}
    #region Emoji
    /// <summary>
    /// Walks UTF-16 text, joining each surrogate pair into one code point and skipping its second
    /// half. Any code point above 0xFFFF, or a single unit from 0xD800 to 0xEFFF, counts as a hit,
    /// which includes a lone surrogate unit. Plain letters and Hangul syllables lie below 0xD800
    /// and pass.
    /// </summary>
    public bool IsInEmojiString(string str)
    {
		if( string.IsNullOrEmpty(str) )
			return false;

        int i = 0;
        for(i = 0; i < str.Length; i++)
        {
            int codepoint = 0;

            /* Need to convert UTF-16 surrogates to UTF-32 */
            if(char.IsSurrogatePair(str, i))
            {
                codepoint = char.ConvertToUtf32(str, i);
                ++i;
            }
            else
            {
                codepoint = str[i];
            }

            /* Check the codepoint */
            if((codepoint >= 0xd800 && codepoint <= 0xefff) || codepoint > 0xffff)
            {
                return true;
            }
        }

        return false;
    }
    #endregion
	
	/// <summary>
	/// UIManager의 폰트 리스트에 사용된 모든 문자를 대입하여 
	/// 미리 생성을 해주면 프리징 없이 폰트생성이 가능하다.
	/// </summary>
    public string MakeTempPreLoadTexts()
    {
		// 107p = 2048
		Dictionary<string,bool> charList = new Dictionary<string, bool>();
		// Each distinct character of every game text is appended once after the fixed digits and
		// Latin letters. The 2048 limit counts only the characters from texts, so the result can
		// reach 2048 plus the 62 fixed ones. Substring(i,1) takes single UTF-16 units, so a
		// surrogate pair goes in as two halves.
		StringBuilder strBuilder = new StringBuilder(2048);
		
		//기본 문자. 사용안할 문자도 3개정돈 미리 넣어주자.
		strBuilder.Append( "1234567890ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz" );

    	foreach( string str in m_TextDic.Values ) 
    	{
			int i = 0;
			for( i = 0 ; i < str.Length ; ++i )
			{
				string oneChar = str.Substring(i,1);
				bool bValue;
				if( false == charList.TryGetValue(oneChar,out bValue) )
				{
					charList.Add(oneChar,true);
					strBuilder.Append(oneChar);

					if( charList.Count >= 2048 )
						return strBuilder.ToString();
				}
			}
    	}

		return strBuilder.ToString();
	}
	

	/// <summary>
	/// 따로 따로노는 길드버프들을 전체 리스트에 추가
	/// </summary>
	public void AddGuildBuff( int iID )
	{
		// The slot is the ID's remainder by 99000, so 99003 lands in slot 3. Only slots 0 to 6 are
		// kept, a later ID with the same remainder replaces the earlier one, and negative IDs give
		// a negative remainder and are dropped.
		int iFind = iID % 99000;

		if( iFind >= 7 || iFind < 0 )
			return;

		m_iGuildPassiveIDs[iFind] = iID;
	}

	public void AddSmithyStone( int iID, int Grade, int Type )
	{
		// Three parallel lists are kept in step; an ID that is already present is ignored, so its
		// first grade and type stay.
		int i = 0;
		for( i = 0; i < m_SmithyStoneList.Count; i++ )
		{
			if( m_SmithyStoneList[i] == iID )
				return;
		}
		m_SmithyStoneList.Add( iID );
		m_SmithyGradeList.Add( Grade );
		m_SmithyTypeList.Add( Type );
	}

	//대장간 주문서 접근
	public int GetSmithyStone( int iICount, int Grade, int Type )
	{
		// If the parallel lists ever differ in length, nothing is looked up and 0 is returned.
		if( 	m_SmithyGradeList.Count != m_SmithyStoneList.Count
			||	m_SmithyGradeList.Count != m_SmithyTypeList.Count  )
		{
			return 0;
		}

		int iCount = 0;

		// Returns the iICount-th stone, counting from zero, among those with the given grade and
		// type in insertion order. E.g. with stones A, B, C where only A and C match, index 1
		// gives C and index 2 gives 0.
		for( int i = 0; i < m_SmithyStoneList.Count; i++ )
		{
			if( m_SmithyGradeList[i] == Grade 
				&& m_SmithyTypeList[i] == Type )
			{
				if( iCount == iICount )
					return m_SmithyStoneList[i];

				iCount++;
			}
		}

		return 0;
	}

	public bool IsRaidType( EPlaySlotType eType )
	{
		// These range checks rely on each slot family's enum values being contiguous and in order;
		// the explore range runs from Explore1 through Mine, so Mine counts as explore.
		if( EPlaySlotType.EPlaySlotType_Raid1 <= eType
			&& EPlaySlotType.EPlaySlotType_Raid3 >= eType )
			return true;
		return false;
	}

	public bool IsDungeonType( EPlaySlotType eType )
	{
		if( EPlaySlotType.EPlaySlotType_Dungeon1 <= eType
			&& EPlaySlotType.EPlaySlotType_Dungeon3 >= eType )
			return true;
		return false;
	}

	public bool IsDailyDungeonType( EPlaySlotType eType )
	{
		if( EPlaySlotType.EPlaySlotType_DailyDungeon1 <= eType
			&& EPlaySlotType.EPlaySlotType_DailyDungeon5 >= eType )
			return true;
		return false;
	}

	public bool IsGuildWarType( EPlaySlotType eType )
	{
		if( EPlaySlotType.EPlaySlotType_GuildWar1 <= eType
			&& EPlaySlotType.EPlaySlotType_GuildWar2 >= eType )
			return true;
		return false;
	}

	public bool IsExploreType( EPlaySlotType eType )
	{
		if( EPlaySlotType.EPlaySlotType_Explore1 <= eType
			&& EPlaySlotType.EPlaySlotType_Mine >= eType )
			return true;
		return false;
	}
	
	public IEnumerator ReadBlockUserList()
	{
		// Coroutine that reads BlockUserList.txt from the persistent data path through WWW with a
		// file URL, then replaces m_BlockUserList with the Name attribute of each child of the
		// document's first node. A missing or empty file keeps the current list, and any exception
		// is swallowed by the empty catch.
		WWW www = new WWW( "file://" + Application.persistentDataPath + "/BlockUserList.txt" );
        yield return www;
	
        try
        {
            if (www.isDone && www.error == null && www.bytes.Length > 0)
            {
                XmlDocument XmlDoc = new XmlDocument();
                // With a null resolver, external DTDs and entities named in the file are not
                // fetched while loading.
                XmlDoc.XmlResolver = null;
                XmlDoc.Load(new StringReader(www.text));
                if (null == XmlDoc.FirstChild)
                    yield break;
                if (null == XmlDoc.FirstChild.ChildNodes)
                    yield break;

                // Clearing happens only after the document has loaded and has a first node with
                // children, so a load failure leaves the old names in place.
                m_BlockUserList.Clear();

                XmlNodeList NodeList = XmlDoc.FirstChild.ChildNodes;
                for (int i = 0 ; i < NodeList.Count ; i++)
                {
                    XmlElement Element = NodeList[i] as XmlElement;

                    m_BlockUserList.Add( Element.GetAttribute("Name") );
                }
                www.Dispose();
            }
        }
        catch
        {
        }
	}
	
	
	public void SaveBlockUserList()
	{
		// Writes the format ReadBlockUserList expects: a List root holding one User element per
		// name, the name stored in its Name attribute, saved to the same path and replacing the
		// previous file.
		XmlDocument XmlDoc = new XmlDocument();
		
		XmlNode RootNode		= XmlDoc.AppendChild( XmlDoc.CreateElement("List") );
		
		for( int i = 0 ; i < m_BlockUserList.Count ; ++i )
		{
			XmlElement ListNode	= XmlDoc.CreateElement("User");
			ListNode.SetAttribute( "Name", m_BlockUserList[i] );
			
			RootNode.AppendChild( ListNode );
		}
		
        XmlDoc.Save(Application.persistentDataPath + "/BlockUserList.txt");
	}
}
