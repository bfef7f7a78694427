/*
 * Forearm armour piece, reporting type name "Forearm", type id 4 and a money multiplier of 0.03.
 */
using UnityEngine;

[System.Serializable]
public class Forearm : Armour
{
    public override string GetElementType()
    {
        return "Forearm";
    }

    public override int GetTypeID()
    {
        return 4;
    }

    public override float getMoneyMultiplier()
    {
        return 0.03f;
    }
}
