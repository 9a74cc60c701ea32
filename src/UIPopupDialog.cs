using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A message with an OK button; OK closes it and runs the callback given with the message.
/// A message shown while another is open goes on top of it; OK shows the one under it again.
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
    private Stack<KeyValuePair<string, Action>> m_underList = new Stack<KeyValuePair<string, Action>>();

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
        if (gameObject.activeSelf)
        {
            m_underList.Push(new KeyValuePair<string, Action>(textLabel.text, m_onOk));
        }
        textLabel.text = text;
        m_onOk = onOk;
        gameObject.SetActive(true);
    }

    public void OnClickOK()
    {
        Action onOk = m_onOk;
        m_onOk = null;
        if (m_underList.Count > 0)
        {
            KeyValuePair<string, Action> under = m_underList.Pop();
            textLabel.text = under.Key;
            m_onOk = under.Value;
        }
        else
        {
            gameObject.SetActive(false);
        }
        if (onOk != null)
        {
            onOk();
        }
    }
}
