/*
 * Plays levels through Play.Level and checks how a level starts, how its clock runs, picking up
 * passengers at stops, cancelling a stop by driving away, skipping walks, and the payout on a win.
 * Passengers show in GoodText as boarded/total, and stops with their passenger heaps are read from
 * the rule's parkMission list. Waits and drives of set lengths bring play to the moment each
 * assert needs. WinLevelOne is a full run of level 1 that the payout test builds on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    static CarParkGameRule rule => CarParkGameRule.instanse;

    [Fact]
    public void Level_start_spawns_the_bus_and_pairs_stops_with_their_passengers()
    {
        Play.Level(1);
        // Level 1 has two stops with 2 and 3 passengers, which gives 0/5.
        Assert.Equal("0/5", Play.Text("GoodText"));
        Assert.Equal(2, rule.parkMission.Count);
        // Each StopN is paired with the heap of the same number, HeapN.
        Assert.All(rule.parkMission, m => Assert.Equal(m.name.Replace("Stop", "Heap"), m.missionStockHeap.name));
        Assert.Equal(new[] { 2, 3 }, rule.parkMission.OrderBy(m => m.name).Select(m => m.list.Count));
        Assert.Equal(2, rule.parkMission.First(m => m.name == "Stop1").missionStockHeap.startPositionCurvySpline.Count);
        // FinalPoint does not exist yet, and the arrow points at Stop1 first.
        Assert.Null(GameObject.Find("FinalPoint"));
        Assert.False(rule.roadMapCreator.startPoint.activeSelf);
        Assert.Equal("Stop1", rule.arrowTrigger.GetArrowComponent.target.name);
        Assert.Equal("InGame", DarkTonic.MasterAudio.MasterAudio.OnlyPlaylistController.PlaylistName);
        Assert.NotNull(GameObject.Find("LevelTip1(Clone)"));
        Assert.Equal("01:57", Play.Text("GameTime"));
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void Each_stop_brings_as_many_passengers_as_its_data_asks()
    {
        // Level 3 carries 7 passengers and level 4 carries 8.
        Play.Level(3);
        Assert.Equal("0/7", Play.Text("GoodText"));
        Play.Level(4);
        Assert.Equal("0/8", Play.Text("GoodText"));
    }

    [Fact]
    public void Clock_runs_only_under_control_and_shows_minutes_and_seconds()
    {
        Play.Level(1);
        // With control off the clock holds at 125.7, shown as 02:05: 125 seconds is 2 minutes 5,
        // and the fraction is dropped.
        rule.userCar.canControl = false;
        rule.time = 125.7f;
        Play.Do("wait 1");
        Assert.Equal(125.7f, rule.time);
        Assert.Equal("02:05", Play.Text("GameTime"));
    }

    [Fact]
    public void Pickup_boards_the_passengers_and_gives_control_back()
    {
        Play.Level(1);
        // At (0, 38) the bus stands at Stop1; after 3 seconds control is taken and drive commands
        // are refused.
        Play.Do("drive 0 38", "wait 3");
        Assert.False(rule.userCar.canControl);
        Assert.StartsWith("refused", Play.Do("drive 0 60"));
        Assert.Contains("camera: view StandInLine on Level1(Clone)/Heap1", Play.Do("wait 2.5", "show"));
        // About 28 seconds after stopping, both passengers are aboard (2/5): control returns, the
        // whistle has played and the arrow moves on to Stop2.
        Play.Do("wait 22.5");
        Assert.Equal("2/5", Play.Text("GoodText"));
        Assert.True(rule.userCar.canControl);
        Assert.Contains("whistle", DarkTonic.MasterAudio.MasterAudio.SoundsPlayed);
        Assert.Equal("Stop2", rule.arrowTrigger.GetArrowComponent.target.name);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void Leaving_a_stop_before_it_parks_starts_its_count_again()
    {
        Play.Level(1);
        Play.Do("drive 0 38");
        // Driving away before parking finishes, coming back and leaving again after half a second
        // leaves the bus under control and missionCount still at 2.
        Play.Do("drive 0 20", "drive 0 38", "wait 0.5", "drive 0 20");
        Assert.True(rule.userCar.canControl);
        Assert.Equal(2, rule.missionCount);
    }

    [Fact]
    public void Skip_finishes_the_walks_at_once()
    {
        Play.Level(1);
        // Skipping the guards' walk and waiting nine seconds gets their part done before the skip
        // button is used.
        Play.Do("drive 0 38", "wait 1", "click schoolbus(Clone) SkipSwatWalk", "wait 9"); // the guards' walk out too
        Assert.NotNull(GameObject.Find("SkipButton"));
        // The skip completes boarding within 3 seconds, and the whistle sounds only once.
        Play.Do("click GameRule OnSkipButtonClick", "wait 3");
        Assert.Equal("2/5", Play.Text("GoodText"));
        Assert.Single(DarkTonic.MasterAudio.MasterAudio.SoundsPlayed, "whistle");
        Assert.True(rule.userCar.canControl);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void A_bus_spawned_at_a_stop_parks_without_driving()
    {
        // Level 2 starts the bus at a stop (z −2) with control off, and boarding runs without
        // driving to 3/6 within 25 seconds.
        Play.Level(2);
        Assert.False(rule.userCar.canControl);
        Assert.Equal(-2f, rule.userCar.transform.position.z, 3);
        Play.Do("wait 25");
        Assert.Equal("3/6", Play.Text("GoodText"));
    }

    static void WinLevelOne()
    {
        Play.Level(1);
        // Stop1 and then Stop2 are served, after which FinalPoint appears as the arrow's target;
        // reaching it at (160, 98) removes it, and the drive on to (0, 158) ends the level.
        Play.Do("drive 0 38", "wait 28", "drive 0 98", "wait 32");
        Assert.NotNull(GameObject.Find("FinalPoint"));
        Assert.Equal("FinalPoint", rule.arrowTrigger.GetArrowComponent.target.name);
        Play.Do("drive 160 98");
        Assert.Null(GameObject.Find("FinalPoint"));
        Play.Do("drive 0 98", "drive 0 158", "wait 30");
    }

    [Fact]
    public void Drop_off_and_win_pay_stars_and_passengers_and_unlock_the_next_level()
    {
        WinLevelOne();
        Assert.True(rule.hasWin);
        // Five passengers stand idle off the bus, past x 4.
        Assert.Equal(5, Object.FindObjectsOfType<DancePeople>().Count(p => p.name.StartsWith("Passenger") && p.gameObject.activeSelf && !p.walkToTarget && p.transform.position.x > 4));
        // Two stars and a 150 total bonus: 600 + 150 = 750 coins.
        Assert.Equal("x2", Play.Text("StarCount"));
        Assert.Equal("150", Play.Text("TotalBonus"));
        Assert.Equal(750, Main.Sington().GetUserData().money);
        Assert.Equal(2, Main.Sington().GetNowLevelData(1).nowStars);
        // Level 2 unlocks, the rate-over panel shows and time stops.
        Assert.True(Main.Sington().GetNowLevelData(2).isunlcok);
        Assert.True(Play.Visible("RateOver"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void Stars_pay_coins_only_past_the_best_kept()
    {
        Play.Level(1);
        // With 2 stars kept as best, a finish at time 50 shows 0 stars and 0 bonus, and the kept
        // best stays 2.
        Main.Sington().GetNowLevelData(1).nowStars = 2;
        rule.time = 50;
        rule.SendMessage("ShowWinUI");
        Assert.Equal("x0", Play.Text("StarCount"));
        Assert.Equal("0", Play.Text("StarBonus"));
        Assert.Equal(2, Main.Sington().GetNowLevelData(1).nowStars);
        // At time 100 the same call shows one star and a star bonus of 50.
        rule.time = 100;
        rule.SendMessage("ShowWinUI");
        Assert.Equal("x1", Play.Text("StarCount"));
        Assert.Equal("50", Play.Text("StarBonus"));
    }
}
