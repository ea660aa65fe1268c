/*
 * Screen shown before an arena battle: it displays the opponent's rank, summed defense power,
 * level, name, win-loss record and leader icon, lets the player arrange the arena party through a
 * ModeStart helper, and starts either a normal or a revenge battle. Callers set the revenge index
 * with SetArenaRevenge first, then call SetArenaUserInfo, which stores the opponent and creates
 * ModeStart on this screen. A successful start reply records the opponent as the battle user and
 * switches to the game scene. Closing either returns to the arena screen or removes it.
 */
using UnityEngine;

public class ArenaStartUI : UIBase {
	/// <summary>
	/// Opponent data set by SetArenaUserInfo; its nickname targets a normal battle, and it becomes
	/// the network manager's battle user on success.
	/// </summary>
	private ARENA_USER_DATA m_TargetData;
	private ModeStart m_pModeStart = new ModeStart();
	protected UIButton m_pButtonHero;
	/// <summary>
	/// Arena index of the record to avenge, or -1 for a normal battle; Create resets it and
	/// SetArenaRevenge sets it.
	/// </summary>
	protected int m_iRevengeIndex = -1;

	public ArenaStartUI() : base() {
		
	}

	override public void Create () {
		base.Create ();

		UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
		for (int i= 0; i< pButtons.Length; ++i)
		{
			if (pButtons[i].name == "HeroButton")
			{
				m_pButtonHero = pButtons[i];
				SetNewIcon(m_pButtonHero.gameObject, "NewImg", JCNetworkManager.Instance.IsCheckHeroNew());
			}
		}

		m_iRevengeIndex = -1;
	}

	override public void OnClick (GameObject gs)
	{
		if (gs.name == "CloseButton")
		{
			CloseUI(true);
			return;
		}else if (gs.name == "StartButton")
		{
			// Starting needs at least one filled arena slot; if some slots are still empty, the
			// player must confirm through PopupNeedMoreUnit, which repeats the start steps below.
			if (JCNetworkManager.Instance.IsAllEmptyPlaySlot(EPlaySlotType.EPlaySlotType_Arena) == true)
			{
				UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("NeedOneParty"), ePopupType.ePopup_Basic, ePopupButtonType.eOK);
			} else
			{
				if (JCNetworkManager.Instance.IsEmptyPlaySlot(EPlaySlotType.EPlaySlotType_Arena) == true )
				{
					UIManager.Instance().OpenPopup(new PopupCallBack(PopupNeedMoreUnit), null, DataManager.Instance().GetGameText( "notenoughparty"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
				} else
				{
					// Party changes pending in ModeStart are sent before the battle request.
					if (m_pModeStart != null && m_pModeStart.m_bChangeUnit == true )
					{
						m_pModeStart.SendChangeSlot(null);
					}

					// A non-negative revenge index selects the revenge request keyed by that
					// index; otherwise a normal battle is requested by the opponent's nickname,
					// and both replies go to OnEnterArena.
					if( m_iRevengeIndex >= 0 )
						JCNetworkManager.Instance.SendArenaStartRevengeReq( new JCCallbackFunc(OnEnterArena), m_iRevengeIndex );
					else
						JCNetworkManager.Instance.SendArenaStartBattleReq( m_TargetData.m_NickName, new JCCallbackFunc(OnEnterArena));
				}
			}
		}else if (gs.name == "HeroButton")
		{
			LobbyScene pLobbyScene = SceneManager.Instance().GetScene(SceneType.EScene_Lobby) as LobbyScene;
			pLobbyScene.CreateUI(HSceneUI.HEROUI, 0, this);
		} else
		{
			m_pModeStart.OnClick(gs);
		}
	}

	override public bool CloseUI ()
	{
		CloseUI(true);
		return true;
	}

	override public bool Update ()
	{
		// The leader icon is redrawn whenever m_bRefresh is set, for example by SetActive(true).
		if (m_pModeStart.m_bRefresh == true )
		{
			RefreshLeaderSlot();
		}

		// The hero button is disabled while FormationUI is open and re-enabled once it closes.
		if (UIManager.Instance().GetUI("FormationUI") != null)
		{
			SetEnabled(m_pButtonHero, false, true);
		} else
		{
			SetEnabled(m_pButtonHero, true, true);
		}

		m_pModeStart.Update();

		return true;

	}

	/// <summary>
	/// Restores the top menu and removes this screen and any open FormationUI; bBack true then
	/// shows ArenaUI again, while false also removes ALLBG and ArenaUI.
	/// </summary>
	public void CloseUI(bool bBack)
	{
		AllBGUI pUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		if (pUI != null )
		{
			pUI.SetActiveTopMenu(true);
		}
		UIManager.Instance().RemoveUI("ArenaStartUI");
		if (UIManager.Instance().GetUI("FormationUI") != null)
		{
			UIManager.Instance().RemoveUI("FormationUI");
		}

		if (bBack == true)
		{
			ArenaUI pArenaUI = UIManager.Instance().GetUI("ArenaUI") as ArenaUI;
			if (pArenaUI != null)
			{
				pArenaUI.SetActive(true);
			}
		} else
		{
			UIManager.Instance().RemoveUI("ALLBG");
			UIManager.Instance().RemoveUI("ArenaUI");
		}
	}

	public void SetArenaRevenge( int iRevengeIndex )
	{
		m_iRevengeIndex = iRevengeIndex;
	}

	public void SetArenaUserInfo( ARENA_USER_DATA pData)
	{
		bool bScrollPlus = false;
		m_TargetData = pData;

		// A revenge setup turns on the scroll option passed to SetSlotType, which is why
		// SetArenaRevenge must run first.
		if (m_iRevengeIndex >= 0)
		{
			bScrollPlus = true;
		}

		// The leader icon is drawn from m_TargetData, so the opponent must be assigned before this
		// call.
		RefreshLeaderSlot ();

		JCNetworkManager.Instance.m_pArenaInfo.m_BattleUser = pData;
		
		m_pModeStart.Create(m_pParent, this);
		m_pModeStart.SetSlotType(EPlaySlotType.EPlaySlotType_Arena, bScrollPlus );

		AllBGUI pUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		if (pUI != null )
		{
			pUI.SetActiveTopMenu(false);
		}
		//랭킹
		Transform[] pTransforms = m_pParent.GetComponentsInChildren<Transform>(true);
		int iCount = 0;
		GameObject goPanel = null;
		// Only the first object named Panel is used; without one, the opponent labels stay
		// unfilled.
		for( iCount = 0; iCount < pTransforms.Length; ++iCount )
		{
			if( pTransforms[iCount].name == "Panel" )
			{
				goPanel = pTransforms[iCount].gameObject;
				break;
			}
		}

		//전투력 계산
		if( goPanel == null )
		{
			return;
		}
		
		UILabel[] pLabels = goPanel.GetComponentsInChildren<UILabel>(true);
		
		for (iCount = 0; iCount < pLabels.Length; ++iCount)
		{
			if (pLabels[iCount].name == "RankingLabel")
			{
				pLabels[iCount].text = pData.m_ArenaRank.ToString();
			}
			else if (pLabels[iCount].name == "PowerLabel")
			{
				int i = 0;
				int iPower = 0;
				// Power is summed over the first five defense slots, skipping those with TID 0, so
				// m_DefenseSlot must hold at least five entries.
				for (i = 0; i < 5; ++i)
				{
					if( pData.m_DefenseSlot[i].m_TID == 0 )
						continue;
					iPower += DataManager.Instance().CalcPower(pData.m_DefenseSlot[i]);
				}
				pLabels[iCount].text = iPower.ToString();
			}
			else if (pLabels[iCount].name == "UserLabel")
			{
				pLabels[iCount].text = "LV." + pData.m_UserLevel + " " + pData.m_NickName ;
			}else if (pLabels[iCount].name == "RecordLabel")
			{
				pLabels[iCount].text = pData.m_WinCount + DataManager.Instance().GetGameText("Win") + " " + pData.m_LoseCount + DataManager.Instance().GetGameText("Lose");
			}
			
		}
	}

    public void RefreshLeaderSlot()
    {
        UITexture[] pTextures = m_pParent.GetComponentsInChildren<UITexture>(true);

        for (int i = 0; i < pTextures.Length; ++i)
        {
            if (pTextures[i].name == "LeaderItemCard")
            {
				pTextures[i].gameObject.SetActive(false);
				
				// Uses the same icon lookup as the record rows: iIconID times ten plus the costume
				// display index or 1, padded to four digits.
				CharacterData pCharData = DataManager.Instance().GetCharacterData(m_TargetData.m_LeaderSlot.m_TID);
                if (pCharData == null)
                {
                    continue;
                }

                int iResourceIndex = 1;
                if (m_TargetData.m_LeaderSlot.m_CostumeTID != 0)
                {
                    ItemCostumeData pCostumData = DataManager.Instance().GetItemCostumeData(m_TargetData.m_LeaderSlot.m_CostumeTID);
                    if (pCostumData != null)
                    {
                        iResourceIndex = pCostumData.iDisplayID;
                    }
                }
                UITextureInfo pTexInfo = UIManager.Instance().GetUITex("unit/icon_" + string.Format("{0:0000}", ((pCharData.iIconID * 10) + iResourceIndex)));
                if (pTexInfo != null)
                {
                    pTextures[i].SetCustomTexture(pTexInfo);
                    pTextures[i].gameObject.SetActive(true);
                }
            }
        }
    }

	/// <summary>
	/// Called by the not-enough-party popup; only OK proceeds, with the same change-slot and battle
	/// request steps as the start button.
	/// </summary>
	public void PopupNeedMoreUnit( bool bOK )
	{
		if (bOK == true )
		{
			if (m_pModeStart != null && m_pModeStart.m_bChangeUnit == true )
			{
				m_pModeStart.SendChangeSlot(null);
			}
			
			if( m_iRevengeIndex >= 0 )
				JCNetworkManager.Instance.SendArenaStartRevengeReq( new JCCallbackFunc(OnEnterArena), m_iRevengeIndex );
			else
				JCNetworkManager.Instance.SendArenaStartBattleReq( m_TargetData.m_NickName, new JCCallbackFunc(OnEnterArena));
		}
	}

	
	public void OnEnterArena(short sError)
	{
		// Any error aborts without changing scene; on success, the battle user and play slot type
		// are set before the loading map and scene change.
		if (sError != (short)PACKET_ERROR_CODE.eNONE)
		{
			return;
		}

		JCNetworkManager.Instance.m_pArenaInfo.m_BattleUser = m_TargetData;
		JCNetworkManager.Instance.m_PlayStageType = EPlaySlotType.EPlaySlotType_Arena;
        LoadingScene pScene = (LoadingScene)SceneManager.Instance().GetScene(SceneType.EScene_Loading);
        if (pScene != null)
		{
            pScene.SetMapString("Background_09");
        }
		
        SceneManager pSceneManager = SceneManager.Instance();
        if (pSceneManager != null)
            pSceneManager.ChangeScene(SceneType.EScene_Game);
	}
    
	override public void SetActive (bool bActive)
	{
		// Reactivation hides the top menu again, forces a leader icon refresh on the next Update
		// and re-checks the hero new-icon; deactivation only calls the base.
		if (bActive == true)
		{
			AllBGUI pUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
			if (pUI != null )
			{
				pUI.SetActiveTopMenu(false);
			}

			m_pModeStart.m_bRefresh = true;
			if (m_pButtonHero != null )
				SetNewIcon(m_pButtonHero.gameObject, "NewImg", JCNetworkManager.Instance.IsCheckHeroNew());
		}
		base.SetActive (bActive);
	}
}
