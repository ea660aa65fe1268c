/*
 * A lazily created singleton owns one instance of each of the four scene types and switches
 * between them. A loaded ChangeScene ends the current scene and makes the loading scene current.
 * Update then calls UpdateLoad until loading finishes, switches to the target without loading, and
 * freezes time for ten more Update calls. After that, LoadingUI is removed and the time scale
 * restored. Static helpers reset state for returning to the login or lobby scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneManager 
{
	private static SceneManager m_Instance = null;

	public static SceneManager Instance()
	{
		if (m_Instance == null)
		{
			// Assigned before Create runs, so a call back into Instance() during Create returns
			// this object instead of building another.
			m_Instance = new SceneManager();
			m_Instance.Create();
		}
		return m_Instance;
	}

	protected Dictionary<SceneType, SceneBase> m_SceneDic = new Dictionary<SceneType, SceneBase>();

    protected SceneBase m_pNowScene  = null;
    protected SceneBase m_pBeginScene = null;

    protected bool m_bLoadScene = false;
    protected int m_iSceneChangeCount = 0;

	public void Create()
	{
		CreateScene(SceneType.EScene_Loading);
		CreateScene(SceneType.EScene_Game);
		CreateScene(SceneType.EScene_Lobby);
		CreateScene(SceneType.EScene_Login);

		// Goes through the loading scene, since the one-argument ChangeScene passes bTryLoading
		// true.
		ChangeScene(SceneType.EScene_Login);
	}

    public static void ChangeCIScene()
    {
        SoundManager.Instance().StopBGM();
        Application.LoadLevel("empty");

        JCNetworkManager.ResetNetwork();

        Instance().ChangeScene(SceneType.EScene_Login);

        Resources.UnloadUnusedAssets();
    }

    public static void ReLoadLobbyUI()
    {
        JCNetworkManager.Instance.m_PlayStageType = EPlaySlotType.EPlaySlotType_Stage;
        JCNetworkManager.Instance.SetSelStage(-1);

        // With no current scene, the ChangeScene below calls no SceneEnd and leaves m_pBeginScene
        // null.
        Instance().SetZeroScene();        
        LoadingScene pLoadingScene = Instance().GetScene(SceneType.EScene_Loading) as LoadingScene;
        if (pLoadingScene != null)
        {
            pLoadingScene.SetZeroScene();
        }
        Application.LoadLevel("empty");
        ModelManager.Instance().SetModelCountZero();
        UIManager.Instance().ClearUIObjDic();
        UIManager.Instance().RemoveSceneUI();
        Resources.UnloadUnusedAssets();

        Instance().ChangeScene(SceneType.EScene_Lobby);
    }

    
    public bool CreateScene(SceneType eType)
	{
		SceneBase pScene;
        bool bFindResult = m_SceneDic.TryGetValue(eType, out pScene);

        // A registered type is not replaced; unknown types leave pScene null and also return
        // false.
        if (bFindResult || pScene != null)
        {
            return false;
        }

		switch (eType)
		{
		case SceneType.EScene_Loading:
			pScene = new LoadingScene();
			break;
		case SceneType.EScene_Lobby:
			pScene = new LobbyScene();
			break;
		case SceneType.EScene_Game:
			pScene = new GameScene();
			break;
		case SceneType.EScene_Login:
			pScene = new LoginScene();
			break;
		}
        if (pScene == null)
        {
            return false;
        }

        // Create runs before registration, so each scene has its type set before ChangeScene can
        // reach it.
        pScene.Create();
		m_SceneDic.Add(eType, pScene);

		return true;
	}

    public bool Update()
    {
        if (m_pNowScene == null)
        {
            return false;
        }

        // Countdown set to 10 by UpdateLoad: time stays frozen for ten Update calls, and the tenth
        // removes LoadingUI, restores time scale 1 and lets a GameScene re-apply its game speed.
        if( m_iSceneChangeCount > 0 )
        {
            m_iSceneChangeCount--;
            if( m_iSceneChangeCount <= 0 )
            {
                UIManager.Instance().RemoveUI("LoadingUI");
                Time.timeScale = 1.0f;
                // A battle goes on at the speed it started with (2X carries over).
                GameScene pGameScene = m_pNowScene as GameScene;
                if( pGameScene != null )
                {
                    pGameScene.InitXGameSpeed();
                }
                m_iSceneChangeCount = 0;
                LobbyUI pLobbyUI = UIManager.Instance().GetUI("LobbyUI") as LobbyUI;
                if( pLobbyUI != null )
                {
                    pLobbyUI.ShowFloatingUI(pLobbyUI.GetActive());
                }
                Resources.UnloadUnusedAssets();
            }
        }

        // After UpdateLoad switches scenes, m_pNowScene already holds the target, so the target's
        // Update runs in this same call.
        if (m_pNowScene.GetNowType() == SceneType.EScene_Loading)
        {
            UpdateLoad();
        }

        m_pNowScene.Update();
        return true;
    }

    public bool UpdateLoad()
    {
        LoadingScene pLoadingScene = m_pNowScene as LoadingScene;
        if (!pLoadingScene.IsLoadingSuccess())
        {
            return false;
        }

        // Once loading succeeds, the target is entered without loading, which calls SceneStart
        // directly, and time is frozen while the countdown in Update runs.
        pLoadingScene.SceneEnd(pLoadingScene.GetChangeScene());
        ChangeScene(pLoadingScene.GetChangeScene(), false);
        m_iSceneChangeCount = 10;
        Time.timeScale = 0.0f;
        return true;
    }

	public bool IsNowScene(SceneType eType)
	{
        if (m_pNowScene == null)
        {
            return false;
        }

        if (m_pNowScene.GetNowType() == eType)
        {
            return true;
        }

        return false;
    }

	public SceneBase GetScene(SceneType eType)
	{
        SceneBase pScene;
        if (m_SceneDic.TryGetValue(eType, out pScene) == false || pScene == null)
        {
            return null;
        }

        return pScene;
	}

	/// <summary>
	/// Used for ordinary changes: clears the UI object dictionary and requests the loading route.
	/// </summary>
	public void ChangeScene(SceneType eChangeScene)
	{
		UIManager.Instance().ClearUIObjDic();
        ChangeScene(eChangeScene, true);
	}

    public void DestroyBeginSceneUI()
    {
        UIManager.Instance().RemoveSceneUI();
        if (m_pBeginScene != null)
        {
            m_pBeginScene.DestroySceneUI();
        }
    }

    /// <summary>
    /// An unregistered target returns before the current scene is touched. The outgoing scene is
    /// kept in m_pBeginScene for DestroyBeginSceneUI. With loading, the target's SceneStart waits
    /// for UpdateLoad, so after a loaded change m_pBeginScene is the loading scene.
    /// </summary>
    public void ChangeScene(SceneType eChangeScene, bool bTryLoading)
    {
        //ui는 스테이지시작할때, 삭제하기.

        SceneBase pScene = GetScene(eChangeScene);
        if (pScene == null)
        {
            return;
        }

        m_pBeginScene = m_pNowScene;
        if (m_pNowScene != null)
        {
            m_pNowScene.SceneEnd(eChangeScene);
        }
        
        if (bTryLoading == false)
        {
            m_pNowScene = pScene;
            m_pNowScene.SceneStart();
        }
        else
        {
            pScene = GetScene(SceneType.EScene_Loading);
            if (pScene == null)
            {
                return;
            }

            LoadingScene pLoadingScene = pScene as LoadingScene;
            pLoadingScene.LoadingStart(eChangeScene);
            m_pNowScene = pLoadingScene;
        }
    }

    public void SetZeroScene()
    {
        m_pNowScene = null;
    }
}
