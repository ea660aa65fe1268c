/*
 * Serializes a two-field request, a 16-bit language and a 16-bit channel, after the base packet
 * header. Write and Read walk the fields in the same order, and Size reports the base size plus 4
 * bytes so a caller can size the buffer first.
 */
using System;

// EnterChatChannelReq
public class JPPacketEnterChatChannelReq : JPPacket
{
    public const short g_Type = 19800;
	public Int16 m_Language;
	public Int16 m_Channel;

    public JPPacketEnterChatChannelReq() : base() { }

    public override int Write(Byte[] Write, int iOffset)
    {
        iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_Language, iOffset);
		iOffset += 2;	// sizeof(Int16)
		MUtil.Write(Write, m_Channel, iOffset);
		iOffset += 2;	// sizeof(Int16)
        return iOffset;
    }

    public void Set(JPPacketEnterChatChannelReq pIn)
    {
        base.Set(pIn);

		m_Language = pIn.m_Language;
		m_Channel = pIn.m_Channel;
    }

    public override int Read(Byte[] Read, int iOffset)
    {
        iOffset += base.Read(Read, iOffset);

		// BitConverter decodes in the machine's byte order, so the bytes must come from a writer
		// using that same order. Each field advances the offset by 2.
		m_Language = BitConverter.ToInt16(Read, iOffset);
		iOffset += 2;	// sizeof(Int16)
		m_Channel = BitConverter.ToInt16(Read, iOffset);
		iOffset += 2;	// sizeof(Int16)
        return iOffset;
    }

    public override int Size()
    {
        int _refInt = base.Size();
		_refInt += 2;	// sizeof(Int16)
		_refInt += 2;	// sizeof(Int16)
		return _refInt;
    }
}
