// Stand-in for UnityEngine.Analytics.Analytics (Unity Analytics): logs each custom event with its values.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string args = eventData == null ? "" : string.Concat(eventData.Select(p => " " + p.Key + "=" + p.Value));
            Debug.Log("[analytics] unity " + customEventName + args);
        }
    }
}
