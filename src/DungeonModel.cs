using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reply to Dungeon: the dungeon entered, its floors of enemies and its rewards.
/// </summary>
[System.Serializable]
public class DungeonModel
{
    public int id;
    public int id_dungeon_scene;
    public int id_status;
    public int energy;
    public double reward_essence;
    public int reward_experience;
    public double reward_mon;
    public double chest_reward_essence;
    public double chest_reward_mon;
    public List<DropRarityPercentageModel> drop_equipment_rarity_percentage;
    public List<FloorModel> floor_list;
    public List<DungeonRewardEquipmentModel> reward_equipment_list;
    public List<UsableItemModel> reward_usable_item_list;
}
