using UnityEngine;

/// <summary>
/// The question panel of the menus: AddInfo shows a question, Yes sends yesMethod to the target
/// and No sends noMethod when one is given. Both close the panel first, so the method may ask a
/// new question. The panel starts hidden, so it is found among inactive objects too.
/// </summary>
public class InfoWindowsCtrl : MonoBehaviour
{
    public UnityEngine.UI.Text infoText;
    public GameObject noButton;

    GameObject target;
    string yesMethod = string.Empty;
    string noMethod = string.Empty;

    static InfoWindowsCtrl instance = null;

    static InfoWindowsCtrl GetInstance()
    {
        if (null == instance)
        {
            InfoWindowsCtrl[] all = Resources.FindObjectsOfTypeAll<InfoWindowsCtrl>();
            for (int i = 0; i < all.Length; i++)
            {
                if (null != all[i])
                {
                    instance = all[i];
                    break;
                }
            }
        }
        return instance;
    }

    /// <summary>
    /// With onlyYes the No button is hidden, for a notice that needs no choice.
    /// </summary>
    public static void AddInfo(GameObject target, string info, string yesMethod, bool onlyYes, string noMethod)
    {
        GetInstance().Show(target, info, yesMethod, onlyYes, noMethod);
    }

    public static void ClearInfo()
    {
        InfoWindowsCtrl window = GetInstance();
        if (null != window)
        {
            window.Close();
        }
    }

    void Show(GameObject target, string info, string yesMethod, bool onlyYes, string noMethod)
    {
        this.target = target;
        this.yesMethod = yesMethod;
        this.noMethod = noMethod;
        if (null != infoText)
        {
            infoText.text = info;
        }
        if (null != noButton)
        {
            noButton.SetActive(!onlyYes);
        }
        gameObject.SetActive(true);
    }

    void Close()
    {
        target = null;
        yesMethod = string.Empty;
        noMethod = string.Empty;
        gameObject.SetActive(false);
    }

    public void Yes()
    {
        Answer(yesMethod);
    }

    public void No()
    {
        Answer(noMethod);
    }

    // The panel closes first, so the answer's method may open it again.
    void Answer(string method)
    {
        GameObject answerTarget = target;
        Close();
        if (null != answerTarget && !string.IsNullOrEmpty(method))
        {
            answerTarget.SendMessage(method);
        }
    }
}
