using UnityEngine;

/// <summary>
/// Covers the screen while a request waits for its answer; it gives up after ConstLength.TIME_OUT.
/// </summary>
public class UILoadingWidget : MonoBehaviour
{
    public static UILoadingWidget Instance;
    [SerializeField]
    private UILabel textLabel;
    [SerializeField]
    private UISprite maskSprite;
    private float m_timeLeft;

    private void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// text may be a strings key or a text already localized; alpha is the mask's.
    /// </summary>
    public void Show(string text, float alpha)
    {
        textLabel.text = UICommon.GetString(text);
        Color color = maskSprite.color;
        color.a = alpha;
        maskSprite.color = color;
        m_timeLeft = ConstLength.TIME_OUT;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
        m_timeLeft -= Time.deltaTime;
        if (m_timeLeft <= 0)
        {
            Hide();
        }
    }
}
