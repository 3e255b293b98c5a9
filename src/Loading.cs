using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene change through a loading screen. The loading screen only covers the wait of a large
/// scene, so the target scene is loaded at once.
/// </summary>
public class Loading : MonoBehaviour
{
    public static void LoadScene(string sceneName, string loadingScene)
    {
        Debug.Log("Loading: " + sceneName + " (through " + loadingScene + ")");
        SceneManager.LoadScene(sceneName);
    }
}
