/*
 * Converts attendance, daily-connection, event, event-dungeon and special-mission packets to and
 * from byte buffers. Every class extends JPPacket and follows one pattern. Write and Read handle
 * the base part first, then each field in a fixed order, moving an offset by its width (1, 2, 4 or
 * 8 bytes, or an entry's Size()), and Size sums the same widths. Fixed-length arrays are always
 * sent in full, so counts sent beside them do not shorten the packet, and several classes carry no
 * body beyond the base part. Set copies a packet of the same class into this one.
 */
using System;

// AttendanceReq
public class JPPacketAttendanceReq : JPPacket
{
	/// <summary>
	/// Type tag only; this request has no body, so its methods all pass straight through to
	/// JPPacket.
	/// </summary>
	public const short g_Type = 20600;

	public JPPacketAttendanceReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketAttendanceReq pIn)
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

// AttendanceAck
public class JPPacketAttendanceAck : JPPacket
{
	public const short g_Type = 20601;
	public int m_AttendanceType;
	public int m_AttendanceDayCount;
	public int m_Month;
	public int m_LastDay;
	public byte m_NowRecv;

	public JPPacketAttendanceAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		// Starting from 0, if base.Write returns B, the four ints land at B, B+4, B+8 and B+12 and
		// m_NowRecv at B+16, so Write returns B+17.
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_AttendanceType, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_AttendanceDayCount, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_Month, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_LastDay, iOffset);
		iOffset += 4;

		// One raw byte stored by direct indexing, which throws IndexOutOfRangeException if the
		// buffer ends before it.
		Write[iOffset] = m_NowRecv;
		iOffset += 1;

		return iOffset;
	}

	public void Set(JPPacketAttendanceAck pIn)
	{
		// Copies the base part through JPPacket.Set, then every field of its own.
		base.Set(pIn);

		m_AttendanceType = pIn.m_AttendanceType;
		m_AttendanceDayCount = pIn.m_AttendanceDayCount;
		m_Month = pIn.m_Month;
		m_LastDay = pIn.m_LastDay;
		m_NowRecv = pIn.m_NowRecv;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		// Each ToInt32 throws if fewer than four bytes remain at iOffset, so the buffer must hold
		// the whole packet before Read starts.
		m_AttendanceType = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_AttendanceDayCount = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_Month = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_LastDay = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_NowRecv = Read[iOffset];
		iOffset += 1;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_AttendanceType
		iSize += 4;	// m_AttendanceDayCount
		iSize += 4;	// m_Month
		iSize += 4;	// m_LastDay
		iSize += 1;	// m_NowRecv
		return iSize;
	}
}

// EventAttendanceAck
// Seven days of three rewards each, day by day.
public class JPPacketEventAttendanceAck : JPPacket
{
	public const short g_Type = 20603;
	/// <summary>
	/// Always 21 entries; Write, Read, Set and Size all use 21, so changing the length means
	/// changing every loop and the Size multiplier.
	/// </summary>
	public ITEM_BASE_DATA[] m_RewardItem = new ITEM_BASE_DATA[21];
	public int m_RecvCount;
	public int m_RewardType;
	/// <summary>
	/// One raw byte, written directly into the buffer as the last field.
	/// </summary>
	public byte m_RecvFlag;

	public JPPacketEventAttendanceAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		// The array comes first in this packet: with entry width W, m_RecvCount starts at B + 21W
		// and m_RecvFlag 8 bytes after that.
		iOffset += base.Write(Write, iOffset);

		if (m_RewardItem == null)
			m_RewardItem = new ITEM_BASE_DATA[21];
		for (i = 0; i < 21; ++i)
		{
			m_RewardItem[i].Write(Write, iOffset);
			iOffset += m_RewardItem[i].Size();
		}

		MUtil.Write(Write, m_RecvCount, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_RewardType, iOffset);
		iOffset += 4;

		Write[iOffset] = m_RecvFlag;
		iOffset += 1;

		return iOffset;
	}

	/// <summary>
	/// Fills this packet's own 21 slots through each entry's Set, then copies the three trailing
	/// values; pIn's array is not shared.
	/// </summary>
	public void Set(JPPacketEventAttendanceAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		if (m_RewardItem == null)
			m_RewardItem = new ITEM_BASE_DATA[21];
		for (i = 0; i < 21; ++i)
		{
			m_RewardItem[i].Set(pIn.m_RewardItem[i]);
		}
		m_RecvCount = pIn.m_RecvCount;
		m_RewardType = pIn.m_RewardType;
		m_RecvFlag = pIn.m_RecvFlag;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		// The null check only restores a field that was cleared; otherwise Read fills the existing
		// slots.
		if (m_RewardItem == null)
			m_RewardItem = new ITEM_BASE_DATA[21];
		for (i = 0; i < 21; ++i)
		{
			// Each entry reads at iOffset and the offset moves by its Size(), so an entry whose
			// width differs from a fresh one shifts every later field.
			m_RewardItem[i].Read(Read, iOffset);
			iOffset += m_RewardItem[i].Size();
		}

		m_RecvCount = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_RewardType = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_RecvFlag = Read[iOffset];
		iOffset += 1;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		// Follows Write's order of 21 entries, two ints and one byte, so the body is 21 entry
		// widths + 9.
		iSize += new ITEM_BASE_DATA().Size() * 21;	// m_RewardItem
		iSize += 4;	// m_RecvCount
		iSize += 4;	// m_RewardType
		iSize += 1;	// m_RecvFlag
		return iSize;
	}
}

// DailyConnectionRewardDataAck
public class JPPacketDailyConnectionRewardDataAck : JPPacket
{
	public const short g_Type = 20605;
	public Int64 m_DailyConnectionTime;
	public int m_DailyConnectionFlag;

	public JPPacketDailyConnectionRewardDataAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		// The 8-byte value goes first, so the flag starts at B + 8 and the body totals 12 bytes.
		MUtil.Write(Write, m_DailyConnectionTime, iOffset);
		iOffset += 8;

		MUtil.Write(Write, m_DailyConnectionFlag, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketDailyConnectionRewardDataAck pIn)
	{
		base.Set(pIn);

		m_DailyConnectionTime = pIn.m_DailyConnectionTime;
		m_DailyConnectionFlag = pIn.m_DailyConnectionFlag;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		// ToInt64 needs eight bytes at iOffset; a shorter buffer makes it throw before the flag is
		// read.
		m_DailyConnectionTime = System.BitConverter.ToInt64(Read, iOffset);
		iOffset += 8;

		m_DailyConnectionFlag = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 8;	// m_DailyConnectionTime
		iSize += 4;	// m_DailyConnectionFlag
		return iSize;
	}
}

// DailyConnectionRewardReq
public class JPPacketDailyConnectionRewardReq : JPPacket
{
	public const short g_Type = 20610;
	public int m_ConnectionRewardIndex;

	public JPPacketDailyConnectionRewardReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		// The request body is the single 4-byte index, so Size is base + 4.
		MUtil.Write(Write, m_ConnectionRewardIndex, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketDailyConnectionRewardReq pIn)
	{
		base.Set(pIn);

		m_ConnectionRewardIndex = pIn.m_ConnectionRewardIndex;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_ConnectionRewardIndex = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_ConnectionRewardIndex
		return iSize;
	}
}

// DailyConnectionRewardAck
public class JPPacketDailyConnectionRewardAck : JPPacket
{
	public const short g_Type = 20611;
	public int m_DailyConnectionFlag;
	/// <summary>
	/// Two item slots, always both sent after the 4-byte flag.
	/// </summary>
	public ITEM_BASE_DATA[] m_Data = new ITEM_BASE_DATA[2];

	public JPPacketDailyConnectionRewardAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		// The flag goes before the items here, the reverse of the attendance-reward packet's
		// order, so the items start at B + 4.
		MUtil.Write(Write, m_DailyConnectionFlag, iOffset);
		iOffset += 4;

		if (m_Data == null)
			m_Data = new ITEM_BASE_DATA[2];
		for (i = 0; i < 2; ++i)
		{
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	public void Set(JPPacketDailyConnectionRewardAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		m_DailyConnectionFlag = pIn.m_DailyConnectionFlag;
		if (m_Data == null)
			m_Data = new ITEM_BASE_DATA[2];
		for (i = 0; i < 2; ++i)
		{
			m_Data[i].Set(pIn.m_Data[i]);
		}
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		m_DailyConnectionFlag = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		if (m_Data == null)
			m_Data = new ITEM_BASE_DATA[2];
		for (i = 0; i < 2; ++i)
		{
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_DailyConnectionFlag
		// Body is 4 bytes plus two item widths.
		iSize += new ITEM_BASE_DATA().Size() * 2;	// m_Data
		return iSize;
	}
}

// EventAchievementCompleteReq
public class JPPacketEventAchievementCompleteReq : JPPacket
{
	public const short g_Type = 20620;
	public int m_EventAchievementTID;

	public JPPacketEventAchievementCompleteReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		// The body is the one 4-byte achievement id; the Ack class below has no body at all.
		MUtil.Write(Write, m_EventAchievementTID, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketEventAchievementCompleteReq pIn)
	{
		base.Set(pIn);

		m_EventAchievementTID = pIn.m_EventAchievementTID;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_EventAchievementTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_EventAchievementTID
		return iSize;
	}
}

// EventAchievementCompleteAck
public class JPPacketEventAchievementCompleteAck : JPPacket
{
	public const short g_Type = 20621;

	public JPPacketEventAchievementCompleteAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketEventAchievementCompleteAck pIn)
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

// EventAck
public class JPPacketEventAck : JPPacket
{
	public const short g_Type = 20623;
	/// <summary>
	/// A 4-byte int here, unlike the 2-byte counts in the equipment and explore packets; it does
	/// not limit the ten entries Write sends.
	/// </summary>
	public int m_EventCount;
	public EVENT_ITEM_DATA[] m_EventItem = new EVENT_ITEM_DATA[10];

	public JPPacketEventAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_EventCount, iOffset);
		iOffset += 4;

		// A nulled array is rebuilt with ten fresh entries, so a packet whose array was cleared
		// still sends ten default entries.
		if (m_EventItem == null)
			m_EventItem = new EVENT_ITEM_DATA[10];
		for (i = 0; i < 10; ++i)
		{
			m_EventItem[i].Write(Write, iOffset);
			iOffset += m_EventItem[i].Size();
		}

		return iOffset;
	}

	public void Set(JPPacketEventAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		// Copies the count and then all ten entries, including slots past m_EventCount.
		m_EventCount = pIn.m_EventCount;
		if (m_EventItem == null)
			m_EventItem = new EVENT_ITEM_DATA[10];
		for (i = 0; i < 10; ++i)
		{
			m_EventItem[i].Set(pIn.m_EventItem[i]);
		}
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		// The count is read before the entries but Read does not use it; all ten entries are read
		// regardless.
		m_EventCount = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		if (m_EventItem == null)
			m_EventItem = new EVENT_ITEM_DATA[10];
		for (i = 0; i < 10; ++i)
		{
			m_EventItem[i].Read(Read, iOffset);
			iOffset += m_EventItem[i].Size();
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_EventCount
		// A fresh EVENT_ITEM_DATA gives the width used ten times, so Size stays fixed whatever
		// m_EventCount is.
		iSize += new EVENT_ITEM_DATA().Size() * 10;	// m_EventItem
		return iSize;
	}
}

// EventListAck
public class JPPacketEventListAck : JPPacket
{
	public const short g_Type = 20625;
	public int m_EventCount;
	/// <summary>
	/// Ten slots, sent in full after the 4-byte count; this is the same layout as the event item
	/// list but with DB_EVENT_DATA entries.
	/// </summary>
	public DB_EVENT_DATA[] m_EventData = new DB_EVENT_DATA[10];

	public JPPacketEventListAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_EventCount, iOffset);
		iOffset += 4;

		if (m_EventData == null)
			m_EventData = new DB_EVENT_DATA[10];
		for (i = 0; i < 10; ++i)
		{
			m_EventData[i].Write(Write, iOffset);
			iOffset += m_EventData[i].Size();
		}

		return iOffset;
	}

	public void Set(JPPacketEventListAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		m_EventCount = pIn.m_EventCount;
		if (m_EventData == null)
			m_EventData = new DB_EVENT_DATA[10];
		for (i = 0; i < 10; ++i)
		{
			m_EventData[i].Set(pIn.m_EventData[i]);
		}
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		m_EventCount = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		if (m_EventData == null)
			m_EventData = new DB_EVENT_DATA[10];
		// Ten DB_EVENT_DATA entries are read at their own widths, so the buffer must hold B + 4 +
		// ten entry widths.
		for (i = 0; i < 10; ++i)
		{
			m_EventData[i].Read(Read, iOffset);
			iOffset += m_EventData[i].Size();
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_EventCount
		iSize += new DB_EVENT_DATA().Size() * 10;	// m_EventData
		return iSize;
	}
}

// EventItemBuyReq
public class JPPacketEventItemBuyReq : JPPacket
{
	public const short g_Type = 20630;
	public int m_EventID;
	public int m_ItemIdx;

	public JPPacketEventItemBuyReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_EventID, iOffset);
		iOffset += 4;

		// Event id first, then item index; Read takes them in the same order, so the body is 8
		// bytes.
		MUtil.Write(Write, m_ItemIdx, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketEventItemBuyReq pIn)
	{
		base.Set(pIn);

		m_EventID = pIn.m_EventID;
		m_ItemIdx = pIn.m_ItemIdx;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_EventID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_ItemIdx = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_EventID
		iSize += 4;	// m_ItemIdx
		return iSize;
	}
}

// EventItemBuyAck
public class JPPacketEventItemBuyAck : JPPacket
{
	public const short g_Type = 20631;
	/// <summary>
	/// Ten item slots with no count field beside them; Write and Read always move all ten entries.
	/// </summary>
	public ITEM_BASE_DATA[] m_Data = new ITEM_BASE_DATA[10];

	public JPPacketEventItemBuyAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		if (m_Data == null)
			m_Data = new ITEM_BASE_DATA[10];
		for (i = 0; i < 10; ++i)
		{
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	public void Set(JPPacketEventItemBuyAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		// Keeps this packet's own ten slots and copies pIn's entries into them one by one.
		if (m_Data == null)
			m_Data = new ITEM_BASE_DATA[10];
		for (i = 0; i < 10; ++i)
		{
			m_Data[i].Set(pIn.m_Data[i]);
		}
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		if (m_Data == null)
			m_Data = new ITEM_BASE_DATA[10];
		for (i = 0; i < 10; ++i)
		{
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += new ITEM_BASE_DATA().Size() * 10;	// m_Data
		return iSize;
	}
}

// EventDungeonDataAck
public class JPPacketEventDungeonDataAck : JPPacket
{
	public const short g_Type = 20641;
	/// <summary>
	/// Two bytes, followed directly by the 8-byte time with no padding: the time sits at B + 2 and
	/// the body is 10 bytes.
	/// </summary>
	public Int16 m_EventDungeonStage;
	public Int64 m_EventDungeonTime;

	public JPPacketEventDungeonDataAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_EventDungeonStage, iOffset);
		iOffset += 2;

		MUtil.Write(Write, m_EventDungeonTime, iOffset);
		iOffset += 8;

		return iOffset;
	}

	public void Set(JPPacketEventDungeonDataAck pIn)
	{
		base.Set(pIn);

		m_EventDungeonStage = pIn.m_EventDungeonStage;
		m_EventDungeonTime = pIn.m_EventDungeonTime;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		// Stage is read as Int16 and the time as Int64 straight after it, matching Write with no
		// gap.
		m_EventDungeonStage = System.BitConverter.ToInt16(Read, iOffset);
		iOffset += 2;

		m_EventDungeonTime = System.BitConverter.ToInt64(Read, iOffset);
		iOffset += 8;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 2;	// m_EventDungeonStage
		iSize += 8;	// m_EventDungeonTime
		return iSize;
	}
}

// EventDungeonStartReq
public class JPPacketEventDungeonStartReq : JPPacket
{
	public const short g_Type = 20650;
	/// <summary>
	/// Same 2-byte width as in the data packet, so a stage above 32767 cannot be carried.
	/// </summary>
	public Int16 m_EventDungeonStage;

	public JPPacketEventDungeonStartReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_EventDungeonStage, iOffset);
		iOffset += 2;

		return iOffset;
	}

	public void Set(JPPacketEventDungeonStartReq pIn)
	{
		base.Set(pIn);

		m_EventDungeonStage = pIn.m_EventDungeonStage;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_EventDungeonStage = System.BitConverter.ToInt16(Read, iOffset);
		iOffset += 2;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 2;	// m_EventDungeonStage
		return iSize;
	}
}

// EventDungeonStartAck
public class JPPacketEventDungeonStartAck : JPPacket
{
	public const short g_Type = 20651;

	public JPPacketEventDungeonStartAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketEventDungeonStartAck pIn)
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

// EventDungeonEndReq
public class JPPacketEventDungeonEndReq : JPPacket
{
	/// <summary>
	/// No body: only the base part is written and read, and Size equals the base size.
	/// </summary>
	public const short g_Type = 20660;

	public JPPacketEventDungeonEndReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketEventDungeonEndReq pIn)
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

// EventDungeonEndAck
public class JPPacketEventDungeonEndAck : JPPacket
{
	public const short g_Type = 20661;
	public int m_RewardCount;
	/// <summary>
	/// Fifty reward slots, always all sent, between the 4-byte count and the 2-byte stage.
	/// </summary>
	public ITEM_BASE_DATA[] m_Reward = new ITEM_BASE_DATA[50];
	public Int16 m_OpenEventDungeonStage;
	public int m_Score;

	public JPPacketEventDungeonEndAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		// Starting from 0, if base.Write returns B, the count lands at B and the first reward at
		// B+4.
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_RewardCount, iOffset);
		iOffset += 4;

		if (m_Reward == null)
			m_Reward = new ITEM_BASE_DATA[50];
		for (i = 0; i < 50; ++i)
		{
			m_Reward[i].Write(Write, iOffset);
			iOffset += m_Reward[i].Size();
		}

		// The stage follows all fifty rewards: with entry width W it starts at B + 4 + 50W, and
		// the score at B + 6 + 50W.
		MUtil.Write(Write, m_OpenEventDungeonStage, iOffset);
		iOffset += 2;

		MUtil.Write(Write, m_Score, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketEventDungeonEndAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		// The count is copied alongside all fifty rewards; slots past the count are copied too.
		m_RewardCount = pIn.m_RewardCount;
		if (m_Reward == null)
			m_Reward = new ITEM_BASE_DATA[50];
		for (i = 0; i < 50; ++i)
		{
			m_Reward[i].Set(pIn.m_Reward[i]);
		}
		m_OpenEventDungeonStage = pIn.m_OpenEventDungeonStage;
		m_Score = pIn.m_Score;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		// m_RewardCount is read but does not stop the loop; all fifty rewards are read.
		m_RewardCount = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		if (m_Reward == null)
			m_Reward = new ITEM_BASE_DATA[50];
		for (i = 0; i < 50; ++i)
		{
			m_Reward[i].Read(Read, iOffset);
			iOffset += m_Reward[i].Size();
		}

		m_OpenEventDungeonStage = System.BitConverter.ToInt16(Read, iOffset);
		iOffset += 2;

		m_Score = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_RewardCount
		// Total body is 10 bytes plus fifty entry widths, in Write's order of count, rewards,
		// stage and score.
		iSize += new ITEM_BASE_DATA().Size() * 50;	// m_Reward
		iSize += 2;	// m_OpenEventDungeonStage
		iSize += 4;	// m_Score
		return iSize;
	}
}

// SpecialMissionDataAck
public class JPPacketSpecialMissionDataAck : JPPacket
{
	public const short g_Type = 20671;
	public SPECIAL_MISSION_DATA m_Data;

	public JPPacketSpecialMissionDataAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		m_Data.Write(Write, iOffset);
		iOffset += m_Data.Size();

		return iOffset;
	}

	public void Set(JPPacketSpecialMissionDataAck pIn)
	{
		base.Set(pIn);

		// Copies through m_Data's own Set rather than assigning pIn's m_Data.
		m_Data.Set(pIn.m_Data);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_Data.Read(Read, iOffset);
		iOffset += m_Data.Size();

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		// Takes the width from this packet's own m_Data, not from a fresh instance as the array
		// packets do.
		iSize += m_Data.Size();	// m_Data
		return iSize;
	}
}

// SpecialMissionRewardReq
public class JPPacketSpecialMissionRewardReq : JPPacket
{
	public const short g_Type = 20680;
	public int m_iSpecialMissionIdx;

	public JPPacketSpecialMissionRewardReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		// Body is one 4-byte index, so Size is base + 4.
		MUtil.Write(Write, m_iSpecialMissionIdx, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketSpecialMissionRewardReq pIn)
	{
		base.Set(pIn);

		m_iSpecialMissionIdx = pIn.m_iSpecialMissionIdx;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_iSpecialMissionIdx = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_iSpecialMissionIdx
		return iSize;
	}
}

// SpecialMissionRewardAck
public class JPPacketSpecialMissionRewardAck : JPPacket
{
	public const short g_Type = 20681;
	/// <summary>
	/// One reward entry; the body is exactly that entry's Size().
	/// </summary>
	public ITEM_BASE_DATA m_Reward;

	public JPPacketSpecialMissionRewardAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		m_Reward.Write(Write, iOffset);
		iOffset += m_Reward.Size();

		return iOffset;
	}

	public void Set(JPPacketSpecialMissionRewardAck pIn)
	{
		base.Set(pIn);

		m_Reward.Set(pIn.m_Reward);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_Reward.Read(Read, iOffset);
		iOffset += m_Reward.Size();

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += m_Reward.Size();	// m_Reward
		return iSize;
	}
}
