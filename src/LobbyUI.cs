using UnityEngine;

/// <summary>
/// The lobby menu. Each content of the lobby has a click ID (0..33): a 2D button of that name on
/// this panel and, where the 3D lobby has one, a lobby object (SetUIOpenRoot/SettingOpenUIObj).
/// A tap on either opens the content through OpenUI: content that needs server data first sends
/// its enter request and opens its screen on the reply; the lobby menu hides while the content is
/// open and the content shows it again when it closes. The "new" badge of each content is its
/// button's "NewImg" sprite (CheckNewUI). The hero name plates ("UnitInfo1".."UnitInfo5") are
/// placed by LobbyScene.
/// </summary>
public class LobbyUI : UIBase
{
	public const int OPENUI_COUNT = 34;
	/// <summary>
	/// CheckUIObjPush's answer when the touch is on no lobby object.
	/// </summary>
	public const int OPENUI_NONE = 34;

	public const int UI_FRIEND = 0;
	public const int UI_MAIL = 1;
	public const int UI_SPECIALQUEST = 2;
	public const int UI_REWARD = 3;
	public const int UI_STAGE = 4;
	public const int UI_HERO = 5;
	public const int UI_INVEN = 6;
	public const int UI_GOTCHA = 7;
	public const int UI_ARENA = 8;
	public const int UI_GUILD = 9;
	public const int UI_DUNGEON = 10;
	public const int UI_DAILYDUNGEON = 11;
	public const int UI_CONQUEST = 12;
	public const int UI_RAID = 13;
	public const int UI_EXPLORE = 14;
	public const int UI_WORLDARENA = 15;
	public const int UI_ACHIEVEMENT = 16;
	public const int UI_ATTEND = 17;
	public const int UI_SHOP = 18;
	public const int UI_PACKAGESHOP = 19;
	public const int UI_RANKING = 20;
	public const int UI_OPTION = 21;
	public const int UI_MYINFO = 22;
	public const int UI_FORGE = 23;
	public const int UI_COSTUMESHOP = 24;
	public const int UI_EVENT = 25;
	public const int UI_PURCHASEGEM = 26;
	public const int UI_CHAT = 27;
	public const int UI_STAGE2 = 28;
	public const int UI_LIMITED = 29;
	public const int UI_SYNTHESIS = 30;
	public const int UI_MINE = 31;
	public const int UI_HAIENBLESS = 32;
	public const int UI_VIPSHOP = 33;

	/// <summary>
	/// Button (and lobby object) name of each click ID.
	/// </summary>
	public static readonly string[] OPENUI_NAMES = new string[OPENUI_COUNT]
	{
		"Friend", "Mail", "SpecialQuest", "Reward", "Stage", "Hero", "Inven", "Gotcha",
		"Arena", "Guild", "Dungeon", "DailyDungeon", "Conquest", "Raid", "Explore", "WorldArena",
		"Achievement", "Attend", "Shop", "PackageShop", "Ranking", "Option", "MyInfo", "Forge",
		"CostumeShop", "Event", "PurchaseGem", "Chat", "Stage2", "Limited", "Synthesis", "Mine",
		"HaienBless", "VipShop",
	};

	public LobbyOpenUIInfo[] m_pUiOpenInfos = new LobbyOpenUIInfo[OPENUI_COUNT];
	public Transform[] m_pUnitUIInfos = new Transform[5];
	public ChUIUnitInfo[] m_pChUIUnitInfo = new ChUIUnitInfo[5];
	public GotchaUI m_pGotchaUI = null;
	protected CostumeShopUI m_pCostumeShopUI = null;
	public bool m_bShowLimitedUICall = false;

	protected UILabel m_pNickNameLabel = null;
	protected UILabel m_pLevelLabel = null;
	protected GameObject m_pFloatingPanel = null;
	protected bool m_bInvenMaterial = false;

	/// <summary>
	/// How long a content waits for its enter reply before its button takes taps again.
	/// </summary>
	protected const float WAITUI_TIME = 5.0f;

	public LobbyUI()
	{
		for (int i = 0; i < OPENUI_COUNT; i++)
		{
			m_pUiOpenInfos[i].Init();
		}
		for (int i = 0; i < m_pChUIUnitInfo.Length; i++)
		{
			m_pChUIUnitInfo[i] = new ChUIUnitInfo();
		}
	}

	public override void Create()
	{
		base.Create();
		if (m_pParent == null)
		{
			return;
		}

		UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < pButtons.Length; i++)
		{
			int iID = GetOpenUIID(pButtons[i].name);
			if (iID < 0)
			{
				continue;
			}
			m_pUiOpenInfos[iID].m_ObjTop = pButtons[i].gameObject;
			UISprite[] pSprites = pButtons[i].GetComponentsInChildren<UISprite>(true);
			for (int j = 0; j < pSprites.Length; j++)
			{
				if (pSprites[j].name == "NewImg")
				{
					m_pUiOpenInfos[iID].m_pNewSprite = pSprites[j];
					pSprites[j].gameObject.SetActive(false);
				}
			}
		}

		Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pTrans.Length; i++)
		{
			if (pTrans[i].name == "FloatingPanel")
			{
				m_pFloatingPanel = pTrans[i].gameObject;
				continue;
			}
			for (int j = 0; j < m_pUnitUIInfos.Length; j++)
			{
				if (pTrans[i].name == "UnitInfo" + (j + 1))
				{
					m_pUnitUIInfos[j] = pTrans[i];
					UILabel[] pLabels = pTrans[i].GetComponentsInChildren<UILabel>(true);
					for (int k = 0; k < pLabels.Length; k++)
					{
						if (pLabels[k].name == "NameLabel")
						{
							m_pChUIUnitInfo[j].m_pNameLabel = pLabels[k];
						}
						else if (pLabels[k].name == "LevelLabel")
						{
							m_pChUIUnitInfo[j].m_pLVLabel = pLabels[k];
						}
					}
					UISprite[] pSprites = pTrans[i].GetComponentsInChildren<UISprite>(true);
					for (int k = 0; k < pSprites.Length; k++)
					{
						if (pSprites[k].name == "ClassSprite")
						{
							m_pChUIUnitInfo[j].m_pClassImg = pSprites[k];
						}
					}
					pTrans[i].gameObject.SetActive(false);
				}
			}
		}

		UILabel[] pTopLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pTopLabels.Length; i++)
		{
			if (pTopLabels[i].name == "NickNameLabel")
			{
				m_pNickNameLabel = pTopLabels[i];
			}
			else if (pTopLabels[i].name == "UserLevelLabel")
			{
				m_pLevelLabel = pTopLabels[i];
			}
		}

		ChangeNickName();
		RefreshOpenContent(true);
		CheckNewIcon();
	}

	public static int GetOpenUIID(string strName)
	{
		for (int i = 0; i < OPENUI_NAMES.Length; i++)
		{
			if (OPENUI_NAMES[i] + "Button" == strName)
			{
				return i;
			}
		}
		return -1;
	}

	public override void SetActive(bool bActive)
	{
		base.SetActive(bActive);
		if (bActive)
		{
			ChangeNickName();
			RefreshOpenContent(true);
			CheckNewIcon();
		}
		ShowFloatingUI(bActive);
		// The lobby on screen opens the next pending lesson.
		if (bActive)
		{
			TutorialManager.ExecuteEvent();
		}
	}

	//3D lobby objects-----------------------------------------------------
	/// <summary>
	/// Binds the lobby object (a model or a map object) that opens content iID when tapped.
	/// </summary>
	public void SetUIOpenRoot(GameObject pObj, int iID)
	{
		if (iID < 0 || iID >= OPENUI_COUNT || pObj == null)
		{
			return;
		}
		m_pUiOpenInfos[iID].m_ObjRoot = pObj;
		m_pUiOpenInfos[iID].m_ObjScale = pObj.transform.localScale;
		m_pUiOpenInfos[iID].m_ObjColider = pObj.GetComponent<Collider>();
		m_pUiOpenInfos[iID].m_bObjRootActive = pObj.activeSelf;
	}

	/// <summary>
	/// Finds the lobby map's objects named like the contents ("lobby" scene object) and binds
	/// them.
	/// </summary>
	public void SettingOpenUIObj()
	{
		GameObject pLobby = GameObject.Find("lobby");
		if (pLobby == null)
		{
			return;
		}
		Transform[] pTrans = pLobby.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pTrans.Length; i++)
		{
			for (int j = 0; j < OPENUI_COUNT; j++)
			{
				if (pTrans[i].name == OPENUI_NAMES[j] && m_pUiOpenInfos[j].m_ObjRoot == null)
				{
					SetUIOpenRoot(pTrans[i].gameObject, j);
				}
			}
		}
	}

	/// <summary>
	/// Click ID of the lobby object the touch went down on; the object shrinks a little while
	/// pressed. OPENUI_NONE when it is none of them.
	/// </summary>
	public int CheckUIObjPush(GameObject pObj)
	{
		if (pObj == null)
		{
			return OPENUI_NONE;
		}
		for (int i = 0; i < OPENUI_COUNT; i++)
		{
			if (m_pUiOpenInfos[i].m_ObjRoot == pObj)
			{
				Vector3 vScale = m_pUiOpenInfos[i].m_ObjScale;
				pObj.transform.localScale = new Vector3(vScale.x * 0.95f, vScale.y * 0.95f, vScale.z * 0.95f);
				return i;
			}
		}
		return OPENUI_NONE;
	}

	/// <summary>
	/// True while the lobby itself takes touches: it is shown and no other screen or popup is
	/// open over it (bTutorial also requires no tutorial on screen).
	/// </summary>
	public bool CheckNoInput(bool bTutorial)
	{
		if (GetActive() == false)
		{
			return false;
		}
		if (bTutorial && TutorialManager.IsVisible())
		{
			return false;
		}
		foreach (UIBase pUI in UIManager.Instance().GetUIDic().Values)
		{
			if (pUI == null || pUI == this || pUI.GetActive() == false)
			{
				continue;
			}
			string strName = pUI.m_strUIPanelName;
			if (strName == "ALLBG" || strName == "NoInput" || strName == "FloatingNoInput" ||
				strName == "LoadingUI" || strName == "AcheiveCompleteUI" || strName == "TutorialUI")
			{
				continue;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Releases contents whose enter reply did not come in time.
	/// </summary>
	public void UpdatOpenUI()
	{
		for (int i = 0; i < OPENUI_COUNT; i++)
		{
			if (m_pUiOpenInfos[i].m_bWaitUI && Time.realtimeSinceStartup - m_pUiOpenInfos[i].m_fStartWaitTime > WAITUI_TIME)
			{
				m_pUiOpenInfos[i].m_bWaitUI = false;
			}
		}
	}

	protected EUserBenefitType GetOpenBenefit(int iID, out bool bHasLevel)
	{
		bHasLevel = true;
		switch (iID)
		{
		case UI_ARENA: return EUserBenefitType.EUserBenefitType_Arena;
		case UI_DUNGEON: return EUserBenefitType.EUserBenefitType_Dungeon;
		case UI_GUILD: return EUserBenefitType.EUserBenefitType_Guild;
		case UI_CONQUEST: return EUserBenefitType.EUserBenefitType_Conquest;
		case UI_RAID: return EUserBenefitType.EUserBenefitType_Raid;
		case UI_EXPLORE: return EUserBenefitType.EUserBenefitType_Explore;
		case UI_MINE: return EUserBenefitType.EUserBenefitType_Mine;
		case UI_FORGE: return EUserBenefitType.EUserBenefitType_Forge;
		case UI_DAILYDUNGEON: return EUserBenefitType.EUserBenefitType_DailyDungeon;
		case UI_WORLDARENA: return EUserBenefitType.EUserBenefitType_WorldArena;
		case UI_STAGE2: return EUserBenefitType.EUserBenefitType_Season2;
		}
		bHasLevel = false;
		return EUserBenefitType.EUserBenefitType_Energy;
	}

	/// <summary>
	/// Whether the player's level has reached the content's opening level.
	/// </summary>
	public bool IsOpenContent(int iID)
	{
		bool bHasLevel;
		EUserBenefitType eType = GetOpenBenefit(iID, out bHasLevel);
		if (!bHasLevel)
		{
			return true;
		}
		return JCNetworkManager.Instance.m_UserLevel >= DataManager.Instance().GetUserBenefitStartLevel(eType);
	}

	/// <summary>
	/// Shows each content as open or locked (the "_able"/"_disable" looks of its button).
	/// </summary>
	public void RefreshOpenContent(bool bForce)
	{
		for (int i = 0; i < OPENUI_COUNT; i++)
		{
			if (m_pUiOpenInfos[i].m_ObjTop == null)
			{
				continue;
			}
			bool bHasLevel;
			GetOpenBenefit(i, out bHasLevel);
			m_pUiOpenInfos[i].m_bAbleType = bHasLevel;
			m_pUiOpenInfos[i].SetEnabled(IsOpenContent(i));
		}
		if (m_pLevelLabel != null)
		{
			m_pLevelLabel.text = "Lv." + JCNetworkManager.Instance.m_UserLevel;
		}
	}

	public void ShowFloatingUI(bool bShow)
	{
		SetActive(m_pFloatingPanel, bShow);
	}

	public void ChangeNickName()
	{
		if (m_pNickNameLabel != null)
		{
			m_pNickNameLabel.text = JCNetworkManager.Instance.GetNickName();
		}
	}

	public void SetSlotUnitInfo(int iIndex, string strName, byte byLevel, int iRare)
	{
		if (iIndex < 0 || iIndex >= m_pChUIUnitInfo.Length)
		{
			return;
		}
		ChUIUnitInfo pInfo = m_pChUIUnitInfo[iIndex];
		if (pInfo.m_pNameLabel != null)
		{
			pInfo.m_pNameLabel.text = strName;
		}
		if (pInfo.m_pLVLabel != null)
		{
			pInfo.m_pLVLabel.text = "Lv." + byLevel;
		}
		if (pInfo.m_pClassImg != null)
		{
			pInfo.m_pClassImg.spriteName = "Rare" + iRare;
		}
	}

	//New badges------------------------------------------------------------
	public void CheckNewUI(int iID, bool bNew)
	{
		if (iID < 0 || iID >= OPENUI_COUNT)
		{
			return;
		}
		if (m_pUiOpenInfos[iID].m_pNewSprite != null)
		{
			m_pUiOpenInfos[iID].m_pNewSprite.gameObject.SetActive(bNew);
		}
	}

	public void CheckNewIcon()
	{
		CheckNewUI((int)ELobbyToggleButton.EFRIEND, IsCheckFriendNew());
		CheckNewUI((int)ELobbyToggleButton.EMAIL, IsCheckMailNew());
		CheckNewUI((int)LOBBYUI_NEW_TYPE.TYPE_SPECIALQUESTUI, SMissionUI.IsNew());
		CheckNewUI(UI_GOTCHA, IsCheckGotchaNew());
		CheckNewUI(UI_DUNGEON, IsCheckDungeonNew());
		CheckNewUI(UI_DAILYDUNGEON, IsCheckDailyDungeonNew());
		CheckNewUI(UI_RAID, IsCheckRaidNew());
		CheckNewUI(UI_HERO, JCNetworkManager.Instance.IsCheckHeroNew());
	}

	public bool IsCheckMailNew()
	{
		return JCNetworkManager.Instance.m_NormalMailList.Count > 0 || JCNetworkManager.Instance.m_PayMailList.Count > 0;
	}

	/// <summary>
	/// A friend has sent points that are not collected yet.
	/// </summary>
	public bool IsCheckFriendNew()
	{
		foreach (JCFriend pFriend in JCNetworkManager.Instance.m_FriendManager.m_MyFriends.Values)
		{
			if (pFriend != null && (pFriend.m_RecvGivePoint > 0 || pFriend.m_RecvHelpPoint > 0))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The free normal box can be opened.
	/// </summary>
	public bool IsCheckGotchaNew()
	{
		RandomBoxInfo pInfo = JCNetworkManager.Instance.m_RandomBoxInfo;
		return pInfo.m_RandomBoxNormalCount > 0 && pInfo.m_RandomBoxNormalTime <= JCNetworkManager.Instance.GetNowTicks();
	}

	public bool IsCheckArenaNew()
	{
		return IsOpenContent(UI_ARENA);
	}

	/// <summary>
	/// An open dungeon still has plays left today.
	/// </summary>
	public bool IsCheckDungeonNew()
	{
		if (!IsOpenContent(UI_DUNGEON))
		{
			return false;
		}
		JCDungeonData pData = JCNetworkManager.Instance.m_DungeonData;
		for (int i = 0; i < pData.m_DungeonPlayCount.Length; i++)
		{
			if (DataManager.Instance().GetDungeonGroupInfo(i) != null && pData.m_DungeonPlayCount[i] > 0)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsCheckDailyDungeonNew()
	{
		if (!IsOpenContent(UI_DAILYDUNGEON))
		{
			return false;
		}
		return JCNetworkManager.Instance.m_DailyDungeonData.m_DailyDungeonPlayCount > 0;
	}

	/// <summary>
	/// A raid boss is up and the player still has entries for it.
	/// </summary>
	public bool IsCheckRaidNew()
	{
		if (!IsOpenContent(UI_RAID))
		{
			return false;
		}
		JCRaid[] pRaids = JCNetworkManager.Instance.m_pRaidInfos;
		for (int i = 0; i < pRaids.Length; i++)
		{
			if (pRaids[i] != null && pRaids[i].pData.m_RaidTID != 0 && pRaids[i].m_RaidPlayCount > 0)
			{
				return true;
			}
		}
		return false;
	}

	//Opening contents-----------------------------------------------------
	public void OpenUI(int iID)
	{
		if (iID < 0 || iID >= OPENUI_COUNT)
		{
			return;
		}
		if (m_pUiOpenInfos[iID].m_ObjRoot != null)
		{
			m_pUiOpenInfos[iID].m_ObjRoot.transform.localScale = m_pUiOpenInfos[iID].m_ObjScale;
		}
		if (m_pUiOpenInfos[iID].m_bWaitUI)
		{
			return;
		}
		if (!IsOpenContent(iID))
		{
			bool bHasLevel;
			EUserBenefitType eType = GetOpenBenefit(iID, out bHasLevel);
			UIManager.Instance().OpenPopup(null, null,
				string.Format(DataManager.Instance().GetGameText("OpenContentLevel"), DataManager.Instance().GetUserBenefitStartLevel(eType)),
				ePopupType.ePopup_Basic, ePopupButtonType.eOK);
			return;
		}

		switch (iID)
		{
		case UI_FRIEND: OnClickFriend(); break;
		case UI_MAIL: OpenContent("MailUI", iID); break;
		case UI_SPECIALQUEST: OpenContent("SMissionUI", iID); break;
		case UI_REWARD: OpenContent("RewardUI", iID); break;
		case UI_STAGE: OnClickStage(false, SeasonMapType.SeasonOneMap); break;
		case UI_STAGE2: OnClickStage(false, SeasonMapType.SeasonTwoMap); break;
		case UI_HERO: OnClickHero(); break;
		case UI_INVEN: OnClickInven(false); break;
		case UI_GOTCHA: OnClickGotcha(); break;
		case UI_ARENA: OnClickArena(); break;
		case UI_GUILD: OnClickGuild(); break;
		case UI_DUNGEON: OnClickDungeon(); break;
		case UI_DAILYDUNGEON: OnClickDailyDungeon(); break;
		case UI_CONQUEST: OnClickConquestNew(); break;
		case UI_RAID: OnClickRaid(); break;
		case UI_EXPLORE: OnClickExploreUI(); break;
		case UI_WORLDARENA: OnClickWorldArena(); break;
		case UI_ACHIEVEMENT: OpenContent("AchievementUI", iID); break;
		case UI_ATTEND:
			WaitUI(iID);
			JCNetworkManager.Instance.SendAttendanceReq(OnAttendance);
			break;
		case UI_SHOP: OpenShop(EShopType.EShopType_Lobby); break;
		case UI_VIPSHOP: OpenShop(EShopType.EShopType_VIP); break;
		case UI_PACKAGESHOP: OpenContent("PackageShopUI", iID); break;
		case UI_RANKING: OpenContent("RankingUI", iID); break;
		case UI_OPTION: OpenContent("OptionUI", iID); break;
		case UI_MYINFO: OpenContent("MyInfoUI", iID); break;
		case UI_FORGE: OpenContent("ForgeUI", iID); break;
		case UI_COSTUMESHOP: UIManager.Instance().AddUI("CostumeShopUI", OnCostumeShopUI); break;
		case UI_EVENT: OpenContent("EventUI", iID); break;
		case UI_PURCHASEGEM: UIManager.Instance().AddUI("PurchaseGemUI", null, 0); break;
		case UI_CHAT: UIManager.Instance().AddUI("ChatUI"); break;
		case UI_LIMITED: OpenContent("LimitedEdition", iID); break;
		case UI_SYNTHESIS: OpenContent("SynthesisUI", iID); break;
		case UI_MINE:
			JCNetworkManager.Instance.m_bMineMapMode = true;
			MapSelUI.SetChapterAutoPos(ChapterPos.Last);
			OpenContent("MapSelUI", iID);
			break;
		case UI_HAIENBLESS:
			// The package on sale (none once the missions are bought).
			HaienBlessUI.GetPackageInfo();
			OpenContent("HaienBlessUI", iID);
			break;
		}
	}

	protected void WaitUI(int iID)
	{
		m_pUiOpenInfos[iID].m_bWaitUI = true;
		m_pUiOpenInfos[iID].m_fStartWaitTime = Time.realtimeSinceStartup;
	}

	protected void EndWaitUI(int iID)
	{
		m_pUiOpenInfos[iID].m_bWaitUI = false;
	}

	/// <summary>
	/// Opens a content screen over the lobby; the lobby menu hides once it is there.
	/// </summary>
	protected void OpenContent(string strUI, int iID)
	{
		UIManager.Instance().AddUI(strUI, OnContentUI, iID);
	}

	/// <summary>
	/// Contents that open as popups over the lobby: the lobby stays shown (they do not show it again
	/// when they close).
	/// </summary>
	protected static readonly int[] POPUP_CONTENTS = { UI_REWARD, UI_ACHIEVEMENT, UI_ATTEND, UI_RANKING, UI_LIMITED, UI_HAIENBLESS };

	public void OnContentUI(UIBase pUI, int iSel)
	{
		if (pUI == null)
		{
			return;
		}
		pUI.SetActive(true);
		pUI.InitUI();
		if (System.Array.IndexOf(POPUP_CONTENTS, iSel) < 0)
		{
			SetActive(false);
		}
	}

	protected void OpenShop(EShopType eType)
	{
		AllBGUI pBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		if (pBG != null)
		{
			pBG.OpenShopUI(eType);
		}
	}

	public void OnAttendance(short sError)
	{
		EndWaitUI(UI_ATTEND);
		if (sError != 0)
		{
			return;
		}
		UIManager.Instance().AddUI("AttendUI", OnContentUI, UI_ATTEND);
	}

	public void OnClickStage(bool bBoss, SeasonMapType eSeason)
	{
		LobbyScene pScene = SceneManager.Instance().GetScene(SceneType.EScene_Lobby) as LobbyScene;
		if (pScene != null)
		{
			pScene.m_eSelSeasonType = eSeason;
		}
		JCNetworkManager.Instance.m_bMineMapMode = false;
		MapSelUI.SetChapterAutoPos(bBoss ? ChapterPos.Boss : ChapterPos.Last);
		OpenContent("MapSelUI", UI_STAGE);
	}

	public void OnClickHero()
	{
		LobbyScene pScene = SceneManager.Instance().GetScene(SceneType.EScene_Lobby) as LobbyScene;
		if (pScene != null)
		{
			pScene.CreateUI(HSceneUI.HEROUI, 0, this);
		}
	}

	/// <summary>
	/// bMaterial opens the inventory on its material tab.
	/// </summary>
	public void OnClickInven(bool bMaterial)
	{
		m_bInvenMaterial = bMaterial;
		UIManager.Instance().AddUI("InvenUI", OnContentUI, bMaterial ? 1 : 0);
	}

	public void OnClickGotcha()
	{
		UIManager.Instance().AddUI("GotchaUI", OnGotchaUI);
	}

	public void OnGotchaUI(UIBase pUI, int iSel)
	{
		m_pGotchaUI = pUI as GotchaUI;
	}

	public void OnCostumeShopUI(UIBase pUI, int iSel)
	{
		m_pCostumeShopUI = pUI as CostumeShopUI;
	}

	public void OnClickFriend()
	{
		OpenContent("FriendUI", UI_FRIEND);
	}

	public void OnClickArena()
	{
		WaitUI(UI_ARENA);
		JCNetworkManager.Instance.SendArenaMainReq(OnArenaMain);
	}

	public void OnArenaMain(short sError)
	{
		EndWaitUI(UI_ARENA);
		if (sError == 0)
		{
			OpenContent("ArenaUI", UI_ARENA);
		}
	}

	public void OnClickWorldArena()
	{
		WaitUI(UI_WORLDARENA);
		JCNetworkManager.Instance.SendWorldArenaEnterReq(OnWorldArenaEnter);
	}

	public void OnWorldArenaEnter(short sError)
	{
		EndWaitUI(UI_WORLDARENA);
		if (sError == 0)
		{
			OpenContent("CombineArenaLobbyUI", UI_WORLDARENA);
		}
	}

	public void OnClickDungeon()
	{
		WaitUI(UI_DUNGEON);
		JCNetworkManager.Instance.SendDungeonEnterReq(OnDungeonEnter);
	}

	public void OnDungeonEnter(short sError)
	{
		EndWaitUI(UI_DUNGEON);
		if (sError == 0)
		{
			OpenContent("DungeonUI", UI_DUNGEON);
		}
	}

	public void OnClickDailyDungeon()
	{
		WaitUI(UI_DAILYDUNGEON);
		JCNetworkManager.Instance.SendDailyDungeonEnterReq(OnDailyDungeonEnter);
	}

	public void OnDailyDungeonEnter(short sError)
	{
		EndWaitUI(UI_DAILYDUNGEON);
		if (sError == 0)
		{
			OpenContent("DailyDungeonUI", UI_DAILYDUNGEON);
		}
	}

	public void OnClickConquest()
	{
		OnClickConquestNew();
	}

	public void OnClickConquestNew()
	{
		WaitUI(UI_CONQUEST);
		JCNetworkManager.Instance.SendConquestEnterReq(OnConquestEnter);
	}

	public void OnConquestEnter(short sError)
	{
		EndWaitUI(UI_CONQUEST);
		if (sError == 0)
		{
			OpenContent("NewconquestUI", UI_CONQUEST);
		}
	}

	public void OnClickRaid()
	{
		OpenContent("RaidUI", UI_RAID);
	}

	/// <summary>
	/// The ships' state comes first; the sea screen opens on the reply.
	/// </summary>
	public void OnClickExploreUI()
	{
		WaitUI(UI_EXPLORE);
		JCNetworkManager.Instance.SendExploreStatusReq(OnExploreStatus);
	}

	public void OnExploreStatus(short sError)
	{
		EndWaitUI(UI_EXPLORE);
		if (sError == 0)
		{
			OpenContent("ExploreUI", UI_EXPLORE);
		}
	}

	public void OnClickGuild()
	{
		WaitUI(UI_GUILD);
		JCNetworkManager.Instance.SendGuildLoadReq(OnGuildLoad);
	}

	public void OnGuildLoad(short sError)
	{
		EndWaitUI(UI_GUILD);
		if (sError == 0)
		{
			OpenContent("GuildUI", UI_GUILD);
		}
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null)
		{
			return;
		}
		int iID = GetOpenUIID(gs.name);
		if (iID >= 0)
		{
			SoundManager.Instance().PlayEffect("TOUCH1", false);
			OpenUI(iID);
		}
	}

	/// <summary>
	/// The gacha and costume shop screens open hidden and wait for their models; while the lobby
	/// is shown it asks them each frame whether they can come up (they then hide the lobby).
	/// </summary>
	public override bool Update()
	{
		if (m_pGotchaUI != null)
		{
			m_pGotchaUI.CheckLoadModelPossible();
		}
		if (m_pCostumeShopUI != null)
		{
			if (UIManager.Instance().GetUI("CostumeShopUI") != m_pCostumeShopUI || m_pCostumeShopUI.GetActive())
			{
				m_pCostumeShopUI = null;
			}
			else
			{
				m_pCostumeShopUI.CheckLoadModelPossible();
			}
		}
		return true;
	}
}
