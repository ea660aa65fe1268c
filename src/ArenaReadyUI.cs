using System;
using UnityEngine;

/// <summary>
/// Versus screen shown over the battle before the arena fight starts: the player and leader on
/// one side, the opponent on the other.
/// </summary>
public class ArenaReadyUI : BattleReadyUI
{
    public ArenaReadyUI()
        : base()
    {
    }

    protected override EPlaySlotType GetSlotType()
    {
        return EPlaySlotType.EPlaySlotType_Arena;
    }

    protected override void SetEnemy(UILabel pEnemyLabel, GameObject pEnemyIcon)
    {
        ARENA_USER_DATA pEnemy = JCNetworkManager.Instance.m_pArenaInfo.m_BattleUser;
        if (pEnemy != null)
        {
            SetLabel(pEnemyLabel, "LV." + pEnemy.m_UserLevel + " " + pEnemy.m_NickName);
            SetUnitSlot(pEnemyIcon, pEnemy.m_LeaderSlot, 0, 0, false);
        }
    }
}
