/*
 * Enemy whose hit reaction randomly picks a front or back hit animation, and whose cooldown
 * resumes after every received hit.
 */
using UnityEngine;

public class Katawaguruma : Enemy
{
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

    public override void ActiveHit()
    {

        if (!CanCancelBlocked && !DeathBool)
        {
            if (!GetComponent<Animator>().GetBool("isAttacking") || CanCancelAction)
            {
                // Unlike the base class, any reaction outside an attack or inside the cancel
                // window counts as a counter: the attack is cancelled, the cooldown is reset and
                // the counter particle is shown.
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

            // Sits outside the counter check, so the front or back reaction also plays during an
            // attack without a cancel window.
            if (!isinCombo)
            {
                CheckHitFace();
            }

            
        }
    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        base.DamageRecived(dmg, type, feedback, critic, fc);
        // Cleared after every damage call, so any hit lets the cooldown continue.
        StopUpdate = false;
    }

    public override void EndHit()
    {
        GetComponent<Animator>().SetBool("isHitFront", false);
        GetComponent<Animator>().SetBool("isHitBack", false);
    }

    private void CheckHitFace()
    {
        GetComponent<Animator>().SetBool("isAttacking", false);
        // Random.Range(0, 2) gives 0 or 1: 0 plays the back hit and 1 the front hit.
        int SS = Random.Range(0, 2);

        if (SS == 0)
        {
            GetComponent<Animator>().SetBool("isHitBack", true);
        }
        else
        {
            GetComponent<Animator>().SetBool("isHitFront", true);
        }
        StopUpdate = false;
    }

    public void EndHitKatawa()
    {
        GetComponent<Animator>().SetBool("isHitFront", false);
        GetComponent<Animator>().SetBool("isHitBack", false);
    }
}
