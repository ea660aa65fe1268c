/*
 * A request to recharge free coins. It carries a coin type and a pay amount as two 4-byte ints
 * after the base header, and Write and Read both use that same order.
 */
using System;

public class JPPacketRechargeFreeCoinReq : JPPacket
{
	public const short g_Type = 17656;

	public int m_CoinType;

	public int m_PayAmount;

	public JPPacketRechargeFreeCoinReq()
	{
	}

	public override int Write(byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		MUtil.Write(Write, this.m_CoinType, iOffset);
		iOffset += 4;
		MUtil.Write(Write, this.m_PayAmount, iOffset);
		iOffset += 4;
		return iOffset;
	}

	public void Set(JPPacketRechargeFreeCoinReq pIn)
	{
		base.Set(pIn);
		this.m_CoinType = pIn.m_CoinType;
		this.m_PayAmount = pIn.m_PayAmount;
	}

	public override int Read(byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		this.m_CoinType = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;
		this.m_PayAmount = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;
		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;
		// The body is always 8 bytes: 4 for the coin type and 4 for the pay amount.
		return iSize + 4;
	}
}
