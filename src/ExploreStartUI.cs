using System;
using UnityEngine;

/// <summary>
/// Party screen for a ship's voyage. Each of the five ships has its own party (slot types
/// Explore1..Explore5); the sixth slot ("HeroIcon6") is a friend's helper picked on FriendSelUI.
/// "StartButton" saves the party and sends the voyage request.
/// </summary>
public class ExploreStartUI : PartyStartUI
{
    private EPlaySlotType m_eSlot = EPlaySlotType.EPlaySlotType_Explore1;
    private int m_iArea = 0;
    private int m_iHourType = 1;
    private int m_iShipIndex = 0;

    public ExploreStartUI()
        : base()
    {
    }

    /// <summary>
    /// iArea is ExploreUI's area index (0 or 1), iHourType the voyage length, iShipIndex the ship
    /// (0..4) whose party is edited.
    /// </summary>
    public void SetInfo(int iArea, int iHourType, int iShipIndex)
    {
        m_iArea = iArea;
        m_iHourType = iHourType;
        m_iShipIndex = iShipIndex;
        m_eSlot = EPlaySlotType.EPlaySlotType_Explore1 + iShipIndex;

        m_pModeStart.Create(m_pParent, this);
        m_pModeStart.SetSlotType(m_eSlot, false);
        RefreshFriendSlot();

        SetActiveTopMenu(false);
    }

    protected override EPlaySlotType GetStartSlotType()
    {
        return m_eSlot;
    }

    /// <summary>
    /// The ship's party is saved on the server first; the voyage request follows its reply.
    /// </summary>
    protected override void SendStart()
    {
        m_bWait = true;
        m_pModeStart.m_bChangeUnit = false;
        JCNetworkManager.Instance.SendExploreSlotReq(new JCCallbackFunc(OnExploreSlot), m_eSlot);
    }

    public void OnExploreSlot(short sError)
    {
        if (sError != 0)
        {
            m_bWait = false;
            return;
        }

        MyShipData pShip = JCNetworkManager.Instance.m_pExploreMyData.m_ExploreShipDesc[m_iShipIndex];
        long lFriendUID = m_pModeStart.m_pSelectFriend != null ? m_pModeStart.m_pSelectFriend.m_FriendAccountUID : 0;
        JCNetworkManager.Instance.SendExploreStartVoyageReq(pShip.m_ShipUID, (short)(m_iArea + 1), (short)m_iHourType, lFriendUID, m_pModeStart.GetUnitPower(), new JCCallbackFunc(OnStartVoyage));
    }

    public void OnStartVoyage(short sError)
    {
        if (sError != 0)
        {
            m_bWait = false;
            return;
        }
        JCNetworkManager.Instance.SendExploreStatusReq(new JCCallbackFunc(OnExploreStatus));
    }

    public void OnExploreStatus(short sError)
    {
        m_bWait = false;
        CloseUI();
    }

    protected override void OnClosed()
    {
        ExploreUI pExplore = UIManager.Instance().GetUI("ExploreUI") as ExploreUI;
        if (pExplore != null)
        {
            pExplore.SetActive(true);
            pExplore.Refresh();
        }
    }
}
