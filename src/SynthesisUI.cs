using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Item making from summon stones: hero scrolls (E_SCROLL, a recipe per class) or evolution stones
/// (E_EVOLVE). One recipe is shown at a time ("PrevButton"/"NextButton"): the made item
/// ("ResultItem", "NameLabel", "DescLabel"), the stones it takes ("MaterialItem1".., filled from
/// the owned stones with the most first) and owned/required ("CountLabel"). "MakeButton" sends the
/// making request; the made item is shown in the reward list. "CloseButton" goes back to the
/// inventory or the lobby.
/// </summary>
public class SynthesisUI : UIBase
{
	protected const int SCROLL_SLOT_MAX = 3;
	protected const int EVOLVE_SLOT_MAX = 4;

	protected E_SYNTHESIS_SORT m_eSort = E_SYNTHESIS_SORT.E_SCROLL;
	protected List<HeroScroll> m_pRecipes = new List<HeroScroll>();
	protected int m_iSelect = 0;

	protected int[] m_iSendTID = new int[EVOLVE_SLOT_MAX];
	protected int[] m_iSendCount = new int[EVOLVE_SLOT_MAX];
	protected int m_iHaveCount = 0;

	protected GameObject m_pResultItem = null;
	protected GameObject[] m_pMaterialItems = new GameObject[EVOLVE_SLOT_MAX];
	protected UILabel m_pNameLabel = null;
	protected UILabel m_pDescLabel = null;
	protected UILabel m_pCountLabel = null;
	protected UIButton m_pMakeButton = null;
	protected UIButton m_pPrevButton = null;
	protected UIButton m_pNextButton = null;

	public SynthesisUI()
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
			string strName = pButtons[i].name;
			if (strName == "ResultItem")
			{
				m_pResultItem = pButtons[i].gameObject;
			}
			else if (strName == "MakeButton")
			{
				m_pMakeButton = pButtons[i];
			}
			else if (strName == "PrevButton")
			{
				m_pPrevButton = pButtons[i];
			}
			else if (strName == "NextButton")
			{
				m_pNextButton = pButtons[i];
			}
			else
			{
				int iIndex = GetNameIndex(strName, "MaterialItem");
				if (iIndex >= 1 && iIndex <= EVOLVE_SLOT_MAX)
				{
					m_pMaterialItems[iIndex - 1] = pButtons[i].gameObject;
				}
			}
		}
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "NameLabel")
			{
				m_pNameLabel = pLabels[i];
			}
			else if (pLabels[i].name == "DescLabel")
			{
				m_pDescLabel = pLabels[i];
			}
			else if (pLabels[i].name == "CountLabel")
			{
				m_pCountLabel = pLabels[i];
			}
		}
		Setting(m_eSort);
	}

	/// <summary>
	/// Opened from the lobby the screen shows the recipes of its own kind, from the first.
	/// </summary>
	public override void InitUI()
	{
		Setting(m_eSort);
	}

	public void Setting(E_SYNTHESIS_SORT eSort)
	{
		m_eSort = eSort;
		m_pRecipes.Clear();
		Dictionary<int, HeroScroll> pDic = (eSort == E_SYNTHESIS_SORT.E_EVOLVE) ? DataManager.Instance().m_EvolutionStoneDic : DataManager.Instance().GetHeroScrollDic();
		if (pDic != null)
		{
			foreach (HeroScroll pScroll in pDic.Values)
			{
				m_pRecipes.Add(pScroll);
			}
		}
		m_pRecipes.Sort(delegate (HeroScroll a, HeroScroll b) { return a.iID.CompareTo(b.iID); });
		m_iSelect = 0;
		Refresh();
	}

	/// <summary>
	/// Opens on the hero scroll that the selected item makes, or that uses it (a summon stone of
	/// that class).
	/// </summary>
	public void LinkSynthesisItem(int iItemTID)
	{
		CharacterData pChar = DataManager.Instance().GetCharacterData(iItemTID);
		for (int i = 0; i < m_pRecipes.Count; i++)
		{
			if (m_pRecipes[i].iMakeItem == iItemTID || (pChar != null && m_pRecipes[i].iJobType == pChar.iJobType))
			{
				m_iSelect = i;
				break;
			}
		}
		Refresh();
	}

	/// <summary>
	/// Opens on the evolution stone recipe that makes the selected item.
	/// </summary>
	public void LinkEvolutionItem(int iItemTID)
	{
		for (int i = 0; i < m_pRecipes.Count; i++)
		{
			if (m_pRecipes[i].iMakeItem == iItemTID)
			{
				m_iSelect = i;
				break;
			}
		}
		Refresh();
	}

	protected HeroScroll GetSelectRecipe()
	{
		if (m_iSelect < 0 || m_iSelect >= m_pRecipes.Count)
		{
			return null;
		}
		return m_pRecipes[m_iSelect];
	}

	protected int GetSlotMax()
	{
		return (m_eSort == E_SYNTHESIS_SORT.E_EVOLVE) ? EVOLVE_SLOT_MAX : SCROLL_SLOT_MAX;
	}

	/// <summary>
	/// Summon stones the recipe takes: those of its class for a hero scroll, any for an evolution
	/// stone; the largest stacks first.
	/// </summary>
	protected List<JCItemMaterial> GetUsableStones(HeroScroll pRecipe)
	{
		List<JCItemMaterial> pList = new List<JCItemMaterial>();
		Dictionary<int, JCItemMaterial> pDic = JCNetworkManager.Instance.GetItemMaterialDic();
		if (pDic == null || pRecipe == null)
		{
			return pList;
		}
		foreach (JCItemMaterial pItem in pDic.Values)
		{
			if (pItem.m_Count <= 0)
			{
				continue;
			}
			CharacterData pChar = DataManager.Instance().GetCharacterData(pItem.m_TID);
			if (pChar == null)
			{
				continue;
			}
			if (m_eSort == E_SYNTHESIS_SORT.E_SCROLL && pChar.iJobType != pRecipe.iJobType)
			{
				continue;
			}
			pList.Add(pItem);
		}
		pList.Sort(delegate (JCItemMaterial a, JCItemMaterial b) { return b.m_Count.CompareTo(a.m_Count); });
		return pList;
	}

	public void Refresh()
	{
		for (int i = 0; i < m_iSendTID.Length; i++)
		{
			m_iSendTID[i] = 0;
			m_iSendCount[i] = 0;
		}
		m_iHaveCount = 0;

		HeroScroll pRecipe = GetSelectRecipe();
		SetEnabled(m_pPrevButton, m_iSelect > 0, true);
		SetEnabled(m_pNextButton, m_iSelect < m_pRecipes.Count - 1, true);
		if (pRecipe == null)
		{
			SetActive(m_pResultItem, false);
			for (int i = 0; i < m_pMaterialItems.Length; i++)
			{
				SetActive(m_pMaterialItems[i], false);
			}
			if (m_pCountLabel != null)
			{
				m_pCountLabel.text = string.Empty;
			}
			SetEnabled(m_pMakeButton, false, true);
			return;
		}

		SetActive(m_pResultItem, true);
		SetIconUI(pRecipe.iMakeItem, m_pResultItem);
		ItemBase pMake = DataManager.Instance().GetItemData(pRecipe.iMakeItem);
		if (m_pNameLabel != null)
		{
			m_pNameLabel.text = (pMake != null) ? pMake.pItemName : string.Empty;
		}
		if (m_pDescLabel != null)
		{
			m_pDescLabel.text = DataManager.Instance().GetGameText(pRecipe.strScrollDesc);
		}

		// The stones are taken from the largest stacks until the recipe's count is reached.
		List<JCItemMaterial> pStones = GetUsableStones(pRecipe);
		int iRemain = pRecipe.iReqCount;
		int iSlot = 0;
		for (int i = 0; i < pStones.Count && iSlot < GetSlotMax() && iRemain > 0; i++)
		{
			int iUse = Mathf.Min(iRemain, pStones[i].m_Count);
			m_iSendTID[iSlot] = pStones[i].m_TID;
			m_iSendCount[iSlot] = iUse;
			iRemain -= iUse;
			m_iHaveCount += iUse;
			iSlot++;
		}
		for (int i = 0; i < m_pMaterialItems.Length; i++)
		{
			bool bShow = i < GetSlotMax() && m_iSendTID[i] != 0;
			SetActive(m_pMaterialItems[i], bShow);
			if (bShow)
			{
				SetIconUI(m_iSendTID[i], m_pMaterialItems[i], 0, 0, 0, m_iSendCount[i], 1);
			}
		}
		if (m_pCountLabel != null)
		{
			m_pCountLabel.text = m_iHaveCount + "/" + pRecipe.iReqCount;
		}
		SetEnabled(m_pMakeButton, m_iHaveCount >= pRecipe.iReqCount && !m_bWaitServer, true);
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
		else if (gs.name == "PrevButton")
		{
			if (m_iSelect > 0)
			{
				m_iSelect--;
				Refresh();
			}
		}
		else if (gs.name == "NextButton")
		{
			if (m_iSelect < m_pRecipes.Count - 1)
			{
				m_iSelect++;
				Refresh();
			}
		}
		else if (gs.name == "MakeButton")
		{
			HeroScroll pRecipe = GetSelectRecipe();
			if (pRecipe == null)
			{
				return;
			}
			if (m_iHaveCount < pRecipe.iReqCount)
			{
				UIManager.Instance().OpenPopup(null, null, DataManager.Instance().GetGameText(EErrorType.EErrorType_MaterialShortage.ToString()), ePopupType.ePopup_Basic, ePopupButtonType.eOK);
				return;
			}
			m_bWaitServer = true;
			if (m_eSort == E_SYNTHESIS_SORT.E_EVOLVE)
			{
				JCNetworkManager.Instance.SendMakingEvolutionStoneReq(OnMaking, pRecipe.iMakeItem, m_iSendTID, m_iSendCount);
			}
			else
			{
				JCNetworkManager.Instance.SendMakingHeroesScrollReq(OnMaking, pRecipe.iMakeItem, m_iSendTID, m_iSendCount);
			}
		}
	}

	public void OnMaking(short sError)
	{
		m_bWaitServer = false;
		Refresh();
		if (sError != 0)
		{
			return;
		}
		UIManager.Instance().AddUI("AcceptAllUI", OnMakingResult);
		RefreshTopPoint();
	}

	public void OnMakingResult(UIBase pUI, int iSel)
	{
		AcceptAllUI pAccept = pUI as AcceptAllUI;
		if (pAccept == null)
		{
			return;
		}
		ITEM_BASE_DATA pData = (m_eSort == E_SYNTHESIS_SORT.E_EVOLVE) ? JCNetworkManager.Instance.m_pEvolutionStoneData : JCNetworkManager.Instance.m_pMakingHeroesScrollData;
		RewardInfo pReward = new RewardInfo();
		pReward.m_TID = pData.m_ItemTID;
		pReward.m_Count = pData.m_ItemCount;
		pAccept.AddItem(pReward, false, true);
		pAccept.SetRewardAllCount(pReward.m_Count, DataManager.Instance().GetGameText("ClaimReward"), DataManager.Instance().GetGameText("AcceptRewardInfo"));
	}

	/// <summary>
	/// Back to the inventory it was opened from (refreshed, as the stones were used), or else to
	/// the lobby.
	/// </summary>
	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		InvenUI pInven = UIManager.Instance().GetUI("InvenUI") as InvenUI;
		if (pInven != null)
		{
			pInven.SetActive(true);
			pInven.OnItemUse(0);
			return false;
		}
		LobbyUI pLobby = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
		if (pLobby != null)
		{
			pLobby.SetActive(true);
		}
		return false;
	}
}
