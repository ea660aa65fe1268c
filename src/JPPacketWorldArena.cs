/*
 * Messages for the world arena: an opponent's detail, the score, ranker, ban, coin and grade data,
 * entering, the six arena slots, rank lists, coin recharge, bans, and the battle start. Each class
 * extends JPPacket with fixed-width fields after the header. Write and Read walk them in the same
 * order, Size sums the same widths, and Set copies another instance. Strings travel in fixed 64-
 * and 100-byte slots, and every array travels at full length whatever its count field says. Each
 * request and its reply have ids that differ by one.
 */
using System;

//WorldArenaDetail_s
public class	JPPacketWorldArenaDetailReq : JPPacket
{
	/// <summary>
	/// Id 25000; answered by JPPacketWorldArenaDetailAck, 25001.
	/// </summary>
	public const short g_Type = 25000;
	
	/// <summary>
	/// World code and account id together pick the target player; they make up the whole body.
	/// </summary>
	public int		m_TargetWorldCode;
	public long		m_TargetAccountUID;
	
	public JPPacketWorldArenaDetailReq () : base() {}
	/// <summary>
	/// 12-byte body: the 4-byte world code, then the 8-byte account id.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_TargetWorldCode, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_TargetAccountUID, iOffset );
		iOffset += 8;


		return iOffset;
	}


	/// <summary>
	/// Plain field copy; both fields are value types.
	/// </summary>
	public void Set( JPPacketWorldArenaDetailReq pIn )
	{
		base.Set( pIn );
		m_TargetWorldCode				= pIn.m_TargetWorldCode;
		m_TargetAccountUID				= pIn.m_TargetAccountUID;
	}


	/// <summary>
	/// Reads the same 12 bytes back with BitConverter, which uses the host's byte order.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_TargetWorldCode = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_TargetAccountUID = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 8;


		return iSum;
	}
};


//WorldArenaDetail_e

//WorldArenaDetail_s
public class	JPPacketWorldArenaDetailAck : JPPacket
{
	/// <summary>
	/// The six arena slots are always sent in full; empty slots have TID 0.
	/// </summary>
	public const short g_Type = 25001;
	
	/// <summary>
	/// Wire order follows declaration order; the ids and level take 16 bytes and the two strings
	/// 164, so the leader slot starts at body offset 180.
	/// </summary>
	public int		m_TargetWorldCode;
	public long		m_TargetAccountUID;
	public int		m_TargetUserLevel;
	/// <summary>
	/// Sent in a 64-byte slot, and the guild name in a 100-byte one; the offset moves by the full
	/// width whatever the length of the text.
	/// </summary>
	public String	m_TargetNickName;
	public String	m_TargetGuildName;
	public DB_CHARACTER_DATA		m_TargetLeaderSlot;
	/// <summary>
	/// Write, Read and Set index entries 0..5 directly, so the array must hold at least six
	/// entries; a null array is replaced with a new one first.
	/// </summary>
	public DB_CHARACTER_DATA[]		m_TargetArenaSlot = new DB_CHARACTER_DATA[6];
	/// <summary>
	/// Score, rank and grade are the last 12 bytes of the body, after the six arena slots.
	/// </summary>
	public int		m_TargetScore;
	public int		m_TargetRank;
	public int		m_TargetGrade;
	
	public JPPacketWorldArenaDetailAck () : base() {}
	/// <summary>
	/// Body: 180 bytes of scalars and strings, the leader slot, six arena slots, then score, rank
	/// and grade at 4 bytes each. With an n-byte DB_CHARACTER_DATA that is 192 + 7n bytes.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_TargetWorldCode, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_TargetAccountUID, iOffset );
		iOffset += 8;
		MUtil.Write ( Write, m_TargetUserLevel, iOffset );
		iOffset += 4;
		// MUtil.WriteString is given the 64-byte width; iOffset still moves by exactly 64, so the
		// next field always starts at the same place.
		MUtil.WriteString( Write, m_TargetNickName, iOffset, 64 );
		iOffset += 64;
		MUtil.WriteString( Write, m_TargetGuildName, iOffset, 100 );
		iOffset += 100;
		// The offset moves by the slot's Size(), not by anything its Write returns.
		m_TargetLeaderSlot.Write(Write, iOffset);
		iOffset += m_TargetLeaderSlot.Size();
		if ( m_TargetArenaSlot == null )
			m_TargetArenaSlot = new DB_CHARACTER_DATA[6];
		for( i_cnt = 0 ; i_cnt < 6 ; ++i_cnt )
		{
			m_TargetArenaSlot[i_cnt].Write(Write, iOffset);
			iOffset += m_TargetArenaSlot[i_cnt].Size();
		}
		MUtil.Write ( Write, m_TargetScore, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_TargetRank, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_TargetGrade, iOffset );
		iOffset += 4;


		return iOffset;
	}


	/// <summary>
	/// Strings are copied by reference, which is enough because .NET strings are immutable;
	/// character slots are copied through their own Set, and pIn's arena array must be non-null
	/// with six entries.
	/// </summary>
	public void Set( JPPacketWorldArenaDetailAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_TargetWorldCode				= pIn.m_TargetWorldCode;
		m_TargetAccountUID				= pIn.m_TargetAccountUID;
		m_TargetUserLevel				= pIn.m_TargetUserLevel;
		m_TargetNickName				= pIn.m_TargetNickName;
		m_TargetGuildName				= pIn.m_TargetGuildName;
		m_TargetLeaderSlot.Set(pIn.m_TargetLeaderSlot);
		if ( m_TargetArenaSlot == null )
			m_TargetArenaSlot = new DB_CHARACTER_DATA[6];
		for( i_cnt = 0 ; i_cnt < 6 ; ++i_cnt )
		{
			m_TargetArenaSlot[i_cnt].Set(pIn.m_TargetArenaSlot[i_cnt]);
		}
		m_TargetScore				= pIn.m_TargetScore;
		m_TargetRank				= pIn.m_TargetRank;
		m_TargetGrade				= pIn.m_TargetGrade;
	}


	/// <summary>
	/// Mirrors Write field by field, so a width changed there must be changed here and in Size as
	/// well.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_TargetWorldCode = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_TargetAccountUID = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;
		m_TargetUserLevel = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		// ReadString gets the 64-byte width, and the offset moves by 64 whatever the length of the
		// text.
		m_TargetNickName = MUtil.ReadString( Read, iOffset, 64 );
		iOffset += 64;
		m_TargetGuildName = MUtil.ReadString( Read, iOffset, 100 );
		iOffset += 100;
		m_TargetLeaderSlot.Read(Read, iOffset);
		iOffset += m_TargetLeaderSlot.Size();
		if ( m_TargetArenaSlot == null )
			m_TargetArenaSlot = new DB_CHARACTER_DATA[6];
		for( i_cnt = 0 ; i_cnt < 6 ; ++i_cnt )
		{
			m_TargetArenaSlot[i_cnt].Read(Read, iOffset);
			iOffset += m_TargetArenaSlot[i_cnt].Size();
		}
		m_TargetScore = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_TargetRank = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_TargetGrade = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;


		return iOffset;
	}


	/// <summary>
	/// Takes the character sizes from the live leader slot and from element 0 of the arena array
	/// times six, so all six elements must share element 0's size.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 8;
		iSum += 4;
		iSum += 64;
		iSum += 100;
		iSum += m_TargetLeaderSlot.Size();
		// A null array is replaced here too, so even Size can change the object.
		if ( m_TargetArenaSlot == null )
			m_TargetArenaSlot = new DB_CHARACTER_DATA[6];
		iSum += m_TargetArenaSlot[0].Size() * 6;
		iSum += 4;
		iSum += 4;
		iSum += 4;


		return iSum;
	}
};


//WorldArenaDetail_e

//WorldArenaScoreData_s
public class	JPPacketWorldArenaScoreDataAck : JPPacket
{
	/// <summary>
	/// Own score record, pushed by the server. Same fields as the battle end reply (16911).
	/// </summary>
	public const short g_Type = 25011;
	
	/// <summary>
	/// Body is 34 bytes with no padding: the byte m_SuccessiveLast sits at offset 12, so the 4-byte
	/// counts after it start at 13, and m_Ban is the last byte, at 33.
	/// </summary>
	public int		m_Score;
	public int		m_Rank;
	public int		m_Grade;
	/// <summary>
	/// One byte; Write and Read move the offset with ++ for it and for m_Ban.
	/// </summary>
	public byte		m_SuccessiveLast;
	public int		m_SuccessiveWin;
	public int		m_SuccessiveLose;
	public int		m_WeeklyTotal;
	public int		m_WeeklyWin;
	public int		m_WeeklyRate;
	public byte		m_Ban;
	
	public JPPacketWorldArenaScoreDataAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_Score, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_Rank, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_Grade, iOffset );
		iOffset += 4;
		Write[iOffset] = m_SuccessiveLast;
		iOffset++;
		MUtil.Write ( Write, m_SuccessiveWin, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_SuccessiveLose, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_WeeklyTotal, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_WeeklyWin, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_WeeklyRate, iOffset );
		iOffset += 4;
		Write[iOffset] = m_Ban;
		iOffset++;


		return iOffset;
	}


	/// <summary>
	/// Plain field copy of ten value-type fields.
	/// </summary>
	public void Set( JPPacketWorldArenaScoreDataAck pIn )
	{
		base.Set( pIn );
		m_Score				= pIn.m_Score;
		m_Rank				= pIn.m_Rank;
		m_Grade				= pIn.m_Grade;
		m_SuccessiveLast				= pIn.m_SuccessiveLast;
		m_SuccessiveWin				= pIn.m_SuccessiveWin;
		m_SuccessiveLose				= pIn.m_SuccessiveLose;
		m_WeeklyTotal				= pIn.m_WeeklyTotal;
		m_WeeklyWin				= pIn.m_WeeklyWin;
		m_WeeklyRate				= pIn.m_WeeklyRate;
		m_Ban				= pIn.m_Ban;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_Score = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_Rank = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_Grade = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_SuccessiveLast = Read[iOffset];
		iOffset++;
		m_SuccessiveWin = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_SuccessiveLose = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_WeeklyTotal = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_WeeklyWin = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_WeeklyRate = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_Ban = Read[iOffset];
		iOffset++;


		return iOffset;
	}


	/// <summary>
	/// The two single increments stand for the two byte fields; the other eight fields are 4 bytes
	/// each, 34 in all.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 4;
		iSum += 4;
		iSum ++;
		iSum += 4;
		iSum += 4;
		iSum += 4;
		iSum += 4;
		iSum += 4;
		iSum ++;


		return iSum;
	}
};


//WorldArenaScoreData_e

//WorldArenaRankerData_s
public class	JPPacketWorldArenaRankerDataAck : JPPacket
{
	/// <summary>
	/// Rows with an empty nickname are unused.
	/// </summary>
	public const short g_Type = 25021;
	
	/// <summary>
	/// 2-byte row count; it travels beside the rows but does not limit the loops, which always send
	/// five.
	/// </summary>
	public Int16		m_DataCount;
	/// <summary>
	/// Five rows; Write and Read put a new CWorldArenaPlayerData into any null slot first, so a
	/// null row goes out as a default one.
	/// </summary>
	public CWorldArenaPlayerData[]		m_Data = new CWorldArenaPlayerData[5];
	
	public JPPacketWorldArenaRankerDataAck () : base() {}
	/// <summary>
	/// Body: the 2-byte count, then five rows, each moving the offset by its own Size(); with an
	/// n-byte row that is 2 + 5n bytes.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new CWorldArenaPlayerData[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			if ( m_Data[i_cnt] == null )
				m_Data[i_cnt] = new CWorldArenaPlayerData();
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// A null row in pIn leaves this side's row unchanged, or a new default row if it was null;
	/// pIn.m_Data itself must be non-null with five entries.
	/// </summary>
	public void Set( JPPacketWorldArenaRankerDataAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new CWorldArenaPlayerData[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			if ( m_Data[i_cnt] == null )
				m_Data[i_cnt] = new CWorldArenaPlayerData();
			if ( pIn.m_Data[i_cnt] != null )
				m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	/// <summary>
	/// Rows are read into existing objects and only null slots get new ones; all five are read
	/// whatever m_DataCount says.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new CWorldArenaPlayerData[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			if ( m_Data[i_cnt] == null )
				m_Data[i_cnt] = new CWorldArenaPlayerData();
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		// Every element has the same fixed size, so a new one gives it.
		iSum += new CWorldArenaPlayerData().Size() * 5;


		return iSum;
	}
};


//WorldArenaRankerData_e

//WorldArenaBanData_s
public class	JPPacketWorldArenaBanDataAck : JPPacket
{
	public const short g_Type = 25031;
	
	/// <summary>
	/// 2-byte count; all thirty entries are sent regardless.
	/// </summary>
	public Int16		m_DataCount;
	public WORLD_ARENA_BAN_DATA[]		m_Data = new WORLD_ARENA_BAN_DATA[30];
	
	public JPPacketWorldArenaBanDataAck () : base() {}
	/// <summary>
	/// Body: 2-byte count, then thirty WORLD_ARENA_BAN_DATA entries, each advancing the offset by
	/// its own Size(); an n-byte entry gives 2 + 30n bytes.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new WORLD_ARENA_BAN_DATA[30];
		for( i_cnt = 0 ; i_cnt < 30 ; ++i_cnt )
		{
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// Copies each of the thirty entries through its own Set; pIn.m_Data must be non-null with
	/// thirty entries.
	/// </summary>
	public void Set( JPPacketWorldArenaBanDataAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new WORLD_ARENA_BAN_DATA[30];
		for( i_cnt = 0 ; i_cnt < 30 ; ++i_cnt )
		{
			m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	/// <summary>
	/// Reads all thirty entries into the existing array, replacing only a null array.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new WORLD_ARENA_BAN_DATA[30];
		for( i_cnt = 0 ; i_cnt < 30 ; ++i_cnt )
		{
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// Multiplies element 0's Size() by thirty and replaces a null array first, so Size can change
	/// the object; a 12-byte element gives 2 + 360 = 362 body bytes.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		if ( m_Data == null )
			m_Data = new WORLD_ARENA_BAN_DATA[30];
		iSum += m_Data[0].Size() * 30;


		return iSum;
	}
};


//WorldArenaBanData_e

//WorldArenaCoinData_s
public class	JPPacketWorldArenaCoinDataAck : JPPacket
{
	/// <summary>
	/// Coin count and the remaining time until the next coin, pushed by the server.
	/// </summary>
	public const short g_Type = 25041;
	
	/// <summary>
	/// 4-byte coin count, then the 8-byte recovery time, for a 12-byte body.
	/// </summary>
	public int		m_WorldArenaCoin;
	/// <summary>
	/// 64-bit value at body offset 4; Write moves by 8 and Read uses ToInt64.
	/// </summary>
	public long		m_WorldArenaCoinRecoveryTime;
	
	public JPPacketWorldArenaCoinDataAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_WorldArenaCoin, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_WorldArenaCoinRecoveryTime, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public void Set( JPPacketWorldArenaCoinDataAck pIn )
	{
		base.Set( pIn );
		m_WorldArenaCoin				= pIn.m_WorldArenaCoin;
		m_WorldArenaCoinRecoveryTime				= pIn.m_WorldArenaCoinRecoveryTime;
	}


	/// <summary>
	/// Reads the coin count, then the 8-byte time, in the order Write used.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_WorldArenaCoin = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_WorldArenaCoinRecoveryTime = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 8;


		return iSum;
	}
};


//WorldArenaCoinData_e

//WorldArenaEnter_s
public class	JPPacketWorldArenaEnterReq : JPPacket
{
	/// <summary>
	/// Id 25050; neither it nor its reply 25051 has a body, only the header.
	/// </summary>
	public const short g_Type = 25050;
	
	public JPPacketWorldArenaEnterReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketWorldArenaEnterReq pIn )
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


//WorldArenaEnter_e

//WorldArenaEnter_s
public class	JPPacketWorldArenaEnterAck : JPPacket
{
	public const short g_Type = 25051;
	
	public JPPacketWorldArenaEnterAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketWorldArenaEnterAck pIn )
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


//WorldArenaEnter_e

//WorldArenaSlot_s
public class	JPPacketWorldArenaSlotReq : JPPacket
{
	public const short g_Type = 25060;
	
	/// <summary>
	/// Six 4-byte character ids, 24 body bytes; a null array goes out as six zeros.
	/// </summary>
	public int[]		m_CharacterTID = new int[6];
	
	public JPPacketWorldArenaSlotReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		if ( m_CharacterTID == null )
			m_CharacterTID = new int[6];
		// Id k lands at body offset 4 * k; an array shorter than six throws, and entries past the
		// sixth are not sent.
		for( i_cnt = 0 ; i_cnt < 6 ; ++i_cnt )
		{
			MUtil.Write ( Write, m_CharacterTID[i_cnt], iOffset );
			iOffset += 4;
		}


		return iOffset;
	}


	/// <summary>
	/// Copies the values into this object's array; pIn.m_CharacterTID must hold at least six
	/// entries.
	/// </summary>
	public void Set( JPPacketWorldArenaSlotReq pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		if ( m_CharacterTID == null )
			m_CharacterTID = new int[6];
		for( i_cnt = 0 ; i_cnt < 6 ; ++i_cnt )
		{
			m_CharacterTID[i_cnt] = pIn.m_CharacterTID[i_cnt];
		}
	}


	/// <summary>
	/// Reads six ids into the existing array, replacing only a null one.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		if ( m_CharacterTID == null )
			m_CharacterTID = new int[6];
		for( i_cnt = 0 ; i_cnt < 6 ; ++i_cnt )
		{
			m_CharacterTID[i_cnt] = BitConverter.ToInt32( Read, iOffset );
			iOffset += 4;
		}


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4 * 6;


		return iSum;
	}
};


//WorldArenaSlot_e

//WorldArenaSlot_s
public class	JPPacketWorldArenaSlotAck : JPPacket
{
	/// <summary>
	/// Id 25061; no body.
	/// </summary>
	public const short g_Type = 25061;
	
	public JPPacketWorldArenaSlotAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketWorldArenaSlotAck pIn )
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


//WorldArenaSlot_e

//WorldArenaMyRank_s
public class	JPPacketWorldArenaMyRankReq : JPPacket
{
	/// <summary>
	/// Id 25070; no body, only the header.
	/// </summary>
	public const short g_Type = 25070;
	
	public JPPacketWorldArenaMyRankReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketWorldArenaMyRankReq pIn )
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


//WorldArenaMyRank_e

//WorldArenaMyRank_s
public class	JPPacketWorldArenaMyRankAck : JPPacket
{
	/// <summary>
	/// Id 25071; same layout and null handling as JPPacketWorldArenaRankerDataAck: a 2-byte count
	/// and five rows that always all travel.
	/// </summary>
	public const short g_Type = 25071;
	
	public Int16		m_DataCount;
	public CWorldArenaPlayerData[]		m_Data = new CWorldArenaPlayerData[5];
	
	public JPPacketWorldArenaMyRankAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new CWorldArenaPlayerData[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			if ( m_Data[i_cnt] == null )
				m_Data[i_cnt] = new CWorldArenaPlayerData();
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// As in the ranker reply's Set, a null row in pIn leaves this side's row unchanged.
	/// </summary>
	public void Set( JPPacketWorldArenaMyRankAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new CWorldArenaPlayerData[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			if ( m_Data[i_cnt] == null )
				m_Data[i_cnt] = new CWorldArenaPlayerData();
			if ( pIn.m_Data[i_cnt] != null )
				m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	/// <summary>
	/// Same in-place read as the ranker reply: null slots get new rows, and all five are read.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new CWorldArenaPlayerData[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			if ( m_Data[i_cnt] == null )
				m_Data[i_cnt] = new CWorldArenaPlayerData();
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		// Every element has the same fixed size, so a new one gives it.
		iSum += new CWorldArenaPlayerData().Size() * 5;


		return iSum;
	}
};


//WorldArenaMyRank_e

//WorldArenaTopRank_s
public class	JPPacketWorldArenaTopRankReq : JPPacket
{
	/// <summary>
	/// Id 25080; no body.
	/// </summary>
	public const short g_Type = 25080;
	
	public JPPacketWorldArenaTopRankReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketWorldArenaTopRankReq pIn )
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


//WorldArenaTopRank_e

//WorldArenaTopRank_s
public class	JPPacketWorldArenaTopRankAck : JPPacket
{
	/// <summary>
	/// Id 25081; the same count-plus-five-rows layout as the ranker and my-rank replies.
	/// </summary>
	public const short g_Type = 25081;
	
	public Int16		m_DataCount;
	public CWorldArenaPlayerData[]		m_Data = new CWorldArenaPlayerData[5];
	
	public JPPacketWorldArenaTopRankAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new CWorldArenaPlayerData[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			if ( m_Data[i_cnt] == null )
				m_Data[i_cnt] = new CWorldArenaPlayerData();
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public void Set( JPPacketWorldArenaTopRankAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new CWorldArenaPlayerData[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			if ( m_Data[i_cnt] == null )
				m_Data[i_cnt] = new CWorldArenaPlayerData();
			if ( pIn.m_Data[i_cnt] != null )
				m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	/// <summary>
	/// Reads all five rows in place, creating only the null ones, whatever m_DataCount holds.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new CWorldArenaPlayerData[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			if ( m_Data[i_cnt] == null )
				m_Data[i_cnt] = new CWorldArenaPlayerData();
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		// Every element has the same fixed size, so a new one gives it.
		iSum += new CWorldArenaPlayerData().Size() * 5;


		return iSum;
	}
};


//WorldArenaTopRank_e

//WorldArenaGrade_s
public class	JPPacketWorldArenaGradeReq : JPPacket
{
	/// <summary>
	/// Id 25090; no body.
	/// </summary>
	public const short g_Type = 25090;
	
	public JPPacketWorldArenaGradeReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketWorldArenaGradeReq pIn )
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


//WorldArenaGrade_e

//WorldArenaGrade_s
public class	JPPacketWorldArenaGradeAck : JPPacket
{
	public const short g_Type = 25091;
	
	/// <summary>
	/// 2-byte count; all twenty grade entries travel regardless of it.
	/// </summary>
	public Int16		m_DataCount;
	public WORLD_ARENA_GRADE_DATA[]		m_Data = new WORLD_ARENA_GRADE_DATA[20];
	
	public JPPacketWorldArenaGradeAck () : base() {}
	/// <summary>
	/// Body: 2-byte count, then twenty WORLD_ARENA_GRADE_DATA entries, each advancing the offset by
	/// its own Size().
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new WORLD_ARENA_GRADE_DATA[20];
		for( i_cnt = 0 ; i_cnt < 20 ; ++i_cnt )
		{
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// Copies each entry through its own Set; pIn.m_Data must be non-null with twenty entries.
	/// </summary>
	public void Set( JPPacketWorldArenaGradeAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new WORLD_ARENA_GRADE_DATA[20];
		for( i_cnt = 0 ; i_cnt < 20 ; ++i_cnt )
		{
			m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	/// <summary>
	/// Reads all twenty entries into the existing array whatever the count says; a null array is
	/// replaced first.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new WORLD_ARENA_GRADE_DATA[20];
		for( i_cnt = 0 ; i_cnt < 20 ; ++i_cnt )
		{
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// Multiplies element 0's Size() by twenty and replaces a null array first, so all entries must
	/// share element 0's size.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		if ( m_Data == null )
			m_Data = new WORLD_ARENA_GRADE_DATA[20];
		iSum += m_Data[0].Size() * 20;


		return iSum;
	}
};


//WorldArenaGrade_e

//WorldArenaRecharge_s
public class	JPPacketWorldArenaRechargeReq : JPPacket
{
	/// <summary>
	/// Id 25100; neither it nor its reply 25101 has a body.
	/// </summary>
	public const short g_Type = 25100;
	
	public JPPacketWorldArenaRechargeReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketWorldArenaRechargeReq pIn )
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


//WorldArenaRecharge_e

//WorldArenaRecharge_s
public class	JPPacketWorldArenaRechargeAck : JPPacket
{
	public const short g_Type = 25101;
	
	public JPPacketWorldArenaRechargeAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketWorldArenaRechargeAck pIn )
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


//WorldArenaRecharge_e

//WorldArenaBan_s
public class	JPPacketWorldArenaBanReq : JPPacket
{
	/// <summary>
	/// The sender replaces m_CharacterTID with an array of its own length; Write sends three slots and
	/// fills the ones the array does not have with 0.
	/// </summary>
	public const short g_Type = 25110;
	
	/// <summary>
	/// Its length varies with the sender, but Write, Read and Size always count exactly three
	/// 4-byte ids, a 12-byte body.
	/// </summary>
	public int[]		m_CharacterTID = new int[3];
	
	public JPPacketWorldArenaBanReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		if ( m_CharacterTID == null )
			m_CharacterTID = new int[3];
		for( i_cnt = 0 ; i_cnt < 3 ; ++i_cnt )
		{
			// For an array {7} this sends 7, 0, 0; for a four-entry array the fourth entry is
			// dropped.
			MUtil.Write ( Write, (( i_cnt < m_CharacterTID.Length ) ? m_CharacterTID[i_cnt] : 0), iOffset );
			iOffset += 4;
		}


		return iOffset;
	}


	/// <summary>
	/// Replaces this side's array when it is null or shorter than three, then copies three values,
	/// padding with 0 where pIn's array is shorter; pIn.m_CharacterTID must be non-null, and an
	/// existing longer array keeps its entries past three as they were.
	/// </summary>
	public void Set( JPPacketWorldArenaBanReq pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		if ( m_CharacterTID == null || m_CharacterTID.Length < 3 )
			m_CharacterTID = new int[3];
		for( i_cnt = 0 ; i_cnt < 3 ; ++i_cnt )
		{
			m_CharacterTID[i_cnt] = ( i_cnt < pIn.m_CharacterTID.Length ) ? pIn.m_CharacterTID[i_cnt] : 0;
		}
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		// Reads exactly three ids; a null or short array is swapped for a new three-entry one,
		// while a longer one keeps its extra entries untouched.
		if ( m_CharacterTID == null || m_CharacterTID.Length < 3 )
			m_CharacterTID = new int[3];
		for( i_cnt = 0 ; i_cnt < 3 ; ++i_cnt )
		{
			m_CharacterTID[i_cnt] = BitConverter.ToInt32( Read, iOffset );
			iOffset += 4;
		}


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4 * 3;


		return iSum;
	}
};


//WorldArenaBan_e

//WorldArenaBan_s
public class	JPPacketWorldArenaBanAck : JPPacket
{
	/// <summary>
	/// Id 25111; no body.
	/// </summary>
	public const short g_Type = 25111;
	
	public JPPacketWorldArenaBanAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketWorldArenaBanAck pIn )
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


//WorldArenaBan_e

//WorldArenaBattleStart_s
public class	JPPacketWorldArenaBattleStartReq : JPPacket
{
	/// <summary>
	/// Id 25120; no body, only the header; the reply is 25121.
	/// </summary>
	public const short g_Type = 25120;
	
	public JPPacketWorldArenaBattleStartReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketWorldArenaBattleStartReq pIn )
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


//WorldArenaBattleStart_e

//WorldArenaBattleStart_s
public class	JPPacketWorldArenaBattleStartAck : JPPacket
{
	/// <summary>
	/// The opponent chosen by the server, in the layout of the detail reply.
	/// </summary>
	public const short g_Type = 25121;
	
	/// <summary>
	/// Same fields and order as JPPacketWorldArenaDetailAck, so the leader slot again starts at
	/// body offset 180.
	/// </summary>
	public int		m_TargetWorldCode;
	public long		m_TargetAccountUID;
	public int		m_TargetUserLevel;
	public String	m_TargetNickName;
	public String	m_TargetGuildName;
	public DB_CHARACTER_DATA		m_TargetLeaderSlot;
	public DB_CHARACTER_DATA[]		m_TargetArenaSlot = new DB_CHARACTER_DATA[6];
	public int		m_TargetScore;
	public int		m_TargetRank;
	public int		m_TargetGrade;
	
	public JPPacketWorldArenaBattleStartAck () : base() {}
	/// <summary>
	/// Body is 192 + 7n bytes for an n-byte DB_CHARACTER_DATA, the same as the detail reply.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_TargetWorldCode, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_TargetAccountUID, iOffset );
		iOffset += 8;
		MUtil.Write ( Write, m_TargetUserLevel, iOffset );
		iOffset += 4;
		MUtil.WriteString( Write, m_TargetNickName, iOffset, 64 );
		iOffset += 64;
		MUtil.WriteString( Write, m_TargetGuildName, iOffset, 100 );
		iOffset += 100;
		m_TargetLeaderSlot.Write(Write, iOffset);
		iOffset += m_TargetLeaderSlot.Size();
		if ( m_TargetArenaSlot == null )
			m_TargetArenaSlot = new DB_CHARACTER_DATA[6];
		for( i_cnt = 0 ; i_cnt < 6 ; ++i_cnt )
		{
			m_TargetArenaSlot[i_cnt].Write(Write, iOffset);
			iOffset += m_TargetArenaSlot[i_cnt].Size();
		}
		MUtil.Write ( Write, m_TargetScore, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_TargetRank, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_TargetGrade, iOffset );
		iOffset += 4;


		return iOffset;
	}


	/// <summary>
	/// Strings are copied by reference and slots through their own Set; pIn's arena array needs six
	/// entries.
	/// </summary>
	public void Set( JPPacketWorldArenaBattleStartAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_TargetWorldCode				= pIn.m_TargetWorldCode;
		m_TargetAccountUID				= pIn.m_TargetAccountUID;
		m_TargetUserLevel				= pIn.m_TargetUserLevel;
		m_TargetNickName				= pIn.m_TargetNickName;
		m_TargetGuildName				= pIn.m_TargetGuildName;
		m_TargetLeaderSlot.Set(pIn.m_TargetLeaderSlot);
		if ( m_TargetArenaSlot == null )
			m_TargetArenaSlot = new DB_CHARACTER_DATA[6];
		for( i_cnt = 0 ; i_cnt < 6 ; ++i_cnt )
		{
			m_TargetArenaSlot[i_cnt].Set(pIn.m_TargetArenaSlot[i_cnt]);
		}
		m_TargetScore				= pIn.m_TargetScore;
		m_TargetRank				= pIn.m_TargetRank;
		m_TargetGrade				= pIn.m_TargetGrade;
	}


	/// <summary>
	/// Reads the detail layout; the strings take their full 64- and 100-byte slots.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_TargetWorldCode = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_TargetAccountUID = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;
		m_TargetUserLevel = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_TargetNickName = MUtil.ReadString( Read, iOffset, 64 );
		iOffset += 64;
		m_TargetGuildName = MUtil.ReadString( Read, iOffset, 100 );
		iOffset += 100;
		m_TargetLeaderSlot.Read(Read, iOffset);
		iOffset += m_TargetLeaderSlot.Size();
		if ( m_TargetArenaSlot == null )
			m_TargetArenaSlot = new DB_CHARACTER_DATA[6];
		for( i_cnt = 0 ; i_cnt < 6 ; ++i_cnt )
		{
			m_TargetArenaSlot[i_cnt].Read(Read, iOffset);
			iOffset += m_TargetArenaSlot[i_cnt].Size();
		}
		m_TargetScore = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_TargetRank = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_TargetGrade = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;


		return iOffset;
	}


	/// <summary>
	/// As in the detail reply, sizes the six arena slots from element 0 and replaces a null array
	/// first.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 8;
		iSum += 4;
		iSum += 64;
		iSum += 100;
		iSum += m_TargetLeaderSlot.Size();
		if ( m_TargetArenaSlot == null )
			m_TargetArenaSlot = new DB_CHARACTER_DATA[6];
		iSum += m_TargetArenaSlot[0].Size() * 6;
		iSum += 4;
		iSum += 4;
		iSum += 4;


		return iSum;
	}
};


//WorldArenaBattleStart_e
