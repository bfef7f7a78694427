using UnityEngine;

/// <summary>
/// A piece given up in a fuse.
/// </summary>
[System.Serializable]
public class EquipmentToSacrificeModel
{
    public int id_equipment_base;
    public int id_color_type;
    public int id_rarity;
}
