/*
 * Holds one item's stats on top of the Stats base and folds in an equipped gem. FillMagicMainStats
 * adds the enabled main magic stats into the stat fields, and the getters then add the matching
 * GemEquipped values, with strength and defense also scaled by a percentage modifier. The Basic
 * and Compare methods subtract the magic and gem parts back out. Subclasses override the virtual
 * type name, type id and money multiplier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Element : Stats
{
    public double IDObject;
    public double ID;
    public int RarityID;
    public string _Rarity;
    public int _RarityLV;
    public string Name;
    public string IDResources;
    public bool _Equipped;
    public int ColorID;
    public float Quantity3Effect;
    public float Quantity5Effect;
    public FullcounterModel FullCounter;
    public int Potential;
    public int Quantity;
    public int SET;
    public bool IsNew = true;
    public double _EXPAct;
    public Gem GemEquipped;
    public List<MagicMainStatsModel> _MagicMain;
    public List<MagicSecondaryModel> _MagicSecondary;
    /// <summary>
    /// Defaults for an element with no subtype: no money multiplier, an empty type name and type id
    /// 0.
    /// </summary>
    public virtual float getMoneyMultiplier()
    {
        return 0f;
    }

    public virtual string GetElementType()
    {
        return string.Empty;
    }

    public virtual bool getSheath()
    {
        return false;
    }

    public virtual int GetTypeID()
    {
        return 0;
    }
    /// <summary>
    /// Returns this same object viewed as Stats, not a copy.
    /// </summary>
    public Stats getStats()
    {
        return this;
    }
    #region DEF Methods
    public int GetDEFBasic()
    {
        // Scaled defense minus the enabled main magic entries with stat id 2.
        return getDEFAesthetics() - GetDEFmagic();
    }
    public int GetDEFCompare()
    {
        // Also removes the gem's defense. GemEquipped must not be null here or in any getter that
        // reads it.
        return GetDEFBasic() - GemEquipped._DEF;
    }

    private int GetDEFmagic()
    {
        int _Quantity = 0;

        // Sums every enabled main magic entry with stat id 2, the id that FillMagicMainStats adds
        // to _DEF; each quantity is truncated to int.
        for (int i = 0; i < _MagicMain.Count; i++)
        {
            if(_MagicMain[i].is_enable)
            {
                int _MagicMainID = _MagicMain[i].magic_main_stat_id;
                switch (_MagicMainID)
                {
                    case 2:
                        _Quantity = _Quantity + (int)_MagicMain[i].quantity;
                        break;
                    default:
                        break;
                }
            }
        }
        return _Quantity;
    }
    
    #endregion
    #region STR Methods
    
    public int GetSTRBasic()
    {
        return GetSTRAesthetics() - GetSTRmagic();
    }

    public int GetSTRCompare()
    {
        // Also removes the gem's strength.
        return GetSTRBasic() - GemEquipped._STR;

    }

    private int GetSTRmagic()
    {
        int _Quantity = 0;

        // Sums enabled entries with stat id 3, the id that FillMagicMainStats adds to _STR.
        for (int i = 0; i < _MagicMain.Count; i++)
        {
            if(_MagicMain[i].is_enable)
            {
                int _MagicMainID = _MagicMain[i].magic_main_stat_id;
                switch (_MagicMainID)
                {
                    case 3:
                        _Quantity = _Quantity + (int)_MagicMain[i].quantity;
                        break;
                    default:
                        break;
                }
            }
        }
        return _Quantity;
    }
    #endregion
    #region VT Methods
    public int GetVTBasic()
    {
        // Returns the raw _VTB without the gem part, unlike GetVTB.
        return _VTB ;
    }
    #endregion

    public override int GetExtraLifePoints()
    {
        int _Life = 0;
        // Only enabled secondary entries with stat id 19, 20 or 21 count; their quantities are
        // truncated, summed and added by getVTGameplay.
        for (int i = 0; i < _MagicSecondary.Count; i++)
        {
            if(_MagicSecondary[i].is_enable)
            {
                if (_MagicSecondary[i].magic_secondary_stat_id >= 19 && _MagicSecondary[i].magic_secondary_stat_id <= 21)
                    _Life = _Life + (int)_MagicSecondary[i].quantity;
            }
        }
        return _Life;
    }

    public void FillMagicMainStats()
    {
        // Adds into the fields instead of assigning, so every call stacks on the previous values;
        // disabled entries and ids outside 1 to 8 are skipped.
        for (int i = 0; i < _MagicMain.Count; i++)
        {
            if(_MagicMain[i].is_enable)
            {
                // Ids 1 to 5 read children[0]; ids 6 to 8 also read children[1], so those entries
                // need two children.
                switch (_MagicMain[i].magic_main_stat_id)
                {
                    case 1:
                        _VT = _VT  + (int)_MagicMain[i].quantity;
                        _VTPlus = _VTPlus + (int)_MagicMain[i].children[0].child_stat_quantity;
                        break;
                    case 3:
                        _STR = _STR + (int)_MagicMain[i].quantity;
                        _STRPlus = _STRPlus + (int)_MagicMain[i].children[0].child_stat_quantity;
                        break;
                    case 2:
                        _DEF = _DEF + (int)_MagicMain[i].quantity;
                        _DEFPlus = 
                            _DEFPlus + (int)_MagicMain[i].children[0].child_stat_quantity;
                        break;
                    case 4:
                        _PR = _PR + (int)_MagicMain[i].quantity;
                        _FCTime = _FCTime + _MagicMain[i].children[0].child_stat_quantity;
                        break;
                    case 5:
                        _DX = _DX + (int)_MagicMain[i].quantity;
                        _AtkSpeed = _AtkSpeed + _MagicMain[i].children[0].child_stat_quantity;
                        break;
                    case 6:
                        _LCK = _LCK + (int)_MagicMain[i].quantity;
                        _CRTPer = _CRTPer + _MagicMain[i].children[0].child_stat_quantity;
                        _EV = _EV + _MagicMain[i].children[1].child_stat_quantity;
                        break;
                    case 8:
                        _BLCK = _BLCK + (int)_MagicMain[i].quantity;
                        _BLCKTime = _BLCKTime + _MagicMain[i].children[0].child_stat_quantity;
                        _SPKDMG = _SPKDMG + _MagicMain[i].children[1].child_stat_quantity;
                        break;
                    case 7:
                        _PW = _PW + (int)_MagicMain[i].quantity;
                        _EFC = _EFC + _MagicMain[i].children[0].child_stat_quantity;
                        _MC = _MC + _MagicMain[i].children[1].child_stat_quantity;
                        break;
                    default:
                        break;
                }
            }
        }
    }
    public Element() { }

    #region Getters
    public override int GetSTRAesthetics()
    {
        // The gem's strength is added before scaling: _STR 40, gem 10 and M_STR 20 give (40 + 10)
        // * 1.2 = 60, truncated to int.
        return (int)((_STR + GemEquipped._STR)*(1 + M_STR / 100f));
    }

    public int GetSTRBase()
    {
        return _STR + GemEquipped._STR;
    }

    public override int GetSTRB()
    {
        return _STRB + GemEquipped._STRB;
    }

    public override int getVTAesthetics()
    {
        return _VT + GemEquipped._VT;
    }

    public override int getVTGameplay()
    {
        // Gameplay vitality adds the bonus fields, _VTPlus and extra life points to the base, with
        // no percentage scaling.
        return _VTB + GemEquipped._VTB + _VTPlus + GetExtraLifePoints();
    }

    public int GetVTB()
    {
        return _VTB + GemEquipped._VTB;
    }
    public override int getDEFGameplay()
    {
        // By operator precedence only _DEFPlus is scaled by M_DEF, and both _DEFB values are added
        // unscaled before truncation: _DEFB 10, gem 5, _DEFPlus 20 and M_DEF 50 give 10 + 5 + 30 =
        // 45.
        return (int)(_DEFB + GemEquipped._DEFB + _DEFPlus * (1 + M_DEF / 100f));
    }
    public override int getDEFAesthetics()
    {
        // Defense is scaled the same way as strength in GetSTRAesthetics.
        return (int)((_DEF + GemEquipped._DEF) * (1 + M_DEF / 100f));
    }

    public int GetDEFBase()
    {
        return _DEF + GemEquipped._DEF;
    }

    public int GetDEFB()
    {
        return _DEFB + GemEquipped._DEFB ;
    }

    public override  int GetDX()
    {
        return _DX + GemEquipped._DX ;
    }

    public virtual double GetAtkSpeed()
    {
        return _AtkSpeed + GemEquipped._AtkSpeed;
    }

    public override int GetPR()
    {
        return _PR + GemEquipped._PR ;
    }

    public override double GetFCTime()
    {
        return _FCTime + GemEquipped._FCTime ;
    }

    public override int GetPW()
    {
        return _PW + GemEquipped._PW ;
    }

    public override double GetMC()
    {
        return _MC + GemEquipped._MC ;
    }

    public override double GetEFC()
    {
        return _EFC + GemEquipped._EFC ;
    }

    public override int GetBLCK()
    {
        return _BLCK + GemEquipped._BLCK ;
    }

    public override double GetBLCKTime()
    {
        return _BLCKTime + GemEquipped._BLCKTime ;
    }

    public override double GetSPKDMG()
    {
        return _SPKDMG + GemEquipped._SPKDMG;
    }

    public override int GetLCK()
    {
        return _LCK + GemEquipped._LCK ;
    }

    public override double GetCRTPer()
    {
        return _CRTPer + GemEquipped._CRTPer ;
    }

    public override double GetEV()
    {
        return _EV + GemEquipped._EV ;
    }

    public int GetTotalQuantity()
    {
        // Returns the raw Quantity field without any gem part.
        return Quantity;
    }


    #endregion
}
