using UnityEngine;

/// <summary>
/// Guild war battle result: win or loss, the war points won and the rewards. Leaving goes back
/// to the guild war screen.
/// </summary>
public class GuildWarResultUI : BattleResultUI
{
    public GuildWarResultUI()
        : base()
    {
    }

    protected override EPlaySlotType GetReplaySlot()
    {
        return EPlaySlotType.EPlaySlotType_Stage;
    }

    protected override void OnReplay()
    {
        UIManager.Instance().m_pReplayInfo.bExitStage = true;
        JCNetworkManager.Instance.SetSelStage(-1);
    }
}
