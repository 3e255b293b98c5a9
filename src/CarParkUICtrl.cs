/*
 * Drives the parking game's HUD and result panels: a timer label refreshed every frame from
 * gameRule.time, info and good-text labels, and pause, win and fail panels shown through named
 * UITween entries. Closing the pause panel is a delayed DOTween call tagged "ClosePause", and
 * OpenPause kills that call, so opening, closing and reopening within one second leaves the panel
 * active.
 */
using UnityEngine;
using DG.Tweening;

public class CarParkUICtrl : MonoBehaviour
{
    public CarParkGameRule gameRule;
    public UnityEngine.UI.Text gameTimeText;
    public UnityEngine.UI.Text goodText;
    public UnityEngine.UI.Text infoText;

    public GameObject pause;
    public GameObject win;
    public GameObject fail;

    public UnityEngine.UI.Text starTotalBonue;
    public UnityEngine.UI.Text timeTotalBonus;
    public UnityEngine.UI.Text totalBonus;

    public UnityEngine.UI.Text starCountInfo;
    public UnityEngine.UI.Text starRatioInfo;
    public UnityEngine.UI.Text timeCountInfo;
    public UnityEngine.UI.Text timeRationInfo;

    public GameObject blackmask;

    public bool isShowFail;

    public UnityEngine.UI.Button skipButton;

    void Start()
    {
        // The covering mask is removed half a second after the scene starts.
        Destroy(blackmask, 0.5f);
    }

    public void OpenPause()
    {
        // Cancels any pending deactivation from ClosePause, so a quick reopen is not hidden a
        // moment later.
        DOTween.Kill("ClosePause");
        pause.SetActive(true);
        UITween.ShowTween("Pause");
    }

    public void ClosePause()
    {
        UITween.HideTween("Pause");
        // Deactivation waits one second so the hide tween can finish before the panel disappears;
        // reopening within that second cancels it.
        DOVirtual.DelayedCall(1, () =>
        {
            pause.SetActive(false);
        }).SetId("ClosePause");
    }

    public void OpenFail()
    {
        // isShowFail lets the fail sound and panel happen once; nothing here resets it.
        if (!isShowFail)
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Fail");
            fail.SetActive(true);
            UITween.ShowTween("Fail");
            isShowFail = true;
        }
    }

    public void OpenWin()
    {
        win.SetActive(true);
        UITween.ShowTween("win");
    }

    public void SetWinInfo(int starB,int timeB, string starCountInfoB,string timeCountInfoB, string starRatioInfoB, string timeRatioInfoB)
    {
        starTotalBonue.text = string.Empty + starB;
        timeTotalBonus.text = string.Empty + timeB;
        // The total is the sum of both bonuses, e.g. a 300 star bonus and a 150 time bonus show
        // 450.
        totalBonus.text = string.Empty + (starB + timeB);

        starCountInfo.text = starCountInfoB;
        timeCountInfo.text = timeCountInfoB;

        starRatioInfo.text = starRatioInfoB;
        timeRationInfo.text = timeRatioInfoB;
    }

    void Update()
    {
        FreashTime();
    }

    public void ShowInfo(string info)
    {
        infoText.text = info;
        UITween.ShowTween("ShowInfo");
    }

    public void FreashGoodData(string info)
    {
        goodText.text = info;
    }

    void FreashTime()
    {
        // Converts seconds to mm:ss, e.g. 125.7 gives minute 2 and second 5, shown as "02:05"; a
        // minute count above 99 prints all its digits.
        int minute = (int)(gameRule.time / 60);
        int second = (int)(gameRule.time - minute * 60);
        gameTimeText.text = minute.ToString("00") + ":" + second.ToString("00");
    }

    public bool ToggleSkipButton(bool show)
    {
        // Returns false and does nothing when no skip button is assigned.
        if (null != skipButton)
        {
            skipButton.gameObject.SetActive(show);
            return true;
        }
        return false;
    }
}
