/*
 * PlayerBot is an enemy dressed in player equipment chosen by difficulty, and it reacts to the
 * player's low attacks by blocking. Blocking is a timed chain: Update schedules InitBlocking, the
 * animation calls EndInitBlocking, and that schedules EndBlocking. OnceBlock is a latch, cleared
 * by CooldownOnceBlock after a delay, that limits how often a block can start. Blocked hits deal
 * partial damage from a strength-to-defence ratio. Death handles normal and boss fights separately
 * before a delayed cleanup removes the bot and its equipment.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerBot : Enemy {
    [Header("EquipElements")]
    public GameObject avatar;
    public GameObject Weapon;
    public GameObject Sheath;
    public GameObject Hair;
    public Element[] Elements = new Element[6];
    private bool OnceBlock;

    void Start() {
        base.Start();
        // The equipment Elements are filled in before CombatGameController's InitBots is called.
        this.SetEquipByDificult();
        CombatGameController.instance._ArC.InitBots();
    }

    /// <summary>
    /// Difficulty 1 gives all six elements SET 2, and difficulty 2 gives SET 5, each with its own
    /// IDs and resource keys. Any other difficulty leaves Elements as assigned in the inspector.
    /// </summary>
    private void SetEquipByDificult() {
        if (this.Dificulty == 1) {
            for (int i = 0; i < 6; i++) {
                this.Elements[i].SET = 2;
            }
            this.Elements[0].IDResources = "12_3";
            this.Elements[0].ID = 12;
            this.Elements[1].IDResources = "11_3";
            this.Elements[1].ID = 11;
            this.Elements[2].IDResources = "13_3";
            this.Elements[2].ID = 13;
            this.Elements[3].IDResources = "14_3";
            this.Elements[3].ID = 14;
            this.Elements[4].IDResources = "15_3";
            this.Elements[4].ID = 15;
            this.Elements[5].IDResources = "4_1";
            this.Elements[5].ID = 4;
        } else if (this.Dificulty == 2) {
            for (int i = 0; i < 6; i++) {
                this.Elements[i].SET = 5;
            }
            this.Elements[0].IDResources = "30_2";
            this.Elements[0].ID = 30;
            this.Elements[1].IDResources = "29_2";
            this.Elements[1].ID = 29;
            this.Elements[2].IDResources = "31_2";
            this.Elements[2].ID = 31;
            this.Elements[3].IDResources = "32_2";
            this.Elements[3].ID = 32;
            this.Elements[4].IDResources = "33_3";
            this.Elements[4].ID = 33;
            this.Elements[5].IDResources = "22_3";
            this.Elements[5].ID = 22;
        }
    }

    void Update() {
        base.Update();
        if (this._target != null && !_AS.getStun()) {
            // A block starts only when the target is in a low attack, the bot is not attacking,
            // and the latch is open. Blocking begins 0.25 s later, and the latch reopens after 2
            // s, so at most one block starts per two seconds. StopUpdate pauses the bot's own
            // behaviour meanwhile.
            if (this._target.GetComponent<Animator>().GetBool("isAttackingLow") && !this.GetComponent<Animator>().GetBool("isAttacking") && !OnceBlock) {
                OnceBlock = true;
                Invoke("InitBlocking", 0.25f);
                Invoke("CooldownOnceBlock", 2f);
                this.StopUpdate = true;
            }
        }
    }

    /// <summary>
    /// After taking real damage, blocking is suppressed for 0.75 s and any block in progress is
    /// cancelled, so the bot does not block in the middle of a hit reaction.
    /// </summary>
    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc) {
        base.DamageRecived(dmg, type, feedback, critic, fc);
        this.OnceBlock = true;
        Invoke("CooldownOnceBlock", 0.75f);
        this.EndHitBlock();
    }

    private void CooldownOnceBlock() { OnceBlock = false;}

    private void InitBlocking() {
        this.Stats._isBlocking = true;
        this.GetComponent<Animator>().applyRootMotion = true;
        this.GetComponent<Animator>().SetBool("isInitBlocking", true);
    }
    
    /// <summary>
    /// Blocking stays active for 0.5 s after the start animation ends before EndBlocking releases
    /// it.
    /// </summary>
    public void EndInitBlocking() {
        this.GetComponent<Animator>().SetBool("isInitBlocking", false);
        Invoke("EndBlocking", .5f);
    }
    
    private void EndBlocking() {
        this.Stats._isBlocking = false;
        this.GetComponent<Animator>().SetBool("EndBlocking", true);
    }
    
    /// <summary>
    /// After the bot's own attack, the latch holds for 0.25 s, so it cannot block immediately.
    /// </summary>
    public override void EndAttack() {
        base.EndAttack();
        this.EndHitBlock();
        OnceBlock = true;
        Invoke("CooldownOnceBlock", 0.25f);
    }

    public void ExecutePSAttack(string name){
        CombatGameController.instance.PC.ExecuteParticleEnemy(name);
    }

    protected override void DamageBlocked(float dmg, bool critic, int type, bool fc) {
        this.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        AppController.instance.ActivateShake(0.25f, 0.035f, 0.5f);
        // The casts make this a float ratio: STR 15 and DEF 10 give 1.5 rather than integer
        // division's 1. A blocked amount below 1 is fully absorbed and only the particle and shake
        // play; otherwise the break-block effect shows and the remaining damage is applied with a
        // death check.
        float result = (float)this._target.GetComponent<Character>().Stats.GetSTRGameplay() / (float)this.Stats.getDEFGameplay();
        float DamageBlock = this.Stats.getDamageBlock((int)_target.GetComponent<Character>().Stats.getCalculateATT(), dmg, type, result, critic);
        if (DamageBlock >= 1) {
            CombatGameController.instance.PC.ExecuteParticleEnemy("BreakBlockEnemy");
            if (critic) { CombatGameController.instance.PC.ExecuteParticle("CriticalEnemy"); }
            if (!this.Stats.CalculateCurrentHP(-DamageBlock)) {}
            this.PaintDamage(-DamageBlock, false);
            this.CheckDeath();
        }
    }
    
    private void EndBlock() {
        this.StopUpdate = false;
        this.GetComponent<Animator>().SetBool("isInitBlocking", false);
        this.GetComponent<Animator>().SetBool("EndBlocking", false);
        this.GetComponent<Animator>().SetBool("isHitBlock", false);
    }
    
    public void EndHitBlock() {
        this.StopUpdate = false;
        this.Stats._isBlocking = false;
        this.GetComponent<Animator>().SetBool("isInitBlocking", false);
        this.GetComponent<Animator>().SetBool("EndBlocking", false);
        this.GetComponent<Animator>().SetBool("isHitBlock", false);
    }

    public override void ActivateBoss() { }

    /// <summary>
    /// In a normal fight, death counts toward defeated enemies and drops coins and equipment. In a
    /// boss fight, it shakes the camera, activates the altar trap door, marks the boss defeated and
    /// drops equipment only. Either way DeathBool is set and CooldownDeath finishes the removal.
    /// </summary>
    protected override void Death() {
        CombatGameController.instance.PC.ExecuteParticleEnemyAlteredStates("Stun", false);
        CombatGameController.instance.PC.ActiveLowHP(false);
        if (!CombatGameController.instance.isinBoss) {
            CombatGameController.instance.AddEnemieDefetead();
        }
        this.GetComponent<Animator>().SetBool("isHit", false);
        this.GetComponent<Animator>().SetBool("isAttacking", false);
        this.GetComponent<Animator>().SetBool("isDeath", true);
        CombatGameController.instance.PC.ResetParticlesEnemy();
        this.DeathBool = true;
        DungeonCombatController.instance.AddMoney();
        FmodDungeonController.instance.PlayExplore();
        if (!CombatGameController.instance.isinBoss) {
            FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.EnemyDeath);
            FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.GenericExplodeCoins);
            DungeonCombatController.instance._CC.DropElements(this.transform.position, DropElementType.COINS_AND_EQUIPMENT);
        } else {
            AppController.instance.ActivateShake(0.25f, 0.15f, 1);
            DungeonCombatController.instance.Altar.GetComponent<TrapDoor>().Activate();
            CombatGameController.instance.BossDefeated = true;
            FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.BossDeath);
            DungeonCombatController.instance._CC.DropElements(this.transform.position, DropElementType.EQUIPMENT);
        }
        StartCoroutine(CooldownDeath());
    }
    
    /// <summary>
    /// The death animation plays at 0.75 speed for 1.5 seconds. Enemy particles and the bot's
    /// equipment elements are then cleared, and the weapon, hair and sheath are hidden before the
    /// object is destroyed.
    /// </summary>
    protected override IEnumerator CooldownDeath() {
        GetComponent<Animator>().speed = 0.75f;
        yield return new WaitForSeconds(1.5f);
        CombatGameController.instance.PC.ResetParticlesEnemy();
        CombatGameController.instance._ArC.EC.ClearAllElementsBots();
        Weapon.SetActive(false);
        Hair.SetActive(false);
        Sheath.SetActive(false);
        Destroy(this.gameObject);
    }
}
