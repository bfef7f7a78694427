using UnityEngine;

/// <summary>
/// One improve cost entry of the login catalogue.
/// </summary>
[System.Serializable]
public class ImproveCostModel
{
    public int level;
    /// <summary>
    /// The essence (experience) that takes a piece from this level to the next.
    /// </summary>
    public double essence;
    /// <summary>
    /// The mons that engrave a gem of this level to the next.
    /// </summary>
    public double engrave_mons;
}
