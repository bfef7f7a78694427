using UnityEngine;

/// <summary>
/// Reply to PreviewFuse: a piece's stats at each rarity, at its level and at the rarity's level cap.
/// </summary>
[System.Serializable]
public class PreviewFuseModel
{
    public MaxStatModel max_stat;
    public PreviewEquipmentFuseListModel preview_equipment_with_current_level;
    public PreviewEquipmentFuseListModel preview_equipment_with_max_rarity_level;
}
