/*
 * When ParkOK receives a vehicle object, it takes control away from the player's car, adds the
 * criminals from the game rule to the list, refreshes its get-off splines and gives them to that
 * vehicle's BusRoadInfo before calling SwatGetOffCar. It then shrinks itself to zero scale.
 * GetOffStandInLineGetReady plays the policeman's whistle, posts "StartGetOffStandInLine" after
 * half a second, and after one second starts the people walking one at a time. Each gap between
 * people comes from getNextInterval. Update waits until every listed person is active and has
 * stopped walking, then turns this object off and posts "MissionComplete".
 */
using System.Collections.Generic;
using UnityEngine;

public class FinalParkingPoint : MonoBehaviour
{
	public BusRoadInfo info;

	private int nowindex;

	private bool detect;

	public CarParkGameRule gameRule;

	public List<DancePeople> list = new List<DancePeople>();

	public DancePeople policeman;

	public float getInInterval = 2f;

	public float minGetInInterval = 1f;

	public List<CurvySpline> getOffPathCurvySpline = new List<CurvySpline>();

	private void Start()
	{
		gameRule = CarParkGameRule.instanse;
	}

	private void ParkOK(GameObject obj)
	{
		CarParkGameRule.instanse.userCar.canControl = false;
		info = obj.GetComponent<BusRoadInfo>();
		info.finalParkingPoint = this;
		list.AddRange(gameRule.GetCriminalsInCar());
		for (int i = 0; i < getOffPathCurvySpline.Count; i++)
		{
			getOffPathCurvySpline[i].RefreshImmediately(true, true, false);
		}
		info.getOffTargetUnusedPath = getOffPathCurvySpline;
		info.SwatGetOffCar();
		transform.localScale = Vector3.zero;
	}

	public void GetOffStandInLineGetReady()
	{
		policeman.PlayWhistle();
		Invoke("StartGetOffCar", 1f);
		DG.Tweening.DOVirtual.DelayedCall(0.5f, delegate
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "StartGetOffStandInLine");
		});
	}

	private void StartGetOffCar()
	{
		detect = true;
		nowindex = 0;
		// Every person is given a get-off path first, but only the first one starts walking here;
		// NextPeople starts the rest, one per interval.
		for (int i = 0; i < list.Count; i++)
		{
			list[i].WalkToTarget(info.GetAvailableGetOffPath());
		}
		list[nowindex].StartWalkToTarget();
		Invoke("NextPeople", getNextInterval());
	}

	private void NextPeople()
	{
		nowindex++;
		if (nowindex < list.Count)
		{
			list[nowindex].StartWalkToTarget();
			Invoke("NextPeople", getNextInterval());
		}
	}

	public void Skip()
	{
		CancelInvoke("NextPeople");
		for (int i = 0; i < list.Count; i++)
		{
			// People at or after nowindex have not been started yet, so they are started before
			// SkipWalk is called on everyone.
			if (i >= nowindex)
			{
				list[i].StartWalkToTarget();
			}
			list[i].SkipWalk();
		}
	}

	public float getNextInterval()
	{
		float result = getInInterval;
		// Shortens the gap when the person just started walks longer than the one before. Example:
		// getInInterval 2, minGetInInterval 1, walk times 3 then 3.5 gives 2 - 0.5 = 1.5, while 3
		// then 5 clamps the cut to 1 and gives 1. When nowindex is 0 the full interval is used.
		if (nowindex < list.Count && nowindex != 0 && list[nowindex].walkTime > list[nowindex - 1].walkTime)
		{
			result -= Mathf.Clamp(list[nowindex].walkTime - list[nowindex - 1].walkTime, 0f, result - minGetInInterval);
		}
		return result;
	}

	private void Update()
	{
		if (!detect)
		{
			return;
		}
		for (int i = 0; i < list.Count; i++)
		{
			// A single person who is inactive or still walking ends the check for this frame.
			if (!list[i].gameObject.activeSelf || list[i].walkToTarget)
			{
				return;
			}
		}
		gameObject.SetActive(false);
		enabled = false;
		UITween.HideTween("OpenBusDoor");
		NotificationCenter.DefaultCenter.PostNotification(this, "MissionComplete");
	}
}
