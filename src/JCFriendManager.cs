using System;
using System.Collections.Generic;

/// <summary>
/// The player's friends, friend requests and recommended users, keyed by nickname, plus the
/// profile of the last visited user.
/// </summary>
public class JCFriendManager
{
	public Dictionary<string, JCFriend> m_MyFriends = new Dictionary<string, JCFriend>();

	// 방문한 유저 정보
	public List<DB_CHARACTER_DATA> m_FirendData = new List<DB_CHARACTER_DATA>();
	public DB_CHARACTER_DATA[] m_VisitSlot = new DB_CHARACTER_DATA[0];
	public int m_VisitUserLevel = 0;
	public int m_GuildLevel = 0;
	public int m_GuildMark = 0;
	public string m_GuildName = string.Empty;
	public int m_ArenaRank = 0;
	public int m_AreanaGrade = 0;

	/// <summary>
	/// Adds the user, or replaces the entry with the same nickname. Users without a nickname are
	/// not kept.
	/// </summary>
	public void AddFriend(JCFriend pFriend)
	{
		if (pFriend == null || string.IsNullOrEmpty(pFriend.m_FriendNickName))
			return;

		m_MyFriends[pFriend.m_FriendNickName] = pFriend;
	}

	public void RemoveFriend(string sNickName)
	{
		if (string.IsNullOrEmpty(sNickName))
			return;

		m_MyFriends.Remove(sNickName);
	}

	public void RemoveFriend(long lAccountUID)
	{
		JCFriend pFriend = GetMyFriendByIndex(lAccountUID);
		if (pFriend != null)
		{
			m_MyFriends.Remove(pFriend.m_FriendNickName);
		}
	}

	/// <summary>
	/// A request the player accepted becomes a friend.
	/// </summary>
	public void AccectFriend(long lAccountUID)
	{
		JCFriend pFriend = GetMyFriendByIndex(lAccountUID);
		if (pFriend != null)
		{
			pFriend.m_State = (byte)EFriendState.EFriendState_Complete;
		}
	}

	/// <summary>
	/// Drops every recommended user; friends and requests stay.
	/// </summary>
	public void ClearRecommendFriends()
	{
		List<string> pListRemove = new List<string>();
		foreach (KeyValuePair<string, JCFriend> pPair in m_MyFriends)
		{
			if (pPair.Value.m_State == (byte)EFriendState.EFriendState_Recommend)
			{
				pListRemove.Add(pPair.Key);
			}
		}

		for (int i = 0; i < pListRemove.Count; i++)
		{
			m_MyFriends.Remove(pListRemove[i]);
		}
	}

	/// <summary>
	/// The user with this account UID, or null.
	/// </summary>
	public JCFriend GetMyFriendByIndex(long lAccountUID)
	{
		foreach (JCFriend pFriend in m_MyFriends.Values)
		{
			if (pFriend.m_FriendAccountUID == lAccountUID)
			{
				return pFriend;
			}
		}
		return null;
	}

	/// <summary>
	/// Finds a user by account UID; returns its state, or None (and null) when it is not known.
	/// </summary>
	public EFriendState GetFriend(long lAccountUID, out JCFriend pFriend)
	{
		pFriend = GetMyFriendByIndex(lAccountUID);
		if (pFriend == null)
		{
			return EFriendState.EFriendState_None;
		}
		return (EFriendState)pFriend.m_State;
	}

	/// <summary>
	/// Finds a user by nickname; returns its state, or None (and null) when it is not known.
	/// </summary>
	public EFriendState GetFriend(string sNickName, out JCFriend pFriend)
	{
		pFriend = null;
		if (string.IsNullOrEmpty(sNickName) || m_MyFriends.TryGetValue(sNickName, out pFriend) == false)
		{
			pFriend = null;
			return EFriendState.EFriendState_None;
		}
		return (EFriendState)pFriend.m_State;
	}
}
