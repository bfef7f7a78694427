/*
 * Holds a gem's stat bonuses, which Element's getters add to an item's own stats. SetGemEffect
 * fills them from a GemModel, but only while Equipped is true, and IDType picks which stats are
 * set.
 */
using System;
using UnityEngine;

[Serializable]
public class Gem
{
    public double ID;
    public int IDType;
    public string TypeName;
    public int LVL;
    public int Quantity;
    public bool Equipped;
    public int _STR;
    public int _VT;
    public int _DEF;
    public int _STRB;
    public int _VTB;
    public int _DEFB;
    public int _PR;
    public double _FCTime;
    public int _DX;
    public double _AtkSpeed;
    public int _LCK;
    public double _CRTPer;
    public double _EV;
    public int _PW;
    public double _MC;
    public double _EFC;
    public int _BLCK;
    public double _BLCKTime;
    public double _SPKDMG;

    /// <summary>
    /// Assigns rather than adds, so repeated calls give the same result. The primary stat takes
    /// Quantity and the secondary stats come from the model's children.
    /// </summary>
    public void SetGemEffect(GemModel gem)
    {
        // An unequipped gem keeps whatever values it already held.
        if (Equipped)
        {
            // The primary stat for each id matches Element.FillMagicMainStats. Ids 1 to 5 read one
            // child stat and ids 6 to 8 read two; any other id leaves every field unchanged.
            switch (IDType)
            {
                case 1:
                    _VT = Quantity;
                    _VTB = (int)gem.children_stat[0].child_stat_quantity;
                    break;
                case 2:
                    _DEF = Quantity;
                    _DEFB = (int)gem.children_stat[0].child_stat_quantity;
                    break;
                case 3:
                    _STR = Quantity;
                    _STRB = (int)gem.children_stat[0].child_stat_quantity;
                    break;
                case 4:
                    _PR = Quantity;
                    _FCTime = gem.children_stat[0].child_stat_quantity;
                    break;
                case 5:
                    _DX = Quantity;
                    _AtkSpeed = gem.children_stat[0].child_stat_quantity;
                    break;
                case 6:
                    _LCK = Quantity;
                    _CRTPer = gem.children_stat[0].child_stat_quantity;
                    _EV = gem.children_stat[1].child_stat_quantity;
                    break;
                case 7:
                    _PW = Quantity;
                    _MC = gem.children_stat[0].child_stat_quantity;
                    _EFC = gem.children_stat[1].child_stat_quantity;
                    break;
                case 8:
                    _BLCK = Quantity;
                    _BLCKTime = gem.children_stat[0].child_stat_quantity;
                    _SPKDMG = gem.children_stat[1].child_stat_quantity;
                    break;
            }
        }
    }
}
