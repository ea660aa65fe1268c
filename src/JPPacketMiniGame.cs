/*
 * Defines the mini-game packets: a server push of the board state with its reset timer, two
 * header-only requests for entering and throwing, and the throw reply carrying a fixed block of 10
 * action records. Each method runs the JPPacket step first and then the packet's own fields in one
 * order shared by Write, Read and Size, so a field change has to be made in all three.
 */
using System;

//MiniGameData_s
public class	JPPacketMiniGameDataAck : JPPacket
{
	/// <summary>
	/// m_ResetTime is the time left until the board resets.
	/// </summary>
	public const short g_Type = 26301;
	
	public MINIGAME_DATA		m_Data;
	public long		m_ResetTime;
	
	public JPPacketMiniGameDataAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		// The nested structure is written in place and its own Size decides how far the offset
		// moves, so the reset time starts right after however many bytes MINIGAME_DATA takes.
		m_Data.Write(Write, iOffset);
		iOffset += m_Data.Size();
		MUtil.Write ( Write, m_ResetTime, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public void Set( JPPacketMiniGameDataAck pIn )
	{
		base.Set( pIn );
		m_Data.Set(pIn.m_Data);
		m_ResetTime				= pIn.m_ResetTime;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		// The 8-byte reset time is found only by skipping m_Data.Size() bytes, so m_Data must be
		// read first.
		m_Data.Read(Read, iOffset);
		iOffset += m_Data.Size();
		m_ResetTime = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += m_Data.Size();
		iSum += 8;


		return iSum;
	}
};


//MiniGameData_e

//MiniGameEnter_s
public class	JPPacketMiniGameEnterReq : JPPacket
{
	/// <summary>
	/// No ack class: the caller only waits for the reply with its callback id (26311).
	/// </summary>
	public const short g_Type = 26310;
	
	/// <summary>
	/// Header-only: Write and Read move the offset only by what the base handles, and Size equals
	/// the base size.
	/// </summary>
	public JPPacketMiniGameEnterReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketMiniGameEnterReq pIn )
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


//MiniGameEnter_e

//MiniGameThrow_s
public class	JPPacketMiniGameThrowReq : JPPacket
{
	public const short g_Type = 26320;
	
	/// <summary>
	/// Same header-only shape as the enter request; the packet type code alone carries the request.
	/// </summary>
	public JPPacketMiniGameThrowReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketMiniGameThrowReq pIn )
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


//MiniGameThrow_e

//MiniGameThrow_s
public class	JPPacketMiniGameThrowAck : JPPacket
{
	public const short g_Type = 26321;
	
	/// <summary>
	/// Count of filled entries in m_ActionData, sent as 4 bytes, unlike the 2-byte counts in the
	/// mail packets.
	/// </summary>
	public int		m_ActionDataCount;
	public MINIGAME_ACTION_DATA[]		m_ActionData = new MINIGAME_ACTION_DATA[10];
	
	public JPPacketMiniGameThrowAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_ActionDataCount, iOffset );
		iOffset += 4;
		if ( m_ActionData == null )
			m_ActionData = new MINIGAME_ACTION_DATA[10];
		// Always 10 records on the wire regardless of m_ActionDataCount.
		for( i_cnt = 0 ; i_cnt < 10 ; ++i_cnt )
		{
			m_ActionData[i_cnt].Write(Write, iOffset);
			iOffset += m_ActionData[i_cnt].Size();
		}


		return iOffset;
	}


	public void Set( JPPacketMiniGameThrowAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_ActionDataCount				= pIn.m_ActionDataCount;
		if ( m_ActionData == null )
			m_ActionData = new MINIGAME_ACTION_DATA[10];
		for( i_cnt = 0 ; i_cnt < 10 ; ++i_cnt )
		{
			// pIn.m_ActionData must have at least 10 entries, or this throws
			// IndexOutOfRangeException.
			m_ActionData[i_cnt].Set(pIn.m_ActionData[i_cnt]);
		}
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_ActionDataCount = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		if ( m_ActionData == null )
			m_ActionData = new MINIGAME_ACTION_DATA[10];
		for( i_cnt = 0 ; i_cnt < 10 ; ++i_cnt )
		{
			m_ActionData[i_cnt].Read(Read, iOffset);
			iOffset += m_ActionData[i_cnt].Size();
		}


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		if ( m_ActionData == null )
			m_ActionData = new MINIGAME_ACTION_DATA[10];
		// Assumes fixed-size records: the payload is 4 + 10 times the size of slot 0.
		iSum += m_ActionData[0].Size() * 10;


		return iSum;
	}
};


//MiniGameThrow_e
