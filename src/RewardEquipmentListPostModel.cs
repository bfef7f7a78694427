using UnityEngine;

/// <summary>
/// An equipment bag picked up in a dungeon run: its base and rarity.
/// </summary>
[System.Serializable]
public class RewardEquipmentListPostModel
{
    public int id_equipment_base;
    public int id_rarity;
}
