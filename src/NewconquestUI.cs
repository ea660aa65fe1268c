using UnityEngine;

/// <summary>
/// The sky tower screen is ConquestUI; this is the name the screen list and its callers use.
/// m_bBlock holds clicks while the recovery dice popup (ConquestPopupUI) is up.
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
        base.OnClick(gs);
    }
}
