using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class DungeonCombatTests
{
    /// <summary>
    /// The controllers the login leaves, holding a dungeon like the server's: one floor with an
    /// enemy of the given kind and a boss; the player with strength 20, life 200, defence 20.
    /// </summary>
    static void EnterDungeon(string enemy)
    {
        Engine.Reset();
        Random.InitState(7);
        Engine.SceneBuilder = Program.BuildScene;
        Engine.Build(() =>
        {
            new GameObject("AppController").AddComponent<AppController>();
            new GameObject("DataManager").AddComponent<DataManager>();
            new GameObject("Database").AddComponent<Database>();
            new GameObject("OnboardingController").AddComponent<OnboardingController>();
            new GameObject("PermanentCanvasController").AddComponent<PermanentCanvasController>();
            new GameObject("AnalyticsController").AddComponent<AnalyticsController>();
            new GameObject("PopUpController").AddComponent<PopUpController>();
        });
        for (int i = 0; i < AppController.instance._Elements.Length; i++)
        {
            AppController.instance._Elements[i] = new Element { _MagicMain = new List<MagicMainStatsModel>(), _MagicSecondary = new List<MagicSecondaryModel>(), FullCounter = new FullcounterModel { id = 1 } };
        }
        CharacterStats stats = AppController.instance.PlayerStats;
        stats._STRB = 20; stats._VTB = 200; stats._DEFB = 20; stats._AtkSpeed = 3; stats._BLCKTime = 1; stats._FCTime = 0.2;
        DataManager.instance._DungeonType = DungeonType.Normal;
        FloorModel floor = new FloorModel();
        floor.enemies.Add(new EnemyModel { id = 1, asset_name = enemy, child_strength = 10, child_vitality = 30, child_defense = 10, level = 1, id_difficulty = 1 });
        floor.enemies.Add(new EnemyModel { id = 2, asset_name = "Orochi", child_strength = 30, child_vitality = 300, child_defense = 30, level = 2, id_difficulty = 1, is_boss = true });
        Database.instance.dungeonModel = new DungeonModel
        {
            id = 5, reward_mon = 100, reward_essence = 40, floor_list = new List<FloorModel> { floor },
            drop_equipment_rarity_percentage = new List<DropRarityPercentageModel>(),
            reward_equipment_list = new List<DungeonRewardEquipmentModel>(),
            reward_usable_item_list = new List<UsableItemModel>(),
        };
        for (int i = 0; i < 18; i++)
        {
            Database.instance.dungeonModel.drop_equipment_rarity_percentage.Add(new DropRarityPercentageModel { percentage = 100f / 18 });
        }

        Engine.LoadScene("Dungeon");
        Engine.Frames(2);
    }

    static Player ThePlayer => CombatGameController.instance._player.GetComponent<Player>();

    [Fact]
    public void Slashes_kill_the_room_enemy_and_the_run_goes_on_to_the_boss_room()
    {
        EnterDungeon("Ningyo");
        DungeonController map = DungeonController.instance;
        Assert.Equal(3, map.currentDungeon.roomList.Length);

        TestGame.Swipe(new Vector2(100, 500), new Vector2(600, 500));
        Engine.Frames(2);
        Assert.Equal(1, map.currentDungeon.currentRoomId);
        Assert.True(CombatGameController.instance.getIsinBattle());
        Enemy enemy = CombatGameController.instance._currentEnemy.GetComponent<Ningyo>();
        Assert.Equal(30, enemy.Stats.getCurrentHP());

        // A center slash, then the clip's events: the hit lands, the attack ends. STR 20 against
        // DEF 10 is a factor of 2, the top of the band: (1 + 2) x 20 = 60 damage.
        TestGame.Swipe(new Vector2(100, 500), new Vector2(600, 520));
        Assert.True(ThePlayer.Stats._isAttacking);
        ThePlayer.ApplyDmg();
        ThePlayer.EndAttack();
        Assert.True(enemy.getDeath());
        Assert.Equal(0, enemy.Stats.getCurrentHP());

        // The enemy's coins drop, the room is clean and the player may choose the next room.
        Assert.True(Engine.RunUntil(() => !CombatGameController.instance.getIsinBattle(), 300));
        Assert.True(map.currentDungeon.roomList[1].Clean);
        Assert.True(DungeonCombatController.instance.GetTotalMoney() > 0);

        Engine.Frames(30);
        TestGame.Swipe(new Vector2(100, 500), new Vector2(600, 500));
        Assert.Equal(2, map.currentDungeon.currentRoomId);
        Assert.True(CombatGameController.instance.BossAppereadGO.activeSelf);
    }

    /// <summary>
    /// Enters the dungeon and the first room; the enemy there has 1000 life and defence 10.
    /// </summary>
    static Enemy Fight(string enemy)
    {
        EnterDungeon(enemy);
        TestGame.Swipe(new Vector2(100, 500), new Vector2(600, 500));
        Engine.Frames(2);
        Enemy fighter = CombatGameController.instance._currentEnemy.GetComponent<Enemy>();
        fighter.Stats._VTB = 1000;
        fighter.Stats._CRRHP = 1000;
        return fighter;
    }

    /// <summary>
    /// The player's hit (the slash clip's event) with a strength; returns the life it took.
    /// </summary>
    static float Hit(Enemy enemy, int strength, int height = 1)
    {
        float before = enemy.Stats.getCurrentHP();
        ThePlayer.Stats._STRB = strength;
        ThePlayer.setAttack(height);
        ThePlayer.ApplyDmg();
        return before - enemy.Stats.getCurrentHP();
    }

    [Fact]
    public void Damage_scales_with_strength_over_defence_in_three_bands_a_critical_adds_half_and_an_evasion_misses()
    {
        Enemy enemy = Fight("Ningyo");
        // Factor 1.5, inside [0.75, 2): the attack times the factor.
        Assert.Equal(22.5f, Hit(enemy, 15), 3);
        // Factor 0.7, under the band: the factor less 0.5.
        Assert.Equal(0.2f * 7, Hit(enemy, 7), 3);
        // Factor 0.4: nothing gets through.
        Assert.Equal(0f, Hit(enemy, 4));
        // Factor 3, over the band: 1 + the factor.
        Assert.Equal(4f * 30, Hit(enemy, 30), 3);

        ThePlayer.Stats._CRTPer = 100;
        // 15 x 1.5 = 22.5 against defence 10: factor 1.5 of 22.5.
        Assert.Equal(22.5f * 1.5f, Hit(enemy, 15), 3);

        ThePlayer.Stats._CRTPer = 0;
        enemy.Stats._EV = 100;
        Assert.Equal(0f, Hit(enemy, 15));
    }

    [Fact]
    public void A_block_holds_a_weaker_hit_lets_a_stronger_one_through_and_a_block_at_the_hit_counters()
    {
        Enemy enemy = Fight("Ningyo");
        CharacterStats player = ThePlayer.Stats;

        // A tap blocks and the block state holds it; half a second later the enemy's hit
        // (strength 10 against defence 20) is held.
        Input.AddTouch(new Touch { phase = TouchPhase.Began, position = new Vector2(300, 300) });
        Input.AddTouch(new Touch { phase = TouchPhase.Ended, position = new Vector2(300, 300) }, 1);
        Engine.Frames(2);
        Assert.True(player._isBlocking);
        Engine.Frames(15);
        enemy.ApplyDmg();
        Assert.Equal(200, player.getCurrentHP());
        Assert.False(player.Countering);

        // Strength 30 against defence 20 (factor 1.5): half the hit gets through the block.
        Engine.Frames(60);
        enemy.Stats._STRB = 30;
        ThePlayer.EndHitAnim();
        ThePlayer.StartBlock();
        Engine.Frames(15);
        enemy.ApplyDmg();
        Assert.Equal(200 - 15, player.getCurrentHP());

        // A block made right at the hit is a full counter: nothing gets through.
        Engine.Frames(60);
        enemy.Stats._STRB = 10;
        ThePlayer.EndHitAnim();
        ThePlayer.StartBlock();
        enemy.ApplyDmg();
        Assert.True(player.Countering);
        Assert.Equal(200 - 15, player.getCurrentHP());
    }

    [Fact]
    public void Yuki_Onnas_ultimate_takes_five_percent_of_the_players_life()
    {
        YukiOnna yuki = (YukiOnna)Fight("YukiOnna");
        yuki.ApplyDmgUlti();
        Assert.Equal(200 - 10, ThePlayer.Stats.getCurrentHP());
    }

    [Fact]
    public void Masuku_takes_damage_only_from_high_slashes_unless_stunned()
    {
        Enemy masuku = Fight("Masuku");
        Assert.True(Hit(masuku, 15, 0) > 0);
        Assert.Equal(0f, Hit(masuku, 15, 1));
        Assert.True(masuku.GetComponent<Animator>().GetBool("Evade"));

        masuku._AS.ActiveState("Stun", 5f);
        Engine.Frame();
        Assert.True(Hit(masuku, 15, 1) > 0);
    }
}
