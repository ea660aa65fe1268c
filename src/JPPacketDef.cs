/*
 * Defines the request and acknowledgement messages for guild renaming and delegation, billing
 * history, reservation and verification, coin balance, exchange, recharge and use, and exploration
 * status, battle records and search. Each class extends JPPacket and carries a g_Type code. Write
 * and Read handle the base header first, then the class's own fields in one fixed order. Both
 * return the offset just past the last byte they touched. Size adds the same widths to
 * base.Size(), and Set copies a same-typed instance field by field after base.Set.
 */
using System;
using System.Security.Cryptography;

//GuildNameChange_s
public class	JPPacketGuildNameChangeReq : JPPacket
{
	/// <summary>
	/// Message code for this class. In every request/acknowledgement pair shown here, the
	/// acknowledgement's code is the request's plus one, e.g. 17540 and 17541.
	/// </summary>
	public const short g_Type = 17540;
	
	public String	m_GuildName;
	
	public JPPacketGuildNameChangeReq () : base() {}
	/// <summary>
	/// Writes the header through base.Write, then the name into a fixed 100-byte slot. The offset
	/// moves by 100 whatever the string's length, so the returned value is the start, plus the
	/// header advance, plus 100.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.WriteString( Write, m_GuildName, iOffset, 100 );
		iOffset += 100;


		return iOffset;
	}


	/// <summary>
	/// Copies the header through base.Set, then shares the name reference. Strings are immutable,
	/// so later reassignment on pIn does not reach this instance.
	/// </summary>
	public void Set( JPPacketGuildNameChangeReq pIn )
	{
		base.Set( pIn );
		m_GuildName				= pIn.m_GuildName;
	}


	/// <summary>
	/// Must mirror Write exactly: header, then 100 bytes of name. Any change to the slot width has
	/// to be made in Write, Read and Size together.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_GuildName	= MUtil.ReadString( Read, iOffset, 100 );
		iOffset += 100;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		// The 100 here must equal the slot width used by Write and Read.
		iSum += 100;


		return iSum;
	}
};



//GuildNameChange_e

//GuildNameChange_s
public class	JPPacketGuildNameChangeAck : JPPacket
{
	public const short g_Type = 17541;
	
	public String	m_GuildName;
	
	public JPPacketGuildNameChangeAck () : base() {}
	/// <summary>
	/// Same layout as the request, so both directions of a rename use the same byte count.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.WriteString( Write, m_GuildName, iOffset, 100 );
		iOffset += 100;


		return iOffset;
	}


	public void Set( JPPacketGuildNameChangeAck pIn )
	{
		base.Set( pIn );
		m_GuildName				= pIn.m_GuildName;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_GuildName	= MUtil.ReadString( Read, iOffset, 100 );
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



//GuildNameChange_e

//GuildDelegation_s
public class	JPPacketGuildDelegationStateReq : JPPacket
{
	public const short g_Type = 17550;
	
	public byte	m_DelegationState;
	
	public JPPacketGuildDelegationStateReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		// The delegation state is stored as one raw byte; every value from 0 to 255 passes through
		// unchecked.
		Write[iOffset] = m_DelegationState;
		iOffset++;


		return iOffset;
	}


	public void Set( JPPacketGuildDelegationStateReq pIn )
	{
		base.Set( pIn );
		m_DelegationState				= pIn.m_DelegationState;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		// Reads the single state byte. A buffer that ends right after the header throws
		// IndexOutOfRangeException here.
		m_DelegationState = Read[iOffset];
		iOffset++;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		// Only one byte beyond the header.
		iSum ++;


		return iSum;
	}
};



//GuildDelegation_e

//GuildDelegation_s
public class	JPPacketGuildDelegationStateAck : JPPacket
{
	public const short g_Type = 17551;
	
	public byte		m_DelegationState;
	
	public JPPacketGuildDelegationStateAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		// Same one-byte layout as the delegation request.
		Write[iOffset] = m_DelegationState;
		iOffset++;


		return iOffset;
	}


	public void Set( JPPacketGuildDelegationStateAck pIn )
	{
		base.Set( pIn );
		m_DelegationState				= pIn.m_DelegationState;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_DelegationState = Read[iOffset];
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



//GuildDelegation_e

//BillingServiceDataInfo_s
public class	JPPacketBillingHistoryAck : JPPacket
{
	public const short g_Type = 17601;
	
	public Int16		m_DataCount;
	/// <summary>
	/// Fixed block of 100 slots. The wire layout always carries all 100, whatever m_DataCount
	/// holds.
	/// </summary>
	public DB_BILLING_HISTORY_DATA[]		m_Data = new DB_BILLING_HISTORY_DATA[100];
	
	public JPPacketBillingHistoryAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		// The count goes out as 2 bytes ahead of the entries. The loop below does not read it, so
		// unused slots are still written.
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		// Recreates the array if it was set to null, so the loop has 100 slots to index.
		if ( m_Data == null )
			m_Data = new DB_BILLING_HISTORY_DATA[100];
		
		for( i_cnt = 0 ; i_cnt < 100 ; ++i_cnt )
		{
			m_Data[i_cnt].Write(Write, iOffset);
			// Each entry advances the offset by its own Size(), so entries are packed end to end
			// with no padding between them.
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public void Set( JPPacketBillingHistoryAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new DB_BILLING_HISTORY_DATA[100];
		for( i_cnt = 0 ; i_cnt < 100 ; ++i_cnt )
		{
			// Copies element by element through each entry's Set. pIn.m_Data must hold at least
			// 100 entries, or the indexing throws.
			m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		// BitConverter decodes in the host's byte order.
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new DB_BILLING_HISTORY_DATA[100];
		
		for( i_cnt = 0 ; i_cnt < 100 ; ++i_cnt )
		{
			// The entry's Read return is ignored; the offset advances by Size() read after the
			// entry has been filled.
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
			m_Data = new DB_BILLING_HISTORY_DATA[100];
		// Multiplies the first entry's size by 100. This equals the bytes Write emits only while
		// every entry reports the same Size(). The null check above also lets Size run on a packet
		// whose array was cleared.
		iSum += m_Data[0].Size() * 100;


		return iSum;
	}
};



//BillingServiceDataInfo_e

//BillingServiceReserve_s
public class	JPPacketBillingReserveReq : JPPacket
{
	public const short g_Type = 17610;
	
	public int		m_BillingTID;
	public String	m_Currency;
	public String	m_Price;
	
	public JPPacketBillingReserveReq () : base() {}
	/// <summary>
	/// After the header come a 4-byte TID, a 4-byte currency slot and a 16-byte price slot, 24
	/// bytes in all. Read and Size follow the same order.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_BillingTID, iOffset );
		iOffset += 4;
		// The currency is a string in a fixed 4-byte slot, so only a short code fits.
		MUtil.WriteString( Write, m_Currency, iOffset, 4 );
		iOffset += 4;
		MUtil.WriteString( Write, m_Price, iOffset, 16 );
		iOffset += 16;


		return iOffset;
	}


	public void Set( JPPacketBillingReserveReq pIn )
	{
		base.Set( pIn );
		m_BillingTID				= pIn.m_BillingTID;
		m_Currency					= pIn.m_Currency;
		m_Price					= pIn.m_Price;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		// Read mirrors Write: the TID first, then the two string slots.
		m_BillingTID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_Currency	= MUtil.ReadString( Read, iOffset, 4 );
		iOffset += 4;
		m_Price	= MUtil.ReadString( Read, iOffset, 16 );
		iOffset += 16;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 4;
		// 4 + 4 + 16 = 24 bytes past the header.
		iSum += 16;


		return iSum;
	}
};



//BillingServiceReserve_e

//BillingServiceReserve_s
public class	JPPacketBillingReserveAck : JPPacket
{
	public const short g_Type = 17611;
	
	public String	m_ReservedOrderID;
	
	public JPPacketBillingReserveAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		// The order ID occupies a fixed 128-byte slot.
		MUtil.WriteString( Write, m_ReservedOrderID, iOffset, 128 );
		iOffset += 128;


		return iOffset;
	}


	public void Set( JPPacketBillingReserveAck pIn )
	{
		base.Set( pIn );
		m_ReservedOrderID				= pIn.m_ReservedOrderID;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_ReservedOrderID	= MUtil.ReadString( Read, iOffset, 128 );
		iOffset += 128;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 128;


		return iSum;
	}
};



//BillingServiceReserve_e

//BillingServiceVerify_s
public class	JPPacketBillingVerifyReq : JPPacket
{
	public const short g_Type = 17620;
	
	public String	m_PayInfo;
	
	public JPPacketBillingVerifyReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		// The slot is 30000 bytes and the offset always moves by that much. The buffer must hold
		// header plus 30000 bytes even for a short payload, e.g. a 40-byte string at offset 8
		// still ends at 30008 plus the header advance.
		MUtil.WriteString( Write, m_PayInfo, iOffset, 30000 );
		iOffset += 30000;


		return iOffset;
	}


	public void Set( JPPacketBillingVerifyReq pIn )
	{
		base.Set( pIn );
		m_PayInfo				= pIn.m_PayInfo;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		// Read also consumes all 30000 bytes, so the sender's slot width must match.
		m_PayInfo	= MUtil.ReadString( Read, iOffset, 30000 );
		iOffset += 30000;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 30000;


		return iSum;
	}
};



//BillingServiceVerify_e

//BillingServiceVerify_s
public class	JPPacketBillingVerifyAck : JPPacket
{
	public const short g_Type = 17621;
	
	public LINE_COIN_DATA		m_CashCoin;
	public LINE_COIN_DATA		m_GameCoin;
	public Int16		m_DataCount;
	public ITEM_BASE_DATA[]		m_Data = new ITEM_BASE_DATA[50];
	
	public JPPacketBillingVerifyAck () : base() {}
	/// <summary>
	/// Order after the header: cash coin, game coin, 2-byte count, then all 50 item entries, each
	/// advancing by its own Size().
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		// The nested Write's return value is unused. The offset advances by the record's Size(),
		// so Size() must equal what its Write emits.
		m_CashCoin.Write( Write, iOffset );
		iOffset += m_CashCoin.Size();
		m_GameCoin.Write( Write, iOffset );
		iOffset += m_GameCoin.Size();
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


	public void Set( JPPacketBillingVerifyAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		// Coin records copy through their own Set, not by assignment of the field.
		m_CashCoin.Set( pIn.m_CashCoin );
		m_GameCoin.Set( pIn.m_GameCoin );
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
		// Read must follow Write's order: cash coin before game coin, then the count and the
		// items.
		m_CashCoin.Read( Read, iOffset );
		iOffset += m_CashCoin.Size();
		m_GameCoin.Read( Read, iOffset );
		iOffset += m_GameCoin.Size();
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
		iSum += m_CashCoin.Size( );
		iSum += m_GameCoin.Size( );
		iSum += 2;
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[50];
		// 50 times the first item's size. This matches Write only while all 50 items report equal
		// sizes.
		iSum += m_Data[0].Size() * 50;


		return iSum;
	}
};



//BillingServiceVerify_e

//BillingBalanceCoin_s
public class	JPPacketBalanceCoinReq : JPPacket
{
	public const short g_Type = 17652;
	
	
	public JPPacketBalanceCoinReq () : base() {}
	/// <summary>
	/// This request has no body; only the header goes out, so Size equals base.Size().
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketBalanceCoinReq pIn )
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



//BillingBalanceCoin_e

//BillingBalanceCoin_s
public class	JPPacketBalanceCoinAck : JPPacket
{
	public const short g_Type = 17653;
	
	public LINE_COIN_DATA		m_CashPoint;
	public LINE_COIN_DATA		m_GamePoint;
	
	public JPPacketBalanceCoinAck () : base() {}
	/// <summary>
	/// Two coin records follow the header back to back, cash first.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		m_CashPoint.Write( Write, iOffset );
		iOffset += m_CashPoint.Size();
		m_GamePoint.Write( Write, iOffset );
		iOffset += m_GamePoint.Size();


		return iOffset;
	}


	public void Set( JPPacketBalanceCoinAck pIn )
	{
		base.Set( pIn );
		m_CashPoint.Set( pIn.m_CashPoint );
		m_GamePoint.Set( pIn.m_GamePoint );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		// Read mirrors Write's order, cash then game.
		m_CashPoint.Read( Read, iOffset );
		iOffset += m_CashPoint.Size();
		m_GamePoint.Read( Read, iOffset );
		iOffset += m_GamePoint.Size();


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += m_CashPoint.Size( );
		iSum += m_GamePoint.Size( );


		return iSum;
	}
};



//BillingBalanceCoin_e

//BillingExchangeCoin_s
public class	JPPacketExchangeCoinReq : JPPacket
{
	public const short g_Type = 17654;
	
	
	public JPPacketExchangeCoinReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketExchangeCoinReq pIn )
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



//BillingExchangeCoin_e

//BillingExchangeCoin_s
public class	JPPacketExchangeCoinAck : JPPacket
{
	public const short g_Type = 17655;
	
	public LINE_COIN_DATA		m_UseCashPoint;
	public LINE_COIN_DATA		m_BalanceCashPoint;
	public LINE_COIN_DATA		m_UseGamePoint;
	public LINE_COIN_DATA		m_BalanceGamePoint;
	
	public JPPacketExchangeCoinAck () : base() {}
	/// <summary>
	/// Four coin records in this fixed order: used cash, cash balance, used game, game balance.
	/// Read must keep this order.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		m_UseCashPoint.Write( Write, iOffset );
		iOffset += m_UseCashPoint.Size();
		m_BalanceCashPoint.Write( Write, iOffset );
		iOffset += m_BalanceCashPoint.Size();
		m_UseGamePoint.Write( Write, iOffset );
		iOffset += m_UseGamePoint.Size();
		m_BalanceGamePoint.Write( Write, iOffset );
		iOffset += m_BalanceGamePoint.Size();


		return iOffset;
	}


	public void Set( JPPacketExchangeCoinAck pIn )
	{
		base.Set( pIn );
		m_UseCashPoint.Set( pIn.m_UseCashPoint );
		m_BalanceCashPoint.Set( pIn.m_BalanceCashPoint );
		m_UseGamePoint.Set( pIn.m_UseGamePoint );
		m_BalanceGamePoint.Set( pIn.m_BalanceGamePoint );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_UseCashPoint.Read( Read, iOffset );
		iOffset += m_UseCashPoint.Size();
		m_BalanceCashPoint.Read( Read, iOffset );
		iOffset += m_BalanceCashPoint.Size();
		m_UseGamePoint.Read( Read, iOffset );
		iOffset += m_UseGamePoint.Size();
		m_BalanceGamePoint.Read( Read, iOffset );
		iOffset += m_BalanceGamePoint.Size();


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += m_UseCashPoint.Size( );
		iSum += m_BalanceCashPoint.Size( );
		iSum += m_UseGamePoint.Size( );
		iSum += m_BalanceGamePoint.Size( );


		return iSum;
	}
};



//BillingExchangeCoin_e

//BillingRechargeCoin_s
public class	JPPacketRechargeCoinReq : JPPacket
{
	public const short g_Type = 17656;
	
	
	public JPPacketRechargeCoinReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketRechargeCoinReq pIn )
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



//BillingRechargeCoin_e

//BillingRechargeCoin_s
public class	JPPacketRechargeCoinAck : JPPacket
{
	public const short g_Type = 17657;
	
	public String		m_CoinType;
	public String		m_MoneyCode;
	public String		m_CodeDetail;
	public LINE_COIN_DATA		m_UseCoin;
	public LINE_COIN_DATA		m_BalanceCoin;
	
	public JPPacketRechargeCoinAck () : base() {}
	/// <summary>
	/// After the header come three string slots of 6, 30 and 20 bytes (56 in all), then the
	/// used-coin and balance-coin records.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.WriteString( Write, m_CoinType, iOffset, 6 );
		iOffset += 6;
		MUtil.WriteString( Write, m_MoneyCode, iOffset, 30 );
		iOffset += 30;
		MUtil.WriteString( Write, m_CodeDetail, iOffset, 20 );
		iOffset += 20;
		m_UseCoin.Write( Write, iOffset );
		iOffset += m_UseCoin.Size();
		m_BalanceCoin.Write( Write, iOffset );
		iOffset += m_BalanceCoin.Size();


		return iOffset;
	}


	public void Set( JPPacketRechargeCoinAck pIn )
	{
		base.Set( pIn );
		m_CoinType				= pIn.m_CoinType;
		m_MoneyCode				= pIn.m_MoneyCode;
		m_CodeDetail				= pIn.m_CodeDetail;
		m_UseCoin.Set( pIn.m_UseCoin );
		m_BalanceCoin.Set( pIn.m_BalanceCoin );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		// Slot widths must match Write's: 6, then 30, then 20.
		m_CoinType	= MUtil.ReadString( Read, iOffset, 6 );
		iOffset += 6;
		m_MoneyCode	= MUtil.ReadString( Read, iOffset, 30 );
		iOffset += 30;
		m_CodeDetail	= MUtil.ReadString( Read, iOffset, 20 );
		iOffset += 20;
		m_UseCoin.Read( Read, iOffset );
		iOffset += m_UseCoin.Size();
		m_BalanceCoin.Read( Read, iOffset );
		iOffset += m_BalanceCoin.Size();


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 6;
		iSum += 30;
		// 6 + 30 + 20 = 56 bytes of strings, plus the two coin record sizes.
		iSum += 20;
		iSum += m_UseCoin.Size( );
		iSum += m_BalanceCoin.Size( );


		return iSum;
	}
};



//BillingRechargeCoin_e

//BillingUseCoin_s
public class	JPPacketUseCoinReq : JPPacket
{
	public const short g_Type = 17658;
	
	
	public JPPacketUseCoinReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketUseCoinReq pIn )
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



//BillingUseCoin_e

//BillingUseCoin_s
public class	JPPacketUseCoinAck : JPPacket
{
	public const short g_Type = 17659;
	
	public String		m_ItemID;
	public String		m_CoinType;
	public String		m_MoneyCode;
	public String		m_CodeDetail;
	public LINE_COIN_DATA		m_UseCoin;
	public LINE_COIN_DATA		m_BalanceCoin;
	
	public JPPacketUseCoinAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		// This adds a 32-byte item ID slot ahead of the same three slots used by the recharge
		// acknowledgement, giving 32 + 6 + 30 + 20 = 88 string bytes.
		MUtil.WriteString( Write, m_ItemID, iOffset, 32 );
		iOffset += 32;
		MUtil.WriteString( Write, m_CoinType, iOffset, 6 );
		iOffset += 6;
		MUtil.WriteString( Write, m_MoneyCode, iOffset, 30 );
		iOffset += 30;
		MUtil.WriteString( Write, m_CodeDetail, iOffset, 20 );
		iOffset += 20;
		m_UseCoin.Write( Write, iOffset );
		iOffset += m_UseCoin.Size();
		m_BalanceCoin.Write( Write, iOffset );
		iOffset += m_BalanceCoin.Size();


		return iOffset;
	}


	public void Set( JPPacketUseCoinAck pIn )
	{
		base.Set( pIn );
		m_ItemID				= pIn.m_ItemID;
		m_CoinType				= pIn.m_CoinType;
		m_MoneyCode				= pIn.m_MoneyCode;
		m_CodeDetail				= pIn.m_CodeDetail;
		m_UseCoin.Set( pIn.m_UseCoin );
		m_BalanceCoin.Set( pIn.m_BalanceCoin );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_ItemID	= MUtil.ReadString( Read, iOffset, 32 );
		iOffset += 32;
		m_CoinType	= MUtil.ReadString( Read, iOffset, 6 );
		iOffset += 6;
		m_MoneyCode	= MUtil.ReadString( Read, iOffset, 30 );
		iOffset += 30;
		m_CodeDetail	= MUtil.ReadString( Read, iOffset, 20 );
		iOffset += 20;
		m_UseCoin.Read( Read, iOffset );
		iOffset += m_UseCoin.Size();
		m_BalanceCoin.Read( Read, iOffset );
		iOffset += m_BalanceCoin.Size();


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 32;
		iSum += 6;
		iSum += 30;
		// 88 string bytes in total, then the two coin records.
		iSum += 20;
		iSum += m_UseCoin.Size( );
		iSum += m_BalanceCoin.Size( );


		return iSum;
	}
};



//BillingUseCoin_e

//ExplorePacketDef_s
public class	JPPacketExploreStatusReq : JPPacket
{
	public const short g_Type = 17700;
	
	
	public JPPacketExploreStatusReq () : base() {}
	/// <summary>
	/// Header only; the request carries no fields.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketExploreStatusReq pIn )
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



//ExplorePacketDef_e

//ExplorePacketDef_s
public class	JPPacketExploreStatusAck : JPPacket
{
	public const short g_Type = 17701;
	
	public int		m_ExplorePoint;
	public long		m_ExploreRecoveryTime;
	public Int16		m_ExplorePointRechargeCount;
	public Int16		m_DataCount;
	public EXPLORE_MYSHIP[]		m_ExploreShipDesc = new EXPLORE_MYSHIP[5];
	
	public JPPacketExploreStatusAck () : base() {}
	/// <summary>
	/// The fixed part after the header is a 4-byte point, 8-byte time, 2-byte recharge count and
	/// 2-byte data count, 16 bytes in all, then five ship entries.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_ExplorePoint, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_ExploreRecoveryTime, iOffset );
		iOffset += 8;
		MUtil.Write ( Write, m_ExplorePointRechargeCount, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		// Recreates the array if it was set to null, so all five slots can be written.
		if ( m_ExploreShipDesc == null )
			m_ExploreShipDesc = new EXPLORE_MYSHIP[5];
		
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_ExploreShipDesc[i_cnt].Write(Write, iOffset);
			iOffset += m_ExploreShipDesc[i_cnt].Size();
		}


		return iOffset;
	}


	public void Set( JPPacketExploreStatusAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_ExplorePoint				= pIn.m_ExplorePoint;
		m_ExploreRecoveryTime				= pIn.m_ExploreRecoveryTime;
		m_ExplorePointRechargeCount				= pIn.m_ExplorePointRechargeCount;
		m_DataCount				= pIn.m_DataCount;
		if ( m_ExploreShipDesc == null )
			m_ExploreShipDesc = new EXPLORE_MYSHIP[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_ExploreShipDesc[i_cnt].Set(pIn.m_ExploreShipDesc[i_cnt]);
		}
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_ExplorePoint = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		// The recovery time is read as a 64-bit value in the host's byte order.
		m_ExploreRecoveryTime = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;
		m_ExplorePointRechargeCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_ExploreShipDesc == null )
			m_ExploreShipDesc = new EXPLORE_MYSHIP[5];
		
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_ExploreShipDesc[i_cnt].Read(Read, iOffset);
			iOffset += m_ExploreShipDesc[i_cnt].Size();
		}


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 8;
		iSum += 2;
		iSum += 2;
		if ( m_ExploreShipDesc == null )
			m_ExploreShipDesc = new EXPLORE_MYSHIP[5];
		// Five times the first ship's size. If each ship reported 20 bytes, the body would be 16 +
		// 100 = 116 bytes past the header.
		iSum += m_ExploreShipDesc[0].Size() * 5;


		return iSum;
	}
};



//ExplorePacketDef_e

//ExplorePacketDef_s
public class	JPPacketExploreBattleRecordReq : JPPacket
{
	public const short g_Type = 17710;
	
	public int		m_Page;
	
	public JPPacketExploreBattleRecordReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		// The page number goes out as 4 bytes.
		MUtil.Write ( Write, m_Page, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketExploreBattleRecordReq pIn )
	{
		base.Set( pIn );
		m_Page				= pIn.m_Page;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_Page = BitConverter.ToInt32( Read, iOffset );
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



//ExplorePacketDef_e

//ExplorePacketDef_s
public class	JPPacketExploreBattleRecordAck : JPPacket
{
	public const short g_Type = 17711;
	
	public int		m_Page;
	public Int16		m_DataCount;
	public EXPLORE_BATTLERECORD[]		m_BattleRecord = new EXPLORE_BATTLERECORD[10];
	
	public JPPacketExploreBattleRecordAck () : base() {}
	/// <summary>
	/// Page, count, then ten record slots. The count does not limit the loop, so all ten slots are
	/// always written.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_Page, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		if ( m_BattleRecord == null )
			m_BattleRecord = new EXPLORE_BATTLERECORD[10];
		
		for( i_cnt = 0 ; i_cnt < 10 ; ++i_cnt )
		{
			m_BattleRecord[i_cnt].Write(Write, iOffset);
			iOffset += m_BattleRecord[i_cnt].Size();
		}


		return iOffset;
	}


	public void Set( JPPacketExploreBattleRecordAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_Page				= pIn.m_Page;
		m_DataCount				= pIn.m_DataCount;
		if ( m_BattleRecord == null )
			m_BattleRecord = new EXPLORE_BATTLERECORD[10];
		for( i_cnt = 0 ; i_cnt < 10 ; ++i_cnt )
		{
			// pIn.m_BattleRecord must hold at least ten entries.
			m_BattleRecord[i_cnt].Set(pIn.m_BattleRecord[i_cnt]);
		}
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_Page = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_BattleRecord == null )
			m_BattleRecord = new EXPLORE_BATTLERECORD[10];
		
		for( i_cnt = 0 ; i_cnt < 10 ; ++i_cnt )
		{
			m_BattleRecord[i_cnt].Read(Read, iOffset);
			iOffset += m_BattleRecord[i_cnt].Size();
		}


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 2;
		if ( m_BattleRecord == null )
			m_BattleRecord = new EXPLORE_BATTLERECORD[10];
		// Ten times the first record's size. This assumes every record reports the same Size().
		iSum += m_BattleRecord[0].Size() * 10;


		return iSum;
	}
};



//ExplorePacketDef_e

//ExplorePacketDef_s
public class	JPPacketExploreBattleRecordDetailReq : JPPacket
{
	public const short g_Type = 17720;
	
	public int		m_RecordIndex;
	
	public JPPacketExploreBattleRecordDetailReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		// The record index is sent as a 4-byte value.
		MUtil.Write ( Write, m_RecordIndex, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketExploreBattleRecordDetailReq pIn )
	{
		base.Set( pIn );
		m_RecordIndex				= pIn.m_RecordIndex;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_RecordIndex = BitConverter.ToInt32( Read, iOffset );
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



//ExplorePacketDef_e

//ExplorePacketDef_s
public class	JPPacketExploreBattleRecordDetailAck : JPPacket
{
	public const short g_Type = 17721;
	
	public EXPLORE_BATTLERECORD_DETAIL		m_BattleRecord;
	
	public JPPacketExploreBattleRecordDetailAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		// The single detail record follows the header; the offset advances by its Size().
		m_BattleRecord.Write( Write, iOffset );
		iOffset += m_BattleRecord.Size();


		return iOffset;
	}


	public void Set( JPPacketExploreBattleRecordDetailAck pIn )
	{
		base.Set( pIn );
		m_BattleRecord.Set( pIn.m_BattleRecord );
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		// The offset advances by Size() taken after Read fills the record.
		m_BattleRecord.Read( Read, iOffset );
		iOffset += m_BattleRecord.Size();


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += m_BattleRecord.Size( );


		return iSum;
	}
};



//ExplorePacketDef_e

//ExplorePacketDef_s
public class	JPPacketExploreSearchReq : JPPacket
{
	public const short g_Type = 17730;
	
	public Int16		m_AreaType;
	
	public JPPacketExploreSearchReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		// The area type is 2 bytes on the wire.
		MUtil.Write ( Write, m_AreaType, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public void Set( JPPacketExploreSearchReq pIn )
	{
		base.Set( pIn );
		m_AreaType				= pIn.m_AreaType;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_AreaType = BitConverter.ToInt16( Read, iOffset );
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



//ExplorePacketDef_e

//ExplorePacketDef_s
public class	JPPacketExploreSearchAck : JPPacket
{
	public const short g_Type = 17731;
	
	public Int16		m_ExploreBattleCount;
	
	public JPPacketExploreSearchAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		// The battle count is 2 bytes after the header; Read decodes it with BitConverter.ToInt16.
		MUtil.Write ( Write, m_ExploreBattleCount, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public void Set( JPPacketExploreSearchAck pIn )
	{
		base.Set( pIn );
		m_ExploreBattleCount				= pIn.m_ExploreBattleCount;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_ExploreBattleCount = BitConverter.ToInt16( Read, iOffset );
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



//ExplorePacketDef_e
