using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reply to GetDropBuyChest: the equipment the bought chests held.
/// </summary>
[System.Serializable]
public class DropEquipmentFromChestModel
{
    public List<EquipmentModel> equipment_looted;
}
