/*
 * Shows a purchase confirmation popup. Setting fills each child label, chosen by its object name,
 * from the given billing item and package product type. OnClick forwards the buy button to the
 * open PackageShopUI and then closes the popup for every button. CloseUI unregisters the popup
 * from UIManager under its own name before the base close runs.
 */
using UnityEngine;

/// <summary>
/// 마일리지 구매팝업창
/// </summary>
public class BuyPopupUI : UIBase
{
	private		EPackageProductType								m_eProductType;
    //------------------------------------------------------------

    /// <summary>
	/// 생성자.
	/// </summary>
    public BuyPopupUI()
	{
	}

    /// <summary>
    /// 자신 생성
    /// </summary>
    public override void Create()
    {
		base.Create();
    }
    //------------------------------------------------------------

    /// <summary>
    /// UI 셋팅
    /// </summary>
	public void Setting(EPackageProductType eType, BillingInfo pItem)
	{
		// With no parent object or no item there are no labels to fill, so the popup closes at
		// once rather than showing stale text.
		if(m_pParent == null || pItem == null)
		{
			CloseUI();
			return;
		}

		// Passing true also collects labels on inactive children, so hidden labels are filled too.
		UILabel [] pArryLabel = m_pParent.GetComponentsInChildren<UILabel>(true);
		for(int i = 0; i < pArryLabel.Length; ++i)
		{
			switch(pArryLabel[i].name)
			{
				case "TitleLabel":
					{
						pArryLabel[i].text = DataManager.Instance().GetGameText(pItem.m_NameID);
					}break;
				case "TextLabel":
					{
						pArryLabel[i].text = DataManager.Instance().GetGameText("Totalshop_popup_title01");
					}break;
				case "InfoLabel":
					{
						// This one price item shows the refund regulation text in place of the
						// text chosen by product type.
						if(pItem.m_PriceItemID == 2281)
						{
							pArryLabel[i].text = DataManager.Instance().GetGameText("RefundRegulation_01");						
						}
						else
						{
							switch (eType)
							{
							// Etc clears the info label, and Limit fills it from VIP data. Any
							// other product type leaves the label's existing text as it is.
							case EPackageProductType.EPackageProductType_Etc:		pArryLabel[i].text = string.Empty;break;
							case EPackageProductType.EPackageProductType_Limit:
									{
                                        VIPExpData pVipExpData				= DataManager.Instance().GetVIPExpData(JCNetworkManager.Instance.m_VIPLevel);
                                        VIPExpData pNextVipExpData			= PurchaseUI.GetNextVipData(JCNetworkManager.Instance.m_VIPLevel, EVIPBenefitType.EVIPBenefitType_ShopPackage);

                                        if (pNextVipExpData != null)
                                        {
                                            //"다음  VIP 등급 : {0}등급 혜택 : 모든 제작 할인 : {1}%증가"
                                            pArryLabel[i].text				= string.Format(DataManager.Instance().GetGameText("VIP_discountbenefitnext"), pNextVipExpData.iID , pNextVipExpData.Benefit[(int)EVIPBenefitType.EVIPBenefitType_ShopPackage] / 100);
                                        }
                                        else
                                        {
                                            pArryLabel[i].text				= string.Empty;
                                        }
										break;
									}
							}
						}
					}break;
			}
		}
	}

    /// <summary>
	/// UI 종료
    /// </summary>
    public override bool CloseUI()
    {
		// Removing the popup from UIManager before the base close stops GetUI from returning it
		// afterwards.
		UIManager.Instance().RemoveUI("BuyPopupUI");
		return base.CloseUI();
    }

    /// <summary>
    /// UI 클릭 
    /// </summary>
    public override void OnClick(GameObject gs)
    {
		switch(gs.name)
		{
			case "PopupBuyButton":
			{
				PackageShopUI pScript = UIManager.Instance().GetUI("PackageShopUI") as PackageShopUI;
				if (null != pScript)
				{
					pScript.ItemBuy();
				}
			}
			break;
			case "PopupCancelButton":
			break;
		}
		
		// Every click closes the popup, including PopupCancelButton and any button name not listed
		// above.
		CloseUI();

		base.OnClick(gs);
    }
}
