// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (Unity Android bridge): no Java here; calls are logged and return defaults (an object result is a stand-in object).
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string javaName;

        internal AndroidJavaObject(string name) { javaName = name; }

        public T Call<T>(string methodName, params object[] args) => Result<T>(javaName + "." + methodName, args);

        internal static string Args(object[] args) =>
            args == null ? "" : string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o.javaName : a?.ToString() ?? "null"));

        internal static T Result<T>(string what, object[] args)
        {
            string call = what + (args == null ? "" : "(" + Args(args) + ")");
            Debug.Log("[android] " + call);
            // Unlike Unity, this object wraps no Java object; its name is the call text, which
            // prefixes calls made on it.
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(call);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T CallStatic<T>(string methodName, params object[] args) => Result<T>(javaName + "." + methodName, args);

        public T GetStatic<T>(string fieldName) => Result<T>(javaName + "." + fieldName, null);
    }
}
