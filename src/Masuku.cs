/*
 * Ranged enemy that spawns a projectile and evades every hit type other than 0. Unless it is
 * stunned, such hits are not applied: the evade particle plays and, outside an attack, the Evade
 * animation starts and the cooldown pauses until EndEvade resets it.
 */
using UnityEngine;

public class Masuku : Enemy
{
    public GameObject Bullet;
    public GameObject BulletPos;

    public ParticleSystem Evade;

    // Start is called before the first frame update
    void Start()
    {
        base.Start();

        // Applied after base.Start has initialised the stats.
        Stats.SetVelocityCD(0.75f);
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        //isn't ranged


       

        if (type != 0)
        {
            // Only type 0 hits can be critical.
            critic = false;
        }

        if (type == 0 || _AS.getStun())
        {
            base.DamageRecived(dmg, type, feedback, critic, fc);
        }
        else
        {
            
            if (!GetComponent<Animator>().GetBool("isAttacking"))
            {
                GetComponent<Animator>().SetBool("Evade", true);

                StopUpdate = true;
            }
            Evade.Play();
        }
    }

    public void Shooting()
    {
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        // The target is written on the prefab before cloning, so each spawned projectile refers to
        // this enemy.
        Bullet.GetComponent<ProjLoop>()._target = this;
        // Pauses the cooldown; Shooting does not clear it again.
        StopUpdate = true;
        Instantiate(Bullet, BulletPos.transform.position, BulletPos.transform.rotation);
    }

    public void EndEvade()
    {
        Stats.resetCDAttack();
        GetComponent<Animator>().SetBool("Evade", false);
        StopUpdate = false;
    }

    override protected void Death()
    {
        GetComponent<Animator>().SetBool("Evade", false);

        base.Death();
    }

    public override void RestartActions()
    {
        base.RestartActions();
        GetComponent<Animator>().SetBool("Evade", false);
    }

    public override void InitComboEffect()
    {
        // Ends any evade, which resets the cooldown, before the base combo slows the animator.
        EndEvade();
        base.InitComboEffect();

    }
}
