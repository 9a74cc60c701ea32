/*
 * Awake publishes the instance and hides the panel, so ShowDialog is the only way it appears.
 */
using UnityEngine;

/// <summary>
/// The server's announcement; the close button closes it.
/// </summary>
public class UIAnnouncement : MonoBehaviour
{
    public static UIAnnouncement Instance;
    [SerializeField]
    private UILabel contentLabel;

    private void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A later call replaces the text on show; nothing is queued.
    /// </summary>
    public void ShowDialog(string content)
    {
        contentLabel.text = content;
        gameObject.SetActive(true);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
