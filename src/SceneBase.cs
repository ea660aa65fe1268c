/*
 * Base class for scenes, with empty virtual lifecycle hooks that SceneManager calls. It also has
 * helpers that cast rays from a camera through a screen point to find hit objects or a world
 * position.
 */
using UnityEngine;

public class SceneBase
{
    /// <summary>
    /// Set by each subclass in Create; GetNowType reports it.
    /// </summary>
    protected SceneType m_eNowScene;

    public virtual void Create()
    {
        MonoBehaviour.print("create base");
    }

    public virtual void Update()
    {
    }

    public virtual void SceneStart()
    {
    }

    public virtual void CreateSceneUI()
    {
    }

    public virtual bool IsLoadSceneUI()
    {
        return true;
    }

    public virtual void SceneEnd(SceneType eChangeScene)
    {
    }

    public virtual void DestroySceneUI()
    {
    }

    public SceneType GetNowType()
    {
        return m_eNowScene;
    }

    /// <summary>
    /// Returns the object of every collider hit along the ray under the mouse, in RaycastAll order,
    /// or null for a null camera or no hits.
    /// </summary>
    public GameObject[] GetHitUnitList(Camera pCamera)
    {
        if (pCamera == null)
        {
            return null;
        }

        RaycastHit[] pRayHit = null;
        GameObject[] pResultList = null;

        Ray pRay = pCamera.ScreenPointToRay(Input.mousePosition);
        pRayHit = Physics.RaycastAll(pRay);

        if( pRayHit == null || pRayHit.Length <= 0 )
            return null;

        pResultList = new GameObject[pRayHit.Length];
        
        int cnt = 0;
        foreach (RaycastHit pHit in pRayHit)
        {
            pResultList[cnt] = pHit.collider.gameObject;
            cnt++;
        }

        return pResultList;
    }
    
    public GameObject GetHitUnit( Camera pCamera )
	{
        if (pCamera == null)
        {
            return null;
        }
        
        RaycastHit	hit;
		Ray			pRay = pCamera.ScreenPointToRay(Input.mousePosition);
		
        if (Physics.Raycast(pRay.origin, pRay.direction * 10f, out hit))
		{
			return hit.collider.gameObject;
        }
		return null;
	}
    
        
    /// <summary>
    /// Uses the first physics hit when bFind is true; otherwise, or with no hit, intersects the ray
    /// with the plane y = 0.
    /// </summary>
    public Vector3 ScreenToWorld( Camera pCamera, Vector2 screenPos, bool bFind = true )
    {
        Vector3 pointWorld;
        Ray pRay = pCamera.ScreenPointToRay(screenPos);
        RaycastHit pHit;
	
        if (bFind == true && Physics.Raycast(pRay,out pHit) == true)
        {
            pointWorld = pHit.point;
            return pointWorld;
        }
        
        // 아래서 평면을 찾자.
        float ft = -pRay.origin.y / pRay.direction.y;
        
        // Example: origin y 10 and direction y -0.5 give ft = 20, a point 20 units along the ray
        // at y 0.
        return pRay.GetPoint(ft);
    }    
}
