/*
 * Ranged enemy that either makes a single attack through AddAttack or fires a three-shot volley
 * through the isAttacking3 animation. The chance of a single attack starts at 50, returns to 50
 * after each single attack and is set to 100 after a volley on difficulty 1. Shooting and
 * ShootAgain spawn copies of Bullet at BulletPos aimed back at this enemy, and ApplyDmg spreads
 * 1.25 times ATT over the shots of a volley. EndShootAnim ends the attack and CooldownAttackAgain
 * resumes updates 0.5 seconds later; the fade overrides do nothing here.
 */
using UnityEngine;

public class Yurei : Enemy
{
    public GameObject Bullet, BulletPos;

    private int probabilityshoot1 = 50;
    private int shoots = 1;

    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        // On difficulty 0 the first attack is always single; after it the chance goes back to 50.
        if (Dificulty == 0)
        {
            probabilityshoot1 = 100;
        }
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("IDLE"))
        {
        }
    }

    protected override void ChangeColorDificulty()
    {
        // Two separate instances of the same difficulty material are made, one for each material
        // slot of the Skeleton's SkinnedMeshRenderer.
        Material[] amatTemp = new Material[2];
        amatTemp[0] = Instantiate(Resources.Load("EnemiesMaterial/" + NameEnemy + "/" + Dificulty.ToString(), typeof(Material))) as Material;
        amatTemp[1] = Instantiate(Resources.Load("EnemiesMaterial/" + NameEnemy + "/" + Dificulty.ToString(), typeof(Material))) as Material;
        Skeleton.GetComponent<SkinnedMeshRenderer>().materials = amatTemp;
    }

    protected override void EnemyAttack()
    {
        // Values 0 to 99 below probabilityshoot1 pick the single attack; the player's counter
        // number is set to 0 for it and to 2 for the volley.
        int randNum = Random.Range(0, 100);
        Stats._isAttacking = true;
        if (randNum < probabilityshoot1)
        {
            CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
            AddAttack();
            shoots = 1;
            probabilityshoot1 = 50;
        }
        else
        {
            Shooting3();
            CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(2);
            shoots = 3;
            if (Dificulty == 1)
            {
                probabilityshoot1 = 100;
            }
        }
    }

    private void Shooting3()
    {
        this.Stats._isAttacking = true;
        GetComponent<Animator>().SetBool("isAttacking3", true);
    }

    public override void ResetBoolAttacks()
    {
        CanCancelBlocked = false;
        this.Stats.resetCDAttack();
        GetComponent<Animator>().SetBool("isAttacking", false);
        GetComponent<Animator>().SetBool("isAttacking3", false);
    }

    /// <summary>
    /// A hit during the cancel window counts as a counter: further cancels are blocked until
    /// ApplyDmg clears CanCancelBlocked, the attack cooldown restarts and CounterEnemy plays unless
    /// the player is already Countering. Outside a combo the animator then switches to the hit
    /// reaction.
    /// </summary>
    public override void ActiveHit()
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
                    this.Stats.resetCDAttack();
                    StopUpdate = false;
                    if (!_target.GetComponent<Character>().Stats.Countering)
                    {
                        CombatGameController.instance.PC.ExecuteParticleEnemy("CounterEnemy");
                    }
                }
                if (!isinCombo)
                {
                    StopUpdate = false;
                    GetComponent<Animator>().SetBool("isAttacking", false);
                    GetComponent<Animator>().SetBool("isAttacking3", false);
                    GetComponent<Animator>().SetBool("isHit", true);
                }

            }
        }
    }

    public void Shooting()
    {
        // The target is set on the Bullet object before Instantiate, so each copy carries this
        // enemy as its target; updates stay stopped until CooldownAttackAgain.
        Bullet.GetComponent<ProjLoop>()._target = this;
        StopUpdate = true;
        GameObject instantiatedLance = Instantiate(Bullet, BulletPos.transform.position, BulletPos.transform.rotation) as GameObject;
    }

    public void ShootAgain()
    {
        Bullet.GetComponent<ProjLoop>()._target = this;
        StopUpdate = true;
        GameObject instantiatedLance = Instantiate(Bullet, BulletPos.transform.position, BulletPos.transform.rotation) as GameObject;
    }

    void ResetCDDebug()
    {
        StopUpdate = false;
    }

    void MakeApplyDmg()
    {
        ApplyDmg();
    }

    /// <summary>
    /// Clears both attack bools and resumes attacking only after a 0.5 second delay through
    /// CooldownAttackAgain.
    /// </summary>
    public void EndShootAnim()
    {
        GetComponent<Animator>().SetBool("isAttacking", false);
        GetComponent<Animator>().SetBool("isAttacking3", false);
        Invoke("CooldownAttackAgain", 0.5f);
    }

    private void CooldownAttackAgain()
    {
        StopUpdate = false;
        this.Stats.resetCDAttack();
        Stats._isAttacking = false;
    }

    public override void FadeOutDeath(float duration)
    {

    }

    public override void EndFadeIn()
    {

    }

    public override void InitFade()
    {

    }

    public override void FadeIN()
    {

    }

    protected override void Death()
    {
        GetComponent<Animator>().SetBool("isAttacking3", false);
        base.Death();
    }

    public override void InitComboEffect()
    {
        GetComponent<Animator>().SetBool("isAttacking3", false);
        base.InitComboEffect();
    }

    public override void ApplyDmg()
    {
        SetCancel();
        CanCancelBlocked = false;
        bool isCritic = false;
        if (!CombatGameController.instance.isinDmgCombo && !GetComponent<Animator>().IsInTransition(0))
        {
            if (!this.Stats.getEvasion(_target.GetComponent<Character>().Stats.GetEV()))
            {
                _target.GetComponent<Player>().PlayRecievingDamageSFX();
                if (this.Stats.setCalculateATT(_target.GetComponent<Character>().Stats.getDEFGameplay()))
                {
                    isCritic = true;
                }
                float nonCriticDmg;
                // A single attack deals full ATT, while each shot of the three-shot volley deals
                // ATT*1.25/3, so with ATT 60 each shot hits for 25 and the volley totals 75.
                if (shoots > 1)
                {
                    nonCriticDmg = this.Stats.getCalculateATT() * 1.25f / shoots;
                }
                else
                {
                    nonCriticDmg = this.Stats.getCalculateATT();
                }
                if(_target.GetComponent<Character>().CheckAttackRecived(nonCriticDmg, 0, true, isCritic, true))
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
        // The player's receiving damage type is set to melee after each resolved shot, dodged or
        // not.
        CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = damageTypeMelee;
    }
}
