/*
 * Shows a grid of costume cards, a fixed number per row, and keeps it in step with the costume
 * data. SortItems builds m_MyUnitSort from the costume dictionary, groups entries and orders them
 * with SortUnit. Refresh turns that list into a row count for the DragPanel and fills each built
 * row through SetItemLine. Update runs every frame. It builds at most one missing row per call,
 * fills rows that scroll into view, loads their icons lazily and clears rows that leave view. Card
 * j*rowCount+i always maps to m_MyUnitSort at that index, and OnClick relies on the same mapping.
 */
using UnityEngine;
using System.Collections.Generic;

public class CostumeListPanel
{
	/// <summary>
	/// Number of rows needed for m_MyUnitSort, computed in Refresh by rounding up.
	/// </summary>
	protected int                       m_iLineCount;
	protected int                       m_iSlotCount;

	/// <summary>
	/// Scrolling container that owns the row objects; each PanelItemInfo it returns is one row of
	/// m_iRowCount buttons.
	/// </summary>
	protected DragPanel                 m_pMyHeroPanel = new DragPanel();
	/// <summary>
	/// Sorted, filtered costume list. The card in row j and slot i always shows entry j *
	/// m_iRowCount + i.
	/// </summary>
	protected List <CostumeUnitInfo> m_MyUnitSort   = new List <CostumeUnitInfo>();

	protected int   m_iRowCount     = 4;    // 한줄의 유닛 갯수
	/// <summary>
	/// Set by Refresh and used once by the next Update, so a full reposition happens a frame later
	/// and then clears.
	/// </summary>
	protected bool 	m_bReposition = false;
	/// <summary>
	/// Only the UIBase overload of Create assigns this, and SetUIInfo uses it for the ExpGauge
	/// sprite.
	/// </summary>
	protected UIBase m_pUI = null;

	public CostumeListPanel ()
	{
	}

	public void Create ( UIBase pUI, int iRowCount = 4 )
	{
		m_pUI = pUI;
		// Stores the owning UI first, then builds the panel under that UI's parent object.
		Create ( pUI.GetParentUI(), iRowCount);
	}

	public void Create ( GameObject pParent, int iRowCount = 4 )
	{	
		m_iRowCount = iRowCount;
		
		m_pMyHeroPanel.Create ( pParent );
		// Each row gets one icon and one button per slot; buttons are named
		// ItemButton1..ItemButtonN to match the row prefab.
		m_pMyHeroPanel.SettingIconCnt ( m_iRowCount, "ItemCard" );
		m_pMyHeroPanel.SettingButtonCnt ( m_iRowCount );

		int i = 0;
		for ( i = 0; i < m_iRowCount; i++ )
			m_pMyHeroPanel.SettingButtonInfo ( i, "ItemButton" + (i + 1) );
		// Builds the first list with repositioning and no job filter, because 0 counts as "all" in
		// SortItems.
		Refresh(true, 0);
	}

	public int GetNowSortUnitCount()
	{
		return m_MyUnitSort.Count;
	}

	public CostumeUnitInfo GetUnitSortInfo ( int iCount )
	{
		// Out-of-range indices, including any index on an empty list, return null instead of
		// throwing.
		if( iCount < 0 || iCount >= m_MyUnitSort.Count)
			return null;

		return m_MyUnitSort[iCount];
	}

	public bool Update ()
	{
		int 			i = 0, j = 0, k = 0;

		int 			iCount 	= m_pMyHeroPanel.GetPanelCount();
		float 			fPosY 	= 0.0f;
		CostumeUnitInfo info 	= null;

		UITextureInfo uiTexInfo = null;
		PanelItemInfo pInfo00 	= null;

		bool bPanelChange = false;
		bool bSkipEnd	  = false;

		// Walks every row slot the panel holds. A row whose root object is not built yet stops the
		// walk, or is built when allowed.
		for ( j = 0; j < iCount; j++ )
		{
			if ( bSkipEnd ) break;

			pInfo00 = m_pMyHeroPanel.GetPanel ( j );

			if ( pInfo00 == null ) continue;

			if ( pInfo00.pPanelRootObj == null )
			{
				// A missing row is built only if it is the first one or the row before it is
				// currently visible. This way rows are created one per frame, in order, as the
				// user scrolls down.
				if ( j == 0 || m_pMyHeroPanel.GetPanel ( j - 1 ).pHideObj.gameObject.activeSelf )
				{
					m_pMyHeroPanel.SettingPanelInfo ( pInfo00, j+1 );
					SetItemLine ( pInfo00, j);
					bPanelChange = true;

					// After building one row the loop still processes it below, then exits on the
					// next pass, which spreads creation cost over frames.
					bSkipEnd = true;
				}
				else 
				{				
					break;
				}
			}

			// Row's vertical screen position, which decides whether the row is treated as in view.
			fPosY = m_pMyHeroPanel.GetUIPosY ( pInfo00.pPanelRootObj.gameObject, 2 );
			
			if ( pInfo00.pHideObj == null ) continue;
				
			float fPanelMaxY = 720.0f;

			if( UIManager.Instance().IsiPad() ) 
				fPanelMaxY = 960.0f;
			         
			// In view means the row's bottom (top + 170) is above 0 and its top is below the
			// screen height of 720, or 960 on iPad. Example: fPosY = -100 gives 70 > 0, so the row
			// is visible; fPosY = -200 gives -30, so it is hidden.
			if ( 0 < fPosY + 170.0f && fPosY < fPanelMaxY) 
			{
				if ( !pInfo00.pHideObj.gameObject.activeSelf )
					pInfo00.pHideObj.gameObject.SetActive ( true );

			// 거리 체크!

				for ( i = 0; i < m_iRowCount; ++i )
				{
				// icon update
					int iItemArrayCount = j * m_iRowCount + i;
					info				= null;

					if ( m_MyUnitSort.Count > iItemArrayCount )
						info = m_MyUnitSort[iItemArrayCount];

					// Slots past the end of the list, as in the last partial row, have their
					// button hidden.
					if ( info == null )
					{
						pInfo00.pButtons[i].gameObject.SetActive ( false );
						continue;
					}

					// Card labels and sprites are filled once per row until Refresh clears
					// bSettingUI.
					if ( !pInfo00.bSettingUI )
					{
						pInfo00.pButtons [i].gameObject.SetActive ( true );
						SetUIInfo ( info, pInfo00.pButtons[i].gameObject );
					}

					// Icons load lazily. While the texture is not yet loaded the icon stays hidden
					// and bIconLoad stays false, so the same check retries on the next frame.
					if ( !pInfo00.bIconLoad[i] && pInfo00.iIconID[i] > 0)
					{	
						int count = 1;
						
						string s = info.pClientData.GetIconFileName ( false, false, count ) ;
						
						uiTexInfo = UIManager.Instance().GetUITex ( s );
						
						if ( uiTexInfo != null && uiTexInfo.IsLoad() )
						{
							pInfo00.bIconLoad[i] = true;
							pInfo00.pIconTexture[i].SetCustomTexture ( uiTexInfo );

							// Entries with no server data get the grayscale shader; entries with
							// server data get the normal colored one.
							if (info.pServerData == null) 
							{
								Shader shader = Shader.Find("Unlit/Transparent GrayScale");
								if(shader != null)
									pInfo00.pIconTexture[i].shader = shader;
							} 
							else 
							{
								Shader shader = Shader.Find("Unlit/Transparent Colored");
								if(shader != null)
									pInfo00.pIconTexture[i].shader = shader;
							}
						}
						else
						{
							pInfo00.pIconTexture [i].gameObject.SetActive ( false );
						}

						if ( !pInfo00.pIconTexture [i].gameObject.activeSelf && pInfo00.bIconLoad [i])
						{
							pInfo00.pIconTexture [i].Update();
						}

					}
				}
				// Marks the row as filled, so later frames only retry icon loading.
				pInfo00.bSettingUI = true;
			}
			else if ( pInfo00.pHideObj.gameObject.activeSelf )
			{
				// A row that scrolls out of view is hidden and its icon and sub-icon load flags
				// are reset, so the icons reload when it comes back.
				pInfo00.pHideObj.gameObject.SetActive ( false );

				for ( i = 0; i < m_iRowCount; ++i )
				{
					if ( pInfo00.pIconTexture [i] != null )
						pInfo00.pIconTexture [i].gameObject.SetActive ( false );

					pInfo00.bIconLoad [i] = false;

					if ( m_pMyHeroPanel.GetSubTexCount() > 0 )
					{
						for ( k = 0; k < m_pMyHeroPanel.GetSubTexCount(); ++k )
						{
							if ( pInfo00.pSubIconTexture [i, k] != null )
								pInfo00.pSubIconTexture [i, k].gameObject.SetActive ( false );

							pInfo00.bSubIconLoad [i, k] = false;
						}
					}
				}
			}
		}

		// A newly built row needs the panel laid out again so it lands below the rows already
		// shown.
		if ( bPanelChange )
			m_pMyHeroPanel.Reposition ( false );

		if ( m_bReposition )
		{
			// Deferred reposition requested by Refresh, followed by refilling every built row,
			// because the list contents may have changed.
			m_pMyHeroPanel.Reposition ( true );
			m_pMyHeroPanel.UpdateAll ( true );

			m_bReposition = false;
			        
			for ( j = 0; j < iCount; j++ )
			{
				PanelItemInfo pInfo = m_pMyHeroPanel.GetPanel ( j );

				if ( pInfo.pPanelRootObj != null )
					SetItemLine ( pInfo, j );
			}
		}
		return true;
	}

	public void SetItemLine ( PanelItemInfo pInfo, int iLineCount )
	{
		if ( pInfo == null )
			return;

		if ( pInfo == null || pInfo.pPanelRootObj == null )
			return;

		pInfo.pHideObj.gameObject.SetActive ( true );

		int	iUnitMaxCount   = m_MyUnitSort.Count;
		int iUnitStartIndex = m_iRowCount * iLineCount;

		for( int i = 0; i < m_iRowCount; i++, iUnitStartIndex++ )
		{
			if ( iUnitStartIndex < iUnitMaxCount )
			{	// 버튼 활성
				pInfo.pButtons[i].gameObject.SetActive(true);
				//유닛이미지셋팅
				if(m_MyUnitSort [iUnitStartIndex].pClientData != null)
				{
					// Records the icon ID that Update later checks (iIconID > 0) before loading a
					// texture.
					m_pMyHeroPanel.SetIconIndex ( iLineCount, m_MyUnitSort [iUnitStartIndex].pClientData.iIconID, i);
				}

				if ( m_pMyHeroPanel.GetSubTexCount() > 0 )
				{
					for ( int j = 0; j < m_pMyHeroPanel.GetSubTexCount(); ++j )
					{
						if ( pInfo.pSubIconTexture [i, j] != null )
							pInfo.pSubIconTexture [i, j].gameObject.SetActive ( false );

						pInfo.bSubIconLoad [i, j] = false;
					}
				}
			}
			else 
			{	// 버튼 비활성				
				pInfo.pButtons[i].gameObject.SetActive(false);
			}
			// Every icon is hidden here, and Update shows it again once its texture has loaded.
			pInfo.pIconTexture [i].gameObject.SetActive ( false );
		}
	}

	/// <summary>
	/// Fills one card by matching child labels and sprites by GameObject name. Most fields depend
	/// on whether server data exists; a costume without server data gets a deactivated card, no
	/// level and no rarity.
	/// </summary>
	public void SetUIInfo ( CostumeUnitInfo info, GameObject gs)
	{
		JCItemCharacter itemServerData = info.pServerData;
		CharacterData itemClientData = info.pClientData;

		if ( gs == null)
			return;

		// Inactive children are included, so hidden parts such as LevelLabel can be switched back
		// on.
		UILabel[]	labelComponents  = gs.GetComponentsInChildren <UILabel>	(true);
		UISprite[]	spriteComponents = gs.GetComponentsInChildren <UISprite>(true);

		int i = 0;

		for( i = 0; i < labelComponents.Length; i++ )
		{	
			if( labelComponents[i].name == "NameLabel" )
			{
				labelComponents[i].text = itemClientData.pItemName;
			}
			else if( labelComponents[i].name == "LevelLabel" )
			{
				if(itemServerData != null) 
				{
					labelComponents[i].gameObject.SetActive(true);
					labelComponents[i].text = "LV." + itemServerData.m_Level;
				} 
				else 
				{
					labelComponents[i].gameObject.SetActive(false);
				}
			}
			else if( labelComponents[i].name == "ClassNLabel" )
			{
				labelComponents[i].text = DataManager.Instance().GetJobString (itemClientData.iJobType);
			}
			else if( labelComponents[i].name == "ClassLabel")
			{
				if(itemClientData == null) 
				{
					labelComponents[i].text = " ";
				} 
				else 
				{
					labelComponents[i].text = DataManager.Instance().GetJobString (itemClientData.iJobType);
				}
			}
			labelComponents[i].Update();
		}
		
		for( i = 0; i < spriteComponents.Length; i++ )
		{
			if( spriteComponents[i].name == "NewSprite" )
			{				
				spriteComponents[i].gameObject.SetActive(info.bNew);
			}
			else if( spriteComponents[i].name == "SaleSprite" )
			{				
				spriteComponents[i].gameObject.SetActive(info.bSale);
			}
			else if( spriteComponents[i].name == "CardSprite" )
			{				
				if(itemServerData == null)
				{
					spriteComponents[i].spriteName = "CardDeactive";
				}
				else
				{
					spriteComponents[i].spriteName = "CardActive";
				}
				spriteComponents[i].color = new Color(1, 1, 1, 1);
				spriteComponents[i].Update();
			}
			else if ( spriteComponents[i].name == "NewImg" )
			{
				if(itemServerData != null && (!DataManager.Instance().IsBeforeHaveUnit(itemServerData.m_TID) || DataManager.Instance().IsHaveUpgradeItem(itemServerData) || DataManager.Instance().IsUpRareUnit(itemServerData)))
				{
					spriteComponents[i].gameObject.SetActive(true);
				}
				else
				{
					spriteComponents[i].gameObject.SetActive(false);
				}
			}
			else if ( spriteComponents[i].name == "Background" )
			{
				spriteComponents[i].spriteName = "ui_hero_button1";
			}
			else if ( spriteComponents[i].name == "RareImg" )
			{
				if( itemClientData == null)
				{
					spriteComponents[i].gameObject.SetActive(false);
				}
				else if(itemServerData != null)
				{
					spriteComponents[i].gameObject.SetActive(true);
					// Rarity bar width grows with the rarity value: m_Rare 3 gives a 60 x 20
					// scale.
					spriteComponents[i].transform.localScale = new Vector3(itemServerData.m_Rare * 20 , 20, 1);
				}
				else
				{
					spriteComponents[i].gameObject.SetActive(false);
				}
			}
			else if ( spriteComponents[i].name == "ClassSprite" )
			{	
				spriteComponents[i].gameObject.SetActive(true);
				// Job types 1 to 5 map to the five class sprites; any other value hides the class
				// icon.
				if( itemClientData.iJobType == 1 )
				{
					spriteComponents[i].spriteName = "CardClassWarrior";
				}
				else if( itemClientData.iJobType == 2 )
				{
					spriteComponents[i].spriteName = "CardClassCrusader";
				}
				else if( itemClientData.iJobType == 3 )
				{
					spriteComponents[i].spriteName = "CardClassAssassin";
				}
				else if( itemClientData.iJobType == 4 )
				{
					spriteComponents[i].spriteName = "CardClassSorcerer";
				}
				else if( itemClientData.iJobType == 5 )
				{
					spriteComponents[i].spriteName = "CardClassPriest";
				}
				else
				{
					spriteComponents[i].gameObject.SetActive(false);
				}
				
				if(spriteComponents[i].gameObject.activeSelf)
				{
					spriteComponents[i].bMakePixelPerfect = true;
					spriteComponents[i].MakePixelPerfect();
				}
			}
			else if( spriteComponents[i].name == "BoxSprite" )
			{
				spriteComponents[i].spriteName = "HeroIcon1";
				if(itemServerData != null) 
				{
					// Grade picks the frame sprite, e.g. grade 2 becomes "HeroIcon2".
					spriteComponents[i].spriteName = "HeroIcon" + itemServerData.m_Grade;
				} 
				else 
				{
					spriteComponents[i].spriteName = "HeroIcon1";
				}
			}
			else if( spriteComponents[i].name == "ExpGauge" )
			{
				if( itemServerData != null )
				{
					m_pUI.SetCharExpProgress(spriteComponents[i], 232f, itemServerData.m_Level, itemServerData.m_EXP, itemServerData.m_Level, itemServerData.m_EXP, false);
				}
			}
			spriteComponents[i].Update();
		}
	}

	/// <summary>
	/// Rebuilds the grid. It optionally resets the panel and re-sorts, recomputes the row count,
	/// and refills rows that are already built. Passing bSort false keeps the current order and
	/// filter.
	/// </summary>
	public void Refresh ( bool bReposition, int iCheckSubJob, bool bSort = true )
	{
		if ( bReposition ) m_pMyHeroPanel.Refresh ( true );

		if ( bSort )
			SortItems ( iCheckSubJob );

		int	iUnitMaxCount = m_MyUnitSort.Count;
		// Row count is the entry count divided by m_iRowCount, rounded up: 10 entries with 4 per
		// row give 2 with remainder 2, so 3 rows; 0 entries give 0 rows.
		m_iLineCount	  = iUnitMaxCount / m_iRowCount;
		if ( iUnitMaxCount % m_iRowCount != 0 )
			m_iLineCount++;

		m_pMyHeroPanel.ResetUICount ( m_iLineCount, false );
		m_bReposition = bReposition;

		int i = 0, iCount = m_pMyHeroPanel.GetPanelCount();
		for ( i = 0; i < iCount; i++ )
		{
			PanelItemInfo pInfo = m_pMyHeroPanel.GetPanel(i);

			// Clearing bSettingUI forces Update to redo SetUIInfo for each visible row.
			if ( pInfo != null ) pInfo.bSettingUI = false;
			
			if ( pInfo.pPanelRootObj != null )
				SetItemLine ( pInfo, i );
		}
	}

	/// <summary>
	/// Comparison for List.Sort; a negative result puts pDest first. Each step compares pSour to
	/// pDest, so true or larger values sort first. The order is new first, then on sale, then owned
	/// (server data present), then placed in a stage slot, then higher level, then higher combat
	/// power. Equal iCharacterTID values compare as 0.
	/// </summary>
	public int	SortUnit ( CostumeUnitInfo pDest, CostumeUnitInfo pSour )
	{
		int val = 0;

		if ( pDest.iCharacterTID == pSour.iCharacterTID )
			return 0;

	// 코스튬 우선 정렬
		val = pSour.bNew.CompareTo ( pDest.bNew );
		if ( val == 0 ) val = pSour.bSale.CompareTo ( pDest.bSale );

		if ( val == 0 )
		{
			// 소유정렬
			val = (pSour.pServerData != null).CompareTo( pDest.pServerData != null );

			if( val == 0 )
			{
                //스테이지에 편성된 놈들
				if(pDest.pServerData != null && pSour.pServerData != null)
				{
					bool bDestIsStageInSlotUnit = false;
					bool bSourIsStageInSlotUnit = false;
					if ( pSour.pServerData.GetSlotUnitNumber(EPlaySlotType.EPlaySlotType_Stage) > 0)
					{
						bSourIsStageInSlotUnit = true;
					}
					
					if ( pDest.pServerData.GetSlotUnitNumber(EPlaySlotType.EPlaySlotType_Stage) > 0)
					{
						bDestIsStageInSlotUnit = true;
					}
					val = bSourIsStageInSlotUnit.CompareTo(bDestIsStageInSlotUnit);
				}

				// 종합 전투력이 높은거 먼저 정렬.
				if ( val == 0 && pDest.pServerData != null && pSour.pServerData != null )
				{
					val = pSour.pServerData.m_Level.CompareTo( pDest.pServerData.m_Level );
					if ( val == 0 )
					{
						int l = 1, c = 1, cr = 1;
						int iSourPower = 0, iDestPower = 0;
						// Both option arrays are shared between the two power calculations and are
						// cleared in between.
						int[] iDestOption = new int[9];
						int[] iSourOption = new int[9];
						ItemEquipData temp = null;

						// 비료를 고려하지 않은 순수 종합 전투력.
						{
							l  = pSour.pServerData.m_Level;
							cr = pSour.pServerData.m_Rare;
							c  = pSour.pServerData.m_Grade;

							int skillCount = 
								DataManager.Instance().GetSkillLevelCount(
									pSour.pServerData.m_SkillLevel,
									c,
									pSour.pClientData );

							DataManager.Instance().SetOriginStat(
								iDestOption,
								pSour.pClientData,
								pSour.pServerData.m_Requirement,
								pSour.pServerData.m_Grade,
								pSour.pServerData.m_Rare,
								pSour.pServerData.m_Level, 0, 0, 0 );

							// Only the four equipment slots are counted, and slots whose item data
							// cannot be found add nothing.
							for ( int i = 0; i < 4; i++ )
							{
								temp = DataManager.Instance().GetItemEquipData
									(pSour.pServerData.m_Equipment[i].m_TID);
								if ( temp == null ) continue;
								DataManager.Instance().AddItemOptionStat(
									iSourOption, pSour.pServerData.m_Equipment[i], 
									pSour.pServerData.m_Equipment[i].m_Level, null );
							}

							iSourPower = DataManager.Instance().GetPowerValue (
								iDestOption, iSourOption, l, cr, c, skillCount );  
						}

						{
							System.Array.Clear ( iDestOption, 0, iDestOption.Length );
							System.Array.Clear ( iSourOption, 0, iSourOption.Length );
							l  = pDest.pServerData.m_Level;
							cr = pDest.pServerData.m_Rare;
							c  = pDest.pServerData.m_Grade;

							int skillCount = 
								DataManager.Instance().GetSkillLevelCount(
									pDest.pServerData.m_SkillLevel,
									c,
									pDest.pClientData );

							DataManager.Instance().SetOriginStat(
								iDestOption,
								pDest.pClientData,
								pDest.pServerData.m_Requirement,
								pDest.pServerData.m_Grade,
								pDest.pServerData.m_Rare,
								pDest.pServerData.m_Level, 0, 0, 0 );

							for ( int i = 0; i < 4; i++ )
							{
								temp = DataManager.Instance().GetItemEquipData
									(pDest.pServerData.m_Equipment[i].m_TID);
								if ( temp == null ) continue;
								DataManager.Instance().AddItemOptionStat(
									iSourOption, pDest.pServerData.m_Equipment[i], 
									pDest.pServerData.m_Equipment[i].m_Level, null );
							}

							iDestPower = DataManager.Instance().GetPowerValue (
								iDestOption, iSourOption, l, cr, c, skillCount );  
						}
						
						// Higher power sorts first when levels are equal.
						val = iSourPower.CompareTo ( iDestPower );
					}
				}
			}
		}
		return val;
	}
	
	public void SortItems( int iSubJob )
	{
		// Rebuilds the list from scratch on each call, so filter changes take effect without stale
		// entries.
		m_MyUnitSort.Clear();
		Dictionary<int, ItemCostumeData> dataDics = DataManager.Instance().GetItemCostumeDic();
		if(dataDics != null)
		{
			foreach(var temp in dataDics.Values)
			{
				if(temp == null)
					continue;

				// Dictionary entries that share an iItemDefID already in the list are added to
				// that entry through PushCostume rather than becoming new cards. The lookup only
				// sees entries the filter kept.
				CostumeUnitInfo info = FindCostumeInfo(temp.iItemDefID);
				if(info == null)
				{
					info = new CostumeUnitInfo();
					info.SetCostumeData(temp);
					// A job filter of 0 or less keeps every costume; a positive value keeps only
					// costumes whose job type equals it.
					if(iSubJob <= 0)
						m_MyUnitSort.Add(info);
					else if(info.pClientData.iJobType == iSubJob)
						m_MyUnitSort.Add(info);
				}
				else
				{
					info.PushCostume(temp);
				}
			}
		}
		// List.Sort is not stable, so entries that SortUnit rates as equal may appear in any
		// order.
		m_MyUnitSort.Sort ( SortUnit );
	}

	public CostumeUnitInfo FindCostumeInfo ( int iCharacterTID )
	{
		for ( int i = 0; i < m_MyUnitSort.Count; i++ )
		{
			if ( m_MyUnitSort[i].iCharacterTID == iCharacterTID )
				return m_MyUnitSort[i];
		}

		return null;
	}

	public CostumeUnitInfo OnClick ( GameObject gs )
	{
		int iRowCount = -1, iSlotCount = -1;
		// GetButtonByGO reports the row and slot of the clicked button, or leaves -1 when the
		// object is not one of the panel's buttons.
		m_pMyHeroPanel.GetButtonByGO ( gs, out iRowCount, out iSlotCount );

		if ( iRowCount != -1 )
			return m_MyUnitSort[iRowCount * m_iRowCount + iSlotCount];

		return null;
	}
}
