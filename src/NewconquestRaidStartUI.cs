/*
 * Sets up the party screen for the raid. Create finds the play-count and damage labels and the
 * first ranking row, prepares the party slots for the raid, and asks the server for the raid
 * ranking. OnRanker and RefreshInfo then fill the labels and rebuild the ranking rows from the
 * conquest data the network manager keeps. Starting first sends any pending party change, then the
 * raid start with the chosen helper. A successful reply moves to the game scene with the raid map.
 * m_bWait stays set while a request is out.
 */
using System;
using UnityEngine;

/// <summary>
/// Party screen before the Beholder raid of the sky tower (panel "ConquestRaidStartUI"). The
/// party is the conquest party; the sixth slot ("HeroIcon6") is a friend's helper. Shows the raid
/// ranking, the player's best damage and the entries used.
/// </summary>
public class NewconquestRaidStartUI : PartyStartUI
{
    private UILabel m_pPlayCountLabel;
    private UILabel m_pDamageLabel;
    private GameObject m_pRankRow;

    public NewconquestRaidStartUI()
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

        UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < pLabels.Length; i++)
        {
            if (pLabels[i].name == "PlayCountLabel")
            {
                m_pPlayCountLabel = pLabels[i];
            }
            else if (pLabels[i].name == "DamageLabel")
            {
                m_pDamageLabel = pLabels[i];
            }
        }

        Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < pTrans.Length; i++)
        {
            if (pTrans[i].name == "Ranking1")
            {
                // This row is both the first ranking line and the template that later rows are
                // copied from.
                m_pRankRow = pTrans[i].gameObject;
            }
        }

        m_pModeStart.Create(m_pParent, this);
        m_pModeStart.SetSlotType(EPlaySlotType.EPlaySlotType_ConquestRaid, false);
        RefreshFriendSlot();
        RefreshInfo();

        SetActiveTopMenu(false);

        // m_bWait keeps the rule button from opening until OnRanker answers.
        m_bWait = true;
        JCNetworkManager.Instance.SendConquestRaidRankerReq(new JCCallbackFunc(OnRanker));
    }

    public void OnRanker(short sError)
    {
        m_bWait = false;
        if (sError == 0)
        {
            RefreshInfo();
        }
    }

    /// <summary>
    /// Entries used, best damage and the ranking rows ("Ranking1" is the first row, copies follow).
    /// </summary>
    public void RefreshInfo()
    {
        JCConquestData pData = JCNetworkManager.Instance.m_ConquestData;
        ConquestRaidInfo pInfo = DataManager.Instance().GetConquestRaidInfo(1);
        if (m_pPlayCountLabel != null)
        {
            // Shows entries used over entries allowed, for example "2/5". The maximum falls back
            // to 0 when raid info 1 is missing.
            m_pPlayCountLabel.text = pData.m_RaidPlayCount + "/" + (pInfo != null ? pInfo.m_PlayCountMax : 0);
        }
        if (m_pDamageLabel != null)
        {
            m_pDamageLabel.text = string.Empty + pData.m_RaidBestDamage;
        }

        if (m_pRankRow == null || m_pRankRow.transform.parent == null)
        {
            return;
        }
        Transform pList = m_pRankRow.transform.parent;
        // Every sibling whose name starts with "Ranking" is destroyed except the template, so
        // copies made by a previous refresh do not pile up.
        for (int i = pList.childCount - 1; i >= 0; i--)
        {
            Transform pChild = pList.GetChild(i);
            if (pChild.gameObject != m_pRankRow && pChild.name.StartsWith("Ranking"))
            {
                Destroy(pChild.gameObject);
            }
        }

        int iCount = pData.m_RaidRank == null ? 0 : pData.m_RaidRank.Length;
        // The template stays visible only when there is at least one ranking entry.
        SetActive(m_pRankRow, iCount > 0);
        for (int i = 0; i < iCount; i++)
        {
            GameObject pRow = m_pRankRow;
            // Row 0 reuses the template and the other rows are copies named by position. Three
            // entries give Ranking1, Ranking2 and Ranking3, which the prefix check above removes
            // on the next refresh.
            if (i > 0)
            {
                pRow = CopyObject(m_pRankRow, pList.gameObject);
                pRow.name = "Ranking" + (i + 1);
            }
            UILabel[] pLabels = pRow.GetComponentsInChildren<UILabel>(true);
            for (int j = 0; j < pLabels.Length; j++)
            {
                switch (pLabels[j].name)
                {
                    // The rank shown is the entry's position plus one, not a value taken from the
                    // entry.
                    case "RankNumLabel": pLabels[j].text = string.Empty + (i + 1); break;
                    case "UserLabel": pLabels[j].text = pData.m_RaidRank[i].m_NickName; break;
                    case "LevelLabel": pLabels[j].text = string.Empty + pData.m_RaidRank[i].m_UserLevel; break;
                    case "ScoreLabel": pLabels[j].text = string.Empty + pData.m_RaidRank[i].m_Damage; break;
                }
            }
        }
        // If the list has a grid, it lays the rows out again after new rows were added.
        UIGrid pGrid = pList.GetComponent<UIGrid>();
        if (pGrid != null)
        {
            pGrid.Reposition();
        }
    }

    public void Callback_RuleUI(UIBase pUi, int nSel)
    {
        if (pUi == null)
        {
            return;
        }
        ((RuleUI)pUi).SettingMainUI(this);
    }

    public override void OnClick(GameObject gs)
    {
        if (!m_bWait && gs.name == "RuleButton")
        {
            UIManager.Instance().AddUI("RuleUI", new UICallback(Callback_RuleUI), 0);
            return;
        }
        base.OnClick(gs);
    }

    protected override EPlaySlotType GetStartSlotType()
    {
        // The start slot type is the conquest one, so the raid uses the conquest party even though
        // the slots were set up with the raid type.
        return EPlaySlotType.EPlaySlotType_Conquest;
    }

    protected override void SendStart()
    {
        m_bWait = true;
        if (m_pModeStart.m_bChangeUnit)
        {
            // Unsaved party changes go to the server before the start request.
            m_pModeStart.SendChangeSlot(null);
        }
        // 0 is sent when no helper friend was picked.
        long lFriendUID = m_pModeStart.m_pSelectFriend != null ? m_pModeStart.m_pSelectFriend.m_FriendAccountUID : 0;
        JCNetworkManager.Instance.SendConquestRaidStartReq(new JCCallbackFunc(OnRaidStart), lFriendUID);
    }

    public void OnRaidStart(short sError)
    {
        m_bWait = false;
        if (sError != 0)
        {
            return;
        }

        // The play type is set before the scene change, so it is already in place when the game
        // scene starts.
        JCNetworkManager.Instance.m_PlayStageType = EPlaySlotType.EPlaySlotType_ConquestRaid;
        ConquestRaidInfo pInfo = DataManager.Instance().GetConquestRaidInfo(1);
        LoadingScene pLoading = SceneManager.Instance().GetScene(SceneType.EScene_Loading) as LoadingScene;
        if (pLoading != null && pInfo != null)
        {
            pLoading.SetMapString(pInfo.m_RaidMapName);
        }
        SceneManager.Instance().ChangeScene(SceneType.EScene_Game);
    }

    protected override void OnClosed()
    {
        // Closing returns to the tower screen if it is open, otherwise to the lobby.
        NewconquestUI pTower = UIManager.Instance().GetUI("NewconquestUI") as NewconquestUI;
        if (pTower != null)
        {
            pTower.SetActive(true);
        }
        else
        {
            LobbyUI pLobby = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
            if (pLobby != null)
            {
                pLobby.SetActive(true);
            }
        }
    }
}
