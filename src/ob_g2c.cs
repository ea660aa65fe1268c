/// <summary>
/// Two ranking records copy themselves into a byte buffer and back. Write and Read each step an
/// offset through the fields in the same order and return the offset just past the record, so
/// records can be chained. The nickname always takes 64 bytes, and Size adds up the same widths.
/// </summary>
public struct CONQUEST_RANKING_DB_DATA
{
	public int			m_UserLevel;
	public string		m_NickName;
	public DB_CHARACTER_DATA		m_LeaderSlot;
	public long		m_Damage;

	public int			Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_UserLevel, iOffset);	iOffset += 4;
		MUtil.WriteString(Write, m_NickName, iOffset, 64);	iOffset += 64;
		// The offset advances by the nested record's own Size rather than a constant, so this
		// layout shifts whenever that record's width changes.
		m_LeaderSlot.Write(Write, iOffset);	iOffset += m_LeaderSlot.Size();
		MUtil.Write(Write, m_Damage, iOffset);	iOffset += 8;

		return iOffset;
	}
	public void			Set( CONQUEST_RANKING_DB_DATA	pIn )
	{
		m_UserLevel = pIn.m_UserLevel;
		m_NickName = pIn.m_NickName;
		// The leader slot is updated through its own Set rather than assigned whole.
		m_LeaderSlot.Set( pIn.m_LeaderSlot );
		m_Damage = pIn.m_Damage ;
	}
	public int			Read(byte[] Read, int iOffset)
	{
		// BitConverter decodes in the host's byte order.
		m_UserLevel = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_NickName = MUtil.ReadString(Read, iOffset, 64);	iOffset += 64;
		m_LeaderSlot.Read(Read, iOffset);	iOffset += m_LeaderSlot.Size();
		m_Damage = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;

		return iOffset;
	}
	public int			Size()
	{
		int				iSize=0;
		iSize += 4; // m_UserLevel
		iSize += 64; // m_NickName
		iSize += m_LeaderSlot.Size(); // m_LeaderSlot
		iSize += 8; // m_Damage
		return iSize;
	}
}
/// <summary>
/// Same layout as the record above without the leader slot, so it is always 4 + 64 + 8 = 76 bytes.
/// </summary>
public struct CONQUEST_RANKING_DATA
{
	public int			m_UserLevel;
	public string		m_NickName;
	public long		m_Damage;

	public int			Write(byte[] Write, int iOffset)
	{
		MUtil.Write(Write, m_UserLevel, iOffset);	iOffset += 4;
		MUtil.WriteString(Write, m_NickName, iOffset, 64);	iOffset += 64;
		MUtil.Write(Write, m_Damage, iOffset);	iOffset += 8;

		return iOffset;
	}
	public void			Set( CONQUEST_RANKING_DATA	pIn )
	{
		m_UserLevel = pIn.m_UserLevel;
		m_NickName = pIn.m_NickName;
		m_Damage = pIn.m_Damage ;
	}
	public int			Read(byte[] Read, int iOffset)
	{
		m_UserLevel = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_NickName = MUtil.ReadString(Read, iOffset, 64);	iOffset += 64;
		m_Damage = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;

		return iOffset;
	}
	public int			Size()
	{
		int				iSize=0;
		iSize += 4; // m_UserLevel
		iSize += 64; // m_NickName
		iSize += 8; // m_Damage
		return iSize;
	}
}
