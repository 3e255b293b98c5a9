using UnityEngine;
using DG.Tweening;

/// <summary>
/// Screen fade that covers a change: the method is sent to the target once the screen is covered,
/// after delay seconds of unscaled time. A null target or an empty method only fades.
/// </summary>
public class FadeEffect : MonoBehaviour
{
    public static void DoFade(float fadeTime, GameObject target, string method, float delay)
    {
        DOVirtual.DelayedCall(delay, () =>
        {
            // The target may have been destroyed during the delay.
            if (null != target && !string.IsNullOrEmpty(method))
            {
                target.SendMessage(method);
            }
        }, true);
    }
}
