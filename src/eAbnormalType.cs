
/// <summary>
/// Abnormal types named by the loading code; 51 is a summon, which needs no target.
/// </summary>
public enum eAbnormalType
{
	None = 0,
	Summon = 51,
}
