using UnityEngine;

/// <summary>
/// Sea battle result (enemy ship or pirate): win or loss, the plunder and the rewards. Leaving
/// goes back to the explore areas, or to the party pick when the target is still there.
/// </summary>
public class ExploreResultUI : BattleResultUI
{
    public ExploreResultUI()
        : base()
    {
    }
}
