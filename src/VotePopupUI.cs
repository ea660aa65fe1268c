/*
 * Lets the player pick up to VOTE_MAX heroes for the world arena ban vote and send them. Create
 * binds the icons, vote slots, page label and OK button by name, then loads the playable heroes
 * sorted by ID. Refresh redraws everything from m_pHeroes, m_pVotes and m_iPage, and it runs after
 * each change. While the request is out, m_bWaitServer blocks clicks and keeps OK disabled. OnBan
 * closes the popup on success and keeps the votes on failure.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Ban vote of the world arena: up to three heroes the player wants kept out of the next league.
/// The playable heroes are shown a page at a time ("HeroIcon1".."HeroIcon6", "PrevButton",
/// "NextButton", "PageLabel"); a tap puts a hero into the next free vote ("VoteSlot1".."VoteSlot3"),
/// a tap on a vote takes it out. "VoteOkButton" sends the votes; "RuleButton" opens the rules;
/// "CloseButton" closes.
/// </summary>
public class VotePopupUI : UIBase
{
	protected const int PAGE_SLOT = 6;
	protected const int VOTE_MAX = 3;

	protected List<CharacterData> m_pHeroes = new List<CharacterData>();
	/// <summary>
	/// Voted hero IDs in the order picked; entry i is drawn on VoteSlot(i+1), so removing one
	/// shifts the later votes left.
	/// </summary>
	protected List<int> m_pVotes = new List<int>();
	protected int m_iPage = 0;

	protected GameObject[] m_pHeroIcons = new GameObject[PAGE_SLOT];
	protected GameObject[] m_pVoteSlots = new GameObject[VOTE_MAX];
	protected UILabel m_pPageLabel = null;
	protected UIButton m_pOkButton = null;

	public VotePopupUI()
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
			int iIndex = GetNameIndex(strName, "HeroIcon");
			// Names whose index falls outside 1..PAGE_SLOT or 1..VOTE_MAX are skipped instead of
			// indexing past the arrays.
			if (iIndex >= 1 && iIndex <= PAGE_SLOT)
			{
				m_pHeroIcons[iIndex - 1] = pButtons[i].gameObject;
				continue;
			}
			iIndex = GetNameIndex(strName, "VoteSlot");
			if (iIndex >= 1 && iIndex <= VOTE_MAX)
			{
				m_pVoteSlots[iIndex - 1] = pButtons[i].gameObject;
				continue;
			}
			if (strName == "VoteOkButton")
			{
				m_pOkButton = pButtons[i];
			}
		}
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "PageLabel")
			{
				m_pPageLabel = pLabels[i];
			}
		}

		m_pHeroes.Clear();
		foreach (CharacterData pData in DataManager.Instance().GetCharacterDic().Values)
		{
			if (pData.iPlayable != 0)
			{
				m_pHeroes.Add(pData);
			}
		}
		// Sorted by ID so every page holds the same heroes each time.
		m_pHeroes.Sort(delegate (CharacterData a, CharacterData b) { return a.iID.CompareTo(b.iID); });
		Refresh();
	}

	protected int GetPageCount()
	{
		// Ceiling division with a floor of one page: 13 heroes give (13+5)/6 = 3 pages; no heroes
		// give 1, so the label reads "1/1".
		return Mathf.Max(1, (m_pHeroes.Count + PAGE_SLOT - 1) / PAGE_SLOT);
	}

	public void Refresh()
	{
		for (int i = 0; i < PAGE_SLOT; i++)
		{
			// Example: page 2 (m_iPage 1), icon 3 (i 2) shows hero index 8; icons past the end of
			// the list are hidden.
			int iHero = m_iPage * PAGE_SLOT + i;
			bool bShow = iHero < m_pHeroes.Count;
			SetActive(m_pHeroIcons[i], bShow);
			if (bShow)
			{
				SetIconUI(m_pHeroes[iHero], m_pHeroIcons[i], 0, 0, 0, 0, 0, null, 1.0f, true);
				// Marks heroes that are already voted.
				SetNewIcon(m_pHeroIcons[i], "CheckSprite", m_pVotes.Contains(m_pHeroes[iHero].iID));
			}
		}
		for (int i = 0; i < VOTE_MAX; i++)
		{
			bool bShow = i < m_pVotes.Count;
			SetNewIcon(m_pVoteSlots[i], "ItemCard", bShow);
			if (bShow)
			{
				SetIconUI(m_pVotes[i], m_pVoteSlots[i], 0, 0, 0, 0, 0, null, 1.0f, true);
			}
		}
		if (m_pPageLabel != null)
		{
			m_pPageLabel.text = (m_iPage + 1) + "/" + GetPageCount();
		}
		// OK is enabled only with at least one vote and no request pending.
		SetEnabled(m_pOkButton, m_pVotes.Count > 0 && !m_bWaitServer, true);
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null || m_bWaitServer)
		{
			return;
		}
		switch (gs.name)
		{
		case "CloseButton":
			CloseUI();
			return;
		case "RuleButton":
			UIManager.Instance().AddUI("RuleUI", UICallback_RuleUI);
			return;
		case "PrevButton":
			if (m_iPage > 0)
			{
				m_iPage--;
				Refresh();
			}
			return;
		case "NextButton":
			if (m_iPage < GetPageCount() - 1)
			{
				m_iPage++;
				Refresh();
			}
			return;
		case "VoteOkButton":
			if (m_pVotes.Count > 0)
			{
				m_bWaitServer = true;
				JCNetworkManager.Instance.SendWorldArenaBanReq(m_pVotes.ToArray(), OnBan);
			}
			return;
		}
		// Any other button is looked up as a hero icon; a tap toggles that hero's vote, and adding
		// when VOTE_MAX votes exist does nothing.
		int iIcon = System.Array.IndexOf(m_pHeroIcons, gs);
		if (iIcon >= 0)
		{
			int iHero = m_iPage * PAGE_SLOT + iIcon;
			if (iHero < m_pHeroes.Count)
			{
				int iTID = m_pHeroes[iHero].iID;
				if (m_pVotes.Contains(iTID))
				{
					m_pVotes.Remove(iTID);
				}
				else if (m_pVotes.Count < VOTE_MAX)
				{
					m_pVotes.Add(iTID);
				}
				Refresh();
			}
			return;
		}
		int iVote = System.Array.IndexOf(m_pVoteSlots, gs);
		// A tap on an empty vote slot does nothing.
		if (iVote >= 0 && iVote < m_pVotes.Count)
		{
			m_pVotes.RemoveAt(iVote);
			Refresh();
		}
	}

	public void UICallback_RuleUI(UIBase pUI, int iSel)
	{
		RuleUI pRule = pUI as RuleUI;
		if (pRule != null)
		{
			pRule.SettingMainUI(this);
		}
	}

	public void OnBan(short sError)
	{
		m_bWaitServer = false;
		// On failure the votes stay and Refresh enables OK again for another try.
		if (sError != 0)
		{
			Refresh();
			return;
		}
		CloseUI();
	}

	public override bool CloseUI()
	{
		UIManager.Instance().RemoveUI(m_strUIPanelName);
		return false;
	}
}
