/*
 * Plays the "Shake" UI tween whenever Shake is called.
 */
using UnityEngine;

public class BuYcarShakeButton : MonoBehaviour
{

    void Start()
    {
        
    }
    public void Shake()
    {
        UITween.ShowTween("Shake");
    }
}
