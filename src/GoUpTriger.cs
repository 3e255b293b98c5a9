/*
 * Lets the V and C keys play the ride sound and start a fade that names DoRide or DoUnRide. These
 * toggle the linked car's VehicleController.isCanUse and post "RideCar" or "UnRideCar", with this
 * trigger stored under the "RideCar" key. havePeople follows trigger enters and exits.
 */
using UnityEngine;
using System.Collections;

public class GoUpTriger : MonoBehaviour
{
    public GameObject car;

    public bool havePeople;
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.V))
        {
            FadeEffect.DoFade(1, this.gameObject, "DoRide", 0.5f);
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Ride");
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            FadeEffect.DoFade(1, this.gameObject, "DoUnRide", 0.5f);
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Ride");
        }
    }

    private void DoUnRide()
    {

        Hashtable data = new Hashtable();
        data.Add("RideCar", this);
        // Control is switched off before the UnRideCar notification, just as DoRide enables it
        // before posting RideCar, so observers see the new state.
        car.GetComponent<VehicleController>().isCanUse = false;
        NotificationCenter.DefaultCenter.PostNotification(this, "UnRideCar", data);
    }

    private void DoRide()
    {
        car.GetComponent<VehicleController>().isCanUse = true;
        Hashtable data = new Hashtable();
        data.Add("RideCar", this);
        NotificationCenter.DefaultCenter.PostNotification(this, "RideCar", data);
    }

    /// <summary>
    /// Any collider sets the flag; no count is kept, so the latest enter or exit decides it.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        havePeople = true;
    }

    void OnTriggerExit(Collider other)
    {
        havePeople = false;
    }
}
