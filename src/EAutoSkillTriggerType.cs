
/// <summary>
/// When a trigger skill fires; the value is also the index of SkillTrigger's five-slot arrays.
/// </summary>
public enum EAutoSkillTriggerType
{
	eAST_None = 0,
	eAST_HpPerDown = 1,
	eAST_Dead = 2,
	eAST_Hit = 3,
	eAST_Kill = 4,
}
