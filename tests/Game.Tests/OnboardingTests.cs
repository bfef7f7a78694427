using System.Linq;
using System.Text.Json.Nodes;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class OnboardingTests : TestGame
{
    /// <summary>
    /// The server's player is at the tutorial step of that funnel order; the start's own scenes
    /// log in and reach the lobby.
    /// </summary>
    void StartAtTutorial(int order)
    {
        server.Player["last_tutorial_funnel"] = new JsonObject { ["order"] = order };
        StartLobby();
    }

    static OnboardingController Onboarding => OnboardingController.instance;

    static GameObject Overlay(string name) => (GameObject)typeof(PressHereController).GetField(name).GetValue(Onboarding.PHC);

    static void Tap(GameObject go)
    {
        go.GetComponent<Button>().onClick.Invoke();
        Engine.Frames(60);
    }

    /// <summary>
    /// The dialogue of that name is played: a tap while its line appears shows it whole, the next
    /// one ends the dialogue.
    /// </summary>
    static void ReadDialogue(string name)
    {
        Assert.True(Onboarding.NDCGO.activeSelf);
        Assert.Equal(name, Onboarding.NDC.TextConversation.text);
        for (int i = 0; i < 2 && Onboarding.NDC.GetConversationActive() && Onboarding.NDC.TextConversation.text == name; i++)
        {
            Onboarding.NDCGO.GetComponent<Button>().onClick.Invoke();
            Engine.Frames(1);
        }
        Assert.False(Onboarding.NDC.GetConversationActive() && Onboarding.NDC.TextConversation.text == name);
        Engine.Frames(60);
    }

    [Fact]
    public void A_player_at_the_equipment_tutorial_is_led_through_its_PressHere_steps_and_the_server_takes_the_step()
    {
        StartAtTutorial(9);
        Assert.Equal(OnBoardingState.EquipmentTutorial, Onboarding.OBState);

        // The first dialogue plays letter by letter; once read, the first PressHere stands in for
        // the armory's footer icon.
        Assert.InRange(Onboarding.NDC.TextConversation.maxVisibleCharacters, 1, "Conversation1_Equipment".Length - 1);
        ReadDialogue("Conversation1_Equipment");
        Assert.True(Overlay("PressHere_Equipment_1").activeSelf);
        Assert.False(CanvasLobbyController.instance._footer._Icons[1].activeSelf);

        // Each overlay's tap does the real button's action and leads to the next step.
        Tap(Overlay("PressHere_Equipment_1"));
        Assert.True(CanvasLobbyController.instance._footer._Icons[1].activeSelf);
        ReadDialogue("Conversation2_Equipment");
        Tap(Overlay("PressHere_Equipment_2"));
        ReadDialogue("Conversation3_Equipment");
        Tap(Overlay("PressHere_Equipment_3"));
        Assert.Equal(9, (int)server.Player["last_tutorial_funnel"]["order"]);
        Tap(Overlay("PressHere_Equipment_4"));

        // The katana is equipped on the server, which moves the player on to the campaign
        // tutorial; the equipment tutorial's last dialogue plays, then the campaign's.
        double katana = server.Player["inventory_equipment"].AsArray().Last(e => (string)e["equipment_type_name"] == "Weapon")["equipment_id"].GetValue<double>();
        Assert.Contains(server.Player["equipment_equipped"].AsArray(), slot => slot["id_equipment"].GetValue<double>() == katana);
        Assert.Equal(10, (int)server.Player["last_tutorial_funnel"]["order"]);
        ReadDialogue("Conversation4_Equipment");
        Assert.Equal(OnBoardingState.CampaignTutorial, Onboarding.OBState);
        Assert.True(Onboarding.NDCGO.activeSelf);
        Assert.Equal("Conversation1_Campaign", Onboarding.NDC.TextConversation.text);
    }

    [Fact]
    public void A_player_at_the_campaign_tutorial_is_led_into_its_dungeon_and_winning_it_ends_the_tutorial_on_the_server()
    {
        StartAtTutorial(10);
        Assert.Equal(OnBoardingState.CampaignTutorial, Onboarding.OBState);
        Engine.Frames(60);

        // The act selection, the act's chapters, the dungeon's marker and its play button, each
        // behind its PressHere.
        ReadDialogue("Conversation1_Campaign");
        Assert.True(Overlay("PressHere_Campaign_1").activeSelf);
        Assert.False(CanvasLobbyController.instance.CampaignButton.activeSelf);
        Tap(Overlay("PressHere_Campaign_1"));
        ReadDialogue("Conversation2_Campaign");
        Tap(Overlay("PressHere_Campaign_2"));
        Assert.True(CanvasLobbyController.instance.Campaign.activeSelf);
        ReadDialogue("Conversation3_Campaign");
        Tap(Overlay("PressHere_Campaign_3"));
        ReadDialogue("Conversation4_Campaign");
        Tap(Overlay("PressHere_Campaign_4"));
        RunUntilInDungeon();
        Assert.Equal(10, (int)server.Player["last_tutorial_funnel"]["order"]);

        // The run won (as the boss's death sets it), the server moves on to the chest tutorial.
        CombatGameController.instance.SetStateDungeon((int)DungeonState.Winner);
        Assert.True(Engine.RunUntil(() => (int)server.Player["last_tutorial_funnel"]["order"] == 12, 600));
    }

    [Fact]
    public void A_new_player_plays_the_sensei_combat_from_the_login_then_the_navigation_tutorial_whose_chest_leads_to_the_equipment_tutorial()
    {
        // Below the navigation tutorial's order the login leads into dungeon 192, not the lobby.
        server.Player["last_tutorial_funnel"] = new JsonObject { ["order"] = 0 };
        Program.Start();
        RunUntilInDungeon();
        Assert.Equal(192, Database.instance.dungeonModel.id);
        Assert.True(Onboarding.BGW);
        Assert.Equal(OnBoardingState.StartGame, Onboarding.OBState);
        Engine.Frames(10);
        Assert.Equal(5, AppController.instance._Elements[0].SET);
        Swipe(new Vector2(100, 500), new Vector2(600, 500));
        Assert.True(Engine.RunUntil(() => CombatGameController.instance.getIsinBattle(), 300));
        Engine.Frames(30);
        GameObject[] hints = CombatGameController.instance.TapsTutorial;

        // The lessons' hints stay until the move they ask for is made.
        CombatGameController.instance.ActivateTapTutorial(0);
        Engine.Frames(10);
        Assert.True(hints[0].activeSelf);
        Swipe(new Vector2(100, 500), new Vector2(600, 520));
        Assert.False(hints[0].activeSelf);

        Player player = CombatGameController.instance._player.GetComponent<Player>();
        player.ApplyDmg();
        player.EndAttack();
        Engine.Frames(120);
        CombatGameController.instance.ActivateTapTutorial(1);
        Swipe(new Vector2(300, 300), new Vector2(300, 300));
        Assert.False(hints[1].activeSelf);

        // An unblockable blow (a clip's event) kills the player: the combat is done on the server
        // and the lobby opens the navigation tutorial's dungeon.
        CombatGameController.instance._currentEnemy.GetComponent<Enemy>().ApplyDmgBossPenetration(100);
        Assert.True(Engine.RunUntil(() => Database.instance.dungeonModel != null && Database.instance.dungeonModel.id == 1 && CombatGameController.instance != null, 600));
        Assert.Equal(8, (int)server.Player["last_tutorial_funnel"]["order"]);
        Assert.Equal(OnBoardingState.NavigationDungeon, Onboarding.OBState);
        Assert.False(Onboarding.BGW);
        Engine.Frames(10);

        // The navigation chest gives the katana, which ends the tutorial: the lobby opens the
        // equipment tutorial.
        DungeonController map = DungeonController.instance;
        for (int i = 0; i < 3; i++)
            map.currentDungeon.roomList[i].Clean = true;
        map.currentDungeon.currentRoomId = 2;
        Swipe(new Vector2(100, 500), new Vector2(600, 500));
        Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<Chest>() != null, 120));
        UnityEngine.Object.FindObjectOfType<Chest>().gameObject.SendMessage("OnMouseDown");
        Assert.True(Engine.RunUntil(() => Onboarding.OBState == OnBoardingState.EquipmentTutorial, 600));
        Assert.Equal(9, (int)server.Player["last_tutorial_funnel"]["order"]);
        Engine.Frames(60);
        Assert.Equal("Conversation1_Equipment", Onboarding.NDC.TextConversation.text);
    }

    [Fact]
    public void A_tutorials_funnel_step_reaches_Facebook_the_analytics_and_the_server()
    {
        // After the potion tutorial (order 18), the next level-up logs the improve tutorial's step.
        StartAtTutorial(18);
        FB.Events.Clear();
        GameAnalyticsSDK.GameAnalytics.Events.Clear();
        PopUpController.instance.ActivatePopUp(PopUpType.LevelUp, 1);
        Engine.Frames(30);

        SdkEvent step = Assert.Single(FB.Events, e => e.Name == "fb_mobile_tutorial_completion");
        Assert.Equal("19", step.Values["fb_content_id"]);
        Assert.Contains(GameAnalyticsSDK.GameAnalytics.Events, e => e.Name == "Design" && (string)e.Values["eventName"] == "(funnel_tutorial)(19)");
        Assert.Equal(19, (int)server.Player["last_tutorial_funnel"]["order"]);
    }
}
