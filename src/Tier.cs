/// <summary>
/// One step of the rarity ladder (DataManager._Tiers): the rarity's id, its name and level within
/// that rarity ("Rare" and 1 for Rare_1), and the highest level a piece of that step can reach.
/// </summary>
[System.Serializable]
public class Tier
{
    public int ID;
    public string Rarity;
    public int Lvl;
    public int LVLCap;
}
