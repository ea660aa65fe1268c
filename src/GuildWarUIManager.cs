/*
 * Tracks the sub-screens opened on top of the lobby guild screen so they can all be closed
 * together. AddGuildSubUI registers a screen and RemoveGuildSubUI drops one. BackGuildUI hides
 * every registered screen, shows the guild screen again and empties the list. When the lobby isn't
 * the current scene or the guild screen can't be found, the list is reset instead of changed.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildWarUIManager
{
	/// <summary>
	/// Newest first, since AddGuildSubUI inserts at index 0.
	/// </summary>
	private List<UIBase> m_lstGuildSubUI = new List<UIBase>();
	private static GuildWarUIManager m_Instance = null;
	
	public GuildWarUIManager()
	{
	}
		
	/// <summary>
	/// Creates the shared instance lazily on the first call.
	/// </summary>
	public static GuildWarUIManager Instance()
	{
		if (m_Instance == null)
		{
			m_Instance = new GuildWarUIManager();
		}
		
		return m_Instance;
	}

	public void Init()
	{
		// A non-empty list goes through BackGuildUI first, so the registered screens are hidden
		// before they are forgotten.
		if(m_lstGuildSubUI.Count > 0)BackGuildUI();
		m_lstGuildSubUI.Clear();
	}

	public void BackGuildUI()
	{
		if(SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) == false)
		{
			m_lstGuildSubUI.Clear();
			return;
		}

		GuildUI pGuildUI = UIManager.Instance().GetUI("GuildUI") as GuildUI;
		if(pGuildUI == null)
		{
			m_lstGuildSubUI.Clear();
			return;
		}
		// Every registered sub-screen is deactivated before the guild screen is reactivated.
		for(int i = 0; i < m_lstGuildSubUI.Count; i++)m_lstGuildSubUI[i].SetActive(false);

		UIBase[] subUi = m_lstGuildSubUI.ToArray();
		for(int i = 0; i < subUi.Length; i++)
		{
			if(UIManager.Instance().GetUI(subUi[i].ToString()) != null)UIManager.Instance().GetUI(subUi[i].ToString());
		}

		pGuildUI.SetActive(true);
		m_lstGuildSubUI.Clear();
	}

	public void AddGuildSubUI(UIBase pUi)
	{
		if(SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) == false)
		{
			Init();
			return;
		}

		GuildUI pGuildUI = UIManager.Instance().GetUI("GuildUI") as GuildUI;
		if(pGuildUI == null)
		{
			Init();
			return;
		}

		m_lstGuildSubUI.Insert(0, pUi);
	}

	public void RemoveGuildSubUI(UIBase pUi)
	{
		if(SceneManager.Instance().IsNowScene(SceneType.EScene_Lobby) == false)
		{
			Init();
			return;
		}

		GuildUI pGuildUI = UIManager.Instance().GetUI("GuildUI") as GuildUI;
		if(pGuildUI == null)
		{
			Init();
			return;
		}

		// Removing a screen that isn't in the list leaves the list unchanged.
		m_lstGuildSubUI.Remove(pUi);
	}
}
