/*
 * Serializes a packet with a flag, a count and ten LINE_INVITEFRIEND entries, under its own type
 * id 16915. Both Write and Read begin with the base JPPacket header, then handle a 4-byte flag, a
 * 2-byte count and all ten entries in order. Size totals that same layout for buffer allocation.
 * Set copies the header, both scalars and each entry from another instance.
 */
using System;

public class JPPacketLineFriendListAck2 : JPPacket
{
    public const short g_Type = 16915;

    public int m_Flag;
    public short m_DataCount;

    /// <summary>
    /// Fixed at ten entries; m_DataCount does not shrink the serialized block.
    /// </summary>
    public LINE_INVITEFRIEND[] m_Data = new LINE_INVITEFRIEND[10];

    public JPPacketLineFriendListAck2()
    {
    }

    public override int Write(byte[] Write, int iOffset)
    {
        int nFor_i = 0;

        iOffset += base.Write(Write, iOffset);

        MUtil.Write(Write, m_Flag, iOffset);
        iOffset += 4;
        MUtil.Write(Write, m_DataCount, iOffset);
        iOffset += 2;

        if (m_Data == null)
        {
            m_Data = new LINE_INVITEFRIEND[10];
        }

        // All ten slots are serialized regardless of m_DataCount.
        for (nFor_i = 0; nFor_i < 10; nFor_i++)
        {
            m_Data[nFor_i].Write(Write, iOffset);
            iOffset += m_Data[nFor_i].Size();
        }

        return iOffset;
    }

    public void Set(JPPacketLineFriendListAck2 pIn)
    {
        int nFor_i = 0;

        base.Set(pIn);
        m_Flag = pIn.m_Flag;
        m_DataCount = pIn.m_DataCount;

        if (m_Data == null)
        {
            m_Data = new LINE_INVITEFRIEND[10];
        }

        for (nFor_i = 0; nFor_i < 10; nFor_i++)
        {
            m_Data[nFor_i].Set(pIn.m_Data[nFor_i]);
        }
    }

    public override int Read(byte[] Read, int iOffset)
    {
        int nFor_i = 0;

        // Read must mirror Write's order exactly: header, flag, count, then entries.
        iOffset += base.Read(Read, iOffset);

        m_Flag = BitConverter.ToInt32(Read, iOffset);
        iOffset += 4;

        m_DataCount = BitConverter.ToInt16(Read, iOffset);
        iOffset += 2;

        if (m_Data == null)
        {
            m_Data = new LINE_INVITEFRIEND[10];
        }

        for (nFor_i = 0; nFor_i < 10; nFor_i++)
        {
            m_Data[nFor_i].Read(Read, iOffset);
            iOffset += m_Data[nFor_i].Size();
        }

        // The return value is the absolute offset reached, not a length.
        return iOffset;
    }

    public override int Size()
    {
        int iSize = 0;

        iSize = base.Size();

        iSize += sizeof(int);
        iSize += sizeof(short);

        if (m_Data == null)
        {
            m_Data = new LINE_INVITEFRIEND[10];
        }
        // The entry block is ten times the first entry's size; with 32-byte entries that is 320
        // bytes.
        iSize += (m_Data[0].Size() * 10);

        return iSize;
    }
}
