/*
 * Shows the characters gained from a draw one at a time, each with a 3D model, class, rarity and
 * name, and offers an optional step to share the result to a timeline. UnitIDSetting stores the ID
 * list and per-entry info flags, then shows the first entry. ViewSettingUnit shows entry
 * m_nSelectID and then advances it, so the index names the next entry. Update plays the model's
 * victory and then idle animation, starts effect A and then effect B, and once B exists a mouse
 * release calls NextHero. NextHero shows the next entry or, once past the end, closes the screen.
 * Create must run first, since it finds the child objects the other methods use.
 */
using UnityEngine;

public class SummonCharacterUI : UIBase
{
    private ModeStart           m_pModeStart = new ModeStart();
    protected GameUnit          m_pUnit;
    /// <summary>
    /// IDs of the characters to show, in order. m_bInfoView holds one flag per entry and is read
    /// with the same index.
    /// </summary>
    private int[]               m_nCharacterID;
    public bool[]               m_bInfoView;
    /// <summary>
    /// Index of the next entry to show. ViewSettingUnit increments it after each entry, including
    /// an entry whose data is null.
    /// </summary>
    private int                 m_nSelectID;
    private CharacterData       m_pClientData;
    //	이펙트 관련
    private Transform           m_pPanel;
    private UI2DEffect          m_pEffectA;
    private UI2DEffect          m_pEffectB;
    /// <summary>
    /// Real time at which the model first became active. It stays zero until then, and effect A
    /// waits for it to be set.
    /// </summary>
    private float               m_fStatrTime;
    /// <summary>
    /// Frame time summed once effect A has a linked effect. Effect B starts when it reaches one
    /// second.
    /// </summary>
    private float               m_fStatrTimeEff;

    // 정보창 관련
    public GameObject           m_pInfo; 
    public GameObject           m_pObjectTimeLine;

    public UILabel              m_pInfoLabel;

    /// <summary>
    /// Real time when Create ran. Update waits until 0.9 seconds past this before it activates the
    /// model.
    /// </summary>
    public float m_fCreatetime;

    /// <summary>
    /// Static so that other code can query it through IsVisible without a reference. It is cleared
    /// when the screen finishes or closes.
    /// </summary>
    public static bool m_bVisible = false;
    public static bool IsVisible() { return m_bVisible; }

    public override void Create()
    {
        base.Create();

        // Passing true includes inactive children, so the named objects are found even while they
        // are hidden.
        Transform[] pChildren = m_pParent.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < pChildren.Length; i++)
        {            
            if (pChildren[i].name == "Info")
            {
                m_pInfo = pChildren[i].gameObject;
                // The parent of Info is kept as the anchor from which both summon effects are
                // positioned.
                m_pPanel = m_pInfo.transform.parent;
            }
            else if (pChildren[i].name == "InfoLabel")
            {
                m_pInfoLabel = pChildren[i].GetComponent<UILabel>();
            }
            else if (pChildren[i].name == "TwoButtons")
            {
                m_pObjectTimeLine = pChildren[i].gameObject;
                // The share buttons start hidden, and ViewSettingUnit decides for each entry
                // whether to show them.
                m_pObjectTimeLine.gameObject.SetActive(false);
            }                       
        }

        m_fCreatetime = Time.realtimeSinceStartup;
    }

    public override void OnClick(UnityEngine.GameObject gs)
    {
        // Clicks are ignored while a timeline request is in flight; OnTimeLineReq clears the flag.
        if (m_bWaitServer == true)
            return;

        if (gs.name == "CloseButton")
        {
            if (m_pObjectTimeLine != null)
            {
                SetActive(m_pObjectTimeLine, false);
            }

            NextHero();
        }
        else if (gs.name == "ShareButton")
        {
            // With a LineManager login, the user is asked to confirm the post. Otherwise a guest
            // popup offers to log in, and OnLeadLineLogin acts on the answer.
            if (LineManager.Instance().m_bIsLine)
            {
                string strLeadTime = DataManager.Instance().GetGameText("TimeLine_Summon");
                string strLine = string.Empty;
                if (strLeadTime != null)
                {
                    // The timeline text is a format string whose placeholder receives the current
                    // character's item name.
                    strLine = string.Format(strLeadTime, m_pClientData.pItemName);
                }

                UIManager.Instance().OpenPopup(OnTimeLine, null, strLine, ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
            }
            else
            {                
				UIManager.Instance().OpenPopup(new PopupCallBack(OnLeadLineLogin), 
					new UICallback(OnLeadLineLoginUI),
					DataManager.Instance().GetGameText("Guest_LeadTimeLine"),
					ePopupType.ePopup_Basic,
					ePopupButtonType.eOKCancel);
            }            
        }
    }

    public void OnLeadLineLogin(bool bOk)
    {
        if (bOk == true)
        {
            LineManager.Instance().LeadLineLogin();
        }
    }

    public void OnLeadLineLoginUI(UIBase pUI, int iSel)
    {
        PopupUI pPopup = (PopupUI)pUI;        
        if (pPopup != null)
        {
            pPopup.SetGuestLeadTimeLine();
        }
    }

    //	타임라인 전송질문
    public void OnTimeLine(bool bOk)
    {
        if (bOk == true)
        {
            m_bWaitServer = true;
            // The wait flag stays set until OnTimeLineReq runs, which blocks further clicks.
            JCNetworkManager.Instance.SendTimeLineReq(new JCCallbackFunc(OnTimeLineReq), ETimeLineType.ETimeLineType_SummonHero, m_pClientData.pItemName);
        }
    }

    //	타임라인 전송요청
    public void OnTimeLineReq(short iError)
    {
        m_bWaitServer = false;

        // Only a zero error code counts as success. Any other code just clears the wait flag and
        // shows no message.
        if (iError == 0)
        {
            if (m_pObjectTimeLine != null)
            {
                UIButton[] pChildrens = m_pObjectTimeLine.GetComponentsInChildren<UIButton>(true);
                for (int i = 0; i < pChildrens.Length; i++)
                {
                    if (pChildrens[i].name == "ShareButton")
                    {
                        // Disabling the share button after a successful post leaves it unusable on
                        // this screen.
                        SetEnabled(pChildrens[i], false);
                    }
                }
            }

            string strMsg = DataManager.Instance().GetGameText("TimeLine_Send_Ok");
            if (strMsg == null)
            {
                strMsg = "need a translation";
            }

            UIManager.Instance().OpenPopup(null, null, strMsg, ePopupType.ePopup_Basic, ePopupButtonType.eOK);
        }        
    }

    public override bool Update()
    {
        // 3D
        if (m_pUnit != null)
        {
            if (m_pUnit.GetDraw().GetOwnwerModel() != null)
            {
              
                // While the unit is inactive, the victory animation is restarted whenever it
                // stops. Once 0.9 seconds have passed since Create and the animation is playing,
                // SetActiveCount is called each frame until GetActive turns true, and that moment
                // is stored.
                if (m_pUnit.GetActive() == false)
                {
                    if (m_pUnit.GetDraw().IsPlayAnimation() == false)
                    {
                        m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_Victory, false);
                    }
                    else if (Time.realtimeSinceStartup - m_fCreatetime > 0.9f)
                    {
                        m_pUnit.SetActiveCount();
                        if (m_pUnit.GetActive() == true)
                            m_fStatrTime = Time.realtimeSinceStartup;
                    }

                   
                }
                else
                {
                    
                    // After activation, the looping idle animation is started whenever nothing is
                    // playing.
                    if(m_pUnit.GetDraw().IsPlayAnimation() == false)
                        m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_Idle1, true);
                }
            }
            m_pUnit.Update();
        }

        // 먼저 실행 되도록 한다.
        if(m_pEffectA == null && m_fStatrTime > 0 && Time.realtimeSinceStartup - m_fStatrTime > 0.3f)
        {
            m_pEffectA = UIManager.Instance().Create2DEffect("FxHeroSummonA", false);
            if (m_pEffectA != null)
            {
                // Both effects are placed at the panel position plus the offsets returned by
                // Get2DEffectPosX and Get2DEffectPosY.
                UIManager.Instance().SetUI2DEffectPos(m_pEffectA, new Vector3(m_pPanel.transform.position.x + UIManager.Get2DEffectPosX(640), m_pPanel.transform.position.y + UIManager.Get2DEffectPosY(80), 1.0f));
            }                        
        }

        // A가 실행 후 B를 태워준다.
        if (m_pEffectA != null && m_pEffectA.m_pLinkEffect != null)
        {
            // Frame time counts up only while effect A has a linked effect, and effect B is
            // created at most once, after one second of that time.
            m_fStatrTimeEff += Time.deltaTime;

            if(m_fStatrTimeEff >= 1.0f && m_pEffectB == null)
            {
                m_pEffectB = UIManager.Instance().Create2DEffect("FxHeroSummonB", true);
                if (m_pEffectB != null)
                {
                    UIManager.Instance().SetUI2DEffectPos(m_pEffectB, new Vector3(m_pPanel.transform.position.x + UIManager.Get2DEffectPosX(640), m_pPanel.transform.position.y + UIManager.Get2DEffectPosY(80), 1.0f));
                }                                
            }
        }

        // B가 실행되면 터치를 받아 다음 영웅으로 넘겨 준다.
        if(m_pEffectB != null)
        {
            // A release advances only when the share buttons are hidden or absent, leaving taps to
            // the buttons while they are shown. Update returns false on the frame it advances.
            if (m_pObjectTimeLine != null && m_pObjectTimeLine.activeSelf == false && Input.GetMouseButtonUp(0))
            {
                NextHero();
                return false;
            }
            else if (m_pObjectTimeLine == null && Input.GetMouseButtonUp(0))
            {
                NextHero();
                return false;
            }

        }                                
        return true;
    }

    //	뽑기로 얻은 단일 캐릭터
    public void UnitIDSetting(int nID, bool bInfo = false)
    {
        // A single ID is wrapped into one-element arrays, so NextHero and ViewSettingUnit handle
        // it like a list.
        m_nCharacterID = new int[1];
        m_nCharacterID[0] = nID;

        m_bInfoView = new bool[1];
        m_bInfoView[0] = bInfo;

        m_nSelectID = 0;
        
        ViewSettingUnit(DataManager.Instance().GetCharacterData(m_nCharacterID[m_nSelectID]), m_bInfoView[m_nSelectID]);

        // The log record is written only when the entry is not shown in info mode.
        if (bInfo == false)
        {
            LogManager.m_pCharData.Start(nID, LOG_CHARINFO_STATUS.EQUIP);
            LogManager.m_pCharData.End();
        }
    }
    
    //	등록 캐릭터들
    public void UnitIDSetting(int[] nID, bool[] bInfo)
    {
        // A null or empty list closes the screen at once and frees any model unit.
        if (nID == null || nID.Length <= 0)
        {
            UIManager.Instance().RemoveUI("SummonCharacterUI");
            if (m_pUnit != null)
            {
                m_pUnit.Release();
                m_pUnit = null;
            }
            
            return;
        }

        m_nCharacterID = nID;
        m_nSelectID = 0;

        // bInfo must hold at least as many flags as nID, because the loop below indexes both
        // arrays by the same position.
        m_bInfoView = bInfo;

        ViewSettingUnit(DataManager.Instance().GetCharacterData(m_nCharacterID[m_nSelectID]), m_bInfoView[m_nSelectID]);

        // One log record is made per character, and they are logged together as one batch.
        LOG_ITEM_DATA[] pLogItem = new LOG_ITEM_DATA[nID.Length];
        for (int i = 0; i < nID.Length; ++i)
        {
            if (bInfo[i] == true)
            {
                pLogItem[i].m_iTID = 0;     // 정보 창을 띄워주어야 하기 때문에 최초 신청과 별개로 한다.
            }
            else
            {
                pLogItem[i].m_iTID = nID[i];
            }
        }

        LogManager.m_pCharData.Start(pLogItem, LOG_CHARINFO_STATUS.EQUIP);
        LogManager.m_pCharData.End();
    }

    public override void Release()
    {
        // Each of these result screens is reset only if it is currently open.
        GotchaResultUI pGotcha = (GotchaResultUI)UIManager.Instance().GetUI("GotchaResultUI");
        if(pGotcha != null)
        {
            pGotcha.m_bUpdateStop = false;
        }

        AcceptAllUI pAccept = (AcceptAllUI)UIManager.Instance().GetUI("AcceptAllUI");
        if (pAccept != null)
        {
            pAccept.m_bSummonUI = false;
        }

        PackageResultUI pPack = (PackageResultUI)UIManager.Instance().GetUI("PackageResultUI");
        if (pPack != null)
        {
            pPack.m_bSummonUI = false;
        }

        VipAccepAlltUI pVip = (VipAccepAlltUI)UIManager.Instance().GetUI("VipAccepAlltUI");
        if (pVip != null)
        {
            pVip.m_bSummonUI = false;
        }

        base.Release();

        
    }

    public void NextHero()
    {   
        // ViewSettingUnit has already advanced the index, so reaching Length means the last entry
        // was shown. For example, with 3 IDs the index is 3 after the third entry, and the next
        // call closes the screen.
        if(m_nSelectID >= m_nCharacterID.Length)
        {
            // 일반 캐릭터 최종 창 뽑기 회수 패킷 처리
            HeroUI pHeroUI = (HeroUI) UIManager.Instance().GetUI("HeroUI");
            if(pHeroUI != null)
            {
                // HeroUI's server wait flag is cleared and its unit slots are refreshed before
                // this screen goes away.
                pHeroUI.m_bServerWait = false;
                pHeroUI.RefreshUnitSlot();
            }

            UIManager.Instance().RemoveUI("SummonCharacterUI");
            // No unit exists if no model loaded for the last hero.
            if (m_pUnit != null)
                m_pUnit.Release();

            if (m_pEffectA != null)
            {
                UIManager.Instance().Destroy2DEffect(m_pEffectA);
            }

            if(m_pEffectB != null)
            {
                UIManager.Instance().Destroy2DEffect(m_pEffectB);
            }

            m_bVisible = false;
        }
        else
        {
            ViewSettingUnit(DataManager.Instance().GetCharacterData(m_nCharacterID[m_nSelectID]), m_bInfoView[m_nSelectID]);
        }
    }

    //	2D
    public void ViewSettingUnit(CharacterData pData, bool bInfo)                        // 뽑기로 나온 캐릭터 설정 정보 표시
    {
        // With null data nothing is shown, but m_nSelectID still advances so the next advance
        // moves past this entry.
        if (pData == null)
        {
            m_nSelectID++;
            return;
        }

        // The data kept here is used later for the share text and for deciding in CloseUI whether
        // to unload the model.
        m_pClientData = pData;

        //3D
        if (m_pUnit != null)
        {
            // The previous character's unit is released before the next one is built.
            m_pUnit.Release();
            m_pUnit = null;
        }

        ModelInfo pModel = ModelManager.Instance().GetModel(m_pClientData.pResoureceFileName);
        if (pModel != null)
        {
            // The unit is built at a fixed position, turned 180 degrees, and left hidden and
            // inactive with the victory animation queued. Update makes it active later.
            pModel.PrepareLoadAniData();
            pModel.PrepareLoadData(1);
            pModel.PrepareDataDefAni(1);

            m_pUnit = new GameUnit();
            m_pUnit.Create();
            m_pUnit.CreateModelDrawData(m_pClientData.iID, 1.0f, 0);
            m_pUnit.SetPosition(0, 38f, 0);
            m_pUnit.SetRotation(180);
            m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_Victory, false);
            m_pUnit.GetDraw().SetActive(false);
            m_pUnit.SetActive(false);
        }

        if (m_pObjectTimeLine != null)
        {
            // Share buttons appear only for entries not in info mode, and never while a tutorial
            // is visible.
            if (TutorialManager.IsVisible() == false)
            {
                m_pObjectTimeLine.gameObject.SetActive(!bInfo);
            }
            else
            {
                m_pObjectTimeLine.gameObject.SetActive(false);
            }
        }
        //2D

        UISprite[] pSprites = m_pParent.gameObject.GetComponentsInChildren<UISprite>(true);
        if (pSprites == null) return;

        for (int i = 0; i < pSprites.Length; i++)
        {
            if (pSprites[i].name == "CharacterClass")
            {
                // A job value outside these five leaves the sprite name unchanged from the
                // previous entry.
                if (m_pClientData.iJobType == (int)ECharacterJob.ECharacter_Warrior)                  pSprites[i].spriteName = "NameClassWarrior";
                else if (m_pClientData.iJobType == (int)ECharacterJob.ECharacter_Paladin)              pSprites[i].spriteName = "NameClassCrusader";
                else if (m_pClientData.iJobType == (int)ECharacterJob.ECharacter_Assassin)             pSprites[i].spriteName = "NameClassAssassin";
                else if (m_pClientData.iJobType == (int)ECharacterJob.ECharacter_Mage)              pSprites[i].spriteName = "NameClassSorcerer";
                else if (m_pClientData.iJobType == (int)ECharacterJob.ECharacter_Priest)              pSprites[i].spriteName = "NameClassPriest";

                pSprites[i].bMakePixelPerfect = true;
                pSprites[i].MakePixelPerfect();
            }
            else if (pSprites[i].name == "CharacterRare")
            {
                // The width scales with the starting rarity at 26 units per step, so a rarity of 3
                // gives a sprite 78 wide and 32 high.
                pSprites[i].transform.localScale = new Vector3(26 * pData.iStartRare, 32, 1);      
            }            
        }

        UILabel[] pLabels = m_pParent.gameObject.GetComponentsInChildren<UILabel>(true);
        if (pLabels == null) return;

        for (int i = 0; i < pLabels.Length; i++)
        {
            if (pLabels[i].name == "NameLabel")
            {
                pLabels[i].text = m_pClientData.GetItemColorName();
            }
        }

        // The index advances only after the entry is fully shown. NextHero compares it with the
        // list length.
        m_nSelectID++;

        SoundManager.Instance().PlayEffect("summoncharacter", false);

        // 정보 보기
        if (bInfo == true)
        {
            // The info panel is shown only for entries flagged for info view.
            m_pInfo.SetActive(true);
        }
        else
        {
            m_pInfo.SetActive(false);
        }
    }

    public override bool CloseUI()
    {
        UIManager.Instance().RemoveUI("SummonCharacterUI");
        if (m_pUnit != null)
            m_pUnit.Release();

        if (m_pEffectA != null)
        {
            UIManager.Instance().Destroy2DEffect(m_pEffectA);
        }

        if (m_pEffectB != null)
        {
            UIManager.Instance().Destroy2DEffect(m_pEffectB);
        }

        m_bVisible = false;

        // The model resource is unloaded unless a stage slot holds a character whose TID matches
        // the shown character's ID, in which case the resource stays loaded.
        bool bRemoveModel = true;
        int iSlotCount = JCNetworkManager.Instance.GetSlotCount(EPlaySlotType.EPlaySlotType_Stage);
        for (int i = 0; i < iSlotCount; ++i)
        {
            JCItemCharacter pData = JCNetworkManager.Instance.FindSlotCharacter(EPlaySlotType.EPlaySlotType_Stage, i);
            if (pData != null && m_pClientData.iID == pData.m_TID)
            {
                bRemoveModel = false;
                break;
            }
        }

        if (bRemoveModel == true)
        {
            ModelManager.Instance().RemoveModel(m_pClientData.pResoureceFileName);
        }

        return true;
    }
}
