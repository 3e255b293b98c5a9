// Plain stand-in of the car controller of the Realistic Car Controller package: the host does the
// driving; the game only switches canControl and reaches the car's Rigidbody.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl = true;

    Rigidbody body;

    public Rigidbody Rigidbody
    {
        get
        {
            if (body == null)
                body = GetComponent<Rigidbody>();
            return body;
        }
    }
}
