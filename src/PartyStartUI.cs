using System;
using UnityEngine;

/// <summary>
/// Base of the party screens before a mode's battle or voyage (sky tower floor and raid, explore,
/// world arena): the party is a ModeStart, which takes the clicks this screen does not;
/// "StartButton" checks the party and starts, "HeroButton" opens the hero list, "CloseButton"
/// closes with the party editor. The sixth slot ("HeroIcon6"), where the mode has one, is a
/// friend's helper.
/// </summary>
public class PartyStartUI : UIBase
{
    protected ModeStart m_pModeStart = new ModeStart();
    protected UIButton m_pButtonHero;
    protected UIButton m_pButtonFriend;
    protected bool m_bWait = false;

    public PartyStartUI()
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
    /// The party slot type "StartButton" checks before the start.
    /// </summary>
    protected virtual EPlaySlotType GetStartSlotType()
    {
        return EPlaySlotType.EPlaySlotType_Stage;
    }

    /// <summary>
    /// Sends the mode's start request once the party is checked.
    /// </summary>
    protected virtual void SendStart()
    {
    }

    /// <summary>
    /// What the screen shows again after it closes.
    /// </summary>
    protected virtual void OnClosed()
    {
    }

    /// <summary>
    /// The top bar with the currencies, hidden while the party screen is up.
    /// </summary>
    protected void SetActiveTopMenu(bool bActive)
    {
        AllBGUI pAllBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
        if (pAllBG != null)
        {
            pAllBG.SetActiveTopMenu(bActive);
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
                if (JCNetworkManager.Instance.IsAllEmptyPlaySlot(GetStartSlotType()))
                {
                    UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("NeedOneParty"), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
                }
                else if (JCNetworkManager.Instance.IsEmptyPlaySlot(GetStartSlotType()))
                {
                    UIManager.Instance().OpenPopup(new PopupCallBack(PopupNeedMoreUnit), null, DataManager.Instance().GetGameText("notenoughparty"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0, string.Empty);
                }
                else
                {
                    SendStart();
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
            SendStart();
        }
    }

    public override bool Update()
    {
        m_pModeStart.Update();
        SetEnabled(m_pButtonHero, UIManager.Instance().GetUI("FormationUI") == null, true);
        return true;
    }

    public override bool CloseUI()
    {
        SetActiveTopMenu(true);

        UIManager.Instance().RemoveUI(m_strUIPanelName);
        if (UIManager.Instance().GetUI("FormationUI") != null)
        {
            UIManager.Instance().RemoveUI("FormationUI");
        }

        OnClosed();
        return false;
    }

    public override void SetActive(bool bActive)
    {
        if (bActive)
        {
            SetActiveTopMenu(false);
            m_pModeStart.m_bRefresh = true;
            if (m_pButtonHero != null)
            {
                SetNewIcon(m_pButtonHero.gameObject, "NewImg", JCNetworkManager.Instance.IsCheckHeroNew());
            }
        }
        base.SetActive(bActive);
    }
}
