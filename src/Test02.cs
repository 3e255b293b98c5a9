/*
 * Logs once at start the angle in degrees between this object's forward and obj's forward.
 */
using UnityEngine;

public class Test02 : MonoBehaviour
{
	public Transform obj;

	private void Start()
	{
		Debug.Log(Vector3.Angle(transform.forward, obj.forward));
	}

	private void Update()
	{
	}
}
