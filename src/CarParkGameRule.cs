/*
 * Runs one parking level from start to win or fail. Start loads the level prefab and the player's
 * bus from Resources, pairs each stock heap with its nearest park mission, spawns criminals for
 * each mission, and registers the notification handlers that drive the rest of the flow. Play
 * moves through those handlers: StartStandInLine shows the queue, ParkComplete schedules boarding,
 * and BusPeopleGoInOver hands control back; once no enabled mission remains, EndCriminalCollection
 * either reveals the final point or completes the level. Update counts the timer down, points the
 * arrow at the nearest enabled mission, and pins the bus while lockPositionFlag is set. Shared
 * state such as currentParkingMission, currentFinalParkingPoint, completeGoods and isFail ties the
 * handlers together, and the win, fail and menu paths set TimeManager.scale and open panels
 * through uiCtrl.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameDataEditor;
using ExtensityMethodLibrary;

public class CarParkGameRule : MonoBehaviour {
    /// <summary>
    /// Static reference assigned in Awake; each new instance of this component overwrites it.
    /// </summary>
    public static CarParkGameRule instanse=null;//单例类

    /// <summary>
    /// Read from Main on every access, so it follows nowlevel changes made elsewhere, such as
    /// OnNextLevel incrementing it before loading the garage.
    /// </summary>
    public int level {
        get { return Main.Sington().GetUserData().nowlevel; } }

    public SmoothFollow followCamera;
    public GameObject player;
    public RCCCarControllerV2 userCar;
    public PartyBus userCarPartyBus;
    public MiniMapPoint userCarMapPoint;
    /// <summary>
    /// View names cycled by CameraNextChange; nowCameraIndex indexes this array and wraps back to 0
    /// when it reaches Length.
    /// </summary>
    public string[] cameraList;
    public CarParkUICtrl uiCtrl;
    public int nowCameraIndex;
    public bool loadExcelData = false;
    public bool isFail = false;

    public int _missionCount;
    /// <summary>
    /// Recomputed by CheckLeftCompleteCount on every read and cached in _missionCount, so each read
    /// in Update costs one pass over parkMission.
    /// </summary>
    public int missionCount
    {
        get { _missionCount = CheckLeftCompleteCount(); return _missionCount; }
    }

    public string standInLineCameraViewName = "StandInLine";

    public string getInOrGetOutCameraViewName = "Camera2";

    /// <summary>
    /// Remaining seconds in normal levels, loaded from level data in Start; in EditorLevel mode it
    /// starts at 1 and counts upward. ShowWinUI compares the remaining value against the star
    /// thresholds.
    /// </summary>
    public float time = 100;
    public float hp = 3;
    public List<BusParkMission> parkMission = new List<BusParkMission>();
    public BusParkMission nearestParkMission;
    public BusParkMission currentParkingMission;
	public FinalParkingPoint currentFinalParkingPoint;
    public GameObject finalPoint;//最后终点

    public bool EditorLevel = false;

    /// <summary>
    /// Set from the GoodTriger total in GoodChange and read by ShowGoodLoseOver.
    /// </summary>
    public int nowGoods = 0;
    public int currentLevelGoodsRation = 0;//当前关卡金钱倍率

    public Button unloadBtn;
    public GameObject levelObjectParent;
    public LevelCreator roadMapCreator;
    public GameDataEditor.GDELevelDataData currentLevelData;

    public ArrowTriger arrowTrigger;

    /// <summary>
    /// While true, Update zeroes the bus's linear and angular velocity every frame; Start sets it
    /// and clears it 2.5 seconds later.
    /// </summary>
    public bool lockPositionFlag = false;

    public bool hasWin = false;

    /// <summary>
    /// Seconds the queue camera stays up before StartStandInLine calls ParkComplete(null).
    /// </summary>
    public float showStandInLineDuration = 3;

    public List<StartPointStockHeap> missionStockHeapList = new List<StartPointStockHeap>();

    public TrafficCtrlCenter trafficCtrlCenter;

    void Awake()
    {
        // Assigned in Awake, so the reference is set before any Start method in the scene runs.
        instanse = this;
        if (unloadBtn != null)
        {
            unloadBtn.gameObject.SetActive(false);
        }
    }
    void Start()
    {


        // The interstitial ad call is wrapped so that an exception from it is only logged and
        // level setup continues.
        try
        {
            Debug.Log("插入广告");
            ZallalinSDK.Instance().ShowInterstisialAdmob(string.Empty);
        }
        catch
        {
            Debug.Log("插入广告 Error");

        }

        // Each registration routes the named notification to the method of the same name on this
        // component; those handlers take a Notification argument.
        NotificationCenter.DefaultCenter.AddObserver(this, "ParkComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "BusPeopleGoInOver");
        NotificationCenter.DefaultCenter.AddObserver(this, "MissionComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "OutSide");
        NotificationCenter.DefaultCenter.AddObserver(this, "GoodChange");
        NotificationCenter.DefaultCenter.AddObserver(this, "TransmissionMove");
        NotificationCenter.DefaultCenter.AddObserver(this, "UnloadThings");
        NotificationCenter.DefaultCenter.AddObserver(this, "UnloadOres");
        NotificationCenter.DefaultCenter.AddObserver(this, "EndLoaderUnload");
        NotificationCenter.DefaultCenter.AddObserver(this, "EndLoaderLoad");
        NotificationCenter.DefaultCenter.AddObserver(this, "HideArrow");
        NotificationCenter.DefaultCenter.AddObserver(this, "StartStandInLine");
        NotificationCenter.DefaultCenter.AddObserver(this, "StartGetOffStandInLine");

        NotificationCenter.DefaultCenter.AddObserver(this, "ShowSkipButton");
        NotificationCenter.DefaultCenter.AddObserver(this, "HideSkipButton");
        NotificationCenter.DefaultCenter.AddObserver(this, "FreshCriminalCount");

        
        

        HideSkipButton(null);

        // The music playlist starts 0.1 seconds after Start through Invoke.
        Invoke("PlayMusic", 0.1f);

        // Normal levels take the timer from the level's Time field; editor levels start at 1
        // because Update counts upward in that mode.
        if (EditorLevel == false)
        {
            // The prefab path is built from the level number; for example, nowlevel 3 loads
            // "Level/Level3".
            levelObjectParent = (GameObject)Instantiate(Resources.Load("Level/Level" + Main.Sington().GetUserData().nowlevel));
            time = Main.Sington().GetNowLevelData(level).Time;
        }
        else
        {
            levelObjectParent = (GameObject)Instantiate(Resources.Load("Level/Level" + level));
            time = 1;
        }

        roadMapCreator = levelObjectParent.GetComponent<LevelCreator>();

        GameObject startPoint = roadMapCreator.startPoint;
        // The start point is only a placement marker; its transform positions the bus and the
        // object itself is hidden.
        startPoint.SetActive(false);

        // The bus prefab is chosen by the user's current car name under the "Bus/" folder.
        GameObject currentCarObject = (GameObject)Instantiate(Resources.Load("Bus/" + Main.Sington().GetUserData().nowcar), startPoint.transform.position, startPoint.transform.rotation);
        userCar = currentCarObject.GetComponent<RCCCarControllerV2>();
        userCarPartyBus = currentCarObject.GetComponent<PartyBus>();
        userCarMapPoint = currentCarObject.GetComponent<MiniMapPoint>();

        userCar.transform.position = startPoint.transform.position;
        userCar.transform.rotation = startPoint.transform.rotation;

        // The arrow is found by its scene object name, and its exit is set to the level's final
        // point.
        arrowTrigger = GameObject.Find("ArrowCube").GetComponent<ArrowTriger>();
        arrowTrigger.exit = roadMapCreator.finalPoint;

        // The bus is held in place for 2.5 seconds; the false argument makes that delay follow
        // scaled time.
        lockPositionFlag = true;
        DOVirtual.DelayedCall(2.5f, () =>
        {
            UnlockPosition();
        }, false);

        SetCameraTarget(userCar);

        trafficCtrlCenter.playerTarget = userCar.transform;

        // These scene-wide lookups must run before CheckParkMissionAndStockHeap and the criminal
        // loop, because both read these lists.
        parkMission.AddRange(FindObjectsOfType<BusParkMission>());
        missionStockHeapList.AddRange(FindObjectsOfType<StartPointStockHeap>());

        // Links each heap to a mission; ParkComplete and CheckCompleteParkMissionStandInLine later
        // dereference missionStockHeap.
        CheckParkMissionAndStockHeap();


        currentLevelData = Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel);
        for (int i = 0; i < parkMission.Count; i++)
        {
            // The index is clamped so that missions beyond the list reuse its last entry; with
            // counts [2,4] and three missions, the missions get 2, 4 and 4.
            parkMission[i].CreateCriminal(currentLevelData.criminalCount[Mathf.Clamp(i, 0, currentLevelData.criminalCount.Count - 1)]);
        }

        // Refreshes the header so it reflects the criminals that were just created.
        FreshCriminalCount(null);

        // The final point is looked up before it is hidden, because a tag lookup only returns
        // active objects; EndCriminalCollection reactivates it later.
        finalPoint = GameObject.FindGameObjectWithTag("FinalPoint");

        if (missionCount!=0&& finalPoint!=null)
        {
            finalPoint.SetActive(false);
        }

        arrowTrigger.GetArrowComponent.followtarget = userCar.transform;

        if(Main.Sington().GetUserData().nowlevel == 1)
        {
            // The level 1 tip is delayed 2 seconds, and SetUpdate(true) makes the delay
            // independent of the time scale.
            DOVirtual.DelayedCall(2f, () =>
            {
                ShowLevelTip1();
            }).SetUpdate(true);
        }

        // Runs after the missions are gathered, since it searches parkMission for the mission
        // nearest the bus.
        CheckParkWithoutDriving();

        SetCameraView(cameraList[nowCameraIndex]);

    }

    public void UnlockPosition()
    {
        lockPositionFlag = false;
    }

    /// <summary>
    /// Measures the horizontal distance from the bus to the nearest enabled mission; within 5
    /// units, control is removed and the bus is moved back along its forward axis by the local z of
    /// its ParkCube child, so a z of 2 moves it 2 units back. At least one enabled mission must
    /// exist, because the result is dereferenced.
    /// </summary>
    void CheckParkWithoutDriving()
    {
        BusParkMission tempMission = CheckForNearestBusParkMission(userCar.transform);
        Vector3 distance = tempMission.transform.position - userCar.transform.position;
        distance.y = 0;
        float magnitude = distance.magnitude;
        if (magnitude < 5)
        {
            userCar.canControl = false;
            Transform parkCube = userCar.transform.FindChild("ParkCube");
            userCar.transform.position -= parkCube.transform.localPosition.z*userCar.transform.forward;
        }

    }

    /// <summary>
    /// The camera follows the car's "CameraTarget" child, and the minimap point is enabled only
    /// when that car is the user's bus.
    /// </summary>
    void SetCameraTarget(RCCCarControllerV2 carController)
    {
        followCamera.target = carController.transform.FindChild("CameraTarget");
        if(carController == userCar)
        {
            userCarMapPoint.enabled = true;
        }
        else
        {
            userCarMapPoint.enabled = false;
        }
    }

    void ShowTip1()
    {

    }

    void ShowTip2()
    {

    }

    public void ShowLevelTip1()
    {
        // The level check is repeated here because this method also runs after a delay.
        if (Main.Sington().GetUserData().nowlevel == 1)
            Instantiate(Resources.Load("LevelTip1"));
    }

    public void ShowLevelTip1Two()
    {
        if (Main.Sington().GetUserData().nowlevel == 1)
            Instantiate(Resources.Load("LevelTip1-2"));
    }


    public void ShowLevelTip2()
    {

    }

    public void ShowLevelTip2_2()
    {

    }

    void PlayMusic()
    {
        DarkTonic.MasterAudio.MasterAudio.StartPlaylist("InGame");
    }

    /// <summary>
    /// In normal levels the timer runs only while the bus is controllable, so the queue, boarding
    /// and crash phases do not use up time.
    /// </summary>
    void Update()
    {
        if (!EditorLevel)
        {
            if (time > 0 && userCar.canControl)
            {
                time -= Time.deltaTime;
            }
        }
        else
        {
            time += Time.deltaTime;
        }

        // isFail makes the timeout path fire once; the fail panel follows 1 second later in
        // unscaled time.
        if (time <= 0 && isFail == false)
        {
            isFail = true;
            uiCtrl.ShowInfo("Time Out!");
            DOVirtual.DelayedCall(1.0f, ShowFail).SetUpdate(true);
            DarkTonic.MasterAudio.MasterAudio.PlaySound("TimeOut");
        }

        if (missionCount != 0)
        {
            nearestParkMission = CheckForNearestBusParkMission(userCar.transform);
            // The arrow is retargeted only when the nearest mission differs from its current
            // target.
            if (nearestParkMission != null && arrowTrigger.GetArrowComponent.target != nearestParkMission.transform)
            {
                arrowTrigger.GetArrowComponent.target = nearestParkMission.transform;
            }
        }

        if (lockPositionFlag)
        {
            userCar.Rigidbody.velocity = Vector3.zero;
            userCar.Rigidbody.angularVelocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Hides the controls, sets the time scale to 0, stops the playlists and opens the fail panel;
    /// the ad call is guarded in the same way as in Start.
    /// </summary>
    void ShowFail()
    {

        try
        {
            Debug.Log("插入广告");
            ZallalinSDK.Instance().ShowInterstisialAdmob(string.Empty);
        }
        catch
        {
            Debug.Log("插入广告 Error");

        }
        NotificationCenter.DefaultCenter.PostNotification(this, "HideControlButtons");
        TimeManager.scale = 0;
        DarkTonic.MasterAudio.MasterAudio.StopAllPlaylists();
        uiCtrl.OpenFail();
    }

    /// <summary>
    /// Runs the boarding sequence only when called with a null note, as StartStandInLine and
    /// StartGetOffStandInLine do. For a park mission it fades over 0.5 s, puts the mission in its
    /// ready state at 0.5 s, has the policeman whistle at 1 s and starts boarding at 1.5 s. All
    /// three calls share the "StartStandInLine" id, which groups them for DOTween's id-based calls.
    /// A final parking point only switches the camera.
    /// </summary>
    void ParkComplete(NotificationCenter.Notification note)
    {
        if (note == null)
        {
            if (currentParkingMission != null || currentFinalParkingPoint!=null)
            {
                userCar.canControl = false;
                if (currentParkingMission != null)
                {
                    FadeEffect.DoFade(0.5f, null,string.Empty , 0.5f);
                    HideSkipButton(null);
                    DOVirtual.DelayedCall(0.5f, () =>
                    {
                        currentParkingMission.SetToStartGetInCarReadyState();
                    }).SetId("StartStandInLine");
                
                    DOVirtual.DelayedCall(1.5f, () =>
                    {
                        currentParkingMission.StartGetInCar();
                    }).SetId("StartStandInLine");

                    DOVirtual.DelayedCall(1f, () =>
                    {
                        currentParkingMission.missionStockHeap.policeman.PlayWhistle();
                    }).SetId("StartStandInLine");
                }

                ToggleActionCameraView(ActionFlags.GetInOrGetOut);
            }
        }
    }

    /// <summary>
    /// The sender must be a BusParkMission. It is stored before ToggleActionCameraView runs,
    /// because the StandInLine view reads its missionStockHeap; ParkComplete(null) follows after
    /// showStandInLineDuration of scaled time.
    /// </summary>
    public void StartStandInLine(NotificationCenter.Notification note)
    {
        userCar.canControl = false;
        currentParkingMission = (BusParkMission)note.sender;
        ToggleActionCameraView(ActionFlags.StandInLine);

        DOVirtual.DelayedCall(showStandInLineDuration, () =>
        {
            ParkComplete(null);
        }, false).SetId("StartStandInLine");
    }

    /// <summary>
    /// The sender must be a FinalParkingPoint. Its list count becomes completeGoods, which
    /// ShowWinUI uses for the goods bonus, and the skip button appears 0.5 seconds later.
    /// </summary>
    public void StartGetOffStandInLine(NotificationCenter.Notification note)
    {
        userCar.canControl = false;
        DOVirtual.DelayedCall(0.5f, () =>
        {
            ShowSkipButton(null);
        });

        currentFinalParkingPoint = (FinalParkingPoint)note.sender;
        completeGoods = currentFinalParkingPoint.list.Count;
        ParkComplete(null);
    }
    

    public void ShowSkipButton(NotificationCenter.Notification note = null)
    {
        uiCtrl.ToggleSkipButton(true);
    }
    
    public void HideSkipButton(NotificationCenter.Notification note = null)
    {
        uiCtrl.ToggleSkipButton(false);
    }

    /// <summary>
    /// A pending park mission takes precedence over a final point; the skip runs 0.5 seconds later,
    /// while the fade covers the screen.
    /// </summary>
    public void OnSkipButtonClick()
    {
        if (currentParkingMission != null)
        {
            DOVirtual.DelayedCall(0.5f, () =>
            {
                currentParkingMission.Skip(true);
            });
            FadeEffect.DoFade(0.5f, null, string.Empty, 0.5f);
        }
        else if (currentFinalParkingPoint != null)
        {
            DOVirtual.DelayedCall(0.5f, () =>
            {
                currentFinalParkingPoint.Skip();
            });
            FadeEffect.DoFade(0.5f, null, string.Empty, 0.5f);
        }

        HideSkipButton(null);
    }

    /// <summary>
    /// The crash path. It switches to the "Dead" view, raises the centre of mass to y = 5 and
    /// halves the time scale; the over screen is scheduled only if no failure was already recorded.
    /// </summary>
    void OutSide(NotificationCenter.Notification note)
    {
        SetCameraView("Dead");
        userCar.canControl = false;
        if (!isFail)
            Invoke("ShowOutSideOver", 1.5f);
        TimeManager.scale = 0.5f;
        userCar.GetComponent<Rigidbody>().centerOfMass = new Vector3(0, 5, 0);
        isFail = true;

    }

    void GoodChange(NotificationCenter.Notification note)
    {
        // The sender must be a GoodTriger.
        nowGoods = ((GoodTriger)note.sender).totleGoods;
        if (nowGoods == 0 && isFail == false)
        {

        }
    }

    /// <summary>
    /// Fails the level only when the goods count is 0, using a 2-second unscaled delay before the
    /// fail panel.
    /// </summary>
    void ShowGoodLoseOver()
    {
        if (nowGoods == 0)
        {
            isFail = true;
            uiCtrl.ShowInfo("All the goods lost!");
            DOVirtual.DelayedCall(2f, ShowFail).SetUpdate(true);
            DarkTonic.MasterAudio.MasterAudio.PlaySound("TimeOut");
        }
    }

    void ShowOutSideOver()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, "HideControlButtons");
        TimeManager.scale = 0.5f;
        uiCtrl.ShowInfo("Your bus crashed!");
        DOVirtual.DelayedCall(2f, ShowFail).SetUpdate(true);
        DarkTonic.MasterAudio.MasterAudio.PlaySound("TimeOut");
    }


    /// <summary>
    /// Gives control back and restores the normal camera. ClearNullItem runs on parkMission before
    /// missionCount is read, and when that count reaches 0 the level moves on to
    /// EndCriminalCollection.
    /// </summary>
    void BusPeopleGoInOver(NotificationCenter.Notification note)
    {
        Debug.Log("BusPeopleGoInOver : " + (note==null? string.Empty:note.sender.name)+ "Time :" + Time.time);
        

        userCar.canControl = true;
        ToggleActionCameraView(ActionFlags.None);

        ExtensityMethod.ClearNullItem(ref parkMission);

        if (missionCount == 0)
        {
            EndCriminalCollection(null);
        }

        if (currentParkingMission != null)
        {
            currentParkingMission = null;
        }

        HideSkipButton(null);
    }

    /// <summary>
    /// hasWin blocks ShowPause from here on. The win sound plays after 1 second and ShowWinUI opens
    /// after 2, both in unscaled time.
    /// </summary>
    void MissionComplete(NotificationCenter.Notification note)
    {
        HideSkipButton(null);

        hasWin = true;

        TimeManager.scale = 0.5f;

        DarkTonic.MasterAudio.MasterAudio.StopAllPlaylists();

        NotificationCenter.DefaultCenter.PostNotification(this, "HideControlButtons");
        
        DOVirtual.DelayedCall(1f, () =>
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySound("LevelComplete");
        }).SetUpdate(true);

        DOVirtual.DelayedCall(2f, ShowWinUI).SetUpdate(true);
    }

    /// <summary>
    /// Marks the transmission as moving, removes control, switches the arrow to the exit and calls
    /// FenLi on the scene's GoodTriger.
    /// </summary>
    void TransmissionMove()
    {
        TransmissionControl.GetInstance().inMoving = true;
        userCar.canControl = false;
        GameObject.Find("ArrowCube").GetComponent<ArrowTriger>().ChangeTargetToExit();
        GameObject.Find("GoodTriger").GetComponent<GoodTriger>().FenLi();
    }


    /// <summary>
    /// Each star threshold (g1st, g2st, g3st) is passed when the remaining time exceeds it, and
    /// each pass adds 0.3 seconds before "winOver" appears. Money is paid only for stars above the
    /// stored nowStars: with 3 stars, 1 stored and 50 money per star, totleStar is 2, money is 100
    /// and the stored value becomes 3. Goods pay completeGoods times itemBounsRatio, so 4 goods at
    /// ratio 10 give 40, and the next level is unlocked if it exists.
    /// </summary>
    void ShowWinUI()
    {

        try
        {
            Debug.Log("插入广告");
            ZallalinSDK.Instance().ShowInterstisialAdmob(string.Empty);
        }
        catch
        {
            Debug.Log("插入广告 Error");

        }


        TimeManager.scale = 0;
        uiCtrl.OpenWin();
        UITween.SetTweenHide("winOver");
        UITween.SetTweenHide("Star1");
        UITween.SetTweenHide("Star2");
        UITween.SetTweenHide("Star3");
        int star = 0;
        float t = 1f;
        if (time > Main.Sington().GetNowLevelData(level).g1st)
        {
            t += 0.3f;
            UITween.ShowTween("Star1");
            DarkTonic.MasterAudio.MasterAudio.PlaySound("level_star1", 1, 1, 1);
            star++;
        }

        if (time > Main.Sington().GetNowLevelData(level).g2st)
        {
            UITween.ShowTween("Star2");
            t += 0.3f;
            DarkTonic.MasterAudio.MasterAudio.PlaySound("level_star2", 1, 1, 1.5f);
            star++;
        }

        if (time > Main.Sington().GetNowLevelData(level).g3st)
        {
            UITween.ShowTween("Star3");
            t += 0.3f;
            DarkTonic.MasterAudio.MasterAudio.PlaySound("level_star3", 1, 1, 2f);
            star++;
        }

        int money = 0;
        int totleStar = 0;
        if (star > Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars)
        {
            totleStar = star - Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars;
            money = (star - Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars) * Main.Sington().GetNowLevelData(level).money;
            Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).nowStars = star;
        }


        currentLevelGoodsRation = Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel).itemBounsRatio;
        if (Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1) != null)
            Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1).isunlcok = true;

        // With no final point, completeGoods is never set by StartGetOffStandInLine, so it falls
        // back to the number of criminals currently inside the bus.
        if (completeGoods == 0 && finalPoint == null)
            completeGoods = GetCriminalsInCar().Length;

        uiCtrl.SetWinInfo(money, completeGoods * currentLevelGoodsRation, "x" + totleStar, "x" + completeGoods, "x" + Main.Sington().GetNowLevelData(level).money
            , "x" + currentLevelGoodsRation);

        Main.Sington().GetUserData().money += money + completeGoods * currentLevelGoodsRation;

        DOVirtual.DelayedCall(t, () =>
        {
            UITween.ShowTween("winOver");
        }).SetUpdate(true);

        UITween.HideTween("RateOver");

        DOVirtual.DelayedCall(t + 0.5f, () => {
            ZenmerexGames.Rateme.RatemeLevelHandler.GetInstance().CompleteLevel(level.ToString(), () => {
                UITween.ShowTween("RateOver");
            });
        }).SetUpdate(true);


    }

    /// <summary>
    /// Editor context-menu helper that reports a completed level with a random id to the rating
    /// handler.
    /// </summary>
    [ContextMenu("AddLevelId")]
    public void AddLevelId()
    {
        ZenmerexGames.Rateme.RatemeLevelHandler.GetInstance().CompleteLevel(UnityEngine.Random.Range(
            int.MinValue, int.MaxValue).ToString(), ()=> { MessageBox.ShowTip("Show Button"); }); 
    }



    void HitSomeThing(NotificationCenter.Notification note)
    {
    }

    public void CameraNextChange()
    {
        // Camera cycling is ignored while the bus is not controllable.
        if (!userCar.canControl)
        {
            return;
        }

        nowCameraIndex++;
        SetCameraView(nowCameraIndex);
    }

    /// <summary>
    /// Works from nowCameraIndex. It wraps the index at Length and moves to the next view when the
    /// named view is missing, or when it is a first-person "bus" view while the bus is not
    /// controllable.
    /// </summary>
    void SetCameraView(int targetViewIndex)
    {
        if (nowCameraIndex == cameraList.Length)
        {
            nowCameraIndex = 0;
        }

        SmoothFollowData currentSmoothFollowData = followCamera.ReturnCamera(cameraList[nowCameraIndex]);
        if (currentSmoothFollowData == null)
        {
            CameraNextChange();
            return;
        }
        if(currentSmoothFollowData.isFirstPerson && !userCar.canControl && currentSmoothFollowData.name.Contains("bus"))
        {
            CameraNextChange();
            return;
        }

        SetCameraView(cameraList[nowCameraIndex]);
    }

    public void SetCameraView(string targetViewName)
    {
        // The bus's camera distance scale is applied only when the view change succeeds.
        if(followCamera.ChangeCameraByName(targetViewName))
        {
            followCamera.distanceScale *= userCarPartyBus.inGameCameraDistanceScale;
        }
    }


    public void ShowPause()
    {
        // Pausing is blocked during the queue, boarding and crash phases, and after a win.
        if (!userCar.canControl || hasWin)
        { 
            return;
        }

        TimeManager.scale = 0;
        uiCtrl.OpenPause();
    }


    public void HidePause()
    {
        TimeManager.scale = 1;
        uiCtrl.ClosePause();
    }

    public void OnMenu()
    {

        TimeManager.scale = 1;
        Loading.LoadScene("Cover", "Loading");

    }


    public void OnLevelSelect()
    {
        TimeManager.scale = 1;
        Loading.LoadScene("Garage", "Loading");

    }


    public void OnReset()
    {
        TimeManager.scale = 1;
        // Reloads the current scene by name through the loading scene.
        Loading.LoadScene(Application.loadedLevelName, "Loading");
    }


    /// <summary>
    /// Without a next level this returns to "Cover", and when the next level belongs to another
    /// scene it opens "LevelSelect". Otherwise nowlevel is incremented and the garage loads.
    /// </summary>
    public void OnNextLevel()
    {
        TimeManager.scale = 1;
        if (Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1) == null)
        {
            Loading.LoadScene("Cover", "Loading");
            return;
        }

        if (Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel + 1).belongscene != Main.Sington().GetUserData().nowScene)
        {
            Loading.LoadScene("LevelSelect", "Loading");
            return;
        }
        Main.Sington().GetUserData().nowlevel += 1;
        Loading.LoadScene("Garage", "Loading");
    }

    /// <summary>
    /// Hides the "UnLoadff" tween, opens the truck animation, disables the unload button and
    /// switches to "Camera5".
    /// </summary>
    public void PressUnloadBtn()
    {
        UITween.SetTweenHide("UnLoadff");
        userCar.GetComponent<TruckAni>().Open();

        if (unloadBtn != null)
        {
            unloadBtn.interactable = false;
        }

        SetCameraView("Camera5");
    }

    
    /// <summary>
    /// None restores the bus camera and controls. It then fades and, 0.5 seconds later, hides the
    /// swat of any completed mission whose stand is still enabled: the first check only detects,
    /// the second acts. StandInLine needs currentParkingMission to be set, and every branch ends by
    /// posting FreshAirCollider.
    /// </summary>
    public void ToggleActionCameraView(ActionFlags actionViewFlag)
    {
        if (actionViewFlag == ActionFlags.None)
        {
            SetCameraTarget(userCar);
            SetCameraView(nowCameraIndex);
            NotificationCenter.DefaultCenter.PostNotification(this, "ShowControlButtons");
            if (CheckCompleteParkMissionStandInLine(false))
            {
                FadeEffect.DoFade(0.5f, null,string.Empty, 0.5f);
                DOVirtual.DelayedCall(0.5f, () =>
                {
                    CheckCompleteParkMissionStandInLine(true);
                });
            }
        }
        else if (actionViewFlag == ActionFlags.StandInLine)
        {
            followCamera.target = currentParkingMission.missionStockHeap.transform;
            SetCameraView(standInLineCameraViewName);
            NotificationCenter.DefaultCenter.PostNotification(this, "HideControlButtons");
        }
        else if(actionViewFlag == ActionFlags.GetInOrGetOut)
        {
            SetCameraTarget(userCar);
            SetCameraView(getInOrGetOutCameraViewName);
            NotificationCenter.DefaultCenter.PostNotification(this, "HideControlButtons");
        }

        NotificationCenter.DefaultCenter.PostNotification(this, "FreshAirCollider");
    }
    
    /// <summary>
    /// With a final point, control returns and the arrow is pointed at the exit, which is then
    /// shown. Without one, the bus is locked and MissionComplete runs 1 second later.
    /// </summary>
    public void EndCriminalCollection(NotificationCenter.Notification note)
    {
        if (finalPoint != null)
        {
            Debug.Log("EndCriminalCollection" + Time.time);
            userCar.canControl = true;
            arrowTrigger.GetArrowComponent.followtarget = userCar.transform;
            arrowTrigger.GetArrowComponent.isloaderTarget = false;
            arrowTrigger.ChangeTargetToExit();
            SetCameraTarget(userCar);
            arrowTrigger.GetArrowComponent.Update();
            finalPoint.SetActive(true);
            if (Main.Sington().GetUserData().nowlevel == 1)
            {
                DOVirtual.DelayedCall(2f, () =>
                {
                    ShowLevelTip1Two();
                }).SetUpdate(true);
            }
        }
        else
        {
            userCar.canControl = false;
            DOVirtual.DelayedCall(1f, () =>
            {
                MissionComplete(null);
            }).SetUpdate(true);
        }
    }

    public void HideArrow(NotificationCenter.Notification noe)
    {
        arrowTrigger.GetArrowComponent.followtarget = null;
        arrowTrigger.GetArrowComponent.target = null;
        arrowTrigger.GetArrowComponent.isloaderTarget =false;
    }


    /// <summary>
    /// 检查停车场关卡获取最近的一个MissionCube
    /// </summary>
    /// <param name="currentTargetPosition">当前检查的对象</param>
    /// <returns></returns>
    public BusParkMission CheckForNearestBusParkMission(Transform currentTargetPosition)
    {
        // Distances are measured on the ground plane. Disabled or destroyed missions are ignored,
        // and null is returned when none qualify.
        float nearestDistance = float.MaxValue;
        // -1 marks that no enabled, non-null mission was found, and in that case null is returned.
        int targetIndex = -1;
        for (int i = 0; i < parkMission.Count; i++)
        {
            if(parkMission[i] != null && parkMission[i].enabled == true)
            { 
                Vector3 distanceVector3 = currentTargetPosition.position - parkMission[i].transform.position;
                distanceVector3.y = 0;
                if (distanceVector3.magnitude < nearestDistance)
                {
                    nearestDistance = distanceVector3.magnitude;
                    targetIndex = i;
                }
            }
        }

        if (targetIndex != -1)
            return parkMission[targetIndex];
        else
            return null;
    }

    /// <summary>
    /// Each heap goes to its nearest enabled mission. When two heaps share a nearest mission, the
    /// later heap overwrites the earlier one, and a mission that no heap picks keeps its current
    /// missionStockHeap.
    /// </summary>
    public void CheckParkMissionAndStockHeap()
    {
        BusParkMission mission = null;
        for (int i = 0; i < missionStockHeapList.Count; i++)
        {
            mission = CheckForNearestBusParkMission(missionStockHeapList[i].transform);
            if(mission!=null)
            {
                mission.missionStockHeap = missionStockHeapList[i];
            }
        }
    }

    /// <summary>
    /// 刷新上方的人数信息
    /// </summary>
    /// <param name="note"></param>
    public void FreshCriminalCount(NotificationCenter.Notification note)
    {
        // Sums over every mission, including completed ones, so the header reads as in-car over
        // total, for example "3/8".
        int currentCarCriminalCount = 0;
        int totalCriminalCount = 0;
        for (int i = 0; i < parkMission.Count; i++)
        {
            currentCarCriminalCount += parkMission[i].CaculateCriminalInCarCound();
            totalCriminalCount += parkMission[i].list.Count;
        }

        uiCtrl.FreashGoodData(currentCarCriminalCount.ToString() + "/" + totalCriminalCount.ToString());
    }

    public DancePeople[] GetCriminalsInCar()
    {
        List<DancePeople> dancePeopleList = new List<DancePeople>();

        for (int i = 0; i < parkMission.Count; i++)
        {
            dancePeopleList.AddRange(parkMission[i].list);
        }

        // The i-- after RemoveAt keeps the loop on the element that shifted into the removed slot.
        for (int i = 0; i < dancePeopleList.Count; i++)
        {
            if(dancePeopleList[i].CurrentIsInSideOfTheBus() == false)
            {
                dancePeopleList.RemoveAt(i);
                i--;
            }
        }

        return dancePeopleList.ToArray();
    }


    /// <summary>
    /// Set by StartGetOffStandInLine and read by ShowWinUI for the goods reward.
    /// </summary>
    private int completeGoods = 0;


    /// <summary>
    /// 检查是否有任务区在站队，如果有则执行对应的方法
    /// </summary>
    /// <param name="checkWithAction"></param>
    public bool CheckCompleteParkMissionStandInLine(bool checkWithAction)
    {
        bool hasCompleteMission = false;
        for (int i = 0; i < parkMission.Count; i++)
        {
            // A mission counts as complete but still queued when it is disabled while its target
            // stand remains enabled.
            if (parkMission[i].enabled == false && parkMission[i].missionStockHeap.targetGetInStand.enabled == true)
            {
                hasCompleteMission = true;

                if (checkWithAction)
                {
                    parkMission[i].missionStockHeap.targetGetInStand.HideSwat();
                }

            }
        }

        return hasCompleteMission;
    }

    /// <summary>
    /// Returns the number of enabled missions, computed as the total count minus the disabled ones.
    /// </summary>
    public int CheckLeftCompleteCount()
    {
        int leftCompleteMissionCount = parkMission.Count;

        for (int i = 0; i < parkMission.Count; i++)
        {
            if (parkMission[i].enabled == false)
            {
                leftCompleteMissionCount--;
            }
        }

        return leftCompleteMissionCount;
    }
}
