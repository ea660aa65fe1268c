/*
 * Defines packets for material data transfer, material sale and crafting requests with their
 * acknowledgements. Each class writes and reads the base header first, then its fields at fixed
 * widths in declaration order, with Size summing the same widths for buffer sizing. Array payloads
 * use fixed slot counts of 1800, 50, 3 or 4. Every Write, Read and Set loop covers all of those
 * slots regardless of any count field. Set copies another instance into this one field by field,
 * delegating nested records to their own Set.
 */
using System;

// MaterialDataAck
public class JPPacketMaterialDataAck : JPPacket
{
    public const short g_Type = 19700;
	public Int16 m_DataCount;
	/// <summary>
	/// All 1800 slots are always serialized, so the body is 2 + 1800 × record size even when
	/// m_DataCount is small. If a record reported 10 bytes, that would be 18,002 bytes after the
	/// header.
	/// </summary>
	public DB_MATERIAL_DATA[] m_Data = new DB_MATERIAL_DATA[1800];

    public JPPacketMaterialDataAck() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
		int i = 0;
        iOffset += base.Write(Write, iOffset);

		// The count goes first as 16 bits. The loop below ignores it, so it only informs the
		// receiver.
		MUtil.Write(Write, m_DataCount, iOffset);
		iOffset += 2;	// sizeof(Int16)
		if(m_Data == null)
            m_Data = new DB_MATERIAL_DATA[1800];

		for(i = 0; i < 1800; ++i)
		{
			// Every slot writes at the running offset and advances by its own Size. Callers size
			// the buffer from Size() before calling Write.
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}

        return iOffset;
    }

    public void Set(JPPacketMaterialDataAck pIn)
    {
		int i = 0;
        base.Set(pIn);

		m_DataCount = pIn.m_DataCount;

		if(m_Data == null)
            m_Data = new DB_MATERIAL_DATA[1800];

		for(i = 0; i < 1800; ++i)
        {
            // Copies all 1800 slots through each record's Set. pIn.m_Data must hold at least 1800
            // entries or indexing throws.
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
            m_Data = new DB_MATERIAL_DATA[1800];

		for(i = 0; i < 1800; ++i)
		{
			// Decodes in the same order and widths as Write, stepping by each record's Size so
			// reader and writer stay aligned.
			m_Data[i].Read(Read, iOffset);
			iOffset += m_Data[i].Size();
		}

        return iOffset;
    }

    public override int Size()
    {
        int _refInt = base.Size();
		_refInt += 2;	// sizeof(Int16)
		if(m_Data == null)
            m_Data = new DB_MATERIAL_DATA[1800];

		// Scales the first record's size by 1800. This equals what Write emits only while all
		// records report the same Size, and calling it allocates the array if it is null.
		_refInt += m_Data[0].Size() * 1800; // sizeof(DB_MATERIAL_DATA) * 1800
		return _refInt;
    }
}
// MaterialSellReq
public class JPPacketMaterialSellReq : JPPacket
{
    public const short g_Type = 19710;
	/// <summary>
	/// No count field precedes these 50 slots, so the body is exactly 50 element sizes and the
	/// receiver always gets every slot.
	/// </summary>
	public ITEM_BASE_DATA[] m_Data = new ITEM_BASE_DATA[50];

    public JPPacketMaterialSellReq() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
		int i = 0;
        iOffset += base.Write(Write, iOffset);

		if(m_Data == null)
            m_Data = new ITEM_BASE_DATA[50];

		for(i = 0; i < 50; ++i)
		{
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}

        return iOffset;
    }

    public void Set(JPPacketMaterialSellReq pIn)
    {
		int i = 0;
        base.Set(pIn);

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
		if(m_Data == null)
            m_Data = new ITEM_BASE_DATA[50];

		// Like the other array packets, this assumes element 0's Size is representative of all 50.
		_refInt += m_Data[0].Size() * 50; // sizeof(ITEM_BASE_DATA) * 50
		return _refInt;
    }
}
// MaterialSellAck
public class JPPacketMaterialSellAck : JPPacket
{
    /// <summary>
    /// Header-only acknowledgement: Size equals the base size.
    /// </summary>
    public const short g_Type = 19711;

    public JPPacketMaterialSellAck() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);

        return iOffset;
    }

    public void Set(JPPacketMaterialSellAck pIn)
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
// MakingRequirementReq
public class JPPacketMakingRequirementReq : JPPacket
{
    public const short g_Type = 19720;
	/// <summary>
	/// A single 4-byte id makes up the whole body, so Size is the base size plus 4.
	/// </summary>
	public int m_MaterialTID;

    public JPPacketMakingRequirementReq() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_MaterialTID, iOffset);
		iOffset += 4;	// sizeof(int)
        return iOffset;
    }

    public void Set(JPPacketMakingRequirementReq pIn)
    {
        base.Set(pIn);

		m_MaterialTID = pIn.m_MaterialTID;
    }

    public override int Read(Byte[] Read, int iOffset)
    {
        iOffset += base.Read(Read, iOffset);

		m_MaterialTID = BitConverter.ToInt32(Read, iOffset);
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
// MakingRequirementAck
public class JPPacketMakingRequirementAck : JPPacket
{
    /// <summary>
    /// Header-only acknowledgement with nothing beyond the base fields.
    /// </summary>
    public const short g_Type = 19721;

    public JPPacketMakingRequirementAck() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);

        return iOffset;
    }

    public void Set(JPPacketMakingRequirementAck pIn)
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
// MakingHeroesScrollReq
public class JPPacketMakingHeroesScrollReq : JPPacket
{
    public const short g_Type = 19730;
	public int m_MaterialTID;
	/// <summary>
	/// Three slots follow the 4-byte id, so the body is 4 + 3 × element size.
	/// </summary>
	public ITEM_BASE_DATA[] m_Data = new ITEM_BASE_DATA[3];

    public JPPacketMakingHeroesScrollReq() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
		int i = 0;
        iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_MaterialTID, iOffset);
		iOffset += 4;	// sizeof(int)
		if(m_Data == null)
            m_Data = new ITEM_BASE_DATA[3];

		// The loop bound must stay equal to the array length and to the multiplier in Size, or
		// Write and Size disagree.
		for(i = 0; i < 3; ++i)
		{
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}

        return iOffset;
    }

    public void Set(JPPacketMakingHeroesScrollReq pIn)
    {
		int i = 0;
        base.Set(pIn);

		m_MaterialTID = pIn.m_MaterialTID;

		if(m_Data == null)
            m_Data = new ITEM_BASE_DATA[3];

		for(i = 0; i < 3; ++i)
        {
            // Copies exactly three entries, so pIn.m_Data must hold at least three.
            m_Data[i].Set(pIn.m_Data[i]);
        }
    }

    public override int Read(Byte[] Read, int iOffset)
    {
		int i = 0;
        iOffset += base.Read(Read, iOffset);

		m_MaterialTID = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
		if(m_Data == null)
            m_Data = new ITEM_BASE_DATA[3];

		for(i = 0; i < 3; ++i)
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
		if(m_Data == null)
            m_Data = new ITEM_BASE_DATA[3];

		_refInt += m_Data[0].Size() * 3; // sizeof(ITEM_BASE_DATA) * 3
		return _refInt;
    }
}
// MakingHeroesScrollAck
public class JPPacketMakingHeroesScrollAck : JPPacket
{
    public const short g_Type = 19731;
	public ITEM_BASE_DATA m_Data;

    public JPPacketMakingHeroesScrollAck() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);

		// The body is one record, and the offset advances by its Size after it is written.
		m_Data.Write(Write, iOffset);
		iOffset += m_Data.Size();
        return iOffset;
    }

    public void Set(JPPacketMakingHeroesScrollAck pIn)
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
// MakingEvolutionStoneReq
public class JPPacketMakingEvolutionStoneReq : JPPacket
{
    public const short g_Type = 19740;
	public int m_MaterialTID;
	/// <summary>
	/// Same layout as the heroes-scroll request but with four slots, so the body is 4 + 4 × element
	/// size.
	/// </summary>
	public ITEM_BASE_DATA[] m_Data = new ITEM_BASE_DATA[4];

    public JPPacketMakingEvolutionStoneReq() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
		int i = 0;
        iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_MaterialTID, iOffset);
		iOffset += 4;	// sizeof(int)
		if(m_Data == null)
            m_Data = new ITEM_BASE_DATA[4];

		for(i = 0; i < 4; ++i)
		{
			m_Data[i].Write(Write, iOffset);
			iOffset += m_Data[i].Size();
		}

        return iOffset;
    }

    public void Set(JPPacketMakingEvolutionStoneReq pIn)
    {
		int i = 0;
        base.Set(pIn);

		m_MaterialTID = pIn.m_MaterialTID;

		if(m_Data == null)
            m_Data = new ITEM_BASE_DATA[4];

		for(i = 0; i < 4; ++i)
        {
            m_Data[i].Set(pIn.m_Data[i]);
        }
    }

    public override int Read(Byte[] Read, int iOffset)
    {
		int i = 0;
        iOffset += base.Read(Read, iOffset);

		m_MaterialTID = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;	// sizeof(int)
		if(m_Data == null)
            m_Data = new ITEM_BASE_DATA[4];

		for(i = 0; i < 4; ++i)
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
		if(m_Data == null)
            m_Data = new ITEM_BASE_DATA[4];

		// The multiplier 4 matches the loop bound above. Changing one without the other breaks
		// buffer sizing.
		_refInt += m_Data[0].Size() * 4; // sizeof(ITEM_BASE_DATA) * 4
		return _refInt;
    }
}
// MakingEvolutionStoneAck
public class JPPacketMakingEvolutionStoneAck : JPPacket
{
    public const short g_Type = 19741;
	public ITEM_BASE_DATA m_Data;

    public JPPacketMakingEvolutionStoneAck() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);

		// The body is one record. Write, Read and Size all step by that record's Size, keeping the
		// three consistent.
		m_Data.Write(Write, iOffset);
		iOffset += m_Data.Size();
        return iOffset;
    }

    public void Set(JPPacketMakingEvolutionStoneAck pIn)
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
