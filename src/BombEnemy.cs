/*
 * Drives a thrown bomb that explodes either when it is hit or when its 1.7 s fuse runs out,
 * damaging the player through ApplyDmg in both cases. ExploteBool lets only whichever path comes
 * first run: that path hides the bomb, plays the explosion and notifies the DungeonController if
 * one exists. Start also launches the bomb and resets the last-enemy analytics fields.
 */
using UnityEngine;

public class BombEnemy : Enemy
{
    #region Variables
    private bool ExploteBool;
    public int TypeLaunch;
    #endregion
    #region Calls
    // Start is called before the first frame update
    void Start()
    {

        // TypeLaunch 0 and 1 select preset launch forces and spins; any other value just drops the
        // bomb with a small push.
        if (TypeLaunch == 0)
        {
            GetComponent<Rigidbody>().AddForce(new Vector3(-1150f, -200, 50));
            GetComponent<Rigidbody>().AddTorque(new Vector3(50, 0, 0));
        }
        else if (TypeLaunch == 1)
        {
            GetComponent<Rigidbody>().AddForce(new Vector3(0, -200, -700));
            GetComponent<Rigidbody>().AddTorque(new Vector3(150f, 0, 0));
        }
        else
        {
            GetComponent<Rigidbody>().AddForce(new Vector3(0, -200, 0));
            GetComponent<Rigidbody>().AddTorque(new Vector3(-100f, 0, 0));
        }


        GetComponent<Rigidbody>().useGravity = true;
        FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.BombFuse);
        Invoke("CooldownInstantiate", 1.7f);

        // ApplyDmg reads its target from this field, so it must be set before any explosion.
        _target = CombatGameController.instance._player;
        AnalyticsController.instance.analyticsData.id_last_enemy = 0;
        AnalyticsController.instance.analyticsData.level_last_enemy = 0;
        AnalyticsController.instance.analyticsData.is_boss_last_enemy = false;
        AnalyticsController.instance.analyticsData.is_killed_by_enemy = false;
    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// Bomb Recieve Damage 
    /// </summary>
    /// <param name="dmg"></param>
    /// <param name="type"></param>
    /// <param name="feedback"></param>
    /// <param name="critic"></param>
    /// <param name="fc"></param>
    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        // Being hit explodes the bomb at once, so the player still takes damage through Death.
        if (!ExploteBool)
        {
            transform.GetChild(1).GetComponent<ParticleSystem>().gameObject.SetActive(false);
            CombatGameController.instance.PC.ExecuteParticleEnemy(type);
            Death();
            if (DungeonController.instance != null)
            {
                DungeonController.instance.CooldownActivate();
            }
            DestroyBomb();
            ExploteBool = true;
        }       
    }

    protected override void Death()
    {
        // Resets the player's counter to 0 before the damage is applied.
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);
        ApplyDmg();
    }
    #endregion 

    #region Corutines
    private void CooldownInstantiate()
    {
        if (!ExploteBool)
        {
            if (DungeonController.instance != null)
            {
                DungeonController.instance.CooldownActivate();
            }
            DestroyBomb();
            ExploteBool = true;
            // Damage lands 0.2 s after the timed explosion, before DestroyAll removes the object
            // at 1.25 s.
            Invoke("Death", 0.2f);
        }      
    }

    private void DestroyBomb()
    {
        GetComponent<MeshRenderer>().enabled = false;
        FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.BombExplosion);
        transform.GetChild(1).GetComponent<ParticleSystem>().gameObject.SetActive(false);
        // Child 1 holds the fuse particles and child 2 the explosion particles.
        transform.GetChild(2).GetComponent<ParticleSystem>().Play();
        AppController.instance.ActivateShake(0.25f, 0.275f, 1f);
        Invoke("DestroyAll", 1.25f);
    }

    private void DestroyAll()
    {
        Destroy(gameObject);
    }
    #endregion

    #region Apply Damage to Player
    /// <summary>
    /// Apply damage to Player
    /// </summary>
    public override void ApplyDmg()
    {
        bool IsCritic = false;
        // Formula if is Melee
        float dmgtemp = 0.15f * _target.GetComponent<Character>().Stats.getVTGameplay();
        

        // Base damage is 15% of the target's getVTGameplay value, so 200 gives 30; blocking
        // cancels all of it.
        if (_target.GetComponent<Character>().Stats._isBlocking)
        {
            dmgtemp = 0;
        }

        // During a damage combo, the bomb causes no damage, sound or altered state, but
        // recievingDamageType is still set below.
        if (!CombatGameController.instance.isinDmgCombo)
        {
            _target.GetComponent<Player>().PlayRecievingDamageSFX();

            #region Temp System Critic
            if (_target.GetComponent<Character>().CheckAttackRecived(dmgtemp, 1, true, IsCritic, false))
                if (IsCritic)
                {
                    CombatGameController.instance.PC.ExecuteParticle("CriticalPlayer");
                }
            #endregion

            ApplyAS();
        }

        CombatGameController.instance._player.GetComponent<Player>().recievingDamageType = damageTypeMelee;
    }
    #endregion
}
