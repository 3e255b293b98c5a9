/*
 * Runs the garage: loads every "Car" record from the game data, spawns a preview model for each
 * under busSpace, and lets the player page through them by arrows or a drag. FreashPage redraws
 * everything for the car at nowCar and is called after paging, upgrades and purchases. Upgrades
 * and car purchases spend in-game money after a confirmation dialog, while the full upgrade and
 * the real-money unlock go through ZallalinSDK billing, with buyType telling BuySucceeded which
 * purchase completed. Paint, wheel and board choices arrive as NotificationCenter messages.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDataEditor;
using DarkTonic.MasterAudio;
public class Garage : ZallalinComponent
{
    public List<GDECarData> cars = new List<GDECarData>();

    /// <summary>
    /// Index into both cars and carShows, which are filled in the same order.
    /// </summary>
    public int nowCar;

    public Transform busSpace;

    public List<GameObject> carShows = new List<GameObject>();

    public Transform ccamera;

	public GameObject rightButton;
	public GameObject leftButton;

    public float maxSpeedValue = 70;
    public float maxHandingValue = 60;
    public UnityEngine.UI.Text carNeedMoney;
    public ItemListCtrl paints;
    public ItemListCtrl wheels;
    public ItemListCtrl borads;
    public ImageSlot speedImageSlot;
    public ImageSlot handingImageSlot;
    public UnityEngine.UI.Text upDateNeedMoney;
    public UnityEngine.UI.Text fullDateNeedMoney;

    /// <summary>
    /// Whether the CarLock tween is currently shown, so FreashPage plays it only when the lock
    /// state changes.
    /// </summary>
    bool isnowPageLock;

    public GameObject daily;
    public UnityEngine.UI.Text nowCarIndex_text;

    public static Garage instanse = null;
	/// <summary>
	/// Set by OnFullUpdate or OnRealMoneyBuy before billing and read by BuySucceeded.
	/// </summary>
	string buyType = string.Empty;
    void Awake()
    {    
        instanse = this;
    }

   
	int curPage = 1;
    // Use this for initialization
	void Start () 
	{
	
        List<string> keys = Main.Sington().GetKeysBySchema("Car");
        for (int i = 0; i < keys.Count; i++)
        {
            GDECarData cardata;
            GDEDataManager.DataDictionary.TryGetCustom(keys[i], out cardata);
            cars.Add(cardata);
        }

        for (int i = 0; i < cars.Count; i++)
        {
            GameObject carShow = (GameObject)Instantiate(Resources.Load("ShowBus/" + cars[i].toshow));
            carShow.transform.SetParent(busSpace,false);
            carShows.Add(carShow);
            // Selects the user's saved car; if no key matches, nowCar keeps its existing value.
            if (cars[i].Key == Main.Sington().GetUserData().nowcar)
            {
                nowCar = i;
            }
                
        }

        FreashPage();
        WheelClick();
        // The observer names match the handler methods below, which take the sending ItemBuyButton
        // from the notification.
        NotificationCenter.DefaultCenter.AddObserver(this, "ChangeColor");
        NotificationCenter.DefaultCenter.AddObserver(this, "ChangeWheel");
        NotificationCenter.DefaultCenter.AddObserver(this, "ChangeBoard");
        if (!DailyBonusCtrl.IsGot())
        {
            daily.SetActive(true);
        }
	}
	public void Play()
	{
        // Play is blocked while the daily bonus panel is showing; a locked bus shakes the unlock buttons.
        if (!GetNowCar().isunlcok)
            ShakeUnlockButtons();
        else if (null == daily || !daily.gameObject.activeSelf)
        {
            Main.Sington().GetUserData().nowcar = GetNowCar().Key;
            ChangeScene.StartChange("LevelSelect", 2);
        }
	}

    void ChangeColor(NotificationCenter.Notification note)
    {
        // The sender's data becomes the car's paint, and the surface refresh notification then
        // redraws the bus.
        GetNowCar().nowpaint = (GDECarColorData)((ItemBuyButton)note.sender).data;
        NotificationCenter.DefaultCenter.PostNotification(this, "FreashPartyBusSurface");
        DarkTonic.MasterAudio.MasterAudio.PlaySound("Paint");
    }

    void ChangeWheel(NotificationCenter.Notification note)
    {
        GetNowCar().nowwheel = (GDECarColorData)((ItemBuyButton)note.sender).data;
        NotificationCenter.DefaultCenter.PostNotification(this, "FreashPartyBusSurface");
        DarkTonic.MasterAudio.MasterAudio.PlaySound("WheelUpdate");
        // Reselects after the change so the wheel list highlights the new wheel.
        wheels.FreshSelect(cars[nowCar].nowwheel.Key);
    }

    void ChangeBoard(NotificationCenter.Notification note)
    {
        // Boards change no car data here; only the refresh and the sound happen.
        NotificationCenter.DefaultCenter.PostNotification(this, "FreashPartyBusSurface");
        DarkTonic.MasterAudio.MasterAudio.PlaySound("WheelUpdate");
    }

    public GDECarData GetNowCar()
    {
        return cars[nowCar];
    }

    public void OnBack()
    {
        ChangeScene.StartChange("Cover", 2);
    }

    void FreashPage()
    {
        nowCarIndex_text.text = (nowCar + 1).ToString();
		// The arrows turn gray at the first and last car; the clamping in OnLeft and OnRight keeps
		// nowCar inside that range.
		if(nowCar == 0)
		{
			leftButton.GetComponent<UnityEngine.UI.Image>().color = Color.gray;
		}else
		{
			leftButton.GetComponent<UnityEngine.UI.Image>().color = Color.white;
		}

		if(nowCar == cars.Count-1)
		{
			rightButton.GetComponent<UnityEngine.UI.Image>().color = Color.gray;
		}else
		{
			rightButton.GetComponent<UnityEngine.UI.Image>().color = Color.white;
		}
        // Only the current car's preview stays active.
        for (int i = 0; i < carShows.Count; i++)
        {
            carShows[i].gameObject.SetActive(false);
        }
        carShows[nowCar].gameObject.SetActive(true);

        if (cars[nowCar].isunlcok)
        {
            if (isnowPageLock)
            {
                UITween.HideTween("CarLock");
                isnowPageLock = false;
            }

        }
        else
        {
            if (!isnowPageLock)
            {
                UITween.ShowTween("CarLock");
                isnowPageLock = true;
            }
        }
		
        wheels.CreatList(cars[nowCar].wheel_list);
        wheels.FreshSelect(cars[nowCar].nowwheel.Key);

        upDateNeedMoney.text = string.Empty + cars[nowCar].upDateMoney;
        fullDateNeedMoney.text = "$1.99";
        // Level 5 is the cap: the upgrade button hides there, and OnFullUpdate and OnClickUpdate
        // do nothing at or above it.
        if (cars[nowCar].nowLevel >= 5)
            UITween.HideTween("UpgradeButton");
        else
            UITween.ShowTween("UpgradeButton");

        // Stats grow linearly per level. Example: speed 40, speedAdd 3 and level 2 give 46 now and
        // 55 at level 5, which go to the slot along with maxSpeedValue.
        float nowSepeedValue = cars[nowCar].speed + cars[nowCar].nowLevel * cars[nowCar].speedAdd;
        float nowFullSepeedValue = cars[nowCar].speed + 5 * cars[nowCar].speedAdd;
        float nowHandingValue = cars[nowCar].handl + cars[nowCar].nowLevel * cars[nowCar].handlAdd;
        float nowFullHandingValue = cars[nowCar].handl + 5 * cars[nowCar].handlAdd;
        speedImageSlot.Init(maxSpeedValue, nowFullSepeedValue);
        speedImageSlot.FreshInfo(nowSepeedValue);
        handingImageSlot.Init(maxHandingValue, nowFullHandingValue);
        handingImageSlot.FreshInfo(nowHandingValue);

        carNeedMoney.text = string.Empty + cars[nowCar].money;
        // Looked up by name on each refresh, so an object named CarNeedRealMoneyText must exist in
        // the scene.
        GameObject.Find("CarNeedRealMoneyText").GetComponent<UnityEngine.UI.Text>().text = "$" + GetNowCar().buycarneedrealmoney;
    }

    public void OnFullUpdate()
    {
        if (cars[nowCar].nowLevel < 5)
        {
			Debug.Log(GetNowCar().fullUpdatekey);
			buyType = "FullUpdate";
			ZallalinSDK.Instance().BillItem(this,GetNowCar().fullUpdatekey);
        }
    }

    public void OnClickUpdate()
    {
        if (cars[nowCar].nowLevel < 5)
        {
            InfoWindowsCtrl.AddInfo(gameObject, "Do you wanna upgrade this bus?", "UpgradeYes", false, string.Empty);
        }
    }

    /// <summary>
    /// Named by the string given to InfoWindowsCtrl.AddInfo in OnClickUpdate; money is checked
    /// before it is deducted, and a shortfall offers the shop instead.
    /// </summary>
    void UpgradeYes()
    {
        if (Main.Sington().GetUserData().money >= cars[nowCar].upDateMoney)
        {
            Main.Sington().GetUserData().money -= cars[nowCar].upDateMoney;
            cars[nowCar].nowLevel++;
            FreashPage();
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Buy");
        }
        else
        {
            InfoWindowsCtrl.AddInfo(gameObject, "Not enough cash!\nDo you want to buy some?", "GoShop", false, string.Empty);
        }

    }

    public void BuyCar()
    {
        InfoWindowsCtrl.AddInfo(gameObject, "Do you wanna buy this bus?", "BuyCarYes", false, string.Empty);
    }
    /// <summary>
    /// Follows the same pattern as UpgradeYes, using the car's price and unlocking the car.
    /// </summary>
    void BuyCarYes()
    {
        if (Main.Sington().GetUserData().money >= cars[nowCar].money)
        {
            Main.Sington().GetUserData().money -= cars[nowCar].money;
            cars[nowCar].isunlcok = true;
            FreashPage();
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Buy");
        }
        else
        {
            InfoWindowsCtrl.AddInfo(gameObject, "Not enough cash!\nDo you want to buy some?", "GoShop", false, string.Empty);
        }
    }

    void GoShop()
    {
        ChangeScene.StartChange("Shop", 2);
    }
	
    public void OnLeft()
	{

		nowCar--;
		// Clamps at 0, so pressing left on the first car only refreshes.
		if(nowCar < 0)
		{
			nowCar = 0;
		}
		FreashPage();
        InfoWindowsCtrl.ClearInfo();

	}
	public void OnRight()
	{

		nowCar++;
		// Stepping past the end is undone, leaving nowCar on the last car.
		if(nowCar == cars.Count)
		{
			nowCar--;
		}
		FreashPage();
        InfoWindowsCtrl.ClearInfo();

	}
    public void OnMoveBtn()
    {
    }

    public void PaintClick()
    {
        UITween.ShowTween("PaintBanner");
        UITween.HideTween("WheelBanner");
        UITween.HideTween("BoardBanner");
        paints.FreshSelect(cars[nowCar].nowpaint.Key);
        InfoWindowsCtrl.ClearInfo();

    }

    public void WheelClick()
    {
        InfoWindowsCtrl.ClearInfo();
        UITween.HideTween("PaintBanner");
        UITween.ShowTween("WheelBanner");
        UITween.HideTween("BoardBanner");
        wheels.FreshSelect(cars[nowCar].nowwheel.Key);
    }


    public void BoardClick()
    {
        UITween.HideTween("PaintBanner");
        UITween.HideTween("WheelBanner");
        UITween.ShowTween("BoardBanner");
        InfoWindowsCtrl.ClearInfo();
    }

    public void OnRealMoneyBuy()
    {
		buyType = "RealMoneyBuy";
        ZallalinSDK.Instance().BillItem(this,GetNowCar().buycarkeykey);
    }
	public override void BuySucceeded()
	{
        Debug.Log(gameObject.name + " Buy Succeeded");
		// A real-money buy unlocks the car and all its paints and wheels, and calls
		// CloseAdMobeInterstitialAllTheTime on the SDK instance.
		if(buyType == "RealMoneyBuy")
		{
			GetNowCar().isunlcok = true;
			for(int i=0;i<GetNowCar().paint_list.Count;i++)
			{
				GetNowCar().paint_list[i].isunlcok = true;
			}
			for(int j=0;j<GetNowCar().wheel_list.Count;j++)
			{
				GetNowCar().wheel_list[j].isunlcok = true;
			}
			 ZallalinSDK.Instance().CloseAdMobeInterstitialAllTheTime();
            FreashPage();
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Buy");
		}

		if(buyType == "FullUpdate")
		{
			// A full update jumps straight to the level cap.
			cars[nowCar].nowLevel = 5;
            FreashPage();
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Buy");
		}
	}

    bool isDragging;
    Vector3 lastTouchPos;
    bool isMove;
    void Update()
    {
        TouchMove();
    }

    void TouchMove()
    {
        if (isDragging)
        {
            if (Input.GetMouseButtonDown(0))
            {
            	Debug.Log("aaaaaaa");
                lastTouchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }

            // A horizontal drag beyond 0.5 world units switches cars once, then isDragging stops
            // further switching until reset.
            Vector3 dis = lastTouchPos - Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // dis is the start point minus the current pointer, so moving the pointer left calls
            // OnLeft and moving it right calls OnRight.
            if (dis.x > 0.5f)
            {
                isDragging = false;
                OnLeft();
            }
            else if (dis.x < -0.5f)
            {
                isDragging = false;
                OnRight();
            }
        }
        // Releasing the mouse always clears isDragging.
        if (Input.GetMouseButtonUp(0))
        {
            isDragging = false;
        }
    }


    public void ShakeUnlockButtons()
    {
        UITween.SetTweenShow("ShakeUnlockButtons");
        UITween.ShowTween("ShakeUnlockButtons");
    }

}
