/*
 * Runs a box truck's unloading sequence as a chain of callbacks. Open posts HideCollider and has
 * the AI drive the truck back to a point behind it. When it arrives, OpenContainer makes the
 * container colliders icy and tilts the container open, and the tilt's end drives the truck
 * forward. Close then tilts everything back after a hold and posts MissionComplete. The player's
 * car control is set false at each step.
 */
using UnityEngine;
using DG.Tweening;
using ExtensityMethodLibrary;
using System.Collections.Generic;

public class TruckAni : MonoBehaviour
{
	public Transform container;
	public Transform backCover;
	public bool isOpen;
	public float animationTime = 1.5f;
	public bool hideBackCover = true;
	public float keepContainerOpenDuration = 2;
	public Vector3 containerTargetRotation;
	public Vector3 backCoverTargetRotation;
	public Vector3 containerCloseRotation=Vector3.zero;
	public Vector3 backCoverCloseRotation=Vector3.zero; 
	public Vector3 obj01TargetRotation;
	public float objTargetScale_y;
	// Action
	public float aiActionDelay = 1.0f;
	public float moveForwardOffset;
	public float moveBackwardOffset=2f;
	public Transform targetPosition;
	public VehiclePositionAiControl aiControl;
	public List <Collider>containerCollider=new List<Collider>();
	public PhysicMaterial icePhysicMaterial;

	void Awake ()
	{

	}

	void Start ()
	{

	}

	void Update ()
	{

	}

	[ContextMenu("GetContainerColliderList")]
	public void GetContainerColliderList()
	{
		// Clearing first stops repeated menu use from adding duplicates, and by default
		// GetComponentsInChildren skips inactive children.
		containerCollider.Clear ();
		containerCollider.AddRange(container.gameObject.GetComponentsInChildren<Collider>());

	}

	public void SetIceCollider()
	{
		// Works only on the cached list, so it needs GetContainerColliderList first, and an empty
		// list changes nothing.
		for (int i = 0; i < containerCollider.Count; i++)
		{
			containerCollider [i].material = icePhysicMaterial;
		}
	}
	public void CarMoveBackward()//箱车开始卸货之前倒退
	{
		// Detaching keeps the target fixed while the truck drives toward it.
		targetPosition.parent = null;
		// Offset 2 with the truck at z 10 facing +z puts the target at z 8.
		targetPosition.position = transform.position-transform.forward*moveBackwardOffset;
		CarParkGameRule.instanse.userCar.canControl = false;
		aiControl.BeginMoveTargetPosition(targetPosition, aiControl.pointCondition, OpenContainer);
	}

	[ContextMenu("Open")]
	public void Open()
	{ 
		NotificationCenter.DefaultCenter.PostNotification(this, "HideCollider");
		CarMoveBackward ();
	}

	public void OpenContainer ()
	{  
		CarParkGameRule.instanse.userCar.canControl = false;

		GameObject.Find ("GoodTriger").GetComponent<GoodTriger> ().Dao(icePhysicMaterial);
		SetIceCollider ();
		//Open
		container.DOLocalRotate (containerTargetRotation, animationTime)
			.OnComplete (CarMoveForward); 
		// The back cover is either disabled at once or rotated open alongside the container.
		if (hideBackCover) {


			backCover.gameObject.SetActive (false);
		} else {

			backCover.DOLocalRotate (backCoverTargetRotation, animationTime);
		}

		if(GameObject.Find("TuiBan"))
		{
			// If TuiBan exists, it is scaled to one over animationTime, starting after
			// aiActionDelay.
			GameObject.Find("TuiBan").transform.DOScale(Vector3.one,animationTime).SetEase(Ease.Linear).SetDelay(aiActionDelay);
		}
		isOpen = true;
	}
	void OpenComplete ()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "MissionComplete");
	}
	public void CarMoveForward ()
	{
		targetPosition.parent = null;
		targetPosition.position = transform.position+transform.forward*moveForwardOffset;
		CarParkGameRule.instanse.userCar.canControl = false;
		// The forward drive starts aiActionDelay after the container finishes tilting, and Close
		// runs when the truck arrives.
		DOVirtual.DelayedCall (aiActionDelay, ()=>{aiControl.BeginMoveTargetPosition(targetPosition, aiControl.pointCondition, Close);} );
	}

	void Close ()
	{
		//Close
		container.DOLocalRotate (containerCloseRotation, animationTime).SetDelay (keepContainerOpenDuration);  
		// Both tweens wait keepContainerOpenDuration, and only the back cover tween has
		// CloseComplete attached.
		backCover.DOLocalRotate (backCoverCloseRotation, animationTime).SetDelay (keepContainerOpenDuration).OnComplete(CloseComplete); 
		isOpen = false;
		CarParkGameRule.instanse.userCar.canControl = false;
	}

	void CloseComplete ()
	{

		NotificationCenter.DefaultCenter.PostNotification(this, "MissionComplete");
	}

}
