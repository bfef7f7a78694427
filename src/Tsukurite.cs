/*
 * Blocking boss with a fake death. It blocks by default and only takes damage while stunned, in a
 * cancel window, in a combo or in its fake-death idle. A hit during the attack window stuns it for
 * TimeStun seconds, and Update polls CheckStuned until the Stun state ends and blocking returns.
 * The first time HP reaches 0 it revives with Revive(1.0f) and idles in fake death; EndIDLEDeath
 * schedules InitEspecialAttack 5 seconds later, which sets Fase2 so the next time HP reaches 0
 * calls the real Death. CanHit and CanHitStop show and hide the Attack particle together with the
 * cancel window.
 */
using UnityEngine;

public class Tsukurite : Enemy
{
    private bool Fase2;
    private bool Stuned;
    public bool isinIDLEFakeDeath;
    private float probabilityAttack = 35.0f;
    public ParticleSystem Attack;
    private float TimeStun = 4.0f;
    private bool GotoCombo;

    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        // Blocking is on from the start, so hits go through DamageBlocked until a cancel window or
        // stun turns it off.
        this.Stats._isBlocking = true;
        this.Stats.SetVelocityCD(1.75f);
        _AS.SetStunBosS();
        // During the onboarding StartGame state the enemy starts with its update stopped.
        if (OnboardingController.instance.OBState == OnBoardingState.StartGame)
        {
            StopUpdate = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
        // GotoCombo holds off the stun check for 2 seconds after a combo, so the stun set by
        // EndComboEffect isn't cleared early.
        if (Stuned&&!GotoCombo)
        {
            CheckStuned();
        }
        // Blocking is forced off every frame while in fake death, so hits in that idle always
        // reach DamageRecived.
        if (isinIDLEFakeDeath)
        {
            this.Stats._isBlocking = false;
        }
    }

    protected override void DamageBlocked(float dmg, bool critic, int type, bool fc)
    {
        AppController.instance.ActivateShake(0.25f, 0.035f, 0.5f);
        // Ratio of the player's STR to this enemy's DEF, passed to getDamageBlock; STR 20 against
        // DEF 10 gives 2.0.
        float diff = (float)_target.GetComponent<Character>().Stats.GetSTRGameplay() / (float)this.Stats.getDEFGameplay();
        //Dañar y determinar si se pudo romper el bloqueo
        float dmgDone = this.Stats.getDamageBlock((int)_target.GetComponent<Character>().Stats.getCalculateATT(), dmg, type, diff, critic);
        // Damage of 1 or more counts as breaking the block and lowers HP; below 1 the hit is
        // absorbed, HP is unchanged and only the block particle on child 0 plays.
        if (dmgDone >= 1)
        {
            //Se rompio el bloqueo
            CombatGameController.instance.PC.ExecuteParticleEnemy("BreakBlockEnemy");
            if (critic)
            {
                CombatGameController.instance.PC.ExecuteParticleEnemy("CriticalEnemy");
            }
            this.Stats.CalculateCurrentHP(-dmgDone);

            //Mostrar numerito de hp total
            PaintDamage(-dmgDone, false);
            CheckDeath();
        }
        else
        {
            transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        }
    }

    protected override void EnemyAttack()
    {
        // Random.Range with int bounds returns 0 to 99, so values below 35 (35 percent) pick the
        // normal attack and the rest pick FastAttack.
        int randNum = Random.Range(0, 100);
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        if (randNum < probabilityAttack)
        {
            AddAttack();
        }
        else
        {
            FastAttack();
        }
    }

    /// <summary>
    /// Opens the cancel window: the Attack particle shows, damage can land and blocking is off
    /// until FalseCanCancel closes it again.
    /// </summary>
    public void ActiveCanCancel()
    {
        CanHit();
        CanCancelAction = true;
        this.Stats._isBlocking = false;
    }

    public void FalseCanCancel()
    {
        CanHitStop();
        this.Stats._isBlocking = true;
        CanCancelAction = false;
    }

    private void FastAttack()
    {
        GetComponent<Animator>().SetBool("FastAttack", true);
    }

    /// <summary>
    /// Once the Stun state has ended outside fake death, the stun is cleared, update and blocking
    /// resume, and HP already at 0 (left by damage taken while a damage combo was running, which
    /// DamageRecived skips) is resolved now. If still stunned while in fake death, only the stun
    /// flag and animator bool are cleared.
    /// </summary>
    public void CheckStuned()
    {
        if (!_AS.getStun())
        {
            if (!isinIDLEFakeDeath)
            {
                Stuned = false;
                GetComponent<Animator>().SetBool("isStun", false);
                StopUpdate = false;
                this.Stats._isBlocking = true;
                if (this.Stats.getCurrentHP() <= 0)
                {
                    CheckVirtualDeath();

                }
            }
        }
        else
        {
            if (isinIDLEFakeDeath)
            {
                Stuned = false;
                GetComponent<Animator>().SetBool("isStun", false);
            }
        }
    }

    public void AugmentSpeed()
    {
        GetComponent<Animator>().speed = 1.0f;
    }

    public void ReduceSpeed()
    {
        GetComponent<Animator>().speed = 1.0f;
    }

    public override void EndAttack()
    {
        CanCancelAction = false;
        GetComponent<Animator>().SetBool("isHit", false);
        GetComponent<Animator>().SetBool("isAttacking", false);
        GetComponent<Animator>().SetBool("FastAttack", false);
        this.Stats.resetCDAttack();
        StopUpdate = false;

    }

    /// <summary>
    /// In fake death a hit only plays the hit-death reaction. Otherwise, unless a cancel is
    /// blocked, it is dead or in a combo, it enters Stun for TimeStun seconds with updates stopped;
    /// the Stuned check keeps a second hit from restarting the stun.
    /// </summary>
    public override void ActiveHit()
    {
        if (isinIDLEFakeDeath)
        {
            GetComponent<Animator>().SetBool("isHitDeath", true);
        }
        else if (!CanCancelBlocked && !DeathBool && !this.isinCombo)
        {
            if (!this.isinCombo)
            {
                CanCancelAction = false;
                if (!Stuned)
                {
                    GetComponent<Animator>().SetBool("isAttacking", false);
                    GetComponent<Animator>().SetBool("FastAttack", false);
                    GetComponent<Animator>().SetBool("isHit", true);
                    CanHitStop();
                }
            }
            if (!Stuned)
            {
                CanHitStop();
                _AS.ActiveState("Stun", TimeStun);

                GetComponent<Animator>().SetBool("isHit", true);
                Stuned = true;
                StopUpdate = true;
            }
            this.Stats.resetCDAttack();
            this.Stats._isAttacking = false;
        }
    }

    public void GoToIDLEStun()
    {
        GetComponent<Animator>().SetBool("isStun", true);
        GetComponent<Animator>().SetBool("isHit", false);
        this.Stats._isBlocking = false;

    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {

        if (!DeathBool)
        {
            // Damage outside these vulnerable states is dropped, and the death check is skipped
            // while a damage combo runs so CheckStuned or CheckDeath can resolve it later.
            if(Stuned || CanCancelAction || isinCombo ||isinIDLEFakeDeath)
            {
                base.DamageRecived(dmg, type, feedback, critic, fc);
                if(this.Stats.getCurrentHP()<=0 && !CombatGameController.instance.getDmgCombo())
                {
                    CheckVirtualDeath();
                }
            }
        }
        
    }

    public void EndHitDeath()
    {
        GetComponent<Animator>().SetBool("isHitDeath", false);
    }

    /// <summary>
    /// Reaching 0 HP is routed through CheckVirtualDeath, so the first time gives the fake death
    /// instead of the real one.
    /// </summary>
    public override void CheckDeath()
    {
        if (this.Stats.getCurrentHP() <= 0)
        {
            CheckVirtualDeath();
        }
    }

    protected override void Death()
    {
        GetComponent<Animator>().SetBool("isStun", false);
        GetComponent<Animator>().SetBool("FastAttack", false);
        GetComponent<Animator>().SetBool("FakeIDLEDeath", false);
        GetComponent<Animator>().SetBool("SpecialAttack", false);
        base.Death();
        CombatGameController.instance.PC.ExecuteParticleEnemyAlteredStates("Stun", false);
    }

    /// <summary>
    /// Does nothing while already dead or in fake death; before Fase2 it revives and enters fake
    /// death with attacks stopped, and once Fase2 is set it calls the real Death.
    /// </summary>
    private void CheckVirtualDeath()
    {
        if (!DeathBool)
        {
            if (!isinIDLEFakeDeath)
            {
                if (!Fase2)
                {
                    this.Stats.Revive(1.0f);
                    GetComponent<Animator>().SetBool("FakeIDLEDeath", true);
                    GetComponent<Animator>().SetBool("isHit", false);
                    isinIDLEFakeDeath = true;
                    this.Stats._isBlocking = false;
                    this.Stats._isAttacking = false;
                    StopUpdate = true;
                    Attack.GetComponent<ParticleSystem>().Stop();
                    CanHitStop();

                }
                else
                {
                    Death();
                }
            }
        }
    }

    protected override void AddEXP()
    {
        // Both branches compute 40 times (1 - lvlDiff/10), truncated to int: a player 3 levels
        // above gives 28, 2 levels below gives 48, and 12 levels above gives -8.
        float lvlDiff = (AppController.instance.PlayerStats.GetLVL() - this.Stats.GetLVL());
        // if the difference is positive, Player is higher;
        float timeMultiply = 1f; // increase this value to increse negative EXP per level 
        float lvlDifficult = 10f; // decrease this value to increse negative EXP per level 
        if (lvlDiff >= 0)
        {
            CombatGameController.instance.AddEXP((int)(40 * (1 - lvlDiff * timeMultiply / lvlDifficult)));
        }
        else
        {
            CombatGameController.instance.AddEXP((int)(40 * (1 + lvlDiff * -1 * timeMultiply / lvlDifficult)));
        }
    }

    private void SpecialAtck()
    {
        ApplyDmg();
    }

    /// <summary>
    /// Called 5 seconds after EndIDLEDeath; leaving fake death and setting Fase2 here means the
    /// next time HP reaches 0 CheckVirtualDeath calls Death.
    /// </summary>
    private void InitEspecialAttack()
    {
        isinIDLEFakeDeath = false;
        Fase2 = true;
        StopUpdate = false;
        GetComponent<Animator>().SetBool("SpecialAttack", true);
    }

    /// <summary>
    /// Returns to the normal blocking state after the special attack, keeping Fase2 set.
    /// </summary>
    private void EndSpecialAttack()
    {
        this.Stats.resetCDAttack();
        GetComponent<Animator>().SetBool("isAttacking", false);
        GetComponent<Animator>().SetBool("FastAttack", false);
        GetComponent<Animator>().SetBool("SpecialAttack", false);
        isinIDLEFakeDeath = false;
        Fase2 = true;
        StopUpdate = false;
        this.Stats._isBlocking = true;
    }

    private void EndIDLEDeath()
    {
        GetComponent<Animator>().SetBool("isStun", false);
        GetComponent<Animator>().SetBool("FakeIDLEDeath", false);
        Invoke("InitEspecialAttack", 5);
    }

    public override void InitComboEffect()
    {
        GetComponent<Animator>().SetBool("FastAttack", false);
        base.InitComboEffect();
    }

    /// <summary>
    /// After a combo the enemy is forced into Stun for TimeStun seconds with blocking off and
    /// updates stopped; StopUpdate ends true because the later assignment wins, and CheckGotoCombo
    /// clears GotoCombo 2 seconds later so CheckStuned can run again.
    /// </summary>
    public override void EndComboEffect()
    {
        GetComponent<Animator>().speed = 1f;
        GetComponent<Animator>().SetBool("isHit", false);
        GetComponent<Animator>().SetBool("isStun", true);
        StopUpdate = false;
        isinCombo = false;
        Stuned = true;
        StopUpdate = true;
        GotoCombo = true;
        Invoke("CheckGotoCombo", 2.0f);
        this.Stats._isBlocking = false;
        _AS.ActiveState("Stun", TimeStun);
    }

    private void CheckGotoCombo()
    {
        GotoCombo = false;
    }

    public void CanHit()
    {
        Attack.GetComponent<ParticleSystem>().Play();
        Attack.gameObject.SetActive(true);
    }

    public void CanHitStop()
    {
        Attack.GetComponent<ParticleSystem>().Stop();
        Attack.gameObject.SetActive(false);
    }
}
