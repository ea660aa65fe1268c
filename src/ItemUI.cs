using UnityEngine;

/// <summary>
/// Item information panel, opened by its panel id only (nothing hands it an item).
/// "CloseButton" closes it.
/// </summary>
public class ItemUI : UIBase
{
	public ItemUI()
	{
	}

	public override void OnClick(GameObject gs)
	{
		if (gs != null && gs.name == "CloseButton")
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
