using UnityEngine;

/// <summary>
/// Raid battle result: the damage dealt (the score) and the rewards.
/// </summary>
public class RaidResultUI : BattleResultUI
{
    public RaidResultUI()
        : base()
    {
    }

    protected override EPlaySlotType GetReplaySlot()
    {
        return EPlaySlotType.EPlaySlotType_Raid1;
    }
}
