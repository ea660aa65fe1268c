
/// <summary>
/// Skill types as SkillData.bySkillType holds them: 1 basic attack, 2 active, 3 summoner, 4 and 9
/// passive, 5 and 6 global, 7 phase, 8 trigger.
/// </summary>
public enum eSKILL
{
	eSKILL_None = 0,
	eSKILL_BaseAttack = 1,
	eSKILL_Active = 2,
	eSKILL_Summoner = 3,
	eSKILL_Passive = 4,
	eSKILL_GlobalStage = 5,
	eSKILL_GlobalDungeon = 6,
	eSKILL_Phase = 7,
	eSKILL_Trigger = 8,
	eSKILL_PassiveAll = 9,
}
