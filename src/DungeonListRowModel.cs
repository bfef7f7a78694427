using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dungeon of a chapter, with its cost, attempts, status and rewards.
/// </summary>
[System.Serializable]
public class DungeonListRowModel
{
    public int id;
    public string name;
    public string description;
    public int level;
    public int energy;
    public int attempts;
    public int total_attempts;
    public bool is_elite;
    public int id_status;
    public double reward_essence;
    public double reward_experience;
    public double reward_mon;
    public List<DungeonRewardEquipmentModel> reward_equipment_list;
    public List<UsableItemModel> reward_usable_item_list;
}
