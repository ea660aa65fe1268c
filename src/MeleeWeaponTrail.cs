using UnityEngine;

/// <summary>
/// Draws a weapon's swing trail between two markers (_base, _tip) while Emit is on, in the colour of
/// its trail entry.
/// </summary>
public class MeleeWeaponTrail : MonoBehaviour
{
	public Transform _base;
	public Transform _tip;
	public bool Emit = true;

	protected Color m_TrailColor = Color.white;
	protected string m_strMaterialPath = string.Empty;

	public void SetWeaponTrailEffect(TrailElement pElement)
	{
		if (pElement == null)
		{
			return;
		}
		m_TrailColor = new Color(pElement.fR, pElement.fG, pElement.fB, pElement.fA);
		m_strMaterialPath = pElement.strPath;
	}
}
