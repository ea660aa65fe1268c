
/// <summary>
/// Abnormal types (SkillData.byAbnormalType) the trigger skills compare against; 45 is the revive
/// that GameUnitInfo.PlaySkillExceptDmg handles.
/// </summary>
public enum eSKILL_ABNORMAL
{
	eSA_None = 0,
	eSA_RevivalSelf = 45,
}
