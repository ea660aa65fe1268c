/// <summary>
/// One option slot of an equipment option row (data sheet 14). A struct, because the reader
/// fills the elements of EquipmentOptionData.pData in place.
/// </summary>
public struct EQUIPMENT_OPTION_PROBABILITY_DATA
{
    public int m_Type;
    public int m_BaseMin;
    public int m_BaseMax;
    public int m_BaseMultiple;
    public int m_Expand;
    public int m_Probability;
}
