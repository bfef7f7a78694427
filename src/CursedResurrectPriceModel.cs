using UnityEngine;

/// <summary>
/// Price in magatamas of resurrecting on a cursed dungeon floor.
/// </summary>
[System.Serializable]
public class CursedResurrectPriceModel
{
    public double price;
}
