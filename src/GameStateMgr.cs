using CodeStage.AntiCheat.ObscuredTypes;

public class GameStateMgr
{
    public enum State
    {
        kUI,
        kGame,
    }

    /// <summary>
    /// -1 while the player is in no room.
    /// </summary>
    public ObscuredInt CurRoomIndex = -1;
    public int CurCannonIndex;
    public State SecneState = State.kUI;
}
