using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SC_Protocol;
using UnityEngine;
using Xunit;

public class NetworkJobTests
{
    const string P = "UIPopupDialog/textLabel", R = "UIRewardDialog/textLabel", S = "UISmallDialog/textLabel", A = "UIAnnouncement/contentLabel";
    static DataLogin Login => FishGameApp.Instance.DataLogin;
    static DataCenter Data => TestGame.Data;
    static bool Connected => NetBox.ClientNetWork.Instance.IsConnected;

    static void Sees(TestGame g, string path, string text)
    {
        g.Until(() => TestGame.Text(path) == text);
        Assert.Equal(text, TestGame.Text(path));
    }

    // The notice bar shows one queued notice at a time: larger frames move past older ones.
    static void Bar(TestGame g, string text)
    {
        g.Until(() => { g.Frames(1, 1f); return TestGame.Text("UINotificationBar/msgLabel") == text; });
        Assert.Equal(text, TestGame.Text("UINotificationBar/msgLabel"));
    }

    static void Push(TestGame g, string line)
    {
        GameServer.Push(line);
        Thread.Sleep(40);
        g.Frames(3);
    }

    static void Relogin(TestGame g, string password = "secret01", string account = "tester01")
    {
        NetLogicFunc.RequestLogout();
        g.Until(() => !Connected);
        Login.Account = account;
        Login.Password = password;
        NetLogicFunc.RequestAccountLogin();
        g.UntilServer("<- RequestLogin");
    }

    static NetRoomMemberInfo Member(int i) => Data.RoomMemberInfo[i];

    static void EnterRoom0(TestGame g)
    {
        NetLogicFunc.RequestEnterRoom(0, 0);
        g.Until(() => UIStateManage.Instance.CurState == UI_STATE.GamingWindow);
    }

    [Fact]
    public void J5_RegisterLogsInAndTakenNameShowsDialog()
    {
        using (TestGame g = new TestGame())
        {
            g.Register();
            Assert.True(Login.IsLogin);
            Assert.True(g.UntilServer("-> LoginResult m_result=kSuccess"));
            NetLogicFunc.RequestRegisterAccount();
            Sees(g, P, "This account name is already taken.");
        }
    }

    [Fact]
    public void J6_AccountLoginSavesLoginAndOpensRoomAndRewardWindows()
    {
        using (TestGame g = new TestGame())
        {
            g.Register();
            Relogin(g);
            g.Until(() => Login.IsLogin);
            Assert.Equal("10001", Login.AccountID);
            Assert.Equal(LoginState.kAccountLogin, Login.LastLoginState);
            Assert.Equal("tester01", PlayerPrefs.GetString("LastAccount"));
            Assert.Contains("secret01", PlayerPrefs.GetString("AllAccount"));
            Assert.Equal(UI_STATE.LoginRewardWindow, UIStateManage.Instance.CurState);
            Assert.Equal(UI_STATE.RoomWindow, UILoginReward.S_CLOSE_STATE);
        }
    }

    [Fact]
    public void J7_GuestLoginLogsInAsVisitor()
    {
        using (TestGame g = new TestGame())
        {
            NetLogicFunc.RequestQuickLogin();
            g.Until(() => Login.IsLogin);
            Assert.True(Login.IsLogin);
            Assert.Equal(LoginState.kQuickLogin, Login.LastLoginState);
            Assert.Contains("Guest", PlayerPrefs.GetString("AllAccount"));
            Assert.True(g.UntilServer("<- RequestQuickLogin"));
        }
    }

    [Fact]
    public void J8_Login360FillsDataLoginAndFailedLoginLogsOutAndQuitsSdk()
    {
        using (TestGame g = new TestGame())
        {
            Qihu360SdkMgr.Instance.doLogin360();
            g.Until(() => Login.IsLogin);
            Assert.Equal("360001", Login.Account);
            Assert.Equal("tester360", Login.UserName);
            Assert.True(g.UntilServer("m_account=360001"));
            JavaSide.LoginFails = true;
            Qihu360SdkMgr.Instance.doLogin360();
            g.Until(() => !Login.IsLogin);
            Assert.False(Connected);
            Assert.Contains("doSdkQuit", JavaSide.Calls);
        }
    }

    [Fact]
    public void J9_LogoutDisconnectsAndShowsSdkLoginWindow()
    {
        using (TestGame g = new TestGame())
        {
            g.Register();
            // The server closes the link: the client counts itself disconnected, the next request connects again.
            g.Server.Stop();
            Assert.True(g.Until(() => !Connected));
            g.Server = new GameServer(g.Server.Port, 0);
            g.Server.Start();
            g.Register();
            Assert.True(g.UntilServer("<- RequestRegisterAccount"));
            NetLogicFunc.RequestLogout();
            g.Until(() => !Login.IsLogin);
            Assert.False(Login.IsLogin);
            Assert.False(Connected);
            Assert.Equal(UI_STATE.ThirdSDKLoginWindow, UIStateManage.Instance.CurState);
        }
    }

    [Fact]
    public void J10_LoginSyncFillsDataCenter()
    {
        using (TestGame g = new TestGame())
        {
            g.Register();
            Assert.NotEqual(Guid.Empty, Data.GetSelfGUID());
            Assert.Equal(5000UL, Data.GetPlayerGoldCoin());
            Assert.Equal(NetPlayerData.Type.CanGet, Data.LoginRewardState);
            Assert.Equal(10000, (int)GameConfigure.Instance.roomInfoDic[1].limit);
            Assert.Equal(new[] { 50, 70 }, GameConfigure.Instance.fishBaseInfo[FishType.GoldShark17].m_iScore.Select(s => (int)s));
            Assert.Equal(5000UL, Data.LeadBoardList.Single().m_value);
            Assert.Equal("Welcome", Data.EmailList.Single().content);
            Assert.Equal(0.032, Data.m_PumpValue, 6);
        }
    }

    [Fact]
    public void J11_NicknameSuccessAndEmptyNameError()
    {
        using (TestGame g = new TestGame())
        {
            g.Register();
            List<NoticeAnnouncement> got = new List<NoticeAnnouncement>();
            NetGameDelegate.OnNikeNameResult = got.Add;
            NetLogicFunc.CreateNickName("Fisher");
            NetLogicFunc.CreateNickName("");
            g.Until(() => got.Count == 2);
            NetGameDelegate.OnNikeNameResult = null;
            Assert.Equal(NoticeAnnouncement.EventType.kNickNameSuccess, got[0].m_eventType);
            Assert.Equal("Fisher", got[0].m_content);
            Assert.Equal(NoticeAnnouncement.EventType.kNickNameError, got[1].m_eventType);
        }
    }

    [Fact]
    public void J12_EnterRoomRobotsLeaveAndTooLittleGold()
    {
        using (TestGame g = new TestGame())
        {
            g.Register();
            EnterRoom0(g);
            Assert.Equal(UI_STATE.GamingWindow, UIStateManage.Instance.CurState);
            Assert.NotNull(GameObject.Find("GameScene"));
            Assert.Equal(BelongType.Own, Member(0).m_BelongType);
            NetLogicFunc.RequestRobotJoin();
            g.Until(() => Data.RoomMemberInfo.Count == 2);
            Assert.Equal(BelongType.Robot, Member(1).m_BelongType);
            NetLogicFunc.RequestRobotCancel(CS_Protocol.RequestRobotCancel.Type.kAll);
            g.Until(() => Data.RoomMemberInfo.Count == 1);
            Assert.Single(Data.RoomMemberInfo);
            NetLogicFunc.RequestLeaveRoom();
            g.Until(() => UIStateManage.Instance.CurState == UI_STATE.RoomWindow);
            Assert.Null(GameObject.Find("GameScene"));
            Assert.Equal(-1, (int)FishGameApp.Instance.GameState.CurRoomIndex);
            NetLogicFunc.RequestEnterRoom(1, 0);
            Sees(g, P, "Failed to enter the room.");
        }
    }

    [Fact]
    public void J13_CannonFireHitAndBossNoticeAndFireWithoutGold()
    {
        using (TestGame g = new TestGame())
        {
            g.Register();
            EnterRoom0(g);
            NetLogicFunc.RequestChgCannon(3);
            g.Until(() => Member(0).m_iCannonIndex == 3);
            Assert.Equal(3, Member(0).m_iCannonIndex);
            List<RequestFireResult> fires = new List<RequestFireResult>();
            NetGameDelegate.OnRequestUserFireResult = fires.Add;
            for (int i = 0; i < 501; i++)
            {
                NetLogicFunc.RequestFire();
            }
            g.Until(() => fires.Count == 501);
            Assert.True(g.UntilServer("<- ReuqestFire m_iCannonIndex=3"));
            NetGameDelegate.OnRequestUserFireResult = null;
            Assert.Equal(RequestFireResult.Result.kSuccess, fires[0].m_result);
            Assert.Equal(4990UL, fires[0].m_iHaveGoldCoin);
            Assert.Equal(RequestFireResult.Result.kFail, fires[500].m_result);
            ulong gold = Data.GetPlayerGoldCoin(), member = Member(0).m_iGoldCoin;
            NetLogicFunc.OnHitFish(FishType.BigShark20, 120, 3);
            Bar(g, "tester01 caught the Great Shark in Beginner Bay!");
            Assert.Equal(gold + 120, Data.GetPlayerGoldCoin());
            Assert.Equal(member + 120, Member(0).m_iGoldCoin);
        }
    }

    [Fact]
    public void J14_EachAnnouncementEventType()
    {
        using (TestGame g = new TestGame())
        {
            g.Register();
            Push(g, "NoticeAnnouncement m_eventType=kNull m_content=hello");
            Sees(g, A, "hello");
            Push(g, "NoticeAnnouncement m_eventType=kScreenScroll m_content=\"hi there\"");
            Bar(g, "hi there");
            Push(g, "NoticeAnnouncement m_eventType=kCanShip");
            Assert.True(FishRefreshTrigger.CanRefeshShip);
            Push(g, "NoticeAnnouncement m_eventType=kNoShip");
            Assert.False(FishRefreshTrigger.CanRefeshShip);
            Push(g, "NoticeAnnouncement m_eventType=kForceLeaveRoom m_content=idle");
            Sees(g, P, "idle");
            g.Click("UIPopupDialog", "OnClickOK");
            Assert.True(g.UntilServer("<- RequestLeaveRoom"));
            Push(g, "NoticeAnnouncement m_eventType=kForceQuite m_content=bye");
            Sees(g, P, "bye");
            g.Click("UIPopupDialog", "OnClickOK");
            Assert.True(Application.QuitRequested);
            Push(g, "NoticeAnnouncement m_eventType=kDisConnected m_content=lost");
            Sees(g, P, "lost");
            Assert.True(Connected);
            g.Click("UIPopupDialog", "OnClickOK");
            Assert.False(Connected);
        }
    }

    [Fact]
    public void J15_TurretRewardGiftCodesLoginRewardAndVip()
    {
        using (TestGame g = new TestGame())
        {
            g.Register();
            List<NoticeGiftResult> gifts = new List<NoticeGiftResult>();
            NetGameDelegate.OnNoticeGiftResult = gifts.Add;
            NetLogicFunc.RequestReward();
            NetLogicFunc.RequestGift("FISH888");
            NetLogicFunc.RequestGift("NOPE");
            g.Until(() => gifts.Count == 2);
            NetGameDelegate.OnNoticeGiftResult = null;
            Assert.Equal(1, Data.PlayerAwardNum);
            Assert.Equal(NoticeRewardResult.Result.Success, Data.RewardState);
            Assert.Equal(NoticeGiftResult.Result.Success, gifts[0].m_result);
            Assert.Equal(888U, gifts[0].m_goldCoin);
            Assert.Equal(NoticeGiftResult.Result.NoExist, gifts[1].m_result);
            NetLogicFunc.RequestLoginReward();
            Sees(g, R, "You got 1000 gold!");
            Assert.Equal(NetPlayerData.Type.HaveGet, Data.LoginRewardState);
            g.Until(() => Data.GetPlayerGoldCoin() == 8888);
            Assert.Equal(8888UL, Data.GetPlayerGoldCoin());
            NetLogicFunc.RequestUpgradeVIP(1);
            Sees(g, S, "VIP upgrade failed.");
        }
    }

    [Fact]
    public void J16_EmailListedAndAttachmentShowsReward()
    {
        using (TestGame g = new TestGame())
        {
            g.Register();
            PersonalEmailInfo mail = Data.EmailList.Single();
            Assert.Equal(1000U, mail.value);
            NetLogicFunc.RequestOpenEmail(new CS_Protocol.RequestOpenEmail { m_EmailID = mail.EmailID, m_Type = CS_Protocol.RequestOpenEmail.Type.GetAttachments });
            Sees(g, R, "You got 1000 gold!");
            Assert.True(g.Until(() => Data.GetPlayerGoldCoin() == 6000));
        }
    }

    [Fact]
    public void J17_IconAndGoldLockDialogsAndLockAsksAtNextLogin()
    {
        using (TestGame g = new TestGame())
        {
            g.Register();
            NetLogicFunc.RequestChgUserIcon(1);
            Sees(g, P, "Head icon changed.");
            NetLogicFunc.RequestChgUserIcon(3);
            Sees(g, P, "Failed to change the head icon.");
            NetLogicFunc.RequestChgUserGoldLock(1234);
            Sees(g, P, "Gold lock password set.");
            Relogin(g);
            g.Until(() => UIUnFreezeCoin.Instance.gameObject.activeInHierarchy);
            Assert.Equal(UI_STATE.RoomWindow, UIStateManage.Instance.CurState);
            GameObject.Find("pswInput").GetComponent<UIInput>().value = "1234";
            g.Click("UIUnFreezeCoin", "OnClickOK");
            Assert.Equal(UI_STATE.LoginRewardWindow, UIStateManage.Instance.CurState);
        }
    }

    [Fact]
    public void J25_ServerPingIsAnsweredWithSameText()
    {
        using (TestGame g = new TestGame())
        {
            g.Register();
            GameServer.Push("AskClientResponse msg=ping42");
            Assert.True(g.UntilServer("ClientResponse ping42"));
        }
    }

    [Fact]
    public void Net_EachRegisterAndLoginResultOutcome()
    {
        using (TestGame g = new TestGame())
        {
            g.Register();
            Push(g, "RegisterAccountResult m_result=kOtherFail");
            Sees(g, P, "Registration failed. Please try again.");
            Push(g, "RegisterAccountResult m_result=kMaxLimit");
            Sees(g, P, "This device has registered too many accounts.");
            Relogin(g, "wrong01");
            Sees(g, P, "Wrong account or password.");
            Assert.False(Login.IsLogin);
            Assert.False(Connected);
            Relogin(g, "secret01", "nobody01");
            Sees(g, P, "The account does not exist.");
            Assert.False(Connected);
            Relogin(g);
            g.Until(() => Login.IsLogin);
            Push(g, "LoginResult m_result=kLoggedIn");
            Sees(g, P, "This account is already logged in.");
            Assert.False(Login.IsLogin);
            Assert.False(Connected);
            Assert.Contains("doSdkQuit", JavaSide.Calls);
        }
    }

    [Fact]
    public void Net_OwnVersusOtherCoinsAndHuaFeiFishVouchers()
    {
        using (TestGame g = new TestGame())
        {
            g.Register();
            EnterRoom0(g);
            NetLogicFunc.RequestRobotJoin();
            g.Until(() => Data.RoomMemberInfo.Count == 2);
            string robot = Member(1).net_guid.ToString();
            Push(g, "SynPlayerGoldCoin m_InstanceGUID=" + robot + " m_iGoldCoin=7");
            Push(g, "NoticeUserHitFish m_type=Fish01 m_iScore=3 net_guid=" + robot);
            Push(g, "PurchaseVerificationResult m_result=Success m_goldCoin=5 net_guid=" + robot);
            Assert.Equal(15UL, Member(1).m_iGoldCoin);
            Assert.Equal(5000UL, Data.GetPlayerGoldCoin());
            Push(g, "SynPlayerGoldCoin m_InstanceGUID=me m_iGoldCoin=42");
            Assert.Equal(42UL, Data.GetPlayerGoldCoin());
            Assert.Equal(42UL, Member(0).m_iGoldCoin);
            NetLogicFunc.OnHitFish(FishType.HuaFeiFish, 5, 0);
            Bar(g, "tester01 shot down the 5-voucher plane in Beginner Bay!");
            Assert.Equal(5U, Data.HuafeiCard);
            Assert.Equal(42UL, Data.GetPlayerGoldCoin());
        }
    }

    [Fact]
    public void Net_PurchaseVerificationUnpaidPaidVipAndMembership()
    {
        using (TestGame g = new TestGame())
        {
            g.Register();
            IAPCenter.Instance.IsBuying = true;
            NetLogicFunc.RequestPurchaseVerification();
            Sees(g, P, "The purchase could not be verified.");
            Assert.False(IAPCenter.Instance.IsBuying);
            Assert.Equal(5000UL, Data.GetPlayerGoldCoin());
            g.Server.SetPurchasePaid(125000);
            NetLogicFunc.RequestPurchaseVerification();
            Sees(g, R, "Purchase successful! 125000 gold added.");
            g.Frames(5);
            Assert.Equal(130000UL, Data.GetPlayerGoldCoin());
            NetLogicFunc.RequestUpgradeVIP(1);
            Sees(g, R, "You are now VIP 1! Bonus: 10000 gold.");
            Assert.Equal(1, Data.PlayerCurVIP);
            NetLogicFunc.RequestSendHuodongCode("memberShipAward");
            Sees(g, S, "You have already claimed today's membership gold.");
            JavaSide.SetPaid(true);
            NetLogicFunc.RequestSendHuodongCode("BuyIapGift&IndexId=membership");
            Sees(g, R, "Membership purchased!");
            Assert.Contains(JavaSide.Calls, c => c.StartsWith("doSdkPay 3000 "));
            g.Until(() => Data.MembershipValidNum == 30);
            NetLogicFunc.RequestSendHuodongCode("memberShipAward");
            Sees(g, R, "You got 10000 gold!");
            Assert.Equal(29, Data.MembershipValidNum);
            Assert.Equal(30UL * 86400, Data.VipExpireTSeconds);
        }
    }
}
