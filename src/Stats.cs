/*
 * Holds a character's stat values as public serialized fields and derives from them the numbers
 * used in combat and display. The boost methods multiply a stat group in place, so their effects
 * build on whatever values are already there. The getters then scale by the protected M_
 * percentages and, for strength and attack speed, by CSFC's fractions. The gameplay getters for
 * STR, VT and DEF read the base and Plus fields, while the Aesthetics getters and GetHeroPower
 * read _STR, _VT and _DEF. Gameplay vitality also pulls extra life from the global AppController
 * elements, and ResetStats and the two Onboarding methods overwrite the fields wholesale.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Stats
{
	/// <summary>
	/// Base values; together with the Plus fields below they make up gameplay STR, VT and DEF.
	/// </summary>
	public int _STRB;
	public int _VTB;
	public int _DEFB;
	public int _STRPlus;
	public int _DEFPlus;
	public int _VTPlus;
	/// <summary>
	/// Display-side values read by the Aesthetics getters and GetHeroPower; the boost methods also
	/// scale _STR and _DEF.
	/// </summary>
	public int _STR;
	public int _VT;
	public int _DEF;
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
	/// The M_ values are percentages: 50 makes a scaled getter return 1.5 times its field, and
	/// dividing by 100 stays fractional because these fields are float.
	/// </summary>
	protected float M_DEF;
	protected float M_STR;
	protected float M_LCK;
	protected float M_PW;
	protected float M_DX;
	protected float _GROWSTR;
	protected float _GROWVT;
	protected float _GROWDEF;
	protected float _UP;
	public float _CENTER;
	public float _DOWN;
	public int _LVL;
	public int _EXPTOTAL;
	public int _EXPNEXTLEVEL;
	public int _CURREXPLEVEL;
	/// <summary>
	/// Per-instance counter whose _FCM_STR and _FCM_DEX fractions enter GetSTRGameplay and
	/// GetAtkSpeed as (1 + value).
	/// </summary>
	public CharacterStatsFullCounter CSFC = new CharacterStatsFullCounter();

    private void Start()
    {
    }

    private void Update()
    {
    }

    public int GetLVL()
    {
        return _LVL;
    }

    /// <summary>
    /// Multiplies every field of the chosen group by 1.05 in place. The cast truncates int fields
    /// toward zero, so calls compound and small values may not move: _STR 150 becomes 157, but 10
    /// stays 10.
    /// </summary>
    public void ApplyBoost(BoostStat stat)
    {
        switch (stat)
        {
            case BoostStat.Strength:
                _STR = (int)(_STR * 1.05f);
                _STRB = (int)(_STRB * 1.05f);
                break;
            case BoostStat.Defense:
                _DEF = (int)(_DEF * 1.05f);
                _DEFB = (int)(_DEFB * 1.05f);
                break;
            case BoostStat.Precision:
                _PR = (int)(_PR * 1.05f);
                _FCTime = _FCTime * 1.05;
                break;
            case BoostStat.Dexterity:
                _DX = (int)(_DX * 1.05f);
                _AtkSpeed = _AtkSpeed * 1.05;
                break;
            case BoostStat.Luck:
                _LCK = (int)(_LCK * 1.05f);
                _CRTPer = _CRTPer * 1.05;
                _EV = _EV * 1.05;
                break;
            case BoostStat.Power:
                _PW = (int)(_PW * 1.05f);
                _MC = _MC * 1.05;
                _EFC = _EFC * 1.05;
                break;
            case BoostStat.Block:
                _BLCK = (int)(_BLCK * 1.05f);
                _BLCKTime = _BLCKTime * 1.05f;
                _SPKDMG = _SPKDMG * 1.05f;
                break;
            default:
                Debug.Log("stat arg is incorrect");
                break;
        }
    }

    /// <summary>
    /// Boosts the same groups as the fixed version, with the factor built from a whole percentage:
    /// 20 gives 1.2, 0 leaves everything unchanged, and a negative value is rejected before any
    /// field changes.
    /// </summary>
    public void ApplyBoost(BoostStat stat, int percentageToBoost)
    {
        if (percentageToBoost < 0)
        {
            Debug.Log("percentageToBoost value is incorrect, use the function to reset boost");
            return;
        }
        // Float division keeps the fraction; integer division would turn any value under 100 into
        // a factor of 1.
        float boostMultiplier = 1f + (percentageToBoost / 100f);
        switch (stat)
        {
            case BoostStat.Strength:
                _STR = (int)(_STR * boostMultiplier);
                _STRB = (int)(_STRB * boostMultiplier);
                break;
            case BoostStat.Defense:
                _DEF = (int)(_DEF * boostMultiplier);
                _DEFB = (int)(_DEFB * boostMultiplier);
                break;
            case BoostStat.Precision:
                _PR = (int)(_PR * boostMultiplier);
                _FCTime = _FCTime * boostMultiplier;
                break;
            case BoostStat.Dexterity:
                _DX = (int)(_DX * boostMultiplier);
                _AtkSpeed = _AtkSpeed * boostMultiplier;
                break;
            case BoostStat.Luck:
                _LCK = (int)(_LCK * boostMultiplier);
                _CRTPer = _CRTPer * boostMultiplier;
                _EV = _EV * boostMultiplier;
                break;
            case BoostStat.Power:
                _PW = (int)(_PW * boostMultiplier);
                _MC = _MC * boostMultiplier;
                _EFC = _EFC * boostMultiplier;
                break;
            case BoostStat.Block:
                _BLCK = (int)(_BLCK * boostMultiplier);
                _BLCKTime = _BLCKTime * boostMultiplier;
                _SPKDMG = _SPKDMG * boostMultiplier;
                break;
            default:
                Debug.Log("stat arg is incorrect");
                break;
        }
    }

    /// <summary>
    /// Shrinks the chosen group by 5% in place, which does not exactly undo the 1.05 boost: a _STR
    /// of 150 boosted to 157 comes back to 149.
    /// </summary>
    public void ResetBoost(BoostStat stat)
    {
        switch (stat)
        {
            case BoostStat.Strength:
                _STR = (int)(_STR * 0.95f);
                _STRB = (int)(_STRB * 0.95f);
                break;
            case BoostStat.Defense:
                _DEF = (int)(_DEF * 0.95f);
                _DEFB = (int)(_DEFB * 0.95f);
                break;
            case BoostStat.Precision:
                _PR = (int)(_PR * 0.95f);
                _FCTime = _FCTime * 0.95f;
                break;
            case BoostStat.Dexterity:
                _DX = (int)(_DX * 0.95f);
                _AtkSpeed = _AtkSpeed * 0.95f;
                break;
            case BoostStat.Luck:
                _LCK = (int)(_LCK * 0.95f);
                _CRTPer = _CRTPer * 0.95f;
                _EV = _EV * 0.95f;
                break;
            case BoostStat.Power:
                _PW = (int)(_PW * 0.95f);
                _MC = _MC * 0.95f;
                _EFC = _EFC * 0.95f;
                break;
            case BoostStat.Block:
                _BLCK = (int)(_BLCK * 0.95f);
                _BLCKTime = _BLCKTime * 0.95f;
                _SPKDMG = _SPKDMG * 0.95f;
                break;
            default:
                Debug.Log("stat arg is incorrect");
                break;
        }
    }

    /// <summary>
    /// Takes a percentage at or below zero: -20 gives a factor of 0.8, 0 changes nothing, and -100
    /// drives every field in the group to zero. A positive value is turned away before any change.
    /// </summary>
    public void ResetBoost(BoostStat stat, int percentageToDecrease)
    {
        if (percentageToDecrease > 0)
        {
            Debug.Log("percentageToDecrease value is incorrect, use the function to apply boost");
            return;
        }
        float boostMultiplier = 1f + (percentageToDecrease / 100f);
        switch (stat)
        {
            case BoostStat.Strength:
                _STR = (int)(_STR * boostMultiplier);
                _STRB = (int)(_STRB * boostMultiplier);
                break;
            case BoostStat.Defense:
                _DEF = (int)(_DEF * boostMultiplier);
                _DEFB = (int)(_DEFB * boostMultiplier);
                break;
            case BoostStat.Precision:
                _PR = (int)(_PR * boostMultiplier);
                _FCTime = _FCTime * boostMultiplier;
                break;
            case BoostStat.Dexterity:
                _DX = (int)(_DX * boostMultiplier);
                _AtkSpeed = _AtkSpeed * boostMultiplier;
                break;
            case BoostStat.Luck:
                _LCK = (int)(_LCK * boostMultiplier);
                _CRTPer = _CRTPer * boostMultiplier;
                _EV = _EV * boostMultiplier;
                break;
            case BoostStat.Power:
                _PW = (int)(_PW * boostMultiplier);
                _MC = _MC * boostMultiplier;
                _EFC = _EFC * boostMultiplier;
                break;
            case BoostStat.Block:
                _BLCK = (int)(_BLCK * boostMultiplier);
                _BLCKTime = _BLCKTime * boostMultiplier;
                _SPKDMG = _SPKDMG * boostMultiplier;
                break;
            default:
                Debug.Log("stat arg is incorrect");
                break;
        }
    }

    public virtual int GetSTRGameplay()
    {
		// _STRPlus is scaled by M_STR percent; e.g. _STRB 100, _STRPlus 20, M_STR 50,
		// _FCM_STR 0.1 gives (100 + 30) * 1.1 = 143.
		return (int)((_STRB + (_STRPlus * (1f + M_STR / 100f))) * (1d + CSFC._FCM_STR));
    }

    /// <summary>
    /// Display strength is _STR raised by M_STR percent, so _STR 200 with M_STR 25 gives 250.
    /// </summary>
    public virtual int GetSTRAesthetics()
    {
        return (int)(_STR * (1f + (M_STR / 100)));
    }

    /// <summary>
    /// Returns only the part that GetSTRAesthetics adds, which is 50 in that example.
    /// </summary>
    public virtual int GetSetEFSTR()
    {
        return (int)(_STR * (M_STR / 100));
    }

    public virtual int getVTAesthetics()
    {
        return _VT;
    }

    /// <summary>
    /// Adds base, Plus and the extra life from GetExtraLifePoints, so each call walks every
    /// element; no M_ percentage applies to vitality.
    /// </summary>
    public virtual int getVTGameplay()
    {
        return _VTB + this._VTPlus + GetExtraLifePoints();
    }

    public virtual int getDEFGameplay()
    {
        // _DEFPlus is scaled by M_DEF percent; e.g. _DEFB 100, _DEFPlus 10, M_DEF 50 gives
        // 100 + 15 = 115.
        return (int)(_DEFB + (_DEFPlus * (1f + (M_DEF / 100))));
    }

    /// <summary>
    /// Display DEF and GetSetEFDEF split the same way as the strength pair, under M_DEF.
    /// </summary>
    public virtual int getDEFAesthetics()
    {
        return (int)(_DEF * (1f + (M_DEF / 100)));
    }

    public virtual int GetSetEFDEF()
    {
        return (int)(_DEF * (M_DEF / 100));
    }

    /// <summary>
    /// Sums quantity over every enabled secondary magic entry of every element in
    /// AppController.instance whose magic_secondary_stat_id is 19 to 21 inclusive. Each quantity is
    /// truncated to int before adding, so 2.7 and 2.7 give 4, and with no matching entries the
    /// result is 0.
    /// </summary>
    public virtual int GetExtraLifePoints()
    {
		int lifeIncrease = 0;
        for (int i = 0; i < AppController.instance._Elements.Length; i++)
        {
            for (int j = 0; j < AppController.instance._Elements[i]._MagicSecondary.Count; j++)
            {
                if (AppController.instance._Elements[i]._MagicSecondary[j].is_enable && 
                    AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id >= 19 &&
                    AppController.instance._Elements[i]._MagicSecondary[j].magic_secondary_stat_id <= 21)
                {
					lifeIncrease += (int)AppController.instance._Elements[i]._MagicSecondary[j].quantity;
                }
            }
        }
		return lifeIncrease;
	}

    public virtual int GetSTRB()
    {
        return _STRB;
    }

    public int GetVTB()
    {
        return _VTB;
    }

    public int GetDEFB()
    {
        return _DEFB;
    }

    public int GetDEF()
    {
        return _DEF;
    }

    public int GetSTRPlus()
    {
        return _STRPlus;
    }

    public int GetVTPlus()
    {
        return _VTPlus;
    }

    public int GetDEFPlus()
    {
        return _DEFPlus;
    }

    /// <summary>
    /// PR and _FCTime, like the block group further down, come back raw with no M_ percentage.
    /// </summary>
    public virtual int GetPR()
    {
        return _PR;
    }

    public virtual double GetFCTime()
    {
        return _FCTime;
    }

    /// <summary>
    /// The DX, LCK and PW getters share one pattern: the raw field scaled by its M_ percentage,
    /// with a matching GetSetEF method returning just the added part.
    /// </summary>
    public virtual int GetDX()
    {
        return (int)(_DX * (1f + (M_DX / 100)));
    }

    public virtual int GetSetEFDX()
    {
        return (int)(_DX * (M_DX / 100));
    }

    /// <summary>
    /// Chains two factors: _AtkSpeed 2 with M_DX 50 and _FCM_DEX 0.1 gives 2 * 1.5 * 1.1 = 3.3.
    /// </summary>
    public virtual double GetAtkSpeed()
    {
		return _AtkSpeed * (1f + (M_DX / 100)) * (1d + CSFC._FCM_DEX);
    }

    public virtual int GetLCK()
    {
        return (int)(_LCK * (1f + (M_LCK / 100)));
    }

    public virtual int GetSetEFLCK()
    {
        return (int)(_LCK * (M_LCK / 100));
    }

    /// <summary>
    /// Crit and evasion follow M_LCK too, so raising it moves all three luck values together.
    /// </summary>
    public virtual double GetCRTPer()
    {
        return _CRTPer * (1f + (M_LCK / 100));
    }

    public virtual double GetEV()
    {
        return _EV * (1f + (M_LCK / 100));
    }

    public virtual int GetPW()
    {
        return (int)(_PW * (1f + (M_PW / 100)));
    }

    public virtual int GetSetEFPW()
    {
        return (int)(_PW * (M_PW / 100));
    }

    /// <summary>
    /// _MC and _EFC share M_PW with GetPW.
    /// </summary>
    public virtual double GetMC()
    {
        return _MC * (1f + (M_PW / 100));
    }

    public virtual double GetEFC()
    {
        return _EFC * (1f + (M_PW / 100));
    }

    public virtual int GetBLCK()
    {
        return _BLCK;
    }

    public virtual double GetBLCKTime()
    {
        return _BLCKTime;
    }

    public virtual double GetSPKDMG()
    {
        return _SPKDMG;
    }

    public void SetUP(float up)
    {
        _UP = up;
    }

    public void SetCenter(float center)
    {
        _CENTER = center;
    }

    /// <summary>
    /// Sums eight display values: _VT, BLCK and PR raw, STR and DEF from their Aesthetics getters,
    /// and PW, LCK and DX with their M_ percentages. Base and Plus fields take no part.
    /// </summary>
    public int GetHeroPower()
    {
        return getVTAesthetics() + GetSTRAesthetics() + getDEFAesthetics() + GetBLCK() + GetPW() + GetLCK() + GetDX() + GetPR();
    }

    /// <summary>
    /// Zeroes only the 22 public stat fields; the M_ percentages, growth values, level and
    /// experience fields, _UP, _CENTER, _DOWN and CSFC keep their values.
    /// </summary>
    public void ResetStats()
    {
        _STRB = 0;
        _VTB = 0;
        _DEFB = 0;
        _STRPlus = 0;
        _DEFPlus = 0;
        _VTPlus = 0;
        _STR = 0;
        _VT = 0;
        _DEF = 0;
        _PR = 0;
        _FCTime = 0;
        _DX = 0;
        _AtkSpeed = 0;
        _LCK = 0;
        _CRTPer = 0;
        _EV = 0;
        _PW = 0;
        _MC = 0;
        _EFC = 0;
        _BLCK = 0;
        _BLCKTime = 0;
        _SPKDMG = 0;
    }

    /// <summary>
    /// Overwrites the base, Plus and rate fields with fixed figures times multiplier, except _VTB,
    /// which is always 98780. _STR, _VT, _DEF, _PR, _DX, _LCK, _PW and _BLCK are left as they were.
    /// </summary>
    public void OnboardingStats(float multiplier)
    {
        _STRB = (int)(25557f * multiplier);
        _VTB = 98780;
        _DEFB = (int)(32500f * multiplier);
        _STRPlus = (int)(7501f * multiplier);
        _DEFPlus = (int)(16001f * multiplier);
        _VTPlus = (int)(100001f * multiplier);
        _FCTime = 0.95 * multiplier;
        _AtkSpeed = 3d * multiplier;
        // Attack speed is tiered: above 0.9 it is 3 times the multiplier, above 0.7 up to 0.9 it
        // is 2.15 times (0.8 gives 1.72), and at or below 0.7 it is 3.5 times (0.5 gives 1.75).
        if (multiplier <= 0.9f && multiplier > 0.7f) _AtkSpeed = 2.15 * multiplier;
        if (multiplier <= 0.7f) _AtkSpeed = 3.5 * multiplier;
        _CRTPer = 0.8 * multiplier;
        _EV = 0.1 * multiplier;
        _MC = 4f * multiplier;
        _EFC = 10f * multiplier;
        _BLCKTime = 1.25 * multiplier;
        _SPKDMG = 1.25 * multiplier;
    }

    /// <summary>
    /// Enemy rates match the player's, except that _AtkSpeed is 1.5 times and _BLCKTime 2 times the
    /// multiplier, and _VTPlus is zeroed.
    /// </summary>
    public void OnboardingStatsEnemy(float multiplier)
    {
        _STRB = (int)(25557f * multiplier);
        _VTB = (int)(700800f * multiplier);
        // Vitality is fixed per band: above 0.7 and below 0.9 gives 350000, above 0.3 up to 0.7
        // gives 200000, and 0.3 or less gives 900000000. Only 0.9 and above keep 700800 times the
        // multiplier, so 1 gives 700800.
        if (multiplier > 0.7f && multiplier < 0.9f)
            _VTB = 350000;
        else if (multiplier > 0.3f && multiplier <= 0.7f)
            _VTB = 200000;
        else if (multiplier <= 0.3f)
			_VTB = 900000000;
        _DEFB = (int)(32500f * multiplier);
        _STRPlus = (int)(7501f * multiplier);
        _DEFPlus = (int)(16001f * multiplier);
        _VTPlus = 0;
        _FCTime = 0.95 * multiplier;
        _AtkSpeed = 1.5 * multiplier;
        _CRTPer = 0.8 * multiplier;
        _EV = 0.1 * multiplier;
        _MC = 4f * multiplier;
        _EFC = 10f * multiplier;
        _BLCKTime = 2f * multiplier;
        _SPKDMG = 1.25 * multiplier;
    }
}
