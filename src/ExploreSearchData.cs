/*
 * Holds the result of one explore search: eNowSeach says whether an enemy, a pirate or a reward
 * was found, and the other fields carry that target's player, slot, reward or pirate details.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class ExploreSearchData
{
	public ExploreSearchData.eSearchType eNowSeach;
	public string m_NickName;
	public int m_Level;
	public DB_CHARACTER_DATA m_LeaderSlot;
	/// <summary>
	/// The MarshalAs size only matters when the object is marshalled to unmanaged memory; the array
	/// itself stays null until something assigns it.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public DB_CHARACTER_DATA[] m_DefenseSlot;

	public DB_CHARACTER_DATA m_FriendHelpSlot;

	public int m_RewardType;
	public int m_ExpectedQuantity;
	public int m_iShipID;

	public int m_iNowSearchArea;
	public int m_PirateIndex;
	public ITEM_BASE_DATA[] m_Data = null;

	/// <summary>
	/// Both pirate arrays are pre-sized to six bytes, unlike the slot array above, which is left
	/// unallocated.
	/// </summary>
	public byte[] m_PirateHP = new byte[6];
	public byte[] m_PirateSP = new byte[6];

	public enum eSearchType
	{
		SearchNone,
		SearchEnemy,
		SearchPirate,
		SearchReward,
	}
}
