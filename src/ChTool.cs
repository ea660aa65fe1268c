using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Tool side of the character edit screen: the preview camera (framing, shake, dark
/// background for summon skills) and a file picker over the asset folder whose choice goes back
/// to the screen's OpenFile.
/// </summary>
public class ChTool
{
	public Vector3		m_vCenterPos	= Vector3.zero;		// 카메라가 바라볼 위치 (머리 높이)
	public float		m_fDistance		= 10.0f;

	protected Camera		m_pCamera		= null;
	protected CharacterUI	m_pOwnerUI		= null;
	protected Color			m_OriginBackColor;
	protected Vector3		m_vOriginPos	= Vector3.zero;
	protected float			m_fShakeEndTime	= 0.0f;
	protected float			m_fShakePower	= 0.0f;

	public FileBrowserType	m_eBrowserType	= FileBrowserType.File;
	public List<string>		m_pListFile		= new List<string>();

	public ChTool(Camera pCamera, CharacterUI pOwnerUI)
	{
		m_pCamera = pCamera;
		m_pOwnerUI = pOwnerUI;
		if (m_pCamera != null)
			m_OriginBackColor = m_pCamera.backgroundColor;
		if (m_pOwnerUI != null)
			m_pOwnerUI.SetParentTool(this);
	}

	/// <summary>
	/// Frames the model: the camera stands in front of m_vCenterPos and looks at it.
	/// </summary>
	public void SetCamera()
	{
		if (m_pCamera == null)
			return;

		m_vOriginPos = new Vector3(m_vCenterPos.x, m_vCenterPos.y, m_vCenterPos.z - m_fDistance);
		m_pCamera.transform.position = m_vOriginPos;
		m_pCamera.transform.LookAt(m_vCenterPos);
	}

	/// <summary>
	/// Back to the framed position and the normal background, ending any shake.
	/// </summary>
	public void CameraOrigin()
	{
		m_fShakeEndTime = 0.0f;
		if (m_pCamera == null)
			return;

		m_pCamera.backgroundColor = m_OriginBackColor;
		m_pCamera.transform.position = m_vOriginPos;
	}

	/// <summary>
	/// Darkens the background; sParam is the darkness 0..1 (1 when empty or not a number).
	/// </summary>
	public void CameraBlack(string sParam)
	{
		if (m_pCamera == null)
			return;

		float fDark = 1.0f;
		if (!string.IsNullOrEmpty(sParam) && !float.TryParse(sParam, out fDark))
			fDark = 1.0f;
		fDark = Mathf.Clamp01(fDark);

		m_pCamera.backgroundColor = Color.Lerp(m_OriginBackColor, Color.black, fDark);
	}

	/// <summary>
	/// Shakes the camera for fTime (1/100 s units, as the animation events give it) by fPower.
	/// </summary>
	public void PlayCameraShake(float fTime, float fPower)
	{
		m_fShakeEndTime = Time.realtimeSinceStartup + fTime * 0.01f;
		m_fShakePower = fPower;
	}

	public void Update()
	{
		if (m_pCamera == null || m_fShakeEndTime <= 0.0f)
			return;

		if (Time.realtimeSinceStartup >= m_fShakeEndTime)
		{
			m_fShakeEndTime = 0.0f;
			m_pCamera.transform.position = m_vOriginPos;
			return;
		}

		m_pCamera.transform.position = m_vOriginPos + new Vector3(Random.Range(-m_fShakePower, m_fShakePower), Random.Range(-m_fShakePower, m_fShakePower), 0.0f);
	}

	/// <summary>
	/// Lists the files matching strFilter (e.g. "*.fbx") under strFolder of the asset folder.
	/// </summary>
	public void OpenFileBrowser(string strFilter, string strFolder)
	{
		m_eBrowserType = FileBrowserType.File;
		m_pListFile.Clear();

		string strPath = Path.Combine(Application.dataPath, strFolder.Replace('\\', '/'));
		if (!Directory.Exists(strPath))
			return;

		string[] pFiles = Directory.GetFiles(strPath, strFilter);
		for (int i = 0; i < pFiles.Length; i++)
		{
			m_pListFile.Add(pFiles[i]);
		}
		m_pListFile.Sort();
	}

	/// <summary>
	/// Hands the chosen file of the last listing to the screen.
	/// </summary>
	public void SelectFile(int iIndex)
	{
		if (iIndex < 0 || iIndex >= m_pListFile.Count || m_pOwnerUI == null)
			return;

		m_pOwnerUI.OpenFile(m_pListFile[iIndex]);
	}
}
