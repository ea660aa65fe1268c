/*
 * Shows the player's sea battle record one page at a time, fetched from the server. Create finds
 * the first row ("Record1"), which serves as the template, the page and empty-list labels, and the
 * detail panel's six hero icons. RequestPage sends a page request, and its reply lands in
 * Callback_SendExploreBattleRecordReq, which rebuilds the rows from
 * JCNetworkManager.m_pExploreRecord. A row's detail button sends a second request, and its reply,
 * OnRecordDetail, fills the panel. m_bWait is set while either request is out, and OnClick ignores
 * taps until a reply clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sea battle record: who attacked the player's ships, whether they won and what they took, one
/// page at a time ("PrevButton"/"NextButton"). A row's "DetailButton" shows the attacker's party.
/// </summary>
public class ExploreRecordUI : UIBase
{
    /// <summary>
    /// Row 0 of the list; later rows are copies made beside it under the same parent.
    /// </summary>
    private GameObject m_pRowTemplate;
    /// <summary>
    /// Rows drawn for the current page, in record order, so a row's list index is also its record
    /// index. Entry 0 is the template itself.
    /// </summary>
    private List<GameObject> m_pRows = new List<GameObject>();
    private UILabel m_pPageLabel;
    private UILabel m_pNoneLabel;
    private GameObject m_pDetailPanel;
    /// <summary>
    /// The five icons before the last show the attacker's defense slots; the last one shows the
    /// friend slot.
    /// </summary>
    private UIButton[] m_pDetailIcons = new UIButton[6];
    /// <summary>
    /// Page last returned by the server. It starts at 1, so PrevButton does nothing before the
    /// first reply.
    /// </summary>
    private int m_iPage = 1;
    /// <summary>
    /// True while a page or detail request is out; OnClick drops every tap until the reply clears
    /// it.
    /// </summary>
    private bool m_bWait = false;

    public ExploreRecordUI()
        : base()
    {
    }

    public override void Create()
    {
        base.Create();
        if (m_pParent == null)
        {
            return;
        }

        // The search includes inactive transforms, so the template and the hidden panel are found
        // whatever their current state.
        Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < pTrans.Length; i++)
        {
            if (pTrans[i].name == "Record1")
            {
                m_pRowTemplate = pTrans[i].gameObject;
            }
            else if (pTrans[i].name == "DetailPanel")
            {
                m_pDetailPanel = pTrans[i].gameObject;
            }
        }

        UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < pLabels.Length; i++)
        {
            if (pLabels[i].name == "PageLabel")
            {
                m_pPageLabel = pLabels[i];
            }
            else if (pLabels[i].name == "ListNoneLabel")
            {
                m_pNoneLabel = pLabels[i];
            }
        }

        if (m_pDetailPanel != null)
        {
            // Icons are searched only under the detail panel, so buttons with the same names
            // elsewhere are not picked up.
            UIButton[] pButtons = m_pDetailPanel.GetComponentsInChildren<UIButton>(true);
            for (int i = 0; i < pButtons.Length; i++)
            {
                for (int j = 0; j < m_pDetailIcons.Length; j++)
                {
                    if (pButtons[i].name == "HeroIcon" + (j + 1))
                    {
                        m_pDetailIcons[j] = pButtons[i];
                    }
                }
            }
        }
        SetActive(m_pDetailPanel, false);
    }

    public void Init()
    {
        m_bWait = false;
        SetActive(m_pDetailPanel, false);
        // The loop starts at 1 because entry 0 is the template. The template is kept and only
        // hidden, so it can be copied again for the next page.
        for (int i = 1; i < m_pRows.Count; i++)
        {
            Destroy(m_pRows[i]);
        }
        m_pRows.Clear();
        SetActive(m_pRowTemplate, false);
    }

    /// <summary>
    /// Draws the page that JCNetworkManager.m_pExploreRecord holds.
    /// </summary>
    public void Callback_SendExploreBattleRecordReq(short sError)
    {
        m_bWait = false;
        ExploreRecord pRecord = JCNetworkManager.Instance.m_pExploreRecord;
        // On an error the rows already shown stay as they are; only the wait flag is lifted.
        if (sError != 0 || pRecord == null)
        {
            return;
        }

        // Init removes the old rows before the new page is drawn, and also lifts the wait flag.
        Init();
        m_iPage = pRecord.m_Page;
        if (m_pPageLabel != null)
        {
            m_pPageLabel.text = string.Empty + m_iPage;
        }

        // The number of rows drawn is the smaller of the server's count and the array length, or 0
        // when there is no array. For example, m_DataCount 5 with an array of 10 draws 5 rows.
        int iCount = pRecord.m_BattleRecord == null ? 0 : Math.Min(pRecord.m_DataCount, pRecord.m_BattleRecord.Length);
        SetActive(m_pNoneLabel, iCount == 0);
        if (m_pRowTemplate == null)
        {
            return;
        }

        for (int i = 0; i < iCount; i++)
        {
            // The first record reuses the template. Record i (i > 0) gets a copy named "Record" +
            // (i + 1), so the names run Record1, Record2, and so on.
            GameObject pRow = m_pRowTemplate;
            if (i > 0)
            {
                pRow = CopyObject(m_pRowTemplate, m_pRowTemplate.transform.parent.gameObject);
                pRow.name = "Record" + (i + 1);
                UIManager.Instance().SettingUIPannel(pRow);
            }
            SetActive(pRow, true);
            SetRow(pRow, pRecord.m_BattleRecord[i]);
            m_pRows.Add(pRow);
        }

        // The grid is repositioned only after all rows exist, so it lays out every copy together.
        UIGrid pGrid = m_pRowTemplate.transform.parent != null ? m_pRowTemplate.transform.parent.GetComponent<UIGrid>() : null;
        if (pGrid != null)
        {
            pGrid.Reposition();
        }
    }

    private void SetRow(GameObject pRow, EXPLORE_BATTLERECORD pData)
    {
        UILabel[] pLabels = pRow.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < pLabels.Length; i++)
        {
            switch (pLabels[i].name)
            {
                case "UserLabel": pLabels[i].text = pData.m_NickName; break;
                case "LevelLabel": pLabels[i].text = string.Empty + pData.m_UserLevel; break;
                case "PlunderLabel": pLabels[i].text = string.Empty + pData.m_PlunderQuantity; break;
                // m_BattleTime is taken as DateTime ticks and shown as year-month-day hour:minute.
                case "TimeLabel": pLabels[i].text = new DateTime(pData.m_BattleTime).ToString("yyyy-MM-dd HH:mm"); break;
            }
        }

        UISprite[] pSprites = pRow.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < pSprites.Length; i++)
        {
            if (pSprites[i].name == "VictorySprite")
            {
                // Exactly one of the two sprites shows: victory for any nonzero m_Win, defeat for
                // 0.
                SetActive(pSprites[i], pData.m_Win != 0);
            }
            else if (pSprites[i].name == "DefeatSprite")
            {
                SetActive(pSprites[i], pData.m_Win == 0);
            }
        }
    }

    public override void OnClick(GameObject gs)
    {
        if (m_bWait)
        {
            return;
        }

        switch (gs.name)
        {
            case "CloseButton":
                CloseUI();
                return;
            case "DetailCloseButton":
                SetActive(m_pDetailPanel, false);
                return;
            case "PrevButton":
                // No request is sent for pages below 1. NextButton has no upper bound here, and
                // the page shown is whatever number the server sends back.
                if (m_iPage > 1)
                {
                    RequestPage(m_iPage - 1);
                }
                return;
            case "NextButton":
                RequestPage(m_iPage + 1);
                return;
            case "DetailButton":
                {
                    ExploreRecord pRecord = JCNetworkManager.Instance.m_pExploreRecord;
                    // The row is found as the button's parent, so DetailButton must sit directly
                    // under its row object. Any other placement gives -1, and nothing is sent.
                    int iRow = m_pRows.IndexOf(gs.transform.parent.gameObject);
                    if (pRecord == null || pRecord.m_BattleRecord == null || iRow < 0 || iRow >= pRecord.m_BattleRecord.Length)
                    {
                        return;
                    }
                    // The flag is raised before sending; OnRecordDetail clears it whether or not
                    // the reply is an error.
                    m_bWait = true;
                    JCNetworkManager.Instance.SendExploreBattleRecordDetailReq(new JCCallbackFunc(OnRecordDetail), pRecord.m_BattleRecord[iRow].m_RecordIndex);
                }
                return;
        }
    }

    private void RequestPage(int iPage)
    {
        // The flag is raised before the request; Callback_SendExploreBattleRecordReq lowers it, on
        // success or error.
        m_bWait = true;
        JCNetworkManager.Instance.InitExploreBattleRecord();
        JCNetworkManager.Instance.SendExploreBattleRecordReq(iPage, new JCCallbackFunc(Callback_SendExploreBattleRecordReq));
    }

    public void OnRecordDetail(short sError)
    {
        m_bWait = false;
        if (sError != 0)
        {
            return;
        }

        EXPLORE_BATTLERECORD_DETAIL pDetail = JCNetworkManager.Instance.m_pExploreMyData.m_RecordDetail;
        SetActive(m_pDetailPanel, true);
        for (int i = 0; i < m_pDetailIcons.Length; i++)
        {
            if (m_pDetailIcons[i] == null)
            {
                continue;
            }
            // The first five icons take the defense slots by index, only as far as the array
            // reaches, and the sixth takes the friend slot. An icon past the array's end keeps
            // what it showed before.
            if (i < 5 && pDetail.m_DefenseSlot != null && i < pDetail.m_DefenseSlot.Length)
            {
                SetUnitSlot(m_pDetailIcons[i].gameObject, pDetail.m_DefenseSlot[i], 0, 0, false);
            }
            else if (i == 5)
            {
                SetUnitSlot(m_pDetailIcons[i].gameObject, pDetail.m_FriendSlot, 0, 0, false);
            }
        }
    }

    public override bool CloseUI()
    {
        UIManager.Instance().RemoveUI("ExploreRecordUI");
        return false;
    }
}
