using UnityEngine;

/// <summary>
/// Price in magatamas of one mons purchase, by the number of purchases made today.
/// </summary>
[System.Serializable]
public class BuyMonsPriceModel
{
    public double mons;
    public double price;
}
