using UnityEngine;

/// <summary>
/// After-image of a unit: a copy of the model at its current place, posed at the playing clip,
/// that waits fWaitTime, then fades from fAlphaStart to nothing over fTime and is destroyed.
/// </summary>
public class Bunshin : MonoBehaviour
{
	protected float		m_fTime			= 0.0f;
	protected float		m_fAlphaStart	= 1.0f;
	protected float		m_fWaitTime		= 0.0f;
	protected float		m_fElapsed		= 0.0f;
	protected bool		m_bFade			= true;
	protected Renderer[] m_pRenderers	= null;

	/// <summary>
	/// bPlayAni keeps the copy playing the clip; otherwise it holds the pose. bFade fades the copy
	/// out; otherwise it just disappears at the end.
	/// </summary>
	public static void Create(GameObject pModel, float fTime, float fScale, float fAlphaStart, float fWaitTime, Animation pAni, string strClip, bool bPlayAni, bool bFade)
	{
		if (pModel == null)
			return;

		GameObject pCopy = Object.Instantiate(pModel);
		if (pCopy == null)
			return;

		pCopy.name = pModel.name + "_Bunshin";
		pCopy.transform.position = pModel.transform.position;
		pCopy.transform.rotation = pModel.transform.rotation;
		pCopy.transform.localScale = pModel.transform.localScale * fScale;

		Animation pCopyAni = pCopy.GetComponent<Animation>();
		if (pCopyAni != null && pAni != null && !string.IsNullOrEmpty(strClip) && pAni[strClip] != null)
		{
			pCopyAni.Play(strClip);
			AnimationState pState = pCopyAni[strClip];
			if (pState != null)
			{
				pState.time = pAni[strClip].time;
				if (!bPlayAni)
					pState.speed = 0.0f;
			}
		}

		Bunshin pBunshin = pCopy.AddComponent<Bunshin>();
		pBunshin.m_fTime = fTime;
		pBunshin.m_fAlphaStart = fAlphaStart;
		pBunshin.m_fWaitTime = fWaitTime;
		pBunshin.m_bFade = bFade;
		pBunshin.m_pRenderers = pCopy.GetComponentsInChildren<Renderer>(true);
		pBunshin.SetAlpha(fAlphaStart);
	}

	void Update()
	{
		m_fElapsed += Time.deltaTime;

		if (m_fElapsed < m_fWaitTime)
			return;

		float fRate = m_fTime > 0.0f ? (m_fElapsed - m_fWaitTime) / m_fTime : 1.0f;
		if (fRate >= 1.0f)
		{
			Destroy(gameObject);
			return;
		}

		if (m_bFade)
			SetAlpha(m_fAlphaStart * (1.0f - fRate));
	}

	protected void SetAlpha(float fAlpha)
	{
		if (m_pRenderers == null)
			return;

		for (int i = 0; i < m_pRenderers.Length; i++)
		{
			if (m_pRenderers[i] == null || m_pRenderers[i].material == null)
				continue;

			Color pColor = m_pRenderers[i].material.color;
			pColor.a = fAlpha;
			m_pRenderers[i].material.color = pColor;
		}
	}
}
