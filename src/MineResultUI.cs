using UnityEngine;

/// <summary>
/// Gold mine stage result: "Victory" or "Defeat", the score ("ScoreLabel") and the rewards, one
/// icon each from "RewardButton1" (fading in one after the other; "NoneRewardLabel" when there are
/// none). "NextButton"/"CloseButton" goes back to the lobby, which opens the mine map again;
/// "QuitButton" leaves the stage. Auto-repeat reads the result through GetResultType.
/// </summary>
public class MineResultUI : ResultUI
{
	protected UILabel m_pScoreLabel = null;
	protected bool m_bExit = false;

	public MineResultUI()
	{
	}

	public override void Create()
	{
		base.Create();
		if (m_pParent == null)
		{
			return;
		}
		UILabel[] pLabels = m_pParent.GetComponentsInChildren<UILabel>(true);
		for (int i = 0; i < pLabels.Length; i++)
		{
			if (pLabels[i].name == "ScoreLabel")
			{
				m_pScoreLabel = pLabels[i];
			}
		}
	}

	public override void SetWinResult(EBattleResultType eResult, int iScore)
	{
		base.SetWinResult(eResult, iScore);
		if (m_pScoreLabel != null)
		{
			m_pScoreLabel.text = string.Empty + m_iScore;
		}
		ShowBattleResult("RewardButton1");
	}

	public override bool Update()
	{
		base.Update();
		UpdateRewardFade();
		return true;
	}

	public override void OnClick(GameObject gs)
	{
		if (gs == null || m_bExit)
		{
			return;
		}
		if (gs.name == "NextButton" || gs.name == "CloseButton" || gs.name == "QuitButton")
		{
			m_bExit = true;
			UIManager.Instance().m_pReplayInfo.bExitStage = (gs.name == "QuitButton");
			UIManager.Instance().m_pReplayInfo.bReplayStage = false;
			GoLobby(EPlaySlotType.EPlaySlotType_Stage);
		}
	}
}
