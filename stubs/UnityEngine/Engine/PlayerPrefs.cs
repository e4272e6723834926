// Stand-in for the Unity engine (host): player preferences, kept in memory for the run.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        static T Get<T>(string key, T defaultValue) { return s_Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { s_Values[key] = value; }
        public static string GetString(string key) { return Get(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { s_Values[key] = value; }
        /// <summary>
        /// Save does nothing because values live only in memory for the run, where Unity writes
        /// them to persistent storage.
        /// </summary>
        public static void Save() { }
    }
}
