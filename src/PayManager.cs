/*
 * Runs one purchase at a time. Pay stores the billing info and callback, and later Pay calls are
 * ignored until the flow ends. A guest buying price item 2281 is first offered sign-up in a popup.
 * Otherwise BillingCheck reserves the purchase on the server, OnCheckItem runs the store purchase
 * or goes straight to verification, and OnBuyItem reports the result. Every exit passes through
 * Init, which clears the state.
 */
using UnityEngine;
using ZaldaTra;

class PayManager
{
	public BillingInfo	m_pBillingInfo;
	public PayResultCallBack m_pResultCallback;
	
	static PayManager	m_Instance = new PayManager();
	/// <summary>
	/// The static initializer already creates the instance; the null check only recreates it if it
	/// was cleared.
	/// </summary>
	public static PayManager Intance()
	{
		if(m_Instance == null)
		{
			m_Instance = new PayManager();
		}
		return m_Instance;
	}

	/// <summary>
	/// True only while a payment is in progress and no "PopupUI" is open.
	/// </summary>
	public bool GetPayProcess()
	{
		if(m_pBillingInfo == null)
		{
			return false;
		}
		if(UIManager.Instance().GetUI("PopupUI") != null)
		{
			return false;
		}

		return true;
	}

	public void Pay(BillingInfo pInfo, PayResultCallBack pCallback)
	{
		if(m_pBillingInfo != null)
		{
			return;
		}

		m_pBillingInfo = pInfo;
		m_pResultCallback = pCallback;

		BillingProccess();
	}

	/// <summary>
	/// Failure and cancel paths pass true, so the callback receives null. The success path passes
	/// false because OnBuyItem has already delivered the billing info.
	/// </summary>
	void Init(bool bCallbackNull = true)
	{
		if(bCallbackNull && m_pResultCallback != null)
		{
			m_pResultCallback(null);
		}
		m_pBillingInfo = null;
		m_pResultCallback = null;
	}

	void BillingProccess()
	{
		if(m_pBillingInfo.m_PriceItemID == 2281)
		{
			string strMsg = null;
			if(!LineManager.Instance().m_bIsLine)
			{
				strMsg = DataManager.Instance().GetGameText("Guest_Lead3");
				if(string.IsNullOrEmpty(strMsg))
				{
					strMsg = "Guest_Lead3";
				}
				UIManager.Instance().OpenPopup(GuestPurchaseFunc, OnGuestPurchaseUI, DataManager.Instance().GetGameText("Memberjoin_info"), ePopupType.ePopup_Basic, ePopupButtonType.eOKCancel, 0, 0, string.Empty);
			}
			else
			{
				BillingCheck();
			}
		}
		else
		{
			BillingCheck();
		}
	}
	/// <summary>
	/// OK sends the guest to login and ends the flow with a null result; Cancel continues the
	/// purchase as a guest.
	/// </summary>
	void GuestPurchaseFunc(bool bOk)
	{
		if(bOk)
		{
			if(!LineManager.Instance().m_bIsLine)
			{
				JCNetworkManager.Instance.m_bConvertMember = true;
				LineManager.Instance().LeadLineLogin();
			}
			Init(true);
		}
		else
		{
			JCNetworkManager.Instance.m_bConvertMember = false;
			BillingCheck();
		}
	}
	
	void OnGuestPurchaseUI(UIBase pUI, int iSel)
	{
		PopupUI pChatui = pUI as PopupUI;
		if(pChatui == null)
		{
			Init(true);
			return;
		}

		pChatui.SetGuestLeadPurchase();
	}

	/// <summary>
	/// In the editor it sends a fixed KRW 1000. On devices it uses the store product matching
	/// m_ProductID, falling back to the LineManager currency and m_PriceValue.
	/// </summary>
	void BillingCheck()
	{
		string	strCurrency	 = string.Empty;
		string	strPrice	 = "0";
		INAPP	pInapp		 = null;

		if(UnityEngine.Application.platform != RuntimePlatform.WindowsEditor && UnityEngine.Application.platform != RuntimePlatform.OSXEditor)
		{
			for(int i=0;i<LineManager.Instance().m_pListInapp.Count;i++)
			{
				if(m_pBillingInfo.m_ProductID == LineManager.Instance().m_pListInapp[i].m_sProductID)
				{
					pInapp = LineManager.Instance().m_pListInapp[i];
					break;
				}
			}
		}

		if(UnityEngine.Application.platform == RuntimePlatform.WindowsEditor || UnityEngine.Application.platform == RuntimePlatform.OSXEditor)
		{
			strCurrency = "KRW";
			strPrice	= "1000";
		}
		else if(pInapp == null)
		{
			strCurrency = LineManager.Instance().m_sCurrency;
			strPrice	= m_pBillingInfo.m_PriceValue.ToString();
		}
		else
		{
			strCurrency = pInapp.m_sCurrency;
			strPrice	= pInapp.m_sPrice;
		}

		DataManager.Log("##### SendBillingReservReq " + m_pBillingInfo.m_ProductID + ", " + strCurrency + ", " + strPrice + ", " + LineManager.Instance().m_sCurrency);
		JCNetworkManager.Instance.SendBillingReserveReq(OnCheckItem, m_pBillingInfo.m_TID, strCurrency, strPrice);
	}

	void OnCheckItem(short sError)
	{
		if(sError != 0)
		{
			Init(true);
			return;
		}

		// Stops if the flow has already been cleared.
		if(m_pBillingInfo == null)
		{
			return;
		}
		if(m_pBillingInfo.m_PriceItemID == 2281)
		{
			if(UnityEngine.Application.platform == RuntimePlatform.Android || UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if(string.IsNullOrEmpty(JCNetworkManager.Instance.m_sReservationID))
				{
					DataManager.Log("PayManager.OnCheckItem() ReservationID Error.");
					Init(true);
					return;
				}

				LineManager.Instance().DoInappPurchase(m_pBillingInfo.m_ProductID, JCNetworkManager.Instance.m_sReservationID, OnDoInappPurchase);
				return;
			}
			else
			{
				JCNetworkManager.Instance.SendBillingVerifyReq(OnBuyItem, m_pBillingInfo.m_ProductID);
			}
		}
		else
		{
			JCNetworkManager.Instance.SendBillingVerifyReq(OnBuyItem, m_pBillingInfo.m_ProductID);
		}
	}

	void OnDoInappPurchase(ZaldaTraResponseModel pRes)
	{
		// Only status 0 goes on to server verification; any other status ends the flow with a null
		// result.
		if(pRes.status == 0)
		{
			JCNetworkManager.Instance.SendBillingVerifyReq(OnBuyItem, m_pBillingInfo.m_ProductID);
		}
		else
		{
			Init(true);
		}
	}

	public void OnBuyItem(short sError)
	{
		if(sError == 0)
		{
			if(m_pResultCallback != null)
			{
				m_pResultCallback(m_pBillingInfo);
			}
			Init(false);
		}
		else
		{
			Init(true);
		}
	}
}
