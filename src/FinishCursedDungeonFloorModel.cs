using UnityEngine;

/// <summary>
/// Reply to FinishFloorDungeon: the next floor to play.
/// </summary>
[System.Serializable]
public class FinishCursedDungeonFloorModel
{
    public DungeonModel dungeon;
}
