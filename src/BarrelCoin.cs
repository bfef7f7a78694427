/*
 * Drives a falling, breakable barrel. It is thrown downward on spawn. If it is struck once, it
 * splits into two physics halves, drops coins or essence and removes itself. If it is never
 * struck, it removes itself after 2.25 s. Both paths call DungeonController.CooldownActivate when
 * that controller exists.
 */
using UnityEngine;

public class BarrelCoin : Enemy
{
    #region Variables
    public bool attack;
    public GameObject Top;
    public GameObject Bottom;
    /// <summary>
    /// One-shot flag: cooldownimpulse sets it, and Update applies a push and clears it.
    /// </summary>
    public bool Impulse;
    #endregion

    #region Calls
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Rigidbody>().AddForce(new Vector3(0, -500, -400));
        GetComponent<Rigidbody>().useGravity = true;
        FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.BarrelFalling);
        // End only cleans up when no hit has happened, because a hit schedules its own cleanup.
        Invoke("End", 2.25f);
    }

    // Update is called once per frame
    void Update()
    {
        if (Impulse)
        {
            GetComponent<Rigidbody>().AddForce(new Vector3(0, -500, -350));
            GetComponent<Rigidbody>().useGravity = true;
            Impulse = false;
        }
    }

    private void cooldownimpulse()
    {
        Impulse = true;
    }

    private void CooldownImpulse()
    {
        
    }


    /// <summary>
    /// Barrel Recieve Damage 
    /// </summary>
    /// <param name="dmg"></param>
    /// <param name="type"></param>
    /// <param name="feedback"></param>
    /// <param name="critic"></param>
    /// <param name="fc"></param>
    protected override void DamageRecived(float dmg, int type, bool feedback, bool critic, bool fc)
    {
        // The attack flag makes later hits do nothing, so the split, the drop and the timers run
        // only once.
        if (!attack)
        {
            attack = true;
            CombatGameController.instance.PC.ExecuteParticleEnemy(type);
            AddChildForce();
            FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.BarrelCut);
            Death();
            Invoke("CooldownInstantiate", 1.25f);
            Invoke("CooldownDestroy", 2);
        }
    }

    protected virtual void Death()
    {
        // A chest ID of 2 drops coins only; any other value drops essence only.
        if (CombatGameController.instance.LastIDChest == 2)//Coins
        {
            DungeonCombatController.instance._CC.DropElements(transform.position, DropElementType.COINSONLY);
        }
        else
        {
            DungeonCombatController.instance._CC.DropElements(transform.position, DropElementType.ESSENCEONLY);
        }

        FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.GenericExplodeCoins);
    }
    #endregion

    #region Corutines
    private void CooldownInstantiate()
    {
        if (DungeonController.instance != null)
        {
            DungeonController.instance.CooldownActivate();
        }
    }

    private void End()
    {
        if(!attack)
        {
            CooldownInstantiate();
            CooldownDestroy();
        }
    }

    /// <summary>
    /// Top and Bottom are destroyed explicitly because AddChildForce detached them, so destroying
    /// the barrel no longer removes them with it.
    /// </summary>
    private void CooldownDestroy()
    {
        Destroy(Bottom.gameObject);
        Destroy(Top.gameObject);
        Destroy(gameObject);
    }
    #endregion

    #region Additional
    private void AddChildForce()
    {
        // Freezing the parent and disabling its capsule leaves only the two halves moving and
        // colliding.
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<CapsuleCollider>().enabled = false;
        transform.GetChild(1).GetComponent<Rigidbody>().useGravity = true;
        transform.GetChild(1).GetComponent<Rigidbody>().isKinematic = false;
        transform.GetChild(1).GetComponent<Rigidbody>().AddForce(new Vector3(200, 400, -200));
        transform.GetChild(2).GetComponent<Rigidbody>().useGravity = true;
        transform.GetChild(2).GetComponent<Rigidbody>().isKinematic = false;
        transform.GetChild(2).GetComponent<Rigidbody>().AddForce(new Vector3(-200, 400, 200));
        // Detaching the child at index 1 shifts the former index 2 into index 1, so making the
        // same call twice detaches both halves.
        transform.GetChild(1).SetParent(null);
        transform.GetChild(1).SetParent(null);

        Bottom.GetComponent<MeshCollider>().enabled = true;
        Top.GetComponent<MeshCollider>().enabled = true;
    }
    #endregion
}
