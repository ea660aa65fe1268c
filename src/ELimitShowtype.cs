/// <summary>
/// Picks which ELimitType items LimitedEditionMgr.Next will show.
/// </summary>
public enum ELimitShowtype
{
    Normal  = 0,
    Energy  = 1,
    All     = 2,
}
