// Stand-in for the LINE sign-in and in-app purchase bridge (LineManager) and the MAT tracking
// calls. There is no LINE service here: the player is always a guest, and every purchase
// answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;
using ZaldaTra;

public delegate void LogoutCallback();

public class INAPP
{
	public string m_sProductID;
	public string m_sCurrency;
	public string m_sPrice;
}

public class LineManager
{
	static LineManager m_Instance = null;

	public bool m_bIsInit = false;
	public bool m_bIsLine = false;
	public bool m_bIsConfigServer = false;
	public string m_sAccessToken = string.Empty;
	public string m_sCDNServer = string.Empty;
	public string m_sCountryCode = "JP";
	public string m_sCurrency = "JPY";
	public string m_sLanguageCode = "ja";
	public List<INAPP> m_pListInapp = new List<INAPP>();

	public static LineManager Instance()
	{
		return m_Instance;
	}

	// Guest sign-in: the guest token is made once and kept in PlayerPrefs.
	public static void Create()
	{
		if(m_Instance != null) return;

		m_Instance = new LineManager();
		m_Instance.m_sAccessToken = PlayerPrefs.GetString("GuestToken", string.Empty);
		if(string.IsNullOrEmpty(m_Instance.m_sAccessToken))
		{
			m_Instance.m_sAccessToken = Guid.NewGuid().ToString("N");
			PlayerPrefs.SetString("GuestToken", m_Instance.m_sAccessToken);
			PlayerPrefs.Save();
		}
		m_Instance.m_bIsConfigServer = true;
		m_Instance.m_bIsInit = true;
	}

	public static string GetAppVersion()
	{
		return "1.0.0";
	}

	// LINE sign-in is not available here; the player stays a guest.
	public void LeadLineLogin()
	{
		Debug.Log("LineManager.LeadLineLogin: LINE sign-in is not available, staying a guest");
	}

	public void Logout(LogoutCallback pCallback = null)
	{
		m_bIsLine = false;
		if(pCallback != null) pCallback();
	}

	// The store's product list is the billing rows of the data.
	public string GetProductPrice(string sProductID)
	{
		if(m_pListInapp.Count == 0)
		{
			foreach(BillingInfo pInfo in DataManager.Instance().GetBillingInfoDic().Values)
			{
				INAPP pInapp = new INAPP();
				pInapp.m_sProductID = pInfo.m_ProductID;
				pInapp.m_sCurrency = m_sCurrency;
				pInapp.m_sPrice = pInfo.m_PriceString;
				m_pListInapp.Add(pInapp);
			}
		}
		foreach(INAPP pInapp in m_pListInapp)
		{
			if(pInapp.m_sProductID == sProductID) return pInapp.m_sPrice;
		}
		return string.Empty;
	}

	// Every purchase answers unpaid.
	public void DoInappPurchase(string sProductID, string sReservationID, Action<ZaldaTraResponseModel> pCallback)
	{
		ZaldaTraResponseModel pRes = new ZaldaTraResponseModel();
		pRes.transactionId = sReservationID;
		pRes.status = (int)ZaldaTraStatus.ZALDATRA_LISTENER_STAT_FAILURE;
		if(pCallback != null) pCallback(pRes);
	}

	public static void SendMATRegistration()
	{
	}

	public static void SendMATLevel10()
	{
	}
}
