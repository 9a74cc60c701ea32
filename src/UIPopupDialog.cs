using System;
using UnityEngine;

/// <summary>
/// A message with an OK button; OK closes it and runs the callback given with the message.
/// </summary>
public class UIPopupDialog : MonoBehaviour
{
    public enum DialogButtonType
    {
        kOk,
    }

    public static UIPopupDialog Instance;
    [SerializeField]
    private UILabel textLabel;
    private Action m_onOk;

    private void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    public void ShowDialog(string text, Action onOk, DialogButtonType type)
    {
        ShowDialogOnlyOKBtn(text, onOk);
    }

    public void ShowDialogOnlyOKBtn(string text, Action onOk = null, int fontSize = 0)
    {
        textLabel.text = text;
        m_onOk = onOk;
        gameObject.SetActive(true);
    }

    public void OnClickOK()
    {
        gameObject.SetActive(false);
        Action onOk = m_onOk;
        m_onOk = null;
        if (onOk != null)
        {
            onOk();
        }
    }
}
