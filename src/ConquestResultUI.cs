using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sky tower floor or Beholder raid result: win or loss and the rewards.
/// </summary>
public class ConquestResultUI : ResultUI
{
    private GameObject m_pVictory;
    private GameObject m_pDefeat;
    private GameObject m_pRewardButton;
    private UILabel m_pScoreLabel;
    private UILabel m_pNoneRewardLabel;

    public ConquestResultUI()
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

    public override void SetWinResult(EBattleResultType eResult, int iScore)
    {
        base.SetWinResult(eResult, iScore);

        bool bWin = eResult == EBattleResultType.EBattleResultType_Win;
        SetActive(m_pVictory, bWin);
        SetActive(m_pDefeat, !bWin);
        if (m_pScoreLabel != null)
        {
            m_pScoreLabel.text = string.Empty + m_iScore;
        }

        int[] iRewardID = new int[100];
        int[] iRewardCount = new int[100];
        int nCount = 0;
        // A floor's payout comes with the conquest end reply, a raid's with the random rewards.
        ITEM_BASE_DATA[] pFloorReward = m_ePlaySlotType == EPlaySlotType.EPlaySlotType_Conquest ? JCNetworkManager.Instance.m_ConquestReward : JCNetworkManager.Instance.m_RandomReward;
        ITEM_BASE_DATA[][] pLists = new ITEM_BASE_DATA[][] { pFloorReward };
        for (int l = 0; l < pLists.Length; l++)
        {
            for (int i = 0; pLists[l] != null && i < pLists[l].Length; i++)
            {
                if (pLists[l][i].m_ItemTID == 0)
                {
                    continue;
                }
                int nRet = Array.IndexOf(iRewardID, pLists[l][i].m_ItemTID, 0, nCount);
                if (nRet < 0)
                {
                    if (nCount >= iRewardID.Length)
                    {
                        continue;
                    }
                    nRet = nCount++;
                    iRewardID[nRet] = pLists[l][i].m_ItemTID;
                }
                iRewardCount[nRet] += pLists[l][i].m_ItemCount;
            }
        }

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
        if (m_eResult == EBattleResultType.EBattleResultType_Win)
        {
            UpdateScrollX(m_pScrollList, m_pGridScroll, 6, 15);
            if (Time.time - m_fItemAlphaTimer > 0.033f)
            {
                m_iItemAlphaCount += 16;
                m_fItemAlphaTimer = Time.time;
            }
        }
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
            pLobby.m_iReplayStageType = EPlaySlotType.EPlaySlotType_Conquest;
            if (m_ePlaySlotType == EPlaySlotType.EPlaySlotType_ConquestRaid)
            {
                JCNetworkManager.Instance.m_ConquestData.m_bReplayRaid = true;
            }
        }
        pSceneManager.ChangeScene(SceneType.EScene_Lobby);
        return true;
    }
}
