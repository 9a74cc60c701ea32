/*
 * Each fact starts a TestGame, which the using block disposes, and most call game.Register first
 * so the client is logged in against the game's server. The tests then call NetLogicFunc requests
 * or push server messages written as text with game.Push. They wait for the outcome with
 * game.Until, game.UntilServer or game.Sees, which read client flags, DataCenter values, UI labels
 * or lines the server logged. The helpers below only shorten the paths to the login data, the
 * DataCenter, the connection flag and the room seats. A NetGameDelegate callback assigned to
 * collect answers is set back to null once they arrive, because the field is reached through the
 * type and outlives the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using SC_Protocol;
using UnityEngine;
using Xunit;

public class NetworkJobTests
{
    /// <summary>
    /// These are the label paths handed to game.Sees and TestGame.Text; which dialog shows a result
    /// is part of what each test checks.
    /// </summary>
    const string POPUP = "UIPopupDialog/textLabel", REWARD = "UIRewardDialog/textLabel", SMALL = "UISmallDialog/textLabel", ANNOUNCEMENT = "UIAnnouncement/contentLabel";

    static DataLogin Login
    {
        get { return FishGameApp.Instance.DataLogin; }
    }

    static DataCenter Data
    {
        get { return TestGame.Data; }
    }

    static bool Connected
    {
        get { return NetBox.ClientNetWork.Instance.IsConnected; }
    }

    /// <summary>
    /// Seat 0 is the own player and seat 1 is the first robot once one joins, as
    /// EnterRoomRobotsLeaveAndTooLittleGold asserts.
    /// </summary>
    static NetRoomMemberInfo Member(int index)
    {
        return Data.RoomMemberInfo[index];
    }

    // The notice bar shows one queued notice at a time: larger frames move past older ones.
    static void NoticeBar(TestGame game, string text)
    {
        // Each check first calls game.Frames(1, 1f), so the label is read after every advance and
        // the loop stops as soon as it matches. If Until gives up, the Assert reports the text
        // that was shown instead.
        game.Until(delegate () { game.Frames(1, 1f); return TestGame.Text("UINotificationBar/msgLabel") == text; });
        Assert.Equal(text, TestGame.Text("UINotificationBar/msgLabel"));
    }

    /// <summary>
    /// The defaults are the credentials the other tests log in with successfully;
    /// Net_EachRegisterAndLoginResultOutcome passes a wrong password or an unknown account to reach
    /// the failures.
    /// </summary>
    static void Relogin(TestGame game, string password = "secret01", string account = "tester01")
    {
        // Logging out and waiting for the link to drop makes the login below start from a
        // disconnected client. After a failed login has already disconnected, the wait ends at
        // once.
        NetLogicFunc.RequestLogout();
        game.Until(delegate () { return !Connected; });
        Login.Account = account;
        Login.Password = password;
        NetLogicFunc.RequestAccountLogin();
        // This only waits for the server's RequestLogin line; callers wait for or check the login
        // outcome themselves.
        game.UntilServer("<- RequestLogin");
    }

    [Fact]
    public void RegisterLogsInAndTakenNameShowsDialog()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            Assert.True(Login.IsLogin);
            Assert.True(game.UntilServer("-> LoginResult m_result=kSuccess"));
            // Register left the same account and password in DataLogin, so this second
            // registration asks for a name that now exists.
            NetLogicFunc.RequestRegisterAccount();
            game.Sees(POPUP, "This account name is already taken.");
        }
    }

    [Fact]
    public void AccountLoginSavesLoginAndOpensRoomAndRewardWindows()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            Relogin(game);
            game.Until(delegate () { return Login.IsLogin; });
            // The account Register just created is expected to get ID 10001 from the server.
            Assert.Equal("10001", Login.AccountID);
            Assert.Equal(LoginState.kAccountLogin, Login.LastLoginState);
            Assert.Equal("tester01", PlayerPrefs.GetString("LastAccount"));
            // AllAccount is saved text that holds the password too, and it is checked here only as
            // a substring.
            Assert.Contains("secret01", PlayerPrefs.GetString("AllAccount"));
            // A successful account login opens the login reward window first, and that window is
            // set to return to the room window when it closes.
            Assert.Equal(UI_STATE.LoginRewardWindow, UIStateManage.Instance.CurState);
            Assert.Equal(UI_STATE.RoomWindow, UILoginReward.S_CLOSE_STATE);
        }
    }

    [Fact]
    public void GuestLoginLogsInAsVisitor()
    {
        using (TestGame game = new TestGame())
        {
            // There is no Register here: quick login works without an account.
            NetLogicFunc.RequestQuickLogin();
            Assert.True(game.Until(delegate () { return Login.IsLogin; }));
            Assert.Equal(LoginState.kQuickLogin, Login.LastLoginState);
            Assert.Contains("Guest", PlayerPrefs.GetString("AllAccount"));
            Assert.True(game.UntilServer("<- RequestQuickLogin"));
        }
    }

    [Fact]
    public void LogoutDisconnectsAndShowsSdkLoginWindow()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            // The server closes the link: the client counts itself disconnected, the next request connects again.
            game.Server.Stop();
            Assert.True(game.Until(delegate () { return !Connected; }));
            // Reusing the stopped server's port lets the client's next request reach the new
            // server.
            game.Server = new GameServer(game.Server.Port, 0);
            game.Server.Start();
            game.Register();
            Assert.True(game.UntilServer("<- RequestRegisterAccount"));
            NetLogicFunc.RequestLogout();
            Assert.True(game.Until(delegate () { return !Login.IsLogin; }));
            Assert.False(Connected);
            Assert.Equal(UI_STATE.ThirdSDKLoginWindow, UIStateManage.Instance.CurState);
        }
    }

    [Fact]
    public void LoginSyncFillsDataCenter()
    {
        using (TestGame game = new TestGame())
        {
            // JieRiFish is cleared first, so the Fish08 checked below can only come from the login
            // sync.
            FishGroup.JieRiFish = FishType.None;
            game.Register();
            Assert.NotEqual(Guid.Empty, Data.GetSelfGUID());
            Assert.Equal(5000UL, Data.GetPlayerGoldCoin());
            Assert.Equal(NetPlayerData.Type.CanGet, Data.LoginRewardState);
            // The synced values, a limit of 10000 and GoldShark17 scores {50, 70}, differ from the
            // shipped table (ConfigTests expects 50, 60, 70), so the login data overrides the
            // configuration.
            Assert.Equal(10000, GameConfigure.Instance.roomInfoDic[1].limit);
            Assert.Equal(new int[] { 50, 70 }, GameConfigure.Instance.fishBaseInfo[FishType.GoldShark17].m_iScore.Select(delegate (ObscuredInt score) { return (int)score; }));
            Assert.Equal(FishType.Fish08, FishGroup.JieRiFish);
            // The leaderboard holds just this player, at its starting 5000 gold.
            Assert.Equal(5000UL, Data.LeadBoardList.Single().m_value);
            Assert.Equal("Welcome", Data.EmailList.Single().content);
            // The pump value is a double, so it is compared to six decimal places.
            Assert.Equal(0.032, Data.m_PumpValue, 6);
            // 86400 is one day in seconds; both the current and the maximum VIP level are expected
            // to follow the pushed level 2.
            game.Push("SynPlayerVipData m_VipLv=2 m_EffectiveTime=86400");
            game.Push("SynPlayerCostRMB m_iCostRMB=120");
            Assert.Equal((2, 2, 86400UL, 120), (Data.PlayerCurVIP, Data.PlayerMaxVIP, Data.VipExpireTSeconds, Data.TotlePurchaseNum));
        }
    }

    [Fact]
    public void NicknameSuccessAndEmptyNameError()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            List<NoticeAnnouncement> answers = new List<NoticeAnnouncement>();
            // The test expects the answers in request order: index 0 for "Fisher" and index 1 for
            // the empty name.
            NetGameDelegate.OnNickNameResult = answers.Add;
            NetLogicFunc.CreateNickName("Fisher");
            NetLogicFunc.CreateNickName("");
            game.Until(delegate () { return answers.Count == 2; });
            NetGameDelegate.OnNickNameResult = null;
            Assert.Equal(NoticeAnnouncement.EventType.kNickNameSuccess, answers[0].m_eventType);
            Assert.Equal("Fisher", answers[0].m_content);
            Assert.Equal(NoticeAnnouncement.EventType.kNickNameError, answers[1].m_eventType);
        }
    }

    [Fact]
    public void EnterRoomRobotsLeaveAndTooLittleGold()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            game.EnterRoom0();
            Assert.Equal(UI_STATE.GamingWindow, UIStateManage.Instance.CurState);
            Assert.NotNull(GameObject.Find("GameScene"));
            Assert.Equal(BelongType.Own, Member(0).m_BelongType);
            NetLogicFunc.RequestRobotJoin();
            game.Until(delegate () { return Data.RoomMemberInfo.Count == 2; });
            Assert.Equal(BelongType.Robot, Member(1).m_BelongType);
            NetLogicFunc.RequestRobotCancel(CS_Protocol.RequestRobotCancel.Type.kAll);
            Assert.True(game.Until(delegate () { return Data.RoomMemberInfo.Count == 1; }));
            NetLogicFunc.RequestLeaveRoom();
            game.Until(delegate () { return UIStateManage.Instance.CurState == UI_STATE.RoomWindow; });
            Assert.Null(GameObject.Find("GameScene"));
            Assert.Equal(-1, (int)FishGameApp.Instance.GameState.CurRoomIndex);
            // Register left 5000 gold and the login sync set room 1's limit to 10000, so entering
            // room 1 is expected to fail and the loading widget to be hidden again.
            NetLogicFunc.RequestEnterRoom(1, 0);
            game.Sees(POPUP, "Failed to enter the room.");
            Assert.False(UISceneLoadingWidget.Instance.gameObject.activeSelf);
        }
    }

    [Fact]
    public void CannonFireHitAddMoneyRefreshAndBossNoticeAndFireWithoutGold()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            game.EnterRoom0();
            // Cannon 3 is also what the later RequestFire log line must carry.
            NetLogicFunc.RequestChgCannon(3);
            Assert.True(game.Until(delegate () { return Member(0).m_iCannonIndex == 3; }));
            List<RequestFireResult> fires = new List<RequestFireResult>();
            NetGameDelegate.OnRequestUserFireResult = fires.Add;
            // The first shot drops gold from 5000 to 4990, a cost of 10. At that cost 500 shots
            // spend all 5000, so the 501st shot, at index 500, must fail.
            for (int i = 0; i < 501; i++)
            {
                NetLogicFunc.RequestFire();
            }
            game.Until(delegate () { return fires.Count == 501; });
            Assert.True(game.UntilServer("<- RequestFire m_iCannonIndex=3"));
            NetGameDelegate.OnRequestUserFireResult = null;
            Assert.Equal(RequestFireResult.Result.kSuccess, fires[0].m_result);
            Assert.Equal(4990UL, fires[0].m_iHaveGoldCoin);
            Assert.Equal(RequestFireResult.Result.kFail, fires[500].m_result);
            // Both copies of the gold are sampled after the spending, so the hit's 120 shows up as
            // a plain difference on each.
            ulong gold = Data.GetPlayerGoldCoin(), member = Member(0).m_iGoldCoin;
            NetLogicFunc.OnHitFish(FishType.BigShark20, 120, 3);
            NoticeBar(game, "tester01 caught the Great Shark in Beginner Bay!");
            Assert.Equal(gold + 120, Data.GetPlayerGoldCoin());
            Assert.Equal(member + 120, Member(0).m_iGoldCoin);
            // The server's gold, which it sends back: all spent on fire, the hit's 120 and the 1000 added.
            NetLogicFunc.AddMoeny(1000);
            Assert.True(game.Until(delegate () { return Data.GetPlayerGoldCoin() == 1120; }));

            // The static gold-ship data gets a fresh object before the refresh requests and is set
            // back to null afterwards, because later tests share it.
            GameGoldShipFishMgr.s_GoldShipData = new SpecialFishData();
            NetLogicFunc.RequestRefeshSpecialFish(FishType.GoldShark17, 300);
            Assert.True(game.Until(delegate () { return GameGoldShipFishMgr.s_GoldShipData.m_bCanDie; }));
            Assert.Equal(75, GameGoldShipFishMgr.s_GoldShipData.m_Probability);
            NetLogicFunc.RequestRefeshSpecialFish(FishType.GoldShark17, 60000);
            Assert.True(game.Until(delegate () { return !GameGoldShipFishMgr.s_GoldShipData.m_bCanDie; }));
            Assert.Equal(1, GameGoldShipFishMgr.s_GoldShipData.m_Probability);
            GameGoldShipFishMgr.s_GoldShipData = null;
        }
    }

    [Fact]
    public void EachAnnouncementEventType()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            game.Push("NoticeAnnouncement m_eventType=kNull m_content=hello");
            game.Sees(ANNOUNCEMENT, "hello");
            // The quotes keep the space inside a single pushed field, so the bar must show the
            // whole "hi there".
            game.Push("NoticeAnnouncement m_eventType=kScreenScroll m_content=\"hi there\"");
            NoticeBar(game, "hi there");
            // kCanShip and kNoShip carry no content and only toggle
            // FishRefreshTrigger.CanRefeshShip.
            game.Push("NoticeAnnouncement m_eventType=kCanShip");
            Assert.True(FishRefreshTrigger.CanRefeshShip);
            game.Push("NoticeAnnouncement m_eventType=kNoShip");
            Assert.False(FishRefreshTrigger.CanRefeshShip);
            game.Push("NoticeAnnouncement m_eventType=kForceLeaveRoom m_content=idle");
            game.Sees(POPUP, "idle");
            // For kForceLeaveRoom, the leave request is sent only once OK is pressed.
            game.Click("UIPopupDialog", "OnClickOK");
            Assert.True(game.UntilServer("<- RequestLeaveRoom"));
            game.Push("NoticeAnnouncement m_eventType=kForceQuite m_content=bye");
            game.Sees(POPUP, "bye");
            game.Click("UIPopupDialog", "OnClickOK");
            Assert.True(Application.QuitRequested);
            // The link stays up while the kDisConnected popup is showing and drops only when OK is
            // pressed.
            game.Push("NoticeAnnouncement m_eventType=kDisConnected m_content=lost");
            game.Sees(POPUP, "lost");
            Assert.True(Connected);
            game.Click("UIPopupDialog", "OnClickOK");
            Assert.False(Connected);
        }
    }

    [Fact]
    public void TurretRewardGiftCodesLoginRewardAndVip()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            List<NoticeGiftResult> gifts = new List<NoticeGiftResult>();
            NetGameDelegate.OnNoticeGiftResult = gifts.Add;
            // The 8888 awaited below is the 5000 start plus the 888 gift and the 1000 login
            // reward, which leaves 2000 to come from this turret reward.
            NetLogicFunc.RequestReward();
            NetLogicFunc.RequestGift("FISH888");
            NetLogicFunc.RequestGift("NOPE");
            game.Until(delegate () { return gifts.Count == 2; });
            NetGameDelegate.OnNoticeGiftResult = null;
            Assert.Equal(1, Data.PlayerAwardNum);
            Assert.Equal(NoticeRewardResult.Result.Success, Data.RewardState);
            Assert.Equal(NoticeGiftResult.Result.Success, gifts[0].m_result);
            Assert.Equal(888U, gifts[0].m_goldCoin);
            Assert.Equal(NoticeGiftResult.Result.NoExist, gifts[1].m_result);
            NetLogicFunc.RequestLoginReward();
            game.Sees(REWARD, "You got 1000 gold!");
            Assert.Equal(NetPlayerData.Type.HaveGet, Data.LoginRewardState);
            Assert.True(game.Until(delegate () { return Data.GetPlayerGoldCoin() == 8888; }));
            // This upgrade is expected to fail for the new player. The same request succeeds in
            // Net_PurchaseVerificationUnpaidMembershipVipAndDailyAward once the membership is
            // paid.
            NetLogicFunc.RequestUpgradeVIP(1);
            game.Sees(SMALL, "VIP upgrade failed.");
        }
    }

    [Fact]
    public void EmailListedAndAttachmentShowsReward()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            PersonalEmailInfo mail = Data.EmailList.Single();
            Assert.Equal(1000U, mail.value);
            // Opening the mail with GetAttachments takes its 1000 gold, so 5000 becomes 6000.
            NetLogicFunc.RequestOpenEmail(new CS_Protocol.RequestOpenEmail { m_EmailID = mail.EmailID, m_Type = CS_Protocol.RequestOpenEmail.Type.GetAttachments });
            game.Sees(REWARD, "You got 1000 gold!");
            Assert.True(game.Until(delegate () { return Data.GetPlayerGoldCoin() == 6000; }));
        }
    }

    [Fact]
    public void IconAndGoldLockDialogsAndLockAsksAtNextLogin()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            NetLogicFunc.RequestChgUserIcon(1);
            game.Sees(POPUP, "Head icon changed.");
            NetLogicFunc.RequestChgUserIcon(3);
            game.Sees(POPUP, "Failed to change the head icon.");
            NetLogicFunc.RequestChgUserGoldLock(1234);
            game.Sees(POPUP, "Gold lock password set.");
            // The gold lock brings up its password window at the next login, ahead of the login
            // reward window. The state stays RoomWindow until the password 1234 is entered and OK
            // is clicked.
            Relogin(game);
            game.Until(delegate () { return UIUnFreezeCoin.Instance.gameObject.activeInHierarchy; });
            Assert.Equal(UI_STATE.RoomWindow, UIStateManage.Instance.CurState);
            GameObject.Find("pswInput").GetComponent<UIInput>().value = "1234";
            game.Click("UIUnFreezeCoin", "OnClickOK");
            Assert.Equal(UI_STATE.LoginRewardWindow, UIStateManage.Instance.CurState);
        }
    }

    [Fact]
    public void ServerPingIsAnsweredWithSameText()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            // Pushed on the server type rather than through game.Push; the client must send the
            // msg text back unchanged.
            GameServer.Push("AskClientResponse msg=ping42");
            Assert.True(game.UntilServer("ClientResponse ping42"));
        }
    }

    [Fact]
    public void Net_EachRegisterAndLoginResultOutcome()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            // These results are pushed into the logged-in session, and each outcome must map to
            // its own popup text.
            game.Push("RegisterAccountResult m_result=kOtherFail");
            game.Sees(POPUP, "Registration failed. Please try again.");
            game.Push("RegisterAccountResult m_result=kMaxLimit");
            game.Sees(POPUP, "This device has registered too many accounts.");
            // A wrong password and an unknown account each leave the client logged out and
            // disconnected.
            Relogin(game, "wrong01");
            game.Sees(POPUP, "Wrong account or password.");
            Assert.False(Login.IsLogin);
            Assert.False(Connected);
            Relogin(game, "secret01", "nobody01");
            game.Sees(POPUP, "The account does not exist.");
            Assert.False(Connected);
            Relogin(game);
            game.Until(delegate () { return Login.IsLogin; });
            // A kLoggedIn result pushed to a session that is already logged in ends it: the client
            // logs out, disconnects and sends doSdkQuit to the Java side.
            game.Push("LoginResult m_result=kLoggedIn");
            game.Sees(POPUP, "This account is already logged in.");
            Assert.False(Login.IsLogin);
            Assert.False(Connected);
            Assert.Contains("doSdkQuit", JavaSide.Calls);
        }
    }

    [Fact]
    public void Net_OwnVersusOtherCoinsAndHuaFeiFishVouchers()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            game.EnterRoom0();
            NetLogicFunc.RequestRobotJoin();
            game.Until(delegate () { return Data.RoomMemberInfo.Count == 2; });
            string robot = Member(1).net_guid.ToString();
            // The robot's coins are set to 7, then raised by its 3-point hit and its 5-coin
            // purchase to 15, while the own 5000 stays as it was.
            game.Push("SynPlayerGoldCoin m_InstanceGUID=" + robot + " m_iGoldCoin=7");
            game.Push("NoticeUserHitFish m_type=Fish01 m_iScore=3 net_guid=" + robot);
            game.Push("PurchaseVerificationResult m_result=Success m_goldCoin=5 net_guid=" + robot);
            Assert.Equal(15UL, Member(1).m_iGoldCoin);
            Assert.Equal(5000UL, Data.GetPlayerGoldCoin());
            // "me" addresses the own player, whose DataCenter gold and seat 0 both take the 42.
            game.Push("SynPlayerGoldCoin m_InstanceGUID=me m_iGoldCoin=42");
            Assert.Equal(42UL, Data.GetPlayerGoldCoin());
            Assert.Equal(42UL, Member(0).m_iGoldCoin);
            // The voucher plane pays its 5 into HuafeiCard rather than into gold, which stays at
            // 42.
            NetLogicFunc.OnHitFish(FishType.HuaFeiFish, 5, 0);
            NoticeBar(game, "tester01 shot down the 5-voucher plane in Beginner Bay!");
            Assert.Equal(5U, Data.HuafeiCard);
            Assert.Equal(42UL, Data.GetPlayerGoldCoin());
        }
    }

    [Fact]
    public void Net_PurchaseVerificationUnpaidMembershipVipAndDailyAward()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            // IsBuying is set so the failed verification can be seen to clear it; nothing has been
            // paid yet.
            IAPCenter.Instance.IsBuying = true;
            NetLogicFunc.RequestPurchaseVerification();
            game.Sees(POPUP, "The purchase could not be verified.");
            Assert.False(IAPCenter.Instance.IsBuying);
            Assert.Equal(5000UL, Data.GetPlayerGoldCoin());
            // Asked before any membership is bought, the daily award is expected to be refused.
            NetLogicFunc.RequestSendHuodongCode("memberShipAward");
            game.Sees(SMALL, "You have already claimed today's membership gold.");
            // Both the Java side and the server are told the purchase is paid before the
            // membership gift is bought.
            JavaSide.SetPaid(true);
            game.Server.SetPurchasePaid(300000);
            NetLogicFunc.RequestSendHuodongCode("BuyIapGift&IndexId=membership");
            game.Sees(REWARD, "Membership purchased!");
            Assert.Contains(JavaSide.Calls, delegate (string call) { return call.StartsWith("doSdkPay 3000 "); });
            game.Until(delegate () { return Data.MembershipValidNum == 30; });
            // With the membership bought, the VIP 1 upgrade succeeds. Its expiry of 30 × 86400 =
            // 2592000 seconds matches the 30 membership days.
            NetLogicFunc.RequestUpgradeVIP(1);
            game.Sees(REWARD, "You are now VIP 1! Bonus: 10000 gold.");
            Assert.Equal(1, Data.PlayerCurVIP);
            Assert.Equal(30UL * 86400, Data.VipExpireTSeconds);
            // Claiming the daily award uses up one membership day, so 30 becomes 29.
            NetLogicFunc.RequestSendHuodongCode("memberShipAward");
            game.Sees(REWARD, "You got 10000 gold!");
            Assert.Equal(29, Data.MembershipValidNum);
        }
    }
}
