// Stand-in for the Unity engine: saved settings and JSON, kept in files under
// Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedFrom;

        static string SaveFile => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        /// <summary>
        /// Read from the file in the current data folder the first time they are asked for there.
        /// </summary>
        static Dictionary<string, int> Values {
            get {
                if (loadedFrom != Application.persistentDataPath) {
                    loadedFrom = Application.persistentDataPath;
                    values = File.Exists(SaveFile) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(SaveFile)) : new Dictionary<string, int>();
                }
                return values;
            }
        }

        /// <summary>
        /// 0 when the key was never set.
        /// </summary>
        public static int GetInt(string key) => Values.GetValueOrDefault(key);

        public static void SetInt(string key, int value) => Values[key] = value;

        public static void Save() => File.WriteAllText(SaveFile, JsonSerializer.Serialize(Values));
    }

    /// <summary>
    /// Writes and reads the public fields and the [SerializeField] ones.
    /// </summary>
    public static class JsonUtility
    {
        static IEnumerable<FieldInfo> Fields(Type type) =>
            type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)));

        public static string ToJson(object obj) => JsonSerializer.Serialize(Fields(obj.GetType()).ToDictionary(f => f.Name, f => f.GetValue(obj)));

        /// <summary>
        /// Throws ArgumentException on text that is not JSON.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            T result = Activator.CreateInstance<T>();
            try {
                using JsonDocument document = JsonDocument.Parse(json);
                foreach (FieldInfo f in Fields(typeof(T))) {
                    if (document.RootElement.TryGetProperty(f.Name, out JsonElement value)) {
                        f.SetValue(result, value.Deserialize(f.FieldType));
                    }
                }
            }
            catch (JsonException e) {
                throw new ArgumentException(e.Message, e);
            }
            return result;
        }
    }
}
