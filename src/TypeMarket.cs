/// <summary>
/// The marketplace tabs, in the order of their tab ids: 0 the old woman's objects, 1 the old man's
/// equipment, 2 chests, 3 magatama. The value indexes Marketplace._Markets; Length means no tab yet.
/// </summary>
public enum TypeMarket
{
    Object,
    Equip,
    Chest,
    Magatama,
    Length
}
