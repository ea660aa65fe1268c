

/*
 * Runs the in-battle HUD. SettingUIInfo scans the UI hierarchy once by object name, binds labels,
 * sprites and panels to fields, and shows only the panel that matches the play-slot type: normal,
 * raid, conquest, conquest raid, or arena and guild war. AddSkillUI and AddFriendUI fill the card
 * slots in m_pSkillUIs. Taps, presses and releases go through IsUseSkill and AddUseSkill, which
 * keep pending casts in m_lstReserveSkillData. Every frame, Update calls UpdateSkillSlot to fire
 * queued casts, refresh the bars and drive the drag-target effects and time scale, then animates
 * damage popups, chat, speech bubbles, timers and the bars for the current mode. SettingUIInfo
 * must run before any per-frame method, because it allocates the slots and the damage prototype.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;



public class GameUI : UIBase
{
    /// <summary>
    /// Seconds the raid rage info label stays fully visible after PlayRaidPassiveEnable, before
    /// UpdateRaidUI starts fading it.
    /// </summary>
    private const float fRaidInfoRemainTime = 3f;
    /// <summary>
    /// Length of that fade in seconds. UpdateRaidUI divides the remaining fade time by this value
    /// to get alpha, so 0.25 s left gives alpha 0.5.
    /// </summary>
    private const float fRaidFaidTime = 0.5f;
    public static int UNIT_COUNT = 30;
    public static int DMG_EFFECTCOUNT = 48;

    /// <summary>
    /// Running counts of gold and items picked up in this battle, with their labels. Created in
    /// SettingUIInfo and increased by AddInGameGold and AddInGameItem.
    /// </summary>
    public GameItemCountView m_pDopItemValue;
    /// <summary>
    /// One speech-bubble state shared by the player and enemy bubbles. It holds a single timer and
    /// state, so a new SetWordBox call replaces whatever bubble was showing.
    /// </summary>
    public GameWordBox m_pWordBox;
    public UnityEngine.GameObject m_pGetItemCheak;
    /// <summary>
    /// Boss HP panel. In raid and conquest raid modes, CreateChViewUI reuses this object directly
    /// for the enemy boss. In other modes it is the template cloned for boss units.
    /// </summary>
    public UnityEngine.GameObject m_BossChInfo;
    /// <summary>
    /// Template HP panel cloned once per non-boss unit by CreateChViewUI. It is hidden during setup
    /// so the template itself never shows.
    /// </summary>
    public UnityEngine.GameObject m_chInfo;
    /// <summary>
    /// Arena widgets: both team HP bars, the enemy name label and the arena panel root. Rebuilt on
    /// each SettingUIInfo call.
    /// </summary>
    public GameVSUI m_pArenaPanel;
    public UIButton m_p2XButton;
    public UIButton m_pAutoSkillButton;
    public UISprite m_pRaidBossSprite;
    public UISprite m_pRaidPassiveSprite;
    public UILabel m_pRaidPassiveLabel;
    public UILabel m_pRaidHPLabel;
    public UILabel m_pRaidBossSkillLabel;
    public UISprite m_pBackUI;
    public UISprite m_pRaidBossSkillProgress;
    public UISprite m_pRaidBossSkillFull;
    public UISprite m_pRaidBossRageInfoBack;
    public UISprite m_DragonSprite;
    public UISprite m_PoseidonSprite;
    public UISprite m_EmessSprite;
    public UISprite m_TowerEyeSprite;
    public UISprite m_pConquestHPSprite;
    public UILabel m_pConquestHPLabel;
    /// <summary>
    /// Raid boss skill preview root. Hidden at setup; SetHPViewUI shows it once the boss reports a
    /// pending skill.
    /// </summary>
    public UnityEngine.GameObject m_pBossSkill;
    /// <summary>
    /// Countdown in scaled seconds before the raid info label starts to fade.
    /// </summary>
    protected float m_fRaidInfoRemainTime;
    /// <summary>
    /// Countdown in scaled seconds for the raid info fade. Both values are restarted by
    /// PlayRaidPassiveEnable.
    /// </summary>
    protected float m_fRaidInfoFaidTime;
    protected UILabel m_pRaidInfoLabel;
    protected UILabel m_pRaidPassiveDisplayLabel;
    protected UISprite m_pRaidPassiveDisplaySprite;
    public UnityEngine.GameObject m_pShowSkillUseWarning;
    public UILabel m_pUnusableSkillLabel;
    /// <summary>
    /// realtimeSinceStartup at which the unusable-skill warning was shown. Update hides the warning
    /// 0.8 s later and resets this to 0; 0 means no warning is pending.
    /// </summary>
    protected float m_fShowSkillUseFailTime;
    /// <summary>
    /// Number of skill cards filled by AddSkillUI. Also the index of the next card to fill.
    /// </summary>
    public int m_iUnitCount;
    /// <summary>
    /// One entry per battle slot, including the friend slot when there is one. Sized by
    /// SettingUIInfo from m_iNowSlotCount.
    /// </summary>
    protected GameSkillUI[] m_pSkillUIs;
    public UnityEngine.Camera m_pMainCamera;
    public UnityEngine.Camera m_pEffectCamera;
    /// <summary>
    /// Set by UpdateSkillSlot once the pointer leaves the pressed card, meaning a drag has started.
    /// OnRelease casts at the drop point only when this is set, and OnClick ignores taps on
    /// drag-type skills while it is set.
    /// </summary>
    protected bool m_bSelCardRelease;
    /// <summary>
    /// Drag-targeting effects. UpdateSkillSlot creates them on the first drag frame and moves them
    /// every frame; ReleaseDragEffect destroys them.
    /// </summary>
    private EffectElement m_pDragEffect_Default;
    private EffectElement m_pDragEffect_Order;
    private EffectElement m_pDragEffect_Line;
    private EffectElement m_pDragEffect_Plane;
    protected UISprite m_PhaseDigit1;
    protected UISprite m_PhaseDigit2;
    protected UILabel m_TimeLabel;
    protected UILabel m_ChatLabel;
    protected UILabel m_GuildChatLabel;
    protected UnityEngine.GameObject m_ChatSprite;
    protected UnityEngine.GameObject m_GuildChatSprite;
    protected float m_fShowChatTime;
    protected float m_fShowGuildChatTime;
    protected UILabel m_NoticeLabel;
    protected float m_fShowNoticeTime;
    /// <summary>
    /// Full-size HP bar scale, read from the first card's HpBar in SetSkillUIInfo. SetProgress uses
    /// it as the 100 % size for every card.
    /// </summary>
    protected float m_fHPviewScaleX;
    protected float m_fHPviewScaleY;
    /// <summary>
    /// Full-size skill bar scale, captured from the first card's SkillBar in the same way.
    /// </summary>
    protected float m_fCooltimeviewScaleX;
    protected float m_fCooltimeviewScaleY;
    protected UI2DEffect m_pAutoSkillEffect;
    protected UI2DEffect m_p2XGameSpeedEffect;
    protected EPlaySlotType m_NowStageType;
    /// <summary>
    /// Number of card slots for this battle, including the friend slot.
    /// </summary>
    protected int m_iNowSlotCount;
    /// <summary>
    /// Index of the friend card slot, or -1 when the battle has no friend unit. Skill input skips
    /// this slot.
    /// </summary>
    protected int m_iFriendSlotIndex;
    /// <summary>
    /// True between SetNextPhase and EndNextPhase. While set, OnClick and OnPress refuse skill
    /// input.
    /// </summary>
    protected bool m_bNextPhase;
    public UIButton m_FriendButton;
    public GameScene m_pGScene;
    public GameBattleManager m_pBattleMgr;
    /// <summary>
    /// Set by CloseGameUI. Update then only finishes the running damage popups and skips all other
    /// per-frame work.
    /// </summary>
    protected bool m_bCloseUI;
    protected DungeonImmuneUI m_DungeonImmuneUI;
    public bool m_bSkillAreaImagePostionDraw;
    public GameUnitInfo m_pSkillAreaImageUnitInfo;
    public bool m_bTutorialStop;
    public UITexture m_pRaidSkillCard;
    /// <summary>
    /// Live damage popups, grouped per unit UID. Within each group the nodes are ordered oldest
    /// first.
    /// </summary>
    public List<GameDmgEffectLst> LstHPDmgEffect = new List<GameDmgEffectLst>();
    /// <summary>
    /// Prototype popup whose number and fx objects AddDmgEffect instantiates for each new hit.
    /// </summary>
    public GameDmgEffectNode HPDmgEffect = new GameDmgEffectNode();
    /// <summary>
    /// Raid score digit sprites. Index 0 is the ones digit, index 8 the hundred-millions digit.
    /// </summary>
    public UISprite[] m_pRaidNumSprite = new UISprite[9];
    /// <summary>
    /// Thousands and millions separators for the raid score, shown by UpdateRaidUI when the score
    /// reaches 1000 and 1000000.
    /// </summary>
    public UISprite[] m_pRaidNumComma = new UISprite[2];
    /// <summary>
    /// Index of the card currently pressed for drag targeting, or -1 when none is pressed.
    /// </summary>
    protected int m_iSelCard = -1;
    /// <summary>
    /// Ten target-marker effects, created together on the first drag frame and placed over the
    /// units found in range.
    /// </summary>
    private EffectElement[] m_pTagetEffect = new EffectElement[10];
    public Vector3 m_pSkillAreaImagePostion = default(Vector3);
    /// <summary>
    /// Pending skill reservations, keyed by card slot index. Entries are added by AddUseSkill and
    /// consumed by UpdateSkillSlot or SettingReserveSummonSkill.
    /// </summary>
    public List<ReserveSkillInfo> m_lstReserveSkillData = new List<ReserveSkillInfo>();

	/// <summary>
	/// Returns the skill tooltip object found by Create. It is null until Create has run.
	/// </summary>
	public UnityEngine.GameObject GetToolTipObject()
	{
		return m_pButtonTipSkill;
	}

    /// <summary>
    /// In the tutorial, hides the chat and close buttons. It then finds the three tooltip objects
    /// by name and hides them before base creation runs.
    /// </summary>
    public override void Create()
    {
        if (TutorialManager.IsVisible() || JCNetworkManager.Instance.m_PlayStageType == EPlaySlotType.EPlaySlotType_Tutorial)
        {
            // The true argument includes inactive children, so buttons disabled in the prefab are
            // still found and hidden.
            UIButton[] Buttons = m_pParent.gameObject.GetComponentsInChildren<UIButton>(true);

            for (int i = 0; i < Buttons.Length; ++i)
            {
                if (Buttons[i].name == "ChatBtn")
                {
                    Buttons[i].gameObject.SetActive(false);
                }
                else if (Buttons[i].name == "CloseButton")
                {
                    Buttons[i].gameObject.SetActive(false);
                }
            }
        }

        // Caches the game scene here. SettingUIInfo looks it up again later.
        m_pGScene = SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;

        Transform[] Trans = m_pParent.GetComponentsInChildren<Transform>(true);

        for (int i = 0; i < Trans.Length; ++i)
        {
            if (Trans[i].name == "ButtonTip")
                m_pTipNormal = Trans[i].gameObject;
            else if (Trans[i].name == "ButtonTipLarge")
                m_pTipLarge = Trans[i].gameObject;
            else if (Trans[i].name == "ButtonTipSkill")
                m_pButtonTipSkill = Trans[i].gameObject;
        }
        //툴팁 비활성화 추가
        SetActive(m_pTipNormal, false);
        SetActive(m_pTipLarge, false);
		SetActive(m_pButtonTipSkill, false);

        base.Create();
    }

	/// <summary>
	/// Puts the skill icon into the next free stage buff card, of which there are three. The
	/// counter only advances after the texture is set, so a skill with no icon or no texture uses
	/// no slot. Icon path example: iIconID 7 gives "skill/icon_0007".
	/// </summary>
	public void SetStageBuffTex(SkillData pSkill)
	{
		if (pSkill == null)
			return;

		if (pSkill.iIconID == 0)
			return;

		// Three is the capacity of m_pStageBuffCard. Extra buffs are dropped.
		if (m_iActiveStageCount >= 3)
			return;

		if (this.m_pStageBuffCard[this.m_iActiveStageCount] == null)
			return;

		UITextureInfo tex = UIManager.Instance().GetUITex("skill/icon_" + string.Format("{0:0000}", pSkill.iIconID));
		if (tex == null)
			return;

		// Tooltip offset depends on the mode. Arena and guild war use a fixed offset. Raid and
		// conquest shift 54 units left per card already used: card 0 at 204, card 1 at 150, card 2
		// at 96. Other modes get the texture but no tooltip.
		if (m_NowStageType == EPlaySlotType.EPlaySlotType_Arena || m_NowStageType == EPlaySlotType.EPlaySlotType_WorldArena || DataManager.Instance().IsGuildWarType(m_NowStageType))
			SetTip(m_pStageBuffCard[this.m_iActiveStageCount].transform.parent.gameObject, pSkill, 0, 508, 58, 0.5f);
		else if (DataManager.Instance().IsRaidType(m_NowStageType) || m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
			SetTip(m_pStageBuffCard[this.m_iActiveStageCount].transform.parent.gameObject, pSkill, 0, 204-m_iActiveStageCount*54, 108, 0.5f);
		else if (m_NowStageType == EPlaySlotType.EPlaySlotType_Conquest)
			SetTip(m_pStageBuffCard[this.m_iActiveStageCount].transform.parent.gameObject, pSkill, 0, 204-m_iActiveStageCount*54, 58, 0.5f);

		this.m_pStageBuffCard[this.m_iActiveStageCount].SetCustomTexture(tex);
		this.m_iActiveStageCount++;
	}

	/// <summary>
	/// Binds BuffCard1 to BuffCard3 under the given parent. Only empty entries are filled, so the
	/// first object found under each name is kept and later calls with other parents do not
	/// overwrite it.
	/// </summary>
	public void FindStageBuffTex(UnityEngine.GameObject pParent)
	{
		if (pParent == null)
			return;

		UITexture[] pInfos = pParent.GetComponentsInChildren<UITexture>(true);

		for (int Count=0; Count<pInfos.Length; ++Count)
		{
			if (this.m_pStageBuffCard[0] == null && pInfos[Count].name == "BuffCard1")
				this.m_pStageBuffCard[0] = pInfos[Count];
			if (this.m_pStageBuffCard[1] == null && pInfos[Count].name == "BuffCard2")
				this.m_pStageBuffCard[1] = pInfos[Count];
			if (this.m_pStageBuffCard[2] == null && pInfos[Count].name == "BuffCard3")
				this.m_pStageBuffCard[2] = pInfos[Count];
		}
	}

	/// <summary>
	/// Three buff card textures filled by FindStageBuffTex and shown by SetStageBuffTex.
	/// </summary>
	public UITexture[] m_pStageBuffCard = new UITexture[3];
	/// <summary>
	/// Number of buff cards in use, from 0 to 3.
	/// </summary>
	public int m_iActiveStageCount = 0;

    //GameScene SetGameUIInfo()에서 호출
    public void SettingUIInfo(EPlaySlotType NowStageType)
    {
        // Set Game Scene Pointer
        m_NowStageType = NowStageType;

        // Start of SettingUIInfo, the one-time binding pass for the chosen mode. Slot count comes
        // from the tutorial manager in the tutorial and from the network manager's count for the
        // mode otherwise.
        if (NowStageType != EPlaySlotType.EPlaySlotType_Tutorial)
        {
            m_iNowSlotCount = JCNetworkManager.Instance.GetSlotCount(m_NowStageType);
        }
        else
        {
            m_iNowSlotCount = TutorialManager.GetUnitCount();
        }
        // No friend slot unless the check below adds one.
        m_iFriendSlotIndex = -1;
        
        SceneManager SceneMgr = SceneManager.Instance();
        m_pGScene = SceneMgr.GetScene(SceneType.EScene_Game) as GameScene;

        // A friend unit adds one slot after the player's slots, in Stage and ConquestRaid only.
        // Example: 5 slots give friend index 5 and a count of 6.
        if (JCNetworkManager.Instance.m_FriendAccountUID > 0)
        {
            //친구유닛은 본진궁에서만 나온다
            switch (m_NowStageType)
            {
                case EPlaySlotType.EPlaySlotType_Stage:
                case EPlaySlotType.EPlaySlotType_ConquestRaid:
                    m_iFriendSlotIndex = m_iNowSlotCount;
                    m_iNowSlotCount += 1;
                    break;
            }
        }

        int nCount = 0;
        
        // Created fresh on each call, so arena references from an earlier setup are dropped.
        m_pArenaPanel = new GameVSUI(); 
        m_pSkillUIs = new GameSkillUI[m_iNowSlotCount];

        // Every slot gets an empty GameSkillUI, so later loops over m_iNowSlotCount never see a
        // null entry. The cards are filled later by AddSkillUI and AddFriendUI.
        for (nCount = 0; nCount < m_iNowSlotCount; ++nCount)
        {
            m_pSkillUIs[nCount] = new GameSkillUI();
        }

        // Single name-matching pass over every sprite, including inactive ones. If two objects
        // share a name, the later one wins.
        UISprite[] pInfo = m_pParent.GetComponentsInChildren<UISprite>(true);
        for (nCount = 0; nCount < pInfo.Length; ++nCount)
        {
            if (pInfo[nCount].name == "PoseidonSprite")
                m_PoseidonSprite = pInfo[nCount];
            else if (pInfo[nCount].name == "DragonSprite")
                m_DragonSprite = pInfo[nCount];
            else if (pInfo[nCount].name == "EmessSprite")
                m_EmessSprite = pInfo[nCount];
            else if (pInfo[nCount].name == "ConqeustBossSprite")
                m_TowerEyeSprite = pInfo[nCount];
            else if (pInfo[nCount].name == "WindowBack")
                m_pBackUI = pInfo[nCount];
            else if (pInfo[nCount].name == "ArenaMyHp")
                m_pArenaPanel.pArenaMyHp = pInfo[nCount];
            else if (pInfo[nCount].name == "ArenaEnemyHp")
                m_pArenaPanel.pArenaEnemyHp = pInfo[nCount];
            else if (pInfo[nCount].name == "PhaseDigit1")
                m_PhaseDigit1 = pInfo[nCount];
            else if (pInfo[nCount].name == "PhaseDigit2")
                m_PhaseDigit2 = pInfo[nCount];
        }

        // Picks the raid boss portrait by raid index: 1 shows the dragon sprite, 2 Poseidon, 3
        // Emess. Conquest raid shows only the tower-eye sprite.
        if (DataManager.Instance().IsRaidType(this.m_NowStageType))
        {
            RaidInfo pRaidData = DataManager.Instance().GetRaidInfo(JCNetworkManager.Instance.GetSelStage());
            if (pRaidData != null)
            {
                this.SetActive(m_DragonSprite, (pRaidData.m_Index == 1));
                this.SetActive(m_PoseidonSprite, (pRaidData.m_Index == 2));
                this.SetActive(m_EmessSprite, (pRaidData.m_Index == 3));
            }

            this.SetActive(m_TowerEyeSprite, false);
        }
        else if (this.m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
        {
            this.SetActive(m_PoseidonSprite, false);
            this.SetActive(m_EmessSprite, false);
            this.SetActive(m_DragonSprite, false);
            this.SetActive(m_TowerEyeSprite, true);
        }

        UIButton[] pButton = m_pParent.GetComponentsInChildren<UIButton>(true);

        if (pButton == null)
            return;

        for (nCount = 0; nCount < pButton.Length; ++nCount)
        {
            if (pButton[nCount] == null)
                continue;

            // Auto-skill button. SetAutoSkillEffect may hide it when auto skill is not allowed.
            // Raid layouts shrink it to 0.85 and move it to a fixed spot.
            if (pButton[nCount].name == "AutoSkill")
            {
                pInfo = pButton[nCount].GetComponentsInChildren<UISprite>(true);
                m_pAutoSkillButton = pButton[nCount];
                SetAutoSkillEffect();

                if (DataManager.Instance().IsRaidType(m_NowStageType) || m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
                {
                    m_pAutoSkillButton.gameObject.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                    m_pAutoSkillButton.gameObject.transform.localPosition = new Vector3(174f, -661f, m_pAutoSkillButton.gameObject.transform.localPosition.z);
                }
            }
            else if( pButton[nCount].name == "FriendButton" )
            {
                m_FriendButton = pButton[nCount];
                if(	m_NowStageType == EPlaySlotType.EPlaySlotType_Stage &&
                    JCNetworkManager.Instance.m_FriendAccountUID > 0 )
                {
                    pButton[nCount].gameObject.SetActive(true);
                }
            }
            else if (pButton[nCount].name == "2X")
            {
                m_p2XButton = pButton[nCount];
                Set2XEffect();

                if (DataManager.Instance().IsRaidType(m_NowStageType) || m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
                {
                    m_p2XButton.gameObject.transform.localScale = new Vector3(0.85f, 0.85f, 0.85f);
                    m_p2XButton.gameObject.transform.localPosition = new Vector3(m_p2XButton.gameObject.transform.localPosition.x - 24.0f, m_p2XButton.gameObject.transform.localPosition.y - 3f, m_p2XButton.gameObject.transform.localPosition.z);
                }
            }
        }

        UILabel[] pLabel = m_pParent.GetComponentsInChildren<UILabel>(true);

        if (pLabel == null)
            return;

        // Drop counters start at zero. The stage record is looked up only for Stage, so
        // MapNameLabel keeps its prefab text in other modes.
        m_pDopItemValue = new GameItemCountView();
        StageInfo pData = null;

        if (NowStageType == EPlaySlotType.EPlaySlotType_Stage)
        {
            pData = DataManager.Instance().GetStageInfo(JCNetworkManager.Instance.GetSelStage());
        }
        

        // Chat, guild chat and notice labels start hidden. Update shows them when new text
        // arrives.
        for (nCount = 0; nCount < pLabel.Length; ++nCount)
        {
            if (pLabel[nCount].name == "ChatLabel")
            {
                m_ChatLabel = pLabel[nCount];
                m_ChatLabel.gameObject.SetActive(false);
            }
            else if (pLabel[nCount].name == "GuildChatLabel")
            {
				m_GuildChatLabel = pLabel[nCount];
				m_GuildChatLabel.gameObject.SetActive(false);
			}
            else if (pLabel[nCount].name == "NoticeLabel")
            {
                m_NoticeLabel = pLabel[nCount];
                m_NoticeLabel.gameObject.SetActive(false);
            }
            else if (pLabel[nCount].name == "MapNameLabel")
            {
                if (pData != null)
                {
                    pLabel[nCount].text = pData.m_StageName;
                }
            }
            else if (pLabel[nCount].name == "ChestLabel")
            {
                m_pDopItemValue.pItemCntLabel = pLabel[nCount];
            }
            else if (pLabel[nCount].name == "GoldLabel")
                m_pDopItemValue.pGoldLabel = pLabel[nCount];
            else if (pLabel[nCount].name == "ArenaEnemyLabel")
                m_pArenaPanel.pArenaEnemyLabel = pLabel[nCount];
            else if (pLabel[nCount].name == "UnusableSkillLabel")
                m_pUnusableSkillLabel = pLabel[nCount];
        }

        m_pDopItemValue.nItemCnt = 0;
        m_pDopItemValue.nGoldCnt = 0;

        if (m_pDopItemValue.pItemCntLabel != null)
        {
            m_pDopItemValue.pItemCntLabel.text = "0";
        }

        if (m_pDopItemValue.pGoldLabel != null)
        {
            m_pDopItemValue.pGoldLabel.text = "0";
        }
		

        // Walks every transform once. It stores the mode panels in locals for the binding step
        // below, and shows or hides each panel for the current mode.
        Transform[] Trans = m_pParent.GetComponentsInChildren<Transform>(true);

        UnityEngine.GameObject pDmg = null;
        UnityEngine.GameObject pDmgFX = null;
        UnityEngine.GameObject pRaidPanel = null;
        UnityEngine.GameObject pConquestPanel = null;
        UnityEngine.GameObject pConquestRaidPanel = null;
        UnityEngine.GameObject pReid = null;
        UnityEngine.GameObject pSkillSpeech = null;
        UnityEngine.GameObject pSkillSpeechEnemy = null;
        UnityEngine.GameObject pNormalPanel = null;
		if (Trans != null)
		{
			for (nCount = 0; nCount < Trans.Length; ++nCount)
			{
				// Kept as the boss HP template except in Raid1 and ConquestRaid. In raid modes
				// SetRaidSetting later takes m_BossChInfo from the raid panel's BossInfo. The
				// object is hidden in every mode.
				if (Trans[nCount].name == "BossChInfo")
				{
                    if (this.m_NowStageType != EPlaySlotType.EPlaySlotType_Raid1 && this.m_NowStageType != EPlaySlotType.EPlaySlotType_ConquestRaid)
                        m_BossChInfo = Trans[nCount].gameObject;
                    this.SetActive(Trans[nCount].gameObject, false);
                }
				else if (Trans[nCount].name == "ChInfo")
				{
					m_chInfo = Trans[nCount].gameObject;
					m_chInfo.SetActive(false);
				}
				else if (Trans[nCount].name == "Damage")
				{
					pDmg = Trans[nCount].gameObject;
				}
				else if (Trans[nCount].name == "DamageFx")
				{
					pDmgFX = Trans[nCount].gameObject;
				}
				else if (Trans[nCount].name == "CardButton1")
				{
					m_pSkillUIs[0].pCard = Trans[nCount].gameObject;
				}
				else if (Trans[nCount].name == "NormalPanel")
				{
					// The normal panel is shown for stage, dungeon, daily dungeon, explore and
					// tutorial, and hidden for every other mode.
					if (m_NowStageType == EPlaySlotType.EPlaySlotType_Stage || DataManager.Instance().IsDungeonType(m_NowStageType) || DataManager.Instance().IsDailyDungeonType(m_NowStageType) || DataManager.Instance().IsExploreType(m_NowStageType) || m_NowStageType == EPlaySlotType.EPlaySlotType_Tutorial)
					{
						pNormalPanel = Trans[nCount].gameObject;
						Trans[nCount].gameObject.SetActive(true);
					}
					else
					{
						Trans[nCount].gameObject.SetActive(false);
					}
				}
                else if (Trans[nCount].name == "RaidPanel")
                {
                    if (DataManager.Instance().IsRaidType(m_NowStageType))
                    {
                        Trans[nCount].gameObject.SetActive(true);
                        pRaidPanel = Trans[nCount].gameObject;
                    }
                    else
                    {
                        Trans[nCount].gameObject.SetActive(false);
                    }
                }
                else if (Trans[nCount].name == "ConquestPanel")
                {
                    if (m_NowStageType == EPlaySlotType.EPlaySlotType_Conquest)
                    {
                        Trans[nCount].gameObject.SetActive(true);
                        pConquestPanel = Trans[nCount].gameObject;
                    }
                    else
                    {
                        Trans[nCount].gameObject.SetActive(false);
                    }
                }
                else if (Trans[nCount].name == "ConquestRaidPanel")
                {
                    if (m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
                    {
                        Trans[nCount].gameObject.SetActive(true);
                        pConquestRaidPanel = Trans[nCount].gameObject;
                    }
                    else
                    {
                        Trans[nCount].gameObject.SetActive(false);
                    }
                }
				else if (Trans[nCount].name == "DropItemIcon")
				{
					pReid = Trans[nCount].gameObject;
				}
				else if (Trans[nCount].name == "SkillSpeech")
				{
					pSkillSpeech = Trans[nCount].gameObject;
				}
				else if (Trans[nCount].name == "SkillSpeechEnemy")
				{
					pSkillSpeechEnemy = Trans[nCount].gameObject;
				}
				else if (Trans[nCount].name == "GetItem")
				{
					m_pGetItemCheak = Trans[nCount].gameObject;
				}
				else if (Trans[nCount].name == "UnusableSkill")
				{
					m_pShowSkillUseWarning = Trans[nCount].gameObject;
				}
				else if (Trans[nCount].name == "ArenaPanel")
				{
					m_pArenaPanel.pArenaObj = Trans[nCount].gameObject;
				}
				else if (Trans[nCount].name == "RewardBox")
				{
					// The reward box is hidden in conquest and explore.
					if (m_NowStageType == EPlaySlotType.EPlaySlotType_Conquest || DataManager.Instance().IsExploreType(m_NowStageType))
						Trans[nCount].gameObject.SetActive(false);
				}
                else if (Trans[nCount].name == "ChatSprite")
                {
                    m_ChatSprite = Trans[nCount].gameObject;
                    m_ChatSprite.SetActive(false);
                }
                else if (Trans[nCount].name == "GuildChatSprite")
                {
                    m_GuildChatSprite = Trans[nCount].gameObject;
                    m_GuildChatSprite.SetActive(false);
                }
            }
        }

        // Collects the labels of the active mode panel. RemainTimeLabel and UnusableSkillLabel are
        // then bound from that panel, replacing the UnusableSkillLabel found in the root-wide
        // pass.
        pLabel = null;
        if (DataManager.Instance().IsRaidType(m_NowStageType))
        {
            if (pRaidPanel != null)
            {
                SetRaidSetting(pRaidPanel);
                pLabel = pRaidPanel.GetComponentsInChildren<UILabel>(true);
            }
        }
        else if (m_NowStageType == EPlaySlotType.EPlaySlotType_Conquest)
        {
            if (pConquestPanel != null)
            {
                pLabel = pConquestPanel.GetComponentsInChildren<UILabel>(true);

                for (nCount = 0; nCount < pLabel.Length; ++nCount)
                {
                    if (pLabel[nCount].name == "Label")
                    {
                        m_pConquestHPLabel = pLabel[nCount];
                    }
                }
                pInfo = pConquestPanel.GetComponentsInChildren<UISprite>(true);
                for (nCount = 0; nCount < pInfo.Length; ++nCount)
                {
                    if (pInfo[nCount].name == "ConquestGaugeSprite")
                    {
                        m_pConquestHPSprite = pInfo[nCount];
                    }
                }

                Trans = pConquestPanel.GetComponentsInChildren<Transform>(true);
                for (nCount = 0; nCount < Trans.Length; ++nCount)
                {
                    if (Trans[nCount].name == "ConquestGauge")
                    {
                        this.SetActive(Trans[nCount].gameObject, true);
                    }
                    else if (Trans[nCount].name == "DebuffInfo")
                    {
                        // Conquest debuff icons go into the same three stage buff cards.
                        FindStageBuffTex(Trans[nCount].gameObject);
                    }
                }
            }
        }
        else if (m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
        {
            if (pConquestRaidPanel != null)
            {
                SetRaidSetting(pConquestRaidPanel);
                pLabel = pConquestRaidPanel.GetComponentsInChildren<UILabel>(true);
            }
        }
        else if (m_NowStageType == EPlaySlotType.EPlaySlotType_Arena || m_NowStageType == EPlaySlotType.EPlaySlotType_WorldArena || DataManager.Instance().IsGuildWarType(m_NowStageType))
        {
            if (m_pArenaPanel.pArenaObj != null)
            {
                pLabel = m_pArenaPanel.pArenaObj.GetComponentsInChildren<UILabel>(true);
                Trans = m_pArenaPanel.pArenaObj.GetComponentsInChildren<Transform>(true);
                for (nCount = 0; nCount < Trans.Length; ++nCount)
				{
                    if (Trans[nCount].name == "ArenaBuffInfo")
					{
						// Arena and guild war buff icons come from ArenaBuffInfo.
						FindStageBuffTex(Trans[nCount].gameObject);
					}
				}
            }
        }
        else if (pNormalPanel != null)
        {
            pLabel = pNormalPanel.GetComponentsInChildren<UILabel>(true);
        }

        if (pLabel != null)
        {
            for (nCount = 0; nCount < pLabel.Length; ++nCount)
            {
                if (pLabel[nCount].name == "RemainTimeLabel")
                    m_TimeLabel = pLabel[nCount];
                else if (pLabel[nCount].name == "UnusableSkillLabel")
                    m_pUnusableSkillLabel = pLabel[nCount];
            }
        }

        UIAnchor pAnchor = null;
        UIAnchor[] AnchorArr = m_pParent.GetComponentsInChildren<UIAnchor>(true);
        if (AnchorArr != null)
        {
            pAnchor = AnchorArr[0];
        }


        // Builds the damage-popup prototype. The scene's own Damage and DamageFx objects are
        // renamed, moved to x 150 + 12 = 162, y 60, reset to scale 1 and hidden. They become
        // HPDmgEffect, which AddDmgEffect copies.
        if (pDmg != null && pDmgFX != null)
        {
            int i = 0;
            
            UnityEngine.GameObject pClone = null;
            UnityEngine.GameObject pCloneFX = null;

            nCount = 0;
            pClone = pDmg;
            pCloneFX = pDmgFX;

            pClone.transform.name = "DMGEFFECT";
            pCloneFX.transform.name = "DMGEFFECT_FX";

            pClone.transform.parent = pDmg.transform.parent;
            pCloneFX.transform.parent = pDmgFX.transform.parent;

            Vector3 vPostion = new Vector3(150.0f, 60.0f, 0.0f);
            vPostion.x += ((nCount + 1) * 12.0f);

            pCloneFX.transform.localPosition = pClone.transform.localPosition = vPostion;
            pClone.transform.localScale = pCloneFX.transform.localScale = new Vector3(1, 1, 1);

			HPDmgEffect = new GameDmgEffectNode();
            HPDmgEffect.pDmgObj_Num = pClone;


            HPDmgEffect.pDmgObj_Fx = pCloneFX;
            HPDmgEffect.pDmgObj_Num.SetActive(false);
            HPDmgEffect.pDmgObj_Fx.SetActive(false);

            HPDmgEffect.bUse = false;
            HPDmgEffect.nState = 0;





			UISprite[] pSprites = pClone.GetComponentsInChildren<UISprite>(true);
            for (int j = 0; j < pSprites.Length; ++j)
            {
                // Sprites named Number1 to Number10 go into pDmgSprites[0..9]. SetDmgNumber puts
                // the leading digit at index 0.
                for (i = 0; i < 10; ++i)
                {
                    if (pSprites[j].name == "Number" + (i+1))
                    {
                        HPDmgEffect.pDmgSprites[i] = pSprites[j];
                        break;
                    }
                }
            }

            UISprite[] pSpritesFx = pCloneFX.GetComponentsInChildren<UISprite>(true);
            for (int j = 0; j < pSpritesFx.Length; ++j)
            {
                if (pSpritesFx[j].name == "miss_fx")
                {
                    HPDmgEffect.pMissSprite = pSpritesFx[j];
                    SpriteNameLocalLanguage(HPDmgEffect.pMissSprite);
                }
                else if (pSpritesFx[j].name == "critical_fx")
                {
                    HPDmgEffect.pCriticalSprite = pSpritesFx[j];
                    SpriteNameLocalLanguage(HPDmgEffect.pCriticalSprite);
                }
            }
        }

        // 스킬 말풍선
        
        UILabel[] pSkillWord = null;
        // The bubble object is always created. InitWordBox runs only when both bubble roots were
        // found, because it uses both.
        m_pWordBox = new GameWordBox();
        if (pSkillSpeech != null && pSkillSpeechEnemy != null)
        {
            m_pWordBox.pWordBoxObj = pSkillSpeech;
            pSkillWord = pSkillSpeech.GetComponentsInChildren<UILabel>(true);
            for (int i = 0; i < pSkillWord.Length; ++i)
            {
                if (pSkillWord[i].name == "SkillSpeechLabel")
                {
                    m_pWordBox.pLabel = pSkillWord[i];
                }
            }

            m_pWordBox.pEnemyWordBoxObj = pSkillSpeechEnemy;
            pSkillWord = pSkillSpeechEnemy.GetComponentsInChildren<UILabel>(true);
            for (int i = 0; i < pSkillWord.Length; ++i)
            {
                if (pSkillWord[i].name == "SkillSpeechLabel")
                {
                    m_pWordBox.pEnemyLabel = pSkillWord[i];
                }
            }

            InitWordBox();
        }

        // Arena, world arena and guild war show the opponent's nickname and the arena panel. This
        // needs the arena label and panel bound above.
        if (NowStageType == EPlaySlotType.EPlaySlotType_Arena)
        {
            m_pArenaPanel.pArenaEnemyLabel.text = JCNetworkManager.Instance.m_pArenaInfo.m_BattleUser.m_NickName;
            m_pArenaPanel.pArenaObj.SetActive(true);
        }
        else if (NowStageType == EPlaySlotType.EPlaySlotType_WorldArena)
        {
            m_pArenaPanel.pArenaEnemyLabel.text = JCNetworkManager.Instance.m_pWorldArenaInfo.m_BattleUser.m_NickName;
            m_pArenaPanel.pArenaObj.SetActive(true);
        }
        else if (DataManager.Instance().IsGuildWarType(m_NowStageType))
        {
			m_pArenaPanel.pArenaEnemyLabel.text = JCNetworkManager.Instance.m_GuildWarPlayerData.m_NickName;
            m_pArenaPanel.pArenaObj.SetActive(true);
        }


        // Tutorial events run only after every widget is bound. Tutorial stage 012 also forces
        // double speed off.
        TutorialManager.ExecuteEvent();

        // 튜토리얼 생존 스테이지 2배속 버튼 OFF
        if (TutorialManager.IsTutorialStage012())
        {
            UnSet2XEffect();
        }
    }

    /// <summary>
    /// Binds the widgets of a raid or conquest raid panel. Rage and passive widgets are hidden
    /// until PlayRaidPassiveEnable, and the labels are cleared. Score sprites RaidScoreNum1 to 9
    /// fill indices 0 to 8. Only the ones digit stays visible; UpdateRaidUI shows higher digits and
    /// commas as the score grows.
    /// </summary>
    public void SetRaidSetting(UnityEngine.GameObject goPanel)
    {
        UISprite[] pSprites = goPanel.GetComponentsInChildren<UISprite>(true);
        UITexture[] pTexs = goPanel.GetComponentsInChildren<UITexture>(true);
        UILabel[] pLabels = goPanel.GetComponentsInChildren<UILabel>(true);
        Transform[] pTrans = goPanel.GetComponentsInChildren<Transform>(true);

        for(int Count=0;  Count<pTrans.Length; ++Count)
        {
            if (pTrans[Count].name == "DebuffInfo")
            {
                FindStageBuffTex(pTrans[Count].gameObject);
            }
            else if (pTrans[Count].name == "BossSkill")
            {
                m_pBossSkill = pTrans[Count].gameObject;
                m_pBossSkill.gameObject.SetActive(false);
            }
            else if (pTrans[Count].name == "BossInfo")
            {
                m_BossChInfo = pTrans[Count].gameObject;
                this.SetActive(pTrans[Count].gameObject, false);
            }
        }

        for (int Count = 0; Count < pTexs.Length; ++Count)
        {
            if (pTexs[Count].name == "BossSkillCard")
            {
                m_pRaidSkillCard = pTexs[Count];
            }
        }

        for (int Count = 0; Count < pSprites.Length; ++Count)
        {
            if (pSprites[Count].name == "BossHpBar")
                m_pRaidBossSprite = pSprites[Count];
            else if (pSprites[Count].name == "BossRageBar")
            {
                m_pRaidPassiveSprite = pSprites[Count];
                m_pRaidPassiveSprite.gameObject.SetActive(false);
            }
            else if (pSprites[Count].name == "BossRageAbilitySprite")
            {
                m_pRaidPassiveDisplaySprite = pSprites[Count];
                m_pRaidPassiveDisplaySprite.gameObject.SetActive(false);
            }
            else if (pSprites[Count].name == "BossSkillBar")
                m_pRaidBossSkillProgress = pSprites[Count];
            else if (pSprites[Count].name == "FxBossSkillBar")
                m_pRaidBossSkillFull = pSprites[Count];
            else if (pSprites[Count].name == "BossRageInfoBack")
            {
                m_pRaidBossRageInfoBack = pSprites[Count];
                m_pRaidBossRageInfoBack.gameObject.SetActive(false);
            }
            else if (DataManager.Instance().IsRaidType(this.m_NowStageType) || this.m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
            {
                for (int i = 0; i < 9; ++i)
                {
                    if (pSprites[Count].name == "RaidScoreNum" + (i + 1))
                    {
                        m_pRaidNumSprite[i] = pSprites[Count];
                        if (i != 0)
                        {
                            m_pRaidNumSprite[i].gameObject.SetActive(false);
                        }
                        break;
                    }
                }

                for (int i = 0; i < 2; ++i)
                {
                    if (pSprites[Count].name == "RaidScoreNumComma" + (i + 1))
                    {
                        m_pRaidNumComma[i] = pSprites[Count];
                        m_pRaidNumComma[i].gameObject.SetActive(false);
                        break;
                    }
                }
            }

        }

        for (int Count = 0; Count < pLabels.Length; ++Count)
        {
            if (pLabels[Count].name == "BossRageLabel")
            {
                m_pRaidPassiveLabel = pLabels[Count];
                m_pRaidPassiveLabel.text = string.Empty;
            }
            else if (pLabels[Count].name == "RaidHPLabel")
            {
                m_pRaidHPLabel = pLabels[Count];
                m_pRaidHPLabel.text = string.Empty;
            }
            else if (pLabels[Count].name == "BossRageInfoLabel")
            {
                m_pRaidInfoLabel = pLabels[Count];
                m_pRaidInfoLabel.gameObject.SetActive(false);
            }
            else if (pLabels[Count].name == "BossRageAbilityLabel")
            {
                m_pRaidPassiveDisplayLabel = pLabels[Count];
                m_pRaidPassiveDisplayLabel.gameObject.SetActive(false);
            }
            else if (pLabels[Count].name == "BossSkillLabel")
            {
                m_pRaidBossSkillLabel = pLabels[Count];
                m_pRaidBossSkillLabel.text = string.Empty;
            }
        }
    }


    /// <summary>
    /// Adds to the battle gold total and shows the new sum. The gold label must already be bound.
    /// </summary>
    public void AddInGameGold(int nGold)
    {
        m_pDopItemValue.nGoldCnt += nGold;
        m_pDopItemValue.pGoldLabel.text = string.Empty + m_pDopItemValue.nGoldCnt;
    }

    /// <summary>
    /// Each call counts one more picked-up item and shows the new count.
    /// </summary>
    public void AddInGameItem()
    {
        m_pDopItemValue.nItemCnt += 1;
        m_pDopItemValue.pItemCntLabel.text = string.Empty + m_pDopItemValue.nItemCnt;
    }

    /// <summary>
    /// Returns the bubble to unused and hides both sides. Raid layouts also move the bubbles to
    /// fixed left and right spots at x 100 and 1180.
    /// </summary>
    public void InitWordBox()
    {
        m_pWordBox.pUnit = null; // 유닛 정보.
        m_pWordBox.fTime = 0;
        m_pWordBox.fFinishTime = 0;
        m_pWordBox.nState = 0;
        m_pWordBox.bUse = false;
        m_pWordBox.pWordBoxObj.SetActive(false);
        m_pWordBox.pEnemyWordBoxObj.SetActive(false);
        if (DataManager.Instance().IsRaidType(this.m_NowStageType) || this.m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
        {
            m_pWordBox.pWordBoxObj.transform.localPosition = new Vector3(100.0f, -200.0f, 0.0f);
            m_pWordBox.pEnemyWordBoxObj.transform.localPosition = new Vector3(1180.0f, -200.0f, 0.0f);
        }
    }

    /// <summary>
    /// Shows the player or enemy bubble and restarts the fade-in (state 0). fDelayTime is the hold
    /// time in state 1. The default 0 ends the hold on its first frame, and a negative value keeps
    /// the bubble until UnsetWordBox is called.
    /// </summary>
    public void SetWordBox(GameUnit pUnit, string word, bool bEnemy, float fDelayTime = 0.0f)
    {
        if (!bEnemy)
        {
            m_pWordBox.pWordBoxObj.SetActive(true);
            m_pWordBox.pLabel.text = word;
        }
        else
        {
            m_pWordBox.pEnemyWordBoxObj.SetActive(true);
            m_pWordBox.pEnemyLabel.text = word;
        }
        m_pWordBox.bEnemy = bEnemy;
        m_pWordBox.pUnit = pUnit;
        m_pWordBox.bUse = true;
        m_pWordBox.fTime = 0.0f;
        m_pWordBox.fFinishTime = fDelayTime;
        m_pWordBox.nState = 0;
    }
    //! 말풍선 FadeOut 적용
    public void UnsetWordBox()
    {
        // Jumps straight to the fade-out state and restarts its timer. A bubble still fading in
        // skips its hold.
        m_pWordBox.fTime = 0f;
        m_pWordBox.nState = 2;
    }
    //! 말풍선 관련 FadeIn / FadeOut 처리
    public void UpdataWordBox()
    {
        // Per-frame bubble animation, called from Update. It fades the panel for the side recorded
        // in bEnemy.
        if (m_pWordBox.bUse == false)
        {
            return;
        }

        float fConstTime;
        float fTime;
        UIPanel UIPN = null;
        if (m_pWordBox.bEnemy == false)
        {
            UIPN = m_pWordBox.pWordBoxObj.GetComponent<UIPanel>();
        }
        else
        {
            UIPN = m_pWordBox.pEnemyWordBoxObj.GetComponent<UIPanel>();
        }
        

        if (UIPN == null)
        {
            return;
        }

        // State 0 fades in over 0.1 s, state 1 holds, state 2 fades out over 0.1 s and then calls
        // InitWordBox.
        switch (m_pWordBox.nState)
        {
            case 0: // alpha up
                fConstTime = 0.1f;
                float _a = Time.deltaTime;
                float _b = Time.timeScale;
                float _c = Time.deltaTime / Time.timeScale;

                // Dividing by timeScale gives unscaled time, so double speed and drag slow-motion
                // do not change bubble timing. Example: deltaTime 0.01 at timeScale 0.5 adds 0.02
                // s.
                m_pWordBox.fTime += Time.deltaTime / Time.timeScale;
                fTime = m_pWordBox.fTime;

                // Clamps to 0.1 so the final fade-in frame lands on alpha exactly 1 before the
                // hold starts.
                if (m_pWordBox.fTime > fConstTime)
                {
                    fTime = fConstTime;
                    m_pWordBox.fTime = 0.0f;
                    m_pWordBox.nState++;
                }

                UIPN.alpha = fTime / fConstTime;
                break;

            case 1: // stop
                // The hold only counts down when a non-negative finish time was given.
                if (m_pWordBox.fFinishTime >= 0.0f)
                {
                    m_pWordBox.fTime += Time.deltaTime / Time.timeScale;
                    if (m_pWordBox.fFinishTime <= m_pWordBox.fTime)
                    {
                        UnsetWordBox();
                    }
                }
                break;

            case 2:
                fConstTime = 0.1f;
                {
                    m_pWordBox.fTime += Time.deltaTime / Time.timeScale;
                    fTime = m_pWordBox.fTime;
                    // After 0.1 s of fade-out, InitWordBox hides and resets the bubble.
                    if (m_pWordBox.fTime > fConstTime)
                    {
                        InitWordBox();
                    }
                    UIPN.alpha = 1 - (fTime / fConstTime);
                }
                break;
        }
    }

    /// <summary>
    /// Decides whether auto skill may be used. A temporary data flag forces yes. Stage requires a
    /// score of at least 1 on the selected stage, except for mine stages. The tutorial never allows
    /// it. Every other mode allows it.
    /// </summary>
    public bool IsEnableAutoSkillPossible()
    {
        // Temp
        if (DataManager.Instance().m_bTempAutoSkillAllways)
            return true;

        if (m_NowStageType == EPlaySlotType.EPlaySlotType_Stage)
        {
			if (JCNetworkManager.Instance.m_eStagePlayType != eSelStageType.MineStage)
			{
				int iStageScore = JCNetworkManager.Instance.GetStageScore(JCNetworkManager.Instance.GetSelStage());
				if (iStageScore < 1)
					return false;
			}
		}
        else if (m_NowStageType == EPlaySlotType.EPlaySlotType_Tutorial)
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Makes the auto-skill button and its glow match the scene's auto flag. When auto skill is not
    /// allowed, the button is hidden. When auto is on, arenas disable the button and use the lock
    /// effect instead. When auto is off, the glow is destroyed.
    /// </summary>
    public void SetAutoSkillEffect()
    {
        // 오토 스킬 비활성화 컨디션이 있으면
        if (IsEnableAutoSkillPossible() == false)
        {
            m_pAutoSkillButton.gameObject.SetActive(false);
            return;
        }

        if (m_pGScene.GetAutoSkill())
        {
            // 아레나 일때는 버튼을 비활성화 해줌
            if ((m_NowStageType == EPlaySlotType.EPlaySlotType_Arena || m_NowStageType == EPlaySlotType.EPlaySlotType_WorldArena))
            {
                m_pAutoSkillButton.EnableButton(false);
            }

            // 아레나 일때는 다른 이팩트를 써줌
            if (m_NowStageType == EPlaySlotType.EPlaySlotType_Arena || m_NowStageType == EPlaySlotType.EPlaySlotType_WorldArena)
            {
                m_pAutoSkillEffect = UIManager.Instance().Create2DEffect("FxAutoSkillLock");
            }
            else
            {
                m_pAutoSkillEffect = UIManager.Instance().Create2DEffect("FxAutoSkill");
            }

            if (m_pAutoSkillEffect != null)
            {
                if (!DataManager.Instance().IsRaidType(m_NowStageType) && m_NowStageType != EPlaySlotType.EPlaySlotType_ConquestRaid)
                {
                    // Positions are offsets from the HUD root, converted by Get2DEffectPosX and
                    // Get2DEffectPosY. Raid layouts use other offsets and the same 0.85 scale as
                    // the resized button.
                    UIManager.Instance().SetUI2DEffectPos(m_pAutoSkillEffect,
                        new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(-555),
                        m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(166), 1.0f));
                }
                else
                {
                    UIManager.Instance().SetUI2DEffectPos(m_pAutoSkillEffect,
                        new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(-466),
                        m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(301), 1.0f));
                    UIManager.Instance().SetUI2DEffectScale(m_pAutoSkillEffect, new Vector3(0.85f, 0.85f, 0.85f));
                }
            }
        }
        else
        {
            if (m_pAutoSkillEffect != null)
            {
                UIManager.Instance().Destroy2DEffect(m_pAutoSkillEffect);

                m_pAutoSkillEffect = null;
            }
        }
    }

    /// <summary>
    /// Nothing happens when double speed is unavailable for this battle. While it is on, the Fx2X
    /// glow is created once; the null check prevents duplicates. While it is off, the glow is
    /// destroyed.
    /// </summary>
    public void Set2XEffect()
    {
        if (m_pGScene.IsActive2XGameSpeed() == false)
        {
            return;
        }

        if (m_pGScene.Get2XGameSpeed())
        {
            if (m_p2XGameSpeedEffect == null)
            {
                m_p2XGameSpeedEffect = UIManager.Instance().Create2DEffect("Fx2X");

                if (m_p2XGameSpeedEffect != null)
                {
                    if (!DataManager.Instance().IsRaidType(m_NowStageType) && m_NowStageType != EPlaySlotType.EPlaySlotType_ConquestRaid)
                    {
                        UIManager.Instance().SetUI2DEffectPos(m_p2XGameSpeedEffect,
                        new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(-555),
                        m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(298), 1.0f));
                    }
                    else
                    {
                        UIManager.Instance().SetUI2DEffectPos(m_p2XGameSpeedEffect,
                        new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(-580),
                        m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(300), 1.0f));
                        UIManager.Instance().SetUI2DEffectScale(m_p2XGameSpeedEffect, new Vector3(0.85f, 0.85f, 0.85f));
                    }
                }
            }
        }
        else
        {
            if (m_p2XGameSpeedEffect != null)
            {
                UIManager.Instance().Destroy2DEffect(m_p2XGameSpeedEffect);

                m_p2XGameSpeedEffect = null;
            }
        }
    }

    /// <summary>
    /// Forces double speed off, hides its button and removes its glow. Used for tutorial stage 012.
    /// </summary>
    public void UnSet2XEffect()
    {
        if (m_pGScene != null)
        {
            m_pGScene.Set2XGameSpeed(false);
        }
        if (m_p2XButton != null)
        {
            m_p2XButton.gameObject.SetActive(false);
        }

        if (m_p2XGameSpeedEffect != null)
        {
            UIManager.Instance().Destroy2DEffect(m_p2XGameSpeedEffect);

            m_p2XGameSpeedEffect = null;
        }
    }

    /// <summary>
    /// Creates the floating HP view for a unit. In raid modes an enemy reuses the single fixed boss
    /// panel without cloning. Every other unit clones m_chInfo, or m_BossChInfo for bosses, under
    /// the template's parent at scale 1. Returns null when the template is missing.
    /// </summary>
    public GameHPView CreateChViewUI(GameUnit pUnit)
    {
        GameHPView pView = null;
        UnityEngine.GameObject pClone = null;

        UnityEngine.GameObject pSampleObj = m_chInfo;
        if ((DataManager.Instance().IsRaidType(this.m_pGScene.GetNowStageType()) || this.m_pGScene.GetNowStageType() == EPlaySlotType.EPlaySlotType_ConquestRaid) && pUnit.GetEnemy())
        {
            if (m_BossChInfo == null)
                return null;
            pClone = m_BossChInfo;
        }
        else
        {
            if (pUnit.m_pUnitInfo.m_bBoss)
            {
                pSampleObj = m_BossChInfo;
            }
            if (pSampleObj == null)
            {
                return null;
            }
            pClone = GameObject.Instantiate(pSampleObj);
            pClone.transform.parent = pSampleObj.transform.parent;
            pClone.transform.localScale = new Vector3(1, 1, 1);
        }

        pView = AddChInfo(pClone, pUnit.m_pUnitInfo.m_bBoss);
        if (pClone == null)
        {
            return null;
        }

        // Names the view after the unit's network ID. The bar is green for allies and red for
        // enemies. Full-size bar scales are 98 x 6 for bosses and 68 x 6 otherwise; SetProgress
        // multiplies them by the HP fraction.
        if (pView != null)
        {
            pView.iNetID = pUnit.GetUnitNetID();
            pView.pHPUI.name = "ChInfo" + pView.iNetID;
            if (pView.pHPPercent != null)
            {
                if (!pUnit.GetEnemy())
                {
                    pView.pHPPercent.spriteName = "ui_gauge_green";
                }
                else
                {
                    pView.pHPPercent.spriteName = "ui_gauge_red";
                }
            }
            if (pUnit.m_pUnitInfo.m_bBoss)
            {
                pView.fpHPPercentScaleX = 98.0f;
                pView.fpHPPercentScaleY = 6.0f;
            }
            else
            {
                pView.fpHPPercentScaleX = 68.0f;
                pView.fpHPPercentScaleY = 6.0f;
            }

            // First layout pass, so the view starts at the unit's position and HP.
            SetHPViewUI(pView, pUnit);
        }

        return pView;
    }

    /// <summary>
    /// Wraps an HP panel in a GameHPView. Binds the level label, the HP text (hidden), the
    /// HPPercent bar and up to six buff textures, with BuffCard1 to 6 in pBuffTexs[0..5], all
    /// hidden. Then shows the panel. iNetID stays 0 until the caller sets it.
    /// </summary>
    public GameHPView AddChInfo(UnityEngine.GameObject pChInfo, bool bBoss)
    {
        if (pChInfo == null)
        {
            return null;
        }

        int i = 0;

        GameHPView pView = new GameHPView();
        pView.iNetID = 0;

        pView.pHPUI = pChInfo;

        UILabel[] pLabel = pChInfo.GetComponentsInChildren<UILabel>(true);

        if (pLabel != null)
        {
            for (i = 0; i < pLabel.Length; ++i)
            {
                if (pLabel[i].name == "CHLevel")
                {
                    pView.pLevel = pLabel[i];
                }
                else if (pLabel[i].name == "HPLabel")
                {
                    pView.pHP = pLabel[i];
                    pView.pHP.gameObject.SetActive(false);
                }
            }
        }

        UISprite[] pImageHpPercent = pChInfo.GetComponentsInChildren<UISprite>(true);
        if (pImageHpPercent != null)
        {
            for (i = 0; i < pImageHpPercent.Length; ++i)
            {
                if (pImageHpPercent[i].name == "HPPercent")
                {
                    pView.pHPPercent = pImageHpPercent[i];
                }
            }
        }


        UITexture[] pBuffHud = pChInfo.GetComponentsInChildren<UITexture>(true);
        if (pBuffHud != null)
        {
            int nCount = 0;
            for (i = 0; i < pBuffHud.Length; ++i)
            {
                // Checks all six names for every texture. A texture matches at most one of them.
                for (nCount = 1; nCount <= 6; ++nCount)
                {
                    if (pBuffHud[i].name == "BuffCard" + nCount)
                    {
                        pView.pBuffTexs[nCount - 1] = pBuffHud[i];
                        pView.pBuffTexs[nCount - 1].gameObject.SetActive(false);
                    }
                }
            }
        }

        pView.pHPUI.SetActive(true);

        return pView;
    }

    /// <summary>
    /// Per-unit HP view refresh. It does nothing without a view, unit, effect camera or panel. The
    /// order is: show or hide by unit state, compute the HP fraction, give raid bosses their fixed
    /// top bar, otherwise project the unit onto the screen and move the panel.
    /// </summary>
    public void SetHPViewUI(GameHPView pView, GameUnit pUnit)
    {
        if (pView == null || pUnit == null || m_pEffectCamera == null || pView.pHPUI == null)
        {
            return;
        }


        // Unit state 5 hides the view and skips every update below.
        if (pUnit.m_UnitState == 5)
        {//무조건 끔
            if (pView.pHPUI.gameObject.activeSelf)
            {
                pView.pHPUI.gameObject.SetActive(false);
            }
            return;
        }


        Transform pBone = pUnit.GetDraw().FindAttachBone(BoneType.TopBone);
        Vector3 vPos = pUnit.GetPosition();


        // Re-showing the panel calls RefreshBuffUI so the buff icons fill in again. An inactive
        // unit whose panel is already hidden still gets its bar and position updated below.
        if (pUnit.GetActive())
        {//켜짐
            if (!pView.pHPUI.gameObject.activeSelf)
            {
                pView.pHPUI.SetActive(true);

                pUnit.RefreshBuffUI();
            }
        }
        else
        {//꺼짐
            if (pView.pHPUI.gameObject.activeSelf)
            {
                pView.pHPUI.SetActive(false);
                return;
            }
        }


        
        // Negative HP counts as 0, zero max HP gives 0, and a fraction above 1 is clamped.
        // Example: 1500 of 1000 gives 1.
        long nHP = pUnit.GetHP();
        if(nHP < 0 ) nHP = 0;
        long nMaxHP = pUnit.GetMaxHP();

        double fPercent = 0f;

        if (nMaxHP > 0)
        {
            fPercent = (double)nHP / nMaxHP;
        }
            

        if (fPercent > 1 )
            fPercent = 1;

        //Raid Boss Ch Info
        if (DataManager.Instance().IsRaidType(m_NowStageType) || m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
        {
            // A raid enemy does not get a floating panel. It drives the fixed top bar instead: bar
            // width 756 × fraction, and a label "hp/max(p%)". The percent is truncated but shows
            // at least 1 while HP is left, so 0.004 shows 1%.
            if (pUnit.GetEnemy())
            {
                if (m_pRaidBossSprite != null)
                {
                    m_pRaidBossSprite.transform.localScale = new Vector3((float)(fPercent * 756f), 27f, 1f);
                }
                if (m_pRaidHPLabel != null)
                {
                    int nPercentage = (int)(fPercent * 100.0f);
                    if (nPercentage == 0 && fPercent > 0)
                        nPercentage = 1;
                    m_pRaidHPLabel.text = nHP.ToString() + "/" + nMaxHP.ToString() + "(" + nPercentage + "%)";
                }
                GameUnitInfo pUnitInfo = pUnit.m_pUnitInfo;
                if (pUnitInfo != null)
                {
                    SkillData pSkillData;
                    float fGP;
                    // Gets the boss's next skill and its charge, clamped to 0..1. The skill bar is
                    // 217 × charge wide and the full-charge effect appears at 1. The icon texture
                    // is reloaded only when the file name changes, not every frame.
                    pUnitInfo.GetNowRaidBossSkillInfo(out pSkillData, out fGP);
                    if (fGP > 1.0f)
                        fGP = 1.0f;
                    if (fGP < 0.0f)
                        fGP = 0.0f;
                    // 발동 예정 스킬이 있으 면 여신의 가호 및 스킬예고 칸을 표시해줍니다.
                    if (pSkillData != null)
                    {
                        m_pBossSkill.SetActive(true);
                        string textureFileName = "skill/icon_" + string.Format("{0:0000}", pSkillData.iIconID);
                        if (m_pRaidSkillCard.m_pCustomTex == null || m_pRaidSkillCard.m_pCustomTex.GetFileName() != textureFileName)
                        {
                            UITextureInfo tex = UIManager.Instance().GetUITex("skill/icon_" + string.Format("{0:0000}", pSkillData.iIconID));
                            if (tex != null)
                            {
                                m_pRaidSkillCard.SetCustomTexture(tex);
                            }
                        }
                        m_pRaidBossSkillLabel.text = pSkillData.pSkillName;
                        if (m_pRaidBossSkillProgress != null)
                        {
                            m_pRaidBossSkillProgress.gameObject.SetActive(true);
                            m_pRaidBossSkillProgress.transform.localScale = new Vector3(fGP * 217f, 28f, 1f);
                        }
                        if (m_pRaidBossSkillFull != null && fGP == 1.0f)
                        {
                            m_pRaidBossSkillFull.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        m_pRaidBossSkillProgress.gameObject.SetActive(false);
                        m_pRaidBossSkillFull.gameObject.SetActive(false);
                    }
                }
                return;// 보스의 경우 따라다니지 않는다
            }
        }

        // Anchors the view 0.3 above the top bone, or at the unit position if there is no bone.
        // Depths of 100 or less get 1000 added before the effect camera projects them: z 5 becomes
        // 1005.
        if (pBone != null)
        {
            if (pBone.position.z > 100)
            {
                vPos = m_pEffectCamera.WorldToScreenPoint(new Vector3(pBone.position.x, pBone.position.y + 0.3f, pBone.position.z));
            }
            else
            {
                vPos = m_pEffectCamera.WorldToScreenPoint(new Vector3(pBone.position.x, pBone.position.y + 0.3f, pBone.position.z + 1000));
            }
        }
        else
        {
            if (vPos.z > 100)
            {
                vPos = m_pEffectCamera.WorldToScreenPoint(vPos);
            }
            else
            {
                vPos = m_pEffectCamera.WorldToScreenPoint(new Vector3(vPos.x, vPos.y, vPos.z + 1000));
            }

        }


        //계산
        float modifyWidth = 1280f / Screen.width;
        // Converts screen pixels to the 1280 x 720 UI space, with y measured down from the top as
        // negative. On a 1920 x 1080 screen, the point (960, 540) becomes (640, -360).
        float modifyHeight = 720f / Screen.height;
        int Width = (int)((vPos.x) * modifyWidth);
        int Height = (int)(-(Screen.height - vPos.y) * modifyHeight);

        // Passes whether any HP is left as SetProgress's last argument, so a dead unit's bar is
        // drawn differently from a live one at low HP.
        if (fPercent > 0)
        {
            SetProgress(false, pView.pHPPercent, pView.fpHPPercentScaleX, pView.fpHPPercentScaleY, (float)fPercent, true);
        }
        else
        {
            SetProgress(false, pView.pHPPercent, pView.fpHPPercentScaleX, pView.fpHPPercentScaleY, (float)fPercent, false);
        }

        //최종 입력
        pView.pHPUI.transform.localPosition = new Vector3(Width, Height, 1);

        // Level and "hp/max" text are refreshed every frame. The HP text object stays hidden
        // unless something else shows it.
        if (pView.pLevel != null)
        {
            pView.pLevel.text = pUnit.GetLV().ToString();
        }
        if (pView.pHP != null)
        {
            pView.pHP.text = nHP.ToString() + "/" + nMaxHP.ToString();
        }
    }

    /// <summary>
    /// Routes HUD taps. The auto-skill and double-speed toggles are checked first. Then close, chat
    /// and friend are handled, where the friend branch ends the call. Finally a tap on a skill card
    /// cancels a reservation or reserves the skill without a target point. Taps are ignored once
    /// the scene is gone.
    /// </summary>
    public override void OnClick(UnityEngine.GameObject gs)
    {
        if (gs == null)
            return;
        // 게임이 끝나거나 혹은 Battle이 끝난 상태일 때는 Skip
        if (m_pGScene == null)
            return;

        // 오토 스킬 스위치 변경
        if (gs.name == "AutoSkill")
        {
            // Toggles only when auto skill is allowed, then refreshes the button and glow and
            // records auto play in the end-of-play log.
            bool bAutoSkillEnable = IsEnableAutoSkillPossible();
            if (bAutoSkillEnable)
            {
                bool bAuto = true;
                if (m_pGScene.GetAutoSkill())
                    bAuto = false;
                m_pGScene.SetAutoSkill(bAuto);

                SetAutoSkillEffect();

                LogManager.m_pPlayEndData.SetAutoPlay();
            }
        }

        // Toggles double speed only when the scene allows it, then refreshes the glow.
        if (gs.name == "2X")
        {
            bool bActive = m_pGScene.IsActive2XGameSpeed();
            if (bActive)
            {
                bool b2XGame = true;
                if (m_pGScene.Get2XGameSpeed())
                    b2XGame = false;

                m_pGScene.Set2XGameSpeed(b2XGame);

                Set2XEffect();
            }
        }

        if (gs.name == "CloseButton")
        {
            RequstCloseGame();
        }
        else if (gs.name == "ChatBtn")
        {
            UIManager.Instance().AddUI("ChatUI");
        }
        else if (gs == m_FriendButton.gameObject)
        {
            // The friend spawns only when the game has started and no phase move or phase skill is
            // running. Otherwise the warning says why. The phase-move message also covers a game
            // that has not started.
            if (!m_pBattleMgr.m_bNextPhaseUpdate && !m_pBattleMgr.m_bPhaseSkillUpdate && m_pBattleMgr.IsGameStart())
            {
                m_pGScene.SpawnFriendUnit();
            }
            else
            {
                string strText = null;
                if (m_pBattleMgr.m_bNextPhaseUpdate || !m_pBattleMgr.IsGameStart())
                {
                    strText = DataManager.Instance().GetGameText("Skills_not_available_phasemove");
                }
                else if (m_pBattleMgr.m_bPhaseSkillUpdate)
                {
                    strText = DataManager.Instance().GetGameText("Skills_not_available_phaseskill");
                }

                m_pShowSkillUseWarning.gameObject.SetActive(true);
                m_pUnusableSkillLabel.text = strText;

                // Timestamp used by Update to hide the warning after 0.8 s.
                m_fShowSkillUseFailTime = Time.realtimeSinceStartup;
            }
            return;
        }
        // Card taps are handled outside arena and world arena only. The loop finds the slot whose
        // button was tapped, skipping empty slots, dead units and the friend slot.
        if (m_NowStageType != EPlaySlotType.EPlaySlotType_Arena && m_NowStageType != EPlaySlotType.EPlaySlotType_WorldArena)
        {
            int i = 0;
            int iCount = 0;

            for (i = 0; i < m_iNowSlotCount; ++i)
            {
                if (m_pSkillUIs[i].pCardUnit == null || m_pSkillUIs[i].pCardUnit.GetHP() <= 0 || gs != m_pSkillUIs[i].pSkillButton.gameObject)
                    continue;
                if (i == m_iFriendSlotIndex)
                    continue;
                SkillData pData = m_pSkillUIs[i].pCardUnit.GetSummonerSkill();
                if (pData == null)
                {
                    return;
                }
                if (m_bNextPhase)
                {
                    return;
                }

                // Skill Drag 때는 클릭을 하지 않는다.
                if (pData.byUseType == 5 ||
                    pData.byUseType == 3 ||
					pData.byUseType == TABLE.skill.use_range.RECT_MOVE ||
					pData.byUseType == 9)
                {
                    // Drag-type skills (use types 5, 3, RECT_MOVE and 9) ignore the tap once the
                    // press became a drag, because OnRelease casts those at the drop point.
                    if (this.m_bSelCardRelease)
                        continue;
                }

                // Clears the selection so UpdateSkillSlot stops drawing drag effects for this
                // card.
                m_iSelCard = -1;
                m_bSelCardRelease = false;
                {
                    // Checks without a message. A usable skill is reserved with no target point;
                    // AddUseSkill checks again and shows any warning. A skill already reserved is
                    // cancelled by the tap instead.
                    ESKILLUSEWARNING eIsUsex = IsUseSkill(i, false);

                    if (eIsUsex == ESKILLUSEWARNING.E_USE)
                    {
                        ESKILLUSEWARNING eAddUsex = AddUseSkill(i, 0.0f, 0.0f, false);
                        // Tutorial 1.2 예약 체크
                        if (!TutorialManager.IsTutorialStage012())
                        {
                            // When a summoner-skill unit is already acting and other units still
                            // have reservations queued, the game runs at four times its default
                            // speed. ReserveSkillRemove later restores the speed through
                            // InitXGameSpeed.
                            if (m_pGScene != null && m_pGScene.GetSummonerSkillUnit() != null && m_pGScene.GetSummonerSkillUnit().m_pTeam.IsFriend(1))
                            {
                                iCount = m_pSkillUIs[i].pCardUnit.m_pUnitInfo.m_pTeam.IsCheckReserveSummmonerSkillOtherUnit(m_pSkillUIs[i].pCardUnit.m_pUnitInfo.m_iUID);
                                if (iCount > 0)
                                {
                                    Time.timeScale = m_pGScene.m_GameSpeedDefualt* 4.0f;
                                }
                            }
                        }
                        else
                        {
                            // 튜토리얼 인 경우 바로 필살기 칸에다가 스킬을 넣어줌
                            SettingReserveSummonSkill(i);
                        }
                    }
                    else if (eIsUsex == ESKILLUSEWARNING.E_RESERVED)
                    {
                        // Cancels the unit's own reservation and removes the reserved marker
                        // effect on its card.
                        m_pSkillUIs[i].pCardUnit.m_pUnitInfo.Cancle_SummonSkill(); // 소환사 스킬 예약 해제 (소환사 스킬 전용)

                        // 예약 스킬 사라지는 효과 부분
                        if (m_pSkillUIs[i].pReservedSkillFont != null)
                        {
                            UIManager.Instance().Destroy2DEffect(m_pSkillUIs[i].pReservedSkillFont);
                        }
                    }
                    // Only the first matching card is handled per tap.
                    break;
                }
            }
        }
    }

	/// <summary>
	/// Returns the scene's pause state, or false when no scene exists.
	/// </summary>
	public bool IsPauseGame()
	{
		if (m_pGScene != null)
			return m_pGScene.IsPauseGame();
		return false;
	}

	/// <summary>
	/// Does nothing once the game has ended. Otherwise it pauses the game and opens an OK/Cancel
	/// popup. EndGameFunc handles the answer and CallbackGameEndUI sets the title.
	/// </summary>
	public void RequstCloseGame()
	{
		if (m_pGScene == null) return;
		if (m_pGScene.IsGameEnd()) return;

		m_pGScene.PauseGame();
		UIManager.Instance().OpenPopup(EndGameFunc, CallbackGameEndUI,
		                               DataManager.Instance().GetGameText("ReqGameEnd"),
		                               ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0);
	}

    /// <summary>
    /// Shows the popup's TitleLabel with the pause text.
    /// </summary>
    public void CallbackGameEndUI(UIBase pUi, int nSel)
    {
        if (pUi == null)
        {
            return;
        }

        UILabel[] pLabel = pUi.GetParentUI().GetComponentsInChildren<UILabel>(true);

        if (pLabel != null)
        {
            for (int i = 0; i < pLabel.Length; ++i)
            {
                if (pLabel[i].name == "TitleLabel")
                {
                    pLabel[i].gameObject.SetActive(true);
                    pLabel[i].text = DataManager.Instance().GetGameText("Game_Pause");
                }
            }
        }
    }

    /// <summary>
    /// Handles the quit popup. Cancel resumes the game. OK sends the end request for the mode, each
    /// with OnLeaveGame as the reply handler; the tutorial goes straight back to the lobby. Within
    /// Stage, the request depends on whether this is a normal, mine or event stage. A mode with no
    /// matching branch sends nothing.
    /// </summary>
    public void EndGameFunc(bool bOK)
    {
        if (m_pGScene == null)
        {
            return;
        }
            

        if (m_pGScene.IsGameEnd())
        {
            return;
        }


        if (bOK)
        {
            if (m_NowStageType == EPlaySlotType.EPlaySlotType_Stage)
            {
                if (JCNetworkManager.Instance.m_eStagePlayType == eSelStageType.NormalStage)
                {
                    JCNetworkManager.Instance.SendStageEndReq(OnLeaveGame);
                }
                else if (JCNetworkManager.Instance.m_eStagePlayType == eSelStageType.MineStage)
                {
                    JCNetworkManager.Instance.SendMineEndReq(OnLeaveGame);
                }
				else if( JCNetworkManager.Instance.m_eStagePlayType == eSelStageType.EventStage )
				{
					JCNetworkManager.Instance.SendEventDungeonEndReq(OnLeaveGame);
				}
            }
            else if (DataManager.Instance().IsRaidType(m_NowStageType))
            {
                JCNetworkManager.Instance.SendRaidEndReq(OnLeaveGame);
            }
            else if (m_NowStageType == EPlaySlotType.EPlaySlotType_Arena)
            {
                JCNetworkManager.Instance.SendArenaEndBattleReq(OnLeaveGame, 0, 0);
            }
            else if (m_NowStageType == EPlaySlotType.EPlaySlotType_WorldArena)
            {
                JCNetworkManager.Instance.SendWorldArenaBattleEndReq(OnLeaveGame);
            }
            else if (m_NowStageType == EPlaySlotType.EPlaySlotType_Conquest)
            {
                JCNetworkManager.Instance.SendConquestEndReq(OnLeaveGame);
            }
            else if (m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
            {
                JCNetworkManager.Instance.SendConquestRaidEndReq(OnLeaveGame);
            }
            else if (DataManager.Instance().IsDungeonType(m_NowStageType))
            {
                JCNetworkManager.Instance.SendDungeonEndReq(OnLeaveGame);
            }
            else if (DataManager.Instance().IsDailyDungeonType(m_NowStageType))
            {
                JCNetworkManager.Instance.SendDailyDungeonEndReq(OnLeaveGame);
            }
            else if (DataManager.Instance().IsExploreType(m_NowStageType))
            {
                JCNetworkManager.Instance.SendExploreRetireBattleReq(OnLeaveGame);
            }
            else if (m_NowStageType == EPlaySlotType.EPlaySlotType_Tutorial)
            {
                SceneManager.Instance().ChangeScene(SceneType.EScene_Lobby);
            }
            else if (DataManager.Instance().IsGuildWarType(m_NowStageType))
            {
				JCNetworkManager.Instance.SendSetGuildWarEndBattleReq(OnLeaveGame);
			}


            // Every confirmed quit is logged as ended with no battle result.
            LogManager.m_pPlayEndData.End(0, EBattleResultType.EBattleResultType_None);
        }
        else
        {
            m_pGScene.UnPauseGame();
        }
    }


    /// <summary>
    /// Starts a card press. It is ignored while a summoner-skill unit is acting, and in arena and
    /// world arena. The pressed card is stored in m_iSelCard only if it is usable or already
    /// reserved, no phase move is running and the unit has a summoner skill. UpdateSkillSlot then
    /// turns the press into a drag.
    /// </summary>
    public override void OnPress(UnityEngine.GameObject gs)
    {
        int i = 0;
        if (m_pGScene == null)
        {
            return;
        }
            

        if (m_pGScene.m_pSummonerSkillUnit != null)
        {
            return;
        }

        if (m_NowStageType != EPlaySlotType.EPlaySlotType_Arena && m_NowStageType != EPlaySlotType.EPlaySlotType_WorldArena)
        {
            // Clears leftover drag effects and any target lock before a new press is tracked.
            InitSkillAreaImagePostion();

            for (i = 0; i < m_iNowSlotCount; ++i)
            {
                if (m_pSkillUIs[i].pCardUnit == null || m_pSkillUIs[i].pCardUnit.GetHP() <= 0 || gs != m_pSkillUIs[i].pSkillButton.gameObject)
                    continue;
                if (i == m_iFriendSlotIndex)
                    continue;
                // 예약가능인지 확인
                ESKILLUSEWARNING eIsUse = IsUseSkill(i);

                if (eIsUse != ESKILLUSEWARNING.E_USE && eIsUse != ESKILLUSEWARNING.E_RESERVED)
                {
                    return;
                }
                if (m_bNextPhase)
                {
                    return;
                }

                SkillData pData = m_pSkillUIs[i].pCardUnit.GetSummonerSkill();
                if (pData == null)
                {
                    return;
                }
                m_iSelCard = i;
                m_bSelCardRelease = false;
            }
        }
    }

    /// <summary>
    /// Finishes a drag. It acts only if a card was pressed, the press became a drag and the pointer
    /// is not over a UI widget. Raid modes cast without a point. Other modes turn the pointer into
    /// a world point and reserve the skill there. The drag state is cleared in every case at the
    /// end.
    /// </summary>
    public override void OnRelease(UnityEngine.GameObject gs)
    {
        if (m_NowStageType != EPlaySlotType.EPlaySlotType_Arena && m_NowStageType != EPlaySlotType.EPlaySlotType_WorldArena)
        {
            if (m_iSelCard >= 0 && m_bSelCardRelease)
            {
                if (UICamera.hoveredObject == null)
                {
                    if (DataManager.Instance().IsRaidType(m_NowStageType) || m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
                    {
                        AddUseSkill(m_iSelCard, 0.0f, 0.0f, false);
                    }
                    else
                    {
                        Vector2 vPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    GameScene Gs = SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;
                    Vector3 vLastPos = Gs.ScreenToWorld(m_pMainCamera, new Vector2(vPos.x, vPos.y));
                    // Caps depth at 3 and flattens height, so a pointer past the field casts at
                    // the edge: world z 4.2 becomes 3.
                    if (vLastPos.z > 3.0f)
                        vLastPos.z = 3.0f;
                        vLastPos.y = 0.0f;

                        // Sets the drag effects back to normal speed and marks the target as
                        // placed before the reservation is made.
                        SetSkillAreaImagePostionDraw();
						
                        AddUseSkill(m_iSelCard, vLastPos.x, vLastPos.z, true);

                        if (TutorialManager.IsTutorialStage012())
                        {
                            // Tutorial stage 012 fires the reservation at once instead of waiting
                            // for UpdateSkillSlot.
                            SettingReserveSummonSkill(m_iSelCard);
                        }
                    }
                }
            }
        }
        InitSkillAreaImagePostion();
    }

    /// <summary>
    /// Tells whether a card's skill can be used. Before the stage is ready the result is E_NOTUSE.
    /// A slot already in the reservation list returns E_RESERVED at once, with no message.
    /// Otherwise the scene decides by the unit's network ID. A warning is shown only when asked for
    /// and the result is neither usable nor reserved.
    /// </summary>
    public ESKILLUSEWARNING IsUseSkill(int iCount, bool bViewMessage_NotuseSkill = true)
    {
        ESKILLUSEWARNING eWarning = ESKILLUSEWARNING.E_USE;
        GameScene Gs = SceneManager.Instance().GetScene(SceneType.EScene_Game) as GameScene;
        if (!Gs.m_bPlayStageReady)
        {
            eWarning = ESKILLUSEWARNING.E_NOTUSE;
        }

        for (int i = 0; i < m_lstReserveSkillData.Count; ++i)
        {
            if (m_lstReserveSkillData[i].iCount == iCount)
            {
                return ESKILLUSEWARNING.E_RESERVED;
            }
        }

		// When the stage is not ready, the result stays E_NOTUSE and the scene is not asked.
		if( eWarning == ESKILLUSEWARNING.E_USE || eWarning == ESKILLUSEWARNING.E_RESERVED  )
		{
			eWarning = Gs.IsUseSkill(m_pSkillUIs[iCount].pCardUnit.GetUnitNetID());
		}

        if (eWarning != ESKILLUSEWARNING.E_USE && eWarning != ESKILLUSEWARNING.E_RESERVED && bViewMessage_NotuseSkill)
        {
            SkillUseWarningMsg(eWarning);
        }
        return eWarning;
    }
	
	/// <summary>
	/// Tutorial check. It is true only when the stage is ready, the scene allows the skill, the
	/// card shows its ready effect, no summoner skill is running, and the card's active effect is
	/// absent or has no effect object.
	/// </summary>
	public bool IsTutorialUseSkill(int iCount)
	{
		bool bIsUse = false;

		if (m_pGScene == null)
		{
			return false;
		}
		
		if (m_pGScene.m_bPlayStageReady)
		{
			ESKILLUSEWARNING eWarning = m_pGScene.IsUseSkill(m_pSkillUIs[iCount].pCardUnit.GetUnitNetID());
            if (eWarning == ESKILLUSEWARNING.E_USE || eWarning == ESKILLUSEWARNING.E_RESERVED)
            {
                if (m_pSkillUIs[iCount].pReadySkill != null && m_pGScene.m_bIsSummonerSkillUse == false)
				{
					if (m_pSkillUIs[iCount].pActiveSkill == null || m_pSkillUIs[iCount].pActiveSkill.m_pEffect == null)
					{
						bIsUse = true;
					}
				}
			}
		}
		
		return bIsUse;
	}

    /// <summary>
    /// Casts a tutorial slot without a target point, after dropping any pressed card.
    /// </summary>
    public void TutorialUseSkill(int iSlot)
    {
        this.m_iSelCard = -1;
        this.m_bSelCardRelease = false;

        AddUseSkill(iSlot, 0.0f, 0.0f, false);
    }
    /// <summary>
    /// Marks a card as pressed without starting a drag, so UpdateSkillSlot starts the drag on the
    /// next frame the pointer is off the card.
    /// </summary>
    public void SetTutorialCharCard(int iSelCard)
    {
        m_iSelCard = iSelCard;
    }
    /// <summary>
    /// Projects a point 0.5 above the unit and counts a touch within 70 pixels on both axes as a
    /// hit. Example: unit at (400, 300): a touch at (460, 250) hits, one at (480, 300) misses.
    /// </summary>
    public bool IsTutorialTarget(GameUnit pUnit, float fX, float fY)
    {
        Vector3 vPos = m_pMainCamera.WorldToScreenPoint(new Vector3(pUnit.GetPosition().x, pUnit.GetPosition().y + 0.5f, pUnit.GetPosition().z));

        if (System.Math.Abs(fX - vPos.x) < 70f && System.Math.Abs(fY - vPos.y) < 70f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reserves a card's skill. It checks first and shows a warning if the skill is unusable. It
    /// removes this unit's reserved marker and any old list entry, then asks the scene for a
    /// reservation. A returned ReserveInfo is added under this slot, so reserving again replaces
    /// rather than duplicates. If nothing is returned and the result is unusable, a warning is
    /// shown.
    /// </summary>
    public ESKILLUSEWARNING AddUseSkill(int iCount, float fTargetX, float fTargetZ, bool bPosition)
    {
        ESKILLUSEWARNING eWarning = IsUseSkill(iCount);

        if (eWarning != ESKILLUSEWARNING.E_USE && eWarning != ESKILLUSEWARNING.E_RESERVED)
        {
            return eWarning;
        }

        ClearReserveSkillEffect(m_pSkillUIs[iCount].pCardUnit);

        ReserveInfo pInfo = null;
        if (m_pGScene != null)
        {
            eWarning = m_pGScene.GetReserveSkill(m_pSkillUIs[iCount].pCardUnit.GetUnitNetID(), fTargetX, fTargetZ, bPosition, out pInfo);
        }

        if (pInfo != null)
        {
            ReserveSkillInfo pSkill = new ReserveSkillInfo();
            pSkill.iCount = iCount;
            pSkill.pInfo = pInfo;
            m_lstReserveSkillData.Add(pSkill);
        }
        else if (eWarning != ESKILLUSEWARNING.E_USE && eWarning != ESKILLUSEWARNING.E_RESERVED)
        {
            // 사용 불가 처리에 대한 출력
            SkillUseWarningMsg(eWarning);
        }
        

        return eWarning;
    }

    /// <summary>
    /// Shows the warning for an unusable-skill code, mapping each code to a text key; usable and
    /// reserved codes show nothing. If no text was found, the generic not-available text followed
    /// by the code name is used. The label is shown and timestamped for Update's 0.8 s timeout.
    /// </summary>
    public void SkillUseWarningMsg(ESKILLUSEWARNING eMsg)
    {
        if (eMsg == ESKILLUSEWARNING.E_USE || eMsg == ESKILLUSEWARNING.E_RESERVED)
        {
            return;
        }

        string strText = null;

        switch (eMsg)
        {
            case ESKILLUSEWARNING.E_GLOBAL:
                strText = DataManager.Instance().GetGameText("Skills_not_available_Globaltime");
                break;

            case ESKILLUSEWARNING.E_MES:
                strText = DataManager.Instance().GetGameText("Skills_not_available_mes");
                break;

            case ESKILLUSEWARNING.E_NOTUSE:
                strText = DataManager.Instance().GetGameText("Skills_not_available");
                break;

            case ESKILLUSEWARNING.E_PHASEMOVE:
                strText = DataManager.Instance().GetGameText("Skills_not_available_phasemove");
                break;

            case ESKILLUSEWARNING.E_PHASESKILL:
                strText = DataManager.Instance().GetGameText("Skills_not_available_phaseskill");
                break;

            case ESKILLUSEWARNING.E_RESOURCE:
                strText = DataManager.Instance().GetGameText("Skills_not_available_Resource");
                break;

            case ESKILLUSEWARNING.E_STARTSKILL:
                strText = DataManager.Instance().GetGameText("Skills_not_available_Startskill");
                break;

        }

        if (string.Format(strText) == null)
        {
            string strTitleMsg = DataManager.Instance().GetGameText("Skills_not_available");

            if (string.Format(strTitleMsg) != null)
            {
                strText = string.Format(strTitleMsg + "{0}", eMsg.ToString());
            }
        }
        

        SetActive(m_pShowSkillUseWarning, true);
        
        if (m_pUnusableSkillLabel != null)
        {
            m_pUnusableSkillLabel.text = strText;
        }
        m_fShowSkillUseFailTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Destroys the four drag effects and the ten target markers, clears the pressed card, and
    /// stores the tutorial-stop flag. While that flag is set, UpdateSkillSlot does not raise the
    /// time scale back after a drag.
    /// </summary>
    public void ReleaseDragEffect(bool bTutorialStop = false)
    {
        if (m_pDragEffect_Order != null)
        {
            EffectManager.Instance().DestroyEffect(m_pDragEffect_Order);
            m_pDragEffect_Order = null;
        }
        if (m_pDragEffect_Line != null)
        {
            EffectManager.Instance().DestroyEffect(m_pDragEffect_Line);
            m_pDragEffect_Line = null;
        }
        if (m_pDragEffect_Default != null)
        {
            EffectManager.Instance().DestroyEffect(m_pDragEffect_Default);
            m_pDragEffect_Default = null;
        }
        if (m_pDragEffect_Plane != null)
        {
            EffectManager.Instance().DestroyEffect(m_pDragEffect_Plane);
            m_pDragEffect_Plane = null;
        }

        // The markers are always created as a set of ten, so checking the first is enough to
        // decide for all of them.
        if (m_pTagetEffect[0] != null)
        {
            for (int i = 0; i < 10; ++i)
            {
                EffectManager.Instance().DestroyEffect(m_pTagetEffect[i]);
                m_pTagetEffect[i] = null;
            }
        }

        m_iSelCard = -1;
        m_bSelCardRelease = false;
        m_bTutorialStop = bTutorialStop;
    }

    /// <summary>
    /// True while the main drag effect exists and has link data, that is, while drag targeting is
    /// drawn.
    /// </summary>
    public bool IsDragEffect()
    {
        if (m_pDragEffect_Default != null && m_pDragEffect_Default.m_pLinkData != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reply handler for every end-battle request; the error code is not checked. It tells the
    /// lobby which screen to reopen. Variants collapse to the first of their family (Dungeon1,
    /// DailyDungeon1, Raid1, Explore1). Conquest raid reopens Conquest and sets the replay-raid
    /// flag. Then the lobby scene loads.
    /// </summary>
    public void OnLeaveGame(short sError)
    {
        SceneManager Sm = SceneManager.Instance();

        if (Sm != null)
        {
            LobbyScene ls = Sm.GetScene(SceneType.EScene_Lobby) as LobbyScene;
            if (ls != null)
            {
                if (m_NowStageType == EPlaySlotType.EPlaySlotType_Arena)
                {
                    ls.m_iReplayStageType = EPlaySlotType.EPlaySlotType_Arena;
                }
                else if (m_NowStageType == EPlaySlotType.EPlaySlotType_WorldArena)
                {
                    ls.m_iReplayStageType = EPlaySlotType.EPlaySlotType_WorldArena;
                }
                else if (m_NowStageType == EPlaySlotType.EPlaySlotType_Conquest)
                {
                    ls.m_iReplayStageType = EPlaySlotType.EPlaySlotType_Conquest;
                }
                else if (m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
                {
                    ls.m_iReplayStageType = EPlaySlotType.EPlaySlotType_Conquest;
                    JCNetworkManager.Instance.m_ConquestData.m_bReplayRaid = true;
                }
                else if (DataManager.Instance().IsDungeonType(m_NowStageType))
                {
                    ls.m_iReplayStageType = EPlaySlotType.EPlaySlotType_Dungeon1;
                }
                else if (DataManager.Instance().IsDailyDungeonType(m_NowStageType))
                {
                    ls.m_iReplayStageType = EPlaySlotType.EPlaySlotType_DailyDungeon1;
                }
                else if (DataManager.Instance().IsRaidType(m_NowStageType))
                {
                    ls.m_iReplayStageType = EPlaySlotType.EPlaySlotType_Raid1;
                }
                else if (DataManager.Instance().IsExploreType(m_NowStageType))
                {

                    ls.m_iReplayStageType = EPlaySlotType.EPlaySlotType_Explore1;
                }
				else if( DataManager.Instance().IsGuildWarType(m_NowStageType) )
				{
					// Guild war keeps its exact slot type, and the selected stage is set to -1.
					ls.m_iReplayStageType = m_NowStageType;	// the lobby reopens the guild for a guild war slot

                    JCNetworkManager.Instance.SetSelStage(-1);              // 길드전 화면을 활성화 하기 위한 스테이지 번호 설정                  
				}
                else
                {
                    ls.m_iReplayStageType = EPlaySlotType.EPlaySlotType_Stage;
                }
            }

            Sm.ChangeScene(SceneType.EScene_Lobby);
        }
    }

    /// <summary>
    /// Starts a floating damage number for a unit. It is skipped for a null unit or draw, for zero
    /// damage unless type 1 (miss), and when damage fonts are turned off. Raid enemies anchor at
    /// the middle bone, everyone else 0.5 above the top bone. A negative iDmg on an ally also
    /// flashes its card.
    /// </summary>
    public void AddDmgEffect(GameUnit pUnit, int iDmg, byte byDmgType)
    {
        if (pUnit == null || pUnit.GetDraw() == null)
        {
            return;
        }

        if (iDmg == 0 && byDmgType != 1)
        {
            return;
        }

        if (!DataManager.Instance().m_bDamgeFontView)
        {
            return;
        }

        Transform pBone = null;
        if (DataManager.Instance().IsRaidType(m_NowStageType) || m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
        {
            if (pUnit.GetEnemy() )
            {
                pBone = pUnit.GetDraw().FindAttachBone(BoneType.MiddleBone);
            }
            else
            {
                pBone = pUnit.GetDraw().FindAttachBone(BoneType.TopBone);
            }
        }
        else
        {
            pBone = pUnit.GetDraw().FindAttachBone(BoneType.TopBone);
        }

        Vector3 vPos = pUnit.GetPosition();

        float fPosYAdd = 0.0f;
        float fPosXAdd = 0.0f;

        if (pBone != null)
            vPos = new Vector3(pBone.position.x + fPosXAdd, pBone.position.y + 0.5f + fPosYAdd, pBone.position.z);
        else
            vPos = new Vector3(vPos.x + fPosXAdd, vPos.y + fPosYAdd, vPos.z);

        // -1000 빼주기
        if (vPos.z > 100)
        {
            vPos = new Vector3(vPos.x, vPos.y, vPos.z - 1000);
        }

        // World to Screen
        Vector3 vScreenPos = m_pMainCamera.WorldToScreenPoint(vPos);

        //Screen to UI resolution
        float modifyWidth = 1280f / Screen.width;
        float modifyHeight = 720f / Screen.height;
        int Width = (int)((vScreenPos.x) * modifyWidth);
        int Height = (int)(-(Screen.height - vScreenPos.y - fPosYAdd) * modifyHeight);

        bool bEnemy = pUnit.GetEnemy();
        // Negative damage on an ally flashes that ally's card through PlayUIDmg.
        if (!bEnemy && iDmg < 0)
        {
            PlayUIDmg(pUnit);
        }

        GameDmgEffectNode pNewDmgEffect = new GameDmgEffectNode();

        // ID By List Index
        GameDmgEffectLst pDmgNodeList = null;
        // Finds the popup group for this unit's UID, or creates and adds a new one. The new node
        // goes at the end, as the newest.
        for (int i = 0; i < LstHPDmgEffect.Count; ++i)
        {
            if (LstHPDmgEffect[i].nID == pUnit.m_pUnitInfo.m_iUID)
            {
                pDmgNodeList = LstHPDmgEffect[i];
                break;
            }
        }

        if (pDmgNodeList != null)
        {
            pDmgNodeList.lst.Add(pNewDmgEffect);
        }
        else
        {
            pDmgNodeList = new GameDmgEffectLst();
            pDmgNodeList.nID = pUnit.m_pUnitInfo.m_iUID;
            LstHPDmgEffect.Add(pDmgNodeList);
            pDmgNodeList.lst.Add(pNewDmgEffect);
        }

        pNewDmgEffect.bEnemy = bEnemy;
        pNewDmgEffect.pDmgObj_Num = GameObject.Instantiate(HPDmgEffect.pDmgObj_Num);
        pNewDmgEffect.pDmgObj_Fx = GameObject.Instantiate(HPDmgEffect.pDmgObj_Fx);



        // Names are unique within a unit's group: UID × 100 + 100 + count + 1. Example: UID 7 with
        // its first popup gives DMGEFFECT_802.
        pNewDmgEffect.pDmgObj_Num.transform.name = "DMGEFFECT_" + (pUnit.m_pUnitInfo.m_iUID * 100 + 100 + pDmgNodeList.lst.Count + 1);
        pNewDmgEffect.pDmgObj_Fx.transform.name = "DMGEFFECT_FX_" + (pUnit.m_pUnitInfo.m_iUID * 100 + 100 + pDmgNodeList.lst.Count + 1);

        // Copies share the prototype's parent, so they draw in the same UI panel.
        pNewDmgEffect.pDmgObj_Num.transform.parent = HPDmgEffect.pDmgObj_Num.transform.parent;
        pNewDmgEffect.pDmgObj_Fx.transform.parent = HPDmgEffect.pDmgObj_Fx.transform.parent;

        pNewDmgEffect.bUse = false;
        pNewDmgEffect.nState = 0;

        int i1 = 0;
        int j = 0;
        // Binds the digit, miss and critical sprites on the copy, because the copy has its own
        // components.
        UISprite[] pSprites = pNewDmgEffect.pDmgObj_Num.GetComponentsInChildren<UISprite>(true);
        for (j = 0; j < pSprites.Length; ++j)
        {
            for (i1 = 0; i1 < 10; ++i1)
            {
                if (pSprites[j].name == "Number" + (i1+1))
                {
                    pNewDmgEffect.pDmgSprites[i1] = pSprites[j];
                    break;
                }
            }
        }

        UISprite[] pSpritesFx = pNewDmgEffect.pDmgObj_Fx.GetComponentsInChildren<UISprite>(true);
        for (j = 0; j < pSpritesFx.Length; ++j)
        {
            if (pSpritesFx[j].name == "miss_fx")
            {
                pNewDmgEffect.pMissSprite = pSpritesFx[j];
            }
            else if (pSpritesFx[j].name == "critical_fx")
            {
                pNewDmgEffect.pCriticalSprite = pSpritesFx[j];
            }
        }

        for (i1 = 0; i1 < 10; ++i1)
        {
            if (pNewDmgEffect.pDmgSprites[i1] == null)
            {
                continue;
            }

            // Resets every sprite to opaque white. CalcDmgPos sets the alpha from then on.
            pNewDmgEffect.pDmgSprites[i1].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
        pNewDmgEffect.pMissSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        pNewDmgEffect.pCriticalSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // vStartPos holds the world point until the first CalcDmgPos frame turns it into a screen
        // point. State 0 marks that first frame.
        pNewDmgEffect.vStartPos = vPos;
        pNewDmgEffect.fTime = 0.0f;
        pNewDmgEffect.nDmg = iDmg;
        pNewDmgEffect.fRemainTime = 0.0f;
        pNewDmgEffect.bUse = true;
        pNewDmgEffect.nDmgType = byDmgType;
        pNewDmgEffect.nState = 0;
    }

    /// <summary>
    /// Destroys the card's ready and reserved effects and clears their references, so
    /// UpdateSkillSlot can create them again. The active effect is left alone.
    /// </summary>
    private void ReleaseSkilSlotOnEff(int nIdx)
    {
        if (m_pSkillUIs[nIdx].pReadySkill != null)
        {
            UIManager.Instance().Destroy2DEffect(m_pSkillUIs[nIdx].pReadySkill);
        }

        if (m_pSkillUIs[nIdx].pReservedSkillFont != null)
        {
            UIManager.Instance().Destroy2DEffect(m_pSkillUIs[nIdx].pReservedSkillFont);
        }

        m_pSkillUIs[nIdx].pReservedSkillFont = null;
        m_pSkillUIs[nIdx].pReadySkill = null;
    }
    /// <summary>
    /// Writes a damage value into the digit sprites. Zero hides every digit, as for a miss.
    /// Colours: green for heals; for red values, yellow on critical hits, otherwise white on
    /// enemies and red on allies.
    /// </summary>
    public void SetDmgNumber(GameDmgEffectNode pDmgEffect, bool bRed, int iDmg, bool bEnemy)
    {
        if (pDmgEffect == null)
        {
            return;
        }

        int i = 0;

        if (iDmg == 0)
        {
            for (i = 0; i < 10; ++i)
            {
                if (pDmgEffect.pDmgSprites[i] == null)
                {
                    continue;
                }

                pDmgEffect.pDmgSprites[i].gameObject.SetActive(false);
            }
            return;
        }

        // Counts the digits by multiplying a power of ten while the value reaches it. For 345: 1,
        // 10 and 100 pass, 1000 fails, giving 3 digits. The loop stops at 10 digits, the most an
        // int can have.
        int iMax = 1;
        int iCount = 1;
        for (i = 1; i <= 10; ++i)
        {
            if (iDmg >= iMax)
            {
                iCount = i;
                iMax = iMax * 10;
            }
            else
            {
                break;
            }
        }

        iMax = 10;

        // Fills from the last used index down to 0, taking the ones digit first. For 345, index 2
        // shows 5, index 1 shows 4 and index 0 shows 3, so index 0 holds the leading digit.
        for (i = iCount - 1; i >= 0; --i)
        {
            if (pDmgEffect.pDmgSprites[i] == null)
            {
                continue;
            }

            pDmgEffect.pDmgSprites[i].gameObject.SetActive(true);
            pDmgEffect.pDmgSprites[i].bMakePixelPerfect = true;
            if (bRed)
            {
                if (pDmgEffect.nDmgType == 2 )//Critical
                {
                    pDmgEffect.pDmgSprites[i].spriteName = "yellow_" + iDmg % 10;
                }
                else
                {
                    // 붉은색
                    if (bEnemy)
                    {
                        pDmgEffect.pDmgSprites[i].spriteName = "white_" + iDmg % 10;
                    }
                    else
                    {
                        pDmgEffect.pDmgSprites[i].spriteName = "red_" + iDmg % 10;
                    }
                }
            }
            else
            {
                // 초록색
                pDmgEffect.pDmgSprites[i].spriteName = "green_" + iDmg % 10;
            }

            pDmgEffect.pDmgSprites[i].transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            pDmgEffect.pDmgSprites[i].MakePixelPerfect();
            iDmg /= 10;
        }

        int nHalf = 0;
        int nCount = 0;

        float nAddPos = 0.0f;
        // Centres the digits with 18-unit spacing, 27 for criticals. Three digits sit at -18, 0,
        // 18. Four digits: nHalf 1 goes to -9, then the others to -27, 9 and 27. A single digit
        // stays at 0.
        if (iCount > 1)
        {
            nHalf = (iCount / 2) - 1;

            float fScale = 18.0f;
            if (pDmgEffect.nDmgType == 2)
            {
                fScale = 27.0f;
            }

            if (pDmgEffect.pDmgSprites[nHalf] != null)
            {
                if (iCount % 2 != 0)
                {
                    pDmgEffect.pDmgSprites[nHalf].transform.localPosition = new Vector3(-fScale, 0, 0);
                    nAddPos = 0;
                }
                else
                {
                    pDmgEffect.pDmgSprites[nHalf].transform.localPosition = new Vector3(-fScale / 2, 0, 0);
                    nAddPos = fScale / 2;
                }

                nCount = 0;

                for (i = nHalf - 1; i >= 0; --i)
                {
                    nCount = nCount + (int)fScale;
                    pDmgEffect.pDmgSprites[i].transform.localPosition = new Vector3(pDmgEffect.pDmgSprites[nHalf].transform.localPosition.x - nCount, 0, 0);
                }

                nCount = 0;

                for (i = nHalf + 1; i < iCount; ++i)
                {
                    pDmgEffect.pDmgSprites[i].transform.localPosition = new Vector3(nAddPos + nCount, 0, 0);
                    nCount = nCount + (int)fScale;
                }
            }
        }

        // Hides the unused higher sprites left over from an earlier, longer number.
        for (i = iCount; i < 10; ++i)
        {
            if (pDmgEffect.pDmgSprites[i] == null)
            {
                continue;
            }

            pDmgEffect.pDmgSprites[i].gameObject.SetActive(false);
        }
    }

    //! 현 예약중에 예약술 사용이 있으면 true, 없으면 false
    public bool IsReserveSkill()
    {
        // True when any live card's unit has an active reserved summon skill. Otherwise it prunes
        // list entries whose slot has no unit, no unit info, or unit state 5, and returns whether
        // any entries are left. Out-of-range indices are skipped but kept.
        bool bUse = false;
        for (int i = 0; i < m_iNowSlotCount; ++i)
        {
            if (m_pSkillUIs[i].pCardUnit == null || m_pSkillUIs[i].pCardUnit.m_pUnitInfo == null || m_pSkillUIs[i].pCardUnit.m_pUnitInfo.m_iUnitState == 5)
            {
                continue;
            }

            // 예약 스킬인 경우
            if (m_pSkillUIs[i].pCardUnit.m_pUnitInfo.m_ReserveInfos[ReserveInfo.RESERVESUMMONSKILL].bActive)
            {
                bUse = true;
            }
        }

        if (bUse)
        {
            return true;
        }

        if (m_lstReserveSkillData != null && m_lstReserveSkillData.Count > 0)
        {
            int i = 0;
            for (i = 0; i < m_lstReserveSkillData.Count; ++i)
            {
                int iSkillIdx = m_lstReserveSkillData[i].iCount;
                // 스킬의 인덱스가 크리쳐의 사이즈보다 큰 경우 핸들링 해줘야함.
                if (iSkillIdx >= m_pSkillUIs.Length || iSkillIdx < 0)
                {
                    continue;
                }
                if (m_pSkillUIs[iSkillIdx] == null || 
                    m_pSkillUIs[iSkillIdx].pCardUnit == null || 
                    m_pSkillUIs[iSkillIdx].pCardUnit.m_pUnitInfo == null ||
                    m_pSkillUIs[iSkillIdx].pCardUnit.m_pUnitInfo.m_iUnitState == 5)
                {
                    m_lstReserveSkillData.RemoveAt(i);
                    i = 0;
                }
            }
            if (m_lstReserveSkillData.Count > 0)   // 예약 스킬 목록이 있을 경우..
            {
                return true;
            }
        }

        return false;
    }

    //! 현 예약 스킬값에서 해당 유닛을 지운다.
    public void ReserveSkillRemove(GameUnitInfo pUnitInfo)
    {
        // Drops the first reservation whose card belongs to this unit and clears the unit's
        // reserved flag. If no summoner-skill unit is acting, the list is empty and the team
        // reports no other reservations, the game speed is reset. This undoes the fourfold speed
        // set in OnClick.
        if (m_lstReserveSkillData != null && m_lstReserveSkillData.Count > 0)
        {
            int i = 0;
            int iCount = -1;
            int iSlot = -1;
            for (i = 0; i < m_lstReserveSkillData.Count; ++i)
            {
                int iSkillIdx = m_lstReserveSkillData[i].iCount;
                if (m_pSkillUIs[iSkillIdx].pCardUnit.m_pUnitInfo == pUnitInfo)
                {
                    iCount = i;
                    iSlot = iSkillIdx;
                    break;
                }
            }
            if (iCount >= 0)
            {
				m_pSkillUIs[iSlot].pCardUnit.m_pUnitInfo.m_ReserveInfos[ReserveInfo.RESERVESUMMONSKILL].bActive = false;
				m_lstReserveSkillData.RemoveAt(iCount);
				if (m_pGScene.GetSummonerSkillUnit() == null && m_lstReserveSkillData.Count <= 0 && m_pSkillUIs[iSlot].pCardUnit.m_pUnitInfo.m_pTeam.IsCheckReserveSummmonerSkillOtherUnit(m_pSkillUIs[iSlot].pCardUnit.m_pUnitInfo.m_iUID) <= 0)
				{
					m_pGScene.InitXGameSpeed();
				}
            }
        }
    }

    /// 예약술 사용 정보
    public void SettingReserveSummonSkill(int nSkillSlotIdx)
    {
        // Fires this slot's reservation at once through the battle manager and removes it. Only
        // the first matching entry is used. The tutorial calls this so the cast does not wait for
        // UpdateSkillSlot.
        int iDelIndex = -1;
        for (int i = 0; i < m_lstReserveSkillData.Count; ++i)
        {
            // 예약스킬의 스킬슬롯이 필살기 슬롯과 같은 경우
            if (m_lstReserveSkillData[i].iCount == nSkillSlotIdx && m_pBattleMgr != null && m_pSkillUIs[nSkillSlotIdx].pCardUnit != null && m_pSkillUIs[nSkillSlotIdx].pCardUnit.m_pUnitInfo != null)
            {
                m_pBattleMgr.UseSummonerSkill(m_pSkillUIs[nSkillSlotIdx].pCardUnit.m_pUnitInfo.m_iUID, m_lstReserveSkillData[i].pInfo);
                iDelIndex = i;
                break;
            }
        }

        if (iDelIndex >= 0)
        {
            m_lstReserveSkillData.RemoveAt(iDelIndex);
        }
    }

    /// <summary>
    /// Target list from the previous drag frame, compared against the new one to decide whether to
    /// play the target sound.
    /// </summary>
    private List<GameUnitInfo> m_plstPrvSummonerSkillTagetUnitInfos = new List<GameUnitInfo>();

    /// <summary>
    /// Stores the new list, then returns true when it is non-empty and differs from the old one in
    /// count or in any element, compared by reference. Example: old [A, B] and new [B, A] gives
    /// false; new [A, C] gives true. An empty frame also replaces the stored list, so the sound
    /// plays again when targets reappear.
    /// </summary>
    private bool IsSummonerSkillTagetSoundCheck(List<GameUnitInfo> plstUnitInfo)
    {
        List<GameUnitInfo> plstPrv;


        plstPrv = m_plstPrvSummonerSkillTagetUnitInfos;
		m_plstPrvSummonerSkillTagetUnitInfos = plstUnitInfo;

        if (plstUnitInfo == null || plstUnitInfo.Count <= 0)
            return false;

        if (plstPrv == null)
            return true;

        if (plstPrv.Count != plstUnitInfo.Count)
            return true;

        int i, j;
        bool bFind;
        {
            for (i = 0; i < plstUnitInfo.Count; ++i)
            {
                bFind = false;
                for (j = 0; j < plstPrv.Count; ++j)
                {
                    if (plstUnitInfo[i] == plstPrv[j])
                        bFind = true;
                }
                if (bFind == false)
                    return true;
            }
        }
        return false;
    }

    // 스킬 슬롯 쿨타임
    // 예약 쿨타임일 때 Key 변경, Drag & Reserve 가능
    public void UpdateSkillSlot()
    {
        // Per-frame card logic, run from Update in this order: global cooldown fraction, then at
        // most one queued cast, then each card's hit flash, death, cooldown, HP and ready or
        // reserved effects, then drag targeting and time-scale easing.
        int i = 0;
        float fCool = 0.0f;
        float fWatchingCool = 0.0f;

        ESKILLUSEWARNING eWarning = ESKILLUSEWARNING.E_USE;
        
        // fWatchingCool is 1 minus the global cooldown, so the fill below shows the global value
        // itself while it is between 0 and 1. Example: 0.3 shows a fill of 0.3. A value of 1 or
        // more shows 0.
        float fGlobalTime = m_pGScene.GetGlobalCoolTime();
        if (fGlobalTime > 0.0f)
        {
            fWatchingCool = (1.0f - fGlobalTime) / 1.0f;
        }

        //! 예약 스킬이 있는지 조사를 한후 없는 경우 예약했던 스킬을 발동
        bool bIsCheckReserveSummonerSKill = false;
        int nReserveSummonerUnitIndex = -1;
        // Queued casts wait while any live unit still has an active reserved summon skill.
        for (i = 0; i < m_iNowSlotCount; ++i)
        {
            if (m_pSkillUIs[i].pCardUnit == null || m_pSkillUIs[i].pCardUnit.m_pUnitInfo == null || m_pSkillUIs[i].pCardUnit.m_pUnitInfo.m_iUnitState == 5)
            {
                continue;
            }

            // 예약 스킬인 경우
            if (m_pSkillUIs[i].pCardUnit.m_pUnitInfo.m_ReserveInfos[ReserveInfo.RESERVESUMMONSKILL].bActive)
            {
                bIsCheckReserveSummonerSKill = true;
            }
        }

        // Otherwise the first queued entry with a valid unit is sent to the battle manager, one
        // per frame. It is removed after the loop so the list is not changed while being read.
        if (!bIsCheckReserveSummonerSKill)
        {
            int iIndex = 0;
            for (i = 0; i < m_lstReserveSkillData.Count; ++i)
            {
                iIndex = m_lstReserveSkillData[i].iCount;
                if (m_pBattleMgr != null && m_pSkillUIs[iIndex].pCardUnit != null && m_pSkillUIs[iIndex].pCardUnit.m_pUnitInfo != null)
                {
                    m_pBattleMgr.UseSummonerSkill(m_pSkillUIs[iIndex].pCardUnit.m_pUnitInfo.m_iUID, m_lstReserveSkillData[i].pInfo);
                    nReserveSummonerUnitIndex = i;
                    break;
                }
            }
        }

        if (nReserveSummonerUnitIndex >= 0)
        {
            m_lstReserveSkillData.RemoveAt(nReserveSummonerUnitIndex);
        }

        for (i = 0; i < m_iNowSlotCount; ++i)
        {
            if (m_pSkillUIs[i].pCard == null)
            {
                continue;
            }

            // Hit flash: white for fHITTIME after a hit, then fading out linearly over
            // fHITFADETIME, then hidden. The timer is reset to 0 so PlayUIDmg can flash again.
            if (m_pSkillUIs[i].fHitBeginTime > 0f && m_pSkillUIs[i].pHitSprite != null)
            {
                if (Time.realtimeSinceStartup - m_pSkillUIs[i].fHitBeginTime < GameSkillUI.fHITTIME)
                {
                    m_pSkillUIs[i].pHitSprite.color = Color.white;
                }
                else
                {
                    float fFadeTime = Time.realtimeSinceStartup - m_pSkillUIs[i].fHitBeginTime - GameSkillUI.fHITTIME;
                    if (fFadeTime > GameSkillUI.fHITFADETIME)
                    {
                        m_pSkillUIs[i].pHitSprite.gameObject.SetActive(false);
                        m_pSkillUIs[i].fHitBeginTime = 0f;
                    }
                    else
                    {
                        m_pSkillUIs[i].pHitSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f - (fFadeTime / GameSkillUI.fHITFADETIME));
                    }
                }
            }

            if (m_pSkillUIs[i].pCardUnit != null)
            {
                if (m_pSkillUIs[i].pCardUnit.IsDead())
                {
                    // Runs once per death: the positive fHPPercent guard is zeroed here. Player
                    // cards get the death image and a cleared cooldown; the friend card only loses
                    // its bars. Effects are removed.
                    if (m_pSkillUIs[i].fHPPercent > 0)
                    {
                        if (i != m_iFriendSlotIndex)
                        {
                            SetDeathImgEnable(m_pSkillUIs[i], true);

                            m_pSkillUIs[i].pCoolTimeIcon.fillAmount = 0.0f;
                        }
                        m_pSkillUIs[i].fHPPercent = 0;
                        m_pSkillUIs[i].pHPSprite.gameObject.SetActive(false);
                        m_pSkillUIs[i].pSkillCoolTimeSprtie.gameObject.SetActive(false);

                        ReleaseSkilSlotOnEff(i);
                    }
                }
                else
                {
                    float fSkillCool = m_pSkillUIs[i].pCardUnit.GetSummonerSkillCoolTimePercent();

                    // HP바 컨트롤
                    if (m_pSkillUIs[i].pCoolTimeIcon != null)
                    {
                        // Player cards show the global cooldown. The friend card fills with the
                        // fraction of its time used up: 30 s left of 60 gives 0.5.
                        if (i != m_iFriendSlotIndex)
                        {
                            if (fWatchingCool > 0)
                            {
                                fCool = 1.0f - fWatchingCool;
                                m_pSkillUIs[i].pCoolTimeIcon.fillAmount = fCool;
                            }
                            else
                            {
                                m_pSkillUIs[i].pCoolTimeIcon.fillAmount = 0.0f;
                            }
                        }
                        else
                        {
                            //친구유닛
                            fCool = 1.0f - (m_pSkillUIs[i].pCardUnit.m_pUnitInfo.m_fFriendPlayRemainTime / DataManager.Instance().m_pClientCofing.m_fFriendUnitRemainTime);
                            m_pSkillUIs[i].pCoolTimeIcon.fillAmount = fCool;
                        }
                    }

                    // The skill bar shows 1 - cooldown: a cooldown of 0.25 gives 0.75.
                    if (m_pSkillUIs[i].pSkillCoolTimeSprtie != null)
                    {
                        if (fSkillCool != 0)
                        {
                            SetProgress(false, m_pSkillUIs[i].pSkillCoolTimeSprtie, m_fCooltimeviewScaleX, m_fCooltimeviewScaleY, 1.0f - fSkillCool, true);
                        }
                        else
                        {
                            SetProgress(false, m_pSkillUIs[i].pSkillCoolTimeSprtie, m_fCooltimeviewScaleX, m_fCooltimeviewScaleY, 1.0f - fSkillCool, true);
                        }
                    }

                    // HP바
                    if (m_pSkillUIs[i].pHPSprite != null)
                    {
                        // HP fraction, clamped to 1. It is stored in fHPPercent so the death
                        // branch knows the card was alive.
                        long nHp = m_pSkillUIs[i].pCardUnit.GetHP();
                        long nMaxHp = m_pSkillUIs[i].pCardUnit.GetMaxHP();

                        double fPercent;
                        if (nMaxHp > 0)
                        {
                            fPercent = (float)(nHp) / nMaxHp;
                        }
                        else
                        {
                            fPercent = 0f;
                        }
                        
                        if (fPercent > 1)
                            fPercent = 1;

                        if (fPercent > 0)
                        {
                            SetProgress(false, m_pSkillUIs[i].pHPSprite, m_fHPviewScaleX, m_fHPviewScaleY, (float)fPercent, true);
                        }
                        else
                        {
                            SetProgress(false, m_pSkillUIs[i].pHPSprite, m_fHPviewScaleX, m_fHPviewScaleY, (float)fPercent, false);
                        }
                        m_pSkillUIs[i].fHPPercent = (float)fPercent;
                    }

                    // 스킬방의 사용 여부 아이콘
                    eWarning = IsUseSkill(i, false);

                    // A reserved card gets the reserved marker once. Any other unusable state
                    // removes the card's effects.
                    if (eWarning == ESKILLUSEWARNING.E_RESERVED)
                    {
                        // 예약 스킬 초기화
                        if (m_pSkillUIs[i].pReservedSkillFont == null)
                        {
                            m_pSkillUIs[i].pReservedSkillFont = UIManager.Instance().Create2DEffect("FxSkillReserved");
                            if (m_pSkillUIs[i].pReservedSkillFont != null)
                            {
                                // Card coordinates become effect offsets: x - 640 and -y - 360. A
                                // card at (640, -632) gives offsets (0, 272).
                                UIManager.Instance().SetUI2DEffectPos(m_pSkillUIs[i].pReservedSkillFont,
                                    new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX((int)m_pSkillUIs[i].pCard.gameObject.transform.localPosition.x - 640),
                                    m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-(int)m_pSkillUIs[i].pCard.gameObject.transform.localPosition.y - 360), 1.0f));
                                if (DataManager.Instance().IsRaidType(m_NowStageType) || m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
                                {
                                    UIManager.Instance().SetUI2DEffectScale(m_pSkillUIs[i].pReservedSkillFont, new Vector3(0.8245f, 0.8245f, 0.8245f));
                                }
                            }
                        }
                    }
                    else if (eWarning != ESKILLUSEWARNING.E_USE)
                    {
                        ReleaseSkilSlotOnEff(i);
                    }
                    else
                    {
                        // 사용가능 아이콘
                        bool bCheckBig = false;
                        if (DataManager.Instance().IsRaidType(this.m_NowStageType) || this.m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
                        {
                            bCheckBig = true;
                        }

                        // When the cooldown reaches 0 with no ready effect, the ready sound plays
                        // and the ready and active effects appear. When the cooldown starts again
                        // while the ready effect exists, that effect goes and the hit effect
                        // plays. pReadySkill being null is what tells the two changes apart.
                        if (fSkillCool == 0 && m_pSkillUIs[i].pReadySkill == null)
                        {
                            SoundManager.Instance().PlayEffect("skillready");
                            m_pSkillUIs[i].pReadySkill = UIManager.Instance().Create2DEffect("FxSkillActive2");
                            if (m_pSkillUIs[i].pReadySkill != null)
                            {
                                UIManager.Instance().SetUI2DEffectPos(m_pSkillUIs[i].pReadySkill,
                                    new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX((int)m_pSkillUIs[i].pCard.gameObject.transform.localPosition.x - 640),
                                    m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-(int)m_pSkillUIs[i].pCard.gameObject.transform.localPosition.y - 360), 1.0f));

                                if (bCheckBig)
                                {
                                    UIManager.Instance().SetUI2DEffectScale(m_pSkillUIs[i].pReadySkill, new Vector3(0.8245f, 0.8245f, 0.8245f));
                                }
                            }

                            m_pSkillUIs[i].pActiveSkill = UIManager.Instance().Create2DEffect("FxSkillActive1", false);
                            if (m_pSkillUIs[i].pActiveSkill != null)
                            {
                                UIManager.Instance().SetUI2DEffectPos(m_pSkillUIs[i].pActiveSkill,
                                    new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX((int)m_pSkillUIs[i].pCard.gameObject.transform.localPosition.x - 640),
                                    m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-(int)m_pSkillUIs[i].pCard.gameObject.transform.localPosition.y - 360), 1.0f));

                                if (bCheckBig)
                                {
                                    UIManager.Instance().SetUI2DEffectScale(m_pSkillUIs[i].pActiveSkill, new Vector3(0.8245f, 0.8245f, 0.8245f));
                                }
                            }
                        }
                        else if (fSkillCool > 0 && m_pSkillUIs[i].pReadySkill != null)
                        {
                            UIManager.Instance().Destroy2DEffect(m_pSkillUIs[i].pReadySkill);
                            m_pSkillUIs[i].pReadySkill = null;

                            UI2DEffect pFxSkillHit = UIManager.Instance().Create2DEffect("FxSkillActive3", false);
                            if (pFxSkillHit != null)
                            {
                                UIManager.Instance().SetUI2DEffectPos(pFxSkillHit,
                                    new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX((int)m_pSkillUIs[i].pCard.gameObject.transform.localPosition.x - 640),
                                    m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-(int)m_pSkillUIs[i].pCard.gameObject.transform.localPosition.y - 360), 1.0f));

                                if (bCheckBig)
                                {
                                    UIManager.Instance().SetUI2DEffectScale(pFxSkillHit, new Vector3(0.8245f, 0.8245f, 0.8245f));
                                }
                            }
                        }
                    }
                }
            }
        }

        // Drag targeting runs only for a pressed card, and not in raid, arena, world arena or
        // conquest raid.
        if (m_iSelCard >= 0 && DataManager.Instance().IsRaidType(this.m_NowStageType) == false &&
            (m_NowStageType != EPlaySlotType.EPlaySlotType_Arena && m_NowStageType != EPlaySlotType.EPlaySlotType_WorldArena) &&
            this.m_NowStageType != EPlaySlotType.EPlaySlotType_ConquestRaid)
        {
            // Slow time is the inverse of the configured drag time rate: 0.25 gives 4. A rate of 0
            // falls back to 10.
            float fDragEffTimeRate = DataManager.Instance().m_pClientCofing.m_fDragEff_TimeRate;
            float fDragEffSlowTime = 10.0f;
            if (fDragEffTimeRate != 0)
                fDragEffSlowTime = 1.0f / fDragEffTimeRate;

            // The drag starts on the first frame the pointer is no longer over the pressed card.
            // After that, m_bSelCardRelease keeps it on.
            if (m_bSelCardRelease || (!m_bSelCardRelease && UICamera.hoveredObject != m_pSkillUIs[m_iSelCard].pCard))
            {
                m_bSelCardRelease = true;
                // 이팩트 뿌려주기
                Vector2 vPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                Vector3 vLastPos = m_pGScene.ScreenToWorld(m_pMainCamera, vPos);
                if (vLastPos.z > 3.0f)
                    vLastPos.z = 3.0f;
                vLastPos.y = 0.0f;

                // 타겟이 잡히면 해당 이펙트 위치로 변경
				bool bSetDragTimeScaleDown = true;
				Vector3 vPos2;
				vPos2 = new Vector3();
				
				// A placed target lock replaces the pointer point and lets time speed back up.
				// Without one, time slows while aiming.
				if(GetSkillAreaImagePostion(out vPos2))
				{
					vLastPos = vPos2;
					bSetDragTimeScaleDown = false;
				}
				
                SkillData pData = m_pSkillUIs[m_iSelCard].pCardUnit.GetSummonerSkill();
                // A unit without a summoner skill cancels the drag.
                if (pData == null)
                {
                    ReleaseSkilSlotOnEff(m_iSelCard);
                    InitSkillAreaImagePostion();
					m_iSelCard = -1;
					m_bSelCardRelease = false;
                }
                else
                {
                    List<GameUnitInfo> plstFindUnitInfo = new List<GameUnitInfo>();
                    if (m_pBattleMgr != null)
                    {
                        // Collects the skill's targets within radius 20 of the aim point.
                        m_pBattleMgr.FindSkillInUnit(m_pSkillUIs[m_iSelCard].pCardUnit.m_pUnitInfo, null, vLastPos.x, vLastPos.z, 20.0f, pData, (int)TABLE.skill.target_type.E_TARGET, plstFindUnitInfo);
                    }

                    // MAIN_TEAM skills snap the aim to the first target found.
                    if (pData.byUseType == TABLE.skill.use_range.MAIN_TEAM)
                    {
                        if ( plstFindUnitInfo.Count > 0 )
                        {
                            if( plstFindUnitInfo[0].m_pControlGameUnit != null )
                            {
                                vLastPos = plstFindUnitInfo[0].m_pControlGameUnit.GetDraw().GetPosition();
                                vLastPos.y = 0.0f;
                            }
                        }
                    }
                    // A missing card or a dead unit ends the drag mid-frame. The time-scale step
                    // below is skipped this frame.
                    if (m_pSkillUIs[m_iSelCard].pCard == null || m_pSkillUIs[m_iSelCard].pCardUnit == null || m_pSkillUIs[m_iSelCard].pCardUnit.GetHP() <= 0)
                    {
                        InitSkillAreaImagePostion();
                        return;
                    }

                    // The effects are created once per drag. Direction types (3, RECT_MOVE, 9) get
                    // a ring and a plane. ALL gets a field-wide effect and a ring. Others get a
                    // range circle scaled by range / 50, with a range floor of 75 (range 150 gives
                    // 3, range 40 gives 1.5), plus an arrow and a ring.
                    if (m_pDragEffect_Default == null)
                    {
                        if (pData == null)
                        {
                            return;
                        }

                        if (pData.byUseType == 3 ||
                            pData.byUseType == TABLE.skill.use_range.RECT_MOVE ||
                            pData.byUseType == 9)
                        {
                            // DIRECTION
                            m_pDragEffect_Default = EffectManager.Instance().PlayEffect("SKILL_DIRECTION_RING", vLastPos);
                            m_pDragEffect_Plane = EffectManager.Instance().PlayEffect("SKILL_DIRECTION_PLANE", new Vector3(vLastPos.x, 0.03f, vLastPos.z));
                        }
                        else if (pData.byUseType == TABLE.skill.use_range.ALL)
                        {
                            m_pDragEffect_Default = EffectManager.Instance().PlayEffect("USE_ALLRANGE_SKILL", new Vector3(m_pGScene.m_pMainCamera.transform.localPosition.x, 0, 0));
                            m_pDragEffect_Order = EffectManager.Instance().PlayEffect("SKILL_DIRECTION_RING", vLastPos);
                        }
                        else
                        {
                            float fRange = pData.GetUseRange((int)TABLE.skill.target_type.E_TARGET); // 스킬 사용 범위
                            if (fRange <= 75f)
                            {
                                fRange = 75f;
                            }
                            if (pData.byUseType == TABLE.skill.use_range.ENEMY_STRONGEST_DEFENCE)
                            {
                                m_pDragEffect_Default = EffectManager.Instance().PlayEffect("USE_SURROUNDING_SKILL", vLastPos, 0, fRange / 50);
                            }
                            else if (m_NowStageType == EPlaySlotType.EPlaySlotType_Tutorial && TutorialUI.IsDragSkillMode())
                            {
                                m_pDragEffect_Default = EffectManager.Instance().PlayEffect("USE_SKILL_T", vLastPos);
                            }
                            else
                            {
                                m_pDragEffect_Default = EffectManager.Instance().PlayEffect("USE_SKILL", vLastPos, 0, fRange / 50);
                            }
                            m_pDragEffect_Line = EffectManager.Instance().PlayEffect("SKILL_DIRECTION_ARROW", vLastPos);
                            m_pDragEffect_Order = EffectManager.Instance().PlayEffect("SKILL_DIRECTION_RING", vLastPos);
                        }

                        // All ten target markers are created together. Unused ones are hidden
                        // below.
                        for (int nTargetidx = 0; nTargetidx < 10; ++nTargetidx)
                        {
                            m_pTagetEffect[nTargetidx] = EffectManager.Instance().PlayEffect("USE_TARGET_ARROW", vLastPos, 0, 1.5f);
                        }
                    }

                    // Each frame: the slow-time component is added once per effect, except in
                    // tutorial drag mode. Then each effect is moved for the skill type.
                    if (m_pDragEffect_Default != null && m_pDragEffect_Default.m_pEffectLink != null)
                    {
                        if (m_NowStageType != EPlaySlotType.EPlaySlotType_Tutorial || !TutorialUI.IsDragSkillMode())
                        {
                            Eff_Timescheduler tmp = m_pDragEffect_Default.m_pEffectLink.GetComponent<Eff_Timescheduler>();
                            if (tmp == null)
                            {
                                tmp = m_pDragEffect_Default.m_pEffectLink.AddComponent<Eff_Timescheduler>();
                                tmp.SetSlowTime(fDragEffSlowTime);
                            }
                        }
                        Vector3 vUnitPos = new Vector3(m_pSkillUIs[m_iSelCard].pCardUnit.GetPosition().x, 0.0f, m_pSkillUIs[m_iSelCard].pCardUnit.GetPosition().z);
                        // Direction types place the ring at the unit. The plane depends on the
                        // type: RECT_MOVE sits at camera x and follows the pointer's depth; type 9
                        // follows the pointer's x; others start at the unit and face the aim.
                        // iUseDistance / 100 is the stretch: 300 gives 3.
                        if( pData.byUseType == 3 ||
                            pData.byUseType == TABLE.skill.use_range.RECT_MOVE ||
                            pData.byUseType == 9 )
                        {
                            float fRange = pData.iUseDistance;
                            m_pDragEffect_Default.m_pEffectLink.transform.position = vUnitPos;
                            if (m_pDragEffect_Plane != null && m_pDragEffect_Plane.m_pEffectLink != null)
                            {
                                Eff_Timescheduler tmp = m_pDragEffect_Plane.m_pEffectLink.GetComponent<Eff_Timescheduler>();
                                if (tmp == null)
                                {
                                    tmp = m_pDragEffect_Plane.m_pEffectLink.AddComponent<Eff_Timescheduler>();
                                    tmp.SetSlowTime(fDragEffSlowTime);
                                }

                                if( pData.byUseType == TABLE.skill.use_range.RECT_MOVE )
                                {
                                    m_pDragEffect_Plane.m_pEffectLink.transform.localPosition = new Vector3(
                                        m_pGScene.m_pMainCamera.transform.localPosition.x,
                                        0.03f,
                                        vLastPos.z);
                                    m_pDragEffect_Plane.m_pEffectLink.transform.localScale = new Vector3(1.0f, 1.0f, fRange / 100);
                                }
                                else if (pData.byUseType == 9)
                                {
                                    m_pDragEffect_Plane.m_pEffectLink.transform.rotation = new Quaternion(0, 90.0f, 0.0f, 0);
                                    m_pDragEffect_Plane.m_pEffectLink.transform.localPosition = new Vector3(vLastPos.x, 0.03f, 0.2f);
                                    m_pDragEffect_Plane.m_pEffectLink.transform.localScale = new Vector3(fRange / 100, 1.0f, 1.0f);
                                }
                                else
                                {
                                    Vector3 vTemp = new Vector3(vUnitPos.x, 0.03f, vUnitPos.z);
                                    m_pDragEffect_Plane.m_pEffectLink.transform.position = vTemp;
                                    m_pDragEffect_Plane.m_pEffectLink.transform.LookAt(new Vector3(vLastPos.x, 0.03f, vLastPos.z));
                                    m_pDragEffect_Plane.m_pEffectLink.transform.localScale = new Vector3(1.0f, 1.0f, fRange / 100);
                                }
                            }
                        }
                        else if (pData.byUseType == TABLE.skill.use_range.ALL)
                        {
                            // ALL covers the field with a fixed 15 x 8.5 scale centred on the
                            // camera's x.
                            m_pDragEffect_Default.m_pEffectLink.transform.localScale = new Vector3(15.0f, 1.0f, 8.5f);
                            m_pDragEffect_Default.m_pEffectLink.transform.localPosition = new Vector3(m_pGScene.m_pMainCamera.transform.localPosition.x, 0.0f, 0.2f);
                        }
                        else
                        {
                            if (pData.byUseType == TABLE.skill.use_range.FRONT)
                            {
                                // FRONT skills draw at the unit, not at the pointer.
                                vLastPos = vUnitPos;
                            }
                            m_pDragEffect_Default.m_pEffectLink.transform.localPosition = vLastPos;
                        }

                        if (m_pDragEffect_Order != null && m_pDragEffect_Order.m_pEffectLink != null)
                        {
                            if (m_NowStageType != EPlaySlotType.EPlaySlotType_Tutorial || !TutorialUI.IsDragSkillMode())
                            {
                                Eff_Timescheduler tmp = m_pDragEffect_Order.m_pEffectLink.GetComponent<Eff_Timescheduler>();
                                if (tmp == null)
                                {
                                    tmp = m_pDragEffect_Order.m_pEffectLink.AddComponent<Eff_Timescheduler>();
                                    tmp.SetSlowTime(fDragEffSlowTime);
                                }
                            }

                            // The order ring stays at the casting unit.
                            m_pDragEffect_Order.m_pEffectLink.transform.position = vUnitPos;
                        }

                        if (m_pDragEffect_Line != null && m_pDragEffect_Line.m_pEffectLink != null)
                        {
                            if (m_NowStageType != EPlaySlotType.EPlaySlotType_Tutorial || !TutorialUI.IsDragSkillMode())
                            {
                                Eff_Timescheduler tmp = m_pDragEffect_Line.m_pEffectLink.GetComponent<Eff_Timescheduler>();
                                if (tmp == null)
                                {
                                    tmp = m_pDragEffect_Line.m_pEffectLink.AddComponent<Eff_Timescheduler>();
                                    tmp.SetSlowTime(fDragEffSlowTime);
                                }
                            }

                            // The arrow stretches from the unit to the aim, and its texture tiles
                            // twice per unit of length to keep the pattern density. Distance 4
                            // gives z scale 4 and tiling 8.
                            float fScale = Vector3.Distance(vUnitPos, vLastPos);
                            m_pDragEffect_Line.m_pEffectLink.transform.localScale = new Vector3(1.5f, 1.0f, fScale);
                            m_pDragEffect_Line.m_pEffectLink.transform.position = vUnitPos;
                            m_pDragEffect_Line.m_pEffectLink.transform.LookAt(vLastPos);

                            Transform[] trans = m_pDragEffect_Line.m_pEffectLink.GetComponentsInChildren<Transform>(true);
                            GameObject pObj = null;
                            for (int j = 0; j < trans.Length; ++j)
                            {
                                if (trans[j].name == "Skill_Direction_Arrow")
                                {
                                    pObj = trans[j].gameObject;
                                }
                            }


                            if (pObj != null)
                            {
                                Renderer pRenderer = pObj.GetComponent<Renderer>();
                                if (pRenderer.sharedMaterials != null && pRenderer.sharedMaterials.Length > 0)
                                {
                                    pRenderer.sharedMaterials[0].mainTextureScale = new Vector2(fScale * 2.0f, 1.0f);
                                }
                            }
                        }

                        // The first ten targets found get a marker 0.1 above their top bone and
                        // are marked with SelSkillUnit. The remaining markers are hidden.
                        for (int nTargetidx = 0; nTargetidx < 10; ++nTargetidx)
                        {
                            if (nTargetidx < plstFindUnitInfo.Count)
                            {
                                if (m_pTagetEffect[nTargetidx] != null && m_pTagetEffect[nTargetidx].m_pEffectLink != null)
                                {
                                    Transform trans = plstFindUnitInfo[nTargetidx].m_pControlGameUnit.GetDraw().FindAttachBone(BoneType.TopBone);
                                    m_pTagetEffect[nTargetidx].m_pEffectLink.SetActive(true);

                                    m_pTagetEffect[nTargetidx].m_pEffectLink.transform.position = new Vector3(trans.position.x, trans.position.y + 0.1f, trans.position.z);

                                    plstFindUnitInfo[nTargetidx].m_pControlGameUnit.SelSkillUnit();
                                }
                                else
                                {
                                    m_pTagetEffect[nTargetidx].m_pEffectLink.SetActive(false);
                                }
                            }
                            else
                            {
                                m_pTagetEffect[nTargetidx].m_pEffectLink.SetActive(false);
                            }
                        }
                    }
                    
                    // Plays the target sound when the set of targets changes.
                    if (IsSummonerSkillTagetSoundCheck(plstFindUnitInfo))
                    {
                        SoundManager.Instance().PlayEffect("DRAG_TARGET");
                    }
                }

                // Time eases at (game speed - drag rate) per 0.3 s of real time. Example: speed 1
                // and rate 0.25 move 0.75 per 0.3 s, about 0.04 per 16 ms frame. With a lock
                // placed it speeds up to game speed and marks NORMAL.
                if (!bSetDragTimeScaleDown)
                {
                    //시간 느리게 하기 드래그시
                    if (Time.timeScale < m_pGScene.m_GameSpeed)
                    {
                        if (Time.timeScale + ((m_pGScene.m_GameSpeed - fDragEffTimeRate) * (Time.unscaledDeltaTime / 0.3f)) <= m_pGScene.m_GameSpeed)
                        {
                            Time.timeScale += (m_pGScene.m_GameSpeed - fDragEffTimeRate) * (Time.unscaledDeltaTime / 0.300f);
                            if (Time.timeScale >= m_pGScene.m_GameSpeed)
                            {
                                Time.timeScale = m_pGScene.m_GameSpeed;

                                m_eDragEff_GameSpeed = EDRAGEFF_GAMESPEED.GAMESPEED_NORMAL;
                            }
                        }
                    }
                }
                else
                {
                    // Without a lock, time slows down to the drag rate, unless a summoner skill is
                    // in use. Marking DOWN lets the later branch restore the speed.
                    if (m_pGScene.m_bIsSummonerSkillUse == false)
                    {
                        // 시간 빠르게 하기 드래그시
                        m_eDragEff_GameSpeed = EDRAGEFF_GAMESPEED.GAMESPEED_DOWN;
                        if (Time.timeScale - ((m_pGScene.m_GameSpeed - fDragEffTimeRate) * (Time.unscaledDeltaTime / 0.300f)) >= fDragEffTimeRate)
                        {
                            Time.timeScale -= (m_pGScene.m_GameSpeed - fDragEffTimeRate) * (Time.unscaledDeltaTime / 0.300f);
                            if (Time.timeScale < fDragEffTimeRate)
                            {
                                Time.timeScale = fDragEffTimeRate;
                            }
                        }
                    }
                }
            }
        }
        else if (!m_bTutorialStop && m_eDragEff_GameSpeed == EDRAGEFF_GAMESPEED.GAMESPEED_DOWN)
        {
            if (Time.timeScale < m_pGScene.m_GameSpeed)
            {
                float fDragEffTimeRate = DataManager.Instance().m_pClientCofing.m_fDragEff_TimeRate;
                if (Time.timeScale + ((m_pGScene.m_GameSpeed - fDragEffTimeRate) * (Time.unscaledDeltaTime / 0.3f)) <= m_pGScene.m_GameSpeed)
                {
                    Time.timeScale += (m_pGScene.m_GameSpeed - fDragEffTimeRate) * (Time.unscaledDeltaTime / 0.300f);
                    if (Time.timeScale >= m_pGScene.m_GameSpeed)
                    {
                        Time.timeScale = m_pGScene.m_GameSpeed;

                        m_eDragEff_GameSpeed = EDRAGEFF_GAMESPEED.GAMESPEED_NORMAL;
                    }
                }
            }
            else
            {
                m_eDragEff_GameSpeed = EDRAGEFF_GAMESPEED.GAMESPEED_NORMAL;
            }
        }
    }

    /// <summary>
    /// Consumes pending chat text through ref: shows it, clears the shared ChatUI field and
    /// timestamps it. The label hides again after ChatUI.m_fMaxChatTime real seconds with no new
    /// text.
    /// </summary>
    public void ChatUpdate(UILabel pLabel, UnityEngine.GameObject pSprite, ref string pText, ref float fShowTime)
    {
        if (pLabel != null)
        {
            if (!string.IsNullOrEmpty(pText))
            {
                fShowTime = Time.realtimeSinceStartup;
                pLabel.text = pText;
                pText = string.Empty;
                pLabel.gameObject.SetActive(true);

                if (pSprite != null)
                    pSprite.SetActive(true);
            }
            else if (pLabel.gameObject.activeSelf && Time.realtimeSinceStartup - fShowTime > ChatUI.m_fMaxChatTime)
            {
                pLabel.gameObject.SetActive(false);
                if (pSprite != null)
                    pSprite.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Per-frame HUD work. Damage popups animate even after CloseGameUI; everything else stops once
    /// m_bCloseUI is set.
    /// </summary>
    public override bool Update()
    {
        int i = 0;
        int j = 0;

        if (LstHPDmgEffect.Count > 0)
        {
            List<GameDmgEffectNode> lstDmgEffect = null;
            GameDmgEffectNode pUseEnd = null;
            int nRemoveList = -1;


            // Each group is walked newest to oldest. CalcDmgPos gets the next older node, so a new
            // number pushes older ones upward. The push accumulates along the chain through its
            // return value.
            for (i = 0; i < LstHPDmgEffect.Count; ++i)
            {
                lstDmgEffect = LstHPDmgEffect[i].lst;
                float fPrevRemainTime = 0f;
                for (j = (lstDmgEffect.Count - 1); j > 0; --j)
                {
                    // Pos 및 Time Info
                    fPrevRemainTime = CalcDmgPos(lstDmgEffect[j], lstDmgEffect[j - 1], fPrevRemainTime);

                    // remove check List
                    if (lstDmgEffect[j].bUse == false)
                    {
                        pUseEnd = lstDmgEffect[j];
                    }
                }

                if (lstDmgEffect.Count > 0)
                {
                    fPrevRemainTime = CalcDmgPos(lstDmgEffect[0], null, fPrevRemainTime);

                    if (lstDmgEffect[0].bUse == false)
                    {
                        pUseEnd = lstDmgEffect[0];
                    }
                }

                // Remove
                if (pUseEnd != null)
                {
                    pUseEnd.Remove();
                    lstDmgEffect.Remove(pUseEnd);
                }

                if (lstDmgEffect.Count <= 0)
                {
                    nRemoveList = i;
                }
            }

            if (nRemoveList >= 0)
            {
                LstHPDmgEffect.RemoveAt(nRemoveList);
            }
        }

        // 게임UI창이 닫힌 상태에서는 새로운 동작을 배제함
        if (m_bCloseUI)
        {
            return true;
        }

        // Order per frame: cards and drag, chat, notice, bubble, timer, warning timeout, mode
        // bars, dungeon message.
        UpdateSkillSlot();

        ChatUpdate(m_ChatLabel, m_ChatSprite, ref ChatUI.m_strNewChat, ref m_fShowChatTime);
        ChatUpdate(m_GuildChatLabel, m_GuildChatSprite, ref ChatUI.m_strNewGuildChat, ref m_fShowGuildChatTime);

        if (m_NoticeLabel != null)
        {
            // Same consume-and-timeout scheme as ChatUpdate, for the notice line.
            if (!string.IsNullOrEmpty(ChatUI.m_strNewNotice))
            {
                m_fShowNoticeTime = Time.realtimeSinceStartup;
                m_NoticeLabel.text = ChatUI.m_strNewNotice;
                ChatUI.m_strNewNotice = string.Empty;
                m_NoticeLabel.gameObject.SetActive(true);
            }
            else if (m_NoticeLabel.gameObject.activeSelf && Time.realtimeSinceStartup - m_fShowNoticeTime > ChatUI.m_fMaxNoticeTime)
            {
                m_NoticeLabel.gameObject.SetActive(false);
            }
        }

        UpdataWordBox();

        // Remaining time as mm:ss from the battle manager, truncated, with negatives shown as 0.
        // 125.7 s shows "02:05".
        if (m_TimeLabel != null)
        {
            int nTime = 0;
            if (m_pBattleMgr != null)
            {
                nTime = (int)m_pBattleMgr.m_fGameEndTime;
            }
            if (nTime < 0)
            {
                nTime = 0;
            }

            int nMin = nTime / 60;
            int nSec = nTime % 60;

            m_TimeLabel.text = String.Format("{0:00}", nMin) + ":" + String.Format("{0:00}", nSec);
        }

        // The skill warning disappears 0.8 real seconds after it was shown.
        if (m_fShowSkillUseFailTime > 0f && Time.realtimeSinceStartup - m_fShowSkillUseFailTime > 0.8f)
        {
            m_pShowSkillUseWarning.gameObject.SetActive(false);
            m_fShowSkillUseFailTime = 0f;
        }

        // Arena and guild war update both team bars; raid types update the boss UI; conquest
        // updates the enemy team bar.
        if (m_NowStageType == EPlaySlotType.EPlaySlotType_Arena || m_NowStageType == EPlaySlotType.EPlaySlotType_WorldArena || DataManager.Instance().IsGuildWarType(m_NowStageType))
        {
            if (m_pBattleMgr != null && m_pBattleMgr.m_pTeams != null)
            {
                for (i = 0; i < m_pBattleMgr.m_pTeams.Count; ++i)
                {
                    SetArenaHPBar(m_pBattleMgr.m_pTeams[i]);
                }
            }
        }
        else if (DataManager.Instance().IsRaidType(m_NowStageType) || m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
        {
            UpdateRaidUI();
        }
        else if (m_NowStageType == EPlaySlotType.EPlaySlotType_Conquest)
        {
            UpdateConquestUI();
        }

		// 던전 메시지 출력
		if (m_DungeonImmuneUI != null)
			UpdateDungeonImmuneUI();

		return true;
	}

	/// <summary>
	/// Updates the conquest bar for each team. SetConquestHpBar skips team 1.
	/// </summary>
	public void UpdateConquestUI()
    {
        if (m_pBattleMgr != null && m_pBattleMgr.m_pTeams != null)
        {
            for (int i = 0; i < m_pBattleMgr.m_pTeams.Count; ++i)
            {
                SetConquestHpBar(m_pBattleMgr.m_pTeams[i]);
            }
        }
    }

    /// <summary>
    /// Raid per-frame UI: the rage gauge, the fading info label and the score digits.
    /// </summary>
    public void UpdateRaidUI()
    {
        if (m_pBattleMgr == null)
            return;

        GameBattleManager battleMgr = this.m_pBattleMgr;

        // 레이드 보스의 다음 발동 신 패시브 스킬 업데이트
		if (this.m_pRaidPassiveSprite != null)
		{
			// The rage gauge is hidden at 0; otherwise it is 182 × the next passive's charge wide.
			if (battleMgr.m_fNextRaidPassiveSkillPercent == 0)
			{   // 준비된 신 패시브가 없으면 게이지바를 꺼줌
                this.m_pRaidPassiveSprite.gameObject.SetActive(false);
			}
			else
			{   // 게이지바 출력
				if (m_pRaidPassiveSprite.gameObject.activeSelf == false)
				{
					m_pRaidPassiveSprite.gameObject.SetActive(true);
				}
				this.m_pRaidPassiveSprite.transform.localScale = new Vector3(182f * battleMgr.m_fNextRaidPassiveSkillPercent, 32f, 1f);
			}
		}

        // The info timers count down in scaled time: first the hold, then the fade. When the fade
        // ends, the label is hidden and the backing is set active.
        if (this.m_fRaidInfoRemainTime > 0f)
        {
            m_fRaidInfoRemainTime -= Time.deltaTime;
        }

        if (this.m_fRaidInfoRemainTime <= 0f && this.m_fRaidInfoFaidTime > 0f)
        {
            m_fRaidInfoFaidTime -= Time.deltaTime;
            if (this.m_fRaidInfoFaidTime <= 0f)
            {
                this.m_pRaidInfoLabel.gameObject.SetActive(false);
                this.m_pRaidBossRageInfoBack.gameObject.SetActive(true);
            }
            else
            {
                this.m_pRaidInfoLabel.color = new Color(1.0f, 1.0f, 1.0f, (m_fRaidInfoFaidTime / fRaidFaidTime));
                this.m_pRaidBossRageInfoBack.color = new Color(1.0f, 1.0f, 1.0f, (m_fRaidInfoFaidTime / fRaidFaidTime));
            }
        }

		// 보스 체력 스코어 숫자 업데이트
        int iDMGRaid = -battleMgr.m_pTeams[1].m_iTotalDmg;
        if (iDMGRaid >= 1000)
        {
            if (!m_pRaidNumComma[0].gameObject.activeSelf)
            {
                m_pRaidNumComma[0].gameObject.SetActive(true);
            }
        }
        if (iDMGRaid >= 1000000)
        {
            if (!m_pRaidNumComma[1].gameObject.activeSelf)
            {
                m_pRaidNumComma[1].gameObject.SetActive(true);
            }
        }
        int i = 0;
        // Digit i is (score / 10^i) % 10, drawn while 10^i fits into the score, up to nine digits.
        // 12345 shows 5, 4, 3, 2, 1 in sprites 0 to 4.
        for (i = 0; i < 9; ++i)
        {
            int f = (int)(Math.Pow(10, i));
            if (iDMGRaid >= f)
            {
                int n = (iDMGRaid / f) % 10;
                if (!m_pRaidNumSprite[i].gameObject.activeSelf)
                {
                    m_pRaidNumSprite[i].gameObject.SetActive(true);
                }
                m_pRaidNumSprite[i].spriteName = "RaidScoreNum_" + n;
                m_pRaidNumSprite[i].MakePixelPerfect();
            }
            else
            {
                break;
            }
        }

    }
    /// <summary>
    /// Shows a newly charged boss passive. It sets the name label and restarts the 3 s hold and 0.5
    /// s fade. The text depends on abnormal type 21 or 22, on this skill or its linked skill; any
    /// other type gets the third info text and no display text. Conquest raid always uses the
    /// fourth info text.
    /// </summary>
    public void PlayRaidPassiveEnable(SkillData pRaidPassiveSkill)
    {
        if (this.m_pRaidPassiveLabel != null)
        {
            this.m_pRaidPassiveLabel.text = pRaidPassiveSkill.pSkillName;
        }
        this.m_fRaidInfoRemainTime = fRaidInfoRemainTime;
        this.m_fRaidInfoFaidTime = fRaidFaidTime;

		string infoMsg = string.Empty;
        string displayMsg = string.Empty;
		SkillData pData = DataManager.Instance().GetSkillData(pRaidPassiveSkill.iLinkSkillTID);
		if (pRaidPassiveSkill.byAbnormalType == 21 || pData != null && pData.byAbnormalType == 21)
		{
            infoMsg =  DataManager.Instance().GetGameText("RAID_RAGE_INFO_001");
            displayMsg = DataManager.Instance().GetGameText("RAID_RAGE_001");
        }
        else if (pRaidPassiveSkill.byAbnormalType == 22 || pData != null && pData.byAbnormalType == 22)
		{
            infoMsg = DataManager.Instance().GetGameText("RAID_RAGE_INFO_002");
            displayMsg = DataManager.Instance().GetGameText("RAID_RAGE_002");
        }
        else
		{
			infoMsg = DataManager.Instance().GetGameText("RAID_RAGE_INFO_003");
		}
        if (m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
        {
            infoMsg = DataManager.Instance().GetGameText("RAID_RAGE_INFO_004");
        }

		if (this.m_pRaidInfoLabel != null)
		{
			// An empty info text hides the label and its backing. Otherwise both reset to opaque
			// white so the new fade starts fully visible.
			if (string.IsNullOrEmpty(infoMsg))
			{
				this.m_pRaidInfoLabel.gameObject.SetActive(false);
				this.m_pRaidBossRageInfoBack.gameObject.SetActive(false);
			}
			else
			{	// 꺼져있다가 새로 켜주는 것이므로 Active On / 새 이펙트의 처음 Color값인 완전 불투명으로 초기화 
				this.m_pRaidInfoLabel.gameObject.SetActive(true);
                this.m_pRaidInfoLabel.color = UnityEngine.Color.white;
				this.m_pRaidInfoLabel.text = infoMsg;
				this.m_pRaidBossRageInfoBack.gameObject.SetActive(true);
				this.m_pRaidBossRageInfoBack.color = UnityEngine.Color.white;
			}
		}

		// No display text hides the ability label and sprite; otherwise both are shown.
		if (string.IsNullOrEmpty(displayMsg))
		{
			if(m_pRaidPassiveDisplayLabel != null)
            {
				this.m_pRaidPassiveDisplayLabel.gameObject.SetActive(false);
            }

			if (this.m_pRaidPassiveDisplaySprite != null)
			{
				this.m_pRaidPassiveDisplaySprite.gameObject.SetActive(false);
			}
		}
		else
		{
			if (this.m_pRaidPassiveDisplayLabel != null)
			{
				this.m_pRaidPassiveDisplayLabel.gameObject.SetActive(true);
				this.m_pRaidPassiveDisplayLabel.text = displayMsg;
			}

			if (this.m_pRaidPassiveDisplaySprite != null)
			{
				this.m_pRaidPassiveDisplaySprite.gameObject.SetActive(true);
			}
		}
    }
    public void SetConquestHpBar(GameTeamInfo pTeam)
    {
        // Team 1 is skipped; the bar shows the other team's HP.
        if (pTeam.m_iTeamID == 1)
        {
            return;
        }
        // Adds 0.0049 before truncating, so values just under a whole percent round up: 0.4251
        // gives 43. Any HP above 0.000001 shows at least 1 %. The bar is 610 x 37 at full.
        int i = (int)((pTeam.m_fTeamHPPer + 0.0049f) * 100.0f);
        if (i == 0)
        {
            if (pTeam.m_fTeamHPPer > 0.000001f)
            {
                i = 1;
            }
        }
        if (m_pConquestHPLabel != null)
        {
            m_pConquestHPLabel.text = string.Format("{0}%", i);
        }
        SetProgress(false, m_pConquestHPSprite, 610.0f, 37.0f, (i / 100.0f), true, 0.008f);
    }

    /// <summary>
    /// Team 1 fills the player's bar and every other team fills the enemy bar. Full size is 374 x
    /// 22.
    /// </summary>
    public void SetArenaHPBar(GameTeamInfo pTeam)
    {
        UISprite pSprite;
        if (pTeam.m_iTeamID == 1)
        {
            pSprite = m_pArenaPanel.pArenaMyHp;
        }
        else
        {
            pSprite = m_pArenaPanel.pArenaEnemyHp;
        }

        if (pSprite != null)
        {
            SetProgress(false, pSprite, 374.0f, 22.0f, pTeam.m_fTeamHPPer, true, 0.008f);
        }
    }

    /// <summary>
    /// Shows or hides the card's Death overlay, and does the opposite for its HP and skill bars.
    /// </summary>
    public void SetDeathImgEnable(GameSkillUI pSkillUI, bool bEnable)
    {
        if (pSkillUI == null || pSkillUI.pCard == null)
        {
            return;
        }

        int i = 0;
        Transform[] Trans = pSkillUI.pCard.gameObject.GetComponentsInChildren<Transform>(true);

        for (i = 0; i < Trans.Length; ++i)
        {
            if (Trans[i].name == "Death")
            {
                Trans[i].gameObject.SetActive(bEnable);
                break;
            }
        }

        if (bEnable)
            bEnable = false;
        else
            bEnable = true;

        if (pSkillUI.pHPSprite != null)
            pSkillUI.pHPSprite.gameObject.SetActive(bEnable);
        if (pSkillUI.pSkillCoolTimeSprtie != null)
            pSkillUI.pSkillCoolTimeSprtie.gameObject.SetActive(bEnable);
    }

    /// <summary>
    /// One frame of a damage popup's animation. Each table row has four values: duration, rise,
    /// scale, alpha. The table ends with -1. Normal and miss popups: 0.1 s pop to scale 1.2 rising
    /// 20, 0.25 s hold, 0.25 s rise 75 while fading, 0.6 s in all. Criticals: 0.11 s scale 0.2 to
    /// 2, 0.07 s to 1.2, 0.35 s hold, 0.1 s to 0.8, 0.2 s rise 80 and fade.
    /// </summary>
    public float CalcDmgPos(GameDmgEffectNode pDmgE, GameDmgEffectNode pPrvDmgE, float fAddY)
    {
        if (pDmgE == null || pDmgE.bUse == false)
        {
            return fAddY;
        }

        pDmgE.fTime = pDmgE.fTime + Time.deltaTime;
        pDmgE.fRemainTime = pDmgE.fRemainTime + Time.deltaTime;

        UISprite pDumb = null;
        Vector3 vPos = pDmgE.pDmgObj_Num.transform.position;
        Vector3 vPos2 = pDmgE.pDmgObj_Fx.transform.position;

        float modifyWidth = 1280f / Screen.width;
        float modifyHeight = 720f / Screen.height;
        float width = 0;
        float realWidth = 0f;
        float alpha = 1f;
        float fRemainTime = 0.0f;
        float fMaxTime = pDmgE.fTime + 10f;
        int nMaxState = 0;
        int nState = pDmgE.nState;

        float[] fDropLoad = new float[17]
        {
            0.0f, 0.0f, 0.0f, 0.0f,
            0.100f, 20.0f, 1.2f, 1.0f,
            0.25f, 0.0f, 1.2f, 1.0f,
            0.25f, 75.0f, 1.2f, 0.0f
            ,-1
        };

        float[] fOriData = new float[25]
        {
            0.0f, 0.0f, 0.2f, 0.0f,
            0.110f , 0.0f,2.0f, 1.0f,
            0.07f, 0.0f, 1.2f, 1.0f,
            0.350f, 0.0f, 1.2f, 1.0f,
            0.100f, 0.0f, 0.8f, 1.0f,
            0.200f, 80.0f, 0.8f, 0.0f
            ,-1
        };

        float[] fData = fDropLoad;

        if (pDmgE.nDmgType == 2) //Is Crit
        {
            pDumb = pDmgE.pCriticalSprite;
            fMaxTime = pDmgE.fTime;
            fData = fOriData;
        }
        else if (pDmgE.nDmgType == 1) //Miss
        {
            pDumb = pDmgE.pMissSprite;
        }

        // Height already gained from the finished states: the sum of their rise values.
        float baseHeight = 0.0f;
        for (int i = 0; i < nState; ++i)
        {
            baseHeight += fData[i * 4 + 1];
        }

        int Width = 0;
        int Height = 0;

        Vector3 vBasePos = pDmgE.vStartPos;


        // 방금 셋팅됨
        if (nState == 0)
        {
            vBasePos = m_pMainCamera.WorldToScreenPoint(pDmgE.vStartPos);
            pDmgE.vStartPos = vBasePos;
            Width = (int)((vBasePos.x) * modifyWidth);
            Height = (int)(-(Screen.height - vBasePos.y) * modifyHeight + baseHeight);

            pDmgE.pDmgObj_Num.transform.localScale = new Vector3(1, 1, 1);
            pDmgE.pDmgObj_Fx.transform.localScale = new Vector3(1, 1, 1);
            // 스테이트 한번 체크
            pDmgE.nState = pDmgE.nState + 1;
            pDmgE.fTime = 0.0f;
            realWidth = 0.0f;

            if (pDmgE.nDmg >= 0)
            {
                SetDmgNumber(pDmgE, false, pDmgE.nDmg, pDmgE.bEnemy);
            }
            else
            {
                SetDmgNumber(pDmgE, true, -pDmgE.nDmg, pDmgE.bEnemy);
            }

            if (pDmgE.nDmgType == 1)
            {
                if (pDmgE.pCriticalSprite != null)
                {
                    pDmgE.pCriticalSprite.gameObject.SetActive(false);
                }

                if (pDmgE.pMissSprite != null)
                {
                    pDmgE.pMissSprite.gameObject.SetActive(true);
                }
            }
            else if (pDmgE.nDmgType == 2)
            {
                if (pDmgE.pCriticalSprite != null)
                {
                    pDmgE.pCriticalSprite.gameObject.SetActive(true);
                }

                if (pDmgE.pMissSprite != null)
                {
                    pDmgE.pMissSprite.gameObject.SetActive(false);
                }
            }
            else
            {
                if (pDmgE.pCriticalSprite != null)
                {
                    pDmgE.pCriticalSprite.gameObject.SetActive(false);
                }

                if (pDmgE.pMissSprite != null)
                {
                    pDmgE.pMissSprite.gameObject.SetActive(false);
                }
            }

            pDmgE.pDmgObj_Num.gameObject.SetActive(true);
            pDmgE.pDmgObj_Fx.gameObject.SetActive(true);
        }
        else
        {
            float fTime = fData[nState * 4 + 0];
            float fTarget = fData[nState * 4 + 1];
            float fOldScale = fData[(nState - 1) * 4 + 2];
            float fNewScale = fData[(nState * 4) + 2];
            float fOldAnion = fData[(nState - 1) * 4 + 3];
            float fNewAnion = fData[(nState * 4) + 3];


            // Progress through the current state. At 0.99 or more it snaps to 1 and the next state
            // starts. The variable named alpha holds the interpolated scale and width holds the
            // opacity, both taken from the previous and current rows.
            fRemainTime = pDmgE.fTime / fTime;

            // 보정 값
            if (fRemainTime >= 0.99f)
            {
                pDmgE.nState = pDmgE.nState + 1;
                pDmgE.fTime = 0.0f;
                fRemainTime = 1.0f;
            }

            alpha = fOldScale + (fNewScale - fOldScale) * fRemainTime;
            width = fOldAnion + (fNewAnion - fOldAnion) * fRemainTime;


            if (width > 1)
                width = 1;

            pDmgE.pDmgObj_Num.transform.localScale = new Vector3(alpha, alpha, alpha);

            // While the older and newer popups are both in their first states (older up to state
            // 2, or 3 if critical; newer state 1, or 2 if critical), the older one is pushed up by
            // 23, or 30 for a critical, spread over the state's duration. The push keeps
            // accumulating down the chain.
            if (pPrvDmgE != null)
            {
                int iPrvState = 2; //이전 MISS 또는 Critical을 위해 기본 2을 둠
                int iState = 1;

                if (pPrvDmgE.nDmgType == 2)
                {
                    iPrvState++;
                }


                if (pDmgE.nDmgType == 2)
                {
                    iState++;
                }

                // MISS or Criticl이 2state 동안은 1state size에 대한 체크를 하지 않도록 수정
                if (pPrvDmgE.nState > 0 && pPrvDmgE.nState <= iPrvState
                    && nState > 0 && nState <= iState)
                {
                    float fTotalTime = fTime / Time.deltaTime;  //전체 시간

                    float fDumbAdd = 23.0f;

                    if (pDmgE.nDmgType == 2)
                    {
                        fDumbAdd = 30.0f;
                    }

                    fAddY += fDumbAdd / fTotalTime; // 줄 포지션
                }

                pPrvDmgE.vStartPos.y += fAddY;
            }

            vBasePos = pDmgE.vStartPos;

            Width = (int)((vBasePos.x) * modifyWidth);
            Height = (int)(-(Screen.height - vBasePos.y) * modifyHeight + (baseHeight + fTarget * (fRemainTime)));

            // When the next row starts with -1, the popup is marked unused and Update removes it.
            if (fData[pDmgE.nState * 4] < 0)
            {
                pDmgE.bUse = false;
                fRemainTime = 1.0f;
                pDmgE.nState = 0;
                pDmgE.fTime = 0.0f;
            }
        }

        for (int i = 0; i < 10; ++i)
        {
            if (pDmgE.pDmgSprites[i] == null)
            {
                continue;
            }

            pDmgE.pDmgSprites[i].color = new Color(1.0f, 1.0f, 1.0f, width);
        }

        if (pDumb != null)
        {
            pDumb.color = new Color(1.0f, 1.0f, 1.0f, width);
        }

        // The fx object sits 10 units right of the number. Depth grows with elapsed time; normal
        // popups add 10 more than criticals.
        pDmgE.pDmgObj_Num.transform.localPosition = new Vector3(Width, Height, vBasePos.z + fMaxTime);
        pDmgE.pDmgObj_Fx.transform.localPosition = new Vector3(Width + 10, Height, vBasePos.z + fMaxTime);

        return fAddY;
    }

    /// <summary>
    /// Binds the spawned friend unit to the friend slot and button. Icon ID is character icon × 10
    /// + display ID: icon 12 with display 3 gives "unit/icon_0123". A friend slot must exist.
    /// </summary>
    public void AddFriendUI(GameUnit pUnit)
    {
        if (pUnit == null)
        {
            return;
        }

        m_pSkillUIs[m_iFriendSlotIndex].pCard = m_FriendButton.gameObject;
        m_pSkillUIs[m_iFriendSlotIndex].pCardUnit = pUnit;
        SkillData pSkill = pUnit.GetSummonerSkill();
        int iIconID = pUnit.GetMyChDat().iIconID * 10 + pUnit.GetDraw().GetDisplayID();
        SetSkillUIInfo(m_pSkillUIs[m_iFriendSlotIndex],
                iIconID, pUnit.GetGrade(), pUnit.GetRare(), pSkill);
    }
    //내가 소유하고 있을 캐릭터 데이터!!
    public void AddFriendUI(DB_CHARACTER_DATA FriendSlot)
    {
        //캐릭터 ID 로 이미지 아이콘을  처리
        CharacterData Data = DataManager.Instance().GetCharacterData(FriendSlot.m_TID);
        // Friend card filled from saved character data before the unit spawns. pCardUnit stays
        // null, so UpdateSkillSlot skips its unit updates. The display ID defaults to 1 and a
        // costume's display ID replaces it: icon 12 with no costume gives 121.
        if (Data == null)
        {
            return;

        }
        m_pSkillUIs[m_iFriendSlotIndex].pCard = m_FriendButton.gameObject;
        m_pSkillUIs[m_iFriendSlotIndex].pCardUnit = null;
        int iChaID = 1;
        if (FriendSlot.m_CostumeTID != 0)
        {
            ItemCostumeData CosData = DataManager.Instance().GetItemCostumeData(FriendSlot.m_CostumeTID);
            if (CosData != null)
            {
                iChaID = CosData.iDisplayID;
            }

        }
        SetSkillUIInfo(m_pSkillUIs[m_iFriendSlotIndex],
                Data.iIconID * 10 + iChaID, FriendSlot.m_Grade, FriendSlot.m_Rare, null);
        //해당 유닛의 이미지 정보를 가지고옴 , 팀을 선택하는것이 아님
    }




    /// <summary>
    /// Fills the next card slot. Slot 0 uses the scene's CardButton1; later slots clone it at scale
    /// 0.8 under the name CardButtonN. A unit without a summoner skill is not counted.
    /// </summary>
    public void AddSkillUI(GameUnit pUnit)
    {
        if (pUnit == null)
        {
            return;
        }

        if (m_iUnitCount > 0)
        {
            m_pSkillUIs[m_iUnitCount].pCard = GameObject.Instantiate(m_pSkillUIs[0].pCard);
            m_pSkillUIs[m_iUnitCount].pCard.transform.parent = m_pSkillUIs[0].pCard.transform.parent;
            m_pSkillUIs[m_iUnitCount].pCard.transform.localPosition = new Vector3(0, 0, 0);
            m_pSkillUIs[m_iUnitCount].pCard.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            m_pSkillUIs[m_iUnitCount].pCard.name = "CardButton" + ((m_iUnitCount + 1).ToString());
        }

        SkillData pSkill = pUnit.GetSummonerSkill();
        if (pSkill == null)
        {
            return;
        }

        int i = 0;

        m_pSkillUIs[m_iUnitCount].pCardUnit = pUnit;

        // The count is raised after storing the unit, so m_iUnitCount - 1 is the new card's index
        // below.
        ++m_iUnitCount;

        float fStartPos = 640f;
        float fAddPos = 0.0f;
        if (DataManager.Instance().IsRaidType(m_NowStageType) || m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
        {
            fStartPos = 708f;
            fAddPos = 110f;
        }
        else
        {
            fStartPos = 640f;
            fAddPos = 118f;
        }

        // Raid: the first four cards stack down the left at x 56 in 124-unit steps, the rest down
        // the right at x 1227, all at scale 0.7.
        if (DataManager.Instance().IsRaidType(m_NowStageType))
        {
            if (m_iUnitCount < 5)
            {
                m_pSkillUIs[m_iUnitCount - 1].pCard.gameObject.transform.localPosition = new Vector3(56, -157 - 124 * (m_iUnitCount - 1), 0);
            }
            else
            {
                m_pSkillUIs[m_iUnitCount - 1].pCard.gameObject.transform.localPosition = new Vector3(1227, -157 - 124 * (m_iUnitCount - 5), 0);
            }
            m_pSkillUIs[m_iUnitCount - 1].pCard.gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
        else if (m_NowStageType == EPlaySlotType.EPlaySlotType_ConquestRaid)
        {
            // Conquest raid: the first three cards go on the left starting at y -224, the rest on
            // the right.
            if (m_iUnitCount < 4)
            {
                m_pSkillUIs[m_iUnitCount - 1].pCard.gameObject.transform.localPosition = new Vector3( 55, -224 - 124 * (m_iUnitCount - 1), 0);
            }
            else
            {
                m_pSkillUIs[m_iUnitCount - 1].pCard.gameObject.transform.localPosition = new Vector3(1226, -224 - 124 * (m_iUnitCount - 4), 0);
            }
            m_pSkillUIs[m_iUnitCount - 1].pCard.gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        }
        else
        {
            // Other modes re-centre the whole row around x 640 at y -632, 118 apart. Three cards
            // go to 522, 640, 758. Four go to 463, 581, 699, 817.
            if (m_iUnitCount % 2 == 0)
            {
                fStartPos = fStartPos - (((m_iUnitCount / 2) - 1) * fAddPos + (fAddPos / 2));
            }
            else
            {
                fStartPos = fStartPos - ((m_iUnitCount / 2) * fAddPos);
            }
            for (i = 0; i < m_iUnitCount; ++i)
            {
                m_pSkillUIs[i].pCard.gameObject.transform.localPosition = new Vector3(fStartPos + (i * fAddPos), -632, 0);
            }
        }




        SetSkillUIInfo(m_pSkillUIs[m_iUnitCount - 1],
                    pUnit.GetMyChDat().iIconID * 10 + pUnit.GetDraw().GetDisplayID(), pUnit.GetGrade(), pUnit.GetRare(), pSkill);
    }

    /// <summary>
    /// Binds one card's widgets. The icon texture is set. The cooldown fill starts at 0. The skill
    /// bar's sprite follows the skill's cost: rage points, force points, otherwise cooldown. The
    /// first card fixes the full-size bar scales used by every card. The drag hint shows for
    /// drag-type skills. Grade sets the frame sprite and rarity sets the star width, 20 per level:
    /// 3 gives 60. The card's first button becomes pSkillButton, which OnClick and OnPress match
    /// against.
    /// </summary>
    public void SetSkillUIInfo(GameSkillUI pUI, int iIconID, int iGrade, int iRare, SkillData pSummonerSkill)
    {
        if (pUI == null)
        {
            return;
        }

        UITexture[] pTex = pUI.pCard.GetComponentsInChildren<UITexture>(true);
        UISprite[] pSprite = pUI.pCard.GetComponentsInChildren<UISprite>(true);
        UIButton[] pButton = pUI.pCard.GetComponentsInChildren<UIButton>(true);

        if (pTex == null)
            return;
        int i = 0;

        for (i = 0; i < pTex.Length; ++i)
        {
            // Slot Icon
            if (pTex[i].name == "ItemCard1")
            {
                // 캐릭터 아이템 테이블을 통해 .. Tex
                UITextureInfo tex = UIManager.Instance().GetUITex("unit/icon_" + string.Format("{0:0000}", iIconID));
                if (tex == null)
                {
                    continue;
                }

                pTex[i].m_OriginColor = new Color(1f, 1f, 1f, 1f);
                pTex[i].color = new Color(1f, 1f, 1f, 1f);
                pTex[i].SetCustomTexture(tex);
            }
        }

        if (pSprite == null)
            return;

        for (i = 0; i < pSprite.Length; ++i)
        {
            if (pSprite[i].name == "CoolTime1")
            {
                pUI.pCoolTimeIcon = pSprite[i];
                pUI.pCoolTimeIcon.fillAmount = 0;
            }
            else if (pSprite[i].name == "SkillBar")
            {
                pUI.pSkillCoolTimeSprtie = pSprite[i];
                if (m_fCooltimeviewScaleX == 0f)
                {
                    m_fCooltimeviewScaleX = pSprite[i].transform.localScale.x;
                    m_fCooltimeviewScaleY = pSprite[i].transform.localScale.y;
                    SetProgress(false, pSprite[i], m_fCooltimeviewScaleX, m_fCooltimeviewScaleY, 0.5f, false);
                }
                else
                {
                    SetProgress(false, pSprite[i], m_fCooltimeviewScaleX, m_fCooltimeviewScaleY, 0.5f, false);
                }

                // 아래 쪽 파워 게이지는 패시브의 종류에 따라 다르게 출력해줌
                if (pSummonerSkill != null)
                {
                    if (pSummonerSkill.iUseRagePoint > 0)
                    {
                        pUI.pSkillCoolTimeSprtie.spriteName = "RageBar";
                    }
                    else if (pSummonerSkill.iUseForcePoint > 0)
                    {
                        pUI.pSkillCoolTimeSprtie.spriteName = "ForceBar";
                    }
                    else
                    {
                        pUI.pSkillCoolTimeSprtie.spriteName = "CoolTimeBar";
                    }
                }
                
            }
            else if (pSprite[i].name == "HitSprite")
            {
                pUI.pHitSprite = pSprite[i];
            }
            else if (pSprite[i].name == "DragSprite1")
            {
                if (pSummonerSkill != null &&
                    (pSummonerSkill.byUseType == 5 ||
                    pSummonerSkill.byUseType == 3 ||
					pSummonerSkill.byUseType == TABLE.skill.use_range.RECT_MOVE ||
					pSummonerSkill.byUseType == 9))
				{
					pSprite[i].gameObject.SetActive(true);
				}
                else
                {
                    pSprite[i].gameObject.SetActive(false);
                }
            }
            else if (pSprite[i].name == "HpBar")
            {
                pUI.pHPSprite = pSprite[i];
                if (m_fHPviewScaleX == 0f)
                {
                    m_fHPviewScaleX = pSprite[i].transform.localScale.x;
                    m_fHPviewScaleY = pSprite[i].transform.localScale.y;
                }
            }
            else if (pSprite[i].name == "BoxSprite")
            {
                pSprite[i].spriteName = "HeroIcon" + iGrade;
            }
            else if (pSprite[i].name == "RareImg")
            {
                pSprite[i].transform.localScale = new Vector3(20 * (float)iRare, 20, 1);
            }

        }

        if (pButton == null)
        {
            return;
        }

        pUI.pSkillButton = pButton[0];
    }
	/// <summary>
	/// Shuts the HUD at battle end. Every sub-panel except DamagePanel is hidden, so running popups
	/// can finish. The glow and card effects are destroyed, time scale goes back to 1, all treasure
	/// boxes open and any drag is cleared. m_bCloseUI makes Update skip its other work.
	/// </summary>
	public void CloseGameUI()
	{
		UIPanel[] pList = m_pParent.GetComponentsInChildren<UIPanel>(true);
		
		for(int i=0; i<pList.Length; ++i)
		{
			if(pList[i].gameObject != m_pParent.gameObject 
				&& pList[i].name != "DamagePanel")
			{
				pList[i].gameObject.SetActive(false);
			}
		}
		
		if(m_pAutoSkillEffect != null)
		{
			UIManager.Instance().Destroy2DEffect(m_pAutoSkillEffect);
		}
		
		if(m_p2XGameSpeedEffect != null)
		{
			UIManager.Instance().Destroy2DEffect(m_p2XGameSpeedEffect);
		}
		
		for (int i=0;i<m_iNowSlotCount;++i)
		{
			if(m_pSkillUIs[i].pCard != null)
			{
				ReleaseSkilSlotOnEff(i);
				if(m_pSkillUIs[i].pActiveSkill != null)
					UIManager.Instance().Destroy2DEffect(m_pSkillUIs[i].pActiveSkill);
				m_pSkillUIs[i].pActiveSkill = null;				
			}
		}
		
		Time.timeScale = 1f;
		GetAllTresure();
		InitSkillAreaImagePostion();
		m_bCloseUI = true;
	}
	/// <summary>
	/// Hiding the HUD during drag slow-motion snaps time back to game speed, so the game is not
	/// left slowed.
	/// </summary>
	public override void SetActive(bool bActive)
	{
		if(!bActive && m_eDragEff_GameSpeed == EDRAGEFF_GAMESPEED.GAMESPEED_DOWN)
		{
			Time.timeScale = m_pGScene.m_GameSpeed;
            m_eDragEff_GameSpeed = EDRAGEFF_GAMESPEED.GAMESPEED_NORMAL;
		}
		base.SetActive(bActive);
	}
	/// <summary>
	/// Shows current and maximum phase as PhaseNum sprites, then opens every treasure box in the
	/// scene.
	/// </summary>
	public void SetPhaseInfo(int iPhase, int iMaxPhase)
	{
		if (m_PhaseDigit1 == null || m_PhaseDigit2 == null)
			return;
		
		m_PhaseDigit1.spriteName = "PhaseNum" + iPhase;
		m_PhaseDigit1.bMakePixelPerfect = true;
		m_PhaseDigit1.MakePixelPerfect();
		
		m_PhaseDigit2.spriteName = "PhaseNum" + iMaxPhase;
		m_PhaseDigit2.bMakePixelPerfect = true;
		m_PhaseDigit2.MakePixelPerfect();
		
		GetAllTresure();
	}
	
	/// <summary>
	/// Calls BoxOpen on every Eff_TreasureBox that Unity's FindObjectsOfType returns.
	/// </summary>
	public void GetAllTresure()
	{
		Eff_TreasureBox [] pTreasureList = GameObject.FindObjectsOfType<Eff_TreasureBox>();
		
		if(pTreasureList != null)
		{
			for(int i = 0; i < pTreasureList.Length; ++i)
			{
				pTreasureList[i].BoxOpen();
			}
		}
	}
	/// <summary>
	/// Blocks card input until EndNextPhase, drops any drag, and clears every reservation; a null
	/// unit matches all slots.
	/// </summary>
	public void SetNextPhase(int iPhase)
	{
		m_bNextPhase = true;
		InitSkillAreaImagePostion();
		m_iSelCard = -1;
		m_bSelCardRelease = false;
		ClearReserveSkillEffect(null);
	}

    /// <summary>
    /// With a null unit, clears every card; otherwise only that unit's cards. Removes the reserved
    /// marker and the slot's first list entry.
    /// </summary>
    public void ClearReserveSkillEffect(GameUnit pUnit)
    {
        int i = 0;

        for (i = 0; i < m_iNowSlotCount; ++i)
        {
            if (pUnit == null || m_pSkillUIs[i].pCardUnit == pUnit)
            {
                if (m_pSkillUIs[i].pReservedSkillFont != null)
                {
                    UIManager.Instance().Destroy2DEffect(m_pSkillUIs[i].pReservedSkillFont);

                    m_pSkillUIs[i].pReservedSkillFont = null;
                }

                for (int j = 0; j < m_lstReserveSkillData.Count; ++j)
                {
                    if (m_lstReserveSkillData[j].iCount == i)
                    {
                        m_lstReserveSkillData.RemoveAt(j);
                        break;
                    }
                }
            }
        }
    }

    public void EndNextPhase()
    {
        m_bNextPhase = false;
    }

    public void EnableBackUI(bool bEnable)
    {
        if (m_pBackUI != null)
        {
            m_pBackUI.gameObject.SetActive(bEnable);
        }
    }

    /// <summary>
    /// Starts the hit flash on the first card bound to this unit. A flash already running is not
    /// restarted, since fHitBeginTime is non-zero until UpdateSkillSlot ends it.
    /// </summary>
    public void PlayUIDmg(GameUnit pUnit)
    {
        for (int i = 0; i < m_pSkillUIs.Length; ++i)
        {
            if (m_pSkillUIs[i].pCardUnit == pUnit)
            {
                if (m_pSkillUIs[i].fHitBeginTime == 0.0f)
                {
                    m_pSkillUIs[i].fHitBeginTime = Time.realtimeSinceStartup;
                    if (m_pSkillUIs[i].pHitSprite != null)
                    {
                        m_pSkillUIs[i].pHitSprite.gameObject.SetActive(true);
                        m_pSkillUIs[i].pHitSprite.color = Color.white;
                    }
                }
                return;
            }
        }
    }

    /// <summary>
    /// Brings a unit's cards back by hiding the death overlay and showing their bars again.
    /// </summary>
    public void SetSkillUIEnable(GameUnit pUnit)
    {
        if (pUnit == null)
        {
            return;
        }

        int i = 0;

        for (i = 0; i < m_iNowSlotCount; ++i)
        {
            if (m_pSkillUIs[i] == null || m_pSkillUIs[i].pCardUnit != pUnit)
            {
                continue;
            }

            SetDeathImgEnable(m_pSkillUIs[i], false);
        }
    }

	/// <summary>
	/// For dungeon and daily dungeon only: shows the DungeonImmune message with the dungeon's
	/// effect text, records its starting alphas, and schedules 5 s of display plus a 2 s fade.
	/// </summary>
	public void SetDungeonImmuneString()
	{
		// 던전일 경우만 감염지대 테이블 적용 부분
		bool bIsDungeonType = false;
		DungeonInfo pDungeonData = null;

		if (DataManager.Instance().IsDungeonType(m_NowStageType))
		{
			pDungeonData = DataManager.Instance().GetDungeonInfo(JCNetworkManager.Instance.GetSelStage());
			bIsDungeonType = true;
		}

		if(DataManager.Instance().IsDailyDungeonType(m_NowStageType))
		{
			pDungeonData = DataManager.Instance().GetDailyDungeonInfo(JCNetworkManager.Instance.GetSelStage());
			bIsDungeonType = true;
		}
		if (!bIsDungeonType || pDungeonData == null)
			return;		// 일반 스테이지나 미스틱필드에서는 적용X

		m_DungeonImmuneUI = new DungeonImmuneUI();
		
		Transform[] pAllChild = m_pParent.GetComponentsInChildren<Transform>(true);
		
		for (int i = 0; i < pAllChild.Length; ++i)
		{
			if (pAllChild[i].name == "DungeonImmune")
			{
				m_DungeonImmuneUI.pRootUI = pAllChild[i].gameObject;
				m_DungeonImmuneUI.pRootUI.gameObject.SetActive(true);
				break;
			}
		}
		
		if (m_DungeonImmuneUI.pRootUI != null)
		{
			UILabel[] pInfo = m_DungeonImmuneUI.pRootUI.GetComponentsInChildren<UILabel>(true);
			for (int j = 0; j < pInfo.Length; ++j)
			{
				if (pInfo[j].name == "DungeonImmuneLabel")
				{
					m_DungeonImmuneUI.DungeonImmuneLabel = pInfo[j];
					m_DungeonImmuneUI.fLabelAlpha = pInfo[j].color.a;
					m_DungeonImmuneUI.DungeonImmuneLabel.text = pDungeonData.m_DungeonEffectDesc;
					break;
				}
			}
			
			UISprite[] pInfo2 = m_DungeonImmuneUI.pRootUI.GetComponentsInChildren<UISprite>(true);
			for (int j = 0; j < pInfo2.Length; ++j)
			{
				if (pInfo2[j].name == "Sprite")
				{
					m_DungeonImmuneUI.DungeonImmuneSprite = pInfo2[j];
					m_DungeonImmuneUI.fSpriteAlpha = pInfo2[j].color.a;
					break;
				}
			}
			
			m_DungeonImmuneUI.fWaitTime = 5.0f;
			m_DungeonImmuneUI.fFadeTime = 2.0f;
			m_DungeonImmuneUI.fRemainTime = m_DungeonImmuneUI.fWaitTime + m_DungeonImmuneUI.fFadeTime;
		}
	}
	
	/// <summary>
	/// Counts down in scaled time and removes the message at 0. During the last 2 s the stored
	/// alphas are multiplied by 1 - (2 - remaining): 1.5 s left gives 0.5.
	/// </summary>
	public void UpdateDungeonImmuneUI()
	{
		if (m_DungeonImmuneUI == null)
			return;
		
		m_DungeonImmuneUI.fRemainTime -= Time.deltaTime;
		
		if (m_DungeonImmuneUI.fRemainTime <= 0.0f)
		{
			if (m_DungeonImmuneUI.pRootUI != null)
			{
				m_DungeonImmuneUI.pRootUI.gameObject.SetActive(false);
			}
			
			m_DungeonImmuneUI = null;
			
			return;
		}
		
		if (m_DungeonImmuneUI.fRemainTime < m_DungeonImmuneUI.fFadeTime)
		{
			float fAlpha = 1.0f - (m_DungeonImmuneUI.fFadeTime - m_DungeonImmuneUI.fRemainTime);
			if (m_DungeonImmuneUI.DungeonImmuneSprite != null)
			{
				m_DungeonImmuneUI.DungeonImmuneSprite.color = new Color(m_DungeonImmuneUI.DungeonImmuneSprite.color.r,
				                                                        m_DungeonImmuneUI.DungeonImmuneSprite.color.g,
				                                                        m_DungeonImmuneUI.DungeonImmuneSprite.color.b,
																		m_DungeonImmuneUI.fSpriteAlpha * fAlpha);
			}

            if (m_DungeonImmuneUI.DungeonImmuneLabel != null)
            {
                m_DungeonImmuneUI.DungeonImmuneLabel.color = new Color(m_DungeonImmuneUI.DungeonImmuneLabel.color.r,
                                                                        m_DungeonImmuneUI.DungeonImmuneLabel.color.g,
                                                                        m_DungeonImmuneUI.DungeonImmuneLabel.color.b,
                                                                        m_DungeonImmuneUI.fLabelAlpha * fAlpha);
            }
		}
	}

    /// <summary>
    /// Destroys leftover drag effects before base release.
    /// </summary>
    public override void Release()
    {
        InitSkillAreaImagePostion();

        base.Release();
    }

    // 드래그 이팩트에서 변하던 MaxTimeScale의 값을 복구시켜주는 값
	public EDRAGEFF_GAMESPEED m_eDragEff_GameSpeed;
	public float m_fDragEff_StartGameSpeed = 1.0f;
	public float m_fDragEff_NowGameSpeed = 1.0f;
	/// <summary>
	/// Destroys the drag effects and clears the pressed card through ReleaseDragEffect, which also
	/// resets the tutorial-stop flag. Then drops the target lock.
	/// </summary>
	public void InitSkillAreaImagePostion()
	{
        ReleaseDragEffect();
		m_pSkillAreaImageUnitInfo = null;
		m_bSkillAreaImagePostionDraw = false;
	}
	
	/// <summary>
	/// Returns the drag effects to normal speed and marks the target as placed. From then on
	/// UpdateSkillSlot aims at the locked point and speeds time back up.
	/// </summary>
	public void SetSkillAreaImagePostionDraw()
	{
		if (m_pDragEffect_Order != null && m_pDragEffect_Order.m_pEffectLink != null)
		{
			Eff_Timescheduler tmp = m_pDragEffect_Order.m_pEffectLink.GetComponent<Eff_Timescheduler>();
			if (tmp != null)
			{
				tmp.SetSlowTime(1.0f);
			}
		}
		if (m_pDragEffect_Line != null && m_pDragEffect_Line.m_pEffectLink != null)
		{
			Eff_Timescheduler tmp = m_pDragEffect_Line.m_pEffectLink.GetComponent<Eff_Timescheduler>();
			if (tmp != null)
			{
				tmp.SetSlowTime(1.0f);
			}
		}
		if (m_pDragEffect_Default != null && m_pDragEffect_Default.m_pEffectLink != null)
		{
			Eff_Timescheduler tmp = m_pDragEffect_Default.m_pEffectLink.GetComponent<Eff_Timescheduler>();
			if (tmp != null)
			{
				tmp.SetSlowTime(1.0f);
			}
		}
		if (m_pDragEffect_Plane != null && m_pDragEffect_Plane.m_pEffectLink != null)
		{
			Eff_Timescheduler tmp = m_pDragEffect_Plane.m_pEffectLink.GetComponent<Eff_Timescheduler>();
			if (tmp != null)
			{
				tmp.SetSlowTime(1.0f);
			}
		}
		
		m_bSkillAreaImagePostionDraw = true;
		
		
	}
	
	/// <summary>
	/// Locks to a unit when it has a controlled game unit, so the lock follows that unit. Otherwise
	/// it stores a fixed point.
	/// </summary>
	public void SetSkillAreaImagePostion(GameUnitInfo pUnitInfo, Vector3 vPostion)
	{
        if (pUnitInfo != null && pUnitInfo.m_pControlGameUnit != null)
        {
            m_pSkillAreaImageUnitInfo = pUnitInfo;
        }
		else
        {
			m_pSkillAreaImageUnitInfo = null;
            m_pSkillAreaImagePostion = vPostion;
        }
    }
	
	/// <summary>
	/// Gives the locked point (the unit's current draw position or the stored point) and returns
	/// whether a lock is placed. UpdateSkillSlot uses the point only when this returns true.
	/// </summary>
	public bool GetSkillAreaImagePostion(out Vector3 vPostion)
	{
		if (m_pSkillAreaImageUnitInfo != null && m_pSkillAreaImageUnitInfo.m_pControlGameUnit != null)
		{
			vPostion = m_pSkillAreaImageUnitInfo.m_pControlGameUnit.GetDraw().GetPosition();
		}
		else
		{
			vPostion = m_pSkillAreaImagePostion;
		}
		
		return m_bSkillAreaImagePostionDraw;
	}
}
