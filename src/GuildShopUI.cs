/// <summary>
/// Guild shop screen; all its behavior comes from ShopUI.
/// </summary>
public class GuildShopUI : ShopUI
{
    public GuildShopUI()
    {
    }
}
