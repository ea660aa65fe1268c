/*
 * Shows a popup of one player's hero party, with hero cards, level labels, rarity bars and a "Lv.
 * nickname" line, in either a left or a right panel. Callers pick one of three SetPanelPosition
 * overloads by data source. Each walks every child of m_pParent, fills HeroIcon1 to HeroIcon5 (and
 * HeroIcon6 for explore records) through SetInfo, shows only the panel matching bLeft at vPos, and
 * writes the user label. A left click anywhere, or the CloseButton, removes the popup by its
 * registered name.
 */
using UnityEngine;

public class ArenaPartyUI : UIBase
{
	/// <summary>
	/// Set by each SetPanelPosition overload to the side it just showed.
	/// </summary>
	public bool m_bLeft = false;

	public ArenaPartyUI()
		: base()
	{
	}

	public override void Create()
	{
		base.Create();
	}

	public override void OnClick(GameObject gs)
	{
		if (gs.name == "CloseButton")
		{
			CloseUI();
		}
	}

	public override bool Update()
	{
		// Any left mouse press closes the popup, wherever it lands; Update returns false once the
		// popup has been removed and true otherwise.
		if (Input.GetMouseButtonDown(0))
		{
			CloseUI();
			return false;
		}

		return true;
	}

	public override bool CloseUI()
	{
		// Removal is by the literal name, so the popup must be registered under exactly
		// "ArenaPartyUI".
		UIManager.Instance().RemoveUI("ArenaPartyUI");
		return true;
	}

	public void SetPanelPosition(bool bLeft, ARENA_USER_DATA pData, Vector3 vPos)
	{
		m_bLeft = bLeft;

		int i, n;
		int iMaxSlot = 5;
		// Passing true includes inactive children, so a panel hidden by an earlier call can be
		// found and shown again.
		Transform[] sSource = m_pParent.GetComponentsInChildren<Transform>(true);

		for (n = 0; n < sSource.Length; n++)
		{
			// Slot i maps to the object named HeroIcon(i+1), so HeroIcon3 gets m_DefenseSlot[2]; a
			// slot is read only when its icon exists.
			for (i = 0; i < iMaxSlot; i++)
			{
				if (sSource[n].name == "HeroIcon" + (i + 1))
				{
					SetInfo(sSource[n].gameObject, pData.m_DefenseSlot[i]);
				}
			}

			// Only the panel on the requested side is activated and moved to vPos; the other is
			// hidden.
			if ("LeftPanel" == sSource[n].name)
			{
				if (bLeft == true)
				{
					sSource[n].gameObject.SetActive(true);
					sSource[n].gameObject.transform.localPosition = vPos;
				}
				else
				{
					sSource[n].gameObject.SetActive(false);
				}
			}
			else if("RightPanel" == sSource[n].name)
			{
				if (bLeft == false)
				{
					sSource[n].gameObject.SetActive(true);
					sSource[n].gameObject.transform.localPosition = vPos;
				}
				else
				{
					sSource[n].gameObject.SetActive(false);
				}
			}
		}

		UILabel[] pLabel = m_pParent.GetComponentsInChildren<UILabel>(true);

		for (n = 0; n < pLabel.Length; n++)
		{
			if (pLabel[n].name == "UserLabel")
			{
				// For level 12 this gives "Lv.12 " followed by the nickname.
				pLabel[n].text = "Lv." + pData.m_UserLevel + " " + pData.m_NickName;
			}
		}
	}

	public void SetPanelPosition(bool bLeft, ARENA_RECORD_DATA pData, Vector3 vPos)
	{
		m_bLeft = bLeft;
		
		int i, n;
		int iMaxSlot = 5;
		Transform[] sSource = m_pParent.GetComponentsInChildren<Transform>(true);
		
		for (n = 0; n < sSource.Length; n++)
		{
			for (i = 0; i < iMaxSlot; i++)
			{
				if (sSource[n].name == "HeroIcon" + (i + 1))
				{
					// This overload takes the party from the network manager's current arena
					// detail rather than from pData, which only supplies level and nickname.
					SetInfo(sSource[n].gameObject, JCNetworkManager.Instance.m_pArenaInfo.m_ArenaDetail.m_PartySlot[i]);
				}
			}
			
			if ("LeftPanel" == sSource[n].name)
			{
				if (bLeft == true)
				{
					sSource[n].gameObject.SetActive(true);
					sSource[n].gameObject.transform.localPosition = vPos;
				}
				else
				{
					sSource[n].gameObject.SetActive(false);
				}
			}
			else if ("RightPanel" == sSource[n].name)
			{
				if (bLeft == false)
				{
					sSource[n].gameObject.SetActive(true);
					sSource[n].gameObject.transform.localPosition = vPos;
				}
				else
				{
					sSource[n].gameObject.SetActive(false);
				}
			}
		}
		
		UILabel[] pLabel = m_pParent.GetComponentsInChildren<UILabel>(true);
		
		for (n = 0; n < pLabel.Length; n++)
		{
			if (pLabel[n].name == "UserLabel")
			{
				pLabel[n].text = "Lv." + pData.m_UserLevel + " " + pData.m_NickName;
			}
		}
	}

	public void SetPanelPosition(bool bLeft, EXPLORE_BATTLERECORD_DETAIL pData, string strNick, int iLevel, Vector3 vPos)
	{
		m_bLeft = bLeft;

		int i, n;
		Transform[] sSource = m_pParent.GetComponentsInChildren<Transform>(true);

		for (n = 0; n < sSource.Length; n++)
		{
			for (i = 0; i < 5; i++)
			{
				if (sSource[n].name == "HeroIcon" + (i + 1))
				{
					SetInfo(sSource[n].gameObject, pData.m_DefenseSlot[i]);
				}
			}

			// Only this overload fills a sixth icon, using the friend slot.
			if (sSource[n].name == "HeroIcon6")
			{
				SetInfo(sSource[n].gameObject, pData.m_FriendSlot);
			}

			if ("LeftPanel" == sSource[n].name)
			{
				if (bLeft == true)
				{
					sSource[n].gameObject.SetActive(true);
					sSource[n].gameObject.transform.localPosition = vPos;
				}
				else
				{
					sSource[n].gameObject.SetActive(false);
				}
			}
			else if("RightPanel" == sSource[n].name)
			{
				if (bLeft == false)
				{
					sSource[n].gameObject.SetActive(true);
					sSource[n].gameObject.transform.localPosition = vPos;
				}
				else
				{
					sSource[n].gameObject.SetActive(false);
				}
			}
		}

		UILabel[] pLabel = m_pParent.GetComponentsInChildren<UILabel>(true);

		for (n = 0; n < pLabel.Length; n++)
		{
			if (pLabel[n].name == "UserLabel")
			{
				// Level and nickname come from the arguments, not from pData.
				pLabel[n].text = "Lv." + iLevel + " " + strNick;
			}
		}
	}

	/// <summary>
	/// Fills one hero icon object's card texture, level label, rarity bar and frame sprite; a slot
	/// whose m_TID is 0 is treated as empty.
	/// </summary>
	public void SetInfo(GameObject pObj, DB_CHARACTER_DATA pData)
	{
		UITexture[] junk5 = pObj.gameObject.GetComponentsInChildren<UITexture>(true);
		UITextureInfo pInfo = null;
		CharacterData pChar = DataManager.Instance().GetCharacterData(pData.m_TID);

		for (int i = 0; i < junk5.Length; i++)
		{
			if (junk5[i].name == "ItemCard")
			{
				if (pData.m_TID != 0 && pChar != null)
				{
					// Display ID 1 is used when there is no costume or its data is not found.
					int iCostume = 1;
					if (pData.m_CostumeTID != 0)
					{
						ItemCostumeData pCostume = DataManager.Instance().GetItemCostumeData(pData.m_CostumeTID);
						if (pCostume != null)
						{
							iCostume = pCostume.iDisplayID;
						}
					}

					// The name is iIconID * 10 + display ID padded to four digits; iIconID 12 with
					// display 3 gives "unit/icon_0123".
					pInfo = UIManager.Instance().GetUITex("unit/icon_" +
					                                      string.Format("{0:0000}",
					                                              pChar.iIconID * 10 + iCostume));
					if (pInfo != null)
					{
						junk5[i].SetCustomTexture(pInfo);
					}
					else
					{
						junk5[i].gameObject.SetActive(false);
					}
				}
				else
				{
					// The card is hidden for an empty slot or when no character data is found.
					junk5[i].gameObject.SetActive(false);
				}
			}
		}

		UILabel[] junk6 = pObj.gameObject.GetComponentsInChildren<UILabel>(true);

		for (int i = 0; i < junk6.Length; i++)
		{
			if (junk6[i].name == "LevelLabel")
			{
				if (pData.m_TID == 0)
				{
					// An empty slot shows a single space instead of a level.
					junk6[i].text = " ";
				}
				else
				{
					junk6[i].text = "Lv." + pData.m_Level;
				}
			}
		}

		UISprite[] junk12 = pObj.gameObject.GetComponentsInChildren<UISprite>(true);

		for (int i = 0; i < junk12.Length; i++)
		{
			if (junk12[i].name == "RareImg")
			{
				if (pChar == null)
				{
					junk12[i].gameObject.SetActive(false);
				}
				else
				{
					junk12[i].gameObject.SetActive(true);
					// The bar is 20 units wide per rarity point, so rarity 3 gives a 60 by 20 bar.
					junk12[i].transform.localScale = new Vector3(pData.m_Rare * 20, 20f, 1f);
				}
			}
			else if (junk12[i].name == "BoxSprite")
			{
				if (pData.m_TID != 0)
				{
					// The frame follows the grade, e.g. grade 4 uses sprite "HeroIcon4"; empty
					// slots keep their current sprite.
					junk12[i].spriteName = "HeroIcon" + pData.m_Grade;
				}
			}
		}
	}
}
