/*
 * Tests claiming quest rewards from the lobby against the test server. Each test starts the lobby,
 * opens the footer's quests tab through OpenQuests, acts on a row or on claim-all, then waits
 * until DataManager swaps in a new loginModel. Rewards are checked as differences from the model
 * captured before the claim, and claimed flags both in the client and in the server's player JSON,
 * read through Daily.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class QuestTests : TestGame
{
    /// <summary>
    /// OfType skips entries that are not objects; First throws on an unknown id, so a quest missing
    /// from the server data fails the test here.
    /// </summary>
    static JsonObject Daily(GameServer.Server server, int id) =>
        server.Player["daily_list"]["daily_quest_list"].AsArray().OfType<JsonObject>().First(q => (int)q["id"] == id);

    /// <summary>The footer's quests tab, with its daily rows built.</summary>
    static QuestScreen OpenQuests()
    {
        Program.Tap("FooterQuests");
        // The frames give the screen time to build its daily rows before they are searched.
        Engine.Frames(30);
        return CanvasLobbyController.instance._QS;
    }

    /// <summary>
    /// Rows are matched by their shown description; First throws if none matches, so changed quest
    /// text fails here.
    /// </summary>
    static ButtonQuest Row(string description) =>
        UnityEngine.Object.FindObjectsOfType<ButtonQuest>().First(b => b.Description.text == description);

    [Fact]
    public void Claiming_a_completed_daily_adds_its_rewards_and_marks_it_claimed()
    {
        StartLobby();
        QuestScreen quests = OpenQuests();
        LoginModel before = DataManager.instance.loginModel;

        Row("Defeat 10 enemies").ButtonGO();
        // A second claim tapped while the first is sent is dropped.
        Row("Buy a potion").ButtonGO();
        // A reference comparison: the reply replaces the whole login model, so a new object means
        // the claim came back. Waits at most 300 frames.
        Assert.True(Engine.RunUntil(() => DataManager.instance.loginModel != before, 300));
        Assert.True(quests.ReclaimPopUP.activeSelf);

        LoginModel after = DataManager.instance.loginModel;
        // Only daily 2 is paid, +5 magatamas and +50 experience; the dropped second tap leaves
        // daily 6 unclaimed (checked below).
        Assert.Equal(before.magatamas + 5, after.magatamas);
        Assert.Equal(before.total_experience_earned + 50, after.total_experience_earned);
        // A level up: the level the armory shows follows.
        Assert.Equal(before.level + 1, DataManager.instance.PlayerExp.LVL);
        Assert.True(after.daily_list.daily_quest_list.First(q => q.id == 2).is_reclaimed);
        Assert.True((bool)Daily(server, 2)["is_reclaimed"]);
        Assert.True(quests._Dailys.First(d => d.ID == 2).Reclamed);
        Assert.False(quests._Dailys.First(d => d.ID == 6).Reclamed);
        Assert.Equal("Challenge", FmodLobbyController.instance.LastSFX);

        quests.ContinueReclaim();
        Engine.Frames(30);
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<ButtonQuest>(), b => b.Description.text == "Defeat 10 enemies");
        Assert.Equal(after.magatamas.ToString(), CanvasLobbyController.instance.LobbyTexts[(int)LobbyText.Magatama].text);
    }

    [Fact]
    public void Claim_all_claims_only_the_completed_dailies_and_the_open_energy_gift()
    {
        StartLobby();
        QuestScreen quests = OpenQuests();
        LoginModel before = DataManager.instance.loginModel;

        quests.ReclaimAll();
        Assert.True(Engine.RunUntil(() => DataManager.instance.loginModel != before, 300));
        Assert.True(quests.ReclaimPopUP.activeSelf);

        LoginModel after = DataManager.instance.loginModel;
        // Dailies 2 and 6 pay 5 and 2 magatamas, and the energy gift adds 30; daily 5 is
        // unfinished and stays open.
        Assert.Equal(before.magatamas + 5 + 2, after.magatamas);
        Assert.Equal(before.current_energy + 30, after.current_energy);
        Assert.True((bool)Daily(server, 2)["is_reclaimed"]);
        Assert.True((bool)Daily(server, 6)["is_reclaimed"]);
        Assert.False((bool)Daily(server, 5)["is_reclaimed"]);
        Assert.False(after.has_daily_unreclaimed);
        Assert.Equal(new[] { 5 }, quests._Dailys.Where(d => !d.Reclamed).Select(d => d.ID));
    }

    [Fact]
    public void An_unfinished_dailys_button_claims_nothing_and_opens_the_place_where_it_is_done()
    {
        StartLobby();
        OpenQuests();
        double magatamas = DataManager.instance.loginModel.magatamas;

        // The row is unfinished, so its button navigates to the tavern instead of sending a claim.
        Row("Improve an item 3 times").ButtonGO();
        Engine.Frames(60);

        Assert.False(CanvasLobbyController.instance.QuestScreen.activeSelf);
        Assert.True(CanvasLobbyController.instance.TavernScript.gameObject.activeSelf);
        Assert.Equal(magatamas, DataManager.instance.loginModel.magatamas);
        Assert.False((bool)Daily(server, 5)["is_reclaimed"]);
    }

    [Fact]
    public void Claim_all_missions_claims_the_completed_ones_and_their_rows_start_their_next_step()
    {
        StartLobby();
        QuestScreen quests = OpenQuests();
        quests.ChangeTypeQuest((int)QuestType.Misions);
        // The missions tab fills its rows after switching, so the test waits for all three.
        Assert.True(Engine.RunUntil(() => quests._Misions.Count == 3, 300));
        LoginModel before = DataManager.instance.loginModel;

        quests.ReclaimAll();
        Assert.True(Engine.RunUntil(() => DataManager.instance.loginModel != before, 300));
        Assert.True(quests.ReclaimPopUP.activeSelf);
        // Four rewards: the popup's three layouts stay three, the last of them with its three rows.
        Transform layouts = quests.ReclaimPopUP.transform.GetChild(1);
        Assert.Equal(3, layouts.childCount);
        Assert.True(layouts.GetChild(2).gameObject.activeSelf);
        Assert.Equal(3, layouts.GetChild(2).childCount);

        LoginModel after = DataManager.instance.loginModel;
        // Mons 500 + 200 and tickets 2 + 1 come from the claimed missions; each row then shows its
        // next, uncompleted step.
        Assert.Equal(before.mons + 500 + 200, after.mons);
        Assert.Equal(before.raid_tickets + 2 + 1, after.raid_tickets);
        Assert.All(quests._Misions, m => Assert.False(m.Completed));
        Assert.False(after.has_quest_unreclaimed);
    }
}
