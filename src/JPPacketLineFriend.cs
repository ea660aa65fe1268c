/*
 * Friend-list request and reply, laid out like the invite-list messages but under different type
 * codes. The request is only the JPPacket header. The reply carries a 4-byte flag, a 2-byte count
 * and ten LINE_FRIEND_DATA entries. Write and Read walk the same order and Size adds up the same
 * widths, so the three must change together.
 */
using System;

public class JPPacketLineFriendListReq : JPPacket
{

    public const short g_Type = 15130;


    //Write
    public override int Write(byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);


        return iOffset;
    }



    //Set
    public void Set(JPPacketLineFriendListReq pIn)
    {
        base.Set(pIn);


    }


    //Read
    public override int Read(byte[] Read, int iOffset)
    {

        iOffset += base.Read(Read, iOffset);


        return iOffset;
    }


    //Size
    public override int Size()
    {
        return base.Size();
    }


}


public class JPPacketLineFriendListAck : JPPacket
{
    public const short g_Type = 15131;

    public int m_Flag;
    public short m_DataCount;
    public LINE_FRIEND_DATA[] m_Data = new LINE_FRIEND_DATA[10];





    //Write
    public override int Write(byte[] Write, int iOffset)
    {

        int i = 0;

        // Header first, then m_Flag at +4 and m_DataCount at +2, before the entry block.
        iOffset += base.Write(Write, iOffset);
        MUtil.Write(Write, this.m_Flag, iOffset);
        iOffset += 4;
        MUtil.Write(Write, this.m_DataCount, iOffset);
        iOffset += 2;
        if (m_Data == null) { m_Data = new LINE_FRIEND_DATA[10]; }
        // The loop bound is the fixed 10, not m_DataCount, so every slot goes on the wire.
        for (i = 0; i < 10; i++)
        {
            m_Data[i].Write(Write, iOffset);
            iOffset += m_Data[i].Size();
        }


        return iOffset;
    }



    //Set
    public void Set(JPPacketLineFriendListAck pIn)
    {
        int i = 0;


        base.Set(pIn);
        this.m_Flag = pIn.m_Flag;
        this.m_DataCount = pIn.m_DataCount;
        if (m_Data == null) { m_Data = new LINE_FRIEND_DATA[10]; }
        for (i = 0; i < 10; i++)
        {
            m_Data[i].Set(pIn.m_Data[i]);

        }


    }


    //Read
    public override int Read(byte[] Read, int iOffset)
    {

        int i = 0;

        iOffset += base.Read(Read, iOffset);
        // Read decodes with BitConverter, so the bytes MUtil.Write puts out must use the same
        // layout for a round trip to work.
        this.m_Flag = BitConverter.ToInt32(Read, iOffset);
        iOffset += 4;
        this.m_DataCount = BitConverter.ToInt16(Read, iOffset);
        iOffset += 2;
        if (m_Data == null) { m_Data = new LINE_FRIEND_DATA[10]; }
        for (i = 0; i < 10; i++)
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



        size += 4;
        size += 2;
        if (m_Data == null) { m_Data = new LINE_FRIEND_DATA[10]; }
        // Size = base + 4 + 2 + 10 × entry size, which assumes all entries are the same size.
        size += m_Data[0].Size() * 10;


        return size;
    }


}
