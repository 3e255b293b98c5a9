using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using ExtensityMethodLibrary;
using UnityEngine;

public class BusRoadInfo : MonoBehaviour
{
    /// <summary>
    /// Boarding points in order; BusParkMission adds the first getInInversePointCount of them only
    /// for criminals coming from the front.
    /// </summary>
    public Transform[] list;

    public Transform[] getOffPathStart;

    public int nowindex=0;

    public int getInInversePointCount = 2;
    /// <summary>
    /// 由BusParkMission 传递用于触发下车的特效
    /// </summary>
    public BusParkMission currentParkingMission;

    public FinalParkingPoint finalParkingPoint;


    public float getInInterval=2f;


    public float minGetInInterval = 0.75f;

    public bool inGetInState = true;

    public List<DancePeople> swatLists = new List<DancePeople>();

    public List<Transform> swatTargetGetOffPositionLists=new List<Transform>();


    public List<CurvySpline> getOffTargetUnusedPath = new List<CurvySpline>();
    public List<CurvySpline> getOffTargetUsedPath = new List<CurvySpline>();

    void Start()
    {
        for (int i = 0; i < swatLists.Count; i++)
        {
            // The swat wait at the first get-off point at 1% scale and stay active after boarding.
            swatLists[i].transform.position = getOffPathStart[0].transform.position;
            swatLists[i].disableObjectWhenFinishGetOn = false;
            swatLists[i].transform.localScale = Vector3.one * 0.01f;
        }
    }


    public Transform[] GetAvailableGetOffPath()
    {
        List<Transform> result=new List<Transform>();
        result.AddRange(getOffPathStart);
        // Takes the first unused spline out of the pool, so at least one must remain; the result
        // is the start points followed by that spline's control points.
        var path=getOffTargetUnusedPath[0];
        getOffTargetUnusedPath.Remove(path);

        for (int i = 0; i < path.ControlPointCount; i++)
        {
            result.Add(path.ControlPoints[i].Transform);
        }


        return result.ToArray() ;
    }

    public void SwatGetOffCar()
    {
        CarParkGameRule.instanse.ToggleActionCameraView(ActionFlags.GetInOrGetOut);
        inGetInState = false;

        UITween.ShowTween("OpenBusDoor");
        for (int i = 0; i < swatLists.Count; i++)
        {
            // Every member gets its path, the first starts now, and NextPeople chains the rest.
            swatLists[i].WalkToTarget(GetSwatPath(i,false),false,false,false,false);
        }

        nowindex = 0;
        swatLists[nowindex].StartWalkToTarget();
        Invoke("NextPeople", getNextInterval());
    }

    public void SkipSwatWalk(bool skipAll = false)
    {
        CancelInvoke("NextPeople");

        // A full skip while getting off switches straight to boarding and calls this again 0.1 s
        // later to fast-finish; otherwise pending members are started, every walk is skipped, and
        // the sequence is finished at once.
        if (skipAll && !inGetInState)
        {
            nowindex = 0;

            DOTween.Kill("StartStandInLine", false);

            this.inGetInState = true;

            SwatGetInCar();

            DOVirtual.DelayedCall(0.1f, () => { SkipSwatWalk(); });


        }
        else
        {
            for (int i = 0; i < swatLists.Count; i++)
            {
                if (i <= nowindex)
                {
                 
                }
                else
                {
                    swatLists[i].StartWalkToTarget();
                }

                swatLists[i].SkipWalk();
            }

            FinishSwatWalk();
            
            CarParkGameRule.instanse.ToggleActionCameraView(ActionFlags.None);
        }
     


       
    }

    public void SwatGetOffCarFinish()
    {
        if (currentParkingMission != null)
        {
            currentParkingMission.StartStandInLineGetReady();
        }
        else if (finalParkingPoint != null)
        {
            finalParkingPoint.GetOffStandInLineGetReady();
        }
    }

    public void SwatGetInCar()
    {
        inGetInState = true;
        CarParkGameRule.instanse.ToggleActionCameraView(ActionFlags.GetInOrGetOut);
        // Starts at -1 so the increment in NextPeople starts member 0 at once.
        nowindex = -1;
        for (int i = 0; i < swatLists.Count; i++)
        {
            swatLists[i].WalkToTarget(GetSwatPath(i, true),false,true,false,false);
        }
        NextPeople();
        CarParkGameRule.instanse.HideSkipButton();
    }

    public void SwatGetInCarFinish()
    {
        // Only a mission stop clears the links, closes the door tween and posts the notification.
        if (currentParkingMission != null)
        {
            currentParkingMission = null;
            finalParkingPoint = null;

            UITween.HideTween("OpenBusDoor");
            DOVirtual.DelayedCall(0.5f,
                () => { NotificationCenter.DefaultCenter.PostNotification(this, "BusPeopleGoInOver"); });
        }
    }

    /// <summary>
    /// For getting in, list from getInInversePointCount to the end (5 points and a count of 2 give
    /// 2, 3, 4). For getting off, every start point plus this member's own target, which must exist
    /// at index.
    /// </summary>
    public Transform[] GetSwatPath(int index,bool getIn)
    {
        List<Transform> result = new List<Transform>();
        if (getIn)
        {
         
            for (int i = getInInversePointCount; i<list.Length; i++)
            {
                result.Add(list[i]);
            }
        }
        else
        {
            for (int i = 0; i < getOffPathStart.Length; i++)
            {
                result.Add(getOffPathStart[i]);
            }
        
            result.Add(swatTargetGetOffPositionLists[index]);
        }

        return result.ToArray();
    }


    void NextPeople()
    {
        nowindex++;
        if (nowindex< swatLists.Count)
        {
            swatLists[nowindex].StartWalkToTarget();
            Invoke("NextPeople", getNextInterval());
        }
        else
        {
               // Reached one interval after the last member has started, not when that member's
               // walk ends.
               FinishSwatWalk();
        }
        
    }

    void FinishSwatWalk()
    {
    
        if (inGetInState)
        {
            SwatGetInCarFinish();
        }
        else
        {
            SwatGetOffCarFinish();
        }
    }

    /// <summary>
    /// Same rule as BusParkMission: the interval shrinks by how much the current walkTime exceeds
    /// the previous one, but never below minGetInInterval.
    /// </summary>
    public float getNextInterval()
    {
        var result = getInInterval;
        if (nowindex < swatLists.Count)
        {
            if (nowindex != 0)
            {
                if (swatLists[nowindex].walkTime > swatLists[nowindex - 1].walkTime)
                {
                    result -= Mathf.Clamp(swatLists[nowindex].walkTime - swatLists[nowindex - 1].walkTime, 0,
                        result - minGetInInterval);
                }
            }
        }

        return result;
    }

}
