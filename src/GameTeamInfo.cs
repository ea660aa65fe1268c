using System.Collections.Generic;

/// <summary>
/// One side of a battle. Team 1 is the player's side; teams listed in m_lstFriendTeamIDs fight
/// together. m_iTotalDmg sums the (negative) damage the team has taken, which raids show as score.
/// </summary>
public class GameTeamInfo
{
	public int m_iTeamID;
	public float m_fTeamHPPer = 1f;
	public float m_fGlobalCoolTime;
	public bool m_bAutoSkillUse;
	public int m_iTotalDmg;

	public List<int> m_lstFriendTeamIDs = new List<int>();
	public List<GameUnitInfo> m_lstUnits = new List<GameUnitInfo>();

	public GameTeamInfo(int iTeamID)
	{
		m_iTeamID = iTeamID;
	}

	public bool IsFriend(int iTeamID)
	{
		if (iTeamID == m_iTeamID)
		{
			return true;
		}
		return m_lstFriendTeamIDs.Contains(iTeamID);
	}

	/// <summary>
	/// Counts the living units of this team, other than iUnitUID, that hold a reserved summoner skill.
	/// </summary>
	public int IsCheckReserveSummmonerSkillOtherUnit(int iUnitUID)
	{
		int iCount = 0;
		for (int i = 0; i < m_lstUnits.Count; ++i)
		{
			GameUnitInfo pUnit = m_lstUnits[i];
			if (pUnit == null || pUnit.m_iUID == iUnitUID || pUnit.m_iUnitState == 5)
			{
				continue;
			}
			if (pUnit.m_ReserveInfos[ReserveInfo.RESERVESUMMONSKILL] != null && pUnit.m_ReserveInfos[ReserveInfo.RESERVESUMMONSKILL].bActive)
			{
				iCount++;
			}
		}
		return iCount;
	}

	/// <summary>
	/// True while one of the team's units is still in play.
	/// </summary>
	public bool IsAlive()
	{
		for (int i = 0; i < m_lstUnits.Count; ++i)
		{
			if (m_lstUnits[i].m_iUnitState != 5)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Recomputes m_fTeamHPPer from the units still counted, and ticks the team cool time.
	/// </summary>
	public void Update(float fDeltaTime)
	{
		if (m_fGlobalCoolTime > 0f)
		{
			m_fGlobalCoolTime -= fDeltaTime;
			if (m_fGlobalCoolTime < 0f)
			{
				m_fGlobalCoolTime = 0f;
			}
		}
		long iHP = 0;
		long iMaxHP = 0;
		for (int i = 0; i < m_lstUnits.Count; ++i)
		{
			GameUnitInfo pUnit = m_lstUnits[i];
			if (pUnit.m_pParentUnit != null)
			{
				continue;
			}
			iMaxHP += pUnit.GetMaxHP();
			if (pUnit.m_iUnitState != 5)
			{
				iHP += pUnit.GetHP();
			}
		}
		m_fTeamHPPer = (iMaxHP > 0) ? (float)iHP / iMaxHP : 0f;
	}
}
