using UnityEngine;
using System.Collections.Generic;

public delegate void AccestCallback(UnityEngine.Object pObj, string pID, string pFilename, int iValue);

/// <summary>
/// Loads what Add names and hands it to the caller's callback on a later frame, one request per
/// path (later requests for a path still loading join it). Without asset bundles
/// (DataManager.bLoadAssetBundle false) a panel or any main asset is Resources.Load(path) as a
/// GameObject and a BGM is Resources.Load(path) as an AudioClip; with bundles every path is a
/// bundle file under persistentDataPath read through WWW, and the caller gets the bundle
/// (eAssetOnly) or its main asset. A failed load calls back with null. The counters give the
/// loading screen its progress.
/// </summary>
public class AssetManager : MonoBehaviour
{
	public enum eLoadType
	{
		eMainAsset,
		eAssetOnly,
		eLoadCommonUI,
		eLoadBGMSound,
		eLoadEffect,
	}

	protected class AssetLoadNode
	{
		public string strID;
		public string strPath;
		public eLoadType eType;
		public bool bCount;
		public List<AccestCallback> pCallbacks = new List<AccestCallback>();
		public List<string> pIDs = new List<string>();
		public List<int> pValues = new List<int>();
		public WWW pWWW = null;
	}

	public int m_iTotalLoadCount = 0;
	public int m_iRemainLoadCount = 0;

	protected List<AssetLoadNode> m_LoadList = new List<AssetLoadNode>();
	protected Dictionary<string, AssetBundle> m_BundleDic = new Dictionary<string, AssetBundle>();

	private static AssetManager m_Instance = null;

	/// <summary>
	/// The loader lives on its own object that survives scene loads; it is made on first use.
	/// </summary>
	public static AssetManager Instance()
	{
		if (m_Instance == null)
		{
			GameObject pObj = new GameObject("AssetManager");
			m_Instance = pObj.AddComponent<AssetManager>();
		}
		return m_Instance;
	}

	void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
		}
		DontDestroyOnLoad(this.gameObject);
	}

	void OnDestroy()
	{
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	public void Add(string strID, string strPath, AccestCallback pCallback, int iValue, eLoadType eType, bool bCount = true)
	{
		if (string.IsNullOrEmpty(strPath))
		{
			if (pCallback != null)
			{
				pCallback(null, strID, strPath, iValue);
			}
			return;
		}

		AssetLoadNode pNode = null;
		for (int i = 0; i < m_LoadList.Count; i++)
		{
			if (m_LoadList[i].strPath == strPath)
			{
				pNode = m_LoadList[i];
				break;
			}
		}
		if (pNode == null)
		{
			pNode = new AssetLoadNode();
			pNode.strID = strID;
			pNode.strPath = strPath;
			pNode.eType = eType;
			pNode.bCount = bCount;
			m_LoadList.Add(pNode);
			if (bCount)
			{
				if (m_iRemainLoadCount < 0)
				{
					m_iRemainLoadCount = 0;
				}
				m_iTotalLoadCount++;
				m_iRemainLoadCount++;
			}
		}
		pNode.pCallbacks.Add(pCallback);
		pNode.pIDs.Add(strID);
		pNode.pValues.Add(iValue);
	}

	/// <summary>
	/// Effects the next scene uses: each is loaded through EffectManager and counted like the
	/// other loads.
	/// </summary>
	public void AddEffectLoad(List<string> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			if (string.IsNullOrEmpty(list[i]))
			{
				continue;
			}
			Add(list[i], "effect:" + list[i], null, 0, eLoadType.eLoadEffect, true);
		}
	}

	public bool IsLoadComplete()
	{
		return m_LoadList.Count == 0;
	}

	/// <summary>
	/// Drops what was kept for a path (an open bundle is unloaded, its loaded objects stay).
	/// </summary>
	public void RemoveData(string strPath)
	{
		if (string.IsNullOrEmpty(strPath))
		{
			return;
		}
		AssetBundle pBundle;
		if (m_BundleDic.TryGetValue(strPath, out pBundle))
		{
			m_BundleDic.Remove(strPath);
			if (pBundle != null)
			{
				pBundle.Unload(false);
			}
		}
	}

	void Update()
	{
		if (m_LoadList.Count == 0)
		{
			return;
		}

		// Requests made by the callbacks below wait for the next frame.
		List<AssetLoadNode> pNow = new List<AssetLoadNode>(m_LoadList);
		for (int i = 0; i < pNow.Count; i++)
		{
			AssetLoadNode pNode = pNow[i];
			UnityEngine.Object pObj = null;
			if (!Load(pNode, out pObj))
			{
				continue;
			}
			m_LoadList.Remove(pNode);
			if (pNode.bCount)
			{
				m_iRemainLoadCount--;
			}
			for (int j = 0; j < pNode.pCallbacks.Count; j++)
			{
				if (pNode.pCallbacks[j] != null)
				{
					pNode.pCallbacks[j](pObj, pNode.pIDs[j], pNode.strPath, pNode.pValues[j]);
				}
			}
		}

		if (m_LoadList.Count == 0)
		{
			m_iTotalLoadCount = 0;
			m_iRemainLoadCount = 0;
		}
	}

	/// <summary>
	/// Returns false while the request is still loading; otherwise pObj is the result (null on
	/// failure).
	/// </summary>
	protected bool Load(AssetLoadNode pNode, out UnityEngine.Object pObj)
	{
		pObj = null;
		if (pNode.eType == eLoadType.eLoadEffect)
		{
			EffectManager.Instance().GetEffectData(pNode.strID);
			return true;
		}

		if (!DataManager.bLoadAssetBundle)
		{
			switch (pNode.eType)
			{
			case eLoadType.eLoadBGMSound:
				pObj = Resources.Load(pNode.strPath, typeof(AudioClip));
				break;
			case eLoadType.eAssetOnly:
				pObj = Resources.Load(pNode.strPath);
				break;
			default:
				pObj = Resources.Load(pNode.strPath, typeof(GameObject));
				break;
			}
			return true;
		}

		AssetBundle pBundle = null;
		if (!m_BundleDic.TryGetValue(pNode.strPath, out pBundle))
		{
			if (pNode.pWWW == null)
			{
				pNode.pWWW = new WWW("file:///" + Application.persistentDataPath + "/" + pNode.strPath);
			}
			if (!pNode.pWWW.isDone)
			{
				return false;
			}
			if (string.IsNullOrEmpty(pNode.pWWW.error))
			{
				pBundle = pNode.pWWW.assetBundle;
			}
			pNode.pWWW = null;
			if (pBundle == null)
			{
				Debug.Log("AssetManager : load fail " + pNode.strPath);
				return true;
			}
			m_BundleDic.Add(pNode.strPath, pBundle);
		}

		if (pNode.eType == eLoadType.eAssetOnly)
		{
			pObj = pBundle;
			return true;
		}

		string strName = pNode.strPath;
		int iSlash = strName.LastIndexOf("/");
		if (iSlash >= 0)
		{
			strName = strName.Substring(iSlash + 1);
		}
		if (pNode.eType == eLoadType.eLoadBGMSound)
		{
			pObj = pBundle.LoadAsset(strName, typeof(AudioClip));
		}
		else
		{
			pObj = pBundle.LoadAsset(strName, typeof(GameObject));
		}
		return true;
	}
}
