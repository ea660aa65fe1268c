/// <summary>
/// Holds an item's TID, image string and count; Set copies all three from another value.
/// </summary>
public struct BillingInfo_Data
{
    public int m_ItemTID;

    public string m_ItemImage;

    public int m_ItemCount;

    public void Set(BillingInfo_Data pIn)
    {
        m_ItemTID = pIn.m_ItemTID;
        m_ItemImage = pIn.m_ItemImage;
        m_ItemCount = pIn.m_ItemCount;
    }
}
