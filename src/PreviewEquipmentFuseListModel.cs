using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stats of a piece at each step of a preview.
/// </summary>
[System.Serializable]
public class PreviewEquipmentFuseListModel
{
    public List<EquipmentModel> preview_equipment_fuse_list;
}
