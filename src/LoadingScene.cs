/*
 * Runs a scene transition behind a loading screen and preloads the models, effects, sounds and
 * icons the next scene needs. LoadingStart records the target scene and builds the loading UI.
 * That UI's callback, OnLoadingUI, turns on the per-frame Update. Showing the UI through
 * SetActiveLoadingUI starts the level load. Once the level is loaded, SettingLoadModel collects
 * models through the PreLoadModel overloads and ProcPreModel prepares them. Update shows 0-50%
 * from the level load and 50-100% from GetLoadPercent, then builds the models in
 * ProcGeneratePreModel and sets m_bLoadingSuccess, which IsLoadingSuccess reports.
 * RemoveUnusedData reruns the preload for the stage party after a battle so that unused assets can
 * be released.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingScene : SceneBase
{
	/// <summary>
	/// Values stored per display ID in a prepared model's iAnis list. Any value other than iAniNone
	/// makes ProcPreModel prepare default animation for that display ID. ProcGeneratePreModel
	/// passes the last nonzero value to GenerateBasicModel.
	/// </summary>
	public static int iAniNone = 0;
	public static int iAniBasic = 1;
	public static int iAniBattle = 2;
	/// <summary>
	/// Target scene of the current load. It selects the branch in Update, SettingLoadModel,
	/// PreLoadModel and SetActiveLoadingUI.
	/// </summary>
	protected SceneType m_eChangeScene;
	/// <summary>
	/// Once true, Update does nothing more. LoadingStart resets it for each new load.
	/// </summary>
	protected bool m_bLoadingSuccess;
	/// <summary>
	/// Reset to 0 by LoadingStart and read only in the login branch of Update, so that branch calls
	/// CreateSceneUI whenever the value is still 0.
	/// </summary>
	protected int m_iLoadingStep;
	/// <summary>
	/// Map name passed to GameLoop by SetActiveLoadingUI. SetMapString stores it lowercased, or
	/// null for empty input.
	/// </summary>
	protected string m_GameMapStr;

	protected AsyncOperation m_LoadAsyncOperation;
	/// <summary>
	/// One entry per character resource file name. Each entry holds parallel lists of display IDs
	/// and animation values. ClearPremodels empties it.
	/// </summary>
	protected Dictionary< string, PrepareLoadingModels > m_PrepareModels = new Dictionary<string, PrepareLoadingModels>();
	/// <summary>
	/// Characters whose skill effects ProcPreModel queues when the target is the game scene.
	/// </summary>
	protected List< CharacterData > m_PrepareSkillCharacter = new List< CharacterData >();
	/// <summary>
	/// Set to false when SetActiveLoadingUI starts a level load. Update sets it to true after
	/// running SettingLoadModel, so the preload runs once per load and not every frame.
	/// </summary>
	protected bool m_bDoneLevel;
	/// <summary>
	/// Highest load fraction seen so far. Keeping the maximum stops the label from moving backwards
	/// when GetLoadPercent dips. SettingLoadModel resets it to 0.
	/// </summary>
	protected float m_fBeinPercent;

	/// <summary>
	/// Target of the previous load, copied in LoadingStart before m_eChangeScene is overwritten.
	/// SetActiveLoadingUI uses it to decide whether a lobby load must reload the level.
	/// </summary>
	private SceneType m_eBeginScene;

	public SceneBase m_pLoadScene;

	/// <summary>
	/// Random background chosen in CreateLoadingUI; it is not assigned for a login target. The
	/// loading UI is activated only once its m_pUITex is non-null.
	/// </summary>
	private UITextureInfo m_pBGTex;

	/// <summary>
	/// Effect names gathered without duplicates by AddEffectList. In the game branch,
	/// SettingLoadModel hands them to AssetManager and then clears the list.
	/// </summary>
	protected List< string > m_EffectLoadList = new List< string >();
	/// <summary>
	/// Set when a game-scene load completes. RemoveUnusedData acts only while it is set, and clears
	/// it.
	/// </summary>
	public bool m_bBeforeGameScene;
	/// <summary>
	/// Gate for Update. OnLoadingUI sets it when the loading UI is created, and SceneEnd clears it.
	/// </summary>
	public bool m_bUpdate;

	public override void	Create()
	{
		m_eNowScene	= SceneType.EScene_Loading;
	}

	/// <summary>
	/// Polled every frame. It first waits until the loading UI exists, is shown and GameLoop has
	/// finished its asset data step, then advances the load for the target scene.
	/// </summary>
	public override void Update()
	{// 씬 전환중
		if(m_bUpdate == false || m_bLoadingSuccess == true)
			return;

		UIManager pUIManager = UIManager.Instance();
		LoadingUI pLoadingUI = null;
		if(pUIManager != null)
			pLoadingUI = pUIManager.GetUI("LoadingUI") as LoadingUI;

		// Both the UI and the target scene object are required; LoadingStart fills m_pLoadScene
		// from SceneManager.
		if(pLoadingUI == null || m_pLoadScene == null) return;

		// For non-login targets, nothing proceeds until the loading UI is active. It is activated
		// only once the background texture exists, and activating it through SetActiveLoadingUI is
		// what starts the level load. Until then, the background is reapplied each frame.
		if(m_eChangeScene != SceneType.EScene_Login && pLoadingUI.GetActive() == false)
		{
			if(m_pBGTex.m_pUITex != null){
				SetActiveLoadingUI(pLoadingUI);
			}
			
			pLoadingUI.SetBGTexture(m_pBGTex);
			return;
		}
		
		// A login target never shows the loading UI, so the previous scene's 2D effects and UI are
		// torn down here instead.
		if(m_eChangeScene == SceneType.EScene_Login)
		{
			UIManager.Instance().DestroyAll2DEffect();	
			SceneManager.Instance().DestroyBeginSceneUI();	
		}

		GameLoop pGameLoop = GameLoop.Instance();
		if(pGameLoop == null || pGameLoop.m_bLoadAssetDataProc == false)
			return;

		UIManager.Instance().SetUIInteractiveEnable(true, true);
		switch (m_eChangeScene)
		{
		case SceneType.EScene_Game:
			// Progress is split into two halves. For example, a level load at 0.6 shows 30, and a
			// model load fraction of 0.5 afterwards shows 50 + 25 = 75.
			if(pGameLoop.m_AsyncOperation == null || pGameLoop.m_AsyncOperation.isDone == true)
			{
				// The first frame after the level finishes starts the model preload and builds the
				// target scene's UI.
				if( m_bDoneLevel == false )
				{
					SettingLoadModel();
					m_bDoneLevel = true;
					m_pLoadScene.CreateSceneUI();
				}

				float fPercent = GetLoadPercent();
				if( fPercent > m_fBeinPercent )
					m_fBeinPercent = fPercent;

				if(pLoadingUI != null){
					pLoadingUI.SetLabelText(50 + (int)(m_fBeinPercent * 50.0f));
					if( m_fBeinPercent >= 1.0f )
					{
						pLoadingUI.SetLabelText(100);

						// Reaching 100% is not enough: the target scene's UI must also report
						// loaded before models are generated and the load is marked done.
						if( m_pLoadScene.IsLoadSceneUI() )
						{
							EffectManager.Instance().DeleteEffectNoneUse();
							SoundManager.Instance().ReleaseSoundNoneUse();

							// 다양한 로딩 안되서 꺠지는 버그 수정위해 강제 Unload.
							// 요놈 주의 필수!!!!! 타 개체에서 리소스 파일 핸들을 갖고 있으면 안됨
							Resources.UnloadUnusedAssets();

							ProcGeneratePreModel();
							m_bLoadingSuccess = true;
							// Lets the next RemoveUnusedData call release what this battle load
							// brought in.
							m_bBeforeGameScene = true;
						}
					}
				}
			}
			else if(pLoadingUI != null && pGameLoop.m_AsyncOperation != null)
				pLoadingUI.SetLabelText((int)(pGameLoop.m_AsyncOperation.progress * 50.0f));
			break;

		case SceneType.EScene_Login:
			// The login target needs no asset loading and completes in a single frame.
			if( m_iLoadingStep == 0 )
				m_pLoadScene.CreateSceneUI();

			m_bLoadingSuccess = true;
			break;

		case SceneType.EScene_Lobby:
			// Same two-half progress as the game branch. It skips the effect, sound and resource
			// cleanup and does not set m_bBeforeGameScene.
			if(pGameLoop.m_AsyncOperation == null || pGameLoop.m_AsyncOperation.isDone == true)
			{
				if( m_bDoneLevel == false )
				{
					SettingLoadModel();
					m_bDoneLevel = true;
					m_pLoadScene.CreateSceneUI();
				}

				if(m_bDoneLevel)
				{
					float fPercent = GetLoadPercent();
					if( fPercent > m_fBeinPercent )
						m_fBeinPercent = fPercent;

					if(pLoadingUI != null){
						pLoadingUI.SetLabelText(50 + (int)(m_fBeinPercent * 50.0f));
						if( m_fBeinPercent >= 1.0f )
						{
							pLoadingUI.SetLabelText(100);
							if( m_pLoadScene.IsLoadSceneUI() )
							{
								ProcGeneratePreModel();
								m_bLoadingSuccess = true;
							}
						}
					}
				}
			}
			else if(pLoadingUI != null && pGameLoop.m_AsyncOperation != null)
				pLoadingUI.SetLabelText((int)(pGameLoop.m_AsyncOperation.progress * 50.0f));	
			break;
		}
		
		return;
	}
	
	/// <summary>
	/// Each call that finds the load complete reapplies DataManager's stored frame value, after
	/// SettingLoadModel set Application.targetFrameRate to -1, and asks GameLoop to remove the
	/// scene asset.
	/// </summary>
	public bool	IsLoadingSuccess()
	{
		if(m_bLoadingSuccess == true)
		{
			DataManager.Instance().SetFrame(DataManager.Instance().m_iFrame);

			if(GameLoop.Instance() != null)
			{
				GameLoop.Instance().RemoveSceneAsset();
			}
		}
		return m_bLoadingSuccess;
	}
	public void LoadingStart(SceneType eChangeScene)
	{
		// Order matters: the old target must be saved as the begin scene before it is replaced.
		m_eBeginScene = m_eChangeScene;
		m_eChangeScene = eChangeScene; // 이 라인 밑으로 Loop의 SceneType은 final 상태가 아닌 상태로 Scene의 UI를 불러오는 코드가 들어오면 안된다.
		m_bLoadingSuccess = false;


		m_iLoadingStep = 0;

		m_pLoadScene = SceneManager.Instance().GetScene(eChangeScene);

		// If a LoadingUI already exists, CreateLoadingUI returns early and keeps the current
		// background.
		CreateLoadingUI();

		if(SoundManager.Instance() != null)
		{
			SoundManager.Instance().StopAllEffect();
		}
	}
	
	/// <summary>
	/// Clears the load flags of models, effects, sounds and UI textures, then flags everything the
	/// target scene needs. Only lobby and game targets get past the reset. The gathered models are
	/// prepared in ProcPreModel, and for the game target the effect list is handed to AssetManager.
	/// </summary>
	public void SettingLoadModel()
	{
		Application.targetFrameRate = -1;
		ClearPremodels();
		UIManager.Instance().DestroyAll2DEffect();
		SoundManager.Instance().SetLoadFlagAllDisable();
		UIManager.Instance().ClearPieceTexture();
		EffectManager.Instance().SetLoadFlagAllDisable();
		UIManager.Instance().Remove2DEffectDatas();
		

		JCNetworkManager pNetworkManager = JCNetworkManager.Instance;
		// Stays Stage for a lobby target, so the party preload below uses the stage slots there.
		EPlaySlotType ePlayType = EPlaySlotType.EPlaySlotType_Stage;
		//임시로직... 준비로딩도 너무 잦은 이팩트 로딩은 문제가 있을수있으니 이팩트 프리리드는 전투씬만 하도록...
		if( m_eChangeScene != SceneType.EScene_Lobby && m_eChangeScene != SceneType.EScene_Game ) return;
		int i=0;
		CharacterData pChDat = null;
				
		if(m_eChangeScene == SceneType.EScene_Game )
		{//전투 씬에 관한 처리
			// Paired with DeleteModelCountZero at the end of the game branch; models that no
			// preload touches in between can then be removed.
			ModelManager.Instance().SetModelCountZero();
			ePlayType = JCNetworkManager.Instance.m_PlayStageType;
			List< SPAWN_DATA > SpawnData = null;
			// Each play type supplies either a spawn list, loaded below, or explicit slots loaded
			// directly. A stage whose type matches none of the three selections gets no spawn
			// list.
			if( ePlayType == EPlaySlotType.EPlaySlotType_Stage )
			{
				StageInfo pStageInfo = null;
				if(pNetworkManager.m_eStagePlayType == eSelStageType.MainStage)
				{
					pStageInfo = DataManager.Instance().GetStageInfo(pNetworkManager.GetSelStage());
				}
				else if(pNetworkManager.m_eStagePlayType == eSelStageType.MineStage)
				{
					pStageInfo = DataManager.Instance().GetMineStageInfo(pNetworkManager.GetSelStage());
				}
				else if(pNetworkManager.m_eStagePlayType == eSelStageType.EventStage)
				{
					pStageInfo = DataManager.Instance().GetEventStageInfo(pNetworkManager.GetSelStage());
				}

				if(pStageInfo != null)
				{
					SpawnData = pStageInfo.m_SpawnList;
					LoadSkillEffect(pStageInfo.m_PhaseEndSkill);
				}
			}
			else if( DataManager.Instance().IsRaidType(ePlayType) == true )
			{
				RaidInfo pRaidIfno = DataManager.Instance().GetRaidInfo(pNetworkManager.GetSelStage());
				if(pRaidIfno != null)
					SpawnData = pRaidIfno.m_SpawnList;
			}
			else if( DataManager.Instance().IsDungeonType(ePlayType) == true )
			{
				DungeonInfo pDungeonDat = DataManager.Instance().GetDungeonInfo(JCNetworkManager.Instance.GetSelStage());
				if(pDungeonDat != null)
				{
					SpawnData = pDungeonDat.m_SpawnList;
					LoadSkillEffect(pDungeonDat.m_PhaseEndSkill);
				}
			}
			else if (DataManager.Instance().IsDailyDungeonType(ePlayType) == true)
			{
				DungeonInfo dungeonDat = DataManager.Instance().GetDailyDungeonInfo(JCNetworkManager.Instance.GetSelStage());
				if (dungeonDat != null)
				{
					SpawnData = dungeonDat.m_SpawnList;
					LoadSkillEffect(dungeonDat.m_PhaseEndSkill);
				}
			}
			else if( ePlayType == EPlaySlotType.EPlaySlotType_Conquest )
			{
				int ConquestTID = JCNetworkManager.Instance.m_ConquestData.m_ConquestTID;
				ConquestInfo pConquestInfo = DataManager.Instance().GetConquestInfo(ConquestTID);
				if(pConquestInfo != null)
					SpawnData = pConquestInfo.m_SpawnList;
			}
			else if( ePlayType == EPlaySlotType.EPlaySlotType_ConquestRaid )
			{
				ConquestRaidInfo pConquestRaidInfo = DataManager.Instance().GetConquestRaidInfo(1);
				if(pConquestRaidInfo != null)
					SpawnData = pConquestRaidInfo.m_SpawnList;
			}
			else if( ePlayType == EPlaySlotType.EPlaySlotType_Arena )
			{
				// Arena: five opponent defense slots with battle animation, skipping empty TIDs,
				// plus the opponent's leader and the player's leader with no animation.
				for(i=0; i<5; ++i)
				{
					if( JCNetworkManager.Instance.m_pArenaInfo.m_BattleUser.m_DefenseSlot[i].m_TID == 0 ) continue;
					PreLoadModel( JCNetworkManager.Instance.m_pArenaInfo.m_BattleUser.m_DefenseSlot[i].m_TID, JCNetworkManager.Instance.m_pArenaInfo.m_BattleUser.m_DefenseSlot[i].m_CostumeTID,iAniBattle );
				}
				if( JCNetworkManager.Instance.m_pArenaInfo.m_BattleUser.m_LeaderSlot.m_TID != 0 )
				{
					PreLoadModel( JCNetworkManager.Instance.m_pArenaInfo.m_BattleUser.m_LeaderSlot.m_TID, JCNetworkManager.Instance.m_pArenaInfo.m_BattleUser.m_LeaderSlot.m_CostumeTID, iAniNone );
				}
				JCItemCharacter pNet = pNetworkManager.FindSlotCharacter( EPlaySlotType.EPlaySlotType_Leader, 0);
				if(pNet != null)
				{
					PreLoadModel(pNet,iAniNone);
				}
			}
			else if( ePlayType == EPlaySlotType.EPlaySlotType_WorldArena )
			{
				// World arena uses six opponent slots and also preloads a fixed character entry
				// with display ID 1.
				for(i=0; i<6; ++i)
				{
					if( JCNetworkManager.Instance.m_pWorldArenaInfo.m_BattleUser.m_ArenaSlot[i].m_TID == 0 ) continue;
					PreLoadModel( JCNetworkManager.Instance.m_pWorldArenaInfo.m_BattleUser.m_ArenaSlot[i].m_TID, JCNetworkManager.Instance.m_pWorldArenaInfo.m_BattleUser.m_ArenaSlot[i].m_CostumeTID, iAniBattle);
				}
				if( JCNetworkManager.Instance.m_pWorldArenaInfo.m_BattleUser.m_LeaderSlot.m_TID != 0 )
				{
					PreLoadModel( JCNetworkManager.Instance.m_pWorldArenaInfo.m_BattleUser.m_LeaderSlot.m_TID, JCNetworkManager.Instance.m_pWorldArenaInfo.m_BattleUser.m_LeaderSlot.m_CostumeTID,iAniNone);
				}
				JCItemCharacter pNet = pNetworkManager.FindSlotCharacter( EPlaySlotType.EPlaySlotType_Leader, 0);
				if(pNet != null)
				{
					PreLoadModel(pNet, iAniNone);
				}
				PreLoadModel(DataManager.Instance().GetCharacterData(1985), iAniBasic, 1);
			}
			else if( DataManager.Instance().IsGuildWarType(ePlayType) == true )
			{
				// My team slots come from GuildWar1 or the other set. The enemy set is chosen by
				// whether the selected stage is 0. Both arrays are indexed 0-4 below.
				DB_CHARACTER_DATA[] pMyPlayer = null;
				DB_CHARACTER_DATA[] pEnermyPlayer = null;
				
				if( ePlayType == EPlaySlotType.EPlaySlotType_GuildWar1 )
				{
					pMyPlayer = JCNetworkManager.Instance.m_GuildWarPlayerData.m_MyTeamSlot1;
				}
				else
				{
					pMyPlayer = JCNetworkManager.Instance.m_GuildWarPlayerData.m_MyTeamSlot2;
				}			
				
				if( JCNetworkManager.Instance.GetSelStage() == 0 )
				{
					pEnermyPlayer = JCNetworkManager.Instance.m_GuildWarPlayerData.m_EnermySlot1;
				}
				else
				{
					pEnermyPlayer = JCNetworkManager.Instance.m_GuildWarPlayerData.m_EnermySlot2;
				}
				
				
				for(i=0; i<5; ++i)
				{
					if( pMyPlayer[i].m_TID != 0 )
					{						
						PreLoadModel( pMyPlayer[i].m_TID, pMyPlayer[i].m_CostumeTID, iAniBattle );
					}
					if( pEnermyPlayer[i].m_TID != 0 )
					{					
						PreLoadModel( pEnermyPlayer[i].m_TID, pEnermyPlayer[i].m_CostumeTID, iAniBattle );
					}
				}
				
				if( JCNetworkManager.Instance.m_GuildWarPlayerData.m_LeaderTID != 0 )
				{
					PreLoadModel( JCNetworkManager.Instance.m_GuildWarPlayerData.m_LeaderTID, JCNetworkManager.Instance.m_GuildWarPlayerData.m_LeaderCostumeTID, iAniNone );
				}
				
				JCItemCharacter pNet = pNetworkManager.FindSlotCharacter( EPlaySlotType.EPlaySlotType_Leader, 0);
				if(pNet != null)
				{
					PreLoadModel(pNet, iAniNone);
				}
				// Display ID 0 means the character's own display ID. An animation value of 0
				// equals iAniNone.
				PreLoadModel(DataManager.Instance().GetCharacterData(1995), 0, 1);				
			}			
			else if( ePlayType == EPlaySlotType.EPlaySlotType_Tutorial )
			{
				TutorialStageIfno pTutoInfo =  DataManager.Instance().GetTutorialStageInfo(pNetworkManager.GetSelStage());
				if(pTutoInfo != null)
				{
					SpawnData = pTutoInfo.m_SpawnList;
					LoadSkillEffect(pTutoInfo.m_PhaseEndSkill);
				}
			}
			else if( DataManager.Instance().IsExploreType(ePlayType) == true )
			{
				// Enemy search preloads the five defense slots and the friend help slot without
				// checking for TID 0. The int overload returns false when no character data is
				// found.
				if( JCNetworkManager.Instance.m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchEnemy )
				{
					for(i=0; i<5; ++i)
					{
						PreLoadModel(JCNetworkManager.Instance.m_pExploreSearchData.m_DefenseSlot[i].m_TID,
						             JCNetworkManager.Instance.m_pExploreSearchData.m_DefenseSlot[i].m_CostumeTID,
						             iAniBattle );
					}
					PreLoadModel(JCNetworkManager.Instance.m_pExploreSearchData.m_FriendHelpSlot.m_TID,
					             JCNetworkManager.Instance.m_pExploreSearchData.m_FriendHelpSlot.m_CostumeTID,
					             iAniBattle);
				}
				else if( JCNetworkManager.Instance.m_pExploreSearchData.eNowSeach == ExploreSearchData.eSearchType.SearchPirate )
				{
					ExploreEnemyInfo pPrateInfo = DataManager.Instance().GetExploreEnemyInfo(JCNetworkManager.Instance.m_pExploreSearchData.m_PirateIndex);
					if(pPrateInfo != null )
						SpawnData = pPrateInfo.m_SpawnList;
				}
				
				// Scans five ships, skipping states 0 and 1. The first ship whose slot type
				// matches the play type preloads its helper friend's leader, then the scan stops.
				for(i=0; i<5; ++i)
				{
					MyShipData pShipData = JCNetworkManager.Instance.m_pExploreMyData.m_ExploreShipDesc[i];
					if( pShipData != null )
					{
						if(pShipData.m_ShipState == 1 || pShipData.m_ShipState == 0) continue;
					
						if( pShipData.m_PlaySlotType == (short)ePlayType )
						{
							JCFriend pFriend = JCNetworkManager.Instance.m_FriendManager.GetMyFriendByIndex(pShipData.m_HelpAccountUID);
							if( pFriend != null )
							{
								PreLoadModel(pFriend.m_LeaderSlot, iAniBattle);
							}
							break;
						}
					}
				}
			}
			
			
			if( SpawnData != null )
			{
				//예외!!! 컨퀘레이드의 경우  11.03 현재 도감의 기능이 첩보로 통일되었으니... 지금 바로 나가는 모든 스폰을 로딩하도록 수정(추후 누락되는 모델은 예외처리후 추가로딩하도록..)
				{
					// Each spawn entry uses its own display ID with battle animation. A spawn
					// entry whose TID has no character data is skipped.
					for( i=0; i<SpawnData.Count; ++i )
					{
						pChDat = DataManager.Instance().GetCharacterData(SpawnData[i].m_ItemTID);
						if(pChDat != null )
						{
							PreLoadModel(pChDat, SpawnData[i].m_ItemDisplayID , iAniBattle);
						}
					}
				}
			}

			// A nonzero friend account means a helper joins the battle, so that friend's leader
			// slot is preloaded.
			if( JCNetworkManager.Instance.m_FriendAccountUID != 0 )
			{
				foreach(JCFriend pFriend in JCNetworkManager.Instance.m_FriendManager.m_MyFriends.Values)
				{
					if( pFriend.m_FriendAccountUID == JCNetworkManager.Instance.m_FriendAccountUID )
					{
						PreLoadModel(pFriend.m_LeaderSlot, iAniBattle);
						break;
					}
				}
			}
			
            if(Eff_TreasureBox_Manager.Instance() != null)
            {
                Eff_TreasureBox_Manager.Instance().LoadRewardEff();
            }
		}
		else if( m_eChangeScene == SceneType.EScene_Lobby )
		{// 로비 씬에 관한 처리
			PreLoadModel(DataManager.Instance().GetCharacterData(1995), 0,1);
		}
		// Tutorial and guild war skip the player's own party. Otherwise, for example, a lobby
		// target loads the stage slots with iAniBasic, and a conquest raid battle loads the
		// conquest slots with iAniBattle.
		if( ePlayType != EPlaySlotType.EPlaySlotType_Tutorial && DataManager.Instance().IsGuildWarType(ePlayType) == false )
		{
			int iAni = iAniBasic;
			if( m_eChangeScene == SceneType.EScene_Game )
				iAni = iAniBattle;

			EPlaySlotType ePlay = ePlayType;
			if(ePlay == EPlaySlotType.EPlaySlotType_ConquestRaid)
				ePlay = EPlaySlotType.EPlaySlotType_Conquest;
			int iSlotCount = JCNetworkManager.Instance.GetSlotCount(ePlay);
			for(i=0; i<iSlotCount; ++i)
			{
				JCItemCharacter pNet = pNetworkManager.FindSlotCharacter(ePlay, i);
				if( pNet != null ) PreLoadModel(pNet,iAni);
			}
		}
		// Runs after all PreLoadModel calls, because it walks the complete m_PrepareModels set.
		ProcPreModel();

		m_fBeinPercent = 0.0f;
		if( m_eChangeScene == SceneType.EScene_Game )
		{
			// Walks 100 reward entries and requests icons only for nonzero IDs that have item
			// data.
			for(i=0; i<100; ++i)
			{
				if(JCNetworkManager.Instance.m_iRewardItemID[i] == 0 ) continue;
				ItemBase pItemBase = DataManager.Instance().GetItemData(JCNetworkManager.Instance.m_iRewardItemID[i]);
				if(pItemBase == null) continue;				
				UIManager.Instance().GetUITex(pItemBase.GetIconFileName(false, true, 1));
			}
		}

		if( m_eChangeScene == SceneType.EScene_Game )
		{
			UIManager.Instance().RemoveTextureAsset("stage");
			UIManager.Instance().RemoveTextureAsset("chapter");
			UIManager.Instance().PreLoad2DEffect("FxSkillActive2");
			UIManager.Instance().PreLoad2DEffect("FxSkillActive1");
			UIManager.Instance().PreLoad2DEffect("FxSkillActive3");
			UIManager.Instance().PreLoad2DEffect("FxAutoSkillLock");
			UIManager.Instance().PreLoad2DEffect("Fx2X");
			UIManager.Instance().PreLoad2DEffect("FxAutoSkill");
			UIManager.Instance().PreLoad2DEffect("FxPhase");			

			UIManager.Instance().PreLoad2DEffect("FxSkillReserved"); //예약된 스킬 이펙트
			
			AddEffectList( "SKILL_DIRECTION_RING" );
			AddEffectList( "SKILL_DIRECTION_PLANE" );
			AddEffectList( "USE_ALLRANGE_SKILL" );
			AddEffectList( "USE_SKILL_T" );
			AddEffectList( "USE_SKILL" );
			AddEffectList( "SKILL_DIRECTION_ARROW" );
			AddEffectList( "USE_TARGET_ARROW" );
			
			AddEffectList( "TREASUREBOX" );
			AddEffectList( "10GOLD" );
			AddEffectList( "50GOLD" );
			AddEffectList( "5000GOLD" );
			AddEffectList( "20000GOLD" );
			AddEffectList( "50000GOLD" );
			AddEffectList( "50000GOLD_LIGHT" );
			AddEffectList( "GOLD_BOOM" );

			// Runs only after every model above has been counted. The effect list is handed over
			// and then cleared so the next load starts empty.
			ModelManager.Instance().DeleteModelCountZero();
			AssetManager.Instance().AddEffectLoad(m_EffectLoadList);
			m_EffectLoadList.Clear();

			MonoBehaviour.print("End SettingLoadModel");
		}
	}

	/// <summary>
	/// For each prepared model, prepares data for every display ID and the basic animation. It then
	/// loads animation data in the background unless the target is the game scene and an entry has
	/// a non-none animation; the two named files always load in the background. Default animation
	/// is prepared per display ID that needs it. For the game target, it queues the effects of
	/// eight skill slots per collected character.
	/// </summary>
	private void ProcPreModel()
	{// 필요한 모델, 준비된 작업까지만 수행
		bool bBackGroundLoad = true;
		if( m_eChangeScene == SceneType.EScene_Game )
			bBackGroundLoad = false;
		int j = 0;
		foreach(PrepareLoadingModels pPrepareData in m_PrepareModels.Values)
		{
			if(pPrepareData == null || pPrepareData.pModelInfo == null) continue;
			bool bDefAni = false;
			for(j=0; j<pPrepareData.iDisplayIDs.Count; ++j)
			{
				pPrepareData.pModelInfo.PrepareLoadData(pPrepareData.iDisplayIDs[j]);
				if(pPrepareData.iAnis[j] != LoadingScene.iAniNone) bDefAni = true;
			}
			pPrepareData.pModelInfo.PrepareBasicAniLoad();
			if(bDefAni == true)
			{
				if( pPrepareData.pModelInfo.m_pStrFile == "npc0997" || pPrepareData.pModelInfo.m_pStrFile == "npc0992" )
					pPrepareData.pModelInfo.PrepareLoadAniData(true);
				else										   
					pPrepareData.pModelInfo.PrepareLoadAniData(bBackGroundLoad);
			}
			else						   
				pPrepareData.pModelInfo.PrepareLoadAniData(true);

			for(j=0; j<pPrepareData.iDisplayIDs.Count; ++j)
			{
				if(pPrepareData.iAnis[j] != LoadingScene.iAniNone) pPrepareData.pModelInfo.PrepareDataDefAni(pPrepareData.iDisplayIDs[j]);
			}
		}

		if( m_eChangeScene == SceneType.EScene_Game )
		{//전투씬의 경우 전투에서 사용하는 스킬 이팩트 로딩
			int i = 0;
			for( j=0; j<m_PrepareSkillCharacter.Count; ++j )
			{
				// Assumes aiSkillTID holds at least eight entries.
				for(i=0; i<8; ++i)
				{
					LoadSkillEffect(m_PrepareSkillCharacter[j].aiSkillTID[i]);
				}
			}	
		}			
	}

	/// <summary>
	/// Called once loading reaches 100%. It builds each prepared model's basic model from its biped
	/// load data, then clears the prepared sets so they do not carry into the next load.
	/// </summary>
	private void ProcGeneratePreModel()
	{// 필요한 모델, 준비된 작업까지만 수행
		if( m_PrepareModels.Count == 0 ) return;
		int j = 0;
		ModelManager pModelMangr = ModelManager.Instance();
		foreach( KeyValuePair<string, PrepareLoadingModels> it in m_PrepareModels)
		{
			PrepareLoadingModels pPrepareData = it.Value;

			if(pPrepareData == null || pPrepareData.pModelInfo == null) continue;
			ModelLoadData pLoadData = pModelMangr.GetModelData( pPrepareData.pModelInfo.GetBasicModel(), pPrepareData.pModelInfo.GetFolder(),
			                                                    eLoadType.eLoadBiped, false, pPrepareData.pModelInfo );
			if( pLoadData != null )
			{
				// Takes the last nonzero animation value; for example, iAnis [0, 2, 1] gives 1,
				// and all zeros give 0.
				int iAni = 0;

				for(j=0; j<pPrepareData.iAnis.Count; ++j)
				{
					if( pPrepareData.iAnis[j] != 0 ) iAni = pPrepareData.iAnis[j];
				}
				
				pPrepareData.pModelInfo.GenerateBasicModel(pLoadData.GetLinkObj(), iAni);

				if( m_eChangeScene == SceneType.EScene_Game )
				{
					// In battle, one draw object per display ID is created, cloned and released at
					// once, so the clone data exists before the scene needs it.
					for(j=0; j<pPrepareData.iDisplayIDs.Count; ++j)
					{
						GameModelDraw pModelDraw = new GameModelDraw();
						pModelDraw.SetLinkModelInfo(pPrepareData.pModelInfo);
						pModelDraw.SetLinkModelDisplayID(pPrepareData.iDisplayIDs[j]);
						pModelDraw.CreateModelByScript();
						pModelDraw.MakeCloneData();
						pModelDraw.Release();
					}
				}
			}
		}
		ClearPremodels();
	}

	/// <summary>
	/// Without a costume, or when the costume is not found, the display ID stays 1. The
	/// JCItemCharacter overload starts from 0 instead, which makes the CharacterData overload use
	/// the character's own display ID.
	/// </summary>
	private bool PreLoadModel( int iID, int iCostumeID, int iAniRefCount )
	{
		int iDisplayID = 1;		
		CharacterData pData = DataManager.Instance().GetCharacterData( iID );
		if(pData == null) return false;
		
		ItemCostumeData pCostumeData = null;
		if(iCostumeID != 0)
		{
			pCostumeData = DataManager.Instance().GetItemCostumeData( iCostumeID );
			if(pCostumeData != null ) iDisplayID = pCostumeData.iDisplayID;
		}
		
		return PreLoadModel( pData, iDisplayID, iAniRefCount );
	}

	/// <summary>
	/// pSlot is dereferenced without a null check.
	/// </summary>
	public bool PreLoadModel( DB_CHARACTER_DATA pSlot, int iAniRefCount )
	{
		return PreLoadModel(pSlot.m_TID, pSlot.m_CostumeTID, iAniRefCount);
	}

	/// <summary>
	/// Returns false for a null slot or an unknown TID. Without a found costume, display ID 0 falls
	/// through to the character's default.
	/// </summary>
	public bool PreLoadModel(JCItemCharacter pNet, int iAniRefCount)
	{
		if( pNet == null ) return false;
		CharacterData pData = DataManager.Instance().GetCharacterData(pNet.m_TID);
		if(pData == null) return false;

		int iDisplayID = 0;
		if(pNet.m_CostumeTID != 0)
		{
			ItemCostumeData pCostumeData = DataManager.Instance().GetItemCostumeData(pNet.m_CostumeTID);
			if(pCostumeData != null ) iDisplayID = pCostumeData.iDisplayID;
		}

		return PreLoadModel(pData, iDisplayID, iAniRefCount);
	}

	/// <summary>
	/// Registers a character's model file and display ID for preloading. It returns false when the
	/// character is null or its model file cannot be found.
	/// </summary>
	public bool PreLoadModel(CharacterData pChDat, int iDisplayID = 0, int iAniRefCount=1)
	{
		if(pChDat == null) return false;
		
		bool bFirst = true;
		int i=0;		
		// Only a game target with battle animation checks for an existing reference. Outside that
		// case the character is appended without the check.
		if(m_eChangeScene == SceneType.EScene_Game && iAniRefCount == iAniBattle)
		{
			for(i=0 ; i<m_PrepareSkillCharacter.Count; ++i)
			{
				if(m_PrepareSkillCharacter[i] == pChDat)//Dic에 있다고 리스트가 같이 있다는보장은 아님
				{
					bFirst = false;
					break;
				}
			}
		}

		if(bFirst == true) m_PrepareSkillCharacter.Add(pChDat);
		
		PrepareLoadingModels pPrepareData = null;
		// The first request for a resource file creates its entry. If ModelManager has no model,
		// it returns false with nothing added to m_PrepareModels, though the character is already
		// in m_PrepareSkillCharacter.
		if( m_PrepareModels.TryGetValue(pChDat.pResoureceFileName, out pPrepareData) == false )
		{
			ModelInfo pNInfo = ModelManager.Instance().GetModel(pChDat.pResoureceFileName);
			if(pNInfo == null) return false;
			pPrepareData = new PrepareLoadingModels();
			pPrepareData.pModelInfo = pNInfo;
			m_PrepareModels.Add(pChDat.pResoureceFileName, pPrepareData);
		}
		if(pPrepareData == null ) return false;
		if(iDisplayID == 0) iDisplayID = pChDat.iDisplayID;
		
		// A repeated display ID only upgrades iAniNone. For example, an entry stored with 0
		// becomes 2 when requested with iAniBattle, while an entry stored with 1 stays 1.
		for(i=0; i<pPrepareData.iDisplayIDs.Count; ++i)
		{
			if( pPrepareData.iDisplayIDs[i] == iDisplayID )
			{
				if( pPrepareData.iAnis[i] == iAniNone ) pPrepareData.iAnis[i] = iAniRefCount;
				return true;
			}
		}
		
		if( m_eChangeScene == SceneType.EScene_Game )
			UIManager.Instance().GetUITex(pChDat.GetIconFileName(false,false,iDisplayID));

		// Both lists grow together, so index j refers to the same entry in each.
		pPrepareData.iDisplayIDs.Add(iDisplayID);
		pPrepareData.iAnis.Add(iAniRefCount);
		return true;
	}
	/// <summary>
	/// Queues a skill's non-empty hit, projectile, target and buff effects. A summon skill preloads
	/// its summoned character and caches it on the skill data. Link skills are followed
	/// recursively.
	/// </summary>
	protected void LoadSkillEffect(int iEffectID)
	{
		SkillData pSkillDat = DataManager.Instance().GetSkillData(iEffectID);
		if(pSkillDat == null) return;
		
		EffectManager pEffectMngr = EffectManager.Instance();
		if(pEffectMngr == null) return;
		
		if( pSkillDat.pHitEffectName != null && pSkillDat.pHitEffectName.Length > 0 ) 
		{
			AddEffectList( pSkillDat.pHitEffectName );
		}
		if( pSkillDat.pProjectileName != null && pSkillDat.pProjectileName.Length > 0 ) 
		{
			AddEffectList( pSkillDat.pProjectileName );
		}
		if( pSkillDat.pTargetEffectName != null && pSkillDat.pTargetEffectName.Length > 0 ) 
		{
			AddEffectList( pSkillDat.pTargetEffectName );
		}
		if( pSkillDat.pBuffEffectName != null && pSkillDat.pBuffEffectName.Length > 0 ) 
		{
			AddEffectList( pSkillDat.pBuffEffectName );
		}

		if( pSkillDat.byAbnormalType == (int)eAbnormalType.Summon )
		{
			SummonCharacterData pSChar =  DataManager.Instance().GetSummonCharacterData((int)(pSkillDat.GetActionBaseParam(1)) );
			if(pSChar != null)
			{
				CharacterData pSummonChar = DataManager.Instance().GetCharacterData(pSChar.iTID);
				if(pSummonChar == null) MonoBehaviour.print("LoadSkillEffect() SummonModel Load fail = " + pSChar.iID);
				else
				{
					pSkillDat.pSummonChar = pSummonChar;
					pSkillDat.pSummonData = pSChar;
					PreLoadModel(pSummonChar, 0, 1);
				}
			}
		}
		if(pSkillDat.iLinkSkillTID != 0)
		{
			LoadSkillEffect(pSkillDat.iLinkSkillTID);
		}

		if(pSkillDat.GetHoldingTime(1) > 0)
		{
			// The icon ID is zero-padded to four digits; for example, 37 requests
			// "skill/icon_0037".
			UIManager.Instance().GetUITex("skill/icon_"+string.Format("{0:0000}", pSkillDat.iIconID));
		}
	}
	/// <summary>
	/// Ignores null or empty names and does a linear search so each name is queued once.
	/// </summary>
	protected void AddEffectList(string strEffect)
	{
		if( strEffect == null || strEffect.Length == 0 ) return;
		
		for(int i=0; i<m_EffectLoadList.Count; ++i)
		{
			if( m_EffectLoadList[i] == strEffect )
				return;
		}
		
		m_EffectLoadList.Add(strEffect);
	}

	/// <summary>
	/// Callback given to AddUI for LoadingUI. If the background is not ready, the UI stays hidden
	/// and Update activates it later. m_bUpdate is set in every case, so Update starts running.
	/// </summary>
	protected void OnLoadingUI(UIBase pUI, int iSel)
	{
		LoadingUI pLoadingUI = pUI as LoadingUI;

		if( pLoadingUI == null ) return;
		
		if(m_eChangeScene != SceneType.EScene_Login)
		{
			if(m_pBGTex.m_pUITex == null)
			{
				pLoadingUI.SetActive(false);
			}
			else
			{
				SetActiveLoadingUI(pLoadingUI);
			
				pLoadingUI.SetBGTexture(m_pBGTex);
			}
		}
		else
			pLoadingUI.SetActive(false);

		m_bUpdate = true;

	}

	/// <summary>
	/// Shows the loading UI and tears down the previous scene's effects and UI. A game target, or a
	/// lobby reached from game or login, then loads "empty" followed by the map.
	/// </summary>
	protected void SetActiveLoadingUI(LoadingUI pLoadingUI)
	{
		if(pLoadingUI == null) return;
		pLoadingUI.SetActive(true);
		{
			UIManager.Instance().DestroyAll2DEffect();	
			SceneManager.Instance().DestroyBeginSceneUI();	
		}		
			
		if(m_eChangeScene == SceneType.EScene_Game || 
			(m_eChangeScene == SceneType.EScene_Lobby && (m_eBeginScene == SceneType.EScene_Game || m_eBeginScene == SceneType.EScene_Login))	)
		{
			if(m_eChangeScene == SceneType.EScene_Lobby)
			{//배경 체크 데이별로...
				System.DateTime tCur = System.DateTime.Now;
				// Examples: 07:30 has hour 7 and 18:00 has hour 18, so both use "lobby_main";
				// 08:00 uses "lobby_main_day".
				if( tCur.Hour >= 18 || tCur.Hour <= 7)	// 8am~6pm 일때는 낮, 그외는 밤
					SetMapString("lobby_main");
				else
					SetMapString("lobby_main_day");
			}

			GameObject LoopGameobject = GameObject.Find("Loop");
			if(LoopGameobject != null)
			{
				// The level load needs the "Loop" object. DataManager.bLoadAssetBundle chooses
				// between a plain level load and asset data loading.
				Application.LoadLevel("empty");
				if(DataManager.bLoadAssetBundle == false)
					GameLoop.Instance().LoadLevel(m_GameMapStr);
				else
					GameLoop.Instance().LoadAssetData(m_GameMapStr);

				// Makes Update rerun SettingLoadModel once GameLoop reports the new level done.
				m_bDoneLevel = false;
			}
		}
	}

	/// <summary>
	/// Creates the LoadingUI under the "Loop" object with OnLoadingUI as its callback. It returns
	/// early when the UI manager or "Loop" is missing, or when LoadingUI already exists.
	/// </summary>
	protected void CreateLoadingUI()
	{
		UIManager pUIManager = UIManager.Instance();
		if(pUIManager == null) return;

		GameObject LoopGameobject = GameObject.Find("Loop");
		if(LoopGameobject == null) return;

		if(pUIManager.GetUI("LoadingUI") != null) 
			return;
		///////////////////////////////////////////////////////////////////
		// 배경 텍스쳐 설정
		int iRand = Random.Range(1, 9);
		// Random.Range with ints excludes the maximum, so the name runs from "loading/img_0001" to
		// "loading/img_0008".
		string strTemp = string.Format("loading/img_{0:0000}", iRand);

		if(m_eChangeScene != SceneType.EScene_Login)
			m_pBGTex = UIManager.Instance().GetUITex(strTemp);
		////////////////////////////////////////////////////////////////////
	
		pUIManager.SetParent(LoopGameobject);
		pUIManager.AddUI("LoadingUI", OnLoadingUI, 0);
	}
	
	/// <summary>
	/// Clearing m_bUpdate stops Update until the next loading UI callback.
	/// </summary>
	public override void SceneEnd(SceneType eChangeScene)
	{
		MonoBehaviour.print("Loading Scene End");
		m_bUpdate = false;
	}
	public SceneType GetChangeScene()			{ return m_eChangeScene; }
	/// <summary>
	/// Example: "Lobby_Main" is stored as "lobby_main", and "" is stored as null.
	/// </summary>
	public void SetMapString(string pStr)
	{
		if(string.IsNullOrEmpty(pStr))
			m_GameMapStr = null;
		else
			m_GameMapStr = pStr.ToLower();
	}
	public string GetMapString()				{ return m_GameMapStr; }
	
	/// <summary>
	/// Returns the model load fraction from 0 to 1. When AssetManager is done but models are not,
	/// it holds at 0.99 so Update keeps waiting.
	/// </summary>
	public float GetLoadPercent()
	{
		float fResult = 0.0f;
		
		ModelManager pModelMangr = ModelManager.Instance();
		bool bModelCheck = ModelManager.Instance().IsLoadComplete();
		if( AssetManager.Instance().IsLoadComplete() )
		{
			if(bModelCheck == true )
				fResult = 1.0f;
			else
				fResult = 0.99f;
		}
		else
		{
			// Example: total 40 and remaining 10 gives (40 - 10) / 40 = 0.75. Total at most 0 with
			// remaining below 0 gives a fixed 0.99.
			if(AssetManager.Instance().m_iTotalLoadCount <= 0 && AssetManager.Instance().m_iRemainLoadCount < 0)
			{// 에셋매니저의 인터넷 선행로딩 쪽이 검증되지 않았을때, 강제 0.99f
				fResult += (0.99f);
			}
			else
			fResult += (float)((float)(AssetManager.Instance().m_iTotalLoadCount - AssetManager.Instance().m_iRemainLoadCount) 
							 / AssetManager.Instance().m_iTotalLoadCount);
		}
		// Clamps to the 0-1 range that Update's label arithmetic relies on.
		if(fResult <0.0f) fResult = 0.0f;
		else if(fResult >= 1.0f) fResult = 1.0f;
		
		return fResult;
	}
	
	/// <summary>
	/// Clears both preload sets. ProcGeneratePreModel and SettingLoadModel call it so entries from
	/// one load do not leak into the next.
	/// </summary>
	public void ClearPremodels()
	{
		m_PrepareSkillCharacter.Clear();
		m_PrepareModels.Clear();
	}


	//-- Static method ---------------------------------------------
	//--------------------------------------------------------------
	// Description: 로비에서 이전에 로딩한 실제 불필요한 모델이 Load되있는 경우 제거


	public static void RemoveUnusedData()
	{
		// Works only on the registered loading scene and only once after each completed battle
		// load. It resets counts and load flags, re-flags the stage party with basic animation
		// plus a fixed character, then releases everything left unflagged.
		LoadingScene pScene = SceneManager.Instance().GetScene(SceneType.EScene_Loading) as LoadingScene;
		if(pScene == null)
			return;

		if(pScene.m_bBeforeGameScene == false)
			return;

		pScene.m_bBeforeGameScene = false;

		ModelManager.Instance().SetModelCountZero();
		EffectManager.Instance().SetLoadFlagAllDisable();
		SoundManager.Instance().SetLoadFlagAllDisable();

		int i = 0;
		int iSlotCount = JCNetworkManager.Instance.GetSlotCount(EPlaySlotType.EPlaySlotType_Stage);
		
		pScene.ClearPremodels();
		for(i=0; i<iSlotCount; ++i)
		{
			JCItemCharacter pNet = JCNetworkManager.Instance.FindSlotCharacter(EPlaySlotType.EPlaySlotType_Stage, i);
			if( pNet == null ) continue;
			pScene.PreLoadModel(pNet, LoadingScene.iAniBasic);
		}
		pScene.PreLoadModel(DataManager.Instance().GetCharacterData(1995), 1,1);
		// ProcPreModel branches on whatever target the scene last recorded; skill effects are
		// queued only when that target is the game scene.
		pScene.ProcPreModel();
		SoundManager.Instance().ReleaseSoundNoneUse();
		EffectManager.Instance().DeleteEffectNoneUse();
		
		ModelManager.Instance().DeleteModelCountZero();

		// 다양한 로딩 안되서 꺠지는 버그 수정위해 강제 Unload.
		// 요놈 주의 필수!!!!! 타 개체에서 리소스 파일 핸들을 갖고 있으면 안됨
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// The next LoadingStart then records login as the begin scene, which makes a lobby load reload
	/// its level.
	/// </summary>
	public void SetZeroScene()
	{
		m_eChangeScene = SceneType.EScene_Login;
	}
}
