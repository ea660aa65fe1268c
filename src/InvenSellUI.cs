/*
 * Sells one inventory entry. Create binds the labels and the card, and SetData must follow it to
 * give the entry and reset the count to 1. Refresh writes the count and the total price.
 * SellButton sends an equipment sale or a material sale with the chosen count. A successful reply
 * updates the top points and closes the screen. Every close, whether after a sale or a cancel,
 * shows InvenUI again and calls its OnSell(0).
 */
using UnityEngine;

/// <summary>
/// Sell one inventory entry: equipment by its UID, a stack by its TID with a count chosen with
/// "MinusButton"/"PlusButton"/"MaxButton" ("CountLabel"); "TotalPriceLabel" shows the gold it
/// brings. "SellButton" sends the sale, "CloseButton"/"CancelButton" closes.
/// </summary>
public class InvenSellUI : UIBase
{
	protected int m_iMenuIndex = 0;
	protected int m_iID = 0;
	/// <summary>
	/// This is the upper bound for m_iSellNumber, and it is never below 1.
	/// </summary>
	protected int m_iMaxNumber = 1;
	protected int m_iSellNumber = 1;
	protected int m_iSellPrice = 0;

	protected UILabel m_pNameLabel = null;
	protected UILabel m_pCountLabel = null;
	protected UILabel m_pTotalPriceLabel = null;
	protected UITexture m_pItemCard = null;

	public InvenSellUI()
	{
	}

	public override void Create()
	{
		base.Create();
		if (m_pParent == null)
		{
			return;
		}
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			switch (pLabels[i].name)
			{
			case "ItemNameLabel": m_pNameLabel = pLabels[i]; break;
			case "CountLabel": m_pCountLabel = pLabels[i]; break;
			case "TotalPriceLabel": m_pTotalPriceLabel = pLabels[i]; break;
			}
		}
		UITexture[] pTex = m_pParent.GetComponentsInChildren<UITexture>(true);
		for (int i = 0; i < pTex.Length; i++)
		{
			if (pTex[i].name == "ItemCard")
			{
				m_pItemCard = pTex[i];
			}
		}
	}

	public void SetData(int iMenuIndex, int iID, string strName, int iRare, int iNumber, int iSellPrice, UITexture pTexture)
	{
		m_iMenuIndex = iMenuIndex;
		m_iID = iID;
		// Equipment is always limited to 1. A stack of 7 gives a limit of 7, and a count of 0 or
		// less gives 1.
		m_iMaxNumber = (iMenuIndex == InvenUI.MENU_EQUIP || iNumber < 1) ? 1 : iNumber;
		m_iSellNumber = 1;
		m_iSellPrice = iSellPrice;
		if (m_pNameLabel != null)
		{
			m_pNameLabel.text = strName;
		}
		if (m_pItemCard != null && pTexture != null)
		{
			m_pItemCard.mainTexture = pTexture.mainTexture;
		}
		Refresh();
	}

	protected void Refresh()
	{
		if (m_pCountLabel != null)
		{
			m_pCountLabel.text = m_iSellNumber + "/" + m_iMaxNumber;
		}
		if (m_pTotalPriceLabel != null)
		{
			// The total is the unit price times the count, so 150 × 3 shows 450.
			m_pTotalPriceLabel.text = string.Empty + (m_iSellPrice * m_iSellNumber);
		}
	}

	public void OnSell(short sError)
	{
		// On an error the screen stays open with the same count and accepts clicks again.
		m_bWaitServer = false;
		if (sError != 0)
		{
			return;
		}
		RefreshTopPoint();
		CloseUI();
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null || m_bWaitServer)
		{
			return;
		}
		switch (gs.name)
		{
		case "MinusButton":
			// Minus stops at 1 and Plus stops at the limit. For example, with a limit of 7 and a
			// count of 7, Plus leaves 7.
			m_iSellNumber = Mathf.Max(1, m_iSellNumber - 1);
			Refresh();
			break;
		case "PlusButton":
			m_iSellNumber = Mathf.Min(m_iMaxNumber, m_iSellNumber + 1);
			Refresh();
			break;
		case "MaxButton":
			m_iSellNumber = m_iMaxNumber;
			Refresh();
			break;
		case "SellButton":
			// Clicks are ignored from here until OnSell runs.
			m_bWaitServer = true;
			if (m_iMenuIndex == InvenUI.MENU_EQUIP)
			{
				// An equipment sale sends only the ID, because its count is always 1.
				JCNetworkManager.Instance.SendEquipmentSellReq(OnSell, new int[] { m_iID });
			}
			else
			{
				// For materials m_iID is the TID, and it is sent as a one-entry list with the
				// chosen count.
				JCNetworkManager.Instance.SendMaterialSellReq(OnSell, new int[] { m_iID }, new int[] { m_iSellNumber });
			}
			break;
		case "CloseButton":
		case "CancelButton":
			CloseUI();
			break;
		}
	}

	public override bool CloseUI()
	{
		// The screen is removed under its own panel name before InvenUI is shown again.
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		InvenUI pInven = UIManager.Instance().GetUI("InvenUI") as InvenUI;
		if (pInven != null)
		{
			pInven.SetActive(true);
			pInven.OnSell(0);
		}
		return false;
	}
}
