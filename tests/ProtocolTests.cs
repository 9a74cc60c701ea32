/*
 * Checks that protocol messages survive Pack and UnPack with their fields intact. RoundTrip packs
 * a message and checks the frame head: the first ushort is the total byte count and the second is
 * m_id, both read in machine byte order. It then requires UnPack to refuse every shorter prefix of
 * the frame, and finally unpacks the full frame into a fresh instance. Each test builds one
 * message, round-trips it and compares the fields that came back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using SC = SC_Protocol;
using CS = CS_Protocol;

public class ProtocolTests
{
    // Packs, checks the frame head, refuses every cut of the frame, and unpacks the whole frame.
    static T RoundTrip<T>(T sent) where T : BaseProtocol, new()
    {
        byte[] bytes = sent.Pack().ByteArray();
        Assert.Equal(bytes.Length, BitConverter.ToUInt16(bytes, 0));
        Assert.Equal(sent.m_id, BitConverter.ToUInt16(bytes, 2));
        // Lengths run from 0, the empty array, up to one byte short of the frame. A new T is used
        // for each attempt so that no partial state carries over between attempts.
        for (int length = 0; length < bytes.Length; length++)
        {
            Assert.False(new T().UnPack(bytes.Take(length).ToArray()), typeof(T).Name + " cut at " + length);
        }
        // A fresh instance ensures that every received field comes only from the bytes.
        T received = new T();
        Assert.True(received.UnPack(bytes));
        return received;
    }

    static string Describe(NetRoomMemberInfo member)
    {
        // Flattens each member into one space-joined string, so that two member lists can be
        // compared entry by entry and in order.
        return member.net_guid + " " + member.m_Index + " " + member.m_BelongType + " " + member.m_name + " " + member.m_iGoldCoin + " " + member.m_iCannonIndex + " " + member.m_VipLv;
    }

    [Fact]
    public void Protocol_FixedNameFieldsCutToTheFieldLeaveLaterFieldsInPlace()
    {
        CS.RequestLogin login = new CS.RequestLogin { m_version = 7, m_key = 0xDEADBEEF };
        // The 26-letter account is longer than its field. The test expects a 16- or 17-character
        // prefix back, and m_version and m_key, which come after it, must still read correctly.
        login.m_account.m_account = "abcdefghijklmnopqrstuvwxyz";
        login.m_account.m_password = "p123456789012345";
        login.m_account.m_channel = "渠道360";
        CS.RequestLogin received = RoundTrip(login);
        Assert.Equal(("p123456789012345", "渠道360", (ushort)7, 0xDEADBEEF), (received.m_account.m_password, received.m_account.m_channel, received.m_version, received.m_key));
        Assert.InRange(received.m_account.m_account.Length, 16, 17);
        Assert.StartsWith(received.m_account.m_account, login.m_account.m_account);
    }

    [Fact]
    public void Protocol_LengthPrefixedTextCountsBytes()
    {
        // The content mixes two non-ASCII characters with ASCII, so its character count (5)
        // differs from its byte count under a multi-byte encoding.
        SC.NoticeAnnouncement notice = RoundTrip(new SC.NoticeAnnouncement { m_content = "欢迎 hi", m_eventType = SC.NoticeAnnouncement.EventType.kGiftBuyInfo });
        Assert.Equal(("欢迎 hi", SC.NoticeAnnouncement.EventType.kGiftBuyInfo), (notice.m_content, notice.m_eventType));
    }

    [Fact]
    public void Protocol_ListsCarryEveryEntryWithItsGuid()
    {
        SC.EnterRoomSuccess room = new SC.EnterRoomSuccess { m_roomIndex = 2, m_PumpValue = 777 };
        // A gold value of 5000000000 is above the uint maximum of 4294967295. The second member
        // leaves m_VipLv at its default.
        room.m_MemberList.Add(new NetRoomMemberInfo { net_guid = Guid.NewGuid(), m_Index = 0, m_BelongType = BelongType.Own, m_name = "Alice", m_iGoldCoin = 5000000000, m_iCannonIndex = 3, m_VipLv = 2 });
        room.m_MemberList.Add(new NetRoomMemberInfo { net_guid = Guid.NewGuid(), m_Index = 3, m_BelongType = BelongType.Robot, m_name = "机器人", m_iGoldCoin = 9, m_iCannonIndex = 1 });
        SC.EnterRoomSuccess received = RoundTrip(room);
        Assert.Equal((2, 777), (received.m_roomIndex, received.m_PumpValue));
        Assert.Equal(room.m_MemberList.Select(Describe), received.m_MemberList.Select(Describe));
    }

    [Fact]
    public void Protocol_DatesAndPlayerDataSurviveToTheTick()
    {
        // AddTicks(1234) adds a sub-millisecond part, so the dates must be carried at full tick
        // precision. 1UL << 33 is 8589934592, and 70000 does not fit in 16 bits.
        DateTime shareDate = new DateTime(2015, 2, 19, 8, 30, 15).AddTicks(1234);
        SC.SynPlayerData sent = new SC.SynPlayerData { m_InstanceGUID = Guid.NewGuid() };
        sent.m_killbossDic = new Dictionary<FishType, int> { { FishType.Likui, 3 }, { FishType.Wukong, 70000 } };
        sent.m_player.m_Name = "玩家A";
        sent.m_player.m_iGoldCoin = 1UL << 33;
        sent.m_player.m_type = NetPlayerData.Type.CanGet;
        sent.m_huodong.shareDate = shareDate;
        sent.m_huodong.MembershipGetDate = shareDate.AddDays(7);
        SC.SynPlayerData received = RoundTrip(sent);
        Assert.Equal((sent.m_InstanceGUID, "玩家A", 1UL << 33, NetPlayerData.Type.CanGet, shareDate, shareDate.AddDays(7), sent.ServerTime),
            (received.m_InstanceGUID, received.m_player.m_Name, received.m_player.m_iGoldCoin, received.m_player.m_type,
             received.m_huodong.shareDate, received.m_huodong.MembershipGetDate, received.ServerTime));
        // Dictionaries are compared by their key/value contents.
        Assert.Equal(sent.m_killbossDic, received.m_killbossDic);
    }

    [Fact]
    public void LoginResult_KeepsUserIdPast32Bits()
    {
        // 0x123456789 needs 33 bits.
        SC.LoginResult received = RoundTrip(new SC.LoginResult { m_result = SC.LoginResult.Result.kAccountError, m_state = 1, m_userID = 0x123456789UL });
        Assert.Equal((SC.LoginResult.Result.kAccountError, (byte)1, 0x123456789UL), (received.m_result, received.m_state, received.m_userID));
    }
}
