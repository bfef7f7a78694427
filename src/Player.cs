/*
 * Runs the player side of a Unity fight. Start sets up stats, taking them from AppController's
 * stored player stats outside onboarding. Each physics tick, FixedUpdate checks for death, clears
 * block and hit flags once the Animator is back in IDLE, and counts down attack and block
 * cooldowns. Incoming hits first have their damage scaled by the enemy's strength over the
 * player's defense. They are then blocked with reduced damage or answered with a full counter,
 * whose effect depends on the id stored in AppController's element at index 5. State is kept in
 * both Stats flags and Animator bools, and timed steps are scheduled with Invoke by method name.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class Player : Character
{
    /// <summary>
    /// Chooses which of three receive-damage sounds PlayRecievingDamageSFX plays. A value other
    /// than Smash, Cut or Magic plays nothing.
    /// </summary>
    public DamageType recievingDamageType = DamageType.Smash;

    /// <summary>
    /// Set once by CheckisDead or CheckDeathKissDragon; in this class only Revive clears it. While
    /// it is true, both damage paths skip HP changes and the death checks do not run again.
    /// </summary>
    public bool _isDeath;
    public bool _CanCombo;
    /// <summary>
    /// Attack direction: SetAttack reads 0 as high, 1 as center and 2 as low. ShakeAttack maps 1 to
    /// Center, 0 to Up and any other value to Down. It is also passed as the type argument when the
    /// player hits.
    /// </summary>
    public int _AttackPlayer;
    /// <summary>
    /// Cleared when a counted or replayed block starts. CDBlock sets it true once and schedules
    /// FinishIsBlocking, which ends the block only if it is still true.
    /// </summary>
    bool MakeBlockNormal;
    /// <summary>
    /// Read and cleared in FixedUpdate's non-blocking branch. cooldowncheckblock sets it again one
    /// second later.
    /// </summary>
    bool checkblock;
    /// <summary>
    /// Keeps the direction chosen in SetAttack, so EndAttack and EmptyBar pass that direction to
    /// Stats.DefineAttak even if _AttackPlayer changed during the swing.
    /// </summary>
    int TypeActualAttack;

    
    /// <summary>
    /// Set by setNumberCounter. Zero means a full counter depends on Stats.getCountered and the fc
    /// flag. Any other value means that many normal blocks must land first. With 2, the first two
    /// blocked hits go through BlockNormal and the third triggers the full counter.
    /// </summary>
    int NumberBlocksToCounter;
    /// <summary>
    /// Counts normal blocks toward NumberBlocksToCounter; setNumberCounter resets it to 0.
    /// </summary>
    int NumberBlocks;

    public GameObject PosParticleCombo;
    /// <summary>
    /// CheckisHit acts only when this is set and clears it at once, so each set plays the hit
    /// reaction a single time.
    /// </summary>
    bool HitBool;

    /// <summary>
    /// Inspector toggles: FixedUpdate clears each one and runs DebugSpeedAnimation or StartBlock a
    /// single time.
    /// </summary>
    public bool DebugSpeed;
    public bool BlockDebug;

    /// <summary>
    /// Together with the three fields below, stores a hit that arrived while a counted hard-coded
    /// block was starting. cooldowncheck replays it 0.05 s later.
    /// </summary>
    float tempdmg;
    int temptype;
    bool tempfeedback;
    bool tempcritic;

    /// <summary>
    /// Heal amount worked out by LifeSteal and applied 0.75 s later by CooldownCure.
    /// </summary>
    int TempInt;

    /// <summary>
    /// True for 0.5 s after taking damage. A block tap in that window calls TapRenderBlock(1) and
    /// clears it, even when the block itself does not start.
    /// </summary>
    bool Damaged;

    /// <summary>
    /// There are three set-up paths chosen by onboarding state. The StartGame and NavigationDungeon
    /// states use onboarding stats and skip base.Start. Every other state runs base.Start and then
    /// switches Stats to AppController's PlayerStats. All three paths end by clearing the charged
    /// attack.
    /// </summary>
    void Start()
    {
        ChangeTarget();
        if (OnboardingController.instance.OBState == OnBoardingState.StartGame)
        {
            Stats.OnboardingStats(1);
            Stats.StartLevelOnboarding();
        }   
        else if (OnboardingController.instance.OBState == OnBoardingState.NavigationDungeon)
        {
            Stats.OnboardingStats(1);
            Stats.StartLevelOnboarding();
            CombatGameController.instance._UICController.UpdateLifeInit();
        }   
        else
        {
            Stats._currAttackCd = 0;
            base.Start();

            // The starting HP is read from AppController's PlayerStats directly, so it does not
            // depend on the Stats reassignment below.
            int temphp = (int)AppController.instance.PlayerStats.getCRRHP();
            // In cursed dungeons the starting HP is a percentage of gameplay vitality. For
            // example, vitality 200 and _PlayerLife 25 give (int)(200 * 0.25) = 50.
            if (DataManager.instance._DungeonType == DungeonType.Cursed)
            {
                temphp = (int)(AppController.instance.PlayerStats.getVTGameplay() * (DataManager.instance._CursedInfo._PlayerLife / 100f));
            }

            // From here on Stats is AppController's PlayerStats, so StartLevel and the HP write
            // below act on it.
            Stats = AppController.instance.PlayerStats;


        
            Stats.StartLevel();


            // On floor 0 the HP left by StartLevel stands, and no pending boost is applied.
            if (AppController.instance._DInf._Floor != 0)
            {
                Stats._CRRHP = temphp;
                if (DataManager.instance.BoosActive)
                {
                    ApplyBoost();
                }
            }
      
            CombatGameController.instance._UICController.UpdateLifeInit();
   
        }

        // Runs on every path: clears any charged attack and sets the charge multiplier back to 1.
        Stats.CSFC.ChargedAttack = false;
        Stats.CSFC._FCM_Charge = 1;
    }

    /// <summary>
    /// Makes attacking available as soon as a fight starts: it zeroes the attack cooldown, sets
    /// _CanAttack and refreshes the cooldown UI. It also resets the full-counter heal percentage.
    /// </summary>
    public void InitCombat()
    {
        Stats._currAttackCd = 0;
        Stats._CanAttack = true;
        Stats.CSFC.ResetHealPercentatge();
        CombatGameController.instance._UICController.UpdateCooldown();
    }
    /// <summary>
    /// Turns the chosen magic type into a one-time effect. VIT revives with argument 1, and each
    /// other listed type raises its matching BoostStat. An unlisted type changes nothing, but the
    /// boost is still marked as used.
    /// </summary>
    void ApplyBoost()
    {
        switch (DataManager.instance.TypeBoost)
        {
            case TypeMagicMain.VIT:
                Stats.Revive(1);
    
                break;
            case TypeMagicMain.STR:
                Stats.ApplyBoost(BoostStat.Strength);
                break;
            case TypeMagicMain.DEF:
                Stats.ApplyBoost(BoostStat.Defense);
                break;
            case TypeMagicMain.DX:
                Stats.ApplyBoost(BoostStat.Dexterity);
                break;
            case TypeMagicMain.PR:
                Stats.ApplyBoost(BoostStat.Precision);
                break;
            case TypeMagicMain.LCK:
                Stats.ApplyBoost(BoostStat.Luck);
                break;
            case TypeMagicMain.PW:
                Stats.ApplyBoost(BoostStat.Power);
                break;
            case TypeMagicMain.BLCK:
                Stats.ApplyBoost(BoostStat.Block);
                break;
        }

        DataManager.instance.BoosActive = false;
    }

    /// <summary>
    /// Order each tick: debug toggles, base update unless stunned, death check, clearing of block
    /// and hit flags on reaching IDLE, then full-counter cooldowns.
    /// </summary>
    void FixedUpdate()
    {
        if (BlockDebug)
        {
            BlockDebug = false;
            StartBlock();
        }

        if (DebugSpeed)
        {           
            DebugSpeed = false;
            DebugSpeedAnimation();
        }
        
        // While stunned, the whole base update is skipped for this tick.
        if(!_AS.getStun())
            base.FixedUpdate();

        if (!_isDeath)
        {
            // Death is not checked while the Animator's isHit bool is set; a later tick picks it
            // up once isHit is cleared.
            if (!GetComponent<Animator>().GetBool("isHit"))
            {
                CheckisDead();
            }
        }

        // Reaching IDLE while still flagged as blocking ends the block and clears its hit and end
        // bools, so the flag cannot outlast the animation.
        if (Stats._isBlocking)
        {
            if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("IDLE"))
            {
                Stats._isBlocking = false;
                GetComponent<Animator>().SetBool("isHitBlock", false);
                GetComponent<Animator>().SetBool("EndBlocking", false);
            }
        }
        else
        {

            if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("IDLE") && checkblock)
            {
                Stats._CanBlock = true;

                checkblock = false;
                Invoke("cooldowncheckblock", 1);
            }
        }

        // The hit flag is cleared the same way once the Animator returns to IDLE.
        if (Stats._isHitting)
        {
            if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("IDLE"))
            {
                Stats._isHitting = false;
            }
        }

        Stats.CSFC.UpdateCooldowns();
        
    }

    void cooldowncheckblock()
    {
        checkblock = true;
    }

    public void PlayRecievingDamageSFX()
    {
        // Low life means HP at or below 60% of gameplay vitality. With vitality 100, HP 60 counts
        // as low and 61 does not.
        bool lowLife = Stats._CRRHP <= Stats.getVTGameplay() * 0.6f;

        switch (recievingDamageType)
        {
            case DamageType.Smash:
                FmodDungeonController.instance.PlayPlayerRecevingDamageSFX(FmodSFXDungeonEmitterType.PlayerRecievingSmashDamage, lowLife);
                break;
            case DamageType.Cut:
                FmodDungeonController.instance.PlayPlayerRecevingDamageSFX(FmodSFXDungeonEmitterType.PlayerRecievingCutDamage, lowLife);
                break;
            case DamageType.Magic:
                FmodDungeonController.instance.PlayPlayerRecevingDamageSFX(FmodSFXDungeonEmitterType.PlayerRecievingMagicDamage, lowLife);
                break;
        }
    }

    public void DebugSpeedAnimation()
    {
        GetComponent<Animator>().speed = 1;
    }

    public void DeathFalse()
    {
        GetComponent<Animator>().SetBool("isDeath", false);
    }

    /// <summary>
    /// A block can start in one of two ways, and only when onboarding allows Block input and the
    /// player is not stunned. A fresh block needs the player not to be hit or attacking,
    /// CanBlockAgain false, _CanBlock true and no combo. A repeat block follows a counted normal
    /// block in DamageBlocked: it skips the _CanBlock check, starts a 0.5 s InitCooldownBlock
    /// window and sets _isBlocking directly.
    /// </summary>
    public override void StartBlock() {

        if (OnboardingController.instance.CheckInputByOnboarding("Block") && !_AS.getStun())
        {
            // Handles taps within 0.5 s of taking damage before any block check, so it runs even
            // when no block starts.
            if (Damaged){
                CombatGameController.instance.TapRenderBlock(1);
                Damaged = false;
            }



            if (!Stats._isHitting)
            {

               
                if (!Stats._isAttacking && !CanBlockAgain)
                {
                    if (Stats._CanBlock && !Stats._CanCombo)
                    {
                         OnboardingController.instance.CheckTap();

                        AnalyticsController.instance.analyticsData.block_count++;

                        FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.PlayerBeginBlock);



                        Stats._CanBlock = false;

                        InitBlocking();

                        CanBlockAgain = false;

                        // Clears the hit-block, end and blocking bools before raising
                        // InitBlocking, leaving InitBlocking as the only block bool set.
                        GetComponent<Animator>().SetBool("isHitBlock", false);


                        GetComponent<Animator>().SetBool("EndBlocking", false);
                        GetComponent<Animator>().SetBool("isBlocking", false);


                        GetComponent<Animator>().SetBool("InitBlocking", true);
                        Stats.OnceBlock = true;

                        CombatGameController.instance.TapRender();
                    }
                }
                else if (CanBlockAgain && !Stats._isAttacking)
                {
                     OnboardingController.instance.CheckTap();

                    FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.PlayerBeginBlock);

                    InitCooldownBlock = true;
                    Invoke("cooldownBlock", 0.5f);
                    CanBlockAgain = false;
                    Stats._CanBlock = false;
                    Stats.OnceBlock = true;


                    InitBlocking();

                    GetComponent<Animator>().SetBool("isHitBlock", false);
                    GetComponent<Animator>().SetBool("EndBlocking", false);

                    GetComponent<Animator>().SetBool("isBlocking", false);


                    GetComponent<Animator>().SetBool("InitBlocking", true);

                    Stats._isBlocking = true;

                    CombatGameController.instance.TapRender();
                }
            }
        }
    }


    /// <summary>
    /// Only plays the Dodge particle through the PC controller.
    /// </summary>
    public override void ApplyDodge()
    {
        CombatGameController.instance.PC.ExecuteParticle("Dodge");
    }

    void cooldownBlock()
    {
        InitCooldownBlock = false;
    }
    public void ExecutePS(string name)
    {
    }
    


    /// <summary>
    /// Clears InitBlocking and isBlocking before calling EndBlocking, then clears isHitBlock.
    /// </summary>
    protected override void EndAnimHitBlock()
    {
        GetComponent<Animator>().SetBool("InitBlocking", false);
        GetComponent<Animator>().SetBool("isBlocking", false);
        EndBlocking();
        GetComponent<Animator>().SetBool("isHitBlock", false);
    }

    public void SlashActive(string name)
    {
        CombatGameController.instance.PC.ExecuteParticle(name);
    }

    public void ActiveCancel()
    {
        CanCancelAction = true;
    }
    public void Sheathe_PS()
    { 
        CombatGameController.instance.PC.ExecuteParticle("Shreathre");
    }
    /// <summary>
    /// Values 1 and 2 play the center combo swing, 3 the high one and 4 the low one; any other
    /// value only resets the Animator speed. If that direction's bool is already set, its
    /// FullCounter-layer state restarts from time 0. Otherwise all three combo bools are cleared
    /// and only that one is set.
    /// </summary>
    public void StartAnimCombo(int anim)
    {
        // Undoes the speed of 0 that StopAnimationCombo sets.
        GetComponent<Animator>().speed = 1;

        if (anim == 1 || anim == 2)
        {
            if (GetComponent<Animator>().GetBool("ComboAttackCenter"))
            {
                GetComponent<Animator>().Play("FullCounter.ComboAttackCenter", -1, 0f);
            }
            else
            {
                EndAnimCombo();
                GetComponent<Animator>().SetBool("ComboAttackCenter", true);
            }
        }
        else if (anim == 3)
        {
            if (GetComponent<Animator>().GetBool("ComboAttackUp"))
            {
                GetComponent<Animator>().Play("FullCounter.ComboAttackHigh", -1, 0f);
            }
            else
            {
                EndAnimCombo();
                GetComponent<Animator>().SetBool("ComboAttackUp", true);
            }
        }
        else if (anim == 4)
        {
            if (GetComponent<Animator>().GetBool("ComboAttackDown"))
            {
                GetComponent<Animator>().Play("FullCounter.ComboAttackLow", -1, 0f);
            }
            else
            {
                EndAnimCombo();
                GetComponent<Animator>().SetBool("ComboAttackDown", true);
            }
        }
    }
    public void EndAnimCombo()
    {
        GetComponent<Animator>().SetBool("ComboAttackDown", false);
        GetComponent<Animator>().SetBool("ComboAttackUp", false);
        GetComponent<Animator>().SetBool("ComboAttackCenter", false);
    }
    /// <summary>
    /// Calls setCantAttack(false), restores the Animator speed, clears _CanCombo and all combo
    /// direction bools, then swaps isCombo for isFinishCombo.
    /// </summary>
    public void EndCombo()
    {
        CombatGameController.instance.setCantAttack(false);
        GetComponent<Animator>().speed = 1;

        BreakCombo();
        EndAnimCombo();
        GetComponent<Animator>().SetBool("isCombo", false);
        GetComponent<Animator>().SetBool("isFinishCombo", true);
    }

    public void EndFinishCombo()
    {
        CombatGameController.instance.CSystem.StartCooldownCombo();

    }
    /// <summary>
    /// Closes the finishing animation. It restores blocking, ends the attack (TrueAttack inside
    /// resets the attack cooldown unless isHit is set), turns combo back on, and ends the full
    /// counter through EndFullCounter.
    /// </summary>
    public void EndFinishAnimCombo() {
        Stats._CanBlock = true;
        CanBlockAgain = false;
        GetComponent<Animator>().SetBool("InitBlocking", false);
        Stats._isAttacking = false;
        EndAttack();
        GetComponent<Animator>().SetBool("isFinishCombo", false);

        
        CombatGameController.instance.setActiveCombo(true);

        EndFullCounter();
    }


    /// <summary>
    /// Freezes the Animator by setting speed to 0, but only when the controller reports that
    /// attacking is allowed.
    /// </summary>
    public void StopAnimationCombo()
    {
        if (CombatGameController.instance.getCanAttack())
        {
            GetComponent<Animator>().speed = 0;
        }   
    }

    /// <summary>
    /// Used by full counter id 6. It drops every block and hit state, both in Stats and in the
    /// Animator, before raising isCombo.
    /// </summary>
    public void StartCombo()
    {
        Stats._isBlocking = false;
        Stats._CanBlock = false;
        CanBlockAgain = false;
        GetComponent<Animator>().SetBool("isBlocking", false);
        GetComponent<Animator>().SetBool("isHit", false);
        GetComponent<Animator>().SetBool("EndBlocking", false);
        GetComponent<Animator>().SetBool("isHitBlock", false);
        GetComponent<Animator>().SetBool("InitBlocking", false);
        GetComponent<Animator>().SetBool("isCombo", true);
    }


    /// <summary>
    /// Resets the attack cooldown, keeps attacking off and zeroes the block cooldown. Unlike
    /// ResetBool, it leaves the Animator alone.
    /// </summary>
    public void ResetBoolWitch()
    {
        Stats.resetCDAttack();
        Stats._CanAttack = false;
        Stats._CanBlock = true;
        Stats._isBlocking = false;
        Stats._isAttacking = false;
        Stats.Countering = false;
        Stats._currBlockCd = 0;
    }

    /// <summary>
    /// Restores the idle defensive flags and clears EndBlocking. EndFullCounter calls it first.
    /// </summary>
    public void ResetBool()
    {
        Stats._CanBlock = true;
        Stats._isBlocking = false;
        Stats._isAttacking = false;
        Stats.Countering = false;
        GetComponent<Animator>().SetBool("EndBlocking", false);
    }
    /// <summary>
    /// Turns on post-processing and sets _CanCombo, which blocks StartBlock and the hit reaction in
    /// ActiveHit. It then starts the combo system with the cooldown from Stats.getCDCombo.
    /// </summary>
    public void ActivateComboState()
    {
        CombatGameController.instance.ActivatePostProcessing(true);
        Stats._CanCombo = true;
        CombatGameController.instance.InitComboSystem(Stats.getCDCombo());
    }
    public void BreakCombo()
    {
        Stats._CanCombo = false;
    }

    /// <summary>
    /// Deals the player's attack to _target and does nothing when _target is null. Against a
    /// non-trainer enemy, an evasion roll against the enemy's EV comes first. An evaded hit on an
    /// unstunned enemy becomes a zero hit plus a dodge effect. Otherwise setCalculateATT is worked
    /// out against the enemy's defense, its bool marks a critical, and getCalculateATT gives the
    /// damage. Trainer targets get no evasion roll, and their critical only shows a particle.
    /// </summary>
    public override void ApplyDmg()
    {
        bool ImCricit = false;

        if (_target != null)
        {
            if (!_target.GetComponent<Enemy>().Trainer)
            {
                if (Stats.getEvasion(_target.GetComponent<Character>().Stats.GetEV()) && !_target.GetComponent<Character>()._AS.getStun())
                {
               
                    _target.GetComponent<Character>().CheckAttackRecived(0, 0, true, ImCricit, true);
                    _target.GetComponent<Character>().ApplyDodge();   

                    // A dodged charged attack only clears the flag. A landed one below also calls
                    // EndCharge.
                    if (Stats.CSFC.ChargedAttack)
                    {
                        Stats.CSFC.ChargedAttack = false;
                    }   
                }
                else
                {

                    if (Stats.setCalculateATT(_target.GetComponent<Character>().Stats.getDEFGameplay()))
                    {
               
                        ImCricit = true;
                    }

                    ShakeAttack();

                    _target.GetComponent<Character>().CheckAttackRecived((Stats.getCalculateATT()), _AttackPlayer, true, ImCricit, true);

                    if (Stats.CSFC.ChargedAttack)
                    {
                        Stats.CSFC.ChargedAttack = false;
                        Stats.CSFC.EndCharge();
                    }

                }
            }
            else
            {
                if (Stats.setCalculateATT(_target.GetComponent<Character>().Stats.getDEFGameplay()))
                {
               
                    ExecuteParticle("CriticalEnemy");
                }
                    

                ShakeAttack();

                _target.GetComponent<Character>().CheckAttackRecived((Stats.getCalculateATT()), _AttackPlayer, true, false, true);
            }
        }
    }

    /// <summary>
    /// Takes direct damage with no strength and defense scaling; a dmg of 0 or less is ignored. HP
    /// changes with type 3, the amount reported by getDamageReceived is painted, and the base
    /// CheckDeath runs instead of CheckisDead.
    /// </summary>
    public override void SpikeDmg(float dmg, bool critic)
    {
  

        if (dmg > 0)
        {
            if (critic)
            {
               
                ExecuteParticle("CriticalEnemy");
            }
                

            if (!Stats.CalculateCurrentHP(-dmg, 3))
            {
            }
            float auxDamageReceived = Stats.getDamageReceived();

            PaintDamage(auxDamageReceived, false);

            CheckDeath();
        }
    }

    /// <summary>
    /// The coin drop gets each amount capped at 10, with 0 replaced by -1, while AddMoneyHit gets
    /// the uncapped values in gold-then-essence order. For example, gold 14 and essence 0 drop with
    /// essence -1 and gold 10, and add (14, 0).
    /// </summary>
    public void AddGoldEssenceperHit()
    {
        int ExtraEssence = Stats.getExtraEssenceperHit();
        int ExtraGold = Stats.getExtraGoldperHit();

        if (ExtraEssence > 0 || ExtraGold > 0)
        {
            int essen = ExtraEssence;

            if (essen > 10)
            {
                essen = 10;
            }
            int gold = ExtraGold;

            if (gold > 10)
            {
                gold = 10;
            }

            if (essen == 0)
            {
                essen = -1;
            }
            if (gold == 0)
            {
                gold = -1;
            }

            DungeonCombatController.instance._CC.DrophitCoins(_target.transform.position, essen, gold);
            DungeonCombatController.instance.AddMoneyHit(ExtraGold, ExtraEssence);

        }
    }
    /// <summary>
    /// Picks the shake for the current direction: center 1, high 0, anything else low.
    /// </summary>
    void ShakeAttack()
    {
        if (_AttackPlayer == 1)
        {
            Shake("Center");
        }
        else if (_AttackPlayer == 0)
        {
            Shake("Up");
        }
        else
        {
            Shake("Down");
        }
            
    }
    /// <summary>
    /// Every case passes 0.25 as the first argument and varies only the second. An unlisted id uses
    /// 0.075.
    /// </summary>
    void Shake(string id)
    {
        switch (id)
        {
            case "FC":
                AppController.instance.ActivateShake(0.25f, 0.3f);
                break;
            case "FCNormal":
                AppController.instance.ActivateShake(0.25f, 0.3f);
                break;
            case "FCHit":
                AppController.instance.ActivateShake(0.25f, 0.15f);
                break;
            case "Block":
                AppController.instance.ActivateShake(0.25f, 0.15f);
                break;
            case "Damage":
                AppController.instance.ActivateShake(0.25f, 0.07f);
                break;
            case "Center":
                AppController.instance.ActivateShake(0.25f, 0.15f);
                break;
            case "Up":
                AppController.instance.ActivateShake(0.25f, 0.09f);
                break;
            case "Down":
                AppController.instance.ActivateShake(0.25f, 0.2f);
                break;
            default:
                AppController.instance.ActivateShake(0.25f, 0.075f);
                break;
        }
    }
    protected override void PaintMiss()
    {
        CombatGameController.instance.PC.ExecuteParticle("Miss");
    }
    /// <summary>
    /// Works out the attack against the target's defense again on each call and drops the critical
    /// bool. _target must not be null.
    /// </summary>
    public float getDMG()
    {
        Stats.setCalculateATT(_target.GetComponent<Character>().Stats.getDEFGameplay());
        return Stats.getCalculateATT();
    }

    public float getDMG(int PW)
    {
        float DmgwithPW = 0;



        DmgwithPW = getDMG();

        return DmgwithPW;
    }

    public override void ApplyDmg(int PW)
    {
        ApplyDmg();
    }

    /// <summary>
    /// Returns a freshly computed getDMG value. When dmg is true it also sends DMGTotal, not that
    /// value, to the target's EspecialDamageRecived.
    /// </summary>
    public float ApplyDMGCombo(bool dmg, float DMGTotal)
    {
        float auxDMG = getDMG();

        if(dmg)
        {
            _target.GetComponent<Character>().EspecialDamageRecived(DMGTotal);
        }

        return auxDMG;

    }

    /// <summary>
    /// Plays the hit reaction only while the current attack can be cancelled or no attack is
    /// running, and only outside combo and blocking. A cancellable attack shows the Counter
    /// particle, and RestartActions cuts it short.
    /// </summary>
    void ActiveHit()
    {
        if (CanCancelAction || !Stats._isAttacking)
        {

            if (CanCancelAction)
            {
   
                CombatGameController.instance.PC.ExecuteParticle("Counter");
            }



            if (!Stats._CanCombo && !Stats._isBlocking)
            {
                RestartActions();

                // Skipped while isHit is already set, so a second hit does not restart the hit
                // animation.
                if (!GetComponent<Animator>().GetBool("isHit"))
                {
                    GetComponent<Animator>().Play("Hit", 0, 0f);
                    GetComponent<Animator>().SetBool("isHit", true);
                    Stats._currBlockCd = 0;

                    Stats._isBlocking = false;
                    Stats._isHitting = true;

                    CanBlockAgain = false;
                    
                    Stats._CanBlock = false;
                }
            }
        }
    }

    protected override void CheckisHit()
    {
        if (HitBool)
        {

            HitBool = false;
            GetComponent<Animator>().Play("Hit", 0, 0f);
            GetComponent<Animator>().SetBool("isHit", true);
            Stats._currBlockCd = 0;
            Stats._isBlocking = false;
            Stats._isHitting = true;

            CanBlockAgain = false;

            Stats._CanBlock = false;
        }
    }
    /// <summary>
    /// Clears all three direction bools, then commits the attack through TrueAttack.
    /// </summary>
    public override void EndAttack()
    {
        CanCancelAction = false;
        GetComponent<Animator>().SetBool("isAttacking", false);
        GetComponent<Animator>().SetBool("isAttackingLow", false);
        GetComponent<Animator>().SetBool("isAttackingHigh", false);
        TrueAttack();
    }
    /// <summary>
    /// Passes the remembered direction to DefineAttak. An attack cut short by a hit skips the
    /// cooldown reset and the bar change.
    /// </summary>
    void TrueAttack()
    {
        Stats.DefineAttak(TypeActualAttack);
        if (!GetComponent<Animator>().GetBool("isHit"))
        {
            Stats.resetCDAttack();
             CombatGameController.instance._UICController.ChangeBars();
        }
           

        Stats._isAttacking = false;
        Stats._isBlocking = false;
        Stats._CanCombo = false;
    }
    public void EmptyBar()
    {
        Stats.DefineAttak(TypeActualAttack);
        CombatGameController.instance._UICController.EmptyBar();
    }

    /// <summary>
    /// Let r be the enemy's strength over the player's defense. Inside [min, max) the damage is dmg
    /// * r; below min it is max(r - 0.5, 0) * dmg; at or above max it is (1.5 + r) * dmg. Type 1
    /// keeps dmg unchanged. For example, with min 0.8, max 1.2 and dmg 10: r 1.0 gives 10, r 0.6
    /// gives 1, and r 1.5 gives 30.
    /// </summary>
    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        // The boss or normal bounds must be set before they are compared below.
        ChangeDMGFactorValueMaxMin();

        float auxSTR = ((float)_target.GetComponent<Character>().Stats.GetSTRGameplay() / (float)Stats.getDEFGameplay());

        float dmgmitigation;

        if (auxSTR < Stats.GetDamageFactorMax() && auxSTR >= Stats.GetDamageFactorMin())
        {
            dmgmitigation = dmg * auxSTR;
        } else if (auxSTR < Stats.GetDamageFactorMin())
        {
            float temp = (auxSTR - 0.5f);
            if (temp < 0)
            {
                temp = 0;
            }
            dmgmitigation = temp * dmg;
        } else {
            dmgmitigation = (1.5f + auxSTR) * dmg;
        }


        if (type == 1)
        {
            dmgmitigation = dmg;
        }

        // Normal damage applies unless a hard-coded block is pending and the player is not
        // attacking. An active shield turns the hit into a shake and a Blocked particle with no HP
        // loss.
        if (!CombatGameController.instance.BlockHardCoded || Stats._isAttacking)
        {
            if (!_AS.GetisInShield())
            {
                if (!_isDeath)
                {
                    Stats._isBlocking = false;

                    if (!Stats.CalculateCurrentHP(-dmgmitigation, type))
                    {
                    }
                    Damaged = true;
                    Invoke("DamagedFalse", 0.5f);
                    float auxDamageReceived = Stats.getDamageReceived();

                    if (Stats.GetGoodLife())
                    {
                        CombatGameController.instance._UICController.ActivateFadeLife(false);
                    }
                    else
                    {
                        CombatGameController.instance._UICController.ActivateFadeLife(true);
                    }

                    // A hit that asks for feedback plays the hit reaction. If the player can't
                    // block yet and isn't blocking, the block animation ends first.
                    if (feedback && Stats._CanBlock)
                    {
                        ActiveHit();
                    }
                    else if (feedback && !Stats._CanBlock && !Stats._isBlocking)
                    {
                        EndAnimBlock();
                        ActiveHit();
                    }

                    // A zero-damage hit can still start the hit reaction but shows no particle,
                    // shake or number, and skips the death check here.
                    if (dmg > 0)
                    {
                        ExecuteParticle("Damage");
                        Shake("Damage");
                        PaintDamage(auxDamageReceived, critic);
                        CheckisDead();
                    }
                }
            }
            else{
                Shake("Block");
                ExecuteParticle("Blocked");
            }
        }
        else if (CombatGameController.instance.BlockHardCoded && OnboardingController.instance.CheckInputByOnboarding("Block"))
        {
            // With no counter target, the block starts at once. BlockHardCoded is cleared before
            // CheckAttackRecived runs the same hit again, so that call cannot come back into this
            // branch, and the hit now meets the started block.
            if (NumberBlocksToCounter == 0)
            {
                Stats._CanBlock = false;

                InitBlocking();

                CanBlockAgain = false;

                GetComponent<Animator>().SetBool("isHitBlock", false);


                GetComponent<Animator>().SetBool("EndBlocking", false);
                GetComponent<Animator>().SetBool("isBlocking", false);


                GetComponent<Animator>().SetBool("InitBlocking", true);
                Stats.OnceBlock = true;

                CombatGameController.instance.BlockHardCoded = false;

                CheckAttackRecived(dmg, type, feedback, critic, fc);

                CombatGameController.instance.MakedHardcodedBlock = true;

                CombatGameController.instance.TapRender();
            }
            else
            {
                // With a counter target, the block is forced on and the hit is stored in the temp
                // fields. cooldowncheck replays it 0.05 s later.
                CombatGameController.instance.BlockHardCoded = false;
                CombatGameController.instance.MakedHardcodedBlock = true;

                InitCooldownBlock = true;
                Invoke("cooldownBlock", 0.5f);
                CanBlockAgain = false;
                Stats._CanBlock = false;
                Stats.OnceBlock = true;


                InitBlocking();
                Stats._isBlocking = true;

                //Resguardar

                tempdmg = dmg;
                temptype = type;
                tempfeedback = feedback;
                tempcritic = critic;

                GetComponent<Animator>().SetBool("isHitBlock", false);


                GetComponent<Animator>().SetBool("EndBlocking", false);
                GetComponent<Animator>().SetBool("isBlocking", false);


                GetComponent<Animator>().SetBool("InitBlocking", true);

                MakeBlockNormal = false;
                Invoke("cooldowncheck", 0.05f);
            }      
        }
    }

    /// <summary>
    /// Uses the same damage scaling as DamageRecived but has no shield or hard-coded block check;
    /// the hit applies whenever the player is alive.
    /// </summary>
    protected override void DamageRecivedHeavy(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        ChangeDMGFactorValueMaxMin();
        float auxSTR = ((float)_target.GetComponent<Character>().Stats.GetSTRGameplay() / (float)Stats.getDEFGameplay());

        float dmgmitigation;

        if (auxSTR < Stats.GetDamageFactorMax() && auxSTR >= Stats.GetDamageFactorMin())
        {
            dmgmitigation = dmg * auxSTR;
        }
        else if (auxSTR < Stats.GetDamageFactorMin())
        {
            float temp = (auxSTR - 0.5f);
            if (temp < 0)
            {
                temp = 0;
            }
            dmgmitigation = temp * dmg;
        }
        else
        {
            dmgmitigation = (1.5f + auxSTR) * dmg;
        }

        if (type == 1)
        {
            dmgmitigation = dmg;
        }


        if (!_isDeath)
        {
            Stats._isBlocking = false;

            if (!Stats.CalculateCurrentHP(-dmgmitigation, type))
            {
            }

            Damaged = true;
            Invoke("DamagedFalse", 0.5f);
            float auxDamageReceived = Stats.getDamageReceived();

            if (Stats.GetGoodLife())
            {
                CombatGameController.instance._UICController.ActivateFadeLife(false);
            }
            else
            {
                CombatGameController.instance._UICController.ActivateFadeLife(true);
            }

            if (feedback && Stats._CanBlock)
            {
                ActiveHit();
            }
            else if (feedback && !Stats._CanBlock && !Stats._isBlocking)
            {
                EndAnimBlock();
                ActiveHit();
            }

            if (dmg > 0)
            {
                ExecuteParticle("Damage");
                Shake("Damage");
                PaintDamage(auxDamageReceived, critic);
                CheckisDead();
            }
        }
    }

    /// <summary>
    /// Chooses boss or normal damage-factor bounds for the current fight. Each damage path calls it
    /// first.
    /// </summary>
    void ChangeDMGFactorValueMaxMin()
    {
        if (CombatGameController.instance.GetisInBoss())
        {
            Stats.SetDamageFactorMaxBoss();
            Stats.SetDamageFactorMinBoss();
        }
        else
        {
            Stats.SetDamageFactorMaxNormal();
            Stats.SetDamageFactorMinNormal();
        }
    }

    void DamagedFalse()
    {
        Damaged = false;
    }

    /// <summary>
    /// Replays the stored hit with fc forced to true.
    /// </summary>
    void cooldowncheck()
    {
        CombatGameController.instance.TapRender();
        CheckAttackRecived(tempdmg, temptype, tempfeedback, tempcritic, true);
    }

    /// <summary>
    /// Clears every hit and block Animator bool and flag, and zeroes the block cooldown, so
    /// blocking is possible again.
    /// </summary>
    public void EndHitAnim()
    {
        GetComponent<Animator>().SetBool("isBlocking", false);
        GetComponent<Animator>().SetBool("InitBlocking", false);
        GetComponent<Animator>().SetBool("EndBlocking", false);
        GetComponent<Animator>().SetBool("isHit", false);
        GetComponent<Animator>().SetBool("isHitBlock", false);
        Stats._CanBlock = true;

        Stats._isHitting = false;
        Stats._isBlocking = false;
        Stats._currBlockCd = 0;
    }

    /// <summary>
    /// Runs at most once per life because _isDeath is checked. Outside StartGame onboarding, the
    /// death screen opens 3 s later through SetStateDungeon(1); during StartGame, onboarding
    /// handles the death.
    /// </summary>
    public void CheckisDead()
    {
        if (Stats.getCurrentHP() <= 0 && !_isDeath)
        {
            _isDeath = true;
            AnalyticsController.instance.analyticsData.is_player_killed = true;
            GetComponent<Animator>().SetBool("isDeath", true);
            CombatGameController.instance.setActiveCombo(false);
            GetComponent<Animator>().SetBool("isHit", false);
            FmodDungeonController.instance.PlayDie();

            if(OnboardingController.instance.OBState != OnBoardingState.StartGame) {
                Invoke("ActiveScreendDead", 3);
            } else {
                OnboardingController.instance.CheckDeathPlayer();
            }
        }
    }

    public override void ResetBoolAttacks()
    {
        
    }
    /// <summary>
    /// Kills the player without any HP check whenever the dragon-kiss state says so. Unlike
    /// CheckisDead, it records no analytics and plays no die sound.
    /// </summary>
    protected override void CheckDeathKissDragon()
    {
        if (_AS.GetDeathKissDragon())
        {
            _isDeath = true;
            GetComponent<Animator>().SetBool("isDeath", true);
            CombatGameController.instance.setActiveCombo(false);
            GetComponent<Animator>().SetBool("isHit", false);
            Invoke("ActiveScreendDead", 3);
        }
    }

    void ActiveScreendDead()
    {
        CombatGameController.instance.SetStateDungeon(1);
    }


    /// <summary>
    /// Counts down only while no stop is set, attacking isn't yet allowed, no attack is running and
    /// blocking is possible. Each tick takes away fixedDeltaTime. For example, a cooldown of 1.0
    /// with a 0.02 step reaches 0 after about 50 ticks, and the next tick enables attacking, plays
    /// the ready sound and clamps the cooldown to 0.
    /// </summary>
    protected override void CDAttack()
    {
        if (!StopUpdateCD && !Stats._CanAttack && !Stats._isAttacking && Stats._CanBlock)
        {
            CombatGameController.instance._UICController.UpdateCooldown();

            if (Stats._currAttackCd <= 0)
            {


                Stats._CanAttack = true;
                // During StartGame onboarding the ready sound waits until room state 2; outside
                // onboarding it always plays.
                if (OnboardingController.instance.OBState == OnBoardingState.StartGame && OnboardingController.instance.GetRoomState(2))
                {            
                    FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.CooldownAvailable);
                }
                else if (OnboardingController.instance.OBState != OnBoardingState.StartGame)
                {
                    FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.CooldownAvailable);
                }


                CombatGameController.instance._UICController.ChangeImageCenterAttack();

                Stats._currAttackCd = 0;
            }
            else
            {
                Stats._currAttackCd -= Time.fixedDeltaTime;
            }
        }
    }


    /// <summary>
    /// Runs only while blocking with OnceBlock set. When the cooldown runs out, OnceBlock is
    /// cleared, so this step happens once per block. FinishIsBlocking is scheduled 0.25 s later if
    /// MakeBlockNormal was false, and the block ends now unless the hit-block animation is playing.
    /// </summary>
    protected override void CDBlock()
    {
        if (Stats._isBlocking)
        {
            if (Stats.OnceBlock)
            {
                Stats._currBlockCd -= Time.fixedDeltaTime;

                if (Stats._currBlockCd <= 0)
                {
                    Stats.OnceBlock = false;
                    if (!MakeBlockNormal)
                    {
                        MakeBlockNormal = true;
                        Invoke("FinishIsBlocking", 0.25f);

                    }
                    if (!GetComponent<Animator>().GetBool("isHitBlock"))
                    {
                        EndBlocking();
                    }
                   
                }
            }

        }
    }

    /// <summary>
    /// Checks both conditions again after the delay; if either changed in the 0.25 s gap, the block
    /// stays on.
    /// </summary>
    void FinishIsBlocking()
    {
        if (Stats._currBlockCd <= 0 && MakeBlockNormal)
        {
            Stats._isBlocking = false;

        }
    }


    /// <summary>
    /// Outside StartGame onboarding, starting an attack sets every Animator parameter to false
    /// through SetBool and rebinds the Animator, dropping any block, hit or counter state. The
    /// direction is remembered for TrueAttack. A direction other than 0, 1 or 2 sets no attack
    /// bool.
    /// </summary>
    protected override void SetAttack(bool state)
    {
        Stats._isAttacking = state;

        if (state)
        {
            if (OnboardingController.instance.OBState != OnBoardingState.StartGame)
            {
                foreach (AnimatorControllerParameter parameter in GetComponent<Animator>().parameters)
                {
                    GetComponent<Animator>().SetBool(parameter.name, false);
                }

                GetComponent<Animator>().Rebind();
            }
            
            if (_AttackPlayer == 0)
            {
                TypeActualAttack = 0;
                GetComponent<Animator>().SetBool("isAttackingHigh", true);
            }
            else if (_AttackPlayer == 1)
            {
                TypeActualAttack = 1;
                GetComponent<Animator>().SetBool("isAttacking", true);
            }
            else if (_AttackPlayer == 2)
            {
                TypeActualAttack = 2;
                GetComponent<Animator>().SetBool("isAttackingLow", true);
            }
        }
    }

    /// <summary>
    /// Only a cancellable attack is cut short. The direction and block bools clear now, and
    /// EndAttack with its cooldown reset runs 0.05 s later.
    /// </summary>
    public override void RestartActions()
    {
        if (CanCancelAction)
        {
            CanCancelAction = false;
            Invoke("EndAttack", 0.05f);
            GetComponent<Animator>().SetBool("isAttacking", false);
            GetComponent<Animator>().SetBool("isAttackingLow", false);
            GetComponent<Animator>().SetBool("isAttackingHigh", false);
            GetComponent<Animator>().SetBool("InitBlocking", false);
            GetComponent<Animator>().SetBool("EndBlocking", false);
        }
    }

    /// <summary>
    /// Ignored entirely while a full counter is running. With no counter target, a block becomes a
    /// full counter when getCountered is true, the hit carries fc and the target is alive;
    /// otherwise it is a normal block. With a counter target, normal blocks are counted until the
    /// target is reached.
    /// </summary>
    protected override void DamageBlocked(float dmg, bool critic, int type, bool fc)
    {
        ChangeDMGFactorValueMaxMin();
        if (!Stats.Countering)
        {
            if (NumberBlocksToCounter == 0)
            {
                if (Stats.getCountered() && fc && _target != null &&!_target.GetComponent<Enemy>().getDeath())
                {
                    DamageFullCounterBlocked(dmg, type);
                    if (Stats.GetGoodLife())
                    {
                        CombatGameController.instance._UICController.ActivateFadeLife(false);
                    }
                    else
                    {
                        CombatGameController.instance._UICController.ActivateFadeLife(true);
                    }


                    // If the counter damage killed the player, the counter is not started.
                    if (_isDeath)
                    {
                        return;
                    }
                    InitFullCounter();
                    CanBlockAgain = false;
                    EndAnimBlock();
                    Stats._isBlocking = false;
                    Stats._currBlockCd = 0;
                }
                else
                {
                    BlockNormal(dmg, type, critic);
                }
            }
            else
            {
                if (NumberBlocks >= NumberBlocksToCounter)
                {
                    
                    if (_target != null && !_target.GetComponent<Enemy>().getDeath())
                    {
                        DamageFullCounterBlocked(dmg, type);
                        if (Stats.GetGoodLife())
                        {
                            CombatGameController.instance._UICController.ActivateFadeLife(false);
                        }
                        else
                        {
                            CombatGameController.instance._UICController.ActivateFadeLife(true);
                        }


                        if (_isDeath)
                        {
                            return;
                        }
                        InitFullCounter();
                        CanBlockAgain = false;
                        EndAnimBlock();
                        Stats._isBlocking = false;
                        Stats._currBlockCd = 0;
                    }
                }
                else
                {   

                    if(BlockNormal(dmg, type, critic))
                    {

                    }

                    // After a counted block, CanBlockAgain lets StartBlock's repeat path block
                    // again without waiting for _CanBlock.
                    NumberBlocks++;
                    CanBlockAgain = true;
                    MakeBlockNormal = false;
                }
            }
        }
    }

    /// <summary>
    /// Works out chip damage with getDamageBlock from the enemy's attack (cast to int), the raw
    /// dmg, type, ratio and critical flag. Chip of 1 or more costs HP, plays the fail sound and
    /// returns false; otherwise it returns true with the success sound. In both cases the hit-block
    /// animation runs, the attack cooldown bonus is added, and thorns strike back when SPKDMG is
    /// positive.
    /// </summary>
    bool BlockNormal(float dmg, int type, bool critic)
    {
        AnalyticsController.instance.analyticsData.successful_block_count++;
        CombatGameController.instance.TapRenderBlock(0);

        bool Death = false;

        GetComponent<Animator>().speed = 1;

        float auxSTR = ((float)_target.GetComponent<Character>().Stats.GetSTRGameplay() / (float)Stats.getDEFGameplay());


        
        // A hit below 1 skips both chip damage and thorns.
        if (dmg >= 1)
        {
            float BlockDmg = Stats.getDamageBlock((int)_target.GetComponent<Character>().Stats.getCalculateATT(), dmg, type, auxSTR, critic);

            if (BlockDmg >= 1)
            {
                ExecuteParticle("BreakBlock");
                ExecuteParticle("Damage");
               
                if (!Stats.CalculateCurrentHP(-BlockDmg))
                {
                }
                PaintDamage(-(BlockDmg), false);

                if (Stats.GetGoodLife())
                {
                    CombatGameController.instance._UICController.ActivateFadeLife(false);
                }
                else
                {
                    CombatGameController.instance._UICController.ActivateFadeLife(true);
                }

                Death = true;

                CheckisDead();

                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.PlayerBlockFail);
                
            }

            
        }

        if(!Death)
        {
            FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.PlayerBlockSuccess);
        }
        

        MakeBlock = true;

        Stats._currBlockCd = 0;
        ActivateHitBlock();

        AddBonusBlocking();

        if (dmg >= 1 && Stats.GetSPKDMG() > 0)
        {
            _target.GetComponent<Character>().SpikeDmg(Stats.GetDamageSpike(dmg, auxSTR));
            CombatGameController.instance.PC.ExecuteParticleEnemy("ThornDamageNormal");
        }

        if (Death)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Blocked damage during a full counter applies only in fury mode, which means a
    /// strength-to-defense ratio above 1 or an enraged enemy. For example, strength 12 against
    /// defense 10 gives 1.2, which is fury mode. Even then dmg must be at least 1.3 and the chip
    /// from getDamageBlockFC at least 1.
    /// </summary>
    void DamageFullCounterBlocked(float dmg, int type)
    {
        bool furyMode = false;
        float auxSTR = ((float)_target.GetComponent<Character>().Stats.GetSTRGameplay() / (float)Stats.getDEFGameplay());

        if (auxSTR > 1)
        {
            furyMode = true;

        }

        if (_target.GetComponent<Character>().isRage)
        {
            furyMode = true;
        }
        if (furyMode)
        {
            if (dmg >= 1.3f)
            {
                float BlockDmg = Stats.getDamageBlockFC((int)_target.GetComponent<Character>().Stats.getCalculateATT(), dmg, type, auxSTR);


                if (BlockDmg >= 1)
                { 

                    ExecuteParticle("Damage");
                    if (!Stats.CalculateCurrentHP(-BlockDmg))
                    {
                    }

                    PaintDamage(-(BlockDmg), false);
                    CheckisDead();
                }
            }
        }
    }



    /// <summary>
    /// Clears the action flags, refreshes the UI, and raises Alive for 0.5 s. cooldownCombat then
    /// lowers Alive and turns combo back on. HP is not changed here.
    /// </summary>
    public void Revive()
    {
        Stats._isAttacking = false;
        Stats._isBlocking = false;
        Stats._isHitting = false;

        Stats._CanBlock = true;

        Stats._CanAttack = true;

        


        CombatGameController.instance.UpdateUI();

        _isDeath = false;
        GetComponent<Animator>().SetBool("isDeath", false);
        GetComponent<Animator>().SetBool("Alive", true);
        ExecuteParticle("Potion");

        CombatGameController.instance._UICController.ActivateFadeLife(false);

        Invoke("cooldownCombat", 0.5f);
    }

    void cooldownCombat()
    {
        CombatGameController.instance.setActiveCombo(true);
        GetComponent<Animator>().SetBool("Alive", false);
    }

    /// <summary>
    /// A successful block grants an attack cooldown bonus and shows the success UI.
    /// </summary>
    void AddBonusBlocking()
    {
        Stats.SetBonusCDAttack();
        CombatGameController.instance._UICController.Succes();
    }
    public void EndBlockHitAnim()
    {
        GetComponent<Animator>().SetBool("isBlocking", false);
        Stats._CanBlock = true;
    }




    /// <summary>
    /// Sets the direction that SetAttack, ShakeAttack and ApplyDmg read.
    /// </summary>
    public void setAttack(int value)
    {
        _AttackPlayer = value;
    }

    public int getAttack()
    {
        return _AttackPlayer;
    }

    /// <summary>
    /// Most hit and counter methods use _target without a null check, so this must run whenever the
    /// current enemy changes; Start calls it once.
    /// </summary>
    public void ChangeTarget()
    {
        _target = CombatGameController.instance._currentEnemy;
    }


    /// <summary>
    /// Resets the block count along with the target, so each new value starts counting from zero.
    /// </summary>
    public void setNumberCounter(int number)
    {
        NumberBlocksToCounter = number;
        NumberBlocks = 0;
    }
    public void ExecuteParticleCombo(string name)
    {
        CombatGameController.instance._UICController.ExecuteParticleCanvasFC(name);
    }

    public void EnterDungeon()
    {
        GetComponent<Animator>().SetBool("Enter", true);
        GetComponent<Animator>().SetBool("Leave", false);
    }

    /// <summary>
    /// Ends the entry transition on the controller and lowers the Enter bool.
    /// </summary>
    public void EndEnterDungeon()
    {
        CombatGameController.instance.Transition = false;
        GetComponent<Animator>().SetBool("Enter", false);
    }

    #region FullCounter


    /// <summary>
    /// Starts a full counter. It records analytics, marks the player as countering, tells the
    /// enemy, then plays the sound and particle for the stored effect id and raises one of four
    /// animation bools. Id 6 starts a combo instead. An unlisted id gets only the shared steps and
    /// the screen freeze.
    /// </summary>
    void InitFullCounter()
    {
        AnalyticsController.instance.analyticsData.fullcounter_count++;
        FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.PlayerBlockPerfect);
        CombatGameController.instance.TapRenderBlock(2);
        Stats.Countering = true;
        Stats._isBlocking = false;
        Stats._CanBlock = false;
        CanBlockAgain = false;
        GetComponent<Animator>().SetBool("FullCounter", true);
        _target.GetComponent<Enemy>().MakeFC();

        ExecuteParticle("FCGeneric");

        Shake("FCNormal");

        int type = AppController.instance._Elements[5].FullCounter.id;
        // Onboarding's StartGame state always uses the basic counter attack, id 1.
        if (OnboardingController.instance.OBState == OnBoardingState.StartGame)
        {
            type = 1;
        }

        switch (type)
        {

            case 1:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCCounterAttack);
                ExecuteParticle("CounterAttack");
                CounterBasic();
                break;
            case 6:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCWitchTime);
                StartCombo();
                break;
            case 12:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCCharge);
                ExecuteParticle("Charge");
                CounterUP();
                break;
            case 2:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCLifeCounterAttack);
                ExecuteParticle("CounterAttackLife");
                CounterBasic();
                break;
            case 8:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCExtraVelocity);
                ExecuteParticle("ExtraSpeed");
                CounterUP();
                break;
            case 9:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCExtraAttack);
                ExecuteParticle("ExtraDamage");
                CounterUP();
                break;
            case 5:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCHealing);
                CounterUP();
                break;
            case 11:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCDragonKiss);
                CounterUP();
                break;
            case 4:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCLifeSteal);
                ExecuteParticle("StealLife");
                CounterBasic();
                break;
            case 10:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCShield);
                CounterUP();
                break;
            case 13:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCSteal);
                ExecuteParticle("Steal");
                CounterStun();
                break;
            case 7:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCStun);
                ExecuteParticle("FCStunInit");
                CounterStun();
                break;
            case 3:
                FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.FCUltraBlock);
                ExecuteParticle("UltraBlock");
                UltraCounter();
                break;


        }

        AppController.instance.FreezeScreen(0.05f);
    }

    void CounterBasic()
    {
        GetComponent<Animator>().SetBool("CounterBasic", true);
    }
    void CounterUP()
    {
        GetComponent<Animator>().SetBool("PowerUP", true);
    }

    void CounterStun()
    {
        GetComponent<Animator>().SetBool("CounterStun", true);
    }
    void UltraCounter()
    {
        GetComponent<Animator>().SetBool("UltraCounter", true);
    }
    /// <summary>
    /// ResetBool clears the countering flag, and then every full-counter animation bool is lowered.
    /// </summary>
    public void EndFullCounter()
    {
        ResetBool();
        GetComponent<Animator>().SetBool("CounterBasic", false);
        GetComponent<Animator>().SetBool("FullCounter", false);
        GetComponent<Animator>().SetBool("CounterStun", false);
        GetComponent<Animator>().SetBool("PowerUP", false);
        GetComponent<Animator>().SetBool("UltraCounter", false);
    }
    /// <summary>
    /// Applies the gameplay effect for the same id that InitFullCounter animated, so the two
    /// switches have to stay in step. Id 6 has no case here. Ids 1, 2, 3, 4, 7 and 13 also slow the
    /// enemy.
    /// </summary>
    public void CheckEffectFullCounter()
    {

        int type = AppController.instance._Elements[5].FullCounter.id;
        if (OnboardingController.instance.OBState == OnBoardingState.StartGame)
        {
            type = 1;
        }

        switch (type)
        {

            case 1:
                CounterAttack();
                _target.GetComponent<Enemy>().FCLowSpeed();
                break;
            case 12:
                Charge();
                break;
            case 2:
                _target.GetComponent<Enemy>().FCLowSpeed();
                CounterAttackLife();
                break;
            case 8:
                ExtraVelocity();
                break;
            case 9:
                ExtraAttack();
                break;
            case 5:
                Healing();
                break;
            case 11:
                KissOfDragon();
                break;
            case 4:
                _target.GetComponent<Enemy>().FCLowSpeed();
                LifeSteal();
                break;
            case 10:
                Shield();
                break;
            case 13:
                _target.GetComponent<Enemy>().FCLowSpeed();
                Steal();
                break;
            case 7:
                _target.GetComponent<Enemy>().FCLowSpeed();
                Stun();
                break;
            case 3:
                _target.GetComponent<Enemy>().FCLowSpeed();
                UltraBlock();
                break;


        }

        AppController.instance.FreezeScreen(0.05f);
    }

    /// <summary>
    /// Works out the player's attack against the enemy's defense, scales it with
    /// GetCounterAttackDamage, and deals it as direct damage. The enemy is then made cancellable
    /// and knocked into its hit reaction.
    /// </summary>
    void CounterAttack()
    {
        CombatGameController.instance.PC.ExecuteParticleEnemy("FCHitCounterAttack");
        bool critic = Stats.setCalculateATT(_target.GetComponent<Character>().Stats.getDEFGameplay());
        if (critic)
        {
            ExecuteParticle("CriticalEnemy");
        }
            

        CombatGameController.instance.PC.ExecuteParticleEnemy(1);
        Shake("FCHit");
        _target.GetComponent<Character>().SpikeDmg(Stats.CSFC.GetCounterAttackDamage(Stats, Stats.getCalculateATT()), critic);
        _target.GetComponent<Enemy>().CheckFCEffect();
        _target.GetComponent<Character>().CanCancelAction = true;
        _target.GetComponent<Enemy>().ActiveHit();
    }
    /// <summary>
    /// Like CounterAttack, but its damage from GetCounterAttackLifeDamage does not depend on a
    /// fresh attack roll, and no critical is passed.
    /// </summary>
    void CounterAttackLife()
    {
        _target.GetComponent<Character>().CanCancelAction = true;
        _target.GetComponent<Enemy>().ActiveHit();
        CombatGameController.instance.PC.ExecuteParticleEnemy("FCHitLifeCounter");
        Shake("FCHit");
        _target.GetComponent<Character>().SpikeDmg(Stats.CSFC.GetCounterAttackLifeDamage(Stats));
        _target.GetComponent<Enemy>().CheckFCEffect();
    }

    /// <summary>
    /// Shows weapon effect 1 and starts the extra-speed buff on the player's stats.
    /// </summary>
    void ExtraVelocity()
    {
        Shake("FCHit");
        CombatGameController.instance.PC.ActivateWeaponPS(1);
        Stats.CSFC.InitExtraVelocity(Stats);
    }

    /// <summary>
    /// Shows weapon effect 2 and starts the extra-strength buff.
    /// </summary>
    void ExtraAttack()
    {
        Shake("FCHit");
        CombatGameController.instance.PC.ActivateWeaponPS(2);
        Stats.CSFC.InitExtraSTR(Stats);
    }

    /// <summary>
    /// A frozen-cure state replaces the heal with a FrozenHeal particle.
    /// </summary>
    void Healing()
    {

        Shake("FCHit");

        if (CombatGameController.instance._player.GetComponent<Character>()._AS.getFrozenCure())
        {
            CombatGameController.instance.PC.ExecuteParticle("FrozenHeal");
        }
        else
        {
            executeAbility("AddLife", (int)Stats.CSFC.GetHealing(Stats));
        }
    }

    /// <summary>
    /// Shows weapon effect 0 and sets the charge multiplier for the next attack.
    /// </summary>
    void Charge()
    {

        Shake("FCHit");
        CombatGameController.instance.PC.ActivateWeaponPS(0);
        Stats.CSFC.SetChargeMultiplier(Stats);
    }

    /// <summary>
    /// Stacks the number of dragon kisses given by the full-counter stats onto the enemy.
    /// </summary>
    void KissOfDragon()
    {

        ExecuteParticle("KissDragonFC");
        _target.GetComponent<Character>().AddDragonKiss(Stats.CSFC.GetNumberKissesofDragon(Stats), false);
    }


    /// <summary>
    /// Deals 55% of the counter-attack damage and heals from that amount after 0.75 s. For example,
    /// counter damage 40 deals 22, and the heal stored in TempInt is computed from 22.
    /// </summary>
    void LifeSteal()
    {
        _target.GetComponent<Character>().CanCancelAction = true;
        _target.GetComponent<Enemy>().ActiveHit();
        CombatGameController.instance.PC.ExecuteParticleEnemy("FCHitLifeSteal");
        _AttackPlayer = 1;
        int Temp = _AttackPlayer;
        CombatGameController.instance.PC.ExecuteParticleEnemy(1);
        Shake("FCHit");

        bool critic = Stats.setCalculateATT(_target.GetComponent<Character>().Stats.getDEFGameplay());


        if(critic)
            ExecuteParticle("CriticalEnemy");

        float auxDMG = 0.55f * Stats.CSFC.GetCounterAttackDamage(Stats, Stats.getCalculateATT());

        _target.GetComponent<Character>().SpikeDmg(auxDMG, critic);
        TempInt = (int)Stats.CSFC.GetLifeStealHealth(auxDMG, Stats, critic);

        Invoke("CooldownCure", 0.75f);


        _AttackPlayer = Temp;

        _target.GetComponent<Enemy>().CheckFCEffect();
    }

    /// <summary>
    /// Applies the heal stored by LifeSteal unless a frozen-cure state blocks it.
    /// </summary>
    void CooldownCure()
    {
        if (CombatGameController.instance._player.GetComponent<Character>()._AS.getFrozenCure())
        {
            CombatGameController.instance.PC.ExecuteParticle("FrozenHeal");
        }
        else
        {
            executeAbility("AddLife", (int)TempInt);
        }
    }

    /// <summary>
    /// Gives the player the number of shield charges from the full-counter stats; the hits those
    /// shields absorb are handled in DamageRecived.
    /// </summary>
    void Shield()
    {
        Shake("FCHit");
        _AS.ActiveState("Shield", Stats.CSFC.GetNumberShields(Stats), true);
    }

    /// <summary>
    /// Steals money worth at most 15 and adds it as gold only; the coin drop passes -1 for essence.
    /// </summary>
    void Steal()
    {
        Shake("FC");
        int mons = (int)Stats.CSFC.GetMonsSteal(Stats);

        if (mons > 15)
        {
            mons = 15;
        }

        DungeonCombatController.instance._CC.DrophitCoins(_target.transform.position, -1, mons);
        DungeonCombatController.instance.AddMoneyHit(mons, 0);
    }

    /// <summary>
    /// Stuns the enemy for the time from GetStunTime, after putting it into a cancellable hit
    /// reaction.
    /// </summary>
    void Stun()
    {
        _target.GetComponent<Character>().CanCancelAction = true;
        Shake("FC");
        CombatGameController.instance.PC.ExecuteParticleEnemy("StunFC");
        _target.GetComponent<Enemy>().ActiveHit();
        _target.GetComponent<Character>()._AS.ActiveState("Stun", Stats.CSFC.GetStunTime(Stats), false);
    }

    /// <summary>
    /// The roles are swapped here: the enemy's attack is worked out against the player's defense,
    /// and that attack feeds GetUltraBlockDamage, which is dealt back to the enemy.
    /// </summary>
    void UltraBlock()
    {
        _target.GetComponent<Character>().CanCancelAction = true;
        _target.GetComponent<Enemy>().ActiveHit();
        CombatGameController.instance.PC.ExecuteParticleEnemy("FCHitUltraBlock");
        bool critic = _target.GetComponent<Character>().Stats.setCalculateATT(Stats.getDEFGameplay());

        if (critic)
        {
            ExecuteParticle("CriticalEnemy");
        }

        float auxSTR = ((float)_target.GetComponent<Character>().Stats.GetSTRGameplay() / (float)Stats.getDEFGameplay());

        CombatGameController.instance.PC.ExecuteParticleEnemy(1);
        Shake("FCHit");

        _target.GetComponent<Character>().SpikeDmg((Stats.CSFC.GetUltraBlockDamage(Stats, _target.GetComponent<Character>().Stats.getCalculateATT(), auxSTR)), critic);

        _target.GetComponent<Enemy>().CheckFCEffect();
    }
  #endregion
}
