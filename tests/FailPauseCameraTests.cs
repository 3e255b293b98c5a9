/*
 * Plays levels through Play.Level and checks failure by time-out and by crash, pausing, the pause
 * menu's scene buttons and the cycling of camera views. Tests reach into the running rule through
 * CarParkGameRule.instanse and set time, canControl or bus values directly to force a state. They
 * then advance play with wait and drive commands and read labels, visible tweens, Time.timeScale
 * and the sounds played.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

public class FailPauseCameraTests
{
    static CarParkGameRule rule => CarParkGameRule.instanse;

    [Fact]
    public void Time_out_shows_its_message_and_the_fail_panel_once()
    {
        Play.Level(1);
        // Half a second is left, so a one-second wait runs the clock out.
        rule.time = 0.5f;
        Play.Do("wait 1");
        Assert.Equal("Time Out!", Play.Text("InfoText"));
        Assert.Contains("TimeOut", MasterAudio.SoundsPlayed);
        // The fail panel shows only after a further delay.
        Play.Do("wait 1.5");
        Assert.True(Play.Visible("Fail"));
        Play.Do("wait 2");
        // Further waiting does not replay Fail, which is heard exactly once, and time stays
        // stopped at 0.
        Assert.Single(MasterAudio.SoundsPlayed, "Fail");
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Crash_zone_turns_the_view_and_fails_the_level()
    {
        Play.Level(1);
        // This drive puts the bus into a crash zone.
        Play.Do("drive 30 40");
        Assert.False(rule.userCar.canControl);
        // A crash takes control away, halves time and gives the follow camera the Dead view's
        // distance.
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal(rule.followCamera.ReturnCamera("Dead").distance, rule.followCamera.distance);
        // The crash message is still empty at 2.8 seconds and is set by 3.2.
        Play.Do("wait 2.8");
        Assert.Equal("", Play.Text("InfoText"));
        Play.Do("wait 0.4");
        Assert.Equal("Your bus crashed!", Play.Text("InfoText"));
        Play.Do("wait 2");
        Assert.True(Play.Visible("Fail"));
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void Pause_stops_time_only_while_driving()
    {
        Play.Level(1);
        // Pausing while in control stops time and shows Pause; drive commands are refused
        // meanwhile.
        Play.Do("click GameRule ShowPause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Play.Visible("Pause"));
        Assert.StartsWith("refused", Play.Do("drive 0 10"));
        // HidePause brings time back to 1, and by 1.2 seconds the panel object is gone.
        Play.Do("click GameRule HidePause", "wait 1.2");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("Pause"));
        // Without control, ShowPause leaves time running at 1.
        rule.userCar.canControl = false;
        Play.Do("click GameRule ShowPause");
        Assert.Equal(1f, Time.timeScale);
    }

    [Theory]
    [InlineData(1, "Garage", 2)]
    [InlineData(3, "LevelSelect", 3)]
    [InlineData(4, "Cover", 4)]
    public void Next_level_goes_on_in_the_same_scene_or_to_level_select_or_the_cover(int level, string scene, int nowLevel)
    {
        // Level 4 is played with the truck, the others with the school bus; next level from 1 goes
        // to Garage with nowlevel 2, from 3 to LevelSelect, and from 4 to the Cover.
        Play.Level(level, level == 4 ? "truck" : "schoolbus");
        Play.Do("click GameRule ShowPause", "click GameRule OnNextLevel");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(scene, Application.loadedLevelName);
        Assert.Equal(nowLevel, Main.Sington().GetUserData().nowlevel);
    }

    [Fact]
    public void Menu_level_select_and_reset_buttons_load_their_scenes_at_normal_speed()
    {
        Play.Level(1);
        // Reset reloads City at normal speed, and level select from there leads to the Garage.
        Play.Do("click GameRule ShowPause", "click GameRule OnReset");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("City", Application.loadedLevelName);
        Play.Do("wait 0.1", "click GameRule OnLevelSelect");
        Assert.Equal("Garage", Application.loadedLevelName);
        Play.Level(1);
        Play.Do("click GameRule OnMenu");
        Assert.Equal("Cover", Application.loadedLevelName);
    }

    [Fact]
    public void Camera_views_wrap_skip_missing_ones_and_scale_by_the_bus()
    {
        Play.Level(1);
        // The fifth view change below shows the follow camera taking this scale of 2.
        rule.userCarPartyBus.inGameCameraDistanceScale = 2;
        // Four clicks give bus_FirstPerson, Camera2, Camera1 and then bus_FirstPerson again, so
        // three views are reached before the cycle wraps.
        var views = Enumerable.Range(0, 4).Select(_ =>
        {
            Play.Do("click GameRule CameraNextChange");
            return rule.cameraList[rule.nowCameraIndex];
        }).ToArray();
        Assert.Equal(new[] { "bus_FirstPerson", "Camera2", "Camera1", "bus_FirstPerson" }, views);
        Play.Do("click GameRule CameraNextChange");
        Assert.Equal(2f, rule.followCamera.distanceScale);
        // Without control the click leaves the view where the fifth click put it, Camera2.
        rule.userCar.canControl = false;
        Play.Do("click GameRule CameraNextChange");
        Assert.Equal("Camera2", rule.cameraList[rule.nowCameraIndex]);
    }
}
