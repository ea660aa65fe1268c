using UnityEngine;

/// <summary>
/// Arena battle result: win or loss, the rank the fight moved the player by, and the rewards.
/// </summary>
public class ArenaResultUI : BattleResultUI
{
    /// <summary>
    /// Rank change of the last arena fight, set from the end-battle reply before this screen opens.
    /// </summary>
    public static int m_iChangeRank = 0;

    public ArenaResultUI()
        : base()
    {
    }

    protected override string GetScoreText()
    {
        return string.Empty + m_iChangeRank;
    }

    protected override EPlaySlotType GetReplaySlot()
    {
        return EPlaySlotType.EPlaySlotType_Arena;
    }
}
