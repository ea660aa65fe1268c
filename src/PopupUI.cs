/*
 * Drives a shared modal popup. Create finds the body and title labels under the popup root, and
 * callers then set it up through SetPopupType, SetTitle, SetText, SetPaymentInfo and SetFunction
 * before the player clicks. SetPopupType has to run before SetPaymentInfo, because SetPaymentInfo
 * branches on the stored popup type to pick a shortage message or to fill in the price box. Clicks
 * go from OnClick to PopupClick. For a shortage popup, OK opens a purchase page on the ALLBG UI;
 * for a payment popup, OK checks the balance and may open a follow-up shortage popup. The stored
 * callback is given true after OK and false on cancel or close.
 */
using UnityEngine;
using LitJson;

public class PopupUI : UIBase
{
    /// <summary>
    /// Set by SetFunction. CloseUI invokes it with false and PopupClick invokes it with true after
    /// handling OK.
    /// </summary>
    private PopupCallBack m_pCallFunc;
    private UILabel m_PopupTitle;
    private UILabel m_PopupText;
    /// <summary>
    /// Set by SetPopupType. SetPaymentInfo, OnClick and PopupClick all branch on this value, so it
    /// must be set before they run.
    /// </summary>
    private ePopupType m_eNowType;
    /// <summary>
    /// Pay type code stored by SetPaymentInfo. It selects the shortage text, the icon sprite, the
    /// balance source checked on OK and the purchase page that is opened.
    /// </summary>
    private int m_iPayType;
    /// <summary>
    /// Amount that PopupClick compares against the current balance when OK is pressed on a payment
    /// popup.
    /// </summary>
    private int m_iPay;
    /// <summary>
    /// Cancel or close button whose click was deferred to the limited-item UI on an energy shortage
    /// popup. ShowLimitedUICallbackFunc_Energy replays it through PopupClick.
    /// </summary>
    private GameObject m_pEnergyOnClickGameObject;

    /// <summary>
    /// Default body text per popup type, indexed by the enum's integer value in SetPopupType.
    /// Create fills only index 0, so other entries hold null unless they are assigned elsewhere.
    /// </summary>
    private string[] m_PopupTexts = new string[5];
    private Vector3[] m_PopupScales = new Vector3[5];

    public PopupUI()
    {
    }
    public override void Create()
    {
        base.Create();
        // base.Create is expected to provide the popup root. Without it no labels are found, and
        // SetTitle and SetText silently do nothing.
        if(m_pParent == null)
        {
            return;
        }

        m_PopupTexts[0] = "";
        m_PopupScales[0] = new Vector3(640,360);        

        UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>();
        int i = 0;

        // The true argument includes inactive children, so labels hidden in the prefab are still
        // found. If several labels share a name, the last one in traversal order is kept.
        UILabel[] their = m_pParent.GetComponentsInChildren<UILabel>(true);
        for(i = 0; i < their.Length; i++)
        {
            if(their[i].name == "Text")
            {
                m_PopupText = their[i];
            }
            else if(their[i].name == "TitleLabel")
            {
                m_PopupTitle = their[i];
            }
        }
    }
    public void SetTitle(string strText)
    {
        if(m_PopupTitle == null)
        { return; }

        // A null or empty title hides the title label instead of showing a blank bar.
        if(!string.IsNullOrEmpty(strText))
        {
            SetActive(m_PopupTitle,true);
            m_PopupTitle.text = strText;
        }
        else
        {
            SetActive(m_PopupTitle,false);
        }
    }
    public void SetText(string strText)
    {
        // Quietly ignores the call if Create never found a label named Text.
        if(m_PopupText == null)
        { return; }

        m_PopupText.text = strText;
    }

    public void SetPaymentInfo(int iPayType, int iPayment)
    {
        m_iPay = iPayment;
        m_iPayType = iPayType;

        // Shortage popups only need their body text. The localized key for the pay type is looked
        // up, and a hard-coded Korean fallback is used when the lookup returns null or empty. Pay
        // types not listed leave the current text unchanged.
        if(m_eNowType == ePopupType.ePopup_EnoughMoney)
        {
            string strText; 
            if(m_iPayType == 2004)
            {
                strText = DataManager.Instance().GetGameText("PopupUI_LackGoldGoBuyPage");
                if(string.IsNullOrEmpty(strText) == true)
                {
                    strText = "금화가 부족합니다. 구매 페이지로 이동하시겠습니까?";
                }
                SetText(strText);
            }
            else if(m_iPayType == 2005)
            {
                strText = DataManager.Instance().GetGameText("PopupUI_LackCashGoBuyPage");
                if(string.IsNullOrEmpty(strText) == true)
                {
                    strText = "보석이 부족합니다. 구매 페이지로 이동하시겠습니까?";
                }
                SetText(strText);
            }
            else if( m_iPayType == 2011 )
            {
                strText = DataManager.Instance().GetGameText("PopupUI_LackEnergyGoBuyPage");
                if(string.IsNullOrEmpty(strText) == true)
                {
                    strText = "에너지가 부족합니다. 구매 페이지로 이동하시겠습니까?";
                }
                SetText(strText);
            }
            else if( m_iPayType == 2012 )
            {
                strText = DataManager.Instance().GetGameText("PopupUI_LackCompassGoBuyPage");
                if(string.IsNullOrEmpty(strText) == true)
                {
                    strText = "나침반이 부족합니다. 구매 페이지로 이동하시겠습니까?";
                }
                SetText(strText);
            }
            else if( m_iPayType == 3799 )
            {
                strText = DataManager.Instance().GetGameText("PopupUI_LackMineGoBuyPage");
                if(string.IsNullOrEmpty(strText) == true)
                {
                    strText = "곡괭이가 부족합니다. 구매 페이지로 이동하시겠습니까?";
                }
                SetText(strText);
            }   
            else if( m_iPayType == 2282 )
            {
                strText = DataManager.Instance().GetGameText("CostumeShop_Pincushion_shortage");
                if(string.IsNullOrEmpty(strText) == true)
                {
                    strText = "의상실재화가 부족합니다";
                }
                SetText(strText);
            }    
        }
        
        // Only payment popups go on to show the price box. Other types return here with the pay
        // type and amount already stored for PopupClick.
        if(m_eNowType != ePopupType.ePopup_Payment)
        {
            return;
        }

        int i = 0;
        // Every object named PriceBox is enabled, including ones inside inactive parents, because
        // of the true argument.
        Transform[] their = m_pParent.GetComponentsInChildren<Transform>(true);
        for(i = 0; i < their.Length; i++)
        {
            if(their[i].name == "PriceBox")
            {
                their[i].gameObject.SetActive(true);
            }
        }
        UISprite[] sprites = m_pParent.GetComponentsInChildren<UISprite>(true);        
        
        for(i = 0; i < sprites.Length; i++)
        {
            if(sprites[i].name == "PaymentImg")
            {
                // The icon follows the pay type. An unlisted pay type keeps whatever sprite
                // PaymentImg already had, but that sprite is still resized below.
                if(iPayType == 2004)
                {
                    sprites[i].spriteName = "GoldIcon";
                }
                else if(iPayType == 2005)
                {
                    sprites[i].spriteName = "GemIcon";
                }
                else if(iPayType == 2009)
                {
                    sprites[i].spriteName = "ConquestIcon";
                }
                else if(iPayType == 2007)
                {
                    sprites[i].spriteName = "ArenaIcon";
                }
                else if(iPayType == 2008)
                {
                    sprites[i].spriteName = "RaidIcon";
                }
                else if(iPayType == 3395 ) // 길드포인트
                {
                    sprites[i].spriteName = "GuildPointIcon";
                }
                else if(iPayType == 3394 ) // 길드 코인
                {
                    sprites[i].spriteName = "icon_guild";
                }
                else if(iPayType == 3446 ) // 명예의 전당 참여 티켓
                {
                    sprites[i].spriteName = "TiketIcon";
                }     
                else if( m_iPayType == 2282 )
                {
                    sprites[i].spriteName = "CostumeIcon";
                }                     
                
                sprites[i].bMakePixelPerfect = true;
                // Resizes the sprite to the native size of the newly chosen image, so icons of
                // different dimensions keep their proportions.
                sprites[i].MakePixelPerfect();
            }
        }
        UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for(i = 0; i < pLabels.Length; i++)
        {
            if(pLabels[i].name == "PriceLabel")
            {
                // Only the first PriceLabel found receives the amount; the break stops at that
                // match.
                pLabels[i].text = iPayment.ToString();
                break;
            }
        }
    }
    public override void Release()
    {
        base.Release();
    }
    public override bool CloseUI()
    {
        // The callback hears false before removal is requested, so it runs while this popup is
        // still registered with UIManager.
        if(m_pCallFunc != null)
        {
            m_pCallFunc(false);
        }
        ClosePopup();
        return true;
    }
    /// <summary>
    /// Result handler for the limited-item UI opened on an energy shortage. True closes the popup
    /// through CloseUI. False replays the stored cancel or close click through PopupClick, which
    /// also ends in CloseUI. The callback receives false on either path.
    /// </summary>
    private void ShowLimitedUICallbackFunc_Energy(bool bShow)
    {
        if(bShow)
        {
            CloseUI();
        }
        else
        {
            PopupClick(m_pEnergyOnClickGameObject);
        }
    }
    
    public override void OnClick(GameObject gs)
    {
        if(gs == null)
        {
            return;
        }

        // On an energy shortage (pay type 2011), cancel and close do not close the popup at once.
        // They call TimeEnergyBuy, open the limited-item UI with ShowLimitedUICallbackFunc_Energy
        // as its result handler, and remember the clicked button for that handler.
        if(m_eNowType == ePopupType.ePopup_EnoughMoney && m_iPayType == 2011)
        {
            if(gs.name == "PopupCancelButton" || gs.name == "PopupCloseButton")
            {
                LimitedItemManager.Instance().TimeEnergyBuy();
                LimitedItemManager.Instance().ShowLimitedUI(ShowLimitedUICallbackFunc_Energy, 0);
                m_pEnergyOnClickGameObject = gs;
                return;
            }
        }
        // Every other click, and every click on other popup types, is handled directly.
        PopupClick(gs);
    }

    private void PopupClick(GameObject gs)
    {
        if(gs == null)
        {
            return;
        }
        // Cancel and close behave the same: both go through CloseUI and report false.
        if(gs.name == "PopupCancelButton")
        {
            CloseUI();
        }
        else if(gs.name == "PopupCloseButton")
        {
            CloseUI();
        }
        else if(gs.name == "PopupOKButton")
        {
            bool bCall = true;
            // Removal is requested before the follow-up work, so any shortage popup opened below
            // is requested after this one has been asked to close. The member values read below
            // are still held by this instance.
            ClosePopup();
            if(m_eNowType == ePopupType.ePopup_EnoughMoney)
            {
                // Shortage OK opens the matching purchase page on the ALLBG UI. Types 2011 and
                // 2012 both go to the energy page. Other types, such as 2282, open nothing but
                // still fire the callback.
                AllBGUI pBGUI = (AllBGUI)UIManager.Instance().GetUI("ALLBG");
                if(pBGUI != null)
                {
                    if(m_iPayType == 2004) // 금화
                    {
                        pBGUI.PurchaseGold();
                    }
                    else if(m_iPayType == 2005) // 캐쉬
                    {
                        pBGUI.PurchaseCash();
                    }
                    else if(m_iPayType == 2011 || m_iPayType == 2012) // 에너지
                    {
                        pBGUI.PurchaseEnergy();
                    }
                    else if(m_iPayType == 3799) // 마인코인
                    {
                        pBGUI.PurchaseMine();
                    }    
                }
            }
            else if(m_eNowType == ePopupType.ePopup_Payment)
            {
                // Payment OK compares the stored amount with the current balance for the pay type
                // and, when it is short, opens a follow-up shortage popup with OK and Cancel for
                // the same pay type. Example: pay type 2005 with m_iPay 300 and CashPoint 250 sets
                // bRet to true. With CashPoint 300 the comparison is false and no popup opens.
                bool bRet = false;
                if(m_iPayType == 2004) // 금화
                {
                    if(GameMoney.Instance().GamePoint < m_iPay)
                    {
                        bRet = true;
                    }
                }
                else if(m_iPayType == 2005) // 캐쉬
                {
                    if(GameMoney.Instance().CashPoint < m_iPay)
                    {
                        bRet = true;
                    }
                }
                else if(m_iPayType == 2011) // 에너지
                {
                    if(JCNetworkManager.Instance.GetEnergy() < m_iPay)
                    {
                        bRet = true;
                    }
                }
                else if(m_iPayType == 3799) // 마인코인
                {
                    if(JCNetworkManager.Instance.m_iMineCoin < m_iPay)
                    {
                        bRet = true;
                    }
                }  
                else if(m_iPayType == 2282) // 의상실포인트
                {
                    // For 2282 the count comes from the item material record, and a missing record
                    // counts as short. This branch opens its shortage popup with only an OK button
                    // and leaves bRet false, so the OK and Cancel popup below is not opened as
                    // well.
                    JCItemMaterial pInfo = JCNetworkManager.Instance.GetItemMaterialInfo(2282);

                    if(pInfo == null || pInfo.m_Count < m_iPay)
                    {
                        UIManager.Instance().OpenPopup(null, null, "", ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOK, m_iPayType, 0);
                    }
                }

                if(bRet == true)
                {
                    UIManager.Instance().OpenPopup(null, null, "", ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, m_iPayType, 0);
                }
            }
            
            // The callback gets true after OK whichever branch ran, including when a shortage
            // popup was opened above.
            if(bCall == true && m_pCallFunc != null)
            {
                m_pCallFunc(true);
            }
        }
    }
    public override  bool Update()
    {
        return true;
    }
    public void SetPopupType(ePopupType eType, ePopupButtonType eButtonType = ePopupButtonType.eOKCancel)
    {
        // Out-of-range values return before anything changes, leaving the previous type, text and
        // buttons in place.
        if(eType < ePopupType.ePopup_None || eType >= ePopupType.ePopup_Max)
        {
            return;
        }
        
        m_eNowType = eType;
        // Relies on Create having found the Text label. The body text is replaced with the
        // per-type default, so SetText must be called after SetPopupType to keep a custom message.
        m_PopupText.text = m_PopupTexts[(int)eType];

        // eOK shows only the OneButton group, eOKCancel shows only TwoButtons, and eNone hides
        // both. Every matching object in the hierarchy, active or not, is toggled.
        Transform[] their = m_pParent.gameObject.GetComponentsInChildren<Transform>(true);
        int i = 0;
        for(i = 0; i < their.Length; i++)
        {
            if(their[i].name == "OneButton")
            {
                if(eButtonType == ePopupButtonType.eNone)       // no use
                {
                    their[i].gameObject.SetActive(false);
                }
                else if(eButtonType == ePopupButtonType.eOKCancel)
                {
                    their[i].gameObject.SetActive(false);                    
                }
                else if(eButtonType == ePopupButtonType.eOK)
                {
                    their[i].gameObject.SetActive(true);
                }
            }
            else if(their[i].name == "TwoButtons")
            {
                if(eButtonType == ePopupButtonType.eNone)       // no use
                {
                    their[i].gameObject.SetActive(false);
                }
                else if(eButtonType == ePopupButtonType.eOKCancel)
                {
                    their[i].gameObject.SetActive(true);                 
                    
                    // The equipment-full popup relabels its two buttons: cancel takes the Confirm
                    // text and OK takes the Equipment text. The click handling is unchanged.
                    if(eType == ePopupType.ePopup_EquipFull)
                    {
                        UIButton[] pButtons = their[i].gameObject.GetComponentsInChildren<UIButton>(true);
                        for(int j = 0; j < pButtons.Length; j++)
                        {
                            if(pButtons[j].name == "PopupCancelButton")
                            {
                                UILabel[] pLabel = pButtons[j].GetComponentsInChildren<UILabel>(true);
                                for(int k = 0; k < pLabel.Length; k++)
                                {
                                    if(pLabel[k].name == "Label")
                                    {
                                        pLabel[k].text = DataManager.Instance().GetGameText("Confirm");
                                    }
                                }
                            }
                            else if(pButtons[j].name == "PopupOKButton")
                            {
                                UILabel[] pLabel = pButtons[j].GetComponentsInChildren<UILabel>(true);
                                for(int k = 0; k < pLabel.Length; k++)
                                {
                                    if(pLabel[k].name == "Label")
                                    {
                                        pLabel[k].text = DataManager.Instance().GetGameText("Equipment");
                                    }
                                }
                            }
                        }
                    }
                }
                else if(eButtonType == ePopupButtonType.eOK)
                {
                    their[i].gameObject.SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// Turns the popup into a two-button guest prompt. Cancel shows the Payment_button text, OK
    /// shows the Login_line text, and the single-button group is hidden. Call it after
    /// SetPopupType, which would otherwise re-toggle the button groups. The OK label's scale is set
    /// here explicitly, replacing whatever scale the prefab gave it.
    /// </summary>
    public void SetGuestLeadPurchase()
    {
        Transform[] their = m_pParent.gameObject.GetComponentsInChildren<Transform>(true);
        int i = 0;
        for(i = 0; i < their.Length; i++)
        {            
            if(their[i].name == "TwoButtons")
            {                                
                their[i].gameObject.SetActive(true);
                UIButton[] pButtons = their[i].gameObject.GetComponentsInChildren<UIButton>(true);
                for(int j = 0; j < pButtons.Length; j++)
                {
                    if(pButtons[j].name == "PopupCancelButton")
                    {
                        UILabel[] pLabel = pButtons[j].GetComponentsInChildren<UILabel>(true);
                        for(int k = 0; k < pLabel.Length; k++)
                        {
                            if(pLabel[k].name == "Label")
                            {
                                pLabel[k].text = DataManager.Instance().GetGameText("Payment_button");
                            }
                        }
                    }
                    else if(pButtons[j].name == "PopupOKButton")
                    {
                        UILabel[] pLabel = pButtons[j].GetComponentsInChildren<UILabel>(true);
                        for(int k = 0; k < pLabel.Length; k++)
                        {
                            if(pLabel[k].name == "Label")
                            {
                                pLabel[k].text = DataManager.Instance().GetGameText("Login_line");
                                pLabel[k].transform.localScale = new Vector3(18, 18, 1);
                            }
                        }
                    }
                }
            }
           
            else if(their[i].name == "OneButton")
            {      
                their[i].gameObject.SetActive(false);                
            }
       } 
        }
    
    
    
    /// <summary>
    /// Same layout and OK label as SetGuestLeadPurchase, but the cancel button shows the Friend
    /// text. Call it after SetPopupType for the same reason.
    /// </summary>
    public void SetGuestLeadFriend()
    {
        Transform[] their = m_pParent.gameObject.GetComponentsInChildren<Transform>(true);
        int i = 0;
        for(i = 0; i < their.Length; i++)
        {            
            if(their[i].name == "TwoButtons")
            {                                
                their[i].gameObject.SetActive(true);
                UIButton[] pButtons = their[i].gameObject.GetComponentsInChildren<UIButton>(true);
                for(int j = 0; j < pButtons.Length; j++)
                {
                    if(pButtons[j].name == "PopupCancelButton")
                    {
                        UILabel[] pLabel = pButtons[j].GetComponentsInChildren<UILabel>(true);
                        for(int k = 0; k < pLabel.Length; k++)
                        {
                            if(pLabel[k].name == "Label")
                            {
                                pLabel[k].text = DataManager.Instance().GetGameText("Friend");
                            }
                        }
                    }
                    else if(pButtons[j].name == "PopupOKButton")
                    {
                        UILabel[] pLabel = pButtons[j].GetComponentsInChildren<UILabel>(true);
                        for(int k = 0; k < pLabel.Length; k++)
                        {
                            if(pLabel[k].name == "Label")
                            {
                                pLabel[k].text = DataManager.Instance().GetGameText("Login_line");
                                pLabel[k].transform.localScale = new Vector3(18, 18, 1);
                            }
                        }
                    }
                }
            }
           
            else if(their[i].name == "OneButton")
            {      
                their[i].gameObject.SetActive(false);                
            }
       } 
        }
    
    
     /// <summary>
     /// Same layout and OK label as the other guest prompts, with the cancel button showing the
     /// Cancel text. Clicks still route through PopupClick, so either button closes or confirms as
     /// usual.
     /// </summary>
     public void SetGuestLeadTimeLine()
    {
        Transform[] their = m_pParent.gameObject.GetComponentsInChildren<Transform>(true);
        int i = 0;
        for(i = 0; i < their.Length; i++)
        {            
            if(their[i].name == "TwoButtons")
            {                                
                their[i].gameObject.SetActive(true);
                UIButton[] pButtons = their[i].gameObject.GetComponentsInChildren<UIButton>(true);
                for(int j = 0; j < pButtons.Length; j++)
                {
                    if(pButtons[j].name == "PopupCancelButton")
                    {
                        UILabel[] pLabel = pButtons[j].GetComponentsInChildren<UILabel>(true);
                        for(int k = 0; k < pLabel.Length; k++)
                        {
                            if(pLabel[k].name == "Label")
                            {
                                pLabel[k].text = DataManager.Instance().GetGameText("Cancel");
                            }
                        }
                    }
                    else if(pButtons[j].name == "PopupOKButton")
                    {
                        UILabel[] pLabel = pButtons[j].GetComponentsInChildren<UILabel>(true);
                        for(int k = 0; k < pLabel.Length; k++)
                        {
                            if(pLabel[k].name == "Label")
                            {
                                pLabel[k].text = DataManager.Instance().GetGameText("Login_line");
                                pLabel[k].transform.localScale = new Vector3(18, 18, 1);
                            }
                        }
                    }
                }
            }
           
            else if(their[i].name == "OneButton")
            {      
                their[i].gameObject.SetActive(false);                
            }
       } 
    }
    
    /// <summary>
    /// Only relabels the cancel button, and shows the key name itself when the App_Quit lookup
    /// comes back null or empty. Unlike the guest prompts it toggles no button groups, so the
    /// layout SetPopupType chose stays as it is.
    /// </summary>
    public void SetFilePatch()
    {
        Transform[] their = m_pParent.gameObject.GetComponentsInChildren<Transform>(true);
        int i = 0;
        for (i = 0; i < their.Length; i++)
        {
            if (their[i].name == "TwoButtons")
            {
                UIButton[] pButtons = their[i].gameObject.GetComponentsInChildren<UIButton>(true);
                for (int j = 0; j < pButtons.Length; j++)
                {
                    if (pButtons[j].name == "PopupCancelButton")
                    {
                        UILabel[] pLabel = pButtons[j].GetComponentsInChildren<UILabel>(true);
						
                        for (int k = 0; k < pLabel.Length; k++)
                        {
                            if (pLabel[k].name == "Label")
                            {
                                string strAppQuit = DataManager.Instance().GetGameText("App_Quit");
                                if (string.IsNullOrEmpty(strAppQuit))
                                {
                                    pLabel[k].text = "App_Quit";
                                }
                                else
                                {
                                    pLabel[k].text = DataManager.Instance().GetGameText("App_Quit");
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
    public void SetFunction(PopupCallBack pCall)
    {
        // Replaces any earlier callback. Passing null means OK and cancel close the popup without
        // notifying anyone.
        m_pCallFunc = pCall;
    }
    public void ClosePopup()
    {
        // Removal goes through UIManager by the registered name PopupUI rather than by
        // deactivating m_pParent.
        UIManager.Instance().RemoveUI("PopupUI");
    }
    public void OpenPopup()
    {
        // Only reactivates the root object. Text, type and button layout keep their last values.
        m_pParent.SetActive(true);
    }
}
