using System;
using UnityEngine;

/// <summary>
/// Sends a ship out on a voyage in one sea area: the player picks the voyage length
/// ("TimeButton1".."TimeButton3", hour type 1..3); the first ship that is in port then gets its
/// party on ExploreStartUI, which sends the voyage request.
/// </summary>
public class ExplorePopupUI : UIBase
{
    /// <summary>
    /// Area index as ExploreUI counts it: 0 for "Info1", 1 for "Info2". The server area is + 1.
    /// </summary>
    private int m_iArea = 0;
    private int m_iHourType = 0;
    private int m_iShipIndex = -1;
    private UILabel m_pShipLabel;
    private UIButton[] m_pTimeButtons = new UIButton[3];

    public ExplorePopupUI()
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

        UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < pButtons.Length; i++)
        {
            for (int j = 0; j < m_pTimeButtons.Length; j++)
            {
                if (pButtons[i].name == "TimeButton" + (j + 1))
                {
                    m_pTimeButtons[j] = pButtons[i];
                }
            }
        }

        UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < pLabels.Length; i++)
        {
            if (pLabels[i].name == "ShipLabel")
            {
                m_pShipLabel = pLabels[i];
            }
        }
    }

    /// <summary>
    /// iArea: 0 or 1. The first ship in port is the one that will sail.
    /// </summary>
    public void Setting(int iArea)
    {
        m_iArea = iArea;
        m_iShipIndex = -1;
        MyShipData[] pShips = JCNetworkManager.Instance.m_pExploreMyData.m_ExploreShipDesc;
        for (int i = 0; i < pShips.Length; i++)
        {
            if (pShips[i] != null && pShips[i].m_ShipState == (int)ExploreShipStatus.ExploreShipStatus_Ready)
            {
                m_iShipIndex = i;
                break;
            }
        }

        if (m_pShipLabel != null)
        {
            m_pShipLabel.text = string.Empty + (m_iShipIndex + 1);
        }

        for (int i = 0; i < m_pTimeButtons.Length; i++)
        {
            if (m_pTimeButtons[i] != null)
            {
                SetEnabled(m_pTimeButtons[i], m_iShipIndex >= 0, true);
            }
        }
    }

    public override void OnClick(GameObject gs)
    {
        switch (gs.name)
        {
            case "CloseButton":
            case "PopupCloseButton":
            case "PopupCancelButton":
                CloseUI();
                return;
        }

        for (int i = 0; i < m_pTimeButtons.Length; i++)
        {
            if (m_pTimeButtons[i] != null && gs == m_pTimeButtons[i].gameObject)
            {
                if (m_iShipIndex < 0)
                {
                    return;
                }
                m_iHourType = i + 1;
                UIManager.Instance().AddUI("ExploreStartUI", new UICallback(Callback_ExploreStartUI), m_iShipIndex);
                return;
            }
        }
    }

    public void Callback_ExploreStartUI(UIBase pUI, int iSel)
    {
        ExploreStartUI pStart = pUI as ExploreStartUI;
        if (pStart == null)
        {
            return;
        }
        pStart.SetInfo(m_iArea, m_iHourType, iSel);

        ExploreUI pExplore = UIManager.Instance().GetUI("ExploreUI") as ExploreUI;
        if (pExplore != null)
        {
            pExplore.SetActive(false);
        }
        UIManager.Instance().RemoveUI("ExplorePopupUI");
    }

    public override bool CloseUI()
    {
        UIManager.Instance().RemoveUI("ExplorePopupUI");
        return false;
    }
}
