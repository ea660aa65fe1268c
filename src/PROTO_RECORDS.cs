/*
 * Each record is turned into bytes and back at an offset the caller gives. Write and Read walk the
 * fields in declared order and return the offset just past the record, so a packet reader can
 * chain one record after another. Numbers are read with BitConverter, which follows the machine's
 * byte order, and written through MUtil. Strings go through MUtil's fixed-width helpers. Set
 * copies another record field by field, and Size adds up the field widths, taking nested records
 * and array elements from their own Size. Write first fills a null array with default entries.
 */
using System;
using UnityEngine;

// Payload records carried inside packets. Every field has a fixed width, so Size() is constant;
// strings take their full width and arrays their full length on the wire.

/// <summary>
/// One item and its count; a TID of 0 is an empty slot.
/// </summary>
public struct ITEM_BASE_DATA
{
	/// <summary>
	/// The TID and the count are two 4-byte ints, TID first.
	/// </summary>
	public int             m_ItemTID;
	public int             m_ItemCount;

	/// <summary>
	/// Returns iOffset plus 8: a write at offset 20 fills bytes 20 to 27 and returns 28.
	/// </summary>
	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_ItemTID, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_ItemCount, iOffset);	iOffset += 4;
		return iOffset;
	}

	/// <summary>
	/// pIn is passed by value, so the copy reads from a copy and never changes the caller's record.
	/// </summary>
	public void Set(ITEM_BASE_DATA pIn)
	{
		m_ItemTID = pIn.m_ItemTID;
		m_ItemCount = pIn.m_ItemCount;
	}

	/// <summary>
	/// BitConverter throws if fewer than four bytes remain at the offset, so the buffer must hold
	/// the whole record from iOffset on.
	/// </summary>
	public int Read(byte[] Read, int iOffset)
	{
		m_ItemTID = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_ItemCount = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		return iOffset;
	}

	/// <summary>
	/// Always 8 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_ItemTID
		iSize += 4;	// m_ItemCount
		return iSize;
	}
}

public struct ACHIEVEMENT_DATA
{
	/// <summary>
	/// Six ints in declared order. Field n starts 4 * n bytes after the record's offset, so
	/// m_CurrentMax sits at +16 and m_TotalValue at +20.
	/// </summary>
	public int             m_MainType;
	public int             m_SubType;
	public int             m_CurrentTID;
	public int             m_CurrentCount;
	public int             m_CurrentMax;
	public int             m_TotalValue;

	/// <summary>
	/// For example, a write at offset 100 fills bytes 100 to 123 and returns 124.
	/// </summary>
	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_MainType, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_SubType, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_CurrentTID, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_CurrentCount, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_CurrentMax, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_TotalValue, iOffset);	iOffset += 4;
		return iOffset;
	}

	public void Set(ACHIEVEMENT_DATA pIn)
	{
		m_MainType = pIn.m_MainType;
		m_SubType = pIn.m_SubType;
		m_CurrentTID = pIn.m_CurrentTID;
		m_CurrentCount = pIn.m_CurrentCount;
		m_CurrentMax = pIn.m_CurrentMax;
		m_TotalValue = pIn.m_TotalValue;
	}

	/// <summary>
	/// Each ToInt32 throws when fewer than four bytes remain. A short buffer therefore fails
	/// partway, with the earlier fields already overwritten.
	/// </summary>
	public int Read(byte[] Read, int iOffset)
	{
		m_MainType = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_SubType = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_CurrentTID = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_CurrentCount = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_CurrentMax = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_TotalValue = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		return iOffset;
	}

	/// <summary>
	/// Always 24 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_MainType
		iSize += 4;	// m_SubType
		iSize += 4;	// m_CurrentTID
		iSize += 4;	// m_CurrentCount
		iSize += 4;	// m_CurrentMax
		iSize += 4;	// m_TotalValue
		return iSize;
	}
}

/// <summary>
/// One mail. m_State 0 is a live mail; m_RemoveTime arrives as seconds remaining.
/// </summary>
public struct MAIL_BOX_DATA
{
	public Int64           m_UID;
	/// <summary>
	/// Type and state are one byte each, so each holds 0 to 255.
	/// </summary>
	public byte            m_MailType;
	public byte            m_State;
	public string          m_Sender;
	public string          m_Message;
	/// <summary>
	/// m_ItemTID[i] and m_ItemCount[i] describe the same slot. All nine TIDs go on the wire as one
	/// 36-byte block, followed by all nine counts.
	/// </summary>
	public int[]           m_ItemTID;
	public int[]           m_ItemCount;
	public Int64           m_RemoveTime;

	/// <summary>
	/// Fields go in declared order with fixed widths, so the removal time lands at +402 and the
	/// return value is iOffset plus 410.
	/// </summary>
	public int Write(byte[] Write, int iOffset)
	{
		int i = 0;

		MUtil.Write(Write, m_UID, iOffset);	iOffset += 8;
		// Single bytes go straight into the buffer, and an offset at or past its end throws
		// IndexOutOfRangeException.
		Write[iOffset] = m_MailType;	iOffset += 1;
		Write[iOffset] = m_State;	iOffset += 1;
		MUtil.WriteString(Write, m_Sender, iOffset, 64);	iOffset += 64;
		MUtil.WriteString(Write, m_Message, iOffset, 256);	iOffset += 256;
		// A null array is replaced by nine zeros before writing, and the new array stays in the
		// field, so a later Write sends the same zeros.
		if (m_ItemTID == null)
			m_ItemTID = new int[9];
		for (i = 0; i < 9; ++i)
		{
			MUtil.Write(Write, m_ItemTID[i], iOffset);
			iOffset += 4;
		}

		if (m_ItemCount == null)
			m_ItemCount = new int[9];
		for (i = 0; i < 9; ++i)
		{
			MUtil.Write(Write, m_ItemCount[i], iOffset);
			iOffset += 4;
		}

		MUtil.Write(Write, m_RemoveTime, iOffset);	iOffset += 8;
		return iOffset;
	}

	/// <summary>
	/// pIn's arrays must exist and hold at least nine entries, or the copy loops throw.
	/// </summary>
	public void Set(MAIL_BOX_DATA pIn)
	{
		int i = 0;

		m_UID = pIn.m_UID;
		m_MailType = pIn.m_MailType;
		m_State = pIn.m_State;
		m_Sender = pIn.m_Sender;
		m_Message = pIn.m_Message;
		// An existing array is reused and overwritten in place; only a null one is allocated.
		if (m_ItemTID == null)
			m_ItemTID = new int[9];
		for (i = 0; i < 9; ++i)
			m_ItemTID[i] = pIn.m_ItemTID[i];
		if (m_ItemCount == null)
			m_ItemCount = new int[9];
		for (i = 0; i < 9; ++i)
			m_ItemCount[i] = pIn.m_ItemCount[i];
		m_RemoveTime = pIn.m_RemoveTime;
	}

	public int Read(byte[] Read, int iOffset)
	{
		int i = 0;

		m_UID = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		m_MailType = Read[iOffset];	iOffset += 1;
		m_State = Read[iOffset];	iOffset += 1;
		// Sender and message are read from their full 64- and 256-byte slots, and the offset moves
		// by the slot width whatever the text length.
		m_Sender = MUtil.ReadString(Read, iOffset, 64);	iOffset += 64;
		m_Message = MUtil.ReadString(Read, iOffset, 256);	iOffset += 256;
		// Read always allocates new arrays, so arrays held before the read are left untouched.
		m_ItemTID = new int[9];
		for (i = 0; i < 9; ++i)
		{
			m_ItemTID[i] = System.BitConverter.ToInt32(Read, iOffset);
			iOffset += 4;
		}

		m_ItemCount = new int[9];
		for (i = 0; i < 9; ++i)
		{
			m_ItemCount[i] = System.BitConverter.ToInt32(Read, iOffset);
			iOffset += 4;
		}

		m_RemoveTime = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		return iOffset;
	}

	/// <summary>
	/// Always 378 bytes.
	/// </summary>
	public int Size()
	{
		// Adds 8 + 1 + 1 + 64 + 256 + 36 + 36 + 8, which comes to 410, the same amount that Read
		// and Write advance the offset by.
		int iSize = 0;
		iSize += 8;	// m_UID
		iSize += 1;	// m_MailType
		iSize += 1;	// m_State
		iSize += 64;	// m_Sender
		iSize += 256;	// m_Message
		iSize += 4 * 9;	// m_ItemTID
		iSize += 4 * 9;	// m_ItemCount
		iSize += 8;	// m_RemoveTime
		return iSize;
	}
}

public struct LINE_COIN_DATA
{
	/// <summary>
	/// Four 4-byte coin counts in declared order; m_NotUsedCoin starts 12 bytes in.
	/// </summary>
	public int             m_RealCoin;
	public int             m_BonusCoin;
	public int             m_CpFreeCoin;
	public int             m_NotUsedCoin;

	/// <summary>
	/// A write at offset 0 fills bytes 0 to 15 and returns 16.
	/// </summary>
	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_RealCoin, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_BonusCoin, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_CpFreeCoin, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_NotUsedCoin, iOffset);	iOffset += 4;
		return iOffset;
	}

	public void Set(LINE_COIN_DATA pIn)
	{
		m_RealCoin = pIn.m_RealCoin;
		m_BonusCoin = pIn.m_BonusCoin;
		m_CpFreeCoin = pIn.m_CpFreeCoin;
		m_NotUsedCoin = pIn.m_NotUsedCoin;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_RealCoin = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_BonusCoin = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_CpFreeCoin = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_NotUsedCoin = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		return iOffset;
	}

	/// <summary>
	/// Always 16 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_RealCoin
		iSize += 4;	// m_BonusCoin
		iSize += 4;	// m_CpFreeCoin
		iSize += 4;	// m_NotUsedCoin
		return iSize;
	}
}

public struct LINE_FRIEND_DATA
{
	/// <summary>
	/// The only field, a string in a 64-byte slot, so Read and Write both move the offset by
	/// exactly 64.
	/// </summary>
	public string          m_FriendAccountID;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.WriteString(Write, m_FriendAccountID, iOffset, 64);	iOffset += 64;
		return iOffset;
	}

	public void Set(LINE_FRIEND_DATA pIn)
	{
		m_FriendAccountID = pIn.m_FriendAccountID;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_FriendAccountID = MUtil.ReadString(Read, iOffset, 64);	iOffset += 64;
		return iOffset;
	}

	/// <summary>
	/// Always 64 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 64;	// m_FriendAccountID
		return iSize;
	}
}

public struct MISSION_PACKAGE_DATA
{
	/// <summary>
	/// Four ints in declared order; m_State starts 12 bytes in.
	/// </summary>
	public int             m_Group;
	public int             m_Index;
	public int             m_Value;
	public int             m_State;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_Group, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_Index, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_Value, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_State, iOffset);	iOffset += 4;
		return iOffset;
	}

	public void Set(MISSION_PACKAGE_DATA pIn)
	{
		m_Group = pIn.m_Group;
		m_Index = pIn.m_Index;
		m_Value = pIn.m_Value;
		m_State = pIn.m_State;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_Group = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_Index = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_Value = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_State = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		return iOffset;
	}

	/// <summary>
	/// Always 16 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_Group
		iSize += 4;	// m_Index
		iSize += 4;	// m_Value
		iSize += 4;	// m_State
		return iSize;
	}
}

public struct DB_DAILY_REWARD_DATA
{
	public int             m_RecvCount;
	/// <summary>
	/// The 8-byte time follows the 4-byte count with no padding: at offset 0 the count takes bytes
	/// 0 to 3 and the time bytes 4 to 11.
	/// </summary>
	public Int64           m_RecvTime;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_RecvCount, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_RecvTime, iOffset);	iOffset += 8;
		return iOffset;
	}

	public void Set(DB_DAILY_REWARD_DATA pIn)
	{
		m_RecvCount = pIn.m_RecvCount;
		m_RecvTime = pIn.m_RecvTime;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_RecvCount = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_RecvTime = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		return iOffset;
	}

	/// <summary>
	/// Always 12 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_RecvCount
		iSize += 8;	// m_RecvTime
		return iSize;
	}
}

/// <summary>
/// m_StartDate and m_EndDate arrive as seconds relative to now.
/// </summary>
public struct DB_EVENT_DATA
{
	public int             m_EventType;
	/// <summary>
	/// A single byte between two wider fields, so m_StartDate starts at +5, m_EndDate at +13 and
	/// the ten values at +21.
	/// </summary>
	public byte            m_Open;
	public Int64           m_StartDate;
	public Int64           m_EndDate;
	public int[]           m_EventValue;

	public int Write(byte[] Write, int iOffset)
	{
		int i = 0;

		MUtil.Write(Write, m_EventType, iOffset);	iOffset += 4;
		Write[iOffset] = m_Open;	iOffset += 1;
		MUtil.Write(Write, m_StartDate, iOffset);	iOffset += 8;
		MUtil.Write(Write, m_EndDate, iOffset);	iOffset += 8;
		// A null value array becomes ten zeros that stay in the field.
		if (m_EventValue == null)
			m_EventValue = new int[10];
		for (i = 0; i < 10; ++i)
		{
			MUtil.Write(Write, m_EventValue[i], iOffset);
			iOffset += 4;
		}

		return iOffset;
	}

	/// <summary>
	/// Reuses this record's value array when it exists. pIn's array must hold ten entries, or the
	/// loop throws.
	/// </summary>
	public void Set(DB_EVENT_DATA pIn)
	{
		int i = 0;

		m_EventType = pIn.m_EventType;
		m_Open = pIn.m_Open;
		m_StartDate = pIn.m_StartDate;
		m_EndDate = pIn.m_EndDate;
		if (m_EventValue == null)
			m_EventValue = new int[10];
		for (i = 0; i < 10; ++i)
			m_EventValue[i] = pIn.m_EventValue[i];
	}

	public int Read(byte[] Read, int iOffset)
	{
		int i = 0;

		m_EventType = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_Open = Read[iOffset];	iOffset += 1;
		m_StartDate = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		m_EndDate = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		// Each read makes a fresh ten-entry array, so an array shared with an earlier copy of the
		// record is not overwritten.
		m_EventValue = new int[10];
		for (i = 0; i < 10; ++i)
		{
			m_EventValue[i] = System.BitConverter.ToInt32(Read, iOffset);
			iOffset += 4;
		}

		return iOffset;
	}

	/// <summary>
	/// Always 61 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_EventType
		iSize += 1;	// m_Open
		iSize += 8;	// m_StartDate
		iSize += 8;	// m_EndDate
		iSize += 4 * 10;	// m_EventValue
		return iSize;
	}
}

public struct DB_SHOP_ITEM_DATA
{
	public int             m_ItemTID;
	public int             m_ItemCount;
	public int             m_PaymentTID;
	public int             m_PaymentAmount;
	/// <summary>
	/// Three option records follow the four ints at +16, each as wide as its own Size.
	/// </summary>
	public DB_EQUIPMENT_OPTION_DATA[] m_DefaultOption;

	public int Write(byte[] Write, int iOffset)
	{
		int i = 0;

		MUtil.Write(Write, m_ItemTID, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_ItemCount, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_PaymentTID, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_PaymentAmount, iOffset);	iOffset += 4;
		if (m_DefaultOption == null)
			m_DefaultOption = new DB_EQUIPMENT_OPTION_DATA[3];
		for (i = 0; i < 3; ++i)
		{
			// The offset the element's Write returns is not used; the offset moves by the
			// element's Size instead, so that Size must match how much its Write fills.
			m_DefaultOption[i].Write(Write, iOffset);
			iOffset += m_DefaultOption[i].Size();
		}

		return iOffset;
	}

	public void Set(DB_SHOP_ITEM_DATA pIn)
	{
		int i = 0;

		m_ItemTID = pIn.m_ItemTID;
		m_ItemCount = pIn.m_ItemCount;
		m_PaymentTID = pIn.m_PaymentTID;
		m_PaymentAmount = pIn.m_PaymentAmount;
		if (m_DefaultOption == null)
			m_DefaultOption = new DB_EQUIPMENT_OPTION_DATA[3];
		for (i = 0; i < 3; ++i)
		{
			// pIn must carry its option array with three entries, or this throws.
			m_DefaultOption[i].Set(pIn.m_DefaultOption[i]);
		}
	}

	public int Read(byte[] Read, int iOffset)
	{
		int i = 0;

		m_ItemTID = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_ItemCount = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_PaymentTID = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_PaymentAmount = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_DefaultOption = new DB_EQUIPMENT_OPTION_DATA[3];
		for (i = 0; i < 3; ++i)
		{
			m_DefaultOption[i].Read(Read, iOffset);
			iOffset += m_DefaultOption[i].Size();
		}

		return iOffset;
	}

	/// <summary>
	/// Always 43 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_ItemTID
		iSize += 4;	// m_ItemCount
		iSize += 4;	// m_PaymentTID
		iSize += 4;	// m_PaymentAmount
		// A fresh instance supplies the width, so Size works even when m_DefaultOption is still
		// null.
		iSize += new DB_EQUIPMENT_OPTION_DATA().Size() * 3;	// m_DefaultOption
		return iSize;
	}
}

public struct DB_SHOP_LIST_DATA
{
	/// <summary>
	/// The shop type is one byte at +0, the refresh count sits at +1 and the refresh time at +5,
	/// and the six goods start at +13.
	/// </summary>
	public byte            m_ShopType;
	public int             m_RefreshCount;
	public Int64           m_RefreshTime;
	public DB_SHOP_ITEM_DATA[] m_ShopItem;

	public int Write(byte[] Write, int iOffset)
	{
		Write[iOffset] = m_ShopType;	iOffset += 1;
		MUtil.Write(Write, m_RefreshCount, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_RefreshTime, iOffset);	iOffset += 8;
		if (m_ShopItem == null)
			m_ShopItem = new DB_SHOP_ITEM_DATA[6];
		// Each good's Write returns the offset after that good, which feeds the next call, so the
		// goods sit back to back.
		for (int i = 0; i < 6; ++i)
			iOffset = m_ShopItem[i].Write(Write, iOffset);
		return iOffset;
	}

	public void Set(DB_SHOP_LIST_DATA pIn)
	{
		m_ShopType = pIn.m_ShopType;
		m_RefreshCount = pIn.m_RefreshCount;
		m_RefreshTime = pIn.m_RefreshTime;
		// This Set always allocates a new array of six before copying, so any goods array held
		// before is left untouched. pIn's array must hold six entries.
		m_ShopItem = new DB_SHOP_ITEM_DATA[6];
		for (int i = 0; i < 6; ++i)
			m_ShopItem[i].Set(pIn.m_ShopItem[i]);
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_ShopType = Read[iOffset];	iOffset += 1;
		m_RefreshCount = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_RefreshTime = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		m_ShopItem = new DB_SHOP_ITEM_DATA[6];
		// Goods are read in order, each starting at the offset the previous one returned.
		for (int i = 0; i < 6; ++i)
			iOffset = m_ShopItem[i].Read(Read, iOffset);
		return iOffset;
	}

	/// <summary>
	/// Always 13 bytes plus six goods.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 1;	// m_ShopType
		iSize += 4;	// m_RefreshCount
		iSize += 8;	// m_RefreshTime
		// A default instance gives the width of every good, since each good has the same fixed
		// layout.
		iSize += new DB_SHOP_ITEM_DATA().Size() * 6;	// m_ShopItem
		return iSize;
	}
}

public struct EVENT_ITEM_DATA
{
	public int             m_EventID;
	/// <summary>
	/// Ten item slots follow the 4-byte id, so slot k starts at 4 + 8 * k and the last slot ends at
	/// byte 84.
	/// </summary>
	public ITEM_BASE_DATA[] m_Item;

	public int Write(byte[] Write, int iOffset)
	{
		int i = 0;

		MUtil.Write(Write, m_EventID, iOffset);	iOffset += 4;
		if (m_Item == null)
			m_Item = new ITEM_BASE_DATA[10];
		for (i = 0; i < 10; ++i)
		{
			m_Item[i].Write(Write, iOffset);
			iOffset += m_Item[i].Size();
		}

		return iOffset;
	}

	public void Set(EVENT_ITEM_DATA pIn)
	{
		int i = 0;

		m_EventID = pIn.m_EventID;
		if (m_Item == null)
			m_Item = new ITEM_BASE_DATA[10];
		for (i = 0; i < 10; ++i)
		{
			// Each slot is copied through ITEM_BASE_DATA.Set; pIn.m_Item must hold ten entries.
			m_Item[i].Set(pIn.m_Item[i]);
		}
	}

	public int Read(byte[] Read, int iOffset)
	{
		int i = 0;

		m_EventID = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_Item = new ITEM_BASE_DATA[10];
		for (i = 0; i < 10; ++i)
		{
			// ITEM_BASE_DATA is a struct and m_Item[i] is an array element, so Read fills the
			// stored element itself rather than a copy.
			m_Item[i].Read(Read, iOffset);
			iOffset += m_Item[i].Size();
		}

		return iOffset;
	}

	/// <summary>
	/// Always 84 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_EventID
		iSize += new ITEM_BASE_DATA().Size() * 10;	// m_Item
		return iSize;
	}
}

public struct BATTLEINFO
{
	public int             m_TID;
	/// <summary>
	/// Level, grade and rare are single bytes at +4, +5 and +6, each 0 to 255. The costume TID
	/// follows at +7 with no padding.
	/// </summary>
	public byte            m_Level;
	public byte            m_Grade;
	public byte            m_Rare;
	public int             m_CostumeTID;
	/// <summary>
	/// HP and SP are 4-byte ints at +11 and +15, so a write at offset 0 returns 19.
	/// </summary>
	public int             m_HP;
	public int             m_SP;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_TID, iOffset);	iOffset += 4;
		Write[iOffset] = m_Level;	iOffset += 1;
		Write[iOffset] = m_Grade;	iOffset += 1;
		Write[iOffset] = m_Rare;	iOffset += 1;
		MUtil.Write(Write, m_CostumeTID, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_HP, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_SP, iOffset);	iOffset += 4;
		return iOffset;
	}

	public void Set(BATTLEINFO pIn)
	{
		m_TID = pIn.m_TID;
		m_Level = pIn.m_Level;
		m_Grade = pIn.m_Grade;
		m_Rare = pIn.m_Rare;
		m_CostumeTID = pIn.m_CostumeTID;
		m_HP = pIn.m_HP;
		m_SP = pIn.m_SP;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_TID = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_Level = Read[iOffset];	iOffset += 1;
		m_Grade = Read[iOffset];	iOffset += 1;
		m_Rare = Read[iOffset];	iOffset += 1;
		m_CostumeTID = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_HP = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_SP = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		return iOffset;
	}

	/// <summary>
	/// Always 19 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_TID
		iSize += 1;	// m_Level
		iSize += 1;	// m_Grade
		iSize += 1;	// m_Rare
		iSize += 4;	// m_CostumeTID
		iSize += 4;	// m_HP
		iSize += 4;	// m_SP
		return iSize;
	}
}

/// <summary>
/// An arena player with a leader and a five-character defence party. A class, since the
/// network manager declares its revenge target as a null reference.
/// </summary>
public class ARENA_USER_DATA
{
	public Int64           m_AccountUID;
	public string          m_NickName;
	public int             m_UserLevel;
	public int             m_ArenaRank;
	public int             m_ArenaScore;
	public int             m_ArenaGrade;
	public Int16           m_WinCount;
	public Int16           m_LoseCount;
	public int             m_ArenaCount;
	public Int64           m_ArenaEnterNextTime;
	public DB_CHARACTER_DATA m_LeaderSlot;
	/// <summary>
	/// The defence array starts with five default entries, but Read replaces it with a new array
	/// anyway.
	/// </summary>
	public DB_CHARACTER_DATA[] m_DefenseSlot = new DB_CHARACTER_DATA[5];

	public int Write(byte[] Write, int iOffset)
	{
		int i = 0;

		MUtil.Write(Write, m_AccountUID, iOffset);	iOffset += 8;
		MUtil.WriteString(Write, m_NickName, iOffset, 64);	iOffset += 64;
		MUtil.Write(Write, m_UserLevel, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_ArenaRank, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_ArenaScore, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_ArenaGrade, iOffset);	iOffset += 4;
		// Win and lose counts are 2-byte shorts, read with ToInt16, so each holds -32768 to 32767.
		MUtil.Write(Write, m_WinCount, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_LoseCount, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_ArenaCount, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_ArenaEnterNextTime, iOffset);	iOffset += 8;
		// The offset the leader slot's Write returns is not used; the offset moves by the leader's
		// Size.
		m_LeaderSlot.Write(Write, iOffset);	iOffset += m_LeaderSlot.Size();
		// ARENA_USER_DATA is a class, so a null array replaced here stays on the one object that
		// every holder of the reference sees.
		if (m_DefenseSlot == null)
			m_DefenseSlot = new DB_CHARACTER_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			m_DefenseSlot[i].Write(Write, iOffset);
			iOffset += m_DefenseSlot[i].Size();
		}

		return iOffset;
	}

	/// <summary>
	/// Copies into this object's own leader slot and defence array. pIn's defence array must have
	/// five entries.
	/// </summary>
	public void Set(ARENA_USER_DATA pIn)
	{
		int i = 0;

		m_AccountUID = pIn.m_AccountUID;
		m_NickName = pIn.m_NickName;
		m_UserLevel = pIn.m_UserLevel;
		m_ArenaRank = pIn.m_ArenaRank;
		m_ArenaScore = pIn.m_ArenaScore;
		m_ArenaGrade = pIn.m_ArenaGrade;
		m_WinCount = pIn.m_WinCount;
		m_LoseCount = pIn.m_LoseCount;
		m_ArenaCount = pIn.m_ArenaCount;
		m_ArenaEnterNextTime = pIn.m_ArenaEnterNextTime;
		m_LeaderSlot.Set(pIn.m_LeaderSlot);
		if (m_DefenseSlot == null)
			m_DefenseSlot = new DB_CHARACTER_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			m_DefenseSlot[i].Set(pIn.m_DefenseSlot[i]);
		}
	}

	public int Read(byte[] Read, int iOffset)
	{
		int i = 0;

		m_AccountUID = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		m_NickName = MUtil.ReadString(Read, iOffset, 64);	iOffset += 64;
		m_UserLevel = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_ArenaRank = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_ArenaScore = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_ArenaGrade = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_WinCount = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_LoseCount = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_ArenaCount = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_ArenaEnterNextTime = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		// Read starts from a fresh leader instance, so no earlier leader data carries over into
		// the result.
		m_LeaderSlot = new DB_CHARACTER_DATA();
		m_LeaderSlot.Read(Read, iOffset);	iOffset += m_LeaderSlot.Size();
		m_DefenseSlot = new DB_CHARACTER_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			m_DefenseSlot[i].Read(Read, iOffset);
			iOffset += m_DefenseSlot[i].Size();
		}

		return iOffset;
	}

	/// <summary>
	/// Always 2324 bytes.
	/// </summary>
	public int Size()
	{
		// The fixed fields add 8 + 64 + 4 * 4 + 2 + 2 + 4 + 8 = 104 bytes. The rest is the leader
		// slot's Size plus five times a default character's Size.
		int iSize = 0;
		iSize += 8;	// m_AccountUID
		iSize += 64;	// m_NickName
		iSize += 4;	// m_UserLevel
		iSize += 4;	// m_ArenaRank
		iSize += 4;	// m_ArenaScore
		iSize += 4;	// m_ArenaGrade
		iSize += 2;	// m_WinCount
		iSize += 2;	// m_LoseCount
		iSize += 4;	// m_ArenaCount
		iSize += 8;	// m_ArenaEnterNextTime
		iSize += m_LeaderSlot.Size();	// m_LeaderSlot
		iSize += new DB_CHARACTER_DATA().Size() * 5;	// m_DefenseSlot
		return iSize;
	}
}

public struct ARENA_RECORD_DATA
{
	public int             m_ArenaIndex;
	public string          m_NickName;
	public int             m_UserLevel;
	public int             m_BattlePower;
	public DB_CHARACTER_DATA m_LeaderSlot;
	/// <summary>
	/// Attack, win and revenge are one byte each, read straight from the buffer without conversion.
	/// </summary>
	public byte            m_Attack;
	public byte            m_Win;
	public byte            m_Revenge;
	public int             m_ModifyRank;
	public Int64           m_BattleTime;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_ArenaIndex, iOffset);	iOffset += 4;
		MUtil.WriteString(Write, m_NickName, iOffset, 64);	iOffset += 64;
		MUtil.Write(Write, m_UserLevel, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_BattlePower, iOffset);	iOffset += 4;
		// The leader slot sits at +76, after the index, the 64-byte name, the level and the battle
		// power.
		m_LeaderSlot.Write(Write, iOffset);	iOffset += m_LeaderSlot.Size();
		Write[iOffset] = m_Attack;	iOffset += 1;
		Write[iOffset] = m_Win;	iOffset += 1;
		Write[iOffset] = m_Revenge;	iOffset += 1;
		MUtil.Write(Write, m_ModifyRank, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_BattleTime, iOffset);	iOffset += 8;
		return iOffset;
	}

	public void Set(ARENA_RECORD_DATA pIn)
	{
		m_ArenaIndex = pIn.m_ArenaIndex;
		m_NickName = pIn.m_NickName;
		m_UserLevel = pIn.m_UserLevel;
		m_BattlePower = pIn.m_BattlePower;
		m_LeaderSlot.Set(pIn.m_LeaderSlot);
		m_Attack = pIn.m_Attack;
		m_Win = pIn.m_Win;
		m_Revenge = pIn.m_Revenge;
		m_ModifyRank = pIn.m_ModifyRank;
		m_BattleTime = pIn.m_BattleTime;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_ArenaIndex = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_NickName = MUtil.ReadString(Read, iOffset, 64);	iOffset += 64;
		m_UserLevel = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_BattlePower = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_LeaderSlot = new DB_CHARACTER_DATA();
		m_LeaderSlot.Read(Read, iOffset);	iOffset += m_LeaderSlot.Size();
		m_Attack = Read[iOffset];	iOffset += 1;
		m_Win = Read[iOffset];	iOffset += 1;
		m_Revenge = Read[iOffset];	iOffset += 1;
		m_ModifyRank = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_BattleTime = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		return iOffset;
	}

	/// <summary>
	/// Always 461 bytes.
	/// </summary>
	public int Size()
	{
		// The fixed fields total 4 + 64 + 4 + 4 + 1 + 1 + 1 + 4 + 8 = 91 bytes, plus the leader
		// slot's Size.
		int iSize = 0;
		iSize += 4;	// m_ArenaIndex
		iSize += 64;	// m_NickName
		iSize += 4;	// m_UserLevel
		iSize += 4;	// m_BattlePower
		iSize += m_LeaderSlot.Size();	// m_LeaderSlot
		iSize += 1;	// m_Attack
		iSize += 1;	// m_Win
		iSize += 1;	// m_Revenge
		iSize += 4;	// m_ModifyRank
		iSize += 8;	// m_BattleTime
		return iSize;
	}
}

/// <summary>
/// The party of one past arena fight, read by ArenaPartyUI.
/// </summary>
public struct ARENA_RECORD_DETAIL
{
	public int             m_ArenaIndex;
	/// <summary>
	/// Five party slots follow the 4-byte index and are read and written in slot order, each moving
	/// the offset by its Size.
	/// </summary>
	public DB_CHARACTER_DATA[] m_PartySlot;

	public int Write(byte[] Write, int iOffset)
	{
		int i = 0;

		MUtil.Write(Write, m_ArenaIndex, iOffset);	iOffset += 4;
		// A null party array becomes five default slots that stay in the field before writing.
		if (m_PartySlot == null)
			m_PartySlot = new DB_CHARACTER_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			m_PartySlot[i].Write(Write, iOffset);
			iOffset += m_PartySlot[i].Size();
		}

		return iOffset;
	}

	public void Set(ARENA_RECORD_DETAIL pIn)
	{
		int i = 0;

		m_ArenaIndex = pIn.m_ArenaIndex;
		if (m_PartySlot == null)
			m_PartySlot = new DB_CHARACTER_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			m_PartySlot[i].Set(pIn.m_PartySlot[i]);
		}
	}

	public int Read(byte[] Read, int iOffset)
	{
		int i = 0;

		m_ArenaIndex = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_PartySlot = new DB_CHARACTER_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			m_PartySlot[i].Read(Read, iOffset);
			iOffset += m_PartySlot[i].Size();
		}

		return iOffset;
	}

	/// <summary>
	/// Always 1854 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_ArenaIndex
		iSize += new DB_CHARACTER_DATA().Size() * 5;	// m_PartySlot
		return iSize;
	}
}

/// <summary>
/// m_CloseTime arrives as seconds remaining.
/// </summary>
public struct RAID_DATA
{
	public int             m_RaidTID;
	public int             m_Level;
	/// <summary>
	/// One byte for the open type sits between the 4-byte level and the 8-byte spawn index, so the
	/// spawn index starts at +9, HP at +17 and the close time at +33.
	/// </summary>
	public byte            m_OpenType;
	public Int64           m_SpawnIndex;
	/// <summary>
	/// HP and its maximum are 64-bit, so values beyond the int range still fit.
	/// </summary>
	public Int64           m_HP;
	public Int64           m_HPMax;
	public Int64           m_CloseTime;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_RaidTID, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_Level, iOffset);	iOffset += 4;
		Write[iOffset] = m_OpenType;	iOffset += 1;
		MUtil.Write(Write, m_SpawnIndex, iOffset);	iOffset += 8;
		MUtil.Write(Write, m_HP, iOffset);	iOffset += 8;
		MUtil.Write(Write, m_HPMax, iOffset);	iOffset += 8;
		MUtil.Write(Write, m_CloseTime, iOffset);	iOffset += 8;
		return iOffset;
	}

	public void Set(RAID_DATA pIn)
	{
		m_RaidTID = pIn.m_RaidTID;
		m_Level = pIn.m_Level;
		m_OpenType = pIn.m_OpenType;
		m_SpawnIndex = pIn.m_SpawnIndex;
		m_HP = pIn.m_HP;
		m_HPMax = pIn.m_HPMax;
		m_CloseTime = pIn.m_CloseTime;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_RaidTID = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_Level = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_OpenType = Read[iOffset];	iOffset += 1;
		m_SpawnIndex = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		m_HP = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		m_HPMax = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		m_CloseTime = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		return iOffset;
	}

	/// <summary>
	/// Always 41 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_RaidTID
		iSize += 4;	// m_Level
		iSize += 1;	// m_OpenType
		iSize += 8;	// m_SpawnIndex
		iSize += 8;	// m_HP
		iSize += 8;	// m_HPMax
		iSize += 8;	// m_CloseTime
		return iSize;
	}
}

public struct RAID_RANKING_DATA
{
	/// <summary>
	/// On the wire the level comes first, then the 64-byte name at +4 and the 8-byte damage at +68.
	/// </summary>
	public int             m_UserLevel;
	public string          m_NickName;
	public Int64           m_Damage;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_UserLevel, iOffset);	iOffset += 4;
		MUtil.WriteString(Write, m_NickName, iOffset, 64);	iOffset += 64;
		MUtil.Write(Write, m_Damage, iOffset);	iOffset += 8;
		return iOffset;
	}

	public void Set(RAID_RANKING_DATA pIn)
	{
		m_UserLevel = pIn.m_UserLevel;
		m_NickName = pIn.m_NickName;
		m_Damage = pIn.m_Damage;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_UserLevel = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_NickName = MUtil.ReadString(Read, iOffset, 64);	iOffset += 64;
		m_Damage = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		return iOffset;
	}

	/// <summary>
	/// Always 76 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_UserLevel
		iSize += 64;	// m_NickName
		iSize += 8;	// m_Damage
		return iSize;
	}
}

public struct RANKRECORD
{
	/// <summary>
	/// Rank, the 64-byte name, level and count take 76 bytes, and the leader slot follows at +76.
	/// </summary>
	public int             m_Rank;
	public string          m_NickName;
	public int             m_Level;
	public int             m_Count;
	public DB_CHARACTER_DATA m_LeaderSlot;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_Rank, iOffset);	iOffset += 4;
		MUtil.WriteString(Write, m_NickName, iOffset, 64);	iOffset += 64;
		MUtil.Write(Write, m_Level, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_Count, iOffset);	iOffset += 4;
		m_LeaderSlot.Write(Write, iOffset);	iOffset += m_LeaderSlot.Size();
		return iOffset;
	}

	public void Set(RANKRECORD pIn)
	{
		m_Rank = pIn.m_Rank;
		m_NickName = pIn.m_NickName;
		m_Level = pIn.m_Level;
		m_Count = pIn.m_Count;
		m_LeaderSlot.Set(pIn.m_LeaderSlot);
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_Rank = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_NickName = MUtil.ReadString(Read, iOffset, 64);	iOffset += 64;
		m_Level = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_Count = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_LeaderSlot = new DB_CHARACTER_DATA();
		// The leader is read into a new instance first, so it never mixes with data read earlier.
		m_LeaderSlot.Read(Read, iOffset);	iOffset += m_LeaderSlot.Size();
		return iOffset;
	}

	/// <summary>
	/// Always 446 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_Rank
		iSize += 64;	// m_NickName
		iSize += 4;	// m_Level
		iSize += 4;	// m_Count
		iSize += m_LeaderSlot.Size();	// m_LeaderSlot
		return iSize;
	}
}

public struct GUILD_SUMMARY
{
	public int             m_GuildUID;
	public Int16           m_GuildRank;
	/// <summary>
	/// Name, greeting and notice are fixed at 100, 200 and 200 bytes, so the greeting starts at
	/// +106 and the notice at +306.
	/// </summary>
	public string          m_GuildName;
	public string          m_GuildGreeting;
	public string          m_GuildNotice;
	public Int16           m_League;
	public Int16           m_GuildLevel;
	public int             m_GuildPoint;
	public int             m_GuildExp;
	public Int16           m_GuildSP;
	public Int16           m_GuildMark;
	/// <summary>
	/// Seven skill bytes, copied one byte at a time. Set needs pIn's array to hold at least seven.
	/// </summary>
	public byte[]          m_GuildSkill;
	public Int16           m_CurrentMemberCount;
	public Int16           m_MaxMemberCount;
	public Int16           m_GuildJoinType;
	public int             m_AttendanceCount;
	public Int64           m_MasterAccountUID;
	public string          m_MasterNickName;
	public int             m_MasterLevel;
	public DB_CHARACTER_DATA m_MasterLeaderSlot;
	public Int64           m_MasterLastConnetTime;

	public int Write(byte[] Write, int iOffset)
	{
		int i = 0;

		MUtil.Write(Write, m_GuildUID, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_GuildRank, iOffset);	iOffset += 2;
		MUtil.WriteString(Write, m_GuildName, iOffset, 100);	iOffset += 100;
		MUtil.WriteString(Write, m_GuildGreeting, iOffset, 200);	iOffset += 200;
		MUtil.WriteString(Write, m_GuildNotice, iOffset, 200);	iOffset += 200;
		MUtil.Write(Write, m_League, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_GuildLevel, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_GuildPoint, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_GuildExp, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_GuildSP, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_GuildMark, iOffset);	iOffset += 2;
		// A null skill array becomes seven zeros that stay in the field.
		if (m_GuildSkill == null)
			m_GuildSkill = new byte[7];
		for (i = 0; i < 7; ++i)
		{
			Write[iOffset] = m_GuildSkill[i];
			iOffset += 1;
		}

		MUtil.Write(Write, m_CurrentMemberCount, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_MaxMemberCount, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_GuildJoinType, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_AttendanceCount, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_MasterAccountUID, iOffset);	iOffset += 8;
		MUtil.WriteString(Write, m_MasterNickName, iOffset, 64);	iOffset += 64;
		MUtil.Write(Write, m_MasterLevel, iOffset);	iOffset += 4;
		// The master's leader slot sits at +615, and the offset after it moves by that slot's
		// Size.
		m_MasterLeaderSlot.Write(Write, iOffset);	iOffset += m_MasterLeaderSlot.Size();
		MUtil.Write(Write, m_MasterLastConnetTime, iOffset);	iOffset += 8;
		return iOffset;
	}

	public void Set(GUILD_SUMMARY pIn)
	{
		int i = 0;

		m_GuildUID = pIn.m_GuildUID;
		m_GuildRank = pIn.m_GuildRank;
		m_GuildName = pIn.m_GuildName;
		m_GuildGreeting = pIn.m_GuildGreeting;
		m_GuildNotice = pIn.m_GuildNotice;
		m_League = pIn.m_League;
		m_GuildLevel = pIn.m_GuildLevel;
		m_GuildPoint = pIn.m_GuildPoint;
		m_GuildExp = pIn.m_GuildExp;
		m_GuildSP = pIn.m_GuildSP;
		m_GuildMark = pIn.m_GuildMark;
		// An existing skill array is reused and overwritten in place; only a null one is
		// allocated.
		if (m_GuildSkill == null)
			m_GuildSkill = new byte[7];
		for (i = 0; i < 7; ++i)
			m_GuildSkill[i] = pIn.m_GuildSkill[i];
		m_CurrentMemberCount = pIn.m_CurrentMemberCount;
		m_MaxMemberCount = pIn.m_MaxMemberCount;
		m_GuildJoinType = pIn.m_GuildJoinType;
		m_AttendanceCount = pIn.m_AttendanceCount;
		m_MasterAccountUID = pIn.m_MasterAccountUID;
		m_MasterNickName = pIn.m_MasterNickName;
		m_MasterLevel = pIn.m_MasterLevel;
		m_MasterLeaderSlot.Set(pIn.m_MasterLeaderSlot);
		m_MasterLastConnetTime = pIn.m_MasterLastConnetTime;
	}

	public int Read(byte[] Read, int iOffset)
	{
		int i = 0;

		m_GuildUID = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_GuildRank = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_GuildName = MUtil.ReadString(Read, iOffset, 100);	iOffset += 100;
		m_GuildGreeting = MUtil.ReadString(Read, iOffset, 200);	iOffset += 200;
		m_GuildNotice = MUtil.ReadString(Read, iOffset, 200);	iOffset += 200;
		m_League = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_GuildLevel = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_GuildPoint = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_GuildExp = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_GuildSP = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_GuildMark = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		// Read always makes a new seven-byte array.
		m_GuildSkill = new byte[7];
		for (i = 0; i < 7; ++i)
		{
			m_GuildSkill[i] = Read[iOffset];
			iOffset += 1;
		}

		m_CurrentMemberCount = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_MaxMemberCount = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_GuildJoinType = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_AttendanceCount = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_MasterAccountUID = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		m_MasterNickName = MUtil.ReadString(Read, iOffset, 64);	iOffset += 64;
		m_MasterLevel = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_MasterLeaderSlot = new DB_CHARACTER_DATA();
		m_MasterLeaderSlot.Read(Read, iOffset);	iOffset += m_MasterLeaderSlot.Size();
		m_MasterLastConnetTime = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		return iOffset;
	}

	/// <summary>
	/// Always 993 bytes.
	/// </summary>
	public int Size()
	{
		// Without the master's leader slot the fields add up to 623 bytes; the slot's Size is
		// added on top.
		int iSize = 0;
		iSize += 4;	// m_GuildUID
		iSize += 2;	// m_GuildRank
		iSize += 100;	// m_GuildName
		iSize += 200;	// m_GuildGreeting
		iSize += 200;	// m_GuildNotice
		iSize += 2;	// m_League
		iSize += 2;	// m_GuildLevel
		iSize += 4;	// m_GuildPoint
		iSize += 4;	// m_GuildExp
		iSize += 2;	// m_GuildSP
		iSize += 2;	// m_GuildMark
		iSize += 1 * 7;	// m_GuildSkill
		iSize += 2;	// m_CurrentMemberCount
		iSize += 2;	// m_MaxMemberCount
		iSize += 2;	// m_GuildJoinType
		iSize += 4;	// m_AttendanceCount
		iSize += 8;	// m_MasterAccountUID
		iSize += 64;	// m_MasterNickName
		iSize += 4;	// m_MasterLevel
		iSize += m_MasterLeaderSlot.Size();	// m_MasterLeaderSlot
		iSize += 8;	// m_MasterLastConnetTime
		return iSize;
	}
}

public struct GUILD_MEMBER
{
	public int             m_GuildUID;
	public string          m_NickName;
	public int             m_Level;
	public Int16           m_MemberType;
	public int             m_DonatePoint;
	public Int64           m_LastLoginTime;
	/// <summary>
	/// Attendance and delegation are single bytes placed before and after the leader slot, so the
	/// delegation byte's position depends on the leader slot's Size.
	/// </summary>
	public byte            m_Attendance;
	public DB_CHARACTER_DATA m_LeaderSlot;
	public byte            m_DelegationState;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_GuildUID, iOffset);	iOffset += 4;
		MUtil.WriteString(Write, m_NickName, iOffset, 64);	iOffset += 64;
		MUtil.Write(Write, m_Level, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_MemberType, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_DonatePoint, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_LastLoginTime, iOffset);	iOffset += 8;
		Write[iOffset] = m_Attendance;	iOffset += 1;
		m_LeaderSlot.Write(Write, iOffset);	iOffset += m_LeaderSlot.Size();
		Write[iOffset] = m_DelegationState;	iOffset += 1;
		return iOffset;
	}

	public void Set(GUILD_MEMBER pIn)
	{
		m_GuildUID = pIn.m_GuildUID;
		m_NickName = pIn.m_NickName;
		m_Level = pIn.m_Level;
		m_MemberType = pIn.m_MemberType;
		m_DonatePoint = pIn.m_DonatePoint;
		m_LastLoginTime = pIn.m_LastLoginTime;
		m_Attendance = pIn.m_Attendance;
		m_LeaderSlot.Set(pIn.m_LeaderSlot);
		m_DelegationState = pIn.m_DelegationState;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_GuildUID = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_NickName = MUtil.ReadString(Read, iOffset, 64);	iOffset += 64;
		m_Level = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_MemberType = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_DonatePoint = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_LastLoginTime = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		m_Attendance = Read[iOffset];	iOffset += 1;
		m_LeaderSlot = new DB_CHARACTER_DATA();
		m_LeaderSlot.Read(Read, iOffset);	iOffset += m_LeaderSlot.Size();
		m_DelegationState = Read[iOffset];	iOffset += 1;
		return iOffset;
	}

	/// <summary>
	/// Always 458 bytes.
	/// </summary>
	public int Size()
	{
		// The fixed fields add 88 bytes, with the leader slot's Size on top.
		int iSize = 0;
		iSize += 4;	// m_GuildUID
		iSize += 64;	// m_NickName
		iSize += 4;	// m_Level
		iSize += 2;	// m_MemberType
		iSize += 4;	// m_DonatePoint
		iSize += 8;	// m_LastLoginTime
		iSize += 1;	// m_Attendance
		iSize += m_LeaderSlot.Size();	// m_LeaderSlot
		iSize += 1;	// m_DelegationState
		return iSize;
	}
}

public struct GUILD_MEMBER_SUMMARY
{
	public int             m_GuildUID;
	public string          m_NickName;
	public int             m_Level;
	public Int16           m_MemberType;
	public int             m_DonatePoint;
	public Int64           m_LastLoginTime;
	public byte            m_Attendance;
	/// <summary>
	/// Same field order as GUILD_MEMBER, but the leader is a DB_CHARACTER_DATA_SUMMARY, so the
	/// record's size differs from GUILD_MEMBER by the gap between the two leader types' Size.
	/// </summary>
	public DB_CHARACTER_DATA_SUMMARY m_LeaderSlot;
	public byte            m_DelegationState;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_GuildUID, iOffset);	iOffset += 4;
		MUtil.WriteString(Write, m_NickName, iOffset, 64);	iOffset += 64;
		MUtil.Write(Write, m_Level, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_MemberType, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_DonatePoint, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_LastLoginTime, iOffset);	iOffset += 8;
		Write[iOffset] = m_Attendance;	iOffset += 1;
		m_LeaderSlot.Write(Write, iOffset);	iOffset += m_LeaderSlot.Size();
		Write[iOffset] = m_DelegationState;	iOffset += 1;
		return iOffset;
	}

	public void Set(GUILD_MEMBER_SUMMARY pIn)
	{
		m_GuildUID = pIn.m_GuildUID;
		m_NickName = pIn.m_NickName;
		m_Level = pIn.m_Level;
		m_MemberType = pIn.m_MemberType;
		m_DonatePoint = pIn.m_DonatePoint;
		m_LastLoginTime = pIn.m_LastLoginTime;
		m_Attendance = pIn.m_Attendance;
		m_LeaderSlot.Set(pIn.m_LeaderSlot);
		m_DelegationState = pIn.m_DelegationState;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_GuildUID = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_NickName = MUtil.ReadString(Read, iOffset, 64);	iOffset += 64;
		m_Level = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_MemberType = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_DonatePoint = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_LastLoginTime = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		m_Attendance = Read[iOffset];	iOffset += 1;
		m_LeaderSlot = new DB_CHARACTER_DATA_SUMMARY();
		m_LeaderSlot.Read(Read, iOffset);	iOffset += m_LeaderSlot.Size();
		m_DelegationState = Read[iOffset];	iOffset += 1;
		return iOffset;
	}

	/// <summary>
	/// Always 385 bytes.
	/// </summary>
	public int Size()
	{
		// The fixed fields add 4 + 64 + 4 + 2 + 4 + 8 + 1 + 1 = 88 bytes, with the summary
		// leader's Size on top.
		int iSize = 0;
		iSize += 4;	// m_GuildUID
		iSize += 64;	// m_NickName
		iSize += 4;	// m_Level
		iSize += 2;	// m_MemberType
		iSize += 4;	// m_DonatePoint
		iSize += 8;	// m_LastLoginTime
		iSize += 1;	// m_Attendance
		iSize += m_LeaderSlot.Size();	// m_LeaderSlot
		iSize += 1;	// m_DelegationState
		return iSize;
	}
}

public struct GUILD_MEMBER_DETAIL
{
	/// <summary>
	/// Same leading fields as GUILD_MEMBER but without the attendance and delegation bytes, so the
	/// leader slot starts at +86.
	/// </summary>
	public int             m_GuildUID;
	public string          m_NickName;
	public int             m_Level;
	public Int16           m_MemberType;
	public int             m_DonatePoint;
	public Int64           m_LastLoginTime;
	public DB_CHARACTER_DATA m_LeaderSlot;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_GuildUID, iOffset);	iOffset += 4;
		MUtil.WriteString(Write, m_NickName, iOffset, 64);	iOffset += 64;
		MUtil.Write(Write, m_Level, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_MemberType, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_DonatePoint, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_LastLoginTime, iOffset);	iOffset += 8;
		m_LeaderSlot.Write(Write, iOffset);	iOffset += m_LeaderSlot.Size();
		return iOffset;
	}

	public void Set(GUILD_MEMBER_DETAIL pIn)
	{
		m_GuildUID = pIn.m_GuildUID;
		m_NickName = pIn.m_NickName;
		m_Level = pIn.m_Level;
		m_MemberType = pIn.m_MemberType;
		m_DonatePoint = pIn.m_DonatePoint;
		m_LastLoginTime = pIn.m_LastLoginTime;
		m_LeaderSlot.Set(pIn.m_LeaderSlot);
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_GuildUID = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_NickName = MUtil.ReadString(Read, iOffset, 64);	iOffset += 64;
		m_Level = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_MemberType = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_DonatePoint = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_LastLoginTime = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		m_LeaderSlot = new DB_CHARACTER_DATA();
		m_LeaderSlot.Read(Read, iOffset);	iOffset += m_LeaderSlot.Size();
		return iOffset;
	}

	/// <summary>
	/// Always 456 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_GuildUID
		iSize += 64;	// m_NickName
		iSize += 4;	// m_Level
		iSize += 2;	// m_MemberType
		iSize += 4;	// m_DonatePoint
		iSize += 8;	// m_LastLoginTime
		iSize += m_LeaderSlot.Size();	// m_LeaderSlot
		return iSize;
	}
}

public struct GUILD_RECORD
{
	/// <summary>
	/// The name comes first, at +0. Today's and total donate points are separate ints at +73 and
	/// +77, and the login time ends the record at +81.
	/// </summary>
	public string          m_NickName;
	public int             m_Level;
	public Int16           m_MemberType;
	public byte            m_Attendance;
	public Int16           m_AttackCount;
	public int             m_TodayDonatePoint;
	public int             m_DonatePoint;
	public Int64           m_LastLoginTime;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.WriteString(Write, m_NickName, iOffset, 64);	iOffset += 64;
		MUtil.Write(Write, m_Level, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_MemberType, iOffset);	iOffset += 2;
		Write[iOffset] = m_Attendance;	iOffset += 1;
		MUtil.Write(Write, m_AttackCount, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_TodayDonatePoint, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_DonatePoint, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_LastLoginTime, iOffset);	iOffset += 8;
		return iOffset;
	}

	public void Set(GUILD_RECORD pIn)
	{
		m_NickName = pIn.m_NickName;
		m_Level = pIn.m_Level;
		m_MemberType = pIn.m_MemberType;
		m_Attendance = pIn.m_Attendance;
		m_AttackCount = pIn.m_AttackCount;
		m_TodayDonatePoint = pIn.m_TodayDonatePoint;
		m_DonatePoint = pIn.m_DonatePoint;
		m_LastLoginTime = pIn.m_LastLoginTime;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_NickName = MUtil.ReadString(Read, iOffset, 64);	iOffset += 64;
		m_Level = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_MemberType = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_Attendance = Read[iOffset];	iOffset += 1;
		m_AttackCount = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_TodayDonatePoint = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_DonatePoint = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_LastLoginTime = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		return iOffset;
	}

	/// <summary>
	/// Always 89 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 64;	// m_NickName
		iSize += 4;	// m_Level
		iSize += 2;	// m_MemberType
		iSize += 1;	// m_Attendance
		iSize += 2;	// m_AttackCount
		iSize += 4;	// m_TodayDonatePoint
		iSize += 4;	// m_DonatePoint
		iSize += 8;	// m_LastLoginTime
		return iSize;
	}
}

public struct GUILDWARGUILD
{
	/// <summary>
	/// Four shorts come before the 100-byte name, which starts at +8. The plain and the total win
	/// and lose counts follow as four shorts, and the war point sits at +116.
	/// </summary>
	public Int16           m_GuildRank;
	public Int16           m_League;
	public Int16           m_RewardSymbolIndex;
	public Int16           m_GuildMark;
	public string          m_GuildName;
	public Int16           m_WinCount;
	public Int16           m_LoseCount;
	public Int16           m_TotalWinCount;
	public Int16           m_TotalLoseCount;
	public int             m_WarPoint;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_GuildRank, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_League, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_RewardSymbolIndex, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_GuildMark, iOffset);	iOffset += 2;
		MUtil.WriteString(Write, m_GuildName, iOffset, 100);	iOffset += 100;
		MUtil.Write(Write, m_WinCount, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_LoseCount, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_TotalWinCount, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_TotalLoseCount, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_WarPoint, iOffset);	iOffset += 4;
		return iOffset;
	}

	public void Set(GUILDWARGUILD pIn)
	{
		m_GuildRank = pIn.m_GuildRank;
		m_League = pIn.m_League;
		m_RewardSymbolIndex = pIn.m_RewardSymbolIndex;
		m_GuildMark = pIn.m_GuildMark;
		m_GuildName = pIn.m_GuildName;
		m_WinCount = pIn.m_WinCount;
		m_LoseCount = pIn.m_LoseCount;
		m_TotalWinCount = pIn.m_TotalWinCount;
		m_TotalLoseCount = pIn.m_TotalLoseCount;
		m_WarPoint = pIn.m_WarPoint;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_GuildRank = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_League = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_RewardSymbolIndex = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_GuildMark = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_GuildName = MUtil.ReadString(Read, iOffset, 100);	iOffset += 100;
		m_WinCount = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_LoseCount = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_TotalWinCount = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_TotalLoseCount = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_WarPoint = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		return iOffset;
	}

	/// <summary>
	/// Always 120 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 2;	// m_GuildRank
		iSize += 2;	// m_League
		iSize += 2;	// m_RewardSymbolIndex
		iSize += 2;	// m_GuildMark
		iSize += 100;	// m_GuildName
		iSize += 2;	// m_WinCount
		iSize += 2;	// m_LoseCount
		iSize += 2;	// m_TotalWinCount
		iSize += 2;	// m_TotalLoseCount
		iSize += 4;	// m_WarPoint
		return iSize;
	}
}

public struct GUILDWARMEBER
{
	/// <summary>
	/// The state byte comes last, at +84, after the two shorts for attack and defence counts.
	/// </summary>
	public Int64           m_AccountUID;
	public string          m_NickName;
	public int             m_Level;
	public int             m_BattlePower;
	public Int16           m_AttackCount;
	public Int16           m_DefenseCount;
	public byte            m_State;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_AccountUID, iOffset);	iOffset += 8;
		MUtil.WriteString(Write, m_NickName, iOffset, 64);	iOffset += 64;
		MUtil.Write(Write, m_Level, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_BattlePower, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_AttackCount, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_DefenseCount, iOffset);	iOffset += 2;
		Write[iOffset] = m_State;	iOffset += 1;
		return iOffset;
	}

	public void Set(GUILDWARMEBER pIn)
	{
		m_AccountUID = pIn.m_AccountUID;
		m_NickName = pIn.m_NickName;
		m_Level = pIn.m_Level;
		m_BattlePower = pIn.m_BattlePower;
		m_AttackCount = pIn.m_AttackCount;
		m_DefenseCount = pIn.m_DefenseCount;
		m_State = pIn.m_State;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_AccountUID = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		m_NickName = MUtil.ReadString(Read, iOffset, 64);	iOffset += 64;
		m_Level = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_BattlePower = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_AttackCount = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_DefenseCount = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_State = Read[iOffset];	iOffset += 1;
		return iOffset;
	}

	/// <summary>
	/// Always 85 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 8;	// m_AccountUID
		iSize += 64;	// m_NickName
		iSize += 4;	// m_Level
		iSize += 4;	// m_BattlePower
		iSize += 2;	// m_AttackCount
		iSize += 2;	// m_DefenseCount
		iSize += 1;	// m_State
		return iSize;
	}
}

public struct GUILDWAR_RANKING_DATA
{
	/// <summary>
	/// m_Win is the single last byte, at +116, right after the war point at +112.
	/// </summary>
	public int             m_Rank;
	public Int16           m_GuildMark;
	public Int16           m_League;
	public string          m_GuildName;
	public Int16           m_TotalWinCount;
	public Int16           m_TotalLoseCount;
	public int             m_WarPoint;
	public byte            m_Win;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_Rank, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_GuildMark, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_League, iOffset);	iOffset += 2;
		MUtil.WriteString(Write, m_GuildName, iOffset, 100);	iOffset += 100;
		MUtil.Write(Write, m_TotalWinCount, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_TotalLoseCount, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_WarPoint, iOffset);	iOffset += 4;
		Write[iOffset] = m_Win;	iOffset += 1;
		return iOffset;
	}

	public void Set(GUILDWAR_RANKING_DATA pIn)
	{
		m_Rank = pIn.m_Rank;
		m_GuildMark = pIn.m_GuildMark;
		m_League = pIn.m_League;
		m_GuildName = pIn.m_GuildName;
		m_TotalWinCount = pIn.m_TotalWinCount;
		m_TotalLoseCount = pIn.m_TotalLoseCount;
		m_WarPoint = pIn.m_WarPoint;
		m_Win = pIn.m_Win;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_Rank = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_GuildMark = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_League = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_GuildName = MUtil.ReadString(Read, iOffset, 100);	iOffset += 100;
		m_TotalWinCount = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_TotalLoseCount = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_WarPoint = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_Win = Read[iOffset];	iOffset += 1;
		return iOffset;
	}

	/// <summary>
	/// Always 117 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_Rank
		iSize += 2;	// m_GuildMark
		iSize += 2;	// m_League
		iSize += 100;	// m_GuildName
		iSize += 2;	// m_TotalWinCount
		iSize += 2;	// m_TotalLoseCount
		iSize += 4;	// m_WarPoint
		iSize += 1;	// m_Win
		return iSize;
	}
}

public struct EXPLORE_MYSHIP
{
	/// <summary>
	/// Four shorts follow the 4-byte ship id, so the finish time starts at +12, the friend UID at
	/// +20 and the reward fields at +28.
	/// </summary>
	public int             m_ShipUID;
	public Int16           m_ShipState;
	public Int16           m_AreaType;
	public Int16           m_HourType;
	public Int16           m_PlaySlotType;
	public Int64           m_VoyageFinishTime;
	public Int64           m_FriendAccountUID;
	public int             m_RewardType;
	public int             m_RewardQuantity;
	public int             m_PlunderQuantity;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_ShipUID, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_ShipState, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_AreaType, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_HourType, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_PlaySlotType, iOffset);	iOffset += 2;
		MUtil.Write(Write, m_VoyageFinishTime, iOffset);	iOffset += 8;
		MUtil.Write(Write, m_FriendAccountUID, iOffset);	iOffset += 8;
		MUtil.Write(Write, m_RewardType, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_RewardQuantity, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_PlunderQuantity, iOffset);	iOffset += 4;
		return iOffset;
	}

	public void Set(EXPLORE_MYSHIP pIn)
	{
		m_ShipUID = pIn.m_ShipUID;
		m_ShipState = pIn.m_ShipState;
		m_AreaType = pIn.m_AreaType;
		m_HourType = pIn.m_HourType;
		m_PlaySlotType = pIn.m_PlaySlotType;
		m_VoyageFinishTime = pIn.m_VoyageFinishTime;
		m_FriendAccountUID = pIn.m_FriendAccountUID;
		m_RewardType = pIn.m_RewardType;
		m_RewardQuantity = pIn.m_RewardQuantity;
		m_PlunderQuantity = pIn.m_PlunderQuantity;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_ShipUID = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_ShipState = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_AreaType = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_HourType = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_PlaySlotType = System.BitConverter.ToInt16(Read, iOffset);	iOffset += 2;
		m_VoyageFinishTime = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		m_FriendAccountUID = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		m_RewardType = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_RewardQuantity = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_PlunderQuantity = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		return iOffset;
	}

	/// <summary>
	/// Always 40 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_ShipUID
		iSize += 2;	// m_ShipState
		iSize += 2;	// m_AreaType
		iSize += 2;	// m_HourType
		iSize += 2;	// m_PlaySlotType
		iSize += 8;	// m_VoyageFinishTime
		iSize += 8;	// m_FriendAccountUID
		iSize += 4;	// m_RewardType
		iSize += 4;	// m_RewardQuantity
		iSize += 4;	// m_PlunderQuantity
		return iSize;
	}
}

public struct EXPLORE_BATTLERECORD
{
	/// <summary>
	/// The one-byte win flag at +72 puts the plunder amount at +73 and the battle time at +77.
	/// </summary>
	public int             m_RecordIndex;
	public string          m_NickName;
	public int             m_UserLevel;
	public byte            m_Win;
	public int             m_PlunderQuantity;
	public Int64           m_BattleTime;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_RecordIndex, iOffset);	iOffset += 4;
		MUtil.WriteString(Write, m_NickName, iOffset, 64);	iOffset += 64;
		MUtil.Write(Write, m_UserLevel, iOffset);	iOffset += 4;
		Write[iOffset] = m_Win;	iOffset += 1;
		MUtil.Write(Write, m_PlunderQuantity, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_BattleTime, iOffset);	iOffset += 8;
		return iOffset;
	}

	public void Set(EXPLORE_BATTLERECORD pIn)
	{
		m_RecordIndex = pIn.m_RecordIndex;
		m_NickName = pIn.m_NickName;
		m_UserLevel = pIn.m_UserLevel;
		m_Win = pIn.m_Win;
		m_PlunderQuantity = pIn.m_PlunderQuantity;
		m_BattleTime = pIn.m_BattleTime;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_RecordIndex = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_NickName = MUtil.ReadString(Read, iOffset, 64);	iOffset += 64;
		m_UserLevel = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_Win = Read[iOffset];	iOffset += 1;
		m_PlunderQuantity = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_BattleTime = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		return iOffset;
	}

	/// <summary>
	/// Always 85 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_RecordIndex
		iSize += 64;	// m_NickName
		iSize += 4;	// m_UserLevel
		iSize += 1;	// m_Win
		iSize += 4;	// m_PlunderQuantity
		iSize += 8;	// m_BattleTime
		return iSize;
	}
}

/// <summary>
/// The defence party and the friend slot of one explore battle.
/// </summary>
public struct EXPLORE_BATTLERECORD_DETAIL
{
	/// <summary>
	/// No fixed fields: five defence slots sit back to back, then the friend slot, each moving the
	/// offset by its Size.
	/// </summary>
	public DB_CHARACTER_DATA[] m_DefenseSlot;
	public DB_CHARACTER_DATA m_FriendSlot;

	public int Write(byte[] Write, int iOffset)
	{
		int i = 0;

		if (m_DefenseSlot == null)
			m_DefenseSlot = new DB_CHARACTER_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			m_DefenseSlot[i].Write(Write, iOffset);
			iOffset += m_DefenseSlot[i].Size();
		}

		m_FriendSlot.Write(Write, iOffset);	iOffset += m_FriendSlot.Size();
		return iOffset;
	}

	public void Set(EXPLORE_BATTLERECORD_DETAIL pIn)
	{
		int i = 0;

		// pIn's defence array must hold five entries; the friend slot is copied through its own
		// Set.
		if (m_DefenseSlot == null)
			m_DefenseSlot = new DB_CHARACTER_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			m_DefenseSlot[i].Set(pIn.m_DefenseSlot[i]);
		}
		m_FriendSlot.Set(pIn.m_FriendSlot);
	}

	public int Read(byte[] Read, int iOffset)
	{
		int i = 0;

		m_DefenseSlot = new DB_CHARACTER_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			m_DefenseSlot[i].Read(Read, iOffset);
			iOffset += m_DefenseSlot[i].Size();
		}

		m_FriendSlot = new DB_CHARACTER_DATA();
		m_FriendSlot.Read(Read, iOffset);	iOffset += m_FriendSlot.Size();
		return iOffset;
	}

	/// <summary>
	/// Always 2220 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += new DB_CHARACTER_DATA().Size() * 5;	// m_DefenseSlot
		// The friend slot's width comes from this instance, and the defence slots' width from a
		// default instance.
		iSize += m_FriendSlot.Size();	// m_FriendSlot
		return iSize;
	}
}

public struct WORLD_ARENA_BAN_DATA
{
	/// <summary>
	/// Two ints and then the state byte at +8.
	/// </summary>
	public int             m_CharacterTID;
	public int             m_Count;
	public byte            m_State;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_CharacterTID, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_Count, iOffset);	iOffset += 4;
		Write[iOffset] = m_State;	iOffset += 1;
		return iOffset;
	}

	public void Set(WORLD_ARENA_BAN_DATA pIn)
	{
		m_CharacterTID = pIn.m_CharacterTID;
		m_Count = pIn.m_Count;
		m_State = pIn.m_State;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_CharacterTID = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_Count = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_State = Read[iOffset];	iOffset += 1;
		return iOffset;
	}

	/// <summary>
	/// Always 9 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_CharacterTID
		iSize += 4;	// m_Count
		iSize += 1;	// m_State
		return iSize;
	}
}

public struct WORLD_ARENA_GRADE_DATA
{
	public int             m_Grade;
	/// <summary>
	/// The minimum and maximum scores are carried as given; nothing here orders or checks them.
	/// </summary>
	public int             m_MinScore;
	public int             m_MaxScore;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_Grade, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_MinScore, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_MaxScore, iOffset);	iOffset += 4;
		return iOffset;
	}

	public void Set(WORLD_ARENA_GRADE_DATA pIn)
	{
		m_Grade = pIn.m_Grade;
		m_MinScore = pIn.m_MinScore;
		m_MaxScore = pIn.m_MaxScore;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_Grade = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_MinScore = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_MaxScore = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		return iOffset;
	}

	/// <summary>
	/// Always 12 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_Grade
		iSize += 4;	// m_MinScore
		iSize += 4;	// m_MaxScore
		return iSize;
	}
}

public struct MINIGAME_DATA
{
	/// <summary>
	/// Four ints in declared order; m_Reward starts 12 bytes in.
	/// </summary>
	public int             m_UserPos;
	public int             m_EnemyPos;
	public int             m_FinishCount;
	public int             m_Reward;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_UserPos, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_EnemyPos, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_FinishCount, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_Reward, iOffset);	iOffset += 4;
		return iOffset;
	}

	public void Set(MINIGAME_DATA pIn)
	{
		m_UserPos = pIn.m_UserPos;
		m_EnemyPos = pIn.m_EnemyPos;
		m_FinishCount = pIn.m_FinishCount;
		m_Reward = pIn.m_Reward;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_UserPos = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_EnemyPos = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_FinishCount = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_Reward = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		return iOffset;
	}

	/// <summary>
	/// Always 16 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_UserPos
		iSize += 4;	// m_EnemyPos
		iSize += 4;	// m_FinishCount
		iSize += 4;	// m_Reward
		return iSize;
	}
}

public struct MINIGAME_ACTION_DATA
{
	/// <summary>
	/// m_ActionType and m_bCatch are single bytes, so the dice value starts at +1, the move
	/// position at +6, the target at +10 and the five item slots at +14.
	/// </summary>
	public byte            m_ActionType;
	public int             m_DiceValue;
	/// <summary>
	/// A byte, not a bool, so any value from 0 to 255 is kept as it arrives.
	/// </summary>
	public byte            m_bCatch;
	public int             m_MovePos;
	public int             m_TargetPos;
	public ITEM_BASE_DATA[] m_Item;

	public int Write(byte[] Write, int iOffset)
	{
		int i = 0;

		Write[iOffset] = m_ActionType;	iOffset += 1;
		MUtil.Write(Write, m_DiceValue, iOffset);	iOffset += 4;
		Write[iOffset] = m_bCatch;	iOffset += 1;
		MUtil.Write(Write, m_MovePos, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_TargetPos, iOffset);	iOffset += 4;
		// A null item array becomes five empty slots that stay in the field.
		if (m_Item == null)
			m_Item = new ITEM_BASE_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			m_Item[i].Write(Write, iOffset);
			iOffset += m_Item[i].Size();
		}

		return iOffset;
	}

	public void Set(MINIGAME_ACTION_DATA pIn)
	{
		int i = 0;

		m_ActionType = pIn.m_ActionType;
		m_DiceValue = pIn.m_DiceValue;
		m_bCatch = pIn.m_bCatch;
		m_MovePos = pIn.m_MovePos;
		m_TargetPos = pIn.m_TargetPos;
		if (m_Item == null)
			m_Item = new ITEM_BASE_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			m_Item[i].Set(pIn.m_Item[i]);
		}
	}

	public int Read(byte[] Read, int iOffset)
	{
		int i = 0;

		m_ActionType = Read[iOffset];	iOffset += 1;
		m_DiceValue = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_bCatch = Read[iOffset];	iOffset += 1;
		m_MovePos = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_TargetPos = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_Item = new ITEM_BASE_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			// Each ITEM_BASE_DATA array element is filled in place, and the offset moves by 8 per
			// slot.
			m_Item[i].Read(Read, iOffset);
			iOffset += m_Item[i].Size();
		}

		return iOffset;
	}

	/// <summary>
	/// Always 54 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 1;	// m_ActionType
		iSize += 4;	// m_DiceValue
		iSize += 1;	// m_bCatch
		iSize += 4;	// m_MovePos
		iSize += 4;	// m_TargetPos
		iSize += new ITEM_BASE_DATA().Size() * 5;	// m_Item
		return iSize;
	}
}

/// <summary>
/// Index and progress of the running special mission.
/// </summary>
public struct SPECIAL_MISSION_DATA
{
	/// <summary>
	/// Two ints, index first; a write at offset 0 returns 8.
	/// </summary>
	public int             m_Idx;
	public int             m_Value;

	public int Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_Idx, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_Value, iOffset);	iOffset += 4;
		return iOffset;
	}

	public void Set(SPECIAL_MISSION_DATA pIn)
	{
		m_Idx = pIn.m_Idx;
		m_Value = pIn.m_Value;
	}

	public int Read(byte[] Read, int iOffset)
	{
		m_Idx = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_Value = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		return iOffset;
	}

	/// <summary>
	/// Always 8 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_Idx
		iSize += 4;	// m_Value
		return iSize;
	}
}

/// <summary>
/// One LINE friend as the friend list shows it (not sent on the wire).
/// </summary>
public class LINEFRIEND
{
	/// <summary>
	/// Unlike the records above, it has no Read, Write, Set or Size members.
	/// </summary>
	public string			m_sMID;
	public string			m_sDisplayName;
	public bool				m_bGame;
	public bool				m_bInvite;
	public bool				m_bGift;
	public Texture			m_pTexture;
}

/// <summary>
/// The part of a normal mail that the "before" list keeps: its unique id.
/// </summary>
public struct ST_NORMAL_MAIL
{
	public long				m_UID;

	/// <summary>
	/// Keeps only the UID, so a MAIL_BOX_DATA can be assigned where an ST_NORMAL_MAIL is expected
	/// without a cast. The sender, message, items and times are dropped.
	/// </summary>
	public static implicit operator ST_NORMAL_MAIL( MAIL_BOX_DATA pIn )
	{
		ST_NORMAL_MAIL pMail = new ST_NORMAL_MAIL();
		pMail.m_UID = pIn.m_UID;
		return pMail;
	}
}
