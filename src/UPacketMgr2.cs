/*
 * Defines fixed-layout binary messages that derive from JPPacket, each tagged by its g_Type
 * constant, for exchanges such as patch, certify, login, logout, nickname, options, tutorial,
 * daily rewards and level or point data. Every class keeps one contract: Write puts the base
 * header and then its own fields into a caller-supplied byte array, Read parses them back in the
 * same order, Size counts the bytes of that layout, and Set copies another instance of the same
 * class field by field. Strings sit in fixed-width slots and arrays are always encoded at full
 * capacity, so string lengths and item counts never change a packet's length. In each class,
 * Write, Read and Size must list the same fields in the same order with the same widths, or every
 * later field would be misread.
 */
using System.Net.Sockets;
using System;
using LitJson;

/// <summary>
/// Carries three ints followed by a fixed 8192-byte payload block; JPPacketPatchAck and
/// JPPacketCertifyAck repeat exactly this layout under other type values.
/// </summary>
public class JPPacketJsonAck : JPPacket
{
	public const  short	g_Type = 10003;

	public int		m_TotalSize;
	public int		m_ResponseOffset;
	public int		m_ResponseSize;
	/// <summary>
	/// The field initializer allocates the buffer, and Write, Set and Read allocate again only if
	/// it has been set to null; any array put here must hold at least 8192 bytes, because every
	/// loop indexes all 8192 positions.
	/// </summary>
	public byte []		m_Response = new byte[ 8192 ] ;


	/// <summary>
	/// Puts the header, the three ints and then all 8192 payload bytes into Write starting at
	/// iOffset, and returns the offset reached after the last byte; the array must have room for
	/// Size() bytes from iOffset.
	/// </summary>
	public override int Write( byte[]Write , int iOffset )
	{
		int i=0;

				
				
		// The header goes first and iOffset is moved past it by the value base.Write returns, so
		// every field below starts after the header.
		iOffset += base.Write( Write , iOffset );
		MUtil.Write( Write , m_TotalSize , iOffset );
		iOffset += sizeof( System.Int32 );
		MUtil.Write( Write , m_ResponseOffset , iOffset );
		iOffset += sizeof( System.Int32 );
		MUtil.Write( Write , m_ResponseSize , iOffset );
		iOffset += sizeof( System.Int32 );
		if( m_Response == null )
			m_Response = new byte[ 8192 ];
		// The whole buffer is copied whatever m_ResponseSize holds, which keeps the layout fixed:
		// after the header come 12 bytes of ints, so the payload takes the next 8192 bytes.
		for( i=0;i<8192;i++){
			Write[iOffset] = m_Response[i]; 
			iOffset += sizeof( System.Byte ); 
		}
		return iOffset;
	}

	/// <summary>
	/// Scalars are copied by value and the payload byte by byte into this object's own array, so a
	/// later change to pIn's buffer does not reach this instance.
	/// </summary>
	public void	Set( JPPacketJsonAck pIn )
	{
		int i=0;

		
		base.Set( pIn );
		m_TotalSize = pIn.m_TotalSize;;
		m_ResponseOffset = pIn.m_ResponseOffset;;
		m_ResponseSize = pIn.m_ResponseSize;;
		if( m_Response == null )
			m_Response = new byte[ 8192 ];
		for( i=0;i<8192;i++)
			m_Response[i] = pIn.m_Response[i];
	}

	/// <summary>
	/// Mirrors Write field for field; BitConverter.ToInt32 decodes in the platform's byte order, so
	/// MUtil.Write must use that same order for a round trip to give back the original values.
	/// </summary>
	public override int Read( byte[]Read , int iOffset )
	{
		int i=0;

		
		iOffset += base.Read( Read , iOffset );
		m_TotalSize = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		m_ResponseOffset = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		m_ResponseSize = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		if( m_Response == null )
			m_Response = new byte[ 8192 ];
		// Every byte of the existing buffer is overwritten, so nothing from an earlier message
		// stays in it.
		for( i=0;i<8192;i++){
			m_Response[i] = Read[iOffset];; 
			iOffset += sizeof( System.Byte ); 
		}
		return iOffset;
	}

	/// <summary>
	/// Counts what Write produces: base.Size() + 3 × 4 + 8192, that is base.Size() + 8204, with the
	/// loop adding one byte 8192 times.
	/// </summary>
	public override int Size()
	{
		int i=0;

		int size = base.Size();
		size += sizeof( System.Int32 );
		size += sizeof( System.Int32 );
		size += sizeof( System.Int32 );
		for( i=0;i<8192;i++){
			size += sizeof( System.Byte ); 
		}
		return size;
	}
};




/// <summary>
/// Request holding one string in a fixed 1024-byte slot.
/// </summary>
public class JPPacketPatchReq : JPPacket
{
	/// <summary>
	/// Request and acknowledgement pairs in this file use consecutive values, as here 10010 is
	/// answered by JPPacketPatchAck's 10011.
	/// </summary>
	public const  short	g_Type = 10010;

	public string		m_Request;


	public override int Write( byte[]Write , int iOffset )
	{
		
		
		iOffset += base.Write( Write , iOffset );
		// The slot is always 1024 bytes wide, so the offset moves by 1024 whatever the string's
		// length; how a short string is padded or a long one cut is left to MUtil.WriteString.
		MUtil.WriteString( Write , m_Request , iOffset , 1024 );
		iOffset += 1024;
		return iOffset;
	}

	public void	Set( JPPacketPatchReq pIn )
	{
		
		
		base.Set( pIn );
		m_Request = pIn.m_Request;;
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
		
		iOffset += base.Read( Read , iOffset );
		// Reads back exactly the 1024-byte slot, which keeps any following data aligned even when
		// the string is short.
		m_Request = MUtil.ReadString( Read , iOffset , 1024 );
		iOffset += 1024;
		return iOffset;
	}

	public override int Size()
	{
		
		int size = base.Size();
		// base.Size() + 1024, matching the single slot written above.
		size += 1024;
		return size;
	}
};

/// <summary>
/// Same layout as JPPacketJsonAck, three ints and an 8192-byte payload, under type 10011, the
/// answer to 10010.
/// </summary>
public class JPPacketPatchAck : JPPacket
{
	public const  short	g_Type = 10011;

	public int		m_TotalSize;
	public int		m_ResponseOffset;
	public int		m_ResponseSize;
	public byte []		m_Response = new byte[ 8192 ] ;


	public override int Write( byte[]Write , int iOffset )
	{
		int i=0;

				
				
		iOffset += base.Write( Write , iOffset );
		MUtil.Write( Write , m_TotalSize , iOffset );
		iOffset += sizeof( System.Int32 );
		MUtil.Write( Write , m_ResponseOffset , iOffset );
		iOffset += sizeof( System.Int32 );
		MUtil.Write( Write , m_ResponseSize , iOffset );
		iOffset += sizeof( System.Int32 );
		if( m_Response == null )
			m_Response = new byte[ 8192 ];
		// The full 8192 bytes are written on every call, so the packet length stays base.Size() +
		// 8204.
		for( i=0;i<8192;i++){
			Write[iOffset] = m_Response[i]; 
			iOffset += sizeof( System.Byte ); 
		}
		return iOffset;
	}

	/// <summary>
	/// Copies pIn byte by byte into this object's own buffer rather than sharing pIn's array.
	/// </summary>
	public void	Set( JPPacketPatchAck pIn )
	{
		int i=0;

		
		base.Set( pIn );
		m_TotalSize = pIn.m_TotalSize;;
		m_ResponseOffset = pIn.m_ResponseOffset;;
		m_ResponseSize = pIn.m_ResponseSize;;
		if( m_Response == null )
			m_Response = new byte[ 8192 ];
		for( i=0;i<8192;i++)
			m_Response[i] = pIn.m_Response[i];
	}

	public override int Read( byte[]Read , int iOffset )
	{
		int i=0;

		
		iOffset += base.Read( Read , iOffset );
		m_TotalSize = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		m_ResponseOffset = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		m_ResponseSize = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		if( m_Response == null )
			m_Response = new byte[ 8192 ];
		// Fills all 8192 bytes from the source, advancing one byte per step.
		for( i=0;i<8192;i++){
			m_Response[i] = Read[iOffset];; 
			iOffset += sizeof( System.Byte ); 
		}
		return iOffset;
	}

	public override int Size()
	{
		int i=0;

		int size = base.Size();
		size += sizeof( System.Int32 );
		size += sizeof( System.Int32 );
		size += sizeof( System.Int32 );
		// As in the other payload acks, this adds 8192 one byte at a time, giving base.Size() +
		// 8204.
		for( i=0;i<8192;i++){
			size += sizeof( System.Byte ); 
		}
		return size;
	}
};




/// <summary>
/// Byte layout is the same as JPPacketPatchReq, one 1024-byte string; only g_Type 10020 sets the
/// two apart.
/// </summary>
public class JPPacketCertifyReq : JPPacket
{
	public const  short	g_Type = 10020;

	public string		m_Request;


	public override int Write( byte[]Write , int iOffset )
	{
		
		
		iOffset += base.Write( Write , iOffset );
		// Fixed 1024-byte slot; the offset moves by the full width no matter how long m_Request
		// is.
		MUtil.WriteString( Write , m_Request , iOffset , 1024 );
		iOffset += 1024;
		return iOffset;
	}

	public void	Set( JPPacketCertifyReq pIn )
	{
		
		
		base.Set( pIn );
		m_Request = pIn.m_Request;;
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
		
		iOffset += base.Read( Read , iOffset );
		m_Request = MUtil.ReadString( Read , iOffset , 1024 );
		iOffset += 1024;
		return iOffset;
	}

	public override int Size()
	{
		
		int size = base.Size();
		size += 1024;
		return size;
	}
};

/// <summary>
/// Answer to type 10020, with the same three-int plus 8192-byte payload layout as the other ack
/// classes above.
/// </summary>
public class JPPacketCertifyAck : JPPacket
{
	public const  short	g_Type = 10021;

	public int		m_TotalSize;
	public int		m_ResponseOffset;
	public int		m_ResponseSize;
	public byte []		m_Response = new byte[ 8192 ] ;


	public override int Write( byte[]Write , int iOffset )
	{
		int i=0;

				
				
		iOffset += base.Write( Write , iOffset );
		MUtil.Write( Write , m_TotalSize , iOffset );
		iOffset += sizeof( System.Int32 );
		MUtil.Write( Write , m_ResponseOffset , iOffset );
		iOffset += sizeof( System.Int32 );
		MUtil.Write( Write , m_ResponseSize , iOffset );
		iOffset += sizeof( System.Int32 );
		if( m_Response == null )
			m_Response = new byte[ 8192 ];
		// All 8192 bytes go out each time, so the payload position and packet length never vary.
		for( i=0;i<8192;i++){
			Write[iOffset] = m_Response[i]; 
			iOffset += sizeof( System.Byte ); 
		}
		return iOffset;
	}

	public void	Set( JPPacketCertifyAck pIn )
	{
		int i=0;

		
		base.Set( pIn );
		m_TotalSize = pIn.m_TotalSize;;
		m_ResponseOffset = pIn.m_ResponseOffset;;
		m_ResponseSize = pIn.m_ResponseSize;;
		if( m_Response == null )
			m_Response = new byte[ 8192 ];
		for( i=0;i<8192;i++)
			m_Response[i] = pIn.m_Response[i];
	}

	public override int Read( byte[]Read , int iOffset )
	{
		int i=0;

		
		iOffset += base.Read( Read , iOffset );
		m_TotalSize = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		m_ResponseOffset = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		m_ResponseSize = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		if( m_Response == null )
			m_Response = new byte[ 8192 ];
		for( i=0;i<8192;i++){
			m_Response[i] = Read[iOffset];; 
			iOffset += sizeof( System.Byte ); 
		}
		return iOffset;
	}

	/// <summary>
	/// base.Size() + 4 + 4 + 4 + 8192 = base.Size() + 8204.
	/// </summary>
	public override int Size()
	{
		int i=0;

		int size = base.Size();
		size += sizeof( System.Int32 );
		size += sizeof( System.Int32 );
		size += sizeof( System.Int32 );
		for( i=0;i<8192;i++){
			size += sizeof( System.Byte ); 
		}
		return size;
	}
};




/// <summary>
/// Login request carrying two tokens, two single-byte codes, a device identifier and a country
/// string, all in fixed-width slots.
/// </summary>
public class JPPacketPlayerLoginReq : JPPacket
{
	public const  short	g_Type = 19030;

	public string		m_AccountToken;
	public byte			m_ServiceType;
	public byte			m_DeviceType;
	public string		m_DeviceID;
	public string		m_Country;
	public string		m_AccessToken;


	/// <summary>
	/// Layout after the header: 512-byte account token, service type byte, device type byte,
	/// 257-byte device ID, 3-byte country, 512-byte access token.
	/// </summary>
	public override int Write( byte[]Write , int iOffset )
	{
		
		
		iOffset += base.Write( Write , iOffset );
		MUtil.WriteString( Write , m_AccountToken , iOffset , 512 );
		iOffset += 512;
		// Single-byte fields are stored straight into the array without a helper and take exactly
		// one byte each.
		Write[iOffset] = m_ServiceType ;
		iOffset += sizeof(System.Byte);
		Write[iOffset] = m_DeviceType ;
		iOffset += sizeof(System.Byte);
		MUtil.WriteString( Write , m_DeviceID , iOffset , 257 );
		iOffset += 257;
		// Country has only a 3-byte slot; what happens to a longer string is decided by
		// MUtil.WriteString with width 3.
		MUtil.WriteString( Write , m_Country , iOffset , 3 );
		iOffset += 3;
		MUtil.WriteString( Write , m_AccessToken , iOffset , 512 );
		iOffset += 512;
		return iOffset;
	}

	public void	Set( JPPacketPlayerLoginReq pIn )
	{
		
		
		base.Set( pIn );
		m_AccountToken = pIn.m_AccountToken;;
		m_ServiceType = pIn.m_ServiceType;;
		m_DeviceType = pIn.m_DeviceType;;
		m_DeviceID = pIn.m_DeviceID;;
		m_Country = pIn.m_Country;;
		m_AccessToken = pIn.m_AccessToken;;
	}

	/// <summary>
	/// Reads the fields in the exact order Write wrote them; swapping any two lines here or in
	/// Write would shift every later field.
	/// </summary>
	public override int Read( byte[]Read , int iOffset )
	{
		
		
		iOffset += base.Read( Read , iOffset );
		m_AccountToken = MUtil.ReadString( Read , iOffset , 512 );
		iOffset += 512;
		m_ServiceType = Read[iOffset] ;
		iOffset += sizeof(System.Byte);
		m_DeviceType = Read[iOffset] ;
		iOffset += sizeof(System.Byte);
		m_DeviceID = MUtil.ReadString( Read , iOffset , 257 );
		iOffset += 257;
		m_Country = MUtil.ReadString( Read , iOffset , 3 );
		iOffset += 3;
		m_AccessToken = MUtil.ReadString( Read , iOffset , 512 );
		iOffset += 512;
		return iOffset;
	}

	/// <summary>
	/// base.Size() + 512 + 1 + 1 + 257 + 3 + 512 = base.Size() + 1286.
	/// </summary>
	public override int Size()
	{
		
		int size = base.Size();
		size += 512;
		size += sizeof( System.Byte );
		size += sizeof( System.Byte );
		size += 257;
		size += 3;
		size += 512;
		return size;
	}
};

/// <summary>
/// Login answer with account and user identifiers, a nickname, two single-byte flags or codes, a
/// 64-bit time value and an access token.
/// </summary>
public class JPPacketPlayerLoginAck : JPPacket
{
	public const  short	g_Type = 19031;

	public string		m_AccountID;
	public byte			m_UserType;
	public string		m_UserID;
	public string		m_NickName;
	public byte			m_Newbie;
	/// <summary>
	/// Sent as 8 bytes; its unit and reference point are not set by this class.
	/// </summary>
	public long		m_ChatBlockEndTime;
	public string		m_AccessToken;


	public override int Write( byte[]Write , int iOffset )
	{
		
		
		iOffset += base.Write( Write , iOffset );
		MUtil.WriteString( Write , m_AccountID , iOffset , 64 );
		iOffset += 64;
		Write[iOffset] = m_UserType ;
		iOffset += sizeof(System.Byte);
		MUtil.WriteString( Write , m_UserID , iOffset , 64 );
		iOffset += 64;
		MUtil.WriteString( Write , m_NickName , iOffset , 64 );
		iOffset += 64;
		Write[iOffset] = m_Newbie ;
		iOffset += sizeof(System.Byte);
		// The long takes eight bytes here and is read back with BitConverter.ToInt64, so both
		// sides must agree on its byte order.
		MUtil.Write( Write , m_ChatBlockEndTime , iOffset );
		iOffset += sizeof( System.Int64 );
		MUtil.WriteString( Write , m_AccessToken , iOffset , 512 );
		iOffset += 512;
		return iOffset;
	}

	public void	Set( JPPacketPlayerLoginAck pIn )
	{
		
		
		base.Set( pIn );
		m_AccountID = pIn.m_AccountID;;
		m_UserType = pIn.m_UserType;;
		m_UserID = pIn.m_UserID;;
		m_NickName = pIn.m_NickName;;
		m_Newbie = pIn.m_Newbie;;
		m_ChatBlockEndTime = pIn.m_ChatBlockEndTime;;
		m_AccessToken = pIn.m_AccessToken;;
	}

	/// <summary>
	/// Consumes 64 + 1 + 64 + 64 + 1 + 8 + 512 bytes after the header, in the same order as Write.
	/// </summary>
	public override int Read( byte[]Read , int iOffset )
	{
		
		
		iOffset += base.Read( Read , iOffset );
		m_AccountID = MUtil.ReadString( Read , iOffset , 64 );
		iOffset += 64;
		m_UserType = Read[iOffset] ;
		iOffset += sizeof(System.Byte);
		m_UserID = MUtil.ReadString( Read , iOffset , 64 );
		iOffset += 64;
		m_NickName = MUtil.ReadString( Read , iOffset , 64 );
		iOffset += 64;
		m_Newbie = Read[iOffset] ;
		iOffset += sizeof(System.Byte);
		m_ChatBlockEndTime = System.BitConverter.ToInt64( Read , iOffset );
		iOffset += sizeof( System.Int64 );
		m_AccessToken = MUtil.ReadString( Read , iOffset , 512 );
		iOffset += 512;
		return iOffset;
	}

	/// <summary>
	/// base.Size() + 64 + 1 + 64 + 64 + 1 + 8 + 512 = base.Size() + 714.
	/// </summary>
	public override int Size()
	{
		
		int size = base.Size();
		size += 64;
		size += sizeof( System.Byte );
		size += 64;
		size += 64;
		size += sizeof( System.Byte );
		size += sizeof( System.Int64 );
		size += 512;
		return size;
	}
};




/// <summary>
/// Header-only packet: Write, Read and Size add nothing beyond the base, so the type value alone
/// carries the request.
/// </summary>
public class JPPacketPlayerLogoutReq : JPPacket
{
	public const  short	g_Type = 19020;


	public override int Write( byte[]Write , int iOffset )
	{
		
		
		iOffset += base.Write( Write , iOffset );
		return iOffset;
	}

	public void	Set( JPPacketPlayerLogoutReq pIn )
	{
		
		
		base.Set( pIn );
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
		
		iOffset += base.Read( Read , iOffset );
		return iOffset;
	}

	public override int Size()
	{
		
		return base.Size();
	}
};

/// <summary>
/// Header-only answer to 19020; Size equals base.Size().
/// </summary>
public class JPPacketPlayerLogoutAck : JPPacket
{
	public const  short	g_Type = 19021;


	public override int Write( byte[]Write , int iOffset )
	{
		
		
		iOffset += base.Write( Write , iOffset );
		return iOffset;
	}

	public void	Set( JPPacketPlayerLogoutAck pIn )
	{
		
		
		base.Set( pIn );
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
		
		iOffset += base.Read( Read , iOffset );
		return iOffset;
	}

	public override int Size()
	{
		
		return base.Size();
	}
};




/// <summary>
/// Carries only a nickname in a 64-byte slot.
/// </summary>
public class JPPacketPlayerRegisterReq : JPPacket
{
	public const  short	g_Type = 19040;

	public string		m_NickName;


	public override int Write( byte[]Write , int iOffset )
	{
		
		
		iOffset += base.Write( Write , iOffset );
		// The nickname always takes 64 bytes on the wire, so Size adds exactly 64.
		MUtil.WriteString( Write , m_NickName , iOffset , 64 );
		iOffset += 64;
		return iOffset;
	}

	public void	Set( JPPacketPlayerRegisterReq pIn )
	{
		
		
		base.Set( pIn );
		m_NickName = pIn.m_NickName;;
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
		
		iOffset += base.Read( Read , iOffset );
		m_NickName = MUtil.ReadString( Read , iOffset , 64 );
		iOffset += 64;
		return iOffset;
	}

	public override int Size()
	{
		
		int size = base.Size();
		size += 64;
		return size;
	}
};

/// <summary>
/// Header-only answer to 19040, with no fields of its own.
/// </summary>
public class JPPacketPlayerRegisterAck : JPPacket
{
	public const  short	g_Type = 19041;


	public override int Write( byte[]Write , int iOffset )
	{
		
		
		iOffset += base.Write( Write , iOffset );
		return iOffset;
	}

	public void	Set( JPPacketPlayerRegisterAck pIn )
	{
		
		
		base.Set( pIn );
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
		
		iOffset += base.Read( Read , iOffset );
		return iOffset;
	}

	public override int Size()
	{
		
		return base.Size();
	}
};




/// <summary>
/// Same layout as JPPacketPlayerRegisterReq, one 64-byte nickname, under type 19050.
/// </summary>
public class JPPacketNickNameChangeReq : JPPacket
{
	public const  short	g_Type = 19050;

	public string		m_NickName;


	public override int Write( byte[]Write , int iOffset )
	{
		
		
		iOffset += base.Write( Write , iOffset );
		MUtil.WriteString( Write , m_NickName , iOffset , 64 );
		iOffset += 64;
		return iOffset;
	}

	public void	Set( JPPacketNickNameChangeReq pIn )
	{
		
		
		base.Set( pIn );
		m_NickName = pIn.m_NickName;;
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
		
		iOffset += base.Read( Read , iOffset );
		m_NickName = MUtil.ReadString( Read , iOffset , 64 );
		iOffset += 64;
		return iOffset;
	}

	public override int Size()
	{
		
		int size = base.Size();
		size += 64;
		return size;
	}
};

/// <summary>
/// Answer carrying two 64-byte nickname slots, the old one first and then the new one.
/// </summary>
public class JPPacketNickNameChangeAck : JPPacket
{
	public const  short	g_Type = 19051;

	public string		m_OldNickName;
	public string		m_NewNickName;


	public override int Write( byte[]Write , int iOffset )
	{
		
		
		iOffset += base.Write( Write , iOffset );
		// Old name is written before new name; Read depends on this order to put each string into
		// the right field.
		MUtil.WriteString( Write , m_OldNickName , iOffset , 64 );
		iOffset += 64;
		MUtil.WriteString( Write , m_NewNickName , iOffset , 64 );
		iOffset += 64;
		return iOffset;
	}

	public void	Set( JPPacketNickNameChangeAck pIn )
	{
		
		
		base.Set( pIn );
		m_OldNickName = pIn.m_OldNickName;;
		m_NewNickName = pIn.m_NewNickName;;
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
		
		iOffset += base.Read( Read , iOffset );
		m_OldNickName = MUtil.ReadString( Read , iOffset , 64 );
		iOffset += 64;
		m_NewNickName = MUtil.ReadString( Read , iOffset , 64 );
		iOffset += 64;
		return iOffset;
	}

	/// <summary>
	/// base.Size() + 64 + 64 = base.Size() + 128.
	/// </summary>
	public override int Size()
	{
		
		int size = base.Size();
		size += 64;
		size += 64;
		return size;
	}
};




/// <summary>
/// Carries one int option value, 4 bytes after the header.
/// </summary>
public class JPPacketGameOptionDataAck : JPPacket
{
	public const  short	g_Type = 19100;

	public int		m_GameOption;	


	public override int Write( byte[]Write , int iOffset )
	{
		
			
		iOffset += base.Write( Write , iOffset );
		// The int is written with MUtil.Write and read with BitConverter.ToInt32, so both must use
		// the same byte order.
		MUtil.Write( Write , m_GameOption , iOffset );
		iOffset += sizeof( System.Int32 );
		return iOffset;
	}

	public void	Set( JPPacketGameOptionDataAck pIn )
	{
		
			
		base.Set( pIn );
		m_GameOption = pIn.m_GameOption;;
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
			
		iOffset += base.Read( Read , iOffset );
		m_GameOption = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		return iOffset;
	}

	public override int Size()
	{
		
		int size = base.Size();
		size += sizeof( System.Int32 );
		return size;
	}
};




/// <summary>
/// Same byte layout as JPPacketGameOptionDataAck, one int, but sent under type 19110.
/// </summary>
public class JPPacketGameOptionReq : JPPacket
{
	public const  short	g_Type = 19110;

	public int		m_GameOption;


	public override int Write( byte[]Write , int iOffset )
	{
		
			
		iOffset += base.Write( Write , iOffset );
		MUtil.Write( Write , m_GameOption , iOffset );
		iOffset += sizeof( System.Int32 );
		return iOffset;
	}

	public void	Set( JPPacketGameOptionReq pIn )
	{
		
			
		base.Set( pIn );
		m_GameOption = pIn.m_GameOption;;
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
			
		iOffset += base.Read( Read , iOffset );
		m_GameOption = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		return iOffset;
	}

	public override int Size()
	{
		
		int size = base.Size();
		size += sizeof( System.Int32 );
		return size;
	}
};


/// <summary>
/// Header-only answer to 19110.
/// </summary>
public class JPPacketGameOptionAck : JPPacket
{
	public const  short	g_Type = 19111;


	public override int Write( byte[]Write , int iOffset )
	{
		
		
		iOffset += base.Write( Write , iOffset );
		return iOffset;
	}

	public void	Set( JPPacketGameOptionAck pIn )
	{
		
		
		base.Set( pIn );
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
		
		iOffset += base.Read( Read , iOffset );
		return iOffset;
	}

	public override int Size()
	{
		
		return base.Size();
	}
};




/// <summary>
/// Carries one int tutorial value after the header, for base.Size() + 4 bytes in all.
/// </summary>
public class JPPacketTutorialDataAck : JPPacket
{
	public const  short	g_Type = 19120;

	public int		m_Tutorial;	


	public override int Write( byte[]Write , int iOffset )
	{
		
			
		iOffset += base.Write( Write , iOffset );
		MUtil.Write( Write , m_Tutorial , iOffset );
		iOffset += sizeof( System.Int32 );
		return iOffset;
	}

	public void	Set( JPPacketTutorialDataAck pIn )
	{
		
			
		base.Set( pIn );
		m_Tutorial = pIn.m_Tutorial;;
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
			
		iOffset += base.Read( Read , iOffset );
		m_Tutorial = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		return iOffset;
	}

	public override int Size()
	{
		
		int size = base.Size();
		size += sizeof( System.Int32 );
		return size;
	}
};




/// <summary>
/// Request with one int that names the tutorial type, 4 bytes after the header.
/// </summary>
public class JPPacketTutorialClearReq : JPPacket
{
	public const  short	g_Type = 19130;

	public int		m_TutorialType;


	public override int Write( byte[]Write , int iOffset )
	{
		
			
		iOffset += base.Write( Write , iOffset );
		MUtil.Write( Write , m_TutorialType , iOffset );
		iOffset += sizeof( System.Int32 );
		return iOffset;
	}

	public void	Set( JPPacketTutorialClearReq pIn )
	{
		
			
		base.Set( pIn );
		m_TutorialType = pIn.m_TutorialType;;
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
			
		iOffset += base.Read( Read , iOffset );
		m_TutorialType = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		return iOffset;
	}

	public override int Size()
	{
		
		int size = base.Size();
		size += sizeof( System.Int32 );
		return size;
	}
};


/// <summary>
/// Header-only answer to 19130.
/// </summary>
public class JPPacketTutorialClearAck : JPPacket
{
	public const  short	g_Type = 19131;


	public override int Write( byte[]Write , int iOffset )
	{
		
		
		iOffset += base.Write( Write , iOffset );
		return iOffset;
	}

	public void	Set( JPPacketTutorialClearAck pIn )
	{
		
		
		base.Set( pIn );
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
		
		iOffset += base.Read( Read , iOffset );
		return iOffset;
	}

	public override int Size()
	{
		
		return base.Size();
	}
};




/// <summary>
/// Layout after the header: an 8-byte reset time, five DB_DAILY_REWARD_DATA records each encoded by
/// its own Write, a card type byte and an 8-byte card time.
/// </summary>
public class JPPacketDailyRewardDataAck : JPPacket
{
	public const  short	g_Type = 19200;

	public long		m_DailyResetTime;
	/// <summary>
	/// All five slots are encoded every time, whether or not each holds meaningful data.
	/// </summary>
	public DB_DAILY_REWARD_DATA[] m_DailyReward = new DB_DAILY_REWARD_DATA[5];	
	public byte		m_MonthlyCardType;
	public long		m_MonthlyCardTime;


	public override int Write( byte[]Write , int iOffset )
	{
		int i=0;

			
			
		iOffset += base.Write( Write , iOffset );
		MUtil.Write( Write , m_DailyResetTime , iOffset );
		iOffset += sizeof( System.Int64 );
		if( m_DailyReward == null )
			m_DailyReward = new DB_DAILY_REWARD_DATA[5];
		for( i=0;i<5;i++)
		{
			// The value returned by the element's Write is not used; the offset moves by that
			// element's Size() instead, so each record's Write and Size must agree.
			m_DailyReward[i].Write( Write , iOffset );
			iOffset += m_DailyReward[i].Size();
		}
		Write[iOffset] = m_MonthlyCardType ;
		iOffset += sizeof(System.Byte);
		MUtil.Write( Write , m_MonthlyCardTime , iOffset );
		iOffset += sizeof( System.Int64 );
		return iOffset;
	}

	public void	Set( JPPacketDailyRewardDataAck pIn )
	{
		int i=0;

		
		base.Set( pIn );
		m_DailyResetTime = pIn.m_DailyResetTime;;
		if( m_DailyReward == null )
			m_DailyReward = new DB_DAILY_REWARD_DATA[5];
		// Each record is copied through its own Set into the element already in this array, not by
		// replacing the element.
		for( i=0;i<5;i++)
			m_DailyReward[i].Set( pIn.m_DailyReward[i] );
		m_MonthlyCardType = pIn.m_MonthlyCardType;;
		m_MonthlyCardTime = pIn.m_MonthlyCardTime;;
	}

	public override int Read( byte[]Read , int iOffset )
	{
		int i=0;

		
		iOffset += base.Read( Read , iOffset );
		m_DailyResetTime = System.BitConverter.ToInt64( Read , iOffset );
		iOffset += sizeof( System.Int64 );
		if( m_DailyReward == null )
			m_DailyReward = new DB_DAILY_REWARD_DATA[5];
		for( i=0;i<5;i++)
		{
			// Each existing element parses its own bytes in place, and the offset then moves by
			// that element's Size().
			m_DailyReward[i].Read( Read , iOffset );
			iOffset += m_DailyReward[i].Size();
		}
		m_MonthlyCardType = Read[iOffset] ;
		iOffset += sizeof(System.Byte);
		m_MonthlyCardTime = System.BitConverter.ToInt64( Read , iOffset );
		iOffset += sizeof( System.Int64 );
		return iOffset;
	}

	/// <summary>
	/// Uses element 0's size for all five records, so every record must encode to the same length:
	/// base + 8 + 5 × record + 1 + 8, for example base + 117 with 20-byte records.
	/// </summary>
	public override int Size()
	{
		int i=0;

		int size = base.Size();
		size += sizeof( System.Int64 );
		// Size allocates the array when it is null, so calling it can change the object.
		if( m_DailyReward == null )
			m_DailyReward = new DB_DAILY_REWARD_DATA[5];
		for( i=0;i<5;i++)
			size += m_DailyReward[0].Size();
		size += sizeof( System.Byte );
		size += sizeof( System.Int64 );
		return size;
	}
};




/// <summary>
/// Request with one int reward type, 4 bytes after the header.
/// </summary>
public class JPPacketDailyRewardReceiveReq : JPPacket
{
	public const  short	g_Type = 19210;

	public int		m_DailyRewardType;


	public override int Write( byte[]Write , int iOffset )
	{
		
			
		iOffset += base.Write( Write , iOffset );
		MUtil.Write( Write , m_DailyRewardType , iOffset );
		iOffset += sizeof( System.Int32 );
		return iOffset;
	}

	public void	Set( JPPacketDailyRewardReceiveReq pIn )
	{
		
			
		base.Set( pIn );
		m_DailyRewardType = pIn.m_DailyRewardType;;
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
			
		iOffset += base.Read( Read , iOffset );
		m_DailyRewardType = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		return iOffset;
	}

	public override int Size()
	{
		
		int size = base.Size();
		size += sizeof( System.Int32 );
		return size;
	}
};

/// <summary>
/// Answer echoing the reward type, followed by a 2-byte count and a list of 50 item records.
/// </summary>
public class JPPacketDailyRewardReceiveAck : JPPacket
{
	public const  short	g_Type = 19211;

	public int		m_DailyRewardType;	
	/// <summary>
	/// Copied and sent as a plain value; Write, Read and Set still process all 50 slots whatever it
	/// holds.
	/// </summary>
	public short		m_DataCount;
	/// <summary>
	/// Reward item list with 50 fixed slots, all of them encoded every time.
	/// </summary>
	public ITEM_BASE_DATA[] m_Data = new ITEM_BASE_DATA[50];	//보상 아이템 리스트


	public override int Write( byte[]Write , int iOffset )
	{
		int i=0;

			
			
		iOffset += base.Write( Write , iOffset );
		MUtil.Write( Write , m_DailyRewardType , iOffset );
		iOffset += sizeof( System.Int32 );
		// The count takes two bytes, read back with ToInt16, and the offset moves by sizeof(Int16)
		// to match.
		MUtil.Write( Write , m_DataCount , iOffset );
		iOffset += sizeof( System.Int16 );
		if( m_Data == null )
			m_Data = new ITEM_BASE_DATA[50];
		for( i=0;i<50;i++)
		{
			// As in the daily reward data packet, the offset moves by each element's Size() rather
			// than by its Write result.
			m_Data[i].Write( Write , iOffset );
			iOffset += m_Data[i].Size();
		}
		return iOffset;
	}

	public void	Set( JPPacketDailyRewardReceiveAck pIn )
	{
		int i=0;

		
		base.Set( pIn );
		m_DailyRewardType = pIn.m_DailyRewardType;;
		m_DataCount = pIn.m_DataCount;;
		if( m_Data == null )
			m_Data = new ITEM_BASE_DATA[50];
		for( i=0;i<50;i++)
			m_Data[i].Set( pIn.m_Data[i] );
	}

	/// <summary>
	/// Reads the type, the count and then all 50 records in place, in the same order Write used.
	/// </summary>
	public override int Read( byte[]Read , int iOffset )
	{
		int i=0;

		
		iOffset += base.Read( Read , iOffset );
		m_DailyRewardType = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		m_DataCount = System.BitConverter.ToInt16( Read , iOffset );
		iOffset += sizeof( System.Int16 );
		if( m_Data == null )
			m_Data = new ITEM_BASE_DATA[50];
		for( i=0;i<50;i++)
		{
			m_Data[i].Read( Read , iOffset );
			iOffset += m_Data[i].Size();
		}
		return iOffset;
	}

	public override int Size()
	{
		int i=0;

		int size = base.Size();
		size += sizeof( System.Int32 );
		size += sizeof( System.Int16 );
		if( m_Data == null )
			m_Data = new ITEM_BASE_DATA[50];
		// Assumes every item encodes to element 0's size: base + 4 + 2 + 50 × item, for example
		// base + 806 with 16-byte items.
		for( i=0;i<50;i++)
			size += m_Data[0].Size();
		return size;
	}
};




/// <summary>
/// Carries level then experience as two ints, 8 bytes after the header.
/// </summary>
public class JPPacketUserLevelDataAck : JPPacket
{
	public const  short	g_Type = 19300;

	public int		m_UserLevel;
	public int		m_UserEXP;


	public override int Write( byte[]Write , int iOffset )
	{
		
		
		iOffset += base.Write( Write , iOffset );
		// Level is written before experience; Read depends on that order.
		MUtil.Write( Write , m_UserLevel , iOffset );
		iOffset += sizeof( System.Int32 );
		MUtil.Write( Write , m_UserEXP , iOffset );
		iOffset += sizeof( System.Int32 );
		return iOffset;
	}

	public void	Set( JPPacketUserLevelDataAck pIn )
	{
		
		
		base.Set( pIn );
		m_UserLevel = pIn.m_UserLevel;;
		m_UserEXP = pIn.m_UserEXP;;
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
		
		iOffset += base.Read( Read , iOffset );
		m_UserLevel = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		m_UserEXP = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		return iOffset;
	}

	public override int Size()
	{
		
		int size = base.Size();
		size += sizeof( System.Int32 );
		size += sizeof( System.Int32 );
		return size;
	}
};




/// <summary>
/// Same two-int layout as JPPacketUserLevelDataAck, level then experience, under type 19310.
/// </summary>
public class JPPacketVIPLevelDataAck : JPPacket
{
	public const  short	g_Type = 19310;

	public int		m_VIPLevel;
	public int		m_VIPEXP;


	public override int Write( byte[]Write , int iOffset )
	{
		
		
		iOffset += base.Write( Write , iOffset );
		MUtil.Write( Write , m_VIPLevel , iOffset );
		iOffset += sizeof( System.Int32 );
		MUtil.Write( Write , m_VIPEXP , iOffset );
		iOffset += sizeof( System.Int32 );
		return iOffset;
	}

	public void	Set( JPPacketVIPLevelDataAck pIn )
	{
		
		
		base.Set( pIn );
		m_VIPLevel = pIn.m_VIPLevel;;
		m_VIPEXP = pIn.m_VIPEXP;;
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
		
		iOffset += base.Read( Read , iOffset );
		m_VIPLevel = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		m_VIPEXP = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		return iOffset;
	}

	public override int Size()
	{
		
		int size = base.Size();
		size += sizeof( System.Int32 );
		size += sizeof( System.Int32 );
		return size;
	}
};




/// <summary>
/// Carries one int cash value after the header.
/// </summary>
public class JPPacketCashPointDataAck : JPPacket
{
	public const  short	g_Type = 19320;

	public int		m_CashPoint;	//캐시


	public override int Write( byte[]Write , int iOffset )
	{
		
			
		iOffset += base.Write( Write , iOffset );
		// Four bytes, decoded on receipt with BitConverter.ToInt32.
		MUtil.Write( Write , m_CashPoint , iOffset );
		iOffset += sizeof( System.Int32 );
		return iOffset;
	}

	public void	Set( JPPacketCashPointDataAck pIn )
	{
		
			
		base.Set( pIn );
		m_CashPoint = pIn.m_CashPoint;;
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
			
		iOffset += base.Read( Read , iOffset );
		m_CashPoint = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		return iOffset;
	}

	public override int Size()
	{
		
		int size = base.Size();
		size += sizeof( System.Int32 );
		return size;
	}
};




/// <summary>
/// Carries the point value first and the recharge count second, both as 4-byte ints.
/// </summary>
public class JPPacketGamePointDataAck : JPPacket
{
	public const  short	g_Type = 19330;

	public int		m_GamePoint;
	public int		m_GamePointRechargeCount;


	public override int Write( byte[]Write , int iOffset )
	{
		
		
		iOffset += base.Write( Write , iOffset );
		MUtil.Write( Write , m_GamePoint , iOffset );
		iOffset += sizeof( System.Int32 );
		MUtil.Write( Write , m_GamePointRechargeCount , iOffset );
		iOffset += sizeof( System.Int32 );
		return iOffset;
	}

	public void	Set( JPPacketGamePointDataAck pIn )
	{
		
		
		base.Set( pIn );
		m_GamePoint = pIn.m_GamePoint;;
		m_GamePointRechargeCount = pIn.m_GamePointRechargeCount;;
	}

	public override int Read( byte[]Read , int iOffset )
	{
		
		
		iOffset += base.Read( Read , iOffset );
		// Reads the two ints in the same order Write put them out.
		m_GamePoint = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		m_GamePointRechargeCount = System.BitConverter.ToInt32( Read , iOffset );
		iOffset += sizeof( System.Int32 );
		return iOffset;
	}

	/// <summary>
	/// base.Size() + 4 + 4 = base.Size() + 8.
	/// </summary>
	public override int Size()
	{
		
		int size = base.Size();
		size += sizeof( System.Int32 );
		size += sizeof( System.Int32 );
		return size;
	}
};
