/*
 * Helmet armour piece, reporting type name "Helmet", type id 1 and a money multiplier of 0.2.
 */
using UnityEngine;

[System.Serializable]
public class Helmet : Armour
{
    public override string GetElementType()
    {
        return "Helmet";
    }

    public override int GetTypeID()
    {
        return 1;
    }
    public override float getMoneyMultiplier()
    {
        return 0.2f;
    }
}
