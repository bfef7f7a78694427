using UnityEngine;

/// <summary>
/// Raid tickets won in a dungeon.
/// </summary>
[System.Serializable]
public class RaidTicketLootModel
{
    public int quantity;
}
