/*
 * Defines fixed-layout binary messages for friend lists, recommendations, invites, accepts,
 * removals, giving, receiving, help and user visits, plus the FRIEND_DATA record the list replies
 * embed. Every type follows one pattern: Write and Read walk the same fields in the same order and
 * widths, advancing a byte offset and returning the offset just past the last field. Size sums
 * those same widths, and Set copies field by field from another instance. Packet classes first let
 * the JPPacket base handle its own part of the buffer, then append their payload. Each class
 * carries its wire type in g_Type, where each request type ends in 0 and each reply type in 1.
 * List replies always carry a full fixed-length array, whatever their count field says.
 */
using System;

/// <summary>
/// One friend or recommended user. m_GiveTime and m_HelpTime carry the give and help flags, and
/// m_LoginTime is the time since the last login.
/// </summary>
public struct FRIEND_DATA
{
	public long		m_AccountUID;
	public int		m_UserLevel;
	public String	m_NickName;
	/// <summary>
	/// Embedded record whose byte length comes from its own Size(), so every offset after it in
	/// Write, Read and Size shifts with that length.
	/// </summary>
	public DB_CHARACTER_DATA		m_LeaderSlot;
	public int		m_ConquestTID;
	public int		m_RecvGivePoint;
	public int		m_RecvHelpPoint;
	public long		m_GiveTime;
	public long		m_HelpTime;
	public long		m_LoginTime;
	public byte		m_State;

	/// <summary>
	/// Serializes the record at iOffset in declaration order and returns the offset just past it;
	/// the buffer must have Size() bytes free from iOffset.
	/// </summary>
	public int Write( byte[] Write, int iOffset )
	{
		MUtil.Write ( Write, m_AccountUID, iOffset );
		iOffset += 8;
		MUtil.Write ( Write, m_UserLevel, iOffset );
		iOffset += 4;
		// The nickname takes a fixed 64-byte slot whatever its length, so the next field always
		// begins 64 bytes later.
		MUtil.WriteString( Write, m_NickName, iOffset, 64 );
		iOffset += 64;
		// The leader slot's Write return value is ignored; the offset advances by its Size()
		// instead, which must match the number of bytes it actually writes.
		m_LeaderSlot.Write(Write, iOffset);
		iOffset += m_LeaderSlot.Size();
		MUtil.Write ( Write, m_ConquestTID, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_RecvGivePoint, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_RecvHelpPoint, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_GiveTime, iOffset );
		iOffset += 8;
		MUtil.Write ( Write, m_HelpTime, iOffset );
		iOffset += 8;
		MUtil.Write ( Write, m_LoginTime, iOffset );
		iOffset += 8;
		// Stored as a raw byte by direct indexing; the buffer must reach at least iOffset + 1
		// here, or an IndexOutOfRangeException is thrown.
		Write[iOffset] = m_State;
		iOffset++;

		return iOffset;
	}

	/// <summary>
	/// Copies each field from pIn, with the leader slot going through its own Set rather than plain
	/// assignment; the nickname string reference is shared, which is harmless because strings are
	/// immutable.
	/// </summary>
	public void Set( FRIEND_DATA pIn )
	{
		m_AccountUID				= pIn.m_AccountUID;
		m_UserLevel				= pIn.m_UserLevel;
		m_NickName				= pIn.m_NickName;
		m_LeaderSlot.Set(pIn.m_LeaderSlot);
		m_ConquestTID				= pIn.m_ConquestTID;
		m_RecvGivePoint				= pIn.m_RecvGivePoint;
		m_RecvHelpPoint				= pIn.m_RecvHelpPoint;
		m_GiveTime				= pIn.m_GiveTime;
		m_HelpTime				= pIn.m_HelpTime;
		m_LoginTime				= pIn.m_LoginTime;
		m_State				= pIn.m_State;
	}

	/// <summary>
	/// Mirrors Write field for field and returns the offset just past the record. If fewer bytes
	/// remain than a field needs, BitConverter throws and the fields already assigned stay
	/// overwritten.
	/// </summary>
	public int Read( byte[] Read, int iOffset )
	{
		// BitConverter decodes in the machine's byte order, which must agree with how MUtil.Write
		// laid the value out for a round trip to give back the same number.
		m_AccountUID = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;
		m_UserLevel = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_NickName = MUtil.ReadString( Read, iOffset, 64 );
		iOffset += 64;
		// Read's return value is ignored and Size() is taken after the read, so the offset
		// advances by the size of the leader slot as just decoded.
		m_LeaderSlot.Read(Read, iOffset);
		iOffset += m_LeaderSlot.Size();
		m_ConquestTID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_RecvGivePoint = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_RecvHelpPoint = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_GiveTime = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;
		m_HelpTime = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;
		m_LoginTime = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;
		m_State = Read[iOffset];
		iOffset++;

		return iOffset;
	}

	/// <summary>
	/// Totals the fixed widths 8+4+64+4+4+4+8+8+8+1 = 113 bytes plus the leader slot's Size(); with
	/// a leader slot of L bytes, a record spans 113 + L. This must stay in step with Write and
	/// Read, because the packet loops advance by this value.
	/// </summary>
	public int Size()
	{
		int iSum = 0;
		iSum += 8;
		iSum += 4;
		iSum += 64;
		iSum += m_LeaderSlot.Size();
		iSum += 4;
		iSum += 4;
		iSum += 4;
		iSum += 8;
		iSum += 8;
		iSum += 8;
		iSum ++;

		return iSum;
	}
};

//FriendData_s
public class	JPPacketFriendDataAck : JPPacket
{
	public const short g_Type = 25701;
	
	/// <summary>
	/// Transmitted as-is; no method here uses it to limit how many entries are written or read.
	/// </summary>
	public Int16		m_DataCount;
	/// <summary>
	/// Thirty slots are always serialized, so slots beyond the count still go on the wire as
	/// default records.
	/// </summary>
	public FRIEND_DATA[]		m_Data = new FRIEND_DATA[30];
	
	public JPPacketFriendDataAck () : base() {}
	/// <summary>
	/// Writes the base part, the 2-byte count, then all 30 records back to back, and returns the
	/// offset after the last record.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		// The base part is written first at iOffset and whatever base.Write returns is added to
		// iOffset, so the payload follows it.
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		// Recreates the array if a caller set it to null, so the loop below still emits 30 default
		// records.
		if ( m_Data == null )
			m_Data = new FRIEND_DATA[30];
		for( i_cnt = 0 ; i_cnt < 30 ; ++i_cnt )
		{
			// Each element's own returned offset is not used; the loop advances by Size(), so the
			// two must agree.
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// Copies the count and all 30 entries, element by element, into this packet's own array.
	/// pIn.m_Data must be non-null and hold at least 30 entries, or the loop throws.
	/// </summary>
	public void Set( JPPacketFriendDataAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new FRIEND_DATA[30];
		for( i_cnt = 0 ; i_cnt < 30 ; ++i_cnt )
		{
			m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	/// <summary>
	/// Reads 30 records regardless of m_DataCount, so the buffer must hold the full Size() bytes
	/// even when the count is small. A too-short buffer throws partway through, leaving earlier
	/// entries overwritten.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new FRIEND_DATA[30];
		for( i_cnt = 0 ; i_cnt < 30 ; ++i_cnt )
		{
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// Equals the base size + 2 + 30 × the first entry's size, i.e. base + 2 + 30 × (113 + L) for a
	/// leader slot of L bytes. This matches Write only while every entry reports the same size, and
	/// it allocates m_Data as a side effect when it is null.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		if ( m_Data == null )
			m_Data = new FRIEND_DATA[30];
		iSum += m_Data[0].Size() * 30;


		return iSum;
	}
};


//FriendData_e

//FriendInvite_s
public class	JPPacketFriendInviteReq : JPPacket
{
	public const short g_Type = 25710;
	
	/// <summary>
	/// Sent in a fixed 64-byte slot, so the request payload is always 64 bytes after the base part.
	/// </summary>
	public String	m_FriendNickName;
	
	public JPPacketFriendInviteReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.WriteString( Write, m_FriendNickName, iOffset, 64 );
		iOffset += 64;


		return iOffset;
	}


	public void Set( JPPacketFriendInviteReq pIn )
	{
		base.Set( pIn );
		m_FriendNickName				= pIn.m_FriendNickName;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_FriendNickName = MUtil.ReadString( Read, iOffset, 64 );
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


//FriendInvite_e

//FriendInvite_s
public class	JPPacketFriendInviteAck : JPPacket
{
	public const short g_Type = 25711;
	
	public JPPacketFriendInviteAck () : base() {}
	/// <summary>
	/// Carries no payload of its own; Write, Read and Size reduce to the base packet.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketFriendInviteAck pIn )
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


//FriendInvite_e

//FriendAccept_s
public class	JPPacketFriendAcceptReq : JPPacket
{
	public const short g_Type = 25720;
	
	/// <summary>
	/// The payload is this single 8-byte account id, giving Size() = base + 8. The accept reply,
	/// both remove packets and the give request use the same layout under their own g_Type.
	/// </summary>
	public long		m_FriendAccountUID;
	
	public JPPacketFriendAcceptReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_FriendAccountUID, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public void Set( JPPacketFriendAcceptReq pIn )
	{
		base.Set( pIn );
		m_FriendAccountUID				= pIn.m_FriendAccountUID;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_FriendAccountUID = BitConverter.ToInt64( Read, iOffset );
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


//FriendAccept_e

//FriendAccept_s
public class	JPPacketFriendAcceptAck : JPPacket
{
	public const short g_Type = 25721;
	
	public long		m_FriendAccountUID;
	
	public JPPacketFriendAcceptAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_FriendAccountUID, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public void Set( JPPacketFriendAcceptAck pIn )
	{
		base.Set( pIn );
		m_FriendAccountUID				= pIn.m_FriendAccountUID;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_FriendAccountUID = BitConverter.ToInt64( Read, iOffset );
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


//FriendAccept_e

//FriendRemove_s
public class	JPPacketFriendRemoveReq : JPPacket
{
	public const short g_Type = 25730;
	
	public long		m_FriendAccountUID;
	
	public JPPacketFriendRemoveReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_FriendAccountUID, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public void Set( JPPacketFriendRemoveReq pIn )
	{
		base.Set( pIn );
		m_FriendAccountUID				= pIn.m_FriendAccountUID;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_FriendAccountUID = BitConverter.ToInt64( Read, iOffset );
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


//FriendRemove_e

//FriendRemove_s
public class	JPPacketFriendRemoveAck : JPPacket
{
	public const short g_Type = 25731;
	
	public long		m_FriendAccountUID;
	
	public JPPacketFriendRemoveAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_FriendAccountUID, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public void Set( JPPacketFriendRemoveAck pIn )
	{
		base.Set( pIn );
		m_FriendAccountUID				= pIn.m_FriendAccountUID;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_FriendAccountUID = BitConverter.ToInt64( Read, iOffset );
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


//FriendRemove_e

//FriendGive_s
public class	JPPacketFriendGiveReq : JPPacket
{
	public const short g_Type = 25740;
	
	public long		m_FriendAccountUID;
	
	public JPPacketFriendGiveReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_FriendAccountUID, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public void Set( JPPacketFriendGiveReq pIn )
	{
		base.Set( pIn );
		m_FriendAccountUID				= pIn.m_FriendAccountUID;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_FriendAccountUID = BitConverter.ToInt64( Read, iOffset );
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


//FriendGive_e

//FriendGive_s
public class	JPPacketFriendGiveAck : JPPacket
{
	public const short g_Type = 25741;
	
	public long		m_FriendAccountUID;
	/// <summary>
	/// One raw byte after the 8-byte id, so Size() is base + 9.
	/// </summary>
	public byte		m_GiveFlag;
	
	public JPPacketFriendGiveAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_FriendAccountUID, iOffset );
		iOffset += 8;
		// Written by direct indexing rather than through MUtil; the buffer must extend to iOffset
		// + 1.
		Write[iOffset] = m_GiveFlag;
		iOffset++;


		return iOffset;
	}


	public void Set( JPPacketFriendGiveAck pIn )
	{
		base.Set( pIn );
		m_FriendAccountUID				= pIn.m_FriendAccountUID;
		m_GiveFlag				= pIn.m_GiveFlag;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_FriendAccountUID = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;
		m_GiveFlag = Read[iOffset];
		iOffset++;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 8;
		iSum ++;


		return iSum;
	}
};


//FriendGive_e

//FriendReceive_s
public class	JPPacketFriendReceiveReq : JPPacket
{
	public const short g_Type = 25750;
	
	public long		m_FriendAccountUID;
	/// <summary>
	/// A single byte after the id, giving the same 9-byte payload layout as the give reply.
	/// </summary>
	public byte		m_ReceiveType;
	
	public JPPacketFriendReceiveReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_FriendAccountUID, iOffset );
		iOffset += 8;
		Write[iOffset] = m_ReceiveType;
		iOffset++;


		return iOffset;
	}


	public void Set( JPPacketFriendReceiveReq pIn )
	{
		base.Set( pIn );
		m_FriendAccountUID				= pIn.m_FriendAccountUID;
		m_ReceiveType				= pIn.m_ReceiveType;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_FriendAccountUID = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;
		m_ReceiveType = Read[iOffset];
		iOffset++;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 8;
		iSum ++;


		return iSum;
	}
};


//FriendReceive_e

//FriendReceive_s
public class	JPPacketFriendReceiveAck : JPPacket
{
	public const short g_Type = 25751;
	
	public long		m_FriendAccountUID;
	/// <summary>
	/// The reply payload is 8 + 4 + 4 = 16 bytes: the id followed by the two 4-byte point values.
	/// </summary>
	public int		m_RecvGivePoint;
	public int		m_RecvHelpPoint;
	
	public JPPacketFriendReceiveAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_FriendAccountUID, iOffset );
		iOffset += 8;
		MUtil.Write ( Write, m_RecvGivePoint, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_RecvHelpPoint, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketFriendReceiveAck pIn )
	{
		base.Set( pIn );
		m_FriendAccountUID				= pIn.m_FriendAccountUID;
		m_RecvGivePoint				= pIn.m_RecvGivePoint;
		m_RecvHelpPoint				= pIn.m_RecvHelpPoint;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_FriendAccountUID = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;
		m_RecvGivePoint = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_RecvHelpPoint = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 8;
		iSum += 4;
		iSum += 4;


		return iSum;
	}
};


//FriendReceive_e

//FriendHelp_s
public class	JPPacketFriendHelpAck : JPPacket
{
	public const short g_Type = 25761;
	
	public long		m_FriendAccountUID;
	/// <summary>
	/// Same 9-byte layout as the give reply: the 8-byte id, then this flag byte.
	/// </summary>
	public byte		m_HelpFlag;
	
	public JPPacketFriendHelpAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_FriendAccountUID, iOffset );
		iOffset += 8;
		Write[iOffset] = m_HelpFlag;
		iOffset++;


		return iOffset;
	}


	public void Set( JPPacketFriendHelpAck pIn )
	{
		base.Set( pIn );
		m_FriendAccountUID				= pIn.m_FriendAccountUID;
		m_HelpFlag				= pIn.m_HelpFlag;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_FriendAccountUID = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;
		m_HelpFlag = Read[iOffset];
		iOffset++;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 8;
		iSum ++;


		return iSum;
	}
};


//FriendHelp_e

//FriendRecommendList_s
public class	JPPacketFriendRecommendListReq : JPPacket
{
	public const short g_Type = 25770;
	
	/// <summary>
	/// No payload; the request is just the base packet.
	/// </summary>
	public JPPacketFriendRecommendListReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketFriendRecommendListReq pIn )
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


//FriendRecommendList_e

//FriendRecommendList_s
public class	JPPacketFriendRecommendListAck : JPPacket
{
	public const short g_Type = 25771;
	
	public Int16		m_DataCount;
	/// <summary>
	/// Twenty slots here, against thirty in the friend list reply; the 20 in every loop and in
	/// Size() must change together with this length.
	/// </summary>
	public FRIEND_DATA[]		m_Data = new FRIEND_DATA[20];
	
	public JPPacketFriendRecommendListAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new FRIEND_DATA[20];
		for( i_cnt = 0 ; i_cnt < 20 ; ++i_cnt )
		{
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public void Set( JPPacketFriendRecommendListAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new FRIEND_DATA[20];
		for( i_cnt = 0 ; i_cnt < 20 ; ++i_cnt )
		{
			m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new FRIEND_DATA[20];
		// As in the friend list reply, all 20 records are read whatever m_DataCount holds.
		for( i_cnt = 0 ; i_cnt < 20 ; ++i_cnt )
		{
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		if ( m_Data == null )
			m_Data = new FRIEND_DATA[20];
		// Gives base + 2 + 20 × (113 + L) for a leader slot of L bytes, again assuming all entries
		// share the first one's size.
		iSum += m_Data[0].Size() * 20;


		return iSum;
	}
};


//FriendRecommendList_e

//UserVisite_s
public class	JPPacketUserVisiteReq : JPPacket
{
	public const short g_Type = 25780;
	
	/// <summary>
	/// Occupies a fixed 64-byte slot, so the request payload is 64 bytes.
	/// </summary>
	public String	m_NickName;
	
	public JPPacketUserVisiteReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.WriteString( Write, m_NickName, iOffset, 64 );
		iOffset += 64;


		return iOffset;
	}


	public void Set( JPPacketUserVisiteReq pIn )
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


//UserVisite_e

//UserVisite_s
public class	JPPacketUserVisiteAck : JPPacket
{
	/// <summary>
	/// The visited user's characters arrive in a user character packet before this reply.
	/// </summary>
	public const short g_Type = 25781;
	
	public int		m_UserLevel;
	public String	m_UserNickName;
	public Int16		m_GuildLevel;
	public Int16		m_GuildMark;
	public String	m_GuildName;
	public int		m_ArenaRank;
	public int		m_ArenaGrade;
	
	public JPPacketUserVisiteAck () : base() {}
	/// <summary>
	/// The payload order is level, nickname, guild level, guild mark, guild name, arena rank, arena
	/// grade; Read must walk the same order with the same widths.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_UserLevel, iOffset );
		iOffset += 4;
		MUtil.WriteString( Write, m_UserNickName, iOffset, 64 );
		iOffset += 64;
		MUtil.Write ( Write, m_GuildLevel, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_GuildMark, iOffset );
		iOffset += 2;
		// The guild name gets a 100-byte slot, wider than the 64 bytes used for nicknames.
		MUtil.WriteString( Write, m_GuildName, iOffset, 100 );
		iOffset += 100;
		MUtil.Write ( Write, m_ArenaRank, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_ArenaGrade, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketUserVisiteAck pIn )
	{
		base.Set( pIn );
		m_UserLevel				= pIn.m_UserLevel;
		m_UserNickName				= pIn.m_UserNickName;
		m_GuildLevel				= pIn.m_GuildLevel;
		m_GuildMark				= pIn.m_GuildMark;
		m_GuildName				= pIn.m_GuildName;
		m_ArenaRank				= pIn.m_ArenaRank;
		m_ArenaGrade				= pIn.m_ArenaGrade;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_UserLevel = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_UserNickName = MUtil.ReadString( Read, iOffset, 64 );
		iOffset += 64;
		m_GuildLevel = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_GuildMark = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_GuildName = MUtil.ReadString( Read, iOffset, 100 );
		iOffset += 100;
		m_ArenaRank = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_ArenaGrade = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;


		return iOffset;
	}


	/// <summary>
	/// Adds 4 + 64 + 2 + 2 + 100 + 4 + 4 = 180 bytes on top of the base size.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 64;
		iSum += 2;
		iSum += 2;
		iSum += 100;
		iSum += 4;
		iSum += 4;


		return iSum;
	}
};


//UserVisite_e

//UserCharacter_s
public class	JPPacketUserCharacterAck : JPPacket
{
	public const short g_Type = 25791;
	
	public Int16		m_DataCount;
	/// <summary>
	/// Holds DB_CHARACTER_DATA records directly rather than FRIEND_DATA, and thirty are always
	/// serialized whatever m_DataCount says.
	/// </summary>
	public DB_CHARACTER_DATA[]		m_Data = new DB_CHARACTER_DATA[30];
	
	public JPPacketUserCharacterAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new DB_CHARACTER_DATA[30];
		for( i_cnt = 0 ; i_cnt < 30 ; ++i_cnt )
		{
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// Copies the count and 30 records; pIn.m_Data must be non-null with at least 30 entries, or
	/// the loop throws.
	/// </summary>
	public void Set( JPPacketUserCharacterAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new DB_CHARACTER_DATA[30];
		for( i_cnt = 0 ; i_cnt < 30 ; ++i_cnt )
		{
			m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new DB_CHARACTER_DATA[30];
		for( i_cnt = 0 ; i_cnt < 30 ; ++i_cnt )
		{
			// Advances by each record's Size() taken after it is read, so each record is stepped
			// over by its decoded length.
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		if ( m_Data == null )
			m_Data = new DB_CHARACTER_DATA[30];
		// Multiplies the first record's size by 30, which matches Write only while every character
		// record reports that same size; the total is base + 2 + 30 × that size.
		iSum += m_Data[0].Size() * 30;


		return iSum;
	}
};


//UserCharacter_e
