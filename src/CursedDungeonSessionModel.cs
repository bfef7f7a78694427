using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The equipment carried in the running cursed dungeon session.
/// </summary>
[System.Serializable]
public class CursedDungeonSessionModel
{
    public List<EquipmentModel> equipment_list;
}
