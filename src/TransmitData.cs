/*
 * Packs fixed-layout records into byte arrays and unpacks them again. Each struct has Write, Read,
 * Set and Size. Write stores its fields into a caller's buffer at an offset and returns the offset
 * just past them. Read decodes the same fields in the same order. Set copies field by field, and
 * Size returns the byte count that Write and Read advance by. Fields are laid back to back with no
 * padding and no length prefix, so the field order in Write and Read and the constants in Size
 * must stay in step. Larger structs nest smaller ones and step past each nested record by its
 * Size(). Fixed-count arrays are allocated when still null, so a default-valued struct can be
 * written.
 */
using UnityEngine;

/// <summary>
/// Date and time record of eight 16-bit fields, 16 bytes, written in declaration order from m_Year
/// to m_WDay.
/// </summary>
public struct DATE_DATA
{
	public short m_Year;
	public short m_Month;
	public short m_Day;

	public short m_Hour;
	public short m_Minute;
	public short m_Second;
	public short m_MilliSecond;

	public short m_WDay;

	/// <summary>
	/// Writes each field as 2 bytes and returns the offset after the last one; starting at offset
	/// 10 it returns 26. The buffer needs Size() bytes of room from iOffset.
	/// </summary>
	public int Write( byte[] Write, int iOffset )
	{
		MUtil.Write( Write, m_Year, iOffset );		iOffset += 2;
		MUtil.Write( Write, m_Month, iOffset );		iOffset += 2;
		MUtil.Write( Write, m_Day, iOffset );		iOffset += 2;
		MUtil.Write( Write, m_Hour, iOffset );		iOffset += 2;
		MUtil.Write( Write, m_Minute, iOffset );		iOffset += 2;
		MUtil.Write( Write, m_Second, iOffset );		iOffset += 2;
		MUtil.Write( Write, m_MilliSecond, iOffset );		iOffset += 2;
		MUtil.Write( Write, m_WDay, iOffset );		iOffset += 2;
		
		return iOffset;
	}

	public void Set( DATE_DATA pIn )
	{
		m_Year = pIn.m_Year;
		m_Month = pIn.m_Month;
		m_Day = pIn.m_Day;
		m_Hour = pIn.m_Hour;
		m_Minute = pIn.m_Minute;
		m_Second = pIn.m_Second;
		m_MilliSecond = pIn.m_MilliSecond;
		m_WDay = pIn.m_WDay;
	}

	/// <summary>
	/// Mirror of Write, decoding with BitConverter in the platform's byte order and returning the
	/// offset after the record. BitConverter throws if fewer than 2 bytes remain for any field.
	/// </summary>
	public int Read( byte[] Read, int iOffset )
	{
		m_Year = System.BitConverter.ToInt16( Read, iOffset );		iOffset += 2; 
		m_Month = System.BitConverter.ToInt16( Read, iOffset );		iOffset += 2; 
		m_Day = System.BitConverter.ToInt16( Read, iOffset );		iOffset += 2; 
		m_Hour = System.BitConverter.ToInt16( Read, iOffset );		iOffset += 2; 
		m_Minute = System.BitConverter.ToInt16( Read, iOffset );		iOffset += 2; 
		m_Second = System.BitConverter.ToInt16( Read, iOffset );		iOffset += 2; 
		m_MilliSecond = System.BitConverter.ToInt16( Read, iOffset );		iOffset += 2; 
		m_WDay = System.BitConverter.ToInt16( Read, iOffset );		iOffset += 2; 

		return iOffset;
	}

	/// <summary>
	/// Eight 2-byte fields give 16, which must equal the total advance of Write and Read.
	/// </summary>
	public int Size()
	{
		int iSize = 0; 
		iSize += 2;		iSize += 2;		iSize += 2;		iSize += 2;		iSize += 2;		iSize += 2;		iSize += 2;		iSize += 2;
		
		return iSize;
	}
}

/// <summary>
/// Reward record with a fixed block of nine int arguments, 44 bytes: 4 + 4 + 9 × 4.
/// </summary>
public struct TUTORIAL_REWARD_DATA
{
	public int m_ItemTID;
	public int m_ItemCount;
	public int[] m_Argument;

	public int Write( byte[] Write, int iOffset )
	{
		int i = 0;
		
		MUtil.Write( Write, m_ItemTID, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_ItemCount, iOffset );		iOffset += 4;
		
		// A null argument array is replaced by nine zeros so a default struct can be written. This
		// assigns the field, so Write changes the struct it is called on.
		if( m_Argument == null )
		{
			m_Argument = new int[9];
		}
		// Exactly nine entries are written whatever the array's length. A shorter non-null array
		// throws IndexOutOfRangeException, and extra entries are ignored.
		for( i=0; i<9; i++ )
		{
			MUtil.Write( Write, m_Argument[i], iOffset );		iOffset += 4;
		}
		
		return iOffset;
	}

	/// <summary>
	/// Copies values element by element into this struct's own array instead of taking pIn's
	/// reference, and pIn.m_Argument must be non-null with at least nine entries. A struct assigned
	/// from another shares its array, so a copy into that shared array shows in both.
	/// </summary>
	public void Set( TUTORIAL_REWARD_DATA pIn )
	{
		int i=0;
		
		m_ItemTID = pIn.m_ItemTID;
		m_ItemCount = pIn.m_ItemCount;
		
		if( m_Argument == null )
		{
			m_Argument = new int[9];
		}
		for( i=0; i<9; i++ )
		{
			m_Argument[i] = pIn.m_Argument[i];
		}
	}

	public int Read( byte[] Read, int iOffset )
	{
		int i=0;
		
		m_ItemTID = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_ItemCount = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		
		// An existing array is reused and overwritten in place; only a null one is allocated.
		if( m_Argument == null )
		{
			m_Argument = new int[9];
		}
		for( i=0; i<9; i++ )
		{
			m_Argument[i] = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		}

		return iOffset;
	}

	public int Size()
	{
		int iSize = 0; 
		// 36 is the nine 4-byte arguments, for 44 in total.
		iSize += 4;		iSize += 4;		iSize += 36;
		
		return iSize;
	}
}

/// <summary>
/// Fourteen int fields packed in declaration order, 56 bytes.
/// </summary>
public struct SPAWN_DATA
{
	public int m_Index;
	public int m_ItemTID;
	public int m_ItemRare;
	public int m_ItemGrade;
	public int m_ItemLevel;
	public int m_ItemSkillLevel;
	public int m_ItemAttackExtend;
	public int m_ItemDefExtend;
	public int m_ItemHPExtend;
	public int m_ItemDisplayID;
	public int m_ScaleRate;
	public int m_PassiveSkillID;
	public int m_Boss;
	public int m_PahaseID;

	/// <summary>
	/// Every field advances by 4. Reordering either Write or Read alone would shift every later
	/// field and decode wrong values.
	/// </summary>
	public int Write( byte[] Write, int iOffset )
	{
		MUtil.Write( Write, m_Index, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_ItemTID, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_ItemRare, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_ItemGrade, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_ItemLevel, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_ItemSkillLevel, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_ItemAttackExtend, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_ItemDefExtend, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_ItemHPExtend, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_ItemDisplayID, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_ScaleRate, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_PassiveSkillID, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_Boss, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_PahaseID, iOffset );		iOffset += 4;
		
		return iOffset;
	}

	public void Set( SPAWN_DATA pIn )
	{
		m_Index = pIn.m_Index;
		m_ItemTID = pIn.m_ItemTID;
		m_ItemRare = pIn.m_ItemRare;
		m_ItemGrade = pIn.m_ItemGrade;
		m_ItemLevel = pIn.m_ItemLevel;
		m_ItemSkillLevel = pIn.m_ItemSkillLevel;
		m_ItemAttackExtend = pIn.m_ItemAttackExtend;
		m_ItemDefExtend = pIn.m_ItemDefExtend;
		m_ItemHPExtend = pIn.m_ItemHPExtend;
		m_ItemDisplayID = pIn.m_ItemDisplayID;
		m_ScaleRate = pIn.m_ScaleRate;
		m_PassiveSkillID = pIn.m_PassiveSkillID;
		m_Boss = pIn.m_Boss;
		m_PahaseID = pIn.m_PahaseID;
	}

	public int Read( byte[] Read, int iOffset )
	{
		m_Index = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_ItemTID = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_ItemRare = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_ItemGrade = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_ItemLevel = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_ItemSkillLevel = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_ItemAttackExtend = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_ItemDefExtend = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_ItemHPExtend = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_ItemDisplayID = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_ScaleRate = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_PassiveSkillID = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_Boss = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_PahaseID = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		
		return iOffset;
	}

	public int Size()
	{
		int iSize = 0; 
		// 14 × 4 = 56.
		iSize += 4;		iSize += 4;		iSize += 4;		iSize += 4;		iSize += 4;		iSize += 4;		iSize += 4;		iSize += 4;		iSize += 4;		iSize += 4;		iSize += 4;		iSize += 4;		iSize += 4;		iSize += 4;
		
		return iSize;
	}
}

/// <summary>
/// Four ints followed by one flag byte, 17 bytes with no padding, so a record placed right after
/// this one starts at an odd offset when this one starts at an even one.
/// </summary>
public struct DROP_PROBABILITY_DATA
{
	public int m_ItemTID;
	public int m_MinCount;
	public int m_MaxCount;
	public int m_Probability;
	public byte m_FirstFlag;

	public int Write( byte[] Write, int iOffset )
	{
		MUtil.Write( Write, m_ItemTID, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_MinCount, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_MaxCount, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_Probability, iOffset );		iOffset += 4;
		// The flag is stored as a raw byte directly into the buffer, not through MUtil.
		Write[iOffset] = m_FirstFlag;		iOffset += 1;
		
		return iOffset;
	}

	public void Set( DROP_PROBABILITY_DATA pIn )
	{
		m_ItemTID = pIn.m_ItemTID;
		m_MinCount = pIn.m_MinCount;
		m_MaxCount = pIn.m_MaxCount;
		m_Probability = pIn.m_Probability;
		m_FirstFlag = pIn.m_FirstFlag;
	}

	public int Read( byte[] Read, int iOffset )
	{
		m_ItemTID = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_MinCount = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_MaxCount = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_Probability = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		// Reads the single flag byte; a record that ends at the buffer's last byte still decodes
		// because only one byte is needed.
		m_FirstFlag = Read[iOffset];		iOffset += 1; 

		return iOffset;
	}

	public int Size()
	{
		int iSize = 0; 
		iSize += 4;		iSize += 4;		iSize += 4;		iSize += 4;		iSize += 1;
		
		return iSize;
	}
}

/// <summary>
/// Mixed-width record of two ints, one 8-byte long and one int, 20 bytes; m_Total occupies bytes 8
/// to 15 from the record start.
/// </summary>
public struct SIMULATE_DATA
{
	public int m_ItemTID;
	public int m_ItemCount;
	public long m_Total;
	public int m_Count;

	public int Write( byte[] Write, int iOffset )
	{
		MUtil.Write( Write, m_ItemTID, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_ItemCount, iOffset );		iOffset += 4;
		// The long argument selects the 8-byte overload of MUtil.Write, so the offset moves by 8
		// here, not 4.
		MUtil.Write( Write, m_Total, iOffset );		iOffset += 8;
		MUtil.Write( Write, m_Count, iOffset );		iOffset += 4;
		
		return iOffset;
	}

	public void Set( SIMULATE_DATA pIn )
	{
		m_ItemTID = pIn.m_ItemTID;
		m_ItemCount = pIn.m_ItemCount;
		m_Total = pIn.m_Total;
		m_Count = pIn.m_Count;
	}

	public int Read( byte[] Read, int iOffset )
	{
		m_ItemTID = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_ItemCount = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		// ToInt64 must pair with the 8-byte advance; reading it as an int would misplace m_Count.
		m_Total = System.BitConverter.ToInt64( Read, iOffset );		iOffset += 8; 
		m_Count = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 

		return iOffset;
	}

	public int Size()
	{
		int iSize = 0; 
		iSize += 4;		iSize += 4;		iSize += 8;		iSize += 4;
		
		return iSize;
	}
}

/// <summary>
/// Three ints, 12 bytes.
/// </summary>
public struct RAID_REWARD_DATA
{
	public int m_DamageMax;
	public int m_ItemTID;
	public int m_EventItemTID;

	public int Write( byte[] Write, int iOffset )
	{
		MUtil.Write( Write, m_DamageMax, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_ItemTID, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_EventItemTID, iOffset );		iOffset += 4;
		
		return iOffset;
	}

	public void Set( RAID_REWARD_DATA pIn )
	{
		m_DamageMax = pIn.m_DamageMax;
		m_ItemTID = pIn.m_ItemTID;
		m_EventItemTID = pIn.m_EventItemTID;
	}

	public int Read( byte[] Read, int iOffset )
	{
		m_DamageMax = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_ItemTID = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_EventItemTID = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 

		return iOffset;
	}

	public int Size()
	{
		int iSize = 0; 
		iSize += 4;		iSize += 4;		iSize += 4;
		
		return iSize;
	}
}

/// <summary>
/// Option entry of 9 bytes: a type byte, then two ints. Those ints start one byte after the record
/// start, which BitConverter reads without needing alignment.
/// </summary>
public struct DB_EQUIPMENT_OPTION_DATA
{
	public byte m_Type;
	public int m_Base;
	public int m_Expand;
	public int Write( byte[] Write, int iOffset )
	{
		Write[iOffset] = m_Type;		iOffset += 1;
		MUtil.Write( Write, m_Base, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_Expand, iOffset );		iOffset += 4;
		
		return iOffset;
	}

	public void Set( DB_EQUIPMENT_OPTION_DATA pIn )
	{
		m_Type = pIn.m_Type;
		m_Base = pIn.m_Base;
		m_Expand = pIn.m_Expand;
	}

	public int Read( byte[] Read, int iOffset )
	{
		m_Type = Read[iOffset];		iOffset += 1; 
		m_Base = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_Expand = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 

		return iOffset;
	}

	/// <summary>
	/// 1 + 4 + 4 = 9. DB_EQUIPMENT_DATA multiplies this by three for each of its option blocks.
	/// </summary>
	public int Size()
	{
		int iSize = 0; 
		iSize += 1;		iSize += 4;		iSize += 4;
		
		return iSize;
	}
}

/// <summary>
/// Two ints, 8 bytes.
/// </summary>
public struct DB_MATERIAL_DATA
{
	public int m_TID;
	public int m_Count;
	public int Write( byte[] Write, int iOffset )
	{
		MUtil.Write( Write, m_TID, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_Count, iOffset );		iOffset += 4;
		
		return iOffset;
	}

	public void Set( DB_MATERIAL_DATA pIn )
	{
		m_TID = pIn.m_TID;
		m_Count = pIn.m_Count;
	}

	public int Read( byte[] Read, int iOffset )
	{
		m_TID = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_Count = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 

		return iOffset;
	}

	public int Size()
	{
		int iSize = 0; 
		iSize += 4;		iSize += 4;
		
		return iSize;
	}
}

/// <summary>
/// Four ints, 16 bytes.
/// </summary>
public struct DB_BILLING_HISTORY_DATA
{
	public int m_MainGroup;
	public int m_SubGroup;
	public int m_BuyCount;
	public int m_UserActionType;
	public int Write( byte[] Write, int iOffset )
	{
		MUtil.Write( Write, m_MainGroup, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_SubGroup, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_BuyCount, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_UserActionType, iOffset );		iOffset += 4;
		
		return iOffset;
	}

	public void Set( DB_BILLING_HISTORY_DATA pIn )
	{
		m_MainGroup = pIn.m_MainGroup;
		m_SubGroup = pIn.m_SubGroup;
		m_BuyCount = pIn.m_BuyCount;
		m_UserActionType = pIn.m_UserActionType;
	}

	public int Read( byte[] Read, int iOffset )
	{
		m_MainGroup = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_SubGroup = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_BuyCount = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_UserActionType = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 

		return iOffset;
	}

	public int Size()
	{
		int iSize = 0; 
		iSize += 4;		iSize += 4;		iSize += 4;		iSize += 4;
		
		return iSize;
	}
}

/// <summary>
/// Equipment record with two fixed blocks of three option entries, 70 bytes: 15 bytes of scalars,
/// 27 per option block and a trailing state byte.
/// </summary>
public struct DB_EQUIPMENT_DATA
{
	public int m_UID;
	public int m_TID;
	public byte m_Level;
	public int m_EXP;
	public byte m_Grade;
	public byte m_Rare;
	public DB_EQUIPMENT_OPTION_DATA[] m_DefaultOption;
	public DB_EQUIPMENT_OPTION_DATA[] m_ExpandOption;
	public byte m_State;

	public int Write( byte[] Write, int iOffset )
	{
		int i=0;
		
		MUtil.Write( Write, m_UID, iOffset );		iOffset += 4;
		MUtil.Write( Write, m_TID, iOffset );		iOffset += 4;
		Write[iOffset] = m_Level;		iOffset += 1;
		MUtil.Write( Write, m_EXP, iOffset );		iOffset += 4;
		Write[iOffset] = m_Grade;		iOffset += 1;
		Write[iOffset] = m_Rare;		iOffset += 1;
		
		// A null block becomes three default options so writing a default struct does not throw;
		// like the other lazy allocations, this assigns the field.
		if( m_DefaultOption == null )
		{
			m_DefaultOption = new DB_EQUIPMENT_OPTION_DATA[3];
		}
		for( i=0; i<3; i++ )
		{
			// An array element is a variable, so the nested call works on the element itself. The
			// offset advances by Size() rather than by the returned value, so both must be 9.
			m_DefaultOption[i].Write( Write, iOffset );
			iOffset += m_DefaultOption[i].Size();
		}
		
		if( m_ExpandOption == null )
		{
			m_ExpandOption = new DB_EQUIPMENT_OPTION_DATA[3];
		}
		for( i=0; i<3; i++ )
		{
			m_ExpandOption[i].Write( Write, iOffset );
			iOffset += m_ExpandOption[i].Size();
		}
		// The state byte follows both option blocks, at the record start plus 69.
		Write[iOffset] = m_State;		iOffset += 1;
		
		return iOffset;
	}

	public void Set( DB_EQUIPMENT_DATA pIn )
	{
		int i=0;
		
		m_UID = pIn.m_UID;
		m_TID = pIn.m_TID;
		m_Level = pIn.m_Level;
		m_EXP = pIn.m_EXP;
		m_Grade = pIn.m_Grade;
		m_Rare = pIn.m_Rare;
		
		if( m_DefaultOption == null )
		{
			m_DefaultOption = new DB_EQUIPMENT_OPTION_DATA[3];
		}
		for( i=0; i<3; i++ )
		{
			// pIn's option arrays must be non-null with three entries. A pIn whose blocks were
			// never allocated by Write, Read or Size throws here.
			m_DefaultOption[i].Set( pIn.m_DefaultOption[i] );
		}
		
		if( m_ExpandOption == null )
		{
			m_ExpandOption = new DB_EQUIPMENT_OPTION_DATA[3];
		}
		for( i=0; i<3; i++ )
		{
			m_ExpandOption[i].Set( pIn.m_ExpandOption[i] );
		}
		m_State = pIn.m_State;
	}
	/// <summary>
	/// Reverses Write: 15 scalar bytes, six 9-byte options, then the state byte, returning start +
	/// 70.
	/// </summary>
	public int Read( byte[] Read, int iOffset )
	{
		int i=0;
		
		m_UID = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_TID = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_Level = Read[iOffset];		iOffset += 1; 
		m_EXP = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_Grade = Read[iOffset];		iOffset += 1; 
		m_Rare = Read[iOffset];		iOffset += 1; 
		
		if( m_DefaultOption == null )
		{
			m_DefaultOption = new DB_EQUIPMENT_OPTION_DATA[3];
		}
		for( i=0; i<3; i++ )
		{
			// Read fills the array element in place because the element is accessed directly;
			// copying it to a local first would leave the array unchanged.
			m_DefaultOption[i].Read( Read, iOffset );
			iOffset += m_DefaultOption[i].Size();
		}
		
		if( m_ExpandOption == null )
		{
			m_ExpandOption = new DB_EQUIPMENT_OPTION_DATA[3];
		}
		for( i=0; i<3; i++ )
		{
			m_ExpandOption[i].Read( Read, iOffset );
			iOffset += m_ExpandOption[i].Size();
		}
		m_State = Read[iOffset];		iOffset += 1; 

		return iOffset;
	}

	/// <summary>
	/// Null option blocks are allocated here as well, so even Size changes the struct. Only element
	/// 0 is measured because every option entry is a fixed 9 bytes: 15 + 27 + 27 + 1 = 70.
	/// </summary>
	public int Size()
	{
		int iSize = 0; 
		iSize += 4;		iSize += 4;		iSize += 1;		iSize += 4;		iSize += 1;		iSize += 1;		
		
		if( m_DefaultOption == null )
		{
			m_DefaultOption = new DB_EQUIPMENT_OPTION_DATA[3];
		}
		iSize += m_DefaultOption[0].Size() * 3;
		
		if( m_ExpandOption == null )
		{
			m_ExpandOption = new DB_EQUIPMENT_OPTION_DATA[3];
		}
		iSize += m_ExpandOption[0].Size() * 3;
		iSize += 1;
		
		return iSize;
	}
}

/// <summary>
/// Character record of 370 bytes: 11 bytes of scalars, raw byte arrays of 60, 8 and 6, four
/// embedded 70-byte equipment records, then a 4-byte int and a state byte.
/// </summary>
public struct DB_CHARACTER_DATA
{
	public int m_TID;
	public byte m_Level;
	public int m_EXP;
	public byte m_Grade;
	public byte m_Rare;
	public byte[] m_PlaySlot;
	public byte[] m_SkillLevel;
	public byte[] m_Requirement;
	public DB_EQUIPMENT_DATA[] m_Equipment;
	public int m_CostumeTID;
	public byte m_State;

	public int Write( byte[] Write, int iOffset )
	{
		int i=0;
		
		MUtil.Write( Write, m_TID, iOffset );		iOffset += 4;
		Write[iOffset] = m_Level;		iOffset += 1;
		MUtil.Write( Write, m_EXP, iOffset );		iOffset += 4;
		Write[iOffset] = m_Grade;		iOffset += 1;
		Write[iOffset] = m_Rare;		iOffset += 1;
		
		if( m_PlaySlot == null )
		{
			m_PlaySlot = new byte[60];
		}
		// Bytes are copied one per step with no length prefix. The counts 60, 8 and 6 are fixed by
		// the layout and must match Size.
		for( i=0; i<60; i++ )
		{
			Write[iOffset] = m_PlaySlot[i];		iOffset += 1;
		}
		
		if( m_SkillLevel == null )
		{
			m_SkillLevel = new byte[8];
		}
		for( i=0; i<8; i++ )
		{
			Write[iOffset] = m_SkillLevel[i];		iOffset += 1;
		}
		
		if( m_Requirement == null )
		{
			m_Requirement = new byte[6];
		}
		for( i=0; i<6; i++ )
		{
			Write[iOffset] = m_Requirement[i];		iOffset += 1;
		}
		
		// Newly allocated equipment elements have null option arrays; each element's own Write
		// allocates them before writing.
		if( m_Equipment == null )
		{
			m_Equipment = new DB_EQUIPMENT_DATA[4];
		}
		for( i=0; i<4; i++ )
		{
			// Each equipment entry advances by its Size() of 70, so the four fill 280 bytes
			// starting at the record start plus 85.
			m_Equipment[i].Write( Write, iOffset );
			iOffset += m_Equipment[i].Size();
		}
		MUtil.Write( Write, m_CostumeTID, iOffset );		iOffset += 4;
		Write[iOffset] = m_State;		iOffset += 1;
		
		return iOffset;
	}

	public void Set( DB_CHARACTER_DATA pIn )
	{
		int i=0;
		
		m_TID = pIn.m_TID;
		m_Level = pIn.m_Level;
		m_EXP = pIn.m_EXP;
		m_Grade = pIn.m_Grade;
		m_Rare = pIn.m_Rare;
		
		if( m_PlaySlot == null )
		{
			m_PlaySlot = new byte[60];
		}
		for( i=0; i<60; i++ )
		{
			m_PlaySlot[i] = pIn.m_PlaySlot[i];
		}
		
		if( m_SkillLevel == null )
		{
			m_SkillLevel = new byte[8];
		}
		for( i=0; i<8; i++ )
		{
			m_SkillLevel[i] = pIn.m_SkillLevel[i];
		}
		
		if( m_Requirement == null )
		{
			m_Requirement = new byte[6];
		}
		for( i=0; i<6; i++ )
		{
			m_Requirement[i] = pIn.m_Requirement[i];
		}
		
		if( m_Equipment == null )
		{
			m_Equipment = new DB_EQUIPMENT_DATA[4];
		}
		for( i=0; i<4; i++ )
		{
			// Delegates to DB_EQUIPMENT_DATA.Set, which indexes pIn's nested option arrays. pIn's
			// equipment entries must already be populated, for example by Read, or this throws.
			m_Equipment[i].Set( pIn.m_Equipment[i] );
		}
		m_CostumeTID = pIn.m_CostumeTID;
		m_State = pIn.m_State;
	}
	public int Read( byte[] Read, int iOffset )
	{
		int i=0;
		
		m_TID = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_Level = Read[iOffset];		iOffset += 1; 
		m_EXP = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_Grade = Read[iOffset];		iOffset += 1; 
		m_Rare = Read[iOffset];		iOffset += 1; 
		
		if( m_PlaySlot == null )
		{
			m_PlaySlot = new byte[60];
		}
		for( i=0; i<60; i++ )
		{
			m_PlaySlot[i] = Read[iOffset];		iOffset += 1;
		}
		
		if( m_SkillLevel == null )
		{
			m_SkillLevel = new byte[8];
		}
		for( i=0; i<8; i++ )
		{
			m_SkillLevel[i] = Read[iOffset];		iOffset += 1;
		}
		
		if( m_Requirement == null )
		{
			m_Requirement = new byte[6];
		}
		for( i=0; i<6; i++ )
		{
			m_Requirement[i] = Read[iOffset];		iOffset += 1;
		}
		
		if( m_Equipment == null )
		{
			m_Equipment = new DB_EQUIPMENT_DATA[4];
		}
		for( i=0; i<4; i++ )
		{
			// Reads into each array element in place, overwriting earlier values when the array is
			// reused. The element's own Read allocates null option arrays.
			m_Equipment[i].Read( Read, iOffset );
			iOffset += m_Equipment[i].Size();
		}
		m_CostumeTID = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_State = Read[iOffset];		iOffset += 1; 

		return iOffset;
	}

	/// <summary>
	/// Sums constants instead of measuring the byte arrays: 11 + 74 + 4 × 70 + 5 = 370. Measuring
	/// m_Equipment[0] also allocates that element's option arrays.
	/// </summary>
	public int Size()
	{
		int iSize = 0; 
		iSize += 4;		iSize += 1;		iSize += 4;		iSize += 1;		iSize += 1;		
		iSize += 60;		iSize += 8;		iSize += 6;		
		
		if( m_Equipment == null )
		{
			m_Equipment = new DB_EQUIPMENT_DATA[4];
		}
		iSize += m_Equipment[0].Size() * 4;
		iSize += 4;		iSize += 1;
		
		return iSize;
	}
}

/// <summary>
/// Shorter character record without m_EXP, m_PlaySlot, m_SkillLevel and m_State, 297 bytes. Its
/// layout differs from DB_CHARACTER_DATA, so the two are not interchangeable in a buffer.
/// </summary>
public struct DB_CHARACTER_DATA_SUMMARY
{
	public int m_TID;
	public byte m_Level;
	public byte m_Grade;
	public byte m_Rare;
	public byte[] m_Requirement;
	public DB_EQUIPMENT_DATA[] m_Equipment;
	public int m_CostumeTID;

	public int Write( byte[] Write, int iOffset )
	{
		int i=0;
		
		MUtil.Write( Write, m_TID, iOffset );		iOffset += 4;
		Write[iOffset] = m_Level;		iOffset += 1;
		Write[iOffset] = m_Grade;		iOffset += 1;
		Write[iOffset] = m_Rare;		iOffset += 1;
		
		if( m_Requirement == null )
		{
			m_Requirement = new byte[6];
		}
		for( i=0; i<6; i++ )
		{
			Write[iOffset] = m_Requirement[i];		iOffset += 1;
		}
		
		if( m_Equipment == null )
		{
			m_Equipment = new DB_EQUIPMENT_DATA[4];
		}
		// Equipment starts at the record start plus 13 here, not plus 85 as in the full character
		// record.
		for( i=0; i<4; i++ )
		{
			m_Equipment[i].Write( Write, iOffset );
			iOffset += m_Equipment[i].Size();
		}
		MUtil.Write( Write, m_CostumeTID, iOffset );		iOffset += 4;
		
		return iOffset;
	}

	public void Set( DB_CHARACTER_DATA_SUMMARY pIn )
	{
		int i=0;
		
		m_TID = pIn.m_TID;
		m_Level = pIn.m_Level;
		m_Grade = pIn.m_Grade;
		m_Rare = pIn.m_Rare;
		
		if( m_Requirement == null )
		{
			m_Requirement = new byte[6];
		}
		for( i=0; i<6; i++ )
		{
			m_Requirement[i] = pIn.m_Requirement[i];
		}
		
		if( m_Equipment == null )
		{
			m_Equipment = new DB_EQUIPMENT_DATA[4];
		}
		for( i=0; i<4; i++ )
		{
			m_Equipment[i].Set( pIn.m_Equipment[i] );
		}
		m_CostumeTID = pIn.m_CostumeTID;
	}
	/// <summary>
	/// Same field order as Write, returning start + 297; existing arrays are reused and only null
	/// ones are allocated.
	/// </summary>
	public int Read( byte[] Read, int iOffset )
	{
		int i=0;
		
		m_TID = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 
		m_Level = Read[iOffset];		iOffset += 1; 
		m_Grade = Read[iOffset];		iOffset += 1; 
		m_Rare = Read[iOffset];		iOffset += 1; 
		
		if( m_Requirement == null )
		{
			m_Requirement = new byte[6];
		}
		for( i=0; i<6; i++ )
		{
			m_Requirement[i] = Read[iOffset];		iOffset += 1;
		}
		
		if( m_Equipment == null )
		{
			m_Equipment = new DB_EQUIPMENT_DATA[4];
		}
		for( i=0; i<4; i++ )
		{
			m_Equipment[i].Read( Read, iOffset );
			iOffset += m_Equipment[i].Size();
		}
		m_CostumeTID = System.BitConverter.ToInt32( Read, iOffset );		iOffset += 4; 

		return iOffset;
	}

	public int Size()
	{
		int iSize = 0; 
		// 4 + 1 + 1 + 1 + 6 = 13, where the 6 is the requirement bytes counted as a constant.
		iSize += 4;		iSize += 1;		iSize += 1;		iSize += 1;		iSize += 6;		
		
		if( m_Equipment == null )
		{
			m_Equipment = new DB_EQUIPMENT_DATA[4];
		}
		// 13 + 4 × 70 + 4 = 297.
		iSize += m_Equipment[0].Size() * 4;
		iSize += 4;
		
		return iSize;
	}
}
