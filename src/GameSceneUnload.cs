using UnityEngine;

/// <summary>
/// Lives in the game scene and unloads it when the player leaves the room.
/// </summary>
public class GameSceneUnload : MonoBehaviour
{
    public void UnloadScene()
    {
        Application.UnloadLevel("GameScene");
    }
}
