/*
 * Rank record request and acknowledgement packets extending JPPacket. Write and Read handle the
 * base part first, then their own fields in declaration order, and return the offset past the last
 * byte. Size totals the widths. The request carries a rank type and a page. The ack carries both
 * again, plus m_DataCount and a fixed block of twenty RANKRECORD entries.
 */
using System;

//RankRecord_s
public class	JPPacketRankRecordReq : JPPacket
{
	public const short g_Type = 26400;
	
	public int		m_RankType;
	public int		m_Page;
	
	public JPPacketRankRecordReq () : base() {}
	/// <summary>
	/// Own fields are two 4-byte ints, so 8 bytes follow the base part, matching Size.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_RankType, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_Page, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketRankRecordReq pIn )
	{
		base.Set( pIn );
		m_RankType				= pIn.m_RankType;
		m_Page				= pIn.m_Page;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_RankType = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_Page = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 4;


		return iSum;
	}
};


//RankRecord_e

//RankRecord_s
public class	JPPacketRankRecordAck : JPPacket
{
	public const short g_Type = 26401;
	
	public int		m_RankType;
	public int		m_Page;
	/// <summary>
	/// Written and read like any other int. None of the loops consult it; they always process all
	/// twenty records.
	/// </summary>
	public int		m_DataCount;
	public RANKRECORD[]		m_RankRecord = new RANKRECORD[20];
	
	public JPPacketRankRecordAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_RankType, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_Page, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 4;
		if ( m_RankRecord == null )
			m_RankRecord = new RANKRECORD[20];
		for( i_cnt = 0 ; i_cnt < 20 ; ++i_cnt )
		{
			// Each record writes itself, and the offset then advances by that record's own Size.
			m_RankRecord[i_cnt].Write(Write, iOffset);
			iOffset += m_RankRecord[i_cnt].Size();
		}


		return iOffset;
	}


	public void Set( JPPacketRankRecordAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_RankType				= pIn.m_RankType;
		m_Page				= pIn.m_Page;
		m_DataCount				= pIn.m_DataCount;
		if ( m_RankRecord == null )
			m_RankRecord = new RANKRECORD[20];
		for( i_cnt = 0 ; i_cnt < 20 ; ++i_cnt )
		{
			// pIn.m_RankRecord must hold at least twenty entries.
			m_RankRecord[i_cnt].Set(pIn.m_RankRecord[i_cnt]);
		}
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_RankType = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_Page = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_DataCount = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		if ( m_RankRecord == null )
			m_RankRecord = new RANKRECORD[20];
		for( i_cnt = 0 ; i_cnt < 20 ; ++i_cnt )
		{
			m_RankRecord[i_cnt].Read(Read, iOffset);
			iOffset += m_RankRecord[i_cnt].Size();
		}


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 4;
		iSum += 4;
		if ( m_RankRecord == null )
			m_RankRecord = new RANKRECORD[20];
		// Assumes every RANKRECORD has the size of entry 0. The null check above means calling
		// Size can allocate m_RankRecord.
		iSum += m_RankRecord[0].Size() * 20;


		return iSum;
	}
};


//RankRecord_e
