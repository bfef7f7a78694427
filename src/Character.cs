/*
 * Base combat behaviour for a fighter: it gates attack and block input, routes incoming hits to
 * overridable damage hooks, and shows damage numbers. Start copies the block cooldown and, for
 * bosses, starts a real-time rage timer. FixedUpdate then ticks the virtual block and attack
 * cooldowns every physics step. Attack and block progress by setting Stats flags and Animator
 * bools, and the public block steps hand off to one another through those bools. HP changes go
 * through Stats.CalculateCurrentHP, and the figure shown comes back from Stats.getDamageReceived.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Character : MonoBehaviour {
    /// <summary>
    /// The damage type of a hit by its number, as DamageType: 3 is magic (status effects).
    /// </summary>
    public enum DMGTtype { None, Smash, Cut, Magic }

    public bool CanCancelBlocked;
    /// <summary>
    /// Cleared by EndStartAnimBlock and read by CooldownEndBlocking.
    /// </summary>
    protected bool InitCooldownBlock;
    public GameObject _target;
    public bool isRage;
    public GameObject _DamageNumb;
    public float CDBlockTime;
    public float CurrentCDBlockTime;
    public Text _damageTaken;
    public CharacterStats Stats;
    public AlteredStates _AS;
    public Ability _ab;
    public bool CanCancelAction;
    protected bool StopUpdateCD;
    /// <summary>
    /// Single-use flag: while true, the next CheckState call skips activating its state and then
    /// clears it.
    /// </summary>
    protected bool MakeBlock;
    public bool CanBlockAgain;

    /// <summary>
    /// Real-time seconds before a boss enrages; FastRage lowers it to 1 only for coroutines started
    /// after that change.
    /// </summary>
    float secondsToRage = 180f;
    /// <summary>
    /// Guards ActivateRage so the stat boosts are applied at most once, however many rage
    /// coroutines are running.
    /// </summary>
    bool rageApplied;

    /// <summary>
    /// The rage coroutine waits in real time, so changes to Time.timeScale do not delay it.
    /// </summary>
    protected void Start () { 
        CurrentCDBlockTime = CDBlockTime;

        if(Stats.isBoss){
            StartCoroutine(ActivateRage());
        }
    }

    /// <summary>
    /// Block cooldown ticks before attack cooldown on each step.
    /// </summary>
    protected void FixedUpdate () {
        ApplyCDs ();
    }

    /// <summary>
    /// Gates run in order: stunned, not idle or without a target, then hitting or countering. Only
    /// with attack and block both ready, no combo and no block in progress does a swipe start an
    /// attack; otherwise it may be punished as spam.
    /// </summary>
    public void StartAttack()// Inicio de cooldown ataque
    {
        if (!_AS.getStun())
        {
            if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("IDLE") && _target != null)
            {
                if (!Stats._isHitting && !Stats.Countering)
                {
                    if (Stats._CanAttack && Stats._CanBlock && !Stats._CanCombo && !Stats._isBlocking)
                    {
                        OnboardingController.instance.CheckSwipe();
                        AnalyticsController.instance.IncrementSwipe(true);
                        // While true, RestartActions may clear isAttacking; SetCancel turns it
                        // off.
                        CanCancelAction = true;
                        Stats._CanAttack = false;
                        SetAttack(true);
                        AppController.instance.ActivateShake(0.25f, 0.065f, 1f);
                        CombatGameController.instance.SlashRender();
                    }
                    else if(OnboardingController.instance.CheckInputByOnboarding("Spam")){
                        // With _currAttackCd at 0.02 the swipe falls through and is ignored; at
                        // 0.03 or more, while attack is unavailable, it is punished.
                        if ((Stats._currAttackCd >= 0.03) && !Stats._CanAttack){
                            AnalyticsController.instance.IncrementSwipe(false);
                            Stats.setCDPunishment();
                            FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.CooldownNoAvailable);
                            CombatGameController.instance._UICController.UpdateCooldown();
                            CombatGameController.instance._UICController.Fail();
                            // Invoke finds its target by name, so renaming CooldownStopUpdateCD
                            // silently stops StopUpdateCD from ever clearing after its 0.5 s.
                            StopUpdateCD = true;
                            Invoke("CooldownStopUpdateCD", 0.5f);
                            Stats._CanAttack = false;
                            Stats._isAttacking = false;
                        }
                    }
                }
                else if(Stats._isHitting){
                    if ((Stats._currAttackCd >= 0.03) && !Stats._CanAttack){
                        AnalyticsController.instance.IncrementSwipe(false);
                        Stats.setCDPunishment();
                        CombatGameController.instance._UICController.UpdateCooldown();
                        CombatGameController.instance._UICController.Fail();
                        StopUpdateCD = true;
                        Invoke("CooldownStopUpdateCD", 0.5f);
                        Stats._CanAttack = false;
                        Stats._isAttacking = false;
                    }    
                }
            }
        }
    }

    /// <summary>
    /// sfxType must be a numeric value of FmodSFXDungeonEmitterType.
    /// </summary>
    public virtual void PlaySFX(int sfxType){
        FmodDungeonController.instance.PlaySFX((FmodSFXDungeonEmitterType)sfxType);
    }

    public virtual void StopSFX(int sfxType){
        FmodDungeonController.instance.StopSFX((FmodSFXDungeonEmitterType)sfxType);
    }

    public virtual void ApplyDodge(){

    }

    void CooldownStopUpdateCD()
    {
        StopUpdateCD = false;
    }

    public void SetCancel() {
        CanCancelAction = false;
    }

    public void AddAttack() {
        SetAttack (true);
    }

    public virtual void ResetBoolAttacks(){
        GetComponent<Animator>().SetBool("isAttacking", false);
    }

    public virtual void ApplyDmg() { }
    public virtual void ApplyDmgPenetration() { }


    public virtual void ApplyDmg (int PW) { }

    public virtual void EndAttack()// For player is set Cooldown Attack
    {
        GetComponent<Animator>().SetBool("isAttacking", false);
        CanCancelBlocked = false;
    }

    /// <summary>
    /// Requires no hit in progress, block and attack ready, and no combo. It consumes _CanBlock,
    /// which only FinishBlock gives back.
    /// </summary>
    public virtual void StartBlock(){ // Inicio de cooldown block
        
        if (!GetComponent<Animator>().GetBool("isHit") && Stats._CanBlock && !Stats._CanCombo && Stats._CanAttack )
        {
            Stats._CanBlock = false;

            GetComponent<Animator>().SetBool("InitBlocking", true);
        }
   
    }

    public void InitBlocking()
    {
        // The cooldown value is cast down to float.
        this.Stats._currBlockCd = (float)Stats.getTotalTimeCDBlock();
        this.Stats._isBlocking = true;

    }

    public void EndStartAnimBlock()
    {
        InitCooldownBlock = false;
        GetComponent<Animator>().SetBool("InitBlocking", false);
        GetComponent<Animator>().SetBool("isBlocking", true);
    }

    /// <summary>
    /// Raises EndBlocking, which stays set until EndAnimBlock or FinishBlock clears it.
    /// </summary>
    public void EndBlocking()
    {
        GetComponent<Animator>().SetBool("InitBlocking", false);
        GetComponent<Animator>().SetBool("isHitBlock", false);
        GetComponent<Animator>().SetBool("isBlocking", false);
        GetComponent<Animator>().SetBool("EndBlocking", true);
    }

    public void CooldownEndBlocking()
    {
        if (!InitCooldownBlock && !GetComponent<Animator>().GetBool("InitBlocking"))
        {

        }

    }

    /// <summary>
    /// EndBlocking is called after the first two clears, so EndBlocking ends up true, and
    /// isHitBlock is cleared once more afterwards.
    /// </summary>
    protected virtual void EndAnimHitBlock()
    {
        GetComponent<Animator>().SetBool("InitBlocking", false);
        GetComponent<Animator>().SetBool("isBlocking", false);
        EndBlocking();

        GetComponent<Animator>().SetBool("isHitBlock", false);
    }

    /// <summary>
    /// Skipped while hitting. Otherwise it clears the other block bools so that only isHitBlock
    /// drives the Animator.
    /// </summary>
    protected void ActivateHitBlock()
    {
        if (!Stats._isHitting)
        {
            
            GetComponent<Animator>().SetBool("InitBlocking", false);
            GetComponent<Animator>().SetBool("isBlocking", false);
            GetComponent<Animator>().SetBool("EndBlocking", false);
            GetComponent<Animator>().SetBool("isHitBlock", true);
            ExecuteParticle("Blocked");
            AppController.instance.ActivateShake(0.25f, 0.055f, 1f);
        }

    }
    
    protected void ExecuteParticle(string name) {
        CombatGameController.instance.PC.ExecuteParticle (name);
    }



    protected virtual void CheckisHit() { }

    public void EndAnimBlock()
    {
        GetComponent<Animator>().SetBool("isHitBlock", false);
        GetComponent<Animator>().SetBool("InitBlocking", false);
        GetComponent<Animator>().SetBool("EndBlocking", false);
        GetComponent<Animator>().SetBool("isBlocking", false);

        // For the 0.15 s before FinishBlock runs, _CanBlock is still false, so StartBlock refuses
        // a new block.
        Invoke("FinishBlock", 0.15f);
    }

    protected void FinishBlock()
    {
        Stats._CanBlock = true;
        CanBlockAgain = false;
        GetComponent<Animator>().SetBool("EndBlocking", false);
        GetComponent<Animator>().SetBool("InitBlocking", false);
        GetComponent<Animator>().SetBool("isBlocking", false);
    }

    /// <summary>
    /// EndBlocking raises EndBlocking and EndAnimBlock clears it again at once, leaving all four
    /// bools false and FinishBlock scheduled.
    /// </summary>
    protected void ResetBlock()
    {
        EndBlocking();
        EndAnimBlock();
    }

    void Attack () {
        SetAttack (true);
    }

    protected virtual void AddComboBlock() {}

    protected virtual void SetAttack (bool state) {}


    /// <summary>
    /// The return value says whether the hit landed: false when it was blocked, true when it went
    /// to DamageRecived.
    /// </summary>
    public virtual bool CheckAttackRecived(float dmg, int type, bool feedback, bool critic, bool fc) {
        if (this.Stats.GetisBlocking()) {
            DamageBlocked(dmg, critic, type, fc);
            return false;
        }
        
        DamageRecived (dmg, type, feedback, critic, fc);
        return true;
        
    }
    /// <summary>
    /// Only a counter stops this hit; a plain block does not.
    /// </summary>
    public virtual bool CheckAttackRecivedPenetration(float dmg, int type, bool feedback, bool critic, bool fc) {
        if (this.Stats.getCountered())
        {
            DamageBlocked(dmg, critic, type,fc);
            return false;
        }

        
        DamageRecived (dmg, type, feedback, critic,fc);
        return true;
    }

    /// <summary>
    /// Cannot be stopped, so it always takes the heavy damage path and returns true.
    /// </summary>
    public virtual bool CheckAttackRecivedPenetrationImblockable(float dmg, int type, bool feedback, bool critic, bool fc) {
        
        DamageRecivedHeavy (dmg, type, feedback, critic,fc);
        return true;
    }
    

    void ApplyCDs () {
        CDBlock ();
        CDAttack ();
    }

    protected virtual void CDBlock() {}

    protected virtual void CDAttack () {}

    protected virtual void DamageBlocked(float dmg, bool critic, int type, bool fc) {}

    protected virtual void DamageRecived(float dmg, int type, bool feedback, bool critic,bool fc) {}
    protected virtual void DamageRecivedHeavy(float dmg, int type, bool feedback, bool critic,bool fc) {}

    public void DamageState(float dmg) {
        // Type 3 is Magic, with no feedback and no critic, and fc set to true.
        DamageRecived(dmg,3,false,false,true);
    }

    public virtual void DamageRecived (float dmg) {
        // Needs a ParticleSystem on the child at index 1. The number shown is the value Stats
        // reports, not dmg.
        transform.GetChild(1).GetComponent<ParticleSystem>().Play();
        if (Stats.CalculateCurrentHP (-dmg, 3)) {

        }
        float ret = this.Stats.getDamageReceived();

        PaintDamage (ret, false);
    }

    public virtual void CheckDeath() { }

    /// <summary>
    /// Paints the damage as critic and then checks for death.
    /// </summary>
    public void EspecialDamageRecived (float dmg) {

        if (Stats.CalculateCurrentHP (-dmg, 3))
        {
            
        }
        float ret = this.Stats.getDamageReceived();

        PaintDamage (ret, true);

        CheckDeath();
    }

    public virtual void SpikeDmg(float dmg)
    {
        // Zero or negative damage does nothing at all.
        if (dmg > 0f) { // SOMENTE POSITIVO, limitar Zero p/ 0%
            if (Stats.CalculateCurrentHP (-dmg, 3)) {
            }
            float ret = this.Stats.getDamageReceived();

            PaintDamage (ret, false); // SEM FIRE CRITIC

            CheckDeath();
        }
    }

    public virtual void SpikeDmg(float dmg, bool critic)
    {
        if (dmg > 0f) { // SOMENTE POSITIVO, limitar Zero p/ 0%
            if (Stats.CalculateCurrentHP (-dmg, 3)) {
            }
            float ret = this.Stats.getDamageReceived();

            PaintDamage (ret, false); // SEM FIRE CRITIC

            CheckDeath();
        }
    }

    public void PaintDamage (float dmg, bool critic) {
        
        CombatGameController.instance.UpdateUI();

        // The cast truncates toward zero, so 12.9 is shown as 12.
        int dmgint = (int)dmg;
        
        // The value is written on the prefab before Instantiate, so the clone starts with it.
        // critic is set on the clone only.
        _DamageNumb.GetComponent<MovingText> ()._text = dmgint;
        // Requires a child named DamageNumbPos. The clone takes its world position but its local
        // rotation, then its local scale.
        GameObject NumbDamage = Instantiate (_DamageNumb, transform.Find ("DamageNumbPos").position, transform.Find("DamageNumbPos").localRotation);
        NumbDamage.transform.localScale = this.transform.Find("DamageNumbPos").transform.localScale;
        NumbDamage.GetComponent<MovingText> ().critic = critic;
    }

    protected virtual void PaintMiss () {
        CombatGameController.instance.PC.ExecuteParticle ("MissEnemy");
    }

    public virtual void RestartActions () {
        if (CanCancelAction)
        {
            GetComponent<Animator>().SetBool("isAttacking", false);
        }
    }

    public void executeAbility (string name, int value) {
        _ab.AbilityExecute(name, this, value);
    }

    /// <summary>
    /// The state is activated only when MakeBlock is false, and the flag is cleared either way.
    /// </summary>
    public void CheckState(string state){
        if(!MakeBlock)
            _AS.ActiveState(state);
        
        MakeBlock = false;
    }

    public void AddDragonKiss(int num, bool boolean){
        _AS.ActiveState("DragonKiss", num, boolean);
        // The death check runs 0.2 s later and is called by name.
        Invoke("CheckDeathKissDragon", 0.2f);
    }

    protected virtual void CheckDeathKissDragon(){

    }

    /// <summary>
    /// Starts a second rage coroutine that enrages after 1 second. If the one from Start is still
    /// waiting, it will not apply the boosts a second time.
    /// </summary>
    public void FastRage(){
        secondsToRage = 1f;
        StartCoroutine(ActivateRage());
    }

    IEnumerator ActivateRage(){
        // When two rage coroutines are running, both reach the check below, and whichever finishes
        // first applies the boosts.
        yield return new WaitForSecondsRealtime(secondsToRage);

        if (rageApplied) yield break;
        rageApplied = true;

        CombatGameController.instance.PC.ExecuteParticleEnemy ("Rage");
        
        // Each boost is multiplied in place, and only once per character.
        Stats._DEFB = Stats._DEFB*2;
        Stats._STRB = Stats._STRB*2;
        Stats._VTB = Stats._VTB*2;
        // Evasion and crit are tripled rather than doubled; for example, an _EV of 10 becomes 30.
        Stats._EV = Stats._EV*3;
        Stats._CRTPer = Stats._CRTPer*3;
    }
}
