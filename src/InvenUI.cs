/*
 * Runs the inventory screen, which has four tabs: upgrade materials, summon stones, equipment and
 * other items. Each tab's Refresh call rebuilds a backing list from the network manager's
 * inventory dictionaries and hands it to the six-column ListPanelInven grid for sorting and
 * layout. The material, summon and item tabs keep only entries that have a matching DataManager
 * record. Selecting a slot fills that tab's detail panel and the shared price panel, then caches
 * the item's ids, name, count, price and list index; button handlers, popup callbacks and
 * re-selection after a sort or server reply all read that cache. Create must run first: it finds
 * every widget by name, opens the material tab and selects slot 0. Update polls the order
 * checkboxes, runs a deferred close, unloads textures after idle time and redraws the selection
 * highlight every frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InvenUI : UIBase
{
    #region General Define
    /// <summary>
    /// Tab indices stored in m_iMenuIndex. GetFindSlot, UpdateSelectIcon, OnSell, OnItemUse,
    /// OnClick and the sort branches of OnActivate all switch on these values. MENU_ITEM is the tab
    /// backed by ItemEtcData, and its Select method is SelectEtcSlot.
    /// </summary>
    public const int MENU_MATERIAL = 0;
    public const int MENU_SUMMON = 1;
    public const int MENU_EQUIP = 2;
    public const int MENU_ITEM = 3;

    /// <summary>
    /// Sort codes kept in m_iSortType and forwarded to the ListPanelInven sort methods. OnActivate
    /// assigns them as the bare numbers 0, 1, 2, 3 and 5 rather than through these names, so those
    /// literals must stay in step if any value here changes.
    /// </summary>
    public const int SORT_LEVEL = 0;
    public const int SORT_PART = 1;
    public const int SORT_GRADE = 2;
    public const int SORT_NUMBER = 3;
    public const int SORT_TUTORIAL = 4;
    public const int SORT_EXP = 5;
    #endregion

    #region UI Component List
    /// <summary>
    /// Badge object and its count label inside the equipment tab checkbox, found in Create.
    /// CheckEquipNumber shows the badge with an "owned/max" text when owned equipment exceeds the
    /// VIP equipment limit.
    /// </summary>
    private GameObject m_pObjectOverEquip = null;
    private UILabel m_pLabelOverEquip = null;
    
    /// <summary>
    /// Panels found by GameObject name in Create. Material, Summon, Equip and Etc are the per-tab
    /// detail panels, and each Refresh call leaves exactly one of them active. Info holds the price
    /// widgets that every tab uses. The three sort panels hold each tab's sort checkboxes and
    /// bulk-action buttons.
    /// </summary>
    private Transform m_pPanelList = null;
    private Transform m_pPanelMaterial = null;
    private Transform m_pPanelSummon = null;
    private Transform m_pPanelEquip = null;
    private Transform m_pPanelEtc = null;
    private Transform m_pPanelInfo = null;
    private Transform m_pPanelSortSource = null;
    private Transform m_pPanelSortEquip = null;
    private Transform m_pPanelSortItem = null;

    /// <summary>
    /// Tab checkboxes found under the whole parent. OnActivate receives their GameObject names
    /// (SortSource, SortSummon, SortEquip, SortItem) and switches tabs from those names. The NewImg
    /// badges and the over-equip badge are looked up inside them.
    /// </summary>
    private UICheckbox m_pCheckMaterial = null;
    private UICheckbox m_pCheckEtc = null;
    private UICheckbox m_pCheckSummon = null;
    private UICheckbox m_pCheckEquip = null;

    /// <summary>
    /// Sort checkboxes of the material sort panel. The Number, Grade and Exp boxes pick the sort
    /// type when the tab is entered. The Sort box is the ascending/descending toggle that Update
    /// polls every frame.
    /// </summary>
    private UICheckbox m_pCheckMaterialNumber = null;
    private UICheckbox m_pCheckMaterialGrade = null;
    private UICheckbox m_pCheckMaterialSort = null;
    private UICheckbox m_pCheckMaterialExp = null;

    /// <summary>
    /// Sort checkboxes of the equipment sort panel. The Part and Grade boxes choose the sort type
    /// on tab entry, and the Sort box is the order toggle polled by Update.
    /// </summary>
    private UICheckbox m_pCheckEquipPart = null;
    private UICheckbox m_pCheckEquipGrade = null;
    private UICheckbox m_pCheckEquipSort = null;

    /// <summary>
    /// Sort checkboxes of the other-item sort panel, used the same way as the material ones.
    /// </summary>
    private UICheckbox m_pCheckItemNumber = null;
    private UICheckbox m_pCheckItemGrade = null;
    private UICheckbox m_pCheckItemSort = null;

    /// <summary>
    /// The ItemCard texture of the detail panel that was selected last. Each Select method looks it
    /// up again, loads the item icon into it, and the SellButton handler passes it to InvenSellUI.
    /// </summary>
    private UITexture m_pTextureDesc;

    private GameObject m_pObjectSelect = null;
    
    /// <summary>
    /// Icon texture loaded by path from the item's icon id. It is only applied to m_pTextureDesc
    /// when both are non-null.
    /// </summary>
    private UITextureInfo m_pTextureInfoDesc;

    /// <summary>
    /// Price box widgets of the info panel, cached in Create. Every Refresh hides them when its
    /// list is empty and shows them otherwise, so no price is shown for an empty tab.
    /// </summary>
    private UISprite m_pSprite_Info_PriceBox = null;
	private UISprite m_pSprite_Info_PaymentImg = null;
	private UILabel m_pLabel_Info_PriceLabel = null;
	private UILabel m_pLabel_Info_Label = null;

    /// <summary>
    /// ListNoneLabel. Each Refresh sets a tab-specific game text on it and shows it only when the
    /// rebuilt list has no entries.
    /// </summary>
    private UILabel m_pLabelNone = null;
    
    /// <summary>
    /// Text label of EnhanceButton, cached the first time SelectEquipSlot meets the button and kept
    /// afterwards. Its text switches between Equip_Promote and Enhance following m_bItemForgeLevel.
    /// </summary>
    private UILabel m_pLabel_EquipEnhance;

    /// <summary>
    /// Bulk-action buttons found in Create. Equipment has both break-all and sell-all buttons; the
    /// material sort panel has only sell-all. Their clicks are handled by name in OnClick.
    /// </summary>
    private UIButton m_pButtonEquipBreakAll = null;
    private UIButton m_pButtonEquipSellAll = null;
    private UIButton m_pButtonUpgradeSellAll = null;
    
    /// <summary>
    /// NewImg sprites under each tab checkbox. The Check*New methods show one as soon as any entry
    /// of that tab is not confirmed by DataManager's held-item record.
    /// </summary>
    private UISprite m_pSpriteUpgradeNew = null;
    private UISprite m_pSpriteSummonNew = null;
    private UISprite m_pSpriteEquipNew = null;
    private UISprite m_pSpriteEtcNew = null;
    #endregion

    /// <summary>
    /// Scrolling grid whose rows each hold six buttons (configured in Create). A flat list index
    /// maps to row index/6 and column index%6, a layout that RefreshSummon, UpdateSelectIcon,
    /// OnClick and the tutorial lookups all depend on.
    /// </summary>
    public ListPanelInven m_pDragPanel = new ListPanelInven();

    #region Member variable
    /// <summary>
    /// Extra label objects created by SettingLabelLines for an accessory's skill text.
    /// SelectEquipSlot destroys them before building new ones, and Release does the same, so lines
    /// do not pile up across selections.
    /// </summary>
    private List<UILabel> m_plstLabelExpand0 = new List<UILabel>();
    
    /// <summary>
    /// Current tab and sort code. OnActivate changes both, and every Refresh call reads the sort
    /// code when it sorts.
    /// </summary>
    private int m_iMenuIndex = 0;
    private int m_iSortType = 0;

    /// <summary>
    /// Snapshot of the selected item, written at the end of each successful Select call. m_iItemUID
    /// and m_iItemRare are written only by SelectEquipSlot, so after selecting a non-equipment item
    /// they still hold the last equipment's values. m_iSelectSlot is written right after clamping,
    /// before the data check that may return early; m_iItemIndex is written only on success.
    /// </summary>
    private int m_iItemTID;
    private int m_iItemUID;
    private int m_iItemIndex;
    private int m_iItemRare;
    private int m_iItemNumber;
    private int m_iItemPrice;
    private int m_iSelectSlot;

    private string m_sItemName;

    /// <summary>
    /// Backing lists for the grid. m_pInfoMaterialList is shared by the material, summon and item
    /// tabs and holds whatever the last of their Refresh calls put there. m_pDataSummonList and
    /// m_pDataEtcList are filled in the same loop as it, so index i in both lists refers to the
    /// same inventory entry.
    /// </summary>
    protected List<JCItemMaterial> m_pInfoMaterialList = new List<JCItemMaterial>();
    protected List<JCItemEquip> m_pInfoEquipList = new List<JCItemEquip>();
    protected List<CharacterData> m_pDataSummonList = new List<CharacterData>();
    protected List<ItemEtcData> m_pDataEtcList = new List<ItemEtcData>();

    /// <summary>
    /// Last seen state of each tab's order checkbox. Update compares these with the checkboxes
    /// every frame and re-sorts on a mismatch. They start true, and each Refresh passes the negated
    /// flag to the sort call.
    /// </summary>
    private bool m_bMaterialMenuOrder = true;
    private bool m_bEquipMenuOrder = true;
    private bool m_bItemMenuOrder = true;

    /// <summary>
    /// m_bFirstEquip lets the first SortLevel activation only set the sort type and return, without
    /// rebuilding the equipment list.
    /// </summary>
    protected bool m_bFirstMaterial = true;
    protected bool m_bFirstEquip = true;

    /// <summary>
    /// Set by the tutorial lookup methods on their first run, together with the clipped panel's
    /// local Y and clip-range Y captured at that moment. Later calls keep the values saved the
    /// first time.
    /// </summary>
    protected bool m_bDragPanelScrollMode = false;

    protected float m_bSaveDragPanelPosY = 0;
    protected float m_bSaveDragClipPosY = 0;

    /// <summary>
    /// Frame countdown for the deferred close. CloseUI sets it to 5, OnClick ignores input while it
    /// is positive, and Update removes this UI on the frame it reaches 0.
    /// </summary>
    protected int m_iCloseCount = 0;

    /// <summary>
    /// While true, OnClick ignores every click. OnSell, OnItemUse and OnUpgrade clear it when the
    /// server reply arrives, whether or not it reports an error.
    /// </summary>
    private bool m_bSendServer = false;

    /// <summary>
    /// Idle-unload timer. OnClick and OnRelease set the flag and stamp the real time, and OnPress
    /// clears the flag. Update unloads textures once more than three seconds pass without a new
    /// press.
    /// </summary>
    public float m_fWaitClearTime = 0;
    public bool m_bClearTexture = false;

    /// <summary>
    /// True when the selected equipment is at or above its maximum upgrade level and forge data
    /// exists for it. EnhanceButton then opens ForgeUI instead of the enhance screens.
    /// </summary>
    private bool m_bItemForgeLevel = false;

    /// <summary>
    /// Copy of the selection taken when SellButton is clicked. It is held until InvelSelUI_Callback
    /// passes it to the InvenSellUI that UIManager adds.
    /// </summary>
    private int InvelSelUI_iMenuIndex;
    private int InvelSelUI_iID;
    private string InvelSelUI_sName;
    private int InvelSelUI_iRare;
    private int InvelSelUI_iNumber;
    private int InvelSelUI_iSellPrice;
    private UITexture InvelSelUI_pTexture;
    #endregion

    public int GetMenuIndex()
    {
        return m_iMenuIndex;
    }

    public int GetSelectItemTID()
    {
        return m_iItemTID;
    }

    public int GetSelectItemUID()
    {
        return m_iItemUID;
    }

    /// <summary>
    /// Returns the slot clamped by the most recent Select call, even when that call stopped early
    /// because the item data was missing.
    /// </summary>
    public int GetSelectItemSlot()
    {
        return m_iSelectSlot;
    }


    /// <summary>
    /// Maps an id back to its position in the current tab's list, so the same item can be
    /// re-selected after a re-sort. Equipment is matched by UID, materials and other items by TID,
    /// and the first match wins. For example, equipment UIDs [50, 12, 7] with iID 12 give 1.
    /// </summary>
    public int GetFindSlot(int iID)
    {
        if (m_iMenuIndex == MENU_EQUIP)
        {
            for (int i = 0; i < m_pInfoEquipList.Count; i++)
            {
                if (m_pInfoEquipList[i].m_UID == iID)
                {
                    return i;
                }
            }
        }
        else if (m_iMenuIndex == MENU_MATERIAL)
        {
            for (int i = 0; i < m_pInfoMaterialList.Count; i++)
            {
                if (m_pInfoMaterialList[i].m_TID == iID)
                {
                    return i;
                }
            }
        }
        else if (m_iMenuIndex == MENU_ITEM)
        {
            for (int i = 0; i < m_pDataEtcList.Count; i++)
            {
                if (m_pDataEtcList[i].iID == iID)
                {
                    return i;
                }
            }
        }

        // The summon tab and ids that are not found both end here. The Select methods treat the -1
        // as a request to hide their detail panel.
        return -1;
    }

	// 장비 메뉴 클릭
	public void GoEquipMenu()
	{
		// Only the checkbox states change here. No list or panel is rebuilt; that happens in
		// OnActivate's SortEquip branch when it is called for this checkbox.
		m_pCheckEquip.isChecked = true;
		m_pCheckMaterial.isChecked = false;
		m_pCheckEtc.isChecked = false;
		m_pCheckSummon.isChecked = false;
	}

	/// <summary>
	/// Rebuilds the upgrade-material tab. It keeps only dictionary entries that have upgrade
	/// requirement data, sets the empty label, lets the grid sort and lay out the list, and shows
	/// the price box only when entries exist.
	/// </summary>
	public void RefreshMaterial(bool bReposition = true)
    {
        SetActive(m_pPanelMaterial, true);
        SetActive(m_pPanelSummon, false);
        SetActive(m_pPanelEquip, false);
        SetActive(m_pPanelEtc, false);

        Dictionary<int, JCItemMaterial> pDic = JCNetworkManager.Instance.GetItemMaterialDic();
        
        // The shared list is cleared here, so any summon or item data left in it from the last tab
        // is dropped.
        m_pInfoMaterialList.Clear();

        foreach (JCItemMaterial item in pDic.Values)
        {
            ItemUpgradeRequirementData pReqData = DataManager.Instance().GetItemUpgradeRequirementData(item.m_TID);
            if (pReqData != null)
            {
                m_pInfoMaterialList.Add(item);
            }
        }

        if (m_pInfoMaterialList.Count == 0)
        {
			m_pLabelNone.text = DataManager.Instance().GetGameText("InvenNoneUpgradeItem");
            SetActive(m_pLabelNone, true);
        }
        else
        {
            SetActive(m_pLabelNone, false);
        }

        // The list goes in by ref together with the current sort code and the inverted order flag.
        // bReposition is forwarded so that callers can ask the grid not to reposition.
        m_pDragPanel.SortMaterialItem(ref m_pInfoMaterialList, null, m_iSortType, bReposition, !m_bMaterialMenuOrder);

        if (m_pInfoMaterialList.Count == 0)
        {
            SetActive(m_pSprite_Info_PriceBox, false);
            SetActive(m_pSprite_Info_PaymentImg, false);
            SetActive(m_pLabel_Info_PriceLabel, false);
            SetActive(m_pLabel_Info_Label, false);
        }
        else
        {
            SetActive(m_pSprite_Info_PriceBox, true);
            SetActive(m_pSprite_Info_PaymentImg, true);
            SetActive(m_pLabel_Info_PriceLabel, true);
            SetActive(m_pLabel_Info_Label, true);
        }
    }

    /// <summary>
    /// Builds the summon tab from material entries that have CharacterData, adding to the two lists
    /// together so their indices stay aligned. It fills the grid cell by cell instead of calling a
    /// sort method, so this tab has no sort order of its own.
    /// </summary>
    public void RefreshSummon(bool bReposition = true)
    {
        SetActive(m_pPanelMaterial, false);
        SetActive(m_pPanelSummon, true);
        SetActive(m_pPanelEquip, false);
        SetActive(m_pPanelEtc, false);

        Dictionary<int, JCItemMaterial> pDic = JCNetworkManager.Instance.GetItemMaterialDic();

        // Both lists are cleared together. A leftover entry in either one would shift every index
        // and pair the wrong stone with the wrong character.
        m_pInfoMaterialList.Clear();
        m_pDataSummonList.Clear();

        foreach (JCItemMaterial item in pDic.Values)
        {
            CharacterData pCharData = DataManager.Instance().GetCharacterData(item.m_TID);
            if (pCharData != null)
            {
                m_pInfoMaterialList.Add(item);
                m_pDataSummonList.Add(pCharData);
            }
        }

        if (m_pInfoMaterialList.Count == 0)
        {
            m_pLabelNone.text = DataManager.Instance().GetGameText("InvenNoneSummonItem");
            SetActive(m_pLabelNone, true);
        }
        else
        {
            SetActive(m_pLabelNone, false);
        }

        // The grid is told the entry count before icons are placed. The loops below then walk the
        // rows it reports.
        m_pDragPanel.ResetUICount(m_pInfoMaterialList.Count, false);

        for (int i = 0; i < m_pDragPanel.GetPanelCount(); i++)
        {
            for (int j = 0; j < 6; j++)
            {
                // Row i, column j holds entry i*6+j. With 8 stones, row 1 columns 0 and 1 get
                // entries 6 and 7, and columns 2 to 5 (indices 8 to 11) fail the bounds check and
                // are left alone.
                int iSelectIndex = i * 6 + j;
                if (iSelectIndex < m_pInfoMaterialList.Count)
                {
                    JCItemMaterial pMaterial = m_pInfoMaterialList[iSelectIndex];
                    CharacterData pChar = m_pDataSummonList[iSelectIndex];

                    if (pMaterial != null && pChar != null)
                    {
                        m_pDragPanel.SetIcon(i, j, pChar.iID, 0, 0, 0, pMaterial.m_Count);
                        m_pDragPanel.SetInfo(i, j, pMaterial.m_TID, pMaterial.m_Count);
                    }
                }
            }
        }

        // Refresh runs after every icon and info is set, so the grid draws the full row data at
        // once.
        m_pDragPanel.Refresh(bReposition);

        if (m_pInfoMaterialList.Count == 0)
        {
            SetActive(m_pSprite_Info_PriceBox, false);
            SetActive(m_pSprite_Info_PaymentImg, false);
            SetActive(m_pLabel_Info_PriceLabel, false);
            SetActive(m_pLabel_Info_Label, false);
        }
        else
        {
            SetActive(m_pSprite_Info_PriceBox, true);
            SetActive(m_pSprite_Info_PaymentImg, true);
            SetActive(m_pLabel_Info_PriceLabel, true);
            SetActive(m_pLabel_Info_Label, true);
        }
    }

    /// <summary>
    /// Rebuilds the equipment tab from the equipment dictionary, skipping only null values. The
    /// over-equip badge is updated first.
    /// </summary>
    public void RefreshEquip(bool bReposition = true)
    {
        CheckEquipNumber();

        SetActive(m_pPanelMaterial, false);
        SetActive(m_pPanelSummon, false);
        SetActive(m_pPanelEquip, true);
        SetActive(m_pPanelEtc, false);

        m_pInfoEquipList.Clear();

        Dictionary<int, JCItemEquip> pDic = JCNetworkManager.Instance.GetEquipItemMaterialDic();

        foreach (JCItemEquip item in pDic.Values)
        {
            if (item != null)
            {
                ItemEquipData pData = DataManager.Instance().GetItemEquipData(item.m_TID);
                m_pInfoEquipList.Add(item);
            }
        }

        if (m_pInfoEquipList.Count == 0)
        {
            m_pLabelNone.text = DataManager.Instance().GetGameText("InvenNoneEquipItem");
            SetActive(m_pLabelNone, true);
        }
        else
        {
            SetActive(m_pLabelNone, false);
        }

        // Sorted with the equipment tab's own order flag. The list is passed without ref.
        m_pDragPanel.SortEquipItem(m_pInfoEquipList, null, m_iSortType, bReposition, !m_bEquipMenuOrder);

        if (m_pInfoEquipList.Count == 0)
        {
            SetActive(m_pSprite_Info_PriceBox, false);
            SetActive(m_pSprite_Info_PaymentImg, false);
            SetActive(m_pLabel_Info_PriceLabel, false);
            SetActive(m_pLabel_Info_Label, false);
        }
        else
        {
            SetActive(m_pSprite_Info_PriceBox, true);
            SetActive(m_pSprite_Info_PaymentImg, true);
            SetActive(m_pLabel_Info_PriceLabel, true);
            SetActive(m_pLabel_Info_Label, true);
        }
    }

    /// <summary>
    /// Tutorial variant of RefreshEquip. It forces the equipment tab and its sort panel visible and
    /// sets m_iMenuIndex without touching the tab checkboxes. Layout goes through
    /// SortEquipItemTutorial, which gets neither the sort code nor the order flag.
    /// </summary>
    public void RefreshEquipTutorial(bool bReposition = true)
    {
        m_iMenuIndex = MENU_EQUIP;

        m_pPanelSortSource.gameObject.SetActive(false);
        m_pPanelSortEquip.gameObject.SetActive(true);
        m_pPanelSortItem.gameObject.SetActive(false);

        CheckEquipNumber();

        SetActive(m_pPanelMaterial, false);
        SetActive(m_pPanelSummon, false);
        SetActive(m_pPanelEquip, true);
        SetActive(m_pPanelEtc, false);

        m_pInfoEquipList.Clear();

        Dictionary<int, JCItemEquip> pDic = JCNetworkManager.Instance.GetEquipItemMaterialDic();

        foreach (JCItemEquip item in pDic.Values)
        {
            ItemEquipData pData = DataManager.Instance().GetItemEquipData(item.m_TID);
            m_pInfoEquipList.Add(item);
        }

        if (m_pInfoEquipList.Count == 0)
        {
            m_pLabelNone.text = DataManager.Instance().GetGameText("InvenNoneEquipItem");
            SetActive(m_pLabelNone, true);
        }
        else
        {
            SetActive(m_pLabelNone, false);
        }

		m_pDragPanel.SortEquipItemTutorial(m_pInfoEquipList, null, bReposition);

		if (m_pInfoEquipList.Count == 0)
        {
            SetActive(m_pSprite_Info_PriceBox, false);
            SetActive(m_pSprite_Info_PaymentImg, false);
            SetActive(m_pLabel_Info_PriceLabel, false);
            SetActive(m_pLabel_Info_Label, false);
        }
        else
        {
            SetActive(m_pSprite_Info_PriceBox, true);
            SetActive(m_pSprite_Info_PaymentImg, true);
            SetActive(m_pLabel_Info_PriceLabel, true);
            SetActive(m_pLabel_Info_Label, true);
        }
    }

    /// <summary>
    /// Other-item tab. It keeps material entries that have ItemEtcData, index-aligned with
    /// m_pDataEtcList, and passes both lists to SortEtcItem so the sort can use the table data.
    /// </summary>
    public void RefreshItem(bool bReposition = true)
    {
        SetActive(m_pPanelMaterial, false);
        SetActive(m_pPanelSummon, false);
        SetActive(m_pPanelEquip, false);
        SetActive(m_pPanelEtc, true);

        Dictionary<int, JCItemMaterial> pDic = JCNetworkManager.Instance.GetItemMaterialDic();

        m_pInfoMaterialList.Clear();
        m_pDataEtcList.Clear();

        foreach (JCItemMaterial item in pDic.Values)
        {
            ItemEtcData pData = DataManager.Instance().GetItemEtcData(item.m_TID);
            if (pData != null)
            {
                m_pInfoMaterialList.Add(item);
                m_pDataEtcList.Add(pData);
            }
        }

        if (m_pInfoMaterialList.Count == 0)
        {
            m_pLabelNone.text = DataManager.Instance().GetGameText("InvenNoneUseItem");
            SetActive(m_pLabelNone, true);
        }
        else
        {
            SetActive(m_pLabelNone, false);
        }

        m_pDragPanel.SortEtcItem(m_pInfoMaterialList, m_pDataEtcList, m_iSortType, bReposition, !m_bItemMenuOrder);

        if (m_pInfoMaterialList.Count == 0)
        {
            SetActive(m_pSprite_Info_PriceBox, false);
            SetActive(m_pSprite_Info_PaymentImg, false);
            SetActive(m_pLabel_Info_PriceLabel, false);
            SetActive(m_pLabel_Info_Label, false);
        }
        else
        {
            SetActive(m_pSprite_Info_PriceBox, true);
            SetActive(m_pSprite_Info_PaymentImg, true);
            SetActive(m_pLabel_Info_PriceLabel, true);
            SetActive(m_pLabel_Info_Label, true);
        }
    }

    /// <summary>
    /// Runs every frame from Update. It turns on the highlight sprite inside the selected grid
    /// button, choosing the sprite name by tab. For example, index 14 means row 2 (14/6) and button
    /// 2 (14%6). It never switches a highlight off.
    /// </summary>
    private void UpdateSelectIcon()
    {
        // Keeps the division and modulo below from addressing a negative row or button.
        if (m_iItemIndex < 0)
        {
            return;
        }

        PanelItemInfo pItem = m_pDragPanel.GetItem(m_iItemIndex / 6);

        if (pItem != null && pItem.pPanelRootObj != null)
        {
            // Passing true includes inactive children. Without it the hidden highlight sprite
            // would never be found and so could not be switched on.
            UISprite[] components = pItem.pButtons[m_iItemIndex % 6].gameObject.GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < components.Length; i++)
            {
                switch (m_iMenuIndex)
                {
                    case MENU_MATERIAL:
                        {
                            if (components[i].name == "SourceSelectSprite")
                            {
                                SetActive(components[i], true);
                            }
                        }
                        break;
                    case MENU_SUMMON:
                        {
                            if (components[i].name == "HeroStoneSelectSprite")
                            {
                                SetActive(components[i], true);
                            }
                        }
                        break;
                    case MENU_EQUIP:
                        {
                            if (components[i].name == "EquipSelectSprite")
                            {
                                SetActive(components[i], true);
                            }
                        }
                        break;
                    // The item tab reuses the material tab's highlight sprite name.
                    case MENU_ITEM:
                        {
                            if (components[i].name == "SourceSelectSprite")
                            {
                                SetActive(components[i], true);
                            }
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Shows one upgrade material. A negative slot or an empty list hides the panel. A slot past
    /// the end is clamped to the last entry, so re-selecting after the last item was sold lands on
    /// the new last one: with 5 entries left, slot 5 becomes 4. It then fills the texts and stat
    /// rows, finds the card and icon objects, writes the price and caches the selection.
    /// </summary>
    public void SelectMaterialSlot(int pSlot)
    {
        if (pSlot < 0 || m_pInfoMaterialList.Count == 0)
        {
            SetActive(m_pPanelMaterial, false);
            return;
        }

        if (pSlot >= m_pInfoMaterialList.Count)
        {
            pSlot = m_pInfoMaterialList.Count - 1;
        }

        m_iSelectSlot = pSlot;

        SetActive(m_pPanelMaterial, true);
        SetActive(m_pPanelInfo, true);

        Transform[] icons;
        UILabel[] labels;
        UITexture[] textures;

        JCItemMaterial pMaterial = m_pInfoMaterialList[pSlot];
        ItemUpgradeRequirementData pData = DataManager.Instance().GetItemUpgradeRequirementData(pMaterial.m_TID);
        // If this returns, m_iSelectSlot has already been updated but the rest of the cached
        // selection has not.
        if (pMaterial == null || pData == null)
        {
            return;
        }

        
        // Rows 5 and 6 are hidden outright here. The next loop decides rows 1 to 4 and hides row 5
        // again.
        labels = m_pPanelMaterial.gameObject.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i].name == "ItemNameLabel")
            {
                labels[i].text = pData.GetItemColorName();
            }
            else if (labels[i].name == "ItemQuantityLabel")
            {
                labels[i].text = DataManager.Instance().GetGameText("ItemNumber") + " : " + pMaterial.m_Count;
            }
            else if (labels[i].name == "ItemDescriptionLabel")
            {
                labels[i].text = pData.pItemDescription;
            }
            else if (labels[i].name == "SLabel5")
            {
                SetActive(labels[i], false);
            }
            else if (labels[i].name == "SLabel6")
            {
                SetActive(labels[i], false);
            }
            else if (labels[i].name == "StatLabel5")
            {
                SetActive(labels[i], false);
            }
            else if (labels[i].name == "StatLabel6")
            {
                SetActive(labels[i], false);
            }
        }

        // For each label, j walks rows 1 to 5. Row 5 (j = 4) is always hidden. Rows 1 to 4 show a
        // stat only when both the type and the base value at index j are non-zero. For example, a
        // stat type set at index 2 with base value 0 hides both SLabel3 and StatLabel3.
        for (int i = 0; i < labels.Length; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                if (j >= 4)
                {
                    if (labels[i].name == "SLabel" + (j + 1))
                    {
                        // The activeSelf checks only skip SetActive calls that would not change
                        // anything.
                        if (labels[i].gameObject.activeSelf)
                        {
                            SetActive(labels[i], false);
                        }
                    }
                    else if (labels[i].name == "StatLabel" + (j + 1))
                    {
                        if (labels[i].gameObject.activeSelf)
                        {
                            SetActive(labels[i], false);
                        }
                    }
                }
                else
                {
                    if (labels[i].name == "SLabel" + (j + 1))
                    {
                        if (pData.iStatType[j] == 0 || pData.iStatBaseValue[j] == 0)
                        {
                            if (labels[i].gameObject.activeSelf)
                            {
                                SetActive(labels[i], false);
                            }
                        }
                        else
                        {
                            labels[i].text = DataManager.Instance().GetStatString(pData.iStatType[j]);

                            if (!labels[i].gameObject.activeSelf)
                            {
                                SetActive(labels[i], true);
                            }
                        }
                    }
                    else if (labels[i].name == "StatLabel" + (j + 1))
                    {
                        if (pData.iStatType[j] == 0 || pData.iStatBaseValue[j] == 0)
                        {
                            if (labels[i].gameObject.activeSelf)
                            {
                                SetActive(labels[i], false);
                            }
                        }
                        else
                        {
                            // The value row reads "stat name +value", while the matching SLabel
                            // row holds only the stat name.
                            labels[i].text = DataManager.Instance().GetStatString(pData.iStatType[j]) + " +" + pData.iStatBaseValue[j];

                            if (!labels[i].gameObject.activeSelf)
                            {
                                SetActive(labels[i], true);
                            }
                        }
                    }
                }
            }
        }

        // The ItemCard texture is kept for the sell flow. If several are found, the last one wins.
        textures = m_pPanelMaterial.gameObject.GetComponentsInChildren<UITexture>(true);
        for (int i = 0; i < textures.Length; i++)
        {
            if (textures[i].name == "ItemCard")
            {
                m_pTextureDesc = textures[i];
            }
        }

        // The ItemIcon object becomes m_pObjectSelect, the target of the icon and tooltip setup
        // below.
        icons = m_pPanelMaterial.gameObject.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < icons.Length; i++)
        {
            if (icons[i].name == "ItemIcon")
            {
                m_pObjectSelect = icons[i].gameObject;
            }
        }
        labels = m_pPanelInfo.gameObject.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i].name == "PriceLabel")
            {
                // The price comes from the requirement data's iMoney, and the same value is cached
                // as m_iItemPrice.
                labels[i].text = string.Empty + pData.iMoney;
            }
        }

        // The grade icon index is taken from the requirement data's grade. The tooltip is attached
        // to the same object.
        SetIconUI(pMaterial.m_TID, m_pObjectSelect, 0, DataManager.Instance().GetGradeIconIndex(pData.iGrade));
        SetIconTip(pMaterial.m_TID, m_pObjectSelect);

        // The cache is written only after the panel is filled. m_iItemUID and m_iItemRare are left
        // untouched here.
        m_iItemTID = pMaterial.m_TID;
        m_iItemIndex = pSlot;
        m_sItemName = pData.GetItemColorName();
        m_iItemNumber = pMaterial.m_Count;
        m_iItemPrice = pData.iMoney;

        labels = m_pPanelMaterial.gameObject.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i].name == "ItemDescriptionLabel")
            {
                labels[i].lineWidth = 400;
            }
        }
        // The grid is given the flat index. UpdateSelectIcon reads the same m_iItemIndex every
        // frame to draw the highlight.
        m_pDragPanel.SetSelectSlot(m_iItemIndex);
    }
    /// <summary>
    /// Shows one summon stone, with the same hide and clamp rules as SelectMaterialSlot, using the
    /// index-aligned CharacterData. The sell button and the whole price area are hidden. The card
    /// texture is loaded from the character's icon id padded to four digits, so icon id 37 loads
    /// charitem/icon_0037. m_iItemPrice is not written.
    /// </summary>
    public void SelectSummonSlot(int pSlot)
    {
        if (pSlot < 0 || m_pInfoMaterialList.Count == 0)
        {
            SetActive(m_pPanelSummon, false);
            return;
        }

        if (pSlot >= m_pInfoMaterialList.Count)
        {
            pSlot = m_pInfoMaterialList.Count - 1;
        }

        m_iSelectSlot = pSlot;

        SetActive(m_pPanelSummon, true);
        SetActive(m_pPanelInfo, true);

        Transform[] icons;
        UILabel[] labels;
        UIButton[] buttons;
        UITexture[] textures;

        JCItemMaterial pMaterial = m_pInfoMaterialList[pSlot];
        CharacterData pData = m_pDataSummonList[pSlot];
        if (pMaterial == null || pData == null)
        {
            return;
        }

        labels = m_pPanelSummon.gameObject.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i].name == "ItemNameLabel")
            {
                labels[i].text = pData.GetItemColorName();
            }
            else if (labels[i].name == "ItemQuantityLabel")
            {
                labels[i].text = DataManager.Instance().GetGameText("ItemNumber") + " : " + pMaterial.m_Count;
            }
            else if (labels[i].name == "ItemDescriptionLabel")
            {
                labels[i].text = pData.pItemDescription;
            }
        }

        buttons = m_pPanelSummon.gameObject.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].name == "SellButton")
            {
                SetActive(buttons[i].gameObject, false);
            }
        }

        textures = m_pPanelSummon.gameObject.GetComponentsInChildren<UITexture>(true);
        for (int i = 0; i < textures.Length; i++)
        {
            if (textures[i].name == "ItemCard")
            {
                m_pTextureDesc = textures[i];
            }
        }

        // Matching by Transform name covers sprites and labels alike, so one pass hides the four
        // price widgets.
        icons = m_pPanelInfo.gameObject.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < icons.Length; i++)
        {
            if (icons[i].name == "PriceBoxSprite")
            {
                SetActive(icons[i].gameObject, false);
            }
            else if (icons[i].name == "PaymentImg")
            {
                SetActive(icons[i].gameObject, false);
            }
            else if (icons[i].name == "PriceLabel")
            {
                SetActive(icons[i].gameObject, false);
            }
            else if (icons[i].name == "Label")
            {
                SetActive(icons[i].gameObject, false);
            }
        }

        // The path is built from the folder prefix and the four-digit padded icon id. If the
        // texture or the card is missing, the card keeps its previous image.
        m_pTextureInfoDesc = UIManager.Instance().GetUITex("charitem/icon_" + string.Format("{0:0000}", pData.iIconID));

        if (m_pTextureInfoDesc != null && m_pTextureDesc != null)
        {
            m_pTextureDesc.SetCustomTexture(m_pTextureInfoDesc);
        }

        m_iItemTID = pMaterial.m_TID;
        m_iItemIndex = pSlot;
        m_sItemName = pData.GetItemColorName();
        m_iItemNumber = pMaterial.m_Count;

        labels = m_pPanelSummon.gameObject.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i].name == "ItemDescriptionLabel")
            {
                labels[i].lineWidth = 400;
            }
        }
        m_pDragPanel.SetSelectSlot(m_iItemIndex);
    }


    /// <summary>
    /// Fills the equipment detail panel and caches the selection, including UID and rarity, for the
    /// button handlers. Labels are collected first so that the enchant and skill label references
    /// exist before the option sections use them. Old skill lines are destroyed before new ones are
    /// built, and RefreshUIPanels runs last. Hide and clamp rules match the other Select methods.
    /// </summary>
    public void SelectEquipSlot(int iSlot)
    {
        UILabel[] aLabel;
        UISprite[] aSprite;
        UITexture[] aTexture;
        UIButton[] aButton;

        // Filled by name in the label and sprite loops below. Index 0 to 2 matches
        // EnchantStatLabel1 to 3 and EnchantSlot1 to 3.
        UILabel[] pEnchantLabel = new UILabel[3];
        UISprite[] pEnchantSlot = new UISprite[3];

        UILabel pSkillLabel = null;

        if (iSlot < 0 || m_pInfoEquipList.Count == 0)
        {
            SetActive(m_pPanelEquip, false);
            return;
        }

        if (iSlot >= m_pInfoEquipList.Count)
        {
            iSlot = m_pInfoEquipList.Count - 1;
        }

        m_iSelectSlot = iSlot;

        // Activation is skipped when the panel is already active, because this runs again on every
        // sort change and server reply.
        if (!m_pPanelEquip.gameObject.activeSelf)
        {
            SetActive(m_pPanelEquip, true);
        }

        if (!m_pPanelInfo.gameObject.activeSelf)
        {
            SetActive(m_pPanelInfo, true);
        }

        JCItemEquip pEquip = m_pInfoEquipList[iSlot];
        ItemEquipData pData = DataManager.Instance().GetItemEquipData(pEquip.m_TID);

        if (pEquip == null || pData == null)
        {
            return;
        }

        // 장비아이템 업그레이드 레벨 체크
        if (pEquip.m_Level >= pData.iUpgradeMaxLevel)
        {
            // At or above the max upgrade level, the item switches to promotion only when
            // DataManager returns forge data for it.
            ForgeBase pForgeData = DataManager.Instance().GetEquipForgeUpgradeInfo(pData);
            m_bItemForgeLevel = (pForgeData != null);
        }
        else
        {
            // Below the max level the normal enhance path is always used.
            m_bItemForgeLevel = false;
        }

        aLabel = m_pPanelEquip.gameObject.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < aLabel.Length; i++)
        {
            if (aLabel[i].name == "ItemNameLabel")
            {
                if (pEquip.m_Level > 0)
                {
                    // A level above 0 is appended in color markup; for example, level 3 gives the
                    // colored name followed by " [1FFFFC]+3".
                    aLabel[i].text = pData.GetItemColorName() + " [1FFFFC]+" + pEquip.m_Level;
                }
                else
                {
                    aLabel[i].text = pData.GetItemColorName();
                }
                
            }
            else if (aLabel[i].name == "RequiredLevelLabel")
            {
                // A required level of 0 hides the label. Otherwise the label is re-shown, because
                // an earlier selection may have hidden it.
                if (pData.iReqLevel == 0)
                {
                    SetActive(aLabel[i].gameObject, false);
                }
                else
                {
                    SetActive(aLabel[i].gameObject, true);
                    aLabel[i].text = DataManager.Instance().GetGameText("EquipLevel") + " : " + pData.iReqLevel;
                }
            }
            else if (aLabel[i].name == "RequiredClassLabel")
            {
                aLabel[i].text = DataManager.Instance().GetEquipSubJobString(pData.iReqSubJob);
            }
            else if (aLabel[i].name == "ItemDescriptionLabel")
            {
                aLabel[i].text = pData.pItemDescription;
            }
            else if (aLabel[i].name == "EquipPartsLabel")
            {
                // The part text follows iItemType. Type 4 also drives the accessory branches
                // below: enhance is disabled, enchant and option buttons are hidden, and skill
                // text replaces the enchant labels.
                if (pData.iItemType == 1)
                {
                    aLabel[i].text = DataManager.Instance().GetGameText("Weapon");
                }
                else if (pData.iItemType == 3)
                {
                    aLabel[i].text = DataManager.Instance().GetGameText("Armor");
                }
                else if (pData.iItemType == 2)
                {
                    aLabel[i].text = DataManager.Instance().GetGameText("SubWeapon");
                }
                else if (pData.iItemType == 4)
                {
                    aLabel[i].text = DataManager.Instance().GetGameText("Accessory");
                }
            }
            else if (aLabel[i].name == "EnchantStatLabel1")
            {
                pEnchantLabel[0] = aLabel[i];
            }
            else if (aLabel[i].name == "EnchantStatLabel2")
            {
                pEnchantLabel[1] = aLabel[i];
            }
            else if (aLabel[i].name == "EnchantStatLabel3")
            {
                pEnchantLabel[2] = aLabel[i];
            }
            else if (aLabel[i].name == "PercentLabel")
            {
                aLabel[i].text = "100%";
            }
            else if (aLabel[i].name == "SkillLabel1")
            {
                pSkillLabel = aLabel[i];
                // The skill label starts hidden on every selection. Only the accessory branch
                // shows it again, and only when skill data exists.
                SetActive(pSkillLabel.gameObject, false);
            }
        }

        aButton = m_pPanelEquip.gameObject.GetComponentsInChildren<UIButton>(true);
        for (int j = 0; j < aButton.Length; j++)
        {
            if (aButton[j].name == "EnhanceButton")
            {
                // Enhance stays enabled unless the item is at max level and CheckForgeIn is false.
                // The type 4 check runs afterwards, so accessories end up disabled whatever the
                // level.
                if (!DataManager.Instance().CheckForgeIn(pData) &&
                pEquip.m_Level >= pData.iUpgradeMaxLevel)
                {
                    aButton[j].EnableButton(false);
                }
                else
                {
                    aButton[j].EnableButton(true);
                }
                if (pData.iItemType == 4)
                {
                    aButton[j].EnableButton(false);
                }

                // Cached only once, from the first EnhanceButton found. Later selections reuse the
                // same label.
                if (m_pLabel_EquipEnhance == null)
                {
                    m_pLabel_EquipEnhance = aButton[j].GetComponentInChildren<UILabel>();
                }
            }
            else if (aButton[j].name == "EnchantButton")
            {
                if (pData.iItemType == 4)
                {
                    SetActive(aButton[j].gameObject, false);
                }
                else
                {
                    SetActive(aButton[j].gameObject, true);
                }
            }
            else if (aButton[j].name == "OptionChangeButton")
            {
                // Option change is hidden for accessories and for rarity 22 and above. It is shown
                // for everything else.
                if (pData.iItemType == 4 || pData.iRare >= 22)
                {
                    SetActive(aButton[j].gameObject, false);
                }
                else
                {
                    SetActive(aButton[j].gameObject, true);
                }
            }
        }
        if (m_pLabel_EquipEnhance != null)
        {
            // The button text and the OnClick routing both follow m_bItemForgeLevel, so the label
            // names the screen the click will open.
            if (m_bItemForgeLevel)
            {
				m_pLabel_EquipEnhance.text = DataManager.Instance().GetGameText("Equip_Promote");
			}
            else
            {
				m_pLabel_EquipEnhance.text = DataManager.Instance().GetGameText("Enhance");
			}
        }




        // Each of the three default options fills StatLabel1 to 3. Type 0 hides the row. Otherwise
        // the base is shown, plus a cyan bonus when both the expand rate and the level are
        // non-zero. The bonus is base * expand * 0.0001 * level, truncated to int. For example,
        // base 120, expand 500 and level 3 give 6.0 * 3 = 18, shown as "+18".
        for (int i = 0; i < aLabel.Length; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (aLabel[i].name == "StatLabel" + (j + 1))
                {
                    if (pEquip.m_DefaultOption[j].m_Type == 0)
                    {
                        if (aLabel[i].gameObject.activeSelf)
                        {
                            SetActive(aLabel[i], false);
                        }
                    }
                    else
                    {
                        if (pEquip.m_DefaultOption[j].m_Expand == 0 || pEquip.m_Level == 0)
                        {
                            aLabel[i].text = "[FFFFFF]" + DataManager.Instance().GetStatString(pEquip.m_DefaultOption[j].m_Type) +
                                " : " + pEquip.m_DefaultOption[j].m_Base;
                        }
                        else
                        {
                            aLabel[i].text = string.Format("[FFFFFF]{0} : {1}[1FFFFC] +{2}", DataManager.Instance().GetStatString(pEquip.m_DefaultOption[j].m_Type),
                                pEquip.m_DefaultOption[j].m_Base, (int)((pEquip.m_DefaultOption[j].m_Base * pEquip.m_DefaultOption[j].m_Expand * 0.0001f) * pEquip.m_Level));
                        }
                        if (!aLabel[i].gameObject.activeSelf)
                        {
                            SetActive(aLabel[i], true);
                        }
                    }
                }
            }
        }

        // Labels from a previous accessory are destroyed before any new ones are built. Otherwise
        // each selection would stack more skill lines.
        if(this.m_plstLabelExpand0 != null && m_plstLabelExpand0.Count > 0)
        {
            for(int i = 0; i < m_plstLabelExpand0.Count ; i++)
            {
                UnityEngine.Object.Destroy(m_plstLabelExpand0[i].gameObject);
                m_plstLabelExpand0[i] = null;
            }
            m_plstLabelExpand0.Clear();
        }

        // Accessories hide all three enchant labels and show the skill from iAddtiveSkill instead.
        // The ability lines and the description are laid out by SettingLabelLines.
        if (pData.iItemType == 4)
        {
            for (int j = 0; j < pEnchantLabel.Length; j++)
            {
                SetActive(pEnchantLabel[j], false);
            }

            SkillData pSkillData = DataManager.Instance().GetSkillData(pData.iAddtiveSkill);
            if (pSkillData != null && pSkillLabel != null)
            {
                SetActive(pSkillLabel.gameObject, true);

                List<string> strTexts = new List<string>();

                // The ability text is built for skill level 1. The description is appended only
                // when it is non-empty.
                TooTip_SkillInfo.AddSkillAbilityText(strTexts, pSkillData, 1);

                if (!string.IsNullOrEmpty(pSkillData.pSkillDesc))
                {
                    strTexts.Add(pSkillData.pSkillDesc);
                }

                this.SettingLabelLines(pSkillLabel, this.m_plstLabelExpand0, strTexts);
            }
            else
            {
                SetActive(pSkillLabel, false);
            }
        }
        else
        {
            {
                // jMax advances in step with j, so label jMax always pairs with option j. Slots at
                // or above iExpandOptionCount are hidden. An open slot shows a dimmed "EnchantSlot
                // N" (alpha 128) when its option type is 0, or the stat name and base at full
                // alpha. For example, a count of 2 with only option 0 set shows the stat, then a
                // dimmed EnchantSlot2, and hides label 3.
                int jMax = 0;
                for (int j = 0; j < 3; j++)
                {
                    if (jMax >= pData.iExpandOptionCount)
                    {
                        if (pEnchantLabel[jMax].gameObject.activeSelf)
                        {
                            SetActive(pEnchantLabel[jMax], false);
                        }

                        jMax++;
                        continue;
                    }

                    if (!pEnchantLabel[jMax].gameObject.activeSelf)
                    {
                        SetActive(pEnchantLabel[jMax], true);
                    }

                    if (pEquip.m_ExpandOption[j].m_Type == 0)
                    {
                        pEnchantLabel[jMax].text = DataManager.Instance().GetGameText("EnchantSlot") + (jMax + 1);

                        SetColor(pEnchantLabel[jMax], new Color32(255, 189, 41, 128));

                        jMax++;
                    }
                    else
                    {
                        pEnchantLabel[jMax].text = DataManager.Instance().GetStatString(pEquip.m_ExpandOption[j].m_Type)
                            + " : " + pEquip.m_ExpandOption[j].m_Base;

                        SetColor(pEnchantLabel[jMax], new Color32(255, 189, 41, 255));

                        jMax++;
                    }
                }
            }
        }
        
        // The loop stops at the first ItemCard here, unlike the material and item panels, which
        // keep the last one.
        aTexture = m_pPanelEquip.gameObject.GetComponentsInChildren<UITexture>(true);
        for (int i = 0; i < aTexture.Length; i++)
        {
            if (aTexture[i].name == "ItemCard")
            {
                m_pTextureDesc = aTexture[i];
                break;
            }
        }

        aSprite = m_pPanelEquip.gameObject.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < aSprite.Length; i++)
        {
            if (aSprite[i].name == "BoxSprite")
            {
                // The frame sprite name is "EquipIcon" plus the grade icon index derived from
                // iRare.
                aSprite[i].spriteName = "EquipIcon" + DataManager.Instance().GetGradeIconIndex(pData.iRare);
            }
            else if (aSprite[i].name == "EnchantSlot1")
            {
                pEnchantSlot[0] = aSprite[i];
            }
            else if (aSprite[i].name == "EnchantSlot2")
            {
                pEnchantSlot[1] = aSprite[i];
            }
            else if (aSprite[i].name == "EnchantSlot3")
            {
                pEnchantSlot[2] = aSprite[i];
            }
        }

        {
            // Same count rule as the enchant labels: slot sprites below iExpandOptionCount are
            // shown, and the rest are hidden.
            int jMax = 0;
            for (int j = 0; j < 3; j++)
            {
                if (jMax >= pData.iExpandOptionCount)
                {
                    if (pEnchantSlot[jMax].gameObject.activeSelf)
                    {
                        SetActive(pEnchantSlot[jMax].gameObject, false);
                    }
                    jMax++;
                    continue;
                }
                if (!pEnchantSlot[jMax].gameObject.activeSelf)
                {
                    SetActive(pEnchantSlot[jMax], true);
                }

                jMax++;
            }
        }

        aLabel = m_pPanelInfo.gameObject.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < aLabel.Length; i++)
        {
            if (aLabel[i].name == "PriceLabel")
            {
                aLabel[i].text = string.Empty + pData.iMoney;
            }
        }

        // Equipment icons use the equip folder and the same four-digit padding.
        m_pTextureInfoDesc = UIManager.Instance().GetUITex("equip/icon_" + string.Format("{0:0000}", pData.iIconID));

        if (m_pTextureInfoDesc != null && m_pTextureDesc != null)
        {
            m_pTextureDesc.SetCustomTexture(m_pTextureInfoDesc);
        }

        aLabel = m_pPanelEquip.gameObject.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < aLabel.Length; i++)
        {
            if (aLabel[i].name == "ItemDescriptionLabel")
            {
                aLabel[i].lineWidth = 400;
            }
        }

        // Rarity and price are read from a second lookup of the same TID.
        ItemEquipData pEquipData = DataManager.Instance().GetItemEquipData(pEquip.m_TID);
        m_iItemUID = pEquip.m_UID;
        m_iItemTID = pEquip.m_TID;
        m_iItemIndex = iSlot;
        m_sItemName = pData.GetItemColorName();
        m_iItemRare = pEquipData.iRare;
        // Equipment entries are tracked by UID, so the count handed to the sell popup is fixed at
        // 1.
        m_iItemNumber = 1;
        m_iItemPrice = pEquipData.iMoney;

        m_pDragPanel.SetSelectSlot(m_iItemIndex);
        RefreshUIPanels();
    }

    public void EquipItemUpdate()
    {
        // Re-selects the cached index without rebuilding or re-sorting m_pInfoEquipList, so the
        // entry at that index is redrawn as the list currently holds it.
        SelectEquipSlot(m_iItemIndex);
    }

    /// <summary>
    /// Fills the equipment panel with fixed tutorial content instead of a list entry: table data
    /// for TID 4001, only StatLabel1 shown with stat type 2 and the literal value 10, no enchant
    /// labels, and slot sprites up to iExpandOptionCount. No selection is cached and the grid is
    /// not touched.
    /// </summary>
    public void SelectEquipSlotTutorial()
    {
        UILabel[] aLabel;
        UISprite[] aSprite;
        UITexture[] aTexture;

        UILabel[] pEnchantLabel = new UILabel[3];
        UISprite[] pEnchantSlot = new UISprite[3];

        SetActive(m_pPanelEquip, true);
        SetActive(m_pPanelInfo, true);


        ItemEquipData pData = DataManager.Instance().GetItemEquipData(4001);
        if (pData == null)
        {
            return;
        }

        aLabel = m_pPanelEquip.gameObject.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < aLabel.Length; i++)
        {
            if (aLabel[i].name == "ItemNameLabel")
            {
                aLabel[i].text = pData.GetItemColorName();
            }
            else if (aLabel[i].name == "RequiredLevelLabel")
            {
                if (pData.iReqLevel == 0)
                {
                    SetActive(aLabel[i].gameObject, false);
                }
                else
                {
                    aLabel[i].text = DataManager.Instance().GetGameText("EquipLevel") + " : " + pData.iReqLevel;

                    SetActive(aLabel[i].gameObject, true);
                }
            }
            else if (aLabel[i].name == "RequiredClassLabel")
            {
                aLabel[i].text = DataManager.Instance().GetEquipSubJobString(pData.iReqSubJob);
            }
            else if (aLabel[i].name == "ItemDescriptionLabel")
            {
                aLabel[i].text = pData.pItemDescription;
            }
            else if (aLabel[i].name == "EquipPartsLabel")
            {
                if (pData.iItemType == 1)
                {
                    aLabel[i].text = DataManager.Instance().GetGameText("Weapon");
                }
                else if (pData.iItemType == 3)
                {
                    aLabel[i].text = DataManager.Instance().GetGameText("Armor");
                }
                else if (pData.iItemType == 2)
                {
                    aLabel[i].text = DataManager.Instance().GetGameText("SubWeapon");
                }
                else if (pData.iItemType == 4)
                {
                    aLabel[i].text = DataManager.Instance().GetGameText("Accessory");
                }
            }
            else if (aLabel[i].name == "StatLabel1")
            {
                SetActive(aLabel[i], false);
            }
            else if (aLabel[i].name == "StatLabel2")
            {
                SetActive(aLabel[i], false);
            }
            else if (aLabel[i].name == "StatLabel3")
            {
                SetActive(aLabel[i], false);
            }
            else if (aLabel[i].name == "EnchantStatLabel1")
            {
                SetActive(aLabel[i].gameObject, false);
                pEnchantLabel[0] = aLabel[i];
            }
            else if (aLabel[i].name == "EnchantStatLabel2")
            {
                SetActive(aLabel[i].gameObject, false);
                pEnchantLabel[1] = aLabel[i];
            }
            else if (aLabel[i].name == "EnchantStatLabel3")
            {
                SetActive(aLabel[i].gameObject, false);
                pEnchantLabel[2] = aLabel[i];
            }
        }

        
        // The nested loop only ever matches StatLabel1, because j = 0 is the only case handled.
        // The break ends the inner loop once it is set.
        for (int i = 0; i < aLabel.Length; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (j == 0)
                {
                    if (aLabel[i].name == "StatLabel" + (j + 1))
                    {
                        aLabel[i].text = "[FFFFFF]" + DataManager.Instance().GetStatString(2) + " : " + "10";
                        SetActive(aLabel[i].gameObject, true);

                        break;
                    }
                }
            }
        }

        SetActive(pEnchantLabel[0], false);
        SetActive(pEnchantLabel[1], false);
        SetActive(pEnchantLabel[2], false);

        aTexture = m_pPanelEquip.gameObject.GetComponentsInChildren<UITexture>(true);
        for (int i = 0; i < aTexture.Length; i++)
        {
            if (aTexture[i].name == "ItemCard")
            {
                m_pTextureDesc = aTexture[i];
                break;
            }
        }

        aSprite = m_pPanelEquip.gameObject.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < aSprite.Length; i++)
        {
            if (aSprite[i].name == "BoxSprite")
            {
                aSprite[i].spriteName = "EquipIcon" + DataManager.Instance().GetGradeIconIndex(pData.iRare);
            }
            else if (aSprite[i].name == "EnchantSlot1")
            {
                SetActive(aSprite[i].gameObject, false);
                pEnchantSlot[0] = aSprite[i];
            }
            else if (aSprite[i].name == "EnchantSlot2")
            {
                SetActive(aSprite[i].gameObject, false);
                pEnchantSlot[1] = aSprite[i];
            }
            else if (aSprite[i].name == "EnchantSlot3")
            {
                SetActive(aSprite[i].gameObject, false);
                pEnchantSlot[2] = aSprite[i];
            }
        }

        // All three slot sprites are hidden first, then the first iExpandOptionCount are shown; a
        // count of 2 shows slots 1 and 2.
        SetActive(pEnchantSlot[0], false);
        SetActive(pEnchantSlot[1], false);
        SetActive(pEnchantSlot[2], false);

        {
            int jMax = 0;
            for (int j = 0; j < 3; j++)
            {
                if (jMax >= pData.iExpandOptionCount)
                {
                    break;
                }

                SetActive(pEnchantSlot[jMax], true);
                jMax++;
            }
        }

        aLabel = m_pPanelInfo.gameObject.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < aLabel.Length; i++)
        {
            if (aLabel[i].name == "PriceLabel")
            {
                aLabel[i].text = string.Empty + pData.iMoney;
            }
        }

        m_pTextureInfoDesc = UIManager.Instance().GetUITex("equip/icon_" + string.Format("{0:0000}", pData.iIconID));

        if (m_pTextureInfoDesc != null && m_pTextureDesc != null)
        {
            m_pTextureDesc.SetCustomTexture(m_pTextureInfoDesc);
        }

        aLabel = m_pPanelEquip.gameObject.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < aLabel.Length; i++)
        {
            if (aLabel[i].name == "ItemDescriptionLabel")
            {
                aLabel[i].lineWidth = 400;
            }
        }
    }

    /// <summary>
    /// Shows one other item with the same hide and clamp rules, using the index-aligned
    /// ItemEtcData. All six stat rows are hidden. Use and Sell are enabled per item, and both the
    /// displayed and the cached price come from iSellGold.
    /// </summary>
    public void SelectEtcSlot(int pSlot)
    {
        if (pSlot < 0 || m_pInfoMaterialList.Count == 0)
        {
            SetActive(m_pPanelEtc, false);
            return;
        }

        if (pSlot >= m_pInfoMaterialList.Count)
        {
            pSlot = m_pInfoMaterialList.Count - 1;
        }

        m_iSelectSlot = pSlot;

        SetActive(m_pPanelEtc, true);
        SetActive(m_pPanelInfo, true);

        UILabel[] labels;
        UITexture[] textures;

        JCItemMaterial pMaterial = m_pInfoMaterialList[pSlot];
        ItemEtcData pData = m_pDataEtcList[pSlot];
        if (pMaterial == null || pData == null)
        {
            return;
        }

        labels = m_pPanelEtc.gameObject.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i].name == "ItemNameLabel")
            {
                labels[i].text = pData.GetItemColorName();
            }
            else if (labels[i].name == "ItemQuantityLabel")
            {
                labels[i].text = DataManager.Instance().GetGameText("ItemNumber") + " : " + pMaterial.m_Count;
            }
            else if (labels[i].name == "ItemDescriptionLabel")
            {
                labels[i].text = pData.pItemDescription;
            }
            else if (labels[i].name == "SLabel1")
            {
                SetActive(labels[i], false);
            }
            else if (labels[i].name == "SLabel2")
            {
                SetActive(labels[i], false);
            }
            else if (labels[i].name == "SLabel3")
            {
                SetActive(labels[i], false);
            }
            else if (labels[i].name == "SLabel4")
            {
                SetActive(labels[i], false);
            }
            else if (labels[i].name == "SLabel5")
            {
                SetActive(labels[i], false);
            }
            else if (labels[i].name == "SLabel6")
            {
                SetActive(labels[i], false);
            }
            else if (labels[i].name == "StatLabel1")
            {
                SetActive(labels[i], false);
            }
            else if (labels[i].name == "StatLabel2")
            {
                SetActive(labels[i], false);
            }
            else if (labels[i].name == "StatLabel3")
            {
                SetActive(labels[i], false);
            }
            else if (labels[i].name == "StatLabel4")
            {
                SetActive(labels[i], false);
            }
            else if (labels[i].name == "StatLabel5")
            {
                SetActive(labels[i], false);
            }
            else if (labels[i].name == "StatLabel6")
            {
                SetActive(labels[i], false);
            }
        }

        UISprite[] components2 = m_pPanelEtc.gameObject.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < components2.Length; i++)
        {
            if (components2[i].name == "BoxSprite")
            {
                // The frame uses the "SourceIcon" sprite set with the grade index from the item's
                // rarity.
                components2[i].spriteName = "SourceIcon" + DataManager.Instance().GetGradeIconIndex(pData.iRare);
            }
        }

        UIButton[] components3 = m_pPanelEtc.gameObject.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < components3.Length; i++)
        {
            if (components3[i].name == "UseButton")
            {
                // Use is enabled for id 3661 or item type 2, matching OnClick: 3661 opens
                // NickChangeUI, and any other item opens InvenExpUI.
                if (pData.iID == 3661 || pData.iItemType == 2)
                {
                    this.SetEnabled(components3[i], true, true);
                }
                else
                {
                    this.SetEnabled(components3[i], false, true);
                }
            }
            else if (components3[i].name == "SellButton")
            {
                // Sell is disabled when the item's sell gold is zero or negative.
                if (pData.iSellGold <= 0)
                {
                    this.SetEnabled(components3[i], false, true);
                }
                else
                {
                    this.SetEnabled(components3[i], true, true);
                }
            }
        }

        textures = m_pPanelEtc.gameObject.GetComponentsInChildren<UITexture>(true);
        for (int i = 0; i < textures.Length; i++)
        {
            if (textures[i].name == "ItemCard")
            {
                m_pTextureDesc = textures[i];
            }
        }

        labels = m_pPanelInfo.gameObject.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i].name == "PriceLabel")
            {
                labels[i].text = string.Empty + pData.iSellGold;
            }
        }

        // Other items load their card from the itemetc folder with the four-digit padded icon id.
        m_pTextureInfoDesc = UIManager.Instance().GetUITex("itemetc/icon_" + string.Format("{0:0000}", pData.iIconID));

        if (m_pTextureInfoDesc != null && m_pTextureDesc != null)
        {
            m_pTextureDesc.SetCustomTexture(m_pTextureInfoDesc);
        }

        m_iItemTID = pMaterial.m_TID;
        m_iItemIndex = pSlot;
        m_sItemName = pData.GetItemColorName();
        m_iItemNumber = pMaterial.m_Count;
        m_iItemPrice = pData.iSellGold;

        labels = m_pPanelEtc.gameObject.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i].name == "ItemDescriptionLabel")
            {
                labels[i].lineWidth = 400;
            }
        }

        m_pDragPanel.SetSelectSlot(m_iItemIndex);
    }

    /// <summary>
    /// Server reply to a sale. The send flag is cleared first so input resumes even on error. An
    /// error is only logged. On success the current tab is rebuilt and the same index re-selected;
    /// the Select methods clamp it if the last entry was sold, or hide the panel if the list is now
    /// empty.
    /// </summary>
    public void OnSell(short sError)
    {
        m_bSendServer = false;
        if (sError != 0)
        {
            Debug.LogError("InvenUI.OnSell() Error : " + sError);
            return;
        }

        if (m_iMenuIndex == MENU_MATERIAL)
        {
            RefreshMaterial();
            SelectMaterialSlot(m_iItemIndex);
        }
        else if (m_iMenuIndex == MENU_SUMMON)
        {
            RefreshSummon();
            SelectSummonSlot(m_iItemIndex);
        }
        else if (m_iMenuIndex == MENU_EQUIP)
        {
            RefreshEquip();
            SelectEquipSlot(m_iItemIndex);
        }
        else if (m_iMenuIndex == MENU_ITEM)
        {
            RefreshItem();
            SelectEtcSlot(m_iItemIndex);
        }
    }

    /// <summary>
    /// Server reply to using an item, handled like a sale: clear the flag, log on error, otherwise
    /// rebuild the tab and re-select the same index.
    /// </summary>
    public void OnItemUse(short sError)
    {
        m_bSendServer = false;
        if (sError != 0)
        {
            Debug.LogError("InvenUI.OnItemUse() Error : " + sError);
            return;
        }

        if (m_iMenuIndex == MENU_MATERIAL)
        {
            RefreshMaterial();
            SelectMaterialSlot(m_iItemIndex);
        }
        else if (m_iMenuIndex == MENU_SUMMON)
        {
            RefreshSummon();
            SelectSummonSlot(m_iItemIndex);
        }
        else if (m_iMenuIndex == MENU_EQUIP)
        {
            RefreshEquip();
            SelectEquipSlot(m_iItemIndex);
        }
        else if (m_iMenuIndex == MENU_ITEM)
        {
            RefreshItem();
            SelectEtcSlot(m_iItemIndex);
        }
    }

    /// <summary>
    /// Only the equipment tab reacts to an upgrade reply. It is rebuilt with bReposition false,
    /// then the upgraded slot is re-selected by index.
    /// </summary>
    public void OnUpgrade(short sError)
    {
        m_bSendServer = false;
        if (sError != 0)
        {
            Debug.LogError("InvenUI.OnUpgrade() Error : " + sError);
            return;
        }
        if (m_iMenuIndex == MENU_EQUIP)
        {
            RefreshEquip(false);
            SelectEquipSlot(m_iItemIndex);
        }
    }

    /// <summary>
    /// Shows the badge as soon as one upgrade material is not confirmed by IsBeforeHaveItem for its
    /// TID and count. The badge is hidden only when every material passes.
    /// </summary>
    public void CheckUpgradeNew()
    {
        Dictionary<int, JCItemMaterial> pItemMaterialDic = JCNetworkManager.Instance.GetItemMaterialDic();

        foreach (JCItemMaterial jitem in pItemMaterialDic.Values)
        {
            ItemUpgradeRequirementData pReqData = DataManager.Instance().GetItemUpgradeRequirementData(jitem.m_TID);
            if (pReqData != null)
            {
                if (!DataManager.Instance().IsBeforeHaveItem(jitem.m_TID, jitem.m_Count))
                {
                    m_pSpriteUpgradeNew.gameObject.SetActive(true);
                    return;
                }
            }
        }
        m_pSpriteUpgradeNew.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same first-match badge rule, applied to the material entries that have CharacterData.
    /// </summary>
    public void CheckSummonNew()
    {
        Dictionary<int, JCItemMaterial> pItemMaterialDic = JCNetworkManager.Instance.GetItemMaterialDic();

        foreach (JCItemMaterial jitem in pItemMaterialDic.Values)
        {
            CharacterData pCharData = DataManager.Instance().GetCharacterData(jitem.m_TID);
            if (pCharData != null)
            {
                if (!DataManager.Instance().IsBeforeHaveItem(jitem.m_TID, jitem.m_Count))
                {
                    m_pSpriteSummonNew.gameObject.SetActive(true);
                    return;
                }
            }
        }
        m_pSpriteSummonNew.gameObject.SetActive(false);
    }

    /// <summary>
    /// Equipment is checked by UID with IsBeforeHaveEquip. Null entries are skipped.
    /// </summary>
    public void CheckEquipNew()
    {
        Dictionary<int, JCItemMaterial> pItemMaterialDic = JCNetworkManager.Instance.GetItemMaterialDic();

        Dictionary<int, JCItemEquip> pEquipMaterialDic = JCNetworkManager.Instance.GetEquipItemMaterialDic();

        foreach (JCItemEquip jitem in pEquipMaterialDic.Values)
        {
            if (jitem != null)
            {
                if (!DataManager.Instance().IsBeforeHaveEquip(jitem.m_UID))
                {
                    m_pSpriteEquipNew.gameObject.SetActive(true);
                    return;
                }
            }
        }
        m_pSpriteEquipNew.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same first-match badge rule, applied to the material entries that have ItemEtcData.
    /// </summary>
    public void CheckEtcNew()
    {
        Dictionary<int, JCItemMaterial> pItemMaterialDic = JCNetworkManager.Instance.GetItemMaterialDic();

        foreach (JCItemMaterial jitem in pItemMaterialDic.Values)
        {
            ItemEtcData pData = DataManager.Instance().GetItemEtcData(jitem.m_TID);
            if (pData != null)
            {
                if (!DataManager.Instance().IsBeforeHaveItem(jitem.m_TID, jitem.m_Count))
                {
                    m_pSpriteEtcNew.gameObject.SetActive(true);
                    return;
                }
            }
        }
        m_pSpriteEtcNew.gameObject.SetActive(false);
    }

    /// <summary>
    /// Compares the owned equipment count with the EquipmentMax benefit of the current VIP level.
    /// Only a strictly greater count shows the badge: 105 owned with a max of 100 shows "105/100",
    /// while exactly 100 keeps it hidden. Missing VIP data also keeps it hidden.
    /// </summary>
    public void CheckEquipNumber()
    {
        VIPExpData pVipData = DataManager.Instance().GetVIPExpData(JCNetworkManager.Instance.m_VIPLevel);
        if (pVipData != null && JCNetworkManager.Instance.GetEquipItemCount() > pVipData.Benefit[(int)EVIPBenefitType.EquipmentMax])
        {
            if (pVipData != null)
            {
                m_pLabelOverEquip.text = JCNetworkManager.Instance.GetEquipItemCount() + "/" + pVipData.Benefit[(int)EVIPBenefitType.EquipmentMax];
            }
            m_pObjectOverEquip.SetActive(true);
        }
        else
        {
            m_pObjectOverEquip.SetActive(false);
        }
    }

    /// <summary>
    /// Wires the screen after base setup by finding every panel, label, sprite, button and checkbox
    /// by exact GameObject name, including SorucePanel and SoruceMenu as written. It then
    /// configures the grid for six columns, computes all badges, and opens the material tab sorted
    /// by grade with slot 0 selected.
    /// </summary>
    public override void Create()
    {
        base.Create();

        // Every reference below is found under m_pParent, so nothing is wired when it is missing.
        if (m_pParent == null)
        {
            return;
        }

        Transform[] aTransform = m_pParent.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < aTransform.Length; i++)
        {
            if (aTransform[i].name == "SorucePanel")
            {
                m_pPanelMaterial = aTransform[i];
            }
            else if (aTransform[i].name == "SummonPanel")
            {
                m_pPanelSummon = aTransform[i];
            }
            else if (aTransform[i].name == "EquipPanel")
            {
                m_pPanelEquip = aTransform[i];
            }
            else if (aTransform[i].name == "ItemPanel")
            {
                m_pPanelEtc = aTransform[i];
            }
            else if (aTransform[i].name == "ListPanel")
            {
                m_pPanelList = aTransform[i];
            }
            else if (aTransform[i].name == "InfoPanel")
            {
                m_pPanelInfo = aTransform[i];
            }
            else if (aTransform[i].name == "SoruceMenu")
            {
                m_pPanelSortSource = aTransform[i];
            }
            else if (aTransform[i].name == "EquipMenu")
            {
                m_pPanelSortEquip = aTransform[i];
            }
            else if (aTransform[i].name == "ItemMenu")
            {
                m_pPanelSortItem = aTransform[i];
            }
        }

		UILabel[] aLabel = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < aLabel.Length; i++)
		{
			if (aLabel[i].name == "ListNoneLabel")
			{
				m_pLabelNone = aLabel[i];
			}
        }

        // m_pPanelInfo must have been found by the Transform pass above, because this search
        // starts from it.
        UISprite[] aSprite = m_pPanelInfo.gameObject.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < aSprite.Length; ++i)
        {
            if (aSprite[i].name == "PriceBoxSprite")
            {
                m_pSprite_Info_PriceBox = aSprite[i];
            }
            else if (aSprite[i].name == "PaymentImg")
            {
                m_pSprite_Info_PaymentImg = aSprite[i];
            }
        }

        aLabel = this.m_pPanelInfo.gameObject.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < aLabel.Length; ++i)
        {
            if (aLabel[i].name == "PriceLabel")
            {
                m_pLabel_Info_PriceLabel = aLabel[i];
            }
            else if (aLabel[i].name == "Label")
            {
                m_pLabel_Info_Label = aLabel[i];
            }
        }

        // The sort panels found above are searched for their bulk-action buttons. SellAllButton
        // exists in both panels, which is why each panel is searched on its own.
        UIButton[] aButton = this.m_pPanelSortEquip.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < aButton.Length; ++i)
        {
            if (aButton[i].name == "BreakAllButton")
            {
                this.m_pButtonEquipBreakAll = aButton[i];
            }
            else if (aButton[i].name == "SellAllButton")
            {
                this.m_pButtonEquipSellAll = aButton[i];
            }
        }

        aButton = this.m_pPanelSortSource.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < aButton.Length; ++i)
        {
            if (aButton[i].name == "SellAllButton")
            {
                this.m_pButtonUpgradeSellAll = aButton[i];
            }
        }

        // The equipment tab checkbox also holds the over-equip badge and its label, so those are
        // looked up as soon as that checkbox is found.
        UICheckbox[] pCheckBox = m_pParent.GetComponentsInChildren<UICheckbox>(true);
        for (int i = 0; i < pCheckBox.Length; i++)
        {
            if (pCheckBox[i].name == "SortSource")
            {
                m_pCheckMaterial = pCheckBox[i];
            }
            if (pCheckBox[i].name == "SortSummon")
            {
                m_pCheckSummon = pCheckBox[i];
            }
            if (pCheckBox[i].name == "SortEquip")
            {
                m_pCheckEquip = pCheckBox[i];
                
                Transform[] aTr = m_pCheckEquip.gameObject.GetComponentsInChildren<Transform>(true);
                for (int j = 0; j < aTr.Length; j++)
                {
                    if (aTr[j].name == "EquipOver")
                    {
                        m_pObjectOverEquip = aTr[j].gameObject;
                    }
                }

                UILabel[] aLab = m_pCheckEquip.gameObject.GetComponentsInChildren<UILabel>(true);
                for (int j = 0; j < aLab.Length; j++)
                {
                    if (aLab[j].name == "OverLabel")
                    {
                        m_pLabelOverEquip = aLab[j];
                    }
                }
            }
            if (pCheckBox[i].name == "SortItem")
            {
                m_pCheckEtc = pCheckBox[i];
            }
        }

        // SortGrade and SortButton exist in each sort panel, so each panel is searched separately
        // to tell them apart. OnActivate gets the same SortGrade name from every tab and
        // dispatches on m_iMenuIndex.
        pCheckBox = m_pPanelSortSource.GetComponentsInChildren<UICheckbox>(true);
        for (int i = 0; i < pCheckBox.Length; i++)
        {
            if (pCheckBox[i].name == "SortQuantity")
            {
                m_pCheckMaterialNumber = pCheckBox[i];
            }
            else if (pCheckBox[i].name == "SortGrade")
            {
                m_pCheckMaterialGrade = pCheckBox[i];
            }
            else if (pCheckBox[i].name == "SortButton")
            {
                m_pCheckMaterialSort = pCheckBox[i];
            }
            else if (pCheckBox[i].name == "SortExp")
            {
                m_pCheckMaterialExp = pCheckBox[i];
            }
        }

        pCheckBox = m_pPanelSortEquip.GetComponentsInChildren<UICheckbox>(true);
        for (int i = 0; i < pCheckBox.Length; i++)
        {
            if (pCheckBox[i].name == "SortPart")
            {
                m_pCheckEquipPart = pCheckBox[i];
            }
            else if (pCheckBox[i].name == "SortGrade")
            {
                m_pCheckEquipGrade = pCheckBox[i];
            }
            else if (pCheckBox[i].name == "SortButton")
            {
                m_pCheckEquipSort = pCheckBox[i];
            }
        }

        pCheckBox = m_pPanelSortItem.GetComponentsInChildren<UICheckbox>(true);
        for (int i = 0; i < pCheckBox.Length; i++)
        {
            if (pCheckBox[i].name == "SortQuantity")
            {
                m_pCheckItemNumber = pCheckBox[i];
            }
            else if (pCheckBox[i].name == "SortGrade")
            {
                m_pCheckItemGrade = pCheckBox[i];
            }
            else if (pCheckBox[i].name == "SortButton")
            {
                m_pCheckItemSort = pCheckBox[i];
            }
        }

        // Each tab checkbox has its own NewImg child. Searching under a specific checkbox keeps
        // the four badges apart.
        aSprite = m_pCheckMaterial.gameObject.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < aSprite.Length; i++)
        {
            if (aSprite[i].name == "NewImg")
            {
                m_pSpriteUpgradeNew = aSprite[i];
            }
        }

        aSprite = m_pCheckSummon.gameObject.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < aSprite.Length; i++)
        {
            if (aSprite[i].name == "NewImg")
            {
                m_pSpriteSummonNew = aSprite[i];
            }
        }

        aSprite = m_pCheckEquip.gameObject.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < aSprite.Length; i++)
        {
            if (aSprite[i].name == "NewImg")
            {
                m_pSpriteEquipNew = aSprite[i];
            }
        }

        aSprite = m_pCheckEtc.gameObject.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < aSprite.Length; i++)
        {
            if (aSprite[i].name == "NewImg")
            {
                m_pSpriteEtcNew = aSprite[i];
            }
        }

        // The grid gets six icon cards per row named ItemCard and six buttons ItemButton1 to 6. A
        // button's position here becomes the column that OnClick reads back.
        m_pDragPanel.Create(m_pPanelList.gameObject);

        m_pDragPanel.SettingIconCnt(6, "ItemCard");
        m_pDragPanel.SettingButtonCnt(6);
        m_pDragPanel.SettingButtonInfo(0, "ItemButton1");
        m_pDragPanel.SettingButtonInfo(1, "ItemButton2");
        m_pDragPanel.SettingButtonInfo(2, "ItemButton3");
        m_pDragPanel.SettingButtonInfo(3, "ItemButton4");
		m_pDragPanel.SettingButtonInfo(4, "ItemButton5");
		m_pDragPanel.SettingButtonInfo(5, "ItemButton6");

		// m_iMenuIndex is set to the material tab next, so if OnActivate fires for this checkbox
		// its SortSource branch, guarded by != MENU_MATERIAL, does nothing.
		m_pCheckMaterial.isChecked = true;
        m_iMenuIndex = MENU_MATERIAL;

        // Badges and the over-equip count are computed once on open. Afterwards only RefreshEquip
        // updates the count, and the badges are not recomputed in this class.
        CheckUpgradeNew();
        CheckSummonNew();
        CheckEquipNew();
        CheckEtcNew();
        CheckEquipNumber();

        // The sort code must be set before RefreshMaterial, which reads it for the first layout.
        m_iSortType = SORT_GRADE;

        RefreshMaterial();
        SelectMaterialSlot(0);
    }

    public void UICallback_NotOpenBenefitPopup(UIBase pUi, int nSel)
    {
        SoundManager.Instance().PlayEffect("NOTOPEN_BENEFIT");
    }

    /// <summary>
    /// Added-UI callback: hides the inventory and hands the selection value to ForgeUI.
    /// </summary>
    public void OnForgeUI(UIBase pUI, int iSel)
    {
        SetActive(false);
        ((ForgeUI)pUI).SelectEquipComplete(iSel);
    }

    /// <summary>
    /// Added-UI callback for the normal enhance screen: hides the inventory and passes the
    /// selection on.
    /// </summary>
    public void OnEquipEnhanceNormalUI(UIBase pUI, int iSel)
    {
        SetActive(false);
        ((EquipEnhanceNormalUI)pUI).SetMainItem(iSel);
    }

    /// <summary>
    /// Added-UI callback for the transcend enhance screen, handled the same way as the normal one.
    /// </summary>
    public void OnEquipEnhanceTranscendUI(UIBase pUI, int iSel)
    {
        SetActive(false);
        ((EquipEnhanceTranscendUI)pUI).SetMainItem(iSel);
    }

    #region Callback
    /// <summary>
    /// Hands the selection snapshot taken on SellButton to the sell popup. The snapshot is used
    /// instead of live fields, which later selections may change.
    /// </summary>
    public void InvelSelUI_Callback(UIBase pUI, int iSel)
    {
        ((InvenSellUI)pUI).SetData
            (this.InvelSelUI_iMenuIndex, 
            this.InvelSelUI_iID, 
            this.InvelSelUI_sName, 
            this.InvelSelUI_iRare, 
            this.InvelSelUI_iNumber, 
            this.InvelSelUI_iSellPrice, 
            this.InvelSelUI_pTexture);
    }

    public void OnInvenExpUI(UIBase pUI, int iSel)
    {
        ((InvenExpUI)pUI).OpenUI(iSel);
    }

    public void OnOptionChangeUI(UIBase pUI, int iSel)
    {
        ((OptionChagneUI)pUI).SetOptionChange(null, iSel);
    }

    /// <summary>
    /// The break popup receives the cached TID and UID of the selected equipment.
    /// </summary>
    public void OnBreakUI(UIBase pUI, int iSel)
    {
        ((EnchantPopupUI)pUI).OpenBreakUI(m_iItemTID, m_iItemUID);
    }
    
    /// <summary>
    /// Both branches make the same call: the current tab, -1 and the current sort code.
    /// </summary>
    public void OnInvenPopupSell(UIBase pUI, int iSel)
    {
        if (m_iMenuIndex == MENU_EQUIP)
        {
            ((InvenPopupUI)pUI).SetSell(m_iMenuIndex, -1, m_iSortType);
        }
		else
		{
			((InvenPopupUI)pUI).SetSell(m_iMenuIndex, -1, m_iSortType);
		}
    }

    /// <summary>
    /// The break-all popup gets the current tab, -1 and the sort code, mirroring the sell-all call.
    /// </summary>
    public void OnInvenPopupBreak(UIBase pUI, int iSel)
    {
        ((InvenPopupUI)pUI).SetBreak(m_iMenuIndex, -1, m_iSortType);
    }
    #endregion

    /// <summary>
    /// Starts a deferred close. Calls made during the countdown return true at once. The first call
    /// saves the held-item list, starts the five-frame countdown, and re-shows MapStartUI if it
    /// exists. Otherwise LobbyUI is re-shown, unless ForgeUI is open.
    /// </summary>
    public override bool CloseUI()
    {
        if (m_iCloseCount > 0)
        {
            return true;
        }

        DataManager.Instance().SaveHaveList(SaveHaveListType.ITEM);

        m_iCloseCount = 5;

        if (UIManager.Instance().GetUI("MapStartUI") != null)
        {
            UIManager.Instance().GetUI("MapStartUI").SetActive(true);

            return true;
        }
        if (UIManager.Instance().GetUI("ForgeUI") != null)
        {
            return true;
        }
        LobbyUI _ui = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
        if (_ui != null)
        {
            _ui.SetActive(true);
        }
        return true;
    }

    public override void OnRelease(GameObject gs)
    {
        // Releasing a press restarts the idle timer that Update uses to unload textures.
        m_bClearTexture = true;
        m_fWaitClearTime = Time.realtimeSinceStartup;

        base.OnRelease(gs);
    }

    public override void OnPress(GameObject gs)
    {
        // A press in progress stops the idle unload until the next release or click.
        m_bClearTexture = false;

        base.OnPress(gs);
    }

    /// <summary>
    /// Central click handler. It stamps the idle timer, then ignores the click while a server reply
    /// is pending, while closing, or while a tip is shown. Named buttons are handled by name.
    /// Afterwards every click is also tested against the grid, and a grid button selects slot
    /// row*GetCol()+column in the current tab.
    /// </summary>
    public override void OnClick(GameObject gs)
    {
        m_bClearTexture = true;
        m_fWaitClearTime = Time.realtimeSinceStartup;

        if (gs == null)
        {
            return;
        }

		if (m_bSendServer)
		{
			return;
		}

		if (m_iCloseCount > 0)
		{
			return;
		}

        if (this.IsTip())
        {
            return;
        }

        if (gs.name == "CloseButton")
        {
            CloseUI();
        }
        else if (gs.name == "SynthesisButton")
        {
            // Synthesis is gated by the user level for its benefit type. Below that level a basic
            // popup shows OpenContentLevel formatted with the required level.
            int iOpenContentLevel = DataManager.Instance().GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_MakingHeroesScroll);
            if (JCNetworkManager.Instance.m_UserLevel < DataManager.Instance().GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_MakingHeroesScroll))
            {
                string str = DataManager.Instance().GetGameText("OpenContentLevel");
                if (str != null)
                {
                    str = string.Format(str, iOpenContentLevel);
                }

                UIManager.Instance().OpenPopup(null, null, str , ePopupType.ePopup_Basic, ePopupButtonType.eOK);
                return;
            }

            UIManager.Instance().AddUI("SynthesisUI", OnSynthesis);
        }
        else if (gs.name == "EvolutionButton")
        {
            UIManager.Instance().AddUI("EvolutionUI", OnEvolutionUI);
        }
        else if (gs.name == "SellButton")
        {
            // Equipment is sold by UID and everything else by TID. The rest of the snapshot comes
            // from the cached selection fields.
            InvelSelUI_iMenuIndex = m_iMenuIndex;
            if (m_iMenuIndex == MENU_EQUIP)
            {
                InvelSelUI_iID = m_iItemUID;
            }
            else
            {
                InvelSelUI_iID = m_iItemTID;
            }
            InvelSelUI_sName = m_sItemName;
            InvelSelUI_iRare = m_iItemRare;
            InvelSelUI_iNumber = m_iItemNumber;
            InvelSelUI_iSellPrice = m_iItemPrice;
            InvelSelUI_pTexture = m_pTextureDesc;
            UIManager.Instance().AddUI("InvenSellUI", InvelSelUI_Callback);
        }
        else if (gs.name == "UseButton")
        {
            // Id 3661 opens NickChangeUI with no callback. Any other item opens InvenExpUI, which
            // gets the TID through OnInvenExpUI.
            if (m_iItemTID == 3661)
            {
                UIManager.Instance().AddUI("NickChangeUI", null, m_iItemTID);
            }
            else
            {
                UIManager.Instance().AddUI("InvenExpUI", OnInvenExpUI, m_iItemTID);
            }
        }
        else if (gs.name == "OptionChangeButton")
        {
            UIManager.Instance().AddUI("OptionChangeUI", OnOptionChangeUI, m_iItemUID);
        }
        else if (gs.name == "EnhanceButton")//"강화";
        {
            // Promotion path: if the user is below the Forge benefit level, a popup with the
            // required level is shown. Otherwise ForgeUI is added for the cached UID and no
            // enhance screen is considered.
            if (m_bItemForgeLevel == true)
            {
                int iLV = JCNetworkManager.Instance.GetLV();

                int iOpenContentLevel = DataManager.Instance().GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_Forge);
                if (iLV < iOpenContentLevel)
                {
                    string str = DataManager.Instance().GetGameText("OpenContentLevel");
                    if (str != null)
                    {
                        str = string.Format(str, iOpenContentLevel);
                    }

                    UIManager.Instance().OpenPopup(null, UICallback_NotOpenBenefitPopup, str, ePopupType.ePopup_Basic, ePopupButtonType.eOK);
                    return;
                }

                UIManager.Instance().AddUI("ForgeUI", OnForgeUI, m_iItemUID);
                return;
            }

            // Normal enhance looks the item up again by the cached UID and does nothing if it is
            // gone. At or above the upgrade benefit level, rarity 17 and up opens the transcend
            // screen and lower rarity the normal one. Below that level a popup shows
            // ItemOpenUserLevel with the required level.
            JCItemEquip pEquip = JCNetworkManager.Instance.GetEquipItemInfo(m_iItemUID);
            if (pEquip != null)
            {
                int iOpenContentLevel2 = DataManager.Instance().GetUserBenefitStartLevel(EUserBenefitType.EUserBenefitType_EquipmentUpgrade);
                if (JCNetworkManager.Instance.GetLV() >= iOpenContentLevel2)
                {
                    ItemEquipData pData = DataManager.Instance().GetItemEquipData(pEquip.m_TID);
                    if (pData != null)
                    {
                        if (pData.iRare >= 17)
                        {
                            UIManager.Instance().AddUI("EquipEnhanceTranscendUI", OnEquipEnhanceTranscendUI, m_iItemUID);
                        }
                        else
                        {
                            UIManager.Instance().AddUI("EquipEnhanceNormalUI", OnEquipEnhanceNormalUI, m_iItemUID);
                        }
                    }
                }
                else
                {
                    string str = DataManager.Instance().GetGameText("ItemOpenUserLevel");
                    string Msg = string.Empty;
                    if (str != null)
                    {
                        Msg = string.Format(str, iOpenContentLevel2);
                    }

                    UIManager.Instance().OpenPopup(null, UICallback_NotOpenBenefitPopup, Msg, ePopupType.ePopup_Basic, ePopupButtonType.eOK);
                }
            }
        }
        else if (gs.name == "EnchantButton")
        {
            UIManager.Instance().AddUI("EquipEnhanceMagicUI", OnEquipEnchantUI);
        }
        else if (gs.name == "BreakButton")//파기
        {
            // Break only opens the popup when the cached UID still resolves to an item. OnBreakUI
            // then passes the cached TID and UID.
            JCItemEquip pEquip = JCNetworkManager.Instance.GetEquipItemInfo(m_iItemUID);
            if (pEquip == null)
            {
                return;
            }
            ItemEquipData pData = DataManager.Instance().GetItemEquipData(pEquip.m_TID);

            UIManager.Instance().AddUI("EnchantPopupUI", OnBreakUI);
        }
        else if (gs.name == "BreakAllButton")
        {
			// 장비 모두 파기
			if (m_iMenuIndex == MENU_EQUIP)
			{
				// Break-all is handled only on the equipment tab and only when its list has
				// entries.
				if (m_pInfoEquipList.Count > 0)
				{
					UIManager.Instance().AddUI("InvenPopupUI", OnInvenPopupBreak);
				}
			}
		}
        else if (gs.name == "SellAllButton")
        {
            // Sell-all opens the popup only on the material and equipment tabs, and only when that
            // tab's list is non-empty.
            if (m_iMenuIndex == MENU_MATERIAL)
            {
                if (m_pInfoMaterialList.Count > 0)
                {
                    UIManager.Instance().AddUI("InvenPopupUI", OnInvenPopupSell);
                }
            }
            if (m_iMenuIndex == MENU_EQUIP)
            {
                if (m_pInfoEquipList.Count > 0)
                {
                    UIManager.Instance().AddUI("InvenPopupUI", OnInvenPopupSell);
                }
            }
        }

        // GetButtonByGO reports the row index and the column for a grid button. Both stay -1 for
        // any other object, which skips the grid branch.
        int iSelectSlot = -1;
        int index = -1;

        m_pDragPanel.GetButtonByGO(gs, out index, out iSelectSlot);

        if (iSelectSlot != -1 && index != -1)
        {
            PanelItemInfo pItem = null;
            pItem = m_pDragPanel.GetItem(index);

            UIButton pButton = null;

            if (pItem != null)
            {
                // The row's button named ItemButton(column+1) is found and its name compared with
                // the clicked object. For example, row 3, column 2 with six columns selects slot
                // 20.
                for (int j = 0; j < pItem.pButtons.Length; j++)
                {
                    switch (iSelectSlot)
                    {
                        case 0:
                            if (pItem.pButtons[j].name == "ItemButton1")
                            {
                                pButton = pItem.pButtons[j];
                            }
                            break;
                        case 1:
                            if (pItem.pButtons[j].name == "ItemButton2")
                            {
                                pButton = pItem.pButtons[j];
                            }
                            break;
                        case 2:
                            if (pItem.pButtons[j].name == "ItemButton3")
                            {
                                pButton = pItem.pButtons[j];
                            }
                            break;
                        case 3:
                            if (pItem.pButtons[j].name == "ItemButton4")
                            {
                                pButton = pItem.pButtons[j];
                            }
                            break;
                        case 4:
                            if (pItem.pButtons[j].name == "ItemButton5")
                            {
                                pButton = pItem.pButtons[j];
                            }
                            break;
                        case 5:
                            if (pItem.pButtons[j].name == "ItemButton6")
                            {
                                pButton = pItem.pButtons[j];
                            }
                            break;
                    }
                }
            }

            if (pButton != null && pButton.name == gs.name)
            {
                if (m_iMenuIndex == MENU_MATERIAL)
                {
                    SelectMaterialSlot((index * m_pDragPanel.GetCol()) + iSelectSlot);
                }
                else if (m_iMenuIndex == MENU_SUMMON)
                {
                    SelectSummonSlot((index * m_pDragPanel.GetCol()) + iSelectSlot);
                }
                else if (m_iMenuIndex == MENU_EQUIP)
                {
                    SelectEquipSlot((index * m_pDragPanel.GetCol()) + iSelectSlot);
                }
                else if (m_iMenuIndex == MENU_ITEM)
                {
                    SelectEtcSlot((index * m_pDragPanel.GetCol()) + iSelectSlot);
                }
            }
        }
    }

    public void OnEquipEnchantUI(UIBase pUI, int iSel)
    {
        // The enchant screen gets the cached UID and its expand mode. The inventory is hidden
        // either way.
        EquipEnhanceMagicUI enchantUI = pUI as EquipEnhanceMagicUI;
		if (enchantUI != null)
        {
            enchantUI.SetMainItem(m_iItemUID);
            enchantUI.SetExpand();
        }

        SetActive(false);
    }

    public void OnSynthesis(UIBase pBase, int iSel)
    {
		// The synthesis screen is set to scroll mode and linked to the cached TID, then the
		// inventory is hidden.
		SynthesisUI ui = pBase as SynthesisUI;

		if (ui != null)
		{
            ui.Setting(E_SYNTHESIS_SORT.E_SCROLL);
            ui.LinkSynthesisItem(this.m_iItemTID);
		}
		SetActive(false);
	}

	public void OnEvolutionUI(UIBase pBase, int iSelIndex)
    {
		// If the added UI is a SynthesisUI, it is set to evolve mode and linked to the cached TID.
		// The inventory is hidden in every case.
		SynthesisUI ui = pBase as SynthesisUI;

		if (ui != null)
		{
            ui.Setting(E_SYNTHESIS_SORT.E_EVOLVE);
            ui.LinkEvolutionItem(this.m_iItemTID);
		}

		SetActive(false);
	}

    public override void OnActivate(GameObject gs)
    {
        // 정렬 방식 변경
        if (gs.name == "SortSource")
        {
            // Entering the material tab re-sorts by whichever of its Number, Grade or Exp boxes is
            // checked and selects slot 0. If none is checked, the list is not rebuilt, but the
            // sort panel and m_iMenuIndex still switch.
            if (m_iMenuIndex != MENU_MATERIAL)
            {
                if (m_pCheckMaterialNumber.isChecked)
                {
                    m_iSortType = SORT_NUMBER;
                    RefreshMaterial();
                    SelectMaterialSlot(0);
                }
                else if (m_pCheckMaterialGrade.isChecked)
                {
                    m_iSortType = SORT_GRADE;
                    RefreshMaterial();
                    SelectMaterialSlot(0);
                }
                else if (m_pCheckMaterialExp.isChecked)
                {
                    m_iSortType = SORT_EXP;
                    RefreshMaterial();
                    SelectMaterialSlot(0);
                }

                m_pPanelSortSource.gameObject.SetActive(true);
                m_pPanelSortEquip.gameObject.SetActive(false);
                m_pPanelSortItem.gameObject.SetActive(false);
                // m_iMenuIndex is updated last. None of the Refresh or Select calls above read it,
                // though OnClick and UpdateSelectIcon do afterwards.
                m_iMenuIndex = MENU_MATERIAL;
            }
        }

        if (gs.name == "SortSummon")
        {
            // The summon tab has no sort panel, so all three are hidden and the list is built
            // unsorted.
            if (m_iMenuIndex != MENU_SUMMON)
            {
                RefreshSummon();
                SelectSummonSlot(0);

                m_pPanelSortSource.gameObject.SetActive(false);
                m_pPanelSortEquip.gameObject.SetActive(false);
                m_pPanelSortItem.gameObject.SetActive(false);
                m_iMenuIndex = MENU_SUMMON;
            }
        }

        if (gs.name == "SortEquip")
        {
            if (m_iMenuIndex != MENU_EQUIP)
            {
                // Entering the equipment tab re-sorts by Part or Grade. If neither box is checked,
                // the grade box is checked instead of rebuilding here.
                if (m_pCheckEquipPart.isChecked)
                {
                    m_iSortType = SORT_PART;
                    RefreshEquip();
                    SelectEquipSlot(0);
                }
                else if (m_pCheckEquipGrade.isChecked)
                {
                    m_iSortType = SORT_GRADE;
                    RefreshEquip();
                    SelectEquipSlot(0);
                }
                else
                {
                    m_pCheckEquipGrade.isChecked = true;
                }

                m_pPanelSortSource.gameObject.SetActive(false);
                m_pPanelSortEquip.gameObject.SetActive(true);
                m_pPanelSortItem.gameObject.SetActive(false);
                m_iMenuIndex = MENU_EQUIP;
            }
        }

        if (gs.name == "SortItem")
        {
            if (m_iMenuIndex != MENU_ITEM)
            {
                if (m_pCheckItemNumber.isChecked)
                {
                    m_iSortType = SORT_NUMBER;
                    RefreshItem();
                    SelectEtcSlot(0);
                }
                else if (m_pCheckItemGrade.isChecked)
                {
                    m_iSortType = SORT_GRADE;
                    RefreshItem();
                    SelectEtcSlot(0);
                }

                m_pPanelSortSource.gameObject.SetActive(false);
                m_pPanelSortEquip.gameObject.SetActive(false);
                m_pPanelSortItem.gameObject.SetActive(true);

                // The tutorial step for using an item runs after the item panels are shown and
                // before m_iMenuIndex changes to the item tab.
                TutorialManager.ExecuteUseExp(this);

                m_iMenuIndex = MENU_ITEM;
            }
        }

        // Sort checkbox names are shared across tabs, so the branches below dispatch on
        // m_iMenuIndex. SortLevel sets the sort code before swallowing its first activation.
        // Re-selection goes through GetFindSlot with the cached UID or TID, so the same item stays
        // selected after re-sorting, and a miss hides the panel.
        if (gs.name == "SortLevel")
        {
            m_iSortType = 0;// SORT_LEVEL

            if(this.m_bFirstEquip)
            {
                this.m_bFirstEquip = false;
                return;
            }
            RefreshEquip();

            SelectEquipSlot(GetFindSlot(m_iItemUID));
        }
        else if (gs.name == "SortPart")
        {
            // Part sorting exists only for equipment, so the equipment list is rebuilt whatever
            // the current tab.
            m_iSortType = 1;// SORT_PART

            RefreshEquip();

            SelectEquipSlot(GetFindSlot(m_iItemUID));
        }
        else if (gs.name == "SortGrade")
        {
            // The grade sort rebuilds the material, equipment or item tab. On the summon tab only
            // the sort code changes.
            m_iSortType = 2;// SORT_GRADE

            if (m_iMenuIndex == MENU_MATERIAL)
            {
                RefreshMaterial();
                SelectMaterialSlot(GetFindSlot(m_iItemTID));
            }
            else if (m_iMenuIndex == MENU_EQUIP)
            {
                RefreshEquip();

                SelectEquipSlot(GetFindSlot(m_iItemUID));
            }
            else if (m_iMenuIndex == MENU_ITEM)
            {
                RefreshItem();
                SelectEtcSlot(GetFindSlot(m_iItemTID));
            }
        }

        else if (gs.name == "SortQuantity")
        {
            // The quantity sort applies to the material and item tabs. On the other tabs it only
            // stores the sort code for later refreshes.
            m_iSortType = 3;// SORT_NUMBER

            if (m_iMenuIndex == MENU_MATERIAL)
            {
                RefreshMaterial();
                SelectMaterialSlot(GetFindSlot(m_iItemTID));
            }
            else if (m_iMenuIndex == MENU_ITEM)
            {
                RefreshItem();
                SelectEtcSlot(GetFindSlot(m_iItemTID));
            }
        }
        else if (gs.name == "SortExp")
        {
            // Exp sorting exists only in the material sort panel, so the material list is always
            // rebuilt.
            m_iSortType = 5;// SORT_EXP

            RefreshMaterial();
            SelectMaterialSlot(GetFindSlot(m_iItemTID));
        }

        base.OnActivate(gs);
    }

    /// <summary>
    /// Per-frame work. It returns false only on the frame the deferred close removes this UI.
    /// </summary>
    public override bool Update()
    {
        // Textures are unloaded more than three real seconds after the last click or release. The
        // unload waits while the LimitedEdition UI exists, and the flag stays set so it runs once
        // that UI is gone.
        if (m_bClearTexture && Time.realtimeSinceStartup - m_fWaitClearTime > 3.0f)
        {
            if (UIManager.Instance().GetUI("LimitedEdition") == null)
            {
                m_bClearTexture = false;

                UIManager.Instance().ClearPieceTexture();
                Resources.UnloadUnusedAssets();

                print("clear");
            }
        }

        // CloseUI sets 5, so the countdown goes 4, 3, 2, 1, 0 and the UI is removed during the
        // fifth Update after the close.
        if (m_iCloseCount > 0)
        {
			m_iCloseCount--;

			if (m_iCloseCount == 0)
			{
				UIManager.Instance().RemoveUI("InvenUI");
                UIManager.Instance().ClearPieceTexture();
                Resources.UnloadUnusedAssets();
                return false;
            }
        }

        // The order checkboxes are polled rather than handled in OnActivate. A mismatch stores the
        // new state, re-sorts that tab and re-selects the cached item by id.
        if (m_pCheckMaterialSort != null && m_bMaterialMenuOrder != m_pCheckMaterialSort.isChecked)
        {
            m_bMaterialMenuOrder = m_pCheckMaterialSort.isChecked;
            RefreshMaterial();
            SelectMaterialSlot(GetFindSlot(m_iItemTID));
        }
        if (m_pCheckEquipSort != null && m_bEquipMenuOrder != m_pCheckEquipSort.isChecked)
        {
            m_bEquipMenuOrder = m_pCheckEquipSort.isChecked;
            RefreshEquip();
            SelectEquipSlot(GetFindSlot(m_iItemUID));
        }
        if (m_pCheckItemSort != null && m_bItemMenuOrder != m_pCheckItemSort.isChecked)
        {
            m_bItemMenuOrder = m_pCheckItemSort.isChecked;
            RefreshItem();
            SelectEtcSlot(GetFindSlot(m_iItemTID));
        }

        // The grid is updated before the highlight is drawn, so UpdateSelectIcon finds the current
        // row objects.
        m_pDragPanel.Update(this, false);

        UpdateSelectIcon();

        return true;
    }
    public override void Release()
    {
        // Skill-line labels created for accessories are destroyed before the base release.
        if (this.m_plstLabelExpand0 != null && m_plstLabelExpand0.Count > 0)
        {
            for (int i = 0; i < m_plstLabelExpand0.Count; i++)
            {
                UnityEngine.Object.Destroy(m_plstLabelExpand0[i].gameObject);
                m_plstLabelExpand0[i] = null;
            }
            m_plstLabelExpand0.Clear();
        }

        Resources.UnloadUnusedAssets();
        base.Release();
    }

    /// <summary>
    /// Finds the grid button of the first equipment entry with the given TID and zero EXP. It
    /// returns that button's object and writes its position relative to ListPanel into fX and fY,
    /// or returns null with both at 0. The first call records the clipped panel's Y and clip Y and
    /// enters scroll mode. The grid is updated in tutorial mode before the scan, and entry 8 sits
    /// at row 1, column 2.
    /// </summary>
    public GameObject GetTutorialObjectEquip(int iTID, out float fX, out float fY)
    {
        UIPanel pPanel = null;
        UIDraggablePanel pDraggablePanel = null;
        UIGrid pGrid = null;

        UIDraggablePanel[] pDraggablePanelArr = m_pDragPanel.GetParent().GetComponentsInChildren<UIDraggablePanel>();
        for (int i = 0; i < pDraggablePanelArr.Length; i++)
        {
            if (pDraggablePanelArr[i].name == "Panel(Clipped View)")
            {
                pDraggablePanel = pDraggablePanelArr[i];
                break;
            }
        }

        UIGrid[] pGridArr = m_pDragPanel.GetParent().GetComponentsInChildren<UIGrid>();
        for (int i = 0; i < pGridArr.Length; i++)
        {
            if (pGridArr[i].name == "UIGrid")
            {
                pGrid = pGridArr[i];
                break;
            }
        }

        UIPanel[] pPanelArr = m_pDragPanel.GetParent().GetComponentsInChildren<UIPanel>();
        for (int i = 0; i < pPanelArr.Length; i++)
        {
            if (pPanelArr[i].name == "Panel(Clipped View)")
            {
                pPanel = pPanelArr[i];
                break;
            }
        }


        fX = 0f;
        fY = 0f;

        if (!m_bDragPanelScrollMode)
        {
            m_bSaveDragPanelPosY = pPanel.transform.localPosition.y;
            m_bSaveDragClipPosY = pPanel.clipRange.y;
            m_bDragPanelScrollMode = true;
        }

        m_pDragPanel.Update(this, true);

        for (int i = 0; i < m_pDragPanel.GetPanelCount(); i++)
        {
            PanelItemInfo pItem = m_pDragPanel.GetPanel(i);
            if (pItem == null)
            {
                continue;
            }

            for (int j = 0; j < m_pDragPanel.GetCol(); j++)
            {
                int iSelectIndex = i * m_pDragPanel.GetCol() + j;

                // The last row may be partly filled, so the column loop stops at the end of the
                // list.
                if (iSelectIndex >= m_pInfoEquipList.Count)
                {
                    break;
                }

                JCItemEquip pEquip = m_pInfoEquipList[iSelectIndex];

                if (pEquip != null)
                {
                    if (pEquip.m_TID == iTID)
                    {
                        if (pEquip.m_EXP == 0)
                        {
                            if (pItem != null && pItem.pPanelRootObj != null)
                            {
                                UIButton[] pBtns = pItem.pPanelRootObj.GetComponentsInChildren<UIButton>();
                                // The position is read from the row's button at the same column
                                // index, and only when that many buttons exist.
                                if (j < pBtns.Length)
                                {
                                    Vector3 vPos = GetUIPos(pBtns[j].gameObject, "ListPanel");
                                    fX = vPos.x;
                                    fY = vPos.y;
                                    return m_pDragPanel.GetItemObject(i, j);
                                }
                            }
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Same scan as the equipment lookup, over m_pInfoMaterialList, for the first entry whose
    /// ItemEtcData has item type 2, the type that SelectEtcSlot enables Use for. The shared list
    /// matches the grid only when the item tab was the last one refreshed.
    /// </summary>
    public GameObject GetTutorialObjectExp(out float fX, out float fY)
    {
        UIPanel pPanel = null;
        UIDraggablePanel pDraggablePanel = null;
        UIGrid pGrid = null;

        UIDraggablePanel[] pDraggablePanelArr = m_pDragPanel.GetParent().GetComponentsInChildren<UIDraggablePanel>();
        for (int i = 0; i < pDraggablePanelArr.Length; i++)
        {
            if (pDraggablePanelArr[i].name == "Panel(Clipped View)")
            {
                pDraggablePanel = pDraggablePanelArr[i];
                break;
            }
        }

        UIGrid[] pGridArr = m_pDragPanel.GetParent().GetComponentsInChildren<UIGrid>();
        for (int i = 0; i < pGridArr.Length; i++)
        {
            if (pGridArr[i].name == "UIGrid")
            {
                pGrid = pGridArr[i];
                break;
            }
        }

        UIPanel[] pPanelArr = m_pDragPanel.GetParent().GetComponentsInChildren<UIPanel>();
        for (int i = 0; i < pPanelArr.Length; i++)
        {
            if (pPanelArr[i].name == "Panel(Clipped View)")
            {
                pPanel = pPanelArr[i];
                break;
            }
        }


        fX = 0f;
        fY = 0f;

        if (!m_bDragPanelScrollMode)
        {
            m_bSaveDragPanelPosY = pPanel.transform.localPosition.y;
            m_bSaveDragClipPosY = pPanel.clipRange.y;
            m_bDragPanelScrollMode = true;
        }

        m_pDragPanel.Update(this, true);

        for (int i = 0; i < m_pDragPanel.GetPanelCount(); i++)
        {
            PanelItemInfo pItem = m_pDragPanel.GetPanel(i);
            if (pItem == null)
            {
                continue;
            }

            for (int j = 0; j < m_pDragPanel.GetCol(); j++)
            {
                int iSelectIndex = i * m_pDragPanel.GetCol() + j;

                if (iSelectIndex >= m_pInfoMaterialList.Count)
                {
                    break;
                }

                JCItemMaterial pMaterial = m_pInfoMaterialList[iSelectIndex];

                if (pMaterial != null)
                {
                    if (DataManager.Instance().GetItemEtcData(pMaterial.m_TID) != null &&
                        DataManager.Instance().GetItemEtcData(pMaterial.m_TID).iItemType == 2)
                    {
                        UIButton[] pBtns = pItem.pPanelRootObj.GetComponentsInChildren<UIButton>();
                        Vector3 vPos = GetUIPos(pBtns[j].gameObject, "ListPanel");
                        fX = vPos.x;
                        fY = vPos.y;
                        return m_pDragPanel.GetItemObject(i, j);
                    }
                }
            }
        }

        return null;
    }
}
