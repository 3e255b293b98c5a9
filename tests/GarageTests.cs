/*
 * Checks the Garage: the page of buses with arrows, prices and stat bars, paging by button and by
 * drag, buying buses and upgrades with coins, paint, wheel and board items, billing-paid
 * purchases, the daily bonus, and starting a level. ToGarage reaches the Garage with control type
 * 1 chosen and, unless told not to, claims the daily bonus, which raises coins from 500 to 600.
 * Tests read Garage.instanse and the user data, and sometimes set money or nowLevel on them
 * directly to reach a case without playing up to it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GarageTests
{
    /// <summary>
    /// Read on each use, since each test boots a new game with new objects.
    /// </summary>
    static Garage garage => Garage.instanse;
    static GameDataEditor.GDEUserDataData user => Main.Sington().GetUserData();

    /// <summary>Cover to Garage with a control type chosen; the daily bonus claimed unless asked not to.</summary>
    static void ToGarage(bool claim = true)
    {
        // Help with type 1 chosen makes Player open the Garage.
        Play.Start("click Cover OnHelp", "click CtrlChoose OnChoose 1", "click Help OnBack", "click Cover OnPlayer", "wait 0.1");
        if (claim) Play.Do("click Daily OnGetBonus");
    }

    [Fact]
    public void Garage_page_shows_the_users_bus_with_its_prices_bars_and_wheels()
    {
        ToGarage();
        // Four buses in this order, and only the model of the bus on show is active.
        Assert.Equal(new[] { "schoolbus", "citybus", "partybus", "truck" }, garage.cars.Select(c => c.Key));
        Assert.Equal(1, garage.carShows.Count(s => s.activeSelf));
        // The label is one-based: nowCar 0 shows "1".
        Assert.Equal("1", Play.Text("CarIndex"));
        // At the first bus the left arrow is gray and the right white; at the last bus the right
        // arrow turns gray.
        Assert.Equal(Color.gray, Play.Find<UnityEngine.UI.Image>("Left").color);
        Assert.Equal(Color.white, Play.Find<UnityEngine.UI.Image>("Right").color);
        Assert.Equal("$0.99", Play.Text("CarNeedRealMoneyText"));
        Assert.Equal("200", Play.Text("UpdateNeedMoney"));
        Assert.Equal("$1.99", Play.Text("FullUpdateNeedMoney"));
        Assert.False(Play.Visible("CarLock"));
        // Bars are fills over 70: full speed 60 gives 60/70, about 0.857, and current speed 40
        // gives 40/70.
        Assert.Equal(60f / 70f, Play.Find<UnityEngine.UI.Image>("SpeedFull").fillAmount, 3);
        Assert.Equal(40f / 70f, Play.Find<UnityEngine.UI.Image>("SpeedNow").fillAmount, 3);
        Assert.True(Play.Find<ItemBuyButton>("wheel_basic").isSelect);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void Left_and_right_stop_at_the_ends_and_a_drag_turns_the_page()
    {
        ToGarage();
        // OnLeft at the first bus keeps nowCar at 0.
        Play.Do("click Garage OnLeft");
        Assert.Equal(0, garage.nowCar);
        // A drag of -30 moves one page forward, and +30 moves one back.
        Play.Do("drag -30");
        Assert.Equal(1, garage.nowCar);
        // The second bus is locked and costs 800 coins.
        Assert.True(Play.Visible("CarLock"));
        Assert.Equal("800", Play.Text("CarNeedMoney"));
        // Three right clicks starting from 1 stop at 3, the last index.
        Play.Do("click Garage OnRight", "click Garage OnRight", "click Garage OnRight");
        Assert.Equal(3, garage.nowCar);
        Assert.Equal(Color.gray, Play.Find<UnityEngine.UI.Image>("Right").color);
        Play.Do("drag 30");
        Assert.Equal(2, garage.nowCar);
    }

    [Fact]
    public void Buying_a_bus_takes_its_price_and_too_few_coins_offer_the_shop()
    {
        ToGarage();
        // The buy asks first; with 600 coins the 800-coin bus is refused with the not-enough-cash
        // text.
        Play.Do("click Garage OnRight", "click Garage BuyCar");
        Assert.Equal("Do you wanna buy this bus?", Play.Text("InfoText"));
        Play.Do("click InfoWindows Yes");
        Assert.StartsWith("Not enough cash!", Play.Text("InfoText"));
        Assert.False(garage.GetNowCar().isunlcok);
        // With 1000 coins the bus unlocks and 1000 − 800 = 200 is left.
        user.money = 1000;
        Play.Do("click InfoWindows No", "click Garage BuyCar", "click InfoWindows Yes");
        Assert.True(garage.GetNowCar().isunlcok);
        Assert.Equal(200, user.money);
        // On the next bus, the second Yes answers the not-enough offer and opens the Shop.
        Play.Do("click Garage OnRight", "click Garage BuyCar", "click InfoWindows Yes", "click InfoWindows Yes");
        Assert.Equal("Shop", Application.loadedLevelName);
    }

    [Fact]
    public void Upgrades_cost_coins_grow_the_bars_and_stop_at_level_five()
    {
        ToGarage();
        // One upgrade costs 200, so 600 − 200 = 400, and the current-speed bar rises from 40/70 to
        // 44/70.
        Play.Do("click Garage OnClickUpdate", "click InfoWindows Yes");
        Assert.Equal(1, garage.GetNowCar().nowLevel);
        Assert.Equal(400, user.money);
        Assert.Equal(44f / 70f, Play.Find<UnityEngine.UI.Image>("SpeedNow").fillAmount, 3);
        // At level 5 no confirmation window opens and the upgrade button is hidden.
        garage.GetNowCar().nowLevel = 5;
        Play.Do("click Garage OnLeft", "click Garage OnClickUpdate");
        Assert.Null(GameObject.Find("InfoWindows"));
        Assert.False(Play.Visible("UpgradeButton"));
        garage.GetNowCar().nowLevel = 1;
        // With 10 coins the upgrade is refused and the level stays at 1.
        user.money = 10;
        Play.Do("click Garage OnClickUpdate", "click InfoWindows Yes");
        Assert.StartsWith("Not enough cash!", Play.Text("InfoText"));
        Assert.Equal(1, garage.GetNowCar().nowLevel);
    }

    [Fact]
    public void Paint_wheel_and_board_banners_and_item_clicks_change_the_bus()
    {
        ToGarage();
        // Each banner click shows its own banner and hides the others.
        Play.Do("click Garage PaintClick");
        Assert.True(Play.Visible("PaintBanner"));
        Assert.False(Play.Visible("WheelBanner"));
        Play.Do("click paint_blue OnClick");
        Assert.Equal("paint_blue", garage.GetNowCar().nowpaint.Key);
        // A click on paint_red leaves blue in place.
        Play.Do("click paint_red OnClick");
        Assert.Equal("paint_blue", garage.GetNowCar().nowpaint.Key);
        // Selecting a wheel sets nowwheel and marks that item button as selected.
        Play.Do("click Garage WheelClick", "click wheel_sport OnClick");
        Assert.Equal("wheel_sport", garage.GetNowCar().nowwheel.Key);
        Assert.True(Play.Find<ItemBuyButton>("wheel_sport").isSelect);
        Play.Do("click Garage BoardClick");
        Assert.True(Play.Visible("BoardBanner"));
        Assert.False(Play.Visible("PaintBanner"));
    }

    [Fact]
    public void Real_money_buys_grant_nothing_unpaid_and_everything_paid()
    {
        ToGarage();
        // Without a paid answer both success callbacks are refused and nothing changes: the bus
        // stays locked, ads stay open and the level stays 0.
        Play.Do("click Garage OnRight", "click Garage OnRealMoneyBuy", "click Garage OnFullUpdate");
        Assert.StartsWith("refused", Play.Do("click Garage BuySucceeded"));
        Assert.StartsWith("refused", Play.Do("click Garage UpgradeYes"));
        Assert.False(garage.GetNowCar().isunlcok || ZallalinSDK.Instance().AdsClosed);
        Assert.Equal(0, garage.GetNowCar().nowLevel);
        // Once paid, the real-money buy unlocks the bus and every one of its wheels and closes the
        // ads; the full upgrade sets level 5.
        ZallalinSDK.Instance().AnswerPaid = true;
        Play.Do("click Garage OnRealMoneyBuy");
        Assert.True(garage.GetNowCar().isunlcok);
        Assert.All(garage.GetNowCar().wheel_list, w => Assert.True(w.isunlcok));
        Assert.True(ZallalinSDK.Instance().AdsClosed);
        Play.Do("click Garage OnFullUpdate");
        Assert.Equal(5, garage.GetNowCar().nowLevel);
    }

    [Fact]
    public void Daily_bonus_blocks_play_until_claimed_once_a_day()
    {
        // Without the claim, the Daily window stays up and Play does not leave the Garage.
        ToGarage(claim: false);
        Assert.NotNull(GameObject.Find("Daily"));
        Play.Do("click Garage Play");
        Assert.Equal("Garage", Application.loadedLevelName);
        Play.Do("click Daily OnGetBonus");
        // Claiming adds 100, from 500 to 600, and marks the bonus as taken.
        Assert.Equal(600, user.money);
        Assert.True(DailyBonusCtrl.IsGot());
        // Going back to the Cover and in again, the Daily window does not appear a second time.
        Play.Do("click Garage OnBack", "click Cover OnPlayer", "wait 0.1");
        Assert.Null(GameObject.Find("Daily"));
    }

    [Fact]
    public void Play_keeps_the_bus_and_only_an_unlocked_level_starts()
    {
        ToGarage();
        // A locked bus makes Play shake the unlock buttons and keeps schoolbus as the chosen bus.
        Play.Do("click Garage OnRight", "click Garage Play");
        Assert.True(Application.loadedLevelName == "Garage" && Play.Visible("ShakeUnlockButtons"));
        Assert.Equal("schoolbus", user.nowcar);
        user.money = 1000;
        // After the buy, Play records citybus and moves on to LevelSelect.
        Play.Do("click Garage BuyCar", "click InfoWindows Yes", "click Garage Play");
        Assert.Equal("citybus", user.nowcar);
        // Level 2 is locked, so this click leaves the scene unchanged.
        Play.Do("click LevelSelect OnLevel 2");
        Assert.Equal("LevelSelect", Application.loadedLevelName);
        Play.Do("click LevelSelect OnLevel 1", "wait 0.1");
        Assert.Equal("City", Application.loadedLevelName);
        // The level spawns a clone of the chosen bus.
        Assert.Equal("citybus(Clone)", CarParkGameRule.instanse.userCar.name);
        // OnBack in the Garage returns to the Cover.
        Play.Do("click GameRule OnMenu", "click Cover OnPlayer", "click Garage OnBack");
        Assert.Equal("Cover", Application.loadedLevelName);
    }
}
