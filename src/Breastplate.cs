/// <summary>
/// Breastplate armour with the EquipType.Breastplate name, type id 0 and a money multiplier of
/// 0.25.
/// </summary>
[System.Serializable]
public class Breastplate : Armour
{
    public override string GetElementType()
    {
        return EquipType.Breastplate.ToString();
    }
    public override int GetTypeID()
    {
        return 0;
    }
    public override float getMoneyMultiplier() { return 0.25f; }
}
