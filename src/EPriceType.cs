/*
 * Lists the currencies and tickets a price can be paid in; zero means none, and the values run 1
 * to 17 without gaps.
 */
using UnityEngine;

public enum EPriceType
{
	EPriceType_None = 0,

	EPriceType_Money = 1,
	EPriceType_CashPoint = 2,
	EPriceType_GamePoint = 3,
	EPriceType_SocialPoint = 4,
	EPriceType_ArenaPoint = 5,
	EPriceType_RaidPoint = 6,
	EPriceType_ConquestPoint = 7,
	EPriceType_CostumePoint = 8,
	EPriceType_ExplorePoint = 9,
	EPriceType_Energy = 10,
	EPriceType_GuildPoint = 11,
	EPriceType_GuildSP = 12,
	EPriceType_GuildExpPoint = 13,
	EPriceType_MineCoin = 14,

	/// <summary>
	/// Values 15 to 17 are tickets, per their comments.
	/// </summary>
	EPriceType_UnEquipmentTicket = 15,			// 장비 분해권
	EPriceType_EquipmentOptionChange_S = 16,	// 옵션변경권 SSR
	EPriceType_EquipmentOptionChange_R = 17,	// 옵션변경권 R
}
