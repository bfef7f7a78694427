// Stand-in for the GameAnalytics SDK (namespace GameAnalyticsSDK): it sends nothing; each call is
// recorded in GameAnalytics.Events with the values it was given.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType { Source = 1, Sink = 2 }
    public enum GAProgressionStatus { Undefined = 0, Start = 1, Complete = 2, Fail = 3 }
    public enum GAErrorSeverity { Undefined = 0, Debug = 1, Info = 2, Warning = 3, Error = 4, Critical = 5 }

    public class GameAnalytics : MonoBehaviour
    {
        /// <summary>What the scripts sent, oldest first: "Initialize", "Business", "Resource", "Progression", "Error", "Design".</summary>
        public static readonly List<SdkEvent> Events = new List<SdkEvent>();

        /// <summary>
        /// The real SDK checks each event's values and can drop an event that fails validation;
        /// this stub records every call with the values exactly as given.
        /// </summary>
        static void Record(string name, Dictionary<string, object> values = null) => SdkEvent.Record(Events, name, values);

        public static void Initialize() => Record("Initialize");

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature) =>
            Record("Business", new Dictionary<string, object>
            {
                ["currency"] = currency, ["amount"] = amount, ["itemType"] = itemType, ["itemId"] = itemId,
                ["cartType"] = cartType, ["receipt"] = receipt, ["signature"] = signature,
            });

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId) =>
            Record("Resource", new Dictionary<string, object>
            {
                ["flowType"] = flowType, ["currency"] = currency, ["amount"] = amount, ["itemType"] = itemType, ["itemId"] = itemId,
            });

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score) =>
            Record("Progression", new Dictionary<string, object>
            {
                ["progressionStatus"] = progressionStatus, ["progression01"] = progression01, ["progression02"] = progression02,
                ["progression03"] = progression03, ["score"] = score,
            });

        public static void NewErrorEvent(GAErrorSeverity severity, string message) =>
            Record("Error", new Dictionary<string, object> { ["severity"] = severity, ["message"] = message });

        public static void NewDesignEvent(string eventName, float eventValue) =>
            Record("Design", new Dictionary<string, object> { ["eventName"] = eventName, ["eventValue"] = eventValue });
    }
}
