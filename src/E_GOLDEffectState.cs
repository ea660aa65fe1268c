
/// <summary>
/// Animation rows of a chest or gold pile: appear, wait, open.
/// </summary>
public enum E_GOLDEffectState
{
	E_GEffectState_BIRTH = 0,
	E_GEffectState_IDLE = 1,
	E_GEffectState_DEATH = 2,
}
