/*
 * Shows a ranking window with two tabs: an arena tab with real-time, win and lose sub-tabs, and a
 * total-power tab. Below them is a list of ranking records that the server sends page by page.
 * Create finds the child widgets by name, builds the menu buttons and opens the arena real-time
 * view. SetMenu switches panels and asks for the first page, OnActivate asks again when a filter
 * checkbox changes, and Update asks for the next page when the list is scrolled past its end. Each
 * ranking request sets m_bServerWait, which OnRecv clears; SetData adds records to m_pList and
 * OnRecv redraws the list from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RankingUI : UIBase
{
	/// <summary>
	/// MENU_NUMBER and SUB_NUMBER size the button and name tables: two main tabs, each with up to
	/// five sub-tab slots.
	/// </summary>
	public const int MENU_NUMBER = 2;
	public const int SUB_NUMBER = 5;

	public const int MENU_ARENA = 0;
	public const int MENU_POWER = 1;

	/// <summary>
	/// Sub-tab ids are 10 + menu*10 + slot index, so the arena slots are 10, 11 and 12 and the
	/// power slot is 20; SetMenu gets the slot back with id % 10, e.g. 12 % 10 = 2.
	/// </summary>
	public const int SUB_ARENA_REAL = 10;
	public const int SUB_ARENA_WIN = 11;
	public const int SUB_ARENA_LOSE = 12;
	public const int SUB_POWER_ALL = 20;

	/// <summary>
	/// MENU_HEIGHT is how far a selected tab's sub-buttons drop below its main button once the open
	/// animation ends; SUB_HEIGHT is the step between one sub-button and the next.
	/// </summary>
	private const int MENU_HEIGHT = 65;
	private const int SUB_HEIGHT = 60;
	
	/// <summary>
	/// The Name tables become the GameObject names of the buttons; the Text tables hold keys that
	/// are looked up through GetGameText, not display strings.
	/// </summary>
	protected string[] m_sButtonMainName;
	protected string[] m_sButtonMainText;
	protected string[,] m_sButtonSubName;
	protected string[,] m_sButtonSubText;
	
	private DragPanel m_pMenuPanel;

	/// <summary>
	/// Tells whether the selected tab shows its sub-buttons; clicking the main button of the tab
	/// that is already open flips it.
	/// </summary>
	private bool m_bDropMode;
	private int m_iMenu;
	private int m_iSub;
	/// <summary>
	/// m_fDropTimer is the Time.time when the open animation began, and m_fDropPosY is its current
	/// drop offset, from 0 up to MENU_HEIGHT.
	/// </summary>
	private float m_fDropTimer;
	private float m_fDropPosY;
	/// <summary>
	/// Local y of the list's draggable right after setup; Update measures scrolling as the distance
	/// from it.
	/// </summary>
	private float m_fListPanelY;

	private UIButton[] m_pButtonMain;
	private UIButton[,] m_pButtonSub;

	/// <summary>
	/// Records of all pages received so far, in list order; OnClick uses a row index from the list
	/// panel to index it directly.
	/// </summary>
	private List<RANKRECORD> m_pList;
	private int m_iType;
	/// <summary>
	/// m_iPage is the last page passed to SetData; Update only requests a page greater than it.
	/// </summary>
	private int m_iPage;
	private int m_iCount;

	private ListPanelRanking m_pListPanel;
	private GameObject m_pPanelRecord;
	private GameObject m_pPanelPower;
	private GameObject m_pPanelEmpty;
	private UICheckbox m_pCheckDaily;
	private UICheckbox m_pCheckWeekly;
	private UICheckbox m_pCheckMonthly;
	private UICheckbox m_pCheckAll;
	private UICheckbox m_pCheckWarrior;
	private UICheckbox m_pCheckCrusader;
	private UICheckbox m_pCheckSorcerer;
	private UICheckbox m_pCheckAssassin;
	private UICheckbox m_pCheckPriest;

	private bool m_bServerWait;

	public RankingUI() : base()
	{
		m_sButtonMainName = new string[]
		{
			"MenuArena",
			"MenuPower",
		};
		m_sButtonMainText = new string[]
		{
			"Arena",
			"Ranking_Chart_TotlaPower",
		};

		// A null entry ends a tab's row: Create and every loop over m_pButtonSub stop at the first
		// null, so the arena tab gets three sub-buttons and the power tab one.
		m_sButtonSubName = new string[2,5]
		{
			{
				"ButtonArenaReal",
				"ButtonArenaWin",
				"ButtonArenaLose",
				null,
				null,
			},
			{
				"ButtonPowerAll",
				null,
				null,
				null,
				null,
			},
		};
		m_sButtonSubText = new string[2,5]
		{
			{
				"Ranking_Chart_RealTime",
				"Ranking_Chart_Win",
				"Ranking_Chart_Lose",
				null,
				null,
			},
			{
				"Ranking_Chart_TotlaPower",
				null,
				null,
				null,
				null,
			},
		};

		m_pMenuPanel = new DragPanel();

		m_bDropMode = true;
		// Both start at -1, so the first SetMenu call always counts as a change, sends its request
		// and starts the open animation.
		m_iMenu = -1;
		m_iSub = -1;

		m_pButtonMain = new UIButton[MENU_NUMBER];
		m_pButtonSub = new UIButton[MENU_NUMBER,SUB_NUMBER];

		m_pList = new List<RANKRECORD>();

		m_pListPanel = new ListPanelRanking();
	}

	/// <summary>
	/// Names the existing main button and sets its MenuLabel child to the looked-up text; it
	/// returns the same button so Create can store it.
	/// </summary>
	public UIButton SetMainButton(UIButton pButton, string sName, string sText)
	{
		pButton.name = sName;

		UILabel[] pLabel = pButton.GetComponentsInChildren<UILabel>(true);
		for(int i=0; i<pLabel.Length; ++i)
		{
			if(pLabel[i].name == "MenuLabel")
				pLabel[i].text = DataManager.Instance().GetGameText(sText);
		}

		return pButton;
	}

	/// <summary>
	/// Clones the template under the template's parent, moves the clone to x 145 and the given y,
	/// sets its SubLabel text and returns it hidden; SetMenu later shows the clones of the selected
	/// tab.
	/// </summary>
	public UIButton SetSubButton(UIButton pButton, string sName, string sText, float fPosY)
	{
		UIButton pNewButton = CopyButton(pButton, pButton.gameObject.transform.parent.gameObject);
		pNewButton.name = sName;
		SetXY(pNewButton, 145, fPosY);

		UILabel[] pLabel = pNewButton.GetComponentsInChildren<UILabel>(true);
		for(int i=0; i<pLabel.Length; ++i)
		{
			if(pLabel[i].name == "SubLabel")
				pLabel[i].text = DataManager.Instance().GetGameText(sText);
		}

		pNewButton.gameObject.SetActive(false);

		return pNewButton;
	}

	public override void Create()
	{
		base.Create();

		// Children are found by name, inactive ones included, so each widget must keep the name
		// matched here.
		Transform[] pChild = m_pParent.GetComponentsInChildren<Transform>(true);
		
		for(int i=0; i<pChild.Length; ++i)
		{
			if(pChild[i].name == "ListPanel")
			{
				m_pListPanel.Create(pChild[i].gameObject);
				m_pListPanel.SettingIconCnt(1, "ItemCard");
				// Each list row has one icon and three buttons; in OnClick, a click on any of them
				// sends a visit request for that row's player.
				m_pListPanel.SettingButtonCnt(3);
				m_pListPanel.SettingButtonInfo(0, "ItemButton1");
				m_pListPanel.SettingButtonInfo(1, "VisitButton");
				m_pListPanel.SettingButtonInfo(2, "Visit1Button");				
				m_pListPanel.SetIconName("unit/icon_");
				m_pListPanel.ResetUICount(0, true);
			}
			else if(pChild[i].name == "MenuPanel")
			{
				m_pMenuPanel.Create(pChild[i].gameObject);
				m_pMenuPanel.SettingButtonCnt(1);
				m_pMenuPanel.SettingButtonInfo(0, "ItemButton1");
				// Creates one menu item per main tab; item j gets main button j and the
				// sub-buttons of row j.
				m_pMenuPanel.ResetUICount(MENU_NUMBER, true);

				for(int j=0; j<m_pMenuPanel.GetPanelCount(); ++j)
				{
					PanelItemInfo pItem = m_pMenuPanel.GetItem(j);
					if(pItem != null){
						if(pItem != null){
							UIButton[] pButtonList = pItem.pPanelRootObj.GetComponentsInChildren<UIButton>(true);
							for(int k=0; k<pButtonList.Length; ++k)
							{
								if(pButtonList[k].name == "ItemButton1")
								{
									m_pButtonMain[j] = SetMainButton(pButtonList[k], m_sButtonMainName[j], m_sButtonMainText[j]);
								}
								else if(pButtonList[k].name == "SubButton1")
								{
									// SubButton1 is only a template: it stays hidden, and
									// SetSubButton clones it once per named sub-tab, with slot l
									// placed (l+1)*60 below it, e.g. slot 2 sits 180 lower.
									pButtonList[k].gameObject.SetActive(false);
									for(int l=0; l<SUB_NUMBER; ++l)
									{
										if(m_sButtonSubName[j,l] == null) break;
										m_pButtonSub[j,l] = SetSubButton(pButtonList[k], m_sButtonSubName[j,l], m_sButtonSubText[j,l], pButtonList[k].transform.localPosition.y - (l+1)*SUB_HEIGHT);
									}
								}
							}
						}
					}
				}

				m_pMenuPanel.Refresh(true);
			}
			else if(pChild[i].name == "RecordMenu")
			{
				m_pPanelRecord = pChild[i].gameObject;
			}
			else if(pChild[i].name == "PowerMenu")
			{
				m_pPanelPower = pChild[i].gameObject;
			}
			else if(pChild[i].name == "EmptyMenu")
			{
				m_pPanelEmpty = pChild[i].gameObject;
			}
		}

		UICheckbox[] pCheck = m_pParent.GetComponentsInChildren<UICheckbox>(true);
		for(int i=0; i<pCheck.Length; ++i)
		{
			if(pCheck[i].name == "SortDaily")
				m_pCheckDaily = pCheck[i];
			else if(pCheck[i].name == "SortWeekly")
				m_pCheckWeekly = pCheck[i];
			else if(pCheck[i].name == "SortMonthly")
				m_pCheckMonthly = pCheck[i];
			else if(pCheck[i].name == "SortAll")
				m_pCheckAll = pCheck[i];
			else if(pCheck[i].name == "SortWarrior")
				m_pCheckWarrior = pCheck[i];
			else if(pCheck[i].name == "SortCrusader")
				m_pCheckCrusader = pCheck[i];
			else if(pCheck[i].name == "SortSorcerer")
				m_pCheckSorcerer = pCheck[i];
			else if(pCheck[i].name == "SortAssassin")
				m_pCheckAssassin = pCheck[i];
			else if(pCheck[i].name == "SortPriest")
				m_pCheckPriest = pCheck[i];
		}

		// Must run after the ListPanel branch above has created the list, because Update compares
		// the draggable's later y against this baseline.
		m_fListPanelY = m_pListPanel.m_pOwnerDraggable.transform.localPosition.y;

		// Runs last because SetMenu toggles the panels and checkboxes found above and sends the
		// first request.
		SetMenu(MENU_ARENA, SUB_ARENA_REAL);
	}

	public override void Release()
	{
		base.Release();
	}

	public override void OnActivate(GameObject gs)
	{
		// Checkbox activations arrive here by object name; each one sends page 1 of the type that
		// matches the checkbox and the current tab, e.g. SortWeekly under the lose sub-tab sends
		// type 5.
		if(m_bServerWait) return;

		if(gs == null) return;

		// The period filters act only on the arena win and lose sub-tabs; under the real-time
		// sub-tab or the power tab they send nothing.
		if(gs.name == "SortDaily")
		{
			switch(m_iMenu)
			{
			case MENU_ARENA:
				switch(m_iSub)
				{
				case SUB_ARENA_WIN:
					m_bServerWait = true;
					JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv),2,1);
					break;
					
				case SUB_ARENA_LOSE:
					m_bServerWait = true;
					JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv),3,1);
					break;
				}
				break;
			}
		}
		else if(gs.name == "SortWeekly")
		{
			switch(m_iMenu)
			{
			case MENU_ARENA:
				switch(m_iSub)
				{
				case SUB_ARENA_WIN:
					m_bServerWait = true;
					JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv),4,1);
					break;
					
				case SUB_ARENA_LOSE:
					m_bServerWait = true;
					JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv),5,1);
					break;
				}
				break;
			}
		}
		else if(gs.name == "SortMonthly")
		{
			switch(m_iMenu)
			{
			case MENU_ARENA:
				switch(m_iSub)
				{
				case SUB_ARENA_WIN:
					m_bServerWait = true;
					JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv),6,1);
					break;
					
				case SUB_ARENA_LOSE:
					m_bServerWait = true;
					JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv),7,1);
					break;
				}
				break;
			}
		}
		else if(gs.name == "SortAll")
		{
			// The class filters act only on the power tab and send types 40 to 45 in checkbox
			// order.
			switch(m_iMenu)
			{
			case MENU_POWER:
				m_bServerWait = true;
				JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv),40,1);
				break;
			}
		}
		else if(gs.name == "SortWarrior")
		{
			switch(m_iMenu)
			{
			case MENU_POWER:
				m_bServerWait = true;
				JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv),41,1);
				break;
			}
		}
		else if(gs.name == "SortCrusader")
		{
			switch(m_iMenu)
			{
			case MENU_POWER:
				m_bServerWait = true;
				JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv),42,1);
				break;
			}
		}
		else if(gs.name == "SortSorcerer")
		{
			switch(m_iMenu)
			{
			case MENU_POWER:
				m_bServerWait = true;
				JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv),43,1);
				break;
			}
		}
		else if(gs.name == "SortAssassin")
		{
			switch(m_iMenu)
			{
			case MENU_POWER:
				m_bServerWait = true;
				JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv),44,1);
				break;
			}
		}
		else if(gs.name == "SortPriest")
		{
			switch(m_iMenu)
			{
			case MENU_POWER:
				m_bServerWait = true;
				JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv),45,1);
				break;
			}
		}
	}

	public override void OnClick(GameObject gs)
	{
		if(m_bServerWait) return;

		if(gs == null) return;

		if(gs.name == "CloseButton")
		{
			CloseUI();
		}
        else
        {
	        // A click on the main button of the open tab only toggles m_bDropMode and redoes the
	        // layout, because SetMenu sends nothing when menu and sub are unchanged. A click on
	        // another tab opens it at its first sub-tab, id 10 + i*10, e.g. 20 for the power tab.
	        for(int i=0; i<MENU_NUMBER; ++i)
	        {
	        	if(gs == m_pButtonMain[i].gameObject)
	        	{
	        		if(m_iMenu == i)
	        		{
		        		m_bDropMode = !m_bDropMode;
		        		SetMenu(i, m_iSub);		
	        		}
	        		else
	        		{
		        		m_bDropMode = true;
		        		SetMenu(i, SUB_ARENA_REAL + i*SUB_ARENA_REAL);
	        		}
	        	}
		
		        // Sub-button j of tab i selects id 10 + i*10 + j, e.g. tab 0, slot 1 gives 11.
		        for(int j=0; j<SUB_NUMBER; ++j)
		        {
		        	if(m_pButtonSub[i,j] == null) break;

		        	if(gs == m_pButtonSub[i,j].gameObject)
		        	{
						SetMenu(i, SUB_ARENA_REAL + i*SUB_ARENA_REAL + j);
		        	}
		        }
	        }
	        
			Int32 iRow, iCol;
			// A click on a list row button sends a visit request for that row's nickname, and
			// OnFriendVisit handles the reply.
			if(m_pListPanel.GetButtonByGO(gs, out iRow, out iCol))
			{
				JCNetworkManager.Instance.SendUserVisiteReq(m_pList[iRow].m_NickName, new JCCallbackFunc(OnFriendVisit));
			}
		}

		// Reached for every click that passes the wait and null checks, including one that closed
		// the UI.
		base.OnClick(gs);
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI("RankingUI");
		return true;
	}

	public override bool Update()
	{
		// iSize is the scroll distance at which the last row reaches the bottom of the clip area:
		// rows times cell height minus clip height, e.g. 20 rows of 100 in a 500 clip gives 1500.
		float iSize = m_pListPanel.GetPanelCount() * (float)m_pListPanel.GetCellHeight() - m_pListPanel.GetClipHeight();
		float fGrap;
		Int32 iPage;

		fGrap = m_pListPanel.m_pOwnerDraggable.transform.localPosition.y - m_fListPanelY;
		if(fGrap > iSize)
		{			
			if(!m_bServerWait)
			{
				// Turns the list panel's row value into a page of five using integer division,
				// e.g. row 10 gives 9/5+1 = 2. The request goes out only for pages up to 10 that
				// come after the last page received.
				iPage = (m_pListPanel.GetRow()-1)/5+1;

				if(iPage <= 10 && m_iPage < iPage)
				{
					switch(m_iMenu)
					{
					case MENU_ARENA:
						switch(m_iSub)
						{
						case SUB_ARENA_REAL:
							m_bServerWait = true;
							JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv),1,iPage);
							break;
							
						case SUB_ARENA_WIN:
							m_bServerWait = true;
							// The next page reuses the type of whichever period checkbox is
							// checked, matching the types that OnActivate sent for page 1.
							if(m_pCheckDaily.isChecked)
								JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv), 2, iPage);
							else if(m_pCheckWeekly.isChecked)
								JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv), 4, iPage);
							else if(m_pCheckMonthly.isChecked)
								JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv), 6, iPage);
							break;
							
						case SUB_ARENA_LOSE:
							m_bServerWait = true;
							if(m_pCheckDaily.isChecked)
								JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv), 3, iPage);
							else if(m_pCheckWeekly.isChecked)
								JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv), 5, iPage);
							else if(m_pCheckMonthly.isChecked)
								JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv), 7, iPage);
							break;
						}
						break;
					case MENU_POWER:
						switch(m_iSub)
						{
						case SUB_POWER_ALL:
							m_bServerWait = true;
							if(m_pCheckAll.isChecked)
								JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv), 40, iPage);
							else if(m_pCheckWarrior.isChecked)
								JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv), 41, iPage);
							else if(m_pCheckCrusader.isChecked)
								JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv), 42, iPage);
							else if(m_pCheckSorcerer.isChecked)
								JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv), 43, iPage);
							else if(m_pCheckAssassin.isChecked)
								JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv), 44, iPage);
							else if(m_pCheckPriest.isChecked)
								JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv), 45, iPage);
							break;
						}
						break;
					}
				}
			}			
		}

		// The menu animation, the menu panel and the list panel are updated every frame, whether
		// or not a page was requested.
		UpdateMenu();
		m_pMenuPanel.UpdateAll(false);
		m_pListPanel.Update(this, false);

		return true;
	}

	public void OnRecv(Int16 sError)
	{
		// The wait flag is cleared even on error, so clicks, checkbox changes and paging work
		// again.
		m_bServerWait = false;

		if(sError == 0)
		{
			// The list is rebuilt from all of m_pList, not only the new page, so SetData must have
			// filled it first. Row 0 is passed with a true flag and every later row with false.
			m_pListPanel.ResetUICount(m_pList.Count, true);
			for(int i=0; i<m_pList.Count; ++i)
			{
				if(i == 0)
				{
					m_pListPanel.SetInfo(m_iSub, i, m_pList[i], true);
				}
				else
				{
					m_pListPanel.SetInfo(m_iSub, i, m_pList[i], false);
				}
			}

			// Only the first page refreshes with true; pages added later refresh with false.
			if(m_iPage == 1)
			{
				m_pListPanel.Refresh(true);
			}
			else
			{
				m_pListPanel.Refresh(false);
			}
		}
	}

	public void UpdateMenu()
	{
		// Once the drop offset reaches MENU_HEIGHT the animation is over and nothing is redone;
		// SetMenu resets the offset to 0 when another tab opens.
		if(m_fDropPosY == MENU_HEIGHT)
			return;

		m_pMenuPanel.Refresh(false);

		float fPosY = -38;

		for(int i=0; i<MENU_NUMBER; ++i)
		{
			if(i == m_iMenu)
			{
				// The offset grows linearly over 0.1 seconds: 0.05 s after SetMenu started it,
				// fRate is 0.5 and the offset is 32.5.
				float fRate = (Time.time - m_fDropTimer)/0.1f;
				if(fRate < 1.0f)
				{
					m_fDropPosY = MENU_HEIGHT * fRate;
				}
				else
				{
					m_fDropPosY = MENU_HEIGHT;
				}

				SetXY(m_pButtonMain[i], 145, fPosY);
				fPosY -= m_fDropPosY;

				// The first sub-button sits below the main button by the current offset, and each
				// later one is SUB_HEIGHT lower; there is no step after the last one.
				for(int j=0; j<SUB_NUMBER; ++j)
				{
					if(m_pButtonSub[i,j] == null) break;

					SetXY(m_pButtonSub[i,j], 145, fPosY);
					
					if(j < SUB_NUMBER-1 && m_pButtonSub[i,j+1] != null)
					{
						fPosY -= SUB_HEIGHT;
					}
				}
			}
			else
			{
				SetXY(m_pButtonMain[i], 145, fPosY);
			}
		}
	}

	public void SetMenu(int iMenu, int iSub)
	{
		// Panels change and a request goes out only when the pair differs; choosing the same pair
		// again, as the toggle in OnClick does, only redoes the layout below.
		if(m_iMenu != iMenu || m_iSub != iSub)
		{
			switch(iMenu)
			{
			case MENU_ARENA:
				// The power panel shows only on the power tab, the record panel only on the win
				// and lose sub-tabs, and the empty panel only on the real-time sub-tab.
				m_pPanelPower.gameObject.SetActive(false);
				switch(iSub)
				{
				case SUB_ARENA_REAL:
					m_pPanelRecord.gameObject.SetActive(false);
					m_pPanelEmpty.gameObject.SetActive(true);

					// The request is sent now and Daily is then checked. The wait flag is already
					// set, so the OnActivate that checking fires sends nothing more.
					m_bServerWait = true;
					JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv),1,1);
					m_pCheckDaily.isChecked = true;
					break;
					
				case SUB_ARENA_WIN:
					m_pPanelRecord.gameObject.SetActive(true);
					m_pPanelEmpty.gameObject.SetActive(false);

					m_bServerWait = true;
					JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv),2,1);
					m_pCheckDaily.isChecked = true;
					break;
					
				case SUB_ARENA_LOSE:
					m_pPanelRecord.gameObject.SetActive(true);
					m_pPanelEmpty.gameObject.SetActive(false);

					m_bServerWait = true;
					JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv),3,1);
					m_pCheckDaily.isChecked = true;
					break;
				}
				break;
			case MENU_POWER:
				m_pPanelPower.gameObject.SetActive(true);
				switch(iSub)
				{
				case SUB_POWER_ALL:
					m_pPanelRecord.gameObject.SetActive(false);
					m_pPanelEmpty.gameObject.SetActive(false);

					m_bServerWait = true;
					JCNetworkManager.Instance.SendRankRecordReq(new JCCallbackFunc(OnRecv),40,1);
					m_pCheckAll.isChecked = true;
					break;
				}
				break;
			}
		}

		// The open animation restarts only when a different tab opens in drop mode; otherwise
		// m_fDropPosY keeps its value and the layout below uses it.
		if(m_iMenu != iMenu && m_bDropMode)
		{
			m_fDropTimer = Time.time;
			m_fDropPosY = 0.0f;
		}

		m_iMenu = iMenu;
		m_iSub = iSub;

		float fPosY = 0;

		fPosY = -38;

		for(int i=0; i<MENU_NUMBER; ++i)
		{
			// The selected tab, when expanded, gets active sprites, a highlighted label colour and
			// visible sub-buttons. Any other tab, or the selected one when collapsed, gets
			// deactive sprites and hidden sub-buttons.
			if(iMenu == i && m_bDropMode)
			{
				SetXY(m_pButtonMain[i], 145, fPosY);
				fPosY -= m_fDropPosY;

				UISprite[] pSprite = m_pButtonMain[i].GetComponentsInChildren<UISprite>(true);
				for(int k=0; k<pSprite.Length; ++k)
				{
					if(pSprite[k].name == "ActiveSprite")
					{
						pSprite[k].gameObject.SetActive(true);
					}
					else if(pSprite[k].name == "DeactiveSprite")
					{
						pSprite[k].gameObject.SetActive(false);
					}
				}

				UILabel[] pLabel = m_pButtonMain[i].GetComponentsInChildren<UILabel>(true);
				for(int l=0; l<pLabel.Length; ++l)
				{
					if(pLabel[l].name == "MenuLabel")
					{
						pLabel[l].color = new Color32(255,189,41,255);
					}
				}
				
				for(int j=0; j<SUB_NUMBER; ++j)
				{
					if(m_pButtonSub[i,j] == null) break;

					SetXY(m_pButtonSub[i,j], 145, fPosY);
					
					if(j < SUB_NUMBER-1 && m_pButtonSub[i,j+1] != null)
					{
						fPosY -= SUB_HEIGHT;
					}
					
					// Slot of the selected sub-tab, e.g. 11 % 10 = 1; only that sub-button shows
					// its active sprite.
					Int32 iSubActiv = m_iSub%SUB_ARENA_REAL;

					pSprite = m_pButtonSub[i,j].GetComponentsInChildren<UISprite>(true);
					for(int k=0; k<pSprite.Length; ++k)
					{
						if(pSprite[k].name == "ActiveSprite")
						{
							if(iSubActiv == j)
							{
								pSprite[k].gameObject.SetActive(true);
							}
							else
							{
								pSprite[k].gameObject.SetActive(false);
							}
						}
						else if(pSprite[k].name == "DeactiveSprite")
						{
							if(iSubActiv == j)
							{
								pSprite[k].gameObject.SetActive(false);
							}
							else
							{
								pSprite[k].gameObject.SetActive(true);
							}
						}
					}		
					
					m_pButtonSub[i,j].gameObject.SetActive(true);
				}
			}
			else
			{
				SetXY(m_pButtonMain[i], 145, fPosY);

				UISprite[] pSprite = m_pButtonMain[i].GetComponentsInChildren<UISprite>(true);
				for(int k=0; k<pSprite.Length; ++k)
				{
					if(pSprite[k].name == "ActiveSprite")
					{
						pSprite[k].gameObject.SetActive(false);
					}
					else if(pSprite[k].name == "DeactiveSprite")
					{
						pSprite[k].gameObject.SetActive(true);
					}
				}

				for(int j=0; j<SUB_NUMBER; ++j)
				{
					if(m_pButtonSub[i,j] == null) break;
					m_pButtonSub[i,j].gameObject.SetActive(false);
				}
			}
		}
	}

	public void SetData(Int32 iRankType, Int32 iPage, RANKRECORD[] pRecord, Int32 iCount)
	{
		m_iType = iRankType;
		m_iPage = iPage;

		// Page 1 replaces the list with all records, while any later page skips the first record
		// and adds the rest, e.g. 6 records on page 2 add 5.
		if(iPage == 1)
		{
			m_pList.Clear();
			m_iCount += iCount;
			for(int i=0; i<iCount; ++i)
			{
				m_pList.Add(pRecord[i]);
			}
		}
		else
		{
			m_iCount += iCount-1;
			for(int i=1; i<iCount; ++i)
			{
				m_pList.Add(pRecord[i]);
			}
		}
	}

	/// <summary>
	/// If the visit request fails, the error is logged and nothing else happens; on success the
	/// lobby is hidden and VisitUI opens with OnFriendUI as its callback.
	/// </summary>
	public void OnFriendVisit(Int16 sError)
	{
		if(sError != 0)
		{
			Debug.Log("FriendUI.OnFriendVisit " + sError);
			return;
		}

		
		LobbyUI pUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
		pUI.SetActive(false);
		
		UIManager.Instance().AddUI("VisitUI", new UICallback(OnFriendUI), 0);
	}
	
	/// <summary>
	/// Passes this UI's ToString() result to the VisitUI that was opened; does nothing if pUI is
	/// not a VisitUI.
	/// </summary>
	public void OnFriendUI(UIBase pUI, Int32 iSel)
	{
		VisitUI pVisitUI = pUI as VisitUI;
		if (pVisitUI != null)
		{
			pVisitUI.SetClassName(ToString());
		}
	}
}
