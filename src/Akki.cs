/*
 * An enemy that raises a block when its target starts an attack, then takes reduced damage while
 * blocking. Update starts a block only if this enemy is not stunned, not attacking itself, and
 * still allowed to block. Two timers keep blocks apart. OnceBlock stops a new block for 1 s.
 * CanBlocking stops blocks for 2.5 s after each of its own attacks. Starting a block sets
 * StopUpdate. EndBlocking is public and is what clears the block state and StopUpdate again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Akki : Enemy
{
    bool OnceBlock = false;
    bool CanBlocking = true;
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();

        if (_target != null)
        {
            if (!_AS.getStun())
            {
                // The target's and this enemy's "isAttacking" animator bools are read every frame,
                // so the block starts on the first frame the target's attack is seen.
                if (_target.GetComponent<Animator>().GetBool("isAttacking") && !GetComponent<Animator>().GetBool("isAttacking") && CanBlocking)
                {
                    if (!OnceBlock)
                    {
                        OnceBlock = true;
                        InitBlocking();
                        Invoke("CooldownOnceBlock", 1f);
                        StopUpdate = true;
                    }
                }
            }
        }
    }

    protected override void EnemyAttack()
    {
        base.EnemyAttack();
        // A 2.5 s lockout, so Akki does not switch to blocking right after committing to its own
        // attack.
        CanBlocking = false;
        Invoke("CooldownCanBlock", 2.5f);
    }
    void CooldownCanBlock()
    {
        CanBlocking = true;
    }

    void InitBlocking()
    {
        Stats._isBlocking = true;
        GetComponent<Animator>().SetBool("isBlocking",true);
    }

    void CooldownOnceBlock()
    {
        OnceBlock = false;
    }

    public void EndBlocking()
    {
        Stats._isBlocking = false;
        GetComponent<Animator>().SetBool("isBlocking",false);
        StopUpdate = false;
    }

    protected override void DamageBlocked(float dmg, bool critic, int type, bool fc)
    {
        CombatGameController.instance.PC.ExecuteParticleEnemy("BlockEnemy");

        AppController.instance.ActivateShake(0.25f, 0.035f, 0.5f);

        // The bonus is the target's strength divided by this enemy's defence; for example, STR 20
        // and DEF 10 give 2.
        float _bonus = ((float)_target.GetComponent<Character>().Stats.GetSTRGameplay() / (float)(Stats.getDEFGameplay()));

        float _resultDamage = Stats.getDamageBlock((int)_target.GetComponent<Character>().Stats.getCalculateATT(), dmg, type, _bonus, critic);

        // Under 1 point of blocked damage leaves HP untouched, so only the block particle and the
        // shake show.
        if(_resultDamage >= 1)
        {
            CombatGameController.instance.PC.ExecuteParticleEnemy("BreakBlockEnemy");

            if (critic)
            {
                CombatGameController.instance.PC.ExecuteParticleEnemy("CriticalEnemy");             
            }

            Stats.CalculateCurrentHP(-_resultDamage);

            PaintDamage(-_resultDamage, false);
            CheckDeath();
        } 
    } 
}
