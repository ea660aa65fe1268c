
/// <summary>
/// Skill use types (SkillData.byUseType) that aim a trigger skill at its own caster: the team-wide
/// use (4) and the self use (1).
/// </summary>
public enum eAUTOSKILLUSETYPE
{
	eUseSelf = 1,
	eUseA = 4,
}
