using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reply to GetOldMan: the old man's equipment offers and his restock price.
/// </summary>
[System.Serializable]
public class OldmanStoreModel
{
    public double next_reset_price;
    public int num_resets;
    public List<ProductEquipmentWanted> product_equipment_wanted_list;
}
