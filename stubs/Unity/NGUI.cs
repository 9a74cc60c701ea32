// Stand-in for the NGUI plug-in: widgets, buttons, inputs, scroll views and event delegates, without
// drawing.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private void OnClick()
    {
        EventDelegate.Execute(onClick);
    }
}

public class UIInput : MonoBehaviour
{
    public string value = string.Empty;
    public string defaultText = string.Empty;
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>
    /// This stub's ResetPosition does nothing, while NGUI's ResetPosition moves the view's content
    /// back to its start.
    /// </summary>
    public void ResetPosition()
    {
    }
}

public class UICamera : MonoBehaviour
{
    public static Camera mainCamera;

    private void Awake()
    {
        mainCamera = GetComponent<Camera>();
    }
}

public static class NGUITools
{
    // This object or a parent, active or not.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T found = t.GetComponent<T>();
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback m_callback;

    public EventDelegate(Callback call)
    {
        m_callback = call;
    }

    // The same callback is not added twice.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate d in list)
        {
            if (d.m_callback == callback)
            {
                return d;
            }
        }
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        int index = list.FindIndex(delegate (EventDelegate listed) { return listed.m_callback == callback; });
        if (index >= 0)
        {
            list.RemoveAt(index);
        }
        return index >= 0;
    }

    // Callbacks may change the list while it runs.
    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
        {
            d.m_callback();
        }
    }
}
