using System.Collections;
using UnityEngine;

public class UnityCommonFunction : MonoBehaviour
{
    public delegate void EventEndwithNoParamDelegate();

    private static UnityCommonFunction m_instance;

    public static UnityCommonFunction Instance
    {
        get
        {
            if (m_instance == null)
            {
                GameObject gameObject = new GameObject("UnityCommonFunction");
                m_instance = gameObject.AddComponent<UnityCommonFunction>();
                DontDestroyOnLoad(gameObject);
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Loads the scene beside the open ones, keeps the scene loading screen up for at least delay
    /// seconds, then hides it and runs the callbacks in order.
    /// </summary>
    public void LoadLevelAdditiveAsync(string scene, EventEndwithNoParamDelegate[] callbacks, float delay)
    {
        StartCoroutine(LoadLevel(scene, callbacks, delay));
    }

    private IEnumerator LoadLevel(string scene, EventEndwithNoParamDelegate[] callbacks, float delay)
    {
        float time = 0;
        yield return Application.LoadLevelAdditiveAsync(scene);
        while (time < delay)
        {
            time += Time.deltaTime;
            yield return null;
        }
        UISceneLoadingWidget.Instance.Hide();
        foreach (EventEndwithNoParamDelegate callback in callbacks)
        {
            callback();
        }
    }
}
