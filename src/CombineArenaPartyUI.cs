/*
 * Fills the party popup from the world-arena player last selected, matching labels and buttons by
 * their names, and removes itself on any tap.
 */
using System;
using UnityEngine;

/// <summary>
/// The world arena party of the player last looked up (WorldArenaInfo.m_SelectUser): name, guild,
/// score, rank and the leader and five arena heroes. Any tap closes it.
/// </summary>
public class CombineArenaPartyUI : UIBase
{
    public CombineArenaPartyUI()
        : base()
    {
    }

    public override void Create()
    {
        base.Create();
        if (m_pParent == null)
        {
            return;
        }

        CWorldArenaPlayerData pData = JCNetworkManager.Instance.m_pWorldArenaInfo.m_SelectUser;
        // With no selected player the popup stays up with its prefab contents untouched.
        if (pData == null)
        {
            return;
        }

        UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < pLabels.Length; i++)
        {
            switch (pLabels[i].name)
            {
                case "UserLabel": pLabels[i].text = "LV." + pData.m_UserLevel + " " + pData.m_NickName; break;
                case "GuildNameLabel": pLabels[i].text = pData.m_GuildName; break;
                case "ScoreLabel": pLabels[i].text = string.Empty + pData.m_Score; break;
                case "RankingLabel": pLabels[i].text = string.Empty + pData.m_Rank; break;
            }
        }

        UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
        // Buttons named HeroIcon1 to HeroIcon5 take arena slots 0 to 4; LeaderIcon takes the
        // leader and skips the slot loop.
        for (int i = 0; i < pButtons.Length; i++)
        {
            if (pButtons[i].name == "LeaderIcon")
            {
                SetUnitSlot(pButtons[i].gameObject, pData.m_LeaderSlot, 0, 0, false);
                continue;
            }
            for (int j = 0; pData.m_ArenaSlot != null && j < pData.m_ArenaSlot.Length; j++)
            {
                if (pButtons[i].name == "HeroIcon" + (j + 1))
                {
                    SetUnitSlot(pButtons[i].gameObject, pData.m_ArenaSlot[j], 0, 0, false);
                }
            }
        }
    }

    public override void OnClick(GameObject gs)
    {
        // The tapped object is not checked, so every tap closes the popup.
        CloseUI();
    }

    public override bool CloseUI()
    {
        // Removal is by the fixed panel name, the same name the ranking list passes to AddUI.
        UIManager.Instance().RemoveUI("CombineArenaPartyUI");
        return false;
    }
}
