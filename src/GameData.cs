using System.Collections.Generic;
using System.Text.Json;

namespace GameDataEditor
{
    /// <summary>
    /// A bus of the garage (schema "Car"). Paints and wheels are "CarColor" items, shared by key, so
    /// unlocking one is seen by every bus that lists it.
    /// </summary>
    public class GDECarData : IGDEData
    {
        public string toshow;
        public bool isunlcok;
        public GDECarColorData nowpaint;
        public GDECarColorData nowwheel;
        public List<GDECarColorData> paint_list = new List<GDECarColorData>();
        public List<GDECarColorData> wheel_list = new List<GDECarColorData>();
        public int upDateMoney;
        public int nowLevel;
        public float speed;
        public float speedAdd;
        public float handl;
        public float handlAdd;
        public int money;
        public string buycarneedrealmoney;
        public string fullUpdatekey;
        public string buycarkeykey;

        public override void LoadFromDict(string dataKey, Dictionary<string, JsonElement> dict)
        {
            Key = dataKey;
            toshow = GDEJson.ReadString(dict, "toshow");
            isunlcok = GDEJson.ReadBool(dict, "isunlcok");
            nowpaint = GDEJson.ReadCustom<GDECarColorData>(dict, "nowpaint");
            nowwheel = GDEJson.ReadCustom<GDECarColorData>(dict, "nowwheel");
            paint_list = GDEJson.ReadCustomList<GDECarColorData>(dict, "paint_list");
            wheel_list = GDEJson.ReadCustomList<GDECarColorData>(dict, "wheel_list");
            upDateMoney = GDEJson.ReadInt(dict, "upDateMoney");
            nowLevel = GDEJson.ReadInt(dict, "nowLevel");
            speed = GDEJson.ReadFloat(dict, "speed");
            speedAdd = GDEJson.ReadFloat(dict, "speedAdd");
            handl = GDEJson.ReadFloat(dict, "handl");
            handlAdd = GDEJson.ReadFloat(dict, "handlAdd");
            money = GDEJson.ReadInt(dict, "money");
            buycarneedrealmoney = GDEJson.ReadString(dict, "buycarneedrealmoney");
            fullUpdatekey = GDEJson.ReadString(dict, "fullUpdatekey");
            buycarkeykey = GDEJson.ReadString(dict, "buycarkeykey");
        }
    }

    /// <summary>
    /// A paint, a wheel or a board of the garage lists (schema "CarColor").
    /// </summary>
    public class GDECarColorData : IGDEData
    {
        public bool isunlcok;

        public override void LoadFromDict(string dataKey, Dictionary<string, JsonElement> dict)
        {
            Key = dataKey;
            isunlcok = GDEJson.ReadBool(dict, "isunlcok");
        }
    }

    /// <summary>
    /// One level (schema "LevelData"); levels are numbered by their order in the data file.
    /// g1st, g2st and g3st are the seconds left that earn the first, second and third star.
    /// </summary>
    public class GDELevelDataData : IGDEData
    {
        public float Time;
        public List<int> criminalCount = new List<int>();
        public float g1st;
        public float g2st;
        public float g3st;
        public int money;
        public int itemBounsRatio;
        public bool isunlcok;
        public string belongscene;
        public int nowStars;

        public override void LoadFromDict(string dataKey, Dictionary<string, JsonElement> dict)
        {
            Key = dataKey;
            Time = GDEJson.ReadFloat(dict, "Time");
            criminalCount = GDEJson.ReadIntList(dict, "criminalCount");
            g1st = GDEJson.ReadFloat(dict, "g1st");
            g2st = GDEJson.ReadFloat(dict, "g2st");
            g3st = GDEJson.ReadFloat(dict, "g3st");
            money = GDEJson.ReadInt(dict, "money");
            itemBounsRatio = GDEJson.ReadInt(dict, "itemBounsRatio");
            isunlcok = GDEJson.ReadBool(dict, "isunlcok");
            belongscene = GDEJson.ReadString(dict, "belongscene");
            nowStars = GDEJson.ReadInt(dict, "nowStars");
        }
    }

    /// <summary>
    /// The player's progress (schema "UserData"): current level, chosen bus key, coins and the
    /// scene of the current level.
    /// </summary>
    public class GDEUserDataData : IGDEData
    {
        public int nowlevel;
        public string nowcar;
        public int money;
        public string nowScene;

        public override void LoadFromDict(string dataKey, Dictionary<string, JsonElement> dict)
        {
            Key = dataKey;
            nowlevel = GDEJson.ReadInt(dict, "nowlevel");
            nowcar = GDEJson.ReadString(dict, "nowcar");
            money = GDEJson.ReadInt(dict, "money");
            nowScene = GDEJson.ReadString(dict, "nowScene");
        }
    }
}
