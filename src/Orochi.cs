/*
 * Boss enemy with three phases picked from current HP, where the phase decides which attack
 * animation bool is set, how many of the heads show a charging particle, which counter count stuns
 * it and the damage multiplier. Counters are counted only while CanMakeCancel is true, which
 * InitCanCancel opens and ApplyDmg, EndHit, EndAttack and ResetBoolAttacks close. DamageRecived
 * asks CheckCounter whether this hit is the stunning counter, forwards that as feedback to the
 * base handler and then applies a 5 second Stun. Each head uses child 0 for the charging particle
 * and child 1 for the counter particle.
 */
using UnityEngine;

public class Orochi : Enemy
{
    private bool CanMakeCancel;
    public GameObject[] Heads;
    public int Fase = 1;
    private int NumberCounters;

    float multiply;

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
        // All head particles are cleared before the current phase's charging particles are
        // switched on, so heads lit in an earlier phase don't stay on.
        ResetPS();
        SetActiveChargingPS(true);
        if (Fase == 1)
        {
            AddAttack();
        }
        else if (Fase == 2)
        {
            AttackFase2();
        }
        else if (Fase == 3)
        {
            AttackFase3();
        }
    }

    private void AttackFase2()
    {
        this.Stats._isAttacking = true;
        GetComponent<Animator>().SetBool("isAttacking2", true);
    }

    private void AttackFase3()
    {
        this.Stats._isAttacking = true;
        GetComponent<Animator>().SetBool("isAttacking3", true);
    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        // The incoming feedback value is replaced by CheckCounter's result, so the base handler
        // and the stun below only see true on the counter that reaches the phase's count.
        feedback = CheckCounter();
        if (feedback)
        {
            CanCancelAction = true;
        }
        base.DamageRecived(dmg, type, feedback, critic, fc);
        if (feedback)
        {
            _AS.ActiveState("Stun", 5.0f);
        }
        // Phase is re-evaluated after the base handler has applied this hit, so the HP it removed
        // already counts.
        CheckFase();
    }

    private void CheckFase()
    {
        // With getVTGameplay() of 300, HP from 198 down to 99 gives phase 2 and HP below 99 gives
        // phase 3; above 198 Fase is left as it is.
        if(this.Stats._CRRHP<=this.Stats.getVTGameplay()*0.66f && this.Stats._CRRHP >= this.Stats.getVTGameplay() * 0.33f)
        {
            Fase = 2;
        }
        else if(this.Stats._CRRHP < this.Stats.getVTGameplay() * 0.33f)
        {
            Fase = 3;
        }
    }

    /// <summary>
    /// Each counter in the open window adds one and lights the counter particle, and only the
    /// counter whose count equals the phase number returns true: in phase 2 the first counter gives
    /// count 1 and false, the second gives 2 and true, a third gives 3 and false.
    /// </summary>
    bool CheckCounter()
    {
        if (CanMakeCancel)
        {
            switch (Fase)
            {
                case 1:
                    NumberCounters++;
                    CheckPS();
                    if (NumberCounters == 1)
                    { return true; }
                    else { return false; }
                case 2:
                    NumberCounters++;
                    CheckPS();
                    if (NumberCounters == 2)
                    { return true; }
                    else { return false; }
                case 3:
                    NumberCounters++;
                    CheckPS();
                    if (NumberCounters == 3)
                    { return true; }
                    else { return false; }
            }
        }

        return false;
    }

    public override void ApplyDmg()
    {
        // The counter window is closed and its count cleared before the hit lands, so counters
        // from this attack can't carry into the next.
        NumberCounters = 0;
        CanMakeCancel = false;
        if (Fase == 1)
        {
            multiply = 0.8f;
        }
        if (Fase == 2)
        {
            multiply = 1.0f;
        }
        if (Fase == 3)
        {
            multiply = 1.2f;
        }
        SetCancel();
        CanCancelBlocked = false;
        bool isCritic = false;
        // Damage is only resolved when no damage combo is running and animator layer 0 is not in a
        // transition; otherwise only the particles are reset below.
        if (!CombatGameController.instance.isinDmgCombo && !GetComponent<Animator>().IsInTransition(0))
        {
            // getEvasion returning true means the player dodged, so the else branch reports a
            // zero-damage hit and plays the Dodge particle.
            if (!this.Stats.getEvasion(_target.GetComponent<Character>().Stats.GetEV()))
            {
                _target.GetComponent<Player>().PlayRecievingDamageSFX();
                // if the attack is critic the value of isCritic changes
                if (this.Stats.setCalculateATT(_target.GetComponent<Character>().Stats.getDEFGameplay()))
                {
                    isCritic = true;
                }
                // Damage is scaled by multiply, so phase 1 gives ATT*0.8 = 0.8x, phase 2 gives
                // 1x, and phase 3 gives ATT*1.2 = 1.2x.
                float attackRecived = this.Stats.getCalculateATT()*multiply;
                if (_target.GetComponent<Character>().CheckAttackRecived(attackRecived, 0, true, isCritic, true))
                {
                    if (isCritic)
                    {
                        CombatGameController.instance.PC.ExecuteParticle("CriticalPlayer");
                    }
                }
                ApplyAS();
            }
            else
            {
                _target.GetComponent<Character>().CheckAttackRecived(0, 0, true, isCritic, true);
                CombatGameController.instance.PC.ExecuteParticle("Dodge");
            }
        }
        SetActiveChargingPS(false);
        ResetPS();
        CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = damageTypeMelee;
    }

    /// <summary>
    /// Opens the counter window with the count restarted at 0, so CheckCounter starts counting from
    /// the first counter in this window.
    /// </summary>
    public void InitCanCancel()
    {
        CanMakeCancel = true;
        NumberCounters = 0;
    }

    public override void EndHit()
    {
        base.EndHit();
        CanMakeCancel = false;
        ResetPS();

    }

    public override void EndAttack()
    {
        CanMakeCancel = false;
        base.EndAttack();
        GetComponent<Animator>().SetBool("isAttacking2", false);
        GetComponent<Animator>().SetBool("isAttacking3", false);
    }

    public override void ResetBoolAttacks()
    {
        CanMakeCancel = false;
        CanCancelBlocked = false;
        this.Stats.resetCDAttack();
        GetComponent<Animator>().SetBool("isAttacking", false);
        GetComponent<Animator>().SetBool("isAttacking2", false);
        GetComponent<Animator>().SetBool("isAttacking3", false);
    }

    /// <summary>
    /// The number of heads whose charging particle is toggled equals the phase number: head 0 in
    /// phase 1, heads 0 and 1 in phase 2, all three in phase 3.
    /// </summary>
    void SetActiveChargingPS(bool bolean)
    {

        if (Fase == 1)
        {
            Heads[0].transform.GetChild(0).gameObject.SetActive(bolean);
            if (bolean)
            {
                Heads[0].transform.GetChild(0).GetComponent<ParticleSystem>().Play();
            }
        }
        else if (Fase == 2)
        {
            Heads[0].transform.GetChild(0).gameObject.SetActive(bolean);
            Heads[1].transform.GetChild(0).gameObject.SetActive(bolean);
            if (bolean)
            {
                Heads[0].transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                Heads[1].transform.GetChild(0).GetComponent<ParticleSystem>().Play();
            }
        }
        else if (Fase == 3)
        {
            Heads[0].transform.GetChild(0).gameObject.SetActive(bolean);
            Heads[1].transform.GetChild(0).gameObject.SetActive(bolean);
            Heads[2].transform.GetChild(0).gameObject.SetActive(bolean);
            
            if (bolean)
            {
                
                Heads[0].transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                Heads[1].transform.GetChild(0).GetComponent<ParticleSystem>().Play();
                Heads[2].transform.GetChild(0).GetComponent<ParticleSystem>().Play();
            }
        }

    }

    /// <summary>
    /// Turns off the charging particle on heads 0 to NumberCounters-1 and plays the counter
    /// particle on the latest one; with NumberCounters 2, heads 0 and 1 stop charging and head 1
    /// shows the counter effect.
    /// </summary>
    void CheckPS()
    {
        for (int i = 0; i < NumberCounters; i++)
        {
            Heads[i].transform.GetChild(0).gameObject.SetActive(false);
            Heads[i].transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
            if (i == NumberCounters-1)
            {
                Heads[i].transform.GetChild(1).gameObject.SetActive(true);
                Heads[i].transform.GetChild(1).GetComponent<ParticleSystem>().Play();
            }
        }
    }

    /// <summary>
    /// Clears both particles on three heads whatever the phase, so Heads needs at least three
    /// elements.
    /// </summary>
    void ResetPS()
    {
        for (int i = 0; i < 3; i++)
        {
            Heads[i].transform.GetChild(0).gameObject.SetActive(false);
            Heads[i].transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
            Heads[i].transform.GetChild(1).gameObject.SetActive(false);
            Heads[i].transform.GetChild(1).GetComponent<ParticleSystem>().Stop();
        }
    }
}
