/*
 * Shows a scrollable list of rule text lines for the screen that opened it, and removes itself
 * after a short countdown. Create builds the drag panel. SettingMainUI picks a text-key pattern
 * from the caller's type name and gathers its numbered entries. SettingRule then fills one row per
 * entry plus one trailing empty row, shifting rows whose label spans several lines. Update reruns
 * SettingRule on the third frame after loading and counts down the removal that CloseUI or the
 * close button starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuleUI : UIBase
{
	/// <summary>
	/// Frames left before removal. Zero means no close is pending; while positive, clicks and
	/// further close requests are ignored.
	/// </summary>
	private int m_nRemoveCount = 0;

	private bool m_bRuleTextLoad = false;
	/// <summary>
	/// Counts Update calls after the text loads, so SettingRule runs once more when this reaches 3.
	/// </summary>
	private int m_nUpdateFrame = 0;

	private List<string> m_plstRuleText = null;
	DragPanel m_pNoticePanel = null;

	public override void Create ()
	{
		base.Create ();

		if (null == m_pParent) {
			return;
		}

		UIPanel[] pPanel = m_pParent.GetComponentsInChildren<UIPanel> ();

		m_pNoticePanel = new DragPanel ();
		for (int i = 0; i < pPanel.Length; ++i) {
			if (pPanel [i].name == "Panel") {
				m_pNoticePanel.Create(m_pParent);
				break;
			}
		}
		// Starts with no rows; SettingRule sets the real count once text is known.
		m_pNoticePanel.ResetUICount(0, true);

		m_nUpdateFrame = 0;
		m_bRuleTextLoad = false;
	}

	private void SettingRule(List<string> plstText = null)
	{
		if (plstText != null) {
			m_plstRuleText = plstText;
		}

		// One row more than the text count; the extra row gets an empty label.
		m_pNoticePanel.ResetUICount (m_plstRuleText.Count + 1, true);

		int param = 0;
		float fOffsetY = 0;

		for(int i=0; i<m_plstRuleText.Count + 1; ++i)
		{
			fOffsetY = 0;
			UILabel[] pLabel = null;
			pLabel = m_pNoticePanel.GetItem(i).pPanelRootObj.GetComponentsInChildren<UILabel>(true);

			foreach ( UILabel label in pLabel ) {
				if (label.name == "UserLabel") {
					if(m_plstRuleText .Count > i)
						label.text = m_plstRuleText[i];
					else
						label.text = string.Empty;

					param = (int)label.relativeSize.y;

					// Each line of label height adds 24, plus a margin of 12; only the part beyond
					// one cell is used. For example, 3 lines give 84, and with a cellHeight of 40
					// the row offset is 44.
					fOffsetY = param * 24 + 12;

					// 한 줄 넘으면 위치 조정
					if(fOffsetY > m_pNoticePanel.m_pOwnerGrid.cellHeight)
						fOffsetY -= m_pNoticePanel.m_pOwnerGrid.cellHeight;
					else
						fOffsetY = 0;

					break;
				}
			}

			UIGridOffset[] pGridOffset = m_pNoticePanel.GetItem(i).pPanelRootObj.GetComponentsInChildren<UIGridOffset>();
			UIGridOffset pOwnerGridOffset = null;

			if(pGridOffset != null && pGridOffset.Length >= 1)
			{
				pOwnerGridOffset = pGridOffset[0];
				// Reset before adding so that the rerun from Update does not stack offsets.
				pOwnerGridOffset.cellOffset = 0;
				pOwnerGridOffset.cellOffset += fOffsetY;
			}
		}

		m_pNoticePanel.Refresh(true);

		m_bRuleTextLoad = true;
	}

	public void SettingMainUI(UIBase pUi)
	{
		List<string> plstText = new List<string>();
		string format = null;
		string szGameText = null;
		int text_slot = 0;

		switch (pUi.ToString ()) {
			case "ExploreUI":
				format = "RULEUI_EXPLORE_{0:000}";
				break;
			case "ArenaUI":
				format = "RULEUI_ARENA_{0:000}";
				break;
			case "ConquestUI":
				format = "RULEUI_CONQUEST_{0:000}";
				break;
			case "NewconquestUI":
				format = "RULEUI_SKYTOWER_{0:000}";
				break;
			case "NewconquestRaidStartUI":
				format = "RULEUI_BEHOLDER_{0:000}";
				break;
			case "RaidUI":
				format = "RULEUI_RAID_{0:000}";
				break;
			case "DungeonUI":
				format = "RULEUI_DUNGEON_{0:000}";
				break;
			case "GuildWarLobbyUI":
				format = "RULEUI_GUILDWARLOBBY_{0:000}";
				break;
			case "GuildUI":
				format = "RULEUI_GUILD_{0:000}";
				break;
			case "DailyDungeonUI":
				format = "RULEUI_WEEKLY_DUNGEON_{0:000}";
				break;
			case "EventNewyearUI":
				format = "RULEUI_Minigame_{0:000}";
				break;
			case "VotePopupUI":
				format = "RULEUI_Warofhonorban_{0:000}";
				break;
			case "CombineArenaLobbyUI":
				format = "RULEUI_Warofhonor_{0:000}";
				break;
			// An unknown caller type removes this UI at once, without loading any text.
			default:
				Debug.Log("RuleUI Setting : Not Search UI");
				UIManager.Instance().RemoveUI("RuleUI");
				return;
		}

		// Keys count up from 001, and the first missing key ends the list, so a gap in the
		// numbering cuts off later entries.
		while (true) {
			++text_slot;
			szGameText = DataManager.Instance ().GetGameText (string.Format (format, text_slot));

			if (null != szGameText)
				plstText.Add (szGameText);
			else
				break;
		}

		SettingRule (plstText);
	}

	public override bool Update ()
	{
		if (m_bRuleTextLoad == false)
			return true;

		if (m_nUpdateFrame < 3) {
			++m_nUpdateFrame;

			if(m_nUpdateFrame == 3)
				SettingRule();
		}

		if (m_nRemoveCount > 0) {
			m_nRemoveCount--;
			if (m_nRemoveCount <= 0)
			{
				UIManager.Instance().RemoveUI("RuleUI");
				return false;
			}
		}
		return true;
	}

	public override bool CloseUI ()
	{
		if (m_nRemoveCount > 0)
			return true;

		// Removal happens five Update calls later.
		m_nRemoveCount = 5;

		return base.CloseUI();
	}

	public override void OnClick (GameObject gs)
	{
		if (m_nRemoveCount > 0)
			return ;


		if (gs.name == "CloseButton") {
			m_nRemoveCount = 5;
		}
		base.OnClick (gs);
	}

}
