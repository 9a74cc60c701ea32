/*
 * One offer in the exchange list. A click checks the HuafeiCard balance against the offer's needed
 * amount, then either sends the exchange request at once or opens the phone input window of the
 * parent UIHuafei; the chosen index is kept in the static s_CurSelect, which UIHuafeiSubmit reads
 * when sending.
 */
using UnityEngine;

/// <summary>
/// 优惠券兑换管理器
/// </summary>
public class UIHuafeiItem : MonoBehaviour
{
    // 当前点击的index
    public static int s_CurSelect = 0;
    [SerializeField]
    private int index;
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UISprite iconSprite;

    public void Init(int index, string needHuafei, string spriteName)
    {
        this.index = index;
        titleLabel.text = UICommon.LocalizationStringFormat("UI_NeedHuafeiNum",needHuafei);
        iconSprite.spriteName = spriteName;
    }

    /// <summary>
    /// 领取优惠券。
    /// </summary>
    public void OnClickGetHuafei()
    {
        // For example a balance of 30 against a needed amount of 50 skips to the not-enough
        // dialog.
        if (FishGameApp.Instance.DataCenter.HuafeiCard >= GameConfigure.Instance.itemExchangeDic[index].needNum)
        {
            s_CurSelect = index;
            // Type 1 needs no phone number: the request goes out with an empty string, and a log
            // record is added locally at once, before any result arrives; its amount text comes
            // from the key "UI_HuafeShop" plus the index, e.g. "UI_HuafeShop2".
            if (GameConfigure.Instance.itemExchangeDic[index].type == 1)
            {
                NetLogicFunc.RequestExchangeHuafei(s_CurSelect, string.Empty);
                UILoadingWidget.Instance.Show(string.Empty, 0.7f);

                ExchangeHistory.ExchangeLogInfo info = new ExchangeHistory.ExchangeLogInfo();
                info.id = FishGameApp.Instance.DataLogin.AccountID;
                string key = "UI_HuafeShop" + s_CurSelect;

                info.huqfei = UICommon.GetString(key);
                info.tel = string.Empty;
                info.dt = System.DateTime.Now;
                ExchangeHistory.Instance.m_exchangeLogList.Add(info);

            }
            else
            {
                UIHuafei huafei = NGUITools.FindInParents<UIHuafei>(this.gameObject);
                huafei.mainObj.SetActive(false);
                huafei.inputObj.SetActive(true);
            }
        }
        else
        {
            UISmallDialog.Instance.ShowDialog(UICommon.GetString("UI_NoEnoughHuafei"), null, 26);
        }
        AudioController.Play("UIClick");
    }
}
