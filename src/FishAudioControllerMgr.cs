/*
 * Lazily creates one shared manager whose Initialize loads the audio controller prefab from
 * Resources once, names it, and keeps it across scene loads.
 */
using UnityEngine;
public class FishAudioControllerMgr
{
    static FishAudioControllerMgr _instance;
    GameObject AudioControllerObj = null;
    public FishAudioControllerMgr()
    {
    }
    public static FishAudioControllerMgr Instance
    {
        get
        {
            if (_instance == null)
                _instance = new FishAudioControllerMgr();
            return _instance;
        }
    }

    public void Initialize()
    {
        // Repeated Initialize calls do nothing once the object exists.
        if(AudioControllerObj == null)
        {
            AudioControllerObj = GameObject.Instantiate(Resources.Load("Prefabs/Audios/AudioController")) as GameObject;
            AudioControllerObj.name = "AudioController";
            // Without this, loading a new scene would destroy the audio controller.
            GameObject.DontDestroyOnLoad(AudioControllerObj);
        }
        
    }
}
