/// <summary>
/// Attendance reward table row (data sheet 52). m_iType 1, 2 and 3 select the newbie, normal and
/// return lists of DataManager.
/// </summary>
public class AttendanceReward
{
    public int m_iIndex;
    public int m_iType;
    public int m_iMonth;
    public int m_iDay;
    public int m_iLevelVIP;
    public int m_iItemTID;
    public int m_iCount;
}
