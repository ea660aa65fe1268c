/// <summary>
/// Data sheet slots named by their content; each value equals its DataManager.DSFiles slot.
/// </summary>
public enum EDataSheet
{
	GAMETEXT = 0,
	ITEM_UPGRADE_REQUIREMENT = 4,
	SKILL = 6,
	SKILL_ADDITIONAL = 7,
	CHARACTER_EXP = 8,
	USER_EXP = 9,
	VIP_EXP = 10,
	ACHIEVEMENT = 11,
	BILLING = 12,
	EQUIPMENT_LEVEL = 13,
	EQUIPMENT_OPTION = 14,
	SUMMON_CHARACTER = 38,
	GUILD_LEVEL = 58,
	GUILD_SEASON_REWARD = 59,
	EDS_Event = 60,
	ALSATOR_MINIGAME_BOARD = 64,
	ALSATOR_MINIGAME_REWARD = 65,
	ALSATOR_MINIGAME_CATCH = 66,
	ALSATOR_WORLD_ARENA_REWARD = 69,
	EDS_Mission = 70,
	EDS_InviteReward = 71,
	EDS_Max = 72,
}
