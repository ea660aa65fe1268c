/// <summary>
/// Package item data: ids, daily and total buy caps, and linked limit and billing info.
/// </summary>
public class PackageItemInfo
{
	public int iID;

	public int iDisplay;

	public int iBillingID;

	public int iDayBuyCount;

	public int iMaxBuyCount;

	public LimitItemData pLimitItemInfo;

	public BillingInfo pBillingInfo;
}
