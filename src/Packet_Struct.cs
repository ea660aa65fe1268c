/*
 * Defines fixed-layout binary messages, each a JPPacket subclass that adds its own fields after
 * whatever the base class writes. Every class pairs a Write that lays fields out in a set order, a
 * Read that walks the same order, a Size that sums the same widths, and a Set that copies another
 * instance's fields into this one. Array fields always go over the wire at their full declared
 * length of 10, 50 or 99 entries. The count fields beside them travel as ordinary values and never
 * shorten the loops. Offsets advance by fixed widths, so Write, Read and Size must agree field for
 * field, or every later field lands at the wrong position.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Body layout: an 8-byte UID, two 4-byte ints, then 50 item slots. That makes the body 16 bytes
/// plus 50 times the item size.
/// </summary>
public class JPPacketPostReceiveAck : JPPacket
{
	public const short g_Type = 0x4dc7;
	
	public long m_PostUID;	// int64
	
	public int m_MoneyLog;	// int32
	
	public int m_Count;	// int32
	
	/// <summary>
	/// Allocated at 50 slots. Write and Read handle all 50 whatever m_Count holds, so the count
	/// alone does not say how many slots carry data.
	/// </summary>
	public ITEM_BASE_DATA[] m_Data = new ITEM_BASE_DATA[50];	// ITEM_BASE_DATA
	
	public JPPacketPostReceiveAck()
	{
	}
	
	/// <summary>
	/// Writes the base part first and then each field in the order Read expects. It returns the
	/// offset just past the last item. The buffer needs room from iOffset onward, and nothing here
	/// checks its length.
	/// </summary>
	public override int Write(byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);
		MUtil.Write(Write, m_PostUID, iOffset);
		iOffset += 8; //int64
		
		MUtil.Write(Write, m_MoneyLog, iOffset);
		iOffset += 4; //int32
		
		MUtil.Write(Write, m_Count, iOffset);
		iOffset += 4; //int32
		
		// A null array is replaced by a fresh 50-slot array before the loop, so the full block is
		// still emitted. This changes the object's state as a side effect of writing.
		if (m_Data == null) {
			this.m_Data = new ITEM_BASE_DATA[50];
		}
		
		for (i = 0; i < 50; i = i + 1) {
			// The element's own return value is discarded. The offset moves by the element's
			// Size(), so each slot takes exactly its reported width.
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}
		
		return iOffset;
	}
	
	/// <summary>
	/// Copies the scalars, then copies each item into this instance's own array instead of taking
	/// over pIn's array reference. pIn.m_Data must hold at least 50 entries, or the indexing below
	/// throws.
	/// </summary>
	public void Set(JPPacketPostReceiveAck pIn)
	{
		int i = 0;
		base.Set(pIn);
		this.m_PostUID = pIn.m_PostUID;
		this.m_MoneyLog = pIn.m_MoneyLog;
		this.m_Count = pIn.m_Count;
		if (m_Data == null) {
			this.m_Data = new ITEM_BASE_DATA[50];
		}
		
		for (i = 0; i < 50; i = i + 1) {
			m_Data[i].Set(pIn.m_Data[i]);
		}

	}

	
	/// <summary>
	/// Mirrors Write: 8-byte UID, two 4-byte ints, then 50 items. BitConverter decodes in the
	/// host's byte order. The returned offset points just past the last item.
	/// </summary>
	public override int Read(byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);
		m_PostUID = BitConverter.ToInt64(Read, iOffset);
		iOffset += 8;
		
		this.m_MoneyLog = BitConverter.ToInt32(Read, iOffset);
		iOffset += sizeof(int);
		
		this.m_Count = BitConverter.ToInt32(Read, iOffset);
		iOffset += sizeof(int);
		
		if (m_Data == null) {
			this.m_Data = new ITEM_BASE_DATA[50];
		}
		
		// The loop reads all 50 slots regardless of m_Count, so the buffer must contain the whole
		// fixed block.
		for (i = 0; i < 50; i = i + 1) {
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}
		
		return iOffset;
	}
	
	/// <summary>
	/// Example: with an item size of s, the body is 8 + 4 + 4 + 50*s = 16 + 50s bytes on top of
	/// base.Size(). Multiplying the first element's size by 50 matches Write only while every
	/// element reports that same size.
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += 8; //int64
		iSize += sizeof(int);
		iSize += sizeof(int);
		// Size can allocate the array too, so even measuring a packet can change its state.
		if (m_Data == null) {
			this.m_Data = new ITEM_BASE_DATA[50];
		}
		
		iSize += m_Data[0].Size() * 50;
		return iSize;
	}
}

/// <summary>
/// Reply with a 2-byte count followed by exactly 10 DB_SHOP_POST_DATA slots. All 10 are sent even
/// when m_DataCount is lower.
/// </summary>
public class JPPacketShopPostListAck : JPPacket
{
	public const short g_Type = 0x4dd1;
	
	public short m_DataCount;	// int16
	
	public DB_SHOP_POST_DATA[] m_Data = new DB_SHOP_POST_DATA[10];	// DB_SHOP_POST_DATA
	
	public JPPacketShopPostListAck()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);
		// m_DataCount is a short, so it takes 2 bytes here and sizeof(short) in Read and Size.
		MUtil.Write(Write, m_DataCount, iOffset);
		iOffset += 2; //int16
		
		if (m_Data == null) {
			this.m_Data = new DB_SHOP_POST_DATA[10];
		}
		
		for (i = 0; i < 10; i = i + 1) {
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}
		
		return iOffset;
	}
	
	/// <summary>
	/// Copies element by element into this instance's array. pIn.m_Data needs at least 10 entries.
	/// </summary>
	public void Set(JPPacketShopPostListAck pIn)
	{
		int i = 0;
		base.Set(pIn);
		this.m_DataCount = pIn.m_DataCount;
		if (m_Data == null) {
			this.m_Data = new DB_SHOP_POST_DATA[10];
		}
		
		for (i = 0; i < 10; i = i + 1) {
			m_Data[i].Set(pIn.m_Data[i]);
		}

	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);
		this.m_DataCount = BitConverter.ToInt16(Read, iOffset);
		iOffset += sizeof(short);
		
		if (m_Data == null) {
			this.m_Data = new DB_SHOP_POST_DATA[10];
		}
		
		// Reads all 10 slots, advancing by each slot's reported size.
		for (i = 0; i < 10; i = i + 1) {
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}
		
		return iOffset;
	}
	
	/// <summary>
	/// Example: if each entry reports 40 bytes, the body is 2 + 40*10 = 402 bytes beyond
	/// base.Size().
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += sizeof(short);
		if (m_Data == null) {
			this.m_Data = new DB_SHOP_POST_DATA[10];
		}
		
		iSize += m_Data[0].Size() * 10;
		return iSize;
	}
}

/// <summary>
/// Request whose body is only the 8-byte post UID. Its type code is one below that of
/// JPPacketShopPostReceiveAck.
/// </summary>
public class JPPacketShopPostReceiveReq : JPPacket
{
	public const short g_Type = 0x4dda;
	
	public long m_PostUID;	// int64
	
	public JPPacketShopPostReceiveReq()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		MUtil.Write(Write, m_PostUID, iOffset);
		iOffset += 8; //int64
		
		return iOffset;
	}
	
	public void Set(JPPacketShopPostReceiveReq pIn)
	{
		base.Set(pIn);
		this.m_PostUID = pIn.m_PostUID;
	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		m_PostUID = BitConverter.ToInt64(Read, iOffset);
		iOffset += 8;
		
		return iOffset;
	}
	
	/// <summary>
	/// Always base.Size() + 8, because the body has no variable parts.
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += 8; //int64
		return iSize;
	}
}

/// <summary>
/// Byte-for-byte the same body layout as JPPacketPostReceiveAck: 8-byte UID, two 4-byte ints, 50
/// items. Only the type code differs.
/// </summary>
public class JPPacketShopPostReceiveAck : JPPacket
{
	public const short g_Type = 0x4ddb;
	
	public long m_PostUID;	// int64
	
	public int m_MoneyLog;	// int32
	
	public int m_Count;	// int32
	
	public ITEM_BASE_DATA[] m_Data = new ITEM_BASE_DATA[50];	// ITEM_BASE_DATA
	
	public JPPacketShopPostReceiveAck()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);
		MUtil.Write(Write, m_PostUID, iOffset);
		iOffset += 8; //int64
		
		MUtil.Write(Write, m_MoneyLog, iOffset);
		iOffset += 4; //int32
		
		MUtil.Write(Write, m_Count, iOffset);
		iOffset += 4; //int32
		
		// Same null rebuild as the other item arrays, so the 50-slot block is always written.
		if (m_Data == null) {
			this.m_Data = new ITEM_BASE_DATA[50];
		}
		
		for (i = 0; i < 50; i = i + 1) {
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}
		
		return iOffset;
	}
	
	public void Set(JPPacketShopPostReceiveAck pIn)
	{
		int i = 0;
		base.Set(pIn);
		this.m_PostUID = pIn.m_PostUID;
		this.m_MoneyLog = pIn.m_MoneyLog;
		this.m_Count = pIn.m_Count;
		if (m_Data == null) {
			this.m_Data = new ITEM_BASE_DATA[50];
		}
		
		for (i = 0; i < 50; i = i + 1) {
			m_Data[i].Set(pIn.m_Data[i]);
		}

	}

	
	/// <summary>
	/// Read order must stay UID, money log, count, then items to line up with Write.
	/// </summary>
	public override int Read(byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);
		m_PostUID = BitConverter.ToInt64(Read, iOffset);
		iOffset += 8;
		
		this.m_MoneyLog = BitConverter.ToInt32(Read, iOffset);
		iOffset += sizeof(int);
		
		this.m_Count = BitConverter.ToInt32(Read, iOffset);
		iOffset += sizeof(int);
		
		if (m_Data == null) {
			this.m_Data = new ITEM_BASE_DATA[50];
		}
		
		// Consumes all 50 slots whatever m_Count says.
		for (i = 0; i < 50; i = i + 1) {
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}
		
		return iOffset;
	}
	
	/// <summary>
	/// Example: the body is 16 + 50s, where s is the size reported by m_Data[0].
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += 8; //int64
		iSize += sizeof(int);
		iSize += sizeof(int);
		if (m_Data == null) {
			this.m_Data = new ITEM_BASE_DATA[50];
		}
		
		iSize += m_Data[0].Size() * 50;
		return iSize;
	}
}

/// <summary>
/// Request body: a 4-byte TID, one raw byte, then a 4-byte play count, with no padding between
/// them, for 9 bytes in total.
/// </summary>
public class JPPacketMineImmediatelyReq : JPPacket
{
	public const short g_Type = 0x470e;
	
	public int m_MineTID;	// int32
	
	public byte m_UseCashPoint;	// char
	
	public int m_PlayCount;	// int32
	
	public JPPacketMineImmediatelyReq()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		MUtil.Write(Write, m_MineTID, iOffset);
		iOffset += 4; //int32
		
		// The byte is stored straight into the buffer without MUtil, so the following int starts 5
		// bytes into the body rather than on a 4-byte boundary.
		Write[iOffset] = m_UseCashPoint;
		iOffset += sizeof(byte);
		
		MUtil.Write(Write, m_PlayCount, iOffset);
		iOffset += 4; //int32
		
		return iOffset;
	}
	
	public void Set(JPPacketMineImmediatelyReq pIn)
	{
		base.Set(pIn);
		this.m_MineTID = pIn.m_MineTID;
		this.m_UseCashPoint = pIn.m_UseCashPoint;
		this.m_PlayCount = pIn.m_PlayCount;
	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		m_MineTID = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;
		
		// Read back as a single raw byte, matching the one byte Write stored.
		this.m_UseCashPoint = Read[iOffset];
		iOffset += sizeof(byte);
		
		this.m_PlayCount = BitConverter.ToInt32(Read, iOffset);
		iOffset += sizeof(int);
		
		return iOffset;
	}
	
	/// <summary>
	/// 4 + 1 + 4 = 9 bytes beyond base.Size(), matching the offsets advanced in Write and Read.
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4; //int32
		iSize += sizeof(byte);
		iSize += sizeof(int);
		return iSize;
	}
}

/// <summary>
/// Reply with a score byte and two 50-slot item blocks, each preceded by its own 4-byte count.
/// Neither count changes how many slots are processed.
/// </summary>
public class JPPacketMineImmediatelyAck : JPPacket
{
	public const short g_Type = 0x470f;
	
	public byte m_Score;	// char
	
	public int m_RandomRewardCount;	// int32
	public ITEM_BASE_DATA[] m_RandomReward = new ITEM_BASE_DATA[50];	// ITEM_BASE_DATA
	
	public int m_FixedRewardCount;	// int32
	public ITEM_BASE_DATA[] m_FixedReward = new ITEM_BASE_DATA[50];	// ITEM_BASE_DATA
	
	public JPPacketMineImmediatelyAck()
	{
	}
	
	/// <summary>
	/// Wire order: score byte, random count, 50 random items, fixed count, 50 fixed items. The
	/// fixed count's position depends on the item size, because it follows the whole random block.
	/// </summary>
	public override int Write(byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);
		Write[iOffset] = m_Score;
		iOffset += sizeof(byte);
		
		MUtil.Write(Write, m_RandomRewardCount, iOffset);
		iOffset += 4; //int32
		
		if (m_RandomReward == null) {
			this.m_RandomReward = new ITEM_BASE_DATA[50];
		}
		
		for (i = 0; i < 50; i = i + 1) {
			m_RandomReward[i].Write(Write, iOffset);
			iOffset += m_RandomReward[i].Size();
		}
		
		// This count lands at 1 + 4 + 50s bytes into the body, where s is the item size.
		MUtil.Write(Write, m_FixedRewardCount, iOffset);
		iOffset += 4; //int32
		
		if (m_FixedReward == null) {
			this.m_FixedReward = new ITEM_BASE_DATA[50];
		}
		
		for (i = 0; i < 50; i = i + 1) {
			m_FixedReward[i].Write(Write, iOffset);
			iOffset += m_FixedReward[i].Size();
		}
		
		return iOffset;
	}
	
	/// <summary>
	/// Copies the scalars and both item blocks slot by slot. pIn needs both arrays non-null with at
	/// least 50 entries each.
	/// </summary>
	public void Set(JPPacketMineImmediatelyAck pIn)
	{
		int i = 0;
		base.Set(pIn);
		this.m_Score = pIn.m_Score;
		this.m_RandomRewardCount = pIn.m_RandomRewardCount;
		if (m_RandomReward == null) {
			this.m_RandomReward = new ITEM_BASE_DATA[50];
		}
		
		for (i = 0; i < 50; i = i + 1) {
			m_RandomReward[i].Set(pIn.m_RandomReward[i]);
		}
		this.m_FixedRewardCount = pIn.m_FixedRewardCount;
		if (m_FixedReward == null) {
			this.m_FixedReward = new ITEM_BASE_DATA[50];
		}
		
		for (i = 0; i < 50; i = i + 1) {
			m_FixedReward[i].Set(pIn.m_FixedReward[i]);
		}

	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);
		this.m_Score = Read[iOffset];
		iOffset += sizeof(byte);
		
		this.m_RandomRewardCount = BitConverter.ToInt32(Read, iOffset);
		iOffset += sizeof(int);
		
		if (m_RandomReward == null) {
			this.m_RandomReward = new ITEM_BASE_DATA[50];
		}
		
		for (i = 0; i < 50; i = i + 1) {
			m_RandomReward[i].Read(Read, iOffset);
			iOffset += m_RandomReward[i].Size();
		}
		
		// This offset is correct only if each of the 50 random items above consumed exactly its
		// Size().
		this.m_FixedRewardCount = BitConverter.ToInt32(Read, iOffset);
		iOffset += sizeof(int);
		
		if (m_FixedReward == null) {
			this.m_FixedReward = new ITEM_BASE_DATA[50];
		}
		
		for (i = 0; i < 50; i = i + 1) {
			m_FixedReward[i].Read(Read, iOffset);
			iOffset += m_FixedReward[i].Size();
		}
		
		return iOffset;
	}
	
	/// <summary>
	/// Example: with item size s, the body is 1 + 4 + 50s + 4 + 50s = 9 + 100s bytes beyond
	/// base.Size().
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += sizeof(byte);
		iSize += sizeof(int);
		if (m_RandomReward == null) {
			this.m_RandomReward = new ITEM_BASE_DATA[50];
		}
		
		iSize += m_RandomReward[0].Size() * 50;
		iSize += sizeof(int);
		if (m_FixedReward == null) {
			this.m_FixedReward = new ITEM_BASE_DATA[50];
		}
		
		iSize += m_FixedReward[0].Size() * 50;
		return iSize;
	}
}

/// <summary>
/// Reply with a 2-byte count followed by 99 DB_LIMITPACKAGE_DATA slots. All 99 are sent every time.
/// </summary>
public class JPPacketLimitPackageDataAck : JPPacket
{
	public const short g_Type = 0x4845;
	
	public short m_DataCount;	// int16
	
	public DB_LIMITPACKAGE_DATA[] m_Data = new DB_LIMITPACKAGE_DATA[99];	// DB_LIMITPACKAGE_DATA
	
	public JPPacketLimitPackageDataAck()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);
		MUtil.Write(Write, m_DataCount, iOffset);
		iOffset += 2; //int16
		
		if (m_Data == null) {
			this.m_Data = new DB_LIMITPACKAGE_DATA[99];
		}
		
		// Loops to 99 independently of m_DataCount.
		for (i = 0; i < 99; i = i + 1) {
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}
		
		return iOffset;
	}
	
	public void Set(JPPacketLimitPackageDataAck pIn)
	{
		int i = 0;
		base.Set(pIn);
		this.m_DataCount = pIn.m_DataCount;
		if (m_Data == null) {
			this.m_Data = new DB_LIMITPACKAGE_DATA[99];
		}
		
		for (i = 0; i < 99; i = i + 1) {
			m_Data[i].Set(pIn.m_Data[i]);
		}

	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);
		this.m_DataCount = BitConverter.ToInt16(Read, iOffset);
		iOffset += sizeof(short);
		
		if (m_Data == null) {
			this.m_Data = new DB_LIMITPACKAGE_DATA[99];
		}
		
		// The buffer must hold all 99 entries, not just m_DataCount of them.
		for (i = 0; i < 99; i = i + 1) {
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}
		
		return iOffset;
	}
	
	/// <summary>
	/// Example: if each entry reports 20 bytes, the body is 2 + 20*99 = 1982 bytes beyond
	/// base.Size().
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += sizeof(short);
		if (m_Data == null) {
			this.m_Data = new DB_LIMITPACKAGE_DATA[99];
		}
		
		iSize += m_Data[0].Size() * 99;
		return iSize;
	}
}

/// <summary>
/// Same shape as JPPacketLimitPackageDataAck, but with DB_DAILYPACKAGE_DATA entries and its own
/// type code.
/// </summary>
public class JPPacketDailyPackageDataAck : JPPacket
{
	public const short g_Type = 0x4846;
	
	public short m_DataCount;	// int16
	
	public DB_DAILYPACKAGE_DATA[] m_Data = new DB_DAILYPACKAGE_DATA[99];	// DB_DAILYPACKAGE_DATA
	
	public JPPacketDailyPackageDataAck()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);
		MUtil.Write(Write, m_DataCount, iOffset);
		iOffset += 2; //int16
		
		if (m_Data == null) {
			this.m_Data = new DB_DAILYPACKAGE_DATA[99];
		}
		
		for (i = 0; i < 99; i = i + 1) {
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}
		
		return iOffset;
	}
	
	public void Set(JPPacketDailyPackageDataAck pIn)
	{
		int i = 0;
		base.Set(pIn);
		this.m_DataCount = pIn.m_DataCount;
		if (m_Data == null) {
			this.m_Data = new DB_DAILYPACKAGE_DATA[99];
		}
		
		for (i = 0; i < 99; i = i + 1) {
			m_Data[i].Set(pIn.m_Data[i]);
		}

	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);
		this.m_DataCount = BitConverter.ToInt16(Read, iOffset);
		iOffset += sizeof(short);
		
		if (m_Data == null) {
			this.m_Data = new DB_DAILYPACKAGE_DATA[99];
		}
		
		// Reads all 99 slots, advancing by each slot's reported size.
		for (i = 0; i < 99; i = i + 1) {
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}
		
		return iOffset;
	}
	
	/// <summary>
	/// The body is 2 bytes plus 99 times the first entry's size.
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += sizeof(short);
		if (m_Data == null) {
			this.m_Data = new DB_DAILYPACKAGE_DATA[99];
		}
		
		iSize += m_Data[0].Size() * 99;
		return iSize;
	}
}

/// <summary>
/// Request whose body is a single 4-byte package item index.
/// </summary>
public class JPPacketPackageItemBuyReq : JPPacket
{
	public const short g_Type = 0x484e;
	
	public int m_PackageItemIndex;	// int32
	
	public JPPacketPackageItemBuyReq()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		MUtil.Write(Write, m_PackageItemIndex, iOffset);
		iOffset += 4; //int32
		
		return iOffset;
	}
	
	public void Set(JPPacketPackageItemBuyReq pIn)
	{
		base.Set(pIn);
		this.m_PackageItemIndex = pIn.m_PackageItemIndex;
	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		m_PackageItemIndex = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;
		
		return iOffset;
	}
	
	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4; //int32
		return iSize;
	}
}

/// <summary>
/// A 2-byte count plus 50 ITEM_BASE_DATA slots. Unlike the post replies, the count here is a short
/// and there is no UID.
/// </summary>
public class JPPacketPackageItemBuyAck : JPPacket
{
	public const short g_Type = 0x484f;
	
	public short m_DataCount;	// int16
	
	public ITEM_BASE_DATA[] m_Data = new ITEM_BASE_DATA[50];	// ITEM_BASE_DATA
	
	public JPPacketPackageItemBuyAck()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);
		MUtil.Write(Write, m_DataCount, iOffset);
		iOffset += 2; //int16
		
		if (m_Data == null) {
			this.m_Data = new ITEM_BASE_DATA[50];
		}
		
		// Writes all 50 slots regardless of m_DataCount.
		for (i = 0; i < 50; i = i + 1) {
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}
		
		return iOffset;
	}
	
	public void Set(JPPacketPackageItemBuyAck pIn)
	{
		int i = 0;
		base.Set(pIn);
		this.m_DataCount = pIn.m_DataCount;
		if (m_Data == null) {
			this.m_Data = new ITEM_BASE_DATA[50];
		}
		
		for (i = 0; i < 50; i = i + 1) {
			m_Data[i].Set(pIn.m_Data[i]);
		}

	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);
		this.m_DataCount = BitConverter.ToInt16(Read, iOffset);
		iOffset += sizeof(short);
		
		if (m_Data == null) {
			this.m_Data = new ITEM_BASE_DATA[50];
		}
		
		for (i = 0; i < 50; i = i + 1) {
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}
		
		return iOffset;
	}
	
	/// <summary>
	/// Example: with item size s, the body is 2 + 50s bytes beyond base.Size().
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += sizeof(short);
		if (m_Data == null) {
			this.m_Data = new ITEM_BASE_DATA[50];
		}
		
		iSize += m_Data[0].Size() * 50;
		return iSize;
	}
}

/// <summary>
/// Body is a single 4-byte integer.
/// </summary>
public class JPPacketLimitCashDataAck : JPPacket
{
	public const short g_Type = 0x4863;
	
	public int m_LimitCash;	// int32
	
	public JPPacketLimitCashDataAck()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		MUtil.Write(Write, m_LimitCash, iOffset);
		iOffset += 4; //int32
		
		return iOffset;
	}
	
	public void Set(JPPacketLimitCashDataAck pIn)
	{
		base.Set(pIn);
		this.m_LimitCash = pIn.m_LimitCash;
	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		m_LimitCash = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;
		
		return iOffset;
	}
	
	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4; //int32
		return iSize;
	}
}

/// <summary>
/// Body is two arrays of 99 entries each. All 99 ints are written first, then all 99 longs, rather
/// than interleaving them.
/// </summary>
public class JPPacketLimitPeriodDataAck : JPPacket
{
	public const short g_Type = 0x4865;
	
	/// <summary>
	/// Each entry takes 4 bytes, so this block spans 396 bytes.
	/// </summary>
	public int[] m_ItemIndex = new int[99];	// int32
	
	/// <summary>
	/// Each entry takes 8 bytes, so this block spans 792 bytes.
	/// </summary>
	public long[] m_ItemTime = new long[99];	// int64
	
	public JPPacketLimitPeriodDataAck()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);
		if (m_ItemIndex == null) {
			this.m_ItemIndex = new int[99];
		}
		
		for (i = 0; i < 99; i = i + 1) {
			MUtil.Write(Write, m_ItemIndex[i], iOffset);
			iOffset += 4; //int32
			
		}
		if (m_ItemTime == null) {
			this.m_ItemTime = new long[99];
		}
		
		// The time values start 396 bytes into the body, after every index value.
		for (i = 0; i < 99; i = i + 1) {
			MUtil.Write(Write, m_ItemTime[i], iOffset);
			iOffset += 8; //int64
			
		}
		
		return iOffset;
	}
	
	/// <summary>
	/// Copies each value into this instance's own arrays, so later writes to pIn's arrays do not
	/// show up here. Both of pIn's arrays need at least 99 entries.
	/// </summary>
	public void Set(JPPacketLimitPeriodDataAck pIn)
	{
		int i = 0;
		base.Set(pIn);
		if (m_ItemIndex == null) {
			this.m_ItemIndex = new int[99];
		}

		for (i = 0; i < 99; i = i + 1) {
			this.m_ItemIndex[i] = pIn.m_ItemIndex[i];
		}
		
		if (m_ItemTime == null) {
			this.m_ItemTime = new long[99];
		}

		for (i = 0; i < 99; i = i + 1) {
			this.m_ItemTime[i] = pIn.m_ItemTime[i];
		}
		
	}

	
	/// <summary>
	/// Reads the 99 ints and then the 99 longs in the same order Write emits them.
	/// </summary>
	public override int Read(byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);
		if (m_ItemIndex == null) {
			this.m_ItemIndex = new int[99];
		}
		
		for (i = 0; i < 99; i = i + 1) {
			m_ItemIndex[i] = BitConverter.ToInt32(Read, iOffset);
			iOffset += sizeof(int);
		}
		
		if (m_ItemTime == null) {
			this.m_ItemTime = new long[99];
		}
		
		for (i = 0; i < 99; i = i + 1) {
			m_ItemTime[i] = BitConverter.ToInt64(Read, iOffset);
			iOffset += sizeof(long);
		}
		
		return iOffset;
	}
	
	/// <summary>
	/// 396 is 99 * 4 and 792 is 99 * 8, giving a 1188-byte body. These literals do not follow the
	/// loop bound, so they need changing by hand if 99 changes.
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += 396; //int32[99]
		iSize += 792;	//int64
		
		return iSize;
	}
}

/// <summary>
/// Carries nothing beyond the base part. Write, Read and Size only defer to JPPacket.
/// </summary>
public class JPPacketLimitPeriodListReq : JPPacket
{
	public const short g_Type = 0x4866;
	
	public JPPacketLimitPeriodListReq()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}
	
	public void Set(JPPacketLimitPeriodListReq pIn)
	{
		base.Set(pIn);
	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}
	
	public override int Size()
	{
		return base.Size();
	}
}

/// <summary>
/// Header-only like its request. Its type code is the request's plus one.
/// </summary>
public class JPPacketLimitPeriodListAck : JPPacket
{
	public const short g_Type = 0x4867;
	
	public JPPacketLimitPeriodListAck()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}
	
	public void Set(JPPacketLimitPeriodListAck pIn)
	{
		base.Set(pIn);
	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}
	
	public override int Size()
	{
		return base.Size();
	}
}

/// <summary>
/// Header-only request with no fields of its own.
/// </summary>
public class JPPacketConquestOpenReq : JPPacket
{
	public const short g_Type = 0x42fe;
	
	public JPPacketConquestOpenReq()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}
	
	public void Set(JPPacketConquestOpenReq pIn)
	{
		base.Set(pIn);
	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}
	
	public override int Size()
	{
		return base.Size();
	}
}

/// <summary>
/// Body is a 4-byte count then 50 reward slots, giving base.Size() + 4 + 50s bytes for item size s.
/// </summary>
public class JPPacketConquestOpenAck : JPPacket
{
	public const short g_Type = 0x42ff;
	
	public int m_RandomRewardCount;	// int32
	public ITEM_BASE_DATA[] m_RandomReward = new ITEM_BASE_DATA[50];	// ITEM_BASE_DATA
	
	public JPPacketConquestOpenAck()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);
		MUtil.Write(Write, m_RandomRewardCount, iOffset);
		iOffset += 4; //int32
		
		if (m_RandomReward == null) {
			this.m_RandomReward = new ITEM_BASE_DATA[50];
		}
		
		// All 50 slots are written whatever m_RandomRewardCount holds.
		for (i = 0; i < 50; i = i + 1) {
			m_RandomReward[i].Write(Write, iOffset);
			iOffset += m_RandomReward[i].Size();
		}
		
		return iOffset;
	}
	
	public void Set(JPPacketConquestOpenAck pIn)
	{
		int i = 0;
		base.Set(pIn);
		this.m_RandomRewardCount = pIn.m_RandomRewardCount;
		if (m_RandomReward == null) {
			this.m_RandomReward = new ITEM_BASE_DATA[50];
		}
		
		for (i = 0; i < 50; i = i + 1) {
			m_RandomReward[i].Set(pIn.m_RandomReward[i]);
		}

	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);
		this.m_RandomRewardCount = BitConverter.ToInt32(Read, iOffset);
		iOffset += sizeof(int);
		
		if (m_RandomReward == null) {
			this.m_RandomReward = new ITEM_BASE_DATA[50];
		}
		
		// Reads the full 50-slot block, advancing by each slot's reported size.
		for (i = 0; i < 50; i = i + 1) {
			m_RandomReward[i].Read(Read, iOffset);
			iOffset += m_RandomReward[i].Size();
		}
		
		return iOffset;
	}
	
	public override int Size()
	{
		int iSize = base.Size();
		iSize += sizeof(int);
		if (m_RandomReward == null) {
			this.m_RandomReward = new ITEM_BASE_DATA[50];
		}
		
		iSize += m_RandomReward[0].Size() * 50;
		return iSize;
	}
}

/// <summary>
/// Body is one 4-byte TID.
/// </summary>
public class JPPacketBillingCheckReq : JPPacket
{
	public const short g_Type = 0x44c0;
	
	public int m_BillingTID;	// int32
	
	public JPPacketBillingCheckReq()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		MUtil.Write(Write, m_BillingTID, iOffset);
		iOffset += 4; //int32
		
		return iOffset;
	}
	
	public void Set(JPPacketBillingCheckReq pIn)
	{
		base.Set(pIn);
		this.m_BillingTID = pIn.m_BillingTID;
	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		m_BillingTID = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;
		
		return iOffset;
	}
	
	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4; //int32
		return iSize;
	}
}

/// <summary>
/// Header-only reply with no fields of its own.
/// </summary>
public class JPPacketBillingCheckAck : JPPacket
{
	public const short g_Type = 0x44c1;
	
	public JPPacketBillingCheckAck()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}
	
	public void Set(JPPacketBillingCheckAck pIn)
	{
		base.Set(pIn);
	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}
	
	public override int Size()
	{
		return base.Size();
	}
}

/// <summary>
/// Body is one 4-byte package ID.
/// </summary>
public class JPPacketPackageBillingCheckReq : JPPacket
{
	public const short g_Type = 0x44ca;
	
	public int m_PackageID;	// int32
	
	public JPPacketPackageBillingCheckReq()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		MUtil.Write(Write, m_PackageID, iOffset);
		iOffset += 4; //int32
		
		return iOffset;
	}
	
	public void Set(JPPacketPackageBillingCheckReq pIn)
	{
		base.Set(pIn);
		this.m_PackageID = pIn.m_PackageID;
	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		m_PackageID = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;
		
		return iOffset;
	}
	
	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4; //int32
		return iSize;
	}
}

/// <summary>
/// Header-only reply with no fields of its own.
/// </summary>
public class JPPacketPackageBillingCheckAck : JPPacket
{
	public const short g_Type = 0x44cb;
	
	public JPPacketPackageBillingCheckAck()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}
	
	public void Set(JPPacketPackageBillingCheckAck pIn)
	{
		base.Set(pIn);
	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}
	
	public override int Size()
	{
		return base.Size();
	}
}

/// <summary>
/// A 4-byte TID followed by four fixed-width text fields of 20, 16, 16 and 20 bytes, for a 76-byte
/// body.
/// </summary>
public class JPPacketReservedPurchaseReq : JPPacket
{
	public const short g_Type = 0x44f2;
	
	public int m_BillingTID;	// int32
	
	public string m_ProductID;	// int8[20]
	
	public string m_Price;	// int8[16]
	
	public string m_Currency;	// int8[16]
	
	public string m_AppStoreCode;	// int8[20]
	
	public JPPacketReservedPurchaseReq()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		MUtil.Write(Write, m_BillingTID, iOffset);
		iOffset += 4; //int32
		
		// The offset moves by the full 20 bytes whatever the string's length, which keeps every
		// later field at a fixed position.
		MUtil.WriteString(Write, m_ProductID, iOffset, 20);
		iOffset += 20; //int8[20]
		
		MUtil.WriteString(Write, m_Price, iOffset, 16);
		iOffset += 16; //int8[16]
		
		MUtil.WriteString(Write, m_Currency, iOffset, 16);
		iOffset += 16; //int8[16]
		
		MUtil.WriteString(Write, m_AppStoreCode, iOffset, 20);
		iOffset += 20; //int8[20]
		
		return iOffset;
	}
	
	/// <summary>
	/// Copies the string references along with the TID.
	/// </summary>
	public void Set(JPPacketReservedPurchaseReq pIn)
	{
		base.Set(pIn);
		this.m_BillingTID = pIn.m_BillingTID;
		this.m_ProductID = pIn.m_ProductID;
		this.m_Price = pIn.m_Price;
		this.m_Currency = pIn.m_Currency;
		this.m_AppStoreCode = pIn.m_AppStoreCode;
	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		m_BillingTID = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;
		
		// Each read uses the same width as its matching write. The 20/16/16/20 widths must agree
		// across Write, Read and Size.
		m_ProductID = MUtil.ReadString(Read, iOffset, 20);
		iOffset += 20;
		
		m_Price = MUtil.ReadString(Read, iOffset, 16);
		iOffset += 16;
		
		m_Currency = MUtil.ReadString(Read, iOffset, 16);
		iOffset += 16;
		
		m_AppStoreCode = MUtil.ReadString(Read, iOffset, 20);
		iOffset += 20;
		
		return iOffset;
	}
	
	/// <summary>
	/// 4 + 20 + 16 + 16 + 20 = 76 bytes beyond base.Size().
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4; //int32
		iSize += 20; //int8[20]
		
		iSize += 16; //int8[16]
		
		iSize += 16; //int8[16]
		
		iSize += 20; //int8[20]
		
		return iSize;
	}
}

/// <summary>
/// Body is a 4-byte TID plus a 32-byte fixed-width order ID, 36 bytes in total.
/// </summary>
public class JPPacketReservedPurchaseAck : JPPacket
{
	public const short g_Type = 0x44f3;
	
	public int m_BillingTID;	// int32
	
	public string m_ReservedOrderID;	// int8[32]
	
	public JPPacketReservedPurchaseAck()
	{
	}
	
	public override int Write(byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		MUtil.Write(Write, m_BillingTID, iOffset);
		iOffset += 4; //int32
		
		// Takes the full 32 bytes regardless of the string's length.
		MUtil.WriteString(Write, m_ReservedOrderID, iOffset, 32);
		iOffset += 32; //int8[32]
		
		return iOffset;
	}
	
	public void Set(JPPacketReservedPurchaseAck pIn)
	{
		base.Set(pIn);
		this.m_BillingTID = pIn.m_BillingTID;
		this.m_ReservedOrderID = pIn.m_ReservedOrderID;
	}

	
	public override int Read(byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		m_BillingTID = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;
		
		m_ReservedOrderID = MUtil.ReadString(Read, iOffset, 32);
		iOffset += 32;
		
		return iOffset;
	}
	
	/// <summary>
	/// 4 + 32 = 36 bytes beyond base.Size().
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4; //int32
		iSize += 32; //int8[32]
		
		return iSize;
	}
}
