/*
 * Holds one world-arena player record and turns it into, or back from, a fixed-size byte block.
 * Write and Read walk the same fields in the same order, each moving the offset past every field
 * and returning the offset just after the record, so records can sit end to end in one buffer.
 * Size gives that width without touching a buffer. The Set overloads copy either a whole record
 * or, from the two score replies, only the six score fields.
 */
using System;

/// <summary>
/// One world-arena player: my own entry, a ranker, the selected opponent. Same fixed layout
/// as the packet records, so a list of them can travel in a packet.
/// </summary>
public class CWorldArenaPlayerData
{
	public int             m_WorldCode;
	public Int64           m_AccountUID;
	public int             m_UserLevel;
	public string          m_NickName;
	public string          m_GuildName;
	public DB_CHARACTER_DATA m_LeaderSlot;
	/// <summary>
	/// Always five arena slots: Write, Set and Read each loop exactly five times and index this
	/// array without checking its length.
	/// </summary>
	public DB_CHARACTER_DATA[] m_ArenaSlot = new DB_CHARACTER_DATA[5];
	public int             m_Score;
	public int             m_Rank;
	public int             m_Grade;
	public int             m_SuccessiveWin;
	public int             m_WeeklyTotal;
	public int             m_WeeklyWin;

	/// <summary>
	/// Fields go in from iOffset. For example, at iOffset 100 the nickname fills bytes 116 to 179,
	/// the guild name fills 180 to 279 and the leader starts at 280, and the return value is where
	/// the next record begins.
	/// </summary>
	public int Write(byte[] Write, int iOffset)
	{
		int i = 0;

		MUtil.Write(Write, m_WorldCode, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_AccountUID, iOffset);	iOffset += 8;
		MUtil.Write(Write, m_UserLevel, iOffset);	iOffset += 4;
		// The name fields take fixed widths of 64 and 100 bytes whatever the string length, so
		// Read finds every later field at a known offset.
		MUtil.WriteString(Write, m_NickName, iOffset, 64);	iOffset += 64;
		MUtil.WriteString(Write, m_GuildName, iOffset, 100);	iOffset += 100;
		m_LeaderSlot.Write(Write, iOffset);	iOffset += m_LeaderSlot.Size();
		if (m_ArenaSlot == null)
			m_ArenaSlot = new DB_CHARACTER_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			m_ArenaSlot[i].Write(Write, iOffset);
			iOffset += m_ArenaSlot[i].Size();
		}

		MUtil.Write(Write, m_Score, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_Rank, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_Grade, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_SuccessiveWin, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_WeeklyTotal, iOffset);	iOffset += 4;
		MUtil.Write(Write, m_WeeklyWin, iOffset);	iOffset += 4;
		return iOffset;
	}

	/// <summary>
	/// Copies a whole record into this one; the leader and arena slots are filled through their own
	/// Set, so this record keeps its existing slot objects.
	/// </summary>
	public void Set(CWorldArenaPlayerData pIn)
	{
		int i = 0;

		m_WorldCode = pIn.m_WorldCode;
		m_AccountUID = pIn.m_AccountUID;
		m_UserLevel = pIn.m_UserLevel;
		m_NickName = pIn.m_NickName;
		m_GuildName = pIn.m_GuildName;
		m_LeaderSlot.Set(pIn.m_LeaderSlot);
		if (m_ArenaSlot == null)
			m_ArenaSlot = new DB_CHARACTER_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			m_ArenaSlot[i].Set(pIn.m_ArenaSlot[i]);
		}
		m_Score = pIn.m_Score;
		m_Rank = pIn.m_Rank;
		m_Grade = pIn.m_Grade;
		m_SuccessiveWin = pIn.m_SuccessiveWin;
		m_WeeklyTotal = pIn.m_WeeklyTotal;
		m_WeeklyWin = pIn.m_WeeklyWin;
	}

	/// <summary>
	/// Own score record (score push or battle end).
	/// </summary>
	public void Set(JPPacketWorldArenaScoreDataAck pIn)
	{
		// Only score, rank, grade, win streak and weekly counts change; identity and party stay as
		// they were.
		m_Score = pIn.m_Score;
		m_Rank = pIn.m_Rank;
		m_Grade = pIn.m_Grade;
		m_SuccessiveWin = pIn.m_SuccessiveWin;
		m_WeeklyTotal = pIn.m_WeeklyTotal;
		m_WeeklyWin = pIn.m_WeeklyWin;
	}

	public void Set(JPPacketWorldArenaBattleEndAck pIn)
	{
		m_Score = pIn.m_Score;
		m_Rank = pIn.m_Rank;
		m_Grade = pIn.m_Grade;
		m_SuccessiveWin = pIn.m_SuccessiveWin;
		m_WeeklyTotal = pIn.m_WeeklyTotal;
		m_WeeklyWin = pIn.m_WeeklyWin;
	}

	/// <summary>
	/// Must mirror Write field for field; it makes a new leader object and a new five-entry array,
	/// replacing whatever was held before.
	/// </summary>
	public int Read(byte[] Read, int iOffset)
	{
		int i = 0;

		m_WorldCode = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_AccountUID = System.BitConverter.ToInt64(Read, iOffset);	iOffset += 8;
		m_UserLevel = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_NickName = MUtil.ReadString(Read, iOffset, 64);	iOffset += 64;
		m_GuildName = MUtil.ReadString(Read, iOffset, 100);	iOffset += 100;
		m_LeaderSlot = new DB_CHARACTER_DATA();
		m_LeaderSlot.Read(Read, iOffset);	iOffset += m_LeaderSlot.Size();
		m_ArenaSlot = new DB_CHARACTER_DATA[5];
		for (i = 0; i < 5; ++i)
		{
			m_ArenaSlot[i].Read(Read, iOffset);
			iOffset += m_ArenaSlot[i].Size();
		}

		m_Score = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_Rank = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_Grade = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_SuccessiveWin = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_WeeklyTotal = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		m_WeeklyWin = System.BitConverter.ToInt32(Read, iOffset);	iOffset += 4;
		return iOffset;
	}

	/// <summary>
	/// Always 2424 bytes.
	/// </summary>
	public int Size()
	{
		int iSize = 0;
		iSize += 4;	// m_WorldCode
		iSize += 8;	// m_AccountUID
		iSize += 4;	// m_UserLevel
		iSize += 64;	// m_NickName
		iSize += 100;	// m_GuildName
		iSize += m_LeaderSlot.Size();	// m_LeaderSlot
		// The arena part is five times the size of a fresh slot, so it does not depend on what the
		// array holds.
		iSize += new DB_CHARACTER_DATA().Size() * 5;	// m_ArenaSlot
		iSize += 4;	// m_Score
		iSize += 4;	// m_Rank
		iSize += 4;	// m_Grade
		iSize += 4;	// m_SuccessiveWin
		iSize += 4;	// m_WeeklyTotal
		iSize += 4;	// m_WeeklyWin
		return iSize;
	}
}
