/*
 * Reads binary game-data tables into DataManager's dictionaries and lists, and masks banned words
 * in chat text. Every Read method follows the same steps. It takes its DSDataFile from m_DSFiles
 * by an enum index and returns early if IsPossibleDataAccess rejects it. It then skips a
 * length-prefixed descriptive block, reads a record count, reads each record field by field in a
 * fixed order, and ends with CheckLoadComplete. Child tables (raid rewards, dungeon monsters and
 * drops, sky tower monsters and rewards, explore monsters) attach to parents found through lookups
 * such as GetDungeonInfo, so the parent table must be loaded first or the child rows are read and
 * discarded. FilteringChattingMessage works on the word list filled by ReadFilteringChatDS.
 */
using UnityEngine;
using LitJson;

public partial class DataManager : MonoBehaviour
{
	//DS데이터 읽기 : Raid
	public void ReadRaid()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.Raid;
		// Nothing is read and no collection is touched when IsPossibleDataAccess returns false for
		// this index.
		if (false == IsPossibleDataAccess(iDSFileIndex))
			return;	
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		// The file opens with a length-prefixed descriptive block. The length read here sizes the
		// ReadBinary call below, whose bytes are never used, only consumed so that the next read
		// lands on the record count.
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		// Records follow the count back to back, and each ReadNumber or ReadString call takes the
		// next value. The read order below must therefore match the file's column order exactly,
		// and one missing or extra call shifts every later field.
		file.ReadNumber(out iLoadDataCount);	
		
		// Read data
		for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
		{
			// Check
			if (false == file.m_ReadSuccess)
			{
				// m_ReadSuccess is checked only at the start of each record, so after a failed
				// read the loop stops before creating the next record. Records already added stay
				// in m_RaidDic.
				print("ReadRaid Error");
				break;
			}
			
			// Create
			RaidInfo raidInfo = new RaidInfo();
			
			// Read
			file.ReadNumber(out raidInfo.m_Index);
			// Name and description are kept as text IDs at this point and turned into display text
			// after the duplicate check at the end of the record.
			file.ReadString(out raidInfo.m_RaidNameID);	
			file.ReadString(out raidInfo.m_RaidDescID);	
			file.ReadString(out raidInfo.m_RaidThumbnail);	
			file.ReadString(out raidInfo.m_RaidMapName);	
			file.ReadString(out raidInfo.m_Bgm);	
			file.ReadNumber(out raidInfo.m_PlayCountMax);	
			
			// Seven weekday values are read per record, so RaidInfo must provide an m_WDay with at
			// least seven slots.
			for (int iWday = 0 ; iWday < 7 ; ++iWday)
			{
				file.ReadNumber(out raidInfo.m_WDay[iWday]);	
			}
			
			file.ReadNumber(out raidInfo.m_SpawnTime);	
			file.ReadNumber(out raidInfo.m_WaitTime);	
			
			// SPAWN_DATA is a value type, since other readers fill its fields without constructing
			// it. The boss entry must therefore be completely filled before the Add below copies
			// it into m_SpawnList.
			SPAWN_DATA	tempBossSpawnData = new SPAWN_DATA();
			
			tempBossSpawnData.m_Index = 1; // 보스는 1마리
			file.ReadNumber(out tempBossSpawnData.m_ItemTID);	
			file.ReadNumber(out tempBossSpawnData.m_ItemRare);			
			file.ReadNumber(out tempBossSpawnData.m_ItemGrade);
			file.ReadNumber(out tempBossSpawnData.m_ItemLevel);			
			file.ReadNumber(out tempBossSpawnData.m_ItemSkillLevel);	
			file.ReadNumber(out tempBossSpawnData.m_ItemAttackExtend);	
			file.ReadNumber(out tempBossSpawnData.m_ItemDefExtend);	
			file.ReadNumber(out tempBossSpawnData.m_ItemHPExtend);	
			// Boss and raid columns are interleaved in the file: eight boss item columns, then
			// these four raid columns (HP, HP per level, min and max level), then the boss
			// display, scale, passive, boss flag and phase columns.
			file.ReadNumber(out raidInfo.m_RaidHP);	
			file.ReadNumber(out raidInfo.m_RaidHPUpPerLevel);	
			file.ReadNumber(out raidInfo.m_iMinLevel);	
			file.ReadNumber(out raidInfo.m_iMaxLevel);	
			file.ReadNumber(out tempBossSpawnData.m_ItemDisplayID);	
			file.ReadNumber(out tempBossSpawnData.m_ScaleRate);	
			file.ReadNumber(out tempBossSpawnData.m_PassiveSkillID);	
			file.ReadNumber(out tempBossSpawnData.m_Boss);	
			file.ReadNumber(out tempBossSpawnData.m_PahaseID);	
			
			raidInfo.m_SpawnList.Add(tempBossSpawnData);
			
			// Nine pairs are read alternately, the passive and then its time, so
			// m_AdditionalPassive and m_AdditionalPassiveTime each need at least nine slots.
			for (int iAdd = 0 ; iAdd < 9 ; ++iAdd)
			{
				file.ReadNumber(out raidInfo.m_AdditionalPassive[iAdd]);	
				file.ReadNumber(out raidInfo.m_AdditionalPassiveTime[iAdd]);	
			}
			
			file.ReadNumber(out raidInfo.m_RaidBasicReward);	
			file.ReadNumber(out raidInfo.m_RaidBasicAmount);	
			file.ReadNumber(out raidInfo.m_RaidPointPerPoint);	
			file.ReadNumber(out raidInfo.m_RaidPointMax);

			// Append
			if (null == GetRaidInfo(raidInfo.m_Index))
				m_RaidDic.Add(raidInfo.m_Index, raidInfo);

			// A record whose index is already in m_RaidDic is not added, so the first occurrence
			// of an index wins. The display texts are looked up through GetGameText only after
			// that check.
			raidInfo.m_RaidName		= Instance().GetGameText(raidInfo.m_RaidNameID);
			raidInfo.m_RaidDesc		= Instance().GetGameText(raidInfo.m_RaidDescID);
		}

		// Check
		file.CheckLoadComplete();
	}

	//DS데이터 읽기 : Raid Reward
	public void ReadRaidReward()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.RaidReward;
		// Reward rows attach to raids already in m_RaidDic, so ReadRaid must run first; otherwise
		// every row is read and dropped.
		if (false == IsPossibleDataAccess(iDSFileIndex))
			return;
		
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		file.ReadNumber(out iLoadDataCount);	
		
		// iCounter is shared by all records; the inner loop resets it each time.
		int iCounter;
		
		// Read data
		for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
		{
			// Check
			if (false == file.m_ReadSuccess)
			{
				print("ReadRaidReward Error");
				break;
			}
			
			// Create
			RaidReward raidReward = new RaidReward();
			
			// Read
			file.ReadNumber(out raidReward.iIndex);	
			// iRaid names the parent raid. A raid collects any number of reward rows, appended in
			// file order with no duplicate check.
			file.ReadNumber(out raidReward.iRaid);
			file.ReadNumber(out raidReward.iType);				
			file.ReadNumber(out raidReward.iMin);	
			file.ReadNumber(out raidReward.iMax);	
			
			// Two type/amount pairs per row, so iRewardType and iRewardAmount need at least two
			// slots each.
			for (iCounter = 0 ; iCounter < 2 ; ++iCounter)
			{
				file.ReadNumber(out raidReward.iRewardType[iCounter]);	
				file.ReadNumber(out raidReward.iRewardAmount[iCounter]);	
			}
			
			//Append
			RaidInfo raidInfo = GetRaidInfo(raidReward.iRaid);
			// Rows naming an unknown raid are discarded, but their fields were already read, so
			// the cursor stays on the next row.
			if (null != raidInfo)
				raidInfo.m_pRaidRewards.Add(raidReward);
		}
		
		// Check
		file.CheckLoadComplete();
	}

	//DS데이터 읽기 : Dungeon
	public void ReadDungeon()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.Dungeon;
		// This file holds two tables in sequence, dungeon groups and then dungeons, each with its
		// own descriptive block and count. The second section is read even if the first loop
		// stopped early.
		if (false == IsPossibleDataAccess(iDSFileIndex))
			return;
		
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		file.ReadNumber(out iLoadDataCount);			
		
		// Read data
		for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
		{
			// Check
			if (false == file.m_ReadSuccess)
			{
				// The same error text is printed by ReadDungeonMonster and ReadDungeonDrop.
				print("ReadDungeon Error");
				break;
			}
			
			// Create
			DungeonGroupInfo dungeonGroupInfo = new DungeonGroupInfo();
			
			// Read
			file.ReadNumber(out dungeonGroupInfo.m_Index);
			// Each text ID is resolved through GetGameText right after it is read.
			file.ReadString(out dungeonGroupInfo.m_NameID);	
			dungeonGroupInfo.m_Name = Instance().GetGameText(dungeonGroupInfo.m_NameID);
			file.ReadString(out dungeonGroupInfo.m_DescID);	
			dungeonGroupInfo.m_Desc = Instance().GetGameText(dungeonGroupInfo.m_DescID);
			file.ReadString(out dungeonGroupInfo.m_EnemyDescID);
			dungeonGroupInfo.m_EnemyDesc = Instance().GetGameText(dungeonGroupInfo.m_EnemyDescID);
			
			// Seven weekday entries per group, the same layout as in ReadRaid.
			for (int iWday = 0 ; iWday < 7 ; ++iWday)
			{
				file.ReadNumber(out dungeonGroupInfo.m_WDay[iWday]);	
			}
			
			// Append
			if (null == GetDungeonGroupInfo(dungeonGroupInfo.m_Index))
				m_DungeonGroupDic.Add(dungeonGroupInfo.m_Index, dungeonGroupInfo);
		}
		
		
		// Skip DescriptiveData
		file.ReadNumber(out iDescriptiveDataLength);		
		// iDescriptiveDataLength, dummyDescriptive and iLoadDataCount are reused for the second
		// section's header.
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		file.ReadNumber(out iLoadDataCount);			
		
		// Read data
		for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
		{
			// This loop stops without printing on a failed read; only the group loop prints an
			// error.
			if (false == file.m_ReadSuccess)
			{
				break;
			}
			
			// Create
			DungeonInfo dungeonInfo = new DungeonInfo();
			
			// Read
			file.ReadNumber(out dungeonInfo.m_Index);
			// m_Group is stored as read; no lookup into m_DungeonGroupDic is made here.
			file.ReadNumber(out dungeonInfo.m_Group);
			file.ReadString(out dungeonInfo.m_MapName);	
			file.ReadNumber(out dungeonInfo.m_UserLevel);
			file.ReadNumber(out dungeonInfo.m_Energy);	
			file.ReadNumber(out dungeonInfo.m_PhaseTime);
			file.ReadNumber(out dungeonInfo.m_PhaseEndSkill);
			file.ReadString(out dungeonInfo.m_Bgm);
			file.ReadString(out dungeonInfo.m_DungeonEffectDescID);
			// As with groups, a dungeon index already in m_DungeonDic keeps its first record.
			dungeonInfo.m_DungeonEffectDesc = Instance().GetGameText(dungeonInfo.m_DungeonEffectDescID);
			
			// Append
			if (null == GetDungeonInfo(dungeonInfo.m_Index))
				m_DungeonDic.Add(dungeonInfo.m_Index, dungeonInfo);
		}
		
		// Check
		file.CheckLoadComplete();
	}
	
	//DS데이터 읽기 : DungeonMonster
	public void ReadDungeonMonster()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.DungeonMonster;
		// Needs m_DungeonDic filled by ReadDungeon first; monsters for dungeons not found there
		// are read and dropped.
		if (false == IsPossibleDataAccess(iDSFileIndex))
			return;
		
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		file.ReadNumber(out iLoadDataCount);			
		
		// Read data
		for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
		{
			// Check
			if (false == file.m_ReadSuccess)
			{
				print("ReadDungeon Error");
				break;
			}
			
			// Create
			int				iDungeon		= 0;
			// Declared without construction, so as a value type every field must be written before
			// it is passed to Add. The reads below and the m_Index assignment do this.
			SPAWN_DATA	spawnData;
			
			// Read
			file.ReadNumber(out iDungeon);	
			file.ReadNumber(out spawnData.m_ItemTID);	
			file.ReadNumber(out spawnData.m_ItemRare);
			file.ReadNumber(out spawnData.m_ItemGrade);
			file.ReadNumber(out spawnData.m_ItemLevel);
			file.ReadNumber(out spawnData.m_ItemSkillLevel);
			file.ReadNumber(out spawnData.m_ItemAttackExtend);			
			file.ReadNumber(out spawnData.m_ItemDefExtend);	
			file.ReadNumber(out spawnData.m_ItemHPExtend);
			file.ReadNumber(out spawnData.m_ItemDisplayID);	
			file.ReadNumber(out spawnData.m_ScaleRate);	
			file.ReadNumber(out spawnData.m_PassiveSkillID);	
			file.ReadNumber(out spawnData.m_Boss);
			file.ReadNumber(out spawnData.m_PahaseID);	
			
			// Append
			DungeonInfo dungeonInfo = GetDungeonInfo(iDungeon);
			
			if (null != dungeonInfo)
			{
				// The spawn index is the list size before the add, plus one. The first monster of
				// a dungeon gets 1, the second 2, in file order.
				spawnData.m_Index = dungeonInfo.m_SpawnList.Count + 1; // 몹은 index 가 0 이 아님. 1부터 Spawn 수만큼 할것.
				// Add stores a copy, so m_Index must be set on spawnData before this call.
				dungeonInfo.m_SpawnList.Add(spawnData);			
			}
		}
		
		// Check
		file.CheckLoadComplete();
	}
	
	//DS데이터 읽기 : DungeonDrop
	public void ReadDungeonDrop()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.DungeonDrop;
		// Drops attach to dungeons in m_DungeonDic, so ReadDungeon must run first.
		if (false == IsPossibleDataAccess(iDSFileIndex))
			return;
		
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		file.ReadNumber(out iLoadDataCount);			
		
		// Read data
		for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
		{
			// Check
			if (false == file.m_ReadSuccess)
			{
				print("ReadDungeon Error");
				break;
			}
			
			// Create
			int iDungeon			= 0;
			
			// Read
			file.ReadNumber(out iDungeon);				
			
			// Read DropList
			DungeonInfo dungeonInfo = GetDungeonInfo(iDungeon);
			
			// Every record carries ten fixed drop slots. All ten are read even when the dungeon is
			// unknown, which keeps the cursor on the next record. Every slot is appended, with no
			// filter on m_ItemTID.
			for (int iCounter = 0 ; iCounter < 10 ; ++iCounter)
			{
			
				DROP_PROBABILITY_DATA dropProbabilitydata;
				dropProbabilitydata					= new DROP_PROBABILITY_DATA();
			
				// Read
				file.ReadNumber(out dropProbabilitydata.m_ItemTID);
				file.ReadNumber(out dropProbabilitydata.m_MinCount);
				file.ReadNumber(out dropProbabilitydata.m_MaxCount);
				file.ReadNumber(out dropProbabilitydata.m_Probability);

				// Append
				if (null != dungeonInfo)
					dungeonInfo.m_DropList.Add(dropProbabilitydata);			
			}
		}
		
		// Check
		file.CheckLoadComplete();
	}
	
	//DS데이터 읽기 : 이벤트Dungeon
	public void ReadDailyDungeon()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.DailyDungeon;
		// Same two-section layout as ReadDungeon. Here groups and dungeons go to
		// m_DailyDungeonGroupDic and m_DailyDungeonDic, checked through the daily getters.
		if (false == IsPossibleDataAccess(iDSFileIndex))
			return;
		
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		file.ReadNumber(out iLoadDataCount);			
		
		// Read data
		for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
		{
			// Check
			if (false == file.m_ReadSuccess)
			{
				print("ReadDailyDungeon Error");
				break;
			}
			
			// Create
			DungeonGroupInfo dungeonGroupInfo = new DungeonGroupInfo();
			
			// Read
			file.ReadNumber(out dungeonGroupInfo.m_Index);
			file.ReadString(out dungeonGroupInfo.m_NameID);	
			// Text IDs are resolved as soon as they are read, the same as in ReadDungeon.
			dungeonGroupInfo.m_Name = Instance().GetGameText(dungeonGroupInfo.m_NameID);
			file.ReadString(out dungeonGroupInfo.m_DescID);	
			dungeonGroupInfo.m_Desc = Instance().GetGameText(dungeonGroupInfo.m_DescID);
			file.ReadString(out dungeonGroupInfo.m_EnemyDescID);
			dungeonGroupInfo.m_EnemyDesc = Instance().GetGameText(dungeonGroupInfo.m_EnemyDescID);
			
			for (int iWday = 0 ; iWday < 7 ; ++iWday)
			{
				file.ReadNumber(out dungeonGroupInfo.m_WDay[iWday]);	
			}
			
			// Append
			if (null == GetDailyDungeonGroupInfo(dungeonGroupInfo.m_Index))
				m_DailyDungeonGroupDic.Add(dungeonGroupInfo.m_Index, dungeonGroupInfo);
		}
		
		
		// Skip DescriptiveData
		file.ReadNumber(out iDescriptiveDataLength);		
		// Header of the second section, which holds the daily dungeons themselves.
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		file.ReadNumber(out iLoadDataCount);			
		
		// Read data
		for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
		{
			// Stops without printing, like the second loop in ReadDungeon.
			if (false == file.m_ReadSuccess)
			{
				break;
			}
			
			// Create
			DungeonInfo dungeonInfo = new DungeonInfo();
			
			// Read
			file.ReadNumber(out dungeonInfo.m_Index);
			file.ReadNumber(out dungeonInfo.m_Group);
			file.ReadString(out dungeonInfo.m_MapName);	
			file.ReadNumber(out dungeonInfo.m_UserLevel);
			file.ReadNumber(out dungeonInfo.m_Energy);	
			file.ReadNumber(out dungeonInfo.m_PhaseTime);
			file.ReadNumber(out dungeonInfo.m_PhaseEndSkill);
			file.ReadString(out dungeonInfo.m_Bgm);
			file.ReadString(out dungeonInfo.m_DungeonEffectDescID);
			// A daily dungeon index already in m_DailyDungeonDic keeps its first record.
			dungeonInfo.m_DungeonEffectDesc = Instance().GetGameText(dungeonInfo.m_DungeonEffectDescID);
			
			// Append
			if (null == GetDailyDungeonInfo(dungeonInfo.m_Index))
				m_DailyDungeonDic.Add(dungeonInfo.m_Index, dungeonInfo);
		}
		
		// Check
		file.CheckLoadComplete();
	}
	
	//DS데이터 읽기 : 이벤트DungeonMonster
	public void ReadDailyDungeonMonster()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.DailyDungeonMonster;
		// Attaches to entries found through GetDailyDungeonInfo, so ReadDailyDungeon must run
		// first. The error text printed below is the same as ReadDailyDungeon's.
		if (false == IsPossibleDataAccess(iDSFileIndex))
			return;
		
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		file.ReadNumber(out iLoadDataCount);			
		
		// Read data
		for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
		{
			// Check
			if (false == file.m_ReadSuccess)
			{
				print("ReadDailyDungeon Error");
				break;
			}
			
			// Create
			int				iDungeon		= 0;
			SPAWN_DATA	spawnData;
			
			// Read
			file.ReadNumber(out iDungeon);	
			file.ReadNumber(out spawnData.m_ItemTID);	
			file.ReadNumber(out spawnData.m_ItemRare);
			file.ReadNumber(out spawnData.m_ItemGrade);
			file.ReadNumber(out spawnData.m_ItemLevel);
			file.ReadNumber(out spawnData.m_ItemSkillLevel);
			file.ReadNumber(out spawnData.m_ItemAttackExtend);			
			file.ReadNumber(out spawnData.m_ItemDefExtend);	
			file.ReadNumber(out spawnData.m_ItemHPExtend);
			file.ReadNumber(out spawnData.m_ItemDisplayID);	
			file.ReadNumber(out spawnData.m_ScaleRate);	
			file.ReadNumber(out spawnData.m_PassiveSkillID);	
			file.ReadNumber(out spawnData.m_Boss);
			file.ReadNumber(out spawnData.m_PahaseID);	
			
			// Append
			DungeonInfo dungeonInfo = GetDailyDungeonInfo(iDungeon);
			
			if (null != dungeonInfo)
			{
				// Same 1-based numbering as ReadDungeonMonster: the third monster of a daily
				// dungeon gets 3.
				spawnData.m_Index = dungeonInfo.m_SpawnList.Count + 1; // 몹은 index 가 0 이 아님. 1부터 Spawn 수만큼 할것.
				dungeonInfo.m_SpawnList.Add(spawnData);			
			}
		}
		
		// Check
		file.CheckLoadComplete();
	}
	
	//DS데이터 읽기 : 이벤트DungeonDrop
	public void ReadDailyDungeonDrop()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.DailyDungeonDrop;
		// Needs ReadDailyDungeon loaded first, or every drop slot is read and discarded.
		if (false == IsPossibleDataAccess(iDSFileIndex))
			return;
		
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		file.ReadNumber(out iLoadDataCount);			
		
		// Read data
		for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
		{
			// Check
			if (false == file.m_ReadSuccess)
			{
				print("ReadDailyDungeon Error");
				break;
			}
			
			// Create
			int iDungeon			= 0;
			
			// Read
			file.ReadNumber(out iDungeon);				
			
			// Read DropList
			DungeonInfo dungeonInfo = GetDailyDungeonInfo(iDungeon);
			
			// Ten slots per record are read whether or not the dungeon exists, as in
			// ReadDungeonDrop.
			for (int iCounter = 0 ; iCounter < 10 ; ++iCounter)
			{
				DROP_PROBABILITY_DATA dropProbabilitydata;
				dropProbabilitydata					= new DROP_PROBABILITY_DATA();
			
				// Read
				file.ReadNumber(out dropProbabilitydata.m_ItemTID);
				file.ReadNumber(out dropProbabilitydata.m_MinCount);
				file.ReadNumber(out dropProbabilitydata.m_MaxCount);
				file.ReadNumber(out dropProbabilitydata.m_Probability);
				
				// Append
				if (null != dungeonInfo)
					dungeonInfo.m_DropList.Add(dropProbabilitydata);	
			}
		}
		
		// Check
		file.CheckLoadComplete();
	}
	
	//DS데이터 읽기 : 스카이타워
	public void ReadSkyTower()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.SkyTower;
		// Sky tower floors are stored in m_ConquestDic keyed by TID; the monster and reward
		// readers look them up there.
		if (false == IsPossibleDataAccess(iDSFileIndex))
			return;
		
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		file.ReadNumber(out iLoadDataCount);	
		
		
		// Read data
		for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
		{
			// Check
			if (false == file.m_ReadSuccess)
			{
				print("ReadSkyTower Error");
				break;
			}
			
			// Create
			ConquestInfo conquestInfo = new ConquestInfo();
			
			// Read
			file.ReadNumber(out conquestInfo.TID);	
			file.ReadNumber(out conquestInfo.LevelLimit);	
			file.ReadString(out conquestInfo.ConquestNameID);	
			// Name and story text are resolved right after each ID is read.
			conquestInfo.ConquestName = Instance().GetGameText(conquestInfo.ConquestNameID);
			file.ReadString(out conquestInfo.ConquestStoryID);		
			conquestInfo.ConquestStory = Instance().GetGameText(conquestInfo.ConquestStoryID);
			file.ReadString(out conquestInfo.ConquestThumbnail);		
			file.ReadString(out conquestInfo.ConquestMapName);		
			file.ReadNumber(out conquestInfo.PhaseTime);	
			file.ReadNumber(out conquestInfo.PhaseEndSkill);	
			file.ReadString(out conquestInfo.m_Bgm);	
			
			// The first record with a given TID stays in m_ConquestDic; later duplicates are read
			// and dropped.
			if (null == GetConquestInfo(conquestInfo.TID))
				m_ConquestDic.Add(conquestInfo.TID, conquestInfo);

		}
		
		// Check
		file.CheckLoadComplete();
	}
	
    //DS데이터 읽기 : 스카이타워몬스터
    public void ReadSkyTowerMonster()
    {        
        // Check
        int iDSFileIndex = (int)DSDataFileNameIndex.SkyTowerMonster;
        // Requires ReadSkyTower first; rows whose conquest TID is unknown are read and dropped.
        if (false == IsPossibleDataAccess(iDSFileIndex))
            return;
        
        // Get
        DSDataFile file = m_DSFiles[iDSFileIndex];
        
        // Skip DescriptiveData
        int iDescriptiveDataLength;
        file.ReadNumber(out iDescriptiveDataLength);        
        byte[] dummyDescriptive;
        file.ReadBinary(out dummyDescriptive,    iDescriptiveDataLength);
        
        // Read data count
        int iLoadDataCount;
        file.ReadNumber(out iLoadDataCount);            
        
        // Read data
        for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
        {
            // Check
            if (false == file.m_ReadSuccess)
            {
                print("ReadSkyTowerMonster Error");
                break;
            }
            
            // Create
            int                iConquest        = 0;
            SPAWN_DATA    spawnData;
            
            // Read
            file.ReadNumber(out iConquest);    
            file.ReadNumber(out spawnData.m_ItemTID);    
            file.ReadNumber(out spawnData.m_ItemRare);
            file.ReadNumber(out spawnData.m_ItemGrade);
            file.ReadNumber(out spawnData.m_ItemLevel);
            file.ReadNumber(out spawnData.m_ItemSkillLevel);
            file.ReadNumber(out spawnData.m_ItemAttackExtend);            
            file.ReadNumber(out spawnData.m_ItemDefExtend);    
            file.ReadNumber(out spawnData.m_ItemHPExtend);
            file.ReadNumber(out spawnData.m_ItemDisplayID);    
            file.ReadNumber(out spawnData.m_ScaleRate);    
            file.ReadNumber(out spawnData.m_PassiveSkillID);    
            file.ReadNumber(out spawnData.m_Boss);
            file.ReadNumber(out spawnData.m_PahaseID);    
            
            // Append
            ConquestInfo conquestInfo = GetConquestInfo(iConquest);
            
            if (null != conquestInfo)
            {
                // The first monster of a floor gets 1, and each later one gets the count before it
                // plus one.
                spawnData.m_Index = conquestInfo.m_SpawnList.Count + 1; // 몹은 index 가 0 이 아님. 1부터 Spawn 수만큼 할것.
                conquestInfo.m_SpawnList.Add(spawnData);            
            }

        }
        
        // Check
        file.CheckLoadComplete();
    }

    //DS데이터 읽기 : 스카이타워 보상
    public void ReadSkyTowerReward()
    {        
        // Check
        int iDSFileIndex = (int)DSDataFileNameIndex.SkyTowerReward;
        // Requires ReadSkyTower first.
        if (false == IsPossibleDataAccess(iDSFileIndex))
            return;
        
        // Get
        DSDataFile file = m_DSFiles[iDSFileIndex];
        
        // Skip DescriptiveData
        int iDescriptiveDataLength;
        file.ReadNumber(out iDescriptiveDataLength);        
        byte[] dummyDescriptive;
        file.ReadBinary(out dummyDescriptive,    iDescriptiveDataLength);
        
        // Read data count
        int iLoadDataCount;
        file.ReadNumber(out iLoadDataCount);            
        
        // Read data
        for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
        {
            // Check
            if (false == file.m_ReadSuccess)
            {
                print("ReadSkyTowerReward Error");
                break;
            }
            
            // Create
            int iConquest            = 0;
            
            // Read
            file.ReadNumber(out iConquest);                
            
            // Read DropList
            ConquestInfo conquestInfo = GetConquestInfo(iConquest);
            
            // Six reward slots per record, each holding only an item TID and a minimum count.
            // m_MaxCount and m_Probability are left as constructed.
            for (int iCounter = 0 ; iCounter < 6 ; ++iCounter)
            {
                DROP_PROBABILITY_DATA dropProbabilitydata;
                dropProbabilitydata                    = new DROP_PROBABILITY_DATA();
            
                // Read
                file.ReadNumber(out dropProbabilitydata.m_ItemTID);
                // Slots with an item TID of 0 or below are read but not added, so m_RewardList
                // holds only filled slots while six slots are still consumed per record.
                file.ReadNumber(out dropProbabilitydata.m_MinCount);

                // Append
                if (null != conquestInfo && 0 < dropProbabilitydata.m_ItemTID)
                    conquestInfo.m_RewardList.Add(dropProbabilitydata);            
            }
        }
        
        // Check
        file.CheckLoadComplete();
    }
	
	//DS데이터 읽기 : 스카이타워 레이드 층
	public void ReadSkyTowerRaid()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.SkyTowerRaid;
		// Same record layout as ReadRaid, except that the weekday table and wait time are absent
		// and one spawn time follows the play count. Results go to m_ConquestRaidDic.
		if (false == IsPossibleDataAccess(iDSFileIndex))
			return;
		
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		file.ReadNumber(out iLoadDataCount);	
		
		// Read data
		for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
		{
			// Check
			if (false == file.m_ReadSuccess)
			{
				print("ReadSkyTowerRaid Error");
				break;
			}
			
			// Create
			ConquestRaidInfo conquestRaidInfo	= new ConquestRaidInfo();
			
			// Read
			file.ReadNumber(out conquestRaidInfo.m_Index);
			file.ReadString(out conquestRaidInfo.m_RaidNameID);	
			file.ReadString(out conquestRaidInfo.m_RaidDescID);	
			file.ReadString(out conquestRaidInfo.m_RaidThumbnail);	
			file.ReadString(out conquestRaidInfo.m_RaidMapName);	
			file.ReadString(out conquestRaidInfo.m_Bgm);	
			file.ReadNumber(out conquestRaidInfo.m_PlayCountMax);
			file.ReadNumber(out conquestRaidInfo.m_iSpawnTime);
			
			SPAWN_DATA	tempBossSpawnData = new SPAWN_DATA();
			
			// The boss gets spawn index 1, as in ReadRaid.
			tempBossSpawnData.m_Index = 1; // 보스는 1마리
			file.ReadNumber(out tempBossSpawnData.m_ItemTID);	
			file.ReadNumber(out tempBossSpawnData.m_ItemRare);			
			file.ReadNumber(out tempBossSpawnData.m_ItemGrade);
			file.ReadNumber(out tempBossSpawnData.m_ItemLevel);			
			file.ReadNumber(out tempBossSpawnData.m_ItemSkillLevel);	
			file.ReadNumber(out tempBossSpawnData.m_ItemAttackExtend);	
			file.ReadNumber(out tempBossSpawnData.m_ItemDefExtend);	
			file.ReadNumber(out tempBossSpawnData.m_ItemHPExtend);	
			// Raid columns sit between the boss item columns and the boss display columns, the
			// same interleaving as ReadRaid.
			file.ReadNumber(out conquestRaidInfo.m_RaidHP);	
			file.ReadNumber(out conquestRaidInfo.m_RaidHPUpPerLevel);	
			file.ReadNumber(out conquestRaidInfo.m_iMinLevel);	
			file.ReadNumber(out conquestRaidInfo.m_iMaxLevel);	
			file.ReadNumber(out tempBossSpawnData.m_ItemDisplayID);	
			file.ReadNumber(out tempBossSpawnData.m_ScaleRate);	
			file.ReadNumber(out tempBossSpawnData.m_PassiveSkillID);	
			file.ReadNumber(out tempBossSpawnData.m_Boss);	
			file.ReadNumber(out tempBossSpawnData.m_PahaseID);	
			
			conquestRaidInfo.m_SpawnList.Add(tempBossSpawnData);
			
			// Nine passive/time pairs, so both arrays need at least nine slots.
			for (int iAdd = 0 ; iAdd < 9 ; ++iAdd)
			{
				file.ReadNumber(out conquestRaidInfo.m_AdditionalPassive[iAdd]);	
				file.ReadNumber(out conquestRaidInfo.m_AdditionalPassiveTime[iAdd]);	
			}
			
			file.ReadNumber(out conquestRaidInfo.m_RaidBasicReward);	
			file.ReadNumber(out conquestRaidInfo.m_RaidBasicAmount);	
			file.ReadNumber(out conquestRaidInfo.m_RaidPointPerPoint);	
			file.ReadNumber(out conquestRaidInfo.m_RaidPointMax);

			// Append
			if (null == GetConquestRaidInfo(conquestRaidInfo.m_Index))
				m_ConquestRaidDic.Add(conquestRaidInfo.m_Index, conquestRaidInfo);

			// Display texts are set after the duplicate check. The first record with a given index
			// is the one kept in m_ConquestRaidDic.
			conquestRaidInfo.m_RaidName		= Instance().GetGameText(conquestRaidInfo.m_RaidNameID);
			conquestRaidInfo.m_RaidDesc		= Instance().GetGameText(conquestRaidInfo.m_RaidDescID);
		}

		// Check
		file.CheckLoadComplete();
	}
	
	//DS데이터 읽기 : 스카이타워 회복 층
	public void ReadSkyTowerRecover()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.SkyTowerRecover;
		// Recovery floors are appended to m_ConquestRecoverList in file order with no key and no
		// duplicate check.
		if (false == IsPossibleDataAccess(iDSFileIndex))
			return;
		
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		file.ReadNumber(out iLoadDataCount);	
		
		// Read data
		for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
		{
			// Check
			if (false == file.m_ReadSuccess)
			{
				print("ReadSkyTowerRecover Error");
				break;
			}
			
			// Create
			ConquestRecoverInfo conquestRecoverInfo	= new ConquestRecoverInfo();
			
			// Read
			file.ReadNumber(out conquestRecoverInfo.m_iIndex);
			file.ReadNumber(out conquestRecoverInfo.m_iEffect);	
			file.ReadNumber(out conquestRecoverInfo.m_iPercent);	
			file.ReadNumber(out conquestRecoverInfo.m_iPPM);	
			
			m_ConquestRecoverList.Add(conquestRecoverInfo);
		}

		// Check
		file.CheckLoadComplete();
	}
	
	//DS데이터 읽기 : 출석부 보상
	public void ReadDailyRewardDS()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.DailyReward;
		// Daily rewards are keyed by iID in m_DailyRewardDic.
		if(false == IsPossibleDataAccess(iDSFileIndex))
			return;	
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		file.ReadNumber(out iLoadDataCount);		
		
		// Read data
		for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
		{
			// Check
			if (false == file.m_ReadSuccess)
			{
				print("ReadDailyReward Error");
				break;
			}
			// iCounter is scoped to one record and reset by the loop below.
			int iCounter;
			// Create	
			DailyReward dailyReward				= new DailyReward();
			
			DailyReward tempDailyReward			= null;
			
			// Read
			file.ReadNumber(out dailyReward.iID);	
			file.ReadNumber(out dailyReward.iReRecvTime);	
			file.ReadNumber(out dailyReward.iRecvPossibleCount);	
			
			// Two type/count pairs, so iRewardType and iRewardCount need at least two slots each.
			for (iCounter = 0 ; iCounter < 2 ; ++iCounter)
			{
				file.ReadNumber(out dailyReward.iRewardType[iCounter]);				
				file.ReadNumber(out dailyReward.iRewardCount[iCounter]);							
			}
			
			// strName and strDesc are stored as read; no GetGameText lookup is made for them.
			file.ReadString(out dailyReward.strName);
			file.ReadString(out dailyReward.strDesc);	
			
			// The whole record has been read before this check, so skipping a duplicate with
			// continue leaves the cursor on the next record.
			tempDailyReward = GetDailyReward(dailyReward.iID);
			
			if (null != tempDailyReward)
			{
				continue;	// 이미 존재하면 추가하지 않는다.
			}
			
			// append
			m_DailyRewardDic.Add(dailyReward.iID, dailyReward);
		}
		
		// Check
		file.CheckLoadComplete();		
	}
	
	//DS데이터 읽기 : 접속 보상
	public void ReadConnectionRewardDS()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.ConnectionReward;
		// Same pattern as ReadDailyRewardDS, keyed by iID into m_ConnectionRewardDic.
		if(false == IsPossibleDataAccess(iDSFileIndex))
			return;	
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		file.ReadNumber(out iLoadDataCount);		
		
		// Read data
		for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
		{
			// Check
			if (false == file.m_ReadSuccess)
			{
				print("ReadConnectionReward Error");
				break;
			}
			// Create	
			ConnectionReward connectReward		= new ConnectionReward();
			
			ConnectionReward tempConnectReward	= null;
			
			// Read
			file.ReadNumber(out connectReward.iID);	
			file.ReadNumber(out connectReward.iReqTime);	
			
			// The two item/count pairs use fixed indexes 0 and 1, so both arrays need at least two
			// slots.
			file.ReadNumber(out connectReward.iRewardItems[0]);				
			file.ReadNumber(out connectReward.iRewardItemCounts[0]);			

			file.ReadNumber(out connectReward.iRewardItems[1]);				
			file.ReadNumber(out connectReward.iRewardItemCounts[1]);							
			
			// Duplicate IDs keep the first record. Reading is already complete, so continue leaves
			// the cursor on the next record.
			tempConnectReward = GetConnectionReward(connectReward.iID);
			
			if (null != tempConnectReward)
			{
				continue;	// 이미 존재하면 추가하지 않는다.
			}
			
			// append
			m_ConnectionRewardDic.Add(connectReward.iID, connectReward);
		}
		
		// Check
		file.CheckLoadComplete();		
	}
	
	//DS데이터 읽기 : 원정대
	public void ReadExploreEnemyDS()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.ExploreEnemy;
		// Explore stages are keyed by iStage in m_ExploreEnemyInfoDic, and the first record per
		// stage is kept.
		if (false == IsPossibleDataAccess(iDSFileIndex))
			return;
		
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		file.ReadNumber(out iLoadDataCount);		
		
		// Read data
		for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
		{
			// Check
			if (false == file.m_ReadSuccess)
			{
				print("ReadExploreEnemy Error");
				break;
			}
			
			// Create
			ExploreEnemyInfo exploreEnemyInfo	= new ExploreEnemyInfo();
			
			// Read
			file.ReadNumber(out exploreEnemyInfo.iStage);	
			file.ReadNumber(out exploreEnemyInfo.iUserMinLevel);	
			file.ReadNumber(out exploreEnemyInfo.iUserMaxLevel);	
			file.ReadString(out exploreEnemyInfo.strMapName);	
			file.ReadString(out exploreEnemyInfo.strBgmName);	
			file.ReadNumber(out exploreEnemyInfo.iMinGold);	
			file.ReadNumber(out exploreEnemyInfo.iMaxGold);	
			file.ReadNumber(out exploreEnemyInfo.iReward1);	
			file.ReadNumber(out exploreEnemyInfo.iReward2);	
			
			// Append
			if (null == GetExploreEnemyInfo(exploreEnemyInfo.iStage))
				m_ExploreEnemyInfoDic.Add(exploreEnemyInfo.iStage, exploreEnemyInfo);
		}
		
		// Check
		file.CheckLoadComplete();
	}
	
	//DS 데이터 읽기 : 원정대 몬스터
	public void ReadExploreEnemyMonsterDS()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.ExploreEnemyMonster;
		// Requires ReadExploreEnemyDS first; rows for stages not found are read and then skipped
		// by the continue below.
		if (false == IsPossibleDataAccess(iDSFileIndex))
			return;
		
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		file.ReadNumber(out iLoadDataCount);		
		
		// Read data
		for (int iData = 0; iData < iLoadDataCount; ++iData)
		{
			// Check
			if (false == file.m_ReadSuccess)
			{
				print("ExploreEnemyMonster Error");
				break;
			}
			
			
		
			// Create
			int iStage = 0;
			SPAWN_DATA spawnData;
			spawnData = new SPAWN_DATA();
			
			// Read
			file.ReadNumber(out iStage);
			file.ReadNumber(out spawnData.m_ItemTID);
			file.ReadNumber(out spawnData.m_ItemRare);
			file.ReadNumber(out spawnData.m_ItemGrade);
			file.ReadNumber(out spawnData.m_ItemLevel);
			file.ReadNumber(out spawnData.m_ItemSkillLevel);
			file.ReadNumber(out spawnData.m_ItemAttackExtend);
			file.ReadNumber(out spawnData.m_ItemDefExtend);
			file.ReadNumber(out spawnData.m_ItemHPExtend);
			file.ReadNumber(out spawnData.m_ItemDisplayID);
			file.ReadNumber(out spawnData.m_ScaleRate);
			file.ReadNumber(out spawnData.m_PassiveSkillID);
			file.ReadNumber(out spawnData.m_Boss);
			file.ReadNumber(out spawnData.m_PahaseID);
			
			
			// Append
			ExploreEnemyInfo exploreEnemyInfo = GetExploreEnemyInfo(iStage);
			
			if (null == exploreEnemyInfo)
			{
				continue;
			}


		
			// Unlike the dungeon and sky tower readers, this numbering is 0-based: the first
			// monster of a stage gets 0, the second 1.
			spawnData.m_Index = exploreEnemyInfo.m_SpawnList.Count;	// 순서
			// Add copies the struct, so m_Index has to be set before this line.
			exploreEnemyInfo.m_SpawnList.Add(spawnData);

		
			
		}
		
		// Check
		file.CheckLoadComplete();
	}
	
	//DS데이터 읽기 : 골드 충전
	public void ReadGoldRechargeDS()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.GoldRecharge;
		// Gold recharge rows are appended to m_lstGoldRechageData in file order, with no key and
		// no duplicate check.
		if (false == IsPossibleDataAccess(iDSFileIndex))
			return;
	
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		file.ReadNumber(out iLoadDataCount);		
	
		// Read data
		for(int iData = 0; iData < iLoadDataCount; ++iData)					
		{		
			if (false == file.m_ReadSuccess)
			{
				print("ReadGoldRechargeDS Error");
				break;
			}

			// Each row is three numbers.
			GoldRechageData data = new GoldRechageData();
			file.ReadNumber(out data.m_iID);
			file.ReadNumber(out data.m_iMulti);
			file.ReadNumber(out data.m_iPer);
			
			m_lstGoldRechageData.Add(data);
		}
	
		// Check
		file.CheckLoadComplete();
	}
	
	//DS데이터 읽기 : 채팅 금칙어
	public void ReadFilteringChatDS()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.FilteringChat;
		// Each record is one string. Banned words are appended to m_FilteringChatList in file
		// order, duplicates included, and FilteringChattingMessage applies them in that order.
		if (false == IsPossibleDataAccess(iDSFileIndex))
			return;
	
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		file.ReadNumber(out iLoadDataCount);	
		// Declared once outside the loop and overwritten by every ReadString.
		string strFilteringChat;
	
		// Read data
		for(int iData = 0; iData < iLoadDataCount; ++iData)					
		{		
			if (false == file.m_ReadSuccess)
			{
				print("ReadFilteringChatDS Error");
				break;
			}

			file.ReadString(out strFilteringChat);
			
			m_FilteringChatList.Add(strFilteringChat);
		}
	
		// Check
		file.CheckLoadComplete();
	}
	
	
	/// <summary>
	/// Returns chat with every ordinal, case-insensitive occurrence of each banned word replaced by
	/// the same number of '*' characters, so the length never changes. Words are applied in list
	/// order, each one against text already masked by earlier words: with banned words abc then
	/// bcd, abcd becomes ***d and bcd no longer matches. A null chat gives an empty string, because
	/// Append adds nothing and every non-empty word is then longer than the buffer.
	/// </summary>
	public string FilteringChattingMessage (string	chat)
	{
		System.Text.StringBuilder certChat = new System.Text.StringBuilder();

		certChat.Append(chat);
		
		int iIndex= 0;
		int i = 0;

		foreach (string ban in m_FilteringChatList)
		{	
			// A word longer than the current text cannot match. certChat's length always equals
			// chat's, because masking replaces characters one for one.
			if (ban.Length > certChat.Length || 0 == ban.Length)
				continue;
			
			iIndex= 0;
			
			while (true)
			{			
				// The search runs on chat, which is rebuilt from certChat after each mask, so
				// positions in chat and certChat line up. Example: for BadWord bad with the word
				// bad, the first hit at 0 gives ***Word bad, the search from 3 hits 8 and gives
				// ***Word ***, and the search from 11 returns -1.
				iIndex = chat.IndexOf(ban, iIndex, System.StringComparison.OrdinalIgnoreCase);

				if (0 > iIndex)
				{
					break;
				}
				
				for (i = 0 ; i < ban.Length ; ++i)
				{				
					// iIndex + i stays inside the buffer because the match was found in chat,
					// whose length equals certChat's.
					certChat[iIndex + i] = '*';
				}
				// Refreshing chat makes later searches, for this word and for the following words,
				// see the stars instead of the original letters.
				chat = certChat.ToString();

				// Searching resumes after the masked span, so overlapping repeats are masked only
				// from the first hit. Empty banned words are skipped above, because this step
				// would add zero for them.
				iIndex = iIndex + ban.Length;		
			}	
		}
		return certChat.ToString();
	}	

	//DS데이터 읽기 : 닉네임 금칙어
	public void ReadFilteringNickNameDS()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.FilteringNickName;
		// Nickname banned words go to m_FilteringNickNameList in file order, one string per
		// record, with duplicates kept.
		if (false == IsPossibleDataAccess(iDSFileIndex))
			return;
	
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		file.ReadNumber(out iLoadDataCount);	
		string strFilteringNickName;
	
		// Read data
		for(int iData = 0; iData < iLoadDataCount; ++iData)					
		{		
			if (false == file.m_ReadSuccess)
			{
				print("ReadFilteringNickNameDS Error");
				break;
			}

			file.ReadString(out strFilteringNickName);
			
			m_FilteringNickNameList.Add(strFilteringNickName);
		}
	
		// Check
		file.CheckLoadComplete();
	}
	

	
	//DS데이터 읽기 : 출석부 보상
	public void ReadAttendanceRewardDS()
	{		
		// Check
		int iDSFileIndex = (int)DSDataFileNameIndex.AttendanceReward;
		// Attendance rewards are not keyed: rows keep file order within their list, and duplicates
		// are kept.
		if(false == IsPossibleDataAccess(iDSFileIndex))
			return;	
		// Get
		DSDataFile file = m_DSFiles[iDSFileIndex];
		
		// Skip DescriptiveData
		int iDescriptiveDataLength;
		file.ReadNumber(out iDescriptiveDataLength);		
		byte[] dummyDescriptive;
		file.ReadBinary(out dummyDescriptive,	iDescriptiveDataLength);
		
		// Read data count
		int iLoadDataCount;
		file.ReadNumber(out iLoadDataCount);		
		
		// Read data
		for (int iData = 0 ; iData < iLoadDataCount ; ++iData)
		{
			// Check
			if (false == file.m_ReadSuccess)
			{
				print("ReadAttendanceRewardDS Error");
				break;
			}

			AttendanceReward	reward		= new AttendanceReward();

			// All seven fields are read before the type is checked, so a dropped row still
			// advances the cursor to the next record.
			file.ReadNumber(out reward.m_iIndex);
			file.ReadNumber(out reward.m_iType);
			file.ReadNumber(out reward.m_iMonth);
			file.ReadNumber(out reward.m_iDay);
			file.ReadNumber(out reward.m_iLevelVIP);
			file.ReadNumber(out reward.m_iItemTID);
			file.ReadNumber(out reward.m_iCount);	

			// Rows are split by m_iType: 1 goes to m_AttendRewardNewbleList, 2 to
			// m_AttendRewardNormalList and 3 to m_AttendRewardReturnList. Any other type is read
			// and dropped.
			if (reward.m_iType == 1)
			{
				m_AttendRewardNewbleList.Add(reward);
				continue;
			} else if (reward.m_iType == 2)
			{
				m_AttendRewardNormalList.Add(reward);
				continue;
			} else if (reward.m_iType == 3)
			{
				m_AttendRewardReturnList.Add(reward);
				continue;
			}
		}
		
		// Check
		file.CheckLoadComplete();
	}
}
