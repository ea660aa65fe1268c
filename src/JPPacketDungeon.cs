/*
 * Defines the regular dungeon messages in the same pattern as the daily dungeon ones. Each
 * JPPacket subclass writes, reads and sizes one fixed layout after the base packet, and Set copies
 * another instance of its type. The state reply holds four five-entry arrays: change times,
 * states, per-entry play counts and play times. The slot, start and end messages share their
 * shapes and field order with the daily dungeon set, differing only in their 204xx codes and field
 * names.
 */
using System;

// DungeonDataAck
// Times are seconds relative to now.
public class JPPacketDungeonDataAck : JPPacket
{
	/// <summary>
	/// Code 20401. The body is 5 × 8 + 5 × 1 + 5 × 4 + 5 × 8 = 105 bytes after the base, ordered as
	/// change times, states, play counts, then play times.
	/// </summary>
	public const short g_Type = 20401;
	public Int64[] m_DungeonChangeTime = new Int64[5];
	public byte[] m_DungeonState = new byte[5];
	public int[] m_DungeonPlayCount = new int[5];
	public Int64[] m_DungeonPlayTime = new Int64[5];

	public JPPacketDungeonDataAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		// Each null array is replaced with a zero-filled five-element one before writing, so all
		// four blocks keep their widths.
		if (m_DungeonChangeTime == null)
			m_DungeonChangeTime = new Int64[5];
		for (i = 0; i < 5; ++i)
		{
			MUtil.Write(Write, m_DungeonChangeTime[i], iOffset);
			iOffset += 8;
		}

		if (m_DungeonState == null)
			m_DungeonState = new byte[5];
		for (i = 0; i < 5; ++i)
		{
			Write[iOffset] = m_DungeonState[i];
			iOffset += 1;
		}

		// Play counts start at offset 45 past the base (40 bytes of times plus 5 state bytes), and
		// play times start at 65.
		if (m_DungeonPlayCount == null)
			m_DungeonPlayCount = new int[5];
		for (i = 0; i < 5; ++i)
		{
			MUtil.Write(Write, m_DungeonPlayCount[i], iOffset);
			iOffset += 4;
		}

		if (m_DungeonPlayTime == null)
			m_DungeonPlayTime = new Int64[5];
		for (i = 0; i < 5; ++i)
		{
			MUtil.Write(Write, m_DungeonPlayTime[i], iOffset);
			iOffset += 8;
		}

		return iOffset;
	}

	/// <summary>
	/// Copies each of the four arrays value by value into this instance's own arrays. Each of pIn's
	/// arrays must hold at least five entries.
	/// </summary>
	public void Set(JPPacketDungeonDataAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		if (m_DungeonChangeTime == null)
			m_DungeonChangeTime = new Int64[5];
		for (i = 0; i < 5; ++i)
			m_DungeonChangeTime[i] = pIn.m_DungeonChangeTime[i];
		if (m_DungeonState == null)
			m_DungeonState = new byte[5];
		for (i = 0; i < 5; ++i)
			m_DungeonState[i] = pIn.m_DungeonState[i];
		if (m_DungeonPlayCount == null)
			m_DungeonPlayCount = new int[5];
		for (i = 0; i < 5; ++i)
			m_DungeonPlayCount[i] = pIn.m_DungeonPlayCount[i];
		if (m_DungeonPlayTime == null)
			m_DungeonPlayTime = new Int64[5];
		for (i = 0; i < 5; ++i)
			m_DungeonPlayTime[i] = pIn.m_DungeonPlayTime[i];
	}

	/// <summary>
	/// Reads the four blocks back in Write's order. Entry k's play time comes from 65 + 8k past the
	/// base, so entry 4 ends at byte 105.
	/// </summary>
	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		if (m_DungeonChangeTime == null)
			m_DungeonChangeTime = new Int64[5];
		for (i = 0; i < 5; ++i)
		{
			m_DungeonChangeTime[i] = System.BitConverter.ToInt64(Read, iOffset);
			iOffset += 8;
		}

		if (m_DungeonState == null)
			m_DungeonState = new byte[5];
		for (i = 0; i < 5; ++i)
		{
			m_DungeonState[i] = Read[iOffset];
			iOffset += 1;
		}

		if (m_DungeonPlayCount == null)
			m_DungeonPlayCount = new int[5];
		for (i = 0; i < 5; ++i)
		{
			m_DungeonPlayCount[i] = System.BitConverter.ToInt32(Read, iOffset);
			iOffset += 4;
		}

		if (m_DungeonPlayTime == null)
			m_DungeonPlayTime = new Int64[5];
		for (i = 0; i < 5; ++i)
		{
			m_DungeonPlayTime[i] = System.BitConverter.ToInt64(Read, iOffset);
			iOffset += 8;
		}

		return iOffset;
	}

	/// <summary>
	/// Totals 40 + 5 + 20 + 40 = 105 bytes after the base, the same widths Write and Read step
	/// over. Changing any array length means updating all four methods and the field initializers.
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += 8 * 5;	// m_DungeonChangeTime
		iSize += 1 * 5;	// m_DungeonState
		iSize += 4 * 5;	// m_DungeonPlayCount
		iSize += 8 * 5;	// m_DungeonPlayTime
		return iSize;
	}
}

// DungeonEnterReq
public class JPPacketDungeonEnterReq : JPPacket
{
	/// <summary>
	/// No body beyond the base.
	/// </summary>
	public const short g_Type = 20410;

	public JPPacketDungeonEnterReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketDungeonEnterReq pIn)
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

// DungeonEnterAck
public class JPPacketDungeonEnterAck : JPPacket
{
	/// <summary>
	/// Code 20411, also with an empty body.
	/// </summary>
	public const short g_Type = 20411;

	public JPPacketDungeonEnterAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketDungeonEnterAck pIn)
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

// DungeonSlotReq
public class JPPacketDungeonSlotReq : JPPacket
{
	/// <summary>
	/// Same 24-byte body as the daily dungeon slot request: m_PlaySlotType, then five slot integers
	/// at 4 + 4k.
	/// </summary>
	public const short g_Type = 20420;
	public int m_PlaySlotType;
	public int[] m_Slot = new int[5];

	public JPPacketDungeonSlotReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_PlaySlotType, iOffset);
		iOffset += 4;

		// A null slot array is sent as five zeros, and fewer than five entries throws.
		if (m_Slot == null)
			m_Slot = new int[5];
		for (i = 0; i < 5; ++i)
		{
			MUtil.Write(Write, m_Slot[i], iOffset);
			iOffset += 4;
		}

		return iOffset;
	}

	/// <summary>
	/// Copies the slot type and the five values into this instance's own array, so later edits to
	/// pIn.m_Slot do not reach it.
	/// </summary>
	public void Set(JPPacketDungeonSlotReq pIn)
	{
		int i = 0;
		base.Set(pIn);

		m_PlaySlotType = pIn.m_PlaySlotType;
		if (m_Slot == null)
			m_Slot = new int[5];
		for (i = 0; i < 5; ++i)
			m_Slot[i] = pIn.m_Slot[i];
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		m_PlaySlotType = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		if (m_Slot == null)
			m_Slot = new int[5];
		for (i = 0; i < 5; ++i)
		{
			m_Slot[i] = System.BitConverter.ToInt32(Read, iOffset);
			iOffset += 4;
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_PlaySlotType
		iSize += 4 * 5;	// m_Slot
		return iSize;
	}
}

// DungeonSlotAck
public class JPPacketDungeonSlotAck : JPPacket
{
	/// <summary>
	/// Empty-bodied reply, code 20421.
	/// </summary>
	public const short g_Type = 20421;

	public JPPacketDungeonSlotAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketDungeonSlotAck pIn)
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

// DungeonStartReq
public class JPPacketDungeonStartReq : JPPacket
{
	/// <summary>
	/// One 4-byte m_DungeonTID placed after the base.
	/// </summary>
	public const short g_Type = 20430;
	public int m_DungeonTID;

	public JPPacketDungeonStartReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_DungeonTID, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketDungeonStartReq pIn)
	{
		base.Set(pIn);

		m_DungeonTID = pIn.m_DungeonTID;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_DungeonTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_DungeonTID
		return iSize;
	}
}

// DungeonStartAck
public class JPPacketDungeonStartAck : JPPacket
{
	public const short g_Type = 20431;
	public ITEM_BASE_DATA[] m_RandomReward = new ITEM_BASE_DATA[50];
	public ITEM_BASE_DATA[] m_FixedReward = new ITEM_BASE_DATA[50];

	public JPPacketDungeonStartAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		if (m_RandomReward == null)
			m_RandomReward = new ITEM_BASE_DATA[50];
		for (i = 0; i < 50; ++i)
		{
			m_RandomReward[i].Write(Write, iOffset);
			iOffset += m_RandomReward[i].Size();
		}

		if (m_FixedReward == null)
			m_FixedReward = new ITEM_BASE_DATA[50];
		for (i = 0; i < 50; ++i)
		{
			// The fixed block starts where the random block's fifty records ended, so its position
			// depends on every random item's Size().
			m_FixedReward[i].Write(Write, iOffset);
			iOffset += m_FixedReward[i].Size();
		}

		return iOffset;
	}

	/// <summary>
	/// Copies every record through ITEM_BASE_DATA.Set. Each of pIn's arrays needs at least fifty
	/// entries.
	/// </summary>
	public void Set(JPPacketDungeonStartAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		if (m_RandomReward == null)
			m_RandomReward = new ITEM_BASE_DATA[50];
		for (i = 0; i < 50; ++i)
		{
			m_RandomReward[i].Set(pIn.m_RandomReward[i]);
		}
		if (m_FixedReward == null)
			m_FixedReward = new ITEM_BASE_DATA[50];
		for (i = 0; i < 50; ++i)
		{
			m_FixedReward[i].Set(pIn.m_FixedReward[i]);
		}
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		if (m_RandomReward == null)
			m_RandomReward = new ITEM_BASE_DATA[50];
		for (i = 0; i < 50; ++i)
		{
			m_RandomReward[i].Read(Read, iOffset);
			iOffset += m_RandomReward[i].Size();
		}

		if (m_FixedReward == null)
			m_FixedReward = new ITEM_BASE_DATA[50];
		for (i = 0; i < 50; ++i)
		{
			m_FixedReward[i].Read(Read, iOffset);
			iOffset += m_FixedReward[i].Size();
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += new ITEM_BASE_DATA().Size() * 50;	// m_RandomReward
		iSize += new ITEM_BASE_DATA().Size() * 50;	// m_FixedReward
		return iSize;
	}
}

// DungeonEndReq
public class JPPacketDungeonEndReq : JPPacket
{
	/// <summary>
	/// End request with no fields past the base.
	/// </summary>
	public const short g_Type = 20440;

	public JPPacketDungeonEndReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketDungeonEndReq pIn)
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

// DungeonEndAck
public class JPPacketDungeonEndAck : JPPacket
{
	/// <summary>
	/// The body is the 4-byte score alone, read back from the same offset directly after the base.
	/// </summary>
	public const short g_Type = 20441;
	public int m_Score;

	public JPPacketDungeonEndAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_Score, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketDungeonEndAck pIn)
	{
		base.Set(pIn);

		m_Score = pIn.m_Score;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_Score = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_Score
		return iSize;
	}
}
