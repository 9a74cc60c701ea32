/// <summary>
/// One row of [Room] roomInfo: the gold a room needs, its name key, icons and boss fish.
/// </summary>
public class RoomItemInfo
{
    public int index;
    public int limit;
    public string name;
    public string icon;
    public string icon1;
    public FishType m_bossType;
}
