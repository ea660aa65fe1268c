/// <summary>
/// The conquest screen under the panel name the program gives it ("NewconquestUI"): everything is
/// ConquestUI's. m_bBlock holds its input while the recovery-dice popup is over it.
/// </summary>
public class NewconquestUI : ConquestUI
{
	public bool m_bBlock = false;

	public NewconquestUI()
		: base()
	{
	}

	public override void OnClick(UnityEngine.GameObject gs)
	{
		if (m_bBlock)
		{
			return;
		}
		base.OnClick(gs);
	}
}
