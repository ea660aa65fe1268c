using UnityEngine;

/// <summary>
/// A hero button of a visited user's party: its position in the team, the team's slot type and
/// the hero shown.
/// </summary>
public class VisitPartySlot
{
	public int					m_iIndex	= 0;		// 1 부터
	public int					m_iPlaySlot	= 0;		// EPlaySlotType
	public UIButton				m_pButton	= null;
	public DB_CHARACTER_DATA	m_pInfo;
}
