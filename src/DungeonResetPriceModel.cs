using UnityEngine;

/// <summary>
/// Price in magatamas of resetting an elite dungeon's attempts, by resets done.
/// </summary>
[System.Serializable]
public class DungeonResetPriceModel
{
    public int num_attemps;
    public double price;
}
