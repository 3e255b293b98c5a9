using UnityEngine;

/// <summary>
/// Short tips for the player. A tip always goes to the log, and to the scene's MessageBox panel,
/// when there is one, for showTime seconds of unscaled time.
/// </summary>
public class MessageBox : MonoBehaviour
{
    public UnityEngine.UI.Text text;

    public float showTime = 2;

    float hideTime;

    public static void ShowTip(string tip)
    {
        Debug.Log("Tip: " + tip);

        MessageBox[] boxes = Resources.FindObjectsOfTypeAll<MessageBox>();
        for (int i = 0; i < boxes.Length; i++)
        {
            if (null != boxes[i])
            {
                boxes[i].Show(tip);
                break;
            }
        }
    }

    void Show(string tip)
    {
        if (null != text)
        {
            text.text = tip;
        }
        hideTime = Time.unscaledTime + showTime;
        gameObject.SetActive(true);
    }

    void Update()
    {
        if (Time.unscaledTime >= hideTime)
        {
            gameObject.SetActive(false);
        }
    }
}
