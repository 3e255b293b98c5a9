using UnityEngine;
using System;

/// <summary>
/// The daily bonus panel of the garage. The day of the last claim is kept in PlayerPrefs, so the
/// panel shows once a day; claiming adds bonus coins and closes it.
/// </summary>
public class DailyBonusCtrl : MonoBehaviour
{
    const string dayKey = "DailyBonusDay";

    public int bonus = 100;

    public UnityEngine.UI.Text bonusText;

    static string Today()
    {
        return DateTime.Now.ToString("yyyyMMdd");
    }

    public static bool IsGot()
    {
        return PlayerPrefs.GetString(dayKey, string.Empty) == Today();
    }

    void OnEnable()
    {
        if (null != bonusText)
        {
            bonusText.text = "+" + bonus;
        }
    }

    public void OnGetBonus()
    {
        // A second click on the same day grants nothing.
        if (!IsGot())
        {
            Main.Sington().GetUserData().money += bonus;
            PlayerPrefs.SetString(dayKey, Today());
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Buy");
        }

        gameObject.SetActive(false);
    }
}
