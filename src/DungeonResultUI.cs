/*
 * Fills in the dungeon result screen after a battle: the win or loss panels and effects, the
 * user's experience bar and labels, and a merged reward list. SetWinResult does nearly all the
 * work and relies on Create having found the reward grid. It reads level, experience and reward
 * arrays from JCNetworkManager, and play time and prior experience from the game scene. Update
 * scrolls the reward list and advances the item fade counter only after a win. Any of the three
 * exit buttons returns to the lobby with a replay stage type chosen from the kind of dungeon
 * played.
 */
using UnityEngine;

public class DungeonResultUI : ResultUI
{
	public int m_iSel;
	public static float fUnitOffset = 138;
	public static float fRewardOffset = 112;
	
	public bool m_bGetReward;
	
	public GameObject m_WinPanel;
	public GameObject m_DefeatPanel;
	public GameObject m_FxCamera;
	
	public UISprite[] m_ExpSprite;
	public int[]  m_iUPLevel;
	public float[] m_fBeginExp;
	public float[] m_fLastExp;
	public float m_UEXPBarSizeX;
	public float m_UEXPBarSizeY;  
	public float m_EXPBarSizeX;
	public float m_EXPBarSizeY;   
	public float m_HPBarSizeX;
	public float m_HPBarSizeY;    
	protected bool m_bScaleEnd;
	/// <summary>
	/// Reward ids and counts, merged by id. A zero id marks an unused slot.
	/// </summary>
	private int[] iRewardID = new int[50];
	private int[] iRewardCount = new int[50];
	public int iEffectCount = 0;
	public int iVictoryCount = 0;
	public int iWinStarCount = 3;
	public UI2DEffect m_pStartEffect1;
	public UI2DEffect m_pStartEffect2;
	
	public int m_iMaxSlotCount = 0;
	
	/// <summary>
	/// Returns true once any of the 50 slots holds a non-zero id. SetWinResult uses this to decide
	/// whether to show the no-reward label.
	/// </summary>
	bool IsRewardItem()
	{
		for(int i = 0; i < 50; ++i)
		{
			if(iRewardID[i] != 0)
			{
				return true;
			}
		}
		return false;
	}
	
	public override void Create()
	{
		base.Create ();
		
		// "RewardButton1" is the entry layout for rewards. It is hidden, and its parent's UIGrid
		// becomes the grid that SetWinResult repositions and Update scrolls.
		UIButton[] trButton = m_pParent.GetComponentsInChildren<UIButton>(true);
		
		for(int i = 0; i < trButton.Length; i++)
		{
			if(trButton[i].name == "RewardButton1")
			{
				SetActive(trButton[i], false);
				m_pGridScroll = trButton[i].transform.parent.GetComponent<UIGrid>();
				break;
			}
		}
	}
	
	public override void SetWinResult (EBattleResultType eResult, int iScore)
	{
		base.SetWinResult (eResult, iScore);
		m_iScore = iScore;
		
		// 승리하면
		if(eResult == EBattleResultType.EBattleResultType_Win) 	
		{	
			// 이펙트 추가
			// 스타트 이펙트
			m_pStartEffect1 = UIManager.Instance().Create2DEffect("FxModeVictoryA", false);
			if(m_pStartEffect1 != null)
			{
				UIManager.Instance().SetUI2DEffectPos(m_pStartEffect1, 
				                                      new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(0), 
				                                                  m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-162), 1));
			}
			
			m_pStartEffect2 = UIManager.Instance().Create2DEffect("FxModeVictoryB", true);
			if(m_pStartEffect2 != null)
			{
				UIManager.Instance().SetUI2DEffectPos(m_pStartEffect2, 
				                                      new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(0), 
				                                                  m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-162), 1));
			}
		}
		// 패배라면
		else
		{
			// On a loss, the menu button and the victory object are hidden and the defeat object
			// is shown. A later pass sets both panels again from m_eResult.
			Transform[] trGameObject = m_pParent.GetComponentsInChildren<Transform>(true);
			
			for(int i = 0; i < trGameObject.Length; i++)
			{
				if(trGameObject[i].name == "MenuButton")
				{
					SetActive(trGameObject[i].gameObject, false);
				}
				else if(trGameObject[i].name == "Victory")
				{
					SetActive(trGameObject[i].gameObject, false);
				}
				else if(trGameObject[i].name == "Defeat")
				{
					SetActive(trGameObject[i].gameObject, true);
				}
			}
		}
		
		GameScene pGameScene = SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;
		
		// Each array has one entry per slot plus one. The extra last index, m_iMaxSlotCount,
		// belongs to the user experience bar, so with 3 slots the user bar is at index 3.
		m_iMaxSlotCount = JCNetworkManager.Instance.GetSlotCount(pGameScene.GetNowStageType());
		
		m_ExpSprite = new UISprite[m_iMaxSlotCount + 1];
		m_iUPLevel  = new int[m_iMaxSlotCount + 1];
		m_fBeginExp = new float[m_iMaxSlotCount + 1];
		m_fLastExp = new float[m_iMaxSlotCount + 1];
		
		UISprite[] trExps = m_pParent.GetComponentsInChildren<UISprite>(true);
		
		if(trExps == null)
			return ;
		
		for(int i = 0; i < trExps.Length; ++i)
		{
			if(trExps[i].name == "UserExpSprite")
			{
				m_ExpSprite[m_iMaxSlotCount] = trExps[i];
				
				m_fLastExp[m_iMaxSlotCount] = JCNetworkManager.Instance.GetEXPPercent();
				m_fBeginExp[m_iMaxSlotCount] = pGameScene.GetBeforeUserExpPercent();
				m_iUPLevel[m_iMaxSlotCount] = JCNetworkManager.Instance.GetLV() - pGameScene.GetBeforeUserLV();
				
				m_UEXPBarSizeX = trExps[i].transform.localScale.x;
				m_UEXPBarSizeY = trExps[i].transform.localScale.y;
				
				// When experience was gained, the bar gets its starting percent first and then a
				// target of levels gained plus final percent. Rising one level and ending at 0.25
				// passes 1.25. With no gain, the bar is set straight to the current percent.
				if(pGameScene.GetResultExp() > 0)
				{
					SetProgress(true, m_ExpSprite[m_iMaxSlotCount],  m_UEXPBarSizeX, m_UEXPBarSizeY, m_fBeginExp[m_iMaxSlotCount], false, 0.05f);
					SetProgress(true, m_ExpSprite[m_iMaxSlotCount],  m_UEXPBarSizeX, m_UEXPBarSizeY, m_iUPLevel[m_iMaxSlotCount] + m_fLastExp[m_iMaxSlotCount], true,  0.05f);
				}
				else // 보상이 없다면?! 바로 셋팅해놓자
				{	
					SetProgress(true, m_ExpSprite[m_iMaxSlotCount],  m_UEXPBarSizeX, m_UEXPBarSizeY, JCNetworkManager.Instance.GetEXPPercent(), false, 0.05f);
				}
			}
		}
		
		UILabel[] trLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		
		if(trLabels == null)
			return ;
		
		for(int i = 0; i < trLabels.Length; ++i)
		{
			if(trLabels[i].name == "UerLabel")
			{
				trLabels[i].text = "LV." + JCNetworkManager.Instance.GetLV() + " " + JCNetworkManager.Instance.GetNickName();
			}
			else if(trLabels[i].name == "PalyTimeLabel")
			{
				// Play time is shown as zero-padded minutes and seconds, with minutes not capped
				// at 59. For example, 125 seconds gives "02:05" and 725 seconds gives "12:05".
				int iGamePlayTime = (int)pGameScene.GetPlayTime();
				int iMinute = iGamePlayTime / 60;
				int iSecond = iGamePlayTime % 60;
				
				if(iMinute >= 10)
				{
					trLabels[i].text = iMinute.ToString() + ":";
				}
				else
				{
					trLabels[i].text = "0" +  iMinute + ":";
				}
				
				if(iSecond >= 10)
				{
					trLabels[i].text += iSecond.ToString();
				}
				else
				{
					trLabels[i].text += "0" + iSecond.ToString();
				}
			}
			else if(trLabels[i].name == "RnakLabel")
			{
				trLabels[i].text = JCNetworkManager.Instance.GetLV().ToString();
			}
			else if(trLabels[i].name == "UserExpLabel")
			{
				trLabels[i].text = JCNetworkManager.Instance.GetNowLevelExp() + "/" + JCNetworkManager.Instance.GetNextLevelExp();
			}
			else if(trLabels[i].name == "GainExpLabel")
			{
				trLabels[i].text = pGameScene.GetResultExp().ToString();
			}
		}
		
		// This pass stores "Victory" and "Defeat" in m_WinPanel and m_DefeatPanel and shows each
		// only for its own result, so any other result hides both. FxCamera is shown only on a
		// win.
		Transform[] trGameObjects = m_pParent.GetComponentsInChildren<Transform>(true);
		
		GameObject pHeroIconObj = null;
		GameObject pRewardButtonObj = null;
		
		if(trGameObjects != null)
		{
			for(int i = 0; i < trGameObjects.Length; ++i)
			{
				if(trGameObjects[i].name == "MenuButton")
				{
					
				}
				else if(trGameObjects[i].name == "Victory")
				{
					m_WinPanel = trGameObjects[i].gameObject;
					if(m_eResult == EBattleResultType.EBattleResultType_Win)
					{
						m_WinPanel.SetActive(true);
					}
					else
					{
						m_WinPanel.SetActive(false);
					}
				}
				else if(trGameObjects[i].name == "Defeat")
				{
					m_DefeatPanel = trGameObjects[i].gameObject;
					if(m_eResult == EBattleResultType.EBattleResultType_Lose)
					{
						m_DefeatPanel.SetActive(true);
					}
					else
					{
						m_DefeatPanel.SetActive(false);
					}
				}
				else if(trGameObjects[i].name == "HeroIcon1")
				{
					pHeroIconObj = trGameObjects[i].gameObject;
				}
				else if(trGameObjects[i].name == "RewardButton1")
				{
					pRewardButtonObj = trGameObjects[i].gameObject;
				}
				else if(trGameObjects[i].name == "FxCamera")
				{
					if(m_eResult == EBattleResultType.EBattleResultType_Win)
					{
						trGameObjects[i].gameObject.SetActive(true);
					}
					else
					{
						trGameObjects[i].gameObject.SetActive(false);
					}
				}
			}
		}
		
		// Without the true flag, only active buttons are found. NextButton is hidden after a loss.
		UIButton[] trButtons = m_pParent.GetComponentsInChildren<UIButton>();
		
		for(int i = 0; i < trButtons.Length; i++)
		{
			if(trButtons[i].name == "NextButton")
			{
				if(m_eResult == EBattleResultType.EBattleResultType_Lose)
				{
					trButtons[i].gameObject.SetActive(false);	
				}
			}		
		}
		
		// Random rewards, then fixed rewards, are merged by id. A new id takes slot nCount, a
		// repeated id adds to its existing count, and zero ids are skipped. For example, item 7 x2
		// from random and x3 from fixed end as one entry with count 5.
		int nCount = 0;
		for (int i = 0; i < 50; i++)
		{
			if (JCNetworkManager.Instance.m_RandomReward[i].m_ItemTID == 0)	
				continue;
			
			int nRet = IsSameItem(iRewardID, JCNetworkManager.Instance.m_RandomReward[i].m_ItemTID, nCount);
			if (nRet != -1)			{	iRewardCount[nRet]						+= JCNetworkManager.Instance.m_RandomReward[i].m_ItemCount;	}
			else					{	iRewardID   [nCount] = JCNetworkManager.Instance.m_RandomReward[i].m_ItemTID;   
										iRewardCount[nCount] += JCNetworkManager.Instance.m_RandomReward[i].m_ItemCount;	
										nCount++;}
		}
		
		for (int i = 0; i < 50; i++)
		{
			if (JCNetworkManager.Instance.m_FixedReward [i].m_ItemTID == 0)	
				continue;


			int nRet = IsSameItem(iRewardID, JCNetworkManager.Instance.m_FixedReward[i].m_ItemTID, nCount);
			if (nRet != -1)			{	iRewardCount[nRet]							+= JCNetworkManager.Instance.m_FixedReward[i].m_ItemCount;	}
			else					{	iRewardID   [nCount]	= JCNetworkManager.Instance.m_FixedReward[i].m_ItemTID;   
				iRewardCount[nCount] += JCNetworkManager.Instance.m_FixedReward[i].m_ItemCount;
				nCount++;}
		}
		
		// The list is built from the merged arrays, the replay's selected item id and the entry
		// layout button, and is filled into m_pScrollList.
		SetScrollList (iRewardID, iRewardCount, m_pScrollList, UIManager.Instance().m_pReplayInfo.iSelItem, pRewardButtonObj);
		
		if(m_pGridScroll)
		{
			m_pGridScroll.Reposition();
		}
		
		for(int i = 0; i < m_pScrollList.Count; ++i)
		{
			ScrollData pScrollData = m_pScrollList[i];
			
			UISprite[] trSprites = pScrollData.pObject.GetComponentsInChildren<UISprite> (true);
			
			for(int j = 0; j < trSprites.Length; ++j)
			{
				// Each entry's "RewardGold" sprite is shown only for reward id 2301.
				if(trSprites[j].name == "RewardGold")
				{
					if(pScrollData.iReward == 2301)
					{
						trSprites[j].gameObject.SetActive (true);
					}
					else
					{
						trSprites[j].gameObject.SetActive (false);
					}
				}
			}
		}
		
		// 보상이 없는 경우
		if(!IsRewardItem())
		{
			// "NoneRewardLabel" appears only when every reward slot is empty; the first match is
			// enough.
			UILabel[] trLabel = m_pParent.GetComponentsInChildren<UILabel>(true);
			
			for(int i = 0; i < trLabel.Length; i++)
			{
				if(trLabel[i].name == "NoneRewardLabel")
				{
					SetActive(trLabel[i], true);
					break;
				}
			}
		}
		
		// 재화 갱신
		RefreshReward ();
	}
	
	/// <summary>
	/// Searches only the first iCount entries and returns the index of iID, or -1. Entries past
	/// iCount are ignored even if they hold the id.
	/// </summary>
	public int IsSameItem(int[] iRewardID, int iID, int iCount)
	{
		if (iRewardID == null)	
		{	return -1; 	}
		
		int i = 0;
		for (i = 0; i < iCount; i++)	
		{
			if (iRewardID[i] == iID)	
			{	return i;	}
		}
		return -1;
	}
	
	public void	SetButtonText(GameObject pObj, int iIteID)
	{
		if (pObj == null)	
			return;
		
		int i = 0;
		UILabel[] pTextObj = pObj.GetComponentsInChildren<UILabel>();
		if (pTextObj == null)	
			return;
		
		for (i = 0; i < pTextObj.Length; i++)
		{
			if (pTextObj[i] == null)	
				continue;
			
			// Every label under pObj gets the localized "Item" text followed by the numeric id.
			pTextObj[i].text = DataManager.Instance().GetGameText("Item") + iIteID;
		}
	}
	
	/// <summary>
	/// Next, Quit and Replay all go through CloseUI, so each of them leads back to the lobby.
	/// </summary>
	public override void OnClick(GameObject gs)
	{
		if (gs == null)	
			return;
		
		// 넥스트 버튼
		if (gs.name == "NextButton" 	|| gs.name == "QuitButton"    || gs.name == "ReplayButton")		
		{	CloseUI();		}
	}
	
	public override bool Update()
	{
		base.Update();
		
		if(m_eResult == EBattleResultType.EBattleResultType_Win)
		{
			// After a win only, the reward list scrolls and m_iItemAlphaCount rises by 16 about
			// every 0.033 seconds, timed from m_fItemAlphaTimer.
			UpdateScrollX(m_pScrollList, m_pGridScroll, 6, 15);
			
			if(Time.time - m_fItemAlphaTimer > 0.033f)
			{
				m_iItemAlphaCount += 16;
				m_fItemAlphaTimer = Time.time;
			}
		}

		
		return true;
	}
	
	public override bool CloseUI()
	{
		// The lobby change is requested first, then the lobby scene is fetched to set the stage
		// type to reopen. Dungeon kinds map to EPlaySlotType_Dungeon1 and daily dungeon kinds map
		// to EPlaySlotType_DailyDungeon1. Other kinds leave the value unchanged.
		SceneManager pSceneManager = SceneManager.Instance();
		
		if (pSceneManager != null){	pSceneManager.ChangeScene(SceneType.EScene_Lobby);}
		
		LobbyScene pLobbyScene = pSceneManager.GetScene(SceneType.EScene_Lobby) as LobbyScene;
		
		if(pLobbyScene != null)
		{
			if(DataManager.Instance().IsDungeonType(m_ePlaySlotType))
			{
				pLobbyScene.m_iReplayStageType = EPlaySlotType.EPlaySlotType_Dungeon1;
			}
			else if(DataManager.Instance().IsDailyDungeonType(m_ePlaySlotType))
			{
				pLobbyScene.m_iReplayStageType = EPlaySlotType.EPlaySlotType_DailyDungeon1;
			}
		}
		
		return true;
	}
}
