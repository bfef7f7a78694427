using UnityEngine;

/// <summary>
/// The piece worn in one equipment slot; id_equipment -1 means the slot is empty.
/// </summary>
[System.Serializable]
public class EquipmentEquippedModel
{
    public double id_equipment;
    public int id_equipment_type;
}
