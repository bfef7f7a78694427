using UnityEngine;

/// <summary>
/// A magatama pack of the in-app store.
/// </summary>
[System.Serializable]
public class ProductMagatamaModel
{
    public int id;
    public string name;
    public string description;
    public float price;
    public int quantity;
    public int total_quantity;
    public int vip_points;
    public bool is_hot;
}
