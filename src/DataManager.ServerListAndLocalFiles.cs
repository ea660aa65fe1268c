/*
 * Loads game data sheets and local settings into DataManager's shared state, and builds the server
 * list used to connect. Data-sheet readers pull records in a fixed field order from DSDataFile
 * buffers that AccessDSFileE fills asynchronously through WWW, and IsPossibleDataAccess gates
 * every reader on that fetch having finished and succeeded. ReadServerConfig parses one JSON
 * object per line into per-group ConnectServerInfo lists, with AddServerInfo doing the inserts and
 * SortingServerList the ordering; lookup, default selection and random selection all read those
 * lists. Login info, stage booster flags and mail UIDs are saved to files under
 * persistentDataPath, and matching coroutines read them back in the same layout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;

public partial class DataManager : MonoBehaviour
{
	//============================================================
	//============================================================
	public void	ReadEventDS()
	{
		// Reads the event sheet into m_pEventList. It returns silently unless the sheet's file has
		// been fetched and accessed successfully.
		int		iDSNumber = (int)EDataSheet.EDS_Event;
		if(IsPossibleDataAccess(iDSNumber) == false)
			return;
		
		DSDataFile	pDSFile = m_DSFiles[iDSNumber];
		int		iLength = 0;
		// A length-prefixed binary block leads the sheet. It is read into a throwaway buffer only
		// so the cursor lands on the record count.
		pDSFile.ReadNumber(out iLength);
		byte[]	cBinary = null;
		pDSFile.ReadBinary(out cBinary, iLength);
		//Dummy Read
	
		int		iCount = 0;
		pDSFile.ReadNumber(out iCount);
		for(int i = 0; i < iCount; i++)
		{
			// Checked at the top of each pass, so a read that failed inside the previous record
			// stops the loop before another record is built from misaligned data.
			if(pDSFile.m_ReadSuccess == false)
			{
				print("ReadEventDS Error");
				break;
			}

			// These reads must follow the sheet's record layout exactly: nine numbers and then two
			// strings. Reordering or skipping one shifts every later field and record.
			EventData		pEvent = new EventData();
			pDSFile.ReadNumber(out pEvent.m_iEventIndex);
			pDSFile.ReadNumber(out pEvent.m_iGoodsIndex);
			pDSFile.ReadNumber(out pEvent.m_iDisplayIndex);
			pDSFile.ReadNumber(out pEvent.m_iBuyCount);
			pDSFile.ReadNumber(out pEvent.m_iSellTID);
			pDSFile.ReadNumber(out pEvent.m_iPrice);
			pDSFile.ReadNumber(out pEvent.m_iItemTID);
			pDSFile.ReadNumber(out pEvent.m_iNumber);
			pDSFile.ReadNumber(out pEvent.m_iIconID);
			pDSFile.ReadString(out pEvent.m_sNameID);
			pDSFile.ReadString(out pEvent.m_sDescID);

			m_pEventList.Add(pEvent);
		}

		pDSFile.CheckLoadComplete();
	}

	//============================================================
	//============================================================
	public void	ReadMissionPackage()
	{
		int		iDSNumber = (int)EDataSheet.EDS_Mission;
		if(IsPossibleDataAccess(iDSNumber) == false)
			return;
		
		DSDataFile	pDSFile = m_DSFiles[iDSNumber];
		int		iLength = 0;
		// Same leading length-prefixed block as the other sheets, skipped so the record count is
		// read next.
		pDSFile.ReadNumber(out iLength);
		byte[]	cBinary = null;
		pDSFile.ReadBinary(out cBinary, iLength);
		//Dummy Read

		int		iCount = 0;
		pDSFile.ReadNumber(out iCount);

		int		i = 0; int	j = 0;
		for(i = 0; i < iCount; i++)
		{
			if(pDSFile.m_ReadSuccess == false)
			{
				print("ReadMissionPackage Error");
				break;
			}
			
			MissionPackage	pPackage = new MissionPackage();
			pDSFile.ReadNumber(out pPackage.m_iPackageID);
			pDSFile.ReadNumber(out pPackage.m_iID);
			pDSFile.ReadNumber(out pPackage.m_iMissionType);
			pDSFile.ReadNumber(out pPackage.m_iIconID);
			// Each record holds four requirement numbers, then six reward slots. Each slot is read
			// as item TID, image string and count, interleaved per slot. MissionPackage's arrays
			// must therefore hold at least 4 and 6 entries.
			for(j = 0; j < 4; j++)
				pDSFile.ReadNumber(out pPackage.m_iReq[j]);

			for(j = 0; j < 6; j++)
			{
				pDSFile.ReadNumber(out pPackage.m_iItemTID[j]);
				pDSFile.ReadString(out pPackage.m_MissionImg[j]);
				pDSFile.ReadNumber(out pPackage.m_iItemCount[j]);
			}

			pDSFile.ReadString(out pPackage.m_MissionNameID);
			// The display name is the localized text for the name ID. When GetGameText gives null
			// or empty, the raw ID is shown instead.
			pPackage.m_MissionName = GetGameText(pPackage.m_MissionNameID);
			if(string.IsNullOrEmpty(pPackage.m_MissionName))
			{
				pPackage.m_MissionName = pPackage.m_MissionNameID;
			}

			// A record whose m_iID already has a package is still read in full, which keeps the
			// stream aligned, but it is not stored. The first record for an ID wins.
			if(GetMissionPackage(pPackage.m_iID) == null)
			{
				m_MissionPackageDic.Add(pPackage.m_iID, pPackage);
			}
		}

		pDSFile.CheckLoadComplete();
	}

	//============================================================
	//============================================================
	public bool	IsPossibleDataAccess(int iSel)
	{
		// Range check against EDS_Max before m_DSFiles is indexed.
		if(iSel < 0 || iSel >= (int)EDataSheet.EDS_Max)
			return false;

		// All three conditions are required. bLoad is set by AccessDSFileE even when fetching
		// fails, so it only means the attempt has ended; bAcessSuccess is what marks usable data.
		if(m_DSFiles[iSel] == null || m_DSFiles[iSel].bLoad == false || m_DSFiles[iSel].bAcessSuccess == false)
			return false;

		return true;
	}

	//============================================================
	//============================================================
	public static void writeStringToFile(string str, string filename){
		
		// FileMode.Create creates the file or truncates an existing one. WriteLine adds a line
		// terminator, so readStringFromFile returns the text with a trailing line break.
		string writePath = pathForDocumentsFile(filename);
		FileStream	fs = new FileStream(writePath, FileMode.Create, FileAccess.Write);
        StreamWriter sw = new StreamWriter(fs);
        sw.WriteLine (str);
        sw.Close ();
		fs.Close();
	}
	
	/// <summary>
	/// Returns the whole file via ReadToEnd, or null when the file does not exist.
	/// </summary>
	public static string readStringFromFile(string filename){
		string readPath = pathForDocumentsFile(filename);
		
		if(File.Exists(readPath))
		{
			FileStream	fs = new FileStream(readPath, FileMode.Open, FileAccess.Read);
	        StreamReader sr = new StreamReader(fs);
			
			string line = null;						
			line = sr.ReadToEnd();
	        sr.Close ();
			fs.Close();
			
			return line;
		}
		return null;
	}
	
	public static string pathForDocumentsFile(string filename)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On iOS, five characters are cut off dataPath, then everything from the last '/'
			// onward. For example, "/a/b/X.app/Data" becomes "/a/b/X.app" and then "/a/b", giving
			// "/a/b/Documents/filename".
			string path = Application.dataPath.Substring(0, Application.dataPath.Length -5);
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine(Path.Combine(path, "Documents"), filename);
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			// On Android the file goes in the parent directory of persistentDataPath, not inside
			// it.
			string path = Application.persistentDataPath;
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine(path, filename); 		
		}
		
		// On other platforms the file sits next to the data folder, in dataPath's parent
		// directory.
		string path2 = Application.dataPath;
		path2 = path2.Substring(0, path2.LastIndexOf('/'));
		return Path.Combine(path2, filename);
	}
	
	//=========================================================
	//=========================================================
	public static string pathForStreamingAssetFile(string filename)
	{
		// Returns a URL for WWW, not a filesystem path. Android uses the jar:file scheme with
		// "!/assets/" because streaming assets are packed inside the application archive there.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return "file://" + Application.dataPath + "/Raw/" + filename;
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			return "jar:file://" + Application.dataPath + "!/assets/" + filename;
		}

		return "file://" + Application.dataPath + "/StreamingAssets/" + filename;
	}
	
	public static string pathForpersistentDataPath(string filename)
	{
		// Both branches build the same URL, so the platform test does not change the result.
		if(Application.platform == RuntimePlatform.Android || 
			Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return "file:///" + Application.persistentDataPath + "/" + filename;
		}

		return "file:///" + Application.persistentDataPath + "/" + filename;
	}
	
	//=========================================================
	//=========================================================
	public void	AccessDSFile(string strFile, DSDataFile dsFile)
	{
		// Returns immediately. Completion is visible only through dsFile's flags and the data that
		// the coroutine sets on it.
		StartCoroutine(AccessDSFileE(strFile, dsFile));
	}

	public IEnumerator AccessDSFileE(string strFile, DSDataFile dsFile)
	{
		string	path;
		// With asset bundles enabled, the persistent-data copy is tried first. Otherwise the
		// bundled streaming-assets copy is the only source.
		if(bLoadAssetBundle == false)
		{
			path = pathForStreamingAssetFile(strFile);
		}
		else
		{
			path = pathForpersistentDataPath(strFile);
		}

		WWW	www = new WWW(path);
		yield return www;
	
		try
		{
			// Set before the result is checked, so bLoad means "attempt finished" for
			// IsPossibleDataAccess, whether or not the data arrived.
			dsFile.bLoad = true;
			// Success requires no WWW error and a non-empty body, so an empty file counts as a
			// failed access.
			if(www.isDone == true && www.error == null && www.bytes.Length > 0)
			{
				dsFile.SetData(www.bytes);
				www.Dispose();
			}
			else
			{
				dsFile.bAccessFail = true;
				print("Access Fail File: " + path);
			}
		}
		catch
		{
			dsFile.bAccessFail = true;
			print("Access Fail File: " + path);
		}

		// Fallback for asset-bundle mode only. When the persistent copy failed, the
		// streaming-assets copy is fetched, and bAccessFail is cleared if it succeeds.
		if(dsFile.bAccessFail == true && DataManager.bLoadAssetBundle == true)
		{
			path = pathForStreamingAssetFile(strFile);
			www = new WWW(path);

			yield return www;
			
			try
			{
				dsFile.bLoad = true;
				if(www.isDone == true && www.error == null && www.bytes.Length > 0)
				{
					dsFile.SetData(www.bytes);
					dsFile.bAccessFail = false;
					www.Dispose();
				}
			}
			catch
			{
			}
		}

		// bAccessFail is still true here only when every source tried has failed. The file is then
		// flagged as not matching the server copy and passed to FilePatchManager's version check.
		if(dsFile.bAccessFail == true)
		{
			dsFile.bServerSameFile = false;
			FilePatchManager.Instance().CheckDSFileVersion(dsFile.loadFileName, 0);

		}
	}

	public string GetStatString(int iType)
	{
		// Maps a stat type to its localized label. An unknown type yields an empty string, not a
		// placeholder text.
		switch(iType)
		{
		case (int)EStatType.EStat_HP:
			return Instance().GetGameText("HP");

		case (int)EStatType.EStat_PPower:
			return Instance().GetGameText("PPower");
			
		case (int)EStatType.EStat_PDefense:
			return Instance().GetGameText("PDefense");

		case (int)EStatType.EStat_MPower:
			return Instance().GetGameText("MPower");
			
		case (int)EStatType.EStat_MDefense:
			return Instance().GetGameText("MDefense");
			
		case (int)EStatType.EStat_Critical:
			return Instance().GetGameText("Critical");
			
		case (int)EStatType.EStat_Resilience:
			return Instance().GetGameText("Resilience");
			
		case (int)EStatType.EStat_Hit:
			return Instance().GetGameText("Hit");
			
		case (int)EStatType.EStat_Dodge:
			return Instance().GetGameText("Dodge");
		}

		return string.Empty;
	}
	
	public string GetJobString(int iType)
	{
		// Unknown job values fall through to the "NoneJob" text.
		if(iType == (int)ECharacterJob.ECharacter_Warrior)
		{
			return GetGameText("Warrior");
		}
		else if(iType == (int)ECharacterJob.ECharacter_Paladin)
		{
			return GetGameText("Paladin");
		}
		else if(iType == (int)ECharacterJob.ECharacter_Assassin)
		{
			return GetGameText("Assassin");
		}
		else if(iType == (int)ECharacterJob.ECharacter_Mage)
		{
			return GetGameText("Mage");
		}
		else if(iType == (int)ECharacterJob.ECharacter_Priest)
		{
			return GetGameText("Priest");
		}
		
		return GetGameText("NoneJob");
	}

	public string GetEquipSubJobString(int iSubjob)
	{
		// iSubjob is a bit mask of sub-jobs. Zero means no job requirement.
		if(iSubjob == 0)
			return GetGameText("NoneJob");

		string	text = string.Empty;
		// Only the low eight bits are tested. Any value with all of them set, 0x1FF included,
		// shows the single "equip all" text instead of a list.
		if((iSubjob & 0xFF) == 0xFF)
		{
			text += GetGameText("EQUIP_ALL");
			return text;
		}

		// Each set bit appends its name followed by ", ". For example, 0x05 produces the
		// TankerWarrior and MagicDealer texts, in bit order.
		if((iSubjob & 0x01) != 0)
			text += GetGameText("TankerWarrior") + ", ";

		if((iSubjob & 0x02) != 0)
			text += GetGameText("PhysicComplex") + ", ";
	
		if((iSubjob & 0x04) != 0)
			text += GetGameText("MagicDealer") + ", ";
	
		if((iSubjob & 0x08) != 0)
			text += GetGameText("ShortRangeDealer") + ", ";
		
		if((iSubjob & 0x10) != 0)
			text += GetGameText("LongRangeDealer") + ", ";
		
		if((iSubjob & 0x20) != 0)
			text += GetGameText("TankerKnight") + ", ";

		if((iSubjob & 0x40) != 0)
			text += GetGameText("MagicComplex") + ", ";

		if((iSubjob & 0x80) != 0)
			text += GetGameText("Healer") + ", ";

		// Removes the trailing ", " left by the last appended name.
		text = text.Substring(0, text.Length - 2);
		return text;
	}
	
	public string GetSubJobString(int iType)
	{
		// Takes a single sub-job value, not a mask like GetEquipSubJobString. Unknown values give
		// the "NoneJob" text.
		switch(iType)
		{
		case (int)ECharacterSubJob.ECharacterSubJob_TankerWarrior:
			return GetGameText("TankerWarrior");
		
		case (int)ECharacterSubJob.ECharacterSubJob_PhysicComplex:
			return GetGameText("PhysicComplex");
	
		case (int)ECharacterSubJob.ECharacterSubJob_MagicDealer:
			return GetGameText("MagicDealer");	
	
		case (int)ECharacterSubJob.ECharacterSubJob_ShortRangeDealer:
			return GetGameText("ShortRangeDealer");
		
		case (int)ECharacterSubJob.ECharacterSubJob_LongRangeDealer:
			return GetGameText("LongRangeDealer");
		
		case (int)ECharacterSubJob.ECharacterSubJob_TankerKnight:
			return GetGameText("TankerKnight");	

		case (int)ECharacterSubJob.ECharacterSubJob_MagicComplex:
			return GetGameText("MagicComplex");	

		case (int)ECharacterSubJob.ECharacterSubJob_Healer:
			return GetGameText("Healer");	
		}
		
		return GetGameText("NoneJob");
	}

	public string GetEquipSlotString(EEquipType eType)
	{
		// Unknown equip types return an empty string.
		if(eType == EEquipType.EEquipType_Weapon)
		{
			return Instance().GetGameText("Weapon");
		}
		else if(eType == EEquipType.EEquipType_Armor)
		{
			return Instance().GetGameText("Armor");
		}
		else if(eType == EEquipType.EEquipType_Accessory)
		{
			return Instance().GetGameText("Accessory");
		}
		else if(eType == EEquipType.EEquipType_SubWeapon)
		{
			return Instance().GetGameText("SubWeapon");
		}
			
		return string.Empty;
	}

	//============================================================
	//============================================================
	public void	ReadServerConfig(string strText)
	{
		// Null or empty input returns before the lists are reset, so the previous server list
		// stays in place.
		if(string.IsNullOrEmpty(strText) == true)
			return;

		// Splitting on both CR and LF with empty entries removed handles either line ending. Each
		// remaining line is parsed as its own JSON object.
		string[]	strBlocks = strText.Split(new char[]{'\n', '\r'},System.StringSplitOptions.RemoveEmptyEntries);

		// Every group list is created or emptied before parsing, so servers from an earlier call
		// do not survive.
		for(int i = 0; i < (int)ServerGroupType.EGroup_Max; i++)
		{
			if(m_ConnectServerInfo[i] == null)
				m_ConnectServerInfo[i] = new List<ConnectServerInfo>();
			else
				m_ConnectServerInfo[i].Clear();
		}

		for(int i = 0; i < strBlocks.Length; i++)
		{
			if(string.IsNullOrEmpty(strBlocks[i]) == true)
				continue;

			JCJson	json = new JCJson();
			json.Parse(strBlocks[i]);
			
			// A line with key "A" configures the app: P is the app path, V the version file, L the
			// live flag and T the tally flag. A line with "I" describes a server. When a line has
			// both keys, "A" wins.
			string	strCode = json.Find("A");
			string	strGroup = json.Find("I");
			if(string.IsNullOrEmpty(strCode) == false)
			{
				m_ServerAppPath = json.Find("P");
				m_ServerAppVersionFile = json.Find("V");

				string	strLive = json.Find("L");
				m_bIsServerLive = false;
				// Only the exact string "1" turns a flag on. A missing key or any other value
				// leaves it false.
				if(string.IsNullOrEmpty(strLive) == false && strLive == "1")
				{
					m_bIsServerLive = true;
				}

				strLive = json.Find("T");
				m_bIsServerTally = false;
				if(string.IsNullOrEmpty(strLive) == false && strLive == "1")
				{
					m_bIsServerTally = true;
				}

			}
			else if(string.IsNullOrEmpty(strGroup) == false)
			{
				string	strIP = string.Empty;
				string	strName = string.Empty;
				string	strServerCode = string.Empty;
				string	strStatus = string.Empty;

				// The group comes from key "G": K, E or G. A missing or unrecognized value keeps
				// the Korea group.
				ServerGroupType	eGroup = ServerGroupType.EGroup_Korea;
				string	stServerNew = "0";

				string	stResoldItem = string.Empty;
				string	stResoldSke = string.Empty;

				string	charrLV = string.Empty;
				string	iserverDefault = "0";
				strIP = json.Find("P");
				strName = json.Find("N");
				strServerCode = json.Find("C");
				strStatus = json.Find("S");
				string	strRecommend = json.Find("G");

				stResoldItem = json.Find("DI");
				stResoldSke = json.Find("DS");

				iserverDefault = json.Find("IN");
				if(string.IsNullOrEmpty(strRecommend) == false)
				{
					if("K" == strRecommend)
						eGroup = ServerGroupType.EGroup_Korea;
					else if("E" == strRecommend)
						eGroup = ServerGroupType.EGroup_English;
					else if("G" == strRecommend)
						eGroup = ServerGroupType.EGroup_Global;
				}

				stServerNew = json.Find("New");

				charrLV = json.Find("LV");

				// A server is stored only when "I", "P" and "C" are all present. Arguments are
				// positional: "I" goes into strIP, "P" into strPort, "DI" is parsed as the sort
				// number, "DS" becomes the default flag and "IN" the icon index.
				if(string.IsNullOrEmpty(strGroup) == false && string.IsNullOrEmpty(strIP) == false && string.IsNullOrEmpty(strServerCode) == false)
				{
					AddServerInfo(strGroup, 
								  strIP, 
								  strName, 
								  strServerCode, 
								  strStatus, 
								  eGroup, 
								  stServerNew, 
								  stResoldItem, 
								  stResoldSke, 
								  charrLV, 
								  iserverDefault);
				}
			}
		}

		if(Application.platform != RuntimePlatform.Android && 
			Application.platform != RuntimePlatform.IPhonePlayer)
		{
			// Outside Android and iOS, a local entry is appended to the Korea group after parsing.
			// If its server code already exists in that group, that entry is overwritten instead.
			AddServerInfo("localhost", "22501", "내컴퓨터", "99999999", "1", ServerGroupType.EGroup_Korea, "0", "9999", "0", string.Empty, "0");
		}

		// Each group is sorted by iServerNO ascending once all lines are in. Later default and
		// index lookups depend on this order.
		SortingServerList(ServerGroupType.EGroup_English);
		SortingServerList(ServerGroupType.EGroup_Global);
		SortingServerList(ServerGroupType.EGroup_Korea);
	}

	public void GetRandomServerInfo(out string strIP, out string strPort)
	{
		strIP = string.Empty;
		strPort = string.Empty;

		// Random.Range with ints excludes the upper bound, so iValue lies in [0, EGroup_Max). It
		// is limited by the number of groups, not by the number of servers.
		int iValue = Random.Range(0, (int)ServerGroupType.EGroup_Max);
		int i = 0;
		int j = 0;
		int k = 0;

		for(i = 0; i < (int)ServerGroupType.EGroup_Max; i++)
		{
			if(m_ConnectServerInfo[i] == null)
				continue;

			// k restarts for each group, so the result is the iValue-th non-localhost server of
			// the first group that has enough of them. With iValue 1, group 0 [A] and group 1 [B,
			// C], the result is C. If no group has enough, the outputs keep the last non-localhost
			// server visited, or stay empty when there is none.
			k = 0;
			for(j = 0; j < m_ConnectServerInfo[i].Count; j++)
			{
				if(m_ConnectServerInfo[i][j].strIP == "localhost")
					continue;

				strIP = m_ConnectServerInfo[i][j].strIP;
				strPort = m_ConnectServerInfo[i][j].strPort;
				if(k == iValue)
					return;

				k++;
			}
		}
	}
	
	//===================================================================
	//===================================================================
	public void	SortingServerList(ServerGroupType eType)
	{
		// Out-of-range groups are ignored, but the group's list must already exist because it is
		// not null-checked. ReadServerConfig creates all of them first.
		int		iArray = (int)eType;
		if(iArray < 0 || iArray >= (int)ServerGroupType.EGroup_Max)
			return;

		int		i = 0;
		int		j = 0;
		ConnectServerInfo	tempInfo = null;
		// Exchange sort, quadratic in list size. Entries with equal iServerNO may change relative
		// order.
		for(i = 0; i < m_ConnectServerInfo[iArray].Count; i++)
		{
			for(j = i+1; j < m_ConnectServerInfo[iArray].Count; j++)
			{
				if(m_ConnectServerInfo[iArray][i].iServerNO > m_ConnectServerInfo[iArray][j].iServerNO)
				{
					tempInfo = m_ConnectServerInfo[iArray][i];
					m_ConnectServerInfo[iArray][i] = m_ConnectServerInfo[iArray][j];
					m_ConnectServerInfo[iArray][j] = tempInfo;
				}
			}
		}
	}

	public void AddServerInfo(string	strServerIP, 
							  string	strPort, 
							  string	strName,
							  string	strServerCode, 
							  string	strStatus, 
							  ServerGroupType	eServerGroup, 
							  string	strServerNew,
							  string	strServerNO,
							  string	strServerDefault,
							  string	stCharrLV,
							  string	strIconIdx)
	{
		int		iArray = (int)eServerGroup;
		if(iArray < 0 || iArray >= (int)ServerGroupType.EGroup_Max)
			return;

		ConnectServerInfo	serverInfo = null;
		int	i = 0;
		// Insert or update keyed by server code within one group. A matching entry is updated in
		// place, otherwise a new one is appended. The same code in two different groups yields two
		// entries.
		for(i = 0; i < m_ConnectServerInfo[iArray].Count; i++)
		{
			if(m_ConnectServerInfo[iArray][i].strServerCode == strServerCode)
			{
				serverInfo = m_ConnectServerInfo[iArray][i];
				break;
			}
		}

		if(serverInfo == null)
		{
			serverInfo = new ConnectServerInfo();
			m_ConnectServerInfo[iArray].Add(serverInfo);
		}

		serverInfo.strIP = strServerIP;
		serverInfo.strPort = strPort;
		// strName is treated as a text key. When it has no localized text, the raw value is shown.
		string	strTempName = Instance().GetGameText(strName);
		if(string.IsNullOrEmpty(strTempName) == false)
		{
			serverInfo.strName = strTempName;
		}
		else
		{
			serverInfo.strName = strName;
		}

		serverInfo.strServerCode = strServerCode;
		serverInfo.strServerStat = strStatus;
		serverInfo.eServerGroup = eServerGroup;
		serverInfo.strServerNew = strServerNew;
		// The sort number defaults to 9999 and is replaced only when strServerNO parses as an int.
		// An unparseable value sorts after every smaller number.
		serverInfo.iServerNO = 9999;
		serverInfo.strServerCharLV = stCharrLV;
		// A failed parse leaves iIconIdx at 0.
		int.TryParse(strIconIdx, out serverInfo.iIconIdx);

		int		iTempData = 9999;
		if(int.TryParse(strServerNO, out iTempData) == true)
		{
			serverInfo.iServerNO = iTempData;
		}

		serverInfo.strServerDefault = strServerDefault;
	}

	//==============================================
	//==============================================
	public void SetServerInfo(string strText)
	{
		// Applies live updates. A line without a "no" key updates status and character level of a
		// known server. A line with it fills the mobile info.
		if(string.IsNullOrEmpty(strText) == true)
			return;

		string[]	strBlocks = strText.Split(new char[]{'\n', '\r'},System.StringSplitOptions.RemoveEmptyEntries);

		for(int i = 0; i < strBlocks.Length; i++)
		{
			if(string.IsNullOrEmpty(strBlocks[i]) == true)
				continue;

			JCJson	json = new JCJson();
			json.Parse(strBlocks[i]);

			string	strNo = json.Find("no");

			if(string.IsNullOrEmpty(strNo))
			{
				//  :C:22501:S:1:LV:38

				string	strCode = json.Find("C");
				string	strStatus = json.Find("S");
				string	strLV = json.Find("LV");

				// Codes not already in the server list are ignored, so this must run after
				// ReadServerConfig.
				ConnectServerInfo	info = FindServerByCode(strCode);
				if(info != null)
				{
					info.strServerStat = strStatus;
					info.strServerCharLV = strLV;
				}
			}
			else
			{
				// Every line with a "no" key overwrites all six fields, so the last such line
				// wins. Keys it lacks are set from whatever Find returns for a missing key.
				m_MobileInfo.strNo = strNo;
				m_MobileInfo.strage = json.Find("age");
				m_MobileInfo.strutype = json.Find("utype");
				m_MobileInfo.strid = json.Find("id");
				m_MobileInfo.strfname = json.Find("fname");
				m_MobileInfo.strgname = json.Find("gname");

			}
		}
	}

	//==============================================
	//==============================================
	public ConnectServerInfo	FindServerByCode(string strCode)
	{
		int	i = 0;
		int	j = 0;

		// Groups are scanned in index order and the first code match is returned. A code listed in
		// two groups therefore resolves to the lower group index. Returns null when nothing
		// matches.
		for(i = 0; i < (int)ServerGroupType.EGroup_Max; i++)
		{
			if(m_ConnectServerInfo[i] == null)
				continue;	

			for(j = 0; j < m_ConnectServerInfo[i].Count; j++)
			{
				if(m_ConnectServerInfo[i][j].strServerCode == strCode)
				{
					return m_ConnectServerInfo[i][j];
				}
			}
		}

		return null;
	}

	//===========================================================
	//===========================================================
	public ConnectServerInfo	GetDefSelectServer()
	{
		ConnectServerInfo	serverInfo = null;

		// English and Korean languages pick their own groups. Every other language uses the Global
		// group.
		int		iCountry = -1;
		if(m_eLanguageType == ELanguageType.ELanguageType_English)
		{
			iCountry = (int)ServerGroupType.EGroup_English;
		}
		else if(m_eLanguageType == ELanguageType.ELanguageType_Korea)
		{
			iCountry = (int)ServerGroupType.EGroup_Korea;
		}
		else
		{
			iCountry = (int)ServerGroupType.EGroup_Global;
		}

		if(iCountry < 0 || iCountry >= (int)ServerGroupType.EGroup_Max)
			return serverInfo;

		if(m_ConnectServerInfo[iCountry] == null)
			return null;

		int		i = 0;
		if(m_ConnectServerInfo[iCountry].Count > 0)
		{
			// The starting choice is the last entry, which after sorting has the highest
			// iServerNO. Any entry flagged "1" replaces it, and when several are flagged, the last
			// flagged entry is kept.
			serverInfo = m_ConnectServerInfo[iCountry][m_ConnectServerInfo[iCountry].Count-1];

			for(i = 0; i < m_ConnectServerInfo[iCountry].Count; i++)
			{
				if(m_ConnectServerInfo[iCountry][i].strServerDefault == "1")
				{
					serverInfo = m_ConnectServerInfo[iCountry][i];
				}
			}
		}
		else
		{
			// When the language's group is empty, the last entry of the first non-empty group is
			// used. When every group is empty, the result is null.
			for(i = 0; i < (int)ServerGroupType.EGroup_Max; i++)
			{
				if(m_ConnectServerInfo[i] != null && m_ConnectServerInfo[i].Count > 0)
				{
					serverInfo = m_ConnectServerInfo[i][m_ConnectServerInfo[i].Count-1];
					break;
				}
			}
		}
	
		return	serverInfo;
	}

	//============================================================
	//============================================================
	public void	ReadClientConnectionInfo(string strText)
	{
		if(strText == null || strText == string.Empty)
			return ;

		// Streams tokens with LitJson's JsonReader. Token kinds are compared by their enum names.
		JsonReader reader=new JsonReader(strText);
		while(reader.Read())
		{
			string	strServerCode = string.Empty;
			string	strName = string.Empty;
			string	strGuest = string.Empty;
			// Each matched property reads its value and then one more token, so the next check in
			// the same pass sees the following property. ServerCode, Name and Guest must appear in
			// that order, which is how SaveMyConnectInfo writes them.
			if(reader.Token.ToString()=="PropertyName" && reader.Value.ToString()=="ServerCode")
			{
				if(!reader.Read())
					break;

				if(reader.Token.ToString()=="String")
				{
					strServerCode = reader.Value.ToString();
				}
				
				if(!reader.Read())
					break;
			}
			
			if(reader.Token.ToString()=="PropertyName" && reader.Value.ToString()=="Name")
			{
				if(!reader.Read())
					break;
				if(reader.Token.ToString()=="String")
				{
					strName = reader.Value.ToString();
				}
				
				if(!reader.Read())
					break;
			}
		
			if(reader.Token.ToString()=="PropertyName" && reader.Value.ToString()=="Guest")
			{
				if(!reader.Read())
					break;
				if(reader.Token.ToString()=="String")
				{
					strGuest = reader.Value.ToString();
				}
				
				if(!reader.Read())
					break;
			}

			// Stored only in a pass that found a ServerCode string. Name or Guest missing in that
			// pass become empty.
			if(strServerCode != string.Empty)
			{
				m_MyConnectInfo.strServerCode = strServerCode;
				m_MyConnectInfo.strName = strName;
				m_MyConnectInfo.strGuest = strGuest;
			}
		}
		reader.Close();
	}
	
	public void ReadInviteReward()
	{
		int		iDSNumber = (int)EDataSheet.EDS_InviteReward;
		if(IsPossibleDataAccess(iDSNumber) == false)
			return;

		// Invite rewards use the same layout as the other sheets: a skipped binary block, a count,
		// then four numbers per record, appended in file order.
		DSDataFile	pDSFile = m_DSFiles[iDSNumber];
		int			iLength = 0;
		pDSFile.ReadNumber(out iLength);
		byte[]	cBinary = null;
		pDSFile.ReadBinary(out cBinary, iLength);
		//Dummy Read

		int		iCount = 0;
		pDSFile.ReadNumber(out iCount);

		int		i = 0; 
		for(i = 0; i < iCount; i++)
		{
			if(pDSFile.m_ReadSuccess == false)
			{
				print("ReadInviteReward Error");
				break;
			}

			InviteReward	pInfo = new InviteReward();
			pDSFile.ReadNumber(out pInfo.m_iIndex);
			pDSFile.ReadNumber(out pInfo.m_iInviteCount);
			pDSFile.ReadNumber(out pInfo.m_iItemTID);
			pDSFile.ReadNumber(out pInfo.m_iRewardCount);

			m_InviteReward.Add(pInfo);
		}

		pDSFile.CheckLoadComplete();
	}

	//===========================================================
	//===========================================================
	public void SaveMyConnectInfo()
	{
		// The single-line JSON object is written with ServerCode, Name and Guest in the order
		// ReadClientConnectionInfo parses them.
		string	filePath = Application.persistentDataPath + "/loginconfig.json";
		// Any I/O exception is swallowed, so a failed save is not reported to the caller.
		try
		{
			string	writeTxt = string.Empty;
			writeTxt += "{ \"ServerCode\" : \"";
			writeTxt += m_MyConnectInfo.strServerCode;
			writeTxt += "\", \"Name\" : \"";
			writeTxt += m_MyConnectInfo.strName;
			writeTxt += "\", \"Guest\" : \"";
			writeTxt += m_MyConnectInfo.strGuest;
			writeTxt += "\" }\n";
		
			FileStream	fs = new FileStream(filePath, FileMode.Create, FileAccess.Write);
	        StreamWriter sw = new StreamWriter(fs);
			sw.WriteLine (writeTxt);
	        sw.Close ();
			fs.Close();
		}
		catch
		{
		}
	}

	public void ResetMyConnectID()
	{
		// The server code is kept while the login name and guest values are cleared and saved.
		m_MyConnectInfo.strName = string.Empty;
		m_MyConnectInfo.strGuest = string.Empty;
		SaveMyConnectInfo();
	}

	public ConnectServerInfo GetMyInfo()
	{
		// Returns the stored object itself, so changes made by the caller alter the saved state
		// SaveMyConnectInfo writes.
		return m_MyConnectInfo;
	}

	public ConnectServerInfo GetServerList(ServerGroupType eType, int iCount)
	{
		// Only the index is bounds-checked. eType must be a valid group whose list exists.
		if(iCount < 0 || iCount >= m_ConnectServerInfo[(int)eType].Count)
			return null;

		return m_ConnectServerInfo[(int)eType][iCount];
	}
	
	public int GetServerListCount(ServerGroupType eType)
	{
		// Same precondition as GetServerList: the group's list must exist.
		return m_ConnectServerInfo[(int)eType].Count;
	}

	//===========================================================
	//===========================================================
	public IEnumerator	AccessStageBoosterItem()
	{
		// Reads the saved booster flags through WWW, using the same file SaveStageBoosterItem
		// writes.
		string	filePath = pathForpersistentDataPath("stagebooster.json");
		WWW www = new WWW(filePath);
		yield return www;

		bool bAccessSuccess = false;
		// Fresh arrays start all false, so any difficulty missing from the file stays off.
		// LoadStageBoosterItem needs these arrays allocated before it runs.
		m_bBoosterItem_GetExp = new bool[(int)EDifficultyType.EDifficulty_Max];
		m_bBoosterItem_GetItem = new bool[(int)EDifficultyType.EDifficulty_Max];
		try
		{
			if(www.isDone == true && www.error == null && www.bytes.Length > 0)
			{
				// m_bFirstLanguageSetting is cleared only after the file has been read
				// successfully.
				Instance().LoadStageBoosterItem(www.text);
				bAccessSuccess = true;
				m_bFirstLanguageSetting = false;
			}
			else
			{
				print("Access Fail File: "+ filePath);
			}
		}
		catch
		{
		}

		// On a failed read every difficulty is explicitly set to off.
		if(bAccessSuccess == false)
		{
			for(int i = 0; i < (int)EDifficultyType.EDifficulty_Max; i++)
			{
				m_bBoosterItem_GetExp[i] = false;
				m_bBoosterItem_GetItem[i] = false;
			}
		}
	}

	public void LoadStageBoosterItem(string strText)
	{
		if(strText == null || strText == string.Empty)
			return ;

		JsonReader reader=new JsonReader(strText);

		while(reader.Read())
		{
			string	strFlag = string.Empty;
			// For every token, all difficulties are checked against the property names
			// "ExpBooster_" and "ItemBooster_" followed by the difficulty's enum name.
			for(int i = 0 ; i < (int)EDifficultyType.EDifficulty_Max; i++)
			{
				if(reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == "ExpBooster_"+((EDifficultyType)i).ToString())
				{
					if(reader.Read() == false)
						break;
					if(reader.Token.ToString() == "String")
					{
						strFlag = reader.Value.ToString();

						// Only the exact string "TRUE" turns a booster on. "FALSE" or any other
						// string turns it off, and a non-string value leaves the flag unchanged.
						if(strFlag == "TRUE")
						{
							m_bBoosterItem_GetExp[i] = true;
						}
						else if(strFlag == "FALSE")
						{
							m_bBoosterItem_GetExp[i] = false;
						}
						else
						{
							m_bBoosterItem_GetExp[i] = false;
						}
					}
					
					if(reader.Read() == false)
						break;
				}

				if(reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == "ItemBooster_"+((EDifficultyType)i).ToString())
				{
					if(reader.Read() == false)
						break;
					if(reader.Token.ToString() == "String")
					{
						strFlag = reader.Value.ToString();

						if(strFlag == "TRUE")
						{
							m_bBoosterItem_GetItem[i] = true;
						}
						else if(strFlag == "FALSE")
						{
							m_bBoosterItem_GetItem[i] = false;
						}
						else
						{
							m_bBoosterItem_GetItem[i] = false;
						}
					}
					
					if(reader.Read() == false)
						break;
				}

			}			
		}
		reader.Close();
	}

	//===========================================================
	//===========================================================
	public void SaveStageBoosterItem()
	{
		string	filePath = Application.persistentDataPath + "/stagebooster.json";
		try
		{
			string	writeTxt = string.Empty;
			// Writes two one-object lines per difficulty. For a difficulty named X, the first line
			// is { "ExpBooster_X" : "TRUE" }, or "FALSE", in the shape LoadStageBoosterItem looks
			// for.
			for(int i = 0; i < (int)EDifficultyType.EDifficulty_Max; i++)
			{
				writeTxt += "{ \"ExpBooster_" + ((EDifficultyType)i).ToString() +"\" : \"";

				if(m_bBoosterItem_GetExp[i])
				{
					writeTxt += "TRUE";
				}
				else
				{
					writeTxt += "FALSE";
				}
				writeTxt += "\" }\n";

				writeTxt += "{ \"ItemBooster_" + ((EDifficultyType)i).ToString() +"\" : \"";

				if(m_bBoosterItem_GetItem[i])
				{
					writeTxt += "TRUE";
				}
				else
				{
					writeTxt += "FALSE";
				}
				writeTxt += "\" }\n";
			}
		
			FileStream	fs = new FileStream(filePath, FileMode.Create, FileAccess.Write);
	        StreamWriter sw = new StreamWriter(fs);
			sw.WriteLine (writeTxt);
	        sw.Close ();
			fs.Close();
		}
		catch
		{
		}
	}

	//=========================================================
	//=========================================================
	public void SaveMailUID()
	{
		string	filePath = Application.persistentDataPath + "/mailid.json";

		// The in-memory lists are rebuilt from exactly the UIDs written below, so they match the
		// file without being reread.
		m_lstPrvNormalMailUID.Clear();
		m_lstPrvPayMailUID.Clear();
		m_lstPrvSendFriendGivePoint.Clear();
		m_lstPrvSendFriendHelpPoint.Clear();

		DSDataFile	pDSDataFile = new DSDataFile();
		pDSDataFile.SetWrite();
		long		iUID = 0;

		// An 8-byte header comes first: AccessMailUID reads the file through SetData, which skips
		// it. Then four count-prefixed UID sections: normal mail, paid mail, give-point friends,
		// help-point friends, read back in this same order.
		pDSDataFile.WriteNumber(iUID);
		// Counts are written from int values and UIDs from long values. AccessMailUID reads them
		// into an int and a long in the same positions, which keeps the widths aligned.
		pDSDataFile.WriteNumber(JCNetworkManager.Instance.m_NormalMailList.Count);
		for(int i=0; i<JCNetworkManager.Instance.m_NormalMailList.Count; i++)
		{
			iUID = JCNetworkManager.Instance.m_NormalMailList[i].m_UID;
			pDSDataFile.WriteNumber(iUID);

			m_lstPrvNormalMailUID.Add(iUID);
		}

		pDSDataFile.WriteNumber(JCNetworkManager.Instance.m_PayMailList.Count);
		for(int i=0; i<JCNetworkManager.Instance.m_PayMailList.Count; i++)
		{
			iUID = JCNetworkManager.Instance.m_PayMailList[i].m_UID;
			pDSDataFile.WriteNumber(iUID);

			m_lstPrvPayMailUID.Add(iUID);
		}

		List<long>		lstTempUID = new List<long>();
		lstTempUID.Clear();
		foreach(JCFriend pFriend in JCNetworkManager.Instance.m_FriendManager.m_MyFriends.Values)
		{
			// Only friends with a positive give-point value are recorded. The help-point section
			// below uses the same rule with m_RecvHelpPoint.
			if(pFriend.m_RecvGivePoint > 0)
			{
				lstTempUID.Add(pFriend.m_FriendAccountUID);
			}
		}
		pDSDataFile.WriteNumber(lstTempUID.Count);
		for(int i=0; i<lstTempUID.Count; i++)
		{
			iUID = lstTempUID[i];
			pDSDataFile.WriteNumber(iUID);

			m_lstPrvSendFriendGivePoint.Add(iUID);
		}
		
		lstTempUID.Clear();
		foreach(JCFriend pFriend in JCNetworkManager.Instance.m_FriendManager.m_MyFriends.Values)
		{
			if(pFriend.m_RecvHelpPoint > 0)  
			{
				lstTempUID.Add(pFriend.m_FriendAccountUID);
			}
		}
		pDSDataFile.WriteNumber(lstTempUID.Count);
		for(int i=0; i<lstTempUID.Count; i++)
		{
			iUID = lstTempUID[i];
			pDSDataFile.WriteNumber(iUID);

			m_lstPrvSendFriendHelpPoint.Add(iUID);
		}
		
		try
		{
			byte[]	cData = pDSDataFile.WriteComplete();
			// When WriteComplete returns null, nothing is written and the previous file stays as
			// it was.
			if(cData != null)
			{
				FileStream writeFileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
				writeFileStream.Write(cData, 0, cData.Length);
				writeFileStream.Close();
			}
		}
		catch
		{
		}

	}

	public bool FindPrvNormalMailID(long UID)
	{
		// Linear search of the snapshot built by SaveMailUID or AccessMailUID. The three functions
		// that follow work the same way on their own lists.
		int nIndex = m_lstPrvNormalMailUID.IndexOf(UID);
		if(nIndex>=0)
			return true;
		
		return false;
	}

	public bool FindPrvPayMailID(long UID)
	{
		int nIndex = m_lstPrvPayMailUID.IndexOf(UID);
		if(nIndex>=0)
			return true;
		
		return false;
	}

	public bool FindPrvSendGivePointFriendID(long UID)
	{
		int nIndex = m_lstPrvSendFriendGivePoint.IndexOf(UID);
		if(nIndex>=0)
			return true;
		
		return false;
	}

	public bool FindPrvSendHelpPointFriendID(long UID)
	{
		int nIndex = m_lstPrvSendFriendHelpPoint.IndexOf(UID);
		if(nIndex>=0)
			return true;
		
		return false;
	}

	public IEnumerator AccessMailUID()
	{
		string	filePath = pathForpersistentDataPath("mailid.json");
		WWW www = new WWW(filePath);
		yield return www;

		// Cleared before reading, so a missing or unreadable file leaves all four lists empty.
		m_lstPrvNormalMailUID.Clear();
		m_lstPrvPayMailUID.Clear();
		m_lstPrvSendFriendGivePoint.Clear();
		m_lstPrvSendFriendHelpPoint.Clear();

		int		iCount=0;
		long	iUID=0;
		try
		{		
			if(www.isDone == true && www.error == null && www.bytes.Length > 0)
			{
				DSDataFile	pDSDataFile = new DSDataFile();
				pDSDataFile.SetData(www.bytes);

				// The four sections are read in the order SaveMailUID wrote them. Each starts with
				// its count, followed by that many UIDs.
				pDSDataFile.ReadNumber(out iCount);
				for(int i=0; i<iCount; i++)
				{
					pDSDataFile.ReadNumber(out iUID);
					m_lstPrvNormalMailUID.Add(iUID);
				}

				pDSDataFile.ReadNumber(out iCount);
				for(int i=0; i<iCount; i++)
				{
					pDSDataFile.ReadNumber(out iUID);
					m_lstPrvPayMailUID.Add(iUID);
				}

				pDSDataFile.ReadNumber(out iCount);
				for(int i=0; i<iCount; i++)
				{
					pDSDataFile.ReadNumber(out iUID);
					m_lstPrvSendFriendGivePoint.Add(iUID);
				}

				pDSDataFile.ReadNumber(out iCount);
				for(int i=0; i<iCount; i++)
				{
					pDSDataFile.ReadNumber(out iUID);
					m_lstPrvSendFriendHelpPoint.Add(iUID);
				}

				// Any exception while parsing is swallowed. Lists filled before the failure keep
				// their partial contents.
				pDSDataFile.CheckLoadComplete();
			
			}
			else
			{
				print("Access Fail File: "+ filePath);
			}
		}
		catch
		{
		}
	}
}
