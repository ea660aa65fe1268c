using UnityEngine;

/// <summary>
/// Reward list shown after claiming every finished achievement at once. It is the reward list
/// popup of AcceptAllUI under the achievement screen's own panel id.
/// </summary>
public class AchievementAceptAllUI : AcceptAllUI
{
	public AchievementAceptAllUI()
	{
	}
}
