using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Shows and hides a UI object by scaling it, found by the name of its object. Lookups include
/// inactive objects, so a panel that starts hidden can be shown. Tweens run on unscaled time, so
/// panels still open while the game is paused.
/// </summary>
public class UITween : MonoBehaviour
{
    public bool isShow;

    public float duration = 0.3f;

    static int tweenCount = 0;
    string tweenId;

    string TweenId
    {
        get
        {
            if (string.IsNullOrEmpty(tweenId))
            {
                tweenCount++;
                tweenId = "UITween" + tweenCount;
            }
            return tweenId;
        }
    }

    static List<UITween> GetTweens(string name)
    {
        List<UITween> result = new List<UITween>();
        UITween[] all = Resources.FindObjectsOfTypeAll<UITween>();
        for (int i = 0; i < all.Length; i++)
        {
            if (null != all[i] && all[i].gameObject.name == name)
            {
                result.Add(all[i]);
            }
        }
        return result;
    }

    public static void ShowTween(string name)
    {
        GetTweens(name).ForEach(tween => tween.Show());
    }

    public static void HideTween(string name)
    {
        GetTweens(name).ForEach(tween => tween.Hide());
    }

    public static void SetTweenShow(string name)
    {
        GetTweens(name).ForEach(tween => tween.SetShow());
    }

    public static void SetTweenHide(string name)
    {
        GetTweens(name).ForEach(tween => tween.SetHide());
    }

    void Show()
    {
        DOTween.Kill(TweenId, false);
        gameObject.SetActive(true);
        isShow = true;
        transform.DOScale(Vector3.one, duration).SetUpdate(true).SetId(TweenId);
    }

    // The object stays active while hidden; only its scale goes to zero.
    void Hide()
    {
        DOTween.Kill(TweenId, false);
        isShow = false;
        transform.DOScale(Vector3.zero, duration).SetUpdate(true).SetId(TweenId);
    }

    void SetShow()
    {
        DOTween.Kill(TweenId, false);
        gameObject.SetActive(true);
        isShow = true;
        transform.localScale = Vector3.one;
    }

    void SetHide()
    {
        DOTween.Kill(TweenId, false);
        isShow = false;
        transform.localScale = Vector3.zero;
    }
}
