using System;
using UnityEngine;

/// <summary>
/// Party screen before the Beholder raid of the sky tower (panel "ConquestRaidStartUI"). The
/// party is the conquest party; the sixth slot ("HeroIcon6") is a friend's helper. Shows the raid
/// ranking, the player's best damage and the entries used.
/// </summary>
public class NewconquestRaidStartUI : UIBase
{
    private ModeStart m_pModeStart = new ModeStart();
    private UIButton m_pButtonHero;
    private UIButton m_pButtonFriend;
    private UILabel m_pPlayCountLabel;
    private UILabel m_pDamageLabel;
    private GameObject m_pRankRow;
    private bool m_bWait = false;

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
                m_pRankRow = pTrans[i].gameObject;
            }
        }

        m_pModeStart.Create(m_pParent, this);
        m_pModeStart.SetSlotType(EPlaySlotType.EPlaySlotType_ConquestRaid, false);
        RefreshFriendSlot();
        RefreshInfo();

        AllBGUI pAllBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
        if (pAllBG != null)
        {
            pAllBG.SetActiveTopMenu(false);
        }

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
        for (int i = pList.childCount - 1; i >= 0; i--)
        {
            Transform pChild = pList.GetChild(i);
            if (pChild.gameObject != m_pRankRow && pChild.name.StartsWith("Ranking"))
            {
                Destroy(pChild.gameObject);
            }
        }

        int iCount = pData.m_RaidRank == null ? 0 : pData.m_RaidRank.Length;
        SetActive(m_pRankRow, iCount > 0);
        for (int i = 0; i < iCount; i++)
        {
            GameObject pRow = m_pRankRow;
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
                    case "RankNumLabel": pLabels[j].text = string.Empty + (i + 1); break;
                    case "UserLabel": pLabels[j].text = pData.m_RaidRank[i].m_NickName; break;
                    case "LevelLabel": pLabels[j].text = string.Empty + pData.m_RaidRank[i].m_UserLevel; break;
                    case "ScoreLabel": pLabels[j].text = string.Empty + pData.m_RaidRank[i].m_Damage; break;
                }
            }
        }
        UIGrid pGrid = pList.GetComponent<UIGrid>();
        if (pGrid != null)
        {
            pGrid.Reposition();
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
        if (m_bWait)
        {
            return;
        }

        switch (gs.name)
        {
            case "CloseButton":
                CloseUI();
                return;

            case "RuleButton":
                UIManager.Instance().AddUI("RuleUI", new UICallback(Callback_RuleUI), 0);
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

    private void SendStart()
    {
        m_bWait = true;
        if (m_pModeStart.m_bChangeUnit)
        {
            m_pModeStart.SendChangeSlot(null);
        }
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

        JCNetworkManager.Instance.m_PlayStageType = EPlaySlotType.EPlaySlotType_ConquestRaid;
        ConquestRaidInfo pInfo = DataManager.Instance().GetConquestRaidInfo(1);
        LoadingScene pLoading = SceneManager.Instance().GetScene(SceneType.EScene_Loading) as LoadingScene;
        if (pLoading != null && pInfo != null)
        {
            pLoading.SetMapString(pInfo.m_RaidMapName);
        }
        SceneManager.Instance().ChangeScene(SceneType.EScene_Game);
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

        UIManager.Instance().RemoveUI("ConquestRaidStartUI");
        if (UIManager.Instance().GetUI("FormationUI") != null)
        {
            UIManager.Instance().RemoveUI("FormationUI");
        }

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
