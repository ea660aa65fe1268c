/*
 * Encodes and decodes the arena packets: requests and replies for the main screen, own and
 * top-player info, recommended opponents, defense slots, battles, revenge, rankings, records and
 * paid ticket or cool-time purchases. Each class writes the shared header through base.Write and
 * then its body fields at fixed widths in declaration order, and Read consumes them in the same
 * order, so the two methods must stay in step field for field. Write and Read return the offset
 * just past the body, not a byte count. Many of the packets carry only the header. Arrays always
 * go out at full length behind a separate 16-bit count, and in every request/reply pair here the
 * reply's g_Type is the request's plus one.
 */
using System;

// ArenaMainReq
public class JPPacketArenaMainReq : JPPacket
{
	/// <summary>
	/// This request has no body: the whole packet is the 8-byte header, so Size() returns 8.
	/// </summary>
	public const short g_Type = 20900;

	public JPPacketArenaMainReq() : base() { }

	/// <summary>
	/// Returns iOffset + 8; called at offset 0 it yields 8, which matches Size().
	/// </summary>
	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	/// <summary>
	/// Copies only the header, since the class has no body fields.
	/// </summary>
	public void Set(JPPacketArenaMainReq pIn)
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

// ArenaMainAck
public class JPPacketArenaMainAck : JPPacket
{
	/// <summary>
	/// The reply type is the request's 20900 plus one, the pattern every request/reply pair in this
	/// file follows.
	/// </summary>
	public const short g_Type = 20901;

	public JPPacketArenaMainAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketArenaMainAck pIn)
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

// ArenaMyInfoAck
public class JPPacketArenaMyInfoAck : JPPacket
{
	public const short g_Type = 20903;
	/// <summary>
	/// Created up front so that Write and Size work on a new packet; Read replaces this object
	/// rather than filling it.
	/// </summary>
	public ARENA_USER_DATA m_Data = new ARENA_USER_DATA();
	/// <summary>
	/// Eight bytes on the wire, placed after the user record.
	/// </summary>
	public Int64 m_RewardRemainSecond;

	public JPPacketArenaMyInfoAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		// Recreated if a caller cleared it, so the body is still written at full width with a
		// default record.
		if (m_Data == null)
			m_Data = new ARENA_USER_DATA();
		m_Data.Write(Write, iOffset);
		iOffset += m_Data.Size();

		// This field must come after the record, because Read expects it at offset header plus
		// record size.
		MUtil.Write(Write, m_RewardRemainSecond, iOffset);
		iOffset += 8;

		return iOffset;
	}

	public void Set(JPPacketArenaMyInfoAck pIn)
	{
		base.Set(pIn);

		// Set copies into this packet's existing record, whereas Read swaps in a new one.
		if (m_Data == null)
			m_Data = new ARENA_USER_DATA();
		m_Data.Set(pIn.m_Data);
		m_RewardRemainSecond = pIn.m_RewardRemainSecond;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		// Header first; the record then starts 8 bytes past the incoming offset.
		iOffset += base.Read(Read, iOffset);

		// A new record each time: whoever kept the previous one keeps it unchanged.
		m_Data = new ARENA_USER_DATA();
		m_Data.Read(Read, iOffset);
		iOffset += m_Data.Size();

		// Its position depends on ARENA_USER_DATA.Size(), so any change in the record's width
		// moves this field.
		m_RewardRemainSecond = System.BitConverter.ToInt64(Read, iOffset);
		iOffset += 8;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		// Size() can allocate m_Data, so calling it on a packet whose record was nulled changes
		// the packet.
		if (m_Data == null)
			m_Data = new ARENA_USER_DATA();
		iSize += m_Data.Size();	// m_Data
		iSize += 8;	// m_RewardRemainSecond
		return iSize;
	}
}

// ArenaTopPlayerInfoAck
public class JPPacketArenaTopPlayerInfoAck : JPPacket
{
	public const short g_Type = 20905;
	/// <summary>
	/// Uses the same record handling as the info reply, but without the trailing time field.
	/// </summary>
	public ARENA_USER_DATA m_Data = new ARENA_USER_DATA();

	public JPPacketArenaTopPlayerInfoAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		if (m_Data == null)
			m_Data = new ARENA_USER_DATA();
		m_Data.Write(Write, iOffset);
		iOffset += m_Data.Size();

		return iOffset;
	}

	public void Set(JPPacketArenaTopPlayerInfoAck pIn)
	{
		base.Set(pIn);

		if (m_Data == null)
			m_Data = new ARENA_USER_DATA();
		m_Data.Set(pIn.m_Data);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		// A new record each time: whoever kept the previous one keeps it unchanged.
		m_Data = new ARENA_USER_DATA();
		m_Data.Read(Read, iOffset);
		iOffset += m_Data.Size();

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		if (m_Data == null)
			m_Data = new ARENA_USER_DATA();
		iSize += m_Data.Size();	// m_Data
		return iSize;
	}
}

// ArenaDataAck
public class JPPacketArenaDataAck : JPPacket
{
	public const short g_Type = 20907;
	/// <summary>
	/// Written as 4 bytes and followed by the 8-byte m_ArenaEnterNextTime, which gives 8 + 4 + 8 =
	/// 20 bytes with no padding.
	/// </summary>
	public int m_ArenaCount;
	public Int64 m_ArenaEnterNextTime;

	public JPPacketArenaDataAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_ArenaCount, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_ArenaEnterNextTime, iOffset);
		iOffset += 8;

		// Written at offset 100, the header moves iOffset to 108, the count to 112 and the time to
		// 120. The method returns 120, the end position, and the packet length is 120 - 100 = 20.
		return iOffset;
	}

	public void Set(JPPacketArenaDataAck pIn)
	{
		base.Set(pIn);

		m_ArenaCount = pIn.m_ArenaCount;
		m_ArenaEnterNextTime = pIn.m_ArenaEnterNextTime;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		// Mirrors Write: the 4-byte count, then the 8-byte time, ending 12 bytes past the header.
		m_ArenaCount = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_ArenaEnterNextTime = System.BitConverter.ToInt64(Read, iOffset);
		iOffset += 8;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_ArenaCount
		iSize += 8;	// m_ArenaEnterNextTime
		return iSize;
	}
}

// GetTargetGuildSkillAck
public class JPPacketGetTargetGuildSkillAck : JPPacket
{
	public const short g_Type = 20909;
	/// <summary>
	/// Seven 4-byte ints. The count 7 is fixed separately in Write, Set, Read and Size, so all four
	/// must change together.
	/// </summary>
	public int[] m_GuildSkill = new int[7];

	public JPPacketGetTargetGuildSkillAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		if (m_GuildSkill == null)
			m_GuildSkill = new int[7];
		for (i = 0; i < 7; ++i)
		{
			MUtil.Write(Write, m_GuildSkill[i], iOffset);
			iOffset += 4;
		}

		return iOffset;
	}

	public void Set(JPPacketGetTargetGuildSkillAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		if (m_GuildSkill == null)
			m_GuildSkill = new int[7];
		// Indexes pIn's array up to 7, so pIn must also hold at least seven entries.
		for (i = 0; i < 7; ++i)
			m_GuildSkill[i] = pIn.m_GuildSkill[i];
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		// Keeps and refills the existing array, so a caller holding it sees the new values.
		if (m_GuildSkill == null)
			m_GuildSkill = new int[7];
		for (i = 0; i < 7; ++i)
		{
			m_GuildSkill[i] = System.BitConverter.ToInt32(Read, iOffset);
			iOffset += 4;
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		// 8 + 4 × 7 = 36 bytes.
		iSize += 4 * 7;	// m_GuildSkill
		return iSize;
	}
}

// ArenaRecommendListReq
public class JPPacketArenaRecommendListReq : JPPacket
{
	public const short g_Type = 20910;

	public JPPacketArenaRecommendListReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketArenaRecommendListReq pIn)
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

// ArenaRecommendListAck
public class JPPacketArenaRecommendListAck : JPPacket
{
	public const short g_Type = 20911;
	public Int16 m_DataCount;
	/// <summary>
	/// Four records, all created by the constructor so every slot can be written from the start.
	/// </summary>
	public ARENA_USER_DATA[] m_Data = new ARENA_USER_DATA[4];

	public JPPacketArenaRecommendListAck() : base()
	{
		for (int i = 0; i < 4; ++i)
			m_Data[i] = new ARENA_USER_DATA();
	}

	/// <summary>
	/// Writes the count and then all four slots. A count of 2 still sends four records, and the
	/// last two carry whatever they hold.
	/// </summary>
	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_DataCount, iOffset);
		iOffset += 2;

		if (m_Data == null)
			m_Data = new ARENA_USER_DATA[4];
		for (i = 0; i < 4; ++i)
		{
			// A slot a caller set to null gets a default record, so the body keeps its full width.
			if (m_Data[i] == null)
				m_Data[i] = new ARENA_USER_DATA();
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	public void Set(JPPacketArenaRecommendListAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		m_DataCount = pIn.m_DataCount;
		if (m_Data == null)
			m_Data = new ARENA_USER_DATA[4];
		for (i = 0; i < 4; ++i)
		{
			if (m_Data[i] == null)
				m_Data[i] = new ARENA_USER_DATA();
			m_Data[i].Set(pIn.m_Data[i]);
		}
	}

	/// <summary>
	/// After Read every slot holds a new record, and the array itself is kept unless it was null.
	/// </summary>
	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		m_DataCount = System.BitConverter.ToInt16(Read, iOffset);
		iOffset += 2;

		// Allocates only the array, and only when it is missing; each slot is then given a new
		// record below.
		if (m_Data == null)
			m_Data = new ARENA_USER_DATA[4];
		for (i = 0; i < 4; ++i)
		{
			m_Data[i] = new ARENA_USER_DATA();	// kept references stay unchanged
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 2;	// m_DataCount
		// Measured on a new record, so the result does not depend on what the slots hold. This
		// holds only while every ARENA_USER_DATA has the same width.
		iSize += new ARENA_USER_DATA().Size() * 4;	// m_Data
		return iSize;
	}
}

// ArenaSetDefenseSlotReq
public class JPPacketArenaSetDefenseSlotReq : JPPacket
{
	public const short g_Type = 20920;
	/// <summary>
	/// Five 4-byte slot values, 8 + 20 = 28 bytes in all.
	/// </summary>
	public int[] m_DefenseSlot = new int[5];

	public JPPacketArenaSetDefenseSlotReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		if (m_DefenseSlot == null)
			m_DefenseSlot = new int[5];
		for (i = 0; i < 5; ++i)
		{
			MUtil.Write(Write, m_DefenseSlot[i], iOffset);
			iOffset += 4;
		}

		return iOffset;
	}

	public void Set(JPPacketArenaSetDefenseSlotReq pIn)
	{
		int i = 0;
		base.Set(pIn);

		if (m_DefenseSlot == null)
			m_DefenseSlot = new int[5];
		// Reads pIn's first five entries, so pIn's array must hold at least five.
		for (i = 0; i < 5; ++i)
			m_DefenseSlot[i] = pIn.m_DefenseSlot[i];
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		if (m_DefenseSlot == null)
			m_DefenseSlot = new int[5];
		// Refills the existing five-int array in place.
		for (i = 0; i < 5; ++i)
		{
			m_DefenseSlot[i] = System.BitConverter.ToInt32(Read, iOffset);
			iOffset += 4;
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4 * 5;	// m_DefenseSlot
		return iSize;
	}
}

// ArenaSetDefenseSlotAck
public class JPPacketArenaSetDefenseSlotAck : JPPacket
{
	public const short g_Type = 20921;

	public JPPacketArenaSetDefenseSlotAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketArenaSetDefenseSlotAck pIn)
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

// ArenaReservedBattleReq
public class JPPacketArenaReservedBattleReq : JPPacket
{
	public const short g_Type = 20930;
	/// <summary>
	/// Occupies a fixed 64-byte field on the wire whatever the string's length.
	/// </summary>
	public string m_TargetNickName;

	public JPPacketArenaReservedBattleReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.WriteString(Write, m_TargetNickName, iOffset, 64);
		// Advances by the field width rather than by anything measured from the string, so later
		// fields keep fixed positions.
		iOffset += 64;

		return iOffset;
	}

	public void Set(JPPacketArenaReservedBattleReq pIn)
	{
		base.Set(pIn);

		m_TargetNickName = pIn.m_TargetNickName;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		// ReadString is given the same 64-byte width that Write uses; the two widths must match.
		m_TargetNickName = MUtil.ReadString(Read, iOffset, 64);
		iOffset += 64;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		// 8 + 64 = 72 bytes for the whole packet.
		iSize += 64;	// m_TargetNickName
		return iSize;
	}
}

// ArenaReservedBattleAck
public class JPPacketArenaReservedBattleAck : JPPacket
{
	public const short g_Type = 20931;

	public JPPacketArenaReservedBattleAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketArenaReservedBattleAck pIn)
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

// ArenaRevengeReq
public class JPPacketArenaRevengeReq : JPPacket
{
	public const short g_Type = 20940;
	/// <summary>
	/// A 4-byte index after the header, 12 bytes in all.
	/// </summary>
	public int m_ArenaIndex;

	public JPPacketArenaRevengeReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_ArenaIndex, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketArenaRevengeReq pIn)
	{
		base.Set(pIn);

		m_ArenaIndex = pIn.m_ArenaIndex;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_ArenaIndex = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_ArenaIndex
		return iSize;
	}
}

// ArenaRevengeAck
public class JPPacketArenaRevengeAck : JPPacket
{
	public const short g_Type = 20941;
	public string m_NickName;
	public int m_UserLevel;
	public int m_Rank;
	/// <summary>
	/// Win and loss counts are 16-bit on the wire, unlike level and rank, which take 4 bytes each.
	/// </summary>
	public Int16 m_WinCount;
	public Int16 m_LoseCount;
	public DB_CHARACTER_DATA m_LeaderSlot;
	public DB_CHARACTER_DATA[] m_DefenseSlot = new DB_CHARACTER_DATA[5];

	public JPPacketArenaRevengeAck() : base() { }

	/// <summary>
	/// Fields go out in the order name, level, rank, wins, losses, leader, then five defense
	/// records; Read must follow the same order.
	/// </summary>
	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		MUtil.WriteString(Write, m_NickName, iOffset, 64);
		iOffset += 64;

		MUtil.Write(Write, m_UserLevel, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_Rank, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_WinCount, iOffset);
		iOffset += 2;

		MUtil.Write(Write, m_LoseCount, iOffset);
		iOffset += 2;

		m_LeaderSlot.Write(Write, iOffset);
		iOffset += m_LeaderSlot.Size();

		if (m_DefenseSlot == null)
			m_DefenseSlot = new DB_CHARACTER_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			// Write advances by each record's own Size(), while Size() multiplies a new record's
			// width by five. The two agree only while every record has the same width.
			m_DefenseSlot[i].Write(Write, iOffset);
			iOffset += m_DefenseSlot[i].Size();
		}

		return iOffset;
	}

	public void Set(JPPacketArenaRevengeAck pIn)
	{
		// Copies the plain fields, then each record through its own Set, so the records stay this
		// packet's own.
		int i = 0;
		base.Set(pIn);

		m_NickName = pIn.m_NickName;
		m_UserLevel = pIn.m_UserLevel;
		m_Rank = pIn.m_Rank;
		m_WinCount = pIn.m_WinCount;
		m_LoseCount = pIn.m_LoseCount;
		m_LeaderSlot.Set(pIn.m_LeaderSlot);
		if (m_DefenseSlot == null)
			m_DefenseSlot = new DB_CHARACTER_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			m_DefenseSlot[i].Set(pIn.m_DefenseSlot[i]);
		}
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		m_NickName = MUtil.ReadString(Read, iOffset, 64);
		iOffset += 64;

		m_UserLevel = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_Rank = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_WinCount = System.BitConverter.ToInt16(Read, iOffset);
		iOffset += 2;

		m_LoseCount = System.BitConverter.ToInt16(Read, iOffset);
		iOffset += 2;

		// Fills the existing leader record in place, unlike the arena user replies, which replace
		// their records on Read.
		m_LeaderSlot.Read(Read, iOffset);
		iOffset += m_LeaderSlot.Size();

		if (m_DefenseSlot == null)
			m_DefenseSlot = new DB_CHARACTER_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			m_DefenseSlot[i].Read(Read, iOffset);
			iOffset += m_DefenseSlot[i].Size();
		}

		return iOffset;
	}

	/// <summary>
	/// Fixed part: 8 header + 64 name + 4 level + 4 rank + 2 wins + 2 losses = 84 bytes, followed
	/// by one leader record and five defense records.
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += 64;	// m_NickName
		iSize += 4;	// m_UserLevel
		iSize += 4;	// m_Rank
		iSize += 2;	// m_WinCount
		iSize += 2;	// m_LoseCount
		iSize += m_LeaderSlot.Size();	// m_LeaderSlot
		iSize += new DB_CHARACTER_DATA().Size() * 5;	// m_DefenseSlot
		return iSize;
	}
}

// ArenaStartRevengeReq
public class JPPacketArenaStartRevengeReq : JPPacket
{
	public const short g_Type = 20950;
	/// <summary>
	/// Same 12-byte shape as the revenge request and the finish-revenge request.
	/// </summary>
	public int m_ArenaIndex;

	public JPPacketArenaStartRevengeReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_ArenaIndex, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketArenaStartRevengeReq pIn)
	{
		base.Set(pIn);

		m_ArenaIndex = pIn.m_ArenaIndex;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_ArenaIndex = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_ArenaIndex
		return iSize;
	}
}

// ArenaStartRevengeAck
public class JPPacketArenaStartRevengeAck : JPPacket
{
	public const short g_Type = 20951;

	public JPPacketArenaStartRevengeAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketArenaStartRevengeAck pIn)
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

// ArenaFinishRevengeReq
public class JPPacketArenaFinishRevengeReq : JPPacket
{
	/// <summary>
	/// Carries the same 4-byte index as the revenge and start-revenge requests.
	/// </summary>
	public const short g_Type = 20960;
	public int m_ArenaIndex;

	public JPPacketArenaFinishRevengeReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_ArenaIndex, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketArenaFinishRevengeReq pIn)
	{
		base.Set(pIn);

		m_ArenaIndex = pIn.m_ArenaIndex;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_ArenaIndex = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_ArenaIndex
		return iSize;
	}
}

// ArenaFinishRevengeAck
public class JPPacketArenaFinishRevengeAck : JPPacket
{
	public const short g_Type = 20961;

	public JPPacketArenaFinishRevengeAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketArenaFinishRevengeAck pIn)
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

// ArenaStartBattleReq
public class JPPacketArenaStartBattleReq : JPPacket
{
	public const short g_Type = 20970;
	/// <summary>
	/// Same fixed 64-byte name field as the reserved-battle request, so this packet is also 72
	/// bytes.
	/// </summary>
	public string m_TargetNickName;

	public JPPacketArenaStartBattleReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.WriteString(Write, m_TargetNickName, iOffset, 64);
		iOffset += 64;

		return iOffset;
	}

	public void Set(JPPacketArenaStartBattleReq pIn)
	{
		base.Set(pIn);

		m_TargetNickName = pIn.m_TargetNickName;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_TargetNickName = MUtil.ReadString(Read, iOffset, 64);
		iOffset += 64;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 64;	// m_TargetNickName
		return iSize;
	}
}

// ArenaStartBattleAck
public class JPPacketArenaStartBattleAck : JPPacket
{
	public const short g_Type = 20971;

	public JPPacketArenaStartBattleAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketArenaStartBattleAck pIn)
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

// ArenaEndBattleReq
public class JPPacketArenaEndBattleReq : JPPacket
{
	public const short g_Type = 20980;
	/// <summary>
	/// A 16-bit value sent before the 8-byte time; the body is 10 bytes and the packet 18.
	/// </summary>
	public Int16 m_Win;
	public Int64 m_BattleTime;

	public JPPacketArenaEndBattleReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_Win, iOffset);
		iOffset += 2;

		MUtil.Write(Write, m_BattleTime, iOffset);
		iOffset += 8;

		return iOffset;
	}

	public void Set(JPPacketArenaEndBattleReq pIn)
	{
		base.Set(pIn);

		m_Win = pIn.m_Win;
		m_BattleTime = pIn.m_BattleTime;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_Win = System.BitConverter.ToInt16(Read, iOffset);
		iOffset += 2;

		m_BattleTime = System.BitConverter.ToInt64(Read, iOffset);
		iOffset += 8;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 2;	// m_Win
		iSize += 8;	// m_BattleTime
		return iSize;
	}
}

// ArenaEndBattleAck
public class JPPacketArenaEndBattleAck : JPPacket
{
	public const short g_Type = 20981;
	/// <summary>
	/// Travels as a signed 32-bit int, so negative values keep their sign between Write and Read.
	/// </summary>
	public int m_ModifyRank;

	public JPPacketArenaEndBattleAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_ModifyRank, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketArenaEndBattleAck pIn)
	{
		base.Set(pIn);

		m_ModifyRank = pIn.m_ModifyRank;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		// Read back in the one position Write used, directly after the header.
		m_ModifyRank = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_ModifyRank
		return iSize;
	}
}

// ArenaTopRankListReq
public class JPPacketArenaTopRankListReq : JPPacket
{
	public const short g_Type = 20990;
	/// <summary>
	/// A 4-byte page number; the packet is 12 bytes.
	/// </summary>
	public int m_Page;

	public JPPacketArenaTopRankListReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_Page, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketArenaTopRankListReq pIn)
	{
		base.Set(pIn);

		m_Page = pIn.m_Page;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_Page = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_Page
		return iSize;
	}
}

// ArenaTopRankListAck
public class JPPacketArenaTopRankListAck : JPPacket
{
	public const short g_Type = 20991;
	public Int16 m_DataCount;
	/// <summary>
	/// Five records, all created by the constructor; handled the same way as the recommend list,
	/// but with five slots instead of four.
	/// </summary>
	public ARENA_USER_DATA[] m_Data = new ARENA_USER_DATA[5];

	public JPPacketArenaTopRankListAck() : base()
	{
		for (int i = 0; i < 5; ++i)
			m_Data[i] = new ARENA_USER_DATA();
	}

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_DataCount, iOffset);
		iOffset += 2;

		if (m_Data == null)
			m_Data = new ARENA_USER_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			if (m_Data[i] == null)
				m_Data[i] = new ARENA_USER_DATA();
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	public void Set(JPPacketArenaTopRankListAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		m_DataCount = pIn.m_DataCount;
		if (m_Data == null)
			m_Data = new ARENA_USER_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			if (m_Data[i] == null)
				m_Data[i] = new ARENA_USER_DATA();
			m_Data[i].Set(pIn.m_Data[i]);
		}
	}

	/// <summary>
	/// Same rebuild-on-read pattern as the recommend list, with five slots.
	/// </summary>
	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		m_DataCount = System.BitConverter.ToInt16(Read, iOffset);
		iOffset += 2;

		if (m_Data == null)
			m_Data = new ARENA_USER_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			m_Data[i] = new ARENA_USER_DATA();	// kept references stay unchanged
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 2;	// m_DataCount
		// 8 + 2 + 5 record widths, measured on a new record.
		iSize += new ARENA_USER_DATA().Size() * 5;	// m_Data
		return iSize;
	}
}

// ArenaRecordReq
public class JPPacketArenaRecordReq : JPPacket
{
	public const short g_Type = 21000;

	public JPPacketArenaRecordReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketArenaRecordReq pIn)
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

// ArenaRecordAck
public class JPPacketArenaRecordAck : JPPacket
{
	public const short g_Type = 21001;
	public Int16 m_DataCount;
	/// <summary>
	/// Twenty records sent in full after the 16-bit count, whatever m_DataCount holds.
	/// </summary>
	public ARENA_RECORD_DATA[] m_Data = new ARENA_RECORD_DATA[20];

	public JPPacketArenaRecordAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_DataCount, iOffset);
		iOffset += 2;

		if (m_Data == null)
			m_Data = new ARENA_RECORD_DATA[20];
		// Each step advances by that record's own Size(), while Size() assumes twenty records of
		// equal width.
		for (i = 0; i < 20; ++i)
		{
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	public void Set(JPPacketArenaRecordAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		m_DataCount = pIn.m_DataCount;
		if (m_Data == null)
			m_Data = new ARENA_RECORD_DATA[20];
		for (i = 0; i < 20; ++i)
		{
			m_Data[i].Set(pIn.m_Data[i]);
		}
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		m_DataCount = System.BitConverter.ToInt16(Read, iOffset);
		iOffset += 2;

		if (m_Data == null)
			m_Data = new ARENA_RECORD_DATA[20];
		for (i = 0; i < 20; ++i)
		{
			// Reads each record in place rather than replacing it, so the array's elements stay
			// the same objects across reads.
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 2;	// m_DataCount
		// 8 + 2 + 20 times the width of a new record.
		iSize += new ARENA_RECORD_DATA().Size() * 20;	// m_Data
		return iSize;
	}
}

// ArenaRecordDetailReq
public class JPPacketArenaRecordDetailReq : JPPacket
{
	public const short g_Type = 21010;
	public int m_ArenaIndex;

	public JPPacketArenaRecordDetailReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_ArenaIndex, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketArenaRecordDetailReq pIn)
	{
		base.Set(pIn);

		m_ArenaIndex = pIn.m_ArenaIndex;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_ArenaIndex = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_ArenaIndex
		return iSize;
	}
}

// ArenaRecordDetailAck
public class JPPacketArenaRecordDetailAck : JPPacket
{
	public const short g_Type = 21011;
	/// <summary>
	/// A single detail record whose Size() decides the packet length.
	/// </summary>
	public ARENA_RECORD_DETAIL m_Data;

	public JPPacketArenaRecordDetailAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		m_Data.Write(Write, iOffset);
		iOffset += m_Data.Size();

		return iOffset;
	}

	public void Set(JPPacketArenaRecordDetailAck pIn)
	{
		base.Set(pIn);

		// Copies into this packet's own record instead of taking pIn's reference.
		m_Data.Set(pIn.m_Data);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		// Reads into the existing record rather than a new one.
		m_Data.Read(Read, iOffset);
		iOffset += m_Data.Size();

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		// Uses the current record's Size(), so the length follows whatever width m_Data reports.
		iSize += m_Data.Size();	// m_Data
		return iSize;
	}
}

// BuyArenaEnterTicketReq
public class JPPacketBuyArenaEnterTicketReq : JPPacket
{
	/// <summary>
	/// Header-only purchase request; its reply 21021 is header-only too, so that reply can carry
	/// its outcome only in the header fields.
	/// </summary>
	public const short g_Type = 21020;

	public JPPacketBuyArenaEnterTicketReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketBuyArenaEnterTicketReq pIn)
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

// BuyArenaEnterTicketAck
public class JPPacketBuyArenaEnterTicketAck : JPPacket
{
	public const short g_Type = 21021;

	public JPPacketBuyArenaEnterTicketAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketBuyArenaEnterTicketAck pIn)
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

// BuyArenaCoolTimeReq
public class JPPacketBuyArenaCoolTimeReq : JPPacket
{
	/// <summary>
	/// Header-only, like the ticket purchase; its reply 21031 has no body either.
	/// </summary>
	public const short g_Type = 21030;

	public JPPacketBuyArenaCoolTimeReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketBuyArenaCoolTimeReq pIn)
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

// BuyArenaCoolTimeAck
public class JPPacketBuyArenaCoolTimeAck : JPPacket
{
	public const short g_Type = 21031;

	public JPPacketBuyArenaCoolTimeAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketBuyArenaCoolTimeAck pIn)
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

// ArenaPaymentInfoReq
public class JPPacketArenaPaymentInfoReq : JPPacket
{
	/// <summary>
	/// Header-only request whose reply carries four ints.
	/// </summary>
	public const short g_Type = 21040;

	public JPPacketArenaPaymentInfoReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketArenaPaymentInfoReq pIn)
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

// ArenaPaymentInfoAck
public class JPPacketArenaPaymentInfoAck : JPPacket
{
	public const short g_Type = 21041;
	/// <summary>
	/// Four 4-byte ints written in declaration order, 8 + 16 = 24 bytes in all.
	/// </summary>
	public int m_CoolTimePaymentTID;
	public int m_CoolTimePaymentAmount;
	public int m_LimitEnterPaymentTID;
	public int m_LimitEnterPaymentAmount;

	public JPPacketArenaPaymentInfoAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_CoolTimePaymentTID, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_CoolTimePaymentAmount, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_LimitEnterPaymentTID, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_LimitEnterPaymentAmount, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketArenaPaymentInfoAck pIn)
	{
		base.Set(pIn);

		m_CoolTimePaymentTID = pIn.m_CoolTimePaymentTID;
		m_CoolTimePaymentAmount = pIn.m_CoolTimePaymentAmount;
		m_LimitEnterPaymentTID = pIn.m_LimitEnterPaymentTID;
		m_LimitEnterPaymentAmount = pIn.m_LimitEnterPaymentAmount;
	}

	/// <summary>
	/// Reads the four ints in the order Write wrote them. Swapping two lines in either method would
	/// exchange values with no error.
	/// </summary>
	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_CoolTimePaymentTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_CoolTimePaymentAmount = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_LimitEnterPaymentTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_LimitEnterPaymentAmount = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_CoolTimePaymentTID
		iSize += 4;	// m_CoolTimePaymentAmount
		iSize += 4;	// m_LimitEnterPaymentTID
		iSize += 4;	// m_LimitEnterPaymentAmount
		return iSize;
	}
}
