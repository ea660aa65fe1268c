/*
 * Drives the pre-battle screen for the selected stage, either a normal stage or a mine stage,
 * reading stage data from DataManager and player state from JCNetworkManager. Refresh builds the
 * star, reward, booster, instant-clear and boss-chance panels. OnClick routes button presses to
 * popups, purchase screens, the friend-select screen or an instant-clear request. A battle starts
 * through StartGame, whose request answers in OnEnterStage; Update then calls CheckPlayStage,
 * which switches to the game scene once the friend-select start effect has finished. Instant clear
 * runs through SendComplete and OnLeave, guarded by m_bServerWait and m_bStageInstanceComplete,
 * while closing is delayed by the m_iCloseCount countdown that Update runs down to ReleaseUI.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 对某个地图点击后会打开该界面  通过发送StageStartReq 等待用户主角的防御配置 
/// 和准备抽卡牌的过程中制定的计划 后用户可以选择在次过程是选择好友助战 选择后 获得好友卡牌后 
/// 选择好友助战 闯关游戏 点击比赛开始的动作上来发送 StageStartReq 等待连接服务器 进入比赛过程
/// </summary>
public class MapStartUI : UIBase
{
	/// <summary>
	/// Set by StartGame and TutorialStartGame, and cleared by OnEnterStage when the start request
	/// fails. While it is true, OnClick ignores every button, and CloseUI skips restoring the
	/// character-info or map-select screens.
	/// </summary>
	public bool m_bReadyStage = false;
    /// <summary>
    /// Set by OnEnterStage when the start request succeeds. CheckPlayStage reads it on each Update
    /// and clears it once the scene change has been issued, so the change happens only once.
    /// </summary>
    public bool m_bStageSuccess = false;
	/// <summary>
	/// Assigned in Refresh from the child sprite named "InstanceItem". RefreshTimeNumber switches
	/// its sprite between the item icon and the gem icon.
	/// </summary>
	public UISprite m_pInstanceItem = null;

    /// <summary>
    /// Written by Refresh from the stage's spawn list. OnLeave reads it to decide whether the boss
    /// play-count label needs refreshing after an instant clear.
    /// </summary>
    public bool m_bBoss;
    protected UISprite[] m_pStarUI = new UISprite[3];
	/// <summary>
	/// Close countdown in Update calls. CloseUI and the map-select load checks set it to 2, and
	/// Update calls ReleaseUI when it reaches zero. While it is positive, OnClick, CloseUI and
	/// IsPossibleClose all refuse to act.
	/// </summary>
	protected int m_iCloseCount = 0;
	/// <summary>
	/// True when RefreshTimeNumber found no material with etc-data ID 2000 and fell back to a gem
	/// price. SendComplete then sends 1 instead of 0 as the first request value, and the Complete
	/// button asks for confirmation first.
	/// </summary>
	public bool m_bTimeNumberZero = false;
    /// <summary>
    /// Handles the party slots of this screen. It is created in Create, receives any click that
    /// OnClick does not recognise, and supplies m_iPayAmount for the energy check and for
    /// FriendSelUI.
    /// </summary>
    public ModeStart m_pModeStart = new ModeStart();

    /// <summary>
    /// Cast to int and passed as the selection value when PopupCallBack_BoosterGoBuyPage opens
    /// PackageShopUI.
    /// </summary>
    private EBOOSTERITEM ePackageShopUI_BoosterItem;

	/// <summary>
	/// 游戏币图片
	/// </summary>
    protected UISprite m_pSpriteCoin;
    /// <summary>
    /// The "CoinPoint" label found in Refresh. Update rewrites it every frame with the current
    /// amount, the maximum and, when below the maximum, the recovery time.
    /// </summary>
    protected UILabel m_pPlayCoinLabel;
	/// <summary>
	/// The "PriceLabel" label found in Refresh. RefreshTimeNumber fills it with either the owned
	/// item count or the gem price.
	/// </summary>
	protected UILabel m_pLabelTimeNumber;
	/// <summary>
	/// Boss关卡可以重置的次数
	/// </summary>
	protected UILabel m_pLabelBossChance = null;
	/// <summary>
	/// The "ChanceBuyButton" found in Refresh. RefreshBossChance shows it only when the boss play
	/// count has dropped to zero or below.
	/// </summary>
	protected UIButton m_pButtonBossChance = null;
    /// <summary>
    /// 对应界面人物头像
    /// </summary>
    public UIButton m_pButtonHero = null;

	/// <summary>
	/// bool类型变量记录 是否调用SendStageImmediatelyReq 发送结束战斗请求
	/// </summary>
	protected bool m_bServerWait = false;
	/// <summary>
	/// Set by SendComplete as a re-entry guard and cleared once the result UI exists, in its
	/// callback, or on any error in OnLeave. While it is set, OnClick swallows every button.
	/// </summary>
	protected bool m_bStageInstanceComplete = false;	
	/// <summary>
	/// 是否打开MapSelUI判断变量
	/// </summary>
	protected bool m_bMapSelLoad = false;

	/// <summary>
	/// 道具加成是否改变
	/// </summary>
	protected bool m_bBoosterItemChange = false;

    /// <summary>
    /// 放置StageInstanceCompleteUI对象
    /// </summary>
	protected StageInstanceCompleteUI m_pStageInstanceCompleteUI = null;

	/// <summary>
	/// Booster toggle buttons. They stay null until Refresh finds them by name, and
	/// BoosterItemCheakChange updates only the stored flags while they are null.
	/// </summary>
	protected UIButton m_pEXPBoost = null;
	protected UIButton m_pItemBoost = null;
	/// <summary>
	/// Captured once in Create so that Refresh can put RewardPanel and BoostPanel back after a mine
	/// stage moved or hid them.
	/// </summary>
	protected Vector3 m_pRewardPanelFirstPosition = new Vector3();
	protected Vector3 m_pBoosterPanelFirstPosition = new Vector3();

    static Dictionary<string, int> jm = null;

    //----------------------------------------------------------------
    public override void Create()
    {
        base.Create();

        // 모드 설정
        m_pModeStart.Create(m_pParent, this);
        // Puts the slot handler on the stage slot type. SetActive repeats this call every time the
        // screen is shown again.
        m_pModeStart.SetSlotType( EPlaySlotType.EPlaySlotType_Stage, false );

        //-------------------------------------------------------
        Transform[] ts = m_pParent.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < ts.Length; ++i)
        {
            if (ts[i].name == "ScorePanel")
            {
                // Mine stages have no star score, so the score panel is hidden. Refresh likewise
                // uses a score of 0 for mine stages.
                if (JCNetworkManager.Instance.m_eStagePlayType == eSelStageType.MineStage)  // 채굴이면 점수 영역 비활성화
                {
                    ts[i].gameObject.SetActive(false);
                }
            }
            else if (ts[i].name == "RewardPanel")
            {
                // Copies the local position so Refresh can restore it, since Refresh moves
                // RewardPanel to (0, -70, 0) for mine stages.
                m_pRewardPanelFirstPosition = new Vector3(ts[i].localPosition.x, ts[i].localPosition.y, ts[i].localPosition.z);
            }
            else if (ts[i].name == "BoostPanel")
            {
                m_pBoosterPanelFirstPosition = new Vector3(ts[i].localPosition.x, ts[i].localPosition.y, ts[i].localPosition.z);
            }
        }
        //-------------------------------------------------------
        UIButton[] btns = m_pParent.GetComponentsInChildren<UIButton>(true);

        for (int i = 0; i < btns.Length; ++i)
        {
            // The loop stops at the first "HeroButton". Refresh looks the button up again later
            // and keeps the last match instead.
            if (btns[i].name == "HeroButton")
            {
                m_pButtonHero = btns[i];

				//z NEW image active contorl
				SetNewIcon(m_pButtonHero.gameObject, "Newimg", JCNetworkManager.Instance.IsCheckHeroNew() );

                break;
            }
        }

        UISprite[] sprs = m_pParent.GetComponentsInChildren<UISprite>(true);

        for (int i = 0; i < sprs.Length; ++i)
        {
            if (sprs[i].name == "PlayCoin")
            {
                m_pSpriteCoin = sprs[i];
                // Mine stages swap the coin sprite to the gold icon at 42×44. SetActive puts back
                // the play-coin icon at 32×48 for non-mine stages.
                if (JCNetworkManager.Instance.m_eStagePlayType == eSelStageType.MineStage)  // 채굴이면 골드 이미지 교체
                {
                    m_pSpriteCoin.spriteName = "GoldDungeonIcon";
                    m_pSpriteCoin.transform.localScale = new Vector3(42.0f, 44.0f, 1.0f);
                }
            }
        }

        // Cleared before Refresh reapplies the booster flags. That reapplication can still set the
        // flag: a flag stored as on for an item now owned 0 times is forced off, which counts as a
        // change and is saved in Release.
        m_bBoosterItemChange = false;

        // The mine-coin tooltip is set here for every stage type. SetActive overwrites it with the
        // play-coin tooltip when the stage is not a mine.
        SetTip( "CoinButton", DataManager.Instance().GetGameText("MineCoin"), DataManager.Instance().GetGameText("MineCoinTip"), 0.0f, 0.0f, 0.5f);

        Refresh();
    }

    /// <summary>
    /// Callback from opening FriendSelUI. It hands over the entry cost held by m_pModeStart so the
    /// friend screen can show it.
    /// </summary>
    public void Accest_FriendSelUI_Callback(UIBase pUI, int iSel)
    {
        FriendSelUI pFriendSelUI = pUI as FriendSelUI;

        pFriendSelUI.SetPayCount(m_pModeStart.m_iPayAmount);
    }

    public void OnMaxEquip(UIBase pUI, int iSel)
    {
        // Setup callback of the equipment-full popup. It writes "owned/max" in red into every
        // "EquipMaxLabel"; for example, 305 owned items with a VIP maximum of 300 show "305/300".
        GameObject pUIParent = pUI.GetParentUI();
        UILabel[] labels = pUIParent.GetComponentsInChildren<UILabel>(true);

        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i].name == "EquipMaxLabel")
            {
                VIPExpData vipData = DataManager.Instance().GetVIPExpData(JCNetworkManager.Instance.m_VIPLevel);
                if (vipData != null)
                {
                    SetColor(labels[i], Color.red);
                    labels[i].text = JCNetworkManager.Instance.GetEquipItemCount() + "/" + vipData.Benefit[(int)EVIPBenefitType.EquipmentMax];
                    labels[i].gameObject.SetActive(true);
                }
            }
        }
    }

    //-------------------------------------------
    public void ReqMaxEquip(bool bOk)
    {
        // Answer of the equipment-full popup. Nothing happens unless the player pressed OK.
        if (bOk == false)
        {
            return;
        }

        // 강화,진화 띄워져 있으면 삭제해준다.
        if (UIManager.Instance().GetUI("FormationUI") != null)
        {
            // FormationUI is removed before the inventory opens, so the two screens are never
            // stacked.
            UIManager.Instance().RemoveUI("FormationUI");
        }

        // The inventory opens through AddUI, and OnInvenUI runs once it exists to hide this screen
        // and jump to the equipment tab.
        UIManager.Instance().AddUI("InvenUI", OnInvenUI);
    }

    public void OnInvenUI(UIBase pUI, int iSel)
    {
        // Hides this screen, shows the shared top menu again, then sends the inventory straight to
        // its equipment menu.
        SetActive(false);

        AllBGUI pAllBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
        if (pAllBGUI != null)
        {
            pAllBGUI.SetActiveTopMenu(true);
        }

        InvenUI pInvenUI = pUI as InvenUI;

        if (pInvenUI != null)
        {
            pInvenUI.GoEquipMenu();
        }

    }

    //-------------------------------------------
	/// <summary>
	/// 确认对难度  boss进行道具改装
	/// </summary>
	/// <returns>The item i.</returns>
	/// <param name="eBooster">难度和boss.</param>
    public int GetBoosterItemID(EBOOSTERITEM eBooster)
    {
        // Picks the booster item ID from the stage's m_World value, using world minus one as the
        // table index. For example, world 2 with E_ITEM gives index 1, which is 3591.
        StageInfo pStageInfo = null;

        if (JCNetworkManager.Instance.m_eStagePlayType == eSelStageType.MineStage)
        {
            pStageInfo = DataManager.Instance().GetMineStageInfo(JCNetworkManager.Instance.GetSelStage());
        }
        else
        {
            pStageInfo = DataManager.Instance().GetStageInfo(JCNetworkManager.Instance.GetSelStage());
        }
        
         // Both tables have three entries, so only m_World values 1 to 3 are valid.
         int[] arrBoosterItemID1 = new int[] {  3587,   3588,  3589 }; // 1~3 난이도   EXP
         int[] arrBoosterItemID2 = new int[] {  3590,   3591,  3592 }; // 1~3 난이도   ITEM

        // Any m_World outside 1 to 3 logs an error and returns -1. Callers treat a negative ID as
        // "no booster for this stage".
        if (pStageInfo.m_World - 1 < 0 ||
            pStageInfo.m_World - 1 >= arrBoosterItemID1.Length ||
            pStageInfo.m_World - 1 >= arrBoosterItemID2.Length )
        {
            Debug.LogError("BoosterItemCheak() Difficult NotSetting : " + pStageInfo.m_World);
            return -1;
        }

        switch (eBooster)
        {
            case EBOOSTERITEM.E_EXP: return arrBoosterItemID1[pStageInfo.m_World - 1];
            case EBOOSTERITEM.E_ITEM: return arrBoosterItemID2[pStageInfo.m_World - 1];
            // Any value other than E_EXP or E_ITEM also yields -1.
            default: return -1;
        }
    }

    //-------------------------------------------
	/// <summary>
	/// 设置相关难度,Boss关卡下时对应的显示内容,和数量
	/// </summary>
	/// <returns>The item change.</returns>
	/// <param name="eBooster">E booster.</param>
	/// <param name="bDefaultSetting">是否显示对应的标志.</param>
    public int BoosterItemCheakChange( EBOOSTERITEM eBooster, bool bDefaultSetting = false)
    {
        // Either toggles the stored booster flag or reapplies it, forces it off when none are
        // owned, marks a change, updates the button visuals, and returns the owned count.
        // OnBoosterClick toggles it; Refresh, SetActive and OnLeave reapply it with
        // bDefaultSetting set to true.
        StageInfo pStageInfo = null;

        if (JCNetworkManager.Instance.m_eStagePlayType == eSelStageType.MineStage)
        {
            pStageInfo = DataManager.Instance().GetMineStageInfo(JCNetworkManager.Instance.GetSelStage());
        }
        else
        {
            pStageInfo = DataManager.Instance().GetStageInfo(JCNetworkManager.Instance.GetSelStage());
        }

        UIButton btn = null;
        int iCount = 0; // 소유 개수
        JCItemMaterial item = null;
        ItemBase pItemData = null;

		bool cur  = false;
        bool next = false;
        // m_World is reused as the index into DataManager's per-difficulty booster flag arrays, so
        // each difficulty keeps its own EXP and ITEM choice.
        EDifficultyType eType = (EDifficultyType)pStageInfo.m_World;

        // EXP인지 ITEM인지에 따라 다른 세팅을 해준다.
        int iID = GetBoosterItemID(eBooster);

		// With no valid item ID, the method returns 0 without touching any flag or button.
		if( iID < 0 )
		{
			Debug.LogError("BoosterItemCheak() Difficult NotSetting : " + pStageInfo.m_World);
			return 0;
		}
			
        switch (eBooster)
        {
            case EBOOSTERITEM.E_EXP:
                btn = m_pEXPBoost;
                // An item the player has never owned has no material entry, which counts as 0
                // owned.
                item = JCNetworkManager.Instance.GetItemMaterialInfo(iID);
                if (item != null)
                {
                    iCount = item.m_Count;
                }
                else
                {
                    iCount = 0;
                }
                pItemData = DataManager.Instance().GetItemData(iID);

                // The flag saved for this difficulty before this call.
                cur = DataManager.Instance().m_bBoosterItem_GetExp[(int)eType];
                break;
            case EBOOSTERITEM.E_ITEM:
                btn = m_pItemBoost;
                item = JCNetworkManager.Instance.GetItemMaterialInfo(iID);
                if (item != null)
                {
                    iCount = item.m_Count;
                }
                else
                {
                    iCount = 0;
                }

                if (iCount <= 0)
                {
                    next = false;
                }

                pItemData = DataManager.Instance().GetItemData(iID);

                cur = DataManager.Instance().m_bBoosterItem_GetItem[(int)eType];
                break;
        }

        // A click inverts the saved flag, while a refresh keeps it. For example, with cur false
        // and 3 owned, a click gives next = true; a refresh keeps false.
        if (!bDefaultSetting)
		    next = !cur;
        else 
            next = cur;

        // Checked after the toggle, so the flag can never be left on while none are owned. For
        // example, with cur true and 0 owned, a refresh still gives next = false.
        if (iCount <= 0)
        {
            next = false;
        }

        // Writes the result back into DataManager, where StartGame and SendComplete read it for
        // their requests.
        switch (eBooster)
        {
            case EBOOSTERITEM.E_EXP:
                DataManager.Instance().m_bBoosterItem_GetExp[(int)eType] = next;
                break;
            case EBOOSTERITEM.E_ITEM:
                DataManager.Instance().m_bBoosterItem_GetItem[(int)eType] = next;
                break;
        }

        // Any real change is remembered, and Release saves the booster settings when the screen
        // closes.
        if (cur != next)
        {
            m_bBoosterItemChange = true;
        }

        // Before Refresh has found the button, only the flag is updated and the count is returned.
        if (btn == null)
        {
            return iCount;
        }

        if (pItemData != null)
        {
            // Draws the item icon with its owned count, and attaches the item's name and
            // description as a tooltip.
            SetIconUI(pItemData.iID, btn.gameObject, 0, 0, 0, iCount, 1, null);
            SetTip(btn.gameObject, pItemData.pItemName, pItemData.pItemDescription, 0.0f, 0.0f, 0.5f);
        }

        Transform[] ts = btn.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < ts.Length; ++i)
        {
            switch (ts[i].name)
            {
                case "EXPCheck":
                    // Both booster buttons use a child named "EXPCheck" as their on/off check
                    // mark.
                    if (next == true)
                    {
                        ts[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        ts[i].gameObject.SetActive(false);
                    }
                    break;
                case "QuantityLabel":
                    UILabel pLabel = ts[i].GetComponent<UILabel>();
                    if (pLabel != null)
                    {
                        // Item 2004 shows the bare number; every other item shows the count with
                        // an "x" prefix, for example "x3".
                        if (pItemData != null && pItemData.iID == 2004) // 강화석 아이템이면
                        {
                            pLabel.text = "" + iCount;
                        }
                        else
                        {
                            pLabel.text = "x" + iCount;
                        }
                    }
                    break;
            }
        }

        return iCount;
    }

    // CallBack 함수의 형태는 반드시 정의되어 있는 형태이어야 합니다.
    public void PopupCallBack_BoosterGoBuyPage(bool bOk)
    {
        // 메시지 박스를 열기만 하고 Yes 버튼으로 콜백이 실행되지 않은 경우 체크
        if (bOk == false)
        {
            return;
        }
        
        // Opens the package shop, passing the stored booster value cast to int as the selection.
        UIManager.Instance().AddUI("PackageShopUI", UICallback_PackageShopUI, (int)ePackageShopUI_BoosterItem);
    }

    public void UICallback_PackageShopUI(UIBase pUI, int iSel)
    {
        // Any other UI type is ignored. Otherwise this screen is hidden and the shop opens on its
        // Etc product panel.
        PackageShopUI pPackageShopUI = pUI as PackageShopUI;
        if (pPackageShopUI == null)
        {
            return;
        }

        SetActive(false);
        pPackageShopUI.SetPanel(EPackageProductType.EPackageProductType_Etc);        
    }

    private void OnBoosterClick(EBOOSTERITEM eBoosterType)
	{
		// Click handler for a booster button. It toggles the flag through BoosterItemCheakChange,
		// then reads back the flag that call stored for this difficulty.
		StageInfo pStageInfo = null;
        
        if (JCNetworkManager.Instance.m_eStagePlayType == eSelStageType.MineStage)
        {
            pStageInfo = DataManager.Instance().GetMineStageInfo(JCNetworkManager.Instance.GetSelStage());
        }
        else
        {
            pStageInfo = DataManager.Instance().GetStageInfo(JCNetworkManager.Instance.GetSelStage());
        }
        
        EDifficultyType eType = (EDifficultyType)pStageInfo.m_World;

		int iCount = 0;
        bool bCurrentUse = false;

        iCount = BoosterItemCheakChange( eBoosterType );

	    switch (eBoosterType)
	    {
            case EBOOSTERITEM.E_EXP:
			{
                bCurrentUse = DataManager.Instance().m_bBoosterItem_GetExp[(int)eType];
                break;
			}
            case EBOOSTERITEM.E_ITEM:
			{
                bCurrentUse = DataManager.Instance().m_bBoosterItem_GetItem[(int)eType];
				break;
			}
        }

        // 아이템이 하나도없는데 사용하려고 하는부라면
        if (iCount <= 0)
        {
            if (bCurrentUse == false)
            {
                // 상품샵에 팔고 있는지 체크(난이도별로)
				bool bIsItemShopXXX = false;
				// Searches every package product type up to EPackageProductType_Max for the
				// booster item ID and stops at the first match. A match picks the "sold in shop"
				// message; no match picks the "not for sale" message.
				for( int ePointType = 0; ePointType < (int)EPackageProductType.EPackageProductType_Max; ePointType++ )
				{
                    if (DataManager.Instance().SetFindItemInPackageShop((EPackageProductType)ePointType, GetBoosterItemID(eBoosterType)))
					{
                        bIsItemShopXXX = true;
                        break;
					}
				}
				
                if (bIsItemShopXXX == true)
                {
                    UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("PopupUI_LackBoosterInfoWondershop"), ePopupType.ePopup_Basic, ePopupButtonType.eOK);
                }
                else
                {
                    UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("PopupUI_LackBoosterNotSale"), ePopupType.ePopup_Basic, ePopupButtonType.eOK);
                }
            }
        }
    }


    //-------------------------------------------
    public override void OnClick(GameObject gs)
    {
        // Each guard below stops the click while a tooltip, a server wait, an instant-clear
        // result, a pending stage start, a close countdown or a map-select load is in progress.
        // Any one of them is enough to ignore the button.
        if (IsTip())
        {
            return;
        }

        if (m_bServerWait)
        {
            return;
        }

        if (m_bStageInstanceComplete == true)
        {
            return;
        }

        // Static flag shared with StageInstanceCompleteUI. It is cleared here only in OnLeave and
        // StageInstanceCompleteUI_Callback.
        if (StageInstanceCompleteUI.m_bServerWait == true)
        {
            return;
        }

        if (UIManager.Instance().GetUI("StageInstanceCompleteUI") != null)
        {
            return;
        }

        if (m_bReadyStage == true)
        {
            return;
        }

        if (m_iCloseCount > 0)
        {
            return;
        }

        // 맵 선택창을 여는 중이면
		if ( m_bMapSelLoad )
		{
			return ;
		}

        // Buttons are told apart by GameObject name. Any name not listed here falls through to
        // m_pModeStart.OnClick at the end.
        if (gs.name == "CloseButton")
        {
            CloseUI();
        }
        else if (gs.name == "EXPBoost")
        {
            OnBoosterClick(EBOOSTERITEM.E_EXP);
        }
        else if (gs.name == "ItemBoost")
        {
            OnBoosterClick(EBOOSTERITEM.E_ITEM);
        }
        else if (gs.name == "StartButton")
        {
            // Records whether the friend screen was opened. If it was not, ContinueUI is stopped
            // after the checks below.
            bool bFriendSel = false;
            // With every stage slot empty, no battle is possible at all, so only a message is
            // shown.
            if (JCNetworkManager.Instance.IsAllEmptyPlaySlot(EPlaySlotType.EPlaySlotType_Stage))
            {
                UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText("NeedOneParty"), ePopupType.ePopup_Basic, ePopupButtonType.eOK);
            }
            else
            {
                StageInfo pInfo = null;
                if (JCNetworkManager.Instance.m_eStagePlayType == eSelStageType.MineStage)
                {
                    pInfo = DataManager.Instance().GetMineStageInfo(JCNetworkManager.Instance.GetSelStage());
                }
                else
                {
                    pInfo = DataManager.Instance().GetStageInfo(JCNetworkManager.Instance.GetSelStage());
                } 

                bool bBossStage = false;
                // Boss인지 체크
                for (int iIndex = 0; iIndex < pInfo.m_SpawnList.Count; iIndex++)
                {
                    if (pInfo.m_SpawnList[iIndex].m_Boss == 1)
                    {
                        bBossStage = true;
                        break;
                    }
                }


                //---------------------------------------------------------------------------
                // 장비 보유량 체크
                VIPExpData pVipData = DataManager.Instance().GetVIPExpData(JCNetworkManager.Instance.m_VIPLevel);
                // Holding more equipment than the VIP level allows blocks the start. The popup
                // uses ReqMaxEquip for its answer and OnMaxEquip for the "owned/max" label.
                if (pVipData != null && JCNetworkManager.Instance.GetEquipItemCount() > pVipData.Benefit[(int)EVIPBenefitType.EquipmentMax])
                {
                    UIManager.Instance().OpenPopup(ReqMaxEquip, OnMaxEquip, DataManager.Instance().GetGameText("EErrorType_EquipmentFull"), ePopupType.ePopup_EquipFull, ePopupButtonType.eOKCancel);
                }
                //-------------------------------------------------------------------------------
                else if (bBossStage == false)
                {
                    // With some slots still empty, a confirmation popup appears, and on OK
                    // PopupNeedMoreUnit opens the friend screen anyway.
                    if (JCNetworkManager.Instance.IsEmptyPlaySlot(EPlaySlotType.EPlaySlotType_Stage))
                    {
                        UIManager.Instance().OpenPopup(PopupNeedMoreUnit, null, DataManager.Instance().GetGameText("notenoughparty"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
                    }
                    else
                    {
                        UIManager.Instance().AddUI("FriendSelUI", Accest_FriendSelUI_Callback);
                        bFriendSel = true;
                    }
                }
                else
                {
                    int iResetCnt = JCNetworkManager.Instance.GetBossStageResetCount(pInfo.m_Index);
                    int iResetCntMax = JCNetworkManager.Instance.GetBossStageResetCountMax(pInfo.m_Index);
                    int iPlayCnt = JCNetworkManager.Instance.GetBossStagePlayCount(pInfo.m_Index);

				    // A cleared boss stage (score above 0) with no plays left opens the challenge
				    // purchase screen instead of starting, unless that screen is already open.
				    if( iPlayCnt == 0 && JCNetworkManager.Instance.GetStageScore( pInfo.m_Index ) > 0 )
				    {
					    PurchaseUI pPurchase = UIManager.Instance().GetUI("PurchaseUI") as PurchaseUI;
					    if( pPurchase == null )
					    {
                    	    UIManager.Instance().AddUI("PurchaseUI", OnPurchaseUI, (int)PurchaseUIType.ePurchase_Challenge);
					    }
				    }
                    else
                    {
                        if (JCNetworkManager.Instance.IsEmptyPlaySlot(EPlaySlotType.EPlaySlotType_Stage))
                        {
                            UIManager.Instance().OpenPopup(PopupNeedMoreUnit, null, DataManager.Instance().GetGameText("notenoughparty"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
                        }
                        else
                        {
                            UIManager.Instance().AddUI("FriendSelUI", Accest_FriendSelUI_Callback);
                            bFriendSel = true;
                        }
                    }
                }
            }

            // Reached after every Start branch. Whenever the friend screen did not open, including
            // when a popup was shown instead, any open ContinueUI is stopped.
            if (bFriendSel == false)
            {
                ContinueUI pContinue = UIManager.Instance().GetUI("ContinueUI") as ContinueUI;
                if (pContinue != null)
                {
                    pContinue.Stop();
                }
            }
        }
        else if (gs.name == "CompleteButton")
        {
            // 적용 여부 확인
            VIPExpData pVipData = DataManager.Instance().GetVIPExpData(JCNetworkManager.Instance.m_VIPLevel);
            // Instant clear of a normal stage needs a 3-star score; mine stages skip this check.
            if (JCNetworkManager.Instance.m_eStagePlayType != eSelStageType.MineStage &&         // 광산이 아닐때 체크
                JCNetworkManager.Instance.GetStageScore(JCNetworkManager.Instance.GetSelStage()) < 3)
            {
                UIManager.Instance().OpenPopup( null, 
                                                null, 
                                                DataManager.Instance().GetGameText("PopupUI_NeedStageStar"), 
                                                ePopupType.ePopup_Basic, 
                                                ePopupButtonType.eOK );
            }
            else if (pVipData != null && JCNetworkManager.Instance.GetEquipItemCount() > pVipData.Benefit[(int)EVIPBenefitType.EquipmentMax])
            {
                UIManager.Instance().OpenPopup(ReqMaxEquip, OnMaxEquip, DataManager.Instance().GetGameText("EErrorType_EquipmentFull"), ePopupType.ePopup_EquipFull, ePopupButtonType.eOKCancel);
            }
			else if (JCNetworkManager.Instance.GetEnergy() < m_pModeStart.m_iPayAmount) {
				UIManager.Instance().OpenPopup( null, null, string.Empty, ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, 2011 );
			}
			// 보스 스테이지 체크
			else
			{
				StageInfo pStageInfo = null;
			    if (JCNetworkManager.Instance.m_eStagePlayType == eSelStageType.MineStage)
			    {
			        pStageInfo = DataManager.Instance().GetMineStageInfo(JCNetworkManager.Instance.GetSelStage());
			    }
			    else
			    {
			        pStageInfo = DataManager.Instance().GetStageInfo(JCNetworkManager.Instance.GetSelStage());
			    }

                bool bBossStage = false;
                // Boss인지 체크
                for (int iIndex = 0; iIndex < pStageInfo.m_SpawnList.Count; iIndex++)
                {
                    if (pStageInfo.m_SpawnList[iIndex].m_Boss == 1)
                    {
                        bBossStage = true;
                        break;
                    }
                }

                bool bSendComplete = false;
                if( bBossStage )
                {
                    int iResetCnt = JCNetworkManager.Instance.GetBossStageResetCount(pStageInfo.m_Index);
                    int iResetCntMax = JCNetworkManager.Instance.GetBossStageResetCountMax(pStageInfo.m_Index);
                    int iPlayCnt = JCNetworkManager.Instance.GetBossStagePlayCount(pStageInfo.m_Index);

                    // Same boss rule as Start: a cleared boss stage with no plays left opens the
                    // challenge purchase screen instead of sending the request.
                    if (iPlayCnt == 0 && JCNetworkManager.Instance.GetStageScore(pStageInfo.m_Index) > 0)
                    {
                        UIManager.Instance().AddUI("PurchaseUI", OnPurchaseUI, (int)PurchaseUIType.ePurchase_Challenge);
                    }
                    else
                    {
                        bSendComplete = true;
                    }
                }
                else
                {
                    bSendComplete = true;
                }

                if (bSendComplete)
                {
                    // When the price is in gems, SendComplete runs only after the player confirms
                    // through SendCompleteFunc.
                    if (m_bTimeNumberZero)
                    {
                        UIManager.Instance().OpenPopup(SendCompleteFunc, null, DataManager.Instance().GetGameText("Instant_ReqGem"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
                    }
                    else
                    {
                        SendComplete();
                    }
                }
            }
        }
        else if( gs.name == "HeroButton" )
		{
			// 캐릭터 정보 창이 열려있으면 닫아준다.
			CharacterInfoUI pChInfoUI = UIManager.Instance().GetUI("CharacterInfoUI") as CharacterInfoUI;
			// If the character info screen is open, its combine and location screens are removed
			// and the screen itself is hidden before the lobby scene opens the hero UI with this
			// screen as owner.
			if( pChInfoUI != null )
			{
				// 조합창이 열려 있으면 닫아준다.
				CombineUI pCombineUI = UIManager.Instance().GetUI("CombineUI") as CombineUI;
				if( pCombineUI != null )
				{
					UIManager.Instance().RemoveUI("CombineUI");
				}

				// 인장 창이 열려 있으면 닫아준다.
				LocationUI pLocationUI = UIManager.Instance().GetUI("LocationUI") as LocationUI;
				if( pLocationUI != null )
				{
					UIManager.Instance().RemoveUI("LocationUI");
				}

				pChInfoUI.SetActive(false);
			}

            LobbyScene pLobbyScene = SceneManager.Instance().GetScene(SceneType.EScene_Lobby) as LobbyScene;
            pLobbyScene.CreateUI(HSceneUI.HEROUI, 0, this);
		}
        else if( gs.name == "CoinButton" )
        {
            PurchaseUI pPurchase = UIManager.Instance().GetUI("PurchaseUI") as PurchaseUI;
            if (pPurchase == null)
            {
                // The coin button buys mine coins on a mine stage and energy otherwise, and does
                // nothing while a PurchaseUI is already open.
                if (JCNetworkManager.Instance.m_eStagePlayType == eSelStageType.MineStage)
                {
                    UIManager.Instance().AddUI("PurchaseUI", OnPurchaseUI, (int)PurchaseUIType.ePurchase_MineCoin);
                }
                else
                {
                    UIManager.Instance().AddUI("PurchaseUI", OnPurchaseUI, (int)PurchaseUIType.ePurchase_Energy);
                }
            }
        }
        else if( gs.name == "ChanceBuyButton" )
        {
			StageInfo pStageInfo = null;
			if (JCNetworkManager.Instance.m_eStagePlayType == eSelStageType.MineStage)
			{
				pStageInfo = DataManager.Instance().GetMineStageInfo(JCNetworkManager.Instance.GetSelStage());
			}
			else
			{
				pStageInfo = DataManager.Instance().GetStageInfo(JCNetworkManager.Instance.GetSelStage());
			}
            // Opens the challenge purchase screen when no PurchaseUI is already open.
            int iResetCnt = JCNetworkManager.Instance.GetBossStageResetCount( pStageInfo.m_Index );
            int iResetCntMax = JCNetworkManager.Instance.GetBossStageResetCountMax( pStageInfo.m_Index );

            PurchaseUI pPurchase = UIManager.Instance().GetUI("PurchaseUI") as PurchaseUI;
            if (pPurchase == null)
            {
                UIManager.Instance().AddUI("PurchaseUI", OnPurchaseUI, (int)PurchaseUIType.ePurchase_Challenge);
            }
        }
        else
        {
            // Slot and party buttons are handled by the mode helper.
            m_pModeStart.OnClick(gs);
        }
    }

    /// <summary>
    /// Answer of the gem-confirm popup. The request is sent only on OK.
    /// </summary>
    public void SendCompleteFunc(bool bOK)
    {
        if (bOK)
        {
            SendComplete();
        }
    }

    /// <summary>
    /// Answer of the "not enough party" popup. On OK the friend screen opens with the slots as they
    /// are.
    /// </summary>
    public void PopupNeedMoreUnit(bool bOK)
    {
        if (bOK == false)
        {
            return;
        }
      
        UIManager.Instance().AddUI("FriendSelUI", Accest_FriendSelUI_Callback);
    }

    public void OnPurchaseUI(UIBase pUI, int iSel)
    {
        // iSel is the int given to AddUI, so it is cast back to the PurchaseUIType that opened the
        // screen.
        PurchaseUI pUIPurchase = pUI as PurchaseUI;
        pUIPurchase.RefreshPurchase((PurchaseUIType)iSel);
    }


	public override bool Update()
	{
		// The mode helper is updated first, on every frame, even when the screen is about to
		// close.
		m_pModeStart.Update();

        // CloseUI sets the count to 2, so the first Update lowers it to 1 and the second calls
        // ReleaseUI and returns false, skipping everything below.
        if (m_iCloseCount > 0 )
        {
            m_iCloseCount--;
            if (m_iCloseCount == 0)
            {
                ReleaseUI();
                return false;
            }

        }

        // Once the result UI exists, the instant-clear guard is released so the screen accepts
        // clicks again.
        if (m_bStageInstanceComplete && UIManager.Instance().GetUI("StageInstanceCompleteUI") != null)
        {
            m_bStageInstanceComplete = false;

        }

        // 장비 강화 창이 열려 있으면 캐릭터 정보 버튼을 비활성화 시켜준다.
        if (UIManager.Instance().GetUI("FormationUI") != null)
        {
            SetEnabled(m_pButtonHero, false, true);
        }
        else
        {
            SetEnabled(m_pButtonHero, true, true);
        }

        // 맵 선택 창을 여는 중이면 체크
        if (m_bMapSelLoad)
        {
            MapSelUI pMapSelUI = (MapSelUI)UIManager.Instance().GetUI("MapSelUI");
			if( pMapSelUI != null && pMapSelUI.IsLoadMap() )
			{
				m_bMapSelLoad = false;
                m_iCloseCount = 2;
			}
		}

		base.Update();

        // 플레이 코인 남은 시간 갱신
        if (m_pPlayCoinLabel != null)
        {
            if (JCNetworkManager.Instance.m_eStagePlayType == eSelStageType.MineStage)  // 채굴
            {
                int iCurMineCoin = JCNetworkManager.Instance.m_iMineCoin;
                // The mine-coin cap is the numeric value of an enum member cast to int; normal
                // stages read the energy cap from the network manager.
                int iMaxMineCoin = (int)EUserPointZO.EUserPointZO_Energy_ConstMineCoin;
                long lTargetTime = JCNetworkManager.Instance.m_iMineCoinRecoveryTime;
                

                // At or above the cap the current amount is shown with NGUI colour tags and no
                // timer. Below it the remaining recovery time is added, for example "3/5 (time)".
                if (iCurMineCoin >= iMaxMineCoin)
                {
                    m_pPlayCoinLabel.text = "[1FFFFC]" + iCurMineCoin + "[FFFFFF]/" + iMaxMineCoin;
                }
                else
                {
                    m_pPlayCoinLabel.text = "" + iCurMineCoin + "/" + iMaxMineCoin + " (" + DataManager.Instance().GetRemainTimeString(lTargetTime) + ")";
                }
            }
            else // 일반 스테이지
            {
                int iCurPlayCoin = JCNetworkManager.Instance.GetEnergy();
                int iMaxPlayCoin = JCNetworkManager.Instance.GetEnergyMax();
                long lTargetTime = JCNetworkManager.Instance.GetEnergyTime();

                if (iCurPlayCoin >= iMaxPlayCoin)
                {
                    m_pPlayCoinLabel.text = "[1FFFFC]" + iCurPlayCoin + "[FFFFFF]/" + iMaxPlayCoin;
                }
                else
                {
                    m_pPlayCoinLabel.text = "" + iCurPlayCoin + "/" + iMaxPlayCoin + " (" + DataManager.Instance().GetRemainTimeString(lTargetTime) + ")";
                }
            }
        }

        // 게임 시작이 되었는지 체크
        if (CheckPlayStage() == true)
        {
            UIManager.Instance().SetUIInteractiveEnable(true, true);
            return false;
        }        
        else
        {
            return true;
        }
	}

    /// <summary>
    /// 난이도 Hard Normal의 녂솬의 횟수를 리프레쉬해준다
    /// </summary>
    public void RefreshBossChance()
    {
        // Refreshes the boss play counter and the buy-chance button for the selected stage.
        StageInfo pStageInfo = null;

        if (JCNetworkManager.Instance.m_eStagePlayType == eSelStageType.MineStage)
        {
            pStageInfo = DataManager.Instance().GetMineStageInfo(JCNetworkManager.Instance.GetSelStage());
        }
        else
        {
            pStageInfo = DataManager.Instance().GetStageInfo(JCNetworkManager.Instance.GetSelStage());
        } 
        
        // Both numbers come from the play-count getters and fill the "BossStage_RemainCount" text
        // as {0} and {1}. For example, 2 and 3 fill the format with 2 and 3.
        int iResetCnt = JCNetworkManager.Instance.GetBossStagePlayCount(pStageInfo.m_Index);
        int iResetCntMax = JCNetworkManager.Instance.GetBossStagePlayCountMax(pStageInfo.m_Index);
        string pRemainCountString = DataManager.Instance().GetGameText("BossStage_RemainCount");

        if (pRemainCountString != null)
        {
            m_pLabelBossChance.text = string.Format(pRemainCountString, iResetCnt, iResetCntMax);
        }
        // m_pLabelBossChance is assigned by Refresh only for a boss stage with a score of 1 or
        // more, which is the same condition under which Refresh calls this method.
        SetActive(m_pLabelBossChance, true);

        // The buy button appears only when the play count is zero or below, which is the case in
        // which Start and Complete open the challenge purchase screen.
        if (iResetCnt <= 0)
        {
            SetActive(m_pButtonBossChance, true);
        }
        else
        {
            SetActive(m_pButtonBossChance, false);
        }
    }

	/// <summary>
	/// 刷新显示钻石的数量部分
	/// </summary>
	/// <returns><c>true</c>, if time number was refreshed, <c>false</c> otherwise.</returns>
	/// <param name="nItemCnt">N item count.</param>
    public bool RefreshTimeNumber( out int nItemCnt )
    {
        // Any owned material whose etc data has ID 2000 selects the item path, whatever its count:
        // the label shows that count, the item sprite is used, and the flag is cleared. The first
        // such entry found ends the scan.
        Dictionary<int, JCItemMaterial> dicMater = JCNetworkManager.Instance.GetItemMaterialDic();

        foreach (JCItemMaterial pItem in dicMater.Values)
        {
            ItemEtcData pEtcData = DataManager.Instance().GetItemEtcData(pItem.m_TID);
            if (pEtcData != null && pEtcData.iID == 2000)
            {
                nItemCnt = pItem.m_Count;
                m_pLabelTimeNumber.text = "" + pItem.m_Count;
                m_pInstanceItem.spriteName = "InstanceItem";
                m_bTimeNumberZero = false;
                return m_bTimeNumberZero;
            }
        }

        // With no such material, the instant-clear price for action index 0 is shown with the gem
        // sprite, and m_bTimeNumberZero becomes true. Both paths return the new flag value.
        PriceData pData = DataManager.Instance().GetUserActionPrice(EUserActionType.EUserActionType_StageImmediately, 0);
        m_pLabelTimeNumber.text = "" + pData.m_Amount;
        nItemCnt = pData.m_Amount;
        m_pInstanceItem.spriteName = "GemIcon";
 
        m_bTimeNumberZero = true;
        return m_bTimeNumberZero;
    }

    /// <summary>
    /// Called with the chosen friend's account UID. It first sends any pending slot change, then
    /// sends the start request with OnEnterStage as its callback.
    /// </summary>
    public void StartGame(long FriendAccountUID)
    {
        // 모드에 따라 멤버 정보가 교체 될 수 있으므로 이부분에 추가하면 됩니다.
        if (m_pModeStart != null && m_pModeStart.m_bChangeUnit == true)
        {
            m_pModeStart.SendChangeSlot(null);
        }

        // Set before the request, so OnClick and CloseUI stay blocked until OnEnterStage answers.
        m_bReadyStage = true;
		JCNetworkManager pJCNetworkManager = JCNetworkManager.Instance;
		if ( pJCNetworkManager.m_eStagePlayType != eSelStageType.MineStage )
		{
			StageInfo pStageInfo = null;
			pStageInfo = DataManager.Instance().GetStageInfo( JCNetworkManager.Instance.GetSelStage() );
			EDifficultyType eType = (EDifficultyType)pStageInfo.m_World;
			// Season-two maps always send both boosters as off. Other normal stages send the flags
			// stored for this difficulty, and mine stages use their own start request without
			// boosters.
			if( JCNetworkManager.Instance.IsSeaonType( pStageInfo, SeasonMapType.SeasonTwoMap ) )
			{
				pJCNetworkManager.SendStageStartReq(OnEnterStage, FriendAccountUID, false, false);
			}
			else
			{
				pJCNetworkManager.SendStageStartReq(OnEnterStage, FriendAccountUID, DataManager.Instance().m_bBoosterItem_GetExp[(int)eType], DataManager.Instance().m_bBoosterItem_GetItem[(int)eType]);
			}
		}
		else
		{
			pJCNetworkManager.SendMineStartReq(OnEnterStage, FriendAccountUID);
		}
    }

    public void TutorialStartGame(long FriendAccountUID)
    {
        // The tutorial skips the server: it marks the tutorial play type, switches straight to the
        // game scene and sets the end score to 3.
        m_bReadyStage = true;
        JCNetworkManager.Instance.m_PlayStageType = EPlaySlotType.EPlaySlotType_Tutorial;

        StageInfo pStageInfo = DataManager.Instance().GetStageInfo( JCNetworkManager.Instance.GetSelStage() );

        SceneManager.Instance().ChangeScene(SceneType.EScene_Game);

        JCNetworkManager.Instance.m_iEndGameScore = 3;
    }

	/// <summary>
	/// 释放当前界面
	/// </summary>
    public override void Release()
	{
		// 관련된 UI가 변경되어 있다면 저장하게 한다.	  
		if( m_bBoosterItemChange == true )
		{
			// The booster flags are saved only when BoosterItemCheakChange recorded a change while
			// this screen was open.
			DataManager.Instance ().SaveStageBoosterItem ();
		}		
		
		base.Release();
	}

	/// <summary>
	/// 释放这两个界面用于跳转 FormationUI是强化的界面
	/// </summary>
    public void ReleaseUI()
    {
        // Called by Update when the close countdown ends. It removes FormationUI if it is open,
        // then this screen.
        if (UIManager.Instance().GetUI("FormationUI") != null)
        {
            UIManager.Instance().RemoveUI("FormationUI");
        }

        UIManager.Instance().RemoveUI("MapStartUI");
    }

    /// <summary>
    /// Always returns true. It does nothing more while a countdown or map load is running,
    /// otherwise starts the two-Update countdown and, unless a stage start is pending, restores the
    /// screen that opened this one.
    /// </summary>
    public override bool CloseUI()
    {
        if (m_iCloseCount > 0)
        {
            return true;
    }

        // 맵 선택창을 여는 중이면
        if (m_bMapSelLoad)
        {
            return true;
        }

        m_iCloseCount = 2;

        if (m_bReadyStage == false)
        {
            CharacterInfoUI pCharacterInfoUI = UIManager.Instance().GetUI("CharacterInfoUI") as CharacterInfoUI;
            HeroUI pHeroUI = UIManager.Instance().GetUI("HeroUI") as HeroUI;
            // Goes back to the character info chain when both CharacterInfoUI and HeroUI are open
            // and HeroUI allows closing; otherwise it falls back to the map select screen.
            if(pCharacterInfoUI != null && pHeroUI != null && pHeroUI.IsPossibleClose())
            {
                AllBGUI pAllBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
                if (pAllBGUI != null)
                {
                    pAllBGUI.SetActiveTopMenu(true);
                }

                // The character info, combine and location screens hidden by the HeroButton branch
                // of OnClick are shown again and refreshed here.
                pCharacterInfoUI.SetActive(true);                           // 캐릭터 정보 창 다시 보여준다.
                pCharacterInfoUI.RefreshNowChInfo(true);                   // 조합 버튼, Lv 정보등 리프레쉬

                CombineUI pCombineUI = UIManager.Instance().GetUI("CombineUI") as CombineUI;           // 조합 버튼 보여준다.
                if (pCombineUI != null)
                {
                    pCombineUI.SetActive(true);
                    pCombineUI.RefreshNowItem();
                }

                LocationUI pLocationUI = UIManager.Instance().GetUI("LocationUI") as LocationUI;        // 인장 버튼을 보여준다.
                if (pLocationUI != null)
                {
                    pLocationUI.SetActive(true);
                }
            }                                                                            
            else                                                                                        // 스테이지 선택창을 보여준다.
            {
                MapSelUI pMapSelUI = UIManager.Instance().GetUI("MapSelUI") as MapSelUI;
                if (pMapSelUI == null)
                {
                    // 맵 선택창을 열때까지 기다림.
                    m_iCloseCount = 0;
                    m_bMapSelLoad = true;
                    // The chapter auto-position is cleared before the map select screen opens.
                    // Update or OnMapSelUI later restart the countdown when its map has loaded.
                    MapSelUI.SetChapterAutoPos(ChapterPos.None);
                    UIManager.Instance().AddUI("MapSelUI", OnMapSelUI);
                }
                else
                {
                    // An existing map select screen is shown again and its map reloaded, so the
                    // countdown set above can run straight away.
                    pMapSelUI.SetActive(true);
                    pMapSelUI.ReloadMap();
                    AllBGUI pAllBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
                    if (pAllBGUI != null)
                    {
                        pAllBGUI.SetActiveTopMenu(true);
                    }
            }
            }
        }

        Debug.Log("CloseUI CloseUI end!!!!!!!!");

        return true;
    }

    void OnMapSelUI(UIBase pUI, int iSel)
    {
        // Runs when MapSelUI is created. If its map has already loaded at this point, the close
        // countdown starts here rather than in Update.
        if (m_bMapSelLoad)
        {
            MapSelUI pMapSelUI = (MapSelUI)pUI;
            if (pMapSelUI != null && pMapSelUI.IsLoadMap())
            {
                m_bMapSelLoad = false;
                m_iCloseCount = 2;
            }
        }
    }

    /// <summary>
    /// 发送给从服务器 结束战斗的请求
    /// </summary>
    public void SendComplete()
    {
        // A second call while a request is in progress does nothing.
        if (m_bStageInstanceComplete == true)
        {
            return;
        }

        // 처리 중에 대기 상태로 인해 UI가 배치시 ...
        m_bServerWait = true;
        m_bStageInstanceComplete = true;

        // Experience, experience percent and level from before the clear are stored in
        // StageInstanceCompleteUI's static fields before the request is sent.
        StageInstanceCompleteUI.m_iBeforeExp = JCNetworkManager.Instance.GetEXP();
        StageInstanceCompleteUI.m_fBeforeExpPer = JCNetworkManager.Instance.GetEXPPercent();
        StageInstanceCompleteUI.m_iBeforeLv = JCNetworkManager.Instance.GetLV();

		// A mine stage sends the mine's own instant clear; OnLeave clears the wait flags for both.
		if( JCNetworkManager.Instance.m_eStagePlayType == eSelStageType.MineStage )
		{
			JCNetworkManager.Instance.SendMineImmediatelyReq(OnLeave, m_bTimeNumberZero ? 1 : 0, 1);
		}
		else
		{
	        StageInfo pStageInfo = null;
	        pStageInfo = DataManager.Instance().GetStageInfo(JCNetworkManager.Instance.GetSelStage());
	        EDifficultyType eType = (EDifficultyType)pStageInfo.m_World;
	        // The first value is 1 when the clear is paid in gems and 0 when the owned item is
	        // used. Season-two maps again send both boosters as off.
	        if (m_bTimeNumberZero)  // gem 소모해서 완료 처리
	        {
                if (JCNetworkManager.Instance.IsSeaonType(pStageInfo, SeasonMapType.SeasonTwoMap))
                {
                    JCNetworkManager.Instance.SendStageImmediatelyReq(OnLeave, 1, 1, false, false);
                }
                else
                {
                    JCNetworkManager.Instance.SendStageImmediatelyReq(OnLeave, 1, 1, DataManager.Instance().m_bBoosterItem_GetExp[(int)eType], DataManager.Instance().m_bBoosterItem_GetItem[(int)eType]);
                }
	        }
	        else
	        {
                if (JCNetworkManager.Instance.IsSeaonType(pStageInfo, SeasonMapType.SeasonTwoMap))
                {
                    JCNetworkManager.Instance.SendStageImmediatelyReq(OnLeave, 0, 1, false, false);
                }
                else
                {
                    JCNetworkManager.Instance.SendStageImmediatelyReq(OnLeave, 0, 1, DataManager.Instance().m_bBoosterItem_GetExp[(int)eType], DataManager.Instance().m_bBoosterItem_GetItem[(int)eType]);
                }
	        }
		}
	}

	/// <summary>
	/// 改装设置槽的处理
	/// </summary>
	/// <param name="sError">S error.</param>
    public void OnChangeSlot(short sError)
    {
    }

    //
    public void UICallback_Err_VipShortage(UIBase pUi, int nSel)
    {
        // Setup callback of the VIP-shortage popup. It relabels every label whose parent is named
        // "PopupOKButton" with the VIP info text.
        GameObject pParent = pUi.GetParentUI();

        UILabel[] labels = pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i].transform.parent.name == "PopupOKButton")
            {
                labels[i].text = DataManager.Instance().GetGameText("PurchaseUI_VIPInfoView");
            }
        }
    }

    public void UICallback_PurchaseGemUI(UIBase pUi, int nSel)
    {
        if (pUi == null)
        {
            return;
        }

        // nSel is the VIP benefit type given to AddUI. The level at which that benefit unlocks is
        // passed to the gem purchase screen.
        int vipLevel = DataManager.Instance().GetVIPBenefitOpenLevel((EVIPBenefitType)nSel);
        PurchaseGemUI pPurchaseGemUI = (PurchaseGemUI)pUi;
        pPurchaseGemUI.SettingVip(vipLevel);
    }

    public void PopupCallBack_Err_VipShortage( bool bOK )
    {
        if (bOK == false)
        {
            return;
        }

        // On OK, opens the gem purchase screen for the Start benefit unless it is already open.
        PurchaseGemUI pPurchaseGemUI = (PurchaseGemUI)UIManager.Instance().GetUI("PurchaseGemUI");
        if (pPurchaseGemUI == null)
        {
            UIManager.Instance().AddUI("PurchaseGemUI",UICallback_PurchaseGemUI, (int)EVIPBenefitType.Start);
        }
    }

    public void PopupCallBack_EVIPBenefitType_StagePlayCount(bool bOK)
    {
        if (bOK == false)
        {
            return;
        }

		// Same as the handler above, but for the stage play-count benefit.
		PurchaseGemUI pPurchaseGemUI = (PurchaseGemUI)UIManager.Instance().GetUI("PurchaseGemUI");
		if( pPurchaseGemUI == null )
		{
        	UIManager.Instance().AddUI("PurchaseGemUI",UICallback_PurchaseGemUI, (int)EVIPBenefitType.EVIPBenefitType_StagePlayCount);
		}
    }

    //
    public void OnLeave(short sError)
    {
        // Answer of both instant-clear requests. The server wait ends whatever the result.
        m_bServerWait = false;

        if (sError == 0)
        {
            // NetWork Pakcet 돌실시 Wait Function이 여러개 생긴다
            if (UIManager.Instance().GetUI("StageInstanceCompleteUI") == null)
            {
                UIManager.Instance().AddUI("StageInstanceCompleteUI", StageInstanceCompleteUI_Callback, UIManager.Instance().m_pReplayInfo.iSelItem);
            }
            else
            {
                m_bStageInstanceComplete = false;
                StageInstanceCompleteUI.m_bServerWait = false;
            }

			int nItemCnt;
            // After a clear the owned counts have changed, so the price label and both booster
            // buttons are redrawn. Reapplying the boosters also turns off any flag whose item
            // count fell to 0.
            RefreshTimeNumber(out nItemCnt);
            BoosterItemCheakChange(EBOOSTERITEM.E_EXP, true);
            BoosterItemCheakChange(EBOOSTERITEM.E_ITEM, true);

			if( m_bBoss )
			{
                RefreshBossChance();
			}
        }
        else
        {
            // Error 201 clears the guards and opens the VIP-upgrade popup. Every other error only
            // clears the guards.
            if(sError == 201)
            {
                m_bStageInstanceComplete = false;
                StageInstanceCompleteUI.m_bServerWait = false;

                // 원활한 플레이를 위해 VIP 레벨을 업해 주세요!
                string pCoinBuy = DataManager.Instance().GetGameText("PurchaseUI_VIPUp_ThisUse");
                UIManager.Instance().OpenPopup(PopupCallBack_Err_VipShortage, UICallback_Err_VipShortage, pCoinBuy, ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel);
                return;
            }

            m_bStageInstanceComplete = false;
            StageInstanceCompleteUI.m_bServerWait = false;
        }
    }

    // 
    public void StageInstanceCompleteUI_Callback(UIBase pUI, int iSel)
    {
        // Passes the result value to the result screen, then releases both instant-clear guards.
        m_pStageInstanceCompleteUI = (StageInstanceCompleteUI)pUI;
        m_pStageInstanceCompleteUI.SetWinResult(iSel);

        m_bStageInstanceComplete = false;
        StageInstanceCompleteUI.m_bServerWait = false;
    }

	//--------------
    public void OnEnterStage(short Error)
    {
        FriendSelUI pFriendSelUI = null;
        // On failure the pending-start flag is cleared so buttons work again, and the friend
        // screen is reset so another start can be tried.
        if (Error != 0)
        {
            m_bReadyStage = false;

            pFriendSelUI = UIManager.Instance().GetUI("FriendSelUI") as FriendSelUI;
            if (pFriendSelUI != null )
            {
                pFriendSelUI.RePlayUI();
            }

            return ;
        }

        // On success all UI input is blocked and the friend screen plays its start effect.
        // CheckPlayStage then waits for that effect before changing scenes.
        UIManager.Instance().SetUIInteractiveEnable(false, true); // 전투 준비 중일 때는 UI를 조작 못하게
        m_bStageSuccess = true;
        pFriendSelUI = UIManager.Instance().GetUI("FriendSelUI") as FriendSelUI;
        if (pFriendSelUI != null )
        {
            pFriendSelUI.PlayStartEffect();
        }
    }


	public bool CheckPlayStage()
	{
        // Returns true only on the Update call that issues the scene change. That requires a
        // successful start and a FriendSelUI whose start effect has finished.
        if (m_bStageSuccess == false)
        {
            return false;
        }

        FriendSelUI pFriendSelUI = UIManager.Instance().GetUI("FriendSelUI") as FriendSelUI;
        if (pFriendSelUI == null || pFriendSelUI.IsPlayEffectEnd() == false)
        {
            return false;
        }

        // The play type is set back to stage, undoing the value TutorialStartGame may have left,
        // before the hero UI is removed and the game scene is loaded.
        JCNetworkManager.Instance.m_PlayStageType = EPlaySlotType.EPlaySlotType_Stage;
        LobbyScene pLobbyScene = SceneManager.Instance().GetScene(SceneType.EScene_Lobby) as LobbyScene;
        if (pLobbyScene != null)
        {
            pLobbyScene.RemoveHeroUI();
        }

        SceneManager pSceneManager = SceneManager.Instance();
        if (pSceneManager != null)
        {
            SceneManager.Instance().ChangeScene(SceneType.EScene_Game);
        }

        m_bStageSuccess = false;
        return true;
    }

	public bool ChangeUnitSlot(int iUID)
	{
		// Delegates to the mode helper and returns its result.
		return m_pModeStart.ChangeUnitSlot( iUID );
	}

	public override void SetActive( bool bActive )
	{
		base.SetActive( bActive );
        UnityEngine.Debug.Log("MapStartUI SetActive() " + bActive);

		// Each time the screen is shown, the top menu is hidden, the slot type and NEW mark are
		// refreshed, the play-coin icon and tooltip are restored for non-mine stages, and both
		// booster flags are reapplied.
		if( bActive == true )
		{
			AllBGUI pAllBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
			if( pAllBGUI != null )
			{
				pAllBGUI.SetActiveTopMenu(false);
			}

			// 스테이지 진입 연출중일 때
			// UI가 튀어나오면 안되니까, UI는 항상 최신값 갱신해주기
			m_pModeStart.SetSlotType( EPlaySlotType.EPlaySlotType_Stage, false );

			if (m_pButtonHero != null)
			{
				//z NEW image active contorl
				SetNewIcon(m_pButtonHero.gameObject, "NewImg", JCNetworkManager.Instance.IsCheckHeroNew());
			}            

            if (JCNetworkManager.Instance.m_eStagePlayType != eSelStageType.MineStage)  // 채굴이 아닐때
            {
                m_pSpriteCoin.spriteName = "PlayCoinIcon";
                m_pSpriteCoin.transform.localScale = new Vector3(32.0f, 48.0f, 1.0f);
                SetTip("CoinButton", DataManager.Instance().GetGameText("PlayCoin"), DataManager.Instance().GetGameText("PlayCoinTip"), 0.0f, 0.0f, 0.5f);
            }

            BoosterItemCheakChange(EBOOSTERITEM.E_EXP, true);
            BoosterItemCheakChange(EBOOSTERITEM.E_ITEM, true);
		}
	}    

    public void Refresh()
    {
		// Rebuilds every panel from the selected stage. Create calls it once, and it works only on
		// children of m_pParent.
		StageInfo pStageInfo = null;
        if (JCNetworkManager.Instance.m_eStagePlayType == eSelStageType.MineStage)
        {
            pStageInfo = DataManager.Instance().GetMineStageInfo(JCNetworkManager.Instance.GetSelStage());
        }
        else
        {
            pStageInfo = DataManager.Instance().GetStageInfo(JCNetworkManager.Instance.GetSelStage());
        }       

		EDifficultyType eType = (EDifficultyType) pStageInfo.m_World ;

		// Boss인지 체크
		bool bBossStage = false;
		for( int iIndex = 0; iIndex < pStageInfo.m_SpawnList.Count; iIndex++ )
		{
			if( pStageInfo.m_SpawnList[iIndex].m_Boss == 1 )
			{
				bBossStage = true;
				break;
			}
		}

		AllBGUI pAllBGUI = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
		if( pAllBGUI != null )
		{
			pAllBGUI.SetActiveTopMenu(false);
		}

		m_bBoss = bBossStage;

        // A mine stage keeps a score of 0, which hides all stars and the boss chance panel.
        int iScore = 0;
        if (JCNetworkManager.Instance.m_eStagePlayType != eSelStageType.MineStage)
        {
            iScore = JCNetworkManager.Instance.GetStageScore(JCNetworkManager.Instance.GetSelStage());
        }

        UISprite[] xxx = m_pParent.GetComponentsInChildren<UISprite>(true);
        int i = 0;

        // Stars light up by score: a score of 2 shows StarSprite1 and StarSprite2 and hides
        // StarSprite3.
        for (i = 0; i < xxx.Length; ++i)
        {
            if (xxx[i].name == "StarSprite1")
            {
                if (iScore >= 1) 
                {
                    xxx[i].gameObject.SetActive(true);
                }
                else
                {
                    xxx[i].gameObject.SetActive(false);
                }
            }
            else if (xxx[i].name == "StarSprite2")
            {
                if (iScore >= 2)
                {
                    xxx[i].gameObject.SetActive(true);
                }
                else
                {
                    xxx[i].gameObject.SetActive(false);
                }

            }
            else if (xxx[i].name == "StarSprite3")
            {
                if (iScore >= 3)
                {
                    xxx[i].gameObject.SetActive(true);
                }
                else
                {
                    xxx[i].gameObject.SetActive(false);
                }

            }
			else if( xxx[i].name == "InstanceItem" )
			{
	            // This must be found before the label loop below, because RefreshTimeNumber
	            // changes this sprite when PriceLabel is reached.
	            m_pInstanceItem = xxx[i];
			}
        }

        Transform[] xxx1 = m_pParent.GetComponentsInChildren<Transform>(true);

        Transform pBoostPanel = null;

        for (i = 0; i < xxx1.Length; ++i)
        {
            if (xxx1[i].name == "RewardPanel")
            {
                if (JCNetworkManager.Instance.m_eStagePlayType != eSelStageType.MineStage)
                {
                    xxx1[i].gameObject.transform.localPosition = new Vector3(m_pRewardPanelFirstPosition.x, m_pRewardPanelFirstPosition.y, m_pRewardPanelFirstPosition.z);
                }
                else
                {
                    // Mine stages move the reward panel to (0, -70, 0). Normal stages get back the
                    // position captured in Create.
                    xxx1[i].gameObject.transform.localPosition = new Vector3(0.0f, -70.0f, 0.0f);
                }
            }
            else if (xxx1[i].name == "BoostPanel")
            {
                // The booster panel is hidden on season-two maps and on mine stages. Only normal
                // stages show it at its original position.
                if (JCNetworkManager.Instance.IsSeaonType(pStageInfo, SeasonMapType.SeasonTwoMap))
                {
                    xxx1[i].gameObject.SetActive(false);
                }
                else
                {
                    if (JCNetworkManager.Instance.m_eStagePlayType != eSelStageType.MineStage)
                    {
                        xxx1[i].gameObject.SetActive(true);
                        pBoostPanel = xxx1[i];
                        xxx1[i].gameObject.transform.localPosition = new Vector3(m_pBoosterPanelFirstPosition.x, m_pBoosterPanelFirstPosition.y, m_pBoosterPanelFirstPosition.z);
                    }
                    else
                    {
                        xxx1[i].gameObject.SetActive(false);
                    }
                }
            }
            else if (xxx1[i].name == "CompletePanel")
            {
                // On a mine stage the instant-clear panel shows only when the network manager's
                // mine instant mode is on; normal stages always show it.
                if (JCNetworkManager.Instance.m_eStagePlayType == eSelStageType.MineStage)
                {
                    if (JCNetworkManager.Instance.m_bMineInstantMode)
                    {
                        xxx1[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        xxx1[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    xxx1[i].gameObject.SetActive(true);
                }
            }
            else if (xxx1[i].name == "ChanceLeftPanel")
            {
                // Boss stages that have been cleared at least once show the remaining-play panel.
                if (bBossStage && iScore >= 1)
                {
                    SetActive(xxx1[i].gameObject, true);
                }
                else
                {
                    SetActive(xxx1[i].gameObject, false);
                }
            }
        }

        // Called without the include-inactive argument, so Unity returns only active labels, and
        // labels under a panel hidden just above are skipped.
        UILabel[] xxx3 = m_pParent.GetComponentsInChildren<UILabel>();
        for (i = 0; i < xxx3.Length; ++i)
        {
            if (xxx3[i].name == "CoinPoint")
            {
                m_pPlayCoinLabel = xxx3[i];
            }
            else if (xxx3[i].name == "PriceLabel")
            {
                m_pLabelTimeNumber = xxx3[i];
				int nItemCnt;
                RefreshTimeNumber( out nItemCnt );
            }
            else if (xxx3[i].name == "ChanceLeftLabel")
            {
                if (bBossStage && iScore >= 1)
                {
                    // Assigned only under the same condition that later calls RefreshBossChance.
                    m_pLabelBossChance = xxx3[i];
                }
            }
        }

        UIButton[] xxx4 = m_pParent.GetComponentsInChildren<UIButton>(true);

        for (i = 0; i < xxx4.Length; ++i)
        {
            if (xxx4[i].name == "HeroButton")
            {
                 m_pButtonHero = xxx4[i];
            }
            else if (xxx4[i].name == "ChanceBuyButton")
            {
                m_pButtonBossChance = xxx4[i];
            }
            else if (xxx4[i].name == "EXPBoost")
            {
                m_pEXPBoost = xxx4[i];
                // Each booster button's state is drawn as soon as the button is found, using the
                // flag stored for this difficulty.
                BoosterItemCheakChange(EBOOSTERITEM.E_EXP, true);
            }
            else if (xxx4[i].name == "ItemBoost")
            {
                m_pItemBoost = xxx4[i];
                BoosterItemCheakChange(EBOOSTERITEM.E_ITEM, true);
            }
        }

		if( bBossStage && iScore >= 1 )
		{
            RefreshBossChance();
		}

		// A 3-star normal stage triggers TutorialManager.ExecuteUseTime for this screen.
		if( iScore == 3 && JCNetworkManager.Instance.m_eStagePlayType != eSelStageType.MineStage )
		{
			TutorialManager.ExecuteUseTime( this );
		}

        RefreshUIPanels();
    }

	/// <summary>
	/// 打开好友选择界面
	/// </summary>
    public void OpenFriendSelUI()
    {
        // Opens the friend screen, which receives the entry cost through
        // Accest_FriendSelUI_Callback.
        UIManager.Instance().AddUI("FriendSelUI", Accest_FriendSelUI_Callback);
    }

    /// <summary>
    /// Selects which booster GetBoosterItemID and BoosterItemCheakChange work on: E_EXP uses the
    /// first ID table and the EXP flags, and E_ITEM the second table and the ITEM flags.
    /// </summary>
    public enum EBOOSTERITEM
    {
        E_EXP = 0,
        E_ITEM,
    };

    public override bool IsPossibleClose()
    {
        // Closing is refused only while the countdown started by CloseUI or the map load is still
        // running.
        if(m_iCloseCount > 0)
        {
            return false;
        }

        return true;
    }
}
