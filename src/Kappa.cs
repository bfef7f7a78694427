/*
 * Enemy that switches between attacking and hiding behind a cover. Each time the cooldown fires,
 * EnemyAttack rolls against probabilityAttack. A success attacks, from cover if covered. A failure
 * either raises the cover, which makes Stats report blocking, or, when already covered, shows the
 * cover, which drops blocking until EndShowCover. While covered and not showing, received damage
 * is ignored entirely. Animation callbacks and the combo end clear the cover flags and resume the
 * cooldown.
 */
using UnityEngine;

public class Kappa : Enemy
{
    bool Cover;
    bool ShowingCover;
    bool isAttackingCovered;
    /// <summary>
    /// Percent chance to attack per cooldown. It starts at 50, returns to 50 after a normal attack
    /// and is raised to 100 by EndCover, so the next roll always attacks.
    /// </summary>
    int probabilityAttack = 50;
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    protected override void EnemyAttack()
    {
        // The roll is 0 to 99, so at 50 the values 0 to 49 attack.
        int SS = Random.Range(0, 100);

        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        if (SS < probabilityAttack)
        {
            if (!Cover)
            {
                AddAttack();

                probabilityAttack = 50;
                CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = DamageType.Cut;
            }
            else
            {
                AttackCover();
            }

            // Both the normal and the covered attack set the Cut damage type.
            CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = DamageType.Cut;
        }
        else
        {
            if (!Cover)
            {
                // Not covered and the roll failed, so the enemy takes cover and starts blocking.
                InitWeak();
            } 
            else
            {
                // Already covered: shows the cover and drops blocking so hits can land until
                // EndShowCover.
                ShowCover();
            }
        }

        
    }

    public override void EndAttack()
    {
        base.EndAttack();
        isAttackingCovered = false;
        GetComponent<Animator>().SetBool("isAttackingCover", false);
    }

    void InitWeak()
    {
        GetComponent<Animator>().SetBool("isCovering", true);
        Cover = true;
        // With blocking on, CheckAttackRecived sends hits to DamageBlocked.
        Stats._isBlocking = true;
    }

    void ShowCover()
    {
        GetComponent<Animator>().SetBool("ShowCover", true);
        ShowingCover = true;
        Stats._isBlocking = false;

    }

    public void EndShowCover()
    {
        GetComponent<Animator>().SetBool("ShowCover", false);
        ShowingCover = false;
        // Blocking comes back only if the cover is still up.
        Stats._isBlocking = Cover;

        Stats.resetCDAttack();
        StopUpdate = false;
    }

    public void CoveringFalse()
    {
        GetComponent<Animator>().SetBool("isCovering", false);
        Stats.resetCDAttack();
        StopUpdate = false;
    }


    void AttackCover()
    {
        Stats._isAttacking = true;
        isAttackingCovered = true;
        GetComponent<Animator>().SetBool("isAttackingCover", true);
    }

    void EndCover()
    {
        // Forces the next roll to attack.
        probabilityAttack = 100;
        Cover = false;
        Stats._isBlocking = false;
        isAttackingCovered = false;
        EndShowCover();
    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        Debug.Log("Entra al damagerecived");

        // Covered and not showing: the hit is dropped with no HP change, particles or reaction.
        if (Cover)
        {
            if (ShowingCover)
            {
                base.DamageRecived(dmg, type, feedback, critic, fc);
            }
            
        }
        else
        {
            base.DamageRecived(dmg, type, feedback, critic, fc);
        }
    }

    public override void ActiveHit()
    {

        if (!DeathBool)
        {
            if (!GetComponent<Animator>().GetBool("isAttacking") || CanCancelAction)
            {
                //This if checks if it was a counter to increase the damage, right now will not do anything.

                if (CanCancelAction)
                {
                    //The counterattack is activated
                    CanCancelBlocked = true;
                    CanCancelAction = false;
                    Stats._isAttacking = false;
                    Stats.resetCDAttack();
                    StopUpdate = false;

                    if (!_target.GetComponent<Character>().Stats.Countering)
                    {
                    
                            CombatGameController.instance.PC.ExecuteParticleEnemy("CounterEnemy");
                    }
                }

                if (!isinCombo)
                {
                    GetComponent<Animator>().SetBool("isAttacking", false);
                    GetComponent<Animator>().SetBool("isAttackingCover", false);
                    GetComponent<Animator>().SetBool("ShowCover", false);

                    // The plain or covered hit animation is picked by the cover state.
                    if (!Cover)
                    {                    
                        GetComponent<Animator>().SetBool("isHit", true);
                    }
                    else
                    {
                        GetComponent<Animator>().SetBool("isHitCover", true);
                    }

                }



            }
        }
    }

    public void EndHitCover()
    {
        // A covered hit reaction breaks the cover and ends blocking.
        GetComponent<Animator>().SetBool("isHitCover", false);
        Cover = false;
        ShowingCover = false;
        Stats._isBlocking = false;
    }

    public override void MakeFC()
    {
        // A finishing hit during a covered attack stuns for 5 seconds.
        if (isAttackingCovered)
        {
            _AS.ActiveState("Stun", 5.0f);
        }
    }

    public override void InitComboEffect()
    {

        // Every cover animator flag is cleared before the base combo slows the animator.
        GetComponent<Animator>().SetBool("ShowCover", false);
        GetComponent<Animator>().SetBool("isCovering", false);
        GetComponent<Animator>().SetBool("isAttackingCover", false);
        GetComponent<Animator>().SetBool("isHitCover", false);

        base.InitComboEffect();

    }

    public override void EndComboEffect()
    {
        // Drops the cover and forces the next roll to attack before the base method restores
        // speed.
        EndCover();
        base.EndComboEffect();

    }
}
