/*
 * Ningyo is an enemy that on each attack decision chooses between a normal attack and a double
 * attack tracked by the animator flag "isAttacking2", and tells the player which counter applies.
 * Every exit path (hit, restart, end of attack, death, combo start and end) clears "isAttacking2"
 * so the double attack cannot stay latched after the base class resets its own state.
 */
using UnityEngine;

public class Ningyo : Enemy {
    public ParticleSystem Evade;
    private int probabilityAttackDouble = 50;

    void Start() {
        base.Start();
        this.Stats.SetVelocityCD(0.8f);
    }

    void Update() {
        base.Update();
    }

    /// <summary>
    /// Random.Range(0, 100) returns 0–99, so a value of 50 for probabilityAttackDouble gives an
    /// even split. A roll of 37 picks the normal attack and sets the player's counter number to 0.
    /// A roll of 50 or more picks the double attack, and AddAttackDouble sets it to 1.
    /// </summary>
    protected override void EnemyAttack() {
        int randomImar = Random.Range(0, 100);
        if (randomImar < this.probabilityAttackDouble) {
            CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
            this.AddAttack();
        } else {
            this.AddAttackDouble();
        }
    }

    /// <summary>
    /// A hit only interrupts when no blocked cancel is pending and the enemy is alive. The normal
    /// attack can be broken only while CanCancelAction is open. The double attack is never
    /// interrupted here. A successful cancel resets the attack cooldown and shows the counter
    /// particle unless the player is already countering.
    /// </summary>
    public override void ActiveHit() {
        if (!this.CanCancelBlocked && !this.DeathBool) {
            if (!GetComponent<Animator>().GetBool("isAttacking") || this.CanCancelAction) {
                if (!GetComponent<Animator>().GetBool("isAttacking2")) {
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
                        this.GetComponent<Animator>().SetBool("isAttacking", false);
                        this.GetComponent<Animator>().SetBool("isAttacking2", false);
                        this.GetComponent<Animator>().SetBool("isHit", true);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Starts the double attack directly through the animator and Stats rather than through
    /// AddAttack.
    /// </summary>
    private void AddAttackDouble() {
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(1);
        this.Stats._isAttacking = true;
        GetComponent<Animator>().SetBool("isAttacking2", true);
    }

    public void EndEvade() {
        this.StopUpdate = false;
    }

    public override void RestartActions() {
        base.RestartActions();
        GetComponent<Animator>().SetBool("isAttacking2", false);
    }

    public void EndAttack2() {
        base.EndAttack();
        GetComponent<Animator>().SetBool("isAttacking2", false);
    }

    protected override void Death() {
        this.GetComponent<Animator>().SetBool("isAttacking2", false);
        base.Death();
    }
    
    public override void InitComboEffect() {
        this.EndEvade();
        GetComponent<Animator>().SetBool("isAttacking2", false);
        base.InitComboEffect();
    }

    public override void EndComboEffect() {
        GetComponent<Animator>().SetBool("isAttacking2", false);
        base.EndComboEffect();
    }
}
