using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// The events of one animation clip, kept in time order. Read from the model folder's
/// "&lt;clip&gt;.xml" (&lt;AEventInfo&gt;&lt;Ev Type Time P1 P2 P3 P4/&gt;), the file the tool screen writes.
/// </summary>
public class AniEventInfo
{
	public static int MAXANIEVENT = 20;

	protected List<EventParam> m_Events = new List<EventParam>();

	public int GetEventCount()
	{
		return m_Events.Count;
	}

	public EventParam GetEventAni(int iIndex)
	{
		if (iIndex < 0 || iIndex >= m_Events.Count)
		{
			return null;
		}
		return m_Events[iIndex];
	}

	/// <summary>
	/// Adds an empty event at fTime and returns its index, or -1 when the list is full.
	/// </summary>
	public int AddEvent(float fTime)
	{
		if (m_Events.Count >= MAXANIEVENT)
		{
			return -1;
		}
		EventParam pParam = new EventParam();
		pParam.m_fTime = fTime;
		m_Events.Add(pParam);
		return m_Events.Count - 1;
	}

	public void RemoveAniEvent(int iIndex)
	{
		if (iIndex < 0 || iIndex >= m_Events.Count)
		{
			return;
		}
		m_Events.RemoveAt(iIndex);
	}

	public void Load(ModelInfo pModel, string strAniName)
	{
		m_Events.Clear();
		if (pModel == null || string.IsNullOrEmpty(strAniName))
		{
			return;
		}

		TextAsset pText = Resources.Load(pModel.GetFolder() + strAniName, typeof(TextAsset)) as TextAsset;
		if (pText == null || string.IsNullOrEmpty(pText.text))
		{
			return;
		}

		XmlDocument xml = new XmlDocument();
		try
		{
			xml.Load(new StringReader(pText.text));
		}
		catch (XmlException)
		{
			return;
		}

		XmlNodeList pNodes = xml.DocumentElement.SelectNodes("Ev");
		foreach (XmlNode pNode in pNodes)
		{
			if (m_Events.Count >= MAXANIEVENT)
			{
				break;
			}
			EventParam pParam = new EventParam();
			string strType = GetAttribute(pNode, "Type");
			for (int i = 0; i < AniEventManager.EventNames.Length; ++i)
			{
				if (AniEventManager.EventNames[i] == strType)
				{
					pParam.m_eEventType = (eAniEventType)i;
					break;
				}
			}
			float.TryParse(GetAttribute(pNode, "Time"), NumberStyles.Float, CultureInfo.InvariantCulture, out pParam.m_fTime);
			pParam.m_StrParam = GetAttribute(pNode, "P1");
			pParam.m_StrParam2 = GetAttribute(pNode, "P2");
			pParam.m_StrParam3 = GetAttribute(pNode, "P3");
			pParam.m_StrParam4 = GetAttribute(pNode, "P4");
			m_Events.Add(pParam);
		}
		m_Events.Sort((a, b) => a.m_fTime.CompareTo(b.m_fTime));
	}

	private static string GetAttribute(XmlNode pNode, string strName)
	{
		if (pNode.Attributes == null || pNode.Attributes[strName] == null)
		{
			return string.Empty;
		}
		return pNode.Attributes[strName].Value;
	}
}
