/*
 * Per-entry lobby UI state. SetEnabled switches the children named after m_ObjTop with the "_able"
 * and "_disable" suffixes to opposite states.
 */
using UnityEngine;

public struct LobbyOpenUIInfo
{
	public short m_RecvNetworkState;
	
	public UI2DEffect	m_pNewEffect;
	public UISprite		m_pNewSprite;
	public GameObject m_ObjTop;
	public GameObject m_ObjRoot;
	public Collider m_ObjColider;
	public Vector3 m_ObjScale;
	public GameObject m_NameUI;
	public bool m_bObjRootActive;
	public bool m_bAbleType;
	public bool m_bWaitUI;
	public float m_fStartWaitTime;
	
	/// <summary>
	/// Init clears m_bAbleType, so SetEnabled does nothing until it is set true again. m_ObjTop,
	/// m_ObjScale and m_fStartWaitTime are left unchanged.
	/// </summary>
	public void Init()
	{
		m_RecvNetworkState = 10;
		m_pNewEffect = null;
		m_pNewSprite = null;
		m_NameUI = null;
		m_ObjRoot = null;
		m_ObjColider = null;
		m_bWaitUI = false;
		m_bObjRootActive = false;
		m_bAbleType = false;
	}

	public void SetEnabled(bool bEnabled)
	{
		if(m_bAbleType == false)
			return;
		
		Transform[] objs = m_ObjTop.GetComponentsInChildren<Transform>(true);
		for(int i=0; i<objs.Length; i++)
		{
			//! mission_able, mission_disable
			if(objs[i].gameObject.name == m_ObjTop.name + "_able")
			{
				objs[i].gameObject.SetActive(bEnabled);
			}
			else if(objs[i].gameObject.name == m_ObjTop.name + "_disable")
			{
				objs[i].gameObject.SetActive(!bEnabled);
			}
		}
	}
}
