/// <summary>
/// One stat bar of the compare screen: the value (CurrExp), the most the rarity allows
/// (MaxExpRarity), the most of all rarities (MaxExpTotal), the stat's icon (IconsBars index + 1),
/// and whether the stat is locked (not enabled) or not shown at all.
/// </summary>
public class CompareBarData
{
    public int CurrExp;
    public int MaxExpRarity;
    public int MaxExpTotal;
    public int Idicon;
    public bool isenable = true;
    public bool isHidden;
}
