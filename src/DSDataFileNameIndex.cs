/// <summary>
/// Data sheet slots of the raid, dungeon, tower, filter, attendance, reward and explore sheets;
/// each value equals its DataManager.DSFiles slot.
/// </summary>
public enum DSDataFileNameIndex
{
	Raid = 32,
	RaidReward = 33,
	Dungeon = 39,
	DungeonMonster = 40,
	DungeonDrop = 41,
	DailyDungeon = 42,
	DailyDungeonMonster = 43,
	DailyDungeonDrop = 44,
	SkyTower = 45,
	SkyTowerMonster = 46,
	SkyTowerReward = 47,
	SkyTowerRaid = 48,
	SkyTowerRecover = 49,
	FilteringChat = 50,
	FilteringNickName = 51,
	AttendanceReward = 52,
	DailyReward = 53,
	ExploreEnemy = 54,
	ExploreEnemyMonster = 55,
	ConnectionReward = 56,
	GoldRecharge = 57,
}
