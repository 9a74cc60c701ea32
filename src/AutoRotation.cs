using UnityEngine;

/// <summary>
/// Turns a shop item's highlight on the screen; nothing of it is called.
/// </summary>
public class AutoRotation : MonoBehaviour
{
}
