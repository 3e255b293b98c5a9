// Plain stand-in of the Master Audio package (DarkTonic.MasterAudio): there is no audio device, so
// it keeps the playlist state and the list of sounds asked for, and prints each with Host.Log.
// Volumes are kept in PlayerPrefs. Host.Resetting clears the playlist and the sounds list.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class PlaylistController
    {
        public enum PlaylistStates
        {
            Stopped,
            Playing
        }

        public PlaylistStates PlaylistState { get; internal set; } = PlaylistStates.Stopped;

        // The last playlist started (kept after a stop).
        public string PlaylistName { get; internal set; }
    }

    public static class MasterAudio
    {
        static MasterAudio()
        {
            Host.Resetting += () =>
            {
                OnlyPlaylistController = new PlaylistController();
                SoundsPlayed.Clear();
            };
        }

        public static PlaylistController OnlyPlaylistController { get; private set; } = new PlaylistController();

        // Every sound asked for, in order (a delayed one is recorded when asked).
        public static readonly List<string> SoundsPlayed = new List<string>();

        public static void StartPlaylist(string playlistName)
        {
            OnlyPlaylistController.PlaylistName = playlistName;
            OnlyPlaylistController.PlaylistState = PlaylistController.PlaylistStates.Playing;
            Host.Log("[audio] playlist " + playlistName);
        }

        public static void StopAllPlaylists()
        {
            OnlyPlaylistController.PlaylistState = PlaylistController.PlaylistStates.Stopped;
            Host.Log("[audio] playlists stopped");
        }

        public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f)
        {
            SoundsPlayed.Add(sType);
            Host.Log("[audio] sound " + sType + (delaySoundTime > 0 ? " in " + delaySoundTime + " s" : ""));
        }
    }

    public static class PersistentAudioSettings
    {
        const string MixerKey = "Audio.MixerVolume";
        const string MusicKey = "Audio.MusicVolume";

        // null until set once.
        public static float? MixerVolume
        {
            get { return Read(MixerKey); }
            set { Write(MixerKey, value); }
        }

        public static float? MusicVolume
        {
            get { return Read(MusicKey); }
            set { Write(MusicKey, value); }
        }

        static float? Read(string key)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetFloat(key) : (float?)null;
        }

        static void Write(string key, float? value)
        {
            if (value.HasValue)
                PlayerPrefs.SetFloat(key, value.Value);
            else
                PlayerPrefs.DeleteKey(key);
        }
    }
}
