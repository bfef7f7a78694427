/*
 * Checks the reminders the client schedules, through NotificationManager's Scheduled and Cancelled
 * records, and the GameAnalytics events of one reset. The login cancels earlier ids before it
 * schedules, changes in energy replace the energy-full reminder, and resetting a dungeon's
 * attempts reports the magatamas it cost.
 */
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Assets.SimpleAndroidNotifications.Data;
using GameAnalyticsSDK;
using UnityEngine.StandIn;
using Xunit;

public class NotificationAnalyticsTests : TestGame
{
    [Fact]
    public void A_login_schedules_the_four_reminders_after_cancelling_the_old_ones()
    {
        NotificationManager.Scheduled.Clear();
        NotificationManager.Cancelled.Clear();
        // Id 999 is scheduled before the login so that its cancelling can be seen.
        NotificationManager.SendCustom(new NotificationParams { Id = 999, Title = "Your energy is full" });

        StartLobby();
        // Only 999 is cancelled: the login clears what was there before it schedules its own.
        Assert.Equal(new[] { 999 }, NotificationManager.Cancelled);
        var titles = NotificationManager.Scheduled.Values.Select(n => n.Title).ToList();
        Assert.Equal(3, titles.Count(t => t == "Free Energy"));
        Assert.Contains("You have free chests to open", titles);
        Assert.Contains("The Cursed Dungeon is available", titles);
        Assert.Contains("You haven't been in Japan for a long time", titles);
        // Six in all: three Free Energy reminders and three others.
        Assert.Equal(6, titles.Count);
        var chest = NotificationManager.Scheduled.Values.First(n => n.Title == "You have free chests to open");
        // The chest reminder is due in 2 days, checked to 3 decimal places.
        Assert.Equal(2, chest.Delay.TotalDays, 3);
        Assert.All(NotificationManager.Scheduled.Values.Where(n => n.Title == "Free Energy"), n => Assert.InRange(n.Delay.TotalHours, 0, 48));
    }

    [Fact]
    public void With_energy_nearly_full_the_earlier_energy_reminder_is_cancelled_and_none_is_set()
    {
        StartLobby();
        LoginModel login = DataManager.instance.loginModel;
        // 20 below the maximum schedules the reminder; 6 below cancels it and sets none.
        login.current_energy = login.max_energy - 20;
        NotificationController.instance.SendEnergyNotification();
        var first = NotificationManager.Scheduled.Values.Single(n => n.Title == "Your energy is full");

        login.current_energy = login.max_energy - 6;
        NotificationController.instance.SendEnergyNotification();
        Assert.Contains(first.Id, NotificationManager.Cancelled);
        Assert.DoesNotContain(NotificationManager.Scheduled.Values, n => n.Title == "Your energy is full");
    }

    [Fact]
    public void A_reply_that_spends_energy_schedules_the_energy_reminder_and_the_next_change_replaces_it()
    {
        StartLobby();
        ServerController.instance.AutoResolve(1, 5);
        Assert.True(Engine.RunUntil(() => NotificationManager.Scheduled.Values.Any(n => n.Title == "Your energy is full"), 300));
        var first = NotificationManager.Scheduled.Values.Single(n => n.Title == "Your energy is full");
        // After the first reply the delay is 25 * 300 = 7500 s; after Dungeon(1) the old id is
        // cancelled and the new one is 30 * 300 = 9000 s.
        Assert.Equal(25 * 300, first.Delay.TotalSeconds, 0);

        ServerController.instance.Dungeon(1);
        Assert.True(Engine.RunUntil(() => NotificationManager.Cancelled.Contains(first.Id), 300));
        Assert.Equal(30 * 300, NotificationManager.Scheduled.Values.Single(n => n.Title == "Your energy is full").Delay.TotalSeconds, 0);
    }

    [Fact]
    public void An_elite_reset_reaches_GameAnalytics_with_the_magatamas_paid_for_that_reset()
    {
        // Dungeon 3's 3 attempts are used: its first reset costs the list's price for reset 1.
        StartLobby();
        lock (GameAnalytics.Events) GameAnalytics.Events.Clear();
        ServerController.instance.ResetAttempts(3);
        // The Design event marks that the reset has been reported; exactly one Resource event must
        // be there by then.
        Assert.True(Engine.RunUntil(() => GameAnalytics.Events.Any(e => e.Name == "Design"), 300));
        var sink = Assert.Single(GameAnalytics.Events, e => e.Name == "Resource");
        Assert.Equal("(reset_dungeon_attempts)(id_dungeon 3)", sink.Values["itemId"]);
        // 40 magatamas is the price of the first reset.
        Assert.Equal(40f, sink.Values["amount"]);
    }
}
