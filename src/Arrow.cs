using UnityEngine;

/// <summary>
/// Guide arrow: hovers over followtarget and points at target on the ground plane. Update is
/// public so the level can turn it at once after changing the target.
/// </summary>
public class Arrow : MonoBehaviour
{
    public Transform target;

    public Transform followtarget;

    public bool isloaderTarget;

    public float height = 3;

    public void Update()
    {
        if (target == null || followtarget == null)
        {
            return;
        }

        transform.position = followtarget.position + Vector3.up * height;

        Vector3 direction = target.position - followtarget.position;
        direction.y = 0;
        // Right above the target there is no direction to point in, so the last one is kept.
        if (direction.sqrMagnitude > 0.0001f)
        {
            transform.rotation = Quaternion.LookRotation(direction);
        }
    }
}
