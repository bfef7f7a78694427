using UnityEngine;

/// <summary>
/// A subscription offer; once bought it gives daily_gems_quantity magatamas each day.
/// </summary>
[System.Serializable]
public class ProductSubscriptionModel
{
    public int id;
    public string name;
    public string description;
    public float price;
    public int days;
    public int remaining_days;
    public int daily_gems_quantity;
    public int total_gems_quantity;
    public int bonus;
    public int vip_points;
    public bool is_hot;
    public bool is_buyed;
    public bool is_reclaimed_today;
}
