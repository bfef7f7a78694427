/*
 * Holds one equipment piece as serializable fields with no behaviour: ids and names of its base,
 * type, set, rarity and colour, its level and experience, its three stats with child lists, and
 * its extra stat lists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One equipment piece, as the inventory, the stores, the loot and the previews send it.
/// </summary>
[System.Serializable]
public class EquipmentModel
{
    /// <summary>
    /// A double, like EquipmentEquippedModel.id_equipment, which points at a piece by this id.
    /// </summary>
    public double equipment_id;
    public int equipment_base_id;
    public string equipment_base_name;
    public int equipment_type_id;
    public string equipment_type_name;
    public int equipment_set_id;
    public int equipment_rarity_id;
    public string equipment_rarity_name;
    public int equipment_color_type_id;
    public string equipment_color_type_name;
    public int equipment_level;
    public double current_experience;
    public int potential;
    public int equipment_strength;
    public int equipment_defense;
    public int equipment_vitality;
    public float child_vitality;
    /// <summary>
    /// These lists have no initializer, unlike those in the post models, so a piece made with new
    /// has them null until set.
    /// </summary>
    public List<GemChildrenStat> equipment_strength_children;
    public List<GemChildrenStat> equipment_defense_children;
    public List<GemChildrenStat> equipment_vitality_children;
    public List<FullcounterModel> fullcounter;
    public List<MagicMainStatsModel> magic_main_stats;
    public List<MagicSecondaryModel> magic_secondary_stats;
}
