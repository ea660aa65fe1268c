using UnityEngine;

/// <summary>
/// Language choice: one button per language ("KoreanButton", "EnglishButton", "JapaneseButton",
/// "TaiwanButton", "ThaiButton"). The choice is saved with the game options, the fonts and texts
/// are reloaded and every open label is localised again; "CloseButton" closes.
/// </summary>
public class LanguageUI : UIBase
{
	public LanguageUI()
	{
	}

	protected static ELanguageType GetLanguage(string strButton)
	{
		switch (strButton)
		{
		case "KoreanButton": return ELanguageType.ELanguageType_Korea;
		case "EnglishButton": return ELanguageType.ELanguageType_English;
		case "JapaneseButton": return ELanguageType.ELanguageType_Japan;
		case "TaiwanButton": return ELanguageType.ELanguageType_Taiwan;
		case "ThaiButton": return ELanguageType.ELanguageType_Thailand;
		}
		return ELanguageType.ELanguageType_None;
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null)
		{
			return;
		}
		if (gs.name == "CloseButton")
		{
			CloseUI();
			return;
		}
		ELanguageType eType = GetLanguage(gs.name);
		if (eType == ELanguageType.ELanguageType_None)
		{
			return;
		}
		if (eType == DataManager.Instance().m_eLanguageType)
		{
			CloseUI();
			return;
		}
		DataManager.Instance().m_eLanguageType = eType;
		DataManager.Instance().SetLanguageCode();
		DataManager.Instance().SaveMyGameOption();
		DataManager.Instance().ReReadGameText();
		UIManager.Instance().ChangeFont();
		UIManager.Instance().ReLocalizeUI();
		CloseUI();
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		return false;
	}
}
