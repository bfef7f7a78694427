using UnityEngine;

/// <summary>
/// An equipment base of an act's set.
/// </summary>
[System.Serializable]
public class EquipmentBaseModel
{
    public int equipment_base_id;
    public int equipment_type_id;
    public int equipment_set_id;
    public string equipment_set_name;
    public string equipment_set_description;
}
