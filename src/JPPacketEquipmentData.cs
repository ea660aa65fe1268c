/*
 * Converts equipment packets to and from byte buffers. Each class extends JPPacket. Write and Read
 * handle the base part first, then walk the class's own fields in one fixed order, moving an
 * offset by each field's width. Size adds up those same widths, so all three methods must change
 * together. Arrays always travel at full length whatever a count field says, so each packet has a
 * fixed size, and Set copies another packet of the same class into this one.
 */
using System;

// EquipmentDataAck
// Equipment added or changed; a state of 0 removes the item. Only the first m_DataCount entries
// count.
public class JPPacketEquipmentDataAck : JPPacket
{
	/// <summary>
	/// Type tag for this packet; no method in this class writes or reads it.
	/// </summary>
	public const short g_Type = 20201;
	/// <summary>
	/// Sent as two bytes; Write still sends all 200 entries whatever this holds.
	/// </summary>
	public Int16 m_DataCount;
	public DB_EQUIPMENT_DATA[] m_Data = new DB_EQUIPMENT_DATA[200];

	public JPPacketEquipmentDataAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		// The base result is added as a byte count, but this method returns the absolute offset
		// past its last byte: starting from 0, if base.Write returns B, the count sits at B and
		// the first entry at B+2.
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_DataCount, iOffset);
		iOffset += 2;

		// Rebuilds the 200-slot array if a caller set the field to null, so the loop always has
		// every slot to send.
		if (m_Data == null)
			m_Data = new DB_EQUIPMENT_DATA[200];
		// Each step advances by that entry's own Size(), so the bytes match Size() only while
		// every entry reports the same width as a fresh one.
		for (i = 0; i < 200; ++i)
		{
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	public void Set(JPPacketEquipmentDataAck pIn)
	{
		int i = 0;
		base.Set(pIn);

		m_DataCount = pIn.m_DataCount;
		// Fills this packet's own array through each entry's Set instead of taking pIn's array.
		if (m_Data == null)
			m_Data = new DB_EQUIPMENT_DATA[200];
		for (i = 0; i < 200; ++i)
		{
			m_Data[i].Set(pIn.m_Data[i]);
		}
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		// BitConverter decodes in the machine's byte order, so Read matches Write only while
		// MUtil.Write uses that order too.
		m_DataCount = System.BitConverter.ToInt16(Read, iOffset);
		iOffset += 2;

		if (m_Data == null)
			m_Data = new DB_EQUIPMENT_DATA[200];
		for (i = 0; i < 200; ++i)
		{
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 2;	// m_DataCount
		// A fresh entry supplies the per-entry width, so the total is base + 2 + 200 entry widths
		// no matter what m_DataCount holds.
		iSize += new DB_EQUIPMENT_DATA().Size() * 200;	// m_Data
		return iSize;
	}
}

// EquipmentLevelReq
public class JPPacketEquipmentLevelReq : JPPacket
{
	public const short g_Type = 19620;
	public int m_CharacterTID;
	public int m_Target;
	/// <summary>
	/// Fifty item slots follow the two ints and all fifty are always sent, so the body is 8 bytes
	/// plus 50 item widths.
	/// </summary>
	public ITEM_BASE_DATA[] m_Data = new ITEM_BASE_DATA[50];

	public JPPacketEquipmentLevelReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_CharacterTID, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_Target, iOffset);
		iOffset += 4;

		if (m_Data == null)
			m_Data = new ITEM_BASE_DATA[50];
		for (i = 0; i < 50; ++i)
		{
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	public void Set(JPPacketEquipmentLevelReq pIn)
	{
		int i = 0;
		base.Set(pIn);

		m_CharacterTID = pIn.m_CharacterTID;
		m_Target = pIn.m_Target;
		if (m_Data == null)
			m_Data = new ITEM_BASE_DATA[50];
		for (i = 0; i < 50; ++i)
		{
			m_Data[i].Set(pIn.m_Data[i]);
		}
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		m_CharacterTID = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_Target = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		if (m_Data == null)
			m_Data = new ITEM_BASE_DATA[50];
		for (i = 0; i < 50; ++i)
		{
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_CharacterTID
		iSize += 4;	// m_Target
		iSize += new ITEM_BASE_DATA().Size() * 50;	// m_Data
		return iSize;
	}
}

// EquipmentSellReq
public class JPPacketEquipmentSellReq : JPPacket
{
	public const short g_Type = 20210;
	/// <summary>
	/// Fifty 4-byte ids, always all written and read, so the body is 200 bytes; unused slots still
	/// take their room.
	/// </summary>
	public int[] m_UID = new int[50];

	public JPPacketEquipmentSellReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);

		if (m_UID == null)
			m_UID = new int[50];
		for (i = 0; i < 50; ++i)
		{
			MUtil.Write(Write, m_UID[i], iOffset);
			iOffset += 4;
		}

		return iOffset;
	}

	public void Set(JPPacketEquipmentSellReq pIn)
	{
		int i = 0;
		base.Set(pIn);

		if (m_UID == null)
			m_UID = new int[50];
		for (i = 0; i < 50; ++i)
			m_UID[i] = pIn.m_UID[i];
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);

		if (m_UID == null)
			m_UID = new int[50];
		for (i = 0; i < 50; ++i)
		{
			m_UID[i] = System.BitConverter.ToInt32(Read, iOffset);
			iOffset += 4;
		}

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4 * 50;	// m_UID
		return iSize;
	}
}

// EquipmentSellAck
public class JPPacketEquipmentSellAck : JPPacket
{
	/// <summary>
	/// Has no fields of its own, so every method here just hands over to JPPacket and Size equals
	/// the base size.
	/// </summary>
	public const short g_Type = 20211;

	public JPPacketEquipmentSellAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketEquipmentSellAck pIn)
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

// UnequipItemAck
// Equipment taken off a character: the character, the slot and the item that left it.
public class JPPacketUnequipItemAck : JPPacket
{
	public const short g_Type = 20221;
	public int m_CharacterTID;
	public int m_Index;
	public int m_EquipmentUID;

	public JPPacketUnequipItemAck() : base() { }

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

	public void Set(JPPacketUnequipItemAck pIn)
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
		// Three 4-byte ints in the same order Write and Read use, so the body is 12 bytes.
		int iSize = base.Size();
		iSize += 4;	// m_CharacterTID
		iSize += 4;	// m_Index
		iSize += 4;	// m_EquipmentUID
		return iSize;
	}
}
