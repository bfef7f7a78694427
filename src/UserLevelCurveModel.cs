using UnityEngine;

/// <summary>
/// One step of the player's level curve.
/// </summary>
[System.Serializable]
public class UserLevelCurveModel
{
    public int level;
    /// <summary>
    /// The experience that takes a player from this level to the next.
    /// </summary>
    public double experience;
}
