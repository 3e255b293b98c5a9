/*
 * Runs the boarding of criminals at one bus stop. CreateCriminal trims the stock heap's start
 * splines to the requested count and spawns one random criminal at the end of each. ParkOK links
 * the parked bus, whose swat get off and later call StartStandInLineGetReady. StartGetInCar then
 * sends the criminals onto the bus one at a time, with NextPeople chained on getNextInterval
 * timings. Update waits until every criminal is inactive, then disables this mission and has the
 * bus take its swat back in; Skip cuts the staggered timings short.
 */
using DG.Tweening;
using ExtensityMethodLibrary;
using UnityEngine;
using System.Collections.Generic;

public class BusParkMission : MonoBehaviour
{
    public StandInLine targetGetInStand;
    
    /// <summary>
    /// bus road info
    /// </summary>
    public BusRoadInfo info;

    /// <summary>
    /// now index
    /// </summary>
    public int nowindex;

    /// <summary>
    /// Set by StartGetInCar; Update checks for completion only after that.
    /// </summary>
    public bool detect;

    public List<DancePeople> usedCriminalPrefabs;

    public CriminalLoader criminalLoader;

    public int targetCriminalCount;

    public int currentGetInCount;

    public StartPointStockHeap missionStockHeap;

    public ParkArea currentParkArea;

    ///// <summary>
    ///// 是否允许人物提前去排队
    ///// </summary>
    public bool inGetInState = false;

    public float getInInterval = 2f;

    public float minGetInInterval = 0.5F;
    public bool skipSwatGetOffState;

    public bool inSkipState;//某些时候要取消掉cops的等待状态

    /// <summary>
    /// Spawned criminals in spawn order; the index also selects each one's start spline and its
    /// turn to walk.
    /// </summary>
    public List<DancePeople> list = new List<DancePeople>();

    /// <summary>
    /// Pool of prefabs to pick from; filled from criminalLoader when empty, and nothing is removed
    /// from it here.
    /// </summary>
    public List<DancePeople> criminalPrefabs = new List<DancePeople>();

    void Start()
    {
        // Any inspector value below 1 second is raised to 1.
        if (minGetInInterval <1f)
        {
            minGetInInterval = 1;
        }
        skipSwatGetOffState = true;
        currentParkArea = gameObject.GetComponent<ParkArea>();
    }
    /// <summary>
    /// create criminal
    /// </summary>
    public void CreateCriminal(int targetCount)
    {
        // The requested count is clamped to the number of start splines. The loop has no
        // increment: it removes index i until the count drops to the target, so 5 splines and a
        // target of 3 destroy the entries at 3 and 4.
        targetCriminalCount = Mathf.Clamp(targetCount, 0, missionStockHeap.startPositionCurvySpline.Count);

        //存在多余没又使用的开始点

        for (int i = targetCriminalCount; i <missionStockHeap.startPositionCurvySpline.Count;)
        {
            Destroy(missionStockHeap.startPositionCurvySpline[i].gameObject);
            missionStockHeap.startPositionCurvySpline.RemoveAt(i);
        }

        for (int i = 0; i < missionStockHeap.startPositionCurvySpline.Count; i++)
        {
            // Refreshes the remaining splines before their control points are read for spawn
            // positions.
            missionStockHeap.startPositionCurvySpline[i].RefreshImmediately(true, true, false);
        }

        for (int i = 0; i < missionStockHeap.startPositionCurvySpline.Count; i++)
        {
            if (criminalPrefabs.Count < 1)
            {
                criminalPrefabs.AddRange(criminalLoader.criminalPrefabs);
            }

            // Random.Range(0, n × 100) % n gives an index from 0 to n − 1; with 3 prefabs the
            // range 0–299 maps to 0, 1 or 2.
            var criminalPrefab = criminalPrefabs[Random.Range(0, criminalPrefabs.Count * 100) % criminalPrefabs.Count];

            var criminal = Instantiate(criminalPrefab);
    
            criminal.inGetOnState = false;
            
            criminal.PlayStand();

            // Each criminal stands at the last visible control point of its spline, keeping only
            // that point's yaw.
            criminal.transform.position = missionStockHeap.startPositionCurvySpline[i].LastVisibleControlPoint.Transform
                .position;

            criminal.transform.rotation =
                Quaternion.Euler(0,
                    missionStockHeap.startPositionCurvySpline[i].LastVisibleControlPoint.Transform.rotation.eulerAngles.y,
                    0);

            list.Add(criminal);

        }

        // Null entries are removed from the stand's spline list before it fills its target
        // positions.
        ExtensityMethod.ClearNullItem(ref missionStockHeap.targetGetInStand.positionCurvySpline);
        missionStockHeap.targetGetInStand.FillTargetPosition();
    }

    private void ParkOK(GameObject obj)
    {
        // Takes control from the player and links the bus found on obj. The stand is moved to the
        // parent first, so scaling this transform to zero doesn't shrink it; the bus keeps a
        // reference back so it can start the line once the swat are off.
        CarParkGameRule.instanse.userCar.canControl = false;

        info = obj.GetComponent<BusRoadInfo>();
        targetGetInStand.transform.parent = transform.parent;
        transform.localScale=Vector3.zero;

        info.currentParkingMission = this;

        info.SwatGetOffCar();
    }

    public void StartStandInLineGetReady()
    {
        StartStandInLine();
    }

    private void StartStandInLine()
    {
        // Marks the line phase; StartGetInCar reads it to delay the first walker by 0.5 s, and
        // Skip(true) only acts during it.
        inGetInState = true;
        NotificationCenter.DefaultCenter.PostNotification(this, "StartStandInLine");


    }

    public void StartGetInCar()
    {
        detect = true;

        CarParkGameRule.instanse.ShowSkipButton();

        nowindex = 0;
        // Every criminal gets its path first, but only index 0 starts now; NextPeople starts the
        // rest one by one.
        for (int i = 0; i < list.Count; i++)
        {

            list[i].WalkToTarget(GetGetInPath(i, false), false, true, false, true);
        }

        if (inGetInState)
        {
            DOVirtual.DelayedCall(0.5f, delegate { list[nowindex].StartWalkToTarget(); });
        }
        else
        {
            list[nowindex].StartWalkToTarget();
        }
        Invoke("NextPeople", getNextInterval());

        inGetInState = false;
    }

    public void SetToStartGetInCarReadyState()
    {
 
    }

    /// <summary>
    /// In line, returns the start spline's control points except the first. Otherwise returns bus
    /// points: a criminal at or ahead of the last bus point (local z ≥ 0) also gets the first
    /// getInInversePointCount points. With 5 points and a count of 2, that is points 0–4 from the
    /// front and 2–4 from behind.
    /// </summary>
    public Transform[] GetGetInPath(int index, bool inLine)
    {
        List<Transform> tmparrays = new List<Transform>();


        if (inLine)
        {
            for (int i = 0; i < missionStockHeap.startPositionCurvySpline[index].ControlPointCount; i++)
          {
              if (i == 0)
              {
                  continue;
              }
                tmparrays.Add(missionStockHeap.startPositionCurvySpline[index].ControlPoints[i].Transform);
            } 
        }
        else
        {
            var inverseGetInPoint = info.list[info.list.Length - 1].InverseTransformPoint(list[index].transform.position);
            if (inverseGetInPoint.z < 0)
            {
                //in inverse 
            }
            else
            {
                for (int i = 0; i < info.list.Length && i < info.getInInversePointCount; i++)
                {
                    tmparrays.Add(info.list[i]);
                }
            }


            for (int i = info.getInInversePointCount; i < info.list.Length; i++)
            {
                tmparrays.Add(info.list[i]);
            }
        }




        return tmparrays.ToArray();
    }

    /// <summary>
    /// Orders criminals by hierarchy sibling index for List.Sort; the result is negative when a
    /// comes first.
    /// </summary>
    public static int ComparentDencePeople(DancePeople a, DancePeople b)
    {
        return a.transform.GetSiblingIndex() - b.transform.GetSiblingIndex();
    }

    private void NextPeople()
    {
        // The chain ends once the index passes the last criminal.
        nowindex++;

        if (nowindex < list.Count)
        {
            list[nowindex].StartWalkToTarget();
            Invoke("NextPeople", getNextInterval());
        }
    }

    public int CaculateCriminalInCarCound()
    {
        // Recounts from zero the criminals now inside the bus and caches the result in
        // currentGetInCount.
        currentGetInCount = 0;

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].CurrentIsInSideOfTheBus())
            {
                currentGetInCount++;
            }
        }

        return currentGetInCount;
    }

    public void Skip(bool skipAll = false)
    {
        // Pending timed starts are cancelled first, so the rest of the method can't double-start
        // anyone.
        CancelInvoke("NextPeople");
        CancelInvoke("StartStandInLine");

        // During the line phase a full skip starts boarding at once, then calls Skip again 0.1 s
        // later without skipAll to finish every walk.
        if (skipAll&&inGetInState)
        {
            nowindex = 0;

            // Kills tweens with the "StartStandInLine" id without completing them.
            DOTween.Kill("StartStandInLine",false);

            this.inGetInState = false;

            SetToStartGetInCarReadyState();

            StartGetInCar();

            DOVirtual.DelayedCall(0.1f, () => { Skip(); });

            inSkipState = skipAll;
        }
        else
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (i <= nowindex)
                {
                 
                }
                else
                {
                    // Criminals not yet started are started now, so that SkipWalk acts on a walk
                    // that is already running.
                    list[i].StartWalkToTarget();
                }
          
                list[i].SkipWalk();
            }

            if (!inGetInState)
            {
                // Outside the line phase the swat at the stand are hidden and the skip is recorded
                // for Update.
                missionStockHeap.targetGetInStand.HideSwat();

                inSkipState = true;
            }
        }

 
    }


    /// <summary>
    /// Shortens the base interval by how much longer the current walker's walkTime is than the
    /// previous one's, but never below minGetInInterval. With 2 and 1, walk times of 3 then 5.5
    /// give a difference of 2.5, clamped to 1, so the result is 1.
    /// </summary>
    public float getNextInterval()
    {
        var result = getInInterval;
        if (nowindex < list.Count)
        {
            if (nowindex != 0)
            {
                if (list[nowindex].walkTime> list[nowindex - 1].walkTime)
                {
                    result -= Mathf.Clamp(list[nowindex].walkTime - list[nowindex - 1].walkTime, 0, result- minGetInInterval);
                }
            }
        }

        return result;
    }

    void Update()
    {
        if (detect)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].gameObject.activeSelf)
                {
                    // Any criminal still active means boarding isn't finished, so nothing else
                    // runs this frame.
                    return;
                }
            }

            // Disabling itself makes this run only once; the swat then get back in, and their walk
            // is skipped too if this mission was skipped.
            gameObject.SetActive(false);
            this.enabled = false;

            info.SwatGetInCar();
            
            if (inSkipState&& skipSwatGetOffState)
            {
                info.SkipSwatWalk(true);
            }
        }
    }
}
