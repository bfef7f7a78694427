/*
 * PayaSako is an enemy that can only be damaged while weak, while its attack is cancellable, or
 * while stunned; any other hit shows a dodge. Its attacks alternate with weak windows that expose
 * it. A landed hit outside stun stuns it for five seconds. When a stun ends, Update picks at
 * random between an immediate attack and a one-second recovery animation. The shared flags Weak
 * and CanCancelAction decide when damage lands.
 */
using UnityEngine;

public class PayaSako : Enemy {
    private bool Weak;
    private bool onceStun;
    private int probabilityAttack = 50;

    void Start() {
        base.Start();
    }

    /// <summary>
    /// onceStun latches while the stun state is active, so the block below runs only once, on the
    /// first frame after the stun ends. Setting probabilityAttack to 100 forces the next
    /// EnemyAttack to attack. Random.Range(0, 2) yields 0 or 1: 0 attacks at once, and 1 plays
    /// Recovery, cleared one second later by cooldownRecovery.
    /// </summary>
    void Update() {
        base.Update();
        if (_AS.getStun()) {
            this.onceStun = true;
        }

        if (this.onceStun && !_AS.getStun()) {
            this.probabilityAttack = 100;
            this.CanCancelAction = false;
            this.Weak = false;
            int ramdomPercent = Random.Range(0, 2);
            if (ramdomPercent == 0) {
                CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
                this.GetComponent<Animator>().SetBool("isAttacking", true);
            } else {
                this.GetComponent<Animator>().SetBool("Recovery", true);
                Invoke("cooldownRecovery", 1);
            }
            this.GetComponent<Animator>().SetBool("isStun", false);
            this.onceStun = false;
        }
    }

    private void cooldownRecovery() {
        this.GetComponent<Animator>().SetBool("Recovery", false);
    }
    
    /// <summary>
    /// The full-counter effect stuns for five seconds, but only if the enemy is not already
    /// stunned, so an active stun is not restarted.
    /// </summary>
    public override void CheckFCEffect() {
        if (!_AS.getStun()) {
            _AS.ActiveState("Stun", 5f, false);
        }
    }

    /// <summary>
    /// Damage goes through only when Weak, CanCancelAction or stun is true. After damage outside
    /// stun, the cancel window and weakness are closed and a five-second stun starts. While already
    /// stunned, hits deal damage without resetting the stun or triggering ActiveHit.
    /// </summary>
    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc) {
        if (!DeathBool) {
            if (this.Weak || this.CanCancelAction || _AS.getStun()) {
                FmodDungeonController.instance.PlaySFX(this.enemyVoice);
                if (!this.Stats.CalculateCurrentHP(-dmg, type)) {
                }
                if (critic) { CombatGameController.instance.PC.ExecuteParticleEnemy("CriticalEnemy"); }
                this._target.GetComponent<Player>().AddGoldEssenceperHit();
                CombatGameController.instance.PC.ExecuteParticleEnemy(type);
                float result = this.Stats.getDamageReceived();
                this.PaintDamage(result, critic);
                this.CheckLowHP();
                if (this.Stats.getCurrentHP() <= 0 && !CombatGameController.instance.getDmgCombo()) {
                    Death();
                }
                if (feedback && !_AS.getStun()) {
                    this.ActiveHit();
                }
                if (!_AS.getStun()) {
                    if (this.CanCancelAction) {
                        CombatGameController.instance.PC.ExecuteParticleEnemy("CounterEnemy");
                    }
                    this.CanCancelAction = false;
                    this.SetWeak(false);
                    _AS.ActiveState("Stun", 5f, false);
                }
            } else {
                CombatGameController.instance.PC.ExecuteParticleEnemy("DodgeEnemy");
            }
        }
    }
    
    protected override void Death() {
        this.GetComponent<Animator>().SetBool("isWeak", false);
        base.Death();
    }
    
    public override void ApplyDodge() {
        
    }

    /// <summary>
    /// The probability cycles: from 50, an attack drops it to 0, so the next roll (always 0–99) can
    /// never be below it and a weak window follows, which resets it to 50. After a stun it is 100,
    /// so the next call always attacks.
    /// </summary>
    protected override void EnemyAttack() {
        this.CanCancelAction = false;
        int randomImar = Random.Range(0, 100);
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        if (randomImar < this.probabilityAttack) {
            this.AddAttack();
            this.probabilityAttack = 0;
        } else {
            this.InitWeak();
            this.probabilityAttack = 50;
        }
    }
    
    private void InitWeak() {
        this.GetComponent<Animator>().SetBool("isWeak", true);
    }

    public void endWeak() {
        this.SetWeak(false);
        GetComponent<Animator>().SetBool("isWeak", false);
        this.Stats.resetCDAttack();
        this.StopUpdate = false;
    }

    public void SetWeak(bool boolean) {
        this.Weak = boolean;
    }
    
    public void SetWeakTrue() {
        this.SetWeak(true);
    }

    public void SetWeakFalse() {
        this.SetWeak(false);
    }

    /// <summary>
    /// Being hit ends any weak window through endWeak, which also resets the attack cooldown and
    /// resumes updates.
    /// </summary>
    public override void ActiveHit() {
        if (!this.isinCombo && !this.DeathBool) {
            this.GetComponent<Animator>().SetBool("isAttacking", false);
            this.endWeak();
            this.GetComponent<Animator>().SetBool("isHit", true);
        }
    }
    
    public override void InitComboEffect() {
        this.SetWeak(true);
        this.GetComponent<Animator>().SetBool("isWeak", false);
        base.InitComboEffect();
    }

    public override void EndComboEffect() {
        this.endWeak();
        base.EndComboEffect();
    }

    public override void PlaySFX(int sfxType) {
        base.PlaySFX(sfxType);
        // Starting sound 56 stops sound 55, so the two do not overlap.
        if (sfxType == 56) { this.StopSFX(55); }
    }
}
