/*
 * Drives game screens end to end through the TestGame harness. Each test opens a game in a using
 * block and usually registers an account. It switches screens with UIStateManage.SetState, presses
 * buttons by message name, and reads labels and sprites found by object path. Server traffic is
 * injected as text with GameServer.Push and checked through UntilServer and CountLogged, while
 * Until is asserted true for a state condition. Vouchers raises the voucher count through
 * simulated hits, and Input fills and submits the two phone fields.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    static GameObject Find(string name)
    {
        // Unity's GameObject.Find returns null when nothing matches and only finds active objects,
        // so each Assert.Null on it means the object is absent or inactive.
        return GameObject.Find(name);
    }

    static Transform Child(string objectName, string child)
    {
        // Transform.Find matches a direct child name or a slash path and also finds inactive
        // children. If the parent object is missing, this line throws instead of returning null.
        return Find(objectName).transform.Find(child);
    }

    static string Label(string objectName, string child)
    {
        return Child(objectName, child).GetComponent<UILabel>().text;
    }

    static UISprite Sprite(string objectName, string child)
    {
        return Child(objectName, child).GetComponent<UISprite>();
    }

    static void Vouchers(TestGame game, int count)
    {
        // The target is taken before the hits. For example, 0 held plus 40 gives a wait for
        // exactly 40.
        uint want = TestGame.Data.HuafeiCard + (uint)count;
        NetLogicFunc.OnHitFish(FishType.HuaFeiFish, count, 0);
        Assert.True(game.Until(delegate () { return TestGame.Data.HuafeiCard == want; }));
    }

    static void Input(string phone0, string phone1)
    {
        Child("UIHuafei/inputObj", "input0").GetComponent<UIInput>().value = phone0;
        Child("UIHuafei/inputObj", "input1").GetComponent<UIInput>().value = phone1;
        // Both fields are set before the submit message is sent to the object named "inputObj".
        Find("inputObj").SendMessage("OnSubmitBtn");
    }

    [Fact]
    public void VoucherExchangeListsSendsReducesAndKeepsHistoryAcrossRestart()
    {
        // The PlayerPrefs file is copied here before the first game is disposed, and the second
        // game is built from this copy.
        string keep = Path.GetTempFileName();
        using (TestGame game = new TestGame())
        {
            game.Register();
            Vouchers(game, 40);
            UIStateManage.SetState(UI_STATE.Huafei);
            Assert.Equal("Needs 10 vouchers", Label("HuafeiItem0", "titleLabel"));
            Assert.Equal("gold5", Sprite("HuafeiItem3", "iconSprite").spriteName);
            Assert.Equal("40", Label("UIHuafei/huafei", "label"));
            game.Click("UIHuafei", "OnClickExchangeLogBtn");
            Assert.Equal("No exchanges yet.", Label("UIHuafei/exchangeLogObj", "chgEmptyLabel"));
            Assert.Null(Find("ExchgItem0"));
            UIStateManage.SetState(UI_STATE.Huafei);

            // Item 3 costs 5 vouchers (40 to 35) and is sent with an empty m_ContactInfo.
            game.Click("HuafeiItem3", "OnClickGetHuafei");
            Assert.True(game.UntilServer("RequestExchangeHuafei m_index=3 m_ContactInfo="));
            Assert.True(game.Until(delegate () { return TestGame.Data.HuafeiCard == 35; }));
            Assert.Equal("35", Label("UIHuafei/huafei", "label"));

            // Item 0 costs 10 vouchers (35 to 25) and opens the phone input first, so the request
            // carries the typed number.
            game.Click("HuafeiItem0", "OnClickGetHuafei");
            Assert.NotNull(Find("UIHuafei/inputObj"));
            Input("13800138000", "13800138000");
            Assert.True(game.UntilServer("m_ContactInfo=13800138000"));
            Assert.True(game.Until(delegate () { return TestGame.Data.HuafeiCard == 25; }));
            Assert.Equal("Exchange sent! Please wait for it to arrive.", TestGame.Text("UIRewardDialog/textLabel"));
            File.Copy(PlayerPrefs.FilePath, keep, true);
        }
        using (TestGame game = new TestGame(keep))
        {
            game.Register();
            // Adding 5 and then spending 5 on item 3 leaves 0 only if the count starts at 0 after
            // the restart. The exchange log, by contrast, must carry over from the saved prefs.
            Vouchers(game, 5);
            UIStateManage.SetState(UI_STATE.Huafei);
            game.Click("HuafeiItem3", "OnClickGetHuafei");
            Assert.True(game.Until(delegate () { return TestGame.Data.HuafeiCard == 0; }));
            game.Click("UIHuafei", "OnClickExchangeLogBtn");
            // The empty-log text is blank once entries exist. The three rows are the two gold
            // exchanges with the phone credit between them, and no fourth row exists.
            Assert.Equal("", Label("UIHuafei/exchangeLogObj", "chgEmptyLabel"));
            Assert.Equal("Item: 500 gold", Label("ExchgItem0", "numLabel"));
            Assert.Equal("Item: 10 phone credit", Label("ExchgItem1", "numLabel"));
            Assert.Equal("Phone: 13800138000", Label("ExchgItem1", "phoneNumLabel"));
            // The date is compared against today's local date in yyyy-MM-dd format.
            Assert.Equal("Date: " + DateTime.Now.ToString("yyyy-MM-dd"), Label("ExchgItem1", "timeLabel"));
            Assert.Equal("Item: 500 gold", Label("ExchgItem2", "numLabel"));
            Assert.Null(Find("ExchgItem3"));
        }
    }

    [Fact]
    public void TooFewVouchersBadPhoneAndRefusedExchangeShowDialogs()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            UIStateManage.SetState(UI_STATE.Huafei);
            // With zero vouchers, the 10-voucher item shows the not-enough dialog and opens no
            // input.
            game.Click("HuafeiItem0", "OnClickGetHuafei");
            Assert.Equal("You do not have enough vouchers.", TestGame.Text("UISmallDialog/textLabel"));

            Vouchers(game, 10);
            game.Click("HuafeiItem0", "OnClickGetHuafei");
            // Ten digits fail the length check. The later pair has 11 digits each but differs in
            // the last digit, so it fails the match check.
            Input("1380013800", "1380013800");
            Assert.Equal("Please enter an 11-digit phone number in both fields.", TestGame.Text("UIPopupDialog/textLabel"));
            Input("13800138000", "13800138001");
            Assert.Equal("The two phone numbers do not match.", TestGame.Text("UIPopupDialog/textLabel"));
            game.Frames(3);
            // After three more frames, neither rejected input has produced a request.
            Assert.Equal(0, game.CountLogged("RequestExchangeHuafei"));

            // Three quick taps on a 5-voucher item with 10 vouchers: the server refuses the third.
            int before = ExchangeHistory.Instance.m_exchangeLogList.Count;
            UIStateManage.SetState(UI_STATE.Huafei);
            // Two of the three 5-voucher taps fit the 10 vouchers held. Afterwards the count is 0,
            // exactly two log entries are added, and the refusal shows a popup.
            game.Click("HuafeiItem3", "OnClickGetHuafei");
            game.Click("HuafeiItem3", "OnClickGetHuafei");
            game.Click("HuafeiItem3", "OnClickGetHuafei");
            game.Sees("UIPopupDialog/textLabel", "Exchange failed.");
            Assert.Equal(0u, TestGame.Data.HuafeiCard);
            Assert.Equal(before + 2, ExchangeHistory.Instance.m_exchangeLogList.Count);
            Assert.Equal("0", Label("UIHuafei/huafei", "label"));
        }
    }

    [Fact]
    public void RoomHelpListsRoomsOneToLast()
    {
        using (TestGame game = new TestGame())
        {
            UIStateManage.SetState(UI_STATE.HuafeiHelp);
            // The same state is set twice. The final check still expects exactly three active room
            // rows, so re-entering the state must not add rows.
            UIStateManage.SetState(UI_STATE.HuafeiHelp);
            game.Frames(1);
            Assert.Equal("Coral Reef", Label("RoomItem0", "nameLabel"));
            Assert.Equal("You need 10000 gold to enter this room.", Label("RoomItem0", "limitLabel"));
            Assert.Equal("room3", Sprite("RoomItem2", "iconSprite").spriteName);
            Assert.Null(Find("RoomItem3"));
            Transform list = Find("RoomItem0").transform.parent;
            // Only active children whose names start with RoomItem are counted, so inactive
            // siblings or other children in the list do not count.
            Assert.Equal(3, Enumerable.Range(0, list.childCount).Count(delegate (int i) { return list.GetChild(i).gameObject.activeSelf && list.GetChild(i).name.StartsWith("RoomItem"); }));
        }
    }

    [Fact]
    public void ActivitiesTipNewUserGiftAndKillBossPage()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            UIStateManage.SetState(UI_STATE.Huodong);
            // A new account starts with the activity tip hidden.
            Assert.False(Sprite("UIHuodong", "huodongTip").enabled);
            game.Click("UIHuodong", "OnClickNewUserGift");
            Assert.True(game.Until(delegate () { return UIStateManage.Instance.CurState == UI_STATE.HuodongGiftWindow; }));
            Assert.Equal("xslb", Sprite("UIHuodongGift", "bgSprite").spriteName);
            Assert.Equal("12 RMB Gift", Label("UIHuodongGift/gift", "giftTitleLabel"));
            game.Click("UIHuodongGift", "OnClickClose");
            // A fail result closes nothing. It shows the already-bought dialog, which must clear
            // on its own while the state stays Huodong.
            GameServer.Push("NoticeCanBuyGift m_state=fail");
            game.Sees("UISmallDialog/textLabel", "You have already bought this gift.");
            Assert.True(game.Until(delegate () { return TestGame.Text("UISmallDialog/textLabel") == null; }));
            Assert.Equal(UI_STATE.Huodong, UIStateManage.Instance.CurState);

            // After a sync with 3 membership days, an old get date and the one-yuan gift marked
            // bought, the tip is shown and the one-yuan gift is refused locally.
            GameServer.Push("SynPlayerData m_InstanceGUID=me m_huodong.MembershipValidNum=3 m_huodong.MembershipGetDate=2000-01-01 m_huodong.bHaveBuyOneYuanGift=True");
            Assert.True(game.Until(delegate () { return TestGame.Data.MembershipValidNum == 3; }));
            UIStateManage.SetState(UI_STATE.Huodong);
            Assert.True(Sprite("UIHuodong", "huodongTip").enabled);
            game.Click("UIHuodong", "OnClick1YuanGift");
            Assert.Equal("You have already bought this gift.", TestGame.Text("UISmallDialog/textLabel"));
            Assert.Equal(UI_STATE.Huodong, UIStateManage.Instance.CurState);
            // The membership award notice lowers validNum to 2 and must hide the tip again.
            GameServer.Push("NoticeAnnouncement m_eventType=kMembershipAwardInfo m_content={\"result\":0,\"validNum\":2,\"award\":1000}");
            Assert.True(game.Until(delegate () { return !Sprite("UIHuodong", "huodongTip").enabled; }));

            // Entering room 0 and killing a boss records one kill. A fresh login then returns a
            // kill dictionary with one entry, which the boss page puts into the query it opens.
            NetLogicFunc.RequestEnterRoom(0, 0);
            Assert.True(game.Until(delegate () { return UIStateManage.Instance.CurState == UI_STATE.GamingWindow; }));
            NetLogicFunc.OnHitFish(FishType.BigShark20, 120, 0);
            Assert.True(game.UntilServer("NoticeBossDie"));
            NetLogicFunc.RequestAccountLogin();
            Assert.True(game.Until(delegate () { return TestGame.Data.m_killbossDic.Count == 1; }));
            UIStateManage.SetState(UI_STATE.Huodong);
            game.Click("UIHuodong", "OnClickKillBoss");
            Assert.Equal("Boss Hunt", TestGame.Text("UIWebViewCommon/titleLabel"));
            // Only the part of the URL up to "&r=" is checked; whatever follows is not compared.
            Assert.StartsWith("http://base.game-portal.example/360/boss?UserInfData={\"AccountId\":\"10001\",\"GameChannel\":\"" + FishGameApp.GetChannel + "\",\"KBigShark20\":1}&r=", Application.LastOpenedURL);
        }
    }

    [Fact]
    public void GiftWindowPanelsBuyThroughSdkMembershipOncePerDayAndShares()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            UIStateManage.SetState(UI_STATE.Huodong);
            game.Click("UIHuodong", "OnClick1YuanGift");
            // The button reference is taken once and reused on later gift panels, so it must be
            // the same object across panel switches.
            UIButton button = Child("UIHuodongGift/gift", "m_UIButton").GetComponent<UIButton>();
            Assert.Equal("sclb", Sprite("UIHuodongGift", "bgSprite").spriteName);
            // Clicking buy on the one-yuan gift returns to HuodongWindow and sends the BuyIapGift
            // code with gift1.
            button.gameObject.SendMessage("OnClick");
            Assert.Equal(UI_STATE.HuodongWindow, UIStateManage.Instance.CurState);
            Assert.True(game.UntilServer("SendHuodongCode code=BuyIapGift&IndexId=gift1"));
            // The gift is paid through the SDK (which answers unpaid) before anything else is clicked.
            Assert.True(game.Until(delegate ()
            {
                return !IAPCenter.Instance.IsBuying && JavaSide.Calls.Any(delegate (string call) { return call.StartsWith("doSdkPay 100 ") && call.Contains("&&2002&&"); });
            }));
            // Without membership, the nobility gift button reads Buy.
            game.Click("UIHuodong", "OnClickNobilityGift");
            Assert.Equal("gzlb", Sprite("UIHuodongGift", "bgSprite").spriteName);
            Assert.Equal("Buy", Label("UIHuodongGift/gift", "giftButtonLabel"));
            game.Click("UIHuodongGift", "OnClickClose");

            game.Click("UIHuodong", "OnClickShare");
            // The share panel hides the gift part and starts each share count at 0/3. Sharing all
            // is refused until every task is done.
            Assert.Null(Find("UIHuodongGift/gift"));
            Assert.Equal("0/3", Label("UIHuodongGift/share", "qqkjShareNum"));
            game.Click("UIHuodongGift", "OnClickAllShare");
            Assert.Equal("Finish all share tasks first.", TestGame.Text("UIPopupDialog/textLabel"));
            game.Click("UIHuodongGift", "OnClickShareQQ");
            Assert.Equal(UI_STATE.Huodong, UIStateManage.Instance.CurState);
            game.Click("UIHuodong", "OnClickExchange");
            // The exchange panel shows neither the gift part nor the share part.
            Assert.Null(Find("UIHuodongGift/gift"));
            Assert.Null(Find("UIHuodongGift/share"));
            game.Click("UIHuodongGift", "OnClickClose");

            // This sync gives 3 membership days with an old get date and fills every share count
            // to 3, so the nobility button becomes Claim and all-share becomes allowed.
            GameServer.Push("SynPlayerData m_InstanceGUID=me m_huodong.MembershipValidNum=3 m_huodong.MembershipGetDate=2000-01-01 m_huodong.shareQQ=3 m_huodong.shareQzone=3 m_huodong.shareWeixin=3 m_huodong.shareCircle=3");
            Assert.True(game.Until(delegate () { return TestGame.Data.MembershipValidNum == 3; }));
            game.Click("UIHuodong", "OnClickNobilityGift");
            Assert.Equal("Claim", Label("UIHuodongGift/gift", "giftButtonLabel"));
            button.gameObject.SendMessage("OnClick");
            Assert.True(game.UntilServer("code=memberShipAward"));
            game.Click("UIHuodong", "OnClick1YuanGift");
            // After several panel openings, the button holds exactly one click handler, so
            // handlers are replaced rather than stacked.
            Assert.Single(button.onClick);
            game.Click("UIHuodongGift", "OnClickClose");
            // Dropping validNum to 2 marks today's gold as claimed, so the next claim shows a
            // dialog and stays on the gift window.
            GameServer.Push("NoticeAnnouncement m_eventType=kMembershipAwardInfo m_content={\"result\":0,\"validNum\":2,\"award\":1000}");
            Assert.True(game.Until(delegate () { return TestGame.Data.MembershipValidNum == 2; }));
            game.Click("UIHuodong", "OnClickNobilityGift");
            button.gameObject.SendMessage("OnClick");
            Assert.Equal("You have already claimed today's membership gold.", TestGame.Text("UISmallDialog/textLabel"));
            Assert.Equal(UI_STATE.HuodongGiftWindow, UIStateManage.Instance.CurState);
            game.Click("UIHuodongGift", "OnClickClose");

            game.Click("UIHuodong", "OnClickShare");
            Assert.Equal("3/3", Label("UIHuodongGift/share", "weixinShareNum"));
            game.Click("UIHuodongGift", "OnClickShareWeiXin");
            Assert.Equal("This share task is done.", TestGame.Text("UIPopupDialog/textLabel"));
            game.Click("UIHuodongGift", "OnClickAllShare");
            Assert.True(game.UntilServer("code=Share&4"));
            // Across both claim clicks, only one memberShipAward request was sent.
            Assert.Equal(1, game.CountLogged("code=memberShipAward"));
        }
    }

    [Fact]
    public void ShopListsItemsOpensSmsPanelAndFollowsOwnCoins()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            UIStateManage.SetState(UI_STATE.IAP);
            Assert.Equal("iap2", Sprite("IapItem2", "icon").spriteName);
            Assert.Equal("HOT", Label("IapItem2", "saleTagLabel"));
            // The third item shows the HOT tag, its reward text and its price, while the first
            // item hides its sale tag. No item exists at index 6.
            Assert.Equal("12 x10,000 gold", Label("IapItem2", "rewardLabel"));
            Assert.Equal("¥12", Label("IapItem2", "rmbLabel"));
            Assert.False(Child("IapItem0", "saleTag").gameObject.activeSelf);
            Assert.Null(Find("IapItem6"));
            Assert.Equal("5000", Label("UIIap/userInfo", "scoreLabel"));
            Assert.NotNull(Find("UIIap/duihuanBtn"));

            // Buying the first item swaps the main panel for the SMS panel and makes no SDK pay
            // call.
            game.Click("IapItem0", "OnClickBuyIapBtn");
            Assert.Null(Find("UIIap/mainObj"));
            Assert.NotNull(Find("UIIap/duanxinObj"));
            Assert.DoesNotContain(JavaSide.Calls, delegate (string call) { return call.StartsWith("doSdkPay"); });
            game.Click("UIIap", "OnClickDuanxinCloseBtn");

            // A gold sync for this player's own GUID updates the shown score.
            GameServer.Push("SynPlayerGoldCoin m_InstanceGUID=me m_iGoldCoin=777");
            Assert.True(game.Until(delegate () { return Label("UIIap/userInfo", "scoreLabel") == "777"; }));
            // A sync for another GUID is pushed before the review push. So once IsReview is set,
            // the score must still read 777, and the re-entered shop hides the exchange button.
            GameServer.Push("SynPlayerGoldCoin m_InstanceGUID=" + Guid.NewGuid() + " m_iGoldCoin=999");
            GameServer.Push("OnlineResult m_Type=NotOnline");
            Assert.True(game.Until(delegate () { return TestGame.Data.IsReview; }));
            Assert.Equal("777", Label("UIIap/userInfo", "scoreLabel"));
            UIStateManage.SetState(UI_STATE.IAP);
            Assert.Null(Find("UIIap/duihuanBtn"));
            game.Click("UIIap", "OnClickCloseBtn");
            // Closing the shop returns to the main state.
            Assert.Equal(UI_STATE.Main, UIStateManage.Instance.CurState);
        }
    }

    [Fact]
    public void LeaderboardRowsTopThreeSpritesPlaceholderAndNoRank()
    {
        using (TestGame game = new TestGame())
        {
            UIStateManage.SetState(UI_STATE.LeadBoard);
            // Before any account exists, the no-rank panel shows and no rows exist.
            Assert.NotNull(Find("UILeadboard/noRankObj"));
            Assert.Null(Find("LeadboardItem0"));
            game.Register();
            // Registers three more accounts, for four in total. The delegate reads i within the
            // same iteration, so the wait matches the count for that pass. The nickname is created
            // just before the fourth registration.
            for (int i = 2; i <= 4; i++)
            {
                if (i == 4)
                {
                    NetLogicFunc.CreateNickName("Nemo");
                }
                FishGameApp.Instance.DataLogin.Account = "tester0" + i;
                NetLogicFunc.RequestRegisterAccount();
                Assert.True(game.Until(delegate () { return TestGame.Data.LeadBoardList.Count == i; }));
            }
            UIStateManage.SetState(UI_STATE.LeadBoard);
            Assert.Null(Find("UILeadboard/noRankObj"));
            Assert.Equal("5000", Label("UILeadboard", "goldCountLabel"));
            // The third row carries the ph_3 sprite and the Nemo name. The fourth row has no rank
            // sprite and shows text for rank 4, ID 10004 and 5000 gold.
            Assert.Equal("ph_3", Sprite("LeadboardItem2", "rankSprite").spriteName);
            Assert.False(Sprite("LeadboardItem3", "rankSprite").enabled);
            Assert.Equal("Nemo", Label("LeadboardItem2", "nameLabel"));
            Assert.Equal("Unnamed", Label("LeadboardItem3", "nameLabel"));
            Assert.Equal("No.4", Label("LeadboardItem3", "rankLabel"));
            Assert.Equal("ID: 10004", Label("LeadboardItem3", "idLabel"));
            Assert.Equal("5000 gold", Label("LeadboardItem3", "valueLabel"));
            game.Click("UILeadboard", "OnClickCloseBtn");
            // Closing the leaderboard lands on RoomWindow, not Main.
            Assert.Equal(UI_STATE.RoomWindow, UIStateManage.Instance.CurState);
        }
    }

    [Fact]
    public void SpriteFadesFromStartToEndOverTime()
    {
        using (TestGame game = new TestGame())
        {
            GameObject fade = Find("FadeSprite");
            UISprite sprite = fade.GetComponent<UISprite>();
            Assert.Equal(1f, sprite.color.a);
            fade.SendMessage("Play");
            // The expected values follow a linear fade from 1 to 0 over 0.175 s. One step of 0.02
            // gives 1 - 0.02/0.175 ≈ 0.8857; five steps of 0.05 total 0.25, which is past 0.175,
            // so alpha reaches 0.
            Assert.Equal(1 - 0.02f / 0.175f, sprite.color.a, 4);
            game.Frames(5, 0.05f);
            Assert.Equal(0f, sprite.color.a);
            fade.SendMessage("Play");
            // A step of 0.05 gives 1 - 0.05/0.175 ≈ 0.7143, compared to 4 decimal places.
            Assert.Equal(1 - 0.05f / 0.175f, sprite.color.a, 4);
            game.Frames(10);
            // With startVisable false, disabling and re-enabling the object leaves alpha at 0
            // rather than resetting it to 1.
            fade.GetComponent<UISpriteAlphaAnimation>().startVisable = false;
            fade.SetActive(false);
            fade.SetActive(true);
            Assert.Equal(0f, sprite.color.a);
        }
    }
}
