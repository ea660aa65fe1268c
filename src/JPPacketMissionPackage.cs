/*
 * Messages for mission packages: a data reply listing up to fifty MISSION_PACKAGE_DATA records, a
 * claim request naming a group and an index, and a claim reply with up to fifty ITEM_BASE_DATA
 * records. Each one serializes its fields after the JPPacket header in declaration order, reads
 * them back in the same order, and reports in Size exactly the bytes moved. Both list replies send
 * a 2-byte count followed by all fifty slots, so their length is fixed whatever the count.
 */
using System;

//MissionPackageData
public class JPPacketMissionPackageDataAck : JPPacket
{
    public const short g_Type = 15001;

    public short m_DataCount;

    /// <summary>
    /// Fifty slots to match the fixed wire block; m_DataCount is sent separately and does not limit
    /// the loops.
    /// </summary>
    public MISSION_PACKAGE_DATA[] m_Data = new MISSION_PACKAGE_DATA[50];



    //Write
    public override int Write(byte[] Write, int iOffset)
    {

        int i = 0;


        iOffset += base.Write(Write, iOffset);
        MUtil.Write(Write, this.m_DataCount, iOffset);
        iOffset += 2;
        if (m_Data == null) { m_Data = new MISSION_PACKAGE_DATA[50]; }
        // Writes all fifty entries, each one advancing the offset by its own Size.
        for (i = 0; i < 50; i++)
        {
            m_Data[i].Write(Write, iOffset);
            iOffset += m_Data[i].Size();
        }


        return iOffset;
    }



    //Set
    public void Set(JPPacketMissionPackageDataAck pIn)
    {
        int i = 0;


        base.Set(pIn);
        this.m_DataCount = pIn.m_DataCount;
        if (m_Data == null) { m_Data = new MISSION_PACKAGE_DATA[50]; }
        for (i = 0; i < 50; i++)
        {
            // Each entry is filled through its own Set, so this packet keeps its own entry
            // objects.
            m_Data[i].Set(pIn.m_Data[i]);

        }


    }


    //Read
    public override int Read(byte[] Read, int iOffset)
    {

        int i = 0;

        iOffset += base.Read(Read, iOffset);
        this.m_DataCount = BitConverter.ToInt16(Read, iOffset);
        iOffset += 2;
        if (m_Data == null) { m_Data = new MISSION_PACKAGE_DATA[50]; }
        for (i = 0; i < 50; i++)
        {
            m_Data[i].Read(Read, iOffset);
            iOffset += m_Data[i].Size();
        }


        return iOffset;
    }


    //Size
    public override int Size()
    {
        int size = base.Size();



        size += 2;
        if (m_Data == null) { m_Data = new MISSION_PACKAGE_DATA[50]; }
        // Base + 2 + 50 × the first entry's size; this assumes all entries are the same size.
        size += m_Data[0].Size() * 50;


        return size;
    }


}




//MissionPackageReceive
public class JPPacketMissionPackageReceiveReq : JPPacket
{

    public const short g_Type = 15010;

    public int m_Group;
    public int m_Index;




    //Write
    public override int Write(byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);
        MUtil.Write(Write, this.m_Group, iOffset);
        iOffset += 4;
        MUtil.Write(Write, this.m_Index, iOffset);
        // The body is 8 bytes: m_Group, then m_Index, each a 4-byte int.
        iOffset += 4;


        return iOffset;
    }



    //Set
    public void Set(JPPacketMissionPackageReceiveReq pIn)
    {
        base.Set(pIn);
        this.m_Group = pIn.m_Group;
        this.m_Index = pIn.m_Index;


    }


    //Read
    public override int Read(byte[] Read, int iOffset)
    {

        iOffset += base.Read(Read, iOffset);
        this.m_Group = BitConverter.ToInt32(Read, iOffset);
        iOffset += 4;
        // Read must follow Write's order, group before index, or the two values swap.
        this.m_Index = BitConverter.ToInt32(Read, iOffset);
        iOffset += 4;


        return iOffset;
    }


    //Size
    public override int Size()
    {
        int size = base.Size();



        size += 4;
        size += 4;


        return size;
    }


}


//MissionPackageReceive
public class JPPacketMissionPackageReceiveAck : JPPacket
{

    public const short g_Type = 15011;

    public short m_DataCount;
    public ITEM_BASE_DATA[] m_Data = new ITEM_BASE_DATA[50];




    //Write
    public override int Write(byte[] Write, int iOffset)
    {

        int i = 0;

        iOffset += base.Write(Write, iOffset);
        MUtil.Write(Write, this.m_DataCount, iOffset);
        iOffset += 2;
        if (m_Data == null) { m_Data = new ITEM_BASE_DATA[50]; }
        // Same fixed fifty-slot layout as the package data reply, but with item records.
        for (i = 0; i < 50; i++)
        {
            m_Data[i].Write(Write, iOffset);
            iOffset += m_Data[i].Size();
        }


        return iOffset;
    }



    //Set
    public void Set(JPPacketMissionPackageReceiveAck pIn)
    {
        int i = 0;


        base.Set(pIn);
        this.m_DataCount = pIn.m_DataCount;
        if (m_Data == null) { m_Data = new ITEM_BASE_DATA[50]; }
        for (i = 0; i < 50; i++)
        {
            m_Data[i].Set(pIn.m_Data[i]);

        }


    }


    //Read
    public override int Read(byte[] Read, int iOffset)
    {

        int i = 0;

        iOffset += base.Read(Read, iOffset);
        this.m_DataCount = BitConverter.ToInt16(Read, iOffset);
        iOffset += 2;
        if (m_Data == null) { m_Data = new ITEM_BASE_DATA[50]; }
        for (i = 0; i < 50; i++)
        {
            m_Data[i].Read(Read, iOffset);
            iOffset += m_Data[i].Size();
        }


        return iOffset;
    }


    //Size
    public override int Size()
    {
        int size = base.Size();



        size += 2;
        if (m_Data == null) { m_Data = new ITEM_BASE_DATA[50]; }
        // Base + 2 + 50 × item size; if an item record were 20 bytes, the body would be 2 + 1000 =
        // 1002 bytes.
        size += m_Data[0].Size() * 50;


        return size;
    }


}
