/*
 * Makes the background camera on this object follow the first camera tagged MainCamera at a
 * screen-matched rate. Start records both cameras' starting positions, then projects a one-unit
 * world segment through each camera along X and along Y; the ratio of the main camera's pixel span
 * to the background camera's becomes the per-axis follow rate. Each frame, Update offsets the
 * background camera from its start by the main camera's movement times that rate and fSpeedRate.
 * If either camera is not found, Start stops early and Update does nothing.
 */
using UnityEngine;

public class Game2DBG : MonoBehaviour {
	protected Camera m_pMainCamera;
	protected Camera m_pBGCamera;

	protected Vector3 m_vMainCamStartPos;
	protected Vector3 m_vBGCamStartPos;

    protected float m_fXRate;
    protected float m_fYRate;

	/// <summary>
	/// Extra multiplier on the follow; 1 keeps screen-matched motion, 0 holds the background still.
	/// </summary>
	public float fSpeedRate = 1.0f;

	// Use this for initialization
	void Start () {
		m_pBGCamera = GetComponent<Camera>();

		if (m_pBGCamera == null)
			return;

		Camera[] Cams = FindObjectsOfType(typeof(Camera)) as Camera[];

		if (Cams == null)
			return;

		for (int i = 0; i < Cams.Length; ++i)
		{
			if (Cams[i].tag == "MainCamera")
			{
				m_pMainCamera = Cams[i];
				break;
			}
		}

		if (m_pMainCamera == null)
			return;

		m_vMainCamStartPos = m_pMainCamera.transform.position;
		m_vBGCamStartPos = m_pBGCamera.transform.position;

        Vector3 v1 = new Vector3(-0.5f, 0, 0);
        Vector3 v2 = new Vector3(0.5f, 0, 0);

        v1 = m_pMainCamera.WorldToScreenPoint(v1);
        v2 = m_pMainCamera.WorldToScreenPoint(v2);
        float Dist1 = Vector3.Distance(v1, v2);

        v1 = new Vector3(-0.5f, 0, 0);
        v2 = new Vector3(0.5f, 0, 0);

        v1 = m_pBGCamera.WorldToScreenPoint(v1);
        v2 = m_pBGCamera.WorldToScreenPoint(v2);
        float Dist2 = Vector3.Distance(v1, v2);

        // Example: a unit spanning 100 px in the main camera and 50 px in the background camera
        // gives a rate of 2.
        m_fXRate = Dist1 / Dist2;

        v1 = new Vector3(0, -0.5f, 0);
        v2 = new Vector3(0, 0.5f, 0);

        v1 = m_pMainCamera.WorldToScreenPoint(v1);
        v2 = m_pMainCamera.WorldToScreenPoint(v2);
        Dist1 = Vector3.Distance(v1, v2);

        v1 = new Vector3(0, -0.5f, 0);
        v2 = new Vector3(0, 0.5f, 0);

        v1 = m_pBGCamera.WorldToScreenPoint(v1);
        v2 = m_pBGCamera.WorldToScreenPoint(v2);
        Dist2 = Vector3.Distance(v1, v2);

        m_fYRate = Dist1 / Dist2;
	}
	
	// Update is called once per frame
	public void Update () {

		if (m_pBGCamera == null || m_pMainCamera == null)
			return;

		// Only x and y follow; z keeps the background camera's current depth.
		m_pBGCamera.transform.position = new Vector3(m_vBGCamStartPos.x + ((m_pMainCamera.transform.localPosition.x - m_vMainCamStartPos.x) * m_fXRate) * fSpeedRate,
													 m_vBGCamStartPos.y + ((m_pMainCamera.transform.localPosition.y - m_vMainCamStartPos.y) * m_fYRate) * fSpeedRate,
		                                             m_pBGCamera.transform.position.z);
	}
}
