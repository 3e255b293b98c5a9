// Small working replacement of the Game Data Editor runtime (GameDataEditor): only the members this
// game calls. It reads the game's JSON data file (one object; each property an item key, in file
// order, whose value holds "_gdeSchema" and the item's fields) and serves one data object per key;
// GDEJson reads the fields for the game's data classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor
{
    public abstract class IGDEData
    {
        public string Key { get; set; }

        public abstract void LoadFromDict(string key, Dictionary<string, JsonElement> dict);
    }

    public static class GDEDataManager
    {
        const string SchemaField = "_gdeSchema";

        static readonly List<string> keys = new List<string>();
        internal static readonly Dictionary<string, IGDEData> Cache = new Dictionary<string, IGDEData>();

        public static Dictionary<string, Dictionary<string, JsonElement>> DataDictionary { get; private set; } =
            new Dictionary<string, Dictionary<string, JsonElement>>();

        // Loads the data file, replacing the data and the cached objects; false when unreadable.
        public static bool Init(string filePath)
        {
            var data = new Dictionary<string, Dictionary<string, JsonElement>>();
            var order = new List<string>();
            try
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(filePath));
                foreach (var item in doc.RootElement.EnumerateObject())
                {
                    var fields = new Dictionary<string, JsonElement>();
                    foreach (var field in item.Value.EnumerateObject())
                        fields[field.Name] = field.Value.Clone();
                    data[item.Name] = fields;
                    order.Add(item.Name);
                }
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is InvalidOperationException || e is UnauthorizedAccessException)
            {
                Debug.LogError("GDE: cannot read " + filePath + ": " + e.Message);
                return false;
            }
            DataDictionary = data;
            keys.Clear();
            keys.AddRange(order);
            Cache.Clear();
            return true;
        }

        // The keys of the items of this schema, in file order.
        public static bool GetAllDataKeysBySchema(string schema, out List<string> result)
        {
            result = new List<string>();
            foreach (var key in keys)
            {
                JsonElement s;
                if (DataDictionary[key].TryGetValue(SchemaField, out s) && s.ValueKind == JsonValueKind.String && s.GetString() == schema)
                    result.Add(key);
            }
            return result.Count > 0;
        }
    }

    public static class GDEExtensions
    {
        // One object per key, made and loaded on first use; false and null when the key is absent.
        public static bool TryGetCustom<T>(this Dictionary<string, Dictionary<string, JsonElement>> dict, string key, out T data)
            where T : IGDEData, new()
        {
            data = null;
            IGDEData cached;
            if (key != null && GDEDataManager.Cache.TryGetValue(key, out cached))
            {
                data = cached as T;
                return data != null;
            }
            Dictionary<string, JsonElement> fields;
            if (dict == null || key == null || !dict.TryGetValue(key, out fields))
                return false;
            var made = new T();
            made.Key = key;
            // Cached before loading, so items that refer to each other get the same objects.
            GDEDataManager.Cache[key] = made;
            made.LoadFromDict(key, fields);
            data = made;
            return true;
        }
    }

    /// <summary>
    /// Field readers shared by the data classes; a missing field keeps the type's default.
    /// </summary>
    public static class GDEJson
    {
        public static int ReadInt(Dictionary<string, JsonElement> dict, string field)
        {
            JsonElement value;
            if (dict.TryGetValue(field, out value) && value.ValueKind == JsonValueKind.Number)
                return (int)value.GetDouble();
            return 0;
        }

        public static float ReadFloat(Dictionary<string, JsonElement> dict, string field)
        {
            JsonElement value;
            if (dict.TryGetValue(field, out value) && value.ValueKind == JsonValueKind.Number)
                return (float)value.GetDouble();
            return 0;
        }

        public static bool ReadBool(Dictionary<string, JsonElement> dict, string field)
        {
            JsonElement value;
            if (dict.TryGetValue(field, out value))
                return value.ValueKind == JsonValueKind.True;
            return false;
        }

        public static string ReadString(Dictionary<string, JsonElement> dict, string field)
        {
            JsonElement value;
            if (dict.TryGetValue(field, out value) && value.ValueKind == JsonValueKind.String)
                return value.GetString();
            return string.Empty;
        }

        public static List<int> ReadIntList(Dictionary<string, JsonElement> dict, string field)
        {
            List<int> result = new List<int>();
            JsonElement value;
            if (dict.TryGetValue(field, out value) && value.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement item in value.EnumerateArray())
                {
                    if (item.ValueKind == JsonValueKind.Number)
                        result.Add((int)item.GetDouble());
                }
            }
            return result;
        }

        // A reference field holds the key of another item; an unknown key gives null.
        public static T ReadCustom<T>(Dictionary<string, JsonElement> dict, string field) where T : IGDEData, new()
        {
            JsonElement value;
            T data = null;
            if (dict.TryGetValue(field, out value) && value.ValueKind == JsonValueKind.String)
                GDEDataManager.DataDictionary.TryGetCustom(value.GetString(), out data);
            return data;
        }

        public static List<T> ReadCustomList<T>(Dictionary<string, JsonElement> dict, string field) where T : IGDEData, new()
        {
            List<T> result = new List<T>();
            JsonElement value;
            if (dict.TryGetValue(field, out value) && value.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement item in value.EnumerateArray())
                {
                    T data;
                    if (item.ValueKind == JsonValueKind.String && GDEDataManager.DataDictionary.TryGetCustom(item.GetString(), out data))
                        result.Add(data);
                }
            }
            return result;
        }
    }
}
