/// <summary>
/// Network packet classes that extend JPPacket, each adding a fixed type code and a fixed-size
/// body. Every Write and Read override first lets JPPacket process its own part and adds the value
/// it returns to iOffset. It then handles this class's fields in declaration order and returns the
/// final offset, and Size likewise starts from base.Size(). Strings use fixed slots and arrays
/// always carry their full element count, so a body's length does not depend on string lengths.
/// JPPacketErrorAck adds no fields, so its content is only what JPPacket handles.
/// </summary>
public class JPPacketErrorAck : JPPacket
{
	public const  short g_Type = 10005;

	//==================================
	public JPPacketErrorAck():base()
	{
	}

	public override int Write(byte[] Write,int iOffset) 
	{  
		iOffset += base.Write(Write,iOffset);
		return iOffset;
	}

	public void Set(JPPacketErrorAck pIn)
	{
		base.Set( pIn);
	}

	public override int Read(byte[] Read,int iOffset)
	{
		iOffset += base.Read(Read,iOffset);
		return iOffset;
	}
 
	public override int Size() 
	{
		return base.Size();
	}
};
public class JPPacketAccountTokenReq : JPPacket
{
	public const  short g_Type = 19034;
	/// <summary>
	/// The token takes a fixed 512-byte slot right after the JPPacket part.
	/// </summary>
	public string m_AccountToken;

	//==================================
	public JPPacketAccountTokenReq():base()
	{
	}

	public override int Write(byte[] Write,int iOffset) 
	{  
		iOffset += base.Write(Write,iOffset);
		MUtil.WriteString(Write,m_AccountToken,iOffset,512);
		iOffset += 512;
		return iOffset;
	}

	public void Set(JPPacketAccountTokenReq pIn)
	{
		base.Set( pIn);
		m_AccountToken = pIn.m_AccountToken;
	}

	public override int Read(byte[] Read,int iOffset)
	{
		iOffset += base.Read(Read,iOffset);

		m_AccountToken= MUtil.ReadString(Read,iOffset,512);
		iOffset += 512;

		return iOffset;
	}
 
	public override int Size() 
	{
		int iSize = base.Size();

		iSize += 512;
		return iSize;
	}
};
/// <summary>
/// The body is 81 bytes: a 40-byte account id slot, one user type byte and a 40-byte user id slot.
/// </summary>
public class JPPacketAccountTokenAck : JPPacket
{
	public const  short g_Type = 19035;
	public string m_AccountID;
	public byte m_UserType;
	public string m_UserID;

	//==================================
	public JPPacketAccountTokenAck():base()
	{
	}

	public override int Write(byte[] Write,int iOffset) 
	{  
		iOffset += base.Write(Write,iOffset);
		MUtil.WriteString(Write,m_AccountID,iOffset,40);
		iOffset += 40;
		Write[iOffset] = m_UserType;
		iOffset += sizeof(byte);
		MUtil.WriteString(Write,m_UserID,iOffset,40);
		iOffset += 40;
		return iOffset;
	}

	public void Set(JPPacketAccountTokenAck pIn)
	{
		base.Set( pIn);
		m_AccountID = pIn.m_AccountID;
		m_UserType = pIn.m_UserType;
		m_UserID = pIn.m_UserID;
	}

	public override int Read(byte[] Read,int iOffset)
	{
		iOffset += base.Read(Read,iOffset);

		m_AccountID= MUtil.ReadString(Read,iOffset,40);
		iOffset += 40;
		m_UserType =Read[iOffset];
		iOffset += sizeof(byte);
		m_UserID= MUtil.ReadString(Read,iOffset,40);
		iOffset += 40;

		return iOffset;
	}
 
	public override int Size() 
	{
		int iSize = base.Size();

		iSize += 40;
		iSize += sizeof(byte);
		iSize += 40;
		return iSize;
	}
};
/// <summary>
/// The body is a single int carrying m_CostumePoint.
/// </summary>
public class JPPacketCostumePointDataAck : JPPacket
{
	public const  short g_Type = 19380;
	public int m_CostumePoint;

	//==================================
	public JPPacketCostumePointDataAck():base()
	{
	}

	public override int Write(byte[] Write,int iOffset) 
	{  
		iOffset += base.Write(Write,iOffset);
		MUtil.Write(Write,m_CostumePoint,iOffset);
		iOffset += sizeof(int);
		return iOffset;
	}

	public void Set(JPPacketCostumePointDataAck pIn)
	{
		base.Set( pIn);
		m_CostumePoint = pIn.m_CostumePoint;
	}

	public override int Read(byte[] Read,int iOffset)
	{
		iOffset += base.Read(Read,iOffset);
		m_CostumePoint = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		return iOffset;
	}
 
	public override int Size() 
	{
		int iSize = base.Size();

		iSize += sizeof(int);
		return iSize;
	}
};
public class JPPacketEquipmentProduceReq : JPPacket
{
	public const  short g_Type = 19670;
	public int m_ItemUID;
	/// <summary>
	/// Allocated with 50 slots, and Write, Read and Set go through all 50 no matter how many are in
	/// use.
	/// </summary>
	public ITEM_BASE_DATA[] m_Data = new ITEM_BASE_DATA[50];

	//==================================
	public JPPacketEquipmentProduceReq():base()
	{
	}

	public override int Write(byte[] Write,int iOffset) 
	{  
		int i = 0;
		iOffset += base.Write(Write,iOffset);
		MUtil.Write(Write,m_ItemUID,iOffset);
		iOffset += sizeof(int);

		// A null array is re-created before writing, so the 50-entry block is still emitted.
		if( m_Data == null ) {
			m_Data = new ITEM_BASE_DATA[50];
		}
		for( i = 0 ; i < 50 ; ++i) {
			// Write is called on the array element itself, so the element is used in place.
			m_Data[i].Write(Write,iOffset);
			iOffset += m_Data[i].Size();
		}
		return iOffset;
	}

	public void Set(JPPacketEquipmentProduceReq pIn)
	{
		int i = 0;
		base.Set( pIn);
		m_ItemUID = pIn.m_ItemUID;

		if( m_Data == null ) {
			m_Data = new ITEM_BASE_DATA[50];
		}
		for( i = 0 ; i < 50 ; ++i) {
			// pIn.m_Data must hold at least 50 entries, since every index is read.
			m_Data[i].Set(pIn.m_Data[i]);
		}
	}

	public override int Read(byte[] Read,int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read,iOffset);
		m_ItemUID = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);

		if( m_Data == null ) {
			m_Data = new ITEM_BASE_DATA[50];
		}
		for( i = 0 ; i < 50 ; ++i) {
			// Each entry is decoded in place within this packet's own array.
			m_Data[i].Read(Read,iOffset);
			iOffset += m_Data[i].Size();
		}
		return iOffset;
	}
 
	public override int Size() 
	{
		int iSize = base.Size();

		iSize += sizeof(int);
		if( m_Data == null ) {
			m_Data = new ITEM_BASE_DATA[50];
		}
		// Assumes every entry is as long as the first; with an entry size of S, the body is 4 +
		// 50*S bytes.
		iSize += m_Data[0].Size()*50;
		return iSize;
	}
};
/// <summary>
/// Carries one ITEM_BASE_DATA after the item uid, unlike the request's 50-entry block.
/// </summary>
public class JPPacketEquipmentProduceAck : JPPacket
{
	public const  short g_Type = 19671;
	public int m_ItemUID;
	public ITEM_BASE_DATA m_Data;

	//==================================
	public JPPacketEquipmentProduceAck():base()
	{
	}

	public override int Write(byte[] Write,int iOffset) 
	{  
		iOffset += base.Write(Write,iOffset);
		MUtil.Write(Write,m_ItemUID,iOffset);
		iOffset += sizeof(int);
		m_Data.Write(Write,iOffset);
		iOffset += m_Data.Size();
		return iOffset;
	}

	public void Set(JPPacketEquipmentProduceAck pIn)
	{
		base.Set( pIn);
		m_ItemUID = pIn.m_ItemUID;
		m_Data.Set(pIn.m_Data);
	}

	public override int Read(byte[] Read,int iOffset)
	{
		iOffset += base.Read(Read,iOffset);
		m_ItemUID = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		m_Data.Read(Read,iOffset);
		iOffset += m_Data.Size();
		return iOffset;
	}
 
	public override int Size() 
	{
		int iSize = base.Size();

		iSize += sizeof(int);
		iSize += m_Data.Size();
		return iSize;
	}
};
public class JPPacketPostListAck : JPPacket
{
	public const  short g_Type = 19901;
	/// <summary>
	/// m_DataCount travels as a 2-byte short and is not checked against the ten slots that always
	/// follow it.
	/// </summary>
	public short m_DataCount;
	public DB_POST_DATA[] m_Data = new DB_POST_DATA[10];

	//==================================
	public JPPacketPostListAck():base()
	{
	}

	public override int Write(byte[] Write,int iOffset) 
	{  
		int i = 0;
		iOffset += base.Write(Write,iOffset);
		MUtil.Write(Write,m_DataCount,iOffset);
		iOffset += sizeof(short);

		if( m_Data == null ) {
			m_Data = new DB_POST_DATA[10];
		}
		// All ten DB_POST_DATA slots are written at 410 bytes each, so the body is 2 + 4100 = 4102
		// bytes even when m_DataCount is smaller.
		for( i = 0 ; i < 10 ; ++i) {
			m_Data[i].Write(Write,iOffset);
			iOffset += m_Data[i].Size();
		}
		return iOffset;
	}

	public void Set(JPPacketPostListAck pIn)
	{
		int i = 0;
		base.Set( pIn);
		m_DataCount = pIn.m_DataCount;

		if( m_Data == null ) {
			m_Data = new DB_POST_DATA[10];
		}
		for( i = 0 ; i < 10 ; ++i) {
			m_Data[i].Set(pIn.m_Data[i]);
		}
	}

	public override int Read(byte[] Read,int iOffset)
	{
		int i = 0;
		iOffset += base.Read(Read,iOffset);
		m_DataCount = System.BitConverter.ToInt16(Read,iOffset);
		iOffset += sizeof(short);

		if( m_Data == null ) {
			m_Data = new DB_POST_DATA[10];
		}
		for( i = 0 ; i < 10 ; ++i) {
			// Calling Read on m_Data[i] fills the struct stored in the array; reading into a local
			// copy would lose the decoded fields.
			m_Data[i].Read(Read,iOffset);
			iOffset += m_Data[i].Size();
		}
		return iOffset;
	}
 
	public override int Size() 
	{
		int iSize = base.Size();

		iSize += sizeof(short);
		if( m_Data == null ) {
			m_Data = new DB_POST_DATA[10];
		}
		// DB_POST_DATA's Size is a constant 410, so multiplying the first entry by ten matches the
		// loops in Write and Read.
		iSize += m_Data[0].Size()*10;
		return iSize;
	}
};
public class JPPacketPostReceiveReq : JPPacket
{
	public const  short g_Type = 19910;
	/// <summary>
	/// The body is the single 8-byte post uid.
	/// </summary>
	public long m_PostUID;

	//==================================
	public JPPacketPostReceiveReq():base()
	{
	}

	public override int Write(byte[] Write,int iOffset) 
	{  
		iOffset += base.Write(Write,iOffset);
		MUtil.Write(Write,m_PostUID,iOffset);
		iOffset += sizeof(long);
		return iOffset;
	}

	public void Set(JPPacketPostReceiveReq pIn)
	{
		base.Set( pIn);
		m_PostUID = pIn.m_PostUID;
	}

	public override int Read(byte[] Read,int iOffset)
	{
		iOffset += base.Read(Read,iOffset);
		m_PostUID = System.BitConverter.ToInt64(Read,iOffset);
		iOffset += sizeof(long);
		return iOffset;
	}
 
	public override int Size() 
	{
		int iSize = base.Size();

		iSize += sizeof(long);
		return iSize;
	}
};
