/*
 * An acknowledgement packet that holds two int slot values after the base header, each written or
 * read as 4 bytes. Write, Read and Set each recreate the array if it is null, then loop over both
 * slots in index order.
 */
using System;

public class JPPacketGetGuildWarSlotAck : JPPacket
{
	public const short g_Type = 16207;

	public int[] m_Slot = new int[2];

	public JPPacketGetGuildWarSlotAck()
	{
	}

	public override int Write(byte[] Write, int iOffset)
	{
		int i = 0;
		iOffset += base.Write(Write, iOffset);
		if (this.m_Slot == null)
		{
			this.m_Slot = new int[2];
		}
		for (i = 0; i < 2; i++)
		{
			MUtil.Write(Write, this.m_Slot[i], iOffset);
			iOffset += 4;
		}
		return iOffset;
	}

	public void Set(JPPacketGetGuildWarSlotAck pIn)
	{
		int i = 0;
		base.Set(pIn);
		if (this.m_Slot == null)
		{
			this.m_Slot = new int[2];
		}
		for (i = 0; i < 2; i++)
		{
			this.m_Slot[i] = pIn.m_Slot[i];
		}
	}

	public override int Read(byte[] Read, int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read, iOffset);
		if (this.m_Slot == null)
		{
			this.m_Slot = new int[2];
		}
		for (i = 0; i < 2; i++)
		{
			this.m_Slot[i] = BitConverter.ToInt32(Read, iOffset);
			iOffset += 4;
		}
		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		// The two 4-byte slots give a fixed 8 bytes, so for example a base size of 6 yields 14.
		return iSize + 8;
	}
}
