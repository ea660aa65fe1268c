using UnityEngine;

/// <summary>
/// The sky tower screen is ConquestUI; this is the name the screen list and its callers use.
/// "InitializeButton" rolls the recovery dice (ConquestPopupUI), whose popup hides the tower and
/// m_bBlock holds clicks until it closes; "RaidButton" opens the Beholder raid
/// (ConquestRaidStartUI).
/// </summary>
public class NewconquestUI : ConquestUI
{
    public bool m_bBlock = false;

    public NewconquestUI()
        : base()
    {
    }

    public override void OnClick(GameObject gs)
    {
        if (m_bBlock)
        {
            return;
        }
        if (gs.name == "InitializeButton")
        {
            m_bBlock = true;
            UIManager.Instance().AddUI("ConquestPopupUI", OnConquestPopupUI);
            return;
        }
        if (gs.name == "RaidButton")
        {
            UIManager.Instance().AddUI("ConquestRaidStartUI");
            return;
        }
        base.OnClick(gs);
    }

    public void OnConquestPopupUI(UIBase pUI, int iSel)
    {
        if (pUI == null)
        {
            m_bBlock = false;
            return;
        }
        SetActive(false);
        AllBGUI pAllBG = UIManager.Instance().GetUI("ALLBG") as AllBGUI;
        if (pAllBG != null)
        {
            pAllBG.SetActiveTopMenu(false);
        }
    }
}
