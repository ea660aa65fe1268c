/*
 * Confirms a paid shop refresh. SetRefreshInfo stores the price and payment type and writes both
 * into the dialog's active widgets. OnClick closes the dialog on close or cancel, or on OK checks
 * the gem or gold balance as ShopItemUI does and asks the registered ShopUI to send the refresh.
 */
using UnityEngine;

public class ShopRefreshUI : UIBase
{
    /// <summary>
    /// OnClick compares m_iPayment with the balance chosen by m_iPaymentType; both are normally set
    /// through SetRefreshInfo.
    /// </summary>
    public int m_iPayment;
    public int m_iPaymentType;

    public ShopRefreshUI()
    {
    }

    public override void Create()
    {
        base.Create();
        if (m_pParent == null)
            return;
       
    }
    
    public override bool Update()
    {
        return base.Update();
    }
   
    public override void Release()
    {
        base.Release();
    }
    
    public override bool CloseUI()
    {
        UIManager.Instance().RemoveUI("ShopRefreshUI");
        return base.CloseUI();
    }

    public override void OnClick(GameObject gs)
    {
        if (gs == null) return;

        if (gs.name == "PopupCloseButton" || gs.name == "PopupCancelButton")
        {
            UIManager.Instance().RemoveUI("ShopRefreshUI");
        }
        else if (gs.name == "PopupOKButton")
        {
            // Type 2005 checks CashPoint and 2004 checks GamePoint; a shortfall opens the
            // not-enough-money popup and stops, while other types skip the check.
            if (m_iPaymentType == 2005)          // 젬이
            {
                if (GameMoney.Instance().CashPoint < m_iPayment)
                {
                    UIManager.Instance().OpenPopup(null, null, string.Empty,
                           ePopupType.ePopup_EnoughMoney, 
						   ePopupButtonType.eOKCancel,
						   2005);
                        
                    return;
                }
            }
            else if (m_iPaymentType == 2004)          // 골드가
            {
                if (GameMoney.Instance().GamePoint < m_iPayment)
                {
                    UIManager.Instance().OpenPopup(null, null, string.Empty,
					           ePopupType.ePopup_EnoughMoney, 
						       ePopupButtonType.eOKCancel,
						       2004);
                       
                    return;
                }
            }

            // The shop is looked up by name at click time; if none is registered, OK has no
            // effect, and this dialog is not closed here in either case.
            ShopUI pUI = UIManager.Instance().GetUI("ShopUI") as ShopUI;
            if (pUI != null)
            {
                pUI.SendRefresh();

            }
        }
    }

    public void SetRefreshInfo(int iPay, int iPayType)
    {
        m_iPayment = iPay;
        m_iPaymentType = iPayType;
        int i = 0;

        
        // 라벨작업
        UILabel[] pLabel = m_pParent.GetComponentsInChildren<UILabel>();

		// Only active labels and sprites are searched here, since no includeInactive argument is
		// passed.
		for (i=0; i<pLabel.Length; i++)
        {  
            if (pLabel[i].name == "PriceLabel")
            {
                pLabel[i].text = iPay.ToString();
            }   
        }

        // 이미지 작업
        UISprite[] pSprite = m_pParent.GetComponentsInChildren<UISprite>();

		for (i=0; i<pSprite.Length; i++)
		{
            if (pSprite[i].name == "PaymentImg")
            {
                // Same icon mapping as the item dialog except for the guild point id; an unlisted
                // type keeps the current sprite name.
                if (iPayType == 2004)           // 골드
                    pSprite[i].spriteName = "GoldIcon";
                else if (iPayType == 2005 )     // 젬
                    pSprite[i].spriteName = "GemIcon";
                else if (iPayType == 2009)
                    pSprite[i].spriteName = "ConquestIcon";
                else if (iPayType == 2007)
                    pSprite[i].spriteName = "ArenaIcon";
                else if (iPayType == 2008)
                    pSprite[i].spriteName = "RaidIcon";

                pSprite[i].bMakePixelPerfect = true;
                pSprite[i].MakePixelPerfect();
            }
        }
	}
}
