using UnityEngine;

/// <summary>
/// One dropped item flying from its chest to the HUD counter.
/// </summary>
public class GameTreasureBox_Item
{
	public GameObject pItemObj;
	public GameObject pItemSprite;
	public UIPanel pPanel;
	public bool bUse;
	public int nItemIdx;
	public int nItemCnt;
}
