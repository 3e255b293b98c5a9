using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A stat bar of two images over one scale: fullImage shows the value at the top level, nowImage
/// the current value, both as a share of max.
/// </summary>
public class ImageSlot : MonoBehaviour
{
    public Image fullImage;
    public Image nowImage;

    float max = 1;

    public void Init(float max, float full)
    {
        this.max = max;
        if (null != fullImage)
        {
            fullImage.fillAmount = GetRatio(full);
        }
    }

    public void FreshInfo(float now)
    {
        if (null != nowImage)
        {
            nowImage.fillAmount = GetRatio(now);
        }
    }

    float GetRatio(float value)
    {
        if (max <= 0)
            return 0;
        return Mathf.Clamp01(value / max);
    }
}
