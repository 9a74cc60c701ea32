/*
 * A gold-lock password prompt. OK compares the typed text with the ToString form of the stored
 * password. A match hides the prompt and runs the callback; a mismatch shows an error and keeps
 * the prompt open.
 */
using System;
using UnityEngine;

/// <summary>
/// Asks for the gold-lock password; the right one closes it and runs the callback.
/// </summary>
public class UIUnFreezeCoin : MonoBehaviour
{
    public static UIUnFreezeCoin Instance;
    [SerializeField]
    private UIInput pswInput;
    [SerializeField]
    private UILabel tipLabel;
    private Action m_onUnFreeze;

    private void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    public void Show(GameObject parent, Action onUnFreeze)
    {
        // The prompt moves under the caller's object each time it is shown.
        transform.parent = parent.transform;
        pswInput.value = string.Empty;
        tipLabel.text = string.Empty;
        m_onUnFreeze = onUnFreeze;
        gameObject.SetActive(true);
    }

    public void OnClickOK()
    {
        if (pswInput.value != FishGameApp.Instance.DataCenter.GetFreezePsw().ToString())
        {
            tipLabel.text = UICommon.GetString("UI_UnFreezeCoin_PswError");
            return;
        }
        gameObject.SetActive(false);
        if (m_onUnFreeze != null)
        {
            m_onUnFreeze();
        }
    }
}
