/*
 * Keeps one screen for each UI_STATE. Screens register themselves, and any whose state differs
 * from CurState at registration is hidden.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Switches screens: hides the current one and shows the one registered for the new state.
/// </summary>
public class UIStateManage : MonoBehaviour
{
    public static UIStateManage Instance;
    public UI_STATE CurState = UI_STATE.Main;
    private Dictionary<UI_STATE, UIState> m_states = new Dictionary<UI_STATE, UIState>();

    private void Awake()
    {
        Instance = this;
    }

    public void Register(UIState state)
    {
        // A later screen with the same state replaces the earlier entry.
        m_states[state.State] = state;
        if (state.State != CurState)
        {
            state.gameObject.SetActive(false);
        }
    }

    public static void SetState(UI_STATE state)
    {
        UIState screen;
        // A state with no registered screen still becomes CurState, so the next switch finds
        // nothing to hide. Switching to the current state hides its screen and then shows it
        // again.
        if (Instance.m_states.TryGetValue(Instance.CurState, out screen))
        {
            screen.Hide();
        }
        Instance.CurState = state;
        if (Instance.m_states.TryGetValue(state, out screen))
        {
            screen.Show();
        }
    }
}
