
/// <summary>
/// Whether the battle is slowed while a skill card is being aimed.
/// </summary>
public enum EDRAGEFF_GAMESPEED
{
	GAMESPEED_NORMAL,
	GAMESPEED_DOWN,
}
