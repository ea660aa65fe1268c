using UnityEngine;

/// <summary>
/// Speech bubble of a shop keeper. The bubble is the "SpeechBox" child of the screen with its
/// "SpeechLabel"; SetSpeech shows the line for the situation for a few seconds, Updata hides it
/// again.
/// </summary>
public class SpeechBoxUI
{
	public enum ESPEECH
	{
		E_INN,		// 입장
		E_CLICK,	// 터치
		E_BUY,		// 구매
		E_READY,	// 준비 완료
	}

	public const float SHOW_TIME = 3.0f;

	protected GameObject	m_pSpeechBox	= null;
	protected UILabel		m_pSpeechLabel	= null;
	protected float			m_fHideTime		= 0.0f;

	public SpeechBoxUI(GameObject pParent)
	{
		if (pParent == null)
			return;

		Transform[] pTrans = pParent.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pTrans.Length; i++)
		{
			if (pTrans[i].name == "SpeechBox")
			{
				m_pSpeechBox = pTrans[i].gameObject;
				break;
			}
		}

		if (m_pSpeechBox != null)
		{
			UILabel[] pLabels = m_pSpeechBox.GetComponentsInChildren<UILabel>(true);
			for (int i = 0; i < pLabels.Length; i++)
			{
				if (pLabels[i].name == "SpeechLabel")
				{
					m_pSpeechLabel = pLabels[i];
					break;
				}
			}
			m_pSpeechBox.SetActive(false);
		}
	}

	/// <summary>
	/// Game text key of a situation's line, e.g. "Speech_Click".
	/// </summary>
	public static string GetSpeechKey(ESPEECH eSpeech)
	{
		switch (eSpeech)
		{
		case ESPEECH.E_INN:		return "Speech_Inn";
		case ESPEECH.E_CLICK:	return "Speech_Click";
		case ESPEECH.E_BUY:		return "Speech_Buy";
		case ESPEECH.E_READY:	return "Speech_Ready";
		}
		return string.Empty;
	}

	public void SetSpeech(ESPEECH eSpeech)
	{
		if (m_pSpeechBox == null)
			return;

		string sText = DataManager.Instance().GetGameText(GetSpeechKey(eSpeech));
		if (string.IsNullOrEmpty(sText))
			return;

		if (m_pSpeechLabel != null)
			m_pSpeechLabel.text = sText;

		m_pSpeechBox.SetActive(true);
		m_fHideTime = Time.realtimeSinceStartup + SHOW_TIME;
	}

	public void Updata()
	{
		if (m_pSpeechBox == null || !m_pSpeechBox.activeSelf)
			return;

		if (Time.realtimeSinceStartup >= m_fHideTime)
			m_pSpeechBox.SetActive(false);
	}

	public void Release()
	{
		if (m_pSpeechBox != null)
			m_pSpeechBox.SetActive(false);

		m_pSpeechBox = null;
		m_pSpeechLabel = null;
	}
}
