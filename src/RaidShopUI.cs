/*
 * Raid shop screen whose behaviour all comes from ShopUI unchanged.
 */
using UnityEngine;
public class RaidShopUI : ShopUI
{
    public RaidShopUI()
        : base()
    {
    }
}
