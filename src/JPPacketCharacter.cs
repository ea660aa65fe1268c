/*
 * Serializes the character request and acknowledgement packets to and from byte buffers, each
 * class writing its own fields after the header that JPPacket handles. Every class keeps the same
 * contract: Write and Read walk the fields in one fixed order and advance an offset by each
 * field's width, Size sums those same widths, and Set copies field by field from another packet of
 * the same class. Each request carries a character TID, most of them followed by one or two
 * further values, and each acknowledgement's code is its request's code plus one. Apart from the
 * roster packet, the acknowledgements add no bytes beyond the base packet. The roster packet is
 * the only one with an array, and it always sends all 40 slots whatever its count says.
 */
using System;

// CharacterDataAck
// Characters added or changed; a state of 0 removes the character. Only the first m_DataCount
// entries count; a larger roster comes in several packets.
public class JPPacketCharacterDataAck : JPPacket
{
	public const short g_Type = 20101;
	/// <summary>
	/// The count is written as 2 bytes before the array and is never checked against the 40 slots;
	/// Read keeps whatever value arrives.
	/// </summary>
	public Int16 m_DataCount;
	/// <summary>
	/// The wire always carries 40 slots. With m_DataCount of 3, slots 3 to 39 are still written and
	/// read, so the body is 2 bytes plus 40 record sizes for any count.
	/// </summary>
	public DB_CHARACTER_DATA[] m_Data = new DB_CHARACTER_DATA[40];

	public JPPacketCharacterDataAck() : base() { }

	/// <summary>
	/// Lays out the JPPacket header, then the 2-byte count, then all 40 records back to back; Read
	/// must consume them in exactly this order.
	/// </summary>
	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_DataCount, iOffset);
		iOffset += 2;

		// A null array is replaced by 40 fresh slots, so the loop below always emits exactly 40
		// records and the packet length stays fixed.
		if (m_Data == null)
			m_Data = new DB_CHARACTER_DATA[40];
		for (i = 0; i < 40; ++i)
		{
			// The record's return value is ignored and the offset moves by the record's own
			// Size(), so that record's Write and Size must agree on its width.
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	/// <summary>
	/// Copies the header through base.Set, then the count, then each of the 40 records into this
	/// packet's own slots, so the source array needs all 40 entries.
	/// </summary>
	public void Set(JPPacketCharacterDataAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		m_DataCount = pIn.m_DataCount;
		if (m_Data == null)
			m_Data = new DB_CHARACTER_DATA[40];
		for (i = 0; i < 40; ++i)
		{
			m_Data[i].Set(pIn.m_Data[i]);
		}
	}

	/// <summary>
	/// Mirror of Write: reads the header, a 2-byte count through BitConverter (machine byte order),
	/// then 40 records, and returns the offset just past the last record.
	/// </summary>
	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		m_DataCount = System.BitConverter.ToInt16(Read, iOffset);
		iOffset += 2;

		// A packet whose array was set to null gets fresh slots here, because every record is read
		// into an existing slot in place.
		if (m_Data == null)
			m_Data = new DB_CHARACTER_DATA[40];
		for (i = 0; i < 40; ++i)
		{
			// Each slot is filled at the running offset, and the offset then moves by that slot's
			// Size(), the same step Write takes.
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 2;	// m_DataCount
		// The record width comes from a freshly constructed instance. This total therefore matches
		// what Write and Read advance only while every record serializes to that same width.
		iSize += new DB_CHARACTER_DATA().Size() * 40;	// m_Data
		return iSize;
	}
}

// CharacterLevelReq
public class JPPacketCharacterLevelReq : JPPacket
{
	/// <summary>
	/// Request code 20110, answered by JPPacketCharacterLevelAck under code 20111.
	/// </summary>
	public const short g_Type = 20110;
	public int m_CharacterTID;
	/// <summary>
	/// Written straight after the TID at whatever width m_Item.Size() reports, so this packet's
	/// length depends on the item type.
	/// </summary>
	public ITEM_BASE_DATA m_Item;

	public JPPacketCharacterLevelReq() : base() { }

	/// <summary>
	/// The body is the 4-byte character TID followed by the item record; Read expects this same
	/// order.
	/// </summary>
	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_CharacterTID, iOffset);
		iOffset += 4;

		m_Item.Write(Write, iOffset);
		iOffset += m_Item.Size();

		return iOffset;
	}

	/// <summary>
	/// Copies the header and the TID, then lets m_Item copy the source item through its own Set.
	/// </summary>
	public void Set(JPPacketCharacterLevelReq pIn)
	{
		base.Set(pIn);

		m_CharacterTID = pIn.m_CharacterTID;
		m_Item.Set(pIn.m_Item);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_CharacterTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_Item.Read(Read, iOffset);
		iOffset += m_Item.Size();

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_CharacterTID
		// Uses the size of the item currently held, so Size reflects m_Item as it stands at the
		// moment of the call.
		iSize += m_Item.Size();	// m_Item
		return iSize;
	}
}

// CharacterLevelAck
public class JPPacketCharacterLevelAck : JPPacket
{
	/// <summary>
	/// The body adds no bytes, so Write and Read only pass the offset through the base packet, and
	/// Size equals base.Size().
	/// </summary>
	public const short g_Type = 20111;

	public JPPacketCharacterLevelAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketCharacterLevelAck pIn)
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

// CharacterGradeReq
public class JPPacketCharacterGradeReq : JPPacket
{
	/// <summary>
	/// The request body is only the 4-byte character TID, so Size is base.Size() + 4.
	/// </summary>
	public const short g_Type = 20120;
	public int m_CharacterTID;

	public JPPacketCharacterGradeReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_CharacterTID, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketCharacterGradeReq pIn)
	{
		base.Set(pIn);

		m_CharacterTID = pIn.m_CharacterTID;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_CharacterTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_CharacterTID
		return iSize;
	}
}

// CharacterGradeAck
public class JPPacketCharacterGradeAck : JPPacket
{
	/// <summary>
	/// An empty body, like the other acknowledgements here, so only the base packet is read or
	/// written.
	/// </summary>
	public const short g_Type = 20121;

	public JPPacketCharacterGradeAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketCharacterGradeAck pIn)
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

// CharacterRareReq
public class JPPacketCharacterRareReq : JPPacket
{
	public const short g_Type = 20130;
	public int m_CharacterTID;
	/// <summary>
	/// Laid out like the item in the level request: the TID first, then the stone record at its own
	/// Size() width.
	/// </summary>
	public ITEM_BASE_DATA m_EvolutionStone;

	public JPPacketCharacterRareReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_CharacterTID, iOffset);
		iOffset += 4;

		m_EvolutionStone.Write(Write, iOffset);
		iOffset += m_EvolutionStone.Size();

		return iOffset;
	}

	public void Set(JPPacketCharacterRareReq pIn)
	{
		base.Set(pIn);

		m_CharacterTID = pIn.m_CharacterTID;
		m_EvolutionStone.Set(pIn.m_EvolutionStone);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_CharacterTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_EvolutionStone.Read(Read, iOffset);
		iOffset += m_EvolutionStone.Size();

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_CharacterTID
		iSize += m_EvolutionStone.Size();	// m_EvolutionStone
		return iSize;
	}
}

// CharacterRareAck
public class JPPacketCharacterRareAck : JPPacket
{
	public const short g_Type = 20131;

	public JPPacketCharacterRareAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketCharacterRareAck pIn)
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

// CharacterSkillLevelReq
public class JPPacketCharacterSkillLevelReq : JPPacket
{
	/// <summary>
	/// The body is 8 bytes: the character TID, then m_Index, both 4-byte ints in that order.
	/// </summary>
	public const short g_Type = 20140;
	public int m_CharacterTID;
	public int m_Index;

	public JPPacketCharacterSkillLevelReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_CharacterTID, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_Index, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketCharacterSkillLevelReq pIn)
	{
		base.Set(pIn);

		m_CharacterTID = pIn.m_CharacterTID;
		m_Index = pIn.m_Index;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_CharacterTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_Index = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_CharacterTID
		iSize += 4;	// m_Index
		return iSize;
	}
}

// CharacterSkillLevelAck
public class JPPacketCharacterSkillLevelAck : JPPacket
{
	public const short g_Type = 20141;

	public JPPacketCharacterSkillLevelAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketCharacterSkillLevelAck pIn)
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

// CharacterRequirementReq
public class JPPacketCharacterRequirementReq : JPPacket
{
	/// <summary>
	/// The same 8-byte body as the skill level request, TID then index, sent under its own code
	/// 20150.
	/// </summary>
	public const short g_Type = 20150;
	public int m_CharacterTID;
	public int m_Index;

	public JPPacketCharacterRequirementReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_CharacterTID, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_Index, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketCharacterRequirementReq pIn)
	{
		base.Set(pIn);

		m_CharacterTID = pIn.m_CharacterTID;
		m_Index = pIn.m_Index;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_CharacterTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_Index = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_CharacterTID
		iSize += 4;	// m_Index
		return iSize;
	}
}

// CharacterRequirementAck
public class JPPacketCharacterRequirementAck : JPPacket
{
	public const short g_Type = 20151;

	public JPPacketCharacterRequirementAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketCharacterRequirementAck pIn)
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

// CharacterEquipmentReq
public class JPPacketCharacterEquipmentReq : JPPacket
{
	/// <summary>
	/// The body is 12 bytes: the character TID, m_Index, then m_EquipmentUID, each 4 bytes. Write,
	/// Read and Size all follow that order.
	/// </summary>
	public const short g_Type = 20160;
	public int m_CharacterTID;
	public int m_Index;
	public int m_EquipmentUID;

	public JPPacketCharacterEquipmentReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_CharacterTID, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_Index, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_EquipmentUID, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketCharacterEquipmentReq pIn)
	{
		base.Set(pIn);

		m_CharacterTID = pIn.m_CharacterTID;
		m_Index = pIn.m_Index;
		m_EquipmentUID = pIn.m_EquipmentUID;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_CharacterTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_Index = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_EquipmentUID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_CharacterTID
		iSize += 4;	// m_Index
		iSize += 4;	// m_EquipmentUID
		return iSize;
	}
}

// CharacterEquipmentAck
public class JPPacketCharacterEquipmentAck : JPPacket
{
	public const short g_Type = 20161;

	public JPPacketCharacterEquipmentAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketCharacterEquipmentAck pIn)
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

// CharacterCostumeReq
public class JPPacketCharacterCostumeReq : JPPacket
{
	/// <summary>
	/// The body is 8 bytes: the character TID, then m_MaterialTID.
	/// </summary>
	public const short g_Type = 20170;
	public int m_CharacterTID;
	public int m_MaterialTID;

	public JPPacketCharacterCostumeReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_CharacterTID, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_MaterialTID, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketCharacterCostumeReq pIn)
	{
		base.Set(pIn);

		m_CharacterTID = pIn.m_CharacterTID;
		m_MaterialTID = pIn.m_MaterialTID;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_CharacterTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_MaterialTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_CharacterTID
		iSize += 4;	// m_MaterialTID
		return iSize;
	}
}

// CharacterCostumeAck
public class JPPacketCharacterCostumeAck : JPPacket
{
	public const short g_Type = 20171;

	public JPPacketCharacterCostumeAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketCharacterCostumeAck pIn)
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

// CharacterLeaderReq
public class JPPacketCharacterLeaderReq : JPPacket
{
	/// <summary>
	/// The body is the 4-byte character TID alone.
	/// </summary>
	public const short g_Type = 20180;
	public int m_CharacterTID;

	public JPPacketCharacterLeaderReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_CharacterTID, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketCharacterLeaderReq pIn)
	{
		base.Set(pIn);

		m_CharacterTID = pIn.m_CharacterTID;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_CharacterTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_CharacterTID
		return iSize;
	}
}

// CharacterLeaderAck
public class JPPacketCharacterLeaderAck : JPPacket
{
	public const short g_Type = 20181;

	public JPPacketCharacterLeaderAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketCharacterLeaderAck pIn)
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
