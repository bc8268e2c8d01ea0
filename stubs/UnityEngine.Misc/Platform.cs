// Stand-in for UnityEngine's platform types (Unity engine): SystemInfo and the Android Java bridge.
// No Android activity exists: calls are only recorded and return default values.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel = "Stand-in PC";
    }

    public class AndroidJavaObject
    {
        // Every call made through the bridge, as "class.method", for a test to read.
        public static List<string> calls = new List<string>();

        protected string className;

        internal AndroidJavaObject(string className) { this.className = className; }

        public void Call(string methodName, params object[] args) { calls.Add(className + "." + methodName); }

        public T Call<T>(string methodName, params object[] args)
        {
            calls.Add(className + "." + methodName);
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

// src has `using UnityEngine.Android;` and `using UnityEngine.Assertions;`; a namespace needs a type to exist.
namespace UnityEngine.Android
{
    public class Permission { }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}
