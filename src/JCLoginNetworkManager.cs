/*
 * Runs the client's connection to the login server on top of JCNetworkSocket. While the retry
 * count is under the shared limit, each Update call connects either to the fixed address or to a
 * random server from DataManager, depending on m_bGetServerInfo, and then calls Tick. Patch and
 * certify requests send JSON text. Their replies arrive in chunks, which the registered handlers
 * assemble into m_ResponseBuffer for GetResponseString to decode. OnWait, OnResult and OnClose
 * keep UI input locked while requests are pending, and open popups or the reconnect screen on
 * errors.
 */
using UnityEngine;
using System;
using System.Text;

public class JCLoginNetworkManager : JCNetworkSocket
{
	public static string m_ServerIP = "login-server.example";
	public static int m_ServerPort = 10100;
	
	/// <summary>
	/// Set by OnClose and OnResult and read through GetErrorMessage. OnResult keeps a non-empty
	/// message, so ClearErrorMsg has to run before a new error name can be stored.
	/// </summary>
	private string m_ErrorMessage = string.Empty;
	private string m_AccountToken = string.Empty;
	/// <summary>
	/// Number of pending requests. OnWait raises and lowers it, and OnClose and the unlisted errors
	/// in OnResult force it back to zero.
	/// </summary>
	private int m_InputLockCount;

	/// <summary>
	/// Reassembled reply body. The send methods reset it to null so that the next ack allocates a
	/// new buffer of its m_TotalSize.
	/// </summary>
	public byte[] m_ResponseBuffer = null;

	#region Instance
	/// <summary>
	/// Created by the static initializer, so the ack handlers are registered before first use.
	/// Terminate sets it to null and ReCreateLoginNetwork builds a replacement.
	/// </summary>
	static JCLoginNetworkManager m_Instance = new JCLoginNetworkManager();
	private JCLoginNetworkManager()
	{
		Debug.LogWarning(Time.realtimeSinceStartup + "]LoginNetwork - Initialize");
		
		Register(new JPPacketPatchAck(), RecvPatchAck);
		Register(new JPPacketCertifyAck(), RecvCertifyAck); 
	}
	public static JCLoginNetworkManager Instance
	{
		get	{ return m_Instance; }
	}
	#endregion
	
	public void Update()
	{
		// No connection attempt is made once m_iTryingConnectCount reaches the shared auto-retry
		// limit; from then on OnClose opens the reconnect screen.
		if(m_iTryingConnectCount < JCNetworkSocket.m_iAutoTryingCount)
		{
			if(CheckTryConnect())
			{
				if(m_bGetServerInfo == false)
				{
					if(string.IsNullOrEmpty(m_ServerIP) == false)
					{
						Connect(m_ServerIP, m_ServerPort);
						DataManager.Log("## JCLoginNetworkManager.Update()" + m_ServerIP + ", " + m_ServerPort);
					}
				}
				else
				{
					string sServerIP = string.Empty;
					string sServerPort = string.Empty;
					// The port comes back as text and is parsed to an int before connecting.
					DataManager.Instance().GetRandomServerInfo(out sServerIP, out sServerPort);
					int nServerPort = int.Parse(sServerPort);
					
					Connect(sServerIP, nServerPort);
					DataManager.Log("## JCLoginNetworkManager.Update() " + sServerIP + ", " + nServerPort);
				}
			}
		}
		
		// Tick runs on every call, whether or not a connection was attempted.
		Tick();
	}

	public void SetAccountToken(string token)
	{
		m_AccountToken = token;
	}

	/// <summary>
	/// Builds a new instance only after Terminate has cleared the old one; Instance returns null in
	/// between.
	/// </summary>
	public static void ReCreateLoginNetwork()
	{
		if(m_Instance == null) m_Instance = new JCLoginNetworkManager();
	}

	public void Terminate()
	{
		Debug.LogWarning(Time.realtimeSinceStartup + "]LoginNetwork - Terminate");
		Close();
		m_Instance = null;
	}
	
	public override void OnConnect()
	{
		m_bIsLoginSuccess = true;
		base.OnConnect();
	}
	
	public override void OnClose()
	{
		// A closed socket can't answer pending requests, so the lock count is reset and UI input
		// is enabled again.
		m_InputLockCount = 0;
		UIManager.Instance().SetUIInteractiveEnable(true, true);
		
		if(m_iTryingConnectCount >= JCNetworkSocket.m_iAutoTryingCount)
		{
			m_ErrorMessage = "GameServerRetry";
			UIManager.Instance().AddUI("ServerReconnectUI", CallBakReconnectUI);
		}
		
		base.OnClose();
	}
	
	//재접속 
	public void CallBakReconnectUI(UIBase pUi, int nSel)
	{
		ServerReconnectUI pReconnectUI = (pUi as ServerReconnectUI);
		if(pReconnectUI == null) return;
		
		pReconnectUI.SetCurNetworkManager(true);
	}
	
	public string GetErrorMessage()
	{
		return m_ErrorMessage;
	}
	
	public void ClearErrorMsg()
	{
		m_ErrorMessage = string.Empty;
	}
	
	public override void OnWait(bool Flag)
	{
		// Each request that starts while the socket isn't closed adds one lock and disables input.
		// Each one that ends removes a lock, and input comes back at zero or below. For example,
		// two overlapping requests give 2; the first reply leaves 1 with input still blocked, and
		// the second brings it to 0.
		if(Flag)
		{
			if(GetSocketState() != ESocketState.Close)
			{
				++m_InputLockCount;
				UIManager.Instance().SetUIInteractiveEnable(false, true);
			}
		}
		else
		{
			--m_InputLockCount;
			if(m_InputLockCount <= 0)
			{
				UIManager.Instance().SetUIInteractiveEnable(true, true);
			}
		}
		base.OnWait(Flag);
	}
	
	public override void OnResult(short Error)
	{
		switch(Error)
		{
			case (short)EErrorType.AppUpdate:
			{
				UIManager.Instance().OpenPopup(AppUpdateFunc
												, null
												, DataManager.Instance().GetGameText("AppUpdate_Req")
												, ePopupType.ePopup_Basic
												, ePopupButtonType.eOKCancel);
			}
			// AppUpdate returns here, so it is the only case that skips base.OnResult.
			return;
			case (short)EErrorType.Ok:
			{
			}
			break;
			case (short)EErrorType.NoClient:
			case (short)EErrorType.DisableClient:
			case (short)EErrorType.PasswordError:
			case (short)EErrorType.DataBase:
			case (short)EErrorType.NoEvent:
			{
				// An error already recorded, for example by OnClose, is kept; otherwise the enum
				// name is stored.
				if(string.IsNullOrEmpty(m_ErrorMessage)) m_ErrorMessage = ((EErrorType)Error).ToString();

				if((short)EErrorType.PasswordError == Error)
				{
					// A password error also logs out through LineManager before the reconnect
					// screen opens.
					LineManager.Instance().Logout();
				}

				UIManager.Instance().AddUI("ServerReconnectUI", CallBakReconnectUI);
			}
			break;
			
			// 이미 서버에 로그인 되어있을때.
			case (short)EErrorType.Login:
			{
			}
			break;

			case (short)EErrorType.CertifyFail:
			{
			}
			break;

			default:
			{
				// Any other error clears the lock count and re-enables input. It then shows a
				// popup whose text is looked up by the enum name, or the name itself when no text
				// exists.
				m_InputLockCount = 0;
				UIManager.Instance().SetUIInteractiveEnable(true, true);
				string sText = ((EErrorType)Error).ToString();
				string sMessage = DataManager.Instance().GetGameText(sText);
				if(string.IsNullOrEmpty(sMessage)) sMessage = sText;
				UIManager.Instance().OpenPopup(null, null, sMessage, ePopupType.ePopup_Basic, ePopupButtonType.eOK);
			}
			break;
		}
		
		base.OnResult(Error);
	}


	/// <summary>
	/// With true, connects the same way Update does; with false, pauses logging and quits the
	/// application.
	/// </summary>
	public void Reconnect(bool bOK)
	{
		if(bOK)
		{
			if(m_bGetServerInfo == false)
			{
				if(string.IsNullOrEmpty(m_ServerIP) == false)
				{
					Connect(m_ServerIP, m_ServerPort);
					DataManager.Log("## JCLoginNetworkManager.Reconnect()" + m_ServerIP + ", " + m_ServerPort);
				}
			}
			else
			{
				string sServerIP = string.Empty;
				string sServerPort = string.Empty;
				DataManager.Instance().GetRandomServerInfo(out sServerIP, out sServerPort);
				int nServerPort = int.Parse(sServerPort);
				
				Connect(sServerIP, nServerPort);
			}
		}
		else
		{
			LogManager.Pause();
			Application.Quit();
		}
	}
	
	public void AppQuit(bool bOK)
	{
		LogManager.Pause();
		Application.Quit();
	}

	public string GetResponseString()
	{
		if(m_ResponseBuffer == null) return string.Empty;
		
		// Decodes the whole buffer as UTF-8, splits it on NUL characters, drops empty pieces and
		// returns the first one. For example, ok followed by two NUL bytes gives ok, and a buffer
		// of only NULs gives an empty string.
		string[] datas = Encoding.UTF8.GetString(m_ResponseBuffer).Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
		if(datas.Length<=0)return string.Empty;
		DataManager.Log("JCLoginNetworkManager.GetResponseString() " + datas[0]);
		return datas[0];
	}

	public void SendPatchReq(JCCallbackFunc Func)
	{
		string os = "A";
		string ver = "1.0.0";
		os = "A";
		// The version is 1.0.0 except on Android, where the installed app version is sent.
		if(Application.platform == RuntimePlatform.Android) ver = LineManager.GetAppVersion();

		m_ResponseBuffer = null;
		
		JPPacketPatchReq pReq = new JPPacketPatchReq();
		pReq.m_Request = "{ \"os\":\"" + os + "\", \"ver\":\"" + ver + "\"}";
		Send (Func, pReq);
	}

	public void RecvPatchAck(JPPacket Packet)
	{
		JPPacketPatchAck pAck = (JPPacketPatchAck)Packet;

		// An ack with a non-zero error is ignored, and the buffer isn't touched.
		if(pAck.m_Error != 0)
		{
			return;
		}
		
		if(m_ResponseBuffer == null)
		{
			// The first chunk sizes the buffer from m_TotalSize. A negative total drops the chunk
			// and leaves the buffer null, so the next chunk tries again.
			if(pAck.m_TotalSize < 0) return;
			m_ResponseBuffer = new byte[pAck.m_TotalSize];
		}
		
		if(pAck.m_ResponseSize > 0)
		{
			// A chunk is copied only if it fits: its size can't exceed the received array, and
			// offset plus size must stay within the buffer. That sum is checked as a subtraction
			// so it can't overflow int. For a 10-byte buffer, offset 6 with size 4 fills bytes 6
			// to 9, while size 5 gives 6 > 5 and the chunk is dropped.
			if(pAck.m_Response == null
				|| pAck.m_ResponseOffset < 0
				|| pAck.m_ResponseSize > pAck.m_Response.Length
				|| pAck.m_ResponseOffset > m_ResponseBuffer.Length - pAck.m_ResponseSize)
			{
				return;
			}
			Buffer.BlockCopy(pAck.m_Response, 0, m_ResponseBuffer, pAck.m_ResponseOffset, pAck.m_ResponseSize);
		}
	}

	/// <summary>
	/// False connects to m_ServerIP and m_ServerPort; true makes Update and Reconnect pick a random
	/// server from DataManager.
	/// </summary>
	protected bool m_bGetServerInfo = false;

	public void SetGetServerInfo(bool bFlag)
	{
		m_bGetServerInfo = bFlag;
		// Switching to true closes the current connection, so the next attempt uses a random
		// server.
		if(bFlag)Close();
	}

	public void SendCertifyReq(JCCallbackFunc Func)
	{
		JPPacketCertifyReq pReq = new JPPacketCertifyReq();

		int nServiceType = 1;

		// The token stored by SetAccountToken is embedded as given.
		string sAccountToken = "\"AccountToken\":\"" + m_AccountToken + "\"";
		string sServiceType = "\"serviceType\":\"" + (byte)nServiceType + "\"";
		string sDeviceType;

		string sCountryCode = "\"countryCode\":\"" + LineManager.Instance().m_sCountryCode + "\"";

		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Android and iPhone players send device type 5; other platforms send an empty value.
			sDeviceType = "\"deviceType\":\"" + (byte)5 + "\"";
		}
		else
		{
			sDeviceType = "\"deviceType\":\"\"";
		}

		pReq.m_Request = "{ " + sAccountToken + ", " + sServiceType + ", " + sDeviceType + ", " + sCountryCode + " }";
		
		// The log line leaves the account token out.
		DataManager.Log("JCLoginNetworkManager.SendCertifyReq() " + sServiceType + ", " + sDeviceType + ", " + sCountryCode);

		Send (Func, pReq);

		// Cleared after sending, so the certify ack chunks start a new buffer.
		m_ResponseBuffer = null;
	}

	public void RecvCertifyAck(JPPacket Packet)
	{
		JPPacketCertifyAck pAck = (JPPacketCertifyAck)Packet;

		Debug.Log("?????? RecvAccountTokenAck() " + pAck.m_Error );
		if(pAck.m_Error != 0)
		{
			return;
		}
		
		// Uses the same chunk assembly and bounds checks as RecvPatchAck, writing into the shared
		// m_ResponseBuffer.
		if(m_ResponseBuffer == null)
		{
			if(pAck.m_TotalSize < 0) return;
			m_ResponseBuffer = new byte[pAck.m_TotalSize];
		}
		
		if(pAck.m_ResponseSize > 0)
		{
			if(pAck.m_Response == null
				|| pAck.m_ResponseOffset < 0
				|| pAck.m_ResponseSize > pAck.m_Response.Length
				|| pAck.m_ResponseOffset > m_ResponseBuffer.Length - pAck.m_ResponseSize)
			{
				return;
			}
			Buffer.BlockCopy(pAck.m_Response, 0, m_ResponseBuffer, pAck.m_ResponseOffset, pAck.m_ResponseSize);
		}
	}
}
