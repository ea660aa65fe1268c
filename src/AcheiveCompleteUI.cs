using UnityEngine;

/// <summary>
/// Achievement toast: the finished achievement's title and description, shown for a few seconds
/// over any screen, then it removes itself (a tap closes it sooner).
/// </summary>
public class AcheiveCompleteUI : UIBase
{
	protected const float SHOW_TIME = 3.0f;
	protected float m_fTime = 0.0f;
	protected UILabel m_pTitleLabel = null;
	protected UILabel m_pDescLabel = null;

	public AcheiveCompleteUI()
	{
	}

	public override void Create()
	{
		base.Create();
		if (m_pParent == null)
		{
			return;
		}
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "TitleLabel")
			{
				m_pTitleLabel = pLabels[i];
			}
			else if (pLabels[i].name == "DescriptionLabel")
			{
				m_pDescLabel = pLabels[i];
			}
		}
	}

	public void SetAchievementData(AchievementData pData)
	{
		m_fTime = SHOW_TIME;
		if (pData == null)
		{
			return;
		}
		if (m_pTitleLabel != null)
		{
			m_pTitleLabel.text = pData.Title;
		}
		if (m_pDescLabel != null)
		{
			m_pDescLabel.text = pData.Description;
		}
	}

	public override bool Update()
	{
		if (m_fTime > 0.0f)
		{
			m_fTime -= Time.deltaTime;
			if (m_fTime <= 0.0f)
			{
				UIManager.Instance().RemoveUI(m_strUIPanelName);
				return false;
			}
		}
		return true;
	}

	public override void OnClick(GameObject gs)
	{
		m_fTime = 0.0001f;
	}
}
