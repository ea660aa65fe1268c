using UnityEngine;

/// <summary>
/// A 2D effect made by UIManager.Create2DEffect: the instance (null until its prefab is loaded),
/// the list entry it comes from, and where it goes once it appears.
/// </summary>
public class UI2DEffect
{
	public GameObject m_pEffect = null;
	public UI2DEffectData m_pLinkEffect = null;
	public float m_fCreateTime = 0.0f;
	public string m_strName = string.Empty;
	public bool m_bIsLoop = false;
	public Vector3 m_vPos = Vector3.zero;
	public Vector3 m_vScale = Vector3.one;
	public GameObject m_pParent = null;
}
