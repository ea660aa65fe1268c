using UnityEngine;

/// <summary>
/// Fades the widgets under its object in when it is enabled. m_iType 0 is a plain fade; any
/// other type also holds input (UIManager.IsInputPossible) until the fade is completed.
/// </summary>
public class UIFade : MonoBehaviour
{
	public int m_iType = 0;
	public float m_fDuration = 0.3f;

	protected float m_fTime = 0.0f;
	protected bool m_bCompleted = false;

	void OnEnable()
	{
		m_fTime = 0.0f;
		m_bCompleted = false;
		SetAlpha(0.0f);
	}

	void Update()
	{
		if (m_bCompleted)
		{
			return;
		}
		m_fTime += Time.deltaTime;
		if (m_fDuration <= 0.0f || m_fTime >= m_fDuration)
		{
			SetCompleted();
			return;
		}
		SetAlpha(m_fTime / m_fDuration);
	}

	protected void SetAlpha(float fAlpha)
	{
		UIWidget[] pWidgets = GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < pWidgets.Length; i++)
		{
			Color c = pWidgets[i].color;
			pWidgets[i].color = new Color(c.r, c.g, c.b, fAlpha);
		}
	}

	public bool IsCompleted()
	{
		return m_bCompleted;
	}

	public void SetCompleted()
	{
		m_bCompleted = true;
		SetAlpha(1.0f);
	}
}
