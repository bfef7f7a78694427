/*
 * Runs an enemy attack that randomly chooses between a punch and a head butt, both driven by
 * Animator bools. A punch that lands while the target is neither blocking nor countering chains
 * into a head butt. During that chain, MakeHeadAfterPunch stops EndAttack from clearing
 * StopUpdate. ApplyDmg schedules CheckPunch a moment after the punch's damage is applied.
 */
using UnityEngine;
using DG.Tweening;

public class Hiderigami : Enemy
{
    private bool MakingPunch = false;
    private bool MakeHeadAfterPunch = false;
    /// <summary>
    /// Percent chance of punching: Random.Range(0, 100) returns 0 to 99, so 50 gives an even split.
    /// </summary>
    private int probabilityPunch = 50;
    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        Stats.SetVelocityCD(.35f);
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
    }

    protected override void EnemyAttack()
    {
        StopUpdate = true;

        int randomPunch = UnityEngine.Random.Range(0, 100);
        CombatGameController.instance._player.GetComponent<Player>().setNumberCounter(0);

        // For example, a roll of 49 punches and a roll of 50 head-butts.
        if (randomPunch < probabilityPunch)
        {
            MakingPunch = true;
            AddAttack();
        }
        else
        {
            InitHeadBut();
        }
    }

    protected override void ChangeColorDificulty()
    {
        Material[] bodyMaterial = new Material[2];

        // Instantiate gives copies of the loaded materials, so changing them leaves the loaded
        // assets untouched.
        bodyMaterial[0] = Instantiate(Resources.Load("EnemiesMaterial/" + NameEnemy +"/" + Dificulty,typeof(Material))) as Material;
        bodyMaterial[1] = Instantiate(Resources.Load("EnemiesMaterial/" + NameEnemy + "/" + Dificulty +"_1" , typeof(Material))) as Material;

        Skeleton.GetComponent<SkinnedMeshRenderer>().materials = bodyMaterial;
    }

    private void InitHeadBut()
    {
        CanCancelAction = false;
        MakingPunch = false;
        StopUpdate = true;
        GetComponent<Animator>().SetBool("HeadHit", true);
    }

    public void EndAttackHead()
    {
        GetComponent<Animator>().SetBool("HeadHit", false);
        base.EndAttack();
    }

    public override void EndAttack()
    {
        // While a head butt follows the punch, StopUpdate stays true so normal updating cannot
        // interrupt it.
        if(!MakeHeadAfterPunch)
        {
            CanCancelAction = false;
        }
        
        GetComponent<Animator>().SetBool("isHit", false);
        GetComponent<Animator>().SetBool("isAttacking", false);
        Stats.resetCDAttack();
        if (!MakeHeadAfterPunch)
        {
            StopUpdate = false;
        }


    }

    private void CheckPunch()
    {
        // The check runs 0.05 seconds after damage, so it sees the target's block and counter
        // state as it is then.
        if(MakingPunch && !_target.GetComponent<Character>().Stats._isBlocking)
        {
            if(!_target.GetComponent<Player>().Stats.Countering)
            {
                MakeHeadAfterPunch = true;
                InitHeadBut();
                // Clearing isAttacking lets the head butt animation replace the punch.
                GetComponent<Animator>().SetBool("isAttacking", false);
            }
        }
    }

    public override void ApplyDmg()
    {
        base.ApplyDmg();
        Invoke("CheckPunch", 0.05f);
        MakeHeadAfterPunch = false;
    }
}
