using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reply to ReclaimCursed: what the cursed dungeon session gave.
/// </summary>
[System.Serializable]
public class ReclaimCursedDungeonModel
{
    public double cursed_dungeon_session_essence;
    public double cursed_dungeon_session_mon;
    public List<EquipmentModel> equipment_looted_by_dungeon_chest;
    public List<EquipmentModel> equipment_looted_by_cursed_dungeon_chest;
}
