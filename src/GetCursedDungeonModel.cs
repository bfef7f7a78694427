using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reply to GetCursedDungeon: the floor to play, resurrect prices and the player's record.
/// </summary>
[System.Serializable]
public class GetCursedDungeonModel
{
    public List<CursedResurrectPriceModel> cursed_dungeon_resurrect_price_list;
    public UserCursedDungeonStatusModel user_cursed_dungeon_status;
    public DungeonModel dungeon;
}
