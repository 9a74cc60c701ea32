/*
 * Xunit tests that drive the game through TestGame against a local GameServer and check what
 * reached the Java side through JavaSide.Calls. Each test builds a fresh TestGame in a using
 * block, so the server, PlayerPrefs file and the IAPCenter instance are reset before each test and
 * stopped on Dispose. Waits go through Until or UntilServer, which run frames until the condition
 * holds or five seconds pass, so a missed event fails its Assert.True instead of hanging.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SdkTests
{
    /// <summary>
    /// Keeps only payment requests, in recorded order; the trailing space in the prefix leaves out
    /// other calls whose names merely start with doSdkPay.
    /// </summary>
    static string[] Pays()
    {
        return JavaSide.Calls.Where(delegate (string call) { return call.StartsWith("doSdkPay "); }).ToArray();
    }

    [Fact]
    public void VersionCheckRefusedShowsIllegalDialogWhoseOkQuits_ChannelSentOnLogin()
    {
        using (TestGame game = new TestGame())
        {
            // The channel and signing info read from JavaSide at start-up; the public key must be
            // their concatenation, and its hash is what login later sends as m_key.
            Assert.Equal(JavaSide.Channel, FishGameApp.TgCode);
            Assert.Equal(JavaSide.SignInfo + FishGameApp.Channel, UnityAndroidCommon.PublicKey);
            // The refused VerifyPublicKey answer surfaces as the popup, so wait for it before
            // reading its label.
            Assert.True(game.Until(delegate () { return UIPopupDialog.Instance.gameObject.activeSelf; }));
            Assert.True(game.CountLogged("HTTP POST /VerifyPublicKey.php") > 0);
            Assert.Equal(UICommon.GetString("UI_Warning_Illegal"), TestGame.Text("UIPopupDialog/textLabel"));
            Assert.False(NetLogicFunc.CheckAccountFormat("ab", "secret01"));
            // The first OK leaves the same warning up without quitting; only the second sets
            // Application.QuitRequested.
            game.Click("UIPopupDialog", "OnClickOK");
            Assert.Equal(UICommon.GetString("UI_Warning_Illegal"), TestGame.Text("UIPopupDialog/textLabel"));
            Assert.False(Application.QuitRequested);
            game.Click("UIPopupDialog", "OnClickOK");
            Assert.True(Application.QuitRequested);
            // Even after the refusal a quick login still reaches the server carrying the channel
            // and key.
            NetLogicFunc.RequestQuickLogin();
            Assert.True(game.UntilServer("<- RequestQuickLogin"));
            Assert.True(game.CountLogged("m_channel=" + JavaSide.Channel + " ") > 0);
            // The hash is cast to uint before formatting, so a negative hash such as -1 is
            // expected as 4294967295.
            Assert.True(game.CountLogged("m_key=" + (uint)UnityAndroidCommon.PublicKey.GetHashCode()) > 0);
        }
    }

    [Fact]
    public void Login360LogsInWithSdkAccount_FailedLoginInRoomLeavesLogsOutAndQuitsSdk()
    {
        using (TestGame game = new TestGame())
        {
            DataLogin login = FishGameApp.Instance.DataLogin;
            Qihu360SdkMgr.Instance.doLogin360();
            Assert.True(game.Until(delegate () { return login.IsLogin; }));
            Assert.Equal("tester360", login.UserName);
            Assert.Equal("360001", login.Account);
            Assert.True(game.CountLogged("m_deviceName=tester360 m_channel=360 m_version=10 m_account=360001") > 0);
            Assert.False(UILoadingWidget.Instance.gameObject.activeSelf);
            // Single fails if InitSDK was called zero times or more than once.
            Assert.Contains("InitSDK Qihu360SdkMgr https://", JavaSide.Calls.Single(delegate (string call) { return call.StartsWith("InitSDK "); }));

            // Enter a room first so the failing login below is handled from GamingWindow.
            NetLogicFunc.RequestEnterRoom(0, 0);
            Assert.True(game.Until(delegate () { return UIStateManage.Instance.CurState == UI_STATE.GamingWindow; }));
            JavaSide.LoginFails = true;
            Qihu360SdkMgr.Instance.doLogin360();
            // A failed SDK login here must log out, reset the room index to -1, clear room
            // members, drop GameScene, return to the UI scene state and the SDK login window, and
            // tell the SDK to quit.
            Assert.True(game.Until(delegate () { return !login.IsLogin; }));
            Assert.True(game.CountLogged("<- RequestLogOut") > 0);
            Assert.Equal(-1, (int)FishGameApp.Instance.GameState.CurRoomIndex);
            Assert.Empty(TestGame.Data.RoomMemberInfo);
            Assert.Null(GameObject.Find("GameScene"));
            Assert.Equal(GameStateMgr.State.kUI, FishGameApp.Instance.GameState.SceneState);
            Assert.Equal(UI_STATE.ThirdSDKLoginWindow, UIStateManage.Instance.CurState);
            Assert.Contains("doSdkQuit", JavaSide.Calls);
        }
    }

    [Fact]
    public void ShopBuyUnpaidLogsNoOrder_PaidByTestVerifiesAddsGoldAndSavesOrder()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            UIStateManage.SetState(UI_STATE.IAP);
            game.Frames(1);
            IAPCenter iap = IAPCenter.Instance;
            int orders = iap.m_orderLogList.Count;
            // The second click comes while IsBuying is set and must not start another payment.
            game.Click("IapItem1", "OnClickBuyIapBtn");
            game.Click("IapItem2", "OnClickBuyIapBtn");   // ignored while buying
            Assert.True(iap.IsBuying);
            Assert.True(UILoadingWidget.Instance.gameObject.activeSelf);
            Assert.True(game.Until(delegate () { return !iap.IsBuying; }));
            Assert.False(UILoadingWidget.Instance.gameObject.activeSelf);
            // Exactly one pay call; this item later records rmb 6, and the call carries 600 for
            // it.
            Assert.Single(Pays());
            Assert.StartsWith("doSdkPay 600 ", Pays()[0]);
            Assert.Contains("&&tester01&&", Pays()[0]);
            Assert.Contains("&&1002&&", Pays()[0]);
            // An unpaid purchase leaves no order log, nothing saved under OrderLog and no
            // verification request.
            Assert.Equal(orders, iap.m_orderLogList.Count);
            Assert.Equal("", PlayerPrefs.GetString("OrderLog"));
            Assert.Equal(0, game.CountLogged("<- RequestPurchaseVerification"));

            ulong gold = TestGame.Data.GetPlayerGoldCoin();
            // From here the SDK reports paid and the server credits 60000 on verification.
            JavaSide.SetPaid(true);
            game.Server.SetPurchasePaid(60000);
            game.Click("IapItem1", "OnClickBuyIapBtn");
            Assert.True(game.UntilServer("m_result=Success m_goldCoin=60000"));
            Assert.True(game.Until(delegate () { return !iap.IsBuying; }));
            // Gold rises by exactly the credited 60000.
            Assert.Equal(gold + 60000, TestGame.Data.GetPlayerGoldCoin());
            Assert.Equal(orders + 1, iap.m_orderLogList.Count);
            IAPCenter.OrderLogInfo order = iap.m_orderLogList.Last();
            Assert.Equal(6f, order.rmb);
            Assert.Equal(UICommon.GetString("UI_orderStatusSuccess"), order.state);
            Assert.Contains(order.id, PlayerPrefs.GetString("OrderLog"));
        }
    }

    [Fact]
    public void QuitRealNameAndAntiAddictionReachSdk()
    {
        using (TestGame game = new TestGame())
        {
            Qihu360SdkMgr sdk = Qihu360SdkMgr.Instance;
            sdk.doSdkQuit360();
            sdk.doSdkRealNameRegister360();
            sdk.doSdkAntiAddictionQuery360();
            game.Frames(1);
            // Assert.Equal compares the whole sequence, so any extra or reordered doSdk call
            // fails.
            Assert.Equal(new[] { "doSdkQuit", "doSdkRealNameRegister realNameRegisterMethod360", "doSdkAntiAddictionQuery antiAddictionQuery360" },
                JavaSide.Calls.Where(delegate (string call) { return call.StartsWith("doSdk"); }));
        }
    }
}
