using UnityEngine;

/// <summary>
/// Handle of an icon or picture returned by UIManager.GetUITex. In Resources mode the file is
/// "imgpiece/" + GetFileName(); in bundle mode m_strAssetName is the bundle and m_strPieceName
/// the texture in it, and m_pUITex is filled when the bundle arrives.
/// </summary>
public class UITextureInfo
{
	public Texture2D m_pUITex = null;
	public string m_strAssetName = string.Empty;
	public string m_strPieceName = string.Empty;

	protected string m_strFileName = string.Empty;
	protected bool m_bLoadFail = false;

	public void SetTexFile(string strFile)
	{
		m_strFileName = strFile;
	}

	public string GetFileName()
	{
		return m_strFileName;
	}

	public Texture2D GetTex()
	{
		return m_pUITex;
	}

	public bool IsLoad()
	{
		return m_pUITex != null;
	}

	public void SetLoadFail()
	{
		m_bLoadFail = true;
	}

	public bool GetLoadFail()
	{
		return m_bLoadFail;
	}

	public void ReleaseData()
	{
		m_pUITex = null;
		m_bLoadFail = false;
	}
}
