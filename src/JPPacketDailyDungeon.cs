/*
 * Defines the daily dungeon messages as JPPacket subclasses. Their Write, Read and Size methods
 * walk one fixed byte layout after the base packet, and Set copies another instance of the same
 * type. The state reply carries five change times, five states and a play count. The slot request
 * sends a play slot type and five slot values, the start request sends m_DailyDungeonTID, the
 * start reply carries two fifty-item reward blocks, and the end reply returns a score. The enter,
 * slot reply and end request messages carry nothing past the base. Requests and replies that share
 * a name differ by one in their code, with the request first.
 */
using System;

// DailyDungeonDataAck
public class JPPacketDailyDungeonDataAck : JPPacket
{
	/// <summary>
	/// Code 20501. The body is 5 × 8 + 5 × 1 + 4 = 49 bytes after the base: five 8-byte change
	/// times, five state bytes, then the play count.
	/// </summary>
	public const short g_Type = 20501;
	public Int64[] m_DailyDungeonChangeTime = new Int64[5];
	public byte[] m_DailyDungeonState = new byte[5];
	public int m_DailyDungeonPlayCount;

	public JPPacketDailyDungeonDataAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		// A null array is replaced with a zero-filled five-element one, so the layout keeps its
		// fixed 49 bytes. A shorter array throws inside the loop.
		if (m_DailyDungeonChangeTime == null)
			m_DailyDungeonChangeTime = new Int64[5];
		for (i = 0; i < 5; ++i)
		{
			MUtil.Write(Write, m_DailyDungeonChangeTime[i], iOffset);
			iOffset += 8;
		}

		if (m_DailyDungeonState == null)
			m_DailyDungeonState = new byte[5];
		for (i = 0; i < 5; ++i)
		{
			Write[iOffset] = m_DailyDungeonState[i];
			iOffset += 1;
		}

		// The play count follows the state bytes at offset 45 past the base, and Read picks it up
		// from the same place.
		MUtil.Write(Write, m_DailyDungeonPlayCount, iOffset);
		iOffset += 4;

		return iOffset;
	}

	/// <summary>
	/// Copies values element by element into this instance's own arrays rather than taking pIn's
	/// references. Each of pIn's arrays must hold at least five entries.
	/// </summary>
	public void Set(JPPacketDailyDungeonDataAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		if (m_DailyDungeonChangeTime == null)
			m_DailyDungeonChangeTime = new Int64[5];
		for (i = 0; i < 5; ++i)
			m_DailyDungeonChangeTime[i] = pIn.m_DailyDungeonChangeTime[i];
		if (m_DailyDungeonState == null)
			m_DailyDungeonState = new byte[5];
		for (i = 0; i < 5; ++i)
			m_DailyDungeonState[i] = pIn.m_DailyDungeonState[i];
		m_DailyDungeonPlayCount = pIn.m_DailyDungeonPlayCount;
	}

	/// <summary>
	/// Reads in Write's order. Change time k comes from 8k past the base (0 to 32), state k from 40
	/// + k, and the count from 45, and the method returns the offset 49 bytes past the base's end.
	/// </summary>
	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		if (m_DailyDungeonChangeTime == null)
			m_DailyDungeonChangeTime = new Int64[5];
		for (i = 0; i < 5; ++i)
		{
			m_DailyDungeonChangeTime[i] = System.BitConverter.ToInt64(Read, iOffset);
			iOffset += 8;
		}

		if (m_DailyDungeonState == null)
			m_DailyDungeonState = new byte[5];
		for (i = 0; i < 5; ++i)
		{
			m_DailyDungeonState[i] = Read[iOffset];
			iOffset += 1;
		}

		m_DailyDungeonPlayCount = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 8 * 5;	// m_DailyDungeonChangeTime
		iSize += 1 * 5;	// m_DailyDungeonState
		iSize += 4;	// m_DailyDungeonPlayCount
		return iSize;
	}
}

// DailyDungeonEnterReq
public class JPPacketDailyDungeonEnterReq : JPPacket
{
	/// <summary>
	/// No fields of its own; the message is only the base packet's bytes.
	/// </summary>
	public const short g_Type = 20510;

	public JPPacketDailyDungeonEnterReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketDailyDungeonEnterReq pIn)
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

// DailyDungeonEnterAck
public class JPPacketDailyDungeonEnterAck : JPPacket
{
	/// <summary>
	/// Code 20511 likewise carries nothing past the base.
	/// </summary>
	public const short g_Type = 20511;

	public JPPacketDailyDungeonEnterAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketDailyDungeonEnterAck pIn)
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

// DailyDungeonSlotReq
public class JPPacketDailyDungeonSlotReq : JPPacket
{
	/// <summary>
	/// The body is m_PlaySlotType followed by five slot integers: 4 + 5 × 4 = 24 bytes, with slot k
	/// at 4 + 4k past the base.
	/// </summary>
	public const short g_Type = 20520;
	public int m_PlaySlotType;
	public int[] m_Slot = new int[5];

	public JPPacketDailyDungeonSlotReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_PlaySlotType, iOffset);
		iOffset += 4;

		// A null slot array goes out as five zeros, which keeps the 24-byte body.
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
	/// Copies the slot type and the five slot values into this instance's own array; pIn.m_Slot
	/// must hold at least five entries.
	/// </summary>
	public void Set(JPPacketDailyDungeonSlotReq pIn)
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

// DailyDungeonSlotAck
public class JPPacketDailyDungeonSlotAck : JPPacket
{
	/// <summary>
	/// Empty-bodied reply to the slot request, code 20521.
	/// </summary>
	public const short g_Type = 20521;

	public JPPacketDailyDungeonSlotAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketDailyDungeonSlotAck pIn)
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

// DailyDungeonStartReq
public class JPPacketDailyDungeonStartReq : JPPacket
{
	/// <summary>
	/// One 4-byte field, m_DailyDungeonTID, placed directly after the base.
	/// </summary>
	public const short g_Type = 20530;
	public int m_DailyDungeonTID;

	public JPPacketDailyDungeonStartReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_DailyDungeonTID, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketDailyDungeonStartReq pIn)
	{
		base.Set(pIn);

		m_DailyDungeonTID = pIn.m_DailyDungeonTID;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_DailyDungeonTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_DailyDungeonTID
		return iSize;
	}
}

// DailyDungeonStartAck
public class JPPacketDailyDungeonStartAck : JPPacket
{
	/// <summary>
	/// Carries two blocks of exactly fifty item records each, random rewards first and then fixed
	/// rewards. No count is sent, so all hundred records are always written and read.
	/// </summary>
	public const short g_Type = 20531;
	public ITEM_BASE_DATA[] m_RandomReward = new ITEM_BASE_DATA[50];
	public ITEM_BASE_DATA[] m_FixedReward = new ITEM_BASE_DATA[50];

	public JPPacketDailyDungeonStartAck() : base() { }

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
			m_FixedReward[i].Write(Write, iOffset);
			iOffset += m_FixedReward[i].Size();
		}

		return iOffset;
	}

	/// <summary>
	/// Copies all hundred records through ITEM_BASE_DATA.Set. Both of pIn's arrays must hold at
	/// least fifty entries.
	/// </summary>
	public void Set(JPPacketDailyDungeonStartAck pIn)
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
		// Each block is sized as a freshly constructed item times fifty. The total, base.Size() +
		// 100 × I, matches Write only when every item serializes to that same length.
		iSize += new ITEM_BASE_DATA().Size() * 50;	// m_RandomReward
		iSize += new ITEM_BASE_DATA().Size() * 50;	// m_FixedReward
		return iSize;
	}
}

// DailyDungeonEndReq
public class JPPacketDailyDungeonEndReq : JPPacket
{
	/// <summary>
	/// End request with no body beyond the base.
	/// </summary>
	public const short g_Type = 20540;

	public JPPacketDailyDungeonEndReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketDailyDungeonEndReq pIn)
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

// DailyDungeonEndAck
public class JPPacketDailyDungeonEndAck : JPPacket
{
	/// <summary>
	/// The body is the 4-byte score alone, so Size() is base.Size() + 4.
	/// </summary>
	public const short g_Type = 20541;
	public int m_Score;

	public JPPacketDailyDungeonEndAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_Score, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketDailyDungeonEndAck pIn)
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
