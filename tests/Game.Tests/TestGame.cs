using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// What the tests of the jobs share. A test class deriving from it gets, for each test, the server
/// stand-in in-process on a free port with GAME_SERVER_URL pointing at it, on a fresh device (no
/// PlayerPrefs left by another test); the server stops after the test.
/// </summary>
public abstract class TestGame : IDisposable
{
    protected readonly GameServer.Server server = new GameServer.Server();

    protected TestGame()
    {
        PlayerPrefs.Values.Clear();
        server.Start(FreePort());
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + server.Port + "/");
    }

    public void Dispose() => server.Stop();

    public static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>
    /// Loads "Login" through the start's own scene code (Engine.Reset first) and runs the frames
    /// until the lobby's start chain has ended: the act list's reply sets InitGame and GetChestTemp,
    /// FinishGetPermanent clears GetChestTemp.
    /// </summary>
    public static void StartLobby()
    {
        UnityEngine.Random.InitState(7);
        Program.Start();
        Assert.True(Engine.RunUntil(() => AppController.instance != null && AppController.instance.InitGame
            && !DataManager.instance.GetChestTemp, 900));
        Engine.Frames(2);
    }

    /// <summary>Runs the frames until the "Dungeon" scene is up with its combat controller.</summary>
    public static void RunUntilInDungeon() =>
        Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Dungeon" && CombatGameController.instance != null, 300));

    /// <summary>A touch from one point to another (a tap where they are the same), then two frames.</summary>
    public static void Swipe(Vector2 from, Vector2 to)
    {
        Input.AddTouch(new Touch { phase = TouchPhase.Began, position = from });
        Input.AddTouch(new Touch { phase = TouchPhase.Ended, position = to }, 1);
        Engine.Frames(2);
    }
}
