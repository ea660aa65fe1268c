using UnityEngine;

/// <summary>
/// A ship on voyage, shown as a copy of the area's ship button: its remaining time, and a
/// completion effect once the voyage is over.
/// </summary>
public class ExploreUIShopSlot
{
	public UIButton		m_pShipButton		= null;
	public MyShipData	m_ProbeShipDesc		= null;
	public UI2DEffect	m_pCompleteEffect	= null;

	protected UILabel	m_pTimeLabel		= null;
	protected bool		m_bEffectOn			= true;

	/// <summary>
	/// Makes this slot's button as a copy of the template, beside it under the same parent.
	/// </summary>
	public void Copy(UIButton pTemplate, int iIndex)
	{
		if (pTemplate == null)
			return;

		GameObject pObj = Object.Instantiate(pTemplate.gameObject);
		if (pObj == null)
			return;

		pObj.name = pTemplate.gameObject.name + (iIndex + 1);
		pObj.transform.parent = pTemplate.transform.parent;
		pObj.transform.localPosition = pTemplate.transform.localPosition;
		pObj.transform.localScale = pTemplate.transform.localScale;

		m_pShipButton = pObj.GetComponent<UIButton>();

		UILabel[] pLabels = pObj.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "TimeLabel")
			{
				m_pTimeLabel = pLabels[i];
			}
		}
	}

	public void SetActive(bool bActive)
	{
		if (m_pShipButton != null)
			m_pShipButton.gameObject.SetActive(bActive);

		if (bActive == false && m_pCompleteEffect != null)
		{
			UIManager.Instance().Destroy2DEffect(m_pCompleteEffect);
			m_pCompleteEffect = null;
		}
	}

	public void SettingData(MyShipData pShip)
	{
		m_ProbeShipDesc = pShip;
		Updata();
	}

	/// <summary>
	/// Time left until the ship comes back (0 when it is back).
	/// </summary>
	public long GetTime()
	{
		if (m_ProbeShipDesc == null)
			return 0;

		long lRemain = DataManager.Instance().GetRemainTime(m_ProbeShipDesc.m_VoyageFinishTime);
		return lRemain > 0 ? lRemain : 0;
	}

	/// <summary>
	/// Per frame: shows the remaining time, and the completion effect once the voyage is over.
	/// </summary>
	public void Updata()
	{
		if (m_ProbeShipDesc == null || m_pShipButton == null || !m_pShipButton.gameObject.activeSelf)
			return;

		long lRemain = GetTime();
		if (m_pTimeLabel != null)
		{
			m_pTimeLabel.text = lRemain > 0 ? DataManager.Instance().GetRemainTimeString(m_ProbeShipDesc.m_VoyageFinishTime) : string.Empty;
		}

		if (lRemain <= 0 && m_pCompleteEffect == null)
		{
			m_pCompleteEffect = UIManager.Instance().Create2DEffect("UI_Explore_Complete", true);
			if (m_pCompleteEffect != null)
			{
				m_pCompleteEffect.m_pParent = m_pShipButton.gameObject;
			}
		}

		if (m_pCompleteEffect != null && m_pCompleteEffect.m_pEffect != null)
		{
			m_pCompleteEffect.m_pEffect.SetActive(m_bEffectOn);
		}
	}

	public void EffectOnOff(bool bOn)
	{
		m_bEffectOn = bOn;
		if (m_pCompleteEffect != null && m_pCompleteEffect.m_pEffect != null)
		{
			m_pCompleteEffect.m_pEffect.SetActive(bOn);
		}
	}
}
