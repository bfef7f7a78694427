using UnityEngine;

/// <summary>
/// Essence given for breaking down one equipment rarity.
/// </summary>
[System.Serializable]
public class BrewkdownReward
{
    public int equipment_rarity_id;
    public double essence;
}
