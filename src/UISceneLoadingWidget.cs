/*
 * Awake publishes the instance and hides the cover; Show restarts a countdown that Update spends,
 * so the cover hides itself if Hide never comes.
 */
using UnityEngine;

/// <summary>
/// Covers the screen while a scene loads; it gives up after ConstLength.TIME_OUT.
/// </summary>
public class UISceneLoadingWidget : MonoBehaviour
{
    public static UISceneLoadingWidget Instance;
    [SerializeField]
    private UILabel textLabel;
    private float m_timeLeft;

    private void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    public void Show(string text)
    {
        textLabel.text = text;
        m_timeLeft = ConstLength.TIME_OUT;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs only while the object is active, so the countdown stops once hidden.
    /// </summary>
    private void Update()
    {
        m_timeLeft -= Time.deltaTime;
        if (m_timeLeft <= 0)
        {
            Hide();
        }
    }
}
