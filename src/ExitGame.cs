/*
 * A quit dialog that records itself as the static instance on Awake; Yes quits the application,
 * and No destroys it, after which Unity's null comparison makes Exsit return false.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour 
{
    static ExitGame instance = null;

    public static ExitGame GetInstance()
    {
        return instance;
    }

    public static bool Exsit()
    {
        return null != instance;
    }

    void Awake()
    {
        instance = this;
    }


    void Start()
    {
    }

    public void Yes()
    {
        Application.Quit();
    }

    public void No()
    {
        GameObject.Destroy(this.gameObject);
    }
}
