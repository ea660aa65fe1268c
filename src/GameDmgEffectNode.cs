using UnityEngine;

/// <summary>
/// One floating damage number: up to ten digit sprites, a miss and a critical sprite, and the two
/// cloned objects that hold them. nDmgType 1 is a miss, 2 a critical.
/// </summary>
public class GameDmgEffectNode
{
	public UISprite[] pDmgSprites = new UISprite[10];
	public GameObject pDmgObj_Num;
	public GameObject pDmgObj_Fx;
	public UISprite pMissSprite;
	public UISprite pCriticalSprite;
	public int nState;
	public int nDmgType;
	public int nDmg;
	public float fTime;
	public float fRemainTime;
	public bool bUse;
	public bool bEnemy;
	public Vector3 vStartPos;

	/// <summary>
	/// Destroys the cloned number and effect objects.
	/// </summary>
	public void Remove()
	{
		if (pDmgObj_Num != null)
		{
			Object.Destroy(pDmgObj_Num);
			pDmgObj_Num = null;
		}
		if (pDmgObj_Fx != null)
		{
			Object.Destroy(pDmgObj_Fx);
			pDmgObj_Fx = null;
		}
		bUse = false;
	}
}
