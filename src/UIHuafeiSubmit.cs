/*
 * Phone input window for an exchange: it checks the two entered numbers, sends the exchange
 * request for the offer index stored in UIHuafeiItem.s_CurSelect, adds a local log record and
 * resets both fields.
 */
using UnityEngine;
using SC_Protocol;
using System;

/// <summary>
/// 电话兑换话费
/// </summary>
public class UIHuafeiSubmit : MonoBehaviour
{
    [SerializeField]
    private UIInput input0;
    [SerializeField]
    private UIInput input1;

    /// 提交按钮
    public void OnSubmitBtn()
    {
        AudioController.Play("UIClick");

        // Both fields, trimmed, must be exactly 11 characters and equal.
        if (input0.value.Trim().Length != 11 || input1.value.Trim().Length != 11)
        {
            UIPopupDialog.Instance.ShowDialogOnlyOKBtn(UICommon.GetString("UI_PhoneNumError"), null, 26);
            return;
        }
        if (input0.value.Trim() != input1.value.Trim())
        {
            UIPopupDialog.Instance.ShowDialogOnlyOKBtn(UICommon.GetString("UI_PhoneNumError1"), null, 26);
            return;
        }
        // The trimmed number is what gets sent and logged; the record's amount text uses the same
        // "UI_HuafeShop" key scheme as UIHuafeiItem.
        NetLogicFunc.RequestExchangeHuafei(UIHuafeiItem.s_CurSelect, input0.value.Trim());
        UILoadingWidget.Instance.Show(string.Empty, 0.7f);

        ExchangeHistory.ExchangeLogInfo info = new ExchangeHistory.ExchangeLogInfo();
        info.id = FishGameApp.Instance.DataLogin.AccountID;
        string key = "UI_HuafeShop" + UIHuafeiItem.s_CurSelect;

        info.huqfei = UICommon.GetString(key);
        info.tel = input0.value.Trim();
        info.dt = System.DateTime.Now;
        ExchangeHistory.Instance.m_exchangeLogList.Add(info);
        // Fields go back to their default text only after both checks pass, so a rejected entry
        // stays in place for correction.
        input0.value = input0.defaultText;
        input1.value = input1.defaultText;
    }
}
