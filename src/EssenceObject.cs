/*
 * Marks an element as essence, with type name "Essence" and type id 8.
 */
using UnityEngine;

public class EssenceObject : Element
{
    public override string GetElementType()
    {
        return "Essence";
    }

    public override int GetTypeID()
    {
        return 8;
    }
}
