using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Card grid of heroes, m_iRowCount cards a line: the owned heroes first, then (unless only owned
/// ones are asked for) the playable heroes not owned yet. m_MyUnitSort is the display order, and
/// index line * m_iRowCount + slot maps a button to its entry.
/// </summary>
public class UnitListPanel
{
	public int							m_iHaveUnitCount		= 0;		// 보유 영웅 수
	public int							m_iNoneHaveUnitCount	= 0;		// 미보유 영웅 수

	protected int						m_iLineCount			= 0;
	protected int						m_iRowCount				= 4;		// 한줄의 유닛 갯수
	protected bool						m_bReposition			= false;
	protected bool						m_bHideSlot				= false;	// 편성 표시를 숨긴다
	protected bool						m_bHideNew				= false;	// 새 영웅 표시를 숨긴다
	protected bool						m_bOnlyHave				= false;	// 보유 영웅만
	protected List<int>					m_pExceptTID			= null;		// 목록에서 뺄 영웅
	protected EPlaySlotType				m_eSlotType				= EPlaySlotType.EPlaySlotType_Stage;

	protected DragPanel					m_pMyHeroPanel			= new DragPanel();
	protected List<UnitSortInfo>		m_MyUnitSort			= new List<UnitSortInfo>();
	protected UIBase					m_pUI					= null;

	public UnitListPanel()
	{
	}

	public void Create(UIBase pUI, bool bHideSlot, bool bHideNew, bool bOnlyHave, int iSubJob)
	{
		Create(pUI, bHideSlot, bHideNew, bOnlyHave, iSubJob, null, 4, EPlaySlotType.EPlaySlotType_Stage);
	}

	/// <summary>
	/// Builds one icon and one button per card of a line, then fills the grid for iSubJob (the
	/// class, at or below zero for all).
	/// </summary>
	public void Create(UIBase pUI, bool bHideSlot, bool bHideNew, bool bOnlyHave, int iSubJob, List<int> pExceptTID, int iRowCount, EPlaySlotType eSlotType)
	{
		m_pUI = pUI;
		m_bHideSlot = bHideSlot;
		m_bHideNew = bHideNew;
		m_bOnlyHave = bOnlyHave;
		m_pExceptTID = pExceptTID;
		m_iRowCount = iRowCount > 0 ? iRowCount : 4;
		m_eSlotType = eSlotType;

		m_pMyHeroPanel.Create(pUI.GetParentUI());
		m_pMyHeroPanel.SettingIconCnt(m_iRowCount, "ItemCard");
		m_pMyHeroPanel.SettingButtonCnt(m_iRowCount);
		for (int i = 0; i < m_iRowCount; i++)
			m_pMyHeroPanel.SettingButtonInfo(i, "ItemButton" + (i + 1));

		Refresh(true, iSubJob);
	}

	public int GetNowSortUnitCount()
	{
		return m_MyUnitSort.Count;
	}

	public UnitSortInfo GetUnitSortInfo(int iCount)
	{
		if (iCount < 0 || iCount >= m_MyUnitSort.Count)
			return null;

		return m_MyUnitSort[iCount];
	}

	/// <summary>
	/// Card of an entry, null while its line is not built.
	/// </summary>
	public GameObject GetUnitUI(int iCount)
	{
		UnitSortInfo pInfo = GetUnitSortInfo(iCount);
		if (pInfo == null)
			return null;

		return pInfo.pObject;
	}

	/// <summary>
	/// Sort order: owned before not owned; among owned, heroes in the party of the list's slot
	/// type first, then higher level, grade and rarity; not owned ones by higher starting rarity;
	/// last the lower TID.
	/// </summary>
	public static int SortUnit(UnitSortInfo pDest, UnitSortInfo pSour, EPlaySlotType eSlotType)
	{
		int val = (pSour.pServerData != null).CompareTo(pDest.pServerData != null);
		if (val != 0)
			return val;

		if (pDest.pServerData != null && pSour.pServerData != null)
		{
			bool bDestSlot = pDest.pServerData.GetSlotUnitNumber(eSlotType) > 0;
			bool bSourSlot = pSour.pServerData.GetSlotUnitNumber(eSlotType) > 0;
			val = bSourSlot.CompareTo(bDestSlot);
			if (val == 0) val = pSour.pServerData.m_Level.CompareTo(pDest.pServerData.m_Level);
			if (val == 0) val = pSour.pServerData.m_Grade.CompareTo(pDest.pServerData.m_Grade);
			if (val == 0) val = pSour.pServerData.m_Rare.CompareTo(pDest.pServerData.m_Rare);
		}
		else if (pDest.pClientData != null && pSour.pClientData != null)
		{
			val = pSour.pClientData.iStartRare.CompareTo(pDest.pClientData.iStartRare);
		}

		if (val == 0)
			val = pDest.iTID.CompareTo(pSour.iTID);
		return val;
	}

	/// <summary>
	/// Rebuilds the entries: owned heroes with table data, then the playable heroes not owned
	/// (unless only owned ones are listed), filtered by class and without the excepted TIDs.
	/// </summary>
	public void SortItems(int iSubJob)
	{
		m_MyUnitSort.Clear();
		m_iHaveUnitCount = 0;
		m_iNoneHaveUnitCount = 0;

		List<UnitSortInfo> pHave = new List<UnitSortInfo>();
		List<UnitSortInfo> pNoneHave = new List<UnitSortInfo>();

		Dictionary<int, JCItemCharacter> pServerDic = JCNetworkManager.Instance.GetItemCharacterDic();
		if (pServerDic != null)
		{
			foreach (JCItemCharacter pServer in pServerDic.Values)
			{
				CharacterData pClient = DataManager.Instance().GetCharacterData(pServer.m_TID);
				if (pClient == null || !IsListed(pClient, iSubJob))
					continue;

				UnitSortInfo pInfo = new UnitSortInfo();
				pInfo.SetServerData(pServer, pClient);
				pHave.Add(pInfo);
			}
		}

		if (!m_bOnlyHave)
		{
			Dictionary<int, CharacterData> pClientDic = DataManager.Instance().GetCharacterDic();
			if (pClientDic != null)
			{
				foreach (CharacterData pClient in pClientDic.Values)
				{
					if (pClient.iPlayable == 0 || !IsListed(pClient, iSubJob))
						continue;
					if (pServerDic != null && pServerDic.ContainsKey(pClient.iID))
						continue;

					UnitSortInfo pInfo = new UnitSortInfo();
					pInfo.SetServerData(null, pClient);
					pNoneHave.Add(pInfo);
				}
			}
		}

		EPlaySlotType eSlotType = m_eSlotType;
		pHave.Sort(delegate (UnitSortInfo a, UnitSortInfo b) { return SortUnit(a, b, eSlotType); });
		pNoneHave.Sort(delegate (UnitSortInfo a, UnitSortInfo b) { return SortUnit(a, b, eSlotType); });

		m_iHaveUnitCount = pHave.Count;
		m_iNoneHaveUnitCount = pNoneHave.Count;
		m_MyUnitSort.AddRange(pHave);
		m_MyUnitSort.AddRange(pNoneHave);
	}

	protected bool IsListed(CharacterData pClient, int iSubJob)
	{
		if (iSubJob > 0 && pClient.iJobType != iSubJob)
			return false;
		if (m_pExceptTID != null && m_pExceptTID.Contains(pClient.iID))
			return false;
		return true;
	}

	/// <summary>
	/// Re-sorts for iSubJob and lays the grid out again; the line count rounds up (9 heroes at 4
	/// a line make 3 lines).
	/// </summary>
	public void Refresh(bool bReposition, int iSubJob)
	{
		if (bReposition) m_pMyHeroPanel.Refresh(true);

		SortItems(iSubJob);

		int iUnitMaxCount = m_MyUnitSort.Count;
		m_iLineCount = iUnitMaxCount / m_iRowCount;
		if (iUnitMaxCount % m_iRowCount != 0)
			m_iLineCount++;

		m_pMyHeroPanel.ResetUICount(m_iLineCount, false);
		m_bReposition = bReposition;

		for (int i = 0; i < m_pMyHeroPanel.GetPanelCount(); i++)
		{
			PanelItemInfo pInfo = m_pMyHeroPanel.GetPanel(i);
			if (pInfo == null)
				continue;

			pInfo.bSettingUI = false;
			if (pInfo.pPanelRootObj != null)
				SetItemLine(pInfo, i);
		}
	}

	/// <summary>
	/// Run every frame: builds at most one missing line (after a shown one), fills the lines in
	/// view and loads their icons, hides the lines that left the view.
	/// </summary>
	public bool Update()
	{
		int iCount = m_pMyHeroPanel.GetPanelCount();
		bool bPanelChange = false;

		for (int j = 0; j < iCount; j++)
		{
			PanelItemInfo pInfo = m_pMyHeroPanel.GetPanel(j);
			if (pInfo == null)
				continue;

			if (pInfo.pPanelRootObj == null)
			{
				if (j == 0 || (m_pMyHeroPanel.GetPanel(j - 1).pHideObj != null && m_pMyHeroPanel.GetPanel(j - 1).pHideObj.activeSelf))
				{
					m_pMyHeroPanel.SettingPanelInfo(pInfo, j + 1);
					SetItemLine(pInfo, j);
					bPanelChange = true;
				}
				break;
			}

			if (pInfo.pHideObj == null)
				continue;

			if (m_pMyHeroPanel.IsClipIn(pInfo.pPanelRootObj))
			{
				if (!pInfo.pHideObj.activeSelf)
					pInfo.pHideObj.SetActive(true);

				for (int i = 0; i < m_iRowCount; ++i)
				{
					UnitSortInfo pUnit = GetUnitSortInfo(j * m_iRowCount + i);
					if (pUnit == null || pInfo.pButtons[i] == null)
						continue;

					if (!pInfo.bSettingUI)
						SetUIInfo(pUnit, pInfo.pButtons[i].gameObject);

					if (!pInfo.bIconLoad[i] && pInfo.pIconTexture[i] != null && pUnit.pClientData != null)
					{
						int iCostume = (pUnit.pServerData != null && pUnit.pServerData.m_CostumeTID > 0) ? pUnit.pServerData.m_CostumeTID : 1;
						UITextureInfo pTex = UIManager.Instance().GetUITex(pUnit.pClientData.GetIconFileName(false, false, iCostume));
						if (pTex != null && pTex.IsLoad())
						{
							pInfo.bIconLoad[i] = true;
							pInfo.pIconTexture[i].m_OriginColor = Color.white;
							pInfo.pIconTexture[i].SetCustomTexture(pTex);
							pInfo.pIconTexture[i].gameObject.SetActive(true);

							// Heroes not owned yet are drawn in grayscale.
							Shader pShader = Shader.Find(pUnit.pServerData == null ? "Unlit/Transparent GrayScale" : "Unlit/Transparent Colored");
							if (pShader != null)
								pInfo.pIconTexture[i].shader = pShader;
						}
					}
				}
				pInfo.bSettingUI = true;
			}
			else if (pInfo.pHideObj.activeSelf)
			{
				pInfo.pHideObj.SetActive(false);
				for (int i = 0; i < m_iRowCount; ++i)
				{
					if (pInfo.pIconTexture[i] != null)
						pInfo.pIconTexture[i].gameObject.SetActive(false);
					pInfo.bIconLoad[i] = false;
				}
			}
		}

		if (bPanelChange)
			m_pMyHeroPanel.Reposition(false);

		if (m_bReposition)
		{
			m_pMyHeroPanel.Reposition(true);
			m_bReposition = false;
		}
		return true;
	}

	/// <summary>
	/// Binds a line's buttons to their entries; slots past the end of the list are hidden.
	/// </summary>
	public void SetItemLine(PanelItemInfo pInfo, int iLineCount)
	{
		if (pInfo == null || pInfo.pPanelRootObj == null)
			return;

		if (pInfo.pHideObj != null)
			pInfo.pHideObj.SetActive(true);

		int iUnitStartIndex = m_iRowCount * iLineCount;
		for (int i = 0; i < m_iRowCount; i++, iUnitStartIndex++)
		{
			if (pInfo.pButtons[i] == null)
				continue;

			UnitSortInfo pUnit = GetUnitSortInfo(iUnitStartIndex);
			if (pUnit != null)
			{
				pInfo.pButtons[i].gameObject.SetActive(true);
				pUnit.pObject = pInfo.pButtons[i].gameObject;
			}
			else
			{
				pInfo.pButtons[i].gameObject.SetActive(false);
			}

			pInfo.bIconLoad[i] = false;
			if (pInfo.pIconTexture[i] != null)
				pInfo.pIconTexture[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fills one card's labels and sprites by their child names; a hero not owned shows no level,
	/// rarity or party mark.
	/// </summary>
	public void SetUIInfo(UnitSortInfo pUnit, GameObject gs)
	{
		JCItemCharacter pServer = pUnit.pServerData;
		CharacterData pClient = pUnit.pClientData;
		if (gs == null || pClient == null)
			return;

		UILabel[] pLabels = gs.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "NameLabel")
			{
				pLabels[i].text = pClient.pItemName;
			}
			else if (pLabels[i].name == "LevelLabel")
			{
				pLabels[i].gameObject.SetActive(pServer != null);
				if (pServer != null)
					pLabels[i].text = "LV." + pServer.m_Level;
			}
			else if (pLabels[i].name == "ClassLabel" || pLabels[i].name == "ClassNLabel")
			{
				pLabels[i].text = DataManager.Instance().GetJobString(pClient.iJobType);
			}
			else if (pLabels[i].name == "SlotLabel")
			{
				int iSlot = pServer != null ? pServer.GetSlotUnitNumber(m_eSlotType) : 0;
				pLabels[i].gameObject.SetActive(!m_bHideSlot && iSlot > 0);
				pLabels[i].text = iSlot > 0 ? iSlot.ToString() : string.Empty;
			}
		}

		UISprite[] pSprites = gs.GetComponentsInChildren<UISprite>(true);
		for (int i = 0; i < pSprites.Length; i++)
		{
			if (pSprites[i].name == "CardSprite")
			{
				pSprites[i].spriteName = pServer != null ? "CardActive" : "CardDeactive";
			}
			else if (pSprites[i].name == "BoxSprite")
			{
				pSprites[i].spriteName = "HeroIcon" + (pServer != null ? pServer.m_Grade : 1);
			}
			else if (pSprites[i].name == "RareImg")
			{
				pSprites[i].gameObject.SetActive(pServer != null);
				if (pServer != null)
					pSprites[i].transform.localScale = new Vector3(pServer.m_Rare * 20, 20, 1);
			}
			else if (pSprites[i].name == "SlotSprite")
			{
				pSprites[i].gameObject.SetActive(!m_bHideSlot && pServer != null && pServer.GetSlotUnitNumber(m_eSlotType) > 0);
			}
			else if (pSprites[i].name == "NewImg")
			{
				pSprites[i].gameObject.SetActive(!m_bHideNew && pServer != null && !DataManager.Instance().IsBeforeHaveUnit(pServer.m_TID));
			}
			else if (pSprites[i].name == "ExpGauge")
			{
				if (pServer != null && m_pUI != null)
					m_pUI.SetCharExpProgress(pSprites[i], 232f, pServer.m_Level, pServer.m_EXP, pServer.m_Level, pServer.m_EXP, false);
			}
		}
	}

	/// <summary>
	/// Entry of a pressed card, null when the object is not a card of this list.
	/// </summary>
	public UnitSortInfo OnClick(GameObject gs)
	{
		int iLine = -1, iSlot = -1;
		if (!m_pMyHeroPanel.GetButtonByGO(gs, out iLine, out iSlot))
			return null;

		return GetUnitSortInfo(iLine * m_iRowCount + iSlot);
	}
}
