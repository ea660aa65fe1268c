/// <summary>
/// Fixed-layout binary records that are copied to and from byte buffers at an offset the caller
/// supplies. Each struct pairs Write, Read, Set and Size. Write and Read walk the fields in the
/// same declared order and return the offset just past the record. Set copies another instance
/// field by field, and Size reports how many bytes Write and Read advance. Strings take fixed-width
/// slots, arrays have fixed element counts and nested records advance by their own Size, so a
/// record's length does not depend on string lengths or array contents. Numbers are decoded with
/// BitConverter in the host's byte order, and PRICE_DATA itself is two ints, 8 bytes.
/// </summary>
public struct PRICE_DATA
{
	public int m_Type;
	public int m_Amount;

	//==================================
	public int Write(byte[] Write,int iOffset)
	{
		// Each field goes at the current offset and the offset then moves by that field's width,
		// so Read must decode the fields in exactly this order.
		MUtil.Write(Write,m_Type,iOffset);
		iOffset += sizeof(int);
		MUtil.Write(Write,m_Amount,iOffset);
		iOffset += sizeof(int);
		// Returns the offset after the record so callers can chain the next field; for example, a
		// start of 16 returns 24.
		return iOffset;
	}
	public void Set(PRICE_DATA pIn)
	{
		m_Type = pIn.m_Type;
		m_Amount = pIn.m_Amount;
	}
	public int Read(byte[] Read,int iOffset)
	{
		// BitConverter throws if fewer than 4 bytes remain after iOffset, so the buffer must hold
		// the whole record before Read is called.
		m_Type = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		m_Amount = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		return iOffset;
	}
	public int Size()
	{
		int iSize = 0;

		// Adds one sizeof(int) per field; this total has to equal what Write and Read advance, or
		// every record placed after this one would be misaligned.
		iSize += sizeof(int);
		iSize += sizeof(int);

		return iSize;
	}
};
/// <summary>
/// Uses the same two-int, 8-byte layout as PRICE_DATA, with the type first and the package id
/// second.
/// </summary>
public struct DB_LIMITPACKAGE_DATA
{
	public int m_Type;
	public int m_PackageID;

	//==================================
	public int Write(byte[] Write,int iOffset)
	{
		MUtil.Write(Write,m_Type,iOffset);
		iOffset += sizeof(int);
		MUtil.Write(Write,m_PackageID,iOffset);
		iOffset += sizeof(int);
		return iOffset;
	}
	public void Set(DB_LIMITPACKAGE_DATA pIn)
	{
		m_Type = pIn.m_Type;
		m_PackageID = pIn.m_PackageID;
	}
	public int Read(byte[] Read,int iOffset)
	{
		m_Type = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		m_PackageID = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		return iOffset;
	}
	public int Size()
	{
		int iSize = 0;

		iSize += sizeof(int);
		iSize += sizeof(int);

		return iSize;
	}
};
/// <summary>
/// Holds the package id and then the buy count, 8 bytes; the field order here is the order on the
/// wire.
/// </summary>
public struct DB_DAILYPACKAGE_DATA
{
	public int m_PackageID;
	public int m_BuyCount;

	//==================================
	public int Write(byte[] Write,int iOffset)
	{
		MUtil.Write(Write,m_PackageID,iOffset);
		iOffset += sizeof(int);
		MUtil.Write(Write,m_BuyCount,iOffset);
		iOffset += sizeof(int);
		return iOffset;
	}
	public void Set(DB_DAILYPACKAGE_DATA pIn)
	{
		m_PackageID = pIn.m_PackageID;
		m_BuyCount = pIn.m_BuyCount;
	}
	public int Read(byte[] Read,int iOffset)
	{
		m_PackageID = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		m_BuyCount = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		return iOffset;
	}
	public int Size()
	{
		int iSize = 0;

		iSize += sizeof(int);
		iSize += sizeof(int);

		return iSize;
	}
};
/// <summary>
/// Friend entry whose own fields take 8+4+64+4+4+4+8+8+8+1 = 113 bytes, plus whatever the embedded
/// leader slot's Size reports.
/// </summary>
public struct DB_FRIEND_DATA
{
	public long m_FriendAccountUID;
	public int m_FriendUserLevel;
	public string m_FriendNickName;
	public DB_CHARACTER_DATA m_LeaderSlot;
	public int m_ConquestTID;
	public int m_RecvGivePoint;
	public int m_RecvHelpPoint;
	public long m_GiveTime;
	public long m_HelpTime;
	public long m_LoginTime;
	public byte m_State;

	//==================================
	public int Write(byte[] Write,int iOffset)
	{
		MUtil.Write(Write,m_FriendAccountUID,iOffset);
		iOffset += sizeof(long);
		MUtil.Write(Write,m_FriendUserLevel,iOffset);
		iOffset += sizeof(int);
		// The nickname always takes a 64-byte slot, so the offset jumps by 64 rather than by the
		// text's length.
		MUtil.WriteString(Write,m_FriendNickName,iOffset,64);
		iOffset += 64;
		// The nested Write's return value is ignored and the offset moves by m_LeaderSlot.Size()
		// instead, so that Size must equal the bytes the nested Write produces.
		m_LeaderSlot.Write(Write,iOffset);
		iOffset += m_LeaderSlot.Size();
		MUtil.Write(Write,m_ConquestTID,iOffset);
		iOffset += sizeof(int);
		MUtil.Write(Write,m_RecvGivePoint,iOffset);
		iOffset += sizeof(int);
		MUtil.Write(Write,m_RecvHelpPoint,iOffset);
		iOffset += sizeof(int);
		MUtil.Write(Write,m_GiveTime,iOffset);
		iOffset += sizeof(long);
		MUtil.Write(Write,m_HelpTime,iOffset);
		iOffset += sizeof(long);
		MUtil.Write(Write,m_LoginTime,iOffset);
		iOffset += sizeof(long);
		// Stores the state byte directly into the buffer without MUtil or BitConverter.
		Write[iOffset] = m_State;
		iOffset += sizeof(byte);
		return iOffset;
	}
	public void Set(DB_FRIEND_DATA pIn)
	{
		m_FriendAccountUID = pIn.m_FriendAccountUID;
		m_FriendUserLevel = pIn.m_FriendUserLevel;
		m_FriendNickName = pIn.m_FriendNickName;
		m_LeaderSlot.Set(pIn.m_LeaderSlot);
		m_ConquestTID = pIn.m_ConquestTID;
		m_RecvGivePoint = pIn.m_RecvGivePoint;
		m_RecvHelpPoint = pIn.m_RecvHelpPoint;
		m_GiveTime = pIn.m_GiveTime;
		m_HelpTime = pIn.m_HelpTime;
		m_LoginTime = pIn.m_LoginTime;
		m_State = pIn.m_State;
	}
	public int Read(byte[] Read,int iOffset)
	{
		m_FriendAccountUID = System.BitConverter.ToInt64(Read,iOffset);
		iOffset += sizeof(long);
		m_FriendUserLevel = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		m_FriendNickName= MUtil.ReadString(Read,iOffset,64);
		iOffset += 64;
		// Read runs on the field itself, so the decoded values land in this struct's own
		// m_LeaderSlot; reading into a local copy would lose them.
		m_LeaderSlot.Read(Read,iOffset);
		iOffset += m_LeaderSlot.Size();
		m_ConquestTID = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		m_RecvGivePoint = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		m_RecvHelpPoint = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		m_GiveTime = System.BitConverter.ToInt64(Read,iOffset);
		iOffset += sizeof(long);
		m_HelpTime = System.BitConverter.ToInt64(Read,iOffset);
		iOffset += sizeof(long);
		m_LoginTime = System.BitConverter.ToInt64(Read,iOffset);
		iOffset += sizeof(long);
		m_State =Read[iOffset];
		iOffset += sizeof(byte);
		return iOffset;
	}
	public int Size()
	{
		int iSize = 0;

		iSize += sizeof(long);
		iSize += sizeof(int);
		iSize += 64;
		// Taken from the current leader slot, so this total is only as fixed as that type's Size.
		iSize += m_LeaderSlot.Size();
		iSize += sizeof(int);
		iSize += sizeof(int);
		iSize += sizeof(int);
		iSize += sizeof(long);
		iSize += sizeof(long);
		iSize += sizeof(long);
		iSize += sizeof(byte);
		return iSize;
	}
};
/// <summary>
/// Holds two single bytes, level and slot number, stored straight into the buffer with no
/// conversion; the record is 2 bytes and each value ranges from 0 to 255.
/// </summary>
public struct DB_GUARDIAN_DATA
{
	public byte m_Level;
	public byte m_SlotNumber;

	//==================================
	public int Write(byte[] Write,int iOffset)
	{
		Write[iOffset] = m_Level;
		iOffset += sizeof(byte);
		Write[iOffset] = m_SlotNumber;
		iOffset += sizeof(byte);
		return iOffset;
	}
	public void Set(DB_GUARDIAN_DATA pIn)
	{
		m_Level = pIn.m_Level;
		m_SlotNumber = pIn.m_SlotNumber;
	}
	public int Read(byte[] Read,int iOffset)
	{
		m_Level =Read[iOffset];
		iOffset += sizeof(byte);
		m_SlotNumber =Read[iOffset];
		iOffset += sizeof(byte);
		return iOffset;
	}
	public int Size()
	{
		int iSize = 0;

		iSize += sizeof(byte);
		iSize += sizeof(byte);

		return iSize;
	}
};
/// <summary>
/// Mail record of a fixed 410 bytes: 8 for the uid, 1 for the tag, 64 for the sender name, 256 for
/// the text, nine 4-byte item ids and nine 4-byte item counts, 8 for the remove time and 1 for the
/// state.
/// </summary>
public struct DB_POST_DATA
{
	public long m_UID;
	public byte m_Tag;
	public string m_SenderNickName;
	public string m_Text;
	public int[] m_ItemTID;
	public int[] m_ItemCount;
	public long m_RemoveTime;
	public byte m_State;

	//==================================
	public int Write(byte[] Write,int iOffset)
	{
		int i = 0;

		MUtil.Write(Write,m_UID,iOffset);
		iOffset += sizeof(long);
		Write[iOffset] = m_Tag;
		iOffset += sizeof(byte);
		MUtil.WriteString(Write,m_SenderNickName,iOffset,64);
		iOffset += 64;
		MUtil.WriteString(Write,m_Text,iOffset,256);
		iOffset += 256;

		// A null array is replaced by nine zeros before writing, and the new array stays on this
		// struct, so a default record still writes its full 410 bytes.
		if( m_ItemTID == null ) {
			m_ItemTID = new int[9];
		}
		// Writes exactly nine ids as one block, and the matching counts follow as a second block
		// of nine; index i in one block pairs with index i in the other.
		for(i = 0;i < 9;++i) {
			MUtil.Write(Write,m_ItemTID[i],iOffset);
			iOffset += sizeof(int);
		}

		if( m_ItemCount == null ) {
			m_ItemCount = new int[9];
		}
		for(i = 0;i < 9;++i) {
			MUtil.Write(Write,m_ItemCount[i],iOffset);
			iOffset += sizeof(int);
		}
		MUtil.Write(Write,m_RemoveTime,iOffset);
		iOffset += sizeof(long);
		Write[iOffset] = m_State;
		iOffset += sizeof(byte);
		return iOffset;
	}
	public void Set(DB_POST_DATA pIn)
	{
		int i = 0;
		m_UID = pIn.m_UID;
		m_Tag = pIn.m_Tag;
		m_SenderNickName = pIn.m_SenderNickName;
		m_Text = pIn.m_Text;

		// Copies values element by element into this record's array, allocating it first if it is
		// missing; pIn's arrays must be non-null and hold at least nine entries, or indexing
		// throws.
		if( m_ItemTID == null ) {
			m_ItemTID = new int[9];
		}
		for( i = 0 ; i < 9 ; ++i ) {
			m_ItemTID[i]= pIn.m_ItemTID[i];
		}
		if( m_ItemCount == null ) {
			m_ItemCount = new int[9];
		}
		for( i = 0 ; i < 9 ; ++i ) {
			m_ItemCount[i]= pIn.m_ItemCount[i];
		}
		m_RemoveTime = pIn.m_RemoveTime;
		m_State = pIn.m_State;
	}
	public int Read(byte[] Read,int iOffset)
	{
		int i = 0;

		m_UID = System.BitConverter.ToInt64(Read,iOffset);
		iOffset += sizeof(long);
		m_Tag =Read[iOffset];
		iOffset += sizeof(byte);
		m_SenderNickName= MUtil.ReadString(Read,iOffset,64);
		iOffset += 64;
		m_Text= MUtil.ReadString(Read,iOffset,256);
		iOffset += 256;

		// An existing array is reused, so any other struct copy that shares the same array
		// reference also sees the newly read values.
		if( m_ItemTID == null ) {
			m_ItemTID = new int[9];
		}
		for(i = 0;i < 9;++i) {
			m_ItemTID[i] = System.BitConverter.ToInt32(Read,iOffset);
			iOffset += sizeof(int);
		}

		if( m_ItemCount == null ) {
			m_ItemCount = new int[9];
		}
		for(i = 0;i < 9;++i) {
			m_ItemCount[i] = System.BitConverter.ToInt32(Read,iOffset);
			iOffset += sizeof(int);
		}
		m_RemoveTime = System.BitConverter.ToInt64(Read,iOffset);
		iOffset += sizeof(long);
		m_State =Read[iOffset];
		iOffset += sizeof(byte);
		return iOffset;
	}
	public int Size()
	{
		int iSize = 0;

		iSize += sizeof(long);
		iSize += sizeof(byte);
		iSize += 64;
		iSize += 256;
		// Each array counts as nine fixed ints, 36 bytes, whatever the array actually holds.
		iSize += (sizeof(int)*9);
		iSize += (sizeof(int)*9);
		iSize += sizeof(long);
		iSize += sizeof(byte);
		return iSize;
	}
};
/// <summary>
/// Has the same 410-byte layout and field order as DB_POST_DATA but is a separate type, so changing
/// one layout does not change the other.
/// </summary>
public struct DB_SHOP_POST_DATA
{
	public long m_UID;
	public byte m_Tag;
	public string m_SenderNickName;
	public string m_Text;
	public int[] m_ItemTID;
	public int[] m_ItemCount;
	public long m_RemoveTime;
	public byte m_State;

	//==================================
	public int Write(byte[] Write,int iOffset)
	{
		int i = 0;

		MUtil.Write(Write,m_UID,iOffset);
		iOffset += sizeof(long);
		Write[iOffset] = m_Tag;
		iOffset += sizeof(byte);
		MUtil.WriteString(Write,m_SenderNickName,iOffset,64);
		iOffset += 64;
		MUtil.WriteString(Write,m_Text,iOffset,256);
		iOffset += 256;

		if( m_ItemTID == null ) {
			m_ItemTID = new int[9];
		}
		for(i = 0;i < 9;++i) {
			MUtil.Write(Write,m_ItemTID[i],iOffset);
			iOffset += sizeof(int);
		}

		if( m_ItemCount == null ) {
			m_ItemCount = new int[9];
		}
		for(i = 0;i < 9;++i) {
			MUtil.Write(Write,m_ItemCount[i],iOffset);
			iOffset += sizeof(int);
		}
		MUtil.Write(Write,m_RemoveTime,iOffset);
		iOffset += sizeof(long);
		Write[iOffset] = m_State;
		iOffset += sizeof(byte);
		return iOffset;
	}
	public void Set(DB_SHOP_POST_DATA pIn)
	{
		int i = 0;
		m_UID = pIn.m_UID;
		m_Tag = pIn.m_Tag;
		m_SenderNickName = pIn.m_SenderNickName;
		m_Text = pIn.m_Text;

		if( m_ItemTID == null ) {
			m_ItemTID = new int[9];
		}
		for( i = 0 ; i < 9 ; ++i ) {
			m_ItemTID[i]= pIn.m_ItemTID[i];
		}
		if( m_ItemCount == null ) {
			m_ItemCount = new int[9];
		}
		for( i = 0 ; i < 9 ; ++i ) {
			m_ItemCount[i]= pIn.m_ItemCount[i];
		}
		m_RemoveTime = pIn.m_RemoveTime;
		m_State = pIn.m_State;
	}
	public int Read(byte[] Read,int iOffset)
	{
		int i = 0;

		m_UID = System.BitConverter.ToInt64(Read,iOffset);
		iOffset += sizeof(long);
		m_Tag =Read[iOffset];
		iOffset += sizeof(byte);
		m_SenderNickName= MUtil.ReadString(Read,iOffset,64);
		iOffset += 64;
		m_Text= MUtil.ReadString(Read,iOffset,256);
		iOffset += 256;

		if( m_ItemTID == null ) {
			m_ItemTID = new int[9];
		}
		for(i = 0;i < 9;++i) {
			m_ItemTID[i] = System.BitConverter.ToInt32(Read,iOffset);
			iOffset += sizeof(int);
		}

		if( m_ItemCount == null ) {
			m_ItemCount = new int[9];
		}
		for(i = 0;i < 9;++i) {
			m_ItemCount[i] = System.BitConverter.ToInt32(Read,iOffset);
			iOffset += sizeof(int);
		}
		m_RemoveTime = System.BitConverter.ToInt64(Read,iOffset);
		iOffset += sizeof(long);
		m_State =Read[iOffset];
		iOffset += sizeof(byte);
		return iOffset;
	}
	public int Size()
	{
		int iSize = 0;

		iSize += sizeof(long);
		iSize += sizeof(byte);
		iSize += 64;
		iSize += 256;
		iSize += (sizeof(int)*9);
		iSize += (sizeof(int)*9);
		iSize += sizeof(long);
		iSize += sizeof(byte);
		return iSize;
	}
};
/// <summary>
/// Five ints, 20 bytes, in the order total, real, bonus, m_CpFreeCoin and free.
/// </summary>
public struct LINE_COIN
{
	public int m_TotalCoin;
	public int m_RealCoin;
	public int m_BonusCoin;
	public int m_CpFreeCoin;
	public int m_FreeCoin;

	//==================================
	public int Write(byte[] Write,int iOffset)
	{
		MUtil.Write(Write,m_TotalCoin,iOffset);
		iOffset += sizeof(int);
		MUtil.Write(Write,m_RealCoin,iOffset);
		iOffset += sizeof(int);
		MUtil.Write(Write,m_BonusCoin,iOffset);
		iOffset += sizeof(int);
		MUtil.Write(Write,m_CpFreeCoin,iOffset);
		iOffset += sizeof(int);
		MUtil.Write(Write,m_FreeCoin,iOffset);
		iOffset += sizeof(int);
		return iOffset;
	}
	public void Set(LINE_COIN pIn)
	{
		m_TotalCoin = pIn.m_TotalCoin;
		m_RealCoin = pIn.m_RealCoin;
		m_BonusCoin = pIn.m_BonusCoin;
		m_CpFreeCoin = pIn.m_CpFreeCoin;
		m_FreeCoin = pIn.m_FreeCoin;
	}
	public int Read(byte[] Read,int iOffset)
	{
		m_TotalCoin = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		m_RealCoin = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		m_BonusCoin = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		m_CpFreeCoin = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		m_FreeCoin = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		return iOffset;
	}
	public int Size()
	{
		int iSize = 0;

		iSize += sizeof(int);
		iSize += sizeof(int);
		iSize += sizeof(int);
		iSize += sizeof(int);
		iSize += sizeof(int);

		return iSize;
	}
};
/// <summary>
/// Four ints, 16 bytes; unlike LINE_COIN it has no total field and ends with m_NotUsedCoin, so the
/// two types are not interchangeable in a buffer.
/// </summary>
public struct LINE_COIN_DESC
{
	public int m_RealCoin;
	public int m_BonusCoin;
	public int m_CpFreeCoin;
	public int m_NotUsedCoin;

	//==================================
	public int Write(byte[] Write,int iOffset)
	{
		MUtil.Write(Write,m_RealCoin,iOffset);
		iOffset += sizeof(int);
		MUtil.Write(Write,m_BonusCoin,iOffset);
		iOffset += sizeof(int);
		MUtil.Write(Write,m_CpFreeCoin,iOffset);
		iOffset += sizeof(int);
		MUtil.Write(Write,m_NotUsedCoin,iOffset);
		iOffset += sizeof(int);
		return iOffset;
	}
	public void Set(LINE_COIN_DESC pIn)
	{
		m_RealCoin = pIn.m_RealCoin;
		m_BonusCoin = pIn.m_BonusCoin;
		m_CpFreeCoin = pIn.m_CpFreeCoin;
		m_NotUsedCoin = pIn.m_NotUsedCoin;
	}
	public int Read(byte[] Read,int iOffset)
	{
		m_RealCoin = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		m_BonusCoin = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		m_CpFreeCoin = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		m_NotUsedCoin = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		return iOffset;
	}
	public int Size()
	{
		int iSize = 0;

		iSize += sizeof(int);
		iSize += sizeof(int);
		iSize += sizeof(int);
		iSize += sizeof(int);

		return iSize;
	}
};
/// <summary>
/// Two ints, 8 bytes, with the contents code first and then m_OnOff, which takes a full int in the
/// buffer rather than a byte.
/// </summary>
public struct CONTENTS_DESC
{
	public int m_Contents;
	public int m_OnOff;

	//==================================
	public int Write(byte[] Write,int iOffset)
	{
		MUtil.Write(Write,m_Contents,iOffset);
		iOffset += sizeof(int);
		MUtil.Write(Write,m_OnOff,iOffset);
		iOffset += sizeof(int);
		return iOffset;
	}
	public void Set(CONTENTS_DESC pIn)
	{
		m_Contents = pIn.m_Contents;
		m_OnOff = pIn.m_OnOff;
	}
	public int Read(byte[] Read,int iOffset)
	{
		m_Contents = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		m_OnOff = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		return iOffset;
	}
	public int Size()
	{
		int iSize = 0;

		iSize += sizeof(int);
		iSize += sizeof(int);

		return iSize;
	}
};
/// <summary>
/// An index int followed by a 40-byte user id slot, 44 bytes in total.
/// </summary>
public struct LINE_INVITEFRIEND
{
	public int m_Idx;
	public string m_UserID;

	//==================================
	public int Write(byte[] Write,int iOffset)
	{
		MUtil.Write(Write,m_Idx,iOffset);
		iOffset += sizeof(int);
		MUtil.WriteString(Write,m_UserID,iOffset,40);
		iOffset += 40;
		return iOffset;
	}
	public void Set(LINE_INVITEFRIEND pIn)
	{
		m_Idx = pIn.m_Idx;
		m_UserID = pIn.m_UserID;
	}
	public int Read(byte[] Read,int iOffset)
	{
		m_Idx = System.BitConverter.ToInt32(Read,iOffset);
		iOffset += sizeof(int);
		m_UserID= MUtil.ReadString(Read,iOffset,40);
		iOffset += 40;
		return iOffset;
	}
	public int Size()
	{
		int iSize = 0;

		iSize += sizeof(int);
		iSize += 40;
		return iSize;
	}
};
/// <summary>
/// Four fixed-width strings of 20, 6, 30 and 20 bytes followed by two 16-byte LINE_COIN_DESC
/// records, 108 bytes in all.
/// </summary>
public struct GROWTHY
{
	public string m_ItemID;
	public string m_GrowthyCoinType;
	public string m_GrowthyMoneyCode;
	public string m_GrowthyCodeDetail;
	public LINE_COIN_DESC m_UseCoin;
	public LINE_COIN_DESC m_BalanceCoin;

	//==================================
	public int Write(byte[] Write,int iOffset)
	{
		MUtil.WriteString(Write,m_ItemID,iOffset,20);
		iOffset += 20;
		MUtil.WriteString(Write,m_GrowthyCoinType,iOffset,6);
		iOffset += 6;
		MUtil.WriteString(Write,m_GrowthyMoneyCode,iOffset,30);
		iOffset += 30;
		MUtil.WriteString(Write,m_GrowthyCodeDetail,iOffset,20);
		iOffset += 20;
		// Each nested record advances the offset by its Size, 16 for LINE_COIN_DESC, and the used
		// coins always come before the balance.
		m_UseCoin.Write(Write,iOffset);
		iOffset += m_UseCoin.Size();
		m_BalanceCoin.Write(Write,iOffset);
		iOffset += m_BalanceCoin.Size();
		return iOffset;
	}
	public void Set(GROWTHY pIn)
	{
		m_ItemID = pIn.m_ItemID;
		m_GrowthyCoinType = pIn.m_GrowthyCoinType;
		m_GrowthyMoneyCode = pIn.m_GrowthyMoneyCode;
		m_GrowthyCodeDetail = pIn.m_GrowthyCodeDetail;
		m_UseCoin.Set(pIn.m_UseCoin);
		m_BalanceCoin.Set(pIn.m_BalanceCoin);
	}
	public int Read(byte[] Read,int iOffset)
	{
		m_ItemID= MUtil.ReadString(Read,iOffset,20);
		iOffset += 20;
		m_GrowthyCoinType= MUtil.ReadString(Read,iOffset,6);
		iOffset += 6;
		m_GrowthyMoneyCode= MUtil.ReadString(Read,iOffset,30);
		iOffset += 30;
		m_GrowthyCodeDetail= MUtil.ReadString(Read,iOffset,20);
		iOffset += 20;
		// Read runs on the fields themselves, so both nested structs are filled in place.
		m_UseCoin.Read(Read,iOffset);
		iOffset += m_UseCoin.Size();
		m_BalanceCoin.Read(Read,iOffset);
		iOffset += m_BalanceCoin.Size();
		return iOffset;
	}
	public int Size()
	{
		int iSize = 0;

		iSize += 20;
		iSize += 6;
		iSize += 30;
		iSize += 20;
		iSize += m_UseCoin.Size();
		iSize += m_BalanceCoin.Size();
		return iSize;
	}
};
