/*
 * Shows the guild member record list with filter and sort checkboxes. Create finds the list panel
 * and the member count label, and maps named checkboxes into arrays indexed by ESELVIEW and
 * ELISTSORT. Init relies on those fields: it fills the count label, checks the first filter and
 * sort boxes and hides the ALLBG and GuildUI screens, which Release shows again. RefreshButton
 * requests fresh records from JCNetworkManager, and the callback rebuilds m_lstRecord through
 * RefreshSelView and RefreshSort. Slots are filled lazily in Update, and every filter or sort
 * change clears their filled flags so they are rewritten.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuildScriptoriumUI : UIBase
{
	public enum ESELVIEW : int
	{
		E_All = 0,
		E_NotAttend,
		E_NotGuildWar,
		
		E_MAXCNT,
	}
	
	public enum ELISTSORT : int
	{
		E_Level = 0,
		E_Attend,
		E_WarPoint,
		E_TodayGuildPoint,
		E_AllGuildPoint,
		
		E_MAXCNT,
	}
	
	protected DragPanel m_pListPanel = null;
	
	/// <summary>
	/// Indexed by enum value and filled in Create by matching checkbox object names.
	/// </summary>
	protected UICheckbox[] m_pViewSortGroup = new UICheckbox[(int) ESELVIEW.E_MAXCNT];
	protected UICheckbox[] m_pArraysSortGroup = new UICheckbox[(int) ELISTSORT.E_MAXCNT];
	
	protected ESELVIEW m_eSelView = ESELVIEW.E_All;
	protected ELISTSORT m_eSort = ELISTSORT.E_Level;
	/// <summary>
	/// When true, RecordListSort negates each nonzero comparison, giving descending order.
	/// </summary>
	protected bool m_bSortUp = false;
	
	/// <summary>
	/// Filtered and sorted copy of JCNetworkManager's member records. Entry i feeds slot i of
	/// m_pListPanel.
	/// </summary>
	private List<GuildRecordData> m_lstRecord = new List<GuildRecordData>();
	
	protected UILabel m_pGuildMemberCountLabel = null;
	
	private int m_iMemberCount = 0;
	
	public GuildScriptoriumUI()
	{
	}
	
	public override void Create()
	{
		Transform[] pChild = m_pParent.GetComponentsInChildren<Transform>(true);
		Transform tr = null;
		UICheckbox check = null;
		UILabel lablel = null;
		
		for(int i = 0; i < pChild.Length; i++)
		{
			tr = pChild[i];
			
			switch(tr.name)
			{
			case "ListPanel":
				m_pListPanel = new DragPanel();
				m_pListPanel.Create(tr.gameObject);
				break;
			}
			
			
			if(null != (check = tr.GetComponent<UICheckbox>()))
			{
				switch(check.name)
				{
				case "AllView":
					m_pViewSortGroup[(int) ESELVIEW.E_All] = check;
					break;
				case "NoAttend":
					m_pViewSortGroup[(int) ESELVIEW.E_NotAttend] = check;
					break;
				case "NoGuildWar":
					m_pViewSortGroup[(int) ESELVIEW.E_NotGuildWar] = check;
					break;
					
				case "SortLevel":
					m_pArraysSortGroup[(int) ELISTSORT.E_Level] = check;
					break;
				case "SortAttend":
					m_pArraysSortGroup[(int) ELISTSORT.E_Attend] = check;
					break;
				case "SortGuildWar":
					m_pArraysSortGroup[(int) ELISTSORT.E_WarPoint] = check;
					break;
				case "SortTodayPoint":
					m_pArraysSortGroup[(int) ELISTSORT.E_TodayGuildPoint] = check;
					break;
				case "SortAllGetPoint":
					m_pArraysSortGroup[(int) ELISTSORT.E_AllGuildPoint] = check;
					break;
					
				default:
					break;
				}			
			}
			if(null != (lablel = tr.GetComponent<UILabel>()))
			{				
				if(lablel.name == "GuildMemberCountLabel")
				{
					m_pGuildMemberCountLabel = lablel;
				}
			}
		}	
		
		// The list starts empty; rows appear once RefreshSelView sizes the panel to the filtered
		// records.
		m_pListPanel.ResetUICount(0,true);
		
		base.Create();
	}
	
	public void Init()
	{
		m_iMemberCount = JCNetworkManager.Instance.m_lstGuildMemberRecord.Count;
		
		m_pGuildMemberCountLabel.text = 
			string.Format(DataManager.Instance().GetGameText("GuildUI_GuildMemberCount"), m_iMemberCount, JCNetworkManager.Instance.m_pMyGuild.m_MaxMemberCount);
		
		// Index 0 is E_All and E_Level, matching the starting values of m_eSelView and m_eSort.
		m_pViewSortGroup[0].isChecked = true;
		m_pArraysSortGroup[0].isChecked = true;
		
		AllBGUI pAllBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		
		if(null != pAllBGUI)
		{
			pAllBGUI.SetActive(false);
		}
		
		GuildUI pGuildUI = UIManager.Instance().GetUI("GuildUI") as GuildUI;
		
		if(null != pGuildUI)
		{
			pGuildUI.SetActive(false);
		}
	}
	
	public override void Release()
	{	
		AllBGUI pAllBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		
		if(null != pAllBGUI)
		{
			pAllBGUI.SetActive(true);
		}
		
		GuildUI pGuildUI = UIManager.Instance().GetUI("GuildUI") as GuildUI;
		
		if(null != pGuildUI)
		{
			pGuildUI.SetActive(true);
		}
		
		base.Release();
	}
	
	public override bool Update()
	{
		PanelItemInfo pItem = null; 
		GuildRecordData pRecord = null;
		
		// Pairs slot i with record i and stops at the last record. Only slots that are clipped in,
		// visible and not yet filled are written.
		for(int i = 0; i < m_pListPanel.GetPanelCount(); i++)
		{
			pItem = m_pListPanel.GetItem(i);
			
			if(i >= m_lstRecord.Count)
				break;
			
			pRecord = m_lstRecord[i];
			
			if(m_pListPanel.IsClipIn(pItem.pPanelRootObj) && pItem.pHideObj.gameObject.activeSelf && !pItem.bSettingUI)
			{	
				SettingSlot(pItem, pRecord);
			}
		}
	
		return base.Update ();
	}
	
	public override bool CloseUI()
	{		
		UIManager.Instance().RemoveUI("GuildScriptoriumUI");		
		return base.CloseUI ();
	}
	
	public override void OnClick(GameObject gs) 
	{		
		if(gs.name == "CloseButton")
		{			
			CloseUI();		
		}
		
		if(gs.name == "RefreshButton")
		{
			Refresh();	
		}
		
		base.OnClick (gs);
	}
	
	public override void OnActivate(GameObject gs)
	{
		// Finds the activated checkbox by comparing GameObjects and casts its array index back to
		// the enum.
		for(int i = 0; i < (int) ESELVIEW.E_MAXCNT; i++)
		{
			if(m_pViewSortGroup[i].gameObject == gs)
			{
				RefreshSelView((ESELVIEW) i);
				break;
			}	
		}
		
		for(int i = 0; i < (int) ELISTSORT.E_MAXCNT; i++)
		{
			if(m_pArraysSortGroup[i].gameObject == gs)
			{
				// Sort checkboxes always pass true, so a clicked sort is always descending.
				RefreshSort((ELISTSORT) i, true);
				break;
			}	
		}
		
		base.OnActivate (gs);
	}
	
	public void SettingSlot(PanelItemInfo pItem, GuildRecordData pRecord)
	{
		if(null == pItem || null == pItem.pPanelRootObj)
			return;
		
		UILabel[] childLabel = pItem.pPanelRootObj.GetComponentsInChildren<UILabel>(true);
		UILabel label = null;
		
		string str = string.Empty;
		
		for(int j = 0; j < childLabel.Length; j++)
		{
			label = childLabel[j];
			
			switch(label.name)
			{		
			case "LevelLabel":
				str = string.Format("LV {0}", pRecord.m_Level);
				label.text = str;
				break;
			case "GuildgradeLabel":
				// Member type 3 shows the guild master text and 4 the manager text, both with the
				// same colour tag. Any other value shows the plain member text.
				if(3 == pRecord.m_MemberType)
				{
					str = 	"[ffbd29]" + DataManager.Instance().GetGameText("GuildUI_guildmaster");
				}
				else if(4 == pRecord.m_MemberType)
				{
					str = "[ffbd29]" + DataManager.Instance().GetGameText("Guild_Manager_Text");
				}
				else
				{
					str = "[ffffff]" + DataManager.Instance().GetGameText("GuildUI_guildmember");
				}
				label.text = str;
				break;
			case "UserNameLabel":	
				label.text = pRecord.m_NickName;
				break;
			case "GuildWarCountLabel": 
				// Attacks are shown out of a fixed 2. Counts 0 and 1 each get their own colour
				// tag, and any higher count gets a third.
				str = string.Format("{0} / {1}", pRecord.m_AttackCount, 2);
				
				switch(pRecord.m_AttackCount)
				{
				case 0:
					label.text = "[f54e13]" + str;
					break;
				case 1:
					label.text = "[ffbd29]" + str;
					break;
				default:
					label.text = "[88f513]" + str;
					break;
				}
				break;
			case "TodayPointLabel":
				str = string.Format(DataManager.Instance().GetGameText("GuildUI_listpoint"), pRecord.m_TodayDonatePoint);
				
				// Zero or negative points for today take one colour tag, positive points another.
				if(0 >= pRecord.m_TodayDonatePoint)
				{
					label.text = "[f54e13]" + str;
				}
				else
				{
					label.text = "[88f513]" + str;
				}
				break;
			case "TotalPointLabel": 
				label.text = string.Format(DataManager.Instance().GetGameText("GuildUI_listpoint"), pRecord.m_DonatePoint);
				break;
			case "LastAccessLabel": 
				label.text = DataManager.Instance().GetLastLoingTime(pRecord.m_LastLoginTime);
				break;
			}
		}
		
		UISprite[] pChildSprite = pItem.pPanelRootObj.GetComponentsInChildren<UISprite>(true);
		UISprite sprite = null;
		
		for(int j = 0; j < pChildSprite.Length; j++)
		{
			sprite = pChildSprite[j];
			
			switch(sprite.name)
			{
			case "AttendCheck":	
				// The check mark is shown for any nonzero attendance value.
				if(0 == pRecord.m_Attendance)
				{
					sprite.gameObject.SetActive(false);	
				}
				else
				{
					sprite.gameObject.SetActive(true);
				}
				break;
			}
		}			
		
		// Marks the slot as filled, so Update skips it until a filter or sort change clears the
		// flag.
		pItem.bSettingUI = true;
	}	
	
	public void Refresh()
	{
		JCNetworkManager.Instance.SendGetMyGuildRecordReq (new JCCallbackFunc (JCCallbackFunc_SendGetMyGuildRecordReq));
	}
	
	/// <summary>
	/// Any nonzero error code leaves the list unchanged. On success the filter resets to All and
	/// the sort to Level, descending.
	/// </summary>
	public void JCCallbackFunc_SendGetMyGuildRecordReq(short sError)
	{
		if(sError != 0) 
		{
			return;
		}
		
		m_pGuildMemberCountLabel.text = string.Format(DataManager.Instance().GetGameText("GuildUI_GuildMemberCount"), JCNetworkManager.Instance.m_lstGuildMemberRecord.Count, JCNetworkManager.Instance.m_pMyGuild.m_MaxMemberCount);
		
		m_pViewSortGroup[0].isChecked = true;
		m_pArraysSortGroup[0].isChecked = true;
		RefreshSelView(ESELVIEW.E_All);
		RefreshSort(ELISTSORT.E_Level, true);
	}
	
	public void RefreshSelView(ESELVIEW eSelView)
	{
		m_eSelView = eSelView;
		
		List<GuildRecordData> pDataList = JCNetworkManager.Instance.m_lstGuildMemberRecord;
		
		m_lstRecord.Clear();
		
		// E_NotAttend keeps only records with zero attendance, and E_NotGuildWar only those with
		// fewer than 2 attacks. E_All keeps every record.
		for(int i = 0; i < pDataList.Count; i++)
		{
			switch(m_eSelView)
			{
			case ESELVIEW.E_All:
				break;
			case ESELVIEW.E_NotAttend:
				if(0 != pDataList[i].m_Attendance)
					continue;
				break;
			case ESELVIEW.E_NotGuildWar:
				if(2 <= pDataList[i].m_AttackCount)
					continue;
				break;
			}
			
			m_lstRecord.Add(pDataList[i]);			
		}
		
		PanelItemInfo pItem = null;
		
		// Clears the filled flags so Update rewrites every slot with the new records.
		for(int i = 0; i < m_pListPanel.GetPanelCount(); i++)
		{
			pItem = m_pListPanel.GetItem(i);
			
			if(null == pItem)
				continue;
			
			pItem.bSettingUI = false;
		}
		
		m_pListPanel.ResetUICount(m_lstRecord.Count, true);
		
		m_pListPanel.Refresh(true);
		
		// Re-sorts with the current key but always descending, whatever m_bSortUp held before.
		RefreshSort(m_eSort, true);
	}
	
	public void RefreshSort(ELISTSORT eSort, bool bUp)
	{		
		PanelItemInfo pItem = null;
		
		for(int i = 0; i < m_pListPanel.GetPanelCount(); i++)
		{
			pItem = m_pListPanel.GetItem(i);
			
			if(null == pItem)
				continue;
			
			pItem.bSettingUI = false;
		}
		
		m_eSort = eSort;		
		m_bSortUp = bUp;
		
		// Sorts m_lstRecord in place. The slots show the new order only as Update rewrites them on
		// later frames.
		m_lstRecord.Sort(RecordListSort);
	}
	
	public int RecordListSort(GuildRecordData pMeber0, GuildRecordData pMeber1)
	{		
		// Records with empty nicknames sort after named ones in either direction, because these
		// early returns skip the reversal below.
		if(string.IsNullOrEmpty(pMeber0.m_NickName) && string.IsNullOrEmpty(pMeber1.m_NickName))
		{
			return 0;
		}
		
		if(string.IsNullOrEmpty(pMeber0.m_NickName))
		{
			return 1;
		}
		
		if(string.IsNullOrEmpty(pMeber1.m_NickName))
		{
			return -1;
		}
		
		int iComVal = 0;

		// Every key except E_Level falls back to level when the primary values are equal.
		switch(m_eSort)
		{
		case ELISTSORT.E_Level:
			iComVal = pMeber0.m_Level.CompareTo(pMeber1.m_Level);
			break;
		case ELISTSORT.E_Attend:
			iComVal = pMeber0.m_Attendance.CompareTo(pMeber1.m_Attendance);
			
			if(0 == iComVal)
			{
				iComVal = pMeber0.m_Level.CompareTo(pMeber1.m_Level);
			}
			break;
		case ELISTSORT.E_WarPoint:
			iComVal = pMeber0.m_AttackCount.CompareTo(pMeber1.m_AttackCount);
			
			if(0 == iComVal)
			{
				iComVal = pMeber0.m_Level.CompareTo(pMeber1.m_Level);
			}
			break;
		case ELISTSORT.E_TodayGuildPoint:
			iComVal = pMeber0.m_TodayDonatePoint.CompareTo(pMeber1.m_TodayDonatePoint);
			
			if(0 == iComVal)
			{
				iComVal = pMeber0.m_Level.CompareTo(pMeber1.m_Level);
			}
			break;
		case ELISTSORT.E_AllGuildPoint:
			iComVal = pMeber0.m_DonatePoint.CompareTo(pMeber1.m_DonatePoint);		
			
			if(0 == iComVal)
			{
				iComVal = pMeber0.m_Level.CompareTo(pMeber1.m_Level);
			}
			break;
		}
		
		// Example: levels 10 and 20 compare as -1. Negated to 1, this puts the level 20 record
		// first.
		if(m_bSortUp && 0 != iComVal) 
		{
			iComVal *= -1;
		}
		
		return iComVal;
	}
}
