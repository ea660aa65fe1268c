using System;
using UnityEngine;

/// <summary>
/// World arena battle start: the six-hero party (heroes banned this league cannot play, shown on
/// "BanHeroIcon1".."8"), the player's score, rank and coins. "StartButton" saves a changed party,
/// spends a coin and finds an opponent.
/// </summary>
public class CombineArenaStartUI : UIBase
{
    private ModeStart m_pModeStart = new ModeStart();
    private UIButton m_pButtonHero;
    private UILabel m_pScoreLabel;
    private UILabel m_pRankLabel;
    private UILabel m_pCoinLabel;
    private bool m_bWait = false;

    public CombineArenaStartUI()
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

        UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < pLabels.Length; i++)
        {
            switch (pLabels[i].name)
            {
                case "ScoreLabel": m_pScoreLabel = pLabels[i]; break;
                case "RankingLabel": m_pRankLabel = pLabels[i]; break;
                case "CoinLabel": m_pCoinLabel = pLabels[i]; break;
            }
        }

        m_pModeStart.Create(m_pParent, this);
        m_pModeStart.SetSlotType(EPlaySlotType.EPlaySlotType_WorldArena, false);
        RefreshInfo();

        AllBGUI pAllBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
        if (pAllBG != null)
        {
            pAllBG.SetActiveTopMenu(false);
        }
    }

    public void RefreshInfo()
    {
        WorldArenaInfo pInfo = JCNetworkManager.Instance.m_pWorldArenaInfo;
        if (pInfo == null || pInfo.m_MyData == null)
        {
            return;
        }
        if (m_pScoreLabel != null) m_pScoreLabel.text = string.Empty + pInfo.m_MyData.m_Score;
        if (m_pRankLabel != null) m_pRankLabel.text = string.Empty + pInfo.m_MyData.m_Rank;
        if (m_pCoinLabel != null) m_pCoinLabel.text = string.Empty + pInfo.m_WorldArenaCoin;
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
                if (JCNetworkManager.Instance.IsAllEmptyPlaySlot(EPlaySlotType.EPlaySlotType_WorldArena))
                {
                    UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("NeedOneParty"), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
                }
                else if (JCNetworkManager.Instance.IsEmptyPlaySlot(EPlaySlotType.EPlaySlotType_WorldArena))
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

    /// <summary>
    /// With no coin left the top-up offer opens instead (purchase screen, world arena points).
    /// </summary>
    private void SendStart()
    {
        if (JCNetworkManager.Instance.m_pWorldArenaInfo.m_WorldArenaCoin <= 0)
        {
            UIManager.Instance().AddUI("PurchaseUI", new UICallback(UICallback_PurchaseUI), 11);
            return;
        }

        m_bWait = true;
        if (m_pModeStart.m_bChangeUnit)
        {
            m_pModeStart.SendChangeSlot(null);
        }
        JCNetworkManager.Instance.SendWorldArenaBattleStartReq(new JCCallbackFunc(OnBattleStart));
    }

    public void UICallback_PurchaseUI(UIBase pUI, int iSel)
    {
        PurchaseUI pPurchase = pUI as PurchaseUI;
        if (pPurchase != null)
        {
            pPurchase.RefreshPurchase((PurchaseUIType)iSel);
        }
    }

    public void OnBattleStart(short sError)
    {
        m_bWait = false;
        if (sError != 0)
        {
            return;
        }

        JCNetworkManager.Instance.m_PlayStageType = EPlaySlotType.EPlaySlotType_WorldArena;
        SceneManager.Instance().ChangeScene(SceneType.EScene_Game);
    }

    public override bool Update()
    {
        m_pModeStart.Update();
        SetEnabled(m_pButtonHero, UIManager.Instance().GetUI("FormationUI") == null, true);
        RefreshInfo();
        return true;
    }

    public override bool CloseUI()
    {
        AllBGUI pAllBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
        if (pAllBG != null)
        {
            pAllBG.SetActiveTopMenu(true);
        }

        UIManager.Instance().RemoveUI("CombineArenaStartUI");
        if (UIManager.Instance().GetUI("FormationUI") != null)
        {
            UIManager.Instance().RemoveUI("FormationUI");
        }

        CombineArenaLobbyUI pArena = UIManager.Instance().GetUI("CombineArenaLobbyUI") as CombineArenaLobbyUI;
        if (pArena != null)
        {
            pArena.SetActive(true);
        }
        else
        {
            LobbyUI pLobby = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
            if (pLobby != null)
            {
                pLobby.OnClickWorldArena();
            }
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
