using System;
using UnityEngine;

/// <summary>
/// Drives its vehicle in a straight line to a target point, without turning (so it can back up),
/// and calls back once it is within the arrival distance.
/// </summary>
public class VehiclePositionAiControl : MonoBehaviour
{
	/// <summary>
	/// Arrival distance on the ground plane.
	/// </summary>
	public float pointCondition = 0.1f;

	public float speed = 2f;

	public bool isMoving;

	private Transform target;

	private float arriveDistance;

	private Action onArrive;

	private Rigidbody vehicleRigidbody;

	public void BeginMoveTargetPosition(Transform targetPosition, float condition, Action arriveCallback)
	{
		target = targetPosition;
		arriveDistance = condition;
		onArrive = arriveCallback;
		isMoving = true;
		vehicleRigidbody = GetComponent<Rigidbody>();
	}

	private void Update()
	{
		if (!isMoving)
		{
			return;
		}
		if (target == null)
		{
			isMoving = false;
			return;
		}
		// The body is moved by hand, so it must not drift with its own velocity meanwhile.
		if (vehicleRigidbody != null)
		{
			vehicleRigidbody.velocity = Vector3.zero;
			vehicleRigidbody.angularVelocity = Vector3.zero;
		}
		Vector3 offset = target.position - transform.position;
		offset.y = 0f;
		float distance = offset.magnitude;
		float step = speed * Time.deltaTime;
		if (distance - step <= arriveDistance)
		{
			// Close enough: the last step ends on the target and hands over.
			transform.position += offset;
			isMoving = false;
			Action callback = onArrive;
			onArrive = null;
			if (callback != null)
			{
				callback();
			}
			return;
		}
		transform.position += offset.normalized * step;
	}
}
