/*
 * Activity hub screen. Its buttons switch to the gift window through UIStateManage and then call
 * the initShow delegate with a panel index that UIHuodongGift subscribes to: 0 from
 * OnClick1YuanGift, 1 after a successful buy-gift notice, 2 for the nobility gift, 4 for sharing
 * and 5 for exchange. A static Instance, set in Awake, lets UIHuodongGift subscribe from its own
 * Start. While shown it listens for the buy-gift notice and membership award results, the latter
 * refreshing a reminder tip.
 */
using UnityEngine;
using SC_Protocol;
public class UIHuodong : UIState
{
    public delegate void changeShow(int index);
    public changeShow initShow;
    public static UIHuodong Instance;
    [SerializeField]
    private UISprite huodongTip;
    public static UI_STATE S_CLOSE_STATE = UI_STATE.Main;
    [SerializeField]
    private GameObject downObj;
    [SerializeField]
    private GameObject down360Obj;
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        State = UI_STATE.Huodong;
        base.Start();
    }
    public override void Show()
    {
        base.Show();
        downObj.SetActive(false);
        down360Obj.SetActive(true);
        NetGameDelegate.OnNoticeCanBuyGift += OnRequestBuyGiftResult;
        reflesh();
        // reflesh takes an optional object so it can serve as the award-result handler as well as
        // a direct call.
        NetGameDelegate.OnMembershipAwardResultEvent += reflesh;
    }
    public void reflesh(object data = null)
    {
        // The tip shows only when the valid membership count is above zero and the server date,
        // compared as a short date string, differs from the last membership claim date; a claim
        // made on the same day hides it.
        if (FishGameApp.Instance.DataCenter.MembershipValidNum > 0 && !FishGameApp.Instance.DataCenter.ServerTime.ToShortDateString().Equals(FishGameApp.Instance.DataCenter.MembershipGetDate.ToShortDateString()))
        {
            huodongTip.enabled = true;
        }
        else
        {
            huodongTip.enabled = false;
        }
    }
    public override void Hide()
    {
        base.Hide();
        NetGameDelegate.OnNoticeCanBuyGift -= OnRequestBuyGiftResult;
        NetGameDelegate.OnMembershipAwardResultEvent -= reflesh;
    }

    private void OnRequestBuyGiftResult(NoticeCanBuyGift param)
    {
        // The loading widget shown by OnClickNewUserGift is hidden on any notice; only success
        // opens the gift window with panel 1, and fail shows the already-bought dialog.
        UILoadingWidget.Instance.Hide();
        if (param.m_state == NoticeCanBuyGift.State.success)
        {
            UIHuodongGift.S_CLOSE_STATE = UIStateManage.Instance.CurState;
            UIStateManage.SetState(UI_STATE.HuodongGiftWindow);
            if (initShow != null)
                initShow(1);
        }
        else if (param.m_state == NoticeCanBuyGift.State.fail)
        {
            UISmallDialog.Instance.ShowDialog(UICommon.GetString("UI_GiftHaveBut"), null, 26);
        }
    }
    public void OnClickClose()
    {
        UIStateManage.SetState(UI_STATE.RoomWindow);
        AudioController.Play("UIClick");
    }
    public void OnClick1YuanGift()
    {
        if (FishGameApp.Instance.DataCenter.BHaveBuyOneYuanGift)
        {
            UISmallDialog.Instance.ShowDialog(UICommon.GetString("UI_GiftHaveBut"), null, 26);
        }
        else
        {
            UIHuodongGift.S_CLOSE_STATE = UIStateManage.Instance.CurState;
            UIStateManage.SetState(UI_STATE.HuodongGiftWindow);
            if (initShow != null)
                initShow(0);
            AudioController.Play("UIClick");
        }
    }
    public void OnClickNewUserGift()
    {
        // Does not open the window itself; the server's buy-gift notice, handled in
        // OnRequestBuyGiftResult, decides what happens next.
        NetLogicFunc.RequestBuyGift(0);
        UILoadingWidget.Instance.Show(string.Empty, 0.7f);
        AudioController.Play("UIClick");
    }
    public void OnClickNobilityGift()
    {
        UIHuodongGift.S_CLOSE_STATE = UIStateManage.Instance.CurState;
        UIStateManage.SetState(UI_STATE.HuodongGiftWindow);
        if (initShow != null)
            initShow(2);
        AudioController.Play("UIClick");
    }
    public void OnClickShare()
    {
        UILoginReward.S_CLOSE_STATE = UIStateManage.Instance.CurState;
        UIStateManage.SetState(UI_STATE.HuodongGiftWindow);
        if (initShow != null)
            initShow(4);
        AudioController.Play("UIClick");
    }
    public void OnClickLoginReword()
    {
        UILoginReward.S_CLOSE_STATE = UIStateManage.Instance.CurState;
        UIStateManage.SetState(UI_STATE.LoginRewardWindow);
        AudioController.Play("UIClick");
    }
    public void OnClickExchange()
    {
        UILoginReward.S_CLOSE_STATE = UIStateManage.Instance.CurState;
        UIStateManage.SetState(UI_STATE.HuodongGiftWindow);
        if (initShow != null)
            initShow(5);
        AudioController.Play("UIClick");
    }
    public void OnClickKillBoss()
    {
        // Builds a JSON object with the account id, channel and one "K"-prefixed entry per
        // kill-boss record, e.g. key 3 becomes "K3"; it is appended to a web address with a random
        // r from 1 to 9999 and opened in the web view.
        LitJson.JsonData json = new LitJson.JsonData();
        json["AccountId"] = FishGameApp.Instance.DataLogin.AccountID;
        json["GameChannel"] = FishGameApp.GetChannel;
        foreach (var v in FishGameApp.Instance.DataCenter.m_killbossDic)
        {
            string key = "K" + v.Key.ToString();
            json[key] = v.Value;
        }

        string url = "http://base.game-portal.example/360/boss?UserInfData=" + json.ToJson() + "&r=" + UnityEngine.Random.Range(1, 10000);
        UIWebViewCommon.Instance.OnClickOpenWeb(3,UICommon.GetString("UIHuoDongKillBoss") ,url);
    }
}
