using System;
using UnityEngine;

/// <summary>
/// A fighter's stats in the dungeon (player and enemies) and the combat formulas: the attack and
/// its critical roll, the evasion roll, life, the attack and block cooldowns, block damage and the
/// damage-factor band that Player and Enemy use to scale a hit by STR/DEF.
/// Plain serializable data class, like Stats.
/// </summary>
[Serializable]
public class CharacterStats : Stats
{
    // Seconds between attacks with no attack speed; attack speed 3 gives a quarter, 0.75 s.
    const float BaseAttackCD = 3f;
    // A critical hit deals this many times the attack.
    const float CriticalMultiplier = 1.5f;
    // Seconds a combo (witch time) lasts.
    const float ComboTime = 3f;

    public float _CRRHP;
    public float _WEAPDAM;
    public bool isBoss;

    public bool _CanAttack = true;
    public bool _CanBlock = true;
    public bool _CanCombo;
    public bool _isAttacking;
    public bool _isBlocking;
    public bool _isHitting;
    public bool Countering;
    public bool OnceBlock;

    public float _currAttackCd;
    public float _currBlockCd;

    float _CalculateATT;
    float _DamageReceived;
    float _VelocityCD = 1f;
    float _RangeAttack;
    float _MultiplyCD = 1f;
    float _DamageFactorMin = 0.75f;
    float _DamageFactorMax = 2f;

    #region Level

    /// <summary>
    /// The player at the start of a dungeon: level from the profile, full life, ready to attack and
    /// block.
    /// </summary>
    public void StartLevel()
    {
        _LVL = DataManager.instance.loginModel.level;
        _CRRHP = getVTGameplay();
        ResetCombat();
    }

    /// <summary>
    /// The onboarding player: its preset stats (OnboardingStats) at level 1, full life.
    /// </summary>
    public void StartLevelOnboarding()
    {
        _LVL = 1;
        _CRRHP = getVTGameplay();
        ResetCombat();
    }

    public void StartLevelEnemy(int lvl)
    {
        _LVL = lvl;
        _CRRHP = getVTGameplay();
        ResetCombat();
        resetCDAttack();
    }

    /// <summary>
    /// An enemy's stats from the dungeon model: strength, vitality and defence, critical and
    /// evasion chances (percent), level and boss flag; then full life and its first cooldown.
    /// </summary>
    public void InitStats(EnemyModel model)
    {
        _STRB = (int)model.child_strength;
        _VTB = (int)model.child_vitality;
        _DEFB = (int)model.child_defense;
        _CRTPer = model.critic_percentage;
        _EV = model.evasion_percentage;
        isBoss = model.is_boss;
        StartLevelEnemy(model.level);
    }

    void ResetCombat()
    {
        _CanAttack = true;
        _CanBlock = true;
        _CanCombo = false;
        _isAttacking = false;
        _isBlocking = false;
        _isHitting = false;
        Countering = false;
        OnceBlock = false;
        _currAttackCd = 0;
        _currBlockCd = 0;
    }

    public int getLVL()
    {
        return _LVL;
    }

    #endregion

    #region Attack

    /// <summary>
    /// Rolls this fighter's attack against a target and keeps it for getCalculateATT: strength
    /// plus weapon damage, times the full-counter charge when one is loaded, and times 1.5 on a
    /// critical. The target's defence is applied by the one who receives the hit. Returns true on
    /// a critical; the chance is _CRTPer percent.
    /// </summary>
    public bool setCalculateATT(int targetDEF)
    {
        float att = GetSTRGameplay() + _WEAPDAM;
        if (CSFC.ChargedAttack)
        {
            att *= CSFC._FCM_Charge;
        }
        bool critic = UnityEngine.Random.Range(0f, 100f) < GetCRTPer();
        if (critic)
        {
            att *= CriticalMultiplier;
        }
        _CalculateATT = att;
        return critic;
    }

    public float getCalculateATT()
    {
        return _CalculateATT;
    }

    /// <summary>
    /// True when the target, with evasion ev percent, dodges this fighter's attack.
    /// </summary>
    public bool getEvasion(double ev)
    {
        return UnityEngine.Random.Range(0f, 100f) < ev;
    }

    #endregion

    #region Life

    /// <summary>
    /// Adds value (negative for damage) to the current life, kept between 0 and the maximum, and
    /// remembers the damage taken for getDamageReceived. Returns true while still alive.
    /// </summary>
    public bool CalculateCurrentHP(float value, int type = 0)
    {
        float before = _CRRHP;
        _CRRHP = Mathf.Clamp(_CRRHP + value, 0, getVTGameplay());
        _DamageReceived = before - _CRRHP;
        return _CRRHP > 0;
    }

    public float getDamageReceived()
    {
        return _DamageReceived;
    }

    public float getCurrentHP()
    {
        return _CRRHP;
    }

    public float getCRRHP()
    {
        return _CRRHP;
    }

    /// <summary>
    /// Life above a quarter of the maximum.
    /// </summary>
    public bool GetGoodLife()
    {
        return _CRRHP > getVTGameplay() * 0.25f;
    }

    /// <summary>
    /// Heals a number of life points (potions, life counters).
    /// </summary>
    public void Cure(int value)
    {
        CalculateCurrentHP(value);
    }

    /// <summary>
    /// Heals a share of the maximum life (0.2 is 20%) and returns the points healed.
    /// </summary>
    public float Cure(float percentage)
    {
        float before = _CRRHP;
        CalculateCurrentHP(getVTGameplay() * percentage);
        return _CRRHP - before;
    }

    /// <summary>
    /// Back to life with a share of the maximum (1 is full).
    /// </summary>
    public void Revive(float percentage)
    {
        _CRRHP = getVTGameplay() * percentage;
    }

    #endregion

    #region Cooldowns

    /// <summary>
    /// Seconds between attacks: the base time over 1 + the attack speed, times the velocity set
    /// by SetVelocityCD, plus the random offset set by SetRangeAttack; the offset takes off at most
    /// half of it, so the cooldown stays positive.
    /// </summary>
    public float getTimeCDAttack()
    {
        float cooldown = (float)(BaseAttackCD / (1 + GetAtkSpeed())) * _VelocityCD;
        return Math.Max(cooldown + _RangeAttack, cooldown / 2);
    }

    public void SetVelocityCD(float velocity)
    {
        _VelocityCD = velocity;
        resetCDAttack();
    }

    public void SetRangeAttack(float range)
    {
        _RangeAttack = range;
    }

    /// <summary>
    /// Restarts the attack cooldown for the attack last defined.
    /// </summary>
    public void resetCDAttack()
    {
        _currAttackCd = getTimeCDAttack() * _MultiplyCD;
    }

    /// <summary>
    /// The attack made (0 high, 1 center, 2 low) sets the share of the cooldown the next reset
    /// takes: every height takes the full cooldown.
    /// </summary>
    public void DefineAttak(int type)
    {
        _MultiplyCD = 1f;
    }

    public float getMultiplyCD()
    {
        return _MultiplyCD;
    }

    /// <summary>
    /// A swipe made while the cooldown runs: the cooldown restarts at its longest, 1.2 times the
    /// attack time (the empty bar).
    /// </summary>
    public void setCDPunishment()
    {
        _currAttackCd = getTimeCDAttack() * 1.2f;
    }

    /// <summary>
    /// A good block halves the attack cooldown left.
    /// </summary>
    public void SetBonusCDAttack()
    {
        _currAttackCd *= 0.5f;
    }

    public float getCDCombo()
    {
        return ComboTime;
    }

    /// <summary>
    /// Seconds a block lasts (the block time stat).
    /// </summary>
    public double getTotalTimeCDBlock()
    {
        return GetBLCKTime();
    }

    #endregion

    #region Block

    public bool GetisBlocking()
    {
        return _isBlocking;
    }

    /// <summary>
    /// A block is a full counter when the hit comes within the full-counter time (_FCTime
    /// seconds) of the block's start.
    /// </summary>
    public bool getCountered()
    {
        return _isBlocking && (getTotalTimeCDBlock() - _currBlockCd) <= GetFCTime();
    }

    /// <summary>
    /// Damage that goes through a block: none while the attacker's STR/DEF factor is 1 or less,
    /// else the hit times the excess of the factor over 1 (times 1.5 on a critical).
    /// </summary>
    public float getDamageBlock(int attack, float dmg, int type, float factor, bool critic)
    {
        float result = dmg * (factor - 1f);
        if (critic)
        {
            result *= CriticalMultiplier;
        }
        return result < 0 ? 0 : result;
    }

    /// <summary>
    /// Damage that goes through a full counter in fury: half of what a block lets through.
    /// </summary>
    public float getDamageBlockFC(int attack, float dmg, int type, float factor)
    {
        return getDamageBlock(attack, dmg, type, factor, false) * 0.5f;
    }

    /// <summary>
    /// Thorn damage returned to the attacker on a block: _SPKDMG percent of the blocked hit.
    /// </summary>
    public float GetDamageSpike(float dmg, float factor)
    {
        return dmg * (float)GetSPKDMG() / 100f;
    }

    #endregion

    #region Damage factor

    public float GetDamageFactorMin()
    {
        return _DamageFactorMin;
    }

    public float GetDamageFactorMax()
    {
        return _DamageFactorMax;
    }

    public void SetDamageFactorMinNormal()
    {
        _DamageFactorMin = 0.75f;
    }

    public void SetDamageFactorMaxNormal()
    {
        _DamageFactorMax = 2f;
    }

    /// <summary>
    /// Against a boss the upper band starts sooner, so a stronger boss hits harder.
    /// </summary>
    public void SetDamageFactorMinBoss()
    {
        _DamageFactorMin = 0.75f;
    }

    public void SetDamageFactorMaxBoss()
    {
        _DamageFactorMax = 1.5f;
    }

    #endregion

    #region Loot per hit

    /// <summary>
    /// Mons per hit from the equipped elements' enabled secondaries with ids 31 to 33.
    /// </summary>
    public int getExtraGoldperHit()
    {
        return GetSecondaryQuantity(31, 33);
    }

    /// <summary>
    /// Essence per hit from the equipped elements' enabled secondaries with ids 34 to 36.
    /// </summary>
    public int getExtraEssenceperHit()
    {
        return GetSecondaryQuantity(34, 36);
    }

    int GetSecondaryQuantity(int fromId, int toId)
    {
        int quantity = 0;
        for (int i = 0; i < AppController.instance._Elements.Length; i++)
        {
            for (int j = 0; j < AppController.instance._Elements[i]._MagicSecondary.Count; j++)
            {
                MagicSecondaryModel secondary = AppController.instance._Elements[i]._MagicSecondary[j];
                if (secondary.is_enable && secondary.magic_secondary_stat_id >= fromId && secondary.magic_secondary_stat_id <= toId)
                {
                    quantity += (int)secondary.quantity;
                }
            }
        }
        return quantity;
    }

    #endregion
}
