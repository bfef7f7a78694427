using UnityEngine;

/// <summary>
/// An essence pack of the old woman's store.
/// </summary>
[System.Serializable]
public class ProductEssenceModel
{
    public int id;
    public string name;
    public int price;
    public int quantity;
    public int slot;
    public bool is_purchased;
}
