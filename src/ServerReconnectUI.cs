/*
 * Shows a popup after a network error and, once it closes, asks the active network manager either
 * to reconnect or to quit the app. SetCurNetworkManager must run after Create, because it reads
 * m_pParent. It picks a manager, reads that manager's error message, sets the reconnect and
 * force-quit flags, and shows a one-button or two-button layout with localized labels. OnClick
 * stores the user's choice in m_bOk and closes the UI, and Release then uses m_bOk and the two
 * flags to decide what to tell the manager.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Desc : 재접속 유튜 UI
/// </summary>
public class ServerReconnectUI : UIBase
{
    /// <summary>
    /// Set while building the layout in SetCurNetworkManager; OnClick and Release branch on it, so
    /// it must match the button group that is visible.
    /// </summary>
    public bool m_IsOneButton = false;
    /// <summary>
    /// m_IsReconnect and m_IsForceQuit are both true only when the device has no network
    /// reachability, which selects the two-button layout offering quit or retry.
    /// </summary>
    public bool m_IsReconnect = false;
    public bool m_IsForceQuit = false;

    /// <summary>
    /// The user's answer, read by Release: true means retry and false means quit.
    /// </summary>
    public bool m_bOk = false;

    /// <summary>
    /// SetCurNetworkManager normally fills only one of these two references; where both are set,
    /// every call below prefers m_pNetworkUI.
    /// </summary>
    protected JCNetworkManager m_pNetworkUI;
    protected JCLoginNetworkManager m_pLoginNetworkUI;
    #region 생성 & 초기화 & 이벤트 처리
    /// <summary>
    /// UI생성
    /// </summary>
    public override void Create()
    {
        base.Create();

        if (m_pParent == null)
        {
            return;
        }
    }

    /// <summary>
    /// bLoginNetwork selects which singleton to use. The branches below are checked in order, so a
    /// duplicate login or a blocked account wins over the other cases even without internet.
    /// </summary>
    public void SetCurNetworkManager(bool bLoginNetwork)
    {
        if (!bLoginNetwork)
        {
            m_pNetworkUI = JCNetworkManager.Instance;
        }
        else
        {
            m_pLoginNetworkUI = JCLoginNetworkManager.Instance;
        }

        // 에러 메시지 설정
        string message = string.Empty;

        if (m_pNetworkUI != null)
        {
            message = m_pNetworkUI.GetErrorMessage();
        }
        else if (m_pLoginNetworkUI != null)
        {
            message = m_pLoginNetworkUI.GetErrorMessage();
        }

        // A duplicate login or a blocked account allows only quitting, on one button, and the
        // error string itself is kept as the text key for the message below.
        if (message == EErrorType.EErrorType_LoginDuplication.ToString() ||
            message == EErrorType.EErrorType_AccountBlock.ToString())
        {
            m_IsForceQuit = true;
            m_IsReconnect = false;
        }
		// Reset Connection 팝업 종료시 강제종료 - App_Quit 텍스트 출력
        else if(!LineManager.Instance().m_bIsConfigServer)
        {    
			// The localized text becomes the message, or the key name if the lookup is empty; that
			// value is looked up once more below.
			message =DataManager.Instance().GetGameText("Inspection_ForceQuit");
			if(string.IsNullOrEmpty(message))
			{
				message = "Inspection_ForceQuit";
			}
		
            m_IsForceQuit = true;
            m_IsReconnect = false;            
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // No network reachability sets both flags, which gives two buttons: quit on Cancel and
            // retry on OK.
            message = DataManager.Instance().GetGameText("Inspection_Retry");
            if (string.IsNullOrEmpty(message))
                message = "Inspection_Retry";

            m_IsReconnect = true;
            m_IsForceQuit = true;
        }
        else
        {
            // Any other error allows only a retry, on a single button, and the message stays as
            // the manager returned it.
            m_IsReconnect = true;
            m_IsForceQuit = false;
        }

        // The search includes inactive children, so hidden button groups are found; each transform
        // named OneButton or TwoButtons is toggled, and its button labels are written through
        // GetComponentInChildren.
        Transform[] objs = m_pParent.gameObject.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < objs.Length; ++i)
        {
            if (m_IsReconnect && m_IsForceQuit)
            {
                if (objs[i].name == "OneButton")
                {
                    objs[i].gameObject.SetActive(false);
                }
                else if (objs[i].name == "TwoButtons")
                {
                    objs[i].gameObject.SetActive(true);
                    Transform[] subs = objs[i].gameObject.GetComponentsInChildren<Transform>(true);
                    for (int j = 0; j < subs.Length; ++j)
                    {
                        if (subs[j].name == "PopupCancelButton")
                        {
                            string strQuit = DataManager.Instance().GetGameText("App_Quit");
                            if (string.IsNullOrEmpty(strQuit))
                                strQuit = "App_Quit";
                            subs[j].GetComponentInChildren<UILabel>().text = strQuit;
                        }
                        else if (subs[j].name == "PopupOKButton")
                        {
                            string strRetry = DataManager.Instance().GetGameText("Connect_Retry");
                            if (string.IsNullOrEmpty(strRetry))
                                strRetry = "Connect_Retry";
                            subs[j].GetComponentInChildren<UILabel>().text = strRetry;
                        }
                    }
                }
                // Reassigned on every iteration, but the value depends only on the flags, so it
                // ends false in this branch.
                m_IsOneButton = false;
            }
            else
            {
                // The retry text takes precedence over the quit text; when neither flag is set,
                // the label keeps its prefab text but the button is still shown.
                if (objs[i].name == "OneButton")
                {
                    if (m_IsReconnect)
                    {
                        string strRetry = DataManager.Instance().GetGameText("Connect_Retry");
                        if (string.IsNullOrEmpty(strRetry))
                            strRetry = "Connect_Retry";
                        objs[i].GetComponentInChildren<UILabel>().text = strRetry;
                    }
                    else if (m_IsForceQuit)
                    {
                        string strQuit = DataManager.Instance().GetGameText("App_Quit");
                        if (string.IsNullOrEmpty(strQuit))
                            strQuit = "App_Quit";
                        objs[i].GetComponentInChildren<UILabel>().text = strQuit;
                    }

                    objs[i].gameObject.SetActive(true);
                }
                else if (objs[i].name == "TwoButtons")
                {
                    objs[i].gameObject.SetActive(false);
                }
                m_IsOneButton = true;
            }
        }

        // An empty message leaves the prefab text untouched. Otherwise the message is used as a
        // text key, for example the name of EErrorType_AccountBlock, and is shown unchanged when
        // no text exists for it.
        if (string.IsNullOrEmpty(message))
            return;

        string strMessage = DataManager.Instance().GetGameText(message);
        if (string.IsNullOrEmpty(strMessage))
            strMessage = message;

        // Every label named Text under the popup gets the message, including inactive ones.
        UILabel[] pAllLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < pAllLabels.Length; ++i)
        {
            if (pAllLabels[i].name == "Text")
                pAllLabels[i].text = strMessage;
        }
    }

    /// <summary>
    /// UI제거
    /// </summary>
    public override void Release()
    {
        // How the flags and the click map to actions: one button with retry reconnects, one button
        // with force quit calls AppQuit, two buttons with Cancel quit, and two buttons with OK
        // reconnect. Any other combination only releases the UI.
        if (m_IsOneButton)
        {
            if (m_IsReconnect && m_bOk)
            {
                if (m_pNetworkUI != null)
                {
                    m_pNetworkUI.Reconnect(m_bOk);
                }
                else if (m_pLoginNetworkUI != null)
                {
                    m_pLoginNetworkUI.Reconnect(m_bOk);
                }

                {
                    // After the reconnect request, every registered UI is told it no longer waits
                    // for the server; entries that are not a UIBase are skipped.
                    IDictionaryEnumerator enumerator = UIManager.Instance().GetUIDic().GetEnumerator();

                    while (enumerator.MoveNext())
                    {
                        UIBase pUI_ = enumerator.Value as UIBase;

                        if (pUI_ == null)
                        {
                            continue; // {} 대신에 continue
                        } 

                        pUI_.m_bWaitServer = false;
                    }
                }
            }
            else if (m_IsForceQuit && !m_bOk)
            {
                if (m_pNetworkUI != null)
                {
                    m_pNetworkUI.AppQuit(m_bOk);
                }
                else if (m_pLoginNetworkUI != null)
                {
                    m_pLoginNetworkUI.AppQuit(m_bOk);
                }
            }
        }
        else
        {
            // In the two-button layout both flags are true, so m_bOk alone decides: Cancel left it
            // false, which quits, and OK set it true, which reconnects.
            if (m_IsForceQuit && !m_bOk)
            {
                if (m_pNetworkUI != null)
                {
                    m_pNetworkUI.AppQuit(m_bOk);
                }
                else if (m_pLoginNetworkUI != null)
                {
                    m_pLoginNetworkUI.AppQuit(m_bOk);
                }
            }
            else if (m_IsReconnect && m_bOk)
            {
                if (m_pNetworkUI != null)
                {
                    m_pNetworkUI.Reconnect(m_bOk);
                }
                else if (m_pLoginNetworkUI != null)
                {
                    m_pLoginNetworkUI.Reconnect(m_bOk);
                }

                {
                    // Same reset as in the one-button branch: each UIBase in UIManager's
                    // dictionary stops waiting for the server.
                    IDictionaryEnumerator enumerator = UIManager.Instance().GetUIDic().GetEnumerator();

                    while (enumerator.MoveNext())
                    {
                        UIBase pUI_ = enumerator.Value as UIBase;

                        if (pUI_ == null)
                        {
                            continue; // {} 대신에 continue
                        } 

                        pUI_.m_bWaitServer = false;
                    }
                }
            }
        }

        base.Release();
    }







    #endregion
    #region 프로퍼티
    /// <summary>
    /// UI클릭
    /// </summary>
    public override void OnClick(GameObject gs)
    {
        if (gs == null)
        {
            return;
        }

        if (m_IsOneButton)
        {
            // In one-button mode only PopupOKButton acts. m_bOk becomes true for retry or false
            // for quit, so Release takes the matching branch; with neither flag set, m_bOk is left
            // unchanged.
            if (gs.name == "PopupOKButton")
            {
                if (m_IsReconnect)
                {
                    m_bOk = true;
                }
                else if (m_IsForceQuit)
                {
                    m_bOk = false;
                }

                CloseUI();
            }
        }
        else
        {
            // Two-button mode: Cancel stores false (quit) and OK stores true (retry) before
            // closing.
            if (gs.name == "PopupCancelButton")
            {
                m_bOk = false;
                CloseUI();
            }
            else if (gs.name == "PopupOKButton")
            {
                m_bOk = true;
                CloseUI();
            }
        }
    }
    #endregion
    #region 업데이트
    /// <summary>
    /// UI갱신
    /// </summary>
    public override bool Update()
    {
        // While the NoInput UI is active, input is switched back on at every update so the popup's
        // buttons stay clickable.
        UIBase pInput = UIManager.Instance().GetUI("NoInput");
        if (pInput.GetActive())
        {
            // 입력 가능 설정
            UIManager.Instance().SetUIInteractiveEnable(true, true);
        }
        return true;
    }
    #endregion
    #region 종료
    /// <summary>
    /// UI제거
    /// </summary>
    public override bool CloseUI()
    {
        // The popup is removed by its registered name; the reconnect or quit decision is carried
        // out in Release, not here.
        UIManager.Instance().RemoveUI("ServerReconnectUI");
        return true;
    }
    #endregion
}
