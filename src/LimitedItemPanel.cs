/*
 * Builds and drives the view of one queued offer inside the popup owned by LimitedEdition. The two
 * AddLimitItemInfo overloads pick a layout root: LimitedPanel1 for a single offer, LimitedPanel2
 * or LimitedPanel3 for a monthly bundle. They then hand the package texture to LimitedEdition's
 * public fields, fill the price and rule labels, collect the buy buttons and set m_bDraw. A buy
 * click stores the selection in LimitedEdition's static fields and starts payment with
 * LimitedEdition.OnBuyItem as the callback. CloseUI only raises a flag, which
 * LimitedEdition.Update reads to fade out and advance.
 */
using UnityEngine;

public class LimitedItemPanel
{
	// --------- 【 物品定义 】 --------- //
	private LimitedItemPanel m_pBuyLimitedItemPanel;					//  购买物品框
	/// <summary>
	/// Holds one slot per package, and a single offer uses slot 0. Each AddLimitItemInfo call
	/// reallocates the array.
	/// </summary>
	private UIButton[]	m_pBuyBtn = new UIButton[4];					//  购买按钮

	private UILabel		m_pRefundRegulationLabel;

	/// <summary>
	/// Sold-out markers, indexed like m_pBuyBtn; they are filled only for monthly bundles.
	/// </summary>
	private UISprite[]	m_pSoldOutSprite = new UISprite[4];				//  售空

	/// <summary>
	/// The active layout root. It stays null if the expected root is absent, and AddLimitItemInfo
	/// then stops early.
	/// </summary>
	private GameObject 	m_pParent;
	
	private bool	m_bClose;
	/// <summary>
	/// Set at the end of a completed AddLimitItemInfo; clicks are ignored until then.
	/// </summary>
	private bool	m_bDraw;
	
	/// <summary>
	/// After AddLimitItemInfo at most one of these is non-null, and it decides which rules and
	/// buttons apply.
	/// </summary>
	private LimitItemData		m_pviewLimitItem;
	private LimitMonthItemData	m_pviewLimitMonthItem;

	public	void AddLimitItemInfo(LimitMonthItemData pLimitMonthItem, GameObject pParent)
	{
		// Bundles of four or more packages use LimitedPanel3 and smaller ones use LimitedPanel2;
		// LimitedPanel1 is always hidden here. For example, an iPackageCount of 3 shows
		// LimitedPanel2.
		Transform[] panels = pParent.GetComponentsInChildren<Transform>(true);
		
		for (int i = 0; i < panels.Length; i++)
		{
			if (panels[i].name == "LimitedPanel3")
			{
				if (pLimitMonthItem.iPackageCount >= 4)
				{
					panels[i].gameObject.SetActive(true);
					m_pParent = panels[i].gameObject;
				}
				else
					panels[i].gameObject.SetActive(false);
			}
			else if (panels[i].name == "LimitedPanel2")
			{
				if (pLimitMonthItem.iPackageCount < 4)
				{
					panels[i].gameObject.SetActive(true);
					m_pParent = panels[i].gameObject;
				}
				else
					panels[i].gameObject.SetActive(false);
			}
			else if (panels[i].name == "LimitedPanel1")
				panels[i].gameObject.SetActive(false);
		}
		
		if (m_pParent == null)
			return;
		
		m_pviewLimitItem		= null;
		m_pviewLimitMonthItem	= pLimitMonthItem;
		
		m_pBuyBtn = new UIButton[4];
		
		LimitedEdition pParentUI = UIManager.Instance().GetUI("LimitedEdition") as LimitedEdition;
		if (pParentUI == null)
			return;
		
		// The texture fields are cleared first so LimitedEdition.Update waits on this offer's
		// texture rather than the previous one.
		pParentUI.m_pPackageTexture 	= null;
		pParentUI.m_pPackageImg	= null;
		
		UITexture[] pArrayTexture = m_pParent.GetComponentsInChildren<UITexture>(true);
		UITextureInfo	ptextureInfo = null;
		
		for (int i = 0; i < pArrayTexture.Length; i++)
		{
			UITexture pTexture = pArrayTexture[i];
			if (pTexture.name == "packageimg")
			{
				pParentUI.m_pPackageTexture 	= pTexture;
				
				// The whole bundle shares the first package's background texture, looked up under
				// a folder named from the lowercased language.
				ptextureInfo = UIManager.Instance().GetUITex("limited_" + 
				                                             DataManager.Instance().m_Language.ToLower() + "/" + 
				                                             m_pviewLimitMonthItem.pMonthItem[0].pData.m_pBillingInfo.m_pBackTextureID);
				
				pParentUI.m_pPackageImg = ptextureInfo;
				if (ptextureInfo != null)
					pTexture.SetCustomTexture(ptextureInfo);
				else 
					pTexture.gameObject.SetActive(false);
			}
		}
		
		Transform[] pchild = m_pParent.GetComponentsInChildren<Transform>(true);		
		
		for (int i = 0; i < pchild.Length; i++)
		{
			if (pchild[i].name == "RefundRegulationLabel")
			{
				UILabel pLabel = pchild[i].GetComponent<UILabel>();
				if (pLabel != null)
					m_pRefundRegulationLabel = pLabel;	
			}
			else if (pchild[i].name == "VatLabel")
			{
				UILabel pLabel = pchild[i].GetComponent<UILabel>();
				if (pLabel != null)
					pLabel.gameObject.SetActive(true);
			}
			
			else if (pchild[i].transform.parent != null && pchild[i].name == "BuyButton")
			{
			    // A BuyButton under the object named package(j+1) belongs to slot j; for example,
			    // one under package2 fills slot 1. Packages with no data are skipped, which leaves
			    // their slots null.
			    for (int j = 0; j < m_pviewLimitMonthItem.iPackageCount; j++)
			    {
					if (pchild[i].transform.parent.name == "package" + (j+1))
					{
						if(m_pviewLimitMonthItem.pMonthItem[j] == null) continue;
						
						UILabel[] monthLimitLabel = 
							pchild[i].transform.parent.GetComponentsInChildren<UILabel>(true);
						
						for (int k = 0; k < monthLimitLabel.Length; k++)
						{
							if(monthLimitLabel[k].name == "PriceLabel2")
							{
								// On platforms other than iPhone and Android, the stored price
								// string is shown. On those two, the price comes from LineManager
								// by product ID.
								if(Application.platform != RuntimePlatform.IPhonePlayer &&
								   Application.platform != RuntimePlatform.Android){						
							       monthLimitLabel[k].text = m_pviewLimitMonthItem.pMonthItem[j].pData.m_pBillingInfo.m_PriceString;
								}
								else{
									monthLimitLabel[k].text = LineManager.Instance().GetProductPrice(m_pviewLimitMonthItem.pMonthItem[j].pData.m_pBillingInfo.m_ProductID);				
								}
							}
						}
						
						UIButton[] monthLimitButton =
						    pchild[i].transform.parent.GetComponentsInChildren<UIButton>(true);
						
						for (int k = 0; k < monthLimitButton.Length; k++)
					    {
							// Only the first VipBuyButton in the package is used, and it is
							// disabled once that package is bought.
							if(monthLimitButton[k].name == "VipBuyButton")
							{
								m_pBuyBtn[j] = monthLimitButton[k];
								
								if (m_pviewLimitMonthItem.pMonthItem[j].pData.m_bBuy)
									m_pBuyBtn[j].EnableButton(false);
								else
									m_pBuyBtn[j].EnableButton(true);	
								break;
							}
						}
						
						UISprite[] monthLimitSprite =
						    pchild[i].transform.parent.GetComponentsInChildren<UISprite>(true);
						
						for (int k = 0; k < monthLimitSprite.Length; k++)
					    {							
							// The sold-out mark mirrors the buy state and is shown exactly when
							// the button is disabled.
							if (monthLimitSprite[k].name == "SoldOut")
							{
								m_pSoldOutSprite[j] = monthLimitSprite[k];
								 if (m_pviewLimitMonthItem.pMonthItem[j].pData.m_bBuy)
								     m_pSoldOutSprite[j].gameObject.SetActive(true);
								 else
								     m_pSoldOutSprite[j].gameObject.SetActive(false);
							}							
						}
					}
				}										
			}			
		}
		
		SettingRefundRegulationLabel();
		
		// Lets the owning edition redraw its panels after the widgets changed.
		if (LimitedItemManager.Instance().GetLimitedEdition() != null)
			LimitedItemManager.Instance().GetLimitedEdition().RefreshUIPanels();
		
		m_bDraw = true;
	}
	
	/// <summary>
	/// Re-syncs each bundle slot with its m_bBuy flag after a purchase; a slot missing either its
	/// button or its sold-out sprite is left alone. Does nothing for a single offer or when the
	/// manager has no edition.
	/// </summary>
	public void SetMonthItemBuyButtonEnable()
	{
		if (m_pviewLimitMonthItem == null)
			return;
		if(m_pBuyBtn == null || m_pBuyBtn.Length < 1)
			return;
		
		if (LimitedItemManager.Instance().GetLimitedEdition() == null)
			return;
		
		for(int i = 0; i < m_pviewLimitMonthItem.iPackageCount;i++)
	    {
			if(m_pBuyBtn[i] != null && m_pSoldOutSprite[i] != null)
			    if (m_pviewLimitMonthItem.pMonthItem[i].pData.m_bBuy)
			    {
			        m_pBuyBtn[i].EnableButton(false);
				    m_pSoldOutSprite[i].gameObject.SetActive(true);
			    }
			    else
			    {
				    m_pBuyBtn[i].EnableButton(true);
				    m_pSoldOutSprite[i].gameObject.SetActive(false);
			    }
		}
		
		LimitedItemManager.Instance().GetLimitedEdition().RefreshUIPanels();
    }
	
	public	void AddLimitItemInfo(LimitItemData pLimitItemInfo, GameObject pParent)
	{
		// Single offers always use LimitedPanel1 and hide the two bundle roots.
		Transform[] panels = pParent.GetComponentsInChildren<Transform>(true);
		
		for (int i = 0; i < panels.Length; i++)
		{
			if (panels[i].name == "LimitedPanel1")
			{
				panels[i].gameObject.SetActive(true);
				m_pParent = panels[i].gameObject;
			}
			else if (panels[i].name == "LimitedPanel2")
				panels[i].gameObject.SetActive(false);
			else if (panels[i].name == "LimitedPanel3")
				panels[i].gameObject.SetActive(false);
		}
		
		if (m_pParent == null)
			return;
		
		m_pviewLimitItem		= pLimitItemInfo;	
		m_pviewLimitMonthItem	= null;
	
		LimitedEdition pParentUI = UIManager.Instance().GetUI("LimitedEdition") as LimitedEdition;
		if (pParentUI == null)
			return;
		
		pParentUI.m_pPackageTexture 	= null;
		pParentUI.m_pPackageImg	= null;
		
		Transform[] pchild = m_pParent.GetComponentsInChildren<Transform>(true);	
		
		bool	bParentType = false;
		
		for (int i = 0; i < pchild.Length; i++)
		{	
			bParentType = false;
			switch(pchild[i].name)
			{
			// With no discount (m_iPer of 0), only ButtonType2 is shown. With any discount,
			// DiscountInfo and ButtonType1 are shown and ButtonType2 is hidden.
			case "DiscountInfo":
			case "ButtonType1":
			case "ButtonType2":
				if (pchild[i].name == "ButtonType2")
					bParentType = true;
				
				if (m_pviewLimitItem.pData.m_pBillingInfo.m_iPer == 0)
				{
					pchild[i].gameObject.SetActive(bParentType);
				}
				else
				{
					pchild[i].gameObject.SetActive(!bParentType);
				}
				break;
			}
		}
	
		UITexture[] pArrayTexture = m_pParent.GetComponentsInChildren<UITexture>(true);
		UITextureInfo	ptextureInfo = null;
		
		for(int i = 0; i < pArrayTexture.Length;i++)
		{
			UITexture pTexture = pArrayTexture[i];
			if(pTexture.name == "packageimg")
			{
				pParentUI.m_pPackageTexture 	= pTexture;
				
				// The texture path combines the language folder with this offer's background
				// texture ID.
				ptextureInfo = UIManager.Instance().GetUITex("limited_" + 
				                                             DataManager.Instance().m_Language + "/" +
				                                             m_pviewLimitItem.pData.m_pBillingInfo.m_pBackTextureID);
				
				pParentUI.m_pPackageImg = ptextureInfo;
				if(ptextureInfo != null)
					pTexture.SetCustomTexture(ptextureInfo);
				else 
					pTexture.gameObject.SetActive(false);
			}
		}
		
		UILabel[] pArrayLabel = m_pParent.GetComponentsInChildren<UILabel>(true);
		
		for(int i = 0; i < pArrayLabel.Length;i++)
		{
			UILabel pLabel = pArrayLabel[i];
			if(pLabel.name == "DiscountLabel")
			{
				// Shows the discount percentage as a bare number.
				pLabel.text	= m_pviewLimitItem.pData.m_pBillingInfo.m_iPer.ToString();
			}
			else if(pLabel.name == "PriceLabel2")
			{
				if(Application.platform != RuntimePlatform.IPhonePlayer &&
				   Application.platform != RuntimePlatform.Android){						
				   pArrayLabel[i].text		= m_pviewLimitItem.pData.m_pBillingInfo.m_PriceString;
				}
				else{
				   pArrayLabel[i].text  = LineManager.Instance().GetProductPrice(m_pviewLimitItem.pData.m_pBillingInfo.m_ProductID);				
				}
			}
			else if(pLabel.name == "PriceLabel1")
			{
				// PriceLabel1 shows the rebuilt pre-discount price, while PriceLabel2 shows the
				// current price.
				pLabel.text	= GetPrvPrice(m_pviewLimitItem.pData);
			}
			else if (pLabel.name == "RefundRegulation1Label")
			{
				m_pRefundRegulationLabel = pLabel;				
			}
			else if (pLabel.name == "VatLabel")
			{
			    pLabel.gameObject.SetActive(true);
			}
		}
		
		UIButton[] pArrayButton = m_pParent.GetComponentsInChildren<UIButton>(true);
		
		// Three slots are allocated, but only slot 0 is filled, with the first VipBuyButton found.
		m_pBuyBtn = new UIButton[3];
		for(int i = 0; i < pArrayButton.Length;i++)
		{
			UIButton pBtn = pArrayButton[i];
			if(pBtn.name == "VipBuyButton"){m_pBuyBtn[0] = pBtn; break;}
		}
		
		SettingRefundRegulationLabel();
		
		if (LimitedItemManager.Instance().GetLimitedEdition() != null)
			LimitedItemManager.Instance().GetLimitedEdition().RefreshUIPanels();
		
		m_bDraw = true;
	}

	void SettingRefundRegulationLabel()
	{
		// Writes the purchase-limit text. For a bundle the packages are scanned in order, and the
		// first decisive one picks the text. A package with a max buy count of 0 gives type 2
		// (Event_PopupText1). A sub ID differing from package 0's gives type 1 (Event_PopupText3
		// with package count and max count). Otherwise the type is 0 (Event_PopupText2 with
		// package count).
		if (m_pRefundRegulationLabel == null)
			return;
		
		if (m_pviewLimitMonthItem != null)
		{
			int iMaxBuyCount = 0;
			int bType = 0;
			
			// Package 0 supplies the reference sub ID, so it must be non-null here.
			int subID = m_pviewLimitMonthItem.pMonthItem[0].pData.m_iSubID;
			
		    for(int i = 0;i < m_pviewLimitMonthItem.iPackageCount;i++)
	        {
				if (m_pviewLimitMonthItem.pMonthItem[i] == null)
					continue;
				// Ends up holding the max buy count of the package where the scan stopped, which
				// is the value type 1 reports.
				iMaxBuyCount = m_pviewLimitMonthItem.pMonthItem[i].pData.m_iMaxBuyCount;
				if (m_pviewLimitMonthItem.pMonthItem[i] != null && m_pviewLimitMonthItem.pMonthItem[i].pData.m_iMaxBuyCount == 0)
				{
					bType = 2;
					break;
				}
				else if (m_pviewLimitMonthItem.pMonthItem[i] != null && subID != m_pviewLimitMonthItem.pMonthItem[i].pData.m_iSubID)
				{
					bType = 1;
					break;
				}
			}
			
			m_pRefundRegulationLabel.gameObject.SetActive(true);
			
			string strBuyCount = string.Empty;
			switch (bType)
			{
				// For example, three packages with the same sub ID and max counts of 3 each reach
				// this case, and the text gets 3 as the package count.
				case 0:
				strBuyCount = DataManager.Instance().GetGameText("Event_PopupText2");
				if(!string.IsNullOrEmpty(strBuyCount))
					m_pRefundRegulationLabel.text = 
						string.Format(strBuyCount, m_pviewLimitMonthItem.iPackageCount);
				else
					m_pRefundRegulationLabel.text = string.Empty;
				
				break;
				
				case 1:
			    strBuyCount = DataManager.Instance().GetGameText("Event_PopupText3");
				if(!string.IsNullOrEmpty(strBuyCount))
					m_pRefundRegulationLabel.text = 
						string.Format(strBuyCount, m_pviewLimitMonthItem.iPackageCount, iMaxBuyCount);
				else
					m_pRefundRegulationLabel.text = string.Empty;
				break;
				
				case 2:
				m_pRefundRegulationLabel.text = 
				    DataManager.Instance().GetGameText("Event_PopupText1");
				break;
			}
		}
		else if (m_pviewLimitItem != null)
		{
			string strCount = string.Empty;
			
			// A single offer with a limit shows RefundRegulation_03 filled with the max, daily and
			// max counts. An unlimited offer shows Event_PopupText1. If the RefundRegulation_03
			// text is empty, the label keeps its previous text.
			if (m_pviewLimitItem.pData.m_iMaxBuyCount != 0)
			{
				strCount = DataManager.Instance().GetGameText("RefundRegulation_03");
				
				if (!string.IsNullOrEmpty(strCount))
				{
					m_pRefundRegulationLabel.text = 
					   string.Format(strCount
					                 , m_pviewLimitItem.pData.m_iMaxBuyCount
					                 , m_pviewLimitItem.pData.m_iDayBuyCount
					                 , m_pviewLimitItem.pData.m_iMaxBuyCount);
				}
			}
			else
			{
				m_pRefundRegulationLabel.text = 
				   DataManager.Instance().GetGameText("Event_PopupText1");
			}			
		}
	}
	
	/// <summary>
	/// Rebuilds the pre-discount price from the displayed price. Digits accumulate into a number, a
	/// dot switches to decimal places, a comma only turns on thousands grouping, spaces are
	/// skipped, and any other character becomes the currency symbol. The value is divided by (100 -
	/// m_iPer)/100 and truncated. Example: "$1.99" at 50 percent gives about 3.98, shown as "$3";
	/// "12,000€" at 20 percent gives 15000, shown as "15,000€" where the culture groups with
	/// commas.
	/// </summary>
	public static string GetPrvPrice(LimitItemInfo pLimitItem)
	{
		string strPrice;
		if(Application.platform != RuntimePlatform.IPhonePlayer &&
		   Application.platform != RuntimePlatform.Android){						
		  strPrice = pLimitItem.m_pBillingInfo.m_PriceString;
		}
		else{
		  strPrice = LineManager.Instance().GetProductPrice(pLimitItem.m_pBillingInfo.m_ProductID);				
		}
		
		string	strRetString = string.Empty;
		float	fTemCount = 0;
		int		iActualCount = 0;
		string	strTemString;
		string 	strSimbol = string.Empty;
		
		int	iTemState;
		
		bool	bBackSimbol = false;
		bool	bComma = false;
		bool 	bDot = false;
		
		float	fFp = 0.1f;
		
		for (int i = 0; i < strPrice.Length;i++)
		{
			strTemString = strPrice.Substring(i, 1);
			SerchSimbol(strTemString, out iTemState);
			
			if (iTemState == 3)
			{
				// Each symbol character overwrites the last one. Its position decides the side: a
				// symbol at index 0 is prefixed, and one anywhere else is suffixed.
				strSimbol = string.Empty + new string(strTemString.ToCharArray());
				
				if (i == 0)
					bBackSimbol = false;
				else
					bBackSimbol = true;
			}
			else if (iTemState == 2)
			{
				bComma = true;
			}
			else if (iTemState == 1)
			{
				bDot = true;
			}
			else if (iTemState == 0)
			{
				try
				{
				int iDigit = int.Parse(strTemString);
				
				if (bDot == false)
				{
					fTemCount *= 10;
				    fTemCount += iDigit;
				}
				else
				{
				    // After the dot each digit is worth a tenth of the previous one: 0.1, then
				    // 0.01, and so on.
				    fTemCount += iDigit * fFp;
				    fFp *= 0.1f;
				}
				}
				catch
				{
					
				}
			}
			else
			{
				// Spaces (state -1) fall through here and are skipped.
				continue;
			}
		}
		
		// Example: a value of 12000 with m_iPer 20 is divided by 0.8, giving 15000 after
		// truncation.
		iActualCount = (int)(fTemCount / ((100 - pLimitItem.m_pBillingInfo.m_iPer) / 100.0f));
		if (bComma)
		{
			if (bBackSimbol)
				strRetString = string.Format("{0:#,##0}" + strSimbol, iActualCount);
			else
				strRetString = string.Format(strSimbol + "{0:#,##0}", iActualCount);
		}
		else
		{
			if (bBackSimbol)
				strRetString = string.Format("{0}" + strSimbol, iActualCount);
			else
				strRetString = string.Format(strSimbol + "{0}", iActualCount);
		}
		
		return strRetString;
	}
	
	/// <summary>
	/// Classifies one character: 0 for a digit, 1 for a dot, 2 for a comma, -1 for a space or
	/// no-break space, and 3 for anything else, which is also returned.
	/// </summary>
	static string SerchSimbol(string pTem, out int state)
	{
		for(int i = 0; i < 10; i++)
		{
			if(pTem == string.Empty + i)
			{
				state = 0;
				return string.Empty;
			}
		}
		
		if (pTem == ".")
		{
			state = 1;
			return string.Empty;
		}
		
		if (pTem == ",")
		{
			state = 2;
			return string.Empty;
		}
		
		if (pTem == "\u00A0" || pTem == " ")
		{
			state = -1;
			return string.Empty;
		}
		
		state = 3;
		return pTem;
	}
	
	public bool IsDraw()
	{
		return m_bDraw;
	}
	
	public bool IsPeriod()
	{	
		// Refreshes the rule label, then reports whether the shown offer still has something
		// unbought. That means an unbought single offer, or any unbought bundle package; in the
		// bundle case the buttons are re-synced as well.
		SettingRefundRegulationLabel();
	
		if (m_pviewLimitItem != null && m_pviewLimitItem.pData.m_bBuy == false)
			return true;
		
		if (m_pviewLimitMonthItem != null)
		{	
		    for (int i = 0; i < m_pviewLimitMonthItem.iPackageCount; i++)
	        {
				if(m_pviewLimitMonthItem.pMonthItem[i] == null || m_pviewLimitMonthItem.pMonthItem[i].pData == null)
					continue;
				if (m_pviewLimitMonthItem.pMonthItem[i].pData.m_bBuy == false)
				{
					SetMonthItemBuyButtonEnable();
					return true;
				}
			}
		}
		return false;
	}
	
	
	public bool IsClose()
	{
        return m_bClose;
	}
	
	
	public void	OnClick(GameObject gs)
	{	
		if (m_bClose || !m_bDraw)
			return;
		
		// The close button only marks the panel; LimitedEdition.Update does the fade-out.
		if (gs.name == "CloseButton")
		{
			CloseUI();
		}
		else
		{
			for (int i = 0; i < m_pBuyBtn.Length; i++)
			{
				if (m_pBuyBtn[i] == null)
					continue;
				
				if (m_pBuyBtn[i].gameObject == gs)
				{
					// Both statics are cleared first, so a click on a slot without data leaves no
					// earlier selection behind and starts no payment.
					LimitedEdition.m_pBuyLimitItem		 = null;
					LimitedEdition.m_pBuyMonthItemLimitItem = null;
					
					// Slot 0 of a single offer buys that offer. For a bundle, slot i buys package
					// i and the bundle is recorded as well.
					if (i == 0 && m_pviewLimitItem != null)
					{
						LimitedEdition.m_pBuyLimitItem = m_pviewLimitItem;
					}
					else if (m_pviewLimitMonthItem != null && m_pviewLimitMonthItem.pMonthItem[i] != null)
					{
						LimitedEdition.m_pBuyMonthItemLimitItem = m_pviewLimitMonthItem;
						LimitedEdition.m_pBuyLimitItem = m_pviewLimitMonthItem.pMonthItem[i];
					}
					
					if (LimitedEdition.m_pBuyLimitItem != null)
					{
						// Payment runs only while the LimitedEdition UI exists, and its OnBuyItem
						// receives the billing result.
						LimitedEdition pParentUI = UIManager.Instance().GetUI("LimitedEdition") as LimitedEdition;
						if (pParentUI != null)
							PayManager.Intance().Pay(LimitedEdition.m_pBuyLimitItem.pData.m_pBillingInfo, pParentUI.OnBuyItem);
					}
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Sets only the flag; the view stays visible until LimitedEdition.Update fades it out and
	/// discards this panel.
	/// </summary>
	public void	CloseUI()
	{
		m_bClose = true;
	}
}
