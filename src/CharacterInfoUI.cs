/*
 * Shows one hero's details and sends its changes to the server. ChangeUnit stores the server and
 * table data, gathers the held costumes and calls RefreshNowChInfo, which redraws every tab from
 * those fields; a hero without server data is looked up again by its table id on each refresh.
 * Each request sets m_bWait, which blocks OnClick until OnChangeResult clears it and, on success,
 * drops the server data so the next refresh reads the updated hero. Update drives three deferred
 * steps: hiding once the costume shop is up, fitting a piece picked in the inventory, and the
 * delayed close.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hero detail: the hero's card, level, grade, rarity and stats ("InfoTab"), its skills with
/// their level-up buttons ("SkillTab", "SkillUpButton1".."SkillUpButton4"), its equipment
/// ("EquipTab", "EquipSlot1".."EquipSlot4": a filled slot takes its piece off, an empty one opens
/// the inventory's equipment tab, and the piece selected there when it closes goes on the slot) and its costumes
/// ("SkinTab": the held ones in "SkinSlot1".."SkinSlot3"; "CostumeShopButton"). "GradeUpButton" raises the grade, "LeaderButton" makes it
/// the leader, "NextButton"/"PrevButton" step through the hero list, and "CloseButton" goes back
/// to the hero list a few frames later. "ReqSlot1".."ReqSlot6" are the six grade materials of
/// the hero's grade (DataManager.GetCombineItem): a held one goes into its slot, a missing one
/// opens its recipe (CombineUI).
/// </summary>
public class CharacterInfoUI : UIBase
{
	/// <summary>
	/// Frames left before the screen hides after CloseUI; while above 0 it also blocks OnClick and
	/// further CloseUI calls.
	/// </summary>
	public int m_iCloseCount = 0;
	public int m_iTabIndex = 0;
	/// <summary>
	/// Base stats from DataManager.SetOriginStat; m_iOptionalStat holds the equipment and costume
	/// bonuses shown after them, both indexed like StatLabel1..StatLabel9.
	/// </summary>
	public int[] m_iNowStat = new int[9];
	public int[] m_iOptionalStat = new int[9];
	/// <summary>
	/// Costumes of this hero the player holds, rebuilt by ChangeUnit; only the first three fit the
	/// skin slots.
	/// </summary>
	public List<ItemCostumeData> m_pPrevCostumeList = new List<ItemCostumeData>();

	protected JCItemCharacter m_pServerData = null;
	protected CharacterData m_pClientData = null;
	protected GameObject[] m_pTabPanels = new GameObject[4];
	/// <summary>
	/// TAB_PANELS[i] is shown by TAB_BUTTONS[i], so both arrays keep the same order, and SetTab
	/// index 3 is the skin panel that GoSkinMenu opens.
	/// </summary>
	protected static readonly string[] TAB_PANELS = { "InfoPanel", "SkillPanel", "EquipPanel", "SkinPanel" };
	protected static readonly string[] TAB_BUTTONS = { "InfoTab", "SkillTab", "EquipTab", "SkinTab" };
	protected UILabel m_pNameLabel = null;
	protected UILabel m_pLevelLabel = null;
	protected UILabel[] m_pStatLabels = new UILabel[9];
	protected UILabel[] m_pSkillLabels = new UILabel[4];
	protected GameObject m_pCard = null;
	protected GameObject m_pSkinNew = null;
	protected GameObject[] m_pReqSlots = new GameObject[6];
	protected GameObject[] m_pEquipSlots = new GameObject[4];
	protected GameObject[] m_pSkinSlots = new GameObject[3];
	protected CostumeShopUI m_pCostumeShopUI = null;
	/// <summary>
	/// Slot whose empty-slot inventory is pending, -1 when none; m_iEquipUID is -1 until that
	/// inventory has been seen, then its selected equipment UID or 0.
	/// </summary>
	protected int m_iEquipSlot = -1;
	protected int m_iEquipUID = 0;
	/// <summary>
	/// Set while a request is out; OnClick ignores input until OnChangeResult clears it.
	/// </summary>
	protected bool m_bWait = false;

	public CharacterInfoUI()
	{
	}

	public override void Create()
	{
		base.Create();
		if (m_pParent == null)
		{
			return;
		}
		// Every child, inactive ones included, is matched by name; if two share a name, the later
		// one in this order is kept.
		Transform[] pTrans = m_pParent.GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < pTrans.Length; i++)
		{
			for (int j = 0; j < TAB_PANELS.Length; j++)
			{
				if (pTrans[i].name == TAB_PANELS[j])
				{
					m_pTabPanels[j] = pTrans[i].gameObject;
				}
			}
			if (pTrans[i].name == "HeroCard")
			{
				m_pCard = pTrans[i].gameObject;
			}
			else if (pTrans[i].name == "SkinNew")
			{
				m_pSkinNew = pTrans[i].gameObject;
			}
			for (int j = 0; j < m_pReqSlots.Length; j++)
			{
				if (pTrans[i].name == "ReqSlot" + (j + 1))
				{
					m_pReqSlots[j] = pTrans[i].gameObject;
				}
			}
			for (int j = 0; j < m_pEquipSlots.Length; j++)
			{
				if (pTrans[i].name == "EquipSlot" + (j + 1))
				{
					m_pEquipSlots[j] = pTrans[i].gameObject;
				}
			}
			for (int j = 0; j < m_pSkinSlots.Length; j++)
			{
				if (pTrans[i].name == "SkinSlot" + (j + 1))
				{
					m_pSkinSlots[j] = pTrans[i].gameObject;
				}
			}
		}
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			string strName = pLabels[i].name;
			if (strName == "NameLabel")
			{
				m_pNameLabel = pLabels[i];
			}
			else if (strName == "LevelLabel")
			{
				m_pLevelLabel = pLabels[i];
			}
			for (int j = 0; j < m_pStatLabels.Length; j++)
			{
				if (strName == "StatLabel" + (j + 1))
				{
					m_pStatLabels[j] = pLabels[i];
				}
			}
			for (int j = 0; j < m_pSkillLabels.Length; j++)
			{
				if (strName == "SkillLabel" + (j + 1))
				{
					m_pSkillLabels[j] = pLabels[i];
				}
			}
		}
		// Starts on the info tab with the other panels hidden.
		SetTab(0);
	}

	protected void SetTab(int iTab)
	{
		m_iTabIndex = iTab;
		for (int i = 0; i < m_pTabPanels.Length; i++)
		{
			SetActive(m_pTabPanels[i], i == iTab);
		}
	}

	/// <summary>
	/// Shows pServer/pClient (pServer null for a hero not owned).
	/// </summary>
	public void ChangeUnit(JCItemCharacter pServer, CharacterData pClient)
	{
		m_pServerData = pServer;
		m_pClientData = pClient;
		m_pPrevCostumeList.Clear();
		if (pClient != null)
		{
			// Held means the player has inventory info for the costume id; the list follows the
			// dictionary's order.
			foreach (ItemCostumeData pCostume in DataManager.Instance().GetItemCostumeDic().Values)
			{
				if (pCostume.iItemDefID == pClient.iID && JCNetworkManager.Instance.GetItemMaterialInfo(pCostume.iID) != null)
				{
					m_pPrevCostumeList.Add(pCostume);
				}
			}
		}
		RefreshNowChInfo(true);
	}

	public void RefreshNowChInfo(bool bAll)
	{
		if (m_pClientData == null)
		{
			return;
		}
		// Not owned when shown, or cleared by OnChangeResult: fetched again by table id, and left
		// null if the player still lacks the hero.
		if (m_pServerData == null)
		{
			m_pServerData = JCNetworkManager.Instance.GetCharacterItemTID(m_pClientData.iID);
		}
		if (m_pNameLabel != null)
		{
			m_pNameLabel.text = m_pClientData.GetItemColorName();
		}
		// A hero not owned shows level 1, and its card uses the starting rarity from the table.
		int iLevel = (m_pServerData != null) ? m_pServerData.m_Level : 1;
		if (m_pLevelLabel != null)
		{
			m_pLevelLabel.text = "Lv." + iLevel;
		}
		if (m_pCard != null)
		{
			if (m_pServerData != null)
			{
				SetUnitSlot(EPlaySlotType.EPlaySlotType_Stage, m_pCard, m_pServerData);
			}
			else
			{
				SetUnitIcon(m_pCard, m_pClientData.iID, 1, 0, m_pClientData.iStartRare, 0);
			}
		}

		// Cleared on each refresh because SetOriginStat and the Add calls below fill into these
		// arrays.
		for (int i = 0; i < m_iNowStat.Length; i++)
		{
			m_iNowStat[i] = 0;
			m_iOptionalStat[i] = 0;
		}
		if (m_pServerData != null)
		{
			DataManager.Instance().SetOriginStat(m_iNowStat, m_pClientData, m_pServerData.m_Requirement, m_pServerData.m_Grade, m_pServerData.m_Rare, m_pServerData.m_Level, 0, 0, 0);
			// At most four equipment entries; an entry whose TID has no equipment data adds no
			// stats but still gets its icon.
			for (int i = 0; i < 4 && i < m_pServerData.m_Equipment.Length; i++)
			{
				if (DataManager.Instance().GetItemEquipData(m_pServerData.m_Equipment[i].m_TID) != null)
				{
					DataManager.Instance().AddItemOptionStat(m_iOptionalStat, m_pServerData.m_Equipment[i], m_pServerData.m_Equipment[i].m_Level);
				}
				SetIconUI(m_pServerData.m_Equipment[i].m_TID, m_pEquipSlots[i], m_pServerData.m_Equipment[i].m_Level);
				UITexture[] pCards = (m_pEquipSlots[i] != null) ? m_pEquipSlots[i].GetComponentsInChildren<UITexture>(true) : new UITexture[0];
				for (int j = 0; j < pCards.Length; j++)
				{
					// A slot's card textures show only when a piece is in it.
					SetActive(pCards[j], m_pServerData.m_Equipment[i].m_TID != 0);
				}
			}
			ItemCostumeData pCostumeData = DataManager.Instance().GetItemCostumeData(m_pServerData.m_CostumeTID);
			if (pCostumeData != null)
			{
				DataManager.Instance().AddItemStat(m_iOptionalStat, pCostumeData.iStatType, pCostumeData.iStatBaseValue, null, 1);
			}
		}
		for (int i = 0; i < m_pStatLabels.Length; i++)
		{
			if (m_pStatLabels[i] == null)
			{
				continue;
			}
			// For example base 120 with bonus 15 reads "120 (+15)"; a bonus of 0 shows just "120".
			m_pStatLabels[i].text = (m_iOptionalStat[i] > 0) ? (m_iNowStat[i] + " (+" + m_iOptionalStat[i] + ")") : (string.Empty + m_iNowStat[i]);
		}
		for (int i = 0; i < m_pReqSlots.Length; i++)
		{
			// A hero not owned yields 0 here, so all six slots hide and m_pServerData is never
			// read below.
			int iItem = GetReqItem(i);
			SetActive(m_pReqSlots[i], iItem != 0);
			if (iItem == 0)
			{
				continue;
			}
			bool bFilled = m_pServerData.m_Requirement[i] != 0;
			// A filled requirement shows a check and no count; an empty one shows how many the
			// player can combine.
			SetIconUI(iItem, m_pReqSlots[i], 0, 0, 0, bFilled ? 0 : JCNetworkManager.Instance.GetCombineItemCount(iItem), 1);
			SetNewIcon(m_pReqSlots[i], "CheckSprite", bFilled);
		}
		for (int i = 0; i < m_pSkillLabels.Length; i++)
		{
			if (m_pSkillLabels[i] == null)
			{
				continue;
			}
			SkillData pSkill = DataManager.Instance().GetSkillData(m_pClientData.aiSkillTID[i]);
			int iSkillLevel = (m_pServerData != null) ? m_pServerData.m_SkillLevel[i] : 0;
			m_pSkillLabels[i].text = (pSkill != null) ? (pSkill.pSkillName + " Lv." + iSkillLevel) : string.Empty;
		}
		// The skin tab: the hero's costumes the player holds, the worn one checked.
		for (int i = 0; i < m_pSkinSlots.Length; i++)
		{
			SetActive(m_pSkinSlots[i], i < m_pPrevCostumeList.Count);
			if (i >= m_pPrevCostumeList.Count)
			{
				continue;
			}
			SetIconUI(m_pPrevCostumeList[i], m_pSkinSlots[i]);
			UILabel[] pSkinLabels = m_pSkinSlots[i].GetComponentsInChildren<UILabel>(true);
			for (int j = 0; j < pSkinLabels.Length; j++)
			{
				if (pSkinLabels[j].name == "SkinNameLabel")
				{
					pSkinLabels[j].text = m_pPrevCostumeList[i].pItemName;
				}
			}
			SetNewIcon(m_pSkinSlots[i], "CheckSprite", m_pServerData != null && m_pServerData.m_CostumeTID == m_pPrevCostumeList[i].iID);
		}
	}

	/// <summary>
	/// The grade material of slot iSlot for the hero's grade (0 for a hero not owned).
	/// </summary>
	protected int GetReqItem(int iSlot)
	{
		if (m_pServerData == null || m_pClientData == null)
		{
			return 0;
		}
		// The table row is the grade minus one, so a grade 3 hero reads row 2 for slot iSlot.
		return DataManager.Instance().GetCombineItem(m_pClientData.iSubJobType, m_pServerData.m_Grade - 1, iSlot, -1, -1);
	}

	public void OnCombineUI(UIBase pUI, int iSel)
	{
		CombineUI pCombine = pUI as CombineUI;
		if (pCombine == null)
		{
			return;
		}
		// The recipe screen gets the hero and the requirement slot, and this screen hides behind
		// it.
		pCombine.SetInfo(m_pServerData, m_pClientData, iSel);
		SetActive(false);
	}

	public void RefreshCostumePanel(bool bReset)
	{
		RefreshNowChInfo(bReset);
	}

	public void ChangeCostume(ItemCostumeData pCostume)
	{
		if (pCostume == null || m_pClientData == null)
		{
			return;
		}
		m_bWait = true;
		JCNetworkManager.Instance.SendCharacterCostumeReq(OnChangeResult, m_pClientData.iID, pCostume.iID);
	}

	public void SetSkinNew(bool bNew)
	{
		SetActive(m_pSkinNew, bNew);
	}

	public void GoSkinMenu()
	{
		SetTab(3);
		RefreshCostumePanel(true);
	}

	/// <summary>
	/// Back from the costume shop: the held costumes listed again (one may have been bought
	/// there) and the skin tab again.
	/// </summary>
	public void BackCostumeShopUI()
	{
		ChangeUnit(m_pServerData, m_pClientData);
		GoSkinMenu();
	}

	public void OnChangeResult(short sError)
	{
		m_bWait = false;
		if (sError != 0)
		{
			return;
		}
		// Dropping the server data makes RefreshNowChInfo fetch the hero again, so the new grade,
		// skill, equipment or costume shows; on an error nothing is redrawn.
		m_pServerData = null;
		RefreshNowChInfo(true);
		RefreshTopPoint();
	}

	/// <summary>
	/// The inventory opened from an empty equipment slot shows its equipment tab.
	/// </summary>
	public void OnInvenUI(UIBase pUI, int iSel)
	{
		InvenUI pInven = pUI as InvenUI;
		if (pInven != null)
		{
			pInven.GoEquipMenu();
		}
	}

	/// <summary>
	/// While the inventory opened from slot m_iEquipSlot is up, keeps its selected piece; once it
	/// has closed, puts that piece on the slot (m_iEquipUID is -1 until the inventory is up).
	/// </summary>
	protected void CheckEquipSelect()
	{
		InvenUI pInven = UIManager.Instance().GetUI("InvenUI") as InvenUI;
		if (pInven != null)
		{
			// While the inventory is open only a selection on its equipment tab counts; any other
			// tab records 0.
			m_iEquipUID = (pInven.GetMenuIndex() == InvenUI.MENU_EQUIP) ? pInven.GetSelectItemUID() : 0;
			return;
		}
		// The inventory has not appeared yet, so the slot stays pending and this runs again next
		// frame.
		if (m_iEquipUID < 0)
		{
			return;
		}
		// The slot is released before any request, so a closed inventory is handled once, even
		// when nothing was picked or the UID is not held equipment.
		int iSlot = m_iEquipSlot;
		m_iEquipSlot = -1;
		if (m_iEquipUID != 0 && m_pClientData != null && JCNetworkManager.Instance.GetEquipItemMaterialDic().ContainsKey(m_iEquipUID))
		{
			m_bWait = true;
			JCNetworkManager.Instance.SendCharacterEquipmentReq(OnChangeResult, iSlot, m_pClientData.iID, m_iEquipUID);
		}
	}

	public void OnCostumeShopUI(UIBase pUI, int iSel)
	{
		m_pCostumeShopUI = pUI as CostumeShopUI;
	}

	public override bool Update()
	{
		// The costume shop opens hidden and waits for its model, as from the lobby; once it is up
		// this screen hides.
		if (m_pCostumeShopUI != null)
		{
			// Polled every frame until the shop reports itself active.
			m_pCostumeShopUI.CheckLoadModelPossible();
			if (m_pCostumeShopUI.GetActive())
			{
				m_pCostumeShopUI = null;
				SetActive(false);
			}
		}
		if (m_iEquipSlot >= 0)
		{
			CheckEquipSelect();
		}
		if (m_iCloseCount > 0)
		{
			// Counts down from CloseUI's 5, so the screen hides on the fifth Update after the
			// click.
			m_iCloseCount--;
			// LobbyScene keeps this screen and opens it again; HeroUI removes both when it closes.
			if (m_iCloseCount == 0)
			{
				SetActive(false);
			}
		}
		return true;
	}

	public override void OnClick(GameObject gs)
	{
		// Input is dropped while a request is out, while closing, or while IsTip is true.
		if (gs == null || m_bWait || m_iCloseCount > 0 || IsTip())
		{
			return;
		}
		// Tabs switch even when no hero is set.
		for (int i = 0; i < TAB_BUTTONS.Length; i++)
		{
			if (gs.name == TAB_BUTTONS[i])
			{
				SetTab(i);
				RefreshNowChInfo(true);
				return;
			}
		}
		if (m_pClientData == null)
		{
			if (gs.name == "CloseButton")
			{
				CloseUI();
			}
			return;
		}
		int iTID = m_pClientData.iID;
		switch (gs.name)
		{
		case "CloseButton":
			CloseUI();
			return;
		case "GradeUpButton":
			if (m_pServerData != null)
			{
				m_bWait = true;
				JCNetworkManager.Instance.SendCharacterGradeReq(OnChangeResult, iTID);
			}
			return;
		case "LeaderButton":
			if (m_pServerData != null)
			{
				m_bWait = true;
				JCNetworkManager.Instance.SendCharacterLeaderReq(iTID, OnChangeResult);
			}
			return;
		case "CostumeShopButton":
			UIManager.Instance().AddUI("CostumeShopUI", OnCostumeShopUI);
			return;
		case "NextButton":
		case "PrevButton":
			{
				HeroUI pHeroUI = UIManager.Instance().GetUI("HeroUI") as HeroUI;
				if (pHeroUI != null)
				{
					CharacterData pClient;
					JCItemCharacter pServer;
					pHeroUI.GetBesideUnit(gs.name == "NextButton", iTID, out pClient, out pServer);
					if (pClient != null)
					{
						ChangeUnit(pServer, pClient);
					}
				}
			}
			return;
		}
		for (int i = 0; i < m_pReqSlots.Length; i++)
		{
			if (gs.name == "ReqSlot" + (i + 1))
			{
				OnClickReqSlot(i);
				return;
			}
		}
		for (int i = 0; i < 4; i++)
		{
			if (gs.name == "SkillUpButton" + (i + 1) && m_pServerData != null)
			{
				m_bWait = true;
				JCNetworkManager.Instance.SendCharacterSkillLevelReq(OnChangeResult, iTID, i);
				return;
			}
			if (gs.name == "EquipSlot" + (i + 1) && m_pServerData != null)
			{
				// A filled slot is emptied by sending UID 0; an empty one opens the inventory for
				// this slot and Update waits for its choice.
				if (m_pServerData.m_Equipment[i].m_UID != 0)
				{
					m_bWait = true;
					JCNetworkManager.Instance.SendCharacterEquipmentReq(OnChangeResult, i, iTID, 0);
					return;
				}
				m_iEquipSlot = i;
				m_iEquipUID = -1;
				UIManager.Instance().m_pReplayInfo.iSelUnit = iTID;
				UIManager.Instance().AddUI("InvenUI", OnInvenUI, i);
				return;
			}
		}
	}

	protected void OnClickReqSlot(int iSlot)
	{
		int iItem = GetReqItem(iSlot);
		// Already filled slots do nothing; a held material fills the slot through the server, a
		// missing one opens its recipe.
		if (iItem == 0 || m_pServerData.m_Requirement[iSlot] != 0)
		{
			return;
		}
		JCItemMaterial pHave = JCNetworkManager.Instance.GetItemMaterialInfo(iItem);
		if (pHave != null && pHave.m_Count > 0)
		{
			m_bWait = true;
			JCNetworkManager.Instance.SendCharacterRequirementReq(OnChangeResult, iSlot, m_pClientData.iID);
		}
		else
		{
			UIManager.Instance().AddUI("CombineUI", OnCombineUI, iSlot);
		}
	}

	public override bool CloseUI()
	{
		// A second close during the countdown does nothing.
		if (m_iCloseCount > 0)
		{
			return true;
		}
		m_iCloseCount = 5;
		HeroUI pHeroUI = UIManager.Instance().GetUI("HeroUI") as HeroUI;
		if (pHeroUI != null)
		{
			pHeroUI.SetActive(true);
			pHeroUI.Refresh(false);
		}
		// The hero list is shown and refreshed at once, while this screen stays up until
		// m_iCloseCount runs out in Update.
		return false;
	}
}
