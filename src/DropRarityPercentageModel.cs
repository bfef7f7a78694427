using UnityEngine;

/// <summary>
/// Chance of an equipment rarity dropping in a dungeon.
/// </summary>
[System.Serializable]
public class DropRarityPercentageModel
{
    public float percentage;
}
