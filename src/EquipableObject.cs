using UnityEngine;

/// <summary>
/// A usable object (a potion) as the old woman sells it or a chest drops it. Type id 6 pairs with
/// EquipType.Object.
/// </summary>
[System.Serializable]
public class EquipableObject : Element
{
    public ObjectType IDType;
    public int PW;

    public override string GetElementType()
    {
        return EquipType.Object.ToString();
    }

    public override int GetTypeID()
    {
        return 6;
    }
}
