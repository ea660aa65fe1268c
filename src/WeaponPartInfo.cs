using UnityEngine;

/// <summary>
/// Weapon part: a model attached to a bone of the unit (m_AttachBiped) at a scale.
/// </summary>
public class WeaponPartInfo : PartInfo
{
	public eWeaponType	m_eWeaponType;
	public float		m_fScale		= 1.0f;
	public string		m_AttachBiped	= string.Empty;
	public Transform	m_parentTrans	= null;
}
