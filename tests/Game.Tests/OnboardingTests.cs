using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class OnboardingTests : IDisposable
{
    readonly GameServer.Server server = new GameServer.Server();

    public OnboardingTests()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server.Start(port);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");
    }

    public void Dispose() => server.Stop();

    /// <summary>
    /// The server's player is at the tutorial step of that funnel order; the start's own scenes
    /// log in and reach the lobby.
    /// </summary>
    void StartAtTutorial(int order)
    {
        server.Player["last_tutorial_funnel"] = new JsonObject { ["order"] = order };
        Program.Start();
        Assert.True(Engine.RunUntil(() => AppController.instance != null && AppController.instance.InitGame, 600));
        Engine.Frames(2);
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
