/*
 * Shop and random box packets, each extending JPPacket and appending fixed fields after the base
 * part. Write and Read advance iOffset by each field's width and return the offset past the last
 * byte. A byte takes 1, Int16 2, int 4 and long 8, and each array entry advances by its own Size
 * at the array's full fixed length. Size totals the same widths, and Set copies from another
 * instance of the same class. Single-byte fields go straight into the buffer by index rather than
 * through MUtil.Write.
 */
using System;

//ShopData_s
public class	JPPacketShopDataAck : JPPacket
{
	/// <summary>
	/// The five shop lists, pushed by the server. m_RefreshTime of each list is the time left.
	/// </summary>
	public const short g_Type = 25601;
	
	/// <summary>
	/// Five fixed entries. Write, Read and Set always handle all five.
	/// </summary>
	public DB_SHOP_LIST_DATA[]		m_Data = new DB_SHOP_LIST_DATA[5];
	
	public JPPacketShopDataAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		if ( m_Data == null )
			m_Data = new DB_SHOP_LIST_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			// Each entry writes itself, and the offset then advances by that entry's Size, so the
			// entries sit back to back.
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public void Set( JPPacketShopDataAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		if ( m_Data == null )
			m_Data = new DB_SHOP_LIST_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			// Copies into this packet's own entries; pIn.m_Data must hold at least five.
			m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		if ( m_Data == null )
			m_Data = new DB_SHOP_LIST_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			// The value returned by the entry's Read is not used, so the entry's Size must equal
			// the bytes it reads.
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		if ( m_Data == null )
			m_Data = new DB_SHOP_LIST_DATA[5];
		// Takes entry 0's size times five, so every DB_SHOP_LIST_DATA must share one size. The
		// null check above means Size can allocate m_Data.
		iSum += m_Data[0].Size() * 5;


		return iSum;
	}
};


//ShopData_e

//ShopEnter_s
public class	JPPacketShopEnterReq : JPPacket
{
	public const short g_Type = 25610;
	
	/// <summary>
	/// One byte on the wire, so the request is the base part plus 1 byte.
	/// </summary>
	public byte		m_ShopType;
	
	public JPPacketShopEnterReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		// Stored by direct index, which throws IndexOutOfRangeException if iOffset is past the end
		// of the buffer.
		Write[iOffset] = m_ShopType;
		iOffset++;


		return iOffset;
	}


	public void Set( JPPacketShopEnterReq pIn )
	{
		base.Set( pIn );
		m_ShopType				= pIn.m_ShopType;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_ShopType = Read[iOffset];
		iOffset++;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum ++;


		return iSum;
	}
};


//ShopEnter_e

//ShopEnter_s
public class	JPPacketShopEnterAck : JPPacket
{
	/// <summary>
	/// No fields of its own; every method only delegates to JPPacket.
	/// </summary>
	public const short g_Type = 25611;
	
	public JPPacketShopEnterAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketShopEnterAck pIn )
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


//ShopEnter_e

//ShopBuy_s
public class	JPPacketShopBuyReq : JPPacket
{
	public const short g_Type = 25620;
	
	public byte		m_ShopType;
	/// <summary>
	/// Comes right after the 1-byte m_ShopType, so it starts one byte past the base part. Own
	/// fields total 1 + 4 = 5 bytes.
	/// </summary>
	public int		m_ShopIndex;
	
	public JPPacketShopBuyReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		Write[iOffset] = m_ShopType;
		iOffset++;
		MUtil.Write ( Write, m_ShopIndex, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketShopBuyReq pIn )
	{
		base.Set( pIn );
		m_ShopType				= pIn.m_ShopType;
		m_ShopIndex				= pIn.m_ShopIndex;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_ShopType = Read[iOffset];
		iOffset++;
		m_ShopIndex = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum ++;
		iSum += 4;


		return iSum;
	}
};


//ShopBuy_e

//ShopBuy_s
public class	JPPacketShopBuyAck : JPPacket
{
	public const short g_Type = 25621;
	
	/// <summary>
	/// A 2-byte count written ahead of the items. None of the loops consult it; they always handle
	/// all ten entries.
	/// </summary>
	public Int16		m_DataCount;
	/// <summary>
	/// Ten fixed entries, sent in full whatever m_DataCount says.
	/// </summary>
	public ITEM_BASE_DATA[]		m_Data = new ITEM_BASE_DATA[10];
	
	public JPPacketShopBuyAck () : base() {}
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


	public void Set( JPPacketShopBuyAck pIn )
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
		// ToInt16 consumes exactly 2 bytes, matching the 2 that Write advanced.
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
		// The result is 2 + 10 × the entry size. With a 16-byte entry, for example, that is 162
		// bytes after the base part.
		iSum += m_Data[0].Size() * 10;


		return iSum;
	}
};


//ShopBuy_e

//ShopRefresh_s
public class	JPPacketShopRefreshReq : JPPacket
{
	public const short g_Type = 25630;
	
	/// <summary>
	/// One byte, giving the same layout as JPPacketShopEnterReq.
	/// </summary>
	public byte		m_ShopType;
	
	public JPPacketShopRefreshReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		Write[iOffset] = m_ShopType;
		iOffset++;


		return iOffset;
	}


	public void Set( JPPacketShopRefreshReq pIn )
	{
		base.Set( pIn );
		m_ShopType				= pIn.m_ShopType;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_ShopType = Read[iOffset];
		iOffset++;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum ++;


		return iSum;
	}
};


//ShopRefresh_e

//ShopRefresh_s
public class	JPPacketShopRefreshAck : JPPacket
{
	/// <summary>
	/// No fields of its own; only the base part is sent.
	/// </summary>
	public const short g_Type = 25631;
	
	public JPPacketShopRefreshAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketShopRefreshAck pIn )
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


//ShopRefresh_e

//RandomBoxData_s
public class	JPPacketRandomBoxDataAck : JPPacket
{
	/// <summary>
	/// Times are the time left until the next free open.
	/// </summary>
	public const short g_Type = 25641;
	
	/// <summary>
	/// On the wire the order is long, int, long, giving 8 + 4 + 8 = 20 bytes after the base part.
	/// </summary>
	public long		m_RandomBoxNormalTime;
	public int		m_RandomBoxNormalCount;
	public long		m_RandomBoxPremiumTime;
	
	public JPPacketRandomBoxDataAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_RandomBoxNormalTime, iOffset );
		iOffset += 8;
		MUtil.Write ( Write, m_RandomBoxNormalCount, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_RandomBoxPremiumTime, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public void Set( JPPacketRandomBoxDataAck pIn )
	{
		base.Set( pIn );
		m_RandomBoxNormalTime				= pIn.m_RandomBoxNormalTime;
		m_RandomBoxNormalCount				= pIn.m_RandomBoxNormalCount;
		m_RandomBoxPremiumTime				= pIn.m_RandomBoxPremiumTime;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_RandomBoxNormalTime = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;
		m_RandomBoxNormalCount = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		// The second long is read at base end + 12, after the 8-byte time and the 4-byte count.
		m_RandomBoxPremiumTime = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 8;
		iSum += 4;
		iSum += 8;


		return iSum;
	}
};


//RandomBoxData_e

//RandomBoxBuy_s
public class	JPPacketRandomBoxBuyReq : JPPacket
{
	public const short g_Type = 25650;
	
	/// <summary>
	/// Two single bytes follow the base part, box type first and then open type.
	/// </summary>
	public byte		m_RandomBoxType;
	public byte		m_OpenType;
	
	public JPPacketRandomBoxBuyReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		Write[iOffset] = m_RandomBoxType;
		iOffset++;
		Write[iOffset] = m_OpenType;
		iOffset++;


		return iOffset;
	}


	public void Set( JPPacketRandomBoxBuyReq pIn )
	{
		base.Set( pIn );
		m_RandomBoxType				= pIn.m_RandomBoxType;
		m_OpenType				= pIn.m_OpenType;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_RandomBoxType = Read[iOffset];
		iOffset++;
		m_OpenType = Read[iOffset];
		iOffset++;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum ++;
		iSum ++;


		return iSum;
	}
};


//RandomBoxBuy_e

//RandomBoxBuy_s
public class	JPPacketRandomBoxBuyAck : JPPacket
{
	public const short g_Type = 25651;
	
	/// <summary>
	/// A 2-byte count written ahead of the items. None of the loops consult it.
	/// </summary>
	public Int16		m_DataCount;
	/// <summary>
	/// Eleven entries here, against ten in JPPacketShopBuyAck. Write, Read, Set and Size each
	/// hard-code 11, so all must change together.
	/// </summary>
	public ITEM_BASE_DATA[]		m_Data = new ITEM_BASE_DATA[11];
	
	public JPPacketRandomBoxBuyAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[11];
		for( i_cnt = 0 ; i_cnt < 11 ; ++i_cnt )
		{
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public void Set( JPPacketRandomBoxBuyAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[11];
		for( i_cnt = 0 ; i_cnt < 11 ; ++i_cnt )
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
			m_Data = new ITEM_BASE_DATA[11];
		for( i_cnt = 0 ; i_cnt < 11 ; ++i_cnt )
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
			m_Data = new ITEM_BASE_DATA[11];
		// The result is 2 + 11 × entry 0's size. With a 16-byte entry, for example, that is 178
		// bytes after the base part.
		iSum += m_Data[0].Size() * 11;


		return iSum;
	}
};


//RandomBoxBuy_e
