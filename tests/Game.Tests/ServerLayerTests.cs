/*
 * Builds only the client's persistent controllers, pointed through GAME_SERVER_URL at a local
 * port, to check what a request does when nothing answers it.
 */
using System;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ServerLayerTests : TestGame
{
    /// <summary>The persistent controllers the "Login" scene holds, with the server's URL set.</summary>
    static void StartClient(int port)
    {
        // Set before Engine.Reset and Build, which create the controllers.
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
    public void With_no_server_a_request_ends_in_ConectingFalse_without_its_event()
    {
        StartClient(FreePort());
        bool raised = false;
        EventManager.StartListening("EndBuyAction", () => raised = true);
        // Set true first, so the wait below proves that the failed request clears it, while
        // EndBuyAction must never be raised.
        DataManager.instance.ConectingBool = true;

        ServerController.instance.BuyEnergy();

        Assert.True(Engine.RunUntil(() => !DataManager.instance.ConectingBool, 300));
        Assert.False(raised);
    }
}
