using System;
using UnityEngine;

/// <summary>
/// Versus screen shown over the battle before a guild war battle fight starts: the player and
/// leader of the party played.
/// </summary>
public class GuildWarReadyUI : BattleReadyUI
{
    public GuildWarReadyUI()
        : base()
    {
    }
}
