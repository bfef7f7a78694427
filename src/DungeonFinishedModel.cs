using UnityEngine;

/// <summary>
/// Reply to DungeonFinished and AutoResolve: the loot given.
/// </summary>
[System.Serializable]
public class DungeonFinishedModel
{
    public NewItemsLootModel new_items_loot;
    /// <summary>
    /// AutoResolve only: the dungeon's row after the runs (its attempts).
    /// </summary>
    public DungeonListRowModel dungeon;
}
