using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class CursedDungeonTests : TestGame
{
    /// <summary>
    /// The server stand-in on a free port (its player reached floor 4), the start's own scenes up
    /// to the lobby, and the cursed dungeon's map opened (a checkpoint every third floor).
    /// </summary>
    public CursedDungeonTests()
    {
        StartLobby();
        CanvasLobbyController.instance.OpenCursedDungeonService();
        Engine.Frames(2);
    }

    static CursedDungeonScreen Screen => CanvasLobbyController.instance.CursedScreen;

    [Fact]
    public void The_start_is_the_highest_checkpoint_within_the_floor_reached_or_floor_1()
    {
        Assert.Equal(4, DataManager.instance._CursedInfo._MaxFloor);
        Assert.Equal(3, Screen.GetFloorLastCheckPoint());
        // Blocks of two floors from floor 2: floor 3 is the second of the first block.
        Assert.Equal(3, Screen.Elements.Count);
        Assert.Same(PermanentCanvasController.instance.Buttons[0], Screen.Elements[0].GetComponent<BlockCursedElement>().StartHere2.GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.Same(PermanentCanvasController.instance.Buttons[1], Screen.InitButton.GetComponent<UnityEngine.UI.Image>().sprite);

        Screen.ClearList();
        DataManager.instance.loginModel.user_cursed_dungeon_status.account_last_cursed_dungeon_floor = 2;
        CanvasLobbyController.instance.OpenCursedDungeonService();
        Assert.Equal(1, Screen.GetFloorLastCheckPoint());
        Assert.Same(PermanentCanvasController.instance.Buttons[0], Screen.InitButton.GetComponent<UnityEngine.UI.Image>().sprite);
    }

    [Fact]
    public void Finishing_a_floor_sends_its_result_and_the_next_floor_opens_with_the_NPCs_boost()
    {
        // Start at the checkpoint, floor 3, past the potions popup.
        Screen.Elements[0].GetComponent<BlockCursedElement>().InitCursedDungeon(1);
        PopUpController.instance.ContinueCursed();
        RunUntilInDungeon();
        Engine.Frames(2);
        Assert.Equal(2, AppController.instance._DInf._Floor);

        // Hurt to a fifth of its life, the player ends the floor at the boss room's altar.
        CharacterStats stats = CombatGameController.instance._player.GetComponent<Player>().Stats;
        stats._CRRHP = stats.getVTGameplay() / 5;
        CombatGameController.instance.isinBoss = true;
        CombatGameController.instance.CheckIsRoomBoss();
        CanvasDungeonController cdc = CombatGameController.instance._UICController.CDC;
        // The server's answer (the next floor) opens the question: go deeper or leave.
        Assert.True(Engine.RunUntil(() => cdc._LVLStay.text == "Your current floor 3", 300));
        Assert.Equal(1004, Database.instance.dungeonModel.id);
        Assert.Equal(20, DataManager.instance._CursedInfo._PlayerLife, 3);

        // Below a quarter of life the NPC restores it; going deeper takes that boost along.
        cdc.NCPCursed.SetActive(true);
        Engine.Frames(1);
        cdc.npc.NextCursed();
        Assert.Equal(TypeMagicMain.VIT, DataManager.instance.TypeBoost);
        Assert.True(Engine.RunUntil(() => CombatGameController.instance != null && CombatGameController.instance._player.GetComponent<Player>().Stats == AppController.instance.PlayerStats, 300));
        Engine.Frames(2);
        Assert.Equal(3, AppController.instance._DInf._Floor);
        Assert.False(DataManager.instance.BoosActive);
        Assert.Equal(stats.getVTGameplay(), AppController.instance.PlayerStats.getCurrentHP());
    }
}
