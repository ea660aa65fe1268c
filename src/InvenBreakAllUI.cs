/*
 * Shows an animated tally of the items from a break-all result. SetData supplies the item array
 * and total and starts counting. Update then reveals one more item every 0.2 s and refreshes the
 * icon grid and the progress gauge until the shown count reaches the total. Closing removes the
 * popup and clears the equip slot selection in InvenPopupUI.
 */
using System.IO;
using UnityEngine;

public class InvenBreakAllUI : UIBase
{
	ITEM_BASE_DATA[]	m_pItems			= null;// 팝업리스트 아이템 배열용
	int m_iCurrCount	= 0;                   // 리프레쉬 횟수
	int m_iItemCount	= 0;				   // 아이템 전체 갯수
	bool m_bCountMode	= false;               // 카운팅 체크
	float m_fTimer      = 0.0f;               // 카운팅시간조절

	ListPanelItem	m_pDragPanel	= new ListPanelItem();		// 드래그 리스트 패널

	/// <summary>
	/// Resets the shown count to 0; pItems must hold at least iItemCount entries, because
	/// RefreshList reads one entry per counted item.
	/// </summary>
	public void SetData(ITEM_BASE_DATA[] pItems, int iItemCount)
	{
		m_pItems = pItems;
		m_iItemCount = iItemCount;
		m_iCurrCount = 0;
		m_fTimer = Time.time;
		m_bCountMode = true;
	}

	// 아이템 리스트 갱신
	public void RefreshList()
	{
		// 리스트 갱신
		m_pDragPanel.ResetUICount(m_iCurrCount);

		// Cells fill row by row, so k always equals i*cols+j, and the loop returns at the first
		// cell past the shown count.
		int k = 0;
		for(int i=0; i<m_pDragPanel.GetPanelCount(); ++i)
		{
			for(int j=0; j<m_pDragPanel.GetCol(); ++j)
			{
				if(i*m_pDragPanel.GetCol()+j < m_iCurrCount)
				{
					m_pDragPanel.SetIcon(i, j, m_pItems[k].m_ItemTID, 0, 0, 0, m_pItems[k].m_ItemCount);
					m_pDragPanel.Refresh(true);
					++k;
				}
				else
				{
					return;
				}
			}
		}
	}

	// 게이지 갱신
	public void RefreshGauge()
	{
		// 바 갱신
		UISprite[] sprite = m_pParent.GetComponentsInChildren<UISprite>(true);
		foreach(UISprite s in sprite)
		{
			if(s.name == "GaugeBar")
			{
				if(m_iItemCount == 0)
				{
					s.transform.localScale = new Vector3(0f, 18f, 1.0f);
				}
				else
				{
					// Bar width is 386 scaled by progress using integer division; for example, 3
					// of 10 gives 1158/10 = 115.
					s.transform.localScale = new Vector3(386*m_iCurrCount/m_iItemCount, 18f, 1.0f);
				}
			}
		}

		// 라벨 갱신
		UILabel[] label = m_pParent.GetComponentsInChildren<UILabel>(true);
		foreach(UILabel l in label)
		{
			if(l.name == "GaugeLabel")
			{
				if(m_iItemCount == 0)
				{
					l.text = 0 + " / " + 0;
				}
				else
				{
					l.text = m_iCurrCount + " / " + m_iItemCount;
				}
			}
		}
	}

	public override void Create()
	{
		base.Create();

		if(m_pParent == null)
		{
			return;
		}

		// Only the first ItemPanel is used, set up with four ItemCard icons and four named
		// buttons.
		Transform[] scripts = m_pParent.GetComponentsInChildren<Transform>(true);
		foreach (Transform t in scripts)
		{
			if(t.name == "ItemPanel")
			{
				m_pDragPanel.Create(t.gameObject);
				m_pDragPanel.SettingIconCnt(4, "ItemCard");
				m_pDragPanel.SettingButtonCnt(4);
				m_pDragPanel.SettingButtonInfo(0, "ItemButton1");
				m_pDragPanel.SettingButtonInfo(1, "ItemButton2");
				m_pDragPanel.SettingButtonInfo(2, "ItemButton3");
				m_pDragPanel.SettingButtonInfo(3, "ItemButton4");

				break;
			}
		}

		// 리스트 갱신
		m_pDragPanel.ResetUICount(0);
		m_pDragPanel.Update(this, false);
		m_pDragPanel.Refresh(true);

		RefreshGauge();

		m_fTimer = Time.time;
	}

	public override bool Update()
	{
		// One more item is revealed per 0.2 s tick, and the timer restarts after each tick.
		if( m_bCountMode && (Time.time - m_fTimer) > 0.2f )
		{
			if(m_iCurrCount < m_iItemCount)
			{
				m_iCurrCount++;
			}
			// Counting stops at the total; with a total of 0 the count stays 0 and counting stops
			// on the first tick.
			if(m_iCurrCount >= m_iItemCount)
			{
				m_bCountMode = false;
			}
			RefreshList();
			RefreshGauge();

			m_fTimer = Time.time;
		}
		
		// 리스트 드래그 체크
		m_pDragPanel.Update(this, false);

		return true;
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI("InvenBreakAllUI");

		// After this UI is removed, the inventory popup's equip slot is deselected.
		InvenPopupUI pUI2 = UIManager.Instance().GetUI("InvenPopupUI") as InvenPopupUI;
		if(pUI2 != null)
		{
			pUI2.SelectEquipSlot(-1, true);
		}
		return true;
	}
	
	public override void OnClick(GameObject gs)
	{
		if(gs == null)
		{
			return;
		}
		
		if(gs.name == "CloseButton")
		{
			CloseUI();
			return;
		}
	}
}
