using UnityEngine;

/// <summary>
/// One part of a unit model (skinned mesh linked to the biped): its loaded source, the instance
/// in the scene and its original shader.
/// </summary>
public class PartInfo
{
	public eModelPartType	m_ePartType;
	public string			m_ModelName		= string.Empty;
	public ModelLoadData	m_pLinkData		= null;		// 로드된 원본 데이터
	public GameObject		m_pLinkModel	= null;		// 원본 모델
	public GameObject		m_pSkinModel	= null;		// 본에 붙인 모델
	public string			m_OriginShader	= string.Empty;
	public bool				m_bLoadModel	= false;
	public bool				m_bWidthAlpha	= false;	// 알파 쉐이더 ("_a")
}
