/*
 * Builds and animates the end-of-battle result screen. On a win it plays star-scored victory
 * effects, fills the user and per-character experience bars and labels, lays out one card per
 * filled character slot, and merges random and fixed rewards into a deduplicated list for the
 * reward scroll. Create runs first to hide buttons and set tutorial experience. SetWinResult then
 * reads the game scene and network state once and fills everything in, and Update advances the
 * timed effect chain each frame. iEffectCount and iVictoryCount carry that chain between
 * SetWinResult, Update and CreateWinEffect, and button clicks set replay flags before switching to
 * the lobby.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameResultUI : ResultUI
{
	public int		m_iSel			= 0;		//( 0 : 승 / 1 : 패 )
	
	public bool		m_bGetReward	= false;

	public GameObject		m_GameMenu;
	public GameObject		m_WinPanel;
	public GameObject		m_DefeatPanel;
	public GameObject		m_FxCamera;

	/// <summary>
	/// SetWinResult sizes these four arrays to the slot count plus one; the extra last index
	/// belongs to the user experience bar, and the lower indices to character slots.
	/// </summary>
	public UISprite[]		m_ExpSprite;
	public int[]			m_iUPLevel;
	public float[]			m_fBeginExp;
	public float[]			m_fLastExp;
	
	/// <summary>
	/// Full-size localScale values captured from the bars at setup, passed to the progress calls as
	/// the 100% size.
	/// </summary>
	public float			m_UEXPBarSizeX;
	public float			m_UEXPBarSizeY;
	public float			m_EXPBarSizeX;
	public float			m_EXPBarSizeY;
	public float			m_HPBarSizeX;
	public float			m_HPBarSizeY;
	
	public GameObject 		m_pRewardEffect;
	public GameObject 		m_pRewardBack;
	
	protected bool			m_bScaleEnd = false;

	/// <summary>
	/// Effect-chain counters: iEffectCount counts CreateWinEffect calls, iVictoryCount goes 1 after
	/// the first victory effect starts and 2 once its follow-up has been created.
	/// </summary>
	public int	iEffectCount		= 0;
	public int	iVictoryCount		= 0;
	
	/// <summary>
	/// Fixed at five entries and indexed by card position, so Update's layout loop positions at
	/// most five cards.
	/// </summary>
	private UI2DEffect[] m_pUserLvUpEffects = new UI2DEffect[5];

	public UI2DEffect m_pBackEffect;
	public UI2DEffect m_pStartEffect;
	public UI2DEffect m_pEndEffect;
	public UI2DEffect m_pEndStarEffect;

	public int iWinStarCount = 3;

	/// <summary>
	/// Parallel reward arrays filled from index 0; an ID of 0 marks an unused entry, and the count
	/// at the same index holds the merged quantity.
	/// </summary>
	int[] iRewardID	= new int[50];
	int[] iRewardCount = new int[50];

	GameObject[]	m_pResultObjs;
	UI2DEffect[]	m_pLevelupEffets;
	public int		m_iMaxSlotCount	= 0;

	public static int	m_iTutorialGetEXP;
	public static int	m_iTutorialTotalEXP;

	/// <summary>
	/// Horizontal spacing in pixels between character cards; fRewardOffset is the matching value
	/// for reward entries.
	/// </summary>
	public	static float fUnitOffset = 138.0f;
	public  static float fRewardOffset = 112.0f;

	/// <summary>
	/// Set once the user level-up popup has been requested, so neither Update nor CreateWinEffect
	/// requests it twice.
	/// </summary>
	bool	m_bLevelUpDraw	= false;

	/// <summary>
	/// Scans all 50 slots rather than only the filled prefix, returning true on the first nonzero
	/// reward ID.
	/// </summary>
	bool IsRewardItem()
	{
		for(int i = 0; i < 50; i++)
		{
			if(iRewardID[i] != 0)
			{
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Calls the base setup first, restarts the reward alpha timer, hides the reward template
	/// button, and hides Next and Replay for event stages.
	/// </summary>
	public override void Create()
	{
		base.Create();		

		m_fItemAlphaTimer	= Time.time;

		UIButton[] pUIButton	= m_pParent.GetComponentsInChildren<UIButton>(true);

		for(int i = 0; i < pUIButton.Length; i++)		
		{			
			if(pUIButton[i].name == "RewardButton1")		//-- //리덤아이템
			{
				SetActive(pUIButton[i], false);

				// The template's parent grid is cached so SetWinResult can call Reposition on it
				// after the reward buttons are built.
				m_pGridScroll = pUIButton[i].transform.parent.GetComponent<UIGrid>();
			}
			else if(pUIButton[i].name == "NextButton")
			{
				if( JCNetworkManager.Instance.m_eStagePlayType  == eSelStageType.EventStage )
					pUIButton[i].gameObject.SetActive(false);
			}

			else if(pUIButton[i].name == "ReplayButton")
			{
				if( JCNetworkManager.Instance.m_eStagePlayType  == eSelStageType.EventStage )
					pUIButton[i].gameObject.SetActive(false);
			}
		}

		if(TutorialManager.IsVisible() == true)		//-- 튜토리얼이라면 EXP를 튜토리얼 총 EXP로 처리
		{
			// During a tutorial the displayed user EXP is replaced with the static tutorial total.
			JCNetworkManager.Instance.m_UserEXP = m_iTutorialTotalEXP;
		}
	}
	
	/// <summary>
	/// Populates the whole screen from the game scene and network state. It returns early when the
	/// hero template or reward template is missing, which skips everything after that point,
	/// including the reward list.
	/// </summary>
	public override void SetWinResult(EBattleResultType eResult, int iScore)
	{
		base.SetWinResult(eResult, iScore);

		m_iScore	= iScore;		
		m_bLevelUpDraw	= false;
		
		if(eResult == EBattleResultType.EBattleResultType_Win)
		{		
			m_pBackEffect		= UIManager.Instance().Create2DEffect("FxBack", true);		
			UIManager.Instance().SetUI2DEffectPos(m_pBackEffect, new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(-130), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-269), 1));
			
			// A win score of 0 or less is raised to 1 so a victory effect is always chosen; scores
			// above 3 create no A effect here.
			if(m_iScore <= 0)
			{
				m_iScore	= 1;
			}

			if(m_iScore == 1)
			{
				m_pStartEffect	= UIManager.Instance().Create2DEffect("FxVictory1A", false);				
			}
			else if(m_iScore == 2)
			{
				m_pStartEffect	= UIManager.Instance().Create2DEffect("FxVictory2A", false);				
			}
			else if(m_iScore == 3)
			{
				m_pStartEffect	= UIManager.Instance().Create2DEffect("FxVictory3A", false);				
			}

			if(m_pStartEffect != null)
			{		
				UIManager.Instance().SetUI2DEffectPos(m_pStartEffect, new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(-640), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-360), 0));
			}	
			
			// iVictoryCount becomes 1, which makes Update wait for the A effect's clip before
			// creating the matching B effect.
			iVictoryCount++;			
			// First CreateWinEffect call sets iEffectCount to 1; the menu and level-up popup wait
			// for the second call.
			CreateWinEffect();
		}
		
		int		i	= 0;

		GameScene pScene	= SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;		
		EPlaySlotType	eType	= pScene.GetNowStageType();	

		m_iMaxSlotCount	= JCNetworkManager.Instance.GetSlotCount(eType);
				
		m_ExpSprite = new UISprite[m_iMaxSlotCount + 1];
		
		m_iUPLevel	= new int[m_iMaxSlotCount + 1];
		m_fBeginExp	= new float[m_iMaxSlotCount + 1];
		m_fLastExp	= new float[m_iMaxSlotCount + 1];
		
		UISprite[]		pUISprite	= m_pParent.GetComponentsInChildren<UISprite>(true);
		if(pUISprite == null)
		{
			return;
		}

		for(i = 0; i < pUISprite.Length; i++)
		{
			if(pUISprite[i].name == "UserExpSprite")
			{
				// The user bar always sits at the last index, m_iMaxSlotCount.
				m_ExpSprite[m_iMaxSlotCount]	= pUISprite[i];
				m_fLastExp[m_iMaxSlotCount]		= JCNetworkManager.Instance.GetEXPPercent();

				m_fBeginExp[m_iMaxSlotCount]	= pScene.GetBeforeUserExpPercent();				
				// Number of user levels gained in this battle, used as the whole part of the bar's
				// target value.
				m_iUPLevel[m_iMaxSlotCount]		= JCNetworkManager.Instance.GetLV() - pScene.GetBeforeUserLV();								
				
				m_UEXPBarSizeX	= pUISprite[i].transform.localScale.x;
				m_UEXPBarSizeY	= pUISprite[i].transform.localScale.y;
					
				//-- Default Max Level
				if(JCNetworkManager.Instance.m_UserLevel <= DataManager.Instance().m_iUserMaxLevel)
				{
					// With EXP gained, the bar is set to its start value and then animated to
					// levels gained plus the current percent. One level gained with 0.3 filled
					// gives 1.3, which is above 1 and takes the branch passing true first; no
					// level gained with 0.6 gives 0.6 and the false branch.
					if(pScene.GetResultExp() > 0)
					{
						SetProgress(true, m_ExpSprite[m_iMaxSlotCount], m_UEXPBarSizeX, m_UEXPBarSizeY, m_fBeginExp[m_iMaxSlotCount], false, 0.05f);
						
						if(m_iUPLevel[m_iMaxSlotCount] + m_fLastExp[m_iMaxSlotCount] <= 1)
						{
							SetProgress(false, m_ExpSprite[m_iMaxSlotCount], m_UEXPBarSizeX, m_UEXPBarSizeY, m_iUPLevel[m_iMaxSlotCount] + m_fLastExp[m_iMaxSlotCount], true, 0.05f);							
						}
						else
						{							
							SetProgress(true, m_ExpSprite[m_iMaxSlotCount], m_UEXPBarSizeX, m_UEXPBarSizeY, m_iUPLevel[m_iMaxSlotCount] + m_fLastExp[m_iMaxSlotCount], true, 0.05f);										
						}						
					}
					else
					{
						// No EXP gained: the bar is set straight to the current percent without
						// animation.
						SetProgress(true, m_ExpSprite[m_iMaxSlotCount], m_UEXPBarSizeX, m_UEXPBarSizeY, JCNetworkManager.Instance.GetEXPPercent(), false, 0.05f);						
					}
				}
			}
			else if(pUISprite[i].name == "DefeatImgLabel1")
			{
				SpriteNameLocalLanguage(pUISprite[i]);
				pUISprite[i].MakePixelPerfect();
			}
			else if(pUISprite[i].name == "DefeatImgLabel2")
			{
				SpriteNameLocalLanguage(pUISprite[i]);
				pUISprite[i].MakePixelPerfect();
			}
			else if(pUISprite[i].name == "DefeatImgLabel3")
			{
				SpriteNameLocalLanguage(pUISprite[i]);
				pUISprite[i].MakePixelPerfect();
			}
			else if(pUISprite[i].name == "DefeatImgLabel4")			
			{
				SpriteNameLocalLanguage(pUISprite[i]);
				pUISprite[i].MakePixelPerfect();
			}
		}

		UILabel[]		pUILabel	= m_pParent.GetComponentsInChildren<UILabel>(true);
		if(pUILabel == null)
		{
			return;
		}

		for(i = 0; i < pUILabel.Length; i++)
		{
			if(pUILabel[i].name == "LevelLabel")
			{
				pUILabel[i].text		= "LV." + JCNetworkManager.Instance.GetLV();						
			}
			else if(pUILabel[i].name == "NameLabel")
			{
				pUILabel[i].text		= JCNetworkManager.Instance.GetNickName();						
			}
			else if(pUILabel[i].name == "PalyTimeLabel")
			{
				// Play time is truncated to whole seconds and shown as two-digit minutes and
				// seconds, for example 125.7 becomes 125 and then "02:05".
				int	iMin	= (int)pScene.GetPlayTime();
				int iTemp	= iMin / 60;
				int iSec	= iMin % 60;

				if(iTemp >= 10)
				{
					pUILabel[i].text = iTemp.ToString() + ":";
				}
				else
				{
					pUILabel[i].text = "0" + iTemp + ":";
				}

				if(iSec >= 10)
				{
					pUILabel[i].text += iSec.ToString();
				}
				else
				{
					pUILabel[i].text += "0" + iSec.ToString();
				}				
			}
			else if(pUILabel[i].name == "RnakLabel")
			{
				pUILabel[i].text		= JCNetworkManager.Instance.GetLV().ToString();						
			}
			else if(pUILabel[i].name == "UserExpLabel")
			{
				// "MAX" appears only at the user level cap with current EXP equal to the
				// next-level requirement; otherwise current/next is shown.
				if(( JCNetworkManager.Instance.m_UserLevel == DataManager.Instance().m_iUserMaxLevel ) &&
					( JCNetworkManager.Instance.GetNowLevelExp() == JCNetworkManager.Instance.GetNextLevelExp() ))
				{
					pUILabel[i].text	= "MAX";						
				}
				else
				{
					pUILabel[i].text	= JCNetworkManager.Instance.GetNowLevelExp() + "/" + JCNetworkManager.Instance.GetNextLevelExp();						
				}
			}
			else if(pUILabel[i].name == "GainExpLabel")
			{
				pUILabel[i].text		= "EXP +" + pScene.GetResultExp();						
			}
		}
		
		// One pass over every transform picks up the menu, the win and defeat panels, the card
		// template, the reward template and the effects camera.
		Transform[]		pTran	= m_pParent.GetComponentsInChildren<Transform>(true);
		GameObject HeroIcon1	= null;
		GameObject RewardButton1= null;
				
		if(pTran != null)
		{
			for(i = 0; i < pTran.Length; i++)
			{
				if(pTran[i].name == "MenuButton")
				{
					m_GameMenu 				= pTran[i].gameObject;
					// The menu stays hidden until CreateWinEffect's second call on a win, or
					// Update on a loss, shows it again.
					m_GameMenu.SetActive(false);
				}
				else if(pTran[i].name == "Victory")
				{					
					m_WinPanel 				= pTran[i].gameObject;
					if( m_eResult == EBattleResultType.EBattleResultType_Win )
					{
						m_WinPanel.SetActive(true);		
					}
					else
					{
						m_WinPanel.SetActive(false);		
					}
				}
				else if(pTran[i].name == "Defeat")
				{					
					m_DefeatPanel 			= pTran[i].gameObject;
					if( m_eResult == EBattleResultType.EBattleResultType_Lose )
					{
						m_DefeatPanel.SetActive(true);		
					}
					else
					{
						m_DefeatPanel.SetActive(false);		
					}
				}				
				else if(pTran[i].name == "HeroIcon1")
				{
					HeroIcon1				= pTran[i].gameObject;
				}
				else if(pTran[i].name == "RewardButton1")
				{
					RewardButton1			= pTran[i].gameObject;
				}
				else if(pTran[i].name == "FxCamera")
				{
					//승리시
					if( m_eResult == EBattleResultType.EBattleResultType_Win )
					{
						pTran[i].gameObject.SetActive(true);
						
						EffectManager.Instance().PlayEffect("MAIN_RESULT_FIREWORK", Vector3.zero, 0f, 1f);						
					}
					else
					{
						pTran[i].gameObject.SetActive(false);	
					}

				}				
			}
		}
		
		UIButton[]	pButtons	= m_pParent.GetComponentsInChildren<UIButton>(true);

		for(i = 0; i < pButtons.Length; i++)
		{
			if(pButtons[i].name == "NextButton")					
			{
				//-- 다음 스테이지로 가지 않아도 돼면
				if(JCNetworkManager.Instance.IsGoNextStage(JCNetworkManager.Instance.GetSelStage() + 1) == false)
				{
					pButtons[i].gameObject.SetActive(false);
				}
			}
		}	

		if(HeroIcon1 == null)
		{
			return;
		}	
		
		GameUI		pUI	= UIManager.Instance().GetUI("GameUI") as GameUI;

		if(pUI == null)	
		{
			return;
		}	

		int j	= 0;
		
		int[]	iBeforeEXP		= pScene.GetBeforeCharEXP();
		int[]	iBeforeLv		= pScene.GetBeforeCharLevel();
		
		//char_slot_num
		m_pResultObjs			= new GameObject[m_iMaxSlotCount];
		m_pLevelupEffets		= new UI2DEffect[m_iMaxSlotCount];
		
		
		// Leader slot 0's icon is loaded once here. The path is the icon ID times 10 plus the
		// costume display index, zero-padded to four digits: icon 12 with index 1 gives
		// "unit/icon_0121".
		JCItemCharacter pCharacter	= JCNetworkManager.Instance.FindSlotCharacter(EPlaySlotType.EPlaySlotType_Leader,0);
		CharacterData pData 	= null;
		if(pCharacter != null)
		{
			pData				= DataManager.Instance().GetCharacterData(pCharacter.m_TID);		
		}
		
		UITextureInfo pInfo 	= null;
		if(pData != null)
		{
			int iIndex				= 1;
			if( pCharacter.m_CostumeTID != 0 )
			{
				ItemCostumeData pCostumeData	= DataManager.Instance().GetItemCostumeData( pCharacter.m_CostumeTID );
				if( pCostumeData != null )
				{
					iIndex					= pCostumeData.iDisplayID;
				}
			}
			pInfo				= UIManager.Instance().GetUITex( "unit/icon_" + string.Format( "{0:0000}" ,((pData.iIconID * 10) + iIndex)) );		
		}
		
		Transform[] pItemCardTrans	= m_pParent.GetComponentsInChildren<Transform>(true);
		
		//--UpDate정산결과바 캐릭터
		for(i = 0; i < pItemCardTrans.Length; i++)
		{			
			UITexture[] pCardTexture = pItemCardTrans[i].gameObject.GetComponentsInChildren<UITexture>(true);						

			for(int iCnt = 0; iCnt < pCardTexture.Length; iCnt++)
			{
				//--Normal
				if(pCardTexture[iCnt].name == "ItemCard")
				{
					if(pInfo != null)
					{
						pCardTexture[iCnt].SetCustomTexture(pInfo);	
					}
					else
					{
						pCardTexture[iCnt].gameObject.SetActive(false);
					}
					
					break;
				}
			}
		}
			
		//로그최신화
		if(eType != EPlaySlotType.EPlaySlotType_Tutorial)
		{
			LOG_ITEM_DATA[]		logItem	= new LOG_ITEM_DATA[m_iMaxSlotCount];
			for(i = 0; i < m_iMaxSlotCount; i++)
			{				
				JCItemCharacter jsITem = JCNetworkManager.Instance.FindSlotCharacter(eType, i);
				if(jsITem == null)
				{
					logItem[i].m_iTID	= 0;				
				}
				else
				{
					logItem[i].m_iTID	= jsITem.m_TID;
					logItem[i].m_iCount = 1;
				}
			}
			
			// Logs the characters in the current slots as owned; Start and End are called back to
			// back.
			LogManager.m_pCharData.Start(logItem, LOG_CHARINFO_STATUS.OWN);
			LogManager.m_pCharData.End();
		}
				
		// Builds one card per filled slot. Tutorial results read the Stage slots, empty slots are
		// skipped, and j counts the cards actually built.
		for(i = 0; i < m_iMaxSlotCount; i++)
		{
			JCItemCharacter jsItem	= null;
			if(eType == EPlaySlotType.EPlaySlotType_Tutorial)
			{
				jsItem = JCNetworkManager.Instance.FindSlotCharacter(EPlaySlotType.EPlaySlotType_Stage, i);
			}
			else
			{
				jsItem = JCNetworkManager.Instance.FindSlotCharacter(eType, i);
			}		
			
			if(jsItem == null)
			{
				continue;
			}		
						
			bool bUserLvUp = false;
			int iMaxLv = 0;
			// A character is marked at the cap when its level is above the character level limit
			// granted by the current user level, or equal to that limit with EXP equal to the
			// level's next-EXP value.
			UserExpData userexp = DataManager.Instance().GetUserExpData(JCNetworkManager.Instance.m_UserLevel);
			if(userexp != null)
				iMaxLv = userexp.Benefit[(int)EUserBenefitType.EUserBenefitType_CharacterLevelMax];
			if(jsItem.m_Level > iMaxLv) {
				bUserLvUp = true;
			} else if(jsItem.m_Level == iMaxLv && jsItem.m_EXP == DataManager.Instance().GetCharacterExpData(iMaxLv).iNextExp) {
				bUserLvUp = true;
			}

			// Slot 0 reuses the template object; other slots clone it under the same parent and
			// reset the clone's scale to 1.
			if(i == 0)
			{								
				m_pResultObjs[j] = HeroIcon1;
			}
			else
			{
				m_pResultObjs[j]	= (GameObject)Instantiate(HeroIcon1);
				if(m_pResultObjs[j]== null)
				{
					continue;
				}				
				
				//좌표값 초기화
				m_pResultObjs[j].transform.parent	= HeroIcon1.transform.parent;
				m_pResultObjs[j].transform.localScale = new Vector3(1,1,1);
			}
			
			m_pResultObjs[j].name	= "CharEXP" + (i + 1);
				
			pUILabel				= m_pResultObjs[j].GetComponentsInChildren<UILabel>(true);
			pUISprite				= m_pResultObjs[j].GetComponentsInChildren<UISprite>(true);

			pTran					= m_pResultObjs[j].GetComponentsInChildren<Transform>(true);			
			for(int v = 0; v < pTran.Length; v++)
			{
				if(pTran[v].name == "UserLevel")
				{					
					if( bUserLvUp )
					{
						pTran[v].gameObject.SetActive(true);
					}
					else
					{
						pTran[v].gameObject.SetActive(false);	
					}					
				}
			}	

			for(int pLabelCnt = 0; pLabelCnt < pUILabel.Length; pLabelCnt++)
			{
				if(pUILabel[pLabelCnt].name == "CharacterExpLabel")
				{	
					// Shows the EXP gained since the battle began, prefixed with "+" unless it is
					// 0.
					if( jsItem.m_EXP - iBeforeEXP[i] == 0 )	
					{								
						pUILabel[pLabelCnt].text = "0";
					}
					else	
					{					
						pUILabel[pLabelCnt].text= "+" + (jsItem.m_EXP - iBeforeEXP[i]).ToString();	
					}
				}
				
                else if(pUILabel[pLabelCnt].name == "LVUpLabel")
                {                                                   
                    // Before level 3 and now level 5 shows "Lv.2UP!" and creates a hero level-up
                    // effect for this card position.
                    if( iBeforeLv[i] < jsItem.m_Level )				
                    {
                        pUILabel[pLabelCnt].gameObject.SetActive( true );
                        pUILabel[pLabelCnt].text = "Lv." + (jsItem.m_Level - iBeforeLv[i]) + "UP!";
                        m_pUserLvUpEffects[j] = UIManager.Instance().Create2DEffect("FxHeroLevelUp", false);
                    }
                    else
                    {
                        pUILabel[pLabelCnt].gameObject.SetActive( false );
                    }
                }
				
				else if(pUILabel[pLabelCnt].name == "LevelLabel")
				{
					pUILabel[pLabelCnt].text = "Lv." +  jsItem.m_Level;
				}
			}			
			
			for(int sLabelCnt = 0; sLabelCnt < pUISprite.Length; sLabelCnt++)
			{
				if(pUISprite[sLabelCnt].name == "ExpBar")
				{
					// The first ExpBar's scale is cached as the full size and reused for every
					// later card.
					if(m_EXPBarSizeX == 0)
					{
						m_EXPBarSizeX = pUISprite[sLabelCnt].transform.localScale.x;
						m_EXPBarSizeY = pUISprite[sLabelCnt].transform.localScale.y;
					}				
					
					SetCharExpProgress(pUISprite[sLabelCnt], m_EXPBarSizeX, iBeforeLv[i], iBeforeEXP[i], jsItem.m_Level, jsItem.m_EXP, true);	
				}	
				
				else if(pUISprite[sLabelCnt].name == "RareImg")				
				{
					// The rarity image's width grows by 20 for each rarity step.
					pUISprite[sLabelCnt].transform.localScale = new Vector3(20*jsItem.m_Rare, 20, 1);
				}
				else if(pUISprite[sLabelCnt].name == "BoxSprite")	
				{
					pUISprite[sLabelCnt].spriteName		= "HeroIcon" +jsItem.m_Grade;
				}
			}
		
			UITexture[]	pTexture		= m_pResultObjs[j].GetComponentsInChildren<UITexture>(true);
			for(int pCnt = 0; pCnt < pTexture.Length; pCnt++)
			{
				if(pTexture[pCnt].name == "ItemCard")
				{				
					CharacterData pUIData 	= DataManager.Instance().GetCharacterData(jsItem.m_TID);
					int iIndex				= 1;
					
					if( jsItem.m_CostumeTID != 0 )
					{
						ItemCostumeData pItemCostumeData	= DataManager.Instance().GetItemCostumeData( jsItem.m_CostumeTID );
						if( pItemCostumeData != null )
						{
							iIndex					= pItemCostumeData.iDisplayID;
						}
					}
					//--Normal
					if(pUIData != null)
					{
						pInfo			= UIManager.Instance().GetUITex( "unit/icon_" + string.Format( "{0:0000}" ,((pUIData.iIconID * 10) + iIndex)) );											
						if(pInfo == null)
						{
							// A missing icon texture skips the color reset for this texture.
							continue;
						}
						
						pTexture[pCnt].SetCustomTexture(pInfo);
					}
					pTexture[pCnt].m_OriginColor 	= new Color(1,1,1,1);
					pTexture[pCnt].color 			= new Color(1,1,1,1);
				}
			}
			j++;
		}	
		
		// Centers j cards around x = 512. For j = 4 the start is 512 - (138 + 69) = 305, giving
		// 305, 443, 581 and 719; for j = 3 the start is 374, giving 374, 512 and 650.
		float	iStartPosx	= 512;	
		
		if(j % 2 == 0)
		{
			iStartPosx -= (j / 2 - 1) * fUnitOffset + fUnitOffset / 2;
		}
		else
		{
			iStartPosx -= ((j / 2) * fUnitOffset);
		}

		for(i = 0; i < j; i++)
		{
			if(m_pUserLvUpEffects.Length > i)
			{
				m_pResultObjs[i].gameObject.transform.localPosition = new Vector3(iStartPosx + (i * fUnitOffset), HeroIcon1.gameObject.transform.localPosition.y, 0);
				
				if(m_pUserLvUpEffects[i] != null)
				{
					// Card positions are offset by -640 and -360 before conversion to effect
					// coordinates, matching the offsets used for the victory effects.
					UIManager.Instance().SetUI2DEffectPos(m_pUserLvUpEffects[i], new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX((int)(m_pResultObjs[i].transform.localPosition.x - 640)), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY((int)(-m_pResultObjs[i].transform.localPosition.y - 360)), 1));
				}
			}
		}

		if(RewardButton1 == null)
		{
			return;
		}	
		
		// j is reused here as the number of filled reward entries.
		i		= 0;
		j		= 0;
		
		//-- 보상 아이템 ID값과 개수 설정
		for(i = 0; i < 50; i++)
		{
			// Random rewards are merged first, then fixed ones. TID 0 is skipped, outside event
			// stages TIDs from 2000 to 2999 are skipped, and repeats add to the existing count, so
			// 2 of an item from random and 1 from fixed give one entry of 3.
			if(JCNetworkManager.Instance.m_RandomReward[i].m_ItemTID == 0)
			{
				continue;
			}			
 
			if(JCNetworkManager.Instance.m_eStagePlayType != eSelStageType.EventStage )
			{
				if(JCNetworkManager.Instance.m_RandomReward[i].m_ItemTID >= 2000 && JCNetworkManager.Instance.m_RandomReward[i].m_ItemTID < 3000)
				{
					continue;
				}						
			}
			
			
			int	iIndex	= IsSameItem(iRewardID, JCNetworkManager.Instance.m_RandomReward[i].m_ItemTID, j);
			if(iIndex != -1)
			{
				iRewardCount[iIndex]	+= JCNetworkManager.Instance.m_RandomReward[i].m_ItemCount;
			}
			else
			{
				iRewardID[j]		= JCNetworkManager.Instance.m_RandomReward[i].m_ItemTID;
				iRewardCount[j]		+= JCNetworkManager.Instance.m_RandomReward[i].m_ItemCount;
				j++;
			}
		}
		
		for(i = 0; i < 50; i++)
		{
			if(JCNetworkManager.Instance.m_FixedReward[i].m_ItemTID == 0)
			{
				continue;
			}

			if(JCNetworkManager.Instance.m_eStagePlayType != eSelStageType.EventStage )
			{
			
				if(JCNetworkManager.Instance.m_FixedReward[i].m_ItemTID >= 2000 && JCNetworkManager.Instance.m_FixedReward[i].m_ItemTID < 3000)
				{
					continue;
				}					
			}
			
			int	iIndex	= IsSameItem(iRewardID, JCNetworkManager.Instance.m_FixedReward[i].m_ItemTID, j);
			if(iIndex != -1)
			{
				iRewardCount[iIndex]	+= JCNetworkManager.Instance.m_FixedReward[i].m_ItemCount;
			}
			else
			{
				iRewardID[j]		= JCNetworkManager.Instance.m_FixedReward[i].m_ItemTID;
				iRewardCount[j]		+= JCNetworkManager.Instance.m_FixedReward[i].m_ItemCount;
				j++;
			}			
		}

		// Builds the reward buttons from the template using the merged arrays and the replay
		// info's selected item; the grid is repositioned afterwards.
		SetScrollList(iRewardID, iRewardCount, m_pScrollList, UIManager.Instance().m_pReplayInfo.iSelItem, RewardButton1);
		
		m_pGridScroll.Reposition();
		UILabel[] pLabel 	= m_pParent.GetComponentsInChildren<UILabel>(true);
		for(i = 0; i < pLabel.Length; i++)	
		{
			if(pLabel[i].name == "NoneRewardLabel")
			{
				if(IsRewardItem())
				{
					SetActive( pLabel[i] , false );
				}
				else
				{
					SetActive( pLabel[i] , false );
				}
				
				break;
			}
		}
		
		RefreshReward();
	}	
		
	/// <summary>
	/// Linear search over only the first iCount entries, returning the matching index or -1; a null
	/// array also returns -1.
	/// </summary>
	public int IsSameItem(int[] iRewardID, int iID, int iCount)
	{
		if(iRewardID == null)
		{
			return -1;
		}

		int	i		= 0;
		
		for(i = 0; i < iCount; i++)
		{
			if(iRewardID[i] == iID)
			{
				return i;
			}
		}			
		
		return -1;
	}
	
	/// <summary>
	/// Sets each active label under pObj to the "Item" game text followed by the item ID.
	/// </summary>
	public void SetButtonText(GameObject pObj, int iIteID)
	{		
		if(pObj == null)
		{
			return;
		}

		int				i		= 0;
		UILabel[]		pUI			= pObj.GetComponentsInChildren<UILabel>();

		if(pUI == null)
		{
			return;
		}

		for(i = 0; i < pUI.Length; i++)
		{
			if(pUI[i] == null)
			{
				continue;
			}			

			pUI[i].text		= DataManager.Instance().GetGameText("Item") + iIteID;
		}
	}

	/// <summary>
	/// Callback for the intro UI opened after Next; it closes this result UI.
	/// </summary>
	private void OnIntroUI(UIBase pUI, int iSel) {
		CloseUI();
	}

	/// <summary>
	/// Ignored while the user level-up UI is open. Defeat buttons 1 to 4 count as a replay with the
	/// strengthen flag, and every exit path records flags in the replay info before changing to the
	/// lobby.
	/// </summary>
	public override void OnClick(GameObject gs)
	{
		if(gs == null)
		{
			return;
		}

		if(UIManager.Instance().IsUIName("UserLevelUpUI") == true)
		{
			return;
		}		
		
		bool bDefeat	= false;
		if(gs.name == "DefeatButton1" || gs.name == "DefeatButton2" || gs.name == "DefeatButton3" || gs.name == "DefeatButton4")
		{
			bDefeat	= true;
		}
		if(gs.name == "NextButton" || gs.name == "QuitButton" || gs.name == "ReplayButton" || bDefeat)
		{
			if(m_pRewardEffect != null)
			{
				Destroy(m_pRewardEffect);
			}
			
			if(m_pRewardBack != null)
			{
				Destroy(m_pRewardBack);
			}
			
			//-- 나가기.
			SceneManager pScene = SceneManager.Instance();

			if(pScene == null)
			{
				return;
			}
			
			LobbyScene pLobby 					= pScene.GetScene(SceneType.EScene_Lobby) as LobbyScene;
			// The lobby's replay stage type is always set back to Stage.
			pLobby.m_iReplayStageType			= EPlaySlotType.EPlaySlotType_Stage;

			if(gs.name == "QuitButton")
			{
				UIManager.Instance().m_pReplayInfo.bExitStage	= true;
			}
			else
			{
				UIManager.Instance().m_pReplayInfo.bExitStage	= false;
			}
			
			//--리플레이
			if(gs.name == "ReplayButton")
			{
				UIManager.Instance().m_pReplayInfo.bReplayStage	= true;
			}
			else
			{
				UIManager.Instance().m_pReplayInfo.bReplayStage	= false;
			}
			
			//너 강해져라.. 계속해
			if(bDefeat)
			{
				UIManager.Instance().m_pReplayInfo.bBeStrongButton	= true;
				// Defeat buttons force replay on, overriding the value set just above.
				UIManager.Instance().m_pReplayInfo.bReplayStage	= true;
			}
			else
			{
				UIManager.Instance().m_pReplayInfo.bBeStrongButton	= false;
			}
			
			//다음으로
			if(gs.name == "NextButton")
			{
				// Next clears the replay info and then advances the selected stage by one.
				UIManager.Instance().m_pReplayInfo.Init();

				JCNetworkManager.Instance.SetSelStage( JCNetworkManager.Instance.GetSelStage() + 1 );
				
				Dictionary<int, StageInfo> pDic = DataManager.Instance().GetStageDic();
				foreach(StageInfo pStageInfo in pDic.Values)
				{
					JCNetworkManager pNet = JCNetworkManager.Instance;
					
					// Stages in world 1 with no score, an index above 1 and an index ending in 1
					// (11, 21 and so on) open the intro UI after the lobby change, and return to
					// avoid a second scene change.
					if( (pNet.GetSelStage() == pStageInfo.m_Index)  &&
						(pNet.GetStageScore(pStageInfo.m_Index) == 0) &&
						(pStageInfo.m_World == 1) &&
						(pStageInfo.m_Index > 1) &&
						(pStageInfo.m_Index % 10 == 1)
						)
					{
						pScene.ChangeScene(SceneType.EScene_Lobby);
						//-- 인트로UI 노출
						UIManager.Instance().AddUI("IntroUI",new UICallback(OnIntroUI), 0);
						return;
					}
				}
			}
			
			pScene.ChangeScene(SceneType.EScene_Lobby);
		}

	}
	
	/// <summary>
	/// Per-frame driver; it returns true on every path.
	/// </summary>
	public override bool Update()
	{
		if(GetActive() == false)
		{
			return true;
		}

		base.Update();
				
		if(m_eResult == EBattleResultType.EBattleResultType_Win)
		{
			// The end-star effect counts as done when its effect object is gone, or when elapsed
			// time times 1.2 passes the first clip's length, so a 1.2 s clip finishes after just
			// over 1.0 s.
			if(iEffectCount == 1)
			{
				bool bCreate	= false;
				if(m_pEndStarEffect != null)
				{
					if(m_pEndStarEffect.m_pEffect == null)
					{
						bCreate	= true;
					}
					
					if(m_pEndStarEffect.m_pEffect != null)
					{
						Animator[]	animEffect	= m_pEndStarEffect.m_pEffect.GetComponentsInChildren<Animator>();
						if(animEffect != null && animEffect.Length > 0)
						{
							AnimatorClipInfo[] pInfo	= animEffect[0].GetCurrentAnimatorClipInfo(0);
							if(pInfo != null && pInfo.Length > 0 && ((Time.realtimeSinceStartup - m_pEndStarEffect.m_fCreateTime) * 1.2f > pInfo[0].clip.length))
							{						
								bCreate	= true;
							}
						}
					}
					
					if(bCreate)
					{
						CreateWinEffect();
					}
				}
			}
			
			// When the A effect is gone or its clip has run, the score-matched B effect is created
			// and iVictoryCount moves to 2 so this runs once. CreateWinEffect is called here only
			// when the clip finished, not when the A effect was missing.
			if(iVictoryCount == 1)
			{
				bool bVictoryCreatEffect	= false;
				if(m_pStartEffect == null)
				{
					bVictoryCreatEffect	= true;
				}
				
				if(m_pStartEffect != null && m_pStartEffect.m_pEffect != null)
				{
					Animator[]	animEffect	= m_pStartEffect.m_pEffect.GetComponentsInChildren<Animator>();
					if(animEffect != null && animEffect.Length > 0)
					{
						AnimatorClipInfo[] pInfo	= animEffect[0].GetCurrentAnimatorClipInfo(0);
						if(pInfo != null && pInfo.Length > 0 && ((Time.realtimeSinceStartup - m_pStartEffect.m_fCreateTime) * 1.2f > pInfo[0].clip.length))
						{						
							bVictoryCreatEffect	= true;
							CreateWinEffect();
						}
					}
				}
				
				if(bVictoryCreatEffect)
				{
					if(m_iScore == 1)
					{
						m_pEndEffect	= UIManager.Instance().Create2DEffect("FxVictory1B", true);
					}
					else if(m_iScore == 2)
					{
						m_pEndEffect	= UIManager.Instance().Create2DEffect("FxVictory2B", true);
					}
					else if(m_iScore == 3)
					{
						m_pEndEffect	= UIManager.Instance().Create2DEffect("FxVictory3B", true);
					}
					
					if(m_pEndEffect != null)
					{
						UIManager.Instance().SetUI2DEffectPos(m_pEndEffect, new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(-640), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-360), 0));
					}
					
					iVictoryCount++;
				}
			}
			
			// Scrolls the reward list on a win.
			UpdateScrollX(m_pScrollList, m_pGridScroll, 6, 15);
			
			//--보상 몬스터 알파 비우기
			if( Time.time - m_fItemAlphaTimer > 0.033f )
			{
				m_iItemAlphaCount += 16;
				m_fItemAlphaTimer = Time.time;
			}
		}
		else
		{
			// 레벨업 UI 띄움
			if( TutorialManager.IsVisible() == false &&
				UserLevelUpUI.m_nDefaultLevel < JCNetworkManager.Instance.GetLV() &&
				m_bLevelUpDraw == false &&
				(DataManager.Instance().GetUserExpData( JCNetworkManager.Instance.GetLV() )) != null )
			{
				// On a loss the level-up popup is requested once, under the same conditions as in
				// CreateWinEffect.
				UserLevelUpUI pUI	= (UserLevelUpUI)UIManager.Instance().GetUI("UserLevelUpUI");
				if(pUI == null && TutorialManager.IsVisible() == false)
				{
					UIManager.Instance().AddUI("UserLevelUpUI", null, 0);
				}
				m_bLevelUpDraw	= true;
			}

			m_GameMenu.gameObject.SetActive(true);
		}

		bool bDrawProgress	= true;
		// For each character slot with a card, no level-up effect yet and a positive m_iUPLevel,
		// an FxLevelUp effect is placed at the card's ScorePanel.
		for(int j = 0; j < m_iMaxSlotCount + 1; j++)
		{
			if(j < m_iMaxSlotCount)	
			{
				if(m_pResultObjs[j] != null && m_pLevelupEffets[j] == null && m_iUPLevel[j] > 0)
				{
					m_pLevelupEffets[j]	= UIManager.Instance().Create2DEffect("FxLevelUp", true);
	
					Vector3	sPos		= GetUIPos(m_pResultObjs[j],"ScorePanel");
					
					UIManager.Instance().SetUI2DEffectPos(m_pLevelupEffets[j], new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX((int)(sPos.x - 640)), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY((int)(sPos.y - 360)), 1));
				}
			}
		
			if(m_ExpSprite[j] == null)
			{
				continue;
			}
			
			bDrawProgress	= false;			
		}

		if(bDrawProgress == false)
		{
			return true;
		}
		
		if(m_WinPanel != null && m_WinPanel.gameObject.activeSelf == false)
		{
			return true;
		}

		return true;
	}

	/// <summary>
	/// Destroys the reward objects and all 2D effects, then resets the replay info and selected
	/// stage to -1 before loading the lobby.
	/// </summary>
	public void OpenLobbyUI()
	{
		if(m_pRewardEffect != null)
		{
			Destroy(m_pRewardEffect);
		}
		
		if(m_pRewardBack != null)
		{
			Destroy(m_pRewardBack);
		}
		
		SceneManager pScene = SceneManager.Instance();		
		
		UIManager.Instance().DestroyAll2DEffect();
		
		if(pScene != null)
		{
			UIManager.Instance().m_pReplayInfo.Init();
			JCNetworkManager.Instance.SetSelStage(-1);
			pScene.ChangeScene(SceneType.EScene_Lobby);
		}
	}
	
	/// <summary>
	/// Each call bumps iEffectCount. From the second call on it shows the menu and, once per
	/// result, requests the level-up popup when the user level passed the default level, no
	/// tutorial is showing and user EXP data exists for the new level.
	/// </summary>
	public void CreateWinEffect()
	{
		iEffectCount++;
		
		if(iEffectCount >= 2)
		{
			if( TutorialManager.IsVisible() == false &&
				UserLevelUpUI.m_nDefaultLevel < JCNetworkManager.Instance.GetLV() &&
				m_bLevelUpDraw == false &&
				(DataManager.Instance().GetUserExpData( JCNetworkManager.Instance.GetLV() )) != null )
			{
				UserLevelUpUI pUI	= (UserLevelUpUI)UIManager.Instance().GetUI("UserLevelUpUI");
				if(pUI == null && TutorialManager.IsVisible() == false)
				{
					UIManager.Instance().AddUI("UserLevelUpUI", null, 0);
				}
				m_bLevelUpDraw	= true;
			}
			m_GameMenu.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Lets other code check whether the level-up popup was already requested.
	/// </summary>
	public bool GetLvUPDraw()
	{
		return m_bLevelUpDraw;
	}
}
