/*
 * ShowDialog sets the text, the callback and a countdown of m_showTime seconds. Update runs only
 * while the object is active, counts that time down and, at zero, hides the dialog before running
 * the callback.
 */
using System;
using UnityEngine;

/// <summary>
/// A short message that closes by itself after a while, then runs its callback.
/// </summary>
public class UISmallDialog : MonoBehaviour
{
    public static UISmallDialog Instance;
    [SerializeField]
    private UILabel textLabel;
    [SerializeField]
    private float m_showTime = 2f;
    private float m_timeLeft;
    private Action m_onClose;

    private void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A new call while one message shows replaces both its text and its callback, so the earlier
    /// callback never runs.
    /// </summary>
    public void ShowDialog(string text, Action onClose = null, int fontSize = 0)
    {
        textLabel.text = text;
        m_onClose = onClose;
        m_timeLeft = m_showTime;
        gameObject.SetActive(true);
    }

    private void Update()
    {
        m_timeLeft -= Time.deltaTime;
        if (m_timeLeft <= 0)
        {
            gameObject.SetActive(false);
            if (m_onClose != null)
            {
                m_onClose();
            }
        }
    }
}
