/*
 * Keeps a lazily created single instance whose list is loaded from PlayerPrefs on first access.
 * Callers add entries to m_exchangeLogList and call SaveExchangeData, which writes the whole list
 * back as JSON under the same key.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The voucher exchanges made on this device, kept in PlayerPrefs.
/// </summary>
public class ExchangeHistory
{
    public class ExchangeLogInfo
    {
        public string id;
        public string huqfei;
        public string tel;
        public DateTime dt;
    }

    private const string SAVE_KEY = "ExchangeLog";
    private static ExchangeHistory m_instance;
    public List<ExchangeLogInfo> m_exchangeLogList = new List<ExchangeLogInfo>();

    public static ExchangeHistory Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new ExchangeHistory();
                // Loading happens once, on creation, so the first caller already sees the saved
                // list.
                m_instance.LoadExchangeData();
            }
            return m_instance;
        }
    }

    public void SaveExchangeData()
    {
        PlayerPrefs.SetString(SAVE_KEY, JsonMapper.ToJson(m_exchangeLogList));
        PlayerPrefs.Save();
    }

    public void LoadExchangeData()
    {
        string text = PlayerPrefs.GetString(SAVE_KEY, string.Empty);
        // A missing or empty value gives an empty list. Otherwise the stored list replaces the
        // current one, so entries that were never saved are lost.
        m_exchangeLogList = string.IsNullOrEmpty(text) ? new List<ExchangeLogInfo>() : JsonMapper.ToObject<List<ExchangeLogInfo>>(text);
    }
}
