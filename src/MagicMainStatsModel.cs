using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A main magic stat of an equipment piece, with the sub-stats it grants.
/// </summary>
[System.Serializable]
public class MagicMainStatsModel
{
    public int magic_main_stat_id;
    public float quantity;
    public bool is_enable;
    public List<GemChildrenStat> children;
}
