/// <summary>
/// The marketplace's tabs by id, as the footer opens the market on one (TypeMarket's order): the
/// old woman's objects (essence among them) and the magatama store.
/// </summary>
public enum MarketScreens
{
    Essence = 0,
    Magatama = 3
}
