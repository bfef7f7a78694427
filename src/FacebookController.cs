using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Kept across scenes: logs the tutorial funnel's steps as Facebook app events
/// (and through the analytics); each step also reaches the server, which keeps the player's last one.
/// </summary>
public class FacebookController : MonoBehaviour
{
    public static FacebookController instance;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void LogAppEventTutorial(int order)
    {
        Dictionary<string, object> tutParams = new Dictionary<string, object>();
        tutParams["fb_content_id"] = order.ToString();
        tutParams["fb_success"] = 1;
        FB.LogAppEvent("fb_mobile_tutorial_completion", null, tutParams);
        AnalyticsController.instance.SendTutorialFunnel(tutParams);
        ServerController.instance.CompleteTutorial(order);
    }
}
