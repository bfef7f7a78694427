using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Request body of DungeonFinished: the result and loot of a dungeon run.
/// </summary>
[System.Serializable]
public class DungeonFinishedPostModel
{
    public double id_user;
    public string token;
    public int id_dungeon;
    public int id_status;
    public int enemies_killed;
    public double reward_experience;
    public double reward_mons;
    public double reward_essence;
    public bool reward_raid_ticket;
    public List<RewardEquipmentListPostModel> reward_equipment_list;
    public List<int> reward_gems_list;
    public List<int> reward_usable_item_list;
    public List<int> dungeon_chest_type_id_list;
    public List<int> reward_dungeon_chest_equipment_rarity;
    public List<UsableItemUsedPostModel> usable_item_used_list;

    /// <summary>
    /// The lists start empty, so the run can add to them before sending.
    /// </summary>
    public DungeonFinishedPostModel()
    {
        reward_equipment_list = new List<RewardEquipmentListPostModel>();
        reward_gems_list = new List<int>();
        reward_usable_item_list = new List<int>();
        dungeon_chest_type_id_list = new List<int>();
        reward_dungeon_chest_equipment_rarity = new List<int>();
        usable_item_used_list = new List<UsableItemUsedPostModel>();
    }
}
