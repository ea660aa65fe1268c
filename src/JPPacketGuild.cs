/*
 * Defines the guild request and reply packets as JPPacket subclasses, each with a fixed-size
 * binary layout: the base header comes first, then the class's own fields in declaration order.
 * Write and Read walk that layout with a running offset. Write uses MUtil or direct byte stores,
 * and Read uses BitConverter or direct byte loads, so the two must agree on every field's order,
 * width and byte order. Size adds the same widths to base.Size so a buffer can be sized before
 * Write. Set copies another instance of the same class field by field. Request classes (Req) carry
 * g_Type numbers ending in 0, and reply classes (Ack) carry numbers ending in 1.
 */
using System;

//CreateGuild_s
public class	JPPacketCreateGuildReq : JPPacket
{
	/// <summary>
	/// Type number 25200; the reply class JPPacketCreateGuildAck uses the next number, 25201.
	/// </summary>
	public const short g_Type = 25200;
	
	/// <summary>
	/// Always takes a fixed 100-byte slot on the wire, so the packet size does not depend on the
	/// name's length.
	/// </summary>
	public String	m_GuildName;
	public Int16		m_GuildMark;
	public Int16		m_GuildJoinType;
	
	public JPPacketCreateGuildReq () : base() {}
	/// <summary>
	/// Writes the header, then the name, mark and join type, starting at iOffset. It returns the
	/// offset just past the last byte, not a byte count. Trace: starting at 0 with a header that
	/// advances H bytes gives H + 100 + 2 + 2 = H + 104, which matches Size.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		// The value base.Write returns is added to iOffset, so it is treated as the number of
		// header bytes written. Every later field position depends on it.
		iOffset += base.Write ( Write, iOffset );
		MUtil.WriteString( Write, m_GuildName, iOffset, 100 );
		// Advances by the full 100 bytes whatever the name's length, so the mark always sits at
		// body offset 100.
		iOffset += 100;
		MUtil.Write ( Write, m_GuildMark, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_GuildJoinType, iOffset );
		iOffset += 2;


		return iOffset;
	}


	/// <summary>
	/// Copies the header and fields from pIn. The string reference is shared, which is harmless
	/// because .NET strings are immutable.
	/// </summary>
	public void Set( JPPacketCreateGuildReq pIn )
	{
		base.Set( pIn );
		m_GuildName				= pIn.m_GuildName;
		m_GuildMark				= pIn.m_GuildMark;
		m_GuildJoinType				= pIn.m_GuildJoinType;
	}


	/// <summary>
	/// Mirrors Write. It must read the same fields in the same order and widths, or every later
	/// field is taken from the wrong offset.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_GuildName = MUtil.ReadString( Read, iOffset, 100 );
		iOffset += 100;
		// BitConverter uses the machine's byte order, so this matches only if MUtil.Write stored
		// the value in that same order.
		m_GuildMark = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_GuildJoinType = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;


		return iOffset;
	}


	/// <summary>
	/// Header plus 100 + 2 + 2 = 104 bytes. Change this sum together with Write and Read whenever a
	/// field is added or resized.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 100;
		iSum += 2;
		iSum += 2;


		return iSum;
	}
};


//CreateGuild_e

//CreateGuild_s
public class	JPPacketCreateGuildAck : JPPacket
{
	/// <summary>
	/// Type number 25201, one above the create request.
	/// </summary>
	public const short g_Type = 25201;
	
	public int		m_GuildUID;
	public Int16		m_GuildLevel;
	
	public JPPacketCreateGuildAck () : base() {}
	/// <summary>
	/// Writes a 4-byte UID and then a 2-byte level. The delete, join and leave replies in this file
	/// use the same 6-byte body.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_GuildUID, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_GuildLevel, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public void Set( JPPacketCreateGuildAck pIn )
	{
		base.Set( pIn );
		m_GuildUID				= pIn.m_GuildUID;
		m_GuildLevel				= pIn.m_GuildLevel;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		// ToInt32 consumes the 4 bytes written by MUtil.Write for the int UID, and the offset then
		// moves past them.
		m_GuildUID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_GuildLevel = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;


		return iOffset;
	}


	/// <summary>
	/// Header plus 4 + 2 = 6 bytes.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 2;


		return iSum;
	}
};


//CreateGuild_e

//DeleteGuild_s
public class	JPPacketDeleteGuildReq : JPPacket
{
	public const short g_Type = 25210;
	
	/// <summary>
	/// Same 100-byte slot as the create request, so a name that fits there also fits here.
	/// </summary>
	public String	m_GuildName;
	
	public JPPacketDeleteGuildReq () : base() {}
	/// <summary>
	/// Body is only the 100-byte name; the return value is header end + 100.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.WriteString( Write, m_GuildName, iOffset, 100 );
		iOffset += 100;


		return iOffset;
	}


	public void Set( JPPacketDeleteGuildReq pIn )
	{
		base.Set( pIn );
		m_GuildName				= pIn.m_GuildName;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_GuildName = MUtil.ReadString( Read, iOffset, 100 );
		iOffset += 100;


		return iOffset;
	}


	/// <summary>
	/// Header plus 100 bytes.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 100;


		return iSum;
	}
};


//DeleteGuild_e

//DeleteGuild_s
public class	JPPacketDeleteGuildAck : JPPacket
{
	public const short g_Type = 25211;
	
	public int		m_GuildUID;
	public Int16		m_GuildLevel;
	
	public JPPacketDeleteGuildAck () : base() {}
	/// <summary>
	/// Same layout as JPPacketCreateGuildAck: UID at body offset 0, level at body offset 4.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_GuildUID, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_GuildLevel, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public void Set( JPPacketDeleteGuildAck pIn )
	{
		base.Set( pIn );
		m_GuildUID				= pIn.m_GuildUID;
		m_GuildLevel				= pIn.m_GuildLevel;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_GuildUID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_GuildLevel = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;


		return iOffset;
	}


	/// <summary>
	/// Header plus 6 bytes.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 2;


		return iSum;
	}
};


//DeleteGuild_e

//RecommendGuild_s
public class	JPPacketRecommendGuildReq : JPPacket
{
	/// <summary>
	/// The recommended guilds themselves arrive as guild summary packets before this reply.
	/// </summary>
	public const short g_Type = 25220;
	
	public JPPacketRecommendGuildReq () : base() {}
	/// <summary>
	/// Has no body fields; only the header is written, and the offset advances by whatever
	/// base.Write returns.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketRecommendGuildReq pIn )
	{
		base.Set( pIn );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );


		return iOffset;
	}


	public override int Size( ) 
	{
		// Equal to the header size because the class adds no fields.
		return base.Size( );
	}
};


//RecommendGuild_e

//RecommendGuild_s
public class	JPPacketRecommendGuildAck : JPPacket
{
	public const short g_Type = 25221;
	
	public JPPacketRecommendGuildAck () : base() {}
	/// <summary>
	/// Header-only reply; Read and Size likewise just defer to the base.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketRecommendGuildAck pIn )
	{
		base.Set( pIn );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );


		return iOffset;
	}


	public override int Size( ) 
	{
		return base.Size( );
	}
};


//RecommendGuild_e

//GetMyGuild_s
public class	JPPacketGetMyGuildReq : JPPacket
{
	public const short g_Type = 25230;
	
	public JPPacketGetMyGuildReq () : base() {}
	/// <summary>
	/// Header-only request; the type number is its only distinguishing content in this class.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketGetMyGuildReq pIn )
	{
		base.Set( pIn );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );


		return iOffset;
	}


	public override int Size( ) 
	{
		return base.Size( );
	}
};


//GetMyGuild_e

//GetMyGuild_s
public class	JPPacketGetMyGuildAck : JPPacket
{
	/// <summary>
	/// A guild UID of 0 means the player has no guild. m_RemainGuildWarTime is the time left, not a date.
	/// </summary>
	public const short g_Type = 25231;
	
	/// <summary>
	/// Written as 4 bytes at body offset 0.
	/// </summary>
	public int		m_GuildUID;
	/// <summary>
	/// Single byte at body offset 4, stored without any byte-order conversion.
	/// </summary>
	public byte		m_Attendance;
	public byte		m_DelegationState;
	public byte		m_DelegatedBySystem;
	/// <summary>
	/// Eight bytes at body offset 7, directly after three single bytes, so it is not aligned to an
	/// 8-byte boundary in the buffer.
	/// </summary>
	public long		m_RemainGuildWarTime;
	
	public JPPacketGetMyGuildAck () : base() {}
	/// <summary>
	/// Body layout: UID 4, three single bytes, then an 8-byte long, for 4 + 1 + 1 + 1 + 8 = 15
	/// bytes.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_GuildUID, iOffset );
		iOffset += 4;
		// Bytes are stored by direct indexing, so these three fields need no endianness agreement
		// with the reader.
		Write[iOffset] = m_Attendance;
		iOffset++;
		Write[iOffset] = m_DelegationState;
		iOffset++;
		Write[iOffset] = m_DelegatedBySystem;
		iOffset++;
		// MUtil.Write's long overload must emit exactly 8 bytes, because the offset advances by 8
		// afterwards.
		MUtil.Write ( Write, m_RemainGuildWarTime, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public void Set( JPPacketGetMyGuildAck pIn )
	{
		base.Set( pIn );
		m_GuildUID				= pIn.m_GuildUID;
		m_Attendance				= pIn.m_Attendance;
		m_DelegationState				= pIn.m_DelegationState;
		m_DelegatedBySystem				= pIn.m_DelegatedBySystem;
		m_RemainGuildWarTime				= pIn.m_RemainGuildWarTime;
	}


	/// <summary>
	/// Reads back in the same order as Write. Each single byte is taken by index, and the long is
	/// read with ToInt64 at body offset 7.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_GuildUID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_Attendance = Read[iOffset];
		iOffset++;
		m_DelegationState = Read[iOffset];
		iOffset++;
		m_DelegatedBySystem = Read[iOffset];
		iOffset++;
		m_RemainGuildWarTime = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;


		return iOffset;
	}


	/// <summary>
	/// Header plus 4 + 1 + 1 + 1 + 8 = 15 bytes.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum ++;
		iSum ++;
		iSum ++;
		iSum += 8;


		return iSum;
	}
};


//GetMyGuild_e

//GuildLoad_s
public class	JPPacketGuildLoadAck : JPPacket
{
	/// <summary>
	/// Own guild as loaded by the get-my-guild request. The seven skill levels line up with the guild
	/// passive slots.
	/// </summary>
	public const short g_Type = 25241;
	
	/// <summary>
	/// First body field, 4 bytes at body offset 0.
	/// </summary>
	public int		m_GuildUID;
	public Int16		m_GuildLevel;
	public int		m_GuildExp;
	public Int16		m_GuildSP;
	public Int16		m_GuildMark;
	/// <summary>
	/// 100-byte slot at body offset 14, after UID 4, level 2, exp 4, SP 2 and mark 2.
	/// </summary>
	public String	m_GuildName;
	/// <summary>
	/// Starts with seven zeroed entries. Write, Set and Read each recreate it when it is null and
	/// then touch only indices 0 to 6.
	/// </summary>
	public byte[]		m_GuildSkill = new byte[7];
	public byte		m_Attendance;
	/// <summary>
	/// Last field, in a fixed 256-byte slot at body offset 122.
	/// </summary>
	public String	m_Notice;
	
	public JPPacketGuildLoadAck () : base() {}
	/// <summary>
	/// Body layout: 4 + 2 + 4 + 2 + 2 + 100 + 7 + 1 + 256 = 378 bytes, returned as the offset after
	/// the notice.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_GuildUID, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_GuildLevel, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_GuildExp, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_GuildSP, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_GuildMark, iOffset );
		iOffset += 2;
		MUtil.WriteString( Write, m_GuildName, iOffset, 100 );
		iOffset += 100;
		// A null array is replaced with zeros, so Write then sends seven zero skill bytes instead
		// of throwing.
		if ( m_GuildSkill == null )
			m_GuildSkill = new byte[7];
		// Exactly seven bytes are written. A non-null array shorter than seven throws
		// IndexOutOfRangeException, and entries past index 6 are not sent.
		for( i_cnt = 0 ; i_cnt < 7 ; ++i_cnt )
		{
			Write[iOffset] = m_GuildSkill[i_cnt];
			iOffset++;
		}
		Write[iOffset] = m_Attendance;
		iOffset++;
		// Reserves 256 bytes for the notice whatever its length, so the packet keeps its fixed
		// size.
		MUtil.WriteString( Write, m_Notice, iOffset, 256 );
		iOffset += 256;


		return iOffset;
	}


	/// <summary>
	/// Copies skills into this packet's own array instead of taking pIn's reference, so later edits
	/// to one packet's skills leave the other untouched. pIn.m_GuildSkill must be non-null with at
	/// least seven entries.
	/// </summary>
	public void Set( JPPacketGuildLoadAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_GuildUID				= pIn.m_GuildUID;
		m_GuildLevel				= pIn.m_GuildLevel;
		m_GuildExp				= pIn.m_GuildExp;
		m_GuildSP				= pIn.m_GuildSP;
		m_GuildMark				= pIn.m_GuildMark;
		m_GuildName				= pIn.m_GuildName;
		if ( m_GuildSkill == null )
			m_GuildSkill = new byte[7];
		for( i_cnt = 0 ; i_cnt < 7 ; ++i_cnt )
		{
			m_GuildSkill[i_cnt] = pIn.m_GuildSkill[i_cnt];
		}
		m_Attendance				= pIn.m_Attendance;
		m_Notice				= pIn.m_Notice;
	}


	/// <summary>
	/// Fills the existing skill array in place, so anyone holding a reference to m_GuildSkill sees
	/// the new values after Read.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_GuildUID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_GuildLevel = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_GuildExp = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_GuildSP = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_GuildMark = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		// Name starts at body offset 14; the seven skill bytes follow at body offset 114.
		m_GuildName = MUtil.ReadString( Read, iOffset, 100 );
		iOffset += 100;
		if ( m_GuildSkill == null )
			m_GuildSkill = new byte[7];
		for( i_cnt = 0 ; i_cnt < 7 ; ++i_cnt )
		{
			m_GuildSkill[i_cnt] = Read[iOffset];
			iOffset++;
		}
		// Attendance is one byte at body offset 121, directly after the skills.
		m_Attendance = Read[iOffset];
		iOffset++;
		m_Notice = MUtil.ReadString( Read, iOffset, 256 );
		iOffset += 256;


		return iOffset;
	}


	/// <summary>
	/// Header plus 378 bytes; the 1 * 7 term is the seven one-byte skill entries.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 2;
		iSum += 4;
		iSum += 2;
		iSum += 2;
		iSum += 100;
		iSum += 1 * 7;
		iSum ++;
		iSum += 256;


		return iSum;
	}
};


//GuildLoad_e

//GuildInfoUpdate_s
public class	JPPacketGuildInfoUpdateAck : JPPacket
{
	public const short g_Type = 25251;
	
	public int		m_GuildUID;
	/// <summary>
	/// In this class the mark comes right after the UID, before level, exp and SP.
	/// JPPacketGuildLoadAck puts the mark after SP, so each class's Write, Read and Size must keep
	/// its own order.
	/// </summary>
	public Int16		m_GuildMark;
	public Int16		m_GuildLevel;
	public int		m_GuildExp;
	public Int16		m_GuildSP;
	/// <summary>
	/// Always seven bytes on the wire, the same width as in JPPacketGuildLoadAck.
	/// </summary>
	public byte[]		m_GuildSkill = new byte[7];
	/// <summary>
	/// A 4-byte int, unlike the single attendance byte in JPPacketGuildLoadAck.
	/// </summary>
	public int		m_AttendanceCount;
	
	public JPPacketGuildInfoUpdateAck () : base() {}
	/// <summary>
	/// Body layout: UID 4, mark 2, level 2, exp 4, SP 2, skills 7, attendance count 4, for 25 bytes
	/// in all.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_GuildUID, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_GuildMark, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_GuildLevel, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_GuildExp, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_GuildSP, iOffset );
		iOffset += 2;
		// A null skill array is sent as seven zero bytes rather than throwing.
		if ( m_GuildSkill == null )
			m_GuildSkill = new byte[7];
		for( i_cnt = 0 ; i_cnt < 7 ; ++i_cnt )
		{
			Write[iOffset] = m_GuildSkill[i_cnt];
			iOffset++;
		}
		// The count starts at body offset 21, right after the seventh skill byte.
		MUtil.Write ( Write, m_AttendanceCount, iOffset );
		iOffset += 4;


		return iOffset;
	}


	/// <summary>
	/// Copies the skills element by element into this packet's own seven-entry array; pIn must have
	/// at least seven skill entries.
	/// </summary>
	public void Set( JPPacketGuildInfoUpdateAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_GuildUID				= pIn.m_GuildUID;
		m_GuildMark				= pIn.m_GuildMark;
		m_GuildLevel				= pIn.m_GuildLevel;
		m_GuildExp				= pIn.m_GuildExp;
		m_GuildSP				= pIn.m_GuildSP;
		if ( m_GuildSkill == null )
			m_GuildSkill = new byte[7];
		for( i_cnt = 0 ; i_cnt < 7 ; ++i_cnt )
		{
			m_GuildSkill[i_cnt] = pIn.m_GuildSkill[i_cnt];
		}
		m_AttendanceCount				= pIn.m_AttendanceCount;
	}


	/// <summary>
	/// Reads the fields in Write's order and overwrites the existing skill array in place.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_GuildUID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_GuildMark = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_GuildLevel = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_GuildExp = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_GuildSP = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_GuildSkill == null )
			m_GuildSkill = new byte[7];
		for( i_cnt = 0 ; i_cnt < 7 ; ++i_cnt )
		{
			m_GuildSkill[i_cnt] = Read[iOffset];
			iOffset++;
		}
		m_AttendanceCount = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;


		return iOffset;
	}


	/// <summary>
	/// Header plus 4 + 2 + 2 + 4 + 2 + 7 + 4 = 25 bytes.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 2;
		iSum += 2;
		iSum += 4;
		iSum += 2;
		iSum += 1 * 7;
		iSum += 4;


		return iSum;
	}
};


//GuildInfoUpdate_e

//GuildLevelUp_s
public class	JPPacketGuildLevelUpReq : JPPacket
{
	/// <summary>
	/// No ack class: the caller only waits for the reply with its callback id (25261).
	/// </summary>
	public const short g_Type = 25260;
	
	public JPPacketGuildLevelUpReq () : base() {}
	/// <summary>
	/// Header-only request with no body fields.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketGuildLevelUpReq pIn )
	{
		base.Set( pIn );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );


		return iOffset;
	}


	public override int Size( ) 
	{
		return base.Size( );
	}
};


//GuildLevelUp_e

//SetGuildSkill_s
public class	JPPacketSetGuildSkillReq : JPPacket
{
	/// <summary>
	/// No ack class: the caller only waits for the reply with its callback id (25271).
	/// </summary>
	public const short g_Type = 25270;
	
	/// <summary>
	/// Written as 4 bytes at body offset 0.
	/// </summary>
	public int		m_SkillID;
	/// <summary>
	/// Written as 4 bytes at body offset 4. The int travels unchanged; no values are checked on
	/// either side.
	/// </summary>
	public int		m_CommandType;
	
	public JPPacketSetGuildSkillReq () : base() {}
	/// <summary>
	/// Body is two 4-byte ints, 8 bytes in all.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_SkillID, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_CommandType, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketSetGuildSkillReq pIn )
	{
		base.Set( pIn );
		m_SkillID				= pIn.m_SkillID;
		m_CommandType				= pIn.m_CommandType;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_SkillID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_CommandType = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;


		return iOffset;
	}


	/// <summary>
	/// Header plus 4 + 4 = 8 bytes.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 4;


		return iSum;
	}
};


//SetGuildSkill_e

//SearchGuild_s
public class	JPPacketSearchGuildReq : JPPacket
{
	public const short g_Type = 25280;
	
	/// <summary>
	/// Same 100-byte slot used for guild names throughout this file.
	/// </summary>
	public String	m_GuildName;
	
	public JPPacketSearchGuildReq () : base() {}
	/// <summary>
	/// Body is the 100-byte name only.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.WriteString( Write, m_GuildName, iOffset, 100 );
		iOffset += 100;


		return iOffset;
	}


	public void Set( JPPacketSearchGuildReq pIn )
	{
		base.Set( pIn );
		m_GuildName				= pIn.m_GuildName;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_GuildName = MUtil.ReadString( Read, iOffset, 100 );
		iOffset += 100;


		return iOffset;
	}


	/// <summary>
	/// Header plus 100 bytes.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 100;


		return iSum;
	}
};


//SearchGuild_e

//SearchGuild_s
public class	JPPacketSearchGuildAck : JPPacket
{
	public const short g_Type = 25281;
	
	public JPPacketSearchGuildAck () : base() {}
	/// <summary>
	/// Header-only reply.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketSearchGuildAck pIn )
	{
		base.Set( pIn );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );


		return iOffset;
	}


	public override int Size( ) 
	{
		return base.Size( );
	}
};


//SearchGuild_e

//SearchUser_s
public class	JPPacketSearchUserReq : JPPacket
{
	public const short g_Type = 25290;
	
	/// <summary>
	/// Nicknames get a 64-byte slot, narrower than the 100 bytes given to guild names.
	/// </summary>
	public String	m_NickName;
	
	public JPPacketSearchUserReq () : base() {}
	/// <summary>
	/// Body is the 64-byte nickname; the return value is header end + 64.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.WriteString( Write, m_NickName, iOffset, 64 );
		iOffset += 64;


		return iOffset;
	}


	public void Set( JPPacketSearchUserReq pIn )
	{
		base.Set( pIn );
		m_NickName				= pIn.m_NickName;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_NickName = MUtil.ReadString( Read, iOffset, 64 );
		iOffset += 64;


		return iOffset;
	}


	/// <summary>
	/// Header plus 64 bytes.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 64;


		return iSum;
	}
};


//SearchUser_e

//SearchUser_s
public class	JPPacketSearchUserAck : JPPacket
{
	public const short g_Type = 25291;
	
	public JPPacketSearchUserAck () : base() {}
	/// <summary>
	/// Header-only reply.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketSearchUserAck pIn )
	{
		base.Set( pIn );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );


		return iOffset;
	}


	public override int Size( ) 
	{
		return base.Size( );
	}
};


//SearchUser_e

//JoinGuild_s
public class	JPPacketJoinGuildReq : JPPacket
{
	public const short g_Type = 25300;
	
	/// <summary>
	/// 100-byte slot, matching the guild name width used by the create request.
	/// </summary>
	public String	m_GuildName;
	
	public JPPacketJoinGuildReq () : base() {}
	/// <summary>
	/// Body is only the 100-byte name.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.WriteString( Write, m_GuildName, iOffset, 100 );
		iOffset += 100;


		return iOffset;
	}


	public void Set( JPPacketJoinGuildReq pIn )
	{
		base.Set( pIn );
		m_GuildName				= pIn.m_GuildName;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_GuildName = MUtil.ReadString( Read, iOffset, 100 );
		iOffset += 100;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 100;


		return iSum;
	}
};


//JoinGuild_e

//JoinGuild_s
public class	JPPacketJoinGuildAck : JPPacket
{
	public const short g_Type = 25301;
	
	public int		m_GuildUID;
	public Int16		m_GuildLevel;
	
	public JPPacketJoinGuildAck () : base() {}
	/// <summary>
	/// Same 6-byte UID-and-level body as the create and delete replies.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_GuildUID, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_GuildLevel, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public void Set( JPPacketJoinGuildAck pIn )
	{
		base.Set( pIn );
		m_GuildUID				= pIn.m_GuildUID;
		m_GuildLevel				= pIn.m_GuildLevel;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_GuildUID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_GuildLevel = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 2;


		return iSum;
	}
};


//JoinGuild_e

//LeaveGuild_s
public class	JPPacketLeaveGuildReq : JPPacket
{
	public const short g_Type = 25310;
	
	public JPPacketLeaveGuildReq () : base() {}
	/// <summary>
	/// Header-only request; no guild name is sent.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketLeaveGuildReq pIn )
	{
		base.Set( pIn );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );


		return iOffset;
	}


	public override int Size( ) 
	{
		return base.Size( );
	}
};


//LeaveGuild_e

//LeaveGuild_s
public class	JPPacketLeaveGuildAck : JPPacket
{
	public const short g_Type = 25311;
	
	public int		m_GuildUID;
	public Int16		m_GuildLevel;
	
	public JPPacketLeaveGuildAck () : base() {}
	/// <summary>
	/// Same 6-byte UID-and-level layout as the other membership replies.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_GuildUID, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_GuildLevel, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public void Set( JPPacketLeaveGuildAck pIn )
	{
		base.Set( pIn );
		m_GuildUID				= pIn.m_GuildUID;
		m_GuildLevel				= pIn.m_GuildLevel;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_GuildUID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_GuildLevel = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 2;


		return iSum;
	}
};


//LeaveGuild_e

//ManageGuildMember_s
public class	JPPacketManageGuildMemberReq : JPPacket
{
	public const short g_Type = 25320;
	
	/// <summary>
	/// A 4-byte int that precedes the nickname; it is passed through without checks.
	/// </summary>
	public int		m_CommandType;
	/// <summary>
	/// 64-byte slot at body offset 4.
	/// </summary>
	public String	m_TargetNickName;
	
	public JPPacketManageGuildMemberReq () : base() {}
	/// <summary>
	/// Body layout: 4-byte command, then the 64-byte nickname, for 68 bytes.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_CommandType, iOffset );
		iOffset += 4;
		MUtil.WriteString( Write, m_TargetNickName, iOffset, 64 );
		iOffset += 64;


		return iOffset;
	}


	public void Set( JPPacketManageGuildMemberReq pIn )
	{
		base.Set( pIn );
		m_CommandType				= pIn.m_CommandType;
		m_TargetNickName				= pIn.m_TargetNickName;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_CommandType = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_TargetNickName = MUtil.ReadString( Read, iOffset, 64 );
		iOffset += 64;


		return iOffset;
	}


	/// <summary>
	/// Header plus 4 + 64 = 68 bytes.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 64;


		return iSum;
	}
};


//ManageGuildMember_e

//ManageGuildMember_s
public class	JPPacketManageGuildMemberAck : JPPacket
{
	public const short g_Type = 25321;
	
	/// <summary>
	/// The only body field: 4 bytes at body offset 0.
	/// </summary>
	public int		m_CommandType;
	
	public JPPacketManageGuildMemberAck () : base() {}
	/// <summary>
	/// Writes the header and the 4-byte command type; the returned offset is header end + 4.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_CommandType, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketManageGuildMemberAck pIn )
	{
		base.Set( pIn );
		m_CommandType				= pIn.m_CommandType;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_CommandType = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;


		return iSum;
	}
};


//ManageGuildMember_e

//ManageGuild_s
public class	JPPacketManageGuildReq : JPPacket
{
	public const short g_Type = 25330;
	
	public int		m_CommandType;
	/// <summary>
	/// 256-byte slot, the same width as the notice in JPPacketGuildLoadAck.
	/// </summary>
	public String	m_Text;
	
	public JPPacketManageGuildReq () : base() {}
	/// <summary>
	/// Body layout: 4-byte command, then 256 bytes of text, for 260 bytes.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_CommandType, iOffset );
		iOffset += 4;
		MUtil.WriteString( Write, m_Text, iOffset, 256 );
		iOffset += 256;


		return iOffset;
	}


	public void Set( JPPacketManageGuildReq pIn )
	{
		base.Set( pIn );
		m_CommandType				= pIn.m_CommandType;
		m_Text				= pIn.m_Text;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_CommandType = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_Text = MUtil.ReadString( Read, iOffset, 256 );
		iOffset += 256;


		return iOffset;
	}


	/// <summary>
	/// Header plus 4 + 256 = 260 bytes.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 256;


		return iSum;
	}
};


//ManageGuild_e

//ManageGuild_s
public class	JPPacketManageGuildAck : JPPacket
{
	public const short g_Type = 25331;
	
	public JPPacketManageGuildAck () : base() {}
	/// <summary>
	/// Header-only reply.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketManageGuildAck pIn )
	{
		base.Set( pIn );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );


		return iOffset;
	}


	public override int Size( ) 
	{
		return base.Size( );
	}
};


//ManageGuild_e

//InviteGuild_s
public class	JPPacketInviteGuildReq : JPPacket
{
	public const short g_Type = 25340;
	
	/// <summary>
	/// 64-byte slot, the nickname width used throughout this file.
	/// </summary>
	public String	m_TargetNickName;
	
	public JPPacketInviteGuildReq () : base() {}
	/// <summary>
	/// Body is only the 64-byte nickname.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.WriteString( Write, m_TargetNickName, iOffset, 64 );
		iOffset += 64;


		return iOffset;
	}


	public void Set( JPPacketInviteGuildReq pIn )
	{
		base.Set( pIn );
		m_TargetNickName				= pIn.m_TargetNickName;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_TargetNickName = MUtil.ReadString( Read, iOffset, 64 );
		iOffset += 64;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 64;


		return iSum;
	}
};


//InviteGuild_e

//InviteGuild_s
public class	JPPacketInviteGuildAck : JPPacket
{
	public const short g_Type = 25341;
	
	public JPPacketInviteGuildAck () : base() {}
	/// <summary>
	/// Header-only reply.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketInviteGuildAck pIn )
	{
		base.Set( pIn );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );


		return iOffset;
	}


	public override int Size( ) 
	{
		return base.Size( );
	}
};


//InviteGuild_e

//GuildRanking_s
public class	JPPacketGuildRankingReq : JPPacket
{
	public const short g_Type = 25350;
	
	/// <summary>
	/// Int16, so only pages from -32768 to 32767 can be expressed, in 2 bytes.
	/// </summary>
	public Int16		m_Page;
	
	public JPPacketGuildRankingReq () : base() {}
	/// <summary>
	/// Body is the single 2-byte page number.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_Page, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public void Set( JPPacketGuildRankingReq pIn )
	{
		base.Set( pIn );
		m_Page				= pIn.m_Page;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_Page = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;


		return iSum;
	}
};


//GuildRanking_e

//GuildRanking_s
public class	JPPacketGuildRankingAck : JPPacket
{
	public const short g_Type = 25351;
	
	/// <summary>
	/// 2 bytes at body offset 0.
	/// </summary>
	public Int16		m_Page;
	/// <summary>
	/// 2 bytes at body offset 2, directly after m_Page.
	/// </summary>
	public Int16		m_MaxPage;
	
	public JPPacketGuildRankingAck () : base() {}
	/// <summary>
	/// Body layout: page then max page, 2 + 2 = 4 bytes.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_Page, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_MaxPage, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public void Set( JPPacketGuildRankingAck pIn )
	{
		base.Set( pIn );
		m_Page				= pIn.m_Page;
		m_MaxPage				= pIn.m_MaxPage;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_Page = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_MaxPage = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;


		return iOffset;
	}


	/// <summary>
	/// Header plus 4 bytes.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		iSum += 2;


		return iSum;
	}
};


//GuildRanking_e

//GuildInvitationList_s
public class	JPPacketGuildInvitationListReq : JPPacket
{
	public const short g_Type = 25360;
	
	/// <summary>
	/// Same 2-byte Int16 page field as the ranking request.
	/// </summary>
	public Int16		m_Page;
	
	public JPPacketGuildInvitationListReq () : base() {}
	/// <summary>
	/// Body is the single 2-byte page.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_Page, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public void Set( JPPacketGuildInvitationListReq pIn )
	{
		base.Set( pIn );
		m_Page				= pIn.m_Page;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_Page = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;


		return iSum;
	}
};


//GuildInvitationList_e

//GuildInvitationList_s
public class	JPPacketGuildInvitationListAck : JPPacket
{
	public const short g_Type = 25361;
	
	public Int16		m_Page;
	public Int16		m_MaxPage;
	
	public JPPacketGuildInvitationListAck () : base() {}
	/// <summary>
	/// Same 4-byte page and max-page layout as JPPacketGuildRankingAck.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_Page, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_MaxPage, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public void Set( JPPacketGuildInvitationListAck pIn )
	{
		base.Set( pIn );
		m_Page				= pIn.m_Page;
		m_MaxPage				= pIn.m_MaxPage;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_Page = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_MaxPage = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		iSum += 2;


		return iSum;
	}
};


//GuildInvitationList_e

//ReplyInviteGuild_s
public class	JPPacketReplyInviteGuildReq : JPPacket
{
	/// <summary>
	/// m_Reply is 1 to accept the invitation and 0 to refuse it.
	/// </summary>
	public const short g_Type = 25370;
	
	public String	m_GuildName;
	/// <summary>
	/// Sent as 4 bytes after the 100-byte name. Any int value is written and read unchanged.
	/// </summary>
	public int		m_Reply;
	
	public JPPacketReplyInviteGuildReq () : base() {}
	/// <summary>
	/// Body layout: 100-byte name, then a 4-byte reply, for 104 bytes.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.WriteString( Write, m_GuildName, iOffset, 100 );
		iOffset += 100;
		MUtil.Write ( Write, m_Reply, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketReplyInviteGuildReq pIn )
	{
		base.Set( pIn );
		m_GuildName				= pIn.m_GuildName;
		m_Reply				= pIn.m_Reply;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_GuildName = MUtil.ReadString( Read, iOffset, 100 );
		iOffset += 100;
		m_Reply = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;


		return iOffset;
	}


	/// <summary>
	/// Header plus 100 + 4 = 104 bytes.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 100;
		iSum += 4;


		return iSum;
	}
};


//ReplyInviteGuild_e

//ReplyInviteGuild_s
public class	JPPacketReplyInviteGuildAck : JPPacket
{
	public const short g_Type = 25371;
	
	public JPPacketReplyInviteGuildAck () : base() {}
	/// <summary>
	/// Header-only reply.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketReplyInviteGuildAck pIn )
	{
		base.Set( pIn );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );


		return iOffset;
	}


	public override int Size( ) 
	{
		return base.Size( );
	}
};


//ReplyInviteGuild_e

//GuildMemberAll_s
public class	JPPacketGuildMemberAllReq : JPPacket
{
	public const short g_Type = 25380;
	
	/// <summary>
	/// 100-byte guild name slot.
	/// </summary>
	public String	m_GuildName;
	
	public JPPacketGuildMemberAllReq () : base() {}
	/// <summary>
	/// Body is only the 100-byte name.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.WriteString( Write, m_GuildName, iOffset, 100 );
		iOffset += 100;


		return iOffset;
	}


	public void Set( JPPacketGuildMemberAllReq pIn )
	{
		base.Set( pIn );
		m_GuildName				= pIn.m_GuildName;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_GuildName = MUtil.ReadString( Read, iOffset, 100 );
		iOffset += 100;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 100;


		return iSum;
	}
};


//GuildMemberAll_e

//GuildMemberAll_s
public class	JPPacketGuildMemberAllAck : JPPacket
{
	public const short g_Type = 25381;
	
	public JPPacketGuildMemberAllAck () : base() {}
	/// <summary>
	/// Header-only reply.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketGuildMemberAllAck pIn )
	{
		base.Set( pIn );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );


		return iOffset;
	}


	public override int Size( ) 
	{
		return base.Size( );
	}
};


//GuildMemberAll_e

//GuildMemberDetail_s
public class	JPPacketGuildMemberDetailReq : JPPacket
{
	public const short g_Type = 25390;
	
	/// <summary>
	/// 64-byte nickname slot.
	/// </summary>
	public String	m_NickName;
	
	public JPPacketGuildMemberDetailReq () : base() {}
	/// <summary>
	/// Body is only the 64-byte nickname.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.WriteString( Write, m_NickName, iOffset, 64 );
		iOffset += 64;


		return iOffset;
	}


	public void Set( JPPacketGuildMemberDetailReq pIn )
	{
		base.Set( pIn );
		m_NickName				= pIn.m_NickName;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_NickName = MUtil.ReadString( Read, iOffset, 64 );
		iOffset += 64;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 64;


		return iSum;
	}
};


//GuildMemberDetail_e

//GuildMemberDetail_s
public class	JPPacketGuildMemberDetailAck : JPPacket
{
	public const short g_Type = 25391;
	
	public JPPacketGuildMemberDetailAck () : base() {}
	/// <summary>
	/// Header-only reply.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketGuildMemberDetailAck pIn )
	{
		base.Set( pIn );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );


		return iOffset;
	}


	public override int Size( ) 
	{
		return base.Size( );
	}
};


//GuildMemberDetail_e

//RecommendUser_s
public class	JPPacketRecommendUserReq : JPPacket
{
	public const short g_Type = 25400;
	
	public JPPacketRecommendUserReq () : base() {}
	/// <summary>
	/// Header-only request.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketRecommendUserReq pIn )
	{
		base.Set( pIn );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );


		return iOffset;
	}


	public override int Size( ) 
	{
		return base.Size( );
	}
};


//RecommendUser_e

//RecommendUser_s
public class	JPPacketRecommendUserAck : JPPacket
{
	public const short g_Type = 25401;
	
	public JPPacketRecommendUserAck () : base() {}
	/// <summary>
	/// Header-only reply.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketRecommendUserAck pIn )
	{
		base.Set( pIn );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );


		return iOffset;
	}


	public override int Size( ) 
	{
		return base.Size( );
	}
};


//RecommendUser_e

//GetMyGuildRecord_s
public class	JPPacketGetMyGuildRecordReq : JPPacket
{
	public const short g_Type = 25410;
	
	public JPPacketGetMyGuildRecordReq () : base() {}
	/// <summary>
	/// Header-only request.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketGetMyGuildRecordReq pIn )
	{
		base.Set( pIn );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );


		return iOffset;
	}


	public override int Size( ) 
	{
		return base.Size( );
	}
};


//GetMyGuildRecord_e

//GetMyGuildRecord_s
public class	JPPacketGetMyGuildRecordAck : JPPacket
{
	public const short g_Type = 25411;
	
	/// <summary>
	/// Write and Read never consult this count. All 30 slots cross the wire whatever its value,
	/// including 0, negative values or values above 30.
	/// </summary>
	public Int16		m_DataCount;
	/// <summary>
	/// Fixed at 30 slots. Write, Read, Set and Size all loop over exactly 30 entries.
	/// </summary>
	public GUILD_RECORD[]		m_Data = new GUILD_RECORD[30];
	
	public JPPacketGetMyGuildRecordAck () : base() {}
	/// <summary>
	/// Body layout: a 2-byte count, then all 30 records back to back. For example, if each record's
	/// Size returns 20, the body is 2 + 30 * 20 = 602 bytes.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new GUILD_RECORD[30];
		for( i_cnt = 0 ; i_cnt < 30 ; ++i_cnt )
		{
			// Each element's Write return value is dropped, and the offset advances by its Size
			// instead. Each record's Size must therefore equal the bytes its Write uses.
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public void Set( JPPacketGetMyGuildRecordAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new GUILD_RECORD[30];
		for( i_cnt = 0 ; i_cnt < 30 ; ++i_cnt )
		{
			// Copies each of pIn's 30 records into this packet's own elements through their Set;
			// pIn.m_Data needs at least 30 entries.
			m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	/// <summary>
	/// Reads the 30 records in place into the existing array, advancing by each record's Size just
	/// as Write does.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new GUILD_RECORD[30];
		for( i_cnt = 0 ; i_cnt < 30 ; ++i_cnt )
		{
			// The element's Read return value is ignored, so the record's Size must match what its
			// Read consumes.
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// Creates the array when it is null, so calling Size can change m_Data as a side effect.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		if ( m_Data == null )
			m_Data = new GUILD_RECORD[30];
		// Multiplies the first record's size by 30. This equals the bytes Write produces only if
		// every record reports the same Size.
		iSum += m_Data[0].Size() * 30;


		return iSum;
	}
};


//GetMyGuildRecord_e

//GuildSelfInvitationList_s
public class	JPPacketGuildSelfInvitationListReq : JPPacket
{
	public const short g_Type = 25420;
	
	/// <summary>
	/// 2-byte Int16 page number.
	/// </summary>
	public Int16		m_Page;
	
	public JPPacketGuildSelfInvitationListReq () : base() {}
	/// <summary>
	/// Body is the single 2-byte page.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_Page, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public void Set( JPPacketGuildSelfInvitationListReq pIn )
	{
		base.Set( pIn );
		m_Page				= pIn.m_Page;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_Page = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;


		return iSum;
	}
};


//GuildSelfInvitationList_e

//GuildSelfInvitationList_s
public class	JPPacketGuildSelfInvitationListAck : JPPacket
{
	public const short g_Type = 25421;
	
	public Int16		m_Page;
	public Int16		m_MaxPage;
	
	public JPPacketGuildSelfInvitationListAck () : base() {}
	/// <summary>
	/// Same 4-byte page and max-page layout as the other list replies.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_Page, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_MaxPage, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public void Set( JPPacketGuildSelfInvitationListAck pIn )
	{
		base.Set( pIn );
		m_Page				= pIn.m_Page;
		m_MaxPage				= pIn.m_MaxPage;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_Page = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_MaxPage = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		iSum += 2;


		return iSum;
	}
};


//GuildSelfInvitationList_e

//CancelJoinGuild_s
public class	JPPacketCancelJoinGuildReq : JPPacket
{
	public const short g_Type = 25430;
	
	/// <summary>
	/// 100-byte guild name slot.
	/// </summary>
	public String	m_GuildName;
	
	public JPPacketCancelJoinGuildReq () : base() {}
	/// <summary>
	/// Body is only the 100-byte name.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.WriteString( Write, m_GuildName, iOffset, 100 );
		iOffset += 100;


		return iOffset;
	}


	public void Set( JPPacketCancelJoinGuildReq pIn )
	{
		base.Set( pIn );
		m_GuildName				= pIn.m_GuildName;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_GuildName = MUtil.ReadString( Read, iOffset, 100 );
		iOffset += 100;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 100;


		return iSum;
	}
};


//CancelJoinGuild_e

//CancelJoinGuild_s
public class	JPPacketCancelJoinGuildAck : JPPacket
{
	public const short g_Type = 25431;
	
	public JPPacketCancelJoinGuildAck () : base() {}
	/// <summary>
	/// Header-only reply.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketCancelJoinGuildAck pIn )
	{
		base.Set( pIn );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );


		return iOffset;
	}


	public override int Size( ) 
	{
		return base.Size( );
	}
};


//CancelJoinGuild_e

//GuildSummary_s
public class	JPPacketGuildSummaryAck : JPPacket
{
	/// <summary>
	/// Guild summaries, pushed before the reply of a guild list request; the list they go to is the one
	/// that request selected.
	/// </summary>
	public const short g_Type = 25441;
	
	/// <summary>
	/// Not used by Write or Read. All 10 slots are sent and read whatever its value.
	/// </summary>
	public Int16		m_DataCount;
	/// <summary>
	/// Fixed at 10 slots, fewer than the 30 used for records and member summaries.
	/// </summary>
	public GUILD_SUMMARY[]		m_Data = new GUILD_SUMMARY[10];
	
	public JPPacketGuildSummaryAck () : base() {}
	/// <summary>
	/// Body layout: a 2-byte count, then 10 summaries. With a summary Size of S, the body is 2 + 10
	/// * S bytes.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new GUILD_SUMMARY[10];
		for( i_cnt = 0 ; i_cnt < 10 ; ++i_cnt )
		{
			// Advances by the element's Size rather than its Write return, so those two must agree
			// for every summary.
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// Copies each of the 10 summaries into this packet's own elements; pIn.m_Data must hold at
	/// least 10 entries.
	/// </summary>
	public void Set( JPPacketGuildSummaryAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new GUILD_SUMMARY[10];
		for( i_cnt = 0 ; i_cnt < 10 ; ++i_cnt )
		{
			m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	/// <summary>
	/// Fills the 10 existing slots in place, in the same order and stride as Write.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new GUILD_SUMMARY[10];
		for( i_cnt = 0 ; i_cnt < 10 ; ++i_cnt )
		{
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// Uses slot 0's size times 10, which is correct only while every summary reports the same
	/// Size. A null array is recreated first.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		if ( m_Data == null )
			m_Data = new GUILD_SUMMARY[10];
		iSum += m_Data[0].Size() * 10;


		return iSum;
	}
};


//GuildSummary_e

//GuildMember_s
public class	JPPacketGuildMemberAck : JPPacket
{
	/// <summary>
	/// Member summaries, pushed before the reply of a member list request.
	/// </summary>
	public const short g_Type = 25451;
	
	/// <summary>
	/// Ignored by Write and Read; all 30 member slots are processed regardless.
	/// </summary>
	public Int16		m_DataCount;
	/// <summary>
	/// Fixed at 30 member slots on the wire.
	/// </summary>
	public GUILD_MEMBER_SUMMARY[]		m_Data = new GUILD_MEMBER_SUMMARY[30];
	
	public JPPacketGuildMemberAck () : base() {}
	/// <summary>
	/// Body layout: a 2-byte count, then 30 member summaries, each advancing the offset by its own
	/// Size.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new GUILD_MEMBER_SUMMARY[30];
		for( i_cnt = 0 ; i_cnt < 30 ; ++i_cnt )
		{
			// The element's Write result is dropped; the offset moves by Size, so the two must
			// match.
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// Copies 30 member summaries into this packet's own elements; pIn.m_Data needs at least 30
	/// entries.
	/// </summary>
	public void Set( JPPacketGuildMemberAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new GUILD_MEMBER_SUMMARY[30];
		for( i_cnt = 0 ; i_cnt < 30 ; ++i_cnt )
		{
			m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	/// <summary>
	/// Reads the 30 member slots in place, using each element's Size as its stride, just as Write
	/// does.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new GUILD_MEMBER_SUMMARY[30];
		for( i_cnt = 0 ; i_cnt < 30 ; ++i_cnt )
		{
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// Header plus 2 + 30 times slot 0's size. This matches Write only if all members report the
	/// same Size, and it recreates a null array first.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		if ( m_Data == null )
			m_Data = new GUILD_MEMBER_SUMMARY[30];
		iSum += m_Data[0].Size() * 30;


		return iSum;
	}
};


//GuildMember_e
