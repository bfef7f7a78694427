using UnityEngine;

/// <summary>
/// A daily energy gift that can be claimed between min_hour and max_hour ("HH:mm").
/// </summary>
[System.Serializable]
public class DailyReclaimEnergyModel
{
    public int id;
    public string min_hour;
    public string max_hour;
    public bool is_reclaimed;
}
