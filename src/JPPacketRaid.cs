/*
 * Raid request and acknowledgement packets, each extending JPPacket and turning a fixed set of
 * fields into bytes and back. Write and Read first let the base handle its part at iOffset and add
 * what the base returns to iOffset. They then lay out the class's own fields in declaration order
 * and return the offset past the last byte. Size totals the same widths, and Set copies another
 * instance of the same class field by field. Arrays are always handled at their full fixed length,
 * so a packet's length never depends on its contents.
 */
using System;

// RaidListAck
public class JPPacketRaidListAck : JPPacket
{
	/// <summary>
	/// Type code for this packet. Every ack in this file has an odd code, and each request is
	/// paired with an ack one higher, for example 20710 with 20711.
	/// </summary>
	public const short g_Type = 20701;
	/// <summary>
	/// Fixed at five entries. Write, Read and Set always walk exactly five, so a shorter array
	/// assigned from outside throws IndexOutOfRangeException and extra entries in a longer one are
	/// ignored.
	/// </summary>
	public RAID_DATA[] m_Data = new RAID_DATA[5];

	public JPPacketRaidListAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		// A null array is replaced with a fresh five-entry array before the loop indexes it.
		if (m_Data == null)
			m_Data = new RAID_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			// Each entry writes itself at the current offset, and the offset then advances by that
			// entry's own Size. The entries therefore sit back to back with no gap, and each
			// entry's Size must equal the bytes its Write fills.
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	/// <summary>
	/// Copies pIn into this instance, which needs pIn.m_Data to hold at least five entries. The
	/// loop fills this packet's own array entry by entry rather than taking pIn's array.
	/// </summary>
	public void Set(JPPacketRaidListAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		if (m_Data == null)
			m_Data = new RAID_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			m_Data[i].Set(pIn.m_Data[i]);
		}
	}

	/// <summary>
	/// Mirrors Write, reading the same fields in the same order, so the two must change together.
	/// </summary>
	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		if (m_Data == null)
			m_Data = new RAID_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			// The value returned by the entry's Read is not used; the offset advances by its Size
			// instead.
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		// Uses a freshly constructed RAID_DATA, so the result does not depend on m_Data and works
		// even when m_Data is null. With a per-entry size of 24, for example, this adds 120 bytes.
		iSize += new RAID_DATA().Size() * 5;	// m_Data
		return iSize;
	}
}

// RaidDetailAck
public class JPPacketRaidDetailAck : JPPacket
{
	public const short g_Type = 20703;
	/// <summary>
	/// Written before the ranking array. Unlike m_RankingData, it has no null check in Write, Read
	/// or Set.
	/// </summary>
	public RAID_DATA m_RaidData;
	/// <summary>
	/// Ten ranking entries, always sent in full after m_RaidData.
	/// </summary>
	public RAID_RANKING_DATA[] m_RankingData = new RAID_RANKING_DATA[10];

	public JPPacketRaidDetailAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		// The layout is the base part, then m_RaidData, then the ten ranking entries back to back.
		// Read consumes them in the same order.
		m_RaidData.Write(Write, iOffset);
		iOffset += m_RaidData.Size();

		if (m_RankingData == null)
			m_RankingData = new RAID_RANKING_DATA[10];
		for (i = 0; i < 10; ++i)
		{
			m_RankingData[i].Write(Write, iOffset);
			iOffset += m_RankingData[i].Size();
		}

		return iOffset;
	}

	public void Set(JPPacketRaidDetailAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		// Copies the single raid entry before the ranking array is filled entry by entry.
		m_RaidData.Set(pIn.m_RaidData);
		if (m_RankingData == null)
			m_RankingData = new RAID_RANKING_DATA[10];
		for (i = 0; i < 10; ++i)
		{
			m_RankingData[i].Set(pIn.m_RankingData[i]);
		}
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		m_RaidData.Read(Read, iOffset);
		iOffset += m_RaidData.Size();

		if (m_RankingData == null)
			m_RankingData = new RAID_RANKING_DATA[10];
		for (i = 0; i < 10; ++i)
		{
			m_RankingData[i].Read(Read, iOffset);
			iOffset += m_RankingData[i].Size();
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		// Takes this instance's own m_RaidData size, whereas the ranking term uses a new
		// RAID_RANKING_DATA.
		iSize += m_RaidData.Size();	// m_RaidData
		iSize += new RAID_RANKING_DATA().Size() * 10;	// m_RankingData
		return iSize;
	}
}

// RaidPlayerDataAck
public class JPPacketRaidPlayerDataAck : JPPacket
{
	public const short g_Type = 20705;
	public int m_RaidTID;
	/// <summary>
	/// A 64-bit value taking 8 bytes on the wire, unlike the 4-byte int fields around it.
	/// </summary>
	public Int64 m_Damage;
	public int m_RankPercent;
	public int m_TopRank;

	public JPPacketRaidPlayerDataAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		// The field widths come from the += steps that follow: 4 + 8 + 4 + 4 = 20 bytes after the
		// base part, matching Size. The value MUtil.Write returns is not used.
		MUtil.Write(Write, m_RaidTID, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_Damage, iOffset);
		iOffset += 8;

		MUtil.Write(Write, m_RankPercent, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_TopRank, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketRaidPlayerDataAck pIn)
	{
		base.Set(pIn);

		m_RaidTID = pIn.m_RaidTID;
		m_Damage = pIn.m_Damage;
		m_RankPercent = pIn.m_RankPercent;
		m_TopRank = pIn.m_TopRank;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		// BitConverter reads in the machine's byte order and throws if fewer than the needed bytes
		// remain from iOffset.
		m_RaidTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_Damage = System.BitConverter.ToInt64(Read, iOffset);
		iOffset += 8;

		m_RankPercent = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_TopRank = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_RaidTID
		iSize += 8;	// m_Damage
		iSize += 4;	// m_RankPercent
		iSize += 4;	// m_TopRank
		return iSize;
	}
}

// RaidDataAck
public class JPPacketRaidDataAck : JPPacket
{
	public const short g_Type = 20707;
	/// <summary>
	/// Three five-entry arrays, each sent whole before the next starts. All play counts come first,
	/// then all play times, then all recharge counts, rather than one index at a time.
	/// </summary>
	public int[] m_RaidPlayCount = new int[5];
	public Int64[] m_RaidPlayTime = new Int64[5];
	public int[] m_RaidRechargeCount = new int[5];

	public JPPacketRaidDataAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		if (m_RaidPlayCount == null)
			m_RaidPlayCount = new int[5];
		for (i = 0; i < 5; ++i)
		{
			// Each count is an int, and the offset moves 4 bytes per entry.
			MUtil.Write(Write, m_RaidPlayCount[i], iOffset);
			iOffset += 4;
		}

		if (m_RaidPlayTime == null)
			m_RaidPlayTime = new Int64[5];
		for (i = 0; i < 5; ++i)
		{
			// Each time is an Int64, so the offset moves 8 bytes per entry.
			MUtil.Write(Write, m_RaidPlayTime[i], iOffset);
			iOffset += 8;
		}

		if (m_RaidRechargeCount == null)
			m_RaidRechargeCount = new int[5];
		for (i = 0; i < 5; ++i)
		{
			MUtil.Write(Write, m_RaidRechargeCount[i], iOffset);
			iOffset += 4;
		}

		return iOffset;
	}

	public void Set(JPPacketRaidDataAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		// Each array is refilled value by value, so this packet keeps its own arrays and pIn's
		// must each hold at least five values.
		if (m_RaidPlayCount == null)
			m_RaidPlayCount = new int[5];
		for (i = 0; i < 5; ++i)
			m_RaidPlayCount[i] = pIn.m_RaidPlayCount[i];
		if (m_RaidPlayTime == null)
			m_RaidPlayTime = new Int64[5];
		for (i = 0; i < 5; ++i)
			m_RaidPlayTime[i] = pIn.m_RaidPlayTime[i];
		if (m_RaidRechargeCount == null)
			m_RaidRechargeCount = new int[5];
		for (i = 0; i < 5; ++i)
			m_RaidRechargeCount[i] = pIn.m_RaidRechargeCount[i];
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		if (m_RaidPlayCount == null)
			m_RaidPlayCount = new int[5];
		for (i = 0; i < 5; ++i)
		{
			// Read replaces all five values of each array in place, in the same order Write used.
			m_RaidPlayCount[i] = System.BitConverter.ToInt32(Read, iOffset);
			iOffset += 4;
		}

		if (m_RaidPlayTime == null)
			m_RaidPlayTime = new Int64[5];
		for (i = 0; i < 5; ++i)
		{
			m_RaidPlayTime[i] = System.BitConverter.ToInt64(Read, iOffset);
			iOffset += 8;
		}

		if (m_RaidRechargeCount == null)
			m_RaidRechargeCount = new int[5];
		for (i = 0; i < 5; ++i)
		{
			m_RaidRechargeCount[i] = System.BitConverter.ToInt32(Read, iOffset);
			iOffset += 4;
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		// Five ints, five longs and five ints give 20 + 40 + 20 = 80 bytes after the base part.
		iSize += 4 * 5;	// m_RaidPlayCount
		iSize += 8 * 5;	// m_RaidPlayTime
		iSize += 4 * 5;	// m_RaidRechargeCount
		return iSize;
	}
}

// RaidRefreshReq
public class JPPacketRaidRefreshReq : JPPacket
{
	public const short g_Type = 20710;
	/// <summary>
	/// The only field of its own is this 4-byte int, so the packet is the base part plus 4 bytes.
	/// </summary>
	public int m_RaidTID;

	public JPPacketRaidRefreshReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_RaidTID, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketRaidRefreshReq pIn)
	{
		base.Set(pIn);

		m_RaidTID = pIn.m_RaidTID;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_RaidTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_RaidTID
		return iSize;
	}
}

// RaidRefreshAck
public class JPPacketRaidRefreshAck : JPPacket
{
	/// <summary>
	/// Has no fields of its own; every method only delegates to JPPacket.
	/// </summary>
	public const short g_Type = 20711;

	public JPPacketRaidRefreshAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketRaidRefreshAck pIn)
	{
		base.Set(pIn);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}

	public override int Size()
	{
		return base.Size();
	}
}

// RaidEnterReq
public class JPPacketRaidEnterReq : JPPacket
{
	public const short g_Type = 20720;
	/// <summary>
	/// A single 4-byte int, giving the same layout as JPPacketRaidRefreshReq.
	/// </summary>
	public int m_RaidTID;

	public JPPacketRaidEnterReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_RaidTID, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketRaidEnterReq pIn)
	{
		base.Set(pIn);

		m_RaidTID = pIn.m_RaidTID;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_RaidTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_RaidTID
		return iSize;
	}
}

// RaidEnterAck
public class JPPacketRaidEnterAck : JPPacket
{
	/// <summary>
	/// No fields of its own; only the base part is sent.
	/// </summary>
	public const short g_Type = 20721;

	public JPPacketRaidEnterAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketRaidEnterAck pIn)
	{
		base.Set(pIn);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}

	public override int Size()
	{
		return base.Size();
	}
}

// RaidTimeResetReq
public class JPPacketRaidTimeResetReq : JPPacket
{
	public const short g_Type = 20730;
	/// <summary>
	/// A single 4-byte int after the base part.
	/// </summary>
	public int m_RaidTID;

	public JPPacketRaidTimeResetReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_RaidTID, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketRaidTimeResetReq pIn)
	{
		base.Set(pIn);

		m_RaidTID = pIn.m_RaidTID;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_RaidTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_RaidTID
		return iSize;
	}
}

// RaidTimeResetAck
public class JPPacketRaidTimeResetAck : JPPacket
{
	/// <summary>
	/// No fields of its own; only the base part is sent.
	/// </summary>
	public const short g_Type = 20731;

	public JPPacketRaidTimeResetAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketRaidTimeResetAck pIn)
	{
		base.Set(pIn);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}

	public override int Size()
	{
		return base.Size();
	}
}

// RaidRechargeReq
public class JPPacketRaidRechargeReq : JPPacket
{
	public const short g_Type = 20740;
	/// <summary>
	/// A single 4-byte int after the base part.
	/// </summary>
	public int m_RaidTID;

	public JPPacketRaidRechargeReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_RaidTID, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketRaidRechargeReq pIn)
	{
		base.Set(pIn);

		m_RaidTID = pIn.m_RaidTID;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_RaidTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_RaidTID
		return iSize;
	}
}

// RaidRechargeAck
public class JPPacketRaidRechargeAck : JPPacket
{
	/// <summary>
	/// No fields of its own; only the base part is sent.
	/// </summary>
	public const short g_Type = 20741;

	public JPPacketRaidRechargeAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketRaidRechargeAck pIn)
	{
		base.Set(pIn);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}

	public override int Size()
	{
		return base.Size();
	}
}

// RaidSlotReq
public class JPPacketRaidSlotReq : JPPacket
{
	public const short g_Type = 20750;
	/// <summary>
	/// Written first, as a 4-byte int, ahead of the slot array.
	/// </summary>
	public int m_PlaySlotType;
	/// <summary>
	/// Eight slot values, always sent in full, so the packet is the base part plus 4 + 8 × 4 = 36
	/// bytes.
	/// </summary>
	public int[] m_RaidSlot = new int[8];

	public JPPacketRaidSlotReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_PlaySlotType, iOffset);
		iOffset += 4;

		if (m_RaidSlot == null)
			m_RaidSlot = new int[8];
		for (i = 0; i < 8; ++i)
		{
			// Each slot takes 4 bytes, so slot i starts 4 + 4 × i bytes after the base part.
			MUtil.Write(Write, m_RaidSlot[i], iOffset);
			iOffset += 4;
		}

		return iOffset;
	}

	public void Set(JPPacketRaidSlotReq pIn)
	{
		int i = 0;
		base.Set(pIn);

		m_PlaySlotType = pIn.m_PlaySlotType;
		// A null array is replaced before copying, and pIn.m_RaidSlot must hold at least eight
		// values.
		if (m_RaidSlot == null)
			m_RaidSlot = new int[8];
		for (i = 0; i < 8; ++i)
			m_RaidSlot[i] = pIn.m_RaidSlot[i];
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		m_PlaySlotType = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		if (m_RaidSlot == null)
			m_RaidSlot = new int[8];
		for (i = 0; i < 8; ++i)
		{
			m_RaidSlot[i] = System.BitConverter.ToInt32(Read, iOffset);
			iOffset += 4;
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_PlaySlotType
		iSize += 4 * 8;	// m_RaidSlot
		return iSize;
	}
}

// RaidSlotAck
public class JPPacketRaidSlotAck : JPPacket
{
	/// <summary>
	/// No fields of its own; only the base part is sent.
	/// </summary>
	public const short g_Type = 20751;

	public JPPacketRaidSlotAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketRaidSlotAck pIn)
	{
		base.Set(pIn);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}

	public override int Size()
	{
		return base.Size();
	}
}

// RaidStartReq
public class JPPacketRaidStartReq : JPPacket
{
	public const short g_Type = 20760;
	/// <summary>
	/// A single 4-byte int after the base part.
	/// </summary>
	public int m_RaidTID;

	public JPPacketRaidStartReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_RaidTID, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketRaidStartReq pIn)
	{
		base.Set(pIn);

		m_RaidTID = pIn.m_RaidTID;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_RaidTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_RaidTID
		return iSize;
	}
}

// RaidStartAck
public class JPPacketRaidStartAck : JPPacket
{
	/// <summary>
	/// No fields of its own; only the base part is sent.
	/// </summary>
	public const short g_Type = 20761;

	public JPPacketRaidStartAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketRaidStartAck pIn)
	{
		base.Set(pIn);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}

	public override int Size()
	{
		return base.Size();
	}
}

// RaidEndReq
public class JPPacketRaidEndReq : JPPacket
{
	/// <summary>
	/// No fields of its own; only the base part is sent.
	/// </summary>
	public const short g_Type = 20770;

	public JPPacketRaidEndReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketRaidEndReq pIn)
	{
		base.Set(pIn);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}

	public override int Size()
	{
		return base.Size();
	}
}

// RaidEndAck
public class JPPacketRaidEndAck : JPPacket
{
	public const short g_Type = 20771;
	/// <summary>
	/// A 4-byte int here, while JPPacketRaidPlayerDataAck carries an 8-byte m_Damage. Write, Read
	/// and Size all treat this one as 4 bytes.
	/// </summary>
	public int m_Damage;

	public JPPacketRaidEndAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_Damage, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketRaidEndAck pIn)
	{
		base.Set(pIn);

		m_Damage = pIn.m_Damage;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_Damage = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_Damage
		return iSize;
	}
}
