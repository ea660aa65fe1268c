using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scrolling list of rows. Create finds the draggable panel, its clipping panel and its grid under
/// the given object, and takes the grid's first child as the row template (kept inactive). Each row
/// is a PanelItemInfo; rows are cloned from the template either at once (ResetUICount with
/// bCreateUIForce) or one at a time by the owner's update (SettingPanelInfo). A row's buttons are
/// found by the names given to SettingButtonInfo, and its icon textures by the icon name under
/// each button.
/// </summary>
public class DragPanel
{
	public List<PanelItemInfo> m_Panels = new List<PanelItemInfo>();
	public int m_iIconCnt = 0;
	public UIDraggablePanel m_pOwnerDraggable = null;
	public UIGrid m_pOwnerGrid = null;
	public UIPanel m_pOwnerPanel = null;

	protected GameObject m_pParent = null;
	protected GameObject m_pTemplate = null;
	protected string m_strIconName = string.Empty;
	protected string m_strIconFileName = string.Empty;
	protected string[] m_strButtonNames = new string[0];
	protected int m_iSubTexCnt = 0;

	public DragPanel()
	{
	}

	public void Create(GameObject pParent)
	{
		m_pParent = pParent;
		m_Panels.Clear();
		if (pParent == null)
		{
			return;
		}

		UIDraggablePanel[] pDrags = pParent.GetComponentsInChildren<UIDraggablePanel>(true);
		if (pDrags.Length > 0)
		{
			m_pOwnerDraggable = pDrags[0];
			m_pOwnerPanel = m_pOwnerDraggable.GetComponent<UIPanel>();
		}

		GameObject pGridRoot = (m_pOwnerDraggable != null) ? m_pOwnerDraggable.gameObject : pParent;
		UIGrid[] pGrids = pGridRoot.GetComponentsInChildren<UIGrid>(true);
		if (pGrids.Length > 0)
		{
			m_pOwnerGrid = pGrids[0];
		}
		if (m_pOwnerPanel == null)
		{
			UIPanel[] pPanels = pGridRoot.GetComponentsInChildren<UIPanel>(true);
			if (pPanels.Length > 0)
			{
				m_pOwnerPanel = pPanels[0];
			}
		}

		Transform pTemplateParent = (m_pOwnerGrid != null) ? m_pOwnerGrid.transform : pGridRoot.transform;
		if (pTemplateParent.childCount > 0)
		{
			m_pTemplate = pTemplateParent.GetChild(0).gameObject;
			// The template stays in the panel (so its buttons are wired with the panel's) but is
			// never shown itself.
			m_pTemplate.SetActive(false);
		}
	}

	public GameObject GetParent()
	{
		return m_pParent;
	}

	public void SettingIconCnt(int iCnt, string strIconName)
	{
		m_iIconCnt = iCnt;
		m_strIconName = strIconName;
	}

	public void SettingButtonCnt(int iCnt)
	{
		m_strButtonNames = new string[iCnt];
	}

	public void SettingButtonInfo(int iIndex, string strButtonName)
	{
		if (iIndex < 0 || iIndex >= m_strButtonNames.Length)
		{
			return;
		}
		m_strButtonNames[iIndex] = strButtonName;
	}

	/// <summary>
	/// File name prefix of the icons set through SetIconIndex, e.g. "unit/icon_" + 0121.
	/// </summary>
	public void SetIconName(string strName)
	{
		m_strIconFileName = strName;
	}

	/// <summary>
	/// Icon number of one slot of a row; Update loads m_strIconFileName + the number (4 digits).
	/// </summary>
	public void SetIconIndex(int iRow, int iIndex, int iCol)
	{
		PanelItemInfo pInfo = GetPanel(iRow);
		if (pInfo == null || pInfo.iIconID == null || iCol < 0 || iCol >= pInfo.iIconID.Length)
		{
			return;
		}
		if (pInfo.iIconID[iCol] != iIndex)
		{
			pInfo.bIconLoad[iCol] = false;
		}
		pInfo.iIconID[iCol] = iIndex;
	}

	public int GetSubTexCount()
	{
		return m_iSubTexCnt;
	}

	/// <summary>
	/// Sets the number of rows. Rows past the count are destroyed; new rows are added unbuilt, and
	/// built at once when bCreateUIForce is true.
	/// </summary>
	public void ResetUICount(int iCount, bool bCreateUIForce = true)
	{
		if (iCount < 0)
		{
			iCount = 0;
		}
		while (m_Panels.Count > iCount)
		{
			PanelItemInfo pLast = m_Panels[m_Panels.Count - 1];
			if (pLast.pPanelRootObj != null)
			{
				pLast.pPanelRootObj.transform.parent = null;
				Object.Destroy(pLast.pPanelRootObj);
			}
			m_Panels.RemoveAt(m_Panels.Count - 1);
		}
		while (m_Panels.Count < iCount)
		{
			m_Panels.Add(new PanelItemInfo());
		}

		if (bCreateUIForce)
		{
			for (int i = 0; i < m_Panels.Count; i++)
			{
				if (m_Panels[i].pPanelRootObj == null)
				{
					SettingPanelInfo(m_Panels[i], i + 1);
				}
			}
		}
		Reposition(true);
	}

	/// <summary>
	/// Builds one row from the template under the grid and binds its buttons and icons.
	/// </summary>
	public void SettingPanelInfo(PanelItemInfo pInfo, int iIndex)
	{
		if (pInfo == null || m_pTemplate == null)
		{
			return;
		}
		GameObject pRow = Object.Instantiate(m_pTemplate);
		if (pRow == null)
		{
			return;
		}
		Transform pGridTrans = m_pTemplate.transform.parent;
		pRow.name = m_pTemplate.name + string.Format("{0:000}", iIndex);
		pRow.transform.parent = pGridTrans;
		pRow.transform.localPosition = m_pTemplate.transform.localPosition;
		pRow.transform.localScale = m_pTemplate.transform.localScale;
		pRow.SetActive(true);

		pInfo.pPanelRootObj = pRow;
		pInfo.pHideObj = (pRow.transform.childCount > 0) ? pRow.transform.GetChild(0).gameObject : pRow;
		pInfo.pHideObj.SetActive(true);

		UIButton[] pAllButtons = pRow.GetComponentsInChildren<UIButton>(true);
		pInfo.pButtons = new UIButton[m_strButtonNames.Length];
		for (int i = 0; i < m_strButtonNames.Length; i++)
		{
			for (int j = 0; j < pAllButtons.Length; j++)
			{
				if (pAllButtons[j].name == m_strButtonNames[i])
				{
					pInfo.pButtons[i] = pAllButtons[j];
					break;
				}
			}
		}

		pInfo.pIconTexture = new UITexture[m_iIconCnt];
		pInfo.bIconLoad = new bool[m_iIconCnt];
		pInfo.iIconID = new int[m_iIconCnt];
		pInfo.strIconID = new string[m_iIconCnt];
		pInfo.pSubIconTexture = new UITexture[m_iIconCnt, m_iSubTexCnt];
		pInfo.bSubIconLoad = new bool[m_iIconCnt, m_iSubTexCnt];

		if (m_iIconCnt > 0 && !string.IsNullOrEmpty(m_strIconName))
		{
			// One icon per button when there are as many icons as buttons; otherwise the row's
			// icons in order.
			bool bPerButton = (m_iIconCnt == pInfo.pButtons.Length);
			List<UITexture> pRowIcons = new List<UITexture>();
			UITexture[] pAllTex = pRow.GetComponentsInChildren<UITexture>(true);
			for (int j = 0; j < pAllTex.Length; j++)
			{
				if (pAllTex[j].name == m_strIconName)
				{
					pRowIcons.Add(pAllTex[j]);
				}
			}
			for (int i = 0; i < m_iIconCnt; i++)
			{
				UITexture pFound = null;
				if (bPerButton && pInfo.pButtons[i] != null)
				{
					UITexture[] pBtnTex = pInfo.pButtons[i].GetComponentsInChildren<UITexture>(true);
					for (int j = 0; j < pBtnTex.Length; j++)
					{
						if (pBtnTex[j].name == m_strIconName)
						{
							pFound = pBtnTex[j];
							break;
						}
					}
				}
				if (pFound == null && i < pRowIcons.Count)
				{
					pFound = pRowIcons[i];
				}
				pInfo.pIconTexture[i] = pFound;
			}
		}

		pInfo.bSettingUI = false;
		pInfo.bBeforeActive = false;

		// Buttons of a new row report to UIManager like the panel's own.
		if (UIManager.Instance() != null)
		{
			UIManager.Instance().SettingUIPannel(pRow);
		}
	}

	public PanelItemInfo GetItem(int i)
	{
		if (i < 0 || i >= m_Panels.Count)
		{
			return null;
		}
		return m_Panels[i];
	}

	public PanelItemInfo GetPanel(int i)
	{
		return GetItem(i);
	}

	public int GetPanelCount()
	{
		return m_Panels.Count;
	}

	/// <summary>
	/// Row and slot of a button of the list.
	/// </summary>
	public bool GetButtonByGO(GameObject go, out int iRow, out int iCol)
	{
		iRow = -1;
		iCol = -1;
		if (go == null)
		{
			return false;
		}
		for (int i = 0; i < m_Panels.Count; i++)
		{
			UIButton[] pButtons = m_Panels[i].pButtons;
			if (pButtons == null)
			{
				continue;
			}
			for (int j = 0; j < pButtons.Length; j++)
			{
				if (pButtons[j] != null && pButtons[j].gameObject == go)
				{
					iRow = i;
					iCol = j;
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Lays the rows out again; b1 also scrolls back to the top, b2 also re-clips the panel.
	/// </summary>
	public void Reposition(bool b1, bool b2 = false)
	{
		if (m_pOwnerGrid != null)
		{
			m_pOwnerGrid.Reposition();
		}
		if (b1 && m_pOwnerDraggable != null)
		{
			m_pOwnerDraggable.ResetPosition();
		}
		if (b2 && m_pOwnerPanel != null)
		{
			m_pOwnerPanel.Refresh();
		}
	}

	public void Refresh(bool bReset = false)
	{
		for (int i = 0; i < m_Panels.Count; i++)
		{
			m_Panels[i].bSettingUI = false;
			if (m_Panels[i].bIconLoad != null)
			{
				for (int j = 0; j < m_Panels[i].bIconLoad.Length; j++)
				{
					m_Panels[i].bIconLoad[j] = false;
				}
			}
		}
		Reposition(bReset);
	}

	/// <summary>
	/// Y of a row below the top of the list (positive downwards): the local y of go and of its
	/// iDepth parents, negated, so the visible band is 0 .. panel height.
	/// </summary>
	public float GetUIPosY(GameObject go, int iDepth = 0)
	{
		if (go == null)
		{
			return 0.0f;
		}
		float fY = 0.0f;
		Transform pTrans = go.transform;
		for (int i = 0; i <= iDepth && pTrans != null; i++)
		{
			fY += pTrans.localPosition.y;
			pTrans = pTrans.parent;
		}
		return -fY;
	}

	/// <summary>
	/// Whether go lies inside the clipping area of the list panel.
	/// </summary>
	public bool IsClipIn(GameObject go)
	{
		if (go == null)
		{
			return false;
		}
		float fPosY = GetUIPosY(go, 2);
		float fHeight = 720.0f;
		if (m_pOwnerPanel != null && m_pOwnerPanel.clipRange.w > 0.0f)
		{
			fHeight = m_pOwnerPanel.clipRange.w;
		}
		return (0.0f < fPosY + 170.0f) && (fPosY < fHeight);
	}

	/// <summary>
	/// Builds at most one unbuilt row (after a shown one), shows rows that are in view, hides
	/// those that left it, and loads the icons set through SetIconIndex or strIconID.
	/// </summary>
	public void Update()
	{
		bool bChange = false;
		for (int i = 0; i < m_Panels.Count; i++)
		{
			PanelItemInfo pInfo = m_Panels[i];
			if (pInfo.pPanelRootObj == null)
			{
				if (i == 0 || (m_Panels[i - 1].pHideObj != null && m_Panels[i - 1].pHideObj.activeSelf))
				{
					SettingPanelInfo(pInfo, i + 1);
					bChange = true;
				}
				break;
			}
			if (pInfo.pHideObj == null)
			{
				continue;
			}
			if (IsClipIn(pInfo.pPanelRootObj))
			{
				if (!pInfo.pHideObj.activeSelf)
				{
					pInfo.pHideObj.SetActive(true);
					pInfo.bBeforeActive = true;
				}
				LoadIcons(pInfo);
			}
			else if (pInfo.pHideObj.activeSelf)
			{
				pInfo.pHideObj.SetActive(false);
				for (int j = 0; j < m_iIconCnt; j++)
				{
					pInfo.bIconLoad[j] = false;
				}
			}
		}
		if (bChange)
		{
			Reposition(false);
		}
	}

	/// <summary>
	/// Builds every row; with b, also shows every row and loads its icons.
	/// </summary>
	public void UpdateAll(bool b)
	{
		for (int i = 0; i < m_Panels.Count; i++)
		{
			PanelItemInfo pInfo = m_Panels[i];
			if (pInfo.pPanelRootObj == null)
			{
				SettingPanelInfo(pInfo, i + 1);
			}
			if (b && pInfo.pHideObj != null)
			{
				pInfo.pHideObj.SetActive(true);
				LoadIcons(pInfo);
			}
		}
		Reposition(false);
	}

	protected void LoadIcons(PanelItemInfo pInfo)
	{
		if (pInfo.pIconTexture == null || UIManager.Instance() == null)
		{
			return;
		}
		for (int j = 0; j < pInfo.pIconTexture.Length; j++)
		{
			if (pInfo.bIconLoad[j] || pInfo.pIconTexture[j] == null)
			{
				continue;
			}
			string strFile = null;
			if (!string.IsNullOrEmpty(pInfo.strIconID[j]))
			{
				strFile = pInfo.strIconID[j];
			}
			else if (pInfo.iIconID[j] > 0)
			{
				strFile = m_strIconFileName + string.Format("{0:0000}", pInfo.iIconID[j]);
			}
			if (strFile == null)
			{
				continue;
			}
			UITextureInfo pTex = UIManager.Instance().GetUITex(strFile);
			if (pTex != null && pTex.IsLoad())
			{
				pInfo.pIconTexture[j].m_OriginColor = Color.white;
				pInfo.pIconTexture[j].SetCustomTexture(pTex);
				pInfo.pIconTexture[j].gameObject.SetActive(true);
				pInfo.bIconLoad[j] = true;
			}
		}
	}
}
