using UnityEngine;

/// <summary>
/// Gems won in a dungeon.
/// </summary>
[System.Serializable]
public class GemLootModel
{
    public int gem_id;
    public int gem_quantity;
}
