/*
 * Lets the player type a new nickname, checks it locally and sends a change request. When the
 * server reports success, it closes itself, refreshes the inventory and lobby, shows a
 * confirmation and clears the chat lists. Create binds the "NickInput" field and limits it to 6
 * characters. OnClick checks the length and emoji content before sending, and passes
 * OnRegisterNIck as the reply callback.
 */
using UnityEngine;

public class NickChangeUI : UIBase
{
	/// <summary>
	/// Assigned in Create. If no child named "NickInput" exists, it stays null and the OK button
	/// does nothing.
	/// </summary>
	protected UIInput m_pNickUI;
	
	public NickChangeUI()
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
				// Together with the minimum check in OnClick, only names of 2 to 6 characters
				// reach the server.
				m_pNickUI.maxChars = 6;
			}
		}
		
		
		
	}

	public override void Release()
	{
		base.Release();
	}


	public override void OnClick(UnityEngine.GameObject gs)
	{
		if ("PopupOKButton" == gs.name)
		{
			if ((null != m_pNickUI))
			{
				// Example: "A" opens the length error popup, while "Abc" goes on to the emoji
				// check.
				if (string.IsNullOrEmpty(m_pNickUI.text) || m_pNickUI.text.Length < 2)
				{
					UIManager.Instance().OpenPopup(null, null
					                               , DataManager.Instance().GetGameText("EErrorType_AccountIDLength")
					                               , ePopupType.ePopup_Basic, ePopupButtonType.eOK);	
				}
				else
				{
					if( DataManager.Instance().IsInEmojiString( m_pNickUI.text) == true )
					{
						UIManager.Instance().OpenPopup(null, null
						                               , DataManager.Instance().GetGameText("EErrorType_NickNameProhibition")
						                               , ePopupType.ePopup_Basic, ePopupButtonType.eOK);
						return;
					}
					
					// Nothing changes yet. The result arrives later in OnRegisterNIck as an error
					// code.
					JCNetworkManager.Instance.SendNickNameChangeReq(new JCCallbackFunc(OnRegisterNIck), m_pNickUI.text);
				}
			}
		}
		else if ("PopupCancelButton" == gs.name)
		{
			CloseUI();
		}
	}

	/// <summary>
	/// An error code of 0 is treated as success. Any other value does nothing here, so the popup
	/// stays open for another attempt.
	/// </summary>
	public void OnRegisterNIck(short sError)
	{
		if (sError == 0)
		{
			CloseUI();

			InvenUI pInven = (InvenUI)(UIManager.Instance().GetUI("InvenUI"));
			if( pInven != null )
			{
				// Each refresh runs only if that UI is currently registered. The inventory
				// reselects its current slot after the item refresh.
				pInven.RefreshItem(true);
				pInven.SelectEtcSlot(pInven.GetSelectItemSlot());
			}

			LobbyUI pLobbyUI = (LobbyUI)(UIManager.Instance().GetUI("LobbyUI"));
			if ((null != pLobbyUI))
			{
				pLobbyUI.ChangeNickName();
			}
			
			UIManager.Instance().OpenPopup(null , null
			                               , DataManager.Instance().GetGameText("nickname_changeconfirm")
			                               , ePopupType.ePopup_Basic
			                               , ePopupButtonType.eOK) ;

			// Both the guild and the normal chat lists are emptied after a successful change.
			ChatUI.ClearChatList(ECHARTUI.EGUiLD);
			ChatUI.ClearChatList(ECHARTUI.ENORMAL);
		}
	}


	public override bool Update()
	{
		return true;
	}

	public override bool CloseUI()
	{
		// Removes this UI by its registered name. Every close path here ends in this call.
		UIManager.Instance().RemoveUI("NickChangeUI");
		return true;
	}
}
