// Stand-in for the audio plug-in's AudioController: a device, so it records what would play.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public static List<string> Played = new List<string>();   // stub only: "Play X", "Stop X", "Music X"

    public static void Play(string audioID)
    {
        Played.Add("Play " + audioID);
    }

    public static void Stop(string audioID)
    {
        Played.Add("Stop " + audioID);
    }

    public static void PlayMusic(string audioID)
    {
        Played.Add("Music " + audioID);
    }
}
