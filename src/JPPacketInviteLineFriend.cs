/*
 * Request and reply messages for a friend-invite list. Each one is serialized after the JPPacket
 * header with Write, parsed back with Read in the same field order, copied with Set, and measured
 * with Size, which must equal the bytes Write and Read move over. The request carries no fields of
 * its own. The reply always sends a flag, a 2-byte count and exactly ten LINE_FRIEND_DATA entries,
 * whatever the count says.
 */
using System;

public class JPPacketInviteLineFriendListReq : JPPacket
{

    public const short g_Type = 15110;


    //Write
    public override int Write(byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);


        return iOffset;
    }



    //Set
    public void Set(JPPacketInviteLineFriendListReq pIn)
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

public class JPPacketInviteLineFriendListAck : JPPacket
{
    public const short g_Type = 15111;

    public int m_Flag;
    public short m_DataCount;
    /// <summary>
    /// Fixed at ten slots because the wire form always holds ten entries; m_DataCount is sent
    /// separately.
    /// </summary>
    public LINE_FRIEND_DATA[] m_Data = new LINE_FRIEND_DATA[10];




    //Write
    public override int Write(byte[] Write, int iOffset)
    {

        int i = 0;

        iOffset += base.Write(Write, iOffset);
        MUtil.Write(Write, this.m_Flag, iOffset);
        iOffset += 4;
        MUtil.Write(Write, this.m_DataCount, iOffset);
        iOffset += 2;
        if (m_Data == null) { m_Data = new LINE_FRIEND_DATA[10]; }
        // All ten slots are written, so unused ones still take their full size in the packet.
        for (i = 0; i < 10; i++)
        {
            m_Data[i].Write(Write, iOffset);
            iOffset += m_Data[i].Size();
        }


        return iOffset;
    }



    //Set
    public void Set(JPPacketInviteLineFriendListAck pIn)
    {
        int i = 0;


        base.Set(pIn);
        this.m_Flag = pIn.m_Flag;
        this.m_DataCount = pIn.m_DataCount;
        if (m_Data == null) { m_Data = new LINE_FRIEND_DATA[10]; }
        for (i = 0; i < 10; i++)
        {
            // Copies element by element into this packet's own entries instead of sharing pIn's
            // array.
            m_Data[i].Set(pIn.m_Data[i]);

        }


    }


    //Read
    public override int Read(byte[] Read, int iOffset)
    {

        int i = 0;

        iOffset += base.Read(Read, iOffset);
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
        // Multiplying entry 0's size by ten relies on every entry having the same size.
        size += m_Data[0].Size() * 10;


        return size;
    }


}
