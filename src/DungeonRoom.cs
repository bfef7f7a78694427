using UnityEngine;

/// <summary>
/// A room of the dungeon map: its id, what it holds (Assets: start, enemy, item or boss room, with
/// the enemy's, chest's or barrel's asset name; a chest's or barrel's type id), its neighbours
/// (left, top, right, bottom; -1 for none) and whether it has been cleared.
/// </summary>
public class DungeonRoom : MonoBehaviour
{
    public int id;
    public RoomTypeEnum Assets;
    public string EnemyName;
    public int IdChest;
    public bool Clean;
    public int[] Adjacents = { -1, -1, -1, -1 };
}
