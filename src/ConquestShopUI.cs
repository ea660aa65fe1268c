/*
 * Adds nothing to ShopUI beyond a parameterless constructor.
 */
using UnityEngine;
public class ConquestShopUI : ShopUI
{
    public ConquestShopUI()
        : base()
    {
    }
}
