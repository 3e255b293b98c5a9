using UnityEngine;

/// <summary>
/// The control type chosen on the help screen, kept in PlayerPrefs under "ButtonType". The cover
/// lets the player into the garage only once a type has been chosen.
/// </summary>
public class CtrlChoose : MonoBehaviour
{
    const string buttonTypeKey = "ButtonType";

    public UnityEngine.UI.Text chooseText;

    public static int GetButtonType(int defaultType)
    {
        return PlayerPrefs.GetInt(buttonTypeKey, defaultType);
    }

    void OnEnable()
    {
        FreshText();
    }

    public void OnChoose(int buttonType)
    {
        PlayerPrefs.SetInt(buttonTypeKey, buttonType);
        FreshText();
    }

    void FreshText()
    {
        if (null != chooseText)
        {
            int buttonType = GetButtonType(-1);
            chooseText.text = buttonType == -1 ? "Choose a control type" : "Control type: " + buttonType;
        }
    }
}
