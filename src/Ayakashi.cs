/*
 * A water boss that picks among three attacks, plus an ultimate in its second phase, and changes
 * those odds as fights go on. EnemyAttack rolls 0–99 against cumulative probability thresholds.
 * Animator events then call the public methods (Shooting, Wall, InvokeSpheres, ApplyDmgUlti and
 * the End* methods) to carry each attack out and release StopUpdate. The wall state lasts a set
 * number of attack turns and temporarily rewrites the odds. Charging the ultimate spawns spheres.
 * Each hit of a matching slash type removes one sphere; clearing them all cancels the ultimate. If
 * spheres remain after the countdown, the wave fires.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AyakashiSphere
{
    public GameObject Sphere;
    public SlashType TypeAttack;
}

public class Ayakashi : Enemy
{
    private int CounterWall;
    bool Fase2 = false;

    public bool ChargingUlti = false;
    public int CounterUlti;
    bool MakingTaleAttack;

    public GameObject Bullet;
    public GameObject BulletPos;
    public GameObject Sphere;

    [Header("SpherePosition")]
    public GameObject PositionUp;
    public GameObject PositionCenter;
    public GameObject PositionDown;

    public List<AyakashiSphere> ListSphere = new List<AyakashiSphere>();

    [Header("PS")]
    public GameObject WaterWall;
    public GameObject Wave;

    public bool DebugSpheres = false;
    public bool onceAttack = false;

    public int probability_TailAttack = 30;
    public int probability_ShootAttack = 40;
    public int probability_Wall = 30;

    private void Awake()
    {
        // In dungeon scene id 4 the boss spawns at the controller's special spawn point and is
        // scaled up; Death also picks a different animation there.
        if (Database.instance.dungeonModel.id_dungeon_scene == 4)
        {
            transform.position = DungeonCombatController.instance._spawnEnemyPositionEspecial.position;
            transform.localScale = new Vector3(3.25f, 3.25f, 3.25f);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        Stats.SetVelocityCD(1.5f);
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();

        // Debug switch: fires the ultimate's 65 damage once, then turns itself off.
        if (DebugSpheres)
        {
            cooldownWave();
            DebugSpheres = false; 
        }

        // StopUpdate is cleared on every frame while the ultimate is charging, so normal updates
        // keep running during the countdown.
        if (ChargingUlti && CounterUlti >0 )
        {
            StopUpdate = false;
        }
    }

    protected override void ChangeColorDificulty()
    {
        // The body and the tail each get their own per-difficulty material, loaded from
        // EnemiesMaterial/<NameEnemy>/<Dificulty> and the same path with "_tail".
        Material[] m = new Material[2];
        m[0] = Instantiate(Resources.Load("EnemiesMaterial/" + NameEnemy + "/" + Dificulty.ToString(), typeof(Material))) as Material;
        m[1] = Instantiate(Resources.Load("EnemiesMaterial/" + NameEnemy + "/" + Dificulty.ToString()+"_tail", typeof(Material))) as Material;
        Skeleton.GetComponent<SkinnedMeshRenderer>().materials = m;
    }


    protected override void EnemyAttack()
    {
        // onceAttack lets only one attack start per second; a repeat call within that time just
        // resets the attack cooldown.
        if (!onceAttack)
        {
            onceAttack = true;
            Invoke("CooldownOnceAttack", 1f);

            MakingTaleAttack = false;
            // The roll is 0–99. With the phase‑1 defaults (30/40/30): 0–29 is the tail attack,
            // 30–69 shoots, and 70–99 raises the wall.
            int valueAttack = Random.Range(0, 100);

            Stats._isAttacking = true;

            CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);

            StopUpdate = true;

            if (!ChargingUlti)
            {
                if (!Fase2)
                {
                    if (valueAttack <probability_TailAttack)
                    {
                        MakingTaleAttack = true;
                        AddAttack();
                    }
                    else if (valueAttack < probability_TailAttack + probability_ShootAttack)
                    {
                        ShootWater();
                    }
                    else
                    {
                        ActivateWall();
                    }
                }
                else
                {
                    // With the phase‑2 values set by CheckFase (30/30/10): 0–29 is the tail, 30–59
                    // shoots, 60–69 raises the wall, and 70–99 starts the ultimate.
                    if (valueAttack < probability_TailAttack)
                    {
                        MakingTaleAttack = true;
                        AddAttack();
                    }
                    else if (valueAttack < probability_TailAttack + probability_ShootAttack)
                    {
                        ShootWater();
                    }
                    else if (valueAttack < probability_TailAttack + probability_ShootAttack +probability_Wall)
                    {
                        ActivateWall();
                    }
                    else
                    {
                        ActivateUlti();
                    }
                }
            }
            else
            {
                // While charging, each attack turn only counts down. At zero the wave is released;
                // otherwise the boss resumes and its cooldown restarts.
                CounterUlti--;

                if (CounterUlti==0)
                {
                    MakeUlti();
                }
                else
                {
                    StopUpdate = false;
                    Stats.resetCDAttack();
                }
            }
            // Runs on every accepted attack turn, whatever the choice was, so the wall's lifetime
            // is counted in attack turns.
            CheckWallTime();
        }
        else
        {
            Stats.resetCDAttack();
        }
    }
    void CooldownOnceAttack()
    {
        onceAttack = false;
    }
    void CheckWallTime()
    {
        // Wall sets the counter to 2, so the wall comes down 3 s after the second attack turn that
        // follows it.
        if (CounterWall>0)
        {
            CounterWall--;

            if (CounterWall == 0)
            {
                Invoke("FinishingWall", 3);
            }
        }
    }
    void CheckFase()
    {
        // Phase 2 starts once current HP is at or below half the VT value; for example, VT 1000
        // and HP 500 or less. Each later call sets the phase‑2 odds again.
        if (Stats._CRRHP<= Stats.getVTGameplay() * 0.5f)
        {
            Fase2 = true;
            probability_TailAttack = 30;	
            probability_ShootAttack = 30;
            probability_Wall = 10;
        }
    }
    void ShootWater()
    {
        GetComponent<Animator>().SetBool("isShooting", true);
    }
    /// <summary>
    /// Skipped after death. The prefab's _target is set before Instantiate, so the spawned copy
    /// carries this boss as its owner.
    /// </summary>
    public void Shooting()
    {
        if (!DeathBool)
        {
            Stats.resetCDAttack();
            Bullet.GetComponent<ProjLoop>()._target = this;
            Instantiate(Bullet,BulletPos.transform.position, BulletPos.transform.rotation);
        }
    }
    public void EndShoot()
    {
        Stats.resetCDAttack();
        StopUpdate = false;
        Stats._isAttacking = false;
        GetComponent<Animator>().SetBool("isShooting", false);
    }

    void ActivateWall()
    {
        GetComponent<Animator>().SetBool("isWall", true);
    }
    public void ActivePSWall()
    {
        WaterWall.SetActive(true);
    }
    /// <summary>
    /// While the wall is up the tail attack is removed. In phase 1 every roll (0–99 &lt; 100)
    /// shoots; in phase 2, 0–49 shoots and 50–99 goes to the ultimate, since the wall's own chance
    /// is 0.
    /// </summary>
    public void Wall()
    {
        Stats._isBlocking = true;
        CounterWall = 2;
        if (!Fase2)
        {
            probability_TailAttack = 0;
            probability_ShootAttack = 100;
        }
        else
        {
            probability_TailAttack = 0;
            probability_ShootAttack = 50;
            probability_Wall = 0;
        }
    }
    public void EndWall()
    {
        Stats.resetCDAttack();
        StopUpdate = false;
        GetComponent<Animator>().SetBool("isWall", false);
    }
    /// <summary>
    /// Puts back the default odds for whichever phase is current.
    /// </summary>
    void FinishingWall()
    {
        WaterWall.SetActive(false);
        Stats._isBlocking = false;

        if (!Fase2)
        {
            probability_TailAttack = 30;
            probability_ShootAttack = 40;
        }
        else
        {
            probability_TailAttack = 30;
            probability_ShootAttack = 30;
            probability_Wall = 10;
        }
    }

    /// <summary>
    /// A blocked hit during the charge only removes a sphere of that slash type. Otherwise damage
    /// is worked out as for a normal block, then cut to 30%; for example, 10 becomes 3. If the
    /// result is under 1, only the block particle plays.
    /// </summary>
    protected override void DamageBlocked(float dmg, bool critic, int type, bool fc)
    {
        if (ChargingUlti)
        {
            CheckTypeSlash(type);
        }
        else
        {
            FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.TanukiHitStone);

            AppController.instance.ActivateShake(0.25f, 0.035f, 0.5f);

            float _bonus = ((float)_target.GetComponent<Character>().Stats.GetSTRGameplay() / (float)(Stats.getDEFGameplay()));

            float _resultDamage = Stats.getDamageBlock((int)_target.GetComponent<Character>().Stats.getCalculateATT(), dmg, type, _bonus, critic);

            _resultDamage = _resultDamage * 0.3f;

            if (_resultDamage >= 1)
            {
                CombatGameController.instance.PC.ExecuteParticleEnemy("BreakBlockEnemy");

                if (critic)
                {
                    CombatGameController.instance.PC.ExecuteParticleEnemy("CriticalEnemy");
                }

                Stats.CalculateCurrentHP(-_resultDamage);

                CheckFase();
                PaintDamage(-_resultDamage, false);
                CheckDeath();
            }
            else
            {
                CombatGameController.instance.PC.ExecuteParticleEnemy("BlockEnemy");
            }
        }
    }
    public void CanCancelFalse()
    {
        CanCancelAction = false;
    }
    /// <summary>
    /// Death is delayed. State bools are cleared, the animator is rebound, and the scene-specific
    /// death animation plays. The base death runs 2.5 s later.
    /// </summary>
    protected override void Death()
    {
        SetFalseAllBools();
        GetComponent<Animator>().Rebind();
        NoApplyDeath = true;
        DeathBool = true;
        if(Database.instance.dungeonModel.id_dungeon_scene == 4)
        {
            GetComponent<Animator>().SetBool("isDeathPort",true);
        }
        else
        {
            GetComponent<Animator>().SetBool("isDeath", true);
        }

        Invoke("CooldownDeathAya", 2.5f);
    }

    void CooldownDeathAya()
    {
        base.Death();
    }

    /// <summary>
    /// Freezes the animator, holding the current death pose.
    /// </summary>
    public void StopDeath()
    {
        GetComponent<Animator>().speed = 0;
    }

    /// <summary>
    /// Hits cause no reaction while charging, while CanCancelBlocked is set, or after death. A hit
    /// landing in a cancelable window also ends the attack, and the counter particle plays unless
    /// the target is countering.
    /// </summary>
    public override void ActiveHit()
    {
        if (!ChargingUlti)
        {
            if (!CanCancelBlocked && !DeathBool)
            {
                if (!Stats._isAttacking || CanCancelAction)
                {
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
                    // During a combo the hit animation is skipped, but any cancel above still
                    // takes effect.
                    if (!isinCombo)
                    {
                        GetComponent<Animator>().SetBool("isAttacking", false);
                        GetComponent<Animator>().SetBool("isShooting", false);
                        GetComponent<Animator>().SetBool("isWall", false);
                        GetComponent<Animator>().SetBool("isHit", true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks the hit as a tail attack, then checks for a stun 0.05 s later. ApplyDmgShoot clears
    /// that mark and calls the base method directly, so shots never stun.
    /// </summary>
    public override void ApplyDmg()
    {
        MakingTaleAttack = true;
        base.ApplyDmg();
        Invoke("checkStun", .05f);
    }

    void checkStun()
    {
        if (MakingTaleAttack)
        {
            // A 5 s stun is applied only if the target neither blocked nor countered the tail hit.
            if(!_target.GetComponent<Character>().Stats._isBlocking && !_target.GetComponent<Player>().Stats.Countering)
            {
                ApplyStun();
            }
        }
    }

    void ActivateUlti()
    {
        Stats._isAttacking = true;
        GetComponent<Animator>().SetBool("isInitUlti",true);
    }

    /// <summary>
    /// On difficulty 0 the countdown is 4 and one sphere of each type 0, 1 and 2 is spawned. On
    /// other difficulties it is 3, with three random types that may repeat.
    /// </summary>
    public void InvokeSpheres()
    {
        if (Dificulty == 0)
        {
            CounterUlti = 4;
        }
        else
        {
            CounterUlti = 3;
        }

        StopUpdate = false;
        ChargingUlti = true;

        if (Dificulty == 0)
        {
            AddSphere(0);
            AddSphere(1);
            AddSphere(2);
        }
        else
        {
            RandomizeSpheres();
        }
    }
    public void EndActivateUlti()
    {
        StopUpdate = false;
        GetComponent<Animator>().SetBool("isInitUlti", false);
    }

    void RandomizeSpheres()
    {
        for (int i = 0; i < 3; i++)
        {
           int sphere =  Random.Range(0, 3);
            AddSphere(sphere);
        }
    }

    /// <summary>
    /// The spawn point is picked by slash type. On difficulties above 0, repeats of a type are
    /// offset in z by how many of that type already exist: first 0, second −2, third +2. For
    /// example, types 1,1,1 land at 0, −2 and +2.
    /// </summary>
    void AddSphere(int type)
    {
        AyakashiSphere a = new AyakashiSphere();
        a.TypeAttack = (SlashType)type;
        float position = 0;
        if (Dificulty == 0)
        {
            position = 0;
        }
        else
        {
            int valueType = GetNumberType(type);

            if (valueType == 0)
            {
                position = 0;
            }
            else if (valueType == 1)
            {
                position = -2;
            }
            else if (valueType == 2)
            {
                position = 2;
            }
        } 

        switch ((SlashType)type)
        {
            case SlashType.Thurst:
                GameObject s1 = Instantiate(Sphere, new Vector3(PositionUp.transform.position.x, PositionUp.transform.position.y, PositionUp.transform.position.z + position), PositionUp.transform.rotation);
                a.Sphere = s1;
                break;
            case SlashType.Cross:
                GameObject s2 = Instantiate(Sphere, new Vector3(PositionCenter.transform.position.x, PositionCenter.transform.position.y, PositionCenter.transform.position.z + position), PositionCenter.transform.rotation);
                a.Sphere = s2;

                break;
            case SlashType.Slash:
                GameObject s3 = Instantiate(Sphere, new Vector3(PositionDown.transform.position.x, PositionDown.transform.position.y, PositionDown.transform.position.z + position), PositionDown.transform.rotation);
                a.Sphere = s3;

                break;
            default:

                break;
        }

        ListSphere.Add(a);
    }

    /// <summary>
    /// Called before the new sphere is added, so the new sphere is not in its own count.
    /// </summary>
    int GetNumberType(int type)
    {
        int count = 0;
        for (int i = 0; i < ListSphere.Count; i++)
        {
            if (type == (int)ListSphere[i].TypeAttack)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// During the charge a hit removes a sphere instead of dealing damage. The phase check runs
    /// either way.
    /// </summary>
    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        if (ChargingUlti)
        {
            CheckTypeSlash(type);
        }
        else
        {
            base.DamageRecived(dmg, type, feedback, critic, fc);
        }

        CheckFase();
    }

    /// <summary>
    /// Removes only the first matching sphere and returns at once, so removing inside the loop
    /// skips nothing. A type with no match does nothing. Removing the last sphere cancels the
    /// ultimate.
    /// </summary>
    void CheckTypeSlash(int type)
    {
        for (int i = 0; i < ListSphere.Count; i++)
        {
            if ((int)ListSphere[i].TypeAttack == type)
            {
                ListSphere[i].Sphere.GetComponent<SphereAyakashi>().DestroySphere();
                ListSphere.RemoveAt(i);

                if (ListSphere.Count == 0)
                {
                    FrustrateUlti();
                }
                return;
            }
        }
    }

    /// <summary>
    /// The CancelUlti bool is held for 0.5 s. EndWaveEffect clears ChargingUlti and restarts the
    /// attack cooldown.
    /// </summary>
    void FrustrateUlti()
    {
        GetComponent<Animator>().SetBool("CancelUlti", true);
        EndWaveEffect();
        Invoke("CooldownFrustrate", .5f);
    }

    void CooldownFrustrate()
    {
        GetComponent<Animator>().SetBool("CancelUlti",false);
    }

    void MakeUlti()
    {
        Stats._isAttacking = true;
        GetComponent<Animator>().SetBool("ReleaseUlti", true);
        DestroySpheres();
    }

    /// <summary>
    /// The wave is timed in steps. It turns on hidden, then shows at 0.15 s. It deals 65 damage at
    /// 1.15 s. At 2 s it ends and charging state is cleared.
    /// </summary>
    public void ApplyDmgUlti()
    {
        Wave.GetComponent<Animator>().Rebind();
        Wave.SetActive(true);
        SetFalseWave();
        Invoke("SetTrueWave", 0.15f);

        Invoke("cooldownWave",1.15f);
        Invoke("EndWaveEffect", 2.0f);
    }

    void SetTrueWave()
    {
        Wave.GetComponent<MeshRenderer>().enabled = true;
        // The first two children of this transform are shown and hidden together with the wave
        // mesh.
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(true);
    }
    void SetFalseWave()
    {
        Wave.GetComponent<MeshRenderer>().enabled = false;
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
    }

    public void EndUltiAttack()
    {
        GetComponent<Animator>().SetBool("ReleaseUlti", false);
        Stats._isAttacking = false;
    }

    void ApplyStun()
    {
        _target.GetComponent<Character>()._AS.ActiveState("Stun", 5f, true);
    }

    public override void ApplyDmgShoot()
    {
        IsinTransition = true;
        MakingTaleAttack = false;
        base.ApplyDmg();
    }

    void cooldownWave()
    {
        ApplyDmgBoss(65f);
    }

    void EndWaveEffect()
    {
        StopUpdate = false;
        Stats.resetCDAttack();
        ChargingUlti = false;
        Wave.SetActive(false);       
    }

    /// <summary>
    /// DestroySphereUlti is called on each sphere before the list is cleared, so the spheres' own
    /// removal logic runs first.
    /// </summary>
    void DestroySpheres()
    {
        for (int i = 0; i < ListSphere.Count; i++)
        {
            ListSphere[i].Sphere.GetComponent<SphereAyakashi>().DestroySphereUlti();
        }

        ListSphere.Clear();
    }
}
