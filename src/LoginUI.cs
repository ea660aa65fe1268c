using UnityEngine;

/// <summary>
/// Login screen after the patch: shows the chosen game server ("ServerLabel"), lets the player
/// pick another one ("ServerButton" opens ServerSelUI), sign in with LINE ("LineLoginButton") or
/// start as guest ("StartButton"). Starting hands the account and access tokens to the game socket
/// and connects (JCNetworkManager.SendPlayerLoginReq); OnLogin receives the login result and
/// LoginScene moves on once IsLoginSucces is true.
/// </summary>
public class LoginUI : UIBase
{
	protected UILabel m_pServerLabel = null;
	protected UIButton m_pStartButton = null;
	protected UIButton m_pLineLoginButton = null;
	protected UIButton m_pServerButton = null;

	protected bool m_bLoginSuccess = false;
	protected bool m_bLoginWait = false;
	protected string m_strAccessToken = string.Empty;

	public LoginUI()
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
			if (pLabels[i].name == "ServerLabel")
			{
				m_pServerLabel = pLabels[i];
			}
		}

		UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < pButtons.Length; i++)
		{
			switch (pButtons[i].name)
			{
			case "StartButton":
				m_pStartButton = pButtons[i];
				break;
			case "LineLoginButton":
				m_pLineLoginButton = pButtons[i];
				break;
			case "ServerButton":
				m_pServerButton = pButtons[i];
				break;
			}
		}

		// The default server (the player's last one, else the recommended one) is chosen at once.
		ConnectServerInfo pServer = DataManager.Instance().GetDefSelectServer();
		if (pServer != null)
		{
			JCNetworkManager.Instance.SelectServer(pServer);
		}
		ChangeServerLabel();

		LineManager pLine = LineManager.Instance();
		SetStartUI(pLine != null ? pLine.m_sAccessToken : string.Empty);
	}

	public void ChangeServerLabel()
	{
		if (m_pServerLabel == null)
		{
			return;
		}
		ConnectServerInfo pInfo = DataManager.Instance().GetMyInfo();
		m_pServerLabel.text = (pInfo != null && pInfo.strName != null) ? pInfo.strName : string.Empty;
	}

	/// <summary>
	/// With an access token the player can start; without one only the LINE sign-in is offered.
	/// </summary>
	public void SetStartUI(string strAccessToken)
	{
		m_strAccessToken = (strAccessToken != null) ? strAccessToken : string.Empty;
		bool bToken = !string.IsNullOrEmpty(m_strAccessToken);
		SetActive(m_pStartButton, bToken);
		LineManager pLine = LineManager.Instance();
		SetActive(m_pLineLoginButton, pLine == null || !pLine.m_bIsLine);
	}

	public bool IsLoginSucces()
	{
		return m_bLoginSuccess;
	}

	/// <summary>
	/// Result of the game login; code 10 is a login given up on the reconnect popup, which puts the
	/// screen back to its start state.
	/// </summary>
	public void OnLogin(short sError)
	{
		m_bLoginWait = false;
		if (sError == 0)
		{
			m_bLoginSuccess = true;
			return;
		}
		m_bLoginSuccess = false;
		LineManager pLine = LineManager.Instance();
		SetStartUI(pLine != null ? pLine.m_sAccessToken : m_strAccessToken);
	}

	protected void StartLogin()
	{
		if (m_bLoginWait || string.IsNullOrEmpty(m_strAccessToken))
		{
			return;
		}
		m_bLoginWait = true;
		JCNetworkManager.Instance.SetAccountToken(m_strAccessToken);
		JCNetworkManager.Instance.SetAccessToken(m_strAccessToken);
		JCLoginNetworkManager.Instance.SetAccountToken(m_strAccessToken);
		JCNetworkManager.Instance.SendPlayerLoginReq();
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null || m_bLoginWait)
		{
			return;
		}
		switch (gs.name)
		{
		case "StartButton":
			StartLogin();
			break;
		case "LineLoginButton":
			LineManager.Instance().LeadLineLogin();
			SetStartUI(LineManager.Instance().m_sAccessToken);
			break;
		case "ServerButton":
			UIManager.Instance().AddUI("ServerSelUI");
			break;
		}
	}

	public override bool Update()
	{
		return true;
	}
}
