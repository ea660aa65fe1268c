using UnityEngine;

/// <summary>
/// Component on a UI effect object; SetMaskAlpha sets the alpha of the mask it draws.
/// </summary>
public class FxBase : MonoBehaviour
{
	public float m_fMaskAlpha = 1f;

	public void SetMaskAlpha(float fAlpha)
	{
		m_fMaskAlpha = fAlpha;
		UIWidget[] pWidgets = GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < pWidgets.Length; ++i)
		{
			pWidgets[i].alpha = fAlpha;
		}
	}
}
