/*
 * Runs the limited-offer popup as a queue. Single offers and monthly bundles are appended by
 * AddLimitItemInfo or SetData, and the head of the queue is shown through one LimitedItemPanel at
 * a time. Update fades each offer in once its package texture loads, fades it out after the panel
 * is closed, then calls NextItemView to advance. When nothing is left, CloseUI releases the
 * manager and Update removes the UI a few frames later. A purchase stores the chosen offer in the
 * static m_pBuyLimitItem, which blocks clicks until OnBuyItem or the result callback clears it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class LimitedEdition : UIBase
{
	// --------- 【 물품정의 】 --------- //
	private LimitItemData	m_pViewLimitItem;
	private LimitMonthItemData	m_pViewLimitMonthItem;
	
	private List<LimitItemData>	m_lstLimitItem = new List<LimitItemData>();

	private List<LimitMonthItemData> m_lstLimitMonthItem = new List<LimitMonthItemData>();
	
	/// <summary>
	/// LimitedItemPanel.OnClick sets this before payment starts, and while it is non-null OnClick
	/// here ignores every click. It is cleared when billing returns null, after the mail popup, or
	/// in UICallback_PackageResultUI.
	/// </summary>
	public static LimitItemData m_pBuyLimitItem = null;

	public static LimitMonthItemData m_pBuyMonthItemLimitItem = null;

	private LimitedItemPanel m_pViewPanel;
	
	public 	UITextureInfo	m_pPackageImg;
	public	UITexture		m_pPackageTexture;

    /// <summary>
    /// Stays false until the current offer's texture has loaded and its panel has drawn. Update
    /// uses it to tell a texture that was loaded and then lost from one that is still loading.
    /// </summary>
    private bool m_bTextureLoad;
	private bool m_bClose;
	/// <summary>
	/// Counts Update calls after m_bClose is set, which delays RemoveUI.
	/// </summary>
	private int	 m_nCloseFrame;
    
	/// <summary>
	/// Index 0 holds the Panel under LimitedPanel1 and index 1 the one under LimitedPanel2; both
	/// are faded together.
	/// </summary>
	private UIPanel[]		m_pPanel = new UIPanel[2];
	public  string         m_pNextUIName;

	// --------- 【 구현부분 】 --------- //
	public override void Create()
	{
		if (m_pParent == null)
			return;

		// Inactive children are included so the panels are found even while hidden. SetPanelAlpha
		// and GetPanelAlpha index both slots, so the prefab needs both panels.
		UIPanel[] pArrayPanel = m_pParent.GetComponentsInChildren<UIPanel>(true);
			
		foreach (UIPanel pPanel in pArrayPanel)
		{
			if (pPanel.name == "Panel" &&
			    pPanel.transform.parent.name == "LimitedPanel1")
			{
				m_pPanel[0] = pPanel;				
			}
			
			if (pPanel.name == "Panel" &&
				pPanel.transform.parent.name == "LimitedPanel2")
			{
				m_pPanel[1] = pPanel;				
			}
		}
		
		// Starts fully transparent; Update fades in only after the texture loads.
		SetPanelAlpha(0);
		m_pNextUIName = null;

		base.Create();
	}

	public void AddLimitItemInfo(LimitItemData[] pLimitItemInfo, LimitMonthItemData[] pLimitMonthItem)
	{
		// Returns only when both arrays are null or empty; either one alone is enough to continue.
		if (pLimitItemInfo == null || pLimitItemInfo.Length <= 0)
		{
			if (pLimitMonthItem == null || pLimitMonthItem.Length <= 0)
			{
				return;
			}			
		}
		
		if (pLimitMonthItem != null)
		for(int i = 0; i < pLimitMonthItem.Length; ++i)
		{
			m_lstLimitMonthItem.Add(pLimitMonthItem[i]);
		}	
		
		if (pLimitItemInfo != null)
		for(int i = 0; i < pLimitItemInfo.Length; ++i)
		{
			m_lstLimitItem.Add(pLimitItemInfo[i]);			
		}
		
		// Items are appended, so offers already queued keep their place. Single offers take
		// precedence: the first monthly bundle is shown only when no single offer is queued.
		m_pViewPanel = new LimitedItemPanel();
		
		if (m_lstLimitItem.Count > 0)
		{
			m_pViewLimitItem = m_lstLimitItem[0];
			
			m_pViewPanel.AddLimitItemInfo(m_pViewLimitItem, m_pParent);
		}
		else if (m_lstLimitMonthItem.Count > 0)
		{
			m_pViewLimitMonthItem= m_lstLimitMonthItem[0];
			m_pViewPanel.AddLimitItemInfo(m_pViewLimitMonthItem, m_pParent);
		}
		
		m_bTextureLoad = false;		// 텍스쳐 다시 로드하도록
	}
	
	/// <summary>
	/// Shows one offer; null means the offer list ran out and closes the popup.
	/// </summary>
	public void SetData(LimitItemInfo pInfo)
	{
		if (pInfo == null)
		{
			CloseUI();
			return;
		}

		// Wraps the bare info so it goes through the same queue as offers added as arrays.
		LimitItemData pItem = new LimitItemData();
		pItem.pData = pInfo;
		AddLimitItemInfo(new LimitItemData[] { pItem }, null);
	}

	public void SetPanelAlpha(float fAlpha)
	{
		for (int i = 0; i < 2; i++)
		{
			m_pPanel[i].alpha	= fAlpha;
		}
	}
	
	public float GetPanelAlpha()
	{
		// Both panels are always set to the same value, so the average equals that shared alpha.
		return (m_pPanel[0].alpha + m_pPanel[1].alpha) / 2.0f;
	}
	
	public void NextItem()
	{
		// Keeps the popup open while the shown offer still has something unbought.
		if (m_pViewPanel.IsPeriod())
			return;
		
		CloseUI();
	}
	
	public override void SetActive(bool bActive)
	{
		if (bActive && m_pPackageTexture != null && m_pPackageImg != null)
		{
			// Re-fetches the texture by file name on every activation. If the lookup fails, the
			// image object is hidden.
			m_pPackageImg = UIManager.Instance().GetUITex(m_pPackageImg.GetFileName());
			
			if (m_pPackageImg != null)
				m_pPackageTexture.SetCustomTexture(m_pPackageImg);
			else 
                m_pPackageTexture.gameObject.SetActive(false);
		}

		base.SetActive(bActive);
	}
	
	public override void Release()
	{
		if (m_pPackageImg != null)
		{
			UIManager.Instance().RemoveTextureAsset(m_pPackageImg.m_strAssetName);
			
		    UIManager.Instance().ClearPieceTexture();
			
		    Resources.UnloadUnusedAssets();
		}
		
		// After the popup goes, an active lobby refreshes its new icons.
		LobbyUI	pLobbyUI = (LobbyUI)UIManager.Instance().GetUI("LobbyUI");
		if (pLobbyUI != null && pLobbyUI.GetActive())
			pLobbyUI.CheckNewIcon();
		
		base.Release();
	}
	
	public override bool CloseUI()
	{
		if (m_bClose)
			return true;
		
		// With a panel showing, closing only marks that panel; Update then fades it out and moves
		// to the next offer. Without a panel, teardown happens only when the alpha is exactly 0 or
		// 1, not mid-fade.
		if (m_pViewPanel != null)
		{				
			m_pViewPanel.CloseUI();
		}
		else if (GetPanelAlpha() == 1 || GetPanelAlpha() == 0)
		{
			LimitedItemManager.Instance().LimitedEdtionRelease();
			m_bClose = true;
		}
		
		return base.CloseUI();
	}
	
	public int GetTextureLoadState()
	{
		// Returns -1 when the texture failed to load, 0 when there is none or it is still loading,
		// and 1 when it is loaded.
		if (m_pPackageImg != null && m_pPackageImg.GetLoadFail())
			return -1;
		else if ((m_pPackageImg == null || !m_pPackageImg.IsLoad()))
			return 0;
		
		return 1;
	}
	
    public bool NextItemView()
	{	 
		bool bIsView = false;
		
		// Drops the shown single offer and shows the next one. Once the singles run out, the same
		// call falls through to the monthly queue, so the switch from singles to bundles happens
		// with no empty step.
		if (m_pViewLimitItem != null)
		{
			m_lstLimitItem.Remove(m_pViewLimitItem);
			m_pViewLimitItem = null;
		
			if (m_lstLimitItem.Count > 0)
			{
				m_pViewLimitItem = m_lstLimitItem[0];
				
				m_pViewPanel = new LimitedItemPanel();
				m_pViewPanel.AddLimitItemInfo(m_pViewLimitItem, m_pParent);
				
				bIsView = true;
			}
		}
		
		if (m_pViewLimitItem == null)
		{
			if(m_pViewLimitMonthItem != null)
			{
			m_lstLimitMonthItem.Remove(m_pViewLimitMonthItem);
			m_pViewLimitMonthItem = null;
			}
			
			if (m_lstLimitMonthItem.Count > 0)
			{
				m_pViewLimitMonthItem = m_lstLimitMonthItem[0];
				
				m_pViewPanel = new LimitedItemPanel();
				m_pViewPanel.AddLimitItemInfo(m_pViewLimitMonthItem, m_pParent);
				
				bIsView = true;
			}
		}
		
		m_bTextureLoad = false;		// 텍스쳐 다시 로드하도록
		
		// A false result means nothing was left. Update then leaves m_pViewPanel null, and the
		// next Update calls CloseUI.
		return bIsView;
	}
	
	public override	bool Update()
	{		
		if (m_bClose)
		{
			// Removal happens on the sixth Update after closing: five calls raise the counter from
			// 0 to 5, and the sixth sees 5.
			if (m_nCloseFrame >= 5)
			{
				UIManager.Instance().RemoveUI("LimitedEdition");
				return false;
			}
			
			m_nCloseFrame++;
			return false;
		}
		
		if (m_pParent == null)
		{
			CloseUI();
			return false;
		}
		
		if (m_pViewPanel != null)
		{
			if (m_pViewPanel.IsClose())
			{
				// Each frame moves alpha by deltaTime/0.15, so a full fade takes 0.15 s. At 60 fps
				// that is a step of about 0.11, or roughly nine frames.
				SetPanelAlpha(GetPanelAlpha() - Time.deltaTime / 0.15f);

				if (GetPanelAlpha() <= 0)
				{
					SetPanelAlpha(0);
					m_pViewPanel = null;

					NextItemView();
				}
			}
			else if (m_pPackageImg != null && m_pPackageImg.GetLoadFail())
			{
				// A failed texture load closes the offer, which the next Update fades out and
				// skips.
				if (!m_pViewPanel.IsClose())
				    m_pViewPanel.CloseUI();
			}
			else if (m_pPackageImg != null && m_pPackageImg.IsLoad())
			{
				if (m_pViewPanel.IsDraw())
				{
					// Records that this offer's texture was loaded, so a later unload closes the
					// panel.
					m_bTextureLoad = true;
					SetPanelAlpha(GetPanelAlpha() + Time.deltaTime / 0.15f);

					if (GetPanelAlpha() >= 1)
						SetPanelAlpha(1);
				}
			}
			else
			{
				// If the texture is gone after having loaded, the offer is closed; if it is still
				// loading, the panels stay hidden.
				if (m_bTextureLoad)
					m_pViewPanel.CloseUI();
				
				SetPanelAlpha(0);
			}
		}
		else
		{
			CloseUI();
			return false;
		}
		
		return base.Update();
	}

	public override	void OnClick(GameObject gs)
	{
		// Ignores clicks while a purchase is pending or the popup is closing.
		if (LimitedEdition.m_pBuyLimitItem != null)
			return;
		
		if (m_bClose)
			return;
		
		if (m_pViewPanel != null)
			m_pViewPanel.OnClick(gs);
		else
			base.OnClick(gs);
	}
	
	public void		OnBuyItem(BillingInfo pBillingInfo)
	{
		// A null billing result clears the pending purchase so the buttons work again.
		if (pBillingInfo == null)
		{
			m_pBuyLimitItem = null;
			return;
		}
		
		// == Log == //
        Debug.Log("Billing( " + pBillingInfo.m_TID + " ) - Group( " + pBillingInfo.m_pLimitData.m_pMainID + " ) - Sub( " + pBillingInfo.m_pLimitData.m_iSubID + " )");
		
		// == 구매완료 == //
		LimitedItemManager.Instance().OnBuyComplet(m_pBuyLimitItem);
		
		// Refreshes the monthly buy buttons and sold-out marks; for a single offer the panel
		// returns at once.
		m_pViewPanel.SetMonthItemBuyButtonEnable();
		
		// Items sent by mail get a plain completion popup. Otherwise the result UI lists the items
		// the server billed, and its callback clears m_pBuyLimitItem.
		if (m_pBuyLimitItem.pData.m_pBillingInfo.m_SendMail != 0)
		{
            UIManager.Instance().OpenPopup(PopupCallBack_Buycomplete, null, DataManager.Instance().GetGameText("Totalshop_popup_Complete"), ePopupType.ePopup_Basic, ePopupButtonType.eOK, 0, 0, string.Empty);
		    m_pBuyLimitItem = null;
		}
		else if (JCNetworkManager.Instance.m_lstBillingItem != null && JCNetworkManager.Instance.m_lstBillingItem.Count > 0)
		{
		    UIManager.Instance().AddUI("PackageResultUI", UICallback_PackageResultUI, 0);
		}
	}

    void PopupCallBack_Buycomplete(bool bOk)
    {
    }

    public static void UICallback_PackageResultUI(UIBase pUi, int nSel)
	{
		// Fills the result UI with one reward entry per billed item, headed by the purchased
		// offer's name. The pending purchase is cleared on every path.
		PackageResultUI pUI = pUi as PackageResultUI;
		
		if (pUI == null)
		{
			LimitedEdition.m_pBuyLimitItem = null;
			return;
		}
			
		pUI.SetRewardAllCount(JCNetworkManager.Instance.m_lstBillingItem.Count, m_pBuyLimitItem.pData.m_pBillingInfo.m_Name, null, null);
		
		for (int i = 0; i < JCNetworkManager.Instance.m_lstBillingItem.Count; ++i)
		{
			RewardInfo info = new RewardInfo();
			info.m_TID		= JCNetworkManager.Instance.m_lstBillingItem[i].m_ItemTID;
			info.m_Count 	= JCNetworkManager.Instance.m_lstBillingItem[i].m_ItemCount;
			
		    pUI.AddItem(info, false);
		}
				
		LimitedEdition.m_pBuyLimitItem = null;
	}
}
