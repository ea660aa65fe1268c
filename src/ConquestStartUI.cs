using System;
using UnityEngine;

/// <summary>
/// Party screen before a sky tower floor battle. The floor's enemies and rewards come from
/// ModeStart (slot type Conquest); "StartButton" saves a changed party and starts the floor.
/// </summary>
public class ConquestStartUI : UIBase
{
    private ModeStart m_pModeStart = new ModeStart();
    private UIButton m_pButtonHero;
    private bool m_bWait = false;

    public ConquestStartUI()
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
        }

        m_pModeStart.Create(m_pParent, this);
        m_pModeStart.SetSlotType(EPlaySlotType.EPlaySlotType_Conquest, false);

        AllBGUI pAllBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
        if (pAllBG != null)
        {
            pAllBG.SetActiveTopMenu(false);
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
                if (JCNetworkManager.Instance.IsAllEmptyPlaySlot(EPlaySlotType.EPlaySlotType_Conquest))
                {
                    UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("NeedOneParty"), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
                }
                else if (JCNetworkManager.Instance.IsEmptyPlaySlot(EPlaySlotType.EPlaySlotType_Conquest))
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

        m_pModeStart.OnClick(gs);
    }

    public void PopupNeedMoreUnit(bool bOK)
    {
        if (bOK)
        {
            SendStart();
        }
    }

    private void SendStart()
    {
        m_bWait = true;
        if (m_pModeStart.m_bChangeUnit)
        {
            m_pModeStart.SendChangeSlot(null);
        }
        JCNetworkManager.Instance.SendConquestStartReq(new JCCallbackFunc(OnConquestStart));
    }

    public void OnConquestStart(short sError)
    {
        m_bWait = false;
        if (sError != 0)
        {
            return;
        }

        JCNetworkManager.Instance.m_PlayStageType = EPlaySlotType.EPlaySlotType_Conquest;
        ConquestInfo pInfo = DataManager.Instance().GetConquestInfo(JCNetworkManager.Instance.m_ConquestData.m_ConquestTID);
        LoadingScene pLoading = SceneManager.Instance().GetScene(SceneType.EScene_Loading) as LoadingScene;
        if (pLoading != null && pInfo != null)
        {
            pLoading.SetMapString(pInfo.ConquestMapName);
        }
        SceneManager.Instance().ChangeScene(SceneType.EScene_Game);
    }

    public override bool Update()
    {
        m_pModeStart.Update();
        SetEnabled(m_pButtonHero, UIManager.Instance().GetUI("FormationUI") == null, true);
        return true;
    }

    /// <summary>
    /// The tower screen was taken down when this screen opened, so leaving opens it again.
    /// </summary>
    public override bool CloseUI()
    {
        AllBGUI pAllBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
        if (pAllBG != null)
        {
            pAllBG.SetActiveTopMenu(true);
        }

        UIManager.Instance().RemoveUI("ConquestStartUI");
        if (UIManager.Instance().GetUI("FormationUI") != null)
        {
            UIManager.Instance().RemoveUI("FormationUI");
        }

        LobbyUI pLobby = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
        if (pLobby != null)
        {
            pLobby.OnClickConquestNew();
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
