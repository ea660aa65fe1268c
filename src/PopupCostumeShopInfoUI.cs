/*
 * Shows a costume-shop detail popup for one character. CostumeUnitInfo collects that character's
 * costume entries and records whether any of them is new or on sale. CostumeShopInfoUI receives
 * that bundle in SetCostumInitialize and does three things: it fills a two-per-row card list with
 * the default skin in slot zero, it builds a 3D preview model, and it shows name, stats, price and
 * buy or equip buttons for the selected costume. Picking a card goes through ChangeDisplayID,
 * which swaps the model's look, stores m_iNowCostumeID and redraws the panel. The buy and equip
 * handlers read that id. The list and panel are rebuilt when a payment, a costume-change reply or
 * a closed PurchaseGemUI popup comes back.
 */
using UnityEngine;
using System.Collections.Generic;
using GameData;

/// <summary>
/// Groups one character's costumes. SetCostumeData is meant for the first entry because it also
/// fetches the character records. PushCostume adds each further entry. bNew and bSale are only ever
/// set to true, so they report whether any pushed costume qualifies.
/// </summary>
public class CostumeUnitInfo
{
    /// <summary>
    /// iTID takes the iID of the costume given to SetCostumeData. iCharacterTID takes that
    /// costume's iItemDefID and is the key for both character lookups below.
    /// </summary>
    public int iTID;
    public int iCharacterTID;
    public bool bSale;
    public bool bNew;
    /// <summary>
    /// Server-side character record found by iCharacterTID; it is null when the lookup finds
    /// nothing.
    /// </summary>
    public JCItemCharacter pServerData;
    public CharacterData pClientData;
    /// <summary>
    /// Created lazily by PushCostume, so it stays null until the first costume is pushed.
    /// </summary>
    public List<ItemCostumeData> pCostumeList;

    public CostumeUnitInfo()
    {
    }

    /// <summary>
    /// Calling this again overwrites the ids and re-fetches both records. It keeps appending to
    /// pCostumeList rather than replacing it.
    /// </summary>
    public void SetCostumeData(ItemCostumeData info)
    {
        iTID = info.iID;
        iCharacterTID = info.iItemDefID;

        pClientData = DataManager.Instance().GetCharacterData(iCharacterTID);
        pServerData = JCNetworkManager.Instance.GetCharacterItemTID(iCharacterTID);

        PushCostume(info);
    }

    /// <summary>
    /// A costume without billing info is still added to the list but can never raise bNew or bSale.
    /// </summary>
    public void PushCostume(ItemCostumeData info)
    {
        if (pCostumeList == null)
            pCostumeList = new List<ItemCostumeData>();
        pCostumeList.Add(info);

        if (info.pBillingInfo == null)
            return;

        if ( info.pBillingInfo.m_byViewType == (byte)PROTOCOL.BillingInfoViewType.New )
        {
            bNew = true;
        }

        // Both the m_bSale marker and a positive percentage are needed, so a costume marked on
        // sale with m_iPer 0 does not count. The card sale sprite and the panel's discount block
        // use the same test.
        if (info.m_bSale == true && info.pBillingInfo.m_iPer > 0)
        {
            bSale = true;
        }
    }
}

public class CostumeShopInfoUI : UIBase
{
    #region UI컨트롤
    protected DragPanel m_pCostumeListDragPanel = null;
    #endregion

    /// <summary>
    /// Character id copied from the CostumeUnitInfo in SetCostumInitialize.
    /// </summary>
    protected int m_iNowCharacterTID = 0;
    /// <summary>
    /// Costume currently shown in the panel, where 0 means the default skin. ChangeDisplayID sets
    /// it and CloseUI resets it. The buy and equip handlers and every refresh read it.
    /// </summary>
    protected int m_iNowCostumeID = 0;
    protected CostumeUnitInfo m_UnitInfo = null;

    #region 모델 컨트롤
    /// <summary>
    /// True between an OnPress on "RotCh" and the next OnRelease. While it is set, ModelUpdate
    /// turns the model every frame.
    /// </summary>
    protected bool m_bDrag = false;
    /// <summary>
    /// Rotation step added per frame: ±5 while the pointer moves, then eased by 1 toward 0 on each
    /// frame the pointer stays still.
    /// </summary>
    protected float m_fMoveRot = 0f;
    /// <summary>
    /// Pointer position from the previous drag frame, compared against the current x to pick the
    /// turning direction.
    /// </summary>
    protected Vector3 m_BeginClickPos = new Vector3();
    /// <summary>
    /// Preview model. It stays null until ModelInit finds model data and is set back to null by
    /// ModelRelase.
    /// </summary>
    protected GameUnit m_pUnit = null;

    /// <summary>
    /// Null when the player does not have this character. Both the card states and the panel treat
    /// that as unsummoned and disable equip and buy.
    /// </summary>
    protected JCItemCharacter m_pServerUnit = null;
    protected CharacterData m_pClientData = null;
    #endregion

    #region 모델 드랍
    protected bool m_bDropMode = false;
    protected GameObject m_pObjectDrop = null;
    protected float m_fDropY = 0f;
    protected float m_fDropTimer = 0f;
    protected ItemCostumeData m_pDropCostumeData = null;
    #endregion

    #region 스킨 정보

    GameObject pSale;
    GameObject pPrice;

    UILabel m_pLabelName = null;
    UILabel m_pLabelDesc = null;
    UILabel m_pLabelDisable = null;
    UILabel m_pLabelSale = null;
    UILabel m_pLabelPrice = null;
    UILabel m_pLabelBasicSkin = null;
    UILabel m_pLabelHoldOn = null;
    UILabel m_pLabelCashPay = null;
    /// <summary>
    /// Two-slot stat labels under "Option2" and three-slot stat labels under "Option3".
    /// SetCostumeInfo fills one set and blanks the other.
    /// </summary>
    UILabel[] m_pLabelStats1 = new UILabel[2];
    UILabel[] m_pLabelStats2 = new UILabel[3];

    UIButton m_pButtonBuy = null;
    UIButton m_pButtonEquip = null;
    UIButton m_pCashBuyButton = null;

    GameObject m_pEquiped = null;
    UISprite m_pSpriteSale = null;
    UISprite m_pSpriteGemIcon = null;

    // 가격처리
    int iResultPrice = 0;

    /// <summary>
    /// Costume captured when buy is clicked, so PopupCallBack_BuySkin can pay for it after the
    /// confirm popup closes.
    /// </summary>
    ItemCostumeData m_pSelectCostume = null;
    #endregion
    /// <summary>
    /// True while a PurchaseGemUI is open. Update uses its change from true to false to redraw once
    /// after that popup goes away.
    /// </summary>
    bool m_PopupState = false;

    /// <summary>
    /// Caches child controls by name once, with the true argument so inactive children are
    /// included. Some names repeat in the hierarchy, so the parent name decides the field.
    /// "DisableLabel" under "InfoPanel" becomes m_pLabelDisable, while under "DisableFont" it
    /// becomes m_pLabelSale. "StatLabel1" and "StatLabel2" go to different arrays depending on
    /// whether the parent is "Option2" or "Option3". Any name not found leaves its field null.
    /// Create has to run before SetCostumeInfo, which writes to these fields.
    /// </summary>
    public override void Create()
    {
        base.Create();

        Transform[] tr = null;
        UILabel[] label = null;
        UISprite[] sprite = null;
        UIButton[] button = null;

        tr = m_pParent.GetComponentsInChildren<Transform>(true);
        label = m_pParent.GetComponentsInChildren<UILabel>(true);
        sprite = m_pParent.GetComponentsInChildren<UISprite>(true);
        button = m_pParent.GetComponentsInChildren<UIButton>(true);

        for (int i = 0; i < tr.Length; ++i)
        {
            if (tr[i].name == "DiscountInfo" && tr[i].parent.name == "InfoPanel")
            {
                pSale = tr[i].gameObject;
                continue;
            }
            if (tr[i].name == "Price" && tr[i].parent.name == "InfoPanel")
            {
                pPrice = tr[i].gameObject;
                continue;
            }
            if (tr[i].name == "EquipedButton" && tr[i].parent.name == "InfoPanel")
            {
                m_pEquiped = tr[i].gameObject;
                continue;
            }
            // Every "Option3" object is switched on here so the three-slot stat labels can show.
            // Option2 is left as it is.
            if ( tr[i].name == "Option3" )
            {
                tr[i].gameObject.SetActive(true);
                continue;
            }
            

        }

        for (int i = 0; i < label.Length; ++i)
        {
            if (label[i].name == "SkinNameLabel")
            {
                m_pLabelName = label[i];
                continue;
            }
            if (label[i].name == "ItemDescriptionLabel")
            {
                m_pLabelDesc = label[i];
                continue;
            }
            if (label[i].name == "BasicSkinLabel")
            {
                m_pLabelBasicSkin = label[i];
                continue;
            }
            if (label[i].name == "HoldLabel")
            {
                m_pLabelHoldOn = label[i];
                continue;
            }
            if (label[i].name == "DisableLabel" && label[i].transform.parent.name == "InfoPanel")
            {
                m_pLabelDisable = label[i];
                continue;
            }

            if (label[i].name == "StatLabel1" && label[i].transform.parent.name == "Option3")
            {
                m_pLabelStats2[0] = label[i];
                continue;
            }

            if (label[i].name == "StatLabel2" && label[i].transform.parent.name == "Option3")
            {
                m_pLabelStats2[1] = label[i];
                continue;
            }

            if (label[i].name == "StatLabel3" && label[i].transform.parent.name == "Option3")
            {
                m_pLabelStats2[2] = label[i];
                continue;
            }

            if (label[i].name == "StatLabel1" && label[i].transform.parent.name == "Option2")
            {
                m_pLabelStats1[0] = label[i];
                continue;
            }

            if (label[i].name == "StatLabel2" && label[i].transform.parent.name == "Option2")
            {
                m_pLabelStats1[1] = label[i];
                continue;
            }

            if (label[i].name == "PriceLabel" && label[i].transform.parent.name == "Price")
            {
                m_pLabelPrice = label[i];
                continue;
            }
            if (label[i].name == "DisableLabel" && label[i].transform.parent.name == "DisableFont")
            {
                m_pLabelSale = label[i];
                continue;
            }
            if (label[i].name == "Label" && label[i].transform.parent.name == "CashBuyButton")
            {
                m_pLabelCashPay = label[i];
                continue;
            }


        }

        for (int i = 0; i < button.Length; ++i)
        {
            if (button[i].name == "EquipButton")
            {
                m_pButtonEquip = button[i];
                continue;
            }
            if (button[i].name == "BuyButton")
            {
                m_pButtonBuy = button[i];
                continue;
            }
            if (button[i].name == "CashBuyButton")
            {
                m_pCashBuyButton = button[i];
                continue;
            }
        }

        for (int i = 0; i < sprite.Length; ++i)
        {
            if (sprite[i].name == "PaymentImg")
            {
                m_pSpriteGemIcon = sprite[i];
                continue;
            }
        }

        // The basic-skin label, the hold label and the discount block start hidden. SetCostumeInfo
        // turns them on per selection.
        SetActive(m_pLabelBasicSkin, false);
        SetActive(m_pLabelHoldOn, false);
        SetActive(pSale , false);
    }

    /// <summary>
    /// Advances the model and the card list each frame, then watches for the gem-purchase popup. It
    /// always returns true.
    /// </summary>
    public override bool Update()
    {
        ModelUpdate();

        PurchaseGemUI pPopupUI = UIManager.Instance().GetUI("PurchaseGemUI") as PurchaseGemUI;

        if (pPopupUI != null)
        {
            m_PopupState = true;
        }
        else
        {
            // Runs only on the first frame after the popup was seen and is now gone. It re-reads
            // ownership for the shown costume and rebuilds the cards.
            if (m_PopupState == true)
            {
                m_PopupState = false;
                SetCostumeInfo(m_iNowCostumeID);
                CostumeListInit();
            }
        }


        return true;
    }

    public override void Release()
    {
        base.Release();

        ModelRelase();
    }

    /// <summary>
    /// Frees the model and resets the selection to the default skin, so the next open starts from
    /// slot zero. It then shows "CostumeShopUI" again if that screen exists and hides this popup.
    /// </summary>
    public override bool CloseUI()
    {
        ModelRelase();

        m_iNowCostumeID = 0;

        UIBase pUIBase = UIManager.Instance().GetUI("CostumeShopUI");
        if (pUIBase != null)
            pUIBase.SetActive(true);

        SetActive(false);

        return base.CloseUI();
    }

    /// <summary>
    /// Builds the drag panel on the first call only and reuses it afterwards. Cards sit two per
    /// row, so slot index = row * 2 + column. Slot 0 is the default skin and slot n &gt; 0 shows
    /// pCostumeList[n - 1]. It needs m_UnitInfo with a non-null list and m_pClientData, as
    /// SetCostumInitialize provides.
    /// </summary>
    public void CostumeListInit(bool bRefresh = true)
    {
        if (m_pCostumeListDragPanel == null)
        {
            m_pCostumeListDragPanel = new DragPanel();
            m_pCostumeListDragPanel.Create(m_pParent);
            m_pCostumeListDragPanel.SettingIconCnt(2, "ItemCard"); // 내부에서 아이콘을 관리하는 리스트가 갖고 있는 자식 아이콘
            m_pCostumeListDragPanel.SettingButtonCnt(2); // 내부에서 이벤트를 관리하는 버튼 카운트
            m_pCostumeListDragPanel.SettingButtonInfo(0, "itembutton1");
            m_pCostumeListDragPanel.SettingButtonInfo(1, "itembutton2");
            m_pCostumeListDragPanel.SetIconName("unit/icon_"); // 무조건 이렇게 써야 됨!
        }

        List<ItemCostumeData> pList = m_UnitInfo.pCostumeList;

        int iCnt = pList.Count + 1; // 기본 스킨 이미지
        // Rounds the row count up. With 4 costumes there are 5 cards, and 5 / 2 = 2 plus 1 for the
        // remainder gives 3 rows. The sixth slot (index 5) then has no costume and its button gets
        // hidden.
        int iPanelCnt = iCnt / 2;
        if (iCnt % 2 != 0)
        {
            iPanelCnt++;
        }

        m_pCostumeListDragPanel.ResetUICount(iPanelCnt);

        ItemCostumeData pCostumeData = null;
        int iDisplayID = 0;

        int i = 0, j = 0;

        for (i = 0; i < m_pCostumeListDragPanel.GetPanelCount(); ++i)
        {
            for (j = 0; j < 2; ++j)
            {
                pCostumeData = null;

                int iIndex = i * 2 + j;

                // Display id 1 is the default look. It is used for slot 0 and for any trailing
                // empty slot.
                iDisplayID = 1;

                if (iIndex != 0)
                {
                    if (pList.Count > iIndex - 1)
                        pCostumeData = pList[iIndex - 1];

                    if (pCostumeData != null)
                        iDisplayID = pCostumeData.iDisplayID;
                }

                SetCostumeInfo(m_pCostumeListDragPanel.GetPanel(i).pButtons[j], pCostumeData, iIndex == 0);



                // The icon index packs the character icon and the look together, so iIconID 23
                // with display id 2 gives 232.
                m_pCostumeListDragPanel.SetIconIndex(i, m_pClientData.iIconID * 10 + iDisplayID, j);
            }
        }

        // Passing false lets a caller rebuild the card contents without the panel Refresh call.
        if (bRefresh == true)
            m_pCostumeListDragPanel.Refresh(false);
    }

    /// <summary>
    /// Sets up one card. It finds the five state overlays and the sale and new sprites by name,
    /// hides every overlay, and then turns on one according to ownership and selection. A null
    /// costume with bBasic false is an empty trailing slot, so the whole button is hidden.
    /// </summary>
    public void SetCostumeInfo(UIButton pButton, ItemCostumeData pCostume, bool bBasic = false)
    {
        if (pButton == null)
            return;

        if ( pCostume == null && !bBasic )
        {
            SetActive(pButton, false);
            return;
        }
        
        SetActive(pButton, true);

        JCItemMaterial pItem = null;

        if ( pCostume != null )
        {
            pItem = JCNetworkManager.Instance.GetItemMaterialInfo(pCostume.iID);
        }


        GameObject pStateSelect = null;
        GameObject pStateOwn = null;
        GameObject pStateImpossible = null;
        GameObject pStateUnsummoned = null;
        GameObject pStateBuy = null;

        Transform[] tr = pButton.GetComponentsInChildren<Transform>(true);

        UISprite pSpriteSale = null;
        UISprite pSpriteNew  = null;

        UISprite[] sprite = pButton.GetComponentsInChildren<UISprite>(true);

        for (int i = 0; i < tr.Length; ++i)
        {
            // Stops scanning once all five overlays are found. The sprite loop below scans every
            // sprite.
            if (pStateSelect != null && pStateOwn != null && pStateImpossible != null && pStateUnsummoned != null && pStateBuy != null)
                break;

            if (tr[i].name == "StateEquip")
            {
                pStateSelect = tr[i].gameObject;
                continue;
            }

            if (tr[i].name == "StateOwn")
            {
                pStateOwn = tr[i].gameObject;
                continue;
            }

            if (tr[i].name == "StateImpossible")
            {
                pStateImpossible = tr[i].gameObject;
                continue;
            }

            if (tr[i].name == "StateUnSummoned")
            {
                pStateUnsummoned = tr[i].gameObject;
                continue;
            }

            if (tr[i].name == "StateBuy")
            {
                pStateBuy = tr[i].gameObject;
                continue;
            }

        }

        for (int i = 0; i < sprite.Length; ++i)
        {
            if (sprite[i].name == "SaleSprite")
            {
                pSpriteSale = sprite[i];
                continue;
            }

            if ( sprite[i].name == "NewSprite" )
            {
                pSpriteNew = sprite[i];
                continue;
            }
        }

        SetActive(pStateSelect, false);
        SetActive(pStateOwn, false);
        SetActive(pStateImpossible, false);
        SetActive(pStateUnsummoned, false);
        SetActive(pStateBuy, false);

        // The sale and new sprites follow the same tests as CostumeUnitInfo.PushCostume. Without
        // billing info both stay off.
        if (pCostume != null && pCostume.pBillingInfo != null)
        {
            SetActive(pSpriteSale, pCostume.m_bSale && pCostume.pBillingInfo.m_iPer > 0);
            SetActive(pSpriteNew, pCostume.pBillingInfo.m_byViewType == (byte)PROTOCOL.BillingInfoViewType.New);
        }
        else
        {
            SetActive(pSpriteSale, false);
            SetActive( pSpriteNew, false);
        }


        if (bBasic)
        {
            // 기본 스킨
            if (m_pServerUnit != null)
            {
                if (m_pServerUnit.m_CostumeTID <= 0)
                {
                    // 현재 선택
                    SetActive(pStateSelect, true);
                }
                else
                {
                    // 무조건 소유중
                    SetActive(pStateOwn, true);
                }
            }
            else
            {
                // 미소환
                SetActive(pStateUnsummoned, true);
            }
        }
        else
        {
            // 스킨
            if (m_pServerUnit != null && m_pServerUnit.m_CostumeTID == pCostume.iID)
            {
                // 현재 선택
                SetActive(pStateSelect, true);
            }
            else if (m_pServerUnit == null )
            {
                // 미소환
                SetActive(pStateUnsummoned, true);
            }
            else if ((pCostume.pBillingInfo != null && pCostume.pBillingInfo.m_iMinVipLevel > JCNetworkManager.Instance.m_VIPLevel) || pCostume.iAcquisitionType == (byte)PROTOCOL.eItemCostumeType.Limited)
            {
                // 구매 제한
                SetActive(pStateImpossible, true);
            }
            else if (pItem != null)
            {
                // 보유
                SetActive(pStateOwn, true);
            }
            else
            {
                // Buy is the fallback state. The earlier checks run in order: equipped,
                // unsummoned, restricted (required VIP level above the player's, or Limited
                // acquisition), then owned.
                SetActive(pStateBuy, true);
            }

            // 보유중인거는 할인정보 안뜬다.
            if (pItem != null)
            {
                // An owned costume never shows the sale sprite, even if the billing sale test
                // above switched it on.
                SetActive(pSpriteSale, false);
            }
        }
    }





    /// <summary>
    /// Does nothing when a model already exists, so iDisplayID only matters on first creation;
    /// later looks change through ChangeDisplayID. If ModelManager has no model for the resource
    /// name, m_pUnit stays null. The model is placed at (-300, 0, -300), the same point
    /// OnChangeCostume uses for the skin-change effect, and is turned to 180.
    /// </summary>
    public void ModelInit(int iDisplayID)
    {
        if (m_pUnit != null)
            return;

        ModelInfo pModelInfo = ModelManager.Instance().GetModel(m_pClientData.pResoureceFileName);

        if (pModelInfo != null)
        {
            // 초기 정보 가져오기

            m_pUnit = new GameUnit();
            m_pUnit.Create();
            
            pModelInfo.PrepareLoadAniData();
            pModelInfo.PrepareLoadData(iDisplayID);
            pModelInfo.PrepareDataDefAni(iDisplayID);
            m_pUnit.CreateModelDrawData(m_pClientData.iID, 1f, iDisplayID);

            m_pUnit.SetPosition(-300f, 0f, -300f);
            m_pUnit.SetRotation(180);

            m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_Idle1, false);

            // Left inactive here. ModelUpdate calls SetActiveCount once GetOwnwerModel returns a
            // model.
            m_pUnit.GetDraw().SetActive(false);
            m_pUnit.SetActive(false);

        }
    }

    public void ModelUpdate()
    {
        if (m_pCostumeListDragPanel != null)
        {
            m_pCostumeListDragPanel.Update();
        }

        if (m_pUnit != null)
        {
            // 만약 성공이엿다면 애니를 튼다


            if (m_pUnit.GetDraw().GetOwnwerModel() != null)
            {
                // 최초 출력 -> 잠깐 꺼진건 끌때만 켜주도록 변경
                if (m_pUnit.GetActive() == false)
                {
                    // On each frame while the unit is inactive and its model is present, the idle
                    // loop is restarted if it stopped and SetActiveCount is called. The active
                    // branch below only keeps the idle loop going.
                    if (m_pUnit.GetDraw().IsPlayAnimation() == false)
                    {
                        m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_Idle1, true);
                    }
                    m_pUnit.SetActiveCount();
                }
                else
                {
                    if (m_pUnit.GetDraw().IsPlayAnimation() == false)
                    {
                        m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_Idle1, true);
                    }
                }

            }
            
            m_pUnit.Update();
        }

        #region 회전 드래그
        // Worked case: if the pointer moves left, the step is +5 on every frame it moves. When it
        // stops, the next frames add 4, 3, 2 and 1 before the step reaches 0, so the model coasts
        // about 10 degrees. The sum is truncated to int each frame.
        if (m_bDrag && m_pUnit != null)
        {
            float fRot = m_pUnit.GetRotation();

            if (m_BeginClickPos.x != Input.mousePosition.x)
            {
                if (m_BeginClickPos.x > Input.mousePosition.x)
                    m_fMoveRot = 5f;
                else
                    m_fMoveRot = -5f;
            }
            else
            {
                if (m_fMoveRot != 0f)
                {
                    if (m_fMoveRot > 0f)
                        m_fMoveRot--;
                    else
                        m_fMoveRot++;
                }
            }

            m_pUnit.SetRotation((int)(fRot + m_fMoveRot));

            // Saves this frame's pointer position so the next frame compares against it.
            m_BeginClickPos = Input.mousePosition;
        }
        #endregion

    }

    /// <summary>
    /// Only "RotCh" starts a drag, and only when a model exists. It resets the step and switches to
    /// the looping Idle2 animation unless Idle2 is already playing.
    /// </summary>
    public override void OnPress(GameObject gs)
    {
        if (gs.name == "RotCh")
        {
            if (m_pUnit == null )
                return;

            m_bDrag = true;
            m_fMoveRot = 0f;
            m_BeginClickPos = Input.mousePosition;

            if ( m_pUnit.GetDraw().GetAnimType() != eAniType.eAni_Idle2 )
                m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_Idle2, true);
        }
    }

    /// <summary>
    /// Any release ends the drag, whichever object was pressed.
    /// </summary>
    public override void OnRelease(GameObject gs)
    {
        m_bDrag = false;
    }

    /// <summary>
    /// Once m_pUnit is null, further calls do nothing. Both Release and CloseUI call it.
    /// </summary>
    public void ModelRelase()
    {
        if (m_pUnit != null)
        {
            m_pUnit.Release();
            m_pUnit = null;
        }
    }

    /// <summary>
    /// Entry point for a character. A null pInfo is stored and the method returns, leaving the
    /// other fields from any earlier call. The character records must be set before
    /// CostumeListInit, which needs iIconID, and before ModelInit, which needs the resource name.
    /// The model is built with the default look 1 and the panel shows the default skin. If the
    /// character is owned, ChangeDisplayID then switches to its equipped costume id.
    /// </summary>
    public void SetCostumInitialize(CostumeUnitInfo pInfo)
    {
        m_UnitInfo = pInfo;
        if (m_UnitInfo == null)
            return;

        m_iNowCharacterTID = pInfo.iCharacterTID;
        m_pServerUnit = JCNetworkManager.Instance.GetCharacterItemTID(m_iNowCharacterTID);
        m_pClientData = DataManager.Instance().GetCharacterData(m_iNowCharacterTID);

        CostumeListInit();
        ModelInit(1);

        SetCostumeInfo(null);
        if ( m_pServerUnit != null )
            ChangeDisplayID(m_pServerUnit.m_CostumeTID);        
    }

    /// <summary>
    /// Looks the id up and delegates. Whatever GetItemCostumeData returns, including null, decides
    /// between the default-skin and costume layouts.
    /// </summary>
    public void SetCostumeInfo(int iCostumeTID)
    {
        SetCostumeInfo(DataManager.Instance().GetItemCostumeData(iCostumeTID));
    }

    /// <summary>
    /// First hides equip, equipped and buy, re-enables equip and buy, and hides the disable label
    /// and cash button. It then builds either the default-skin layout (null) or the costume layout.
    /// Later steps override earlier ones, so the unsummoned and VIP checks at the end can disable
    /// buttons shown above them.
    /// </summary>
    public void SetCostumeInfo(ItemCostumeData pInfo)
    {
        SetActive(m_pButtonEquip, false);
        SetActive(m_pEquiped, false);
        SetActive(m_pButtonBuy, false);

        SetEnabled(m_pButtonEquip, true);
        SetEnabled(m_pButtonBuy, true);

        SetActive(m_pLabelDisable, false);
        SetActive(m_pCashBuyButton, false);

        // Default skin: no price, no discount and no stats. The equipped marker shows when no
        // costume is worn; otherwise the equip button shows.
        if (pInfo == null)
        {
            SetActive(pSale, false);
            SetActive(pPrice, false);
            SetActive(m_pLabelHoldOn, true);
            SetActive(m_pLabelBasicSkin, true);

            m_pLabelName.text = m_pClientData.pItemName;
            m_pLabelDesc.text = m_pClientData.pItemDescription;

            // 기본 스킨
            for (int i = 0; i < m_pLabelStats1.Length; ++i)
            {
                m_pLabelStats1[i].text = string.Empty;
            }

            for (int i = 0; i < m_pLabelStats2.Length; ++i)
            {
                m_pLabelStats2[i].text = string.Empty;
            }

            if (m_pServerUnit != null)
            {
                if (m_pServerUnit.m_CostumeTID <= 0)
                {
                    SetActive(m_pEquiped, true);
                }
                else
                {
                    SetActive(m_pButtonEquip, true);
                }
            }
            else
            {
                SetActive(m_pLabelHoldOn, false);
                SetActive(m_pButtonEquip, true);
                SetActive(m_pLabelDisable, true);
                m_pLabelDisable.text = DataManager.Instance().GetGameText("Hero_Unsummoned");
            }

            // An unsummoned character still shows the equip button, but it is disabled and the
            // disable label carries the "Hero_Unsummoned" text.
            if ( m_pServerUnit == null )
                SetEnabled(m_pButtonEquip, false, true);
        }
        else
        {
            #region 코스튬 가격 처리
            // Without billing info the freshly constructed PriceData is used as it is for the
            // amount and currency type below.
            PriceData pPriceData = new PriceData();

            if (pInfo.pBillingInfo != null)
            {
                pPriceData = DataManager.Instance().GetPriceData(pInfo.pBillingInfo);
            }
            #endregion

            SetActive(m_pLabelBasicSkin, false);

            // Only builds the model if none exists yet; an existing model keeps its current look.
            ModelInit(pInfo.iDisplayID);
            JCItemMaterial pItem = JCNetworkManager.Instance.GetItemMaterialInfo(pInfo.iID);

            m_pLabelName.text = pInfo.pItemName;
            m_pLabelDesc.text = pInfo.pItemDescription;

            // 스텟 정보! - 3개까진 괜찮지만 4개부턴 위치상 이상하다.
            int iTypeCnt = 0;

            // Counts positive stat types to pick a layout. Three or more use the three Option3
            // labels, otherwise the two Option2 labels. For example, types {5, 7, 0} count 2, so
            // the Option2 labels show entries 0 and 1. The three-slot path reads indices 0 to 2 of
            // iStatType and iStatBaseValue, and the two-slot path reads 0 and 1. Values are
            // written after the [ffbd29] colour tag.
            for (int i = 0; i < pInfo.iStatType.Length; ++i)
            {
                if (pInfo.iStatType[i] > 0)
                    ++iTypeCnt;
            }

            if (iTypeCnt >= 3)
            {
                for (int i = 0; i < m_pLabelStats1.Length; ++i)
                {
                    m_pLabelStats1[i].text = string.Empty;
                }

                for (int i = 0; i < m_pLabelStats2.Length; ++i)
                {
                    m_pLabelStats2[i].gameObject.SetActive(true);
                    if (pInfo.iStatType[i] > 0)
                    {
                        m_pLabelStats2[i].text = string.Format("{0} [ffbd29]+{1}", DataManager.Instance().GetStatString(pInfo.iStatType[i]), pInfo.iStatBaseValue[i]);
                    }
                    else
                    {
                        m_pLabelStats2[i].text = string.Empty;
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_pLabelStats2.Length; ++i)
                {
                    m_pLabelStats2[i].text = string.Empty;
                }

                for (int i = 0; i < m_pLabelStats1.Length; ++i)
                {
                    if (pInfo.iStatType[i] > 0)
                    {
                        m_pLabelStats1[i].text = string.Format("{0} [ffbd29]+{1}", DataManager.Instance().GetStatString(pInfo.iStatType[i]), pInfo.iStatBaseValue[i]);
                    }
                    else
                    {
                        m_pLabelStats1[i].text = string.Empty;
                    }
                }
            }


            // Not owned: the price shows only when billing info exists. The disable label then
            // explains an EvolveFourth or Limited acquisition and is hidden for any other type.
            if (pItem == null)
            {
                SetActive(m_pLabelHoldOn, false);

                if (pInfo.pBillingInfo == null)
                {
                    SetActive(pPrice, false);
                }
                else
                {
                    SetActive(pPrice, true);
                    SetActive(m_pButtonBuy, true);

                    if (m_pLabelDisable != null)
                    {
                        SetActive(m_pLabelDisable, true);
                        if (pInfo.iAcquisitionType == (byte)PROTOCOL.eItemCostumeType.EvolveFourth)
                        {
                            m_pLabelDisable.text = DataManager.Instance().GetGameText("EvolveFourCostume"); // "금번에 한정하여 규카(유메)를 4진화 시키면 획득이 가능합니다.";
                        }
                        else if (pInfo.iAcquisitionType == (byte)PROTOCOL.eItemCostumeType.Limited)
                        {
                            m_pLabelDisable.text = DataManager.Instance().GetGameText("Limited_Costume"); //"수량 한정으로 코스튬이 판매되고 있습니다.";
                        }
                        else
                        {
                            SetActive(m_pLabelDisable, false);
                        }
                    }
                }
            }
            else
            {
                // Owned: the price is hidden and the hold label shown. The equipped marker appears
                // only when this costume is the one worn; every other case gets the equip button.
                SetActive(pPrice, false);
                SetActive(m_pLabelHoldOn, true);

                if (m_pServerUnit != null)
                {
                    if (m_pServerUnit.m_CostumeTID <= 0)
                    {
                        SetActive(m_pButtonEquip, true);
                    }
                    else if (m_pServerUnit.m_CostumeTID == pInfo.iID)
                    {
                        SetActive(m_pEquiped, true);
                    }
                    else
                    {
                        SetActive(m_pButtonEquip, true);
                    }
                }
                else
                {
                    SetActive(m_pButtonEquip, true);
                }
            }

            // The discount block appears only for a sale costume that is not owned, with the
            // percentage in m_pLabelSale. Both the sale and non-sale paths put m_Amount into
            // iResultPrice, which OnClick compares with the player's money. An owned sale costume
            // leaves iResultPrice and the price text from the previous call.
            if (pInfo.pBillingInfo != null && pInfo.m_bSale == true && pInfo.pBillingInfo.m_iPer > 0)
            {
                if (pItem == null)
                {
                    SetActive(pSale, true);
                    iResultPrice = pPriceData.m_Amount;

                    m_pLabelSale.text = pInfo.pBillingInfo.m_iPer.ToString();
                    m_pLabelPrice.text = iResultPrice.ToString();
                }
                else
                {
                    SetActive(pSale, false);
                }
            }
            else
            {
                SetActive(pSale, false);
                iResultPrice = pPriceData.m_Amount;
                m_pLabelPrice.text = iResultPrice.ToString();
            }

            // The currency icon is shown by default. Only CASH hides it again below.
            m_pSpriteGemIcon.gameObject.SetActive(true);

            // CASH is a real-money purchase. The price block and gem buy button are hidden, and a
            // separate cash button appears when the costume is not owned. Its label is the billing
            // price string on platforms other than Android and iPhone, and the store price fetched
            // by product id on those two.
            if (pPriceData.m_Type == (int)PROTOCOL.eExpendables.CASH)
            {
                m_pSpriteGemIcon.gameObject.SetActive(false);
                SetActive(pPrice, false);
                SetActive(m_pButtonBuy, false);
                if (pItem == null)
                {
                    SetActive(m_pCashBuyButton, true);
                    SetEnabled(m_pCashBuyButton, true, true);
                }
                else
                {
                    SetActive(m_pCashBuyButton, false);
                }

                if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
                {
                    m_pLabelCashPay.text = pInfo.pBillingInfo.m_PriceString;
                }
                else
                {
                    m_pLabelCashPay.text = LineManager.Instance().GetProductPrice(pInfo.pBillingInfo.m_ProductID);
                }
            }
            else if (pPriceData.m_Type == (int)PROTOCOL.eExpendables.GOLD)
            {
                m_pSpriteGemIcon.spriteName = "GoldIcon";
            }
            else if (pPriceData.m_Type == (int)PROTOCOL.eExpendables.GEM)
            {
                m_pSpriteGemIcon.spriteName = "GemIcon";
            }
            else if (pPriceData.m_Type == (int)PROTOCOL.eExpendables.CONQUEST_POINT)
            {
                m_pSpriteGemIcon.spriteName = "ConquestIcon";
            }
            else if (pPriceData.m_Type == (int)PROTOCOL.eExpendables.ARENA_POINT)
            {
                m_pSpriteGemIcon.spriteName = "ArenaIcon";
            }
            else if (pPriceData.m_Type == (int)PROTOCOL.eExpendables.RAID_POINT)
            {
                m_pSpriteGemIcon.spriteName = "RaidIcon";
            }
            else if (pPriceData.m_Type == (int)PROTOCOL.eExpendables.GUILD_POINT)
            {
                m_pSpriteGemIcon.spriteName = "GuildPointIcon";
            }
            else if (pPriceData.m_Type == (int)PROTOCOL.eExpendables.GUILD_GOLD)
            {
                m_pSpriteGemIcon.spriteName = "icon_guild";
            }
            else if (pPriceData.m_Type == (int)PROTOCOL.eExpendables.TICKET)
            {
                m_pSpriteGemIcon.spriteName = "TiketIcon";
            }
            else if (pPriceData.m_Type == (int)PROTOCOL.eExpendables.COSTUMETOKEN)
            {
                m_pSpriteGemIcon.spriteName = "CostumeIcon";
            }

            // Resizes the sprite to its native size after its name may have changed.
            m_pSpriteGemIcon.bMakePixelPerfect = true;
            m_pSpriteGemIcon.MakePixelPerfect();

            // Final override. An unsummoned character disables all three buttons. Otherwise, a
            // required VIP level above the player's disables them only when the costume is not
            // owned. In every other case equip is enabled. If the COSTUMESHOP_VIP text is null or
            // empty, the disable label keeps whatever text it already had.
            if (m_pServerUnit == null)
            {
                SetActive(m_pLabelHoldOn, false);
                SetActive(m_pLabelDisable, true);
                m_pLabelDisable.text = DataManager.Instance().GetGameText("Hero_Unsummoned");
                SetEnabled(m_pButtonEquip, false, true);
                SetEnabled(m_pButtonBuy, false, true);
                SetEnabled(m_pCashBuyButton, false, true);
            }
            else if (pInfo.pBillingInfo != null && pInfo.pBillingInfo.m_iMinVipLevel > JCNetworkManager.Instance.m_VIPLevel)
            {
                if (pItem == null)
                { 
                    SetActive(m_pLabelDisable, true);

                    string strText = DataManager.Instance().GetGameText("COSTUMESHOP_VIP");

                    if ( strText != null && strText != string.Empty )
                        m_pLabelDisable.text = string.Format(strText, pInfo.pBillingInfo.m_iMinVipLevel);

                    SetEnabled(m_pButtonEquip, false, true);
                    SetEnabled(m_pButtonBuy, false, true);
                    SetEnabled(m_pCashBuyButton, false, true);
                }
            }
            else
            {
                SetEnabled(m_pButtonEquip, true);
            }
        }
    }

    public void ChangeDisplayID(int iCostumeTID)
    {
        ChangeDisplayID(DataManager.Instance().GetItemCostumeData(iCostumeTID));
    }

    /// <summary>
    /// Switches the model's look and the selection. A null pData means the default skin, display id
    /// 1. If the requested display id is already drawn, it returns without changing m_iNowCostumeID
    /// or redrawing the panel. It expects ModelInit to have created m_pUnit.
    /// </summary>
    public void ChangeDisplayID(ItemCostumeData pData)
    {
        if (m_pUnit.GetDraw() == null)
            return;

        int iDisplayID = 1;

        if (pData == null)
        {
            if (m_pUnit.GetDraw().GetDisplayID() == 1)
                return;

            m_iNowCostumeID = 0;
        }
        else
        {
            if (pData.iDisplayID == m_pUnit.GetDraw().GetDisplayID())
                return;

            m_iNowCostumeID = pData.iID;
            iDisplayID = pData.iDisplayID;
        }

        // Clears loop effects, swaps the look and restarts Idle1 without looping. It then
        // deactivates the unit and resets its active count, so ModelUpdate goes through its
        // inactive branch again for the new look.
        m_pUnit.ClearLoopEffects();
        m_pUnit.GetDraw().ChangeDisplayID(iDisplayID);
        m_pUnit.GetDraw().PlayAnimAction(eAniType.eAni_Idle1, false);
        m_pUnit.SetActive(false);
        m_pUnit.ResetActiveCount();

        // Redraws the info panel for the new selection.
        SetCostumeInfo(m_iNowCostumeID);
    }


    /// <summary>
    /// Clicks are ignored while m_bWaitServer is set, which happens after a confirmed non-cash
    /// purchase. Dispatch is by object name, and any other object is tried as a list card.
    /// </summary>
    public override void OnClick(GameObject gs)
    {
        if (m_bWaitServer == true)
            return;

        if (gs.name == "CloseButton")
        {
            CloseUI();
        }
        else if (gs.name == "BuyButton" || gs.name == "CashBuyButton")         // 구매 버튼을 누름
        {
            // Buying only goes ahead when the costume is not owned. CASH goes straight to
            // PayManager. Other currencies open a popup: the not-enough-money popup with no
            // callback when gems or gold are below iResultPrice, otherwise the payment popup that
            // calls PopupCallBack_BuySkin.
            JCItemMaterial pItem = JCNetworkManager.Instance.GetItemMaterialInfo(m_iNowCostumeID);

            if (pItem == null)
            {
                ItemCostumeData pCostumeData = DataManager.Instance().GetItemCostumeData(m_iNowCostumeID);
                if ( pCostumeData != null )
                {
                    PriceData pPriceData = DataManager.Instance().GetPriceData(pCostumeData.pBillingInfo);

                    m_pSelectCostume = pCostumeData;

                    if (pPriceData.m_Type == (int)PROTOCOL.eExpendables.CASH)
                    {
                        PayManager.Intance().Pay(pCostumeData.pBillingInfo, new PayResultCallBack(PayResultCallBack_CostumBuy));
                    }
                    else
                    {
                        string strMessage = string.Format(DataManager.Instance().GetGameText("PurchasePopup"), DataManager.Instance().GetGameText(pCostumeData.pItemNameID));

                        if (pPriceData.m_Type == (int)PROTOCOL.eExpendables.GEM && GameMoney.Instance().CashPoint < iResultPrice)
                        {
                            UIManager.Instance().OpenPopup(null, null, strMessage, ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, pPriceData.m_Type, iResultPrice);
                        }
                        else if (pPriceData.m_Type == (int)PROTOCOL.eExpendables.GOLD && GameMoney.Instance().GamePoint < iResultPrice)
                        {
                            UIManager.Instance().OpenPopup(null, null, strMessage, ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, pPriceData.m_Type, iResultPrice);
                        }
                        else
                        {
                            UIManager.Instance().OpenPopup(PopupCallBack_BuySkin, null, strMessage, ePopupType.ePopup_Payment, ePopupButtonType.eOKCancel, pPriceData.m_Type, iResultPrice);
                        }
                    }

                }

            }
        }
        else if (gs.name == "EquipButton")
        {
            SoundManager.Instance().PlayEffect("changeskin", false);

            // With the default skin selected, costume 0 is sent for an owned character. Otherwise
            // the owned item's m_TID is sent. A costume that is not owned sends nothing.
            if ( m_iNowCostumeID == 0 )
            {
                // 기본 의상에 최초 착용은 설정 요청
                if (m_pServerUnit != null)
                {
                    JCNetworkManager.Instance.SendCharacterCostumeReq(OnChangeCostume, m_pServerUnit.m_TID, 0);
                }
            }
            else
            {
                JCItemMaterial pItem = JCNetworkManager.Instance.GetItemMaterialInfo(m_iNowCostumeID);
                if (pItem != null)
                {
                    JCNetworkManager.Instance.SendCharacterCostumeReq(OnChangeCostume, m_pServerUnit.m_TID, pItem.m_TID);
                }
            }
        }
        else
        {
            int i = 0;
            int j = 0;

            if ( m_pCostumeListDragPanel.GetButtonByGO(gs, out i, out j ) == true )
            {
                // Turns row and column into the same slot index as CostumeListInit. Slot 0 selects
                // the default skin, and slot n selects pCostumeList[n - 1]; the count check skips
                // the empty trailing slot.
                i = i * 2 + j;                

                if (i == 0)
                {
                    ChangeDisplayID(null);
                }
                else
                {
                    if (m_UnitInfo != null && m_UnitInfo.pCostumeList.Count > i - 1)
                    {
                        ChangeDisplayID(m_UnitInfo.pCostumeList[i - 1]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cancel does nothing. OK sets m_bWaitServer so further clicks are ignored until
    /// PayResultCallBack_CostumBuy clears it.
    /// </summary>
    public void PopupCallBack_BuySkin(bool bOk)
    {
        if (bOk == false)
            return;

        m_bWaitServer = true;

        PayManager.Intance().Pay(m_pSelectCostume.pBillingInfo, new PayResultCallBack(PayResultCallBack_CostumBuy));        
    }

    /// <summary>
    /// Any error code leaves everything as it was. On success the skin-change effect plays at the
    /// model's position, and the cards and panel are rebuilt so the equipped states follow the new
    /// server data.
    /// </summary>
    public void OnChangeCostume( short sError )
    {
        if (sError != (short)GlobalDefine.RetrunSC.RS_Success)
            return;

        // 스킨 변경시 이펙트 재생
        EffectManager.Instance().PlayEffect("MAIN_CHANGE_SKIN", new Vector3(-300f, 0f, -300f), 0f, 1f);

        CostumeListInit();
        SetCostumeInfo(m_iNowCostumeID);
    }

    /// <summary>
    /// Clears the wait flag before the null check, so clicks work again even when the payment
    /// result is null. Only a non-null result rebuilds the cards and panel.
    /// </summary>
    void PayResultCallBack_CostumBuy(BillingInfo pBillinginfo)
    {
        m_bWaitServer = false;

        if (pBillinginfo == null)
            return;

        CostumeListInit();
        SetCostumeInfo(m_iNowCostumeID);
    }
}
