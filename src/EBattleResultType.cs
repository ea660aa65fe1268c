
/// <summary>
/// Outcome of a battle: no result yet, a win or a loss.
/// </summary>
public enum EBattleResultType
{
	EBattleResultType_None,
	EBattleResultType_Win,
	EBattleResultType_Lose,
}
