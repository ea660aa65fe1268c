using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The 3D effect table and the effects playing from it. The effect list (ID, PATH, LOCAL), the trail
/// list (ID, PATH, R, G, B, A) and the projectile curves (ID with X, Y, Z points) come from the
/// config files. An effect's prefab is loaded on first request; a load pass marks what the next
/// scene uses, and DeleteEffectNoneUse drops the rest.
/// </summary>
public class EffectManager
{
	private static EffectManager m_Instance = null;

	public static EffectManager Instance()
	{
		if (m_Instance == null)
		{
			m_Instance = new EffectManager();
		}
		return m_Instance;
	}

	protected Dictionary<string, EffectData> m_EffectDic = new Dictionary<string, EffectData>();
	protected Dictionary<string, TrailElement> m_TrailDic = new Dictionary<string, TrailElement>();
	protected Dictionary<string, ProjectileBezierCurveElement> m_CurveDic = new Dictionary<string, ProjectileBezierCurveElement>();
	protected List<EffectElement> m_PlayEffects = new List<EffectElement>();

	/// <summary>
	/// Reads every JSON object of a config file as a property-name to text map.
	/// </summary>
	private static List<Dictionary<string, string>> ReadEntries(string txt)
	{
		List<Dictionary<string, string>> lstEntry = new List<Dictionary<string, string>>();
		if (string.IsNullOrEmpty(txt))
		{
			return lstEntry;
		}
		JsonReader reader = new JsonReader(txt);
		Dictionary<string, string> pNow = null;
		string strProperty = null;
		while (reader.Read())
		{
			switch (reader.Token)
			{
			case JsonToken.ObjectStart:
				pNow = new Dictionary<string, string>();
				strProperty = null;
				break;
			case JsonToken.ObjectEnd:
				if (pNow != null && pNow.Count > 0)
				{
					lstEntry.Add(pNow);
				}
				pNow = null;
				break;
			case JsonToken.PropertyName:
				strProperty = reader.Value.ToString();
				break;
			case JsonToken.String:
			case JsonToken.Int:
			case JsonToken.Long:
			case JsonToken.Double:
				if (pNow != null && strProperty != null)
				{
					pNow[strProperty] = reader.Value.ToString();
					strProperty = null;
				}
				break;
			}
		}
		return lstEntry;
	}

	private static string GetValue(Dictionary<string, string> pEntry, string strName)
	{
		string strValue;
		if (pEntry.TryGetValue(strName, out strValue))
		{
			return strValue;
		}
		return string.Empty;
	}

	private static float GetFloat(Dictionary<string, string> pEntry, string strName)
	{
		float fValue;
		float.TryParse(GetValue(pEntry, strName), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fValue);
		return fValue;
	}

	public void LoadEffectList(string txt)
	{
		foreach (Dictionary<string, string> pEntry in ReadEntries(txt))
		{
			string strID = GetValue(pEntry, "ID");
			string strPath = GetValue(pEntry, "PATH");
			if (strID == string.Empty || strPath == string.Empty || m_EffectDic.ContainsKey(strID))
			{
				continue;
			}
			EffectData pData = new EffectData();
			pData.m_StrFile = strPath;
			int.TryParse(GetValue(pEntry, "LOCAL"), out pData.m_iLocal);
			int iSlash = strPath.LastIndexOf('/');
			pData.m_EffectFileName = (iSlash >= 0) ? strPath.Substring(iSlash + 1) : strPath;
			m_EffectDic.Add(strID, pData);
		}
	}

	public void LoadTrailList(string txt)
	{
		foreach (Dictionary<string, string> pEntry in ReadEntries(txt))
		{
			TrailElement pTrail = new TrailElement();
			pTrail.strID = GetValue(pEntry, "ID");
			pTrail.strPath = GetValue(pEntry, "PATH");
			pTrail.fR = GetFloat(pEntry, "R");
			pTrail.fG = GetFloat(pEntry, "G");
			pTrail.fB = GetFloat(pEntry, "B");
			pTrail.fA = GetFloat(pEntry, "A");
			if (pTrail.strID != string.Empty)
			{
				m_TrailDic[pTrail.strID] = pTrail;
			}
		}
	}

	public void LoadProjectileCurve(string txt)
	{
		foreach (Dictionary<string, string> pEntry in ReadEntries(txt))
		{
			string strID = GetValue(pEntry, "ID");
			if (strID == string.Empty)
			{
				continue;
			}
			ProjectileBezierCurveElement pCurve;
			if (!m_CurveDic.TryGetValue(strID, out pCurve))
			{
				pCurve = new ProjectileBezierCurveElement();
				m_CurveDic.Add(strID, pCurve);
			}
			pCurve.m_CurveList.Add(new Vector3(GetFloat(pEntry, "X"), GetFloat(pEntry, "Y"), GetFloat(pEntry, "Z")));
		}
	}

	/// <summary>
	/// Loads the effects every scene uses (the result fireworks and the battle's aim rings).
	/// </summary>
	public void MakeFirstEffect()
	{
		GetEffectData("MAIN_RESULT_FIREWORK");
		GetEffectData("SKILL_DIRECTION_RING");
	}

	public TrailElement GetTrail(string strID)
	{
		TrailElement pTrail;
		if (strID != null && m_TrailDic.TryGetValue(strID, out pTrail))
		{
			return pTrail;
		}
		return null;
	}

	/// <summary>
	/// Returns the effect entry with its prefab loaded, marking it used; null for an unknown id.
	/// </summary>
	public EffectData GetEffectData(string strID)
	{
		EffectData pData;
		if (string.IsNullOrEmpty(strID) || !m_EffectDic.TryGetValue(strID, out pData))
		{
			return null;
		}
		pData.m_bAccess = true;
		if (!pData.m_bLoad || pData.m_pEffectData == null)
		{
			pData.m_pEffectData = Resources.Load(pData.m_StrFile, typeof(GameObject)) as GameObject;
			pData.m_bLoad = (pData.m_pEffectData != null);
		}
		return pData;
	}

	public EffectElement PlayEffect(string strID, Vector3 vPos)
	{
		return PlayEffect(strID, vPos, 0f, 1f);
	}

	/// <summary>
	/// Instantiates the effect at vPos, turned fRotY degrees and scaled by fScale. Null when the
	/// effect is unknown or has no prefab.
	/// </summary>
	public EffectElement PlayEffect(string strID, Vector3 vPos, float fRotY, float fScale)
	{
		EffectData pData = GetEffectData(strID);
		if (pData == null || pData.m_pEffectData == null)
		{
			return null;
		}
		GameObject pObj = Object.Instantiate(pData.m_pEffectData);
		if (pObj == null)
		{
			return null;
		}
		EffectElement pElement = new EffectElement();
		pElement.m_pLinkData = pData;
		pElement.m_pEffectLink = pObj;
		pElement.m_bCreate = true;
		pElement.m_vPos = vPos;
		pElement.m_vRot = new Vector3(0f, fRotY, 0f);
		pElement.m_fScale = fScale;
		pObj.transform.position = vPos;
		pObj.transform.eulerAngles = pElement.m_vRot;
		pObj.transform.localScale = new Vector3(fScale, fScale, fScale);
		m_PlayEffects.Add(pElement);
		return pElement;
	}

	public void DestroyEffect(EffectElement pElement)
	{
		if (pElement == null)
		{
			return;
		}
		if (pElement.m_pEffectLink != null)
		{
			Object.Destroy(pElement.m_pEffectLink);
			pElement.m_pEffectLink = null;
		}
		pElement.m_bCreate = false;
		m_PlayEffects.Remove(pElement);
	}

	/// <summary>
	/// Makes the effect follow pTrans, keeping its current offset as local position.
	/// </summary>
	public void SetEffectAttachTrans(EffectElement pElement, Transform pTrans)
	{
		if (pElement == null || pElement.m_pEffectLink == null)
		{
			return;
		}
		pElement.m_bLinfEffect = (pTrans != null);
		pElement.m_pRefTransForm = pTrans;
		pElement.m_pEffectLink.transform.parent = pTrans;
		pElement.m_pEffectLink.transform.localPosition = pElement.m_vRefOffset;
	}

	public void SetEffectInfo(EffectElement pElement, Vector3 vPos, Vector3 vRot, Vector3 vScale)
	{
		if (pElement == null || pElement.m_pEffectLink == null)
		{
			return;
		}
		pElement.m_vPos = vPos;
		pElement.m_vRot = vRot;
		pElement.m_fScale = vScale.x;
		pElement.m_pEffectLink.transform.localPosition = vPos;
		pElement.m_pEffectLink.transform.localEulerAngles = vRot;
		pElement.m_pEffectLink.transform.localScale = vScale;
	}

	/// <summary>
	/// Starts a load pass: nothing counts as used until it is requested again.
	/// </summary>
	public void SetLoadFlagAllDisable()
	{
		foreach (EffectData pData in m_EffectDic.Values)
		{
			pData.m_bAccess = false;
		}
	}

	/// <summary>
	/// Releases the prefabs of effects not requested since the last SetLoadFlagAllDisable.
	/// </summary>
	public void DeleteEffectNoneUse()
	{
		foreach (EffectData pData in m_EffectDic.Values)
		{
			if (!pData.m_bAccess && pData.m_bLoad)
			{
				pData.m_pEffectData = null;
				pData.m_bLoad = false;
			}
		}
	}
}
