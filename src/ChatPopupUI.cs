/*
 * Popup shown for another player's name in chat, offering a visit, a friend invite and a toggle
 * for blocking the player's chat. Create caches the title label, the block and unblock labels and
 * the block button's background sprite. SetName then uses those references when the name is
 * already blocked, so Create must run first. Network replies only set flags. Update acts on them
 * later: after a successful visit reply it opens VisitUI and removes this popup and ChatUI, and
 * once the close countdown reaches zero it removes the popup.
 */
using UnityEngine;

public class ChatPopupUI : UIBase {
    string m_Name;

    bool m_BlockState;
    bool m_bVisit = false;

    UILabel m_LTitle;
    UILabel m_LBlack;
    UILabel m_LUBlack;
    UISprite m_SBlockBack;

    /// <summary>
    /// Close countdown measured in Update calls; zero means no close is pending.
    /// </summary>
    int m_nRemoveCount = 0;

	// Use this for initialization
    public override void Create()
    {
        base.Create();

        UILabel[] pLabel = m_pParent.GetComponentsInChildren<UILabel>( true );
        for( int i = 0; i < pLabel.Length; ++i )
        {
            if( pLabel[ i ].name.Equals( "TitleLabel" ) == true )
            {
                m_LTitle = pLabel[ i ];
            }
            else if( pLabel[ i ].name.Equals( "BlockLabel" ) == true )
            {
                m_LBlack = pLabel[ i ];
            }
            else if( pLabel[ i ].name.Equals( "UnLockLabel" ) == true )
            {
                m_LUBlack = pLabel[ i ];
            }
        }

        m_BlockState = false;

        UIButton[] pButton = m_pParent.GetComponentsInChildren<UIButton>( true );
        for( int i = 0; i < pButton.Length; ++i )
        {
            if( pButton[ i ].name.Equals( "ChatBlockButton" ) == true )
            {
                UISprite[] pSprite = pButton[ i ].GetComponentsInChildren<UISprite>( true );
                for( int s = 0; s < pSprite.Length; ++s )
                {
                    if( pSprite[ s ].name.Equals( "Background" ) == true )
                    {
                        m_SBlockBack = pSprite[ s ];
                        break;
                    }
                }
            }
    
            else if (pButton[i].name.Equals("VisitButton") == true)
            {
                // The visit button stays enabled only when LobbyUI exists and reports itself
                // active; otherwise it is disabled.
                LobbyUI Lui = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
                if (Lui != null && Lui.GetActive() == true)
                {
                }
                else
                {
                    pButton[i].EnableButton(false);
                }
            }
        }
    }

    void Start()
    {
    }

    public override bool Update()
    {
        // The flag is set by JCRecvFunc_SendUserVisiteReq on success. Handling it here hides
        // LobbyUI, opens VisitUI and closes both chat UIs, and returning false reports that this
        // UI is going away.
        if (m_bVisit == true)
        {
            LobbyUI LUi = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
            LUi.SetActive(false);

            UIManager.Instance().AddUI("VisitUI", new UICallback(VisitUI_UICallback));

            UIManager.Instance().RemoveUI("ChatPopupUI");
            UIManager.Instance().RemoveUI("ChatUI");

            m_bVisit = false;

            return false;
        }

        // With the count at 5, removal happens on the fifth Update call after the close was
        // requested.
        if (m_nRemoveCount > 0)
        {
            --m_nRemoveCount;
            if (m_nRemoveCount <= 0)
            {
                UIManager.Instance().RemoveUI("ChatPopupUI");
                return false;
            }
        }

        return true;
    }

    void VisitUI_UICallback(UIBase pUi, int iSel)
    {
        VisitUI vUi = pUi as VisitUI;
        // VisitUI receives this popup's ToString() result through its callback.
        vUi.SetClassName(ToString());
    }

    public override void OnClick( UnityEngine.GameObject gs )
    {
        if (gs.name == "PopupCloseButton")
        {
            // A second close request while the countdown is running is ignored, so the countdown
            // is not restarted.
            if (m_nRemoveCount > 0)
            {
                return;
            }

            m_nRemoveCount = 5;
        }
        else if (gs.name == "VisitButton")
        {
            JCNetworkManager.Instance.SendUserVisiteReq(m_Name, new JCCallbackFunc(JCRecvFunc_SendUserVisiteReq));
        }
        else if(gs.name == "AddButton")
        {
            JCNetworkManager.Instance.SendFriendInviteReq(m_Name, new JCCallbackFunc(OnFriendInvite));
        }
        else if( gs.name == "ChatBlockButton" )
        {
            // Toggles whether m_Name is in the shared block list, saves the list, then flips the
            // labels and background to the other state.
            if( m_BlockState == true )
            {
                DataManager.Instance().m_BlockUserList.Remove( m_Name );
                Save();
            }
            else
            {
                DataManager.Instance().m_BlockUserList.Add( m_Name );
                Save();
            }
            SetBlockState( !m_BlockState );
        }
    }

    void SetBlockState( bool State )
    {
        m_BlockState = State;
        if( m_BlockState == true )
        {
            m_LBlack.gameObject.SetActive( false );
            m_LUBlack.gameObject.SetActive( true );
            m_SBlockBack.spriteName = "BtnMenu1";
        }
        else
        {
            m_LBlack.gameObject.SetActive( true );
            m_LUBlack.gameObject.SetActive( false );
            m_SBlockBack.spriteName = "BtnMenu4";
        }
    }

    /// <summary>
    /// Sets the blocked state only when the name is already in the block list; an unlisted name
    /// leaves m_BlockState as Create set it.
    /// </summary>
    public void SetName( string Name )
    {
        for( int i = 0; i < DataManager.Instance().m_BlockUserList.Count; ++i)
        {
            if( DataManager.Instance().m_BlockUserList[ i ].Equals( Name ) == true )
            {
                SetBlockState( true );
                break;
            }
        }
        m_Name = Name;

        if( m_LTitle != null )
            m_LTitle.text = m_Name;
    }

    void Save()
    {
        DataManager.Instance().SaveBlockUserList();
    }


    /// <summary>
    /// Only a zero error code shows a confirmation popup; any other code does nothing. The game
    /// text lookup falls back to a built-in message when it returns null or empty.
    /// </summary>
    public void OnFriendInvite(short sError)
    {
        if (sError == 0)
        {
            string str = DataManager.Instance().GetGameText("FriendUI_PopupMsg_VisitFriend");
            if (string.IsNullOrEmpty(str))
            {
                str = "친구를 초청하였습니다(n)";
            }

            UIManager.Instance().OpenPopup(null, null, str, ePopupType.ePopup_Basic, ePopupButtonType.eOK);
        }
    }


    public void JCRecvFunc_SendUserVisiteReq(short sError)
    {
        if (sError != 0)
        {
            return;
        }

        m_bVisit = true;
    }

    /// <summary>
    /// Starts the same five-update countdown as the close button. When a countdown is already
    /// running, it returns true without calling the base method.
    /// </summary>
    public override bool CloseUI()
    {
        if (m_nRemoveCount > 0)
        {
            return true;
        }

        m_nRemoveCount = 5;

        return base.CloseUI();
    }
}
