
/// <summary>
/// The chest and gold counters of the battle HUD.
/// </summary>
public class GameItemCountView
{
	public UILabel pItemCntLabel;
	public UILabel pGoldLabel;
	public int nItemCnt;
	public int nGoldCnt;
}
