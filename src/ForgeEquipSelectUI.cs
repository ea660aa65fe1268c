/*
 * Lets the player pick one piece of equipment for the forge from a scrollable, filterable grid and
 * shows the selected item's details. Create binds the named child widgets, sets up the six-per-row
 * drag panel and calls RefreshEquip. RefreshEquip rebuilds the candidate list through
 * SettingEquipList, sorts it into the panel and reselects an item through SelectEquipSlot.
 * Checkbox activations re-filter by equipment type, and clicks on grid buttons map a row and
 * button back to a list index. Choosing passes the selected UID to ForgeUI; closing reactivates
 * ForgeUI and starts a countdown that Update runs down before removing this UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ForgeEquipSelectUI : UIBase
{
    /// <summary>
    /// Grid of item rows; Create gives it six cards and six buttons per row, so list index i sits
    /// in row i / 6 at button i % 6.
    /// </summary>
    public ListPanelInven m_pDragPanel = new ListPanelInven();

    public const int SORT_LEVEL = 0;
    public const int SORT_PART = 1;
    public const int SORT_GRADE = 2;
    public const int SORT_NUMBER = 3;
    public const int SORT_TUTORIAL = 4;

    private UICheckbox m_pSortAll;
    private UICheckbox m_pSortWeapon;
    private UICheckbox m_pSortSubWeapon;
    private UICheckbox m_pSortArmor;
    private UICheckbox m_pSortAcc;
    private UIPanel m_pPanelList;
    private GameObject m_pObjectInfo;

    private UILabel m_pLabelName;
    private UILabel m_pLabelRequiredLevel;
    private UILabel m_pLabelRequiredClass;
    private UILabel m_pLabelEquipParts;
    private UILabel m_pLabelInfo;
    private UILabel m_pLabelNone;

    private UILabel[] m_pLabelStat = new UILabel[3];
    private UILabel[] m_pLabelEnchantSlot = new UILabel[3];

    //추가 옵션 스킬관련 
    private List<UILabel> m_plstLabelExpand0 = new List<UILabel>();
    private UILabel m_pLabelAccSkill = null;                            // 고정 추가옵션 - 스킬 설명 

    private UISprite m_pSpriteRank;
    private UISprite[] m_pSpriteExpand = new UISprite[3];
    private UITexture m_pTextureDesc;
    private UITextureInfo m_pTextureInfoDesc;
    private UIButton m_pButtonOk;

    /// <summary>
    /// Sort mode handed to the drag panel on every refresh; Create sets it to SORT_GRADE.
    /// </summary>
    private int m_iSortType;

    private int m_iItemTID;
    private int m_iItemUID;
    /// <summary>
    /// Position of the selected item in m_pInfoEquipList, or -1 when the filter is empty;
    /// UpdateSelectIcon uses it to find the grid button to highlight.
    /// </summary>
    private int m_iItemIndex;
    private int m_iItemRare;
    private int m_iSelectSlot;
    private string m_sItemName;

    /// <summary>
    /// Candidates after filtering; slot numbers from SelectEquipSlot and GetFindSlot index into
    /// this list.
    /// </summary>
    protected List<JCItemEquip> m_pInfoEquipList = new List<JCItemEquip>();

    protected bool m_bDragPanelScrollMode = false;
    protected float m_bSaveDragPanelPosY = 0;
    protected float m_bSaveDragClipPosY = 0;
    /// <summary>
    /// Frames left before the UI removes itself; nonzero means closing has started, which blocks
    /// further clicks and repeated CloseUI calls.
    /// </summary>
    protected int m_iCloseCount = 0;
    protected int m_iRType = 0;
    protected int m_iEquipType = 0;

    private bool m_bSendServer = false;

    public float m_fWaitClearTime = 0;
    public bool m_bClearTexture = false;

    public int GetSelectItemTID() { return m_iItemTID; }
    public int GetSelectItemUID() { return m_iItemUID; }
    public int GetSelectItemSlot() { return m_iSelectSlot; }

    /// <summary>
    /// Linear search by unique ID that returns the first matching list position, or -1 when absent;
    /// RefreshEquip uses it to keep the same item selected after re-filtering.
    /// </summary>
    public int GetFindSlot(int iID)
    {
        for (int i = 0; i < m_pInfoEquipList.Count; i++)
        {
            if (m_pInfoEquipList[i].m_UID == iID) return i;
        }

        return -1;
    }

    /// <summary>
    /// An item qualifies only when it has equip data, its level has reached that data's upgrade
    /// maximum and forge upgrade info exists for it. It is then kept for the all filter, or when
    /// the filter equals the item's type. Items without equip data are dropped silently.
    /// </summary>
    public void SettingEquipList(int iEquipType)
    {
        // Cleared first so a new filter never appends to the previous result.
        m_pInfoEquipList.Clear();
        Dictionary<int, JCItemEquip> mapEquip = JCNetworkManager.Instance.GetEquipItemMaterialDic();
        foreach (JCItemEquip pJCEquip in mapEquip.Values)
        {
            ItemEquipData pData = DataManager.Instance().GetItemEquipData(pJCEquip.m_TID);
            bool bCanUpgrade = false;
            if (pData != null)
            {
                if (pJCEquip.m_Level >= pData.iUpgradeMaxLevel) //최대강화 수치일때 
                {
                    ForgeBase pForgeData = DataManager.Instance().GetEquipForgeUpgradeInfo(pData);
                    if (pForgeData != null) //강화 데이터 받았다. 강화 조건이있다.
                        bCanUpgrade = true;
                }

                if(bCanUpgrade)
                {
                    EEquipType eType = (EEquipType)iEquipType;
                    switch (eType)
                    {
                        case EEquipType.EQUIP_ALL:
                            {
                                m_pInfoEquipList.Add(pJCEquip);
                            } break;
                        default:
                            {
                                if (iEquipType == pData.iItemType)
                                    m_pInfoEquipList.Add(pJCEquip);
                            } break;
                    }
                }

            } 
        }
    }

    /// <summary>
    /// Last filter applied; starting at -1 makes the first RefreshEquip call always rebuild.
    /// </summary>
    int m_iSortEquipType_ = -1;
    public void RefreshEquip(int iEquipType=0, bool bReposition = true)
    {
        // Re-selecting the filter that is already active does nothing, so the list and selection
        // stay as they are.
        if (m_iSortEquipType_ == iEquipType)
            return;

        SettingEquipList(iEquipType);
        SetActive(m_pLabelNone, m_pInfoEquipList.Count <= 0);
        m_pDragPanel.SortEquipItem(m_pInfoEquipList, null, m_iSortType, bReposition, false);
        m_iSortEquipType_ = iEquipType; 

        // The previous item stays selected if it survived the filter; otherwise the first entry is
        // chosen, and nothing is selected when no item qualifies. For example, switching to a
        // filter of 3 items that lacks the old UID selects slot 0.
        int iFoundSlot = GetFindSlot(m_iItemUID);
        if (iFoundSlot >= 0) SelectEquipSlot(iFoundSlot);
        else if (m_pInfoEquipList.Count > 0) SelectEquipSlot(0);
        else
        {
            // With no selection the UID is 0, which the ChoiceButton handler treats as nothing to
            // pass back.
            m_iItemIndex = -1;
            m_iItemUID = 0;
            m_iItemTID = 0;
        }
    }

    protected bool m_bFirstEquip = true;
    /// <summary>
    /// Called every Update; it turns on the sprite named EquipSelectSprite inside the selected
    /// button. The button is found at row m_iItemIndex / 6 and button m_iItemIndex % 6, so index 13
    /// gives row 2, button 1.
    /// </summary>
    private void UpdateSelectIcon()
    {
        if (m_iItemIndex < 0) return;

        PanelItemInfo pIcon = m_pDragPanel.GetItem(m_iItemIndex / 6);
        if (pIcon != null && pIcon.pPanelRootObj != null)
        {
            UISprite[] pSprites = pIcon.pButtons[m_iItemIndex % 6].gameObject.GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < pSprites.Length; i++)
            {
                if (pSprites[i].name == "EquipSelectSprite") SetActive(pSprites[i], true);
            }
        }

    }

    /// <summary>
    /// Negative slots or an empty list do nothing; slots past the end are clamped to the last
    /// entry, so slot 9 in a four-item list selects slot 3.
    /// </summary>
    public void SelectEquipSlot(int iSlot)
    {
        if (iSlot < 0 || m_pInfoEquipList.Count == 0) return;
        if (iSlot >= m_pInfoEquipList.Count) iSlot = m_pInfoEquipList.Count - 1;

        m_iSelectSlot = iSlot;

        JCItemEquip pJCEquip = m_pInfoEquipList[iSlot];
        ItemEquipData pEquipData = DataManager.Instance().GetItemEquipData(pJCEquip.m_TID);
        if (pJCEquip == null || pEquipData == null) return;

        ItemEquipData pData = DataManager.Instance().GetItemEquipData(pJCEquip.m_TID);
        int iLevel = pJCEquip.m_Level;
        DB_EQUIPMENT_OPTION_DATA[] pDefaultOption = pJCEquip.m_DefaultOption;
        DB_EQUIPMENT_OPTION_DATA[] pExpandOption = pJCEquip.m_ExpandOption;

        // A positive level is appended in a highlight colour, so level 7 shows the coloured name
        // followed by "+7".
        m_pLabelName.text = iLevel > 0 ? pData.GetItemColorName() + " [1FFFFC]+" + iLevel : pData.GetItemColorName();

        if (pData.iReqLevel > 0)
            m_pLabelRequiredLevel.text = DataManager.Instance().GetGameText("EquipLevel") + " : " + pData.iReqLevel;
        else
            m_pLabelRequiredLevel.text = string.Empty;

        m_pLabelRequiredClass.text = DataManager.Instance().GetEquipSubJobString(pData.iReqSubJob);
        m_pLabelEquipParts.text = DataManager.Instance().GetEquipSlotString((EEquipType)pData.iItemType);

        // Extra skill-description lines from the previous selection are destroyed here; without
        // this they would pile up as the selection changes.
        ReleasePlstLabel();

        // Exactly three stat and enchant rows are filled, so the option arrays must hold at least
        // three entries.
        for (int i = 0; i < 3; i++)
        {            
            if (pDefaultOption[i].m_Type > 0)
            {
                // The bonus is base × expand × 0.0001 × level, truncated: base 100, expand 500 and
                // level 3 give 15, shown as "100 +15". A zero expand value or level 0 shows the
                // base alone.
                if (pDefaultOption[i].m_Expand == 0 || iLevel == 0)
                    m_pLabelStat[i].text = "[FFFFFF]" + DataManager.Instance().GetStatString(pDefaultOption[i].m_Type) + " : " + pDefaultOption[i].m_Base;
                else
                    m_pLabelStat[i].text = "[FFFFFF]" + DataManager.Instance().GetStatString(pDefaultOption[i].m_Type) + " : " + pDefaultOption[i].m_Base + " [1FFFFC]+" + (int)(pDefaultOption[i].m_Base * pDefaultOption[i].m_Expand * 0.0001f * iLevel);

                SetActive(m_pLabelStat[i], true);
            }
            else SetActive(m_pLabelStat[i], false);

            // Accessories never show enchant rows; other types show row i only while i is below
            // the item's expand option count.
            if (pData.iItemType == (int)EEquipType.ACCESSORY)
            {
                SetActive(m_pLabelEnchantSlot[i], false);
                SetActive(m_pSpriteExpand[i], false);
            }
            else if (i < pData.iExpandOptionCount) //추가 스텟옵션이나, 슬롯
            {
                SetActive(m_pLabelEnchantSlot[i], true);
                SetActive(m_pSpriteExpand[i], true);
                // An expand option of type 0 is an empty slot, drawn with its slot number at half
                // alpha; a filled slot shows its stat and base at full alpha.
                if (pExpandOption[i].m_Type == 0)
                {
                    m_pLabelEnchantSlot[i].text = DataManager.Instance().GetGameText("EnchantSlot") + (i + 1);
                    SetColor(m_pLabelEnchantSlot[i], new Color32(255, 189, 41, 128));
                }
                else
                {
                    m_pLabelEnchantSlot[i].text = DataManager.Instance().GetStatString(pExpandOption[i].m_Type) + " : " + pExpandOption[i].m_Base;
                    SetColor(m_pLabelEnchantSlot[i], new Color32(255, 189, 41, 255));
                }
            }
            else
            {
                SetActive(m_pLabelEnchantSlot[i], false);
                SetActive(m_pSpriteExpand[i], false);
            }
        }

        //고정 추가옵션 
        if (pData.iItemType == (int)EEquipType.ACCESSORY)
        {
            // For accessories, the fixed additive skill is described by its ability lines and then
            // its description when present. These lines go to SettingLabelLines together with
            // m_plstLabelExpand0, the list ReleasePlstLabel destroys on the next selection.
            SkillData pSkillData = DataManager.Instance().GetSkillData(pData.iAddtiveSkill);
            if (pSkillData != null && m_pLabelAccSkill != null)
            {
                SetActive(m_pLabelAccSkill, true);
                List<string> lstString = new List<string>();

                TooTip_SkillInfo.AddSkillAbilityText(lstString, pSkillData, 1);

                if (!string.IsNullOrEmpty(pSkillData.pSkillDesc))
                {
                    lstString.Add(pSkillData.pSkillDesc);
                }

                SettingLabelLines(m_pLabelAccSkill, m_plstLabelExpand0, lstString);
            }
            else
                SetActive(m_pLabelAccSkill, false);
        }
        else
            SetActive(m_pLabelAccSkill, false);

        

        //아이템 등급 아이콘
        m_pSpriteRank.spriteName = "EquipIcon" + DataManager.Instance().GetGradeIconIndex(pData.iRare);
        m_pSpriteRank.bMakePixelPerfect = true;
        m_pSpriteRank.MakePixelPerfect();

        //아이템 텍스쳐
        m_pTextureInfoDesc = UIManager.Instance().GetUITex("equip/icon_" + string.Format("{0:0000}", pData.iIconID));
        if (m_pTextureInfoDesc != null && m_pTextureDesc != null)
        {
            m_pTextureDesc.SetCustomTexture(m_pTextureInfoDesc);
        }

        // Stored only after the labels are filled, so an entry without equip data leaves the UID,
        // TID and index at their previous values.
        m_iItemUID = pJCEquip.m_UID;
        m_iItemTID = pJCEquip.m_TID;
        m_iItemIndex = iSlot;
        m_sItemName = pData.GetItemColorName();
        m_iItemRare = pEquipData.iRare;

        m_pDragPanel.SetSelectSlot(m_iItemIndex);

        ForgeBase pFData = null; 

        // The info text is a fixed game text when forge data exists for the item ID, and otherwise
        // the upgrade entry's own description key. If neither exists, the label keeps its previous
        // text.
        pFData = DataManager.Instance().GetForgeData(pData.iID);
        if (pFData != null)
        {
            m_pLabelInfo.text = DataManager.Instance().GetGameText("EquipmentUpgrade_Info_Text5");
        }
        else
        {
            pFData = DataManager.Instance().GetForgeUpgrade(pData);
            if (pFData != null)
                m_pLabelInfo.text = DataManager.Instance().GetGameText(pFData.InfoDesc);
        }
    }

    /// <summary>
    /// Binds widgets by child name, configures the grid, then shows the unfiltered list sorted by
    /// grade. When nothing qualifies, the item picture, the info label and the ChoiceButton are
    /// hidden so nothing can be chosen.
    /// </summary>
    public override void Create()
    {
        base.Create();
        // Without a parent object no widgets can be found, so the UI stays unbound.
        if (m_pParent == null) return;

        Transform[] pTransforms = m_pParent.GetComponentsInChildren<Transform>(true);

        for (int i = 0; i < pTransforms.Length; i++)
        {
            // Later matches overwrite earlier ones, so with duplicate names the last child found
            // wins; the panel and checkbox searches below work the same way.
            if (pTransforms[i].name == "Info") m_pObjectInfo = pTransforms[i].gameObject;
        }

        UIPanel[] pPanels = m_pParent.GetComponentsInChildren<UIPanel>(true);
        for (int i = 0; i < pPanels.Length; i++)
        {
            if (pPanels[i].name == "ListPanel") m_pPanelList = pPanels[i];
        }

        UICheckbox[] pCheckboxs = m_pParent.GetComponentsInChildren<UICheckbox>(true);

        for (int i = 0; i < pCheckboxs.Length; i++)
        {
            if (pCheckboxs[i].name == "SortAll") m_pSortAll = pCheckboxs[i];
            else if (pCheckboxs[i].name == "SortWeapon") m_pSortWeapon = pCheckboxs[i];
            else if (pCheckboxs[i].name == "SortSubWeapon") m_pSortSubWeapon = pCheckboxs[i];
            else if (pCheckboxs[i].name == "SortArmor") m_pSortArmor = pCheckboxs[i];
            else if (pCheckboxs[i].name == "SortAccessory") m_pSortAcc = pCheckboxs[i];
        }

        // Button index k maps to the button named ItemButton(k+1); OnClick relies on this order to
        // turn a clicked button back into a list index.
        if (m_pPanelList)
        {
            m_pDragPanel.Create(m_pPanelList.gameObject);
            m_pDragPanel.SettingIconCnt(6, "ItemCard");
            m_pDragPanel.SettingButtonCnt(6);
            m_pDragPanel.SettingButtonInfo(0,"ItemButton1");
            m_pDragPanel.SettingButtonInfo(1, "ItemButton2");
            m_pDragPanel.SettingButtonInfo(2, "ItemButton3");
            m_pDragPanel.SettingButtonInfo(3, "ItemButton4");
            m_pDragPanel.SettingButtonInfo(4, "ItemButton5");
            m_pDragPanel.SettingButtonInfo(5, "ItemButton6");
        }

        InitializeItemInfo();

        m_iSortType = SORT_GRADE;
        // Runs after InitializeItemInfo because SelectEquipSlot writes into the labels and sprites
        // bound there.
        RefreshEquip(0);

        if(m_pInfoEquipList.Count > 0)
            SelectEquipSlot(0);
        else
        {
            SetActive(m_pTextureDesc, false);
            SetActive(m_pLabelInfo, false);
            
            for (int i = 0; i < pTransforms.Length; i++)
            {
                if (pTransforms[i].name == "ChoiceButton") SetActive(pTransforms[i].gameObject, false);
            }
        }
    }

    /// <summary>
    /// The rank sprite and the item picture take the first matching child, while the enchant
    /// sprites and all labels take the last match. The label named ItemQuantityLabel receives the
    /// required level. TitleLabel gets its text at once and is not stored.
    /// </summary>
    private void InitializeItemInfo()
    {
        UISprite[] pSprites = null;
        pSprites = m_pParent.GetComponentsInChildren<UISprite>(true);
        for (int j = 0; j < pSprites.Length; j++)
        {
            if (pSprites[j].name == "BoxSprite")
            {
                m_pSpriteRank = pSprites[j];
                break;
            }
        }

        UITexture[] pTextures = null;
        pTextures = m_pParent.GetComponentsInChildren<UITexture>(true);
        for (int j = 0; j < pTextures.Length; j++)
        {
            if (pTextures[j].name == "ItemCard")
            {
                m_pTextureDesc = pTextures[j];
                break;
            }
        }

        pSprites = m_pParent.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < pSprites.Length; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (pSprites[i].name == "EnchantSlot" + (j + 1)) m_pSpriteExpand[j] = pSprites[i];
            }
        }

        UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);

        for (int i = 0; i < pLabels.Length; i++)
        {
            if (pLabels[i].name == "TitleLabel")
            {
                pLabels[i].text = DataManager.Instance().GetGameText("Forge_Upgrade_Select01");
            }
            else if (pLabels[i].name == "InfoLabel")
            {
                m_pLabelInfo = pLabels[i];
            }
            else if (pLabels[i].name == "NoticeLabel") m_pLabelNone = pLabels[i];
            else if (pLabels[i].name == "ItemNameLabel") m_pLabelName = pLabels[i];
            else if (pLabels[i].name == "ItemQuantityLabel") m_pLabelRequiredLevel = pLabels[i];
            else if (pLabels[i].name == "RequiredClassLabel") m_pLabelRequiredClass = pLabels[i];
            else if (pLabels[i].name == "EquipPartsLabel") m_pLabelEquipParts = pLabels[i];
            else if (pLabels[i].name == "SkillLabel1") //고정 추가옵션 - 스킬 설명
            {
                m_pLabelAccSkill = pLabels[i];
            }

            // These checks run apart from the else-if chain above, so StatLabel1 to 3 and
            // EnchantStatLabel1 to 3 fill their arrays by number.
            for (int j = 0; j < 3; j++)
            {
                if (pLabels[i].name == "StatLabel" + (j + 1)) m_pLabelStat[j] = pLabels[i];
                if (pLabels[i].name == "EnchantStatLabel" + (j + 1)) m_pLabelEnchantSlot[j] = pLabels[i];
            }
        }
    }

    /// <summary>
    /// Starts closing rather than closing at once. The forge UI is reactivated now, and Update
    /// removes this UI after five countdown frames. A second call while the countdown runs returns
    /// true and changes nothing.
    /// </summary>
    public override bool CloseUI()
    {
        if (m_iCloseCount > 0) return true;
        m_iCloseCount = 5;

        ForgeUI pForgeMain = UIManager.Instance().GetUI("ForgeUI") as ForgeUI;
        if (pForgeMain != null)
        {
            pForgeMain.SetActive(true);
        }
        return true;
    }

    /// <summary>
    /// Only a checkbox turning on triggers a refresh, mapping SortAll through SortAccessory onto
    /// filter values 0 to 4; turning one off is ignored.
    /// </summary>
    public override void OnActivate(GameObject gs)
    {
        if (gs.name == "SortAll" && m_pSortAll.isChecked) RefreshEquip(0);
        else if (gs.name == "SortWeapon" && m_pSortWeapon.isChecked) RefreshEquip(1);
        else if (gs.name == "SortSubWeapon" && m_pSortSubWeapon.isChecked) RefreshEquip(2);
        else if (gs.name == "SortArmor" && m_pSortArmor.isChecked) RefreshEquip(3);
        else if (gs.name == "SortAccessory" && m_pSortAcc.isChecked) RefreshEquip(4);
    }

    public override void OnRelease(GameObject gs)
    {
        m_bClearTexture = true;
        m_fWaitClearTime = Time.realtimeSinceStartup;
        base.OnRelease(gs);
    }

    public override void OnPress(GameObject gs)
    {
        m_bClearTexture = false;

        base.OnPress(gs);
    }


    /// <summary>
    /// The guards come first, so clicks are dropped while a tooltip is up, a send flag is set or
    /// closing has started, before any button is handled.
    /// </summary>
    public override void OnClick(GameObject gs)
    {
        m_bClearTexture = true;
        m_fWaitClearTime = Time.realtimeSinceStartup;

        if (gs == null) return;

        if (m_bSendServer) return;

        if (m_iCloseCount > 0) return;

        if (IsTip()) return;

        if (gs.name == "CloseButton")
            CloseUI();

        if (gs.name == "ChoiceButton")
        {
            ForgeUI pForgeMain = (ForgeUI)UIManager.Instance().GetUI("ForgeUI");
            // The chosen UID is passed back before closing. When nothing is selected (an empty
            // filter) nothing is passed back, and the forge keeps its choice.
            if (pForgeMain != null && m_iItemUID > 0)
            {
                pForgeMain.SelectEquipComplete(m_iItemUID);
            }

            CloseUI();
        }


        // Any other object is looked up in the grid; the row and button start at -1, and the click
        // is ignored unless the lookup sets both.
        int iButtonID = -1;

        int iPanelSlot = -1;
        m_pDragPanel.GetButtonByGO(gs, out iPanelSlot, out iButtonID);

        if (iButtonID == -1 || iPanelSlot == -1) return;

        PanelItemInfo pPIInfo = null;

        pPIInfo = m_pDragPanel.GetItem(iPanelSlot);

        UIButton pButton = null;
        // Finds the row's button whose name matches the reported button index; the selection
        // changes only when that button is the clicked object.
        if (pPIInfo != null)
        {
            for (int i = 0; i < pPIInfo.pButtons.Length; i++)
            {
                switch (iButtonID)
                {
                    case 0: { if (pPIInfo.pButtons[i].name == "ItemButton1") pButton = pPIInfo.pButtons[i]; } break;
                    case 1: { if (pPIInfo.pButtons[i].name == "ItemButton2") pButton = pPIInfo.pButtons[i]; } break;
                    case 2: { if (pPIInfo.pButtons[i].name == "ItemButton3") pButton = pPIInfo.pButtons[i]; } break;
                    case 3: { if (pPIInfo.pButtons[i].name == "ItemButton4") pButton = pPIInfo.pButtons[i]; } break;
                    case 4: { if (pPIInfo.pButtons[i].name == "ItemButton5") pButton = pPIInfo.pButtons[i]; } break;
                    case 5: { if (pPIInfo.pButtons[i].name == "ItemButton6") pButton = pPIInfo.pButtons[i]; } break;

                }
            }
        }

        if (pButton != null && pButton.name == gs.name)
        {
            // The list index is row × column count + button; with six columns, row 2 button 4
            // selects index 16.
            SelectEquipSlot((iPanelSlot * m_pDragPanel.GetCol()) + iButtonID);
        }
    }

    /// <summary>
    /// While closing, each call lowers the count. On reaching zero, this UI is removed, piece
    /// textures are cleared, unused assets are unloaded and false is returned without updating the
    /// grid. Otherwise the grid is updated and the selection highlight refreshed.
    /// </summary>
    public override bool Update()
    {
        if (m_iCloseCount > 0)
        {
            m_iCloseCount--;

            if (m_iCloseCount == 0)
            {
                UIManager.Instance().RemoveUI("ForgeEquipSelectUI");
                UIManager.Instance().ClearPieceTexture();
                Resources.UnloadUnusedAssets();
                return false;
            }
        }

        m_pDragPanel.Update(this, false);

        UpdateSelectIcon();

        return true;
    }

    /// <summary>
    /// Destroys the extra skill lines before the base release.
    /// </summary>
    public override void Release()
    {
        ReleasePlstLabel();
        Resources.UnloadUnusedAssets();
        base.Release();
    }

    /// <summary>
    /// Destroys each extra skill label's GameObject, then empties the list; an empty list does
    /// nothing, so this can run on every selection and on release.
    /// </summary>
    public void ReleasePlstLabel()
    {
        //기존속성 설명 
        if (m_plstLabelExpand0 != null && m_plstLabelExpand0.Count > 0)
        {
            for (int i = 0; i < m_plstLabelExpand0.Count; i++)
            {

                GameObject.Destroy(m_plstLabelExpand0[i].gameObject);
                m_plstLabelExpand0[i] = null;
            }
            m_plstLabelExpand0.Clear();
        }
    }
}
