/*
 * Keeps each row's achievement data in parallel lists and draws a row's labels, progress bar and
 * buttons once it has data. ResetUICount rebuilds the lists after the base resize, SetInfo fills
 * one row and clears that panel's bSettingUI flag, and the next Update redraws only rows with data
 * that are not yet marked as drawn.
 */
using System.Collections.Generic;

/// <summary>
/// Achievement list, one achievement a row: its reward icon (slot 0, see ListPanelItem), title,
/// description, progress and the button that fits it ("CompleteButton" once the goal is reached,
/// "GoButton" before).
/// </summary>
public class ListPanelAchievement : ListPanelItem
{
	/// <summary>
	/// These four lists are indexed by row and always cleared and refilled together, so they stay
	/// the same length.
	/// </summary>
	protected List<AchievementData>	m_pAchievement	= new List<AchievementData>();
	protected List<long>			m_pCurValue		= new List<long>();
	protected List<long>			m_pMaxValue		= new List<long>();
	protected List<bool>			m_pComplete		= new List<bool>();
	protected EAchievementMainType	m_eMainType		= EAchievementMainType.EAchievementMainType_Total;

	public new void ResetUICount(int iNumber, bool bCreateUIForce = true)
	{
		base.ResetUICount(iNumber, bCreateUIForce);

		m_pAchievement.Clear();
		m_pCurValue.Clear();
		m_pMaxValue.Clear();
		m_pComplete.Clear();
		// One empty entry per row lets SetInfo and SetRow index any row directly; a row left null
		// is skipped by Update.
		for (int i = 0; i < m_iRow; i++)
		{
			m_pAchievement.Add(null);
			m_pCurValue.Add(0);
			m_pMaxValue.Add(0);
			m_pComplete.Add(false);
		}
	}

	/// <summary>
	/// Row data: the achievement, its progress (lCur of lMax) and whether its reward was taken.
	/// </summary>
	public void SetInfo(int iRow, AchievementData pData, EAchievementMainType eMainType, long lCur, long lMax, bool bComplete)
	{
		if (iRow < 0 || iRow >= m_pAchievement.Count)
			return;

		// The main type is shared by all rows, so the last SetInfo call decides it.
		m_eMainType = eMainType;
		m_pAchievement[iRow] = pData;
		m_pCurValue[iRow] = lCur;
		m_pMaxValue[iRow] = lMax;
		m_pComplete[iRow] = bComplete;

		// Clearing the flag makes the next Update redraw this row with the new values.
		if (iRow < m_Panels.Count)
			m_Panels[iRow].bSettingUI = false;
	}

	/// <summary>
	/// TID of the achievement of a row (0 when the row has none).
	/// </summary>
	public int GetTID(int iRow)
	{
		if (iRow < 0 || iRow >= m_pAchievement.Count || m_pAchievement[iRow] == null)
			return 0;

		return m_pAchievement[iRow].TID;
	}

	public void Update(AchievementUI pUI, bool bAll = false)
	{
		base.Update(pUI, bAll);

		for (int i = 0; i < m_Panels.Count && i < m_pAchievement.Count; i++)
		{
			PanelItemInfo pInfo = m_Panels[i];
			// The first panel without a root object ends the loop, so later rows wait for a later
			// Update.
			if (pInfo.pPanelRootObj == null)
				break;

			if (pInfo.bSettingUI || m_pAchievement[i] == null)
				continue;

			SetRow(pInfo, i);
			pInfo.bSettingUI = true;
		}
	}

	protected void SetRow(PanelItemInfo pInfo, int iRow)
	{
		AchievementData pData = m_pAchievement[iRow];
		long lCur = m_pCurValue[iRow];
		long lMax = m_pMaxValue[iRow];
		// A zero maximum never counts as reached; 5 of 5 does.
		bool bReach = lMax > 0 && lCur >= lMax;

		UILabel[] pLabels = pInfo.pPanelRootObj.GetComponentsInChildren<UILabel>(true);
		for (int k = 0; k < pLabels.Length; k++)
		{
			if (pLabels[k].name == "TitleLabel")
			{
				string sTitle = DataManager.Instance().GetGameText(pData.TitleID);
				// The game text table wins; the data's own title is only a fallback.
				pLabels[k].text = sTitle != null ? sTitle : (pData.Title != null ? pData.Title : string.Empty);
			}
			else if (pLabels[k].name == "DescriptionLabel")
			{
				string sDesc = DataManager.Instance().GetGameText(pData.DescriptionID);
				if (sDesc == null)
					sDesc = pData.Description != null ? pData.Description : string.Empty;
				// A malformed format string, such as one with a placeholder past {1}, throws
				// FormatException and is shown unformatted.
				try
				{
					pLabels[k].text = string.Format(sDesc, pData.AchievementValue1, pData.AchievementValue2);
				}
				catch (System.FormatException)
				{
					pLabels[k].text = sDesc;
				}
			}
			else if (pLabels[k].name == "ProgressLabel")
			{
				pLabels[k].text = lCur + " / " + lMax;
			}
		}

		UISprite[] pSprites = pInfo.pPanelRootObj.GetComponentsInChildren<UISprite>(true);
		for (int k = 0; k < pSprites.Length; k++)
		{
			if (pSprites[k].name == "ProgressBar")
			{
				// Progress is clamped to 1: 5 of 20 gives 0.25, a width of 106.5; 30 of 20 gives
				// the full 426.
				float fRate = lMax > 0 ? (float)System.Math.Min(lCur, lMax) / lMax : 0.0f;
				UnityEngine.Vector3 vScale = pSprites[k].transform.localScale;
				pSprites[k].transform.localScale = new UnityEngine.Vector3(426.0f * fRate, vScale.y, vScale.z);
			}
			else if (pSprites[k].name == "CompleteSprite")
			{
				pSprites[k].gameObject.SetActive(m_pComplete[iRow]);
			}
		}

		UIButton[] pButtons = pInfo.pPanelRootObj.GetComponentsInChildren<UIButton>(true);
		for (int k = 0; k < pButtons.Length; k++)
		{
			if (pButtons[k].name == "CompleteButton")
			{
				// A reached, untaken reward shows CompleteButton, an unreached one shows GoButton,
				// and a taken one shows neither.
				pButtons[k].gameObject.SetActive(bReach && !m_pComplete[iRow]);
			}
			else if (pButtons[k].name == "GoButton")
			{
				pButtons[k].gameObject.SetActive(!bReach && !m_pComplete[iRow]);
			}
		}
	}
}
