using UnityEngine;

/// <summary>
/// A potion offer of the old woman's store.
/// </summary>
[System.Serializable]
public class ProductUsableItemsModel
{
    public int id;
    public int usable_item_id;
    public string usable_item_name;
    public float usable_item_value;
    public int price;
    public int quantity;
    public int slot;
    public int is_purchased;
}
