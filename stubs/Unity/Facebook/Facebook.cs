// Stand-in for the Facebook SDK (namespace Facebook.Unity): every app event is recorded in
// FB.Events (name, value to sum, parameters); nothing is sent.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace Facebook.Unity
{
    public static class FB
    {
        /// <summary>What the scripts sent, oldest first.</summary>
        public static readonly List<SdkEvent> Events = new List<SdkEvent>();

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            var values = new Dictionary<string, object>(parameters ?? new Dictionary<string, object>());
            if (valueToSum.HasValue) values["valueToSum"] = valueToSum.Value;
            SdkEvent.Record(Events, logEvent, values);
        }
    }
}
