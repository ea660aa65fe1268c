using UnityEngine;

/// <summary>
/// Sits on the "Loop" object beside UIManager: it runs the scene state machine and the screens
/// once a frame, and loads the map level that the loading scene asks for.
/// </summary>
public class GameLoop : MonoBehaviour
{
	static GameLoop m_Instance = null;

	// The splash waits on this once the screen resolution is set.
	public static bool bSetResoulution = false;

	// The loading scene does nothing until the loop's own asset data step is done.
	public bool m_bLoadAssetDataProc = false;
	public AsyncOperation m_AsyncOperation = null;

	public static GameLoop Instance()
	{
		return m_Instance;
	}

	void Awake()
	{
		m_Instance = this;
		DontDestroyOnLoad(gameObject);
		// The model code reads the animation, group and part name tables (model info files,
		// playing a clip) from the first scene on.
		GameModelDraw.SetAniNames();
	}

	void Start()
	{
		bSetResoulution = true;
		m_bLoadAssetDataProc = true;
	}

	void Update()
	{
		// UIManager publishes its instance in its Start, and the first SceneManager.Instance()
		// starts the login flow, which needs it.
		if(UIManager.Instance() == null)
			return;

		// The sockets connect, send and dispatch replies only from their Update.
		if(JCLoginNetworkManager.Instance != null)
			JCLoginNetworkManager.Instance.Update();
		JCNetworkManager.Instance.Update();

		SceneManager.Instance().Update();
		UIManager.Instance().UpdateUI();
	}

	public void LoadLevel(string sMap)
	{
		m_AsyncOperation = Application.LoadLevelAsync(sMap);
	}

	// This build has no scene bundles (DataManager.bLoadAssetBundle stays false), so the bundle
	// path loads the same level.
	public void LoadAssetData(string sMap)
	{
		LoadLevel(sMap);
	}

	public void RemoveSceneAsset()
	{
		m_AsyncOperation = null;
	}
}
