/*
 * Drives a sixteen-box board minigame screen: Create caches the scene's child objects by name,
 * fills the reward row and places item effects on the boxes, then sends the enter request.
 * SetDataInitialize restores finish count, taken boxes and both pieces from server data, and
 * SetThrowResult loads the server's list of actions. Update then plays these actions one at a time
 * as a frame-driven state machine: effect timers, piece movement, catch portrait and reward
 * popups. The flags m_bStart, m_fActionFrame, m_RewardType and m_iAction are shared between
 * Update, DiceBoardStart, PushReward and the popup callbacks, and together they decide which step
 * runs next.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventNewyearUI : UIBase
{
	enum eDiceType
    {
		Do,
		Gea,
		Girl,
        Yutt,
        Mo,
        BackDo,
		MAX,
	}

	enum eItemType
	{
		Gold,
		Power,
		Puzzle,
		Ruby,
		MAX,
	}

	enum eRewardType
	{
		Board,
		Catch,
		Taken,
		Finish,
		MAX
	}

	/// <summary>
	/// Number of boxes on the board; m_pBoxes, m_pBoxesItem and m_bGetReward are all indexed by box
	/// number from 0 to 15, and piece movement wraps around at this count.
	/// </summary>
	const int iBoxCount = 16;

	UILabel m_pLabelReset = null;
	UILabel m_pLabelPortraitDesc = null;
	UILabel m_pLabelFinishCount = null;

	UILabel[] m_pLabelItemName = new UILabel[5];
	UILabel[] m_pLabelItemDesc = new UILabel[5];
	UISprite[] m_pSpriteComplete = new UISprite[5];
	UIButton[] m_pButtonItems = new UIButton[5];

	GameObject m_pPortrait = null;
	GameObject m_pDiceBoard = null;

	GameObject[] m_pBoxes = new GameObject[iBoxCount]; //보드에 있는 Box.
	GameObject[] m_pBoxesItem = new GameObject[iBoxCount]; //보드에 있는 Box의 Item.
	/// <summary>
	/// True for a box whose item has already been taken; such boxes are left without the idle item
	/// effect.
	/// </summary>
	bool[] m_bGetReward = new bool[iBoxCount];
	GameObject m_pLobbyEff = null;
	GameObject m_pLobbyRenderDepth = null;


	/// <summary>
	/// One piece on the board: its model, the box it stands on, and the resource name used to
	/// remove the model again in CloseUI.
	/// </summary>
	class DiceInfo
	{
		public GameUnit		pModel			= null;

		public int			iIndex			= 0;    //보드에 몇번째Box인지.
		public string		pResoureceFileName		= null;
	}
	/// <summary>
	/// Squash animation for one box: UpdateBounds drives the z scale of the box's "_pivot" child
	/// down to 0.9 and then back up to the scale it had when this object was built.
	/// </summary>
	class Bounds
	{
		public DiceInfo m_pInfo			= null;

		public int		iIndex			= 0;
		GameObject pGo				= null;

		public float	fIconScale		= 0f;
		public float	fDefault		= 0f;

		/// <summary>
		/// bAdd marks the shrink phase; once it ends, m_bUp decides whether the box grows back or
		/// stays pressed down under a piece.
		/// </summary>
		public bool		bAdd			= true;
		public bool		m_bUp			= true;

		public Bounds() { }
		/// <summary>
		/// fDefault is read from the pivot's current z scale, so a box must be at rest when this is
		/// built or the pressed scale becomes the value it returns to.
		/// </summary>
		public Bounds(DiceInfo pInfo, GameObject go, bool bUp = true)
		{
			m_pInfo = pInfo;
			m_bUp = bUp;

			if (go != null)
			{
				Transform pivot = go.transform.FindChild(go.name + "_pivot");
				pGo = pivot != null ? pivot.gameObject : null;
			}

			if (pGo)
			{
				fDefault = pGo.transform.localScale.z;
			}
		}

		/// <summary>
		/// Does nothing when the box has no "&lt;name&gt;_pivot" child.
		/// </summary>
		public void SetSacle(float fZ)
		{
			if (pGo)
			{
				Vector3 tmp = pGo.transform.localScale;
				tmp.z = fZ;
				pGo.transform.localScale = tmp;
			}
		}
	}

	/// <summary>
	/// Active box animations; UpdateBounds removes an entry when it has grown back to its default
	/// scale.
	/// </summary>
	List<Bounds> boundsList = new List<Bounds>();
	/// <summary>
	/// "get_main" effect objects that UpdateBounds does not handle; Update hides and clears them
	/// once no effect timer is running.
	/// </summary>
	List<GameObject> animationResetList = new List<GameObject>();

	DiceInfo		m_pDicePlayer		= null;
    DiceInfo		m_pDiceEnemy		= null;

	GameObject		m_pFireWorkEffect	= null;
	GameObject		m_pFireWorkClone	= null;

	/// <summary>
	/// m_bStart lets Update move pieces through m_pAction; m_bBack makes the current move step
	/// backwards; m_bCatch makes the end of the current move open the catch portrait.
	/// </summary>
	bool			m_bStart			= false;
	bool			m_bBack				= false;
	bool			m_bCatch			= false;

	/// <summary>
	/// Reward waiting for Update to hand to PushReward; MAX means none is pending.
	/// </summary>
	eRewardType		m_RewardType		= eRewardType.MAX;

	public int		m_iYutCount			{ get; set; }
	public bool		m_bGamePointUpdate		= false;
	public bool		m_bGamePointFullUpdate	= false;

	/// <summary>
	/// Steps left in the current move. It counts down toward 0 for forward moves and up from -1 to
	/// 0 for a backward move.
	/// </summary>
	int				m_iMoveCount		= 0;
	int				m_iFinishCount		= 0;
    public int iGamePoint           = 0;
    public int iCashPoint           = 0;
    public int iSocialPoint         = 0;

    /// <summary>
    /// Reset time as an absolute tick value, used by the remaining-time label in Update.
    /// </summary>
    long			m_lResetTime		= 0;

	/// <summary>
	/// Countdown in seconds; while it is above zero Update only decrements it and returns, which
	/// holds back everything else on the board.
	/// </summary>
	float			m_fActionFrame		= 0f;
	float			m_fMoveSpeed		= 8f;


	/// <summary>
	/// The FX camera is raised to fActiveFxCamDepth while the fireworks play and set back to the
	/// depth read in Create when play resumes.
	/// </summary>
	float			fDefaultFxCamDepth	= 0f;
	float			fActiveFxCamDepth	= 25f;

	Camera			pFXCam				= null;

	/// <summary>
	/// Action list from the last throw; m_iAction is the index of the action being played, and the
	/// list counts as finished once m_iAction reaches its length.
	/// </summary>
	MINIGAME_ACTION_DATA[]	m_pAction	= null;
	MINIGAME_ACTION_DATA	m_nowAction;

	ITEM_BASE_DATA[]		m_pReward	= null;

	int						m_iAction	= 0;

	GameObject[] m_pShotEffect = new GameObject[(int)eDiceType.MAX];
	GameObject[] m_pTextEffect = new GameObject[(int)eDiceType.MAX];

	GameObject[] m_pItemEffect = new GameObject[(int)eItemType.MAX];

	GameObject m_pStartEffect = null;
	GameObject m_pUserEffect = null;
	GameObject m_pEnemyEffect = null;
	GameObject m_pArrowEffect = null;

	/// <summary>
	/// Indexes into m_pShotEffect and m_pTextEffect for the effect now showing, or -1 for none;
	/// Update swaps the shot effect for the text effect of the same index.
	/// </summary>
	int m_iEffectTextID = -1;
	int m_iEffectShotID = -1;

	/// <summary>
	/// Runs the scene lookup before any other method, because every later step uses the fields
	/// filled here.
	/// </summary>
	override public void Create()
	{
		base.Create();

        SoundManager.Instance().PlayBGM("EVENT_BOARD");

		// When the item exists its count becomes the starting point total; otherwise m_iYutCount
		// stays at its default of 0.
		JCItemMaterial obj = JCNetworkManager.Instance.GetItemMaterialInfo(3660);
		if(obj != null)
		{
			UpdateGamePoint(obj.m_Count);
		}

        //코인,잼표시.
        iGamePoint = GameMoney.Instance().GamePoint;
        iCashPoint = GameMoney.Instance().CashPoint;

		AllBGUI allBG = (AllBGUI)UIManager.Instance().GetUI("ALLBG");
        if(allBG != null)
        {
            allBG.SetPlayCoinLabel(E_PLAYCOINKIND.E_PLAYCOIN_MINIGAME);
            allBG.TipSetting(E_PLAYCOINKIND.E_PLAYCOIN_MINIGAME);
		}

		// The lobby effect objects are hidden here and turned back on by CloseUI.
		m_pLobbyEff = GameObject.Find("eff_lobby");
		m_pLobbyRenderDepth = GameObject.Find("RenderDepth01");
		SetActive(m_pLobbyEff, false);	
		SetActive(m_pLobbyRenderDepth, false);	

		// Including inactive children means hidden objects are found as well; a name that is
		// missing leaves its field null.
		Transform[] chs = m_pParent.GetComponentsInChildren<Transform>(true);

        for (int i = 0; i < chs.Length; ++i)
		{
			if(chs[i].name == "Portrait")
				m_pPortrait = chs[i].gameObject;
            else if(chs[i].name == "Bottom")
				m_pDiceBoard = chs[i].gameObject;
			else if(chs[i].name == "BOX_Start")
				m_pBoxes[0] = chs[i].gameObject;
			else if(chs[i].name == "BOX_1")
				m_pBoxes[1] = chs[i].gameObject;
			else if(chs[i].name == "BOX_2")
				m_pBoxes[2] = chs[i].gameObject;
			else if(chs[i].name == "BOX_3")
				m_pBoxes[3] = chs[i].gameObject;
			else if(chs[i].name == "BOX_4")
				m_pBoxes[4] = chs[i].gameObject;
			else if(chs[i].name == "BOX_5")
				m_pBoxes[5] = chs[i].gameObject;
			else if(chs[i].name == "BOX_6")
				m_pBoxes[6] = chs[i].gameObject;
			else if(chs[i].name == "BOX_7")
				m_pBoxes[7] = chs[i].gameObject;
			else if(chs[i].name == "BOX_8")
				m_pBoxes[8] = chs[i].gameObject;
			else if(chs[i].name == "BOX_9")
				m_pBoxes[9] = chs[i].gameObject;
			else if(chs[i].name == "BOX_10")
				m_pBoxes[10] = chs[i].gameObject;
			else if(chs[i].name == "BOX_11")
				m_pBoxes[11] = chs[i].gameObject;
			else if(chs[i].name == "BOX_12")
				m_pBoxes[12] = chs[i].gameObject;
			else if(chs[i].name == "BOX_13")
				m_pBoxes[13] = chs[i].gameObject;
			else if(chs[i].name == "BOX_14")
				m_pBoxes[14] = chs[i].gameObject;
			else if(chs[i].name == "BOX_15")
				m_pBoxes[15] = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_shot_do")
				m_pShotEffect[(int)eDiceType.Do] = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_shot_gae")
				m_pShotEffect[(int)eDiceType.Gea] = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_shot_geol")
				m_pShotEffect[(int)eDiceType.Girl] = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_shot_yut")
				m_pShotEffect[(int)eDiceType.Yutt] = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_shot_mo")
				m_pShotEffect[(int)eDiceType.Mo] = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_shot_do_back")
				m_pShotEffect[(int)eDiceType.BackDo] = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_do")
				m_pTextEffect[(int)eDiceType.Do] = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_gae")
				m_pTextEffect[(int)eDiceType.Gea] = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_geol")
				m_pTextEffect[(int)eDiceType.Girl] = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_yut")
				m_pTextEffect[(int)eDiceType.Yutt] = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_mo")
				m_pTextEffect[(int)eDiceType.Mo] = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_back_do")
				m_pTextEffect[(int)eDiceType.BackDo] = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_block")
				m_pUserEffect = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_block_npc")
				m_pEnemyEffect = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_block_arrow")
				m_pArrowEffect = chs[i].gameObject;
			else if (chs[i].name == "eff_yut_start")
				m_pStartEffect = chs[i].gameObject;
			else if (chs[i].name == "Fire_Work")
				m_pFireWorkEffect = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_gold")
				m_pItemEffect[(int)eItemType.Gold] = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_power")
				m_pItemEffect[(int)eItemType.Power] = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_puzzle")
				m_pItemEffect[(int)eItemType.Puzzle] = chs[i].gameObject;
			else if (chs[i].name == "eff_ly_ruby")
				m_pItemEffect[(int)eItemType.Ruby] = chs[i].gameObject;
		}

		// All effect objects start hidden; DiceBoardStart and Update show them only while a throw
		// is playing.
		for (int i = 0; i < m_pShotEffect.Length; ++i)
		{
			SetActive(m_pShotEffect[i], false);
			SetActive(m_pTextEffect[i], false);
		}

		// Each item effect's "get_main" child is hidden too, so a box shows only its idle effect
		// until its item is taken.
		for(int i = 0; i < (int)eItemType.MAX; ++i)
		{
			Transform trans = m_pItemEffect[i].transform.FindChild("get_main");
			SetActive(trans, false);
			SetActive(m_pItemEffect[i], false);
		}
			

		// Icon buttons used only as tooltip targets for the reward row; they are not kept after
		// Create.
		UIButton[] uibuttons = new UIButton[5];

		UIButton[] chsButton = m_pParent.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < chsButton.Length; ++i)
		{
			if(chsButton[i].name == "CompensationItem1")
				m_pButtonItems[0] = chsButton[i];
			else if(chsButton[i].name == "CompensationItem2")
				m_pButtonItems[1] = chsButton[i];
			else if(chsButton[i].name == "CompensationItem3")
				m_pButtonItems[2] = chsButton[i];
			else if(chsButton[i].name == "CompensationItem4")
				m_pButtonItems[3] = chsButton[i];
			else if(chsButton[i].name == "CompensationItem5")
				m_pButtonItems[4] = chsButton[i];
			else if(chsButton[i].name == "IconButton1")
				uibuttons[0] = chsButton[i];
			else if(chsButton[i].name == "IconButton2")
				uibuttons[1] = chsButton[i];
			else if(chsButton[i].name == "IconButton3")
				uibuttons[2] = chsButton[i];
			else if(chsButton[i].name == "IconButton4")
				uibuttons[3] = chsButton[i];
			else if(chsButton[i].name == "IconButton5")
				uibuttons[4] = chsButton[i];
		}
		UISprite[] chsSprite = m_pParent.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < chsSprite.Length; ++i)
		{
			if(chsSprite[i].name == "CompleteIcon1")
				m_pSpriteComplete[0] = chsSprite[i];
			else if(chsSprite[i].name == "CompleteIcon2")
				m_pSpriteComplete[1] = chsSprite[i];
			else if (chsSprite[i].name == "CompleteIcon3")
				m_pSpriteComplete[2] = chsSprite[i];
			else if (chsSprite[i].name == "CompleteIcon4")
				m_pSpriteComplete[3] = chsSprite[i];
			else if (chsSprite[i].name == "CompleteIcon5")
				m_pSpriteComplete[4] = chsSprite[i];
		}

		UILabel[] labels = null;
		labels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labels.Length; ++i)
		{
			if(labels[i].name == "GoodsCostLabel")
				labels[i].text = "x4";
			else if(labels[i].name == "TimeLabel")
				m_pLabelReset = labels[i];
			else if (labels[i].name == "CycleinfoNumLabel")
				m_pLabelFinishCount = labels[i];
			else if(labels[i].name == "MiniGameReward1Label")
				m_pLabelItemDesc[0] = labels[i];
			else if(labels[i].name == "MiniGameReward2Label")
				m_pLabelItemDesc[1] = labels[i];
			else if(labels[i].name == "MiniGameReward3Label")
				m_pLabelItemDesc[2] = labels[i];
			else if(labels[i].name == "MiniGameReward4Label")
				m_pLabelItemDesc[3] = labels[i];
			else if(labels[i].name == "MiniGameReward5Label")
				m_pLabelItemDesc[4] = labels[i];
			else if(labels[i].name == "ItemName1Label")
				m_pLabelItemName[0] = labels[i];
			else if(labels[i].name == "ItemName2Label")
				m_pLabelItemName[1] = labels[i];
			else if(labels[i].name == "ItemName3Label")
				m_pLabelItemName[2] = labels[i];
			else if(labels[i].name == "ItemName4Label")
				m_pLabelItemName[3] = labels[i];
			else if(labels[i].name == "ItemName5Label")
				m_pLabelItemName[4] = labels[i];
		}
		// The last camera named "FxCamera" wins if more than one exists.
		Camera[] cams = m_pParent.GetComponentsInChildren<Camera>(true);
		for (int i = 0; i < cams.Length; ++i)
		{
			if (cams[i].name == "FxCamera")
			{
				pFXCam = cams[i];
			}
		}
			
		if(pFXCam != null)
			fDefaultFxCamDepth = pFXCam.depth;

		if(m_pPortrait != null)
		{
			labels = m_pPortrait.GetComponentsInChildren<UILabel>(true);
            for (int i = 0; i < labels.Length; ++i)
			{
				if(labels[i].name == "LabelName")
				{
					CharacterData data = DataManager.Instance().GetCharacterData(1139);
					if(data != null)
					{
						labels[i].text = data.pItemName;
					}
				}
				else if(labels[i].name == "LabelText")
					m_pLabelPortraitDesc = labels[i];
			}
		}
		// The portrait stays hidden until CatchBoard shows it.
		SetActive(m_pPortrait, false);

		//=================================보상
		MiniGameReward[] rewards = DataManager.Instance().m_MiniGameReward;

        // Reward rows fill UI slots by index, so the reward table must have at most five rows or
        // the slot arrays overflow.
        for (int i = 0; i < rewards.Length; ++i)
		{
			MiniGameReward reward = rewards[i];

			// A reward whose item is missing keeps its slot without icon or text, but it is still
			// disabled and its complete mark still hidden.
			ItemBase item = DataManager.Instance().GetItemData(reward.m_itemTID[0]);
			if(item != null)
			{
				SetIconUI(item, m_pButtonItems[i].gameObject, 0, 0, 0, reward.m_iItemCount[0], 1, null, 1.0f, false, 16.0f);
				SetTip(uibuttons[i].gameObject, item.pItemName, item.pItemDescription);
				
				m_pLabelItemName[i].text = DataManager.Instance().GetGameText("Minigame_Reward_Unclaimable");
				m_pLabelItemDesc[i].text = string.Format(DataManager.Instance().GetGameText("Minigame_Reward_Numberinfo"), reward.m_iFinishCount);
			}

			SetEnabled(m_pButtonItems[i], false, true);
			SetActive(m_pSpriteComplete[i], false);
		}
		//=================================보상

		bool[] bOverlap = new bool[(int)eItemType.MAX];

		//=================================보드
		MiniGameBoard[] boards = DataManager.Instance().m_MiniGameBoard;
		// Board row i describes box i, so the board table must not have more rows than iBoxCount.
		for (int i = 0; i < boards.Length; ++i)
		{
			MiniGameBoard mg_board = DataManager.Instance().m_MiniGameBoard[i];

			ItemBase item = DataManager.Instance().GetItemData(mg_board.m_itemTID[0]);
			if(item != null)
			{
				int idx = 0;

				// Item IDs 2004, 2005 and 2011 choose effect slots 0, 3 and 1, and every other
				// item uses slot 2.
				switch (item.iID)
				{
				case 2004:
					idx = 0;
					break;
				case 2005:
					idx = 3;
					break;
				case 2011:
					idx = 1;
					break;
				default:
					idx = 2;
					break;
				}

				GameObject go = null;

				// The first box of each kind reuses the scene's template effect; later boxes of
				// the same kind get a copy under the same parent with the same rotation and scale.
				if(!bOverlap[idx])
				{
					go = m_pItemEffect[idx];
					bOverlap[idx] = true;
				}
				else
				{
					go = (GameObject)Instantiate(m_pItemEffect[idx]);
					go.transform.parent = m_pItemEffect[idx].transform.parent;
					go.transform.rotation = m_pItemEffect[idx].transform.rotation;
					go.transform.localScale = m_pItemEffect[idx].transform.localScale;
				}
				go.transform.position = GetBoxPosition(i);
				SetActive(go, true);

				m_pBoxesItem[i] = go;

				// Effects start with both idle and get children off; SetDataInitialize turns idle
				// on for boxes not yet taken.
				BoardRewardEffect(i, false, false);
			}
		}
		//=================================보드

		JCNetworkManager.Instance.SendMiniGameEnterReq(new JCCallbackFunc(OnEnterResult));
	}



	#region - Callbacks -

	/// <summary>
	/// A failed enter hides this UI; on success nothing happens here, and the board is filled later
	/// through SetDataInitialize.
	/// </summary>
	public void OnEnterResult(short sError)
	{
		if (sError != (short)NET_ERROR_CODE.NO_ERROR)
		{
			SetActive(false);
			return;
		}
	}

	/// <summary>
	/// A failed throw changes nothing, so the player can press the use button again.
	/// </summary>
	public void OnThrowResult(short sError)
	{
		if (sError != (short)NET_ERROR_CODE.NO_ERROR)
			return;

		// Each throw costs 4 points, the same amount OnClick requires before sending the request.
		m_iYutCount -= 4;
		UpdateGamePoint(m_iYutCount);

		//던지면 UI조작 안되게.
		UIManager.Instance().SetUIInteractiveEnable(false, false);

		UI2DEffect ui = UIManager.Instance().Create2DEffect("FxYutCoinConsume");

		if(ui != null)
		{
			UIManager.Instance().SetUI2DEffectPos(ui, new Vector3(m_pParent.transform.localPosition.x, m_pParent.transform.localPosition.y, m_pParent.transform.localPosition.z));
		}

        SetActive(m_pStartEffect, false);
	}
    #endregion

    #region - Helper Methods -

    void SetCameraDepth(Camera pCam, float fDepth) 
	{
		if(pCam != null) 
			pCam.depth = fDepth;
	}

	/// <summary>
	/// Negative totals are clamped to 0; for example a total of 3 minus a catch penalty of 5 is
	/// stored as 0.
	/// </summary>
	void UpdateGamePoint(int iCount)
	{
        m_iYutCount = iCount;
		if (m_iYutCount <= 0)
		{
			m_iYutCount = 0;
		}
	}

	/// <summary>
	/// Turns on every reward row whose finish count has been reached; rows already reached are set
	/// again, which repeats the same state.
	/// </summary>
	void UpdateFinish(int iFinishCount)
	{
		MiniGameReward[] rewards = DataManager.Instance().m_MiniGameReward;
        for (int i = 0; i < rewards.Length; ++i)
		{
			MiniGameReward reward = rewards[i];
			if (reward.m_iFinishCount <= iFinishCount)
			{
				SetActive(m_pSpriteComplete[i], true);
				SetActive(m_pLabelItemDesc[i], false);
				SetEnabled(m_pButtonItems[i], true,true);
				m_pLabelItemName[i].text = DataManager.Instance().GetGameText("Minigame_Reward_Claimed");
			}
		}

		// Only at exactly 5 finishes are the taken boxes reset: their idle and get effects come
		// back and their taken flags are cleared.
		if(iFinishCount == 5)
		{
			for(int i = 0; i < m_pBoxesItem.Length; ++i)
			{
				if(m_bGetReward[i])
				{
					// BoardRewardEffect with bGet true sets the taken flag, starts a 1.1 second
					// wait and queues the effect for hiding, so the flag is cleared only after
					// that call.
					BoardRewardEffect(i, true, true);
					m_bGetReward[i] = false;
				}
			}
		}

		if (m_pLabelFinishCount)
		{
			string format = DataManager.Instance().GetGameText("Minigame_Cycleinfo_Text");
			// The label is left as it is when the text is missing or empty.
			if (format != null && format != string.Empty)
			{
				m_pLabelFinishCount.text = string.Format(format, iFinishCount);
			}	
		}
	}

	/// <summary>
	/// Puts a piece's model and its marker effect on its box and starts a pressed-down box
	/// animation there that stays until the piece leaves.
	/// </summary>
	void SetDicePosition(DiceInfo pInfo)
	{
		Vector3 vPosition = GetBoxPosition(pInfo.iIndex);
		if (pInfo.pModel != null)
		{
			GameUnit pUnit = pInfo.pModel;
			pUnit.SetPosition(vPosition.x, vPosition.y, vPosition.z);
		}

		if(pInfo == m_pDicePlayer)
		{
			SetActive(m_pUserEffect, true);
			m_pUserEffect.transform.position = new Vector3(vPosition.x, vPosition.y, vPosition.z);
		}
		else if(pInfo == m_pDiceEnemy)
		{
			SetActive(m_pEnemyEffect, true);
			m_pEnemyEffect.transform.position = new Vector3(vPosition.x, vPosition.y, vPosition.z);
		}

		CreateBounds(pInfo, pInfo.iIndex, false);
	}

	/// <summary>
	/// The returned piece's model may be null when the character or its model data is missing, but
	/// reading pResoureceFileName from data needs the character to exist.
	/// </summary>
	DiceInfo InitBoard(int iStartIndex, int iUnitIndex, bool bSkin)
	{
		DiceInfo pInfo = new DiceInfo();
		pInfo.iIndex = iStartIndex;

		CharacterData data = DataManager.Instance().GetCharacterData(iUnitIndex);

		ModelCreate(data, out pInfo.pModel, bSkin);

		pInfo.pResoureceFileName = data.pResoureceFileName;

		return pInfo;
	}

	/// <summary>
	/// Moves a piece back onto its box after the portrait closes and restarts idle if another
	/// animation, such as the death animation from CatchBoard, is playing.
	/// </summary>
	void ResetBoard(DiceInfo pInfo, int iResetPos)
	{
		if(pInfo != null)
		{
			pInfo.iIndex = iResetPos;
			SetDicePosition(pInfo);
			if (pInfo.pModel.GetDraw().GetAnimType() != eAniType.eAni_AttackIdle)
			{
				pInfo.pModel.GetDraw().PlayAnimAction(eAniType.eAni_AttackIdle, false, true, 0.2f);
				pInfo.pModel.GetDraw().SetOriginTime();
			}
		}
	}

	/// <summary>
	/// Shows or hides a box's "idle_main" and "get_main" effects; boxes with no item effect are
	/// skipped.
	/// </summary>
	void BoardRewardEffect(int iIdx, bool bIdle, bool bGet = false)
	{
		GameObject go = m_pBoxesItem[iIdx];

		if (go == null)
			return;

		SetActive(go.transform.FindChild("idle_main"), bIdle);

		Transform trans = go.transform.FindChild("get_main");
		if (trans != null)
		{
			SetActive(trans, bGet);
			if (bGet)
			{
				m_bGetReward[iIdx] = true;
				// The 1.1 second wait keeps Update from moving on until the get effect has played;
				// the effect object is hidden later through animationResetList.
				m_fActionFrame = 1.1f;
				SoundManager.Instance().PlayEffect("BOARD_GET");
				animationResetList.Add(trans.gameObject);
			}
		}	
	}

	/// <summary>
	/// Pays out a pending reward, then either opens a popup whose callback resumes play or resumes
	/// play at once when there is nothing to show.
	/// </summary>
	void PushReward(eRewardType type)
	{
		if (m_pReward == null)
		{
			return;
		}

		// Only the first two reward slots are checked, so count ranges from 0 to 2 and is used
		// only to tell whether any item was given.
		int count = 0;
		for(int i = 0; i < 2; ++i)
		{
			if(m_pReward[i].m_ItemTID > 0)
			{
				count++;
			}
		}
		
		// A finish counts even when no item is attached: the finish counter goes up and fireworks
		// start, with the previous fireworks copy destroyed after 0.1 seconds.
		if (type == eRewardType.Finish)
		{
			m_iFinishCount++;
			UpdateFinish(m_iFinishCount);

			if (m_pFireWorkClone != null)
				Destroy(m_pFireWorkClone, 0.1f);
		
			m_pFireWorkClone = (GameObject)Instantiate(m_pFireWorkEffect);

			SetParent(m_pFireWorkClone, m_pFireWorkEffect.transform.parent.gameObject);
			m_pFireWorkClone.transform.localPosition = m_pFireWorkEffect.transform.localPosition;
			m_pFireWorkClone.transform.localRotation = m_pFireWorkEffect.transform.localRotation;
			m_pFireWorkClone.transform.localScale = m_pFireWorkEffect.transform.localScale;
			SetActive(m_pFireWorkClone, true);
			SetCameraDepth(pFXCam, fActiveFxCamDepth);

			SoundManager.Instance().PlayEffect("BOARD_TILE");
		}
	
		if(count > 0)
		{
			if(type == eRewardType.Taken)
			{
				// A capture by the opponent costs the first item count of catch entry 1, taken
				// from m_iYutCount and clamped at 0 by UpdateGamePoint.
				MiniGameCatch minigame = DataManager.Instance().m_MiniGameCatch[1];
				int minigamePoint = minigame.m_iItemCount[0];

				m_pReward = null;
				if(minigamePoint > 0)
				{
					m_iYutCount -= minigamePoint;
					UpdateGamePoint(m_iYutCount);
				}
				
				string btnText = DataManager.Instance().GetGameText("Minigame_Caught");
				string text = string.Format(DataManager.Instance().GetGameText("Minigame_Caught_Text"), minigamePoint);
				UIManager.Instance().OpenPopup(RewardSuccess, null, text, ePopupType.ePopup_Basic, ePopupButtonType.eOK,0,0, btnText);

				SoundManager.Instance().PlayEffect("BOARD_FAIL");
			}
			else
			{
				ItemBase item = DataManager.Instance().GetItemData(m_pReward[0].m_ItemTID);
				if(item != null)
				{
					switch(item.iID)
					{
						case 2004: iGamePoint += m_pReward[0].m_ItemCount; break;
						case 2005: iCashPoint += m_pReward[0].m_ItemCount; break;
						case 2011:                                         break;
					}
					// Local point totals are capped at 99999999.
					if (iGamePoint >= 99999999) iGamePoint = 99999999;
					if (iCashPoint >= 99999999) iCashPoint = 99999999;
				}
				
				// The reward type is passed as the selection value, so UICallback_AcceptAllUI can
				// pick the title from it.
				UIManager.Instance().AddUI("AcceptAllUI", new UICallback(UICallback_AcceptAllUI), (int)type);
			}
        }
		else
		{
			// With no items to show, play resumes here without a popup, and the FX camera goes
			// back to its normal depth.
			m_bStart = true;
			SetCameraDepth(pFXCam, fDefaultFxCamDepth);
		}

		// The idle effect on the player's current box is turned off after any reward, since its
		// item is now taken.
		BoardRewardEffect(m_pDicePlayer.iIndex, false, false);
		m_bGamePointUpdate = true;
	}
	/// <summary>
	/// RewardSuccess is set as the popup's close call so play resumes when the player accepts;
	/// m_pReward is cleared after its items are added so they are not added twice.
	/// </summary>
	public void UICallback_AcceptAllUI(UIBase pUi, int nSel)
	{
		AcceptAllUI ui = (AcceptAllUI)pUi;
		ui.m_pCall = RewardSuccess;

		switch ((eRewardType)nSel)
		{
			case eRewardType.Catch: ui.SetRewardTitle(DataManager.Instance().GetGameText("Minigame_Catch")); break;
			case eRewardType.Board: ui.SetRewardTitle(DataManager.Instance().GetGameText("ClaimReward")); break;
			case eRewardType.Finish:
				ui.SetRewardTitle(DataManager.Instance().GetGameText("Minigame_Reward_Cylcereward"));
				SoundManager.Instance().PlayEffect("WIN_02");
				break;
		}

		if (m_pReward != null)
		{
			RewardInfo info = null;
			for (int idx = 0; idx < 2; ++idx)
			{
				if (m_pReward[idx].m_ItemTID > 0)
				{
					info = new RewardInfo();
					info.m_TID = m_pReward[idx].m_ItemTID;
					info.m_Count = m_pReward[idx].m_ItemCount;
					ui.AddItem(info);
				}
			}
			m_pReward = null;
		}

	}

	#endregion

	#region - Methods -

	/// <summary>
	/// Must run after Create and before any throw: it builds both pieces, and Update and CloseUI
	/// expect them to exist.
	/// </summary>
	public void SetDataInitialize(long lResetTime, MINIGAME_DATA pInfo)
	{
		m_iFinishCount = pInfo.m_FinishCount;
		UpdateFinish(m_iFinishCount);

		// The server sends time left, so the current tick count is added to get an absolute reset
		// time.
		m_lResetTime = JCNetworkManager.Instance.GetNowTicks() + lResetTime;

		SetActive(m_pStartEffect, (m_iYutCount >= 4));

		//상자(아이템) 획득 여부.
		for (int i = 0; i < m_pBoxes.Length; ++i)
		{
			// Bit i of m_Reward marks box i as taken; for example 5, binary 101, marks boxes 0 and
			// 2 and shows idle effects on the other fourteen.
			if ((pInfo.m_Reward & (1 << i)) != 0)
			{
				m_bGetReward[i] = true;
			}
			else
			{
				BoardRewardEffect(i, true, false);
				m_bGetReward[i] = false;
			}
		}

		// A leader index of 0 or less falls back to character 1008.
		int leaderIdx = JCNetworkManager.Instance.GetLeaderIndex();
		int charIdx = 1008;

		if(leaderIdx > 0)
			charIdx = leaderIdx;

		m_pDicePlayer = InitBoard(pInfo.m_UserPos, charIdx, true);
		m_pDiceEnemy = InitBoard(pInfo.m_EnemyPos, 1139, false);

		SetDicePosition(m_pDicePlayer);
		SetDicePosition(m_pDiceEnemy);
	}

	/// <summary>
	/// Copies the first iCount actions into a new array, resets the action index and starts the
	/// first action at once.
	/// </summary>
	public void SetThrowResult(MINIGAME_ACTION_DATA[] actions, int iCount)
	{
        m_pAction = new MINIGAME_ACTION_DATA[iCount];
        m_iAction = 0;
        for (int i = 0; i < iCount; i++)
        {
            m_pAction[i].Set(actions[i]);
        }

        DiceBoardStart(0);
    }

    /// <summary>
    /// A box animation starts with fIconScale at 0, so its first frame already clamps to 0.9.
    /// </summary>
    void CreateBounds(DiceInfo pInfo, int iIndex, bool bUp)
    {
        var bounds = new Bounds(pInfo, m_pBoxes[iIndex], bUp);
        bounds.iIndex = iIndex;
        boundsList.Add(bounds);
    }

    /// <summary>
    /// Three phases per box: shrink to 0.9, then grow back when m_bUp is set, or stay down until
    /// its piece has moved to another box.
    /// </summary>
    void UpdateBounds()
    {
        if (boundsList.Count <= 0)
            return;

        for (int i = 0; i < boundsList.Count; i++)
        {
            var b = boundsList[i];

            if (b.bAdd)
            {
                // Because the shrink starts from 0, this step always drops below 0.9 on the first
                // frame and ends the shrink phase at once.
                b.fIconScale -= Time.deltaTime / 2f;
                if (b.fIconScale < 0.9f)
                {
                    b.fIconScale = 0.9f;
                    b.bAdd = false;
                }
                b.SetSacle(b.fIconScale);
            }
            else if (b.m_bUp)
            {
                // Grows by 1 per second; with a default of 1.0 the box takes about 0.1 seconds to
                // get back from 0.9, and the entry is removed once it passes the default.
                b.fIconScale += Time.deltaTime;
                if (b.fDefault < b.fIconScale)
                {
                    b.fIconScale = b.fDefault;

                    boundsList.Remove(b);
                    --i;
                }
                b.SetSacle(b.fIconScale);
            }
            else
            {
				// A pressed box is released once its piece's index no longer matches, which
				// happens when the piece steps away or is moved by a catch.
				if (b.m_pInfo == m_pDicePlayer)
				{
					if (b.iIndex != m_pDicePlayer.iIndex)
						b.m_bUp = true;
				}
				else if (b.m_pInfo == m_pDiceEnemy)
				{
					if (b.iIndex != m_pDiceEnemy.iIndex)
						b.m_bUp = true;
				}         
            }
        }
    }

	/// <summary>
	/// Steps run in a fixed order, and each stage may return early: models and box animations,
	/// timer label, effect timer and effect swaps, portrait input, pending reward, then piece
	/// movement.
	/// </summary>
	override public bool Update()
	{
		if (m_pDicePlayer != null)
		{
			ModelLoad(m_pDicePlayer.pModel);
		}
		if (m_pDiceEnemy != null)
		{
			ModelLoad(m_pDiceEnemy.pModel);
		}

        UpdateBounds();

		// While a purchase screen is open the full point refresh flag is set, and it stays set
		// here, because only other code can clear it.
		UIBase purchaseUI = UIManager.Instance().GetUI("PurchaseUI");
		UIBase purchaseGemUI = UIManager.Instance().GetUI("PurchaseGemUI");
		if(purchaseUI != null || purchaseGemUI != null)
		{
			m_bGamePointFullUpdate = true;
		}

		string text = DataManager.Instance().GetRemainTimeString(m_lResetTime);
		m_pLabelReset.text = text;

		// The effect sequence for a throw is shot effect for 1.2 seconds, text effect for 1.5
		// seconds, then one more frame to hide the text before movement starts.
		if (m_fActionFrame > 0f)
		{
			m_fActionFrame -= Time.deltaTime;
			return true;
		}
		else if(m_iEffectShotID >= 0)
		{
			//이펙트 교체
			SetActive(m_pShotEffect[m_iEffectShotID], false);
			SetActive(m_pTextEffect[m_iEffectShotID], true);

			// A dice result of 4 or 5 uses the second cast sound; every other result uses the
			// first.
			m_iEffectTextID = m_iEffectShotID;
			m_iEffectShotID = -1;

			m_fActionFrame = 1.5f;

			switch((eDiceType)m_iEffectTextID)
			{
			case eDiceType.Yutt:
			case eDiceType.Mo:
				SoundManager.Instance().PlayEffect("BOARD_CASTRESULT2");
				break;
			default:
				SoundManager.Instance().PlayEffect("BOARD_CASTRESULT1");
				break;
			}

			SetActive(m_pArrowEffect, true);
			// Action type 1 hides the player marker and type 4 hides the enemy marker while the
			// arrow shows the target box.
			if(m_nowAction.m_ActionType == 1)
				SetActive(m_pUserEffect, false);
			if(m_nowAction.m_ActionType == 4)
				SetActive(m_pEnemyEffect, false);

			return true;
		}
		else if(m_iEffectTextID >= 0)
		{
			SetActive(m_pTextEffect[m_iEffectTextID], false);
			m_iEffectTextID = -1;
			return true;
		}

		if (animationResetList.Count > 0)
		{
			// The increment step leaves i at 0, so the loop keeps taking the first entry until the
			// list is empty.
			for (int i = 0; i < animationResetList.Count; --i, ++i)
			{
				SetActive(animationResetList[i], false);
				animationResetList.Remove(animationResetList[i]);
			}
		}

		// While the catch portrait is up, the board waits for a mouse click or Backspace; on
		// close, the reward icons are refreshed and both pieces are put back on their boxes.
		if(m_pPortrait.activeSelf)
		{
			if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Backspace))
			{
				SetActive(m_pPortrait, false);
				SetActive(m_pDiceBoard, true);

				MiniGameReward[] rewards = DataManager.Instance().m_MiniGameReward;
				for (int i = 0; i < rewards.Length; ++i)
				{
					MiniGameReward reward = rewards[i];

					ItemBase item = DataManager.Instance().GetItemData(reward.m_itemTID[0]);
					if(item != null)
					{
						SetIconUI(item, m_pButtonItems[i].gameObject, 0, 0, 0, reward.m_iItemCount[0], 1, null, 1.0f, false, 16.0f);
					}
				}

				ResetBoard(m_pDicePlayer, m_pDicePlayer.iIndex);
				ResetBoard(m_pDiceEnemy, m_pDiceEnemy.iIndex);
			}
			else
				return true;
		}

		// The pending reward from a catch, board box or finish is handled only after the portrait
		// is closed and all effect timers have run out.
		if (m_RewardType != eRewardType.MAX)
		{
			UIManager.Instance().SetUIInteractiveEnable(true, false);
			PushReward(m_RewardType);
			m_RewardType = eRewardType.MAX;
		}

		// Play stops once m_iAction has passed the last action, and a new throw can then be made.
		if (m_bStart && m_pAction != null)
		{
			//End
			if (m_pAction.Length <= m_iAction)
			{
				m_bStart = false;
				return true;
			}

			MINIGAME_ACTION_DATA pAction = m_pAction[m_iAction];

			//Move
			DiceInfo pInvader = null;
			// Non-move actions leave pInvader null, so only the step that ends the action runs for
			// them.
			switch ((EMiniGameActionType)pAction.m_ActionType)
			{
			case EMiniGameActionType.EMiniGameActionType_UserMove:
				pInvader = m_pDicePlayer;
				break;

			case EMiniGameActionType.EMiniGameActionType_EnemyMove:
				pInvader = m_pDiceEnemy;
				break;
			}

            // A move count of 0 means the current action is done; the next action starts, unless a
            // catch first opens the portrait and waits for its reward popup to set m_bStart again.
            if (m_iMoveCount == 0)
            {
                m_bStart = false;
				UIManager.Instance().SetUIInteractiveEnable(true, false);

				if (pInvader != null)
				{
					SetDicePosition(pInvader);
					if (pInvader.pModel.GetDraw().GetAnimType() != eAniType.eAni_AttackIdle)
					{
						pInvader.pModel.GetDraw().PlayAnimAction(eAniType.eAni_AttackIdle, false, true, 0.2f);
					}
				}
  
				if (m_bCatch)
				{
					CatchBoard(pAction, pInvader);
					return true;
				}

				// Moving on to the next action is what finally ends reward actions too, since
				// DiceBoardStart leaves their move count at 0.
				m_iAction++;
				DiceBoardStart(m_iAction);
			}
			else
			{
				GameUnit pModel = null;
				if (pInvader != null)
				{
					pModel = pInvader.pModel;
				}

				int index = 0;
				// For example a piece on box 15 moving forward goes to index 16, which wraps to 0;
				// a piece on box 0 moving back goes to 15.
				index = m_bBack ? pInvader.iIndex - 1 : pInvader.iIndex + 1;

				if (index >= m_pBoxes.Length)	index = 0;
				else if(index < 0)				index = m_pBoxes.Length - 1;

				Vector3 targetPos = GetBoxPosition(index);
				Vector3 nowPos = pModel.GetPosition();
				float distance = Vector3.Distance(targetPos, nowPos);
				// MoveTowards lands exactly on the target, so the distance reaches 0 on the last
				// frame of each step.
				if (distance <= 0f)
				{
					pInvader.iIndex = index;

					// A forward move of 3 counts 3, 2, 1, 0, and the boxes passed while the count
					// is still above 0 get a bounce; a backward move counts -1 to 0 in one step.
					m_iMoveCount = m_bBack ? m_iMoveCount + 1 : m_iMoveCount - 1;
					if(m_iMoveCount > 0)
					{
						CreateBounds(pInvader, index, true);
					}
                    SoundManager.Instance().PlayEffect("BOARD_TILE");
                }
				else
				{
					// Movement is 8 units per second toward the next box, turning the model to
					// face it and playing the walk animation.
					Vector3 position = Vector3.MoveTowards(nowPos, targetPos, Time.deltaTime * m_fMoveSpeed);
					pModel.SetPosition(position.x, position.y, position.z);

                    RotateTowardsPositionNormalize(pModel, targetPos);

					if (pModel.GetDraw().GetAnimType() != eAniType.eAni_Walk)
					{
						pModel.GetDraw().PlayAnimAction(eAniType.eAni_Walk, false, true, 0.2f);
					}
				}
			}
		}

		return true;
	}
    void RotateTowardsPositionNormalize(GameUnit pUnit, Vector3 vTargetPos)
    {
        if (pUnit != null)
        {
            // normalizing
            Vector3 vTargetPos2 = new Vector3(pUnit.GetPosition().x, 0, pUnit.GetPosition().z);
            // Only the unit's height is zeroed and not the target's, so the direction can tilt
            // when the target box is above or below 0.
            Vector3 relativePos = (vTargetPos - vTargetPos2).normalized;

            float dir = Mathf.Atan2(relativePos.x, relativePos.z) * Mathf.Rad2Deg;
            // The angle is cut down to whole degrees, and an angle of exactly 0 leaves the last
            // rotation in place.
            if (dir != 0f)
                pUnit.SetTargetRotation((int)dir);
        }
    }

    /// <summary>
    /// Leaves pUnit null when the character or its model info is missing; the model starts hidden,
    /// and ModelLoad shows it once it has loaded.
    /// </summary>
    void ModelCreate(CharacterData pData, out GameUnit pUnit, bool bSkin)
    {
		pUnit = null;

		if (pData == null)
			return;

		ModelInfo pModelInfo = ModelManager.Instance().GetModel(pData.pResoureceFileName);

		if (pModelInfo != null)
		{
			// The skin stays at 1 unless bSkin is set and the owned character has a costume with
			// display data.
			int iBasicSkinID = 1;

			if (bSkin)
			{
				JCItemCharacter itemLeader = JCNetworkManager.Instance.GetCharacterItemTID(pData.iID);
				if (itemLeader != null && itemLeader.m_CostumeTID != 0)
				{
					ItemCostumeData costumeData = DataManager.Instance().GetItemCostumeData(itemLeader.m_CostumeTID);
					if (costumeData != null)
						iBasicSkinID = costumeData.iDisplayID;
				}
			}

			//ui에서 로드하는걸 막음.
			pModelInfo.PrepareLoadAniData(false);
			pModelInfo.PrepareLoadData(iBasicSkinID);

			pModelInfo.PrepareDataDefAni(iBasicSkinID);

			// Without asset bundles the basic body model is loaded and built here, right away.
			if (!DataManager.bLoadAssetBundle)
			{
				ModelLoadData pLoadData = ModelManager.Instance().GetModelData(pModelInfo.GetBasicModel(), pModelInfo.GetFolder(), eLoadType.eLoadBiped, false, pModelInfo);
				pModelInfo.GenerateBasicModel(pLoadData.GetLinkObj(), (int)ModelBasicInfo.eBasicComponent.Body);
			}

            pUnit = new GameUnit();
			pUnit.Create();

			pUnit.CreateModelDrawData(pData.iID, 1f, iBasicSkinID);

			pUnit.SetPosition(0f, 38f, 0f);
			pUnit.SetRotation(180);
			pUnit.GetDraw().PlayAnimAction(eAniType.eAni_AttackIdle, false, true, 0.2f);
            pUnit.GetDraw().SetActive(false);
			pUnit.SetActive(false);
		}
	}

	/// <summary>
	/// Called each frame: once the draw's owner model exists and the unit is still inactive, idle
	/// is started if nothing is playing, and then SetActiveCount is called.
	/// </summary>
	void ModelLoad(GameUnit pUnit)
	{
		if (pUnit != null)
		{
            if (pUnit.GetDraw().GetOwnwerModel() != null && pUnit.GetActive() == false)
			{
                // 활성화 상태가 아닐때.
                if (!pUnit.GetDraw().IsPlayAnimation())
                {
                    pUnit.GetDraw().PlayAnimAction(eAniType.eAni_AttackIdle, false, true, 0.2f);
                }
                pUnit.SetActiveCount();
			}

            pUnit.Update();
		}
	}

	void ModelRelease(GameUnit pUnit)
	{
		if (pUnit != null)
		{
			pUnit.Release();
			pUnit = null;
		}
	}

	/// <summary>
	/// Indexes at or above the box count give Vector3.zero; negative indexes are not checked.
	/// </summary>
	Vector3 GetBoxPosition(int iIndex)
	{
		if (m_pBoxes.Length > iIndex)
			return m_pBoxes[iIndex].transform.position;

		return Vector3.zero;
	}



	/// <summary>
	/// Close handler for reward and catch popups: resumes play, and Update then moves on to the
	/// next action because the move count is 0.
	/// </summary>
	public void RewardSuccess(bool bOK)
	{
		m_bStart = true;
		UIManager.Instance().SetUIInteractiveEnable(false, false);
		SetCameraDepth(pFXCam, fDefaultFxCamDepth);
	}

	#endregion
    public override void OnClick(GameObject gs)
    {
        if (gs == null)
            return;

        if (gs.name == "CloseButton")
        {
            CloseUI();
        }
        else if (gs.name == "UseButton")
        {
            if (m_bStart == false)
            {
				// A throw is allowed only with no action list or once every action is played, and
				// only with at least 4 points; otherwise an alert shows the cost.
				if (m_pAction == null || m_iAction >= m_pAction.Length)
				{
					if (m_iYutCount >= 4)
					{
						JCNetworkManager.Instance.SendMiniGameThrowReq(new JCCallbackFunc(OnThrowResult));
					}
					else
					{
						string mText = string.Format(DataManager.Instance().GetGameText("Songpyeon_Alert1"), 4);
						UIManager.Instance().OpenPopup(null, null, mText, ePopupType.ePopup_Basic, ePopupButtonType.eOK);
					}
				}
            }
        }
        else if(gs.name == "RuleButton")
        {
            if (m_bStart == false)
            {
				if (m_pAction == null || m_iAction >= m_pAction.Length)
				{
					UIManager.Instance().AddUI("RuleUI", Callback_RuleUI);
				}
			}
        }
    }

	/// <summary>
	/// Hands this screen to the rule UI once it has been created.
	/// </summary>
	void Callback_RuleUI(UIBase pUi, int nSel)
	{
		if (pUi == null)
			return;


		((RuleUI)pUi).SettingMainUI(this);
	}

	/// <summary>
	/// Shows the portrait and queues a catch reward or a capture penalty; the caught piece is moved
	/// to the server's target box and plays its death animation, and ResetBoard puts it right when
	/// the portrait closes.
	/// </summary>
	void CatchBoard(MINIGAME_ACTION_DATA pAction, DiceInfo pInvader)
	{
		SetActive(m_pPortrait, true);
		SetActive(m_pDiceBoard, false);
		SetActive(m_pArrowEffect, false);

		DiceInfo pVictim = null;
		if (pInvader == m_pDicePlayer)
		{
            m_RewardType = eRewardType.Catch;
			m_pLabelPortraitDesc.text = DataManager.Instance().GetGameText("Minigame_Opponent_Text01");
            pVictim = m_pDiceEnemy;
		}
		else
		{
			MiniGameCatch minigame = DataManager.Instance().m_MiniGameCatch[1];

			m_RewardType = eRewardType.Taken;
			m_pLabelPortraitDesc.text = string.Format(DataManager.Instance().GetGameText("Minigame_Opponent_Text02"), minigame.m_iItemCount[0]);
            pVictim = m_pDicePlayer;
		}
		
		if(pVictim != null)
		{
			pVictim.iIndex = pAction.m_TargetPos;
			pVictim.pModel.GetDraw().PlayAnimAction(eAniType.eAni_Die, true, false, 0.2f);
		}
		// Clearing the flag keeps the next end of the action from opening the portrait a second
		// time.
		m_bCatch = false;

		SoundManager.Instance().PlayEffect("BOARD_DAMAGE");
	}

	/// <summary>
	/// Loads action iAction into the shared state: a positive dice value starts a move with its
	/// effects, otherwise the reward type is set and the get effect on the box starts a 1.1 second
	/// wait.
	/// </summary>
	void DiceBoardStart(int iAction)
	{
		SetActive(m_pArrowEffect, false);

        // Once past the last action, play stops, and the start effect shows again if at least 4
        // points remain.
        if (m_pAction.Length <= iAction)
        {
			m_bStart = false;

			SetActive(m_pStartEffect, (m_iYutCount >= 4));
			
			return;
        }

        m_nowAction = m_pAction[iAction];

        m_iMoveCount = m_nowAction.m_DiceValue;
		m_bCatch = m_nowAction.m_bCatch == 1 ? true : false;
		m_pReward = m_nowAction.m_Item;
		
		if(m_iMoveCount > 0)
		{
			UIManager.Instance().SetUIInteractiveEnable(false, false);

			// Dice values 1 to 6 choose shot effects 0 to 5; a value of 6 also turns into a single
			// backward step.
			m_iEffectShotID = m_iMoveCount - 1;

			SetActive(m_pShotEffect[m_iEffectShotID], true);

			m_fActionFrame = 1.2f;

			if (m_iMoveCount == 6)
			{
				m_iMoveCount = -1;
				m_bBack = true;
			}
			else
			{
				m_bBack = false;
			}
			m_bStart = true;

			// The arrow marks the box the server gives as the end of the move.
			Vector3 vHittingPos = GetBoxPosition(m_nowAction.m_MovePos);
			m_pArrowEffect.transform.position = vHittingPos;

			SoundManager.Instance().PlayEffect("BOARD_CAST");
		}
		else
		{
			// Action types other than these two leave m_RewardType at whatever it was before.
			switch ((EMiniGameActionType)m_nowAction.m_ActionType)
			{
			case EMiniGameActionType.EMiniGameActionType_BoardReward:
				m_RewardType = eRewardType.Board;
				break;
			case EMiniGameActionType.EMiniGameActionType_FinishReward:
				m_RewardType = eRewardType.Finish;
				break;
			}
			// Finish rewards play the get effect on box 0; board rewards play it on the player's
			// current box.
			int index = 0;
			if(m_RewardType != eRewardType.Finish)
			{
				index = m_pDicePlayer.iIndex;
			}
			BoardRewardEffect(index, false, true);
		}	
	}

	/// <summary>
	/// Popup close handler that resumes play only when the popup was confirmed.
	/// </summary>
	public void GOGOGO(bool bOK)
	{
		if(bOK)
			m_bStart = true;	
	}

	/// <summary>
	/// Closing is refused, but still returns true, while a move, reward, effect timer or portrait
	/// is in progress; otherwise models are released and the lobby UI, effects and music are
	/// restored.
	/// </summary>
	override public bool CloseUI()
	{
		if (m_bStart || ((m_pAction != null && m_iAction < m_pAction.Length) || (m_RewardType != eRewardType.MAX || m_fActionFrame > 0f || m_pPortrait.activeSelf)))
			return true;

		ModelRelease(m_pDicePlayer.pModel);

		ModelRelease(m_pDiceEnemy.pModel);

		ModelManager.Instance().RemoveModel(m_pDicePlayer.pResoureceFileName);
		ModelManager.Instance().RemoveModel(m_pDiceEnemy.pResoureceFileName);

		m_pDicePlayer = null;
		m_pDiceEnemy = null;

		if(m_pDicePlayer != null)
			m_pDicePlayer = null;

		if(m_pDiceEnemy != null)
			m_pDiceEnemy = null;

		UIManager.Instance().RemoveUI("EventNewYearUI");

		LobbyUI lobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
		if (lobbyUI != null)
			lobbyUI.SetActive(true);

		AllBGUI allBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		if (allBG != null)
		{
			allBG.SetActive(true);
			allBG.SetPlayCoinLabel(E_PLAYCOINKIND.E_PLAYCOIN_ENERGY);
			allBG.ChangePoint((int)AllBGUI.ePointType.PLAYCOIN, JCNetworkManager.Instance.GetEnergy(), true);
			allBG.TipSetting(JCNetworkManager.Instance.m_bMineMapMode);
		}
		SetActive(m_pLobbyEff, true);
		SetActive(m_pLobbyRenderDepth, true);

		SoundManager.Instance().PlayBGM("LOBBY");
		return true;
	}
}
