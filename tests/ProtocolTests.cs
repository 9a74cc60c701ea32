using System;
using System.Linq;
using Xunit;
using SC = SC_Protocol;
using CS = CS_Protocol;

public class ProtocolTests
{
    // Packs, checks the frame head, refuses every cut of the frame, and unpacks the whole frame.
    static T Trip<T>(T sent) where T : BaseProtocol, new()
    {
        byte[] b = sent.Pack().ByteArray();
        Assert.Equal(b.Length, BitConverter.ToUInt16(b, 0));
        Assert.Equal(sent.m_id, BitConverter.ToUInt16(b, 2));
        for (int n = 0; n < b.Length; n++)
        {
            Assert.False(new T().UnPack(b.Take(n).ToArray()), typeof(T).Name + " cut at " + n);
        }
        T got = new T();
        Assert.True(got.UnPack(b));
        return got;
    }

    [Fact]
    public void Protocol_FixedNameFieldsCutToTheFieldLeaveLaterFieldsInPlace()
    {
        CS.RequestLogin login = new CS.RequestLogin { m_version = 7, m_key = 0xDEADBEEF };
        login.m_account.m_account = "abcdefghijklmnopqrstuvwxyz";
        login.m_account.m_password = "p123456789012345";
        login.m_account.m_channel = "渠道360";
        CS.RequestLogin got = Trip(login);
        Assert.Equal(("p123456789012345", "渠道360", (ushort)7, 0xDEADBEEF), (got.m_account.m_password, got.m_account.m_channel, got.m_version, got.m_key));
        Assert.InRange(got.m_account.m_account.Length, 16, 17);
        Assert.StartsWith(got.m_account.m_account, login.m_account.m_account);
    }

    [Fact]
    public void Protocol_LengthPrefixedTextCountsBytes()
    {
        SC.NoticeAnnouncement n = Trip(new SC.NoticeAnnouncement { m_content = "欢迎 hi", m_eventType = SC.NoticeAnnouncement.EventType.kGiftBuyInfo });
        Assert.Equal(("欢迎 hi", SC.NoticeAnnouncement.EventType.kGiftBuyInfo), (n.m_content, n.m_eventType));
        CS.RequestExchangeHuafei x = Trip(new CS.RequestExchangeHuafei { m_index = 3, m_ContactInfo = "张三 13800138000" });
        Assert.Equal(((byte)3, "张三 13800138000"), (x.m_index, x.m_ContactInfo));
    }

    [Fact]
    public void Protocol_ListsCarryEveryEntryWithItsGuid()
    {
        SC.EnterRoomSuccess room = new SC.EnterRoomSuccess { m_roomIndex = 2, m_PumpValue = 777 };
        room.m_MemberList.Add(new NetRoomMemberInfo { net_guid = Guid.NewGuid(), m_Index = 0, m_BelongType = BelongType.Own, m_name = "Alice", m_iGoldCoin = 5000000000, m_iCannonIndex = 3, m_VipLv = 2 });
        room.m_MemberList.Add(new NetRoomMemberInfo { net_guid = Guid.NewGuid(), m_Index = 3, m_BelongType = BelongType.Robot, m_name = "机器人", m_iGoldCoin = 9, m_iCannonIndex = 1 });
        SC.EnterRoomSuccess r = Trip(room);
        Func<NetRoomMemberInfo, string> m = i => $"{i.net_guid} {i.m_Index} {i.m_BelongType} {i.m_name} {i.m_iGoldCoin} {i.m_iCannonIndex} {i.m_VipLv}";
        Assert.Equal((2, 777), (r.m_roomIndex, r.m_PumpValue));
        Assert.Equal(room.m_MemberList.Select(m), r.m_MemberList.Select(m));
        SC.SynLeadboard board = new SC.SynLeadboard { m_LeadBoardType = SC.SynLeadboard.LeadBoardType.Gold };
        for (uint i = 1; i <= 3; i++)
        {
            board.leadBoard.Add(new LeadBoardData { m_accountID = i << 33, m_NickName = "p" + i, m_value = 1000000000000UL / i });
        }
        Func<LeadBoardData, string> l = d => $"{d.m_accountID} {d.m_NickName} {d.m_value}";
        SC.SynLeadboard b = Trip(board);
        Assert.Equal(SC.SynLeadboard.LeadBoardType.Gold, b.m_LeadBoardType);
        Assert.Equal(board.leadBoard.Select(l), b.leadBoard.Select(l));
        Guid robot = Guid.NewGuid();
        CS.RequestRobotCancel c = Trip(new CS.RequestRobotCancel { m_type = CS.RequestRobotCancel.Type.kOne, m_robotGUID = robot });
        Assert.Equal((CS.RequestRobotCancel.Type.kOne, robot), (c.m_type, c.m_robotGUID));
    }

    [Fact]
    public void Protocol_DatesAndPlayerDataSurviveToTheTick()
    {
        DateTime t0 = new DateTime(2015, 2, 19, 8, 30, 15).AddTicks(1234), t1 = t0.AddDays(7);
        SC.SynEmail mail = new SC.SynEmail();
        mail.emailDic.Add(9, new PersonalEmailInfo { EmailID = 9, startTime = t0, endTime = t1, content = "附件 gold", value = 500, AccountID = 1UL << 40, mailState = EmailState.Get, SysEmailID = 3 });
        mail.emailDic.Add(10, new PersonalEmailInfo { EmailID = 10, startTime = t1, endTime = t1 });
        Func<PersonalEmailInfo, string> e = i => $"{i.EmailID} {i.startTime.Ticks} {i.endTime.Ticks} {i.content} {i.value} {i.AccountID} {i.mailState} {i.SysEmailID}";
        Assert.Equal(mail.emailDic.Values.Select(e), Trip(mail).emailDic.Values.Select(e));

        SC.SynPlayerData p = new SC.SynPlayerData { m_InstanceGUID = Guid.NewGuid(), IapGift12 = 1 };
        p.m_killbossDic = new System.Collections.Generic.Dictionary<FishType, int> { { FishType.Likui, 3 }, { FishType.Wukong, 70000 } };
        p.m_player.m_Name = "玩家A";
        p.m_player.m_iGoldCoin = 1UL << 33;
        p.m_player.m_iHuafeiCard = 12;
        p.m_player.m_iPurchaseNum = 100;
        p.m_player.m_VipExpireTime = 86400;
        p.m_player.m_type = NetPlayerData.Type.CanGet;
        p.m_player.m_goldLockPsw = 4321;
        p.m_huodong.shareWeixin = 2;
        p.m_huodong.shareDate = t0;
        p.m_huodong.MembershipGetDate = t1;
        p.m_huodong.bHaveBuyOneYuanGift = true;
        SC.SynPlayerData q = Trip(p);
        Assert.Equal((p.m_InstanceGUID, "玩家A", 1UL << 33, 12u, 100u, 86400UL, NetPlayerData.Type.CanGet, (ushort)4321),
            (q.m_InstanceGUID, q.m_player.m_Name, q.m_player.m_iGoldCoin, q.m_player.m_iHuafeiCard, q.m_player.m_iPurchaseNum, q.m_player.m_VipExpireTime, q.m_player.m_type, q.m_player.m_goldLockPsw));
        Assert.Equal(((byte)2, t0, t1, true, (byte)1, p.ServerTime), (q.m_huodong.shareWeixin, q.m_huodong.shareDate, q.m_huodong.MembershipGetDate, q.m_huodong.bHaveBuyOneYuanGift, q.IapGift12, q.ServerTime));
        Assert.Equal(p.m_killbossDic, q.m_killbossDic);
    }

    [Fact]
    public void LoginResult_KeepsUserIdPast32Bits()
    {
        SC.LoginResult r = Trip(new SC.LoginResult { m_result = SC.LoginResult.Result.kAccountError, m_state = 1, m_userID = 0x123456789UL });
        Assert.Equal((SC.LoginResult.Result.kAccountError, (byte)1, 0x123456789UL), (r.m_result, r.m_state, r.m_userID));
    }
}
