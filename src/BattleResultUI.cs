using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the mode battle result screens (arena, world arena, raid, guild war, explore, sky
/// tower): "Victory" or "Defeat", the score ("ScoreLabel"), the rewards one icon each from
/// "RewardButton1" ("NoneRewardLabel" when there are none), and "NextButton"/"QuitButton"/
/// "CloseButton" back to the lobby, which reopens the screen of the mode.
/// </summary>
public class BattleResultUI : ResultUI
{
    private GameObject m_pVictory;
    private GameObject m_pDefeat;
    private GameObject m_pRewardButton;
    private UILabel m_pScoreLabel;
    private UILabel m_pNoneRewardLabel;

    public BattleResultUI()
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

        Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < pTrans.Length; i++)
        {
            if (pTrans[i].name == "Victory")
            {
                m_pVictory = pTrans[i].gameObject;
            }
            else if (pTrans[i].name == "Defeat")
            {
                m_pDefeat = pTrans[i].gameObject;
            }
            else if (pTrans[i].name == "RewardButton1")
            {
                m_pRewardButton = pTrans[i].gameObject;
                if (pTrans[i].parent != null)
                {
                    m_pGridScroll = pTrans[i].parent.GetComponent<UIGrid>();
                }
            }
        }

        UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < pLabels.Length; i++)
        {
            if (pLabels[i].name == "ScoreLabel")
            {
                m_pScoreLabel = pLabels[i];
            }
            else if (pLabels[i].name == "NoneRewardLabel")
            {
                m_pNoneRewardLabel = pLabels[i];
            }
        }
        SetActive(m_pVictory, false);
        SetActive(m_pDefeat, false);
    }

    /// <summary>
    /// What "ScoreLabel" shows: the battle's score unless the mode shows another number.
    /// </summary>
    protected virtual string GetScoreText()
    {
        return string.Empty + m_iScore;
    }

    /// <summary>
    /// The reward lists of the end-battle reply, merged by item in this order.
    /// </summary>
    protected virtual ITEM_BASE_DATA[][] GetRewardLists()
    {
        return new ITEM_BASE_DATA[][] { JCNetworkManager.Instance.m_RandomReward, JCNetworkManager.Instance.m_FixedReward };
    }

    /// <summary>
    /// The content the lobby reopens after this result.
    /// </summary>
    protected virtual EPlaySlotType GetReplaySlot()
    {
        return m_ePlaySlotType;
    }

    /// <summary>
    /// What the mode sets besides the replay slot before going back to the lobby.
    /// </summary>
    protected virtual void OnReplay()
    {
    }

    public override void SetWinResult(EBattleResultType eResult, int iScore)
    {
        base.SetWinResult(eResult, iScore);

        bool bWin = eResult == EBattleResultType.EBattleResultType_Win;
        SetActive(m_pVictory, bWin);
        SetActive(m_pDefeat, !bWin);
        if (m_pScoreLabel != null)
        {
            m_pScoreLabel.text = GetScoreText();
        }

        int[] iRewardID = new int[100];
        int[] iRewardCount = new int[100];
        int nCount = MergeRewards(GetRewardLists(), iRewardID, iRewardCount);

        SetScrollList(iRewardID, iRewardCount, m_pScrollList, 0, m_pRewardButton);
        SetActive(m_pNoneRewardLabel, nCount == 0);
        RefreshReward();
    }

    public override void OnClick(GameObject gs)
    {
        if (gs == null)
        {
            return;
        }
        if (gs.name == "NextButton" || gs.name == "QuitButton" || gs.name == "CloseButton")
        {
            CloseUI();
        }
    }

    public override bool Update()
    {
        base.Update();
        UpdateRewardFade();
        return true;
    }

    /// <summary>
    /// Back to the lobby, which reopens the screen of this mode.
    /// </summary>
    public override bool CloseUI()
    {
        SceneManager pSceneManager = SceneManager.Instance();
        if (pSceneManager == null)
        {
            return true;
        }
        LobbyScene pLobby = pSceneManager.GetScene(SceneType.EScene_Lobby) as LobbyScene;
        if (pLobby != null)
        {
            pLobby.m_iReplayStageType = GetReplaySlot();
            OnReplay();
        }
        pSceneManager.ChangeScene(SceneType.EScene_Lobby);
        return true;
    }
}
