/*
 * Shows the player's money in a label refreshed every half second from Main's user data, and sets
 * the add-money button and its background by the current scene. Also holds a static helper that
 * inserts group separators into a number string.
 */
using UnityEngine;
using DG.Tweening;

public class Coins : MonoBehaviour 
{
	public UnityEngine.UI.Text text;
    public UnityEngine.UI.Button addButton;

    public UnityEngine.UI.Image bg;
    public Sprite normalSprite;
    public Sprite disableAddButtonSprite;

    public string disableAddButtonSceneName = "Shop";

    void Start()
    {
        // The button is disabled and the alternate background used only in the scene named by
        // disableAddButtonSceneName; bg is written in both branches, so it must be assigned.
        if (null != addButton && (Application.loadedLevelName == disableAddButtonSceneName))
        {
            addButton.enabled = false;
            bg.sprite = disableAddButtonSprite;
        }
        else
        {
            if (null != addButton)
                addButton.enabled = true;
            bg.sprite = normalSprite;
        }
        InvokeRepeating("FreashCoins", 0.01f, 0.5f);
    }
			
	void FreashCoins ()
	{
		text.text = string.Empty + Main.Sington().GetUserData().money;
	}

	public void OnShop ()
	{
		ChangeScene.StartChange("Shop",2);
	}

    /// <summary>
    /// Walks the integer part right to left and inserts a separator after every
    /// targetSeparatedCount digits; inserting at i leaves the lower indices still to visit
    /// unchanged. Example: "1234567" gets commas at index 4 and then 1, giving "1,234,567"; for
    /// "1234.5" the digits after the dot are skipped, giving "1,234.5". The i != 0 check stops
    /// "123456" from getting a leading comma.
    /// </summary>
    public static string ToSeparatedNumber(string targetString, int targetSeparatedCount = 3, string targetSeparatedString = ",")
    {
        string result = targetString;
        int separatedCount = 0;
        //find the index of the last '.', if not found, use targetString.Length
        int lastDotIndex = targetString.LastIndexOf(".");
        if (-1 == lastDotIndex)
            lastDotIndex = targetString.Length;

        for (int i = lastDotIndex - 1; i >= 0; i--)
        {
            separatedCount++;
            if (0 == separatedCount % targetSeparatedCount && 0 != separatedCount && 0 != i)
            {
                Debug.Log("temp : " + separatedCount.ToString() + " Index : " + i.ToString());
                result = result.Insert(i, targetSeparatedString);
            }
        }
        Debug.Log("OldCount");
        return result;
    }
}
