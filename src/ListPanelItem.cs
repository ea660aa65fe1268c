/*
 * Shows items as a scrolling grid of icon rows. ResetUICount turns an item count into rows and
 * gives each row an ItemInfo whose arrays have one slot per column. SetIcon fills one cell from
 * DataManager item data, choosing the icon path and rarity by item kind. Update then walks the
 * panels on each call: it fills rows inside a vertical window (or every row when bAll is set) with
 * labels, frame sprites, lock markers and lazily loaded textures, and hides rows outside it.
 * ResetUICount must run before SetIcon, because SetIcon indexes m_pItemInfo by row.
 */
using System.Collections.Generic;

/// <summary>
/// A grid panel whose row count comes from the item count divided by m_iIconCnt, the number of
/// columns per row.
/// </summary>
public class ListPanelItem : DragPanel
{
	protected int                   m_iType;
	protected int                   m_iRow;
	/// <summary>
	/// Total item count; Update hides any cell whose flat index reaches it, so a partly filled last
	/// row shows only its real items.
	/// </summary>
	protected int                   m_iNumber;
    protected int                   m_iSelectSlot;

    /// <summary>
    /// One entry per row, rebuilt in ResetUICount; SetIcon and Update index it with the same row
    /// and column as m_Panels.
    /// </summary>
    protected List<ItemInfo>        m_pItemInfo = new List<ItemInfo>();

    /// <summary>
    /// Rounds the row count up so a partial last row still gets a row; for example 10 items with 4
    /// columns gives 10 / 4 = 2, remainder 2, so 3 rows.
    /// </summary>
    public void ResetUICount(int iNumber, bool bCreateUIForce = true)
    {
        m_iNumber = iNumber;
        m_iRow = m_iNumber / m_iIconCnt;
        if (0 < (m_iNumber % m_iIconCnt))
        {
            m_iRow += 1;
        }

        // The base class gets the row count, not the item count.
        base.ResetUICount(m_iRow, bCreateUIForce);

        // Earlier cell data is dropped, so every SetIcon call must be repeated after a reset; with
        // zero items the list stays empty.
        m_pItemInfo.Clear();

        for (int i = 0; i < m_iRow; i++)
        {
            ItemInfo pItemInfo = new ItemInfo();
            m_pItemInfo.Add(pItemInfo);

            pItemInfo.pItemBase = new ItemBase[m_iIconCnt];
            pItemInfo.sIconPath = new string[m_iIconCnt];
            pItemInfo.sName = new string[m_iIconCnt];
            pItemInfo.iButtonType = new int[m_iIconCnt];
            pItemInfo.iLevel = new int[m_iIconCnt];
            pItemInfo.iGrade = new int[m_iIconCnt];
            pItemInfo.iRare = new int[m_iIconCnt];
            pItemInfo.iGrade = new int[m_iIconCnt];
            pItemInfo.iNumber = new int[m_iIconCnt];
            pItemInfo.bLevel = new bool[m_iIconCnt];
            pItemInfo.bClass = new bool[m_iIconCnt];

            // Starts all false; only SetIcon's character branch sets it to true.
            pItemInfo.bSummonCharater = new bool[m_iIconCnt];
        }
    }

    /// <summary>
    /// Looks the item up, stops with a log line if it is missing or none of the four handled kinds,
    /// and otherwise stores name, count and lock flags plus kind-specific icon and rarity data in
    /// the cell at iRow, iCol.
    /// </summary>
    public void SetIcon(int iRow, int iCol, int iItemID, int iLevel, int iRare, int iGrade, int iNumber, bool bLevel = true, bool bClass = true)
    {
        ItemBase          pItemData    = DataManager.Instance().GetItemData(iItemID);
        if (pItemData == null)
        {
            UnityEngine.Debug.Log("ItemListPanel.SetItem() : " + iItemID);
            return ;
        }

        // The kind checks run in branch order (upgrade source, character, equipment, etc), so if
        // more than one cast succeeded the first branch would win.
        ItemUpgradeRequirementData  pSourceData  = pItemData as ItemUpgradeRequirementData;
        ItemEquipData               pEquipData   = pItemData as ItemEquipData;
        CharacterData               pCharData    = pItemData as CharacterData;
        ItemEtcData                 pEtcData     = pItemData as ItemEtcData;

        // An unhandled kind leaves the cell's pItemBase null, and Update then hides that button.
        if (pSourceData == null && pEquipData == null && pCharData == null && pEtcData == null)
        {
            UnityEngine.Debug.Log("ItemListPanel.SetItem() : " + iItemID);
            return ;
        }

        m_pItemInfo[iRow].pItemBase[iCol]    = pItemData;
        m_pItemInfo[iRow].sName[iCol]        = pItemData.GetItemColorName();
        m_pItemInfo[iRow].iNumber[iCol]      = iNumber;

        m_pItemInfo[iRow].bLevel[iCol]       = bLevel;
        m_pItemInfo[iRow].bClass[iCol]       = bClass;

        // Only the character branch passes false as the second icon-file argument, and only when
        // iNumber is 999 or more.
        if (pSourceData != null)
        {
            m_pItemInfo[iRow].sIconPath[iCol]    = pItemData.GetIconFileName(false, true, 1);
            m_pItemInfo[iRow].iRare[iCol]        = iRare;
        }
        else if (pCharData != null)
        {
            // The 999 threshold also drives Update's quantity label, frame sprite, rarity bar and
            // icon offset for character cells.
            if (iNumber < 999)
            {
                m_pItemInfo[iRow].sIconPath[iCol]    = pItemData.GetIconFileName(false, true, 1);
            }
            else
            {
                m_pItemInfo[iRow].sIconPath[iCol]    = pItemData.GetIconFileName(false, false, 1);
                m_pItemInfo[iRow].bSummonCharater[iCol] = true;
            }

            // Rarity for a flagged character always comes from iStartRare; otherwise an iRare of 0
            // also falls back to it, so iRare 0 with iStartRare 3 stores 3, while iRare 2 stores
            // 2.
            if (m_pItemInfo[iRow].bSummonCharater[iCol] == true)
            {
                m_pItemInfo[iRow].iRare[iCol]    = pCharData.iStartRare;
            }
            else 
            {
                if (iRare == 0)
                {
                    m_pItemInfo[iRow].iRare[iCol]    = pCharData.iStartRare;
                }
                else
                {
                    m_pItemInfo[iRow].iRare[iCol]    = iRare;
                }
            }
            m_pItemInfo[iRow].iGrade[iCol]       = iGrade;
        }
        else if (pEquipData != null)
        {
            m_pItemInfo[iRow].sIconPath[iCol]    = pItemData.GetIconFileName(false, true, 1);
            m_pItemInfo[iRow].iLevel[iCol]       = iLevel;
            // Only a negative iRare falls back to the equipment's own rarity; 0 is stored as
            // given, so -1 uses pEquipData.iRare.
            if (0 <= iRare )
            {
                m_pItemInfo[iRow].iRare[iCol] = iRare;
            }
            else
            {
                m_pItemInfo[iRow].iRare[iCol] = pEquipData.iRare;
            }
            m_pItemInfo[iRow].iGrade[iCol]       = iGrade;
        }
        else if (pEtcData != null)
        {
            // Etc items set only the icon path; level, rarity and grade keep their zero defaults.
            m_pItemInfo[iRow].sIconPath[iCol]    = pItemData.GetIconFileName(false, true, 1);
        }
    }

    /// <summary>
    /// Number of columns per row, as used by ResetUICount and Update.
    /// </summary>
    public int GetCol()
    {
        return m_iIconCnt;
    }

    public void SetSelectSlot(int iSelectSlot)
    {
        m_iSelectSlot = iSelectSlot;
    }

    /// <summary>
    /// Returns null when the row has no button array; iRow and iCol must lie inside m_Panels and
    /// that row's buttons.
    /// </summary>
    public UnityEngine.GameObject GetItemObject(int iRow, int iCol)
    {
        if (this.m_Panels[iRow].pButtons == null)
        {
            return null;
        }

        return this.m_Panels[iRow].pButtons[iCol].gameObject;
    }

    /// <summary>
    /// Runs per refresh, and fills panels only from data already stored by ResetUICount and
    /// SetIcon.
    /// </summary>
    public void Update(UIBase pUI, bool bAll = false)
    {
        float               fPosY       = 0.0f;
        UITextureInfo       pInfo      = null;

        // While a tutorial is showing, the drag amount is forced to zero on every call.
        if (TutorialManager.IsVisible())
        {
            this.m_pOwnerDraggable.SetDragAmount(0.0f, 0.0f, false);
        }

        for (int i = 0; i < this.m_Panels.Count; i++)
        {
            // The first panel with no root object ends the loop; it is built only when it is panel
            // 0 or the panel above is shown, so at most one panel is set up per call.
            if (this.m_Panels[i].pPanelRootObj == null)
            {
                if ((0 == i) || (true == this.m_Panels[i - 1].pHideObj.gameObject.activeSelf))
                {
                    this.SettingPanelInfo(this.m_Panels[i], i + 1);
                    Reposition(false, false);
                }
                
                break;
            }

            // Rows with fPosY above -170 and below 720 count as in view; for example -100 gives
            // -100 + 170 = 70 > 0, so it is shown, while -200 is not.
            fPosY = GetUIPosY(this.m_Panels[i].pPanelRootObj.gameObject, 2);

            if (this.m_Panels[i].pHideObj == null)
            {
                continue;
            }

            // With bAll set every row is filled, and the hiding branch below never runs.
            if (bAll == true || ((0.0f < fPosY + 170.0f) && (fPosY < 720.0f)))
            {
                if (false == this.m_Panels[i].pHideObj.gameObject.activeSelf)
                {
                    this.m_Panels[i].pHideObj.gameObject.SetActive(true);
                    this.m_Panels[i].bBeforeActive = true;
                }

                for (int iIndex = 0; iIndex < m_iIconCnt; iIndex++)
                {
                    // Maps the cell to its flat item index; with 4 columns and 10 items, row 2
                    // column 2 gives 10, which is not below 10, so that button is hidden.
                    int     iItemIndex  = i * m_iIconCnt + iIndex;
                    if (iItemIndex >= m_iNumber)
                    {
                        this.m_Panels[i].pButtons[iIndex].gameObject.SetActive(false);
                        continue;
                    }

                    // Child lookups include inactive objects, so parts that were turned off can
                    // still be found and turned back on.
                    UnityEngine.Transform[]     pTrans      = this.m_Panels[i].pButtons[iIndex].gameObject.GetComponentsInChildren<UnityEngine.Transform>(true);
                    UILabel[]                   pLabels     = this.m_Panels[i].pButtons[iIndex].gameObject.GetComponentsInChildren<UILabel>(true);
                    UISprite[]                  pSprite     = this.m_Panels[i].pButtons[iIndex].gameObject.GetComponentsInChildren<UISprite>(true);

                    ItemBase              pItemData   = this.m_pItemInfo[i].pItemBase[iIndex];
                    int                   iItemNumber = this.m_pItemInfo[i].iNumber[iIndex];
                    if (pItemData == null)
                    {
                        this.m_Panels[i].pButtons[iIndex].gameObject.SetActive(false);

                        UnityEngine.Debug.Log("ListPanelItem.Update() Error Data");

                        continue;
                    }

                    this.m_Panels[i].pButtons[iIndex].gameObject.SetActive(true);

                    // Registers the tip for this button using the item ID and the stored count.
                    pUI.SetIconTip(pItemData.iID, this.m_Panels[i].pButtons[iIndex].gameObject, this.m_pItemInfo[i].iNumber[iIndex], 0.5f);

                    for (int k = 0; k < pLabels.Length; k++)
                    {
                        if (pLabels[k].name == "QuantityLabel")
                        {
                            // The quantity is blank for a zero count or for equipment; a flagged
                            // character always shows "x1", item 2004 shows the bare number, and
                            // all others show "x" and the count.
                            if (iItemNumber == 0 ||
                                        pItemData.iItemGroup == ITEM_GROUP.EQUIP)
                            {
                                pLabels[k].text = string.Empty;
                            }
                            else if (true == this.m_pItemInfo[i].bSummonCharater[iIndex])
                            {
                                pLabels[k].text = "x" + 1;
                            }
                            else
                            {
                                if (pItemData.iID == 2004)
                                {
                                    pLabels[k].text = string.Empty + iItemNumber;
                                }
                                else 
                                {
                                    pLabels[k].text = "x" + iItemNumber;
                                }
                            }
                            
                        }
                        else if (pLabels[k].name == "EnhanceLabel")
                        {
                            // An enhancement label such as "+3" appears only for equipment with a
                            // stored level above zero; otherwise it is cleared and hidden.
                            if (pItemData.iItemGroup == ITEM_GROUP.EQUIP &&
                                        this.m_pItemInfo[i].iLevel[iIndex] > 0)
                            {
                                pLabels[k].text = "+" + this.m_pItemInfo[i].iLevel[iIndex];
                                pLabels[k].gameObject.SetActive(true);
                            }
                            else
                            {
                                pLabels[k].text = string.Empty;
                                pLabels[k].gameObject.SetActive(false);
                            }
                        }
                        else if (pLabels[k].name == "NameLabel")
                        {
                            pLabels[k].text = pItemData.pItemName;
                        }
                    }

                    for (int k = 0; k < pSprite.Length; k++)
                    {
                        // The frame sprite name is a prefix plus DataManager's grade icon index;
                        // when the cast fails the "1" variant is used, and etc items with rarity 0
                        // also use "SourceIcon1".
                        if (pSprite[k].name == "BoxSprite")
                        {
                            if (pItemData.iItemGroup == ITEM_GROUP.SOURCE)
                            {
                                ItemUpgradeRequirementData      pSource = pItemData as ItemUpgradeRequirementData;
                                if (pSource != null)
                                {
                                    pSprite[k].spriteName = "SourceIcon" + DataManager.Instance().GetGradeIconIndex(pSource.iGrade);
                                }
                                else
                                {
                                    pSprite[k].spriteName = "SourceIcon1";
                                }
                            }
                             
                            else if (pItemData.iItemGroup == ITEM_GROUP.EQUIP)
                            {
                                ItemEquipData       pEquip = pItemData as ItemEquipData;
                                if (pEquip != null)
                                {
                                    pSprite[k].spriteName = "EquipIcon" + DataManager.Instance().GetGradeIconIndex(pEquip.iRare);
                                }
                                else
                                {
                                    pSprite[k].spriteName = "EquipIcon1";
                                }
                            }
                             
                            else if (pItemData.iItemGroup == ITEM_GROUP.ETCS)
                            {
                                ItemEtcData     pEtc = pItemData as ItemEtcData;
                                if (pEtc != null)
                                {
                                    if (pEtc.iRare == 0)
                                    {
                                        pSprite[k].spriteName = "SourceIcon1";
                                    }
                                    else 
                                    {
                                        pSprite[k].spriteName = "SourceIcon" + DataManager.Instance().GetGradeIconIndex(pEtc.iRare);
                                    }
                                }
                                else
                                {
                                    pSprite[k].spriteName = "SourceIcon1";
                                }
                            }
                            else if (pItemData.iItemGroup == ITEM_GROUP.CHAR)
                            {
                                // Character frames switch on the same 999 count threshold that
                                // SetIcon used.
                                if (iItemNumber < 999)
                                {
                                    pSprite[k].spriteName = "CharIcon";
                                }
                                else 
                                {
                                    pSprite[k].spriteName = "HeroIcon";
                                }
                            }
                        }
                        else if (pSprite[k].name == "RareImg")
                        {
                            // The rarity bar shows only for characters with a count of 999 or
                            // more; its x scale is 16 per rarity step, so rarity 3 gives 48 by 16,
                            // and a stored 0 is shown as 1.
                            if (pItemData.iItemGroup == ITEM_GROUP.CHAR &&
                                iItemNumber >= 999)
                            {
                                int iRare = this.m_pItemInfo[i].iRare[iIndex];
                                if (iRare == 0)
                                {
                                    iRare = 1;
                                }
                                pSprite[k].gameObject.SetActive(true);
                                pSprite[k].transform.localScale = new UnityEngine.Vector3(16 * iRare, 16, 1);
                            }
                            else
                            {
                                pSprite[k].gameObject.SetActive(false);
                            }
                        }
                    }

                    for (int k = 0; k < pTrans.Length; k++)
                    {
                        if (pTrans[k].name == "LevelLock")
                        {
                            // When bLevel is true the level lock is hidden. When it is false but
                            // bClass is true, the lock is shown with the equipment's required
                            // level. When both are false, only its label is hidden and the lock
                            // object's active state is left as it was.
                            if (true == this.m_pItemInfo[i].bLevel[iIndex])
                            {
                                pTrans[k].gameObject.SetActive(false);
                            }
                            else if (true == this.m_pItemInfo[i].bClass[iIndex])
                            {
                                pTrans[k].gameObject.SetActive(true);

                                UILabel[] pLevelLabel = pTrans[k].gameObject.GetComponentsInChildren<UILabel>(true);
                                for (int iLabel = 0; iLabel < pLevelLabel.Length; iLabel++)
                                {
                                    if (pLevelLabel[iLabel].name == "LevelLockLabel")
                                    {
                                        pLevelLabel[iLabel].gameObject.SetActive(true);

                                        ItemEquipData     pEquip = this.m_pItemInfo[i].pItemBase[iIndex] as ItemEquipData;
                                        if (pEquip != null)
                                        {
                                            pLevelLabel[iLabel].text = "Lv." + pEquip.iReqLevel;
                                        }
                                    }
                                }
                            }
                            else 
                            {
                                UILabel[] pLevelLabel = pTrans[k].gameObject.GetComponentsInChildren<UILabel>(true);
                                for (int iLabel = 0; iLabel < pLevelLabel.Length; iLabel++)
                                {
                                    if (pLevelLabel[iLabel].name == "LevelLockLabel")
                                    {
                                        pLevelLabel[iLabel].gameObject.SetActive(false);
                                    }
                                }
                            }
                        }
                        else if (pTrans[k].name == "ClassLock")
                        {
                            // The class lock shows whenever bClass is false, separately from the
                            // level lock.
                            if (true == this.m_pItemInfo[i].bClass[iIndex])
                            {
                                pTrans[k].gameObject.SetActive(false);
                            }
                            else 
                            {
                                pTrans[k].gameObject.SetActive(true);
                            }
                        }
                    }

                    // Icons load once per showing; bIconLoad stays false until the texture reports
                    // loaded, so a texture still loading is retried on the next Update.
                    if (false == this.m_Panels[i].bIconLoad[iIndex])
                    {
                        if (this.m_pItemInfo[i].sIconPath[iIndex] != null)
                        {
                            string      sPath   = this.m_pItemInfo[i].sIconPath[iIndex];

                            pInfo = UIManager.Instance().GetUITex(sPath);

                            if (pInfo != null && pInfo.IsLoad() == true)
                            {
                                m_Panels[i].bIconLoad[iIndex] = true;

                                m_Panels[i].pIconTexture[iIndex].m_OriginColor = UnityEngine.Color.white;
                                m_Panels[i].pIconTexture[iIndex].SetCustomTexture(pInfo);

                                // Character icons with a count of 999 or more are moved up by 4
                                // units, and every other icon is reset to the origin, because
                                // these texture objects are reused across rows.
                                if (pItemData.iItemGroup == ITEM_GROUP.CHAR)
                                {
                                    if (iItemNumber >= 999)
                                    {
                                        m_Panels[i].pIconTexture[iIndex].gameObject.transform.localPosition = new UnityEngine.Vector3(0, 4, 0);
                                    }
                                    else 
                                    {
                                        m_Panels[i].pIconTexture[iIndex].gameObject.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
                                    }
                                }
                                else 
                                {
                                    m_Panels[i].pIconTexture[iIndex].gameObject.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
                                }
                            }
                            else if (this.m_Panels[i].pIconTexture[iIndex] != null)
                            {
                                this.m_Panels[i].pIconTexture[iIndex].gameObject.SetActive(false);
                            }
                        }
                    }

                    // A texture that is flagged as loaded but whose object is inactive gets its
                    // own Update call.
                    if (this.m_Panels[i].pIconTexture[iIndex] != null &&
                        this.m_Panels[i].pIconTexture[iIndex].gameObject.activeSelf == false &&
                        true == this.m_Panels[i].bIconLoad[iIndex])
                    {
                        this.m_Panels[i].pIconTexture[iIndex].Update();
                    }
                }
            }
            else if (bAll == false && this.m_Panels[i].pHideObj.gameObject.activeSelf == true)
            {
                this.m_Panels[i].pHideObj.gameObject.SetActive(false);

                for (int iIndex = 0; iIndex < m_iIconCnt; iIndex++)
                {
                    if (this.m_Panels[i].pIconTexture[iIndex] != null)
                    {
                        this.m_Panels[i].pIconTexture[iIndex].gameObject.SetActive(false);
                    }

                    this.m_Panels[i].bIconLoad[iIndex] = false;
                }
            }
        }
    }
}
