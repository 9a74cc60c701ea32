/// <summary>
/// A head icon and the VIP level that unlocks it ([Icon]).
/// </summary>
public class IconLock
{
    public int index;
    public string m_iconName;
    public int m_VIP;
}
