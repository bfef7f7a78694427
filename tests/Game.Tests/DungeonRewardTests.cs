using System.Linq;
using System.Text.Json.Nodes;
using GameAnalyticsSDK;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class DungeonRewardTests : TestGame
{
    static int Quantity(JsonNode player, int usableItem) =>
        player["inventory_usable_item"].AsArray().Where(i => (int)i["id_usable_item"] == usableItem).Select(i => (int)i["quantity"]).DefaultIfEmpty(0).First();

    [Fact]
    public void A_won_run_sends_the_rewards_it_collected_and_the_reward_screen_shows_what_the_server_returned()
    {
        StartLobby();
        lock (GameAnalytics.Events) GameAnalytics.Events.Clear();
        int potions = Quantity(server.Player, 1);
        int pieces = server.Player["inventory_equipment"].AsArray().Count;
        string breastplate = AppController.instance._Elements[0].IDResources;
        UnityEngine.Object.FindObjectOfType<SplashScreen>().LoadDungeon(1);
        RunUntilInDungeon();
        Engine.Frames(10);
        // The player wears their own pieces; the sensei's are for the sensei's combat alone.
        Assert.Equal(breastplate, AppController.instance._Elements[0].IDResources);

        // Past the cleared rooms into the boss room; the boss comes in and falls to one slash.
        DungeonController map = DungeonController.instance;
        int bossRoom = map.currentDungeon.roomList.Length - 1;
        for (int i = 0; i < bossRoom; i++)
        {
            map.currentDungeon.roomList[i].Clean = true;
        }
        map.currentDungeon.currentRoomId = bossRoom - 1;
        Swipe(new Vector2(100, 500), new Vector2(600, 500));
        Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<Katawaguruma>() != null, 600));
        Engine.Frames(30);
        Enemy boss = UnityEngine.Object.FindObjectOfType<Katawaguruma>();
        boss.Stats._CRRHP = 1;
        Player player = CombatGameController.instance._player.GetComponent<Player>();
        Swipe(new Vector2(100, 500), new Vector2(600, 520));
        player.ApplyDmg();
        player.EndAttack();
        Assert.True(boss.getDeath());

        // The boss's bag: the dungeon's helmet (base 2) with a rarity rolled from the server's odds.
        ChestController chests = DungeonCombatController.instance._CC;
        RewardEquipmentListPostModel bag = Assert.Single(chests._DropedEquipment.DropedEquipment);
        Assert.Equal(2, bag.id_equipment_base);
        Assert.Single(AppController.instance._DropedBags);
        Engine.Frames(150);

        // A potion chest opens on a tap and drops the dungeon's potion.
        GameObject chest = null;
        Engine.Build(() =>
        {
            chest = new GameObject("Chest");
            chest.AddComponent<Animator>();
            chest.AddComponent<Chest>()._ChestType = ChestType.POTION;
        });
        Engine.Frames(2);
        chest.SendMessage("OnMouseDown");
        Engine.Frames(60);
        Assert.Equal(new[] { 1 }, chests._DropedEquipment.UsableItem);

        // The altar's tap ends the run: it is won and its result goes to the server.
        DungeonCombatController.instance.Altar.SendMessage("OnMouseDown");
        Assert.True(Engine.RunUntil(() => PermanentCanvasController.instance.RewardScreenGO.activeSelf, 300));
        DungeonFinishedPostModel sent = CombatGameController.instance.FinishDungeon;
        Assert.Equal(1, sent.id_dungeon);
        Assert.InRange(sent.id_status, (int)StatusDungeon.OneStar, (int)StatusDungeon.ThreeStar);
        Assert.Same(bag, Assert.Single(sent.reward_equipment_list));
        Assert.Equal(new[] { 1 }, sent.reward_usable_item_list);

        // GameAnalytics got the run's start and its finish, with the stars and the enemies killed.
        Assert.True(Engine.RunUntil(() => GameAnalytics.Events.Any(e => e.Name == "Progression" && (GAProgressionStatus)e.Values["progressionStatus"] == GAProgressionStatus.Complete), 300));
        var progressions = GameAnalytics.Events.Where(e => e.Name == "Progression").ToList();
        Assert.Contains(progressions, e => (GAProgressionStatus)e.Values["progressionStatus"] == GAProgressionStatus.Start
            && (string)e.Values["progression02"] == "(id_dungeon 1)");
        var stars = progressions.Single(e => (GAProgressionStatus)e.Values["progressionStatus"] == GAProgressionStatus.Complete
            && (string)e.Values["progression03"] == "(stars)");
        Assert.Equal("(campaign)", stars.Values["progression01"]);
        Assert.Equal("(id_dungeon 1)", stars.Values["progression02"]);
        Assert.Equal(sent.id_status, stars.Values["score"]);
        Assert.Contains(GameAnalytics.Events, e => e.Name == "Design" && (string)e.Values["eventName"] == "(campaign)(finish)(enemies_killed)(quantity)"
            && (float)e.Values["eventValue"] == sent.enemies_killed);

        // The server added the helmet of that rarity and the potion to the player.
        JsonNode piece = server.Player["inventory_equipment"].AsArray().Last();
        Assert.Equal(pieces + 1, server.Player["inventory_equipment"].AsArray().Count);
        Assert.Equal(2, (int)piece["equipment_base_id"]);
        Assert.Equal(bag.id_rarity, (int)piece["equipment_rarity_id"]);
        Assert.Equal(potions + 1, Quantity(server.Player, 1));

        // The reward screen lists what the server returned: the new helmet, still in its bag, and
        // the potion.
        RewardScreen screen = PermanentCanvasController.instance.RewardScreenGO.GetComponent<RewardScreen>();
        Assert.Equal(2, screen.ListReward.Count);
        Assert.Equal((double)piece["equipment_id"], screen.ListReward[0].element.ID);
        Assert.Equal("Small potion", screen.ListReward[1].element.Name);
        Engine.Frames(30);
        string[] cards = screen.ListPages.Select(c => c.transform.GetChild(2).GetChild(2).GetComponent<TextMeshProUGUI>().text).ToArray();
        Assert.Equal(new[] { ((string)piece["equipment_rarity_name"]).Split('_')[0] + " Item", "SMALL POTION" }, cards);

        // The experience bar fills with the run's experience, then Continue goes back to the
        // lobby, where the helmet is in the inventory.
        PlayerBarExperience bar = screen.BarDungeon.GetComponent<PlayerBarExperience>();
        Assert.Equal("+ " + sent.reward_experience + " EXP", bar.EXPUPText.text);
        Assert.True(Engine.RunUntil(() => bar.ButtonContinue.activeSelf, 300));
        bar.ButtonContinue.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby" && !DataManager.instance.GetChestTemp && AppController.instance._Inventory.Count == pieces + 1, 600));
        Assert.Contains(AppController.instance._Inventory, e => e.ID == (double)piece["equipment_id"]);
    }

    [Fact]
    public void In_dungeon_3_Yamata_comes_in_with_its_life_attacks_falls_to_slashes_and_the_run_is_won()
    {
        StartLobby();
        ServerController.instance.ResetAttempts(3);
        Assert.True(Engine.RunUntil(() => !DataManager.instance.ConectingBool, 300));
        UnityEngine.Object.FindObjectOfType<SplashScreen>().LoadDungeon(3);
        RunUntilInDungeon();
        Engine.Frames(10);
        // The rolls of the fight (evasions, cooldowns) do not depend on how long the replies took.
        UnityEngine.Random.InitState(7);

        // Past the first floor into Yamata's room: it has its life, strikes, and slashes kill it.
        DungeonController map = DungeonController.instance;
        map.currentDungeon.roomList[1].Clean = map.currentDungeon.roomList[2].Clean = true;
        map.currentDungeon.currentRoomId = 2;
        Swipe(new Vector2(100, 500), new Vector2(600, 500));
        Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<Yamata>() != null, 120));
        Yamata yamata = UnityEngine.Object.FindObjectOfType<Yamata>();
        Assert.True(Engine.RunUntil(() => yamata.GetComponent<Animator>().GetBool("isAttacking"), 300));
        Assert.True(yamata.Stats.getCurrentHP() > 0);
        Player player = CombatGameController.instance._player.GetComponent<Player>();
        yamata.ApplyDmg();
        yamata.EndAttack();
        player.EndHitAnim();
        for (int i = 0; i < 3; i++)
        {
            Swipe(new Vector2(100, 500), new Vector2(600, 520));
            player.ApplyDmg();
            player.EndAttack();
            Engine.Frames(40);
        }
        Assert.True(yamata.getDeath());
        Assert.True(Engine.RunUntil(() => !CombatGameController.instance.getIsinBattle() && map.currentDungeon.roomList[3].Clean, 300));

        // On past the other rooms to the boss; it falls and the altar ends the run, won.
        int bossRoom = map.currentDungeon.roomList.Length - 1;
        for (int i = 4; i < bossRoom; i++)
        {
            map.currentDungeon.roomList[i].Clean = true;
        }
        map.currentDungeon.currentRoomId = bossRoom - 1;
        Engine.Frames(40);
        Swipe(new Vector2(100, 500), new Vector2(600, 500));
        Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<Ayakashi>() != null, 600));
        Engine.Frames(30);
        Enemy boss = UnityEngine.Object.FindObjectOfType<Ayakashi>();
        boss.Stats._CRRHP = 1;
        Swipe(new Vector2(100, 500), new Vector2(600, 520));
        player.ApplyDmg();
        player.EndAttack();
        Assert.True(boss.getDeath());
        Engine.Frames(150);
        DungeonCombatController.instance.Altar.SendMessage("OnMouseDown");
        Assert.True(Engine.RunUntil(() => PermanentCanvasController.instance.RewardScreenGO.activeSelf, 300));
        Assert.Equal(3, CombatGameController.instance.FinishDungeon.id_dungeon);
        Assert.InRange(CombatGameController.instance.FinishDungeon.id_status, (int)StatusDungeon.OneStar, (int)StatusDungeon.ThreeStar);
    }

    [Fact]
    public void The_floors_barrel_and_chest_are_met_as_rooms_a_potion_from_the_slots_heals_and_is_reported_and_the_barrel_is_paid()
    {
        StartLobby();
        PermanentCanvasController.instance._EDS.OpenPopUp(0);
        PermanentCanvasController.instance._EDS.EquippedPotion(1);
        UnityEngine.Object.FindObjectOfType<SplashScreen>().LoadDungeon(1);
        RunUntilInDungeon();
        Engine.Frames(10);

        // Past the first enemy, the barrel of coins (type id 2) falls; one slash gives the chest's mons.
        DungeonController map = DungeonController.instance;
        map.currentDungeon.roomList[1].Clean = true;
        map.currentDungeon.currentRoomId = 1;
        Swipe(new Vector2(100, 500), new Vector2(600, 500));
        Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<BarrelCoin>() != null, 120));
        Player player = CombatGameController.instance._player.GetComponent<Player>();
        Swipe(new Vector2(100, 500), new Vector2(600, 520));
        player.ApplyDmg();
        player.EndAttack();
        Assert.True(Engine.RunUntil(() => DungeonCombatController.instance._ChestMons == 20 && !CombatGameController.instance.getIsinBattle(), 300));

        // The chest (type id 4) opens on a tap and drops a bag of a rolled rarity; swipes then
        // lead on to the next enemy.
        Engine.Frames(40);
        Swipe(new Vector2(100, 500), new Vector2(600, 500));
        Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<Chest>() != null, 120));
        UnityEngine.Object.FindObjectOfType<Chest>().gameObject.SendMessage("OnMouseDown");
        Assert.True(Engine.RunUntil(() => !CombatGameController.instance.getIsinBattle() && map.currentDungeon.roomList[3].Clean, 300));
        Assert.Single(DungeonCombatController.instance._CC._DropedEquipmentChest.DropedEquipment);
        Assert.Equal(new[] { 2, 4 }, CombatGameController.instance.Idchest);
        Engine.Frames(40);
        Swipe(new Vector2(100, 500), new Vector2(600, 500));
        Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<Ayakashi>() != null, 120));

        // Hurt, the player drinks the slot's potion: 20% of life back, reported as used.
        CharacterStats stats = player.Stats;
        stats._CRRHP = stats.getVTGameplay() / 2;
        Program.Tap("PotionSlot0");
        Assert.Equal(stats.getVTGameplay() * 0.7f, stats.getCurrentHP(), 3);
        UsableItemUsedPostModel used = Assert.Single(CombatGameController.instance.FinishDungeon.usable_item_used_list);
        Assert.Equal(1, used.id_usable_item);
        Assert.Equal(1, used.quantity);

        // The run won, the balance rises by the mons the reward screen shows, the barrel's too.
        double mons = (double)server.Player["mons"];
        CombatGameController.instance.SetStateDungeon((int)DungeonState.Winner);
        Assert.True(Engine.RunUntil(() => PermanentCanvasController.instance.RewardScreenGO.activeSelf, 300));
        Assert.Equal(mons + DungeonCombatController.instance.GetTotalMoney(), (double)server.Player["mons"]);
    }

    [Fact]
    public void A_cursed_death_resurrects_only_with_the_magatamas_its_price_asks_or_ends_in_defeat()
    {
        // 5 magatamas, while a resurrection costs at least 10.
        server.Player["magatamas"] = 5.0;
        StartLobby();
        CanvasLobbyController.instance.OpenCursedDungeonService();
        Engine.Frames(2);
        CanvasLobbyController.instance.CursedScreen.Elements[0].GetComponent<BlockCursedElement>().InitCursedDungeon(1);
        PopUpController.instance.ContinueCursed();
        RunUntilInDungeon();
        Engine.Frames(2);

        // The player dies: the revive offer opens, and with too few magatamas nothing is bought.
        double price = DataManager.instance.getCursedDungeonModel.cursed_dungeon_resurrect_price_list[AppController.instance._DInf._Floor].price;
        Assert.True(price > 5);
        CombatGameController.instance.SetStateDungeon((int)DungeonState.Dead);
        Assert.True(CombatGameController.instance.CursedFailed.activeSelf);
        CombatGameController.instance.RebornPlayer();
        Engine.Frames(30);
        Assert.True(CombatGameController.instance.CursedFailed.activeSelf);
        Assert.Equal(DungeonState.Dead, CombatGameController.instance._DungeonState);
        Assert.Equal(5, (double)server.Player["magatamas"]);

        // With enough, the server takes the price and the player plays on.
        server.Player["magatamas"] = 50.0;
        DataManager.instance.loginModel.magatamas = 50;
        CombatGameController.instance.RebornPlayer();
        Assert.True(Engine.RunUntil(() => !CombatGameController.instance.CursedFailed.activeSelf, 300));
        Assert.Equal(DungeonState.Playing, CombatGameController.instance._DungeonState);
        Assert.Equal(50 - price, (double)server.Player["magatamas"]);
        Assert.Equal(50 - price, DataManager.instance.loginModel.magatamas);

        // A second death given up: the floor is reported lost and the defeat's reward screen shows.
        CombatGameController.instance.SetStateDungeon((int)DungeonState.Dead);
        CombatGameController.instance.NotRebornPlayer();
        Assert.True(Engine.RunUntil(() => PermanentCanvasController.instance.RewardScreenGO.activeSelf, 300));
        RewardScreen screen = PermanentCanvasController.instance.RewardScreenGO.GetComponent<RewardScreen>();
        Assert.False(screen.Victory);
        Assert.Equal("DEFEAT", screen.CursedReward.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text);
    }
}
