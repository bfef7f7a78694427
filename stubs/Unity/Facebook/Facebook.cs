// Stand-in for the Facebook SDK (namespace Facebook.Unity): initialization completes at once, and
// every app event is recorded in FB.Events (name, value to sum, parameters); nothing is sent.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        /// <summary>What the scripts sent, oldest first; ActivateApp is recorded as "ActivateApp".</summary>
        public static readonly List<SdkEvent> Events = new List<SdkEvent>();

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => SdkEvent.Record(Events, "ActivateApp", null);

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            var values = new Dictionary<string, object>(parameters ?? new Dictionary<string, object>());
            if (valueToSum.HasValue) values["valueToSum"] = valueToSum.Value;
            SdkEvent.Record(Events, logEvent, values);
        }
    }
}
