/*
 * Drives the lobby to a campaign dungeon and asks the test server for auto-clears, then checks
 * what is paid and won on both sides. Each test seeds the server's player values, starts the
 * lobby, opens a dungeon with OpenDungeon (which returns the auto-clear screen) and calls
 * MakeAutomaticDungeon. RunRequest then asserts that a request went out and runs frames until it
 * is answered. The screen's texts are read by index: 12 is the run count, 7 the tickets and 3 the
 * attempts.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class CampaignTests : TestGame
{
    /// <summary>
    /// Campaign button, the first act's page, then the marker of the chapter's dungeon at that index.
    /// </summary>
    static AutoResolveManager OpenDungeon(int marker)
    {
        CanvasLobbyController lobby = CanvasLobbyController.instance;
        lobby.OpenActSelection();
        Engine.Frames(2);
        lobby.ActContent.transform.GetChild(0).GetComponent<ActSelectionRowController>().LoadChapterList();
        Engine.Frames(2);
        lobby.CampaignContent.transform.GetChild(0).GetComponent<MapDungeonListController>().mapMarkerList[marker].GotoCampaign();
        Engine.Frames(2);
        return lobby._ARM;
    }

    static void RunRequest()
    {
        // This fails at once if the call sent no request; RunUntil then gives the request up to
        // its limit of 300 to be answered.
        Assert.True(DataManager.instance.ConectingBool);
        Assert.True(Engine.RunUntil(() => !DataManager.instance.ConectingBool, 300));
        Engine.Frames(2);
    }

    [Fact]
    public void Auto_clearing_a_cleared_dungeon_sends_the_count_the_energy_allows_and_adds_the_servers_rewards()
    {
        // 5 raid tickets, 12 energy: dungeon 1-1-2 costs 5 energy, so two runs fit.
        server.Player["current_energy"] = 12;
        StartLobby();
        AutoResolveManager screen = OpenDungeon(1);
        Assert.Equal("Dungeon 1-1-2", screen.CampaignTexts[1].text);
        // The count is two runs: the 5 tickets would allow five, but 12 energy pays for only 12 /
        // 5 = 2.
        Assert.Equal("2", screen.CampaignTexts[12].text);
        double mons = DataManager.instance.loginModel.mons;
        double essence = DataManager.instance.loginModel.essence;

        screen.MakeAutomaticDungeon(false);
        RunRequest();

        // Each run takes a ticket and 5 energy, so tickets go 5 − 2 = 3 and energy 12 − 10 = 2;
        // the rewards arrive as 100 mons and 20 essence per run.
        Assert.Equal(2, DataManager.instance.NumberAutoDungeons);
        Assert.Equal(3, (double)server.Player["raid_tickets"]);
        Assert.Equal(2, (double)server.Player["current_energy"]);
        Assert.Equal(mons + 2 * 100, DataManager.instance.loginModel.mons);
        Assert.Equal(essence + 2 * 20, DataManager.instance.loginModel.essence);
        Assert.Equal("200", screen.MonsAuto.text);
        Assert.Equal(3, DataManager.instance.loginModel.raid_tickets);
        // The dungeon screen's tickets and the header show the reply.
        Assert.Equal("3", screen.CampaignTexts[7].text);
        Assert.Equal("2/60", CanvasLobbyController.instance.LobbyTexts[(int)LobbyText.Energy].text);

        // Another footer tab closes the campaign's screens with the home.
        Program.Tap("FooterMarket");
        Assert.False(CanvasLobbyController.instance.Campaign.activeInHierarchy);
        Assert.False(screen.gameObject.activeInHierarchy);
    }

    [Fact]
    public void An_elite_dungeon_with_its_three_attempts_used_is_auto_cleared_only_after_the_reset()
    {
        server.Player["current_energy"] = 60;
        StartLobby();
        AutoResolveManager screen = OpenDungeon(2);
        Assert.Equal("Attempts: 0/3", screen.CampaignTexts[3].text);
        Assert.True(screen.ButtonAttempts.activeSelf);
        Assert.Equal("Buttons/Button3", screen.ButtonAttempts.GetComponent<UnityEngine.UI.Image>().sprite.name);

        screen.MakeAutomaticDungeon(false);
        // With no attempts left, no request is sent and no ticket is spent.
        Assert.False(DataManager.instance.ConectingBool);
        Assert.Equal(5, (double)server.Player["raid_tickets"]);

        // The reset costs the price of tier total_attempts / 3 = 1: 40 magatamas.
        screen.ConfirmResetAttempts();
        Assert.True(Engine.RunUntil(() => Database.instance.dungeonModelTemp.attempts == 0, 300));
        Engine.Frames(2);
        Assert.Equal(300 - 40, DataManager.instance.loginModel.magatamas);
        Assert.Equal("Attempts: 3/3", screen.CampaignTexts[3].text);
        // There are three runs now: 5 tickets and 60 / 5 = 12 energy runs would allow more, but
        // the three restored attempts cap the count.
        Assert.Equal("3", screen.CampaignTexts[12].text);

        screen.MakeAutomaticDungeon(false);
        RunRequest();
        Assert.Equal(3, DataManager.instance.NumberAutoDungeons);
        // The three runs spend 3 of the 5 tickets and use up all three attempts again.
        Assert.Equal(2, (double)server.Player["raid_tickets"]);
        Assert.Equal(3, Database.instance.dungeonModelTemp.attempts);
        Assert.Equal("Attempts: 0/3", screen.CampaignTexts[3].text);
    }

    [Fact]
    public void The_auto_count_stays_at_ten_when_the_tickets_are_more()
    {
        // 11 raid tickets and 60 energy: eleven runs of 5 energy would be paid for.
        server.Player["raid_tickets"] = 11;
        server.Player["current_energy"] = 60;
        StartLobby();
        AutoResolveManager screen = OpenDungeon(1);
        // The count stays at ten even though 11 tickets and 60 / 5 = 12 energy runs are available,
        // and the plus button can't raise it further.
        Assert.Equal("10", screen.CampaignTexts[12].text);

        Program.Tap("PlusButton");
        Assert.Equal("10", screen.CampaignTexts[12].text);
    }
}
