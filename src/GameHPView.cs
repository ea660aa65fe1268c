using UnityEngine;

/// <summary>
/// The floating HP bar of one unit, with its level, HP text and six buff icons.
/// </summary>
public class GameHPView
{
	public int iNetID;
	public GameObject pHPUI;
	public UISprite pHPPercent;
	public float fpHPPercentScaleX;
	public float fpHPPercentScaleY;
	public UILabel pHP;
	public UILabel pLevel;
	public UITexture[] pBuffTexs = new UITexture[6];
}
