using UnityEngine;

/// <summary>
/// A potion used in a dungeon run and how many times.
/// </summary>
[System.Serializable]
public class UsableItemUsedPostModel
{
    public int id_usable_item;
    public int quantity;
}
