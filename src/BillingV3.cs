/*
 * Keeps client-side state for guild passive buffs, guild member records and the player's currency
 * balances. GuildBuff stores seven passive levels, set all at once by SetLevels or one at a time
 * by SetLevel, and reads passive IDs by index from the DataManager singleton's table.
 * GuildRecordData copies a GUILD_RECORD field by field. GameMoney is reached through a static
 * singleton.
 */
using UnityEngine;
using System.Security.Cryptography;

public class GuildBuff
{
    /// <summary>
    /// Left at the default of 0, so the own team is index 0 and the enemy team index 1, out of two
    /// teams.
    /// </summary>
    public static int MYTEAM;
    public static int ENEMYTEAM = 1;
    public static int TEAMCOUNT = 2;
    public const int MAXTEAM = 2;

    public int[] m_iGuildPassiveLevel = new int[7];

    public GuildBuff()
    {
    }

    public void SetZeroBuffLevel()
    {
        int i = 0;

        for (i = 0; i < 7; i++)
        {
            m_iGuildPassiveLevel[i] = 0;
        }
    }

    public void SetLevels(int[] pLevels)
    {
        // An array of any other length is ignored whole, so the stored levels stay as they were
        // rather than being partly overwritten.
        if (pLevels == null || pLevels.Length != 7)
            return;

        int i = 0;

        for (i = 0; i < 7; i++)
        {
            m_iGuildPassiveLevel[i] = pLevels[i];
        }
    }

    public int GetGuildPassiveID(int iIndex)
    {
        // Returns 0 while the ID table is not loaded; otherwise iIndex is used on that table as
        // given.
        if (DataManager.Instance().m_iGuildPassiveIDs == null)
            return 0;

        return DataManager.Instance().m_iGuildPassiveIDs[iIndex];
    }

    public void SetLevel(int iIndex, int iLevel)
    {
        // Out-of-range indexes, such as 7 or -1, are ignored without error.
        if (iIndex < 0 || iIndex >= 7)
            return;

        m_iGuildPassiveLevel[iIndex] = iLevel;
    }
}


public class GuildRecordData
{
    public string m_NickName;
    public int m_Level;
    public short m_MemberType;
    public byte m_Attendance;
    public short m_AttackCount;
    public int m_TodayDonatePoint;
    public int m_DonatePoint;
    public long m_LastLoginTime;

    public GuildRecordData()
    {
    }

    public void Set(GUILD_RECORD pIn)
    {
        m_NickName = pIn.m_NickName;
        m_Level = pIn.m_Level;
        m_MemberType = pIn.m_MemberType;
        m_Attendance = pIn.m_Attendance;
        m_AttackCount = pIn.m_AttackCount;
        m_TodayDonatePoint = pIn.m_TodayDonatePoint;
        m_DonatePoint = pIn.m_DonatePoint;
        m_LastLoginTime = pIn.m_LastLoginTime;
    }
}

public class GameMoney
{
	/// <summary>
	/// 과금영역의 돈
	/// </summary>
	public int CashPoint; // 사용가능한 과금재화
	/// <summary>
	/// 무과금 영역의 돈
	/// </summary>
	public int GamePoint; // 사용가능한 게임재화
	
	/// <summary>
	/// 남은 유료 재화
	/// </summary>
	public int RealCashPoint;	// 실제구매 재화
	/// <summary>
	/// 남은 무료 재화
	/// </summary>
	public int FreeCashPoint;	// 이벤트 무료보상 재화
	/// <summary>
	/// 남은 유료 골드
	/// </summary>
	public int RealGoldPoint;	// 실제구매 골드
	/// <summary>
	/// 남은 무료 골드
	/// </summary>
	public int FreeGoldPoint;	// 이벤트 무료보상 골드


    private static GameMoney m_Instance = new GameMoney();
    /// <summary>
    /// m_Instance is created when the class loads, so the null branch runs only if the field is
    /// later set to null.
    /// </summary>
    public static GameMoney Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new GameMoney();
        }
        return m_Instance;
    }

    public void RecvBillingVerifyAck(JPPacketBillingVerifyAck Ack)
    {
        if (Ack == null) return;

    }
}
