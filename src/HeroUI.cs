/*
 * Shows a sortable list of units from a UnitListPanel, filters it by the job buttons, and opens
 * either a rarity-up request or a character-select screen when an entry is clicked. Closing is
 * deferred: CloseUI or DelayCloseUI set m_iCloseCount, and Update counts it down once per call,
 * then removes or hides the screen. While that count is above zero or m_bServerWait is set, clicks
 * are ignored. m_pSlots holds a copy of the entries that have server data, and GetBesideUnit uses
 * it to step to the next or previous unit.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroUI : UIBase
{
    /// <summary>
    /// Builds, sorts and filters the unit entries; every Create and Refresh call passes
    /// m_iRefreshSubJob as the filter.
    /// </summary>
    public UnitListPanel m_pUnitPanel = new UnitListPanel();

    /// <summary>
    /// -1 is the value OnActivate sets for "SortAll"; the other job buttons set values 1 to 5.
    /// </summary>
    protected int m_iRefreshSubJob = -1;

    /// <summary>
    /// Holds entries with server data, in the panel's sort order at fill time. OpenHeroUI fills it
    /// only when it is empty, and RefreshUnitSlot rebuilds it.
    /// </summary>
    protected List<UnitSortInfo> m_pSlots = new List<UnitSortInfo>();

    /// <summary>
    /// Frame countdown read by Update: CloseUI sets 5 and DelayCloseUI sets 2. While it is above
    /// zero, OnClick ignores input and IsPossibleClose returns false.
    /// </summary>
    public int m_iCloseCount = 0;
    protected bool m_bChange = false;

    /// <summary>
    /// Found in OpenHeroUI; OnActivate and RefreshUnitSlot write to it without a null check, so
    /// OpenHeroUI must run first.
    /// </summary>
    protected UILabel m_pCountLabel = null;

    /// <summary>
    /// When the countdown reaches zero, true removes the whole screen and false only hides it.
    /// </summary>
    protected bool m_bCloseWait = false;
    /// <summary>
    /// Tracks whether a successful rarity result has arrived, so the popup callback and the server
    /// callback can fire in either order.
    /// </summary>
    protected bool m_bRecvSummonHero = false;
    /// <summary>
    /// Set just before a rarity request is sent; OnClick returns early while it is true.
    /// </summary>
    public bool m_bServerWait = false;
    public void OpenHeroUI(int iSelSlot)
    {
        // The panel must be created with the current filter before its entries are read below.
        m_pUnitPanel.Create(this, false, false, false, m_iRefreshSubJob);

        // Slots are copied only on a first open without a selection. A reopen with a filled list
        // keeps the earlier copy, even if the sort has changed since.
        if (m_pSlots.Count == 0 && iSelSlot == -1)
        {
            int iCount = m_pUnitPanel.GetNowSortUnitCount();
            for (int i = 0; i < iCount; i++)
            {
                UnitSortInfo pInfo = m_pUnitPanel.GetUnitSortInfo(i);
                // Entries with no server data are skipped, so the slots never hold them; each kept
                // entry is copied into a new UnitSortInfo.
                if (pInfo == null || pInfo.pServerData == null)
                {
                    continue;
                }

                UnitSortInfo pSlotInfo = new UnitSortInfo();
                pSlotInfo.pClientData = pInfo.pClientData;
                pSlotInfo.pServerData = pInfo.pServerData;
                m_pSlots.Add(pSlotInfo);
            }
        }

        // Inactive children are searched too; if several labels share the name, the last one found
        // is kept.
        UILabel[] pLabelList = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < pLabelList.Length; i++)
        {
            if (pLabelList[i].name == "QuantityLabel")
            {
                m_pCountLabel = pLabelList[i];
            }
        }

        AllBGUI pAllBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
        if (pAllBGUI != null)
        {
            pAllBGUI.SetActiveTopMenu(true);
        }
    }

    public void SetBackUI(UIBase pUI)
    {
        if (pUI != null)
        {
            pUI.SetActive(false);
        }
    }

    /// <summary>
    /// Removes the named screens of whichever flow m_pBackUI belongs to, unless its string form
    /// equals pUnRemoveUI. The back reference is then cleared either way.
    /// </summary>
    public void CheckBackUI(string pUnRemoveUI)
    {
        LobbyScene pLScene = SceneManager.Instance().GetScene(SceneType.EScene_Lobby) as LobbyScene;
        if (pLScene.m_pBackUI == null)
        {
            return;
        }

        // Each block repeats the same name check, so only the block whose type test matches
        // removes anything.
        if (pUnRemoveUI != pLScene.m_pBackUI.ToString())
        {
            if (pLScene.m_pBackUI is ArenaStartUI)
            {
                UIManager.Instance().RemoveUI("ArenaStartUI");
                UIManager.Instance().RemoveUI("ArenaUI");
            }
        }

        if (pUnRemoveUI != pLScene.m_pBackUI.ToString())
        {
            if (pLScene.m_pBackUI is ConquestStartUI)
            {
                UIManager.Instance().RemoveUI("ConquestStartUI");
                UIManager.Instance().RemoveUI("NewconquestUI");
                UIManager.Instance().RemoveUI("ConquestPopupUI");
            }

            if(pLScene.m_pBackUI is NewconquestRaidStartUI)
            {
                UIManager.Instance().RemoveUI("ConquestRaidStartUI");
                UIManager.Instance().RemoveUI("NewconquestUI");
                UIManager.Instance().RemoveUI("ConquestPopupUI");
            }
        }

        if (pUnRemoveUI != pLScene.m_pBackUI.ToString())
        {
            if (pLScene.m_pBackUI is DungeonStartUI)
            {
                UIManager.Instance().RemoveUI("DungeonStartUI");
                UIManager.Instance().RemoveUI("DungeonUI");
                UIManager.Instance().RemoveUI("DailyDungeonUI");
            }
        }

        if (pUnRemoveUI != pLScene.m_pBackUI.ToString())
        {
            if (pLScene.m_pBackUI is RaidStartUI)
            {
                UIManager.Instance().RemoveUI("RaidStartUI");
                UIManager.Instance().RemoveUI("RaidUI");
            }
        }

        if (pUnRemoveUI != pLScene.m_pBackUI.ToString())
        {
            if (pLScene.m_pBackUI is ExploreStartUI)
            {
                UIManager.Instance().RemoveUI("ExploreStartUI");
                UIManager.Instance().RemoveUI("ExplorePopupUI");
                UIManager.Instance().RemoveUI("ExploreUI");

                // These two screens may be absent, so each is looked up before removal.
                if (UIManager.Instance().GetUI("FormationUI") != null)
                    UIManager.Instance().RemoveUI("FormationUI");

                if (UIManager.Instance().GetUI("FriendSelUI") != null)
                    UIManager.Instance().RemoveUI("FriendSelUI");
            }
        }

        if (pUnRemoveUI != pLScene.m_pBackUI.ToString())
        {
            if (pLScene.m_pBackUI is MapStartUI)
            {
                UIManager.Instance().RemoveUI("MapSelUI");
                UIManager.Instance().RemoveUI("MapStartUI");
            }
        }

        if (pUnRemoveUI != pLScene.m_pBackUI.ToString())
        {
            if (pLScene.m_pBackUI is EventStartUI)
            {
                UIManager.Instance().RemoveUI("EventStartUI");
            }
        }

        if (pUnRemoveUI != pLScene.m_pBackUI.ToString())
        {
            if (pLScene.m_pBackUI is CombineArenaStartUI)
            {
                UIManager.Instance().RemoveUI("CombineArenaStartUI");
                UIManager.Instance().RemoveUI("CombineArenaLobbyUI");
            }
        }

        // Cleared even when the back screen was kept because of the name match.
        pLScene.m_pBackUI = null;
    }

    public override bool Update()
    {
        // Example: after CloseUI sets 5, the first four calls count down to 1 and still update the
        // panel. The fifth call reaches 0 and, with m_bCloseWait true, removes the screen and
        // unloads assets.
        if (m_iCloseCount > 0)
        {
            m_iCloseCount--;
            if (m_iCloseCount == 0)
            {
                if (m_bCloseWait == true)
                {
                    LobbyScene pLScene = SceneManager.Instance().GetScene(SceneType.EScene_Lobby) as LobbyScene;
                    pLScene.RemoveHeroUI();

                    UIManager.Instance().ClearPieceTexture();
                    Resources.UnloadUnusedAssets();
                    // Returns false here and skips the panel update for this call.
                    return false;
                }
                else
                    SetActive(false);
            }
        }

        m_pUnitPanel.Update();
        return true;
    }

    public override void SetActive(bool bActive)
    {
        Debug.Log("HeroUI SetActive() " + bActive);

        // The energy display is set only outside mine-map mode and when neither ExploreUI nor
        // CombineArenaLobbyUI is present.
        if (bActive == true)
        {
            ExploreUI pEUI = UIManager.Instance().GetUI("ExploreUI") as ExploreUI;
            CombineArenaLobbyUI pUI = UIManager.Instance().GetUI("CombineArenaLobbyUI") as CombineArenaLobbyUI;
            
            if (JCNetworkManager.Instance.m_bMineMapMode == false && pEUI == null && pUI == null)
            {
                AllBGUI pAUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
                if (pAUI != null)
                {
                    pAUI.SetPlayCoinLabel(E_PLAYCOINKIND.E_PLAYCOIN_ENERGY);
                    pAUI.ChangePoint(3, JCNetworkManager.Instance.GetEnergy(), true);
                    pAUI.TipSetting(false);
                }
            }
        }

        base.SetActive(bActive);
    }

    public void Refresh(bool bReposition = true)
    {
        // Rebuilds the list with the current job filter; bReposition is passed through to the
        // panel.
        m_pUnitPanel.Refresh(bReposition, m_iRefreshSubJob);
    }

    /// <summary>
    /// Runs when the SummonCharacterUI popup is added; iSel is the character ID passed to AddUI. An
    /// unknown ID removes the popup again.
    /// </summary>
    public void OnSummonCharacterUI(UIBase pUI, int iSel)
    {
        SummonCharacterUI pSCUI = pUI as SummonCharacterUI;
        if (pSCUI == null)
        {
            return;
        }

        CharacterData pCharacterTable = DataManager.Instance().GetCharacterData(iSel);
        if (pCharacterTable == null)
        {
            UIManager.Instance().RemoveUI("SummonCharacterUI");
            return;
        }

        pSCUI.UnitIDSetting(iSel);

        // If the server result has not arrived yet, the popup stays hidden until OnSummonHero
        // shows it.
        if (m_bRecvSummonHero == false)
        {
            pSCUI.SetActive(false);
        }
    }

    public void OnSummonHero(short sError)
    {
        // A nonzero error code returns before any state changes or the list is refreshed.
        if (sError != 0)
        {
            return;
        }

        m_bRecvSummonHero = true;

        // The list is refreshed before the popup is shown, so the upgraded unit appears in its new
        // state.
        Refresh();

        SummonCharacterUI pSCUI = UIManager.Instance().GetUI("SummonCharacterUI") as SummonCharacterUI;
        if (pSCUI != null)
        {
            pSCUI.SetActive(true);
        }
    }

    public override void OnClick(GameObject gs)
    {
        // Clicks are dropped while a request is pending or the close countdown is running.
        if (gs == null)
        {
            return;
        }

        if (m_bServerWait == true)
        {
            return;
        }

        if (m_iCloseCount > 0)
        {
            return;
        }

        if (gs.name == "CloseButton")
        {
            CloseUI();
        }
        else
        {
            UnitSortInfo pInfo = m_pUnitPanel.OnClick(gs);
            if (pInfo != null)
            {
                #region 升階可能且被選
                {
                    // An entry with client data but no server data can be upgraded when the first
                    // required count fits the material count. Example: a requirement of 30 with 30
                    // materials sends the request.
                    if (pInfo.pClientData != null && pInfo.pServerData == null)
                    {
                        UpRareCharacterRequirement pCharReqTable = DataManager.Instance().GetCharacterUpRareRequirement(pInfo.pClientData.iTear);
                        JCItemMaterial pMaterInfo = JCNetworkManager.Instance.GetItemMaterialInfo(pInfo.pClientData.iID);

                        if (pCharReqTable != null && pMaterInfo != null && pCharReqTable.m_ReqCount[0] <= pMaterInfo.m_Count)
                        {
                            m_bServerWait = true;
                            m_bRecvSummonHero = false;
                            // The popup is added before the request is sent; the two callbacks
                            // then coordinate through m_bRecvSummonHero.
                            UIManager.Instance().AddUI("SummonCharacterUI", OnSummonCharacterUI, pInfo.pClientData.iID);
                            JCNetworkManager.Instance.SendCharacterRareReq(OnSummonHero, pInfo.pClientData.iID);
                            return;
                        }
                    }
                }
                #endregion

                #region 正常選（切換角色）
                {
                    // Any other entry opens character select for its client-data ID, passing the
                    // current back screen along.
                    if (pInfo.pServerData != null || pInfo.pClientData != null)
                    {
                        LobbyScene pLScene = SceneManager.Instance().GetScene(SceneType.EScene_Lobby) as LobbyScene;
                        if (pLScene != null)
                        {
                            pLScene.CreateUI(HSceneUI.CHARSELUI, pInfo.pClientData.iID, pLScene.m_pBackUI);
                        }
                    }
                }
                #endregion
            }
        }

    }

    public override void OnActivate(GameObject gs)
    {
        LobbyScene pLScene = (LobbyScene)SceneManager.Instance().GetScene(SceneType.EScene_Lobby);
        if (pLScene == null)
        {
            return;
        }


        // Unknown button names leave iRefresh at -99, so the filter stays the same.
        int iRefresh = -99;//-99 is 錯誤default值
        if (gs.name == "SortSorcerer")
        {
            iRefresh = 4;
        }
        else if (gs.name == "SortCrusader")
        {
            iRefresh = 2;
        }
        else if (gs.name == "SortWarrior")
        {
            iRefresh = 1;
        }
        else if (gs.name == "SortAssassin")
        {
            iRefresh = 3;
        }
        else if (gs.name == "SortPriest")
        {
            iRefresh = 5;
        }
        else if (gs.name == "SortAll")
        {
            iRefresh = -1;
        }

        // The list is refreshed only when the filter actually changes, so pressing the active
        // button again does nothing.
        if (iRefresh != -99 && m_iRefreshSubJob != iRefresh)
        {
            m_iRefreshSubJob = iRefresh;
            Refresh();
        }

        // Shows held units over all units. Example: 12 held and 8 not held displays "12 / 20".
        m_pCountLabel.text = m_pUnitPanel.m_iHaveUnitCount + " / " + (m_pUnitPanel.m_iHaveUnitCount + m_pUnitPanel.m_iNoneHaveUnitCount);
    }

    public override bool CloseUI()
    {
        // A repeated close during the countdown returns true without saving again or touching the
        // back screen.
        if (m_iCloseCount > 0)
        {
            return true;
        }

        // The unit and skill lists are saved before the countdown starts.
        DataManager.Instance().SaveHaveList(SaveHaveListType.UNIT);
        DataManager.Instance().SaveHaveList(SaveHaveListType.SKILL);

        m_iCloseCount = 5;
        m_bCloseWait = true;

        LobbyScene pLScene = SceneManager.Instance().GetScene(SceneType.EScene_Lobby) as LobbyScene;
        // With no back screen, the lobby is shown and MapSelUI is removed. Otherwise the back
        // screen is reactivated (MapSelUI also reloads its map) and the reference is cleared.
        if (pLScene.m_pBackUI == null)
        {
            LobbyUI pLUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
            if (pLUI != null)
            {
                pLUI.SetActive(true);
            }

            UIBase pMapSelUI = UIManager.Instance().GetUI("MapSelUI");
            if (pMapSelUI != null)
            {
                UIManager.Instance().RemoveUI("MapSelUI");
            }

        }
        else if (pLScene.m_pBackUI != null)
        {
            pLScene.m_pBackUI.SetActive(true);
            
            MapSelUI pMUI = pLScene.m_pBackUI as MapSelUI;
            if (pMUI != null)
            {
                pMUI.ReloadMap();
            }

            pLScene.m_pBackUI = null;
        }
        Debug.Log("HeroUI CloseUI()");

        return true;
    }

    public void OpenCharacterInfoUI()
    {
        // Always opens the entry at sort position 2, the third in the current order.
        UnitSortInfo pInfo = m_pUnitPanel.GetUnitSortInfo(2);
        if (pInfo != null)
        {
            if (pInfo.pServerData != null || pInfo.pClientData != null)
            {
                LobbyScene pLScene = SceneManager.Instance().GetScene(SceneType.EScene_Lobby) as LobbyScene;
                if (pLScene != null)
                {
                    pLScene.CreateUI(HSceneUI.CHARSELUI, pInfo.pClientData.iID, pLScene.m_pBackUI);
                }
            }
            return;
        }
    }

    public void DelayCloseUI()
    {
        // Only restarts the countdown; nothing is saved, and m_bCloseWait decides hide versus
        // remove.
        m_iCloseCount = 2;
    }

    public void RefreshUnitSlot()
    {
        // Unlike OpenHeroUI, this always rebuilds the slots from the panel's current order.
        m_pSlots.Clear();

        int iCount = 0;
        int iUnitCount = m_pUnitPanel.GetNowSortUnitCount();

        for (iCount = 0; iCount < iUnitCount; iCount++)
        {
            UnitSortInfo pInfo = m_pUnitPanel.GetUnitSortInfo(iCount);
            if (pInfo == null || pInfo.pServerData == null)
            {
                continue;
            }

            UnitSortInfo pSlotInfo = new UnitSortInfo();
            pSlotInfo.pClientData = pInfo.pClientData;
            pSlotInfo.pServerData = pInfo.pServerData;
            m_pSlots.Add(pSlotInfo);
        }

        m_pCountLabel.text = m_pUnitPanel.m_iHaveUnitCount + " / " + (m_pUnitPanel.m_iHaveUnitCount + m_pUnitPanel.m_iNoneHaveUnitCount);
    }

    /// <summary>
    /// Finds the slot with client ID iID and returns its neighbour, wrapping at both ends. Example:
    /// with 4 slots, next from index 3 gives 0 and previous from 0 gives 3. A single slot returns
    /// itself, and no match leaves both outputs null.
    /// </summary>
    public void GetBesideUnit(bool bNext, int iID, out CharacterData pClientData, out JCItemCharacter pServerData)
    {
        pClientData = null;
        pServerData = null;

        int iCount;
        for (iCount = 0; iCount < m_pSlots.Count; iCount++)
        {
            // Slots without client data cannot match and are passed over; they can still be
            // returned as a neighbour.
            if (m_pSlots[iCount].pClientData == null)
            {
                continue;
            }

            if (m_pSlots[iCount].pClientData.iID == iID)
            {
                int iNext = 0;

                if (bNext == true)
                {
                    if (iCount + 1 >= m_pSlots.Count)
                    {
                        iNext = 0;
                    }
                    else
                    {
                        iNext = iCount + 1;
                    }
                }
                else
                {
                    if (iCount - 1 < 0)
                    {
                        iNext = m_pSlots.Count - 1;
                    }
                    else
                    {
                        iNext = iCount - 1;
                    }
                }

                pClientData = m_pSlots[iNext].pClientData;
                pServerData = m_pSlots[iNext].pServerData;
                return;
            }
        }
    }

    /// <summary>
    /// Searches the panel's current sort order for iTID and returns the entry's object along with
    /// its absolute position. If nothing is found, it returns null and both coordinates stay 0.
    /// </summary>
    public GameObject GetCharXY(int iTID, out float fX, out float fY)
    {
        fX = 0;
        fY = 0;

        int iNowSortUnitCount = m_pUnitPanel.GetNowSortUnitCount();
        for (int i = 0; i < iNowSortUnitCount; i++)
        {

            UnitSortInfo pInfo = m_pUnitPanel.GetUnitSortInfo(i);
            if (pInfo == null)
            {
                continue;
            }
            
            if (pInfo.iTID == iTID)
            {
                Vector3 pVec = GetAbsoluteXY(pInfo.pObject);
                fX = pVec.x;
                fY = pVec.y;
                return pInfo.pObject;
            }
        }
        return null;
    }

    public override bool IsPossibleClose()
    {
        // Closing is refused while the countdown is running.
        if (m_iCloseCount > 0)
        {
            return false;
        }
        return true;
    }
}
