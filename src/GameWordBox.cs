using UnityEngine;

/// <summary>
/// Speech bubble over a unit. nState 0 fades in, 1 holds, 2 fades out; a negative fFinishTime keeps
/// the box until it is taken down.
/// </summary>
public class GameWordBox
{
	public GameObject pWordBoxObj;
	public GameObject pEnemyWordBoxObj;
	public UILabel pLabel;
	public UILabel pEnemyLabel;
	public GameUnit pUnit;
	public float fTime;
	public float fFinishTime;
	public int nState;
	public bool bUse;
	public bool bEnemy;
}
