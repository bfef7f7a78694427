/*
 * SpiderWood is an enemy that chooses between melee and shooting with even odds. The shooting
 * animation calls Shooting to spawn the bullet and pause the enemy, and EndShootAnim resumes it
 * with a fresh cooldown. Shooting replaces a normal altered-state roll: Start clears ASName and
 * ProbabilityState, and ApplyAS only resets the Shooted flag.
 */
using UnityEngine;

public class SpiderWood : Enemy {
    public GameObject Bullet;
    public GameObject BulletPos;
    private bool Shooted;
    private int probabilityAttack = 50;

    void Start() {
        base.Start();
        this.Stats.SetVelocityCD(1.25f);
        this.ASName = string.Empty;
        this.ProbabilityState = 0;
    }

    void Update() {
        base.Update();
    }

    /// <summary>
    /// Rolls 0–49 melee and 50–99 shoot, and both set the player's counter number to 0.
    /// </summary>
    protected override void EnemyAttack() {
        int randomImar = Random.Range(0, 100);
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        if (randomImar < this.probabilityAttack) {
            this.AddAttack();
        } else {
            GetComponent<Animator>().SetBool("isShooting", true);
        }
    }

    /// <summary>
    /// The Bullet prefab's ProjLoop target is assigned before Instantiate, then a copy is spawned
    /// at BulletPos. StopUpdate stays on until EndShootAnim.
    /// </summary>
    public void Shooting() {
        this.Shooted = true;
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        Bullet.GetComponent<ProjLoop>()._target = this;
        this.StopUpdate = true;
        Instantiate(Bullet, BulletPos.transform.position, BulletPos.transform.rotation);
    }

    public void EndShootAnim() {
        GetComponent<Animator>().SetBool("isShooting", false);
        this.StopUpdate = false;
        this.Stats.resetCDAttack();
    }

    /// <summary>
    /// The base altered-state effect is not applied; only the Shooted flag is cleared.
    /// </summary>
    public override void ApplyAS() {
        if (this.Shooted) {
            this.Shooted = false;
        }
    }

    /// <summary>
    /// Same cancel rules as a normal attack, but a shot in progress cannot be interrupted by a hit.
    /// </summary>
    public override void ActiveHit() {
        if (!this.CanCancelBlocked && !this.DeathBool) {
            if (!GetComponent<Animator>().GetBool("isAttacking") || this.CanCancelAction) {
                if (!GetComponent<Animator>().GetBool("isShooting")) {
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
                        this.GetComponent<Animator>().SetBool("isShooting", false);
                        this.GetComponent<Animator>().SetBool("isAttacking", false);
                        this.GetComponent<Animator>().SetBool("isHit", true);
                    }
                }
            }
        }
    }

    protected override void Death() {
        GetComponent<Animator>().SetBool("isShooting", false);
        base.Death();
    }
    
    public override void InitComboEffect() {
        this.GetComponent<Animator>().SetBool("isShooting", false);
        base.InitComboEffect();
    }
}
