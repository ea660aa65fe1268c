using UnityEngine;

/// <summary>
/// World arena battle result: win or loss, the score change and the rewards.
/// </summary>
public class CombineArenaResultUI : BattleResultUI
{
    /// <summary>
    /// Score change of the last world arena fight, set from the end-battle reply before this
    /// screen opens.
    /// </summary>
    public static int m_ChageScore = 0;

    public CombineArenaResultUI()
        : base()
    {
    }

    protected override string GetScoreText()
    {
        return string.Empty + m_ChageScore;
    }

    protected override EPlaySlotType GetReplaySlot()
    {
        return EPlaySlotType.EPlaySlotType_WorldArena;
    }
}
