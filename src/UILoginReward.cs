using UnityEngine;

/// <summary>
/// The login reward window; its screen is not part of this client yet, only where it closes to.
/// </summary>
public class UILoginReward : MonoBehaviour
{
    public static UI_STATE S_CLOSE_STATE = UI_STATE.Main;
}
