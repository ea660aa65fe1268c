/*
 * SetMainItem picks the item by unique id. On every call, Refresh looks up the transcendence row
 * for the item's next grade and keeps it in m_pTranscend; that row supplies the material, rate and
 * gold, and whether the Transcend button is enabled. No row means there is no further grade, and
 * the button is disabled. A click checks material and gold, records the current grade in
 * m_iBeforeGrade and sends the request. OnTranscend compares the grade after the reply with that
 * recorded grade to show success or failure, then redraws. m_bWaitServer makes OnClick ignore
 * clicks between sending and the reply.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Equipment transcend (rarity 17 and above): raises the item's grade by one, at the rate of the
/// transcendence table, for a material and gold. Shows the item ("MainItem", "ItemNameLabel"),
/// its grade and the next ("GradeLabel"), the material with owned/required ("MaterialItem",
/// "MaterialCountLabel"), the success rate ("RateLabel") and the gold ("PriceLabel").
/// "TranscendButton" sends the request and "ResultLabel" tells whether the grade went up.
/// "CloseButton" goes back to the inventory.
/// </summary>
public class EquipEnhanceTranscendUI : UIBase
{
	protected int m_iEquipUID = -1;
	/// <summary>
	/// Grade recorded just before the last request; OnTranscend compares against it.
	/// </summary>
	protected int m_iBeforeGrade = 0;
	/// <summary>
	/// Row for the next grade, found again by each Refresh; the click handler and GetHaveMaterial
	/// use whatever Refresh last stored.
	/// </summary>
	protected TranscendenceItem m_pTranscend = null;

	protected GameObject m_pMainItem = null;
	protected GameObject m_pMaterialItem = null;
	protected UILabel m_pNameLabel = null;
	protected UILabel m_pGradeLabel = null;
	protected UILabel m_pMaterialCountLabel = null;
	protected UILabel m_pRateLabel = null;
	protected UILabel m_pPriceLabel = null;
	protected UILabel m_pResultLabel = null;
	protected UIButton m_pTranscendButton = null;

	public EquipEnhanceTranscendUI()
	{
	}

	public override void Create()
	{
		base.Create();
		if (m_pParent == null)
		{
			return;
		}
		UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
		for (int i = 0; i < pButtons.Length; i++)
		{
			if (pButtons[i].name == "MainItem")
			{
				m_pMainItem = pButtons[i].gameObject;
			}
			else if (pButtons[i].name == "MaterialItem")
			{
				m_pMaterialItem = pButtons[i].gameObject;
			}
			else if (pButtons[i].name == "TranscendButton")
			{
				m_pTranscendButton = pButtons[i];
			}
		}
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			switch (pLabels[i].name)
			{
			case "ItemNameLabel": m_pNameLabel = pLabels[i]; break;
			case "GradeLabel": m_pGradeLabel = pLabels[i]; break;
			case "MaterialCountLabel": m_pMaterialCountLabel = pLabels[i]; break;
			case "RateLabel": m_pRateLabel = pLabels[i]; break;
			case "PriceLabel": m_pPriceLabel = pLabels[i]; break;
			case "ResultLabel": m_pResultLabel = pLabels[i]; break;
			}
		}
		// Hidden until a transcend result is known.
		SetActive(m_pResultLabel, false);
	}

	public void SetMainItem(int iEquipUID)
	{
		m_iEquipUID = iEquipUID;
		// Hides any result left over from the previous item.
		SetActive(m_pResultLabel, false);
		Refresh();
	}

	/// <summary>
	/// The transcendence row for the item's next grade: same rarity, the grade it goes to, and the
	/// item's equipment type (a row of type 0 serves every type).
	/// </summary>
	protected TranscendenceItem FindTranscend(JCItemEquip pEquip, ItemEquipData pData)
	{
		TranscendenceItem pFound = null;
		foreach (TranscendenceItem pItem in DataManager.Instance().m_TranscendenceItemDic.Values)
		{
			// E.g. an item of rarity 17 at grade 2 only considers rows with iEquipItemGrade 17 and
			// iGrade 3.
			if (pItem.iEquipItemGrade != pData.iRare || pItem.iGrade != pEquip.m_Grade + 1)
			{
				continue;
			}
			// A row for the item's own type is returned at once, even over a type-0 row met
			// earlier.
			if (pItem.iType == pData.EquipmentType)
			{
				return pItem;
			}
			// Of several type-0 rows, the first one met in dictionary order is kept as the
			// fallback.
			if (pItem.iType == 0 && pFound == null)
			{
				pFound = pItem;
			}
		}
		return pFound;
	}

	public void Refresh()
	{
		JCItemEquip pEquip = JCNetworkManager.Instance.GetEquipItemInfo(m_iEquipUID);
		ItemEquipData pData = (pEquip != null) ? DataManager.Instance().GetItemEquipData(pEquip.m_TID) : null;
		if (pEquip == null || pData == null)
		{
			m_pTranscend = null;
			SetActive(m_pMainItem, false);
			SetActive(m_pMaterialItem, false);
			SetEnabled(m_pTranscendButton, false, true);
			return;
		}
		// Looked up again on each call, because the grade can change after a request.
		m_pTranscend = FindTranscend(pEquip, pData);
		SetActive(m_pMainItem, true);
		SetIconUI(pData, m_pMainItem, pEquip.m_Level, pEquip.m_Grade, pData.iRare);
		if (m_pNameLabel != null)
		{
			m_pNameLabel.text = pData.pItemName;
		}
		if (m_pGradeLabel != null)
		{
			m_pGradeLabel.text = (m_pTranscend != null) ? (pEquip.m_Grade + " > " + m_pTranscend.iGrade) : (string.Empty + pEquip.m_Grade);
		}
		if (m_pTranscend == null)
		{
			// The last grade: nothing more to transcend.
			SetActive(m_pMaterialItem, false);
			if (m_pRateLabel != null) m_pRateLabel.text = string.Empty;
			if (m_pPriceLabel != null) m_pPriceLabel.text = string.Empty;
			if (m_pMaterialCountLabel != null) m_pMaterialCountLabel.text = string.Empty;
			SetEnabled(m_pTranscendButton, false, true);
			return;
		}
		// Owned count of the required material; 0 when the row needs none.
		int iHave = GetHaveMaterial();
		// A row whose required item id is 0 or less hides the material widget.
		SetActive(m_pMaterialItem, m_pTranscend.iRequiredItem > 0);
		if (m_pTranscend.iRequiredItem > 0)
		{
			SetIconUI(m_pTranscend.iRequiredItem, m_pMaterialItem);
			SetIconTip(m_pTranscend.iRequiredItem, m_pMaterialItem);
		}
		if (m_pMaterialCountLabel != null)
		{
			// Owned/required, e.g. "1/3"; the button stays enabled on a shortage, and the click
			// shows a popup instead.
			m_pMaterialCountLabel.text = iHave + "/" + m_pTranscend.iRequiredItemCount;
		}
		if (m_pRateLabel != null)
		{
			m_pRateLabel.text = m_pTranscend.iRateOfSuccess + "%";
		}
		if (m_pPriceLabel != null)
		{
			m_pPriceLabel.text = string.Empty + m_pTranscend.iGoldAmmount;
		}
		// Enabled whenever a row exists and no request is pending; material and gold are checked
		// only at click time.
		SetEnabled(m_pTranscendButton, !m_bWaitServer, true);
	}

	protected int GetHaveMaterial()
	{
		if (m_pTranscend == null || m_pTranscend.iRequiredItem <= 0)
		{
			return 0;
		}
		JCItemMaterial pItem = JCNetworkManager.Instance.GetItemMaterialInfo(m_pTranscend.iRequiredItem);
		return (pItem != null) ? pItem.m_Count : 0;
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null || m_bWaitServer)
		{
			return;
		}
		if (gs.name == "CloseButton")
		{
			CloseUI();
		}
		else if (gs.name == "TranscendButton")
		{
			if (m_pTranscend == null)
			{
				return;
			}
			// Material is checked first, then gold; each shortage shows its own popup and sends
			// nothing.
			if (GetHaveMaterial() < m_pTranscend.iRequiredItemCount)
			{
				UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText(EErrorType.EErrorType_MaterialShortage.ToString()), ePopupType.ePopup_Basic, ePopupButtonType.eOK);
				return;
			}
			if (m_pTranscend.iGoldAmmount > GameMoney.Instance().GamePoint)
			{
				UIManager.Instance().OpenPopup(null, null, string.Empty, ePopupType.ePopup_EnoughMoney, ePopupButtonType.eOKCancel, 2004);
				return;
			}
			JCItemEquip pEquip = JCNetworkManager.Instance.GetEquipItemInfo(m_iEquipUID);
			// Recorded before sending, because OnTranscend tells success only by comparing against
			// it.
			m_iBeforeGrade = (pEquip != null) ? pEquip.m_Grade : 0;
			// Hides the previous result while the new request is pending.
			SetActive(m_pResultLabel, false);

			m_bWaitServer = true;
			JCNetworkManager.Instance.SendEquipmentTranscendReq(OnTranscend, 0, m_iEquipUID, m_pTranscend.iRequiredItem);
		}
	}

	/// <summary>
	/// The item's grade, as the server now reports it, tells success from failure.
	/// </summary>
	public void OnTranscend(short sError)
	{
		m_bWaitServer = false;
		if (sError == 0)
		{
			JCItemEquip pEquip = JCNetworkManager.Instance.GetEquipItemInfo(m_iEquipUID);
			// Success means the grade is now above the recorded one; an unchanged grade, or no
			// item found, shows the failure text.
			bool bSuccess = pEquip != null && pEquip.m_Grade > m_iBeforeGrade;
			if (m_pResultLabel != null)
			{
				m_pResultLabel.text = DataManager.Instance().GetGameText(bSuccess ? "Transcend_Success" : "Transcend_Fail");
			}
			SetActive(m_pResultLabel, true);
			RefreshTopPoint();
		}
		// On an error no result is shown, but the redraw still runs so the button can be enabled
		// again.
		Refresh();
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		InvenUI pInven = UIManager.Instance().GetUI("InvenUI") as InvenUI;
		if (pInven != null)
		{
			pInven.SetActive(true);
			pInven.OnUpgrade(0);
		}
		return false;
	}
}
