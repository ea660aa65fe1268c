/*
 * Builds and drives the monthly attendance-reward window. InitUI finds panels, cameras, labels and
 * buttons under the parent by name, then fills a paged grid of five slots per row with each day's
 * reward for the current attendance month, marking days already attended, the latest attended day
 * and days to come. A detail popup on the reward camera shows either the normal reward alone, or
 * the normal and VIP rewards side by side when the day has a VIP entry. OnClick and CloseUI send
 * input to an optional seven-day event window first. Update keeps VIP badges on grid items and can
 * open that window by itself. Static flags set before creation decide whether the popup opens at
 * start and whether closing leads into the limited-item display.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class AttendUI : UIBase
{
	/// <summary>
	/// Paged grid of reward slots. InitUI configures it with five icons and five buttons per row,
	/// and a slot's zero-based day is panel index times GetCol() plus column.
	/// </summary>
	private ListPanelAttend m_pDragPanel = new ListPanelAttend();
	private UIPanel m_pPanel;
	/// <summary>
	/// Vip1 and Vip2 receive the normal and VIP reward icons in the side-by-side popup.
	/// </summary>
	private UIPanel m_pPanelVip1;
	private UIPanel m_pPanelVip2;
	/// <summary>
	/// Hosts the reward-detail popup. Its active state is what CloseUI and Update check to tell
	/// whether the popup is open.
	/// </summary>
	private UICamera m_pCameraReward;
	/// <summary>
	/// Parent object that MakeSevenDayAttendUI hands to the seven-day event window.
	/// </summary>
	private UICamera m_pEventCamera;
	/// <summary>
	/// Non-null while the seven-day event window is open. While it is set, OnClick and CloseUI
	/// route to it before anything else.
	/// </summary>
	private SevenDayAttendUI m_pSevenDayAttendUI;
	
	private UIButton m_pButtonInfo;
	private UIButton m_pButtonVip;	
	/// <summary>
	/// Reward table taken from DataManager; both lookup methods scan it from the start.
	/// </summary>
	private List<AttendanceReward> m_pAttendRewardList;
	
	/// <summary>
	/// When set, closing this window also asks LimitedItemManager to show the limited-item UI.
	/// </summary>
	public static bool m_bShowAttend;
	/// <summary>
	/// When set before InitUI, the popup opens right away for the latest attended day. InitUI
	/// clears it, so it fires once.
	/// </summary>
	public static bool m_bGetAttend = false;

	public static bool m_bFenvirioSDKFullBanner;
	public static bool m_bShowPopup;
	
	/// <summary>
	/// Resets the static flags that decide the opening popup and the limited-item chain on close.
	/// </summary>
	public static void InitAttendValue()
	{
		m_bGetAttend = false;
		m_bShowAttend = false;
		m_bShowPopup = false;
	}
	
	// Use this for initialization
	public override void Create ()
	{
		base.Create ();
	}
	
	public override void InitUI()
	{
		base.InitUI();
		
		// Every lookup below searches under m_pParent, so nothing can be bound without it.
		if(m_pParent == null)
		{
			return;
		}
		
		// Passing true includes inactive children, so objects hidden in the prefab are still found
		// by name.
		UIPanel [] Panels = m_pParent.GetComponentsInChildren<UIPanel>(true);
		for(int i = 0; i < Panels.Length; ++i)
		{
			if(Panels[i].name == "AttendPanel")
			{
				m_pPanel = Panels[i];
			}
			else if(Panels[i].name == "VipInfoButton1")
			{
				m_pPanelVip1 = Panels[i];
			}
			else if(Panels[i].name == "VipInfoButton2")
			{
				m_pPanelVip2 = Panels[i];
			}
		}
		
		UICamera [] Cameras = m_pParent.GetComponentsInChildren<UICamera>(true);
		for(int i = 0; i < Cameras.Length; ++i)
		{
			if(Cameras[i].name == "RewardCamera")
			{
				m_pCameraReward = Cameras[i];
			}
			else if(Cameras[i].name == "EventCamera")
			{
				m_pEventCamera = Cameras[i];
			}
		}
		
		// The popup title starts with the attendance day count formatted into the AttendRewardDay
		// game text.
		UILabel[] Labels = m_pCameraReward.gameObject.GetComponentsInChildren<UILabel>(true);
		for(int i = 0; i < Labels.Length; ++i)
		{
			if(Labels[i].name == "TitleLabel")
			{
				string name = DataManager.Instance().GetGameText("AttendRewardDay");
				if( name != null )
					Labels[i].text = string.Format( name, JCNetworkManager.Instance.m_iAttendanceDayCount );
			}
		}
		
		UIButton[] Buttons = m_pParent.GetComponentsInChildren<UIButton>(true);
		for(int i = 0; i < Buttons.Length; ++i)
		{
			if(Buttons[i].name == "InfoButton")
			{
				m_pButtonInfo = Buttons[i];
			}
			else if(Buttons[i].name == "VipInfoButton")
			{
				m_pButtonVip = Buttons[i];
			}
			else if(Buttons[i].name == "EventButton")
			{
				// The event button stays visible only when the seven-day attendance type is
				// non-zero.
				if( JCNetworkManager.Instance.m_iSevenDayAttendType == 0 )
					Buttons[i].gameObject.SetActive(false);
			}
		}
		
		// The popup and both detail buttons start hidden. They are shown only for the latest
		// attended day below, or when a slot is clicked.
		SetActive( m_pCameraReward.gameObject, false );
		SetActive( m_pButtonInfo, false );
		SetActive( m_pButtonVip, false );
		m_pDragPanel.Create ( m_pPanel.gameObject );
		// Five item cards and five buttons per row, named ItemButton1 to ItemButton5, which
		// GetButtonByGO later maps back to a panel and column.
		m_pDragPanel.SettingIconCnt ( 5, "ItemCard" );
		m_pDragPanel.SettingButtonCnt ( 5 );
		m_pDragPanel.SettingButtonInfo(0, "ItemButton1");
		m_pDragPanel.SettingButtonInfo(1, "ItemButton2");
		m_pDragPanel.SettingButtonInfo(2, "ItemButton3");
		m_pDragPanel.SettingButtonInfo(3, "ItemButton4");
		m_pDragPanel.SettingButtonInfo(4, "ItemButton5");
		m_pAttendRewardList = DataManager.Instance().m_AttendRewardNormalList;
		
		// Sizes the grid to the month's last day; the loops below walk every slot of every panel.
		m_pDragPanel.ResetUICount(JCNetworkManager.Instance.m_iAttendanceLastDay, false );
		for(int j = 0; j < m_pDragPanel.GetPanelCount(); ++j)
		{
			for(int i = 0; i < m_pDragPanel.GetCol(); ++i)
			{
				// Days are zero-based here and one-based in the reward table. With five columns,
				// panel 2, column 3 gives currDay 13 and looks up day 14.
				int currDay = j * m_pDragPanel.GetCol() + i;
				AttendanceReward Rewdaydata = GetRewardInfo(JCNetworkManager.Instance.m_iAttendanceMonth, currDay + 1);
				AttendanceReward RewardVIPdaydata = GetRewardVIPInfo( JCNetworkManager.Instance.m_iAttendanceMonth, currDay + 1);
				// Slots with no table entry for their day, such as trailing slots of the last row,
				// are left untouched.
				if(Rewdaydata == null)
				{
					continue;
				}
				
				m_pDragPanel.SetIcon( j, i, Rewdaydata.m_iItemTID, 0, 0, 0, Rewdaydata.m_iCount );
				// SetInfo state is 1 for attended days, 2 for the latest attended day (overwriting
				// the 1 just set), and 0 for days to come. With a day count of 7, days 1 to 6 get
				// 1, day 7 gets 2 and day 8 onward get 0.
				if(currDay < JCNetworkManager.Instance.m_iAttendanceDayCount)
				{
					m_pDragPanel.SetInfo( j, i, 1, currDay + 1, Rewdaydata, RewardVIPdaydata );
					if( currDay == JCNetworkManager.Instance.m_iAttendanceDayCount - 1)
					{
						m_pDragPanel.SetInfo( j,i , 2, currDay + 1, Rewdaydata, RewardVIPdaydata);
						// Without a VIP entry only the info button shows, holding the normal
						// reward. Otherwise the VIP button shows both rewards.
						if(RewardVIPdaydata == null)
						{
							m_pButtonInfo.gameObject.SetActive(true);
							m_pButtonVip.gameObject.SetActive(false);
							SetIconUI(Rewdaydata.m_iItemTID, m_pButtonInfo.gameObject, 0, 0, 0, Rewdaydata.m_iCount, 1, null, 1.0f, false);
							ItemBase itemdata = DataManager.Instance().GetItemData(Rewdaydata.m_iItemTID);
							if(itemdata != null)
							{
								UILabel[] labels = m_pButtonInfo.gameObject.GetComponentsInChildren<UILabel>(true);
								for(int k = 0; k < labels.Length; ++k)
								{
									if(labels[k].name == "NameLabel")
									{
										labels[k].text = itemdata.GetItemColorName();
									}
									else if(labels[k].name == "DescriptionLabel")
									{
										labels[k].text = itemdata.pItemDescription;
									}
								}
							}
						}
						else
						{
							m_pButtonInfo.gameObject.SetActive(false);
							m_pButtonVip.gameObject.SetActive(true);
							SetIconUI(Rewdaydata.m_iItemTID, m_pPanelVip1.gameObject, 0, 0, 0, Rewdaydata.m_iCount, 1, null, 1.0f, false);
							SetIconUI(RewardVIPdaydata.m_iItemTID, m_pPanelVip2.gameObject, 0, 0, 0, RewardVIPdaydata.m_iCount, 1, null, 1.0f, false);
							ItemBase itemdata = DataManager.Instance().GetItemData(Rewdaydata.m_iItemTID);
							if(itemdata != null)
							{
								UILabel[] labels = m_pButtonInfo.gameObject.GetComponentsInChildren<UILabel>(true);
								for(int k = 0; k < labels.Length; ++k)
								{
									if(labels[k].name == "NameLabel")
									{
										labels[k].text = itemdata.GetItemColorName();
									}
									else if(labels[k].name == "DescriptionLabel")
									{
										labels[k].text = itemdata.pItemDescription;
									}
								}
							}
							ItemBase itemVipdata = DataManager.Instance().GetItemData(RewardVIPdaydata.m_iItemTID);
							if(itemVipdata != null)
							{
								UILabel[] labels = m_pButtonVip.GetComponentsInChildren<UILabel>(true);
								for(int k = 0; k < labels.Length; ++k)
								{
									if(labels[k].name == "NameLabel")
									{
										labels[k].text = itemVipdata.GetItemColorName();
									}
									else if(labels[k].name == "DescriptionLabel")
									{
										labels[k].text = itemVipdata.pItemDescription;
									}
									else if(labels[k].name == "VipLabel")
									{
										string name = DataManager.Instance().GetGameText("AttendAddReward");
										if( name != null )
											labels[k].text = string.Format( name, RewardVIPdaydata.m_iLevelVIP ); 
									}
									else if(labels[k].name == "Label")
									{
										string name = DataManager.Instance().GetGameText("AttendAddReward");
										if( name != null )
											labels[k].text = string.Format( name, RewardVIPdaydata.m_iLevelVIP ); 
									}
								}
							}
						}
					}
				}
				else
				{
					m_pDragPanel.SetInfo(j,i,0, currDay + 1, Rewdaydata, RewardVIPdaydata);
				}
			}
		}
		// Refresh runs after every slot is set, so the grid draws the final states.
		m_pDragPanel.Refresh(true);
		
		Labels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for(int i = 0; i < Labels.Length; ++i)
		{
			if(Labels[i].name == "DayCountLabel")
			{
				// Attended days over days in the month, zero-padded to two digits; 7 of 30 becomes
				// 07/30.
				Labels[i].text = string.Format( "{0:00}/{1:00}",  JCNetworkManager.Instance.m_iAttendanceDayCount, JCNetworkManager.Instance.m_iAttendanceLastDay );
				break;
			}
		}
		
		// The flag is consumed here, so the popup opens only on the first InitUI after it is set.
		if( m_bGetAttend )
		{	
			SetActive( m_pCameraReward.gameObject, true );
			m_bGetAttend = false;
		}		
	}
	
	/// <summary>
	/// Closes one layer per call and always returns true: first the seven-day window, then an open
	/// reward popup, and only then the attendance UI itself.
	/// </summary>
	public override bool CloseUI()
	{
		if(m_pSevenDayAttendUI != null)
		{
			m_pSevenDayAttendUI.CloseUI();
			m_pSevenDayAttendUI = null;
			// MakeSevenDayAttendUI moved the tip anchor to the event camera, so it is pointed back
			// at this window's RootAnchor.
			UIAnchor [] Anchors = m_pParent.GetComponentsInChildren<UIAnchor>(true);
			for(int i = 0; i < Anchors.Length; ++i)
			{
				if(Anchors[i].name == "RootAnchor")
				{
					SetTipParentAnchor( Anchors[i].gameObject );
					break;
				}
			}			
			return true;
		}
		if( m_pCameraReward != null )
		{
			if ( m_pCameraReward.gameObject.activeSelf )
			{
				SetActive( m_pCameraReward.gameObject, false );
				return true;
			}
		}
		
		UIManager.Instance().RemoveUI("AttendUI");
		
		// The lobby is marked as waiting on the limited-item UI before the request;
		// ShowLimitedUICallbackFunc clears the mark again.
		if( m_bShowAttend )
		{
			LobbyUI ui = (LobbyUI)UIManager.Instance().GetUI("LobbyUI");

			if(ui != null)
				ui.m_bShowLimitedUICall = true;

			LimitedItemManager.Instance().TimeAttendUIClose();
			LimitedItemManager.Instance().ShowLimitedUI( ShowLimitedUICallbackFunc );
		}
		
		return true;
	}

	/// <summary>
	/// Passed as the ShowLimitedUI callback; clears the lobby's waiting mark whatever bShow is.
	/// </summary>
	void ShowLimitedUICallbackFunc( bool bShow )
	{
		LobbyUI ui = (LobbyUI)UIManager.Instance().GetUI("LobbyUI");
		
		if(ui != null)
			ui.m_bShowLimitedUICall = false;
	}

	/// <summary>
	/// Returns the first entry whose month equals JCNetworkManager's current attendance month and
	/// whose day equals iDay, or null if none matches.
	/// </summary>
	public AttendanceReward GetRewardInfo(int iMonth, int iDay)
	{
		for(int i = 0; i < m_pAttendRewardList.Count; ++i)
		{
			if( JCNetworkManager.Instance.m_iAttendanceMonth == m_pAttendRewardList[i].m_iMonth
				&& iDay == m_pAttendRewardList[i].m_iDay )
			{
				return m_pAttendRewardList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Same scan, limited to entries with a VIP level above zero. A null result means the day has
	/// no VIP bonus and selects the single-reward popup.
	/// </summary>
	public AttendanceReward GetRewardVIPInfo(int iMonth, int iDay)
	{
		for(int i = 0; i < m_pAttendRewardList.Count; ++i)
		{
			if( m_pAttendRewardList[i].m_iLevelVIP > 0 &&
				JCNetworkManager.Instance.m_iAttendanceMonth == m_pAttendRewardList[i].m_iMonth
				&& iDay == m_pAttendRewardList[i].m_iDay )
			{
				return m_pAttendRewardList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Ignored while a tip is shown. While the seven-day window exists it takes every click, and it
	/// is dropped when its OnClick returns false.
	/// </summary>
	public override void OnClick(GameObject gs)
	{
		if( IsTip() )
			return;
		
		if(m_pSevenDayAttendUI != null)
		{
			if(!m_pSevenDayAttendUI.OnClick(gs))
			{
				m_pSevenDayAttendUI = null;
			}
			return;
		}
		
		if(gs.name == "CloseButton")
		{
			CloseUI();
			return;
		}
		else if(gs.name == "InfoButton")
		{
			// Tapping the popup's button only closes the popup.
			SetActive( m_pCameraReward.gameObject, false );
			return;
		}
		else if(gs.name == "VipInfoButton")
		{
			SetActive( m_pCameraReward.gameObject, false );
			return;
		}
		else if( gs.name == "EventButton" )
		{
			MakeSevenDayAttendUI();
			return;
		}
		
		int currPanel, currChild;
		// Any other click is tested against the grid; a hit opens the popup for that slot, using
		// the same day arithmetic as InitUI.
		if(m_pDragPanel.GetButtonByGO(gs, out currPanel, out currChild))
		{
			m_pCameraReward.gameObject.SetActive(true);
			int currDay = currPanel * m_pDragPanel.GetCol() + currChild;
			// Rewarddata is used below without a null check, so the clicked day must have a table
			// entry.
			AttendanceReward Rewarddata = GetRewardInfo(JCNetworkManager.Instance.m_iAttendanceMonth, currDay + 1);
			AttendanceReward RewardVIPdaydata = GetRewardVIPInfo( JCNetworkManager.Instance.m_iAttendanceMonth, currDay + 1);
			if(RewardVIPdaydata == null)
			{
				m_pButtonInfo.gameObject.SetActive(true);
				m_pButtonVip.gameObject.SetActive(false);
				SetIconUI(Rewarddata.m_iItemTID, m_pButtonInfo.gameObject, 0, 0, 0, Rewarddata.m_iCount, 1, null, 1.0f, false);
				ItemBase itemdata = DataManager.Instance().GetItemData(Rewarddata.m_iItemTID);
				if(itemdata != null)
				{
					UILabel[] labels = m_pButtonInfo.gameObject.GetComponentsInChildren<UILabel>(true);
					for(int i = 0; i < labels.Length; ++i)
					{
						if(labels[i].name == "NameLabel")
						{
							labels[i].text = itemdata.GetItemColorName();
						}
						else if(labels[i].name == "DescriptionLabel")
						{
							labels[i].text = itemdata.pItemDescription;
						}
						else if( labels [i].name == "TitleLabel" )
						{
							string name = DataManager.Instance().GetGameText("AttendRewardDay");
							if( name != null )
								labels[i].text = string.Format( name, Rewarddata.m_iDay );
						}
					}
				}
			}
			else
			{
				m_pButtonInfo.gameObject.SetActive(false);
				m_pButtonVip.gameObject.SetActive(true);
				SetIconUI(Rewarddata.m_iItemTID, m_pPanelVip1.gameObject, 0, 0, 0, Rewarddata.m_iCount, 1, null, 1.0f, false);
				SetIconUI(RewardVIPdaydata.m_iItemTID, m_pPanelVip2.gameObject, 0, 0, 0, RewardVIPdaydata.m_iCount, 1, null, 1.0f, false);
				ItemBase itemdata = DataManager.Instance().GetItemData(Rewarddata.m_iItemTID);
				if(itemdata != null)
				{
					UILabel[] labels = m_pButtonInfo.gameObject.GetComponentsInChildren<UILabel>(true);
					for(int i = 0; i < labels.Length; ++i)
					{
						if(labels[i].name == "NameLabel")
						{
							labels[i].text = itemdata.GetItemColorName();
						}
						else if(labels[i].name == "DescriptionLabel")
						{
							labels[i].text = itemdata.pItemDescription;
						}
					}
				}
				ItemBase itemVipdata = DataManager.Instance().GetItemData(RewardVIPdaydata.m_iItemTID);
				if(itemVipdata != null)
				{
					UILabel[] labels = m_pButtonVip.GetComponentsInChildren<UILabel>(true);
					for(int i = 0; i < labels.Length; ++i)
					{
						if(labels[i].name == "NameLabel")
						{
							labels[i].text = itemVipdata.GetItemColorName();
						}
						else if(labels[i].name == "DescriptionLabel")
						{
							labels[i].text = itemVipdata.pItemDescription;
						}
						else if( labels [i].name == "TitleLabel" )
						{
							string name = DataManager.Instance().GetGameText("AttendRewardDay");
							if( name != null )
								labels[i].text = string.Format( name, currDay + 1 );
						}
						else if(labels[i].name == "VipLabel")
						{
							string name = DataManager.Instance().GetGameText("AttendAddReward");
							if( name != null )
								labels[i].text = string.Format( name, RewardVIPdaydata.m_iLevelVIP ); 
						}
						else if(labels[i].name == "Label")
						{
							string name = DataManager.Instance().GetGameText("AttendGetRewardLevel");
							if( name != null )
								labels[i].text = string.Format( name, RewardVIPdaydata.m_iLevelVIP ); 
						}
					}
				}
			}						
		}
	}
	
	/// <summary>
	/// Opens the seven-day event window on the event camera and moves the tip anchor to that
	/// camera's RootAnchor, which CloseUI later restores. Does nothing if no event camera was
	/// found.
	/// </summary>
	public void MakeSevenDayAttendUI()
	{
		if( m_pEventCamera == null )
			return;
		
		m_pSevenDayAttendUI = new SevenDayAttendUI();
		m_pSevenDayAttendUI.SetUI( m_pEventCamera.gameObject );

		UIAnchor [] Anchors = m_pEventCamera.GetComponentsInChildren<UIAnchor>(true);
		for(int i = 0; i < Anchors.Length; ++i)
		{
			if(Anchors[i].name == "RootAnchor")
			{
				SetTipParentAnchor( Anchors[i].gameObject );
				break;
			}
		}		
	}

	#region UPDATE
	public override bool Update ()
	{
		// Opens the seven-day window automatically only when none is open, an event type is
		// active, the reward popup is closed and m_bGetSevenDayReward is set.
		if( m_pSevenDayAttendUI == null )
		{
			if( JCNetworkManager.Instance.m_iSevenDayAttendType != 0 )
			{
				if( m_pCameraReward != null )
				{
					if( !m_pCameraReward.gameObject.activeSelf )
					{
						if( JCNetworkManager.Instance.m_bGetSevenDayReward )
						{
							MakeSevenDayAttendUI();
						}
					}
				}
			}			
		}


		if(m_pSevenDayAttendUI != null)
			m_pSevenDayAttendUI.Update();

		for(int i = 0; i < m_pDragPanel.GetPanelCount(); ++i)
		{
			for(int j = 0; j < m_pDragPanel.GetCol(); ++j)
			{				
				// Here currDay is already one-based. Each slot with a VIP entry shows its Vip
				// badge, labelled VIP03+ for level 3.
				int currDay = i * m_pDragPanel.GetCol() + j + 1;
				AttendanceReward RewardVIPdaydata = GetRewardVIPInfo( JCNetworkManager.Instance.m_iAttendanceMonth, currDay);
				
				GameObject go = m_pDragPanel.GetItemObject( i, j );
				if( go != null && RewardVIPdaydata != null )
				{
					Transform[] tfs = go.GetComponentsInChildren<Transform>(true);
					for(int k = 0; k < tfs.Length; ++k)
					{
						if( tfs[k].name == "Vip" )
						{
							tfs[k].gameObject.SetActive(true);
							UILabel[] labels = go.GetComponentsInChildren<UILabel>(true);
							for(int m = 0; m < labels.Length; ++m)
							{
								if(labels[m].name == "VipLabel")
								{
									labels[m].text = string.Format( "VIP{0:00}+",  RewardVIPdaydata.m_iLevelVIP);
								}
							}
						}
					}
				}
			}
		}
		
		// The grid updates every frame, even while the seven-day window is open.
		m_pDragPanel.Update(this, false);
		
		base.Update();
		return true;
	}
	#endregion
	
}
