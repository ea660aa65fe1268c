/*
 * Builds the guild war start screen, which pairs two enemy teams with the player's two parties and
 * sends the chosen matchup to the server. Create finds the enemy panels, party panels and party
 * overlays by child name and stores their widgets in per-slot arrays. Refresh then binds the
 * remaining sprites and choice buttons and calls RefreshLeaderSlot, RefreshEnemy and
 * RefreshFormation, so Create must run first. All data is read from JCNetworkManager's guild war
 * player data. OnClick sends a start request for the pressed party against m_iSelSlot, and
 * OnEnterGuildWar switches to the game scene once the server reports no error.
 */
using UnityEngine;

public class GuildWarStartUI : UIBase
{
    /// <summary>
    /// Every per-slot array below is sized from this value when the instance is constructed, so
    /// changing it later does not resize existing arrays.
    /// </summary>
    public static int MAX_SLOT = 2;
    protected UILabel m_pGuildName;
    /// <summary>
    /// Index of the enemy team that is currently chosen. SelectEnemy sets it, and the start request
    /// sends it one-based.
    /// </summary>
    protected int m_iSelSlot = 0;
    /// <summary>
    /// Hero icon buttons, indexed by party slot and then by column 0..4. Column j is bound from the
    /// button named "HeroIcon" + (j + 1).
    /// </summary>
    protected UIButton[,] m_pSlotButton = new UIButton[MAX_SLOT,5];
    protected UIButton[,] m_pEnemyButton = new UIButton[MAX_SLOT, 5];
    protected UIButton[] m_pEnemySelButton = new UIButton[MAX_SLOT];
    protected UIButton[] m_pStartButton = new UIButton[MAX_SLOT];
    protected UILabel[] m_pEnemyPower = new UILabel[MAX_SLOT];
    protected UISprite[] m_pEnemyHpBar = new UISprite[MAX_SLOT];
    /// <summary>
    /// Each HP bar's localScale.x captured at bind time. RefreshEnemy treats it as the full-HP
    /// width and scales it by the HP fraction.
    /// </summary>
    protected float []m_pEnemyHpBarWidth = new float[MAX_SLOT];

    /// <summary>
    /// Digit sprites "Number1".."Number6" for party 0's power display. The array with the suffix 2
    /// holds the same sprites for party 1.
    /// </summary>
    protected UISprite[] m_pPowerNumberSprites = new UISprite[6];
    protected UISprite[] m_pPowerNumberSprites2 = new UISprite[6];
    protected UISprite[] m_pDisableSprites = new UISprite[MAX_SLOT];
    protected UISprite[] m_pChoiceSprites = new UISprite[MAX_SLOT];
    protected GameObject[] m_pDisableMyPartys = new GameObject[MAX_SLOT];
    protected EPlaySlotType m_eSlotType = EPlaySlotType.EPlaySlotType_Stage;    // 플레이할 슬로
    /// <summary>
    /// Registers with GuildWarUIManager before base creation. If no player data exists yet, it
    /// returns early, so the top menu stays as it was and nothing is bound.
    /// </summary>
    public override void Create()
	{
        GuildWarUIManager.Instance().AddGuildSubUI(this);
        base.Create ();
        GuildWarPlayerData pData = JCNetworkManager .Instance .m_GuildWarPlayerData ;
        if (pData == null)
            return;
        // Passing true includes inactive children, so panels that start hidden are still found and
        // bound.
        Transform []child = m_pParent.GetComponentsInChildren<Transform>(true);
		for(int i=0;i<child.Length;i++)
		{
            if (child[i].name == "Enemy1")
                SetGuildWarEnemyUIInfo(child[i].gameObject, 0, pData.m_EnermySlot1);
            else if (child[i].name == "Enemy2")
                SetGuildWarEnemyUIInfo(child[i].gameObject, 1, pData.m_EnermySlot2);
            else if (child[i].name == "PartyPanel1")
                SetPlayerFormationUIInfo(child[i].gameObject, 0, pData.m_MyTeamSlot1);
            else if (child[i].name == "PartyPanel2")
                SetPlayerFormationUIInfo(child[i].gameObject, 1, pData.m_MyTeamSlot2);
            else if (child[i].name == "DisableMyPartySprite1")
                m_pDisableMyPartys[0] = child[i].gameObject;
            else if (child[i].name == "DisableMyPartySprite2")
                m_pDisableMyPartys[1] = child[i].gameObject;
		}

        // The top menu is hidden here and again in SetActive(true), so it stays hidden whenever
        // this screen is shown.
        AllBGUI pUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
        if (pUI != null)
        {
            // 상단 메뉴 비활성화
            pUI.SetActiveTopMenu(false);
        }		
	}
	/// <summary>
	/// Both parties' start buttons share the name "StartButton". The pressed party is found by
	/// comparing the clicked object against each stored start button.
	/// </summary>
	public override void OnClick(GameObject gs)
	{
        int i = 0;
        if (gs.name == "CloseButton")
        {
            CloseUI(true);
        }
        else if (gs.name == "StartButton")
        {
            for (i = 0; i < MAX_SLOT; i++)
            {
                if (m_pStartButton[i] != null &&
                    gs == m_pStartButton[i].gameObject)
                {
                    // Nothing is sent when the currently chosen enemy team has no HP left.
                    if (GetEnemyHPPercent(m_iSelSlot) <= 0.0f)
                        return;

                    // The play type is set before the request is sent. Party 0 maps to GuildWar1,
                    // and any other party maps to GuildWar2.
                    if (i == 0)
                        JCNetworkManager.Instance.m_PlayStageType = EPlaySlotType.EPlaySlotType_GuildWar1;
                    else
                        JCNetworkManager.Instance.m_PlayStageType = EPlaySlotType.EPlaySlotType_GuildWar2;
                    JCNetworkManager.Instance.SetSelStage(m_iSelSlot);
                    // Party and enemy indices are sent one-based as shorts. For example, party 1
                    // against enemy 0 sends 2 and 1. OnEnterGuildWar receives the reply.
                    JCNetworkManager.Instance.SendSetGuildWarStartBattleAck(OnEnterGuildWar ,JCNetworkManager.Instance .m_GuildWarPlayerData.m_BattleFieldIndex ,(short)(i + 1), (short)(m_iSelSlot + 1));
                    break;
                }
            }
        }
        else
        {
            // Any other clicked object is matched against the enemy choice buttons. A click
            // matching none of them does nothing.
            for (i = 0; i < MAX_SLOT; i++)
            {
                if (m_pEnemySelButton[i] != null &&
                    m_pEnemySelButton[i].gameObject == gs)
                {
                    SelectEnemy(i);
                    break;
                }
            }
        }
	}
    public override void Release()
    {
        GuildWarUIManager.Instance().RemoveGuildSubUI(this);
        base.Release();
    }
    /// <summary>
    /// The chosen enemy's button is disabled so it cannot be chosen again. Other buttons are
    /// re-enabled only if that team still has HP. The disable overlay shows on every unchosen slot,
    /// and the choice marker shows only on the chosen one.
    /// </summary>
    public void SelectEnemy(int iSel)
    {
        int i = 0;
        m_iSelSlot = iSel;
        
        for (i = 0; i < MAX_SLOT; i++)
        {
            if (m_pEnemySelButton[i] == null)
                continue;

            if (i == iSel)
            {
                m_pEnemySelButton[i].EnableButton(false);
            }
            else
            {
                if (GetEnemyHPPercent(i) > 0.0f)
                {
                    m_pEnemySelButton[i].EnableButton(true);
                    m_pEnemySelButton[i].UpdateColor(true, true);
                }
                else
                    m_pEnemySelButton[i].EnableButton(false);
            }

            if (m_pDisableSprites[i] != null)
            {
                if (i == iSel)
                {
                    m_pDisableSprites[i].gameObject.SetActive(false);
                }
                else
                {
                    m_pDisableSprites[i].gameObject.SetActive(true);
                }
            }
            if (m_pChoiceSprites[i] != null)
            {
                if (i == iSel)
                {
                    m_pChoiceSprites[i].gameObject.SetActive(true);
                }
                else
                {
                    m_pChoiceSprites[i].gameObject.SetActive(false);
                }
            }
        }
    }
	/// <summary>
	/// The parameterless close always goes back to GuildWarUI and reports success.
	/// </summary>
	public override bool CloseUI()
	{
		CloseUI(true);
		return true;
	}
    public override bool Update()
    {
        return true;
    }
	/// <summary>
	/// Removes this screen by its registered name. When bBack is true, it also reactivates
	/// GuildWarUI if that screen exists.
	/// </summary>
	public void CloseUI(bool bBack)
	{
		UIManager.Instance ().RemoveUI("GuildWarStartUI");
		if (bBack)
		{
			GuildWarUI pUI = UIManager.Instance().GetUI("GuildWarUI") as GuildWarUI;
			if (pUI != null)
				pUI.SetActive(true);
		}
	}
    /// <summary>
    /// Does nothing until both the war field and the player data exist. Choice buttons must be
    /// bound before RefreshEnemy runs, because it disables or selects them.
    /// </summary>
    public void Refresh()
    {
        if (JCNetworkManager.Instance.m_pGuildWarField == null)
            return;
        GUILDWARGUILD pGuildInfo = JCNetworkManager.Instance.m_pGuildWarField.m_EnermyGuildInfo;
        GuildWarPlayerData pPlayerData = JCNetworkManager.Instance.m_GuildWarPlayerData;
        if (pPlayerData == null)
            return;
        int i = 0;
        int j = 0;

        UILabel[] child = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (i = 0; i < child.Length; i++)
        {
            if (child[i].name == "GuildNameLabel")
            {
                // The guild name comes from the enemy guild info on the war field.
                if (JCNetworkManager.Instance.m_pGuildWarField != null)
                    child[i].text = pGuildInfo.m_GuildName;
            }
            else if (child[i].name == "EnemyLabel")
            {
                if (pPlayerData != null)
                    child[i].text = "Lv." + pPlayerData.m_UserLevel.ToString() + " " + pPlayerData.m_NickName;
            }
        }

        UISprite[] sprites = m_pParent.GetComponentsInChildren<UISprite>(true);
        for (i = 0; i < sprites.Length; i++)
        {
            for (j = 0; j < MAX_SLOT; j++)
            {
                // Names are matched one-based per slot, so "DisableSprite2" fills index 1. If
                // several objects share a name, the last one found wins.
                if (sprites[i].name == "DisableSprite" + (j + 1).ToString())
                {
                    m_pDisableSprites[j] = sprites[i];
                }
                else if (sprites[i].name == "PartyChoiceSprite" + (j + 1).ToString())
                {
                    m_pChoiceSprites[j] = sprites[i];
                }
            }
        }
        UIButton[] buttons = m_pParent.GetComponentsInChildren<UIButton>(true);
        for (i = 0; i < buttons.Length; i++)
        {
            for (j = 0; j < MAX_SLOT; j++)
            {
                if (buttons[i].name == "ChoiceButton" + (j + 1).ToString())
                {
                    m_pEnemySelButton[j] = buttons[i];
                }
            }
        }

        RefreshLeaderSlot();

        RefreshEnemy();
        RefreshFormation();
    }

    /// <summary>
    /// Binds one enemy panel's widgets into slot iSlot. It returns early when either argument is
    /// null, which leaves that slot's entries empty.
    /// </summary>
    public void SetGuildWarEnemyUIInfo(GameObject pObj, int iSlot, DB_CHARACTER_DATA[] pSlots)
    {
        if (pObj == null || pSlots == null)
            return;

        int i = 0;
        UILabel[] labels = pObj.GetComponentsInChildren<UILabel>(true);
        for (i = 0; i < labels.Length; i++)
        {
            if (labels[i].name == "PowerLabel")
            {
                m_pEnemyPower[iSlot] = labels[i];
            }
        }

        UIButton[] buttons = pObj.GetComponentsInChildren<UIButton>(true);
        for (i = 0; i < buttons.Length; i++)
        {
            
            for (int j = 0; j < 5; j++)
            {
                // Icons "EnemyIcon1".."EnemyIcon5" fill columns 0..4. The inner loop stops at the
                // first matching column.
                if (buttons[i].name == "EnemyIcon" + (j + 1).ToString())
                {
                    m_pEnemyButton[iSlot, j] = buttons[i];
                    break;
                }
            }
        }

        UISprite[] sprites = pObj.GetComponentsInChildren<UISprite>(true);
        for (i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name == "GuageBar")
            {
                // Only the first "GuageBar" found is kept. Its current scale is captured as the
                // full-width reference, so binding must happen while the bar is still at full
                // width.
                if (m_pEnemyHpBar[iSlot] == null)
				{
                    m_pEnemyHpBar[iSlot] = sprites[i];
					m_pEnemyHpBarWidth[iSlot] = sprites[i].gameObject.transform.localScale.x;
					break;
				}
            }
        }
    }
	/// <summary>
	/// Binds one party panel's hero icons, start button and six power digits into slot iSlot. Slot
	/// 0 fills m_pPowerNumberSprites, and any other slot fills the array with the suffix 2.
	/// </summary>
	public void SetPlayerFormationUIInfo(GameObject pObj, int iSlot, DB_CHARACTER_DATA[] pSlots)
    {
        if (pObj == null ||pSlots == null)
            return;

        int i = 0;
        
        UIButton[] buttons = pObj.GetComponentsInChildren<UIButton>(true);
        for (i = 0; i < buttons.Length; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                if (buttons[i].name == "HeroIcon" + (j + 1).ToString())
                {
                    m_pSlotButton[iSlot, j] = buttons[i];
                    break;
                }
            }
            if (buttons[i].name == "StartButton")
            {
                m_pStartButton[iSlot] = buttons[i];
            }
        }

        UISprite[] sprites = pObj.gameObject.GetComponentsInChildren<UISprite>(true);
        if (sprites == null)
            return;
        for (i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name == "Number1")
            {
                if (iSlot == 0)
                    m_pPowerNumberSprites[0] = sprites[i];
                else
                    m_pPowerNumberSprites2[0] = sprites[i];
            }
            else if (sprites[i].name == "Number2")
            {
                if (iSlot == 0)
                    m_pPowerNumberSprites[1] = sprites[i];
                else
                    m_pPowerNumberSprites2[1] = sprites[i];
            }
            else if (sprites[i].name == "Number3")
            {
                if (iSlot == 0)
                    m_pPowerNumberSprites[2] = sprites[i];
                else
                    m_pPowerNumberSprites2[2] = sprites[i];
            }
            else if (sprites[i].name == "Number4")
            {
                if (iSlot == 0)
                    m_pPowerNumberSprites[3] = sprites[i];
                else
                    m_pPowerNumberSprites2[3] = sprites[i];
            }
            else if (sprites[i].name == "Number5")
            {
                if (iSlot == 0)
                    m_pPowerNumberSprites[4] = sprites[i];
                else
                    m_pPowerNumberSprites2[4] = sprites[i];
            }
            else if (sprites[i].name == "Number6")
            {
                if (iSlot == 0)
                    m_pPowerNumberSprites[5] = sprites[i];
                else
                    m_pPowerNumberSprites2[5] = sprites[i];
            }
        }        
    }
    public void RefreshLeaderSlot()
    {
        UITexture []text = m_pParent.GetComponentsInChildren<UITexture>(true);
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i].name == "LeaderItemCard")
            {
                // The card is hidden first and shown again only when a texture is set.
                text[i].gameObject.SetActive(false);
                // The leader card stays hidden when the leader TID has no character data or when
                // no texture is found for the computed code.
                CharacterData pData = DataManager.Instance().GetCharacterData(JCNetworkManager.Instance.m_GuildWarPlayerData.m_LeaderTID);
                if (pData == null)
                    continue;
                // The display code defaults to 1. It is replaced by the costume's display ID only
                // when the costume TID is nonzero and that costume's data is found.
                int iDisplayCode = 1;
                if (JCNetworkManager.Instance.m_GuildWarPlayerData.m_LeaderCostumeTID != 0)
                {
                    ItemCostumeData pCostumeData = DataManager.Instance().GetItemCostumeData(JCNetworkManager.Instance.m_GuildWarPlayerData.m_LeaderCostumeTID);
                    if (pCostumeData != null)
                    {
                        iDisplayCode = pCostumeData.iDisplayID;
                    }
                }

                // The code is iIconID * 10 + display code, padded to four digits. For example,
                // iIconID 12 with code 1 gives 121, which loads "unit/icon_0121".
                UITextureInfo pInfo = UIManager.Instance().GetUITex("unit/icon_" + string.Format("{0:0000}", pData.iIconID * 10 + iDisplayCode));
                if (pInfo != null)
                {
                    text[i].SetCustomTexture(pInfo);
                    text[i].gameObject.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// Indexes all five hero buttons of both parties directly, so SetPlayerFormationUIInfo must
    /// have bound every "HeroIcon" button first.
    /// </summary>
    public void RefreshFormation()
    {
        GuildWarPlayerData pPlayerData = JCNetworkManager.Instance.m_GuildWarPlayerData;
        DB_CHARACTER_DATA[] pSlots;
        int i = 0;
        int j = 0;
        for (i = 0; i < MAX_SLOT; i++)
        {
            if (i == 0)
                pSlots = pPlayerData.m_MyTeamSlot1;
            else
                pSlots = pPlayerData.m_MyTeamSlot2;
            int iSlotPower = 0;
            for (j = 0; j < 5; j++)
            {
                SetUnitSlot(m_pSlotButton[i, j].gameObject, pSlots[j], 100, 100, false);
                // Party power is the sum of CalcPower over all five slots, including empty ones.
                iSlotPower += DataManager.Instance().CalcPower(pSlots[j]);
            }
            if (i == 0)
                SetPowerLabel(m_pPowerNumberSprites, iSlotPower);
            else
                SetPowerLabel(m_pPowerNumberSprites2, iSlotPower);

            // This branch only disables the start button. The overlay is shown only when the start
            // button exists.
            if (!IsAttackEnableSlot(i))
            {
                if (m_pStartButton[i] != null)
                {
                    m_pStartButton[i].EnableButton(false);
                    if (m_pDisableMyPartys[i] != null)
                    {
                        m_pDisableMyPartys[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Fills both enemy teams' power, icons and HP bars, then auto-selects the first team that
    /// still has HP.
    /// </summary>
    public void RefreshEnemy()
    {
        GuildWarPlayerData pPlayerData = JCNetworkManager.Instance.m_GuildWarPlayerData;
        DB_CHARACTER_DATA[] pSlots;
        int i = 0;
        int j = 0;
        bool bSelEnemy = false;
        for (i = 0; i < MAX_SLOT; i++)
        {
            if (i == 0)
                pSlots = pPlayerData.m_EnermySlot1;
            else
                pSlots = pPlayerData.m_EnermySlot2;
            byte[] pHPs;
            byte[] pSPs;
            if (i == 0)
            {
                pHPs = pPlayerData.m_EnemyHP1;
                pSPs = pPlayerData.m_EnemySP1;
            }
            else
            {
                pHPs = pPlayerData.m_EnemyHP2;
                pSPs = pPlayerData.m_EnemySP2;
            }

            if (m_pEnemyPower[i] != null)
			{
				m_pEnemyPower[i].text = string.Empty;
				int iSlotPower = 0;
				for (j = 0; j < 5; j++)
				{
                    // Slots whose TID is 0 are skipped, so empty positions add nothing to the
                    // displayed power.
                    if (pSlots[j].m_TID == 0)
                        continue;

					iSlotPower += DataManager.Instance().CalcPower(pSlots[j]);
				}
                m_pEnemyPower[i].text = iSlotPower.ToString();
			}

            for (j = 0; j < 5; j++)
            {
                // Each enemy icon receives that unit's HP and SP bytes, while the player's own
                // party is drawn with fixed values of 100.
                SetUnitSlot(m_pEnemyButton[i, j].gameObject, pSlots[j], pHPs[j], pSPs[j], true);
            }
            if (m_pEnemyHpBar[i] != null)
            {
                float fEnemyHPPercent = GetEnemyHPPercent(i);
                // A defeated team loses its HP bar and its choice button.
                if (fEnemyHPPercent <= 0.0f)
                {
                    m_pEnemyHpBar[i].gameObject.SetActive(false);
                    if (m_pEnemySelButton[i] != null)
                        m_pEnemySelButton[i].EnableButton(false);
                }
                else
                {
                    // The width scales linearly with HP. For example, a full width of 200 at 0.3
                    // gives 60, and the y and z scales are kept.
                    m_pEnemyHpBar[i].transform.localScale = new Vector3(m_pEnemyHpBarWidth[i] * fEnemyHPPercent, m_pEnemyHpBar[i].transform.localScale.y, m_pEnemyHpBar[i].transform.localScale.z);
                    // Only the first team with HP above zero is selected. If none has HP,
                    // SelectEnemy is not called and m_iSelSlot keeps its previous value.
                    if (!bSelEnemy)
                    {
                        SelectEnemy(i);
                        bSelEnemy = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// A nonzero error code leaves the screen unchanged. On success, it clears the guild lobby
    /// flag, sets the loading background and switches to the game scene.
    /// </summary>
    public void OnEnterGuildWar(short sError)
	{
		if (sError != 0)
			return;
		GuildUI pUI = UIManager.Instance().GetUI("GuildUI") as GuildUI;
		if (pUI  != null)
		{
			pUI.m_bActiveLobby = false;
		}
        LoadingScene pLoading = (LoadingScene)SceneManager.Instance().GetScene(SceneType.EScene_Loading);
        if (pLoading != null)
        {
            pLoading.SetMapString("background_guild_pvp");
        }
        SceneManager pScene = SceneManager.Instance();
        if (pScene != null)
        {
            pScene.ChangeScene(SceneType.EScene_Game);
        }
	}
    public override void SetActive(bool bActive)
    {
        if (bActive)
        {
            AllBGUI pUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
            if (pUI != null)
            {
                // 상단 메뉴 비활성화
                pUI.SetActiveTopMenu(false);
            }
        }
        base.SetActive(bActive);
    }
    /// <summary>
    /// Sums the HP bytes of slots whose TID resolves to character data, then divides by a fixed 500
    /// whatever the slot count is. For example, HPs 100 and 50 in two filled slots give 150 / 500 =
    /// 0.3. It returns 0 when no slot resolves.
    /// </summary>
    public float GetEnemyHPPercent(int iSlot)
    {
        GuildWarPlayerData pPlayerData = JCNetworkManager.Instance.m_GuildWarPlayerData;
        byte[] pHPs;
        byte[] pSPs;
        DB_CHARACTER_DATA[] pSlots;
        if (iSlot == 0)
        {
            pSlots = pPlayerData.m_EnermySlot1;
        }
        else
        {
            pSlots = pPlayerData.m_EnermySlot2;
        }

        if (iSlot == 0)
        {
            pHPs = pPlayerData.m_EnemyHP1;
            pSPs = pPlayerData.m_EnemySP1;
        }
        else
        {
            pHPs = pPlayerData.m_EnemyHP2;
            pSPs = pPlayerData.m_EnemySP2;
        }

        int iSlotCnt = 0;
        int iTotalEnemyHP = 0;
        for (int i = 0; i < 5; i++)
        {
            CharacterData pData = DataManager.Instance().GetCharacterData(pSlots[i].m_TID);
            if (pData != null)
            {
                iTotalEnemyHP += pHPs[i];
                ++iSlotCnt;
            }
        }
        float fEnemyHPPercent = 0.0f;
        if (iSlotCnt > 0)
            fEnemyHPPercent = iTotalEnemyHP / 500.0f;

        return fEnemyHPPercent;
    }
    /// <summary>
    /// A party with no resolvable characters can never attack. Otherwise the attacked-slot count
    /// decides: 0 opens both parties, 1 locks party 0, 2 locks party 1, 3 locks both, and any other
    /// value opens both.
    /// </summary>
    public bool IsAttackEnableSlot(int iSlot)
    {
        GuildWarPlayerData pPlayerData = JCNetworkManager.Instance.m_GuildWarPlayerData;
        DB_CHARACTER_DATA[] pSlots;
        if (iSlot == 0)
        {
            pSlots = pPlayerData.m_MyTeamSlot1;
        }
        else
        {
            pSlots = pPlayerData.m_MyTeamSlot2;
        }
        int iSlotCnt = 0;
        for (int i = 0; i < 5; ++i)
        {
            CharacterData pData = DataManager.Instance().GetCharacterData(pSlots[i].m_TID);
            if (pData != null)
            {
                ++iSlotCnt;
            }
        }
        if (iSlotCnt == 0)
            return false;

        if (pPlayerData.m_MyTeamAttekedSlotCount == 0)
            return true;
        if (pPlayerData.m_MyTeamAttekedSlotCount == 3)
            return false;
        else
        {
            if (iSlot == 0 )
            {
                if (pPlayerData.m_MyTeamAttekedSlotCount == 1)
                    return false;
            }
            else
            {
                if (pPlayerData.m_MyTeamAttekedSlotCount == 2)
                    return false;
            }
        }

        return true;
    }
}
