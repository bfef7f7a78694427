/*
 * Tracks timed and counted status effects on a combatant (stun, confusion, poison, shield charges,
 * dragon-kiss stacks, frozen cure) and exposes getters that other combat code polls. Each
 * ActiveState overload stores its arguments in fields and then dispatches by name with Invoke, so
 * the string must match one of the private state methods exactly. Timed states end through a
 * second Invoke or, for poison, a coroutine that restarts itself. Most states also switch
 * particles or Animator flags through the combat controller, depending on whether the owner is the
 * player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlteredStates : MonoBehaviour
{
    
    #region Variables
    private int MaxTimes;
    private bool player; //True = Player // False = Enemy
    /// <summary>
    /// Count passed in by the int overload; Shield reads it as the number of charges and DragonKiss
    /// as the number of stacks required.
    /// </summary>
    private int NumTemp;
    private bool Poisoned;
    [Header("Stun")]
    public float time;
    /// <summary>
    /// Set by SetStunBosS; while it is true, a stunned enemy does not get the automatic EndHit
    /// call.
    /// </summary>
    public bool SpecialStun;

    private bool Confused;
    public bool Stuned;
    [Header("Shield")]
    private bool isinShield;
    private int NumShields;
    [Header("DragonKiss")]
    private bool isinDragon;
    private int NumDragonAct;
    private int NumDragonNec;
    [Header("FrozenCure")]
    private bool isinFrozenCure;
    #endregion

    #region Calls

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    #endregion


    #region Activate Alterated States
    /// <summary>
    /// Activate altered State
    /// </summary>
    /// <param name="State">Temp ID of state</param>
    /// <param name="_time">Time cooldown</param>
    /// <param name="_player">Bool check if it is player is true</param>
    public void ActiveState(string State, float _time, bool _player = false)
    {
        time = _time;
        player = _player;

        if (State != string.Empty)
        {
            // The stored fields must be set before this dispatch, because the state method reads
            // them instead of taking parameters.
            Invoke(State, 0);
        }
    }

    /// <summary>
    /// Activate altered State
    /// </summary>
    /// <param name="State">Temp ID of state</param>
    /// <param name="num">Counter</param>
    /// <param name="_player">Bool check if it is player is true</param>
    public void ActiveState(string State, int num, bool _player)
    {

        NumTemp = num;
        player = _player;

        if (State != string.Empty)
        {
            Invoke(State, 0);
        }
    }

    /// <summary>
    /// Sets neither time nor player, so the state runs with whatever values the last call to
    /// another overload left behind.
    /// </summary>
    public void ActiveState(string State)
    {
        if (State != string.Empty)
        {
            Invoke(State, 0);
        }
    }

    /// <summary>
    /// Set Boss Special Stun
    /// </summary>
    public void SetStunBosS()
    {
        SpecialStun = true;
    }

    #region Stun
    /// <summary>
    /// Altered State Ability: Stun
    /// </summary>
    private void Stun()
    {
        Stuned = true;
        if (!player)
        {
            CombatGameController.instance.PC.ExecuteParticleEnemyAlteredStates("Stun", true);
            GetComponent<Animator>().SetBool("isStun", true);
            // A regular enemy is released from its hit reaction after 0.15 s but stays stunned
            // until CooldownStun runs.
            if (!SpecialStun)
                Invoke("EndHit", 0.15f);
        }
        else
        {
            CombatGameController.instance.PC.ExecuteParticlePlayerAlteredStates("Stun", true);
            GetComponent<Animator>().SetBool("isStun", true);
        }

        Invoke("CooldownStun", time);
    }

    public bool getStun()
    {
        return Stuned;
    }

    private void CooldownStun()
    {
        Stuned = false;

        if (!player)
        {
            CombatGameController.instance.PC.ExecuteParticleEnemyAlteredStates("Stun", false);
            GetComponent<Animator>().SetBool("isStun", false);
            GetComponent<Character>().ResetBoolAttacks();
        }
        else
        {
            CombatGameController.instance.PC.ResetStun();
            GetComponent<Animator>().SetBool("isStun", false);
        }
    }

    private void EndHit()
    {
        GetComponent<Enemy>().EndHit(); 
    }
    #endregion


    #region Confuse
    private void Confuse()
    {
        Confused = true;
        // Only the first Confuse in a window schedules the 5 s cooldown; further calls before it
        // fires keep Confused true without extending the window.
        if (CanConfused)
        {
            Invoke("CooldownConfused", 5);
            CanConfused = false;
        }

    }
    bool CanConfused = true;

    private void CooldownConfused()
    {
        Confused = false;
        CanConfused = true;
    }

    /// <summary>
    /// Altered State Ability: Confuse
    /// </summary>
    /// <returns></returns>
    public bool getConfused()
    {
        return Confused;
    }
    #endregion


    #region Poison
    private void Poison()
    {
        MaxTimes = 6;
        // While a poison chain is running, reapplying it only resets MaxTimes and does not start a
        // second chain.
        if (!Poisoned)
        {
            StartCoroutine("CooldownPoison", 0);
            Poisoned = true;
        }
    }

    /// <summary>
    /// Each run waits 2 s, deals 2.5% of getVTGameplay and starts a fresh coroutine with counter +
    /// 1. Starting at 0 with MaxTimes 6, it ticks for counters 0 through 6, which is 7 ticks over
    /// 14 s; at a value of 100 that totals 7 × 2.5 = 17.5 damage.
    /// </summary>
    IEnumerator CooldownPoison(int counter)
    {
        yield return new WaitForSeconds(2f);
        GetComponent<Character>().DamageState(GetComponent<Character>().Stats.getVTGameplay() * 0.025f);

        if (counter >= MaxTimes)
        {
            Poisoned = false;
            yield break;
        }
        else
        {
            counter++;
            StartCoroutine("CooldownPoison", counter);
        }
    }
    #endregion

    #region Shield
    private void Shield()
    {
        NumShields = NumTemp;
        isinShield = true;
        if (player)
        {
            CombatGameController.instance.PC.ExecuteParticlePlayerAlteredStates("Shield", true);
            CombatGameController.instance.PC.CheckShieldPS(NumShields);
        }
    }

    /// <summary>
    /// Altered State Ability : Shield
    /// </summary>
    /// <returns></returns>
    public bool GetisInShield()
    {
        // The onboarding check reports a shield without spending a charge.
        if (OnboardingController.instance.CheckInputByOnboarding("Shield"))
        {
            return true;
        }

        if (!isinShield)
        {
            return false;
        }
        else
        {
            bool temp = isinShield;

            #region
            // Every query that finds a shield spends one charge. With 3 charges, the first two
            // calls leave 2 and then 1. The third reaches 0, ends the shield and still returns
            // true, and the fourth returns false.
            NumShields -= 1;
            if (NumShields <= 0)
            {
                EndShield();
            }
            else
            {
                if (player)
                {
                    CombatGameController.instance.PC.CheckShieldPS(NumShields);
                }
            }
            #endregion

            return temp;
        }
    }

    public void EndShield()
    {
        isinShield = false;
        NumShields = 0;
        if (player)
        {
            CombatGameController.instance.PC.ResetParticlesASPlayer();
        }
    }
    #endregion

    #region DragonKiss
    /// <summary>
    /// Altered State Ability : DragonKiss
    /// </summary>
    private void DragonKiss()
    {
        if (isinDragon)
        {
            NumDragonAct++;
            CheckPSDragon();
        }
        else
        {
            isinDragon = true;
            // The required count is captured only on the first activation; later activations just
            // add a stack.
            NumDragonNec = NumTemp;
            NumDragonAct++;
            CheckPSDragon();
        }
    }

    private void CheckPSDragon()
    {

    }

    /// <summary>
    /// Check if enemy have to recive if is death kiss
    /// </summary>
    /// <returns></returns>
    public bool GetDeathKissDragon()
    {
        // Becomes true once the stacks reach the required count; for example, with 3 required, the
        // third DragonKiss makes this true.
        if (NumDragonAct >= NumDragonNec)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    #region FrozenCure
    private void FrozenCure()
    {
        isinFrozenCure = true;
        // Lasts for the time value stored by the float overload.
        Invoke("CooldownFrozenCure", time);
        CombatGameController.instance.PC.ExecuteParticlePlayerAlteredStates("FrozenCure", true);
    }

    private void CooldownFrozenCure()
    {
        isinFrozenCure = false;
        CombatGameController.instance.PC.ResetParticlesEnemy();
    }

    public bool getFrozenCure()
    {
        return isinFrozenCure;
    }
    #endregion
    #endregion
}
