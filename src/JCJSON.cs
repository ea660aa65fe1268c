/*
 * Wraps a LitJson document: Parse stores the parsed tree, and Find reads a top-level key back as
 * text.
 */
using UnityEngine;
using LitJson;
using System;

public class JCJson
{
	JsonData m_Data = null;
	
	public JCJson()
	{
	}
	
	public void Parse(string text)
	{
		// Clearing first means a failed parse leaves no earlier document behind, so Find then
		// returns empty strings.
		m_Data = null;
		
		try
		{
			m_Data = JsonMapper.ToObject(text);
		}
		catch(System.Exception e)
		{
			MonoBehaviour.print("parsing fail:-:" + text);
			MonoBehaviour.print(e.Message);
		}
	}
	
	/// <summary>
	/// Returns an empty string when nothing is parsed, the lookup throws or the value is missing.
	/// String values come back unchanged and int values as digits, so a key holding 7 gives "7";
	/// other value kinds, such as doubles or nested objects, also give an empty string.
	/// </summary>
	public string Find(string key)
	{
		string value = string.Empty;
		
		if(m_Data == null)
		{
			return value;
		}
		
		JsonData json = null;
		
		try
		{
			json = m_Data[key];
		}
		catch
		{
			return value;
		}
		
		if(json == null)
		{
			return value;
		}
		
		if(json.IsString)
		{
			value = json.ToString();
		}
		else if(json.IsInt)
		{
			int nValue = (int)json;
			value = nValue.ToString();
		}
		
		return value;
	}
}
