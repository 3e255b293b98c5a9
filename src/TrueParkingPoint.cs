/*
 * While active, each frame checks that both sensors have held a car longer than stopTime and that
 * the car's sideways offset from this point is below offset_x. If the two yaws also agree within
 * 20 degrees, it deactivates and starts the conveyor.
 */
using UnityEngine;

public class TrueParkingPoint : ParkingPointBase
{
	private void Awake()
	{
		base.Awake();
	}

	private void Start()
	{
		base.Start();
	}

	private void Update()
	{
		if (isActive && cube01.time > stopTime && cube02.time > stopTime && Mathf.Abs(CarParkGameRule.instanse.userCar.transform.InverseTransformPoint(mTransform.position).x) < offset_x)
		{
			// eulerAngles run from 0 to 360, so the gap wraps: 350 against 5 gives 345, which is
			// above 340 and counts as aligned.
			float yawGap = Mathf.Abs(mTransform.eulerAngles.y - cube02.hitObject.transform.eulerAngles.y);
			if (yawGap < 20f || yawGap > 340f)
			{
				isActive = false;
				TransmissionControl.GetInstance().StartTransmit();
			}
		}
	}
}
