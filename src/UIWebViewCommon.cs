using UnityEngine;

/// <summary>
/// A web page in the game: shows its title and opens the address.
/// </summary>
public class UIWebViewCommon : MonoBehaviour
{
    public static UIWebViewCommon Instance;
    [SerializeField]
    private UILabel titleLabel;

    private void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    public void OnClickOpenWeb(int type, string title, string url)
    {
        titleLabel.text = title;
        gameObject.SetActive(true);
        Application.OpenURL(url);
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }
}
