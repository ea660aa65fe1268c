/*
 * Request and reply messages for stage progress, stage resets, stage slots, stage start and end,
 * instant clears, battle info and results, and mine coins and runs. Each one is a JPPacket
 * subclass with its own g_Type. Every class puts its fields at fixed offsets after the JPPacket
 * header. Write emits them in declaration order, Read parses that order back with BitConverter,
 * Size adds up the same widths, and Set copies another instance field by field. The four must
 * change together, because a width changed in only one of them shifts every later field. Each
 * request here has a reply whose g_Type is one higher.
 */
using System;

// StageDataAck
// One row of stage progress: the stages m_StartIndex * 100 to m_StartIndex * 100 + 99, plus the
// last cleared world, theme and stage.
public class JPPacketStageDataAck : JPPacket
{
	/// <summary>
	/// Message id for this layout; the Write and Read below never reference it, so it is not
	/// written as part of the body.
	/// </summary>
	public const short g_Type = 20301;
	/// <summary>
	/// Row number, sent first in the body as 4 bytes.
	/// </summary>
	public int m_StartIndex;
	/// <summary>
	/// One byte per stage, so each score is limited to 0..255; the array must hold at least 100
	/// entries when written or read, and only the first 100 travel.
	/// </summary>
	public byte[] m_Score = new byte[100];
	/// <summary>
	/// Play counts for the same 100 stages, index for index with m_Score, one byte each.
	/// </summary>
	public byte[] m_PlayCount = new byte[100];
	/// <summary>
	/// Reset counts, parallel to the two arrays above, one byte each (0..255).
	/// </summary>
	public byte[] m_ResetCount = new byte[100];
	/// <summary>
	/// The three clear ids are 2-byte values; Write moves the offset by 2 for each and Read uses
	/// ToInt16 to match.
	/// </summary>
	public Int16 m_ClearWorldID;
	public Int16 m_ClearThemeID;
	public Int16 m_ClearStageID;

	public JPPacketStageDataAck() : base() { }

	/// <summary>
	/// Writes the header, then a 310-byte body: 4 for m_StartIndex, 100 for each of the three
	/// arrays and 2 for each clear id. Returns the offset just past the body, so a body that starts
	/// at offset 10 ends at 320.
	/// </summary>
	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		// base.Write's return value is added to iOffset, and the body fields start at the
		// resulting offset; every class in this file begins Write and Read this way.
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_StartIndex, iOffset);
		iOffset += 4;

		// A null array is replaced with a zeroed one before sending, so 100 zero bytes go out and
		// the field stays non-null afterward.
		if (m_Score == null)
			m_Score = new byte[100];
		// The arrays go out as whole blocks, not interleaved: all scores, then all play counts,
		// then all reset counts, at body offsets 4..103, 104..203 and 204..303, so a stage's play
		// count sits 100 bytes after its score.
		for (i = 0; i < 100; ++i)
		{
			Write[iOffset] = m_Score[i];
			iOffset += 1;
		}

		if (m_PlayCount == null)
			m_PlayCount = new byte[100];
		for (i = 0; i < 100; ++i)
		{
			Write[iOffset] = m_PlayCount[i];
			iOffset += 1;
		}

		if (m_ResetCount == null)
			m_ResetCount = new byte[100];
		for (i = 0; i < 100; ++i)
		{
			Write[iOffset] = m_ResetCount[i];
			iOffset += 1;
		}

		// The clear ids land at body offsets 304, 306 and 308, right after the last reset count.
		MUtil.Write(Write, m_ClearWorldID, iOffset);
		iOffset += 2;

		MUtil.Write(Write, m_ClearThemeID, iOffset);
		iOffset += 2;

		MUtil.Write(Write, m_ClearStageID, iOffset);
		iOffset += 2;

		// iOffset is now an absolute position in the buffer, not a length.
		return iOffset;
	}

	/// <summary>
	/// Copies pIn by value into this object's own arrays, so later changes to pIn's arrays do not
	/// show here; pIn's arrays must be non-null and at least 100 long or the loops throw.
	/// </summary>
	public void Set(JPPacketStageDataAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		m_StartIndex = pIn.m_StartIndex;
		if (m_Score == null)
			m_Score = new byte[100];
		for (i = 0; i < 100; ++i)
			m_Score[i] = pIn.m_Score[i];
		if (m_PlayCount == null)
			m_PlayCount = new byte[100];
		for (i = 0; i < 100; ++i)
			m_PlayCount[i] = pIn.m_PlayCount[i];
		if (m_ResetCount == null)
			m_ResetCount = new byte[100];
		for (i = 0; i < 100; ++i)
			m_ResetCount[i] = pIn.m_ResetCount[i];
		m_ClearWorldID = pIn.m_ClearWorldID;
		m_ClearThemeID = pIn.m_ClearThemeID;
		m_ClearStageID = pIn.m_ClearStageID;
	}

	/// <summary>
	/// Parses the bytes Write produces, starting at iOffset, and returns the offset past the body.
	/// Fields are assigned as they are parsed, so if the buffer runs out part way and an exception
	/// is thrown, the earlier fields already hold new values.
	/// </summary>
	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		// BitConverter reads in the host's byte order, so the sender must have used the same order
		// for these values to come back intact.
		m_StartIndex = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		// An existing array is filled in place; only a null one is replaced with a new 100-byte
		// array before reading.
		if (m_Score == null)
			m_Score = new byte[100];
		for (i = 0; i < 100; ++i)
		{
			m_Score[i] = Read[iOffset];
			iOffset += 1;
		}

		if (m_PlayCount == null)
			m_PlayCount = new byte[100];
		for (i = 0; i < 100; ++i)
		{
			m_PlayCount[i] = Read[iOffset];
			iOffset += 1;
		}

		if (m_ResetCount == null)
			m_ResetCount = new byte[100];
		for (i = 0; i < 100; ++i)
		{
			m_ResetCount[i] = Read[iOffset];
			iOffset += 1;
		}

		m_ClearWorldID = System.BitConverter.ToInt16(Read, iOffset);
		iOffset += 2;

		m_ClearThemeID = System.BitConverter.ToInt16(Read, iOffset);
		iOffset += 2;

		m_ClearStageID = System.BitConverter.ToInt16(Read, iOffset);
		iOffset += 2;

		return iOffset;
	}

	/// <summary>
	/// Adds the fixed 310 body bytes to base.Size(); no field value changes the result, because
	/// every field has a fixed width.
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_StartIndex
		iSize += 1 * 100;	// m_Score
		iSize += 1 * 100;	// m_PlayCount
		iSize += 1 * 100;	// m_ResetCount
		iSize += 2;	// m_ClearWorldID
		iSize += 2;	// m_ClearThemeID
		iSize += 2;	// m_ClearStageID
		return iSize;
	}
}

// StageResetReq
// Buys back the boss plays of a stage.
public class JPPacketStageResetReq : JPPacket
{
	/// <summary>
	/// Id 20310; the reply is JPPacketStageResetAck with id 20311.
	/// </summary>
	public const short g_Type = 20310;
	/// <summary>
	/// The only body field, so the body is exactly 4 bytes.
	/// </summary>
	public int m_StageTID;

	public JPPacketStageResetReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_StageTID, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketStageResetReq pIn)
	{
		base.Set(pIn);

		m_StageTID = pIn.m_StageTID;
	}

	/// <summary>
	/// Reads the single 4-byte stage id after the header and returns the offset past it.
	/// </summary>
	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_StageTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_StageTID
		return iSize;
	}
}

// StageResetAck
public class JPPacketStageResetAck : JPPacket
{
	public const short g_Type = 20311;
	/// <summary>
	/// Body is 6 bytes: the 4-byte stage id, then the two count bytes at body offsets 4 and 5.
	/// </summary>
	public int m_StageTID;
	/// <summary>
	/// One byte, 0..255, the same width as each entry of StageDataAck.m_PlayCount.
	/// </summary>
	public byte m_PlayCount;
	public byte m_ResetCount;

	public JPPacketStageResetAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_StageTID, iOffset);
		iOffset += 4;

		// Single bytes go straight into the buffer; an index past its end throws
		// IndexOutOfRangeException.
		Write[iOffset] = m_PlayCount;
		iOffset += 1;

		Write[iOffset] = m_ResetCount;
		iOffset += 1;

		return iOffset;
	}

	public void Set(JPPacketStageResetAck pIn)
	{
		base.Set(pIn);

		m_StageTID = pIn.m_StageTID;
		m_PlayCount = pIn.m_PlayCount;
		m_ResetCount = pIn.m_ResetCount;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_StageTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_PlayCount = Read[iOffset];
		iOffset += 1;

		m_ResetCount = Read[iOffset];
		iOffset += 1;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_StageTID
		iSize += 1;	// m_PlayCount
		iSize += 1;	// m_ResetCount
		return iSize;
	}
}

// StageSlotReq
public class JPPacketStageSlotReq : JPPacket
{
	public const short g_Type = 20320;
	/// <summary>
	/// Five 4-byte slot values, 20 body bytes; a null array is sent as five zeros, and only the
	/// first five entries of a longer array are sent.
	/// </summary>
	public int[] m_Slot = new int[5];

	public JPPacketStageSlotReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		if (m_Slot == null)
			m_Slot = new int[5];
		// Slot k lands at body offset 4 * k, so the last slot covers bytes 16..19.
		for (i = 0; i < 5; ++i)
		{
			MUtil.Write(Write, m_Slot[i], iOffset);
			iOffset += 4;
		}

		return iOffset;
	}

	public void Set(JPPacketStageSlotReq pIn)
	{
		int i = 0;
		base.Set(pIn);

		// Copies values into this object's array; pIn.m_Slot must be non-null with at least five
		// entries.
		if (m_Slot == null)
			m_Slot = new int[5];
		for (i = 0; i < 5; ++i)
			m_Slot[i] = pIn.m_Slot[i];
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		// Reads into the existing array; a null one is replaced first.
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

// StageSlotAck
public class JPPacketStageSlotAck : JPPacket
{
	/// <summary>
	/// Id 20321, with no body: Write, Read and Size pass straight through to JPPacket, so this
	/// reply is the header alone.
	/// </summary>
	public const short g_Type = 20321;

	public JPPacketStageSlotAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketStageSlotAck pIn)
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

// StageStartReq
public class JPPacketStageStartReq : JPPacket
{
	/// <summary>
	/// Id 20330; answered by JPPacketStageStartAck, 20331.
	/// </summary>
	public const short g_Type = 20330;
	public int m_StageTID;
	/// <summary>
	/// 8-byte account id at body offset 4, written and read with a 64-bit width.
	/// </summary>
	public Int64 m_FriendAccountUID;
	/// <summary>
	/// The two boost flags are one byte each, at body offsets 12 and 13, which makes a 14-byte
	/// body.
	/// </summary>
	public byte m_BoostExp;
	public byte m_BoostItem;

	public JPPacketStageStartReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_StageTID, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_FriendAccountUID, iOffset);
		iOffset += 8;

		Write[iOffset] = m_BoostExp;
		iOffset += 1;

		Write[iOffset] = m_BoostItem;
		iOffset += 1;

		return iOffset;
	}

	public void Set(JPPacketStageStartReq pIn)
	{
		base.Set(pIn);

		m_StageTID = pIn.m_StageTID;
		m_FriendAccountUID = pIn.m_FriendAccountUID;
		m_BoostExp = pIn.m_BoostExp;
		m_BoostItem = pIn.m_BoostItem;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_StageTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_FriendAccountUID = System.BitConverter.ToInt64(Read, iOffset);
		iOffset += 8;

		m_BoostExp = Read[iOffset];
		iOffset += 1;

		m_BoostItem = Read[iOffset];
		iOffset += 1;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_StageTID
		iSize += 8;	// m_FriendAccountUID
		iSize += 1;	// m_BoostExp
		iSize += 1;	// m_BoostItem
		return iSize;
	}
}

// StageStartAck
// The rewards of the run are decided when it starts.
public class JPPacketStageStartAck : JPPacket
{
	/// <summary>
	/// Id 20331; the body is two 50-entry reward lists and nothing else.
	/// </summary>
	public const short g_Type = 20331;
	/// <summary>
	/// Every one of the 50 entries is sent whether it is used or not, so the body length does not
	/// depend on how many rewards there are.
	/// </summary>
	public ITEM_BASE_DATA[] m_RandomReward = new ITEM_BASE_DATA[50];
	public ITEM_BASE_DATA[] m_FixedReward = new ITEM_BASE_DATA[50];

	public JPPacketStageStartAck() : base() { }

	/// <summary>
	/// Each element writes itself, and the offset then moves by that element's Size() rather than
	/// by what its Write returns, so each element's Size() must equal the bytes its Write covers.
	/// </summary>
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

		// The fixed list starts right after the 50th random entry, at body offset 50 times the
		// element size.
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
	/// Copies element by element through ITEM_BASE_DATA.Set into this object's arrays; pIn's arrays
	/// must be non-null with at least 50 entries.
	/// </summary>
	public void Set(JPPacketStageStartAck pIn)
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

	/// <summary>
	/// Reads the 50 random entries, then the 50 fixed ones, advancing by each element's Size()
	/// after it is read.
	/// </summary>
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

	/// <summary>
	/// Takes the element size from a new ITEM_BASE_DATA, not from the stored elements; with a
	/// 20-byte element the body is 2 × 50 × 20 = 2000 bytes.
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += new ITEM_BASE_DATA().Size() * 50;	// m_RandomReward
		iSize += new ITEM_BASE_DATA().Size() * 50;	// m_FixedReward
		return iSize;
	}
}

// StageEndReq
// m_Score is the result of the fight (stars, 0 when lost), as the client decided it.
public class JPPacketStageEndReq : JPPacket
{
	/// <summary>
	/// Id 20340; answered by JPPacketStageEndAck, 20341.
	/// </summary>
	public const short g_Type = 20340;
	public int m_StageTID;
	/// <summary>
	/// Same 4-byte type as BattlePlayAck.m_BattleUniqueKey, so that value can be placed here
	/// unchanged.
	/// </summary>
	public int m_BattleUniqueKey;
	public int m_Score;

	public JPPacketStageEndReq() : base() { }

	/// <summary>
	/// 12-byte body of three 4-byte values in field order: stage id, battle key, score.
	/// </summary>
	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_StageTID, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_BattleUniqueKey, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_Score, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketStageEndReq pIn)
	{
		base.Set(pIn);

		m_StageTID = pIn.m_StageTID;
		m_BattleUniqueKey = pIn.m_BattleUniqueKey;
		m_Score = pIn.m_Score;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_StageTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_BattleUniqueKey = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_Score = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_StageTID
		iSize += 4;	// m_BattleUniqueKey
		iSize += 4;	// m_Score
		return iSize;
	}
}

// StageEndAck
public class JPPacketStageEndAck : JPPacket
{
	public const short g_Type = 20341;
	public int m_StageTID;
	/// <summary>
	/// A 4-byte int here, while StageDataAck keeps scores as single bytes, so only scores 0..255
	/// have a byte form there.
	/// </summary>
	public int m_Score;
	public byte m_PlayCount;

	public JPPacketStageEndAck() : base() { }

	/// <summary>
	/// Body is 9 bytes: stage id, score, then the play-count byte at body offset 8.
	/// </summary>
	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_StageTID, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_Score, iOffset);
		iOffset += 4;

		Write[iOffset] = m_PlayCount;
		iOffset += 1;

		return iOffset;
	}

	public void Set(JPPacketStageEndAck pIn)
	{
		base.Set(pIn);

		m_StageTID = pIn.m_StageTID;
		m_Score = pIn.m_Score;
		m_PlayCount = pIn.m_PlayCount;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_StageTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_Score = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_PlayCount = Read[iOffset];
		iOffset += 1;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_StageTID
		iSize += 4;	// m_Score
		iSize += 1;	// m_PlayCount
		return iSize;
	}
}

// StageImmediatelyReq
// Clears a stage without playing it, paid with gems (m_UseCashPoint 1) or with an item.
public class JPPacketStageImmediatelyReq : JPPacket
{
	/// <summary>
	/// Id 20350; answered by JPPacketStageImmediatelyAck, 20351.
	/// </summary>
	public const short g_Type = 20350;
	public int m_StageTID;
	public byte m_UseCashPoint;
	public int m_Count;
	public byte m_BoostExp;
	public byte m_BoostItem;

	public JPPacketStageImmediatelyReq() : base() { }

	/// <summary>
	/// 11-byte body with no padding: the 1-byte m_UseCashPoint puts m_Count at body offset 5, and
	/// the boost bytes follow at 9 and 10.
	/// </summary>
	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_StageTID, iOffset);
		iOffset += 4;

		Write[iOffset] = m_UseCashPoint;
		iOffset += 1;

		MUtil.Write(Write, m_Count, iOffset);
		iOffset += 4;

		Write[iOffset] = m_BoostExp;
		iOffset += 1;

		Write[iOffset] = m_BoostItem;
		iOffset += 1;

		return iOffset;
	}

	public void Set(JPPacketStageImmediatelyReq pIn)
	{
		base.Set(pIn);

		m_StageTID = pIn.m_StageTID;
		m_UseCashPoint = pIn.m_UseCashPoint;
		m_Count = pIn.m_Count;
		m_BoostExp = pIn.m_BoostExp;
		m_BoostItem = pIn.m_BoostItem;
	}

	/// <summary>
	/// Reads in the same unpadded order, so m_Count comes from body offset 5.
	/// </summary>
	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_StageTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_UseCashPoint = Read[iOffset];
		iOffset += 1;

		m_Count = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_BoostExp = Read[iOffset];
		iOffset += 1;

		m_BoostItem = Read[iOffset];
		iOffset += 1;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_StageTID
		iSize += 1;	// m_UseCashPoint
		iSize += 4;	// m_Count
		iSize += 1;	// m_BoostExp
		iSize += 1;	// m_BoostItem
		return iSize;
	}
}

// StageImmediatelyAck
public class JPPacketStageImmediatelyAck : JPPacket
{
	public const short g_Type = 20351;
	public int m_StageTID;
	public int m_Score;
	public byte m_PlayCount;
	/// <summary>
	/// Same two 50-entry reward lists as StageStartAck, placed after a 9-byte head of stage id,
	/// score and play count.
	/// </summary>
	public ITEM_BASE_DATA[] m_RandomReward = new ITEM_BASE_DATA[50];
	public ITEM_BASE_DATA[] m_FixedReward = new ITEM_BASE_DATA[50];

	public JPPacketStageImmediatelyAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_StageTID, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_Score, iOffset);
		iOffset += 4;

		Write[iOffset] = m_PlayCount;
		iOffset += 1;

		// The reward lists start at body offset 9, right after the single play-count byte.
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
	/// Scalars are assigned and the reward lists copied element by element; pIn's lists must be
	/// non-null with 50 entries each.
	/// </summary>
	public void Set(JPPacketStageImmediatelyAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		m_StageTID = pIn.m_StageTID;
		m_Score = pIn.m_Score;
		m_PlayCount = pIn.m_PlayCount;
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

		m_StageTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_Score = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_PlayCount = Read[iOffset];
		iOffset += 1;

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

	/// <summary>
	/// For an n-byte ITEM_BASE_DATA the body is 9 + 100n bytes, for example 2009 when n is 20.
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_StageTID
		iSize += 4;	// m_Score
		iSize += 1;	// m_PlayCount
		iSize += new ITEM_BASE_DATA().Size() * 50;	// m_RandomReward
		iSize += new ITEM_BASE_DATA().Size() * 50;	// m_FixedReward
		return iSize;
	}
}

// BattleInfoAck
// Both sides of the battle; the enemy entries start at m_EnemyStartIndex.
public class JPPacketBattleInfoAck : JPPacket
{
	public const short g_Type = 20361;
	public int m_EnemyStartIndex;
	/// <summary>
	/// Entry count sent as 2 bytes; the loops below ignore it and always move all ten entries.
	/// </summary>
	public Int16 m_DataCount;
	/// <summary>
	/// Ten BATTLEINFO entries, each advancing the offset by its own Size(); a null array is
	/// replaced with a new one before use.
	/// </summary>
	public BATTLEINFO[] m_Data = new BATTLEINFO[10];

	public JPPacketBattleInfoAck() : base() { }

	/// <summary>
	/// Body: 4-byte start index, 2-byte count, then ten BATTLEINFO entries, so with an n-byte entry
	/// it is 6 + 10n bytes.
	/// </summary>
	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_EnemyStartIndex, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_DataCount, iOffset);
		iOffset += 2;

		if (m_Data == null)
			m_Data = new BATTLEINFO[10];
		for (i = 0; i < 10; ++i)
		{
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	public void Set(JPPacketBattleInfoAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		m_EnemyStartIndex = pIn.m_EnemyStartIndex;
		m_DataCount = pIn.m_DataCount;
		if (m_Data == null)
			m_Data = new BATTLEINFO[10];
		for (i = 0; i < 10; ++i)
		{
			m_Data[i].Set(pIn.m_Data[i]);
		}
	}

	/// <summary>
	/// Reads the two scalars, then all ten entries into the existing array, whatever m_DataCount
	/// holds.
	/// </summary>
	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		m_EnemyStartIndex = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_DataCount = System.BitConverter.ToInt16(Read, iOffset);
		iOffset += 2;

		if (m_Data == null)
			m_Data = new BATTLEINFO[10];
		for (i = 0; i < 10; ++i)
		{
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	/// <summary>
	/// Sizes the ten entries from a new BATTLEINFO, so every entry must have the size a fresh one
	/// reports.
	/// </summary>
	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_EnemyStartIndex
		iSize += 2;	// m_DataCount
		iSize += new BATTLEINFO().Size() * 10;	// m_Data
		return iSize;
	}
}

// BattlePlayAck
// The server id of the battle that has begun; the end request sends it back.
public class JPPacketBattlePlayAck : JPPacket
{
	public const short g_Type = 20363;
	/// <summary>
	/// The whole body: one 4-byte value.
	/// </summary>
	public int m_BattleUniqueKey;

	public JPPacketBattlePlayAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_BattleUniqueKey, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketBattlePlayAck pIn)
	{
		base.Set(pIn);

		m_BattleUniqueKey = pIn.m_BattleUniqueKey;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_BattleUniqueKey = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_BattleUniqueKey
		return iSize;
	}
}

// BattleResultAck
public class JPPacketBattleResultAck : JPPacket
{
	public const short g_Type = 20365;
	/// <summary>
	/// Result byte first, at body offset 0, then the 4-byte score at offset 1, for a 5-byte body.
	/// </summary>
	public byte m_BattleResult;
	public int m_Score;

	public JPPacketBattleResultAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		Write[iOffset] = m_BattleResult;
		iOffset += 1;

		MUtil.Write(Write, m_Score, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketBattleResultAck pIn)
	{
		base.Set(pIn);

		m_BattleResult = pIn.m_BattleResult;
		m_Score = pIn.m_Score;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_BattleResult = Read[iOffset];
		iOffset += 1;

		m_Score = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 1;	// m_BattleResult
		iSize += 4;	// m_Score
		return iSize;
	}
}

// MineDataAck
public class JPPacketMineDataAck : JPPacket
{
	public const short g_Type = 20371;
	/// <summary>
	/// Body is 20 bytes: coin and recharge count at offsets 0 and 4, the 8-byte recovery time at 8,
	/// and the mine id at 16.
	/// </summary>
	public int m_MineCoin;
	public int m_MineCoinRechargeCount;
	/// <summary>
	/// 64-bit value; Write moves the offset by 8 and Read uses ToInt64, so both sides use the same
	/// width.
	/// </summary>
	public Int64 m_MineCoinRecoveryTime;
	public int m_MineTID;

	public JPPacketMineDataAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_MineCoin, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_MineCoinRechargeCount, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_MineCoinRecoveryTime, iOffset);
		iOffset += 8;

		MUtil.Write(Write, m_MineTID, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketMineDataAck pIn)
	{
		base.Set(pIn);

		m_MineCoin = pIn.m_MineCoin;
		m_MineCoinRechargeCount = pIn.m_MineCoinRechargeCount;
		m_MineCoinRecoveryTime = pIn.m_MineCoinRecoveryTime;
		m_MineTID = pIn.m_MineTID;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_MineCoin = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_MineCoinRechargeCount = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_MineCoinRecoveryTime = System.BitConverter.ToInt64(Read, iOffset);
		iOffset += 8;

		m_MineTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_MineCoin
		iSize += 4;	// m_MineCoinRechargeCount
		iSize += 8;	// m_MineCoinRecoveryTime
		iSize += 4;	// m_MineTID
		return iSize;
	}
}

// MineRechargeReq
public class JPPacketMineRechargeReq : JPPacket
{
	/// <summary>
	/// No body: this request is the header alone, and its reply 20381 is too.
	/// </summary>
	public const short g_Type = 20380;

	public JPPacketMineRechargeReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketMineRechargeReq pIn)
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

// MineRechargeAck
public class JPPacketMineRechargeAck : JPPacket
{
	public const short g_Type = 20381;

	public JPPacketMineRechargeAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketMineRechargeAck pIn)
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

// MineStartReq
public class JPPacketMineStartReq : JPPacket
{
	/// <summary>
	/// Id 20390; answered by JPPacketMineStartAck, 20391.
	/// </summary>
	public const short g_Type = 20390;
	public int m_MineTID;
	public Int64 m_FriendAccountUID;

	public JPPacketMineStartReq() : base() { }

	/// <summary>
	/// 12-byte body: mine id, then the 8-byte friend account id, the order StageStartReq uses but
	/// without the boost bytes.
	/// </summary>
	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_MineTID, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_FriendAccountUID, iOffset);
		iOffset += 8;

		return iOffset;
	}

	public void Set(JPPacketMineStartReq pIn)
	{
		base.Set(pIn);

		m_MineTID = pIn.m_MineTID;
		m_FriendAccountUID = pIn.m_FriendAccountUID;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_MineTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_FriendAccountUID = System.BitConverter.ToInt64(Read, iOffset);
		iOffset += 8;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_MineTID
		iSize += 8;	// m_FriendAccountUID
		return iSize;
	}
}

// MineStartAck
public class JPPacketMineStartAck : JPPacket
{
	/// <summary>
	/// Id 20391; the body layout matches JPPacketStageStartAck, two 50-entry reward lists.
	/// </summary>
	public const short g_Type = 20391;
	public ITEM_BASE_DATA[] m_RandomReward = new ITEM_BASE_DATA[50];
	public ITEM_BASE_DATA[] m_FixedReward = new ITEM_BASE_DATA[50];

	public JPPacketMineStartAck() : base() { }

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

	public void Set(JPPacketMineStartAck pIn)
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

// MineEndReq
// m_Score is the result of the fight, as the client decided it (0 when lost).
public class JPPacketMineEndReq : JPPacket
{
	/// <summary>
	/// Id 20392; answered by JPPacketMineEndAck, 20393.
	/// </summary>
	public const short g_Type = 20392;
	public int m_MineTID;
	public int m_BattleUniqueKey;
	public int m_Score;

	public JPPacketMineEndReq() : base() { }

	/// <summary>
	/// 12-byte body in field order: mine id, battle key, score, the same as StageEndReq but with a
	/// mine id first.
	/// </summary>
	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_MineTID, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_BattleUniqueKey, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_Score, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketMineEndReq pIn)
	{
		base.Set(pIn);

		m_MineTID = pIn.m_MineTID;
		m_BattleUniqueKey = pIn.m_BattleUniqueKey;
		m_Score = pIn.m_Score;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_MineTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_BattleUniqueKey = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_Score = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_MineTID
		iSize += 4;	// m_BattleUniqueKey
		iSize += 4;	// m_Score
		return iSize;
	}
}

// MineEndAck
public class JPPacketMineEndAck : JPPacket
{
	public const short g_Type = 20393;
	/// <summary>
	/// The whole body is this 4-byte score; unlike StageEndAck there is no id or play count.
	/// </summary>
	public int m_Score;

	public JPPacketMineEndAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_Score, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketMineEndAck pIn)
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
