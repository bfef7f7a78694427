using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A chest of the chest store, with its prices for 1, 10 and 25 and its free claims.
/// </summary>
[System.Serializable]
public class ProductChestList
{
    public int id;
    public string name;
    public string description;
    public double mons_price;
    public double mons_price_x10;
    public double mons_price_x25;
    public double magatama_price;
    public double magatama_price_x10;
    public double magatama_price_x25;
    public bool has_free_option;
    public int count_daily_free_attemps;
    public int max_daily_free_attemps;
    public List<FreeAttempModel> current_free_attemp;
    public int guaranteed_id_equipment_rarity;
    public int min_id_equipment_rarity;
}
