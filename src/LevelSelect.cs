using UnityEngine;
using GameDataEditor;

/// <summary>
/// The level select screen: an unlocked level becomes the user's level and its scene is loaded;
/// a locked one is refused.
/// </summary>
public class LevelSelect : MonoBehaviour
{
    public void OnLevel(int level)
    {
        GDELevelDataData levelData = Main.Sington().GetNowLevelData(level);
        if (null == levelData)
        {
            MessageBox.ShowTip("There is no level " + level + "!");
            return;
        }

        if (!levelData.isunlcok)
        {
            MessageBox.ShowTip("Level " + level + " is locked!");
            return;
        }

        Main.Sington().GetUserData().nowlevel = level;
        Main.Sington().GetUserData().nowScene = levelData.belongscene;
        Loading.LoadScene(levelData.belongscene, "Loading");
    }
}
