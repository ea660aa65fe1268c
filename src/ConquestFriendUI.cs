/*
 * Fills a popup about one friend. Create binds the user, level and floor labels and the hero icon
 * button by child name, and SetInfo writes the friend's nickname, level, floor name and leader
 * slot into them.
 */
using System;
using UnityEngine;

/// <summary>
/// A friend who is on a sky tower floor: name, level, the floor and the friend's leader.
/// </summary>
public class ConquestFriendUI : UIBase
{
    private JCFriend m_pFriend;
    private UILabel m_pUserLabel;
    private UILabel m_pLevelLabel;
    private UILabel m_pLayerLabel;
    private UIButton m_pHeroIcon;

    public ConquestFriendUI()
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

        // Matched by exact child name, inactive ones included; any that is not found stays null
        // and SetInfo skips it.
        UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < pLabels.Length; i++)
        {
            switch (pLabels[i].name)
            {
                case "UserLabel": m_pUserLabel = pLabels[i]; break;
                case "LevelLabel": m_pLevelLabel = pLabels[i]; break;
                case "LayerLabel": m_pLayerLabel = pLabels[i]; break;
            }
        }

        UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < pButtons.Length; i++)
        {
            if (pButtons[i].name == "HeroIcon")
            {
                m_pHeroIcon = pButtons[i];
            }
        }
    }

    public void SetInfo(JCFriend pFriend)
    {
        m_pFriend = pFriend;
        // A null friend is stored, but the labels keep whatever they showed before.
        if (m_pFriend == null)
        {
            return;
        }

        if (m_pUserLabel != null) m_pUserLabel.text = m_pFriend.m_FriendNickName;
        if (m_pLevelLabel != null) m_pLevelLabel.text = string.Empty + m_pFriend.m_FriendUserLevel;
        if (m_pLayerLabel != null)
        {
            ConquestInfo pInfo = DataManager.Instance().GetConquestInfo(m_pFriend.m_ConquestTID);
            // When the tower sheet has no row for the ID, the raw floor ID is shown as text.
            m_pLayerLabel.text = pInfo != null ? pInfo.ConquestName : string.Empty + m_pFriend.m_ConquestTID;
        }
        if (m_pHeroIcon != null)
        {
            SetUnitSlot(m_pHeroIcon.gameObject, m_pFriend.m_LeaderSlot, 0, 0, false);
        }
    }

    public override void OnClick(GameObject gs)
    {
        if (gs.name == "CloseButton" || gs.name == "PopupCloseButton")
        {
            CloseUI();
        }
    }

    public override bool CloseUI()
    {
        // Removed by its fixed panel name rather than by m_strUIPanelName.
        UIManager.Instance().RemoveUI("ConquestFriendUI");
        return false;
    }
}
