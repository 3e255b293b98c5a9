/*
 * Runs the title screen: initialises Main, plays the cover tween, mirrors and writes MasterAudio's
 * persistent sound and music volumes through two toggles, and opens or closes a settings panel. It
 * also opens the exit dialog on the back key and routes to the help scene or the garage.
 */
using UnityEngine;

public class Cover : MonoBehaviour 
{
    public UnityEngine.UI.Toggle music;
    public UnityEngine.UI.Toggle sound;

	void Start () 
	{
        Main.Sington(); //Init Main 
		UITween.ShowTween("Cover");

        // Only a saved volume of exactly zero turns the matching toggle off; any other value
        // leaves the toggle as set in the scene.
        if (0 == DarkTonic.MasterAudio.PersistentAudioSettings.MixerVolume)
            sound.isOn = false;
        if (0 == DarkTonic.MasterAudio.PersistentAudioSettings.MusicVolume)
            music.isOn = false;
	}


    public void OnSound(bool ison)
    {
        // Volumes are only ever written as full (1) or silent (0).
        if(ison)
            DarkTonic.MasterAudio.PersistentAudioSettings.MixerVolume = 1;
        else
            DarkTonic.MasterAudio.PersistentAudioSettings.MixerVolume = 0;

    }

    public void OnMusic(bool ison)
    {
        if (ison)
            DarkTonic.MasterAudio.PersistentAudioSettings.MusicVolume = 1;
        else
            DarkTonic.MasterAudio.PersistentAudioSettings.MusicVolume = 0;
    }

    bool isSettingOpen;
    /// <summary>
    /// isSettingOpen records which tween to play next, so each call alternates show and hide.
    /// </summary>
    public void OnSetting()
    {
        if (false == isSettingOpen)
        {
            isSettingOpen = true;
            UITween.ShowTween("Setting");
        }
        else
        {
            isSettingOpen = false;
            UITween.HideTween("Setting");
        }
    }

    /// <summary>
    /// Hides the panel and clears isSettingOpen, so the next OnSetting call opens it again.
    /// </summary>
    public void OnCloseSetting()
    {
        isSettingOpen = false;
        UITween.HideTween("Setting");
    }

    void Update()
    {
        // The back key opens the exit dialog, one at a time.
        if (Input.GetKeyDown(KeyCode.Escape) && !ExitGame.Exsit())
            Instantiate(Resources.Load("ExitGame"));
    }

    public void OnHelp()
    {
        ChangeScene.StartChange("Help", 2);
    }

    public void OnPlayer()
    {
		// When CtrlChoose.GetButtonType(-1) returns -1, the help scene opens instead of the
		// garage.
		if(CtrlChoose.GetButtonType(-1) != -1)
		{
	        Loading.LoadScene( "Garage","Loading");
		}else
		{
			OnHelp();
		}
    }

}
