using UnityEngine;

/// <summary>
/// Guild war battle result: win or loss, the war points won and the rewards. Leaving goes back
/// to the guild screen.
/// </summary>
public class GuildWarResultUI : BattleResultUI
{
    public GuildWarResultUI()
        : base()
    {
    }

    protected override void OnReplay()
    {
        JCNetworkManager.Instance.SetSelStage(-1);
    }
}
