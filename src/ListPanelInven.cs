using System.Collections.Generic;

/// <summary>
/// Inventory grid (materials, summon stones, equipment, usable items), m_iIconCnt slots a row.
/// The Sort* methods order the caller's list, then fill the grid from it, so slot index
/// row * GetCol() + col is the index into that list. Slots can carry a check mark (items picked
/// to sell or dismantle) and one slot is the selected one.
/// </summary>
public class ListPanelInven : ListPanelItem
{
	public const int SORT_LEVEL		= 0;
	public const int SORT_PART		= 1;
	public const int SORT_GRADE		= 2;
	public const int SORT_NUMBER	= 3;
	public const int SORT_TUTORIAL	= 4;
	public const int SORT_EXP		= 5;

	protected List<int[]>	m_pInfoTID		= new List<int[]>();		// SetInfo 로 받은 TID (장비는 UID)
	protected List<int[]>	m_pInfoCount	= new List<int[]>();
	protected List<bool[]>	m_pCheck		= new List<bool[]>();

	public new void ResetUICount(int iNumber, bool bCreateUIForce = true)
	{
		base.ResetUICount(iNumber, bCreateUIForce);

		m_pInfoTID.Clear();
		m_pInfoCount.Clear();
		m_pCheck.Clear();
		for (int i = 0; i < m_iRow; i++)
		{
			m_pInfoTID.Add(new int[m_iIconCnt]);
			m_pInfoCount.Add(new int[m_iIconCnt]);
			m_pCheck.Add(new bool[m_iIconCnt]);
		}
	}

	/// <summary>
	/// Number of items in the grid (not rows).
	/// </summary>
	public int GetNumber()
	{
		return m_iNumber;
	}

	public void SetInfo(int iRow, int iCol, int iTID)
	{
		SetInfo(iRow, iCol, iTID, 0);
	}

	public void SetInfo(int iRow, int iCol, int iTID, int iCount)
	{
		if (iRow < 0 || iRow >= m_pInfoTID.Count || iCol < 0 || iCol >= m_iIconCnt)
			return;

		m_pInfoTID[iRow][iCol] = iTID;
		m_pInfoCount[iRow][iCol] = iCount;
	}

	public void SetCheck(int iRow, int iCol, bool bCheck)
	{
		if (iRow < 0 || iRow >= m_pCheck.Count || iCol < 0 || iCol >= m_iIconCnt)
			return;

		m_pCheck[iRow][iCol] = bCheck;
		ApplyMark(iRow, iCol);
	}

	public bool IsCheck(int iRow, int iCol)
	{
		if (iRow < 0 || iRow >= m_pCheck.Count || iCol < 0 || iCol >= m_iIconCnt)
			return false;

		return m_pCheck[iRow][iCol];
	}

	public new void SetSelectSlot(int iSelectSlot)
	{
		int iOld = m_iSelectSlot;
		base.SetSelectSlot(iSelectSlot);

		if (m_iIconCnt <= 0)
			return;

		if (iOld >= 0)
			ApplyMark(iOld / m_iIconCnt, iOld % m_iIconCnt);
		if (iSelectSlot >= 0)
			ApplyMark(iSelectSlot / m_iIconCnt, iSelectSlot % m_iIconCnt);
	}

	/// <summary>
	/// Draws the visible rows (see ListPanelItem.Update), then the check and selection marks.
	/// </summary>
	public new void Update(UIBase pUI, bool bAll = false)
	{
		base.Update(pUI, bAll);

		for (int i = 0; i < m_Panels.Count && i < m_pCheck.Count; i++)
		{
			if (m_Panels[i].pPanelRootObj == null)
				break;

			if (m_Panels[i].bSettingUI)
				continue;

			for (int j = 0; j < m_iIconCnt; j++)
			{
				ApplyMark(i, j);
			}
			m_Panels[i].bSettingUI = true;
		}
	}

	/// <summary>
	/// Shows the "CheckSprite" and "SelectSprite" children of a slot's button as its state says.
	/// </summary>
	protected void ApplyMark(int iRow, int iCol)
	{
		if (iRow < 0 || iRow >= m_Panels.Count || iRow >= m_pCheck.Count)
			return;

		UnityEngine.GameObject pButton = GetItemObject(iRow, iCol);
		if (pButton == null)
			return;

		UISprite[] pSprites = pButton.GetComponentsInChildren<UISprite>(true);
		for (int k = 0; k < pSprites.Length; k++)
		{
			if (pSprites[k].name == "CheckSprite")
			{
				pSprites[k].gameObject.SetActive(m_pCheck[iRow][iCol]);
			}
			else if (pSprites[k].name == "SelectSprite")
			{
				pSprites[k].gameObject.SetActive(iRow * m_iIconCnt + iCol == m_iSelectSlot);
			}
		}
	}

	// ------------------------------------------------------------------ 정렬

	/// <summary>
	/// Order of two equipment items. The key of the sort type comes first (descending or
	/// ascending as asked), then higher rarity, higher level, lower TID and lower UID, so the
	/// order is always the same for the same items.
	/// </summary>
	public static int CompareEquip(JCItemEquip pDest, ItemEquipData pDestData, JCItemEquip pSour, ItemEquipData pSourData, int iSortType, bool bDescending)
	{
		int iDestKey = 0, iSourKey = 0;
		switch (iSortType)
		{
		case SORT_LEVEL:
			iDestKey = pDest.m_Level;
			iSourKey = pSour.m_Level;
			break;
		case SORT_PART:
			iDestKey = pDestData != null ? pDestData.iItemType : 0;
			iSourKey = pSourData != null ? pSourData.iItemType : 0;
			break;
		case SORT_GRADE:
			iDestKey = pDestData != null ? pDestData.iRare : pDest.m_Rare;
			iSourKey = pSourData != null ? pSourData.iRare : pSour.m_Rare;
			break;
		case SORT_EXP:
			iDestKey = pDest.m_EXP;
			iSourKey = pSour.m_EXP;
			break;
		}

		int iVal = bDescending ? iSourKey.CompareTo(iDestKey) : iDestKey.CompareTo(iSourKey);
		if (iVal != 0)
			return iVal;

		int iDestRare = pDestData != null ? pDestData.iRare : pDest.m_Rare;
		int iSourRare = pSourData != null ? pSourData.iRare : pSour.m_Rare;
		iVal = iSourRare.CompareTo(iDestRare);
		if (iVal == 0) iVal = pSour.m_Level.CompareTo(pDest.m_Level);
		if (iVal == 0) iVal = pDest.m_TID.CompareTo(pSour.m_TID);
		if (iVal == 0) iVal = pDest.m_UID.CompareTo(pSour.m_UID);
		return iVal;
	}

	/// <summary>
	/// Order of two stacks of material or usable items: the key of the sort type (grade or rarity,
	/// count, experience), then higher grade, larger stack and lower TID.
	/// </summary>
	public static int CompareMaterial(JCItemMaterial pDest, int iDestGrade, int iDestExp, JCItemMaterial pSour, int iSourGrade, int iSourExp, int iSortType, bool bDescending)
	{
		int iDestKey = 0, iSourKey = 0;
		switch (iSortType)
		{
		case SORT_GRADE:
			iDestKey = iDestGrade;
			iSourKey = iSourGrade;
			break;
		case SORT_NUMBER:
			iDestKey = pDest.m_Count;
			iSourKey = pSour.m_Count;
			break;
		case SORT_EXP:
			iDestKey = iDestExp;
			iSourKey = iSourExp;
			break;
		}

		int iVal = bDescending ? iSourKey.CompareTo(iDestKey) : iDestKey.CompareTo(iSourKey);
		if (iVal == 0) iVal = iSourGrade.CompareTo(iDestGrade);
		if (iVal == 0) iVal = pSour.m_Count.CompareTo(pDest.m_Count);
		if (iVal == 0) iVal = pDest.m_TID.CompareTo(pSour.m_TID);
		return iVal;
	}

	/// <summary>
	/// Sorts the equipment and fills the grid with it; items whose UID is in pSelectUID are
	/// checked.
	/// </summary>
	public void SortEquipItem(List<JCItemEquip> pList, List<int> pSelectUID, int iSortType, bool bReposition, bool bDescending = true)
	{
		if (pList == null)
			return;

		Dictionary<int, ItemEquipData> pDatas = new Dictionary<int, ItemEquipData>();
		for (int i = 0; i < pList.Count; i++)
		{
			if (!pDatas.ContainsKey(pList[i].m_TID))
				pDatas.Add(pList[i].m_TID, DataManager.Instance().GetItemEquipData(pList[i].m_TID));
		}

		pList.Sort(delegate (JCItemEquip a, JCItemEquip b)
		{
			return CompareEquip(a, pDatas[a.m_TID], b, pDatas[b.m_TID], iSortType, bDescending);
		});

		FillEquip(pList, pSelectUID, bReposition);
	}

	/// <summary>
	/// Tutorial order: the item the tutorial points at (the lowest TID, the first one handed out)
	/// comes first.
	/// </summary>
	public void SortEquipItemTutorial(List<JCItemEquip> pList, List<int> pSelectUID, bool bReposition)
	{
		if (pList == null)
			return;

		pList.Sort(delegate (JCItemEquip a, JCItemEquip b)
		{
			int iVal = a.m_TID.CompareTo(b.m_TID);
			if (iVal == 0) iVal = a.m_UID.CompareTo(b.m_UID);
			return iVal;
		});

		FillEquip(pList, pSelectUID, bReposition);
	}

	protected void FillEquip(List<JCItemEquip> pList, List<int> pSelectUID, bool bReposition)
	{
		ResetUICount(pList.Count, false);

		for (int i = 0; i < pList.Count; i++)
		{
			int iRow = i / m_iIconCnt, iCol = i % m_iIconCnt;
			JCItemEquip pEquip = pList[i];

			SetIcon(iRow, iCol, pEquip.m_TID, pEquip.m_Level, -1, pEquip.m_Grade, 1);
			SetInfo(iRow, iCol, pEquip.m_UID, 1);
			m_pCheck[iRow][iCol] = (pSelectUID != null && pSelectUID.Contains(pEquip.m_UID));
		}

		Refresh(bReposition);
	}

	/// <summary>
	/// Sorts the upgrade materials and fills the grid; materials whose TID is in pSelectTID are
	/// checked.
	/// </summary>
	public void SortMaterialItem(ref List<JCItemMaterial> pList, List<int> pSelectTID, int iSortType, bool bReposition, bool bDescending = true)
	{
		if (pList == null)
			return;

		Dictionary<int, ItemUpgradeRequirementData> pDatas = new Dictionary<int, ItemUpgradeRequirementData>();
		for (int i = 0; i < pList.Count; i++)
		{
			if (!pDatas.ContainsKey(pList[i].m_TID))
				pDatas.Add(pList[i].m_TID, DataManager.Instance().GetItemUpgradeRequirementData(pList[i].m_TID));
		}

		pList.Sort(delegate (JCItemMaterial a, JCItemMaterial b)
		{
			ItemUpgradeRequirementData da = pDatas[a.m_TID], db = pDatas[b.m_TID];
			return CompareMaterial(a, da != null ? da.iGrade : 0, da != null ? da.iEXP : 0,
			                       b, db != null ? db.iGrade : 0, db != null ? db.iEXP : 0, iSortType, bDescending);
		});

		FillMaterial(pList, pSelectTID, bReposition);
	}

	/// <summary>
	/// Sorts the usable items together with their table rows (the two lists stay aligned) and
	/// fills the grid.
	/// </summary>
	public void SortEtcItem(List<JCItemMaterial> pList, List<ItemEtcData> pDataList, int iSortType, bool bReposition, bool bDescending = true)
	{
		if (pList == null || pDataList == null)
			return;

		List<int> pOrder = new List<int>();
		for (int i = 0; i < pList.Count && i < pDataList.Count; i++)
			pOrder.Add(i);

		pOrder.Sort(delegate (int a, int b)
		{
			ItemEtcData da = pDataList[a], db = pDataList[b];
			return CompareMaterial(pList[a], da != null ? da.iRare : 0, da != null ? da.iEXP : 0,
			                       pList[b], db != null ? db.iRare : 0, db != null ? db.iEXP : 0, iSortType, bDescending);
		});

		List<JCItemMaterial> pSortList = new List<JCItemMaterial>();
		List<ItemEtcData> pSortData = new List<ItemEtcData>();
		for (int i = 0; i < pOrder.Count; i++)
		{
			pSortList.Add(pList[pOrder[i]]);
			pSortData.Add(pDataList[pOrder[i]]);
		}
		pList.Clear();
		pList.AddRange(pSortList);
		pDataList.Clear();
		pDataList.AddRange(pSortData);

		FillMaterial(pList, null, bReposition);
	}

	protected void FillMaterial(List<JCItemMaterial> pList, List<int> pSelectTID, bool bReposition)
	{
		ResetUICount(pList.Count, false);

		for (int i = 0; i < pList.Count; i++)
		{
			int iRow = i / m_iIconCnt, iCol = i % m_iIconCnt;
			JCItemMaterial pMaterial = pList[i];

			SetIcon(iRow, iCol, pMaterial.m_TID, 0, 0, 0, pMaterial.m_Count);
			SetInfo(iRow, iCol, pMaterial.m_TID, pMaterial.m_Count);
			m_pCheck[iRow][iCol] = (pSelectTID != null && pSelectTID.Contains(pMaterial.m_TID));
		}

		Refresh(bReposition);
	}
}
