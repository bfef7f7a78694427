using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reply to PreviewImprove: a piece's stats at each level up to its cap.
/// </summary>
[System.Serializable]
public class PreviewImproveModel
{
    public MaxStatModel max_stat;
    public List<EquipmentModel> preview_equipment_improve_list;
    public PreviewEquipmentFuseListModel preview_equipment_improve_max_level_list;
}
