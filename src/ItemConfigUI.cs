using UnityEngine;

/// <summary>
/// Filter of the bulk sell/dismantle list: one checkbox per grade ("RareCheck1".."RareCheck8")
/// and, for equipment, per part ("PartCheck1".."PartCheck4", under "PartPanel"). It opens with
/// the list's current flags; "OkButton" hands the checked flags back to the list and re-sorts it,
/// "CloseButton"/"CancelButton" leaves them as they were.
/// </summary>
public class ItemConfigUI : UIBase
{
	protected const int RARE_SIZE = (int)InvenPopupUI.SIZE.RareSize;
	protected const int PART_SIZE = (int)InvenPopupUI.SIZE.PartSize;

	protected int m_iMenuIndex = 0;
	protected bool[] m_bRareFilter = new bool[RARE_SIZE];
	protected bool[] m_bPartFilter = new bool[PART_SIZE];

	protected UICheckbox[] m_pRareChecks = new UICheckbox[RARE_SIZE];
	protected UICheckbox[] m_pPartChecks = new UICheckbox[PART_SIZE];
	protected GameObject m_pPartPanel = null;

	public ItemConfigUI()
	{
		for (int i = 0; i < RARE_SIZE; i++)
		{
			m_bRareFilter[i] = true;
		}
		for (int i = 0; i < PART_SIZE; i++)
		{
			m_bPartFilter[i] = true;
		}
	}

	public override void Create()
	{
		base.Create();
		if (m_pParent == null)
		{
			return;
		}
		UICheckbox[] pChecks = m_pParent.GetComponentsInChildren<UICheckbox>(true);
		for (int i = 0; i < pChecks.Length; i++)
		{
			int iIndex = GetNameIndex(pChecks[i].name, "RareCheck");
			if (iIndex >= 1 && iIndex <= RARE_SIZE)
			{
				m_pRareChecks[iIndex - 1] = pChecks[i];
				continue;
			}
			// Part checkboxes are numbered by the equipment type (1..4); entry 0 is never filtered.
			iIndex = GetNameIndex(pChecks[i].name, "PartCheck");
			if (iIndex >= 1 && iIndex < PART_SIZE)
			{
				m_pPartChecks[iIndex] = pChecks[i];
			}
		}
		Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pTrans.Length; i++)
		{
			if (pTrans[i].name == "PartPanel")
			{
				m_pPartPanel = pTrans[i].gameObject;
			}
		}
	}

	/// <summary>
	/// The list's menu: materials (0) filter by grade only, equipment (2) also by part.
	/// </summary>
	public void SetOption(int iMenuIndex)
	{
		m_iMenuIndex = iMenuIndex;
		SetActive(m_pPartPanel, m_iMenuIndex == InvenUI.MENU_EQUIP);
	}

	public void SetRareFilter(bool[] Rares)
	{
		for (int i = 0; i < RARE_SIZE && Rares != null && i < Rares.Length; i++)
		{
			m_bRareFilter[i] = Rares[i];
			if (m_pRareChecks[i] != null)
			{
				m_pRareChecks[i].isChecked = Rares[i];
			}
		}
	}

	public void SetPartFilter(bool[] parts)
	{
		for (int i = 0; i < PART_SIZE && parts != null && i < parts.Length; i++)
		{
			m_bPartFilter[i] = parts[i];
			if (m_pPartChecks[i] != null)
			{
				m_pPartChecks[i].isChecked = parts[i];
			}
		}
	}

	public override void OnActivate(GameObject gs)
	{
		if (gs == null)
		{
			return;
		}
		UICheckbox pCheck = gs.GetComponent<UICheckbox>();
		if (pCheck == null)
		{
			return;
		}
		int iIndex = System.Array.IndexOf(m_pRareChecks, pCheck);
		if (iIndex >= 0)
		{
			m_bRareFilter[iIndex] = pCheck.isChecked;
			return;
		}
		iIndex = System.Array.IndexOf(m_pPartChecks, pCheck);
		if (iIndex >= 0)
		{
			m_bPartFilter[iIndex] = pCheck.isChecked;
		}
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null)
		{
			return;
		}
		if (gs.name == "OkButton")
		{
			InvenPopupUI pPopup = UIManager.Instance().GetUI("InvenPopupUI") as InvenPopupUI;
			if (pPopup != null)
			{
				pPopup.SetRareFilter(m_bRareFilter);
				pPopup.SetPartFilter(m_bPartFilter);
				pPopup.Sort();
			}
			CloseUI();
		}
		else if (gs.name == "CloseButton" || gs.name == "CancelButton")
		{
			CloseUI();
		}
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		return false;
	}
}
