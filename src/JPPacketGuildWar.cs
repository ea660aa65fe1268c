/*
 * Serializes the guild-war request and acknowledgement packets to and from byte buffers, each
 * field at a fixed width. Every class extends JPPacket and holds a g_Type code, and each
 * acknowledgement code is one above its request's code. Write lays down the base packet first and
 * then every field in declaration order. Read consumes the same bytes in the same order, and Size
 * adds up the same widths so a buffer can be sized before Write is called. Arrays always have a
 * fixed length on the wire, and Set copies another instance of the same class field by field.
 */
using System;

//GetGuildWarMain_s
public class	JPPacketGetGuildWarMainReq : JPPacket
{
	/// <summary>
	/// Request code. The matching JPPacketGetGuildWarMainAck uses 25501.
	/// </summary>
	public const short g_Type = 25500;
	
	public int		m_GuildUID;
	
	public JPPacketGetGuildWarMainReq () : base() {}
	/// <summary>
	/// Returns the offset just past m_GuildUID: the starting iOffset, plus whatever base.Write
	/// returned, plus 4. The caller must supply a buffer with Size() bytes of room from iOffset.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		// iOffset is passed by value, so MUtil.Write cannot move the caller's offset. Every write
		// is followed by a manual bump of the field width, and that bump must stay in step with
		// Read and Size.
		MUtil.Write ( Write, m_GuildUID, iOffset );
		iOffset += 4;


		return iOffset;
	}


	/// <summary>
	/// Copies the base fields and then m_GuildUID. Only a value is copied, so this instance stays
	/// independent of pIn.
	/// </summary>
	public void Set( JPPacketGetGuildWarMainReq pIn )
	{
		base.Set( pIn );
		m_GuildUID				= pIn.m_GuildUID;
	}


	/// <summary>
	/// Mirrors Write. After the base fields it reads a 4-byte int with BitConverter, which uses the
	/// platform byte order and throws if fewer than 4 bytes remain from iOffset.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_GuildUID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;


		return iOffset;
	}


	/// <summary>
	/// Base size plus 4 for m_GuildUID. This must equal the number of bytes Write advances.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;


		return iSum;
	}
};


//GetGuildWarMain_e

//GetGuildWarMain_s
public class	JPPacketGetGuildWarMainAck : JPPacket
{
	/// <summary>
	/// The two guilds of the current war: the own guild and its opponent.
	/// </summary>
	public const short g_Type = 25501;
	
	/// <summary>
	/// Wire layout after the base is m_Season (2), m_Step (2), m_RemainTime (8), m_GuildWarIndex
	/// (4) and m_DataCount (2): 18 fixed bytes before the two GUILDWARGUILD entries.
	/// </summary>
	public Int16		m_Season;
	public Int16		m_Step;
	public long		m_RemainTime;
	public int		m_GuildWarIndex;
	/// <summary>
	/// Carried as a plain value only. Write and Read always process both array entries, whatever it
	/// holds.
	/// </summary>
	public Int16		m_DataCount;
	/// <summary>
	/// The length 2 is a fixed wire count that Write, Set, Read and Size all hard-code, so changing
	/// it here alone would break the layout.
	/// </summary>
	public GUILDWARGUILD[]		m_Data = new GUILDWARGUILD[2];
	
	public JPPacketGetGuildWarMainAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_Season, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_Step, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_RemainTime, iOffset );
		iOffset += 8;
		MUtil.Write ( Write, m_GuildWarIndex, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		// A null array is replaced by a new two-element array so the loop below has something to
		// index.
		if ( m_Data == null )
			m_Data = new GUILDWARGUILD[2];
		for( i_cnt = 0 ; i_cnt < 2 ; ++i_cnt )
		{
			// The entry's own Write return value is not used. The offset instead moves by the
			// entry's Size(), so that Size must match what the entry's Write lays down.
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// Copies the scalars, then each entry through the entry's own Set, so this instance keeps its
	/// own array rather than sharing pIn.m_Data. pIn.m_Data must hold at least two entries.
	/// </summary>
	public void Set( JPPacketGetGuildWarMainAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_Season				= pIn.m_Season;
		m_Step				= pIn.m_Step;
		m_RemainTime				= pIn.m_RemainTime;
		m_GuildWarIndex				= pIn.m_GuildWarIndex;
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new GUILDWARGUILD[2];
		for( i_cnt = 0 ; i_cnt < 2 ; ++i_cnt )
		{
			m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	/// <summary>
	/// Reads the fields in exactly Write's order and widths; any mismatch would shift every later
	/// field.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_Season = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_Step = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_RemainTime = BitConverter.ToInt64( Read, iOffset );
		iOffset += 8;
		m_GuildWarIndex = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new GUILDWARGUILD[2];
		for( i_cnt = 0 ; i_cnt < 2 ; ++i_cnt )
		{
			// Each entry reads into the existing array slot, and the offset moves by that entry's
			// Size(), as in Write.
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// The fixed part is 2+2+8+4+2 = 18 bytes after the base. For example, if an entry's Size()
	/// were 40, the total would be base + 18 + 80 = base + 98.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		iSum += 2;
		iSum += 8;
		iSum += 4;
		iSum += 2;
		if ( m_Data == null )
			m_Data = new GUILDWARGUILD[2];
		// Only the first entry is measured and multiplied by 2, so every entry must serialize to
		// the same size as m_Data[0].
		iSum += m_Data[0].Size() * 2;


		return iSum;
	}
};


//GetGuildWarMain_e

//SetGuildWarSlot_s
public class	JPPacketSetGuildWarSlotReq : JPPacket
{
	/// <summary>
	/// Request with a slot type and five int slot values. Its acknowledgement code is 25511.
	/// </summary>
	public const short g_Type = 25510;
	
	public int		m_SlotType;
	/// <summary>
	/// Always five ints on the wire. The loops in Write, Set and Read and the 4 * 5 in Size all
	/// rely on this length.
	/// </summary>
	public int[]		m_Slot = new int[5];
	
	public JPPacketSetGuildWarSlotReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_SlotType, iOffset );
		iOffset += 4;
		// If the array was cleared to null, Write still emits five ints, which come out as zeros
		// from the freshly created array.
		if ( m_Slot == null )
			m_Slot = new int[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			MUtil.Write ( Write, m_Slot[i_cnt], iOffset );
			iOffset += 4;
		}


		return iOffset;
	}


	/// <summary>
	/// Copies the five values one by one into this instance's own array, so later changes to
	/// pIn.m_Slot do not reach it. pIn.m_Slot must hold at least five ints.
	/// </summary>
	public void Set( JPPacketSetGuildWarSlotReq pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_SlotType				= pIn.m_SlotType;
		if ( m_Slot == null )
			m_Slot = new int[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_Slot[i_cnt] = pIn.m_Slot[i_cnt];
		}
	}


	/// <summary>
	/// Reads m_SlotType and then exactly five ints in Write's order, filling the existing array in
	/// place.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_SlotType = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		if ( m_Slot == null )
			m_Slot = new int[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_Slot[i_cnt] = BitConverter.ToInt32( Read, iOffset );
			iOffset += 4;
		}


		return iOffset;
	}


	/// <summary>
	/// Base + 4 for m_SlotType + 20 for the five slots, so 24 bytes past the base, matching Write's
	/// five 4-byte steps.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 4 * 5;


		return iSum;
	}
};


//SetGuildWarSlot_e

//SetGuildWarSlot_s
public class	JPPacketSetGuildWarSlotAck : JPPacket
{
	/// <summary>
	/// Acknowledgement with no fields of its own. Write, Read and Size only defer to the base, and
	/// Set copies only base fields.
	/// </summary>
	public const short g_Type = 25511;
	
	public JPPacketSetGuildWarSlotAck () : base() {}
	/// <summary>
	/// Returns the starting offset plus the base's returned value, with nothing appended after it.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketSetGuildWarSlotAck pIn )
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


//SetGuildWarSlot_e

//GetGuildWarBattleField_s
public class	JPPacketGetGuildWarBattleFieldReq : JPPacket
{
	/// <summary>
	/// m_MyTeam 0 asks for the own team and 1 for the enemy.
	/// </summary>
	public const short g_Type = 25520;
	
	public int		m_MyTeam;
	public int		m_GuildWarIndex;
	
	public JPPacketGetGuildWarBattleFieldReq () : base() {}
	/// <summary>
	/// Layout after the base is m_MyTeam (4) then m_GuildWarIndex (4), 8 bytes in all. Size below
	/// adds the same two widths.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_MyTeam, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_GuildWarIndex, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketGetGuildWarBattleFieldReq pIn )
	{
		base.Set( pIn );
		m_MyTeam				= pIn.m_MyTeam;
		m_GuildWarIndex				= pIn.m_GuildWarIndex;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_MyTeam = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_GuildWarIndex = BitConverter.ToInt32( Read, iOffset );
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


//GetGuildWarBattleField_e

//GetGuildWarBattleField_s
public class	JPPacketGetGuildWarBattleFieldAck : JPPacket
{
	/// <summary>
	/// Acknowledgement for request 25520. It carries nine counters and a fixed array of 50
	/// GUILDWARMEBER entries.
	/// </summary>
	public const short g_Type = 25521;
	
	/// <summary>
	/// Unlike the Int16 counters that follow, this field is 4 bytes on the wire, and Write, Read
	/// and Size all use that width.
	/// </summary>
	public int		m_MyTeam;
	public Int16		m_MyAttackCount;
	public Int16		m_MaxAttackCount;
	public Int16		m_MyTeamFinishAttackCount;
	public Int16		m_MyTeamTotalCount;
	/// <summary>
	/// The totals are Int16, so each value is limited to -32768..32767 on the wire.
	/// </summary>
	public Int16		m_MyTeamTotalHp;
	public Int16		m_EnermyFinishAttackCount;
	public Int16		m_EnermyTotalCount;
	public Int16		m_EnermyTotalHp;
	/// <summary>
	/// Carried as a plain value only. All 50 entries are written and read whatever it holds.
	/// </summary>
	public Int16		m_DataCount;
	public GUILDWARMEBER[]		m_Data = new GUILDWARMEBER[50];
	
	public JPPacketGetGuildWarBattleFieldAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_MyTeam, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_MyAttackCount, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_MaxAttackCount, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_MyTeamFinishAttackCount, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_MyTeamTotalCount, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_MyTeamTotalHp, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_EnermyFinishAttackCount, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_EnermyTotalCount, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_EnermyTotalHp, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new GUILDWARMEBER[50];
		// All 50 slots are written, so the packet length never depends on m_DataCount.
		for( i_cnt = 0 ; i_cnt < 50 ; ++i_cnt )
		{
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// Copies all ten scalars, then each of the 50 entries through its own Set. pIn.m_Data must
	/// hold at least 50 entries.
	/// </summary>
	public void Set( JPPacketGetGuildWarBattleFieldAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_MyTeam				= pIn.m_MyTeam;
		m_MyAttackCount				= pIn.m_MyAttackCount;
		m_MaxAttackCount				= pIn.m_MaxAttackCount;
		m_MyTeamFinishAttackCount				= pIn.m_MyTeamFinishAttackCount;
		m_MyTeamTotalCount				= pIn.m_MyTeamTotalCount;
		m_MyTeamTotalHp				= pIn.m_MyTeamTotalHp;
		m_EnermyFinishAttackCount				= pIn.m_EnermyFinishAttackCount;
		m_EnermyTotalCount				= pIn.m_EnermyTotalCount;
		m_EnermyTotalHp				= pIn.m_EnermyTotalHp;
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new GUILDWARMEBER[50];
		for( i_cnt = 0 ; i_cnt < 50 ; ++i_cnt )
		{
			m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	/// <summary>
	/// Reads the 4-byte m_MyTeam, then nine Int16 values, then 50 entries, in Write's exact order.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_MyTeam = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_MyAttackCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_MaxAttackCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_MyTeamFinishAttackCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_MyTeamTotalCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_MyTeamTotalHp = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_EnermyFinishAttackCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_EnermyTotalCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_EnermyTotalHp = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new GUILDWARMEBER[50];
		for( i_cnt = 0 ; i_cnt < 50 ; ++i_cnt )
		{
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// The fixed part is 4 for m_MyTeam plus nine Int16 fields at 2 each, 22 bytes. For example,
	/// with an entry Size() of 30 the total is base + 22 + 1500.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 2;
		iSum += 2;
		iSum += 2;
		iSum += 2;
		iSum += 2;
		iSum += 2;
		iSum += 2;
		iSum += 2;
		iSum += 2;
		if ( m_Data == null )
			m_Data = new GUILDWARMEBER[50];
		// m_Data[0].Size() stands in for the size of every entry, so all 50 must serialize alike.
		iSum += m_Data[0].Size() * 50;


		return iSum;
	}
};


//GetGuildWarBattleField_e

//GetGuildWarBattleProfile_s
public class	JPPacketGetGuildWarBattleProfileReq : JPPacket
{
	public const short g_Type = 25530;
	
	public Int16		m_BattleFieldIndex;
	public int		m_MyTeam;
	public int		m_GuildWarIndex;
	
	public JPPacketGetGuildWarBattleProfileReq () : base() {}
	/// <summary>
	/// Layout after the base is m_BattleFieldIndex (2), m_MyTeam (4) and m_GuildWarIndex (4), 10
	/// bytes in all, as Size adds up.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_BattleFieldIndex, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_MyTeam, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_GuildWarIndex, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketGetGuildWarBattleProfileReq pIn )
	{
		base.Set( pIn );
		m_BattleFieldIndex				= pIn.m_BattleFieldIndex;
		m_MyTeam				= pIn.m_MyTeam;
		m_GuildWarIndex				= pIn.m_GuildWarIndex;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_BattleFieldIndex = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_MyTeam = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_GuildWarIndex = BitConverter.ToInt32( Read, iOffset );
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


//GetGuildWarBattleProfile_e

//GetGuildWarBattleProfile_s
public class	JPPacketGetGuildWarBattleProfileAck : JPPacket
{
	/// <summary>
	/// Acknowledgement for request 25530. It carries a fixed header, then eight arrays of five
	/// entries each.
	/// </summary>
	public const short g_Type = 25531;
	
	public Int16		m_BattleFieldIndex;
	public int		m_UserLevel;
	/// <summary>
	/// Takes a fixed 64-byte field on the wire whatever the string's length, since the offset
	/// always moves by 64 after WriteString and ReadString.
	/// </summary>
	public String	m_NickName;
	public int		m_LeaderTID;
	public int		m_LeaderCostumeTID;
	public Int16		m_MyTeamAttekedSlotCount;
	/// <summary>
	/// Wire order follows the declaration order: two enemy character arrays, four 5-byte arrays,
	/// then two own-team character arrays.
	/// </summary>
	public DB_CHARACTER_DATA[]		m_EnermySlot1 = new DB_CHARACTER_DATA[5];
	public DB_CHARACTER_DATA[]		m_EnermySlot2 = new DB_CHARACTER_DATA[5];
	/// <summary>
	/// One byte per slot, so each value is limited to 0..255.
	/// </summary>
	public byte[]		m_EnermyHP1 = new byte[5];
	public byte[]		m_EnermyHP2 = new byte[5];
	public byte[]		m_EnermySP1 = new byte[5];
	public byte[]		m_EnermySP2 = new byte[5];
	public DB_CHARACTER_DATA[]		m_MyTeamSlot1 = new DB_CHARACTER_DATA[5];
	public DB_CHARACTER_DATA[]		m_MyTeamSlot2 = new DB_CHARACTER_DATA[5];
	
	public JPPacketGetGuildWarBattleProfileAck () : base() {}
	/// <summary>
	/// After the 80-byte fixed header (2+4+64+4+4+2), the eight five-element arrays follow in
	/// declaration order.
	/// </summary>
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_BattleFieldIndex, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_UserLevel, iOffset );
		iOffset += 4;
		MUtil.WriteString( Write, m_NickName, iOffset, 64 );
		iOffset += 64;
		MUtil.Write ( Write, m_LeaderTID, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_LeaderCostumeTID, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_MyTeamAttekedSlotCount, iOffset );
		iOffset += 2;
		if ( m_EnermySlot1 == null )
			m_EnermySlot1 = new DB_CHARACTER_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			// Character entries advance the offset by their own Size(); the return value of their
			// Write is not used.
			m_EnermySlot1[i_cnt].Write(Write, iOffset);
			iOffset += m_EnermySlot1[i_cnt].Size();
		}
		if ( m_EnermySlot2 == null )
			m_EnermySlot2 = new DB_CHARACTER_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_EnermySlot2[i_cnt].Write(Write, iOffset);
			iOffset += m_EnermySlot2[i_cnt].Size();
		}
		if ( m_EnermyHP1 == null )
			m_EnermyHP1 = new byte[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			// Byte arrays go straight into the buffer one byte at a time, with no helper call.
			Write[iOffset] = m_EnermyHP1[i_cnt];
			iOffset++;
		}
		if ( m_EnermyHP2 == null )
			m_EnermyHP2 = new byte[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			Write[iOffset] = m_EnermyHP2[i_cnt];
			iOffset++;
		}
		if ( m_EnermySP1 == null )
			m_EnermySP1 = new byte[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			Write[iOffset] = m_EnermySP1[i_cnt];
			iOffset++;
		}
		if ( m_EnermySP2 == null )
			m_EnermySP2 = new byte[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			Write[iOffset] = m_EnermySP2[i_cnt];
			iOffset++;
		}
		if ( m_MyTeamSlot1 == null )
			m_MyTeamSlot1 = new DB_CHARACTER_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_MyTeamSlot1[i_cnt].Write(Write, iOffset);
			iOffset += m_MyTeamSlot1[i_cnt].Size();
		}
		if ( m_MyTeamSlot2 == null )
			m_MyTeamSlot2 = new DB_CHARACTER_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_MyTeamSlot2[i_cnt].Write(Write, iOffset);
			iOffset += m_MyTeamSlot2[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// Copies each scalar and copies all eight arrays element by element. m_NickName is shared as a
	/// reference, which has no effect on copying because strings are immutable. Each array in pIn
	/// needs at least five entries.
	/// </summary>
	public void Set( JPPacketGetGuildWarBattleProfileAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_BattleFieldIndex				= pIn.m_BattleFieldIndex;
		m_UserLevel				= pIn.m_UserLevel;
		m_NickName				= pIn.m_NickName;
		m_LeaderTID				= pIn.m_LeaderTID;
		m_LeaderCostumeTID				= pIn.m_LeaderCostumeTID;
		m_MyTeamAttekedSlotCount				= pIn.m_MyTeamAttekedSlotCount;
		if ( m_EnermySlot1 == null )
			m_EnermySlot1 = new DB_CHARACTER_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_EnermySlot1[i_cnt].Set(pIn.m_EnermySlot1[i_cnt]);
		}
		if ( m_EnermySlot2 == null )
			m_EnermySlot2 = new DB_CHARACTER_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_EnermySlot2[i_cnt].Set(pIn.m_EnermySlot2[i_cnt]);
		}
		if ( m_EnermyHP1 == null )
			m_EnermyHP1 = new byte[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_EnermyHP1[i_cnt] = pIn.m_EnermyHP1[i_cnt];
		}
		if ( m_EnermyHP2 == null )
			m_EnermyHP2 = new byte[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_EnermyHP2[i_cnt] = pIn.m_EnermyHP2[i_cnt];
		}
		if ( m_EnermySP1 == null )
			m_EnermySP1 = new byte[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_EnermySP1[i_cnt] = pIn.m_EnermySP1[i_cnt];
		}
		if ( m_EnermySP2 == null )
			m_EnermySP2 = new byte[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_EnermySP2[i_cnt] = pIn.m_EnermySP2[i_cnt];
		}
		if ( m_MyTeamSlot1 == null )
			m_MyTeamSlot1 = new DB_CHARACTER_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_MyTeamSlot1[i_cnt].Set(pIn.m_MyTeamSlot1[i_cnt]);
		}
		if ( m_MyTeamSlot2 == null )
			m_MyTeamSlot2 = new DB_CHARACTER_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_MyTeamSlot2[i_cnt].Set(pIn.m_MyTeamSlot2[i_cnt]);
		}
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_BattleFieldIndex = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_UserLevel = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		// Consumes the same 64-byte window that WriteString fills. The offset moves by 64 whatever
		// string comes back.
		m_NickName = MUtil.ReadString( Read, iOffset, 64 );
		iOffset += 64;
		m_LeaderTID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_LeaderCostumeTID = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_MyTeamAttekedSlotCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_EnermySlot1 == null )
			m_EnermySlot1 = new DB_CHARACTER_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_EnermySlot1[i_cnt].Read(Read, iOffset);
			iOffset += m_EnermySlot1[i_cnt].Size();
		}
		if ( m_EnermySlot2 == null )
			m_EnermySlot2 = new DB_CHARACTER_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_EnermySlot2[i_cnt].Read(Read, iOffset);
			iOffset += m_EnermySlot2[i_cnt].Size();
		}
		if ( m_EnermyHP1 == null )
			m_EnermyHP1 = new byte[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			// A raw byte read. An index past the end of Read throws IndexOutOfRangeException.
			m_EnermyHP1[i_cnt] = Read[iOffset];
			iOffset++;
		}
		if ( m_EnermyHP2 == null )
			m_EnermyHP2 = new byte[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_EnermyHP2[i_cnt] = Read[iOffset];
			iOffset++;
		}
		if ( m_EnermySP1 == null )
			m_EnermySP1 = new byte[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_EnermySP1[i_cnt] = Read[iOffset];
			iOffset++;
		}
		if ( m_EnermySP2 == null )
			m_EnermySP2 = new byte[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_EnermySP2[i_cnt] = Read[iOffset];
			iOffset++;
		}
		if ( m_MyTeamSlot1 == null )
			m_MyTeamSlot1 = new DB_CHARACTER_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_MyTeamSlot1[i_cnt].Read(Read, iOffset);
			iOffset += m_MyTeamSlot1[i_cnt].Size();
		}
		if ( m_MyTeamSlot2 == null )
			m_MyTeamSlot2 = new DB_CHARACTER_DATA[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_MyTeamSlot2[i_cnt].Read(Read, iOffset);
			iOffset += m_MyTeamSlot2[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// The fixed part is 80 bytes, the four byte arrays add 20, and the four character arrays add
	/// 20 times one entry's Size(). For example, an entry Size() of 50 gives base + 80 + 20 + 1000
	/// = base + 1100.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		iSum += 4;
		iSum += 64;
		iSum += 4;
		iSum += 4;
		iSum += 2;
		if ( m_EnermySlot1 == null )
			m_EnermySlot1 = new DB_CHARACTER_DATA[5];
		// Each character array is measured by its first entry only, so every entry must share that
		// size.
		iSum += m_EnermySlot1[0].Size() * 5;
		if ( m_EnermySlot2 == null )
			m_EnermySlot2 = new DB_CHARACTER_DATA[5];
		iSum += m_EnermySlot2[0].Size() * 5;
		iSum += 1 * 5;
		iSum += 1 * 5;
		iSum += 1 * 5;
		iSum += 1 * 5;
		if ( m_MyTeamSlot1 == null )
			m_MyTeamSlot1 = new DB_CHARACTER_DATA[5];
		iSum += m_MyTeamSlot1[0].Size() * 5;
		if ( m_MyTeamSlot2 == null )
			m_MyTeamSlot2 = new DB_CHARACTER_DATA[5];
		iSum += m_MyTeamSlot2[0].Size() * 5;


		return iSum;
	}
};


//GetGuildWarBattleProfile_e

//SetGuildWarStartBattle_s
public class	JPPacketSetGuildWarStartBattleReq : JPPacket
{
	public const short g_Type = 25540;
	
	/// <summary>
	/// Layout after the base is three Int16 fields, then m_GuildWarIndex: 2+2+2+4 = 10 bytes.
	/// </summary>
	public Int16		m_BattleFieldIndex;
	public Int16		m_AttackSlot;
	public Int16		m_DefenseSlot;
	public int		m_GuildWarIndex;
	
	public JPPacketSetGuildWarStartBattleReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_BattleFieldIndex, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_AttackSlot, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_DefenseSlot, iOffset );
		iOffset += 2;
		MUtil.Write ( Write, m_GuildWarIndex, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketSetGuildWarStartBattleReq pIn )
	{
		base.Set( pIn );
		m_BattleFieldIndex				= pIn.m_BattleFieldIndex;
		m_AttackSlot				= pIn.m_AttackSlot;
		m_DefenseSlot				= pIn.m_DefenseSlot;
		m_GuildWarIndex				= pIn.m_GuildWarIndex;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_BattleFieldIndex = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_AttackSlot = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_DefenseSlot = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		m_GuildWarIndex = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 2;
		iSum += 2;
		iSum += 2;
		iSum += 4;


		return iSum;
	}
};


//SetGuildWarStartBattle_e

//SetGuildWarStartBattle_s
public class	JPPacketSetGuildWarStartBattleAck : JPPacket
{
	public const short g_Type = 25541;
	
	/// <summary>
	/// Two five-byte arrays written back to back, HP first and then SP, so the body is exactly 10
	/// bytes.
	/// </summary>
	public byte[]		m_EnermyHP = new byte[5];
	public byte[]		m_EnermySP = new byte[5];
	
	public JPPacketSetGuildWarStartBattleAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		// A null array is recreated as five zero bytes, so Write still emits the full 10 bytes.
		if ( m_EnermyHP == null )
			m_EnermyHP = new byte[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			Write[iOffset] = m_EnermyHP[i_cnt];
			iOffset++;
		}
		if ( m_EnermySP == null )
			m_EnermySP = new byte[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			Write[iOffset] = m_EnermySP[i_cnt];
			iOffset++;
		}


		return iOffset;
	}


	/// <summary>
	/// Copies the ten bytes into this instance's own arrays. Each of pIn's two arrays must hold at
	/// least five bytes.
	/// </summary>
	public void Set( JPPacketSetGuildWarStartBattleAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		if ( m_EnermyHP == null )
			m_EnermyHP = new byte[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_EnermyHP[i_cnt] = pIn.m_EnermyHP[i_cnt];
		}
		if ( m_EnermySP == null )
			m_EnermySP = new byte[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_EnermySP[i_cnt] = pIn.m_EnermySP[i_cnt];
		}
	}


	/// <summary>
	/// Reads ten raw bytes in the same HP-then-SP order, overwriting the existing arrays in place.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		if ( m_EnermyHP == null )
			m_EnermyHP = new byte[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_EnermyHP[i_cnt] = Read[iOffset];
			iOffset++;
		}
		if ( m_EnermySP == null )
			m_EnermySP = new byte[5];
		for( i_cnt = 0 ; i_cnt < 5 ; ++i_cnt )
		{
			m_EnermySP[i_cnt] = Read[iOffset];
			iOffset++;
		}


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 1 * 5;
		iSum += 1 * 5;


		return iSum;
	}
};


//SetGuildWarStartBattle_e

//SetGuildWarEndBattle_s
public class	JPPacketSetGuildWarEndBattleReq : JPPacket
{
	public const short g_Type = 25550;
	
	/// <summary>
	/// The only field is a 4-byte index, so Size is base + 4.
	/// </summary>
	public int		m_GuildWarIndex;
	
	public JPPacketSetGuildWarEndBattleReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_GuildWarIndex, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketSetGuildWarEndBattleReq pIn )
	{
		base.Set( pIn );
		m_GuildWarIndex				= pIn.m_GuildWarIndex;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_GuildWarIndex = BitConverter.ToInt32( Read, iOffset );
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


//SetGuildWarEndBattle_e

//SetGuildWarEndBattle_s
public class	JPPacketSetGuildWarEndBattleAck : JPPacket
{
	public const short g_Type = 25551;
	
	/// <summary>
	/// A single Int16, so the body is 2 bytes after the base.
	/// </summary>
	public Int16		m_RemainAttackCount;
	
	public JPPacketSetGuildWarEndBattleAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_RemainAttackCount, iOffset );
		iOffset += 2;


		return iOffset;
	}


	public void Set( JPPacketSetGuildWarEndBattleAck pIn )
	{
		base.Set( pIn );
		m_RemainAttackCount				= pIn.m_RemainAttackCount;
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		iOffset += base.Read ( Read, iOffset );
		m_RemainAttackCount = BitConverter.ToInt16( Read, iOffset );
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


//SetGuildWarEndBattle_e

//GetGuildWarRank_s
public class	JPPacketGetGuildWarRankReq : JPPacket
{
	public const short g_Type = 25560;
	
	/// <summary>
	/// A 4-byte page number. JPPacketGetGuildWarRankAck has an m_Page field of the same width.
	/// </summary>
	public int		m_Page;
	
	public JPPacketGetGuildWarRankReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_Page, iOffset );
		iOffset += 4;


		return iOffset;
	}


	public void Set( JPPacketGetGuildWarRankReq pIn )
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


//GetGuildWarRank_e

//GetGuildWarRank_s
public class	JPPacketGetGuildWarRankAck : JPPacket
{
	public const short g_Type = 25561;
	
	public int		m_Page;
	public Int16		m_DataCount;
	/// <summary>
	/// Twenty fixed entries on the wire. m_DataCount travels as a separate value and does not limit
	/// any loop.
	/// </summary>
	public GUILDWAR_RANKING_DATA[]		m_Data = new GUILDWAR_RANKING_DATA[20];
	
	public JPPacketGetGuildWarRankAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		MUtil.Write ( Write, m_Page, iOffset );
		iOffset += 4;
		MUtil.Write ( Write, m_DataCount, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new GUILDWAR_RANKING_DATA[20];
		// All 20 entries are written, so the body length is the same whatever m_DataCount says.
		for( i_cnt = 0 ; i_cnt < 20 ; ++i_cnt )
		{
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// Copies m_Page, m_DataCount and all 20 entries through each entry's Set. pIn.m_Data must hold
	/// at least 20 entries.
	/// </summary>
	public void Set( JPPacketGetGuildWarRankAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		m_Page				= pIn.m_Page;
		m_DataCount				= pIn.m_DataCount;
		if ( m_Data == null )
			m_Data = new GUILDWAR_RANKING_DATA[20];
		for( i_cnt = 0 ; i_cnt < 20 ; ++i_cnt )
		{
			m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	/// <summary>
	/// Reads m_Page (4) and m_DataCount (2), then exactly 20 entries, in Write's order.
	/// </summary>
	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		m_Page = BitConverter.ToInt32( Read, iOffset );
		iOffset += 4;
		m_DataCount = BitConverter.ToInt16( Read, iOffset );
		iOffset += 2;
		if ( m_Data == null )
			m_Data = new GUILDWAR_RANKING_DATA[20];
		for( i_cnt = 0 ; i_cnt < 20 ; ++i_cnt )
		{
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	/// <summary>
	/// Base + 4 + 2 + 20 times one entry's size. For example, an entry Size() of 36 gives base + 6
	/// + 720 = base + 726.
	/// </summary>
	public override int Size( ) 
	{
		int iSum = base.Size( );
		iSum += 4;
		iSum += 2;
		if ( m_Data == null )
			m_Data = new GUILDWAR_RANKING_DATA[20];
		iSum += m_Data[0].Size() * 20;


		return iSum;
	}
};


//GetGuildWarRank_e

//GetGuildWarRecord_s
public class	JPPacketGetGuildWarRecordReq : JPPacket
{
	/// <summary>
	/// Request with no body of its own. Write, Read and Size defer wholly to the base.
	/// </summary>
	public const short g_Type = 25570;
	
	public JPPacketGetGuildWarRecordReq () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		iOffset += base.Write ( Write, iOffset );


		return iOffset;
	}


	public void Set( JPPacketGetGuildWarRecordReq pIn )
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


//GetGuildWarRecord_e

//GetGuildWarRecord_s
public class	JPPacketGetGuildWarRecordAck : JPPacket
{
	/// <summary>
	/// The last seven wars of the own guild; unused rows have an empty guild name.
	/// </summary>
	public const short g_Type = 25571;
	
	/// <summary>
	/// Seven entries with no count field beside them. Write, Set, Read and Size all hard-code 7.
	/// </summary>
	public GUILDWAR_RANKING_DATA[]		m_Data = new GUILDWAR_RANKING_DATA[7];
	
	public JPPacketGetGuildWarRecordAck () : base() {}
	public override int Write ( byte[] Write, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Write ( Write, iOffset );
		if ( m_Data == null )
			m_Data = new GUILDWAR_RANKING_DATA[7];
		// All seven entries are written in order, each advancing the offset by its own Size().
		for( i_cnt = 0 ; i_cnt < 7 ; ++i_cnt )
		{
			m_Data[i_cnt].Write(Write, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public void Set( JPPacketGetGuildWarRecordAck pIn )
	{
		int i_cnt	= 0;
		
		base.Set( pIn );
		if ( m_Data == null )
			m_Data = new GUILDWAR_RANKING_DATA[7];
		for( i_cnt = 0 ; i_cnt < 7 ; ++i_cnt )
		{
			// Copies each entry through its own Set, so pIn.m_Data must hold at least seven
			// entries.
			m_Data[i_cnt].Set(pIn.m_Data[i_cnt]);
		}
	}


	public override int Read ( byte[] Read, int iOffset )
	{
		int i_cnt	= 0;
		
		iOffset += base.Read ( Read, iOffset );
		if ( m_Data == null )
			m_Data = new GUILDWAR_RANKING_DATA[7];
		for( i_cnt = 0 ; i_cnt < 7 ; ++i_cnt )
		{
			// Fills the seven existing slots in place, advancing by each entry's Size() as Write
			// does.
			m_Data[i_cnt].Read(Read, iOffset);
			iOffset += m_Data[i_cnt].Size();
		}


		return iOffset;
	}


	public override int Size( ) 
	{
		int iSum = base.Size( );
		if ( m_Data == null )
			m_Data = new GUILDWAR_RANKING_DATA[7];
		// Measured from m_Data[0] only. For example, an entry Size() of 36 gives base + 252.
		iSum += m_Data[0].Size() * 7;


		return iSum;
	}
};


//GetGuildWarRecord_e
