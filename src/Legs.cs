/*
 * Leg armour piece, reporting type name "Legs", type id 3 and a money multiplier of 0.1.
 */
using UnityEngine;

[System.Serializable]
public class Legs : Armour
{
    public override string GetElementType()
    {
        return "Legs";
    }

    public override int GetTypeID()
    {
        return 3;
    }

    public override float getMoneyMultiplier()
    {
        return 0.1f;
    }
}
