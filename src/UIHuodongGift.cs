/*
 * Gift window whose content is picked by changeShow, which it subscribes to
 * UIHuodong.Instance.initShow in Start. Indices 0, 1 and 2 show the gift panel with a background
 * sprite, title and gift name, and hook one handler onto the shared button; 4 shows the share
 * panel with progress counters; 5 hides both panels. The buy handler sends a server code built
 * from the gift name, the membership handler claims the daily award, and the share buttons check
 * each counter against totals from GameConfigure.shareNumList.
 */
using UnityEngine;

public class UIHuodongGift : UIState
{
    public static UI_STATE S_CLOSE_STATE = UI_STATE.Main;
    [SerializeField]
    private UIItemStorageDerive itemStorage;
    [SerializeField]
    private UISprite bgSprite;
    [SerializeField]
    private GameObject gift;
    [SerializeField]
    private GameObject share;
    [SerializeField]
    private UILabel qqShareNum;
    [SerializeField]
    private UILabel weixinShareNum;
    [SerializeField]
    private UILabel pyqShareNum;
    [SerializeField]
    private UILabel qqkjShareNum;
    [SerializeField]
    private UILabel giftButtonLabel;
    [SerializeField]
    private UILabel giftTitleLabel;
    [SerializeField]
    private UIButton m_UIButton;
    /// <summary>
    /// Set by changeShow and read by OnClickBuyGift; index 0 gives "gift1", index 1 "gift0" and
    /// index 2 "membership".
    /// </summary>
    private string giftName = string.Empty;
    /// <summary>
    /// Targets for the four share counters, copied from shareNumList positions 0 to 3 when panel 4
    /// is shown; as int fields they hold 0 until then.
    /// </summary>
    private int qqShareTotleNum;
    private int weixinShareTotleNum;
    private int pyqShareTotleNum;
    private int qqkjShareTotleNum;
    void Start()
    {
        State = UI_STATE.HuodongGiftWindow;
        base.Start();
        // Subscribing in Start depends on UIHuodong.Instance already being set by UIHuodong's
        // Awake.
        UIHuodong.Instance.initShow += changeShow;
    }

    private void changeShow(int index)
    {
        if (index == 0)
        {
            gift.SetActive(true);
            share.SetActive(false);
            bgSprite.spriteName = "sclb";
            giftName = "gift1";
            giftTitleLabel.text = UICommon.GetString("UIHuoDongGift1T");
            giftButtonLabel.text = UICommon.GetString("UIHuoDongBuy");
            EventDelegate.Add(m_UIButton.onClick, OnClickBuyGift);
        }
        else if (index == 1)
        {
            gift.SetActive(true);
            share.SetActive(false);
            bgSprite.spriteName = "xslb";
            giftName = "gift0";
            giftTitleLabel.text = UICommon.GetString("UIHuoDongGift12T");
            giftButtonLabel.text = UICommon.GetString("UIHuoDongBuy");
            EventDelegate.Add(m_UIButton.onClick, OnClickBuyGift);
        }
        else if (index == 2)
        {
            gift.SetActive(true);
            share.SetActive(false);
            bgSprite.spriteName = "gzlb";
            giftName = "membership";
            giftTitleLabel.text = UICommon.GetString("UIHuoDongGift30T");
            // With no valid memberships the button buys the gift; otherwise it claims the
            // membership award instead.
            if (FishGameApp.Instance.DataCenter.MembershipValidNum == 0)
            {
                giftButtonLabel.text = UICommon.GetString("UIHuoDongBuy");
                EventDelegate.Add(m_UIButton.onClick, OnClickBuyGift);
            }
            else
            {
                giftButtonLabel.text = UICommon.GetString("UIHuoDongGetMemberShip");
                EventDelegate.Add(m_UIButton.onClick, OnClickGetMenberShip);
            }
        }
        else if (index == 4)
        {
            // Each counter reads as current/total, e.g. 2 shares against a total of 5 shows "2/5".
            gift.SetActive(false);
            share.SetActive(true);
            qqShareTotleNum = GameConfigure.Instance.shareNumList[0];
            weixinShareTotleNum = GameConfigure.Instance.shareNumList[1];
            pyqShareTotleNum = GameConfigure.Instance.shareNumList[2];
            qqkjShareTotleNum = GameConfigure.Instance.shareNumList[3];
            qqShareNum.text = FishGameApp.Instance.DataCenter.ShareQQ + "/" + qqShareTotleNum;
            weixinShareNum.text = FishGameApp.Instance.DataCenter.ShareWeixin + "/" + weixinShareTotleNum;
            pyqShareNum.text = FishGameApp.Instance.DataCenter.ShareCircle + "/" + pyqShareTotleNum;
            qqkjShareNum.text = FishGameApp.Instance.DataCenter.ShareQzone + "/" + qqkjShareTotleNum;
        }
        else if (index == 5)
        {
            gift.SetActive(false);
            share.SetActive(false);
        }
    }
    public override void Show()
    {
        // Clearing both handlers drops what an earlier changeShow hooked onto the shared button,
        // so a later changeShow leaves only the handler for its own panel.
        EventDelegate.Remove(m_UIButton.onClick, OnClickBuyGift);
        EventDelegate.Remove(m_UIButton.onClick, OnClickGetMenberShip);
        base.Show();
    }
    public override void Hide()
    {
        base.Hide();
    }
    public void OnClickClose()
    {
        UIStateManage.SetState(UI_STATE.HuodongWindow);
        // Close also clears both handlers, matching Show.
        EventDelegate.Remove(m_UIButton.onClick, OnClickBuyGift);
        EventDelegate.Remove(m_UIButton.onClick, OnClickGetMenberShip);
        AudioController.Play("UIClick");
    }
    public void OnClickBuyGift()
    {
        // The request code joins "BuyIapGift&IndexId=" with the gift name, e.g.
        // "BuyIapGift&IndexId=gift0" for panel 1.
        NetLogicFunc.RequestSendHuodongCode("BuyIapGift&IndexId=" + giftName);
        UIStateManage.SetState(UI_STATE.HuodongWindow);
        AudioController.Play("UIClick");
    }
    public void OnClickGetMenberShip()
    {
        // Dates are compared as short date strings, so a second claim on the same server day only
        // shows the already-claimed dialog.
        if (FishGameApp.Instance.DataCenter.ServerTime.ToShortDateString().Equals(FishGameApp.Instance.DataCenter.MembershipGetDate.ToShortDateString()))
        {
            UISmallDialog.Instance.ShowDialog(UICommon.GetString("UIHuoDongGettedMemberShip"), null, 26);
        }
        else
        {
            NetLogicFunc.RequestSendHuodongCode("memberShipAward");
            UIStateManage.SetState(UI_STATE.HuodongWindow);
            AudioController.Play("UIClick");
        }
    }
    public void OnClickShareQQ()
    {
        // While under the target, the button only closes this window back to the activity hub; at
        // or above it, the finished dialog shows.
        if (FishGameApp.Instance.DataCenter.ShareQQ < qqShareTotleNum)
        {
            OnClickClose();
        }
        else
        {
            UIPopupDialog.Instance.ShowDialogOnlyOKBtn(UICommon.GetString("UIHuoDongFinish"), null, 26);
        }
    }
    public void OnClickShareWeiXin()
    {
        if (FishGameApp.Instance.DataCenter.ShareWeixin < weixinShareTotleNum)
        {
            OnClickClose();
        }
        else
        {
            UIPopupDialog.Instance.ShowDialogOnlyOKBtn(UICommon.GetString("UIHuoDongFinish"), null, 26);
        }
    }
    public void OnClickShareCircle()
    {
        if (FishGameApp.Instance.DataCenter.ShareCircle < pyqShareTotleNum)
        {
            OnClickClose();
        }
        else
        {
            UIPopupDialog.Instance.ShowDialogOnlyOKBtn(UICommon.GetString("UIHuoDongFinish"), null, 26);
        }
    }
    public void OnClickShareQQzone()
    {
        if (FishGameApp.Instance.DataCenter.ShareQzone < qqkjShareTotleNum)
        {
            OnClickClose();
        }
        else
        {
            UIPopupDialog.Instance.ShowDialogOnlyOKBtn(UICommon.GetString("UIHuoDongFinish"), null, 26);
        }
    }
    public void OnClickAllShare()
    {
        // The combined reward needs all four counters at or above their totals; if any one is
        // short the not-finished dialog shows. The code sent is "Share&4".
        if (FishGameApp.Instance.DataCenter.ShareQzone < qqkjShareTotleNum || FishGameApp.Instance.DataCenter.ShareWeixin < weixinShareTotleNum || FishGameApp.Instance.DataCenter.ShareCircle < pyqShareTotleNum || FishGameApp.Instance.DataCenter.ShareQQ < qqShareTotleNum)
        {
            UIPopupDialog.Instance.ShowDialogOnlyOKBtn(UICommon.GetString("UIHuoDongNoFinish"), null, 26);
        }
        else
        {
            NetLogicFunc.RequestSendHuodongCode("Share&"+4);
        }
    }
}
