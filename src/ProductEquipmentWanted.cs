using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An equipment offer of the old man's store.
/// </summary>
[System.Serializable]
public class ProductEquipmentWanted
{
    public int id;
    public int slot;
    public int price;
    public bool is_purchased;
    public List<EquipmentModel> equipment;
}
