using UnityEngine;
using ExtensityMethodLibrary;

public class CameraRotate : MonoBehaviour {
    public float speed = 10;
	// Use this for initialization
	void Start () 
    {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Spins about Y at speed degrees per second.
        transform.Rotate(0,speed*Time.deltaTime,0);
	}
}
