using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests
{
    static GameObject O(string name) { return GameObject.Find(name); }
    static Transform C(string obj, string child) { return O(obj).transform.Find(child); }
    static string L(string obj, string child) { return C(obj, child).GetComponent<UILabel>().text; }
    static UISprite S(string obj, string child) { return C(obj, child).GetComponent<UISprite>(); }
    static int Sent(TestGame g, string text) { lock (g.Server.Log) { return g.Server.Log.Count(l => l.Contains(text)); } }
    static void Vouchers(TestGame g, int n)
    {
        uint want = TestGame.Data.HuafeiCard + (uint)n;
        NetLogicFunc.OnHitFish(FishType.HuaFeiFish, n, 0);
        Assert.True(g.Until(() => TestGame.Data.HuafeiCard == want));
    }
    static void Input(string phone0, string phone1)
    {
        C("UIHuafei/inputObj", "input0").GetComponent<UIInput>().value = phone0;
        C("UIHuafei/inputObj", "input1").GetComponent<UIInput>().value = phone1;
        O("inputObj").SendMessage("OnSubmitBtn");
    }

    [Fact]
    public void J18_VoucherExchangeListsSendsReducesAndKeepsHistoryAcrossRestart()
    {
        string keep = Path.GetTempFileName();
        using (TestGame game = new TestGame())
        {
            game.Register();
            Vouchers(game, 40);
            UIStateManage.SetState(UI_STATE.Huafei);
            Assert.Equal("Needs 10 vouchers", L("HuafeiItem0", "titleLabel"));
            Assert.Equal("gold5", S("HuafeiItem3", "iconSprite").spriteName);
            Assert.Equal("40", L("UIHuafei/huafei", "label"));
            game.Click("UIHuafei", "OnClickExchangeLogBtn");
            Assert.Equal("No exchanges yet.", L("UIHuafei/exchangeLogObj", "chgEmptyLabel"));
            Assert.Null(O("ExchgItem0"));
            UIStateManage.SetState(UI_STATE.Huafei);

            game.Click("HuafeiItem3", "OnClickGetHuafei");
            Assert.True(game.UntilServer("RequestExchangeHuafei m_index=3 m_ContactInfo="));
            Assert.True(game.Until(() => TestGame.Data.HuafeiCard == 35));
            Assert.Equal("35", L("UIHuafei/huafei", "label"));

            game.Click("HuafeiItem0", "OnClickGetHuafei");
            Assert.NotNull(O("UIHuafei/inputObj"));
            Input("13800138000", "13800138000");
            Assert.True(game.UntilServer("m_ContactInfo=13800138000"));
            Assert.True(game.Until(() => TestGame.Data.HuafeiCard == 25));
            Assert.Equal("Exchange sent! Please wait for it to arrive.", TestGame.Text("UIRewardDialog/textLabel"));
            File.Copy(PlayerPrefs.FilePath, keep, true);
        }
        using (TestGame game = new TestGame(keep))
        {
            game.Register();
            Vouchers(game, 5);
            UIStateManage.SetState(UI_STATE.Huafei);
            game.Click("HuafeiItem3", "OnClickGetHuafei");
            Assert.True(game.Until(() => TestGame.Data.HuafeiCard == 0));
            game.Click("UIHuafei", "OnClickExchangeLogBtn");
            Assert.Equal("", L("UIHuafei/exchangeLogObj", "chgEmptyLabel"));
            Assert.Equal("Item: 500 gold", L("ExchgItem0", "numLabel"));
            Assert.Equal("Item: 10 phone credit", L("ExchgItem1", "numLabel"));
            Assert.Equal("Phone: 13800138000", L("ExchgItem1", "phoneNumLabel"));
            Assert.Equal("Date: " + DateTime.Now.ToString("yyyy-MM-dd"), L("ExchgItem1", "timeLabel"));
            Assert.Equal("Item: 500 gold", L("ExchgItem2", "numLabel"));
            Assert.Null(O("ExchgItem3"));
        }
    }

    [Fact]
    public void J18_TooFewVouchersBadPhoneAndRefusedExchangeShowDialogs()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            UIStateManage.SetState(UI_STATE.Huafei);
            game.Click("HuafeiItem0", "OnClickGetHuafei");
            Assert.Equal("You do not have enough vouchers.", TestGame.Text("UISmallDialog/textLabel"));

            Vouchers(game, 10);
            game.Click("HuafeiItem0", "OnClickGetHuafei");
            Input("1380013800", "1380013800");
            Assert.Equal("Please enter an 11-digit phone number in both fields.", TestGame.Text("UIPopupDialog/textLabel"));
            Input("13800138000", "13800138001");
            Assert.Equal("The two phone numbers do not match.", TestGame.Text("UIPopupDialog/textLabel"));
            game.Frames(3);
            Assert.Equal(0, Sent(game, "RequestExchangeHuafei"));

            // Three quick taps on a 5-voucher item with 10 vouchers: the server refuses the third.
            int before = ExchangeHistory.Instance.m_exchangeLogList.Count;
            UIStateManage.SetState(UI_STATE.Huafei);
            game.Click("HuafeiItem3", "OnClickGetHuafei");
            game.Click("HuafeiItem3", "OnClickGetHuafei");
            game.Click("HuafeiItem3", "OnClickGetHuafei");
            Assert.True(game.Until(() => TestGame.Text("UIPopupDialog/textLabel") == "Exchange failed."));
            Assert.Equal(0u, TestGame.Data.HuafeiCard);
            Assert.Equal(before + 2, ExchangeHistory.Instance.m_exchangeLogList.Count);
            Assert.Equal("0", L("UIHuafei/huafei", "label"));
        }
    }

    [Fact]
    public void J19_RoomHelpListsRoomsOneToLast()
    {
        using (TestGame game = new TestGame())
        {
            UIStateManage.SetState(UI_STATE.HuafeiHelp);
            UIStateManage.SetState(UI_STATE.HuafeiHelp);
            game.Frames(1);
            Assert.Equal("Coral Reef", L("RoomItem0", "nameLabel"));
            Assert.Equal("You need 10000 gold to enter this room.", L("RoomItem0", "limitLabel"));
            Assert.Equal("room3", S("RoomItem2", "iconSprite").spriteName);
            Assert.Null(O("RoomItem3"));
            Transform list = O("RoomItem0").transform.parent;
            Assert.Equal(3, Enumerable.Range(0, list.childCount).Count(i => list.GetChild(i).gameObject.activeSelf && list.GetChild(i).name.StartsWith("RoomItem")));
        }
    }

    [Fact]
    public void J20_ActivitiesTipNewUserGiftAndKillBossPage()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            UIStateManage.SetState(UI_STATE.Huodong);
            Assert.False(S("UIHuodong", "huodongTip").enabled);
            game.Click("UIHuodong", "OnClickNewUserGift");
            Assert.True(game.Until(() => UIStateManage.Instance.CurState == UI_STATE.HuodongGiftWindow));
            Assert.Equal("xslb", S("UIHuodongGift", "bgSprite").spriteName);
            Assert.Equal("12 RMB Gift", L("UIHuodongGift/gift", "giftTitleLabel"));
            game.Click("UIHuodongGift", "OnClickClose");
            GameServer.Push("NoticeCanBuyGift m_state=fail");
            Assert.True(game.Until(() => TestGame.Text("UISmallDialog/textLabel") == "You have already bought this gift."));
            Assert.True(game.Until(() => TestGame.Text("UISmallDialog/textLabel") == null));
            Assert.Equal(UI_STATE.Huodong, UIStateManage.Instance.CurState);

            GameServer.Push("SynPlayerData m_InstanceGUID=me m_huodong.MembershipValidNum=3 m_huodong.MembershipGetDate=2000-01-01 m_huodong.bHaveBuyOneYuanGift=True");
            Assert.True(game.Until(() => TestGame.Data.MembershipValidNum == 3));
            UIStateManage.SetState(UI_STATE.Huodong);
            Assert.True(S("UIHuodong", "huodongTip").enabled);
            game.Click("UIHuodong", "OnClick1YuanGift");
            Assert.Equal("You have already bought this gift.", TestGame.Text("UISmallDialog/textLabel"));
            Assert.Equal(UI_STATE.Huodong, UIStateManage.Instance.CurState);
            GameServer.Push("NoticeAnnouncement m_eventType=kMembershipAwardInfo m_content={\"result\":0,\"validNum\":2,\"award\":1000}");
            Assert.True(game.Until(() => !S("UIHuodong", "huodongTip").enabled));

            NetLogicFunc.RequestEnterRoom(0, 0);
            Assert.True(game.Until(() => UIStateManage.Instance.CurState == UI_STATE.GamingWindow));
            NetLogicFunc.OnHitFish(FishType.BigShark20, 120, 0);
            Assert.True(game.UntilServer("NoticeBossDie"));
            NetLogicFunc.RequestAccountLogin();
            Assert.True(game.Until(() => TestGame.Data.m_killbossDic.Count == 1));
            UIStateManage.SetState(UI_STATE.Huodong);
            game.Click("UIHuodong", "OnClickKillBoss");
            Assert.Equal("Boss Hunt", TestGame.Text("UIWebViewCommon/titleLabel"));
            Assert.StartsWith("http://base.game-portal.example/360/boss?UserInfData={\"AccountId\":\"10001\",\"GameChannel\":\"" + FishGameApp.GetChannel + "\",\"KBigShark20\":1}&r=", Application.LastOpenedURL);
        }
    }

    [Fact]
    public void J21_GiftWindowPanelsMembershipOncePerDayAndShares()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            UIStateManage.SetState(UI_STATE.Huodong);
            game.Click("UIHuodong", "OnClick1YuanGift");
            UIButton button = C("UIHuodongGift/gift", "m_UIButton").GetComponent<UIButton>();
            Assert.Equal("sclb", S("UIHuodongGift", "bgSprite").spriteName);
            button.gameObject.SendMessage("OnClick");
            Assert.True(game.UntilServer("SendHuodongCode code=BuyIapGift&IndexId=gift1"));
            game.Click("UIHuodong", "OnClickNobilityGift");
            Assert.Equal("gzlb", S("UIHuodongGift", "bgSprite").spriteName);
            Assert.Equal("Buy", L("UIHuodongGift/gift", "giftButtonLabel"));
            game.Click("UIHuodongGift", "OnClickClose");

            game.Click("UIHuodong", "OnClickShare");
            Assert.Null(O("UIHuodongGift/gift"));
            Assert.Equal("0/3", L("UIHuodongGift/share", "qqkjShareNum"));
            game.Click("UIHuodongGift", "OnClickAllShare");
            Assert.Equal("Finish all share tasks first.", TestGame.Text("UIPopupDialog/textLabel"));
            game.Click("UIHuodongGift", "OnClickShareQQ");
            Assert.Equal(UI_STATE.Huodong, UIStateManage.Instance.CurState);
            game.Click("UIHuodong", "OnClickExchange");
            Assert.Null(O("UIHuodongGift/gift"));
            Assert.Null(O("UIHuodongGift/share"));
            game.Click("UIHuodongGift", "OnClickClose");

            GameServer.Push("SynPlayerData m_InstanceGUID=me m_huodong.MembershipValidNum=3 m_huodong.MembershipGetDate=2000-01-01 m_huodong.shareQQ=3 m_huodong.shareQzone=3 m_huodong.shareWeixin=3 m_huodong.shareCircel=3");
            Assert.True(game.Until(() => TestGame.Data.MembershipValidNum == 3));
            game.Click("UIHuodong", "OnClickNobilityGift");
            Assert.Equal("Claim", L("UIHuodongGift/gift", "giftButtonLabel"));
            button.gameObject.SendMessage("OnClick");
            Assert.True(game.UntilServer("code=memberShipAward"));
            game.Click("UIHuodong", "OnClick1YuanGift");
            Assert.Single(button.onClick);
            game.Click("UIHuodongGift", "OnClickClose");
            GameServer.Push("NoticeAnnouncement m_eventType=kMembershipAwardInfo m_content={\"result\":0,\"validNum\":2,\"award\":1000}");
            Assert.True(game.Until(() => TestGame.Data.MembershipValidNum == 2));
            game.Click("UIHuodong", "OnClickNobilityGift");
            button.gameObject.SendMessage("OnClick");
            Assert.Equal("You have already claimed today's membership gold.", TestGame.Text("UISmallDialog/textLabel"));
            Assert.Equal(UI_STATE.HuodongGiftWindow, UIStateManage.Instance.CurState);
            game.Click("UIHuodongGift", "OnClickClose");

            game.Click("UIHuodong", "OnClickShare");
            Assert.Equal("3/3", L("UIHuodongGift/share", "weixinShareNum"));
            game.Click("UIHuodongGift", "OnClickShareWeiXin");
            Assert.Equal("This share task is done.", TestGame.Text("UIPopupDialog/textLabel"));
            game.Click("UIHuodongGift", "OnClickAllShare");
            Assert.True(game.UntilServer("code=Share&4"));
            Assert.Equal(1, Sent(game, "code=memberShipAward"));
        }
    }

    [Fact]
    public void J22_ShopListsItemsOpensSmsPanelAndFollowsOwnCoins()
    {
        using (TestGame game = new TestGame())
        {
            game.Register();
            UIStateManage.SetState(UI_STATE.IAP);
            Assert.Equal("iap2", S("IapItem2", "icon").spriteName);
            Assert.Equal("HOT", L("IapItem2", "saleTagLabel"));
            Assert.Equal("12 x10,000 gold", L("IapItem2", "rewardLabel"));
            Assert.Equal("¥12", L("IapItem2", "rmbLabel"));
            Assert.False(C("IapItem0", "saleTag").gameObject.activeSelf);
            Assert.False(C("IapItem1", "saleTag").gameObject.activeSelf);
            Assert.Null(O("IapItem6"));
            Assert.Equal("5000", L("UIIap/userInfo", "scoreLabel"));
            Assert.NotNull(O("UIIap/duihuanBtn"));

            game.Click("IapItem0", "OnClickBuyIapBtn");
            Assert.Null(O("UIIap/mainObj"));
            Assert.NotNull(O("UIIap/duanxinObj"));
            Assert.DoesNotContain(JavaSide.Calls, c => c.StartsWith("doSdkPay"));
            game.Click("UIIap", "OnClickDuanxinCloseBtn");

            GameServer.Push("SynPlayerGoldCoin m_InstanceGUID=me m_iGoldCoin=777");
            Assert.True(game.Until(() => L("UIIap/userInfo", "scoreLabel") == "777"));
            GameServer.Push("SynPlayerGoldCoin m_InstanceGUID=" + Guid.NewGuid() + " m_iGoldCoin=999");
            GameServer.Push("OnlineResult m_Type=NotOnline");
            Assert.True(game.Until(() => TestGame.Data.IsReview));
            Assert.Equal("777", L("UIIap/userInfo", "scoreLabel"));
            UIStateManage.SetState(UI_STATE.IAP);
            Assert.Null(O("UIIap/duihuanBtn"));
            game.Click("UIIap", "OnClickCloseBtn");
            Assert.Equal(UI_STATE.Main, UIStateManage.Instance.CurState);
        }
    }

    [Fact]
    public void J22_ShopLeftOnSmsPanelReopensOnItsList()
    {
        using (TestGame game = new TestGame())
        {
            UIStateManage.SetState(UI_STATE.IAP);
            game.Click("IapItem0", "OnClickBuyIapBtn");
            UIStateManage.SetState(UI_STATE.Main);
            UIStateManage.SetState(UI_STATE.IAP);
            Assert.NotNull(O("UIIap/mainObj"));
            Assert.Null(O("UIIap/duanxinObj"));
            Assert.NotNull(O("IapItem5"));
        }
    }

    [Fact]
    public void J23_LeaderboardRowsTopThreeSpritesPlaceholderAndNoRank()
    {
        using (TestGame game = new TestGame())
        {
            UIStateManage.SetState(UI_STATE.LeadBoard);
            Assert.NotNull(O("UILeadboard/noRankObj"));
            Assert.Null(O("LeadboardItem0"));
            game.Register();
            for (int i = 2; i <= 4; i++)
            {
                if (i == 4)
                {
                    NetLogicFunc.CreateNickName("Nemo");
                }
                FishGameApp.Instance.DataLogin.Account = "tester0" + i;
                NetLogicFunc.RequestRegisterAccount();
                Assert.True(game.Until(() => TestGame.Data.LeadBoardList.Count == i));
            }
            UIStateManage.SetState(UI_STATE.LeadBoard);
            Assert.Null(O("UILeadboard/noRankObj"));
            Assert.Equal("5000", L("UILeadboard", "goldCountLabel"));
            Assert.Equal("ph_3", S("LeadboardItem2", "rankSprite").spriteName);
            Assert.True(S("LeadboardItem2", "rankSprite").enabled);
            Assert.False(S("LeadboardItem3", "rankSprite").enabled);
            Assert.Equal("Nemo", L("LeadboardItem2", "nameLabel"));
            Assert.Equal("Unnamed", L("LeadboardItem3", "nameLabel"));
            Assert.Equal("No.4", L("LeadboardItem3", "rankLabel"));
            Assert.Equal("ID: 10004", L("LeadboardItem3", "idLabel"));
            Assert.Equal("5000 gold", L("LeadboardItem3", "valueLabel"));
            game.Click("UILeadboard", "OnClickCloseBtn");
            Assert.Equal(UI_STATE.RoomWindow, UIStateManage.Instance.CurState);
        }
    }

    [Fact]
    public void J24_SpriteFadesFromStartToEndOverTime()
    {
        using (TestGame game = new TestGame())
        {
            GameObject fade = O("FadeSprite");
            UISprite sprite = fade.GetComponent<UISprite>();
            Assert.Equal(1f, sprite.color.a);
            fade.SendMessage("Play");
            Assert.Equal(1 - 0.02f / 0.175f, sprite.color.a, 4);
            game.Frames(1, 0.05f);
            Assert.Equal(1 - 0.07f / 0.175f, sprite.color.a, 4);
            game.Frames(4, 0.05f);
            Assert.Equal(0f, sprite.color.a);
            fade.SendMessage("Play");
            Assert.Equal(1 - 0.05f / 0.175f, sprite.color.a, 4);
            game.Frames(10);
            fade.GetComponent<UISpriteAlphaAnimation>().startVisable = false;
            fade.SetActive(false);
            fade.SetActive(true);
            Assert.Equal(0f, sprite.color.a);
        }
    }
}
