/*
 * Registers the player's first nickname. Input setup and local validation match the change dialog,
 * but this sends a player register request. On success it only sets m_bRegisterSuccess, which
 * other code polls through IsRegisterNickSucces; it does not close itself. Creation logs a start
 * sequence event and success logs the matching end event.
 */
using UnityEngine;

public class NickRegisterUI : UIBase
{
	protected UIInput m_pNickUI;
	
	public NickRegisterUI()
	{
		
	}
	
	public override void Create()
	{
		base.Create();
		
		if( m_pParent ==  null )
		return;
		
		UIInput[] pInput = m_pParent.GetComponentsInChildren<UIInput>();
		
		
		if( pInput == null )
		return;
		
		
		for( int i = 0; i < pInput.Length; i++ )
		{
			if( pInput[i] == null )
			continue;		
			
			if( pInput[i].name == "NickInput" )
			{
				m_pNickUI = pInput[i];
				m_pNickUI.maxChars = 6;				
			}
		}

        // Start marker of the nickname step; "NICKNAME_E" in OnRegisterNIck is its end.
        LogManager.SeqEvent("INFLOW_SEQUENTIAL", "NICKNAME_S", true);
	}
	
	public override void Release()
	{
		base.Release();
	}
	
	public override void OnClick( GameObject gs )
	{

		if( gs.name == "PopupOKButton" )
		{
			if( m_pNickUI != null )
			{
				// Names shorter than 2 characters fail. Combined with maxChars 6, the accepted
				// length is 2 to 6.
				if( string.IsNullOrEmpty( m_pNickUI.text ) || m_pNickUI.text.Length < 2)
				{
					UIManager.Instance().OpenPopup( null , null
					                               ,DataManager.Instance().GetGameText("EErrorType_AccountIDLength")
					                               ,ePopupType.ePopup_Basic,ePopupButtonType.eOK);	
				}
				else
				{
					if( DataManager.Instance().IsInEmojiString( m_pNickUI.text) == true )
					{
						UIManager.Instance().OpenPopup(null , null
						                               , DataManager.Instance().GetGameText("EErrorType_NickNameProhibition")
						                               , ePopupType.ePopup_Basic, ePopupButtonType.eOK);
						return;
					}
					// The server reply is handled asynchronously by OnRegisterNIck.
					JCNetworkManager.Instance.SendPlayerRegisterReq(new JCCallbackFunc(OnRegisterNIck),m_pNickUI.text);	
				}
			}
			return;
		}
		
				
		
	}
	
	/// <summary>
	/// Only error code 0 sets the flag. Any other code leaves it false, with no popup shown.
	/// </summary>
	public void OnRegisterNIck(short sError)
	{


		if( sError == 0 )
		{

			// This is the only assignment in the class, so once it is true it stays true for this
			// instance.
			m_bRegisterSuccess = true;

            LogManager.SeqEvent("INFLOW_SEQUENTIAL", "NICKNAME_E", true);
			
		}
		
		
	}


	
	public override bool Update()
	{

		return true;
	}

	public bool IsRegisterNickSucces()
	{
		return m_bRegisterSuccess;
	}
	
	public bool m_bRegisterSuccess = false;

}
