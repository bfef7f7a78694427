/*
 * Ranpu is an enemy that mostly attacks but sometimes plays a bright animation instead. For its
 * first five seconds, and for thirty seconds after each bright, it always attacks; at all other
 * times it attacks 60% of the time.
 */
using UnityEngine;

public class Ranpu : Enemy {
    private int probabilityAttack = 100;

    void Start() {
        this.Invoke("ChangeProbability", 5f);
        base.Start();
    }

    void Update() {
        base.Update();
    }
    
    protected override void EnemyAttack() {
        if (!this.DeathBool) {
            int randomImar = Random.Range(0, 100);
            if (randomImar < this.probabilityAttack) {
                this.AddAttack();
            } else {
                this.BrightAnim();
            }
        }
    }

    private void BrightAnim() {
        GetComponent<Animator>().SetBool("Bright", true);
    }

    /// <summary>
    /// Playing the bright opens the cancel window, plays the particle, and forces attacks again
    /// until ChangeProbability lowers the chance to 60 after thirty seconds.
    /// </summary>
    public void Bright() {
        SetCancel();
        transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        this.probabilityAttack = 100;
        this.Invoke("ChangeProbability", 30);
    }

    private void Cure() {
        if (!this.DeathBool) {
            float cure = this.Stats.Cure(0.20f);
            this.PaintDamage(cure, false);
        }
    }

    private void ChangeProbability() {
        this.probabilityAttack = 60;
    }
    
    public void EndBrightAnim() {
        GetComponent<Animator>().SetBool("Bright", false);
        this.StopUpdate = false;
    }

    protected override void Death() {
        GetComponent<Animator>().SetBool("Bright", false);
        base.Death();
    }
    
    public override void InitComboEffect() {
        this.GetComponent<Animator>().SetBool("Bright", true);
        base.InitComboEffect();
    }
}
