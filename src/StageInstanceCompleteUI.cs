/*
 * Drives the result screen shown after an instance stage: it fills in the player's level, EXP bar,
 * play time and two merged reward lists, plays a chain of 2D win effects, and handles the quit and
 * replay buttons. Create must run before SetWinResult, because SetWinResult reads m_pTransList,
 * which Create fills. SetWinResult builds the screen from JCNetworkManager data and from the
 * static before-stage snapshots. Update runs each frame while the screen is active. It advances
 * the effect chain through iVictoryCount and iEffectCount, opens the level-up popup once and
 * scrolls both reward grids. Replay runs equipment, energy, gem and boss-stage checks before
 * asking MapStartUI to send the completion request.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageInstanceCompleteUI : ResultUI {
    /// <summary>
    /// Every Transform under the parent, inactive ones included, captured in Create and searched by
    /// name in SetWinResult and Update to find "UserProf".
    /// </summary>
    Transform[] m_pTransList = null;

    public static float fUnitOffset = 138;
    public static float fRewardOffset = 112;

    /// <summary>
    /// Scroll entries for the fixed (bonus) rewards, filled by SetScrollList in SetWinResult; the
    /// random rewards go into the inherited m_pScrollList.
    /// </summary>
    protected List<ScrollData> m_pBonusList = new List<ScrollData>();

    public int m_iSel = 0;
    public bool m_bGetReward = false;
    protected bool m_bScrollEnd = false;
	protected UIGrid	 m_pGridBonus	= null;
    public GameObject m_GameMenu = null;
	public GameObject	m_WinPanel		= null;
	public GameObject	m_DefeatPanel		= null;
	public GameObject 	m_FxCamera = null;
	public UILabel		m_pLabelTimeNumber = null;	//제한시간 갯수
	public UISprite		m_pInstanceItem	= null;	//강화경험치시 인스턴스던전 또는 보석표시
    /// <summary>
    /// Merged random rewards, one distinct item ID per slot, with its summed count at the same
    /// index; an ID of 0 marks an unused slot. The 50 slots match the 50 server entries scanned, so
    /// merging can never run past the end.
    /// </summary>
    private int [] iRandomRewardID		= new int[50];
    private int [] iRandomRewardCount	= new int[50];
    
    /// <summary>
    /// Same layout as the random arrays, but for the fixed rewards shown in the bonus grid.
    /// </summary>
    private int [] iFixedRewardID		= new int[50];
    private int [] iFixedRewardCount	= new int[50];
    
    /// <summary>
    /// These four arrays are sized m_iMaxSlotCount+1 and filled only at index m_iMaxSlotCount, so
    /// with one slot, index 1 holds the player's bar and index 0 stays unused.
    /// </summary>
    public UISprite[]	m_ExpSprite	= null;
    public int[]		m_iUPLevel	= null;
    public float[]		m_fBeginExp	= null;
    public float[]		m_fLastExp	= null;
    public float		m_UEXPBarSizeX	= 0f;
    public float		m_UEXPBarSizeY	= 0f;
	
    public float		m_EXPBarSizeX	= 0f;
    public float		m_EXPBarSizeY	= 0f;
	public float		m_HPBarSizeX	= 0f;
    public float		m_HPBarSizeY	= 0f;
	
	public GameObject 	m_pRewardEffect = null;
	public GameObject 	m_pRewardBack = null;
	
	protected bool		m_bScaleEnd		= false;
	/// <summary>
	/// Counts CreateWinEffect calls; the second call shows the game menu.
	/// </summary>
	public int iEffectCount = 0;	
	/// <summary>
	/// Becomes 1 in SetWinResult, which lets Update watch the start effect; Update raises it to 2
	/// once the end effect is created, so that block runs only once.
	/// </summary>
	public int iVictoryCount = 0;
	
	public UI2DEffect		m_pBackEffect	= null;
	public UI2DEffect 		m_pStartEffect	= null;
	public UI2DEffect 		m_pEndEffect	= null;
	public UI2DEffect 		m_pEndStarEffect= null;
	
	UI2DEffect [] m_pLevelupEffets	= null;
	
	public int iWinStarCount = 3;
    /// <summary>
    /// Snapshots from before the stage. They must hold the pre-stage values, or the gained EXP text
    /// and the level-up count come out wrong.
    /// </summary>
    public static int m_iBeforeExp;
	public static float m_fBeforeExpPer;
    public static int m_iBeforeLv;
	UITextureInfo	pTexLeader 	= null;
	
	/// <summary>
	/// Set to 1 in SetWinResult, which sizes the EXP arrays to 2 and m_pLevelupEffets to 1.
	/// </summary>
	public int m_iMaxSlotCount = 0;
	/// <summary>
	/// Makes Update open the level-up popup at most once per result; SetWinResult resets it.
	/// </summary>
	bool m_bLevelUpDraw = false;
    /// <summary>
    /// Static flag marking that a completion request has been sent; Create clears it and the replay
    /// path sets it before SendComplete.
    /// </summary>
    public static bool m_bServerWait = false;

	public override void Create()
	{
		// Captured before base.Create so the list covers the whole hierarchy, inactive children
		// included (the true argument).
		m_pTransList = m_pParent.GetComponentsInChildren<Transform>(true);
		m_fItemAlphaTimer = Time.time;
		
		base.Create();
		
		// Both first reward-template buttons start hidden; SetWinResult later uses them as
		// templates for the reward grids.
		UIButton[] pCompo = m_pParent.GetComponentsInChildren<UIButton>(true);
        for(int i = 0; i < pCompo.Length; i++) {
            if(pCompo[i].name == "RewardButton1") {
                SetActive(pCompo[i], false);
            }
            else if(pCompo[i].name == "BonusButton1") {
                SetActive(pCompo[i], false);
            }
       }			
		
		UISprite[] sprite = m_pParent.GetComponentsInChildren<UISprite>(true);
		for( int i = 0; i < sprite.Length; i++)
		{
			// No break here, so if several sprites share this name, the last one found is kept.
			if(sprite[i].name == "InstanceItem")
			{
				m_pInstanceItem = sprite[i];
			}
		}
		
		UILabel[] label = m_pParent.GetComponentsInChildren<UILabel>(true);
		for( int i = 0; i < label.Length; i++)
		{
			if(label[i].name == "InstanceLabel")
			{
				m_pLabelTimeNumber = label[i];
				break;
			}
		}
			
		// Needs the sprite and label found just above; both are dereferenced without null checks.
		RefreshMapStartUseItem();
        m_bServerWait = false;
		m_pPlaySound = SoundManager.Instance().PlayEffect("WIN_02", false);
	}

    /// <summary>
    /// True when any random reward slot holds a nonzero ID, meaning at least one random reward was
    /// merged in SetWinResult.
    /// </summary>
    bool IsRandomRewardItem()
    {
        for(int i = 0; i < 50; i++)
        {
            if(iRandomRewardID[i] != 0)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// The same test on the fixed reward slots.
    /// </summary>
    bool IsFixedRewardItem()
    {
        for(int i = 0; i < 50; i++)
        {
            if(iFixedRewardID[i] != 0)
            {
                return true;
            }
        }
        return false;
    }
	
	public AudioSource m_pPlaySound = null;
	/// <summary>
	/// Builds the whole win screen in one pass. It starts the back and start effects, sets the
	/// leader icon, EXP bar and labels, binds panels and grids by name, merges the server reward
	/// lists and fills both grids. iCheckItem is passed through to SetScrollList unchanged.
	/// </summary>
	public void SetWinResult(int iCheckItem)
	{
		m_bLevelUpDraw = false;
		
		m_pBackEffect = UIManager.Instance().Create2DEffect("FxBack", true);
		UIManager.Instance().SetUI2DEffectPos(m_pBackEffect, new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(-130), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-269), 1));
		
		m_pStartEffect = UIManager.Instance().Create2DEffect("FxGameResultA", false);
		if(m_pStartEffect != null)
		{
			UIManager.Instance().SetUI2DEffectPos(m_pStartEffect, new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(-130), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-269), 1));
		}
		
		// Starts the chain that Update drives: iVictoryCount becomes 1 and CreateWinEffect makes
		// iEffectCount 1. The menu appears only after a second CreateWinEffect call.
		iVictoryCount++;
		CreateWinEffect();
				
        int i=0;
        GameScene pScene = SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;
			
		m_iMaxSlotCount = 1;
		
		m_ExpSprite = new UISprite[m_iMaxSlotCount+1];
		
		m_iUPLevel	= new int[m_iMaxSlotCount+1];
		m_fBeginExp	= new float[m_iMaxSlotCount+1];
		m_fLastExp	= new float[m_iMaxSlotCount+1];
		
		UISprite[] sprite = m_pParent.GetComponentsInChildren<UISprite>(true);
		if(sprite == null)
		{
			return;
		}
		
		JCItemCharacter pCharacter = JCNetworkManager.Instance.FindSlotCharacter(EPlaySlotType.EPlaySlotType_Leader, 0);
		if(pCharacter != null)
		{
			CharacterData chr = DataManager.Instance().GetCharacterData(pCharacter.m_TID);
			// The icon number is iIconID*10 + iDisplayID, padded to four digits; for example
			// iIconID 12 and iDisplayID 3 give "unit/icon_0123".
			string strIcon = "unit/icon_" + string.Format("{0:0000}", (chr.iIconID * 10 + chr.iDisplayID));
            pTexLeader = UIManager.Instance().GetUITex(strIcon);
			
			if(pTexLeader != null)
			{			
			for( int j = 0; j < m_pTransList.Length; j++)
			{
			        if (m_pTransList[j].name == "UserProf")
			        {
				        UITexture [] pChildCompo = m_pTransList[j].gameObject.GetComponentsInChildren<UITexture>(true);
				        for(int k = 0; k < pChildCompo.Length; k++ )
				        {
					        if(pChildCompo[k].name == "ItemCard")
					        {
						        // Every UITexture named "ItemCard" under "UserProf" gets the
						        // leader texture, not just the first.
						        pChildCompo[k].SetCustomTexture(pTexLeader);
					        }
				        }
			        }
			}
			
			}
		}
		
        for (i = 0; i < sprite.Length; i++)
        {
            if (sprite[i].name == "UserExpSprite")
            {
                m_ExpSprite[m_iMaxSlotCount] = sprite[i];
                
                m_fLastExp[m_iMaxSlotCount] = JCNetworkManager.Instance.GetEXPPercent();
                m_fBeginExp[m_iMaxSlotCount] = m_fBeforeExpPer;
                // This is the number of levels gained during the stage; for example, level 5
                // before and 6 now gives 1. Update shows the level-up effect when it is above 0.
                m_iUPLevel[m_iMaxSlotCount] = JCNetworkManager.Instance.GetLV() - m_iBeforeLv;
                				
	            m_UEXPBarSizeX = m_ExpSprite[m_iMaxSlotCount].transform.localScale.x;
	            m_UEXPBarSizeY = m_ExpSprite[m_iMaxSlotCount].transform.localScale.y;
				
					// Above the max level the bar is left untouched.
					if(JCNetworkManager.Instance.m_UserLevel <= DataManager.Instance().m_iUserMaxLevel)
					{
		                if (pScene.GetResultExp() > 0)
		                {
		                    // Places the bar at the pre-stage percentage first, then animates
		                    // toward the target in the next call.
		                    SetProgress(true, m_ExpSprite[m_iMaxSlotCount], m_UEXPBarSizeX, m_UEXPBarSizeY, m_fBeginExp[m_iMaxSlotCount], false, 0.05f);

		                    // The target is levels gained plus the current percentage, so a
		                    // level-up pushes it past 1. For example, 0 + 0.6 = 0.6 takes the
		                    // first branch, while 1 + 0.3 = 1.3 takes the second branch, which
		                    // passes true as the first argument.
		                    if (m_iUPLevel[m_iMaxSlotCount] + m_fLastExp[m_iMaxSlotCount] <= 1f)
		                    {
		                        SetProgress(false, m_ExpSprite[m_iMaxSlotCount], m_UEXPBarSizeX, m_UEXPBarSizeY, m_iUPLevel[m_iMaxSlotCount] + m_fLastExp[m_iMaxSlotCount], true, 0.05f);
		                    }
		                    else
		                    {
		                        SetProgress(true, m_ExpSprite[m_iMaxSlotCount], m_UEXPBarSizeX, m_UEXPBarSizeY, m_iUPLevel[m_iMaxSlotCount] + m_fLastExp[m_iMaxSlotCount], true, 0.05f);
		                    }
		                }
		                else
		                    SetProgress(true, m_ExpSprite[m_iMaxSlotCount], m_UEXPBarSizeX, m_UEXPBarSizeY, JCNetworkManager.Instance.GetEXPPercent(), false, 0.05f);
					}
            }
        }

        UILabel[] label = m_pParent.GetComponentsInChildren<UILabel>(true);
        if (label == null)
            return;

        for (i = 0; i < label.Length; i++)
        {
            if (label[i].name == "LevelLabel")
                label[i].text = "LV." + JCNetworkManager.Instance.GetLV();
            else if (label[i].name == "NameLabel")
                label[i].text = JCNetworkManager.Instance.GetNickName();
			else if (label[i].name == "PalyTimeLabel")
				{
					// Play time is split into minutes and seconds, each padded to two digits; for
					// example, 125 seconds gives "02:05". Minutes are not capped, so 600 seconds
					// or more gives "10:" and up.
					int time = (int)(pScene.GetPlayTime()); 
					int iMin  = time / 60;
					int iSec  = time % 60;
					if(iMin >= 10)
						label[i].text = iMin.ToString() + ":" ;
					else
						label[i].text = "0" + iMin + ":";

					if(iSec >= 10)
						label[i].text += iSec.ToString();
					else
						label[i].text += "0"+ iSec.ToString();
				}
            else if (label[i].name == "UserExpLabel")
            {
					if(JCNetworkManager.Instance.m_UserLevel <= DataManager.Instance().m_iUserMaxLevel)
					{
		                // "MAX" appears only at the max level with current EXP equal to the
		                // next-level requirement; in every other case the label shows the current
		                // value over the requirement.
		                if (JCNetworkManager.Instance.m_UserLevel == DataManager.Instance().m_iUserMaxLevel && 
		                    JCNetworkManager.Instance.GetNowLevelExp() == JCNetworkManager.Instance.GetNextLevelExp())
		                {
		                    label[i].text = "MAX";
		                }
		                else
		                {
		                    label[i].text = JCNetworkManager.Instance.GetNowLevelExp().ToString() + "/" + JCNetworkManager.Instance.GetNextLevelExp().ToString();
		                }
					}
            }
            else if (label[i].name == "GainExpLabel")
                label[i].text = "EXP +" + (JCNetworkManager.Instance.GetEXP() - m_iBeforeExp);
        }
		
		Transform[] pChildTransform = m_pParent.GetComponentsInChildren<Transform>(true);
		
        GameObject go_reward = null;
		GameObject go_bonus = null;
		
		if(pChildTransform != null)
		{
			for( i = 0;i < pChildTransform.Length; i++)
			{
                if( pChildTransform[i].name == "MenuButton")
                {
                    m_GameMenu = pChildTransform[i].gameObject;
                    m_GameMenu.SetActive(true);
                }
                else if(pChildTransform[i].name == "ScorePanel")
				{
                    m_WinPanel = pChildTransform[i].gameObject;
                    m_WinPanel.SetActive(true);
				}
                else if (pChildTransform[i].name == "Defeat")
                {
                    m_DefeatPanel = pChildTransform[i].gameObject;
                    // The defeat panel is shown only for a loss result and hidden for every other
                    // result.
                    if (m_eResult == EBattleResultType.EBattleResultType_Lose)
                    {
                        m_DefeatPanel.SetActive(true);
                    }
                    else
                    {
                        m_DefeatPanel.SetActive(false);
                    }
                }
				else if(pChildTransform[i].name == "RewardButton1")
				{
					go_reward = pChildTransform[i].gameObject;
					// The template buttons' parent grids become the grids that SetScrollList fills
					// and Reposition lays out.
					m_pGridScroll = go_reward.transform.parent.GetComponent<UIGrid>();
				}
				else if(pChildTransform[i].name == "BonusButton1")
				{
					go_bonus = pChildTransform[i].gameObject;
					m_pGridBonus = go_bonus.transform.parent.GetComponent<UIGrid>();
				}
				else if( pChildTransform[i].name == "FxCamera")
				{
					pChildTransform[i].gameObject.SetActive(true);
				}
			}
		}

        // One level-up effect slot per character slot; Update creates the effect lazily.
        m_pLevelupEffets = new UI2DEffect[m_iMaxSlotCount];

        int iCount = 0;
        // Merges duplicate item IDs from the 50 server entries and skips empty ones. For example,
        // the entries [A x2, 0, B x1, A x3] become IDs [A, B] with counts [5, 1]. iCount is the
        // number of distinct IDs so far.
        for (i = 0; i < 50; i++)
        {
            if (JCNetworkManager.Instance.m_RandomReward[i].m_ItemTID == 0)
                continue;

            // The search covers only the first iCount slots, which are the ones filled so far.
            int iCheck = IsSameItem(iRandomRewardID, JCNetworkManager.Instance.m_RandomReward[i].m_ItemTID, iCount);
            if (iCheck != -1)
            {
                iRandomRewardCount[iCheck] += JCNetworkManager.Instance.m_RandomReward[i].m_ItemCount;
            }
            else
            {
                iRandomRewardID[iCount] = JCNetworkManager.Instance.m_RandomReward[i].m_ItemTID;
                iRandomRewardCount[iCount] += JCNetworkManager.Instance.m_RandomReward[i].m_ItemCount;
                iCount ++;
            }
        }   
        
        // The same merge for the fixed rewards, with its own distinct-ID counter.
        int iCount2 = 0;
        for (i = 0; i < 50; i++)
        {
            if (JCNetworkManager.Instance.m_FixedReward[i].m_ItemTID == 0)
                continue;

            int iCheck = IsSameItem(iFixedRewardID, JCNetworkManager.Instance.m_FixedReward[i].m_ItemTID, iCount2);
            if (iCheck != -1)
            {
                iFixedRewardCount[iCheck] += JCNetworkManager.Instance.m_FixedReward[i].m_ItemCount;
            }
            else
            {
                iFixedRewardID[iCount2] = JCNetworkManager.Instance.m_FixedReward[i].m_ItemTID;
                iFixedRewardCount[iCount2] += JCNetworkManager.Instance.m_FixedReward[i].m_ItemCount;
                iCount2 ++;
            }
        }
        
        SetScrollList(iRandomRewardID, iRandomRewardCount, m_pScrollList, iCheckItem, go_reward);
        m_pGridScroll.Reposition();

        SetScrollList(iFixedRewardID, iFixedRewardCount, m_pBonusList, iCheckItem, go_bonus);
        m_pGridBonus.Reposition();
		
		// When no random reward arrived, the first "NoneRewardLabel" is shown in its place.
		if(IsRandomRewardItem() == false)
		{
			UILabel[] pCompos = m_pParent.GetComponentsInChildren<UILabel>(true);
			for(i = 0; i < pCompos.Length; i++)
			{
				if(pCompos[i].name == "NoneRewardLabel")
				{
					SetActive(pCompos[i], true);
					break;
				}
			}
		}
		
		RefreshReward();
	}
	
	/// <summary>
	/// Shows which start item the MapStartUI timer count refers to. A true result from
	/// RefreshTimeNumber shows the gem icon, and false shows the instance item icon. The count
	/// comes from the out value. Returns early if MapStartUI is not open.
	/// </summary>
	public void RefreshMapStartUseItem()
	{
		MapStartUI pUI = (MapStartUI)UIManager.Instance().GetUI("MapStartUI");
		if(pUI == null)
		{
			return;
		}
		
		int iCount = 0;
		if(pUI.RefreshTimeNumber(out iCount) == false)
		{
			m_pInstanceItem.spriteName = "InstanceItem";
		}
		else
		{
			m_pInstanceItem.spriteName = "GemIcon";
		}
		
		m_pLabelTimeNumber.text = string.Empty + iCount;
		
		
		// Both booster checks on MapStartUI are set back to true after the count is shown.
		pUI.BoosterItemCheakChange(MapStartUI.EBOOSTERITEM.E_EXP, true);
		pUI.BoosterItemCheakChange(MapStartUI.EBOOSTERITEM.E_ITEM, true);
	}
	
    /// <summary>
    /// Linear search of the first iCount entries. It returns the index of the first match, or -1
    /// for no match or a null array.
    /// </summary>
    public int IsSameItem(int[] iRewardID, int iID, int iCount)
    {
        if (iRewardID == null)
            return -1;

        int i = 0;
        for (i = 0; i < iCount; i++)
        {
            if (iRewardID[i] == iID)
            {
                return i;
            }
        }
        return -1;
    }
	
    /// <summary>
    /// Sets every active child label to the "Item" game text followed by the ID. Inactive labels
    /// are skipped, because the includeInactive argument is not passed.
    /// </summary>
    public void SetButtonText(GameObject pObj, int iIteID)
    {
        if (pObj == null)
            return;

        int i = 0;
        UILabel[] label = pObj.GetComponentsInChildren<UILabel>();
        if (label == null)
            return;

        for (i = 0; i < label.Length; i++)
        {
            if (label[i] == null)
                continue;

            label[i].text = DataManager.Instance().GetGameText("Item") + iIteID;
        }
    }
	
	/// <summary>
	/// Popup-open callback; the selection value passed to AddUI, 3 on the replay path, is cast to
	/// the purchase screen type.
	/// </summary>
	public void OnPurchaseUI(UIBase pUI, int iSel)
	{
        ((PurchaseUI)pUI).RefreshPurchase((PurchaseUIType)iSel);
	}
	
	/// <summary>
	/// Open callback for the equipment-full popup. It writes the current equipment count over the
	/// VIP equipment limit in red into every "EquipMaxLabel", provided VIP data exists for the
	/// level.
	/// </summary>
	public void OnMaxEquip(UIBase pUI, int iSel)
	{
		GameObject parent = pUI.GetParentUI();
		UILabel[] pCompo = parent.GetComponentsInChildren<UILabel>(true);
		
		for(int i = 0; i < pCompo.Length; i++)
		{
			if(pCompo[i].name == "EquipMaxLabel")
			{
				VIPExpData pVIPData = DataManager.Instance().GetVIPExpData(JCNetworkManager.Instance.m_VIPLevel);
				if(pVIPData != null)
				{
                    SetColor(pCompo[i], Color.red);
					pCompo[i].text = JCNetworkManager.Instance.GetEquipItemCount().ToString() + "/" + pVIPData.Benefit[(int)EVIPBenefitType.EquipmentMax];
					pCompo[i].gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// OK callback of the equipment-full popup; on OK it opens the inventory, and OnInvenUI then
	/// takes over.
	/// </summary>
	public void ReqMaxEquip(bool bOk)
	{
		if(bOk)
		{
			UIManager.Instance().AddUI("InvenUI", OnInvenUI, 0);
		}
	}
	
	/// <summary>
	/// Runs when the inventory opens. It closes this result screen, hides MapStartUI, shows the top
	/// menu of the background UI and jumps to the equipment menu.
	/// </summary>
	public void OnInvenUI(UIBase pUI, int iSel)
	{
		CloseUI();
		MapStartUI pMapUI = UIManager.Instance().GetUI("MapStartUI") as MapStartUI;
		if(pMapUI != null)
		{
			pMapUI.SetActive(false);
		}
		
		AllBGUI pAllBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		if(pAllBGUI != null)
		{
			pAllBGUI.SetActiveTopMenu(true);
		}
		
		InvenUI pInven = pUI as InvenUI;
		if(pInven != null)
		{
			pInven.GoEquipMenu();
		}		
	}

	public override bool CloseUI()
	{
        // Unregisters this screen from UIManager before the base close runs.
        UIManager.Instance().RemoveUI("StageInstanceCompleteUI");

        return base.CloseUI();
	}
	
	public override void OnClick(GameObject gs)
	{
		if(gs == null)
		{
			return;
		}
        // All clicks are ignored while the level-up popup is open.
        if( UIManager.Instance().IsUIName("UserLevelUpUI") )
        {
            return;
        }
        // Quit and Replay both tear down the effects, sound, textures and this UI first. Replay
        // then goes through its checks in order: equipment limit, energy, then the gem prompt, and
        // finally the boss-stage purchase or a direct send.
        if (gs.name == "QuitButton" || gs.name == "ReplayButton")
		{
			if(m_pRewardEffect != null)
			{
				GameObject.Destroy(m_pRewardEffect);
			}
	
			if(m_pRewardBack != null)
			{
				GameObject.Destroy(m_pRewardBack);
			}
			
            SceneManager pManager = SceneManager.Instance();
            if(pManager != null)
            {
				UIManager.Instance().Destroy2DEffect(m_pBackEffect);
				UIManager.Instance().Destroy2DEffect(m_pStartEffect);
				UIManager.Instance().Destroy2DEffect(m_pEndEffect);
				UIManager.Instance().Destroy2DEffect(m_pEndStarEffect);
				
				if(m_pLevelupEffets != null)
				{
					for(int i = 0; i < m_pLevelupEffets.Length; i++)
					{
						UIManager.Instance().Destroy2DEffect(m_pLevelupEffets[i]);
					}
				}
				
				// The four effect fields are nulled after destruction, but the level-up effect
				// entries are not.
				m_pBackEffect = null;
				m_pStartEffect = null;
				m_pEndEffect = null;
				m_pEndStarEffect = null;			
				
				if(m_pPlaySound != null)
				{
				SoundManager.Instance().StopEffect(m_pPlaySound);
				}
				
				UIManager.Instance().RemoveUI("StageInstanceCompleteUI");
            	UIManager.Instance().ClearPieceTexture();
            	Resources.UnloadUnusedAssets();

				MapStartUI pMapUI = UIManager.Instance().GetUI("MapStartUI") as MapStartUI;
				if(pMapUI != null && pMapUI.m_pButtonHero != null)
				{
					// Refreshes the "new" marker on the hero button of MapStartUI.
					SetNewIcon(pMapUI.m_pButtonHero.gameObject, "Newimg", JCNetworkManager.Instance.IsCheckHeroNew());
				}
				
                if (gs.name == "ReplayButton")
                {
                    VIPExpData pVIPData = DataManager.Instance().GetVIPExpData(JCNetworkManager.Instance.m_VIPLevel);
                    // Replay stops at the equipment-full popup when the equipment count exceeds
                    // the VIP limit; a count equal to the limit passes.
                    if (pVIPData != null && JCNetworkManager.Instance.GetEquipItemCount() > pVIPData.Benefit[(int)EVIPBenefitType.EquipmentMax])
                    {
                        UIManager.Instance().OpenPopup(ReqMaxEquip, OnMaxEquip, DataManager.Instance().GetGameText("EErrorType_EquipmentFull"), ePopupType.ePopup_EquipFull, ePopupButtonType.eOKCancel, 0, 0, string.Empty);
                    }
                    else 
                    {
                        StageInfo pStageInfo = DataManager.Instance().GetStageInfo(JCNetworkManager.Instance.GetSelStage());
                        // Not enough energy for the selected stage opens the insufficient-funds
                        // popup instead of replaying.
                        if (JCNetworkManager.Instance.GetEnergy() < pStageInfo.m_Energy)
                        {
                            UIManager.Instance().OpenPopup(null, null, string.Empty, ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, 2011, 0, string.Empty);
                        }
                        else 
                        {
							int iTimeNumber = 0;
							// When RefreshTimeNumber reports true, the same condition that shows
							// the gem icon, the player must confirm a gem prompt first;
							// SendCompleteFunc sends on OK.
							if(pMapUI != null && pMapUI.RefreshTimeNumber(out iTimeNumber))
							{
								UIManager.Instance().OpenPopup(SendCompleteFunc, null, DataManager.Instance().GetGameText("Instant_ReqGem"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0, string.Empty);
							}
							else
							{
								bool bBossStage = false;
	                            // A stage counts as a boss stage if any spawn entry has m_Boss
	                            // equal to 1.
	                            for (int i = 0; i < pStageInfo.m_SpawnList.Count; i++)
	                            {
	                                if (pStageInfo.m_SpawnList[i].m_Boss == 1)
	                                {
	                                    bBossStage = true;
	                                    break;
	                                }
	                            }
	                            if (bBossStage)
	                            {
	                                int iMax = JCNetworkManager.Instance.GetBossStageResetCount(pStageInfo.m_Index);
	                                int iMaxMax = JCNetworkManager.Instance.GetBossStageResetCountMax(pStageInfo.m_Index);
	                                int iPlay = JCNetworkManager.Instance.GetBossStagePlayCount(pStageInfo.m_Index);
	                                // When the boss stage has a play count of 0 and already has a
	                                // score, it opens the purchase screen (type 3) instead of
	                                // sending, unless that screen is already open.
	                                if (iPlay == 0 && JCNetworkManager.Instance.GetStageScore(pStageInfo.m_Index) > 0)
	                                {
										PurchaseUI pPurchase = UIManager.Instance().GetUI("PurchaseUI") as PurchaseUI;
										if(pPurchase == null)
										{
	                                		UIManager.Instance().AddUI("PurchaseUI", OnPurchaseUI, 3);	                                    
										}
	                                   
	                                }
	                                else
	                                {
	                                    // m_bServerWait is set before sending, so other code can
	                                    // tell a completion request is in flight. Create clears
	                                    // it.
	                                    // pMapUI is null-checked here, as above.
	                                    if (pMapUI != null)
	                                    {
	                                        m_bServerWait = true;
	                                        pMapUI.SendComplete();
	                                    }
	                                }
	                            }
	                            else
	                            {
									if (pMapUI != null)
									{
										m_bServerWait = true;
										pMapUI.SendComplete();
									}
	                            }
							}
                        }
                    }
                }
            }
        }
    }
	
	/// <summary>
	/// Confirm callback of the gem prompt; on OK it asks MapStartUI to send the completion request.
	/// </summary>
	public void SendCompleteFunc(bool bOK)
	{
		if(bOK)
		{	
			MapStartUI pUI = (MapStartUI)UIManager.Instance().GetUI("MapStartUI");
			if(pUI != null)
			{
				pUI.SendComplete();
			}
		}
	}
	
    public override bool Update()
    {
        // Returning true while inactive skips all per-frame work, including the base update.
        if (GetActive() == false)
            return true;

        base.Update();

        //최초 lv 1 보다 높을 경우 
        if( m_GameMenu != null && m_GameMenu.activeSelf == true &&
            UserLevelUpUI.m_nDefaultLevel < JCNetworkManager.Instance.GetLV() &&
            m_bLevelUpDraw == false && DataManager.Instance().GetUserExpData( JCNetworkManager.Instance.GetLV() ) != null )
        {			
           	// Opened only when the menu is active, the level exceeds the default level and EXP
           	// data exists for the current level; m_bLevelUpDraw keeps it to one time.
           	UserLevelUpUI pUI = (UserLevelUpUI)UIManager.Instance().GetUI("UserLevelUpUI");

            if (pUI == null)
            {
            	UIManager.Instance().AddUI("UserLevelUpUI", null, 0);
            }
			
			m_bLevelUpDraw = true;
        }
		
		// Waits for the end star effect to finish. That happens when its effect object is gone or
		// when real elapsed time times 1.2 exceeds the first animator's clip length. It then calls
		// CreateWinEffect again.
		if(iEffectCount == 1)
		{
			bool bStarChange = false;
			if(m_pEndStarEffect != null)
			{
				if(m_pEndStarEffect.m_pEffect == null)
				{
					bStarChange = true;
				}
				
				if(m_pEndStarEffect.m_pEffect != null)
				{
					Animator[] pAnis = m_pEndStarEffect.m_pEffect.GetComponentsInChildren<Animator>();
					if(pAnis != null && pAnis.Length > 0)
					{
						AnimatorClipInfo[] pInfo = pAnis[0].GetCurrentAnimatorClipInfo(0);
						if(pInfo != null && pInfo.Length > 0)
						{
							// Scaling by 1.2 ends the wait at about 83% of the clip; for example,
							// with a 2.4 s clip it triggers once more than 2.0 s have passed.
							if((Time.realtimeSinceStartup - m_pEndStarEffect.m_fCreateTime) * 1.2f > pInfo[0].clip.length)
							{
								bStarChange = true;
							}
						}
					}
				}
				
				if(bStarChange)
				{
					CreateWinEffect();
				}
			}
		}
		
		
		// While the start effect plays, iVictoryCount stays at 1. When the effect is missing or
		// its clip has nearly finished, the "FxGameResultB" end effect is created and the counter
		// moves to 2, so this block never repeats.
		if(iVictoryCount == 1)
		{
			bool bVictoryChange = false;
			
			if(m_pStartEffect == null)
			{
				bVictoryChange = true;
			}
			
			if(m_pStartEffect != null)
			{
				if(m_pStartEffect.m_pEffect == null)
				{
					bVictoryChange = true;
				}
				else
				{
					Animator[] pAnis = m_pStartEffect.m_pEffect.GetComponentsInChildren<Animator>();
					if(pAnis != null && pAnis.Length > 0)
					{
						AnimatorClipInfo[] pInfo = pAnis[0].GetCurrentAnimatorClipInfo(0);
						if(pInfo != null && pInfo.Length > 0)
						{
							if((Time.realtimeSinceStartup - m_pStartEffect.m_fCreateTime) * 1.2f > pInfo[0].clip.length)
							{
								bVictoryChange = true;
								// This second CreateWinEffect call brings iEffectCount to 2, which
								// shows the game menu. A missing start effect skips this call.
								CreateWinEffect();
							}
						}
					}
				}
			}
			
			if(bVictoryChange)
			{		
					
				m_pEndEffect = UIManager.Instance().Create2DEffect("FxGameResultB", true);
				if(m_pEndEffect != null)
				{
					UIManager.Instance().SetUI2DEffectPos(m_pEndEffect, new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(-130), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-269), 1));				
	
				}
				iVictoryCount ++;
			}
		}
		
		// With m_iMaxSlotCount 1 only i = 0 runs. It reads the level gain at i+1, where
		// SetWinResult stored the player's data, and creates the level-up effect once over
		// "UserProf".
		for(int i = 0; i < m_iMaxSlotCount+1; i++)
		{
			if(i<m_iMaxSlotCount)
			{
				if(m_pLevelupEffets[i] == null && m_iUPLevel[i+1] > 0 )
				{
					m_pLevelupEffets[i] = UIManager.Instance().Create2DEffect("FxLevelUp", true);
					for( int j = 0; j < m_pTransList.Length; j++)
					{
					    if (m_pTransList[j].name == "UserProf")
					    {
							Vector3 vpos = GetUIPos(m_pTransList[j].gameObject, "ScorePanel");
							// The position relative to "ScorePanel" is shifted by 640 and 360
							// before being converted to effect coordinates.
							UIManager.Instance().SetUI2DEffectPos(m_pLevelupEffets[i], new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX((int)(vpos.x-640)), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY((int)(vpos.y-360)), 1));							
					    }
					}
				}
			}
		}
		
        // Both reward grids scroll every frame with the same arguments.
        UpdateScrollX(m_pScrollList, m_pGridScroll, 6, 15);
        UpdateScrollX(m_pBonusList, m_pGridBonus, 6, 15);
		
        // Every 0.033 s or more, the item alpha counter steps by 16.
        if (Time.time - m_fItemAlphaTimer > 0.033f)
        {
            m_iItemAlphaCount+=16;
            m_fItemAlphaTimer = Time.time;
        }
			
        return true;
    }
	
	/// <summary>
	/// Each call advances iEffectCount. From the second call on it activates the game menu, which
	/// must already be bound by SetWinResult.
	/// </summary>
	public void CreateWinEffect()
	{
		iEffectCount ++;
		if(iEffectCount >= 2)
		{
			m_GameMenu.gameObject.SetActive(true);
		}
	}
}
