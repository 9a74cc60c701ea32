using System;

/// <summary>
/// One member of the room the player is in.
/// </summary>
public class NetRoomMemberInfo
{
    public Guid net_guid;
    public byte m_Index;
    public BelongType m_BelongType;
    public string m_name = string.Empty;
    public UInt64 m_iGoldCoin;
    public byte m_iCannonIndex;
    public byte m_VipLv;
}
