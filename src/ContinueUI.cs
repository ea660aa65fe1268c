/*
 * Runs an automatic repeat-play loop by pressing buttons on other UIs for the player, one check
 * each time Update runs, until the player clicks or a popup appears. Update first handles a mouse
 * click or an open PopupUI. It then works out whether the lobby or the game scene is current and
 * passes that to UpdateMap or UpdateExplore, chosen by m_Type. Each of those is a state machine
 * kept in m_Step or m_ExStep: a step waits until its target UI exists and is active, clicks a
 * named button through that UI's OnClick, and advances. Stop freezes the loop, and SetExploreType
 * switches to the explore loop.
 */
using UnityEngine;

/// <summary>
/// Overlay UI that owns the repeat-play state; it is removed from UIManager under the key
/// "ContinueUI".
/// </summary>
public class ContinueUI : UIBase
{
    /// <summary>
    /// Selects which state machine Update drives. The field defaults to CONTINUE_MAP because that
    /// is the first value.
    /// </summary>
    public enum eContinueType
    {
        CONTINUE_MAP,
        CONTINUE_EXPLORE
    }

    /// <summary>
    /// Map-loop steps. The UI each step waits for is given in UpdateMap, not by the step name.
    /// </summary>
    public enum eContinueStep
    {
        CLICK_FRIENDUI,
        CLICK_MAPSTARTUI,
        CLICK_RESTARTBUTTON
    }

    /// <summary>
    /// Explore-loop steps, advanced by UpdateExplore.
    /// </summary>
    public enum eExploreContinueStep
    {
        CLICK_EXPLORE,
        CLICK_EXPLORESTARTUI,
        CLICK_EXPLORERESULT
    }

    /// <summary>
    /// Set to CONTINUE_EXPLORE only by SetExploreType; otherwise the map loop runs.
    /// </summary>
    private eContinueType m_Type;
    /// <summary>
    /// The map loop starts here, so its first action is pressing StartButton on FriendSelUI, not on
    /// MapStartUI.
    /// </summary>
    private eContinueStep m_Step = eContinueStep.CLICK_MAPSTARTUI;
    /// <summary>
    /// Only meaningful when m_Type is CONTINUE_EXPLORE; SetExploreType sets its starting value.
    /// </summary>
    private eExploreContinueStep m_ExStep;
    /// <summary>
    /// Picks the SearchButton in the CLICK_EXPLORE step: 1 means the one under "Info1" and 2 means
    /// one under any other parent. Any other value never matches, so that step waits forever.
    /// </summary>
    private int m_iExploreIndex = 1;
    /// <summary>
    /// Countdown in seconds, shared by both waiting branches of CLICK_EXPLORESTARTUI. It is reset
    /// only to 1.0 after a lost explore battle. Otherwise it keeps falling below zero, so those
    /// branches stop waiting.
    /// </summary>
    public float m_fWaitTime = 0.0f;
    /// <summary>
    /// Once true, the loop does nothing further; the next mouse click closes the UI.
    /// </summary>
    private bool m_bStop = false;

    public override void Create()
    {
        base.Create();
    }

    /// <summary>
    /// Switches to the explore loop. It starts at CLICK_EXPLORESTARTUI, which waits for
    /// SearchStartUI or ExploreRewardUI, rather than at CLICK_EXPLORE.
    /// </summary>
    public void SetExploreType(int iExploreType)
    {
        m_Type = eContinueType.CONTINUE_EXPLORE;
        m_ExStep = eExploreContinueStep.CLICK_EXPLORESTARTUI;
        m_iExploreIndex = iExploreType;

        // Inactive labels are included so the label that should be hidden is found even before it
        // is shown.
        UILabel[] LabelList = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int iLoof = 0; iLoof < LabelList.Length; ++iLoof)
        {
            if (LabelList[iLoof].name == "PlayingLabel")
                LabelList[iLoof].gameObject.SetActive(false);
            else if (LabelList[iLoof].name == "ExploreLabel")
                LabelList[iLoof].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Halts the loop and swaps the status labels, showing the map or explore stop label that
    /// matches m_Type.
    /// </summary>
    public void Stop()
    {
        // Makes repeated calls harmless, since Update can call Stop every frame while a popup is
        // open.
        if (m_bStop)
            return;

        m_bStop = true;

        UILabel[] LabelList = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int iLoof = 0; iLoof < LabelList.Length; ++iLoof)
        {
            if (LabelList[iLoof].name == "PlayingLabel")
                LabelList[iLoof].gameObject.SetActive(false);
            else if (LabelList[iLoof].name == "ExploreLabel")
                LabelList[iLoof].gameObject.SetActive(false);
            else if (LabelList[iLoof].name == "StopLabel" && m_Type == eContinueType.CONTINUE_MAP)
                LabelList[iLoof].gameObject.SetActive(true);
            else if (LabelList[iLoof].name == "ExploreStopLabel" && m_Type == eContinueType.CONTINUE_EXPLORE)
                LabelList[iLoof].gameObject.SetActive(true);
        }

        // Hides every child named fxcontinue, including inactive ones, so no continue effect keeps
        // playing after stopping.
        Transform[] ObjList = m_pParent.GetComponentsInChildren<Transform>(true);
        for (int iLoof = 0; iLoof < ObjList.Length; ++iLoof)
        {
            if (ObjList[iLoof].name == "fxcontinue")
                ObjList[iLoof].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returning false happens only when the UI closes itself. Every other path returns true.
    /// </summary>
    public override bool Update()
    {
        // The first click stops the loop and the second closes it. For example, click once and the
        // labels switch to stop; click again and the UI is removed.
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            if (!m_bStop)
                Stop();
            else
            {
                CloseUI();
                return false;
            }
            return true;
        }

        // Any PopupUI registered with the manager, active or not, stops the loop so automated
        // clicks never land on a popup.
        if (UIManager.Instance().GetUI("PopupUI") != null)
        {
            Stop();
            return true;
        }

        // A stopped loop stays visible but does no work until the player clicks.
        if (m_bStop)
            return true;

        // At most one flag is true; during any other scene both stay false, and every step that
        // checks a flag just waits.
        bool bLobbyScene = false, bGameScene = false;
        if (SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby))
            bLobbyScene = true;
        else if (SceneManager.Instance().IsNowScene(SceneType.EScene_Game))
            bGameScene = true;

        if (m_Type == eContinueType.CONTINUE_MAP)
            UpdateMap(bLobbyScene, bGameScene);
        else if (m_Type == eContinueType.CONTINUE_EXPLORE)
            UpdateExplore(bLobbyScene, bGameScene);

        return true;
    }

    /// <summary>
    /// Each branch returns early until its target UI is present and active, so a step may span many
    /// frames.
    /// </summary>
    public void UpdateMap(bool bLobbyScene, bool bGameScene)
    {
        // Despite the step name, this presses StartButton on MapStartUI and then moves on to the
        // FriendSelUI step.
        if (m_Step == eContinueStep.CLICK_FRIENDUI)
        {
            if (bLobbyScene == false)
                return;

            MapStartUI pStartUI = UIManager.Instance().GetUI("MapStartUI") as MapStartUI;
            if (pStartUI == null || pStartUI.GetActive() == false)
                return;

            GameObject pParrent = pStartUI.GetParentUI();
            if (pParrent != null)
            {
                UIButton[] pButtonList = pParrent.GetComponentsInChildren<UIButton>(true);
                for (int iLoof = 0; iLoof < pButtonList.Length; ++iLoof)
                {
                    if (pButtonList[iLoof].name == "StartButton")
                    {
                        pStartUI.OnClick(pButtonList[iLoof].gameObject);
                        m_Step = eContinueStep.CLICK_MAPSTARTUI;
                    }
                }
            }
        }
        else if (m_Step == eContinueStep.CLICK_MAPSTARTUI)
        {
            // This step presses StartButton on FriendSelUI, which leads into battle.
            if (bLobbyScene == false)
                return;

            FriendSelUI pFriendSelUI = UIManager.Instance().GetUI("FriendSelUI") as FriendSelUI;
            if (pFriendSelUI == null || pFriendSelUI.GetActive() == false)
                return;

            GameObject pParrent = pFriendSelUI.GetParentUI();
            if (pParrent != null)
            {
                UIButton[] pButtonList = pParrent.GetComponentsInChildren<UIButton>(true);
                for (int iLoof = 0; iLoof < pButtonList.Length; ++iLoof)
                {
                    if (pButtonList[iLoof].name == "StartButton")
                    {
                        pFriendSelUI.OnClick(pButtonList[iLoof].gameObject);
                        m_Step = eContinueStep.CLICK_RESTARTBUTTON;

                        // Auto skill and double speed are turned on only if a game scene object is
                        // already registered at this moment.
                        GameScene pGameScene = SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;
                        if (pGameScene != null)
                        {
                            pGameScene.SetAutoSkill(true);
                            pGameScene.Set2XGameSpeed(true);
                        }
                    }
                }
            }
        }
        else if (m_Step == eContinueStep.CLICK_RESTARTBUTTON)
        {
            // Waits in the game scene for a result screen; a mine stage and a normal stage use
            // different result UIs.
            if (bGameScene == false)
                return;

            // Mine stages do not click a replay button; they set replay info and load the lobby
            // directly.
            if (JCNetworkManager.Instance.m_eStagePlayType == eSelStageType.MineStage)
            {
                MineResultUI pResultUI = UIManager.Instance().GetUI("MineResultUI") as MineResultUI;
                if (pResultUI == null || pResultUI.GetActive() == false)
                    return;

                // A lost battle ends the loop instead of retrying.
                if (pResultUI.GetResultType() == EBattleResultType.EBattleResultType_Lose)
                {
                    Stop();
                    return;
                }

                // If the mine id is below the selected stage, nothing changes and this check
                // repeats on the next call.
                if (JCNetworkManager.Instance.m_iMineTID >= JCNetworkManager.Instance.GetSelStage())
                {
                    UIManager.Instance().m_pReplayInfo.bReplayStage = true;
                    UIManager.Instance().m_pReplayInfo.bBeStrongButton = false;
                    SceneManager.Instance().ChangeScene(SceneType.EScene_Lobby);
                    // After the lobby loads, the MapStartUI step resumes the cycle.
                    m_Step = eContinueStep.CLICK_FRIENDUI;
                }
            }
            else
            {
                GameResultUI pResultUI = UIManager.Instance().GetUI("GameResultUI") as GameResultUI;
                if (pResultUI == null || pResultUI.GetActive() == false)
                    return;

                // A level-up draw on the result screen also stops the loop, leaving that screen to
                // the player.
                if (pResultUI.GetLvUPDraw())
                {
                    Stop();
                    return;
                }

                if (pResultUI.GetResultType() == EBattleResultType.EBattleResultType_Lose)
                {
                    Stop();
                    return;
                }

                GameObject pParrent = pResultUI.GetParentUI();
                if (pParrent != null)
                {
                    UIButton[] pButtonList = pParrent.GetComponentsInChildren<UIButton>(true);
                    for (int iLoof = 0; iLoof < pButtonList.Length; ++iLoof)
                    {
                        // Only a ReplayButton that is actually visible is pressed; a hidden one
                        // leaves the step waiting.
                        if (pButtonList[iLoof].name == "ReplayButton" && pButtonList[iLoof].gameObject.activeInHierarchy)
                        {
                            pResultUI.OnClick(pButtonList[iLoof].gameObject);
                            m_Step = eContinueStep.CLICK_FRIENDUI;
                        }
                    }
                }
            }
        }
    }

    public void UpdateExplore(bool bLobbyScene, bool bGameScene)
    {
        // Returns to the explore list and starts the search chosen by m_iExploreIndex.
        if (m_ExStep == eExploreContinueStep.CLICK_EXPLORE)
        {
            if (bLobbyScene == false)
                return;

            // Any registered reward UI, even an inactive one, blocks this step so it waits for the
            // reward to be dismissed first.
            ExploreRewardUI pRewardUI = UIManager.Instance().GetUI("ExploreRewardUI") as ExploreRewardUI;
            if (pRewardUI != null)
                return;

            ExploreUI pExploreUI = UIManager.Instance().GetUI("ExploreUI") as ExploreUI;
            if (pExploreUI == null || pExploreUI.GetActive() == false)
                return;

            GameObject pParrent = pExploreUI.GetParentUI();
            if (pParrent != null)
            {
                UIButton[] pButtonList = pParrent.GetComponentsInChildren<UIButton>(true);
                for (int iLoof = 0; iLoof < pButtonList.Length; ++iLoof)
                {
                    if (pButtonList[iLoof].name == "SearchButton")
                    {
                        // For example, with index 2 and two SearchButtons under "Info1" and
                        // "Info2", only the one under "Info2" is pressed.
                        if ((m_iExploreIndex == 1 && pButtonList[iLoof].transform.parent.name == "Info1")
                            || (m_iExploreIndex == 2 && pButtonList[iLoof].transform.parent.name != "Info1"))
                        {
                            pExploreUI.OnClick(pButtonList[iLoof].gameObject);
                            m_ExStep = eExploreContinueStep.CLICK_EXPLORESTARTUI;
                            return;
                        }
                    }
                }
            }
        }
        else if (m_ExStep == eExploreContinueStep.CLICK_EXPLORESTARTUI)
        {
            // This step has no scene check; it reacts to whichever of the two UIs is active,
            // trying SearchStartUI first.
            SearchStartUI pStartUI = UIManager.Instance().GetUI("SearchStartUI") as SearchStartUI;
            ExploreRewardUI pRewardUI = UIManager.Instance().GetUI("ExploreRewardUI") as ExploreRewardUI;
            if (pStartUI != null && pStartUI.GetActive())
            {
                // After a lost battle m_fWaitTime is 1.0, so at 60 frames per second this waits
                // about 60 calls before choosing a party.
                m_fWaitTime -= Time.deltaTime;
                if (m_fWaitTime > 0.0f)
                    return;

                // Tries parties 0 to 2 in order and sends the first one whose usable button is
                // returned.
                for (int iParty = 0; iParty < 3; ++iParty)
                {
                    UIButton pButton = pStartUI.IsUseAbleParty(iParty);
                    if (pButton != null)
                    {
                        pStartUI.OnClick(pButton.gameObject);
                        m_ExStep = eExploreContinueStep.CLICK_EXPLORERESULT;

                        GameScene pGameScene = SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;
                        if (pGameScene != null)
                        {
                            pGameScene.SetAutoSkill(true);
                            pGameScene.Set2XGameSpeed(true);
                        }

                        return;
                    }
                }

                // If no party among the three is usable, the loop stops rather than waiting.
                Stop();
            }
                
            else if (pRewardUI != null && pRewardUI.GetActive())
            {
                m_fWaitTime -= Time.deltaTime;
                if (m_fWaitTime > 0.0f)
                    return;

                // Only the first CloseButton found is considered. If it is hidden, nothing is
                // clicked and the same check repeats on the next call.
                UIButton[] pButtonList = pRewardUI.GetParentUI().GetComponentsInChildren<UIButton>(true);
                for (int iLoof = 0; iLoof < pButtonList.Length; ++iLoof)
                {
                    if (pButtonList[iLoof].name == "CloseButton")
                    {
                        if (pButtonList[iLoof].gameObject.activeInHierarchy)
                        {
                            pRewardUI.OnClick(pButtonList[iLoof].gameObject);
                            m_ExStep = eExploreContinueStep.CLICK_EXPLORE;

                        }
                        return;
                    }
                }
            }
}
        else if (m_ExStep == eExploreContinueStep.CLICK_EXPLORERESULT)
        {
            // Handles the explore battle's result screen in the game scene.
            if (bGameScene == false)
                return;

            ExploreResultUI pResultUI = UIManager.Instance().GetUI("ExploreResultUI") as ExploreResultUI;
            if (pResultUI == null)
                return;


            if (pResultUI == null || pResultUI.GetActive() == false)
                return;

            GameObject pParrent = pResultUI.GetParentUI();
            if (pParrent != null)
            {
                UIButton[] pButtonList = pParrent.GetComponentsInChildren<UIButton>(true);
                for (int iLoof = 0; iLoof < pButtonList.Length; ++iLoof)
                {
                    // Only a visible QuitButton is pressed.
                    if (pButtonList[iLoof].name == "QuitButton" && pButtonList[iLoof].gameObject.activeInHierarchy)
                    {
                        pResultUI.OnClick(pButtonList[iLoof].gameObject);

                        GameScene pGameScene = SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;
                        // After a loss, or whenever the game is not a win, the loop retries the
                        // same search from SearchStartUI after a one-second wait. After a win, or
                        // when no game scene is found, it returns to the explore list.
                        if (pGameScene != null && pGameScene.IsGameWin() == false)
                        {
                            m_ExStep = eExploreContinueStep.CLICK_EXPLORESTARTUI;
                            m_fWaitTime = 1.0f;
                        }
                        else
                            m_ExStep = eExploreContinueStep.CLICK_EXPLORE;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes this UI by its manager key; the mouse-click path in Update calls it and returns
    /// false.
    /// </summary>
    public override bool CloseUI()
    {
        UIManager.Instance().RemoveUI("ContinueUI");
        return true;
    }
}
