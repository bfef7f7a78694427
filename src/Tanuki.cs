/*
 * Tanuki is an enemy that sometimes turns to stone instead of attacking. In stone form it blocks,
 * and blocked damage builds up against an armor limit. Stone form runs as a cycle: BecomeRock
 * starts the animation, BeinRock begins blocking, EndBecomeRock swaps to the rock material and
 * plans to leave after five seconds, and EndLeaveRock restores the saved material. Breaking the
 * armor stuns the tanuki and ends stone form at once.
 */
using UnityEngine;

public class Tanuki : Enemy {
    public Material RockTanuki;
    private Material OriginalMaterial;
    private float DamageArmorMax;
    private float DamageActArmor;
    private bool InRock;
    private bool BecomingRock;
    private int probabilityAttack = 75;

    void Start() {
        base.Start();
    }

    void Update() {
        base.Update();
        // Updates resume on their own once the tanuki is neither blocking, in stone form, nor
        // attacking.
        if(!this.Stats._isBlocking && !this.InRock && !GetComponent<Animator>().GetBool("isAttacking")) {
            this.StopUpdate = false;
        }
    }
    
    /// <summary>
    /// Attacks on a roll below 75 and keeps the chance at 75. Otherwise it turns to stone and sets
    /// the chance to 100, so stone form is never chosen twice in a row.
    /// </summary>
    protected override void EnemyAttack() {
        int randomImar = Random.Range(0, 100);
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        if (randomImar < this.probabilityAttack) {
            this.probabilityAttack = 75;
            this.AddAttack();
        } else {
            this.probabilityAttack = 100;
            this.BecomeRock();
        }
    }

    /// <summary>
    /// Unblocked damage ends any blocking and resumes updates.
    /// </summary>
    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc) {
        base.DamageRecived(dmg, type, feedback, critic, fc);
        this.Stats._isBlocking = false;
        this.StopUpdate = false;
    }

    protected override void DamageBlocked(float dmg, bool critic, int type, bool fc) {
        FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.TanukiHitStone);
        AppController.instance.ActivateShake(0.25f, 0.035f, 0.5f);
        float result = (float)this._target.GetComponent<Character>().Stats.GetSTRGameplay() / (float)this.Stats.getDEFGameplay();
        float DamageBlock = this.Stats.getDamageBlock((int)_target.GetComponent<Character>().Stats.getCalculateATT(), dmg, type, result, critic);
        if (DamageBlock >= 1) {
            CombatGameController.instance.PC.ExecuteParticleEnemy("BreakBlockEnemy");
            this.DamageActArmor += DamageBlock;
            if (critic) { CombatGameController.instance.PC.ExecuteParticleEnemy("CriticalEnemy"); }
            if (!this.Stats.CalculateCurrentHP(-DamageBlock)) {
            }
            this.PaintDamage(-DamageBlock, false);
            this.CheckDeath();
            // The armor limit is 20% of VT: with VT 100 the limit is 20, so blocked amounts of 12
            // then 10 total 22 and break the armor. That starts a five-second stun, resets the
            // total and leaves stone form. Amounts below 1 are absorbed and only play the
            // particle.
            this.DamageArmorMax = this.Stats.getVTGameplay() * 0.2f;
            if (!this.DeathBool && this.DamageActArmor > this.DamageArmorMax) {
                _AS.ActiveState("Stun", 5, false);
                this.DamageActArmor = 0;
                EndLeaveRock();
            }
        } else {
            this.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        }
    }

    private void BecomeRock() {
        this.BecomingRock = true;
        GetComponent<Animator>().SetBool("BecomeRock", true);
    }

    public override void EndHit() {
        base.EndHit();
        GetComponent<Animator>().SetBool("LeaveRock", false);
        GetComponent<Animator>().SetBool("BecomeRock", false);
    }

    /// <summary>
    /// The armor total resets at the start of each stone form.
    /// </summary>
    public void BeinRock() {
        this.DamageActArmor = 0;
        this.SetCancel();
        this.BecomingRock = false;
        this.Stats._isBlocking = true;
    }

    private void CooldownRock() {
        this.StopUpdate = false;
        GetComponent<Animator>().SetBool("LeaveRock", true);
    }

    public void EndLeaveRock() {
        GetComponent<Animator>().SetBool("LeaveRock", false);
        this.Stats._isBlocking = false;
        this.Stats.resetCDAttack();
        this.StopUpdate = false;
        Material[] materials = Skeleton.GetComponent<SkinnedMeshRenderer>().materials;
        materials[0] = this.OriginalMaterial;
        Skeleton.GetComponent<SkinnedMeshRenderer>().materials = materials;
        this.InRock = false;
    }

    /// <summary>
    /// The current material is saved before slot 0 is swapped, so EndLeaveRock can put it back.
    /// CooldownRock starts leaving stone form five seconds later.
    /// </summary>
    public void EndBecomeRock() {
        this.OriginalMaterial = Skeleton.GetComponent<SkinnedMeshRenderer>().material;
        Material[] materials = Skeleton.GetComponent<SkinnedMeshRenderer>().materials;
        materials[0] = this.RockTanuki;
        Skeleton.GetComponent<SkinnedMeshRenderer>().materials = materials;
        this.InRock = true;
        GetComponent<Animator>().SetBool("BecomeRock", false);
        Invoke("CooldownRock", 5);
    }

    /// <summary>
    /// A hit is ignored while the tanuki is turning to stone. Outside a combo, the animator is
    /// rebound and every stone flag is cleared before the hit reaction plays.
    /// </summary>
    public override void ActiveHit() {
        if (!this.BecomingRock && !this.CanCancelBlocked && !this.DeathBool) {
            if (!GetComponent<Animator>().GetBool("isAttacking") || this.CanCancelAction) {
                if (this.CanCancelAction) {
                    this.CanCancelBlocked = true;
                    this.CanCancelAction = false;
                    this.Stats._isAttacking = false;
                    this.Stats.resetCDAttack();
                    this.StopUpdate = false;
                    if (!this._target.GetComponent<Character>().Stats.Countering) {
                        CombatGameController.instance.PC.ExecuteParticleEnemy("CounterEnemy");
                    }
                }
                if (!this.isinCombo) {
                    this.SetFalseAllBools();
                    GetComponent<Animator>().Rebind();
                    GetComponent<Animator>().SetBool("LeaveRock", false);
                    GetComponent<Animator>().SetBool("BecomeRock", false);
                    GetComponent<Animator>().SetBool("isAttacking", false);
                    GetComponent<Animator>().SetBool("isHit", true);
                }
            }
        }
    }
}
