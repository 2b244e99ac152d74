// Stand-in for UnityEngine.RemoteSettings (Unity Remote Settings): keeps values set by the host or a test and raises Updated.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) ? Convert.ToSingle(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        /// <summary>Stand-in only: stores a value (as if fetched from the server) and raises Updated.</summary>
        public static void StandInSet(string key, object value)
        {
            values[key] = value;
            Debug.Log("[remote settings] " + key + " = " + value);
            if (Updated != null) Updated();
        }

        /// <summary>Stand-in only: forgets all values and Updated handlers.</summary>
        public static void ResetStandIn()
        {
            values.Clear();
            Updated = null;
        }
    }
}
