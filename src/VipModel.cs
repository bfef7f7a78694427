using UnityEngine;

/// <summary>
/// One VIP level and the daily purchase caps it allows.
/// </summary>
[System.Serializable]
public class VipModel
{
    public int level;
    public double min_vip_points;
    public int max_purchase_daily_energy;
    public int max_purchase_mons;
}
