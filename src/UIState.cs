using UnityEngine;

/// <summary>
/// A screen: it registers itself under its State in Start and is shown and hidden by
/// UIStateManage.
/// </summary>
public class UIState : MonoBehaviour
{
    public UI_STATE State;

    protected void Start()
    {
        UIStateManage.Instance.Register(this);
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
