using System.Collections.Generic;

/// <summary>
/// Voucher fish settings of a room: the most at once and the triggers (type and chance, same position).
/// </summary>
public class HuafeiInfo
{
    public int m_roomIndex;
    public int m_iMaxNum;
    public List<int> m_typeList = new List<int>();
    public List<float> m_RefeshChance = new List<float>();
}
