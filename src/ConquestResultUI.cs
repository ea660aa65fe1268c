using UnityEngine;

/// <summary>
/// Sky tower floor or Beholder raid result: win or loss and the rewards.
/// </summary>
public class ConquestResultUI : BattleResultUI
{
    public ConquestResultUI()
        : base()
    {
    }

    /// <summary>
    /// A floor's payout comes with the conquest end reply, a raid's with the random rewards.
    /// </summary>
    protected override ITEM_BASE_DATA[][] GetRewardLists()
    {
        ITEM_BASE_DATA[] pFloorReward = m_ePlaySlotType == EPlaySlotType.EPlaySlotType_Conquest ? JCNetworkManager.Instance.m_ConquestReward : JCNetworkManager.Instance.m_RandomReward;
        return new ITEM_BASE_DATA[][] { pFloorReward };
    }

    protected override EPlaySlotType GetReplaySlot()
    {
        return EPlaySlotType.EPlaySlotType_Conquest;
    }

    protected override void OnReplay()
    {
        if (m_ePlaySlotType == EPlaySlotType.EPlaySlotType_ConquestRaid)
        {
            JCNetworkManager.Instance.m_ConquestData.m_bReplayRaid = true;
        }
    }
}
