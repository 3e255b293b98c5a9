// The example's scenes, set up in code with plain placeholder objects when SceneManager asks for
// them: Cover, Help, Garage, Shop, LevelSelect and the levels' scenes (City, Harbor).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Make;

/// <summary>
/// Shell.Boot installs Setup as Host.SceneSetup, so it runs with the scene name each time a scene
/// is loaded.
/// </summary>
public static class Scenes
{
    public static void Setup(string name)
    {
        switch (name)
        {
            case "Cover": Cover(); break;
            case "Help": Help(); break;
            case "Garage": Garage(); break;
            case "Shop": Shop(); break;
            case "LevelSelect": Add<LevelSelect>("LevelSelect"); break;
            case "City":
            case "Harbor": LevelScene.Setup(name); break;
            // An unknown name only logs a message, and the scene still gets the MessageBox below.
            default: Host.Log("the example has no scene named " + name); break;
        }
        // Every scene gets a MessageBox, whose tip text is a root object of its own.
        Add<MessageBox>("MessageBox").text = Text("Tip", null);
    }

    static void Cover()
    {
        // The cover panel keeps Panel's defaults: scaled to zero but active, so its toggles can be
        // found by name.
        var cover = Panel("Cover", null).AddComponent<Cover>();
        cover.music = Add<Toggle>("Music", cover.transform);
        cover.sound = Add<Toggle>("Sound", cover.transform);
        Panel("Setting", cover.transform);
        Add<BGMStayCtrl>("BGM").MusicName = "Cover";
    }

    static void Help()
    {
        Panel("Help", null).AddComponent<HelpCtrl>();
        Add<CtrlChoose>("CtrlChoose").chooseText = Text("ChooseText", null);
    }

    /// <summary>
    /// Garage and Shop share this coin display. Its add button carries the Image used as its
    /// background.
    /// </summary>
    static void Coins(Transform parent)
    {
        var coins = Add<Coins>("Coins", parent);
        coins.text = Text("CoinsText", coins.transform);
        coins.addButton = Add<Button>("AddCoins", coins.transform);
        coins.bg = coins.addButton.gameObject.AddComponent<Image>();
        // The sprites carry only a name.
        coins.normalSprite = new Sprite { name = "AddCoins" };
        coins.disableAddButtonSprite = new Sprite { name = "AddCoinsDisabled" };
    }

    static void Garage()
    {
        var camera = Add<Camera>("Main Camera");
        camera.tag = "MainCamera";
        var canvas = Obj("Canvas");
        Coins(canvas.transform);
        var info = Add<InfoWindowsCtrl>("InfoWindows", canvas.transform);
        info.infoText = Text("InfoText", info.transform);
        info.noButton = Obj("No", info.transform);
        // The info window is deactivated after its children are wired, so GameObject.Find cannot
        // click into it until something activates it.
        info.gameObject.SetActive(false);

        var garage = Add<Garage>("Garage");
        garage.busSpace = Obj("BusSpace").transform;
        garage.ccamera = camera.transform;
        garage.leftButton = Add<Image>("Left", canvas.transform).gameObject;
        garage.rightButton = Add<Image>("Right", canvas.transform).gameObject;
        garage.carNeedMoney = Text("CarNeedMoney", canvas.transform);
        // This text has no field; it exists only by name.
        Text("CarNeedRealMoneyText", canvas.transform);
        garage.upDateNeedMoney = Text("UpdateNeedMoney", canvas.transform);
        garage.fullDateNeedMoney = Text("FullUpdateNeedMoney", canvas.transform);
        garage.nowCarIndex_text = Text("CarIndex", canvas.transform);
        // Each list pairs a notification name with its item keys. Wheels gets an empty key list.
        garage.paints = List("Paints", canvas.transform, "ChangeColor", "paint_yellow", "paint_blue", "paint_red");
        garage.wheels = List("Wheels", canvas.transform, "ChangeWheel");
        garage.borads = List("Boards", canvas.transform, "ChangeBoard", "board_school", "board_party");
        garage.speedImageSlot = Slot("Speed", canvas.transform);
        garage.handingImageSlot = Slot("Handling", canvas.transform);
        var daily = Add<DailyBonusCtrl>("Daily", canvas.transform);
        daily.bonusText = Text("BonusText", daily.transform);
        daily.gameObject.SetActive(false);
        // Garage gets the daily bonus window's object, which is already inactive.
        garage.daily = daily.gameObject;
        foreach (string tween in new[] { "CarLock", "UpgradeButton", "PaintBanner", "WheelBanner", "BoardBanner", "Shake", "ShakeUnlockButtons" })
            Panel(tween, canvas.transform);
        Add<TouchMoveBtn>("TouchMove", canvas.transform);
        Add<BuYcarShakeButton>("BuyCarShake", canvas.transform);
    }

    static ItemListCtrl List(string name, Transform parent, string notification, params string[] keys)
    {
        var list = Add<ItemListCtrl>(name, parent);
        list.notificationName = notification;
        list.itemKeys = new List<string>(keys);
        return list;
    }

    static ImageSlot Slot(string name, Transform parent)
    {
        var slot = Add<ImageSlot>(name, parent);
        slot.fullImage = Add<Image>(name + "Full", slot.transform);
        slot.nowImage = Add<Image>(name + "Now", slot.transform);
        return slot;
    }

    static void Shop()
    {
        var canvas = Obj("Canvas");
        Coins(canvas.transform);
        // The tuples are (name, coins, extra, price, removeAd). For example, Coins5000 adds 5000
        // coins with 500 extra, at 3.99.
        var packs = new[] { ("Coins1000", 1000, 0, 0.99f, false), ("Coins5000", 5000, 500, 3.99f, false), ("NoAds", 2000, 0, 1.99f, true) };
        foreach (var (name, coins, extra, price, removeAd) in packs)
        {
            var pack = Add<BuyCashButton>(name, canvas.transform);
            // The key is the lowercased name, for example "coins1000" or "noads".
            pack.key = name.ToLowerInvariant();
            pack.AddCoin = coins;
            pack.tempAddCoin = extra;
            pack.price = price;
            pack.removeAd = removeAd;
            pack.addText = Text(name + "Coins", pack.transform);
            pack.tempAddCoinText = Text(name + "Extra", pack.transform);
            pack.priceText = Text(name + "Price", pack.transform);
            pack.FillInfo(); // the editor's menu item, whose labels the saved scene keeps
        }
    }
}
