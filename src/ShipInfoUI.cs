/*
 * Shows one ship's voyage on a popup. Create finds the labels and up to six hero buttons among the
 * root's children by name, so it must run before Setting. Setting keeps the ship, writes the area,
 * hour type, reward and plunder values, and shows one button for each party slot that has a
 * character. RefreshTime turns the voyage's finish time into a countdown, and Update calls it
 * every frame while the screen is active.
 */
using System;
using UnityEngine;

/// <summary>
/// A ship that is out on a voyage: its area, voyage length, the time left, the expected reward
/// and what pirates took, and the party on board.
/// </summary>
public class ShipInfoUI : UIBase
{
    private MyShipData m_pShip;
    private UILabel m_pAreaLabel;
    private UILabel m_pHourLabel;
    private UILabel m_pTimeLabel;
    private UILabel m_pRewardLabel;
    private UILabel m_pPlunderLabel;
    /// <summary>
    /// Index j is bound to the button named "HeroIcon" + (j + 1), so the names run from HeroIcon1
    /// to HeroIcon6; a button with no match stays null and Setting skips it.
    /// </summary>
    private UIButton[] m_pHeroButtons = new UIButton[6];

    public ShipInfoUI()
        : base()
    {
    }

    public override void Create()
    {
        base.Create();
        // Without a root every widget field stays null, and each later write checks its label for
        // null.
        if (m_pParent == null)
        {
            return;
        }

        UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
        for (int i = 0; i < pLabels.Length; i++)
        {
            switch (pLabels[i].name)
            {
                case "AreaLabel": m_pAreaLabel = pLabels[i]; break;
                case "HourLabel": m_pHourLabel = pLabels[i]; break;
                case "TimeLabel": m_pTimeLabel = pLabels[i]; break;
                case "RewardLabel": m_pRewardLabel = pLabels[i]; break;
                case "PlunderLabel": m_pPlunderLabel = pLabels[i]; break;
            }
        }

        UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < pButtons.Length; i++)
        {
            for (int j = 0; j < m_pHeroButtons.Length; j++)
            {
                // "HeroIcon3" fills index 2; if two buttons share a name, the one found last wins.
                if (pButtons[i].name == "HeroIcon" + (j + 1))
                {
                    m_pHeroButtons[j] = pButtons[i];
                }
            }
        }
    }

    public void Setting(MyShipData pShip)
    {
        m_pShip = pShip;
        if (m_pShip == null)
        {
            return;
        }

        if (m_pAreaLabel != null) m_pAreaLabel.text = string.Empty + m_pShip.m_AreaType;
        if (m_pHourLabel != null) m_pHourLabel.text = string.Empty + m_pShip.m_HourType;
        if (m_pRewardLabel != null) m_pRewardLabel.text = string.Empty + m_pShip.m_RewardQuantity;
        if (m_pPlunderLabel != null) m_pPlunderLabel.text = string.Empty + m_pShip.m_PlunderQuantity;

        // The ship's stored slot type picks which party FindSlotCharacter reads, and the button
        // index is used as the slot position.
        EPlaySlotType eSlot = (EPlaySlotType)m_pShip.m_PlaySlotType;
        for (int i = 0; i < m_pHeroButtons.Length; i++)
        {
            if (m_pHeroButtons[i] == null)
            {
                continue;
            }
            JCItemCharacter pChar = JCNetworkManager.Instance.FindSlotCharacter(eSlot, i);
            // An empty slot hides its button instead of showing a blank icon.
            SetActive(m_pHeroButtons[i], pChar != null);
            if (pChar != null)
            {
                SetUnitSlot(eSlot, m_pHeroButtons[i].gameObject, pChar);
            }
        }
        RefreshTime();
    }

    private void RefreshTime()
    {
        if (m_pShip == null || m_pTimeLabel == null)
        {
            return;
        }
        // Remaining time is finish minus now, read as seconds below; an overdue voyage is clamped
        // to 0 and shows 00:00:00.
        long lRemain = m_pShip.m_VoyageFinishTime - JCNetworkManager.Instance.GetNowTicks();
        if (lRemain < 0)
        {
            lRemain = 0;
        }
        TimeSpan pSpan = TimeSpan.FromSeconds(lRemain);
        // TotalHours keeps counting past a day, so 90061 seconds shows 25:01:01.
        m_pTimeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", (int)pSpan.TotalHours, pSpan.Minutes, pSpan.Seconds);
    }

    public override bool Update()
    {
        RefreshTime();
        return true;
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
        UIManager.Instance().RemoveUI("ShipInfoUI");
        return false;
    }
}
