/*
 * Trigger zone that shows a guide arrow while the Player-tagged object is inside and hides it and
 * the exit on leaving. ChangeTargetToExit points the arrow at the exit object and shows it. The
 * first exit also shows a level tip 2 s later, guarded by hasShowTip.
 */
using DG.Tweening;
using UnityEngine;

public class ArrowTriger : MonoBehaviour
{
    public GameObject arrow;

    private Arrow arrowComponent;

    public GameObject exit;

    public bool hasShowTip;


    /// <summary>
    /// Finds the Arrow component on the arrow object on first use and caches it.
    /// </summary>
    public Arrow GetArrowComponent
    {
        get
        {
            if (arrowComponent == null)
            {
                arrowComponent = arrow.GetComponent<Arrow>();
            }

            return arrowComponent;
        }
    }

    void Start()
    {
    }

    public void ChangeTargetToExit()
    {
        GetArrowComponent.target = exit.transform;
        exit.SetActive(true);
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (!hasShowTip)
            {
                // The delay follows Time.timeScale, because ignoreTimeScale is false.
                DOVirtual.DelayedCall(2f, delegate { CarParkGameRule.instanse.ShowLevelTip2_2(); }, false);
                hasShowTip = true;
            }

            // Leaving the zone hides both the arrow and the exit; coming back shows the exit again
            // when the arrow points at it.
            arrow.SetActive(false);
            exit.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            arrow.SetActive(true);
            // The exit reappears only if ChangeTargetToExit has already pointed the arrow at it.
            if (GetArrowComponent.target == exit.transform) exit.SetActive(true);
        }
    }
}
