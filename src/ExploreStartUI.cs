using System;
using UnityEngine;

/// <summary>
/// Party screen for a ship's voyage. Each of the five ships has its own party (slot types
/// Explore1..Explore5); the sixth slot ("HeroIcon6") is a friend's helper picked on FriendSelUI.
/// "StartButton" saves the party and sends the voyage request.
/// </summary>
public class ExploreStartUI : UIBase
{
    private ModeStart m_pModeStart = new ModeStart();
    private UIButton m_pButtonHero;
    private UIButton m_pButtonFriend;
    private EPlaySlotType m_eSlot = EPlaySlotType.EPlaySlotType_Explore1;
    private int m_iArea = 0;
    private int m_iHourType = 1;
    private int m_iShipIndex = 0;
    private bool m_bWait = false;

    public ExploreStartUI()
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
            if (pButtons[i].name == "HeroButton")
            {
                m_pButtonHero = pButtons[i];
                SetNewIcon(m_pButtonHero.gameObject, "NewImg", JCNetworkManager.Instance.IsCheckHeroNew());
            }
            else if (pButtons[i].name == "HeroIcon6")
            {
                m_pButtonFriend = pButtons[i];
            }
        }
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

        AllBGUI pAllBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
        if (pAllBG != null)
        {
            pAllBG.SetActiveTopMenu(false);
        }
    }

    /// <summary>
    /// Draws the chosen friend's leader in the friend slot, or an empty slot.
    /// </summary>
    public void RefreshFriendSlot()
    {
        if (m_pButtonFriend == null)
        {
            return;
        }
        JCFriend pFriend = m_pModeStart.m_pSelectFriend;
        if (pFriend != null)
        {
            SetUnitSlot(m_pButtonFriend.gameObject, pFriend.m_LeaderSlot, 100, 50, false);
        }
        else
        {
            SetUnitSlotEmpty(m_pButtonFriend.gameObject);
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

            case "StartButton":
                if (JCNetworkManager.Instance.IsAllEmptyPlaySlot(m_eSlot))
                {
                    UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("NeedOneParty"), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
                }
                else if (JCNetworkManager.Instance.IsEmptyPlaySlot(m_eSlot))
                {
                    UIManager.Instance().OpenPopup(new PopupCallBack(PopupNeedMoreUnit), null, DataManager.Instance().GetGameText("notenoughparty"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0, string.Empty);
                }
                else
                {
                    SendSlot();
                }
                return;

            case "HeroButton":
                {
                    LobbyScene pLobby = SceneManager.Instance().GetScene(SceneType.EScene_Lobby) as LobbyScene;
                    if (pLobby != null)
                    {
                        pLobby.CreateUI(HSceneUI.HEROUI, 0, this);
                    }
                }
                return;
        }

        // The party slots, the friend slot ("HeroIcon6") and "PartyEditButton" belong to ModeStart.
        m_pModeStart.OnClick(gs);
    }

    public void PopupNeedMoreUnit(bool bOK)
    {
        if (bOK)
        {
            SendSlot();
        }
    }

    /// <summary>
    /// The ship's party is saved on the server first; the voyage request follows its reply.
    /// </summary>
    private void SendSlot()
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

    public override bool Update()
    {
        m_pModeStart.Update();
        SetEnabled(m_pButtonHero, UIManager.Instance().GetUI("FormationUI") == null, true);
        return true;
    }

    public override bool CloseUI()
    {
        AllBGUI pAllBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
        if (pAllBG != null)
        {
            pAllBG.SetActiveTopMenu(true);
        }

        UIManager.Instance().RemoveUI("ExploreStartUI");
        if (UIManager.Instance().GetUI("FormationUI") != null)
        {
            UIManager.Instance().RemoveUI("FormationUI");
        }

        ExploreUI pExplore = UIManager.Instance().GetUI("ExploreUI") as ExploreUI;
        if (pExplore != null)
        {
            pExplore.SetActive(true);
            pExplore.Refresh();
        }
        return false;
    }

    public override void SetActive(bool bActive)
    {
        if (bActive)
        {
            AllBGUI pAllBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
            if (pAllBG != null)
            {
                pAllBG.SetActiveTopMenu(false);
            }
            m_pModeStart.m_bRefresh = true;
            if (m_pButtonHero != null)
            {
                SetNewIcon(m_pButtonHero.gameObject, "NewImg", JCNetworkManager.Instance.IsCheckHeroNew());
            }
        }
        base.SetActive(bActive);
    }
}
