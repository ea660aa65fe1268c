
/// <summary>
/// Skill use types (SkillData.byUseType) that aim a trigger skill at its own caster.
/// </summary>
public enum eAUTOSKILLUSETYPE
{
	eUseA = 0,
	eUseSelf = 1,
}
