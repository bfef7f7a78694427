/*
 * Plays combat visual effects, either from inspector-assigned fields or from prefabs loaded under
 * "Particle/Player/" in Resources. Several methods find a ParticleSystem field by its name through
 * reflection, so callers must pass exact public field names. Enemy-side methods first move child 1
 * to the enemy spawn point plus the current enemy's ParticlePosition local offset. Combo particles
 * are spawned under child 2 and later finished by DestroyAllParticle. The code therefore depends
 * on the order of this transform's children: 0, 1 and 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleController : MonoBehaviour {
    public Transform _spawnEnemyPosition;
    public Transform _spawnPlayerPosition;
    /// <summary>
    /// World offset added to each combo particle after it is placed under child 2.
    /// </summary>
    private Vector3 PositionParticle = new Vector3(-2.7f, .95f, -4.6f);
    [Header("Player Attack")]
    public ParticleSystem SlashCenter;
    public ParticleSystem SlashTop;
    public ParticleSystem SlashDown;
    public ParticleSystem FullCounter;
    public ParticleSystem Shreathre;
    public ParticleSystem UnShreathre;
    public ParticleSystem Exclamation;
    public ParticleSystem MoveDungeon;


    [Header("Player Receive")]
    public ParticleSystem InitBlock;
    public ParticleSystem Blocked;
    public ParticleSystem Damage;
    public ParticleSystem Miss;
    public ParticleSystem CriticalPlayer;
    public ParticleSystem Potion;
    public ParticleSystem Counter;
    public ParticleSystem Dodge;
    public ParticleSystem BreakBlock;
    public ParticleSystem FrozenHeal;

    [Header("Enemy Attack")]
    public ParticleSystem HitCenter;
    public ParticleSystem HitTop;
    public ParticleSystem HitDown;
    public ParticleSystem SlashDownEnemy;
    public ParticleSystem AparitionEnemy;
    public ParticleSystem AparitionBoss;
    public ParticleSystem Rage;

    [Header("Enemy Receive")]
    public ParticleSystem MissEnemy;
    public ParticleSystem CriticalEnemy;
    public ParticleSystem FinalHit;
    public ParticleSystem LowHP;
    public ParticleSystem CounterEnemy;
    public ParticleSystem EnemyDead;
    public ParticleSystem EnemyDeadNormal;
    public ParticleSystem DodgeEnemy;

    public ParticleSystem BreakBlockEnemy;
    public ParticleSystem BlockEnemy;
    public ParticleSystem ThornDamageNormal;

    [Header("AlteredStates Enemy")]
    public GameObject Stun;
    public GameObject StunBoss;
    public GameObject FrozenCure;

    [Header("AlteredStates Player")]
    public GameObject StunPlayer;
    public GameObject Shield;

    [Header("FullCounter")]
    public ParticleSystem FCGeneric;
    public ParticleSystem FCStunInit;
    public ParticleSystem CounterAttack;
    public ParticleSystem CounterAttackLife;
    public ParticleSystem UltraBlock;
    public ParticleSystem StealLife;
    public ParticleSystem StunFC;
    public ParticleSystem KissDragonFC;
    public ParticleSystem Charge;
    public ParticleSystem Steal;
    public ParticleSystem ExtraDamage;
    public ParticleSystem ExtraSpeed;

    [Header("FullCounter Hits")]
    public ParticleSystem FCHitCounterAttack;
    public ParticleSystem FCHitLifeSteal;
    public ParticleSystem FCHitCharge;
    public ParticleSystem FCHitLifeCounter;
    public ParticleSystem FCHitUltraBlock;

    [Header("Weapon")]
    public GameObject Weapon;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Spawns the prefab named by name at the enemy spawn point. The UP and DOWN combos are shifted
    /// 2 units up or down on y. A name not listed in the switch spawns nothing.
    /// </summary>
    public void ExecuteParticle(string name, int ID, int IDCharacter) {
        switch (name) {
            case "NormalComboCenter":
                GameObject SlashCenter;
                SlashCenter = Instantiate(Resources.Load<GameObject>("Particle/Player/" + name), _spawnEnemyPosition.position, _spawnEnemyPosition.rotation);
                break;
            case "NormalComboUP":
                GameObject SlashUP;
                SlashUP = Instantiate(Resources.Load<GameObject>("Particle/Player/" + name), new Vector3(_spawnEnemyPosition.position.x, _spawnEnemyPosition.position.y + 2f, _spawnEnemyPosition.position.z), _spawnEnemyPosition.rotation);
                break;
            case "NormalComboDOWN":
                GameObject SlashDOWN;
                SlashDOWN = Instantiate(Resources.Load<GameObject>("Particle/Player/" + name), new Vector3(_spawnEnemyPosition.position.x, _spawnEnemyPosition.position.y - 2f, _spawnEnemyPosition.position.z), _spawnEnemyPosition.rotation);
                break;
            case "Thunder":
                GameObject Thunder;
                Thunder = Instantiate(Resources.Load<GameObject>("Particle/Player/" + name), _spawnEnemyPosition.position, _spawnEnemyPosition.rotation);
                break;
            case "UltraHit":
                GameObject UltraHit;
                UltraHit = Instantiate(Resources.Load<GameObject>("Particle/Player/" + name), _spawnEnemyPosition.position, _spawnEnemyPosition.rotation);
                break;

        }


    }

    public void ExecuteParticle(string name) {

        // The name must match a public ParticleSystem field. GetField returns null for an unknown
        // name, and the next line then throws; a field of another type makes the cast throw.
        ParticleSystem ps = (ParticleSystem)this.GetType().GetField(name).GetValue(this);
        ps.gameObject.SetActive(true);
        ps.Play();
        // Only these two names move child 1 onto the current enemy's offset, and they do it after
        // Play.
        if (name == "MissEnemy" || name == "CriticalEnemy") {
            transform.GetChild(1).transform.position = _spawnEnemyPosition.transform.position + CombatGameController.instance._currentEnemy.GetComponent<Enemy>().ParticlePosition.transform.localPosition;
        }
        if (name == "Counter") {
            // A player counter hit increments the enemy-to-player analytics count. It also stops
            // all three player attack emitters, whichever one was sounding.
            AnalyticsController.instance.analyticsData.counter_enemy_to_player_count++;
            //detener audio de player antes de daño
            FmodDungeonController.instance.StopSFX(FmodSFXDungeonEmitterType.PlayerHighAttack);
            FmodDungeonController.instance.StopSFX(FmodSFXDungeonEmitterType.PlayerCenterAttack);
            FmodDungeonController.instance.StopSFX(FmodSFXDungeonEmitterType.PlayerLowAttack);
        }

        // The critical sound depends on direction: CriticalPlayer plays the enemy-to-player sound
        // and CriticalEnemy the player-to-enemy sound.
        if (name == "CriticalPlayer") {//player atacado critico por el enemigo
            FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.EnemyToPlayerCritical);
        } else if (name == "CriticalEnemy") {
            FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.PlayerToEnemyCritical);
        }
    }

    /// <summary>
    /// type picks the hit height: 0 is top, 1 is center and 2 is down. Any other value only
    /// repositions child 1 and plays nothing.
    /// </summary>
    public void ExecuteParticleEnemy(int type) {
        transform.GetChild(1).transform.position = _spawnEnemyPosition.transform.position + CombatGameController.instance._currentEnemy.GetComponent<Enemy>().ParticlePosition.transform.localPosition;
        if (type == 0) {
            HitTop.gameObject.SetActive(true);
            HitTop.Play();
        } else if (type == 1) {
            HitCenter.gameObject.SetActive(true);
            HitCenter.Play();
        } else if (type == 2) {

            HitDown.gameObject.SetActive(true);
            HitDown.Play();
        }

    }

    public void ExecuteParticleEnemy(string type) {
        transform.GetChild(1).transform.position = _spawnEnemyPosition.transform.position + CombatGameController.instance._currentEnemy.GetComponent<Enemy>().ParticlePosition.transform.localPosition;
        // Same reflection lookup and failure on unknown names as ExecuteParticle.
        ParticleSystem ps = (ParticleSystem)this.GetType().GetField(type).GetValue(this);
        // Deactivating before activating means the object goes through an enable even if it was
        // already active, unlike ExecuteParticle, which only activates.
        ps.gameObject.SetActive(false);
        ps.gameObject.SetActive(true);
        ps.Play();
        if (type == "CounterEnemy") {
            // Counts a player-to-enemy counter, the opposite direction from "Counter" in
            // ExecuteParticle.
            AnalyticsController.instance.analyticsData.counter_player_to_enemy_count++;
        }

    }

    public void ActualizePosition() {
        // Snaps child 0 to the position of CombatGameController's first child.
        transform.GetChild(0).transform.position = CombatGameController.instance.transform.GetChild(0).transform.position;

    }

    public void ExecuteParticleCombo(string name) {
        // The coroutine is started by its string name, so renaming AddPArticle breaks this call
        // without any compile error.
        StartCoroutine("AddPArticle", name);

    }

    IEnumerator AddPArticle(string name) {
        // Child 2 is moved first, so the prefab spawns at the controller's first child. It is then
        // parented to child 2 and shifted by PositionParticle.
        transform.GetChild(2).transform.position = CombatGameController.instance.transform.GetChild(0).transform.position;
        var ps = Instantiate(Resources.Load<GameObject>("Particle/Player/" + name), transform.GetChild(2).transform.position, Quaternion.identity);

        ps.transform.SetParent(transform.GetChild(2).transform);
        ps.transform.position += PositionParticle;

        // After a quarter second the particle is paused, freezing it in place.
        yield return new WaitForSeconds(0.25f);

        ps.GetComponent<ParticleSystem>().Pause();
        yield break;
    }


    public void DestroyAllParticle() {
        for (int i = 0; i < transform.GetChild(2).transform.childCount; i++) {
            // Every child of child 2 must have a ComboParticle; otherwise GetComponent returns
            // null and this call throws.
            transform.GetChild(2).transform.GetChild(i).GetComponent<ComboParticle>().ActivateFinishParticle();
        }
    }

    public void ExecuteFinalHit() {
        transform.GetChild(1).transform.position = _spawnEnemyPosition.transform.position + CombatGameController.instance._currentEnemy.GetComponent<Enemy>().ParticlePosition.transform.localPosition;

        // Reflection on the fixed name "FinalHit" reads the same object as the FinalHit field.
        ParticleSystem ps = (ParticleSystem)this.GetType().GetField("FinalHit").GetValue(this);
        ps.gameObject.SetActive(true);
        ps.Play();
    }

    /// <summary>
    /// For any type except "Stun", the named effect is played and its object set to boolean. For
    /// Stun, isinBoss chooses between the boss and normal stun objects.
    /// </summary>
    public void ExecuteParticleEnemyAlteredStates(string type, bool boolean) {
        transform.GetChild(1).transform.position = _spawnEnemyPosition.transform.position + CombatGameController.instance._currentEnemy.GetComponent<Enemy>().ParticlePosition.transform.localPosition;
        if (type != "Stun") {
            ParticleSystem ps = (ParticleSystem)this.GetType().GetField(type).GetValue(this);
            // Play runs before the active state is applied, so with boolean false the effect is
            // hidden straight away.
            ps.Play();
            ps.gameObject.SetActive(boolean);
        } else {
            if (CombatGameController.instance.isinBoss) {
                StunBoss.SetActive(boolean);
            } else {
                Stun.SetActive(boolean);
            }

        }

        // Turning any state off also hides both stun objects, whatever type was passed.
        if (!boolean) {
            StunBoss.SetActive(false);
            Stun.SetActive(false);
        }
    }
    public void ResetParticlesEnemy() {
        // This also hides FrozenCure, which ExecuteParticlePlayerAlteredStates can turn on for the
        // player.
        Stun.SetActive(false);
        StunBoss.SetActive(false);
        FrozenCure.SetActive(false);
    }

    /// <summary>
    /// Only "Stun", "Shield" and "FrozenCure" have an effect; other types are ignored. Unlike the
    /// enemy version, child 1 is not moved.
    /// </summary>
    public void ExecuteParticlePlayerAlteredStates(string type, bool boolean) {
        if (type == "Stun") {
            StunPlayer.SetActive(boolean);
        }
        if (type == "Shield") {
            Shield.SetActive(boolean);
        }
        if (type == "FrozenCure") {
            FrozenCure.SetActive(boolean);
        }

    }

    public void ResetParticlesASPlayer() {
        // Only the shield is reset here; the player stun is cleared separately by ResetStun.
        Shield.SetActive(false);
    }

    public void ResetStun() {
        StunPlayer.SetActive(false);
    }

    public void ChargeParticle() {
        // Hides weapon child 0, then plays FCHitCharge through ExecuteParticleEnemy, which also
        // moves child 1 to the enemy.
        ActivateWeaponPS(0, false);
        ExecuteParticleEnemy("FCHitCharge");
    }

    public void ActivateWeaponPS(int id, bool bol = true) {
        // id indexes the weapon's children; bol defaults to true, which shows the child.
        Weapon.transform.GetChild(id).gameObject.SetActive(bol);
    }

    public void CheckShieldPS(int number) {
        // 2 hides shield child 2, and 1 hides children 2 and 1. Any other number leaves the shield
        // unchanged.
        if (number == 2) {//una capa
            Shield.transform.GetChild(2).gameObject.SetActive(false);
        } else if (number == 1) {//la final
            Shield.transform.GetChild(2).gameObject.SetActive(false);
            Shield.transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    public void ActiveLowHP(bool bol) {
        // The position is only updated when turning the effect on; turning it off just hides
        // LowHP.
        if (bol) {
            transform.GetChild(1).transform.position = _spawnEnemyPosition.transform.position + CombatGameController.instance._currentEnemy.GetComponent<Enemy>().ParticlePosition.transform.localPosition;
        }
        LowHP.gameObject.SetActive(bol);
    }







}
