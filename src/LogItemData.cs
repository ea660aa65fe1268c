/*
 * Builds ITEM records for LogManager in two steps over one shared list. Each Start* calls Begin,
 * which empties the list and sets the TYPE field, then adds entries through AddItem. Each End*
 * hands a result, code and detail to Finish, which passes every kept entry to LogManager.AddLog
 * and empties the state. Because the list is shared, a Start* before the previous End* discards
 * the earlier entries, and a second End* finds nothing to send. Amounts are signed: spent
 * materials and used items are negative, gained items are positive.
 */
using System.Collections.Generic;

/// <summary>
/// Item log of one request: Start* remembers what the request is about, End* (on a successful
/// ack) sends one ITEM record per remembered item and forgets them. An End without a Start sends
/// nothing.
/// </summary>
public class LogItemData
{
    public string m_sItemType = string.Empty;
    public List<LOG_ITEM_DATA> m_pListItem = new List<LOG_ITEM_DATA>();

    public void Clear()
    {
        m_sItemType = string.Empty;
        m_pListItem.Clear();
    }

    private void Begin(string sItemType)
    {
        Clear();
        m_sItemType = sItemType;
    }

    /// <summary>
    /// COUNT carries an amount for item changes but the slot index for StartEquip, and UID carries
    /// a character TID for StartCostume, so each field means what the calling Start* puts in it.
    /// </summary>
    private void AddItem(int iTID, int iUID, int iCount)
    {
        LOG_ITEM_DATA pData = new LOG_ITEM_DATA();
        pData.m_iTID = iTID;
        pData.m_iUID = iUID;
        pData.m_iCount = iCount;
        m_pListItem.Add(pData);
    }

    /// <summary>
    /// Sends one record per item with a TID, then forgets the request.
    /// </summary>
    private void Finish(string sResult, string sResultCode, string sResultDetail)
    {
        for (int i = 0; i < m_pListItem.Count; i++)
        {
            LOG_ITEM_DATA pData = m_pListItem[i];
            // Only an entry with neither TID nor UID is dropped; equipment entries from
            // AddEquipUID have TID 0 but a UID, so they are still sent.
            if (pData.m_iTID == 0 && pData.m_iUID == 0)
                continue;

            LogManager.AddLog("ITEM", "TYPE", m_sItemType, "ID", pData.m_iTID.ToString(), "UID", pData.m_iUID.ToString(),
                              "COUNT", pData.m_iCount.ToString(), "RESULT", sResult, "CODE", sResultCode, "DETAIL", sResultDetail);
        }

        Clear();
    }

    // ---- items received ----
    public void StartGetItem(ITEM_BASE_DATA[] pItems)
    {
        Begin(LOG_ITEM_TYPE.CHANGE);
        if (pItems == null)
            return;

        for (int i = 0; i < pItems.Length; i++)
        {
            object pItem = pItems[i];
            // Entries with TID 0 or a count of zero or less are skipped, so an array holding only
            // such entries sends nothing on End.
            if (pItem == null || pItems[i].m_ItemTID == 0 || pItems[i].m_ItemCount <= 0)
                continue;

            AddItem(pItems[i].m_ItemTID, 0, pItems[i].m_ItemCount);
        }
    }

    public void StartGetItem(ITEM_BASE_DATA pItem)
    {
        StartGetItem(new ITEM_BASE_DATA[] { pItem });
    }

    public void StartGetItem(int iItemTID, int iCount)
    {
        Begin(LOG_ITEM_TYPE.CHANGE);
        if (iItemTID == 0 || iCount <= 0)
            return;

        AddItem(iItemTID, 0, iCount);
    }

    public void EndGetItem(string sResultCode)
    {
        EndGetItem(sResultCode, string.Empty);
    }

    public void EndGetItem(string sResultCode, string sResultDetail)
    {
        Finish(LOG_ITEM_RESULT.SUCCESS, sResultCode, sResultDetail);
    }

    // ---- items used ----
    public void StartUseItem(int iItemTID, int iCount)
    {
        Begin(LOG_ITEM_TYPE.CHANGE);
        // A count of 0 leaves the list empty, so EndUseItem then sends nothing.
        if (iCount == 0)
            return;

        // The sign is forced negative whatever the caller passes: 3 and -3 are both logged as -3.
        AddItem(iItemTID, 0, -System.Math.Abs(iCount));
    }

    public void EndUseItem()
    {
        EndUseItem(string.Empty);
    }

    public void EndUseItem(string sResultDetail)
    {
        Finish(LOG_ITEM_RESULT.SUCCESS, LOG_ITEM_RESULT_CODE.USE_ITEM, sResultDetail);
    }

    // ---- synthesis: materials in, one item out ----
    public void StartSynthItem(int[] pItemTID, int[] pCount)
    {
        Begin(LOG_ITEM_TYPE.SYNTHESIS);
        if (pItemTID == null || pCount == null)
            return;

        // Arrays are paired by index up to the shorter one: TIDs {101,102} with counts {2} give
        // one entry of -2, and 102 is ignored.
        for (int i = 0; i < pItemTID.Length && i < pCount.Length; i++)
        {
            if (pItemTID[i] == 0 || pCount[i] <= 0)
                continue;

            AddItem(pItemTID[i], 0, -pCount[i]);
        }
    }

    public void EndSynthItem(ITEM_BASE_DATA pResult)
    {
        object pItem = pResult;
        // The result is appended after the materials so that one Finish sends both; its count is
        // logged as given, without a sign change or a check.
        if (pItem != null && pResult.m_ItemTID != 0)
        {
            AddItem(pResult.m_ItemTID, 0, pResult.m_ItemCount);
        }
        Finish(LOG_ITEM_RESULT.SUCCESS, LOG_ITEM_RESULT_CODE.SYNTHESIS_RESULT, LOG_ITEM_RESULT_DETAIL.SYNTHESIS_TYPE_SUMMON);
    }

    // ---- character evolution ----
    public void StartEvolveChar(int iCharacterTID)
    {
        Begin(LOG_ITEM_TYPE.EVOLUTION);
        AddItem(iCharacterTID, 0, 1);
    }

    public void EndEvolveChar()
    {
        Finish(LOG_ITEM_RESULT.SUCCESS, LOG_ITEM_RESULT_CODE.EVOLUTION_RESULT, string.Empty);
    }

    // ---- equipment ----
    public void StartEquip(int iCharacterTID, int iIndex, int iEquipmentUID)
    {
        Begin(LOG_ITEM_TYPE.REPLACE);
        AddItem(iCharacterTID, iEquipmentUID, iIndex);
    }

    public void EndEquip()
    {
        Finish(LOG_ITEM_RESULT.SUCCESS, LOG_ITEM_RESULT_CODE.REPLACE_ITEM, string.Empty);
    }

    public void StartCostume(int iCharacterTID, int iCostumeTID)
    {
        Begin(LOG_ITEM_TYPE.CHANGE);
        AddItem(iCostumeTID, iCharacterTID, 1);
    }

    public void EndCostume()
    {
        Finish(LOG_ITEM_RESULT.SUCCESS, LOG_ITEM_RESULT_CODE.USE_ITEM, LOG_ITEM_CATEGORY.COSTUME);
    }

    public void StartSellEquip(int[] pEquipmentUID)
    {
        Begin(LOG_ITEM_TYPE.CHANGE);
        AddEquipUID(pEquipmentUID);
    }

    public void EndSellEquip()
    {
        Finish(LOG_ITEM_RESULT.SUCCESS, LOG_ITEM_RESULT_CODE.SELL_ITEM, string.Empty);
    }

    /// <summary>
    /// No Start* exists for upgrading, so this sends whatever entries the last Start* left, under
    /// the reinforce code, and nothing if they were already finished.
    /// </summary>
    public void EndUpgradeEquip()
    {
        Finish(LOG_ITEM_RESULT.SUCCESS, LOG_ITEM_RESULT_CODE.REINFORCE_RESULT, string.Empty);
    }

    /// <summary>
    /// Dismantling is logged when it is asked for; the ack closes nothing.
    /// </summary>
    public void StartBreakEquip(int[] pEquipmentUID)
    {
        Begin(LOG_ITEM_TYPE.BREAK);
        AddEquipUID(pEquipmentUID);
        // Because this finishes at once, it also drops any request that was started and not yet
        // ended.
        Finish(LOG_ITEM_RESULT.DESTRUCTION, LOG_ITEM_RESULT_CODE.BREAK_ITEM, string.Empty);
    }

    private void AddEquipUID(int[] pEquipmentUID)
    {
        if (pEquipmentUID == null)
            return;

        for (int i = 0; i < pEquipmentUID.Length; i++)
        {
            if (pEquipmentUID[i] == 0)
                continue;

            AddItem(0, pEquipmentUID[i], 1);
        }
    }
}
