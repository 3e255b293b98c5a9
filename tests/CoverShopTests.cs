/*
 * Drives the game from the Cover scene with text commands and checks the Cover menu, the Help and
 * control-type choice, the audio toggles, the setting panel, the exit dialog on the back key, the
 * coin shop with its billing answers, and coin number grouping. Each test begins with Play.Start,
 * which boots a fresh game, and goes on with Play.Do. Commands run in order and the last one's
 * answer is returned, so each assert sees the state after the steps before it. Host.ExceptionCount
 * and Host.QuitRequested are read after play to see whether anything threw and whether quitting
 * was asked.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

public class CoverShopTests
{
    [Fact]
    public void Cover_plays_its_music_and_goes_to_help_until_a_control_type_is_chosen()
    {
        // The wait comes before the asserts so the Cover's start-up work, such as choosing its
        // playlist, has run.
        Play.Start("wait 0.2");
        Assert.True(Play.Visible("Cover"));
        Assert.Equal("Cover", MasterAudio.OnlyPlaylistController.PlaylistName);
        // No control type has been chosen yet, so Player leads to Help rather than to the Garage.
        Play.Do("click Cover OnPlayer");
        Assert.Equal("Help", Application.loadedLevelName);
        Assert.True(Play.Visible("Help"));
        // Choosing type 2 first is what lets the second Player click reach the Garage.
        Play.Do("click CtrlChoose OnChoose 2", "click Help OnBack", "click Cover OnPlayer");
        Assert.Equal("Garage", Application.loadedLevelName);
        // Reads back the stored choice, 2 from the click above.
        Assert.Equal(2, CtrlChoose.GetButtonType(-1));
        Assert.Equal(0, Host.ExceptionCount);
    }

    [Fact]
    public void Cover_music_restarts_when_another_playlist_plays()
    {
        Play.Start("wait 0.2");
        // Another playlist is started by hand, so coming back to the Cover has to switch the music
        // back to Cover.
        MasterAudio.StartPlaylist("InGame");
        Play.Do("click Cover OnHelp", "click Help OnBack", "wait 0.2");
        Assert.Equal("Cover", MasterAudio.OnlyPlaylistController.PlaylistName);
    }

    [Fact]
    public void Sound_and_music_toggles_are_kept_for_the_next_cover()
    {
        // Both toggles are switched off, and a Help round trip then rebuilds the Cover, so the
        // toggles are read back from what was kept.
        Play.Start("click Cover OnSound false", "click Cover OnMusic false", "click Cover OnHelp", "click Help OnBack", "wait 0.1");
        Assert.False(Play.Find<UnityEngine.UI.Toggle>("Sound").isOn);
        Assert.False(Play.Find<UnityEngine.UI.Toggle>("Music").isOn);
        Play.Do("click Cover OnSound true", "click Cover OnHelp", "click Help OnBack", "wait 0.1");
        Assert.True(Play.Find<UnityEngine.UI.Toggle>("Sound").isOn);
        // With sound back on, the mixer volume is full again, 1.
        Assert.Equal(1f, PersistentAudioSettings.MixerVolume);
    }

    [Fact]
    public void Setting_button_opens_and_closes_the_panel()
    {
        // The half-second wait comes before the panel's shown state is read.
        Play.Start("click Cover OnSetting", "wait 0.5");
        Assert.True(Play.Visible("Setting"));
        // A second OnSetting click closes the panel again.
        Play.Do("click Cover OnSetting");
        Assert.False(Play.Visible("Setting"));
        // OnCloseSetting closes it as well, and a later OnSetting opens it again.
        Play.Do("click Cover OnSetting", "click Cover OnCloseSetting");
        Assert.False(Play.Visible("Setting"));
        Play.Do("click Cover OnSetting", "wait 0.5");
        Assert.True(Play.Visible("Setting"));
    }

    [Fact]
    public void Back_key_opens_one_exit_dialog_no_closes_it_and_yes_quits()
    {
        Play.Start("wait 0.1");
        Assert.Empty(Object.FindObjectsOfType<ExitGame>());
        // Two Escape presses still leave only a single dialog.
        Play.Do("key Escape", "key Escape");
        Assert.Single(Object.FindObjectsOfType<ExitGame>());
        // The dialog is a clone of a prefab, so its object is addressed as ExitGame(Clone); No
        // removes it without asking to quit.
        Play.Do("click ExitGame(Clone) No");
        Assert.Empty(Object.FindObjectsOfType<ExitGame>());
        Assert.False(Host.QuitRequested);
        Play.Do("key Escape", "click ExitGame(Clone) Yes");
        Assert.True(Host.QuitRequested);
    }


    [Fact]
    public void Shop_fills_labels_and_unpaid_billing_grants_nothing()
    {
        // Type 1 is chosen so that Player reaches the Garage, whose Coins OnShop button loads the
        // Shop.
        Play.Start("click Cover OnHelp", "click CtrlChoose OnChoose 1", "click Help OnBack", "click Cover OnPlayer", "click Coins OnShop", "wait 0.1");
        Assert.Equal("Shop", Application.loadedLevelName);
        Assert.Equal("5000", Play.Text("Coins5000Coins"));
        Assert.Equal("500", Play.Text("Coins5000Extra"));
        Assert.Equal("$3.99", Play.Text("Coins5000Price"));
        // With no paid answer from billing, the success callback is refused and money stays at the
        // starting 500.
        Play.Do("click Coins5000 ClickBuy");
        Assert.StartsWith("refused", Play.Do("click Coins5000 BuySucceeded"));
        Assert.Equal(500, Main.Sington().GetUserData().money);
        // Once billing answers paid, the buy grants 5000 at once, so 500 + 5000 = 5500; the 500
        // shown as extra is not part of that sum.
        ZallalinSDK.Instance().AnswerPaid = true;
        Play.Do("click Coins5000 ClickBuy");
        Assert.Equal(5500, Main.Sington().GetUserData().money);
        Assert.False(ZallalinSDK.Instance().AdsClosed);
        // NoAds closes the ads; the wait comes before the coins label is read.
        Play.Do("click NoAds ClickBuy", "wait 0.6");
        Assert.True(ZallalinSDK.Instance().AdsClosed);
        Assert.Equal("7500", Play.Text("CoinsText"));
    }

    [Fact]
    public void Coins_shop_button_is_disabled_only_in_the_shop()
    {
        // Without the daily bonus claimed, the Garage coin label shows the starting 500.
        Play.Start("click Cover OnHelp", "click CtrlChoose OnChoose 1", "click Help OnBack", "click Cover OnPlayer", "wait 0.6");
        Assert.Equal("500", Play.Text("CoinsText"));
        Assert.True(Play.Find<UnityEngine.UI.Button>("AddCoins").enabled);
        // Inside the Shop, the AddCoins button is turned off and shows its disabled sprite.
        Play.Do("click Coins OnShop", "wait 0.1");
        Assert.False(Play.Find<UnityEngine.UI.Button>("AddCoins").enabled);
        Assert.Equal("AddCoinsDisabled", Play.Find<UnityEngine.UI.Image>("AddCoins").sprite.name);
    }

    [Fact]
    public void ToSeparatedNumber_puts_a_separator_every_three_digits_left_of_the_dot()
    {
        // Digits are grouped by threes counting leftward from the dot, so 1234567.89 becomes
        // 1,234,567.89; three digits or fewer get no separator.
        Assert.Equal("1,234,567.89", Coins.ToSeparatedNumber("1234567.89"));
        Assert.Equal("123,456", Coins.ToSeparatedNumber("123456"));
        Assert.Equal("12", Coins.ToSeparatedNumber("12"));
    }
}
