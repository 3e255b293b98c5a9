/*
 * Starts the MusicName playlist 0.1 s after Start when the single playlist controller isn't
 * playing, or is playing a playlist with another name.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
public class BGMStayCtrl : MonoBehaviour
{
    public string MusicName = "Cover";
    void Start()
    {
        Invoke("PlayBGM", 0.1f);
    }

    void PlayBGM()
    {
        if (MasterAudio.OnlyPlaylistController.PlaylistState !=
            PlaylistController.PlaylistStates.Playing)
        {
            MasterAudio.StartPlaylist(MusicName);
        }

        if (MasterAudio.OnlyPlaylistController.PlaylistName != MusicName)
        {
            MasterAudio.StartPlaylist(MusicName);
        }
    }
}
