using UnityEngine;

/// <summary>
/// Plays an effect at its own speed while the game runs slowed: every animation of the effect
/// gets the speed set here (e.g. 1 / time scale, so it looks normal in slow motion).
/// </summary>
public class Eff_Timescheduler : MonoBehaviour
{
	protected float m_fSlowTime = 1.0f;

	public void SetSlowTime(float fSlowTime)
	{
		m_fSlowTime = fSlowTime;
		Apply();
	}

	void Update()
	{
		Apply();
	}

	protected void Apply()
	{
		Animation[] pAnimations = GetComponentsInChildren<Animation>(true);
		for (int i = 0; i < pAnimations.Length; i++)
		{
			foreach (AnimationState pState in pAnimations[i])
			{
				pState.speed = m_fSlowTime;
			}
		}
	}
}
