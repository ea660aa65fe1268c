/*
 * Runs a gem store screen with two tabs, a purchase panel and a VIP benefit panel. Only one tab is
 * active at a time, and m_ePanel decides which one receives Update and OnClick. Create builds both
 * panels under m_pParent, finds the VIP bar sprites and the fade by object name, and shows or
 * hides the platform notices. SetVipInfo redraws the VIP experience bar and label, and after the
 * fade completes it plays the level number effects, using nVip_PrvLevel to spot a level rise.
 * Closing is deferred: m_nRemoveCount is set and Update counts it down before removing the UI.
 */
using UnityEngine;

public class PurchaseGemUI : UIBase {
    /// <summary>
    /// EMAXCNT only counts the real tabs, and no switch in this class handles it.
    /// </summary>
    public enum EPurchaseGemUIPanel
    {
        EPurchasePanel,     //Àç È­ ±¸ ¸Å
        EBenefitPanel,      //VIP Ç Ý
        EMAXCNT,
    }

    protected PurchasePanel m_pPurchasePanel;
    protected BenefitPanel m_pBenefitPanel;
    /// <summary>
    /// MenuChange, SettingNowVip and SettingVip set this, and Update and OnClick dispatch on it.
    /// </summary>
    protected PurchaseGemUI.EPurchaseGemUIPanel m_ePanel;

    protected UISprite  m_pVipNumSprite1;
    protected UISprite  m_pVipNumSprite2;
    protected UISprite  m_pVipBar;

    protected UI2DEffect m_pFxVipGauge;
    protected UI2DEffect m_pFxVipNumA;
    protected UI2DEffect m_pFxVipNumB;

    /// <summary>
    /// Frames left before the UI removes itself. Zero means no close is pending, and while it is
    /// positive, clicks are ignored and further CloseUI calls do nothing.
    /// </summary>
    int m_nRemoveCount = 0;
    public UIFade m_pFade;
    /// <summary>
    /// Makes Update call SetVipInfo once, on the first frame where the fade reports completed.
    /// </summary>
    private bool m_bInitEffect = false;

    /// <summary>
    /// Seconds since the "A" level-up effect started. After 0.5 s, Update replaces it with a fresh
    /// looping "B" effect.
    /// </summary>
    protected float m_fFxVipNumStartTime = 0.0f;
    /// <summary>
    /// VIP level last shown by an effect. The value -1 means none has been shown yet, so the first
    /// call after the fade only records the level and plays the "B" effect.
    /// </summary>
    protected int nVip_PrvLevel = -1;

    /// <summary>
    /// Create sets this, so the most recently created screen wins, and nothing in this class clears
    /// it.
    /// </summary>
    private static PurchaseGemUI m_pInstance = null;
    public static PurchaseGemUI Instance()
    {
		return m_pInstance;
    }

	public GameObject GetParent()
	{
		return m_pParent;
	}

    public override void Create() {
		base.Create();

        m_pInstance = this;

        m_pPurchasePanel = new PurchasePanel();
        m_pPurchasePanel.Create(m_pParent);

        m_pBenefitPanel = new BenefitPanel();
        m_pBenefitPanel.Create(this, m_pParent);

        m_ePanel = PurchaseGemUI.EPurchaseGemUIPanel.EPurchasePanel;

        nVip_PrvLevel = -1;

        int i = 0;
        // Passing true also searches inactive children, so hidden sprites are still found. If
        // several sprites share a name, the last match is kept.
        UISprite[] pBtSprite = m_pParent.GetComponentsInChildren<UISprite>(true);
        for (i = 0; i < pBtSprite.Length; i++)
        {
            if (pBtSprite[i].name == "VipBar")
            {
                m_pVipBar = pBtSprite[i];
            }
            else if (pBtSprite[i].name == "VipNumSprite1")
            {
                m_pVipNumSprite1 = pBtSprite[i];
            }
            else if (pBtSprite[i].name == "VipNumSprite2")
            {
                m_pVipNumSprite2 = pBtSprite[i];
            }
        }

        // Only active children are searched here, and the first UIFade found is used.
        UIFade[] pFades = m_pParent.GetComponentsInChildren<UIFade>();
        if( pFades != null && pFades.Length > 0 )
        {
            m_pFade = pFades[0];
        }

        Transform[] ts = m_pParent.GetComponentsInChildren<Transform>(true);
        for( int j = 0; j < ts.Length; j++ )
        {
            // The Android notice is shown on every platform except iPhone, and the iOS notice is
            // shown only on iPhone.
            if( ts[j].name == "AndroidNotice" )
            {
                if( Application.platform == RuntimePlatform.IPhonePlayer )
                {
                    ts[j].gameObject.SetActive( false );
                }
                else
                {
                    ts[j].gameObject.SetActive(true);
                }
            }
            else if (ts[j].name == "iosNotice")
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    ts[j].gameObject.SetActive(true);
                }
                else
                {
                    ts[j].gameObject.SetActive(false);
                }
            }
        }



        // SetVipInfo always fills the bar and label here. Its effect part waits for m_pFade, which
        // Update checks again through m_bInitEffect.
        MenuChange(PurchaseGemUI.EPurchaseGemUIPanel.EPurchasePanel);
        SetVipInfo();
    }

    /// <summary>
    /// Has the same effect as MenuChange(EBenefitPanel): it opens the benefit tab at the player's
    /// current VIP level.
    /// </summary>
    public void SettingNowVip() {
        m_ePanel = PurchaseGemUI.EPurchaseGemUIPanel.EBenefitPanel;

        m_pPurchasePanel.SetActive(false);
        m_pBenefitPanel.SetActive(true);

        m_pBenefitPanel.SettingPage(JCNetworkManager.Instance.m_VIPLevel);
    }
    /// <summary>
    /// Opens the benefit tab at a caller-chosen page instead of the current level.
    /// </summary>
    public void SettingVip(int nPage) {
        m_ePanel = PurchaseGemUI.EPurchaseGemUIPanel.EBenefitPanel;

        m_pPurchasePanel.SetActive(false);
        m_pBenefitPanel.SetActive(true);

        m_pBenefitPanel.SettingPage(nPage);
    }



    /// <summary>
    /// Activates exactly one panel. Switching to the benefit tab always resets its page to the
    /// current VIP level, which replaces any page that SettingVip chose.
    /// </summary>
    public void MenuChange(PurchaseGemUI.EPurchaseGemUIPanel ePanel)
    {
        m_ePanel = ePanel;

        switch( m_ePanel )
        {
            case PurchaseGemUI.EPurchaseGemUIPanel.EPurchasePanel:   {
                    m_pPurchasePanel.SetActive(true);
                    m_pBenefitPanel.SetActive(false);
                }
                break;
            case PurchaseGemUI.EPurchaseGemUIPanel.EBenefitPanel:  {
                    m_pPurchasePanel.SetActive(false);
                    m_pBenefitPanel.SetActive(true);

                    m_pBenefitPanel.SettingPage(JCNetworkManager.Instance.m_VIPLevel);
                }
                break;
        }
    }

    public void SetVipInfo() {
        //¹ÙVIP Á¤º¸¸¦ ÀÐ¾îµéÀÎ´Ù.
        int nPrevVip = 0;
        int nNextVip = 0;
        // Gets the experience thresholds around the current VIP experience. The label and bar
        // below measure progress from nPrevVip to nNextVip.
        DataManager.Instance().GetVIPLV(JCNetworkManager.Instance.m_VIPEXP, out nPrevVip, out nNextVip);

        // Holds data for the next level. Null means there is no next level, which shows the max
        // text and a full bar.
        VIPExpData pVipExpData = DataManager.Instance().GetVIPExpData(JCNetworkManager.Instance.m_VIPLevel + 1);


        if (m_pFade.IsCompleted()) {
            // Once a level has been recorded, each later call after the fade, such as after a
            // purchase, plays the gauge effect.
            if (nVip_PrvLevel >= 0) {
                m_pFxVipGauge = UIManager.Instance().Create2DEffect("FxVipGauge", false);
                if (m_pFxVipGauge != null) {
                    UIManager.Instance().SetUI2DEffectPos(m_pFxVipGauge, new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(-640), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-360), m_pParent.transform.localPosition.z));
                }
            }

            // On the first call after the fade, only the looping "B" number effect for the current
            // level is created. For example, level 3 gives "FxVipNum3B".
            if (nVip_PrvLevel < 0) {
                nVip_PrvLevel = JCNetworkManager.Instance.m_VIPLevel;

                m_pFxVipNumB = UIManager.Instance().Create2DEffect("FxVipNum" + JCNetworkManager.Instance.m_VIPLevel + "B", true);
                if (m_pFxVipNumB != null) {
                    UIManager.Instance().SetUI2DEffectPos(m_pFxVipNumB, new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(-640), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-360), m_pParent.transform.localPosition.z));
                }
            }
            else {

                // Only a level rise asks for new explore status and swaps the "B" effect for a
                // one-shot "A" effect. The timer is reset so that Update can bring back "B" after
                // 0.5 s.
                if (nVip_PrvLevel < JCNetworkManager.Instance.m_VIPLevel) {

                    ExploreUI _ExploreUI = (ExploreUI)UIManager.Instance().GetUI("ExploreUI");
                    if (_ExploreUI != null) {
                        //»õ·Î¿î Å½ÇèÀ» ¹Þ´Â´Ù.
                        JCNetworkManager.Instance.SendExploreStatusReq(new JCCallbackFunc(_ExploreUI.Callback_SendExploreStatusReq));
                    }

                    nVip_PrvLevel = JCNetworkManager.Instance.m_VIPLevel;

                    if (m_pFxVipNumB != null) {
                        UIManager.Instance().Destroy2DEffect(m_pFxVipNumB);
                        m_pFxVipNumB = null;
                    }

                    m_pFxVipNumA = UIManager.Instance().Create2DEffect("FxVipNum" + JCNetworkManager.Instance.m_VIPLevel + "A", false);
                    if (m_pFxVipNumA != null)
                    {
                        UIManager.Instance().SetUI2DEffectPos(m_pFxVipNumA, new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(-640), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-360), m_pParent.transform.localPosition.z));
                        m_fFxVipNumStartTime = 0.0f;
                    }
                }
            }
        }


        //¹ÙVIP 
        int i = 0;
        UILabel[] pLB = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (i = 0; i < pLB.Length; i++) {
            if (pLB[i].name == "VipBarLabel") {
                if (pVipExpData == null) {
                    string sVIPMax = DataManager.Instance().GetGameText("PurchaseGemUI_VipExpMax");
                    if( string.IsNullOrEmpty( sVIPMax ) )
                    {
                        sVIPMax = "최대";
                    }
                    pLB[i].text = sVIPMax;
                }
                else {
                    // Example: with nPrevVip 100, nNextVip 300 and experience 160, the label reads
                    // "60/200".
                    pLB[i].text =  (JCNetworkManager.Instance.m_VIPEXP - nPrevVip).ToString() + "/" + (nNextVip - nPrevVip).ToString();
                }
            }
        }

        //¹ÙVIP Scale
        float fBarValue = (float)(JCNetworkManager.Instance.m_VIPEXP - nPrevVip) / (nNextVip - nPrevVip);

        if (pVipExpData == null) {
            fBarValue = 1.0f;
        }

        UISprite[] pSprite = m_pParent.GetComponentsInChildren<UISprite>(true);

        int nVipIDX = JCNetworkManager.Instance.m_VIPLevel;

        // 258 is the full bar width, so 0.3 gives a width of 77.4 with the height fixed at 14.
        m_pVipBar.transform.localScale = new Vector3(fBarValue * 258, 14, 1);
       
    }


    #region override

    // ¾÷µ¥ÀÌÆ®
    public override bool Update() {
        // Only the visible panel is updated each frame.
        switch (m_ePanel) {
            case PurchaseGemUI.EPurchaseGemUIPanel.EPurchasePanel: {
                    m_pPurchasePanel.Update();
                }
                break;
            case PurchaseGemUI.EPurchaseGemUIPanel.EBenefitPanel: {
                    m_pBenefitPanel.Update();
                }
                break;
        }

        if (m_pFade.IsCompleted()) {
            if (!m_bInitEffect) {
                SetVipInfo();

                m_bInitEffect = true;
            }

            // The timer runs only while the "A" effect still has its linked effect.
            if (m_pFxVipNumA != null && m_pFxVipNumA.m_pLinkEffect != null)
            {
                m_fFxVipNumStartTime += Time.deltaTime;
                if (m_fFxVipNumStartTime >= 0.5f) {
                    if (m_pFxVipNumB != null) {
                        UIManager.Instance().Destroy2DEffect(m_pFxVipNumB);
                    }
                    m_pFxVipNumB = UIManager.Instance().Create2DEffect("FxVipNum" + JCNetworkManager.Instance.m_VIPLevel + "B", true);
                    if (m_pFxVipNumB != null) {
                        UIManager.Instance().SetUI2DEffectPos(m_pFxVipNumB, new Vector3(m_pParent.transform.localPosition.x + UIManager.Get2DEffectPosX(-640), m_pParent.transform.localPosition.y + UIManager.Get2DEffectPosY(-360), m_pParent.transform.localPosition.z));
                    }

                    m_fFxVipNumStartTime = 0.0f;

                    UIManager.Instance().Destroy2DEffect(m_pFxVipNumA);
                    m_pFxVipNumA = null;
                }
            }
        }

        // CloseUI and the close button set this to 5, so the UI is removed on the fifth Update
        // after that. Returning false here skips base.Update.
        if (m_nRemoveCount > 0) {
            m_nRemoveCount--;
            if (m_nRemoveCount <= 0) {
                m_pBenefitPanel.Close();

                UIManager.Instance().RemoveUI("PurchaseGemUI");
                return false;
            }
        }

        return base.Update();
    }

    // ÇØÁ¦
    public override void Release() {
        // Before the base release, this refreshes PurchaseUI, destroys any remaining VIP effects,
        // and updates the lobby's new-item icons if the lobby is active.
        PurchaseUI pPurchaseUI = (PurchaseUI)UIManager.Instance().GetUI("PurchaseUI");
        if (pPurchaseUI != null) {
            pPurchaseUI.Refresh();
        }

        if (m_pFxVipNumA != null) {
            UIManager.Instance().Destroy2DEffect(m_pFxVipNumA);
        }

        if (m_pFxVipNumB != null) {
            UIManager.Instance().Destroy2DEffect(m_pFxVipNumB);
        }

        if (m_pFxVipGauge != null) {
            UIManager.Instance().Destroy2DEffect(m_pFxVipGauge);
        }
        
        LobbyUI pLobbyUI = (LobbyUI)UIManager.Instance().GetUI("LobbyUI");
        if (pLobbyUI != null && pLobbyUI.GetActive()) {
            pLobbyUI.CheckNewIcon();
        }

        base.Release();
    }

    public override bool CloseUI()
    {
        // A repeated close while one is pending returns true without restarting the countdown.
        if(m_nRemoveCount > 0)
        {
            return true;
        }

        m_nRemoveCount = 5;

        return base.CloseUI();
    }


    // Å¬¸¯
    public override void OnClick(GameObject gs) {
        if (gs == null) {
            return;
        }

        // No clicks are handled during the close countdown.
        if( m_nRemoveCount > 0 )
        {
            return;
        }

        // The active panel handles the click first. If it returns true, the click is consumed and
        // the tab and close buttons below are skipped.
        switch( m_ePanel )
        {
            case PurchaseGemUI.EPurchaseGemUIPanel.EPurchasePanel:       {
                    if (m_pPurchasePanel.OnClick(gs)) {
                        return;
                    }
                }
                break;
            case PurchaseGemUI.EPurchaseGemUIPanel.EBenefitPanel:        {
                    if (m_pBenefitPanel.OnClick(gs)) {
                        return;
                    }
                }
                break;
        }

        if (gs.name == "BenefitButton") {
            MenuChange(PurchaseGemUI.EPurchaseGemUIPanel.EBenefitPanel);
            return;
        }
        else if (gs.name == "PurchaseButton") {
            MenuChange(PurchaseGemUI.EPurchaseGemUIPanel.EPurchasePanel);
            return;
        }
        else if (gs.name == "CloseButton")
        {
            // Starts the same countdown as CloseUI, but without calling base.CloseUI.
            m_nRemoveCount = 5;
            return;
        }
    }
    #endregion

    /// <summary>
    /// Handles a finished payment. A null result is ignored. Otherwise the purchase panel, the VIP
    /// display and any open RewardUI are refreshed.
    /// </summary>
    public void PurchaseGemUI_PayResultCallBack( BillingInfo pBillingInfo )
    {
        if( pBillingInfo == null )
        {
            return;
        }

        m_pPurchasePanel.Refresh();
        PurchaseGemUI.Instance().SetVipInfo();

        RewardUI rui = UIManager.Instance().GetUI("RewardUI") as RewardUI;
        if( rui != null )
        {
            rui.RefreshUI();
        }


        // A nonzero m_SendMail selects a different completion text for the popup.
        if( pBillingInfo.m_SendMail != 0 )
        {
            UIManager.Instance().OpenPopup(
                null,
                null,
                DataManager.Instance().GetGameText("Totalshop_popup_Complete"),
                ePopupType.ePopup_Basic,
                ePopupButtonType.eOK,
                0,
                0,
                string.Empty
            );
        }
        else
        {
            UIManager.Instance().OpenPopup(
                null,
                null,
                DataManager.Instance().GetGameText("PurchaseUI_BuyComplete"),
                ePopupType.ePopup_Basic,
                ePopupButtonType.eOK,
                0,
                0,
                string.Empty
            );
        }
    }

    //¿ù°£ ¼±¹°
    public void SettingDailyReward( JPPacketDailyRewardReceiveAck Ack ) {
        m_pBenefitPanel.SettingDailyReward( Ack );    
    }


}
