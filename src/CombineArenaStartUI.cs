/*
 * Builds the world arena party screen on PartyStartUI. Create binds the score, rank and coin
 * labels by child name, sets the shared mode-start panel to the world arena slot and fills the
 * labels, which Update refills every frame. SendStart either opens the purchase screen or sends
 * the start request. Its reply, OnBattleStart, switches to the game scene. OnClosed returns to the
 * arena lobby or to the main lobby.
 */
using System;
using UnityEngine;

/// <summary>
/// World arena battle start: the six-hero party (heroes banned this league cannot play, shown on
/// "BanHeroIcon1".."8"), the player's score, rank and coins. "StartButton" saves a changed party,
/// spends a coin and finds an opponent.
/// </summary>
public class CombineArenaStartUI : PartyStartUI
{
    private UILabel m_pScoreLabel;
    private UILabel m_pRankLabel;
    private UILabel m_pCoinLabel;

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

        // Labels are matched by exact name, inactive ones included; a label that is not found
        // stays null and RefreshInfo skips it.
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

        SetActiveTopMenu(false);
    }

    public void RefreshInfo()
    {
        WorldArenaInfo pInfo = JCNetworkManager.Instance.m_pWorldArenaInfo;
        // Until the world arena info and the player's own entry exist, the labels are left as they
        // are.
        if (pInfo == null || pInfo.m_MyData == null)
        {
            return;
        }
        if (m_pScoreLabel != null) m_pScoreLabel.text = string.Empty + pInfo.m_MyData.m_Score;
        if (m_pRankLabel != null) m_pRankLabel.text = string.Empty + pInfo.m_MyData.m_Rank;
        if (m_pCoinLabel != null) m_pCoinLabel.text = string.Empty + pInfo.m_WorldArenaCoin;
    }

    protected override EPlaySlotType GetStartSlotType()
    {
        return EPlaySlotType.EPlaySlotType_WorldArena;
    }

    /// <summary>
    /// With no coin left the top-up offer opens instead (purchase screen, world arena points).
    /// </summary>
    protected override void SendStart()
    {
        // With zero coins no request is sent, and the purchase screen's callback hands its
        // selection to RefreshPurchase.
        if (JCNetworkManager.Instance.m_pWorldArenaInfo.m_WorldArenaCoin <= 0)
        {
            UIManager.Instance().AddUI("PurchaseUI", new UICallback(UICallback_PurchaseUI), 11);
            return;
        }

        m_bWait = true;
        // A changed party is sent first with no callback, so the start request follows at once
        // without waiting for its reply.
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
        // On any error code the player stays on this screen, with m_bWait already cleared.
        if (sError != 0)
        {
            return;
        }

        JCNetworkManager.Instance.m_PlayStageType = EPlaySlotType.EPlaySlotType_WorldArena;
        SceneManager.Instance().ChangeScene(SceneType.EScene_Game);
    }

    public override bool Update()
    {
        base.Update();
        RefreshInfo();
        return true;
    }

    protected override void OnClosed()
    {
        // The arena lobby is shown again if it is still open; only when it is gone does the main
        // lobby reopen the world arena.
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
    }
}
