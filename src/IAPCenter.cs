using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Purchases: one at a time, paid through the channel SDK; the orders paid are kept in
/// PlayerPrefs.
/// </summary>
public class IAPCenter
{
    public class OrderLogInfo
    {
        public string id;
        public DateTime dt;
        public string state;
        public float rmb;
    }

    private const string SAVE_KEY = "OrderLog";
    private static IAPCenter m_instance;
    public bool IsBuying;
    public List<OrderLogInfo> m_orderLogList = new List<OrderLogInfo>();

    public static IAPCenter Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new IAPCenter();
                string text = PlayerPrefs.GetString(SAVE_KEY, string.Empty);
                if (!string.IsNullOrEmpty(text))
                {
                    m_instance.m_orderLogList = JsonMapper.ToObject<List<OrderLogInfo>>(text);
                }
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Buys the shop item of that index. This build's channel SDK takes SMS payments too, so sms
    /// leads to the same payment.
    /// </summary>
    public void IapBuy(int index, bool sms)
    {
        BuyIapFromWeb(GameConfigure.Instance.iapInfoList[index], string.Empty, sms);
    }

    public void BuyIapFromWeb(IapInfo info, string title, bool sms)
    {
        if (IsBuying)
        {
            return;
        }
        IsBuying = true;
        UILoadingWidget.Instance.Show(title, 0.7f);
        Qihu360SdkMgr.Instance.doSdkPay360(info);
    }

    public void SaveOrderData()
    {
        PlayerPrefs.SetString(SAVE_KEY, JsonMapper.ToJson(m_orderLogList));
        PlayerPrefs.Save();
    }
}
