/*
 * Lists the daily dungeon groups with their open or closed state, remaining time and a reward
 * icon, and opens DailyDungeonSelUI for an open group. MakeDailyDungeonListPanel runs from InitUI
 * and again whenever SetActive switches the UI from inactive to active. It binds buttons
 * ItemButton1–5 and fills each group through SetDailyDungeonInfo, which also collects the time
 * labels that Update refreshes every frame along with the play count. A group state of 1 is
 * treated as the open case throughout. CloseUI restores the screens behind it and starts a
 * five-frame countdown; clicks are ignored during the countdown, and afterwards Update removes
 * this UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyDungeonUI : UIBase
{
    private UIButton[] m_pDailyDungeonButtons = null;
    /// <summary>
    /// Ends up holding the enabled button with the highest group index, because each open group
    /// overwrites it.
    /// </summary>
    public UIButton m_pButtonOpenDailyDungeon = null;
    /// <summary>
    /// One more than the highest group index in 0–4 that has group info, not a count of them. For
    /// example, info for groups 0, 1 and 3 gives 4.
    /// </summary>
    private int m_iDailyDungeonCount = 0;

    private UILabel m_pPlayCountLabel = null;
    /// <summary>
    /// Reallocated at each rebuild with one slot per group. A slot stays null when its button has
    /// no DungeonTimeLabel, and SetRemainTime skips null slots.
    /// </summary>
    private UILabel[] m_pRemainTimeLabel = null;
    /// <summary>
    /// Starts true so that a SetActive(true) right after creation does not rebuild the list again.
    /// Only a false-to-true transition rebuilds.
    /// </summary>
    private bool m_bPrvActive = true;
    /// <summary>
    /// Frames left before removal. Any value above zero means a close is under way.
    /// </summary>
    protected int m_iCloseCount = 0;
    public DailyDungeonUI()
    {
    }
    public override void Create()
    {
        m_bPrvActive = true;
        base.Create();
    }
    public override void InitUI()
    {
        base.InitUI();
        if (m_pParent == null)
        {
            return;
        }
        MakeDailyDungeonListPanel();
    }
    public override void SetActive(bool bActive)
    {
        base.SetActive(bActive);
        if (m_bPrvActive != bActive && bActive == true)
        {
            MakeDailyDungeonListPanel();
        }
        m_bPrvActive = bActive;
    }
    public void MakeDailyDungeonListPanel()
    {
        m_iDailyDungeonCount = 0;
        int i = 0;
        int j = 0;
        for (i = 0; i < 5; i++)
        {
            if (DataManager.Instance().GetDailyDungeonGroupInfo(i) != null)
            {
                m_iDailyDungeonCount = i + 1;
            }
        }
        UIButton[] uiButton = m_pParent.GetComponentsInChildren<UIButton>(true);
        // A fresh array at each rebuild. The continue keeps the first button found for each name.
        m_pDailyDungeonButtons = new UIButton[5];
        for (i = 0; i < uiButton.Length; i++)
        {
            for (j = 0; j < 5; j++)
            {
                if (m_pDailyDungeonButtons[j] != null)
                {
                    continue;
                }
                if (uiButton[i].name == ("ItemButton" + (j + 1)))
                {
                    m_pDailyDungeonButtons[j] = uiButton[i];
                    break;
                }
            }
        }
        // Must be allocated before SetDailyDungeonInfo, which stores the time labels into it.
        m_pRemainTimeLabel = new UILabel[m_iDailyDungeonCount];
        for(i = 0; i < m_iDailyDungeonCount; i++)
        {
            SetDailyDungeonInfo(m_pDailyDungeonButtons[i].gameObject, i);
            if (JCNetworkManager.Instance.m_DailyDungeonData.m_DailyDungeonState[i] != 1)
            {
                m_pDailyDungeonButtons[i].EnableButton(false);
            }
            else
            {
                m_pDailyDungeonButtons[i].EnableButton(true);
                m_pButtonOpenDailyDungeon = m_pDailyDungeonButtons[i];
            }
        }
        UILabel[] uiLabel = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (i = 0; i < uiLabel.Length; i++)
        {
            if (uiLabel[i].name == "PlayCountLabel")
            {
                m_pPlayCountLabel = uiLabel[i];
                break;
            }
        }
    }

    public void SetDailyDungeonInfo(GameObject pUI, int iDailyDungeonCount)
    {
        if (pUI == null)
        {
            return;
        }
        // iDailyDungeonCount is used as the group index for the group info, the state array and
        // the time-label slot.
        DungeonGroupInfo info = DataManager.Instance().GetDailyDungeonGroupInfo(iDailyDungeonCount);

        Transform[] TransformArr = pUI.GetComponentsInChildren<Transform>(true);
        UILabel[] uiLabel = pUI.GetComponentsInChildren<UILabel>(true);
        UIButton[] uiButton = pUI.GetComponentsInChildren<UIButton>(true);

        int i = 0;
        for(i = 0; i < TransformArr.Length; i++)
        {
            if (TransformArr[i].name == "DungeonInfoActive")
            {
                if (JCNetworkManager.Instance.m_DailyDungeonData.m_DailyDungeonState[iDailyDungeonCount] == 1)
                {
                    TransformArr[i].gameObject.SetActive(true);
                }
                else
                {
                    TransformArr[i].gameObject.SetActive(false);
                }
            }
            else if (TransformArr[i].name == "DungeonInfoDeactive")
            {
                if (JCNetworkManager.Instance.m_DailyDungeonData.m_DailyDungeonState[iDailyDungeonCount] != 1)
                {
                    TransformArr[i].gameObject.SetActive(true);
                }
                else
                {
                    TransformArr[i].gameObject.SetActive(false);
                }
            }
        }

        for (i = 0; i < uiLabel.Length; i++)
        {
            if (uiLabel[i].name == "DungeonTimeLabel")
            {
                m_pRemainTimeLabel[iDailyDungeonCount] = uiLabel[i];
            }
            else if (uiLabel[i].name == "DungeonInfoLabel" && info != null)
            {
                uiLabel[i].text = info.m_Desc;
            }
        }

        for (i = 0; i < uiButton.Length; i++)
        {
            if (uiButton[i].name == "RewardIcon" && DataManager.Instance().GetDailyDungeonGroupInfo(iDailyDungeonCount) != null)
            {
                Dictionary<int, DungeonInfo> DailyDictionary = DataManager.Instance().GetDailyDungeonDic();
                // Uses the first dungeon of this group in dictionary order and the first item of
                // its drop list. The break stops the search even when that dungeon has no drops.
                foreach (DungeonInfo dungeonInfo in DailyDictionary.Values)
                {
                    if (iDailyDungeonCount == dungeonInfo.m_Group)
                    {
                        if (dungeonInfo.m_DropList != null && dungeonInfo.m_DropList.Count > 0)
                        {
                            ItemBase pItem = DataManager.Instance().GetItemData(dungeonInfo.m_DropList[0].m_ItemTID);
                            ItemUpgradeRequirementData pReq = pItem as ItemUpgradeRequirementData;
                            if (pReq != null)
                            {
                                if (JCNetworkManager.Instance.m_DailyDungeonData.m_DailyDungeonState[iDailyDungeonCount] == 1)
                                {
                                    // Open groups pass the item's grade. Closed groups pass 0,
                                    // which makes SetItemIcon swap the box sprite.
                                    SetItemIcon(pReq, uiButton[i].gameObject, 0, pReq.iGrade, 0);
                                }
                                else
                                {
                                    SetItemIcon(pReq, uiButton[i].gameObject, 0, 0, 0);
                                }
                            }
                        }
                        break;
                    }
                }                
            }
        }
    }
    public void SetItemIcon(ItemUpgradeRequirementData pReq, GameObject pUI, int iLevel, int iGrade, int iRare)
    {
        SetIconUI(pReq, pUI, iLevel, iGrade, iRare);
        SetIconTip(pReq.iID, pUI, 0);
        // Grade 0, used here for closed groups, replaces the BoxSprite with "SourceIcon1" after
        // the normal icon setup.
        if (iGrade == 0)
        {
            UISprite[] uiSprite = pUI.GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < uiSprite.Length; i++)
            {
                if (uiSprite[i].name == "BoxSprite")
                {
                    uiSprite[i].spriteName = "SourceIcon1";
                    break;
                }
            }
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
        // Clicks are ignored during the close countdown.
        if (m_iCloseCount > 0)
        {
            return;
        }
        if (gs.name == "CloseButton")
        {
            CloseUI();
        }
        else if (gs.name == "RuleButton")
        {
            UIManager.Instance().AddUI("RuleUI", Callback_RuleUI);
        }
        else
        {
            int i = 0;
            for (i = 0; i < 5; i++)
            {
                if ((m_pDailyDungeonButtons[i] != null) && (gs == m_pDailyDungeonButtons[i].gameObject))
                {
                    bool bPossibleDungeon = false;
                    string strErrorMessage = null;
                    // A group opens the selection screen only when its state is 1 and play count
                    // remains. Otherwise a popup shows the closed-group message or the no-plays
                    // message. The index i is passed to OnDailyDungeonSelUI, which uses it as the
                    // group for SetDailyDungeonList.
                    if (JCNetworkManager.Instance.m_DailyDungeonData.m_DailyDungeonState[i] == 1)
                    {
                        bPossibleDungeon = true;
                        if (JCNetworkManager.Instance.m_DailyDungeonData.m_DailyDungeonPlayCount <= 0)
                        {
                            bPossibleDungeon = false;
                            strErrorMessage = DataManager.Instance().GetGameText("EErrorType_DailyDungeonPlayCount");
                        }
                    }
                    else
                    {
                        strErrorMessage = DataManager.Instance().GetGameText("EErrorType_DailyDungeonClose");
                    }
                    if (bPossibleDungeon == true)
                    {
                        UIManager.Instance().AddUI("DailyDungeonSelUI", OnDailyDungeonSelUI, i);
                    }
                    else
                    {
                        UIManager.Instance().OpenPopup(null, null, strErrorMessage, ePopupType.ePopup_Basic, ePopupButtonType.eOK);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Removal is deferred to Update, so this only restores other screens and starts the countdown.
    /// A repeated call returns true at once. If CharacterInfoUI exists, its related screens are
    /// shown and the lobby is hidden. Otherwise the lobby is shown only when the current scene is
    /// the lobby.
    /// </summary>
    public override bool CloseUI()
    {
        if (m_iCloseCount > 0)
        {
            return true;
        }
        m_iCloseCount = 5;
        CharacterInfoUI CharacterInfoUI = UIManager.Instance().GetUI("CharacterInfoUI") as CharacterInfoUI;
        LobbyUI LobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
        if (CharacterInfoUI != null)
        {
            AllBGUI AllBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
            if (AllBGUI != null)
            {
                AllBGUI.SetActiveTopMenu(true);
            }
            CharacterInfoUI.SetActive(true);
            CharacterInfoUI.RefreshNowChInfo(true);
            CombineUI CombineUI = UIManager.Instance().GetUI("CombineUI") as CombineUI;
            if (CombineUI != null)
            {
                CombineUI.SetActive(true);
                CombineUI.RefreshNowItem();
            }
            LocationUI LocationUI = UIManager.Instance().GetUI("LocationUI") as LocationUI;
            if (LocationUI != null)
            {
                LocationUI.SetActive(true);
            }
            if (LobbyUI != null)
            {
                LobbyUI.SetActive(false);
            }
        }
        else if (LobbyUI != null)
        {
            if (SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) == true)
            {
                LobbyUI.SetActive(true);
            }
        }
        return true;
    }

    public void OnDailyDungeonSelUI(UIBase pUI, int iSel)
    {
        DailyDungeonSelUI pSelUI = pUI as DailyDungeonSelUI;
        if(pSelUI == null)
        {
            return;
        }
        pSelUI.SetDailyDungeonList(iSel);
    }
    public override void Release()
    {
        base.Release();
    }
    public override bool Update()
    {
        int i = 0;
        for (i = 0; i < m_iDailyDungeonCount; i++)
        {
            // Refreshes each group's remaining time every frame, which is why m_pRemainTimeLabel
            // must be sized before the first Update.
            SetRemainTime(i);
        }
        SetPlayCountLabel();
        // Counts 5 down to 0, so removal happens on the fifth Update after CloseUI. Returning
        // false then reports that this UI is done.
        if (m_iCloseCount > 0)
        {
            m_iCloseCount--;
            if (m_iCloseCount <= 0)
            {
                UIManager.Instance().RemoveUI("DailyDungeonUI");
                return false;
            }
        }
        return true;
    }
    public void SetPlayCountLabel()
    {
        if (JCNetworkManager.Instance.m_DailyDungeonData.m_DailyDungeonPlayCount > 0)
        {
            string strText = DataManager.Instance().GetGameText("EnterToday");
            if (strText != null)
            {
                // The format receives the remaining play count as its first argument and the
                // constant 2 as its second. If the text lookup returns null, the label keeps its
                // previous text.
                m_pPlayCountLabel.text = string.Format(strText, JCNetworkManager.Instance.m_DailyDungeonData.m_DailyDungeonPlayCount, 2);
            }
        }
        else
        {
            m_pPlayCountLabel.text = DataManager.Instance().GetGameText("Weekly_DEnterFailed");
        }
    }
    public void SetRemainTime(int iCount)
    {
        if (m_pRemainTimeLabel[iCount] != null)
        {
            // Builds the remaining-time string from the group's change time and wraps it in the
            // end-time or open-time text when that text exists. The result is prefixed with an
            // NGUI colour tag: white for open groups and grey (808080) for closed ones.
            string strText = DataManager.Instance().GetRemainTimeString(JCNetworkManager.Instance.m_DailyDungeonData.m_DailyDungeonChangeTime[iCount]);
            string strState = null;
            if (JCNetworkManager.Instance.m_DailyDungeonData.m_DailyDungeonState[iCount] == 1)
            {
                strState = DataManager.Instance().GetGameText("Weekly_DungeonEndTime");
            }
            else
            {
                strState = DataManager.Instance().GetGameText("Weekly_DungeonOpenTime");
            }
            if (strState != null)
            {
                strText = string.Format(strState, strText);
            }
            if (JCNetworkManager.Instance.m_DailyDungeonData.m_DailyDungeonState[iCount] == 1)
            {
                m_pRemainTimeLabel[iCount].text = "[ffffff]" + strText;
            }
            else
            {
                m_pRemainTimeLabel[iCount].text = "[808080]" + strText;
            }
        }
    }
}
