
/// <summary>
/// Gold pile kinds, in the order of Eff_TreasureBox_Manager's pile table (50000, 20000, 5000, 50, 10).
/// </summary>
public enum E_Gold50000Type
{
	E_Gold50000 = 0,
	E_Gold20000 = 1,
	E_Gold5000 = 2,
	E_Gold50 = 3,
	E_Gold10 = 4,
}
