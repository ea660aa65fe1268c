/*
 * Runs a conquest map screen. The leader character's 3D model walks between stage marks, a six-row
 * floor list and five extra slots show friends on the floors, and four treasure-box effects open
 * as stages are passed. InitUI binds widgets by object name and builds the unit. Update then runs
 * each frame: it handles drag-scrolling, the fade-and-walk move to a new floor, the click-to-walk
 * step that ends in a start screen or an open request, and the delayed close. Server replies come
 * back through OnConquestRefresh and OnConquestOpen. m_iCurrStage is set from the server conquest
 * TID minus one, and InitUI caps it at 12 once every floor is cleared.
 */
using System;
using System.Collections.Generic;
public class ConquestUI : UIBase
{
    /// <summary>
    /// Created by InitUnit and dropped by ReleaseUnit. InitUnit leaves it unset when no model info
    /// is found, so most users check it for null first.
    /// </summary>
    protected GameUnit m_pUnit;// 캐릭터
    protected JCItemCharacter m_pServerUnit; // 서버 캐릭터 정보

    /// <summary>
    /// Set from the leader slot in InitUnit, and its iID seeds the model. When no leader is found,
    /// the value from an earlier call is kept.
    /// </summary>
    protected CharacterData m_pClientData; // 클라이언트의 캐릭터의 정보
    protected UnityEngine.Camera m_pCamera;
    /// <summary>
    /// MoveUnit reads the local positions of these two buttons as the walk's endpoints. InitUnit
    /// points both at the same mark, so a freshly built unit starts with a zero-length walk.
    /// </summary>
    UIButton m_pCurrButton; // 캐릭터의 현재 이동 시작 지점
    UIButton m_pNextButton; // 캐릭터의 현재 이동 목표 지점
    UIButton m_pButtonInit;
    /// <summary>
    /// Every UIButton under the root, gathered once in InitUI. MoveUnit and the stage-list setup
    /// search it by name.
    /// </summary>
    UIButton[] m_pButtonList;
    /// <summary>
    /// Holds Mark0 to Mark12 in index order, filled in InitUI. Outside a finished run, index
    /// m_iCurrStage + 1 is the only enabled mark.
    /// </summary>
    private UIButton[] m_pStageList = new UIButton[13];
    /// <summary>
    /// The six floor-list rows, ItemButton1 to ItemButton6. RefreshFloor writes row r with the
    /// floor whose TID is iTITM + r.
    /// </summary>
    private UIButton[] m_pButtonFloor = new UIButton[6];
    /// <summary>
    /// The friend button inside each row. InitUI renames it FriendMainButton1 to FriendMainButton6
    /// so each one can be found by a unique name.
    /// </summary>
    private UIButton[] m_pButtonFriend = new UIButton[6];
    /// <summary>
    /// The friend shown on each row, parallel to m_pButtonFloor. OnClick opens ConquestFriendUI
    /// only for rows with a non-null entry.
    /// </summary>
    private JCFriend[] m_pFriendList = new JCFriend[6];
    /// <summary>
    /// Five extra slots for friends on the current TID, with their ItemCard textures and friends
    /// held in the next two arrays. A slot with no friend is tinted clear and ignored by OnClick.
    /// </summary>
    private UIButton[] m_pButtonFriendExt = new UIButton[5];
    private UITexture[] m_pTextureFriendExt = new UITexture[5];
    private JCFriend[] m_pFriendListExt = new JCFriend[5];
    UIPanel m_pPanelStage;
    UIPanel m_pPanelBG;
    UIPanel m_pPanelFX;
    UIPanel m_pPanelList;
    UnityEngine.GameObject m_pObjectMap;
    UILabel m_pLabelFriendNumber;
    UIPanel m_pPanelFade;
    UISprite m_pSpriteFade;

    protected List<JCFriend> m_Friends = new List<JCFriend>();

    /// <summary>
    /// m_fFadeTimer holds the Time.time at which the current fade phase began. Each phase lasts one
    /// second, and m_iFadeAlpha ramps linearly over it.
    /// </summary>
    float m_fFadeTimer = 0;
    int m_iFadeAlpha = 0;
    /// <summary>
    /// FADE_OUT raises the white fade sprite to opaque while the unit finishes its walk. FADE_IN
    /// clears the sprite while the unit walks on the next floor. FADE_NONE runs the normal
    /// click-to-walk flow.
    /// </summary>
    const int FADE_NONE = 0;
    const int FADE_OUT = 1;
    const int FADE_IN = 2;
    int m_iFadeStep = FADE_NONE;
    /// <summary>
    /// Upper bound that MoveUnit accepts for iNextStage.
    /// </summary>
    int m_iMaxStage = 13;
    int m_iOldStage = 0;
    int m_iCurrStage = 0;
    /// <summary>
    /// m_bIsMoveUnit stays true from MoveUnit until StopUnit. m_bIsEnterMode marks the 0.1 s pause
    /// after a walk in FADE_NONE, timed from m_fEnterTimer.
    /// </summary>
    bool m_bIsMoveUnit = false;
    bool m_bIsEnterMode = false;
    float m_fEnterTimer = 0.0f;
    /// <summary>
    /// Walk state set by MoveUnit: the start time, the duration, the start and end points in scaled
    /// space without the ABS_X and ABS_Y offsets, and the current point.
    /// </summary>
    float m_fTimer = 0.0f;
    float m_fDelay = 0.0f;
    float m_fStartX = 0.0f;
    float m_fStartY = 0.0f;
    float m_fEndX = 0.0f;
    float m_fEndY = 0.0f;
    float m_fCurrX = 0.0f;
    float m_fCurrY = 0.0f;
    /// <summary>
    /// These map a 1280 x 720 UI position into world units: x = ABS_X - 10000 + x * ABS_WIDTH /
    /// 1280 and y = ABS_Y + y * ABS_HEIGHT / 720. A mark at (640, 360) gives x = -6 - 10000 + 5.35
    /// = -10000.65 and y = 3.15 + 2.95 = 6.1. The -10000 matches the camera x set in InitUnit and
    /// OnConquestRefresh.
    /// </summary>
    const float ABS_X = -6.0f;
    const float ABS_Y = 3.15f;
    const float ABS_WIDTH = 10.7f;
    const float ABS_HEIGHT = 5.9f;

    /// <summary>
    /// Base local x of the background, stage and effect panels and of the camera. SetAutoPos
    /// offsets from these stored values, not from the panels' current positions.
    /// </summary>
    float m_fPanelBGX = 0;
    float m_fPanelStageX = 0;
    float m_fCameraX = 0;
    float m_fEffectX = 0;

    /// <summary>
    /// The highlight effect that Update keeps on the enabled mark, plus four treasure-box effects
    /// that RefreshRewardBox places on marks 3, 6, 9 and 12. All five are destroyed on close or
    /// when the start screen takes over.
    /// </summary>
    EffectElement m_pEffectActiveStage = null;
    EffectElement[] m_pEffectBox = new EffectElement[4];

    /// <summary>
    /// Frames left before teardown. Any value above zero means closing has begun, so CloseUI
    /// returns at once and OnClick ignores clicks.
    /// </summary>
    protected int m_iCloseCount = 0;

    /// <summary>
    /// m_bServerWait blocks OnClick while a request is outstanding. m_bFirst keeps Update retrying
    /// RefreshRewardBox until the box effects have loaded.
    /// </summary>
    protected bool m_bServerWait = false;
    protected bool m_bFirst = true;

    /// <summary>
    /// Drag-scroll state: whether the left button is held on the map, and the mouse x seen on the
    /// last frame.
    /// </summary>
    private bool m_bScrollDown = false;
    private float m_fScrollX = 0.0f;

    /// <summary>
    /// Popup callback for the reset confirmation opened from OnClick. On OK it blocks clicks and
    /// asks the server to refresh, with OnConquestRefresh as the reply handler.
    /// </summary>
    public void OnInitializeButton(bool bOK)
    {
        if (bOK)
        {
            m_bServerWait = true;
            JCNetworkManager.Instance.SendConquestRefreshReq(OnConquestRefresh);
        }
    }

    /// <summary>
    /// Marks a floor as cleared. It opens the chest sprites under the mark the last walk headed to,
    /// moves m_iCurrStage to the server TID minus one, and keeps the previous index for
    /// ConquestFadeStart. Marks and reward boxes are refreshed here only when no fade is running;
    /// Update re-applies the marks every frame anyway.
    /// </summary>
    public void ConquestOpen()
    {
        UISprite[] sprChest = m_pNextButton.gameObject.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < sprChest.Length; i++)
        {
            if (sprChest[i].name == "Chest")
            {
                sprChest[i].spriteName = "ChestOpen";
            }
        }

        m_iOldStage = m_iCurrStage;
        m_iCurrStage = JCNetworkManager.Instance.m_ConquestData.m_ConquestTID - 1;
        if (m_iFadeStep == FADE_NONE)
        {
            // While the TID still names a floor in the dictionary, only the mark after
            // m_iCurrStage is enabled; past the last floor every mark is disabled. Example: TID 5
            // gives m_iCurrStage 4, and only Mark5 is enabled.
            if (JCNetworkManager.Instance.m_ConquestData.m_ConquestTID <= DataManager.Instance().GetConquestDic().Count)
            {
                for (int i = 0; i < m_pStageList.Length; i++)
                {
                    if (i == m_iCurrStage + 1)
                    {
                        this.SetEnabled(m_pStageList[i], true, true);
                    }
                    else
                    {
                        this.SetEnabled(m_pStageList[i], false, true);
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_pStageList.Length; i++)
                {
                    this.SetEnabled(m_pStageList[i], false, true);
                }
            }
            RefreshRewardBox();
        }
    }

    /// <summary>
    /// Begins the move to the next floor. The unit walks from mark m_iOldStage + 1 to mark
    /// m_iOldStage + 2 while the fade sprite, starting fully transparent, is shown and FADE_OUT
    /// begins. Example: m_iOldStage 3 calls MoveUnit(5), a walk from Mark4 to Mark5. Update drives
    /// the rest.
    /// </summary>
    public void ConquestFadeStart()
    {
        MoveUnit(m_iOldStage + 2, 1.0f);

        this.SetColor(m_pSpriteFade, new UnityEngine.Color32(255, 255, 255, 0));
        this.SetActive(m_pPanelFade, true);
        m_fFadeTimer = UnityEngine.Time.time;
        m_iFadeStep = FADE_OUT;
    }

    /// <summary>
    /// Decorates the VIP shortage popup by setting every label whose parent is named PopupOKButton
    /// to the VIPBenefitView game text.
    /// </summary>
    public void UICallback_Err_VipShortage(UIBase pUi, int nSel)
    {
        UILabel[] labels = pUi.GetParentUI().GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i].transform.parent.name == "PopupOKButton")
            {
                labels[i].text = DataManager.Instance().GetGameText("VIPBenefitView");
            }
        }
    }

    /// <summary>
    /// Setup callback for PurchaseGemUI. It reads nSel as an EVIPBenefitType and passes the VIP
    /// level that opens that benefit to SettingVip.
    /// </summary>
    public void UICallback_PurchaseGemUI(UIBase pUi, int nSel)
    {
        if (pUi == null)
        {
            return;
        }

        int iRequireVip = DataManager.Instance().GetVIPBenefitOpenLevel((EVIPBenefitType)nSel);
        ((PurchaseGemUI)pUi).SettingVip(iRequireVip);
    }

    /// <summary>
    /// OK handler for the VIP shortage popup. It adds PurchaseGemUI, with UICallback_PurchaseGemUI
    /// as its callback, only when that UI is not already open.
    /// </summary>
    public void PopupCallBack_Err_VipShortage(bool bOK)
    {
        if (bOK == false)
        {
            return;
        }

        PurchaseGemUI purchaseGemUI = (PurchaseGemUI)UIManager.Instance().GetUI("PurchaseGemUI");
        if (purchaseGemUI == null)
        {
            UIManager.Instance().AddUI("PurchaseGemUI", UICallback_PurchaseGemUI, 4);
        }
    }

    /// <summary>
    /// Reply handler for the refresh request. On error it only logs, leaving the screen unchanged
    /// but with clicks unblocked. On success it puts the unit on Mark0 with rotation 180 and an
    /// idle animation, resets the camera x and re-enables only the mark after m_iCurrStage. It then
    /// locks every chest, scrolls to the current stage and shows the reset counts.
    /// </summary>
    public void OnConquestRefresh(short Error)
    {
        m_bServerWait = false;
        if (Error != 0)
        {
            UnityEngine.Debug.Log("ConquestUI.OnConquestRefresh() " + Error);
            return;
        }
        m_iCurrStage = JCNetworkManager.Instance.m_ConquestData.m_ConquestTID - 1;

        // Only the first object named Mark0 is taken. m_pCurrButton is dereferenced below, so the
        // layout needs such a button.
        UIButton[] arrButton = m_pParent.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < arrButton.Length; i++)
        {
            if (arrButton[i].name == "Mark0")
            {
                m_pCurrButton = arrButton[i];
                break;
            }
        }

        if (m_pUnit != null)
        {
            m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_AttackIdle, true, true, 0.2f);
            m_pUnit.SetRotation(180);
            // Applies the same UI-to-world mapping described at the ABS_ constants, here to Mark0.
            m_pUnit.SetPosition(ABS_X - 10000.0f + m_pCurrButton.transform.localPosition.x * ABS_WIDTH / 1280.0f, ABS_Y + m_pCurrButton.transform.localPosition.y * ABS_HEIGHT / 720.0f);
        }

        m_pCamera.transform.position = new UnityEngine.Vector3(-10000.0f, 0, -10);

        if (JCNetworkManager.Instance.m_ConquestData.m_ConquestTID <= DataManager.Instance().GetConquestDic().Count)
        {
            for (int i = 0; i < m_pStageList.Length; i++)
            {
                if (i == m_iCurrStage + 1)
                {
                    this.SetEnabled(m_pStageList[i], true, true);
                }
                else
                {
                    this.SetEnabled(m_pStageList[i], false, true);
                }
            }
        }
        else
        {
            for (int i = 0; i < m_pStageList.Length; i++)
            {
                this.SetEnabled(m_pStageList[i], false, true);
            }
        }

        UISprite[] sprChest = m_pParent.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < sprChest.Length; i++)
        {
            if (sprChest[i].name == "Chest")
            {
                sprChest[i].spriteName = "ChestLock";
            }
        }

        SetAutoPos(m_iCurrStage);

        // The base offsets are re-read here after SetAutoPos has already moved the panels, so
        // later SetAutoPos calls measure from these shifted positions.
        m_fPanelBGX = m_pPanelBG.transform.localPosition.x;
        m_fPanelStageX = m_pPanelStage.transform.localPosition.x;
        m_fCameraX = m_pCamera.transform.localPosition.x;
        m_fEffectX = m_pPanelFX.transform.localPosition.x;

        VIPExpData vipData = DataManager.Instance().GetVIPExpData(JCNetworkManager.Instance.m_VIPLevel);
        if (vipData != null)
        {
            // iDefaultCount is the reset allowance for the player's current VIP level, indexed by
            // the ConquestReset benefit. The popup text takes the remaining count first and this
            // allowance second, and stays empty when ConquestInited text is missing.
            int iDefaultCount = vipData.Benefit[(int)EVIPBenefitType.EVIPBenefitType_ConquestReset];

            string sOK = DataManager.Instance().GetGameText("ConquestInited");
            string sText = string.Empty;
            if (sOK != null)
            {
                sText = string.Format(sOK, JCNetworkManager.Instance.m_ConquestData.m_ConquestRefreshCount, iDefaultCount);
            }
            UIManager.Instance().OpenPopup(null, null, sText, ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0);
        }

        RefreshRewardBox();
    }

    /// <summary>
    /// Rebuilds the six-row floor list around the current TID, then the five extra slots for
    /// friends on that TID. Every row's friend button is hidden first and shown again only where a
    /// friend is matched to that row in this call.
    /// </summary>
    public void RefreshFloor(bool bRefresh)
    {
        UIButton[] arrButton = m_pParent.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < arrButton.Length; i++)
        {
            for (int j = 1; j <= 6; j++)
            {
                if (arrButton[i].name == "FriendMainButton" + j)
                {
                    arrButton[i].gameObject.SetActive(false);
                    break;
                }
            }
        }

        Dictionary<string, JCFriend> friends = JCNetworkManager.Instance.m_FriendManager.m_MyFriends;
        int iNumber = JCNetworkManager.Instance.m_ConquestData.m_ConquestTID;
        // The window starts three floors below the current TID, is kept at 1 or above, then pulled
        // back so six rows fit the dictionary. With 13 floors: TID 10 gives rows 7 to 12. TID 13
        // gives 10, then 13 - 6 + 1 = 8, so rows 8 to 13. TID 2 gives -1, raised to 1, so rows 1
        // to 6. With fewer than six floors the second step can push the start below 1.
        int iTITM = iNumber - 3;
        if (iTITM < 1)
        {
            iTITM = 1;
        }

        if (iTITM + m_pButtonFloor.Length > DataManager.Instance().GetConquestDic().Count)
        {
            iTITM = DataManager.Instance().GetConquestDic().Count - m_pButtonFloor.Length + 1;
        }

        int iRow = 0;
        // Rows fill in dictionary enumeration order, so iRow matches TID iTITM+iRow only if values
        // come out in ascending TID order. The row sprite compares against iTITM+iRow, not
        // conquestInfo.TID.
        foreach (ConquestInfo conquestInfo in DataManager.Instance().GetConquestDic().Values)
        {
            // Each entry inside the window uses the next row, so as long as each TID appears once,
            // at most six rows are written.
            if (conquestInfo.TID >= iTITM && conquestInfo.TID < iTITM + m_pButtonFloor.Length)
            {
                UILabel[] labels = m_pButtonFloor[iRow].GetComponentsInChildren<UILabel>(true);
                for (int j = 0; j < labels.Length; j++)
                {
                    if (labels[j].name == "LayerLabel")
                    {
                        labels[j].text = conquestInfo.ConquestName;
                        break;
                    }
                }
                UISprite[] sprs = m_pButtonFloor[iRow].GetComponentsInChildren<UISprite>(true);
                for (int j = 0; j < sprs.Length; j++)
                {
                    if (sprs[j].name == "BoxSprite")
                    {
                        // ListActive marks the current TID, ListNone marks floors above it, and
                        // ListClear marks floors already passed.
                        if (iNumber == iTITM + iRow)
                        {
                            sprs[j].spriteName = "ListActive";
                        }
                        else if (iNumber < iTITM + iRow)
                        {
                            sprs[j].spriteName = "ListNone";
                        }
                        else
                        {
                            sprs[j].spriteName = "ListClear";
                        }
                    }
                }

                // Only the first friend found on this floor is kept for the row; the break ends
                // the search after one match.
                foreach (JCFriend joFriend in friends.Values)
                {
                    if (joFriend.m_ConquestTID == conquestInfo.TID)
                    {
                        int j = iRow;
                        if (j >= 0 && j < m_pButtonFloor.Length)
                        {
                            m_pFriendList[j] = joFriend;
                            arrButton = m_pButtonFloor[j].GetComponentsInChildren<UIButton>(true);
                            for (int k = 0; k < arrButton.Length; k++)
                            {
                                if (arrButton[k].name == "FriendMainButton" + (j + 1))
                                {
                                    arrButton[k].gameObject.SetActive(true);
                                }
                            }
                        }
                        break;
                    }
                }

                if (m_pFriendList[iRow] != null)
                {
                    UITexture[] texs = m_pButtonFloor[iRow].GetComponentsInChildren<UITexture>(true);
                    for (int j = 0; j < texs.Length; j++)
                    {
                        if (texs[j].name == "ItemCard")
                        {
                            CharacterData pCharaData = DataManager.Instance().GetCharacterData(m_pFriendList[iRow].m_LeaderSlot.m_TID);
                            if (pCharaData != null)
                            {
                                // The icon path is unit/icon_ plus iIconID * 10 + iDisplayID,
                                // padded to four digits. Example: iIconID 12 with iDisplayID 3
                                // gives unit/icon_0123.
                                UITextureInfo pTex = UIManager.Instance().GetUITex("unit/icon_" + string.Format("{0:0000}", pCharaData.iIconID * 10 + pCharaData.iDisplayID));
                                if (pTex != null)
                                {
                                    texs[j].SetCustomTexture(pTex);
                                }
                            }
                        }
                    }
                }
                iRow++;
            }
        }

        // Slots start white and empty. Any slot left unfilled after the count below is tinted
        // clear.
        for (int i = 0; i < 5; i++)
        {
            this.SetColor(m_pButtonFriendExt[i], UnityEngine.Color.white);
            m_pFriendListExt[i] = null;
        }

        int iFriendCount = 0;
        if (friends != null)
        {
            foreach (JCFriend joFriend in friends.Values)
            {
                if (joFriend.m_ConquestTID == JCNetworkManager.Instance.m_ConquestData.m_ConquestTID)
                {
                    CharacterData pCharaData = DataManager.Instance().GetCharacterData(joFriend.m_LeaderSlot.m_TID);
                    if (pCharaData != null)
                    {
                        UITextureInfo pTex = UIManager.Instance().GetUITex("unit/icon_" + string.Format("{0:0000}", pCharaData.iIconID * 10 + pCharaData.iDisplayID));
                        if (pTex != null)
                        {
                            // Only the first five matching friends fill slots, but iFriendCount
                            // keeps counting so the overflow label can report the rest. A friend
                            // is counted only when both its character data and icon texture are
                            // found.
                            if (iFriendCount < 5)
                            {
                                m_pFriendListExt[iFriendCount] = joFriend;
                                m_pTextureFriendExt[iFriendCount].SetCustomTexture(pTex);
                            }
                            iFriendCount++;
                        }
                    }
                }
            }

            for (int i = iFriendCount; i < 5; i++)
            {
                this.SetColor(m_pButtonFriendExt[i], UnityEngine.Color.clear);
                m_pFriendListExt[i] = null;
            }

            // Example: eight counted friends fill five slots and format ConquestOtherNumber with
            // 3.
            if (iFriendCount > 5)
            {
                string str = DataManager.Instance().GetGameText("ConquestOtherNumber");
                if (str != null)
                {
                    m_pLabelFriendNumber.text = string.Format(str, iFriendCount - 5);
                }
                this.SetActive(m_pLabelFriendNumber, true);
            }
            else
            {
                this.SetActive(m_pLabelFriendNumber, false);
            }
        }

        if (JCNetworkManager.Instance.m_ConquestData.m_ConquestTID > DataManager.Instance().GetConquestDic().Count)
        {
            return;
        }
    }

    /// <summary>
    /// Rebuilds the map for the floor in m_iCurrStage. It recreates the unit on that mark, locks
    /// every chest, enables only the next mark and refreshes the floor list. Update calls it once
    /// FADE_OUT reaches full opacity, so the swap happens behind the fade.
    /// </summary>
    private void SetNextFloor()
    {
        InitUnit(m_iCurrStage);

        UISprite[] sprChest = m_pParent.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < sprChest.Length; i++)
        {
            if (sprChest[i].name == "Chest")
            {
                sprChest[i].spriteName = "ChestLock";
            }
        }

        if (JCNetworkManager.Instance.m_ConquestData.m_ConquestTID <= DataManager.Instance().GetConquestDic().Count)
        {
            for (int i = 0; i < m_pStageList.Length; i++)
            {
                if (i == m_iCurrStage + 1)
                {
                    this.SetEnabled(m_pStageList[i], true, true);
                }
                else
                {
                    this.SetEnabled(m_pStageList[i], false, true);
                }
            }
        }
        else
        {
            for (int i = 0; i < m_pStageList.Length; i++)
            {
                this.SetEnabled(m_pStageList[i], false, true);
            }
        }

        RefreshFloor(false);
    }

    /// <summary>
    /// Binds widgets by object name and builds the starting map state, returning early when there
    /// is no root object. Order matters here. The row buttons must be renamed before RefreshFloor
    /// looks for FriendMainButton names. m_pCamera must be found before InitUnit positions it. The
    /// panel base offsets must be recorded before SetAutoPos shifts the panels.
    /// </summary>
    public override void InitUI()
    {
        base.InitUI();
        if (m_pParent == null)
        {
            return;
        }

        AllBGUI pAllBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
        if (pAllBG != null)
        {
            pAllBG.SetActiveTopMenu(true);
        }

        // When several objects share a name, the last match wins for Map, FadeSprite and
        // InitializeButton, and the first match wins for ChCamera and FriendLabel.
        UnityEngine.Transform[] arrTrans = m_pParent.GetComponentsInChildren<UnityEngine.Transform>(true);
        for (int i = 0; i < arrTrans.Length; i++)
        {
            if (arrTrans[i].name == "Map")
            {
                m_pObjectMap = arrTrans[i].gameObject;
            }
        }

        UnityEngine.Camera[] arrCam = m_pParent.GetComponentsInChildren<UnityEngine.Camera>(true);
        for (int i = 0; i < arrCam.Length; i++)
        {
            if (arrCam[i].name == "ChCamera")
            {
                m_pCamera = arrCam[i];
                break;
            }
        }

        UISprite[] arrSpr = m_pParent.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < arrSpr.Length; i++)
        {
            if (arrSpr[i].name == "FadeSprite")
            {
                m_pSpriteFade = arrSpr[i];
            }
        }

        m_pButtonList = m_pParent.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < m_pButtonList.Length; i++)
        {
            if (m_pButtonList[i].name == "InitializeButton")
            {
                m_pButtonInit = m_pButtonList[i];
            }
        }

        UIButton[] arrButton = m_pParent.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < arrButton.Length; i++)
        {
            if (arrButton[i].name == "FriendButton1")
            {
                m_pButtonFriendExt[0] = arrButton[i];
                UITexture[] arrTexture = arrButton[i].gameObject.GetComponentsInChildren<UITexture>(true);
                for (int j = 0; j < arrTexture.Length; j++)
                {
                    if (arrTexture[j].name == "ItemCard")
                    {
                        m_pTextureFriendExt[0] = arrTexture[j];
                    }
                }
            }
            else if (arrButton[i].name == "FriendButton2")
            {
                m_pButtonFriendExt[1] = arrButton[i];
                UITexture[] arrTexture = arrButton[i].gameObject.GetComponentsInChildren<UITexture>(true);
                for (int j = 0; j < arrTexture.Length; j++)
                {
                    if (arrTexture[j].name == "ItemCard")
                    {
                        m_pTextureFriendExt[1] = arrTexture[j];
                    }
                }
            }
            else if (arrButton[i].name == "FriendButton3")
            {
                m_pButtonFriendExt[2] = arrButton[i];
                UITexture[] arrTexture = arrButton[i].gameObject.GetComponentsInChildren<UITexture>(true);
                for (int j = 0; j < arrTexture.Length; j++)
                {
                    if (arrTexture[j].name == "ItemCard")
                    {
                        m_pTextureFriendExt[2] = arrTexture[j];
                    }
                }
            }
            else if (arrButton[i].name == "FriendButton4")
            {
                m_pButtonFriendExt[3] = arrButton[i];
                UITexture[] arrTexture = arrButton[i].gameObject.GetComponentsInChildren<UITexture>(true);
                for (int j = 0; j < arrTexture.Length; j++)
                {
                    if (arrTexture[j].name == "ItemCard")
                    {
                        m_pTextureFriendExt[3] = arrTexture[j];
                    }
                }
            }
            else if (arrButton[i].name == "FriendButton5")
            {
                m_pButtonFriendExt[4] = arrButton[i];
                UITexture[] arrTexture = arrButton[i].gameObject.GetComponentsInChildren<UITexture>(true);
                for (int j = 0; j < arrTexture.Length; j++)
                {
                    if (arrTexture[j].name == "ItemCard")
                    {
                        m_pTextureFriendExt[4] = arrTexture[j];
                    }
                }
            }
            else if (arrButton[i].name == "ItemButton1")
            {
                m_pButtonFloor[0] = arrButton[i];
                UIButton[] locButton = arrButton[i].GetComponentsInChildren<UIButton>(true);
                for (int j = 0; j < locButton.Length; j++)
                {
                    if (locButton[j].name == "FriendButton")
                    {
                        // This rename happens only here. It lets OnClick's default branch and
                        // RefreshFloor address each row's friend button by a unique name.
                        locButton[j].name = "FriendMainButton1";
                        m_pButtonFriend[0] = locButton[j];
                    }
                }
            }
            else if (arrButton[i].name == "ItemButton2")
            {
                m_pButtonFloor[1] = arrButton[i];
                UIButton[] locButton = arrButton[i].GetComponentsInChildren<UIButton>(true);
                for (int j = 0; j < locButton.Length; j++)
                {
                    if (locButton[j].name == "FriendButton")
                    {
                        locButton[j].name = "FriendMainButton2";
                        m_pButtonFriend[1] = locButton[j];
                    }
                }
            }
            else if (arrButton[i].name == "ItemButton3")
            {
                m_pButtonFloor[2] = arrButton[i];
                UIButton[] locButton = arrButton[i].GetComponentsInChildren<UIButton>(true);
                for (int j = 0; j < locButton.Length; j++)
                {
                    if (locButton[j].name == "FriendButton")
                    {
                        locButton[j].name = "FriendMainButton3";
                        m_pButtonFriend[2] = locButton[j];
                    }
                }
            }
            else if (arrButton[i].name == "ItemButton4")
            {
                m_pButtonFloor[3] = arrButton[i];
                UIButton[] locButton = arrButton[i].GetComponentsInChildren<UIButton>(true);
                for (int j = 0; j < locButton.Length; j++)
                {
                    if (locButton[j].name == "FriendButton")
                    {
                        locButton[j].name = "FriendMainButton4";
                        m_pButtonFriend[3] = locButton[j];
                    }
                }
            }
            else if (arrButton[i].name == "ItemButton5")
            {
                m_pButtonFloor[4] = arrButton[i];
                UIButton[] locButton = arrButton[i].GetComponentsInChildren<UIButton>(true);
                for (int j = 0; j < locButton.Length; j++)
                {
                    if (locButton[j].name == "FriendButton")
                    {
                        locButton[j].name = "FriendMainButton5";
                        m_pButtonFriend[4] = locButton[j];
                    }
                }
            }
            else if (arrButton[i].name == "ItemButton6")
            {
                m_pButtonFloor[5] = arrButton[i];
                UIButton[] locButton = arrButton[i].GetComponentsInChildren<UIButton>(true);
                for (int j = 0; j < locButton.Length; j++)
                {
                    if (locButton[j].name == "FriendButton")
                    {
                        locButton[j].name = "FriendMainButton6";
                        m_pButtonFriend[5] = locButton[j];
                    }
                }
            }
        }

        UILabel[] labels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i].name == "FriendLabel")
            {
                m_pLabelFriendNumber = labels[i];
                break;
            }
        }

        // Once every floor is cleared the unit stands on the final mark, index 12; otherwise it
        // stands on TID - 1. Example: TID 1 gives stage 0 and Mark0.
        if (JCNetworkManager.Instance.m_ConquestData.m_ConquestTID > DataManager.Instance().GetConquestDic().Count)
        {
            m_iCurrStage = 12;
        }
        else
        {
            m_iCurrStage = JCNetworkManager.Instance.m_ConquestData.m_ConquestTID - 1;
        }

        InitUnit(m_iCurrStage);

        UIPanel[] arrPanel = m_pParent.GetComponentsInChildren<UIPanel>(true);
        for (int i = 0; i < arrPanel.Length; i++)
        {
            if (arrPanel[i].name == "LayerSelectPanel")
            {
                continue;
            }
            else if (arrPanel[i].name == "PanelBG")
            {
                m_pPanelBG = arrPanel[i];
            }
            else if (arrPanel[i].name == "PanelStage")
            {
                m_pPanelStage = arrPanel[i];
            }
            else if (arrPanel[i].name == "FxPanel")
            {
                m_pPanelFX = arrPanel[i];
            }
            else if (arrPanel[i].name == "Panel(Clipped View)")
            {
                m_pPanelList = arrPanel[i];
            }
            else if (arrPanel[i].name == "FadePanel")
            {
                m_pPanelFade = arrPanel[i];
            }
        }

        RefreshFloor(true);

        // Fills Mark0 to Mark12 from m_pButtonList and disables each one. It then opens the chest
        // sprites on every mark up to and including m_iCurrStage.
        for (int i = 0; i < m_pStageList.Length; i++)
        {
            for (int j = 0; j < m_pButtonList.Length; j++)
            {
                if (m_pButtonList[j].name == "Mark" + i)
                {
                    m_pStageList[i] = m_pButtonList[j];
                    this.SetEnabled(m_pStageList[i], false, false);
                    break;
                }
            }

            if (i <= m_iCurrStage)
            {
                UISprite[] sprChest = m_pStageList[i].gameObject.GetComponentsInChildren<UISprite>(true);
                for (int j = 0; j < sprChest.Length; j++)
                {
                    if (sprChest[j].name == "Chest")
                    {
                        sprChest[j].spriteName = "ChestOpen";
                    }
                }
            }
        }

        m_fPanelBGX = m_pPanelBG.transform.localPosition.x;
        m_fPanelStageX = m_pPanelStage.transform.localPosition.x;
        m_fCameraX = m_pCamera.transform.localPosition.x;
        m_fEffectX = m_pPanelFX.transform.localPosition.x;

        SetAutoPos(m_iCurrStage);
        // The highlight and the four box effects are created at the origin. Update and
        // RefreshRewardBox move them once their m_pEffectLink exists.
        m_pEffectActiveStage = EffectManager.Instance().PlayEffect("CONQUEST_SELECT_BOT", UnityEngine.Vector3.zero, 0.0f, 1.0f);

        for (int i = 0; i < m_pEffectBox.Length; i++)
        {
            m_pEffectBox[i] = EffectManager.Instance().PlayEffect("CONQUEST_TREASUREBOX", UnityEngine.Vector3.zero, 0.0f, 1.0f);
        }

        m_bServerWait = false;
    }

    /// <summary>
    /// Setup callback for RuleUI that hands it this screen through SettingMainUI.
    /// </summary>
    public void Callback_RuleUI(UIBase pUi, int nSel)
    {
        if (pUi == null)
        {
            return;
        }

        ((RuleUI)pUi).SettingMainUI(this);
    }

    /// <summary>
    /// Starts a delayed close instead of removing the screen at once. It shows the lobby and sets a
    /// five-frame countdown: Update counts 4, 3, 2, 1, 0 and tears down on its fifth call. A second
    /// call during the countdown returns true without resetting it.
    /// </summary>
    public override bool CloseUI()
    {
        if (m_iCloseCount > 0)
        {
            return true;
        }

        m_iCloseCount = 5;

        LobbyUI pLobby = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
        if (pLobby != null)
        {
            pLobby.SetActive(true);
        }

        return true;
    }

    /// <summary>
    /// Routes clicks by object name. Every click is ignored while a server request is pending or
    /// the close countdown is running.
    /// </summary>
    public override void OnClick(UnityEngine.GameObject gs)
    {
        if (m_bServerWait)
        {
            return;
        }

        if (m_iCloseCount > 0)
        {
            return;
        }

        switch (gs.name)
        {
            case "CloseButton":
                CloseUI();
                break;

            case "ShopButton":
                AllBGUI pAllBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
                if (pAllBG != null)
                {
                    pAllBG.OpenShopUI(EShopType.EShopType_Conquest);
                }
                break;

            case "InitializeButton":
                // Reset flow. With resets left, a confirm popup leads to OnInitializeButton. With
                // none left, a player below the VIP level that opens the benefit gets an OK/Cancel
                // popup quoting that level's allowance, whose OK leads to the gem shop. A player
                // at or above that level gets a plain notice.
                int iRequireVip = DataManager.Instance().GetVIPBenefitOpenLevel(EVIPBenefitType.EVIPBenefitType_ConquestReset);

                VIPExpData vipData = DataManager.Instance().GetVIPExpData(JCNetworkManager.Instance.m_VIPLevel);
                if (vipData == null)
                {
                    break;
                }

                int iDefaultCount = vipData.Benefit[(int)EVIPBenefitType.EVIPBenefitType_ConquestReset];
                if (JCNetworkManager.Instance.m_ConquestData.m_ConquestRefreshCount <= 0)
                {
                    if (JCNetworkManager.Instance.m_VIPLevel < iRequireVip)
                    {
                        VIPExpData mainVIPData = DataManager.Instance().GetVIPExpData(iRequireVip);
                        // Falls back to the current allowance when no data exists for the required
                        // VIP level.
                        int vipChangeCount = iDefaultCount;
                        if (mainVIPData != null)
                        {
                            vipChangeCount = mainVIPData.Benefit[(int)EVIPBenefitType.EVIPBenefitType_ConquestReset];
                        }

                        string sText = DataManager.Instance().GetGameText("ConquestInitMaxTimes");
                        if (sText != null)
                        {
                            string strDetail = string.Format(sText, vipChangeCount, JCNetworkManager.Instance.m_ConquestData.m_ConquestRefreshCount, iDefaultCount);
                            UIManager.Instance().OpenPopup(PopupCallBack_Err_VipShortage, UICallback_Err_VipShortage, strDetail, ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0);
                        }
                    }
                    else
                    {
                        string sText = DataManager.Instance().GetGameText("ConquestInitNotAvailable");
                        if (sText != null)
                        {
                            string strDetail = string.Format(sText, JCNetworkManager.Instance.m_ConquestData.m_ConquestRefreshCount, iDefaultCount);
                            UIManager.Instance().OpenPopup(null, null, strDetail, ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0);
                        }
                    }
                }
                else
                {
                    string sText = DataManager.Instance().GetGameText("ConquestTryAgain");
                    if (sText != null)
                    {
                        string strDetail = string.Format(sText, JCNetworkManager.Instance.m_ConquestData.m_ConquestRefreshCount, iDefaultCount);
                        UIManager.Instance().OpenPopup(OnInitializeButton, null, strDetail, ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0);
                    }
                }
                break;

            case "RuleButton":
                UIManager.Instance().AddUI("RuleUI", Callback_RuleUI, 0);
                break;

            case "Mark0":
            case "Mark1":
            case "Mark2":
            case "Mark3":
            case "Mark4":
            case "Mark5":
            case "Mark6":
            case "Mark7":
            case "Mark8":
            case "Mark9":
            case "Mark10":
            case "Mark11":
            case "Mark12":
                // Every mark name starts the same walk, from the current mark to m_iCurrStage + 1,
                // and it only starts when no walk is running. UI input stays disabled until
                // OnConquestOpen or ConquestStartUI_Callback turns it back on.
                if (m_bIsMoveUnit == false)
                {
                    MoveUnit(m_iCurrStage + 1, 1.0f);
                    UIManager.Instance().SetUIInteractiveEnable(false);
                }
                break;

            default:
                // Extra slots are passed as 100000 + slot so OnConquestFriendUI can tell them from
                // floor rows 0 to 5. A slot with no friend ends this loop and falls through to the
                // row search.
                for (int i = 0; i < 5; i++)
                {
                    if (gs == this.m_pButtonFriendExt[i].gameObject)
                    {
                        if (m_pFriendListExt[i] == null)
                        {
                            break;
                        }
                        UIManager.Instance().AddUI("ConquestFriendUI", OnConquestFriendUI, 100000 + i);
                        return;
                    }
                }
                for (int i = 0; i < 6; i++)
                {
                    if (gs == this.m_pButtonFriend[i].gameObject)
                    {
                        if (m_pFriendList[i] == null)
                        {
                            break;
                        }
                        UIManager.Instance().AddUI("ConquestFriendUI", OnConquestFriendUI, i);
                        return;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Decodes the value OnClick passes to AddUI. Values of 100000 and above are extra slots
    /// (100003 reads m_pFriendListExt[3]); lower values are floor rows.
    /// </summary>
    public void OnConquestFriendUI(UIBase pUI, int iSel)
    {
        if (iSel >= 100000)
        {
            ((ConquestFriendUI)pUI).SetInfo(m_pFriendListExt[iSel - 100000]);
        }
        else
        {
            ((ConquestFriendUI)pUI).SetInfo(m_pFriendList[iSel]);
        }
    }

    public void UICallback_PurchaseUI(UIBase pUi, int nSel)
    {
        ((PurchaseUI)pUi).RefreshPurchase((PurchaseUIType)nSel);
    }

    /// <summary>
    /// Shifts the map so a mark right of x 640 is pulled back to 640, with the shift capped at
    /// 1280. Marks at 640 or less get no shift. The camera moves three times the shift in the
    /// opposite direction. Example: x 1000 gives -360, so the panels sit at base - 360 and the
    /// camera at base + 1080. x 2500 gives -1860, clamped to -1280.
    /// </summary>
    public void SetAutoPos(int iStage)
    {
        float fValue = 0;
        float fStageX = m_pStageList[iStage].transform.localPosition.x;
        if (fStageX <= 640)
        {
            fValue = 0;
        }
        else
        {
            fValue = -(fStageX - 640);
            if (fValue < -1280)
            {
                fValue = -1280;
            }
        }
        m_pPanelBG.transform.localPosition = new UnityEngine.Vector3(m_fPanelBGX + fValue, m_pPanelBG.transform.localPosition.y, m_pPanelBG.transform.localPosition.z);
        m_pPanelStage.transform.localPosition = new UnityEngine.Vector3(m_fPanelStageX + fValue, m_pPanelStage.transform.localPosition.y, m_pPanelStage.transform.localPosition.z);
        m_pCamera.transform.localPosition = new UnityEngine.Vector3(m_fCameraX - (fValue * 3), m_pCamera.transform.localPosition.y, m_pCamera.transform.localPosition.z);
        m_pPanelFX.transform.localPosition = new UnityEngine.Vector3(m_fEffectX + fValue, m_pPanelFX.transform.localPosition.y, m_pPanelFX.transform.localPosition.z);
    }

    /// <summary>
    /// Returns true only when all four box effects exist and have their m_pEffectLink.
    /// RefreshRewardBox does nothing until then.
    /// </summary>
    public bool IsLoadRewardBox()
    {
        for (int i = 0; i < m_pEffectBox.Length; i++)
        {
            if (m_pEffectBox[i] == null || m_pEffectBox[i].m_pEffectLink == null)
            {
                return false;
            }
        }

        return true;
    }

    public void RefreshRewardBox()
    {
        if (IsLoadRewardBox() == false)
        {
            return;
        }

        for (int i = 0; i < m_pEffectBox.Length; i++)
        {
            if (m_pEffectBox[i] != null && m_pEffectBox[i].m_pEffectLink != null)
            {
                // Box i sits on mark 3 + 3i. A box whose mark is past m_iCurrStage loops its idle
                // animation; the others play the open animation once. Example: m_iCurrStage 7
                // opens the boxes on marks 3 and 6 and leaves 9 and 12 idling.
                int iStagePos = 3 + (i * 3);

                UnityEngine.Animation pAnime = m_pEffectBox[i].m_pEffectLink.GetComponentInChildren<UnityEngine.Animation>();
                if (pAnime != null)
                {
                    if (iStagePos > m_iCurrStage)
                    {
                        pAnime.Play("conquest_treasurebox_ani_idle1");
                        pAnime.wrapMode = UnityEngine.WrapMode.Loop;
                    }
                    else
                    {
                        pAnime.Play("conquest_treasurebox_ani_open1");
                        pAnime.wrapMode = UnityEngine.WrapMode.Once;
                    }
                }
                // Placed with the same UI-to-world mapping as the unit, lowered by 0.17, at z 1,
                // with a fixed rotation and scale 1.2.
                EffectManager.Instance().SetEffectInfo(m_pEffectBox[i], new UnityEngine.Vector3(ABS_X - 10000.0f + m_pStageList[iStagePos].transform.localPosition.x * ABS_WIDTH / 1280.0f, ABS_Y + m_pStageList[iStagePos].transform.localPosition.y * ABS_HEIGHT / 720.0f - 0.17f, 1.0f), new UnityEngine.Vector3(17.94754f, 195.2794f, 4.220908f), new UnityEngine.Vector3(1.2f, 1.2f, 1.2f));

                // The box's collider is switched off every time the box is placed.
                UnityEngine.BoxCollider pBox = m_pEffectBox[i].m_pEffectLink.GetComponentInChildren<UnityEngine.BoxCollider>();
                if (pBox != null)
                {
                    pBox.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Reply to the open request sent from Update's enter step. On error the unit returns to the
    /// start point of its last walk and input is re-enabled. On success the unit is hidden and
    /// ConquestRewardUI is added; input is re-enabled only when no reward UI was already open.
    /// </summary>
    public void OnConquestOpen(short Error)
    {
        m_bServerWait = false;
        if (Error != 0)
        {
            m_pUnit.SetPosition(ABS_X - 10000.0f + m_fStartX, ABS_Y + m_fStartY);
            UnityEngine.Debug.Log("ConquestUI.OnConquestOpen() " + Error);
            UIManager.Instance().SetUIInteractiveEnable(true);
            return;
        }

        ConquestRewardUI pReward = UIManager.Instance().GetUI("ConquestRewardUI") as ConquestRewardUI;
        if (pReward == null)
        {
            HideUnit();
            UIManager.Instance().AddUI("ConquestRewardUI", null, 0);
            UIManager.Instance().SetUIInteractiveEnable(true);
        }
    }

    /// <summary>
    /// Runs once per frame. It returns false on the frame the close countdown ends and on the frame
    /// the enter step fires, which skips the rest of the method including base.Update. Otherwise it
    /// ends with base.Update and returns true.
    /// </summary>
    public override bool Update()
    {
        if (m_iCloseCount > 0)
        {
            m_iCloseCount--;
            // The teardown matches ConquestStartUI_Callback, except that UI input is not
            // re-enabled here.
            if (m_iCloseCount == 0)
            {
                ReleaseUnit();
                UIManager.Instance().RemoveUI(m_strUIPanelName);
                EffectManager.Instance().DestroyEffect(m_pEffectActiveStage);
                for (int i = 0; i < m_pEffectBox.Length; i++)
                {
                    EffectManager.Instance().DestroyEffect(m_pEffectBox[i]);
                }
                return false;
            }
        }

        if (m_bFirst)
        {
            if (IsLoadRewardBox() == true)
            {
                RefreshRewardBox();
                m_bFirst = false;
            }
        }

        if (TutorialManager.IsVisible() == false)
        {
            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                // A drag starts only on a press right of x 150 in screen pixels, and only while
                // RuleUI is closed.
                if (UnityEngine.Input.mousePosition.x > 150 && UIManager.Instance().GetUI("RuleUI") == null)
                {
                    m_bScrollDown = true;
                    m_fScrollX = UnityEngine.Input.mousePosition.x;
                }
            }
            if (UnityEngine.Input.GetMouseButtonUp(0))
            {
                m_bScrollDown = false;
            }

            // Each frame the background panel moves by the mouse delta. It is held within local x
            // -1280 to 0 by rewriting m_fScrollX before the move. The stage and effect panels move
            // by the same delta, and the camera moves three times it the other way. Example:
            // background at -100, mouse from 300 to 450. Since -100 + 150 exceeds 0, m_fScrollX
            // becomes 350, the delta becomes 100, and the background lands at 0.
            if (m_bScrollDown == true)
            {
                if (m_pPanelBG.transform.localPosition.x + (UnityEngine.Input.mousePosition.x - m_fScrollX) > 0)
                {
                    m_fScrollX = m_pPanelBG.transform.localPosition.x + UnityEngine.Input.mousePosition.x;
                }
                if (m_pPanelBG.transform.localPosition.x + (UnityEngine.Input.mousePosition.x - m_fScrollX) < -1280)
                {
                    m_fScrollX = m_pPanelBG.transform.localPosition.x + UnityEngine.Input.mousePosition.x + 1280;
                }

                m_pPanelBG.transform.localPosition = new UnityEngine.Vector3(m_pPanelBG.transform.localPosition.x + (UnityEngine.Input.mousePosition.x - m_fScrollX), m_pPanelBG.transform.localPosition.y, m_pPanelBG.transform.localPosition.z);
                m_pPanelStage.transform.localPosition = new UnityEngine.Vector3(m_pPanelStage.transform.localPosition.x + (UnityEngine.Input.mousePosition.x - m_fScrollX), m_pPanelStage.transform.localPosition.y, m_pPanelStage.transform.localPosition.z);
                m_pPanelFX.transform.localPosition = new UnityEngine.Vector3(m_pPanelFX.transform.localPosition.x + (UnityEngine.Input.mousePosition.x - m_fScrollX), m_pPanelFX.transform.localPosition.y, m_pPanelFX.transform.localPosition.z);
                m_pCamera.transform.localPosition = new UnityEngine.Vector3(m_pCamera.transform.localPosition.x - ((UnityEngine.Input.mousePosition.x - m_fScrollX) * 3), m_pCamera.transform.localPosition.y, m_pCamera.transform.localPosition.z);
                m_fScrollX = UnityEngine.Input.mousePosition.x;
            }
        }

        // Once every floor is cleared the reset button is disabled, and this is re-applied every
        // frame.
        if (JCNetworkManager.Instance.m_ConquestData.m_ConquestTID > DataManager.Instance().GetConquestDic().Count)
        {
            this.SetEnabled(m_pButtonInit, false, true);
        }

        switch (m_iFadeStep)
        {
            // FADE_IN: alpha falls from 255 to 0 over one second while the walk on the new floor
            // runs; at 0.4 s it is 255 - 102 = 153. After the second the fade panel is hidden.
            // Input returns and the phase ends only on a frame where MoveProcess also reports the
            // walk's end.
            case FADE_IN:
                bool bState = MoveProcess();
                if (UnityEngine.Time.time - m_fFadeTimer > 1.0f)
                {
                    m_iFadeAlpha = 0;
                    this.SetColor(m_pSpriteFade, new UnityEngine.Color32(255, 255, 255, 0));
                    this.SetActive(m_pPanelFade, false);
                    if (bState == true)
                    {
                        UIManager.Instance().SetUIInteractiveEnable(true);
                        m_iFadeStep = FADE_NONE;
                    }
                }
                else
                {
                    m_iFadeAlpha = (int)(255 - (255 * (UnityEngine.Time.time - m_fFadeTimer)));
                    this.SetColor(m_pSpriteFade, new UnityEngine.Color32(255, 255, 255, (byte)m_iFadeAlpha));
                }
                break;

            // FADE_OUT: the unit keeps walking while alpha rises as 255 times the elapsed seconds
            // (0.4 s gives 102). After one second the screen is fully white and SetNextFloor
            // rebuilds the map. A one-second walk toward Mark0 then starts together with the
            // FADE_IN timer. No Mark-1 exists, so that walk starts from the mark InitUnit chose.
            case FADE_OUT:
                MoveProcess();
                if (UnityEngine.Time.time - m_fFadeTimer > 1.0f)
                {
                    m_iFadeAlpha = 255;
                    this.SetColor(m_pSpriteFade, new UnityEngine.Color32(255, 255, 255, 255));
                    SetAutoPos(m_iCurrStage);
                    SetNextFloor();
                    MoveUnit(0, 1.0f);

                    m_fFadeTimer = UnityEngine.Time.time;
                    m_pCamera.transform.localPosition = new UnityEngine.Vector3(-2979359.0f, 979640.3f, -7200);
                    m_iFadeStep = FADE_IN;
                }
                else
                {
                    m_iFadeAlpha = (int)(255 * (UnityEngine.Time.time - m_fFadeTimer));
                    this.SetColor(m_pSpriteFade, new UnityEngine.Color32(255, 255, 255, (byte)m_iFadeAlpha));
                }
                break;

            default:
                {
                    // In FADE_NONE, enter mode starts when MoveProcess reports that a walk has
                    // ended, and the step below fires once 0.1 s later.
                    if (m_bIsEnterMode == false)
                    {
                        if (MoveProcess() == true)
                        {
                            m_bIsEnterMode = true;
                            m_fEnterTimer = UnityEngine.Time.time;
                        }
                    }

                    if (m_bIsEnterMode == true)
                    {
                        if (UnityEngine.Time.time - m_fEnterTimer > 0.1f)
                        {
                            m_bIsEnterMode = false;

                            // When the conquest TID is a positive multiple of 3, no start screen
                            // opens: the treasure box is opened, and m_bServerWait blocks OnClick
                            // until OnConquestOpen clears it. Otherwise ConquestStartUI opens.
                            // Either way Update returns false this frame.
                            if (JCNetworkManager.Instance.m_ConquestData.m_ConquestTID > 0 && (JCNetworkManager.Instance.m_ConquestData.m_ConquestTID % 3) == 0)
                            {
                                m_bServerWait = true;
                                JCNetworkManager.Instance.SendConquestOpenReq(OnConquestOpen);
                            }
                            else
                            {
                                UIManager.Instance().AddUI("ConquestStartUI", ConquestStartUI_Callback, 0);
                            }
                            return false;
                        }
                    }
                }
                break;
        }

        // The unit is animated and updated only while neither LoadingUI nor ConquestRewardUI is
        // open. An inactive unit gets eAni_AttackIdle if nothing plays and has SetActiveCount
        // called. An active unit gets eAni_AttackIdle again once its animation stops.
        if (m_pUnit != null)
        {
            if (UIManager.Instance().GetUI("LoadingUI") == null && UIManager.Instance().GetUI("ConquestRewardUI") == null) // 보상 지급까지 끝난 상태
            {
                if (m_pUnit.GetDraw().GetOwnwerModel() != null)
                {
                    if (m_pUnit.GetActive() == false)
                    {
                        if (m_pUnit.GetDraw().IsPlayAnimation() == false)
                        {
                            m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_AttackIdle, false, false, 0.2f);
                        }
                        m_pUnit.SetActiveCount();
                    }
                    else if (m_pUnit.GetDraw().IsPlayAnimation() == false)
                    {
                        m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_AttackIdle, true, false, 0.2f);
                    }
                }
                m_pUnit.Update();
            }
        }

        // Re-applied every frame. While floors remain, only mark m_iCurrStage + 1 is enabled, and
        // the highlight effect is attached under the Map object at that mark's local position with
        // scale 500 x 500.
        if (JCNetworkManager.Instance.m_ConquestData.m_ConquestTID <= DataManager.Instance().GetConquestDic().Count)
        {
            for (int i = 0; i < m_pStageList.Length; i++)
            {
                if (i == m_iCurrStage + 1)
                {
                    this.SetEnabled(m_pStageList[i], true, true);

                    if (m_pEffectActiveStage != null && m_pEffectActiveStage.m_pEffectLink != null)
                    {
                        EffectManager.Instance().SetEffectAttachTrans(m_pEffectActiveStage, m_pObjectMap.transform);
                        EffectManager.Instance().SetEffectInfo(m_pEffectActiveStage, new UnityEngine.Vector3(m_pStageList[i].transform.localPosition.x, m_pStageList[i].transform.localPosition.y, -1), UnityEngine.Vector3.zero, new UnityEngine.Vector3(500.0f, 500.0f, 1.0f));
                    }
                }
                else
                {
                    this.SetEnabled(m_pStageList[i], false, false);
                }
            }
        }
        else
        {
            for (int i = 0; i < m_pStageList.Length; i++)
            {
                this.SetEnabled(m_pStageList[i], false, false);
            }
        }

        base.Update();
        return true;
    }

    /// <summary>
    /// Callback from ConquestStartUI. It tears this screen down at once: the unit, the highlight
    /// and box effects, and the UI itself. It also re-enables the input that the mark click
    /// disabled.
    /// </summary>
    public void ConquestStartUI_Callback(UIBase pUI, int iSel)
    {
        ReleaseUnit();
        EffectManager.Instance().DestroyEffect(m_pEffectActiveStage);
        for (int i = 0; i < m_pEffectBox.Length; i++)
        {
            EffectManager.Instance().DestroyEffect(m_pEffectBox[i]);
        }

        UIManager.Instance().RemoveUI(m_strUIPanelName);
        UIManager.Instance().SetUIInteractiveEnable(true);
    }

    /// <summary>
    /// Rebuilds the leader's model on mark iCurrStage. It points m_pCurrButton and m_pNextButton at
    /// that mark and takes character data from the leader slot. When model info exists, it releases
    /// any old unit, prepares the model with the costume's display id and creates a new inactive
    /// unit on the mark with rotation 180. Without model info, the previous unit stays.
    /// </summary>
    private void InitUnit(int iCurrStage)
    {
        UIButton[] arrButton = m_pParent.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < arrButton.Length; i++)
        {
            if (arrButton[i].name == "Mark" + iCurrStage)
            {
                m_pCurrButton = arrButton[i];
                m_pNextButton = arrButton[i];
                break;
            }
        }

        JCItemCharacter leader = JCNetworkManager.Instance.FindSlotCharacter(EPlaySlotType.EPlaySlotType_Leader);
        if (leader != null)
        {
            if (leader.IsSlotUnit(EPlaySlotType.EPlaySlotType_Leader))
            {
                m_pClientData = DataManager.Instance().GetCharacterData(leader.m_TID);
            }
        }

        ModelInfo pModelInfo = null;

        if (m_pClientData != null)
        {
            pModelInfo = ModelManager.Instance().GetModel(m_pClientData.pResoureceFileName);
        }

        if (pModelInfo != null)
        {
            UnityEngine.Vector3 vecPos = new UnityEngine.Vector3(-5.0f, 0.0f, 5.0f);

            ReleaseUnit();

            // Display id 1 is used when the leader has no costume or its costume data is missing.
            int costumeDisplayID = 1;

            if ((null != leader) && (0 != leader.m_CostumeTID))
            {
                ItemCostumeData costumeData = DataManager.Instance().GetItemCostumeData(leader.m_CostumeTID);

                if (null != costumeData)
                    costumeDisplayID = costumeData.iDisplayID;
            }

            pModelInfo.PrepareLoadAniData();
            pModelInfo.PrepareLoadData(costumeDisplayID);
            pModelInfo.PrepareDataDefAni(costumeDisplayID);

            // Without asset bundles, the basic model is generated here from loaded data before the
            // unit is created.
            if (DataManager.bLoadAssetBundle == false)
            {
                ModelLoadData pLoadData = ModelManager.Instance().GetModelData(pModelInfo.GetBasicModel(), pModelInfo.GetFolder(), eLoadType.eLoadBiped, false, pModelInfo, 0);
                pModelInfo.GenerateBasicModel(pLoadData.GetLinkObj(), 2);
            }

            m_pUnit = new GameUnit();
            m_pUnit.Create();
            m_pUnit.CreateModelDrawData(m_pClientData.iID, 1.0f, costumeDisplayID);
            m_pUnit.SetRotation(180);
            m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_AttackIdle, false, false, 0.2f);

            m_pUnit.SetActive(false);
            m_pUnit.SetPosition(ABS_X - 10000.0f + m_pCurrButton.transform.localPosition.x * ABS_WIDTH / 1280.0f, ABS_Y + m_pCurrButton.transform.localPosition.y * ABS_HEIGHT / 720.0f);
            m_pCamera.transform.position = new UnityEngine.Vector3(-10000.0f, 0, -10);

        }
    }

    /// <summary>
    /// Repeated calls do nothing once m_pUnit is null.
    /// </summary>
    private void ReleaseUnit()
    {
        if (m_pUnit == null)
        {
            return;
        }

        m_pUnit.Release();
        m_pUnit = null;
    }

    /// <summary>
    /// Starts a walk from mark iNextStage - 1 toward mark iNextStage. Names that match no button
    /// leave the old m_pCurrButton or m_pNextButton in place. Values outside 0 to m_iMaxStage are
    /// ignored. The endpoints are stored without the ABS_X and ABS_Y offsets, which MoveProcess
    /// adds back.
    /// </summary>
    private void MoveUnit(int iNextStage, float fDelay)
    {
        if (iNextStage < 0 || iNextStage > m_iMaxStage)
        {
            return;
        }

        for (int i = 0; i < m_pButtonList.Length; i++)
        {
            if (m_pButtonList[i].name == "Mark" + (iNextStage-1))
            {
                m_pCurrButton = m_pButtonList[i];
            }
            else if (m_pButtonList[i].name == "Mark" + iNextStage)
            {
                m_pNextButton = m_pButtonList[i];
            }
        }

        if (m_pUnit != null)
        {
            m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_Walk, true, true, 0.2f);
        }

        m_fTimer = UnityEngine.Time.time;
        m_fDelay = fDelay;
        m_fStartX = m_pCurrButton.transform.localPosition.x * ABS_WIDTH / 1280.0f;
        m_fStartY = m_pCurrButton.transform.localPosition.y * ABS_HEIGHT / 720.0f;
        m_fEndX = m_pNextButton.transform.localPosition.x * ABS_WIDTH / 1280.0f;
        m_fEndY = m_pNextButton.transform.localPosition.y * ABS_HEIGHT / 720.0f;
        m_fCurrX = m_fStartX;
        m_fCurrY = m_fStartY;

        // Heading in degrees, with 0 toward +y, 90 toward +x and ±180 toward -y, approximated
        // linearly from the ratio of the smaller to the larger distance. Example: dx 2, dy 1 is
        // horizontal, giving 90 - 45 * 0.5 = 67.5, truncated to 67. Equal distances count as
        // vertical (dx = dy > 0 gives 45). Zero distances match no branch and leave 0.
        float fDistanceX = m_fEndX - m_fStartX;
        float fDistanceY = m_fEndY - m_fStartY;
        float fDirection = 0;
        bool bHorizontal = Math.Abs(fDistanceX) > Math.Abs(fDistanceY);

        if (bHorizontal && fDistanceX > 0 && fDistanceY >= 0)
        {
            fDirection = 90 - Math.Abs(45 * fDistanceY / fDistanceX);
        }
        else if (!bHorizontal && fDistanceX >= 0 && fDistanceY > 0)
        {
            fDirection = Math.Abs(45 * fDistanceX / fDistanceY);
        }
        else if (bHorizontal && fDistanceX < 0 && fDistanceY >= 0)
        {
            fDirection = -90 + Math.Abs(45 * fDistanceY / fDistanceX);
        }
        else if (!bHorizontal && fDistanceX <= 0 && fDistanceY > 0)
        {
            fDirection = -Math.Abs(45 * fDistanceX / fDistanceY);
        }
        else if (bHorizontal && fDistanceX > 0 && fDistanceY <= 0)
        {
            fDirection = 90 + Math.Abs(45 * fDistanceY / fDistanceX);
        }
        else if (!bHorizontal && fDistanceX >= 0 && fDistanceY < 0)
        {
            fDirection = 180 - Math.Abs(45 * fDistanceX / fDistanceY);
        }
        else if (bHorizontal && fDistanceX < 0 && fDistanceY <= 0)
        {
            fDirection = -90 - Math.Abs(45 * fDistanceY / fDistanceX);
        }
        else if (!bHorizontal && fDistanceX <= 0 && fDistanceY < 0)
        {
            fDirection = -180 + Math.Abs(45 * fDistanceX / fDistanceY);
        }

        if (m_pUnit != null)
        {
            m_pUnit.SetTargetRotation((int)fDirection);
        }

        m_bIsMoveUnit = true;
    }

    /// <summary>
    /// Ends a walk: it plays eAni_AttackIdle and turns the unit toward 180. Clearing m_bIsMoveUnit
    /// makes MoveProcess report true only once per walk.
    /// </summary>
    private void StopUnit()
    {
        if (m_pUnit != null)
        {
            m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_AttackIdle, true, true, 0.2f);
            m_pUnit.SetTargetRotation(180);
        }

        m_bIsMoveUnit = false;
    }

    public void ShowUnit()
    {
        if (m_pUnit != null)
        {
            m_pUnit.SetActive(true);
        }
    }

    public void HideUnit()
    {
        if (m_pUnit != null)
        {
            m_pUnit.SetActive(false);
        }
    }

    /// <summary>
    /// Advances the walk by one frame. It returns true only on the frame the duration runs out,
    /// after calling StopUnit; every other call, including with no unit or no walk, returns false.
    /// It also replays eAni_AttackIdle if the model has no animation playing. Example: duration 1,
    /// 0.25 s elapsed, start (1, 2), end (3, 2) puts the unit at scaled (1.5, 2).
    /// </summary>
    private bool MoveProcess()
    {
        if (m_pUnit == null)
        {
            return false;
        }

        if (m_pUnit.GetDraw().IsPlayAnimation() == false)
        {
            m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_AttackIdle, true, true, 0.2f);
        }

        if (m_bIsMoveUnit == false)
        {
            return false;
        }

        if (UnityEngine.Time.time - m_fTimer >= m_fDelay)
        {
            StopUnit();
            return true;
        }

        float fDelayValue = (UnityEngine.Time.time - m_fTimer) / m_fDelay;
        if (fDelayValue > 1.0f)
        {
            fDelayValue = 1.0f;
        }

        m_fCurrX = m_fStartX + ((m_fEndX - m_fStartX) * fDelayValue);
        m_fCurrY = m_fStartY + ((m_fEndY - m_fStartY) * fDelayValue);
        m_pUnit.SetPosition(ABS_X - 10000.0f + m_fCurrX, ABS_Y + m_fCurrY);
        return false;
    }

    /// <summary>
    /// Hides the unit and deactivates the screen through the SetActive override below.
    /// </summary>
    public void CloseVisitUI()
    {
        HideUnit();
        this.SetActive(false);
    }

    /// <summary>
    /// After activation, it switches back on any texture's game object that has a main texture but
    /// was itself switched off. Deactivation stops right after base.SetActive.
    /// </summary>
    public override void SetActive(bool bActive)
    {
        base.SetActive(bActive);

        if (bActive == false)
        {
            return;
        }

        UITexture[] arrTexture = m_pParent.GetComponentsInChildren<UITexture>(true); // 이미지를 찾을때는 항상 true 해준다. 안그럼 false일때 잡히지 않는다.
        for (int i = 0; i < arrTexture.Length; i++)
        {
            if (arrTexture[i].mainTexture == null)
            {
                continue;
            }

            if (!arrTexture[i].gameObject.activeSelf)
            {
                arrTexture[i].gameObject.SetActive(true);
            }
        }
    }
}
