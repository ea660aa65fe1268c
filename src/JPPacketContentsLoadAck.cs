/*
 * Serializes a contents-load acknowledgement packet: the base header, a 4-byte contents count,
 * then ten CONTENTS_DESC entries no matter what the count says. Write, Read and Size all walk this
 * same fixed layout, and each one recreates the array first if it is null. Set copies the header,
 * the count and all ten entries from another packet.
 */
using System;

public class JPPacketContentsLoadAck : JPPacket
{
	public const short g_Type = 16800;

	public int m_ContentsCount;

	public CONTENTS_DESC[] m_Contents = new CONTENTS_DESC[10];

	public JPPacketContentsLoadAck()
	{
	}

	public override int Write(byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);
		MUtil.Write(Write, this.m_ContentsCount, iOffset);
		iOffset += 4;
		if (this.m_Contents == null)
		{
			this.m_Contents = new CONTENTS_DESC[10];
		}
		for (i = 0; i < 10; i++)
		{
			this.m_Contents[i].Write(Write, iOffset);
			iOffset += this.m_Contents[i].Size();
		}
		return iOffset;
	}

	public void Set(JPPacketContentsLoadAck pIn)
	{
		int i = 0;
		base.Set(pIn);
		this.m_ContentsCount = pIn.m_ContentsCount;
		if (this.m_Contents == null)
		{
			this.m_Contents = new CONTENTS_DESC[10];
		}
		for (i = 0; i < 10; i++)
		{
			this.m_Contents[i].Set(pIn.m_Contents[i]);
		}
	}

	public override int Read(byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);
		this.m_ContentsCount = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;
		if (this.m_Contents == null)
		{
			this.m_Contents = new CONTENTS_DESC[10];
		}
		for (i = 0; i < 10; i++)
		{
			this.m_Contents[i].Read(Read, iOffset);
			iOffset += this.m_Contents[i].Size();
		}
		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;
		if (this.m_Contents == null)
		{
			this.m_Contents = new CONTENTS_DESC[10];
		}
		// Size multiplies entry 0's size by ten, so every entry must be the same size. For
		// example, a base size of 8 and 16-byte entries give 8 + 4 + 160 = 172.
		return iSize + this.m_Contents[0].Size() * 10;
	}
}
