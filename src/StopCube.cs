/*
 * Records the rigidbody object of the last "TriggerPatking" collider to enter this trigger, and
 * how long such colliders have stayed inside. The time is reset when one of them leaves.
 */
using UnityEngine;

public class StopCube : MonoBehaviour
{
	[HideInInspector]
	public float time;

	public GameObject hitObject;

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "TriggerPatking")
		{
			hitObject = other.attachedRigidbody.gameObject;
		}
	}

	private void OnTriggerStay(Collider other)
	{
		if (other.tag == "TriggerPatking")
		{
			// Adds one physics step for each tagged collider inside, so two overlapping tagged
			// colliders count up twice as fast.
			time += Time.fixedDeltaTime;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.tag == "TriggerPatking")
		{
			time = 0f;
		}
	}
}
