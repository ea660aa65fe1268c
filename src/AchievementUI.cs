/*
 * Shows the achievement window for one main type at a time (total, daily or guild) and claims
 * rewards from the server. RefreshList keeps, for each subtype, the table entry whose TID is
 * current in the matching JCNetworkManager progress array. It draws finished rows before
 * unfinished ones and queues finished entries in m_pCompleteList. A claim sends
 * SendAchievementReceiveReq; OnAchievementReceive shows the gifts in AcceptAllUI, rebuilds the
 * list and sets m_bAllAcceptNext so Update can send the next queued claim in claim-all mode.
 * m_bWaitServer blocks clicks and tab changes while a request is out, and Create binds the widgets
 * that the refresh methods write to.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementUI : UIBase
{
	/// <summary>
	/// Row list of the window. Row index i here is the same index used in m_pItemTID, which is how
	/// OnClick maps a pressed row button back to its achievement.
	/// </summary>
	public ListPanelAchievement m_pPanelMission = new ListPanelAchievement();

	/// <summary>
	/// Claim-all button, looked up by name on each refresh; Update enables it only while
	/// m_bIsAcceptMission is true.
	/// </summary>
	protected UIButton			m_pButtonAll = null;
	/// <summary>
	/// Tab checkboxes bound by name in Create; SetAchievementMainType ticks exactly one of them for
	/// the three known types.
	/// </summary>
	protected UICheckbox		m_pCheckTotal = null;
	protected UICheckbox		m_pCheckDaily = null;
	protected UICheckbox		m_pCheckGuild = null;
	protected PopupUI			pPopupUIAll = null;

	/// <summary>
	/// Reallocated to the counted row total on each refresh.
	/// </summary>
	protected UITextureInfo[]	m_pTexInfo1;
	protected UITextureInfo[]	m_pTexInfo2;

	/// <summary>
	/// "New" markers on the three tabs, switched by CheckTotalNew, CheckDailyNew and CheckGuildNew.
	/// </summary>
	protected UISprite m_pSpriteTotalNew;
	protected UISprite m_pSpriteDailyNew;
	protected UISprite m_pSpriteGuildNew;

	protected int[]				m_iReceivedID;
	/// <summary>
	/// Achievement TID drawn in each row, indexed by row position and sized to the row count in the
	/// refresh methods.
	/// </summary>
	protected int[]				m_pItemTID;

	/// <summary>
	/// Tab currently shown; RefreshList, OnActivate and the claim paths read it.
	/// </summary>
	public EAchievementMainType	m_AchievementMainType ;



	/// <summary>
	/// True while a claim-all run is going; Update sends queued claims only in this mode.
	/// </summary>
	protected bool				m_bAllAcceptMode = false;
	/// <summary>
	/// Permission for Update to send the next claim, set by the claim-all press and by each reply,
	/// cleared when Update sends.
	/// </summary>
	protected bool				m_bAllAcceptNext = false;
	/// <summary>
	/// Set on a server error or by CancelAllAccept; OnAchievementAcceptAll then shows the cancel
	/// button on the result popup.
	/// </summary>
	protected bool				m_bAllAccentCancel = false;
	/// <summary>
	/// Time.time of the claim-all press or of the last claim sent; Update waits more than 0.5 s
	/// after it before sending again.
	/// </summary>
	protected float 			m_fAllAcceptTimer = 0f;
	/// <summary>
	/// True when the last refresh drew at least one finished row; it gates both the claim-all
	/// button and the claim-all popup.
	/// </summary>
	protected bool				m_bIsAcceptMission = false;
	/// <summary>
	/// Progress array for the current tab, indexed by AchievementSubType; each slot holds the
	/// subtype's current TID and count.
	/// </summary>
	protected ACHIEVEMENT_DATA[] m_pDataList;

	private AudioSource			m_pAudioSource;	

	/// <summary>
	/// Chooses the header of AcceptAllUI: claim-all text with m_iRewardNumber, or single-claim text
	/// with m_iReceiveCount.
	/// </summary>
	protected bool 				m_bRewardAll = false;
	protected int				m_iCompleteNumber = 0;
	protected int				m_iRewardNumber = 0;
	/// <summary>
	/// Number of successful replies since the last claim press, used as the single-claim count in
	/// the popup.
	/// </summary>
	protected int				m_iReceiveCount = 0;

	/// <summary>
	/// Rewards from replies not yet handed to AcceptAllUI; cleared when a claim starts or once an
	/// open popup has taken them.
	/// </summary>
	public List<RewardInfo>		m_pRewardReceived = new List<RewardInfo>();
	/// <summary>
	/// Set when a guild-tab reward is claimed, so Release refreshes the guild member info.
	/// </summary>
	public bool					m_bGetGuildReward = false;

	/// <summary>
	/// Queue of finished entries for claim-all, rebuilt by each refresh; Update sends the head and
	/// removes it.
	/// </summary>
	protected List<AchievementData> m_pCompleteList = new List<AchievementData>();


	/// <summary>
	/// Callback for PurchaseUI opened from the recharge row; it passes iSel on as the purchase page
	/// type.
	/// </summary>
	public void OnPurchaseUI(UIBase pUI, int iSel)
	{
		if (pUI == null)
		{
			return ;
		}
		
		PurchaseUI pSlot = pUI as PurchaseUI;
		
		if (pSlot == null)
		{
			return ;
		}

		pSlot.RefreshPurchase((PurchaseUIType)iSel);
	}

	/// <summary>
	/// Reply handler for each claim request. A nonzero error ends any claim-all run, sets the
	/// cancel flag and frees the server wait. On success the gifts are copied from
	/// m_AchievementGiftList and shown in AcceptAllUI. If the popup does not exist yet, it is
	/// created and its callback reads m_pRewardReceived; otherwise the items are added here and the
	/// buffer is cleared. The list is then rebuilt, which also rebuilds m_pCompleteList for the
	/// next claim-all step.
	/// </summary>
	public void OnAchievementReceive( short sError )
	{
		m_bAllAccentCancel = false;

		if (sError != 0)
		{
			m_bAllAcceptMode = false;
			m_bAllAcceptNext = false;
			m_bAllAccentCancel = true;

			m_bWaitServer = false;
			return ;
		}

		for( int i=0 ; i < JCNetworkManager.Instance.m_AchievementGiftList.Count ; ++i )
		{
			RewardInfo Info = new RewardInfo();
			Info.m_TID = JCNetworkManager.Instance.m_AchievementGiftList[i].m_ItemTID;
			Info.m_Count = JCNetworkManager.Instance.m_AchievementGiftList[i].m_ItemCount;
			m_pRewardReceived.Add(Info);
		}
		
		m_iReceiveCount++;

		AcceptAllUI pUILog = UIManager.Instance().GetUI( "AcceptAllUI") as AcceptAllUI;
		if( pUILog == null )
			UIManager.Instance().AddUI( "AcceptAllUI", new UICallback(OnAchievementAcceptAll), 0);
		else
		{
			if( m_pRewardReceived != null || m_pRewardReceived.Count > 0 )
			{
				pUILog.SetActive( true );
			}

			// Only the last added item gets bEnd true, so a popup with three rewards gets false,
			// false, true.
			bool bEnd = false;

			for( int i=0 ; i < m_pRewardReceived.Count ; ++i )
			{
				bEnd = false;

				if( i == m_pRewardReceived.Count-1 )
					bEnd = true;

				pUILog.AddItem( m_pRewardReceived[i], false , bEnd );
			}

			m_pRewardReceived.Clear();
		}

		// Claim-all keeps the wait until the reply to its last request.
		if( m_bAllAcceptMode == false )
			m_bWaitServer = false;
		// Refreshing after each reply marks the claimed row as done. It also rebuilds the
		// claim-all queue from the updated server data.
		RefreshList( m_AchievementMainType );

		// Lets Update send the next queued claim once the 0.5 s gap has passed, if claim-all mode
		// is still on.
		m_bAllAcceptNext = true;
	}
	
	public void TutorialAchievementReceive( )
	{		
		RewardInfo Info = new RewardInfo();
		Info.m_TID = 1009;
		Info.m_Count = 10;
		m_pRewardReceived.Clear();
		m_pRewardReceived.Add(Info);
		RefreshListTutorial(false);

		m_iReceiveCount++;
		
		AcceptAllUI pUILog = UIManager.Instance().GetUI( "AcceptAllUI") as AcceptAllUI;
		if( pUILog == null )
			UIManager.Instance().AddUI( "AcceptAllUI", new UICallback(OnAchievementAcceptAll), 0);
		
		m_bAllAcceptNext = true;
	}


	/// <summary>
	/// Runs once AcceptAllUI is created. It writes the header count, pushes every buffered reward
	/// with bEnd set on the last one, and shows the cancel button if the run was cancelled or
	/// failed. A null pUI is ignored.
	/// </summary>
	public void OnAchievementAcceptAll(UIBase pUI, int iSel)
	{
		if (pUI == null)
		{
			return ;
		}
		AcceptAllUI pAcceptUI = pUI as AcceptAllUI;
		if( m_bRewardAll )
		{
			(pUI as AcceptAllUI).SetRewardAllCount (m_iRewardNumber, DataManager.Instance().GetGameText ("ClaimRewardAll"), DataManager.Instance().GetGameText ("AcceptRewardInfo"),null);
		}
		else
		{
			(pUI as AcceptAllUI).SetRewardAllCount (m_iReceiveCount, DataManager.Instance().GetGameText ("ClaimReward"), DataManager.Instance().GetGameText ("AcceptRewardInfo"), null);
		}

		for( int i=0 ; i < m_pRewardReceived.Count ; ++i )
		{
			bool bEnd = false;
			if( i == m_pRewardReceived.Count-1 )
				bEnd = true;
			pAcceptUI.AddItem( m_pRewardReceived[i], false, bEnd );
		}
		if( m_bAllAccentCancel )
		{
			pAcceptUI.ViewCancleBotton();
		}
	}


	/// <summary>
	/// Stops the claim-all run, so Update sends no further claims. It does not clear m_bWaitServer;
	/// the reply to a request already sent still clears it in OnAchievementReceive.
	/// </summary>
	public void CancelAllAccept()
	{
		m_bAllAccentCancel = true;
		m_bAllAcceptMode = false;
		m_bAllAcceptNext = false;
	}

	/// <summary>
	/// Only sets the tab value and checkbox states; it does not rebuild the list. A type other than
	/// the three known ones leaves the checkboxes as they were.
	/// </summary>
	public void SetAchievementMainType( EAchievementMainType iType )
	{
		m_AchievementMainType = iType;

		if( iType == EAchievementMainType.EAchievementMainType_Total )
		{
			m_pCheckTotal.isChecked = true;
			m_pCheckDaily.isChecked = false;
			m_pCheckGuild.isChecked = false;
		}
		else if( iType == EAchievementMainType.EAchievementMainType_Daily )
		{
			m_pCheckTotal.isChecked = false;
			m_pCheckDaily.isChecked = true;
			m_pCheckGuild.isChecked = false;
		}
		else if( iType == EAchievementMainType.EAchievementMainType_Guild )
		{
			m_pCheckTotal.isChecked = false;
			m_pCheckDaily.isChecked = false;
			m_pCheckGuild.isChecked = true;
		}
	}

	/// <summary>
	/// Rebuilds the rows for one tab in two table scans. The first scan counts the entries that are
	/// current for their subtype, and the panel and arrays are sized from it. The second scan fills
	/// them. An unknown type or a missing progress array returns before the panel is touched.
	/// </summary>
	public void RefreshList( EAchievementMainType iType )
	{
		if( iType == EAchievementMainType.EAchievementMainType_Daily )
		{
			m_pDataList = JCNetworkManager.Instance.m_AchievementDaily;
		}
		else if( iType == EAchievementMainType.EAchievementMainType_Total )
		{
			m_pDataList = JCNetworkManager.Instance.m_AchievementTotal;
		}
		else if( iType == EAchievementMainType.EAchievementMainType_Guild )
		{
			m_pDataList = JCNetworkManager.Instance.m_AchievementGuild;
		}
		else
		{
			return ;
		}

		if( m_pDataList == null )		
		{
			return ;
		}

		// iMaxCount holds the subtype of the previous entry and bInsert whether that subtype
		// already produced a row. Together they allow one row per subtype while its entries come
		// in a run.
		int iMaxCount = -1;
		bool bInsert = false;
		int iCnt = 0;
		int iRewardCnt = 0;

		foreach(AchievementData it in DataManager.Instance().m_AchievementDic.Values) 
		{
			if( it == null )
			{
				continue;
			}
			
			if( it.AchievementMainType != ( int )iType )
				continue;
			
			if( it.UserLevel > JCNetworkManager.Instance.GetLV())
				continue;
			
			if( it.TID == 0 || it.m_bDisable == true )
				continue;

			if( iType == EAchievementMainType.EAchievementMainType_Daily )
			{
				// DayOfWeek runs from Sunday 0 to Saturday 6, so on a Wednesday WDay[3] decides
				// whether a daily entry appears; WDay needs at least seven slots.
				if( it.WDay[ ( int )System.DateTime.Now.DayOfWeek ] == 0 )					
					continue;
			}

			// These same filters are repeated in the second scan so that the two scans pick the
			// same entries.
			if (it.AchievementSubType == 3 && JCNetworkManager.Instance.GetStageScore (4) == 0)
				continue;
			
			if( iMaxCount != it.AchievementSubType )
			{
				bInsert = false;
				iMaxCount = it.AchievementSubType;
			}
			
			if(!bInsert)
			{
				// Indexing by AchievementSubType assumes the progress array has a slot for every
				// subtype used in the table.
				if( m_pDataList[it.AchievementSubType].m_CurrentTID == it.TID )
				{
					bInsert = true;
					iCnt++;
				}
			}
		}

		m_pPanelMission.Update( this, false );
		m_pPanelMission.ResetUICount(iCnt, false);

		m_pTexInfo1 = new UITextureInfo[iCnt];
		m_pTexInfo2 = new UITextureInfo[iCnt];
		m_pItemTID = new int[iCnt];

		m_bIsAcceptMission = false;

		m_pCompleteList.Clear();

		iCnt = 0;

		// Pass k = 0 draws only finished rows, and pass k = 1 draws unfinished rows and queues the
		// finished ones. Finished rows therefore sit at the top of the list. The previous-subtype
		// state is reset at the start of each pass.
		for( int k = 0 ; k < 2 ; k++ )
		{
			iMaxCount = -1;
			bInsert = false;

			foreach(AchievementData it in DataManager.Instance().m_AchievementDic.Values) 
			{
				if( it == null )
				{
					continue;
				}
				
				if( it.AchievementMainType != ( int )iType )
					continue;

				if( it.UserLevel > JCNetworkManager.Instance.GetLV())
					continue;
				
				if( it.m_bDisable == true )
					continue;

				if( iType == EAchievementMainType.EAchievementMainType_Daily )
				{
					if( it.WDay[ ( int )System.DateTime.Now.DayOfWeek ] == 0 )					
						continue;
				}

				if (it.AchievementSubType == 3 && JCNetworkManager.Instance.GetStageScore (4) == 0)
					continue;
				
				if( iMaxCount != it.AchievementSubType )
				{
					bInsert = false;
					iMaxCount = it.AchievementSubType;
				}
				
				if(!bInsert)
				{
					if( m_pDataList[it.AchievementSubType].m_CurrentTID == it.TID && it.TID > 0 )
					{
						long iValue1 = m_pDataList[it.AchievementSubType].m_CurrentCount;
						long iValue2 = m_pDataList[it.AchievementSubType].m_CurrentMax;

						// Display values come from the table entry's iShowCurrentValue and
						// iShowMaxValue when the TID is found, and from the raw server count and
						// maximum otherwise.
						AchievementData info = DataManager.Instance().GetAchievementData(m_pDataList[it.AchievementSubType].m_CurrentTID );
						if(info != null)
						{

							iValue1 = info.iShowCurrentValue;
							iValue2 = info.iShowMaxValue;
						}

						// An entry with no positive maximum is skipped in both passes and gets no
						// row.
						if( iValue2 <= 0 )
						{
							continue;
						}


						if( k == 0 && iValue1 < iValue2 )
						{
							continue;
						}

						// Finished entries reach here a second time in pass 1; they were drawn in
						// pass 0, so here they are only queued and counted for the header label.
						if( k == 1 && iValue1 >= iValue2 )
						{
							m_pCompleteList.Add( it );
							iRewardCnt++;
						}
						else
						{
							// 보상 받을게 있다.
							if(iValue1 >= iValue2)
								m_bIsAcceptMission = true;

							m_pPanelMission.SetIcon( iCnt , 0 , it.ItemTID1, 0, 0 ,0, it.ItemCount1 );
							float iCurPer = 0.0f;

							if(iValue1 >= iValue2)
							{
								// The shown count is capped at the maximum, so a progress of 7
								// against a goal of 5 displays as 5/5.
								iValue1 = iValue2;
							}
							if(iValue2 > 0)
							{
								iCurPer = (iValue1 * 426)/iValue2;
							}
							// The last argument is false here and true in RefreshListTutorial.
							m_pPanelMission.SetInfo( iCnt, it , m_AchievementMainType , iValue1, iValue2, false  );

							// Records which achievement sits in this row, so a press on its
							// CompleteButton or GoButton can look it up.
							m_pItemTID[iCnt] = it.TID;
							iCnt++;
							bInsert = true;
						}
					}
				}
			}
		}

		m_pPanelMission.Refresh( true );

		// The claim-all button is looked up among inactive children too, so it is found even while
		// hidden.
		UIButton[] pButtonList = (UIButton[])m_pParent.GetComponentsInChildren(typeof(UIButton), true);
		for (int i = 0; i < pButtonList.Length; i++)
		{
			if (pButtonList[i].name == "AllAcept")
			{
				m_pButtonAll = pButtonList[i];
				break;
			}
		}

		UILabel[] pLabelList = (UILabel[])m_pParent.GetComponentsInChildren(typeof(UILabel), true);
		for (int i = 0; i < pLabelList.Length; i++)
		{		
			if( pLabelList[i].name == "AcheiveCountLabel" )
			{
				// Shows finished entries over drawn rows; with 2 finished and 4 unfinished rows
				// the label reads "2/6".
				pLabelList[i].text = iRewardCnt + "/" + iCnt;
			}
		}

		// Both counts hold the number of finished entries; m_iRewardNumber becomes the claim-all
		// popup's count.
		m_iCompleteNumber = iRewardCnt;
		m_iRewardNumber = iRewardCnt;
	
		// new 처리.
		if( iType == EAchievementMainType.EAchievementMainType_Daily )
		{
			CheckDailyNew();
		}
		else if( iType == EAchievementMainType.EAchievementMainType_Total )
		{
			CheckTotalNew();
		}
		else if( iType == EAchievementMainType.EAchievementMainType_Guild )
		{
			CheckGuildNew();
		}
	}

	/// <summary>
	/// Tutorial version of RefreshList for the total tab. It caps the list at 11 rows, does not
	/// skip disabled entries or entries with no positive maximum, and leaves the tab markers alone.
	/// With bAddAchievement it first writes a fixed entry into slot 0 of the total progress array
	/// and marks the matching table entry enabled and finished at 1 of 1, so it draws as a
	/// claimable row.
	/// </summary>
	public void RefreshListTutorial(bool bAddAchievement)
	{
		int iMaxCount = 11;
		m_AchievementMainType = EAchievementMainType.EAchievementMainType_Total;
		
		if( bAddAchievement == true )
		{
			// ACHIEVEMENT_DATA is declared without new and every field is assigned, so it is a
			// value type that Set stores in slot 0.
			ACHIEVEMENT_DATA Data;
			Data.m_CurrentTID = 1319;
			Data.m_MainType = 1;
			Data.m_CurrentCount = 1;
			Data.m_CurrentMax = 1;
			Data.m_SubType = 0;
			Data.m_TotalValue = 0;
			
			AchievementData itAchievementData = DataManager.Instance().GetAchievementData(Data.m_CurrentTID);
			if( itAchievementData != null )
			{
				itAchievementData.iShowCurrentValue = Data.m_CurrentCount;
				itAchievementData.iShowMaxValue = Data.m_CurrentMax;
				itAchievementData.m_bDisable = false;
			}
			JCNetworkManager.Instance.m_AchievementTotal[Data.m_SubType].Set(Data);
		}
		
		m_pDataList = JCNetworkManager.Instance.m_AchievementTotal;
		
		int iSubType = -1;
		bool bInsert = false;
		int iCount = 0;
		int iRewardCnt = 0;
		
		foreach(AchievementData it in DataManager.Instance().m_AchievementDic.Values) 
		{
			if( it == null )
			{
				continue;
			}
			
			if( it.AchievementMainType != ( int )m_AchievementMainType )
				continue;
			
			if( it.UserLevel > JCNetworkManager.Instance.GetLV() )
				continue;
			
			if( it.TID == 0 )
				continue;
			
			if( m_AchievementMainType == EAchievementMainType.EAchievementMainType_Daily )
			{
				if( it.WDay[ ( int )System.DateTime.Now.DayOfWeek ] == 0 )					
					continue;
			}

			if (it.AchievementSubType == 3 && JCNetworkManager.Instance.GetStageScore (4) == 0)
				continue;
			
			if( iSubType != it.AchievementSubType )
			{
				bInsert = false;
				iSubType = it.AchievementSubType;
			}
			
			if(!bInsert)
			{
				if( m_pDataList[it.AchievementSubType].m_CurrentTID == it.TID )
				{
					bInsert = true;
					iCount++;
				}
				// Stops counting once the 11-row cap is reached, so the arrays below are never
				// larger than the cap.
				if(iCount >= iMaxCount)
					break;
			}
		}
		
		m_pPanelMission.Update( this, false );
		
		m_pPanelMission.ResetUICount(iCount, false);
		
		m_pTexInfo1 = new UITextureInfo[iCount];
		m_pTexInfo2 = new UITextureInfo[iCount];
		m_pItemTID = new int[iCount];
		
		iSubType = -1;
		bInsert = false;
		
		m_bIsAcceptMission = false;
		
		m_pCompleteList.Clear();
		
		iCount = 0;
		
		for( int k = 0 ; k < 2 ; k++ )
		{
			foreach(AchievementData it in DataManager.Instance().m_AchievementDic.Values) 
			{
				// The same cap ends the fill scan; iSubType and bInsert are reset only once,
				// before both passes.
				if(iCount >= iMaxCount)
					break;
				if( it == null )
				{
					continue;
				}
				
				if( it.AchievementMainType != ( int )m_AchievementMainType )
					continue;
				
				if( it.UserLevel > JCNetworkManager.Instance.GetLV())
					continue;

				if (it.AchievementSubType == 3 && JCNetworkManager.Instance.GetStageScore (4) == 0)
					continue;
				
				if( iSubType != it.AchievementSubType )
				{
					bInsert = false;
					iSubType = it.AchievementSubType;
				}
				
				if(!bInsert)
				{
					if( m_pDataList[it.AchievementSubType].m_CurrentTID == it.TID && it.TID > 0 )
					{
						long iValue1 = m_pDataList[it.AchievementSubType].m_CurrentCount;
						long iValue2 = m_pDataList[it.AchievementSubType].m_CurrentMax;
						
						AchievementData info = DataManager.Instance().GetAchievementData(m_pDataList[it.AchievementSubType].m_CurrentTID );
						if(info != null)
						{							
							iValue1 = info.iShowCurrentValue;
							iValue2 = info.iShowMaxValue;
						}
						
						if( k == 0 && iValue1 < iValue2 )
						{
							continue;
						}

						if( k == 1 && iValue1 >= iValue2 )
						{
							m_pCompleteList.Add( it );
							iRewardCnt++;
						}
						else
						{
							// 보상 받을게 있다.
							if(iValue1 >= iValue2)
								m_bIsAcceptMission = true;
							
							m_pPanelMission.SetIcon( iCount , 0 , it.ItemTID1, 0, 0 ,0, it.ItemCount1 );
							float iCurPer = 0.0f;
							
							if(iValue1 >= iValue2)
							{
								iValue1 = iValue2;
							}
							if(iValue2 > 0)
							{
								iCurPer = (iValue1 * 426)/iValue2;
							}
							
							m_pPanelMission.SetInfo( iCount, it , m_AchievementMainType , iValue1, iValue2, true  );
							
							m_pItemTID[iCount] = it.TID;
							iCount++;
							bInsert = true;
						}
					}
				}
			}
		}
		
		m_pPanelMission.Refresh( true );
		
		UIButton[] pButtonList = (UIButton[])m_pParent.GetComponentsInChildren(typeof(UIButton), true);
		for (int i = 0; i < pButtonList.Length; i++)
		{
			if (pButtonList[i].name == "AllAcept")
			{
				m_pButtonAll = pButtonList[i];
				break;
			}
		}
		
		UILabel[] pLabelList = (UILabel[])m_pParent.GetComponentsInChildren(typeof(UILabel), true);
		for (int i = 0; i < pLabelList.Length; i++)
		{		
			if( pLabelList[i].name == "AcheiveCountLabel" )
			{
				pLabelList[i].text = iRewardCnt + "/" + iCount;
			}
		}
		
		m_iCompleteNumber = iRewardCnt;
		m_iRewardNumber = iRewardCnt;
	}

	/// <summary>
	/// Opens the level-up popup when no tutorial is showing, no claim-all run is active, the level
	/// is above UserLevelUpUI.m_nDefaultLevel, exp data exists for the level, and the popup is not
	/// already open.
	/// </summary>
	public void CheckUserLevelUp()
	{
		if( !TutorialManager.IsVisible() && m_bAllAcceptMode == false && UserLevelUpUI.m_nDefaultLevel < JCNetworkManager.Instance.GetLV() && DataManager.Instance().GetUserExpData( JCNetworkManager.Instance.GetLV() ) != null )
		{
			UserLevelUpUI pUI = UIManager.Instance().GetUI( "UserLevelUpUI" ) as UserLevelUpUI;
			
			if( pUI == null )
			{
				int iSend = 0;
				UIManager.Instance().AddUI( "UserLevelUpUI", null, iSend );
			}
		}
	}

	/// <summary>
	/// Hides the total-tab marker, then shows it on the first entry for the player's level whose
	/// TID is current and whose raw server count has reached its maximum. It uses the server
	/// counts, not the display values that RefreshList prefers.
	/// </summary>
	public void CheckTotalNew()
	{
		ACHIEVEMENT_DATA[] DataList = JCNetworkManager.Instance.m_AchievementTotal;
		m_pSpriteTotalNew.gameObject.SetActive( false );
		foreach( AchievementData it in DataManager.Instance().m_AchievementDic.Values )
		{
			if( it == null )
			{
				continue;
			}
			if( it.AchievementMainType != ( int )EAchievementMainType.EAchievementMainType_Total )
				continue;
			
			if( it.UserLevel > JCNetworkManager.Instance.GetLV())
				continue;
			
			if( it.TID == 0 )
				continue;
			
			if(DataList[it.AchievementSubType].m_CurrentTID != it.TID )
				continue;
			
			long Value1 = DataList[it.AchievementSubType].m_CurrentCount;
			long Value2 = DataList[it.AchievementSubType].m_CurrentMax;
			
			if( Value1 < Value2 )
				continue;

			m_pSpriteTotalNew.gameObject.SetActive( true );
			return;
		}
	}

	/// <summary>
	/// Same check as CheckTotalNew for the daily array, also skipping entries not offered on
	/// today's weekday.
	/// </summary>
	public void CheckDailyNew()
	{
		ACHIEVEMENT_DATA[] DataList = JCNetworkManager.Instance.m_AchievementDaily;
		m_pSpriteDailyNew.gameObject.SetActive( false );
		foreach( AchievementData it in DataManager.Instance().m_AchievementDic.Values )
		{
			if( it == null )
			{
				continue;
			}
			if( it.AchievementMainType != ( int )EAchievementMainType.EAchievementMainType_Daily )
				continue;
			
			if( it.UserLevel > JCNetworkManager.Instance.GetLV())
				continue;
			
			if( it.TID == 0 )
				continue;
			
			if(DataList[it.AchievementSubType].m_CurrentTID != it.TID )
				continue;
			
			if( it.WDay[ (int) System.DateTime.Now.DayOfWeek ] == 0 )
			{
				continue;
			}
			
			long Value1 = DataList[it.AchievementSubType].m_CurrentCount;
			long Value2 = DataList[it.AchievementSubType].m_CurrentMax;
			
			if( Value1 < Value2 )
				continue;

			m_pSpriteDailyNew.gameObject.SetActive( true );
			return;
		}
	}

	/// <summary>
	/// Same check as CheckTotalNew for the guild progress array.
	/// </summary>
	public void CheckGuildNew()
	{
		ACHIEVEMENT_DATA[] DataList = JCNetworkManager.Instance.m_AchievementGuild;
		m_pSpriteGuildNew.gameObject.SetActive( false );
		foreach( AchievementData it in DataManager.Instance().m_AchievementDic.Values )
		{
			if( it == null )
			{
				continue;
			}
			if( it.AchievementMainType != ( int )EAchievementMainType.EAchievementMainType_Guild )
				continue;
			
			if( it.UserLevel > JCNetworkManager.Instance.GetLV())
				continue;
			
			if( it.TID == 0 )
				continue;
			
			if(DataList[it.AchievementSubType].m_CurrentTID != it.TID )
				continue;
			
			long Value1 = DataList[it.AchievementSubType].m_CurrentCount;
			long Value2 = DataList[it.AchievementSubType].m_CurrentMax;
			
			if( Value1 < Value2 )
				continue;

			m_pSpriteGuildNew.gameObject.SetActive( true );
			return;
		}
	}

	/// <summary>
	/// Tells whether a daily subtype can be acted on now. Without LobbyUI it is false. Lobby
	/// content subtypes defer to LobbyUI's "new" checks. The friend subtypes need at least one
	/// friend, and equipment upgrade needs an equipped item. Subtypes not listed return false.
	/// </summary>
	public bool IsGoDaily( int iType )
	{
		ACHIEVEMENT_DATA[] iList = JCNetworkManager.Instance.m_AchievementDaily;

		LobbyUI pUI = UIManager.Instance().GetUI( "LobbyUI") as LobbyUI;
		if( pUI == null )
			return false;


		switch( iType )
		{
		case ( int )EAchievementSubType.EAchievementSubType_StagePlay:									
			return true;		
		case ( int )EAchievementSubType.EAchievementSubType_StageBossKill:						
			return true;		
		case ( int )EAchievementSubType.EAchievementSubType_RandomBox:
			
			return pUI.IsCheckGotchaNew();
			
		case ( int )EAchievementSubType.EAchievementSubType_ArenaPlay:
			
			return pUI.IsCheckArenaNew();

			
		case ( int )EAchievementSubType.EAchievementSubType_DungeonPlay:

			
			return pUI.IsCheckDungeonNew();

			
		case ( int )EAchievementSubType.EAchievementSubType_DailyDungeonPlay:
			
			
			return pUI.IsCheckDailyDungeonNew();

		case ( int )EAchievementSubType.EAchievementSubType_ConquestPlay:
									
			return true;
			
		case ( int )EAchievementSubType.EAchievementSubType_RaidPlay:


			return pUI.IsCheckRaidNew();

			
		case ( int )EAchievementSubType.EAchievementSubType_RechargeGamePoint:						
			return true;
		case ( int )EAchievementSubType.EAchievementSubType_SkillUpgrade:						
			return true;		
		case ( int )EAchievementSubType.EAchievementSubType_FriendGive:
									
			if( JCNetworkManager.Instance.m_FriendManager.m_MyFriends.Count > 0 )
			{
				return true;
			}
			
			
			break;
		case ( int )EAchievementSubType.EAchievementSubType_FriendHelp:
									
			if( JCNetworkManager.Instance.m_FriendManager.m_MyFriends.Count > 0 )
			{
				return true;
			}
			
			
			break;
		case ( int )EAchievementSubType.EAchievementSubType_EquipmentUpgrade:
									
			if( JCNetworkManager.Instance.GetEquipItemCount() > 0 )
			{
				return true;
			}
			
			
			break;
		}
		
		return false;
	}

	/// <summary>
	/// Binds widgets by GameObject name after base.Create and returns early without a parent. It
	/// then opens on the daily tab and sets all three tab markers. The guild tab is shown only when
	/// the player has a guild with a nonzero UID.
	/// </summary>
	public override void Create()
	{
		base.Create();


		if( m_pParent == null )
			return ;

		UIPanel[] pPanelList = (UIPanel[]) m_pParent.GetComponentsInChildren(typeof(UIPanel), true);
		for(int i = 0; i < pPanelList.Length; i ++ )
		{
			if (pPanelList[i].name == "AcheivelPanel")
			{
				m_pPanelMission.Create(pPanelList[i].gameObject);
				// Each row gets one icon slot from "ItemCard" and one button from "ItemButton1",
				// matching the SetIcon slot 0 used in the refresh methods.
				m_pPanelMission.SettingIconCnt(1 ,"ItemCard");
				m_pPanelMission.SettingButtonCnt(1);

				m_pPanelMission.SettingButtonInfo( 0, "ItemButton1");
			}
		}

		UICheckbox[] pCheckList = (UICheckbox[])m_pParent.GetComponentsInChildren(typeof(UICheckbox), true);		
		for (int i = 0; i < pCheckList.Length; i ++)
		{
			if (pCheckList[i].name == "SortNormal")
			{
				m_pCheckTotal = pCheckList[i];
			}
			else if (pCheckList[i].name == "SortMission")
			{
				m_pCheckDaily = pCheckList[i];
			}
			else if(pCheckList[i].name == "SortGuild")
			{
				m_pCheckGuild = pCheckList[i];
				if(JCNetworkManager.Instance.m_pMyGuild != null && JCNetworkManager.Instance.m_pMyGuild.m_GuildUID!=0 )
				{
					m_pCheckGuild.gameObject.SetActive(true);
				}else
				{
					m_pCheckGuild.gameObject.SetActive(false);
				}
			}
		}

		UISprite[] pSpriteList = (UISprite[]) m_pParent.GetComponentsInChildren(typeof(UISprite), true);
		for( int i = 0; i < pSpriteList.Length; i++ )
		{
			if( pSpriteList[i].name == "NormalNew")
			{
				m_pSpriteTotalNew = pSpriteList[i];
			}
			else if( pSpriteList[i].name == "MissionNew")
			{
				m_pSpriteDailyNew = pSpriteList[i];
			}
			else if( pSpriteList[i].name == "GuildNew")
			{
				m_pSpriteGuildNew = pSpriteList[i];
			}
		}

		UIButton[] pButtonList = (UIButton[])m_pParent.GetComponentsInChildren( typeof(UIButton), true);		
		for (int i = 0; i < pButtonList.Length; i++)
		{
			if (pButtonList[i].name == "GAcheiveButton")
			{
				pButtonList[i].gameObject.SetActive(true);
			}
		}

		m_AchievementMainType = EAchievementMainType.EAchievementMainType_Daily;

		// RefreshList already runs CheckDailyNew for this tab; the three calls below also set the
		// other two markers.
		RefreshList( m_AchievementMainType );

		CheckDailyNew();
		CheckTotalNew();
		CheckGuildNew();

		// Clears the flag set by RefreshList, so Update keeps the claim-all button disabled until
		// a later refresh finds a finished row.
		m_bIsAcceptMission = false;
	}


	/// <summary>
	/// Tab switches are ignored while a claim reply is pending. Leaving the total tab for daily
	/// saves the TOTALMISSION list, leaving daily for total saves DAILYMISSION, and the guild tab
	/// saves nothing. base.OnActivate runs for any other object too.
	/// </summary>
	public override void OnActivate(GameObject gs) 
	{
		if( m_bWaitServer == true)
			return ;
		
		if (gs == null)
		{
			return;
		}

		// 데일리.
		if (gs.name == "SortMission")
		{
			if( m_AchievementMainType == EAchievementMainType.EAchievementMainType_Total)
			{
				DataManager.Instance().SaveHaveList( SaveHaveListType.TOTALMISSION );

			}
			m_AchievementMainType = EAchievementMainType.EAchievementMainType_Daily;

			RefreshList( m_AchievementMainType );
		}	// 노멀
		else if (gs.name == "SortNormal")
		{
			if( m_AchievementMainType == EAchievementMainType.EAchievementMainType_Daily)
			{
				DataManager.Instance().SaveHaveList( SaveHaveListType.DAILYMISSION );
			}
			m_AchievementMainType = EAchievementMainType.EAchievementMainType_Total;
			RefreshList( m_AchievementMainType );
		}
		else if (gs.name == "SortGuild")
		{
			m_AchievementMainType = EAchievementMainType.EAchievementMainType_Guild;
			RefreshList( m_AchievementMainType );
		}

		
		base.OnActivate( gs );
	}
	/// <summary>
	/// Ending claim-all before removal stops Update from sending more queued claims.
	/// </summary>
	public override bool CloseUI()
	{
		m_bAllAcceptMode = false;
		UIManager.Instance ().RemoveUI ("AchievementUI");
		return true;
	}


	/// <summary>
	/// Click handler, inactive while a reply is pending or the level-up popup is open. Close and
	/// claim-all are matched by name. Any other click is matched against each row's CompleteButton
	/// and GoButton by object identity.
	/// </summary>
	public override void OnClick(GameObject gs)
	{
		if( m_bWaitServer == true )
			return ;

		if (gs == null)
		{
			return ;
		}

		if( UIManager.Instance().IsUIName("UserLevelUpUI")) // 팝업 창 오픈 중일때는 리턴.
			return ;

		if (gs.name == "CloseButton")
		{
			CloseUI();
			return ;
		}
		else if( gs.name == "AllAcept")
		{
			// A claim-all press restarts the 0.5 s timer, so the first queued claim goes out half
			// a second after the press.
			m_bAllAccentCancel = false;
			m_bAllAcceptMode = true;
			m_bAllAcceptNext = true;
			m_fAllAcceptTimer = Time.time;
			// Pressing claim-all always sets the mode flags. The result popup and the server wait
			// are set up only when a finished row exists.
			if(m_bIsAcceptMission)
			{				
				if(m_AchievementMainType == EAchievementMainType.EAchievementMainType_Guild)
				{
					m_bGetGuildReward = true;
				}
				m_bRewardAll = true;
				m_iReceiveCount = 0;
				m_pRewardReceived.Clear();
				m_bWaitServer = true;
				UIManager.Instance().AddUI( "AcceptAllUI", new UICallback(OnAchievementAcceptAll), 0);
			}
		}
		else if(gs.name == "GAcheiveButton")
		{
		}
		// Row i's buttons are compared with the pressed object, and the matching row's TID comes
		// from m_pItemTID[i].
		for(int i = 0 ; i < m_pPanelMission.GetPanelCount() ; ++i )
		{
			PanelItemInfo pPanelInfo = m_pPanelMission.GetItem(i);
			if(pPanelInfo != null && pPanelInfo.pPanelRootObj!= null )
			{
				UIButton[] pButtonList = (UIButton[])pPanelInfo.pPanelRootObj.GetComponentsInChildren(typeof(UIButton), true);
				// 마을로 가기 혹은 자세히 보기.

				for (int j = 0; j < pButtonList.Length; j++)
				{
					if( pButtonList[j].name == "CompleteButton" )
					{
						// Every row has a button with this name, so only the identity check picks
						// the row that was pressed.
						if( pButtonList[j].gameObject != gs || pButtonList[j].name != gs.name)
							continue;
						
						m_bAllAccentCancel = false;
						m_bRewardAll = false;
						m_iReceiveCount = 0;
						m_pRewardReceived.Clear();
						// A single claim resets the popup state first so that
						// OnAchievementAcceptAll uses the single-claim header and this reply's
						// count.
						AchievementData pAchivementData = DataManager.Instance().GetAchievementData(m_pItemTID[i]);
						
						if( pAchivementData == null )
							break;		
						
						if(m_AchievementMainType == EAchievementMainType.EAchievementMainType_Guild)
						{
							m_bGetGuildReward = true;
						}
						
						// The wait flag is raised before sending and cleared in
						// OnAchievementReceive.
						m_bWaitServer = true;
						JCNetworkManager.Instance.SendAchievementReceiveReq( 
						                                                    new JCCallbackFunc(OnAchievementReceive), 
						                                                    pAchivementData.TID ,
						                                                    pAchivementData.AchievementMainType,
						                                                    pAchivementData.AchievementSubType
						                                                    );
						break;
					}
					else if(pButtonList[j].name == "GoButton" )
					{
						if( pButtonList[j].gameObject != gs || pButtonList[j].name != gs.name)
							continue;		
						
						AchievementData pAchivementData = DataManager.Instance().GetAchievementData(m_pItemTID[i]);						
						if( pAchivementData == null )
							continue;
						
						// Each case closes this window and, except recharge, the guild window,
						// then opens the matching lobby screen. Subtypes not listed do nothing,
						// but the method still returns.
						switch(pAchivementData.AchievementSubType)
						{
						case (int)EAchievementSubType.EAchievementSubType_DailyStageStart :
						case (int)EAchievementSubType.EAchievementSubType_StagePlay :
						case (int)EAchievementSubType.EAchievementSubType_StagePlayHighDifficulty:
						case (int)EAchievementSubType.EAchievementSubType_DailyStagePlay :					
						{
							CloseUI();
							GuildUIClose();
							LobbyUI pLobbyUI = UIManager.Instance().GetUI( "LobbyUI") as LobbyUI;
							if( pLobbyUI != null )
								pLobbyUI.OnClickStage( false, SeasonMapType.SeasonOneMap );
						}									
							break;
						case (int)EAchievementSubType.EAchievementSubType_StageBossKill:
						{
							// With no boss stage recorded, only a notice pops up and the
							// achievement window stays open.
							if( JCNetworkManager.Instance.GetLastBossStageInfo( SeasonMapType.SeasonOneMap ) == null )
							{
								UIManager.Instance().OpenPopup(null ,null ,DataManager.Instance().GetGameText("NoneBossStage"), ePopupType.ePopup_Basic, ePopupButtonType.eOK , 0, 0, string.Empty );
							}
							else
							{
								CloseUI();
								GuildUIClose();
								LobbyUI pLobbyUI = UIManager.Instance().GetUI( "LobbyUI") as LobbyUI;
								if( pLobbyUI != null )
									pLobbyUI.OnClickStage( true, SeasonMapType.SeasonOneMap );
							}
						}											
							break;				
						case (int)EAchievementSubType.EAchievementSubType_RandomBox:
						{
							CloseUI();
							GuildUIClose();
							LobbyUI pLobbyUI = UIManager.Instance().GetUI( "LobbyUI") as LobbyUI;
							if( pLobbyUI != null )
								pLobbyUI.OnClickGotcha();
						}																		
							break;
						case (int)EAchievementSubType.EAchievementSubType_ArenaPlay:
						{
							CloseUI();
							GuildUIClose();

							LobbyUI pLobbyUI = UIManager.Instance().GetUI( "LobbyUI") as LobbyUI;
							if( pLobbyUI != null )
								pLobbyUI.OnClickArena();
						}									
							break;
						case (int)EAchievementSubType.EAchievementSubType_DungeonPlay:
						{
							CloseUI();
							GuildUIClose();

							LobbyUI pLobbyUI = UIManager.Instance().GetUI( "LobbyUI") as LobbyUI;
							if( pLobbyUI != null )
								pLobbyUI.OnClickDungeon();
						}
							
							break;
							
						case (int)EAchievementSubType.EAchievementSubType_DailyDungeonPlay:
						{
							CloseUI();
							GuildUIClose();

							LobbyUI pLobbyUI = UIManager.Instance().GetUI( "LobbyUI") as LobbyUI;
							if( pLobbyUI != null )
								pLobbyUI.OnClickDailyDungeon();
						}
							
							break;

							case (int)EAchievementSubType.EAchievementSubType_ConquestPlay:
						{
							CloseUI();
							GuildUIClose();

							LobbyUI pLobbyUI = UIManager.Instance().GetUI( "LobbyUI") as LobbyUI;
							if( pLobbyUI != null )
								pLobbyUI.OnClickConquest();
						}
							
							break;
							
						case (int)EAchievementSubType.EAchievementSubType_RaidPlay:
						{
							CloseUI();
							GuildUIClose();

							LobbyUI pLobbyUI = UIManager.Instance().GetUI( "LobbyUI") as LobbyUI;
							if( pLobbyUI != null )
								pLobbyUI.OnClickRaid();
						}
							
							break;
						// Recharge closes only this window and opens PurchaseUI if it is not
						// already open, with OnPurchaseUI as its callback.
						case (int)EAchievementSubType.EAchievementSubType_RechargeGamePoint:
						{
							CloseUI();

							PurchaseUI pUILog = UIManager.Instance().GetUI( "PurchaseUI") as PurchaseUI;
							if( pUILog == null )
								UIManager.Instance().AddUI( "PurchaseUI", new UICallback(OnPurchaseUI), 0);
						}
							
							break;
							
						case (int)EAchievementSubType.EAchievementSubType_SkillUpgrade:
						{
							CloseUI();
							GuildUIClose();

							LobbyUI pLobbyUI = UIManager.Instance().GetUI( "LobbyUI") as LobbyUI;
							if( pLobbyUI != null )
								pLobbyUI.OnClickHero();
						}
							
							break;	
						case (int)EAchievementSubType.EAchievementSubType_FriendGive:
						{
							CloseUI();
							GuildUIClose();
							
							LobbyUI pLobbyUI = UIManager.Instance().GetUI( "LobbyUI") as LobbyUI;
							if( pLobbyUI != null )
								pLobbyUI.OnClickFriend();
						}
							
							break;
						case (int)EAchievementSubType.EAchievementSubType_EquipmentUpgrade:
						{
							CloseUI();

							// Same closing as GuildUIClose, written inline.
							GuildUI gUI = UIManager.Instance().GetUI( "GuildUI") as GuildUI;
							if(	gUI != null )
								gUI.CloseMainUI();

							LobbyUI pLobbyUI = UIManager.Instance().GetUI( "LobbyUI") as LobbyUI;
							if( pLobbyUI != null )
								pLobbyUI.OnClickInven( true );
						}
							
							break;
						}
						
						return ;
					}
				}
			}
		}
	}

	void GuildUIClose()
	{
		GuildUI pGuildUI = UIManager.Instance().GetUI( "GuildUI") as GuildUI;
		if( pGuildUI != null )
			pGuildUI.CloseMainUI();
	}

	/// <summary>
	/// Each call syncs the claim-all button with m_bIsAcceptMission, drives the claim-all queue and
	/// checks for a level-up popup. The call that sends the last queued claim ends the run and
	/// returns false at once, skipping the level-up check for that call.
	/// </summary>
	public override bool Update()
	{
		if( m_bIsAcceptMission)
		{
			SetEnabled(m_pButtonAll, true, true);
		}
		else
		{	
			SetEnabled(m_pButtonAll, false, true);
		}
		
		m_pPanelMission.Update( this, false );

		if( m_bAllAcceptMode )
		{
			if( m_bAllAcceptNext )
			{
				// At least 0.5 s passes between claims, and a new one waits for m_bAllAcceptNext,
				// which the previous reply sets.
				if( ( Time.time - m_fAllAcceptTimer ) > 0.5f  )
				{				
					m_fAllAcceptTimer = Time.time;
					m_bAllAcceptNext = false;

					// Takes the head of the queue; the reply's RefreshList rebuilds the queue from
					// fresh server data before the next send.
					AchievementData pData = m_pCompleteList[0];
					if(pData != null)
						JCNetworkManager.Instance.SendAchievementReceiveReq( new JCCallbackFunc(OnAchievementReceive), m_pCompleteList[0].TID , m_pCompleteList[0].AchievementMainType, m_pCompleteList[0].AchievementSubType);

					m_pCompleteList.RemoveAt(0);
					if(m_pCompleteList.Count == 0)
					{
						m_bAllAcceptMode = false;
						m_bAllAcceptNext = false;

						return false;
					}
				}
			}
		}

		// 레벨업.
		if( !TutorialManager.IsVisible() && 
		   UserLevelUpUI.m_nDefaultLevel < JCNetworkManager.Instance.GetLV() && DataManager.Instance().GetUserExpData( JCNetworkManager.Instance.GetLV() ) != null )
		{
			// Unlike CheckUserLevelUp, this also runs during claim-all and checks IsUIName as well
			// as GetUI before adding the popup.
			UserLevelUpUI pUI = UIManager.Instance().GetUI( "UserLevelUpUI" ) as UserLevelUpUI;
			
			if( pUI == null && !UIManager.Instance().IsUIName("UserLevelUpUI") )
			{
				int iSend = 0;
				UIManager.Instance().AddUI( "UserLevelUpUI", null, iSend );
			}
		}




		return true;
	}

	/// <summary>
	/// On close, the lobby's new icons are refreshed if the lobby is active, and guild member info
	/// if a guild reward was claimed, before the base release.
	/// </summary>
	public override void Release()
	{
		LobbyUI pLobbyUI = UIManager.Instance().GetUI( "LobbyUI") as LobbyUI;
		if( pLobbyUI != null && pLobbyUI.GetActive())
		{
			pLobbyUI.CheckNewIcon();
		}

		if(m_bGetGuildReward)
		{
			GuildUI pGuildUI = UIManager.Instance().GetUI( "GuildUI") as GuildUI;
			if( pGuildUI != null )
			{
				pGuildUI.RefreshMemberInfo();
			}
		}

		base.Release();
	}

	/// <summary>
	/// Finds the row showing iTID, forces a panel update first, and takes that row's active
	/// CompleteButton. It returns the row's icon object in slot 0 with the button's position
	/// relative to "AcheivelPanel" in fX and fY. With no such row or button it returns null with
	/// both set to 0.
	/// </summary>
	public GameObject GetTutorialObjectReward( int iTID , out float fX, out float fY  )
	{
		UIPanel pRigh2tmenu = null;
		UIDraggablePanel pDragablePanel = null;
		UIGrid pPanelGrid = null;

		UIDraggablePanel[] pDragPanelList = (UIDraggablePanel[]) m_pPanelMission.GetParent().GetComponentsInChildren(typeof(UIDraggablePanel), false);
		for(int i = 0; i < pDragPanelList.Length; i ++ )
		{
			if (pDragPanelList[i].name == "Panel(Clipped View)")
			{
				pDragablePanel = pDragPanelList[i];
				break;
			}
		}
		
		UIGrid[] pGridList = (UIGrid[])m_pPanelMission.GetParent().GetComponentsInChildren(typeof(UIGrid), false);
		for(int i = 0; i < pGridList.Length; i ++ )
		{					
			if (pGridList[i].name == "UIGrid")
			{
				pPanelGrid = pGridList[i];
				break;
			}
		}
		
		UIPanel[] pPanelList = (UIPanel[])m_pPanelMission.GetParent().GetComponentsInChildren(typeof(UIPanel), false);
		for(int i = 0; i < pPanelList.Length; i ++ )
		{					
			if (pPanelList[i].name == "Panel(Clipped View)")
			{
				pRigh2tmenu = pPanelList[i];
				break;
			}
		}

		// Both out values are set before the search so every return path leaves them assigned.
		fX = 0;
		fY = 0;

		m_pPanelMission.Update(this,true);

		for( int i = 0 ; i < m_pPanelMission.GetPanelCount() ; ++i )
		{
			PanelItemInfo pPanelInfo = m_pPanelMission.GetPanel(i);
			if(pPanelInfo == null )
				continue;
			
			
			if( iTID == m_pPanelMission.GetTID(i))
			{
				// Passing false skips inactive buttons, so a row whose CompleteButton is hidden
				// yields no target.
				UIButton[] pButtonList = (UIButton[])pPanelInfo.pPanelRootObj.GetComponentsInChildren(typeof(UIButton),false);
				for (int j = 0; j < pButtonList.Length; j++)
				{
					if( pButtonList[j].name == "CompleteButton" )
					{
						Vector3 pos  = GetUIPos( pButtonList[j].gameObject,"AcheivelPanel");
						fX = pos.x;
						fY = pos.y;

						return m_pPanelMission.GetItemObject(i , 0 );				
					}
				}
			}
		}
		return null;
	}
}
