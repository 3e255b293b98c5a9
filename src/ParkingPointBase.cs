/*
 * Holds the settings that parking points share: an active flag, two StopCube sensors, the time a
 * car must stay in both, and a sideways tolerance. Start hides the sensors' meshes unless
 * isShowCube is set.
 */
using DG.Tweening;
using UnityEngine;

public class ParkingPointBase : MonoBehaviour
{
	[HideInInspector]
	public Transform mTransform;

	public bool isActive;

	public StopCube cube01;

	public StopCube cube02;

	public float stopTime = 0.3f;

	public float offset_x = 0.4f;

	public bool isShowCube;

	public void Awake()
	{
		mTransform = transform;
	}

	public void Start()
	{
		if (!isShowCube)
		{
			cube01.GetComponent<MeshRenderer>().enabled = false;
			cube02.GetComponent<MeshRenderer>().enabled = false;
		}
	}
}
