/*
 * Tracks model load requests (ModelLoadData) and per-model descriptors (ModelInfo), and loads them
 * from Resources or from asset bundles depending on DataManager.bLoadAssetBundle. Callers get a
 * request through GetModelData. It reuses a request whose folder plus name matches, or creates
 * one, then raises use counts and either loads at once or flags the work for the UpdateModelLoad
 * coroutine. In bundle mode, each ModelInfo has numbered slots that AssetManager fills through
 * ModelLoadCallback. Unloading takes two phases: SetModelCountZero zeroes counts and marks slots,
 * later GetModelData calls unmark what is still used, and DeleteModelCountZero frees what stays
 * marked or unused.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class ModelManager : MonoBehaviour
{
	/// <summary>
	/// Prefix used only by the Resources branch of LoadModelInfo; the bundle branch looks the model
	/// up by its bare name.
	/// </summary>
	public static string m_pModelInfoFolder = "unit/modelInfo/";
	/// <summary>
	/// A request whose iLoadFailCount equals this value is skipped by UpdateModelLoad.
	/// </summary>
	static protected int ITRYLOADCOUNT = 1;

	/// <summary>
	/// Active requests; searched by GetMoldelLoadList, walked by UpdateModelLoad,
	/// ModelLoadCallback, RemoveModel and the reset methods.
	/// </summary>
	protected List<ModelLoadData> m_ModelLoadlList = new List<ModelLoadData>();
	/// <summary>
	/// Requests created in bundle mode while the coroutine runs; GetModelData also searches here,
	/// so a repeated call reuses the parked request instead of making a duplicate.
	/// </summary>
	protected List<ModelLoadData> m_AddModelLoadList = new List<ModelLoadData>();
	/// <summary>
	/// Keyed by the name given to LoadModelInfo, which GetModel lower-cases; ModelLoadCallback
	/// finds entries by the same key, passed to AssetManager as m_pStrFile.
	/// </summary>
	protected Dictionary<string, ModelInfo> m_ModelInfoDic = new Dictionary<string, ModelInfo>();
	/// <summary>
	/// Skill camera ID to a "model/view" path, split at the first slash by GetSkillCameraLoad.
	/// </summary>
	protected Dictionary<string, string> m_pSkillCameraDic = new Dictionary<string, string>();
	protected Dictionary<string, ChangeShaderInfo> m_ChangeShaderdic = new Dictionary<string, ChangeShaderInfo>();

	public AssetBundle m_ModelInfoBundle;

	/// <summary>
	/// Set when some request still needs loading; cleared only when UpdateModelLoad finishes a pass
	/// with nothing left waiting.
	/// </summary>
	protected bool m_bTryLoadModel;
	/// <summary>
	/// True while UpdateModelLoad runs; keeps Update from starting a second copy and from merging
	/// parked requests mid-loop.
	/// </summary>
	protected bool m_bTryingLoadModel;

	/// <summary>
	/// Both counters rise once per ModelInfo, when its use count first reaches 1, and are zeroed by
	/// SetModelCountZero.
	/// </summary>
	public int m_iMaxLoadCount;
	public int m_iRemainLoadCount;

	/// <summary>
	/// Counts every Awake across instances, so only the first ModelManager is kept.
	/// </summary>
	protected static int m_iCreateCount;
	static ModelManager m_Instance;

	public static ModelManager Instance()
	{
		// Null until Start has run on the surviving instance.
		return m_Instance;
	}

	/// <summary>
	/// The first instance is kept across scene loads; any later one destroys its own game object.
	/// The counter still increments either way.
	/// </summary>
	void Awake()
	{
	    if (m_iCreateCount == 0)
	    {
	        DontDestroyOnLoad(gameObject);
	    }
	    else
	    {
	        Destroy(gameObject);
	    }
	    m_iCreateCount++;        
    }

	void Start()
	{
		m_Instance = this;
	}

	/// <summary>
	/// Drives loading only in Resources mode. Pending work starts the coroutine when none is
	/// running. When idle, parked requests are moved into the active list and the pending flag is
	/// set, so the next frame starts a new pass.
	/// </summary>
	void Update()
	{
		if(!DataManager.bLoadAssetBundle)
		{
			if(m_bTryLoadModel && !m_bTryingLoadModel)
			{
				StartCoroutine("UpdateModelLoad");
			}
			if(!m_bTryingLoadModel && m_AddModelLoadList.Count > 0)
			{
				for(int i = 0; i < m_AddModelLoadList.Count; i++)
				{
					m_ModelLoadlList.Add(m_AddModelLoadList[i]);
				}
				m_AddModelLoadList.Clear();
				m_bTryLoadModel = true;
			}
		}
	}

	/// <summary>
	/// Always returns a new request. In Resources mode, or in bundle mode while no coroutine runs,
	/// it goes straight into the active list; otherwise it is parked.
	/// </summary>
	public ModelLoadData AddModelData(string strName, string strFolder, eLoadType eLType)
	{
		ModelLoadData pData = null;

		pData = new ModelLoadData();
		if(!DataManager.bLoadAssetBundle)
		{
			m_ModelLoadlList.Add(pData);
		}
		else if(!m_bTryingLoadModel)
		{
			m_ModelLoadlList.Add(pData);
		}
		else
		{
			m_AddModelLoadList.Add(pData);
		}

		pData.strModelName = strName;
		pData.strModelFolder = strFolder;
		pData.bLoadNow = false;
		pData.eLoadDataType = eLType;
		return pData;
	}

	/// <summary>
	/// In Resources mode, loading is complete when nothing is pending, running or parked. In bundle
	/// mode, every request with a nonzero use count must have its linked object or have failed at
	/// least once; unused requests are ignored.
	/// </summary>
	public bool IsLoadComplete()
	{
		if(!DataManager.bLoadAssetBundle)
		{
			if(m_bTryingLoadModel ||  m_bTryLoadModel  || m_AddModelLoadList.Count > 0)
				return false;
		}
		else
		{
			for(int i = 0; i < m_ModelLoadlList.Count; i++)
			{
				if(m_ModelLoadlList[i] == null)
					continue;

				if(m_ModelLoadlList[i].iModelUseCount == 0)
					continue;

				if(!m_ModelLoadlList[i].IsLoadLinkObj() && m_ModelLoadlList[i].iLoadFailCount == 0)
					return false;
			}
		}

		return true;
	}

	/// <summary>
	/// The key is folder plus name with no separator added, e.g. folder "unit/character/hero/" and
	/// name "cam" match "unit/character/hero/cam". The first match wins.
	/// </summary>
	public ModelLoadData GetMoldelLoadList(string str)
	{
		for(int i = 0; i < m_ModelLoadlList.Count; i++)
		{
			if(m_ModelLoadlList[i].strModelFolder + m_ModelLoadlList[i].strModelName == str)
			{
				return m_ModelLoadlList[i];
			}
		}
		return null;
	}

	public ModelLoadData GetAddMoldelLoadList(string str)
	{
		for(int i = 0; i < m_AddModelLoadList.Count; i++)
		{
			if(m_AddModelLoadList[i].strModelFolder + m_AddModelLoadList[i].strModelName == str)
			{
				return m_AddModelLoadList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Repeats full passes over the active list until one pass finds nothing still waiting. Entries
	/// that are already linked, unused, or have failed ITRYLOADCOUNT times are skipped.
	/// </summary>
	IEnumerator UpdateModelLoad()
	{
		m_bTryingLoadModel = true;
		float fBeginTime = Time.realtimeSinceStartup;

		bool bLoadNow = true;
		while(bLoadNow)
		{
			bLoadNow = false;
			for(int i = 0; i < m_ModelLoadlList.Count; i++)
			{
				ModelLoadData pModel = m_ModelLoadlList[i];
				if(pModel.IsLoadLinkObj())
					continue;

				if(pModel.iModelUseCount == 0)
					continue;

				if(pModel.iLoadFailCount == ITRYLOADCOUNT)
					continue;

				// In bundle mode, a request whose slot asset has not arrived keeps the loop alive
				// only if AssetManager was asked for it (m_bAccess); otherwise it is passed over
				// this pass.
				if(DataManager.bLoadAssetBundle && pModel.pRefInfo != null && pModel.pRefInfo.m_pAssetObjs[pModel.iRefCount] == null)
				{
					if(pModel.pRefInfo.m_bAccess[pModel.iRefCount])
					{
						bLoadNow = true;
					}
				}
				else
				{
					// In Resources mode, or once the slot asset exists, LoadData is attempted. A
					// request still unlinked afterwards forces another pass.
					bool bLoad = false;
					pModel.LoadData();

					if(pModel.IsLoadLinkObj())
					{
						bLoad = true;
					}
					else
					{
						bLoadNow = true;
					}

					// Time slicing: in Resources mode only, after a successful load, it yields one
					// frame once more than 1 second of real time has passed since the last yield.
					if(bLoad && !DataManager.bLoadAssetBundle && (Time.realtimeSinceStartup - fBeginTime) > 1.0f)
					{
						yield return null;
						fBeginTime = Time.realtimeSinceStartup;
					}
				}
			}
		}

		// Clearing both flags lets Update start a new run and merge parked requests.
		m_bTryingLoadModel = false;
		m_bTryLoadModel = false;
	}

	/// <summary>
	/// First phase of a reset. Zeroes all use and fail counts, marks every bundle slot for unload,
	/// and drops clone data. GetModelData calls made afterwards unmark the slots still in use
	/// before DeleteModelCountZero runs.
	/// </summary>
	public void SetModelCountZero()
	{
		for(int i = 0; i < m_ModelLoadlList.Count; i++)
		{
			m_ModelLoadlList[i].iModelUseCount = 0;
			m_ModelLoadlList[i].iLoadFailCount = 0;
		}

		if(DataManager.bLoadAssetBundle)
		{
			foreach(ModelInfo value in m_ModelInfoDic.Values )
			{
				for(int i = 0; i < value.m_bUnLoads.Length; i++)
				{
					value.m_bUnLoads[i] = true;
				}
			}
		}

		foreach(ModelInfo value in m_ModelInfoDic.Values )
		{
			if(value == null)
				continue;

			value.m_iModelUseCount = 0;
			value.RemoveCloneData();
		}

		m_iMaxLoadCount = 0;
		m_iRemainLoadCount = 0;
	}

	/// <summary>
	/// Second phase of a reset. Unlinks requests with zero use and frees bundle slots still marked
	/// and loaded. It also drops the default model of every ModelInfo no longer used.
	/// </summary>
	public void DeleteModelCountZero()
	{
		for(int i = 0; i < m_ModelLoadlList.Count; i++)
		{
			if(m_ModelLoadlList[i].iModelUseCount == 0)
			{
				m_ModelLoadlList[i].RemoveLinkData();
			}
		}

		if(DataManager.bLoadAssetBundle)
		{
			foreach(ModelInfo value in m_ModelInfoDic.Values )
			{
								for(int i = 0; i < value.m_bUnLoads.Length; i++)
				{
					// Clearing m_bAccess lets a later GetModelData ask AssetManager for the slot
					// again.
					if(value.m_bUnLoads[i] && value.m_pAssetObjs[i] != null)
					{
						string strFile = GetModelAssetFile(value, i);
						value.m_pAssetObjs[i].m_pObjs = null;
						value.m_pAssetObjs[i] = null;
						value.m_bUnLoads[i] = false;
						value.m_bAccess[i] = false;
					}
				}
				// Reset for every ModelInfo, including ones with no freed slot.
				value.m_bTryAccess = false;
			}
		}

		foreach(ModelInfo value in m_ModelInfoDic.Values )
		{
			if(value == null)
				continue;

			if(value.GetBasicModel() != null && value.m_iModelUseCount == 0)
			{
				value.RemoveDefaultModel();
			}

		}
	}

	/// <summary>
	/// Unloads one model whatever its use count. GetModel loads its info first if it is not cached.
	/// Every request pointing at the model is unlinked. In bundle mode, each loaded slot and the
	/// voice asset are released through AssetManager and their flags reset, then Unity is asked to
	/// unload unused assets.
	/// </summary>
	public void RemoveModel(string strModel)
	{
		ModelInfo pInfo = GetModel(strModel);
		if(pInfo == null)
			return;

		for(int i = 0; i < m_ModelLoadlList.Count; i++)
		{
			if(m_ModelLoadlList[i].pRefInfo != pInfo)
				continue;

			m_ModelLoadlList[i].RemoveLinkData();
		}

		if(DataManager.bLoadAssetBundle)
		{
			for(int i = 0; i < pInfo.m_bUnLoads.Length; i++)
			{
				if(pInfo.m_pAssetObjs[i] != null)
				{
					string strFile = GetModelAssetFile(pInfo, i);
					AssetManager.Instance().RemoveData(strFile);
					
					pInfo.m_pAssetObjs[i].m_pObjs = null;
					pInfo.m_pAssetObjs[i] = null;
					pInfo.m_bUnLoads[i] = false;
					pInfo.m_bAccess[i] = false;
				}
			}
			if(pInfo.m_pCVAsset != null)
			{
				string strFile = GetModelCVFile(pInfo);
                AssetManager.Instance().RemoveData(strFile);

				pInfo.m_pCVAsset = null;
			}
			pInfo.m_bTryAccess = false;
		}

		pInfo.RemoveDefaultModel();
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// The stored path is split at the first "/". E.g. "hero/skill01" gives model "hero", folder
	/// "unit/character/hero/", and file "skill01", or "skill01_r" with bRight. It always uses slot
	/// 2. A path with no slash, or one starting with "/", returns null.
	/// </summary>
	public ModelLoadData GetSkillCameraLoad(string strID, bool bRight = false)
	{
		string strView;

		if(!m_pSkillCameraDic.TryGetValue(strID, out strView))
		{
			return null;
		}

		string strFolder;
		int iIndex = strView.IndexOf("/");
		ModelInfo pInfo = null;

		if(iIndex > 0)
		{
			pInfo = GetModel(strView.Substring(0, iIndex));
			strFolder = "unit/character/"+strView.Substring(0, iIndex + 1);
			strView = strView.Substring(iIndex + 1);
			if(bRight)
				strView += "_r";
		}
		else
		{
			return null;
		}

		return GetModelData(strView, strFolder, eLoadType.eLoadSkillCamera, false, pInfo, 2);
	}

	/// <summary>
	/// Main entry point. It needs a ModelInfo and a non-empty folder and file. It reuses a request
	/// from the active list, then the parked list, or adds one. Every call raises both use counts,
	/// even for an already-loaded request.
	/// </summary>
	public ModelLoadData GetModelData(string strFile, string strFolder, eLoadType eLType, bool bLoadNow, ModelInfo pRefInfo, int iRefCount = 0)
	{
		if(pRefInfo == null)
			return null;

		ModelLoadData pModelData = null;
		if(strFolder == string.Empty || strFile == string.Empty)
			return null;

		string strModelName = strFolder + strFile;
		if((pModelData = GetMoldelLoadList(strFolder + strFile)) == null)
		{
			if((pModelData = GetAddMoldelLoadList(strFolder + strFile)) == null)
			{
				pModelData = AddModelData(strFile, strFolder, eLType);
				if(pModelData == null)
				{
					return null;
				}
			}
		}
		
		pModelData.iModelUseCount++;
		// Overwritten on every call, including the early return below for an already linked
		// request.
		pModelData.iRefCount = iRefCount;
		if(pRefInfo != null)
		{
			pRefInfo.m_iModelUseCount++;
		}
		

		// The requested slot is kept from being freed by DeleteModelCountZero. A slot 0 request
		// also keeps the animation slots 1 and 2, when loaded.
		if(DataManager.bLoadAssetBundle)
		{
			pRefInfo.m_bUnLoads[iRefCount] = false;
			if(iRefCount == 0)
			{
				if(pRefInfo.m_pAssetObjs[1] != null)
				{
					pRefInfo.m_bUnLoads[1] = false;
				}
				if(pRefInfo.m_pAssetObjs[2] != null)
				{
					pRefInfo.m_bUnLoads[2] = false;
				}
			}
		}
		
		// An already linked request returns here, before pRefInfo is reassigned or any bundle
		// request is made.
		if(pModelData.IsLoadLinkObj())
		{
			return pModelData;
		}

		pModelData.pRefInfo = pRefInfo;
		// In bundle mode the caller's bLoadNow is replaced: the request loads immediately only if
		// the slot asset is already present.
		if(DataManager.bLoadAssetBundle)
		{
			string strPath = GetModelAssetFile(pRefInfo, iRefCount);
			// At most one AssetManager request per slot is outstanding. ModelLoadCallback clears
			// the flag on failure, so a later call retries.
			if(!pRefInfo.m_bAccess[iRefCount])
			{
				AssetManager.Instance().Add(pRefInfo.m_pStrFile, strPath, new AccestCallback(ModelLoadCallback), iRefCount, AssetManager.eLoadType.eAssetOnly, false);
				pRefInfo.m_bAccess[iRefCount] = true;
			}

			if(pModelData.pRefInfo.m_pAssetObjs[iRefCount] != null)
			{
				bLoadNow = true;
			}
			else
			{
				bLoadNow = false;
			}
		}

		if(pRefInfo.m_iModelUseCount == 1)
		{
			m_iMaxLoadCount++;
			m_iRemainLoadCount++;
		}

		// Deferred requests are picked up by UpdateModelLoad on a later frame.
		if(!bLoadNow)
		{
			m_bTryLoadModel = true;
		}
		else
		{
			pModelData.LoadData();
		}

		return pModelData;
	}
	
	/// <summary>
	/// Lookup is case-insensitive through ToLower. On a miss, LoadModelInfo parses and caches the
	/// info. If the asset is missing it returns null and caches nothing, so later calls try again.
	/// </summary>
	public ModelInfo GetModel(string str)
	{
		ModelInfo pInfo = null;

		if(!m_ModelInfoDic.TryGetValue(str.ToLower(), out pInfo))
		{
			pInfo = LoadModelInfo(str.ToLower());
			return pInfo;
		}
		return pInfo;
	}


	/// <summary>
	/// Scans JSON tokens one by one. An "ID" string value followed directly by a "PATH" string
	/// value makes one entry; non-string values are ignored. Returns false only for null or empty
	/// text.
	/// </summary>
	public bool LoadSkillCameraInfo(string txt)
	{
		if (string.IsNullOrEmpty(txt))
		{
			return false;
		}

		var pJsonData = new LitJson.JsonReader(txt);
		while (pJsonData.Read())
		{
			string strID = string.Empty;
			string strPath = string.Empty;

			// Token is a LitJson token enum, compared by its name.
			if (pJsonData.Token.ToString() == "PropertyName" && pJsonData.Value.ToString() == "ID")
			{
				if(!pJsonData.Read())
					break;
				if(pJsonData.Token.ToString() == "String")
					strID = pJsonData.Value.ToString();

				// Steps onto the next token so the PATH check below sees it in the same iteration.
				if(!pJsonData.Read())
					break;
			}

			if (pJsonData.Token.ToString() == "PropertyName" && pJsonData.Value.ToString() == "PATH")
			{
				if(!pJsonData.Read())
					break;
				if(pJsonData.Token.ToString() == "String")
					strPath = pJsonData.Value.ToString();
			}

			if(strID != string.Empty && strPath != string.Empty)
			{
				// Dictionary.Add throws if the same ID appears twice.
				m_pSkillCameraDic.Add(strID, strPath);
			}
		}

		pJsonData.Close();

		return true;
	}


	/// <summary>
	/// Same token scan as LoadSkillCameraInfo. It needs the properties in the fixed order ID, R, G,
	/// B, A, START, END, TIME, each with a string value, for one entry.
	/// </summary>
	public bool LoadCharacterShaderInfo(string txt)
	{
		if (string.IsNullOrEmpty(txt))
		{
			return false;
		}
		
		var pJsonData = new LitJson.JsonReader(txt);
		while (pJsonData.Read())
		{
			string strID = string.Empty;
			string strR = string.Empty;
			string strG = string.Empty;
			string strB = string.Empty;
			string strA = string.Empty;
			string strStart = string.Empty;
			string strEnd = string.Empty;
			string strTime = string.Empty;
			if (pJsonData.Token.ToString() == "PropertyName" && pJsonData.Value.ToString() == "ID")
			{
				if(!pJsonData.Read())
					break;
				if(pJsonData.Token.ToString() == "String")
					strID = pJsonData.Value.ToString();

				if(!pJsonData.Read())
					break;
			}
			if (pJsonData.Token.ToString() == "PropertyName" && pJsonData.Value.ToString() == "R")
			{
				if(!pJsonData.Read())
					break;
				if(pJsonData.Token.ToString() == "String")
					strR = pJsonData.Value.ToString();
				
				if(!pJsonData.Read())
					break;
			}
			if (pJsonData.Token.ToString() == "PropertyName" && pJsonData.Value.ToString() == "G")
			{
				if(!pJsonData.Read())
					break;
				if(pJsonData.Token.ToString() == "String")
					strG = pJsonData.Value.ToString();
				
				if(!pJsonData.Read())
					break;
			}
			if (pJsonData.Token.ToString() == "PropertyName" && pJsonData.Value.ToString() == "B")
			{
				if(!pJsonData.Read())
					break;
				if(pJsonData.Token.ToString() == "String")
					strB = pJsonData.Value.ToString();
				
				if(!pJsonData.Read())
					break;
			}
			if (pJsonData.Token.ToString() == "PropertyName" && pJsonData.Value.ToString() == "A")
			{
				if(!pJsonData.Read())
					break;
				if(pJsonData.Token.ToString() == "String")
					strA = pJsonData.Value.ToString();
				
				if(!pJsonData.Read())
					break;
			}

			if (pJsonData.Token.ToString() == "PropertyName" && pJsonData.Value.ToString() == "START")
			{
				if(!pJsonData.Read())
					break;
				if(pJsonData.Token.ToString() == "String")
					strStart = pJsonData.Value.ToString();
				
				if(!pJsonData.Read())
					break;
			}

			if (pJsonData.Token.ToString() == "PropertyName" && pJsonData.Value.ToString() == "END")
			{
				if(!pJsonData.Read())
					break;
				if(pJsonData.Token.ToString() == "String")
					strEnd = pJsonData.Value.ToString();
				
				if(!pJsonData.Read())
					break;
			}

			if (pJsonData.Token.ToString() == "PropertyName" && pJsonData.Value.ToString() == "TIME")
			{
				if(!pJsonData.Read())
					break;
				if(pJsonData.Token.ToString() == "String")
					strTime = pJsonData.Value.ToString();
			}

			// An entry is added only when all eight values were read in this iteration; otherwise
			// the tokens are skipped.
			if(strID != string.Empty && strR != string.Empty && strG != string.Empty && strB != string.Empty && strA != string.Empty && strStart != string.Empty && strEnd != string.Empty && strTime != string.Empty)
			{
				ChangeShaderInfo pInfo = new ChangeShaderInfo();
				float fValue;
				float.TryParse(strR, out fValue);
				float fValue2;
				float.TryParse(strG, out fValue2);
				float fValue3;
				float.TryParse(strB, out fValue3);
				float fValue4;
				float.TryParse(strA, out fValue4);
				// Channels are stored as 0–255 and scaled to 0–1, e.g. "255","128","0","255"
				// becomes (1, 0.502, 0, 1). A value that fails TryParse becomes 0.
				pInfo.ChangeColor = new Color(fValue/255f, fValue2/255f, fValue3/255f, fValue4/255f);
				float.TryParse(strStart, out pInfo.fStartBias);
				float.TryParse(strEnd, out pInfo.fEndBias);
				float.TryParse(strTime, out pInfo.fChangetime);
				m_ChangeShaderdic.Add(strID, pInfo);
			}
		}
		
		pJsonData.Close();
		
		return true;
	}

	public ChangeShaderInfo GetChangeShaderInfo(string strID)
	{
		ChangeShaderInfo pInfo = null;
		if(m_ChangeShaderdic.TryGetValue(strID, out pInfo))
		{
			return pInfo;
		}

		return null;
	}

	/// <summary>
	/// Resources mode loads from folder plus name. Bundle mode reads the bare name from
	/// m_ModelInfoBundle, which LoadModelInfoAsset must have set first. The entry is added before
	/// the XML is parsed, and Dictionary.Add throws on an existing key, so callers go through
	/// GetModel.
	/// </summary>
	public ModelInfo LoadModelInfo(string strModel)
	{
		string strName = m_pModelInfoFolder + strModel;
		TextAsset pAsset = null;
		if(!DataManager.bLoadAssetBundle)
		{	
			pAsset = Resources.Load(strName, typeof(TextAsset)) as TextAsset;
			if(pAsset == null)
			{
				return null;
			}
		}
		else
		{
			pAsset = Instance().m_ModelInfoBundle.LoadAsset(strModel, typeof(TextAsset)) as TextAsset;
			if(pAsset == null)
			{
				return null;
			}
		}
		
		ModelInfo pInfo = new ModelInfo();
		m_ModelInfoDic.Add(strModel, pInfo);
		pInfo.m_pStrFile = strModel;

		XmlDocument xml = new XmlDocument();
		xml.Load(new StringReader(pAsset.ToString()));
		
		XmlNode root = xml.DocumentElement;
		pInfo.Load(root);
		
		return pInfo;
	}
	/// <summary>
	/// Linear search over the first 24 names. The matching index is cast to the enum, or eAni_Max
	/// is returned when no name matches.
	/// </summary>
	public static eAniType GetAniTypeFromStr(string str)
	{
		for(int i = 0; i < 24; i++)
		{
			if(GameModelDraw.PlayAniNames[i] == str)
			{
				return (eAniType)i;
			}
		}
		return eAniType.eAni_Max;
	}

	public static eAniGroupType GetAniGroupTypeFromStr(string str)
	{
		for(int i = 0; i < 1; i++)
		{
			if(GameModelDraw.AniGroupNames[i] == str)
			{
				return (eAniGroupType)i;
			}
		}
		return eAniGroupType.eAni_GroupMax;
	}

	public static eModelPartType GetPartTypeFromStr(string str)
	{
		for(int i = 0; i < 7; i++)
		{
			if(GameModelDraw.PartNames[i] == str)
			{
				return (eModelPartType)i;
			}
		}
		return eModelPartType.eModelPart_Max;
	}

	/// <summary>
	/// Values outside 0–23 return an empty string instead of indexing the table.
	/// </summary>
	public string GetAniStrFromType(eAniType eType)
	{
		if ((int)eType < 0 || (int)eType >= 24)
		{
			return string.Empty;
		}

		return GameModelDraw.PlayAniNames[(int)eType];
	}
	public string GetAniGroupStrFromType(eAniGroupType eType)
	{
		if ((int)eType < 0 || (int)eType >= 1)
		{
			return string.Empty;
		}

		return GameModelDraw.AniGroupNames[(int)eType];
	}

	public string GetPartStrFromType(eModelPartType eType)
	{
		if ((int)eType < 0 || (int)eType >= 7)
		{
			return string.Empty;
		}

		return GameModelDraw.PartNames[(int)eType];
	}

	/// <summary>
	/// Starts the model info bundle download, unless the bundle is already set.
	/// </summary>
	public void LoadModelInfo()
	{
		if(m_ModelInfoBundle != null)
			return;

		StartCoroutine(LoadModelInfoAsset());
	}

	/// <summary>
	/// Loads the bundle file from the persistent data path. On success the bundle is kept; any
	/// error or empty response only logs the path.
	/// </summary>
	public IEnumerator LoadModelInfoAsset()
	{
		string path = DataManager.pathForpersistentDataPath("model/modelinfo.asset");
		WWW www = new WWW(path);

		yield return www;
		
		if(www.isDone && www.error == null && www.bytes.Length > 0)
		{
			m_ModelInfoBundle = www.assetBundle;
		}
		else
		{
			Debug.Log("Access Fail File: "  + path);
		}
	}

	/// <summary>
	/// AssetManager calls this with pID set to the ModelInfo key and iValue set to the slot. A
	/// bundle result wraps all its assets. A null object clears m_bAccess so the slot can be
	/// requested again. Then every waiting request for that slot is loaded.
	/// </summary>
	public void ModelLoadCallback(UnityEngine.Object pObj, string pID, string pFilename, int iValue)
	{
		ModelInfo pInfo = null;
		if(!m_ModelInfoDic.TryGetValue(pID, out pInfo))
		{
			return;
		}

		
		if(pObj != null)
		{
			AssetBundle pBundle = pObj as AssetBundle;
			if(pBundle != null)
			{
				pInfo.m_pAssetObjs[iValue] = new ModelAssetData();
				pInfo.m_pAssetObjs[iValue].m_pObjs = pBundle.LoadAllAssets();
			}
		}
		else
		{
			pInfo.m_bAccess[iValue] = false;
		}

		for(int i = 0; i < m_ModelLoadlList.Count; i++)
		{
			if(m_ModelLoadlList[i].pRefInfo != pInfo || m_ModelLoadlList[i].iRefCount != iValue)
				continue;

			if(!m_ModelLoadlList[i].IsLoadLinkObj())
			{
				m_ModelLoadlList[i].LoadData();
			}
		}

		// After an animation slot arrives, the base request is fetched through GetModelData, which
		// counts one more use and may request slot 0. The basic model is then built from its
		// linked object.
		if(iValue == 1 || iValue == 2)
		{
			ModelLoadData pData = GetModelData(pInfo.GetBasicModel(), pInfo.GetFolder(), eLoadType.eLoadBiped, false, pInfo, 0);
			pInfo.GenerateBasicModel(pData.GetLinkObj(), iValue);
		}
	}

	/// <summary>
	/// Maps a slot to a bundle path: 0 base, 1 basicani, 2 battleani, and 3 upward model_(slot−2).
	/// E.g. m_pStrFile "Hero" with slot 3 gives "model/hero/model_1".
	/// </summary>
	public string GetModelAssetFile(ModelInfo pInfo, int iRefCount)
	{
		if(pInfo == null)
		{
			return string.Empty;
		}
		string strPath;
		if(iRefCount == 0)
		{
			strPath = "model/" + pInfo.m_pStrFile.ToLower() + "/base";
		}
		else if(iRefCount == 1)
		{
			strPath = "model/" + pInfo.m_pStrFile.ToLower() + "/basicani";
		}
		else if(iRefCount == 2)
		{
			strPath = "model/" + pInfo.m_pStrFile.ToLower() + "/battleani";
		}
		else
		{
			strPath = "model/" + pInfo.m_pStrFile.ToLower() + "/model_" + (iRefCount - 2);
		}

		return strPath;
	}

	public string GetModelCVFile(ModelInfo pInfo)
	{
		if(pInfo == null)
		{
			return string.Empty;
		}

		// Lower-cased model file plus the locale suffix from DataManager.
		return "cv/" + pInfo.m_pStrFile.ToLower() + DataManager.Instance().GetLocalCVPath();
	}


	/// <summary>
	/// True for 1 and 2, the values GetModelAssetFile maps to the basicani and battleani bundles.
	/// </summary>
	public bool IsBasicAni(int iAniType)
	{
		if(iAniType == 1 || iAniType == 2)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Frees every loaded voice asset, whatever the models' use counts.
	/// </summary>
	public void RemoveCV()
	{
		foreach(ModelInfo value in m_ModelInfoDic.Values )
		{
			if(value.m_pCVAsset == null)
				continue;
			
			string strFile = GetModelCVFile(value);
			
			value.m_pCVAsset.m_pObjs = null;
			value.m_pCVAsset = null;
	        AssetManager.Instance().RemoveData(strFile);
		}
	}
}
