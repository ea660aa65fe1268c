/*
 * Defines request and acknowledgement packets for equipment and forge operations, each class
 * carrying a g_Type code and fixed-layout fields. Every class follows one pattern. Write and Read
 * let the base handle the header first, then walk the fields in declaration order, advancing a
 * running offset by each field's byte width. Size sums the same widths so a buffer can be sized
 * before Write. Set copies another instance's fields into this one. Array fields are always
 * transferred at their full fixed length, whatever a count field holds.
 */
using System;

// EquipmentLevelAck
public class JPPacketEquipmentLevelAck : JPPacket
{
    /// <summary>
    /// An ack with no fields of its own: Write, Read and Size only defer to the base, so the packet
    /// is just the header.
    /// </summary>
    public const short g_Type = 19621;

    public JPPacketEquipmentLevelAck() : base() { }

    /// <summary>
    /// Write returns the offset just past the last byte written, not a byte count, so callers can
    /// chain further writes from it.
    /// </summary>
    public override int Write(Byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);
        return iOffset;
    }

    public void Set(JPPacketEquipmentLevelAck pIn)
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
// EquipmentDismantleReq
public class JPPacketEquipmentDismantleReq : JPPacket
{
    public const short g_Type = 19630;
	/// <summary>
	/// The slot count is fixed at 50. Write, Read and Set index 0 to 49 unconditionally, so an
	/// array replaced by a shorter one throws IndexOutOfRangeException.
	/// </summary>
	public int[] m_UID = new int[50];

    public JPPacketEquipmentDismantleReq() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
		int i = 0;
        iOffset += base.Write(Write, iOffset);

		// A null array is replaced by a fresh zero-filled one, so a packet whose array was cleared
		// still writes 50 zero ints instead of failing.
		if(m_UID == null)
            m_UID = new int[50];

		for(i = 0; i < 50; ++i)
		{
			// Each UID takes 4 bytes. Slot i lands at the post-header offset plus 4*i, so slot 3
			// sits at +12 and the loop ends at +200.
			MUtil.Write(Write, m_UID[i], iOffset);
			iOffset += 4;	// sizeof(int)
		}

        return iOffset;
    }

    public void Set(JPPacketEquipmentDismantleReq pIn)
    {
		int i = 0;
        base.Set(pIn);

		if(m_UID == null)
            m_UID = new int[50];

		// Copies element by element into this packet's own array, so later changes to pIn.m_UID do
		// not show up here. pIn's array must hold at least 50 entries.
		for(i = 0; i < 50; ++i)
        {
            m_UID[i] = pIn.m_UID[i];
        }
    }

    public override int Read(Byte[] Read, int iOffset)
    {
		int i = 0;
        iOffset += base.Read(Read, iOffset);

		if(m_UID == null)
            m_UID = new int[50];

		for(i = 0; i < 50; ++i)
		{
			m_UID[i] = BitConverter.ToInt32(Read, iOffset);
			iOffset += 4;	// sizeof(int)
		}

        return iOffset;
    }

    public override int Size()
    {
        int _refInt = base.Size();
		// 50 ints at 4 bytes each gives 200 bytes after the header, matching exactly what the
		// Write loop emits.
		_refInt += 200; // sizeof(int) * 50
		return _refInt;
    }
}
// EquipmentDismantleAck
public class JPPacketEquipmentDismantleAck : JPPacket
{
    public const short g_Type = 19631;
	/// <summary>
	/// The count travels as 16 bits ahead of the slots but never bounds the loops. All 50 entries
	/// are written and read regardless of its value.
	/// </summary>
	public Int16 m_DataCount;
	public ITEM_BASE_DATA[] m_Data = new ITEM_BASE_DATA[50];

    public JPPacketEquipmentDismantleAck() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
		int i = 0;
        iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_DataCount, iOffset);
		iOffset += 2;	// sizeof(Int16)
		if(m_Data == null)
            m_Data = new ITEM_BASE_DATA[50];

		for(i = 0; i < 50; ++i)
		{
			// Each element writes itself at the current offset. The offset then moves by that
			// element's own Size, not by any value its Write returns, so the two must agree.
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}

        return iOffset;
    }

    public void Set(JPPacketEquipmentDismantleAck pIn)
    {
		int i = 0;
        base.Set(pIn);

		m_DataCount = pIn.m_DataCount;

		if(m_Data == null)
            m_Data = new ITEM_BASE_DATA[50];

		for(i = 0; i < 50; ++i)
        {
            // Delegates the copy to each element's own Set. pIn.m_Data must hold at least 50
            // entries.
            m_Data[i].Set(pIn.m_Data[i]);
        }
    }

    public override int Read(Byte[] Read, int iOffset)
    {
		int i = 0;
        iOffset += base.Read(Read, iOffset);

		m_DataCount = BitConverter.ToInt16(Read, iOffset);
		iOffset += 2;	// sizeof(Int16)
		if(m_Data == null)
            m_Data = new ITEM_BASE_DATA[50];

		for(i = 0; i < 50; ++i)
		{
			// Elements decode in place at the running offset. Stepping by the same Size as Write
			// keeps reader and writer aligned byte for byte.
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}

        return iOffset;
    }

    public override int Size()
    {
        int _refInt = base.Size();
		_refInt += 2;	// sizeof(Int16)
		// Size may allocate the array as a side effect when it is null, so calling it is not
		// purely a query.
		if(m_Data == null)
            m_Data = new ITEM_BASE_DATA[50];

		// Multiplies the first element's size by 50. This matches the Write loop only while every
		// element reports the same Size.
		_refInt += m_Data[0].Size() * 50; // sizeof(ITEM_BASE_DATA) * 50
		return _refInt;
    }
}
// EquipmentMagicalReq
public class JPPacketEquipmentMagicalReq : JPPacket
{
    public const short g_Type = 19640;
	public int m_CharacterTID;
	public int m_Target;
	public int m_MagicalType;

    public JPPacketEquipmentMagicalReq() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_CharacterTID, iOffset);
		iOffset += 4;	// sizeof(int)
		MUtil.Write(Write, m_Target, iOffset);
		iOffset += 4;	// sizeof(int)
		MUtil.Write(Write, m_MagicalType, iOffset);
		iOffset += 4;	// sizeof(int)
        return iOffset;
    }

    public void Set(JPPacketEquipmentMagicalReq pIn)
    {
        base.Set(pIn);

		m_CharacterTID = pIn.m_CharacterTID;
		m_Target = pIn.m_Target;
		m_MagicalType = pIn.m_MagicalType;
    }

    public override int Read(Byte[] Read, int iOffset)
    {
        iOffset += base.Read(Read, iOffset);

		m_CharacterTID = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
		m_Target = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
		m_MagicalType = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
        return iOffset;
    }

    public override int Size()
    {
        int _refInt = base.Size();
		// Three 4-byte ints in Write order give 12 bytes after the header.
		_refInt += 4;	// sizeof(int)
		_refInt += 4;	// sizeof(int)
		_refInt += 4;	// sizeof(int)
		return _refInt;
    }
}
// EquipmentMagicalAck
public class JPPacketEquipmentMagicalAck : JPPacket
{
    public const short g_Type = 19641;
	public int m_OptionIndex;
	public Byte m_OptionType;
	public int m_OptionBase;
	public int m_OptionExpand;

    public JPPacketEquipmentMagicalAck() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_OptionIndex, iOffset);
		iOffset += 4;	// sizeof(int)
		// The single byte is stored directly with no padding, so the ints after it are unaligned.
		// After the header the fields sit at +0, +4, +5 and +9, 13 bytes in all.
		Write[iOffset] = m_OptionType;
		iOffset += 1;	// sizeof(Byte)
		MUtil.Write(Write, m_OptionBase, iOffset);
		iOffset += 4;	// sizeof(int)
		MUtil.Write(Write, m_OptionExpand, iOffset);
		iOffset += 4;	// sizeof(int)
        return iOffset;
    }

    public void Set(JPPacketEquipmentMagicalAck pIn)
    {
        base.Set(pIn);

		m_OptionIndex = pIn.m_OptionIndex;
		m_OptionType = pIn.m_OptionType;
		m_OptionBase = pIn.m_OptionBase;
		m_OptionExpand = pIn.m_OptionExpand;
    }

    public override int Read(Byte[] Read, int iOffset)
    {
        iOffset += base.Read(Read, iOffset);

		m_OptionIndex = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
		// Read must take exactly one byte at the same position as Write before resuming 4-byte
		// reads, or every later int is misread.
		m_OptionType = Read[iOffset];
		iOffset += 1;	// sizeof(Byte)
		m_OptionBase = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
		m_OptionExpand = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
        return iOffset;
    }

    public override int Size()
    {
        int _refInt = base.Size();
		_refInt += 4;	// sizeof(int)
		_refInt += 1;	// sizeof(Byte)
		_refInt += 4;	// sizeof(int)
		_refInt += 4;	// sizeof(int)
		return _refInt;
    }
}
// EquipmentCancelReq
public class JPPacketEquipmentCancelReq : JPPacket
{
    public const short g_Type = 19650;
	public int m_CharacterTID;
	public int m_Target;
	public int m_OptionIndex;

    public JPPacketEquipmentCancelReq() : base() { }

    /// <summary>
    /// Uses the same 12-byte, three-int layout as the magical request; only g_Type distinguishes
    /// the two on the wire.
    /// </summary>
    public override int Write(Byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_CharacterTID, iOffset);
		iOffset += 4;	// sizeof(int)
		MUtil.Write(Write, m_Target, iOffset);
		iOffset += 4;	// sizeof(int)
		MUtil.Write(Write, m_OptionIndex, iOffset);
		iOffset += 4;	// sizeof(int)
        return iOffset;
    }

    public void Set(JPPacketEquipmentCancelReq pIn)
    {
        base.Set(pIn);

		m_CharacterTID = pIn.m_CharacterTID;
		m_Target = pIn.m_Target;
		m_OptionIndex = pIn.m_OptionIndex;
    }

    public override int Read(Byte[] Read, int iOffset)
    {
        iOffset += base.Read(Read, iOffset);

		m_CharacterTID = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
		m_Target = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
		m_OptionIndex = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
        return iOffset;
    }

    public override int Size()
    {
        int _refInt = base.Size();
		_refInt += 4;	// sizeof(int)
		_refInt += 4;	// sizeof(int)
		_refInt += 4;	// sizeof(int)
		return _refInt;
    }
}
// EquipmentCancelAck
public class JPPacketEquipmentCancelAck : JPPacket
{
    /// <summary>
    /// Header-only acknowledgement: Size equals the base size.
    /// </summary>
    public const short g_Type = 19651;

    public JPPacketEquipmentCancelAck() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);

        return iOffset;
    }

    public void Set(JPPacketEquipmentCancelAck pIn)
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
// EquipmentTranscendReq
public class JPPacketEquipmentTranscendReq : JPPacket
{
    public const short g_Type = 19660;
	public int m_CharacterTID;
	public int m_Target;
	public int m_ReqMaterial;

    public JPPacketEquipmentTranscendReq() : base() { }

    /// <summary>
    /// Another three-int, 12-byte body, written and read in declaration order.
    /// </summary>
    public override int Write(Byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_CharacterTID, iOffset);
		iOffset += 4;	// sizeof(int)
		MUtil.Write(Write, m_Target, iOffset);
		iOffset += 4;	// sizeof(int)
		MUtil.Write(Write, m_ReqMaterial, iOffset);
		iOffset += 4;	// sizeof(int)
        return iOffset;
    }

    public void Set(JPPacketEquipmentTranscendReq pIn)
    {
        base.Set(pIn);

		m_CharacterTID = pIn.m_CharacterTID;
		m_Target = pIn.m_Target;
		m_ReqMaterial = pIn.m_ReqMaterial;
    }

    public override int Read(Byte[] Read, int iOffset)
    {
        iOffset += base.Read(Read, iOffset);

		m_CharacterTID = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
		m_Target = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
		m_ReqMaterial = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
        return iOffset;
    }

    public override int Size()
    {
        int _refInt = base.Size();
		_refInt += 4;	// sizeof(int)
		_refInt += 4;	// sizeof(int)
		_refInt += 4;	// sizeof(int)
		return _refInt;
    }
}
// EquipmentTranscendAck
public class JPPacketEquipmentTranscendAck : JPPacket
{
    public const short g_Type = 19661;
	/// <summary>
	/// One int after the header, so Size is the base size plus 4.
	/// </summary>
	public int m_Result;

    public JPPacketEquipmentTranscendAck() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_Result, iOffset);
		iOffset += 4;	// sizeof(int)
        return iOffset;
    }

    public void Set(JPPacketEquipmentTranscendAck pIn)
    {
        base.Set(pIn);

		m_Result = pIn.m_Result;
    }

    public override int Read(Byte[] Read, int iOffset)
    {
        iOffset += base.Read(Read, iOffset);

		m_Result = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
        return iOffset;
    }

    public override int Size()
    {
        int _refInt = base.Size();
		_refInt += 4;	// sizeof(int)
		return _refInt;
    }
}
// ForgeUpgradeReq
public class JPPacketForgeUpgradeReq : JPPacket
{
    public const short g_Type = 19672;
	public int m_ItemUID;
	public int m_ReqIndex;
	public Byte m_FixedOption;
	public ITEM_BASE_DATA[] m_Data = new ITEM_BASE_DATA[50];

    public JPPacketForgeUpgradeReq() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
		int i = 0;
        iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_ItemUID, iOffset);
		iOffset += 4;	// sizeof(int)
		MUtil.Write(Write, m_ReqIndex, iOffset);
		iOffset += 4;	// sizeof(int)
		// The fixed part after the header is 4 + 4 + 1 = 9 bytes, so the 50 data elements start at
		// header + 9.
		Write[iOffset] = m_FixedOption;
		iOffset += 1;	// sizeof(Byte)
		if(m_Data == null)
            m_Data = new ITEM_BASE_DATA[50];

		for(i = 0; i < 50; ++i)
		{
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}

        return iOffset;
    }

    public void Set(JPPacketForgeUpgradeReq pIn)
    {
		int i = 0;
        base.Set(pIn);

		m_ItemUID = pIn.m_ItemUID;
		m_ReqIndex = pIn.m_ReqIndex;
		m_FixedOption = pIn.m_FixedOption;

		if(m_Data == null)
            m_Data = new ITEM_BASE_DATA[50];

		for(i = 0; i < 50; ++i)
        {
            m_Data[i].Set(pIn.m_Data[i]);
        }
    }

    public override int Read(Byte[] Read, int iOffset)
    {
		int i = 0;
        iOffset += base.Read(Read, iOffset);

		m_ItemUID = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
		m_ReqIndex = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
		m_FixedOption = Read[iOffset];
		iOffset += 1;	// sizeof(Byte)
		if(m_Data == null)
            m_Data = new ITEM_BASE_DATA[50];

		for(i = 0; i < 50; ++i)
		{
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}

        return iOffset;
    }

    public override int Size()
    {
        int _refInt = base.Size();
		_refInt += 4;	// sizeof(int)
		_refInt += 4;	// sizeof(int)
		_refInt += 1;	// sizeof(Byte)
		if(m_Data == null)
            m_Data = new ITEM_BASE_DATA[50];

		// Total is base + 9 + 50 × element size. For example, if each element reported 20 bytes,
		// Size would be base + 1009.
		_refInt += m_Data[0].Size() * 50; // sizeof(ITEM_BASE_DATA) * 50
		return _refInt;
    }
}
// ForgeUpgradeAck
public class JPPacketForgeUpgradeAck : JPPacket
{
    public const short g_Type = 19673;
	public int m_ItemUID;
	public ITEM_BASE_DATA m_Data;

    public JPPacketForgeUpgradeAck() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_ItemUID, iOffset);
		iOffset += 4;	// sizeof(int)
		// The offset advances by m_Data.Size() after the nested write, so this packet's length is
		// base + 4 + that size.
		m_Data.Write(Write, iOffset);
		iOffset += m_Data.Size();
        return iOffset;
    }

    public void Set(JPPacketForgeUpgradeAck pIn)
    {
        base.Set(pIn);

		m_ItemUID = pIn.m_ItemUID;
		m_Data.Set(pIn.m_Data);
    }

    public override int Read(Byte[] Read, int iOffset)
    {
        iOffset += base.Read(Read, iOffset);

		m_ItemUID = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
		m_Data.Read(Read, iOffset);
		iOffset += m_Data.Size();
        return iOffset;
    }

    public override int Size()
    {
        int _refInt = base.Size();
		_refInt += 4;	// sizeof(int)
		_refInt += m_Data.Size();
		return _refInt;
    }
}
// ForgeComposeReq
public class JPPacketForgeComposeReq : JPPacket
{
    public const short g_Type = 19674;
	public int m_Index;

    public JPPacketForgeComposeReq() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_Index, iOffset);
		iOffset += 4;	// sizeof(int)
        return iOffset;
    }

    public void Set(JPPacketForgeComposeReq pIn)
    {
        base.Set(pIn);

		m_Index = pIn.m_Index;
    }

    public override int Read(Byte[] Read, int iOffset)
    {
        iOffset += base.Read(Read, iOffset);

		m_Index = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
        return iOffset;
    }

    public override int Size()
    {
        int _refInt = base.Size();
		_refInt += 4;	// sizeof(int)
		return _refInt;
    }
}
// ForgeComposeAck
public class JPPacketForgeComposeAck : JPPacket
{
    public const short g_Type = 19675;
	public ITEM_BASE_DATA m_SuccessData;
	public ITEM_BASE_DATA m_AddData;
	public ITEM_BASE_DATA m_FailData;

    public JPPacketForgeComposeAck() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);

		// Three records are written back to back in a fixed order: success, add, fail. Read
		// consumes them in that same order, and reordering either side misaligns every later
		// record.
		m_SuccessData.Write(Write, iOffset);
		iOffset += m_SuccessData.Size();
		m_AddData.Write(Write, iOffset);
		iOffset += m_AddData.Size();
		m_FailData.Write(Write, iOffset);
		iOffset += m_FailData.Size();
        return iOffset;
    }

    public void Set(JPPacketForgeComposeAck pIn)
    {
        base.Set(pIn);

		// Each record copies through its own Set, so how deep the copy goes is decided by that
		// type.
		m_SuccessData.Set(pIn.m_SuccessData);
		m_AddData.Set(pIn.m_AddData);
		m_FailData.Set(pIn.m_FailData);
    }

    public override int Read(Byte[] Read, int iOffset)
    {
        iOffset += base.Read(Read, iOffset);

		m_SuccessData.Read(Read, iOffset);
		iOffset += m_SuccessData.Size();
		m_AddData.Read(Read, iOffset);
		iOffset += m_AddData.Size();
		m_FailData.Read(Read, iOffset);
		iOffset += m_FailData.Size();
        return iOffset;
    }

    public override int Size()
    {
        int _refInt = base.Size();
		_refInt += m_SuccessData.Size();
		_refInt += m_AddData.Size();
		_refInt += m_FailData.Size();
		return _refInt;
    }
}
// EquipmentOptionChangeReq
public class JPPackeEquipmentOptionChangeReq : JPPacket
{
    public const short g_Type = 19680;
	public int m_CharacterTID;
	public int m_Target;
	public Byte m_UseCashPoint;

    public JPPackeEquipmentOptionChangeReq() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_CharacterTID, iOffset);
		iOffset += 4;	// sizeof(int)
		MUtil.Write(Write, m_Target, iOffset);
		iOffset += 4;	// sizeof(int)
		// The flag byte lands at +8 after the header, giving a 9-byte body with no padding.
		Write[iOffset] = m_UseCashPoint;
		iOffset += 1;	// sizeof(Byte)
        return iOffset;
    }

    public void Set(JPPackeEquipmentOptionChangeReq pIn)
    {
        base.Set(pIn);

		m_CharacterTID = pIn.m_CharacterTID;
		m_Target = pIn.m_Target;
		m_UseCashPoint = pIn.m_UseCashPoint;
    }

    public override int Read(Byte[] Read, int iOffset)
    {
        iOffset += base.Read(Read, iOffset);

		m_CharacterTID = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
		m_Target = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
		m_UseCashPoint = Read[iOffset];
		iOffset += 1;	// sizeof(Byte)
        return iOffset;
    }

    public override int Size()
    {
        int _refInt = base.Size();
		_refInt += 4;	// sizeof(int)
		_refInt += 4;	// sizeof(int)
		_refInt += 1;	// sizeof(Byte)
		return _refInt;
    }
}
// EquipmentOptionChangeAck
public class JPPackeEquipmentOptionChangeAck : JPPacket
{
    public const short g_Type = 19681;
	public DB_EQUIPMENT_DATA m_Data;

    public JPPackeEquipmentOptionChangeAck() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);

		// The whole body is one record, so the packet size is the base size plus that record's
		// Size.
		m_Data.Write(Write, iOffset);
		iOffset += m_Data.Size();
        return iOffset;
    }

    public void Set(JPPackeEquipmentOptionChangeAck pIn)
    {
        base.Set(pIn);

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
        int _refInt = base.Size();
		_refInt += m_Data.Size();
		return _refInt;
    }
}
