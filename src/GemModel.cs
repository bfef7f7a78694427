using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A gem of the inventory with the stats it grants.
/// </summary>
[System.Serializable]
public class GemModel
{
    public double id_gem;
    /// <summary>
    /// The equipment piece the gem is set in; -1 when it is in no piece.
    /// </summary>
    public double id_equipment;
    public int level;
    public List<GemChildrenStat> children_stat;
}
