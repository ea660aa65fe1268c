/*
 * Builds the server selection list. It gathers the servers from DataManager's three groups,
 * leaving out those with status "0", sorts them by server number and binds one to each row of a
 * DragPanel. A separate LastLoginButton is bound to one chosen server: the player's own server if
 * found, otherwise a default-flagged, new-flagged or highest-status server. ConnectServerUIInfo
 * holds one row's widgets. The one-argument SetServerUIInfo finds them by child name, and the
 * two-argument overload fills them from a ConnectServerInfo. Clicking a bound row passes its
 * server to JCNetworkManager.SelectServer, refreshes LoginUI and closes this UI.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Widgets of one server row plus the server bound to it; pServer stays null while nothing is
/// bound, and SelServer ignores such a row.
/// </summary>
public class ConnectServerUIInfo
{
    public ConnectServerInfo pServer;
    public UIButton pEnterButton;
    public UILabel pServerName;
    public UILabel pServerStatus;
    public UISprite pNewImg;
    public UISprite pRecommendImg;
    public UILabel pServerLvLabel;
    public UISprite pEmblemImg;
}

/// <summary>
/// UI구조체
/// </summary>
public class ServerSelUI : UIBase
{
    // 클래스
    private DragPanel m_pDragPanel = new DragPanel();
    /// <summary>
    /// Holds one entry per DragPanel item that has at least one UIButton; entry i is bound to the
    /// i-th server in sorted order.
    /// </summary>
    protected List<ConnectServerUIInfo> m_plstServer = new List<ConnectServerUIInfo>();
    protected ConnectServerUIInfo m_pSelectUI = null;
    /// <summary>
    /// The row behind LastLoginButton, created up front so its widgets can be looked up during
    /// Create.
    /// </summary>
    protected ConnectServerUIInfo m_pBeforeConnetUI = new ConnectServerUIInfo();
    protected bool m_bServerWait = false;
    /// <summary>
    /// One list per group, indexed by the integer value of each server's eServerGroup.
    /// </summary>
    protected List<ConnectServerInfo>[] m_pPossibleServerList = new List<ConnectServerInfo>[3] ;

    #region 생성 & 초기화 & 이벤트 처리

    // 서버 점검 상태 체크 dic 선언
    private static Dictionary<string, int> m_svStatusDic;

    /// <summary>
    /// UI생성
    /// </summary>
    /// 
    public override void Create()
    {
        base.Create();

        if (m_pParent == null)
        {
            return;
        }

        int iIndex = 0;
        int iIndex1 = 0;
        UIManager pMan = UIManager.Instance();
        int iGroup = 0;
        int iServerCount = 0;
        int iPossibleCount = 0;

        ConnectServerInfo pLast = null;
        ConnectServerInfo pRecommend = null;

        // Fresh lists are created on each Create, so servers do not pile up across calls.
        for (iIndex = 0;iIndex < m_pPossibleServerList.Length;++iIndex)
        {
            m_pPossibleServerList[iIndex] = new List<ConnectServerInfo>();
        }

        for(iGroup = 0;iGroup < m_pPossibleServerList.Length;++iGroup)
        {
            // Groups are read by casting 0, 1 and 2 to ServerGroupType; each server is then filed
            // under its own eServerGroup.
            iServerCount = DataManager.Instance().GetServerListCount((ServerGroupType)iGroup);

            for(iIndex = 0;iIndex < iServerCount;++iIndex)
            {
                ConnectServerInfo pServer = DataManager.Instance().GetServerList((ServerGroupType)iGroup, iIndex);

                if (pServer == null)
                {
                    continue;
                }

                // A server with status "0" is left out and not counted, so it never gets a row;
                // any other status, including an empty one, is kept.
                bool bInspect = true;

                if (pServer.strServerStat == "0")
                {
                    bInspect = false;
                }

                if (!bInspect)
                {
                    continue;
                }

                m_pPossibleServerList[(int)pServer.eServerGroup].Add(pServer);

                ++ iPossibleCount;
            }
        }

        // Only the transform named ListPanel creates the panel. It gets one button template named
        // Element and one item per kept server, so 5 kept servers give 5 items.
        Transform[] pTransformList = this.m_pParent.GetComponentsInChildren<Transform>(true);
        foreach (Transform pTransform in pTransformList)
        {
            switch (pTransform.name)
            {
                case "ListPanel":
                    m_pDragPanel = new DragPanel();
                    m_pDragPanel.Create(pTransform.gameObject);
                    m_pDragPanel.SettingButtonCnt(1);
                    m_pDragPanel.SettingButtonInfo(0, "Element");
                    m_pDragPanel.ResetUICount(iPossibleCount, true);
                break;
            }
        }

        // Items without any UIButton get no entry, so m_plstServer can be shorter than the panel
        // count.
        m_plstServer.Clear();

        PanelItemInfo pItem = null;

        for (iIndex = 0;iIndex < m_pDragPanel.GetPanelCount();++iIndex)
        {
            pItem = m_pDragPanel.GetItem(iIndex);
            UIButton[] pButtonList = pItem.pPanelRootObj.GetComponentsInChildren<UIButton>(true);

            if (pButtonList == null || pButtonList.Length <= 0)
            {
                continue;
            }

            // The entry is added even when no Element button is found; its pEnterButton then stays
            // null, and SetServerUIInfo returns without looking up widgets.
            ConnectServerUIInfo pServerUI = new ConnectServerUIInfo();
            m_plstServer.Add(pServerUI);

            for (iIndex1 = 0; iIndex1 < pButtonList.Length; ++iIndex1)
            {
                if (pButtonList[iIndex1].name == "Element")
                {
                    pServerUI.pEnterButton = pButtonList[iIndex1];
                    break;
                }
            }

            SetServerUIInfo(pServerUI);
        }


        // Merges the three group lists into one and sorts it with SortConnectServerInfo, which
        // orders by iServerNO from lowest to highest.
        ConnectServerInfo pUserServer = null;
        List<ConnectServerInfo> pServerList = new List<ConnectServerInfo>();

        for (iIndex = 0;iIndex < m_pPossibleServerList.Length;++iIndex)
        {
            for (iIndex1 = 0;iIndex1 < m_pPossibleServerList[iIndex].Count;++iIndex1)
            {
                pServerList.Add(m_pPossibleServerList[iIndex][iIndex1]);
            }
        }

        pServerList.Sort(SortConnectServerInfo);
        
        // Servers beyond the number of rows get no row and are not considered for pLast,
        // pRecommend or pUserServer.
        for (iIndex = 0;iIndex < pServerList.Count;++iIndex)
        {
            if (m_plstServer.Count <= iIndex)
            {
                break;
            }

            // A server flagged new becomes pLast, and the last such server in sort order wins. A
            // server flagged default becomes pRecommend and replaces any earlier pick.
            if (pServerList[iIndex].strServerNew == "1")
            {
                pLast = pServerList[iIndex];
            }
            else if (pServerList[iIndex].strServerDefault == "1")
            {
                pRecommend = pServerList[iIndex];
            }
            else
            {
                // Until a default server is found, the unflagged server with the highest numeric
                // status becomes pRecommend, and ties go to the later server. For example,
                // statuses "2", "3", "1" leave the "3" server. A status that does not parse is
                // never picked.
                if(pRecommend == null || pRecommend.strServerDefault != "1")
                {
                    int iLastStatue = 0;
                    int iStatus = 0;

                    if(Int32.TryParse(pServerList[iIndex].strServerStat, out iStatus))
                    {
                        if (pRecommend == null)
                        {
                            pRecommend = pServerList[iIndex];
                        }
                        else
                        {
                            if (Int32.TryParse(pRecommend.strServerStat, out iLastStatue))
                            {
                                if (iStatus >= iLastStatue)
                                {
                                    pRecommend = pServerList[iIndex];
                                }
                            }
                        }
                    }
                }
            }            

            // The player's own server is matched on the strServerCode from MyInfo and the first
            // match is kept; nothing matches when MyInfo or its code is null or empty.
            if (pUserServer == null &&
                DataManager.Instance().GetMyInfo() != null &&
                !string.IsNullOrEmpty(DataManager.Instance().GetMyInfo().strServerCode))
            {
                if (pServerList[iIndex].strServerCode == DataManager.Instance().GetMyInfo().strServerCode)
                {
                    pUserServer = pServerList[iIndex];
                }
            }

            SetServerUIInfo(m_plstServer[iIndex], pServerList[iIndex]);
        }

        // The last-login button's widgets are looked up here, before a server is bound to it
        // below.
        UIButton[] aryButton = this.m_pParent.GetComponentsInChildren<UIButton>(true);
        for (iIndex = 0; iIndex < aryButton.Length; ++iIndex)
        {
            if (aryButton[iIndex].name == "LastLoginButton")
            {
                m_pBeforeConnetUI.pEnterButton = aryButton[iIndex];
                SetServerUIInfo(m_pBeforeConnetUI);
            }
        }



        // Order of choice for the last-login row: the player's own server; else pLast when there
        // is no pRecommend; else a default-flagged pRecommend; else pLast; else the status-based
        // pick. For example, a new server N plus a plain server P gives N, and adding a default
        // server D gives D. If nothing applies, the row keeps a null server and clicks on it are
        // ignored.
        if (pUserServer != null)
        {
            SetServerUIInfo(m_pBeforeConnetUI, pUserServer);
        }
        else if (pRecommend == null && pLast != null)
        {
            SetServerUIInfo(m_pBeforeConnetUI, pLast);
        }
        else if (pRecommend != null)
        {
            if (pRecommend.strServerDefault == "1")
            {
                SetServerUIInfo(m_pBeforeConnetUI, pRecommend);
            }
            else if (pLast != null)
            {
                SetServerUIInfo(m_pBeforeConnetUI, pLast);
            }
            else
            {
                SetServerUIInfo(m_pBeforeConnetUI, pRecommend);
            }
        }
    }

    private bool ServerStateInspection(ConnectServerInfo pServerInfo)
    {
        if (pServerInfo.strServerStat == "1")
        {
            return true;
        }

        return false;
    }

    private float ServerStatePoint(ConnectServerInfo pServerInfo)
    {
        float fPoint = 0;

        if (pServerInfo.eServerGroup == ServerGroupType.EGroup_English && DataManager.Instance().m_eLanguageType == ELanguageType.ELanguageType_English ||
            pServerInfo.eServerGroup == ServerGroupType.EGroup_Korea && DataManager.Instance().m_eLanguageType == ELanguageType.ELanguageType_Korea ||
            pServerInfo.eServerGroup == ServerGroupType.EGroup_Global && DataManager.Instance().m_eLanguageType != ELanguageType.ELanguageType_Korea && DataManager.Instance().m_eLanguageType != ELanguageType.ELanguageType_English)
        {
            fPoint += 4;
        }

        if (pServerInfo.strServerDefault == "1")
        {
            fPoint += 2;
        }

        if (pServerInfo.strServerNew == "1")
        {
            fPoint += 1;
        }

        return fPoint;
    }

    /// <summary>
    /// Entries with the same strServerCode compare as equal; otherwise the result is the comparison
    /// of iServerNO, lowest first.
    /// </summary>
    private int SortConnectServerInfo(ConnectServerInfo pDest, ConnectServerInfo pSour)
    {
        int iResult = 0;

        if (pDest.strServerCode == pSour.strServerCode)
        {
            return 0;
        }

        if ((iResult = pDest.iServerNO.CompareTo(pSour.iServerNO)) != 0)
        {
        }

        return iResult;
    }
    #endregion
    #region 프로토콜
    /// <summary>
    /// 서버선택 UI
    /// </summary>
    public void SetServerUIInfo(ConnectServerUIInfo pInfo)
    {
        if (pInfo == null ||
            pInfo.pEnterButton == null)
        {
            return;
        }

        UILabel[] pStatusLabelInfo = pInfo.pEnterButton.GetComponentsInChildren<UILabel>(true);

        int iIndex = 0;

        for (iIndex = 0;iIndex < pStatusLabelInfo.Length;++iIndex)
        {
            if (pStatusLabelInfo[iIndex].name == "ServerNameLabel")
            {
                pInfo.pServerName = pStatusLabelInfo[iIndex];
            }
            else if(pStatusLabelInfo[iIndex].name == "ServerStateLabel")
            {
                pInfo.pServerStatus = pStatusLabelInfo[iIndex];
            }
            else if (pStatusLabelInfo[iIndex].name == "LevelLabel")
            {
                pInfo.pServerLvLabel = pStatusLabelInfo[iIndex];
            }
        }

        UISprite[] pStatusImageInfo = pInfo.pEnterButton.GetComponentsInChildren<UISprite>(true);

        for (iIndex = 0; iIndex < pStatusImageInfo.Length; ++iIndex)
        {
            if (pStatusImageInfo[iIndex].name == "NewImg")
            {
                pInfo.pNewImg = pStatusImageInfo[iIndex];
            }
            else if (pStatusImageInfo[iIndex].name == "RecommendImg")
            {
                pInfo.pRecommendImg = pStatusImageInfo[iIndex];
            }
            else if (pStatusImageInfo[iIndex].name == "ServerEmblem")
            {
                pInfo.pEmblemImg = pStatusImageInfo[iIndex];
            }
        }

    }

    /// <summary>
    /// Binds pInfo to the row. A null server hides the button; otherwise the button is shown and
    /// each widget that was found is updated, and missing widgets are skipped.
    /// </summary>
    public void SetServerUIInfo(ConnectServerUIInfo pUI, ConnectServerInfo pInfo)
    {
        if (pUI == null)
        {
            return;
        }

        pUI.pServer = pInfo;

        if (pUI.pServer == null)
        {
            if (pUI.pEnterButton != null &&
                pUI.pEnterButton.gameObject.activeSelf)
            {
                pUI.pEnterButton.gameObject.SetActive(false);
            }
        }
        else
        {
            if (pUI.pEnterButton != null &&
                !pUI.pEnterButton.gameObject.activeSelf)
            {
                pUI.pEnterButton.gameObject.SetActive(true);
            }

            if (pUI.pServerName != null)
            {
                pUI.pServerName.text = pInfo.strName;
            }

            if (pUI.pServerStatus != null)
            {
                // Status mapping: empty or "3" uses SERVER_ChooseUI_State_2, "2" uses State_1 and
                // "1" uses State_0, each with its own text color. Any other value leaves the label
                // as it was.
                if (string.IsNullOrEmpty(pInfo.strServerStat) ||
                    pInfo.strServerStat == "3")
                {
                    pUI.pServerStatus.text = DataManager.Instance().GetGameText("SERVER_ChooseUI_State_2");
                    pUI.pServerStatus.color = new Color(0.53333336f, 0.9607843f, 0.07450981f);
                }

                if (pInfo.strServerStat == "2")
                {
                    pUI.pServerStatus.text = DataManager.Instance().GetGameText("SERVER_ChooseUI_State_1");
                    pUI.pServerStatus.color = new Color(1f, 0.7411765f, 0.16078432f);
                }

                if (pInfo.strServerStat == "1")
                {
                    pUI.pServerStatus.text = DataManager.Instance().GetGameText("SERVER_ChooseUI_State_0");
                    pUI.pServerStatus.color = new Color(0.972549f, 0.20784314f, 0.20784314f);
                }
            }

            // The new and recommend marks are shown only when their flag string is exactly "1".
            if (pUI.pNewImg != null)
            {
                if (pInfo.strServerNew == "1")
                {
                    pUI.pNewImg.gameObject.SetActive(true);
                }
                else
                {
                    pUI.pNewImg.gameObject.SetActive(false);
                }
            }

            if (pUI.pRecommendImg != null)
            {
                if (pInfo.strServerDefault == "1")
                {
                    pUI.pRecommendImg.gameObject.SetActive(true);
                }
                else
                {
                    pUI.pRecommendImg.gameObject.SetActive(false);
                }
            }

            if (pUI.pServerLvLabel != null)
            {
                // The level is shown only when strServerCharLV is a positive number: "12" gives
                // "Lv.12", while an empty value or "0" clears the label.
                bool bCheck = false;

                if (!string.IsNullOrEmpty(pInfo.strServerCharLV))
                {
                    int iLv = Int32.Parse(pInfo.strServerCharLV);
                    if (iLv > 0)
                    {
                        bCheck = true;
                    }
                }

                if (!bCheck)
                {
                    pUI.pServerLvLabel.text = string.Empty;
                }
                else
                {
                    pUI.pServerLvLabel.text = "Lv." + pInfo.strServerCharLV;
                }
            }

            if (pUI.pEmblemImg != null)
            {
                // Icon index 0 hides the emblem; otherwise the sprite name uses a two-digit index,
                // so 3 becomes ServerEmblem03 and 12 becomes ServerEmblem12.
                if (pInfo.iIconIdx == 0)
                {
                    pUI.pEmblemImg.gameObject.SetActive(false);
                }
                else
                {
                    pUI.pEmblemImg.gameObject.SetActive(true);

                    pUI.pEmblemImg.spriteName = string.Format("ServerEmblem{0:00}", pInfo.iIconIdx);
                }
            }
        }
    }
    #endregion
    #region 메모리 해제
    /// <summary>
    /// UI제거
    /// </summary>
    public override void Release()
    {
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

        // Clicks are ignored while m_bServerWait is set.
        if (m_bServerWait)
        {
            return;
        }

        if (gs.name == "CloseButton")
        {
            CloseUI();
            return;
        }

        // Every row whose enter button is the clicked object is passed on; SelServer skips rows
        // with no bound server.
        for (int iIndex = 0;iIndex < m_plstServer.Count;++iIndex)
        {
            if (m_plstServer[iIndex].pEnterButton.gameObject == gs)
            {
                SelServer(m_plstServer[iIndex]);
            }
        }
        
        // The last-login button is checked on its own because it is not in m_plstServer, and only
        // when a server was bound to it.
        if (m_pBeforeConnetUI != null &&
            m_pBeforeConnetUI.pServer != null &&
            m_pBeforeConnetUI.pEnterButton != null &&
            m_pBeforeConnetUI.pEnterButton.gameObject == gs)
        {
            SelServer(m_pBeforeConnetUI);
            return;
        }
    }

    /// <summary>
    /// 서버선택
    /// </summary>
    public void SelServer(ConnectServerUIInfo pUI)
    {
        // A row without a bound server is ignored. Otherwise the server goes to
        // JCNetworkManager.SelectServer, LoginUI's server label is refreshed and the UI closes. On
        // Android and iOS, LoginUI.SetStartUI is also called with LineManager's access token.
        if (pUI == null ||
            pUI.pServer == null)
        {
            return;
        }

        m_pSelectUI = pUI;

        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer)
        {
            JCNetworkManager.Instance.SelectServer(m_pSelectUI.pServer);
            LoginUI pUI_ = UIManager.Instance().GetUI("LoginUI") as LoginUI;

            if (pUI_ != null)
            {
                pUI_.ChangeServerLabel();				
                pUI_.SetStartUI(LineManager.Instance().m_sAccessToken);
            }

            CloseUI(); 
        }
        else
        {
            JCNetworkManager.Instance.SelectServer(m_pSelectUI.pServer);
            LoginUI pUI_ = UIManager.Instance().GetUI("LoginUI") as LoginUI;
            if (pUI_ != null)
                pUI_.ChangeServerLabel();
            CloseUI();
        }
    }
    #endregion
    #region 업데이트
    /// <summary>
    /// UI갱신
    /// </summary>
    public override bool Update()
    {
        return true;
    }
    #endregion
    #region 종료
    /// <summary>
    /// UI제거
    /// </summary>
    public override bool CloseUI()
    {
        // Removed through UIManager by its registered name, ServerSelUI.
        UIManager.Instance().RemoveUI("ServerSelUI");
        return true;
    }
    #endregion
}
