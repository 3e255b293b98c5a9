using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;

/// <summary>
/// The game's data hub: one "Main" object kept across scenes, made on first use. Making it loads
/// the data file, so a new Main starts from the file's values.
/// </summary>
public class Main : MonoBehaviour
{
    static Main instance = null;

    const string dataFileName = "GameData.json";

    public static Main Sington()
    {
        // A destroyed Main compares equal to null, so the next call makes a fresh one.
        if (null == instance)
        {
            GameObject mainObject = new GameObject("Main");
            DontDestroyOnLoad(mainObject);
            instance = mainObject.AddComponent<Main>();
            instance.LoadData();
        }
        return instance;
    }

    void LoadData()
    {
        string path = System.IO.Path.Combine(System.AppContext.BaseDirectory, dataFileName);
        if (!GDEDataManager.Init(path))
        {
            Debug.LogError("Main: cannot load game data from " + path);
        }
    }

    /// <summary>
    /// The player's data: the first item of the "UserData" schema.
    /// </summary>
    public GDEUserDataData GetUserData()
    {
        GDEUserDataData userData = null;
        List<string> keys = GetKeysBySchema("UserData");
        if (keys.Count > 0)
        {
            GDEDataManager.DataDictionary.TryGetCustom(keys[0], out userData);
        }
        return userData;
    }

    /// <summary>
    /// Level n (1 is the first "LevelData" item of the file); null before the first or past the
    /// last level.
    /// </summary>
    public GDELevelDataData GetNowLevelData(int n)
    {
        List<string> keys = GetKeysBySchema("LevelData");
        if (n < 1 || n > keys.Count)
        {
            return null;
        }
        GDELevelDataData levelData;
        GDEDataManager.DataDictionary.TryGetCustom(keys[n - 1], out levelData);
        return levelData;
    }

    /// <summary>
    /// The item keys of a schema in file order; empty when the schema has none.
    /// </summary>
    public List<string> GetKeysBySchema(string schema)
    {
        List<string> keys;
        if (!GDEDataManager.GetAllDataKeysBySchema(schema, out keys) || null == keys)
        {
            keys = new List<string>();
        }
        return keys;
    }
}
