using UnityEngine;

/// <summary>
/// One row of a DragPanel: the row object cloned from the template, the object holding its
/// contents (hidden while the row is out of view), its buttons and their icon textures, and which
/// icons are loaded.
/// </summary>
public class PanelItemInfo
{
	public GameObject pPanelRootObj = null;
	public GameObject pHideObj = null;
	public UIButton[] pButtons = null;
	public UITexture[] pIconTexture = null;
	public UITexture[,] pSubIconTexture = null;
	public bool[] bIconLoad = null;
	public bool[,] bSubIconLoad = null;
	public int[] iIconID = null;
	public string[] strIconID = null;
	public bool bSettingUI = false;
	public bool bBeforeActive = false;
}
