/*
 * Holds a chat log as a list of ChatInfo entries and mirrors it into a scrolling grid of line
 * objects cloned from the Item1 template. Adding or clearing entries only schedules work through
 * m_iRefresh. Update then rebuilds the line text on its next call and, one call later, resets the
 * scroll position and resizes each line's name-button collider to fit the sender name. ButtonCheck
 * maps a clicked name button back to its entry and opens ChatPopupUI, passing the name to the
 * popup's callback through m_SelectName.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The first group counts up from 300 (eChatType_System is 308) and the second from 0
/// (EChatType_Guild_Notice is 9), so the two groups never share a numeric value.
/// </summary>
public enum EChatType
{
    eChatType_Party = 300,
    eChatType_All,
    eChatType_Village,
    eChatType_Whisper,
    eChatType_Notice, // 공지사항
    eChatType_Friend, // 타인의 친구요청
    eChatType_Guild, // 길드채팅
    eChatType_Max, // 최대 퍼블릭 타입 채팅
    eChatType_System, // 에러, 관리자 , 기타 메시지.채팅이 불가능하며 라인이 틀림

    EChatType_Talk = 0,         // 일반 채팅
    EChatType_System,           // 시스템 메시지
    EChatType_Notice,           // 공지
    EChatType_GetItem,          // 아이템 획득 알림
    EChatType_Guild,            // 길드 채팅
    EChatType_Guild_Master,     // 길드장 채팅
    EChatType_Guild_Member,     // 길드원 채팅
    EChatType_Guild_Login,      // 길드원 접속
    EChatType_Guild_Logout,     // 길드원 접속 종료
    EChatType_Guild_Notice,     // 길드 공지
}

public class ChatInfo
{
    public int leaderID; // 프로필에 표시할 리더 ID.
    public string strName;
    public string strChat;
    public EChatType eType;
}

public class ChatUIPanel
{
    public GameObject m_pPanel;
    public List<ChatInfo> m_ChatInfo = new List<ChatInfo>();
    public List<GameObject> m_pChatUIS = new List<GameObject>();
    /// <summary>
    /// Two-step countdown driven by Update: 2 means a text rebuild is pending, and 1 means a
    /// position and collider reset is pending.
    /// </summary>
    public int m_iRefresh = 0;
    public UIInput m_pChatInput;

    public ChatUIGrid m_pGrid;

    public string m_pTalk_IDColor;
    public string m_pTalk_InfoColor;

    /// <summary>
    /// When true, ResetChatUIPosition resets the draggable panel to relative position (1,1) instead
    /// of (0,0).
    /// </summary>
    public bool m_bScrol;
    bool m_bClear;
    string m_SelectName;

    /// <summary>
    /// Only flags the clear; RefreshChatUI does the destroying during a later Update.
    /// </summary>
    public void Clear()
    {
        m_bClear = true;
        m_iRefresh = 2;
    }

    public void Create()
    {
        // Takes the first UIInput and the first ChatUIGrid found under the panel.
        UIInput[] pInput = m_pPanel.GetComponentsInChildren<UIInput>( true );
        if( pInput != null )
        {
            m_pChatInput = pInput[ 0 ];
        }

        ChatUIGrid[] pGrid = m_pPanel.GetComponentsInChildren<ChatUIGrid>( true );
        if( pGrid != null )
        {
            m_pGrid = pGrid[ 0 ];
            pGrid[ 0 ].Reposition();

            if (m_pPanel.name == "BattleLogPanel")
            {
                m_pGrid.SetFontSize(20);
            }
        }

        Transform[] pAllTrans = m_pPanel.GetComponentsInChildren<Transform>(true);
        if (pAllTrans != null)
        {
            for (int i = 0; i < pAllTrans.Length; ++i)
            {
                // The Item1 object becomes slot 0 of m_pChatUIS, replacing any earlier slot 0. It
                // serves both as the clone template and as the first visible line.
                if (pAllTrans[i].name == "Item1")
                {
                    if (m_pChatUIS.Count > 0)
                    {
                        m_pChatUIS[0] = pAllTrans[i].gameObject;
                    }
                    else
                    {
                        m_pChatUIS.Add(pAllTrans[i].gameObject);
                    }
                    pAllTrans[i].gameObject.SetActive(false);

                    UILabel[] pLabel = pAllTrans[i].GetComponentsInChildren<UILabel>(true);
                    if (pLabel == null)
                    {
                        continue;
                    }

                    for (int l = 0; l < pLabel.Length; ++l)
                    {
                        pLabel[l].text = string.Empty;

                        // battlelog 일 경우 font size 조정
                        if (m_pPanel.name == "BattleLogPanel")
                        {
                            pLabel[l].transform.localScale = new Vector3(20, 20, 1);
                        }
                    }
                }
            }
        }


        // When the panel is rebuilt with entries already stored, the lines are filled at once and
        // a position reset is still scheduled.
        if ( m_ChatInfo.Count > 0 )
        {
            RefreshChatUI();
            m_iRefresh = 2;
        }
    }

    /// <summary>
    /// Binds to a panel only once; later calls return the input found by the first call and ignore
    /// the new panel.
    /// </summary>
    public void Create( GameObject pPanel, ECHARTUI eChartUI, out UIInput pChatInput )
    {
        
        if( m_pPanel != null )
        {
            pChatInput = m_pChatInput;
            return;
        }
        m_pPanel = pPanel;

        Create();

        pChatInput = m_pChatInput;
    }

    public void Update()
    {
        if( m_iRefresh > 0 )
        {
            // Because the counter is decremented first, a value of 2 rebuilds the text on this
            // call and resets position and colliders on the next, giving the grid one Update
            // between the two steps.
            --m_iRefresh;
            if( m_iRefresh == 1 )
            {
                RefreshChatUI();
            }
            if( m_iRefresh == 0 )
            {
                ResetChatUIPosition();
            }
            if (m_iRefresh == 0)
            {
                ResetCollider();
            }
        }
    }

    public void ResetCollider()
    {
        for( int i = 0; i < m_pChatUIS.Count; ++i )
        {
            UILabel[] pLabel = m_pChatUIS[ i ].GetComponentsInChildren<UILabel>();
            for( int l = 0; l < pLabel.Length; ++l )
            {
                UIButton[] pButton = m_pChatUIS[ i ].GetComponentsInChildren<UIButton>();
                for( int b = 0; b < pButton.Length; ++b )
                {
                    if( pButton[ b ].name.Equals( "NameButton" ) == false )
                    {
                        continue;
                    }
                    BoxCollider pCollider = pButton[ b ].GetComponent<BoxCollider>();
                    if( pCollider != null )
                    {
                        float CenterY = pCollider.center.y;
                        float CenterZ = pCollider.center.z;

                        float sizeY = pCollider.size.y;
                        float sizeZ = pCollider.size.z;

                        // The name is set with lineWidth 0 so the label measures it unwrapped. The
                        // width is relativeSize.x times the font size; for example, 4.5 times 20
                        // gives 90, so the collider spans x 0 to 90 with its center at 45. The
                        // chat text and line width are restored afterwards.
                        if ( m_ChatInfo != null && i < m_ChatInfo.Count && m_ChatInfo[ i ] != null && !string.IsNullOrEmpty( m_ChatInfo[ i ].strName ) && pLabel[ l ].font != null )
                        {
                            //PlayerName Text 설정후 Center 위치조정.
                            pLabel[ l ].text = m_ChatInfo[ i ].strName;
                            int nLineWidth = pLabel[ l ].lineWidth;
                            pLabel[ l ].lineWidth = 0;
                            Vector2 v = pLabel[ l ].relativeSize;
                            float fontsize = pLabel[ l ].font.size;
                            float fCenX = v.x * fontsize;
                            pCollider.center = new Vector3(fCenX / 2.0f, CenterY, CenterZ);
                            
                            pCollider.size = new Vector3(fCenX, sizeY, sizeZ);

                            pLabel[ l ].text = m_ChatInfo[ i ].strChat;
                            pLabel[ l ].lineWidth = nLineWidth;
                        }
                        else // 없을경우엔 히트 안되게.
                        {
                            pCollider.center = new Vector3(0, CenterY, CenterZ);
                            pCollider.size = new Vector3(0, sizeY, sizeZ);
                        }
                        
                        
                    }
                }
            }
        }
    }

    public GameObject LineMake( int idx )
    {
        // Clones slot 0 under the same parent, so the copy carries the template's children, and
        // names the copy by its 1-based index.
        GameObject obj = GameObject.Instantiate(m_pChatUIS[0]);
        obj.name = "Item" + ( idx + 1 );
        obj.transform.parent = m_pChatUIS[0].gameObject.transform.parent;
        obj.transform.localPosition = new Vector3( 0, 0, -1 );
        obj.transform.localScale = new Vector3( 1, 1, 1 );
        return obj;
    }

    public void RefreshChatUI()
    {
        int i = 0;
        int t = 0;
        int net = 0;

        bool nDone = false;

        // Clearing keeps only the template, destroys every other line and empties the entry list.
        if( m_bClear == true )
        {
            for( i = 1; i < m_pChatUIS.Count; ++i )
            {
                GameObject.Destroy( m_pChatUIS[ i ] );
                m_pChatUIS[ i ] = null;
            }
            GameObject root = m_pChatUIS[ 0 ];
            m_pChatUIS.Clear();
            m_pChatUIS.Add( root );

            m_ChatInfo.Clear();

            m_bScrol = false;
        }

        for (i = 0; nDone == false; )
        {
            for( ; i < m_pChatUIS.Count; ++i )
            {
                if( m_pChatUIS[ i ] == null )
                {
                    m_pChatUIS[ i ] = LineMake( i );
                }

                m_pChatUIS[ i ].SetActive( true );
                UILabel[] pLabel = m_pChatUIS[ i ].GetComponentsInChildren<UILabel>();
                if( pLabel == null )
                {
                    continue;
                }

                if( m_ChatInfo != null && m_ChatInfo.Count > 0 )
                {
                    for( t = 0; t < pLabel.Length; ++t )
                    {
                        // Every label in a line receives the entry's chat text; the sender name is
                        // written only temporarily, by ResetCollider.
                        if( m_ChatInfo[ i ] != null )
                        {
                            pLabel[ t ].text = m_ChatInfo[ i ].strChat;
                        }
                        else
                        {
                            pLabel[ t ].text = string.Empty;
                        }
                    }
                }
                else
                {
                    for( t = 0; t < pLabel.Length; ++t )
                    {
                        pLabel[ t ].text = string.Empty;
                    }
                }
            }
            if( m_ChatInfo.Count > m_pChatUIS.Count )
            {
                for( net = m_pChatUIS.Count; net < m_ChatInfo.Count; ++net )
                {
                    GameObject pObject = LineMake( net );
                    m_pChatUIS.Add( pObject );
                }
            }
            else
            {
                nDone = true;
            }
        }
        // A false result from the grid's Reposition marks the panel to reset to the (1,1) end.
        // After a clear, the flag is forced back to false.
        if( m_pGrid.Reposition() == false )
        {
            m_bScrol = true;
        }
        if( m_bClear == true )
        {
            m_bScrol = false;
            m_bClear = false;
        }
    }

    public void ResetChatUIPosition()
    {
        UIDraggablePanel[] pPanel = m_pPanel.GetComponentsInChildren<UIDraggablePanel>( true );
        if( pPanel != null )
        {
            if( m_bScrol == true )
            {
                pPanel[ 0 ].relativePositionOnReset = new Vector2( 1.0f, 1.0f );
            }
            else
            {
                pPanel[ 0 ].relativePositionOnReset = new Vector2( 0.0f, 0.0f );
            }
           pPanel[ 0 ].ResetPosition();
        }
    }

    public void AddChatInfo( ChatInfo pInfo )
    {
        if (pInfo == null)
        {
            return;
        }
        m_iRefresh = 2;
        
        // The log is capped at 40 entries on iPhone and Android and at 200 elsewhere. The oldest
        // entry is dropped before appending, so a full 40-entry log stays at 40.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android)
        {
            if (m_ChatInfo.Count >= 40)
            {
                m_ChatInfo.RemoveAt(0);
            }
        }
        else
        {
            if (m_ChatInfo.Count >= 200)
            {
                m_ChatInfo.RemoveAt(0);
            }
        }
        
        m_ChatInfo.Add( pInfo );
    }

    public void ButtonCheck( GameObject gs )
    {
        UIButton[] pButton = m_pGrid.GetComponentsInChildren<UIButton>();
        int i = 0;
        // i counts only the buttons whose name equals the clicked object's name, and the i-th such
        // button is read against m_ChatInfo[i]. Entries sent under the local player's own nickname
        // open nothing.
        for( int a = 0; a < pButton.Length; ++a )
        {
            if( pButton[ a ].name.Equals( gs.name ) == true )
            {
                if( JCNetworkManager.Instance.GetNickName().Equals( m_ChatInfo[ i ].strName ) == false )
                {
                    // 버튼이 잘못 선택되지 않도록하기 위하여 비교 추가
                    if( pButton[ a ].gameObject == gs )
                    {
                        m_SelectName = m_ChatInfo[ i ].strName;
                        UIManager.Instance().AddUI( "ChatPopupUI", new UICallback( CallBack_ChatPopupUI ) );
                    }
                    
                }
                i++;
            }
        }
    }

    /// <summary>
    /// ButtonCheck sets m_SelectName just before calling AddUI, and this callback hands that name
    /// to the new popup's SetName.
    /// </summary>
    public void CallBack_ChatPopupUI( UIBase pUi, int nSel )
    {
        if( pUi == null )
        {
            return;
        }
        ChatPopupUI pPopupUI = ( ChatPopupUI )pUi;
        pPopupUI.SetName( m_SelectName );
    }
}
