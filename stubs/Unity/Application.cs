// Stand-in for Unity's Application: quitting, opening a URL and additive scenes (recorded, not done
// on a device).
namespace UnityEngine
{
    public static class Application
    {
        public static bool QuitRequested;   // stub only: Quit was called
        public static string LastOpenedURL;  // stub only: the last URL OpenURL was given

        public static void Quit()
        {
            QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
            Debug.Log("OpenURL " + url);
        }

        // The scene's objects are made on the next frame (see Engine.DefineScene).
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            return Engine.LoadScene(levelName);
        }

        // Destroys the scene's root objects, except those kept by DontDestroyOnLoad.
        public static void UnloadLevel(string levelName)
        {
            Engine.UnloadScene(levelName);
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
