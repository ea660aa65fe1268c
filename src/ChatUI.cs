/*
 * Runs the chat window: Create binds the normal and guild input boxes and the channel button, and
 * OnSubmit strips markup from typed text and sends it to the network manager. AddChatInfo formats
 * incoming messages by type and adds them to the panel chosen by the caller. Static anti-spam
 * state is shared by every instance: each send shifts a history of gaps and texts, and
 * RepeatChatSanctionTimeCheck can mute chat through SetSanctionTime. Update lifts the mute once
 * the penalty elapses. Closing is deferred: CloseUI or the close button start a frame countdown
 * that Update runs down before removing the window.
 */
using UnityEngine;
using System;
using System.Text;

public class ChatUI : UIBase
{
	public static float m_fMaxNoticeTime = 10.0f;
	public static float m_fMaxChatTime = 5.0f;

	public static string m_strNewNotice;
	public static string m_strNewChat;
	public static string m_strNewGuildChat;

	private const int REPEAT_SANCTION_NUM = 5;
	private const float REPEAT_SANCTION_TIME = 8.0f;
	private const float REPEAT_SANCTION_PENALTY = 60.0f;
	private const int OVERLAP_SANCTION_NUM = 3;
	private const float OVERLAP_SANCTION_PENALTY = 60.0f;

	public static int m_nChannel = 1;
	public ECHARTUI m_eCHARTUI;

	private int m_nRemoveCount;

	static bool m_bChatEnable = true;
	/// <summary>
	/// Gaps in seconds between recent sends, oldest first; the last slot accumulates frame time
	/// since the latest send and is shifted down on each send.
	/// </summary>
	static float[] m_fChatDelay = new float[REPEAT_SANCTION_NUM];
	/// <summary>
	/// Recent raw submitted texts; OnSubmit writes the new text into the last slot, and the check
	/// shifts the slots down and then empties the last one.
	/// </summary>
	static string[] m_fChatText = new string[OVERLAP_SANCTION_NUM];
	/// <summary>
	/// Length of the current mute in seconds, measured from m_fSanctionStartTime, which holds a
	/// Time.time value.
	/// </summary>
	static float m_fSanctionTime = 0.0f;
	static float m_fSanctionStartTime = 0.0f;
    static SANCTION_TYPE m_SanctionType;
	
	/// <summary>
	/// Indexed by casting ECHARTUI to int; SettingChaUIPanel only toggles the first two slots.
	/// </summary>
	public static ChatUIPanel[] m_pChaUIPanel = new ChatUIPanel[] {
 	   new ChatUIPanel(),
 	   new ChatUIPanel(),
 	   new ChatUIPanel(),
	};
	public static UIInput m_pChannelButton = null;
	/// <summary>
	/// Shared across instances and reassigned by each matching input that Create finds, so it holds
	/// the last one seen.
	/// </summary>
	public static UIInput m_pChatInput = null;

	public override void Create()
	{
		base.Create();
		// Without a parent nothing is bound, and the spam history is not seeded.
		if (m_pParent == null) return;

		// 일반, 길드 채팅방 입력박스
		Transform[] data = m_pParent.GetComponentsInChildren<Transform>(true);
		UIInput ChatInput = null;
		for (int i = 0; i < data.Length; ++i)
		{
			GameObject tObject = data[i].gameObject;
			if (tObject.name == "ChatPanel")
			{
				m_pChaUIPanel[(int)ECHARTUI.ENORMAL].Create(tObject, ECHARTUI.ENORMAL, out ChatInput);
				if (ChatInput != null)
				{
					m_pChatInput = ChatInput;
					ChatInput.onSubmit = this.OnSubmitNormal;
				}
			}
			else if (tObject.name == "GuildChatPanel")
			{
				m_pChaUIPanel[(int)ECHARTUI.EGUiLD].Create(tObject, ECHARTUI.EGUiLD, out ChatInput);
				if (ChatInput != null)
				{
					m_pChatInput = ChatInput;
					ChatInput.onSubmit = this.OnSubmitGuild;
				}
			}
		}

		// 길드 탭은 길드 가입 상태 일때만 표시
		UICheckbox[] tbutton = m_pParent.GetComponentsInChildren<UICheckbox>(true);
		foreach (UICheckbox tb in tbutton)
		{
			if (tb.name == "SortGuild")
			{
				// The guild tab is shown only when a guild exists and its name is non-empty.
				if (JCNetworkManager.Instance.m_pMyGuild != null && 
					!string.IsNullOrEmpty(JCNetworkManager.Instance.m_pMyGuild.m_GuildName))
				{
					tb.gameObject.SetActive(true);
				}
				else
				{
					tb.gameObject.SetActive(false);
				}
			}
		}

		// 공통 UI 설정
		UIInput[] baseHeader = m_pParent.GetComponentsInChildren<UIInput>(true);
		// The loop stops at ChannelButton, so a ChatInput that comes after it in the child order
		// is never assigned.
		for (int i = 0; i < baseHeader.Length; ++i)
		{
			if (baseHeader[i].name == "ChannelButton")
			{
				m_pChannelButton = baseHeader[i];
				m_pChannelButton.onSubmit = this.OnSubmitChannel;
				m_pChannelButton.text = "Ch. " + m_nChannel;
				break;
			}
			else if (baseHeader[i].name == "ChatInput")
			{
				m_pChatInput = baseHeader[i];
			}
		}

		// 기본 화면은 길드
		m_eCHARTUI = ECHARTUI.EGUiLD;
		// Seeds the newest gap with the full window so the first few sends after opening cannot sum
		// below the limit while the other slots are still zero.
		m_fChatDelay[REPEAT_SANCTION_NUM - 1] = REPEAT_SANCTION_TIME;
	}
	public static void ClearChatList(ECHARTUI eChat)
	{
		if (m_pChaUIPanel[(int)eChat] != null)
			m_pChaUIPanel[(int)eChat].Clear();
	}

	// 채널 변경
	public void OnSubmitChannel(string inputString)
	{
		// 채널 갱신 로직
		int nCh = 1;
		// The label reverts to the stored channel; m_nChannel itself changes only through
		// SetChannelChange.
		m_pChannelButton.text = "Ch. " + m_nChannel;

		if (Int32.TryParse(inputString, out nCh) == true)
		{
			// Clamps to 1..9999, so "0" requests channel 1 and "12000" requests 9999; non-numeric
			// input sends nothing.
			if (nCh > 9999)
				nCh = 9999;
			else if (nCh < 1)
				nCh = 1;
			JCNetworkManager.Instance.SendEnterChatChannelReq(null, (int)DataManager.Instance().m_eLanguageType, nCh);
		}
	}
	public static void SetChannelChange(int nChannel)
	{
		m_nChannel = nChannel;
		// The label is updated only once Create has bound the button, but the option save runs
		// either way.
		if (m_pChannelButton != null)
			m_pChannelButton.text = "Ch. " + nChannel;

		DataManager.Instance().SaveMyGameOption();
	}
	public void OnSubmitCommon(string inputString)
	{
	}
	// 색상 태그 제거
	static string GetPureChatMsg(string strText)
	{
		if (string.IsNullOrEmpty(strText))
			return string.Empty;

		// Line breaks become spaces so a message stays on one line.
		strText = strText.Replace("\r", " ");
		strText = strText.Replace("\n", " ");
		StringBuilder stringBuilder = new StringBuilder(strText.Length);
		int ignoreUntilIndex = 0;
		int matchLength = 0;
		string strOutput = string.Empty;
		for (ignoreUntilIndex = 0; ignoreUntilIndex < strText.Length; ++ignoreUntilIndex)
		{
			char ch = strText[ignoreUntilIndex];

			if (ch == '[')
			{
				// ParseSymbol returns the tag length, or 0 when the '[' starts no tag; for
				// "[ff0000]hi[-]" the output is "hi".
				matchLength = ChatUI.ParseSymbol(strText, ignoreUntilIndex);
				if (matchLength > 0)
				{
					// One less than the tag length because the for loop adds the final step.
					ignoreUntilIndex += matchLength - 1;
					continue;
				}
			}

			stringBuilder.Append(ch);
		}
		strOutput = stringBuilder.ToString();

		if (string.IsNullOrEmpty(strOutput))
		{
			return string.Empty;
		}
		return strOutput;
	}
	// 일반 대화 내용 입력
	public void OnSubmitNormal(string inputString)
	{
		OnSubmit(inputString, EChatType.EChatType_Talk);
	}
	// 길드 대화 내용 입력
	public void OnSubmitGuild(string inputString)
	{
		OnSubmit(inputString, EChatType.EChatType_Guild);
	}
	// 대화 입력, ChatType은 채팅인지, 길드 채팅인지 구분
	private void OnSubmit(string inputString , EChatType ChatType)
	{
		// Empty input returns before the input box is cleared.
		if (string.IsNullOrEmpty(inputString))
			return;

		// The stripped text is what gets sent, while the raw text feeds the repeat check.
		string str = GetPureChatMsg(inputString);
		OnSubmitCommon(inputString);

		// 인풋 채팅 입력
		if (m_bChatEnable)
		{
			if (!string.IsNullOrEmpty(inputString))
			{
				JCNetworkManager.Instance.SendChatReq(null, ChatType, str);
			}

			m_fChatText[OVERLAP_SANCTION_NUM-1] = inputString;
			RepeatChatSanctionTimeCheck();
		}
		else
		{
			// Remaining seconds are the penalty minus the whole seconds elapsed, at least 1; with
			// 60 s and 45.7 s elapsed this gives 15.
			int emptyTime = (int)(Time.time - m_fSanctionStartTime);
			emptyTime = (int)m_fSanctionTime - emptyTime;
			emptyTime = Mathf.Max(emptyTime, 1);
			string message = null;
			switch (m_SanctionType)
			{
			    case SANCTION_TYPE.REPEAT:
    				string strAlert = DataManager.Instance().GetGameText("Chat_Alert1");
		    		if (strAlert != null)
		    			message = "[FF5E00]" + string.Format(strAlert , emptyTime);
		            break;
			    case SANCTION_TYPE.OVERLAP:
    				string strAlert2 = DataManager.Instance().GetGameText("Chat_Alert2");
	    			if (strAlert2 != null)
	    				message = "[FF5E00]" + string.Format(strAlert2 , emptyTime);
		            break;
			    case SANCTION_TYPE.SYSTEM:
    				string strAlert3 = DataManager.Instance().GetGameText("Chat_Alert3");
	    			if (strAlert3 != null)
	    			{
	    				// This alert shows minutes: 150 s remaining gives 2, and anything under
	    				// 120 s gives 1.
	    				emptyTime = emptyTime / 60;
	    				emptyTime = Mathf.Max(emptyTime, 1);
	    				message = "[ff0000]" + string.Format(strAlert3, emptyTime);
	    			}
		            break;
			}

            if(message != null)
            {
                // The notice goes to the panel that matches the input used.
                if (ChatType == EChatType.EChatType_Talk)
                {
                    ChatUI.AddChatInfo(0, string.Empty, message, EChatType.EChatType_System, ECHARTUI.ENORMAL);
                }
                else
                {
                    ChatUI.AddChatInfo(0, string.Empty, message, EChatType.EChatType_System, ECHARTUI.EGUiLD);
                }
            }
		}
	
		// The box is cleared whether or not the message was sent.
		if (ChatType == EChatType.EChatType_Talk)
		{
			m_pChaUIPanel[(int)ECHARTUI.ENORMAL].m_pChatInput.text = string.Empty;
		}
		else
		{
			m_pChaUIPanel[(int)ECHARTUI.EGUiLD].m_pChatInput.text = string.Empty;
		}
	}
	// 채팅 화면 설정
	public void SettingChaUIPanel(ECHARTUI eUIPanel)
	{
		for (int i = 0; i < 2; ++i)
		{
			if (m_pChaUIPanel[i] == null)
				continue;

			if (eUIPanel == (ECHARTUI)i)
			{
				m_pChaUIPanel[i].m_pPanel.SetActive(true);
			}
			else
			{
				m_pChaUIPanel[i].m_pPanel.SetActive(false);
			}
		}

		// 채널은 일반 채팅만 표시
		if (eUIPanel == ECHARTUI.ENORMAL)
			ChatUI.m_pChannelButton.gameObject.SetActive(true);
		else
			ChatUI.m_pChannelButton.gameObject.SetActive(false);
		// The input stays visible on both tabs, and only the channel button depends on the tab.
		ChatUI.m_pChatInput.gameObject.SetActive(true);

		// 현재 활성화 UI 패널 저장
		m_eCHARTUI = eUIPanel;
	}
	public override void OnActivate(GameObject gs)
	{
		if (gs.name == "SortNormal")
		{
			SettingChaUIPanel(ECHARTUI.ENORMAL);
		}
		else if (gs.name == "SortGuild")
		{
			SettingChaUIPanel(ECHARTUI.EGUiLD);
		}
	}
	public override bool CloseUI()
	{
		// A second close during the countdown returns true without calling base.CloseUI again.
		if (m_nRemoveCount > 0)
		{
			// 이미 다른데서 UI닫기가 중복 호출되는 경우 무시한다
			return true;
		}

		{
			// UI는 5 프레임 이후에 제거한다
			m_nRemoveCount = 5;
		}

		return base.CloseUI();
	}
	public override void OnClick(GameObject gs)
	{
        // Clicks are ignored once removal is pending.
        if (m_nRemoveCount > 0)
        {
            return;
        }

		if (gs.name == "CloseButton")
		{
			// The close button only starts the countdown and does not call base.CloseUI.
			m_nRemoveCount = 5;
		}
		else if (gs.name == "ChannelButton")
		{
			// Shows the bare number so it can be edited, e.g. "3" instead of "Ch. 3".
			ChatUI.m_pChannelButton.text = string.Empty + m_nChannel;
		}
		else
		{
			// 다른 버튼 클릭
			ChatUI.m_pChaUIPanel[(int)m_eCHARTUI].ButtonCheck(gs);
		}
	}
	public override bool Update()
	{
		if (m_nRemoveCount > 0)
		{
			--m_nRemoveCount;
			// When the countdown reaches zero the window is removed and false is returned, so this
			// frame's panel update is skipped.
			if (m_nRemoveCount <= 0)
			{
				UIManager.Instance().RemoveUI("ChatUI");
				return false;
			}
		}

		if (m_pChaUIPanel[(int)m_eCHARTUI] != null)
			m_pChaUIPanel[(int)m_eCHARTUI].Update();

		// 채팅 사용 중지
		if (!m_bChatEnable)
		{
			float fDelayTime = Time.time - m_fSanctionStartTime;

			// A negative elapsed time also lifts the mute, so a Time.time value earlier than the
			// stored start cannot hold chat off.
			if (fDelayTime > m_fSanctionTime || fDelayTime < 0)
			{
				SetChatEnable(true);
				// Refilling every gap with 8 s makes the next sum 32, so the first sends after a
				// mute cannot trip the limit again.
				for (int i = 0; i < REPEAT_SANCTION_NUM; ++i)
				{
					m_fChatDelay[i] = REPEAT_SANCTION_TIME;
				}
				for (int i = 0; i < OVERLAP_SANCTION_NUM; ++i)
				{
					// Clearing the text history keeps messages sent before the mute from counting
					// toward the overlap check.
					m_fChatText[i] = string.Empty;
				}
			}
			
		}
		else
		{
			// Gap time accrues only while chat is enabled.
			m_fChatDelay[REPEAT_SANCTION_NUM - 1] += Time.deltaTime;
		}

		return true;
	}
	
	public static void AddChatInfo(int iLeaderID, string strName , string strChat, EChatType eType ,ECHARTUI eUI)
	{
		// Empty messages are dropped, including ones with only a name.
		if (string.IsNullOrEmpty(strChat))
			return;

		ChatInfo info = new ChatInfo();
		bool bIgnore = false;

		switch (eType)
		{
			// 일반
		case EChatType.EChatType_Talk:
		case EChatType.EChatType_Guild:
		case EChatType.EChatType_Guild_Master:
		case EChatType.EChatType_Guild_Member:
			// 차단한 유저일 경우
			for (int i = 0; i < DataManager.Instance().m_BlockUserList.Count; ++i)
			{
				// A blocked sender's text is replaced by a notice, and bIgnore keeps it out of the
				// latest-message fields.
				if (DataManager.Instance().m_BlockUserList[i].Equals(strName))
				{
					// 차단 메시지 출력
					info.strChat = "[ffbd29]" + strName + ":[ff0000] " + DataManager.Instance().GetGameText("chat_blocked");

					bIgnore = true;
					break;
				}
			}
			if (!bIgnore)
			{
				// Only the normal panel strips the sender's markup; guild lines keep it.
				string strPrivate = GetPureChatMsg(strChat);
				if (eUI == ECHARTUI.ENORMAL)
				{
					info.strChat = "[ffbd29]" + strName + ":[ffffff] " + strPrivate;
				}
				else if (eType == EChatType.EChatType_Guild_Master)
				{
					info.strChat = "[ff6098]" + strName + ":[ffffff] " + strChat;
				}
				else
				{
					info.strChat = "[00ff00]" + strName + ":[ffffff] " + strChat;
				}
			}
			break;
		case EChatType.EChatType_System:
			info.strChat = "[88f513]" + strChat;
			break;
		case EChatType.EChatType_Notice:
			info.strChat = "[fff200]" + strChat;
			break;
		case EChatType.EChatType_GetItem:
			info.strChat = strChat;
			break;
		case EChatType.EChatType_Guild_Login:
			// strChat is used as a format string with the name as argument {0}.
			info.strChat = "[ABF200]" + String.Format(strChat , strName);
			break;
		case EChatType.EChatType_Guild_Logout:
			info.strChat = "[ABF200]" + String.Format(strChat , strName);
			break;
		case EChatType.EChatType_Guild_Notice:
			string strPublic = GetPureChatMsg(strChat);
			info.strChat = "[00ff00]" + DataManager.Instance().GetGameText("Notice") + ":[ffffff] " + strChat;
			break;
		default:
			break;
		}

		if (!bIgnore)
		{
			switch (eType)
			{
			case EChatType.EChatType_Talk:
			case EChatType.EChatType_System:
			case EChatType.EChatType_GetItem:
				m_strNewChat = info.strChat;
				break;
			case EChatType.EChatType_Guild:
			case EChatType.EChatType_Guild_Login:
			case EChatType.EChatType_Guild_Logout:
			case EChatType.EChatType_Guild_Notice:
			case EChatType.EChatType_Guild_Master:
			case EChatType.EChatType_Guild_Member:
				m_strNewGuildChat = info.strChat;
				break;
			case EChatType.EChatType_Notice:
				m_strNewNotice = info.strChat;
				break;
			default:
				break;
			}
		}

		// 일반 채팅 추가
		switch (eType)
		{
		case EChatType.EChatType_Guild:
		case EChatType.EChatType_Guild_Master:
		case EChatType.EChatType_Guild_Member:
		case EChatType.EChatType_Talk:
			// 이름
			info.strName = strName;
			break;
		default:
			info.strName = string.Empty;
			break;
		}
		// The panel is chosen by eUI alone, whatever the type.
		m_pChaUIPanel[(int)eUI].AddChatInfo(info);
	}

	public static int ParseSymbol (string text, int index)
	{
		int length = text.Length;

		// At least three characters must follow from index, enough for "[-]".
		if (index + 2 < length)
		{
			// "[-]" can be used to close nested colors
			if (text[index + 1] == '-')
			{
				if (text[index + 2] == ']') return 3;
			}
			else
			{
				// A color tag is '[', six characters and ']', 8 in all; it is accepted only if
				// parsing and re-encoding gives back the upper-cased text, so non-hex characters
				// fail.
				if (index + 7 < length && text[index + 7] == ']')
				{
					Color c = ChatUI.ParseColor(text, index + 1);
					if (EncodeColor(c) != text.Substring(index + 1, 6).ToUpper())
					{
						return 0;
					}
					return 8;
				}
			}
		}
		return 0;
	}

	public static string EncodeColor (Color c)
	{
		// Shifting right by 8 and masking to 24 bits keeps the RGB part of the packed color.
		int rgb = NGUIMath.ColorToInt(c) >> 8 & 16777215;
		return NGUIMath.DecimalToHex(rgb);
	}

	public static Color ParseColor (string text, int offset)
	{
		int r = NGUIMath.HexToDecimal(text[offset]) << 4 | NGUIMath.HexToDecimal(text[offset + 1]);
		int g = NGUIMath.HexToDecimal(text[offset + 2]) << 4 | NGUIMath.HexToDecimal(text[offset + 3]);
		int b = NGUIMath.HexToDecimal(text[offset + 4]) << 4 | NGUIMath.HexToDecimal(text[offset + 5]);
		// About 1/255, so "ff" maps to 1.0 and "00" to 0.
		float f = 0.003921569f;
		return new Color(f * r, f * g, f * b);
	}
	
	public static void SetChatEnable(bool Enable)
	{
		m_bChatEnable = Enable;
	}
	public void RepeatChatSanctionTimeCheck()
	{
        // 채팅 반복
		float nRepeatTimeSum = 0.0f;
		// Sums the four gaps between the last five sends, so five sends within 8 s trigger the
		// mute.
		for (int i = 0; i < (REPEAT_SANCTION_NUM - 1); ++i)
		{
			m_fChatDelay[i] = m_fChatDelay[i + 1];
			nRepeatTimeSum += m_fChatDelay[i];
		}
		m_fChatDelay[REPEAT_SANCTION_NUM - 1] = 0.0f;
		if (nRepeatTimeSum < REPEAT_SANCTION_TIME)
		{
		    SetSanctionTime(REPEAT_SANCTION_PENALTY, SANCTION_TYPE.REPEAT);
		}


        // 동일 반복
		bool bAllSame = true;
		// Three equal texts in a row mute chat: the new text plus the two kept from earlier sends;
		// two nulls also count as equal.
		for (int i = 0; i < (OVERLAP_SANCTION_NUM - 1); ++i)
		{
			if (!object.Equals(m_fChatText[i], m_fChatText[i + 1]))
			{
				bAllSame = false;
			}
			m_fChatText[i] = m_fChatText[i + 1];
		}
		m_fChatText[OVERLAP_SANCTION_NUM - 1] = string.Empty;

		if (bAllSame)
		{
		    SetSanctionTime(OVERLAP_SANCTION_PENALTY, SANCTION_TYPE.OVERLAP);
		}
	}

	
	public static void SetSanctionTime(float SanctionTime, SANCTION_TYPE SanctionType)
	{
		// While muted, a shorter penalty does not replace a longer one, but an equal or longer one
		// restarts the timer.
		if (!m_bChatEnable && m_fSanctionTime > SanctionTime)
			return;
		SetChatEnable(false);
		m_fSanctionTime = SanctionTime;
		m_fSanctionStartTime = Time.time;
        m_SanctionType = SanctionType;
	}
}
