/*
 * Binds the option checkboxes to the sound manager and to the data manager's alarm flags. Create
 * finds the four boxes, and Refresh sets them from the stored values while m_bInit is cleared, so
 * OnActivate ignores any change during that step. After that, each toggle updates its setting and
 * saves the options. Logout asks for confirmation through a popup, which hands the answer to
 * OnLogout.
 */
using UnityEngine;

/// <summary>
/// Settings: sound ("BGMCheck", "EffectCheck"), push alarms ("AlarmCheck", "BattleAlarmCheck"),
/// language ("LanguageButton" opens LanguageUI), credits ("CreditButton"), logout
/// ("LogoutButton", after a confirm) and "CloseButton". Every change is saved with the game
/// options; the push alarm flag also goes to the server.
/// </summary>
public class OptionUI : UIBase
{
	protected UICheckbox m_pBGMCheck = null;
	protected UICheckbox m_pEffectCheck = null;
	protected UICheckbox m_pAlarmCheck = null;
	protected UICheckbox m_pBattleAlarmCheck = null;
	protected bool m_bInit = false;

	public OptionUI()
	{
	}

	public override void Create()
	{
		base.Create();
		if (m_pParent == null)
		{
			return;
		}
		UICheckbox[] pChecks = m_pParent.GetComponentsInChildren<UICheckbox>(true);
		for (int i = 0; i < pChecks.Length; i++)
		{
			switch (pChecks[i].name)
			{
			case "BGMCheck": m_pBGMCheck = pChecks[i]; break;
			case "EffectCheck": m_pEffectCheck = pChecks[i]; break;
			case "AlarmCheck": m_pAlarmCheck = pChecks[i]; break;
			case "BattleAlarmCheck": m_pBattleAlarmCheck = pChecks[i]; break;
			}
		}
		Refresh();
	}

	protected void Refresh()
	{
		// Any OnActivate raised while the boxes are set here is dropped, so loading the values
		// neither saves them nor sends them to the server.
		m_bInit = false;
		if (m_pBGMCheck != null)
		{
			m_pBGMCheck.isChecked = SoundManager.Instance().IsBgmEnable();
		}
		if (m_pEffectCheck != null)
		{
			m_pEffectCheck.isChecked = SoundManager.Instance().IsEffectEnable();
		}
		if (m_pAlarmCheck != null)
		{
			m_pAlarmCheck.isChecked = DataManager.Instance().m_bAlaram;
		}
		if (m_pBattleAlarmCheck != null)
		{
			m_pBattleAlarmCheck.isChecked = DataManager.Instance().m_bBattleAlaram;
		}
		m_bInit = true;
	}

	public override void OnActivate(GameObject gs)
	{
		if (gs == null || m_bInit == false)
		{
			return;
		}
		UICheckbox pCheck = gs.GetComponent<UICheckbox>();
		if (pCheck == null)
		{
			return;
		}
		switch (gs.name)
		{
		case "BGMCheck":
			SoundManager.Instance().SetBGMEnalbe(pCheck.isChecked);
			break;
		case "EffectCheck":
			SoundManager.Instance().SetEffectEnalbe(pCheck.isChecked);
			break;
		case "AlarmCheck":
			DataManager.Instance().m_bAlaram = pCheck.isChecked;
			// Only this flag goes to the server, as 1 for on and 0 for off.
			JCNetworkManager.Instance.SendGameOptionReq(pCheck.isChecked ? 1 : 0);
			break;
		case "BattleAlarmCheck":
			DataManager.Instance().m_bBattleAlaram = pCheck.isChecked;
			break;
		// Any other object returns before the save, so only the four boxes write options.
		default:
			return;
		}
		DataManager.Instance().SaveMyGameOption();
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null)
		{
			return;
		}
		switch (gs.name)
		{
		case "CloseButton":
			CloseUI();
			break;
		case "LanguageButton":
			UIManager.Instance().AddUI("LanguageUI");
			break;
		case "CreditButton":
			UIManager.Instance().AddUI("CreditUI");
			break;
		case "LogoutButton":
			UIManager.Instance().OpenPopup(OnLogout, null, DataManager.Instance().GetGameText("Logout"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
			break;
		}
	}

	public void OnLogout(bool bOK)
	{
		if (!bOK)
		{
			return;
		}
		// The logout flag is set before the scene switch, so it is already in place when the next
		// scene starts.
		LineManager.Instance().Logout(null);
		LoginScene.m_bLogout = true;
		SceneManager.ChangeCIScene();
	}

	public override bool CloseUI()
	{
		// The panel is removed at once and the lobby shown again; false is returned.
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		LobbyUI pLobby = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
		if (pLobby != null)
		{
			pLobby.SetActive(true);
		}
		return false;
	}
}
