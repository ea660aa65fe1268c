/*
 * Converts exploration packets for voyages, ship slots, points, searches and battles to and from
 * byte buffers. Each class extends JPPacket. Write and Read handle the base part first, then each
 * field in one fixed order, moving the offset by the field's width, and Size sums those widths.
 * Arrays, a 64-byte name field and embedded character or item entries are always sent at full
 * length, so every packet keeps a fixed size. In classes with arrays, Size also rebuilds a nulled
 * array and measures its first element, and Set copies a packet of the same class into this one.
 */
using System;

//ExploreStartVoyage_s
public class	JPPacketExploreStartVoyageReq : JPPacket
{
	/// <summary>
	/// Type tag only; no method in this class writes or reads it.
	/// </summary>
	public const short g_Type = 25900;
	
	public int		m_ShipUID;
	public Int16		m_AreaType;
	public Int16		m_HourType;
	/// <summary>
	/// A long, so it takes 8 bytes on the wire and is read with ToInt64.
	/// </summary>
	public long		m_FriendAccountUID;
	public int		m_BattlePower;
	
	public JPPacketExploreStartVoyageReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		// Widths here are mixed: starting from 0, if base.Write returns B, the ship id sits at B,
		// the two Int16 values at B+4 and B+6, the friend id at B+8 and the battle power at B+16.
		MUtil.Write ( Write, m_ShipUID, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_AreaType, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_HourType, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_FriendAccountUID, iOffset );
		iOffset += 8;
		MUtil.Write ( Write, m_BattlePower, iOffset );
		iOffset += 4;


		// In that trace this returns B+20, the absolute offset past the last field.
		return iOffset;
	}


	public void Set( JPPacketExploreStartVoyageReq pIn )
	{
		// Copies the base part first, then each of the five fields by plain assignment.
		base.Set( pIn );
		m_ShipUID				= pIn.m_ShipUID;
		m_AreaType				= pIn.m_AreaType;
		m_HourType				= pIn.m_HourType;
		m_FriendAccountUID				= pIn.m_FriendAccountUID;
		m_BattlePower				= pIn.m_BattlePower;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		// BitConverter decodes in the machine's byte order and throws if the buffer ends before
		// the field, so Read needs the whole packet present.
		m_ShipUID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_AreaType = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_HourType = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_FriendAccountUID = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;
		m_BattlePower = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		// The five additions are the widths in Write's order: 4 + 2 + 2 + 8 + 4 = 20 bytes of
		// body.
		iSum += 4;
		iSum += 2;
		iSum += 2;
		iSum += 8;
		iSum += 4;


		return iSum;
	}
};


//ExploreStartVoyage_e

//ExploreStartVoyage_s
public class	JPPacketExploreStartVoyageAck : JPPacket
{
	public const short g_Type = 25901;
	
	public int		m_ShipUID;
	/// <summary>
	/// Same 8-byte width as in the request; the body is 12 bytes, with the ship id first.
	/// </summary>
	public long		m_FriendAccountUID;
	
	public JPPacketExploreStartVoyageAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_ShipUID, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_FriendAccountUID, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public void Set( JPPacketExploreStartVoyageAck pIn )
	{
		base.Set( pIn );
		m_ShipUID				= pIn.m_ShipUID;
		m_FriendAccountUID				= pIn.m_FriendAccountUID;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		// Reads the 4-byte ship id, then the 8-byte friend id, so Read needs B + 12 bytes.
		m_ShipUID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_FriendAccountUID = BitConverter.ToInt64( Read, iOffset );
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


//ExploreStartVoyage_e

//ExploreEndVoyage_s
public class	JPPacketExploreEndVoyageReq : JPPacket
{
	public const short g_Type = 25910;
	
	public int		m_ShipUID;
	
	public JPPacketExploreEndVoyageReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		// The request body is the single 4-byte ship id.
		MUtil.Write ( Write, m_ShipUID, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketExploreEndVoyageReq pIn )
	{
		base.Set( pIn );
		m_ShipUID				= pIn.m_ShipUID;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_ShipUID = BitConverter.ToInt32( Read, iOffset );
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


//ExploreEndVoyage_e

//ExploreEndVoyage_s
public class	JPPacketExploreEndVoyageAck : JPPacket
{
	public const short g_Type = 25911;
	
	public int		m_ShipUID;
	/// <summary>
	/// A two-byte count; Write and Read still move all ten item slots whatever it holds.
	/// </summary>
	public Int16		m_DataCount;
	public ITEM_BASE_DATA[]		m_Data = new ITEM_BASE_DATA[10];
	
	public JPPacketExploreEndVoyageAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_ShipUID, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		// Rebuilds the ten-slot array if it was nulled, so the loop below never meets a null
		// field.
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[10];
		for( i_cnt = 0 ; i_cnt < 10 ; ++i_cnt )
		{
			// If an item's Write ever used a different byte count from its Size(), every later
			// slot would land at the wrong offset.
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public void Set( JPPacketExploreEndVoyageAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_ShipUID				= pIn.m_ShipUID;
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[10];
		for( i_cnt = 0 ; i_cnt < 10 ; ++i_cnt )
		{
			// Copies into this packet's own ten slots instead of sharing pIn's array.
			m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_ShipUID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		// m_DataCount is read but the loop below does not use it; all ten slots are read.
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[10];
		for( i_cnt = 0 ; i_cnt < 10 ; ++i_cnt )
		{
			// Each slot reads its bytes at iOffset, then the offset moves by that slot's Size().
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 2;
		// Size also allocates the array when it is null, so calling it can change the packet.
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[10];
		// The first slot's width is used for all ten, so the body is 4 + 2 + 10 item widths.
		iSum += m_Data[0].Size() * 10;


		return iSum;
	}
};


//ExploreEndVoyage_e

//ExploreShipSlot_s
public class	JPPacketExploreShipSlotReq : JPPacket
{
	public const short g_Type = 25920;
	
	public int		m_ShipUID;
	/// <summary>
	/// Six 4-byte slot values, always all sent after the ship id.
	/// </summary>
	public int[]		m_Slot = new int[6];
	
	public JPPacketExploreShipSlotReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_ShipUID, iOffset );
		iOffset += 4;
		if ( m_Slot == null )
			m_Slot = new int[6];
		for( i_cnt = 0 ; i_cnt < 6 ; ++i_cnt )
		{
			// Slot values go out in index order, with slot 0 at B + 4 and slot 5 at B + 24.
			MUtil.Write ( Write, m_Slot[i_cnt], iOffset );
			iOffset += 4;
		}


		return iOffset;
	}


	public void Set( JPPacketExploreShipSlotReq pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_ShipUID				= pIn.m_ShipUID;
		if ( m_Slot == null )
			m_Slot = new int[6];
		for( i_cnt = 0 ; i_cnt < 6 ; ++i_cnt )
		{
			// Copies the six values into this packet's own array rather than taking pIn's array.
			m_Slot[i_cnt] = pIn.m_Slot[i_cnt];
		}
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_ShipUID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		if ( m_Slot == null )
			m_Slot = new int[6];
		for( i_cnt = 0 ; i_cnt < 6 ; ++i_cnt )
		{
			// Each ToInt32 needs four bytes at iOffset, so a buffer shorter than B + 28 makes Read
			// throw.
			m_Slot[i_cnt] = BitConverter.ToInt32( Read, iOffset );
			iOffset += 4;
		}


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		// Six 4-byte slots give 24 bytes; with the ship id the body is 28.
		iSum += 4 * 6;


		return iSum;
	}
};


//ExploreShipSlot_e

//ExploreShipSlot_s
public class	JPPacketExploreShipSlotAck : JPPacket
{
	public const short g_Type = 25921;
	
	public JPPacketExploreShipSlotAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketExploreShipSlotAck pIn )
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


//ExploreShipSlot_e

//ExplorePointData_s
public class	JPPacketExplorePointDataAck : JPPacket
{
	/// <summary>
	/// m_ExplorePointRecoveryTime is the time left until the next point.
	/// </summary>
	public const short g_Type = 25931;
	
	public int		m_ExplorePoint;
	/// <summary>
	/// Two bytes wide, sent between the 4-byte point count and the 8-byte time.
	/// </summary>
	public Int16		m_ExplorePointRechrgeCount;
	public long		m_ExplorePointRecoveryTime;
	
	public JPPacketExplorePointDataAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_ExplorePoint, iOffset );
		iOffset += 4;
		// Same order as the fields are declared: point, recharge count, recovery time.
		MUtil.Write ( Write, m_ExplorePointRechrgeCount, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_ExplorePointRecoveryTime, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public void Set( JPPacketExplorePointDataAck pIn )
	{
		base.Set( pIn );
		m_ExplorePoint				= pIn.m_ExplorePoint;
		m_ExplorePointRechrgeCount				= pIn.m_ExplorePointRechrgeCount;
		m_ExplorePointRecoveryTime				= pIn.m_ExplorePointRecoveryTime;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_ExplorePoint = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_ExplorePointRechrgeCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		// The 8-byte time is read last, at B + 6.
		m_ExplorePointRecoveryTime = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 2;
		// 4 + 2 + 8 gives a 14-byte body, matching Write and Read.
		iSum += 8;


		return iSum;
	}
};


//ExplorePointData_e

//ExploreSearchEnemy_s
public class	JPPacketExploreSearchEnemyAck : JPPacket
{
	public const short g_Type = 25941;
	
	public int		m_ShipUID;
	public String	m_NickName;
	public int		m_Level;
	public DB_CHARACTER_DATA		m_LeaderSlot;
	public DB_CHARACTER_DATA[]		m_DefenseSlot = new DB_CHARACTER_DATA[5];
	public DB_CHARACTER_DATA		m_FriendSlot;
	
	public JPPacketExploreSearchEnemyAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_ShipUID, iOffset );
		iOffset += 4;
		// WriteString is given the 64-byte width, and the offset moves by 64 afterwards however
		// much of that field the name fills.
		MUtil.WriteString( Write, m_NickName, iOffset, 64 );
		iOffset += 64;
		MUtil.Write ( Write, m_Level, iOffset );
		iOffset += 4;
		// After the 72 bytes of id, name and level come seven character entries in order: leader,
		// five defenders, friend, each moving the offset by its own Size().
		m_LeaderSlot.Write(Write, iOffset);
		iOffset += m_LeaderSlot.Size();
		if ( m_DefenseSlot == null )
			m_DefenseSlot = new DB_CHARACTER_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_DefenseSlot[i_cnt].Write(Write, iOffset);
			iOffset += m_DefenseSlot[i_cnt].Size();
		}
		// The friend entry is the last thing written, right after the fifth defender.
		m_FriendSlot.Write(Write, iOffset);
		iOffset += m_FriendSlot.Size();


		return iOffset;
	}


	public void Set( JPPacketExploreSearchEnemyAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_ShipUID				= pIn.m_ShipUID;
		// The string reference is assigned directly, while the character entries are copied
		// through their own Set.
		m_NickName				= pIn.m_NickName;
		m_Level				= pIn.m_Level;
		m_LeaderSlot.Set(pIn.m_LeaderSlot);
		if ( m_DefenseSlot == null )
			m_DefenseSlot = new DB_CHARACTER_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_DefenseSlot[i_cnt].Set(pIn.m_DefenseSlot[i_cnt]);
		}
		m_FriendSlot.Set(pIn.m_FriendSlot);
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_ShipUID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		// ReadString reads the same 64-byte field, so the level always starts 68 bytes after the
		// ship id's start.
		m_NickName = MUtil.ReadString( Read, iOffset, 64 );
		iOffset += 64;
		m_Level = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_LeaderSlot.Read(Read, iOffset);
		iOffset += m_LeaderSlot.Size();
		if ( m_DefenseSlot == null )
			m_DefenseSlot = new DB_CHARACTER_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			// Defenders are read in slot order, each starting where the previous one's Size()
			// ended.
			m_DefenseSlot[i_cnt].Read(Read, iOffset);
			iOffset += m_DefenseSlot[i_cnt].Size();
		}
		m_FriendSlot.Read(Read, iOffset);
		iOffset += m_FriendSlot.Size();


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 64;
		iSum += 4;
		// Leader and friend widths come from those entries, and the five defenders are counted as
		// five times the first defender's width.
		iSum += m_LeaderSlot.Size();
		// As in the other array packets here, Size rebuilds a nulled defender array before
		// measuring it.
		if ( m_DefenseSlot == null )
			m_DefenseSlot = new DB_CHARACTER_DATA[5];
		iSum += m_DefenseSlot[0].Size() * 5;
		iSum += m_FriendSlot.Size();


		return iSum;
	}
};


//ExploreSearchEnemy_e

//ExploreSearchPirate_s
public class	JPPacketExploreSearchPirateAck : JPPacket
{
	public const short g_Type = 25951;
	
	/// <summary>
	/// The only field is this 4-byte index, so the body is 4 bytes.
	/// </summary>
	public int		m_PirateIndex;
	
	public JPPacketExploreSearchPirateAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_PirateIndex, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketExploreSearchPirateAck pIn )
	{
		base.Set( pIn );
		m_PirateIndex				= pIn.m_PirateIndex;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_PirateIndex = BitConverter.ToInt32( Read, iOffset );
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


//ExploreSearchPirate_e

//ExploreSearchGold_s
public class	JPPacketExploreSearchGoldAck : JPPacket
{
	public const short g_Type = 25961;
	
	/// <summary>
	/// Five item slots with no count field; all five always go out.
	/// </summary>
	public ITEM_BASE_DATA[]		m_Data = new ITEM_BASE_DATA[5];
	
	public JPPacketExploreSearchGoldAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			// Items are written one after another at their own widths, starting right after the
			// base part.
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public void Set( JPPacketExploreSearchGoldAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			// Copies pIn's five slots one by one through each entry's Set into this packet's own
			// array.
			m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[5];
		// Body is five times the first slot's width; Size may allocate the array first.
		iSum += m_Data[0].Size() * 5;


		return iSum;
	}
};


//ExploreSearchGold_e

//ExploreStartBattle_s
public class	JPPacketExploreStartBattleReq : JPPacket
{
	/// <summary>
	/// m_BattleType is 2 for an enemy ship and 1 for a pirate.
	/// </summary>
	public const short g_Type = 25970;
	
	/// <summary>
	/// Three 4-byte ints in the order own ship, target ship, battle type, so the body is 12 bytes.
	/// </summary>
	public int		m_ShipUID;
	public int		m_TargetShipUID;
	public int		m_BattleType;
	
	public JPPacketExploreStartBattleReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_ShipUID, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_TargetShipUID, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_BattleType, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketExploreStartBattleReq pIn )
	{
		base.Set( pIn );
		m_ShipUID				= pIn.m_ShipUID;
		m_TargetShipUID				= pIn.m_TargetShipUID;
		m_BattleType				= pIn.m_BattleType;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_ShipUID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_TargetShipUID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		// Read takes the three ints back in Write's order, so the body needs 12 bytes.
		m_BattleType = BitConverter.ToInt32( Read, iOffset );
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


//ExploreStartBattle_e

//ExploreStartBattle_s
public class	JPPacketExploreStartBattleAck : JPPacket
{
	public const short g_Type = 25971;
	
	public JPPacketExploreStartBattleAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketExploreStartBattleAck pIn )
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


//ExploreStartBattle_e

//ExploreEndBattle_s
public class	JPPacketExploreEndBattleReq : JPPacket
{
	public const short g_Type = 25980;
	
	/// <summary>
	/// Two bytes wide while the next two fields are four, so the body is 2 + 4 + 4 = 10 bytes and
	/// the power sits at B + 2.
	/// </summary>
	public Int16		m_Win;
	public int		m_BattlePower;
	public int		m_BattleType;
	
	public JPPacketExploreEndBattleReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_Win, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_BattlePower, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_BattleType, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketExploreEndBattleReq pIn )
	{
		base.Set( pIn );
		m_Win				= pIn.m_Win;
		m_BattlePower				= pIn.m_BattlePower;
		m_BattleType				= pIn.m_BattleType;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		// The win value is read as two bytes, then two 4-byte ints follow.
		m_Win = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_BattlePower = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_BattleType = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		iSum += 4;
		iSum += 4;


		return iSum;
	}
};


//ExploreEndBattle_e

//ExploreEndBattle_s
public class	JPPacketExploreEndBattleAck : JPPacket
{
	/// <summary>
	/// Result 2 ends the search. All fifty reward slots are sent; empty ones have TID 0.
	/// </summary>
	public const short g_Type = 25981;
	
	/// <summary>
	/// One raw byte ahead of the items, so the first item starts at B + 1.
	/// </summary>
	public byte		m_BattleResult;
	public ITEM_BASE_DATA[]		m_Data = new ITEM_BASE_DATA[50];
	
	public JPPacketExploreEndBattleAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		// Stored by direct indexing, which throws IndexOutOfRangeException if the buffer is too
		// short.
		Write[iOffset] = m_BattleResult;
		iOffset++;
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[50];
		for( i_cnt = 0 ; i_cnt < 50 ; ++i_cnt )
		{
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public void Set( JPPacketExploreEndBattleAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		// The result byte and all fifty slots are copied, empty ones included.
		m_BattleResult				= pIn.m_BattleResult;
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
		// The result byte is read by index as the first body byte, before the items.
		m_BattleResult = Read[iOffset];
		iOffset++;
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
		// The single increment counts the one result byte; the items then add fifty times the
		// first slot's width.
		iSum ++;
		if ( m_Data == null )
			m_Data = new ITEM_BASE_DATA[50];
		iSum += m_Data[0].Size() * 50;


		return iSum;
	}
};


//ExploreEndBattle_e

//ExploreRetireBattle_s
public class	JPPacketExploreRetireBattleReq : JPPacket
{
	public const short g_Type = 25990;
	
	/// <summary>
	/// Target ship then battle type, both 4 bytes, so the body is 8 bytes and, unlike the start
	/// request, carries no own-ship id.
	/// </summary>
	public int		m_TargetShipUID;
	public int		m_BattleType;
	
	public JPPacketExploreRetireBattleReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_TargetShipUID, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_BattleType, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketExploreRetireBattleReq pIn )
	{
		base.Set( pIn );
		m_TargetShipUID				= pIn.m_TargetShipUID;
		m_BattleType				= pIn.m_BattleType;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_TargetShipUID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_BattleType = BitConverter.ToInt32( Read, iOffset );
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


//ExploreRetireBattle_e

//ExploreRetireBattle_s
public class	JPPacketExploreRetireBattleAck : JPPacket
{
	public const short g_Type = 25991;
	
	public JPPacketExploreRetireBattleAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketExploreRetireBattleAck pIn )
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


//ExploreRetireBattle_e

//ExploreNewAlram_s
public class	JPPacketExploreNewAlramAck : JPPacket
{
	public const short g_Type = 26001;
	
	/// <summary>
	/// Sent as one raw byte, so the body is a single byte and Size adds 1.
	/// </summary>
	public byte		m_New;
	
	public JPPacketExploreNewAlramAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		Write[iOffset] = m_New;
		iOffset++;


		return iOffset;
	}


	public void Set( JPPacketExploreNewAlramAck pIn )
	{
		base.Set( pIn );
		m_New				= pIn.m_New;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		// Read takes the byte back by index, at the first byte after the base part.
		m_New = Read[iOffset];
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


//ExploreNewAlram_e

//RechargeExplorePoint_s
public class	JPPacketRechargeExplorePointReq : JPPacket
{
	/// <summary>
	/// A request with no body; Write, Read and Size only deal with the base part.
	/// </summary>
	public const short g_Type = 26010;
	
	public JPPacketRechargeExplorePointReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketRechargeExplorePointReq pIn )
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


//RechargeExplorePoint_e

//RechargeExplorePoint_s
public class	JPPacketRechargeExplorePointAck : JPPacket
{
	/// <summary>
	/// No body either; Set copies only the base part.
	/// </summary>
	public const short g_Type = 26011;
	
	public JPPacketRechargeExplorePointAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketRechargeExplorePointAck pIn )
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


//RechargeExplorePoint_e
