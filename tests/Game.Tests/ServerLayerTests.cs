using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ServerLayerTests : TestGame
{
    /// <summary>The persistent controllers the "Login" scene holds, with the server's URL set.</summary>
    static void StartClient(int port)
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", $"http://127.0.0.1:{port}/");
        Engine.Reset();
        Engine.Build(() =>
        {
            var go = new GameObject("Controllers");
            go.AddComponent<DataManager>();
            go.AddComponent<Database>();
            go.AddComponent<WebServiceController>();
            go.AddComponent<ServerController>();
        });
    }

    [Fact]
    public void Login_fills_the_profile_with_the_data_files_player_and_raises_LoginWS()
    {
        StartClient(server.Port);
        bool raised = false;
        EventManager.StartListening("LoginWS", () => raised = true);

        ServerController.instance.Login();

        Assert.True(Engine.RunUntil(() => raised, 300));
        LoginModel login = DataManager.instance.loginModel;
        Assert.Equal((string)server.Player["username"], login.username);
        Assert.Equal((int)server.Player["level"], login.level);
        Assert.Equal((double)server.Player["magatamas"], login.magatamas);
        Assert.Equal(server.Player["inventory_equipment"].AsArray().Count, login.inventory_equipment.Count);
        Assert.False(string.IsNullOrEmpty(login.token));
    }

    [Fact]
    public void With_no_server_a_request_ends_in_ConectingFalse_without_its_event()
    {
        StartClient(FreePort());
        bool raised = false;
        EventManager.StartListening("EndBuyAction", () => raised = true);
        DataManager.instance.ConectingBool = true;

        ServerController.instance.BuyEnergy();

        Assert.True(Engine.RunUntil(() => !DataManager.instance.ConectingBool, 300));
        Assert.False(raised);
    }
}
