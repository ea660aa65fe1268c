/*
 * Shows a scrollable ranking list. ResetUICount sizes the rows and the per-row item data, SetInfo
 * fills one row from a ranking record, and Update, called repeatedly, builds row panels one at a
 * time and fills only those near the visible area. Item data in m_pItemInfo is indexed the same
 * way as m_Panels, so ResetUICount must run before SetInfo, and SetInfo must run before Update can
 * show a row. Each row uses one of three layouts (own entry, top three, or the rest), showing
 * rank, player level and name, and a record or power value picked by the entry's type code. Rows
 * that leave the visible range are hidden and their icon-loaded flags cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListPanelRanking : DragPanel
{
	/// <summary>
	/// Height of one row of the list grid.
	/// </summary>
	public float GetCellHeight()
	{
		// Returns 0 when no grid is attached, so callers get a zero height instead of an
		// exception.
		return m_pOwnerGrid != null ? m_pOwnerGrid.cellHeight : 0.0f;
	}

	/// <summary>
	/// Height of the visible (clipped) area of the list.
	/// </summary>
	public float GetClipHeight()
	{
		return m_pOwnerPanel != null ? m_pOwnerPanel.clipRange.w : 0.0f;
	}

	/// <summary>
	/// Row count computed by ResetUICount; also the number of entries in m_pItemInfo.
	/// </summary>
	protected int m_iRow = 0;
	/// <summary>
	/// Total number of entries; Update hides slots at or beyond this index.
	/// </summary>
	protected int m_iNumber = 0;

	protected int m_iSelectSlot = 0;

	protected List<RankingItemInfo> m_pItemInfo = new List<RankingItemInfo>();

	/// <summary>
	/// Rows are entries divided by columns, rounded up: 25 entries in 2 columns is 12 remainder 1,
	/// giving 13 rows. With zero columns only m_iNumber is stored, and m_pItemInfo keeps its old
	/// entries.
	/// </summary>
	public void ResetUICount(int iNumber, bool bCreateUIForce = true)
	{
		m_iNumber = iNumber;

		if(m_iIconCnt == 0)
		{
			return;
		}

		m_iRow = m_iNumber/m_iIconCnt;
		if( (m_iNumber%m_iIconCnt) > 0)
			m_iRow++;

		// The base panel is sized in rows, not entries.
		base.ResetUICount(m_iRow, bCreateUIForce);

		// Entries from an earlier call are cleared, then one entry is appended per row in
		// m_pItemInfo.
		m_pItemInfo.Clear();
		for(int i=0; i<m_iRow; i++)
		{
			RankingItemInfo item = new RankingItemInfo();
			m_pItemInfo.Add(item);

			// Each per-row array holds one element per column, and Update indexes them by column
			// j.
			item.iType = new int[m_iIconCnt];
			item.sIconPath = new string[m_iIconCnt];
			item.pChar = new CharacterData[m_iIconCnt];
			item.iRare = new int[m_iIconCnt];
			item.iCostumeID = new int[m_iIconCnt];

			item.pRecord = new RANKRECORD[m_iIconCnt];
			item.bMe = new bool[m_iIconCnt];
		}
	}
	/// <summary>
	/// Writes a ranking record into column 0 of row iRow, which must be below GetRow(). If the
	/// leader character is unknown, another player's record is dropped. The player's own record is
	/// rebuilt from local data instead: count and rank 0, the current level and nickname, and the
	/// current leader's TID, costume and rarity if that leader has character data.
	/// </summary>
	public void SetInfo(int iType, int iRow, RANKRECORD pData, bool bMe)
	{
		CharacterData pCharData = DataManager.Instance().GetCharacterData(pData.m_LeaderSlot.m_TID);
		if(pCharData == null)
		{
			if(bMe == true)
			{
				pData.m_Count = 0;

				pData.m_Level = JCNetworkManager.Instance.GetLV();
				pData.m_NickName = JCNetworkManager.Instance.GetNickName();
				pData.m_Rank = 0;
				JCItemCharacter pLeaderItem = JCNetworkManager.Instance.FindSlotCharacter(EPlaySlotType.EPlaySlotType_Leader, 0);
				if(pLeaderItem != null)
				{
					pCharData = DataManager.Instance().GetCharacterData(pLeaderItem.m_TID);
					if(pCharData != null)
					{
						pData.m_LeaderSlot.m_TID = pLeaderItem.m_TID;
						pData.m_LeaderSlot.m_CostumeTID = pLeaderItem.m_CostumeTID;
						pData.m_LeaderSlot.m_Rare = pLeaderItem.m_Rare;
					}
				}
			}
			else
				return;
		}

		// The icon number is the character's icon ID times ten plus a costume digit. The digit is
		// 1 when there is no costume or no costume data, otherwise the costume's display ID. Icon
		// ID 12 with no costume gives 121, which becomes "unit/icon_0121".
		int iCostumeIconFlag = 1;
		if(pData.m_LeaderSlot.m_CostumeTID != 0)
		{
			ItemCostumeData pCostumeData = DataManager.Instance().GetItemCostumeData(pData.m_LeaderSlot.m_CostumeTID);
			if(pCostumeData != null)
			{
				iCostumeIconFlag = pCostumeData.iDisplayID;
			}
		}
		
		m_pItemInfo[iRow].iType[0] = iType;
		// The character is looked up again because the TID may have been replaced above. The icon
		// path is set only when this lookup succeeds.
		m_pItemInfo[iRow].pChar[0] = DataManager.Instance().GetCharacterData(pData.m_LeaderSlot.m_TID);
		if(m_pItemInfo[iRow].pChar[0] != null)
		{
			m_pItemInfo[iRow].sIconPath[0] = "unit/" + "icon_" + string.Format("{0:0000}", (pCharData.iIconID*10) + iCostumeIconFlag);
		}
		m_pItemInfo[iRow].iRare[0] = pData.m_LeaderSlot.m_Rare;
		m_pItemInfo[iRow].iCostumeID[0] = pData.m_LeaderSlot.m_CostumeTID;

		// The record is stored after any edits above, so Update shows the rebuilt values.
		m_pItemInfo[iRow].pRecord[0] = pData;
		m_pItemInfo[iRow].bMe[0] = bMe;
	}

	public int GetCol()
	{
		return m_iIconCnt;
	}

	public int GetRow()
	{
		return m_iRow;
	}

	/// <summary>
	/// With bAll set, every built row is filled whatever its position; otherwise rows outside the
	/// visible range are hidden.
	/// </summary>
	public void Update(UIBase pUI, bool bAll = false)
	{
		float fCurrentPosY = 0f;

		UITextureInfo pTexInfo = null;

		// While a tutorial is showing, the drag amount is reset to zero on every call, which holds
		// the list in place.
		if(TutorialManager.IsVisible() == true)
		{
			m_pOwnerDraggable.SetDragAmount(0, 0, false);
		}

		//PanelLoad
		for(int iPanel=0 ; iPanel<m_Panels.Count ; ++iPanel)
		{	
			// Rows are built lazily. The first unbuilt panel is built only if it is row 0 or the
			// previous row is shown, and then the loop stops. So at most one row is created per
			// call, and building follows the visible rows down the list.
			if(m_Panels[iPanel].pPanelRootObj == null)
			{
				if(iPanel == 0 || m_Panels[iPanel-1].pHideObj.gameObject.activeSelf == true)
				{
					SettingPanelInfo(m_Panels[iPanel], iPanel+1);
					Reposition(false, false);
				}
				
				break;
			}
			
			fCurrentPosY = GetUIPosY(m_Panels[iPanel].pPanelRootObj.gameObject, 2);
			
			//Reposition Check
			if(m_Panels[iPanel].pHideObj == null)
				continue;

			// A row counts as visible while its Y lies between -170 and 720, exclusive. For
			// example, Y = -100 is filled and Y = -200 is hidden.
			if(bAll == true || (0f < fCurrentPosY + 170f && fCurrentPosY < 720f))
			{
				if(m_Panels[iPanel].pHideObj.gameObject.activeSelf == false)
				{
					m_Panels[iPanel].pHideObj.gameObject.SetActive(true);
					m_Panels[iPanel].bBeforeActive = true;
				}
				
				for(int j=0 ; j<m_iIconCnt ; ++j)
				{
					// Flat entry index is row times columns plus column: with 2 columns, row 3,
					// column 1 is slot 7.
					int iSlot = (iPanel * m_iIconCnt) + j;
					
					//null
					if(iSlot >= m_iNumber)
					{
						m_Panels[iPanel].pButtons[j].gameObject.SetActive(false);
						continue;
					}
					
					{
						Transform[] pTrans = m_Panels[iPanel].pButtons[j].gameObject.GetComponentsInChildren<Transform>(true);
						UILabel[] pLabel = m_Panels[iPanel].pButtons[j].gameObject.GetComponentsInChildren<UILabel>(true);
						UISprite[] pSprite = m_Panels[iPanel].pButtons[j].gameObject.GetComponentsInChildren<UISprite>(true);
						UITexture[] pTex = m_Panels[iPanel].pButtons[j].gameObject.GetComponentsInChildren<UITexture>(true);
						UIButton[] pButton = m_Panels[iPanel].pButtons[j].gameObject.GetComponentsInChildren<UIButton>(true);
						
						GameObject pObjectRanking = null;
						GameObject pMyRanking = null;
						GameObject pTopRanking = null;
						GameObject pRanking = null;
						
						m_Panels[iPanel].pButtons[j].gameObject.SetActive(true);
						// The button is activated first, and the search includes inactive
						// children, so all three layouts and their Record and Power blocks are
						// found.
						Transform[] pRecordText = m_Panels[iPanel].pButtons[j].gameObject.GetComponentsInChildren<Transform>(true);
						for(int i=0; i<pRecordText.Length; i++)
						{
							if(pRecordText[i].name == "MyRanking")
							{
								pMyRanking = pRecordText[i].gameObject;
							}
							else if(pRecordText[i].name == "TopRanking")
							{
								pTopRanking = pRecordText[i].gameObject;
							}
							else if(pRecordText[i].name == "Ranking")
							{
								pRanking = pRecordText[i].gameObject;
							}
							
							// In each layout, type 20 shows the Power block and hides Record;
							// every other type does the reverse.
							if(pRecordText[i].name == "MyRanking" || pRecordText[i].name == "TopRanking" || pRecordText[i].name == "Ranking")
							{
								Transform[] pRecord = pRecordText[i].gameObject.GetComponentsInChildren<Transform>(true);
								for(int k=0; k<pRecord.Length; k++)
								{
									if(m_pItemInfo[iPanel].iType[j] == 20)
									{
										if(pRecord[k].name == "Record")
											pRecord[k].gameObject.SetActive(false);
										else if(pRecord[k].name == "Power")
											pRecord[k].gameObject.SetActive(true);
									}
									else
									{
										if(pRecord[k].name == "Record")
											pRecord[k].gameObject.SetActive(true);
										else if(pRecord[k].name == "Power")
											pRecord[k].gameObject.SetActive(false);
									}
								}
							}
						}
						
						//! MyRanking, TopRanking, Ranking
						if(m_pItemInfo[iPanel].bMe[j] == true)
						{
							// The player's own entry always uses MyRanking, even inside the top
							// three. Otherwise ranks 1 to 3 use TopRanking and the rest use
							// Ranking. All three layouts are expected under each button.
							pMyRanking.SetActive(true);
							pTopRanking.SetActive(false);
							pRanking.SetActive(false);
							pObjectRanking = pMyRanking;
						}
						else if(m_pItemInfo[iPanel].pRecord[j].m_Rank <= 3)
						{
							pMyRanking.SetActive(false);
							pTopRanking.SetActive(true);
							pRanking.SetActive(false);
							pObjectRanking = pTopRanking;
						}
						else
						{
							pMyRanking.SetActive(false);
							pTopRanking.SetActive(false);
							pRanking.SetActive(true);
							pObjectRanking = pRanking;
						}

						//Common
						pLabel = pObjectRanking.GetComponentsInChildren<UILabel>(true);
						// Labels are filled by name in the chosen layout. The record label puts
						// the count after game text whose key depends on the type (10, 11, 12 or
						// 20); other types leave that label unchanged.
						for(int k=0; k<pLabel.Length; k++)
						{
							if(pObjectRanking.name == "MyRanking")
							{
								if(pLabel[k].name == "MyRankingLabel")
								{
									pLabel[k].text = "" + m_pItemInfo[iPanel].pRecord[j].m_Rank;
								}
								else if(pLabel[k].name == "UserLabel")
								{
									pLabel[k].text = "Lv." + m_pItemInfo[iPanel].pRecord[j].m_Level + " " + m_pItemInfo[iPanel].pRecord[j].m_NickName;
								}
								else if(pLabel[k].name == "RecordLabel")
								{
									if(m_pItemInfo[iPanel].iType[j] == 10)
									{
										pLabel[k].text = DataManager.Instance().GetGameText("Ranking_Chart_ArenaRank") + " : " + m_pItemInfo[iPanel].pRecord[j].m_Count;
									}
									else if(m_pItemInfo[iPanel].iType[j] == 11)
									{
										pLabel[k].text = DataManager.Instance().GetGameText("Ranking_Chart_WinNum") + " : " + m_pItemInfo[iPanel].pRecord[j].m_Count;
									}
									else if(m_pItemInfo[iPanel].iType[j] == 12)
									{
										pLabel[k].text = DataManager.Instance().GetGameText("Ranking_Chart_LoseNum") + " : " + m_pItemInfo[iPanel].pRecord[j].m_Count;
									}
									else if(m_pItemInfo[iPanel].iType[j] == 20)
									{
										pLabel[k].text = DataManager.Instance().GetGameText("Ranking_Chart_Power") + " : " + m_pItemInfo[iPanel].pRecord[j].m_Count;
									}
								}
							}
							else if(pObjectRanking.name == "TopRanking")
							{
								if(m_pItemInfo[iPanel].pRecord[j].m_Rank <= 3)
								{
									if(pLabel[k].name == "MyRankingLabel")
									{
										pLabel[k].text = "" + m_pItemInfo[iPanel].pRecord[j].m_Rank;
									}
									else if(pLabel[k].name == "UserLabel")
									{
										pLabel[k].text = "Lv." + m_pItemInfo[iPanel].pRecord[j].m_Level + " " + m_pItemInfo[iPanel].pRecord[j].m_NickName;
									}
									else if(pLabel[k].name == "RecordLabel")
									{
										if(m_pItemInfo[iPanel].iType[j] == 10)
										{
											pLabel[k].text = DataManager.Instance().GetGameText("Ranking_Chart_ArenaRank") + " : " + m_pItemInfo[iPanel].pRecord[j].m_Count;
										}
										else if(m_pItemInfo[iPanel].iType[j] == 11)
										{
											pLabel[k].text = DataManager.Instance().GetGameText("Ranking_Chart_WinNum") + " : " + m_pItemInfo[iPanel].pRecord[j].m_Count;
										}
										else if(m_pItemInfo[iPanel].iType[j] == 12)
										{
											pLabel[k].text = DataManager.Instance().GetGameText("Ranking_Chart_LoseNum") + " : " + m_pItemInfo[iPanel].pRecord[j].m_Count;
										}
										else if(m_pItemInfo[iPanel].iType[j] == 20)
										{
											pLabel[k].text = DataManager.Instance().GetGameText("Ranking_Chart_Power") + " : " + m_pItemInfo[iPanel].pRecord[j].m_Count;
										}
									}
								}
							}
							else if(pObjectRanking.name == "Ranking")
							{
								if(m_pItemInfo[iPanel].pRecord[j].m_Rank > 3)
								{
									if(pLabel[k].name == "MyRankingLabel")
									{
										pLabel[k].text = "" + m_pItemInfo[iPanel].pRecord[j].m_Rank;
									}
									else if(pLabel[k].name == "UserLabel")
									{
										pLabel[k].text = "Lv." + m_pItemInfo[iPanel].pRecord[j].m_Level + " " + m_pItemInfo[iPanel].pRecord[j].m_NickName;
									}
									else if(pLabel[k].name == "RecordLabel")
									{
										if(m_pItemInfo[iPanel].iType[j] == 10)
										{
											pLabel[k].text = DataManager.Instance().GetGameText("Ranking_Chart_ArenaRank") + " : " + m_pItemInfo[iPanel].pRecord[j].m_Count;
										}
										else if(m_pItemInfo[iPanel].iType[j] == 11)
										{
											pLabel[k].text = DataManager.Instance().GetGameText("Ranking_Chart_WinNum") + " : " + m_pItemInfo[iPanel].pRecord[j].m_Count;
										}
										else if(m_pItemInfo[iPanel].iType[j] == 12)
										{
											pLabel[k].text = DataManager.Instance().GetGameText("Ranking_Chart_LoseNum") + " : " + m_pItemInfo[iPanel].pRecord[j].m_Count;
										}
										else if(m_pItemInfo[iPanel].iType[j] == 20)
										{
											pLabel[k].text = DataManager.Instance().GetGameText("Ranking_Chart_Power") + " : " + m_pItemInfo[iPanel].pRecord[j].m_Count;
										}
									}
								}
							}
							
							// Power-type rows also show the record's level, the leader character's
							// name text, and the count as the power value.
							if(m_pItemInfo[iPanel].iType[j] == 20)
							{
								if(pLabel[k].name == "LevelLabel")
								{
									pLabel[k].text = "Lv." + m_pItemInfo[iPanel].pRecord[j].m_Level;
								}
								else if(pLabel[k].name == "HeroNameLabel")
								{
									if(m_pItemInfo[iPanel].pChar[j] != null)
									{
										pLabel[k].text = DataManager.Instance().GetGameText(m_pItemInfo[iPanel].pChar[j].pItemNameID);
									}
								}
								else if(pLabel[k].name == "PowerLabel")
								{
									pLabel[k].text = "" + m_pItemInfo[iPanel].pRecord[j].m_Count;
								}
							}
						}
						
						pSprite = pObjectRanking.GetComponentsInChildren<UISprite>(true);
						for(int k=0; k<pSprite.Length; k++)
						{
							// Ranks 1 to 3 use one sprite named after the rank. Higher ranks use a
							// tens sprite and a ones sprite, so rank 47 shows RankNum_4 and
							// RankNum_7.
							if(m_pItemInfo[iPanel].pRecord[j].m_Rank <= 3)
							{
								if(pSprite[k].name == "RankingImg")
								{
									pSprite[k].spriteName = "Ranking" + m_pItemInfo[iPanel].pRecord[j].m_Rank;
								}
							}
							else
							{
								if(pSprite[k].name == "RankNum1")
								{
									pSprite[k].spriteName = "RankNum_" + m_pItemInfo[iPanel].pRecord[j].m_Rank/10;
								}
								else if(pSprite[k].name == "RankNum2")
								{
									pSprite[k].spriteName = "RankNum_" + m_pItemInfo[iPanel].pRecord[j].m_Rank%10;
								}
							}

							if(m_pItemInfo[iPanel].iType[j] == 20)
							{
								if(pSprite[k].name == "RareImg")
								{
									// The rarity bar is 20 units wide per rarity point: rarity 3
									// gives 60 by 20.
									pSprite[k].transform.localScale = new Vector3(20 * m_pItemInfo[iPanel].iRare[j], 20, 1f);
								}
							}
						}
						
						pTex = pObjectRanking.GetComponentsInChildren<UITexture>(true);
						for(int k=0; k<pTex.Length; k++)
						{
							// The card texture is applied once it has loaded. Until then the card
							// is made transparent, and a later call tries again.
							if(pTex[k].name == "ItemCard" && m_pItemInfo[iPanel].pChar[j] != null)
							{
								switch(m_pItemInfo[iPanel].iType[j])
								{
								case 10:
								case 11:
								case 12:
								case 20:
									{
										UITextureInfo pCardTex = UIManager.Instance().GetUITex(m_pItemInfo[iPanel].sIconPath[j]);
										if(pCardTex != null && pCardTex.IsLoad() == true)
										{
											pTex[k].m_OriginColor = Color.white;
											pTex[k].SetCustomTexture(pCardTex);
										}
										else
										{
											pTex[k].m_OriginColor = Color.clear;
										}
									}
									break;
								}
							}
						}
						
						pButton = pObjectRanking.GetComponentsInChildren<UIButton>(true);
						for(int k=0; k<pButton.Length; k++)
						{
						}
						
						// Each slot's icon is applied once and flagged in bIconLoad. While the
						// texture is not loaded, the icon stays hidden and the check repeats on
						// later calls.
						if(m_Panels[iPanel].bIconLoad[j] == false && m_pItemInfo[iPanel].sIconPath[j] != null)
						{
							string str = m_pItemInfo[iPanel].sIconPath[j];
							pTexInfo = UIManager.Instance().GetUITex( str );
							if(pTexInfo != null && pTexInfo.IsLoad() == true)
							{
								m_Panels[iPanel].bIconLoad[j] = true;
								m_Panels[iPanel].pIconTexture[j].m_OriginColor = Color.white;
								m_Panels[iPanel].pIconTexture[j].SetCustomTexture(pTexInfo);
							}
							else
							{
								if(m_Panels[iPanel].pIconTexture[j] != null)
									m_Panels[iPanel].pIconTexture[j].gameObject.SetActive(false);
							}
						}
						
						if(m_Panels[iPanel].pIconTexture[j] != null && m_Panels[iPanel].pIconTexture[j].gameObject.activeSelf == false && m_Panels[iPanel].bIconLoad[j])
						{
							m_Panels[iPanel].pIconTexture[j].Update();
						}
					}
				}
			}
			else if(bAll == false && m_Panels[iPanel].pHideObj.gameObject.activeSelf == true)
			{
				// A row leaving the visible range is hidden and its icon objects and flags are
				// cleared, so the icons are applied again when it scrolls back in.
				m_Panels[iPanel].pHideObj.gameObject.SetActive(false);
				for(int j=0 ; j<m_iIconCnt ; ++j)
				{
					if(m_Panels[iPanel].pIconTexture[j] != null)
						m_Panels[iPanel].pIconTexture[j].gameObject.SetActive(false);
					m_Panels[iPanel].bIconLoad[j] = false;
				}
			}
		}
	}
}
