/*
 * Drives a combat enemy: it loads its stats from the database model (or from onboarding stats),
 * counts down an attack cooldown in Update and, when the cooldown reaches zero, starts an attack
 * whose hit is later resolved against the player target by ApplyDmg. Incoming hits arrive through
 * CheckAttackRecived, which sends them to DamageBlocked while Stats reports blocking and to
 * DamageRecived otherwise; both scale damage by the attacker's STR over this enemy's DEF, and
 * either can end in Death. StopUpdate is the shared gate. It is raised when an attack, stop, evade
 * or combo begins and cleared by callbacks such as EndAttack, so the cooldown only runs between
 * actions. Death plays out through a coroutine that slows the animator and then destroys the
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : Character
{
    /// <summary>
    /// When true, Update stops lowering the attack cooldown; it is cleared by the matching end
    /// callback or by a delayed Invoke.
    /// </summary>
    public bool StopUpdate;
    /// <summary>
    /// Set by Death. After that, Update calls FadeOutDeath every frame, and received damage, hit
    /// reactions and new attacks are skipped.
    /// </summary>
    protected bool DeathBool;
    /// <summary>
    /// True from InitComboEffect until cooldownStop; while it is set, ActiveHit does not switch the
    /// animator to the hit state.
    /// </summary>
    protected bool isinCombo;
    /// <summary>
    /// Value written to the burn material's _SliceAmount: InitFade sets 0.5, FadeIN lowers it each
    /// frame and EndFadeIn resets it to 0.
    /// </summary>
    protected float burnDissolve;
    public GameObject Skeleton;
    public GameObject SkeletonBurn;
    public GameObject ParticlePosition;
    /// <summary>
    /// Used both as the database key in CooldownStart and as the folder name for difficulty
    /// materials in ChangeColorDificulty.
    /// </summary>
    public string NameEnemy;
    /// <summary>
    /// State name passed to the target's CheckState when the ApplyAS roll succeeds.
    /// </summary>
    public string ASName;
    /// <summary>
    /// Percent chance used by ApplyAS. 0 never applies the state, and 100 or more always does,
    /// because the roll is 0 to 99.
    /// </summary>
    public int ProbabilityState;
    /// <summary>
    /// Zero-based index (the model's id_difficulty minus one), used as the material file name.
    /// </summary>
    protected int Dificulty;
    /// <summary>
    /// When true, the next ApplyDmg or ApplyDmgPenetration skips the animator transition check once
    /// and then clears the flag.
    /// </summary>
    protected bool IsinTransition;
    public bool Trainer;
    /// <summary>
    /// When true, Death keeps the current animator parameters instead of clearing every bool and
    /// rebinding.
    /// </summary>
    protected bool NoApplyDeath;


    /// <summary>
    /// Pushed to the player's recievingDamageType when attacking and after each hit resolves; in
    /// EnemyAttack, None leaves the player's value unchanged.
    /// </summary>
    [Header("Melee Damage Type")]
    public DamageType damageTypeMelee;

    [Header("Enemy Voice")]
    public FmodSFXDungeonEmitterType enemyVoice = FmodSFXDungeonEmitterType.NONE;

    // Start is called before the first frame update
    protected void Start()
    {
        // Outside the StartGame onboarding state the stats come from the database model; in that
        // state fixed onboarding stats at level 100 are used instead and no difficulty material is
        // applied.
        if (OnboardingController.instance.OBState != OnBoardingState.StartGame)
        {
            StopUpdate = true;
            // Loads the model stats, applies the difficulty material and fills analytics; it
            // clears StopUpdate itself before returning.
            CooldownStart();
        }
        else
        {
            _target = CombatGameController.instance._player;

            Stats.OnboardingStatsEnemy(1f);
            Stats.StartLevelEnemy(100);
            StopUpdate = false;

            // In both branches base.Start runs only after the stats have been set.
            base.Start();
        }
          
    }

    private void CooldownStart()
    {
        StopUpdate = false;

        // The model is looked up by enemy name and by whether the current fight is a boss fight.
        EnemyModel Model = Database.instance.GetEnemyModel(NameEnemy, CombatGameController.instance.GetisInBoss());
        _target = CombatGameController.instance._player;

        //Pegar un random dentro del rango de posibilidad restarle al esperado y pasarlo para que el start lo recoja y lo aplique al numero randomizado de antes.
        float _numToSave = Random.Range(-Model.range_attack_time, Model.range_attack_time);
        // Stored ahead of InitStats and base.Start. For example, a range of 0.5 gives an offset
        // between -0.5 and 0.5.
        Stats.SetRangeAttack(_numToSave);

        Stats.InitStats(Model);

        base.Start();
        if (Model != null)
        {
            // id_difficulty is one-based: 3 gives index 2, which loads material file 2.
            Dificulty = Model.id_difficulty - 1;
        }

        ChangeColorDificulty();

        //Update data for analytics
        AnalyticsController.instance.analyticsData.id_last_enemy = Model.id;
        AnalyticsController.instance.analyticsData.level_last_enemy = Model.level;
        AnalyticsController.instance.analyticsData.is_boss_last_enemy = CombatGameController.instance.GetisInBoss();
        // Recorded when the enemy is set up, together with the other last-enemy analytics fields.
        AnalyticsController.instance.analyticsData.is_killed_by_enemy = true;
    }

    public virtual void InitFade()
    {
        // Starts the burn skeleton at half dissolve. FadeIN then lowers the value, and EndFadeIn
        // swaps the burn skeleton for the normal one.
        burnDissolve = 0.5f;
        SkeletonBurn.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_SliceAmount", burnDissolve);
    }

    public virtual void EndFadeIn()
    {
        burnDissolve = 0.0f;

        Skeleton.SetActive(true);
        SkeletonBurn.SetActive(false);

        SkeletonBurn.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_SliceAmount", 0.0f);
    }

    public virtual void FadeIN()
    {
        // At 0.85 per second, going from 0.5 to 0 takes about 0.59 s. The value is not clamped
        // here; EndFadeIn resets it to 0.
        burnDissolve -= Time.deltaTime * 0.85f;
        SkeletonBurn.GetComponent<SkinnedMeshRenderer>().material.SetFloat("_SliceAmount", burnDissolve);
      
    }

    private void CooldownInitCombat()
    {
        StopUpdate = false;
    }

    public bool getDeath()
    {
        return DeathBool;
    }

    public void Stop()
    {
        // After 1.25 s, CooldownInitStop raises StopUpdate and freezes the attack cooldown. The
        // string must match the method name.
        Invoke("CooldownInitStop", 1.25f);
    }

    private void CooldownInitStop()
    {
        StopUpdate = true;
    }
 
    // Update is called once per frame
    protected void Update()
    {
        // Runs every frame once dead, before the cooldown check.
        if (DeathBool) { FadeOutDeath(3.0f); }

        // The cooldown only advances while an altered-state component exists, combat is active,
        // the enemy is not stunned and no action is in progress.
        if (_AS != null && CombatGameController.instance.getActive() && !_AS.getStun() && !StopUpdate)
        {
            Stats._currAttackCd -= Time.deltaTime;
            if (Stats._currAttackCd <= 0.0f)
            {
                // Raised before attacking so the countdown halts until EndAttack or a subclass
                // callback resets the cooldown and clears it. With a 2 s cooldown at 60 fps, the
                // attack fires on roughly the 120th frame.
                StopUpdate = true;
                EnemyAttack();
            }
        }
        
    }

    protected virtual void EnemyAttack()
    {
        if (damageTypeMelee != DamageType.None)
        {
            // The player is told which damage type to expect before the attack lands; None keeps
            // the player's current type.
            CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = damageTypeMelee;
        }

        // Runs on every attack attempt, before the death check.
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        if (!DeathBool)
        {

            AddAttack();
        }
    }

    public void ActiveCanCancelTrue()
    {
        // Opens the window in which a player hit counters this attack, unless a counter has
        // already happened in this exchange.
        if (!CanCancelBlocked)
        {
            CanCancelAction = true;
        }
        
    }

    public virtual void ApplyASShoot()
    {

    }

    public virtual void MakeFC()
    { 
        
    }


    public override void EndAttack()
    {
        // Closes the cancel window, clears the attack and hit animator flags, restarts the
        // cooldown and lets Update count again. Subclasses chain their own cleanup onto this
        // method.
        CanCancelAction = false;

        GetComponent<Animator>().SetBool("isHit", false);
        GetComponent<Animator>().SetBool("isAttacking", false);

        Stats.resetCDAttack();
        StopUpdate = false;
    }

    public void DebugParticleSlashEnemy(int type)
    {
        CombatGameController.instance.PC.ExecuteParticleEnemy(type);
    }

    public virtual void CheckFCEffect()
    { 
     
    }


    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc )
    {
        
        // Called before the DeathBool check, so the voice plays on every received hit.
        FmodDungeonController.instance.PlaySFX(enemyVoice);
        

        float ResultingDamageRecieved = CalculateDamageReceived(dmg);

        if (!DeathBool)
        {
            // HP is lowered by the scaled damage, and the hit type is passed along.
            if(!Stats.CalculateCurrentHP(-ResultingDamageRecieved, type))
            {

            }
           
            

            if (critic)
            {
                CombatGameController.instance.PC.ExecuteParticleEnemy("CriticalEnemy");
            }

            // Particles, damage numbers and gold per hit need positive raw damage. A zero-damage
            // call still runs the HP, low-HP and death checks.
            if (dmg > 0)
            {
                CombatGameController.instance.PC.ExecuteParticleEnemy(type);
            }

            // The number painted below is read back from Stats after CalculateCurrentHP, not taken
            // from the local result.
            float TotalDamage = Stats.getDamageReceived();

            if (dmg > 0)
            {
                PaintDamage(TotalDamage, critic);
                _target.GetComponent<Player>().AddGoldEssenceperHit();
            }

            CheckLowHP();

            // Death is not triggered here while the damage combo is active; CheckDeath can trigger
            // it once HP is 0 or below.
            if (Stats.getCurrentHP() <= 0 && !CombatGameController.instance.getDmgCombo())
            {
                Death();  
            }
               

            if (feedback)
            {
                // A stunned enemy takes the damage with no hit reaction.
                if (!_AS.getStun())
                {
                    ActiveHit();
                }

            }

        }

    }

    protected float CalculateDamageReceived(float dmg)
    {
        // The ratio of the target's STR to this enemy's DEF picks the multiplier from three bands.
        float STR = _target.GetComponent<Character>().Stats.GetSTRGameplay();
        float DEF = this.Stats.getDEFGameplay();

        float Formula = STR / DEF;   

        float result;

        // Inside [min, max) the damage scales by the ratio. For example, STR 12 and DEF 10 give
        // 1.2, so 50 damage becomes 60 if 1.2 lies in the band.
        if (Formula < Stats.GetDamageFactorMax() && Formula >= Stats.GetDamageFactorMin())
        {
            result = dmg * Formula;
        }
        else
        {
            if(Formula < Stats.GetDamageFactorMin())
            {
                // Below the band the multiplier is the ratio minus 0.5, floored at 0. A ratio of
                // 0.6 gives 0.1, so 50 becomes 5, and any ratio at or under 0.5 deals nothing.
                float ReductionForce = Formula - 0.50f;
                if (ReductionForce < 0)
                {
                    ReductionForce = 0.0f;
                }

                result = ReductionForce * dmg;
            }
            else
            {
                // At or above the maximum the multiplier becomes 1 plus the ratio; a ratio of 2
                // triples the damage.
                result = (1 + Formula) * dmg;
            }

        }

        return result;
    }

    protected void CheckLowHP()
    {
        // Below a quarter of VT (for example, under 25 when VT is 100), the low-HP effect turns on
        // and the bleed sound repeats every 0.75 s. The IsInvoking check keeps later hits from
        // starting extra repeats.
        if(Stats.getCurrentHP() < (Stats.getVTGameplay() * 0.25f))
        {
            CombatGameController.instance.PC.ActiveLowHP(true);
            if (!IsInvoking("PlayBleedSFX"))
            {
                InvokeRepeating("PlayBleedSFX", 0.0f, 0.75f);
            }
        }

    }

    protected void PlayBleedSFX()
    { 
        FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.EnemyBleed);
    }



    protected override void DamageBlocked(float dmg, bool critic, int type, bool fc)
    {
        CombatGameController.instance.PC.ExecuteParticleEnemy("BlockEnemy");
        AppController.instance.ActivateShake(0.25f, 0.035f, 0.50f);


        // Same STR/DEF ratio as CalculateDamageReceived; it is handed to getDamageBlock along with
        // the attacker's computed attack.
        float Formula = (float)_target.GetComponent<Character>().Stats.GetSTRGameplay() / (float)Stats.getDEFGameplay();



        float Result = Stats.getDamageBlock((int)_target.GetComponent<Character>().Stats.getCalculateATT(), dmg, type, Formula, critic);

 

        // A result under 1 is fully absorbed. From 1 upward the block breaks and that amount comes
        // off HP.
        if (Result >= 1)
        {
            CombatGameController.instance.PC.ExecuteParticleEnemy("BreakBlockEnemy");
            if (critic)
            {
                CombatGameController.instance.PC.ExecuteParticleEnemy("CriticalEnemy");
            }
            if(!Stats.CalculateCurrentHP(-Result))
            {

            }
            

            // Painted with the value negated, unlike DamageRecived.
            PaintDamage(-Result, false);
            // Unlike DamageRecived, this death check ignores the damage-combo state.
            CheckDeath();
        }

    }

    public override bool CheckAttackRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {

        // The return value tells the attacker whether the hit went through: false when blocked,
        // true otherwise.
        if (Stats._isBlocking)
        {
            DamageBlocked(dmg, critic, type, fc);
            return false;
        }
        else
        {
            DamageRecived(dmg, type, feedback, critic, fc);
            return true;
        }

    }


    public virtual void ApplyDmgShoot()
    {
        // By default a ranged hit resolves the same way as a melee one.
        ApplyDmg();
    }


    public override void ApplyDmg()
    {
        SetCancel();
        bool isCritic = false;
        bool isTransition = false;

        // IsinTransition lets exactly one call skip the layer-0 transition check; clearing it
        // below makes the next call check again.
        if (!IsinTransition)
        {
            isTransition = GetComponent<Animator>().IsInTransition(0);
        }

        IsinTransition = false;


        // No damage is dealt while a player damage combo runs or while layer 0 is transitioning,
        // but the player's damage type is still set at the end.
        if (!CombatGameController.instance.isinDmgCombo && !isTransition)
        {
            // A new attack can be countered again.
            CanCancelBlocked = false;

            // Passes the target's evasion; a true result sends the flow to the dodge branch.
            if (!Stats.getEvasion(_target.GetComponent<Character>().Stats.GetEV()))
            {

                // Computes the attack against the target's DEF and returns true for a critical.
                if (Stats.setCalculateATT(_target.GetComponent<Character>().Stats.getDEFGameplay()))
                {
                    isCritic = true;
                }


                float CurrentDam = Stats.getCalculateATT();

                // In debug-dungeon mode the damage is divided by a per-dungeon factor: 2.25 for id
                // 1, 1.75 for id 2 and 1.35 for id 3. For example, 90 becomes 40 in dungeon 1.
                if (DungeonCombatController.instance.DebugDungeon)
                {
                    if (Database.instance.dungeonModel.id == 1)
                    {
                        CurrentDam = CurrentDam / 2.25f;
                    }
                    else if (Database.instance.dungeonModel.id == 2)
                    {
                        CurrentDam = CurrentDam / 1.75f;
                    }

                    if (Database.instance.dungeonModel.id == 3)
                    {
                        CurrentDam = CurrentDam / 1.35f;
                    }
                }

                _target.GetComponent<Player>().PlayRecievingDamageSFX();
           
                // The critical particle plays only when the target reports the hit as not blocked.
                if (_target.GetComponent<Character>().CheckAttackRecived(CurrentDam, 0,true, isCritic, true))
                {
                    if (isCritic) { CombatGameController.instance.PC.ExecuteParticle("CriticalPlayer"); }
                }
             

                // The altered-state roll happens on every undodged hit, blocked or not.
                ApplyAS();
            }
            else
            {
                // On a dodge the target still gets a zero-damage call so its hit handling runs,
                // and then shows its dodge effect.
                _target.GetComponent<Character>().CheckAttackRecived(0, 0, true, isCritic, true);
                _target.GetComponent<Character>().ApplyDodge();
            }
        }

        CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = damageTypeMelee;

    }


    public override void ApplyDmgPenetration()
    {
        // Same flow as ApplyDmg, but it goes through the target's penetration check and has no
        // debug-dungeon reduction.
        SetCancel();
        bool isCritic = false;
        bool isTransition = false;

        if (!IsinTransition)
        {
            isTransition = GetComponent<Animator>().IsInTransition(0);
        }

        IsinTransition = false;


        if (!CombatGameController.instance.isinDmgCombo && !isTransition)
        {
            CanCancelBlocked = false;

            if (!Stats.getEvasion(_target.GetComponent<Character>().Stats.GetEV()))
            {

                if (Stats.setCalculateATT(_target.GetComponent<Character>().Stats.getDEFGameplay()))
                {
                    isCritic = true;
                }


                float CurrentDam = Stats.getCalculateATT();

                _target.GetComponent<Player>().PlayRecievingDamageSFX();

                if (_target.GetComponent<Character>().CheckAttackRecivedPenetration(CurrentDam, 0, true, isCritic, true))
                {
                    if (isCritic) { CombatGameController.instance.PC.ExecuteParticle("CriticalPlayer"); }
                }


                ApplyAS();
            }
            else
            {
                _target.GetComponent<Character>().CheckAttackRecivedPenetration(0, 0, true, isCritic, true);
                _target.GetComponent<Character>().ApplyDodge();
            }
        }

        CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = damageTypeMelee;

    }

    public override void ApplyDodge()
    {
        CombatGameController.instance.PC.ExecuteParticleEnemy("DodgeEnemy");
    }

    public virtual void ActiveHit()
    {
        // No reaction after death, or once a counter has already happened in this exchange.
        if (!CanCancelBlocked && !DeathBool)
        {
            // Reacts only when not attacking, or when the attack is inside its cancel window.
            if (!GetComponent<Animator>().GetBool("isAttacking") || CanCancelAction)
            {
                //This if checks if it was a counter to increase the damage, right now will not do anything.

                if (CanCancelAction)
                {
                    //The counterattack is activated
                    CanCancelBlocked = true;
                    CanCancelAction = false;
                    Stats._isAttacking = false;
                    // The counter cancels the attack, restarts the cooldown and resumes the
                    // countdown.
                    Stats.resetCDAttack();
                    StopUpdate = false;

                    // The counter particle is skipped while the player's stats report countering.
                    if (!_target.GetComponent<Character>().Stats.Countering)
                    {
    
                            CombatGameController.instance.PC.ExecuteParticleEnemy("CounterEnemy");
                    }
                }

                // During a combo the animator stays slowed; EndComboEffect sets the hit state
                // instead.
                if (!isinCombo)
                {
                    GetComponent<Animator>().SetBool("isAttacking", false);
                    GetComponent<Animator>().SetBool("isHit", true);
                }
               
                   
                
            }
        }
    }

    override protected void SetAttack(bool state)
    {
        // Only true is pushed to the animator. isAttacking is cleared by EndAttack, ActiveHit and
        // ResetBoolAttacks.
        Stats._isAttacking = state;

        if (state)
        {
            GetComponent<Animator>().SetBool("isAttacking", true);
        }

    }

    public virtual void EndHit()
    {
        GetComponent<Animator>().SetBool("isHit", false);
    }


    public virtual void InitComboEffect()
    {
        // The guard stops repeated calls within one combo from restarting it.
        if (!isinCombo)
        {
            isinCombo = true;
            // EndAttack clears StopUpdate, so StopUpdate is raised again right after to freeze the
            // cooldown for the combo.
            EndAttack();
            StopUpdate = true;
            GetComponent<Animator>().SetBool("isAttacking", false);
            // After 0.05 s the animator drops to 5% speed until EndComboEffect restores it.
            Invoke("Relentitzar", 0.05f);
        }
    }

    private void Relentitzar()
    {
        GetComponent<Animator>().speed = 0.05f;

        
    }

    public virtual void EndComboEffect()
    {
        GetComponent<Animator>().speed = 1.0f;
        GetComponent<Animator>().SetBool("isHit", true);

        // Half a second later, cooldownStop ends the combo and resumes the cooldown.
        Invoke("cooldownStop", 0.5f);


    }

    private void cooldownStop()
    {
        isinCombo = false;
        StopUpdate = false;
    }

    public override void CheckDeath()
    {
        // The DeathBool check keeps Death from running twice.
        if (Stats.getCurrentHP() <= 0 && !DeathBool)
        {
            Death();

        }
    }

    override protected void CheckDeathKissDragon()
    {
        // Kills regardless of HP when the altered-state component reports it.
        if (_AS.GetDeathKissDragon())
        {
            Death();
        }
    }


    protected void SetFalseAllBools()
    {
        // Every animator parameter is reset by name through SetBool.
        foreach (AnimatorControllerParameter parameter in GetComponent<Animator>().parameters)
        {
            
            GetComponent<Animator>().SetBool(parameter.name, false);
          
        }
    }


    virtual protected void Death()
    {
        // Set first, so Update starts fading and later damage, hit reactions and death checks
        // ignore this enemy.
        DeathBool = true;
        CombatGameController.instance.PC.ExecuteParticleEnemyAlteredStates("Stun", false);
        CombatGameController.instance.PC.ActiveLowHP(false);

        // Boss kills are not added to the defeated-enemy count.
        if (!CombatGameController.instance.isinBoss)
        {
            CombatGameController.instance.AddEnemieDefetead();
        }

        if (!NoApplyDeath)
        {
            SetFalseAllBools();
            // Clearing the bools and rebinding resets the animator before isDeath is set.
            GetComponent<Animator>().Rebind();

        }
        

       
        GetComponent<Animator>().SetBool("isDeath", true);
        CombatGameController.instance.PC.ResetParticlesEnemy();
        // The coroutine destroys the object about one second later.
        StartCoroutine(CooldownDeath());

        DungeonCombatController.instance.AddMoney();

        FmodDungeonController.instance.PlayExplore();

        // Loot, sounds and the exit are handled here only outside the StartGame onboarding state; in
        // that state death is reported to the onboarding controller.
        if (OnboardingController.instance.OBState != OnBoardingState.StartGame)
        {
            if (!CombatGameController.instance.isinBoss)
            {
                CombatGameController.instance.PC.ExecuteParticleEnemy("EnemyDeadNormal");
                DungeonCombatController.instance._CC.DropElements(this.transform.position, DropElementType.COINS_AND_EQUIPMENT);


                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.EnemyDeath);
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.GenericExplodeCoins);
            }
            else
            {
                // A boss kill shakes harder, sets BossDefeated, drops equipment only and activates
                // the altar's trap door.
                AppController.instance.ActivateShake(0.25f, 0.15f, 1.0f);

                CombatGameController.instance.PC.ExecuteParticleEnemy("EnemyDead");
                CombatGameController.instance.BossDefeated = true;
                DungeonCombatController.instance._CC.DropElements(this.transform.position, DropElementType.EQUIPMENT);
                DungeonCombatController.instance.Altar.GetComponent<TrapDoor>().Activate();

                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.BossDeath);
            }
        }
        else
        {
            OnboardingController.instance.EnemyDeath();
        }
    }

    virtual protected void ChangeColorDificulty()
    {
        // Loads EnemiesMaterial/<NameEnemy>/<index>; for example, index 2 loads file 2. A fresh
        // copy is assigned as the skeleton's shared material.
        Material mat = Instantiate(Resources.Load("EnemiesMaterial/" + NameEnemy + "/" + Dificulty.ToString(), typeof(Material))) as Material;
        Skeleton.GetComponent<SkinnedMeshRenderer>().sharedMaterial = mat;
    }

    virtual protected void AddEXP()
    {
        // Experience is 30 × (1 − difference / 10), so each level shifts it by 3. A player 4
        // levels above gets 18 and one 4 levels below gets 42; at 10 levels above it is 0, and
        // beyond that it is negative.
        float DifLevels = AppController.instance.PlayerStats.getLVL() - Stats.GetLVL(); 

        float MaxEarn = 1; //Considered how much it earns when the level difference is 1

        float MaxDif = 10; //Considered the max diference between two levels

        if(DifLevels >= 0)
        {
            CombatGameController.instance.AddEXP((int)(30.0f * (1 - ((DifLevels * MaxEarn) / MaxDif))));
        }
        else
        {
            CombatGameController.instance.AddEXP((int)(30.0f * (1 + ((DifLevels * -1) * MaxEarn) / MaxDif)));
        }


        
    }

    void StopAnimation()
    {
        GetComponent<Animator>().speed = 0.25f;
    }

    virtual protected IEnumerator CooldownDeath()
    {
        // Half a second at normal speed, then half a second at quarter speed, then destruction.
        yield return new WaitForSeconds(0.5f);
        StopAnimation();
        yield return new WaitForSeconds(0.5f);
        Destroy();
    }

    private void Destroy()
    {
        // Same name as Object.Destroy, overloaded with no arguments; enemy particles are reset
        // before the GameObject is removed.
        CombatGameController.instance.PC.ResetParticlesEnemy();
        Destroy(gameObject);
    }

    public virtual void FadeOutDeath(float duration)
    {
        
    }

    public virtual void ApplyAS()
    {

        // The roll is 0 to 99, so ProbabilityState 30 applies the state on 30 of 100 values.
        int SS = Random.Range(0, 100);

        if (SS < ProbabilityState)
        {
            _target.GetComponent<Character>().CheckState(ASName);
        }
    }

    public override void ResetBoolAttacks()
    {
        CanCancelBlocked = false;
        Stats.resetCDAttack();
        GetComponent<Animator>().SetBool("isAttacking", false);
        
    }

    public virtual void ActivateBoss()
    {
        // Each call multiplies the scale by 1.5, so two calls give 2.25 times the size.
        transform.localScale = new Vector3(this.transform.localScale.x * 1.5f, this.transform.localScale.y * 1.5f, this.transform.localScale.z * 1.5f);
    }

    public void FCLowSpeed()
    {
        // Slows the animator to 30% for 0.75 s; CooldownSpeed then restores normal speed.
        GetComponent<Animator>().speed = 0.30f;
        Invoke("CooldownSpeed", 0.75f);
    }

    void CooldownSpeed()
    {
        GetComponent<Animator>().speed = 1.0f;
    }

    public void ApplyDmgBoss(float percentatge)
    {
        // Damage is a percentage of the target's VT: 20 percent of VT 250 deals 50, as hit type 1.
        float damage = (_target.GetComponent<Character>().Stats.getVTGameplay() * percentatge) / 100;
        _target.GetComponent<Player>().PlayRecievingDamageSFX();
        _target.GetComponent<Character>().CheckAttackRecived(damage, 1, true, false, true);

        CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = damageTypeMelee;
    }


    public void ApplyDmgBossPenetration(float percentatge)
    {
        float damage = (_target.GetComponent<Character>().Stats.getVTGameplay() * percentatge) / 100;
        _target.GetComponent<Player>().PlayRecievingDamageSFX();
        // Takes the unblockable penetration path with feedback false.
        _target.GetComponent<Character>().CheckAttackRecivedPenetrationImblockable(damage, 1, false, false, true);

        CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = damageTypeMelee;
    }

    public void ApplyDmgBossPercentage(float percentatge)
    {
        float damage = (_target.GetComponent<Character>().Stats.getVTGameplay() * percentatge) / 100;
        // The cut passed on is the damage, clamped so that the HP left does not go under 0.
        float currHP = _target.GetComponent<Character>().Stats.getCurrentHP() - damage;

        if (currHP < 0) { currHP = 0; }

        _target.GetComponent<Player>().PlayRecievingDamageSFX();
        // For example, VT 200 at 30 percent is 60; with 40 HP left, currHP clamps to 0 and exactly
        // 40 is passed.
        _target.GetComponent<Character>().CheckAttackRecivedPenetrationImblockable(_target.GetComponent<Character>().Stats.getCurrentHP() - currHP, 1, true, false, true);

        CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = damageTypeMelee;
    }

    public virtual void MakeCritical()
    { 
     
    }
}
