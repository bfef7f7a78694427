using System;
using UnityEngine;

/// <summary>
/// The effects of a full counter (a block made right at the hit): the damage of the counter
/// attacks, heals, shields, stuns and the timed boosts. Their strength comes from the power
/// stats: _EFC is the effect in percent and _MC the counter-attack multiplier. _FCM_STR and
/// _FCM_DEX are the timed strength and speed boosts that Stats adds to its gameplay values.
/// </summary>
[Serializable]
public class CharacterStatsFullCounter
{
    // Seconds a strength or speed boost lasts.
    const float BoostTime = 10f;

    public double _FCM_STR;
    public double _FCM_DEX;
    public float _FCM_Charge = 1;
    public bool ChargedAttack;

    float _HealPercentage = 1;
    float _STRTime;
    float _DEXTime;

    float Effect(Stats stats)
    {
        return (float)stats.GetEFC() / 100f;
    }

    /// <summary>
    /// Counts the boosts down; each ends after BoostTime seconds.
    /// </summary>
    public void UpdateCooldowns()
    {
        if (_STRTime > 0)
        {
            _STRTime -= Time.fixedDeltaTime;
            if (_STRTime <= 0)
            {
                _FCM_STR = 0;
            }
        }
        if (_DEXTime > 0)
        {
            _DEXTime -= Time.fixedDeltaTime;
            if (_DEXTime <= 0)
            {
                _FCM_DEX = 0;
            }
        }
    }

    /// <summary>
    /// A fight starts with the full heal; each heal of the fight halves the next one.
    /// </summary>
    public void ResetHealPercentatge()
    {
        _HealPercentage = 1;
    }

    public float GetHealing(Stats stats)
    {
        float heal = stats.getVTGameplay() * Effect(stats) * _HealPercentage;
        _HealPercentage *= 0.5f;
        return heal;
    }

    /// <summary>
    /// The counter attack: the attack times 1 + _MC.
    /// </summary>
    public float GetCounterAttackDamage(Stats stats, float attack)
    {
        return attack * (1 + (float)stats.GetMC());
    }

    /// <summary>
    /// The life counter: _EFC percent of the player's maximum life.
    /// </summary>
    public float GetCounterAttackLifeDamage(Stats stats)
    {
        return stats.getVTGameplay() * Effect(stats);
    }

    public float GetLifeStealHealth(float damage, Stats stats, bool critic)
    {
        return damage * Effect(stats);
    }

    /// <summary>
    /// The enemy's own attack returned, raised by _EFC percent.
    /// </summary>
    public float GetUltraBlockDamage(Stats stats, float enemyAttack, float factor)
    {
        return enemyAttack * (1 + Effect(stats));
    }

    public void InitExtraSTR(Stats stats)
    {
        _FCM_STR = Effect(stats);
        _STRTime = BoostTime;
    }

    public void InitExtraVelocity(Stats stats)
    {
        _FCM_DEX = Effect(stats);
        _DEXTime = BoostTime;
    }

    /// <summary>
    /// Loads the next attack with 1 + _EFC percent; it is spent by the next hit or miss.
    /// </summary>
    public void SetChargeMultiplier(Stats stats)
    {
        ChargedAttack = true;
        _FCM_Charge = 1 + Effect(stats);
    }

    public void EndCharge()
    {
        _FCM_Charge = 1;
    }

    public int GetNumberKissesofDragon(Stats stats)
    {
        return 1 + (int)(stats.GetEFC() / 10);
    }

    public int GetNumberShields(Stats stats)
    {
        return 1 + (int)(stats.GetEFC() / 10);
    }

    public float GetMonsSteal(Stats stats)
    {
        return (float)stats.GetEFC();
    }

    /// <summary>
    /// Seconds of stun: 1 plus a tenth of _EFC.
    /// </summary>
    public float GetStunTime(Stats stats)
    {
        return 1 + (float)stats.GetEFC() / 10f;
    }
}
