using UnityEngine;

/// <summary>
/// One skill card of the battle HUD: the hero it belongs to, its button, and its sprites and
/// effects. The hit flash shows for fHITTIME seconds, then fades over fHITFADETIME.
/// </summary>
public class GameSkillUI
{
	public static float fHITTIME = 0.1f;
	public static float fHITFADETIME = 0.3f;

	public GameUnit pCardUnit;
	public GameObject pCard;
	public UIButton pSkillButton;

	public UI2DEffect pReservedSkillFont;
	public UI2DEffect pReadySkill;
	public UI2DEffect pActiveSkill;

	public UISprite pSkillCoolTimeSprtie;
	public UISprite pHitSprite;
	public UISprite pCoolTimeIcon;
	public UISprite pHPSprite;

	public float fHitBeginTime;
	public float fHPPercent = 1f;
}
