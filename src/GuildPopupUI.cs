/*
 * Lets the player pick one of eight guild banners before naming a new guild. Create binds child
 * buttons named "Banner1" to "Banner8" to slots 0 to 7, gives each its flag texture and preselects
 * slot 0, and clicks on a banner move the selection. OK opens GuildCreatePopupUI with the selected
 * 0-based index. Once that popup reports back, this picker removes itself.
 */
using System;
using UnityEngine;

/// <summary>
/// First step of creating a guild: the player picks the guild's banner ("Banner1".."Banner8",
/// each showing guildbanner/flag_000N), then OK opens the name input (GuildCreatePopupUI) with
/// that banner.
/// </summary>
public class GuildPopupUI : UIBase
{
    private const int BANNER_MAX = 8;
    /// <summary>
    /// Slot j holds the button named "Banner" + (j + 1); a slot stays null when no such button
    /// exists under the parent.
    /// </summary>
    private UIButton[] m_pBanners = new UIButton[BANNER_MAX];
    private int m_nSelectBanner = 0;

    public GuildPopupUI()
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

        UIButton[] pButtons = m_pParent.GetComponentsInChildren<UIButton>(true);
        for (int i = 0; i < pButtons.Length; i++)
        {
            for (int j = 0; j < BANNER_MAX; j++)
            {
                // Each button is checked against all eight names: "Banner3" matches at j = 2. If
                // two buttons share a name, the one found later takes the slot.
                if (pButtons[i].name == "Banner" + (j + 1))
                {
                    m_pBanners[j] = pButtons[i];
                    UITexture[] pTex = pButtons[i].GetComponentsInChildren<UITexture>(true);
                    for (int k = 0; k < pTex.Length; k++)
                    {
                        if (pTex[k].name == "FlagTexture")
                        {
                            // The texture number is 1-based and padded to four digits, so slot j =
                            // 2 loads "guildbanner/flag_0003".
                            pTex[k].SetCustomTexture(UIManager.Instance().GetUITex(string.Format("guildbanner/flag_{0:0000}", j + 1)));
                        }
                    }
                }
            }
        }
        // Starts with the first banner marked, so OK has a selection even if the player taps no
        // banner.
        SelectBanner(0);
    }

    /// <summary>
    /// Marks banner iIndex (0-based) with its "SelectSprite".
    /// </summary>
    private void SelectBanner(int iIndex)
    {
        m_nSelectBanner = iIndex;
        for (int i = 0; i < BANNER_MAX; i++)
        {
            // Slots left null by Create are skipped, so a missing button only loses its marker.
            if (m_pBanners[i] != null)
            {
                SetNewIcon(m_pBanners[i].gameObject, "SelectSprite", i == iIndex);
            }
        }
    }

    public override void OnClick(GameObject gs)
    {
        switch (gs.name)
        {
            case "PopupOKButton":
                // The index passed is the 0-based slot, not the 1-based texture number.
                // GuildCreatePopupUI gets it back through OnGuildCreatePopupUI.
                UIManager.Instance().AddUI("GuildCreatePopupUI", new UICallback(OnGuildCreatePopupUI), m_nSelectBanner);
                return;
            case "PopupCancelButton":
            case "CloseButton":
                CloseUI();
                return;
        }

        for (int i = 0; i < BANNER_MAX; i++)
        {
            if (m_pBanners[i] != null && gs == m_pBanners[i].gameObject)
            {
                SelectBanner(i);
                return;
            }
        }
    }

    public void OnGuildCreatePopupUI(UIBase pUI, int iSel)
    {
        // Hands the banner index to the name popup and then closes the picker, so only the name
        // input stays open.
        GuildCreatePopupUI pCreate = pUI as GuildCreatePopupUI;
        if (pCreate != null)
        {
            pCreate.SetBanner(iSel);
        }
        UIManager.Instance().RemoveUI("GuildPopupUI");
    }

    public override bool CloseUI()
    {
        UIManager.Instance().RemoveUI("GuildPopupUI");
        return false;
    }
}
