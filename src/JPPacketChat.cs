/*
 * Serializes the chat packets: a chat request, a chat line sent back, item and ranking notices, a
 * chat block notice and the answer to entering a chat channel. Each class writes its fields after
 * the JPPacket header and reads them back in the same order, with Size summing the same widths.
 * Strings go through MUtil at fixed widths, 64 bytes for nicknames and 256 for messages. As a
 * result, none of these bodies changes length with its text.
 */
using System;

//Chat_s
public class	JPPacketChatReq : JPPacket
{
	/// <summary>
	/// m_ChatType is an EChatType value: normal talk or guild chat.
	/// </summary>
	public const short g_Type = 25800;
	
	/// <summary>
	/// Two bytes on the wire, read back with BitConverter.ToInt16 in machine byte order.
	/// </summary>
	public Int16		m_ChatType;
	/// <summary>
	/// Always occupies a 256-byte slot, and the offset moves by 256 whatever the message length.
	/// </summary>
	public String	m_Message;
	
	public JPPacketChatReq () : base() {}
	/// <summary>
	/// The body is the 2-byte type, then the 256-byte message slot, which makes 258 bytes after the
	/// header.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_ChatType, iOffset );
		iOffset += 2;
		MUtil.WriteString( Write, m_Message, iOffset, 256 );
		iOffset += 256;


		return iOffset;
	}


	/// <summary>
	/// Strings are assigned by reference; .NET strings are immutable, so neither packet can alter
	/// the other's text.
	/// </summary>
	public void Set( JPPacketChatReq pIn )
	{
		base.Set( pIn );
		m_ChatType				= pIn.m_ChatType;
		m_Message				= pIn.m_Message;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_ChatType = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_Message = MUtil.ReadString( Read, iOffset, 256 );
		iOffset += 256;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		iSum += 256;


		return iSum;
	}
};


//Chat_e

//Chat_s
public class	JPPacketChatAck : JPPacket
{
	/// <summary>
	/// One chat line from the channel or the guild. m_LeaderTID is the sender's leader character.
	/// </summary>
	public const short g_Type = 25801;
	
	public Int16		m_ChatType;
	public int		m_LeaderTID;
	public String	m_NickName;
	public String	m_Message;
	
	public JPPacketChatAck () : base() {}
	/// <summary>
	/// The body is the type (2), the leader TID (4), the nickname slot (64) and the message slot
	/// (256): 326 bytes after the header, matching Size.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_ChatType, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_LeaderTID, iOffset );
		iOffset += 4;
		MUtil.WriteString( Write, m_NickName, iOffset, 64 );
		iOffset += 64;
		MUtil.WriteString( Write, m_Message, iOffset, 256 );
		iOffset += 256;


		return iOffset;
	}


	public void Set( JPPacketChatAck pIn )
	{
		base.Set( pIn );
		m_ChatType				= pIn.m_ChatType;
		m_LeaderTID				= pIn.m_LeaderTID;
		m_NickName				= pIn.m_NickName;
		m_Message				= pIn.m_Message;
	}


	/// <summary>
	/// Must read in the same order Write used, because each field's offset is fixed by the widths
	/// before it.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_ChatType = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_LeaderTID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_NickName = MUtil.ReadString( Read, iOffset, 64 );
		iOffset += 64;
		m_Message = MUtil.ReadString( Read, iOffset, 256 );
		iOffset += 256;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		iSum += 4;
		iSum += 64;
		iSum += 256;


		return iSum;
	}
};


//Chat_e

//ChatItem_s
public class	JPPacketChatItemAck : JPPacket
{
	/// <summary>
	/// Item notice shown in the normal chat as it arrives.
	/// </summary>
	public const short g_Type = 25811;
	
	public String	m_NickName;
	public String	m_Message;
	
	public JPPacketChatItemAck () : base() {}
	/// <summary>
	/// The body is a 64-byte nickname slot, then a 256-byte message slot, 320 bytes after the
	/// header.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.WriteString( Write, m_NickName, iOffset, 64 );
		iOffset += 64;
		MUtil.WriteString( Write, m_Message, iOffset, 256 );
		iOffset += 256;


		return iOffset;
	}


	public void Set( JPPacketChatItemAck pIn )
	{
		base.Set( pIn );
		m_NickName				= pIn.m_NickName;
		m_Message				= pIn.m_Message;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_NickName = MUtil.ReadString( Read, iOffset, 64 );
		iOffset += 64;
		m_Message = MUtil.ReadString( Read, iOffset, 256 );
		iOffset += 256;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 64;
		iSum += 256;


		return iSum;
	}
};


//ChatItem_e

//ChatRank_s
public class	JPPacketChatRankAck : JPPacket
{
	/// <summary>
	/// Ranking notice shown in the normal chat as a notice line.
	/// </summary>
	public const short g_Type = 25821;
	
	public String	m_NickName;
	public String	m_Message;
	
	public JPPacketChatRankAck () : base() {}
	/// <summary>
	/// Uses the same 320-byte layout as the item notice; the two packets differ only in their
	/// codes, 25811 and 25821.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.WriteString( Write, m_NickName, iOffset, 64 );
		iOffset += 64;
		MUtil.WriteString( Write, m_Message, iOffset, 256 );
		iOffset += 256;


		return iOffset;
	}


	public void Set( JPPacketChatRankAck pIn )
	{
		base.Set( pIn );
		m_NickName				= pIn.m_NickName;
		m_Message				= pIn.m_Message;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_NickName = MUtil.ReadString( Read, iOffset, 64 );
		iOffset += 64;
		m_Message = MUtil.ReadString( Read, iOffset, 256 );
		iOffset += 256;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 64;
		iSum += 256;


		return iSum;
	}
};


//ChatRank_e

//ChatBlock_s
public class	JPPacketChatBlockAck : JPPacket
{
	/// <summary>
	/// m_EndDate is the remaining chat block time.
	/// </summary>
	public const short g_Type = 25831;
	
	/// <summary>
	/// Eight bytes on the wire, written through MUtil.Write's long overload and read back with
	/// ToInt64.
	/// </summary>
	public long		m_EndDate;
	
	public JPPacketChatBlockAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_EndDate, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public void Set( JPPacketChatBlockAck pIn )
	{
		base.Set( pIn );
		m_EndDate				= pIn.m_EndDate;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_EndDate = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 8;


		return iSum;
	}
};


//ChatBlock_e

//EnterChatChannel_s
public class	JPPacketEnterChatChannelAck : JPPacket
{
	/// <summary>
	/// Answer to the channel request 19800: the channel the player is now in.
	/// </summary>
	public const short g_Type = 19801;
	
	public Int16		m_Language;
	public Int16		m_Channel;
	
	public JPPacketEnterChatChannelAck () : base() {}
	/// <summary>
	/// The body is the language, then the channel, two bytes each, so 4 bytes follow the header.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_Language, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_Channel, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public void Set( JPPacketEnterChatChannelAck pIn )
	{
		base.Set( pIn );
		m_Language				= pIn.m_Language;
		m_Channel				= pIn.m_Channel;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		// The read order must match Write: language first, then channel.
		m_Language = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_Channel = BitConverter.ToInt16( Read, iOffset );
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


//EnterChatChannel_e
