/*
 * Keeps each attendance slot's state, day number and two rewards in per-row arrays, and redraws a
 * row only when its data has changed. ResetUICount must run before SetInfo, because it builds the
 * arrays and SetInfo ignores any slot outside them. SetInfo clears the row's bSettingUI flag, and
 * the next Update then redraws every slot of that row through SetSlot and sets the flag again.
 */
using System.Collections.Generic;

/// <summary>
/// Attendance calendar, one slot a day (m_iIconCnt days a row): the day's reward icon (see
/// ListPanelItem), the day number and its state: 0 not yet, 1 attended, 2 attended today.
/// </summary>
public class ListPanelAttend : ListPanelItem
{
	public const int STATE_NONE		= 0;
	public const int STATE_CHECK	= 1;
	public const int STATE_TODAY	= 2;

	protected List<int[]>				m_pState	= new List<int[]>();
	protected List<int[]>				m_pDay		= new List<int[]>();
	protected List<AttendanceReward[]>	m_pReward	= new List<AttendanceReward[]>();
	protected List<AttendanceReward[]>	m_pVipReward = new List<AttendanceReward[]>();

	public new void ResetUICount(int iNumber, bool bCreateUIForce = true)
	{
		base.ResetUICount(iNumber, bCreateUIForce);

		m_pState.Clear();
		m_pDay.Clear();
		m_pReward.Clear();
		m_pVipReward.Clear();
		// Each row gets m_iIconCnt fresh entries, all 0 (STATE_NONE) or null until SetInfo fills
		// them.
		for (int i = 0; i < m_iRow; i++)
		{
			m_pState.Add(new int[m_iIconCnt]);
			m_pDay.Add(new int[m_iIconCnt]);
			m_pReward.Add(new AttendanceReward[m_iIconCnt]);
			m_pVipReward.Add(new AttendanceReward[m_iIconCnt]);
		}
	}

	public void SetInfo(int iRow, int iCol, int iState, int iDay, AttendanceReward pReward, AttendanceReward pVipReward)
	{
		if (iRow < 0 || iRow >= m_pState.Count || iCol < 0 || iCol >= m_iIconCnt)
			return;

		m_pState[iRow][iCol] = iState;
		m_pDay[iRow][iCol] = iDay;
		m_pReward[iRow][iCol] = pReward;
		m_pVipReward[iRow][iCol] = pVipReward;

		// Rows without a panel keep their data but are not redrawn.
		if (iRow < m_Panels.Count)
			m_Panels[iRow].bSettingUI = false;
	}

	public void Update(AttendUI pUI, bool bAll = false)
	{
		base.Update(pUI, bAll);

		for (int i = 0; i < m_Panels.Count && i < m_pState.Count; i++)
		{
			PanelItemInfo pInfo = m_Panels[i];
			// A row with no root object ends the loop, so the rows after it stay undrawn too.
			if (pInfo.pPanelRootObj == null)
				break;

			if (pInfo.bSettingUI)
				continue;

			for (int j = 0; j < m_iIconCnt; j++)
			{
				SetSlot(i, j);
			}
			pInfo.bSettingUI = true;
		}
	}

	protected void SetSlot(int iRow, int iCol)
	{
		UnityEngine.GameObject pButton = GetItemObject(iRow, iCol);
		if (pButton == null)
			return;

		int iState = m_pState[iRow][iCol];

		UILabel[] pLabels = pButton.GetComponentsInChildren<UILabel>(true);
		for (int k = 0; k < pLabels.Length; k++)
		{
			if (pLabels[k].name == "DayLabel" || pLabels[k].name == "DayCountLabel")
			{
				// A day of 0 or less shows an empty label.
				pLabels[k].text = m_pDay[iRow][iCol] > 0 ? m_pDay[iRow][iCol].ToString() : string.Empty;
			}
		}

		UISprite[] pSprites = pButton.GetComponentsInChildren<UISprite>(true);
		for (int k = 0; k < pSprites.Length; k++)
		{
			if (pSprites[k].name == "CheckSprite")
			{
				// Any non-zero state shows the check, so state 2 shows both CheckSprite and
				// TodaySprite.
				pSprites[k].gameObject.SetActive(iState != STATE_NONE);
			}
			else if (pSprites[k].name == "TodaySprite")
			{
				pSprites[k].gameObject.SetActive(iState == STATE_TODAY);
			}
		}
	}
}
