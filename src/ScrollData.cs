using UnityEngine;

/// <summary>
/// One reward icon of a result screen's reward strip: its object and the reward index it shows.
/// </summary>
public class ScrollData
{
	public GameObject pObject = null;
	public int iReward = 0;
}
