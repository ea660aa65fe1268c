/*
 * Two list panels built on DragPanel show friends in rows of m_iIconCnt cells, and each one
 * mirrors every row in its own list of per-row info objects. ResetUICount must run first: it sizes
 * the base panel rows and rebuilds that row list. Only then may SetInfo and SetIcon write into it
 * by row and column. Update walks the base class's m_Panels, builds at most one pending panel per
 * call, and shows only rows inside a vertical band. For those rows it writes labels, buttons and
 * textures from the stored row info, and it hides rows that leave the band. InvenItemInfo at the
 * end is a plain per-row holder with per-column arrays.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Friend list in which each row carries either a JCFriend (Complete, Accept and Recommend states)
/// or a LINEFRIEND (Line state), chosen by which SetInfo overload filled it.
/// </summary>
public class ListPanelFriend : DragPanel
{
	protected int		m_iType;
	/// <summary>
	/// Number of rows, computed as m_iNumber divided by m_iIconCnt and rounded up.
	/// </summary>
	protected int		m_iRow;
	/// <summary>
	/// Total number of entries; Update hides any cell whose flat index is at or beyond this count.
	/// </summary>
	protected int		m_iNumber;
	protected int		m_iSelectSlot;

	/// <summary>
	/// One entry per row, indexed in step with the base class's m_Panels, so a row index means the
	/// same row in both lists.
	/// </summary>
	protected List<FriendItemInfo>	m_pItemInfo = new List<FriendItemInfo>();
	
	public ListPanelFriend()
	{
	}
	
	/// <summary>
	/// Rounds up so a partly filled last row still gets a panel. With 7 entries and 3 icons per
	/// row, 7/3 is 2 with remainder 1, so there are 3 rows; with 0 entries there are 0 rows.
	/// </summary>
	public void ResetUICount(int iNumber, bool bCreateUIForce = true)
	{
		m_iNumber = iNumber;
		
		m_iRow = m_iNumber / m_iIconCnt;
		if (m_iNumber % m_iIconCnt > 0) m_iRow++;
		// The base class receives the row count, not the entry count.
		base.ResetUICount(m_iRow, bCreateUIForce);
		
		// m_pItemInfo is cleared before rows are appended, so row indexes refer to the entries
		// built by this call.
		m_pItemInfo.Clear();
		// Every array is sized m_iIconCnt, so column indexes 0 to m_iIconCnt-1 are valid in
		// SetIcon and Update.
		for (int i = 0; i < m_iRow; ++i)
		{
			FriendItemInfo	pInfo = new FriendItemInfo();
			m_pItemInfo.Add(pInfo);
			
			pInfo.pItemBase = new ItemBase[m_iIconCnt];
			pInfo.sIconPath = new string[m_iIconCnt];
			pInfo.sName = new string[m_iIconCnt];
			pInfo.iLevel = new int[m_iIconCnt];
			pInfo.iGrade = new int[m_iIconCnt];
			pInfo.iRare = new int[m_iIconCnt];
			pInfo.iGrade = new int[m_iIconCnt];
			pInfo.iNumber = new int[m_iIconCnt];
		}		
	}
	
	/// <summary>
	/// Stores a game-server friend for the row. Update reads pFriendInfo for the nickname, the
	/// login time and the leader slot.
	/// </summary>
	public void SetInfo(int iRow, EFriendState iFriendState, JCFriend pFriend)
	{
		m_pItemInfo[iRow].iFriendState = iFriendState;
		m_pItemInfo[iRow].pFriendInfo = pFriend;
	}
	
	/// <summary>
	/// Fills a Line-state row. It clears pFriendInfo and derives the invite or gift flag by
	/// matching the friend's m_sMID against m_FriendAccountID in the network manager's lists.
	/// </summary>
	public void SetInfo(int iRow, EFriendState iFriendState, LINEFRIEND pFriend)
	{
		m_pItemInfo[iRow].iFriendState = iFriendState;
		m_pItemInfo[iRow].pFriendInfo = null;
		m_pItemInfo[iRow].pFriendInfo2 = pFriend;
		// Friends not in the game are checked against the invite list, and friends in the game
		// against the gift list. The flag is reset to false first, so a value left by an earlier
		// call does not survive a list that no longer contains the friend.
		if (m_pItemInfo[iRow].pFriendInfo2.m_bGame == false)
		{
			m_pItemInfo[iRow].pFriendInfo2.m_bInvite = false;
			// The scan does not stop at the first match; duplicate entries just set the flag to
			// true again.
			for (int i = 0; i < JCNetworkManager.Instance.m_pListLineInvite.Count; ++i)
			{
				if (JCNetworkManager.Instance.m_pListLineInvite[i].m_FriendAccountID == m_pItemInfo[iRow].pFriendInfo2.m_sMID)
				{
					m_pItemInfo[iRow].pFriendInfo2.m_bInvite = true;
				}
			}			
		}
		else
		{
			m_pItemInfo[iRow].pFriendInfo2.m_bGift = false;
			for (int i = 0; i < JCNetworkManager.Instance.m_pListLineGift.Count; ++i)
			{
				if (JCNetworkManager.Instance.m_pListLineGift[i].m_FriendAccountID == m_pItemInfo[iRow].pFriendInfo2.m_sMID)
				{
					m_pItemInfo[iRow].pFriendInfo2.m_bGift = true;
				}
			}			
		}
	}
	
	/// <summary>
	/// Looks up the item and accepts it only if it is one of the four data types. The first
	/// matching branch, in the order requirement, character, equipment, etc., decides which fields
	/// get filled.
	/// </summary>
	public void SetIcon(int iRow, int iCol, int iItemID, int iLevel, int iRare, int iGrade, int iNumber)
	{
		ItemBase pItem = DataManager.Instance().GetItemData(iItemID);
		
		// An unknown item ID only logs and returns, so the cell's arrays keep their default
		// values.
		if (pItem == null)
		{
			Debug.Log("ItemListPanel.SetItem() : " + iItemID);
			return;
		}
		
		ItemUpgradeRequirementData	pReqData = pItem as ItemUpgradeRequirementData;
		ItemEquipData				pEquipData = pItem as ItemEquipData;
		CharacterData				pCharData = pItem as CharacterData;
		ItemEtcData					pEtcData = pItem as ItemEtcData;
		
		if (pReqData == null && pEquipData == null && pCharData == null && pEtcData == null)
		{
			Debug.Log("ItemListPanel.SetItem() : " + iItemID);
			return;
		}
		
		// Item, name and count are stored for every accepted type before the type-specific fields.
		m_pItemInfo[iRow].pItemBase[iCol] = pItem;
		m_pItemInfo[iRow].sName[iCol] = pItem.GetItemColorName();
		m_pItemInfo[iRow].iNumber[iCol] = iNumber;
		
		if (pReqData != null)
		{
			m_pItemInfo[iRow].sIconPath[iCol] = pItem.GetIconFileName();
			m_pItemInfo[iRow].iRare[iCol] = iRare;
		}
		else if (pCharData != null)
		{
			// A count below 999 uses the default icon overload, and any larger count uses
			// GetIconFileName(false, false). For example, 10 uses the default and 1200 uses the
			// other overload.
			if (iNumber < 999)
				m_pItemInfo[iRow].sIconPath[iCol] = pItem.GetIconFileName();
			else
				m_pItemInfo[iRow].sIconPath[iCol] = pItem.GetIconFileName(false, false);
			// For characters, a rarity of 0 means that the character's iStartRare is used instead.
			if (iRare == 0)
				m_pItemInfo[iRow].iRare[iCol] = pCharData.iStartRare;
			else
				m_pItemInfo[iRow].iRare[iCol] = iRare;
			m_pItemInfo[iRow].iGrade[iCol] = iGrade;
		}
		else if (pEquipData != null)
		{
			m_pItemInfo[iRow].sIconPath[iCol] = pItem.GetIconFileName();
			m_pItemInfo[iRow].iLevel[iCol] = iLevel;
			// For equipment, the fallback is taken only for negative rarity. An iRare of -1 takes
			// pEquipData.iRare, while 0 is stored as 0.
			if (iRare >= 0)
				m_pItemInfo[iRow].iRare[iCol] = iRare;
			else
				m_pItemInfo[iRow].iRare[iCol] = pEquipData.iRare;
			m_pItemInfo[iRow].iGrade[iCol] = iGrade;
		}
		else if (pEtcData != null)
		{
			// Etc items set only the icon path, so level, rarity and grade stay at the zeros from
			// ResetUICount.
			m_pItemInfo[iRow].sIconPath[iCol] = pItem.GetIconFileName();
		}
	}
	
	public int GetCol()
	{
		return m_iIconCnt;
	}	

	public void SetSelectSlot(int iSelectSlot)
	{
		m_iSelectSlot = iSelectSlot;
	}
	
	/// <summary>
	/// Returns null when the row's buttons have not been built. Both indexes must be in range, or
	/// the indexer throws.
	/// </summary>
	public GameObject GetItemObject(int iRow, int iCol)
	{
		if (m_Panels[iRow].pButtons == null) return null;
		return m_Panels[iRow].pButtons[iCol].gameObject;
	}
	
	/// <summary>
	/// Refreshes the rows that are visible. With bAll set, every built row is filled and no row is
	/// hidden.
	/// </summary>
	public void Update(UIBase pUI, bool bAll = false)
	{
		float fY = 0f;

		// While the tutorial is visible, the drag amount is forced to zero on each call, so the
		// list cannot be scrolled.
		if (TutorialManager.IsVisible() == true)
		{
			m_pOwnerDraggable.SetDragAmount(0f, 0f, false);
		}

		// The cast throws if pUI is not a FriendUI.
		FriendUI pFriendUI = (FriendUI)pUI;

		for (int i = 0; i < m_Panels.Count; ++i)
		{
			// A missing panel is built only when it is the first row or the row before it is
			// shown. The loop then breaks, so later rows are handled on later calls, at most one
			// new panel per call.
			if (m_Panels[i].pPanelRootObj == null)
			{
				if (i==0 || m_Panels[i-1].pHideObj.gameObject.activeSelf == true )
				{
					SettingPanelInfo(m_Panels[i], i+1);
					Reposition(false, false);
				}
				break;
			}
			fY = GetUIPosY(m_Panels[i].pPanelRootObj.gameObject);
			
			if (m_Panels[i].pHideObj == null) continue;
			
			// The band is -170 < fY < 720. For example, fY = -100 gives -100 + 170 = 70, which is
			// above 0, so the row is shown; fY = -200 gives -30, so it is not.
			if (bAll == true || (0 < fY + 170f && fY < 720f))
			{
				if(m_Panels[i].pHideObj.gameObject.activeSelf == false)
				{
					m_Panels[i].pHideObj.gameObject.SetActive(true);
					m_Panels[i].bBeforeActive = true;
				}
				
				for (int j = 0; j < m_iIconCnt; ++j)
				{
					// Flat entry index. Row 2, column 1 with 3 icons per row gives 2*3+1 = 7, and
					// with m_iNumber = 7 that cell is hidden.
					int iIndex = i*m_iIconCnt+j;

					if (iIndex >= m_iNumber)
					{
						m_Panels[i].pButtons[j].gameObject.SetActive(false);
						continue;
					}
					
					UILabel[] aLabels = m_Panels[i].pButtons[j].gameObject.GetComponentsInChildren<UILabel>( true );
					UISprite[] aSprites = m_Panels[i].pButtons[j].gameObject.GetComponentsInChildren<UISprite>( true );
					UITexture[] aTextures = m_Panels[i].pButtons[j].gameObject.GetComponentsInChildren<UITexture>( true );
					UIButton[] aButtons = m_Panels[i].pButtons[j].gameObject.GetComponentsInChildren<UIButton>( true );

					int iNumber = m_pItemInfo[i].iNumber[j];

					m_Panels[i].pButtons[j].gameObject.SetActive(true);
					
					aLabels = m_Panels[i].pButtons[j].gameObject.GetComponentsInChildren<UILabel>( true );
					for (int k = 0; k < aLabels.Length; ++k)
					{
						// Label text depends on the row's state: Complete, Accept and Recommend
						// read pFriendInfo, while Line reads only the display name from
						// pFriendInfo2.
						switch (m_pItemInfo[i].iFriendState)
						{
						case EFriendState.EFriendState_Complete:
						case EFriendState.EFriendState_Accept:
						case EFriendState.EFriendState_Recommend:
							if (aLabels[k].name == "UserLabel")
							{
								aLabels[k].text = string.Format("{0}", m_pItemInfo[i].pFriendInfo.m_FriendNickName);
							}
							else if (aLabels[k].name == "AccessTimeLabel")
							{
								aLabels[k].text = string.Empty;
								string sTimeConnect = DataManager.Instance().GetGameText("GuildUI_TimeConnect");
								if (sTimeConnect != null)
								{
									// Passes the negated GetRemainTime of the friend's m_LoginTime
									// to GetLastLoingTime and formats the result into the
									// GuildUI_TimeConnect text. The label stays empty when that
									// text is null.
									aLabels[k].text = string.Format(sTimeConnect, DataManager.Instance().GetLastLoingTime(-DataManager.Instance().GetRemainTime(m_pItemInfo[i].pFriendInfo.m_LoginTime)));
								}
							}
							break;
						case EFriendState.EFriendState_Line:
							if (aLabels[k].name == "UserLabel")
							{
								aLabels[k].text = string.Format("{0}", m_pItemInfo[i].pFriendInfo2.m_sDisplayName);
							}
							break;
						}
					}
					
					aTextures = m_Panels[i].pButtons[j].gameObject.GetComponentsInChildren<UITexture>( true );
					for (int k = 0; k < aTextures.Length; ++k)
					{
						if (aTextures[k].name == "ItemCard")
						{
							ItemBase pItem = null;
							// Only non-Line lists look up the leader slot's item. In a Line list
							// pItem stays null and the ItemCard texture is left unchanged.
							if (!pFriendUI.IsLineList())
							{
								pItem = DataManager.Instance().GetItemData(m_pItemInfo[i].pFriendInfo.m_LeaderSlot.m_TID);
							}
							if (pItem != null)
							{
								UITextureInfo textyre_info = UIManager.Instance().GetUITex(pItem.GetIconFileName(false, false));
								// A texture that is not loaded yet is made clear. Because this
								// runs on every visible pass, a later call shows it once loading
								// finishes.
								if( textyre_info != null && textyre_info.IsLoad() == true )
								{
									aTextures[k].m_OriginColor = Color.white;
									aTextures[k].SetCustomTexture(textyre_info);
								}
								else
								{
									aTextures[k].m_OriginColor = Color.clear;
								}
							}
						}
					}
					
					aButtons = m_Panels[i].pButtons[j].gameObject.GetComponentsInChildren<UIButton>( true );
					for (int k = 0; k < aButtons.Length; ++k)
					{
						switch (m_pItemInfo[i].iFriendState)
						{
						case EFriendState.EFriendState_Complete:
							if (aButtons[k].name == "GiftButton")
							{
								JCFriend pFriend = m_pItemInfo[i].pFriendInfo;
								
								if (pFriend == null)
								{
									continue;
								}
								
								// A nonzero m_GiveFlag enables the gift button with the gift text.
								// A zero flag disables it and shows the time left until
								// m_ContentResetTime.
								if (pFriend.m_GiveFlag != 0)
								{
									aButtons[k].EnableButton(true);
								}
								else
								{
									aButtons[k].EnableButton(false);
								}
								
								UILabel[] aLabels2 = aButtons[k].gameObject.GetComponentsInChildren<UILabel>( true );
								
								for (int l = 0; l < aLabels2.Length; ++l)
								{
									if (aLabels2[l].name == "Label")
									{
										if (pFriend.m_GiveFlag != 0)
										{
											string sGift = DataManager.Instance().GetGameText("ListPanelFriend_Gift");
											// When the game text is missing or empty, a built-in
											// string is used instead.
											if(string.IsNullOrEmpty(sGift))
											{
												sGift = "선물";
											}
											
											pUI.SetEnabled(aButtons[k], true, true);
											aLabels2[l].text = sGift;
										}
										else
										{
											pUI.SetEnabled(aButtons[k], false, true);
											long	lRemainingTime = DataManager.Instance().GetRemainTime(JCNetworkManager.Instance.m_ContentResetTime);
											
											// Integer division truncates, so 5400 seconds shows 1
											// hour, 1800 seconds shows 30 minutes, and anything
											// under 60 seconds shows 1 minute.
											if (lRemainingTime >= 3600)
											{
												string sGiftTime = DataManager.Instance().GetGameText("ListPanelFriend_Hour");
												if(string.IsNullOrEmpty(sGiftTime))
												{
													sGiftTime = "{0}시간";
												}
												aLabels2[l].text = string.Format(sGiftTime, lRemainingTime/3600);
											}
											else
											{
												string sGiftTime = DataManager.Instance().GetGameText("ListPanelFriend_Min");
												if(string.IsNullOrEmpty(sGiftTime))
												{
													sGiftTime = "{0}분";
												}
												
												if(lRemainingTime >= 60)
												{
													aLabels2[l].text = string.Format(sGiftTime, lRemainingTime/60);
												}
												else
												{
													aLabels2[l].text = string.Format(sGiftTime, 1);
												}
											}
										}
										// Only the first child label named "Label" is written.
										break;
									}
								}
							}
							break;
						case EFriendState.EFriendState_Line:
							if (aButtons[k].name == "InviteButton")
							{
								// The invite button is hidden for players already in the game, and
								// shown for everyone else.
								if (m_pItemInfo[i].pFriendInfo2.m_bGame)
								{
									pUI.SetActive(aButtons[k], false);
								}
								else if (m_pItemInfo[i].pFriendInfo2.m_bInvite)
								{
									// Friends already invited, as flagged by SetInfo, see the
									// button shown but disabled.
									pUI.SetEnabled(aButtons[k], false, true);
									pUI.SetActive(aButtons[k], true);
								}
								else
								{
									pUI.SetEnabled(aButtons[k], true, true);
									pUI.SetActive(aButtons[k], true);
								}								
							}
							else if  (aButtons[k].name == "GiftButton")
							{
								// The gift button is the mirror image of the invite button: it is
								// hidden for friends not in the game and disabled once m_bGift is
								// set.
								if (m_pItemInfo[i].pFriendInfo2.m_bGame == false)
								{
									pUI.SetActive(aButtons[k], false);
								}
								else if (m_pItemInfo[i].pFriendInfo2.m_bGift)
								{
									pUI.SetEnabled(aButtons[k], false, true);
									pUI.SetActive(aButtons[k], true);
								}
								else
								{
									pUI.SetEnabled(aButtons[k], true, true);
									pUI.SetActive(aButtons[k], true);
								}								
							}
							break;
						}
					}
					
					// Line profile textures are applied once per cell, and bIconLoad prevents them
					// from being assigned again. A null texture makes the cell clear and is
					// retried on the next call.
					if (pFriendUI.IsLineList() && m_Panels[i].bIconLoad[j] == false)
					{
						if (m_pItemInfo[i].pFriendInfo2.m_pTexture == null)
						{
							m_Panels[i].pIconTexture[j].color = Color.clear;
						}
						else
						{
							m_Panels[i].pIconTexture[j].gameObject.SetActive(true);
							m_Panels[i].pIconTexture[j].color = Color.white;
							m_Panels[i].pIconTexture[j].mainTexture = m_pItemInfo[i].pFriendInfo2.m_pTexture;
							m_Panels[i].bIconLoad[j] = true;
						}
					}
					
					// A cell whose icon has loaded but whose object is inactive gets the texture's
					// Update called directly.
					if( m_Panels[i].pIconTexture[j] != null && m_Panels[i].pIconTexture[j].gameObject.activeSelf==false && m_Panels[i].bIconLoad[j]==true )
					{
						m_Panels[i].pIconTexture[j].Update();
					}
				}
			}
			else if (bAll == false && m_Panels[i].pHideObj.gameObject.activeSelf == true)
			{
				m_Panels[i].pHideObj.gameObject.SetActive(false);
				for (int j = 0; j < m_iIconCnt; ++j)
				{
					if (m_Panels[i].pIconTexture[j] != null)
					{
						m_Panels[i].pIconTexture[j].gameObject.SetActive(false);
					}
					m_Panels[i].bIconLoad[j] = false;
				}
			}
		}	
	}
}

/// <summary>
/// Per-row data for ListPanelFriendSel. The arrays are indexed by column, while the friend is
/// shared by the whole row.
/// </summary>
public class FriendSelItemInfo
{
	public ItemBase[]	pItemBase;
	public string[]		sIconPath;
	public string[]		sName;
	public int[]		iButtonType;
	public int[]		iLevel;
	public int[]		iRare;
	public int[]		iGrade;
	public int[]		iNumber;

	public EFriendState	iFriendState;
	/// <summary>
	/// A single friend per row; Update hides any cell when this is null.
	/// </summary>
	public JCFriend	pFriendInfo;
	
	public bool			bBeforeActive;
}

/// <summary>
/// Selection list in which each cell shows a friend's leader character together with its name,
/// level, power and help state.
/// </summary>
public class ListPanelFriendSel : DragPanel
{
	protected int		m_iType;
	protected int		m_iRow;
	protected int		m_iNumber;
	protected int		m_iSelectSlot;
	
	protected List<FriendSelItemInfo>	m_pItemInfo = new List<FriendSelItemInfo>();
	
	public ListPanelFriendSel()
	{
	}
	
	public void ResetUICount(int iNumber, bool bCreateUIForce = true)
	{
		m_iNumber = iNumber;
		
		m_iRow = m_iNumber / m_iIconCnt;
		if (m_iNumber % m_iIconCnt > 0) m_iRow++;
		base.ResetUICount(m_iRow, bCreateUIForce);
		
		m_pItemInfo.Clear();
		for (int i = 0; i < m_iRow; ++i)
		{
			FriendSelItemInfo pInfo = new FriendSelItemInfo();
			m_pItemInfo.Add(pInfo);
			
			pInfo.pItemBase = new ItemBase[m_iIconCnt];
			pInfo.sIconPath = new string[m_iIconCnt];
			pInfo.sName = new string[m_iIconCnt];
			pInfo.iButtonType = new int[m_iIconCnt];
			pInfo.iLevel = new int[m_iIconCnt];
			pInfo.iGrade = new int[m_iIconCnt];
			pInfo.iRare = new int[m_iIconCnt];
			pInfo.iGrade = new int[m_iIconCnt];
			pInfo.iNumber = new int[m_iIconCnt];
		}
	}
	
	/// <summary>
	/// Stores the friend for the row. Update hides any cell whose row has no friend.
	/// </summary>
	public void SetInfo(int iRow, JCFriend pFriend)
	{
		m_pItemInfo[iRow].pFriendInfo = pFriend;
	}
	
	/// <summary>
	/// Looks up character data only. The icon path includes iCostume, and a rarity of 0 is replaced
	/// by the character's iStartRare, so SetIcon(r, c, id, 0, 0, 2, 1, cos) stores iStartRare and
	/// grade 2.
	/// </summary>
	public void SetIcon(int iRow,int iCol, int iItemID, int iLevel, int iRare, int iGrade, int iNumber, int iCostume)
	{
		CharacterData pItem = DataManager.Instance().GetCharacterData(iItemID);
		
		if (pItem == null)
		{
			Debug.Log("ItemListPanel.SetItem() : " + iItemID);
			return;
		}
		
		m_pItemInfo[iRow].pItemBase[iCol] = pItem;
		m_pItemInfo[iRow].sName[iCol] = pItem.GetItemColorName();
		m_pItemInfo[iRow].iNumber[iCol] = iNumber;
		
		m_pItemInfo[iRow].sIconPath[iCol] = pItem.GetIconFileName(false, false, iCostume);
		
		if (iRare == 0)
			m_pItemInfo[iRow].iRare[iCol] = pItem.iStartRare;
		else
			m_pItemInfo[iRow].iRare[iCol] = iRare;
		m_pItemInfo[iRow].iGrade[iCol] = iGrade;
	}
	
	public int GetCol()
	{
		return m_iIconCnt;
	}	
	
	public void SetSelectSlot(int iSelectSlot)
	{
		m_iSelectSlot = iSelectSlot;
	}
	
	public GameObject GetItemObject(int iRow, int iCol)
	{
		if (m_Panels[iRow].pButtons == null) return null;
		return m_Panels[iRow].pButtons[iCol].gameObject;
	}
	
	/// <summary>
	/// Returns false when the call stopped at a panel that had not been built, and true when it
	/// reached every panel.
	/// </summary>
	public bool Update(UIBase pUI, bool bAll = false)
	{
		float fY = 0f;
		UITextureInfo	pTex = null;

		if (TutorialManager.IsVisible() == true)
		{
			m_pOwnerDraggable.SetDragAmount(0f, 0f, false);
		}
		
		for (int i = 0; i < m_Panels.Count; ++i)
		{
			if (m_Panels[i].pPanelRootObj == null)
			{
				if (i==0 || m_Panels[i-1].pHideObj.gameObject.activeSelf == true )
				{
					SettingPanelInfo(m_Panels[i], i+1);
					Reposition(false, false);
				}
				// Returns instead of breaking, so the caller can tell that some rows are still
				// pending.
				return false;
			}
			fY = GetUIPosY(m_Panels[i].pPanelRootObj.gameObject);
			
			if (m_Panels[i].pHideObj == null) continue;
			
			if (bAll == true || (0 < fY + 170f && fY < 720f))
			{
				if(m_Panels[i].pHideObj.gameObject.activeSelf == false)
				{
					m_Panels[i].pHideObj.gameObject.SetActive(true);
					m_Panels[i].bBeforeActive = true;
				}
				
				for (int j = 0; j < m_iIconCnt; ++j)
				{
					int iIndex = i*m_iIconCnt+j;

					if (iIndex >= m_iNumber)
					{
						m_Panels[i].pButtons[j].gameObject.SetActive(false);
						continue;
					}
					
					UILabel[] aLabels = m_Panels[i].pButtons[j].gameObject.GetComponentsInChildren<UILabel>( true );
					UISprite[] aSprites = m_Panels[i].pButtons[j].gameObject.GetComponentsInChildren<UISprite>( true );
					UITexture[] aTextures = m_Panels[i].pButtons[j].gameObject.GetComponentsInChildren<UITexture>( true );
					UIButton[] aButtons = m_Panels[i].pButtons[j].gameObject.GetComponentsInChildren<UIButton>( true );

					ItemBase pItem = m_pItemInfo[i].pItemBase[j];
					JCFriend pFriend = m_pItemInfo[i].pFriendInfo;
					
					int iNumber = m_pItemInfo[i].iNumber[j];
					
					// A cell without an item or a friend is hidden and logged instead of filled.
					if (pItem == null || pFriend == null)
					{
						m_Panels[i].pButtons[j].gameObject.SetActive(false);
						Debug.Log("ListPanelFriendSel.Update() Error Data");
						continue;
					}

					m_Panels[i].pButtons[j].gameObject.SetActive(true);
					// Attaches the item tooltip to the cell, using the stored count.
					pUI.SetIconTip(pItem.iID, m_Panels[i].pButtons[j].gameObject, m_pItemInfo[i].iNumber[j], 0.5f);
					
					aLabels = m_Panels[i].pButtons[j].gameObject.GetComponentsInChildren<UILabel>( true );
					for (int k = 0; k < aLabels.Length; ++k)
					{
						if (aLabels[k].name == "UserLabel")
						{
							aLabels[k].text = "" + pFriend.m_FriendNickName;
						}
						else if (aLabels[k].name == "HeroNameLabel")
						{
							if (pItem != null) aLabels[k].text = pItem.pItemName;
						}
						else if (aLabels[k].name == "LevelLabel")
						{
							aLabels[k].text = "Lv." + pFriend.m_LeaderSlot.m_Level;
						}
						else if (aLabels[k].name == "PowerLabel")
						{							
							aLabels[k].text = DataManager.Instance().CalcPower(pFriend.m_LeaderSlot).ToString();
						}
						else if (aLabels[k].name == "RemainTimeLabel")
						{	
							// A nonzero m_HelpFlag leaves the label empty; otherwise it shows the
							// countdown to m_ContentResetTime.
							if (pFriend.m_HelpFlag != 0)
							{
								aLabels[k].text = string.Empty;
							}
							else
							{
								aLabels[k].text = DataManager.Instance().GetRemainTimeString(JCNetworkManager.Instance.m_ContentResetTime);
							}
						}
						else if (aLabels[k].name == "QuantityLabel")
						{
							// Counts of 0 and equipment items show nothing, item 2004 shows the
							// bare number, and every other item shows a prefix, so a count of 5
							// becomes "x5".
							if (iNumber == 0 || pItem.iItemGroup == Defines.ITEM_GROUP_EQUIP)
								aLabels[k].text = string.Empty;
							else if (pItem.iID == 2004)
								aLabels[k].text = "" + iNumber;
							else
								aLabels[k].text = "x" + iNumber;
						}
						else if (aLabels[k].name == "EnhanceLabel")
						{
							// Equipment with level 3 shows "+3". In every other case the label is
							// emptied and hidden.
							if (pItem.iItemGroup == Defines.ITEM_GROUP_EQUIP && m_pItemInfo[i].iLevel[j] > 0)
							{
								aLabels[k].text = "+" + m_pItemInfo[i].iLevel[j];
								aLabels[k].gameObject.SetActive(true);
							}
							else
							{
								aLabels[k].text = string.Empty;
								aLabels[k].gameObject.SetActive(false);
							}
						}
					}
					
					aSprites = m_Panels[i].pButtons[j].gameObject.GetComponentsInChildren<UISprite>( true );
					for (int k = 0; k < aSprites.Length; ++k)
					{
						// The frame sprite is a per-group prefix plus a grade icon index. When the
						// cast fails, index 1 is used.
						if (aSprites[k].name == "BoxSprite")
						{
							if ( pItem.iItemGroup == Defines.ITEM_GROUP_COST )
							{
								ItemUpgradeRequirementData pData = pItem as ItemUpgradeRequirementData;
								
								if ( pData != null ) aSprites[k].spriteName = "SourceIcon"+DataManager.Instance().GetGradeIconIndex(pData.iGrade);
								else aSprites[k].spriteName = "SourceIcon1";
							}
							else if ( pItem.iItemGroup == Defines.ITEM_GROUP_EQUIP )
							{
								ItemEquipData pData = pItem as ItemEquipData;
								
								if ( pData != null ) aSprites[k].spriteName = "EquipIcon"+DataManager.Instance().GetGradeIconIndex(pData.iRare);
								else aSprites[k].spriteName = "EquipIcon1";
							}
							else if ( pItem.iItemGroup == Defines.ITEM_GROUP_ETC )
							{
								ItemEtcData pData = pItem as ItemEtcData;
								
								if ( pData != null )
								{
									// Etc items with rarity 0 use index 1 instead of looking one
									// up.
									if (pData.iRare == 0)
										aSprites[k].spriteName = "SourceIcon1";
									else
										aSprites[k].spriteName = "SourceIcon"+DataManager.Instance().GetGradeIconIndex(pData.iRare);
								}
								else aSprites[k].spriteName = "SourceIcon1";
							}
							else if ( pItem.iItemGroup == Defines.ITEM_GROUP_CHAR )
							{
								// Character frames use the stored grade directly, so grade 4 gives
								// "HeroIcon4".
								aSprites[k].spriteName = "HeroIcon" + m_pItemInfo[i].iGrade[j];
							}
						}
						else if( aSprites[k].name == "RareImg" )
						{
							// The width is 20 per rarity level, with 0 treated as 1. Rarity 3
							// gives an x scale of 60.
							int iRare = m_pItemInfo[i].iRare[j];
							
							if ( iRare == 0 ) 
								iRare = 1;
							aSprites[k].gameObject.SetActive(true);
							aSprites[k].transform.localScale = new Vector3(20*iRare, 20, 1);
						}
					}
					
					aButtons = m_Panels[i].pButtons[j].gameObject.GetComponentsInChildren<UIButton>( true );
					for (int k = 0; k < aButtons.Length; ++k)
					{
						if (aButtons[k].name == "TogetherButton")
						{
							// While the map start screen is ready or has succeeded, the break
							// leaves this button and every later button unchanged.
							MapStartUI pMap = UIManager.Instance().GetUI("MapStartUI") as MapStartUI;
							if (pMap!=null && (pMap.m_bReadyStage || pMap.m_bStageSuccess))
								break;

							// The button is enabled only when the friend's m_HelpFlag is nonzero.
							if (m_pItemInfo[i].pFriendInfo.m_HelpFlag != 0)
							{
								pUI.SetEnabled(aButtons[k], true, true);
							}
							else
							{
								pUI.SetEnabled(aButtons[k], false, true);
							}
						}
					}
										
					// Each visible pass retries until the texture reports as loaded. After that
					// bIconLoad stops further loads, and the icon is placed at (0, 4, 0).
					if (m_Panels[i].bIconLoad[j] == false && m_pItemInfo[i].sIconPath[j] != null)
					{
						string	sIcon = m_pItemInfo[i].sIconPath[j];
						
						pTex = UIManager.Instance().GetUITex( sIcon );

						if( pTex != null && pTex.IsLoad() == true )
						{
							m_Panels[i].bIconLoad[j] = true;
							m_Panels[i].pIconTexture[j].m_OriginColor = Color.white;
							m_Panels[i].pIconTexture[j].SetCustomTexture( pTex );
							m_Panels[i].pIconTexture[j].gameObject.transform.localPosition = new Vector3(0, 4, 0);
						}
						else
						{
							if ( m_Panels[i].pIconTexture[j] != null )
								m_Panels[i].pIconTexture[j].gameObject.SetActive(false);
						}
					}
					
					if( m_Panels[i].pIconTexture[j] != null && m_Panels[i].pIconTexture[j].gameObject.activeSelf==false && m_Panels[i].bIconLoad[j]==true )
					{
						m_Panels[i].pIconTexture[j].Update();
					}
				}
			}
			else if (bAll == false && m_Panels[i].pHideObj.gameObject.activeSelf == true)
			{
				m_Panels[i].pHideObj.gameObject.SetActive(false);
				for (int j = 0; j < m_iIconCnt; ++j)
				{
					if (m_Panels[i].pIconTexture[j] != null)
						m_Panels[i].pIconTexture[j].gameObject.SetActive(false);
					m_Panels[i].bIconLoad[j] = false;
				}
			}
		}	
		return true;
	}	
}

/// <summary>
/// Per-row inventory holder. Each array holds one value per column, and bInvenNew and bCheck are
/// per-column flags.
/// </summary>
public class InvenItemInfo
{
	public ItemBase[]	pItemBase;
	public string[]		sIconPath;
	public string[]		sName;
	public int[]		iLevel;
	public int[]		iRare;
	public int[]		iGrade;
	public int[]		iNumber;
	public bool[]		bInvenNew;
	public bool[]		bCheck;
	
	public bool			bBeforeActive;
}
