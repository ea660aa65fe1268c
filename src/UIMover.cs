using UnityEngine;

/// <summary>
/// Slides a part of the top bar between its home position and a target position:
/// eNowMoveUIType.Target moves it to m_vTargetPos, Back returns it home, None leaves it.
/// </summary>
public class UIMover : MonoBehaviour
{
	public Vector3 m_vTargetPos = Vector3.zero;
	public float m_fSpeed = 10.0f;

	protected Vector3 m_vHomePos = Vector3.zero;
	protected bool m_bHomeSet = false;
	protected eNowMoveUIType m_eMoveType = eNowMoveUIType.None;

	void Awake()
	{
		SetHome();
	}

	protected void SetHome()
	{
		if (m_bHomeSet)
		{
			return;
		}
		m_vHomePos = transform.localPosition;
		m_bHomeSet = true;
	}

	public void SetMoveUI(eNowMoveUIType eType)
	{
		SetHome();
		m_eMoveType = eType;
	}

	/// <summary>
	/// Puts the object at the end of its current move at once.
	/// </summary>
	public void SetMoveUIForcePos()
	{
		SetHome();
		Vector3 vDest;
		if (GetDest(out vDest))
		{
			transform.localPosition = vDest;
		}
	}

	protected bool GetDest(out Vector3 vDest)
	{
		vDest = m_vHomePos;
		switch (m_eMoveType)
		{
		case eNowMoveUIType.Target:
			vDest = m_vTargetPos;
			return true;
		case eNowMoveUIType.Back:
			vDest = m_vHomePos;
			return true;
		}
		return false;
	}

	void Update()
	{
		Vector3 vDest;
		if (!GetDest(out vDest))
		{
			return;
		}
		float t = Mathf.Clamp01(Time.deltaTime * m_fSpeed);
		transform.localPosition = Vector3.Lerp(transform.localPosition, vDest, t);
	}
}
