using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dungeon map: its rooms built from the floors the run plays (a start room, one room per
/// enemy, chest or barrel, the boss room last, in a row from left to right), the navigation between
/// them (DungeonCamera), the minimap, the arrows to the next rooms and the attack cooldown bar.
/// </summary>
public class DungeonController : MonoBehaviour
{
    [Serializable]
    public class DungeonMap
    {
        public DungeonRoom[] roomList;
        public int currentRoomId;
    }

    [Serializable]
    public class BossFloor
    {
        public string Boss;
    }

    public static DungeonController instance;

    // Distance between two rooms of the row.
    const float RoomSpacing = 10f;

    public DungeonCombatController DCC;
    public DungeonCamera camera;
    public GameObject _MiniMap;
    public GameObject _HUDCooldownAttack;
    // One child per direction (left, top, right, bottom), shown where a room is.
    public GameObject _NextArrows;
    public Transform _Rooms;

    public DungeonMap currentDungeon = new DungeonMap();
    public List<BossFloor> _bossF = new List<BossFloor>();

    void Awake()
    {
        instance = this;
        // The dojo is entered without a dungeon: it has no floors nor rooms.
        if (Database.instance.dungeonModel == null || Database.instance.dungeonModel.floor_list.Count == 0)
            return;
        FillBosses();
        BuildRooms(Database.instance.GetFloorsPlayed());
    }

    void Start()
    {
        if (currentDungeon.roomList == null || currentDungeon.roomList.Length == 0)
            return;
        camera.Init();
        ChangeNextSprites();
    }

    void FillBosses()
    {
        _bossF.Clear();
        foreach (FloorModel floor in Database.instance.dungeonModel.floor_list)
        {
            BossFloor boss = new BossFloor();
            foreach (EnemyModel enemy in floor.enemies)
            {
                if (enemy.is_boss)
                {
                    boss.Boss = enemy.asset_name;
                }
            }
            _bossF.Add(boss);
        }
    }

    void BuildRooms(List<FloorModel> floors)
    {
        List<DungeonRoom> rooms = new List<DungeonRoom>();
        rooms.Add(NewRoom(rooms.Count, RoomTypeEnum.START_ROOM, null));
        string boss = null;
        foreach (FloorModel floor in floors)
        {
            foreach (EnemyModel enemy in floor.enemies)
            {
                if (IsItem(enemy))
                {
                    // A chest or a barrel: an item room; its id is the chest type id the run reports.
                    rooms.Add(NewRoom(rooms.Count, RoomTypeEnum.ITEM_ROOM, enemy.asset_name));
                    rooms[rooms.Count - 1].IdChest = enemy.id;
                }
                else if (!enemy.is_boss)
                {
                    rooms.Add(NewRoom(rooms.Count, RoomTypeEnum.ENEMY_ROOM, enemy.asset_name));
                }
                else
                {
                    boss = enemy.asset_name;
                }
            }
        }
        if (boss != null)
        {
            rooms.Add(NewRoom(rooms.Count, RoomTypeEnum.BOSS_ROOM, boss));
        }

        for (int i = 0; i < rooms.Count; i++)
        {
            rooms[i].Adjacents[(int)DungeonCamDirEnum.LEFT] = i - 1;
            rooms[i].Adjacents[(int)DungeonCamDirEnum.RIGHT] = i + 1 < rooms.Count ? i + 1 : -1;
        }
        // The start room holds nothing to clear.
        rooms[0].Clean = true;

        currentDungeon.roomList = rooms.ToArray();
        currentDungeon.currentRoomId = 0;
    }

    /// <summary>
    /// The floor's chests (asset names Chest…) and coin barrels (BarrelCoin) hold no enemy to count.
    /// </summary>
    static bool IsItem(EnemyModel enemy)
    {
        return enemy.asset_name.StartsWith("Chest") || enemy.asset_name == "BarrelCoin";
    }

    DungeonRoom NewRoom(int id, RoomTypeEnum type, string enemy)
    {
        GameObject go = new GameObject("Room" + id);
        go.transform.SetParent(_Rooms, false);
        go.transform.localPosition = new Vector3(id * RoomSpacing, 0, 0);
        DungeonRoom room = go.AddComponent<DungeonRoom>();
        room.id = id;
        room.Assets = type;
        room.EnemyName = enemy;
        return room;
    }

    /// <summary>
    /// The ids of the rooms left, top, right and bottom of a room; -1 where there is none.
    /// </summary>
    public int[] GetAdjecentsIdRooms(int id)
    {
        return currentDungeon.roomList[id].Adjacents;
    }

    /// <summary>
    /// The enemies of the floor, the boss not counted.
    /// </summary>
    public int GetNumberEnemies()
    {
        int count = 0;
        for (int i = 0; i < currentDungeon.roomList.Length; i++)
        {
            if (currentDungeon.roomList[i].Assets == RoomTypeEnum.ENEMY_ROOM)
            {
                count++;
            }
        }
        return count;
    }

    public void ShowMiniMap(bool show)
    {
        _MiniMap.SetActive(show);
        if (show)
        {
            _MiniMap.GetComponent<MiniMap>().UpdateMiniMap();
        }
    }

    public void CheckCooldownAttackBar(bool show)
    {
        _HUDCooldownAttack.SetActive(show);
    }

    /// <summary>
    /// Shows the arrows towards the rooms next to the current one and the minimap's new state.
    /// </summary>
    public void ChangeNextSprites()
    {
        int[] next = GetAdjecentsIdRooms(currentDungeon.currentRoomId);
        for (int i = 0; i < next.Length; i++)
        {
            _NextArrows.transform.GetChild(i).gameObject.SetActive(next[i] != -1);
        }
        _MiniMap.GetComponent<MiniMap>().UpdateMiniMap();
    }

    /// <summary>
    /// What a room held is done with (its enemy's loot has dropped, its chest or barrel is open):
    /// the room is clean and, a moment later, the counters take the room's coins and the player
    /// chooses the next room.
    /// </summary>
    public void CooldownActivate()
    {
        currentDungeon.roomList[currentDungeon.currentRoomId].Clean = true;
        Invoke("ActivateNavigation", 0.5f);
    }

    void ActivateNavigation()
    {
        CombatGameController.instance._UICController.ActMoney();
        CombatGameController.instance.RestartBattle();
    }

    /// <summary>
    /// Out of the fight: the cooldown bar goes, the minimap and the arrows come back and swipes
    /// move between rooms again.
    /// </summary>
    public void SelectionNextRoom()
    {
        CombatGameController.instance.SetIsinBattle(false);
        CheckCooldownAttackBar(false);
        ShowMiniMap(true);
        ChangeNextSprites();
        camera.SetInput();
        // A chest turned the swipes off while it opened.
        CombatGameController.instance.UIDectector.EnableInputFunction(true);
    }
}
