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
    public State SceneState = State.kUI;

    /// <summary>
    /// The cannon of the player's own member of the room, as the server last said.
    /// </summary>
    public int CurCannonIndex
    {
        get
        {
            DataCenter dataCenter = FishGameApp.Instance.DataCenter;
            foreach (NetRoomMemberInfo member in dataCenter.RoomMemberInfo)
            {
                if (dataCenter.IsMe(member.net_guid))
                {
                    return member.m_iCannonIndex;
                }
            }
            return 0;
        }
    }
}
