using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gacha result: the items the draw gave, one icon each ("ItemButton1".. in the grid under
/// "ResultPanel", cloned from the first), revealed one after another from where the box opened.
/// A hero among them opens SummonCharacterUI, and the result waits (m_bUpdateStop) until that
/// closes. "CloseButton"/"OkButton" closes and lets the gacha screen go on.
/// </summary>
public class GotchaResultUI : UIBase
{
	public bool m_bUpdateStop = false;

	protected List<RewardInfo> m_pItems = new List<RewardInfo>();
	protected List<GameObject> m_pIcons = new List<GameObject>();
	protected GameObject m_pTemplate = null;
	protected Vector3 m_vStart = Vector3.zero;
	protected int m_iShowCount = 0;
	protected float m_fShowTimer = 0.0f;
	protected const float SHOW_STEP = 0.15f;
	protected bool m_bFinish = false;

	public GotchaResultUI()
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
			if (pButtons[i].name == "ItemButton1")
			{
				m_pTemplate = pButtons[i].gameObject;
				m_pTemplate.SetActive(false);
			}
		}
	}

	public void SetItemInfos(int iTID, int iCount)
	{
		RewardInfo pInfo = new RewardInfo();
		pInfo.m_TID = iTID;
		pInfo.m_Count = iCount;
		m_pItems.Add(pInfo);
	}

	/// <summary>
	/// All items are in: the icons are made, hidden, to be shown one by one; vStart is the 3D
	/// point the box opened at, seen through pCamera.
	/// </summary>
	public void UISettingFinish(Vector3 vStart, Camera pCamera)
	{
		m_vStart = Vector3.zero;
		if (pCamera != null)
		{
			Vector3 vScreen = pCamera.WorldToScreenPoint(vStart);
			m_vStart = new Vector3(vScreen.x * 1280.0f / Screen.width - 640.0f, vScreen.y * 720.0f / Screen.height - 360.0f, 0.0f);
		}
		if (m_pTemplate == null)
		{
			m_bFinish = true;
			return;
		}
		GameObject pParentObj = (m_pTemplate.transform.parent != null) ? m_pTemplate.transform.parent.gameObject : m_pParent;
		for (int i = 0; i < m_pItems.Count; i++)
		{
			GameObject pIcon = (i == 0) ? m_pTemplate : CopyObject(m_pTemplate, pParentObj);
			pIcon.name = "ItemButton" + (i + 1);
			SetIconUI(m_pItems[i].m_TID, pIcon, 0, 0, 0, m_pItems[i].m_Count, 1);
			SetIconTip(m_pItems[i].m_TID, pIcon, m_pItems[i].m_Count);
			pIcon.SetActive(false);
			m_pIcons.Add(pIcon);
		}
		UIGrid pGrid = pParentObj.GetComponent<UIGrid>();
		if (pGrid != null)
		{
			pGrid.Reposition();
		}
		UIManager.Instance().SettingUIPannel(pParentObj);
		m_iShowCount = 0;
		m_fShowTimer = 0.0f;
		m_bFinish = true;
	}

	public override bool Update()
	{
		if (m_bUpdateStop || !m_bFinish || m_iShowCount >= m_pIcons.Count)
		{
			return true;
		}
		m_fShowTimer -= Time.deltaTime;
		if (m_fShowTimer > 0.0f)
		{
			return true;
		}
		m_fShowTimer = SHOW_STEP;
		m_pIcons[m_iShowCount].SetActive(true);
		CharacterData pChar = DataManager.Instance().GetItemData(m_pItems[m_iShowCount].m_TID) as CharacterData;
		if (pChar != null)
		{
			m_bUpdateStop = true;
			UIManager.Instance().AddUI("SummonCharacterUI", OnSummonCharacterUI, pChar.iID);
		}
		m_iShowCount++;
		return true;
	}

	public void OnSummonCharacterUI(UIBase pUI, int iSel)
	{
		SummonCharacterUI pSummon = pUI as SummonCharacterUI;
		if (pSummon == null)
		{
			m_bUpdateStop = false;
			return;
		}
		pSummon.UnitIDSetting(iSel, true);
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null || m_bUpdateStop || IsTip())
		{
			return;
		}
		if (gs.name == "CloseButton" || gs.name == "OkButton")
		{
			CloseUI();
		}
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		GotchaUI pGotcha = UIManager.Instance().GetUI("GotchaUI") as GotchaUI;
		if (pGotcha != null)
		{
			pGotcha.OnReleseGotchaResultUI();
		}
		return false;
	}
}
