using System.Collections.Generic;

/// <summary>
/// Animation events per model and clip, read once from the model folder's "&lt;clip&gt;.xml" and
/// kept. EventNames are the event type names used in those files, by eAniEventType.
/// </summary>
public class AniEventManager
{
	public static string[] EventNames = new string[(int)eAniEventType.eEvent_Max]
	{
		"None",
		"Action",
		"Sound",
		"Effect",
		"Stiff",
		"Camera",
		"Trail",
		"ShowWeapon",
		"SummonSkillBack",
		"Bunshin",
		"Skill",
		"ChangeShader",
		"FixedRotation",
		"HideEnemy",
		"BgmMute",
	};

	private static AniEventManager m_pInstance = null;

	protected Dictionary<string, AniEventInfo> m_EventDic = new Dictionary<string, AniEventInfo>();

	public static AniEventManager Instance()
	{
		if (m_pInstance == null)
			m_pInstance = new AniEventManager();

		return m_pInstance;
	}

	/// <summary>
	/// Events of one clip of the model (empty when the model has no event file for it).
	/// </summary>
	public AniEventInfo GetEvent(ModelInfo pModel, string strAniName)
	{
		if (pModel == null || string.IsNullOrEmpty(strAniName))
			return null;

		string strKey = pModel.GetFolder() + strAniName;
		AniEventInfo pInfo = null;
		if (m_EventDic.TryGetValue(strKey, out pInfo))
			return pInfo;

		pInfo = new AniEventInfo();
		pInfo.Load(pModel, strAniName);
		m_EventDic.Add(strKey, pInfo);
		return pInfo;
	}
}
