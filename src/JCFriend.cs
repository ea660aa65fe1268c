using System;

/// <summary>
/// One friend, friend request or recommended user. m_State is the server's friend state (the
/// EFriendState numbering).
/// </summary>
public class JCFriend
{
	public long m_FriendAccountUID = 0;
	public string m_FriendNickName = string.Empty;
	public int m_FriendUserLevel = 0;
	public DB_CHARACTER_DATA m_LeaderSlot = new DB_CHARACTER_DATA();		// 대표 캐릭터
	public int m_ConquestTID = 0;
	public int m_RecvGivePoint = 0;				// 받을 수 있는 우정 포인트
	public int m_RecvHelpPoint = 0;				// 받을 수 있는 도움 포인트
	public int m_GiveFlag = 0;					// 0 이면 오늘 선물 가능
	public int m_HelpFlag = 0;					// 0 이면 도움 요청 가능
	public long m_LoginTime = 0;				// 마지막 접속 (Ticks)
	public byte m_State = 0;
}
