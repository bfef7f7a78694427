using UnityEngine;

/// <summary>
/// A raid ticket (omamori) pack of the old woman's store.
/// </summary>
[System.Serializable]
public class ProductRaidTicketModel
{
    public int id;
    public string name;
    public int price;
    public int quantity;
    public int slot;
    public bool is_purchased;
}
