 /*
  * Loads game data tables from binary data files into shared DataManager state: equipment
  * dismantle and enchant rows, character upgrade and rare-up requirements, potential rates, one
  * client config, and normal, mine, event and tutorial stages with their spawns and drops. Each
  * reader follows one pattern: skip unless IsPossibleDataAccess allows the table, read a byte
  * count, a block of that many bytes and a row count, then read every row's fields in a fixed
  * order, checking m_ReadSuccess before each row and normally finishing with CheckLoadComplete.
  * Monster and drop readers attach their rows to stages looked up by index, so each stage table
  * must be read before its monster and drop tables. GetBattleEndTime turns the loaded battle times
  * into a forced end time for a play slot.
  */
 using UnityEngine;
using System;
using LitJson;

public partial class DataManager : MonoBehaviour
{
	#region 장비 분해
	/// <summary>
	/// Appends one EquipmentDismantleInfo per row to m_EquipmentDismantleList. A row holds 26
	/// numbers: a TID that is read but not stored, five header values, then five drop slots of four
	/// numbers each.
	/// </summary>
	public void ReadEquipmentDismantle()
	{
		// The DSFiles value picks both the access check and the data file entry in m_DSFiles.
		int	iFile	= (int)DSFiles.DS_EquipmentDismantle;
		if (IsPossibleDataAccess(iFile) == false)
			return;
		
		DSDataFile		pfile	= m_DSFiles[iFile];
		int				iSize	= 0;
		int				iEA		= 0;
		int				iTmpTID	= 0;
		
		// Header order is fixed for every table here: byte count, a block of that many bytes, then
		// the row count iEA that bounds the loop.
		pfile.ReadNumber( out iSize );
		byte[]			pBinray = null;

		pfile.ReadBinary( out pBinray, iSize );
		pfile.ReadNumber( out iEA );
		
		EquipmentDismantleInfo pInfo = null;

		// m_ReadSuccess is tested only at the start of a row, so a row during which reading failed
		// has already been added before the loop stops on the next pass.
		for( int i = 0; i < iEA; ++i )
		{	
			// 파싱 실패 체크
			if( pfile.m_ReadSuccess == false )
			{
				print("ReadEquipmentDismantle Error");
				break;
			}

			pInfo = new EquipmentDismantleInfo();
			
			// The TID is read only to keep the stream position; rows are stored in file order with
			// no key, so duplicates are all kept.
			pfile.ReadNumber( out iTmpTID );
			pfile.ReadNumber( out pInfo.m_Rare );
			pfile.ReadNumber( out pInfo.m_ItemType );
			pfile.ReadNumber( out pInfo.m_ReqLevelMin );
			pfile.ReadNumber( out pInfo.m_ReqLevelMax );
			pfile.ReadNumber( out pInfo.m_GamePoint );

			// m_DropItem must already hold at least five entries when the info object is built,
			// because the reads write straight into its elements; a shorter array throws here.
			for( int n = 0; n < 5; ++n )
			{
				pfile.ReadNumber( out pInfo.m_DropItem[n].m_ItemTID );
				pfile.ReadNumber( out pInfo.m_DropItem[n].m_MinCount );
				pfile.ReadNumber( out pInfo.m_DropItem[n].m_MaxCount );
				pfile.ReadNumber( out pInfo.m_DropItem[n].m_Probability );
			}

			m_EquipmentDismantleList.Add( pInfo );
		}		
		
		// 데이터 로드 검사
		pfile.CheckLoadComplete();
	}
	#endregion

	#region 장비 마법 인챈트 테이블
	/// <summary>
	/// Appends one EquipmentMagicalInfo per row to m_EquipmentMagicalList. Each row is 12 numbers:
	/// five header values, three material pairs of item TID and count, then the option TID.
	/// </summary>
	public void ReadEquipmentMagical()
	{
		int	iFile	= (int)DSFiles.DS_EquipmentMagical;
		if( IsPossibleDataAccess(iFile) == false )
			return;
		
		DSDataFile		pfile	= m_DSFiles[iFile];
		int				iSize	= 0;
		int				iEA		= 0;
		
		pfile.ReadNumber( out iSize );
		byte[]			pBinray = null;

		pfile.ReadBinary( out pBinray, iSize );
		pfile.ReadNumber( out iEA );
		
		EquipmentMagicalInfo pInfo = null;

		for( int i = 0; i < iEA; ++i )
		{	
			// 파싱 실패 체크
			if( pfile.m_ReadSuccess == false )
			{
				print("ReadEquipmentMagical Error");
				break;
			}

			pInfo = new EquipmentMagicalInfo();
			
			pfile.ReadNumber( out pInfo.m_TID );
			pfile.ReadNumber( out pInfo.m_MagicalType );
			pfile.ReadNumber( out pInfo.m_ReqLevel );
			pfile.ReadNumber( out pInfo.m_EquipmentType );
			pfile.ReadNumber( out pInfo.m_GamePoint );

			// m_ReqMaterial needs at least three entries, written in place as item TID then count.
			for( int j =0 ; j < 3; j++ )
			{
				pfile.ReadNumber( out pInfo.m_ReqMaterial[j].m_ItemTID );
				pfile.ReadNumber( out pInfo.m_ReqMaterial[j].m_ItemCount );
			}

			pfile.ReadNumber( out pInfo.m_OptionTID );			

			m_EquipmentMagicalList.Add( pInfo );
		}		
		
		// 데이터 로드 검사
		pfile.CheckLoadComplete();
	}
	#endregion


	#region 캐릭터 승급 필요 리스트
	/// <summary>
	/// Builds one UpgradeCharacterRequirement per character ID in m_UpgradeCharacterRequirementDic,
	/// with each row filling one step of it. A row is index, character ID, step, then six level and
	/// item pairs.
	/// </summary>
	public void ReadUpgradeCharacterRequirement()
	{
		int	iFile	= (int)DSFiles.DS_UpgradeCharacterRequirement;
		if (IsPossibleDataAccess(iFile) == false)
			return;
		
		DSDataFile		pfile	= m_DSFiles[iFile];
		int				iSize	= 0;
		int				iEA		= 0;
		
		pfile.ReadNumber( out iSize );
		byte[]			pBinray = null;

		pfile.ReadBinary( out pBinray, iSize );
		pfile.ReadNumber( out iEA );
		
		for( int i = 0; i < iEA; ++i )
		{	
			// 파싱 실패 체크
			if( pfile.m_ReadSuccess == false )
			{
				print("ReadUpgradeCharacterRequirement Error");
				break;
			}

			int iIndex;
			// The row index is read only to advance the stream.
			pfile.ReadNumber( out iIndex );
			
			int	iCID;
			pfile.ReadNumber( out iCID );
			
			UpgradeCharacterRequirement pInfo = null;
			
			// 테이블에 TID(hierarchyTID)가 등록되지 않은 케릭터면 리스트에 새로 생성
			if( ( pInfo = GetCharacterGradeRequirement( iCID ) ) == null )
			{
				pInfo = new UpgradeCharacterRequirement();
				m_UpgradeCharacterRequirementDic.Add( iCID, pInfo );
			}
			
			int	iStep;
			pfile.ReadNumber( out iStep );
			
			// The step is 1-based: iStep 3 writes m_ReqLevel[2, 0..5] and m_iItems[2, 0..5], with
			// level and item values interleaved. A step of 0 or one past the first dimension of
			// the arrays throws an index exception.
			for( int s = 0; s < 6; ++s )
			{
				pfile.ReadNumber( out pInfo.m_ReqLevel[(iStep - 1), s] );
				pfile.ReadNumber( out pInfo.m_iItems[(iStep - 1), s] );
			}
		}		
		
		// 데이터 로드 검사
		pfile.CheckLoadComplete();
	}
	#endregion
	
	#region 캐릭터 돌파 필요 리스트
	/// <summary>
	/// Builds one UpRareCharacterRequirement per character ID in m_UpRareCharacterRequirementDic; a
	/// row is character ID, five required counts, then the change count.
	/// </summary>
	public void ReadUpRareCharacterRequirement()
	{
		int	iFile	= (int)DSFiles.DS_UprareCharacterRequirement;
		if (IsPossibleDataAccess(iFile) == false)
			return;
		
		DSDataFile		pfile	= m_DSFiles[iFile];
		int				iSize	= 0;
		int				iEA		= 0;
		
		pfile.ReadNumber( out iSize );
		byte[]			pBinray = null;

		pfile.ReadBinary( out pBinray, iSize );
		pfile.ReadNumber( out iEA );
		
		for( int i = 0; i < iEA; ++i )
		{	
			// 파싱 실패 체크
			if( pfile.m_ReadSuccess == false )
			{
				print("ReadUpRareCharacterRequirement Error");
				break;
			}

			int	iCID;
			pfile.ReadNumber( out iCID );
			
			UpRareCharacterRequirement pInfo = null;
			
			// 테이블에 TID(hierarchyTID)가 등록되지 않은 케릭터면 리스트에 새로 생성
			if( ( pInfo = GetCharacterUpRareRequirement( iCID ) ) == null )
			{
				pInfo = new UpRareCharacterRequirement();
				m_UpRareCharacterRequirementDic.Add( iCID, pInfo );
			}
			else
				return;
			
			// m_ReqCount must hold at least five entries.
			for( int s = 0; s < 5; ++s )
			{
				pfile.ReadNumber( out pInfo.m_ReqCount[s] );
			}
			
			pfile.ReadNumber( out pInfo.m_ChangeCount );			
		}
		
		// 데이터 로드 검사
		pfile.CheckLoadComplete();
	}
	#endregion
	#region 캐릭터 각성 포텐셜
	/// <summary>
	/// Reads rate rows that are 21 numbers wide into m_pChUpPotential, using the row position to
	/// pick the target; every value is divided by 10000, so 2500 becomes 0.25.
	/// </summary>
	public void ReadUpCharacterpotential()
	{
		int	iFile	= (int)DSFiles.DS_upcharacter_potential;
		if (IsPossibleDataAccess(iFile) == false)
			return;
		
		DSDataFile		pfile	= m_DSFiles[iFile];
		int				iSize	= 0;
		int				iEA		= 0;
		
		pfile.ReadNumber( out iSize );
		byte[]			pBinray = null;

		pfile.ReadBinary( out pBinray, iSize );
		pfile.ReadNumber( out iEA );		

		for( int i = 0; i < iEA; ++i )
		{	
			// 파싱 실패 체크
			if( pfile.m_ReadSuccess == false )
			{
				print("ReadUpCharacterpotential Error");
				break;
			}

			int	iNum	= 0;

			// All 21 numbers are read on every row, even those the branches skip with continue, so
			// the next row starts at the right place. Rows after the fourth are read and ignored.
			for( int j = 0; j < 21; ++j )
			{
				pfile.ReadNumber( out iNum );
				// Row 0 fills the first five m_fTearPoten values and row 1 the first five
				// m_fUpRarePoten values.
				if( i == 0 )
				{
					if( j >= 5 )	continue;
					m_pChUpPotential.m_fTearPoten[j] = iNum * 0.0001f;
				}
				else if( i == 1 )
				{
					if( j >= 5 )	continue;
					m_pChUpPotential.m_fUpRarePoten[j] = iNum * 0.0001f;
				}
				else if ( i == 2 )
				{
					// Row 2 writes all 21 values, so m_fUpGradePoten must have at least 21
					// entries.
					m_pChUpPotential.m_fUpGradePoten[j] = iNum * 0.0001f;
				}
				else if ( i == 3 )
				{
					// Row 3 keeps only its first number, as a single rate.
					if( j >= 1 )	continue;
					m_pChUpPotential.m_fUpLevelPoten = iNum * 0.0001f;
				}
			}
		}		
		
		// 데이터 로드 검사
		pfile.CheckLoadComplete();
	}
	#endregion
	#region 클라이언트 컨피그
	/// <summary>
	/// Fills the single m_pClientCofing object; every row overwrites the same fields, so after the
	/// loop the last row's values are the ones in effect.
	/// </summary>
	public void ReadClientConfig()
	{
		int	iFile	= (int)DSFiles.DS_ClientConfig;
		if (IsPossibleDataAccess(iFile) == false)
			return;

		DSDataFile		pfile	= m_DSFiles[iFile];
		int				iSize	= 0;
		int				iEA		= 0;
		
		pfile.ReadNumber( out iSize );
		byte[]			pBinray = null;

		pfile.ReadBinary( out pBinray, iSize );
		pfile.ReadNumber( out iEA );

		for( int i = 0; i < iEA; ++i )
		{	
			// 파싱 실패 체크
			if( pfile.m_ReadSuccess == false )
			{
				print("ReadClientConfig Error");
				break;
			}

			int iTid;
			// The TID is read only to keep the stream position.
			pfile.ReadNumber( out iTid );

			pfile.ReadNumber( out m_pClientCofing.m_iRageHitPoint );
			pfile.ReadNumber( out m_pClientCofing.m_iRageCriticalHitPoint );
			pfile.ReadNumber( out m_pClientCofing.m_iRageSkillHitPoint );
			pfile.ReadNumber( out m_pClientCofing.m_iRageAttackPoint );
			pfile.ReadNumber( out m_pClientCofing.m_iRageDeadPoint );
			pfile.ReadNumber( out m_pClientCofing.m_iForceAttackPoint );
			pfile.ReadNumber( out m_pClientCofing.m_iForceCriticalAttackPoint );
			pfile.ReadNumber( out m_pClientCofing.m_iForceDeadPoint );
			int iTmp;
			pfile.ReadNumber( out iTmp );
			// Stored in milliseconds and converted to seconds: 1500 becomes 1.5.
			m_pClientCofing.m_fAggravationCheckTime = iTmp * 0.001f;
			pfile.ReadNumber( out m_pClientCofing.m_iAggravationSubValue );
			pfile.ReadNumber( out iTmp );
			// These four rates are stored as parts of 10000: 2500 becomes 0.25.
			m_pClientCofing.m_fCriPoison = iTmp / 10000.0f;
			pfile.ReadNumber( out iTmp );
			m_pClientCofing.m_fCriBleeding = iTmp / 10000.0f;
			pfile.ReadNumber( out iTmp );
			m_pClientCofing.m_fCriBurn = iTmp / 10000.0f;
			pfile.ReadNumber( out iTmp );
			m_pClientCofing.m_fCriDefaultAttack = iTmp / 10000.0f;


			// The bound is inclusive, so MAGIC_REFLECTION + 1 strings are read, and m_BuffEffectID
			// needs that many entries.
			for( int j = 0; j <= ClientConfig.MAGIC_REFLECTION; ++j )
				pfile.ReadString( out m_pClientCofing.m_BuffEffectID[j] );

			pfile.ReadNumber( out iTmp );
			// Kept as read, with no scaling.
			m_pClientCofing.m_fFriendUnitRemainTime = iTmp;

			pfile.ReadNumber( out iTmp );
			// Clamped to 0..1 after scaling: -5 gives 0, 12000 gives 1, 5000 gives 0.5.
			if ( iTmp < 0 )
				m_pClientCofing.m_fDragEff_TimeRate		= 0.0f;
			else if ( iTmp > 10000 )
				m_pClientCofing.m_fDragEff_TimeRate		= 1.0f;
			else
				m_pClientCofing.m_fDragEff_TimeRate		= iTmp/10000.0f;

			pfile.ReadNumber( out iTmp );
			// Zero or negative gives 0; larger values are scaled by 1/10000 with no upper clamp,
			// so 15000 gives 1.5.
			if ( iTmp <= 0 )
				m_pClientCofing.m_fSkillLv5ExtendRate	= 0.0f;
			else
				m_pClientCofing.m_fSkillLv5ExtendRate	= iTmp/10000.0f;

			// m_iArenaSkillID needs STAGE_SKILLNUM entries; the same applies to m_iConquestSkillID
			// below.
			for( int j = 0; j < ClientConfig.STAGE_SKILLNUM; ++j )
			{
				pfile.ReadNumber( out m_pClientCofing.m_iArenaSkillID[j] );
			}

			pfile.ReadNumber( out m_pClientCofing.m_iCriticalMax );
			pfile.ReadNumber( out m_pClientCofing.m_iDodgeMax );
			// The read value is replaced by 10000 minus it, floored at 1, and read back through
			// Instance(): 2000 gives 8000, while 10000 or more gives 1. It only affects this
			// object if Instance() returns it.
			m_pClientCofing.m_iDodgeMax = Math.Max( 1, 10000 - Instance().m_pClientCofing.m_iDodgeMax );

			for( int j = 0; j < ClientConfig.STAGE_SKILLNUM; ++j )
			{
				pfile.ReadNumber( out m_pClientCofing.m_iConquestSkillID[j] );
			}			

			// Battle times are read in file order into slots 9, 5, 8, 2, 11, 16, 19 and 10; no
			// other slot of m_iBattleTime is written here, so the array must hold at least 20
			// entries.
			pfile.ReadNumber( out m_pClientCofing.m_iBattleTime[9] );
			pfile.ReadNumber( out m_pClientCofing.m_iBattleTime[5] );
			pfile.ReadNumber( out m_pClientCofing.m_iBattleTime[8] );
			pfile.ReadNumber( out m_pClientCofing.m_iBattleTime[2] );
			pfile.ReadNumber( out m_pClientCofing.m_iBattleTime[11] );
			pfile.ReadNumber( out m_pClientCofing.m_iBattleTime[16] );
			pfile.ReadNumber( out m_pClientCofing.m_iBattleTime[19] );
			pfile.ReadNumber( out m_pClientCofing.m_iBattleTime[10] );

		}

		// 데이터 로드 검사
		pfile.CheckLoadComplete();
	}

	/// <summary>
	/// 시작시간에서 전투를 강제종료하는 시간을 얻어옵니다.
	/// </summary>
	public void GetBattleEndTime( EPlaySlotType eType, ref float fRefTime)
	{

		// Picks the m_iBattleTime slot for the slot type; types with no case keep fTime at 0.
		float fTime = 0;
		switch ( eType )
		{
			case EPlaySlotType.EPlaySlotType_Stage:			
				// Stage, guild war, daily dungeon and conquest raid use slots 1, 18, 20 and 24,
				// which ReadClientConfig does not write; slot 24 means the array needs at least 25
				// entries.
				fTime = m_pClientCofing.m_iBattleTime[1];
				break;
			case EPlaySlotType.EPlaySlotType_Raid1:
			case EPlaySlotType.EPlaySlotType_Raid2:
			case EPlaySlotType.EPlaySlotType_Raid3:
				fTime = m_pClientCofing.m_iBattleTime[2];
				break;
			case EPlaySlotType.EPlaySlotType_Dungeon1:
			case EPlaySlotType.EPlaySlotType_Dungeon2:
			case EPlaySlotType.EPlaySlotType_Dungeon3:
				fTime = m_pClientCofing.m_iBattleTime[5];
				break;
			case EPlaySlotType.EPlaySlotType_Conquest:			
				fTime = m_pClientCofing.m_iBattleTime[8];
				break;
			case EPlaySlotType.EPlaySlotType_Arena:
				fTime = m_pClientCofing.m_iBattleTime[9];
				break;
			case EPlaySlotType.EPlaySlotType_WorldArena:
				fTime = m_pClientCofing.m_iBattleTime[10];
				break;
			case EPlaySlotType.EPlaySlotType_Explore1:
			case EPlaySlotType.EPlaySlotType_Explore2:
			case EPlaySlotType.EPlaySlotType_Explore3:
			case EPlaySlotType.EPlaySlotType_Explore4:
			case EPlaySlotType.EPlaySlotType_Explore5:
				fTime = m_pClientCofing.m_iBattleTime[11];
				break;
			case EPlaySlotType.EPlaySlotType_Mine:
				fTime = m_pClientCofing.m_iBattleTime[16];
				break;
			case EPlaySlotType.EPlaySlotType_GuildWar1:
			case EPlaySlotType.EPlaySlotType_GuildWar2:
				fTime = m_pClientCofing.m_iBattleTime[18];
				break;
			case EPlaySlotType.EPlaySlotType_DailyDungeon1:
			case EPlaySlotType.EPlaySlotType_DailyDungeon2:
			case EPlaySlotType.EPlaySlotType_DailyDungeon3:
			case EPlaySlotType.EPlaySlotType_DailyDungeon4:
			case EPlaySlotType.EPlaySlotType_DailyDungeon5:
				fTime = m_pClientCofing.m_iBattleTime[20];
				break;
			case EPlaySlotType.EPlaySlotType_ConquestRaid:
				fTime = m_pClientCofing.m_iBattleTime[24];
				break;
			default :
				break;
		}
		

		// A time of 0 leaves the caller's value untouched: with Arena and slot 9 set to 180,
		// fRefTime becomes 180, while with slot 9 at 0 the passed-in value stays.
		if( fTime != 0 )
			fRefTime = fTime;

	}
	#endregion
	
	#region 스테이지
	/// <summary>
	/// Builds StageInfo entries keyed by stage index in m_StageDic; the monster and drop readers
	/// below attach to these entries.
	/// </summary>
	public void ReadStage()
	{
		int	iFile	= (int)DSFiles.DS_Stage;
		if( IsPossibleDataAccess(iFile) == false )
			return;
		
		DSDataFile		pfile	= m_DSFiles[iFile];
		int				iSize	= 0;
		int				iEA		= 0;
		
		pfile.ReadNumber( out iSize );
		byte[]			pBinray = null;

		pfile.ReadBinary( out pBinray, iSize );
		pfile.ReadNumber( out iEA );
		
		StageInfo pInfo = null;
		
		for( int i = 0; i < iEA; ++i )
		{	
			// 파싱 실패 체크
			if( pfile.m_ReadSuccess == false )
			{
				print("ReadStage Error");
				break;
			}

			pInfo = new StageInfo();
			
			pfile.ReadNumber( out pInfo.m_Index );
			pfile.ReadNumber( out pInfo.m_World );
			pfile.ReadNumber( out pInfo.m_Theme );
			pfile.ReadNumber( out pInfo.m_UserLevel/*RequireLevel*/ );
			pfile.ReadString( out pInfo.m_StageNameID );

			pfile.ReadString( out pInfo.m_StageStoryID );

			pfile.ReadString( out pInfo.m_ChapterNameID );
			// Display texts are looked up once at load time and stored, so the text table
			// GetGameText uses must be loaded before this runs.
			pInfo.m_StageName = Instance().GetGameText( pInfo.m_StageNameID );
			pInfo.m_StageStory = Instance().GetGameText( pInfo.m_StageStoryID );
			pInfo.m_ChapterName = Instance().GetGameText( pInfo.m_ChapterNameID );

			pfile.ReadString( out pInfo.m_StageThumbnail );
			pfile.ReadString( out pInfo.m_StageMapName );
			pfile.ReadNumber( out pInfo.m_x );
			pfile.ReadNumber( out pInfo.m_y );
			pfile.ReadNumber( out pInfo.m_Energy );
			pfile.ReadNumber( out pInfo.m_PhaseTime );
			pfile.ReadNumber( out pInfo.m_PhaseEndSkill );
			pfile.ReadString( out pInfo.m_Bgm );

			// Stages with an index above 360 have their world number lowered by 2: index 361 with
			// world 5 is stored with world 3. The event stage reader does not apply this.
			if (360 < pInfo.m_Index)
				pInfo.m_World -= 2;

			// A row is added only when GetStageInfo returns null for its index, so for a repeated
			// index the first row is kept and later ones are dropped without Dictionary.Add
			// throwing.
			if( GetStageInfo( pInfo.m_Index ) == null )
				m_StageDic.Add( pInfo.m_Index, pInfo );
		}		
		
		// 데이터 로드 검사
		pfile.CheckLoadComplete();
	}

	#region 광산
	/// <summary>
	/// Same row layout as ReadStage plus one trailing flag, stored in m_MineStageDic; the index-360
	/// world adjustment is not applied here.
	/// </summary>
	public void ReadMineStage()
	{
		int	iFile	= (int)DSFiles.DS_MineStage;
		if( IsPossibleDataAccess(iFile) == false )
			return;

		DSDataFile		pfile	= m_DSFiles[iFile];
		int				iSize	= 0;
		int				iEA		= 0;

		pfile.ReadNumber( out iSize );
		byte[]			pBinray = null;

		pfile.ReadBinary( out pBinray, iSize );
		pfile.ReadNumber( out iEA );

		MineStageInfo pInfo = null;

		for( int i = 0; i < iEA; ++i )
		{	
			// 파싱 실패 체크
			if( pfile.m_ReadSuccess == false )
			{
				print("ReadStage Error");
				break;
			}

			pInfo = new MineStageInfo();
			
			pfile.ReadNumber( out pInfo.m_Index );
			pfile.ReadNumber( out pInfo.m_World );
			pfile.ReadNumber( out pInfo.m_Theme );
			pfile.ReadNumber( out pInfo.m_UserLevel/*RequireLevel*/ );
			pfile.ReadString( out pInfo.m_StageNameID );

			pfile.ReadString( out pInfo.m_StageStoryID );

			pfile.ReadString( out pInfo.m_ChapterNameID );
			pInfo.m_StageName = Instance().GetGameText( pInfo.m_StageNameID );
			pInfo.m_StageStory = Instance().GetGameText( pInfo.m_StageStoryID );
			pInfo.m_ChapterName = Instance().GetGameText( pInfo.m_ChapterNameID );

			pfile.ReadString( out pInfo.m_StageThumbnail );
			pfile.ReadString( out pInfo.m_StageMapName );
			pfile.ReadNumber( out pInfo.m_x );
			pfile.ReadNumber( out pInfo.m_y );
			pfile.ReadNumber( out pInfo.m_Energy );
			pfile.ReadNumber( out pInfo.m_PhaseTime );
			pfile.ReadNumber( out pInfo.m_PhaseEndSkill );
			pfile.ReadString( out pInfo.m_Bgm );

			int		iTmp = 0;
			pfile.ReadNumber( out iTmp );
			// Only the value 1 sets the immediate-clear flag; 0, 2 or any other value clears it.
			if ( iTmp == 1 )
				pInfo.m_bImmidiateClear = true;
			else
				pInfo.m_bImmidiateClear = false;

			// As with normal stages, the first row for an index wins.
			if( GetMineStageInfo( pInfo.m_Index ) == null )
				m_MineStageDic.Add( pInfo.m_Index, pInfo );
		}		

		// 데이터 로드 검사
		pfile.CheckLoadComplete();
	}
	
	//----------------------------------------광산 스테이지 몬스터--------------------------------------//
	public void ReadMineStageMonster()
	{
		// Each row is a stage index and 14 spawn values. Rows attach to stages from ReadMineStage,
		// so that must run first; a row whose stage is not found is read and discarded.
		int	iFile	= (int)DSFiles.DS_MineStageMonster;
		if( IsPossibleDataAccess(iFile) == false )
			return;
		
		DSDataFile		pfile	= m_DSFiles[iFile];
		int				iSize	= 0;
		int				iEA		= 0;
		
		pfile.ReadNumber( out iSize );
		byte[]			pBinray = null;
		
		pfile.ReadBinary( out pBinray, iSize );
		pfile.ReadNumber( out iEA );
		
		for( int i = 0; i < iEA; ++i )
		{
			// 파싱 실패 체크
			if( pfile.m_ReadSuccess == false )
			{
				print("ReadStage Error");
				break;
			}
			
			int			iStageIndex	= 0;
			SPAWN_DATA	kData		= new SPAWN_DATA();
			
			pfile.ReadNumber( out iStageIndex );
			pfile.ReadNumber( out kData.m_ItemTID );
			pfile.ReadNumber( out kData.m_ItemRare );
			pfile.ReadNumber( out kData.m_ItemGrade );
			pfile.ReadNumber( out kData.m_ItemLevel );
			pfile.ReadNumber( out kData.m_ItemSkillLevel );
			pfile.ReadNumber( out kData.m_ItemAttackExtend );
			pfile.ReadNumber( out kData.m_ItemDefExtend );
			pfile.ReadNumber( out kData.m_ItemHPExtend );
			pfile.ReadNumber( out kData.m_ItemDisplayID );
			pfile.ReadNumber( out kData.m_ScaleRate );
			pfile.ReadNumber( out kData.m_PassiveSkillID );
			pfile.ReadNumber( out kData.m_Boss );
			pfile.ReadNumber( out kData.m_PahaseID );
			
			MineStageInfo pInfo = GetMineStageInfo( iStageIndex );
			if( pInfo!= null )
			{
				// m_Index is the spawn's 1-based position within its stage: the first spawn of a
				// stage gets 1, the second 2.
				kData.m_Index = pInfo.m_SpawnList.Count + 1;
				pInfo.m_SpawnList.Add( kData );
			}
		}		
		
		// 데이터 로드 검사
		pfile.CheckLoadComplete();
	}
	
	//-------------------------------------------- 드랍 리스트 ---------------------------------------//
	public void ReadMineStageDrop()
	{
		// Each row is a stage index, a group index and eleven drop entries of four numbers each.
		int	iFile	= (int)DSFiles.DS_MineStageDrop;
		if( IsPossibleDataAccess(iFile) == false )
			return;
		
		DSDataFile		pfile	= m_DSFiles[iFile];
		int				iSize	= 0;
		int				iEA		= 0;
		
		pfile.ReadNumber( out iSize );
		byte[]			pBinray = null;
		
		pfile.ReadBinary( out pBinray, iSize );
		pfile.ReadNumber( out iEA );
		
		for( int i = 0; i < iEA; ++i )
		{
			// 파싱 실패 체크
			if( pfile.m_ReadSuccess == false )
			{
				print("ReadStage Error");
				break;
			}
			
			int			iStageIndex	= 0;
			int			iGroupIndex	= 0;

			pfile.ReadNumber( out iStageIndex );
			pfile.ReadNumber( out iGroupIndex );
			
			MineStageInfo pInfo = GetMineStageInfo( iStageIndex );
			
			// All eleven entries are always read to keep the stream aligned, but they are kept
			// only for a known stage and group 1; a row with group 2 is consumed and discarded.
			for ( int j = 0; j < 11; ++j )
			{
				DROP_PROBABILITY_DATA pData = new DROP_PROBABILITY_DATA();
				
				pfile.ReadNumber( out pData.m_ItemTID );
				pfile.ReadNumber( out pData.m_MinCount );
				pfile.ReadNumber( out pData.m_MaxCount );
				pfile.ReadNumber( out pData.m_Probability );
				
				if ( pInfo != null && iGroupIndex == 1 )
					pInfo.m_DropList.Add( pData );
			}
		}		
		
		// 데이터 로드 검사
		pfile.CheckLoadComplete();
	}
	#endregion
	
	//--------------------------------------스테이지 몬스터--------------------------------------//
	public void ReadStageMonster()
	{
		// Attaches spawn rows to stages loaded by ReadStage, so ReadStage must run first; rows for
		// unknown stage indexes are read and dropped.
		int	iFile	= (int)DSFiles.DS_StageMonster;
		if( IsPossibleDataAccess(iFile) == false )
			return;
		
		DSDataFile		pfile	= m_DSFiles[iFile];
		int				iSize	= 0;
		int				iEA		= 0;
		
		pfile.ReadNumber( out iSize );
		byte[]			pBinray = null;

		pfile.ReadBinary( out pBinray, iSize );
		pfile.ReadNumber( out iEA );
		
		for( int i = 0; i < iEA; ++i )
		{	
			// 파싱 실패 체크
			if( pfile.m_ReadSuccess == false )
			{
				print("ReadStage Error");
				break;
			}

			int			iStageIndex	= 0;
			SPAWN_DATA	kData		= new SPAWN_DATA();
			
			pfile.ReadNumber( out iStageIndex );
			pfile.ReadNumber( out kData.m_ItemTID/*m_ItemID*/ );
			pfile.ReadNumber( out kData.m_ItemRare/*rare*/ );
			pfile.ReadNumber( out kData.m_ItemGrade/*grade*/ );
			pfile.ReadNumber( out kData.m_ItemLevel );
			pfile.ReadNumber( out kData.m_ItemSkillLevel );
			pfile.ReadNumber( out kData.m_ItemAttackExtend );
			pfile.ReadNumber( out kData.m_ItemDefExtend );
			pfile.ReadNumber( out kData.m_ItemHPExtend );
			pfile.ReadNumber( out kData.m_ItemDisplayID );
			pfile.ReadNumber( out kData.m_ScaleRate );
			pfile.ReadNumber( out kData.m_PassiveSkillID );
			pfile.ReadNumber( out kData.m_Boss );
			pfile.ReadNumber( out kData.m_PahaseID );
			
			StageInfo pInfo = GetStageInfo( iStageIndex );
			if( pInfo!= null )
			{
				// Spawn numbers restart at 1 for each stage and follow file order.
				kData.m_Index = pInfo.m_SpawnList.Count+1;
				pInfo.m_SpawnList.Add( kData );
			}
		}		
		
		// 데이터 로드 검사
		pfile.CheckLoadComplete();
	}

	//-------------------------------------------- 드랍 리스트 ---------------------------------------//
	public void ReadStageDrop()
	{
		// Same layout and filter as the mine drop reader, but targets stages from ReadStage:
		// eleven entries per row, kept only for group 1.
		int	iFile	= (int)DSFiles.DS_StageDrop;
		if( IsPossibleDataAccess(iFile) == false )
			return;
		
		DSDataFile		pfile	= m_DSFiles[iFile];
		int				iSize	= 0;
		int				iEA		= 0;
		
		pfile.ReadNumber( out iSize );
		byte[]			pBinray = null;

		pfile.ReadBinary( out pBinray, iSize );
		pfile.ReadNumber( out iEA );
		
		for( int i = 0; i < iEA; ++i )
		{	
			// 파싱 실패 체크
			if( pfile.m_ReadSuccess == false )
			{
				print("ReadStage Error");
				break;
			}

			int			iStageIndex	= 0;
			int			iGroupIndex	= 0;

			pfile.ReadNumber( out iStageIndex );
			pfile.ReadNumber( out iGroupIndex );
			
			StageInfo pInfo = GetStageInfo( iStageIndex );
			
			for ( int j = 0; j < 11; ++j )
			{
				DROP_PROBABILITY_DATA pData = new DROP_PROBABILITY_DATA();
				
				pfile.ReadNumber( out pData.m_ItemTID );
				pfile.ReadNumber( out pData.m_MinCount );
				pfile.ReadNumber( out pData.m_MaxCount );
				pfile.ReadNumber( out pData.m_Probability );

				if ( pInfo != null && iGroupIndex == 1 )
					pInfo.m_DropList.Add( pData );
			}
		}		
		
		// 데이터 로드 검사
		pfile.CheckLoadComplete();
	}
	#endregion


	#region 이벤트 스테이지
	/// <summary>
	/// Same row layout as ReadStage, stored in m_EventStageDic; the first row for an index is kept
	/// and the index-360 world adjustment is not applied.
	/// </summary>
	public void ReadEventStage()
	{
		int	iFile	= (int)DSFiles.DS_EventStage;
		if( IsPossibleDataAccess(iFile) == false )
			return;
		
		DSDataFile		pfile	= m_DSFiles[iFile];
		int				iSize	= 0;
		int				iEA		= 0;
		
		pfile.ReadNumber( out iSize );
		byte[]			pBinray = null;

		pfile.ReadBinary( out pBinray, iSize );
		pfile.ReadNumber( out iEA );
		
		StageInfo pInfo = null;
		
		for( int i = 0; i < iEA; ++i )
		{	
			// 파싱 실패 체크
			if( pfile.m_ReadSuccess == false )
			{
				print("ReadEventStage Error");
				break;
			}

			pInfo = new StageInfo();
			
			pfile.ReadNumber( out pInfo.m_Index );
			pfile.ReadNumber( out pInfo.m_World );
			pfile.ReadNumber( out pInfo.m_Theme );
			pfile.ReadNumber( out pInfo.m_UserLevel/*RequireLevel*/ );
			pfile.ReadString( out pInfo.m_StageNameID );
			
			pfile.ReadString( out pInfo.m_StageStoryID );
			
			pfile.ReadString( out pInfo.m_ChapterNameID );
			pInfo.m_StageName = Instance().GetGameText( pInfo.m_StageNameID );
			pInfo.m_StageStory = Instance().GetGameText( pInfo.m_StageStoryID );
			pInfo.m_ChapterName = Instance().GetGameText( pInfo.m_ChapterNameID );
			
			pfile.ReadString( out pInfo.m_StageThumbnail );
			pfile.ReadString( out pInfo.m_StageMapName );
			pfile.ReadNumber( out pInfo.m_x );
			pfile.ReadNumber( out pInfo.m_y );
			pfile.ReadNumber( out pInfo.m_Energy );
			pfile.ReadNumber( out pInfo.m_PhaseTime );
			pfile.ReadNumber( out pInfo.m_PhaseEndSkill );
			pfile.ReadString( out pInfo.m_Bgm );
			
			if( GetEventStageInfo( pInfo.m_Index ) == null )
				m_EventStageDic.Add( pInfo.m_Index, pInfo );
		}		
		
		// 데이터 로드 검사
		pfile.CheckLoadComplete();
	}

	/// <summary>
	/// Attaches spawn rows to event stages, so ReadEventStage must run first; each stage's spawns
	/// are numbered from 1 in file order.
	/// </summary>
	public void ReadEventStageMonster()
	{
		int	iFile	= (int)DSFiles.DS_EventStageMonster;
		if( IsPossibleDataAccess(iFile) == false )
			return;
		
		DSDataFile		pfile	= m_DSFiles[iFile];
		int				iSize	= 0;
		int				iEA		= 0;
		
		pfile.ReadNumber( out iSize );
		byte[]			pBinray = null;

		pfile.ReadBinary( out pBinray, iSize );
		pfile.ReadNumber( out iEA );
		
		for( int i = 0; i < iEA; ++i )
		{	
			// 파싱 실패 체크
			if( pfile.m_ReadSuccess == false )
			{
				print("ReadEventStageMonster Error");
				break;
			}

			int			iStageIndex	= 0;
			SPAWN_DATA	kData		= new SPAWN_DATA();
			
			pfile.ReadNumber( out iStageIndex );
			pfile.ReadNumber( out kData.m_ItemTID );
			pfile.ReadNumber( out kData.m_ItemRare );
			pfile.ReadNumber( out kData.m_ItemGrade );
			pfile.ReadNumber( out kData.m_ItemLevel );
			pfile.ReadNumber( out kData.m_ItemSkillLevel );
			pfile.ReadNumber( out kData.m_ItemAttackExtend );
			pfile.ReadNumber( out kData.m_ItemDefExtend );
			pfile.ReadNumber( out kData.m_ItemHPExtend );
			pfile.ReadNumber( out kData.m_ItemDisplayID );
			pfile.ReadNumber( out kData.m_ScaleRate );
			pfile.ReadNumber( out kData.m_PassiveSkillID );
			pfile.ReadNumber( out kData.m_Boss );
			pfile.ReadNumber( out kData.m_PahaseID );
			
			StageInfo pInfo = GetEventStageInfo( iStageIndex );
			if( pInfo!= null )
			{
				kData.m_Index = pInfo.m_SpawnList.Count+1;
				pInfo.m_SpawnList.Add( kData );
			}
		}		
		
		// 데이터 로드 검사
		pfile.CheckLoadComplete();
	}

	/// <summary>
	/// Reads rows of stage index, group index and eleven drop entries for event stages.
	/// </summary>
	public void ReadEventStageDrop()
	{
		int	iFile	= (int)DSFiles.DS_EventStageDrop;
		if( IsPossibleDataAccess(iFile) == false )
			return;
		
		DSDataFile		pfile	= m_DSFiles[iFile];
		int				iSize	= 0;
		int				iEA		= 0;
		
		pfile.ReadNumber( out iSize );
		byte[]			pBinray = null;

		pfile.ReadBinary( out pBinray, iSize );
		pfile.ReadNumber( out iEA );
		
		for( int i = 0; i < iEA; ++i )
		{	
			// 파싱 실패 체크
			if( pfile.m_ReadSuccess == false )
			{
				print("ReadEventStageDrop Error");
				break;
			}

			int			iStageIndex	= 0;
			int			iGroupIndex	= 0;

			pfile.ReadNumber( out iStageIndex );
			pfile.ReadNumber( out iGroupIndex );
			
			StageInfo pInfo = GetEventStageInfo( iStageIndex );
			
			for ( int j = 0; j < 11; ++j )
			{
				DROP_PROBABILITY_DATA pData = new DROP_PROBABILITY_DATA();
				
				pfile.ReadNumber( out pData.m_ItemTID );
				pfile.ReadNumber( out pData.m_MinCount );
				pfile.ReadNumber( out pData.m_MaxCount );
				pfile.ReadNumber( out pData.m_Probability );

				// Only group 4 is kept, and its first entry (j == 0) is skipped, so a matching row
				// adds at most ten drops; all eleven are still read.
				if ( pInfo != null && iGroupIndex == 4 && j > 0 )
					pInfo.m_DropList.Add( pData );
			}
		}		
		
		// 데이터 로드 검사
		pfile.CheckLoadComplete();
	}
	#endregion


	#region 튜토리얼 보상
	/// <summary>
	/// Groups tutorial reward rows by TID into m_TutorialArray; a row is TID, item TID, item count
	/// and nine arguments.
	/// </summary>
	public void ReadTutorialDS()
	{
		int	iFile	= (int)DSFiles.DS_Tutorial;
		if( IsPossibleDataAccess(iFile) == false )
			return;
		
		DSDataFile		pfile	= m_DSFiles[iFile];
		int				iSize	= 0;
		int				iEA		= 0;
		
		pfile.ReadNumber( out iSize );
		byte[]			pBinray = null;

		pfile.ReadBinary( out pBinray, iSize );
		pfile.ReadNumber( out iEA );
		
		int				iTID	= 0;
		for( int i = 0; i < iEA; ++i )
		{	
			// 파싱 실패 체크
			if( pfile.m_ReadSuccess == false )
			{
				print("ReadTutorialDS Error");
				break;
			}

			TUTORIAL_REWARD_DATA pInfo = new TUTORIAL_REWARD_DATA();
			// Each row gets its own nine-entry argument array before the reads fill it.
			pInfo.m_Argument = new int[9];

			pfile.ReadNumber( out iTID );
			pfile.ReadNumber( out pInfo.m_ItemTID );
			pfile.ReadNumber( out pInfo.m_ItemCount );
			for( int j = 0; j < 9; ++j )
			{
				pfile.ReadNumber( out pInfo.m_Argument[j] );
			}
			
			// The row's fields are read before this range check, so a TID outside 0..19 is skipped
			// without breaking alignment. m_TutorialArray must have at least 20 slots.
			if( iTID < 0 || iTID >= 20 )
				continue;

			// A slot's TutorialData is created the first time its TID appears; later rows with the
			// same TID append to its reward list.
			if( m_TutorialArray[iTID] == null )
				m_TutorialArray[iTID] = new TutorialData();

			m_TutorialArray[iTID].m_RewardList.Add( pInfo );
		}		
		
		// 데이터 로드 검사
		pfile.CheckLoadComplete();
	}
	#endregion


	#region 튜토리얼 - 스테이지
	/// <summary>
	/// Builds TutorialStageIfno entries keyed by index; after five header fields each row holds
	/// TUTORREWARDCOUNT reward pairs of item ID and count.
	/// </summary>
	public void ReadTutorialStage()
	{
		int	iFile	= (int)DSFiles.DS_TutorialStage;
		if( IsPossibleDataAccess(iFile) == false )
			return;
		
		DSDataFile		pfile	= m_DSFiles[iFile];
		int				iSize	= 0;
		int				iEA		= 0;
		
		pfile.ReadNumber( out iSize );
		byte[]			pBinray = null;

		pfile.ReadBinary( out pBinray, iSize );
		pfile.ReadNumber( out iEA );
		
		TutorialStageIfno pInfo = null;
		
		for( int i = 0; i < iEA; ++i )
		{	
			// 파싱 실패 체크
			if( pfile.m_ReadSuccess == false )
			{
				print("ReadStage Error");
				break;
			}

			pInfo = new TutorialStageIfno();
			
			pfile.ReadNumber( out pInfo.m_Index );
			pfile.ReadString( out pInfo.m_StageMapName );
			pfile.ReadNumber( out pInfo.m_PhaseTime );
			pfile.ReadNumber( out pInfo.m_PhaseEndSkill );
			pfile.ReadString( out pInfo.m_Bgm );

			// m_iItemID and m_iItemCount must each hold TUTORREWARDCOUNT entries.
			for ( int j = 0; j < TutorialStageIfno.TUTORREWARDCOUNT; ++j )
			{
				pfile.ReadNumber( out pInfo.m_iItemID[j] );
				pfile.ReadNumber( out pInfo.m_iItemCount[j] );
			}

			// The first row for an index is kept and later duplicates are dropped.
			if( GetTutorialStageInfo( pInfo.m_Index ) == null )
				m_TutorialStageDic.Add( pInfo.m_Index, pInfo );
		}		
		
		// 데이터 로드 검사
		pfile.CheckLoadComplete();
	}

	/// <summary>
	/// Like the other spawn readers, with two extra numbers per row for HP and SP.
	/// ReadTutorialStage must run first so that stages can be found.
	/// </summary>
	public void ReadTutorialStageMonster()
	{
		int	iFile	= (int)DSFiles.DS_TutorialMonster;
		if( IsPossibleDataAccess(iFile) == false )
			return;
		
		DSDataFile		pfile	= m_DSFiles[iFile];
		int				iSize	= 0;
		int				iEA		= 0;
		
		pfile.ReadNumber( out iSize );
		byte[]			pBinray = null;

		pfile.ReadBinary( out pBinray, iSize );
		pfile.ReadNumber( out iEA );
		
		for( int i = 0; i < iEA; ++i )
		{	
			// 파싱 실패 체크
			if( pfile.m_ReadSuccess == false )
			{
				print("ReadStage Error");
				break;
			}

			int			iStageIndex	= 0;
			SPAWN_DATA	kData		= new SPAWN_DATA();
			
			pfile.ReadNumber( out iStageIndex );
			pfile.ReadNumber( out kData.m_ItemTID );
			pfile.ReadNumber( out kData.m_ItemRare );
			pfile.ReadNumber( out kData.m_ItemGrade );
			pfile.ReadNumber( out kData.m_ItemLevel );
			pfile.ReadNumber( out kData.m_ItemSkillLevel );
			pfile.ReadNumber( out kData.m_ItemAttackExtend );
			pfile.ReadNumber( out kData.m_ItemDefExtend );
			pfile.ReadNumber( out kData.m_ItemHPExtend );
			pfile.ReadNumber( out kData.m_ItemDisplayID );
			pfile.ReadNumber( out kData.m_ScaleRate );
			pfile.ReadNumber( out kData.m_PassiveSkillID );
			pfile.ReadNumber( out kData.m_Boss );
			pfile.ReadNumber( out kData.m_PahaseID );
			
			int iHP,iSP;
			// HP and SP are read even when the stage is missing, so the next row starts in the
			// right place.
			pfile.ReadNumber( out iHP );
			pfile.ReadNumber( out iSP );

			TutorialStageIfno pInfo = GetTutorialStageInfo( iStageIndex );
			if( pInfo!= null )
			{
				// The spawn, its HP and its SP are appended in the same step, so within these
				// three lists index k refers to the same spawn row.
				kData.m_Index = pInfo.m_SpawnList.Count+1;
				pInfo.m_SpawnList.Add( kData );
				pInfo.m_SpawnHP.Add( iHP );
				pInfo.m_SpawnSP.Add( iSP );
			}
		}		
		
		// 데이터 로드 검사
		pfile.CheckLoadComplete();
	}
	#endregion
}
