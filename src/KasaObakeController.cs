/*
 * Enemy that, when its cooldown fires, attacks with a 60 percent chance or otherwise hides,
 * pausing the cooldown until the EndAttackDodge callback resets it. With Madera set, the animator
 * is frozen at speed 0 and Update skips the base loop, so the attack cooldown never runs.
 * ActiveHit, Death, the combo start and ResetBoolAttacks each clear isHidden.
 */
using UnityEngine;

public class KasaObakeController : Enemy
{
    public bool Madera;
    public ParticleSystem PSAtt;
    /// <summary>
    /// Rolls 0 to 59 attack and 60 to 99 hide, a 40 percent hide chance.
    /// </summary>
    int probabilityAttack = 60;


    // Start is called before the first frame update
    void Start()
    {
        if (Madera)
        {
            // Speed 0 holds the animator still; nothing in this class sets it back.
            GetComponent<Animator>().speed = 0.0f;
        }

        base.Start();

     
    }

    public void ExecutePS()
    {
        PSAtt.Play();
    }

    // Update is called once per frame
    void Update()
    {
        if (!Madera)
        {
            base.Update();
        }
        

    }

    protected override void EnemyAttack()
    {
        int SS = Random.Range(0, 100);

        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);

        if (SS < probabilityAttack)
        {
            AddAttack();
        }
        else
        {
            HideDefense();
        }
    }

    void HideDefense()
    {
        // Stays raised until EndAttackDodge resets the cooldown and clears it.
        StopUpdate = true;
        GetComponent<Animator>().SetBool("isHidden", true);
    }

    public void EndHidden()
    {
        
    }

  

    public void EndAttackDodge()
    {
        GetComponent<Animator>().SetBool("isHidden", false);
        Stats.resetCDAttack();
        StopUpdate = false;
    }

    public override void ActiveHit()
    {
        if (!CanCancelBlocked && !DeathBool)
        {
            if (!GetComponent<Animator>().GetBool("isAttacking") || CanCancelAction)
            {
                // While hidden, hits cause no reaction unless the cancel window is open.
                if (!GetComponent<Animator>().GetBool("isHidden") || CanCancelAction)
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
                        GetComponent<Animator>().SetBool("isHidden", false);

                        GetComponent<Animator>().SetBool("isHit", true);
                    }


                }
            }

        }
    }

    override protected void Death()
    {
        // isHidden is cleared before the base death sequence runs.
        GetComponent<Animator>().SetBool("isHidden", false);
        base.Death();
    }

    public override void InitComboEffect()
    {
        EndHidden();
        GetComponent<Animator>().SetBool("isHidden", false);
        base.InitComboEffect();
    }

    public override void ResetBoolAttacks()
    {
        CanCancelBlocked = false;
        Stats.resetCDAttack();
        GetComponent<Animator>().SetBool("isAttacking", false);
        GetComponent<Animator>().SetBool("isHidden", false);
    }
}
