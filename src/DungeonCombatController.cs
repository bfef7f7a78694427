using UnityEngine;

/// <summary>
/// The fights of the dungeon: it spawns a room's enemy (or the boss), chest or barrel when the
/// player enters it, holds the two scenarios LevelSceneManager places, and counts the mons and
/// essence the run has won (enemies' shares, hits, chests).
/// </summary>
public class DungeonCombatController : MonoBehaviour
{
    public static DungeonCombatController instance;

    public GameObject Scenario1;
    public GameObject Scenario2;
    public ChestController _CC;
    public GameObject Altar;
    public Transform _spawnEnemyPosition;
    public Transform _spawnEnemyPositionEspecial;
    public bool DebugDungeon;

    public int _ExperienceperDeath;
    public int _ChestMons;
    public int _ChestEssence;
    int _Mons;
    int _Essence;
    int _MonsHit;
    int _EssenceHit;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The player enters room newId from oldId: a room not yet cleared starts its fight, with its
    /// enemy or, in the boss room, the boss's entrance.
    /// </summary>
    public void NextRoom(RoomTypeEnum assets, int oldId, int newId, bool clean, DungeonCamDirEnum dir)
    {
        if (clean)
        {
            return;
        }
        DungeonRoom room = DungeonController.instance.currentDungeon.roomList[newId];
        switch (assets)
        {
            case RoomTypeEnum.ENEMY_ROOM:
                DungeonController.instance.camera.DeactiveInput();
                Spawn("Enemies/" + room.EnemyName);
                break;
            case RoomTypeEnum.ITEM_ROOM:
                // The chest or barrel met: its type id goes to the run's report, and a barrel's
                // decides what it drops.
                CombatGameController.instance.LastIDChest = room.IdChest;
                CombatGameController.instance.Idchest.Add(room.IdChest);
                DungeonController.instance.camera.DeactiveInput();
                if (room.EnemyName == "BarrelCoin")
                {
                    Spawn("Enemies/BarrelCoin");
                }
                else
                {
                    Instantiate(Resources.Load<GameObject>("Chests/" + room.EnemyName), _spawnEnemyPosition.position, _spawnEnemyPosition.rotation);
                }
                break;
            case RoomTypeEnum.BOSS_ROOM:
                DungeonController.instance.camera.DeactiveInput();
                CombatGameController.instance.BossAppeared(room.EnemyName);
                break;
        }
    }

    public void SpawnBoss(string path)
    {
        GameObject boss = Spawn(path);
        boss.GetComponent<Enemy>().ActivateBoss();
    }

    GameObject Spawn(string path)
    {
        GameObject enemy = Instantiate(Resources.Load<GameObject>(path), _spawnEnemyPosition.position, _spawnEnemyPosition.rotation);
        FmodDungeonController.instance.PlaySFX(FmodSFXDungeonEmitterType.EnemySpawn);
        CombatGameController.instance.AssignEnemy();
        CombatGameController.instance._player.GetComponent<Player>().InitCombat();
        return enemy;
    }

    /// <summary>
    /// A defeated enemy or an opened chest gives its share of the dungeon's mons and essence: the
    /// reward split over the enemies plus one.
    /// </summary>
    public void AddMoney()
    {
        int parts = DungeonController.instance.GetNumberEnemies() + 1;
        _Mons += Mathf.CeilToInt((int)Database.instance.dungeonModel.reward_mon / parts);
        _Essence += Mathf.CeilToInt((int)Database.instance.dungeonModel.reward_essence / parts);
    }

    public void AddMoneyHit(int mons, int essence)
    {
        _MonsHit += mons;
        _EssenceHit += essence;
    }

    public int GetTotalMoneyWithoutChest()
    {
        return _Mons + _MonsHit;
    }

    public int GetTotalEssenceWithoutChest()
    {
        return _Essence + _EssenceHit;
    }

    public int GetTotalMoney()
    {
        return GetTotalMoneyWithoutChest() + _ChestMons;
    }

    public int GetTotalEssence()
    {
        return GetTotalEssenceWithoutChest() + _ChestEssence;
    }
}
