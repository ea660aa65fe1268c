/*
 * Encodes and decodes the achievement packets: a list reply, and a reward request with its reply.
 * Each class writes the shared header through the base class and then its fixed-width body, and
 * returns the offset just past the last byte rather than a byte count. A list body is a 16-bit
 * count followed by every slot of a fixed-size array, whatever the count says, so a packet's
 * length never depends on its contents and Size can be worked out from a single element.
 */
using System;

//AchievementData_s
public class	JPPacketAchievementDataAck : JPPacket
{
	public const short g_Type = 26201;
	
	/// <summary>
	/// Count of meaningful entries; Write and Read still move all 200 slots of m_Data, so entries
	/// past this count travel as whatever they hold.
	/// </summary>
	public Int16		m_DataCount;
	public ACHIEVEMENT_DATA[]		m_Data = new ACHIEVEMENT_DATA[200];
	
	public JPPacketAchievementDataAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new ACHIEVEMENT_DATA[200];
		// The 200 here must match the 200 in Read and Size, or writer and reader disagree on where
		// the body ends.
		for( i_cnt = 0 ; i_cnt < 200 ; ++i_cnt )
		{
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		// This is the end position: written at offset 0 it equals Size(), that is 8 + 2 + 200
		// times the element size.
		return iOffset;
	}


	public void Set( JPPacketAchievementDataAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new ACHIEVEMENT_DATA[200];
		for( i_cnt = 0 ; i_cnt < 200 ; ++i_cnt )
		{
			// Copies into this packet's own elements one by one, so the two packets do not share
			// the array.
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
			m_Data = new ACHIEVEMENT_DATA[200];
		for( i_cnt = 0 ; i_cnt < 200 ; ++i_cnt )
		{
			// Fills the existing elements in place, so anyone holding this packet's array sees the
			// new values.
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
			m_Data = new ACHIEVEMENT_DATA[200];
		// Element 0 stands for all 200 elements, which holds only while every element has the same
		// size. Because of the allocation above, Size can create m_Data as a side effect.
		iSum += m_Data[0].Size() * 200;


		return iSum;
	}
};


//AchievementData_e

//AchievementReceive_s
public class	JPPacketAchievementReceiveReq : JPPacket
{
	public const short g_Type = 26210;
	
	/// <summary>
	/// Three 4-byte ints follow the header, making a 20-byte packet; written at offset 0, Write
	/// returns 20.
	/// </summary>
	public int		m_AchievementTID;
	public int		m_AchievementMainType;
	public int		m_AchievementSubType;
	
	public JPPacketAchievementReceiveReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_AchievementTID, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_AchievementMainType, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_AchievementSubType, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketAchievementReceiveReq pIn )
	{
		base.Set( pIn );
		m_AchievementTID				= pIn.m_AchievementTID;
		m_AchievementMainType				= pIn.m_AchievementMainType;
		m_AchievementSubType				= pIn.m_AchievementSubType;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_AchievementTID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_AchievementMainType = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_AchievementSubType = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 4;
		iSum += 4;


		return iSum;
	}
};


//AchievementReceive_e

//AchievementReceive_s
public class	JPPacketAchievementReceiveAck : JPPacket
{
	public const short g_Type = 26211;
	
	public Int16		m_DataCount;
	/// <summary>
	/// Ten slots, each sent in full no matter what m_DataCount says.
	/// </summary>
	public ITEM_BASE_DATA[]		m_Data = new ITEM_BASE_DATA[10];
	
	public JPPacketAchievementReceiveAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[10];
		for( i_cnt = 0 ; i_cnt < 10 ; ++i_cnt )
		{
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public void Set( JPPacketAchievementReceiveAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[10];
		for( i_cnt = 0 ; i_cnt < 10 ; ++i_cnt )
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
			m_Data = new ITEM_BASE_DATA[10];
		for( i_cnt = 0 ; i_cnt < 10 ; ++i_cnt )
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
			m_Data = new ITEM_BASE_DATA[10];
		// Header 8 plus count 2 plus 10 elements, each taken to be the size of element 0.
		iSum += m_Data[0].Size() * 10;


		return iSum;
	}
};


//AchievementReceive_e
