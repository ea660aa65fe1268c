/// <summary>
/// A request packet with no body of its own: Write, Read, Size and Set each just pass through to
/// the base packet header.
/// </summary>
public class JPPacketGetCoinBalanceReq : JPPacket
{
	public const short g_Type = 17652;

	public JPPacketGetCoinBalanceReq()
	{
	}

	public override int Write(byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketGetCoinBalanceReq pIn)
	{
		base.Set(pIn);
	}

	public override int Read(byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}

	public override int Size()
	{
		return base.Size();
	}
}
