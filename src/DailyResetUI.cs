using UnityEngine;

/// <summary>
/// Notice that the day has turned over and the daily contents were reset ("TextLabel").
/// "OkButton"/"PopupOKButton"/"CloseButton" closes it.
/// </summary>
public class DailyResetUI : UIBase
{
	protected UILabel m_pTextLabel = null;

	public DailyResetUI()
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
			if (pLabels[i].name == "TextLabel")
			{
				m_pTextLabel = pLabels[i];
				m_pTextLabel.text = DataManager.Instance().GetGameText("DailyReset");
			}
		}
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null)
		{
			return;
		}
		if (gs.name == "OkButton" || gs.name == "PopupOKButton" || gs.name == "CloseButton")
		{
			CloseUI();
		}
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		return false;
	}
}
