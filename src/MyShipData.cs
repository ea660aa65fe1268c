/*
 * Defines the client's exploration state: one voyage per ship, the player's explore points with
 * five ship entries and party flags, and a page of battle records.
 */
using UnityEngine;
using System;

public class MyShipData
{
	public int m_ShipUID;
	public short m_ShipState;
	public short m_AreaType;
	public short m_HourType;
	public Int64 m_VoyageFinishTime;
	public Int64 m_VoyageFinishSecTime;
	public Int64 m_HelpAccountUID;
	public int m_RewardType;
	public int m_RewardQuantity;
	public int m_PlunderQuantity;
	public short m_PlaySlotType;
}

public class ExploreMyData
{
	public int m_ExploreCurPoint = 0;
	public Int64 m_ExplorePointRecoveryTime = 0;
	public short m_ExplorePointRechargeCount = 0;

	/// <summary>
	/// The elements start as null references until ships are assigned.
	/// </summary>
	public MyShipData[] m_ExploreShipDesc = new MyShipData[5];
	public bool[] m_bExploreUseParty = new bool[5];

	public EXPLORE_BATTLERECORD_DETAIL m_RecordDetail;
}

public class ExploreRecord
{
	public int m_Page;
	public short m_DataCount;
	public EXPLORE_BATTLERECORD[] m_BattleRecord = null;
}
