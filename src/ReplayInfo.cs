
/// <summary>
/// What the lobby reopens after a battle: replay the stage, the hero-strengthening screen, the
/// stage list, or the arena visit; plus the item, hero and combine slots the player was farming.
/// </summary>
public class ReplayInfo
{
	public bool bReplayStage;
	public bool bBeStrongButton;
	public bool bExitStage;
	public bool bArenaVisitPlayer;
	public int iSelItem;
	public int iSelUnit;
	public int[] iSelCombine = new int[3];

	public void Init()
	{
		bReplayStage = false;
		bBeStrongButton = false;
		bExitStage = false;
		bArenaVisitPlayer = false;
		iSelItem = 0;
		iSelUnit = 0;
		for (int i = 0; i < iSelCombine.Length; ++i)
		{
			iSelCombine[i] = 0;
		}
	}
}
