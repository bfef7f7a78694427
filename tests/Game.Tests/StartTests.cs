using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// The start: the player's own scenes ("Login", then "Lobby") with the server stand-in in-process.
/// </summary>
public class StartTests : TestGame
{
    /// <summary>
    /// The lobby loads again, with its chain from the act list on (the act list's reply sets
    /// GetChestTemp, FinishGetPermanent clears it).
    /// </summary>
    static void ReturnToLobby()
    {
        PermanentCanvasController.instance.LoadLobbyScene();
        Assert.True(Engine.RunUntil(() => DataManager.instance.GetChestTemp, 600));
        Assert.True(Engine.RunUntil(() => !DataManager.instance.GetChestTemp, 600));
        Engine.Frames(2);
    }

    static string Header(LobbyText text) => CanvasLobbyController.instance.LobbyTexts[(int)text].text;

    [Fact]
    public void The_login_chain_ends_in_the_lobby_showing_the_data_files_profile()
    {
        StartLobby();

        Assert.Equal("Lobby", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        CanvasLobbyController lobby = CanvasLobbyController.instance;
        Assert.False(lobby.SplashScreen.activeSelf);
        Assert.True(lobby.Lobby.activeInHierarchy);
        Assert.Equal((string)server.Player["username"], Header(LobbyText.NickName));
        Assert.Equal(server.Player["level"].ToString(), Header(LobbyText.LevelPlayer));
        Assert.Equal(server.Player["mons"].ToString(), Header(LobbyText.Mons));
        Assert.Equal(server.Player["magatamas"].ToString(), Header(LobbyText.Magatama));
        Assert.Equal(server.Player["current_energy"] + "/" + server.Player["max_energy"], Header(LobbyText.Energy));
        // The social tab's icon has its label and no badge.
        Assert.Equal(1, lobby._footer._Icons[4].transform.childCount);
        // The act list and the profile's equipment reached the lobby's data.
        Assert.NotEmpty(DataManager.instance.getActListModel.act_list);
        Assert.Equal(DataManager.instance.loginModel.inventory_equipment.Count, AppController.instance._Inventory.Count);
    }

    [Fact]
    public void A_return_to_the_lobby_skips_the_login_and_closes_the_loading_screen_after_a_lost_or_won_dungeon()
    {
        StartLobby();
        int popups = PopUpController.instance.PopUpList.Count;
        // A login would show the news again.
        PlayerPrefs.DeleteKey("last_id_server_news");
        server.Player["mons"] = 1234;

        // A lost dungeon: the reward screen leaves Normal.
        DataManager.instance._DST = DungeonStateTemp.Normal;
        ReturnToLobby();
        Assert.Equal("1234", Header(LobbyText.Mons));
        Assert.Equal(popups, PopUpController.instance.PopUpList.Count);
        Assert.False(PermanentCanvasController.instance.LoadingScreen.activeSelf);

        // A won one (Continue): the splash leaves the loading screen to the lobby's start.
        DataManager.instance._DST = DungeonStateTemp.Continue;
        ReturnToLobby();
        Assert.False(PermanentCanvasController.instance.LoadingScreen.activeSelf);
    }

    [Fact]
    public void A_news_item_newer_than_the_stored_id_shows_once_and_its_id_is_stored()
    {
        var news = server.Player["server_news"].AsArray();
        int newest = (int)news[news.Count - 1]["id"];
        PlayerPrefs.SetInt("last_id_server_news", newest - 1);

        StartLobby();

        GameObject info = PopUpController.instance.PopUpsGO[(int)PopUpType.InfoPopUp];
        Assert.True(info.activeSelf);
        Assert.Equal((string)news[news.Count - 1]["title"], info.GetComponentsInChildren<TextMeshProUGUI>()[2].text);
        Assert.Single(PopUpController.instance.PopUpList);
        Assert.Equal(newest, PlayerPrefs.GetInt("last_id_server_news", 0));

        // The next start has nothing newer to show.
        StartLobby();
        Assert.Empty(PopUpController.instance.PopUpList);
        Assert.False(PopUpController.instance.PopUpsGO[(int)PopUpType.InfoPopUp].activeSelf);
    }
}
