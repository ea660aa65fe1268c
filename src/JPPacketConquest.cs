/*
 * Defines the conquest and raid wire messages as JPPacket subclasses. Each one lays its own fields
 * out as a fixed-length block after the base packet's bytes. Write copies the fields into a
 * caller-supplied byte array starting at an offset and returns the offset just past the last byte
 * it wrote. Read walks the same layout in the same order to fill the fields, Size adds up the same
 * byte counts, and Set copies another instance of the same type field by field. Arrays always
 * travel at their declared length, however many entries are meaningful. So once the base and
 * nested record sizes are fixed, every packet of a given type has the same size.
 */
using System;

// ConquestDataAck
public class JPPacketConquestDataAck : JPPacket
{
	/// <summary>
	/// Message code 20801 for the conquest state reply. Within this file, each reply that pairs by
	/// name with a request uses the request's code plus one, for example 20810 and 20811, and every
	/// code here is distinct.
	/// </summary>
	public const short g_Type = 20801;
	public int m_ConquestTID;
	public int m_ConquestResetCount;
	public int m_ConquestRaidPlayCount;
	public int m_ConquestRaidBestDamage;
	public int m_ConquestRaidDamage;
	public Int64 m_ResetTime;
	/// <summary>
	/// Ten ranking records are always serialized. Write, Read and Set index all ten, so an array
	/// swapped for a shorter one throws IndexOutOfRangeException, and any entries past the tenth
	/// are ignored.
	/// </summary>
	public CONQUEST_RANKING_DATA[] m_RankingData = new CONQUEST_RANKING_DATA[10];
	/// <summary>
	/// Each of these arrays goes on the wire as exactly ten raw bytes, with no conversion, HP block
	/// first and then SP.
	/// </summary>
	public byte[] m_ConquestEnemyHP = new byte[10];
	public byte[] m_ConquestEnemySP = new byte[10];

	public JPPacketConquestDataAck() : base() { }

	/// <summary>
	/// After the base bytes, the layout is five 4-byte integers at offsets 0, 4, 8, 12 and 16, the
	/// 8-byte reset time at 20, ten ranking records from 28, then ten HP bytes and ten SP bytes.
	/// For a ranking record size R, HP starts at 28 + 10R and SP at 38 + 10R past the base. The
	/// buffer must be large enough for the whole layout. The value returned is the offset just
	/// after the last SP byte.
	/// </summary>
	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		// The base's return value is added to the offset as a byte count, so the packet's own
		// fields begin right after whatever the base wrote.
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_ConquestTID, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_ConquestResetCount, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_ConquestRaidPlayCount, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_ConquestRaidBestDamage, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_ConquestRaidDamage, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_ResetTime, iOffset);
		iOffset += 8;

		// A null array is replaced with a fresh ten-element array before writing, so the
		// ten-record block is still emitted and later calls see the new array.
		if (m_RankingData == null)
			m_RankingData = new CONQUEST_RANKING_DATA[10];
		for (i = 0; i < 10; ++i)
		{
			// The offset advances by each record's Size(), not by the record Write's return value,
			// so a record's Write and Size must agree on its length.
			m_RankingData[i].Write(Write, iOffset);
			iOffset += m_RankingData[i].Size();
		}

		// A null HP array goes out as ten zero bytes, and the same holds for the SP array below.
		if (m_ConquestEnemyHP == null)
			m_ConquestEnemyHP = new byte[10];
		for (i = 0; i < 10; ++i)
		{
			Write[iOffset] = m_ConquestEnemyHP[i];
			iOffset += 1;
		}

		if (m_ConquestEnemySP == null)
			m_ConquestEnemySP = new byte[10];
		for (i = 0; i < 10; ++i)
		{
			Write[iOffset] = m_ConquestEnemySP[i];
			iOffset += 1;
		}

		return iOffset;
	}

	/// <summary>
	/// Copies every field from pIn. The byte arrays are copied element by element into this
	/// instance's own arrays rather than sharing pIn's references, and each ranking record copies
	/// through its own Set. pIn must be non-null, and each of its three arrays must hold at least
	/// ten entries, or the copy throws.
	/// </summary>
	public void Set(JPPacketConquestDataAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		m_ConquestTID = pIn.m_ConquestTID;
		m_ConquestResetCount = pIn.m_ConquestResetCount;
		m_ConquestRaidPlayCount = pIn.m_ConquestRaidPlayCount;
		m_ConquestRaidBestDamage = pIn.m_ConquestRaidBestDamage;
		m_ConquestRaidDamage = pIn.m_ConquestRaidDamage;
		m_ResetTime = pIn.m_ResetTime;
		if (m_RankingData == null)
			m_RankingData = new CONQUEST_RANKING_DATA[10];
		for (i = 0; i < 10; ++i)
		{
			m_RankingData[i].Set(pIn.m_RankingData[i]);
		}
		if (m_ConquestEnemyHP == null)
			m_ConquestEnemyHP = new byte[10];
		for (i = 0; i < 10; ++i)
			m_ConquestEnemyHP[i] = pIn.m_ConquestEnemyHP[i];
		if (m_ConquestEnemySP == null)
			m_ConquestEnemySP = new byte[10];
		for (i = 0; i < 10; ++i)
			m_ConquestEnemySP[i] = pIn.m_ConquestEnemySP[i];
	}

	/// <summary>
	/// Fills the fields from the layout Write produces, using the same order and widths.
	/// BitConverter interprets integers in the host's byte order, so MUtil.Write must store them in
	/// that same order for the values to round-trip. Returns the offset just past the SP block.
	/// </summary>
	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		// BitConverter throws when fewer than four bytes remain from iOffset, so a truncated
		// buffer fails here rather than yielding partial values.
		m_ConquestTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_ConquestResetCount = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_ConquestRaidPlayCount = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_ConquestRaidBestDamage = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_ConquestRaidDamage = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_ResetTime = System.BitConverter.ToInt64(Read, iOffset);
		iOffset += 8;

		if (m_RankingData == null)
			m_RankingData = new CONQUEST_RANKING_DATA[10];
		for (i = 0; i < 10; ++i)
		{
			// Each record reads its bytes at the current offset, and the offset then moves by that
			// record's Size(). The ten records therefore span exactly the sum of their sizes.
			m_RankingData[i].Read(Read, iOffset);
			iOffset += m_RankingData[i].Size();
		}

		if (m_ConquestEnemyHP == null)
			m_ConquestEnemyHP = new byte[10];
		for (i = 0; i < 10; ++i)
		{
			m_ConquestEnemyHP[i] = Read[iOffset];
			iOffset += 1;
		}

		if (m_ConquestEnemySP == null)
			m_ConquestEnemySP = new byte[10];
		for (i = 0; i < 10; ++i)
		{
			m_ConquestEnemySP[i] = Read[iOffset];
			iOffset += 1;
		}

		return iOffset;
	}

	/// <summary>
	/// Totals the same widths Write and Read step over: 5 × 4 + 8 = 28 bytes of scalars, ten
	/// ranking records, and 10 + 10 bytes of HP and SP. The result is base.Size() + 48 + 10 × R for
	/// a record size R. Adding a field to only one of Write, Read or Size shifts every later
	/// offset.
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_ConquestTID
		iSize += 4;	// m_ConquestResetCount
		iSize += 4;	// m_ConquestRaidPlayCount
		iSize += 4;	// m_ConquestRaidBestDamage
		iSize += 4;	// m_ConquestRaidDamage
		iSize += 8;	// m_ResetTime
		// The element size comes from a freshly constructed record, not from the array's contents,
		// so this total matches Write only if every record serializes to the same length.
		iSize += new CONQUEST_RANKING_DATA().Size() * 10;	// m_RankingData
		iSize += 1 * 10;	// m_ConquestEnemyHP
		iSize += 1 * 10;	// m_ConquestEnemySP
		return iSize;
	}
}

// ConquestEnterReq
public class JPPacketConquestEnterReq : JPPacket
{
	/// <summary>
	/// Carries no fields of its own. Write, Read and Size all defer to the base, so the message is
	/// only what the base packet writes.
	/// </summary>
	public const short g_Type = 20810;

	public JPPacketConquestEnterReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketConquestEnterReq pIn)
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

// ConquestEnterAck
public class JPPacketConquestEnterAck : JPPacket
{
	/// <summary>
	/// Code 20811 pairs with the enter request and, like it, has an empty body beyond the base.
	/// </summary>
	public const short g_Type = 20811;

	public JPPacketConquestEnterAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketConquestEnterAck pIn)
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

// ConquestSlotReq
public class JPPacketConquestSlotReq : JPPacket
{
	/// <summary>
	/// Sends eight 4-byte slot values, always all eight, for 32 bytes after the base.
	/// </summary>
	public const short g_Type = 20820;
	public int[] m_Slot = new int[8];

	public JPPacketConquestSlotReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		// A null slot array is sent as eight zeros. An array shorter than eight throws
		// IndexOutOfRangeException, and entries past the eighth are dropped.
		if (m_Slot == null)
			m_Slot = new int[8];
		for (i = 0; i < 8; ++i)
		{
			MUtil.Write(Write, m_Slot[i], iOffset);
			iOffset += 4;
		}

		return iOffset;
	}

	/// <summary>
	/// Copies pIn's eight values into this instance's own array, so later edits to pIn.m_Slot do
	/// not show up here.
	/// </summary>
	public void Set(JPPacketConquestSlotReq pIn)
	{
		int i = 0;
		base.Set(pIn);

		if (m_Slot == null)
			m_Slot = new int[8];
		for (i = 0; i < 8; ++i)
			m_Slot[i] = pIn.m_Slot[i];
	}

	/// <summary>
	/// Reads eight integers in order. Slot k sits 4k bytes past the base, so slot 7 is read from
	/// offset 28.
	/// </summary>
	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		if (m_Slot == null)
			m_Slot = new int[8];
		for (i = 0; i < 8; ++i)
		{
			m_Slot[i] = System.BitConverter.ToInt32(Read, iOffset);
			iOffset += 4;
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4 * 8;	// m_Slot
		return iSize;
	}
}

// ConquestStartReq
public class JPPacketConquestStartReq : JPPacket
{
	/// <summary>
	/// Another body-less request; its bytes are only the base packet's.
	/// </summary>
	public const short g_Type = 20830;

	public JPPacketConquestStartReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketConquestStartReq pIn)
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

// ConquestStartAck
public class JPPacketConquestStartAck : JPPacket
{
	/// <summary>
	/// Code 20831 has no fields past the base either.
	/// </summary>
	public const short g_Type = 20831;

	public JPPacketConquestStartAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketConquestStartAck pIn)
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

// ConquestEndReq
public class JPPacketConquestEndReq : JPPacket
{
	/// <summary>
	/// Empty body; Read consumes nothing beyond what the base reads.
	/// </summary>
	public const short g_Type = 20840;

	public JPPacketConquestEndReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketConquestEndReq pIn)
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

// ConquestEndAck
// A conquest always rewards four items.
public class JPPacketConquestEndAck : JPPacket
{
	public const short g_Type = 20841;
	public int m_Score;
	public int m_RandomRewardCount;
	public ITEM_BASE_DATA[] m_RandomReward = new ITEM_BASE_DATA[4];

	public JPPacketConquestEndAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_Score, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_RandomRewardCount, iOffset);
		iOffset += 4;

		if (m_RandomReward == null)
			m_RandomReward = new ITEM_BASE_DATA[4];
		for (i = 0; i < 4; ++i)
		{
			// Advances by each item's Size() rather than by a return value, as the ranking records
			// do in the state reply.
			m_RandomReward[i].Write(Write, iOffset);
			iOffset += m_RandomReward[i].Size();
		}

		return iOffset;
	}

	/// <summary>
	/// Copies the score and count, then each of the four items through ITEM_BASE_DATA.Set.
	/// pIn.m_RandomReward must hold at least four entries.
	/// </summary>
	public void Set(JPPacketConquestEndAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		m_Score = pIn.m_Score;
		m_RandomRewardCount = pIn.m_RandomRewardCount;
		if (m_RandomReward == null)
			m_RandomReward = new ITEM_BASE_DATA[4];
		for (i = 0; i < 4; ++i)
		{
			m_RandomReward[i].Set(pIn.m_RandomReward[i]);
		}
	}

	/// <summary>
	/// The score is read at 0 and the count at 4 past the base, with items from 8 onward. The count
	/// read here does not limit how many items are read.
	/// </summary>
	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		m_Score = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_RandomRewardCount = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		if (m_RandomReward == null)
			m_RandomReward = new ITEM_BASE_DATA[4];
		for (i = 0; i < 4; ++i)
		{
			m_RandomReward[i].Read(Read, iOffset);
			iOffset += m_RandomReward[i].Size();
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_Score
		iSize += 4;	// m_RandomRewardCount
		iSize += new ITEM_BASE_DATA().Size() * 4;	// m_RandomReward
		return iSize;
	}
}

// ConquestRefreshReq
public class JPPacketConquestRefreshReq : JPPacket
{
	/// <summary>
	/// Request with no body beyond the base.
	/// </summary>
	public const short g_Type = 20850;

	public JPPacketConquestRefreshReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketConquestRefreshReq pIn)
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

// ConquestRefreshAck
public class JPPacketConquestRefreshAck : JPPacket
{
	/// <summary>
	/// The only body is one 4-byte effect index directly after the base, giving base.Size() + 4.
	/// </summary>
	public const short g_Type = 20851;
	public int m_EffectIdx;

	public JPPacketConquestRefreshAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_EffectIdx, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketConquestRefreshAck pIn)
	{
		base.Set(pIn);

		m_EffectIdx = pIn.m_EffectIdx;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_EffectIdx = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_EffectIdx
		return iSize;
	}
}

// ConquestRaidRankerReq
public class JPPacketConquestRaidRankerReq : JPPacket
{
	/// <summary>
	/// Empty-bodied request; all three serialization methods simply defer to the base.
	/// </summary>
	public const short g_Type = 20860;

	public JPPacketConquestRaidRankerReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketConquestRaidRankerReq pIn)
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

// ConquestRaidSlotReq
public class JPPacketConquestRaidSlotReq : JPPacket
{
	/// <summary>
	/// Same shape as the conquest slot request but with five slots: 5 × 4 = 20 bytes after the
	/// base, with slot k at 4k.
	/// </summary>
	public const short g_Type = 20870;
	public int[] m_Slot = new int[5];

	public JPPacketConquestRaidSlotReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		// A null array is sent as five zeros, and an array with fewer than five entries throws
		// inside the loop.
		if (m_Slot == null)
			m_Slot = new int[5];
		for (i = 0; i < 5; ++i)
		{
			MUtil.Write(Write, m_Slot[i], iOffset);
			iOffset += 4;
		}

		return iOffset;
	}

	public void Set(JPPacketConquestRaidSlotReq pIn)
	{
		int i = 0;
		base.Set(pIn);

		if (m_Slot == null)
			m_Slot = new int[5];
		for (i = 0; i < 5; ++i)
			m_Slot[i] = pIn.m_Slot[i];
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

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
		iSize += 4 * 5;	// m_Slot
		return iSize;
	}
}

// ConquestRaidStartReq
public class JPPacketConquestRaidStartReq : JPPacket
{
	/// <summary>
	/// The body is one 8-byte account id, so Size() is base.Size() + 8. Read uses ToInt64, which
	/// needs eight bytes left in the buffer.
	/// </summary>
	public const short g_Type = 20880;
	public Int64 m_FriendAccountUID;

	public JPPacketConquestRaidStartReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_FriendAccountUID, iOffset);
		iOffset += 8;

		return iOffset;
	}

	public void Set(JPPacketConquestRaidStartReq pIn)
	{
		base.Set(pIn);

		m_FriendAccountUID = pIn.m_FriendAccountUID;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_FriendAccountUID = System.BitConverter.ToInt64(Read, iOffset);
		iOffset += 8;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 8;	// m_FriendAccountUID
		return iSize;
	}
}

// ConquestRaidStartAck
public class JPPacketConquestRaidStartAck : JPPacket
{
	/// <summary>
	/// Same layout as the raid start request: a single 8-byte field at the same offset, under code
	/// 20881.
	/// </summary>
	public const short g_Type = 20881;
	public Int64 m_FriendAccountUID;

	public JPPacketConquestRaidStartAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_FriendAccountUID, iOffset);
		iOffset += 8;

		return iOffset;
	}

	public void Set(JPPacketConquestRaidStartAck pIn)
	{
		base.Set(pIn);

		m_FriendAccountUID = pIn.m_FriendAccountUID;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_FriendAccountUID = System.BitConverter.ToInt64(Read, iOffset);
		iOffset += 8;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 8;	// m_FriendAccountUID
		return iSize;
	}
}

// ConquestRaidEndReq
public class JPPacketConquestRaidEndReq : JPPacket
{
	/// <summary>
	/// No body beyond the base.
	/// </summary>
	public const short g_Type = 20890;

	public JPPacketConquestRaidEndReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketConquestRaidEndReq pIn)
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

// ConquestRaidEndAck
public class JPPacketConquestRaidEndAck : JPPacket
{
	/// <summary>
	/// The body is a 4-byte damage value followed by one item record, not an array.
	/// </summary>
	public const short g_Type = 20891;
	public int m_Damage;
	public ITEM_BASE_DATA m_Reward;

	public JPPacketConquestRaidEndAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_Damage, iOffset);
		iOffset += 4;

		// The offset moves by m_Reward.Size(), so the returned position lands right after the
		// record.
		m_Reward.Write(Write, iOffset);
		iOffset += m_Reward.Size();

		return iOffset;
	}

	public void Set(JPPacketConquestRaidEndAck pIn)
	{
		base.Set(pIn);

		m_Damage = pIn.m_Damage;
		m_Reward.Set(pIn.m_Reward);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_Damage = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_Reward.Read(Read, iOffset);
		iOffset += m_Reward.Size();

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_Damage
		// Unlike the array-carrying packets, the item size comes from this instance's own m_Reward
		// rather than a newly constructed one, so it reflects whatever that record reports.
		iSize += m_Reward.Size();	// m_Reward
		return iSize;
	}
}
