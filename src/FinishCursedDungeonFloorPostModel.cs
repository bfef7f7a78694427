using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Request body of FinishFloorDungeon: the result and loot of one cursed dungeon floor.
/// </summary>
[System.Serializable]
public class FinishCursedDungeonFloorPostModel
{
    public double id_user;
    public string token;
    public int id_last_floor;
    public int enemies_killed;
    public int is_win;
    public double reward_mons;
    public double reward_essence;
    public float user_life_percentage;
    public List<int> reward_usable_item_list;
    public List<int> dungeon_chest_type_id_list;
    public List<int> reward_dungeon_chest_equipment_rarity;
    public List<UsableItemUsedPostModel> usable_item_used_list;

    /// <summary>
    /// The lists start empty, so the run can add to them before sending.
    /// </summary>
    public FinishCursedDungeonFloorPostModel()
    {
        reward_usable_item_list = new List<int>();
        dungeon_chest_type_id_list = new List<int>();
        reward_dungeon_chest_equipment_rarity = new List<int>();
        usable_item_used_list = new List<UsableItemUsedPostModel>();
    }
}
