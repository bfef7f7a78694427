using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reply to GetGemDungeon: the gem dungeons.
/// </summary>
[System.Serializable]
public class GetGemDungeonListModel
{
    public List<GemDungeonModel> gem_dungeon_list;
}
