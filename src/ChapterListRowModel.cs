using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A chapter of an act, with its stars and dungeons.
/// </summary>
[System.Serializable]
public class ChapterListRowModel
{
    public int id;
    public string name;
    public int current_stars;
    public int total_stars;
    public List<DungeonListRowModel> dungeon_list;
}
