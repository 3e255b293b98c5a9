using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene change of the menus. The type picks the transition effect of the original screens;
/// here every type loads the scene at once.
/// </summary>
public class ChangeScene : MonoBehaviour
{
    public static void StartChange(string sceneName, int type)
    {
        Debug.Log("ChangeScene: " + sceneName + " (type " + type + ")");
        SceneManager.LoadScene(sceneName);
    }
}
