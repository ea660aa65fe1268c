/*
 * Pairs a ship's UID with the reward items that ship brought back.
 */
using UnityEngine;

public class ExploreEndReward
{
	public int m_ShipUID;

	public ITEM_BASE_DATA[] m_Data;
}
