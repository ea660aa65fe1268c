/*
 * Arena shop screen that keeps the ShopUI behaviour unchanged.
 */
using UnityEngine;
public class ArenaShopUI : ShopUI
{
    public ArenaShopUI()
        : base()
    {
    }
}
