/*
 * An acknowledgement for a free-coin recharge. After the base header it carries the requested coin
 * type as a 4-byte int, then two LINE_COIN_DESC values for the coins used and the resulting
 * balance. Write and Read handle the parts in that order, stepping the offset by each part's Size,
 * and return the offset past the balance.
 */
using System;

public class JPPacketRechargeFreeCoinAck : JPPacket
{
	public const short g_Type = 17657;

	public int m_ReqCoinType;

	public LINE_COIN_DESC m_UseCoin;

	public LINE_COIN_DESC m_BalanceCoin;

	public JPPacketRechargeFreeCoinAck()
	{
	}

	public override int Write(byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		MUtil.Write(Write, this.m_ReqCoinType, iOffset);
		iOffset += 4;
		this.m_UseCoin.Write(Write, iOffset);
		iOffset += this.m_UseCoin.Size();
		this.m_BalanceCoin.Write(Write, iOffset);
		iOffset += this.m_BalanceCoin.Size();
		return iOffset;
	}

	public void Set(JPPacketRechargeFreeCoinAck pIn)
	{
		base.Set(pIn);
		this.m_ReqCoinType = pIn.m_ReqCoinType;
		this.m_UseCoin.Set(pIn.m_UseCoin);
		this.m_BalanceCoin.Set(pIn.m_BalanceCoin);
	}

	public override int Read(byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		this.m_ReqCoinType = BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;
		this.m_UseCoin.Read(Read, iOffset);
		iOffset += this.m_UseCoin.Size();
		this.m_BalanceCoin.Read(Read, iOffset);
		iOffset += this.m_BalanceCoin.Size();
		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;
		iSize += this.m_UseCoin.Size();
		// Size must match what Write advances over: the header, the 4-byte type, and both
		// descriptor sizes.
		return iSize + this.m_BalanceCoin.Size();
	}
}
