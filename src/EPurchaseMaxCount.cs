using UnityEngine;

/// <summary>
/// Several names share 19, so casting 19 back gives only one name.
/// </summary>
public enum EPurchaseMaxCount
{
	ENERGY = 19,		// 하루 19회 구매 가능
	ARENA = 19,
	BOSS = 19,
	RAID = 19,
	EXPLORE = 10,
	MINE = 10,
	GOLD = 19,
}
