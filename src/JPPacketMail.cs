/*
 * Defines the mailbox packets: a server-pushed mail list, and a receive request with its reply.
 * Each method calls JPPacket first, then handles its own fields in one fixed order, so Write, Read
 * and Size must stay in step field for field. Arrays go on the wire at their full length (20
 * mails, 50 items) whatever the count field says, so a packet's byte size never depends on how
 * many slots hold data.
 */
using System;

//MailBoxList_s
public class	JPPacketMailBoxListAck : JPPacket
{
	/// <summary>
	/// Mails pushed by the server; m_RemoveTime of each mail is the time left before it is removed.
	/// </summary>
	public const short g_Type = 26101;
	
	/// <summary>
	/// Number of meaningful entries in m_Data, sent as 2 bytes; the loops below do not use it and
	/// always handle all 20 slots.
	/// </summary>
	public Int16		m_DataCount;
	public MAIL_BOX_DATA[]		m_Data = new MAIL_BOX_DATA[20];
	
	public JPPacketMailBoxListAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new MAIL_BOX_DATA[20];
		// Every one of the 20 slots is written even when m_DataCount is smaller, so only the count
		// tells how many are filled.
		for( i_cnt = 0 ; i_cnt < 20 ; ++i_cnt )
		{
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public void Set( JPPacketMailBoxListAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new MAIL_BOX_DATA[20];
		for( i_cnt = 0 ; i_cnt < 20 ; ++i_cnt )
		{
			// pIn.m_Data must hold at least 20 entries, or this loop throws
			// IndexOutOfRangeException.
			m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		// BitConverter decodes in the host's byte order, and the buffer must hold the whole packet
		// from iOffset or the conversion throws.
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new MAIL_BOX_DATA[20];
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
			m_Data = new MAIL_BOX_DATA[20];
		// Assumes every MAIL_BOX_DATA serializes to the same size as slot 0; if an entry took 40
		// bytes, the total would be the base size + 2 + 800.
		iSum += m_Data[0].Size() * 20;


		return iSum;
	}
};


//MailBoxList_e

//MailBoxReceive_s
public class	JPPacketMailBoxReceiveReq : JPPacket
{
	/// <summary>
	/// m_MailBoxUID 0 receives every mail.
	/// </summary>
	public const short g_Type = 26110;
	
	public long		m_MailBoxUID;
	
	public JPPacketMailBoxReceiveReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		// The UID is the whole payload, 8 bytes straight after the header, which is why Size adds
		// exactly 8.
		MUtil.Write ( Write, m_MailBoxUID, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public void Set( JPPacketMailBoxReceiveReq pIn )
	{
		base.Set( pIn );
		m_MailBoxUID				= pIn.m_MailBoxUID;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_MailBoxUID = BitConverter.ToInt64( Read, iOffset );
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


//MailBoxReceive_e

//MailBoxReceive_s
public class	JPPacketMailBoxReceiveAck : JPPacket
{
	public const short g_Type = 26111;
	
	public long		m_MailBoxUID;
	public int		m_MoneyLog;
	public Int16		m_DataCount;
	/// <summary>
	/// Always 50 item slots on the wire; m_DataCount says how many are real.
	/// </summary>
	public ITEM_BASE_DATA[]		m_Data = new ITEM_BASE_DATA[50];
	
	public JPPacketMailBoxReceiveAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		// Layout after the header: UID (8), money log (4), count (2), then 50 items, so 14 bytes
		// come before the first item; Read and Size follow this order.
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_MailBoxUID, iOffset );
		iOffset += 8;
		MUtil.Write ( Write, m_MoneyLog, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[50];
		for( i_cnt = 0 ; i_cnt < 50 ; ++i_cnt )
		{
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public void Set( JPPacketMailBoxReceiveAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_MailBoxUID				= pIn.m_MailBoxUID;
		m_MoneyLog				= pIn.m_MoneyLog;
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[50];
		for( i_cnt = 0 ; i_cnt < 50 ; ++i_cnt )
		{
			m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_MailBoxUID = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;
		m_MoneyLog = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[50];
		for( i_cnt = 0 ; i_cnt < 50 ; ++i_cnt )
		{
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 8;
		iSum += 4;
		iSum += 2;
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[50];
		// Same fixed-size assumption as the list packet: 50 times the size of slot 0, plus the 14
		// bytes of scalar fields.
		iSum += m_Data[0].Size() * 50;


		return iSum;
	}
};


//MailBoxReceive_e
