using UnityEngine;

/// <summary>
/// An equipment base a dungeon can reward.
/// </summary>
[System.Serializable]
public class DungeonRewardEquipmentModel
{
    public int id_equipment_base;
    public int equipment_set_id;
    public string equipment_type_name;
}
