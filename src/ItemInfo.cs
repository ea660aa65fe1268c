/*
 * Holds one list row's cell data in parallel arrays indexed by column; ListPanelItem sizes them in
 * ResetUICount, fills them in SetIcon and reads them in Update.
 */
using UnityEngine;

public class ItemInfo
{
    public ItemBase[]   pItemBase;
    public string[]     sIconPath;
    public string[]     sName;
    public int[]        iButtonType;
    public int[]        iLevel;
    public int[]        iRare;
    public int[]        iGrade;
    public int[]        iNumber;
    public bool[]       bLevel;
    public bool[]       bClass;
    public bool         bBeforeActive;

    public bool[]       bSummonCharater;
}
