/*
 * Holds one reward entry together with a summon flag and a flag for increasing the count.
 */
using UnityEngine;

public class SendItemData
{
    public RewardInfo m_pInfo = null;
    public bool       m_bIncreaseCount = false;
    public bool       m_bSummon = false;

    public SendItemData(RewardInfo pInfo, bool bSummon, bool bIncreaseCount)
    {
        m_pInfo = pInfo;
        m_bSummon = bSummon;
        m_bIncreaseCount = bIncreaseCount;
    }
}
