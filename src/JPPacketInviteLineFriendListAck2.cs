/*
 * Serializes a packet holding a flag, a count and a fixed block of ten LINE_INVITEFRIEND entries.
 * Write and Read handle the base JPPacket header first and then walk the same layout: a 4-byte
 * flag, a 2-byte count, then all ten entries one after another. Size adds up the same layout, so a
 * buffer sized with it fits what Write produces. Set copies every field, including all ten
 * entries, from another instance.
 */
using System;

public class JPPacketInviteLineFriendListAck2 : JPPacket
{
    public const short g_Type = 16914;

    public int m_Flag;
    public short m_DataCount;

    /// <summary>
    /// Always ten slots; m_DataCount travels separately and does not limit how many entries are
    /// written or read.
    /// </summary>
    public LINE_INVITEFRIEND[] m_Data = new LINE_INVITEFRIEND[10];

    public JPPacketInviteLineFriendListAck2()
    {
    }

    public override int Write(byte[] Write, int iOffset)
    {
        int nFor_i = 0;

        // The base header goes first, and the byte count it returns moves the offset past it.
        iOffset += base.Write(Write, iOffset);

        MUtil.Write(Write, m_Flag, iOffset);
        iOffset += 4;
        MUtil.Write(Write, m_DataCount, iOffset);
        iOffset += 2;

        if (m_Data == null)
        {
            m_Data = new LINE_INVITEFRIEND[10];
        }

        // All ten entries are written even when m_DataCount is smaller, so the packet length never
        // changes.
        for (nFor_i = 0; nFor_i < 10; nFor_i++)
        {
            m_Data[nFor_i].Write(Write, iOffset);
            iOffset += m_Data[nFor_i].Size();
        }

        return iOffset;
    }

    public void Set(JPPacketInviteLineFriendListAck2 pIn)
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

        // Returns the offset just past the last entry, not the number of bytes read.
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
        // Takes every entry to be the size of the first; for example, with 50-byte entries this
        // adds 500 bytes.
        iSize += (m_Data[0].Size() * 10);

        return iSize;
    }
}
