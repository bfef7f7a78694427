using UnityEngine;

/// <summary>
/// One equipment rarity of the login catalogue.
/// </summary>
[System.Serializable]
public class EquipmentRarityModel
{
    public int id;
    /// <summary>
    /// The rarity and its level within it, as "Rare_1".
    /// </summary>
    public string name;
    /// <summary>
    /// The highest level a piece of this rarity can reach.
    /// </summary>
    public int max_level;
}
