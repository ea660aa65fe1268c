using UnityEngine;

/// <summary>
/// The dungeon's field effect banner: shown for fWaitTime seconds, then faded out over fFadeTime.
/// </summary>
public class DungeonImmuneUI
{
	public GameObject pRootUI;
	public UILabel DungeonImmuneLabel;
	public UISprite DungeonImmuneSprite;
	public float fLabelAlpha;
	public float fSpriteAlpha;
	public float fWaitTime;
	public float fFadeTime;
	public float fRemainTime;
}
