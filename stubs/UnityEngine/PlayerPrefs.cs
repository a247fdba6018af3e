// Stand-in for the engine (UnityEngine): PlayerPrefs, kept in a JSON file in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static Dictionary<string, JsonElement> s_values;

        internal static void Reset() { s_values = null; }

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, FileName); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, JsonElement>();
                try
                {
                    if (File.Exists(FilePath))
                    {
                        Dictionary<string, JsonElement> d = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
                        if (d != null) s_values = d;
                    }
                }
                catch (Exception ex) { Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + ex.Message); }
                return s_values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Every set writes the file at once here; Unity keeps changes in memory until Save or
            // the application quits.
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            JsonElement e;
            if (!Values.TryGetValue(key, out e) || e.ValueKind != JsonValueKind.Number) return defaultValue;
            int i;
            if (e.TryGetInt32(out i)) return i;
            return (int)e.GetDouble();
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            JsonElement e;
            if (!Values.TryGetValue(key, out e) || e.ValueKind != JsonValueKind.String) return defaultValue;
            return e.GetString();
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }

        public static void Save()
        {
            try { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
            catch (Exception ex) { Debug.LogWarning("PlayerPrefs: could not write " + FilePath + ": " + ex.Message); }
        }
    }
}
