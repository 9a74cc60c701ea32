// Stand-in for the game server's account store and client sessions: one account and one
// connection as the stand-in server keeps them in memory.
using System;
using System.Collections.Generic;
using System.Net.Sockets;

public class ServerAccount
{
    public string m_name;
    public string m_password;
    public UInt64 m_id;
    public Guid m_guid = Guid.NewGuid();
    public string m_nickName = string.Empty;
    public UInt64 m_gold = 5000;
    public UInt32 m_vouchers;
    public UInt32 m_purchase;            // in jiao
    public byte m_vip;
    public UInt64 m_vipSeconds;
    public byte m_icon;
    public UInt16 m_goldLock;
    public DateTime m_loginRewardDate;
    public byte m_loginRewardNum;
    public byte m_rewardNum;
    public UInt64 m_killScore;
    public HashSet<string> m_usedCodes = new HashSet<string>();
    public byte m_membershipDays;
    public DateTime m_membershipDate;
    public bool m_giftBought;
    public string m_giftKey;             // IAPGift key of the last gift the client asked to buy
    public Dictionary<FishType, int> m_killBoss = new Dictionary<FishType, int>();
    public Dictionary<ulong, PersonalEmailInfo> m_emails = new Dictionary<ulong, PersonalEmailInfo>();
    public ServerConnection m_conn;      // the connection logged in with it

    public string DisplayName
    {
        get { return m_nickName.Length > 0 ? m_nickName : m_name; }
    }
}

public class ServerConnection
{
    public TcpClient m_client;
    public ServerAccount m_account;
    public int m_room = -1;
    public byte m_cannon;
    public List<NetRoomMemberInfo> m_robots = new List<NetRoomMemberInfo>();

    public void Send(BaseProtocol msg)
    {
        byte[] bytes = msg.Pack().ByteArray();
        m_client.GetStream().Write(bytes, 0, bytes.Length);
    }
}
