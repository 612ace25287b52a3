// Stand-in for the Unity engine: PlayerPrefs, kept as JSON in PlayerPrefs.json under
// Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string _path;
        private static Dictionary<string, object> _values;

        private static Dictionary<string, object> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                // A change of persistentDataPath reloads the values from the new file and drops
                // any unsaved ones.
                if (_path != path)
                {
                    _path = path;
                    _values = new Dictionary<string, object>();
                    if (File.Exists(path))
                    {
                        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                        {
                            foreach (JsonProperty item in doc.RootElement.EnumerateObject())
                            {
                                if (item.Value.ValueKind == JsonValueKind.Number)
                                {
                                    _values[item.Name] = item.Value.GetInt32();
                                }
                                else
                                {
                                    _values[item.Name] = item.Value.GetString();
                                }
                            }
                        }
                    }
                }
                return _values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            // Values reach the file only through Save; Unity also writes PlayerPrefs when the
            // application quits.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonSerializer.Serialize(Values));
        }
    }
}
