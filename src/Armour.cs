/// <summary>
/// Armour element with a zero money multiplier; SetBaseStats adds defence and vitality onto
/// existing stats rather than replacing them.
/// </summary>
[System.Serializable]
public class Armour: Element
{
    public override float getMoneyMultiplier() { return 0f; }

    public override string GetElementType()
    {
        return "Armour";
    }

    public virtual void SetBaseStats(int DEF,int DEFBASE, int VT, int VTBASE)
    {
        _VT += VT;
        _VTB += VTBASE;
        _DEF += DEF;
        _DEFB += DEFBASE;
    }

 
 }
