// Stand-in helper shared by the analytics SDK stand-ins (GameAnalytics, Firebase, Facebook): an
// event as an SDK was given it, its name and its values by name, for the tests and the start to read.
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    public sealed class SdkEvent
    {
        public string Name { get; }
        public IReadOnlyDictionary<string, object> Values { get; }
        public SdkEvent(string name, IDictionary<string, object> values)
        {
            Name = name;
            Values = new Dictionary<string, object>(values ?? new Dictionary<string, object>());
        }
        public override string ToString()
        {
            var parts = new List<string>();
            foreach (var v in Values) parts.Add(v.Key + "=" + v.Value);
            return Name + (parts.Count > 0 ? " {" + string.Join(", ", parts) + "}" : "");
        }

        /// <summary>Adds an event to an SDK's list and logs it; the SDKs may be called off the frame loop's thread.</summary>
        public static void Record(List<SdkEvent> list, string name, IDictionary<string, object> values)
        {
            var e = new SdkEvent(name, values);
            lock (list) list.Add(e);
            Debug.Log("sdk event " + e);
        }
    }
}
