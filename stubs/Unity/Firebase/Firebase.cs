// Stand-in for the Firebase SDK (namespaces Firebase and Firebase.Analytics): the dependency check
// answers Available at once, and every analytics call is recorded in FirebaseAnalytics.Events
// (name and parameters); nothing is sent.
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public sealed class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; }
        public object Value { get; }
        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, double parameterValue) { Name = parameterName; Value = parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        public const string EventAppOpen = "app_open";
        public const string EventLogin = "login";

        /// <summary>What the scripts logged, oldest first; a screen change is recorded as "screen_view".</summary>
        public static readonly List<SdkEvent> Events = new List<SdkEvent>();

        public static void LogEvent(string name) => SdkEvent.Record(Events, name, null);

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            var values = new Dictionary<string, object>();
            foreach (var p in parameters ?? new Parameter[0]) values[p.Name] = p.Value;
            SdkEvent.Record(Events, name, values);
        }

        public static void SetCurrentScreen(string screenName, string screenClass) =>
            SdkEvent.Record(Events, "screen_view", new Dictionary<string, object> { ["screen_name"] = screenName, ["screen_class"] = screenClass });
    }
}
