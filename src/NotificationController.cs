/*
 * Schedules local Android notifications through SimpleAndroidNotifications. A persistent
 * singleton, on its first Awake, cancels everything already pending and schedules the standing
 * reminders: three daily free-energy windows, plus chest, cursed-dungeon and inactivity reminders
 * two, three and seven days out. Energy-full notifications go through SendEnergyNotification,
 * which remembers its last id so that only one stays pending. Each builder fills a
 * NotificationModel with a fresh id and a delay in seconds, and SendCustomNotification turns it
 * into NotificationParams for scheduling.
 */
using System;
using UnityEngine;
using Assets.SimpleAndroidNotifications;
using Assets.SimpleAndroidNotifications.Data;
using Assets.SimpleAndroidNotifications.Enums;

public class NotificationController : MonoBehaviour
{

    public static NotificationController instance;
    /// <summary>
    /// Id of the pending energy notification, or -1 when this instance has not scheduled one.
    /// </summary>
    private int lastEnergyId = -1;
    /// <summary>
    /// Only the first instance runs Init. Later copies destroy their GameObject, so the reminders
    /// are scheduled once while the static instance lives, not on every scene load.
    /// </summary>
    private void Awake()
    {
        // if the singleton hasn't been initialized yet
        if (instance == null)
        {
            instance = this;
            Init();
        }

        else if (instance != this)
        {

            Destroy(this.gameObject);//Destroy any other object that is not the instance
        }
        DontDestroyOnLoad(this.gameObject);
    }

    void Init()
    {
        // Cancelling first keeps relaunches from stacking duplicate reminders, since every
        // schedule below gets a new id.
        CancelAllNotifications();
        SendReclaimEnergyAvailableNotification();
        SendChestNotification();
        SendCursedDungeonNotification();
        SendSevenDaysNotification();
    }

    void CancelAllNotifications()
    {
        NotificationManager.CancelAll();
    }

    public void SendEnergyNotification()
    {
        // The previous energy notification is cancelled before a new one is considered, so a new
        // one replaces the old rather than adding to it.
        if (lastEnergyId != -1)
        {
            NotificationManager.Cancel(lastEnergyId);
        }

        // Within 6 points of max, no notification is sent, and the old one stays cancelled.
        if(DataManager.instance.loginModel.current_energy >= DataManager.instance.loginModel.max_energy - 6)
        {
            return;
        }

        
        NotificationModel nm = new NotificationModel();
        nm.id = Assets.SimpleAndroidNotifications.Helpers.NotificationIdHandler.GetNotificationId();
        nm.title = "Your energy is full";
        nm.message = DataManager.instance.loginModel.username + ", come in and exterminates some demons";
        // Each missing point counts as about 300 seconds (1 / 0.00333333). For example, max 60 and
        // current 50 give 10 / 0.00333333 ≈ 3000 seconds.
        nm.delay = (DataManager.instance.loginModel.max_energy - DataManager.instance.loginModel.current_energy) / 0.00333333f;
        nm.importance = NotificationImportance.High;
        SendCustomNotification(nm);

        lastEnergyId = nm.id;
    }

    public void SendReclaimEnergyAvailableNotification()
    {
        NotificationModel nm = new NotificationModel();
        nm.id = Assets.SimpleAndroidNotifications.Helpers.NotificationIdHandler.GetNotificationId();
        nm.title = "Free Energy";
        nm.message = "Claim your energy for free inside the daily quest menu, available between 12:00-14:00";
        // Each window gets its own id, so all three stay pending independently.
        nm.delay = GetDelayReclaimEnergy(12);
        nm.importance = NotificationImportance.High;
        SendCustomNotification(nm);

        nm = new NotificationModel();
        nm.id = Assets.SimpleAndroidNotifications.Helpers.NotificationIdHandler.GetNotificationId();
        nm.title = "Free Energy";
        nm.message = "Claim your energy for free inside the daily quest menu, available between 18:00-20:00";
        nm.delay = GetDelayReclaimEnergy(18);
        nm.importance = NotificationImportance.High;
        SendCustomNotification(nm);

        nm = new NotificationModel();
        nm.id = Assets.SimpleAndroidNotifications.Helpers.NotificationIdHandler.GetNotificationId();
        nm.title = "Free Energy";
        nm.message = "Claim your energy for free inside the daily quest menu, available between 21:00-23:00";
        nm.delay = GetDelayReclaimEnergy(21);
        nm.importance = NotificationImportance.High;
        SendCustomNotification(nm);
    }

    public void SendChestNotification()
    {
        NotificationModel nm = new NotificationModel();
        nm.id = Assets.SimpleAndroidNotifications.Helpers.NotificationIdHandler.GetNotificationId();
        nm.title = "You have free chests to open";
        nm.message = "Open your chests and get new equipments in the marketplace menu";
        nm.importance = NotificationImportance.Max;
        // The difference of two DateTime.Now reads is just under two days, about 172800 seconds.
        DateTime newDateTime = DateTime.Now.AddDays(2);
        nm.delay = (float)((newDateTime - DateTime.Now).TotalSeconds);
        SendCustomNotification(nm);
    }

    public void SendCursedDungeonNotification()
    {
        NotificationModel nm = new NotificationModel();
        nm.id = Assets.SimpleAndroidNotifications.Helpers.NotificationIdHandler.GetNotificationId();
        nm.title = "The Cursed Dungeon is available";
        nm.message = "Overcome your limits and reach a new floor to get great rewards";
        nm.importance = NotificationImportance.Max;
        DateTime newDateTime = DateTime.Now.AddDays(3);
        nm.delay = (float)((newDateTime - DateTime.Now).TotalSeconds);
        SendCustomNotification(nm);
    }

    public void SendSevenDaysNotification()
    {
        NotificationModel nm = new NotificationModel();
        nm.id = Assets.SimpleAndroidNotifications.Helpers.NotificationIdHandler.GetNotificationId();
        nm.title = "You haven't been in Japan for a long time";
        nm.message = "Enter and save the people of Japan from the evil demons";
        nm.importance = NotificationImportance.Max;
        DateTime newDateTime = DateTime.Now.AddDays(7);
        nm.delay = (float)((newDateTime - DateTime.Now).TotalSeconds);
        SendCustomNotification(nm);
    }

    /// <summary>
    /// Returns the seconds until the next hour:00 in local time, trying today, then tomorrow, then
    /// the day after, with at most three attempts. For example, at 13:00 with hour 12, today gives
    /// -3600, so tomorrow's 12:00 gives 82800.
    /// </summary>
    private float GetDelayReclaimEnergy(int hour)
    {
        float delay = -1;
        int cont = 0;
        do
        {
            DateTime newDateTime = new DateTime(DateTime.Now.Year,DateTime.Now.Month, DateTime.Now.Day, hour, 0, 0);
            newDateTime = newDateTime.AddDays(cont);

            delay = (float)((newDateTime - DateTime.Now).TotalSeconds);

            cont++;

            if(cont >= 3)
            {
                break;
            }
        } while (delay < 0);

        return delay;
    }

    public void SendCustomNotification(NotificationModel nm)
    {
        ScheduleCustomAndroid(nm);
    }

    private void ScheduleCustomAndroid(NotificationModel nm)
    {

        // Exact execute mode asks for delivery at the computed delay. Vibration is a pattern of
        // six 500 ms steps.
        var notificationParams = new NotificationParams
        {
            Id = nm.id,
            Delay = System.TimeSpan.FromSeconds(nm.delay),
            Title = nm.title,
            Message = nm.message,
            Ticker = "Notification with callback",
            Multiline = true,
            Sound = true,
            Vibrate = true,
            Vibration = new int[] { 500, 500, 500, 500, 500, 500 },
            Light = true,
            LightOnMs = 1000,
            LightOffMs = 1000,
            LightColor = Color.red,
            SmallIcon = NotificationIcon.Bell,
            SmallIconColor = new Color(0, 0.5f, 0),
            LargeIcon = "app_icon",
            ExecuteMode = NotificationExecuteMode.Exact,
            Importance = nm.importance,
            CallbackData = "notification created at " + DateTime.Now,
        };
        NotificationManager.SendCustom(notificationParams);
    }
}

[System.Serializable]
public class NotificationModel
{
    /// <summary>
    /// A fresh value from NotificationIdHandler for each notification. SendEnergyNotification keeps
    /// it so it can cancel that notification later.
    /// </summary>
    public int id;
    public string title;
    public string message;
    /// <summary>
    /// Seconds from now, converted with TimeSpan.FromSeconds when scheduling.
    /// </summary>
    public float delay;
    public NotificationImportance importance = NotificationImportance.High;
}
