/// <summary>
/// Type codes compared with LimitItemInfo.m_iType; Next filters on Energy, One and Total.
/// </summary>
public enum ELimitType
{
    ELimitType_None   = 0,
    ELimitType_Energy = 5,
    ELimitType_One    = 6,
    ELimitType_Total  = 7,
}
