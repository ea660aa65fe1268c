/// <summary>
/// Achievement table row (data sheet 11). Rows of the same sub type are linked in read order
/// through prvData/nextData; Title and Description hold the texts resolved from their IDs.
/// </summary>
public class AchievementData
{
    public int TID;
    public int AchievementMainType;
    public int UserLevel;
    public int AchievementSubType;
    public int AchievementValue1;
    public int AchievementValue2;
    public int ItemTID1;
    public int ItemCount1;
    public int ItemTID2;
    public int ItemCount2;
    public int[] WDay = new int[7];

    public string TitleID;
    public string Title;
    public string DescriptionID;
    public string Description;
    public string GoogleID;

    public AchievementData prvData;
    public AchievementData nextData;

    // Progress shown in the list, filled from the server's achievement state.
    public int iShowCurrentValue;
    public long iShowMaxValue;

    public bool m_bDisable;
}
