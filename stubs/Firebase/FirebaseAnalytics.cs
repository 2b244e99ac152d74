// Stand-in for Firebase.Analytics (FirebaseAnalytics, Parameter): logs each event with its parameters.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name;
        internal readonly object value;

        public Parameter(string parameterName, string parameterValue) { name = parameterName; value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { name = parameterName; value = parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            string args = parameters == null ? "" : string.Concat(parameters.Select(p => " " + p.name + "=" + p.value));
            // Only logs to the console, unlike Firebase, which records the event for Analytics.
            Debug.Log("[analytics] firebase " + name + args);
        }
    }
}
