using System;
using UnityEngine;

/// <summary>
/// Versus screen shown over the battle before the world arena fight starts: the player and leader on
/// one side, the opponent on the other.
/// </summary>
public class CombineArenaReadyUI : BattleReadyUI
{
    public CombineArenaReadyUI()
        : base()
    {
    }

    protected override EPlaySlotType GetSlotType()
    {
        return EPlaySlotType.EPlaySlotType_WorldArena;
    }

    protected override void SetEnemy(UILabel pEnemyLabel, GameObject pEnemyIcon)
    {
        CWorldArenaPlayerData pEnemy = JCNetworkManager.Instance.m_pWorldArenaInfo.m_BattleUser;
        if (pEnemy != null)
        {
            SetLabel(pEnemyLabel, "LV." + pEnemy.m_UserLevel + " " + pEnemy.m_NickName);
            SetUnitSlot(pEnemyIcon, pEnemy.m_LeaderSlot, 0, 0, false);
        }
    }
}
