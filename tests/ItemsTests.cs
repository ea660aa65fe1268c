using Xunit;

public class ItemsTests
{
	// The exp an equipment level takes (enhance screen, JCEquipmentLevelData.GetExp): an item with
	// a required level uses the legacy column, one without uses the column of its rank, and a rank
	// past the table's columns takes none.
	[Fact]
	public void EquipmentLevelExpFollowsRequiredLevelThenRank()
	{
		JCEquipmentLevelData pLevel = new JCEquipmentLevelData(3);
		pLevel.iExpLagacy = 300;
		pLevel.iExpMax[(int)EItemRankType.EItemRankType_D] = 160;

		ItemEquipData pLegacy = new ItemEquipData();
		pLegacy.iReqLevel = 10;
		pLegacy.iRare = (int)EItemRankType.EItemRankType_D;
		Assert.Equal(300, pLevel.GetExp(pLegacy));

		ItemEquipData pRanked = new ItemEquipData();
		pRanked.iReqLevel = 0;
		pRanked.iRare = (int)EItemRankType.EItemRankType_D;
		Assert.Equal(160, pLevel.GetExp(pRanked));

		pRanked.iRare = 40;
		Assert.Equal(0, pLevel.GetExp(pRanked));
		Assert.Equal(0, pLevel.GetExp(null));
	}
}
