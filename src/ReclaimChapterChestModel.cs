using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reply to ReclaimChapter: the equipment the chapter chest held.
/// </summary>
[System.Serializable]
public class ReclaimChapterChestModel
{
    public List<EquipmentModel> equipment_looted;
}
