/*
 * A boss enemy that picks among a touch attack, a shot, a wheeze and a penetrating attack. The
 * odds and attack cooldown depend on a phase that CheckFase raises from 1 to 3 as health falls,
 * checked after each damage taken. Animator bools start each move, and End methods finish it by
 * clearing the bool, StopUpdate and _isAttacking and resetting the attack cooldown. Damage from
 * ApplyDmg and ApplyDmgPenetration is followed 0.05 s later by a check of the player's block and
 * counter, which may stun the player or light one of three spheres; in phase 3, three spheres
 * trigger an ultimate. Separately, a fog timer turns on repeating damage until the ultimate or a
 * critical clears it.
 */
using UnityEngine;

public class YukiOnna : Enemy
{
    public GameObject Bullet;
    public GameObject BulletPos;
    public GameObject PSWheeze;
    /// <summary>
    /// Lit one per unanswered penetration hit; indexes 0 to 2 are used, so the array needs at least
    /// three entries.
    /// </summary>
    public GameObject[] Spheres;
    public GameObject PSUlti;
    public GameObject FogDamage;
    /// <summary>
    /// True from ActivationFog until DesactivationFog; while true, Update pauses the countdown and
    /// SetDamage keeps repeating.
    /// </summary>
    private bool FogActive;
    public bool MakingTouch;
    /// <summary>
    /// Counts touch hits the player neither blocked nor countered. It carries over across attacks
    /// and phases and goes back to 0 only when it reaches 3 and stuns.
    /// </summary>
    public int CounterTocuh;
    public bool MakingWheeze;
    public bool MakingPenetrationAtck;
    /// <summary>
    /// Cut-offs on a 0 to 99 roll, checked in the order touch, shoot, wheeze, each branch taking
    /// rolls from the previous cut-off up to its own. Phase 1 reads only probabilityAttackBase;
    /// CheckFase overwrites all three at each phase change.
    /// </summary>
    public int probabilityAttackBase=70;
    public int probabilityShoot = 30;
    /// <summary>
    /// Read only in phase 3; until CheckFase sets it, it holds 0 or an inspector value.
    /// </summary>
    public int probabilityWheeze;
    /// <summary>
    /// Runs 1 to 3, only rises, and is changed only by CheckFase.
    /// </summary>
    public int Fase = 1;
    public int NumberSpheres;
    /// <summary>
    /// Seconds until the fog turns on. Update counts it down only while FogActive is false, and
    /// DesactivationFog sets it back to 8.
    /// </summary>
    private float TimeFog = 8;
    // Start is called before the first frame update
    void Start()
    {
        base.Start();



        // Phase-1 cooldown speed; CheckFase sets 0.5 for phases 2 and 3.
        Stats.SetVelocityCD(2);
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();

      
        // Once TimeFog reaches 0, ActivationFog sets FogActive, so the countdown stops and TimeFog
        // stays at or below 0 until reset. Example: fog turns on 8 s in, first deals damage at 13
        // s, then every 5 s.
        if (!FogActive)
        {
            TimeFog -= Time.deltaTime;

            if (TimeFog <= 0)
            {
                ActivationFog();
            }
        }

    }   

    protected override void ChangeColorDificulty()
    {        
        // Keeps the renderer's first two materials and replaces the third with a copy loaded from
        // EnemiesMaterial/NameEnemy/Dificulty. The renderer needs at least two materials, and any
        // beyond three are dropped when the array is assigned.
        Material[] mats = new Material[3];
        mats[0] = this.Skeleton.GetComponent<SkinnedMeshRenderer>().materials[0];
        mats[1] = this.Skeleton.GetComponent<SkinnedMeshRenderer>().materials[1];
        mats[2] = Instantiate(Resources.Load("EnemiesMaterial/" + NameEnemy + "/" + Dificulty, typeof(Material))) as Material;
        this.Skeleton.GetComponent<SkinnedMeshRenderer>().materials = mats;
    }
    protected override void  EnemyAttack()
    {
        // Integer Random.Range excludes its upper bound, so the roll is 0 to 99 and a cut-off of X
        // covers X rolls.
        int numberattack = Random.Range(0, 100);

        Stats._isAttacking = true;
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);

        // The flags describe only the attack now chosen; CheckStun and CheckAddUltiSphere read
        // them when its damage lands.
        MakingTouch = false;
        MakingWheeze = false;
        MakingPenetrationAtck = false;


        // The ultimate skips the roll whenever CheckMakeUlti passes.
        if (CheckMakeUlti())
        {
            MakeUlti();
        }
        else
        {
            // Default values: rolls 0 to 69 touch (70%), 70 to 99 shoot (30%).
            if (Fase == 1) {
                if (numberattack < probabilityAttackBase)
                {
                    MakingTouch = true;
                    AddAttack();
                }
                else
                {
                    InitShoot();
                }
            }
            else if(Fase == 2) {
                // With phase-2 values 40, 70 and 100: rolls 0 to 39 touch, 40 to 69 shoot, 70 to
                // 99 wheeze. probabilityWheeze is not read in this branch.
                if (numberattack < probabilityAttackBase)
                {
                    MakingTouch = true;
                    AddAttack();
                }
                else if (numberattack < probabilityShoot)
                {
                    InitShoot();
                }
                else
                {
                    MakingWheeze = true;
                    ActivateWheeze();                    
                }
            }
            else if (Fase == 3)
            {
                // With phase-3 values 30, 50 and 70: 0 to 29 touch (30%), 30 to 49 shoot (20%), 50
                // to 69 wheeze (20%), 70 to 99 penetration (30%).
                if (numberattack < probabilityAttackBase)
                {
                    MakingTouch = true;
                    AddAttack();
                }
                else if (numberattack < probabilityShoot)
                {
                    InitShoot();
                }
                else if (numberattack < probabilityWheeze)
                {
                    MakingWheeze = true;
                    ActivateWheeze();
                }
                else
                {
                    MakingPenetrationAtck = true;
                    InitAttackPenetration();
                }
            }
        }        
    }

    private void InitShoot()
    {
        GetComponent<Animator>().SetBool("isShooting", true);
    }

    public void Shooting()
    {
        // The target is set on the Bullet object before the copy is made. StopUpdate stays true
        // until EndShootAnim clears it.
        Bullet.GetComponent<ProjLoop>()._target = this;
        StopUpdate = true;
        GameObject.Instantiate(Bullet, BulletPos.transform.position, BulletPos.transform.rotation);
    }

    public void EndShootAnim()
    {
        // The same closing steps appear in EndWheeze, EndAttackPenetration and EndUlti.
        this.GetComponent<Animator>().SetBool("isShooting", false);

        StopUpdate = false;

        Stats.resetCDAttack();
        Stats._isAttacking = false;
    }

    public override void ActiveHit()
    {
        // Hits are ignored once CanCancelBlocked is set, after death, and during an attack unless
        // CanCancelAction opens a window.
        if (!CanCancelBlocked)
        {
            if (!DeathBool)
            {
                if (!Stats._isAttacking || CanCancelAction)
                {
                    // A hit in the cancel window ends the current attack at once and consumes the
                    // window by setting CanCancelBlocked, so later calls stop at the first check.
                    if (CanCancelAction)
                    {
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
                    

                    // Inside a combo the hit reaction is skipped and the running animation keeps
                    // its bools.
                    if (!isinCombo)
                    {
                        StopUpdate = false;
                        GetComponent<Animator>().SetBool("isAttacking", false);
                        GetComponent<Animator>().SetBool("isShooting", false);
                        GetComponent<Animator>().SetBool("isAttackPen", false);
                        GetComponent<Animator>().SetBool("isEvade", false);

                        this.GetComponent<Animator>().SetBool("isHit", true);
                    }
                }
            }
        }
    }

    void CheckStun()
    {
        if (MakingTouch)
        {
            // Blocked or countered touches neither add to nor reset the count. Example: hit,
            // block, hit, hit stuns on the third unanswered hit and sets the count back to 0.
            if (!_target.GetComponent<Character>().Stats._isBlocking && !_target.GetComponent<Player>().Stats.Countering)
            {
                CounterTocuh++;
                if (CounterTocuh == 3)
                {
                    CounterTocuh = 0;
                    ApplyStun();
                }
            }
        }
        else if (MakingWheeze)
        {
            // An unanswered wheeze stuns at once, with no count.
            if (!_target.GetComponent<Character>().Stats._isBlocking && !_target.GetComponent<Player>().Stats.Countering)
            {
                ApplyStun();
            }
            else if (_target.GetComponent<Player>().Stats.Countering && Fase == 2)
            {
                _AS.ActiveState("Stun", 5, false);
            }
            
        }
    }

    public override void ApplyDmg()
    {
        base.ApplyDmg();

        // Invoke runs CheckStun 0.05 s after the base damage, reading the target's block and
        // counter flags at that moment.
        Invoke("CheckStun", 0.05f);
    }

    public override void ApplyDmgPenetration()
    {
        base.ApplyDmgPenetration();

        // Same 0.05 s delay before CheckAddUltiSphere reads the counter flag.
        Invoke("CheckAddUltiSphere", 0.05f);
    }
    private void ApplyStun()
    {
        // _AS here is this enemy's own state, so the player is never stunned while this enemy is
        // stunned.
        if (!_AS.getStun())
        {
            _target.GetComponent<Character>()._AS.ActiveState("Stun", 5, true);
        }
    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        // Phase 1 always takes the damage. From phase 2, magic damage triggers an evade instead of
        // harm when GetCanEvade passes or a cancel window is open.
        if (Fase > 1)
        {
            if (type == (int)Character.DMGTtype.Magic && GetCanEvade())
            {
                InitEvade();
            }
            else if(type == (int)Character.DMGTtype.Magic && CanCancelAction)
            {
                InitEvade();
            }
            else
            {
                base.DamageRecived(dmg, type, feedback, critic, fc);
            }
        }
        else
        {
            base.DamageRecived(dmg, type, feedback, critic, fc);
        }

        // CheckFase runs after every call, even when the damage was evaded and health did not
        // change.
        CheckFase();
    }

    private void CheckFase()
    {
        // Moves at most one phase per call and never back. Example: if getVTGameplay() returns
        // 1000, phase 2 starts at _CRRHP 750 or less and phase 3 at 250 or less.
        if (Fase == 1)
        {
            // A single hit that drops health to 25% or below moves to phase 2 for now; the next
            // damage then moves to phase 3.
            if (Stats._CRRHP <= Stats.getVTGameplay() * 0.75f)
            {
                Fase = 2;

                Stats.SetVelocityCD(0.5f);
                probabilityAttackBase = 40;
                probabilityShoot = 70;
                probabilityWheeze = 100;
            }
        }
        else if (Fase == 2)
        {
            if (Stats._CRRHP <= Stats.getVTGameplay() * 0.25f)
            {
                Fase = 3;

                Stats.SetVelocityCD(0.5f);
                probabilityAttackBase = 30;
                probabilityShoot = 50;
                probabilityWheeze = 70;
            }
        }
    }

    private void ActivateWheeze()
    {
        GetComponent<Animator>().SetBool("isWheeze", true);
    }

    public void ActivatePSWheeze()
    {
        PSWheeze.SetActive(true);
    }

    public void EndWheeze()
    {
        this.GetComponent<Animator>().SetBool("isWheeze", false);

        StopUpdate = false;

        Stats.resetCDAttack();
        Stats._isAttacking = false;
    }

    private void InitEvade()
    {
        // Clears every attack bool so only the evade plays; StopUpdate stays true until EndEvade
        // in phase 2 or EndAttackPenetration in phase 3.
        GetComponent<Animator>().SetBool("isAttacking", false);
        GetComponent<Animator>().SetBool("isShooting", false);
        GetComponent<Animator>().SetBool("isAttackPen", false);
        GetComponent<Animator>().SetBool("isEvade", true);
        StopUpdate = true;
    }
    private void EndEvade()
    {
        // Phase 2 simply resumes. Phase 3 turns the evade into a penetration attack, which clears
        // isEvade itself.
        if(Fase == 2)
        {
            GetComponent<Animator>().SetBool("isEvade", false);
            StopUpdate = false;
        }
        else if(Fase == 3)
        {
            InitAttackPenetration();
        }
    }

    private bool GetCanEvade()
    {
        // Evasion is refused during touch, wheeze or shot, or while this enemy is stunned;
        // isAttackPen and isUlti are not checked.
        if (GetComponent<Animator>().GetBool("isAttacking") || GetComponent<Animator>().GetBool("isWheeze") || GetComponent<Animator>().GetBool("isShooting") || _AS.getStun())
        {
            return false;
        }
        else
            return true;

    }

    public void InitAttackPenetration()
    {
        // MakingPenetrationAtck is not set here, so a penetration started from EndEvade lights a
        // sphere only if the last EnemyAttack roll chose penetration.
        GetComponent<Animator>().SetBool("isAttackPen", true);
        GetComponent<Animator>().SetBool("isEvade", false);
    }
    
    public void EndAttackPenetration()
    {
        StopUpdate = false;

        Stats.resetCDAttack();
        Stats._isAttacking = false;

        GetComponent<Animator>().SetBool("isAttackPen", false);
    }

    private void AddingUltiSphere()
    {
        Spheres[NumberSpheres].SetActive(true);
    }

    private void CheckAddUltiSphere()
    {
        // A sphere is lit only when the penetration attack lands uncountered.
        if (!_target.GetComponent<Player>().Stats.Countering && MakingPenetrationAtck && NumberSpheres < 3)
        {
            AddingUltiSphere();
            // The count stops at 3; only the ultimate, which needs exactly 3, sets it back to 0.
            NumberSpheres++;
        }
    }
    private bool CheckMakeUlti()
    {
        // Penetration attacks start only in phase 3, so spheres fill only there; the ultimate
        // needs exactly three.
        if(Fase != 3)
        {
            return false;
        }
        else
        {
            if(NumberSpheres == 3)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    private void MakeUlti()
    {
        // Hides the three spheres and restarts the count, so charging for the next ultimate begins
        // from zero.
        for (int i = 0; i < 3; i++)
        {
            Spheres[i].SetActive(false);
        }

        NumberSpheres = 0;
        PSUlti.SetActive(true);
        GetComponent<Animator>().SetBool("isUlti", true);
    }

    public void ApplyDmgUlti()
    {
        // The ultimate's hit also ends the fog, restarting its 8 s countdown.
        DesactivationFog();
        ApplyDmgBossPercentage(5f);
    }

    public void EndUlti()
    {
        PSUlti.SetActive(false);

        StopUpdate = false;

        Stats.resetCDAttack();
        Stats._isAttacking = false;

        this.GetComponent<Animator>().SetBool("isUlti", false);

        // After the ultimate, the target gets the FrozenCure state with 10.
        _target.GetComponent<Character>()._AS.ActiveState("FrozenCure", 10, true);
    }

    private void ActivationFog()
    {
        FogActive = true;
        FogDamage.SetActive(true);
        // The first fog damage comes 5 s after the fog appears.
        Invoke("SetDamage", 5f);
    }

    private void DesactivationFog()
    {
        // A pending SetDamage still fires but stops because FogActive is false. The next fog needs
        // 8 s, longer than that 5 s wait, so two damage chains never overlap.
        FogActive = false;
        FogDamage.SetActive(false);
        TimeFog = 8;
    }

    public override void MakeCritical()
    {
        // Overrides without calling the base, so a critical here only clears the fog.
        DesactivationFog();
    }

    void SetDamage()
    {
        if (FogActive)
        {
            // Repeats every 5 s until FogActive turns false.
            ApplyDmgBossPenetration(10);
            Invoke("SetDamage", 5);
        }
    }
    
    protected override void Death()
    {
        SetFalseAllBools();
        // Rebind resets the Animator to its defaults, so isDeath starts from a clean state rather
        // than from a running attack.
        GetComponent<Animator>().Rebind();

        NoApplyDeath = true;
        // DeathBool makes ActiveHit ignore hits during the 1.5 s before Enemy's Death runs through
        // CooldownDeath.
        DeathBool = true;
        GetComponent<Animator>().SetBool("isDeath", true);

        Invoke("CooldownDeath", 1.5f);
    }
    void CooldownDeath()
    {
        base.Death();
    }
}
