using UnityEngine;

/// <summary>
/// Price in magatamas of one energy purchase, by the number of purchases made today.
/// </summary>
[System.Serializable]
public class BuyEnergyPriceModel
{
    public int energy;
    public double price;
}
