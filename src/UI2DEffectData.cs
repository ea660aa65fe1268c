using UnityEngine;

/// <summary>
/// One entry of the 2D effect list (2deffectlist.txt): its id, prefab path, whether the prefab
/// has a language variant (iLocal 1), and the loaded prefab once it is there.
/// </summary>
public class UI2DEffectData
{
	public string strID = string.Empty;
	public string strPath = string.Empty;
	public int iLocal = 0;
	public GameObject m_pObj = null;
	public bool m_bLoad = false;
	public bool m_bAccess = false;
}
