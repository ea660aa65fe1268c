
/// <summary>
/// Achievement of one sub type as shown: TID is the current step, ShowTID the step that was just
/// completed (its completion notice is still to be shown).
/// </summary>
public class AchievementShow
{
	public int TID = 0;
	public int ShowTID = 0;
}
