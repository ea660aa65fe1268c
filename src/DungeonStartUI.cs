/*
 * Drives the pre-battle screen for one dungeon entry. SetInfo binds a DungeonInfo and picks a play
 * slot type, and a ModeStart helper handles the party-slot controls. The Start button checks that
 * slot's party before asking the server to start either a normal or a daily dungeon. A successful
 * reply in OnEnterDungeon records the slot and stage and switches to the game scene. The shared
 * ALLBG top menu is hidden while this screen is shown; CloseUI restores it and reshows the dungeon
 * list screens.
 */
using UnityEngine;

public class DungeonStartUI : UIBase
{
	private DungeonInfo m_pDInfo;
	/// <summary>
	/// Slot type chosen in SetInfo; it is used for the party checks and stored as the play stage
	/// type on entry.
	/// </summary>
	private EPlaySlotType m_eSlot;
	private UIButton m_pButtonHero;
	private ModeStart m_pModeStart = new ModeStart();
	/// <summary>
	/// Selects the daily or the normal start request and slot range.
	/// </summary>
	private bool m_bDailyDungeon;
	public DungeonStartUI()
	{
	}
	public override void Create()
	{
		base.Create();
		UIButton[] componentsInChildren = this.m_pParent.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i].name == "HeroButton")
			{
				this.m_pButtonHero = componentsInChildren[i];
				// Stops at the first button named HeroButton; if there is none, the field stays
				// null and SetActive skips the icon refresh.
				this.SetNewIcon(this.m_pButtonHero.gameObject, "NewImg", JCNetworkManager.Instance.IsCheckHeroNew());
				break;
			}
		}
	}
	public void SetInfo(DungeonInfo pInfo, bool bDailyDungeon)
	{
		this.m_pDInfo = pInfo;
		this.m_pModeStart.Create(this.m_pParent, this);
		this.m_bDailyDungeon = bDailyDungeon;
		if (!this.m_bDailyDungeon)
		{
			// The slot is an offset from the range base by the group number, e.g. group 2 gives
			// EStage_System + 2. Daily dungeons use the EPartLimit_System range instead.
			this.m_eSlot = EPlaySlotType.EStage_System + pInfo.m_Group;
		}
		else
		{
			this.m_eSlot = EPlaySlotType.EPartLimit_System + pInfo.m_Group;
		}
		this.m_pModeStart.SetSlotType(this.m_eSlot, false);
		AllBGUI allBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		if (allBGUI != null)
		{
			allBGUI.SetActiveTopMenu(false);
		}
	}
	public override void OnClick(GameObject gs)
	{
		if (gs.name == "CloseButton")
		{
			this.CloseUI();
		}
		else
		{
			if (gs.name == "StartButton")
			{
				// There are three outcomes. No unit in any slot gives an OK-only popup. Some empty
				// slots ask for confirmation and continue in PopupNeedMoreUnit. A full party
				// starts at once.
				if (JCNetworkManager.Instance.IsAllEmptyPlaySlot(this.m_eSlot))
				{
					UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("NeedOneParty"), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
				}
				else
				{
					if (JCNetworkManager.Instance.IsEmptyPlaySlot(this.m_eSlot))
					{
						UIManager.Instance().OpenPopup(new PopupCallBack(this.PopupNeedMoreUnit), null, DataManager.Instance().GetGameText("notenoughparty"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0, string.Empty);
					}
					else
					{
						// Party changes flagged by ModeStart are sent ahead of the start request.
						if (this.m_pModeStart != null && this.m_pModeStart.m_bChangeUnit)
						{
							this.m_pModeStart.SendChangeSlot(null);
						}
						if (!this.m_bDailyDungeon)
						{
							JCNetworkManager.Instance.SendDungeonStartReq(this.m_pDInfo.m_Index, new JCCallbackFunc(this.OnEnterDungeon));
						}
						else
						{
							JCNetworkManager.Instance.SendDailyDungeonStartReq(this.m_pDInfo.m_Index, new JCCallbackFunc(this.OnEnterDungeon));
						}
					}
				}
				// Returning here keeps Start clicks from reaching the HeroButton check and
				// ModeStart.OnClick.
				return;
			}
			if (gs.name == "HeroButton")
			{
				// If the character info screen is open, CombineUI and LocationUI are removed and
				// the screen is hidden before the lobby scene creates the hero screen.
				CharacterInfoUI characterInfoUI = UIManager.Instance().GetUI("CharacterInfoUI") as CharacterInfoUI;
				if (characterInfoUI != null)
				{
					CombineUI combineUI = UIManager.Instance().GetUI("CombineUI") as CombineUI;
					if (combineUI != null)
					{
						UIManager.Instance().RemoveUI("CombineUI");
					}
					LocationUI locationUI = UIManager.Instance().GetUI("LocationUI") as LocationUI;
					if (locationUI != null)
					{
						UIManager.Instance().RemoveUI("LocationUI");
					}
					characterInfoUI.SetActive(false);
				}
				LobbyScene lobbyScene = SceneManager.Instance().GetScene(SceneType.EScene_Lobby) as LobbyScene;
				lobbyScene.CreateUI(HSceneUI.HEROUI, 0, this);
			}
			else
			{
				// Any other button is passed on to ModeStart.
				this.m_pModeStart.OnClick(gs);
			}
		}
	}
	public override bool Update()
	{
		this.m_pModeStart.Update();
		// This is re-evaluated every frame, so the Hero button stays disabled while a FormationUI
		// is open.
		if (UIManager.Instance().GetUI("FormationUI") != null)
		{
			this.SetEnabled(this.m_pButtonHero, false, true);
		}
		else
		{
			this.SetEnabled(this.m_pButtonHero, true, true);
		}
		return true;
	}
	public override bool CloseUI()
	{
		AllBGUI allBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		if (allBGUI != null)
		{
			allBGUI.SetActiveTopMenu(true);
		}
		UIManager.Instance().RemoveUI("DungeonStartUI");
		if (UIManager.Instance().GetUI("FormationUI") != null)
		{
			UIManager.Instance().RemoveUI("FormationUI");
		}
		DungeonUI dungeonUI = UIManager.Instance().GetUI("DungeonUI") as DungeonUI;
		if (dungeonUI != null)
		{
			dungeonUI.SetActive(true);
		}
		DailyDungeonUI dailyDungeonUI = UIManager.Instance().GetUI("DailyDungeonUI") as DailyDungeonUI;
		if (dailyDungeonUI != null)
		{
			dailyDungeonUI.SetActive(true);
		}
		return true;
	}
	/// <summary>
	/// Callback for the not-enough-party popup. Cancel does nothing; OK repeats the start path of
	/// OnClick.
	/// </summary>
	public void PopupNeedMoreUnit(bool bOK)
	{
		if (!bOK)
		{
			return;
		}
		if (this.m_pModeStart != null && this.m_pModeStart.m_bChangeUnit)
		{
			this.m_pModeStart.SendChangeSlot(null);
		}
		if (!this.m_bDailyDungeon)
		{
			JCNetworkManager.Instance.SendDungeonStartReq(this.m_pDInfo.m_Index, new JCCallbackFunc(this.OnEnterDungeon));
		}
		else
		{
			JCNetworkManager.Instance.SendDailyDungeonStartReq(this.m_pDInfo.m_Index, new JCCallbackFunc(this.OnEnterDungeon));
		}
	}
	public void OnEnterDungeon(short sError)
	{
		// Any nonzero error code leaves the screen as it is.
		if (sError != 0)
		{
			return;
		}
		// The slot type and stage index are stored on the network manager before the scene change.
		JCNetworkManager.Instance.m_PlayStageType = this.m_eSlot;
		JCNetworkManager.Instance.SetSelStage(this.m_pDInfo.m_Index);
		LoadingScene loadingScene = (LoadingScene)SceneManager.Instance().GetScene(SceneType.EScene_Loading);
		if (loadingScene != null && this.m_pDInfo != null)
		{
			loadingScene.SetMapString(this.m_pDInfo.m_MapName);
		}
		SceneManager sceneManager = SceneManager.Instance();
		if (sceneManager != null)
		{
			sceneManager.ChangeScene(SceneType.EScene_Game);
		}
	}
	public override void SetActive(bool bActive)
	{
		if (bActive)
		{
			AllBGUI allBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
			if (allBGUI != null)
			{
				allBGUI.SetActiveTopMenu(false);
			}
			// Showing the screen again flags ModeStart to refresh and re-reads the new-icon state
			// for the Hero button.
			this.m_pModeStart.m_bRefresh = true;
			if (this.m_pButtonHero != null)
			{
				this.SetNewIcon(this.m_pButtonHero.gameObject, "NewImg", JCNetworkManager.Instance.IsCheckHeroNew());
			}
		}
		base.SetActive(bActive);
	}
}
