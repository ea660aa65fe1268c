/*
 * Loads the game's data tables from binary DS files and its text config lists, and registers the
 * parsed records in the manager's dictionaries, lists and arrays. ReadDS takes the slot index held
 * in m_iNowReadDSFile and hands it to one reader per table. Every reader shown follows the same
 * order: check IsPossibleDataAccess, read a size and skip that many bytes, read a record count,
 * then read each record field by field until the count is reached or m_ReadSuccess turns false,
 * and finish with CheckLoadComplete. AccessGameConfigFile is a coroutine that fetches one config
 * text file for m_iNowReadConfigFile, passes its text to the matching manager and advances the
 * index for the next call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;

public partial class DataManager : MonoBehaviour 
{ 
    /// <summary>
    /// Reads the single DS table selected by m_iNowReadDSFile. The caller sets and advances that
    /// index, because this method never changes it.
    /// </summary>
    public void ReadDS()
    {
        // Returns without reading when the index is outside 0..DS_Max-1 or its slot holds no file,
        // so an index past the end simply does nothing.
        if (m_iNowReadDSFile < 0 || m_iNowReadDSFile >= (int)DSFiles.DS_Max || m_DSFiles[m_iNowReadDSFile] == null)
			return;

        // When bundles are in use, a slot whose bServerSameFile flag is false is left unread here.
        if (bLoadAssetBundle && !m_DSFiles[m_iNowReadDSFile].bServerSameFile)
            return;

        // Dispatches on the slot index cast to DSFiles. Each reader looks up its own slot by its
        // DSFiles member.
        switch ((DSFiles)m_iNowReadDSFile)
        {
            case DSFiles.DS_Text:
                ReadGameTextDS();
                break;
            case DSFiles.DS_Character:
                ReadCharacterDS();
                break;
            case DSFiles.DS_ItemEquip:
                ReadItemEquipDS();
                break;
            case DSFiles.DS_ItemEtc:
                ReadItemETCDS();
                break;
            case DSFiles.DS_ItemUpgradeRequirement:
                ReadItemUpgradeRequirementDS();
                break;
            case DSFiles.DS_ItemCostume:
                ReadItemCostumeDS();
                break;
            case DSFiles.DS_Skill:
                ReadSkillDS();
                break;
            case DSFiles.DS_SkillAdditional:
                ReadSkillAdditionalDS();
                break;
            case DSFiles.DS_ChExp:
                ReadChExpDS();
                break;
            case DSFiles.DS_UserExp:
                ReadUserExpDS();
                break;
            case DSFiles.DS_VIPExp:
                ReadVIPExpDS();
                break;
            case DSFiles.DS_Achievement:
                ReadAchievementDS();
                break;
            case DSFiles.DS_Billing:
                ReadBillingDS();
                break;
            case DSFiles.DS_EquipmentLevel:
                ReadEquipmentLevel();
                break;
            case DSFiles.DS_EquipmentOption:
                ReadEquipmentOption();
                break;
            case DSFiles.DS_EquipmentDismantle:
                ReadEquipmentDismantle();
                break;
            case DSFiles.DS_EquipmentMagical:
                ReadEquipmentMagical();
                break;
            case DSFiles.DS_UpgradeCharacterRequirement:
                ReadUpgradeCharacterRequirement();
                break;
            case DSFiles.DS_UprareCharacterRequirement:
                ReadUpRareCharacterRequirement();
                break;
            case DSFiles.DS_upcharacter_potential:
                ReadUpCharacterpotential();
                break;
            case DSFiles.DS_TranscendenceItem:
                ReadTranscendenceItem();
                break;
            case DSFiles.DS_ForgeData:
                ReadForgeData();
                break;
            case DSFiles.DS_ForgeUpgrade:
                ReadForgeUpgrade();
                break;
			case DSFiles.DS_Stage:
                ReadStage();
				break;
			case DSFiles.DS_StageMonster:
                ReadStageMonster();
				break;
			case DSFiles.DS_StageDrop:
                ReadStageDrop();
				break;
			case DSFiles.DS_MineStage:
                ReadMineStage();
				break;	
			case DSFiles.DS_MineStageMonster:
                ReadMineStageMonster();
				break;
			case DSFiles.DS_MineStageDrop:
                ReadMineStageDrop();
				break;		
			case DSFiles.DS_EventStage:
                ReadEventStage();
				break;
			case DSFiles.DS_EventStageMonster:
                ReadEventStageMonster();
				break;	
			case DSFiles.DS_EventStageDrop:
                ReadEventStageDrop();
				break;
			case DSFiles.DS_Raid:
                ReadRaid();
				break;
			case DSFiles.DS_RaidReward:
                ReadRaidReward();
				break;
			case DSFiles.DS_Tutorial:
                ReadTutorialDS();
				break;
			case DSFiles.DS_TutorialStage:
                ReadTutorialStage();
				break;
			case DSFiles.DS_TutorialMonster:
                ReadTutorialStageMonster();
				break;
			case DSFiles.DS_ClientConfig:
                ReadClientConfig();
                break;
            case DSFiles.DS_Summon_character:
                ReadSummonCharacterDS();
                break;
            case DSFiles.DS_Dungeon:
                ReadDungeon();
                break;
            case DSFiles.DS_DungeonMonster:
                ReadDungeonMonster();
                break;
            case DSFiles.DS_DungeonDrop:
                ReadDungeonDrop();
                break;
            case DSFiles.DS_DailyDungeon:
                ReadDailyDungeon();
                break;
            case DSFiles.DS_DailyDungeonMonster:
                ReadDailyDungeonMonster();
                break;
            case DSFiles.DS_DailyDungeonDrop:
                ReadDailyDungeonDrop();
                break;
            case DSFiles.DS_Skytower:
                ReadSkyTower();
                break;
            case DSFiles.DS_SkytowerMonster:
                ReadSkyTowerMonster();
                break;
            case DSFiles.DS_SkytowerReward:
                ReadSkyTowerReward();
                break;
            case DSFiles.DS_SkytowerRaid:
                ReadSkyTowerRaid();
                break;
            case DSFiles.DS_SkytowerRecover:
                ReadSkyTowerRecover();
                break;
            case DSFiles.DS_FilteringChat:
                ReadFilteringChatDS();
                break;
            case DSFiles.DS_FilteringNickName:
                ReadFilteringNickNameDS();
                break;
            case DSFiles.DS_AttendanceReward:
                ReadAttendanceRewardDS();
                break;
            case DSFiles.DS_DailyReward: 
                ReadDailyRewardDS(); 
                break;
            case DSFiles.DS_ConnectReward: 
                ReadConnectionRewardDS(); 
                break;
            case DSFiles.DS_ExploreEnemy: 
                ReadExploreEnemyDS();
                break;
            case DSFiles.DS_ExploreEnemyMonster: 
                ReadExploreEnemyMonsterDS();
                break;
            case DSFiles.DS_GoldRecharge: 
                ReadGoldRechargeDS(); 
                break;
            case DSFiles.DS_GuildLevel:
                ReadGuildLevelDS();
                break;
            case DSFiles.DS_GuildSeasonRewardInfo:
                ReadGuildRewardInfo();
                break;
            case DSFiles.DS_Event:
                ReadEventDS();
                break;
            case DSFiles.DS_HeroScroll:
                ReadHeroScroll();
                break;
            case DSFiles.DS_Evolution:
                ReadEvolution();
                break;
            case DSFiles.DS_Postnickname:
                ReadPostNickname();
                break;
            case DSFiles.DS_SpecialMission:
                ReadSpecialMission();
                break;
            case DSFiles.DS_SevenDayAttendance:
                ReadSevenDayAttendance();
                break;
            case DSFiles.DS_MiniGame_Board:
                ReadMiniGameBoard();
                break;
            case DSFiles.DS_MiniGame_Reward:
                ReadMiniGameReward();
                break;
            case DSFiles.DS_MiniGame_Catch:
                ReadMiniGameCatch();
                break;
            case DSFiles.DS_WorldArenaRewward:
                ReadWorldArenaRewward();
                break;
            case DSFiles.DS_MissionPackage:
                ReadMissionPackage();
                break;
            case DSFiles.DS_InviteReward:
                ReadInviteReward();
                break;
        }
    }

    /// <summary>
    /// Coroutine that loads one config list per run. After the yield it always moves
    /// m_iNowReadConfigFile forward when a path was chosen, whether the load succeeded, failed or
    /// threw, so the caller can step through the lists in enum order.
    /// </summary>
    public IEnumerator AccessGameConfigFile()
    {
		string path = string.Empty;

        // Marks this config index as attempted in m_ReadConfigFiles. Only indices 0..7 are marked,
        // which matches the eight cases of the switch below.
        if (m_iNowReadConfigFile >= 0 && m_iNowReadConfigFile < 8)
            m_ReadConfigFiles[m_iNowReadConfigFile] = 1;

		// Maps the enum value to its file name. Any index without a case leaves path empty, so
		// nothing is fetched and the index is not advanced.
		switch ((GameConfigFiles)m_iNowReadConfigFile)
		{
			case GameConfigFiles.Config_UIList:
				path = "uilist.txt";
				break;
			case GameConfigFiles.Config_EffectList:
				path = "effectlist.txt";
				break;
			case GameConfigFiles.Config_TrailList:
				path = "traillist.txt";
				break;
			case GameConfigFiles.Config_ProjectileList:
				path = "projectilelist.txt";
				break;
			case GameConfigFiles.Config_2DEffectList:
				path = "2deffectlist.txt";
				break;
			case GameConfigFiles.Config_SoundList:
				path = "soundlist.txt";
				break;
		    case GameConfigFiles.Config_SkillCamera:
		        path = "skillcameralist.txt";
		        break;
		    case GameConfigFiles.Config_SkillShader:
                path = "charactershaderlist.txt";
                break;
		}
		
		if (!string.IsNullOrEmpty(path))
		{
            // The same file name points into StreamingAssets when bundles are off and into the
            // persistent data folder when they are on. This is how downloaded lists take the place
            // of the built-in ones.
            if (!bLoadAssetBundle)
                path = pathForStreamingAssetFile(path);
            else
                path = pathForpersistentDataPath(path);
            
			WWW www = new WWW(path);
			// Suspends the coroutine until the request has finished, so the checks below see its
			// final state.
			yield return (www);
			
			try {
			    
				// Content is handed on only when there is no error and the body is not empty.
				// Otherwise the path is printed and the step counts as done.
				if (www.isDone && www.error == null && www.bytes.Length > 0)
				{
					switch ((GameConfigFiles)m_iNowReadConfigFile)
					{
					    case GameConfigFiles.Config_UIList:
					        UIManager.Instance().LoadUIList(www.text);
					        break;
					    case GameConfigFiles.Config_EffectList:
					        EffectManager.Instance().LoadEffectList(www.text);
					        break;
					    case GameConfigFiles.Config_TrailList:
					        EffectManager.Instance().LoadTrailList(www.text);
					        break;
					    case GameConfigFiles.Config_ProjectileList:
					        EffectManager.Instance().LoadProjectileCurve(www.text);
					        break;
					    case GameConfigFiles.Config_2DEffectList:
					        UIManager.Instance().LoadUI2DEffectList(www.text);
					        break;
					    case GameConfigFiles.Config_SoundList:
					        SoundManager.Instance().LoadSoundList(www.text);
					        break;
					    case GameConfigFiles.Config_SkillCamera:
					        ModelManager.Instance().LoadSkillCameraInfo(www.text);
					        break;
					    case GameConfigFiles.Config_SkillShader:
					        ModelManager.Instance().LoadCharacterShaderInfo(www.text);
					        break;
					}

					// The request is disposed only on the success path.
					www.Dispose();
				}
				else
				{
					print("Access Fail File: " + path);
				}
			
	            // The increment appears both after the normal path and in the catch. An exception
	            // thrown by a manager's loader is therefore swallowed and still advances to the
	            // next file.
	            m_iNowReadConfigFile++;
			} catch {
	            m_iNowReadConfigFile++;
	        }
		}
	}

    /// <summary>
    /// Parses the character table into m_CharacterDic and registers each new character with
    /// AddItemData. The fields are read in a fixed order that must match the file layout exactly,
    /// because each read consumes the next value.
    /// </summary>
    public void ReadCharacterDS() 
    {
		int dsType = (int)DSFiles.DS_Character;
		
		// no data. return
		if (!IsPossibleDataAccess(dsType))
			return;

		DSDataFile dsFile = m_DSFiles[dsType];
		
		int iBufferSize = 0;
		// The leading size and its block of bytes are read into a local that is then dropped. This
		// only moves the read position past the block to the record count.
		dsFile.ReadNumber( out iBufferSize );
		
		byte[] pFileBuffer = null;
		dsFile.ReadBinary(out pFileBuffer, iBufferSize);

		int iCount = 0;
		dsFile.ReadNumber(out iCount);
		
		int i = 0;
        int j = 0;
		
        for (i = 0; i < iCount; i++)
        {
            // m_ReadSuccess turns false once a read fails, and the loop stops at that record.
            // Records already added stay registered.
            if (dsFile.m_ReadSuccess == false)
            {
                print("ReadCharacterDS Error");
                break;
            }
            
			int iID = 0;
			dsFile.ReadNumber(out iID);			
			
            // For a duplicate ID the whole record is still read so the next iteration starts at
            // the next record, but the duplicate is not stored.
            bool bSameID = GetCharacterData(iID) != null;
            if (bSameID)
            {
                print("Same Char DS ID = " + iID);
            }
            
			// A duplicate still gets a fresh object to receive its fields, but that object is
			// never added anywhere.
			CharacterData pCharData = new CharacterData();
			
			if (!bSameID)
				m_CharacterDic.Add(iID, pCharData);
			
			pCharData.iID = iID;
			// Item group 1 marks characters. The other readers use 2 for etc items, 3 for
			// equipment and 5 for costumes.
			pCharData.iItemGroup = 1;
			
			// This name from the file is replaced below by the text looked up through pItemNameID.
			dsFile.ReadString(out pCharData.pItemName);
			dsFile.ReadNumber(out pCharData.iJobType);
			dsFile.ReadNumber(out pCharData.iSubJobType);
			dsFile.ReadNumber(out pCharData.iMaxGrade);
			dsFile.ReadNumber(out pCharData.iTear);
			dsFile.ReadNumber(out pCharData.iStartRare);
			dsFile.ReadNumber(out pCharData.iPlayable);
			
			// Nine base stat values follow one another, then the move time and body size.
			for (j = 0; j < 9; j++)
            {
				dsFile.ReadNumber(out pCharData.iStatBaseValue[j]);
            }
			
			dsFile.ReadNumber(out pCharData.iMoveTime);
			dsFile.ReadNumber(out pCharData.iBodySize);
			
			// Eight skill entries, each a skill TID followed by the grade at which it becomes
			// usable, read as interleaved pairs.
			for (j = 0; j < 8; j++)
			{
	            dsFile.ReadNumber(out pCharData.aiSkillTID[j]);
	            dsFile.ReadNumber(out pCharData.iSkillUseGrade[j]);
			}

            dsFile.ReadString(out pCharData.pResoureceFileName);
			dsFile.ReadNumber(out pCharData.iDisplayID);
			dsFile.ReadNumber(out pCharData.iIconID);
			dsFile.ReadString(out pCharData.pItemNameID);
            pCharData.pItemName = Instance().GetGameText(pCharData.pItemNameID);
            dsFile.ReadString(out pCharData.pItemDescriptionID);
            pCharData.pItemDescription = Instance().GetGameText(pCharData.pItemDescriptionID);
            dsFile.ReadString(out pCharData.pGetMethodStringID);
            
            // The how-to-get text is looked up only when its ID is present. Otherwise
            // pGetMethodString keeps its default value.
            if (!string.IsNullOrEmpty(pCharData.pGetMethodStringID))
            {
                pCharData.pGetMethodString = Instance().GetGameText(pCharData.pGetMethodStringID);
            }

            if (bSameID)
                continue;
            
			// Only the first record for each ID reaches the shared item registry.
			AddItemData(iID, pCharData);			
        }		

        dsFile.CheckLoadComplete();
    }

    /// <summary>
    /// Parses the equipment table into m_ItemEquipDic and the item registry with item group 3. The
    /// field order must match the file.
    /// </summary>
    public void ReadItemEquipDS() 
    {
        int dsType = (int)DSFiles.DS_ItemEquip;

		// no data. return
		if (!IsPossibleDataAccess(dsType))
			return;

		DSDataFile dsFile = m_DSFiles[dsType];
		int iBufferSize = 0;
		dsFile.ReadNumber( out iBufferSize );
		
		byte[] pFileBuffer = null;
		dsFile.ReadBinary(out pFileBuffer, iBufferSize);
		
		int iCount = 0;
		dsFile.ReadNumber(out iCount);
		
		int i = 0;
        int j = 0;
		
        for (i = 0; i < iCount; i++)
        {
            if (dsFile.m_ReadSuccess == false)
                break;
            
			int iID = 0;
			dsFile.ReadNumber(out iID);			
			
            if (GetItemEquipData(iID) != null)
            {
                print("Same ItemEquip DS ID = " + iID);
                continue;
            }
            
			ItemEquipData pItemData = new ItemEquipData();
			
			m_ItemEquipDic.Add(iID, pItemData);
			
			pItemData.iID = iID;
			pItemData.iItemGroup = 3;
			
			dsFile.ReadString(out pItemData.pItemName);
			dsFile.ReadNumber(out pItemData.iItemType);
			dsFile.ReadNumber(out pItemData.EquipmentType);
			dsFile.ReadNumber(out pItemData.iRare);
			dsFile.ReadNumber(out pItemData.iReqSubJob);
			dsFile.ReadNumber(out pItemData.iReqLevel);
			dsFile.ReadNumber(out pItemData.iItemMaxCount);
			dsFile.ReadNumber(out pItemData.iUnEquipTicket);
			dsFile.ReadNumber(out pItemData.iUnEquipPay);
			dsFile.ReadNumber(out pItemData.iMoney);
			dsFile.ReadNumber(out pItemData.iExpandOptionCount);
			dsFile.ReadNumber(out pItemData.iUpgradeType);
			dsFile.ReadNumber(out pItemData.iUpgradeMaxLevel);
			// Three default option TIDs are stored in fixed slots 0..2.
			for( j = 0; j < 3; j++ )
			{
				dsFile.ReadNumber(out pItemData.iDefaultOptionTID[j]);
			}
			dsFile.ReadNumber(out pItemData.iAddtiveSkill);
			dsFile.ReadNumber(out pItemData.iUpperItem);
			dsFile.ReadNumber(out pItemData.iIconID);
			dsFile.ReadString(out pItemData.pItemNameID);
            // The name read from the file is overwritten by GetGameText of the name ID, and the
            // description is resolved the same way.
            pItemData.pItemName = Instance().GetGameText(pItemData.pItemNameID);
            dsFile.ReadString(out pItemData.pItemDescriptionID);
            pItemData.pItemDescription = Instance().GetGameText(pItemData.pItemDescriptionID);
			
			AddItemData(iID, pItemData);			
        }		

        dsFile.CheckLoadComplete();
    }

    /// <summary>
    /// Parses the etc item table into m_ItemEtcDic with item group 2. It also records the IDs of
    /// two special item types for later use.
    /// </summary>
    public void ReadItemETCDS() 
    {
        int dsType = (int)DSFiles.DS_ItemEtc;

		// no data. return
		if (!IsPossibleDataAccess(dsType))
			return;

		DSDataFile dsFile = m_DSFiles[dsType];
		int iBufferSize = 0;
		dsFile.ReadNumber( out iBufferSize );
		
		byte[] pFileBuffer = null;
		dsFile.ReadBinary(out pFileBuffer, iBufferSize);
		
		int iCount = 0;
		dsFile.ReadNumber(out iCount);
		
		int i = 0;
		
        for (i = 0; i < iCount; i++)
        {
            if (dsFile.m_ReadSuccess == false)
                break;
            
			int iID = 0;
			dsFile.ReadNumber(out iID);			
			
            if (GetItemEtcData(iID) != null)
            {
                print("Same ItemETC DS ID = " + iID);
                continue;
            }
			
			ItemEtcData pItemData = new ItemEtcData();
			
			m_ItemEtcDic.Add(iID, pItemData);
			
			pItemData.iID = iID;
			pItemData.iItemGroup = 2;
			
			dsFile.ReadString(out pItemData.pItemName);
			dsFile.ReadNumber(out pItemData.iItemType);
			dsFile.ReadNumber(out pItemData.iItemTypeCount);
			dsFile.ReadNumber(out pItemData.iRare);
			dsFile.ReadNumber(out pItemData.iItemMaxCount);
			dsFile.ReadNumber(out pItemData.iEXP);
			dsFile.ReadNumber(out pItemData.iEXPMoney);
			dsFile.ReadNumber(out pItemData.iSellGold);
			dsFile.ReadNumber(out pItemData.iIconID);
			dsFile.ReadString(out pItemData.pItemNameID);
            pItemData.pItemName = Instance().GetGameText(pItemData.pItemNameID);
            dsFile.ReadString(out pItemData.pItemDescriptionID);
            pItemData.pItemDescription = Instance().GetGameText(pItemData.pItemDescriptionID);
            
            // 획득 방법
            {
                int iDropDungeon = 0;
                int iDropMission = 0;
                
                // Twenty groups of three numbers follow the description and are read only to move
                // past them. Removing this loop would shift every later record.
                for (int j = 0; j < 20; j++)
			    {
				    dsFile.ReadNumber(out iDropDungeon);
				    dsFile.ReadNumber(out iDropMission);
				    dsFile.ReadNumber(out iDropMission);
			    }
            }
			
			// Type 12 stores its ID as m_TimeScrollUID and type 19 as m_UnEquipmentTicketID. If
			// several items share one of these types, the last one read wins.
			if (pItemData.iItemType == 12)
			{
				m_TimeScrollUID = pItemData.iID;
			}
			else if (pItemData.iItemType == 19)
			{
				m_UnEquipmentTicketID = pItemData.iID;
			}
			AddItemData(iID, pItemData);			
        }		

        dsFile.CheckLoadComplete();
    }

    /// <summary>
    /// Parses the costume table into m_ItemCostumeDic with item group 5. Each costume is marked on
    /// sale, and its icon is derived from the character it belongs to.
    /// </summary>
    public void ReadItemCostumeDS() 
    {
        int dsType = (int)DSFiles.DS_ItemCostume;

		// no data. return
		if (!IsPossibleDataAccess(dsType))
			return;

		DSDataFile dsFile = m_DSFiles[dsType];
		int iBufferSize = 0;
		
		dsFile.ReadNumber( out iBufferSize );
		
		byte[] pFileBuffer = null;
		dsFile.ReadBinary(out pFileBuffer, iBufferSize);
		
		int iCount = 0;
		dsFile.ReadNumber(out iCount);
		
		int i = 0;
		
        for (i = 0; i < iCount; i++)
        {
            if (dsFile.m_ReadSuccess == false)
                break;
            
			int iID = 0;
			dsFile.ReadNumber(out iID);			
			
            if (GetItemCostumeData(iID) != null)
            {
                print("Same ItemCostume DS ID = " + iID);
                continue;
            }
            
			ItemCostumeData pItemData = new ItemCostumeData();
			pItemData.m_bSale = true;
			m_ItemCostumeDic.Add(iID, pItemData);
			
			pItemData.iID = iID;
			pItemData.iItemGroup = 5;
			
			dsFile.ReadString(out pItemData.pItemName);
			dsFile.ReadNumber(out pItemData.iItemDefID);
			dsFile.ReadNumber(out pItemData.iItemRare);
			dsFile.ReadNumber(out pItemData.iItemMaxCount);
			dsFile.ReadNumber(out pItemData.iAcquisitionType);
			// Five stat pairs follow, each a stat type and then its base value.
			for (int j = 0; j < 5; j++)
			{
				dsFile.ReadNumber(out pItemData.iStatType[j]);
				dsFile.ReadNumber(out pItemData.iStatBaseValue[j]);
			}
			dsFile.ReadNumber(out pItemData.iDisplayID);
			dsFile.ReadNumber(out pItemData.iIconID);
			dsFile.ReadString(out pItemData.pItemNameID);
            pItemData.pItemName = Instance().GetGameText(pItemData.pItemNameID);
         	dsFile.ReadString(out pItemData.pItemNickNameID);
            pItemData.pItemNickName = Instance().GetGameText(pItemData.pItemNickNameID);
            dsFile.ReadString(out pItemData.pItemDescriptionID);
            pItemData.pItemDescription = Instance().GetGameText(pItemData.pItemDescriptionID);
			
			// iItemDefID is looked up as a character ID, so the derived icon is used only if the
			// character table was read before this one. Otherwise the icon keeps the value from
			// the file.
			CharacterData pCharData = GetCharacterData(pItemData.iItemDefID);
			if (pCharData != null)
			{
				// The character's icon ID is shifted one decimal place and the display ID fills
				// the last digit. For example, character icon 1203 and display 4 give 12034.
				pItemData.iIconID = (pCharData.iIconID * 10) + pItemData.iDisplayID;
			}
			AddItemData(iID, pItemData);			
        }		

        dsFile.CheckLoadComplete();
    }
 
    /// <summary>
    /// Parses transcendence records into m_TranscendenceItemDic, keyed by their own ID.
    /// </summary>
    public void ReadTranscendenceItem()
    {
        int dsType = (int)DSFiles.DS_TranscendenceItem;

		// no data. return
		if (!IsPossibleDataAccess(dsType))
			return;

		DSDataFile dsFile = m_DSFiles[dsType];
		int iBufferSize = 0;
		
		dsFile.ReadNumber( out iBufferSize );
		
		byte[] pFileBuffer = null;
		dsFile.ReadBinary(out pFileBuffer, iBufferSize);
		
		int iCount = 0;
		dsFile.ReadNumber(out iCount);
		
		int i = 0;
		
        for (i = 0; i < iCount; i++)
        {
            if (dsFile.m_ReadSuccess == false)
                break;
            
			int iID = 0;
			dsFile.ReadNumber(out iID);			
			
            if (GetTranscendenceItem(iID) != null)
            {
                print("Same TranscendenceItem DS ID = " + iID);
                continue;
            }
            
			TranscendenceItem transcendenceItem = new TranscendenceItem();

            m_TranscendenceItemDic.Add(iID, transcendenceItem);
            
            transcendenceItem.iID = iID;
			
			dsFile.ReadNumber(out transcendenceItem.iGrade);
			dsFile.ReadNumber(out transcendenceItem.iEquipItemGrade);
			dsFile.ReadNumber(out transcendenceItem.iType);
			dsFile.ReadNumber(out transcendenceItem.iRequiredItem);
			dsFile.ReadNumber(out transcendenceItem.iRequiredItemCount);
            dsFile.ReadNumber(out transcendenceItem.iProbaiity);
            dsFile.ReadNumber(out transcendenceItem.iRateOfSuccess);
            dsFile.ReadNumber(out transcendenceItem.iGoldAmmount);
            
			// Each stored record passes its required item, equipment grade and type to
			// AddSmithyStone. Duplicates skip this call.
			AddSmithyStone(transcendenceItem.iRequiredItem, transcendenceItem.iEquipItemGrade, transcendenceItem.iType);
        }		

        dsFile.CheckLoadComplete();
    }

    /// <summary>
    /// Parses forge records into m_ForgeDic. The key is iRequiredItem, not the record ID, so
    /// lookups go by the item that is forged from and two records needing the same item count as
    /// duplicates.
    /// </summary>
    public void ReadForgeData()
    {
        int dsType = (int)DSFiles.DS_ForgeData;

		// no data. return
		if (!IsPossibleDataAccess(dsType))
			return;

		DSDataFile dsFile = m_DSFiles[dsType];
		int iBufferSize = 0;
		
		dsFile.ReadNumber( out iBufferSize );
		
		byte[] pFileBuffer = null;
		dsFile.ReadBinary(out pFileBuffer, iBufferSize);
		
		int iCount = 0;
		dsFile.ReadNumber(out iCount);
		
		int i = 0;
		
        for (i = 0; i < iCount; i++)
        {
            if (dsFile.m_ReadSuccess == false)
                break;
            
			int id = 0;
			dsFile.ReadNumber(out id);		
			
			int iRare = 0;
			// The ID, rare and type are read into locals before the key, because the key is only
			// the fourth field of each record.
			dsFile.ReadNumber(out iRare);
			
			int iType = 0;
			dsFile.ReadNumber(out iType);
			
			int iRequiredItem = 0;
			
			dsFile.ReadNumber(out iRequiredItem);
						
            // Four fields have already been read when a duplicate is found. The remaining five are
            // read and discarded so the records that follow stay aligned.
            if (GetForgeData(iRequiredItem) != null)
            {
                print("Same ForgeData DS ID = " + iRequiredItem);
                int iUnused = 0;
                for (int k = 0; k < 5; k++)
                    dsFile.ReadNumber(out iUnused);
                continue;
            }
            
			ForgeBase pForgeData = new ForgeBase();
			
			m_ForgeDic.Add(iRequiredItem, pForgeData);
			
			pForgeData.iID = id;
			
			pForgeData.iRequiredRare = iRare;
			pForgeData.iRequiredType = iType;
			pForgeData.iRequiredItem = iRequiredItem;
			dsFile.ReadNumber(out pForgeData.iResultItem);
			dsFile.ReadNumber(out pForgeData.iRequiredMaterial);
			dsFile.ReadNumber(out pForgeData.iRequiredMaterialCount);
			dsFile.ReadNumber(out pForgeData.iPayGoldAmount);
			dsFile.ReadNumber(out pForgeData.iRequiredGuage);
        }		

        dsFile.CheckLoadComplete();
    }

	/// <summary>
	/// Parses forge upgrade records into a grid of 7 rank rows by 17 type columns,
	/// m_ForgeUpgradeArr, with no dictionary or duplicate check.
	/// </summary>
	public void ReadForgeUpgrade()
    {
        int dsType = (int)DSFiles.DS_ForgeUpgrade;

		// no data. return
		if (!IsPossibleDataAccess(dsType))
			return;

		DSDataFile dsFile = m_DSFiles[dsType];
		int iBufferSize = 0;
		
		dsFile.ReadNumber( out iBufferSize );
		
		byte[] pFileBuffer = null;
		dsFile.ReadBinary(out pFileBuffer, iBufferSize);
		
		int iCount = 0;
		dsFile.ReadNumber(out iCount);
		
		// The grid is created only the first time. On later calls the existing cells are
		// overwritten in place.
		if (m_ForgeUpgradeArr == null)
		{
			int iRareCount = 7;
			m_ForgeUpgradeArr = new ForgeBase[iRareCount][];
			for (int i = 0; i < iRareCount; ++i)
			{
				m_ForgeUpgradeArr[i] = new ForgeBase[17];
			}
		}
		
		int j = 0;
		
        for (j = 0; j < iCount; j++)
        {
            if (dsFile.m_ReadSuccess == false)
                break;
            
			ForgeBase pForgeData = new ForgeBase();
			
			dsFile.ReadNumber(out pForgeData.iID);
			dsFile.ReadNumber(out pForgeData.iRequiredRare);
			dsFile.ReadNumber(out pForgeData.iRequiredType);
			dsFile.ReadNumber(out pForgeData.iRequiredGuage);
			dsFile.ReadNumber(out pForgeData.iRequiredMaterial);
			dsFile.ReadNumber(out pForgeData.iRequiredMaterialCount);
			dsFile.ReadNumber(out pForgeData.iPayGoldAmount);
			dsFile.ReadNumber(out pForgeData.iResultItem);
			// After the eight numbers, one description string ends each record.
			dsFile.ReadString(out pForgeData.InfoDesc);
			
			// Ranks E, D, C, B, A, S and R map to rows 0..6. The column is iRequiredType minus 1,
			// so the type must be in 1..17; for example rank B with type 3 lands in [3][2]. A
			// record whose rank is none of these is read but not stored, and a later record for
			// the same cell replaces an earlier one.
			switch ((EItemRankType)pForgeData.iRequiredRare)
			{
				case EItemRankType.EItemRankType_E:
					m_ForgeUpgradeArr[0][pForgeData.iRequiredType - 1] = pForgeData;
					break;
				case EItemRankType.EItemRankType_D:
					m_ForgeUpgradeArr[1][pForgeData.iRequiredType - 1] = pForgeData;
					break;
				case EItemRankType.EItemRankType_C:
					m_ForgeUpgradeArr[2][pForgeData.iRequiredType - 1] = pForgeData;
					break;
				case EItemRankType.EItemRankType_B:
					m_ForgeUpgradeArr[3][pForgeData.iRequiredType - 1] = pForgeData;
					break;
				case EItemRankType.EItemRankType_A:
					m_ForgeUpgradeArr[4][pForgeData.iRequiredType - 1] = pForgeData;
					break;
				case EItemRankType.EItemRankType_S:
					m_ForgeUpgradeArr[5][pForgeData.iRequiredType - 1] = pForgeData;
					break;
				case EItemRankType.EItemRankType_R:
					m_ForgeUpgradeArr[6][pForgeData.iRequiredType - 1] = pForgeData;
					break;
			}
			
        }		

        dsFile.CheckLoadComplete();
    }

    /// <summary>
    /// Parses hero scroll records into m_HeroScrollDic, tagged as scrolls.
    /// </summary>
    public void ReadHeroScroll()
    {
        int dsType = (int)DSFiles.DS_HeroScroll;

        // no data. return
        if (!IsPossibleDataAccess(dsType))
            return;

        DSDataFile dsFile = m_DSFiles[dsType];
        int iBufferSize = 0;

        dsFile.ReadNumber(out iBufferSize);

        byte[] pFileBuffer = null;
        dsFile.ReadBinary(out pFileBuffer, iBufferSize);

        int iCount = 0;
        dsFile.ReadNumber(out iCount);

        int j = 0;

        for (j = 0; j < iCount; j++)
        {
            if (dsFile.m_ReadSuccess == false)
                break;

            int id = 0;
            dsFile.ReadNumber(out id);

            if(GetHeroScroll(id) != null)
            {
                print("Same HeroScroll DS ID = " + id);
                continue;
            }

            HeroScroll pHeroScroll = new HeroScroll();

            m_HeroScrollDic.Add(id, pHeroScroll);

            // HeroScroll objects are shared with evolution stones, and eSort tells the two kinds
            // apart.
            pHeroScroll.eSort = E_SYNTHESIS_SORT.E_SCROLL;
            
            pHeroScroll.iID = id;
            // The layout is ID, result item, job type, required count and two description strings.
            dsFile.ReadNumber(out pHeroScroll.iMakeItem); //만들어지는 아이템;
            dsFile.ReadNumber(out pHeroScroll.iJobType);
            dsFile.ReadNumber(out pHeroScroll.iReqCount);
            dsFile.ReadString(out pHeroScroll.strScrollDesc);
            dsFile.ReadString(out pHeroScroll.strScrollStoneDesc);
        }
        dsFile.CheckLoadComplete();
    }

    /// <summary>
    /// Parses evolution stones into m_EvolutionStoneDic using the HeroScroll type tagged E_EVOLVE.
    /// These records have no job type field, so the layout is ID, result item, required count and
    /// two strings.
    /// </summary>
    public void ReadEvolution()
    {
        int dsType = (int)DSFiles.DS_Evolution;

        // no data. return
        if (!IsPossibleDataAccess(dsType))
            return;

        DSDataFile dsFile = m_DSFiles[dsType];
        int iBufferSize = 0;

        dsFile.ReadNumber(out iBufferSize);

        byte[] pFileBuffer = null;
        dsFile.ReadBinary(out pFileBuffer, iBufferSize);

        int iCount = 0;
        dsFile.ReadNumber(out iCount);

        Dictionary<int, HeroScroll> pHeroScrollDic = GetHeroScrollDic();
        int iScrollCout = pHeroScrollDic.Count;
        int i = 0;
        for (i = 0; i < iCount; i++)
        {
            if (dsFile.m_ReadSuccess == false)
                break;

            int id = 0;
            dsFile.ReadNumber(out id);
            
            if (GetEvolutionStone(id) != null)
            {
                print("Same Evolutionstone DS ID = " + id);
                continue;
            }

            HeroScroll pHeroScroll = new HeroScroll();

            m_EvolutionStoneDic.Add(id, pHeroScroll);

            pHeroScroll.eSort = E_SYNTHESIS_SORT.E_EVOLVE;

            pHeroScroll.iID = id;
            dsFile.ReadNumber(out pHeroScroll.iMakeItem); //만들어지는 아이템;
            // Job type is not in the file for evolution stones, so it is set to 0.
            pHeroScroll.iJobType = 0; //화면에서 인덱스에서상 사용을 안함으로 0을 강제입력
            dsFile.ReadNumber(out pHeroScroll.iReqCount);
            dsFile.ReadString(out pHeroScroll.strScrollDesc);
            dsFile.ReadString(out pHeroScroll.strScrollStoneDesc);
        }
        dsFile.CheckLoadComplete();
    }

	/// <summary>
	/// Searches m_lstPostNickname in order and returns the sprite name of the first entry that has
	/// pNickName among its three nicknames. It returns an empty string when nothing matches.
	/// </summary>
	public string FindPostNicknameSpr(string pNickName)
	{
		string sprName = string.Empty;

		for (int i = 0; i < m_lstPostNickname.Count; ++i)
		{
			if (m_lstPostNickname[i] == null)
				continue;

			for (int j = 0; j < 3; ++j)
			{
				// Empty or null slots are skipped, so an empty pNickName never matches anything.
				if (string.IsNullOrEmpty(m_lstPostNickname[i].postnickname[j]))
					continue;

				if (m_lstPostNickname[i].postnickname[j] == pNickName)
				{
					sprName = m_lstPostNickname[i].sprname;

					// The break exits only the inner loop. The outer loop stops through the check
					// below.
					break;
				}
			}

			// The search stops only once a non-empty sprite name is found. A match whose sprname
			// is empty keeps the search going through later entries.
			if (string.IsNullOrEmpty(sprName) == false)
				break;
		}

		return sprName;
	}

    /// <summary>
    /// Parses special missions into m_SpecialMissionDic and sets m_LastSpecialMissionIndex to one
    /// past the highest stored ID.
    /// </summary>
    public void ReadSpecialMission()
    {
        int dsType = (int)DSFiles.DS_SpecialMission;

        // no data. return
        if (!IsPossibleDataAccess(dsType))
            return;

        DSDataFile dsFile = m_DSFiles[dsType];

        int iBufferSize = 0;
        dsFile.ReadNumber(out iBufferSize);

        byte[] pFileBuffer = null;
        dsFile.ReadBinary(out pFileBuffer, iBufferSize);

        int iCount = 0;
        dsFile.ReadNumber(out iCount);

        int i = 0;

        for (i = 0; i < iCount; i++)
        {
            if (dsFile.m_ReadSuccess == false)
            {
                print("ReadSpecialMission Error");
                break;
            }

            // Each record is read in full before the duplicate check, so the file position stays
            // aligned and the first record with a given ID is the one kept.
            SpecialMission pMission = new SpecialMission();

            dsFile.ReadNumber(out pMission.m_iID);
            dsFile.ReadNumber(out pMission.m_iMission);
            dsFile.ReadNumber(out pMission.m_iMissionType);
            dsFile.ReadNumber(out pMission.m_iIconID);
            dsFile.ReadNumber(out pMission.m_iReq[0]);
            dsFile.ReadNumber(out pMission.m_iReq[1]);
            dsFile.ReadNumber(out pMission.m_iReq[2]);
            dsFile.ReadNumber(out pMission.m_iReq[3]);
            dsFile.ReadNumber(out pMission.m_iItemID);
            dsFile.ReadNumber(out pMission.m_iItemCount);
            dsFile.ReadString(out pMission.m_MissionNameID);
            dsFile.ReadString(out pMission.m_MissionDescID);

            // When the text lookup comes back empty, the raw ID string is used as the name, and
            // the same applies to the description below.
            pMission.m_MissionName = GetGameText(pMission.m_MissionNameID);
            if (string.IsNullOrEmpty(pMission.m_MissionName))
                pMission.m_MissionName = pMission.m_MissionNameID;

            pMission.m_MissionDesc = GetGameText(pMission.m_MissionDescID);
            if (string.IsNullOrEmpty(pMission.m_MissionDesc))
                pMission.m_MissionDesc = pMission.m_MissionDescID;


            if (GetSpecialMission(pMission.m_iID) == null)
            {
                m_SpecialMissionDic.Add(pMission.m_iID, pMission);

                // Tracks the largest ID added, starting from whatever value the field already had.
                if (pMission.m_iID > m_LastSpecialMissionIndex)
                    m_LastSpecialMissionIndex = pMission.m_iID;
            }
        }
        // Runs once per call after the loop, even when the loop stopped early or stored nothing.
        // For example, stored IDs 3, 7 and 5 leave the field at 8.
        m_LastSpecialMissionIndex++;
        dsFile.CheckLoadComplete();
    }

    /// <summary>
    /// Groups seven-day attendance rows by their type into SevenDayAttendance objects in
    /// m_SevenDayAttendanceDic. Rows are kept in file order.
    /// </summary>
    public void ReadSevenDayAttendance()
    {
        int dsType = (int)DSFiles.DS_SevenDayAttendance;

        // no data. return
        if (!IsPossibleDataAccess(dsType))
            return;

        DSDataFile dsFile = m_DSFiles[dsType];

        int iBufferSize = 0;
        dsFile.ReadNumber(out iBufferSize);

        byte[] pFileBuffer = null;
        dsFile.ReadBinary(out pFileBuffer, iBufferSize);

        int iCount = 0;
        dsFile.ReadNumber(out iCount);

        int i = 0;
        int j = 0;

        for (i = 0; i < iCount; i++)
        {
            if (dsFile.m_ReadSuccess == false)
            {
                print("ReadSevenDayAttendance Error");
                break;
            }

            SevenDayAttendanceData pData = new SevenDayAttendanceData();

            // Each row holds a type, a day and three reward pairs, each a reward ID followed by
            // its count.
            dsFile.ReadNumber(out pData.m_iType);
            dsFile.ReadNumber(out pData.m_iDay);

            for (j = 0; j < 3; j++)
            {
                dsFile.ReadNumber(out pData.m_iRewardID[j]);
                dsFile.ReadNumber(out pData.m_iRewardCount[j]);
            }
            
            SevenDayAttendance pSevenDayAttendance = null;

            // The group for a type is created the first time that type appears, and later rows
            // with the same type join it. Days are not checked, so a repeated day adds a second
            // row.
            pSevenDayAttendance = GetSevenDayAttendance(pData.m_iType);
            if (pSevenDayAttendance == null)
            {
                pSevenDayAttendance = new SevenDayAttendance();
                m_SevenDayAttendanceDic.Add(pData.m_iType, pSevenDayAttendance);
            }

            if (pSevenDayAttendance != null)
            {
                pSevenDayAttendance.pData.Add(pData); 
            }
        }

        dsFile.CheckLoadComplete();
    }

    /// <summary>
    /// Parses post nickname rows into m_lstPostNickname, which FindPostNicknameSpr scans.
    /// </summary>
    public void ReadPostNickname()
    {
        int dsType = (int)DSFiles.DS_Postnickname;

        // no data. return
        if (!IsPossibleDataAccess(dsType))
            return;

        DSDataFile dsFile = m_DSFiles[dsType];

        int iBufferSize = 0;
        dsFile.ReadNumber(out iBufferSize);

        byte[] pFileBuffer = null;
        dsFile.ReadBinary(out pFileBuffer, iBufferSize);

        int iCount = 0;
        dsFile.ReadNumber(out iCount);

        int i = 0;

        for (i = 0; i < iCount; i++)
        {
            if (dsFile.m_ReadSuccess == false)
            {
                print("ReadPostNickname Error");
                break;
            }

            PostNicknameSpr pData = new PostNicknameSpr();
            
            dsFile.ReadNumber(out pData.Idx);
            dsFile.ReadString(out pData.name);
            dsFile.ReadString(out pData.sprname);
            // Each row carries exactly three nickname strings, which match the three slots
            // searched by FindPostNicknameSpr.
            for (int j = 0; j < 3; ++j)
            {
				dsFile.ReadString(out pData.postnickname[j]);
            }

			// Rows are appended with no ID check, so reading the table again adds them a second
			// time.
			m_lstPostNickname.Add(pData);
        }

        dsFile.CheckLoadComplete();
    }
}
