/// <summary>
/// Billing category of a shop item.
/// </summary>
public enum EBillingType //현질타입
{
    EBillingType_None = 0,
    EBillingType_CashPoint,     // 캐쉬포인트[인앱] (에너지 포함)
    EBillingType_Package,       // 패키지(묶음상품)[인앱]

    /// <summary>
    /// Count marker; keep it last.
    /// </summary>
    EBillingType_Max
};
