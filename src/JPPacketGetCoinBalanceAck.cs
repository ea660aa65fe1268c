/// <summary>
/// An acknowledgement packet that carries two LINE_COIN values after the base header: the cash coin
/// first, then the game coin. Write and Read keep this order and advance the offset by each value's
/// Size, then return the offset just past the game coin. Size is the base size plus both coin
/// sizes, and Set copies each part from another packet.
/// </summary>
public class JPPacketGetCoinBalanceAck : JPPacket
{
	public const short g_Type = 17653;

	public LINE_COIN m_CashCoin;

	public LINE_COIN m_GameCoin;

	public JPPacketGetCoinBalanceAck()
	{
	}

	public override int Write(byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		this.m_CashCoin.Write(Write, iOffset);
		iOffset += this.m_CashCoin.Size();
		this.m_GameCoin.Write(Write, iOffset);
		iOffset += this.m_GameCoin.Size();
		return iOffset;
	}

	public void Set(JPPacketGetCoinBalanceAck pIn)
	{
		base.Set(pIn);
		this.m_CashCoin.Set(pIn.m_CashCoin);
		this.m_GameCoin.Set(pIn.m_GameCoin);
	}

	public override int Read(byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		this.m_CashCoin.Read(Read, iOffset);
		iOffset += this.m_CashCoin.Size();
		this.m_GameCoin.Read(Read, iOffset);
		iOffset += this.m_GameCoin.Size();
		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += this.m_CashCoin.Size();
		return iSize + this.m_GameCoin.Size();
	}
}
