/*
 * Tests DataManager's sheet readers by putting bytes into a DS file slot and running ReadDS on it.
 * Bytes come either from the shipped files, found by walking up from the test binary's folder, or
 * from small sheets built in memory by Sheet and Str. Each test first gets a manager from
 * NewDataManager, so lookups hit only tables that test loaded. The shipped-tables test reads every
 * slot and then spot-checks lookups across the tables. The other tests cover a duplicate key that
 * is skipped, a duplicate key that stops the sheet, a sheet shorter than its row count, and a slot
 * whose file could not be opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class DataTests
{
	/// <summary>
	/// Climbs one parent at a time until a folder holding Assets/StreamingAssets/ds is found; past
	/// the filesystem root pDir becomes null and Assert.NotNull fails the test.
	/// </summary>
	static string StreamingAssets()
	{
		DirectoryInfo pDir = new DirectoryInfo(AppContext.BaseDirectory);
		while (pDir != null && !Directory.Exists(Path.Combine(pDir.FullName, "Assets", "StreamingAssets", "ds")))
			pDir = pDir.Parent;
		Assert.NotNull(pDir);
		return Path.Combine(pDir.FullName, "Assets", "StreamingAssets");
	}

	static DataManager s_pLast;

	// A fresh DataManager on an empty scene, so the new one becomes Instance().
	static DataManager NewDataManager()
	{
		UnityEngine.EngineLoop.Reset();
		s_pLast = new GameObject("DataManager").AddComponent<DataManager>();
		Assert.Same(s_pLast, DataManager.Instance());
		return s_pLast;
	}

	// Hands the bytes to a slot as the file loader does, then runs that slot's reader.
	static DSDataFile Read(DataManager pData, int iSlot, byte[] pBytes)
	{
		DSDataFile pFile = new DSDataFile();
		pFile.loadFileName = DataManager.DSFileNames[iSlot];
		pFile.SetData(pBytes);
		pFile.bLoad = true;
		pData.m_DSFiles[iSlot] = pFile;
		// The slot to read is passed through m_iNowReadDSFile, so the file must already sit in
		// m_DSFiles[iSlot] before ReadDS runs.
		pData.m_iNowReadDSFile = iSlot;
		pData.ReadDS();
		return pFile;
	}

	// Sheet bytes: 8-byte header, empty descriptive block, row count, then the rows.
	static byte[] Sheet(int iRows, Action<BinaryWriter> pWriteRows)
	{
		MemoryStream pStream = new MemoryStream();
		BinaryWriter pWriter = new BinaryWriter(pStream);
		// BinaryWriter writes little-endian: 1L fills the eight header bytes, the int 0 is a
		// four-byte zero for the empty block, and iRows takes four more, so row data always starts
		// at byte 16.
		pWriter.Write(1L);
		pWriter.Write(0);
		pWriter.Write(iRows);
		pWriteRows(pWriter);
		// Flush hands any bytes the writer still holds to the stream before ToArray copies it.
		pWriter.Flush();
		return pStream.ToArray();
	}

	/// <summary>
	/// A string cell is a 16-bit byte count followed by UTF-8 bytes, so "A" becomes 01 00 41; the
	/// count is in bytes, so a three-byte character adds 3, not 1.
	/// </summary>
	static void Str(BinaryWriter pWriter, string strText)
	{
		byte[] pBytes = Encoding.UTF8.GetBytes(strText);
		pWriter.Write((short)pBytes.Length);
		pWriter.Write(pBytes);
	}

	[Fact]
	public void ShippedTablesLoadThroughTheReaders()
	{
		DataManager pData = NewDataManager();
		string strRoot = StreamingAssets();
		// Reads every slot below DS_Max by its own file name; each assertion's message is that
		// name, so a failure names the sheet.
		for (int i = 0; i < (int)DataManager.DSFiles.DS_Max; i++)
		{
			DSDataFile pFile = Read(pData, i, File.ReadAllBytes(Path.Combine(strRoot, DataManager.DSFileNames[i])));
			Assert.True(pFile.m_ReadSuccess, DataManager.DSFileNames[i]);
			Assert.True(pFile.CheckLoadComplete(), DataManager.DSFileNames[i]);
		}

		Assert.Equal("Loading data...", pData.GetGameText("LoadConfig"));
		// An unknown key gives null, not an empty string.
		Assert.Null(pData.GetGameText("NoSuchTextKey"));

		CharacterData pHero = pData.GetCharacterData(1029);
		Assert.Equal("Mira", pHero.pItemName);
		Assert.InRange(pHero.iTear, 1, 5);
		Assert.NotNull(pData.GetSkillData(pHero.aiSkillTID[0]));
		Assert.NotNull(pData.GetCharacterData(1008));
		Assert.NotNull(pData.GetCharacterData(1021));

		Assert.Equal(3, pData.GetItemEquipData(4001).iItemGroup);
		// The equipment lookup and the general item lookup return the same object for 4001.
		Assert.Same(pData.GetItemEquipData(4001), pData.GetItemData(4001));
		Assert.NotNull(pData.GetItemEtcData(2000));
		Assert.Equal(2002, pData.GetUnEquipmentTicketID());
		Assert.NotNull(pData.GetItemUpgradeRequirementData(5001));
		Assert.NotNull(pData.GetItemCostumeData(6001));

		// Every loaded stage must have at least one spawn entry.
		foreach (StageInfo pStage in pData.GetStageDic().Values)
			Assert.NotEmpty(pStage.m_SpawnList);
		Assert.Equal(50, pData.GetStageDic().Count);
		Assert.NotEmpty(pData.GetStageInfo(1).m_DropList);
		Assert.NotNull(pData.GetMineStageInfo(1));
		Assert.NotNull(pData.GetEventStageInfo(1));
		Assert.NotEmpty(pData.GetTutorialStageInfo(1).m_SpawnList);

		PriceData pPrice = pData.GetUserActionPrice(EUserActionType.EUserActionType_StageImmediately, 0);
		Assert.Equal(1, pPrice.m_Amount);
		Assert.Equal(2005, pPrice.m_Type);
		// Index 5 past the stored prices gives null rather than throwing.
		Assert.Null(pData.GetUserActionPrice(EUserActionType.EUserActionType_StageImmediately, 5));
		Assert.NotEmpty(pData.GetBillingInfo(EUserActionType.EUserActionType_ShopLobby));
		Assert.Same(pData.GetItemCostumeData(6001), pData.GetItemCostumeDataFromBillingTID(50));

		// Achievement 1002's prvData is the very object stored for 1001.
		Assert.Same(pData.GetAchievementData(1001), pData.GetAchievementData(1002).prvData);
		Assert.Equal(28, pData.m_AttendRewardNormalList.Count);
		Assert.Equal(7, pData.GetSevenDayAttendance(1).pData.Count);
		Assert.NotNull(pData.GetDailyReward(0));
		Assert.NotNull(pData.GetConnectionReward(1));

		Assert.NotEmpty(pData.GetDungeonInfo(1).m_SpawnList);
		Assert.NotNull(pData.GetDungeonGroupInfo(0));
		Assert.NotNull(pData.GetDailyDungeonInfo(1));
		Assert.NotNull(pData.GetDailyDungeonGroupInfo(0));
		Assert.NotNull(pData.GetRaidInfo(1));
		Assert.Equal(13, pData.GetConquestDic().Count);
		Assert.NotNull(pData.GetConquestRaidInfo(1));
		Assert.NotNull(pData.GetConquestRecover(0));
		Assert.NotEmpty(pData.GetExploreEnemyInfo(1).m_SpawnList);
		Assert.NotEmpty(pData.m_pEventList);
		Assert.Equal(3, pData.m_GuildRewardInfoList.Count);
		Assert.NotNull(pData.GetMissionPackage(1));

		int iBefore, iNext;
		// Exp 0 is level 1; the iNext this call returns is then fed back in and must give level 2.
		Assert.Equal(1, pData.GetChLV(0, out iBefore, out iNext));
		Assert.Equal(2, pData.GetChLV(iNext, out iBefore, out iNext));
		// Any exp past the table tops out at level 60.
		Assert.Equal(60, pData.GetUserLV(int.MaxValue, out iBefore, out iNext));
		Assert.Equal(5, pData.GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_Arena));
		Assert.NotNull(pData.GetForgeData(4001));
		// Looking up by equipment row gives the same forge row object as looking up 4001 directly.
		Assert.Same(pData.GetForgeData(4001), pData.GetEquipForgeUpgradeInfo(pData.GetItemEquipData(4001)));
		Assert.NotNull(pData.GetForgeUpgrade(4011));
	}

	[Fact]
	public void DuplicateTextKeyKeepsTheFirstRow()
	{
		DataManager pData = NewDataManager();
		// Three rows with key "A" twice; the second "A" is ignored and reading goes on to "B".
		Read(pData, (int)DataManager.DSFiles.DS_Text, Sheet(3, w =>
		{
			Str(w, "A"); Str(w, "first");
			Str(w, "A"); Str(w, "second");
			Str(w, "B"); Str(w, "other");
		}));

		Assert.Equal("first", pData.GetGameText("A"));
		Assert.Equal("other", pData.GetGameText("B"));
	}

	[Fact]
	public void DuplicateUpRareKeyAbandonsTheRestOfTheSheet()
	{
		DataManager pData = NewDataManager();
		// Each row is an int key and six ints (10 times the key): rows 1, 1 and 2. The repeated 1
		// ends the read, so row 2 is never stored.
		Read(pData, (int)DataManager.DSFiles.DS_UprareCharacterRequirement, Sheet(3, w =>
		{
			foreach (int iTear in new int[] { 1, 1, 2 })
			{
				w.Write(iTear);
				for (int i = 0; i < 6; i++)
					w.Write(10 * iTear);
			}
		}));

		Assert.NotNull(pData.GetCharacterUpRareRequirement(1));
		Assert.Null(pData.GetCharacterUpRareRequirement(2));
	}

	[Fact]
	public void ShortSheetStopsAtTheMissingRow()
	{
		DataManager pData = NewDataManager();
		// The header claims 3 rows but only one follows: that row is kept, m_ReadSuccess is false,
		// and m_TextDic holds just one entry.
		DSDataFile pFile = Read(pData, (int)DataManager.DSFiles.DS_Text, Sheet(3, w =>
		{
			Str(w, "Only"); Str(w, "row");
		}));

		Assert.False(pFile.m_ReadSuccess);
		Assert.Equal("row", pData.GetGameText("Only"));
		Assert.Single(pData.m_TextDic);
	}

	[Fact]
	public void MissingSheetLeavesItsTableEmpty()
	{
		DataManager pData = NewDataManager();
		// A file with bAccessFail set and no data; ReadDS must leave the stage table empty, and a
		// lookup must then give null.
		DSDataFile pFile = new DSDataFile();
		pFile.bLoad = true;
		pFile.bAccessFail = true;
		pData.m_DSFiles[(int)DataManager.DSFiles.DS_Stage] = pFile;
		pData.m_iNowReadDSFile = (int)DataManager.DSFiles.DS_Stage;
		pData.ReadDS();

		Assert.Empty(pData.GetStageDic());
		Assert.Null(pData.GetStageInfo(1));
	}
}
