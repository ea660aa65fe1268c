/*
 * Defines the player resource packets: a keep-alive, point updates pushed from the server (social,
 * arena, raid, conquest, guild, energy, skill), and recharge request/reply pairs. Every payload is
 * a run of fixed-width integers, 4 bytes per int and 8 per Int64, written with MUtil.Write and
 * read back with BitConverter in the same order, while Size adds the same widths, so a new field
 * has to be added to Write, Read, Set and Size alike. Each recharge reply's g_Type is its
 * request's plus one (20020/20021, 20040/20041, 20050/20051).
 */
using System;

// AliveReq
// Keep-alive, queued when nothing was sent for a while. Header only.
public class JPPacketAliveReq : JPPacket
{
	public const short g_Type = 10000;

	public JPPacketAliveReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketAliveReq pIn)
	{
		base.Set(pIn);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}

	public override int Size()
	{
		return base.Size();
	}
}

// SocialPointDataAck
public class JPPacketSocialPointDataAck : JPPacket
{
	public const short g_Type = 20001;
	/// <summary>
	/// The only payload field, 4 bytes right after the header.
	/// </summary>
	public int m_SocialPoint;

	public JPPacketSocialPointDataAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_SocialPoint, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketSocialPointDataAck pIn)
	{
		base.Set(pIn);

		m_SocialPoint = pIn.m_SocialPoint;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		// Read relies on the same offset Write used: the value sits immediately after the base
		// header and is decoded in host byte order.
		m_SocialPoint = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_SocialPoint
		return iSize;
	}
}

// ArenaPointDataAck
public class JPPacketArenaPointDataAck : JPPacket
{
	public const short g_Type = 20003;
	/// <summary>
	/// Single 4-byte payload, the same layout as the social point packet.
	/// </summary>
	public int m_ArenaPoint;

	public JPPacketArenaPointDataAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_ArenaPoint, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketArenaPointDataAck pIn)
	{
		base.Set(pIn);

		m_ArenaPoint = pIn.m_ArenaPoint;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_ArenaPoint = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_ArenaPoint
		return iSize;
	}
}

// RaidPointDataAck
public class JPPacketRaidPointDataAck : JPPacket
{
	public const short g_Type = 20005;
	/// <summary>
	/// Single 4-byte payload, laid out like the social and arena packets.
	/// </summary>
	public int m_RaidPoint;

	public JPPacketRaidPointDataAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_RaidPoint, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketRaidPointDataAck pIn)
	{
		base.Set(pIn);

		m_RaidPoint = pIn.m_RaidPoint;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_RaidPoint = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_RaidPoint
		return iSize;
	}
}

// ConquestPointDataAck
public class JPPacketConquestPointDataAck : JPPacket
{
	public const short g_Type = 20007;
	/// <summary>
	/// Single 4-byte payload, laid out like the other point packets above.
	/// </summary>
	public int m_ConquestPoint;

	public JPPacketConquestPointDataAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_ConquestPoint, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketConquestPointDataAck pIn)
	{
		base.Set(pIn);

		m_ConquestPoint = pIn.m_ConquestPoint;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_ConquestPoint = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_ConquestPoint
		return iSize;
	}
}

// GuildPointDataAck
public class JPPacketGuildPointDataAck : JPPacket
{
	public const short g_Type = 20009;
	public int m_GuildPoint;
	/// <summary>
	/// Second 4-byte field, starting 4 bytes after m_GuildPoint; if Write and Read disagreed on the
	/// order, the two values would come back swapped.
	/// </summary>
	public int m_GuildExp;

	public JPPacketGuildPointDataAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_GuildPoint, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_GuildExp, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketGuildPointDataAck pIn)
	{
		base.Set(pIn);

		m_GuildPoint = pIn.m_GuildPoint;
		m_GuildExp = pIn.m_GuildExp;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_GuildPoint = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		m_GuildExp = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_GuildPoint
		iSize += 4;	// m_GuildExp
		return iSize;
	}
}

// EnergyDataAck
// m_EnergyRecoveryTime is the number of seconds until the next point comes back.
public class JPPacketEnergyDataAck : JPPacket
{
	public const short g_Type = 20011;
	public int m_Energy;
	/// <summary>
	/// 8 bytes wide, unlike the ints around it, so m_EnergyRechargeCount starts at header + 12 and
	/// the payload totals 4 + 8 + 4 = 16 bytes.
	/// </summary>
	public Int64 m_EnergyRecoveryTime;
	public int m_EnergyRechargeCount;

	public JPPacketEnergyDataAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_Energy, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_EnergyRecoveryTime, iOffset);
		iOffset += 8;

		MUtil.Write(Write, m_EnergyRechargeCount, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketEnergyDataAck pIn)
	{
		base.Set(pIn);

		m_Energy = pIn.m_Energy;
		m_EnergyRecoveryTime = pIn.m_EnergyRecoveryTime;
		m_EnergyRechargeCount = pIn.m_EnergyRechargeCount;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_Energy = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		// ToInt64 matches the 8-byte write; reading only 4 bytes here would shift
		// m_EnergyRechargeCount by 4 and misread both values.
		m_EnergyRecoveryTime = System.BitConverter.ToInt64(Read, iOffset);
		iOffset += 8;

		m_EnergyRechargeCount = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_Energy
		iSize += 8;	// m_EnergyRecoveryTime
		iSize += 4;	// m_EnergyRechargeCount
		return iSize;
	}
}

// EnergyRechargeReq
public class JPPacketEnergyRechargeReq : JPPacket
{
	/// <summary>
	/// Header-only request; its 20021 reply carries no fields either.
	/// </summary>
	public const short g_Type = 20020;

	public JPPacketEnergyRechargeReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketEnergyRechargeReq pIn)
	{
		base.Set(pIn);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}

	public override int Size()
	{
		return base.Size();
	}
}

// EnergyRechargeAck
public class JPPacketEnergyRechargeAck : JPPacket
{
	public const short g_Type = 20021;

	public JPPacketEnergyRechargeAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketEnergyRechargeAck pIn)
	{
		base.Set(pIn);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}

	public override int Size()
	{
		return base.Size();
	}
}

// SkillPointDataAck
// m_SkillPointRecoveryTime is the number of seconds until the next point comes back.
public class JPPacketSkillPointDataAck : JPPacket
{
	public const short g_Type = 20031;
	public int m_SkillPoint;
	/// <summary>
	/// Same 4/8/4 layout as the energy packet, 16 bytes after the header.
	/// </summary>
	public Int64 m_SkillPointRecoveryTime;
	public int m_SkillPointRechargeCount;

	public JPPacketSkillPointDataAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_SkillPoint, iOffset);
		iOffset += 4;

		MUtil.Write(Write, m_SkillPointRecoveryTime, iOffset);
		iOffset += 8;

		MUtil.Write(Write, m_SkillPointRechargeCount, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketSkillPointDataAck pIn)
	{
		base.Set(pIn);

		m_SkillPoint = pIn.m_SkillPoint;
		m_SkillPointRecoveryTime = pIn.m_SkillPointRecoveryTime;
		m_SkillPointRechargeCount = pIn.m_SkillPointRechargeCount;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		m_SkillPoint = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		// The 8-byte read has to match the 8 bytes Write advances, or the recharge count that
		// follows is read from the wrong place.
		m_SkillPointRecoveryTime = System.BitConverter.ToInt64(Read, iOffset);
		iOffset += 8;

		m_SkillPointRechargeCount = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_SkillPoint
		iSize += 8;	// m_SkillPointRecoveryTime
		iSize += 4;	// m_SkillPointRechargeCount
		return iSize;
	}
}

// SkillPointRechargeReq
public class JPPacketSkillPointRechargeReq : JPPacket
{
	/// <summary>
	/// Header-only, as is its 20041 reply.
	/// </summary>
	public const short g_Type = 20040;

	public JPPacketSkillPointRechargeReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketSkillPointRechargeReq pIn)
	{
		base.Set(pIn);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}

	public override int Size()
	{
		return base.Size();
	}
}

// SkillPointRechargeAck
public class JPPacketSkillPointRechargeAck : JPPacket
{
	public const short g_Type = 20041;

	public JPPacketSkillPointRechargeAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketSkillPointRechargeAck pIn)
	{
		base.Set(pIn);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}

	public override int Size()
	{
		return base.Size();
	}
}

// GamePointRechargeReq
public class JPPacketGamePointRechargeReq : JPPacket
{
	/// <summary>
	/// Header-only; unlike the other recharge replies, its 20051 reply carries a 4-byte m_Multiple.
	/// </summary>
	public const short g_Type = 20050;

	public JPPacketGamePointRechargeReq() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);
		return iOffset;
	}

	public void Set(JPPacketGamePointRechargeReq pIn)
	{
		base.Set(pIn);
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);
		return iOffset;
	}

	public override int Size()
	{
		return base.Size();
	}
}

// GamePointRechargeAck
public class JPPacketGamePointRechargeAck : JPPacket
{
	public const short g_Type = 20051;
	/// <summary>
	/// The only payload field, 4 bytes after the header.
	/// </summary>
	public int m_Multiple;

	public JPPacketGamePointRechargeAck() : base() { }

	public override int Write(Byte[] Write, int iOffset)
	{
		iOffset += base.Write(Write, iOffset);

		MUtil.Write(Write, m_Multiple, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public void Set(JPPacketGamePointRechargeAck pIn)
	{
		base.Set(pIn);

		m_Multiple = pIn.m_Multiple;
	}

	public override int Read(Byte[] Read, int iOffset)
	{
		iOffset += base.Read(Read, iOffset);

		// Read back as a signed 32-bit value, so a negative m_Multiple keeps its sign through the
		// round trip.
		m_Multiple = System.BitConverter.ToInt32(Read, iOffset);
		iOffset += 4;

		return iOffset;
	}

	public override int Size()
	{
		int iSize = base.Size();
		iSize += 4;	// m_Multiple
		return iSize;
	}
}
