using UnityEngine;

/// <summary>
/// Tells the player what was got; OK closes it.
/// </summary>
public class UIRewardDialog : MonoBehaviour
{
    public static UIRewardDialog Instance;
    [SerializeField]
    private UILabel textLabel;

    private void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    public void Show(string text)
    {
        textLabel.text = text;
        gameObject.SetActive(true);
    }

    public void OnClickOK()
    {
        gameObject.SetActive(false);
    }
}
