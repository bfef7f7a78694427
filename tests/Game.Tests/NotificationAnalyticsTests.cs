using System.Linq;
using Assets.SimpleAndroidNotifications;
using Assets.SimpleAndroidNotifications.Data;
using UnityEngine.StandIn;
using Xunit;

public class NotificationAnalyticsTests : TestGame
{
    [Fact]
    public void A_login_schedules_the_four_reminders_after_cancelling_the_old_ones()
    {
        NotificationManager.Scheduled.Clear();
        NotificationManager.Cancelled.Clear();
        NotificationManager.SendCustom(new NotificationParams { Id = 999, Title = "Your energy is full" });

        StartLobby();
        Assert.Equal(new[] { 999 }, NotificationManager.Cancelled);
        var titles = NotificationManager.Scheduled.Values.Select(n => n.Title).ToList();
        Assert.Equal(3, titles.Count(t => t == "Free Energy"));
        Assert.Contains("You have free chests to open", titles);
        Assert.Contains("The Cursed Dungeon is available", titles);
        Assert.Contains("You haven't been in Japan for a long time", titles);
        Assert.Equal(6, titles.Count);
        var chest = NotificationManager.Scheduled.Values.First(n => n.Title == "You have free chests to open");
        Assert.Equal(2, chest.Delay.TotalDays, 3);
        Assert.All(NotificationManager.Scheduled.Values.Where(n => n.Title == "Free Energy"), n => Assert.InRange(n.Delay.TotalHours, 0, 48));
    }

    [Fact]
    public void The_energy_reminder_replaces_the_earlier_one_and_none_is_set_when_energy_is_nearly_full()
    {
        StartLobby();
        LoginModel login = DataManager.instance.loginModel;
        login.current_energy = login.max_energy - 20;
        NotificationController.instance.SendEnergyNotification();
        var first = NotificationManager.Scheduled.Values.Single(n => n.Title == "Your energy is full");
        Assert.Equal(20 * 300, first.Delay.TotalSeconds, 0);

        NotificationController.instance.SendEnergyNotification();
        Assert.Contains(first.Id, NotificationManager.Cancelled);
        var second = NotificationManager.Scheduled.Values.Single(n => n.Title == "Your energy is full");

        login.current_energy = login.max_energy - 6;
        NotificationController.instance.SendEnergyNotification();
        Assert.Contains(second.Id, NotificationManager.Cancelled);
        Assert.DoesNotContain(NotificationManager.Scheduled.Values, n => n.Title == "Your energy is full");
    }
}
